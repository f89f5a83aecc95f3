/*
 * Binds one boolean file-save setting to a pair of radio buttons and keeps the control's change
 * and error icons in step with it. A caller hands in original and current parameter sets through
 * ParameterSets; the control shows the current value, and each click writes back into the current
 * set, compares it with the original to place a change icon, and then validates. Default and Reset
 * follow the same refresh order: fill the buttons, mark changes, clear error icons, then validate
 * again. The ErrorMessage property returns the validation message recorded by CheckValidation.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FileSaveOptionsControl : BaseUIParamControl, IParamControl
    {
        #region Private Data Members
        private PSetFileSaveOptions m_CurrentParamSet; // Copy of the current parameter set which may or may not be dirty.
        private PSetFileSaveOptions m_OriginalParamSet; // Copy of the saved parameter set which never changes (unless Default is clicked).
        /// <summary>
        /// Shared by every instance; the Start and Finish trace lines around each method are
        /// written only when this switch's level includes Info.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("FileSaveOptionsControl", "FileSaveOptionsControl debugging"); 
        /// <summary>
        /// Gates both the change icons and the error icons; validation messages are still recorded
        /// when it is false.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        private bool m_EventRaised;
        #endregion

        #region Constructors
        public FileSaveOptionsControl()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Must run first, because the next two calls set tags and handlers on the radio
                // buttons it creates.
                InitializeComponent();
                AssociateControlsWithParamters();
                EnableEventHandlers();
                m_Timer.Tick += new EventHandler(m_Timer_Tick);
                // One slot, because this control edits a single original/current pair, stored at
                // index 0 by the ParameterSets setter.
                m_PSets = new PSetReferences[1];
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region IParamControl Members
        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public bool AreParameterSetsEqual()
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

        public void Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The UI is refreshed only when the helper reports true; otherwise the buttons and
                // icons are left as they were.
                if (SetParameterSetsToDefault())
                {
                    PopulateUIControl(m_CurrentParamSet);
                    CheckForChangesAndSetIcon();
                    // Error icons are cleared before validating, so only errors that still apply
                    // after the reset are shown again.
                    ResetErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        public bool IsCurrentSetValid()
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

        public void Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (ResetUIControl())
                {
                    PopulateUIControl(m_CurrentParamSet);
                    CheckForChangesAndSetIcon();
                    ResetErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array, or one with no matching pair, leaves the current state unchanged.
                if (value != null)
                {
                    PSetFileSaveOptions originalPSet = null;
                    PSetFileSaveOptions currentPSet = null;
                    // Takes the first entry whose original and current sets are both
                    // PSetFileSaveOptions and ignores the rest; the return stops the loop after
                    // that match.
                    foreach (PSetReferences psets in value)
                    {
                        originalPSet = psets.OriginalPSet as PSetFileSaveOptions;
                        if (originalPSet != null)
                        {
                            currentPSet = psets.CurrentPSet as PSetFileSaveOptions;
                            if (currentPSet != null)
                            {
                                m_OriginalParamSet = originalPSet;
                                m_CurrentParamSet = currentPSet;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                                // Labels, button state and icons are refreshed in this order, and
                                // validation runs last, so it sees the buttons already matching
                                // the new current set.
                                DisplayLables();
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                m_EventRaised = false;
                                return;
                            }
                        }
                    }
                }
            }
        }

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

        #endregion

        #region Public Events
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        #endregion

        #region Private Methods
        private void DisplayLables()
        {
            m_RadioBtnSaveCompleteResults.Text = Properties.Resources.FileSaveOptionsControl_SaveCompleteResults;
            m_RadioBtnSaveMinimalResults.Text = Properties.Resources.FileSaveOptionsControl_SaveMinimalResults;
        }

        private void EnableEventHandlers()
        {
            m_RadioBtnSaveCompleteResults.Click += new EventHandler(m_RadioBtnSaveCompleteResults_Click);
            m_RadioBtnSaveMinimalResults.Click += new EventHandler(m_RadioBtnSaveMinimalResults_Click);
        }

        private void DisableEventHandlers()
        {
            m_RadioBtnSaveCompleteResults.Click -= new EventHandler(m_RadioBtnSaveCompleteResults_Click);
            m_RadioBtnSaveMinimalResults.Click -= new EventHandler(m_RadioBtnSaveMinimalResults_Click);
        }

        private void AssociateControlsWithParamters()
        {
            // Both buttons carry the same key because they are the two states of one boolean
            // parameter: checked complete means true and checked minimal means false.
            m_RadioBtnSaveCompleteResults.Tag = PSetFileSaveOptions.KeySaveCompleteResults;
            m_RadioBtnSaveMinimalResults.Tag = PSetFileSaveOptions.KeySaveCompleteResults;
        }

        /// <summary>
        /// Wrtie data from the parameter set to the corresponding control.
        /// </summary>
        private void PopulateUIControl(PSetFileSaveOptions paramSet)
        {
            // Handlers are detached while the buttons are set, so filling the controls cannot run
            // the click handlers that write back into the current set. With a null set, no button
            // is changed but the handlers are still attached again.
            DisableEventHandlers();
            if (paramSet != null)
            {
                if (paramSet.SaveCompleteResults)
                {
                    // Checking one button clears the other, because both sit in the same group
                    // box.
                    m_RadioBtnSaveCompleteResults.Checked = true;
                }
                else 
                {
                    m_RadioBtnSaveMinimalResults.Checked = true;
                }
            }
            EnableEventHandlers();
        }


        private void CheckValidation(string key, Control control)
        {
            // Does nothing when the parameter is valid. Otherwise the message is stored for
            // ErrorMessage, and old icons on the control are removed before the error icon and
            // tooltip are set.
            if (!m_CurrentParamSet[key].IsValid)
            {
                m_ErrorInfo = m_CurrentParamSet[key].ValidationMessage;
                ClearIcons(control);
                if (m_ShowErrorProviderIcons)
                {
                    m_ErrorProvider.SetError(control, m_ErrorInfo);
                    UIControlUtilities.SetToolTip(m_ToolTip, control, m_ErrorInfo);
                }
            }
        }

        private void ValidateCurrentParameterSet()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Validate the parameter set. If we are valid reset the error state and exit.
                if (m_CurrentParamSet.Validate())
                {
                    ResetErrorState();
                    return;
                }

                // The parameter set is not valid. Check for the errors.
                CheckValidation(PSetFileSaveOptions.KeySaveCompleteResults, m_RadioBtnSaveCompleteResults);
                CheckValidation(PSetFileSaveOptions.KeySaveCompleteResults, m_RadioBtnSaveMinimalResults);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Reset UI control's error state.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(
                new Control[] { m_RadioBtnSaveCompleteResults, m_RadioBtnSaveMinimalResults}, m_ErrorProvider);

        }

        /// <summary>
        /// Check if the node is dirty or saved parameter set.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_ShowErrorProviderIcons)
                {
                    string paramName;
                    // The label passed on describes the saved choice in the original set, not the
                    // button now checked. For example, if the original saves complete results and
                    // the user picks minimal, the minimal button gets the icon with the
                    // complete-results label.
                    if (m_OriginalParamSet.SaveCompleteResults)
                    {
                        paramName = Properties.Resources.FileSaveOptionsControl_SaveCompleteResults;
                    }
                    else
                    {
                        paramName = Properties.Resources.FileSaveOptionsControl_SaveMinimalResults;
                    }
                    // Both buttons are cleared first, because the change icon may sit on the
                    // button that is no longer checked.
                    ClearIcons(m_RadioBtnSaveCompleteResults);
                    ClearIcons(m_RadioBtnSaveMinimalResults);
                    // Only the checked button is given to the helper, which compares the current
                    // set with the original to decide which icon to show.
                    if (m_RadioBtnSaveMinimalResults.Checked)
                    {
                        UIControlUtilities.CheckForChangedParamAndSetIcon(
                            m_CurrentParamSet, m_OriginalParamSet, m_RadioBtnSaveMinimalResults,
                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramName, m_ToolTip);
                    }
                    else
                    {
                        UIControlUtilities.CheckForChangedParamAndSetIcon(
                            m_CurrentParamSet, m_OriginalParamSet, m_RadioBtnSaveCompleteResults,
                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramName, m_ToolTip);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #endregion

        #region Events Handler for Dirty, Error and Warning Icon 
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Timer handling is left to the shared utility; the timer is hooked up in the
            // constructor.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }
        #endregion

        #region Event Handlers


        private void m_RadioBtnSaveCompleteResults_Click(object sender, EventArgs e)
        {
            // Clicks that come before ParameterSets has supplied a set are ignored.
            if (m_CurrentParamSet != null)
            {
                m_CurrentParamSet.SaveCompleteResults = true;
                // The set is updated first, so the change check and validation both see the new
                // value.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void m_RadioBtnSaveMinimalResults_Click(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                // Mirrors the complete-results handler with false: the change icon is updated
                // first, then the set is validated.
                m_CurrentParamSet.SaveCompleteResults = false;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Passes a mouse-down on the group box on as this control's own mouse-down.
            base.OnMouseDown(e);
        }
        #endregion

	}
}
