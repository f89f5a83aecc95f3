using System;
using System.Globalization;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  using System.Diagnostics;


  /// <summary> PSetAddToLibraryUserSpectraLC constructors.</summary>
    [Serializable]
    public partial class PSetAddToLibraryUserSpectraLC : ParameterSet {

    private readonly int m_version;

    public PSetAddToLibraryUserSpectraLC() {

            // constructor

      // PSetAddToLibraryUserSpectraLC parameters

            var paramCompoundName = new StringParameter {
                DefaultValue = "",
                Value = "",
                DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_CompoundName,
            };
            SetParameter(KeyCompoundName, paramCompoundName);

            var paramFormula = new StringParameter {
                DefaultValue = "",
                Value = "",
                DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_Formula,
            };
            SetParameter(KeyFormula, paramFormula);

            var paramCasId = new StringParameter {
                DefaultValue = "",
                Value = "",
                DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_CasId,
            };
            SetParameter(KeyCasId, paramCasId);

            var paramDescription = new StringParameter {
                DefaultValue = "",
                Value = "",
                DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_Description,
            };
            SetParameter(KeyDescription, paramDescription);

            // SearchParameters
            var paramRetentionTime = new DoubleParameter(0.0, 0.0, DataValueType.Numeric, DataUnit.Minutes, DisplayPrecisionType.DecimalPlaces, 3){ ConversionSupport = ConversionSupport.Uniform};
            DoubleParameterLimit ltoly2 = new DoubleParameterLimit(0.0, 5.0, LimitType.Exclusive, LimitType.None);
            paramRetentionTime.SetLimits(ltoly2);
            paramRetentionTime.DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_RetentionTime;
            SetParameter(KeyRetentionTime, paramRetentionTime);

            var paramRetentionTimeTolerance = new DoubleParameter(0.1, 0.1, DataValueType.Numeric, DataUnit.Minutes, DisplayPrecisionType.DecimalPlaces, 3) { ConversionSupport = ConversionSupport.Uniform };
            DoubleParameterLimit ltrt_tol = new DoubleParameterLimit(0.0, 1.0, LimitType.Inclusive, LimitType.Exclusive);
            paramRetentionTimeTolerance.SetLimits(ltrt_tol);
            paramRetentionTimeTolerance.DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_RetentionTimeTolerance;
            SetParameter(KeyRetentionTimeTolerance, paramRetentionTimeTolerance);

            var paramMass = new DoubleParameter(0, 0, DataValueType.Mass, DataUnit.MassUnit, DisplayPrecisionType.DecimalPlaces, 2) { ConversionSupport = ConversionSupport.Uniform };
            DoubleParameterLimit ltmass = new DoubleParameterLimit(0.0, 100.0, LimitType.Exclusive, LimitType.None);
            paramMass.SetLimits(ltmass);
            paramMass.DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_Mass;
            SetParameter(KeyMass, paramMass);

            var paramAbsMassTol = new DoubleParameter(5.0, 5.0, DataValueType.MassTolerance, DataUnit.mDaUnit, DisplayPrecisionType.DecimalPlaces, 2) { ConversionSupport = ConversionSupport.Uniform };
            DoubleParameterLimit ltabsmass = new DoubleParameterLimit(0.0, 1000.0, LimitType.Inclusive, LimitType.Exclusive);
            paramAbsMassTol.SetLimits(ltabsmass);
            paramAbsMassTol.DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_AbsoluteMassTolerance;
            SetParameter(KeyAbsoluteMassTolerance, paramAbsMassTol);

            var paramRelMassTol = new DoubleParameter(5.0, 5.0, DataValueType.Mass, DataUnit.MassUnit, DisplayPrecisionType.DecimalPlaces, 2) { ConversionSupport = ConversionSupport.Uniform };
            DoubleParameterLimit ltrelmass = new DoubleParameterLimit(0.0, 1000.0, LimitType.Inclusive, LimitType.Exclusive);
            paramRelMassTol.SetLimits(ltrelmass);
            paramRelMassTol.DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_RelativeMassTolerance;
            SetParameter(KeyRelativeMassTolerance, paramRelMassTol);

            var paramUseAbsMassTol = new BoolParameter { DefaultValue = false, Value = false, DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_UseAbsoluteMassTolerance };
            SetParameter(KeyUseAbsoluteMassTolerance, paramUseAbsMassTol);

            var paramDetailedLog = new BoolParameter {
                DefaultValue = true,
                Value = true,
                DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_ShowDetailedLog,
            };
            SetParameter(KeyShowDetailedLog, paramDetailedLog);

            var paramSpectralLibraryPath = new StringParameter {
                DefaultValue = string.Empty,
                Value = string.Empty,
                DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_SpectralLibraryPath,
            };
            SetParameter(KeySpectralLibraryPath, paramSpectralLibraryPath);

            var paramConflict = new EnumParameter<ConflictResolution>() {
                ValueChoices = new ConflictResolution[] {
                      ConflictResolution.Warning,
                      ConflictResolution.Replace,
                      ConflictResolution.Skip
                    },

                Value = ConflictResolution.Warning,
                DefaultValue = ConflictResolution.Warning,
                DisplayName = Properties.Resources.PSetAddToLibraryUserSpectraLC_SpectrumConflict
            };
            SetParameter(KeySpectrumConflict, paramConflict);

            UpdateReportableFlags();

        } // end of PSetAddToLibraryUserSpectraLC();

        public PSetAddToLibraryUserSpectraLC(PSetAddToLibraryUserSpectraLC source)
      : base(source) {
            UpdateReportableFlags();
        }
    } // class PSetAddToLibraryUserSpectraLC

  /// <summary>PSetAddToLibraryUserSpectraLC parameters accessor.</summary>
    public partial class PSetAddToLibraryUserSpectraLC : IPSetAddToLibraryUserSpectraLC {

    // Constants for PSetAddToLibraryUserSpectraLC parameters.
    public static readonly string KeyCompoundName = "CompoundName";
    public static readonly string KeyFormula = "Formula";
    public static readonly string KeyCasId = "CasId";
    public static readonly string KeyDescription = "Description";
        public static readonly string KeyRetentionTime = "RetentionTime";
        public static readonly string KeyRetentionTimeTolerance = "RetentionTimeTolerance";
        public static readonly string KeyMass = "Mass";
        public static readonly string KeyAbsoluteMassTolerance = "AbsoluteMassTolerance";
        public static readonly string KeyRelativeMassTolerance = "RelativeMassTolerance";
        public static readonly string KeyUseAbsoluteMassTolerance = "UseAbsoluteMassTolerance";
    public static readonly string KeyShowDetailedLog = "ShowDetailedLog";
    public static readonly string KeySpectralLibraryPath = "SpectralLibraryPath";
    public static readonly string KeySpectrumConflict = "SpectrumConflict";

        public string CompoundName {
            get {
                var param = this[KeyCompoundName] as IStringParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyCompoundName] as IStringParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

        public string Formula {
            get {
                var param = this[KeyFormula] as IStringParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyFormula] as IStringParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

        public string CasId {
            get {
                var param = this[KeyCasId] as IStringParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyCasId] as IStringParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

        public string Description {
            get {
                var param = this[KeyDescription] as IStringParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyDescription] as IStringParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

        public double RetentionTime {
            get {
                var param = this[KeyRetentionTime] as IDoubleParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyRetentionTime] as IDoubleParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

        public double RetentionTimeTolerance {
            get {
                var param = this[KeyRetentionTimeTolerance] as IDoubleParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyRetentionTimeTolerance] as IDoubleParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

        public double Mass {
            get {
                var param = this[KeyMass] as IDoubleParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyMass] as IDoubleParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

        public double AbsoluteMassTolerance {
            get {
                var param = this[KeyAbsoluteMassTolerance] as IDoubleParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyAbsoluteMassTolerance] as IDoubleParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

        public double RelativeMassTolerance {
            get {
                var param = this[KeyRelativeMassTolerance] as IDoubleParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyRelativeMassTolerance] as IDoubleParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

        public bool UseAbsoluteMassTolerance {
            get {
                var param = this[KeyUseAbsoluteMassTolerance] as IBoolParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeyUseAbsoluteMassTolerance] as IBoolParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

    public bool ShowDetailedLog {
      get {
        var param = this[KeyShowDetailedLog] as IBoolParameter;
        Debug.Assert(param != null);
        return param.Value;
      }
      set {
        var param = this[KeyShowDetailedLog] as IBoolParameter;
        Debug.Assert(param != null);
        param.Value = value;
      }
    }

        public string SpectralLibraryPath {
            get {
                var param = this[KeySpectralLibraryPath] as IStringParameter;
                Debug.Assert(param != null);
                return param.Value;
            }
            set {
                var param = this[KeySpectralLibraryPath] as IStringParameter;
                Debug.Assert(param != null);
                param.Value = value;
            }
        }

    public ConflictResolution SpectrumConflict {
      get {
        var param = this[KeySpectrumConflict] as IEnumParameter<ConflictResolution>;
        Debug.Assert(param != null);
        return param.Value;
      }
      set {
        var param = this[KeySpectrumConflict] as IEnumParameter<ConflictResolution>;
        Debug.Assert(param != null);
        param.Value = value;
      }
    } // SpectrumConflict


        protected override IParameter MakeClone() {
            return new PSetAddToLibraryUserSpectraLC(this);
        }

    public override bool Validate() {
      lock (this) {
        bool isValid = base.Validate();

        if (isValid) {
                // Library path
                var cdbParam = this[KeySpectralLibraryPath] as StringParameter;
                bool IsReadOnly = false;

                if (cdbParam.Value.Trim() == string.Empty) {
                    isValid = true;      // ok: auto create mslib in workflow results folder
                    cdbParam.IsValid = isValid;
                }
                else if (System.IO.Path.GetExtension(cdbParam.Value).ToLower() != ".cdb") {
                    isValid = false;
                    cdbParam.IsValid = isValid;
                    cdbParam.ValidationMessage = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.InvalidLibrary, cdbParam.Value);
                }
                else if (!System.IO.File.Exists(cdbParam.Value) && !System.IO.Directory.Exists(cdbParam.Value)) {
                    isValid = false;
                    cdbParam.IsValid = isValid;
                    cdbParam.ValidationMessage = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.LibDoesntExist, cdbParam.Value);
                }
                else { // Check library is not readonly
                    IsReadOnly = (System.IO.File.GetAttributes(cdbParam.ToString()) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly;
                    if (IsReadOnly) {
                        isValid = false;
                        cdbParam.IsValid = isValid;
                        cdbParam.ValidationMessage = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Properties.Resources.InvalidLibrary, cdbParam.Value);
                    }
                }

                // Formula
                bool isNumber = false;
                string value = Formula.ToString();

                if (value.ToString() != string.Empty) {
                    isNumber = MSCalculator.FormulaIsValid(value);

                    if (!isNumber) {
                        var paramFormula = this[KeyFormula] as StringParameter;
                        StringBuilder msg = new StringBuilder();
                        msg.AppendFormat("Invalid formula");
                        paramFormula.IsValid = false;
                        paramFormula.ValidationMessage = msg.ToString();
                        isValid = false;
                    }
                }
            }

        IsValid = isValid;

        return isValid;
      }
    } // end of Validate


       private void UpdateReportableFlags() {

            this[KeyCompoundName].IsReportable = true;
            this[KeyFormula].IsReportable = true;
            this[KeyCasId].IsReportable = true;
            this[KeyDescription].IsReportable = true;
            this[KeyRetentionTime].IsReportable = true;
            this[KeyRetentionTimeTolerance].IsReportable = true;
            this[KeyMass].IsReportable = true;
            this[KeyAbsoluteMassTolerance].IsReportable = true;
            this[KeyRelativeMassTolerance].IsReportable = true;
            this[KeyUseAbsoluteMassTolerance].IsReportable = true;
            this[KeyShowDetailedLog].IsReportable = true;
            this[KeySpectralLibraryPath].IsReportable = true;
        } // UpdateReportableFlags

    #region IPSetAddToLibraryUserSpectraLC Members

    public IPSetAddToLibraryUserSpectraLC Clone() {
      return MakeClone() as IPSetAddToLibraryUserSpectraLC;
    }

    #endregion IPSetAddToLibraryUserSpectraLC Members

    public bool Equals(IPSetAddToLibraryUserSpectraLC other)
    {
      return base.Equals(other);
    } // Equals

  } // PSetAddToLibraryUserSpectraLC
} // Agilent.MassSpectrometry.DataAnalysis namespace
