using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Extended ContentsOptionsExport UI functionality for Qualitative
    /// </summary>
    public partial class ExtendedContentOptionsExportUI : ContentOptionsExportUI, IParamControl
    {
        /// <summary>
        /// TraceSwitch to enable trace statements. This is used for debugging purposes
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ExtendedContentOptionsExportUI", "ExtendedContentOptionsExportUI debugging");

        /// <summary>
        /// Original and current export destination Parametersets
        /// </summary>
        private PSetExportDestination m_OriginalParamSet = null;
        /// <summary>
        /// This is the destination pair; ParameterSets mirrors it into m_PSets[0].
        /// </summary>
        private PSetExportDestination m_CurrentParamSet = null;

        /// <summary>
        /// Original and current export content Parametersets
        /// </summary>
        private PSetExportContent m_ExportContentsOriginalParamSet = null;
        /// <summary>
        /// This is the content pair edited by the two added radio buttons; ParameterSets mirrors it
        /// into m_PSets[1].
        /// </summary>
        private PSetExportContent m_ExportContentsCurrentParamSet = null;

        /// <summary>
        /// List of keys of the Parameterset, needed to Set the Error and Change Providers Icons and to Validate
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();

        /// <summary>
        /// List of controls, needed to Set the Error and Change Providers Icons and to Validate
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// This is used to store whether to show the Error and Change Provider Icons.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Constructor of ExtendedContentOptionsExportUI class
        /// </summary>
        public ExtendedContentOptionsExportUI()
        {
            // The base constructor has already run at this point, so the two-slot array assigned
            // below replaces any array it set up. Slot 0 holds destination sets and slot 1 holds
            // content sets.
            InitializeComponent();

            //Associate controls with the keys of the Parameterset. This is done when
            //we dont bind controls to the Parameterset
            AssociateControlsWithParameters();

            //Event Handlers are enabled 
            EnableEventHandlers();

            //Initialize m_PSets array with the size 2.
            m_PSets = new PSetReferences[2];

            //Set the text for the two radioBtns
            m_OptnBtnHighSpectra.Text = Resource1.HighSpectra;
            m_OptnBtnAllSpec.Text = Resource1.AllSpec;
        }

        /// <summary>
        /// Associate the controls in ExtendedContentOptionsExportUI with respective PSetExportContent's keys
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Both buttons edit the single ExportOnlyHighlighted value, so both carry that key as
            // Tag; which button is checked gives true or false.
            m_ListOfControls.Add(m_OptnBtnHighSpectra);
            m_ListOfControls.Add(m_OptnBtnAllSpec);

            m_ListOfKeys.Add(PSetExportContent.m_KeyExportEntireDataFile);
            m_ListOfKeys.Add(PSetExportContent.m_KeyExportOnlyHighlighted);

            m_OptnBtnHighSpectra.Tag = PSetExportContent.m_KeyExportOnlyHighlighted;
            m_OptnBtnAllSpec.Tag = PSetExportContent.m_KeyExportOnlyHighlighted;
        }

        /// <summary>
        /// Enabling all the events
        /// </summary>
        private void EnableEventHandlers()
        {
            panel3.MouseDown += new MouseEventHandler(panel3_MouseDown);

            m_OptBtnExtractedSpectra.CheckedChanged += new EventHandler(m_OptBtnExtractedSpectra_CheckedChanged);
            // Only the All Spectra button is subscribed. The two buttons share panel3, so a click
            // on either changes this one's Checked and raises its CheckedChanged.
            m_OptnBtnAllSpec.CheckedChanged += new EventHandler(m_OptnBtnAllSpec_CheckedChanged);

            m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Disabling event handlers. This is required when we are setting Checked 
        /// state programmatically and also when the events are no longer required.
        /// </summary>
        private void DisableEventHandlers()
        {
            // This must mirror EnableEventHandlers one for one, since each enable call adds a
            // subscription.
            panel3.MouseDown -= new MouseEventHandler(panel3_MouseDown);

            m_OptBtnExtractedSpectra.CheckedChanged -= new EventHandler(m_OptBtnExtractedSpectra_CheckedChanged);
            m_OptnBtnAllSpec.CheckedChanged -= new EventHandler(m_OptnBtnAllSpec_CheckedChanged);

            m_Timer.Tick -= new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Popualte any UI control that needs to be populated
        /// </summary>
        protected new void PopulateUIControl()
        {
            // This requires both the destination and the content current sets. These methods hide
            // the base versions with new rather than override them, so calls made from base class
            // code run the base versions only.
            if (m_CurrentParamSet != null && m_ExportContentsCurrentParamSet != null)
            {
                DisableEventHandlers();

                //Call the base class implementation of PopulateUIControl()
                base.PopulateUIControl();

                //Populate the two extented radioBtns
                m_OptnBtnAllSpec.Checked = !m_ExportContentsCurrentParamSet.ExportOnlyHighlighted;
                // Both buttons are set explicitly, because assigning Checked = false does not
                // check the sibling.
                m_OptnBtnHighSpectra.Checked = m_ExportContentsCurrentParamSet.ExportOnlyHighlighted;

                // When the entire data file is chosen, the highlighted-or-all choice does not
                // apply, so both buttons are disabled.
                m_OptnBtnHighSpectra.Enabled = !m_ExportContentsCurrentParamSet.ExportEntireDataFile;
                m_OptnBtnAllSpec.Enabled = !m_ExportContentsCurrentParamSet.ExportEntireDataFile;

                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Check if any value has changed 
        /// If Yes, set the change icon, else clear the change icon
        /// </summary>
        protected new void CheckForChangesAndSetIcon()
        {
            //Call the base class implementation of CheckForChangesAndSetIcon()
            base.CheckForChangesAndSetIcon();

            // This requires both content sets. The pair gets a change icon only while enabled, so
            // with the entire data file chosen a changed ExportOnlyHighlighted shows none. The
            // tooltip names the button matching the original value.
            string ToolTip = string.Empty;

            //Effect the changes for the two extended radioBtns
            if (m_ExportContentsCurrentParamSet.ExportOnlyHighlighted != m_ExportContentsOriginalParamSet.ExportOnlyHighlighted &&
                m_OptnBtnAllSpec.Enabled && m_OptnBtnHighSpectra.Enabled)
            {
                ClearIcons(m_OptnBtnAllSpec);
                ClearIcons(m_OptnBtnHighSpectra);

                RadioButton[] _CheckedRadioBtns = new RadioButton[2];
                _CheckedRadioBtns[0] = m_OptnBtnAllSpec;
                _CheckedRadioBtns[1] = m_OptnBtnHighSpectra;

                if (m_ExportContentsOriginalParamSet.ExportOnlyHighlighted == true)
                {
                    ToolTip = m_OptnBtnHighSpectra.Text;
                }
                else
                {
                    ToolTip = m_OptnBtnAllSpec.Text;
                }

                UIControlUtilities.SetChangeIconForCheckedRadioBtns(_CheckedRadioBtns, m_ErrorProvider, m_ChangeProvider,
                                                                    m_WarningProvider, ToolTip, this.m_ToolTip);
            }
            else
            {
                ClearIcons(m_OptnBtnAllSpec);
                ClearIcons(m_OptnBtnHighSpectra);
            }
        }

        /// <summary>
        /// Reset the error state in UI controls
        /// </summary>
        protected new void ResetErrorState()
        {
            //Call the base class implementation of ResetErrorState()
            base.ResetErrorState();

            //Reset error state for the two radioBtns
            Control[] _Control = new Control[] { m_OptnBtnHighSpectra, m_OptnBtnAllSpec };
            UIControlUtilities.ResetErrorState(_Control, m_ErrorProvider);
        }

        /// <summary>
        /// Validate method which checks for validatation failures for the current parameterset
        /// </summary>
        protected new void ValidateCurrentParameterSet()
        {
            //Call the base class implementation of ValidateCurrentParameterSet()
            base.ValidateCurrentParameterSet();

            // This runs after the base has validated the destination set. A failure in the content
            // set is reported on m_OptBtnExtractedSpectra, not on the two added buttons.
            if (m_ExportContentsCurrentParamSet.Validate() == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls,
                                                                         m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                //ProcessInvalidParameter is being called with one of the Radio Buttons
                UIControlUtilities.ProcessInvalidParameter(m_ExportContentsCurrentParamSet, m_OptBtnExtractedSpectra,
                                                           m_ErrorProvider, m_ChangeProvider, m_WarningProvider, 
                                                           ref m_ErrorInfo, this.m_ToolTip);
            }
        }

        /// <summary>
        /// Event handler for the "All Spectra in data file" radioBtn. 
        /// This sets the appropriate flags and validates the parameter set
        /// </summary>
        private void m_OptnBtnAllSpec_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb != null && m_ExportContentsCurrentParamSet != null)
            {
                // An unchecked All Spectra button means the highlighted one was chosen, so
                // ExportOnlyHighlighted is the inverse of Checked.
                m_ExportContentsCurrentParamSet.ExportOnlyHighlighted = !rb.Checked;

                CheckForChangesAndSetIcon();
                //Call the base class implementation of ValidateCurrentParameterSet()
                base.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Event handler for the first radioBtn. This is to overload because we need 
        /// to do a additional handling for the two new radioBtns.
        /// </summary>
        protected new void m_OptBtnExtractedSpectra_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb != null && m_ExportContentsCurrentParamSet != null)
            {
                //Call the base class implementation of m_OptBtnExtractedSpectra_CheckedChanged()
                base.m_OptBtnExtractedSpectra_CheckedChanged(rb, e);

                // The enabled state is updated before CheckForChangesAndSetIcon, because that
                // method shows the radio change icon only on enabled buttons.
                m_OptnBtnAllSpec.Enabled = !m_ExportContentsCurrentParamSet.ExportEntireDataFile;
                m_OptnBtnHighSpectra.Enabled = !m_ExportContentsCurrentParamSet.ExportEntireDataFile;

                CheckForChangesAndSetIcon();
            }
        }

        /// <summary>
        /// Event Handler for Mouse Click on the GroupBox, to pass this event to the parent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        /// <summary>
        /// Event Handler for mouse click on the Panel, to pass this event to the parent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel3_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        /// <summary>
        /// To Set the ParameterSets 
        /// </summary>
        public new PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            set
            {
                if (value != null)
                {
                    // Handlers are detached before the base setter runs, so changes it makes do
                    // not run the handlers of this class. Every entry is tested against both set
                    // types. A later match overwrites an earlier one, and each type has a fixed
                    // slot whatever its position in value.
                    DisableEventHandlers();

                    //Call the base class implementation of ParameterSets
                    base.ParameterSets = value;

                    PSetExportDestination originalParamSet1 = null;
                    PSetExportDestination currentParamSet1 = null;

                    PSetExportContent originalParamSet2 = null;
                    PSetExportContent currentParamSet2 = null;

                    foreach (PSetReferences pset in value)
                    {
                        originalParamSet1 = pset.OriginalPSet as PSetExportDestination;
                        originalParamSet2 = pset.OriginalPSet as PSetExportContent;

                        if (originalParamSet1 != null)
                        {
                            currentParamSet1 = pset.CurrentPSet as PSetExportDestination;

                            if (currentParamSet1 != null)
                            {
                                m_OriginalParamSet = originalParamSet1;
                                m_CurrentParamSet = currentParamSet1;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                            }
                        }

                        if (originalParamSet2 != null)
                        {
                            currentParamSet2 = pset.CurrentPSet as PSetExportContent;

                            if (currentParamSet2 != null)
                            {
                                m_ExportContentsOriginalParamSet = originalParamSet2;
                                m_ExportContentsCurrentParamSet = currentParamSet2;
                                m_PSets[1].OriginalPSet = m_ExportContentsOriginalParamSet;
                                m_PSets[1].CurrentPSet = m_ExportContentsCurrentParamSet;
                            }
                        }
                    }

                    // The UI is filled only once both pairs are known, either from this array or
                    // from an earlier assignment.
                    if (m_ExportContentsCurrentParamSet != null && m_CurrentParamSet != null)
                    {
                        PopulateUIControl();
                        DisableEventHandlers();
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }

                    EnableEventHandlers();
                }
            }
        }

        /// <summary>
        /// Implementing this method to Default the contents of the original and current parameterset
        /// and this also populates the UIControl, Sets the change icon if required, resets the 
        /// error state and validates the current parameterset
        /// </summary>
        public new void Default()
        {
            // Because the class declaration lists IParamControl again, interface calls to Default
            // and Reset map to these public new methods; a call through a ContentOptionsExportUI
            // reference still reaches the base versions. Errors are cleared before validation so
            // the new errors stay visible.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (SetParameterSetsToDefault() == true)
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Implementing this method to reset the contents of the original and current parameterset
        /// to the contents when ExtendedContentOptionsExportUI was constructed and this also populates 
        /// the UIControl, Sets the change icon if required, resets the error state and 
        /// validates the current parameterset
        /// </summary>
        public new void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // This is the same sequence as Default, gated on ResetUIControl succeeding.
            if (ResetUIControl() == true)
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// To control the display of Error and Change Provider Icons
        /// </summary>
        public new bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
    }
}
