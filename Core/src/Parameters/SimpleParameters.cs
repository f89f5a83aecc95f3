/*
 * Concrete parameter types for yes/no, text, whole-number and real-number values, each a thin
 * layer over ValueParameter<T>, which holds a current value and a default. Every type follows the
 * same pattern. A copy constructor, called from MakeClone, keeps a clone's exact runtime type. A
 * WriteValueXml/ReadValueXml pair turns either the current or the default value into element text,
 * depending on isDefault. The number types also own a limits object and a units-and-precision
 * object, which every copy path copies rather than shares, and their Validate checks the limits
 * before deferring to the base check, using ParameterMessages for the message text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A yes/no parameter.</summary>
    [Serializable]
    public class BoolParameter : ValueParameter<bool>, IBoolParameter
    {
        public BoolParameter()
        {
        }

        /// <summary>
        /// The one value is used as both the current value and the default, so the two start out
        /// equal.
        /// </summary>
        public BoolParameter(bool value)
            : base(value, value)
        {
        }

        public BoolParameter(bool value, bool defaultValue)
            : base(value, defaultValue)
        {
        }

        public BoolParameter(BoolParameter source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            // The clone is built through the copy constructor so that it is a BoolParameter; every
            // type below overrides MakeClone in the same way for the same reason.
            return new BoolParameter(this);
        }

        /// <summary>The value <see cref="SetValues"/> takes for yes.</summary>
        public static readonly bool TrueEnumValue = true;

        /// <summary>The value <see cref="SetValues"/> takes for no.</summary>
        public static readonly bool FalseEnumValue = false;

        /// <summary>Sets the display name, the value and the default value (which is the value).</summary>
        public void SetValues(string displayName, DataValueType dataValueType, DefineBase define, bool value)
        {
            DisplayName = displayName;
            // The default is written straight to the field, while the current value goes through
            // the Value property, so whatever that setter does runs for the current value only;
            // the default is set first, so it is already in place when the setter runs.
            m_defaultValue = value;
            Value = value;
        }

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            // XmlConvert writes the culture-independent form ("true" or "false"), so the text
            // reads back the same on any machine; isDefault picks which of the two stored values
            // is written.
            writer.WriteString(XmlConvert.ToString(isDefault ? m_defaultValue : m_value));
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            // XmlConvert.ToBoolean accepts true, false, 1 and 0 and throws FormatException on
            // anything else, before either stored value is changed.
            bool value = XmlConvert.ToBoolean(ReadElementText(reader).Trim());
            if (isDefault)
            {
                m_defaultValue = value;
            }
            else
            {
                Value = value;
            }
        }

        /// <summary>Shows the value of a yes/no property in a property grid.</summary>
        public class Converter : BooleanConverter
        {
        }
    }

    /// <summary>A text parameter.</summary>
    [Serializable]
    public class StringParameter : ValueParameter<string>, IStringParameter
    {
        /// <summary>
        /// Both the value and the default start as empty strings rather than null.
        /// </summary>
        public StringParameter()
            : base(string.Empty, string.Empty)
        {
        }

        public StringParameter(string value)
            : base(value, value)
        {
        }

        public StringParameter(string value, string defaultValue)
            : base(value, defaultValue)
        {
        }

        public StringParameter(StringParameter source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new StringParameter(this);
        }

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            // A null value or default is written as empty text, so after a round trip through XML
            // it reads back as an empty string, not null.
            writer.WriteString((isDefault ? m_defaultValue : m_value) ?? string.Empty);
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            // Unlike the other types, the text is not trimmed, so leading and trailing spaces in a
            // text value survive a round trip.
            string value = ReadElementText(reader);
            if (isDefault)
            {
                m_defaultValue = value;
            }
            else
            {
                Value = value;
            }
        }

        /// <summary>Shows the value of a text property in a property grid.</summary>
        public class Converter : StringConverter
        {
        }
    }

    /// <summary>A whole-number parameter checked against its limits.</summary>
    [Serializable]
    public class LongParameter : ValueParameter<long>, ILongParameter
    {
        /// <summary>
        /// SetLimits, the copy constructor and CopyExtras each store a new copy in this field, so
        /// no two parameters share one limits object.
        /// </summary>
        private LongParameterLimit m_limits = new LongParameterLimit();
        /// <summary>
        /// By default the parameter is a dimensionless Long shown with 0 decimal places; the
        /// constructors below replace this object as a whole.
        /// </summary>
        private UnitsAndPrecision m_units = new UnitsAndPrecision(DataValueType.Long, DataUnit.Dimensionless, DisplayPrecisionType.DecimalPlaces, 0);

        public LongParameter()
        {
        }

        public LongParameter(long value, long defaultValue)
            : base(value, defaultValue)
        {
        }

        /// <summary>
        /// Display precision is fixed at 0 decimal places here; the six-argument constructor takes
        /// any other precision.
        /// </summary>
        public LongParameter(long value, long defaultValue, DataValueType dataValueType, DataUnit dataUnit)
            : base(value, defaultValue)
        {
            m_units = new UnitsAndPrecision(dataValueType, dataUnit, DisplayPrecisionType.DecimalPlaces, 0);
        }

        public LongParameter(long value, long defaultValue, DataValueType dataValueType, DataUnit dataUnit, DisplayPrecisionType precisionType, int digits)
            : base(value, defaultValue)
        {
            m_units = new UnitsAndPrecision(dataValueType, dataUnit, precisionType, digits);
        }

        public LongParameter(LongParameter source)
            : base(source)
        {
            // Limits and units are copied into new objects, so changing the clone's limits or
            // units never changes the source's.
            m_limits = new LongParameterLimit(source.m_limits);
            m_units = new UnitsAndPrecision(source.m_units);
        }

        protected override IParameter MakeClone()
        {
            return new LongParameter(this);
        }

        public LongParameterLimit Limits
        {
            // This returns the live limits object, so changes made through it apply to the next
            // Validate.
            get { return m_limits; }
        }

        public LimitType MinimumLimitType
        {
            get { return m_limits.MinimumLimitType; }
        }

        public LimitType MaximumLimitType
        {
            get { return m_limits.MaximumLimitType; }
        }

        public void SetLimits(LongParameterLimit limits)
        {
            // A copy is stored, so the caller's object can change later without affecting this
            // parameter; null resets to a new default limits object.
            m_limits = limits == null ? new LongParameterLimit() : new LongParameterLimit(limits);
        }

        public override bool Validate()
        {
            // An out-of-range value fails here without running the base check; only a value within
            // the limits goes on to base.Validate, whose result is returned as is.
            if (m_limits.IsWithin(m_value))
            {
                return base.Validate();
            }
            IsValid = false;
            // With an empty or null display name the message starts with "Value", giving "Value
            // must be " followed by the limit text and a full stop.
            ValidationMessage = ParameterMessages.ValueMustBe(DisplayName, LimitString(true));
            return false;
        }

        public override string LimitString(bool includeUnits)
        {
            return m_limits.ToString();
        }

        public override string ValueString
        {
            // The display text uses the current culture, unlike the XML form, which is
            // culture-independent.
            get { return m_value.ToString(CultureInfo.CurrentCulture); }
        }

        protected override void CopyExtras(ValueParameter<long> source)
        {
            // The cast throws InvalidCastException unless the source is a LongParameter, so it
            // must be given a source of the same type.
            LongParameter other = (LongParameter)source;
            m_limits = new LongParameterLimit(other.m_limits);
            m_units = new UnitsAndPrecision(other.m_units);
        }

        #region IUnitsAndPrecision
        /// <summary>
        /// These members forward to m_units; copies get their own units object, so a change made
        /// here after copying does not reach the copy.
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
            // The field keeps its object, and that object's own CopyFrom takes over the source's
            // units.
            m_units.CopyFrom(source);
        }
        #endregion

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            writer.WriteString(XmlConvert.ToString(isDefault ? m_defaultValue : m_value));
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            // XmlConvert.ToInt64 throws FormatException for non-numeric text and OverflowException
            // outside the long range, before either stored value changes.
            long value = XmlConvert.ToInt64(ReadElementText(reader).Trim());
            if (isDefault)
            {
                m_defaultValue = value;
            }
            else
            {
                Value = value;
            }
        }

        /// <summary>Shows the value of a whole-number property in a property grid.</summary>
        public class Converter : Int64Converter
        {
        }
    }

    /// <summary>A real-number parameter with its unit and display precision, checked against its limits.</summary>
    [Serializable]
    public class DoubleParameter : ValueParameter<double>, IDoubleParameter
    {
        private DoubleParameterLimit m_limits = new DoubleParameterLimit();
        /// <summary>
        /// The default units come from UnitsAndPrecision's parameterless constructor; the
        /// constructors that take a unit replace the object.
        /// </summary>
        private UnitsAndPrecision m_units = new UnitsAndPrecision();

        public DoubleParameter()
        {
        }

        public DoubleParameter(double value, double defaultValue)
            : base(value, defaultValue)
        {
        }

        public DoubleParameter(double value, double defaultValue, DataValueType dataValueType, DataUnit dataUnit)
            : base(value, defaultValue)
        {
            // Without a precision argument the precision type is None with 0 digits, unlike
            // LongParameter, which uses 0 decimal places.
            m_units = new UnitsAndPrecision(dataValueType, dataUnit, DisplayPrecisionType.None, 0);
        }

        public DoubleParameter(double value, double defaultValue, DataValueType dataValueType, DataUnit dataUnit, DisplayPrecisionType precisionType, int digits)
            : base(value, defaultValue)
        {
            m_units = new UnitsAndPrecision(dataValueType, dataUnit, precisionType, digits);
        }

        public DoubleParameter(DoubleParameter source)
            : base(source)
        {
            m_limits = new DoubleParameterLimit(source.m_limits);
            m_units = new UnitsAndPrecision(source.m_units);
        }

        protected override IParameter MakeClone()
        {
            return new DoubleParameter(this);
        }

        public DoubleParameterLimit Limits
        {
            get { return m_limits; }
        }

        public LimitType MinimumLimitType
        {
            get { return m_limits.MinimumLimitType; }
        }

        public LimitType MaximumLimitType
        {
            get { return m_limits.MaximumLimitType; }
        }

        public void SetLimits(DoubleParameterLimit limits)
        {
            m_limits = limits == null ? new DoubleParameterLimit() : new DoubleParameterLimit(limits);
        }

        public override bool Validate()
        {
            if (m_limits.IsWithin(m_value))
            {
                return base.Validate();
            }
            IsValid = false;
            ValidationMessage = ParameterMessages.ValueMustBe(DisplayName, LimitString(true));
            return false;
        }

        public override string LimitString(bool includeUnits)
        {
            string text = m_limits.ToString();
            // The unit is appended only when it is asked for, when there is limit text to attach
            // it to, and when the unit is neither None nor Dimensionless; limit text T with a unit
            // abbreviated A gives "T A", while empty limit text stays empty.
            if (includeUnits && text.Length > 0 && m_units.DataUnit != DataUnit.None && m_units.DataUnit != DataUnit.Dimensionless)
            {
                text += " " + BaseUtilities.GetUnitAbbreviation(m_units.DataUnit);
            }
            return text;
        }

        /// <summary>The value formatted with the parameter's display precision.</summary>
        public override string ValueString
        {
            // Formatting is left to the units object, so the digits shown follow its precision
            // type and digit count.
            get { return m_units.Format(m_value); }
        }

        public override string ExtendedValueString
        {
            get
            {
                // Dropping the unit relies on the abbreviation being empty: a unit with no
                // abbreviation gives the bare value text, and any other gives the value, a space
                // and the abbreviation.
                string unit = BaseUtilities.GetUnitAbbreviation(m_units.DataUnit);
                return unit.Length == 0 ? ValueString : ValueString + " " + unit;
            }
        }

        protected override void CopyExtras(ValueParameter<double> source)
        {
            DoubleParameter other = (DoubleParameter)source;
            m_limits = new DoubleParameterLimit(other.m_limits);
            m_units = new UnitsAndPrecision(other.m_units);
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

        protected override bool ValuesEqual(double a, double b)
        {
            // NaN compares unequal to everything, itself included, so this explicit check makes
            // two NaN values equal; everything else uses ordinary ==, so 0.0 and -0.0 also count
            // as equal.
            return a == b || (double.IsNaN(a) && double.IsNaN(b));
        }

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            writer.WriteString(XmlConvert.ToString(isDefault ? m_defaultValue : m_value));
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            // Malformed text throws FormatException before either stored value changes.
            double value = XmlConvert.ToDouble(ReadElementText(reader).Trim());
            if (isDefault)
            {
                m_defaultValue = value;
            }
            else
            {
                Value = value;
            }
        }

        /// <summary>Shows the value of a real-number property in a property grid.</summary>
        public class Converter : DoubleConverter
        {
        }
    }

    /// <summary>A number parameter (the name older parameter sets use for a real-number parameter).</summary>
    [Serializable]
    public class NumericParameter : DoubleParameter
    {
        public NumericParameter()
        {
        }

        /// <summary>
        /// Limits and units are copied by the DoubleParameter copy constructor; this type adds no
        /// state of its own.
        /// </summary>
        public NumericParameter(NumericParameter source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            // This override keeps a clone a NumericParameter; without it the inherited override
            // would return a plain DoubleParameter.
            return new NumericParameter(this);
        }
    }

    /// <summary>Texts of the framework's validation messages.</summary>
    internal static class ParameterMessages
    {
        internal static string ValueMustBe(string displayName, string limits)
        {
            // A null or empty display name falls back to "Value", so the message never starts with
            // an empty subject.
            string name = string.IsNullOrEmpty(displayName) ? "Value" : displayName;
            return string.Format(CultureInfo.CurrentCulture, "{0} must be {1}.", name, limits);
        }

        internal static string NotAChoice(string displayName, string value)
        {
            string name = string.IsNullOrEmpty(displayName) ? "Value" : displayName;
            // For example, display name "Mode" and value "X" give "Mode: X is not one of the
            // allowed choices.", formatted with the current culture like ValueMustBe.
            return string.Format(CultureInfo.CurrentCulture, "{0}: {1} is not one of the allowed choices.", name, value);
        }
    }
}
