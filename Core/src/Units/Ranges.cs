/*
 * Models a numeric range of one kind of value in three forms (lower and upper end, center with an
 * absolute width, and center with a width in parts per million of the center) and a list of such
 * ranges. RangeBase supplies text, equality, center and width arithmetic and emptiness for all
 * three forms. It reaches each form's storage only through Min, Max and SetMinMax, so each form
 * decides how a pair of ends is stored. Each range carries its own kind, unit and precision.
 * RangeCollection keeps a separate set that it stamps onto clones of its ranges when building
 * text, so the stored ranges are left untouched. An empty range is marked by NaN, not by null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A range of values (of a time, an m/z, ...) with its kind, unit and display precision.
    /// </summary>
    public interface IRange : IUnitsAndPrecision, ICloneable
    {
        /// <summary>A copy of the range.</summary>
        new IRange Clone();

        /// <summary>Lower end.</summary>
        double Start { get; }

        /// <summary>Upper end.</summary>
        double End { get; }

        double Min { get; set; }

        double Max { get; set; }

        double Center { get; set; }

        double Width { get; set; }

        /// <summary>True when the range holds no value (not set).</summary>
        bool IsEmpty();

        /// <summary>Makes the range empty (no value).</summary>
        void SetEmpty();

        /// <summary>True when the value lies within the range (ends included).</summary>
        bool IsValueWithinRange(double value);

        /// <summary>The range as text ("a-b", or "a" for a single value).</summary>
        string ValueString(bool includeUnits, out int digits);

        /// <summary>The range as text with more detail (a center and width range names both).</summary>
        string ExtendedValueString(bool includeUnits, out int digits);

        /// <summary>
        /// RangeBase implements this so the exact runtime type must match, so a MinMaxRange never
        /// equals a CenterWidthRange with the same ends.
        /// </summary>
        bool Equals(IRange other);
    }

    /// <summary>Base of the ranges: kind, unit and precision, and the text forms.</summary>
    [Serializable]
    public abstract class RangeBase : IRange
    {
        /// <summary>
        /// Owned by each range: the copy constructor builds a new UnitsAndPrecision from the
        /// source's, so changing a clone's unit leaves the original alone.
        /// </summary>
        private UnitsAndPrecision m_units = new UnitsAndPrecision();

        protected RangeBase()
        {
        }

        /// <summary>
        /// Copies only the unit settings; each subclass copy constructor copies its own ends.
        /// </summary>
        protected RangeBase(RangeBase source)
        {
            m_units = new UnitsAndPrecision(source.m_units);
        }

        public abstract double Min { get; set; }

        public abstract double Max { get; set; }

        /// <summary>
        /// Start and End are read-only aliases of Min and Max.
        /// </summary>
        public double Start
        {
            get { return Min; }
        }

        public double End
        {
            get { return Max; }
        }

        public virtual double Center
        {
            get { return (Min + Max) / 2.0; }
            set
            {
                // Keeps the width and shifts both ends: Min 2, Max 6 and Center set to 10 give a
                // half width of 2, so 8 to 12.
                double half = Width / 2.0;
                SetMinMax(value - half, value + half);
            }
        }

        public virtual double Width
        {
            get { return Max - Min; }
            set
            {
                // Keeps the center and spreads both ends by half the new width: center 4 and Width
                // 10 give -1 to 9. A negative value hands SetMinMax the ends swapped, which
                // MinMaxRange reorders.
                double center = Center;
                SetMinMax(center - value / 2.0, center + value / 2.0);
            }
        }

        /// <summary>
        /// Empty means either end is NaN; the center forms override this to test only the center.
        /// </summary>
        public virtual bool IsEmpty()
        {
            return double.IsNaN(Min) || double.IsNaN(Max);
        }

        /// <summary>
        /// The one route by which the shared code writes ends; each form turns the pair into its
        /// own storage.
        /// </summary>
        protected abstract void SetMinMax(double min, double max);

        public void SetEmpty()
        {
            // NaN ends make IsEmpty true in every form, since a center computed from NaN ends is
            // NaN too.
            SetMinMax(double.NaN, double.NaN);
        }

        public bool IsValueWithinRange(double value)
        {
            // An empty range contains nothing, and a NaN value fails both comparisons, so it is
            // never within.
            return !IsEmpty() && value >= Min && value <= Max;
        }

        #region IUnitsAndPrecision
        public DataValueType DataValueType
        {
            get { return m_units.DataValueType; }
            set { m_units.DataValueType = value; }
        }

        public DataUnit DataUnit
        {
            get { return m_units.DataUnit; }
            set { m_units.DataUnit = value; }
        }

        public DisplayPrecisionType PrecisionType
        {
            get { return m_units.PrecisionType; }
            set { m_units.PrecisionType = value; }
        }

        public int PrecisionDigits
        {
            get { return m_units.PrecisionDigits; }
            set { m_units.PrecisionDigits = value; }
        }

        public void CopyFrom(IUnitsAndPrecision source)
        {
            m_units.CopyFrom(source);
        }
        #endregion

        /// <summary>Formats one end of the range with the range's precision.</summary>
        protected string Format(double value)
        {
            return m_units.Format(value);
        }

        protected string UnitSuffix(bool includeUnits)
        {
            // No suffix when units are off or the unit is None or Dimensionless; otherwise a space
            // and the unit's abbreviation.
            if (!includeUnits || DataUnit == DataUnit.None || DataUnit == DataUnit.Dimensionless)
            {
                return string.Empty;
            }
            return " " + BaseUtilities.GetUnitAbbreviation(DataUnit);
        }

        public virtual string ValueString(bool includeUnits, out int digits)
        {
            // digits is set even for an empty range, which then returns the empty string.
            digits = PrecisionDigits;
            if (IsEmpty())
            {
                return string.Empty;
            }
            // Equal ends print as one value; otherwise both ends are printed, each at the range's
            // precision, joined by a hyphen.
            string text = Min == Max ? Format(Min) : Format(Min) + "-" + Format(Max);
            return text + UnitSuffix(includeUnits);
        }


        public virtual string ExtendedValueString(bool includeUnits, out int digits)
        {
            // The min/max form has no more detail to give; the center forms override this.
            return ValueString(includeUnits, out digits);
        }


        public override string ToString()
        {
            int digits;
            // Text without units; the digits result is dropped.
            return ValueString(false, out digits);
        }

        public IRange Clone()
        {
            // Both Clone routes go through MakeClone, so each subclass makes its copy in one
            // place.
            return MakeClone();
        }

        object ICloneable.Clone()
        {
            return MakeClone();
        }

        /// <summary>Creates the copy <see cref="Clone"/> returns.</summary>
        protected abstract IRange MakeClone();

        /// <summary>
        /// Two empty ranges are equal whatever their ends or units, and an empty range never equals
        /// a set one. Set ranges compare both ends exactly and the unit, but not the kind or the
        /// precision.
        /// </summary>
        public virtual bool Equals(IRange other)
        {
            if (other == null || other.GetType() != GetType())
            {
                return false;
            }
            if (IsEmpty() || other.IsEmpty())
            {
                return IsEmpty() == other.IsEmpty();
            }
            return Min == other.Min && Max == other.Max && DataUnit == other.DataUnit;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IRange);
        }

        public override int GetHashCode()
        {
            // Built from the ends only, so ranges that differ only by unit share a hash, which
            // Equals allows.
            return Min.GetHashCode() ^ Max.GetHashCode();
        }
    }

    /// <summary>A range given by its lower and upper end.</summary>
    [Serializable]
    public class MinMaxRange : RangeBase, IMinMaxRange
    {
        /// <summary>
        /// The Min and Max setters store values as given; only SetMinMax orders them.
        /// </summary>
        private double m_min;
        private double m_max;

        /// <summary>An empty range.</summary>
        public MinMaxRange()
        {
            m_min = double.NaN;
            m_max = double.NaN;
        }

        /// <summary>The range between two values (given in either order).</summary>
        public MinMaxRange(double min, double max)
        {
            // SetMinMax orders the pair: (5, 2) gives Min 2 and Max 5.
            SetMinMax(min, max);
        }

        /// <summary>
        /// Takes the ends of any form, so a center and width range becomes its computed ends, and
        /// copies the unit settings through CopyFrom.
        /// </summary>
        public MinMaxRange(IRange source)
        {
            m_min = source.Min;
            m_max = source.Max;
            CopyFrom(source);
        }

        public MinMaxRange(MinMaxRange source)
            : base(source)
        {
            m_min = source.m_min;
            m_max = source.m_max;
        }

        public override double Min
        {
            get { return m_min; }
            set { m_min = value; }
        }

        public override double Max
        {
            get { return m_max; }
            set { m_max = value; }
        }

        /// <summary>
        /// Ordering here is what makes the base Center and Width setters safe with a negative
        /// width.
        /// </summary>
        protected override void SetMinMax(double min, double max)
        {
            m_min = Math.Min(min, max);
            m_max = Math.Max(min, max);
        }

        protected override IRange MakeClone()
        {
            return new MinMaxRange(this);
        }
    }

    /// <summary>A range given by its center and its full width.</summary>
    [Serializable]
    public class CenterWidthRange : RangeBase, ICenterWidthRange
    {
        /// <summary>
        /// Full width, never negative: every constructor and setter takes the absolute value.
        /// </summary>
        private double m_center;
        private double m_width;

        /// <summary>An empty range.</summary>
        public CenterWidthRange()
        {
            // Empty is signalled by the NaN center alone; the width starts at zero.
            m_center = double.NaN;
            m_width = 0.0;
        }

        public CenterWidthRange(double center, double width)
        {
            m_center = center;
            m_width = Math.Abs(width);
        }

        public CenterWidthRange(CenterWidthRange source)
            : base(source)
        {
            m_center = source.m_center;
            m_width = source.m_width;
        }

        public override double Min
        {
            get { return m_center - m_width / 2.0; }
            // Moving one end keeps the other: center 10 and width 2 (9 to 11) with Min set to 8
            // give center 9.5 and width 3.
            set { SetMinMax(value, Max); }
        }

        public override double Max
        {
            get { return m_center + m_width / 2.0; }
            set { SetMinMax(Min, value); }
        }

        /// <summary>
        /// Center and Width are stored directly here, so setting one leaves the other untouched,
        /// unlike the base class.
        /// </summary>
        public override double Center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public override double Width
        {
            get { return m_width; }
            set { m_width = Math.Abs(value); }
        }

        public override bool IsEmpty()
        {
            return double.IsNaN(m_center);
        }

        /// <summary>
        /// The order of the two ends does not matter, since the width is absolute.
        /// </summary>
        protected override void SetMinMax(double min, double max)
        {
            m_center = (min + max) / 2.0;
            m_width = Math.Abs(max - min);
        }

        public override string ExtendedValueString(bool includeUnits, out int digits)
        {
            digits = PrecisionDigits;
            if (IsEmpty())
            {
                return string.Empty;
            }
            // A zero width prints the center alone; otherwise the center is followed by its ends
            // in parentheses.
            if (m_width == 0.0)
            {
                return Format(m_center) + UnitSuffix(includeUnits);
            }
            return Format(m_center) + " (" + Format(Min) + "-" + Format(Max) + ")" + UnitSuffix(includeUnits);
        }

        protected override IRange MakeClone()
        {
            return new CenterWidthRange(this);
        }
    }

    /// <summary>A range given by its center and its full width in parts per million of the center.</summary>
    [Serializable]
    public class CenterWidthPpmRange : RangeBase, ICenterWidthPpmRange
    {
        private double m_center;
        /// <summary>
        /// Full width as a share of the center, times a million; never negative.
        /// </summary>
        private double m_widthPpm;

        public CenterWidthPpmRange()
        {
            // The ppm width stays 0 for an empty range.
            m_center = double.NaN;
        }

        public CenterWidthPpmRange(double center, double widthPpm)
        {
            m_center = center;
            m_widthPpm = Math.Abs(widthPpm);
        }

        public CenterWidthPpmRange(CenterWidthPpmRange source)
            : base(source)
        {
            m_center = source.m_center;
            m_widthPpm = source.m_widthPpm;
        }

        /// <summary>Full width in parts per million of the center.</summary>
        public double WidthPpm
        {
            get { return m_widthPpm; }
            set { m_widthPpm = Math.Abs(value); }
        }

        public override double Center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        /// <summary>Full width in the range's own unit.</summary>
        public override double Width
        {
            // The width scales with the center's magnitude: center 500 and 20 ppm give 0.01, so
            // the ends are 499.995 and 500.005.
            get { return Math.Abs(m_center) * m_widthPpm * 1e-6; }
            // A zero center cannot carry a relative width, so the ppm becomes 0; center 500 and
            // Width 0.01 give 20 ppm.
            set { m_widthPpm = m_center == 0.0 ? 0.0 : Math.Abs(value / m_center) * 1e6; }
        }

        public override double Min
        {
            get { return m_center - Width / 2.0; }
            // Max is read before the center moves, so the other end holds; Min is recomputed from
            // Width on every read.
            set { SetMinMax(value, Max); }
        }

        public override double Max
        {
            get { return m_center + Width / 2.0; }
            set { SetMinMax(Min, value); }
        }

        public override bool IsEmpty()
        {
            return double.IsNaN(m_center);
        }

        protected override void SetMinMax(double min, double max)
        {
            m_center = (min + max) / 2.0;
            // A zero center stores 0 ppm and so loses the width: the ends -1 and 1 become a single
            // point at 0.
            m_widthPpm = m_center == 0.0 ? 0.0 : Math.Abs((max - min) / m_center) * 1e6;
        }

        public override string ExtendedValueString(bool includeUnits, out int digits)
        {
            digits = PrecisionDigits;
            if (IsEmpty())
            {
                return string.Empty;
            }
            // The half width is shown as plus or minus, to four significant digits in the current
            // culture: a full width of 20 ppm prints as ± 10 ppm.
            return Format(m_center) + UnitSuffix(includeUnits) + " \u00B1 " +
                   (m_widthPpm / 2.0).ToString("G4", CultureInfo.CurrentCulture) + " ppm";
        }

        protected override IRange MakeClone()
        {
            return new CenterWidthPpmRange(this);
        }
    }

    /// <summary>
    /// A list of ranges sharing one kind, unit and display precision.
    /// </summary>
    [Serializable]
    public class RangeCollection : System.Collections.CollectionBase, IUnitsAndPrecision, ICloneable, IRangeCollection, IConvertibleValueContainer
    {
        /// <summary>
        /// Applied to every range when text is built, on clones only, so the ranges' own settings
        /// are never overwritten.
        /// </summary>
        private UnitsAndPrecision m_units = new UnitsAndPrecision();

        public RangeCollection()
        {
        }

        /// <summary>
        /// The ranges are stored as given, not copied, and the units stay at their defaults.
        /// </summary>
        public RangeCollection(IEnumerable<IRange> ranges)
        {
            foreach (IRange range in ranges)
            {
                Add(range);
            }
        }

        /// <summary>Copy constructor: the copy holds copies of the ranges.</summary>
        public RangeCollection(RangeCollection source)
        {
            foreach (IRange range in source)
            {
                // Null entries stay null and the others are cloned. The units are copied once the
                // ranges are in.
                Add(range == null ? null : range.Clone());
            }
            m_units = new UnitsAndPrecision(source.m_units);
        }

        public IRange this[int index]
        {
            get { return (IRange)List[index]; }
            set { List[index] = value; }
        }

        public int Add(IRange range)
        {
            return List.Add(range);
        }

        public void AddRange(IEnumerable<IRange> ranges)
        {
            foreach (IRange range in ranges)
            {
                Add(range);
            }
        }

        public void Insert(int index, IRange range)
        {
            List.Insert(index, range);
        }

        public void Remove(IRange range)
        {
            List.Remove(range);
        }

        public bool Contains(IRange range)
        {
            return List.Contains(range);
        }

        public int IndexOf(IRange range)
        {
            return List.IndexOf(range);
        }

        public IRange[] ToArray()
        {
            IRange[] ranges = new IRange[Count];
            List.CopyTo(ranges, 0);
            return ranges;
        }

        /// <summary>True when the collection holds no range.</summary>
        public bool IsEmpty()
        {
            // Null and empty entries count too, so a list of empty ranges is not empty.
            return Count == 0;
        }

        /// <summary>Removes every range.</summary>
        public void SetEmpty()
        {
            Clear();
        }

        /// <summary>A copy holding copies of the ranges.</summary>
        public RangeCollection Clone()
        {
            return new RangeCollection(this);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>The range from the lowest start to the highest end of the ranges (empty when there is none).</summary>
        public IRange OverallRange
        {
            get
            {
                // NaN means no usable range has been seen yet; null and empty ranges are skipped.
                // Ranges 1–3 and 2–5 give 1 to 5.
                double min = double.NaN;
                double max = double.NaN;
                foreach (IRange range in this)
                {
                    if (range == null || range.IsEmpty())
                    {
                        continue;
                    }
                    min = double.IsNaN(min) ? range.Start : Math.Min(min, range.Start);
                    max = double.IsNaN(max) ? range.End : Math.Max(max, range.End);
                }
                // With no usable range the result is an empty MinMaxRange. Either way it takes the
                // collection's units, not those of its ranges.
                MinMaxRange overall = double.IsNaN(min) ? new MinMaxRange() : new MinMaxRange(min, max);
                overall.CopyFrom(m_units);
                return overall;
            }
        }

        /// <summary>The collection's kind, unit and precision.</summary>
        public IUnitsAndPrecision UnitsAndPrecision
        {
            // Returns the live settings object, so changes made through it alter the collection.
            get { return m_units; }
        }

        /// <summary>Sets kind, unit and precision.</summary>
        public void InitializeUnitsAndPrecision(DataUnit dataUnit, DataValueType dataValueType, DisplayPrecisionType precisionType, int digits)
        {
            // Replaces the settings object rather than changing it, so an object fetched earlier
            // from UnitsAndPrecision no longer follows the collection.
            m_units = new UnitsAndPrecision(dataValueType, dataUnit, precisionType, digits);
        }

        /// <summary>Sets kind, unit and precision from another.</summary>
        public void InitializeUnitsAndPrecision(IUnitsAndPrecision source)
        {
            m_units = new UnitsAndPrecision(source);
        }

        #region IUnitsAndPrecision
        public DataValueType DataValueType
        {
            get { return m_units.DataValueType; }
            set { m_units.DataValueType = value; }
        }

        public DataUnit DataUnit
        {
            get { return m_units.DataUnit; }
            set { m_units.DataUnit = value; }
        }

        public DisplayPrecisionType PrecisionType
        {
            get { return m_units.PrecisionType; }
            set { m_units.PrecisionType = value; }
        }

        public int PrecisionDigits
        {
            get { return m_units.PrecisionDigits; }
            set { m_units.PrecisionDigits = value; }
        }

        public void CopyFrom(IUnitsAndPrecision source)
        {
            m_units.CopyFrom(source);
        }
        #endregion

        #region IConvertibleValueContainer
        /// <summary>Converts the ranges to the unit the settings give their kind of value; true when it changed.</summary>
        public bool ConvertUnits(IPSetUnits units, IUnitsConverter converter)
        {
            // Without settings there is no wanted unit. Nothing happens without a converter,
            // without a wanted unit, or when the unit already matches. Otherwise the converter
            // gets the old unit, the new unit and the collection, and the collection's unit is
            // switched afterwards.
            DataUnit wanted = units == null ? DataUnit.None : units.GetUnits(DataValueType);
            if (converter == null || wanted == DataUnit.None || wanted == DataUnit)
            {
                return false;
            }
            converter.Convert(DataUnit, wanted, this);
            DataUnit = wanted;
            return true;
        }

        /// <summary>Takes the display precision of the ranges' kind and unit; true when it changed.</summary>
        public bool UpdatePrecision()
        {
            // Always takes the library's precision for the current kind and unit, and reports
            // whether either part differed.
            IPrecisionInfo precision = PrecisionLibrary.GetPrecision(DataValueType, DataUnit);
            bool changed = precision.PrecisionType != PrecisionType || precision.Digits != PrecisionDigits;
            PrecisionType = precision.PrecisionType;
            PrecisionDigits = precision.Digits;
            return changed;
        }
        #endregion

        /// <summary>The ranges as text, separated by commas.</summary>
        /// <param name="digits">Decimals to show; 0 or less: the collection's own precision.</param>
        public string ValueString(int digits)
        {
            return ValueString(digits, false);
        }

        /// <summary>The ranges as text, separated by commas, optionally with the unit.</summary>
        /// <param name="digits">Decimals to show; 0 or less: the collection's own precision.</param>
        public string ValueString(int digits, bool includeUnits)
        {
            return BuildString(digits, includeUnits, false);
        }

        public string ExtendedValueString(int digits)
        {
            return ExtendedValueString(digits, false);
        }

        public string ExtendedValueString(int digits, bool includeUnits)
        {
            return BuildString(digits, includeUnits, true);
        }

        public string ValueString(bool includeUnits, out int digits)
        {
            digits = PrecisionDigits;
            // Passing 0 keeps the collection's own precision, which digits reports.
            return BuildString(0, includeUnits, false);
        }

        public string ExtendedValueString(bool includeUnits, out int digits)
        {
            digits = PrecisionDigits;
            return BuildString(0, includeUnits, true);
        }

        private string BuildString(int digits, bool includeUnits, bool extended)
        {
            // Joins every usable range as text, applying the collection's units and optional fixed
            // decimals, and writes the unit once at the end.
            StringBuilder sb = new StringBuilder();
            foreach (IRange range in this)
            {
                if (range == null || range.IsEmpty())
                {
                    continue;
                }
                // The clone carries the collection's units, so the stored range keeps its own.
                IRange shown = range.Clone();
                shown.CopyFrom(m_units);
                // A positive digits forces that many decimal places; 0 or less keeps the
                // collection's precision.
                if (digits > 0)
                {
                    shown.PrecisionType = DisplayPrecisionType.DecimalPlaces;
                    shown.PrecisionDigits = digits;
                }
                if (sb.Length > 0)
                {
                    // The separator goes before every part but the first, and skipped ranges add
                    // none: 1–3, an empty range and 5 give two parts with one separator.
                    sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator).Append(' ');
                }
                int d;
                // Units are off for each part, so the unit is not repeated.
                sb.Append(extended ? shown.ExtendedValueString(false, out d) : shown.ValueString(false, out d));
            }
            // No unit is added to an empty result, nor for None or Dimensionless.
            if (includeUnits && sb.Length > 0 && DataUnit != DataUnit.None && DataUnit != DataUnit.Dimensionless)
            {
                sb.Append(' ').Append(BaseUtilities.GetUnitAbbreviation(DataUnit));
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return ValueString(0, false);
        }

        /// <summary>True when both hold equal ranges in the same order.</summary>
        public bool Equals(RangeCollection other)
        {
            // Compares by position using each range's Equals; a null entry matches only null.
            if (other == null || other.Count != Count)
            {
                return false;
            }
            for (int i = 0; i < Count; i++)
            {
                if (this[i] == null ? other[i] != null : !this[i].Equals(other[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
