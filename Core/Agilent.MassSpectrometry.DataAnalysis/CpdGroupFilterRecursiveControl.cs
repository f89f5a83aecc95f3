/*
 * Binds a set of WinForms controls to the keys of a PSetCpdGroupFilters, writes user edits into
 * the current parameter set and marks each control whose value differs from the original set. Each
 * control's Tag holds the parameter key it edits, and the same keys pick the values shown in
 * PopulateUIControl and compared in CheckForChangedParamAndSetIcon. A host assigns
 * IParamControl.ParameterSets, which extracts the current and original sets, fills the controls
 * and refreshes the icons. Every change handler first detaches all handlers with
 * DisableEventHandlers and ends with EnableEventHandlers, so values written from code don't
 * re-enter the handlers, and each reattach also refreshes the change icons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.GraphicsInfo;
using Agilent.MassSpectrometry.UI;

using Agilent.MassSpectrometry.CustomQAUI;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class CpdGroupFilterRecursiveControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Both sets stay null until ParameterSets is assigned; PopulateUIControl and
        /// CheckForChangedParamAndSetIcon return early while that is so.
        /// </summary>
        PSetCpdGroupFilters m_origParameterSet; // original parameter values based on which the control is configured
        PSetCpdGroupFilters m_currParameterSet; // the parameter values currently held by the controls

        // ============================================================================
        // Private fields.
        // ----------------------------------------------------------------------------

        bool                m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Maps each checkbox's parameter key to the text box whose value that checkbox switches
        /// on; every checkbox in the group boxes needs an entry, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<string, TextBox> m_CheckBoxTextBoxMap;


        // ============================================================================
        public event ParamControlPartialDataEventHandler  PartialDataChangeEvent;

        // ============================================================================
        // Initialization.
        // ----------------------------------------------------------------------------
        public CpdGroupFilterRecursiveControl()
            : base()
        {
            // Creates the controls before their Tags are set and before any handler is attached.
            InitializeComponent();

            AssociateControlsWithParameters();
            
            m_Timer.Tick += new EventHandler(OnTimerTick);
            // Holds a single reference; the ParameterSets setter copies only the first element of
            // what it is given.
            m_PSets = new PSetReferences[1];

            // Must be built before EnableEventHandlers, because the icon refresh it triggers looks
            // up every checkbox's text box here.
            m_CheckBoxTextBoxMap = new Dictionary<string, TextBox> {
                {PSetCpdGroupFilters.KeyHeightAbsoluteEnabled, tbHeightAbs},
                {PSetCpdGroupFilters.KeyHeightRelativeEnabled, tbHeightRel },
                {PSetCpdGroupFilters.KeyTgtScoreMinEnabled, tbScoreTgt},
                {PSetCpdGroupFilters.KeyLimitToLargestNEnabled, tbLargestNCpds } };

            // The only attach not preceded by a detach; a second unpaired call would subscribe
            // every handler twice.
            EnableEventHandlers();
        }

        // ============================================================================
        bool IParamControl.AreParameterSetsEqual()
        {
            return AreAllParameterSetsEqual();
        }

        // ------------------------------------------------------------------
        IParameterSet IParamControl.CurrentParameterSet
        {
            // The single-set properties are not supported here; hosts must go through
            // ParameterSets.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        // ------------------------------------------------------------------
        void IParamControl.Default()
        {
            // When the defaults cannot be applied, the controls and icons are left as they are.
            if (!SetParameterSetsToDefault())
                return;
            PopulateUIControl();
            CheckForChangesAndSetIcon();
        }

        // ------------------------------------------------------------------
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        // ------------------------------------------------------------------
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        // ------------------------------------------------------------------
        bool IParamControl.IsCurrentSetValid()
        {
            return AreCurrentSetsValid();
        }

        // ------------------------------------------------------------------
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        // ------------------------------------------------------------------
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A zero-length array throws IndexOutOfRangeException; elements beyond the first
                // are ignored.
                m_PSets[0] = value[0];
                // The current set receives edits, while the original set is only read, as the
                // baseline for change icons.
                m_currParameterSet = PSetReferenceUtilities.CurrentPSet<PSetCpdGroupFilters>(m_PSets);
                m_origParameterSet = PSetReferenceUtilities.OriginalPSet<PSetCpdGroupFilters>(m_PSets);
                PopulateUIControl();
                CheckForChangesAndSetIcon();
            }
        }

        // ------------------------------------------------------------------
        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return m_ShowErrorProviderIcons;
            }
            set
            {
                m_ShowErrorProviderIcons = value;
            }
        }

        // ============================================================================
        void IParamControl.Reset()
        {
            // Same pattern as Default: repopulate and refresh icons only when the reset succeeded.
            if (!ResetUIControl())
                return;
            PopulateUIControl();
            CheckForChangesAndSetIcon();
        }

        // ============================================================================
        // Event handling.
        // ----------------------------------------------------------------------------
        void OnTimerTick(object sender, EventArgs e)
        {
            // The timer is handed to UIControlUtilities, which AssignValueToParameter also passes
            // it to.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        // ============================================================================
        void DisableEventHandlers()
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method.
            foreach (ComboBox cb in ControlsOfType<ComboBox>())
            {
                cb.SelectedIndexChanged -= new System.EventHandler(ComboBox_SelectionChanged);
            }
            foreach (RadioButton rb in ControlsOfType<RadioButton>())
            {
                rb.CheckedChanged -= new System.EventHandler(RadioButton_CheckedChanged);
            }
            foreach (CheckBox cb in ControlsOfType<CheckBox>())
            {
                cb.CheckedChanged -= new System.EventHandler(CheckBox_CheckChanged);
            }
            foreach (TextBox tb in ControlsOfType<TextBox>())
            {
                tb.Validating -= new CancelEventHandler(TextBox_Validating);
            }
        }

        // ----------------------------------------------------------------------------
        void EnableEventHandlers()
        {
            foreach (ComboBox cb in ControlsOfType<ComboBox>())
            {
                cb.SelectedIndexChanged += new System.EventHandler(ComboBox_SelectionChanged);
            }
            foreach (RadioButton rb in ControlsOfType<RadioButton>())
            {
                rb.CheckedChanged += new System.EventHandler(RadioButton_CheckedChanged);
            }
            foreach (CheckBox cb in ControlsOfType<CheckBox>())
            {
                cb.CheckedChanged += new System.EventHandler(CheckBox_CheckChanged);
            }
            foreach (TextBox tb in ControlsOfType<TextBox>())
            {
                tb.Validating += new CancelEventHandler(TextBox_Validating);
            }
            // Reattaching also refreshes change icons and the enabled state of text boxes and the
            // frequency group.
            CheckForChangesAndSetIcon();
        }

        // ----------------------------------------------------------------------------
        void ComboBox_SelectionChanged(object sender, EventArgs e)
        {
            // Detached first, because UpdateFrequencyTextBox sets tbFrequency.Text, which would
            // otherwise reach TextBox_Validating.
            DisableEventHandlers();
            string strFilterMode = (sender as ComboBox).SelectedItem as string;
            // Maps the display text back to its enum value by matching GetEnumString over the
            // parameter's choices; Single throws if no choice, or more than one, has that text.
            m_currParameterSet.FrequencyFilterMode =
                ((m_currParameterSet[PSetCpdGroupFilters.KeyFrequencyFilterMode] as EnumParameter<CpdGroupFrequencyFilterMode>).ValueChoices)
                .Single((ffm) => strFilterMode == BaseUtilities.GetEnumString(ffm, true));
            // Switches the frequency box to the key and value of the newly chosen mode.
            UpdateFrequencyTextBox();
            EnableEventHandlers();
        }

        /// <summary>
        /// Points tbFrequency at one of two parameters, so the same box edits either a file count
        /// or a percentage; an unmatched mode leaves its Tag and Text unchanged.
        /// </summary>
        void UpdateFrequencyTextBox()
        {
            switch (m_currParameterSet.FrequencyFilterMode)
            {
                case CpdGroupFrequencyFilterMode.Abs:
                    // For example, choosing the Abs mode makes the box edit FrequencyMin and show
                    // its current value; a later validation writes to that key.
                    tbFrequency.Tag = PSetCpdGroupFilters.KeyFrequencyMin;
                    tbFrequency.Text = m_currParameterSet.FrequencyMin.ToString();
                    break;

                case CpdGroupFrequencyFilterMode.Pct:
                    tbFrequency.Tag = PSetCpdGroupFilters.KeyFrequencyMinPct;
                    tbFrequency.Text = m_currParameterSet.FrequencyMinPct.ToString();
                    break;
                default:
                    break;
            }
        }

        // ----------------------------------------------------------------------------
        void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // All three buttons share KeyFrequencyGroup, so the group is redrawn by hand: clear
            // all three, then check the sender.
            DisableEventHandlers();
            rbAllSamples.Checked = false;
            rbAtLeastOneSampleGroup.Checked = false;
            rbEachSampleGroup.Checked = false;

            // The sender is taken as the selected button whatever its own Checked state, and its
            // mode is written to FrequencyGroup.
            if (sender == rbAllSamples)
            {
                rbAllSamples.Checked = true;
                m_currParameterSet.FrequencyGroup = CpdGroupFilterMode.AcrossAllSamples;
            }
            else if (sender == rbAtLeastOneSampleGroup)
            {
                rbAtLeastOneSampleGroup.Checked = true;
                m_currParameterSet.FrequencyGroup = CpdGroupFilterMode.AtLeastOneSampleGrp;
            }
            else if (sender == rbEachSampleGroup)
            {
                rbEachSampleGroup.Checked = true;
                m_currParameterSet.FrequencyGroup = CpdGroupFilterMode.EachSampleGrp;
            }
            EnableEventHandlers();
        }

        // ----------------------------------------------------------------------------
        void CheckBox_CheckChanged(object sender, EventArgs e)
        {
            // Only the enabled flag is written here; the text box enable state and the frequency
            // group state are refreshed by EnableEventHandlers at the end.
            DisableEventHandlers();

            if (sender == cbHeightAbs) {
                m_currParameterSet.HeightAbsoluteEnabled = cbHeightAbs.Checked;
            }
            if (sender == cbHeightRel) {
                m_currParameterSet.HeightRelativeEnabled = cbHeightRel.Checked;
            }
            if (sender == cbLargestNCpds) {
                m_currParameterSet.LimitToLargestNEnabled = cbLargestNCpds.Checked;
            }
            if (sender == cbScoreTgt) {
                m_currParameterSet.TgtScoreMinEnabled = cbScoreTgt.Checked;
            }

            EnableEventHandlers();
        }

        /// <summary>
        /// Attached as a CancelEventHandler; the cast recovers the CancelEventArgs that
        /// AssignValueToParameter receives.
        /// </summary>
        void TextBox_Validating(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Icons are reset and recomputed only when the value was assigned; on false, the icons
            // are left as the utility set them.
            if ( AssignValueToParameter(textBox, e as CancelEventArgs) )
            {
                ClearIcons(textBox);
                CheckForChangedParamAndSetIcon(textBox);
            }
        }

        // ============================================================================
        IEnumerable<T> ControlsOfType<T>()
        {
            // Looks only one level down, into group boxes that sit directly on this control; a
            // control placed outside a group box is never populated, wired or checked.
            return this.Controls.OfType<GroupBox>().SelectMany(gb => gb.Controls.OfType<T>());
        }

        // ============================================================================
        void AssociateControlsWithParameters()
        {
            // Tags are the parameter keys that every lookup by cb.Tag or tb.Tag relies on;
            // tbFrequency gets its Tag from UpdateFrequencyTextBox instead.
            ddlFrequencyMode.Tag = PSetCpdGroupFilters.KeyFrequencyFilterMode;
            // The three radio buttons share a key, which is why only the checked one is compared
            // for changes.
            rbAllSamples.Tag = PSetCpdGroupFilters.KeyFrequencyGroup;
            rbAtLeastOneSampleGroup.Tag = PSetCpdGroupFilters.KeyFrequencyGroup;
            rbEachSampleGroup.Tag = PSetCpdGroupFilters.KeyFrequencyGroup;
            cbHeightAbs.Tag = PSetCpdGroupFilters.KeyHeightAbsoluteEnabled;
            cbHeightRel.Tag = PSetCpdGroupFilters.KeyHeightRelativeEnabled;
            cbLargestNCpds.Tag = PSetCpdGroupFilters.KeyLimitToLargestNEnabled;
            cbScoreTgt.Tag = PSetCpdGroupFilters.KeyTgtScoreMinEnabled;
            tbHeightAbs.Tag = PSetCpdGroupFilters.KeyHeightAbsolute;
            tbHeightRel.Tag = PSetCpdGroupFilters.KeyHeightRelative;
            tbLargestNCpds.Tag = PSetCpdGroupFilters.KeyLimitToLargestN;
            tbScoreTgt.Tag = PSetCpdGroupFilters.KeyTgtScoreMin;
        }


        // ============================================================================
        void PopulateUIControl()
        {
            // Nothing is shown until ParameterSets has supplied a current set.
            if (m_currParameterSet == null) return;

            DisableEventHandlers();
            // Replaces the designer's item texts with the display strings of the enum choices, so
            // SelectedItem and ComboBox_SelectionChanged match on the same strings.
            ddlFrequencyMode.Items.Clear();
            var valueChoices = (m_currParameterSet[PSetCpdGroupFilters.KeyFrequencyFilterMode] as EnumParameter<CpdGroupFrequencyFilterMode>).ValueChoices;
            foreach(CpdGroupFrequencyFilterMode ffm in valueChoices) {
                ddlFrequencyMode.Items.Add(BaseUtilities.GetEnumString(ffm, true));
            }
            ddlFrequencyMode.SelectedItem = BaseUtilities.GetEnumString(m_currParameterSet.FrequencyFilterMode, true);
            // Must precede the text box loop below, which reads tbFrequency's value through the
            // Tag set here.
            UpdateFrequencyTextBox();

            // Unchecks all three first so that a FrequencyGroup matching no case leaves none
            // selected.
            rbAllSamples.Checked = false;
            rbAtLeastOneSampleGroup.Checked = false;
            rbEachSampleGroup.Checked = false;

            switch (m_currParameterSet.FrequencyGroup)
            {
                case CpdGroupFilterMode.AtLeastOneSampleGrp:
                    rbAtLeastOneSampleGroup.Checked = true;
                    break;
                case CpdGroupFilterMode.AcrossAllSamples:
                    rbAllSamples.Checked = true; 
                    break;
                case CpdGroupFilterMode.EachSampleGrp:
                    rbEachSampleGroup.Checked = true;
                    break;
                default:
                    break;
            }

            foreach (CheckBox cb in ControlsOfType<CheckBox>())
            {
                // bool.Parse throws FormatException unless the ValueString reads as true or false.
                cb.Checked = bool.Parse((m_currParameterSet[cb.Tag as string]).ValueString);
                // Disables the text box of an unchecked filter, so it is skipped by the change
                // check.
                var tb = m_CheckBoxTextBoxMap[cb.Tag.ToString()];
                tb.Enabled = cb.Checked;
            }

            foreach (TextBox tb in ControlsOfType<TextBox>())
            {
                // Shows the stored value string of each key, overwriting the text the designer
                // set.
                tb.Text = (m_currParameterSet[tb.Tag as string]).ValueString;
            }
            EnableEventHandlers();
        }

        // ============================================================================
        void CheckForChangesAndSetIcon()
        {
            // Each control's icons are cleared before its change state is recomputed against the
            // original set.
            foreach (ComboBox cb in ControlsOfType<ComboBox>())
            {
                ClearIcons(cb);
                CheckForChangedParamAndSetIcon(cb);
            }

            foreach (RadioButton rb in ControlsOfType<RadioButton>())
            {
                ClearIcons(rb);
                // Only the selected button stands for FrequencyGroup; comparing an unchecked one
                // with the shared value would be meaningless.
                if (rb.Checked)
                    CheckForChangedParamAndSetIcon(rb);
            }

            // Text box enabling is done in this loop, before the text box loop, so disabled boxes
            // get cleared icons but no change icon.
            foreach (CheckBox cb in ControlsOfType<CheckBox>())
            {
                ClearIcons(cb);
                CheckForChangedParamAndSetIcon(cb);
                // Enable textbox associated with checkbox
                var tb = m_CheckBoxTextBoxMap[cb.Tag.ToString()];
                tb.Enabled = cb.Checked;
            }

            // The frequency group is usable only when at least one Find by Ion filter checkbox is
            // checked; cbLargestNCpds sits in gbGlobal and does not count.
            gbFrequency.Enabled = gbFrequency.Enabled = 
                    gbFbIFilters.Controls.OfType<CheckBox>().Any((cb) => cb.Checked);

            // While gbFrequency is disabled, tbFrequency reports Enabled as false through its
            // parent and gets no change icon.
            foreach (TextBox tb in ControlsOfType<TextBox>())
            {
                ClearIcons(tb);
                CheckForChangedParamAndSetIcon(tb);
            }
        }

        
        // ------------------------------------------------------------------------
        void ClearIcons(Control control)
        {
            // Clears the error, change and warning providers and the tooltip for one control
            // through UIControlUtilities.
            UIControlUtilities.ClearIcons(control,
                                          m_ErrorProvider,
                                          m_ChangeProvider,
                                          m_WarningProvider,
                                          m_ToolTip);
        }



        // ------------------------------------------------------------------------
        bool AssignValueToParameter(Control control, CancelEventArgs e)
        {
            // Passes the current set, providers, timer and m_ErrorInfo to UIControlUtilities and
            // returns its result, which TextBox_Validating uses to decide whether to refresh
            // icons.
            return UIControlUtilities.AssignValueToParameter(control,
                                                             m_currParameterSet,
                                                             m_WarningProvider,
                                                             m_Timer,
                                                             m_ChangeProvider,
                                                             m_ErrorProvider,
                                                             m_ErrorInfo,
                                                             e,
                                                             m_ToolTip);
        }

        // ----------------------------------------------------------------------------
        void CheckForChangedParamAndSetIcon(Control control)
        {
            // Needs both sets, since the original set is the baseline for the comparison.
            if (m_currParameterSet == null || m_origParameterSet == null)
            {
                return;
            }

            // Skips disabled controls and those whose Tag is not a parameter key.
            if (control == null || !control.Enabled || (!(control.Tag is string)) )
            {
                return;
            }


            // Builds the original value in the same display form the control shows, so the
            // comparison and tooltip read alike.
            string string_OrigParamValue = string.Empty;
            if (control is ComboBox) {
                string_OrigParamValue = BaseUtilities.GetEnumString(m_origParameterSet.FrequencyFilterMode, true);
            } else if (control is RadioButton) {
                string_OrigParamValue = BaseUtilities.GetEnumString(m_origParameterSet.FrequencyGroup, true);
            } else if (control is CheckBox) {
                // Checkbox originals become the Enabled or Disabled resource text, not the raw
                // boolean string.
                string_OrigParamValue = bool.Parse(m_origParameterSet[control.Tag.ToString()].ExtendedValueString) ?
                                                              Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Enabled :
                                                              Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Disabled;
            } else {
                // Text boxes compare against the original set's ExtendedValueString for their
                // current Tag.
                string_OrigParamValue = m_origParameterSet[control.Tag.ToString()].ExtendedValueString;
            }

            // Hands both sets and the display string to UIControlUtilities, which sets the
            // control's change, error or warning icon and tooltip.
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_currParameterSet,
                                                               m_origParameterSet,
                                                               control,
                                                               m_ErrorProvider,
                                                               m_ChangeProvider,
                                                               m_WarningProvider,
                                                               string_OrigParamValue,
                                                               m_ToolTip);
        }
    }
}
