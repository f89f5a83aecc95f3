/*
 * Holds one export setting, the peak window in minutes, as a serializable parameter set. The
 * default constructor registers the value, its limits and its label with PSetParameters under
 * KeyPeakWindow. The PeakWindow property then reads and writes through that same key, so the
 * registration must be in place before the property is used.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Export of results to the ASR format.</summary>
    public interface IPSetAsrExportOptions : IParameterSet
    {
        double PeakWindow { get; set; }
    }

    /// <summary>Export of results to the ASR format.</summary>
    [Serializable]
    public class PsetAsrExportOptions : ParameterSet, IPSetAsrExportOptions
    {
        public static readonly string KeyPeakWindow = "PeakWindow";

        public PsetAsrExportOptions()
        {
            PSetParameters.Put(this, KeyPeakWindow, PSetParameters.DoubleAbove(0.1, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Exclusive), "Peak window (min)");
        }

        public PsetAsrExportOptions(PsetAsrExportOptions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PsetAsrExportOptions(this);
        }

        public double PeakWindow
        {
            get { return PSetParameters.Get<double>(this, KeyPeakWindow); }
            set { PSetParameters.Set<double>(this, KeyPeakWindow, value); }
        }
    }
}
