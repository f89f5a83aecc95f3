namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Class that defines a compounds groups MFE filter control.
    /// </summary>
    public partial class CpdGroupFilterMFEControl : BaseUIParamControl, IParamControl
    {
        #region Member Variables

        private PSetCpdGroupFilters m_origParameterSet;
        private PSetCpdGroupFilters m_currParameterSet;
        private Dictionary<string, TextBox> m_CheckBoxTextBoxMap;
        private ParamControlPartialDataEventHandler m_PartialDataEventHandler;

        private bool m_ShowErrorProviderIcons = true;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CpdGroupFilterMFEControl()
        {
            InitializeComponent();
            // Tags are the parameter keys that every handler and icon routine reads, so they must
            // be set before any handler is attached.
            AssociateControlsWithParameters();

            // Tick counter
            m_Timer.Tick += OnTimerTick;

            // Initialize the parameter sets we're associated with
            m_PSets = new PSetReferences[1];
            // Every checkbox found in a group box must have an entry here, keyed by its Tag.
            // PopulateUIControl and CheckForChangesAndSetIcon index this map with each checkbox's
            // Tag, so a checkbox added without an entry throws KeyNotFoundException. The map also
            // limits which textboxes ValidateCurrentParameterSet and Reset treat as filter fields.
            m_CheckBoxTextBoxMap = new Dictionary<string, TextBox>
                {
                    { PSetCpdGroupFilters.KeyVolumeAbsoluteEnabled, tbHeightAbs },
                    { PSetCpdGroupFilters.KeyVolumeRelativeEnabled, tbHeightRel },
                    { PSetCpdGroupFilters.KeyMFEScoreMinEnabled, tbScoreMFE },
                    { PSetCpdGroupFilters.KeyLimitToLargestNEnabledMFE, tbLargestNCpds },
                };

            // This must stay after AssociateControlsWithParameters and the map.
            // EnableEventHandlers calls CheckForChangesAndSetIcon, which reads each checkbox's Tag
            // and looks it up in the map even before any parameter set is assigned.
            EnableEventHandlers();
        }

        #endregion Constructors

        #region Implementation of IParamControl

        /// <summary>
        /// Verifies whether set control parameter set is equal with the original from
        /// which it was read.
        /// </summary>
        /// <returns>
        /// True if the parameter sets are equal, false if they are not equal, or if the
        /// current parameter set has errors.
        /// </returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            // The result is also false when the current set has errors, not only when its values
            // differ from the original.
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Resets control to a default state.
        /// </summary>
        void IParamControl.Default()
        {
            // Reset the parameter set to its default contents
            if (!SetParameterSetsToDefault())
            {
                // If the reset to defaults fails, the UI and icons stay as they were.
                return;
            }

            // Populate control with default values
            PopulateUIControl();
            CheckForChangesAndSetIcon();
            // Validation runs last, so that error icons are not cleared again by the change-icon
            // pass.
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Gets a custom message indicating why may current set be invalid.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Forces the control to validate each of its textboxes. This includes making sure
        /// that the last visited textbox is validated.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Verifies whether set control's current parameter set has no errors.
        /// </summary>
        /// <returns><b>True</b> if the parameter set has no errors, <b>false</b> otherwise.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Validates current parameter set.
        /// Assigns icons for control with control that's no longer valid.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Validate the current parameter set - this will mark parameters with errors and build
            // the appropriate error string that can be displayed with no extra effort
            if (m_currParameterSet.Validate())
            {
                // When the set is valid, the error and warning providers are set for the mapped
                // filter textboxes.
                UIControlUtilities.SetErrorAndWarningProviderForControls(
                    m_CheckBoxTextBoxMap.Keys.ToList(),
                    m_CheckBoxTextBoxMap.Values.OfType<Control>().ToList(),
                    m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // Show icons for those controls that need them
                foreach (TextBox tb in ControlsOfType<TextBox>())
                {
                    // When the set is invalid, each textbox is checked against the marked
                    // parameters. Messages are gathered in m_ErrorInfo, which
                    // IParamControl.ErrorMessage returns.
                    UIControlUtilities.ProcessInvalidParameter(
                        m_currParameterSet,
                        tb,
                        m_ErrorProvider,
                        m_ChangeProvider,
                        m_WarningProvider,
                        ref m_ErrorInfo,
                        m_ToolTip);
                }
            }
        }

        /// <summary>
        /// Gets or sets view of the array of parameter set references associated with this control.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // Get the references to the individual parameter sets
                m_PSets[0] = value[0];
                // Only the first reference is used, so the assigned array must hold at least one
                // element. The current and original sets are both taken from it, and later change
                // icons compare the two.
                m_currParameterSet = PSetReferenceUtilities.CurrentPSet<PSetCpdGroupFilters>(m_PSets);
                m_origParameterSet = PSetReferenceUtilities.OriginalPSet<PSetCpdGroupFilters>(m_PSets);

                // Set UI controls with values from these sets.
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                // The order matters here: fill the values, mark changes against the original, then
                // add validation icons on top.
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Retrieves a delegate to be called when a part of a set is changed. This event is invoked whenever a parameter valid is changed.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add
            {
                ParamControlPartialDataEventHandler current = m_PartialDataEventHandler;
                ParamControlPartialDataEventHandler prev;
                do
                {
                    prev = current;
                    ParamControlPartialDataEventHandler resultHandler = (ParamControlPartialDataEventHandler)Delegate.Combine(prev, value);
                    // This is a lock-free subscribe. If another thread replaced the delegate
                    // between the read and the exchange, CompareExchange returns the newer value
                    // and the loop retries, so no subscription is lost.
                    current = System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref m_PartialDataEventHandler, resultHandler, prev);
                }
                while (current != prev);
            }

            remove
            {
                ParamControlPartialDataEventHandler current = m_PartialDataEventHandler;
                ParamControlPartialDataEventHandler prev;
                do
                {
                    prev = current;
                    ParamControlPartialDataEventHandler resultHandler = (ParamControlPartialDataEventHandler)Delegate.Remove(prev, value);
                    // This is the same retry pattern as add. It is removed only from the delegate
                    // that was actually stored.
                    current = System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref m_PartialDataEventHandler, resultHandler, prev);
                }
                while (current != prev);
            }
        }

        /// <summary>
        /// Restores last modified parameter set.
        /// </summary>
        void IParamControl.Reset()
        {
            if (!ResetUIControl())
            {
                // If the reset fails, the current UI and icons stay unchanged.
                return;
            }

            PopulateUIControl();
            CheckForChangesAndSetIcon();

            // Reset the error state
            UIControlUtilities.ResetErrorState(m_CheckBoxTextBoxMap.Values.Cast<Control>().ToArray(), m_ErrorProvider);
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Controls whether icons are visible for error provider. This is used for inter and intra
        /// parameter set errors. Expected default is true.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Event that is fired on tick event for the Timer object
        /// </summary>
        /// <param name="sender">
        /// Event originator - not used
        /// </param>
        /// <param name="e">
        /// Event arguments
        /// </param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // The shared timer is handed to UIControlUtilities. AssignValueToParameter receives
            // the same timer.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Disables event handlers on controls
        /// </summary>
        private void DisableEventHandlers()
        {
            foreach (ComboBox cb in ControlsOfType<ComboBox>())
            {
                cb.SelectedIndexChanged -= ComboBox_SelectionChanged;
            }
            foreach (RadioButton rb in ControlsOfType<RadioButton>())
            {
                rb.CheckedChanged -= RadioButton_CheckedChanged;
            }
            foreach (CheckBox cb in ControlsOfType<CheckBox>())
            {
                cb.CheckedChanged -= CheckBox_CheckChanged;
            }
            foreach (TextBox tb in ControlsOfType<TextBox>())
            {
                tb.Validating -= TextBox_Validating;
            }
        }
        
        /// <summary>
        /// Enables event handlers on controls
        /// </summary>
        private void EnableEventHandlers()
        {
            foreach (ComboBox cb in ControlsOfType<ComboBox>())
            {
                cb.SelectedIndexChanged += ComboBox_SelectionChanged;
            }
            foreach (RadioButton rb in ControlsOfType<RadioButton>())
            {
                rb.CheckedChanged += RadioButton_CheckedChanged;
            }
            foreach (CheckBox cb in ControlsOfType<CheckBox>())
            {
                cb.CheckedChanged += CheckBox_CheckChanged;
            }
            foreach (TextBox tb in ControlsOfType<TextBox>())
            {
                tb.Validating += TextBox_Validating;
            }
            CheckForChangesAndSetIcon();
        }

        /// <summary>
        /// Event that is fired when the index changes on the given combo box
        /// </summary>
        /// <param name="sender">
        /// ComboBox control that's selection has changed
        /// </param>
        /// <param name="e">
        /// Event range - not used
        /// </param>
        private void ComboBox_SelectionChanged(object sender, EventArgs e)
        {
            // Handlers are detached while controls are changed from code. Without this, updating
            // tbFrequency or the radio buttons would re-enter these handlers.
            DisableEventHandlers();

            object strFilterMode = (sender as ComboBox).SelectedItem;
            // Single throws if no value choice, or more than one, has a display string equal to
            // the selected item. The combo items must therefore be built from the same
            // GetEnumString(…, true) call used in PopulateUIControl. The designer's literal items
            // are cleared there.
            m_currParameterSet.FrequencyFilterModeMFE = (m_currParameterSet[PSetCpdGroupFilters.KeyFrequencyFilterModeMFE] as EnumParameter<CpdGroupFrequencyFilterMode>)
                .ValueChoices.Single(ffm => Equals(strFilterMode, BaseUtilities.GetEnumString(ffm, true)));
            
            // Update min frequency control
            UpdateFrequencyTextBox();

            // Reattaching also refreshes every change icon through CheckForChangesAndSetIcon.
            EnableEventHandlers();
        }

        /// <summary>
        /// Updates min frequency text box according to selected frequency mode
        /// </summary>
        private void UpdateFrequencyTextBox()
        {
            // Work  with current values of the combo-box selected
            switch (m_currParameterSet.FrequencyFilterModeMFE)
            {
                case CpdGroupFrequencyFilterMode.CpdGroup:
                    // The Tag is swapped so that TextBox_Validating writes the entered number to
                    // the parameter that matches the mode. For example, 2 becomes a file count and
                    // 50 becomes a percentage.
                    tbFrequency.Tag = PSetCpdGroupFilters.KeyFrequencyMinMFE;
                    tbFrequency.Text = m_currParameterSet.FrequencyMinMFE.ToString(CultureInfo.CurrentCulture);
                    break;
                case CpdGroupFrequencyFilterMode.Percent:
                    tbFrequency.Tag = PSetCpdGroupFilters.KeyFrequencyMinPctMFE;
                    tbFrequency.Text = m_currParameterSet.FrequencyMinPctMFE.ToString(CultureInfo.CurrentCulture);
                    // Any other mode leaves the Tag and text as they were.
                    break;
            }
        }

        /// <summary>
        /// Event that is fired when the checked status changes on any of the frequency group radio buttons
        /// </summary>
        /// <param name="sender">
        /// RadioButton control
        /// </param>
        /// <param name="e">
        /// Event arguments - not used
        /// </param>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            DisableEventHandlers();

            // All three buttons are cleared, and then only the sender is checked. The sender
            // decides both the UI state and FrequencyGroupMFE, even when its own event came from
            // being unchecked.
            rbAllSamples.Checked = false;
            rbAtLeastOneSampleGroup.Checked = false;
            rbEachSampleGroup.Checked = false;
            if (sender == rbAllSamples)
            {
                rbAllSamples.Checked = true;
                m_currParameterSet.FrequencyGroupMFE = CpdGroupFilterMode.AllFiles;
            }
            else if (sender == rbAtLeastOneSampleGroup)
            {
                rbAtLeastOneSampleGroup.Checked = true;
                m_currParameterSet.FrequencyGroupMFE = CpdGroupFilterMode.AtLeastOneCpdGrp;
            }
            else if (sender == rbEachSampleGroup)
            {
                rbEachSampleGroup.Checked = true;
                m_currParameterSet.FrequencyGroupMFE = CpdGroupFilterMode.EachCpdGrp;
            }

            EnableEventHandlers();
        }

        /// <summary>
        /// Event that is fired when the checked status changes on any of the checkboxes
        /// </summary>
        /// <param name="sender">
        /// Checkbox control
        /// </param>
        /// <param name="e">
        /// Event arguments - not used
        /// </param>
        private void CheckBox_CheckChanged(object sender, EventArgs e)
        {
            DisableEventHandlers();

            if (sender == cbLargestNCpds)
            {
                m_currParameterSet.LimitToLargestNEnabledMFE = cbLargestNCpds.Checked;
            }
            // These are independent ifs, but only one can match, because sender is a single
            // control.
            if (sender == cbScoreMFE)
            {
                m_currParameterSet.MFEScoreMinEnabled = cbScoreMFE.Checked;
            }
            if (sender == cbHeightAbs)
            {
                m_currParameterSet.VolumeAbsoluteEnabled = cbHeightAbs.Checked;
            }
            if (sender == cbHeightRel)
            {
                m_currParameterSet.VolumeRelativeEnabled = cbHeightRel.Checked;
            }

            EnableEventHandlers();

            // Validate the current parameter set if any of the specified enabled status-textboxes are enabled.
            if (cbScoreMFE.Checked || cbHeightAbs.Checked || cbHeightRel.Checked)
            {
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Event that is fired when the cell data in the specified textbox is updated
        /// </summary>
        /// <param name="sender">
        /// TextBox control
        /// </param>
        /// <param name="e">
        /// Event arguments - Not used
        /// </param>
        private void TextBox_Validating(object sender, EventArgs e)
        {
            // Assign the specified parameter value and returns false if the value could not be retrieved successfully.
            // The icons are set based on whether the value was set successfully or not.
            TextBox tb = sender as TextBox;
            // The Validating event supplies CancelEventArgs. AssignValueToParameter may use it to
            // keep focus on a textbox with bad input. When the assignment fails, the icons it set
            // are left in place.
            if (AssignValueToParameter(tb, (e as CancelEventArgs)))
            {
                // Clear all icons if the value was set successfully
                ClearIcons(tb);
                // Icons are cleared first, so only the change mark for the new value remains
                // before the whole set is validated.
                CheckForChangedParamAndSetIcon(tb);

                // Validate the current parameter set
                ValidateCurrentParameterSet();
            }
        }
        #endregion

        #region helper functions

        private IEnumerable<T> ControlsOfType<T>()
        {
            // Only direct children of top-level group boxes are found. A control placed directly
            // on this panel or nested deeper is ignored by every loop that uses this.
            return this.Controls.OfType<GroupBox>().SelectMany(gb => gb.Controls.OfType<T>());
        }

        /// <summary>
        /// Sets the UI controls to that of the parameter set
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            ddlFrequencyMode.Tag = PSetCpdGroupFilters.KeyFrequencyFilterModeMFE;
            rbAllSamples.Tag = PSetCpdGroupFilters.KeyFrequencyGroupMFE;
            rbAtLeastOneSampleGroup.Tag = PSetCpdGroupFilters.KeyFrequencyGroupMFE;
            rbEachSampleGroup.Tag = PSetCpdGroupFilters.KeyFrequencyGroupMFE;
            cbLargestNCpds.Tag = PSetCpdGroupFilters.KeyLimitToLargestNEnabledMFE;
            cbScoreMFE.Tag = PSetCpdGroupFilters.KeyMFEScoreMinEnabled;
            cbHeightAbs.Tag = PSetCpdGroupFilters.KeyVolumeAbsoluteEnabled;
            cbHeightRel.Tag = PSetCpdGroupFilters.KeyVolumeRelativeEnabled;
            // This is a default only. UpdateFrequencyTextBox retargets it to the percent key when
            // the mode is Percent.
            tbFrequency.Tag = PSetCpdGroupFilters.KeyFrequencyMinMFE;
            tbLargestNCpds.Tag = PSetCpdGroupFilters.KeyLimitToLargestNMFE;
            tbScoreMFE.Tag = PSetCpdGroupFilters.KeyMFEScoreMin;
            tbHeightAbs.Tag = PSetCpdGroupFilters.KeyVolumeAbsolute;
            tbHeightRel.Tag = PSetCpdGroupFilters.KeyVolumeRelative;
        }

        /// <summary>
        /// Populates UI control from parameter set
        /// </summary>
        private void PopulateUIControl()
        {
            // Check for null set before populating the control.
            if (m_currParameterSet == null)
            {
                return;
            }

            DisableEventHandlers();

            // Do population here...
            // ... comboboxes
            ddlFrequencyMode.Items.Clear();
            // The combo is rebuilt from the parameter's own choices, so the displayed strings
            // always match the lookup in ComboBox_SelectionChanged.
            CpdGroupFrequencyFilterMode[] frequencyFilterModes = (m_currParameterSet[PSetCpdGroupFilters.KeyFrequencyFilterModeMFE] as EnumParameter<CpdGroupFrequencyFilterMode>).ValueChoices;
            foreach (CpdGroupFrequencyFilterMode ffm in frequencyFilterModes)
            {
                ddlFrequencyMode.Items.Add(BaseUtilities.GetEnumString(ffm, true));
            }
            ddlFrequencyMode.SelectedItem = BaseUtilities.GetEnumString(m_currParameterSet.FrequencyFilterModeMFE, true);
            // This runs before the textbox loop below, which then reads tbFrequency's text using
            // the Tag chosen here.
            UpdateFrequencyTextBox();
    
            // ... radio buttons
            rbAllSamples.Checked = false;
            rbAtLeastOneSampleGroup.Checked = false;
            rbEachSampleGroup.Checked = false;
            switch (m_currParameterSet.FrequencyGroupMFE)
            {
                case CpdGroupFilterMode.AtLeastOneCpdGrp:
                    rbAtLeastOneSampleGroup.Checked = true;
                    break;
                case CpdGroupFilterMode.AllFiles:
                    rbAllSamples.Checked = true;
                    break;
                case CpdGroupFilterMode.EachCpdGrp:
                    rbEachSampleGroup.Checked = true;
                    break;
            }

            // ... checkboxes
            // ... textboxes
            foreach (CheckBox cb in ControlsOfType<CheckBox>())
            {
                // Boolean.Parse accepts only "True" or "False", ignoring case and surrounding
                // spaces. Any other ValueString throws.
                cb.Checked = Boolean.Parse(m_currParameterSet[cb.Tag as string].ValueString);
                TextBox tb = m_CheckBoxTextBoxMap[cb.Tag.ToString()];
                // The paired textbox is editable only while its filter is on.
                tb.Enabled = cb.Checked;
            }

            foreach (TextBox tb in ControlsOfType<TextBox>())
            {
                // The text is the raw ValueString and is not culture-formatted, unlike tbFrequency
                // in UpdateFrequencyTextBox.
                tb.Text = m_currParameterSet[tb.Tag as string].ValueString;
            }

            EnableEventHandlers();
        }

        /// <summary>
        /// Checks for changed parameters, then sets appropriate validation icons
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // ... comboboxes
            foreach (ComboBox cb in ControlsOfType<ComboBox>())
            {
                ClearIcons(cb);
                CheckForChangedParamAndSetIcon(cb);
            }

            // ... radio buttons
            foreach (RadioButton rb in ControlsOfType<RadioButton>())
            {
                ClearIcons(rb);
                // The three buttons share one key, so only the checked one is compared, giving one
                // change mark for the group.
                if (rb.Checked)
                {
                    CheckForChangedParamAndSetIcon(rb);
                }
            }

            // ... checkboxes
            // ... textboxes
            foreach (CheckBox cb in ControlsOfType<CheckBox>())
            {
                ClearIcons(cb);
                CheckForChangedParamAndSetIcon(cb);
                TextBox tb = m_CheckBoxTextBoxMap[cb.Tag.ToString()];
                // This must run before the textbox loop below. CheckForChangedParamAndSetIcon
                // skips disabled controls, so textboxes of filters that are off get no change
                // mark.
                tb.Enabled = cb.Checked;
            }

            // The frequency options apply only when at least one MFE filter checkbox is on.
            // cbLargestNCpds sits in gbGlobal and does not count.
            gbFrequency.Enabled = gbMFEFilters.Controls.OfType<CheckBox>().Any(cb => cb.Checked);

            foreach (TextBox tb in ControlsOfType<TextBox>())
            {
                ClearIcons(tb);
                CheckForChangedParamAndSetIcon(tb);
            }
        }

        /// <summary>
        /// Clears validation icons for given control
        /// </summary>
        /// <param name="control">
        /// Control for which to clear validation icons
        /// </param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Assigns parameter value
        /// </summary>
        /// <param name="control">
        /// Control from which the proposed new parameter value should come. This must not be null and must have a Tag property that can be cast to a string.
        /// </param>
        /// <param name="e">
        /// Cancel event has information related to whether validation is canceled as a result of tabbing another tab stop.
        /// </param>
        /// <returns>
        /// true if the control has new valid text, false otherwise
        /// </returns>
        private bool AssignValueToParameter(Control control, CancelEventArgs e)
        {
            return UIControlUtilities.AssignValueToParameter(
                control,
                m_currParameterSet,
                m_WarningProvider,
                m_Timer,
                m_ChangeProvider,
                m_ErrorProvider,
                m_ErrorInfo,
                e,
                m_ToolTip);
        }

        /// <summary>
        /// Checks the parameter indicated by the control and update the changed indicators (exclamation points)
        /// appropriately
        /// </summary>
        /// <param name="control">
        /// Control for which to check for changed parameter
        /// </param>
        private void CheckForChangedParamAndSetIcon(Control control)
        {
            // Do nothing if there are no parameter sets, or the argument is null
            if (m_currParameterSet == null || m_origParameterSet == null)
            {
                return;
            }

            // Disabled controls and controls whose Tag is not a key string are skipped, so turning
            // a filter off hides its textbox's change mark.
            if ((control == null) || !control.Enabled || !(control.Tag is string))
            {
                return;
            }

            string originalValue = String.Empty;
            if (control is ComboBox)
            {
                // Combo and radio values are compared as enum display strings rather than through
                // the Tag, because the Tag of a radio button is shared by three buttons.
                originalValue = BaseUtilities.GetEnumString(m_origParameterSet.FrequencyFilterModeMFE, true);                
            }
            else if (control is RadioButton)
            {
                originalValue = BaseUtilities.GetEnumString(m_origParameterSet.FrequencyGroupMFE, true);
            }
            else if (control is CheckBox)
            {
                // The original checkbox state is shown as the Enabled or Disabled resource text,
                // presumably for the change tooltip. It is parsed from ExtendedValueString, so
                // that must also be "True" or "False".
                originalValue =
                    Boolean.Parse(m_origParameterSet[control.Tag.ToString()].ExtendedValueString) ?
                    Properties.Resources.Enabled :
                    Properties.Resources.Disabled;
            }
            else
            {
                originalValue = m_origParameterSet[control.Tag.ToString()].ExtendedValueString;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(
                m_currParameterSet,
                m_origParameterSet,
                control,
                m_ErrorProvider,
                m_ChangeProvider,
                m_WarningProvider,
                originalValue,
                m_ToolTip);
        }
        #endregion
    }
}
