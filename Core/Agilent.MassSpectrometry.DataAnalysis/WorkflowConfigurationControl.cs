/*
 * A WinForms user control that edits three on/off settings of a workflow configuration parameter
 * set. The settings are whether to save the current method, whether to use the current method or
 * the default one, and whether to use the current layout or the default one. Assigning
 * ParameterSets picks an original/current pair, fills the check box and radio buttons, marks any
 * values that differ from the original and validates the current set. Every click handler writes
 * one value into the current set and then reruns change marking and validation, so the original
 * set stays the fixed baseline. Default and Reset first ask the base class to restore values, then
 * repeat the repaint, mark and validate sequence.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
 
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
/// <summary>
/// Contains UI controls for parameter setting.
/// </summary>
namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Displays a list of parameters that belong to a parameter set for edit.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1703:ResourceStringsShouldBeSpelledCorrectly", MessageId = "Paramters", Justification = "Terminology is appropriate")]
    public class WorkflowConfigurationControl : BaseUIParamControl, IParamControl
    {
    #region Member Variables

        /// <summary>
        /// Baseline for change detection in CheckForChangesAndSetIcon; the click handlers here
        /// write only to the current set, never to this one.
        /// </summary>
        private PSetWorkflowConfiguration    m_OriginalPSetWorkflowConfiguration;
        /// <summary>
        /// The set the user edits. DisplayLabels, CheckForChangesAndSetIcon,
        /// ValidateCurrentParameterSet and every click handler dereference it directly, so
        /// ParameterSets must have supplied a matching pair before any of them run.
        /// </summary>
        private PSetWorkflowConfiguration    m_CurrentPSetWorkflowConfiguration;

        /// <summary>
        /// Backing field for ShowErrorProviderIcons, starting as true.
        /// </summary>
        private bool   m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Cleared at the end of the ParameterSets setter once a new pair has been loaded and
        /// validated.
        /// </summary>
        private bool   m_EventRaised = false;

        /// <summary>
        /// Holds three parameter keys in the order UseCurrentMethod, SaveCurrentMethod,
        /// UseCurrentLayout, filled once in AssociateControlsWithParameters.
        /// </summary>
        List<string>   m_ListOfKeys = new List<string>();
        /// <summary>
        /// Holds all five editable controls, including both buttons of each radio pair; it is
        /// handed to the utilities for clearing and setting provider icons.
        /// </summary>
        List<Control>  m_ListOfControls = new List<Control>();

    #endregion

    #region Constructors
        /// <summary>
        /// Instantiate the UI control and initialize member variables.
        /// </summary>
        public WorkflowConfigurationControl()
        {
            // Must run first, because the next two calls and the handler wiring below touch the
            // child controls and group boxes it creates.
            InitializeComponent();

            // Keys and lists are built only here, so they are filled exactly once per control
            // instance.
            AssociateControlsWithParameters();
            EnableEventHandlers();

            // Routes mouse-down on either group box to this control's own OnMouseDown, so presses
            // on a group box background still reach MouseDown subscribers of the control.
            m_grpBoxMGrpQualitativeMethod.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
            m_grpBoxMGrpLayout.MouseDown            += new MouseEventHandler(this.OnMouseDownOnGroupBox);

            // m_Timer comes from the base class, and each tick is left to the shared utility.
            m_Timer.Tick += new EventHandler(this.OnTimerTick);

            // A one-slot array: the ParameterSets setter writes the chosen pair only into element
            // 0.
            m_PSets = new PSetReferences[1];
        }
        #endregion

    #region IParamControl interface
        /// <summary>
        /// Defers to the base class comparison of the stored parameter sets.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return (this.AreAllParameterSetsEqual());
        }

        /// <summary>
        /// Both accessors throw on any access; parameter sets reach this control only through
        /// ParameterSets.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotImplementedException(); // obsolete but required to satisfy interface
            }
            set
            {
                throw new NotImplementedException(); // obsolete but required to satisfy interface
            }
        }

        /// <summary>
        /// Runs only when the base class reports that defaults were applied. Errors are cleared
        /// before validation so that only problems in the restored values get icons.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (this.SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetWorkflowConfiguration);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Holds the text that ValidateCurrentParameterSet collects through the ref argument passed
        /// to ProcessInvalidParameter.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        void IParamControl.ForceValidation()
        {
            this.DoForcedValidation();
        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return (this.AreCurrentSetsValid());
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotImplementedException(); // obsolete but required to satisfy interface
            }
            set
            {
                throw new NotImplementedException(); // obsolete but required to satisfy interface
            }
        }

        /// <summary>
        /// The setter scans every entry and keeps the last one whose original and current sets are
        /// both PSetWorkflowConfiguration. For example, with [entry of another type, workflow
        /// pair], the second entry is used. Entries of other types are skipped silently, and if
        /// none match, the previous pair stays in place.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // A null array is ignored entirely, leaving the fields and the UI untouched.
                if (value != null)
                {
                    PSetWorkflowConfiguration originalPSetWorkflowConfiguration = null;
                    PSetWorkflowConfiguration currentPSetWorkflowConfiguration  = null;

                    foreach (PSetReferences pset in value)
                    {
                        originalPSetWorkflowConfiguration = pset.OriginalPSet as PSetWorkflowConfiguration;
                        if (originalPSetWorkflowConfiguration != null)
                        {
                            currentPSetWorkflowConfiguration = pset.CurrentPSet as PSetWorkflowConfiguration;
                            if (currentPSetWorkflowConfiguration != null)
                            {
                                m_OriginalPSetWorkflowConfiguration = originalPSetWorkflowConfiguration;
                                m_CurrentPSetWorkflowConfiguration  = currentPSetWorkflowConfiguration;

                                // Mirrors the chosen pair into slot 0, so the getter returns the
                                // same pair the UI is editing.
                                m_PSets[0].OriginalPSet             = m_OriginalPSetWorkflowConfiguration;
                                m_PSets[0].CurrentPSet              = m_CurrentPSetWorkflowConfiguration;
                            }
                        }
                    }

                    // Order matters: controls are filled before labels and icons, and change icons
                    // are set before validation adds error or warning icons.
                    PopulateUIControl(m_CurrentPSetWorkflowConfiguration);
                    DisplayLabels();
                    CheckForChangesAndSetIcon();

                    ValidateCurrentParameterSet();
                    m_EventRaised = false;
                }
            }
        }

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Same sequence as Default, but gated on the base class ResetUIControl.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (this.ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetWorkflowConfiguration);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        #endregion

    #region Private methods

        /// <summary>
        /// Only the check box and the two "current" radio buttons take their text from the
        /// parameter DisplayName; the two default-choice buttons keep their resource text, which
        /// CheckForChangesAndSetIcon later uses as the original-value text.
        /// </summary>
        private void DisplayLabels()
        {
            m_chkBoxSaveCurrentMethod.Text      = m_CurrentPSetWorkflowConfiguration[PSetWorkflowConfiguration.KeySaveCurrentMethod].DisplayName;
            m_radioBtnUseCurrentMethod.Text     = m_CurrentPSetWorkflowConfiguration[PSetWorkflowConfiguration.KeyUseCurrentMethod].DisplayName;
            m_radioBtnUseCurrentLayout.Text     = m_CurrentPSetWorkflowConfiguration[PSetWorkflowConfiguration.KeyUseCurrentLayout].DisplayName;
        }

        /// <summary>
        /// Both buttons of a radio pair carry the same key, because together they edit a single
        /// boolean parameter.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Associated UI control with parameter key
            m_chkBoxSaveCurrentMethod.Tag       = PSetWorkflowConfiguration.KeySaveCurrentMethod;
            m_radioBtnUseCurrentMethod.Tag      = PSetWorkflowConfiguration.KeyUseCurrentMethod;
            m_radioBtnLodDefaultMethod.Tag      = PSetWorkflowConfiguration.KeyUseCurrentMethod;
            m_radioBtnUseCurrentLayout.Tag      = PSetWorkflowConfiguration.KeyUseCurrentLayout;
            m_radioBtnLoadDefaultLayout.Tag     = PSetWorkflowConfiguration.KeyUseCurrentLayout;

            // Generate lists of UI control and parameter mapping for ease of manipulation.
            m_ListOfKeys.Add(PSetWorkflowConfiguration.KeyUseCurrentMethod);
            m_ListOfKeys.Add(PSetWorkflowConfiguration.KeySaveCurrentMethod);
            m_ListOfKeys.Add(PSetWorkflowConfiguration.KeyUseCurrentLayout);

            // Five controls against three keys, since each radio pair shares one key.
            m_ListOfControls.Add(m_chkBoxSaveCurrentMethod);
            m_ListOfControls.Add(m_radioBtnUseCurrentMethod);
            m_ListOfControls.Add(m_radioBtnLodDefaultMethod);
            m_ListOfControls.Add(m_radioBtnUseCurrentLayout);
            m_ListOfControls.Add(m_radioBtnLoadDefaultLayout);
        }

        /// <summary>
        /// Hooks Click rather than CheckedChanged, so the programmatic Checked assignments in
        /// PopulateUIControl do not write back into the parameter set.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Setup change event handlers for all editable user controls
            m_chkBoxSaveCurrentMethod.Click     += new EventHandler(this.m_chkBoxUseCurrentMethod_Click);
            m_radioBtnUseCurrentMethod.Click    += new EventHandler(this.m_radioBtnUseCurrentMethod_Click);
            m_radioBtnLodDefaultMethod.Click    += new EventHandler(this.m_radioBtnLodDefaultMethod_Click);
            m_radioBtnUseCurrentLayout.Click    += new EventHandler(this.m_radioBtnUseCurrentLayout_Click);
            m_radioBtnLoadDefaultLayout.Click   += new EventHandler(this.m_radioBtnLoadDefaultLayout_Click);
        }

        /// <summary>
        /// The inverse of EnableEventHandlers; the removals match because the new delegates point
        /// at the same instance methods.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_chkBoxSaveCurrentMethod.Click     -= new EventHandler(this.m_chkBoxUseCurrentMethod_Click);
            m_radioBtnUseCurrentMethod.Click    -= new EventHandler(this.m_radioBtnUseCurrentMethod_Click);
            m_radioBtnLodDefaultMethod.Click    -= new EventHandler(this.m_radioBtnLodDefaultMethod_Click);
            m_radioBtnUseCurrentLayout.Click    -= new EventHandler(this.m_radioBtnUseCurrentLayout_Click);
            m_radioBtnLoadDefaultLayout.Click   -= new EventHandler(this.m_radioBtnLoadDefaultLayout_Click);
        }

        /// <summary>
        /// A null set is ignored. Each radio pair gets complementary values, so exactly one button
        /// of each pair ends up checked. The save check box is enabled only while the current
        /// method is marked dirty.
        /// </summary>
        private void PopulateUIControl(PSetWorkflowConfiguration paramSetWorkflowConfiguration)
        {
            if (paramSetWorkflowConfiguration != null)
            {
                m_chkBoxSaveCurrentMethod.Checked           = paramSetWorkflowConfiguration.SaveCurrentMethod;
                m_chkBoxSaveCurrentMethod.Enabled           = paramSetWorkflowConfiguration.IsCurrentMethodDirty;
                                                            
                m_radioBtnUseCurrentMethod.Checked          = paramSetWorkflowConfiguration.UseCurrentMethod;
                m_radioBtnLodDefaultMethod.Checked          = !paramSetWorkflowConfiguration.UseCurrentMethod;
                                                            
                m_radioBtnUseCurrentLayout.Checked          = paramSetWorkflowConfiguration.UseCurrentLayout;
                m_radioBtnLoadDefaultLayout.Checked         = !paramSetWorkflowConfiguration.UseCurrentLayout;

                // Must follow the Enabled assignment above, because UpdateLabelControl copies the
                // check box Enabled state.
                UpdateLabelControl();
            }
        }

        /// <summary>
        /// Validate the current parameter set and set appropriate icons.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // On success, the key and control lists go to the utility together with the error and
            // warning providers. On failure, each of the five controls is processed separately,
            // and m_ErrorInfo is passed by ref so the utility can write the message text into it.
            if (m_CurrentPSetWorkflowConfiguration.Validate() == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,
                                                                         m_ListOfControls,
                                                                         m_ErrorProvider,
                                                                         m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetWorkflowConfiguration,
                                                           m_chkBoxSaveCurrentMethod,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetWorkflowConfiguration,
                                                           m_radioBtnUseCurrentMethod,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetWorkflowConfiguration,
                                                           m_radioBtnLodDefaultMethod,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetWorkflowConfiguration,
                                                           m_radioBtnUseCurrentLayout,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetWorkflowConfiguration,
                                                           m_radioBtnLoadDefaultLayout,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           m_ToolTip);
            }
        }

        /// <summary>
        /// Clear errors on all supported fields.
        /// </summary>
        private void ResetErrorState()
        {
            // Clears the error provider only on the five listed controls; change and warning icons
            // are left to CheckForChangesAndSetIcon.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(),
                                               m_ErrorProvider);
        }

        /// <summary>
        /// From the original parameter set and current parameter set. Determine if any of the values have been changed and set the appropriate icon.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Gets the text of the original setting, which is shown with the change icon. For
            // example, if the original SaveCurrentMethod is true and the user unchecks the box,
            // the value is the Checked resource string. The same variable is reused by all three
            // comparisons below.
            String value = String.Empty;

            if (m_CurrentPSetWorkflowConfiguration.SaveCurrentMethod != m_OriginalPSetWorkflowConfiguration.SaveCurrentMethod)
            {
                if (m_OriginalPSetWorkflowConfiguration.SaveCurrentMethod == true)
                    value = Resource1.QualUIConfigControl_Checked;
                else
                    value = Resource1.QualUIConfigControl_Unchecked;

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetWorkflowConfiguration, 
                                                                  m_OriginalPSetWorkflowConfiguration, 
                                                                  m_chkBoxSaveCurrentMethod, 
                                                                  m_ErrorProvider, 
                                                                  m_ChangeProvider, 
                                                                  m_WarningProvider, 
                                                                  value, 
                                                                  m_ToolTip);
            }
            else
                this.ClearIcons(m_chkBoxSaveCurrentMethod);

            // For a radio pair, the text of the originally chosen button is used. For example, if
            // the original UseCurrentMethod is false and the user picks the current method, the
            // value is the default-method button text, and both buttons are passed so the utility
            // can place the icon on the checked one.
            if (m_CurrentPSetWorkflowConfiguration.UseCurrentMethod != m_OriginalPSetWorkflowConfiguration.UseCurrentMethod)
            {
                if (m_OriginalPSetWorkflowConfiguration.UseCurrentMethod == true)
                    value = m_radioBtnUseCurrentMethod.Text;
                else
                    value = m_radioBtnLodDefaultMethod.Text;

                RadioButton[] radioButtons = new RadioButton[] { m_radioBtnUseCurrentMethod, m_radioBtnLodDefaultMethod };
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioButtons, 
                                                                    m_ErrorProvider, 
                                                                    m_ChangeProvider, 
                                                                    m_WarningProvider, 
                                                                    value, 
                                                                    m_ToolTip);
            }
            else
            {
                // With no difference, both buttons of the pair lose their icons, because the icon
                // may sit on either of them.
                this.ClearIcons(m_radioBtnUseCurrentMethod);
                this.ClearIcons(m_radioBtnLodDefaultMethod);
            }

            // Same pattern as the method pair, applied to the layout pair.
            if (m_CurrentPSetWorkflowConfiguration.UseCurrentLayout != m_OriginalPSetWorkflowConfiguration.UseCurrentLayout)
            {
                if (m_OriginalPSetWorkflowConfiguration.UseCurrentLayout == true)
                    value = m_radioBtnUseCurrentLayout.Text;
                else
                    value = m_radioBtnLoadDefaultLayout.Text;

                RadioButton[] radioButtons = new RadioButton[] { m_radioBtnUseCurrentLayout, m_radioBtnLoadDefaultLayout };
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioButtons, 
                                                                    m_ErrorProvider, 
                                                                    m_ChangeProvider, 
                                                                    m_WarningProvider, 
                                                                    value, 
                                                                    m_ToolTip);
            }
            else
            {
                this.ClearIcons(m_radioBtnUseCurrentLayout);
                this.ClearIcons(m_radioBtnLoadDefaultLayout);
            }
        }

        /// <summary>
        /// Update the label background.
        /// </summary>
        private void UpdateLabelControl()
        {
            // The label follows the check box Enabled state, and so follows IsCurrentMethodDirty
            // as set in PopulateUIControl.
            m_label.Enabled = m_chkBoxSaveCurrentMethod.Enabled;

            if (m_label.Enabled == true)
            {
                // When enabled, the label is shown in bold dark red (ARGB 192,0,0); otherwise it
                // is regular weight in the system control text color. Each call builds a new Font
                // from the label's current font.
                m_label.Font      = new Font(m_label.Font, FontStyle.Bold);
                m_label.ForeColor = Color.FromArgb(192, 0, 0);
            }
            else
            {
                m_label.Font      = new Font(m_label.Font, FontStyle.Regular);
                m_label.ForeColor = SystemColors.ControlText;
            }
        }

    #endregion

    #region Event handlers
        /// <summary>
        /// Reads Checked after the click has already toggled it, then writes SaveCurrentMethod.
        /// Change icons are refreshed before validation, so validation icons are applied last.
        /// </summary>
        private void m_chkBoxUseCurrentMethod_Click(System.Object sender, System.EventArgs e)
        {
            m_CurrentPSetWorkflowConfiguration.SaveCurrentMethod = m_chkBoxSaveCurrentMethod.Checked;
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// The radio handlers write a constant instead of reading Checked. Clicking an
        /// already-checked button rewrites the same value and simply refreshes the icons.
        /// </summary>
        private void m_radioBtnUseCurrentMethod_Click(System.Object sender, System.EventArgs e)
        {
            m_CurrentPSetWorkflowConfiguration.UseCurrentMethod = true;
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Selecting the default method stores false in UseCurrentMethod; the icon and validation
        /// steps follow the same order as the other handlers.
        /// </summary>
        private void m_radioBtnLodDefaultMethod_Click(System.Object sender, System.EventArgs e)
        {
            m_CurrentPSetWorkflowConfiguration.UseCurrentMethod = false;
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Stores true in UseCurrentLayout, then refreshes change icons and validation.
        /// </summary>
        private void m_radioBtnUseCurrentLayout_Click(System.Object sender, System.EventArgs e)
        {
            m_CurrentPSetWorkflowConfiguration.UseCurrentLayout = true;
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Selecting the default layout stores false in UseCurrentLayout.
        /// </summary>
        private void m_radioBtnLoadDefaultLayout_Click(System.Object sender, System.EventArgs e)
        {
            m_CurrentPSetWorkflowConfiguration.UseCurrentLayout = false;
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Tick handling for the base class timer is left entirely to the utility.
        /// </summary>
        private void OnTimerTick(Object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Removes the error, change and warning icons and the tooltip from one control, using the
        /// same providers that set them.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, 
                                          m_ErrorProvider, 
                                          m_ChangeProvider, 
                                          m_WarningProvider, 
                                          m_ToolTip);
        }

        private void OnMouseDownOnGroupBox(Object sender, MouseEventArgs e)
        {
            // Handle the Mouse event that occurs when the user clicks on the GroupBox
            this.OnMouseDown(e);
        }
        #endregion

    #region IDispose Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Determines whether managed resources also should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Clean up any components being used.
            if (disposing)
                if (components != null)
                    components.Dispose();

            // Runs after the component container is disposed, so the base class releases its own
            // resources last.
            base.Dispose(disposing);
        }
        #endregion

#region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowConfigurationControl));
            this.m_grpBoxMGrpQualitativeMethod = new System.Windows.Forms.GroupBox();
            this.m_chkBoxSaveCurrentMethod = new System.Windows.Forms.CheckBox();
            this.m_label = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_radioBtnLodDefaultMethod = new System.Windows.Forms.RadioButton();
            this.m_radioBtnUseCurrentMethod = new System.Windows.Forms.RadioButton();
            this.m_grpBoxMGrpLayout = new System.Windows.Forms.GroupBox();
            this.m_radioBtnUseCurrentLayout = new System.Windows.Forms.RadioButton();
            this.m_radioBtnLoadDefaultLayout = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxMGrpQualitativeMethod.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.m_grpBoxMGrpLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxMGrpQualitativeMethod
            // 
            this.m_grpBoxMGrpQualitativeMethod.Controls.Add(this.m_chkBoxSaveCurrentMethod);
            this.m_grpBoxMGrpQualitativeMethod.Controls.Add(this.m_label);
            this.m_grpBoxMGrpQualitativeMethod.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.m_grpBoxMGrpQualitativeMethod, "m_grpBoxMGrpQualitativeMethod");
            this.m_grpBoxMGrpQualitativeMethod.Name = "m_grpBoxMGrpQualitativeMethod";
            this.m_grpBoxMGrpQualitativeMethod.TabStop = false;
            // 
            // m_chkBoxSaveCurrentMethod
            // 
            resources.ApplyResources(this.m_chkBoxSaveCurrentMethod, "m_chkBoxSaveCurrentMethod");
            this.m_chkBoxSaveCurrentMethod.Name = "m_chkBoxSaveCurrentMethod";
            this.m_chkBoxSaveCurrentMethod.UseVisualStyleBackColor = true;
            // 
            // m_label
            // 
            resources.ApplyResources(this.m_label, "m_label");
            this.m_label.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_label.Name = "m_label";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_radioBtnLodDefaultMethod);
            this.groupBox1.Controls.Add(this.m_radioBtnUseCurrentMethod);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_radioBtnLodDefaultMethod
            // 
            resources.ApplyResources(this.m_radioBtnLodDefaultMethod, "m_radioBtnLodDefaultMethod");
            this.m_radioBtnLodDefaultMethod.Name = "m_radioBtnLodDefaultMethod";
            this.m_radioBtnLodDefaultMethod.TabStop = true;
            this.m_radioBtnLodDefaultMethod.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnUseCurrentMethod
            // 
            resources.ApplyResources(this.m_radioBtnUseCurrentMethod, "m_radioBtnUseCurrentMethod");
            this.m_radioBtnUseCurrentMethod.Name = "m_radioBtnUseCurrentMethod";
            this.m_radioBtnUseCurrentMethod.TabStop = true;
            this.m_radioBtnUseCurrentMethod.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxMGrpLayout
            // 
            this.m_grpBoxMGrpLayout.Controls.Add(this.m_radioBtnUseCurrentLayout);
            this.m_grpBoxMGrpLayout.Controls.Add(this.m_radioBtnLoadDefaultLayout);
            resources.ApplyResources(this.m_grpBoxMGrpLayout, "m_grpBoxMGrpLayout");
            this.m_grpBoxMGrpLayout.Name = "m_grpBoxMGrpLayout";
            this.m_grpBoxMGrpLayout.TabStop = false;
            // 
            // m_radioBtnUseCurrentLayout
            // 
            resources.ApplyResources(this.m_radioBtnUseCurrentLayout, "m_radioBtnUseCurrentLayout");
            this.m_radioBtnUseCurrentLayout.Name = "m_radioBtnUseCurrentLayout";
            this.m_radioBtnUseCurrentLayout.TabStop = true;
            this.m_radioBtnUseCurrentLayout.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnLoadDefaultLayout
            // 
            resources.ApplyResources(this.m_radioBtnLoadDefaultLayout, "m_radioBtnLoadDefaultLayout");
            this.m_radioBtnLoadDefaultLayout.Name = "m_radioBtnLoadDefaultLayout";
            this.m_radioBtnLoadDefaultLayout.TabStop = true;
            this.m_radioBtnLoadDefaultLayout.UseVisualStyleBackColor = true;
            // 
            // WorkflowConfigurationControl
            // 
            this.Controls.Add(this.m_grpBoxMGrpQualitativeMethod);
            this.Controls.Add(this.m_grpBoxMGrpLayout);
            this.Name = "WorkflowConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxMGrpLayout, 0);
            this.Controls.SetChildIndex(this.m_grpBoxMGrpQualitativeMethod, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxMGrpQualitativeMethod.ResumeLayout(false);
            this.m_grpBoxMGrpQualitativeMethod.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.m_grpBoxMGrpLayout.ResumeLayout(false);
            this.m_grpBoxMGrpLayout.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    #region Variables
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Both group boxes have their mouse-down forwarded in the constructor.
        /// </summary>
        private GroupBox   m_grpBoxMGrpQualitativeMethod;
        private GroupBox   m_grpBoxMGrpLayout;
        private CheckBox m_chkBoxSaveCurrentMethod;
        private RadioButton m_radioBtnUseCurrentMethod;
        private RadioButton m_radioBtnLodDefaultMethod;
        private RadioButton m_radioBtnUseCurrentLayout;
        private RadioButton m_radioBtnLoadDefaultLayout;
        /// <summary>
        /// Holds the two method radio buttons. Because WinForms radio buttons are mutually
        /// exclusive only within the same container, this keeps the method pair independent of the
        /// layout pair in m_grpBoxMGrpLayout.
        /// </summary>
        private GroupBox groupBox1;
        /// <summary>
        /// Its emphasis is set by UpdateLabelControl from the save check box state.
        /// </summary>
        private Label m_label;

        // for tracing
        static TraceSwitch ts = new TraceSwitch("WorkflowConfigurationControl", "WorkflowConfigurationControl debugging");

        #endregion
    }

}
