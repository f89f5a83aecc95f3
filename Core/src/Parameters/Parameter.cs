using System;
using System.Globalization;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Base of every parameter and parameter set: key, display name, flags, validity and the
    /// change event. A parameter is written as
    /// <c>&lt;Parameter id="key"&gt;&lt;DisplayName/&gt;&lt;Default&gt;..&lt;/Default&gt;&lt;Value&gt;..&lt;/Value&gt;&lt;/Parameter&gt;</c>.
    /// </summary>
    [Serializable]
    public abstract class Parameter : IParameter
    {
        protected string m_usageKey = string.Empty;
        protected string m_displayName = string.Empty;
        private bool m_isReportable = true;
        private bool m_applicable = true;
        private bool m_isValid = true;
        private string m_validationMessage = string.Empty;
        private ConversionSupport m_conversionSupport = ConversionSupport.None;
        private long m_featureConfigTag;

        [field: NonSerialized]
        public event ValueChangeEventHandler ValueChangedEvent;

        protected Parameter()
        {
        }

        /// <summary>Copy constructor: copies key, name and flags (not the event's listeners).</summary>
        protected Parameter(Parameter source)
        {
            m_usageKey = source.m_usageKey;
            m_displayName = source.m_displayName;
            m_isReportable = source.m_isReportable;
            m_applicable = source.m_applicable;
            m_isValid = source.m_isValid;
            m_validationMessage = source.m_validationMessage;
            m_conversionSupport = source.m_conversionSupport;
            m_featureConfigTag = source.m_featureConfigTag;
        }

        #region IParameter
        public virtual string UsageKey
        {
            get { return m_usageKey; }
            set { m_usageKey = value; }
        }

        public virtual string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; }
        }

        public bool IsReportable
        {
            get { return m_isReportable; }
            set { m_isReportable = value; }
        }

        public bool Applicable
        {
            get { return m_applicable; }
            set { m_applicable = value; }
        }

        public bool IsValid
        {
            get { return m_isValid; }
            set { m_isValid = value; }
        }

        public string ValidationMessage
        {
            get { return m_validationMessage; }
            set { m_validationMessage = value ?? string.Empty; }
        }

        public ConversionSupport ConversionSupport
        {
            get { return m_conversionSupport; }
            set { m_conversionSupport = value; }
        }

        /// <summary>A mark the program's feature configuration puts on the parameter (0: none).</summary>
        public long FeatureConfigTag
        {
            get { return m_featureConfigTag; }
            set { m_featureConfigTag = value; }
        }

        /// <summary>Checks the value; the base accepts any value.</summary>
        public virtual bool Validate()
        {
            IsValid = true;
            ValidationMessage = string.Empty;
            return true;
        }

        public abstract void SetToDefault();

        public virtual bool Equals(IParameter other)
        {
            return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IParameter);
        }

        public override int GetHashCode()
        {
            return (m_usageKey ?? string.Empty).GetHashCode();
        }

        /// <summary>Text that tells the allowed values; the base allows any value.</summary>
        public virtual string LimitString(bool includeUnits)
        {
            return string.Empty;
        }

        /// <summary>The value as text, formatted for display.</summary>
        public virtual string ValueString
        {
            get { return ToString(); }
        }

        /// <summary>The value as text with its unit.</summary>
        public virtual string ExtendedValueString
        {
            get { return ValueString; }
        }

        /// <summary>The value as an object.</summary>
        public abstract object CurrentValue { get; set; }

        /// <summary>Takes key, name and flags of another parameter.</summary>
        public virtual void CopyFrom(IParameter source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            m_usageKey = source.UsageKey;
            m_displayName = source.DisplayName;
            m_isReportable = source.IsReportable;
            m_applicable = source.Applicable;
            m_isValid = source.IsValid;
            m_validationMessage = source.ValidationMessage;
            m_conversionSupport = source.ConversionSupport;
        }

        /// <summary>A copy of this parameter.</summary>
        public object Clone()
        {
            return MakeClone();
        }

        /// <summary>Creates the copy <see cref="Clone"/> returns.</summary>
        protected abstract IParameter MakeClone();
        #endregion

        #region Change event
        /// <summary>Raises <see cref="ValueChangedEvent"/> with this parameter's usage key.</summary>
        public void RaiseValueChangeEvent()
        {
            OnValueChanged(new ValueChangeEventArgs(UsageKey));
        }

        protected void OnValueChanged(ValueChangeEventArgs args)
        {
            ValueChangeEventHandler handler = ValueChangedEvent;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        #endregion

        #region XML
        /// <summary>Writes <c>&lt;Parameter id=...&gt;</c> with the display name, default and value.</summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Parameter");
            if (!string.IsNullOrEmpty(UsageKey))
            {
                writer.WriteAttributeString("id", UsageKey);
            }
            if (!string.IsNullOrEmpty(DisplayName))
            {
                writer.WriteElementString("DisplayName", DisplayName);
            }
            writer.WriteStartElement("Default");
            WriteValueXml(writer, true);
            writer.WriteEndElement();
            writer.WriteStartElement("Value");
            WriteValueXml(writer, false);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads a <c>&lt;Parameter&gt;</c> element written by <see cref="WriteXml"/>. The reader
        /// is positioned before or on the element (a subtree reader).
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
            {
                reader.Read();
            }
            while (reader.NodeType != XmlNodeType.Element && !reader.EOF)
            {
                reader.Read();
            }
            if (reader.EOF)
            {
                return;
            }
            string id = reader.GetAttribute("id");
            if (!string.IsNullOrEmpty(id) && string.IsNullOrEmpty(UsageKey))
            {
                UsageKey = id;
            }
            if (reader.IsEmptyElement)
            {
                return;
            }
            int depth = reader.Depth;
            reader.Read();
            while (!reader.EOF && reader.Depth > depth)
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Depth == depth + 1)
                {
                    switch (reader.LocalName)
                    {
                        case "DisplayName":
                            string name = reader.ReadElementContentAsString();
                            // A name the program set (translated) wins over the stored one.
                            if (string.IsNullOrEmpty(DisplayName))
                            {
                                DisplayName = name;
                            }
                            continue;
                        case "Default":
                            ReadValueXml(reader, true);
                            continue;
                        case "Value":
                            ReadValueXml(reader, false);
                            continue;
                    }
                    reader.Skip();
                    continue;
                }
                reader.Read();
            }
        }

        /// <summary>Writes the content of the Default (or Value) element.</summary>
        protected abstract void WriteValueXml(XmlWriter writer, bool isDefault);

        /// <summary>
        /// Reads the Default (or Value) element the reader is on and moves past its end.
        /// </summary>
        protected abstract void ReadValueXml(XmlReader reader, bool isDefault);

        /// <summary>Reads the text of the element the reader is on (empty for an empty element).</summary>
        protected static string ReadElementText(XmlReader reader)
        {
            return reader.ReadElementContentAsString();
        }
        #endregion

        /// <summary>Formats a limit value for messages.</summary>
        protected static string FormatLimit(double value)
        {
            return value.ToString("G", CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// A parameter holding a value of type T and its default; setting a different value raises
    /// the change event.
    /// </summary>
    [Serializable]
    public abstract class ValueParameter<T> : Parameter, IValueParameter<T>
    {
        protected T m_value;
        protected T m_defaultValue;

        protected ValueParameter()
        {
        }

        protected ValueParameter(T value, T defaultValue)
        {
            m_value = value;
            m_defaultValue = defaultValue;
        }

        protected ValueParameter(ValueParameter<T> source)
            : base(source)
        {
            m_value = CopyValue(source.m_value);
            m_defaultValue = CopyValue(source.m_defaultValue);
        }

        public virtual T Value
        {
            get { return m_value; }
            set
            {
                bool changed = !ValuesEqual(m_value, value);
                m_value = value;
                if (changed)
                {
                    RaiseValueChangeEvent();
                }
            }
        }

        public virtual T DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        public override void SetToDefault()
        {
            Value = CopyValue(m_defaultValue);
        }

        public override bool Equals(IParameter other)
        {
            ValueParameter<T> o = other as ValueParameter<T>;
            if (o == null)
            {
                return false;
            }
            return ValuesEqual(m_value, o.m_value);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>A copy of a value (values that are objects are copied, not shared).</summary>
        protected virtual T CopyValue(T value)
        {
            return value;
        }

        /// <summary>Value equality.</summary>
        protected virtual bool ValuesEqual(T a, T b)
        {
            return System.Collections.Generic.EqualityComparer<T>.Default.Equals(a, b);
        }

        public override string ToString()
        {
            return m_value == null ? string.Empty : m_value.ToString();
        }

        public override object CurrentValue
        {
            get { return m_value; }
            set { Value = (T)value; }
        }

        /// <summary>Takes value, default, key, name and flags of a parameter of the same kind, and raises the change event.</summary>
        public override void CopyFrom(IParameter source)
        {
            ValueParameter<T> other = source as ValueParameter<T>;
            if (other == null)
            {
                throw new ArgumentException("Source parameter is not a " + GetType().Name + ".", "source");
            }
            base.CopyFrom(source);
            m_defaultValue = CopyValue(other.m_defaultValue);
            CopyExtras(other);
            m_value = CopyValue(other.m_value);
            RaiseValueChangeEvent();
        }

        /// <summary>Copies what a subclass keeps besides the values (limits, units, choices).</summary>
        protected virtual void CopyExtras(ValueParameter<T> source)
        {
        }
    }
}
