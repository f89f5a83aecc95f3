using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A range around a center, with its own span below and above the center.</summary>
    public interface IAsymmetricRange : IRange
    {
        /// <summary>Distance from the center down to the lower end.</summary>
        double LowSpan { get; set; }

        /// <summary>Distance from the center up to the upper end.</summary>
        double HighSpan { get; set; }
    }

    /// <summary>A range given by its center and its full width in parts per million of the center.</summary>
    public interface ICenterWidthPpmRange : IRange
    {
        double WidthPpm { get; set; }
    }

    /// <summary>A list of ranges sharing one kind, unit and display precision.</summary>
    public interface IRangeCollection : IUnitsAndPrecision, System.Collections.IEnumerable
    {
        int Count { get; }

        IRange this[int index] { get; set; }

        int Add(IRange range);

        void Clear();

        bool IsEmpty();
    }

    /// <summary>A plain pair of ends (ranges of the ion mobility export format).</summary>
    public interface IDoubleRange
    {
        double Min { get; }

        double Max { get; }

        /// <summary>True when both ends are the same value.</summary>
        bool IsZeroWidth { get; }
    }

    /// <summary>
    /// A range around a center that reaches LowSpan below and HighSpan above it, as the m/z
    /// windows of the "asymmetric" expansion mode (e.g. 0.3 below and 0.7 above a precursor, to
    /// take in its isotopes).
    /// </summary>
    [Serializable]
    public class AsymmetricRange : RangeBase, IAsymmetricRange
    {
        private double m_center;
        private double m_low;
        private double m_high;

        public AsymmetricRange()
        {
            m_center = double.NaN;
        }

        public AsymmetricRange(double center, double lowSpan, double highSpan)
        {
            m_center = center;
            m_low = Math.Abs(lowSpan);
            m_high = Math.Abs(highSpan);
        }

        public AsymmetricRange(AsymmetricRange source)
            : base(source)
        {
            m_center = source.m_center;
            m_low = source.m_low;
            m_high = source.m_high;
        }

        public double LowSpan
        {
            get { return m_low; }
            set { m_low = Math.Abs(value); }
        }

        public double HighSpan
        {
            get { return m_high; }
            set { m_high = Math.Abs(value); }
        }

        /// <summary>The center; setting it moves the range and keeps both spans.</summary>
        public override double Center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        /// <summary>Full width; setting it scales both spans alike.</summary>
        public override double Width
        {
            get { return m_low + m_high; }
            set
            {
                double width = Math.Abs(value);
                double total = m_low + m_high;
                if (total == 0.0)
                {
                    m_low = m_high = width / 2.0;
                }
                else
                {
                    m_low = width * m_low / total;
                    m_high = width - m_low;
                }
            }
        }

        public override double Min
        {
            get { return m_center - m_low; }
            set { SetMinMax(value, Max); }
        }

        public override double Max
        {
            get { return m_center + m_high; }
            set { SetMinMax(Min, value); }
        }

        public override bool IsEmpty()
        {
            return double.IsNaN(m_center);
        }

        /// <summary>Keeps the center where it lies within the new ends, else takes their middle.</summary>
        protected override void SetMinMax(double min, double max)
        {
            if (min > max)
            {
                double t = min;
                min = max;
                max = t;
            }
            if (double.IsNaN(m_center) || m_center < min || m_center > max)
            {
                m_center = (min + max) / 2.0;
            }
            m_low = m_center - min;
            m_high = max - m_center;
        }

        public override string ExtendedValueString(bool includeUnits, out int digits)
        {
            digits = PrecisionDigits;
            if (IsEmpty())
            {
                return string.Empty;
            }
            return Format(m_center) + " (-" + Format(m_low) + "/+" + Format(m_high) + ")" + UnitSuffix(includeUnits);
        }

        public override bool Equals(IRange other)
        {
            AsymmetricRange range = other as AsymmetricRange;
            if (range == null || IsEmpty() || range.IsEmpty())
            {
                return base.Equals(other);
            }
            return m_center == range.m_center && m_low == range.m_low && m_high == range.m_high && DataUnit == range.DataUnit;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        protected override IRange MakeClone()
        {
            return new AsymmetricRange(this);
        }
    }
}

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How an MS spectrum of the ion mobility exchange format was extracted.</summary>
    public interface IExtractDetailsMsSpec
    {
        /// <summary>Acquisition time ranges (minutes) the spectrum was summed over.</summary>
        IDoubleRange[] AcqTimeRanges { get; }

        /// <summary>Drift time ranges (ms) the spectrum was summed over (null or empty: all).</summary>
        IDoubleRange[] DriftTimeRanges { get; }

        IonPolarity IonPolarity { get; }

        MSLevel MsLevel { get; }

        MSScanType MsScanType { get; }

        MSStorageMode MsStorageMode { get; }

        int NumCombinedSpectra { get; }

        /// <summary>Width of a time-of-flight bin (ns).</summary>
        double TofBinWidth { get; }

        /// <summary>The mass calibration of the spectrum (the exchange format's own calibration object).</summary>
        object TofMassCalibration { get; }
    }

    /// <summary>How an MS chromatogram of the ion mobility exchange format was extracted.</summary>
    public interface IExtractDetailsMsChrom
    {
        IDoubleRange[] DriftTimeRanges { get; }

        /// <summary>m/z ranges left out (null: none).</summary>
        IDoubleRange[] MzExclusionRanges { get; }

        IonPolarity IonPolarity { get; }

        MSStorageMode MsStorageMode { get; }
    }
}
