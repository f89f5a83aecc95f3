/*
 * Declares the parameter sets of several processing steps, together with the enums they use:
 * charge-state assignment, TOF peak finding, signal to noise, sample purity, deconvolution,
 * resolved-isotope deconvolution, manual integration and manual spectrum extraction. Each set
 * registers its settings under string keys in its constructor and exposes them through properties
 * that read and write the same keys. Each clones through MakeClone, which calls its copying
 * constructor. Some sets override Validate to add a rule across settings after the base check, and
 * store the combined result in IsValid. SpeciesDefinitionListParameter carries the deconvolution's
 * ion species list, with its own deep copy, equality test and XML form.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Enums
    /// <summary>How isotope clusters are modelled when charge states are assigned.</summary>
    public enum IsotopeModelType
    {
        /// <summary>Small organic molecules: isotope peaks 1.0034/z apart, abundances not checked.</summary>
        NonPolar = 0,
        /// <summary>
        /// Every member is numbered explicitly, so each model keeps its stored integer even if
        /// members are added or reordered.
        /// </summary>
        NonPolarRespectSpacing = 1,
        /// <summary>Peptides and proteins.</summary>
        Polar = 2,
        PolarRespectSpacing = 3,
        MaxAbundanceOnly = 4,
    }

    /// <summary>How noise is measured.</summary>
    public enum NoiseType
    {
        /// <summary>
        /// Explicit numbers fix the stored integer of each noise definition independently of member
        /// order.
        /// </summary>
        None = 0,
        /// <summary>Root mean square of the noise region about its mean.</summary>
        PeakRegionRMS = 1,
        /// <summary>Twice the root mean square.</summary>
        PeakRegionDoubleRMS = 2,
        /// <summary>Largest minus smallest value of the noise region.</summary>
        PeakRegionPeakToPeak = 3,
        /// <summary>Root mean square times the noise multiplier.</summary>
        ChannelRMS_custommultiplier = 4,
        /// <summary>Peak to peak of the region about its straight-line trend (ASTM E685).</summary>
        ASTM = 5,
        FFTCoefficient = 6,
    }

    /// <summary>Spectral deconvolution algorithms.</summary>
    public enum DeconvolutionAlgorithmType
    {
        /// <summary>
        /// Explicit numbers again; MaximumEntropy (0) is the algorithm PSetDeconvolution registers
        /// at construction.
        /// </summary>
        MaximumEntropy = 0,
        Bayesian = 1,
        PeakModeling = 2,
        FeatureFinding = 3,
    }

    /// <summary>Where the isotope width of deconvolution comes from.</summary>
    public enum DeconvolutionIsotopeWidthType
    {
        /// <summary>
        /// ByData (0) is the choice PSetDeconvolution registers at construction.
        /// </summary>
        ByData = 0,
        ByUser = 1,
    }
    #endregion

    #region Charge states
    /// <summary>How charge states are assigned to mass spectrum peaks.</summary>
    public interface IPSetChargeStateAssignment : IParameterSet
    {
        bool Deisotope { get; set; }

        IsotopeModelType IsotopeModel { get; set; }

        /// <summary>m/z tolerance of isotope spacing: absolute plus relative (ppm) part.</summary>
        double AbsoluteTolerance { get; set; }

        double RelativeTolerance { get; set; }

        bool LimitMaxChargeState { get; set; }

        long MaximumChargeState { get; set; }

        bool TreatUnknownAsSinglyCharged { get; set; }

        /// <summary>
        /// The new modifier hides IParameterSet's Clone with one typed as this interface, so
        /// callers get the specific type without a cast.
        /// </summary>
        new IPSetChargeStateAssignment Clone();
    }

    /// <summary>How charge states are assigned to mass spectrum peaks.</summary>
    [Serializable]
    public class PSetChargeStateAssignment : DataParameterSet, IPSetChargeStateAssignment
    {
        /// <summary>
        /// RecomputeOnChangedPeakList has no property in this class, so it is set and read by key
        /// only. RestrictToC13 has a class property but is absent from IPSetChargeStateAssignment.
        /// </summary>
        public static readonly string KeyIsotopeModel = "IsotopeModel";
        public static readonly string KeyAbsoluteTolerance = "AbsoluteTolerance";
        public static readonly string KeyRelativeTolerance = "RelativeTolerance";
        public static readonly string KeyLimitMaxChargeState = "LimitMaxChargeState";
        public static readonly string KeyMaximumChargeState = "MaximumChargeState";
        public static readonly string KeyTreatUnknownAsSinglyCharged = "TreatUnknownAsSinglyCharged";
        public static readonly string KeyRecomputeOnChangedPeakList = "RecomputeOnChangedPeakList";
        public static readonly string KeyRestrictToC13 = "RestrictToC13";
        public static readonly string KeyDeisotope = "Deisotope";

        public PSetChargeStateAssignment()
        {
            Put(KeyIsotopeModel, new EnumParameter<IsotopeModelType>(IsotopeModelType.NonPolar), "Isotope model");
            // The interface describes the tolerance as an absolute part plus a relative part. With
            // the values registered here (0.0025 m/z and 7 ppm), the tolerance at m/z 500 is
            // 0.0025 + 500 × 7e-6 = 0.006 m/z, and at m/z 2000 it is 0.0025 + 0.014 = 0.0165 m/z.
            Put(KeyAbsoluteTolerance, Number(0.0025, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Inclusive), "Tolerance (m/z)");
            Put(KeyRelativeTolerance, Number(7.0, DataValueType.Double, DataUnit.Ppm, 1, 0, LimitType.Inclusive), "Tolerance (ppm)");
            Put(KeyLimitMaxChargeState, new BoolParameter(true), "Limit the charge state");
            Put(KeyMaximumChargeState, Whole(2, 1, 99), "Maximum charge state");
            Put(KeyTreatUnknownAsSinglyCharged, new BoolParameter(false), "Unknown charge is 1");
            Put(KeyRecomputeOnChangedPeakList, new BoolParameter(true), "Recompute when the peaks change");
            Put(KeyRestrictToC13, new BoolParameter(true), "Carbon-13 spacing only");
            Put(KeyDeisotope, new BoolParameter(false), "Keep only the first peak of each cluster");
        }

        public PSetChargeStateAssignment(PSetChargeStateAssignment source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetChargeStateAssignment(this);
        }

        /// <summary>
        /// Casts MakeClone's result, which in this class is always a new PSetChargeStateAssignment,
        /// so the cast succeeds here. A subclass that overrides MakeClone must still return an
        /// IPSetChargeStateAssignment, or the cast throws InvalidCastException.
        /// </summary>
        public new IPSetChargeStateAssignment Clone()
        {
            return (IPSetChargeStateAssignment)MakeClone();
        }

        /// <summary>
        /// A typed overload that only forwards to the base class's CopyFrom and adds no steps of
        /// its own, so exactly what the base copies is copied.
        /// </summary>
        public void CopyFrom(PSetChargeStateAssignment source)
        {
            base.CopyFrom(source);
        }

        public bool Deisotope
        {
            get { return Get<bool>(KeyDeisotope); }
            set { Set(KeyDeisotope, value); }
        }

        public IsotopeModelType IsotopeModel
        {
            get { return Get<IsotopeModelType>(KeyIsotopeModel); }
            set { Set(KeyIsotopeModel, value); }
        }

        public double AbsoluteTolerance
        {
            get { return Get<double>(KeyAbsoluteTolerance); }
            set { Set(KeyAbsoluteTolerance, value); }
        }

        public double RelativeTolerance
        {
            get { return Get<double>(KeyRelativeTolerance); }
            set { Set(KeyRelativeTolerance, value); }
        }

        public bool LimitMaxChargeState
        {
            get { return Get<bool>(KeyLimitMaxChargeState); }
            set { Set(KeyLimitMaxChargeState, value); }
        }

        public long MaximumChargeState
        {
            get { return Get<long>(KeyMaximumChargeState); }
            set { Set(KeyMaximumChargeState, value); }
        }

        public bool TreatUnknownAsSinglyCharged
        {
            get { return Get<bool>(KeyTreatUnknownAsSinglyCharged); }
            set { Set(KeyTreatUnknownAsSinglyCharged, value); }
        }

        /// <summary>
        /// Code that holds only the IPSetChargeStateAssignment interface cannot see this property
        /// and must go through KeyRestrictToC13 instead.
        /// </summary>
        public bool RestrictToC13
        {
            get { return Get<bool>(KeyRestrictToC13); }
            set { Set(KeyRestrictToC13, value); }
        }
    }
    #endregion

    #region TOF peak finder
    /// <summary>How peaks of TOF spectra are found.</summary>
    public interface IPSetTofPeakFinder : IParameterSet
    {
        /// <summary>Depth (fraction of the smaller peak) a valley must have to separate two peaks.</summary>
        double DetectRequiredValley { get; set; }

        /// <summary>Widest spike (points) that is not a peak.</summary>
        long DetectMaximumSpikeWidth { get; set; }

        bool FastBaseline { get; set; }

        bool DoRestrictXRange { get; set; }

        IRange RestrictedXRange { get; set; }

        /// <summary>
        /// As in the charge-state set, this hides the base Clone with one returning this interface.
        /// </summary>
        new IPSetTofPeakFinder Clone();
    }

    /// <summary>How peaks of TOF spectra are found.</summary>
    [Serializable]
    public class PSetTofPeakFinder : DataParameterSet, IPSetTofPeakFinder
    {
        /// <summary>
        /// The four Baseline keys and Tolerance have no properties here, so they are reached by key
        /// only.
        /// </summary>
        public static readonly string KeyDetectRequiredValley = "DetectRequiredValley";
        public static readonly string KeyDetectMaximumSpikeWidth = "DetectMaximumSpikeWidth";
        public static readonly string KeyBaselineChunkSize = "BaselineChunkSize";
        public static readonly string KeyBaselineFractionSkip = "BaselineFractionSkip";
        public static readonly string KeyBaselineFractionUse = "BaselineFractionUse";
        public static readonly string KeyBaselineMinimumChunks = "BaselineMinimumChunks";
        public static readonly string KeyTolerance = "Tolerance";
        public static readonly string KeyFastBaseline = "FastBaseline";
        public static readonly string KeyDoRestrictXRange = "DoRestrictXRange";
        public static readonly string KeyRestrictedXRange = "RestrictedXRange";

        public PSetTofPeakFinder()
        {
            // The required valley is a fraction of the smaller peak (see DetectRequiredValley).
            // With 0.7 and a smaller peak of 1000 counts, the valley between the two peaks must be
            // 700 deep, so at most 300 counts, for the two to be kept apart.
            Put(KeyDetectRequiredValley, Number(0.7, DataValueType.Double, DataUnit.Dimensionless, 2, 0, 1), "Required valley");
            Put(KeyDetectMaximumSpikeWidth, Whole(2, 0, 100), "Maximum spike width (points)");
            Put(KeyBaselineChunkSize, Whole(100, 2, 100000), "Baseline chunk size (points)");
            Put(KeyBaselineFractionSkip, Number(0.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, 1), "Baseline fraction skipped");
            Put(KeyBaselineFractionUse, Number(0.5, DataValueType.Double, DataUnit.Dimensionless, 2, 0, 1), "Baseline fraction used");
            Put(KeyBaselineMinimumChunks, Whole(1, 1, 1000), "Minimum baseline chunks");
            Put(KeyTolerance, Number(0.0, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Inclusive), "Tolerance");
            Put(KeyFastBaseline, new BoolParameter(false), "Fast baseline");
            Put(KeyDoRestrictXRange, new BoolParameter(false), "Restrict m/z range");
            Put(KeyRestrictedXRange, Range(DataValueType.MassToChargeRatio, DataUnit.Mz, 4), "m/z range");
        }

        public PSetTofPeakFinder(PSetTofPeakFinder source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetTofPeakFinder(this);
        }

        public new IPSetTofPeakFinder Clone()
        {
            // The cast succeeds because MakeClone in this class always builds a PSetTofPeakFinder.
            return (IPSetTofPeakFinder)MakeClone();
        }

        public double DetectRequiredValley
        {
            get { return Get<double>(KeyDetectRequiredValley); }
            set { Set(KeyDetectRequiredValley, value); }
        }

        public long DetectMaximumSpikeWidth
        {
            get { return Get<long>(KeyDetectMaximumSpikeWidth); }
            set { Set(KeyDetectMaximumSpikeWidth, value); }
        }

        public bool FastBaseline
        {
            get { return Get<bool>(KeyFastBaseline); }
            set { Set(KeyFastBaseline, value); }
        }

        public bool DoRestrictXRange
        {
            get { return Get<bool>(KeyDoRestrictXRange); }
            set { Set(KeyDoRestrictXRange, value); }
        }

        public IRange RestrictedXRange
        {
            get { return Get<IRange>(KeyRestrictedXRange); }
            set { Set(KeyRestrictedXRange, value); }
        }
    }
    #endregion

    #region Signal to noise
    /// <summary>How signal-to-noise ratios of peaks are computed.</summary>
    public interface IPSetSignalToNoise : IParameterSet
    {
        /// <summary>The peak value related to the noise (e.g. height).</summary>
        ResultAttribute SignalType { get; set; }

        NoiseType NoiseTypeDefinition { get; set; }

        double NoiseMultiplier { get; set; }

        /// <summary>Picks the quietest region of the chromatogram as noise.</summary>
        bool AutoNoiseRangeSelection { get; set; }

        /// <summary>Noise regions given by the user (retention times).</summary>
        RangeCollection NoiseRegions { get; set; }

        double DesiredNoiseLengthInMin { get; set; }

        double MinimumNoiseLengthInMin { get; set; }

        bool RunOnIntegration { get; set; }
    }

    /// <summary>How signal-to-noise ratios of peaks are computed.</summary>
    [Serializable]
    public class PSetSignalToNoise : DataParameterSet, IPSetSignalToNoise
    {
        public static readonly string KeySignalType = "SignalType";
        public static readonly string KeyNoiseType = "NoiseType";
        public static readonly string KeyNoiseMultiplier = "NoiseMultiplier";
        public static readonly string KeyAutoNoiseRangeSelection = "AutoNoiseRangeSelection";
        public static readonly string KeyNoiseRegions = "NoiseRegions";
        public static readonly string KeyDesiredNoiseLengthInMin = "DesiredNoiseLengthInMin";
        public static readonly string KeyMinimumNoiseLengthInMin = "MinimumNoiseLengthInMin";
        /// <summary>
        /// NoiseRegionWidthInMin, StartTimeInMin and EndTimeInMin have no properties, so they are
        /// set and read by key only.
        /// </summary>
        public static readonly string KeyNoiseRegionWidthInMin = "NoiseRegionWidthInMin";
        public static readonly string KeyStartTimeInMin = "StartTimeInMin";
        public static readonly string KeyEndTimeInMin = "EndTimeInMin";
        public static readonly string KeyRunOnIntegration = "RunOnIntegration";

        public PSetSignalToNoise()
        {
            EnumParameter<ResultAttribute> signal = new EnumParameter<ResultAttribute>(ResultAttribute.Height);
            // Narrows the parameter's ValueChoices to Height and Area, in that order, although
            // ResultAttribute has more members; Height is the registered value.
            signal.ValueChoices = new ResultAttribute[] { ResultAttribute.Height, ResultAttribute.Area };
            Put(KeySignalType, signal, "Signal");
            Put(KeyNoiseType, new EnumParameter<NoiseType>(NoiseType.PeakRegionRMS), "Noise definition");
            Put(KeyNoiseMultiplier, Number(1.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Exclusive), "Noise multiplier");
            Put(KeyAutoNoiseRangeSelection, new BoolParameter(true), "Find the noise region automatically");
            Put(KeyNoiseRegions, Ranges(DataValueType.RetentionTime, DataUnit.Minutes, 3), "Noise regions");
            Put(KeyDesiredNoiseLengthInMin, Number(1.0, DataValueType.RetentionTime, DataUnit.Minutes, 2, 0, LimitType.Exclusive), "Noise length (min)");
            Put(KeyMinimumNoiseLengthInMin, Number(0.1, DataValueType.RetentionTime, DataUnit.Minutes, 2, 0, LimitType.Exclusive), "Minimum noise length (min)");
            Put(KeyNoiseRegionWidthInMin, Number(0.5, DataValueType.RetentionTime, DataUnit.Minutes, 2, 0, LimitType.Exclusive), "Noise region width (min)");
            Put(KeyStartTimeInMin, Number(0.0, DataValueType.RetentionTime, DataUnit.Minutes, 2, 0, LimitType.Inclusive), "Start (min)");
            Put(KeyEndTimeInMin, Number(0.0, DataValueType.RetentionTime, DataUnit.Minutes, 2, 0, LimitType.Inclusive), "End (min)");
            Put(KeyRunOnIntegration, new BoolParameter(false), "Calculate on integration");
        }

        public PSetSignalToNoise(PSetSignalToNoise source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetSignalToNoise(this);
        }

        public ResultAttribute SignalType
        {
            get { return Get<ResultAttribute>(KeySignalType); }
            set { Set(KeySignalType, value); }
        }

        public NoiseType NoiseTypeDefinition
        {
            get { return Get<NoiseType>(KeyNoiseType); }
            set { Set(KeyNoiseType, value); }
        }

        public double NoiseMultiplier
        {
            get { return Get<double>(KeyNoiseMultiplier); }
            set { Set(KeyNoiseMultiplier, value); }
        }

        public bool AutoNoiseRangeSelection
        {
            get { return Get<bool>(KeyAutoNoiseRangeSelection); }
            set { Set(KeyAutoNoiseRangeSelection, value); }
        }

        public RangeCollection NoiseRegions
        {
            get { return Get<RangeCollection>(KeyNoiseRegions); }
            // A null assignment becomes an empty range collection with the same type, unit and
            // precision that were registered. Validate's NoiseRegions.Count therefore never meets
            // null after a set through this property.
            set { Set(KeyNoiseRegions, value ?? EmptyRanges(DataValueType.RetentionTime, DataUnit.Minutes, 3)); }
        }

        public double DesiredNoiseLengthInMin
        {
            get { return Get<double>(KeyDesiredNoiseLengthInMin); }
            set { Set(KeyDesiredNoiseLengthInMin, value); }
        }

        public double MinimumNoiseLengthInMin
        {
            get { return Get<double>(KeyMinimumNoiseLengthInMin); }
            set { Set(KeyMinimumNoiseLengthInMin, value); }
        }

        public bool RunOnIntegration
        {
            get { return Get<bool>(KeyRunOnIntegration); }
            set { Set(KeyRunOnIntegration, value); }
        }

        /// <summary>
        /// The base check runs first and its failure is kept, so this rule can only add a failure,
        /// never clear one. For example, AutoNoiseRangeSelection false with no noise regions gives
        /// false with the message below. AutoNoiseRangeSelection true passes this rule even with an
        /// empty region list.
        /// </summary>
        public override bool Validate()
        {
            bool valid = base.Validate();
            if (!AutoNoiseRangeSelection && NoiseRegions.Count == 0)
            {
                valid = false;
                ValidationMessage = "Give a noise region or let it be found automatically.";
            }
            // IsValid is overwritten with the combined result on every call, so it reflects the
            // latest validation. This method writes ValidationMessage only when its own rule
            // fails.
            IsValid = valid;
            return valid;
        }
    }
    #endregion

    #region Sample purity
    /// <summary>How the purity of a compound's sample is computed.</summary>
    public interface IPSetSamplePurity : IParameterSet
    {
        bool ComputeSamplePurity { get; set; }

        /// <summary>The algorithms used (flags).</summary>
        SamplePurityAlgorithms AlgorithmToUse { get; set; }

        SamplePurityAlgorithms AlgorithmForQualification { get; set; }

        /// <summary>
        /// This property is stored under KeyMinimumAcceptedPurity, whose string differs from the
        /// property name, so lookups by key must use the key's spelling.
        /// </summary>
        long MinimumAcceaptedPurity { get; set; }

        /// <summary>Retention time window around the compound (minutes).</summary>
        double RTWindow { get; set; }

        bool UsePeakArea { get; set; }

        bool UseSingleAlgorithm { get; set; }

        bool UseMinResults { get; set; }

        bool UseAvgResults { get; set; }

        bool UseLargestResult { get; set; }
    }

    /// <summary>How the purity of a compound's sample is computed.</summary>
    [Serializable]
    public class PSetSamplePurity : DataParameterSet, IPSetSamplePurity
    {
        /// <summary>
        /// Keys and properties do not always share spelling: UseMinResults and UseAvgResults are
        /// stored under "UseMinResult" and "UseAvgResult", and MinimumAcceaptedPurity under
        /// "MinimumAcceptedPurity".
        /// </summary>
        public static readonly string KeyComputeSamplePurity = "ComputeSamplePurity";
        public static readonly string KeyAlgorithmToUse = "AlgorithmToUse";
        public static readonly string KeyAlgorithmForQualification = "AlgorithmForQualification";
        public static readonly string KeyMinimumAcceptedPurity = "MinimumAcceptedPurity";
        public static readonly string KeyRTWindow = "RTWindow";
        public static readonly string KeyUsePeakArea = "UsePeakArea";
        public static readonly string KeyUseSingleAlgorithm = "UseSingleAlgorithm";
        public static readonly string KeyUseMinResult = "UseMinResult";
        public static readonly string KeyUseAvgResult = "UseAvgResult";
        public static readonly string KeyUseLargestResult = "UseLargestResult";

        public PSetSamplePurity()
        {
            Put(KeyComputeSamplePurity, new BoolParameter(false), "Compute sample purity");
            Put(KeyAlgorithmToUse, new EnumParameter<SamplePurityAlgorithms>(SamplePurityAlgorithms.TIC), "Algorithms");
            Put(KeyAlgorithmForQualification, new EnumParameter<SamplePurityAlgorithms>(SamplePurityAlgorithms.TIC), "Algorithm for qualification");
            Put(KeyMinimumAcceptedPurity, Whole(90, 0, 100), "Minimum purity (%)");
            Put(KeyRTWindow, Number(0.1, DataValueType.RetentionTime, DataUnit.Minutes, 2, 0, LimitType.Exclusive), "Retention time window (min)");
            Put(KeyUsePeakArea, new BoolParameter(true), "Use peak areas");
            Put(KeyUseSingleAlgorithm, new BoolParameter(true), "Use one algorithm");
            Put(KeyUseMinResult, new BoolParameter(false), "Use the smallest result");
            Put(KeyUseAvgResult, new BoolParameter(false), "Use the average result");
            Put(KeyUseLargestResult, new BoolParameter(false), "Use the largest result");
        }

        public PSetSamplePurity(PSetSamplePurity source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetSamplePurity(this);
        }

        public bool ComputeSamplePurity
        {
            get { return Get<bool>(KeyComputeSamplePurity); }
            set { Set(KeyComputeSamplePurity, value); }
        }

        public SamplePurityAlgorithms AlgorithmToUse
        {
            get { return Get<SamplePurityAlgorithms>(KeyAlgorithmToUse); }
            set { Set(KeyAlgorithmToUse, value); }
        }

        public SamplePurityAlgorithms AlgorithmForQualification
        {
            get { return Get<SamplePurityAlgorithms>(KeyAlgorithmForQualification); }
            set { Set(KeyAlgorithmForQualification, value); }
        }

        public long MinimumAcceaptedPurity
        {
            get { return Get<long>(KeyMinimumAcceptedPurity); }
            set { Set(KeyMinimumAcceptedPurity, value); }
        }

        public double RTWindow
        {
            get { return Get<double>(KeyRTWindow); }
            set { Set(KeyRTWindow, value); }
        }

        public bool UsePeakArea
        {
            get { return Get<bool>(KeyUsePeakArea); }
            set { Set(KeyUsePeakArea, value); }
        }

        public bool UseSingleAlgorithm
        {
            get { return Get<bool>(KeyUseSingleAlgorithm); }
            set { Set(KeyUseSingleAlgorithm, value); }
        }

        public bool UseMinResults
        {
            get { return Get<bool>(KeyUseMinResult); }
            set { Set(KeyUseMinResult, value); }
        }

        public bool UseAvgResults
        {
            get { return Get<bool>(KeyUseAvgResult); }
            set { Set(KeyUseAvgResult, value); }
        }

        public bool UseLargestResult
        {
            get { return Get<bool>(KeyUseLargestResult); }
            set { Set(KeyUseLargestResult, value); }
        }
    }
    #endregion

    #region Deconvolution
    /// <summary>How mass spectra of multiply charged ions are deconvoluted.</summary>
    public interface IPSetDeconvolution : IParameterSet
    {
        /// <summary>
        /// Only the algorithm is on this interface; the mass range, species and other settings are
        /// reached through PSetDeconvolution or by key.
        /// </summary>
        DeconvolutionAlgorithmType DeconvolutionAlgorithm { get; set; }
    }

    /// <summary>How mass spectra of multiply charged ions are deconvoluted (to neutral masses).</summary>
    [Serializable]
    public class PSetDeconvolution : DataParameterSet, IPSetDeconvolution
    {
        /// <summary>
        /// SpecifiedIsotopeWidth has no property in this class, so it is reached by key only.
        /// </summary>
        public static readonly string KeyDeconvolutionAlgorithm = "DeconvolutionAlgorithm";
        public static readonly string KeyMassRange = "MassRange";
        public static readonly string KeyMassStep = "MassStep";
        public static readonly string KeyLimitMzRange = "LimitMzRange";
        public static readonly string KeyMzRange = "MzRange";
        public static readonly string KeyIonSpecies = "IonSpecies";
        public static readonly string KeySubtractBaseline = "SubtractBaseline";
        public static readonly string KeyBaselineCutOffFactor = "BaselineCutOffFactor";
        public static readonly string KeyNumberOfIterations = "NumberOfIterations";
        public static readonly string KeyIsotopeWidthType = "IsotopeWidthType";
        public static readonly string KeySpecifiedIsotopeWidth = "SpecifiedIsotopeWidth";
        public static readonly string KeySingletIsWidth = "SingletIsWidth";
        public static readonly string KeySingletWidth = "SingletWidth";
        public static readonly string KeySingletResolution = "SingletResolution";
        public static readonly string KeyExtractEIC = "ExtractEIC";
        public static readonly string KeyChromatogramType = "ChromatogramType";
        public static readonly string KeyWidthType = "WidthType";

        public PSetDeconvolution()
        {
            Put(KeyDeconvolutionAlgorithm, new EnumParameter<DeconvolutionAlgorithmType>(DeconvolutionAlgorithmType.MaximumEntropy), "Algorithm");
            // The range is created empty and then given 10000 to 100000 Da, which passes Validate.
            // A clone goes in as the second argument, so the two ranges the parameter holds are
            // separate objects and changing one leaves the other as it was.
            MinMaxRange mass = EmptyRange(DataValueType.Mass, DataUnit.Daltons, 2);
            mass.Min = 10000;
            mass.Max = 100000;
            Put(KeyMassRange, new RangeParameter(mass, (IRange)mass.Clone()), "Mass range");
            Put(KeyMassStep, Number(1.0, DataValueType.Mass, DataUnit.Daltons, 2, 0, LimitType.Exclusive), "Mass step");
            Put(KeyLimitMzRange, new BoolParameter(false), "Limit the m/z range");
            Put(KeyMzRange, Range(DataValueType.MassToChargeRatio, DataUnit.Mz, 2), "m/z range");
            // The list starts with a single species, new SpeciesDefinition(1, -1, 1, "H", true).
            // DefaultValue receives a deep copy from CloneSpecies, so editing the current species
            // never changes the default's objects.
            SpeciesDefinitionListParameter species = new SpeciesDefinitionListParameter();
            CoreList<ISpeciesDefinition> proton = new CoreList<ISpeciesDefinition>();
            proton.Add(new SpeciesDefinition(1, -1, 1, "H", true));
            species.Value = proton;
            species.DefaultValue = CloneSpecies(proton);
            Put(KeyIonSpecies, species, "Charge carrier");
            Put(KeySubtractBaseline, new BoolParameter(true), "Subtract the baseline");
            Put(KeyBaselineCutOffFactor, Number(7.0, DataValueType.Double, DataUnit.Dimensionless, 1, 0, LimitType.Inclusive), "Baseline factor");
            Put(KeyNumberOfIterations, Whole(8, 1, 1000), "Iterations");
            Put(KeyIsotopeWidthType, new EnumParameter<DeconvolutionIsotopeWidthType>(DeconvolutionIsotopeWidthType.ByData), "Isotope width");
            Put(KeySpecifiedIsotopeWidth, Number(1.0, DataValueType.Mass, DataUnit.Daltons, 2, 0, LimitType.Exclusive), "Specified isotope width");
            Put(KeySingletIsWidth, new BoolParameter(false), "Peak width given as width");
            Put(KeySingletWidth, Number(0.5, DataValueType.MassToChargeRatio, DataUnit.Mz, 3, 0, LimitType.Exclusive), "Peak width (m/z)");
            Put(KeySingletResolution, Number(10000.0, DataValueType.Double, DataUnit.Dimensionless, 0, 0, LimitType.Exclusive), "Resolution");
            Put(KeyExtractEIC, new BoolParameter(false), "Extract chromatograms of the masses");
            Put(KeyChromatogramType, new EnumParameter<ChromType>(ChromType.TIC), "Chromatogram");
            Put(KeyWidthType, new EnumParameter<SingletWidthType>(SingletWidthType.ByTime), "Peak width type");
        }

        public PSetDeconvolution(PSetDeconvolution source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetDeconvolution(this);
        }

        public DeconvolutionAlgorithmType DeconvolutionAlgorithm
        {
            get { return Get<DeconvolutionAlgorithmType>(KeyDeconvolutionAlgorithm); }
            set { Set(KeyDeconvolutionAlgorithm, value); }
        }

        public IRange MassRange
        {
            get { return Get<IRange>(KeyMassRange); }
            set { Set(KeyMassRange, value); }
        }

        public double MassStep
        {
            get { return Get<double>(KeyMassStep); }
            set { Set(KeyMassStep, value); }
        }

        public bool LimitMzRange
        {
            get { return Get<bool>(KeyLimitMzRange); }
            set { Set(KeyLimitMzRange, value); }
        }

        public IRange MzRange
        {
            get { return Get<IRange>(KeyMzRange); }
            set { Set(KeyMzRange, value); }
        }

        /// <summary>
        /// Clones element by element into a new list and keeps the order. Unlike CopyValue, it
        /// calls Clone on every entry, so neither the list nor any of its entries may be null.
        /// </summary>
        private static ICoreList<ISpeciesDefinition> CloneSpecies(ICoreList<ISpeciesDefinition> list)
        {
            CoreList<ISpeciesDefinition> copy = new CoreList<ISpeciesDefinition>();
            foreach (ISpeciesDefinition species in list)
            {
                copy.Add(species.Clone());
            }
            return copy;
        }

        /// <summary>The charge carriers (adducts), [M+H]+ by default.</summary>
        public ICoreList<ISpeciesDefinition> IonSpecies
        {
            get { return Get<ICoreList<ISpeciesDefinition>>(KeyIonSpecies); }
            // A null assignment becomes an empty list, so IonSpecies is not null after any set
            // through this property.
            set { Set(KeyIonSpecies, value ?? new CoreList<ISpeciesDefinition>()); }
        }

        public bool SubtractBaseline
        {
            get { return Get<bool>(KeySubtractBaseline); }
            set { Set(KeySubtractBaseline, value); }
        }

        public double BaselineCutOffFactor
        {
            get { return Get<double>(KeyBaselineCutOffFactor); }
            set { Set(KeyBaselineCutOffFactor, value); }
        }

        public long NumberOfIterations
        {
            get { return Get<long>(KeyNumberOfIterations); }
            set { Set(KeyNumberOfIterations, value); }
        }

        public DeconvolutionIsotopeWidthType IsotopeWidthType
        {
            get { return Get<DeconvolutionIsotopeWidthType>(KeyIsotopeWidthType); }
            set { Set(KeyIsotopeWidthType, value); }
        }

        /// <summary>How the singlet peak width is given: as a width or resolution (ByTime), or by the peaks' standard deviation (peak modeling).</summary>
        public SingletWidthType WidthType
        {
            get { return Get<SingletWidthType>(KeyWidthType); }
            set { Set(KeyWidthType, value); }
        }

        public bool SingletIsWidth
        {
            get { return Get<bool>(KeySingletIsWidth); }
            set { Set(KeySingletIsWidth, value); }
        }

        public double SingletWidth
        {
            get { return Get<double>(KeySingletWidth); }
            set { Set(KeySingletWidth, value); }
        }

        public double SingletResolution
        {
            get { return Get<double>(KeySingletResolution); }
            set { Set(KeySingletResolution, value); }
        }

        public bool ExtractEIC
        {
            get { return Get<bool>(KeyExtractEIC); }
            set { Set(KeyExtractEIC, value); }
        }

        public ChromType ChromTypes
        {
            get { return Get<ChromType>(KeyChromatogramType); }
            set { Set(KeyChromatogramType, value); }
        }

        /// <summary>
        /// The checks run left to right and stop at the first true one, so a null range is caught
        /// before IsEmpty is called on it. For example, 10000 to 100000 passes, a Min of 0 fails on
        /// Min &lt;= 0, and Min 500 with Max 500 fails on Max &lt;= Min. A base failure is kept,
        /// and IsValid gets the combined result.
        /// </summary>
        public override bool Validate()
        {
            bool valid = base.Validate();
            IRange mass = MassRange;
            if (mass == null || mass.IsEmpty() || mass.Min <= 0 || mass.Max <= mass.Min)
            {
                valid = false;
                ValidationMessage = "Give a mass range above 0.";
            }
            IsValid = valid;
            return valid;
        }
    }

    /// <summary>A list of ion species.</summary>
    public interface ISpeciesDefinitionListParameter : IValueParameter<ICoreList<ISpeciesDefinition>>
    {
    }

    /// <summary>A list of ion species; in XML one Species element each.</summary>
    [Serializable]
    public class SpeciesDefinitionListParameter : ValueParameter<ICoreList<ISpeciesDefinition>>, ISpeciesDefinitionListParameter
    {
        /// <summary>
        /// The base constructor receives two distinct empty lists, so the parameter's two lists
        /// never start out shared.
        /// </summary>
        public SpeciesDefinitionListParameter()
            : base(new CoreList<ISpeciesDefinition>(), new CoreList<ISpeciesDefinition>())
        {
        }

        public SpeciesDefinitionListParameter(SpeciesDefinitionListParameter source)
            : base(source)
        {
        }

        /// <summary>
        /// Returns the copying constructor's result, so a clone keeps the
        /// SpeciesDefinitionListParameter type.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new SpeciesDefinitionListParameter(this);
        }

        /// <summary>
        /// Builds a new list holding a clone of each species, keeping the order and leaving null
        /// entries as null; a null list gives null. For example, [H, null] becomes a new two-entry
        /// list [clone of H, null], sharing no species object with the input.
        /// </summary>
        protected override ICoreList<ISpeciesDefinition> CopyValue(ICoreList<ISpeciesDefinition> value)
        {
            if (value == null)
            {
                return null;
            }
            CoreList<ISpeciesDefinition> copy = new CoreList<ISpeciesDefinition>();
            foreach (ISpeciesDefinition species in value)
            {
                copy.Add(species == null ? null : species.Clone());
            }
            return copy;
        }

        /// <summary>
        /// The same object, including both lists being null, counts as equal, while one null or
        /// differing counts count as unequal. Otherwise the entries are compared pairwise in order,
        /// so the same species in a different order count as different. Entries must not be null,
        /// because a[i] and b[i] are dereferenced.
        /// </summary>
        protected override bool ValuesEqual(ICoreList<ISpeciesDefinition> a, ICoreList<ISpeciesDefinition> b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a == null || b == null || a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                // Only ShorthandSpeciesFormula and Active are compared. String != compares text
                // ordinally and is case-sensitive, so formulas that differ only in letter case
                // count as different.
                if (a[i].ShorthandSpeciesFormula != b[i].ShorthandSpeciesFormula || a[i].Active != b[i].Active)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void WriteValueXml(System.Xml.XmlWriter writer, bool isDefault)
        {
            // isDefault chooses which of the two stored lists is written. A null list writes no
            // element, just as an empty list does, so either one reads back through ReadValueXml
            // as an empty list.
            ICoreList<ISpeciesDefinition> list = isDefault ? m_defaultValue : m_value;
            if (list == null)
            {
                return;
            }
            foreach (ISpeciesDefinition species in list)
            {
                writer.WriteStartElement("Species");
                // The counts are written in the invariant culture so they parse back identically
                // under any locale. A null modifier or loss is written as an empty attribute, and
                // Active is written as exactly "true" or "false".
                writer.WriteAttributeString("base", species.BaseCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("electrons", species.ElectronCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("modifiers", species.ModifierCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("modifier", species.ModifierFormula ?? string.Empty);
                writer.WriteAttributeString("loss", species.NeutralLoss ?? string.Empty);
                writer.WriteAttributeString("active", species.Active ? "true" : "false");
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Expects the reader to be on the parameter's own element. An empty element such as
        /// &lt;X/&gt; gives an empty list after a single Read. Otherwise the start element's depth
        /// is noted and Read moves inside, so every node deeper than the start is visited. Each
        /// Species element yields one species in document order, and all other nodes are skipped.
        /// </summary>
        protected override void ReadValueXml(System.Xml.XmlReader reader, bool isDefault)
        {
            CoreList<ISpeciesDefinition> list = new CoreList<ISpeciesDefinition>();
            if (reader.IsEmptyElement)
            {
                reader.Read();
            }
            else
            {
                int depth = reader.Depth;
                reader.Read();
                // The loop ends on the matching end element, which is back at the start depth, or
                // at end of input. The final Read below then steps past that end element, so the
                // caller resumes at the next sibling.
                while (!reader.EOF && reader.Depth > depth)
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.LocalName == "Species")
                    {
                        // Attributes are read by name, so their order does not matter. A missing
                        // base, electrons or modifiers attribute hands null to int.Parse, which
                        // throws. Active is true only for the exact text "true", so "True" or a
                        // missing attribute reads as false. For example, <Species base="1"
                        // electrons="-1" modifiers="1" modifier="H" active="true"/> yields new
                        // SpeciesDefinition(1, -1, 1, "H", true).
                        SpeciesDefinition species = new SpeciesDefinition(
                            int.Parse(reader.GetAttribute("base"), System.Globalization.CultureInfo.InvariantCulture),
                            int.Parse(reader.GetAttribute("electrons"), System.Globalization.CultureInfo.InvariantCulture),
                            int.Parse(reader.GetAttribute("modifiers"), System.Globalization.CultureInfo.InvariantCulture),
                            reader.GetAttribute("modifier"), reader.GetAttribute("active") == "true");
                        // A missing loss attribute becomes an empty string rather than null.
                        species.NeutralLoss = reader.GetAttribute("loss") ?? string.Empty;
                        list.Add(species);
                    }
                    reader.Read();
                }
                reader.Read();
            }
            // The default list is assigned straight to m_defaultValue, while the current list goes
            // through the Value property setter instead of the field.
            if (isDefault)
            {
                m_defaultValue = list;
            }
            else
            {
                Value = list;
            }
        }
    }

    /// <summary>How resolved isotope clusters are deconvoluted.</summary>
    public interface IPSetRiDeconvolution : IParameterSet
    {
        string PositiveChargeCarrier { get; set; }

        string NegativeChargeCarrier { get; set; }
    }

    /// <summary>How resolved isotope clusters are deconvoluted (charge carriers of each polarity).</summary>
    [Serializable]
    public class PSetRiDeconvolution : DataParameterSet, IPSetRiDeconvolution
    {
        public static readonly string KeyPositiveChargeCarrier = "PositiveChargeCarrier";
        public static readonly string KeyNegativeChargeCarrier = "NegativeChargeCarrier";

        public PSetRiDeconvolution()
        {
            // Both carriers are registered as the formula "H".
            Put(KeyPositiveChargeCarrier, new StringParameter("H"), "Positive charge carrier");
            Put(KeyNegativeChargeCarrier, new StringParameter("H"), "Negative charge carrier (lost)");
        }

        public PSetRiDeconvolution(PSetRiDeconvolution source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetRiDeconvolution(this);
        }

        public string PositiveChargeCarrier
        {
            get { return Get<string>(KeyPositiveChargeCarrier); }
            // Null is stored as an empty string, so Validate always passes Molecule.Parse a
            // non-null string.
            set { Set(KeyPositiveChargeCarrier, value ?? string.Empty); }
        }

        public string NegativeChargeCarrier
        {
            get { return Get<string>(KeyNegativeChargeCarrier); }
            set { Set(KeyNegativeChargeCarrier, value ?? string.Empty); }
        }

        /// <summary>
        /// Both carriers are parsed even after the first one fails, and the parse result is
        /// discarded: only whether Molecule.Parse throws matters. Any exception marks the set
        /// invalid and sets the message to the carrier followed by the exception text. If both
        /// fail, the message is the negative carrier's, because it is written last. A base failure
        /// is kept.
        /// </summary>
        public override bool Validate()
        {
            bool valid = base.Validate();
            foreach (string carrier in new string[] { PositiveChargeCarrier, NegativeChargeCarrier })
            {
                try
                {
                    Molecule.Parse(carrier);
                }
                catch (Exception e)
                {
                    valid = false;
                    ValidationMessage = carrier + ": " + e.Message;
                }
            }
            IsValid = valid;
            return valid;
        }
    }
    #endregion

    #region Manual integration and spectrum extraction
    /// <summary>A peak drawn by the user: its baseline from (Baseline1X, Baseline1Y) to (Baseline2X, Baseline2Y).</summary>
    public interface IPSetManualIntegration : IParameterSet
    {
        double Baseline1X { get; set; }

        double Baseline1Y { get; set; }

        double Baseline2X { get; set; }

        double Baseline2Y { get; set; }

        /// <summary>Refuses a baseline above the signal.</summary>
        bool TestForBadBaselines { get; set; }
    }

    /// <summary>A peak drawn by the user.</summary>
    [Serializable]
    public class PSetManualIntegration : DataParameterSet, IPSetManualIntegration
    {
        public static readonly string KeyBaseline1X = "Baseline1X";
        public static readonly string KeyBaseline1Y = "Baseline1Y";
        public static readonly string KeyBaseline2X = "Baseline2X";
        public static readonly string KeyBaseline2Y = "Baseline2Y";
        public static readonly string KeyTestForBadBaselines = "TestForBadBaselines";

        public PSetManualIntegration()
        {
            // The four coordinates are two separate points, (Baseline1X, Baseline1Y) and
            // (Baseline2X, Baseline2Y), and no check here requires the start time to come before
            // the end time.
            Put(KeyBaseline1X, Number(0, DataValueType.RetentionTime, DataUnit.Minutes, 3, double.MinValue, LimitType.None), "Start");
            Put(KeyBaseline1Y, Number(0, DataValueType.Intensity, DataUnit.Counts, 0, double.MinValue, LimitType.None), "Start height");
            Put(KeyBaseline2X, Number(0, DataValueType.RetentionTime, DataUnit.Minutes, 3, double.MinValue, LimitType.None), "End");
            Put(KeyBaseline2Y, Number(0, DataValueType.Intensity, DataUnit.Counts, 0, double.MinValue, LimitType.None), "End height");
            Put(KeyTestForBadBaselines, new BoolParameter(false), "Refuse baselines above the signal");
        }

        public PSetManualIntegration(PSetManualIntegration source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetManualIntegration(this);
        }

        public double Baseline1X
        {
            get { return Get<double>(KeyBaseline1X); }
            set { Set(KeyBaseline1X, value); }
        }

        public double Baseline1Y
        {
            get { return Get<double>(KeyBaseline1Y); }
            set { Set(KeyBaseline1Y, value); }
        }

        public double Baseline2X
        {
            get { return Get<double>(KeyBaseline2X); }
            set { Set(KeyBaseline2X, value); }
        }

        public double Baseline2Y
        {
            get { return Get<double>(KeyBaseline2Y); }
            set { Set(KeyBaseline2Y, value); }
        }

        public bool TestForBadBaselines
        {
            get { return Get<bool>(KeyTestForBadBaselines); }
            set { Set(KeyTestForBadBaselines, value); }
        }
    }

    /// <summary>How spectra are extracted by hand (background source).</summary>
    public interface IPSetManualSpectrumExtraction : IParameterSet
    {
        BackgroundSourceType MsBackgroundSource { get; set; }
    }

    /// <summary>How spectra are extracted by hand (background source).</summary>
    [Serializable]
    public class PSetManualSpectrumExtraction : DataParameterSet, IPSetManualSpectrumExtraction
    {
        public static readonly string KeyMsBackgroundSource = "MsBackgroundSource";

        public PSetManualSpectrumExtraction()
        {
            Put(KeyMsBackgroundSource, new EnumParameter<BackgroundSourceType>(BackgroundSourceType.None), "MS background");
        }

        public PSetManualSpectrumExtraction(PSetManualSpectrumExtraction source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetManualSpectrumExtraction(this);
        }

        public BackgroundSourceType MsBackgroundSource
        {
            get { return Get<BackgroundSourceType>(KeyMsBackgroundSource); }
            set { Set(KeyMsBackgroundSource, value); }
        }
    }
    #endregion
}
