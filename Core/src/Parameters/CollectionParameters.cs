/*
 * Defines value parameters for an enum member, a list of texts, a list of real numbers and a list
 * of nested parameters. Each builds on ValueParameter and fills in its copy, equality, validation,
 * display and XML hooks. CopyValue and the copy constructors build new lists and arrays instead of
 * reusing the source's. All list types write one child element per entry and read them back
 * through ReadChildren, which walks the direct children of the current element and leaves the
 * reader past its end tag. Nested converters give property grids the same display texts the
 * parameters show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A parameter whose value is a member of the enum T, optionally restricted to a set of choices.</summary>
    [Serializable]
    public class EnumParameter<T> : ValueParameter<T>, IEnumParameter<T>
        where T : struct
    {
        /// <summary>
        /// Null means every member of T is offered; see ValueChoices.
        /// </summary>
        private T[] m_valueChoices;
        /// <summary>
        /// False by default, so the choices are only offered and Validate accepts any member.
        /// </summary>
        private bool m_restrictValueToChoices;

        public EnumParameter()
        {
        }

        public EnumParameter(T value)
            : base(value, value)
        {
        }

        public EnumParameter(T value, T defaultValue)
            : base(value, defaultValue)
        {
        }

        /// <summary>
        /// Clones the choice array so that changing it on one copy leaves the other untouched; T is
        /// a struct, so the elements are copied with it.
        /// </summary>
        public EnumParameter(EnumParameter<T> source)
            : base(source)
        {
            m_valueChoices = source.m_valueChoices == null ? null : (T[])source.m_valueChoices.Clone();
            m_restrictValueToChoices = source.m_restrictValueToChoices;
        }

        /// <summary>
        /// Sets the display name, the value, the default value and the values offered (an array
        /// of T; the value is then restricted to them).
        /// </summary>
        public void Setup(string displayName, DataValueType dataValueType, DefineBase define, T defaultValue, T value, object valueChoices)
        {
            DisplayName = displayName;
            // The default is written to the field directly, while the value goes through the Value
            // setter.
            m_defaultValue = defaultValue;
            Value = value;
            // Choices apply only when valueChoices is an array of T; null or any other object
            // leaves the current choices and restriction as they were.
            T[] choices = valueChoices as T[];
            if (choices != null)
            {
                ValueChoices = choices;
                RestrictValueToChoices = true;
            }
        }

        protected override IParameter MakeClone()
        {
            return new EnumParameter<T>(this);
        }

        /// <summary>The values offered; every member of T unless set.</summary>
        public T[] ValueChoices
        {
            // With no stored choices, a fresh array of all members is built on every get; a stored
            // array is returned itself, so writing into it changes the choices.
            get { return m_valueChoices ?? (T[])Enum.GetValues(typeof(T)); }
            set { m_valueChoices = value; }
        }

        public bool RestrictValueToChoices
        {
            get { return m_restrictValueToChoices; }
            set { m_restrictValueToChoices = value; }
        }

        /// <summary>True when the value is one of the choices (for a flags enum: a combination of them).</summary>
        public bool IsChoice(T value)
        {
            T[] choices = ValueChoices;
            // For a flags enum, every bit of any choice is allowed: with choices 1 and 4 the mask
            // is 5, so 5 and 0 pass and 2 fails.
            if (typeof(T).IsDefined(typeof(FlagsAttribute), false))
            {
                ulong allowed = 0;
                foreach (T choice in choices)
                {
                    allowed |= Convert.ToUInt64(choice, CultureInfo.InvariantCulture);
                }
                return (Convert.ToUInt64(value, CultureInfo.InvariantCulture) & ~allowed) == 0;
            }
            // Otherwise, the value must equal one of the choices exactly.
            return Array.IndexOf(choices, value) >= 0;
        }

        public override bool Validate()
        {
            // The choice check runs before the base checks, and a failure returns without running
            // them.
            if (m_restrictValueToChoices && !IsChoice(m_value))
            {
                IsValid = false;
                // Names the rejected value by its display text.
                ValidationMessage = ParameterMessages.NotAChoice(DisplayName, BaseUtilities.GetEnumString(m_value, true));
                return false;
            }
            return base.Validate();
        }

        public override string ValueString
        {
            // Shows the display text of the value rather than its member name.
            get { return BaseUtilities.GetEnumString(m_value, true); }
        }

        protected override void CopyExtras(ValueParameter<T> source)
        {
            // Copies the choices and the restriction of source, cloning the array as the copy
            // constructor does.
            EnumParameter<T> other = (EnumParameter<T>)source;
            m_valueChoices = other.m_valueChoices == null ? null : (T[])other.m_valueChoices.Clone();
            m_restrictValueToChoices = other.m_restrictValueToChoices;
        }

        public override string LimitString(bool includeUnits)
        {
            // Lists the display texts of the offered choices separated by commas, e.g. "First,
            // Second" for two choices; with no stored choices, every member is listed.
            StringBuilder sb = new StringBuilder();
            foreach (T choice in ValueChoices)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(BaseUtilities.GetEnumString(choice, true));
            }
            return sb.ToString();
        }

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            // Writes the member name rather than the display text, so the file does not depend on
            // the display language; a flags combination writes names separated by commas, which
            // Enum.TryParse reads back.
            writer.WriteString((isDefault ? m_defaultValue : m_value).ToString());
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            string text = ReadElementText(reader).Trim();
            T value;
            // The parse is case-sensitive and also accepts a numeric text, as Enum.TryParse does.
            if (!Enum.TryParse<T>(text, false, out value))
            {
                // A member this version does not know: the parameter keeps its value.
                return;
            }
            // The default is stored directly, while the value goes through its setter.
            if (isDefault)
            {
                m_defaultValue = value;
            }
            else
            {
                Value = value;
            }
        }

        /// <summary>Shows an enum property in a property grid by its display texts.</summary>
        public class Converter : EnumConverter
        {
            public Converter()
                : base(typeof(T))
            {
            }

            /// <summary>
            /// Gives the display text for a value of T instead of its member name.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string) && value is T)
                {
                    return BaseUtilities.GetEnumString(value, true);
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                // Compares the text with the display text of each member in turn, and the first
                // match wins; if none matches, the base converter parses the text as a member
                // name.
                string text = value as string;
                if (text != null)
                {
                    foreach (T member in Enum.GetValues(typeof(T)))
                    {
                        if (BaseUtilities.GetEnumString(member, true) == text)
                        {
                            return member;
                        }
                    }
                }
                return base.ConvertFrom(context, culture, value);
            }
        }
    }

    /// <summary>A parameter holding a list of texts.</summary>
    [Serializable]
    public class StringCollectionParameter : ValueParameter<ICoreList<string>>, IStringCollectionParameter
    {
        /// <summary>
        /// The value and the default get separate empty lists.
        /// </summary>
        public StringCollectionParameter()
            : base(new CoreList<string>(), new CoreList<string>())
        {
        }

        public StringCollectionParameter(ICoreList<string> value, ICoreList<string> defaultValue)
            : base(value, defaultValue)
        {
        }

        public StringCollectionParameter(StringCollectionParameter source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new StringCollectionParameter(this);
        }

        protected override ICoreList<string> CopyValue(ICoreList<string> value)
        {
            // Returns a new list holding the same texts, with null staying null; since strings are
            // immutable, the copy shares nothing that can change.
            return value == null ? null : new CoreList<string>(value);
        }

        protected override bool ValuesEqual(ICoreList<string> a, ICoreList<string> b)
        {
            // Order matters: [a, b] and [b, a] are not equal.
            return ListsEqual(a, b);
        }

        public override string ToString()
        {
            // A null value shows as empty text.
            return m_value == null ? string.Empty : string.Join(", ", m_value.ToArray());
        }

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            ICoreList<string> list = isDefault ? m_defaultValue : m_value;
            // A null list writes no children, so reading it back gives an empty list, not null.
            if (list != null)
            {
                foreach (string s in list)
                {
                    writer.WriteElementString("String", s);
                }
            }
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            CoreList<string> list = new CoreList<string>();
            // Each <String> child adds one text; ReadChildren skips children with other names.
            ReadChildren(reader, "String", delegate(XmlReader r) { list.Add(r.ReadElementContentAsString()); });
            if (isDefault)
            {
                m_defaultValue = list;
            }
            else
            {
                Value = list;
            }
        }

        internal static bool ListsEqual<TItem>(IList<TItem> a, IList<TItem> b)
        {
            // The same reference, including both null, is equal; otherwise one null or a count
            // mismatch is unequal; else entries are compared pairwise with the default comparer
            // for TItem.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a == null || b == null || a.Count != b.Count)
            {
                return false;
            }
            EqualityComparer<TItem> comparer = EqualityComparer<TItem>.Default;
            for (int i = 0; i < a.Count; i++)
            {
                if (!comparer.Equals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Calls <paramref name="readChild"/> on each child element named <paramref name="childName"/>
        /// of the element the reader is on (which must consume that child), and moves past the
        /// element's end.
        /// </summary>
        internal static void ReadChildren(XmlReader reader, string childName, Action<XmlReader> readChild)
        {
            // An empty element has no children and no end tag, so one Read moves past it.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            // Children lie one level deeper than the element, so the loop runs until the reader
            // returns to this depth or the input ends.
            int depth = reader.Depth;
            reader.Read();
            while (!reader.EOF && reader.Depth > depth)
            {
                // A direct child element is handed to readChild or skipped; both leave the reader
                // past the child, so the loop continues without another Read. A readChild that
                // does not move the reader would loop forever.
                if (reader.NodeType == XmlNodeType.Element && reader.Depth == depth + 1)
                {
                    // A null childName accepts every direct child element.
                    if (childName == null || reader.LocalName == childName)
                    {
                        readChild(reader);
                    }
                    else
                    {
                        reader.Skip();
                    }
                    continue;
                }
                // Steps over text, whitespace, comments and any other non-element node at child
                // level.
                reader.Read();
            }
            // Moves past the element's own end tag, so the caller resumes at the next sibling.
            if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
            {
                reader.Read();
            }
        }

        /// <summary>Shows a text-list property in a property grid, the texts separated by commas.</summary>
        public class Converter : TypeConverter
        {
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                // Joins the texts with commas, the same way the parameter's ToString does.
                ICoreList<string> list = value as ICoreList<string>;
                if (destinationType == typeof(string) && list != null)
                {
                    return string.Join(", ", list.ToArray());
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }

    /// <summary>A parameter holding a list of real numbers with a unit and display precision.</summary>
    [Serializable]
    public class DoubleListParameter : ValueParameter<ICoreList<double>>, IDoubleListParameter
    {
        /// <summary>
        /// Starts as a default limit. The Limits getter returns this object itself, so changes made
        /// through it apply here; SetLimits stores a copy instead.
        /// </summary>
        private DoubleParameterLimit m_limits = new DoubleParameterLimit();
        /// <summary>
        /// The kind, unit and display precision used when formatting the numbers.
        /// </summary>
        private UnitsAndPrecision m_units = new UnitsAndPrecision();

        public DoubleListParameter()
            : base(new CoreList<double>(), new CoreList<double>())
        {
        }

        public DoubleListParameter(ICoreList<double> value, ICoreList<double> defaultValue, DataValueType dataValueType, DataUnit dataUnit, DisplayPrecisionType precisionType, int digits)
            : base(value, defaultValue)
        {
            m_units = new UnitsAndPrecision(dataValueType, dataUnit, precisionType, digits);
        }

        public DoubleListParameter(DoubleListParameter source)
            : base(source)
        {
            // Copies the limits and units so the copy and the source can be changed independently.
            m_limits = new DoubleParameterLimit(source.m_limits);
            m_units = new UnitsAndPrecision(source.m_units);
        }

        protected override IParameter MakeClone()
        {
            return new DoubleListParameter(this);
        }

        public DoubleParameterLimit Limits
        {
            get { return m_limits; }
        }

        public void SetLimits(DoubleParameterLimit limits)
        {
            // Stores a copy of limits, so later changes to the argument do not reach this
            // parameter; null resets to a default-constructed limit.
            m_limits = limits == null ? new DoubleParameterLimit() : new DoubleParameterLimit(limits);
        }

        /// <summary>Each number of the list must lie within the limits.</summary>
        public override bool Validate()
        {
            // Stops at the first number outside the limits and then skips the base checks; a null
            // or empty list goes straight to the base checks.
            if (m_value != null)
            {
                foreach (double d in m_value)
                {
                    if (!m_limits.IsWithin(d))
                    {
                        IsValid = false;
                        // The message states the limits as text.
                        ValidationMessage = ParameterMessages.ValueMustBe(DisplayName, LimitString(true));
                        return false;
                    }
                }
            }
            return base.Validate();
        }

        public override string LimitString(bool includeUnits)
        {
            return m_limits.ToString();
        }

        public override string ValueString
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (m_value != null)
                {
                    foreach (double d in m_value)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        // Formats each number with the parameter's unit and precision, then joins
                        // them with commas.
                        sb.Append(m_units.Format(d));
                    }
                }
                return sb.ToString();
            }
        }

        protected override void CopyExtras(ValueParameter<ICoreList<double>> source)
        {
            DoubleListParameter other = (DoubleListParameter)source;
            m_limits = new DoubleParameterLimit(other.m_limits);
            m_units = new UnitsAndPrecision(other.m_units);
        }

        /// <summary>
        /// Returns a new list of the same numbers, with null staying null.
        /// </summary>
        protected override ICoreList<double> CopyValue(ICoreList<double> value)
        {
            return value == null ? null : new CoreList<double>(value);
        }

        protected override bool ValuesEqual(ICoreList<double> a, ICoreList<double> b)
        {
            // Order-sensitive, with exact double equality from the default comparer, so 0.1 + 0.2
            // does not equal 0.3.
            return StringCollectionParameter.ListsEqual(a, b);
        }

        #region IUnitsAndPrecision
        /// <summary>
        /// These members pass straight through to m_units.
        /// </summary>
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

        public DisplayPrecisionType DisplayPrecisionType
        {
            get { return m_units.DisplayPrecisionType; }
            set { m_units.DisplayPrecisionType = value; }
        }

        public int Digits
        {
            get { return m_units.Digits; }
            set { m_units.Digits = value; }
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

        public IPrecisionInfo PrecisionInfo
        {
            get { return m_units.PrecisionInfo; }
            set { m_units.PrecisionInfo = value; }
        }

        public void CopyFrom(IUnitsAndPrecision source)
        {
            m_units.CopyFrom(source);
        }
        #endregion

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            ICoreList<double> list = isDefault ? m_defaultValue : m_value;
            if (list != null)
            {
                foreach (double d in list)
                {
                    // XmlConvert writes a culture-invariant form, e.g. 1.5 as "1.5" even under a
                    // culture that uses a decimal comma.
                    writer.WriteElementString("Double", XmlConvert.ToString(d));
                }
            }
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            CoreList<double> list = new CoreList<double>();
            // A <Double> text that XmlConvert cannot parse throws FormatException and ends the
            // read before any list is assigned.
            StringCollectionParameter.ReadChildren(reader, "Double", delegate(XmlReader r) { list.Add(XmlConvert.ToDouble(r.ReadElementContentAsString().Trim())); });
            if (isDefault)
            {
                m_defaultValue = list;
            }
            else
            {
                Value = list;
            }
        }
    }

    /// <summary>
    /// A parameter holding a list of parameters or parameter sets of type T; each element writes
    /// itself as XML.
    /// </summary>
    [Serializable]
    public class CollectionParameter<T> : ValueParameter<ICoreList<T>>, ICollectionParameter<T>
        where T : IParameter
    {
        public CollectionParameter()
            : base(new CoreList<T>(), new CoreList<T>())
        {
        }

        public CollectionParameter(ICoreList<T> value, ICoreList<T> defaultValue)
            : base(value, defaultValue)
        {
        }

        public CollectionParameter(CollectionParameter<T> source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new CollectionParameter<T>(this);
        }

        /// <summary>The copy holds copies of the elements.</summary>
        protected override ICoreList<T> CopyValue(ICoreList<T> value)
        {
            // Clones each non-null element and casts the clone back to T, while a null element
            // stays null; the copy's elements can then be changed without touching the source's.
            if (value == null)
            {
                return null;
            }
            CoreList<T> copy = new CoreList<T>();
            foreach (T item in value)
            {
                copy.Add(item == null ? item : (T)item.Clone());
            }
            return copy;
        }

        protected override bool ValuesEqual(ICoreList<T> a, ICoreList<T> b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a == null || b == null || a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                // A null element matches only a null; other elements compare through the element's
                // Equals(IParameter), position by position.
                if (a[i] == null ? b[i] != null : !a[i].Equals((IParameter)b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Every element must be valid.</summary>
        public override bool Validate()
        {
            // Validates every non-null element without stopping at the first failure, putting each
            // failing element's message on its own line. The base checks are not run, and a fully
            // valid list clears the message.
            bool valid = true;
            StringBuilder messages = new StringBuilder();
            if (m_value != null)
            {
                foreach (T item in m_value)
                {
                    if (item != null && !item.Validate())
                    {
                        valid = false;
                        if (messages.Length > 0)
                        {
                            messages.AppendLine();
                        }
                        messages.Append(item.ValidationMessage);
                    }
                }
            }
            IsValid = valid;
            ValidationMessage = messages.ToString();
            return valid;
        }

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            ICoreList<T> list = isDefault ? m_defaultValue : m_value;
            if (list != null)
            {
                foreach (T item in list)
                {
                    // Each element writes its own XML element, which ReadValueXml later recognizes
                    // by its name.
                    item.WriteXml(writer);
                }
            }
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            CoreList<T> list = new CoreList<T>();
            // A null child name takes every child element. One named "ParameterSet" is created
            // from its class and assembly attributes; any other is created through T's public
            // parameterless constructor, so T needs one for such children.
            StringCollectionParameter.ReadChildren(reader, null, delegate(XmlReader r)
            {
                T item;
                if (r.LocalName == "ParameterSet")
                {
                    item = (T)(object)ParameterSet.InstantiateParameterSet(r.GetAttribute("class"), r.GetAttribute("assembly"));
                }
                else
                {
                    item = Activator.CreateInstance<T>();
                }
                // The subtree reader confines the element's reading to this child; once it is
                // disposed, the outer reader stands on the child's last node, and the Read below
                // moves past it, as ReadChildren requires.
                using (XmlReader sub = r.ReadSubtree())
                {
                    item.ReadXml(sub);
                }
                r.Read();
                list.Add(item);
            });
            if (isDefault)
            {
                m_defaultValue = list;
            }
            else
            {
                Value = list;
            }
        }
    }
}
