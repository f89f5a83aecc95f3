using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.Praline;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Class containing advanced controls for Find Compounds By Targeted MS/MS.
    /// </summary>
    public class TargetedMsMsAdvancedControl : BaseUIParamControl, IParamControl
    {
        #region Data
        private PSetFindCpdsTargetedMsMs m_OriginalPSetFindCpdsTargetedMsMs;
        private PSetFindCpdsTargetedMsMs m_CurrentPSetFindCpdsTargetedMsMs;
        private bool m_EventRaised = false;

        /// <summary>
        /// Info-level tracing is turned on by configuring a switch with this name.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("TargetedMsMsAdvancedControl", "TargetedMsMsAdvancedControl debugging");
        private ParamControlPartialDataEventHandler PartialDataChangeEventHandler;
        private bool m_ShowErrorProviderIcons = true;
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        private IContainer components = null;
        private GroupBox m_grpBoxProcessing;
        private CheckBox m_chkBoxGenerateLibrarySpectra;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TargetedMsMsAdvancedControl()
        {
            // Controls must exist before they are tagged and before handlers are attached.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            m_grpBoxProcessing.Text = Properties.Resources.m_grpBoxProcessing;
            m_PSets = new PSetReferences[1];
        }
        #endregion

        #region Methods
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// This control works only through ParameterSets; the single-set accessors of IParamControl
        /// always throw.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Sets up default values for current ParameterSet.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Set the parameter set to the default values.
            if (SetParameterSetsToDefault())
            {
                // Update the UI Control with new values from the parameter set.
                PopulateUIControl(m_CurrentPSetFindCpdsTargetedMsMs);

                // Check for parameter/UI validity.
                // If invalid, set the ErrorProvider icon and tooltip to the error message.
                CheckForChangesAndSetIcon();

                // Errors are cleared after the change icons and before validation, so an error
                // left over from the previous values cannot remain on the control.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        String IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Validates the current ParameterSet.
        /// </summary>
        /// <returns>
        /// True if the current ParameterSet is valid, false otherwise.
        /// </returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets or Sets the parameter sets used by FCATM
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
                    PSetFindCpdsTargetedMsMs original = null;
                    PSetFindCpdsTargetedMsMs current = null;

                    // Entries whose original or current set is not a PSetFindCpdsTargetedMsMs are
                    // skipped; if none match, the previously held pair stays in use.
                    foreach (PSetReferences parameterSet in value)
                    {
                        original = parameterSet.OriginalPSet as PSetFindCpdsTargetedMsMs;
                        if (original != null)
                        {
                            current = parameterSet.CurrentPSet as PSetFindCpdsTargetedMsMs;
                            if (current != null)
                            {
                                m_OriginalPSetFindCpdsTargetedMsMs = original;
                                m_CurrentPSetFindCpdsTargetedMsMs = current;
                                // Only slot 0 is written, so the control holds exactly one pair
                                // and a later matching entry in the array replaces an earlier one.
                                m_PSets[0].OriginalPSet = m_OriginalPSetFindCpdsTargetedMsMs;
                                m_PSets[0].CurrentPSet = m_CurrentPSetFindCpdsTargetedMsMs;
                            }
                        }
                    }
                    DisplayLabels();

                    // Update the UI Control with new values from the parameter set.
                    PopulateUIControl(m_CurrentPSetFindCpdsTargetedMsMs);

                    // Check for parameter/UI validity.
                    // If invalid, set the ErrorProvider icon and tooltip to the error message.
                    CheckForChangesAndSetIcon();
                    // Validation runs after the change check so its error and warning icons are
                    // applied last. Unlike Default and Reset, the error state is not cleared
                    // first.
                    ValidateCurrentParameterSet();

                    // Cleared only after the controls, change icons and validation have been
                    // refreshed from the new sets.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Event to respond to set changes only when they occur.
        /// </summary>
        new public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add { PartialDataChangeEventHandler += value; }
            remove { PartialDataChangeEventHandler -= value; }
        }

        /// <summary>
        /// Sets up default values for current ParameterSet.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Set the parameter set to the default values.
            if (ResetUIControl())
            {
                // Update the UI Control with new values from the parameter set.
                PopulateUIControl(m_CurrentPSetFindCpdsTargetedMsMs);

                // Check for parameter/UI validity.
                // If invalid, set the ErrorProvider icon and tooltip to the error message.
                CheckForChangesAndSetIcon();

                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Set or get whether to show the error provider icons.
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

        /// <summary>
        /// Associate the UI controls of this TargetedMsMsAdvancedControl with their respective keys.
        /// Setting the Tag property with the respective key is a way to do this.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_chkBoxGenerateLibrarySpectra.Tag = PSetFindCpdsTargetedMsMs.KeyGenerateLibrarySpectra;            
            // m_ListOfKeys and m_ListOfControls are parallel lists: the key at each index belongs
            // to the control at the same index, so a new control must be added to both in the same
            // order.
            m_ListOfKeys.Add(PSetFindCpdsTargetedMsMs.KeyGenerateLibrarySpectra);
            m_ListOfControls.Add(m_chkBoxGenerateLibrarySpectra);
        }

        /// <summary>
        /// Enable the event handlers of this TargetedMsMsAdvancedControl.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_chkBoxGenerateLibrarySpectra.Click += new System.EventHandler(m_chkBoxGenerateLibrarySpectra_Click);

            m_grpBoxProcessing.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            // Setup Timer and call back (OnTimerTick) for delayed event handling
            m_Timer.Tick += new System.EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Disable the event handlers of this TargetedMsMsAdvancedControl.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removal with a new delegate works because delegates compare equal by target and
            // method.
            m_chkBoxGenerateLibrarySpectra.Click -= new System.EventHandler(m_chkBoxGenerateLibrarySpectra_Click);

            m_grpBoxProcessing.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);

            m_Timer.Tick -= new System.EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Populate the UI controls of this control from the specified parameter set.
        /// </summary>
        private void PopulateUIControl(PSetFindCpdsTargetedMsMs paramSetFindCpdsTargetedMsMs)
        {
            // This null check needed to keep plug-in UI from crashing when called without valid parameter set.
            // This scenario occurs when you choose File/Settings and then Cancel.
            if (paramSetFindCpdsTargetedMsMs != null)
            {
                m_chkBoxGenerateLibrarySpectra.Checked = paramSetFindCpdsTargetedMsMs.GenerateLibrarySpectra;
            }
        }

        /// <summary>
        /// Display the labels for each corresponding advanced control.
        /// </summary>
        private void DisplayLabels()
        {
            // The caption comes from the current set's display name and replaces the designer
            // text, so it needs a current set already assigned.
            m_chkBoxGenerateLibrarySpectra.Text = m_CurrentPSetFindCpdsTargetedMsMs[PSetFindCpdsTargetedMsMs.KeyGenerateLibrarySpectra].DisplayName;            
        }

        /// <summary>
        /// Validate the current parameter set.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentPSetFindCpdsTargetedMsMs.Validate())
            {
                // With a valid set, every key in m_ListOfKeys has its error and warning icons
                // refreshed on the matching control.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // Only the checkbox is passed, and m_ErrorInfo is updated by reference, which is
                // the text returned by ErrorMessage.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetFindCpdsTargetedMsMs,
                                                            m_chkBoxGenerateLibrarySpectra,
                                                            m_ErrorProvider,
                                                            m_ChangeProvider,
                                                            m_WarningProvider,
                                                            ref m_ErrorInfo,
                                                            m_ToolTip);
            }
        }

        /// <summary>
        /// Reset the error state for each corresponding control.
        /// </summary>
        private void ResetErrorState()
        {
            // Reset error state for each ErrorProvider to its initial values
            Control[] arrayOfControls = { m_chkBoxGenerateLibrarySpectra};
            UIControlUtilities.ResetErrorState(arrayOfControls, m_ErrorProvider);
        }

        /// <summary>
        /// Check for parameter/UI validity.
        /// If invalid, set the ErrorProvider icon and tooltip to the error message.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string uncheckedText = string.Empty;

            // Change Icon for Change to GenerateLibrarySpectra Option
            if (m_CurrentPSetFindCpdsTargetedMsMs.GenerateLibrarySpectra != m_OriginalPSetFindCpdsTargetedMsMs.GenerateLibrarySpectra)
            {
                // The text describes the original state, so with an original of true and a current
                // of false, "Checked" is passed to describe what the value was before the change.
                if (m_OriginalPSetFindCpdsTargetedMsMs.GenerateLibrarySpectra == true)
                {
                    uncheckedText = "Checked";
                }
                else
                {
                    uncheckedText = "Unchecked";
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetFindCpdsTargetedMsMs,
                                                                    m_OriginalPSetFindCpdsTargetedMsMs,
                                                                    m_chkBoxGenerateLibrarySpectra,
                                                                    m_ErrorProvider,
                                                                    m_ChangeProvider,
                                                                    m_WarningProvider,
                                                                    uncheckedText,
                                                                    m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxGenerateLibrarySpectra);
            }
        }

        /// <summary>
        /// Click, not CheckedChanged, is handled because Windows Forms raises Click only for user
        /// input, so setting Checked in PopulateUIControl never writes back into the parameter set.
        /// By the time Click fires, Checked already holds the toggled value.
        /// </summary>
        private void m_chkBoxGenerateLibrarySpectra_Click(object sender, EventArgs e)
        {
            m_CurrentPSetFindCpdsTargetedMsMs.GenerateLibrarySpectra = m_chkBoxGenerateLibrarySpectra.Checked;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();            
        }

        /// <summary>
        /// This is the Timer callback. Call the correct handler methods.
        /// </summary>
        /// <param name="sender">sender that caused the event to occur</param>
        /// <param name="e">additional EventArgs that might be sent</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clear the error provider if on icon exists.
        /// </summary>
        /// <param name="control"></param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Handle the mouse down event on the group box.
        /// </summary>
        /// <param name="sender">sender that caused the event to occur</param>
        /// <param name="e">additional MouseEventArgs that might be sent</param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Forwards presses on the group box to this control's own mouse handling; the
            // coordinates in e are still relative to the group box.
            base.OnMouseDown(e);
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TargetedMsMsAdvancedControl));
            this.m_grpBoxProcessing = new GroupBox();
            this.m_chkBoxGenerateLibrarySpectra = new CheckBox();
            ((ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxProcessing.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxProcessing
            // 
            this.m_grpBoxProcessing.Controls.Add(this.m_chkBoxGenerateLibrarySpectra);
            resources.ApplyResources(this.m_grpBoxProcessing, "m_grpBoxProcessing");
            this.m_grpBoxProcessing.Name = "m_grpBoxProcessing";
            this.m_grpBoxProcessing.TabStop = false;
            // 
            // m_chkBoxGenerateLibrarySpectra
            // 
            resources.ApplyResources(this.m_chkBoxGenerateLibrarySpectra, "m_chkBoxGenerateLibrarySpectra");
            this.m_chkBoxGenerateLibrarySpectra.Name = "m_chkBoxGenerateLibrarySpectra";
            this.m_chkBoxGenerateLibrarySpectra.UseVisualStyleBackColor = true;
            // 
            // TargetedMsMsAdvancedControl
            // 
            this.Controls.Add(this.m_grpBoxProcessing);
            this.Name = "TargetedMsMsAdvancedControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxProcessing, 0);
            ((ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxProcessing.ResumeLayout(false);
            this.m_grpBoxProcessing.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
