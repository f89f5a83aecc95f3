/*
 * Gathers the filters applied to chromatogram peaks in peak modeling as named entries: an
 * uncertainty multiplier, a significance threshold, absolute and relative intensity thresholds,
 * and a peak count cap, most paired with a bool that switches the filter on. The constructor
 * registers every entry with its starting value, unit, limits and display name. Each property then
 * reads or writes its entry by key through PSetParameters, so the key constants, the Put calls and
 * the properties must stay in step. Cloning goes through MakeClone and the copy constructor, which
 * adds nothing beyond the ParameterSet base.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Filters of the chromatogram peaks the peak modeling (large molecule deconvolution) keeps.</summary>
    public interface IPSetPModChromPeakFilter : IParameterSet
    {
        PeakWidthOption PModPeakWidthOption { get; set; }

        double UncertaintyMultiplier { get; set; }

        double PeakSignificance { get; set; }

        bool AllowHeight { get; set; }

        /// <summary>
        /// AllowAbsoluteIntensity and PeakIntensityAbsThreshold are separate entries, so turning
        /// the switch off leaves the threshold value stored.
        /// </summary>
        bool AllowAbsoluteIntensity { get; set; }

        double PeakIntensityAbsThreshold { get; set; }

        bool AllowPctIntensity { get; set; }

        double PeakIntensityPctThreshold { get; set; }

        bool AllowPeakCount { get; set; }

        long MaximumPeakCount { get; set; }
    }

    /// <summary>Filters of the chromatogram peaks the peak modeling (large molecule deconvolution) keeps.</summary>
    [Serializable]
    public class PSetPModChromPeakFilter : ParameterSet, IPSetPModChromPeakFilter
    {
        /// <summary>
        /// These keys are public so callers can address entries by name, and each must match the
        /// key used in the constructor and in its property.
        /// </summary>
        public static readonly string KeyPModPeakWidthOption = "PModPeakWidthOption";
        public static readonly string KeyUncertaintyMultiplier = "UncertaintyMultiplier";
        public static readonly string KeyPeakSignificance = "PeakSignificance";
        public static readonly string KeyAllowHeight = "AllowHeight";
        public static readonly string KeyAllowAbsoluteIntensity = "AllowAbsoluteIntensity";
        public static readonly string KeyPeakIntensityAbsThreshold = "PeakIntensityAbsThreshold";
        public static readonly string KeyAllowPctIntensity = "AllowPctIntensity";
        public static readonly string KeyPeakIntensityPctThreshold = "PeakIntensityPctThreshold";
        public static readonly string KeyAllowPeakCount = "AllowPeakCount";
        public static readonly string KeyMaximumPeakCount = "MaximumPeakCount";

        public PSetPModChromPeakFilter()
        {
            // Peak width starts at TheoreticalWidth, and of the four filter switches only
            // AllowHeight starts on, so by default no intensity or count filter is switched on.
            PSetParameters.Put(this, KeyPModPeakWidthOption, PSetParameters.Enum<PeakWidthOption>(PeakWidthOption.TheoreticalWidth), "Peak width");
            // The multiplier starts at 2.0 with an exclusive limit and the significance at 3.0
            // with an inclusive one, so only significance may equal its limit.
            PSetParameters.Put(this, KeyUncertaintyMultiplier, PSetParameters.DoubleAbove(2.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Exclusive), "Uncertainty multiplier");
            PSetParameters.Put(this, KeyPeakSignificance, PSetParameters.DoubleAbove(3.0, DataValueType.Significance, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Peak significance");
            PSetParameters.Put(this, KeyAllowHeight, PSetParameters.Bool(true), "Filter on height");
            PSetParameters.Put(this, KeyAllowAbsoluteIntensity, PSetParameters.Bool(false), "Absolute intensity");
            // The absolute threshold is in counts and starts at 1000, while the relative one is in
            // percent, starts at 1.0 and is given the span 0 to 100.
            PSetParameters.Put(this, KeyPeakIntensityAbsThreshold, PSetParameters.DoubleAbove(1000.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Absolute intensity (counts)");
            PSetParameters.Put(this, KeyAllowPctIntensity, PSetParameters.Bool(false), "Relative intensity");
            PSetParameters.Put(this, KeyPeakIntensityPctThreshold, PSetParameters.Double(1.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Relative intensity (%)");
            PSetParameters.Put(this, KeyAllowPeakCount, PSetParameters.Bool(false), "Limit peak count");
            // The peak count cap is a long that starts at 10, with 1 as the least value
            // LongAtLeast is given.
            PSetParameters.Put(this, KeyMaximumPeakCount, PSetParameters.LongAtLeast(10, 1), "Maximum peaks");
        }

        /// <summary>
        /// This copy constructor is used by MakeClone and adds no entries, so new parameters belong
        /// only in the default constructor.
        /// </summary>
        public PSetPModChromPeakFilter(PSetPModChromPeakFilter source)
            : base(source)
        {
        }

        /// <summary>
        /// Returns a new PSetPModChromPeakFilter built from this, so a clone has the same concrete
        /// type and the same typed properties.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetPModChromPeakFilter(this);
        }

        public PeakWidthOption PModPeakWidthOption
        {
            get { return PSetParameters.Get<PeakWidthOption>(this, KeyPModPeakWidthOption); }
            set { PSetParameters.Set<PeakWidthOption>(this, KeyPModPeakWidthOption, value); }
        }

        public double UncertaintyMultiplier
        {
            get { return PSetParameters.Get<double>(this, KeyUncertaintyMultiplier); }
            set { PSetParameters.Set<double>(this, KeyUncertaintyMultiplier, value); }
        }

        public double PeakSignificance
        {
            get { return PSetParameters.Get<double>(this, KeyPeakSignificance); }
            set { PSetParameters.Set<double>(this, KeyPeakSignificance, value); }
        }

        public bool AllowHeight
        {
            get { return PSetParameters.Get<bool>(this, KeyAllowHeight); }
            set { PSetParameters.Set<bool>(this, KeyAllowHeight, value); }
        }

        public bool AllowAbsoluteIntensity
        {
            get { return PSetParameters.Get<bool>(this, KeyAllowAbsoluteIntensity); }
            set { PSetParameters.Set<bool>(this, KeyAllowAbsoluteIntensity, value); }
        }

        public double PeakIntensityAbsThreshold
        {
            get { return PSetParameters.Get<double>(this, KeyPeakIntensityAbsThreshold); }
            set { PSetParameters.Set<double>(this, KeyPeakIntensityAbsThreshold, value); }
        }

        public bool AllowPctIntensity
        {
            get { return PSetParameters.Get<bool>(this, KeyAllowPctIntensity); }
            set { PSetParameters.Set<bool>(this, KeyAllowPctIntensity, value); }
        }

        public double PeakIntensityPctThreshold
        {
            get { return PSetParameters.Get<double>(this, KeyPeakIntensityPctThreshold); }
            set { PSetParameters.Set<double>(this, KeyPeakIntensityPctThreshold, value); }
        }

        public bool AllowPeakCount
        {
            get { return PSetParameters.Get<bool>(this, KeyAllowPeakCount); }
            set { PSetParameters.Set<bool>(this, KeyAllowPeakCount, value); }
        }

        public long MaximumPeakCount
        {
            // The type argument of Get and Set matches the factory used in the constructor, which
            // is long here because LongAtLeast registered the entry.
            get { return PSetParameters.Get<long>(this, KeyMaximumPeakCount); }
            set { PSetParameters.Set<long>(this, KeyMaximumPeakCount, value); }
        }
    }
}
