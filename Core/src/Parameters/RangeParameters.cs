/*
 * Holds range parameters with their limits and turns ranges into XML elements and back. RangeXml
 * writes each range as a Range element: the type attribute decides which attributes carry its
 * numbers, and unit and precision attributes follow. Reading uses the same names in reverse.
 * RangeParameter keeps one IRange with a RangeParameterLimit. RangeCollectionParameter keeps a
 * RangeCollection whose ranges are checked one by one against a RangeCollectionParameterLimit.
 * Both override ValueParameter hooks for cloning, comparing, copying limits, validation and XML,
 * and they store copies of limit objects passed through SetLimits.
 */
using System;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Reads and writes ranges as XML elements.</summary>
    internal static class RangeXml
    {
        /// <summary>
        /// The type tests run in this order and the first match decides the tag, so reordering them
        /// can change how a range is saved. Any range that matches none of them is saved as min and
        /// max. XmlConvert writes numbers in a culture-independent form, so files read back the
        /// same under any locale.
        /// </summary>
        internal static void Write(XmlWriter writer, IRange range)
        {
            writer.WriteStartElement("Range");
            if (range is CenterWidthPpmRange)
            {
                writer.WriteAttributeString("type", "CenterWidthPpm");
                writer.WriteAttributeString("center", XmlConvert.ToString(range.Center));
                writer.WriteAttributeString("widthPpm", XmlConvert.ToString(((CenterWidthPpmRange)range).WidthPpm));
            }
            else if (range is AsymmetricRange)
            {
                writer.WriteAttributeString("type", "Asymmetric");
                writer.WriteAttributeString("center", XmlConvert.ToString(range.Center));
                writer.WriteAttributeString("low", XmlConvert.ToString(((AsymmetricRange)range).LowSpan));
                writer.WriteAttributeString("high", XmlConvert.ToString(((AsymmetricRange)range).HighSpan));
            }
            else if (range is CenterWidthRange)
            {
                writer.WriteAttributeString("type", "CenterWidth");
                writer.WriteAttributeString("center", XmlConvert.ToString(range.Center));
                writer.WriteAttributeString("width", XmlConvert.ToString(range.Width));
            }
            else
            {
                writer.WriteAttributeString("type", "MinMax");
                writer.WriteAttributeString("min", XmlConvert.ToString(range.Min));
                writer.WriteAttributeString("max", XmlConvert.ToString(range.Max));
            }
            // Written for every range type, before WriteEndElement, so the attributes land on the
            // same Range element.
            WriteUnits(writer, range);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects the reader on a Range element. After the attributes are read, Skip moves past
        /// the element and any content, leaving the reader on the next node. A missing or unknown
        /// type is read as MinMax.
        /// </summary>
        internal static IRange Read(XmlReader reader)
        {
            IRange range;
            switch (reader.GetAttribute("type"))
            {
                case "CenterWidthPpm":
                    range = new CenterWidthPpmRange(Number(reader, "center"), Number(reader, "widthPpm"));
                    break;
                case "Asymmetric":
                    range = new AsymmetricRange(Number(reader, "center"), Number(reader, "low"), Number(reader, "high"));
                    break;
                case "CenterWidth":
                    range = new CenterWidthRange(Number(reader, "center"), Number(reader, "width"));
                    break;
                default:
                    // A missing min or max arrives as NaN from Number, and in that case the
                    // parameterless MinMaxRange is built instead of one with NaN ends.
                    double min = Number(reader, "min");
                    double max = Number(reader, "max");
                    range = double.IsNaN(min) || double.IsNaN(max) ? new MinMaxRange() : new MinMaxRange(min, max);
                    break;
            }
            ReadUnits(reader, range);
            reader.Skip();
            return range;
        }

        /// <summary>
        /// Enums are stored by name through ToString and digits through XmlConvert. ReadUnits
        /// parses these same forms.
        /// </summary>
        internal static void WriteUnits(XmlWriter writer, IUnitsAndPrecision units)
        {
            writer.WriteAttributeString("valueType", units.DataValueType.ToString());
            writer.WriteAttributeString("unit", units.DataUnit.ToString());
            writer.WriteAttributeString("precisionType", units.PrecisionType.ToString());
            writer.WriteAttributeString("digits", XmlConvert.ToString(units.PrecisionDigits));
        }

        /// <summary>
        /// Every attribute is optional: a missing or unparsable enum name leaves the current
        /// setting unchanged. This Enum.TryParse overload is case-sensitive and also accepts
        /// numeric text. Digits that are present but not an integer make XmlConvert.ToInt32 throw
        /// FormatException.
        /// </summary>
        internal static void ReadUnits(XmlReader reader, IUnitsAndPrecision units)
        {
            DataValueType dvType;
            if (Enum.TryParse(reader.GetAttribute("valueType") ?? string.Empty, out dvType))
            {
                units.DataValueType = dvType;
            }
            DataUnit unit;
            if (Enum.TryParse(reader.GetAttribute("unit") ?? string.Empty, out unit))
            {
                units.DataUnit = unit;
            }
            DisplayPrecisionType precisionType;
            if (Enum.TryParse(reader.GetAttribute("precisionType") ?? string.Empty, out precisionType))
            {
                units.PrecisionType = precisionType;
            }
            string digits = reader.GetAttribute("digits");
            if (!string.IsNullOrEmpty(digits))
            {
                units.PrecisionDigits = XmlConvert.ToInt32(digits);
            }
        }

        private static double Number(XmlReader reader, string name)
        {
            string text = reader.GetAttribute(name);
            return string.IsNullOrEmpty(text) ? double.NaN : XmlConvert.ToDouble(text);
        }
    }

    /// <summary>Limits of the start (<see cref="First"/>) and of the end (<see cref="Second"/>) of a range.</summary>
    [Serializable]
    public class RangeParameterLimit
    {
        private DoubleParameterLimit m_first;
        private DoubleParameterLimit m_second;

        public RangeParameterLimit()
            : this(new DoubleParameterLimit(), new DoubleParameterLimit())
        {
        }

        /// <summary>The same limits for both ends.</summary>
        public RangeParameterLimit(DoubleParameterLimit limits)
            : this(limits, new DoubleParameterLimit(limits))
        {
        }

        /// <summary>
        /// A null argument becomes an unbounded limit. Objects passed in are kept by reference, so
        /// editing them later changes this limit too.
        /// </summary>
        public RangeParameterLimit(DoubleParameterLimit first, DoubleParameterLimit second)
        {
            m_first = first ?? new DoubleParameterLimit();
            m_second = second ?? new DoubleParameterLimit();
        }

        /// <summary>
        /// Copies both sides deeply, so the copy and source can be edited separately.
        /// </summary>
        public RangeParameterLimit(RangeParameterLimit source)
            : this(new DoubleParameterLimit(source.m_first), new DoubleParameterLimit(source.m_second))
        {
        }

        /// <summary>Limits of the range's start.</summary>
        public DoubleParameterLimit First
        {
            get { return m_first; }
        }

        /// <summary>Limits of the range's end.</summary>
        public DoubleParameterLimit Second
        {
            get { return m_second; }
        }

        /// <summary>
        /// Start is tested against First and End against Second. Nothing here checks that Start
        /// comes before End.
        /// </summary>
        public bool IsWithin(IRange range)
        {
            return m_first.IsWithin(range.Start) && m_second.IsWithin(range.End);
        }

        public override string ToString()
        {
            string first = m_first.ToString();
            string second = m_second.ToString();
            // As with the collection limit, identical text for both ends is shown only once.
            return first == second ? first : first + "; " + second;
        }
    }

    /// <summary>A parameter holding one range.</summary>
    [Serializable]
    public class RangeParameter : ValueParameter<IRange>, IRangeParameter
    {
        /// <summary>
        /// Starts unbounded. It is replaced by SetLimits, the copy constructor or CopyExtras, each
        /// of which stores a new object.
        /// </summary>
        private RangeParameterLimit m_limits = new RangeParameterLimit();

        public RangeParameter()
            : base(new MinMaxRange(), new MinMaxRange())
        {
        }

        /// <summary>
        /// The limits stay unbounded until SetLimits is called.
        /// </summary>
        public RangeParameter(IRange value, IRange defaultValue)
            : base(value, defaultValue)
        {
        }

        public RangeParameter(RangeParameter source)
            : base(source)
        {
            // The base constructor copies the values; the limits are copied here so the two
            // parameters never share them.
            m_limits = new RangeParameterLimit(source.m_limits);
        }

        protected override IParameter MakeClone()
        {
            return new RangeParameter(this);
        }

        /// <summary>Limits the ends of the range must lie within.</summary>
        public RangeParameterLimit Limits
        {
            get { return m_limits; }
        }

        /// <summary>The same limits for both ends.</summary>
        public void SetLimits(DoubleParameterLimit limits)
        {
            // Null resets to no limits. Otherwise First refers to the caller's object and Second
            // to a copy of it, so later edits to that object change only First.
            m_limits = limits == null ? new RangeParameterLimit() : new RangeParameterLimit(limits);
        }

        public void SetLimits(RangeParameterLimit limits)
        {
            // Stores a deep copy, so the caller's limit object stays independent of this
            // parameter.
            m_limits = limits == null ? new RangeParameterLimit() : new RangeParameterLimit(limits);
        }

        /// <summary>
        /// A null value, or one whose IsEmpty() is true, skips the limit check and goes straight to
        /// the base rules. A failure sets IsValid and ValidationMessage and returns without running
        /// base.Validate.
        /// </summary>
        public override bool Validate()
        {
            if (m_value != null && !m_value.IsEmpty() && !m_limits.IsWithin(m_value))
            {
                IsValid = false;
                ValidationMessage = ParameterMessages.ValueMustBe(DisplayName, LimitString(true));
                return false;
            }
            return base.Validate();
        }

        public override string LimitString(bool includeUnits)
        {
            // The text comes from RangeParameterLimit.ToString, for example ">= 0" when both ends
            // share that bound.
            return m_limits.ToString();
        }

        public override string ValueString
        {
            get
            {
                int digits;
                // The digit count that the range reports is not needed here, so it is dropped.
                return m_value == null ? string.Empty : m_value.ValueString(false, out digits);
            }
        }

        public override string ExtendedValueString
        {
            get
            {
                int digits;
                return m_value == null ? string.Empty : m_value.ExtendedValueString(true, out digits);
            }
        }

        protected override void CopyExtras(ValueParameter<IRange> source)
        {
            // The cast throws InvalidCastException when source is a ValueParameter<IRange> of
            // another type.
            m_limits = new RangeParameterLimit(((RangeParameter)source).m_limits);
        }

        protected override IRange CopyValue(IRange value)
        {
            // Stores a clone, so the parameter does not hold the same IRange object as the caller.
            return value == null ? null : value.Clone();
        }

        protected override bool ValuesEqual(IRange a, IRange b)
        {
            // Two nulls are equal and a null never equals a non-null; otherwise IRange.Equals
            // decides.
            return a == null ? b == null : a.Equals(b);
        }

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            // A null range writes no element. On reading, range starts as null and is set only by
            // the callback for a Range element.
            IRange range = isDefault ? m_defaultValue : m_value;
            if (range != null)
            {
                RangeXml.Write(writer, range);
            }
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            IRange range = null;
            // The default is stored in the field directly, while the current value goes through
            // the Value property.
            StringCollectionParameter.ReadChildren(reader, "Range", delegate(XmlReader r) { range = RangeXml.Read(r); });
            if (isDefault)
            {
                m_defaultValue = range;
            }
            else
            {
                Value = range;
            }
        }
    }

    /// <summary>A parameter holding a list of ranges; each range's ends are checked against limits.</summary>
    [Serializable]
    public class RangeCollectionParameter : ValueParameter<RangeCollection>, IRangeCollectionParameter
    {
        /// <summary>
        /// Starts unbounded and, as with RangeParameter, is only ever replaced by a copied object.
        /// </summary>
        private RangeCollectionParameterLimit m_limits = new RangeCollectionParameterLimit();

        public RangeCollectionParameter()
            : base(new RangeCollection(), new RangeCollection())
        {
        }

        public RangeCollectionParameter(RangeCollection value, RangeCollection defaultValue)
            : base(value, defaultValue)
        {
        }

        public RangeCollectionParameter(RangeCollectionParameter source)
            : base(source)
        {
            // The base constructor copies the collections; the limits are copied here so the two
            // parameters stay independent.
            m_limits = new RangeCollectionParameterLimit(source.m_limits);
        }

        protected override IParameter MakeClone()
        {
            return new RangeCollectionParameter(this);
        }

        public RangeCollectionParameterLimit Limits
        {
            get { return m_limits; }
        }

        public void SetLimits(RangeCollectionParameterLimit limits)
        {
            // Null resets to no limits; otherwise a deep copy is stored.
            m_limits = limits == null ? new RangeCollectionParameterLimit() : new RangeCollectionParameterLimit(limits);
        }

        /// <summary>Sets kind, unit and precision of the value and the default.</summary>
        public void SetUnitAndPrecision(DataValueType dataValueType, DataUnit dataUnit, DisplayPrecisionType precisionType, int digits)
        {
            if (m_value != null)
            {
                // Note the argument order: InitializeUnitsAndPrecision takes the unit before the
                // value type, unlike this method. Both the value and the default are updated so
                // they display alike.
                m_value.InitializeUnitsAndPrecision(dataUnit, dataValueType, precisionType, digits);
            }
            if (m_defaultValue != null)
            {
                m_defaultValue.InitializeUnitsAndPrecision(dataUnit, dataValueType, precisionType, digits);
            }
        }

        public override bool Validate()
        {
            // Stops at the first range outside the limits. Null ranges and ranges whose IsEmpty()
            // is true are skipped, and an empty or null collection goes straight to base.Validate.
            if (m_value != null)
            {
                foreach (IRange range in m_value)
                {
                    if (range != null && !range.IsEmpty() && !m_limits.IsWithin(range))
                    {
                        IsValid = false;
                        ValidationMessage = ParameterMessages.ValueMustBe(DisplayName, LimitString(true));
                        return false;
                    }
                }
            }
            return base.Validate();
        }

        public override string LimitString(bool includeUnits)
        {
            // Uses the same wording as the single-range parameter, with the start and end limits
            // joined by "; " when they differ.
            return m_limits.ToString();
        }

        public override string ValueString
        {
            get { return m_value == null ? string.Empty : m_value.ValueString(0, false); }
        }

        public override string ExtendedValueString
        {
            get { return m_value == null ? string.Empty : m_value.ExtendedValueString(0, true); }
        }

        protected override void CopyExtras(ValueParameter<RangeCollection> source)
        {
            // The cast throws InvalidCastException when source is a
            // ValueParameter<RangeCollection> of another type.
            m_limits = new RangeCollectionParameterLimit(((RangeCollectionParameter)source).m_limits);
        }

        protected override RangeCollection CopyValue(RangeCollection value)
        {
            // Builds a new collection from value, so the parameter never holds the caller's
            // collection object.
            return value == null ? null : new RangeCollection(value);
        }

        protected override bool ValuesEqual(RangeCollection a, RangeCollection b)
        {
            return a == null ? b == null : a.Equals(b);
        }

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            // A null collection writes nothing. Otherwise a Ranges element carries the
            // collection's unit and precision attributes, followed by one Range element per entry.
            RangeCollection ranges = isDefault ? m_defaultValue : m_value;
            if (ranges == null)
            {
                return;
            }
            writer.WriteStartElement("Ranges");
            RangeXml.WriteUnits(writer, ranges);
            foreach (IRange range in ranges)
            {
                RangeXml.Write(writer, range);
            }
            writer.WriteEndElement();
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            // Starts with an empty collection, so a missing Ranges element stores an empty
            // collection, not null. A null value that was written out therefore reads back as
            // empty.
            RangeCollection ranges = new RangeCollection();
            StringCollectionParameter.ReadChildren(reader, "Ranges", delegate(XmlReader r)
            {
                // The collection's own unit and precision are read from the Ranges element before
                // its Range children are added, matching the order WriteValueXml uses.
                RangeXml.ReadUnits(r, ranges);
                StringCollectionParameter.ReadChildren(r, "Range", delegate(XmlReader rr) { ranges.Add(RangeXml.Read(rr)); });
            });
            if (isDefault)
            {
                m_defaultValue = ranges;
            }
            else
            {
                // As in RangeParameter, the current value goes through the Value property while
                // the default is set directly on the field.
                Value = ranges;
            }
        }
    }
}
