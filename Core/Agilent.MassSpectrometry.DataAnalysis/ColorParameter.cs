/*
 * Holds a Color as a parameter value and compares colours by ARGB. Named colours show by name and
 * others as eight hex digits, and both the current and the default value are stored in XML as the
 * ARGB integer.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A colour parameter, written as its ARGB value.</summary>
    [Serializable]
    public class ColorParameter : ValueParameter<Color>
    {
        public ColorParameter()
        {
        }

        public ColorParameter(Color value)
            : base(value, value)
        {
        }

        public ColorParameter(Color value, Color defaultValue)
            : base(value, defaultValue)
        {
        }

        public ColorParameter(ColorParameter source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new ColorParameter(this);
        }

        protected override bool ValuesEqual(Color a, Color b)
        {
            // Compares ARGB only, so a named colour equals an unnamed one with the same
            // components.
            return a.ToArgb() == b.ToArgb();
        }

        public override string ValueString
        {
            // For example, an opaque red built from components shows as FFFF0000.
            get { return m_value.IsNamedColor ? m_value.Name : m_value.ToArgb().ToString("X8", CultureInfo.InvariantCulture); }
        }

        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            // ToArgb returns a signed int, so opaque colours are written as negative numbers.
            writer.WriteString(XmlConvert.ToString((isDefault ? m_defaultValue : m_value).ToArgb()));
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            // Whitespace around the number is trimmed; text that is not an int makes XmlConvert
            // throw.
            Color value = Color.FromArgb(XmlConvert.ToInt32(ReadElementText(reader).Trim()));
            if (isDefault)
            {
                // The default is set on the field directly, and the current value through the
                // Value property.
                m_defaultValue = value;
            }
            else
            {
                Value = value;
            }
        }
    }
}
