/*
 * Holds the settings for adding an LC compound spectrum to a spectral library as a keyed set of
 * typed parameters, each stored under one of the static key strings. The default constructor
 * creates and configures all ten parameters and then marks them reportable. The copy constructor
 * passes the source to the base class and marks the parameters reportable again. The public
 * properties read and write the stored parameter objects through the indexer, so they depend on
 * every key having been registered. Validate runs the base checks first and, only if those pass,
 * checks the library path's extension, existence and read-only attribute.
 */
using System;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Parameters for adding an LC compound spectrum to a spectral library
    /// </summary>
    [Serializable]
    public class PSetAddToLibraryCompoundLC : ParameterSet, IPSetAddToLibraryCompoundLC
    {
        /// <summary>
        /// Version.
        /// </summary>
        private readonly int m_version;

        /// <summary>
        /// Key for parameter that holds target library
        /// </summary>
        public static readonly string KeySpectralLibraryPath = "SpectralLibraryPath";

        /// <summary>
        /// Key for parameter that holds spectrum retention time
        /// </summary>
        public static readonly string KeyRetentionTime = "RetentionTime";

        /// <summary>
        /// Key for parameter that holds spectrum mass
        /// </summary>
        public static readonly string KeyMass = "Mass";

        /// <summary>
        /// Key for parameter that holds retention time tolerance window in minutes
        /// </summary>
        public static readonly string KeyRetentionTimeTolerance = "RetentionTimeTolerance";

        /// <summary>
        /// Key for parameter that holds relative mass tolerance window
        /// </summary>
        public static readonly string KeyRelativeMassTolerance = "RelativeMassTolerance";

        /// <summary>
        /// Key for parameter that holds absolute mass tolerance window in mDa
        /// </summary>
        public static readonly string KeyAbsoluteMassTolerance = "AbsoluteMassTolerance";

        /// <summary>
        /// Key for parameter that holds Use absolute mass tolerance
        /// </summary>
        public static readonly string KeyUseAbsoluteMassTolerance = "UseAbsoluteMassTolerance";

        /// <summary>
        /// Key for parameter that holds Flag duplicates
        /// </summary>
        public static readonly string KeyFlagDuplicates = "FlagDuplicates";

        /// <summary>
        /// Key for parameter that holds Show detailed log
        /// </summary>
        public static readonly string KeyShowDetailedLog = "ShowDetailedLog";

        /// <summary>
        /// Key for parameter that holds Spectrum conflict resolution option
        /// </summary>
        public static readonly string KeySpectrumConflict = "SpectrumConflict";
        
        /// <summary>
        /// Constructor
        /// </summary>
        public PSetAddToLibraryCompoundLC()
        {
            // Every parameter is set up in the same three steps: create it, store it under its
            // key, then fetch the stored object back and cast it. The default value, limits and
            // display name are therefore applied to whatever object the set holds for that key.
            // The library path starts empty, and Validate accepts an empty path.
            StringParameter spectralLibraryPath = new StringParameter();
            this.SetParameter(KeySpectralLibraryPath, spectralLibraryPath);
            spectralLibraryPath = (StringParameter)this.GetParameter(KeySpectralLibraryPath);
            spectralLibraryPath.DefaultValue = string.Empty;
            spectralLibraryPath.Value = string.Empty;
            spectralLibraryPath.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_SpectralLibraryPath;

            // Retention time starts at zero in minutes and is displayed with three decimals.
            DoubleParameter retentionTime = new DoubleParameter(0, 0, DataValueType.Double, DataUnit.Minutes, DisplayPrecisionType.Decimal, 3);
            this.SetParameter(KeyRetentionTime, retentionTime);
            retentionTime = (DoubleParameter)this.GetParameter(KeyRetentionTime);
            retentionTime.ConversionSupport = ConversionSupport.NoConversion;
            retentionTime.SetLimits(new DoubleParameterLimit(0, 5, LimitType.Inclusive, LimitType.Unlimited));
            retentionTime.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_RetentionTime;

            // Mass starts at zero with no unit and is displayed with two decimals.
            DoubleParameter compoundMass = new DoubleParameter(0, 0, DataValueType.NoValue, DataUnit.NoUnit, DisplayPrecisionType.Decimal, 2);
            this.SetParameter(KeyMass, compoundMass);
            compoundMass = (DoubleParameter)this.GetParameter(KeyMass);
            compoundMass.ConversionSupport = ConversionSupport.NoConversion;
            compoundMass.SetLimits(new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.Unlimited));
            compoundMass.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_Mass;

            // The retention time tolerance starts at 0.1 minutes and is displayed with three
            // decimals.
            DoubleParameter retentionTimeTolerance = new DoubleParameter(0.1, 0.1, DataValueType.Double, DataUnit.Minutes, DisplayPrecisionType.Decimal, 3);
            this.SetParameter(KeyRetentionTimeTolerance, retentionTimeTolerance);
            retentionTimeTolerance = (DoubleParameter)this.GetParameter(KeyRetentionTimeTolerance);
            retentionTimeTolerance.ConversionSupport = ConversionSupport.NoConversion;
            retentionTimeTolerance.SetLimits(new DoubleParameterLimit(0, 1, LimitType.ExclusiveAbove, LimitType.Inclusive));
            retentionTimeTolerance.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_RetentionTimeTolerance;

            // The relative mass tolerance starts at 5 with no unit. The absolute tolerance below
            // also starts at 5, but in mDa and stored as a float value type.
            DoubleParameter massToleranceRel = new DoubleParameter(5, 5, DataValueType.NoValue, DataUnit.NoUnit, DisplayPrecisionType.Decimal, 2);
            this.SetParameter(KeyRelativeMassTolerance, massToleranceRel);
            massToleranceRel = (DoubleParameter)this.GetParameter(KeyRelativeMassTolerance);
            massToleranceRel.ConversionSupport = ConversionSupport.NoConversion;
            massToleranceRel.SetLimits(new DoubleParameterLimit(0, 1000, LimitType.ExclusiveAbove, LimitType.Inclusive));
            massToleranceRel.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_RelativeMassTolerance;

            DoubleParameter massToleranceAbs = new DoubleParameter(5, 5, DataValueType.Float, DataUnit.mDa, DisplayPrecisionType.Decimal, 2);
            this.SetParameter(KeyAbsoluteMassTolerance, massToleranceAbs);
            massToleranceAbs = (DoubleParameter)this.GetParameter(KeyAbsoluteMassTolerance);
            massToleranceAbs.ConversionSupport = ConversionSupport.NoConversion;
            massToleranceAbs.SetLimits(new DoubleParameterLimit(0, 1000, LimitType.ExclusiveAbove, LimitType.Inclusive));
            massToleranceAbs.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_AbsoluteMassTolerance;

            // The absolute-tolerance switch starts off. Duplicate flagging and detailed logging,
            // set up below, both start on, and Value and DefaultValue are set to the same setting
            // each time.
            BoolParameter useAbsoluteMassTolerance = new BoolParameter();
            this.SetParameter(KeyUseAbsoluteMassTolerance, useAbsoluteMassTolerance);
            useAbsoluteMassTolerance = (BoolParameter)this.GetParameter(KeyUseAbsoluteMassTolerance);
            useAbsoluteMassTolerance.DefaultValue = false;
            useAbsoluteMassTolerance.Value = false;
            useAbsoluteMassTolerance.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_UseAbsoluteMassTolerance;

            BoolParameter flagDuplicates = new BoolParameter();
            this.SetParameter(KeyFlagDuplicates, flagDuplicates);
            flagDuplicates = (BoolParameter)this.GetParameter(KeyFlagDuplicates);
            flagDuplicates.DefaultValue = true;
            flagDuplicates.Value = true;
            flagDuplicates.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_FlagDuplicates;

            BoolParameter showDetailedLog = new BoolParameter();
            this.SetParameter(KeyShowDetailedLog, showDetailedLog);
            showDetailedLog = (BoolParameter)this.GetParameter(KeyShowDetailedLog);
            showDetailedLog.DefaultValue = true;
            showDetailedLog.Value = true;
            showDetailedLog.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_ShowDetailedLog;
            
            // Only Abort, Overwrite and Ignore are offered as choices, and Abort is both the
            // starting value and the default.
            EnumParameter<ConflictResolution> spectrumConflict = new EnumParameter<ConflictResolution>();
            this.SetParameter(KeySpectrumConflict, spectrumConflict);
            spectrumConflict = (EnumParameter<ConflictResolution>)this.GetParameter(KeySpectrumConflict);
            spectrumConflict.ValueChoices = new ConflictResolution[] { ConflictResolution.Abort, ConflictResolution.Overwrite, ConflictResolution.Ignore };
            spectrumConflict.Value = ConflictResolution.Abort;
            spectrumConflict.DefaultValue = ConflictResolution.Abort;
            spectrumConflict.DisplayName = Properties.Resources.PSetAddToLibraryCompoundLC_SpectrumConflict;

            // This call must come after all ten parameters are registered, because it looks up
            // each one by key.
            UpdateReportableFlags();
        }

        /// <summary>
        /// Copies this PSetAddToLibraryCompoundLC
        /// </summary>
        /// <param name="source">PSetAddToLibraryCompoundLC to copy</param>
        public PSetAddToLibraryCompoundLC(PSetAddToLibraryCompoundLC source)
            : base(source)
        {
            // The copy is marked reportable again in the same way as a newly built set. This step
            // depends on the base constructor having left all ten keys present.
            UpdateReportableFlags();
        }

        #region Public Properties
        /// <summary>
        /// String path to target library
        /// </summary>
        public string SpectralLibraryPath
        {
            get
            {
                // The getter relies on the constructor having stored a string parameter under this
                // key. With any other parameter type, the as cast yields null and reading Value
                // throws. The other properties below follow the same pattern.
                var p = this[KeySpectralLibraryPath] as IStringParameter;
                return p.Value;
            }

            set
            {
                var p = this[KeySpectralLibraryPath] as IStringParameter;
                p.Value = value;
            }
        }

        /// <summary>
        /// Retention Time
        /// </summary>
        public double RetentionTime
        {
            get
            {
                // The value is read from the stored parameter object, so a change made here is the
                // same change seen through the indexer.
                var p = this[KeyRetentionTime] as IDoubleParameter;
                return p.Value;
            }

            set
            {
                var p = this[KeyRetentionTime] as IDoubleParameter;
                p.Value = value;
            }
        }

        /// <summary>
        /// Mass
        /// </summary>
        public double Mass
        {
            get
            {
                // Mass has no unit attached; it starts at zero as set in the constructor.
                var p = this[KeyMass] as IDoubleParameter;
                return p.Value;
            }

            set
            {
                var p = this[KeyMass] as IDoubleParameter;
                p.Value = value;
            }
        }
        /// <summary>
        /// RetentionTimeTolerance
        /// </summary>
        public double RetentionTimeTolerance
        {
            get
            {
                // The value is in minutes and starts at 0.1.
                var p = this[KeyRetentionTimeTolerance] as IDoubleParameter;
                return p.Value;
            }

            set
            {
                var p = this[KeyRetentionTimeTolerance] as IDoubleParameter;
                p.Value = value;
            }
        }

        /// <summary>
        /// Tolerance window for relative mass error in ppm
        /// </summary>
        public double RelativeMassTolerance
        {
            get
            {
                // This property returns the relative value, which starts at 5 with no unit. It is
                // stored independently of the absolute value and of the UseAbsoluteMassTolerance
                // flag.
                var p = this[KeyRelativeMassTolerance] as IDoubleParameter;
                return p.Value;
            }

            set
            {
                var p = this[KeyRelativeMassTolerance] as IDoubleParameter;
                p.Value = value;
            }
        }

        /// <summary>
        /// Tolerance window for absolute mass error in mDa
        /// </summary>
        public double AbsoluteMassTolerance
        {
            get
            {
                // The value is in mDa, as set up in the constructor, and starts at 5.
                var p = this[KeyAbsoluteMassTolerance] as IDoubleParameter;
                return p.Value;
            }

            set
            {
                var p = this[KeyAbsoluteMassTolerance] as IDoubleParameter;
                p.Value = value;
            }
        }

        /// <summary>
        /// Mass tolerance
        /// </summary>
        public bool UseAbsoluteMassTolerance
        {
            get
            {
                // The getter returns the stored flag, which starts false. Setting it does not
                // change either tolerance value.
                var p = this[KeyUseAbsoluteMassTolerance] as IBoolParameter;
                return p.Value;
            }

            set
            {
                var p = this[KeyUseAbsoluteMassTolerance] as IBoolParameter;
                p.Value = value;
            }
        }

        /// <summary>
        /// Flag duplicates
        /// </summary>
        public bool FlagDuplicates
        {
            get
            {
                // This flag starts true in the constructor.
                var p = this[KeyFlagDuplicates] as IBoolParameter;
                return p.Value;
            }

            set
            {
                var p = this[KeyFlagDuplicates] as IBoolParameter;
                p.Value = value;
            }
        }

        /// <summary>
        /// Show detailed log
        /// </summary>
        public bool ShowDetailedLog
        {
            get
            {
                // This flag starts true in the constructor.
                var p = this[KeyShowDetailedLog] as IBoolParameter;
                return p.Value;
            }

            set
            {
                var p = this[KeyShowDetailedLog] as IBoolParameter;
                p.Value = value;
            }
        }

        /// <summary>
        /// Spectrum conflict
        /// </summary>
        public ConflictResolution SpectrumConflict
        {
            get
            {
                // The value starts as Abort, which is also the default.
                var p = this[KeySpectrumConflict] as IEnumParameter<ConflictResolution>;
                return p.Value;
            }

            set
            {
                var p = this[KeySpectrumConflict] as IEnumParameter<ConflictResolution>;
                p.Value = value;
            }
        }
        #endregion Public Properties
        #region Support methods

        /// <summary>
        /// Creates a new PSetAddToLibraryCompoundLC
        /// </summary>
        /// <returns>The cloned PSetAddToLibraryCompoundLC</returns>
        protected override IParameter MakeClone()
        {
            // The clone is built with the copy constructor, so it also gets the reportable flags
            // that the copy constructor applies.
            return new PSetAddToLibraryCompoundLC(this);
        }
        
        /// <summary>
        /// Validate PSetAddToLibraryCompoundLC
        /// </summary>
        /// <returns>True if valid</returns>
        public override bool Validate()
        {
            // The lock on the instance serializes concurrent Validate calls on the same set while
            // the path parameter's IsValid flag and message are being updated.
            lock(this)
            {
                // validate of list of parameters
                bool valid = base.Validate();

                // validate options for CDB library if library accessible
                StringParameter libFile = (StringParameter)this[KeySpectralLibraryPath];
                // This local is set only on the branch for an existing path.
                bool readOnlyLib = false;
                // The library checks run only when base validation passed. Otherwise the path
                // parameter's own flag and message are left as they were.
                if (valid)
                {
                    // A blank or whitespace-only path counts as valid; for example, "  " trims to
                    // empty and passes without any file checks.
                    if (libFile.Value.Trim() == string.Empty)
                    {
                        valid = true;
                        libFile.IsValid = true;
                    }
                    else if (Path.GetExtension(libFile.Value).ToLower() != ".cdb")
                    {
                        // This branch runs when the extension, compared in lower case, is not
                        // .cdb. For example, "Lib.CDB" gives ".cdb" and passes this test, while
                        // "lib.txt" ends up here.
                        valid = false;
                        libFile.IsValid = false;
                        libFile.ValidationMessage = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.InvalidLibrary, libFile.Value);
                    }
                    else if (!File.Exists(libFile.Value) && !Directory.Exists(libFile.Value))
                    {
                        // This branch is reached only with a .cdb extension. The path must name an
                        // existing file or an existing directory; either one is accepted.
                        valid = false;
                        libFile.IsValid = false;
                        libFile.ValidationMessage = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.LibDoesntExist, libFile.Value);

                    } else
                    {
                        // Only an existing .cdb path reaches this point. A read-only attribute
                        // makes validation fail with the same message used for a wrong extension.
                        readOnlyLib = (File.GetAttributes(libFile.ToString()) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

                        if (readOnlyLib)
                        {
                            valid = false;
                            libFile.IsValid = false;
                            libFile.ValidationMessage = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.InvalidLibrary, libFile.Value);
                        } 
                    }
                } 
                
                // The overall result is stored on the set as well as returned, so IsValid reflects
                // the latest Validate call.
                IsValid = valid;
                return IsValid;
            }
        }

        /// <summary>
        /// This method marks all ten parameters created by the default constructor as reportable.
        /// It throws if any key is missing, so it can only run once they are all registered.
        /// </summary>
        private void UpdateReportableFlags()
        {
            this[KeySpectralLibraryPath].IsReportable = true;
            this[KeyRetentionTimeTolerance].IsReportable = true;
            this[KeyRelativeMassTolerance].IsReportable = true;
            this[KeyAbsoluteMassTolerance].IsReportable = true;
            this[KeyUseAbsoluteMassTolerance].IsReportable = true;
            this[KeyFlagDuplicates].IsReportable = true;
            this[KeyShowDetailedLog].IsReportable = true;
            this[KeySpectrumConflict].IsReportable = true;
            this[KeyRetentionTime].IsReportable = true;
            this[KeyMass].IsReportable = true;
        }

        /// <summary>
        /// Clone using a covariant return type
        /// </summary>
        /// <returns>Deep copy this parameter set</returns>
        public new IPSetAddToLibraryCompoundLC Clone()
        {
            // This method hides the base Clone. MakeClone builds the copy with the copy
            // constructor, so the as cast returns the new set as this interface type.
            return this.MakeClone() as IPSetAddToLibraryCompoundLC;
        }

        /// <summary>
        /// Tests if <paramref name="other"/> is equal to the current instance
        /// </summary>
        /// <param name="other">Parameter set to compare with this</param>
        /// <returns>True if <paramref name="other"/> equals the current instance</returns>
        public bool Equals(IPSetAddToLibraryCompoundLC other)
        {
            // real type-safety checks are done by the base class
            return base.Equals(other);
        }
        #endregion Support methods
    }
}
