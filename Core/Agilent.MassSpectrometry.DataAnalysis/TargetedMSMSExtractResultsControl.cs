using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Infragistics.Win.UltraWinGrid;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// UI parameter control for Targeted MSMS Extract Results.
    /// </summary>
    public partial class TargetedMSMSExtractResultsControl : BaseUIParamControl, IParamControl
    {
        //tracing switch
        static TraceSwitch ts = new TraceSwitch("TargetedMSMSExtractResultsControl", "TargetedMSMSExtractResultsControl debugging");



        private PSetFindCpdsTargetedMsMs m_OriginalParamSet;
        private PSetFindCpdsTargetedMsMs m_CurrentParamSet;
        private bool m_ShowErrorProviderIcons = true;
        private bool m_EventRaised = false;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TargetedMSMSExtractResultsControl() 
        {
            // Controls are created here, so this must run before the Tag and handler wiring below
            // touches them.
            InitializeComponent();

            // Associate all UI control to the corresponding parameter keys
            AssociateControlsWithParameters();

            // Enable all the event handlers.
            EnableEventHandlers();

            // Register for the tick events.
            m_Timer.Tick += new System.EventHandler(m_Timer_Tick);

            // Add one pset to the pset array
            m_PSets = new PSetReferences[1];
        }


        #region IParamControl Members

        /// <summary>
        /// This method forces validation on all the controls in the form if needed
        /// </summary>
        /// <remarks>
        /// This function is called by the Client of this custom parameter control to validate any control on the control
        /// For example, when the client is saving the method to a file or moving to the next page of the wizard
        /// </remarks>
        void IParamControl.ForceValidation()
        {
            // Called by the client before saving or leaving the page, so errors show even on
            // controls the user never touched.
            DoForcedValidation();
        }


        /// <summary>
        /// This method tests if all the ParameterSets are equal
        /// </summary>
        /// <returns>True if all the parameter sets are equal, false otherwise</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            // Tracing is written only when the switch is at Info level or higher.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }


        /// <summary>
        /// This method sets the parameter sets to default values
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the sets were actually defaulted.
            if (SetParameterSetsToDefault())
            {
                // Populate first, then change icons, then clear stale errors before validating
                // again. Validation would otherwise run against the old check states.
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// This property is used to get the error message for invalid parameter values
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // Filled in by ProcessInvalidParameter through its ref argument during validation.
                return m_ErrorInfo;
            }
        }


        /// <summary>
        /// Function to check if all the current parameter sets are valid
        /// </summary>
        /// <returns>True if all the current parameter sets are valid, false otherwise.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }


        /// <summary>
        /// This method resets all the parameter sets
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the reset succeeded. The refresh follows the same
            // order as Default.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Property from the IParamControl interface to get and Set the list of ParameterSets
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                // Always a one-element array.
                return m_PSets;
            }
            set
            {
                // A null array is ignored, and the previously assigned sets stay in effect.
                if (value != null)
                {
                    PSetFindCpdsTargetedMsMs paramSetOriginal = null;
                    PSetFindCpdsTargetedMsMs paramSetCurrent = null;

                    // Only the first entry whose original and current sets are both
                    // PSetFindCpdsTargetedMsMs is used. Entries of other types are skipped. If
                    // none match, nothing changes.
                    foreach (PSetReferences paramSets in value)
                    {
                        // Get the ParameterSets
                        paramSetOriginal = paramSets.OriginalPSet as PSetFindCpdsTargetedMsMs;

                        if (paramSetOriginal != null)
                        {
                            paramSetCurrent = paramSets.CurrentPSet as PSetFindCpdsTargetedMsMs;

                            if (paramSetCurrent != null)
                            {
                                // If we are in here, we already have the valid objects.
                                // So we can set the paramSets.
                                m_OriginalParamSet = paramSetOriginal;
                                // The current set is kept by reference, so every handler below
                                // edits the caller's current set directly. The original set is
                                // only read for comparison.
                                m_CurrentParamSet = paramSetCurrent;

                                // Updating the m_PSets info.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                // m_PSets has exactly one slot, allocated in the constructor.
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Set labels
                                DisplayLabels();

                                // Populate the UI control
                                PopulateUIControl(m_CurrentParamSet);
                                // Labels and check states must be in place first, because the
                                // change check reads m_ChkBoxExtractMsMsSpectra.Checked.
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();

                                // Reset the flag.
                                m_EventRaised = false;

                                // Stop after the first usable pair.
                                break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Property which accepts the flag (passed in by the client) to show/hide Error provider and change provider icons.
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
        /// Event to send multiple data in result array.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #region Private Methods

        /// <summary>
        /// This method
        /// - Associates the UI component with the parameter key.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Tag holds the parameter key each control edits. Both radio buttons carry the same
            // key because they are the two states of one boolean.
            m_ChkBoxExtractMsMsChrom.Tag = PSetFindCpdsTargetedMsMs.KeyExtractMsMsChrom;
            m_ChkBoxExtractMsMsSpectra.Tag = PSetFindCpdsTargetedMsMs.KeyExtractMsMsSpec;
            m_ChkBoxExtractMsSpectra.Tag = PSetFindCpdsTargetedMsMs.KeyExtractMSSpec;
            m_radioBtnExtractMsMsSpectrumPerCE1.Tag = PSetFindCpdsTargetedMsMs.KeyExtractMsMsSpectrumPerCE;
            // Checked means true (one spectrum per CE) on button 1 and false (averaged over all
            // CEs) on button 2.
            m_radioBtnExtractMsMsSpectrumPerCE2.Tag = PSetFindCpdsTargetedMsMs.KeyExtractMsMsSpectrumPerCE;
        }


        /// <summary>
        /// This method enables the various event handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            // Check box and radio button event handlers.
            m_ChkBoxExtractMsMsChrom.Click += new EventHandler(m_ChkBoxExtractMsMsChrom_Click);
            // Click is used instead of CheckedChanged because Click fires only on user input. The
            // Checked assignments in PopulateUIControl therefore never re-enter these handlers or
            // write back into the current set.
            m_ChkBoxExtractMsMsSpectra.Click += new EventHandler(m_ChkBoxExtractMsMsSpectra_Click);
            m_ChkBoxExtractMsSpectra.Click += new EventHandler(m_ChkBoxExtractMsSpectra_Click);
            m_radioBtnExtractMsMsSpectrumPerCE1.Click += new EventHandler(m_radioBtnExtractMsMsSpectrumPerCE1_Click);
            m_radioBtnExtractMsMsSpectrumPerCE2.Click += new EventHandler(m_radioBtnExtractMsMsSpectrumPerCE2_Click);

            // Only to proceess MouseDown which is getting masked by the GroupBox
            m_GrpBoxChromSpec.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }


        /// <summary>
        /// Displaying Default labels for the radio buttons.
        /// </summary>
        private void DisplayLabels()
        {
            // Labels come from the parameter display names, so the current set must be assigned
            // before this runs.
            m_ChkBoxExtractMsMsChrom.Text = m_CurrentParamSet[PSetFindCpdsTargetedMsMs.KeyExtractMsMsChrom].DisplayName;
            m_ChkBoxExtractMsMsSpectra.Text = m_CurrentParamSet[PSetFindCpdsTargetedMsMs.KeyExtractMsMsSpec].DisplayName;
            m_ChkBoxExtractMsSpectra.Text = m_CurrentParamSet[PSetFindCpdsTargetedMsMs.KeyExtractMSSpec].DisplayName;
            m_radioBtnExtractMsMsSpectrumPerCE1.Text = m_CurrentParamSet[PSetFindCpdsTargetedMsMs.KeyExtractMsMsSpectrumPerCE].DisplayName;
            // Button 2 has no key of its own, so its label comes from resources. The same text is
            // used as the change-icon info text.
            m_radioBtnExtractMsMsSpectrumPerCE2.Text = Properties.Resources.TargetedMSMSExtractResultsControl_AverageSpecAllCEs;
            m_GrpBoxChromSpec.Text = Properties.Resources.TargetedMSMSExtractResultsControl_ChromSpec;
        }


        /// <summary>
        /// This method populates the UI control with values from the current paramset
        /// </summary>
        private void PopulateUIControl(PSetFindCpdsTargetedMsMs paramSet)
        {
            // A null set leaves the controls as they are.
            if (paramSet != null)
            {
                // Extract Compound Chromatogram - CheckBox
                if (paramSet.ExtractMsMsChromatogram)
                {
                    m_ChkBoxExtractMsMsChrom.Checked = true;
                }
                else
                {
                    m_ChkBoxExtractMsMsChrom.Checked = false;
                }

                // MSMs Spectrum - CheckBox
                if (paramSet.ExtractMsMsSpectrum)
                {
                    m_ChkBoxExtractMsMsSpectra.Checked = true;
                    // Since it's enabled, enabling Radio buttons too.
                    m_radioBtnExtractMsMsSpectrumPerCE1.Enabled = true;
                    m_radioBtnExtractMsMsSpectrumPerCE2.Enabled = true;
                }
                else
                {
                    m_ChkBoxExtractMsMsSpectra.Checked = false;
                    m_radioBtnExtractMsMsSpectrumPerCE1.Enabled = false;
                    m_radioBtnExtractMsMsSpectrumPerCE2.Enabled = false;
                }

                // Ms Spectrum - CheckBox
                if (paramSet.ExtractMsSpectrum)
                {
                    m_ChkBoxExtractMsSpectra.Checked = true;
                }
                else
                {
                    m_ChkBoxExtractMsSpectra.Checked = false;
                }

                // ExtractMsMsSpectrumPerCe - Radio Button
                if (paramSet.ExtractMsMsSpectrumPerCE)
                {
                    // Both radio buttons share the group box as parent, so checking one unchecks
                    // the other. Exactly one of them is always checked after this.
                    m_radioBtnExtractMsMsSpectrumPerCE1.Checked = true;
                }
                else
                {
                    m_radioBtnExtractMsMsSpectrumPerCE2.Checked = true;
                }
            }
        }


        /// <summary>
        /// Validating Current ParameterSet, displaying Errors.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // If valid, clear all error,Warning icons
            if (m_CurrentParamSet.Validate())
            {
                // A valid set clears the error icons on all five controls. Otherwise each control
                // is passed through ProcessInvalidParameter, including both radio buttons, so the
                // error shows on either one.
                ResetErrorState();                
            }
            else
            {
                //ExtractMsMsChromatogram
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                              m_ChkBoxExtractMsMsChrom,
                                              m_ErrorProvider,
                                              m_ChangeProvider,
                                              m_WarningProvider,
                                              ref m_ErrorInfo,
                                              m_ToolTip);
                //ExtractMsMsSpectrum
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                              m_ChkBoxExtractMsMsSpectra,
                                              m_ErrorProvider,
                                              m_ChangeProvider,
                                              m_WarningProvider,
                                              ref m_ErrorInfo,
                                              m_ToolTip);
                //ExtractMsSpec
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                              m_ChkBoxExtractMsSpectra,
                                              m_ErrorProvider,
                                              m_ChangeProvider,
                                              m_WarningProvider,
                                              ref m_ErrorInfo,
                                              m_ToolTip);

                //ExtractMsMsSpectrumPerCE
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                              m_radioBtnExtractMsMsSpectrumPerCE1,
                                              m_ErrorProvider,
                                              m_ChangeProvider,
                                              m_WarningProvider,
                                              ref m_ErrorInfo,
                                              m_ToolTip);
                //To show both ErrorIcons for radio buttons.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                              m_radioBtnExtractMsMsSpectrumPerCE2,
                                              m_ErrorProvider,
                                              m_ChangeProvider,
                                              m_WarningProvider,
                                              ref m_ErrorInfo,
                                              m_ToolTip);
            }
        }


        /// <summary>
        /// This method is to reset the ErrorState.
        /// </summary>
        private void ResetErrorState()
        {
            // Only the error provider is cleared here. Change and warning icons are left as they
            // are.
            UIControlUtilities.ResetErrorState(new Control[] {
                                          m_ChkBoxExtractMsMsChrom,
                                          m_ChkBoxExtractMsMsSpectra,
                                          m_ChkBoxExtractMsSpectra,
                                          m_radioBtnExtractMsMsSpectrumPerCE1,
                                          m_radioBtnExtractMsMsSpectrumPerCE2},
                                          m_ErrorProvider);
        }


        /// <summary>
        /// This method
        /// - compares the current paramset with original paramset to see if there was any change made by the user.
        /// - if so, the user will be notefied with Change Icon.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            //ExtractMsMsChromatogram
            string strInfoText;
            // The info text describes the original value, not the current one.
            if (m_OriginalParamSet.ExtractMsMsChromatogram)
            {
                strInfoText = Properties.Resources.Checked;
            }
            else
            {
                strInfoText = Properties.Resources.Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                   m_OriginalParamSet,
                                                   m_ChkBoxExtractMsMsChrom,
                                                   m_ErrorProvider,
                                                   m_ChangeProvider,
                                                   m_WarningProvider,
                                                   strInfoText,
                                                   m_ToolTip);
            //ExtractMsMsSpectrum
            if (m_OriginalParamSet.ExtractMsMsSpectrum)
            {
                strInfoText = Properties.Resources.Checked;
            }
            else
            {
                strInfoText = Properties.Resources.Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                   m_OriginalParamSet,
                                                   m_ChkBoxExtractMsMsSpectra,
                                                   m_ErrorProvider,
                                                   m_ChangeProvider,
                                                   m_WarningProvider,
                                                   strInfoText,
                                                   m_ToolTip);
            //ExtractMsSpec
            if (m_OriginalParamSet.ExtractMsSpectrum)
            {
                strInfoText = Properties.Resources.Checked;
            }
            else
            {
                strInfoText = Properties.Resources.Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                   m_OriginalParamSet,
                                                   m_ChkBoxExtractMsSpectra,
                                                   m_ErrorProvider,
                                                   m_ChangeProvider,
                                                   m_WarningProvider,
                                                   strInfoText,
                                                   m_ToolTip);

            //ExtractMsMsSpectrumPerCE
            if (m_ChkBoxExtractMsMsSpectra.Checked)
            {
                // The per-CE choice is compared only while MS/MS spectra is checked. When it is
                // unchecked, both icons are cleared even if the value differs from the original,
                // since the radio buttons are disabled then.
                if (m_CurrentParamSet.ExtractMsMsSpectrumPerCE != m_OriginalParamSet.ExtractMsMsSpectrumPerCE)
                {
                    // The info text names the original choice, using the same wording as the radio
                    // button labels set in DisplayLabels.
                    if (m_OriginalParamSet.ExtractMsMsSpectrumPerCE)
                    {
                        strInfoText = m_CurrentParamSet[PSetFindCpdsTargetedMsMs.KeyExtractMsMsSpectrumPerCE].DisplayName;
                    }
                    else
                    {
                        strInfoText = Properties.Resources.TargetedMSMSExtractResultsControl_AverageSpecAllCEs;
                    }
                    // As when both radio buttons are not set so that tooltips are working fine, clearing first.
                    ClearIcons(m_radioBtnExtractMsMsSpectrumPerCE1);
                    ClearIcons(m_radioBtnExtractMsMsSpectrumPerCE2);

                    // Setting Change icon now.
                    RadioButton[] control = { m_radioBtnExtractMsMsSpectrumPerCE1, m_radioBtnExtractMsMsSpectrumPerCE2 };
                    UIControlUtilities.SetChangeIconForCheckedRadioBtns(control,
                                                             m_ErrorProvider,
                                                             m_ChangeProvider,
                                                             m_WarningProvider,
                                                             strInfoText,
                                                             m_ToolTip);
                }
                else //If value is same, clear the icons
                {
                    ClearIcons(m_radioBtnExtractMsMsSpectrumPerCE1);
                    ClearIcons(m_radioBtnExtractMsMsSpectrumPerCE2);
                }
            }
            else //If checkbox is unchecked, clear both the icons.
            {
                ClearIcons(m_radioBtnExtractMsMsSpectrumPerCE1);
                ClearIcons(m_radioBtnExtractMsMsSpectrumPerCE2);
            }
        }


        /// <summary>
        /// Handler for Timer events 
        /// </summary>
        private void m_Timer_Tick(object sender, System.EventArgs e)
        {
            // Handling Timer event
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }


        /// <summary>
        /// This method is to clear all the icons
        /// </summary>
        private void ClearIcons(Control control)
        {
            // Clears the error, change and warning icons and the tooltip for one control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }
 
        #endregion


        #region Private Event handlers

        /// <summary>
        /// Event handler for clicking on the Radio Button1
        /// </summary>
        private void m_radioBtnExtractMsMsSpectrumPerCE1_Click(object sender, EventArgs e)
        {
            // Each handler writes the current set, refreshes the change icons, then validates, in
            // the same order used when the sets are assigned.
            m_CurrentParamSet.ExtractMsMsSpectrumPerCE = true;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }


        /// <summary>
        /// Event handler for clicking on the Radio Button2
        /// </summary>
        private void m_radioBtnExtractMsMsSpectrumPerCE2_Click(object sender, EventArgs e)
        {
            // Averaged over all CEs.
            m_CurrentParamSet.ExtractMsMsSpectrumPerCE = false;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }


        /// <summary>
        /// Event handler for clicking on the checkbox control : to Extract Compound Chromatogram
        /// </summary>
        private void m_ChkBoxExtractMsMsChrom_Click(object sender, System.EventArgs e)
        {
            // By the time Click is raised the CheckBox has already toggled, so Checked holds the
            // new state.
            if (m_ChkBoxExtractMsMsChrom.Checked)
            {
                m_CurrentParamSet.ExtractMsMsChromatogram = true;
            }
            else
            {
                m_CurrentParamSet.ExtractMsMsChromatogram = false;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }


        /// <summary>
        /// Event handler for clicking on the checkbox control : to Save MSMS spectra
        /// </summary>
        private void m_ChkBoxExtractMsMsSpectra_Click(object sender, System.EventArgs e)
        {
            if (m_ChkBoxExtractMsMsSpectra.Checked)
            {
                m_CurrentParamSet.ExtractMsMsSpectrum = true;
                //Enabling RadioButtons
                m_radioBtnExtractMsMsSpectrumPerCE1.Enabled = true;
                m_radioBtnExtractMsMsSpectrumPerCE2.Enabled = true;
            }
            else
            {
                // Unchecking disables the radio buttons but keeps ExtractMsMsSpectrumPerCE
                // unchanged. Checking again restores the earlier per-CE choice.
                m_CurrentParamSet.ExtractMsMsSpectrum = false;
                //Disabling RadioButtons
                m_radioBtnExtractMsMsSpectrumPerCE1.Enabled = false;
                m_radioBtnExtractMsMsSpectrumPerCE2.Enabled = false;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }


        /// <summary>
        /// Event handler for clicking on the checkbox control : to Save MS spectra
        /// </summary>
        private void m_ChkBoxExtractMsSpectra_Click(object sender, System.EventArgs e)
        {
            if (m_ChkBoxExtractMsSpectra.Checked)
            {
                m_CurrentParamSet.ExtractMsSpectrum = true;
            }
            else
            {
                m_CurrentParamSet.ExtractMsSpectrum = false;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        #endregion


        #region OnMouseDown event handlers.
        /// <summary>
        /// Custom handler code for the form-level onMouseDown event for GroupBox (which was non-usable because of group box overriding this method)
        /// It's basically a overridden dummy event, which calls main overridden method in base class in turn.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Clicks on the group box do not reach this control's own mouse handling. Forwarding
            // them to the base OnMouseDown keeps its behavior working over the group box area.
            base.OnMouseDown(e);
        }
        #endregion
    }
}
