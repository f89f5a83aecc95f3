/*
 * Carries four compound filters for chromatogram deconvolution, each an enable flag paired with a
 * threshold. Absolute height and area are counted in counts, and relative height and area in
 * percent. The class stores them as ParameterSet entries registered through PSetParameters.Put
 * under public keys. The properties read and write them by key through Get and Set, and MakeClone
 * copies through the copy constructor. Flags and thresholds are separate entries, so a threshold
 * keeps its value while its flag is off.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Filters of the compounds the chromatogram deconvolution keeps (height and area).</summary>
    public interface IPSetChromDeconvolutionCompound : IParameterSet
    {
        bool EnableMinimumAbsoluteHeight { get; set; }

        double MinimumAbsoluteHeight { get; set; }

        bool EnableMinimumPercentHeight { get; set; }

        double MinimumPercentHeight { get; set; }

        bool EnableAbsoluteArea { get; set; }

        double AbsoluteArea { get; set; }

        bool EnableRelativeArea { get; set; }

        double RelativeArea { get; set; }
    }

    /// <summary>Filters of the compounds the chromatogram deconvolution keeps (height and area).</summary>
    [Serializable]
    public class PSetChromDeconvolutionCompound : ParameterSet, IPSetChromDeconvolutionCompound
    {
        public static readonly string KeyEnableMinimumAbsoluteHeight = "EnableMinimumAbsoluteHeight";
        public static readonly string KeyMinimumAbsoluteHeight = "MinimumAbsoluteHeight";
        public static readonly string KeyEnableMinimumPercentHeight = "EnableMinimumPercentHeight";
        public static readonly string KeyMinimumPercentHeight = "MinimumPercentHeight";
        public static readonly string KeyEnableAbsoluteArea = "EnableAbsoluteArea";
        public static readonly string KeyAbsoluteArea = "AbsoluteArea";
        public static readonly string KeyEnableRelativeArea = "EnableRelativeArea";
        public static readonly string KeyRelativeArea = "RelativeArea";

        public PSetChromDeconvolutionCompound()
        {
            // A fresh set has every flag off while the thresholds already hold 1000 counts and 1
            // %, so a flag can be turned on without setting its threshold first.
            PSetParameters.Put(this, KeyEnableMinimumAbsoluteHeight, PSetParameters.Bool(false), "Absolute height");
            // Count thresholds are built with DoubleAbove, passing 0 where the percent thresholds
            // pass 2 and taking a single limit of 0 with LimitType.Inclusive; the percent
            // thresholds pass both 0 and 100.
            PSetParameters.Put(this, KeyMinimumAbsoluteHeight, PSetParameters.DoubleAbove(1000.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Absolute height (counts)");
            PSetParameters.Put(this, KeyEnableMinimumPercentHeight, PSetParameters.Bool(false), "Relative height");
            // As a worked number, 1 % of a 250000-count reference height is 2500 counts; this set
            // holds only the percentage, not the reference.
            PSetParameters.Put(this, KeyMinimumPercentHeight, PSetParameters.Double(1.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Relative height (%)");
            PSetParameters.Put(this, KeyEnableAbsoluteArea, PSetParameters.Bool(false), "Absolute area");
            PSetParameters.Put(this, KeyAbsoluteArea, PSetParameters.DoubleAbove(1000.0, DataValueType.PeakArea, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Absolute area (counts)");
            PSetParameters.Put(this, KeyEnableRelativeArea, PSetParameters.Bool(false), "Relative area");
            PSetParameters.Put(this, KeyRelativeArea, PSetParameters.Double(1.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Relative area (%)");
        }

        public PSetChromDeconvolutionCompound(PSetChromDeconvolutionCompound source)
            : base(source)
        {
        }

        /// <summary>
        /// Returns the subclass so a clone keeps the typed filter properties.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetChromDeconvolutionCompound(this);
        }

        public bool EnableMinimumAbsoluteHeight
        {
            get { return PSetParameters.Get<bool>(this, KeyEnableMinimumAbsoluteHeight); }
            set { PSetParameters.Set<bool>(this, KeyEnableMinimumAbsoluteHeight, value); }
        }

        public double MinimumAbsoluteHeight
        {
            get { return PSetParameters.Get<double>(this, KeyMinimumAbsoluteHeight); }
            set { PSetParameters.Set<double>(this, KeyMinimumAbsoluteHeight, value); }
        }

        public bool EnableMinimumPercentHeight
        {
            get { return PSetParameters.Get<bool>(this, KeyEnableMinimumPercentHeight); }
            set { PSetParameters.Set<bool>(this, KeyEnableMinimumPercentHeight, value); }
        }

        public double MinimumPercentHeight
        {
            get { return PSetParameters.Get<double>(this, KeyMinimumPercentHeight); }
            set { PSetParameters.Set<double>(this, KeyMinimumPercentHeight, value); }
        }

        public bool EnableAbsoluteArea
        {
            get { return PSetParameters.Get<bool>(this, KeyEnableAbsoluteArea); }
            set { PSetParameters.Set<bool>(this, KeyEnableAbsoluteArea, value); }
        }

        public double AbsoluteArea
        {
            get { return PSetParameters.Get<double>(this, KeyAbsoluteArea); }
            set { PSetParameters.Set<double>(this, KeyAbsoluteArea, value); }
        }

        public bool EnableRelativeArea
        {
            get { return PSetParameters.Get<bool>(this, KeyEnableRelativeArea); }
            set { PSetParameters.Set<bool>(this, KeyEnableRelativeArea, value); }
        }

        /// <summary>
        /// The getter returns the stored value even while EnableRelativeArea is false, since each
        /// of the four pairs reads its flag and its threshold from separate keys.
        /// </summary>
        public double RelativeArea
        {
            get { return PSetParameters.Get<double>(this, KeyRelativeArea); }
            set { PSetParameters.Set<double>(this, KeyRelativeArea, value); }
        }
    }
}
