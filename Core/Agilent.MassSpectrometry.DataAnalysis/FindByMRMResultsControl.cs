using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Represents a user interface (UI) control that enables a user to specify parameters to find compounds by MRM
    /// </summary>
    public partial class FindByMRMResultsControl : BaseUIParamControl, IParamControl
    {
        // private members
        private static TraceSwitch ts = new TraceSwitch("FindByMRMResultsControl", "FindByMRMResultsControl debugging");

        PSetMRMSettings m_OriginalPSetMRMSettings;
        PSetMRMSettings m_CurrentPSetMRMSettings;
        PSetResultsOption m_OriginalPSetResultsOption;
        PSetResultsOption m_CurrentPSetResultsOption;
        bool m_EventRaised;
        bool m_ShowErrorProviderIcons = true; // default to true
        List<String> m_ListOfKeys = new List<String>();
        List<Control> m_ListOfControls = new List<Control>();

        // events
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #region Public methods

        /// <summary>
        /// This is the constructor for the control.
        /// </summary>
        public FindByMRMResultsControl()
            : base()
        {
            // InitializeComponent must run first, because the tagging and handler wiring below
            // dereference the controls it creates.
            InitializeComponent();

            // Tags are assigned before the Click handlers are attached, so every control already
            // carries its parameter key when the first click arrives.
            AssociateControlsWithParameters();
            EnableEventHandlers();

            // Presses on the group boxes are forwarded through OnMouseDownOnGroupBox, so MouseDown
            // subscribers on this control also see presses on those areas.
            this.m_grpBoxPreviousResults.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_grpBoxNewResults.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_grpBoxChromatogramsAndSpectra.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_Timer.Tick += new EventHandler(OnTimerTick);

            // Slot 0 holds the MRM settings pair and slot 1 the results-option pair; the
            // ParameterSets setter writes into these fixed slots in place.
            this.m_PSets = new PSetReferences[2]; // m_CurrentPSetMRMSettings and m_CurrentPSetResultsOption
        }

        /// <summary>
        /// Determines whether the current parameter sets are equal to the original parameter sets.
        /// </summary>
        /// <returns>true if the parameter sets are equal; otherwise, false.</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Gets or sets the current parameter set.
        /// </summary>
        /// <remarks>This property is not implemented because the ParameterSets property is used to get and set the parameter sets used by this control.</remarks>	
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Sets the parameter sets to default values, updates the user interface, and validates values.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI is refreshed only when defaulting succeeds; on false the controls keep
            // showing the previous values.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetMRMSettings, m_CurrentPSetResultsOption);
                CheckForChangesAndSetIcon();
                // Old error icons are cleared before revalidating, so only parameters that are
                // still invalid end up flagged.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // Filled by ProcessInvalidParameter during validation, so it reflects the last
            // ValidateCurrentParameterSet call.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Performs forced validation of entries on the user interface.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Determines whether the current parameter sets are valid.
        /// </summary>
        /// <returns>true if the current parameter sets are valid; otherwise, false.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Gets or sets the original parameter set.
        /// </summary>
        /// <remarks>This property is not implented because the ParameterSets property is used to get and set the parameter sets used by this control.</remarks>	
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets or sets the parameter sets that are displayed in the parameter control.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored and the previously assigned sets stay in use.
                if (value != null)
                {
                    PSetMRMSettings pSetMRMSettings = null;
                    PSetMRMSettings currentPSetMRMSettings = null;
                    PSetResultsOption pSetResultsOption = null;
                    PSetResultsOption currentPSetResultsOption = null;

                    // Each entry is recognised by the type of its original set; entries of neither
                    // type are skipped, and a later entry of the same type replaces an earlier
                    // one.
                    foreach (PSetReferences pSetRef in value)
                    {
                        pSetMRMSettings = pSetRef.OriginalPSet as PSetMRMSettings;
                        pSetResultsOption = pSetRef.OriginalPSet as PSetResultsOption;
                        if (pSetMRMSettings != null)
                        {
                            currentPSetMRMSettings = pSetRef.CurrentPSet as PSetMRMSettings;
                            // A pair is taken only when the current set has the same type as the
                            // original; otherwise the slot keeps its earlier pair.
                            if (currentPSetMRMSettings != null)
                            {
                                m_OriginalPSetMRMSettings = pSetMRMSettings;
                                m_CurrentPSetMRMSettings = currentPSetMRMSettings;
                                this.m_PSets[0].OriginalPSet = m_OriginalPSetMRMSettings;
                                this.m_PSets[0].CurrentPSet = m_CurrentPSetMRMSettings;
                            }
                        }
                        else if (pSetResultsOption != null)
                        {
                            currentPSetResultsOption = pSetRef.CurrentPSet as PSetResultsOption;
                            if (currentPSetResultsOption != null)
                            {
                                m_OriginalPSetResultsOption = pSetResultsOption;
                                m_CurrentPSetResultsOption = currentPSetResultsOption;
                                this.m_PSets[1].OriginalPSet = m_OriginalPSetResultsOption;
                                this.m_PSets[1].CurrentPSet = m_CurrentPSetResultsOption;
                            }
                        }
                    }
                    // DisplayLabels and the calls after it dereference both current sets, so each
                    // type must have been supplied in this call or an earlier one.
                    DisplayLabels();
                    PopulateUIControl(m_CurrentPSetMRMSettings, m_CurrentPSetResultsOption);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();

                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Resets the parameter sets to their original values and updates the user interface.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI is refreshed only when ResetUIControl reports success.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetMRMSettings, m_CurrentPSetResultsOption);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets or sets whether the icons are visible in the error provider.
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

        #region Private methods

        // Associates the user interface controls with their corresponding parameter keys (tags).
        private void AssociateControlsWithParameters()
        {
            // Settings
            m_chkBoxExtractMRMChromatogram.Tag = PSetMRMSettings.KeyExtractMRMChromatogram;
            m_chkBoxExtractMRMSpectrum.Tag = PSetMRMSettings.KeyExtractMRMSpectrum;
            m_chkBoxClearOldResults.Tag = PSetResultsOption.KeyClearOldResults;
            m_radioBtnHighlightAll1.Tag = PSetResultsOption.KeyHighlightAll;
            m_radioBtnHighlightAll2.Tag = PSetResultsOption.KeyHighlightAll;

            // Both radio buttons share KeyHighlightAll, so this list holds four keys while the
            // control list holds five.
            m_ListOfKeys.Add(PSetMRMSettings.KeyExtractMRMChromatogram);
            m_ListOfKeys.Add(PSetMRMSettings.KeyExtractMRMSpectrum);
            m_ListOfKeys.Add(PSetResultsOption.KeyClearOldResults);
            m_ListOfKeys.Add(PSetResultsOption.KeyHighlightAll);

            m_ListOfControls.Add(m_chkBoxExtractMRMChromatogram);
            m_ListOfControls.Add(m_chkBoxExtractMRMSpectrum);
            m_ListOfControls.Add(m_chkBoxClearOldResults);
            m_ListOfControls.Add(m_radioBtnHighlightAll1);
            m_ListOfControls.Add(m_radioBtnHighlightAll2);
        }

        // Enables the event handlers.
        private void EnableEventHandlers()
        {
            // Handlers listen to Click rather than CheckedChanged, so the Checked assignments in
            // PopulateUIControl do not write back into the parameter sets.
            m_chkBoxExtractMRMChromatogram.Click += new EventHandler(m_chkBoxExtractMRMChromatogram_Click);
            m_chkBoxExtractMRMSpectrum.Click += new EventHandler(m_chkBoxExtractMRMSpectrum_Click);
            m_chkBoxClearOldResults.Click += new EventHandler(m_chkBoxClearOldResults_Click);
            m_radioBtnHighlightAll1.Click += new EventHandler(m_radioBtnHighlightAll1_Click);
            m_radioBtnHighlightAll2.Click += new EventHandler(m_radioBtnHighlightAll2_Click);
        }

        // Disables the event handlers.
        private void DisableEventHandlers()
        {
            // Removing a new delegate works because delegates compare equal when target and method
            // match.
            m_chkBoxExtractMRMChromatogram.Click -= new EventHandler(m_chkBoxExtractMRMChromatogram_Click);
            m_chkBoxExtractMRMSpectrum.Click -= new EventHandler(m_chkBoxExtractMRMSpectrum_Click);
            m_chkBoxClearOldResults.Click -= new EventHandler(m_chkBoxClearOldResults_Click);
            m_radioBtnHighlightAll1.Click -= new EventHandler(m_radioBtnHighlightAll1_Click);
            m_radioBtnHighlightAll2.Click -= new EventHandler(m_radioBtnHighlightAll2_Click);
        }

        // Populates the user interface with values contained in the parameter sets.
        private void PopulateUIControl(PSetMRMSettings paramSetMRMSettings, PSetResultsOption paramSetResultsOption)
        {
            // Nothing is shown unless both sets are present; a missing set leaves every control
            // unchanged.
            if ((paramSetMRMSettings != null) && (paramSetResultsOption != null))
            {
                m_chkBoxExtractMRMChromatogram.Checked = paramSetMRMSettings.ExtractMRMChromatogram;
                m_chkBoxExtractMRMSpectrum.Checked = paramSetMRMSettings.ExtractMRMSpectrum;
                m_chkBoxClearOldResults.Checked = paramSetResultsOption.ClearOldResults;
                if (m_CurrentPSetResultsOption.HighlightAll == true)
                {
                    // HighlightAll true maps to the second button ("highlight all") and false to
                    // the first ("highlight first"), matching the texts set in DisplayLabels.
                    m_radioBtnHighlightAll1.Checked = false;
                    m_radioBtnHighlightAll2.Checked = true;
                }
                else
                {
                    m_radioBtnHighlightAll1.Checked = true;
                    m_radioBtnHighlightAll2.Checked = false;
                }
            }
        }

        // Displays the labels for the user interface controls.
        private void DisplayLabels()
        {
            // Settings parameters
            m_chkBoxExtractMRMChromatogram.Text = m_CurrentPSetMRMSettings[PSetMRMSettings.KeyExtractMRMChromatogram].DisplayName;
            m_chkBoxExtractMRMSpectrum.Text = m_CurrentPSetMRMSettings[PSetMRMSettings.KeyExtractMRMSpectrum].DisplayName;
            m_chkBoxClearOldResults.Text = m_CurrentPSetResultsOption[PSetResultsOption.KeyClearOldResults].DisplayName;
            // The radio texts come from resources rather than display names, because a single
            // HighlightAll key backs both buttons.
            m_radioBtnHighlightAll1.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightFirstCpd;
            m_radioBtnHighlightAll2.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightAllCpd;
        }

        // Validates the current parameter set.
        private void ValidateCurrentParameterSet()
        {
            // With &&, the results option is not validated when the MRM settings fail, but the
            // else branch still processes both sets.
            if (m_CurrentPSetMRMSettings.Validate() && m_CurrentPSetResultsOption.Validate())
            {
                // When everything is valid, the icons are cleared for every key/control pair.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // if m_CurrentPSetMRMSettings  is invalid, then flag the invalid parameter on the UI
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetMRMSettings, m_chkBoxExtractMRMChromatogram, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                // Each control is processed separately so that every invalid field gets its own
                // icon, and m_ErrorInfo gathers the message returned through ErrorMessage.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetMRMSettings, m_chkBoxExtractMRMSpectrum, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetResultsOption, m_chkBoxClearOldResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetResultsOption, m_radioBtnHighlightAll1, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetResultsOption, m_radioBtnHighlightAll2, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        // Resets the error state.
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        // Checks the parameter set for changes and sets the user interface icon, if necessary.
        private void CheckForChangesAndSetIcon()
        {
            // The tooltip shows the original value so the user can see what was changed. For
            // example, if the chromatogram box was originally checked and is now unchecked, the
            // tooltip reads the "Checked" resource.
            string toolTipMessage = string.Empty;

            // An unchanged check box has its icons cleared, so toggling back to the original value
            // removes the change marker.
            if (m_CurrentPSetMRMSettings.ExtractMRMChromatogram != m_OriginalPSetMRMSettings.ExtractMRMChromatogram)
            {
                if (m_OriginalPSetMRMSettings.ExtractMRMChromatogram == true)
                {
                    toolTipMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Checked;
                }
                else
                {
                    toolTipMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMRMSettings, m_OriginalPSetMRMSettings, m_chkBoxExtractMRMChromatogram, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTipMessage, m_ToolTip);
            }
            else
            {
                this.ClearIcons(m_chkBoxExtractMRMChromatogram);
            }

            if (m_CurrentPSetMRMSettings.ExtractMRMSpectrum != m_OriginalPSetMRMSettings.ExtractMRMSpectrum)
            {
                if (m_OriginalPSetMRMSettings.ExtractMRMSpectrum == true)
                {
                    toolTipMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Checked;
                }
                else
                {
                    toolTipMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetMRMSettings, m_OriginalPSetMRMSettings, m_chkBoxExtractMRMSpectrum, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTipMessage, m_ToolTip);
            }
            else
            {
                this.ClearIcons(m_chkBoxExtractMRMSpectrum);
            }

            if (m_CurrentPSetResultsOption.ClearOldResults != m_OriginalPSetResultsOption.ClearOldResults)
            {
                if (m_OriginalPSetResultsOption.ClearOldResults == true)
                {
                    toolTipMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Checked;
                }
                else
                {
                    toolTipMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetResultsOption, m_OriginalPSetResultsOption, m_chkBoxClearOldResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTipMessage, m_ToolTip);
            }
            else
            {
                this.ClearIcons(m_chkBoxClearOldResults);
            }

            // Both radio icons are cleared first because only the button matching the current
            // value is processed below; otherwise a marker would stay on the button that was
            // previously selected.
            ClearIcons(m_radioBtnHighlightAll1);
            ClearIcons(m_radioBtnHighlightAll2);
            // As with the check boxes, the tooltip names the original choice, not the current one.
            if (m_OriginalPSetResultsOption.HighlightAll == true)
            {
                toolTipMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightAllCpd;
            }
            else
            {
                toolTipMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightFirstCpd;
            }
            // The change check targets the button that is currently selected.
            if (m_CurrentPSetResultsOption.HighlightAll == true)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetResultsOption, m_OriginalPSetResultsOption, m_radioBtnHighlightAll2, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTipMessage, m_ToolTip);
            }
            else
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetResultsOption, m_OriginalPSetResultsOption, m_radioBtnHighlightAll1, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, toolTipMessage, m_ToolTip);
            }
        }

        /// <summary>
        /// Click fires after the check box has toggled, so Checked already holds the user's new
        /// value.
        /// </summary>
        private void m_chkBoxExtractMRMChromatogram_Click(object sender, EventArgs e)
        {
            // set the parameter value based on the control
            m_CurrentPSetMRMSettings.ExtractMRMChromatogram =
                m_chkBoxExtractMRMChromatogram.Checked;

            // check for changes and set the icon
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_chkBoxExtractMRMSpectrum_Click(object sender, EventArgs e)
        {
            // set the parameter value based on the control
            m_CurrentPSetMRMSettings.ExtractMRMSpectrum =
                m_chkBoxExtractMRMSpectrum.Checked;

            // check for changes and set the icon
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_chkBoxClearOldResults_Click(object sender, EventArgs e)
        {
            // set the parameter value based on the control
            m_CurrentPSetResultsOption.ClearOldResults =
                m_chkBoxClearOldResults.Checked;

            // check for changes and set the icon
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// The first button means "highlight first compound", so selecting it stores HighlightAll
        /// as false.
        /// </summary>
        private void m_radioBtnHighlightAll1_Click(object sender, EventArgs e)
        {
            // set the parameter value based on the control
            m_CurrentPSetResultsOption.HighlightAll = false;

            // check for changes and set the icon
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// The second button means "highlight all compounds", so selecting it stores HighlightAll
        /// as true.
        /// </summary>
        private void m_radioBtnHighlightAll2_Click(object sender, EventArgs e)
        {
            // set the parameter value based on the control
            m_CurrentPSetResultsOption.HighlightAll = true;

            // check for changes and set the icon
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        // Handles the timer tick event.
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        // Clears the error and the warning icons.
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// The event arguments are passed unchanged, so their coordinates are relative to the group
        /// box, not to this control.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        #endregion
    }
}
