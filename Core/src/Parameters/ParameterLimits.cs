/*
 * Holds lower and upper bounds for number parameters and uses them to check values, clamp them and
 * describe them as text. The double and whole-number limit types keep the same four fields and the
 * same rule. A lower bound applies whenever its type is not None. An upper bound applies only when
 * its type is not None and, if a lower bound also applies, it lies strictly above the minimum.
 * Both types build their text through the shared LimitText helper, so they word limits the same
 * way. The range-collection limit pairs two double limits, one checked against each range's Start
 * and one against its End.
 */
using System;
using System.Globalization;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Lower and upper limits of a number parameter, each with the way it bounds the value. An
    /// upper limit that is not above the lower limit does not bound the value (e.g. 0 and 0 with
    /// an inclusive lower limit allow any value of 0 or more).
    /// </summary>
    [Serializable]
    public class DoubleParameterLimit
    {
        private double m_minimum;
        /// <summary>
        /// Takes part in checks only while HasMaximum is true, so a value at or below m_minimum is
        /// ignored whenever a lower bound applies.
        /// </summary>
        private double m_maximum;
        private LimitType m_minimumType;
        private LimitType m_maximumType;

        /// <summary>No limits.</summary>
        public DoubleParameterLimit()
            : this(0.0, 0.0, LimitType.None, LimitType.None)
        {
        }

        /// <summary>Inclusive limits on both sides.</summary>
        public DoubleParameterLimit(double minimum, double maximum)
            : this(minimum, maximum, LimitType.Inclusive, LimitType.Inclusive)
        {
        }

        /// <summary>
        /// Every other constructor chains here. Values are stored as given with no order check; a
        /// maximum that is not above the minimum simply turns the upper bound off through
        /// HasMaximum.
        /// </summary>
        public DoubleParameterLimit(double minimum, double maximum, LimitType minimumType, LimitType maximumType)
        {
            m_minimum = minimum;
            m_maximum = maximum;
            m_minimumType = minimumType;
            m_maximumType = maximumType;
        }

        /// <summary>
        /// Copies all four fields, so later edits to either object do not affect the other. A null
        /// source throws NullReferenceException.
        /// </summary>
        public DoubleParameterLimit(DoubleParameterLimit source)
            : this(source.m_minimum, source.m_maximum, source.m_minimumType, source.m_maximumType)
        {
        }

        public double Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        public double Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }

        public LimitType MinimumLimitType
        {
            get { return m_minimumType; }
            set { m_minimumType = value; }
        }

        public LimitType MaximumLimitType
        {
            get { return m_maximumType; }
            set { m_maximumType = value; }
        }

        /// <summary>True when the lower limit bounds the value.</summary>
        public bool HasMinimum
        {
            get { return m_minimumType != LimitType.None; }
        }

        /// <summary>True when the upper limit bounds the value.</summary>
        public bool HasMaximum
        {
            // Example: with 0 and 0 and an inclusive lower bound, 0 > 0 is false, so only the
            // lower bound applies. With the lower type None, the maximum applies whatever the
            // minimum holds, so None/Inclusive with 0 and 0 allows any value of 0 or less.
            get { return m_maximumType != LimitType.None && (!HasMinimum || m_maximum > m_minimum); }
        }

        /// <summary>True when the value lies within the limits.</summary>
        public bool IsWithin(double value)
        {
            // NaN makes every comparison false, so without this check it would pass both bounds.
            // Returning here means NaN is never within, even when there are no limits.
            if (double.IsNaN(value))
            {
                return false;
            }
            if (HasMinimum)
            {
                // Exclusive rejects a value equal to the minimum, while Inclusive and any other
                // non-None type accept it. With minimum 0, Exclusive rejects 0 and Inclusive
                // accepts it.
                if (m_minimumType == LimitType.Exclusive ? value <= m_minimum : value < m_minimum)
                {
                    return false;
                }
            }
            if (HasMaximum)
            {
                // Mirrors the lower check. With maximum 1, Exclusive rejects 1 and Inclusive
                // accepts it.
                if (m_maximumType == LimitType.Exclusive ? value >= m_maximum : value > m_maximum)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The value moved to the nearest limit when it lies outside.</summary>
        public double Clamp(double value)
        {
            // The minimum is tested first. When both bounds apply, HasMaximum guarantees the
            // maximum is above the minimum, so the two branches cannot disagree. NaN fails both
            // comparisons and comes back unchanged.
            if (HasMinimum && value < m_minimum)
            {
                return m_minimum;
            }
            if (HasMaximum && value > m_maximum)
            {
                return m_maximum;
            }
            return value;
        }

        /// <summary>Text such as "&gt;= 0", "0 - 100" or "&gt; 0 and &lt;= 1".</summary>
        public override string ToString()
        {
            // Formats with "G" in the current culture, so the text follows the user's number
            // format (for example a comma decimal separator). It is meant for display, not for
            // parsing back.
            return LimitText(HasMinimum, m_minimum.ToString("G", CultureInfo.CurrentCulture), m_minimumType,
                             HasMaximum, m_maximum.ToString("G", CultureInfo.CurrentCulture), m_maximumType);
        }

        /// <summary>
        /// Called by both limit types, with min and max already formatted. Two inclusive bounds
        /// give "0 - 100". If either bound is exclusive, both get operators, as in "&gt; 0 and
        /// &lt;= 1". A single bound gives "&gt;= 0" or "&lt; 5", and no bounds give an empty
        /// string.
        /// </summary>
        internal static string LimitText(bool hasMin, string min, LimitType minType, bool hasMax, string max, LimitType maxType)
        {
            if (hasMin && hasMax)
            {
                // Any type other than Exclusive counts as inclusive here, which matches the
                // comparisons in IsWithin.
                if (minType != LimitType.Exclusive && maxType != LimitType.Exclusive)
                {
                    return min + " - " + max;
                }
                return (minType == LimitType.Exclusive ? "> " : ">= ") + min + " and " +
                       (maxType == LimitType.Exclusive ? "< " : "<= ") + max;
            }
            if (hasMin)
            {
                return (minType == LimitType.Exclusive ? "> " : ">= ") + min;
            }
            if (hasMax)
            {
                return (maxType == LimitType.Exclusive ? "< " : "<= ") + max;
            }
            return string.Empty;
        }
    }

    /// <summary>Lower and upper limits of a whole-number parameter (see <see cref="DoubleParameterLimit"/>).</summary>
    [Serializable]
    public class LongParameterLimit
    {
        /// <summary>
        /// Same fields and the same HasMinimum/HasMaximum rule as the double limit, but with long
        /// values.
        /// </summary>
        private long m_minimum;
        private long m_maximum;
        private LimitType m_minimumType;
        private LimitType m_maximumType;

        public LongParameterLimit()
            : this(0, 0, LimitType.None, LimitType.None)
        {
        }

        public LongParameterLimit(long minimum, long maximum)
            : this(minimum, maximum, LimitType.Inclusive, LimitType.Inclusive)
        {
        }

        public LongParameterLimit(long minimum, long maximum, LimitType minimumType, LimitType maximumType)
        {
            m_minimum = minimum;
            m_maximum = maximum;
            m_minimumType = minimumType;
            m_maximumType = maximumType;
        }

        public LongParameterLimit(LongParameterLimit source)
            : this(source.m_minimum, source.m_maximum, source.m_minimumType, source.m_maximumType)
        {
        }

        public long Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; }
        }

        public long Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; }
        }

        public LimitType MinimumLimitType
        {
            get { return m_minimumType; }
            set { m_minimumType = value; }
        }

        public LimitType MaximumLimitType
        {
            get { return m_maximumType; }
            set { m_maximumType = value; }
        }

        public bool HasMinimum
        {
            get { return m_minimumType != LimitType.None; }
        }

        public bool HasMaximum
        {
            get { return m_maximumType != LimitType.None && (!HasMinimum || m_maximum > m_minimum); }
        }

        /// <summary>
        /// Long has no NaN, so no NaN guard is needed; otherwise the bounds are tested exactly as
        /// in the double version.
        /// </summary>
        public bool IsWithin(long value)
        {
            if (HasMinimum)
            {
                if (m_minimumType == LimitType.Exclusive ? value <= m_minimum : value < m_minimum)
                {
                    return false;
                }
            }
            if (HasMaximum)
            {
                if (m_maximumType == LimitType.Exclusive ? value >= m_maximum : value > m_maximum)
                {
                    return false;
                }
            }
            return true;
        }

        public long Clamp(long value)
        {
            if (HasMinimum && value < m_minimum)
            {
                return m_minimum;
            }
            if (HasMaximum && value > m_maximum)
            {
                return m_maximum;
            }
            return value;
        }

        public override string ToString()
        {
            // Uses the culture's default integer format and then reuses the double type's wording,
            // so both kinds of limit read alike.
            return DoubleParameterLimit.LimitText(HasMinimum, m_minimum.ToString(CultureInfo.CurrentCulture), m_minimumType,
                                                  HasMaximum, m_maximum.ToString(CultureInfo.CurrentCulture), m_maximumType);
        }
    }

    /// <summary>Limits of the start and of the end of each range of a range collection.</summary>
    [Serializable]
    public class RangeCollectionParameterLimit
    {
        private DoubleParameterLimit m_lowerLimit;
        private DoubleParameterLimit m_upperLimit;

        public RangeCollectionParameterLimit()
            : this(new DoubleParameterLimit(), new DoubleParameterLimit())
        {
        }

        public RangeCollectionParameterLimit(DoubleParameterLimit lowerLimit, DoubleParameterLimit upperLimit)
        {
            // A null argument becomes an unbounded limit, so LowerLimit and UpperLimit are never
            // null. Objects that are passed in are kept as they are, not copied.
            m_lowerLimit = lowerLimit ?? new DoubleParameterLimit();
            m_upperLimit = upperLimit ?? new DoubleParameterLimit();
        }

        /// <summary>
        /// Copies both inner limits deeply, so changing the copy's LowerLimit or UpperLimit leaves
        /// source untouched.
        /// </summary>
        public RangeCollectionParameterLimit(RangeCollectionParameterLimit source)
            : this(new DoubleParameterLimit(source.m_lowerLimit), new DoubleParameterLimit(source.m_upperLimit))
        {
        }

        /// <summary>Limits of each range's start.</summary>
        public DoubleParameterLimit LowerLimit
        {
            get { return m_lowerLimit; }
        }

        /// <summary>Limits of each range's end.</summary>
        public DoubleParameterLimit UpperLimit
        {
            get { return m_upperLimit; }
        }

        /// <summary>True when the range's start and end lie within their limits.</summary>
        public bool IsWithin(IRange range)
        {
            // Only Start and End are tested, each against its own limit. A null range throws
            // NullReferenceException.
            return m_lowerLimit.IsWithin(range.Start) && m_upperLimit.IsWithin(range.End);
        }

        public override string ToString()
        {
            string lower = m_lowerLimit.ToString();
            string upper = m_upperLimit.ToString();
            // When both sides produce the same text it is shown once, for example ">= 0" rather
            // than ">= 0; >= 0".
            if (lower == upper)
            {
                return lower;
            }
            return lower + "; " + upper;
        }
    }
}
