/*
 * Lays out one editor per listed key of a single parameter set and keeps the set and the editors
 * in step. Giving ParameterSets builds the table, then fills the editors from the set's current
 * values. A check box or drop-down writes its value as soon as it changes, while a text box writes
 * only when it is left. After any write, Changed lets the subclass react first and then CheckAll
 * refreshes the error and change icons against the original set. m_populating is raised whenever
 * code rather than the user writes into an editor, so that the editors' handlers do not send those
 * values back to the set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A parameter panel laid out from a list of keys of the parameter set it edits: a check box
    /// for a yes/no parameter, a drop-down list for a choice, a text box for a number, a text,
    /// a range ("a-b") or a list of ranges ("a-b, c, ..."). A typed value reaches the set when the
    /// box is left; invalid values get the error icon, changed values the change icon.
    /// </summary>
    public abstract class PlainParamPanel : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Row order follows this order; keys the set has no parameter for get no row.
        /// </summary>
        private readonly string[] m_keys;
        private readonly TableLayoutPanel m_table = new TableLayoutPanel();
        /// <summary>
        /// Holds only the keys the set had when Build ran, so Populate and CheckAll touch only
        /// parameters known to exist.
        /// </summary>
        private readonly Dictionary<string, Control> m_editors = new Dictionary<string, Control>();
        /// <summary>
        /// True while code writes into editors (Populate, restoring rejected text), so their change
        /// and validating handlers skip writing to the set and raising events.
        /// </summary>
        private bool m_populating;
        /// <summary>
        /// When false, CheckAll clears the error and change icons but still collects the error
        /// messages.
        /// </summary>
        private bool m_showErrorProviderIcons = true;
        /// <summary>
        /// Backing field of PartialDataChangeEvent, raised from OnTextChanged.
        /// </summary>
        private event ParamControlPartialDataEventHandler m_partialDataChange;

        protected PlainParamPanel(params string[] keys)
        {
            m_keys = keys;
            // Column 0 sizes to the labels and column 1 takes the rest of the width for the
            // editors.
            m_table.ColumnCount = 2;
            m_table.AutoSize = true;
            m_table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_table.Dock = DockStyle.Top;
            m_table.Padding = new Padding(6);
            m_table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            m_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            Controls.Add(m_table);
            // A tab smaller than the rows scrolls them.
            AutoScroll = true;
            // One slot: the panel edits only the first set it is given.
            m_PSets = new PSetReferences[1];
        }

        /// <summary>The set being edited (null before ParameterSets is given).</summary>
        protected IParameterSet CurrentSet
        {
            // Reads only slot 0, matching the ParameterSets setter, which keeps only the first
            // element.
            get { return (m_PSets != null && m_PSets.Length > 0) ? m_PSets[0].CurrentPSet : null; }
        }

        protected IParameterSet OriginalSet
        {
            get { return (m_PSets != null && m_PSets.Length > 0) ? m_PSets[0].OriginalPSet : null; }
        }

        /// <summary>The editor of a key (null when the set has no such parameter).</summary>
        protected Control Editor(string key)
        {
            // Keys the set had no parameter for were never added by Build, so they give null.
            Control editor;
            return m_editors.TryGetValue(key, out editor) ? editor : null;
        }

        /// <summary>Reads a list of ranges typed for a key; null when the text is no list of ranges.</summary>
        protected virtual RangeCollection ParseRanges(string key, string text)
        {
            // Pieces may be separated by commas or semicolons, and empty pieces are dropped, so an
            // empty or ",," text gives an empty collection rather than null. A single bad piece
            // makes the whole text invalid. For example, "100-200; 300" gives [100,200] and
            // [300,300].
            RangeCollection ranges = new RangeCollection();
            foreach (string part in text.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                IRange range = ParseRange(part);
                if (range == null)
                {
                    return null;
                }
                ranges.Add(range);
            }
            return ranges;
        }

        /// <summary>Reads "a-b" or "a" (a range of one value); null when it is neither.</summary>
        protected static IRange ParseRange(string text)
        {
            // Surrounding spaces are dropped so " 5 - 7 " parses like "5-7".
            string trimmed = text.Trim();
            if (trimmed.Length == 0)
            {
                return null;
            }
            // The dash that separates the two values is the first one after the first character
            // (the first may be a sign).
            int dash = trimmed.IndexOf('-', 1);
            double min, max;
            // With no dash after the first character the text is one value, so "-5" gives [-5,-5].
            // "-5-3" splits at index 2 into -5 and 3, and "5--3" splits at index 1 into 5 and -3.
            if (dash < 0)
            {
                if (!double.TryParse(trimmed, NumberStyles.Float, CultureInfo.CurrentCulture, out min))
                {
                    return null;
                }
                return new MinMaxRange(min, min);
            }
            if (!double.TryParse(trimmed.Substring(0, dash), NumberStyles.Float, CultureInfo.CurrentCulture, out min)
                || !double.TryParse(trimmed.Substring(dash + 1), NumberStyles.Float, CultureInfo.CurrentCulture, out max))
            {
                return null;
            }
            // Reversed ends are put in order, so "20-10" gives [10,20].
            return new MinMaxRange(Math.Min(min, max), Math.Max(min, max));
        }

        /// <summary>Shows a list of ranges as it is typed.</summary>
        protected virtual string FormatRanges(string key, RangeCollection ranges)
        {
            // A null collection shows as an empty box, which OnTextValidating reads back as an
            // empty collection.
            if (ranges == null)
            {
                return string.Empty;
            }
            List<string> parts = new List<string>();
            foreach (IRange range in ranges)
            {
                parts.Add(FormatRange(range));
            }
            // Joined with ", " so that ParseRanges reads the shown text back into the same ranges.
            return string.Join(", ", parts.ToArray());
        }

        protected static string FormatRange(IRange range)
        {
            // An empty range (no limits) shows as an empty box.
            if (range == null || range.IsEmpty())
            {
                return string.Empty;
            }
            // A one-value range shows without a dash, the "a" form that ParseRange reads back.
            if (range.Min == range.Max)
            {
                return range.Min.ToString(CultureInfo.CurrentCulture);
            }
            // A negative minimum shows as e.g. "-5-3", which ParseRange still splits correctly
            // because it looks for the dash only after the first character.
            return range.Min.ToString(CultureInfo.CurrentCulture) + "-" + range.Max.ToString(CultureInfo.CurrentCulture);
        }

        #region layout and display

        /// <summary>
        /// Requires CurrentSet to be non-null, because set[key] is indexed directly. It recreates
        /// every editor and label, so the dictionary and the table start empty each time. A check
        /// box spans both columns and carries the parameter's display name itself; every other
        /// editor gets a label in column 0.
        /// </summary>
        private void Build()
        {
            IParameterSet set = CurrentSet;
            // Layout is suspended while rows are added and resumed once at the end.
            m_table.SuspendLayout();
            m_table.Controls.Clear();
            m_editors.Clear();
            int row = 0;
            foreach (string key in m_keys)
            {
                IParameter parameter = set[key];
                if (parameter == null)
                {
                    continue;
                }
                Control editor = CreateEditor(parameter);
                // The key stored in Tag is how ParameterOf and Changed find the parameter behind
                // an editor.
                editor.Tag = key;
                editor.Name = key;
                m_editors[key] = editor;
                // RowCount grows only for added rows, so skipped keys leave no empty rows.
                m_table.RowCount = row + 1;
                if (editor is CheckBox)
                {
                    editor.Text = parameter.DisplayName;
                    m_table.Controls.Add(editor, 0, row);
                    m_table.SetColumnSpan(editor, 2);
                }
                else
                {
                    Label label = new Label();
                    label.Text = parameter.DisplayName;
                    label.AutoSize = true;
                    label.Anchor = AnchorStyles.Left;
                    m_table.Controls.Add(label, 0, row);
                    editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                    m_table.Controls.Add(editor, 1, row);
                }
                row++;
            }
            m_table.ResumeLayout(true);
        }

        /// <summary>
        /// Checked in order: a yes/no parameter gets a check box, a parameter whose current value
        /// is an enum gets a drop-down, and everything else gets a text box. A text box reports
        /// typing only through TextChanged; its value reaches the set on Validating.
        /// </summary>
        private Control CreateEditor(IParameter parameter)
        {
            if (parameter is IBoolParameter)
            {
                CheckBox box = new CheckBox();
                box.AutoSize = true;
                box.CheckedChanged += OnCheckedChanged;
                return box;
            }
            if (parameter.CurrentValue is Enum)
            {
                ComboBox combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                foreach (object choice in Choices(parameter))
                {
                    combo.Items.Add(choice);
                }
                combo.SelectedIndexChanged += OnChoiceChanged;
                return combo;
            }
            TextBox text = new TextBox();
            text.Validating += OnTextValidating;
            text.TextChanged += OnTextChanged;
            return text;
        }

        /// <summary>The choices of a choice parameter: its value choices, or every member of its enum.</summary>
        private static IEnumerable<object> Choices(IParameter parameter)
        {
            // Looked up by reflection: a property named ValueChoices that returns a non-empty
            // array supplies the list; otherwise every value of the enum type of the current value
            // is offered.
            PropertyInfo choicesProperty = parameter.GetType().GetProperty("ValueChoices");
            Array choices = choicesProperty == null ? null : choicesProperty.GetValue(parameter, null) as Array;
            if (choices == null || choices.Length == 0)
            {
                choices = Enum.GetValues(parameter.CurrentValue.GetType());
            }
            // Equal values appear once, in first-seen order, so enum members sharing a value give
            // a single entry.
            List<object> list = new List<object>();
            foreach (object choice in choices)
            {
                if (!list.Contains(choice))
                {
                    list.Add(choice);
                }
            }
            return list;
        }

        /// <summary>
        /// Writes every editor from the set under m_populating, then refreshes the icons. It is
        /// called after Build and after a successful Default or Reset.
        /// </summary>
        private void Populate()
        {
            IParameterSet set = CurrentSet;
            if (set == null)
            {
                return;
            }
            m_populating = true;
            try
            {
                foreach (KeyValuePair<string, Control> pair in m_editors)
                {
                    IParameter parameter = set[pair.Key];
                    CheckBox box = pair.Value as CheckBox;
                    ComboBox combo = pair.Value as ComboBox;
                    if (box != null)
                    {
                        // A check box exists only for a yes/no parameter, so its current value is
                        // cast to bool.
                        box.Checked = (bool)parameter.CurrentValue;
                    }
                    else if (combo != null)
                    {
                        combo.SelectedItem = parameter.CurrentValue;
                    }
                    else
                    {
                        pair.Value.Text = ValueText(pair.Key, parameter);
                    }
                }
            }
            finally
            {
                m_populating = false;
            }
            CheckAll();
        }

        /// <summary>
        /// Range collections are checked before single ranges, then lists of texts; any other
        /// parameter shows its ValueString.
        /// </summary>
        private string ValueText(string key, IParameter parameter)
        {
            IRangeCollectionParameter rangesParameter = parameter as IRangeCollectionParameter;
            if (rangesParameter != null)
            {
                return FormatRanges(key, rangesParameter.Value);
            }
            IRangeParameter rangeParameter = parameter as IRangeParameter;
            if (rangeParameter != null)
            {
                return FormatRange(rangeParameter.Value);
            }
            IStringCollectionParameter textsParameter = parameter as IStringCollectionParameter;
            if (textsParameter != null)
            {
                return textsParameter.Value == null ? string.Empty : string.Join(", ", new List<string>(textsParameter.Value).ToArray());
            }
            return parameter.ValueString;
        }

        #endregion

        #region editing

        /// <summary>
        /// Gives null when the sender is no control, has no key in Tag, or no set is loaded.
        /// </summary>
        private IParameter ParameterOf(object editor)
        {
            Control control = editor as Control;
            IParameterSet set = CurrentSet;
            return (control == null || set == null || control.Tag == null) ? null : set[control.Tag.ToString()];
        }

        private void OnCheckedChanged(object sender, EventArgs e)
        {
            if (m_populating)
            {
                return;
            }
            IParameter parameter = ParameterOf(sender);
            if (parameter != null)
            {
                // A check box writes to the set at once, with no separate validation step.
                parameter.CurrentValue = ((CheckBox)sender).Checked;
                Changed((Control)sender);
            }
        }

        private void OnChoiceChanged(object sender, EventArgs e)
        {
            if (m_populating)
            {
                return;
            }
            IParameter parameter = ParameterOf(sender);
            ComboBox combo = (ComboBox)sender;
            // A cleared selection (null) is ignored and leaves the value unchanged.
            if (parameter != null && combo.SelectedItem != null)
            {
                parameter.CurrentValue = combo.SelectedItem;
                Changed(combo);
            }
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // This only tells the host that typing happened; the text is not yet in the set.
            if (!m_populating && m_partialDataChange != null)
            {
                m_partialDataChange(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Parses the trimmed text according to the parameter's type and assigns it on success. On
        /// failure it shows a warning and puts back the set's value. e.Cancel is never set, so
        /// focus always leaves the box.
        /// </summary>
        private void OnTextValidating(object sender, CancelEventArgs e)
        {
            if (m_populating)
            {
                return;
            }
            TextBox box = (TextBox)sender;
            IParameter parameter = ParameterOf(box);
            if (parameter == null)
            {
                return;
            }
            string key = box.Tag.ToString();
            // Parsing uses the trimmed text, but a plain text parameter below receives box.Text
            // untrimmed.
            string text = box.Text.Trim();
            string problem = null;
            if (parameter is ILongParameter)
            {
                long value;
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
                {
                    ((ILongParameter)parameter).Value = value;
                }
                else
                {
                    problem = text;
                }
            }
            else if (parameter is IDoubleParameter)
            {
                double value;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                {
                    ((IDoubleParameter)parameter).Value = value;
                }
                else
                {
                    problem = text;
                }
            }
            else if (parameter is IRangeCollectionParameter)
            {
                // An empty box means an empty collection, not an invalid entry.
                RangeCollection ranges = text.Length == 0 ? new RangeCollection() : ParseRanges(key, text);
                if (ranges != null)
                {
                    // The unit and value type of the old collection are copied onto the parsed
                    // one, so retyping values keeps them.
                    RangeCollection old = ((IRangeCollectionParameter)parameter).Value;
                    if (old != null)
                    {
                        ranges.DataUnit = old.DataUnit;
                        ranges.DataValueType = old.DataValueType;
                    }
                    ((IRangeCollectionParameter)parameter).Value = ranges;
                }
                else
                {
                    problem = text;
                }
            }
            else if (parameter is IRangeParameter)
            {
                // An empty box is accepted and sets the range to null.
                IRange range = ParseRange(text);
                if (range != null || text.Length == 0)
                {
                    IRange old = ((IRangeParameter)parameter).Value;
                    if (range != null && old != null)
                    {
                        range.DataUnit = old.DataUnit;
                        range.DataValueType = old.DataValueType;
                    }
                    ((IRangeParameter)parameter).Value = range;
                }
                else
                {
                    problem = text;
                }
            }
            else if (parameter is IStringParameter)
            {
                ((IStringParameter)parameter).Value = box.Text;
            }
            else if (parameter is IStringCollectionParameter)
            {
                // A list of texts is typed separated by commas.
                CoreList<string> values = new CoreList<string>();
                // A text list accepts semicolons as well as commas; pieces that are blank after
                // trimming are dropped.
                foreach (string part in text.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (part.Trim().Length > 0)
                    {
                        values.Add(part.Trim());
                    }
                }
                ((IStringCollectionParameter)parameter).Value = values;
            }
            // Only the number and range branches set problem, so a text or an unhandled parameter
            // type never gets this warning.
            if (problem != null)
            {
                // Text that is no value of the parameter is put back; the warning says why.
                m_WarningProvider.SetError(box, string.Format(CultureInfo.CurrentCulture, "'{0}' is not a valid value. {1}", problem, parameter.LimitString(true)));
                // The restore is done under m_populating so that the text change does not raise
                // the partial-data event.
                m_populating = true;
                box.Text = ValueText(key, parameter);
                m_populating = false;
            }
            else
            {
                m_WarningProvider.SetError(box, string.Empty);
                // Valid input is shown again in its formatted form; for example, "20-10" typed
                // into a range box becomes "10-20".
                box.Text = ValueText(key, parameter);
            }
            // This runs for rejected input as well, so the subclass and the icons still see the
            // set's value.
            Changed(box);
        }

        /// <summary>A value changed: the subclass reacts, then the icons follow.</summary>
        private void Changed(Control editor)
        {
            // The subclass runs first, so any values it changes are covered by the following
            // CheckAll.
            OnValueChanged(editor.Tag.ToString());
            CheckAll();
        }

        /// <summary>Called after a value of the key reached the set (e.g. to enable other boxes).</summary>
        protected virtual void OnValueChanged(string key)
        {
        }

        /// <summary>Sets the error and change icons of every box and tells the host.</summary>
        private void CheckAll()
        {
            // Without a current set there are no editors to mark.
            IParameterSet current = CurrentSet;
            IParameterSet original = OriginalSet;
            if (current == null)
            {
                return;
            }
            List<string> errors = new List<string>();
            foreach (KeyValuePair<string, Control> pair in m_editors)
            {
                IParameter parameter = current[pair.Key];
                // Each parameter validates itself; messages are collected whether or not icons are
                // shown.
                bool valid = parameter.Validate();
                string error = valid ? string.Empty : parameter.ValidationMessage;
                m_ErrorProvider.SetError(pair.Value, m_showErrorProviderIcons ? error : string.Empty);
                if (!valid)
                {
                    errors.Add(error);
                }
                IParameter originalParameter = original == null ? null : original[pair.Key];
                // A parameter counts as changed only when the original set has it and Equals
                // reports a difference; the change icon's text shows the original ValueString.
                bool changed = originalParameter != null && !parameter.Equals(originalParameter);
                m_ChangeProvider.SetError(pair.Value, (changed && m_showErrorProviderIcons)
                    ? string.Format(CultureInfo.CurrentCulture, Properties.Resources.ValueChangedOriginalValue_0, originalParameter.ValueString)
                    : string.Empty);
            }
            // ErrorMessage returns this joined text first.
            m_ErrorInfo = string.Join(Environment.NewLine, errors.ToArray());
            FireIndicatorIconChangeEvent(EventArgs.Empty);
        }

        #endregion

        #region IParamControl

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        string IParamControl.ErrorMessage
        {
            get
            {
                IParameterSet current = CurrentSet;
                if (current != null && !current.Validate())
                {
                    // When the set fails validation but no editor collected a message, the base
                    // indicator's message is used.
                    return string.IsNullOrEmpty(m_ErrorInfo) ? ((IIndicatorIcon)this).ErrorMessage : m_ErrorInfo;
                }
                return string.Empty;
            }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            return AreCurrentSetsValid();
        }

        bool IParamControl.AreParameterSetsEqual()
        {
            return AreAllParameterSetsEqual();
        }

        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_showErrorProviderIcons; }
            set
            {
                m_showErrorProviderIcons = value;
                // Runs CheckAll at once so the icons appear or disappear immediately.
                CheckAll();
            }
        }

        void IParamControl.Default()
        {
            // The editors are refilled only when the base method reports success.
            if (SetParameterSetsToDefault())
            {
                Populate();
            }
        }

        void IParamControl.Reset()
        {
            if (ResetUIControl())
            {
                Populate();
            }
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            get { return m_PSets; }
            // Only the first element is kept. A null or empty value leaves the slot empty and,
            // with no current set, the existing editors are neither rebuilt nor refilled.
            set
            {
                m_PSets = new PSetReferences[1];
                if (value != null && value.Length > 0)
                {
                    m_PSets[0] = value[0];
                }
                if (CurrentSet != null)
                {
                    Build();
                    Populate();
                }
            }
        }

        /// <summary>Raised while the user types, before the text reaches the set.</summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            // Handlers are stored in m_partialDataChange, which OnTextChanged raises while the
            // user types.
            add { m_partialDataChange += value; }
            remove { m_partialDataChange -= value; }
        }

        #endregion
    }

    /// <summary>
    /// The MS tab of the extract-chromatogram panel: which scans (MS level, scan type, polarity,
    /// data format), the m/z values and precursors, the time range and how chromatograms are
    /// summed. Single m/z values are widened by the set's expansion (advanced tab).
    /// </summary>
    public class MSChromControl : PlainParamPanel
    {
        /// <summary>
        /// These keys become the rows, in this order.
        /// </summary>
        public MSChromControl()
            : base(PSetExtractChrom.KeyMSLevelFilter, PSetExtractChrom.KeyMSScanTypeFilter, PSetExtractChrom.KeyIonPolarityFilter,
                   PSetExtractChrom.KeyIncludeMassRanges, PSetExtractChrom.KeyMzOfInterestFilter, PSetExtractChrom.KeyScanRange,
                   PSetExtractChrom.KeyDesiredMSStorage, PSetExtractChrom.KeySingleChromatogram, PSetExtractChrom.KeyDoCycleSum,
                   PSetExtractChrom.KeyExtractOneChromatogramPerScanSegment)
        {
            Name = "MSChromControl";
        }

        /// <summary>
        /// Only the include mass ranges key uses the set's expansion; every other key uses the
        /// plain range parsing.
        /// </summary>
        protected override RangeCollection ParseRanges(string key, string text)
        {
            PSetExtractChrom set = CurrentSet as PSetExtractChrom;
            if (set == null || key != PSetExtractChrom.KeyIncludeMassRanges)
            {
                return base.ParseRanges(key, text);
            }
            // Typed m/z values take the width of the set's single m/z expansion (twice the +/- width,
            // in ppm for the ppm mode, as the exclusion panel passes it).
            try
            {
                // Any failure while reading the settings or the text gives null, so the box is
                // treated as invalid and its text is put back.
                SingleMzExpansionMode mode = (SingleMzExpansionMode)set[PSetExtractChrom.KeySingleMzExpansionMode].CurrentValue;
                // The width passed is twice the stored +/- width, taken from the ppm or the m/z
                // setting according to the mode. For example, a ppm width of 10 passes 20. The
                // asymmetric low and high widths and the mode are passed as they are.
                return UIControlUtilities.CreateRangeCollection(text, 2 * (double)set[mode == SingleMzExpansionMode.PPM
                    ? PSetExtractChrom.KeySinglePpmWidth : PSetExtractChrom.KeySingleMzWidth].CurrentValue,
                    (double)set[PSetExtractChrom.KeyAsymmetricMzWidthLow].CurrentValue,
                    (double)set[PSetExtractChrom.KeyAsymmetricMzWidthHigh].CurrentValue, mode);
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected override string FormatRanges(string key, RangeCollection ranges)
        {
            if (key == PSetExtractChrom.KeyIncludeMassRanges && ranges != null)
            {
                // Mass ranges are shown by the same utility class that parses them, instead of the
                // plain "a-b" form.
                return UIControlUtilities.PrepareStringForMassRange(ranges);
            }
            return base.FormatRanges(key, ranges);
        }
    }

    /// <summary>The tab of the extract-chromatogram panel for UV, ADC and other devices: which device and signal.</summary>
    public class OtherChromControl : PlainParamPanel
    {
        /// <summary>
        /// The keys of the device and signal rows.
        /// </summary>
        public OtherChromControl()
            : base(PSetExtractChrom.KeyDeviceName, PSetExtractChrom.KeyOrdinalNumber, PSetExtractChrom.KeySignalName,
                   PSetExtractChrom.KeySignalDescription)
        {
            Name = "OtherChromControl";
        }
    }

    /// <summary>The formula source tab of find by formula: the formulas to find come from the compound
    /// database (the database tab), or the formulas listed here (typed separated by commas).</summary>
    public class FindCpdsFormulaSourceControl : PlainParamPanel
    {
        public FindCpdsFormulaSourceControl()
            : base(PSetFindCpdsFormula.KeyFormulaSourceToConfirm, PSetFindCpdsFormula.KeySpecifiedFormulas)
        {
            // The name identifies the panel; Dock = Fill lets it take the whole tab page.
            Name = "FindCpdsFormulaSourceControl";
            // No designed size: the panel fills its tab page.
            Dock = DockStyle.Fill;
        }
    }

    /// <summary>The database tab of find by formula (and of the compound database search): the path of the
    /// compound database (.csv, .cdb, ...).</summary>
    public class CpdDatabaseLocationControl : PlainParamPanel
    {
        public CpdDatabaseLocationControl()
            : base(PSetCpdDatabase.KeyDatabasePath)
        {
            // The name identifies the panel; its only row is the database path text box.
            Name = "CpdDatabaseLocationControl";
            // No designed size: the panel fills its tab page.
            Dock = DockStyle.Fill;
        }
    }

    /// <summary>The limits tab of the standalone formula calculator: the formula generation limits panel.</summary>
    public class FormulaCalculatorLimitsControl : FormulaGeneratorLimitsControl
    {
    }
}
