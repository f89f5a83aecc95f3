using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class RTEIntegratorUIControl2 : BaseUIParamControl, IParamControl
    {
        #region UI methods and events
        #region Constructor
        /// <summary>
        /// Constructor for the class.
        /// </summary>
        public RTEIntegratorUIControl2()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it tags controls created there.
            this.AssociateTagAndEvents();
            // A single slot; setRTEParameterSets fills element 0.
            this.m_PSets = new PSetReferences[1];
        }
        #endregion Constructor

        #region IParamControl methods and Events

        /// <summary>
        /// Forces validation on the current param set.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            this.DoForcedValidation();
        }

        /// <summary>
        /// Checks if the current parameter set is equal to original parameterset.
        /// </summary>
        /// <returns>true if current and original parameter sets are equal; false otherwise.</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Not supported by this control; use ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Points current parameter set to the original parameter set, and repopulates.
        /// the UI control components.
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Controls are refilled and revalidated only when restoring defaults reports
                // success.
                if (SetParameterSetsToDefault())
                {
                    // Handlers stay attached here, unlike in setRTEParameterSets. A selection or
                    // check that changes while refilling therefore runs its handler and writes
                    // that value back into the current set.
                    PopulateUIComponentValues();
                    this.ValidateParamSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Gets the Error Message.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Checks if the current paramter set is valid.
        /// </summary>
        /// <returns>true, if current parameter set is valid; false otherwise.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Not supported by this control; use ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Creates a copy of original param set and repopulates all the UI contol components.
        /// </summary>
        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Controls are refilled only when the reset reports success.
                if (ResetUIControl())
                {
                    // Repopulate all controls with the default values
                    PopulateUIComponentValues();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Sets the parameter sets passed in.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // A null array leaves the current sets and the UI as they are.
                if (value != null)
                {
                    foreach (var pSet in value)
                    {
                        // Entries whose original set is not a PSetRTEIntegrator are skipped.
                        var parameterSet = pSet.OriginalPSet as PSetRTEIntegrator;
                        if (parameterSet != null)
                            setRTEParameterSets(pSet);
                        // Reset for every entry, matching or not, so the next key press in a text
                        // box raises PartialDataChangeEvent again.
                        m_EventRaised = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the m_ShowErrorProviderIcons flag, which indicates whether the erro and warning Icons need to be shown.
        /// </summary>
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

        /// <summary>
        /// Event which signals partial data change in the control.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        #endregion IParamControl methods and Events

        #region Additional methods and Events
        /// <summary>
        /// Associates parameter usage keys with uicontrols.
        /// </summary>
        private void AssociateTagAndEvents()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Checkbox
                // Radio buttons
                this.m_CheckBoxSmoothing.Tag = PSetRTEIntegrator.KeySmoothing;
                // Both buttons start with the key. SetTagForRadioBtns later keeps it on the
                // checked button only.
                this.m_RadioButtonTangent.Tag = PSetRTEIntegrator.KeyBaselinePreference;
                this.radioButton2.Tag = PSetRTEIntegrator.KeyBaselinePreference;

                // comboboxes
                this.m_ComboDetectionFiltering.Tag = PSetRTEIntegrator.KeyDetectionFiltering;
                this.m_ComboPeakLocation.Tag = PSetRTEIntegrator.KeyPeakLocation;

                // textboxes
                this.m_TextBoxBaselineReset.Tag = PSetRTEIntegrator.KeyBaselineReset;
                this.m_TextBoxBaselineValley.Tag = PSetRTEIntegrator.KeyBaselineValley;
                this.m_TextBoxDataPoint.Tag = PSetRTEIntegrator.KeyDataPointSampling;
                this.m_TextBoxStartThreshold.Tag = PSetRTEIntegrator.KeyStartThreshold;
                this.m_TextBoxStopThreshold.Tag = PSetRTEIntegrator.KeyStopThreshold;

                // Add key to the list
                this.m_ListOfKeys.Add(PSetRTEIntegrator.KeySmoothing);
                this.m_ListOfKeys.Add(PSetRTEIntegrator.KeyBaselinePreference);
                this.m_ListOfKeys.Add(PSetRTEIntegrator.KeyDetectionFiltering);
                this.m_ListOfKeys.Add(PSetRTEIntegrator.KeyPeakLocation);
                this.m_ListOfKeys.Add(PSetRTEIntegrator.KeyBaselineReset);
                this.m_ListOfKeys.Add(PSetRTEIntegrator.KeyBaselineValley);
                this.m_ListOfKeys.Add(PSetRTEIntegrator.KeyDataPointSampling);
                this.m_ListOfKeys.Add(PSetRTEIntegrator.KeyStartThreshold);
                this.m_ListOfKeys.Add(PSetRTEIntegrator.KeyStopThreshold);


                // Attach Timer tick event to unhighlight the values
                this.m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);

                // Associate controls to tag
                this.m_ListOfControls.Add(this.m_CheckBoxSmoothing);
                this.m_ListOfControls.Add(this.m_RadioButtonTangent);
                this.m_ListOfControls.Add(this.radioButton2);
                this.m_ListOfControls.Add(this.m_ComboDetectionFiltering);
                this.m_ListOfControls.Add(this.m_TextBoxBaselineReset);
                this.m_ListOfControls.Add(this.m_TextBoxBaselineValley);
                this.m_ListOfControls.Add(this.m_TextBoxDataPoint);
                this.m_ListOfControls.Add(this.m_TextBoxStartThreshold);
                this.m_ListOfControls.Add(this.m_TextBoxStopThreshold);
                this.m_ListOfControls.Add(this.m_ComboPeakLocation);
                // Mouse presses on the group boxes go to this control's own OnMouseDown, which
                // raises its MouseDown as if the panel itself had been pressed.
                this.m_GroupBoxBaselineAllocation.MouseDown += this.OnMouseDownOnGroupBox;
                this.m_GroupBoxDetector.MouseDown += this.OnMouseDownOnGroupBox;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Enables event handlers for the controls.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Integration Setup
            this.m_CheckBoxSmoothing.CheckedChanged += m_CheckBoxSmoothing_CheckedChanged;
            // Must match DisableEventHandlers entry for entry. An entry added here but not removed
            // there would be attached once more on every ParameterSets assignment and fire several
            // times.
            this.m_ComboDetectionFiltering.SelectedIndexChanged += m_ComboDetectionFiltering_SelectedIndexChanged;
            this.m_ComboPeakLocation.SelectedIndexChanged += this.m_ComboPeakLocation_SelectedIndexChanged;

            // Integration Allocation
            this.m_RadioButtonTangent.CheckedChanged += this.radioButton1_CheckedChanged;

            // Validations
            this.m_TextBoxDataPoint.Validating += this.OnLongValueValidating;
            this.m_TextBoxStartThreshold.Validating += this.OnDoubleValueValidating;
            this.m_TextBoxStopThreshold.Validating += this.OnDoubleValueValidating;
            this.m_TextBoxBaselineReset.Validating += this.OnLongValueValidating;
            this.m_TextBoxBaselineValley.Validating += this.OnDoubleValueValidating;

            //W.R.T Dev - 7155,Partial data changes do get synced.

            //adding keypress eventhandlers for Throwing Partial data change event.
            this.m_TextBoxBaselineReset.KeyPress += this.ThrowPartialDataChangeEvent;
            // Only typing raises the partial change. Setting Text from code raises no KeyPress, so
            // repopulating does not fire it.
            this.m_TextBoxBaselineValley.KeyPress += this.ThrowPartialDataChangeEvent;
            this.m_TextBoxDataPoint.KeyPress += this.ThrowPartialDataChangeEvent;
            this.m_TextBoxStartThreshold.KeyPress += this.ThrowPartialDataChangeEvent;
            this.m_TextBoxStopThreshold.KeyPress += this.ThrowPartialDataChangeEvent;
        }

        /// <summary>
        /// Updates Tag for the both radio buttons based on which one is checked.
        /// </summary>
        /// <param name="sender">Updates Tag for the radio button with the usage key if it is checked; else usage key is set to an empty string</param>
        /// <param name="e">EventArgs associated with the event</param>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            var radioBtn = sender as RadioButton;

            if (radioBtn != null && m_CurrentParamSet != null)
            {
                if (radioBtn.Checked == true)
                {
                    // Checked tangent means Tangent; unchecked means the other button holds the
                    // choice, so Connect. Only these two preferences exist here.
                    m_CurrentParamSet.BaselinePreference = BaselinePreferenceType.Tangent;
                }
                else
                {
                    m_CurrentParamSet.BaselinePreference = BaselinePreferenceType.Connect;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                SetTagForRadioBtns();
            }
        }

        /// <summary>
        /// Method to check the for change in the value in any of the radio buttons
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (m_CurrentParamSet.BaselinePreference != m_OriginalParamSet.BaselinePreference)
            {
                // Stays empty when the original preference is neither Tangent nor Connect.
                string originalValue = string.Empty;
                var originalParam = m_OriginalParamSet[PSetRTEIntegrator.KeyBaselinePreference] as EnumParameter<BaselinePreferenceType>;
                if (originalParam.Value == BaselinePreferenceType.Tangent)
                {
                    originalValue = m_RadioButtonTangent.Text;
                }
                else if (originalParam.Value == BaselinePreferenceType.Connect)
                {
                    originalValue = radioButton2.Text;
                }
                // Both buttons are cleared first because they share the key and the providers. The
                // change mark then names the original choice by that button's text.
                UIControlUtilities.ClearIcons(m_RadioButtonTangent, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                UIControlUtilities.ClearIcons(radioButton2, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(new [] {m_RadioButtonTangent, radioButton2}, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }
            else
            {
                UIControlUtilities.ClearIcons(m_RadioButtonTangent, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                UIControlUtilities.ClearIcons(radioButton2, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }
        }

        /// <summary>
        /// Validates the current parameter set. If validation error is set on any of the radio buttons, it is cleared before setting proper error on the radio button.
        /// This is essential since there is no separate error and warning Provider dedicated to radio buttons.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // For a valid set, the providers are updated for every keyed control. For an invalid
            // set, only the button carrying the key is processed, since both buttons share one key
            // and one set of providers.
            if (m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // Tags here are never null: they hold either the key or an empty string.
                if (!string.IsNullOrEmpty(m_RadioButtonTangent.Tag.ToString()))
                {
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioButtonTangent, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }
                if (!string.IsNullOrEmpty(radioButton2.Tag.ToString()))
                {
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, radioButton2, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }
            }
        }

        /// <summary>
        /// Sets tag for the radio buttons.
        /// </summary>
        private void SetTagForRadioBtns()
        {
            // Only the checked button carries the key; the other gets an empty tag.
            // ValidateCurrentParameterSet reads these tags to decide which button receives the
            // error.
            if (m_RadioButtonTangent.Checked == true)
            {
                m_RadioButtonTangent.Tag = PSetRTEIntegrator.KeyBaselinePreference;
                radioButton2.Tag = string.Empty;
            }
            else
            {
                m_RadioButtonTangent.Tag = string.Empty;
                radioButton2.Tag = PSetRTEIntegrator.KeyBaselinePreference;
            }
        }

        /// <summary>
        /// Disables event handlers for the controls.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Integration Setup
            this.m_CheckBoxSmoothing.CheckedChanged -= m_CheckBoxSmoothing_CheckedChanged;
            this.m_ComboDetectionFiltering.SelectedIndexChanged -= m_ComboDetectionFiltering_SelectedIndexChanged;
            this.m_ComboPeakLocation.SelectedIndexChanged -= this.m_ComboPeakLocation_SelectedIndexChanged;

            // Integration Baseline Allocation
            this.m_RadioButtonTangent.CheckedChanged -= this.radioButton1_CheckedChanged;

            // Validations
            this.m_TextBoxDataPoint.Validating -= this.OnLongValueValidating;
            this.m_TextBoxStartThreshold.Validating -= this.OnDoubleValueValidating;
            this.m_TextBoxStopThreshold.Validating -= this.OnDoubleValueValidating;
            this.m_TextBoxBaselineReset.Validating -= this.OnLongValueValidating;
            this.m_TextBoxBaselineValley.Validating -= this.OnDoubleValueValidating;


            //W.R.T Dev - 7155,Partial data changes do get synced.

            //removing keypress eventhandlers for Throwing Partial data change event.
            this.m_TextBoxBaselineReset.KeyPress -= this.ThrowPartialDataChangeEvent;
            this.m_TextBoxBaselineValley.KeyPress -= this.ThrowPartialDataChangeEvent;
            this.m_TextBoxDataPoint.KeyPress -= this.ThrowPartialDataChangeEvent;
            this.m_TextBoxStartThreshold.KeyPress -= this.ThrowPartialDataChangeEvent;
            this.m_TextBoxStopThreshold.KeyPress -= this.ThrowPartialDataChangeEvent;
        }

        /// <summary>
        /// Suppress mouse down to process selection.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">mouse event args.</param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            //Suppress mouse down start scan to process selection.
            base.OnMouseDown(e);
        }


        //W.R.T Dev - 7155,Partial data changes do get synced.

        //adding a method to throw partial data change only on key pressing. The previous one had a bug in which it threw the event on focus loss which means on tab key change as well.
        /// <summary>
        /// Throws Partial data change event on key press on a textbox.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">kepress event args.</param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // While the box shows an error or warning, every key press clears its icons and raises
            // the event. Otherwise the event is raised once, then not again until ParameterSets is
            // assigned again.
            var textbox = sender as Control;
            //Fix for CTS5753
            //If the textbox has error or warning we clear the icons and call  the handler which forces validation and changes the state of the radio buttons.
            if (m_ErrorProvider.GetError(textbox) != "" || m_WarningProvider.GetError(textbox) != "")
            {
                UIControlUtilities.ClearIcons(textbox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] {this, EventArgs.Empty});
            }
            else if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] {this, EventArgs.Empty});
                m_EventRaised = true;
            }
        }

        //W.R.T Dev - 7155,Partial data changes do get synced.
        /// <summary>
        /// Validates the long integer value and sets associated icons on the control.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">event args.</param>
        private void OnLongValueValidating(object sender, CancelEventArgs e)
        {
            // m_ErrorInfo is passed by value, so this call cannot change the field. It is
            // refreshed only through ValidateParamSet, which runs only when the assignment returns
            // true.
            if (UIControlUtilities.AssignValueToParameter(sender, this.m_CurrentParamSet, m_WarningProvider, m_Timer,
                m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                this.ValidateParamSet();
            }
        }

        /// <summary>
        /// Validates the double value and sets associated icons on the control.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">event args.</param>
        private void OnDoubleValueValidating(object sender, CancelEventArgs e)
        {
            // Same body as OnLongValueValidating; nothing in this handler itself treats the text
            // as a double.
            if (UIControlUtilities.AssignValueToParameter(sender, this.m_CurrentParamSet, m_WarningProvider, m_Timer,
                m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                this.ValidateParamSet();
            }
        }

        /// <summary>
        /// Validates the parameter set.
        /// </summary>
        private void ValidateParamSet()
        {
            if (this.m_CurrentParamSet != null)
            {
                // m_ErrorInfo is cleared only for a valid set. Otherwise the loop leaves it
                // holding the message of the last invalid key in m_ListOfKeys order. For example,
                // with StartThreshold and StopThreshold both invalid, it ends with the
                // StopThreshold message.
                if (m_CurrentParamSet.Validate())
                {
                    m_ErrorInfo = "";
                }
                for (int ndx = 0; ndx < this.m_ListOfKeys.Count; ++ndx)
                {
                    this.SetProperErrorProviderForControl(this.m_ListOfKeys[ndx]);
                }
            }
        }

        /// <summary>
        /// Sets a proper Change and ErrorProvider for the Control as it is tagged to a Parameter with the given key.
        /// </summary>
        /// <param name="paramUsageKey">Parameter usage key</param>
        private void SetProperErrorProviderForControl(string paramUsageKey)
        {
            if (m_CurrentParamSet != null)
            {
                if (m_CurrentParamSet[paramUsageKey].Equals(m_OriginalParamSet[paramUsageKey]))
                {
                    // The change icon is set first. For an invalid parameter the block below
                    // clears it and shows the error instead, so an error takes precedence over a
                    // change mark on the same control.
                    this.SetChangeProvider(m_CurrentParamSet[paramUsageKey], false);
                }
                else
                {
                    SetChangeProvider(m_CurrentParamSet[paramUsageKey], true);
                }
                if (!m_CurrentParamSet[paramUsageKey].IsValid)
                {
                    Control aControl = UIControlUtilities.GetControlFromTag(this.m_ListOfControls, paramUsageKey);
                    if (aControl != null)
                    {
                        UIControlUtilities.ClearIcons(aControl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                            m_ToolTip);
                        this.m_ChangeProvider.SetError(aControl, "");
                        this.m_ErrorProvider.SetError(aControl, m_CurrentParamSet[paramUsageKey].ValidationMessage);
                        this.m_ErrorInfo = m_CurrentParamSet[paramUsageKey].ValidationMessage;
                        UIControlUtilities.SetToolTip(this.m_ToolTip, aControl,
                            m_CurrentParamSet[paramUsageKey].ValidationMessage);
                    }
                }
                else
                {
                    Control aControl = UIControlUtilities.GetControlFromTag(this.m_ListOfControls, paramUsageKey);
                    if (aControl != null)
                    {
                        // A valid parameter loses its error and warning icons but keeps the change
                        // icon set above.
                        this.m_ErrorProvider.SetError(aControl, "");
                        this.m_WarningProvider.SetError(aControl, "");
                    }
                }
            }
        }

        /// <summary>
        /// Sets an ChangeProvider for the given control if a parameter's new value is unequal to the old one.
        /// </summary>
        /// <param name="parameter">Parameter, with new value, to compare with old value</param>
        /// <param name="valueChanged">Was the value changed or not</param>
        private void SetChangeProvider(IParameter parameter, bool valueChanged)
        {
            Control control = UIControlUtilities.GetControlFromTag(this.m_ListOfControls, parameter.UsageKey);
            // Disabled controls get no icon and no clearing here. That is why the smoothing box is
            // cleared before it is disabled.
            if (control != null && control.Enabled == true)
            {
                if (valueChanged)
                {
                    UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        m_ToolTip);

                    IParameter oldParam = m_OriginalParamSet[parameter.UsageKey];
                    // A checkbox has only two states, so a change means the original is the
                    // opposite of what is shown. Checked now reports Unchecked as the old value,
                    // and the reverse.
                    if (control is CheckBox)
                    {
                        if (((CheckBox) control).Checked)
                        {
                            //Dev - 10426 To Fix - Change icon behavior for checkbox is not proper in Advanced Settings  of AMDIS
                            //Added localized strings for reset menu
                            string val = string.Format(CultureInfo.CurrentUICulture,
                                Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                                Properties.Resources.Radio_Unchecked);
                            this.m_ChangeProvider.SetError(control, val);
                            UIControlUtilities.SetToolTip(this.m_ToolTip, control, val);
                        }
                        else
                        {
                            //Dev - 10426 To Fix - Change icon behavior for checkbox is not proper in Advanced Settings  of AMDIS
                            //Added localized strings for reset menu
                            string val = string.Format(CultureInfo.CurrentUICulture,
                                Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                                Properties.Resources.Radio_Checked);
                            this.m_ChangeProvider.SetError(control, val);
                            UIControlUtilities.SetToolTip(this.m_ToolTip, control, val);
                        }
                    }
                    else if (oldParam is IEnumParameter<DetectionFilteringType> ||
                             oldParam is IEnumParameter<BaselinePreferenceType> || oldParam is IEnumParameter<PeakLocationType>)
                    {
                        string val =
                            string.Format(CultureInfo.CurrentUICulture,
                                Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                                GetValueStringForEnum(oldParam));
                        this.m_ChangeProvider.SetError(control, val);
                        UIControlUtilities.SetToolTip(this.m_ToolTip, control, val);
                    }
                    else
                    {
                        string val =
                            string.Format(CultureInfo.CurrentUICulture,
                                Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                                oldParam.ExtendedValueString);
                        this.m_ChangeProvider.SetError(control, val);
                        UIControlUtilities.SetToolTip(this.m_ToolTip, control, val);
                    }
                }
                else
                {
                    this.m_ChangeProvider.SetError(control, "");
                    UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        m_ToolTip);
                }
            }
        }

        /// <summary>
        /// Method to get the value string for the enumerated parameters.
        /// </summary>
        /// <param name="param">Parameter to get the enumerated value.</param>
        /// <returns>returns the string value of the enumerated parameter</returns>
        private string GetValueStringForEnum(IParameter param)
        {
            // Only these three enum types are recognised; for any other parameter enumType stays
            // null.
            Enum enumType = null;
            if (param is IEnumParameter<DetectionFilteringType>)
            {
                enumType = (param as EnumParameter<DetectionFilteringType>).Value;
            }
            else if (param is IEnumParameter<PeakLocationType>)
            {
                enumType = (param as EnumParameter<PeakLocationType>).Value;
            }
            else if (param is IEnumParameter<BaselinePreferenceType>)
            {
                enumType = (param as EnumParameter<BaselinePreferenceType>).Value;
            }

            var val = BaseUtilities.GetEnumString(enumType, DataValueType.Default, StringType.Default, StringCasing.Title, true);
            return val;
        }

        /// <summary>
        /// Populates the label values on the UI.
        /// </summary>
        private void PopulateUILabels()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Nothing is filled until a parameter set has been assigned.
                if (m_CurrentParamSet != null)
                {
                    // Set the Labels
                    this.m_LabelDataPointSampling.Text = m_CurrentParamSet[PSetRTEIntegrator.KeyDataPointSampling].DisplayName;
                    this.m_CheckBoxSmoothing.Text = m_CurrentParamSet[PSetRTEIntegrator.KeySmoothing].DisplayName;
                    this.m_LabelDetectionFiltering.Text = m_CurrentParamSet[PSetRTEIntegrator.KeyDetectionFiltering].DisplayName;
                    this.m_LabelStartThreshold.Text = m_CurrentParamSet[PSetRTEIntegrator.KeyStartThreshold].DisplayName;
                    this.m_LabelStopThreshold.Text = m_CurrentParamSet[PSetRTEIntegrator.KeyStopThreshold].DisplayName;
                    this.m_LabelPeakLocation.Text = m_CurrentParamSet[PSetRTEIntegrator.KeyPeakLocation].DisplayName;
                    this.m_LabelBaselineReset.Text = m_CurrentParamSet[PSetRTEIntegrator.KeyBaselineReset].DisplayName;
                    this.m_LabelBaseline.Text = m_CurrentParamSet[PSetRTEIntegrator.KeyBaselineValley].DisplayName;
                    this.m_RadioButtonTangent.Text =
                        BaseUtilities.GetEnumString(BaselinePreferenceType.Tangent, true);
                    this.radioButton2.Text =
                        BaseUtilities.GetEnumString(BaselinePreferenceType.Connect, true);
                  
                    PopulateComboValues();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Method which populates the current values of the dropdown elements.
        /// </summary>
        private void PopulateComboValues()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Replaces the designer items. Item order must match the index switches: Mass 0,
                // Abundance 1; Filtered 0, Nonoise 1, Savgol 2. Reordering here without changing
                // those switches would map a selection to the wrong value.
                this.m_ComboPeakLocation.Items.Clear();
                this.m_ComboPeakLocation.Items.Add(BaseUtilities.GetEnumString(PeakLocationType.Mass, DataValueType.Default, StringType.Default, StringCasing.Title, true));
                this.m_ComboPeakLocation.Items.Add(BaseUtilities.GetEnumString(PeakLocationType.Abundance, DataValueType.Default, StringType.Default, StringCasing.Title, true));

                this.m_ComboDetectionFiltering.Items.Clear();
                this.m_ComboDetectionFiltering.Items.Add(BaseUtilities.GetEnumString(DetectionFilteringType.Filtered, DataValueType.Default, StringType.Default, StringCasing.Title, true));
                this.m_ComboDetectionFiltering.Items.Add(BaseUtilities.GetEnumString(DetectionFilteringType.Nonoise, DataValueType.Default, StringType.Default, StringCasing.Title, true));
                this.m_ComboDetectionFiltering.Items.Add(BaseUtilities.GetEnumString(DetectionFilteringType.Savgol, DataValueType.Default, StringType.Default, StringCasing.Title, true));
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Populates the values of UI components like Labels, textboxes and comboboxes.
        /// </summary>
        private void PopulateUIComponentValues()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_CurrentParamSet != null)
                {
                    this.PopulateUILabels();
                    this.PopulateDetectorParams();
                    this.PopulateBaselineAllocationParams();

                    this.ValidateParamSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Populates the values of UI components like Labels, textboxes and comboboxes for the Detector Group Box.
        /// </summary>
        private void PopulateDetectorParams()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Each key must map to the parameter type named in its cast. On a mismatch the
                // as-cast yields null and reading ValueString throws.
                this.m_TextBoxDataPoint.Text = (m_CurrentParamSet[PSetRTEIntegrator.KeyDataPointSampling] as
                                           ILongParameter).ValueString;
                this.m_TextBoxStartThreshold.Text = (m_CurrentParamSet[PSetRTEIntegrator.KeyStartThreshold] as
                                           IDoubleParameter).ValueString;
                this.m_TextBoxStopThreshold.Text = (m_CurrentParamSet[PSetRTEIntegrator.KeyStopThreshold] as
                                           IDoubleParameter).ValueString;

                DetectionFilteringType blType = m_CurrentParamSet.DetectionFiltering;
                // A value outside the three cases leaves the previous selection and checkbox state
                // unchanged.
                switch (blType)
                {
                    case DetectionFilteringType.Filtered:
                        m_ComboDetectionFiltering.SelectedIndex = 0;
                        m_CheckBoxSmoothing.Enabled = true;
                        m_CheckBoxSmoothing.Checked = m_CurrentParamSet.Smoothing;
                        break;
                    case DetectionFilteringType.Nonoise:
                        m_ComboDetectionFiltering.SelectedIndex = 1;
                        // Icons are cleared before the box is disabled, because SetChangeProvider
                        // skips disabled controls and would leave an old mark in place.
                        UIControlUtilities.ClearIcons(m_CheckBoxSmoothing, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                        m_CheckBoxSmoothing.Enabled = false;
                        m_CheckBoxSmoothing.Checked = false;
                        break;
                    case DetectionFilteringType.Savgol:
                        m_ComboDetectionFiltering.SelectedIndex = 2;
                        UIControlUtilities.ClearIcons(m_CheckBoxSmoothing, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                        m_CheckBoxSmoothing.Enabled = false;
                        m_CheckBoxSmoothing.Checked = false;
                        break;
                }
                PeakLocationType peakType = m_CurrentParamSet.PeakLocation;
                // A value outside the two cases leaves the previous selection unchanged.
                switch (peakType)
                {
                    case PeakLocationType.Mass:
                        m_ComboPeakLocation.SelectedIndex = 0;
                        break;
                    case PeakLocationType.Abundance:
                        m_ComboPeakLocation.SelectedIndex = 1;
                        break;
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Populates the values of UI components like Labels, textboxes and comboboxes for the Baseline Allocation Group Box.
        /// </summary>
        private void PopulateBaselineAllocationParams()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.m_TextBoxBaselineValley.Text = (m_CurrentParamSet[PSetRTEIntegrator.KeyBaselineValley] as
                                                     IDoubleParameter).ValueString;
                this.m_TextBoxBaselineReset.Text = (m_CurrentParamSet[PSetRTEIntegrator.KeyBaselineReset] as
                                                    ILongParameter).ValueString;
                BaselinePreferenceType baselinePreference = m_CurrentParamSet.BaselinePreference;
                switch (baselinePreference)
                {
                    case BaselinePreferenceType.Tangent:
                        // Checking one radio button unchecks the other in the same group box.
                        // Either way this changes the tangent button's state and raises its
                        // CheckedChanged when that handler is attached.
                        m_RadioButtonTangent.Checked = true;
                        break;
                    case BaselinePreferenceType.Connect:
                        radioButton2.Checked = true;
                        break;
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Sets Original and Current parameter sets for RTE algorithm.
        /// </summary>
        /// <param name="pSet"></param>
        private void setRTEParameterSets(PSetReferences pSet)
        {
            m_OriginalParamSet = pSet.OriginalPSet as PSetRTEIntegrator;
            m_CurrentParamSet = pSet.CurrentPSet as PSetRTEIntegrator;
            // Only slot 0 is used. When several entries hold a PSetRTEIntegrator, each call
            // replaces the previous one, so the last one wins.
            m_PSets[0].CurrentPSet = this.m_CurrentParamSet;
            m_PSets[0].OriginalPSet = this.m_OriginalParamSet;
            // Handlers are detached while the controls are filled. Setting Text, SelectedIndex and
            // Checked here then does not write back into the set or validate control by control.
            // Detaching before attaching also keeps each handler attached exactly once, however
            // often ParameterSets is assigned, because removing a handler that is not attached
            // does nothing.
            DisableEventHandlers();
            PopulateUIComponentValues();
            EnableEventHandlers();
            // One full pass after repopulating sets the change, error and warning icons for every
            // key.
            ValidateParamSet();
        }

        /// <summary>
        /// Handles the event when the Smoothing check box state is changed.
        /// </summary>
        /// <param name="sender">Smoothing checkbox</param>
        /// <param name="e">EventArgs</param>
        private void m_CheckBoxSmoothing_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_CurrentParamSet != null)
                {
                    try
                    {
                        m_CurrentParamSet.Smoothing = m_CheckBoxSmoothing.Checked;
                        //Dev-10231: To Fix: When we de-select the all the radio buttons in RTE advanced , no errors are shown. 
                        this.UpdateOnSuccess(this.m_CheckBoxSmoothing);
                    }
                    catch (SystemException ex)
                    {
                        //There is no checkchanged cancle event. Using original parameter set.
                        m_CurrentParamSet.Smoothing = m_OriginalParamSet.Smoothing;
                        // This handler is attached while it runs, so setting Checked raises
                        // CheckedChanged again and re-enters this handler with the restored value.
                        m_CheckBoxSmoothing.Checked = m_CurrentParamSet.Smoothing;
                        this.ValidateParamSet();
                        UIControlUtilities.UpdateControlStateOnException(m_CheckBoxSmoothing, ex.Message, m_ChangeProvider,
                            m_ErrorProvider, m_WarningProvider, m_ErrorInfo);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Handles the event when the Detection filtering combo box value is changed.
        /// </summary>
        /// <param name="sender">Detection filtering combobox</param>
        /// <param name="e">EventArgs</param>
        private void m_ComboDetectionFiltering_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_CurrentParamSet != null)
                {
                    try
                    {
                        int selectedIndex = m_ComboDetectionFiltering.SelectedIndex;
                        // Detached while the checkbox follows the filter choice, so unchecking it
                        // for Nonoise or Savgol does not write false into Smoothing. The stored
                        // value is kept. For example, with Smoothing true, choosing Savgol shows
                        // an unchecked, disabled box, and choosing Filtered again shows it
                        // checked.
                        m_CheckBoxSmoothing.CheckedChanged -= this.m_CheckBoxSmoothing_CheckedChanged;
                        switch (selectedIndex)
                        {
                            case 0: //First index
                                m_CurrentParamSet.DetectionFiltering = DetectionFilteringType.Filtered;
                                m_CheckBoxSmoothing.Enabled = true;
                                m_CheckBoxSmoothing.Checked = m_CurrentParamSet.Smoothing;
                                break;
                            case 1: //Second index
                                m_CurrentParamSet.DetectionFiltering = DetectionFilteringType.Nonoise;
                                UIControlUtilities.ClearIcons(m_CheckBoxSmoothing, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                                m_CheckBoxSmoothing.Checked = false;
                                m_CheckBoxSmoothing.Enabled = false;
                                break;
                            case 2: //Third index
                                m_CurrentParamSet.DetectionFiltering = DetectionFilteringType.Savgol;
                                UIControlUtilities.ClearIcons(m_CheckBoxSmoothing, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                                m_CheckBoxSmoothing.Checked = false;
                                m_CheckBoxSmoothing.Enabled = false;
                                break;
                            default:
                                return;
                        }

                        //Dev-10231: To Fix: When we de-select the all the radio buttons in RTE advanced , no errors are shown. 
                        m_CheckBoxSmoothing.CheckedChanged += this.m_CheckBoxSmoothing_CheckedChanged;
                        this.UpdateOnSuccess(this.m_ComboDetectionFiltering);
                    }
                    catch (SystemException ex)
                    {
                        m_CurrentParamSet.DetectionFiltering = m_OriginalParamSet.DetectionFiltering;
                        UIControlUtilities.UpdateControlStateOnException(m_ComboDetectionFiltering, ex.Message,
                            m_ChangeProvider, m_ErrorProvider, m_WarningProvider, m_ErrorInfo);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Handles the event when the Peak location combo box value is changed.
        /// </summary>
        /// <param name="sender">Peak location combobox</param>
        /// <param name="e">EventArgs</param>
        private void m_ComboPeakLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_CurrentParamSet != null)
                {
                    try
                    {
                        int selectedIndex = m_ComboPeakLocation.SelectedIndex;
                        // With no selection (-1), PeakLocation is left unchanged and no validation
                        // runs.
                        switch (selectedIndex)
                        {
                            case 0: //First index
                                m_CurrentParamSet.PeakLocation = PeakLocationType.Mass;
                                break;
                            case 1: //Second index
                                m_CurrentParamSet.PeakLocation = PeakLocationType.Abundance;
                                break;
                            default:
                                return;
                        }
                        //Dev-10231: To Fix: When we de-select the all the radio buttons in RTE advanced , no errors are shown. 
                        this.UpdateOnSuccess(this.m_ComboPeakLocation);
                    }
                    catch (SystemException ex)
                    {
                        m_CurrentParamSet.PeakLocation = m_OriginalParamSet.PeakLocation;
                        UIControlUtilities.UpdateControlStateOnException(m_ComboPeakLocation, ex.Message,
                            m_ChangeProvider, m_ErrorProvider, m_WarningProvider, m_ErrorInfo);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Handles the event when the timer interval elapses, by stopping the timer and disabling it.
        /// </summary>
        /// <param name="sender">Timer</param>
        /// <param name="e">Timer EventArgs</param>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // The timer stops on its first tick, so each start gives a single interval.
            this.m_Timer.Stop();
            this.m_Timer.Enabled = false;
        }

        /// <summary>
        /// Clears error providers for all the contols.
        /// </summary>
        private void ClearAllErrorProviders()
        {
            for (int ndx = 0; ndx < this.m_ListOfKeys.Count; ++ndx)
            {
                // Keys with no tagged control are skipped.
                Control ControlToUpdate = UIControlUtilities.GetControlFromTag(this.m_ListOfControls,
                    this.m_ListOfKeys[ndx]);
                if (ControlToUpdate != null)
                {
                    this.m_WarningProvider.SetError(ControlToUpdate, "");
                    this.m_ChangeProvider.SetError(ControlToUpdate, "");
                    this.m_ErrorProvider.SetError(ControlToUpdate, "");
                }
            }
        }

        /// <summary>
        /// Updates the icons for the Control and performs a validation on the parameter set
        /// </summary>
        /// <param name="ControlToUpdate">control tocheck and update the icons</param>
        private void UpdateOnSuccess(Control ControlToUpdate)
        {
            // Only this control's error icon is cleared here; ValidateParamSet then sets the icons
            // for every key.
            this.m_ErrorProvider.SetError(ControlToUpdate, string.Empty);
            this.ValidateParamSet();
        }

        #endregion Additional methods and Events

        #endregion UI methods and events

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing">is disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RTEIntegratorUIControl2));
            this.m_GroupBoxDetector = new System.Windows.Forms.GroupBox();
            this.m_ComboPeakLocation = new System.Windows.Forms.ComboBox();
            this.m_LabelPeakLocation = new System.Windows.Forms.Label();
            this.m_TextBoxStopThreshold = new System.Windows.Forms.TextBox();
            this.m_TextBoxStartThreshold = new System.Windows.Forms.TextBox();
            this.m_ComboDetectionFiltering = new System.Windows.Forms.ComboBox();
            this.m_TextBoxDataPoint = new System.Windows.Forms.TextBox();
            this.m_CheckBoxSmoothing = new System.Windows.Forms.CheckBox();
            this.m_LabelStopThreshold = new System.Windows.Forms.Label();
            this.m_LabelStartThreshold = new System.Windows.Forms.Label();
            this.m_LabelDetectionFiltering = new System.Windows.Forms.Label();
            this.m_LabelDataPointSampling = new System.Windows.Forms.Label();
            this.m_GroupBoxBaselineAllocation = new System.Windows.Forms.GroupBox();
            this.m_LblThen = new System.Windows.Forms.Label();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.m_RadioButtonTangent = new System.Windows.Forms.RadioButton();
            this.m_LabelPercent = new System.Windows.Forms.Label();
            this.m_TextBoxBaselineValley = new System.Windows.Forms.TextBox();
            this.m_TextBoxBaselineReset = new System.Windows.Forms.TextBox();
            this.m_LabelBaseline = new System.Windows.Forms.Label();
            this.m_LabelBaselineReset = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GroupBoxDetector.SuspendLayout();
            this.m_GroupBoxBaselineAllocation.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GroupBoxDetector
            // 
            this.m_GroupBoxDetector.Controls.Add(this.m_ComboPeakLocation);
            this.m_GroupBoxDetector.Controls.Add(this.m_LabelPeakLocation);
            this.m_GroupBoxDetector.Controls.Add(this.m_TextBoxStopThreshold);
            this.m_GroupBoxDetector.Controls.Add(this.m_TextBoxStartThreshold);
            this.m_GroupBoxDetector.Controls.Add(this.m_ComboDetectionFiltering);
            this.m_GroupBoxDetector.Controls.Add(this.m_TextBoxDataPoint);
            this.m_GroupBoxDetector.Controls.Add(this.m_CheckBoxSmoothing);
            this.m_GroupBoxDetector.Controls.Add(this.m_LabelStopThreshold);
            this.m_GroupBoxDetector.Controls.Add(this.m_LabelStartThreshold);
            this.m_GroupBoxDetector.Controls.Add(this.m_LabelDetectionFiltering);
            this.m_GroupBoxDetector.Controls.Add(this.m_LabelDataPointSampling);
            resources.ApplyResources(this.m_GroupBoxDetector, "m_GroupBoxDetector");
            this.m_GroupBoxDetector.Name = "m_GroupBoxDetector";
            this.m_GroupBoxDetector.TabStop = false;
            // 
            // m_ComboPeakLocation
            // 
            this.m_ComboPeakLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboPeakLocation.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboPeakLocation, "m_ComboPeakLocation");
            this.m_ComboPeakLocation.Name = "m_ComboPeakLocation";
            // 
            // m_LabelPeakLocation
            // 
            resources.ApplyResources(this.m_LabelPeakLocation, "m_LabelPeakLocation");
            this.m_LabelPeakLocation.Name = "m_LabelPeakLocation";
            // 
            // m_TextBoxStopThreshold
            // 
            resources.ApplyResources(this.m_TextBoxStopThreshold, "m_TextBoxStopThreshold");
            this.m_TextBoxStopThreshold.Name = "m_TextBoxStopThreshold";
            // 
            // m_TextBoxStartThreshold
            // 
            resources.ApplyResources(this.m_TextBoxStartThreshold, "m_TextBoxStartThreshold");
            this.m_TextBoxStartThreshold.Name = "m_TextBoxStartThreshold";
            // 
            // m_ComboDetectionFiltering
            // 
            this.m_ComboDetectionFiltering.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboDetectionFiltering.FormattingEnabled = true;
            this.m_ComboDetectionFiltering.Items.AddRange(new object[] {
            resources.GetString("m_ComboDetectionFiltering.Items"),
            resources.GetString("m_ComboDetectionFiltering.Items1"),
            resources.GetString("m_ComboDetectionFiltering.Items2")});
            resources.ApplyResources(this.m_ComboDetectionFiltering, "m_ComboDetectionFiltering");
            this.m_ComboDetectionFiltering.Name = "m_ComboDetectionFiltering";
            // 
            // m_TextBoxDataPoint
            // 
            resources.ApplyResources(this.m_TextBoxDataPoint, "m_TextBoxDataPoint");
            this.m_TextBoxDataPoint.Name = "m_TextBoxDataPoint";
            // 
            // m_CheckBoxSmoothing
            // 
            resources.ApplyResources(this.m_CheckBoxSmoothing, "m_CheckBoxSmoothing");
            this.m_CheckBoxSmoothing.Name = "m_CheckBoxSmoothing";
            // 
            // m_LabelStopThreshold
            // 
            resources.ApplyResources(this.m_LabelStopThreshold, "m_LabelStopThreshold");
            this.m_LabelStopThreshold.Name = "m_LabelStopThreshold";
            // 
            // m_LabelStartThreshold
            // 
            resources.ApplyResources(this.m_LabelStartThreshold, "m_LabelStartThreshold");
            this.m_LabelStartThreshold.Name = "m_LabelStartThreshold";
            // 
            // m_LabelDetectionFiltering
            // 
            resources.ApplyResources(this.m_LabelDetectionFiltering, "m_LabelDetectionFiltering");
            this.m_LabelDetectionFiltering.Name = "m_LabelDetectionFiltering";
            // 
            // m_LabelDataPointSampling
            // 
            resources.ApplyResources(this.m_LabelDataPointSampling, "m_LabelDataPointSampling");
            this.m_LabelDataPointSampling.Name = "m_LabelDataPointSampling";
            // 
            // m_GroupBoxBaselineAllocation
            // 
            this.m_GroupBoxBaselineAllocation.Controls.Add(this.m_LblThen);
            this.m_GroupBoxBaselineAllocation.Controls.Add(this.radioButton2);
            this.m_GroupBoxBaselineAllocation.Controls.Add(this.m_RadioButtonTangent);
            this.m_GroupBoxBaselineAllocation.Controls.Add(this.m_LabelPercent);
            this.m_GroupBoxBaselineAllocation.Controls.Add(this.m_TextBoxBaselineValley);
            this.m_GroupBoxBaselineAllocation.Controls.Add(this.m_TextBoxBaselineReset);
            this.m_GroupBoxBaselineAllocation.Controls.Add(this.m_LabelBaseline);
            this.m_GroupBoxBaselineAllocation.Controls.Add(this.m_LabelBaselineReset);
            resources.ApplyResources(this.m_GroupBoxBaselineAllocation, "m_GroupBoxBaselineAllocation");
            this.m_GroupBoxBaselineAllocation.Name = "m_GroupBoxBaselineAllocation";
            this.m_GroupBoxBaselineAllocation.TabStop = false;
            // 
            // m_LblThen
            // 
            resources.ApplyResources(this.m_LblThen, "m_LblThen");
            this.m_LblThen.Name = "m_LblThen";
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = true;
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // m_RadioButtonTangent
            // 
            resources.ApplyResources(this.m_RadioButtonTangent, "m_RadioButtonTangent");
            this.m_RadioButtonTangent.Name = "m_RadioButtonTangent";
            this.m_RadioButtonTangent.TabStop = true;
            this.m_RadioButtonTangent.UseVisualStyleBackColor = true;
            // 
            // m_LabelPercent
            // 
            resources.ApplyResources(this.m_LabelPercent, "m_LabelPercent");
            this.m_LabelPercent.Name = "m_LabelPercent";
            // 
            // m_TextBoxBaselineValley
            // 
            resources.ApplyResources(this.m_TextBoxBaselineValley, "m_TextBoxBaselineValley");
            this.m_TextBoxBaselineValley.Name = "m_TextBoxBaselineValley";
            // 
            // m_TextBoxBaselineReset
            // 
            resources.ApplyResources(this.m_TextBoxBaselineReset, "m_TextBoxBaselineReset");
            this.m_TextBoxBaselineReset.Name = "m_TextBoxBaselineReset";
            // 
            // m_LabelBaseline
            // 
            resources.ApplyResources(this.m_LabelBaseline, "m_LabelBaseline");
            this.m_LabelBaseline.Name = "m_LabelBaseline";
            // 
            // m_LabelBaselineReset
            // 
            resources.ApplyResources(this.m_LabelBaselineReset, "m_LabelBaselineReset");
            this.m_LabelBaselineReset.Name = "m_LabelBaselineReset";
            // 
            // RTEIntegratorUIControl2
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GroupBoxBaselineAllocation);
            this.Controls.Add(this.m_GroupBoxDetector);
            resources.ApplyResources(this, "$this");
            this.Name = "RTEIntegratorUIControl2";
            this.Controls.SetChildIndex(this.m_GroupBoxDetector, 0);
            this.Controls.SetChildIndex(this.m_GroupBoxBaselineAllocation, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GroupBoxDetector.ResumeLayout(false);
            this.m_GroupBoxDetector.PerformLayout();
            this.m_GroupBoxBaselineAllocation.ResumeLayout(false);
            this.m_GroupBoxBaselineAllocation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Private Members
        /// <summary>
        /// Parameterset associated with this class.
        /// </summary>
        private PSetRTEIntegrator m_CurrentParamSet;
        /// <summary>
        /// Original parameterset associated with this class.
        /// </summary>
        private PSetRTEIntegrator m_OriginalParamSet;
        /// <summary>
        /// List of keys for the controls.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// List of controls.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Indicates whether the partial data change event was raised.
        /// </summary>
        private bool m_EventRaised;
        //Dev -10205:Intermittent Warning Icon in the UI.
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Defines the trace switch.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("RTEIntegratorUIControl2", "RTEIntegratorUIControl2 debugging");

        private IContainer components;
        #endregion

        #region Controls
        private Label m_LabelDetectionFiltering;
        private Label m_LabelDataPointSampling;
        private CheckBox m_CheckBoxSmoothing;
        private Label m_LabelStopThreshold;
        private Label m_LabelStartThreshold;
        private ComboBox m_ComboDetectionFiltering;
        private Label m_LabelPercent;
        private ComboBox m_ComboPeakLocation;
        private Label m_LabelPeakLocation;
        private Label m_LabelBaseline;
        private Label m_LabelBaselineReset;
        private RadioButton m_RadioButtonTangent;
        private Label m_LblThen;
        private RadioButton radioButton2;
        private TextBox m_TextBoxBaselineValley;
        private TextBox m_TextBoxBaselineReset;       
        private TextBox m_TextBoxStartThreshold;
        private TextBox m_TextBoxStopThreshold;
        private TextBox m_TextBoxDataPoint;
        private GroupBox m_GroupBoxBaselineAllocation;
        private GroupBox m_GroupBoxDetector;
        #endregion

    }
}
