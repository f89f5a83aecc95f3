/*
 * Holds the settings for finding compounds from auto MS/MS data. These cover precursor abundance
 * thresholds per polarity, precursor m/z and retention time tolerances, background handling, EIC
 * m/z windows and integration, fragment and neutral-loss filters, which chromatograms and spectra
 * are extracted, and an optional compound limit. The constructor registers every parameter through
 * the PSetParameters helpers with its default, display precision, limits and label. Each property
 * reads or writes its value through the generic Get and Set under the matching static key. The
 * copy constructor and MakeClone let cloning keep the concrete type.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Settings of finding compounds by auto MS/MS: precursor thresholds, background, EIC extraction, fragment filters and what is extracted.</summary>
    public interface IPSetFindCpdsAutoMsMs : IParameterSet
    {
        /// <summary>
        /// The thresholds are split by ion polarity and are both in counts.
        /// </summary>
        double AbundanceThresholdPositive { get; set; }

        double AbundanceThresholdNegative { get; set; }

        double MzTolerance { get; set; }

        double RetentionTimeWindow { get; set; }

        BackgroundSourceType BackgroundSource { get; set; }

        double BackgroundThresholdMultiplier { get; set; }

        long MaxBackgroundCount { get; set; }

        double EicMzExpansion { get; set; }

        /// <summary>
        /// The expansion mode is stored next to all three width settings, which are stored
        /// whichever mode is chosen.
        /// </summary>
        SingleMzExpansionMode SingleMzExpansionMode { get; set; }

        double SingleMzWidth { get; set; }

        double SinglePpmWidth { get; set; }

        double AsymmetricMzWidthLow { get; set; }

        double AsymmetricMzWidthHigh { get; set; }

        bool IntegrateEic { get; set; }

        double MinimumEicWidth { get; set; }

        bool UseFragmentMass { get; set; }

        MassFilterType MassFilter { get; set; }

        /// <summary>
        /// Fragment values are m/z values, and neutral losses are masses in daltons, as the
        /// constructor types them.
        /// </summary>
        ICoreList<double> FragmentMass { get; set; }

        ICoreList<double> NeutralLoss { get; set; }

        bool MatchAllFragments { get; set; }

        bool GenerateMsChrom { get; set; }

        bool GenerateMsMsChrom { get; set; }

        bool GenerateMsSpectra { get; set; }

        bool GenerateMsMsSpectra { get; set; }

        bool ExtractMsMsSpectrumPerCE { get; set; }

        bool LimitCompounds { get; set; }

        long MaxCompounds { get; set; }
    }

    /// <summary>Settings of finding compounds by auto MS/MS: precursor thresholds, background, EIC extraction, fragment filters and what is extracted.</summary>
    [Serializable]
    public class PSetFindCpdsAutoMsMs : ParameterSet, IPSetFindCpdsAutoMsMs
    {
        /// <summary>
        /// These strings are the names the parameters are stored and fetched under.
        /// KeyBackgroundThresholdMult and KeyMaxBackgroundCnt are shorter than their property
        /// names, and the strings, not the property names, identify the parameters.
        /// </summary>
        public static readonly string KeyAbundanceThresholdPositive = "AbundanceThresholdPositive";
        public static readonly string KeyAbundanceThresholdNegative = "AbundanceThresholdNegative";
        public static readonly string KeyMzTolerance = "MzTolerance";
        public static readonly string KeyRetentionTimeWindow = "RetentionTimeWindow";
        public static readonly string KeyBackgroundSource = "BackgroundSource";
        public static readonly string KeyBackgroundThresholdMult = "BackgroundThresholdMult";
        public static readonly string KeyMaxBackgroundCnt = "MaxBackgroundCnt";
        public static readonly string KeyEicMzExpansion = "EicMzExpansion";
        public static readonly string KeySingleMzExpansionMode = "SingleMzExpansionMode";
        public static readonly string KeySingleMzWidth = "SingleMzWidth";
        public static readonly string KeySinglePpmWidth = "SinglePpmWidth";
        public static readonly string KeyAsymmetricMzWidthLow = "AsymmetricMzWidthLow";
        public static readonly string KeyAsymmetricMzWidthHigh = "AsymmetricMzWidthHigh";
        public static readonly string KeyIntegrateEic = "IntegrateEic";
        public static readonly string KeyMinimumEicWidth = "MinimumEicWidth";
        public static readonly string KeyUseFragmentMass = "UseFragmentMass";
        public static readonly string KeyMassFilter = "MassFilter";
        public static readonly string KeyFragmentMass = "FragmentMass";
        public static readonly string KeyNeutralLoss = "NeutralLoss";
        public static readonly string KeyMatchAllFragments = "MatchAllFragments";
        public static readonly string KeyGenerateMsChrom = "GenerateMsChrom";
        public static readonly string KeyGenerateMsMsChrom = "GenerateMsMsChrom";
        public static readonly string KeyGenerateMsSpectra = "GenerateMsSpectra";
        public static readonly string KeyGenerateMsMsSpectra = "GenerateMsMsSpectra";
        public static readonly string KeyExtractMsMsSpectrumPerCE = "ExtractMsMsSpectrumPerCE";
        public static readonly string KeyLimitCompounds = "LimitCompounds";
        public static readonly string KeyMaxCompounds = "MaxCompounds";

        public PSetFindCpdsAutoMsMs()
        {
            // Both polarities default to 1000 counts, shown with no decimals, with 0 as an
            // inclusive lower bound.
            PSetParameters.Put(this, KeyAbundanceThresholdPositive, PSetParameters.DoubleAbove(1000.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Positive ion threshold (counts)");
            PSetParameters.Put(this, KeyAbundanceThresholdNegative, PSetParameters.DoubleAbove(1000.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Negative ion threshold (counts)");
            // The precursor tolerance defaults to 0.1 m/z, shown with four decimals. Its lower
            // bound of 0 is exclusive, so it must be above zero, while the abundance thresholds
            // accept 0.
            PSetParameters.Put(this, KeyMzTolerance, PSetParameters.DoubleAbove(0.1, DataValueType.Mz, DataUnit.Mz, 4, 0, LimitType.Exclusive), "Precursor m/z tolerance");
            // The retention time window defaults to 0.5 min, shown with three decimals, and must
            // also be above zero.
            PSetParameters.Put(this, KeyRetentionTimeWindow, PSetParameters.DoubleAbove(0.5, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Exclusive), "Retention time window (min)");
            // Background starts from the MS/MS choice of BackgroundSourceType.
            PSetParameters.Put(this, KeyBackgroundSource, PSetParameters.Enum<BackgroundSourceType>(BackgroundSourceType.MSMS), "Background");
            // The multiplier defaults to 3.0 with two decimals, and 0 is accepted.
            PSetParameters.Put(this, KeyBackgroundThresholdMult, PSetParameters.DoubleAbove(3.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Background threshold multiplier");
            // Defaults to 10 background spectra, with a minimum of 1.
            PSetParameters.Put(this, KeyMaxBackgroundCnt, PSetParameters.LongAtLeast(10, 1), "Maximum background spectra");
            // The EIC m/z expansion defaults to 0.5 and must be above zero.
            PSetParameters.Put(this, KeyEicMzExpansion, PSetParameters.DoubleAbove(0.5, DataValueType.Mz, DataUnit.Mz, 4, 0, LimitType.Exclusive), "EIC m/z expansion");
            // The mode starts as Symmetric. The symmetric widths are labelled +/-: 0.5 around m/z
            // 300 spans 299.5 to 300.5, and 20 ppm around m/z 500 is 500 × 20 / 1,000,000 = ±0.01.
            PSetParameters.Put(this, KeySingleMzExpansionMode, PSetParameters.Enum<SingleMzExpansionMode>(SingleMzExpansionMode.Symmetric), "Single m/z expansion");
            PSetParameters.Put(this, KeySingleMzWidth, PSetParameters.DoubleAbove(0.5, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Exclusive), "m/z width (+/-)");
            PSetParameters.Put(this, KeySinglePpmWidth, PSetParameters.DoubleAbove(20.0, DataValueType.Double, DataUnit.Ppm, 1, 0, LimitType.Exclusive), "ppm width (+/-)");
            // The asymmetric widths are labelled below and above: 0.3 and 0.7 around m/z 300 give
            // 299.7 to 300.7, a total width of 1.0 like the symmetric default. Unlike the
            // symmetric widths, these accept 0.
            PSetParameters.Put(this, KeyAsymmetricMzWidthLow, PSetParameters.DoubleAbove(0.3, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Inclusive), "m/z below");
            PSetParameters.Put(this, KeyAsymmetricMzWidthHigh, PSetParameters.DoubleAbove(0.7, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Inclusive), "m/z above");
            // EIC integration starts on. The minimum peak width defaults to 0.0 min, which its
            // inclusive lower bound accepts.
            PSetParameters.Put(this, KeyIntegrateEic, PSetParameters.Bool(true), "Integrate EICs");
            PSetParameters.Put(this, KeyMinimumEicWidth, PSetParameters.DoubleAbove(0.0, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Minimum EIC peak width (min)");
            // Fragment filtering starts off, with the filter type preset to FragmentMass.
            PSetParameters.Put(this, KeyUseFragmentMass, PSetParameters.Bool(false), "Filter by fragments");
            PSetParameters.Put(this, KeyMassFilter, PSetParameters.Enum<MassFilterType>(MassFilterType.FragmentMass), "Filter");
            // Two separate empty CoreList instances are passed in the default and current list
            // positions. Fragment values are m/z with four decimal places; the neutral losses on
            // the next line are in daltons.
            PSetParameters.Put(this, KeyFragmentMass, new DoubleListParameter(new CoreList<double>(), new CoreList<double>(), DataValueType.Mz, DataUnit.Mz, DisplayPrecisionType.DecimalPlaces, 4), "Fragment m/z values");
            PSetParameters.Put(this, KeyNeutralLoss, new DoubleListParameter(new CoreList<double>(), new CoreList<double>(), DataValueType.Mass, DataUnit.Daltons, DisplayPrecisionType.DecimalPlaces, 4), "Neutral losses");
            // Off by default; the label speaks of matching all fragments.
            PSetParameters.Put(this, KeyMatchAllFragments, PSetParameters.Bool(false), "Match all fragments");
            // All four chromatogram and spectrum extraction flags start on. One spectrum per
            // collision energy starts off.
            PSetParameters.Put(this, KeyGenerateMsChrom, PSetParameters.Bool(true), "Extract MS chromatograms");
            PSetParameters.Put(this, KeyGenerateMsMsChrom, PSetParameters.Bool(true), "Extract MS/MS chromatograms");
            PSetParameters.Put(this, KeyGenerateMsSpectra, PSetParameters.Bool(true), "Extract MS spectra");
            PSetParameters.Put(this, KeyGenerateMsMsSpectra, PSetParameters.Bool(true), "Extract MS/MS spectra");
            PSetParameters.Put(this, KeyExtractMsMsSpectrumPerCE, PSetParameters.Bool(false), "One MS/MS spectrum per collision energy");
            // Compound limiting starts off, with a default maximum of 100 and a minimum of 1.
            PSetParameters.Put(this, KeyLimitCompounds, PSetParameters.Bool(false), "Limit compounds");
            PSetParameters.Put(this, KeyMaxCompounds, PSetParameters.LongAtLeast(100, 1), "Maximum compounds");
        }

        /// <summary>
        /// The base constructor does all the copying, under the same keys.
        /// </summary>
        public PSetFindCpdsAutoMsMs(PSetFindCpdsAutoMsMs source)
            : base(source)
        {
        }

        /// <summary>
        /// Cloning through the base class produces a PSetFindCpdsAutoMsMs, not a plain
        /// ParameterSet.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetFindCpdsAutoMsMs(this);
        }

        public double AbundanceThresholdPositive
        {
            get { return PSetParameters.Get<double>(this, KeyAbundanceThresholdPositive); }
            set { PSetParameters.Set<double>(this, KeyAbundanceThresholdPositive, value); }
        }

        public double AbundanceThresholdNegative
        {
            get { return PSetParameters.Get<double>(this, KeyAbundanceThresholdNegative); }
            set { PSetParameters.Set<double>(this, KeyAbundanceThresholdNegative, value); }
        }

        public double MzTolerance
        {
            get { return PSetParameters.Get<double>(this, KeyMzTolerance); }
            set { PSetParameters.Set<double>(this, KeyMzTolerance, value); }
        }

        public double RetentionTimeWindow
        {
            get { return PSetParameters.Get<double>(this, KeyRetentionTimeWindow); }
            set { PSetParameters.Set<double>(this, KeyRetentionTimeWindow, value); }
        }

        public BackgroundSourceType BackgroundSource
        {
            get { return PSetParameters.Get<BackgroundSourceType>(this, KeyBackgroundSource); }
            set { PSetParameters.Set<BackgroundSourceType>(this, KeyBackgroundSource, value); }
        }

        public double BackgroundThresholdMultiplier
        {
            get { return PSetParameters.Get<double>(this, KeyBackgroundThresholdMult); }
            set { PSetParameters.Set<double>(this, KeyBackgroundThresholdMult, value); }
        }

        public long MaxBackgroundCount
        {
            // Stored under "MaxBackgroundCnt", which differs from the property name, so code that
            // looks the parameter up by key must use KeyMaxBackgroundCnt.
            get { return PSetParameters.Get<long>(this, KeyMaxBackgroundCnt); }
            set { PSetParameters.Set<long>(this, KeyMaxBackgroundCnt, value); }
        }

        public double EicMzExpansion
        {
            get { return PSetParameters.Get<double>(this, KeyEicMzExpansion); }
            set { PSetParameters.Set<double>(this, KeyEicMzExpansion, value); }
        }

        public SingleMzExpansionMode SingleMzExpansionMode
        {
            // The property shares its name with its enum type. By the C# rule for a member named
            // like its type, the name in the type argument still resolves to the enum.
            get { return PSetParameters.Get<SingleMzExpansionMode>(this, KeySingleMzExpansionMode); }
            set { PSetParameters.Set<SingleMzExpansionMode>(this, KeySingleMzExpansionMode, value); }
        }

        public double SingleMzWidth
        {
            get { return PSetParameters.Get<double>(this, KeySingleMzWidth); }
            set { PSetParameters.Set<double>(this, KeySingleMzWidth, value); }
        }

        public double SinglePpmWidth
        {
            get { return PSetParameters.Get<double>(this, KeySinglePpmWidth); }
            set { PSetParameters.Set<double>(this, KeySinglePpmWidth, value); }
        }

        public double AsymmetricMzWidthLow
        {
            get { return PSetParameters.Get<double>(this, KeyAsymmetricMzWidthLow); }
            set { PSetParameters.Set<double>(this, KeyAsymmetricMzWidthLow, value); }
        }

        public double AsymmetricMzWidthHigh
        {
            get { return PSetParameters.Get<double>(this, KeyAsymmetricMzWidthHigh); }
            set { PSetParameters.Set<double>(this, KeyAsymmetricMzWidthHigh, value); }
        }

        public bool IntegrateEic
        {
            get { return PSetParameters.Get<bool>(this, KeyIntegrateEic); }
            set { PSetParameters.Set<bool>(this, KeyIntegrateEic, value); }
        }

        public double MinimumEicWidth
        {
            get { return PSetParameters.Get<double>(this, KeyMinimumEicWidth); }
            set { PSetParameters.Set<double>(this, KeyMinimumEicWidth, value); }
        }

        public bool UseFragmentMass
        {
            get { return PSetParameters.Get<bool>(this, KeyUseFragmentMass); }
            set { PSetParameters.Set<bool>(this, KeyUseFragmentMass, value); }
        }

        public MassFilterType MassFilter
        {
            get { return PSetParameters.Get<MassFilterType>(this, KeyMassFilter); }
            set { PSetParameters.Set<MassFilterType>(this, KeyMassFilter, value); }
        }

        public ICoreList<double> FragmentMass
        {
            // Get and Set use ICoreList<double>, the interface of the CoreList instances the
            // constructor stored, and the list is set as a whole.
            get { return PSetParameters.Get<ICoreList<double>>(this, KeyFragmentMass); }
            set { PSetParameters.Set<ICoreList<double>>(this, KeyFragmentMass, value); }
        }

        public ICoreList<double> NeutralLoss
        {
            get { return PSetParameters.Get<ICoreList<double>>(this, KeyNeutralLoss); }
            set { PSetParameters.Set<ICoreList<double>>(this, KeyNeutralLoss, value); }
        }

        public bool MatchAllFragments
        {
            get { return PSetParameters.Get<bool>(this, KeyMatchAllFragments); }
            set { PSetParameters.Set<bool>(this, KeyMatchAllFragments, value); }
        }

        public bool GenerateMsChrom
        {
            get { return PSetParameters.Get<bool>(this, KeyGenerateMsChrom); }
            set { PSetParameters.Set<bool>(this, KeyGenerateMsChrom, value); }
        }

        public bool GenerateMsMsChrom
        {
            get { return PSetParameters.Get<bool>(this, KeyGenerateMsMsChrom); }
            set { PSetParameters.Set<bool>(this, KeyGenerateMsMsChrom, value); }
        }

        public bool GenerateMsSpectra
        {
            get { return PSetParameters.Get<bool>(this, KeyGenerateMsSpectra); }
            set { PSetParameters.Set<bool>(this, KeyGenerateMsSpectra, value); }
        }

        public bool GenerateMsMsSpectra
        {
            get { return PSetParameters.Get<bool>(this, KeyGenerateMsMsSpectra); }
            set { PSetParameters.Set<bool>(this, KeyGenerateMsMsSpectra, value); }
        }

        public bool ExtractMsMsSpectrumPerCE
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractMsMsSpectrumPerCE); }
            set { PSetParameters.Set<bool>(this, KeyExtractMsMsSpectrumPerCE, value); }
        }

        public bool LimitCompounds
        {
            get { return PSetParameters.Get<bool>(this, KeyLimitCompounds); }
            set { PSetParameters.Set<bool>(this, KeyLimitCompounds, value); }
        }

        public long MaxCompounds
        {
            // Defaults to 100 with a minimum of 1, stored independently of LimitCompounds.
            get { return PSetParameters.Get<long>(this, KeyMaxCompounds); }
            set { PSetParameters.Set<long>(this, KeyMaxCompounds, value); }
        }
    }
}
