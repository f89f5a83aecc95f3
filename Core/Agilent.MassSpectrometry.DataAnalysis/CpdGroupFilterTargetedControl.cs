/*
 * A Windows Forms user control for editing one compound group filter parameter set. Check boxes
 * switch the height, target score and largest-N filters on or off, and each has a paired threshold
 * text box. Radio buttons pick the frequency group, and a combo box picks count or percentage mode
 * for tbFrequency. The ParameterSets setter pulls a current and an original set out of the single
 * PSetReferences slot. PopulateUIControl copies the current set into the controls, the event
 * handlers write user edits back into it, and CheckForChangesAndSetIcon compares controls with the
 * original set to set icons. Each handler detaches all handlers while it changes controls itself,
 * then reattaches them, and reattaching refreshes every icon.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public partial class CpdGroupFilterTargetedControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Baseline set: change icons and the original-value text shown for each control come from
        /// this set.
        /// </summary>
        private PSetCpdGroupFilters m_origParameterSet;
        /// <summary>
        /// The set the user edits; every handler writes into it, and PopulateUIControl returns
        /// early while it is null.
        /// </summary>
        private PSetCpdGroupFilters m_currParameterSet;
        /// <summary>
        /// Maps a check box's Tag key to the threshold text box it enables. Every check box inside
        /// a group box needs an entry here, or the lookups in PopulateUIControl and
        /// CheckForChangesAndSetIcon throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, TextBox> m_CheckBoxTextBoxMap;
        private bool m_ShowErrorProviderIcons = true;

        public CpdGroupFilterTargetedControl()
        {
            // Controls must exist before AssociateControlsWithParameters gives them Tag keys, and
            // Tags must be set before handlers that read them are attached.
            this.InitializeComponent();
            this.AssociateControlsWithParameters();
            this.m_Timer.Tick += this.OnTimerTick;
            // One slot only; the ParameterSets setter copies just value[0] into it.
            this.m_PSets = new PSetReferences[1];
            this.m_CheckBoxTextBoxMap = new Dictionary<string, TextBox>
            {
                {PSetCpdGroupFilters.KeyHeightAbsoluteEnabled, this.tbHeightAbs },
                {PSetCpdGroupFilters.KeyHeightRelativeEnabled, this.tbHeightRel },
                {PSetCpdGroupFilters.KeyTgtScoreMinEnabled, this.tbScoreTgt },
                {PSetCpdGroupFilters.KeyLimitToLargestNEnabled,  this.tbLargestNCpds }
            };

            // The parameter sets are still null here, so the icon refresh inside only clears icons
            // and enables each threshold text box to match the designer state of its check box.
            this.EnableEventHandlers();
        }

        // implement the IParamControl interface
        bool IParamControl.AreParameterSetsEqual()
        {
            return this.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Single-set access is not supported; callers must go through ParameterSets.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        // implement the IParamControl interface
        void IParamControl.Default()
        {
            // When the base class reports no default was applied, the UI is left as it is.
            if (!this.SetParameterSetsToDefault())
            {
                return;
            }

            this.PopulateUIControl();
            this.CheckForChangesAndSetIcon();
        }

        /// <summary>
        /// Error text kept by the base class and filled in during value assignment.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return this.m_ErrorInfo; }
        }

        // implement the IParamControl interface
        void IParamControl.ForceValidation()
        {
            this.DoForcedValidation();
        }

        // implement the IParamControl interface
        bool IParamControl.IsCurrentSetValid()
        {
            return this.AreCurrentSetsValid();
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            // The same one-element array as m_PSets, not a copy.
            get { return this.m_PSets; }
            set
            {
                // An empty array throws IndexOutOfRangeException; only the first reference is
                // used.
                this.m_PSets[0] = value[0];
                // Current and original sets are both read from the one reference, then the UI is
                // refilled and icons are compared against the new original.
                this.m_currParameterSet = PSetReferenceUtilities.CurrentPSet<PSetCpdGroupFilters>(this.m_PSets);
                this.m_origParameterSet = PSetReferenceUtilities.OriginalPSet<PSetCpdGroupFilters>(this.m_PSets);
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
            }
        }
        
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        // implement the IParamControl interface
        void IParamControl.Reset()
        {
            // When the base reset reports nothing was done, the UI is not refilled.
            if (!this.ResetUIControl())
            {
                return;
            }

            this.PopulateUIControl();
            this.CheckForChangesAndSetIcon();
        }

        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return this.m_ShowErrorProviderIcons;
            }
            set
            {
                this.m_ShowErrorProviderIcons = value;
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Timer handling is left to the shared utility; the same timer is passed to
            // AssignValueToParameter.
            UIControlUtilities.HandleTimerEvent(this.m_Timer);
        }

        /// <summary>
        /// Detaching lets code set SelectedItem, Checked and Text without re-entering these
        /// handlers. Only controls directly inside a group box are reached.
        /// </summary>
        private void DisableEventHandlers()
        {
            foreach (ComboBox ddl in this.ControlsOfType<ComboBox>())
            {
                ddl.SelectedIndexChanged -= this.ComboBox_SelectionChanged;
            }

            foreach (RadioButton rb in this.ControlsOfType<RadioButton>())
            {
                rb.CheckedChanged -= this.RadioButton_CheckedChanged;
            }

            foreach (CheckBox cb in this.ControlsOfType<CheckBox>())
            {
                cb.CheckedChanged -= this.CheckBox_CheckChanged;
            }

            foreach (TextBox tb in this.ControlsOfType<TextBox>())
            {
                tb.Validating -= this.TextBox_Validating;
            }
        }

        private void EnableEventHandlers()
        {
            foreach (ComboBox ddl in this.ControlsOfType<ComboBox>())
            {
                ddl.SelectedIndexChanged += this.ComboBox_SelectionChanged;
            }

            foreach (RadioButton rb in this.ControlsOfType<RadioButton>())
            {
                rb.CheckedChanged += this.RadioButton_CheckedChanged;
            }

            foreach (CheckBox cb in this.ControlsOfType<CheckBox>())
            {
                cb.CheckedChanged += this.CheckBox_CheckChanged;
            }

            foreach (TextBox tb in this.ControlsOfType<TextBox>())
            {
                tb.Validating += this.TextBox_Validating;
            }

            // Because of this call, every handler that brackets its changes with Disable/Enable
            // also refreshes all icons and text box enabled states.
            this.CheckForChangesAndSetIcon();
        }

        private void ComboBox_SelectionChanged(object sender, EventArgs e)
        {
            this.DisableEventHandlers();
            // SelectedItem holds the display string that PopulateUIControl added, not the enum
            // value.
            var ddl = sender as ComboBox;
            var strFilterMode = ddl.SelectedItem;
            // Picks the one enum choice whose GetEnumString result compares equal to the
            // selection; Single throws InvalidOperationException when no choice or more than one
            // matches.
            this.m_currParameterSet.FrequencyFilterMode = ((m_currParameterSet[PSetCpdGroupFilters.KeyFrequencyFilterMode] as EnumParameter<CpdGroupFrequencyFilterMode>).ValueChoices).Single(ffm => (strFilterMode == BaseUtilities.GetEnumString(ffm)));

            // tbFrequency must be re-pointed at the key for the new mode before its next
            // validation writes a value.
            this.UpdateFrequencyTextBox();

            this.EnableEventHandlers();
        }

        private void UpdateFrequencyTextBox()
        {
            // tbFrequency is shared by both modes; its Tag decides which parameter validation
            // writes. For example, Percentage sets the Tag to KeyFrequencyMinPct and shows
            // FrequencyMinPct. Any other mode leaves both Tag and text unchanged.
            switch (m_currParameterSet.FrequencyFilterMode)
            {
                case CpdGroupFrequencyFilterMode.Count:
                    tbFrequency.Tag = PSetCpdGroupFilters.KeyFrequencyMin;
                    tbFrequency.Text = m_currParameterSet.FrequencyMin.ToString();
                    break;

                case CpdGroupFrequencyFilterMode.Percentage:
                    tbFrequency.Tag = PSetCpdGroupFilters.KeyFrequencyMinPct;
                    tbFrequency.Text = m_currParameterSet.FrequencyMinPct.ToString();
                    break;
            }
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.DisableEventHandlers();

            // With handlers detached, all three buttons are cleared and only the sender is set, so
            // these assignments trigger no further handling. FrequencyGroup follows the sender.
            this.rbAllSamples.Checked = false;
            this.rbAtLeastOneSampleGroup.Checked = false;
            this.rbEachSampleGroup.Checked = false;

            if (sender == this.rbAllSamples)
            {
                this.rbAllSamples.Checked = true;
                this.m_currParameterSet.FrequencyGroup = CpdGroupFilterMode.AllSamples;
            }
            else if (sender == this.rbAtLeastOneSampleGroup)
            {
                this.rbAtLeastOneSampleGroup.Checked = true;
                this.m_currParameterSet.FrequencyGroup = CpdGroupFilterMode.AtLeastOneSampleGroup;
            }
            else if (sender == this.rbEachSampleGroup)
            {
                this.rbEachSampleGroup.Checked = true;
                this.m_currParameterSet.FrequencyGroup = CpdGroupFilterMode.EachSampleGroup;
            }

            this.EnableEventHandlers();
        }

        /// <summary>
        /// Only the sender's enabled flag is written. The paired text box and the frequency group
        /// box are then enabled or disabled by the icon refresh in EnableEventHandlers.
        /// </summary>
        private void CheckBox_CheckChanged(object sender, EventArgs e)
        {
            this.DisableEventHandlers();
            if (sender == this.cbHeightAbs)
            {
                this.m_currParameterSet.HeightAbsoluteEnabled = this.cbHeightAbs.Checked;
            }

            if (sender == this.cbHeightRel)
            {
                this.m_currParameterSet.HeightRelativeEnabled = this.cbHeightRel.Checked;
            }

            if (sender == this.cbLargestNCpds)
            {
                this.m_currParameterSet.LimitToLargestNEnabled = this.cbLargestNCpds.Checked;
            }

            if (sender == this.cbScoreTgt)
            {
                this.m_currParameterSet.TgtScoreMinEnabled = this.cbScoreTgt.Checked;
            }

            this.EnableEventHandlers();
        }

        private void TextBox_Validating(object sender, EventArgs e)
        {
            var validatedTextBox = sender as TextBox;
            // The Validating event supplies CancelEventArgs; the utility parses the text into the
            // parameter named by the box's Tag. Icons for this box are refreshed only when that
            // succeeds.
            if (this.AssignValueToParameter(validatedTextBox, e as System.ComponentModel.CancelEventArgs))
            {
                this.ClearIcons(validatedTextBox);
                this.CheckForChangedParamAndSetIcon(validatedTextBox);
            }
        }

        private IEnumerable<T> ControlsOfType<T>()
        {
            // Searches one level deep: only controls that sit directly in a GroupBox on this
            // control. For example, tbLargestNCpds in gbGlobal is found, but any control placed
            // straight on the UserControl is not.
            return this.Controls.OfType<GroupBox>().SelectMany(gb => gb.Controls.OfType<T>());
        }

        private void AssociateControlsWithParameters()
        {
            // Each Tag is the key used to index the parameter set. All three radio buttons share
            // KeyFrequencyGroup, and tbFrequency gets its Tag from UpdateFrequencyTextBox.
            this.ddlFrequencyMode.Tag = PSetCpdGroupFilters.KeyFrequencyFilterMode;

            this.rbAllSamples.Tag = PSetCpdGroupFilters.KeyFrequencyGroup;
            this.rbAtLeastOneSampleGroup.Tag = PSetCpdGroupFilters.KeyFrequencyGroup;
            this.rbEachSampleGroup.Tag = PSetCpdGroupFilters.KeyFrequencyGroup;

            this.cbHeightAbs.Tag = PSetCpdGroupFilters.KeyHeightAbsoluteEnabled;
            this.cbHeightRel.Tag = PSetCpdGroupFilters.KeyHeightRelativeEnabled;
            this.cbLargestNCpds.Tag = PSetCpdGroupFilters.KeyLimitToLargestNEnabled;
            this.cbScoreTgt.Tag = PSetCpdGroupFilters.KeyTgtScoreMinEnabled;

            this.tbHeightAbs.Tag = PSetCpdGroupFilters.KeyHeightAbsolute;
            this.tbHeightRel.Tag = PSetCpdGroupFilters.KeyHeightRelative;
            this.tbLargestNCpds.Tag = PSetCpdGroupFilters.KeyLimitToLargestN;
            this.tbScoreTgt.Tag = PSetCpdGroupFilters.KeyTgtScoreMin;
        }

        private void PopulateUIControl()
        {
            // Returns before ParameterSets is set, as in the constructor.
            if (this.m_currParameterSet == null)
            {
                return;
            }

            this.DisableEventHandlers();

            // The designer's fixed items are replaced by the display strings of the parameter's
            // enum choices, so the selection handler can match them back.
            this.ddlFrequencyMode.Items.Clear();
            var enumValues = (m_currParameterSet[PSetCpdGroupFilters.KeyFrequencyFilterMode] as EnumParameter<CpdGroupFrequencyFilterMode>).ValueChoices;
            foreach (var filterMode in enumValues)
            {
                this.ddlFrequencyMode.Items.Add(BaseUtilities.GetEnumString(filterMode));
            }
            this.ddlFrequencyMode.SelectedItem = BaseUtilities.GetEnumString(this.m_currParameterSet.FrequencyFilterMode);

            // Must run before the text box loop below, which reads tbFrequency's value through the
            // Tag set here.
            UpdateFrequencyTextBox();
            
            this.rbAllSamples.Checked = false;
            this.rbAtLeastOneSampleGroup.Checked = false;
            this.rbEachSampleGroup.Checked = false;

            // A FrequencyGroup outside these three cases leaves all buttons unchecked.
            switch (this.m_currParameterSet.FrequencyGroup)
            {
                case CpdGroupFilterMode.AtLeastOneSampleGroup:
                    this.rbAtLeastOneSampleGroup.Checked = true;
                    break;

                case CpdGroupFilterMode.AllSamples:
                    this.rbAllSamples.Checked = true;
                    break;

                case CpdGroupFilterMode.EachSampleGroup:
                    this.rbEachSampleGroup.Checked = true;
                    break;
            }

            foreach (var checkBox in this.ControlsOfType<CheckBox>())
            {
                // The stored value is parsed as a bool; text that bool.Parse does not accept
                // throws FormatException.
                checkBox.Checked = bool.Parse(this.m_currParameterSet[checkBox.Tag as string].ValueString);
                TextBox associatedTextBox = m_CheckBoxTextBoxMap[checkBox.Tag.ToString()];
                associatedTextBox.Enabled = checkBox.Checked;
            }

            foreach (TextBox tb in this.ControlsOfType<TextBox>())
            {
                // Each box, tbFrequency included, is filled from the parameter its Tag names.
                tb.Text = this.m_currParameterSet[tb.Tag as string].ValueString;
            }

            this.EnableEventHandlers();
        }

        private void CheckForChangesAndSetIcon()
        {
            foreach (ComboBox ddl in this.ControlsOfType<ComboBox>())
            {
                this.ClearIcons(ddl);
                this.CheckForChangedParamAndSetIcon(ddl);
            }

            foreach (RadioButton rb in this.ControlsOfType<RadioButton>())
            {
                this.ClearIcons(rb);
                // All radio buttons share one key, so only the checked one is compared with the
                // original group.
                if (rb.Checked)
                {
                    this.CheckForChangedParamAndSetIcon(rb);
                }
            }

            foreach (CheckBox cb in this.ControlsOfType<CheckBox>())
            {
                this.ClearIcons(cb);
                this.CheckForChangedParamAndSetIcon(cb);
                // This runs before the text box loop, so a text box whose check box is cleared is
                // disabled before it is compared and ends with no icon.
                TextBox associatedTextBox = m_CheckBoxTextBoxMap[cb.Tag.ToString()];
                associatedTextBox.Enabled = cb.Checked;
            }

            // Only the check boxes in gbFbFFilters count; cbLargestNCpds sits in gbGlobal. When
            // all three are cleared, the frequency controls report Enabled false, so their icons
            // are cleared and not set again.
            this.gbFrequency.Enabled = this.gbFrequency.Enabled = this.gbFbFFilters.Controls.OfType<CheckBox>().Any(cb => cb.Checked); // disable group frequency controls if no filters selected

            foreach (TextBox tb in this.ControlsOfType<TextBox>())
            {
                this.ClearIcons(tb);
                this.CheckForChangedParamAndSetIcon(tb);
            }
        }

        private void ClearIcons(Control control)
        {
            // Clears error, change and warning icons and the tooltip for this one control.
            UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
        }

        private bool AssignValueToParameter(Control control, System.ComponentModel.CancelEventArgs e)
        {
            return UIControlUtilities.AssignValueToParameter(control, this.m_currParameterSet, this.m_WarningProvider, this.m_Timer, this.m_ChangeProvider, this.m_ErrorProvider, this.m_ErrorInfo, e, this.m_ToolTip);
        }

        private void CheckForChangedParamAndSetIcon(Control control)
        {
            // Nothing can be compared until both sets are assigned.
            if (this.m_currParameterSet == null || this.m_origParameterSet == null)
            {
                return;
            }

            // check for null and verify proper assoication has been established for the parameter
            if (control == null || !control.Enabled || !(control.Tag is string))
            {
                // Disabled controls are skipped, including everything inside a disabled group box.
                return;
            }

            // Builds the original value as display text for the utility: the enum string for the
            // combo box and radio buttons, Enabled or Disabled resource text for check boxes, and
            // the parameter's extended value string for text boxes.
            string strOrig = string.Empty;
            if (control is ComboBox)
            {
                strOrig = BaseUtilities.GetEnumString(this.m_origParameterSet.FrequencyFilterMode);
            }
            else if (control is RadioButton)
            {
                strOrig = BaseUtilities.GetEnumString(this.m_origParameterSet.FrequencyGroup);
            }
            else if (control is CheckBox)
            {
                strOrig = bool.Parse(this.m_origParameterSet[control.Tag.ToString()].ExtendedValueString) ? Properties.Resources.Enabled : Properties.Resources.Disabled;
            }
            else
            {
                strOrig = this.m_origParameterSet[control.Tag.ToString()].ExtendedValueString;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_currParameterSet, this.m_origParameterSet, control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, strOrig, this.m_ToolTip);
        }
    }
}
