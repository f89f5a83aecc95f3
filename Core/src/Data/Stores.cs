/*
 * Holds the X and Y points of chromatograms and spectra in sorted parallel arrays, with their
 * units, display precision and extent. FXArrayStore copies incoming arrays in SetData and sorts
 * them by X so IndexAtX can binary-search. It hands out its own arrays through GetXArray and
 * GetYArray for changes in place. Because such changes bypass the store, Limits builds a new
 * FXLimits from the current arrays on every read. ConvertX and ShiftX change X in place and keep
 * the measured range in step with it.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A range given by its lowest and highest value.</summary>
    public interface IMinMaxRange : IRange
    {
    }

    /// <summary>A range given by its center and width.</summary>
    public interface ICenterWidthRange : IRange
    {
    }

    /// <summary>A kind of value with its unit (and the display precision the library gives it).</summary>
    [Serializable]
    public class DvTypeAndUnits : UnitsAndPrecision
    {
        /// <summary>
        /// The precision is looked up twice, once for its type and once for its digits, because a
        /// constructor initializer cannot keep a local.
        /// </summary>
        public DvTypeAndUnits(DataValueType dataValueType, DataUnit dataUnit)
            : base(dataValueType, dataUnit, PrecisionLibrary.GetPrecision(dataValueType, dataUnit).PrecisionType,
                PrecisionLibrary.GetPrecision(dataValueType, dataUnit).Digits)
        {
        }

        public DvTypeAndUnits(IUnitsAndPrecision source)
            : base(source)
        {
        }
    }

    /// <summary>Units of the X and Y values of a data object.</summary>
    [Serializable]
    public class DataUnits : IDataUnits
    {
        public DataUnits()
        {
        }

        public DataUnits(DataValueType xValueType, DataUnit xUnit, DataValueType yValueType, DataUnit yUnit)
        {
            XValueType = xValueType;
            XUnit = xUnit;
            YValueType = yValueType;
            YUnit = yUnit;
        }

        public DataValueType XValueType { get; set; }

        public DataUnit XUnit { get; set; }

        public DataValueType YValueType { get; set; }

        public DataUnit YUnit { get; set; }

        public object Clone()
        {
            // The copy gets its own four values, so setting the copy's XUnit, as ConvertX does,
            // leaves the source unchanged.
            return MemberwiseClone();
        }
    }

    /// <summary>Extent of a store's points.</summary>
    [Serializable]
    public class FXLimits : IFXLimits
    {
        internal FXLimits(double[] x, float[] y, int count, double measuredMin, double measuredMax)
        {
            Count = count;
            // An empty store keeps XMin, XMax, YMin, YMax and XAtMaxY at 0 and reports the
            // measured range as given, which may be NaN.
            if (count == 0)
            {
                MeasuredXMin = measuredMin;
                MeasuredXMax = measuredMax;
                return;
            }
            XMin = double.MaxValue;
            XMax = double.MinValue;
            YMin = double.MaxValue;
            YMax = double.MinValue;
            for (int i = 0; i < count; i++)
            {
                XMin = Math.Min(XMin, x[i]);
                XMax = Math.Max(XMax, x[i]);
                YMin = Math.Min(YMin, y[i]);
                // The strict comparison keeps the first of equal maxima, so in sorted data XAtMaxY
                // is the lowest X at that height.
                if (y[i] > YMax)
                {
                    YMax = y[i];
                    XAtMaxY = x[i];
                }
            }
            // A NaN measured bound, which is the store's state until a range is set, falls back to
            // the data's own extent.
            MeasuredXMin = double.IsNaN(measuredMin) ? XMin : measuredMin;
            MeasuredXMax = double.IsNaN(measuredMax) ? XMax : measuredMax;
        }

        public int Count { get; private set; }

        public double XMin { get; private set; }

        public double XMax { get; private set; }

        public double YMin { get; private set; }

        public double YMax { get; private set; }

        public double XAtMaxY { get; private set; }

        public double MeasuredXMin { get; private set; }

        public double MeasuredXMax { get; private set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>The points of a chromatogram or spectrum in arrays, X ascending.</summary>
    [Serializable]
    public class FXArrayStore : IFXArrayStore
    {
        private double[] m_x = new double[0];
        private float[] m_y = new float[0];
        private double[] m_accumulationTimes;
        /// <summary>
        /// NaN marks that no measured range is known, and FXLimits, ConvertX and ShiftX all test
        /// for it.
        /// </summary>
        private double m_measuredMin = double.NaN;
        private double m_measuredMax = double.NaN;
        private IDataUnits m_dataUnits = new DataUnits();
        /// <summary>
        /// The cached limits are not serialized, and Limits rebuilds them on every read anyway.
        /// </summary>
        [NonSerialized]
        private FXLimits m_limits;

        public FXArrayStore()
        {
            PrecisionType = DisplayPrecisionType.DecimalPlaces;
            PrecisionDigits = 2;
        }

        public FXArrayStore(double[] x, float[] y, IDataUnits dataUnits)
            : this()
        {
            // A null unit set is replaced by an empty DataUnits, and the X precision then comes
            // from the library for the X kind, replacing the two decimal places set by the default
            // constructor.
            m_dataUnits = dataUnits ?? new DataUnits();
            IPrecisionInfo precision = PrecisionLibrary.GetPrecision(m_dataUnits.XValueType, m_dataUnits.XUnit);
            PrecisionType = precision.PrecisionType;
            PrecisionDigits = precision.Digits;
            // All of x is taken, so y must hold at least as many points or SetData throws.
            SetData(x, y, x.Length, null);
        }

        /// <summary>Copy constructor (deep).</summary>
        public FXArrayStore(FXArrayStore source)
        {
            m_x = (double[])source.m_x.Clone();
            m_y = (float[])source.m_y.Clone();
            m_accumulationTimes = source.m_accumulationTimes == null ? null : (double[])source.m_accumulationTimes.Clone();
            m_measuredMin = source.m_measuredMin;
            m_measuredMax = source.m_measuredMax;
            // The units are cloned too, so a later ConvertX on the copy changes only the copy's X
            // unit; the limits cache is not copied and is built again on read.
            m_dataUnits = (IDataUnits)source.m_dataUnits.Clone();
            PrecisionDigits = source.PrecisionDigits;
            PrecisionType = source.PrecisionType;
            XSamplingType = source.XSamplingType;
        }

        public IDataUnits DataUnits
        {
            get { return m_dataUnits; }
            // The setter keeps the given object itself, so ConvertX also changes the X unit seen
            // by anyone else holding it.
            set { m_dataUnits = value ?? new DataUnits(); }
        }

        public int PrecisionDigits { get; set; }

        public DisplayPrecisionType PrecisionType { get; set; }

        public XSamplingType XSamplingType { get; set; }

        public int Count
        {
            get { return m_x.Length; }
        }

        /// <summary>The extent of the data (computed on each call: the arrays may have been changed in place).</summary>
        public IFXLimits Limits
        {
            get
            {
                m_limits = new FXLimits(m_x, m_y, m_x.Length, m_measuredMin, m_measuredMax);
                return m_limits;
            }
        }

        /// <summary>Accumulation time of the scan behind each point (null: not known).</summary>
        public double[] AccumulationTimes
        {
            get { return m_accumulationTimes; }
            set { m_accumulationTimes = value; }
        }

        /// <summary>The store's own X values (changes to the array change the data).</summary>
        public double[] GetXArray()
        {
            return m_x;
        }

        /// <summary>The store's own Y values (changes to the array change the data, e.g. an offset added in place).</summary>
        public float[] GetYArray()
        {
            return m_y;
        }

        public void SetData(double[] x, float[] y, int count, IMinMaxRange measuredRange)
        {
            // A count below 0 (auto MS/MS passes -1) takes all the points.
            if (count < 0 && x != null && y != null)
            {
                // If the arrays differ in length, the shorter one sets the count.
                count = Math.Min(x.Length, y.Length);
            }
            // The count must fit both arrays, and a null array throws even with a count of 0.
            if (x == null || y == null || count > x.Length || count > y.Length)
            {
                throw new ArgumentException("X and Y arrays must hold count points.");
            }
            m_x = new double[count];
            m_y = new float[count];
            Array.Copy(x, m_x, count);
            Array.Copy(y, m_y, count);
            // Looking for the first descending step avoids sorting data that is already in order,
            // and Array.Sort(keys, items) moves each Y along with its X.
            for (int i = 1; i < count; i++)
            {
                if (m_x[i] < m_x[i - 1])
                {
                    Array.Sort(m_x, m_y);
                    break;
                }
            }
            // Accumulation times that no longer match the point count are dropped, after which
            // GetAccumulationTime returns 0.
            if (m_accumulationTimes != null && m_accumulationTimes.Length != count)
            {
                m_accumulationTimes = null;
            }
            // A null or empty range leaves the previous measured bounds in place, so they carry
            // over to the new data.
            if (measuredRange != null && !measuredRange.IsEmpty())
            {
                m_measuredMin = measuredRange.Min;
                m_measuredMax = measuredRange.Max;
            }
            m_limits = null;
        }

        public double GetX(int index)
        {
            return m_x[index];
        }

        public double GetY(int index)
        {
            return m_y[index];
        }

        public void GetPoint(int index, out double x, out double y)
        {
            x = m_x[index];
            y = m_y[index];
        }

        public int IndexAtX(double x)
        {
            return IndexAtX(x, ClosestType.Closest);
        }

        public int IndexAtX(double x, ClosestType closestType)
        {
            if (m_x.Length == 0)
            {
                return -1;
            }
            // Array.BinarySearch relies on the ascending order that SetData keeps; a negative
            // result is the complement of the index of the first larger X.
            int index = Array.BinarySearch(m_x, x);
            if (index >= 0)
            {
                return index;
            }
            index = ~index;
            // Minimum gives the last point at or below x, or point 0 when x lies below every
            // point.
            if (closestType == ClosestType.Minimum)
            {
                return Math.Max(0, index - 1);
            }
            if (index >= m_x.Length)
            {
                return m_x.Length - 1;
            }
            if (index == 0)
            {
                return 0;
            }
            // Ties go to the lower point: for X values 1, 2 and 4 and x = 3, the insertion index
            // is 2, both distances are 1, and index 1 is returned.
            return m_x[index] - x < x - m_x[index - 1] ? index : index - 1;
        }

        public int YMaxIndex
        {
            // The int arguments pick the index overload, so every point is searched; the result is
            // -1 for an empty store, and the first of equal maxima wins.
            get { return IndexOfMaximumY(0, m_y.Length - 1); }
        }

        public int YMinIndex
        {
            get
            {
                int best = -1;
                for (int i = 0; i < m_y.Length; i++)
                {
                    if (best < 0 || m_y[i] < m_y[best])
                    {
                        best = i;
                    }
                }
                return best;
            }
        }

        /// <summary>
        /// Both X limits are inclusive and every point is scanned, so the order of the array does
        /// not matter; -1 means no point lies in range.
        /// </summary>
        public int IndexOfMaximumY(double startX, double endX)
        {
            int best = -1;
            for (int i = 0; i < m_x.Length; i++)
            {
                if (m_x[i] >= startX && m_x[i] <= endX && (best < 0 || m_y[i] > m_y[best]))
                {
                    best = i;
                }
            }
            return best;
        }

        public int IndexOfMaximumY(int startIndex, int endIndex)
        {
            int best = -1;
            // Indices are clamped to the array, so out-of-range limits are accepted, and an empty
            // or reversed range gives -1.
            for (int i = Math.Max(0, startIndex); i <= Math.Min(endIndex, m_y.Length - 1); i++)
            {
                if (best < 0 || m_y[i] > m_y[best])
                {
                    best = i;
                }
            }
            return best;
        }

        public IUnitsAndPrecision XUnitsAndPrecision
        {
            // The X precision is the store's own, while YUnitsAndPrecision takes the library's
            // precision for the Y kind.
            get { return new UnitsAndPrecision(m_dataUnits.XValueType, m_dataUnits.XUnit, PrecisionType, PrecisionDigits); }
        }

        public IUnitsAndPrecision YUnitsAndPrecision
        {
            get { return new DvTypeAndUnits(m_dataUnits.YValueType, m_dataUnits.YUnit); }
        }

        public double GetAccumulationTime(int index)
        {
            // Unknown times and out-of-range indices give 0 rather than throwing.
            return m_accumulationTimes != null && index >= 0 && index < m_accumulationTimes.Length ? m_accumulationTimes[index] : 0.0;
        }

        public object Clone()
        {
            return new FXArrayStore(this);
        }

        /// <summary>Converts the X values from one unit to another with the converter.</summary>
        internal void ConvertX(IUnitsConverter converter, DataUnit newUnit)
        {
            // Nothing happens without a converter, for DataUnit.None, or when X already has the
            // target unit.
            if (converter == null || newUnit == DataUnit.None || newUnit == m_dataUnits.XUnit)
            {
                return;
            }
            DataUnit oldUnit = m_dataUnits.XUnit;
            // The X values are converted through the store's own array, and the measured range is
            // converted only when one is set.
            converter.Convert(oldUnit, newUnit, m_x);
            if (!double.IsNaN(m_measuredMin))
            {
                m_measuredMin = converter.Convert(oldUnit, newUnit, m_measuredMin);
                m_measuredMax = converter.Convert(oldUnit, newUnit, m_measuredMax);
            }
            m_dataUnits.XUnit = newUnit;
            m_limits = null;
        }

        /// <summary>Adds an offset to every X value (delay time changes).</summary>
        internal void ShiftX(double offset)
        {
            // Adding the same offset to every X keeps them in order, so no re-sort is needed, and
            // a measured range, if set, moves by the same amount.
            for (int i = 0; i < m_x.Length; i++)
            {
                m_x[i] += offset;
            }
            if (!double.IsNaN(m_measuredMin))
            {
                m_measuredMin += offset;
                m_measuredMax += offset;
            }
            m_limits = null;
        }
    }
}
