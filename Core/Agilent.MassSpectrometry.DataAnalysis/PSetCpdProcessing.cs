/*
 * Builds and exposes a set of compound-processing parameters: algorithm and polarity enums,
 * several on/off switches, a signal device type, and a collection of m/z ranges. Each parameter is
 * stored under a string key, and each typed property reads or writes it by indexing the set with
 * that key and casting to the expected parameter type. The default constructor fills in every
 * parameter with its allowed choices, defaults and display names. VGetParameter creates the DoMfg,
 * MatchSequences, ShowOnlyIdentifiedCpds and DoLibrarySearch parameters on demand when a set lacks
 * them. Reportable flags are recomputed after construction, after copying and on every Validate
 * call.
 */
using System;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Compound Processing parameter set for AssayRpt Template 
    /// </summary>
	[Serializable]
	public class PSetCpdProcessing : ParameterSet, IPSetCpdProcessing
	{
        private readonly int m_version;
        /// <summary>
        /// key name for the cpd mining algorithm parameter.
        /// </summary>
        public static readonly string KeyCpdMiningAlgorithm = "CpdMiningAlgorithm";

        /// <summary>
        /// key name for the do database parameter.
        /// </summary>
        public static readonly string KeyDoDbSearch = "DoDbSearch";
        
        /// <summary>
        /// key name for the do mfg parameter.
        /// </summary>
        public static readonly string KeyDoMfg = "DoMfg";

        /// <summary>
        /// key name for the skip mfg for peaks with formulas parameter.
        /// </summary>
        public static readonly string KeySkipMfgForPeaksWithFormulas = "SkipMfgForPeaksWithFormulas";

        /// <summary>
        /// key name for the chromatogram polarity parameter.
        /// </summary>
        public static readonly string KeyChromatogramPolarity = "ChromatogramPolarity";
        
        /// <summary>
        /// key name for the ExtractTIC parameter.
        /// </summary>
        public static readonly string KeyExtractTIC = "ExtractTIC";
        
        /// <summary>
        /// key name for the ExtractBPC parameter.
        /// </summary>
        public static readonly string KeyExtractBPC = "ExtractBPC";
        
        /// <summary>
        /// key name for the ExtractTWC parameter.
        /// </summary>
        public static readonly string KeyExtractTWC = "ExtractTWC";
        
        /// <summary>
        /// key name for the ExtractSignal parameter.
        /// </summary>
        public static readonly string KeyExtractSignal = "ExtractSignal";
        
        /// <summary>
        /// key name for the SignalDeviceType parameter.
        /// </summary>
        public static readonly string KeySignalDeviceType = "SignalDeviceType";
        
        /// <summary>
        /// key name for the BPCMzRange parameter.
        /// </summary>
        public static readonly string KeyBPCMzRange = "BPCMzRange";
        
        /// <summary>
        /// key name for the MatchSequences parameter.
        /// </summary>
        public static readonly string KeyMatchSequences = "MatchSequences";
        
        /// <summary>
        /// key name for ShowOnlyIdentifiedCpds parameter.
        /// </summary>
        public static readonly string KeyShowOnlyIdentifiedCpds = "ShowOnlyIdentifiedCpds";
        
        /// <summary>
        /// key name for DoLibrarySearch paramter.
        /// </summary>
        public static readonly string KeyDoLibrarySearch = "DoLibrarySearch";

        /// <summary>
        /// Initializes a new instance of the <see cref="PSetCpdProcessing"/> class. 
        /// </summary>
        public PSetCpdProcessing()
        {
            // Add Cpd Mining Algorithm
            EnumParameter<CpdMiningAlgorithm> mining = new EnumParameter<CpdMiningAlgorithm>();
            // Stores the new parameter under its key, then reads it back, so every setting below
            // acts on whatever object the set now holds for that key. The same store-then-reread
            // pattern is used for each parameter in this constructor and in the Create helpers.
            this.SetParameter(PSetCpdProcessing.KeyCpdMiningAlgorithm, mining);
            mining = this.GetParameter(PSetCpdProcessing.KeyCpdMiningAlgorithm) as EnumParameter<CpdMiningAlgorithm>;

            // Ten algorithms are allowed; the third one in this list becomes both the starting
            // value and the default.
            CpdMiningAlgorithm[] choices =
                                             {
                                                 CpdMiningAlgorithm.MassHunter, CpdMiningAlgorithm.Mgt,
                                                 CpdMiningAlgorithm.MasParticleFinder,
                                                 CpdMiningAlgorithm.MarkerFinderCG,
                                                 CpdMiningAlgorithm.ScreenerCG, CpdMiningAlgorithm.IdBrowser,
                                                 CpdMiningAlgorithm.IonAnalysis, CpdMiningAlgorithm.TOFImformer,
                                                 CpdMiningAlgorithm.MedChemWorkflow, CpdMiningAlgorithm.MetIdbyLCMS
                                             };

            // The choices and the restriction are put in place before Value is assigned, so the
            // value written next is taken from a list that is already restricted.
            mining.ValueChoices = choices;
            mining.RestrictValueToChoices = true;
            // Value and DefaultValue hold the same choice, so a freshly built set starts at its
            // default.
            mining.Value = CpdMiningAlgorithm.MasParticleFinder;
            mining.DefaultValue = CpdMiningAlgorithm.MasParticleFinder;

            mining.DisplayName = Resources.PSetCpdProcessing_Cpd_Mining_Algo;

            // Add database search bool switch
            BoolParameter dbsearch = new BoolParameter(false);
            // The constructor argument is already false, and Value and DefaultValue are set to
            // false again explicitly, so database search is off by default.
            this.SetParameter(PSetCpdProcessing.KeyDoDbSearch, dbsearch);
            dbsearch = this.GetParameter(PSetCpdProcessing.KeyDoDbSearch) as BoolParameter;
            dbsearch.Value = false;
            dbsearch.DefaultValue = false;
            dbsearch.DisplayName = Resources.PSetCpdProcessing_SearchDb_For_Cpd;

            // Add Mfg bool switch
            CreateDoMfg(null);

            // Add skip mfg for peaks with formula bool switch
            BoolParameter skipMfgForPeaksWithFormulas = new BoolParameter(true);
            // Unlike the other switches, this one starts true, both in the constructor argument
            // and in Value and DefaultValue.
            this.SetParameter(PSetCpdProcessing.KeySkipMfgForPeaksWithFormulas, skipMfgForPeaksWithFormulas);
            skipMfgForPeaksWithFormulas =
                this.GetParameter(PSetCpdProcessing.KeySkipMfgForPeaksWithFormulas) as BoolParameter;
            skipMfgForPeaksWithFormulas.Value = true;
            skipMfgForPeaksWithFormulas.DefaultValue = true;
            skipMfgForPeaksWithFormulas.DisplayName = Resources.PSetCpdProcessing_GenerateFormula_For_Peaks;


            // Add Polarity selction
            IonPolarity[] cptPolarities = {IonPolarity.Positive, IonPolarity.Negative, IonPolarity.Mixed};
            // Polarity is limited to the three values in cptPolarities, and Mixed is both the
            // starting value and the default.
            EnumParameter<IonPolarity> chrmPolarityParam = new EnumParameter<IonPolarity>();
            this.SetParameter(PSetCpdProcessing.KeyChromatogramPolarity, chrmPolarityParam);
            chrmPolarityParam =
                this.GetParameter(PSetCpdProcessing.KeyChromatogramPolarity) as EnumParameter<IonPolarity>;
            chrmPolarityParam.RestrictValueToChoices = true;
            chrmPolarityParam.ValueChoices = cptPolarities;
            chrmPolarityParam.Value = IonPolarity.Mixed;
            chrmPolarityParam.DefaultValue = IonPolarity.Mixed;
            chrmPolarityParam.DisplayName = Resources.PSetCpdProcessing_ChromPolarity;

            // Add ExtractTIC bool switch
            BoolParameter extractTIC = new BoolParameter();
            // Of the four chromatogram extraction switches (TIC, BPC, TWC, signal), only TIC
            // starts on; the other three start off.
            this.SetParameter(PSetCpdProcessing.KeyExtractTIC, extractTIC);
            extractTIC = this.GetParameter(PSetCpdProcessing.KeyExtractTIC) as BoolParameter;
            extractTIC.Value = true;
            extractTIC.DefaultValue = true;
            extractTIC.DisplayName = Resources.PSetCpdProcessing_TIC;

            // Add ExtractBPC bool switch
            BoolParameter extractBPC = new BoolParameter();
            this.SetParameter(PSetCpdProcessing.KeyExtractBPC, extractBPC);
            extractBPC = this.GetParameter(PSetCpdProcessing.KeyExtractBPC) as BoolParameter;
            extractBPC.Value = false;
            extractBPC.DefaultValue = false;
            extractBPC.DisplayName = Resources.PSetCpdProcessing_BPC;

            // Add ExtractTWC bool switch
            BoolParameter extractTWC = new BoolParameter();
            this.SetParameter(PSetCpdProcessing.KeyExtractTWC, extractTWC);
            extractTWC = this.GetParameter(PSetCpdProcessing.KeyExtractTWC) as BoolParameter;
            extractTWC.Value = false;
            extractTWC.DefaultValue = false;
            extractTWC.DisplayName = Resources.PSetCpdProcessing_TWC;

            // Add ExtractSignal bool switch
            BoolParameter extractSignal = new BoolParameter();
            // This switch controls reporting: UpdateReportableFlags reports the device type
            // parameter only while this switch is true.
            this.SetParameter(PSetCpdProcessing.KeyExtractSignal, extractSignal);
            extractSignal = this.GetParameter(PSetCpdProcessing.KeyExtractSignal) as BoolParameter;
            extractSignal.Value = false;
            extractSignal.DefaultValue = false;
            extractSignal.DisplayName = Resources.PSetCpdProcessing_SignalA;

            // Add SignalDeviceType selection
            DeviceType[] choices2 = new DeviceType[] {DeviceType.Agilent1200FluorescenceDetector,
                                                      DeviceType.UV6000LPDA,
                                                      };
            // Two device types are allowed, and the first is both the value and the default. Here
            // Value is assigned before the restriction and the choices, which is the opposite
            // order from the other enum parameters.
            EnumParameter<DeviceType> deviceTypeParameter = new EnumParameter<DeviceType>();
            this.SetParameter(PSetCpdProcessing.KeySignalDeviceType, deviceTypeParameter);
            deviceTypeParameter = this.GetParameter(PSetCpdProcessing.KeySignalDeviceType) as EnumParameter<DeviceType>;
            deviceTypeParameter.Value = DeviceType.Agilent1200FluorescenceDetector;
            deviceTypeParameter.RestrictValueToChoices = true;
            deviceTypeParameter.ValueChoices = choices2;
            deviceTypeParameter.DefaultValue = DeviceType.Agilent1200FluorescenceDetector;
            deviceTypeParameter.DisplayName = Resources.PSetCpdProcessing_Signal_Device_Type;

            // Add BPC mz range collection
            RangeCollectionParameter mzRangeCollectionParameter = new RangeCollectionParameter();
            // The conversion mode is set on the local object before it is stored, unlike the
            // display name, which is set on the object read back from the set.
            mzRangeCollectionParameter.ConversionSupport = ConversionSupport.DataUnitOnly;
            SetParameter(PSetCpdProcessing.KeyBPCMzRange, mzRangeCollectionParameter);

            // This parameter is reported only while ExtractBPC is true (see
            // UpdateReportableFlags).
            mzRangeCollectionParameter = this.GetParameter(KeyBPCMzRange) as RangeCollectionParameter;
            mzRangeCollectionParameter.DisplayName = Resources.PSetCpdProcessing_MzRange;

            // The lower and upper limits are built from identical arguments and then applied
            // together as one range-collection limit.
            DoubleParameterLimit lowerLimit = new DoubleParameterLimit(0, 0, LimitType.InclusiveRange,
                                                                       LimitType.AboveInclusive);
            DoubleParameterLimit upperLimit = new DoubleParameterLimit(0, 0, LimitType.InclusiveRange,
                                                                       LimitType.AboveInclusive);
            RangeCollectionParameterLimit limits = new RangeCollectionParameterLimit(lowerLimit, upperLimit);
            mzRangeCollectionParameter.SetLimits(limits);

            // Sets the current range collection to m/z units, double values and one fixed decimal
            // place; the next call then copies those settings onto the default collection, so both
            // collections display the same way.
            this.SetAppropriateDataUnitAndType((mzRangeCollectionParameter as IRangeCollectionParameter).Value);
            this.SetUnitAndPrecision((mzRangeCollectionParameter as IRangeCollectionParameter).DefaultValue,
                                     (mzRangeCollectionParameter as IRangeCollectionParameter).Value);

            // Add MatchSequences bool switch
            this.CreateMatchSequencesParam();

            // Add ShowOnlyIdentifiedCpds bool switch
            this.CreateShowOnlyIdentifiedCpdsParam();

            // Add DoLibrarySearch param
            this.CreateDoLibrarySearchParam();

            // This must run after all fourteen parameters exist, because UpdateReportableFlags
            // indexes every key. A missing parameter here would fail rather than be skipped.
            this.UpdateReportableFlags();
            // Only the default constructor runs this; the copy constructor runs only
            // UpdateReportableFlags.
            this.InitializeForAppFeatureConfiguration();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PSetCpdProcessing"/> class. 
        /// </summary>
        /// <param name="source"></param>
        public PSetCpdProcessing(PSetCpdProcessing source) : base(source)
        {
            // The base constructor copies the source's parameters. The reportable flags are then
            // recomputed from this copy's ExtractBPC and ExtractSignal values instead of being
            // trusted from the source.
            this.UpdateReportableFlags();
        }

        /// <summary>
        /// Clones 'this' by using the copy constructor.
        /// </summary>
        /// <returns>A copy of this parameter set.</returns>
        protected override IParameter MakeClone()
        {
            // Returns a copy made through the copy constructor, so the clone goes through the same
            // reportable-flag update as any other copy.
            return new PSetCpdProcessing(this);
        }


        /// <summary>
        /// Applies Validate() to each parameter and returns true if all parameters are valid.
        /// </summary>
        /// <returns>true if all parameters are valid.</returns>
        public override bool Validate()
        {
            // Locking on the instance keeps validation and the flag update together as one step
            // for callers that also lock on this set.
            lock (this)
            {
                bool isValid = base.Validate();
                // The validation result is kept in IsValid, and the flags are refreshed before
                // returning. For example, if ExtractBPC was switched off since the last update,
                // BPCMzRange stops being reportable here.
                this.IsValid = isValid;
                this.UpdateReportableFlags();
                return isValid;
            }
        }

        /// <summary>
        /// Returns the parameter at the given key. A key cannot
        /// refer to a parameter set. Derived classes can override this method to
        /// access encapsulated members not readily added to a dictionary.
        /// </summary>
        /// <param name="key">the key of the sought parameter.</param>
        /// <returns>the parameter at the given key.</returns>
        /// <remarks>Base class will already have validated the key.</remarks>
        protected override IParameter VGetParameter(string key)
        {
            // Each of these four keys is checked before the base lookup. When the set has no entry
            // for the key, the matching Create helper adds one with its default, so the base
            // lookup that follows always finds it.
            if (key == KeyMatchSequences)
            {
                if (!this.ContainsKey(key))
                {
                    this.CreateMatchSequencesParam();
                }
            }
            else if (key == KeyShowOnlyIdentifiedCpds)
            {
                if (!this.ContainsKey(key))
                {
                    this.CreateShowOnlyIdentifiedCpdsParam();
                }
            }
            else if (key == KeyDoLibrarySearch)
            {
                if (!this.ContainsKey(key))
                {
                    this.CreateDoLibrarySearchParam();
                }
            }
            else if (key == KeyDoMfg)
            {
                // DoMfg is now being reported. However, previous project do not have any idea of the parameter during loading
                // and will end up having null value for it. During load, we need to check if it is null, create a new one set to 
                // false and file has it set the value when ProcessChildNode.
                if (!this.ContainsKey(key))
                {
                    this.CreateDoMfg(null);
                }
                else
                {
                    // When DoMfg already exists, CreateDoMfg keeps its value and default and only
                    // refreshes the display name.
                    BoolParameter doMfg = this.GetParameter(KeyDoMfg) as BoolParameter;
                    this.CreateDoMfg(doMfg);
                }
            }

            // Every key, including the four above, ends up being resolved by the base lookup.
            return base.VGetParameter(key);
        }

        #region Clonable support

        /// <summary>Clones this object.</summary>
        /// <returns>A deep copy of this ParameterSet object.</returns>
        public IPSetCpdProcessing Clone()
        {
            // MakeClone returns a PSetCpdProcessing, which implements IPSetCpdProcessing, so this
            // cast gives a non-null result.
            return this.MakeClone() as IPSetCpdProcessing;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(IPSetCpdProcessing other)
        {
            // Equality is decided entirely by the base comparison; this type adds no fields of its
            // own to compare.
            return base.Equals(other);
        }

        #endregion Clonable support


        #region Properties

        /// <summary>
        /// Gets/sets the Cpd Mining Algorithm.
        /// </summary>
        public CpdMiningAlgorithm CpdMiningAlgorithm
        {
            get
            {
                // Like every property below, this indexes the set by key and casts with "as". If
                // the stored parameter has a different type, the cast yields null and reading
                // Value throws NullReferenceException.
                EnumParameter<CpdMiningAlgorithm> miningParam =
                    this[PSetCpdProcessing.KeyCpdMiningAlgorithm] as EnumParameter<CpdMiningAlgorithm>;
                return miningParam.Value;
            }
            set
            {
                EnumParameter<CpdMiningAlgorithm> miningParam =
                    this[PSetCpdProcessing.KeyCpdMiningAlgorithm] as EnumParameter<CpdMiningAlgorithm>;
                // The new value is written into the stored parameter itself. Any restriction to
                // ValueChoices is left to EnumParameter.
                miningParam.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets the DoDbSearch switch.
        /// </summary>
        public bool DoDbSearch
        {
            get
            {
                // Reads the switch through the IBoolParameter interface rather than the concrete
                // BoolParameter type the constructor stored.
                IBoolParameter dbsearch = this[PSetCpdProcessing.KeyDoDbSearch] as IBoolParameter;

                return dbsearch.Value;
            }
            set
            {
                IBoolParameter dbsearch = this[PSetCpdProcessing.KeyDoDbSearch] as IBoolParameter;
                dbsearch.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets the DoMfg switch.
        /// </summary>
        public bool DoMfg
        {
            get
            {
                // Indexing with this key goes through VGetParameter, which creates DoMfg with a
                // false value if the set has none.
                IBoolParameter domfg = this[PSetCpdProcessing.KeyDoMfg] as IBoolParameter;

                return domfg.Value;
            }
            set
            {
                IBoolParameter domfg = this[PSetCpdProcessing.KeyDoMfg] as IBoolParameter;
                domfg.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets the skip mfg for peaks with formula switch.
        /// </summary>
        public bool SkipMfgForPeaksWithFormulas
        {
            get
            {
                IBoolParameter skipMfgForPeaksWithFormulas =
                    this[PSetCpdProcessing.KeySkipMfgForPeaksWithFormulas] as IBoolParameter;

                return skipMfgForPeaksWithFormulas.Value;
            }
            set
            {
                IBoolParameter skipMfgForPeaksWithFormulas =
                    this[PSetCpdProcessing.KeySkipMfgForPeaksWithFormulas] as IBoolParameter;
                skipMfgForPeaksWithFormulas.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets the ExtractBPC switch.
        /// </summary>
        public bool ExtractBPC
        {
            get
            {
                // Changing this switch does not update reportable flags by itself; BPCMzRange
                // becomes reportable or not only on the next Validate, copy or construction.
                IBoolParameter extractBPC = this[PSetCpdProcessing.KeyExtractBPC] as IBoolParameter;

                return extractBPC.Value;
            }
            set
            {
                IBoolParameter extractBPC = this[PSetCpdProcessing.KeyExtractBPC] as IBoolParameter;
                extractBPC.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets the ExtractSignal switch.
        /// </summary>
        public bool ExtractSignal
        {
            get
            {
                IBoolParameter extractSignal = this[PSetCpdProcessing.KeyExtractSignal] as IBoolParameter;

                return extractSignal.Value;
            }
            set
            {
                // Like ExtractBPC, this switch affects whether SignalDeviceType is reportable, but
                // only after the next Validate, copy or construction.
                IBoolParameter extractSignal = this[PSetCpdProcessing.KeyExtractSignal] as IBoolParameter;
                extractSignal.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets the ExtractTIC switch.
        /// </summary>
        public bool ExtractTIC
        {
            get
            {
                IBoolParameter extractTIC = this[PSetCpdProcessing.KeyExtractTIC] as IBoolParameter;

                return extractTIC.Value;
            }
            set
            {
                IBoolParameter extractTIC = this[PSetCpdProcessing.KeyExtractTIC] as IBoolParameter;
                extractTIC.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets the ExtractTWC switch.
        /// </summary>
        public bool ExtractTWC
        {
            get
            {
                IBoolParameter extractTWC = this[PSetCpdProcessing.KeyExtractTWC] as IBoolParameter;
                return extractTWC.Value;
            }
            set
            {
                IBoolParameter extractTWC = this[PSetCpdProcessing.KeyExtractTWC] as IBoolParameter;
                extractTWC.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets the BPC m/z ranges (at most 100 are kept).
        /// </summary>
        public RangeCollection BpcMzRange
        {
            get
            {
                IRangeCollectionParameter param = this[PSetCpdProcessing.KeyBPCMzRange] as IRangeCollectionParameter;
                return param.Value;
            }
            set
            {
                // Collections over 100 entries are trimmed in place, so the caller's own
                // collection is shortened too. For example, with 103 ranges, RemoveAt(100) runs
                // three times and leaves indexes 0 to 99.
                IRangeCollectionParameter param = this[PSetCpdProcessing.KeyBPCMzRange] as IRangeCollectionParameter;

                if (value.Count > 100)
                {
                    while (value.Count > 100)
                    {
                        value.RemoveAt(100);
                    }
                }
                // The setter does not re-apply the unit and precision settings made in the
                // constructor; the collection is stored as passed (after trimming).
                param.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets chromatogram polarity.
        /// </summary>
        public IonPolarity ChromatogramPolarity
        {
            get
            {
                // Read and written through IEnumParameter, while SignalDeviceType below uses the
                // concrete EnumParameter type; a stored parameter of either kind works for these
                // casts.
                IEnumParameter<IonPolarity> param =
                    this[PSetCpdProcessing.KeyChromatogramPolarity] as IEnumParameter<IonPolarity>;
                return param.Value;
            }
            set
            {
                IEnumParameter<IonPolarity> param =
                    this[PSetCpdProcessing.KeyChromatogramPolarity] as IEnumParameter<IonPolarity>;
                param.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets signal device type.
        /// </summary>
        public DeviceType SignalDeviceType
        {
            get
            {
                EnumParameter<DeviceType> param =
                    this[PSetCpdProcessing.KeySignalDeviceType] as EnumParameter<DeviceType>;
                return param.Value;
            }
            set
            {
                EnumParameter<DeviceType> param =
                    this[PSetCpdProcessing.KeySignalDeviceType] as EnumParameter<DeviceType>;
                param.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets MatchSequences switch.
        /// </summary>
        public bool MatchSequences
        {
            get
            {
                // Reading or writing this property on a set that lacks the key first goes through
                // VGetParameter, which creates the parameter. So the property works on sets built
                // without it.
                IBoolParameter matchSequencesParam = this[KeyMatchSequences] as IBoolParameter;
                return matchSequencesParam.Value;
            }
            set
            {
                IBoolParameter matchSequencesParam = this[KeyMatchSequences] as IBoolParameter;
                matchSequencesParam.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets ShowOnlyIdentifiedCpds switch.
        /// </summary>
        public bool ShowOnlyIdentifiedCpds
        {
            get
            {
                // As with MatchSequences, a missing parameter is created on first access, starting
                // as true.
                IBoolParameter showOnlyIdentifiedCpdsParam = this[KeyShowOnlyIdentifiedCpds] as IBoolParameter;
                return showOnlyIdentifiedCpdsParam.Value;
            }
            set
            {
                IBoolParameter showOnlyIdentifiedCpdsParam = this[KeyShowOnlyIdentifiedCpds] as IBoolParameter;
                showOnlyIdentifiedCpdsParam.Value = value;
            }
        }

        /// <summary>
        /// Gets/sets DoLibrarySearch switch.
        /// </summary>
        public bool DoLibrarySearch
        {
            get
            {
                // A missing DoLibrarySearch parameter is created on first access, with its value
                // and default both false.
                IBoolParameter doLibrarySearchParam = this[PSetCpdProcessing.KeyDoLibrarySearch] as IBoolParameter;
                return doLibrarySearchParam.Value;
            }
            set
            {
                IBoolParameter doLibrarySearchParam = this[PSetCpdProcessing.KeyDoLibrarySearch] as IBoolParameter;
                doLibrarySearchParam.Value = value;
            }
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// Applies m/z units, double values and one fixed decimal place to the collection and to
        /// each non-null range in it. Null entries are left as they are, and an empty collection
        /// only gets its own settings.
        /// </summary>
        private void SetAppropriateDataUnitAndType(RangeCollection rangeCol)
        {
            rangeCol.DataUnit = DataUnit.MZ;
            rangeCol.DataValueType = DataValueType.Double;
            rangeCol.PrecisionType = DisplayPrecisionType.FixedPlaces;
            rangeCol.PrecisionDigits = 1;
            for (int i = 0; i < rangeCol.Count; i++)
            {
                IRange range = rangeCol[i];
                if (range != null)
                {
                    range.DataValueType = DataValueType.Double;
                    range.DataUnit = DataUnit.MZ;
                    range.PrecisionType =
                        Agilent.MassSpectrometry.DataAnalysis.DisplayPrecisionType.FixedPlaces;
                    range.PrecisionDigits = 1;
                }
            }
        }

        /// <summary>
        /// Copies unit, value type and precision from rangeFromSet onto rangeCollectionToSet and
        /// onto each of its ranges. It only reads rangeFromSet's collection-level settings, not
        /// those of its individual ranges, and it indexes the ranges without a null check.
        /// </summary>
        private void SetUnitAndPrecision(RangeCollection rangeCollectionToSet, RangeCollection rangeFromSet)
        {
            rangeCollectionToSet.DataUnit = rangeFromSet.DataUnit;
            rangeCollectionToSet.DataValueType = rangeFromSet.DataValueType;
            rangeCollectionToSet.PrecisionDigits = rangeFromSet.PrecisionDigits;
            rangeCollectionToSet.PrecisionType = rangeFromSet.PrecisionType;
            for (int i = 0; i < rangeCollectionToSet.Count; i++)
            {
                rangeCollectionToSet[i].DataUnit = rangeFromSet.DataUnit;
                rangeCollectionToSet[i].DataValueType = rangeFromSet.DataValueType;
                rangeCollectionToSet[i].PrecisionDigits = rangeFromSet.PrecisionDigits;
                rangeCollectionToSet[i].PrecisionType = rangeFromSet.PrecisionType;
            }
        }

        /// <summary>
        /// Sets only the default and the display name. The value is whatever the parameterless
        /// BoolParameter constructor gives, unlike the other helpers, which also assign Value.
        /// </summary>
        private void CreateMatchSequencesParam()
        {
            BoolParameter matchSequences = new BoolParameter();
            SetParameter(PSetCpdProcessing.KeyMatchSequences, matchSequences);
            matchSequences = GetParameter(PSetCpdProcessing.KeyMatchSequences) as BoolParameter;
            matchSequences.DefaultValue = false;
            matchSequences.DisplayName = Resources.PSetCpdProcessing_MatchSequences;
        }

        /// <summary>
        /// Both value and default start true, so a set that gets this parameter later through
        /// VGetParameter also shows only identified compounds.
        /// </summary>
        private void CreateShowOnlyIdentifiedCpdsParam()
        {
            BoolParameter showOnlyIdentifiedCpd = new BoolParameter();
            SetParameter(PSetCpdProcessing.KeyShowOnlyIdentifiedCpds, showOnlyIdentifiedCpd);
            showOnlyIdentifiedCpd = GetParameter(PSetCpdProcessing.KeyShowOnlyIdentifiedCpds) as BoolParameter;
            showOnlyIdentifiedCpd.DefaultValue = true;
            showOnlyIdentifiedCpd.Value = true;
            showOnlyIdentifiedCpd.DisplayName = Resources.PSetCpdProcessing_ShowOnlyIdentifiedCpds;
        }

        /// <summary>
        /// Both value and default start false; the same helper serves the constructor and on-demand
        /// creation in VGetParameter.
        /// </summary>
        private void CreateDoLibrarySearchParam()
        {
            BoolParameter doLibrarySearch = new BoolParameter();
            this.SetParameter(PSetCpdProcessing.KeyDoLibrarySearch, doLibrarySearch);
            doLibrarySearch = GetParameter(PSetCpdProcessing.KeyDoLibrarySearch) as BoolParameter;
            doLibrarySearch.DefaultValue = false;
            doLibrarySearch.Value = false;
            doLibrarySearch.DisplayName = Resources.PSetCpdProcessing_DoLibrarySearch;
        }

        /// <summary>
        /// With null, it creates and stores a false switch. With an existing parameter, it leaves
        /// the value and default alone. In both cases it sets the display name, so a DoMfg
        /// parameter that arrived without one still gets it.
        /// </summary>
        private void CreateDoMfg(BoolParameter doMfg)
        {
            if (doMfg == null)
            {
                doMfg = new BoolParameter(false);
                SetParameter(PSetCpdProcessing.KeyDoMfg, doMfg);

                doMfg = GetParameter(PSetCpdProcessing.KeyDoMfg) as BoolParameter;
                doMfg.Value = false;
                doMfg.DefaultValue = false;
            }

            doMfg.DisplayName = Resources.PSetCpdProcessing_GenerateFormula_For_Cpd;
        }

        /// <summary>
        /// Indexes all fourteen keys, so every parameter must exist before this runs. Twelve are
        /// always reportable; two depend on switches.
        /// </summary>
        private void UpdateReportableFlags()
        {
            this[PSetCpdProcessing.KeyCpdMiningAlgorithm].IsReportable = true;
            this[PSetCpdProcessing.KeyDoDbSearch].IsReportable = true;
            this[PSetCpdProcessing.KeyDoMfg].IsReportable = true;
            this[PSetCpdProcessing.KeySkipMfgForPeaksWithFormulas].IsReportable = true;
            this[PSetCpdProcessing.KeyChromatogramPolarity].IsReportable = true;
            this[PSetCpdProcessing.KeyExtractTIC].IsReportable = true;
            this[PSetCpdProcessing.KeyExtractBPC].IsReportable = true;
            this[PSetCpdProcessing.KeyExtractTWC].IsReportable = true;
            // The m/z ranges are reported only while BPC extraction is on. For example, with
            // ExtractBPC false, BPCMzRange is marked not reportable.
            this[PSetCpdProcessing.KeyBPCMzRange].IsReportable = this.ExtractBPC;
            this[PSetCpdProcessing.KeyExtractSignal].IsReportable = true;
            // The device type follows the ExtractSignal switch in the same way that BPCMzRange
            // follows ExtractBPC.
            this[PSetCpdProcessing.KeySignalDeviceType].IsReportable = this.ExtractSignal;
            this[PSetCpdProcessing.KeyShowOnlyIdentifiedCpds].IsReportable = true;
            // These three keys go through VGetParameter, so indexing them here creates them if
            // they are missing.
            this[PSetCpdProcessing.KeyMatchSequences].IsReportable = true;
            this[PSetCpdProcessing.KeyDoLibrarySearch].IsReportable = true;
        }

        #endregion Private methods
    }
}
