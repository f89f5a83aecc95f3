/*
 * Stores four alignment windows as entries of a ParameterSet, registered through PSetParameters
 * under the public keys: a mass window in ppm and in daltons, and a retention time window in
 * percent and in minutes. Each property reads or writes its entry by key through
 * PSetParameters.Get and Set with a double type argument. MakeClone copies through the copy
 * constructor, so the clone keeps this type.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The windows within which compounds of compared samples are aligned (mass and retention time).</summary>
    public interface IPSetAlignmentInfo : IParameterSet
    {
        double MassWindowPpm { get; set; }

        double MassWindowDa { get; set; }

        double RTPercent { get; set; }

        double RTMinutes { get; set; }
    }

    /// <summary>The windows within which compounds of compared samples are aligned (mass and retention time).</summary>
    [Serializable]
    public class PSetAlignmentInfo : ParameterSet, IPSetAlignmentInfo
    {
        public static readonly string KeyMassWindowPpm = "MassWindowPpm";
        public static readonly string KeyMassWindowDa = "MassWindowDa";
        public static readonly string KeyRTPercent = "RTPercent";
        public static readonly string KeyRTMinutes = "RTMinutes";

        public PSetAlignmentInfo()
        {
            // Three windows are built with DoubleAbove, passing 0 with LimitType.Inclusive, while
            // the percent window is built with Double, passing both 0 and 100.
            PSetParameters.Put(this, KeyMassWindowPpm, PSetParameters.DoubleAbove(5.0, DataValueType.Mass, DataUnit.Ppm, 2, 0, LimitType.Inclusive), "Mass window (ppm)");
            PSetParameters.Put(this, KeyMassWindowDa, PSetParameters.DoubleAbove(0.002, DataValueType.Mass, DataUnit.Daltons, 4, 0, LimitType.Inclusive), "Mass window (Da)");
            // The percent window starts at 0, so by default only the minutes window is non-zero;
            // at 20 minutes, a 1 % window would span 20 × 0.01 = 0.2 minutes.
            PSetParameters.Put(this, KeyRTPercent, PSetParameters.Double(0.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Retention time window (%)");
            PSetParameters.Put(this, KeyRTMinutes, PSetParameters.DoubleAbove(0.15, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Retention time window (min)");
        }

        public PSetAlignmentInfo(PSetAlignmentInfo source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetAlignmentInfo(this);
        }

        public double MassWindowPpm
        {
            get { return PSetParameters.Get<double>(this, KeyMassWindowPpm); }
            set { PSetParameters.Set<double>(this, KeyMassWindowPpm, value); }
        }

        public double MassWindowDa
        {
            get { return PSetParameters.Get<double>(this, KeyMassWindowDa); }
            set { PSetParameters.Set<double>(this, KeyMassWindowDa, value); }
        }

        public double RTPercent
        {
            get { return PSetParameters.Get<double>(this, KeyRTPercent); }
            set { PSetParameters.Set<double>(this, KeyRTPercent, value); }
        }

        public double RTMinutes
        {
            get { return PSetParameters.Get<double>(this, KeyRTMinutes); }
            set { PSetParameters.Set<double>(this, KeyRTMinutes, value); }
        }
    }
}
