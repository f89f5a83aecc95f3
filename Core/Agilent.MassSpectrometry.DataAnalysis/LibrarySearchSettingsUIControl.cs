using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.MassSpectrometry.CoreServices;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry.CoreComponents.UI;
using CoreUI;
using System.Globalization;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This class is used to display user interface of all the parameters for Library Search.
    /// </summary>
    public partial class LibrarySearchSettingsUIControl : BaseUIParamControl, IParamControl
    {
        #region Private Variables
        /// <summary>
        /// TraceSwitch used for debugging.
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("LibrarySearchSettingsUI", "LibrarySearchSettingsUI debugging");

        /// <summary>
        /// To store original parameter set.
        /// </summary>
        private PSetLibrarySearchParameters m_OriginalParamSet;

        /// <summary>
        /// To store current parameter set.
        /// </summary>
        private PSetLibrarySearchParameters m_CurrentParamSet;

        /// <summary>
        /// To check if event is raised or not.
        /// </summary>
        private bool m_EventRaised = false;

        /// <summary>
        /// To check if the errorproviders should be displayed or not.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// To store list of keys.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();

        /// <summary>
        /// To store list of controls.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// list of extensions
        /// </summary>
        List<String> m_extensions = new List<string>();
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public LibrarySearchSettingsUIControl()
        {
            InitializeComponent();
            // Tags and lists must exist before the handlers are wired, because the handlers read
            // the Tags to find their parameters.
            AssociateControlsWithParamters();

            EnableEventHandlers();

            m_grpboxSearchCriteria.Text = Properties.Resource.SearchCriteria;
            m_GroupSingleMz.Text = Properties.Resource.MSMSsearch;
            m_lblExplansion.Text = Properties.Resource.MZExpansion;
            m_LabelOp.Text = Properties.Resource.Op;
            m_LabelMinus.Text = Properties.Resource.Minus;
            m_LabelPlus.Text = Properties.Resource.Plus;

            // Mouse-downs on the group boxes are passed to the base handler so that clicking empty
            // space moves focus off an edited field and triggers its validation.
            m_GroupSingleMz.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpboxSearchCriteria.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            m_Timer.Tick += new EventHandler(OnTimerTick);

            // The array has two slots, and the ParameterSets setter uses slot 0.
            m_PSets = new PSetReferences[2];
        }

        #region IParamControl Members

        /// <summary>
        /// to check whether all parameter sets are egual
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// To default the values.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            //Default.
            if(SetParameterSetsToDefault())
            {
                // Defaulting and resetting follow the same order. Values are shown, change icons
                // are set, stale errors are cleared, and then validation marks whatever is still
                // invalid.
                PopulateUIControl(m_CurrentParamSet);

                //Mark the labels for dirty parameters if any.
                CheckForChangesAndSetIcon();

                // Errors are cleared before validating, so an icon from the earlier values cannot
                // outlive the values that caused it.
                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Error Message.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// To force valdiation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// To check if the current set is valid or not.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Holds all the parameter sets.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                if (value != null)
                {
                    PSetLibrarySearchParameters tempOrigParamSet = null;
                    PSetLibrarySearchParameters tempCurrParamSet = null;
                    //
                    // find the library search parameter sets (original and current)
                    //
                    foreach (PSetReferences set in value)
                    {
                        // Only a pair where both the original and the current set are library
                        // search parameter sets is taken. If more than one pair matches, the last
                        // one wins.
                        tempOrigParamSet = set.OriginalPSet as PSetLibrarySearchParameters;
                        if (tempOrigParamSet != null)
                        {
                            tempCurrParamSet = set.CurrentPSet as PSetLibrarySearchParameters;

                            if (tempCurrParamSet != null)
                            {
                                m_OriginalParamSet = tempOrigParamSet;
                                m_CurrentParamSet = tempCurrParamSet;
                                // The chosen pair is written into slot 0 of this control's own
                                // array, which is what the ParameterSets getter returns.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                            }
                        }
                    }

                    // The order matters. Labels come first, then values, then change icons, and
                    // validation runs last so that its error icons are the ones left showing.
                    DisplayLabels();

                    PopulateUIControl(m_CurrentParamSet);

                    //Mark the labels for dirty parameters if any.
                    CheckForChangesAndSetIcon();

                    ValidateCurrentParameterSet();

                    // A fresh parameter assignment re-arms the once-only partial-data event.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Event is raised to pass a boolean value to its listener.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// To reset the values.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            //Reset.
            if(ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);

                //Mark the labels for dirty parameters if any.
                CheckForChangesAndSetIcon();

                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// To decide whether to show the errorprovider icons or not.
        /// </summary>
        public bool ShowErrorProviderIcons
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
        #endregion

        /// <summary>
        /// To associate controls with parameters.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            //Associate Controls with Parameters.
            m_ComboSingleMzExpMode.Tag      = PSetLibrarySearchParameters.KeySingleMzExpansionMode;
            // Each Tag holds the parameter key that the shared helpers use to look up the
            // control's parameter.
            m_TextWidthLow.Tag              = PSetLibrarySearchParameters.KeyAsymmetricMzWidthLow;
            m_TextWidthHigh.Tag             = PSetLibrarySearchParameters.KeyAsymmetricMzWidthHigh;
            m_chkPrefiltering.Tag           = PSetLibrarySearchParameters.KeyEnablePrefiltering;
            m_chkNISTCompatibility.Tag      = PSetLibrarySearchParameters.KeyNISTCompatibility;

            // The keys list covers the combo and text parameters, and the controls list covers the
            // check boxes. Both are passed to the provider refresh after each validation.
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeySingleMzExpansionMode);
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyAsymmetricMzWidthLow);
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyAsymmetricMzWidthHigh);

            m_ListOfControls.Add(m_chkNISTCompatibility);
            m_ListOfControls.Add(m_chkPrefiltering);            
        }

        /// <summary>
        /// To enable various event handlers.
        /// </summary>
        private void EnableEventHandlers()
        {
            //Wire the event handler for validating event for all the text boxes and combo box.

            //Wire the event handler for key press event for all the text boxes and combobox.
            
            m_TextWidthLow.Validating           += new System.ComponentModel.CancelEventHandler(m_TextWidthLow_Validating);
            m_TextWidthHigh.Validating          += new System.ComponentModel.CancelEventHandler(m_TextWidthHigh_Validating);
            m_TextWidthLow.KeyPress             += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextWidthHigh.KeyPress            += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_ComboSingleMzExpMode.SelectedIndexChanged += new EventHandler(m_ComboSingleMzExpMode_SelectedIndexChanged);
            m_ComboSingleWidth.Validating       += new System.ComponentModel.CancelEventHandler(m_ComboSingleWidth_Validating);
            m_ComboSingleWidth.KeyPress         += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_chkNISTCompatibility.Click        += new EventHandler(m_chkNISTCompatibility_Click);
            m_chkPrefiltering.Click             += new EventHandler(m_chkPrefiltering_Click);
        }

        /// <summary>
        /// To disable various event handlers.
        /// </summary>
        private void DisableEventHandlers()
        {
            //Unwire the event handler for validating event for all the text boxes and combo box.

            //Unwire the event handler for key press event for all the text boxes and combobox.            
            m_TextWidthLow.Validating           -= new System.ComponentModel.CancelEventHandler(this.m_TextWidthLow_Validating);
            m_TextWidthHigh.Validating          -= new System.ComponentModel.CancelEventHandler(this.m_TextWidthHigh_Validating);
            m_TextWidthLow.KeyPress             -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextWidthHigh.KeyPress            -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

            m_ComboSingleMzExpMode.SelectedIndexChanged -= new EventHandler(m_ComboSingleMzExpMode_SelectedIndexChanged);
            m_ComboSingleWidth.Validating       -= new System.ComponentModel.CancelEventHandler(this.m_ComboSingleWidth_Validating);
            m_ComboSingleWidth.KeyPress         -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_chkNISTCompatibility.Click        -= new EventHandler(m_chkNISTCompatibility_Click);
            m_chkPrefiltering.Click             -= new EventHandler(m_chkPrefiltering_Click);
        }

        /// <summary>
        /// To display labels.
        /// </summary>
        private void DisplayLabels()
        {
            m_chkNISTCompatibility.Text     = m_CurrentParamSet[PSetLibrarySearchParameters.KeyNISTCompatibility].DisplayName;
            m_chkPrefiltering.Text          = m_CurrentParamSet[PSetLibrarySearchParameters.KeyEnablePrefiltering].DisplayName;
        }

        /// <summary>
        /// To fill Single m/z Expandion Modes.
        /// </summary>
        private void FillSingleMzExpansionModes()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                //Clear the combo box.
                m_ComboSingleMzExpMode.Items.Clear();

                //Fill the combo box.
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.MassToleranceType, true));
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.MassToleranceMicro, true));
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.MassToleranceMilli, true));
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// To fill Single m/z Widths.
        /// </summary>
        private void FillSingleMzWidthValues(PSetLibrarySearchParameters paramSet)
        {
            m_ComboSingleWidth.Items.Clear();

            // The preset widths depend on the mode. Daltons offer 0.1 to 1 and ppm-style micro
            // offers 10 to 500. Any other mode leaves the list empty, so only typed values are
            // possible.
            if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.MassToleranceType)
            {
                m_ComboSingleWidth.Items.AddRange(new object[] { 0.1D, 0.2D, 0.5D, 1D });
            }
            else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.MassToleranceMicro)
            {
                m_ComboSingleWidth.Items.AddRange(new object[] { 10, 20, 50, 100, 200, 500 });
            }
        }

        /// <summary>
        /// To validate current parameter set.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // A valid set needs only the provider refresh. An invalid set walks each control so
            // every failing parameter gets its own icon and tooltip.
            if (m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,m_ListOfControls,m_ErrorProvider,m_WarningProvider);
            }
            else
            {
                // The check boxes go through the shared helper, while the combo boxes and text
                // boxes use CheckValidation.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_chkNISTCompatibility, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_chkPrefiltering, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                CheckValidation(PSetLibrarySearchParameters.KeySingleMzExpansionMode, m_ComboSingleMzExpMode);

                CheckValidation(m_ComboSingleWidth.Tag as String, m_ComboSingleWidth);


                //MSMS Settings
                if (m_TextWidthLow.Visible == true)
                {
                    CheckValidation(PSetLibrarySearchParameters.KeyAsymmetricMzWidthLow, m_TextWidthLow);
                }
                if (m_TextWidthHigh.Visible == true)
                {
                    CheckValidation(PSetLibrarySearchParameters.KeyAsymmetricMzWidthHigh, m_TextWidthHigh);
                }
            }

            // This refresh runs on both paths, which is why the valid branch repeats it.
            UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
        }

        /// <summary>
        /// To reset the error state.
        /// </summary>
        private void ResetErrorState()
        {
            // Only the error provider is cleared here. The change and warning icons are left in
            // place.
            m_ErrorProvider.SetError(m_ComboSingleMzExpMode, string.Empty);

            m_ErrorProvider.SetError(m_ComboSingleWidth, string.Empty);

            m_ErrorProvider.SetError(m_TextWidthLow, string.Empty);
            m_ErrorProvider.SetError(m_TextWidthHigh, string.Empty);

            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }


        /// <summary>
        /// To check if the control has valid value or not.
        /// Invalid parameter needs to be set.
        /// </summary>
        private void CheckValidation(String key, Control control)
        {
            // m_ErrorInfo is updated even when icons are turned off, so the ErrorMessage property
            // still reports the last failure.
            if (!m_CurrentParamSet[key].IsValid)
            {
                m_ErrorInfo = m_CurrentParamSet[key].ValidationMessage;

                //Clear the marked icons for this parameter if present.
                ClearIcons(control);

                if (m_ShowErrorProviderIcons == true)
                {
                    m_ErrorProvider.SetError(control, m_ErrorInfo);
                    UIControlUtilities.SetToolTip(m_ToolTip, control, m_ErrorInfo);
                }
            }
        }


        /// <summary>
        /// To set the prefiltering parameter on click of prefiltering checkbox.
        /// </summary>
        private void m_chkPrefiltering_Click(object sender, EventArgs e)
        {
            //Set current value to parameter set.
            this.m_CurrentParamSet.EnablePrefiltering = this.m_chkPrefiltering.Checked;

            //Check if dirty parameters are set in diffrent parameter set and set the icon.
            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// To set the NIST compatibility parameter on click of NIST checkbox.
        /// </summary>
        private void m_chkNISTCompatibility_Click(object sender, EventArgs e)
        {
            //Set current value to parameter set.
            this.m_CurrentParamSet.NISTCompatibility = this.m_chkNISTCompatibility.Checked;

            //Check if dirty parameters are set in diffrent parameter set and set the icon.
            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }


        /// <summary>
        /// To change the visible property of controls based on bool value.
        /// </summary>
        private void ChangeVisible(bool showAsymmetricWidths)
        {
            // When showAsymmetricWidths is true, the separate minus and plus widths are shown. When it is
            // false, the single combo width and its operator label are shown instead. The two
            // layouts never show together.
            m_LabelPlus.Visible = showAsymmetricWidths;
            m_LabelMinus.Visible = showAsymmetricWidths;
            m_TextWidthLow.Visible = showAsymmetricWidths;
            m_TextWidthHigh.Visible = showAsymmetricWidths;
            m_ComboSingleWidth.Visible = !showAsymmetricWidths;
            m_LabelOp.Visible = !showAsymmetricWidths;
        }


        /// <summary>
        /// To validate the width combo box.
        /// Assigns the value to the parameter.
        /// If ok, checks if control needs to display error provider icon.
        /// If not, displays a warning and sets the control back to its original value.
        /// </summary>
        private void m_ComboSingleWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                //Set current values to parameter set.
                string oldValue = m_ComboSingleWidth.Text;
                // The old parameter value and its display string are captured before parsing so
                // that either catch block can put both the parameter and the combo text back
                // exactly as they were.
                double oldParamValue = (m_CurrentParamSet[this.m_ComboSingleWidth.Tag as String] as IDoubleParameter).Value;
                string oldParamValueString = m_CurrentParamSet[this.m_ComboSingleWidth.Tag as String].ValueString;

                try
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                    // The text is parsed with the UI culture, so the decimal separator follows the
                    // user's locale. For example, "0,5" parses as 0.5 under a comma-decimal
                    // culture but fails with FormatException under an invariant one.
                    double value = Convert.ToDouble(m_ComboSingleWidth.Text, CultureInfo.CurrentUICulture);
                    (m_CurrentParamSet[this.m_ComboSingleWidth.Tag as String] as IDoubleParameter).Value = value;

                    // Warnings are checked only when the text still equals the stored value
                    // string, meaning the new value came from the parameter and not from fresh
                    // typing. A false result from HandleWarnings cancels validation so focus stays
                    // on the combo.
                    if ((m_ShowErrorProviderIcons == true) && (oldValue == oldParamValueString))
                    {
                        if (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_ComboSingleWidth) == false)
                        {
                            // Setting Cancel keeps focus in the combo, and the return skips the
                            // change icons and the revalidation.
                            e.Cancel = true;
                            return;
                        }
                    }

                    CheckForChangesAndSetIcon();

                    ValidateCurrentParameterSet();
                }
                catch (FormatException)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");

                    //Reset to old value.
                    (m_CurrentParamSet[this.m_ComboSingleWidth.Tag as String] as IDoubleParameter).Value = oldParamValue;
                    m_ComboSingleWidth.Text = oldParamValueString;


                    ClearIcons(m_ComboSingleWidth);

                    // The allowed range is read from the original set's parameter, so the message
                    // shows the configured limits and not the ones from the value just rejected.
                    String limit = String.Format(CultureInfo.CurrentUICulture,
                                                    Properties.Resource.ValueMustBe,
                                                    m_OriginalParamSet[this.m_ComboSingleWidth.Tag as String].LimitString(true));

                    if (m_ShowErrorProviderIcons == true)
                    {
                        // A blank entry would give an empty quote in the message, so a readable
                        // placeholder is used instead.
                        if (oldValue.Trim() == String.Empty)
                        {
                            oldValue = Properties.Resource.Empty;
                        }

                        m_WarningProvider.SetError(m_ComboSingleWidth, 
                                                    string.Format(CultureInfo.CurrentUICulture, 
                                                                    Properties.Resource.NotValidVal, 
                                                                    oldValue, 
                                                                    limit));

                        UIControlUtilities.SetToolTip(m_ToolTip,
                                                      m_ComboSingleWidth,
                                                      string.Format(CultureInfo.CurrentUICulture,
                                                                    Properties.Resource.NotValidVal,
                                                                    oldValue,
                                                                    limit));

                        // The timer is started together with the warning icon, and its tick is
                        // handed to HandleTimerEvent. Focus is held only when icons are shown.
                        // Otherwise the value is restored silently and focus may leave.
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        e.Cancel = true;
                    }
                }
                catch (SystemException exp)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, exp.Message);

                    //Reset to old value.
                    (m_CurrentParamSet[this.m_ComboSingleWidth.Tag as String] as IDoubleParameter).Value = oldParamValue;
                    m_ComboSingleWidth.Text = oldParamValueString;


                    ClearIcons(m_ComboSingleWidth);

                    if (m_ShowErrorProviderIcons == true)
                    {
                        m_WarningProvider.SetError(m_ComboSingleWidth, 
                                                    string.Format(CultureInfo.CurrentUICulture,
                                                                  Properties.Resource.NotValidVal,
                                                                  oldValue,
                                                                  exp.Message));

                        UIControlUtilities.SetToolTip(m_ToolTip,
                                                      m_ComboSingleWidth,
                                                      oldValue + string.Format(CultureInfo.CurrentUICulture,
                                                                               Properties.Resource.NotValidVal,
                                                                               oldValue,
                                                                               exp.Message));

                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// To throw data event i.e to enable the reset button in master dialog.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Control control = sender as Control;

            // While the control still shows an error or warning icon, each key press clears the
            // icons and fires the event again, whatever the once-only flag says.
            if ((m_ErrorProvider.GetError(control) != string.Empty) || (m_WarningProvider.GetError(control) != string.Empty))
            {
                ClearIcons(control as Control);

                //Throw the event.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                return;
            }

            //Raise the event only once.
            if (m_EventRaised == false)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// To validate Text Box.
        /// Assigns the value to the parameter.
        /// If ok, marks changed parameters and validates the current parameter set.
        /// </summary>
        private void TextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Marking changes and revalidating happen only when the helper accepted and assigned
            // the typed value.
            if ((m_CurrentParamSet != null) && UIControlUtilities.AssignValueToParameter(sender,
                                                                                          m_CurrentParamSet,
                                                                                          m_WarningProvider,
                                                                                          m_Timer,
                                                                                          m_ChangeProvider,
                                                                                          m_ErrorProvider,
                                                                                          m_ErrorInfo,
                                                                                          e,
                                                                                          m_ToolTip))
            {
                //Set dirty parameters.
                CheckForChangesAndSetIcon();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// To handle the events when timer ticks.
        /// </summary>
        private void OnTimerTick(object user, EventArgs e)
        {
            // The timer's tick is handed to the shared helper, which pairs with the warnings shown
            // during validation.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// To clear icons on the error provider, warning provider and change provider.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// To show the parameter set in the controls. The event handlers are detached meanwhile so
        /// that showing the values writes nothing back into the set.
        /// </summary>
        private void PopulateUIControl(PSetLibrarySearchParameters paramSet)
        {
            DisableEventHandlers();
            if (paramSet != null)
            {
                FillSingleMzExpansionModes();
                m_ComboSingleMzExpMode.SelectedItem = BaseUtilities.GetEnumString(paramSet.SingleMzExpansionMode, true);
                ShowSingleMzWidth(paramSet);

                m_chkNISTCompatibility.Checked = paramSet.NISTCompatibility;
                m_chkPrefiltering.Checked = paramSet.EnablePrefiltering;
            }
            EnableEventHandlers();
        }

        /// <summary>
        /// To show the width of the expansion mode of the set: the width combo box for the m/z and
        /// ppm modes (its Tag names the width parameter of the mode), the minus and plus widths for
        /// the asymmetric mode.
        /// </summary>
        private void ShowSingleMzWidth(PSetLibrarySearchParameters paramSet)
        {
            FillSingleMzWidthValues(paramSet);
            if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.MassToleranceMicro)
            {
                m_ComboSingleWidth.Tag = PSetLibrarySearchParameters.KeySinglePpmWidth;
            }
            else
            {
                m_ComboSingleWidth.Tag = PSetLibrarySearchParameters.KeySingleMzWidth;
            }
            m_ComboSingleWidth.Text = paramSet[m_ComboSingleWidth.Tag as String].ValueString;
            m_TextWidthLow.Text = paramSet[PSetLibrarySearchParameters.KeyAsymmetricMzWidthLow].ValueString;
            m_TextWidthHigh.Text = paramSet[PSetLibrarySearchParameters.KeyAsymmetricMzWidthHigh].ValueString;
            ChangeVisible(paramSet.SingleMzExpansionMode == SingleMzExpansionMode.MassToleranceMilli);
        }

        /// <summary>
        /// To set the expansion mode picked (in the order FillSingleMzExpansionModes adds them) and
        /// show its width.
        /// </summary>
        private void m_ComboSingleMzExpMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (m_ComboSingleMzExpMode.SelectedIndex)
            {
                case 0:
                    m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.MassToleranceType;
                    break;
                case 1:
                    m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.MassToleranceMicro;
                    break;
                case 2:
                    m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.MassToleranceMilli;
                    break;
            }
            ShowSingleMzWidth(m_CurrentParamSet);

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// To validate the minus width of the asymmetric expansion.
        /// </summary>
        private void m_TextWidthLow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox_Validating(sender, e);
        }

        /// <summary>
        /// To validate the plus width of the asymmetric expansion.
        /// </summary>
        private void m_TextWidthHigh_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox_Validating(sender, e);
        }

        /// <summary>
        /// To mark each control whose parameter differs from the original set with the change
        /// icon, showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (m_ShowErrorProviderIcons == true)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboSingleMzExpMode, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                  BaseUtilities.GetEnumString(m_OriginalParamSet.SingleMzExpansionMode, true), m_ToolTip);

                if (m_CurrentParamSet.SingleMzExpansionMode != SingleMzExpansionMode.MassToleranceMilli)
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboSingleWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                      m_OriginalParamSet[m_ComboSingleWidth.Tag as String].ValueString, m_ToolTip);
                }
                else
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextWidthLow, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                      m_OriginalParamSet[PSetLibrarySearchParameters.KeyAsymmetricMzWidthLow].ValueString, m_ToolTip);
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextWidthHigh, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                      m_OriginalParamSet[PSetLibrarySearchParameters.KeyAsymmetricMzWidthHigh].ValueString, m_ToolTip);
                }

                foreach (Control control in m_ListOfControls)
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                      m_OriginalParamSet[control.Tag as String].ValueString, m_ToolTip);
                }
            }
        }

        /// <summary>
        /// To set focus to parent window when groupbox is clicked.
        /// </summary>
        void OnMouseDownOnGroupBox(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // The base class disposes after the designer components.
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibrarySearchSettingsUIControl));
            this.m_grpboxSearchCriteria = new System.Windows.Forms.GroupBox();
            this.m_chkNISTCompatibility = new System.Windows.Forms.CheckBox();
            this.m_chkPrefiltering = new System.Windows.Forms.CheckBox();
            this.m_GroupSingleMz = new System.Windows.Forms.GroupBox();
            this.m_lblExplansion = new System.Windows.Forms.Label();
            this.m_LabelPlus = new System.Windows.Forms.Label();
            this.m_LabelMinus = new System.Windows.Forms.Label();
            this.m_TextWidthHigh = new System.Windows.Forms.TextBox();
            this.m_TextWidthLow = new System.Windows.Forms.TextBox();
            this.m_ComboSingleWidth = new System.Windows.Forms.ComboBox();
            this.m_LabelOp = new System.Windows.Forms.Label();
            this.m_ComboSingleMzExpMode = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpboxSearchCriteria.SuspendLayout();
            this.m_GroupSingleMz.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpboxSearchCriteria
            // 
            this.m_grpboxSearchCriteria.Controls.Add(this.m_chkNISTCompatibility);
            this.m_grpboxSearchCriteria.Controls.Add(this.m_chkPrefiltering);
            resources.ApplyResources(this.m_grpboxSearchCriteria, "m_grpboxSearchCriteria");
            this.m_grpboxSearchCriteria.Name = "m_grpboxSearchCriteria";
            this.m_grpboxSearchCriteria.TabStop = false;
            // 
            // m_chkNISTCompatibility
            // 
            resources.ApplyResources(this.m_chkNISTCompatibility, "m_chkNISTCompatibility");
            this.m_chkNISTCompatibility.Name = "m_chkNISTCompatibility";
            this.m_chkNISTCompatibility.UseVisualStyleBackColor = true;
            // 
            // m_chkPrefiltering
            // 
            resources.ApplyResources(this.m_chkPrefiltering, "m_chkPrefiltering");
            this.m_chkPrefiltering.Name = "m_chkPrefiltering";
            this.m_chkPrefiltering.UseVisualStyleBackColor = true;
            // 
            // m_GroupSingleMz
            // 
            this.m_GroupSingleMz.Controls.Add(this.m_lblExplansion);
            this.m_GroupSingleMz.Controls.Add(this.m_LabelPlus);
            this.m_GroupSingleMz.Controls.Add(this.m_LabelMinus);
            this.m_GroupSingleMz.Controls.Add(this.m_TextWidthHigh);
            this.m_GroupSingleMz.Controls.Add(this.m_TextWidthLow);
            this.m_GroupSingleMz.Controls.Add(this.m_ComboSingleWidth);
            this.m_GroupSingleMz.Controls.Add(this.m_LabelOp);
            this.m_GroupSingleMz.Controls.Add(this.m_ComboSingleMzExpMode);
            resources.ApplyResources(this.m_GroupSingleMz, "m_GroupSingleMz");
            this.m_GroupSingleMz.Name = "m_GroupSingleMz";
            this.m_GroupSingleMz.TabStop = false;
            // 
            // m_lblExplansion
            // 
            resources.ApplyResources(this.m_lblExplansion, "m_lblExplansion");
            this.m_lblExplansion.Name = "m_lblExplansion";
            // 
            // m_LabelPlus
            // 
            resources.ApplyResources(this.m_LabelPlus, "m_LabelPlus");
            this.m_LabelPlus.Name = "m_LabelPlus";
            // 
            // m_LabelMinus
            // 
            resources.ApplyResources(this.m_LabelMinus, "m_LabelMinus");
            this.m_LabelMinus.Name = "m_LabelMinus";
            // 
            // m_TextWidthHigh
            // 
            this.m_TextWidthHigh.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthHigh, "m_TextWidthHigh");
            this.m_TextWidthHigh.Name = "m_TextWidthHigh";
            // 
            // m_TextWidthLow
            // 
            this.m_TextWidthLow.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthLow, "m_TextWidthLow");
            this.m_TextWidthLow.Name = "m_TextWidthLow";
            // 
            // m_ComboSingleWidth
            // 
            this.m_ComboSingleWidth.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleWidth, "m_ComboSingleWidth");
            this.m_ComboSingleWidth.Name = "m_ComboSingleWidth";
            // 
            // m_LabelOp
            // 
            resources.ApplyResources(this.m_LabelOp, "m_LabelOp");
            this.m_LabelOp.Name = "m_LabelOp";
            // 
            // m_ComboSingleMzExpMode
            // 
            this.m_ComboSingleMzExpMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSingleMzExpMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleMzExpMode, "m_ComboSingleMzExpMode");
            this.m_ComboSingleMzExpMode.Name = "m_ComboSingleMzExpMode";
            // 
            // LibrarySearchSettingsUIControl
            // 
            this.Controls.Add(this.m_GroupSingleMz);
            this.Controls.Add(this.m_grpboxSearchCriteria);
            this.Name = "LibrarySearchSettingsUIControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpboxSearchCriteria, 0);
            this.Controls.SetChildIndex(this.m_GroupSingleMz, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpboxSearchCriteria.ResumeLayout(false);
            this.m_grpboxSearchCriteria.PerformLayout();
            this.m_GroupSingleMz.ResumeLayout(false);
            this.m_GroupSingleMz.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_grpboxSearchCriteria;
        private System.Windows.Forms.GroupBox m_GroupSingleMz;
        private System.Windows.Forms.Label m_LabelPlus;
        private System.Windows.Forms.Label m_LabelMinus;
        private System.Windows.Forms.TextBox m_TextWidthHigh;
        private System.Windows.Forms.TextBox m_TextWidthLow;
        private System.Windows.Forms.ComboBox m_ComboSingleWidth;
        private System.Windows.Forms.Label m_LabelOp;
        private System.Windows.Forms.ComboBox m_ComboSingleMzExpMode;
        private System.Windows.Forms.Label m_lblExplansion;
        private System.Windows.Forms.CheckBox m_chkNISTCompatibility;
        private System.Windows.Forms.CheckBox m_chkPrefiltering;
    }
}
