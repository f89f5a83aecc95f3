/*
 * Defines the parameter set for a find-compounds-by-formula run as a keyed collection of typed
 * parameters (bool, double, long, enum, string and string list), each with a value, a default,
 * optional limits and a display name. The default constructor builds every parameter, partly
 * inline and partly through private Create helpers, then decides which parameters are reportable.
 * The copy constructor relies on the base class and recomputes the same reportable flags.
 * VGetParameter adds parameters that an older stored set lacks, and for some keys it re-applies
 * defaults or limits to a parameter that already exists. Validate checks rules that span several
 * parameters and marks each offending parameter invalid with a message, while the typed properties
 * read and write values through the key indexer.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Encapsulation of a parameter set for FindCompoundsByFormula
    /// </summary>
    [Serializable]
    public class PSetFindCpdsFormula : ParameterSet, IPSetFindCpdsFormula
    {
        /// <summary>
        /// Key for DoSamplePurity parameter key. Name kept for backwards compatibility as it has
        /// been there since version 1.0
        /// </summary>
        public static readonly string KeyDoSamplePurity = "DoSamplePurity";

        /// <summary>
        /// Key for LimitEicExtraction parameter key.
        /// </summary>
        public static readonly string KeyLimitEicExtractionRange = "LimitEicExtractionRange";
        
        /// <summary>
        /// Key for ReturnCompoundEic parameter key. Name kept for backwards compatibility as it has
        /// been there since version 1.0
        /// </summary>
        public static readonly string KeyReturnCpdEIC = "ReturnCpdEIC";
 
        /// <summary>
        /// Key for ReturnCpdSpectrum parameter key. Name kept for backwards compatibility as it has
        /// been there since version 1.0
        /// </summary>
        public static readonly string KeyReturnCpdSpectrum = "ReturnCpdSpectrum";

        /// <summary>
        /// Key for FormulaSource parameter key.
        /// </summary>
        public static readonly string KeyFormulaSourceToConfirm = "FormulaSourceToConfirm";

        /// <summary>
        /// Key for SpecifiedFormulas parameter key.
        /// </summary>
        public static readonly string KeySpecifiedFormulas = "SpecifiedFormulas";

        /// <summary>
        /// Key for SearchFields parameter key.
        /// </summary>
        public static readonly string KeySearchFields = "SearchFields";

        /// <summary>
        /// Key for UseAbsoluteMassTolerance parameter key.
        /// </summary>
        public static readonly string KeyUseAbsoluteMassTolerance = "UseAbsoluteMassTolerance";

        /// <summary>
        /// Key for AbsoluteMassTolerance parameter key.
        /// </summary>
        public static readonly string KeyAbsoluteMassTolerance = "AbsoluteMassTolerance";

        /// <summary>
        /// Key for RelativeMassTolerance parameter key.
        /// </summary>
        public static readonly string KeyRelativeMassTolerance = "RelativeMassTolerance";

        /// <summary>
        /// Key for RetentionTimeTolerance parameter key.
        /// </summary>
        public static readonly string KeyRetentionTimeTolerance = "RetentionTimeTolerance";

        /// <summary>
        /// Key for SingleMzExpansionMode parameter key.
        /// </summary>
        public static readonly string KeySingleMzExpansionMode = "SingleMzExpansionMode";

        /// <summary>
        /// Key for SingleMzWidth parameter key.
        /// </summary>
        public static readonly string KeySingleMzWidth = "SingleMzWidth";

        /// <summary>
        /// Key for SinglePpmWidth parameter key.
        /// </summary>
        public static readonly string KeySinglePpmWidth = "SinglePpmWidth";

        /// <summary>
        /// Key for AsymmetricMzWidthLow parameter key.
        /// </summary>
        public static readonly string KeyAsymmetricMzWidthLow = "AsymmetricMzWidthLow";

        /// <summary>
        /// Key for AsymmetricMzWidthHigh parameter key.
        /// </summary>
        public static readonly string KeyAsymmetricMzWidthHigh = "AsymmetricMzWidthHigh";

        /// <summary>
        /// Key for RTExpansionWidth parameter key.
        /// </summary>
        public static readonly string KeyRTExpansionWidth = "RTExpansionWidth";

        /// <summary>
        /// Key for IonPolarity parameter key.
        /// </summary>
        public static readonly string KeyIonPolarity = "IonPolarity";

        /// <summary>
        /// Key for ReturnAllCpds parameter key.
        /// </summary>
        public static readonly string KeyReturnAllCpds = "ReturnAllCpds";

        /// <summary>
        /// Key for MaxHitsPerTgt parameter key.
        /// </summary>
        public static readonly string KeyMaxHitsPerTgt = "MaxHitsPerTgt";

        /// <summary>
        /// Key for MinRelativeAbundance parameter key.
        /// </summary>
        public static readonly string KeyMinRelativeAbundance = "MinRelativeAbundance";

        /// <summary>
        /// Key for MinEicClusterCoverage parameter key.
        /// </summary>
        public static readonly string KeyMinEicClusterCoverage = "MinEicClusterCoverage";

        /// <summary>
        /// Key for MaxEicClusterIons parameter key.
        /// </summary>
        public static readonly string KeyMaxEicClusterIons = "MaxEicClusterIons";

        /// <summary>
        /// Key for CefPath parameter key.
        /// </summary>
        public static readonly string KeyCefPath = "CefPath";

        /// <summary>
        /// Key for ExtractEIC parameter key.
        /// </summary>
        public static readonly string KeyExtractEIC = "ExtractEIC";

        /// <summary>
        /// Key for ExtractRawSpectrum parameter key.
        /// </summary>
        public static readonly string KeyExtractRawSpectrum = "ExtractRawSpectrum";

        /// <summary>
        /// Key for ExtractCleanedSpectrum parameter key.
        /// </summary>
        public static readonly string KeyExtractCleanedSpectrum = "ExtractCleanedSpectrum";

        /// <summary>
        /// Key for AutoIncrementIsomericMaxMatches parameter key.
        /// </summary>
        public static readonly string KeyAutoIncrementIsomericMaxMatches = "AutoIncrementIsomericMaxMatches";

        /// <summary>
        /// Key for RejectOnLowScore parameter key.
        /// </summary>
        public static readonly string KeyRejectOnLowScore = "RejectOnLowScore";

        /// <summary>
        /// Key for RejectScoreThreshold parameter key.
        /// </summary>
        public static readonly string KeyRejectScoreThreshold = "RejectScoreThreshold";

        /// <summary>
        /// Key for RejectOnSingleIon parameter key.
        /// </summary>
        public static readonly string KeyRejectOnSingleIon = "RejectOnSingleIon";

        /// <summary>
        /// Key for RejectSingleIonThreshold parameter key.
        /// </summary>
        public static readonly string KeyRejectSingleIonThreshold = "RejectSingleIonThreshold";

        /// <summary>
        /// Key for WarnOnLowScore parameter key.
        /// </summary>
        public static readonly string KeyWarnOnLowScore = "WarnOnLowScore";

        /// <summary>
        /// Key for WarnScoreThreshold parameter key.
        /// </summary>
        public static readonly string KeyWarnScoreThreshold = "WarnScoreThreshold";

        /// <summary>
        /// Key for WarnOnSingleIon parameter key.
        /// </summary>
        public static readonly string KeyWarnOnSingleIon = "WarnOnSingleIon";

        /// <summary>
        /// Key for WarnSingleIonThreshold parameter key.
        /// </summary>
        public static readonly string KeyWarnSingleIonThreshold = "WarnSingleIonThreshold";

        /// <summary>
        /// Key for PreferProfileRawSpectra parameter key.
        /// </summary>
        public static readonly string KeyPreferProfileRawSpectra = "PreferProfileRawSpectra";

        /// <summary>
        /// Key for ClipRawSpectrum parameter key.
        /// </summary>
        public static readonly string KeyClipRawSpectrum = "ClipRawSpectrum";

        /// <summary>
        /// Key for ExtractedSpectrumMzExpansionMode parameter key.
        /// </summary>
        public static readonly string KeyExtractedSpectrumMzExpansionMode = "ExtractedSpectrumMzExpansionMode";

        /// <summary>
        /// Key for ClipRawSpectrumAsymWidthLow parameter key.
        /// </summary>
        public static readonly string KeyClipRawSpectrumAsymWidthLow = "ClipRawSpectrumAsymWidthLow";

        /// <summary>
        /// Key for ClipRawSpectrumAsymWidthHigh parameter key.
        /// </summary>
        public static readonly string KeyClipRawSpectrumAsymWidthHigh = "ClipRawSpectrumAsymWidthHigh";

        /// <summary>
        /// Key for ClipRawSpectrumSingleMzWidth parameter key.
        /// </summary>
        public static readonly string KeyClipRawSpectrumSingleMzWidth = "ClipRawSpectrumSingleMzWidth";

        /// <summary>
        /// Key for ExtractMsMsSpectrum parameter key.
        /// </summary>
        public static readonly string KeyExtractMsMsSpectrum = "ExtractMsMsSpectrum";

        /// <summary>
        /// Key for AverageMsMsSpecForCe parameter key.
        /// </summary>
        public static readonly string KeyAverageMsMsSpecForCe = "AverageMsMsSpecForCe";

        /// <summary>
        /// Key for PrecursorTolerancePpm parameter key.
        /// </summary>
        public static readonly string KeyPrecursorTolerancePpm = "PrecursorTolerancePpm";

        /// <summary>
        /// Key for PrecursorToleranceMz parameter key.
        /// </summary>
        public static readonly string KeyPrecursorToleranceMz = "PrecursorToleranceMz";

        /// <summary>
        /// Key for PrecursorTolerance parameter key.
        /// </summary>
        public static readonly string KeyPrecursorToleranceUnit = "PrecursorToleranceUnit";

        /// <summary>
        /// Key for DeisotopeMsMsSpectrum parameter key.
        /// </summary>
        public static readonly string KeyDeisotopeMsMsSpectrum = "DeisotopeMsMsSpectrum";

        /// <summary>
        /// Key for IncludeStructure parameter key.
        /// </summary>
        public static readonly string KeyIncludeStructure = "IncludeStructure";

        /// <summary>
        /// Key for SmoothEics parameter key.
        /// </summary>
        public static readonly string KeySmoothEICs = "SmoothEics";

        /// <summary>
        /// Initializes a new instance of the PSetFindCpdsFormula class.
        /// </summary>
        public PSetFindCpdsFormula()
        {
            // Instantiate the parameters.
            BoolParameter boolParameter = new BoolParameter();
            // Each inline parameter uses the same sequence: build a fresh object, store it under
            // its key, fetch it back from the set, then configure what was fetched. The value,
            // default and display name therefore land on whatever instance the set returns for the
            // key, whether or not SetParameter kept the local object passed to it. Re-assigning
            // the local variable from GetParameter is what makes that hold.
            this.SetParameter(PSetFindCpdsFormula.KeyDoSamplePurity, boolParameter);
            boolParameter = this.GetParameter(PSetFindCpdsFormula.KeyDoSamplePurity) as BoolParameter;
            // Sample purity starts off, with Value and DefaultValue both false.
            // UpdateReportableFlags resets this key to unreportable on every run and never sets it
            // back, so it does not appear in reports.
            boolParameter.Value = false;
            boolParameter.DefaultValue = false;
            boolParameter.DisplayName = Resources.PSetFindCpdsFormula_Do_Sample_Purity_Calculations;

            // The compound EIC return flag starts false for both value and default. Like the
            // sample purity flag, UpdateReportableFlags clears its reportable flag and never sets
            // it again, so changing this value does not alter what gets reported.
            BoolParameter returnCpdEicBoolParameter = new BoolParameter();
            this.SetParameter(PSetFindCpdsFormula.KeyReturnCpdEIC, returnCpdEicBoolParameter);
            returnCpdEicBoolParameter = this.GetParameter(PSetFindCpdsFormula.KeyReturnCpdEIC) as BoolParameter;
            returnCpdEicBoolParameter.Value = false;
            returnCpdEicBoolParameter.DefaultValue = false;
            returnCpdEicBoolParameter.DisplayName = Resources.PSetFindCpdsFormula_CompoundEIC;

            // The compound spectrum return flag starts false. It is the third of the three flags
            // that UpdateReportableFlags resets at its start and leaves unreportable whatever the
            // other options are.
            BoolParameter returnCpdSpectrumBoolParameter = new BoolParameter();
            this.SetParameter(PSetFindCpdsFormula.KeyReturnCpdSpectrum, returnCpdSpectrumBoolParameter);
            returnCpdSpectrumBoolParameter = this.GetParameter(PSetFindCpdsFormula.KeyReturnCpdSpectrum) as BoolParameter;
            returnCpdSpectrumBoolParameter.Value = false;
            returnCpdSpectrumBoolParameter.DefaultValue = false;
            returnCpdSpectrumBoolParameter.DisplayName = Resources.PSetFindCpdsFormula_CompoundSpectrum;

            // Instantiate the parameters.
            FormulaSource[] formulaSourceValueChoices = new FormulaSource[] 
            {
                FormulaSource.Confirm, 
                FormulaSource.Reconsile, 
                FormulaSource.Tgt, 
                FormulaSource.Cef
            };

            // The formula source is restricted to the four choices listed just above, and Tgt is
            // both value and default. Validate repeats the same four-way check on its own, so a
            // value outside the list still fails validation and gets a message on this parameter.
            // UpdateReportableFlags also branches on this value to decide whether the formula list
            // or the CEF path is shown.
            EnumParameter<FormulaSource> formulaSourceEnumParameter = new EnumParameter<FormulaSource>();
            this.SetParameter(PSetFindCpdsFormula.KeyFormulaSourceToConfirm, formulaSourceEnumParameter);
            formulaSourceEnumParameter = this.GetParameter(PSetFindCpdsFormula.KeyFormulaSourceToConfirm) as EnumParameter<FormulaSource>;
            // RestrictValueToChoices is switched on before the choices and value are assigned, and
            // the Tgt default is one of the four choices.
            formulaSourceEnumParameter.RestrictValueToChoices = true;
            formulaSourceEnumParameter.ValueChoices = formulaSourceValueChoices;
            formulaSourceEnumParameter.Value = FormulaSource.Tgt;
            formulaSourceEnumParameter.DefaultValue = FormulaSource.Tgt;
            formulaSourceEnumParameter.DisplayName = Resources.PSetFindCpdsFormula_FormulaSource_To_Confirm;

            // The specified-formula list receives only a display name here, with no value or
            // default assigned. Validate looks at it only when the source is Confirm, and in that
            // case it rejects a null list, an empty list or any list with a bad entry.
            StringCollectionParameter strParameter = new StringCollectionParameter();
            this.SetParameter(PSetFindCpdsFormula.KeySpecifiedFormulas, strParameter);
            strParameter = this.GetParameter(PSetFindCpdsFormula.KeySpecifiedFormulas) as StringCollectionParameter;
            strParameter.DisplayName = Resources.PSetFindCpdsFormula_SpecifiedFormulas;

            // This flag chooses between the absolute and the relative mass tolerance, and
            // UpdateReportableFlags reports only the one that is selected. Its default is false,
            // so on a new set the relative tolerance, created later with 10.0, is the reported one
            // and the absolute tolerance of 5.0 stays hidden.
            BoolParameter useAbsTolMassParameter = new BoolParameter();
            this.SetParameter(PSetFindCpdsFormula.KeyUseAbsoluteMassTolerance, useAbsTolMassParameter);
            useAbsTolMassParameter = this.GetParameter(PSetFindCpdsFormula.KeyUseAbsoluteMassTolerance) as BoolParameter;
            useAbsTolMassParameter.Value = false;
            useAbsTolMassParameter.DefaultValue = false;
            useAbsTolMassParameter.DisplayName = Resources.PSetFindCpdsFormula_Use_Absolute_Mass_Tolerance;

            // Create the retention time tolerance r parameter.
            this.CreateRetentionTimeToleranceParameter(null);

            // This sets the expansion mode for the single m/z window. UpdateReportableFlags uses
            // it to pick exactly which width is reported: SingleMzWidth, SinglePpmWidth, or the
            // asymmetric low and high pair. With PpmWindow as the default, a new set reports the
            // ppm width of 35 and hides the other width parameters.
            EnumParameter<SingleMzExpansionMode> singleMzExpansionMode = new EnumParameter<SingleMzExpansionMode>();
            this.SetParameter(PSetFindCpdsFormula.KeySingleMzExpansionMode, singleMzExpansionMode);
            singleMzExpansionMode = this.GetParameter(PSetFindCpdsFormula.KeySingleMzExpansionMode) as EnumParameter<SingleMzExpansionMode>;
            singleMzExpansionMode.DisplayName = Resources.PSetFindCpdsFormula_Single_Mz_Expansion_Mode;
            singleMzExpansionMode.Value = SingleMzExpansionMode.PpmWindow;
            singleMzExpansionMode.DefaultValue = SingleMzExpansionMode.PpmWindow;

            // The single m/z width is built with 0.5 and 0.5 in m/z units with one display
            // decimal. ConversionSupport is set on the local object before it is stored, while the
            // limit and display name are applied to the fetched instance. The limit has a lower
            // bound of 0.0 with GreaterOrEqual and LimitType.None on the upper end. This width is
            // reported only when the expansion mode is neither MzWindowAsym nor PpmWindow.
            DoubleParameter singleMzDouble = new DoubleParameter(0.5, 0.5, DataValueType.ExactMass, DataUnit.Mz, DisplayPrecisionType.Number, 1);
            singleMzDouble.ConversionSupport = ConversionSupport.FixedOffset;
            this.SetParameter(PSetFindCpdsFormula.KeySingleMzWidth, singleMzDouble);
            singleMzDouble = this.GetParameter(PSetFindCpdsFormula.KeySingleMzWidth) as DoubleParameter;
            DoubleParameterLimit limits = new DoubleParameterLimit(0.0, 0.0, LimitType.GreaterOrEqual, LimitType.None);
            singleMzDouble.SetLimits(limits);
            singleMzDouble.DisplayName = Resources.PSetFindCpdsFormula_Single_Mz_Width;

            // The low side of the asymmetric window is built with 0.3 and 0.3 in m/z and uses
            // FixedOffset conversion. Its limit is built from 0.0 and 10.0 with GreaterOrEqual on
            // both ends. It is reported only when SingleMzExpansionMode is MzWindowAsym.
            DoubleParameter asymetricMzDoubleLow = new DoubleParameter(0.3, 0.3, DataValueType.ExactMass, DataUnit.Mz, DisplayPrecisionType.Number, 1);
            asymetricMzDoubleLow.ConversionSupport = ConversionSupport.FixedOffset;
            this.SetParameter(PSetFindCpdsFormula.KeyAsymmetricMzWidthLow, asymetricMzDoubleLow);
            asymetricMzDoubleLow = this.GetParameter(PSetFindCpdsFormula.KeyAsymmetricMzWidthLow) as DoubleParameter;
            asymetricMzDoubleLow.DisplayName = Resources.PSetFindCpdsFormula_Asymmetric_Mz_Width_Low;
            DoubleParameterLimit asymLowLimits = new DoubleParameterLimit(0.0, 10.0, LimitType.GreaterOrEqual, LimitType.GreaterOrEqual);
            asymetricMzDoubleLow.SetLimits(asymLowLimits);

            // The high side of the asymmetric window is built with 0.7 and 0.7 and has the same
            // 0.0 and 10.0 limit shape as the low side. Validate does not compare the low width
            // with the high width, so each is checked only against its own limit.
            DoubleParameter asymetricMzDoubleHigh = new DoubleParameter(0.7, 0.7, DataValueType.ExactMass, DataUnit.Mz, DisplayPrecisionType.Number, 1);
            asymetricMzDoubleHigh.ConversionSupport = ConversionSupport.FixedOffset;
            this.SetParameter(PSetFindCpdsFormula.KeyAsymmetricMzWidthHigh, asymetricMzDoubleHigh);
            asymetricMzDoubleHigh = this.GetParameter(PSetFindCpdsFormula.KeyAsymmetricMzWidthHigh) as DoubleParameter;
            asymetricMzDoubleHigh.DisplayName = Resources.PSetFindCpdsFormula_Asymmetric_Mz_Width_High;
            DoubleParameterLimit asymHighLimits = new DoubleParameterLimit(0.0, 10.0, LimitType.GreaterOrEqual, LimitType.GreaterOrEqual);
            asymetricMzDoubleHigh.SetLimits(asymHighLimits);

            // Create the absolute mass tolerance parameter.
            this.CreateAbsoluteMassTolerance(null);
  
            // Create the Expected Retention Time parameter.
            this.CreateRTExpansionWidth(null);

            // create the DB search fields parameter
            this.CreateDBSearchFields(null);

            // Create the relative mass tolerance parameter.
            this.CreateRelativeMassTolerance(null);

            // Create the mass range parameter.
            this.CreateSinglePpmWidth(null);

            // Create the ion polarity
            IonPolarity[] ionPolarityChoices = new IonPolarity[] { IonPolarity.Positive, IonPolarity.Negative, IonPolarity.Both };

            // Polarity is restricted to Positive, Negative or Both, and Both is the value and the
            // default. The parameter is stored and settable, but UpdateReportableFlags marks it
            // unreportable in every case.
            EnumParameter<IonPolarity> ionPolarityEnum = new EnumParameter<IonPolarity>();
            this.SetParameter(PSetFindCpdsFormula.KeyIonPolarity, ionPolarityEnum);
            ionPolarityEnum = this.GetParameter(PSetFindCpdsFormula.KeyIonPolarity) as EnumParameter<IonPolarity>;
            ionPolarityEnum.RestrictValueToChoices = true;
            ionPolarityEnum.ValueChoices = ionPolarityChoices;
            ionPolarityEnum.Value = IonPolarity.Both;
            ionPolarityEnum.DefaultValue = IonPolarity.Both;
            ionPolarityEnum.DisplayName = Resources.PSetFindCpdsFormula_Polarity;

            // From here on, each parameter is created through a private helper. VGetParameter
            // calls these same helpers to add keys that are missing from older stored sets, so a
            // freshly built set and an upgraded one get the same definitions, defaults and limits
            // for those keys.
            this.CreateReturnAllCpdsParameter();

            // Passing null makes the helper create the max-hits parameter with value and default
            // 1. A non-null argument would only re-apply the lower bound of 1, which is the path
            // VGetParameter uses for an existing parameter.
            this.CreateMaxHitsParameter(null);

            // Minimum relative abundance gets value and default 10.0, with a limit built from 0.0
            // and 100.0. The parameter is never reported, and its property is named
            // MinRelativeAbundanceForMultipleHits.
            this.CreateMinRelativeAbundanceParameter();

            // The EIC extraction range flag defaults to true. It is stored but marked unreportable
            // by UpdateReportableFlags.
            this.CreateLimitEicExtractionParameter();

            // Minimum EIC cluster coverage defaults to 75.0, with a limit built from 0.0 and
            // 100.0.
            this.CreateMinEicClusterCoverageParameter();

            // Maximum EIC cluster ions defaults to 5, with a limit built from 1 and 20.
            this.CreateMaxEicClusterIonsParameter();

            // The CEF path starts as the empty string. Validate rejects that value only when the
            // formula source is Cef, so the default does not block the other sources.
            this.CreateCefPathParameter();

            // EIC extraction defaults to true. The helper assigns the default before the value,
            // which is the reverse of most of the inline parameters above.
            this.CreateExtractEICParameter();

            // With null, a raw-spectrum flag is created with value false. The default of false is
            // then set on both the created and any existing parameter.
            this.CreateExtractRawSpectrumParameter(null);

            // With null, a cleaned-spectrum flag is created with value true, and the helper sets
            // its default to true on either path.
            this.CreateExtractCleanedSpectrumParameter(null);

            // Auto-increment of isomeric max matches defaults to true and is reported.
            this.CreateAutoIncrementIsomericMaxMatches();

            // Reject-on-low-score defaults to true. Together with warn-on-low-score it switches on
            // Validate's comparison of the two score thresholds.
            this.CreateRejectOnLowScore();

            // The reject score threshold defaults to 70.0, which sits below the warn threshold
            // default of 75.0 and so passes the ordering rule in Validate.
            this.CreateRejectScoreThreshold();

            // Reject-on-single-ion defaults to true. With warn-on-single-ion also on, Validate
            // compares the two single-ion thresholds.
            this.CreateRejectOnSingleIon();

            // The reject single-ion threshold defaults to 200.0, above the warn default of 50.0,
            // which is the order Validate requires.
            this.CreateRejectSingleIonThreshold();

            // The profile raw spectra preference defaults to true.
            this.CreatePreferProfileRawSpectra();

            // Raw spectrum clipping defaults to true. The three clipping widths created below are
            // reported whatever this flag is set to.
            this.CreateClipRawSpectrum();

            // The extracted spectrum expansion mode uses the same enum as SingleMzExpansionMode
            // but is stored under its own key with a DataPoints default.
            this.CreateExtractedSpectrumMzExpansionMode();

            // The clipping widths for low, high and single m/z default to 5.0, 10.0 and 5.0, each
            // with a lower bound of 1.0.
            this.CreateClipRawSpectrumAsymWidthLow();

            this.CreateClipRawSpectrumAsymWidthHigh();

            this.CreateClipRawSpectrumSingleMzWidth();

            // MS/MS spectrum extraction defaults to false.
            this.CreateExtractMsMsSpectrum();

            this.CreateAverageMsMsSpecForCe();
 
            // The precursor tolerance is created in both forms, ppm with 20.0 and m/z with 0.05,
            // and the unit parameter below chooses between them. UpdateReportableFlags reports all
            // three regardless of the unit.
            this.CreatePrecursorTolerancePpm();

            this.CreatePrecursorToleranceMz();

            // The precursor unit offers MassWindowMz and MassWindowPpm and defaults to
            // MassWindowMz.
            this.CreatePrecursorToleranceUnit();
 
            // Deisotoping of the MS/MS spectrum defaults to true, and structure inclusion on the
            // next call defaults to false.
            this.CreateDeisotopeMsMsSpectrum();

            this.CreateIncludeStructure();

            // The warn flags default to true. The warn thresholds default to 75.0 for score and
            // 50.0 for single ion.
            this.CreateWarnOnLowScore();

            this.CreateWarnOnSingleIon();

            this.CreateWarnScoreThreshold();

            this.CreateWarnSingleIonThreshold();

            // EIC smoothing defaults to false. This is the last parameter created, so every key
            // exists before the reportable flags are computed.
            this.CreateSmoothEICsParameter();

            // UpdateReportableFlags indexes every key it knows about, so it runs only after all
            // parameters above have been created.
            this.UpdateReportableFlags();

            // Called last, once every parameter exists and the reportable flags have been set.
            this.InitializeForAppFeatureConfiguration();
        }
         
        /// <summary>
        /// Initializes a new instance of the PSetFindCpdsFormula class.
        /// </summary>
        /// <param name="source">Parameter set to initialize from.</param>
        public PSetFindCpdsFormula(PSetFindCpdsFormula source)
            : base(source)
        {
            // After base(source) has initialized this set from source, the reportable flags are
            // recomputed from this set's own FormulaSourceToConfirm, UseAbsoluteMassTolerance and
            // SingleMzExpansionMode values. This constructor does not call the Create helpers, so
            // any key missing from source is added on access through VGetParameter.
            this.UpdateReportableFlags();
        }

        /// <summary>
        /// Returns a clone of the parameter set.
        /// </summary>
        /// <returns>A IParameterSet.</returns>
        protected override IParameter MakeClone()
        {
            // Cloning goes through the copy constructor of this class, so every clone also runs
            // UpdateReportableFlags, and the typed Clone method below can cast the result to
            // IPSetFindCpdsFormula.
            return new PSetFindCpdsFormula(this);
        }
          
        /// <summary>
        /// Validates the ParameterSet.
        /// </summary>
        /// <returns>True for success; otherwise, false.</returns>
        public override bool Validate()
        {
            // Debug.Assert is compiled only into debug builds and has no effect in release builds.
            Debug.Assert(this != null);

            // The whole validation runs under a lock on this instance, so two Validate calls on
            // the same set do not interleave their writes to IsValid and ValidationMessage.
            lock (this)
            {
                // The rules that span parameters run only if the base checks pass. A base failure
                // also skips the specified-formula check further down, because that block requires
                // returnValue to still be true.
                bool returnValue = base.Validate();

                if (returnValue)
                {
                    // The four accepted sources match the choices given in the constructor. Any
                    // other value goes to the else branch, which marks the formula source
                    // parameter invalid.
                    if (this.FormulaSourceToConfirm == FormulaSource.Confirm ||
                        this.FormulaSourceToConfirm == FormulaSource.Reconsile ||
                        this.FormulaSourceToConfirm == FormulaSource.Tgt ||
                        this.FormulaSourceToConfirm == FormulaSource.Cef)
                    {
                        returnValue = true;

                        // Only the Cef source needs a file. The path is tested in order for being
                        // empty, having the wrong extension, and existing, and only the first test
                        // that fails sets its message. For example, "run.txt" fails the extension
                        // test, so File.Exists is never reached for it.
                        if (this.FormulaSourceToConfirm == FormulaSource.Cef)
                        {
                            StringParameter cefPathStringParameter = this[KeyCefPath] as StringParameter;

                            string cefPathString = cefPathStringParameter.Value;
                            // An empty path fails here before Path.GetExtension is called, and it
                            // gets its own message with no path in it.
                            if (cefPathString.Equals(string.Empty))
                            {
                                returnValue = false;
                                cefPathStringParameter.IsValid = false;
                                cefPathStringParameter.ValidationMessage = Resources.Msg_EmptyCefFile;
                            }
                            else if (Path.GetExtension(cefPathString).ToLower() != ".cef")
                            {
                                // The extension is lowercased before the comparison, so "Data.CEF"
                                // passes while "data.cef.bak", whose extension is ".bak", fails.
                                // The message is formatted with the current UI culture and
                                // includes the offending path.
                                returnValue = false;
                                cefPathStringParameter.IsValid = false;
                                cefPathStringParameter.ValidationMessage = string.Format(CultureInfo.CurrentUICulture, Resources.InvalidCefFile, cefPathString);
                            }
                            else if (!File.Exists(cefPathString))
                            {
                                // Existence is checked last, so a well-formed .cef path that
                                // points to a missing file gets the does-not-exist message, with
                                // the path included.
                                returnValue = false;
                                cefPathStringParameter.IsValid = false;
                                cefPathStringParameter.ValidationMessage = string.Format(CultureInfo.CurrentUICulture, Resources.CefFileDoesNotExist, cefPathString);
                            }
                        }
                    }
                    else
                    {
                        // This branch is reached only for a source outside the four accepted
                        // values. The error message is attached to the formula source parameter
                        // itself.
                        EnumParameter<FormulaSource> formulaSourceToConfirm = this[PSetFindCpdsFormula.KeyFormulaSourceToConfirm] as EnumParameter<FormulaSource>;

                        StringBuilder errorMessage = new StringBuilder();
                        // AppendFormat receives the resource string with no format arguments, so
                        // the message text is used as it stands.
                        errorMessage.AppendFormat(Resources.PSetFindCpdsFormula_ValidateMessage_1);

                        formulaSourceToConfirm.IsValid = false;
                        formulaSourceToConfirm.ValidationMessage = errorMessage.ToString();

                        returnValue = false;
                    }

                    // Low-score rule: when reject-on-low-score and warn-on-low-score are both on,
                    // the reject threshold must not exceed the warn threshold. The defaults of 70
                    // and 75 pass. A reject threshold of 80 with a warn threshold of 75 fails, and
                    // both thresholds receive the same message. If either flag is off, the
                    // thresholds are not compared.
                    var rejectOnLowScore = this[PSetFindCpdsFormula.KeyRejectOnLowScore] as BoolParameter;
                    var warnOnLowScore = this[PSetFindCpdsFormula.KeyWarnOnLowScore] as BoolParameter;
                    var rejectScoreThreshold = this[PSetFindCpdsFormula.KeyRejectScoreThreshold] as DoubleParameter;
                    var warnScoreThreshold = this[PSetFindCpdsFormula.KeyWarnScoreThreshold] as DoubleParameter;

                    if (rejectOnLowScore.Value && warnOnLowScore.Value &&
                        (rejectScoreThreshold.Value > warnScoreThreshold.Value))
                    {
                        returnValue = false;
                        rejectScoreThreshold.IsValid = false;
                        warnScoreThreshold.IsValid = false;
                        rejectScoreThreshold.ValidationMessage = Resources.RejectScoreLessThanWarnScore;
                        warnScoreThreshold.ValidationMessage = Resources.RejectScoreLessThanWarnScore;
                    }

                    // The single-ion rule runs the opposite way: with both flags on, the reject
                    // threshold must be at least the warn threshold. The defaults of 200 and 50
                    // pass. A reject threshold of 40 with a warn threshold of 50 fails, and both
                    // threshold parameters are flagged with one shared message.
                    var rejectOnSingleIon = this[PSetFindCpdsFormula.KeyRejectOnSingleIon] as BoolParameter;
                    var rejectOnSingleIonThreshold = this[PSetFindCpdsFormula.KeyRejectSingleIonThreshold] as DoubleParameter;
                    var warnOnSingleIon = this[PSetFindCpdsFormula.KeyWarnOnSingleIon] as BoolParameter;
                    var warnOnSingleIonThreshold = this[PSetFindCpdsFormula.KeyWarnSingleIonThreshold] as DoubleParameter;

                    if (rejectOnSingleIon.Value && warnOnSingleIon.Value &&
                        (rejectOnSingleIonThreshold.Value < warnOnSingleIonThreshold.Value))
                    {
                        returnValue = false;
                        rejectOnSingleIonThreshold.IsValid = false;
                        warnOnSingleIonThreshold.IsValid = false;
                        rejectOnSingleIonThreshold.ValidationMessage = Resources.RejectIonThresholdGreaterThanWarnIonThreshold;
                        warnOnSingleIonThreshold.ValidationMessage = Resources.RejectIonThresholdGreaterThanWarnIonThreshold;
                    }

                    // The expected retention time width must be at least the retention time
                    // tolerance, and no flag gates this check. The defaults of 1.0 and 0.35 pass.
                    // A width of 0.2 against a tolerance of 0.35 fails, and only the width
                    // parameter is flagged.
                    var retentionTimeToleranceParam = this[PSetFindCpdsFormula.KeyRetentionTimeTolerance] as DoubleParameter;
                    var rtExpansionWidthParam = this[PSetFindCpdsFormula.KeyRTExpansionWidth] as DoubleParameter;

                    if (rtExpansionWidthParam.Value < retentionTimeToleranceParam.Value)
                    {
                        returnValue = false;
                        rtExpansionWidthParam.IsValid = false;
                        rtExpansionWidthParam.ValidationMessage = Resources.PSetFindCpdsFormula_Expected_RTGreaterThan_RT_Tolerance;
                    }
                }

                // The formula list is checked only for the Confirm source and only when every
                // earlier rule passed. A list error can therefore stay hidden behind another
                // failure until that other failure is resolved.
                if (returnValue && this.FormulaSourceToConfirm == FormulaSource.Confirm)
                {
                    // isFormulaValid starts false, so a null list skips the loop, stays invalid
                    // and is reported below.
                    bool isFormulaValid = false;
                    int specifiedFormulasCount = 0;

                    ICoreList<string> specifiedFormulas = this.SpecifiedFormulas;
                    if (specifiedFormulas != null)
                    {
                        specifiedFormulasCount = 0;
                        // Each entry must be non-empty and accepted by
                        // MSCalculator.FormulaIsValid. The loop stops at the first bad entry, so
                        // the count reaches the list size only when every entry passes. For
                        // example, ["C6H12O6", ""] counts 1, then the empty entry sets
                        // isFormulaValid to false and breaks out of the loop.
                        foreach (string formula in specifiedFormulas)
                        {
                            isFormulaValid = false;
                            if (!string.IsNullOrEmpty(formula))
                            {
                                isFormulaValid = MSCalculator.FormulaIsValid(formula);
                            }

                            if (!isFormulaValid)
                            {
                                break;
                            }

                            specifiedFormulasCount++;
                        }

                        // With an empty list the loop body never runs, so the count stays 0 and
                        // isFormulaValid is still false. This check forces false again for that
                        // case.
                        if (specifiedFormulasCount <= 0)
                        {
                            isFormulaValid = false;
                        }
                    }

                    if (!isFormulaValid)
                    {
                        // The error goes on the specified-formulas parameter, not on the formula
                        // source, so it shows next to the list that needs fixing.
                        StringCollectionParameter strParameter = this[PSetFindCpdsFormula.KeySpecifiedFormulas] as StringCollectionParameter;

                        StringBuilder errorMessage = new StringBuilder();
                        errorMessage.AppendFormat(Resources.PSetFindCpdsFormula_ValidateMessage_2);

                        strParameter.IsValid = false;
                        strParameter.ValidationMessage = errorMessage.ToString();

                        returnValue = false;
                    }
                }

                // The set's own IsValid mirrors the combined result. Within this method, parameter
                // IsValid flags are only ever written as false.
                this.IsValid = returnValue;

                // The reportable flags are recomputed after validation, so they follow the current
                // source, tolerance choice and expansion mode even when a property changed after
                // construction.
                this.UpdateReportableFlags();
                return returnValue;
            }
        }
         
        /// <summary>
        /// Gets a parameter from the parameter set.
        /// </summary>
        /// <param name="key">Indicates the parameter key.</param>
        /// <returns>A IParameter.</returns>
        protected override IParameter VGetParameter(string key)
        {
            // Each branch handles one key. If the stored set lacks that key, the matching Create
            // helper adds it with its defaults before the base lookup runs, which lets sets saved
            // without newer parameters still resolve every key. Keys not listed here pass straight
            // through to the base lookup.
            if (key == PSetFindCpdsFormula.KeyReturnAllCpds)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateReturnAllCpdsParameter();
                }
            }
            else if (key == PSetFindCpdsFormula.KeyMaxHitsPerTgt)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing max-hits key is created with value and default 1.
                    this.CreateMaxHitsParameter(null);
                }
                else
                {
                    // When the key exists, the existing parameter is passed to the helper, which
                    // keeps its value and re-applies only the lower bound of 1.
                    LongParameter longParam = this.GetParameter(PSetFindCpdsFormula.KeyMaxHitsPerTgt) as LongParameter;
                    this.CreateMaxHitsParameter(longParam);
                }
            }
            else if (key == PSetFindCpdsFormula.KeySearchFields)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing search-fields key is created with its three choices and the value
                    // Name | MolecularFormula.
                    this.CreateDBSearchFields(null);
                }
                else
                {
                    // An existing search-fields parameter keeps its value and choices, and only
                    // its default is reset to Name | MolecularFormula.
                    EnumParameter<CpdDbSearchFields> searchFields = this.GetParameter(PSetFindCpdsFormula.KeySearchFields) as EnumParameter<CpdDbSearchFields>;
                    this.CreateDBSearchFields(searchFields);
                }
            }
            else if (key == PSetFindCpdsFormula.KeyRelativeMassTolerance)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing relative tolerance is created with 10.0 and its limits.
                    this.CreateRelativeMassTolerance(null);
                }
                else
                {
                    // An existing relative tolerance keeps its value, limits and display name, and
                    // the helper resets only DefaultValue to 10.0.
                    DoubleParameter doubleParameter = this.GetParameter(PSetFindCpdsFormula.KeyRelativeMassTolerance) as DoubleParameter;
                    this.CreateRelativeMassTolerance(doubleParameter);
                }
            }
            else if (key == PSetFindCpdsFormula.KeySinglePpmWidth)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing ppm width is created with 35.0, no unit conversion and a limit
                    // built from 10.0 and 1000.0.
                    this.CreateSinglePpmWidth(null);
                }
                else
                {
                    // An existing ppm width keeps its value and limits, and only DefaultValue is
                    // reset to 35.0.
                    DoubleParameter doubleParameter = this.GetParameter(PSetFindCpdsFormula.KeySinglePpmWidth) as DoubleParameter;
                    this.CreateSinglePpmWidth(doubleParameter);
                }
            }
            else if (key == PSetFindCpdsFormula.KeyRTExpansionWidth)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing expected retention time width is created with 1.0 minutes.
                    this.CreateRTExpansionWidth(null);
                }
                else
                {
                    // An existing expected retention time width keeps its value, while its display
                    // name, limit and default of 1.0 are re-applied.
                    DoubleParameter doubleParameter = this.GetParameter(PSetFindCpdsFormula.KeyRTExpansionWidth) as DoubleParameter;
                    this.CreateRTExpansionWidth(doubleParameter);
                }
            }
            else if (key == PSetFindCpdsFormula.KeyAbsoluteMassTolerance)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing absolute tolerance is created with 5.0 and a limit built from 0.0
                    // and 1000.0.
                    this.CreateAbsoluteMassTolerance(null);
                }
                else
                {
                    DoubleParameter doubleParameter = this.GetParameter(PSetFindCpdsFormula.KeyAbsoluteMassTolerance) as DoubleParameter;
                    // An existing absolute tolerance only has its display name re-applied. Its
                    // limits and value are left as stored.
                    this.CreateAbsoluteMassTolerance(doubleParameter);
                }
            }
            else if (key == PSetFindCpdsFormula.KeyMinRelativeAbundance)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // Keys with no existing-parameter branch, like this one, are left untouched
                    // once present. Only a missing key triggers creation.
                    this.CreateMinRelativeAbundanceParameter();
                }
            }
            else if (key == PSetFindCpdsFormula.KeyLimitEicExtractionRange)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateLimitEicExtractionParameter();
                }
            }
            else if (key == PSetFindCpdsFormula.KeyRetentionTimeTolerance)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing retention time tolerance is created in minutes with FixedOffset
                    // conversion.
                    this.CreateRetentionTimeToleranceParameter(null);
                }
                else
                {
                    DoubleParameter doubleParameter = this.GetParameter(PSetFindCpdsFormula.KeyRetentionTimeTolerance) as DoubleParameter;
                    // An existing retention time tolerance keeps its value but has its default of
                    // 0.35 and its limit re-applied.
                    this.CreateRetentionTimeToleranceParameter(doubleParameter);
                }
            }
            else if (key == PSetFindCpdsFormula.KeyMinEicClusterCoverage)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateMinEicClusterCoverageParameter();
                }
            }
            else if (key == PSetFindCpdsFormula.KeyMaxEicClusterIons)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateMaxEicClusterIonsParameter();
                }
            }
            else if (key == PSetFindCpdsFormula.KeyCefPath)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing CEF path is added as the empty string, so an old set loaded with
                    // the Cef source fails validation until a path is given.
                    this.CreateCefPathParameter();
                }
            }
            else if (key == KeyExtractEIC)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateExtractEICParameter();
                }
            }
            else if (key == KeyExtractRawSpectrum)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing raw-spectrum flag is created with value false.
                    this.CreateExtractRawSpectrumParameter(null);
                }
                else
                {
                    BoolParameter boolParameter = this.GetParameter(PSetFindCpdsFormula.KeyExtractRawSpectrum) as BoolParameter;
                    // An existing raw-spectrum flag keeps its value, and DefaultValue is reset to
                    // false.
                    this.CreateExtractRawSpectrumParameter(boolParameter);
                }
            }
            else if (key == KeyExtractCleanedSpectrum)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing cleaned-spectrum flag is created with value true.
                    this.CreateExtractCleanedSpectrumParameter(null);
                }
                else
                {
                    BoolParameter boolParameter = this.GetParameter(PSetFindCpdsFormula.KeyExtractCleanedSpectrum) as BoolParameter;
                    // An existing cleaned-spectrum flag keeps its value, and DefaultValue is reset
                    // to true.
                    this.CreateExtractCleanedSpectrumParameter(boolParameter);
                }
            }
            else if (key == PSetFindCpdsFormula.KeyAutoIncrementIsomericMaxMatches)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateAutoIncrementIsomericMaxMatches();
                }
            }
            else if (key == KeyRejectOnLowScore)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing reject-on-low-score flag is added as true. Combined with a warn
                    // flag that is also added as true, Validate starts comparing the score
                    // thresholds for an old set once all four keys exist.
                    this.CreateRejectOnLowScore();
                }
            }
            else if (key == KeyRejectScoreThreshold)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // The reject and warn score thresholds come back as 70.0 and 75.0 when
                    // missing, an order that passes Validate.
                    this.CreateRejectScoreThreshold();
                }
            }
            else if (key == KeyRejectOnSingleIon)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateRejectOnSingleIon();
                }
            }
            else if (key == KeyRejectSingleIonThreshold)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing reject single-ion threshold comes back as 200.0 and a missing warn
                    // threshold as 50.0, which satisfies the reject-at-least-warn rule.
                    this.CreateRejectSingleIonThreshold();
                }
            }
            else if (key == KeyPreferProfileRawSpectra)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreatePreferProfileRawSpectra();
                }
            }
            else if (key == KeyClipRawSpectrum)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateClipRawSpectrum();
                }
            }
            else if (key == KeyExtractedSpectrumMzExpansionMode)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateExtractedSpectrumMzExpansionMode();
                }
            }
            else if (key == KeyClipRawSpectrumAsymWidthLow)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateClipRawSpectrumAsymWidthLow();
                }
            }
            else if (key == KeyClipRawSpectrumAsymWidthHigh)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateClipRawSpectrumAsymWidthHigh();
                }
            }
            else if (key == KeyClipRawSpectrumSingleMzWidth)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateClipRawSpectrumSingleMzWidth();
                }
            }
            else if (key == KeyExtractMsMsSpectrum)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateExtractMsMsSpectrum();
                }
            }
            else if (key == KeyAverageMsMsSpecForCe)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateAverageMsMsSpecForCe();
                }
            }
            else if (key == KeyPrecursorTolerancePpm)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreatePrecursorTolerancePpm();
                }
            }
            else if (key == KeyPrecursorToleranceMz)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreatePrecursorToleranceMz();
                }
            }
            else if (key == KeyPrecursorToleranceUnit)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing precursor unit defaults to MassWindowMz with its two choices.
                    this.CreatePrecursorToleranceUnit();
                }
            }
            else if (key == KeyDeisotopeMsMsSpectrum)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateDeisotopeMsMsSpectrum();
                }
            }
            else if (key == KeyIncludeStructure)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateIncludeStructure();
                }
            }
            else if (key == KeyWarnOnLowScore)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateWarnOnLowScore();
                }
            }
            else if (key == KeyWarnOnSingleIon)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateWarnOnSingleIon();
                }
            }
            else if (key == KeyWarnScoreThreshold)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateWarnScoreThreshold();
                }
            }
            else if (key == KeyWarnSingleIonThreshold)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    this.CreateWarnSingleIonThreshold();
                }
            }
            else if (key == PSetFindCpdsFormula.KeySmoothEICs)
            {
                // Backwards compatibility :)
                if (!this.ContainsKey(key))
                {
                    // A missing smoothing flag is added as false.
                    this.CreateSmoothEICsParameter();
                }
            }

            // After any upgrade above, the base lookup returns the parameter stored for the key.
            return base.VGetParameter(key);
        }

        /// <summary>
        /// Shortcut method for cloning that avoids the need to perform an explicit cast.
        /// </summary>
        /// <returns>The cloned parameter set.</returns>
        public IPSetFindCpdsFormula Clone()
        {
            // MakeClone returns an IParameter built by this class's copy constructor, so the
            // as-cast yields the typed interface.
            return this.MakeClone() as IPSetFindCpdsFormula;
        }

        /// <summary>
        /// Type-safe version of the Equals method.
        /// </summary>
        /// <param name="other">the parameter set to compare against</param>
        /// <returns>true if values for parameters with matching keys are identical; otherwise false</returns>
        public bool Equals(IPSetFindCpdsFormula other)
        {
            // This class keeps all of its settings in its parameters and declares no instance
            // fields, so the base comparison covers its whole state.
            return base.Equals(other);
        }

        /// <summary>
        /// Gets or sets the Absolute Mass Tolerance.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double AbsoluteMassTolerance
        {
            // The getter reads the parameter stored under KeyAbsoluteMassTolerance. If that key
            // held a different parameter type, the as-cast would give null and the access would
            // throw. The default is 5.0, and the value is reported only when
            // UseAbsoluteMassTolerance is true.
            get
            {
                DoubleParameter parameter = this[PSetFindCpdsFormula.KeyAbsoluteMassTolerance] as DoubleParameter;
                return parameter.Value;
            }

            // The setter assigns through the parameter object, so any range checking belongs to
            // that parameter; the property adds none of its own. Every property below follows this
            // same pattern for its own key.
            set
            {
                DoubleParameter parameter = this[PSetFindCpdsFormula.KeyAbsoluteMassTolerance] as DoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Asymmetric Mz Width High
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double AsymmetricMzWidthHigh
        {
            // Reads through IDoubleParameter rather than the concrete class. The default is 0.7
            // m/z, and the value is reported only in MzWindowAsym mode.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyAsymmetricMzWidthHigh] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyAsymmetricMzWidthHigh] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Asymmetric Mz Width Low
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double AsymmetricMzWidthLow
        {
            // The default is 0.3 m/z. It is paired with the high width and reported only in
            // MzWindowAsym mode.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyAsymmetricMzWidthLow] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyAsymmetricMzWidthLow] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the indication of whether compound sample purity will be calculated
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool DoSamplePurity
        {
            // Defaults to false and is never marked reportable.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyDoSamplePurity] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyDoSamplePurity] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Limit EIC Extraction parameter.
        /// If set to true, the default EIC mode is used.
        /// Limit EIC extraction range to +/- 0.5 Daltons around the ion monoisotopic mass.
        /// If set to false TOP XIC/region algorithm is used
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByExactMass, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormula, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByMass, AppFeatureUsageMode.Suggested)]
        public bool LimitEicExtractionRange
        {
            // Defaults to true. VGetParameter adds this key when an older set lacks it, so reading
            // it on such a set does not fail.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyLimitEicExtractionRange] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyLimitEicExtractionRange] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of hits per target parameter.
        /// </summary>
        [TypeConverter(typeof(LongParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public long MaxHitsPerTarget
        {
            // Backed by a long parameter with value and default 1 and a lower bound of 1.
            get
            {
                ILongParameter parameter = this[PSetFindCpdsFormula.KeyMaxHitsPerTgt] as ILongParameter;
                return parameter.Value;
            }

            set
            {
                ILongParameter parameter = this[PSetFindCpdsFormula.KeyMaxHitsPerTgt] as ILongParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Relative Abundance parameter.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByExactMass, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormula, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByMass, AppFeatureUsageMode.Suggested)]
        public double MinRelativeAbundanceForMultipleHits
        {
            // Backed by the MinRelativeAbundance key even though the property name is longer. The
            // default is 10.0, with a limit built from 0.0 and 100.0.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyMinRelativeAbundance] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyMinRelativeAbundance] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Min EIC Cluster Coverage parameter.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByExactMass, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormula, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByMass, AppFeatureUsageMode.Suggested)]
        public double MinEicClusterCoverage
        {
            // The default is 75.0, with a limit built from 0.0 and 100.0, and the value is never
            // reported.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyMinEicClusterCoverage] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyMinEicClusterCoverage] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Max EIC Cluster Ions parameter.
        /// </summary>
        [TypeConverter(typeof(LongParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByExactMass, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormula, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByMass, AppFeatureUsageMode.Suggested)]
        public long MaxEicClusterIons
        {
            // The default is 5, with a limit built from 1 and 20.
            get
            {
                ILongParameter parameter = this[PSetFindCpdsFormula.KeyMaxEicClusterIons] as ILongParameter;
                return parameter.Value;
            }

            set
            {
                ILongParameter parameter = this[PSetFindCpdsFormula.KeyMaxEicClusterIons] as ILongParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Ion Polarity.
        /// </summary>
        [TypeConverter(typeof(EnumParameter<IonPolarity>.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public IonPolarity IonPolarityFilter
        {
            // Backed by the IonPolarity key and restricted to Positive, Negative or Both, with
            // Both as the default.
            get
            {
                IEnumParameter<IonPolarity> enumParameter = this[PSetFindCpdsFormula.KeyIonPolarity] as IEnumParameter<IonPolarity>;
                return enumParameter.Value;
            }

            set
            {
                IEnumParameter<IonPolarity> enumParameter = this[PSetFindCpdsFormula.KeyIonPolarity] as IEnumParameter<IonPolarity>;
                enumParameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Relative Mass Tolerance.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double RelativeMassTolerance
        {
            // The default is 10.0, and the value is reported only when UseAbsoluteMassTolerance is
            // false.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRelativeMassTolerance] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRelativeMassTolerance] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Retention Time Expansion Width.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByExactMass, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormula, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByMass, AppFeatureUsageMode.Suggested)]
        public double RetentionTimeExpansionWidth
        {
            // The default is 1.0 minute. Validate fails the whole set when this value is below
            // RetentionTimeTolerance, whatever the other options are.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRTExpansionWidth] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRTExpansionWidth] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the Retention Time Tolerance.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double RetentionTimeTolerance
        {
            // The default is 0.35 minutes. It sets the lower end that RetentionTimeExpansionWidth
            // must meet in Validate.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRetentionTimeTolerance] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRetentionTimeTolerance] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the indication of whether all compounds will be returned.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool ReturnAllCpds
        {
            // Defaults to false and is marked unreportable.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyReturnAllCpds] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyReturnAllCpds] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the indication of whether a compound EIC is returned.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool ReturnCpdEic
        {
            // Backed by the "ReturnCpdEIC" key, which differs in case from the property name. It
            // defaults to false.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyReturnCpdEIC] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyReturnCpdEIC] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the indication of whether the average raw spectrum will be returned.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool ReturnCpdSpectrum
        {
            // Defaults to false and is never reported.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyReturnCpdSpectrum] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyReturnCpdSpectrum] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the database fields to include in the search.
        /// </summary>
        [TypeConverter(typeof(EnumParameter<CpdDbSearchFields>.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public CpdDbSearchFields SearchFields
        {
            // Reads through the concrete EnumParameter. The value is a bitwise combination, by
            // default Name | MolecularFormula.
            get
            {
                EnumParameter<CpdDbSearchFields> parameter = this[PSetFindCpdsFormula.KeySearchFields] as EnumParameter<CpdDbSearchFields>;
                return parameter.Value;
            }

            set
            {
                EnumParameter<CpdDbSearchFields> parameter = this[PSetFindCpdsFormula.KeySearchFields] as EnumParameter<CpdDbSearchFields>;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the SingleMzExpansionMode.
        /// </summary>
        [TypeConverter(typeof(EnumParameter<SingleMzExpansionMode>.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public SingleMzExpansionMode SingleMzExpansionMode
        {
            // Setting this changes which width ought to be reported, but the reportable flags are
            // recomputed only in the constructors and in Validate, not in this setter.
            get
            {
                EnumParameter<SingleMzExpansionMode> enumParameter = this[PSetFindCpdsFormula.KeySingleMzExpansionMode] as EnumParameter<SingleMzExpansionMode>;
                return enumParameter.Value;
            }

            set
            {
                EnumParameter<SingleMzExpansionMode> enumParameter = this[PSetFindCpdsFormula.KeySingleMzExpansionMode] as EnumParameter<SingleMzExpansionMode>;
                enumParameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the SingleMzWidth.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double SingleMzWidth
        {
            // The default is 0.5 m/z. It is reported only in modes other than MzWindowAsym and
            // PpmWindow.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeySingleMzWidth] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeySingleMzWidth] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the SinglePpmWidth.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double SinglePpmWidth
        {
            // The default is 35.0, with a limit built from 10.0 and 1000.0. It is reported in
            // PpmWindow mode, which is the default mode.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeySinglePpmWidth] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeySinglePpmWidth] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the specified Formulas.
        /// </summary>
        [TypeConverter(typeof(StringCollectionParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public ICoreList<string> SpecifiedFormulas
        {
            // The constructor assigns no value to this list, and Validate handles a null list by
            // marking it invalid when the source is Confirm.
            get
            {
                StringCollectionParameter parameter = this[PSetFindCpdsFormula.KeySpecifiedFormulas] as StringCollectionParameter;
                return parameter.Value;
            }

            set
            {
                StringCollectionParameter parameter = this[PSetFindCpdsFormula.KeySpecifiedFormulas] as StringCollectionParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the indication of whether to use Absolute Mass Tolerance.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByExactMass, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormula, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByMass, AppFeatureUsageMode.Suggested)]
        public bool UseAbsoluteMassTolerance
        {
            // Switches reporting between the absolute and relative tolerance the next time
            // UpdateReportableFlags runs, which happens in the constructors and in Validate.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyUseAbsoluteMassTolerance] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyUseAbsoluteMassTolerance] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the FormulaSource.
        /// </summary>
        [TypeConverter(typeof(EnumParameter<FormulaSource>.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public FormulaSource FormulaSourceToConfirm
        {
            // Both Validate and UpdateReportableFlags branch on this value. Confirm triggers the
            // formula list check, and Cef triggers the file checks.
            get
            {
                EnumParameter<FormulaSource> enumParameter = this[PSetFindCpdsFormula.KeyFormulaSourceToConfirm] as EnumParameter<FormulaSource>;
                return enumParameter.Value;
            }

            set
            {
                EnumParameter<FormulaSource> enumParameter = this[PSetFindCpdsFormula.KeyFormulaSourceToConfirm] as EnumParameter<FormulaSource>;
                enumParameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the CefPath parameter.
        /// </summary>
        [TypeConverter(typeof(StringParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public string CefPath
        {
            // The default is the empty string. Validate inspects it only when
            // FormulaSourceToConfirm is Cef.
            get
            {
                IStringParameter parameter = this[PSetFindCpdsFormula.KeyCefPath] as IStringParameter;
                return parameter.Value;
            }

            set
            {
                IStringParameter parameter = this[PSetFindCpdsFormula.KeyCefPath] as IStringParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ExtractEIC parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool ExtractEIC
        {
            // Defaults to true and is marked unreportable.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyExtractEIC] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyExtractEIC] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ExtractRawSpectrum parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool ExtractRawSpectrum
        {
            // Defaults to false and is marked unreportable.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyExtractRawSpectrum] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyExtractRawSpectrum] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ExtractCleanedSpectrum parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool ExtractCleanedSpectrum
        {
            // Defaults to true and is marked unreportable.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyExtractCleanedSpectrum] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyExtractCleanedSpectrum] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the AutoIncrementIsomericMaxMatches parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool AutoIncrementIsomericMaxMatches
        {
            // Defaults to true and is reported.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyAutoIncrementIsomericMaxMatches] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyAutoIncrementIsomericMaxMatches] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the RejectOnLowScore parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool RejectOnLowScore
        {
            // Defaults to true. When both this and WarnOnLowScore are on, Validate requires
            // RejectScoreThreshold to be no greater than WarnScoreThreshold.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyRejectOnLowScore] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyRejectOnLowScore] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the RejectScoreThreshold parameter.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double RejectScoreThreshold
        {
            // The default is 70.0, with a limit built from 0 and 100.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRejectScoreThreshold] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRejectScoreThreshold] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the RejectOnSingleIon parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool RejectOnSingleIon
        {
            // Defaults to true. When both this and WarnOnSingleIon are on, Validate requires
            // RejectSingleIonThreshold to be at least WarnSingleIonThreshold.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyRejectOnSingleIon] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyRejectOnSingleIon] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the RejectSingleIonThreshold parameter.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double RejectSingleIonThreshold
        {
            // The default is 200.0, with only a lower bound of 0 set.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRejectSingleIonThreshold] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyRejectSingleIonThreshold] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the WarnOnLowScore parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool WarnOnLowScore
        {
            // Defaults to true and is one of the two flags that enable the score threshold
            // comparison.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyWarnOnLowScore] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyWarnOnLowScore] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the WarnOnSingleIon parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool WarnOnSingleIon
        {
            // Defaults to true and is one of the two flags that enable the single-ion threshold
            // comparison.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyWarnOnSingleIon] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyWarnOnSingleIon] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the WarnScoreThreshold parameter.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double WarnScoreThreshold
        {
            // The default is 75.0. The reject score threshold must not exceed it when both
            // low-score flags are on.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyWarnScoreThreshold] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyWarnScoreThreshold] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the WarnSingleIonThreshold parameter.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double WarnSingleIonThreshold
        {
            // The default is 50.0. The reject single-ion threshold must be at least this value
            // when both single-ion flags are on.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyWarnSingleIonThreshold] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyWarnSingleIonThreshold] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the PreferProfileRawSpectra parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool PreferProfileRawSpectra
        {
            // Defaults to true.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyPreferProfileRawSpectra] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyPreferProfileRawSpectra] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ClipRawSpectrum parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool ClipRawSpectrum
        {
            // Defaults to true. The clipping widths are reported regardless of this flag.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyClipRawSpectrum] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyClipRawSpectrum] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ExtractedSpectrumMzExpansionMode.
        /// </summary>
        [TypeConverter(typeof(EnumParameter<SingleMzExpansionMode>.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public SingleMzExpansionMode ExtractedSpectrumMzExpansionMode
        {
            // Uses the same enum as SingleMzExpansionMode but a separate key. Its default is
            // DataPoints, and it has no choice restriction.
            get
            {
                IEnumParameter<SingleMzExpansionMode> enumParameter = this[PSetFindCpdsFormula.KeyExtractedSpectrumMzExpansionMode] as IEnumParameter<SingleMzExpansionMode>;
                return enumParameter.Value;
            }

            set
            {
                IEnumParameter<SingleMzExpansionMode> enumParameter = this[PSetFindCpdsFormula.KeyExtractedSpectrumMzExpansionMode] as IEnumParameter<SingleMzExpansionMode>;
                enumParameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ClipRawSpectrumAsymWidthLow.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double ClipRawSpectrumAsymWidthLow
        {
            // The default is 5.0 m/z, with a lower bound of 1.0.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyClipRawSpectrumAsymWidthLow] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyClipRawSpectrumAsymWidthLow] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ClipRawSpectrumAsymWidthHigh.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double ClipRawSpectrumAsymWidthHigh
        {
            // The default is 10.0 m/z, with a lower bound of 1.0.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyClipRawSpectrumAsymWidthHigh] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyClipRawSpectrumAsymWidthHigh] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ClipRawSpectrumSingleMzWidth.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double ClipRawSpectrumSingleMzWidth
        {
            // The default is 5.0 m/z, with a lower bound of 1.0.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyClipRawSpectrumSingleMzWidth] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyClipRawSpectrumSingleMzWidth] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ExtractMsMsSpectrum parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool ExtractMsMsSpectrum
        {
            // Defaults to false.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyExtractMsMsSpectrum] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyExtractMsMsSpectrum] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the AverageMsMsSpecForCe parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool AverageMsMsSpecForCe
        {
            // Defaults to false.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyAverageMsMsSpecForCe] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyAverageMsMsSpecForCe] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the PrecursorTolerancePpm parameter.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double PrecursorTolerancePpm
        {
            // The default is 20.0, with two display decimals and no unit conversion. It is
            // reported whichever precursor unit is chosen.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyPrecursorTolerancePpm] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyPrecursorTolerancePpm] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the PrecursorToleranceMz parameter.
        /// </summary>
        [TypeConverter(typeof(DoubleParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public double PrecursorToleranceMz
        {
            // The default is 0.05, with two display decimals. It is reported alongside the ppm
            // tolerance.
            get
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyPrecursorToleranceMz] as IDoubleParameter;
                return parameter.Value;
            }

            set
            {
                IDoubleParameter parameter = this[PSetFindCpdsFormula.KeyPrecursorToleranceMz] as IDoubleParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the PrecursorToleranceUnit.
        /// </summary>
        [TypeConverter(typeof(EnumParameter<ToleranceWindowMzPpm>.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public ToleranceWindowMzPpm PrecursorToleranceUnit
        {
            // The default is MassWindowMz, with choices MassWindowMz and MassWindowPpm, and the
            // value is not restricted to those choices.
            get
            {
                IEnumParameter<ToleranceWindowMzPpm> enumParameter = this[PSetFindCpdsFormula.KeyPrecursorToleranceUnit] as IEnumParameter<ToleranceWindowMzPpm>;
                return enumParameter.Value;
            }

            set
            {
                IEnumParameter<ToleranceWindowMzPpm> enumParameter = this[PSetFindCpdsFormula.KeyPrecursorToleranceUnit] as IEnumParameter<ToleranceWindowMzPpm>;
                enumParameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the DeisotopeMsMsSpectrum parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool DeisotopeMsMsSpectrum
        {
            // Defaults to true.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyDeisotopeMsMsSpectrum] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyDeisotopeMsMsSpectrum] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the IncludeStructure parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool IncludeStructure
        {
            // Defaults to false.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyIncludeStructure] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeyIncludeStructure] as IBoolParameter;
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the SmoothEics parameter.
        /// </summary>
        [TypeConverter(typeof(BoolParameter.Converter))]
        [ReadOnlyByAppFeatureConfiguration(Constants.AppFeatures.FindCompoundsByFormulaStrict, AppFeatureUsageMode.Suggested)]
        public bool SmoothEics
        {
            // Backed by the "SmoothEics" key, which is held in the constant KeySmoothEICs. It
            // defaults to false.
            get
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeySmoothEICs] as IBoolParameter;
                return parameter.Value;
            }

            set
            {
                IBoolParameter parameter = this[PSetFindCpdsFormula.KeySmoothEICs] as IBoolParameter;
                parameter.Value = value;
            }
        }
        
        /// <summary>
        /// Creates the cefPath parameter.
        /// </summary>
        private void CreateCefPathParameter()
        {
            // There is no null branch: each call builds a new parameter without checking for an
            // existing key, and VGetParameter calls it only when the key is missing. Value and
            // default are the empty string, which Validate rejects for the Cef source.
            StringParameter parameter = new StringParameter();
            this.SetParameter(KeyCefPath, parameter);
            parameter = this.GetParameter(KeyCefPath) as StringParameter;
            parameter.DefaultValue = string.Empty;
            parameter.Value = string.Empty;
            parameter.DisplayName = Resources.PSetFindCpdsFormula_CefPath;
        }

        /// <summary>
        /// Creates the Expected Retention Time parameter.
        /// </summary>
        /// <param name="rtExpansionWd">A <c>DoubleParameter</c> object that provides the expected retention time.</param>
        private void CreateRTExpansionWidth(DoubleParameter rtExpansionWd)
        {
            // Null means create: build the parameter with 1.0 and 1.0 as a temporal value in
            // minutes, store it, and fetch it back. The display name, limit and default of 1.0
            // below are applied on both paths, which is how VGetParameter refreshes them on older
            // sets.
            if (rtExpansionWd == null)
            {
                rtExpansionWd = new DoubleParameter(1.0, 1.0, DataValueType.Temporal, DataUnit.Minute);
                this.SetParameter(PSetFindCpdsFormula.KeyRTExpansionWidth, rtExpansionWd);
                rtExpansionWd = this.GetParameter(PSetFindCpdsFormula.KeyRTExpansionWidth) as DoubleParameter;
            }

            rtExpansionWd.DisplayName = Resources.PSetFindCpdsFormula_Expected_Retention_Time;
            // The limit is built from 0.0 and 0.0 with LessOrEqual on the low end and
            // LimitType.None on the high end.
            DoubleParameterLimit limits = new DoubleParameterLimit(0.0, 0.0, LimitType.LessOrEqual, LimitType.None);
            rtExpansionWd.SetLimits(limits);
            rtExpansionWd.DefaultValue = 1.0;
        }

        /// <summary>
        /// Creates the absolute mass tolerance parameter.
        /// </summary>
        /// <param name="absoluteMassTolerance">A <c>double</c> object that provides the absolute mass tolerance.</param>
        private void CreateAbsoluteMassTolerance(DoubleParameter absoluteMassTolerance)
        {
            // Only a newly created parameter gets the fixed-unit value of 5.0 and the limit built
            // from 0.0 and 1000.0. An existing one keeps its own limits and only has its display
            // name re-applied.
            if (absoluteMassTolerance == null)
            {
                absoluteMassTolerance = new DoubleParameter(5.0, 5.0, DataValueType.Fixed, DataUnit.Fixed);
                this.SetParameter(PSetFindCpdsFormula.KeyAbsoluteMassTolerance, absoluteMassTolerance);
                absoluteMassTolerance = this.GetParameter(PSetFindCpdsFormula.KeyAbsoluteMassTolerance) as DoubleParameter;
                DoubleParameterLimit limits = new DoubleParameterLimit(0.0, 1000.0, LimitType.LessOrEqual, LimitType.GreaterOrEqual);
                absoluteMassTolerance.SetLimits(limits);
            }

            absoluteMassTolerance.DisplayName = Resources.PSetFindCpdsFormula_Absolute_Mass_Tolerance;
        }

        /// <summary>
        /// Updates IsReportable flag for the parameters based on the selected options.
        /// </summary>
        private void UpdateReportableFlags()
        {
            // reset all flags to false
            this[KeyDoSamplePurity].IsReportable = false;
            this[KeyReturnCpdEIC].IsReportable = false;
            this[KeyReturnCpdSpectrum].IsReportable = false;
            this[KeyCefPath].IsReportable = false;

            // The formula source is reported on every run. In the branch below, Confirm reports
            // the formula list, Cef marks the CEF path, and any other source hides the formula
            // list. In the Cef branch the formula list flag is not touched and keeps its previous
            // value.
            this[KeyFormulaSourceToConfirm].IsReportable = true;

            if (this.FormulaSourceToConfirm == FormulaSource.Confirm)
            {
                this[KeySpecifiedFormulas].IsReportable = true;
            }
            else if (this.FormulaSourceToConfirm == FormulaSource.Cef)
            {
                this[KeyCefPath].IsReportable = true;
            }
            else
            {
                this[KeySpecifiedFormulas].IsReportable = false;
            }

            // The CEF path is set reportable here on every run, so its final flag is true for
            // every formula source, whatever the branch above assigned.
            this[KeyCefPath].IsReportable = true;
            this[KeySearchFields].IsReportable = true;
            this[KeyUseAbsoluteMassTolerance].IsReportable = true;
            // Exactly one of the two tolerances is reported. With UseAbsoluteMassTolerance false,
            // the default, the relative tolerance is reported; with true, the absolute one is.
            this[KeyAbsoluteMassTolerance].IsReportable = this.UseAbsoluteMassTolerance;
            this[KeyRelativeMassTolerance].IsReportable = !this.UseAbsoluteMassTolerance;
            this[KeyRetentionTimeTolerance].IsReportable = true;
            this[KeySingleMzExpansionMode].IsReportable = true;

            // Each expansion mode reports exactly one width setting. MzWindowAsym reports the low
            // and high pair, PpmWindow reports the ppm width, and any other mode falls to the
            // default branch and reports the single m/z width.
            switch (this.SingleMzExpansionMode)
            {
                case SingleMzExpansionMode.MzWindowAsym:
                    this[KeySingleMzWidth].IsReportable = false;
                    this[KeySinglePpmWidth].IsReportable = false;
                    this[KeyAsymmetricMzWidthLow].IsReportable = true;
                    this[KeyAsymmetricMzWidthHigh].IsReportable = true;
                    break;
                case SingleMzExpansionMode.PpmWindow:
                    this[KeySingleMzWidth].IsReportable = false;
                    this[KeySinglePpmWidth].IsReportable = true;
                    this[KeyAsymmetricMzWidthLow].IsReportable = false;
                    this[KeyAsymmetricMzWidthHigh].IsReportable = false;
                    break;
                default:
                    this[KeySingleMzWidth].IsReportable = true;
                    this[KeySinglePpmWidth].IsReportable = false;
                    this[KeyAsymmetricMzWidthLow].IsReportable = false;
                    this[KeyAsymmetricMzWidthHigh].IsReportable = false;
                    break;
            }

            // From here on the flags do not depend on any option. Polarity, the extraction
            // toggles, the hit limits and the EIC cluster settings are hidden, while the scoring,
            // clipping, MS/MS, structure and smoothing settings are reported.
            this[KeyRTExpansionWidth].IsReportable = true;
            this[KeyIonPolarity].IsReportable = false;
            this[KeyExtractCleanedSpectrum].IsReportable = false;
            this[KeyExtractEIC].IsReportable = false;
            this[KeyExtractRawSpectrum].IsReportable = false;
            this[KeyReturnAllCpds].IsReportable = false;
            this[KeyMaxHitsPerTgt].IsReportable = false;
            this[KeyMinRelativeAbundance].IsReportable = false;
            this[KeyLimitEicExtractionRange].IsReportable = false;
            this[KeyMinEicClusterCoverage].IsReportable = false;
            this[KeyMaxEicClusterIons].IsReportable = false;
            this[KeyAutoIncrementIsomericMaxMatches].IsReportable = true;
            this[KeyRejectOnLowScore].IsReportable = true;
            this[KeyRejectScoreThreshold].IsReportable = true;
            this[KeyRejectOnSingleIon].IsReportable = true;
            this[KeyRejectSingleIonThreshold].IsReportable = true;
            this[KeyPreferProfileRawSpectra].IsReportable = true;
            this[KeyClipRawSpectrum].IsReportable = true;
            this[KeyExtractedSpectrumMzExpansionMode].IsReportable = true;
            this[KeyClipRawSpectrumAsymWidthLow].IsReportable = true;
            this[KeyClipRawSpectrumAsymWidthHigh].IsReportable = true;
            this[KeyClipRawSpectrumSingleMzWidth].IsReportable = true;
            this[KeyExtractMsMsSpectrum].IsReportable = true;
            this[KeyAverageMsMsSpecForCe].IsReportable = true;
            this[KeyPrecursorTolerancePpm].IsReportable = true;
            this[KeyPrecursorToleranceMz].IsReportable = true;
            this[KeyPrecursorToleranceUnit].IsReportable = true;
            this[KeyDeisotopeMsMsSpectrum].IsReportable = true;
            this[KeyIncludeStructure].IsReportable = true;
            this[KeyWarnOnLowScore].IsReportable = true;
            this[KeyWarnOnSingleIon].IsReportable = true;
            this[KeyWarnScoreThreshold].IsReportable = true;
            this[KeyWarnSingleIonThreshold].IsReportable = true;
            this[KeySmoothEICs].IsReportable = true;
        }

        /// <summary>
        /// Creates the DataBase search fields parameter.
        /// </summary>
        /// <param name="searchFields">An EnumParameter object that provides search field parameter.</param>
        private void CreateDBSearchFields(EnumParameter<CpdDbSearchFields> searchFields)
        {
            if (searchFields == null)
            {
                // A new parameter is restricted to Name, Synonyms and MolecularFormula.
                CpdDbSearchFields[] searchFormulaChoices = 
                {
                    CpdDbSearchFields.Name,
                    CpdDbSearchFields.Synonyms,
                    CpdDbSearchFields.MolecularFormula
                };

                // Create the EnumParameter.
                searchFields = new EnumParameter<CpdDbSearchFields>();
                this.SetParameter(PSetFindCpdsFormula.KeySearchFields, searchFields);
                searchFields = this.GetParameter(PSetFindCpdsFormula.KeySearchFields) as EnumParameter<CpdDbSearchFields>;
                searchFields.RestrictValueToChoices = true;
                searchFields.ValueChoices = searchFormulaChoices;
                searchFields.DisplayName = Resources.PSetFindCpdsFormula_SearchFields;
                // The value combines two choices with a bitwise OR, so CpdDbSearchFields acts as a
                // set of flags here.
                searchFields.Value = CpdDbSearchFields.Name | CpdDbSearchFields.MolecularFormula;
            }

            // The default is re-applied to existing parameters as well, so an older set gets Name
            // | MolecularFormula as its default while keeping its stored value.
            searchFields.DefaultValue = CpdDbSearchFields.Name | CpdDbSearchFields.MolecularFormula;
        }

        /// <summary>
        /// Creates the relative mass tolerance parameter.
        /// </summary>
        /// <param name="relativeMassTolerance">A <c>double</c> object that provides the relative mass tolerance.</param>
        private void CreateRelativeMassTolerance(DoubleParameter relativeMassTolerance)
        {
            if (relativeMassTolerance == null)
            {
                // The parameter is typed as a percent value with a fraction unit. A new parameter
                // gets 10.0, a limit built from 0.0 and 1000.0, and its display name.
                relativeMassTolerance = new DoubleParameter(10.0, 10.0, DataValueType.Percent, DataUnit.Fraction);
                this.SetParameter(PSetFindCpdsFormula.KeyRelativeMassTolerance, relativeMassTolerance);
                relativeMassTolerance = this.GetParameter(PSetFindCpdsFormula.KeyRelativeMassTolerance) as DoubleParameter;

                DoubleParameterLimit limits = new DoubleParameterLimit(0.0, 1000.0, LimitType.LessOrEqual, LimitType.GreaterOrEqual);
                relativeMassTolerance.SetLimits(limits);
                relativeMassTolerance.DisplayName = Resources.PSetFindCpdsFormula_Relative_Mass_Tolerance;
            }

            // Both the new and the existing path end with a default of 10.0.
            relativeMassTolerance.DefaultValue = 10.0;
        }

        /// <summary>
        /// Creates the Single PPM Width parameter.
        /// </summary>
        /// <param name="singlePpmWidth">A <c>double</c> object that provides the single PPM width.</param>
        private void CreateSinglePpmWidth(DoubleParameter singlePpmWidth)
        {
            if (singlePpmWidth == null)
            {
                //This is the old range parameter. its value will be used as default value for the ppm parameter
                singlePpmWidth = new DoubleParameter(35.0, 35.0, DataValueType.None, DataUnit.None, DisplayPrecisionType.Number, 1);
                // There is no unit conversion. The limit built from 10.0 and 1000.0 applies only
                // to newly created parameters.
                singlePpmWidth.ConversionSupport = ConversionSupport.None;
                this.SetParameter(PSetFindCpdsFormula.KeySinglePpmWidth, singlePpmWidth);
                singlePpmWidth = this.GetParameter(PSetFindCpdsFormula.KeySinglePpmWidth) as DoubleParameter;
                singlePpmWidth.DisplayName = Resources.PSetFindCpdsFormula_Single_PPM_Width;
                DoubleParameterLimit limits = new DoubleParameterLimit(10.0, 1000.0, LimitType.GreaterOrEqual, LimitType.GreaterOrEqual);
                singlePpmWidth.SetLimits(limits);
            }

            // The 35.0 default is re-applied on both paths, including to an existing parameter
            // passed in by VGetParameter.
            singlePpmWidth.DefaultValue = 35.0;
        }

        /// <summary>
        /// Creates and initializes ReturnAllCompounds parameter object if it is null.
        /// </summary>
        private void CreateReturnAllCpdsParameter()
        {
            // There is no null branch: each call builds a fresh flag with value and default false.
            // The constructor calls it on every construction, and VGetParameter calls it only for
            // a missing key.
            BoolParameter boolParameter = new BoolParameter();
            this.SetParameter(PSetFindCpdsFormula.KeyReturnAllCpds, boolParameter);
            boolParameter = this.GetParameter(PSetFindCpdsFormula.KeyReturnAllCpds) as BoolParameter;

            boolParameter.Value = false;
            boolParameter.DefaultValue = false;
            boolParameter.DisplayName = Resources.PSetFindCpdsFormula_Generate_Cpds_For_Matched_Formulas;
        }

        /// <summary>
        /// Creates and initializes MaxHitsPerTgt parameter object if it is null.
        /// </summary>
        /// <param name="maxHits">A LongParamter object that provides a maxHits parameter.</param>
        private void CreateMaxHitsParameter(LongParameter maxHits)
        {
            // The null branch creates a long parameter with value and default 1 and its display
            // name.
            if (maxHits == null)
            {
                maxHits = new LongParameter();
                this.SetParameter(PSetFindCpdsFormula.KeyMaxHitsPerTgt, maxHits);
                maxHits = this.GetParameter(PSetFindCpdsFormula.KeyMaxHitsPerTgt) as LongParameter;

                maxHits.Value = 1;
                maxHits.DefaultValue = 1;
                maxHits.DisplayName = Resources.PSetFindCpdsFormula_MaxHits_Per_Formula;
            }

            // Both paths set a lower bound of 1 with LimitType.None above, so an existing
            // parameter from an older set also gets the bound.
            maxHits.SetLimits(new LongParameterLimit(1, 0, LimitType.GreaterOrEqual, LimitType.None));
        }
        
        /// <summary>
        /// Creates and initializes MinRelativeAbundance parameter object if it is null.
        /// </summary>
        private void CreateMinRelativeAbundanceParameter()
        {
            // Value and default are 10.0, with a limit built from 0.0 and 100.0 that has
            // GreaterOrEqual on the low end and LessOrEqual on the high end.
            DoubleParameter doubleParameter = new DoubleParameter();
            this.SetParameter(PSetFindCpdsFormula.KeyMinRelativeAbundance, doubleParameter);
            doubleParameter = this.GetParameter(PSetFindCpdsFormula.KeyMinRelativeAbundance) as DoubleParameter;

            doubleParameter.Value = 10.0;
            doubleParameter.DefaultValue = 10.0;
            doubleParameter.SetLimits(new DoubleParameterLimit(0.0, 100.0, LimitType.GreaterOrEqual, LimitType.LessOrEqual));
            doubleParameter.DisplayName = Resources.PSetFindCpdsFormula_Min_Abundance;
        }

        /// <summary>
        /// Creates and initializes LimitEicExtraction parameter object if it is null.
        /// </summary>
        private void CreateLimitEicExtractionParameter()
        {
            // Value and default are true.
            BoolParameter boolParameter = new BoolParameter();
            this.SetParameter(PSetFindCpdsFormula.KeyLimitEicExtractionRange, boolParameter);
            boolParameter = this.GetParameter(PSetFindCpdsFormula.KeyLimitEicExtractionRange) as BoolParameter;

            boolParameter.Value = true;
            boolParameter.DefaultValue = true;
            boolParameter.DisplayName = Resources.PSetFindCpdsFormula_Limit_EIC_Extraction_Range;
        }

        /// <summary>
        /// Creates and initializes MinEicClusterCoverage parameter object if it is null.
        /// </summary>
        private void CreateMinEicClusterCoverageParameter()
        {
            // Value and default are 75.0, with a limit built from 0.0 and 100.0.
            DoubleParameter doubleParameter = new DoubleParameter();
            this.SetParameter(PSetFindCpdsFormula.KeyMinEicClusterCoverage, doubleParameter);
            doubleParameter = this.GetParameter(PSetFindCpdsFormula.KeyMinEicClusterCoverage) as DoubleParameter;

            doubleParameter.Value = 75.0;
            doubleParameter.DefaultValue = 75.0;
            doubleParameter.SetLimits(new DoubleParameterLimit(0.0, 100.0, LimitType.GreaterOrEqual, LimitType.LessOrEqual));
            doubleParameter.DisplayName = Resources.PSetFindCpdsFormula_Min_Cluster_For_EIC;
        }

        /// <summary>
        /// Creates and initializes MaxEicClusterIons parameter object if it is null.
        /// </summary>
        private void CreateMaxEicClusterIonsParameter()
        {
            // Value and default are 5, with a limit built from 1 and 20 and GreaterOrEqual on both
            // ends.
            var maxEicClustersParameter = new LongParameter();
            this.SetParameter(KeyMaxEicClusterIons, maxEicClustersParameter);
            maxEicClustersParameter = this.GetParameter(KeyMaxEicClusterIons) as LongParameter;

            maxEicClustersParameter.Value = 5;
            maxEicClustersParameter.DefaultValue = 5;
            maxEicClustersParameter.SetLimits(new LongParameterLimit(1, 20, LimitType.GreaterOrEqual, LimitType.GreaterOrEqual));
            maxEicClustersParameter.DisplayName = Resources.PSetFindCpdsFormula_Max_Cluster_For_EIC;
        }

        /// <summary>
        /// Creates the retention time tolerance parameter.
        /// </summary>
        /// <param name="retentionTimeTolerance">A <c>double</c> object that provides the retention time tolerance.</param>
        private void CreateRetentionTimeToleranceParameter(DoubleParameter retentionTimeTolerance)
        {
            if (retentionTimeTolerance == null)
            {
                // A new tolerance is built with 0.35 and 0.1 in minutes and gets FixedOffset
                // conversion and its display name.
                retentionTimeTolerance = new DoubleParameter(0.35, 0.1, DataValueType.Temporal, DataUnit.Minute);
                this.SetParameter(PSetFindCpdsFormula.KeyRetentionTimeTolerance, retentionTimeTolerance);
                retentionTimeTolerance = this.GetParameter(PSetFindCpdsFormula.KeyRetentionTimeTolerance) as DoubleParameter;
                retentionTimeTolerance.ConversionSupport = ConversionSupport.FixedOffset;
                retentionTimeTolerance.DisplayName = Resources.PSetFindCpdsFormula_Retention_Time_Tolerance;
            }

            // Both paths then set DefaultValue to 0.35 and a limit built from 0.0 and 1000.0.
            // Because the default is assigned explicitly, the parameter carries 0.35 as its
            // default whatever the constructor arguments set.
            retentionTimeTolerance.DefaultValue = 0.35; 
            DoubleParameterLimit limits = new DoubleParameterLimit(0.0, 1000.0, LimitType.LessOrEqual, LimitType.GreaterOrEqual);
            retentionTimeTolerance.SetLimits(limits);
        }

        /// <summary>
        /// Creates a SmoothEics parameter object
        /// </summary>
        private void CreateSmoothEICsParameter()
        {
            // Unlike most of the helpers, this one assigns DefaultValue before Value. Both are
            // false.
            var smoothEicsParameter = new BoolParameter();
            this.SetParameter(KeySmoothEICs, smoothEicsParameter);
            smoothEicsParameter = this.GetParameter(KeySmoothEICs) as BoolParameter;
            smoothEicsParameter.DefaultValue = false;
            smoothEicsParameter.Value = false;
            smoothEicsParameter.DisplayName = Resources.PSetFindCpdsFormula_SmoothEics;
        }

        /// <summary>
        /// Creates and initializes ExtractEIC parameter object if it is null.
        /// </summary>
        private void CreateExtractEICParameter()
        {
            // The default is assigned before the value, and both are true.
            BoolParameter boolParameter = new BoolParameter();
            this.SetParameter(PSetFindCpdsFormula.KeyExtractEIC, boolParameter);
            boolParameter = this.GetParameter(PSetFindCpdsFormula.KeyExtractEIC) as BoolParameter;

            boolParameter.DefaultValue = true;
            boolParameter.Value = true;
            boolParameter.DisplayName = Resources.PSetFindCpdsFormula_ExtractEIC;
        }

        /// <summary>
        /// Creates and initializes ExtractRawSpectrum parameter object if it is null.
        /// </summary>
        /// <param name="extractRawSpectrum">A BoolParameter object that provides extractRawSpectrum parameter.</param>
        private void CreateExtractRawSpectrumParameter(BoolParameter extractRawSpectrum)
        {
            if (extractRawSpectrum == null)
            {
                // The null branch creates the flag with value false and its display name.
                extractRawSpectrum = new BoolParameter();
                this.SetParameter(PSetFindCpdsFormula.KeyExtractRawSpectrum, extractRawSpectrum);
                extractRawSpectrum = this.GetParameter(PSetFindCpdsFormula.KeyExtractRawSpectrum) as BoolParameter;
                extractRawSpectrum.Value = false;
                extractRawSpectrum.DisplayName = Resources.PSetFindCpdsFormula_ExtractRawSpectrum;
            }

            // The false default is applied on both paths.
            extractRawSpectrum.DefaultValue = false;
        }

        /// <summary>
        /// Creates and initializes ExtractCleanedSpectrum parameter object if it is null.
        /// </summary>
        /// <param name="extractCleanedSpectrum">A BoolParameter object that provides extractCleanedSpectrum parameter.</param>
        private void CreateExtractCleanedSpectrumParameter(BoolParameter extractCleanedSpectrum)
        {
            if (extractCleanedSpectrum == null)
            {
                // The null branch creates the flag with value true and its display name.
                extractCleanedSpectrum = new BoolParameter();
                this.SetParameter(PSetFindCpdsFormula.KeyExtractCleanedSpectrum, extractCleanedSpectrum);
                extractCleanedSpectrum = this.GetParameter(PSetFindCpdsFormula.KeyExtractCleanedSpectrum) as BoolParameter;
                extractCleanedSpectrum.Value = true;
                extractCleanedSpectrum.DisplayName = Resources.PSetFindCpdsFormula_ExtractCleanedSpectrum;
            }

            // The true default is applied on both paths, so an existing parameter from an older
            // set is also refreshed.
            extractCleanedSpectrum.DefaultValue = true;
        }

        /// <summary>
        /// Creates a AutoIncrementIsomericMaxMatches parameter object.
        /// </summary>
        private void CreateAutoIncrementIsomericMaxMatches()
        {
            // Value and default are true.
            var autoIncrementIsomericMaxMatches = new BoolParameter();
            this.SetParameter(PSetFindCpdsFormula.KeyAutoIncrementIsomericMaxMatches, autoIncrementIsomericMaxMatches);
            autoIncrementIsomericMaxMatches = this.GetParameter(PSetFindCpdsFormula.KeyAutoIncrementIsomericMaxMatches) as BoolParameter;
            autoIncrementIsomericMaxMatches.Value = true;
            autoIncrementIsomericMaxMatches.DefaultValue = true;
            autoIncrementIsomericMaxMatches.DisplayName = Resources.PSetFindCpdsFormula_Auto_Increment_Isomeric_Max_Matches;
        }

        /// <summary>
        /// Creates a RejectOnLowScore parameter object
        /// </summary>
        private void CreateRejectOnLowScore()
        {
            // Value and default are true.
            var reject = new BoolParameter();
            this.SetParameter(KeyRejectOnLowScore, reject);
            reject = this.GetParameter(KeyRejectOnLowScore) as BoolParameter;
            reject.Value = true;
            reject.DefaultValue = true;
            reject.DisplayName = Resources.PSetFindCpdsFormula_Reject_On_Low_Score;
        }

        /// <summary>
        /// Creates a RejectScoreThreshold parameter object
        /// </summary>
        private void CreateRejectScoreThreshold()
        {
            var rejectThreshold = new DoubleParameter();
            this.SetParameter(KeyRejectScoreThreshold, rejectThreshold);
            rejectThreshold = this.GetParameter(KeyRejectScoreThreshold) as DoubleParameter;
            // Value and default are 70.0. The limit built from 0 and 100 matches the shape of the
            // warn score threshold, so both score thresholds share one scale that Validate
            // compares.
            rejectThreshold.Value = 70.0;
            rejectThreshold.DefaultValue = 70.0;
            DoubleParameterLimit limit = new DoubleParameterLimit(0d, 100d, LimitType.GreaterOrEqual, LimitType.GreaterOrEqual);
            rejectThreshold.SetLimits(limit);
            rejectThreshold.DisplayName = Resources.PSetFindCpdsFormula_Reject_Score_Threshold;
        }
        /// <summary>
        /// Creates a RejectOnSingleIon parameter object
        /// </summary>
        private void CreateRejectOnSingleIon()
        {
            // Value and default are true.
            var reject = new BoolParameter();
            this.SetParameter(KeyRejectOnSingleIon, reject);
            reject = this.GetParameter(KeyRejectOnSingleIon) as BoolParameter;
            reject.Value = true;
            reject.DefaultValue = true;
            reject.DisplayName = Resources.PSetFindCpdsFormula_Reject_On_Single_Ion;
        }

        /// <summary>
        /// Creates a RejectSingleIonThreshold parameter object
        /// </summary>
        private void CreateRejectSingleIonThreshold()
        {
            var rejectThreshold = new DoubleParameter();
            this.SetParameter(KeyRejectSingleIonThreshold, rejectThreshold);
            rejectThreshold = this.GetParameter(KeyRejectSingleIonThreshold) as DoubleParameter;
            // Value and default are 200.0, with only a lower bound of 0 and LimitType.None above.
            // With the warn default of 50.0, it satisfies Validate's rule that reject is at least
            // warn.
            rejectThreshold.Value = 200.0;
            rejectThreshold.DefaultValue = 200.0;
            DoubleParameterLimit limit = new DoubleParameterLimit(0d, 0d, LimitType.GreaterOrEqual, LimitType.None);
            rejectThreshold.SetLimits(limit);
            rejectThreshold.DisplayName = Resources.PSetFindCpdsFormula_Reject_Single_Ion_Threshold;
        }

        /// <summary>
        /// Creates a PreferProfileRawSpectra parameter object
        /// </summary>
        private void CreatePreferProfileRawSpectra()
        {
            // Value and default are true.
            var pref = new BoolParameter();
            this.SetParameter(KeyPreferProfileRawSpectra, pref);
            pref = this.GetParameter(KeyPreferProfileRawSpectra) as BoolParameter;
            pref.Value = true;
            pref.DefaultValue = true;
            pref.DisplayName = Resources.PSetFindCpdsFormula_Prefer_Profile_Raw_Spectra;
        }

        /// <summary>
        /// Creates a ClipRawSpectrum parameter object
        /// </summary>
        private void CreateClipRawSpectrum()
        {
            // Value and default are true.
            var pref = new BoolParameter();
            this.SetParameter(KeyClipRawSpectrum, pref);
            pref = this.GetParameter(KeyClipRawSpectrum) as BoolParameter;
            pref.Value = true;
            pref.DefaultValue = true;
            pref.DisplayName = Resources.PSetFindCpdsFormula_Clip_Raw_Spectrum;
        }

        /// <summary>
        /// Creates a ExtractedSpectrumMzExpansionMode parameter object
        /// </summary>
        private void CreateExtractedSpectrumMzExpansionMode()
        {
            var pref = new EnumParameter<SingleMzExpansionMode>();
            this.SetParameter(KeyExtractedSpectrumMzExpansionMode, pref);
            pref = this.GetParameter(KeyExtractedSpectrumMzExpansionMode) as EnumParameter<SingleMzExpansionMode>;
            // The DataPoints default differs from the PpmWindow default of the single m/z mode
            // even though both use SingleMzExpansionMode. No choice restriction is set.
            pref.Value = SingleMzExpansionMode.DataPoints;
            pref.DefaultValue = SingleMzExpansionMode.DataPoints;
            pref.DisplayName = Resources.PSetFindCpdsFormula_Extracted_Spectrum_Mz_ExpansionMode;
        }

        /// <summary>
        /// Creates a ClipRawSpectrumAsymWidthLow parameter object
        /// </summary>
        private void CreateClipRawSpectrumAsymWidthLow()
        {
            // The value is built as 5.0 m/z with FixedOffset conversion set before storing, and
            // the limit has a lower bound of 1.0 with LimitType.None above.
            var pref = new DoubleParameter(5.0, 5.0, DataValueType.ExactMass, DataUnit.Mz, DisplayPrecisionType.Number, 1);
            pref.ConversionSupport = ConversionSupport.FixedOffset;
            this.SetParameter(KeyClipRawSpectrumAsymWidthLow, pref);
            pref = this.GetParameter(KeyClipRawSpectrumAsymWidthLow) as DoubleParameter;
            DoubleParameterLimit limits = new DoubleParameterLimit(1.0, 0.0, LimitType.GreaterOrEqual, LimitType.None);
            pref.SetLimits(limits);
            pref.DisplayName = Resources.PSetFindCpdsFormula_Clip_Raw_Spectrum_Asym_Width_Low;
        }

        /// <summary>
        /// Creates a ClipRawSpectrumAsymWidthHigh parameter object
        /// </summary>
        private void CreateClipRawSpectrumAsymWidthHigh()
        {
            // The value is built as 10.0 m/z, with the same lower bound of 1.0 and no upper bound
            // type as the low clipping width.
            var pref = new DoubleParameter(10.0, 10.0, DataValueType.ExactMass, DataUnit.Mz, DisplayPrecisionType.Number, 1);
            pref.ConversionSupport = ConversionSupport.FixedOffset;
            this.SetParameter(KeyClipRawSpectrumAsymWidthHigh, pref);
            pref = this.GetParameter(KeyClipRawSpectrumAsymWidthHigh) as DoubleParameter;
            DoubleParameterLimit limits = new DoubleParameterLimit(1.0, 0.0, LimitType.GreaterOrEqual, LimitType.None);
            pref.SetLimits(limits);
            pref.DisplayName = Resources.PSetFindCpdsFormula_Clip_Raw_Spectrum_Asym_Width_High;
        }

        /// <summary>
        /// Creates a ClipRawSpectrumSingleMzWidth parameter object
        /// </summary>
        private void CreateClipRawSpectrumSingleMzWidth()
        {
            // The value is built as 5.0 m/z, with a lower bound of 1.0.
            var pref = new DoubleParameter(5.0, 5.0, DataValueType.ExactMass, DataUnit.Mz, DisplayPrecisionType.Number, 1);
            pref.ConversionSupport = ConversionSupport.FixedOffset;
            this.SetParameter(KeyClipRawSpectrumSingleMzWidth, pref);
            pref = this.GetParameter(KeyClipRawSpectrumSingleMzWidth) as DoubleParameter;
            DoubleParameterLimit limits = new DoubleParameterLimit(1.0, 0.0, LimitType.GreaterOrEqual, LimitType.None);
            pref.SetLimits(limits);
            pref.DisplayName = Resources.PSetFindCpdsFormula_Clip_Raw_Spectrum_Single_Mz_Width;
        }

        /// <summary>
        /// Creates a ExtractMsMsSpectrum parameter object
        /// </summary>
        private void CreateExtractMsMsSpectrum()
        {
            var pref = new BoolParameter();
            this.SetParameter(KeyExtractMsMsSpectrum, pref);
            pref = this.GetParameter(KeyExtractMsMsSpectrum) as BoolParameter;
            // Value and default are false.
            pref.Value = false;
            pref.DefaultValue = false;
            pref.DisplayName = Resources.PSetFindCpdsFormula_Extract_Ms_Ms_Spectrum;
        }

        /// <summary>
        /// Creates a AverageMsMsSpecForCe parameter object
        /// </summary>
        private void CreateAverageMsMsSpecForCe()
        {
            var pref = new BoolParameter();
            this.SetParameter(KeyAverageMsMsSpecForCe, pref);
            pref = this.GetParameter(KeyAverageMsMsSpecForCe) as BoolParameter;
            // Value and default are false.
            pref.Value = false;
            pref.DefaultValue = false;
            pref.DisplayName = Resources.PSetFindCpdsFormula_Average_Ms_Ms_Spec_For_Ce;
        }

        /// <summary>
        /// Creates a PrecursorTolerancePpm parameter object
        /// </summary>
        private void CreatePrecursorTolerancePpm()
        {
            // The value is built as 20.0 with no unit and two display decimals. ConversionSupport
            // is set on the fetched instance here, not before storing as the m/z widths do. The
            // limit is built from 0.0 and 100.0 with LimitType.None on the high end.
            var pref = new DoubleParameter(20.0, 20.0, DataValueType.None, DataUnit.None, DisplayPrecisionType.Number, 2);
            this.SetParameter(KeyPrecursorTolerancePpm, pref);
            pref = this.GetParameter(KeyPrecursorTolerancePpm) as DoubleParameter;
            pref.ConversionSupport = ConversionSupport.None;
            DoubleParameterLimit limits = new DoubleParameterLimit(0.0, 100.0, LimitType.GreaterOrEqual, LimitType.None);
            pref.SetLimits(limits);
            pref.DisplayName = Resources.PSetFindCpdsFormula_Precursor_Tolerance_Ppm;
        }

        /// <summary>
        /// Creates a PrecursorToleranceMz parameter object
        /// </summary>
        private void CreatePrecursorToleranceMz()
        {
            // The value is built as 0.05 with no unit and two display decimals, and it has the
            // same limit shape as the ppm tolerance.
            var pref = new DoubleParameter(0.05, 0.05, DataValueType.None, DataUnit.None, DisplayPrecisionType.Number, 2);
            this.SetParameter(KeyPrecursorToleranceMz, pref);
            pref = this.GetParameter(KeyPrecursorToleranceMz) as DoubleParameter;
            pref.ConversionSupport = ConversionSupport.None;
            DoubleParameterLimit limits = new DoubleParameterLimit(0.0, 100.0, LimitType.GreaterOrEqual, LimitType.None);
            pref.SetLimits(limits);
            pref.DisplayName = Resources.PSetFindCpdsFormula_Precursor_Tolerance_Mz;
        }

        /// <summary>
        /// Creates a PrecursorToleranceUnit parameter object
        /// </summary>
        private void CreatePrecursorToleranceUnit()
        {
            var tuChoices = new ToleranceWindowMzPpm[] 
            { 
                ToleranceWindowMzPpm.MassWindowMz, 
                ToleranceWindowMzPpm.MassWindowPpm 
            };

            // The choices are the two window kinds, but RestrictValueToChoices is not set, unlike
            // the polarity, formula source and search field enums.
            var pref = new EnumParameter<ToleranceWindowMzPpm>();
            this.SetParameter(KeyPrecursorToleranceUnit, pref);
            pref = this.GetParameter(KeyPrecursorToleranceUnit) as EnumParameter<ToleranceWindowMzPpm>;
            pref.ValueChoices = tuChoices;
            pref.Value = ToleranceWindowMzPpm.MassWindowMz;
            pref.DefaultValue = ToleranceWindowMzPpm.MassWindowMz;
            pref.DisplayName = Resources.PSetFindCpdsFormula_Precursor_Tolerance_Unit;
        }

        /// <summary>
        /// Creates a DeisotopeMsMsSpectrum parameter object
        /// </summary>
        private void CreateDeisotopeMsMsSpectrum()
        {
            var pref = new BoolParameter();
            this.SetParameter(KeyDeisotopeMsMsSpectrum, pref);
            pref = this.GetParameter(KeyDeisotopeMsMsSpectrum) as BoolParameter;
            // Value and default are true.
            pref.Value = true;
            pref.DefaultValue = true;
            pref.DisplayName = Resources.PSetFindCpdsFormula_Deisotope_Ms_Ms_Spectrum;
        }

        /// <summary>
        /// Creates a IncludeStructure parameter object
        /// </summary>
        private void CreateIncludeStructure()
        {
            var pref = new BoolParameter();
            this.SetParameter(KeyIncludeStructure, pref);
            pref = this.GetParameter(KeyIncludeStructure) as BoolParameter;
            // Value and default are false.
            pref.Value = false;
            pref.DefaultValue = false;
            pref.DisplayName = Resources.PSetFindCpdsFormula_Include_Structure;
        }

        /// <summary>
        /// Creates a WarnOnLowScore parameter object
        /// </summary>
        private void CreateWarnOnLowScore()
        {
            var warn = new BoolParameter();
            this.SetParameter(KeyWarnOnLowScore, warn);
            warn = this.GetParameter(KeyWarnOnLowScore) as BoolParameter;
            // Value and default are true.
            warn.Value = true;
            warn.DefaultValue = true;
            warn.DisplayName = Resources.PSetFindCpdsFormula_Warn_On_Low_Score;
        }

        /// <summary>
        /// Creates a WarnOnSingleIon parameter object
        /// </summary>
        private void CreateWarnOnSingleIon()
        {
            var warn = new BoolParameter();
            this.SetParameter(KeyWarnOnSingleIon, warn);
            warn = this.GetParameter(KeyWarnOnSingleIon) as BoolParameter;
            // Value and default are true.
            warn.Value = true;
            warn.DefaultValue = true;
            warn.DisplayName = Resources.PSetFindCpdsFormula_Warn_On_Single_Ion;
        }

        /// <summary>
        /// Creates a WarnScoreThreshold parameter object
        /// </summary>
        private void CreateWarnScoreThreshold()
        {
            var warnThreshold = new DoubleParameter();
            this.SetParameter(KeyWarnScoreThreshold, warnThreshold);
            warnThreshold = this.GetParameter(KeyWarnScoreThreshold) as DoubleParameter;
            // Value and default are 75.0, with a limit built from 0 and 100 and GreaterOrEqual on
            // both ends.
            warnThreshold.Value = 75.0;
            warnThreshold.DefaultValue = 75.0;
            DoubleParameterLimit limit = new DoubleParameterLimit(0d, 100d, LimitType.GreaterOrEqual, LimitType.GreaterOrEqual);
            warnThreshold.SetLimits(limit);
            warnThreshold.DisplayName = Resources.PSetFindCpdsFormula_Warn_Score_Threshold;
        }

        /// <summary>
        /// Creates a WarnSingleIonThreshold parameter object
        /// </summary>
        private void CreateWarnSingleIonThreshold()
        {
            var warnThreshold = new DoubleParameter();
            this.SetParameter(KeyWarnSingleIonThreshold, warnThreshold);
            warnThreshold = this.GetParameter(KeyWarnSingleIonThreshold) as DoubleParameter;
            // Value and default are 50.0, with only a lower bound of 0. This keeps it below the
            // reject single-ion default of 200.0, as Validate requires.
            warnThreshold.Value = 50.0;
            warnThreshold.DefaultValue = 50.0;
            DoubleParameterLimit limit = new DoubleParameterLimit(0d, 0d, LimitType.GreaterOrEqual, LimitType.None);
            warnThreshold.SetLimits(limit);
            warnThreshold.DisplayName = Resources.PSetFindCpdsFormula_Warn_Single_Ion_Threshold;
        }
    }
}
