/*
 * Holds the settings that filter groups of matching compounds across compared samples. One block
 * of frequency and largest-group settings serves targeted results, and a parallel block, whose
 * keys end in MFE, serves molecular feature results. Height, volume and score limits sit alongside
 * them. The constructor registers every parameter through the PSetParameters helpers under the
 * static keys, and each property reads or writes its value through the generic Get and Set with
 * the same key and type. Each Enabled flag and the threshold next to it are separate parameters,
 * so switching a filter off leaves its threshold unchanged.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Filters of the compound groups of compared samples (frequency, abundance, score, largest groups), for targeted and molecular feature results.</summary>
    public interface IPSetCpdGroupFilters : IParameterSet
    {
        /// <summary>
        /// Members ending in MFE mirror the ones without the suffix. The class stores each under
        /// its own key, and no accessor reads the other block's key.
        /// </summary>
        CpdGroupFrequencyFilterMode FrequencyFilterMode { get; set; }

        CpdGroupFilterMode FrequencyGroup { get; set; }

        /// <summary>
        /// FrequencyMin is a number of samples and FrequencyMinPct is a percentage. Both are stored
        /// whatever FrequencyFilterMode holds.
        /// </summary>
        long FrequencyMin { get; set; }

        double FrequencyMinPct { get; set; }

        CpdGroupFrequencyFilterMode FrequencyFilterModeMFE { get; set; }

        CpdGroupFilterMode FrequencyGroupMFE { get; set; }

        long FrequencyMinMFE { get; set; }

        double FrequencyMinPctMFE { get; set; }

        /// <summary>
        /// The height and volume settings come in pairs, each an Enabled flag and a value: absolute
        /// values in counts, relative values in percent.
        /// </summary>
        bool HeightAbsoluteEnabled { get; set; }

        double HeightAbsolute { get; set; }

        bool HeightRelativeEnabled { get; set; }

        double HeightRelative { get; set; }

        bool VolumeAbsoluteEnabled { get; set; }

        double VolumeAbsolute { get; set; }

        bool VolumeRelativeEnabled { get; set; }

        double VolumeRelative { get; set; }

        bool TgtScoreMinEnabled { get; set; }

        double TgtScoreMin { get; set; }

        bool MFEScoreMinEnabled { get; set; }

        double MFEScoreMin { get; set; }

        bool LimitToLargestNEnabled { get; set; }

        long LimitToLargestN { get; set; }

        bool LimitToLargestNEnabledMFE { get; set; }

        long LimitToLargestNMFE { get; set; }
    }

    /// <summary>Filters of the compound groups of compared samples (frequency, abundance, score, largest groups), for targeted and molecular feature results.</summary>
    [Serializable]
    public class PSetCpdGroupFilters : ParameterSet, IPSetCpdGroupFilters
    {
        /// <summary>
        /// Every parameter is stored and fetched under these strings, so the MFE keys must stay
        /// distinct from their targeted counterparts.
        /// </summary>
        public static readonly string KeyFrequencyFilterMode = "FrequencyFilterMode";
        public static readonly string KeyFrequencyGroup = "FrequencyGroup";
        public static readonly string KeyFrequencyMin = "FrequencyMin";
        public static readonly string KeyFrequencyMinPct = "FrequencyMinPct";
        public static readonly string KeyFrequencyFilterModeMFE = "FrequencyFilterModeMFE";
        public static readonly string KeyFrequencyGroupMFE = "FrequencyGroupMFE";
        public static readonly string KeyFrequencyMinMFE = "FrequencyMinMFE";
        public static readonly string KeyFrequencyMinPctMFE = "FrequencyMinPctMFE";
        public static readonly string KeyHeightAbsoluteEnabled = "HeightAbsoluteEnabled";
        public static readonly string KeyHeightAbsolute = "HeightAbsolute";
        public static readonly string KeyHeightRelativeEnabled = "HeightRelativeEnabled";
        public static readonly string KeyHeightRelative = "HeightRelative";
        public static readonly string KeyVolumeAbsoluteEnabled = "VolumeAbsoluteEnabled";
        public static readonly string KeyVolumeAbsolute = "VolumeAbsolute";
        public static readonly string KeyVolumeRelativeEnabled = "VolumeRelativeEnabled";
        public static readonly string KeyVolumeRelative = "VolumeRelative";
        public static readonly string KeyTgtScoreMinEnabled = "TgtScoreMinEnabled";
        public static readonly string KeyTgtScoreMin = "TgtScoreMin";
        public static readonly string KeyMFEScoreMinEnabled = "MFEScoreMinEnabled";
        public static readonly string KeyMFEScoreMin = "MFEScoreMin";
        public static readonly string KeyLimitToLargestNEnabled = "LimitToLargestNEnabled";
        public static readonly string KeyLimitToLargestN = "LimitToLargestN";
        public static readonly string KeyLimitToLargestNEnabledMFE = "LimitToLargestNEnabledMFE";
        public static readonly string KeyLimitToLargestNMFE = "LimitToLargestNMFE";

        public PSetCpdGroupFilters()
        {
            // Frequency filtering starts in Count mode over all samples. The 1-sample and 50 %
            // thresholds below are stored alongside it whichever mode is chosen.
            PSetParameters.Put(this, KeyFrequencyFilterMode, PSetParameters.Enum<CpdGroupFrequencyFilterMode>(CpdGroupFrequencyFilterMode.Count), "Frequency");
            PSetParameters.Put(this, KeyFrequencyGroup, PSetParameters.Enum<CpdGroupFilterMode>(CpdGroupFilterMode.AllSamples), "Frequency within");
            // The default is 1 sample, and the lowest accepted value is 0.
            PSetParameters.Put(this, KeyFrequencyMin, PSetParameters.LongAtLeast(1, 0), "Minimum frequency (samples)");
            // The percentage defaults to 50, shows one decimal and is bounded by 0 and 100.
            PSetParameters.Put(this, KeyFrequencyMinPct, PSetParameters.Double(50.0, DataValueType.Percentage, DataUnit.Percent, 1, 0, 100), "Minimum frequency (%)");
            // The MFE block repeats the targeted defaults and display labels exactly, so only the
            // keys tell the two blocks apart.
            PSetParameters.Put(this, KeyFrequencyFilterModeMFE, PSetParameters.Enum<CpdGroupFrequencyFilterMode>(CpdGroupFrequencyFilterMode.Count), "Frequency");
            PSetParameters.Put(this, KeyFrequencyGroupMFE, PSetParameters.Enum<CpdGroupFilterMode>(CpdGroupFilterMode.AllSamples), "Frequency within");
            PSetParameters.Put(this, KeyFrequencyMinMFE, PSetParameters.LongAtLeast(1, 0), "Minimum frequency (samples)");
            PSetParameters.Put(this, KeyFrequencyMinPctMFE, PSetParameters.Double(50.0, DataValueType.Percentage, DataUnit.Percent, 1, 0, 100), "Minimum frequency (%)");
            PSetParameters.Put(this, KeyHeightAbsoluteEnabled, PSetParameters.Bool(false), "Absolute height");
            // Absolute height defaults to 5000 counts, shown with no decimals, with 0 as an
            // inclusive lower bound. The filter itself starts disabled, as do all the height,
            // volume, score and largest-group filters.
            PSetParameters.Put(this, KeyHeightAbsolute, PSetParameters.DoubleAbove(5000.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Absolute height (counts)");
            PSetParameters.Put(this, KeyHeightRelativeEnabled, PSetParameters.Bool(false), "Relative height");
            // Relative height defaults to 1 %, shown with two decimals and bounded by 0 and 100.
            // Relative volume below has the same limits.
            PSetParameters.Put(this, KeyHeightRelative, PSetParameters.Double(1.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Relative height (%)");
            PSetParameters.Put(this, KeyVolumeAbsoluteEnabled, PSetParameters.Bool(false), "Absolute volume");
            // Volume is typed as a peak area in counts, while height is typed as an intensity.
            // Both default to 5000.
            PSetParameters.Put(this, KeyVolumeAbsolute, PSetParameters.DoubleAbove(5000.0, DataValueType.PeakArea, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Absolute volume (counts)");
            PSetParameters.Put(this, KeyVolumeRelativeEnabled, PSetParameters.Bool(false), "Relative volume");
            PSetParameters.Put(this, KeyVolumeRelative, PSetParameters.Double(1.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Relative volume (%)");
            PSetParameters.Put(this, KeyTgtScoreMinEnabled, PSetParameters.Bool(false), "Minimum target score");
            // The target and molecular feature score minimums both default to 70 on a 0 to 100
            // scale, with two decimals.
            PSetParameters.Put(this, KeyTgtScoreMin, PSetParameters.Double(70.0, DataValueType.Score, DataUnit.Dimensionless, 2, 0, 100), "Minimum target score");
            PSetParameters.Put(this, KeyMFEScoreMinEnabled, PSetParameters.Bool(false), "Minimum molecular feature score");
            PSetParameters.Put(this, KeyMFEScoreMin, PSetParameters.Double(70.0, DataValueType.Score, DataUnit.Dimensionless, 2, 0, 100), "Minimum molecular feature score");
            PSetParameters.Put(this, KeyLimitToLargestNEnabled, PSetParameters.Bool(false), "Limit to the largest groups");
            // The largest-group count defaults to 100 and has a minimum of 1, unlike the frequency
            // minimum, which accepts 0.
            PSetParameters.Put(this, KeyLimitToLargestN, PSetParameters.LongAtLeast(100, 1), "Largest groups");
            PSetParameters.Put(this, KeyLimitToLargestNEnabledMFE, PSetParameters.Bool(false), "Limit to the largest groups");
            PSetParameters.Put(this, KeyLimitToLargestNMFE, PSetParameters.LongAtLeast(100, 1), "Largest groups");
        }

        /// <summary>
        /// The base constructor does all the copying, so the copy keeps the source's keys and
        /// values.
        /// </summary>
        public PSetCpdGroupFilters(PSetCpdGroupFilters source)
            : base(source)
        {
        }

        /// <summary>
        /// Cloning through the base class produces a PSetCpdGroupFilters, not a plain ParameterSet.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetCpdGroupFilters(this);
        }

        public CpdGroupFrequencyFilterMode FrequencyFilterMode
        {
            // The type argument must match the parameter the constructor stored under the key,
            // here the CpdGroupFrequencyFilterMode enum. Each accessor below follows the same rule
            // with its own type.
            get { return PSetParameters.Get<CpdGroupFrequencyFilterMode>(this, KeyFrequencyFilterMode); }
            set { PSetParameters.Set<CpdGroupFrequencyFilterMode>(this, KeyFrequencyFilterMode, value); }
        }

        public CpdGroupFilterMode FrequencyGroup
        {
            get { return PSetParameters.Get<CpdGroupFilterMode>(this, KeyFrequencyGroup); }
            set { PSetParameters.Set<CpdGroupFilterMode>(this, KeyFrequencyGroup, value); }
        }

        public long FrequencyMin
        {
            get { return PSetParameters.Get<long>(this, KeyFrequencyMin); }
            set { PSetParameters.Set<long>(this, KeyFrequencyMin, value); }
        }

        /// <summary>
        /// A percentage between 0 and 100, not a fraction: 50 means half.
        /// </summary>
        public double FrequencyMinPct
        {
            get { return PSetParameters.Get<double>(this, KeyFrequencyMinPct); }
            set { PSetParameters.Set<double>(this, KeyFrequencyMinPct, value); }
        }

        public CpdGroupFrequencyFilterMode FrequencyFilterModeMFE
        {
            get { return PSetParameters.Get<CpdGroupFrequencyFilterMode>(this, KeyFrequencyFilterModeMFE); }
            set { PSetParameters.Set<CpdGroupFrequencyFilterMode>(this, KeyFrequencyFilterModeMFE, value); }
        }

        public CpdGroupFilterMode FrequencyGroupMFE
        {
            get { return PSetParameters.Get<CpdGroupFilterMode>(this, KeyFrequencyGroupMFE); }
            set { PSetParameters.Set<CpdGroupFilterMode>(this, KeyFrequencyGroupMFE, value); }
        }

        public long FrequencyMinMFE
        {
            get { return PSetParameters.Get<long>(this, KeyFrequencyMinMFE); }
            set { PSetParameters.Set<long>(this, KeyFrequencyMinMFE, value); }
        }

        public double FrequencyMinPctMFE
        {
            get { return PSetParameters.Get<double>(this, KeyFrequencyMinPctMFE); }
            set { PSetParameters.Set<double>(this, KeyFrequencyMinPctMFE, value); }
        }

        public bool HeightAbsoluteEnabled
        {
            get { return PSetParameters.Get<bool>(this, KeyHeightAbsoluteEnabled); }
            set { PSetParameters.Set<bool>(this, KeyHeightAbsoluteEnabled, value); }
        }

        /// <summary>
        /// Stored in counts, and read and written independently of HeightAbsoluteEnabled.
        /// </summary>
        public double HeightAbsolute
        {
            get { return PSetParameters.Get<double>(this, KeyHeightAbsolute); }
            set { PSetParameters.Set<double>(this, KeyHeightAbsolute, value); }
        }

        public bool HeightRelativeEnabled
        {
            get { return PSetParameters.Get<bool>(this, KeyHeightRelativeEnabled); }
            set { PSetParameters.Set<bool>(this, KeyHeightRelativeEnabled, value); }
        }

        /// <summary>
        /// A percentage with the constructor's 0 to 100 bounds, independent of
        /// HeightRelativeEnabled.
        /// </summary>
        public double HeightRelative
        {
            get { return PSetParameters.Get<double>(this, KeyHeightRelative); }
            set { PSetParameters.Set<double>(this, KeyHeightRelative, value); }
        }

        public bool VolumeAbsoluteEnabled
        {
            get { return PSetParameters.Get<bool>(this, KeyVolumeAbsoluteEnabled); }
            set { PSetParameters.Set<bool>(this, KeyVolumeAbsoluteEnabled, value); }
        }

        public double VolumeAbsolute
        {
            get { return PSetParameters.Get<double>(this, KeyVolumeAbsolute); }
            set { PSetParameters.Set<double>(this, KeyVolumeAbsolute, value); }
        }

        public bool VolumeRelativeEnabled
        {
            get { return PSetParameters.Get<bool>(this, KeyVolumeRelativeEnabled); }
            set { PSetParameters.Set<bool>(this, KeyVolumeRelativeEnabled, value); }
        }

        public double VolumeRelative
        {
            get { return PSetParameters.Get<double>(this, KeyVolumeRelative); }
            set { PSetParameters.Set<double>(this, KeyVolumeRelative, value); }
        }

        public bool TgtScoreMinEnabled
        {
            get { return PSetParameters.Get<bool>(this, KeyTgtScoreMinEnabled); }
            set { PSetParameters.Set<bool>(this, KeyTgtScoreMinEnabled, value); }
        }

        public double TgtScoreMin
        {
            get { return PSetParameters.Get<double>(this, KeyTgtScoreMin); }
            set { PSetParameters.Set<double>(this, KeyTgtScoreMin, value); }
        }

        public bool MFEScoreMinEnabled
        {
            get { return PSetParameters.Get<bool>(this, KeyMFEScoreMinEnabled); }
            set { PSetParameters.Set<bool>(this, KeyMFEScoreMinEnabled, value); }
        }

        public double MFEScoreMin
        {
            get { return PSetParameters.Get<double>(this, KeyMFEScoreMin); }
            set { PSetParameters.Set<double>(this, KeyMFEScoreMin, value); }
        }

        public bool LimitToLargestNEnabled
        {
            get { return PSetParameters.Get<bool>(this, KeyLimitToLargestNEnabled); }
            set { PSetParameters.Set<bool>(this, KeyLimitToLargestNEnabled, value); }
        }

        /// <summary>
        /// Defaults to 100 and is accepted only from 1 upward.
        /// </summary>
        public long LimitToLargestN
        {
            get { return PSetParameters.Get<long>(this, KeyLimitToLargestN); }
            set { PSetParameters.Set<long>(this, KeyLimitToLargestN, value); }
        }

        public bool LimitToLargestNEnabledMFE
        {
            get { return PSetParameters.Get<bool>(this, KeyLimitToLargestNEnabledMFE); }
            set { PSetParameters.Set<bool>(this, KeyLimitToLargestNEnabledMFE, value); }
        }

        /// <summary>
        /// The molecular feature counterpart of LimitToLargestN, with its own key and the same
        /// default of 100.
        /// </summary>
        public long LimitToLargestNMFE
        {
            get { return PSetParameters.Get<long>(this, KeyLimitToLargestNMFE); }
            set { PSetParameters.Set<long>(this, KeyLimitToLargestNMFE, value); }
        }
    }
}
