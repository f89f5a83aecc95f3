/*
 * Holds the plot line settings as one parameter set: a variable list of line definitions, fixed
 * lines for special marks, per-plot line preferences, the grid flag and the plot font. Line
 * definitions live in LineDefinitionParameter values, written to XML as one semicolon-separated
 * string. The list is stored in the set itself under numbered keys and is addressed by position in
 * the set's key order. Every list edit works on that order, and append and move rebuild the whole
 * set from ordered key and parameter arrays. Typed properties read and write the other parameters
 * by their fixed keys.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How plots draw their lines (the program settings' line definitions): the ordered list of
    /// line definitions the plotted items take in turn, the lines of special marks (selected pane
    /// border, baselines, time segments, highlighted peaks, background spectra, best isotope
    /// patterns), which line features each kind of plot uses, the plot font and the grid.
    /// </summary>
    public interface IPSetLineDefinitions : IParameterSet
    {
        /// <summary>Number of line definitions in the list.</summary>
        int ListCount { get; }

        /// <summary>The line definition at a position of the list (the stored one, not a copy).</summary>
        ILineDefinition GetLineDefinition(int index);

        /// <summary>Adds a copy of the definition at the end of the list.</summary>
        void Append(ILineDefinition lineDefinition);

        /// <summary>Removes the definition at a position; false when there is none.</summary>
        bool RemoveByIndex(int index);

        /// <summary>
        /// Swaps the definition with the one before it; nothing happens at the first position or
        /// when out of range.
        /// </summary>
        void MoveUp(int index);

        /// <summary>
        /// Swaps the definition with the one after it; nothing happens at the last position or when
        /// out of range.
        /// </summary>
        void MoveDown(int index);

        ILineDefinition SelectedPaneBorderLineDefinition { get; }

        ILineDefinition BaselineLineDefinition { get; }

        ILineDefinition TimeSegmentAnnotationLineDefinition { get; }

        ILineDefinition PeakHighlightLineDefinition { get; }

        ILineDefinition BackgroundSpectrumLineDefinition { get; }

        ILineDefinition BestIsotopePatternLineDefinition { get; }

        /// <summary>
        /// Only colour, fragment or BGRW are accepted, as PSetLineDefinitions restricts the
        /// choices.
        /// </summary>
        LinePreference ChromatogramLinePreference { get; set; }

        LinePreference MsLinePreference { get; set; }

        LinePreference UvLinePreference { get; set; }

        LinePreference DeconvolutedMsLinePreference { get; set; }

        bool ShowPlotGrid { get; set; }

        /// <summary>
        /// Stored as a double limited to 4 through 72 inclusive in PSetLineDefinitions.
        /// </summary>
        float PlotFontSize { get; set; }

        FontStyle PlotFontStyle { get; set; }
    }

    /// <summary>A parameter holding a line definition (colour, pattern, weight).</summary>
    [Serializable]
    public class LineDefinitionParameter : ValueParameter<ILineDefinition>
    {
        /// <summary>
        /// Starts with a default LineDefinition as both value and default, which is what
        /// NewParameterForID relies on before reading XML into it.
        /// </summary>
        public LineDefinitionParameter()
            : this(new LineDefinition())
        {
        }

        /// <summary>
        /// Value and default are two separate clones, so later edits to the caller's object, or to
        /// one of the two, reach neither of the others. A null definition gives two default
        /// definitions.
        /// </summary>
        public LineDefinitionParameter(ILineDefinition value)
            : base(value == null ? new LineDefinition() : value.Clone(), value == null ? new LineDefinition() : value.Clone())
        {
        }

        public LineDefinitionParameter(LineDefinitionParameter source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new LineDefinitionParameter(this);
        }

        /// <summary>
        /// Copies go through Clone, keeping null as null.
        /// </summary>
        protected override ILineDefinition CopyValue(ILineDefinition value)
        {
            return value == null ? null : value.Clone();
        }

        /// <summary>
        /// object.Equals handles nulls and otherwise defers to the definitions' own Equals.
        /// </summary>
        protected override bool ValuesEqual(ILineDefinition a, ILineDefinition b)
        {
            return object.Equals(a, b);
        }

        public override string ValueString
        {
            // A null definition shows as empty text.
            get { return m_value == null ? string.Empty : m_value.ToString(); }
        }

        /// <summary>Writes "ARGB colour;pattern;weight".</summary>
        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            // Colour is written as its ARGB integer and weight through XmlConvert, both
            // culture-invariant. So a solid line of weight 1.5 ends in ";Solid;1.5" whatever the
            // machine's culture.
            ILineDefinition value = isDefault ? m_defaultValue : m_value;
            if (value != null)
            {
                writer.WriteString(string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}",
                    value.Color.ToArgb(), value.Pattern, XmlConvert.ToString(value.Weight)));
            }
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            // Text that does not split into exactly three parts yields a default definition
            // instead of failing. With three parts, a bad number or pattern name throws. The
            // pattern name is parsed ignoring case.
            string[] parts = ReadElementText(reader).Trim().Split(';');
            LineDefinition value = new LineDefinition();
            if (parts.Length == 3)
            {
                value.Color = Color.FromArgb(int.Parse(parts[0], CultureInfo.InvariantCulture));
                value.Pattern = (LinePattern)Enum.Parse(typeof(LinePattern), parts[1], true);
                value.Weight = XmlConvert.ToDouble(parts[2]);
            }
            // Reading replaces the stored object rather than changing the existing one.
            if (isDefault)
            {
                m_defaultValue = value;
            }
            else
            {
                m_value = value;
            }
        }
    }

    /// <summary>
    /// The line definitions of the program settings. The list's definitions come first in the
    /// set's order (keys Line0, Line1, ...; position i of the order is definition i), the other
    /// parameters after them.
    /// </summary>
    [Serializable]
    public class PSetLineDefinitions : ParameterSet, IPSetLineDefinitions
    {
        /// <summary>
        /// List keys are this prefix plus a plain decimal number; no other key of the set begins
        /// with it.
        /// </summary>
        public const string KeyPrefix = "Line";
        public static readonly string KeySelectedPaneBorderLineDefinition = "SelectedPaneBorderLineDefinition";
        public static readonly string KeyBaselineLineDefinition = "BaselineLineDefinition";
        public static readonly string KeyTimeSegmentAnnotationLineDefinition = "TimeSegmentAnnotationLineDefinition";
        public static readonly string KeyPeakHighlightLineDefinition = "PeakHighlightLineDefinition";
        public static readonly string KeyBackgroundSpectrumLineDefinition = "BackgroundSpectrumLineDefinition";
        public static readonly string KeyBestIsotopePatternLineDefinition = "BestIsotopePatternLineDefinition";
        public static readonly string KeyChromatogramLinePreference = "ChromatogramLinePreference";
        public static readonly string KeyMsLinePreference = "MsLinePreference";
        public static readonly string KeyUvLinePreference = "UvLinePreference";
        public static readonly string KeyDeconvolutedMsLinePreference = "DeconvolutedMsLinePreference";
        public static readonly string KeyShowPlotGrid = "ShowPlotGrid";
        public static readonly string KeyPlotFontSize = "PlotFontSize";
        public static readonly string KeyPlotFontStyle = "PlotFontStyle";

        /// <summary>The colours plotted items take in turn.</summary>
        private static readonly Color[] DefaultColors =
        {
            Color.Blue, Color.Red, Color.Green, Color.Magenta, Color.DarkOrange,
            Color.Teal, Color.Purple, Color.Brown, Color.Olive, Color.Black,
        };

        public PSetLineDefinitions()
        {
            for (int i = 0; i < DefaultColors.Length; i++)
            {
                Put(KeyPrefix + i, new LineDefinitionParameter(new LineDefinition(DefaultColors[i], LinePattern.Solid, 1.0)), "Line " + (i + 1));
            }
            Put(KeySelectedPaneBorderLineDefinition, new LineDefinitionParameter(new LineDefinition(Color.Blue, LinePattern.Solid, 2.0)), "Selected pane border");
            Put(KeyBaselineLineDefinition, new LineDefinitionParameter(new LineDefinition(Color.Red, LinePattern.Solid, 1.0)), "Baseline");
            Put(KeyTimeSegmentAnnotationLineDefinition, new LineDefinitionParameter(new LineDefinition(Color.Gray, LinePattern.Dashed, 1.0)), "Time segment");
            Put(KeyPeakHighlightLineDefinition, new LineDefinitionParameter(new LineDefinition(Color.Orange, LinePattern.Solid, 1.0)), "Highlighted peak");
            Put(KeyBackgroundSpectrumLineDefinition, new LineDefinitionParameter(new LineDefinition(Color.Gray, LinePattern.Solid, 1.0)), "Background spectrum");
            Put(KeyBestIsotopePatternLineDefinition, new LineDefinitionParameter(new LineDefinition(Color.Red, LinePattern.Solid, 1.0)), "Best isotope pattern");
            Put(KeyChromatogramLinePreference, Preference(LinePreference.UseColour), "Chromatogram lines");
            Put(KeyMsLinePreference, Preference(LinePreference.UseColour), "Spectrum lines");
            Put(KeyUvLinePreference, Preference(LinePreference.UseColour), "UV spectrum lines");
            Put(KeyDeconvolutedMsLinePreference, Preference(LinePreference.UseColour), "Deconvoluted spectrum lines");
            Put(KeyShowPlotGrid, new BoolParameter(false), "Show grid");
            // Font size defaults to 8.25, is shown with two decimal places and is limited to 4
            // through 72 inclusive.
            DoubleParameter fontSize = new DoubleParameter(8.25, 8.25, DataValueType.Double, DataUnit.Dimensionless, DisplayPrecisionType.DecimalPlaces, 2);
            fontSize.SetLimits(new DoubleParameterLimit(4.0, 72.0, LimitType.Inclusive, LimitType.Inclusive));
            Put(KeyPlotFontSize, fontSize, "Font size");
            Put(KeyPlotFontStyle, new EnumParameter<FontStyle>(FontStyle.Regular), "Font style");
        }

        public PSetLineDefinitions(PSetLineDefinitions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetLineDefinitions(this);
        }

        private static EnumParameter<LinePreference> Preference(LinePreference value)
        {
            EnumParameter<LinePreference> parameter = new EnumParameter<LinePreference>(value);
            // Only these three values are accepted.
            parameter.ValueChoices = new LinePreference[] { LinePreference.UseColour, LinePreference.Fragment, LinePreference.BGRW };
            parameter.RestrictValueToChoices = true;
            return parameter;
        }

        private void Put(string key, IParameter parameter, string displayName)
        {
            // Every parameter gets its display name here before it is stored under its key.
            parameter.DisplayName = displayName;
            SetParameter(key, parameter);
        }

        private static bool IsListKey(string key)
        {
            int number;
            return key.StartsWith(KeyPrefix, StringComparison.Ordinal)
                && int.TryParse(key.Substring(KeyPrefix.Length), NumberStyles.None, CultureInfo.InvariantCulture, out number);
        }

        /// <summary>The keys in order.</summary>
        private string[] OrderedKeys()
        {
            // Copies the keys in the set's enumeration order, which list access treats as list
            // order.
            string[] keys = new string[Count];
            Keys.CopyTo(keys, 0);
            return keys;
        }

        public int ListCount
        {
            get
            {
                // Counts by scanning all keys each time. Nothing is cached, so the count follows
                // every rebuild or removal.
                int count = 0;
                foreach (string key in OrderedKeys())
                {
                    if (IsListKey(key))
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public ILineDefinition GetLineDefinition(int index)
        {
            // Out of range gives null. Otherwise position index of the order is taken, which is
            // definition index because list keys come first. The stored definition is returned, so
            // changing it changes the setting.
            if (index < 0 || index >= ListCount)
            {
                return null;
            }
            return ((LineDefinitionParameter)GetParameter(GetKeyForOrderIndex(index))).Value;
        }

        public void Append(ILineDefinition lineDefinition)
        {
            int count = ListCount;
            int number = count;
            while (ContainsKey(KeyPrefix + number))
            {
                number++;
            }
            // The parameter clones the definition, so the caller's object is never stored.
            LineDefinitionParameter parameter = new LineDefinitionParameter(lineDefinition);
            parameter.DisplayName = "Line " + (count + 1);
            string[] keys = OrderedKeys();
            string[] newKeys = new string[keys.Length + 1];
            IParameter[] parameters = new IParameter[keys.Length + 1];
            // The new entry goes at position count, right after the last list definition and
            // before the special lines. The set is then rebuilt in that order.
            for (int i = 0, j = 0; i < newKeys.Length; i++)
            {
                if (i == count)
                {
                    newKeys[i] = KeyPrefix + number;
                    parameters[i] = parameter;
                }
                else
                {
                    newKeys[i] = keys[j];
                    parameters[i] = GetParameter(keys[j]);
                    j++;
                }
            }
            Rebuild(newKeys, parameters);
        }

        public bool RemoveByIndex(int index)
        {
            if (index < 0 || index >= ListCount)
            {
                return false;
            }
            // Later definitions shift down one position but keep their keys, so key numbers need
            // not match positions.
            RemoveParameter(GetKeyForOrderIndex(index));
            RaiseValueChangeEvent();
            return true;
        }

        public void MoveUp(int index)
        {
            Swap(index, index - 1);
        }

        public void MoveDown(int index)
        {
            Swap(index, index + 1);
        }

        private void Swap(int index, int other)
        {
            int count = ListCount;
            // Both positions must lie inside the list. This keeps special lines from being moved
            // and makes MoveUp(0) and MoveDown on the last line no-ops.
            if (index < 0 || other < 0 || index >= count || other >= count)
            {
                return;
            }
            string[] keys = OrderedKeys();
            IParameter[] parameters = new IParameter[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                parameters[i] = GetParameter(keys[i]);
            }
            // Keys travel with their parameters, so after moves Line5 may sit at position 2.
            // Positions, not key numbers, define the list.
            string key = keys[index];
            keys[index] = keys[other];
            keys[other] = key;
            IParameter parameter = parameters[index];
            parameters[index] = parameters[other];
            parameters[other] = parameter;
            Rebuild(keys, parameters);
        }

        private void Rebuild(string[] keys, IParameter[] parameters)
        {
            // Clearing and re-adding in array order is how the new order is applied, and one
            // change event follows the whole rebuild.
            ClearParameters();
            for (int i = 0; i < keys.Length; i++)
            {
                AddParameter(keys[i], parameters[i]);
            }
            RaiseValueChangeEvent();
        }

        /// <summary>A list definition read from a file.</summary>
        protected override IParameter NewParameterForID(string internalID)
        {
            // Numbered list keys read from XML get an empty LineDefinitionParameter to read into,
            // so appended lines come back on load. Other keys go to the base set.
            return IsListKey(internalID) ? new LineDefinitionParameter() : base.NewParameterForID(internalID);
        }

        private ILineDefinition Line(string key)
        {
            // A missing key, or a parameter of another type, yields a new default definition that
            // is not stored. Changing it has no effect on the settings.
            LineDefinitionParameter parameter = GetParameter(key) as LineDefinitionParameter;
            return parameter == null ? new LineDefinition() : parameter.Value;
        }

        public ILineDefinition SelectedPaneBorderLineDefinition
        {
            get { return Line(KeySelectedPaneBorderLineDefinition); }
        }

        public ILineDefinition BaselineLineDefinition
        {
            get { return Line(KeyBaselineLineDefinition); }
        }

        public ILineDefinition TimeSegmentAnnotationLineDefinition
        {
            get { return Line(KeyTimeSegmentAnnotationLineDefinition); }
        }

        public ILineDefinition PeakHighlightLineDefinition
        {
            get { return Line(KeyPeakHighlightLineDefinition); }
        }

        public ILineDefinition BackgroundSpectrumLineDefinition
        {
            get { return Line(KeyBackgroundSpectrumLineDefinition); }
        }

        public ILineDefinition BestIsotopePatternLineDefinition
        {
            get { return Line(KeyBestIsotopePatternLineDefinition); }
        }

        public LinePreference ChromatogramLinePreference
        {
            // CurrentValue is an object, unboxed to the enum here and boxed back in the setter.
            get { return (LinePreference)GetParameter(KeyChromatogramLinePreference).CurrentValue; }
            set { GetParameter(KeyChromatogramLinePreference).CurrentValue = value; }
        }

        public LinePreference MsLinePreference
        {
            get { return (LinePreference)GetParameter(KeyMsLinePreference).CurrentValue; }
            set { GetParameter(KeyMsLinePreference).CurrentValue = value; }
        }

        public LinePreference UvLinePreference
        {
            get { return (LinePreference)GetParameter(KeyUvLinePreference).CurrentValue; }
            set { GetParameter(KeyUvLinePreference).CurrentValue = value; }
        }

        public LinePreference DeconvolutedMsLinePreference
        {
            get { return (LinePreference)GetParameter(KeyDeconvolutedMsLinePreference).CurrentValue; }
            set { GetParameter(KeyDeconvolutedMsLinePreference).CurrentValue = value; }
        }

        public bool ShowPlotGrid
        {
            get { return (bool)GetParameter(KeyShowPlotGrid).CurrentValue; }
            set { GetParameter(KeyShowPlotGrid).CurrentValue = value; }
        }

        public float PlotFontSize
        {
            // The parameter holds a boxed double, so it must be unboxed as double before narrowing
            // to float. Casting the object straight to float would throw; the setter widens back
            // to double.
            get { return (float)(double)GetParameter(KeyPlotFontSize).CurrentValue; }
            set { GetParameter(KeyPlotFontSize).CurrentValue = (double)value; }
        }

        public FontStyle PlotFontStyle
        {
            get { return (FontStyle)GetParameter(KeyPlotFontStyle).CurrentValue; }
            set { GetParameter(KeyPlotFontStyle).CurrentValue = value; }
        }
    }
}
