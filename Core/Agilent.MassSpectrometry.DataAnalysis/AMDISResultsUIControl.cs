using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This class is used to contain UI elements that AMDIS user would like to view.
    /// It is used to contain the UI controls of any AMDIS related output that users want
    /// to view.
    /// </summary>
    public partial class AMDISResultsUIControl : BaseUIParamControl, IParamControl
    {
        #region Constructor

        /// <summary>
        /// Constructs an instance of AMDISResultUIControl.
        /// </summary>
        public AMDISResultsUIControl()
        {
            InitializeComponent();

            AssociateControlsWithParamters();

            EnableEventHandlers();

            // Slot 0 holds the AMDIS settings pair and slot 1 the results-option pair.
            m_PSets = new PSetReferences[2];
        }

        #endregion

        #region IParamControl Members

        /// <summary>
        /// Compares the original param sets with the current param sets and determines
        /// if they are different from each other.
        /// </summary>
        /// <returns>true if the two are the same. false otherwise</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Compare parameter sets AMDIS settings
            if (AreAllParameterSetsEqual() == true &&
                ((IParamControl)findCompoundsControl1).AreParameterSetsEqual() == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Required by the interface.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // This control holds two kinds of set, so callers must use ParameterSets. Both
            // accessors always throw.
            get
            {
                // Not used for this class
                throw (new System.NotSupportedException());
            }
            set
            {
                // Not used for this class
                throw (new System.NotSupportedException());
            }
        }

        /// <summary>
        /// This method resets the UI to the default settings.
        /// </summary>
        public void Default()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Initialize the current param set to default
            if (SetParameterSetsToDefault() == true)
            {
                // Populate UI
                PopulateUIControl(m_CurrentParamSet);
                // Check for modified content on UI
                CheckForChangesAndSetIcon();

                // Old error marks are cleared before validating again, so a control that is now
                // valid does not keep a stale icon.
                ResetErrorState();

                ValidateCurrentParameterSet();
            }

            ((IParamControl)findCompoundsControl1).Default();
        }

        /// <summary>
        /// Gets a string containing all the validation error messages
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Forces this control to complete its validation since not all controls on this UIControl are
        /// validated until they are left.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // The check boxes are validated on every click. The forced pass mainly matters for the
            // find-compounds control, which validates its fields when they are left.
            DoForcedValidation();
            ((IParamControl)findCompoundsControl1).ForceValidation();
        }

        /// <summary>
        /// Checks wether the current param set is valid or not
        /// </summary>
        /// <returns>true if the current param set is valid. False otherwise</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The result is valid only when both this control and the find-compounds control are
            // valid.
            if (AreCurrentSetsValid() == true &&
                ((IParamControl)findCompoundsControl1).IsCurrentSetValid() == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Required by the interface.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                // Not used for this class
                throw (new System.NotSupportedException());
            }
            set
            {
                // Not used for this class
                throw (new System.NotSupportedException());
            }
        }

        /// <summary>
        /// Gets/sets the param sets to be used to populate the controls on the UI.
        /// </summary>
        public PSetReferences [] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored entirely, including for the find-compounds control, and
                // the previous sets stay in place.
                if (value != null)
                {
                    PSetAMDISSettings originalAMDISSettings = null;
                    PSetAMDISSettings currentAMDISSettings = null;
                    PSetResultsOption originalResultsOption = null;
                    PSetResultsOption currentResultsOption = null;

                    // Each entry counts only when its original and current sets have the same
                    // type. The whole array is still handed to the find-compounds control below.
                    foreach (PSetReferences pRefItem in value)
                    {
                        // Get references to both the original and current Psets.
                        originalAMDISSettings = pRefItem.OriginalPSet as PSetAMDISSettings;
                        if (originalAMDISSettings != null)
                        {
                            currentAMDISSettings = pRefItem.CurrentPSet as PSetAMDISSettings;
                            if (currentAMDISSettings != null)
                            {
                                // The fields are assigned before anything else in this block,
                                // because DisplayLabels, PopulateUIControl,
                                // CheckForChangesAndSetIcon and ValidateCurrentParameterSet all
                                // read them.
                                m_OriginalParamSet = originalAMDISSettings;
                                m_CurrentParamSet  = currentAMDISSettings;

                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet  = m_CurrentParamSet;

                                // Labels are read from the current set before the boxes are
                                // filled, so the text and the checked state come from the same
                                // set.
                                DisplayLabels();

                                // Populate the UI from the param set
                                PopulateUIControl(m_CurrentParamSet);

                                // Check for modified content on UI
                                CheckForChangesAndSetIcon();

                                ValidateCurrentParameterSet();

                                // Cleared each time a new AMDIS settings pair is loaded.
                                m_EventRaised = false;
                            }
                        }

                        originalResultsOption = pRefItem.OriginalPSet as PSetResultsOption;
                        if (originalResultsOption != null)
                        {
                            currentResultsOption = pRefItem.CurrentPSet as PSetResultsOption;
                            if (currentResultsOption != null)
                            {
                                m_OriginalResultsOption = originalResultsOption;
                                m_CurrentResultsOption  = currentResultsOption;

                                m_PSets[1].OriginalPSet = m_OriginalResultsOption;
                                m_PSets[1].CurrentPSet = m_CurrentResultsOption;
                            }
                        }
                    }

                    ((IParamControl)findCompoundsControl1).ParameterSets = value;
                }
            }
        }

        /// <summary>
        /// Event handler that is called when the current param set is updated
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// This method resets the controls on the UI to that of the original param set.
        /// </summary>
        public void Reset()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Reset UI controls from the param set if they is changes
            if (ResetUIControl() == true)
            {
                // Populate UI
                PopulateUIControl(m_CurrentParamSet);
                // Check for modified content on UI
                CheckForChangesAndSetIcon();

                ResetErrorState();

                ValidateCurrentParameterSet();
            }

            ((IParamControl)findCompoundsControl1).Reset();
        }

        /// <summary>
        /// Sets/gets the show error provider property. We set this property to false if a sub control
        /// will display the error icons instead.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            set
            {
                m_ShowErrorProviderIcons = value;
            }
            get
            {
                return m_ShowErrorProviderIcons;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Associate names of paramters with the controls on the UI.
        /// This allows the code to use this parameter name in another place
        /// when the text needs to be looked up for this UI control.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            // The Tag holds the parameter key, so other code can look up the text for a control
            // from the control alone.
            m_chkBoxExtractEIC.Tag               = PSetAMDISSettings.KeyExtractEIC;
            m_chkBoxExtractECC.Tag               = PSetAMDISSettings.KeyExtractECC;
            m_chkBoxExtractCleanedSpectrum.Tag   = PSetAMDISSettings.KeyExtractCleanedSpectrum;
            m_chkBoxExtractRawSpectrum.Tag       = PSetAMDISSettings.KeyExtractRawSpectrum;

            // Keys and controls are added in the same order, so index i of m_ListOfKeys names the
            // parameter behind index i of m_ListOfControls. Any new setting must be added to both
            // lists at the same position.
            m_ListOfKeys.Add(PSetAMDISSettings.KeyExtractEIC);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyExtractECC);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyExtractCleanedSpectrum);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyExtractRawSpectrum);

            m_ListOfControls.Add(m_chkBoxExtractEIC);
            m_ListOfControls.Add(m_chkBoxExtractECC);
            m_ListOfControls.Add(m_chkBoxExtractCleanedSpectrum);
            m_ListOfControls.Add(m_chkBoxExtractRawSpectrum);
        }

        /// <summary>
        /// Enables all the event handlers for this form
        /// </summary>
        private void EnableEventHandlers()
        {
            m_chkBoxExtractEIC.Click             += new System.EventHandler(m_chkBoxExtractEIC_Click);
            m_chkBoxExtractECC.Click             += new System.EventHandler(m_chkBoxExtractECC_Click);
            m_chkBoxExtractCleanedSpectrum.Click += new System.EventHandler(m_chkBoxExtractCleanedSpectrum_Click);
            m_chkBoxExtractRawSpectrum.Click     += new System.EventHandler(m_chkBoxExtractRawSpectrum_Click);
            m_Timer.Tick                         += new System.EventHandler(OnTimerTick);

            // Mouse downs on the group box and on the find-compounds control are raised as this
            // control's own MouseDown, so a host sees clicks anywhere on the panel.
            m_grpBoxChromatogramsandspectra.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            findCompoundsControl1.MouseDown           += new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// Disables all the event handlers for this form.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing with a new delegate works because delegates compare equal when their target
            // and method match.
            m_chkBoxExtractEIC.Click             -= new System.EventHandler(m_chkBoxExtractEIC_Click);
            m_chkBoxExtractECC.Click             -= new System.EventHandler(m_chkBoxExtractECC_Click);
            m_chkBoxExtractCleanedSpectrum.Click -= new System.EventHandler(m_chkBoxExtractCleanedSpectrum_Click);
            m_chkBoxExtractRawSpectrum.Click     -= new System.EventHandler(m_chkBoxExtractRawSpectrum_Click);
            m_Timer.Tick                         -= new System.EventHandler(OnTimerTick);

            m_grpBoxChromatogramsandspectra.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            findCompoundsControl1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// Initializes the values of the UI controls from the param set.
        /// </summary>
        private void PopulateUIControl(PSetAMDISSettings paramSet)
        {
            // A null set leaves the boxes unchanged.
            if (paramSet != null)
            {
                m_chkBoxExtractEIC.Checked             = paramSet.ExtractEIC;
                m_chkBoxExtractECC.Checked             = paramSet.ExtractECC;
                m_chkBoxExtractCleanedSpectrum.Checked = paramSet.ExtractCleanedSpectrum;
                m_chkBoxExtractRawSpectrum.Checked     = paramSet.ExtractRawSpectrum;
            }
        }

        /// <summary>
        /// This method gets the display name for settings from the paramset and displays
        /// the text on the UI.
        /// </summary>
        private void DisplayLabels()
        {
            // The indexer must return an entry for each key. These texts replace whatever the
            // designer resources assigned.
            m_chkBoxExtractEIC.Text             = m_CurrentParamSet[PSetAMDISSettings.KeyExtractEIC].DisplayName;
            m_chkBoxExtractECC.Text             = m_CurrentParamSet[PSetAMDISSettings.KeyExtractECC].DisplayName;
            m_chkBoxExtractCleanedSpectrum.Text = m_CurrentParamSet[PSetAMDISSettings.KeyExtractCleanedSpectrum].DisplayName;
            m_chkBoxExtractRawSpectrum.Text     = m_CurrentParamSet[PSetAMDISSettings.KeyExtractRawSpectrum].DisplayName;
        }

        /// <summary>
        /// Checks whether the current param set is valid and sets the error and warning providers accordingly.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Requires m_CurrentParamSet to be set. When the whole set is valid, the providers are
            // refreshed from the key and control lists. Otherwise each box is processed on its
            // own.
            if (m_CurrentParamSet.Validate() == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,
                                                                         m_ListOfControls,
                                                                         m_ErrorProvider,
                                                                         m_WarningProvider);
            }
            else
            {
                // m_ErrorInfo is passed by ref so the helper can update the text that ErrorMessage
                // returns.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                                           m_chkBoxExtractEIC,
                                                           m_ErrorProvider, m_ChangeProvider,
                                                           m_WarningProvider, ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                                           m_chkBoxExtractECC,
                                                           m_ErrorProvider, m_ChangeProvider,
                                                           m_WarningProvider, ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                                           m_chkBoxExtractCleanedSpectrum,
                                                           m_ErrorProvider, m_ChangeProvider,
                                                           m_WarningProvider, ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                                           m_chkBoxExtractRawSpectrum,
                                                           m_ErrorProvider, m_ChangeProvider,
                                                           m_WarningProvider, ref m_ErrorInfo,
                                                           m_ToolTip);
            }
        }

        /// <summary>
        /// Resets the error state of the controls on the UI.
        /// </summary>
        private void ResetErrorState()
        {
            Control[] list =
            {
                m_chkBoxExtractEIC,             m_chkBoxExtractECC,
                m_chkBoxExtractCleanedSpectrum, m_chkBoxExtractRawSpectrum
            };
            UIControlUtilities.ResetErrorState(list, m_ErrorProvider);
        }

        /// <summary>
        /// Compares all values between the orignal and current param set.
        /// If any are different then the appropriate icon is shown on the UI
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Every changed field sets icon before it is passed on, so the empty value never
            // reaches the helper.
            string icon = string.Empty;

            ////////////////////////////////////EXTRACT EIC///////////////////////////////////////////////////
            if (m_CurrentParamSet.ExtractEIC != m_OriginalParamSet.ExtractEIC)
            {
                // The icon shows the saved state rather than the new one. For example, if saved is
                // false and the user checks the box, the Unchecked icon appears next to it.
                if (m_OriginalParamSet.ExtractEIC == true)
                {
                    icon = Properties.Resources.Checked;
                }
                else
                {
                    icon = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                  m_OriginalParamSet,
                                                                  m_chkBoxExtractEIC,
                                                                  m_ErrorProvider,
                                                                  m_ChangeProvider,
                                                                  m_WarningProvider,
                                                                  icon, m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxExtractEIC);
            }

            ////////////////////////////////////EXTRACT ECC///////////////////////////////////////////////////
            if (m_CurrentParamSet.ExtractECC != m_OriginalParamSet.ExtractECC)
            {
                if (m_OriginalParamSet.ExtractECC == true)
                {
                    icon = Properties.Resources.Checked;
                }
                else
                {
                    icon = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                  m_OriginalParamSet,
                                                                  m_chkBoxExtractECC,
                                                                  m_ErrorProvider,
                                                                  m_ChangeProvider,
                                                                  m_WarningProvider,
                                                                  icon, m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxExtractECC);
            }

            ////////////////////////////////EXTRACT CLEANED SPECTRUM/////////////////////////////////////////
            if (m_CurrentParamSet.ExtractCleanedSpectrum != m_OriginalParamSet.ExtractCleanedSpectrum)
            {
                if (m_OriginalParamSet.ExtractCleanedSpectrum == true)
                {
                    icon = Properties.Resources.Checked;
                }
                else
                {
                    icon = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                  m_OriginalParamSet,
                                                                  m_chkBoxExtractCleanedSpectrum,
                                                                  m_ErrorProvider,
                                                                  m_ChangeProvider,
                                                                  m_WarningProvider,
                                                                  icon, m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxExtractCleanedSpectrum);
            }

            ////////////////////////////////////EXTRACT RAW SPECTRUM///////////////////////////////////////////////////
            if (m_CurrentParamSet.ExtractRawSpectrum != m_OriginalParamSet.ExtractRawSpectrum)
            {
                if (m_OriginalParamSet.ExtractRawSpectrum == true)
                {
                    icon = Properties.Resources.Checked;
                }
                else
                {
                    icon = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                                                  m_OriginalParamSet,
                                                                  m_chkBoxExtractRawSpectrum,
                                                                  m_ErrorProvider,
                                                                  m_ChangeProvider,
                                                                  m_WarningProvider,
                                                                  icon, m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxExtractRawSpectrum);
            }
        }

        /// <summary>
        /// Sets the current param value and checks if the user has changed anything
        /// with respect to the original param and shows the appropriate icon.
        /// </summary>
        private void m_chkBoxExtractEIC_Click(object sender, System.EventArgs e)
        {
            ((m_CurrentParamSet[PSetAMDISSettings.KeyExtractEIC]) as BoolParameter).Value = m_chkBoxExtractEIC.Checked;

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Sets the current param value and checks if the user has changed anything
        /// with respect to the original param and shows the appropriate icon.
        /// </summary>
        private void m_chkBoxExtractECC_Click(object sender, System.EventArgs e)
        {
            ((m_CurrentParamSet[PSetAMDISSettings.KeyExtractECC]) as BoolParameter).Value = m_chkBoxExtractECC.Checked;

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Sets the current param value and checks if the user has changed anything
        /// with respect to the original param and shows the appropriate icon.
        /// </summary>
        private void m_chkBoxExtractCleanedSpectrum_Click(object sender, System.EventArgs e)
        {
            ((m_CurrentParamSet[PSetAMDISSettings.KeyExtractCleanedSpectrum]) as BoolParameter).Value = m_chkBoxExtractCleanedSpectrum.Checked;

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Sets the current param value and checks if the user has changed anything
        /// with respect to the original param and shows the appropriate icon.
        /// </summary>
        private void m_chkBoxExtractRawSpectrum_Click(object sender, System.EventArgs e)
        {
            ((m_CurrentParamSet[PSetAMDISSettings.KeyExtractRawSpectrum]) as BoolParameter).Value = m_chkBoxExtractRawSpectrum.Checked;

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Called by the GUI timer to make any provider icons visible
        /// </summary>
        private void OnTimerTick(object sender, System.EventArgs e)
        {
            // The timer shows provider icons after a delay rather than immediately.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clears the change/error/warning icons and tool tip from a control.
        /// </summary>
        private void ClearIcons(System.Windows.Forms.Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider,
                                          m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Invokes the OnMouseDown of the base class
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        #endregion

        #region Instance data
        /// <summary>
        /// Trace lines here are written only when the switch with this name is configured at Info
        /// level or higher.
        /// </summary>
        static private System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("AMDISResultsUIControl", "AMDISResultsUIControl debugging");

        // Original and current parameter sets
        private PSetResultsOption m_OriginalResultsOption;
        private PSetResultsOption m_CurrentResultsOption;
        private PSetAMDISSettings m_OriginalParamSet;
        private PSetAMDISSettings m_CurrentParamSet;

        // An flag to check if the event is raised once if its raised or
        // not (it checks the event subscribing list if no one has yet subscribe for the event)
        private bool    m_EventRaised       = false;

        // A boolean flag whether error provider icons are shown
        private bool m_ShowErrorProviderIcons = true;

        // Contains constant strings that relate to the displayed error string and 
        // a control list that represent a mapping to the control that is in the error
        // state.
        private System.Collections.Generic.List<string>        m_ListOfKeys      = new System.Collections.Generic.List<string>();
        private System.Collections.Generic.List<System.Windows.Forms.Control> m_ListOfControls = new System.Collections.Generic.List<System.Windows.Forms.Control>();
        #endregion
    }
}
