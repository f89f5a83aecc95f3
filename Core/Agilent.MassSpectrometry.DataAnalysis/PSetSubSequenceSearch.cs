/*
 * Holds the settings for a search by either an amino-acid sub-sequence or a list of m/z values, as
 * a serializable parameter set. The constructor registers each setting under a string key with its
 * default, type, display precision and limits, then marks most of them reportable. The typed
 * properties read and write through the indexer using those same keys. Validate runs the base
 * checks first and then checks either the sequence string or the mass list, chosen by SearchMass.
 * Copies are made through the copy constructor, which MakeClone and Clone both use.
 */
using System;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Each public property is a thin view over a parameter stored in the base ParameterSet, so the
    /// value lives in the parameter objects, not in fields of this class.
    /// </summary>
    [Serializable]
    public class PSetSubSequenceSearch : ParameterSet, IPSetSubSequenceSearch
    {
        private readonly int m_version;

        #region [ Constructors ]

        /// <summary>
        /// default Constructor
        /// </summary>
        public PSetSubSequenceSearch()
        {
            // SearchMass starts true, so by default Validate checks the mass list rather than the
            // sequence string until this is switched off.
            BoolParameter searchMass = new BoolParameter();
            SetParameter(KeySearchMass, searchMass);
            // The remaining settings are applied to the instance returned by GetParameter for the
            // key, the same lookup the properties use later; every block below follows this
            // register, fetch, configure pattern.
            searchMass = GetParameter(KeySearchMass) as BoolParameter;
            searchMass.DefaultValue = true;
            searchMass.Value = true;
            searchMass.DisplayName = BaseUtilities.GetResourceString("PSetSubSequenceSearch_SearchMass", true);

            BoolParameter multipleCharge = new BoolParameter();
            SetParameter(KeyMultipleCharge, multipleCharge);
            multipleCharge = GetParameter(KeyMultipleCharge) as BoolParameter;
            multipleCharge.DefaultValue = true;
            multipleCharge.Value = true;
            multipleCharge.DisplayName = BaseUtilities.GetResourceString("", true);

            // The sequence starts as an empty string; in sequence mode Validate rejects the empty
            // value with its own message.
            StringParameter subSequenceToBeSearched = new StringParameter();
            SetParameter(KeySubSequenceToSearch, subSequenceToBeSearched);
            subSequenceToBeSearched = GetParameter(KeySubSequenceToSearch) as StringParameter;
            subSequenceToBeSearched.DefaultValue = "";
            subSequenceToBeSearched.Value = "";
            subSequenceToBeSearched.DisplayName = BaseUtilities.GetResourceString("PSetSubSequenceSearch_SubSequenceToSearch", true);

            var windowType = new EnumParameter<E_MASSWINDOWTYPE>();
            SetParameter(KeywindowType, windowType);
            windowType = GetParameter(KeywindowType) as EnumParameter<E_MASSWINDOWTYPE>;
            // Only Daltons and ppm are offered as choices, with Daltons as both the starting value
            // and the default.
            windowType.ValueChoices = new E_MASSWINDOWTYPE[]
            {
                E_MASSWINDOWTYPE.Daltons,
                E_MASSWINDOWTYPE.ppm
            };
            windowType.Value = E_MASSWINDOWTYPE.Daltons;
            windowType.DefaultValue = E_MASSWINDOWTYPE.Daltons;
            windowType.DisplayName = BaseUtilities.GetResourceString("PSetSubSequenceSearch_windowType", true);

            // Tolerance in ppm, default 10, shown with 2 decimals; ConversionSupport.NONE keeps it
            // in ppm.
            var massTolerance = new DoubleParameter(10.0, 10.0, DataValueType.MassAccuracy, DataUnit.Ppm, DisplayPrecisionType.DisplayPrecisionFromConversion, 2);
            SetParameter(KeymassTolerance, massTolerance);
            massTolerance = GetParameter(KeymassTolerance) as DoubleParameter;
            massTolerance.ConversionSupport = ConversionSupport.NONE;
            // The range 0 to 100 is given with OutOfRangeInvalid for the first limit type and
            // NoLimit for the second.
            DoubleParameterLimit massToleranceLimit = new DoubleParameterLimit(0.0, 100.0, LimitType.OutOfRangeInvalid, LimitType.NoLimit);
            massTolerance.SetLimits(massToleranceLimit);
            massTolerance.DisplayName = BaseUtilities.GetResourceString("PSetSubSequenceSearch_massTolerance", true);

            // Tolerance in Daltons, default 0.1, shown with 3 decimals; unlike the ppm value it
            // allows unit conversions.
            var massToleranceDa = new DoubleParameter(0.1, 0.1, DataValueType.Mass, DataUnit.Da, DisplayPrecisionType.DisplayPrecisionFromConversion, 3);
            SetParameter(KeymassToleranceDa, massToleranceDa);
            massToleranceDa = GetParameter(KeymassToleranceDa) as DoubleParameter;
            massToleranceDa.ConversionSupport = ConversionSupport.UNIT_CONVERSIONS_ONLY;
            DoubleParameterLimit massToleranceDaLimit = new DoubleParameterLimit(0.0, 0.0, LimitType.OutOfRangeInvalid, LimitType.NoLimit);
            massToleranceDa.SetLimits(massToleranceDaLimit);
            massToleranceDa.DisplayName = BaseUtilities.GetResourceString("PSetSubSequenceSearch_massToleranceDa", true);

            // The value and the default are built as two separate empty lists, so a new set starts
            // with no masses to search.
            ICoreList<double> masstoSearchValue = new CoreList<double>();
            ICoreList<double> massToSearchDefaultValue = new CoreList<double>();
            // Masses are m/z values shown with 5 decimals.
            DoubleListParameter massToSearch = new DoubleListParameter(masstoSearchValue, massToSearchDefaultValue, DataValueType.MassToCharge,
                                                                       DataUnit.M_Z, DisplayPrecisionType.DisplayPrecisionFromConversion, 5);
            SetParameter(KeyMassToSearch, massToSearch);
            massToSearch = GetParameter(KeyMassToSearch) as DoubleListParameter;
            massToSearch.ConversionSupport = ConversionSupport.NONE;
            DoubleParameterLimit massToSearchLimit = new DoubleParameterLimit(0.0, 0, LimitType.OutOfRangeInvalid, LimitType.NoLimit);
            massToSearch.SetLimits(massToSearchLimit);

            var massType = new EnumParameter<MassType>();
            SetParameter(KeyMassType, massType);
            massType = GetParameter(KeyMassType) as EnumParameter<MassType>;
            massType.Value = MassType.MonoisotopicMass;
            massType.DefaultValue = MassType.MonoisotopicMass;

            var ionType = new EnumParameter<IonType>();
            SetParameter(KeyIonType, ionType);
            ionType = GetParameter(KeyIonType) as EnumParameter<IonType>;
            ionType.DisplayName = BaseUtilities.GetResourceString(KeyIonType, true);
            ionType.Value = IonType.advance;
            ionType.DefaultValue = IonType.advance;

            // Charge state is stored as a double with 0 display decimals, default 1.
            var chargeState = new DoubleParameter(1.0, 1.0, DataValueType.Double, DataUnit.Basic, DisplayPrecisionType.DisplayPrecisionFromConversion, 0);
            SetParameter(KeyChargeState, chargeState);
            chargeState = GetParameter(KeyChargeState) as DoubleParameter;
            chargeState.ConversionSupport = ConversionSupport.NONE;
            // Limited to 1 to 50, with OutOfRangeBestValue as the limit type at both ends.
            DoubleParameterLimit chargeStateLimit = new DoubleParameterLimit(1.0, 50.0, LimitType.OutOfRangeBestValue, LimitType.OutOfRangeBestValue);
            chargeState.SetLimits(chargeStateLimit);
            chargeState.DisplayName = BaseUtilities.GetResourceString("PSetSubsequenceSearch_ChargeState", true);

            // Must run after all parameters are registered, because it looks up each key through
            // the indexer.
            UpdateReportableFlags();
        }

        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        /// <param name="source"></param>
        public PSetSubSequenceSearch(PSetSubSequenceSearch source)
            : base(source)
        {
            // Re-applies the reportable flags to the parameters the base constructor set up from
            // source, so a copy reports the same settings as a new instance.
            UpdateReportableFlags();
        }

        #endregion[Constructors]

        #region [ Public Properties ]

        /// <summary>
        /// Getter/Setter for SearchMass property
        /// </summary>
        public bool SearchMass
        {
            get
            {
                // The `as` cast gives null if the key holds a different parameter type, and
                // reading Value would then throw NullReferenceException; the other properties
                // follow the same pattern.
                IBoolParameter bParam = this[KeySearchMass] as IBoolParameter;
                return bParam.Value;
            }
            set
            {
                IBoolParameter bParam = this[KeySearchMass] as IBoolParameter;
                bParam.Value = value;
            }
        }

        /// <summary>
        /// Each Key field is the name a parameter is stored under. The constructor, the properties,
        /// Validate and UpdateReportableFlags all reach a parameter through the same field.
        /// </summary>
        public static readonly string KeySearchMass = "SearchMass";

        /// <summary>
        /// Key for the Multiple Charge parameter
        /// </summary>
        public static readonly string KeyMultipleCharge = "Multiple charge";

        /// <summary>
        /// Getter/Setter for SubSequenceToSearch property
        /// </summary>
        public string SubSequenceToSearch
        {
            get
            {
                IStringParameter sParam = this[KeySubSequenceToSearch] as IStringParameter;
                return sParam.Value;
            }
            set
            {
                IStringParameter sParam = this[KeySubSequenceToSearch] as IStringParameter;
                sParam.Value = value;
            }
        }

        public static readonly string KeySubSequenceToSearch = "SubSequenceToSearch";

        /// <summary>
        /// Getter/Setter for WindowType property
        /// </summary>
        public E_MASSWINDOWTYPE WindowType
        {
            get
            {
                IEnumParameter<E_MASSWINDOWTYPE> enumMassType = this[KeywindowType] as IEnumParameter<E_MASSWINDOWTYPE>;
                return enumMassType.Value;
            }
            set
            {
                IEnumParameter<E_MASSWINDOWTYPE> enumMassType = this[KeywindowType] as IEnumParameter<E_MASSWINDOWTYPE>;
                enumMassType.Value = value;
            }
        }
        public static readonly string KeywindowType = "windowType";

        /// <summary>
        /// Getter/Setter for MassTolerance property
        /// </summary>
        public double MassTolerance
        {
            get
            {
                IDoubleParameter dParam = this[KeymassTolerance] as IDoubleParameter;
                return dParam.Value;
            }
            set
            {
                IDoubleParameter dParam = this[KeymassTolerance] as IDoubleParameter;
                dParam.Value = value;
            }
        }

        public static readonly string KeymassTolerance = "massTolerance";

        /// <summary>
        /// Getter/Setter for MassToleranceDa property
        /// </summary>
        public double MassToleranceDa
        {
            get
            {
                IDoubleParameter dParam = this[KeymassToleranceDa] as IDoubleParameter;
                return dParam.Value;
            }
            set
            {
                IDoubleParameter dParam = this[KeymassToleranceDa] as IDoubleParameter;
                dParam.Value = value;
            }
        }

        public static readonly string KeymassToleranceDa = "massToleranceDa";

        /// <summary>
        /// Key for the mass list parameter
        /// </summary>
        public static readonly string KeyMassToSearch = "massToSearch";

        /// <summary>
        /// Key for the mass type parameter
        /// </summary>
        public static readonly string KeyMassType = "massType";


        /// <summary>
        /// Key for the ion series type parameter
        /// </summary>
        public static readonly string KeyIonType = "ionType";

        /// <summary>
        /// Key for the charge state parameter
        /// </summary>
        public static readonly string KeyChargeState = "ChargeState";

        /// <summary>
        /// Getter/Setter for Charge State properly
        /// </summary>
        public double ChargeState
        {
            get
            {
                IDoubleParameter ichargeState = this[KeyChargeState] as IDoubleParameter;
                return ichargeState.Value;
            }
            set
            {
                IDoubleParameter icharge = this[KeyChargeState] as IDoubleParameter;
                icharge.Value = value;
            }
        }
        #endregion [Public Properties]

        #region [ Protected Methods ]

        /// <summary>
        /// Overloaded method for cloning parameter
        /// </summary>
        /// <returns>object</returns>
        protected override IParameter MakeClone()
        {
            // Cloning goes through the copy constructor, so a clone also gets its reportable flags
            // re-applied.
            return new PSetSubSequenceSearch(this);
        }

        /// <summary>
        /// Overridden function to check if the object is valid or not.
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // Locks on the instance so that two Validate calls on the same set do not interleave
            // their updates to the parameters' IsValid and ValidationMessage.
            lock (this)
            {
                // The sub-sequence and mass checks below run only when the base checks have
                // passed; otherwise the base result is returned unchanged.
                bool isValid = base.Validate();

                // Retrieve the sub sequence parameter.
                IParameter parameter = this[KeySubSequenceToSearch];

                // Retrieve the sub sequence string.
                var featureNameSeq = this.SubSequenceToSearch;

                // Check if the subsequence to search is valid, only if the object is valid.
                if (isValid)
                {
                    // Sequence mode: the sub-sequence string must be non-empty and made only of
                    // letters.
                    if (!SearchMass)
                    {
                        // For an empty string the loop below has nothing to iterate, so the
                        // empty-sequence message is the one left on the parameter.
                        if (featureNameSeq == string.Empty)
                        {
                            isValid = false;
                            this[KeySubSequenceToSearch].IsValid = false;
                            this[KeySubSequenceToSearch].ValidationMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.PsetSubsequencesearch_SubsequenceEmpty);
                        }

                        foreach (var item in featureNameSeq)
                        {
                            // Any character that is not a letter fails. For example, "PEPTIDE"
                            // passes, while "PEP-TIDE" fails at '-' and "K2R" fails at '2'. Only
                            // the first bad character sets the message before the loop breaks.
                            if (char.IsNumber(item) || char.IsSymbol(item) || char.IsWhiteSpace(item) || !char.IsLetter(item))
                            {
                                isValid = false;
                                this[KeySubSequenceToSearch].IsValid = false;
                                this[KeySubSequenceToSearch].ValidationMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.PsetSubSequence_InvalidSeq);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Mass mode: only the mass list is checked, and the sequence string is
                        // ignored.
                        var massListParam = this[KeyMassToSearch] as DoubleListParameter;
                        // An empty ValueString is treated as an empty mass list.
                        if (massListParam.ValueString == string.Empty)
                        {
                            isValid = false;
                            this[KeyMassToSearch].IsValid = false;
                            this[KeyMassToSearch].ValidationMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.PsetSubsequencesearch_MassEmpty);
                            // Clears any sequence error left by an earlier run in sequence mode,
                            // since the sequence is not checked in this mode.
                            this[KeySubSequenceToSearch].IsValid = true;
                            this[KeySubSequenceToSearch].ValidationMessage = string.Empty;
                        }
                    }
                }

                // The set's own IsValid mirrors the returned result, so callers can read it later
                // without validating again.
                this.IsValid = isValid;
                return isValid;
            }
        }

        /// <summary>
        /// Method to update the parameters reportable flag to true
        /// </summary>
        private void UpdateReportableFlags()
        {
            // The charge state is not in this list, so its reportable flag is left as the
            // parameter had it.
            this[KeySearchMass].IsReportable = true;
            this[KeySubSequenceToSearch].IsReportable = true;
            this[KeymassTolerance].IsReportable = true;
            this[KeymassToleranceDa].IsReportable = true;
            this[KeywindowType].IsReportable = true;
            this[KeyMassType].IsReportable = true;
            this[KeyMultipleCharge].IsReportable = true;
            this[KeyIonType].IsReportable = true;
            this[KeyMassToSearch].IsReportable = true;

        }
        #endregion [Protected Methods]

        #region [ IPset Sub Sequence Search ]

        /// <summary>
        /// Typed clone of this parameter set
        /// </summary>
        /// <returns>IPSetSubSequenceSearch</returns>
        public IPSetSubSequenceSearch Clone()
        {
            // Typed wrapper over MakeClone; the cast succeeds because MakeClone always builds a
            // PSetSubSequenceSearch.
            return MakeClone() as IPSetSubSequenceSearch;
        }

        /// <summary>
        /// Compares this parameter set with another one
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(IPSetSubSequenceSearch other)
        {
            // Equality is decided entirely by the base parameter-set comparison; this class adds
            // no fields of its own to compare.
            return base.Equals(other);
        }

        /// <summary>
        /// Getter/Setter for IonType property
        /// </summary>
        public IonType IonType
        {
            get
            {
                IEnumParameter<IonType> enumMassType = this[KeyIonType] as IEnumParameter<IonType>;
                return enumMassType.Value;
            }
            set
            {
                IEnumParameter<IonType> enumMassType = this[KeyIonType] as IEnumParameter<IonType>;
                enumMassType.Value = value;
            }
        }

        /// <summary>
        /// Getter/Setter for MassToSearch Property
        /// </summary>
        public ICoreList<double> MassToSearch
        {
            get
            {
                IDoubleListParameter dParam = this[KeyMassToSearch] as IDoubleListParameter;
                // Returns the list object held by the parameter, so changes made to it act on the
                // parameter's list.
                return dParam.Value;
            }
            set
            {
                IDoubleListParameter dParam = this[KeyMassToSearch] as IDoubleListParameter;
                dParam.Value = value;
            }
        }

        /// <summary>
        /// Getter/Setter for MassType Property
        /// </summary>
        public MassType MassType
        {
            get
            {
                IEnumParameter<MassType> enumMassType = this[KeyMassType] as IEnumParameter<MassType>;
                return enumMassType.Value;
            }
            set
            {
                IEnumParameter<MassType> enumMassType = this[KeyMassType] as IEnumParameter<MassType>;
                enumMassType.Value = value;
            }
        }


        /// <summary>
        /// Getter/Setter for MultipleCharge Property
        /// </summary>
        public bool MultipleCharge
        {
            get
            {
                IBoolParameter bParam = this[KeyMultipleCharge] as IBoolParameter;
                return bParam.Value;
            }
            set
            {
                IBoolParameter bParam = this[KeyMultipleCharge] as IBoolParameter;
                bParam.Value = value;
            }
        }


        #endregion [ IPsetSubsequence Search ]
    }
}
