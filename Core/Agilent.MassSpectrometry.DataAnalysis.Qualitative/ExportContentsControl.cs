using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Export Contents data package
    /// </summary>
    public partial class ExportContentsControl : BaseUIParamControl, IParamControl
    {
        #region Private Data Members

        /// <summary>
        /// The tracepoints below write only when this switch's level includes Info.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ExportContentsControl", "ExportContentsControl debugging");

        /// <summary>
        /// Contains the set of parameters that were read from the project file.
        /// </summary>
        private PSetExportInclusionList m_OriginalPSetExportInclusionList;

        /// <summary>
        /// Contains the set of parameters that may have been modified on the UI, 
        /// but the changes have not been saved to the project file.
        /// </summary>
        private PSetExportInclusionList m_CurrentPSetExportInclusionList;

        /// <summary>
        /// Contains flag indicating whether the event is raised or not.
        /// </summary>
        private bool m_EventRaised;

        /// <summary>
        /// Flag set to true if the error provider should display the error icon,
        /// false otherwise.
        /// </summary>
        bool m_ShowErrorProviderIcons = true;

        #endregion Private Data Members

        /// <summary>
        /// The key of the parameter
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();

        /// <summary>
        /// The list of controls contained in the ExportContents control.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExportContentsControl()
        {
            InitializeComponent();

            // Associate parameters with UI controls.
            AssociateControlsWithParameters();

            // Add event handlers.
            EnableEventHandlers();

            // Mouse presses on the group box are passed on as this control's own MouseDown.
            // Listeners on the control therefore also see presses on the group box area.
            m_grpBoxExportContents.MouseDown += OnMouseDownOnGroupBox;

            m_Timer.Tick += OnTimerTick;

            // One slot, filled by the ParameterSets setter with the original and current export
            // inclusion lists.
            m_PSets = new PSetReferences[1];
        }

        #region IParamControlUI Methods

        /// <summary>
        /// Returns true if all of the parameters in this package are equivalent.
        /// </summary>
        /// <returns>True if all parameters here are equal, false otherwise.</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start); // Tracepoint
            return this.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Commands the UI to reset its current parameter sets to their default values, and update the UI control accordingly.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start); // Tracepoint
            // set param sets to defaults
            if (SetParameterSetsToDefault())
            {
                // update control
                PopulateUIControl(m_CurrentPSetExportInclusionList);

                // Icons are set after the buttons are repopulated, since the choice of button
                // depends on which one is checked.
                CheckForChangesAndSetIcon();

                // Old error marks are cleared before validation, so only errors for the new values
                // remain.
                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        String IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start); // Tracepoint
            return this.AreCurrentSetsValid();
        }

        /// <summary>
        /// Gets or sets one or more referenced parameter sets.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored and leaves the control and its sets as they were.
                if (value != null)
                {
                    PSetExportInclusionList psetOriginal = null;
                    PSetExportInclusionList psetCurrent = null;

                    // maintain reference to PSet
                    foreach (PSetReferences refs in value)
                    {
                        psetOriginal = refs.OriginalPSet as PSetExportInclusionList;
                        if (psetOriginal != null)
                        {
                            psetCurrent = refs.CurrentPSet as PSetExportInclusionList;
                            if (psetCurrent != null)
                            {
                                m_OriginalPSetExportInclusionList = psetOriginal;
                                m_CurrentPSetExportInclusionList = psetCurrent;

                                m_PSets[0].OriginalPSet = m_OriginalPSetExportInclusionList;
                                m_PSets[0].CurrentPSet = m_CurrentPSetExportInclusionList;
                            }
                        }
                    }

                    // Pobulate labels
                    DisplayLabels();

                    // update UI control
                    PopulateUIControl(m_CurrentPSetExportInclusionList);

                    // Runs after PopulateUIControl because it picks the button for the change icon
                    // from the Checked state.
                    CheckForChangesAndSetIcon();

                    ValidateCurrentParameterSet();

                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Event raised when data in the control changes.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Commands the UI to reset its current parameter sets to the original values, and update the UI control accordingly.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start); // Tracepoint
            // Same order as Default: repopulate, mark changes, clear errors, then validate.
            // Nothing happens when ResetUIControl returns false.
            if (ResetUIControl())
            {
                // update control
                PopulateUIControl(m_CurrentPSetExportInclusionList);

                CheckForChangesAndSetIcon();

                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets or sets a flag to show the error provider icons.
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

        #endregion IParamControlUI Methods

        #region Private Methods

        /// <summary>
        /// Associate controls on export contents control with parameters.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_radioBtnHighlightedCpds.Tag = PSetExportInclusionList.KeyHighlightedCpds;
            // Both buttons edit the one boolean HighlightedCpds, so both carry its key. Error,
            // warning and change marks for either button resolve against the same parameter.
            m_radioBtnAllCpds.Tag = PSetExportInclusionList.KeyHighlightedCpds;

            // Add keys to the list if they vary by parameter set.
            m_ListOfKeys.Add(PSetExportInclusionList.KeyHighlightedCpds);

            // Add controls to the list.
            m_ListOfControls.Add(m_radioBtnHighlightedCpds);
            m_ListOfControls.Add(m_radioBtnAllCpds);
        }

        /// <summary>
        /// Add event handlers to all the radio buttons.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Add event handlers.
            m_radioBtnHighlightedCpds.Click += new EventHandler(m_radioBtnHighlightedCpds1_Click);
            // Handler "2" belongs to the all compounds button and sets HighlightedCpds to false.
            m_radioBtnAllCpds.Click += new EventHandler(m_radioBtnHighlightedCpds2_Click);

        }

        /// <summary>
        /// Remove event handlers to all the radio buttons.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Remove event handlers.
            m_radioBtnHighlightedCpds.Click -= new EventHandler(m_radioBtnHighlightedCpds1_Click);
            m_radioBtnAllCpds.Click -= new EventHandler(m_radioBtnHighlightedCpds2_Click);

        }

        /// <summary>
        /// Populates the UI control with the values in the PSetExportInclusionList object.
        /// </summary>
        /// <param name="paramSetExportInclusionList">PSetExportInclusionList object.</param>
        private void PopulateUIControl(PSetExportInclusionList paramSetExportInclusionList)
        {
            if (paramSetExportInclusionList != null)
            {
                // The click handlers are detached while the buttons are set from the parameter
                // set. This keeps a programmatic check from being handled as a user choice that
                // writes HighlightedCpds back and redraws icons. They are reattached below, so
                // every path out of this block must reach EnableEventHandlers.
                DisableEventHandlers();

                // populate the control from the param set
                if (m_CurrentPSetExportInclusionList.HighlightedCpds)
                {
                    m_radioBtnHighlightedCpds.Checked = true;
                }
                else
                {
                    m_radioBtnAllCpds.Checked = true;
                }

                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Populate the labels on the UI control
        /// </summary>
        private void DisplayLabels()
        {
            m_radioBtnHighlightedCpds.Text = m_CurrentPSetExportInclusionList[PSetExportInclusionList.KeyHighlightedCpds].DisplayName;
            // The all compounds label comes from resources because the parameter set has no key of
            // its own for that choice.
            m_radioBtnAllCpds.Text = Resource1.AllCpds;
        }


        /// <summary>
        /// Validates the current parameter set of the ExportContentsControl object,
        /// displaying the appropriate error or warning messages for invalid values.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // When the set is valid, only warnings are applied across the key and control lists.
            // Otherwise both buttons get the error treatment because they share one key.
            if (m_CurrentPSetExportInclusionList.Validate())
            {
                // Check for warnings:
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);               
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_radioBtnHighlightedCpds, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_radioBtnAllCpds, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }


        /// <summary>
        /// Reset the error state on the controls.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }


        /// <summary>
        /// Compares the original and current ExportInclusionList parameter sets, and 
        /// displaying a change or default icon as needed.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            String originalValue = String.Empty;

            // The label of the originally chosen button is passed as the text shown for the
            // original value. For example, if the original set has HighlightedCpds true, this is
            // the highlighted button's label.
            if (m_OriginalPSetExportInclusionList.HighlightedCpds)
            {
                originalValue = m_radioBtnHighlightedCpds.Text;
            }
            else
            {
                originalValue = Resource1.AllCpds;
            }

            // Both buttons are cleared first so that only the checked button carries an icon.
            // After a switch, no stale mark is left on the other one.
            ClearIcons(m_radioBtnHighlightedCpds);
            ClearIcons(m_radioBtnAllCpds);

            // Determine which control should contain the change icon, if any.
            if (m_radioBtnAllCpds.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetExportInclusionList, m_OriginalPSetExportInclusionList, m_radioBtnAllCpds, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }
            else
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetExportInclusionList, m_OriginalPSetExportInclusionList, m_radioBtnHighlightedCpds, m_ErrorProvider,
                           m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
            }

        }

        /// <summary>
        /// Updates the current parameter set when the user selects highlighted compounds
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">EventArgs</param>
        private void m_radioBtnHighlightedCpds1_Click(object sender, System.EventArgs e)
        {
            // The current set is updated first because the icon check and validation below both
            // read it.
            m_CurrentPSetExportInclusionList.HighlightedCpds = true;

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();

        }

        /// <summary>
        /// Updates the current parameter set when the user selects all compounds
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">EventArgs</param>
        private void m_radioBtnHighlightedCpds2_Click(object sender, System.EventArgs e)
        {
            // Clicking the all compounds button clears HighlightedCpds. There is no separate flag
            // for all compounds.
            m_CurrentPSetExportInclusionList.HighlightedCpds = false;

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();

        }

        

        /// <summary>
        /// Handler for tick event on Timer
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">EventArgs</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Handle mouse down event on the group box.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">EventArgs</param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        #endregion
    }
}
