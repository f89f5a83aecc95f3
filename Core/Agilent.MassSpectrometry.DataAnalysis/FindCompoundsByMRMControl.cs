using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Summary description for FindCompoundsByMRMControl.
    /// </summary>
    public class FindCompoundsByMRMControl : BaseUIParamControl, IParamControl
    {
        #region Member Variables

        /// <summary>
        /// The display name is the key under which the switch level is set in the application
        /// configuration. TraceInfo is true only at the Info or Verbose level.
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("FindCompoundsByMRMControl", "FindCompoundsByMRMControl debugging");

        bool m_ShowErrorProviderIcons = true;

        private PSetMRMSettings m_OriginalPSetMRMSettings;
        private PSetMRMSettings m_CurrentPSetMRMSettings;

        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        bool m_EventRaised = false;

        private System.ComponentModel.IContainer components;
        private GroupBox m_grpBoxCpdResults;
        private GroupBox m_grpBoxCpdSettings;
        private RadioButton m_radioBtnGroupTransitionsByCompoundName1;
        private RadioButton m_radioBtnGroupTransitionsByCompoundName2;
        private RadioButton m_radioBtnUsePeakAreaForAbundantPeak1;
        private RadioButton m_radioBtnUsePeakAreaForAbundantPeak2;
        private Label m_label_peak;
        private Label m_labelSeparateCpd;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public FindCompoundsByMRMControl()
        {
            // InitializeComponent has to run first, because the next two calls dereference the
            // radio button and group box fields.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();

            // The array always has exactly one entry, which is the slot filled by ParameterSets.
            m_PSets = new PSetReferences[1];
        }

        #endregion

        #region IParamControl members

        /// <summary>
        /// Checks to see if the current Parameter Set is the same as the original Parameter Set
        /// </summary>
        /// <returns>Whether the current Parameter Set is the same as the original Parameter Set</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Sets both the original and the current Parameter Sets to be the default settings
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetMRMSettings);
                CheckForChangesAndSetIcon();
                // The UI is repopulated and the change icons are set first. Error icons are then
                // cleared before validating, so afterwards only errors for the default values are
                // shown.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }


        string IParamControl.ErrorMessage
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

        /// <summary>
        /// Checks to see if the current Parameter Set is valid
        /// </summary>
        /// <returns>Whether the current Parameter Set is valid</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Gets and sets the m_PSets member variable which is an array of PSetReferences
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
                    PSetMRMSettings originalPSet = null;
                    PSetMRMSettings currentPSet = null;

                    // Every entry whose original and current sets are both PSetMRMSettings
                    // overwrites the previous one, so the last such entry wins. Entries holding
                    // other parameter set types are skipped. If no entry matches, the previously
                    // held sets stay in place and are shown again.
                    foreach (PSetReferences pset in value)
                    {
                        originalPSet = pset.OriginalPSet as PSetMRMSettings;
                        if (originalPSet != null)
                        {
                            currentPSet = pset.CurrentPSet as PSetMRMSettings;
                            if (currentPSet != null)
                            {
                                m_OriginalPSetMRMSettings = originalPSet;
                                m_CurrentPSetMRMSettings = currentPSet;
                                // Slot 0 is the only slot, because the constructor allocates the
                                // array with length 1.
                                m_PSets[0].OriginalPSet = m_OriginalPSetMRMSettings;
                                m_PSets[0].CurrentPSet = m_CurrentPSetMRMSettings;
                            }
                        }
                    }

                    // Loading a new pair of sets refreshes the buttons, change icons and
                    // validation in the same order as Default and Reset.
                    if (m_CurrentPSetMRMSettings != null && m_OriginalPSetMRMSettings != null)
                    {
                        PopulateUIControl(m_CurrentPSetMRMSettings);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                    }

                    m_EventRaised = false;
                }
            }
        }


        /// <summary>
        /// Event handler to notify users when the current Parameter Set has been modified
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;


        /// <summary>
        /// Resets the current Parameter Set to the original Parameter Set
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetMRMSettings);
                CheckForChangesAndSetIcon();
                // Error icons are cleared before validating, so errors left over from the
                // discarded values do not stay visible.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Whether to show the error provider icons when they appear on the UI
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion

        #region Private Member Functions

        /// <summary>
        /// Associates the corresponding controls with the Parameter Set
        /// </summary>
        private void AssociateControlsWithParameters()
        {

            // Both buttons of a pair carry the same key in Tag, since together they edit one
            // boolean.
            m_radioBtnGroupTransitionsByCompoundName1.Tag = PSetMRMSettings.KeyGroupTransitionsByCompoundName;
            m_radioBtnGroupTransitionsByCompoundName2.Tag = PSetMRMSettings.KeyGroupTransitionsByCompoundName;
            m_radioBtnUsePeakAreaForAbundantPeak1.Tag = PSetMRMSettings.KeyUsePeakAreaForAbundantPeak;
            m_radioBtnUsePeakAreaForAbundantPeak2.Tag = PSetMRMSettings.KeyUsePeakAreaForAbundantPeak;

            // There is one key per setting but one control per button, so these two lists are not
            // index-parallel. A button is linked to its key only through its Tag.
            m_ListOfKeys.Add(PSetMRMSettings.KeyGroupTransitionsByCompoundName);
            m_ListOfKeys.Add(PSetMRMSettings.KeyUsePeakAreaForAbundantPeak);

            m_ListOfControls.Add(m_radioBtnGroupTransitionsByCompoundName1);
            m_ListOfControls.Add(m_radioBtnGroupTransitionsByCompoundName2);
            m_ListOfControls.Add(m_radioBtnUsePeakAreaForAbundantPeak1);
            m_ListOfControls.Add(m_radioBtnUsePeakAreaForAbundantPeak2);
        }

        /// <summary>
        /// Enable event handlers when the user changes values in the control
        /// </summary>
        private void EnableEventHandlers()
        {
            // Click is used instead of CheckedChanged because setting Checked in PopulateUIControl
            // does not raise Click. Loading values into the buttons therefore never writes back
            // into the current settings.
            m_radioBtnGroupTransitionsByCompoundName1.Click += new System.EventHandler(m_radioBtnGroupTransitionsByCompoundName1_Click);
            m_radioBtnGroupTransitionsByCompoundName2.Click += new System.EventHandler(m_radioBtnGroupTransitionsByCompoundName2_Click);
            m_radioBtnUsePeakAreaForAbundantPeak1.Click += new System.EventHandler(m_radioBtnUsePeakAreaForAbundantPeak1_Click);
            m_radioBtnUsePeakAreaForAbundantPeak2.Click += new System.EventHandler(m_radioBtnUsePeakAreaForAbundantPeak2_Click);

            m_grpBoxCpdResults.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
            m_grpBoxCpdSettings.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);

            m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Disable Event Handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing a newly created delegate works because delegate equality compares the
            // target and the method, not the delegate instance.
            m_radioBtnGroupTransitionsByCompoundName1.Click -= new System.EventHandler(m_radioBtnGroupTransitionsByCompoundName1_Click);
            m_radioBtnGroupTransitionsByCompoundName2.Click -= new System.EventHandler(m_radioBtnGroupTransitionsByCompoundName2_Click);
            m_radioBtnUsePeakAreaForAbundantPeak1.Click -= new System.EventHandler(m_radioBtnUsePeakAreaForAbundantPeak1_Click);
            m_radioBtnUsePeakAreaForAbundantPeak2.Click -= new System.EventHandler(m_radioBtnUsePeakAreaForAbundantPeak2_Click);

            m_grpBoxCpdResults.MouseDown -= new MouseEventHandler(this.OnMouseDownOnGroupBox);
            m_grpBoxCpdSettings.MouseDown -= new MouseEventHandler(this.OnMouseDownOnGroupBox);

            m_Timer.Tick -= new EventHandler(OnTimerTick);
        }


        /// <summary>
        /// Populates the UI controls with the parameter values in the Parameter Set object
        /// </summary>
        /// <param name="paramSetMRMSettings">The parameter object</param>
        private void PopulateUIControl(PSetMRMSettings paramSetMRMSettings)
        {
            if (paramSetMRMSettings != null)
            {
                // The two pairs map opposite ways. For grouping, true checks button 2, but for
                // peak area below, true checks button 1. The click handlers and
                // CheckForChangesAndSetIcon rely on the same mapping, so any change here has to be
                // made in all three places.
                if (m_CurrentPSetMRMSettings.GroupTransitionsByCompoundName == true)
                {
                    m_radioBtnGroupTransitionsByCompoundName1.Checked = false;
                    m_radioBtnGroupTransitionsByCompoundName2.Checked = true;
                }
                else
                {
                    m_radioBtnGroupTransitionsByCompoundName1.Checked = true;
                    m_radioBtnGroupTransitionsByCompoundName2.Checked = false;
                }

                if (m_CurrentPSetMRMSettings.UsePeakAreaForAbundantPeak == true)
                {
                    m_radioBtnUsePeakAreaForAbundantPeak1.Checked = true;
                    m_radioBtnUsePeakAreaForAbundantPeak2.Checked = false;
                }
                else
                {
                    m_radioBtnUsePeakAreaForAbundantPeak1.Checked = false;
                    m_radioBtnUsePeakAreaForAbundantPeak2.Checked = true;
                }
            }
        }


        /// <summary>
        /// Check to ensure that the current Parameter Set is valid
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // A valid set hands the key and control lists to the helper together, which refreshes
            // the error and warning providers for all four buttons at once.
            if (m_CurrentPSetMRMSettings.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls,
                    m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // All four buttons go through this, including the unchecked one in each pair.
                // m_ErrorInfo is passed by reference, and ErrorMessage returns whatever these
                // calls leave in it.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetMRMSettings, m_radioBtnGroupTransitionsByCompoundName1, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetMRMSettings, m_radioBtnGroupTransitionsByCompoundName2, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetMRMSettings, m_radioBtnUsePeakAreaForAbundantPeak1, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetMRMSettings, m_radioBtnUsePeakAreaForAbundantPeak2, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }


        /// <summary>
        /// Resets the error and warning icons to their default state
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }


        /// <summary>
        /// Checks to see if there are parameter values changed in the current Parameter Set from its
        /// corresponding values in the original parameter set.  If a parameter value has been changed,
        /// it will add the change icon next to the corresponding UI control.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string tip = string.Empty;

            // The tip is the text of the button that stood for the original value. For example, if
            // the original is true and the current value is false, the tip is the text of button
            // 2, the "group" button.
            if (m_CurrentPSetMRMSettings.GroupTransitionsByCompoundName != m_OriginalPSetMRMSettings.GroupTransitionsByCompoundName)
            {
                if (m_OriginalPSetMRMSettings.GroupTransitionsByCompoundName == true)
                {
                    tip = m_radioBtnGroupTransitionsByCompoundName2.Text;
                }
                else
                {
                    tip = m_radioBtnGroupTransitionsByCompoundName1.Text;
                }

                // Element 0 is the button that stands for true in this pair (button 2). The
                // peak-area array below starts with button 1 for the same reason.
                RadioButton[] controls = new RadioButton[2];
                controls[0] = m_radioBtnGroupTransitionsByCompoundName2;
                controls[1] = m_radioBtnGroupTransitionsByCompoundName1;

                UIControlUtilities.SetChangeIconForCheckedRadioBtns(controls, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tip, m_ToolTip);
            }
            else
            {
                ClearIcons(m_radioBtnGroupTransitionsByCompoundName2);
                ClearIcons(m_radioBtnGroupTransitionsByCompoundName1);
            }

            if (m_CurrentPSetMRMSettings.UsePeakAreaForAbundantPeak != m_OriginalPSetMRMSettings.UsePeakAreaForAbundantPeak)
            {
                // Here true belongs to button 1, so an original of true gives the text of button 1
                // as the tip.
                if (m_OriginalPSetMRMSettings.UsePeakAreaForAbundantPeak == true)
                {
                    tip = m_radioBtnUsePeakAreaForAbundantPeak1.Text;
                }
                else
                {
                    tip = m_radioBtnUsePeakAreaForAbundantPeak2.Text;
                }

                RadioButton[] controls = new RadioButton[2];
                controls[0] = m_radioBtnUsePeakAreaForAbundantPeak1;
                controls[1] = m_radioBtnUsePeakAreaForAbundantPeak2;

                UIControlUtilities.SetChangeIconForCheckedRadioBtns(controls, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tip, m_ToolTip);
            }
            else
            {
                ClearIcons(m_radioBtnUsePeakAreaForAbundantPeak1);
                ClearIcons(m_radioBtnUsePeakAreaForAbundantPeak2);
            }

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the event when the user click on the "Don't Group Transition by Compound Name " radio buttons control
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        private void m_radioBtnGroupTransitionsByCompoundName1_Click(object sender, EventArgs e)
        {
            if (m_CurrentPSetMRMSettings != null)
            {
                // Each handler writes the setting first, then refreshes the change icons, then
                // validates, so both steps see the new value. Nothing happens if no parameter set
                // has been assigned yet.
                m_CurrentPSetMRMSettings.GroupTransitionsByCompoundName = false;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Handles the event when the user clicks on the "Group Transitions by Compound Name" radio buttons control
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        private void m_radioBtnGroupTransitionsByCompoundName2_Click(object sender, EventArgs e)
        {
            if (m_CurrentPSetMRMSettings != null)
            {
                m_CurrentPSetMRMSettings.GroupTransitionsByCompoundName = true;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Handles the event when the user click on the "Use Peak Area for the Most Abundant Transition" radio buttons control
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        private void m_radioBtnUsePeakAreaForAbundantPeak1_Click(object sender, EventArgs e)
        {
            if (m_CurrentPSetMRMSettings != null)
            {
                m_CurrentPSetMRMSettings.UsePeakAreaForAbundantPeak = true;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Handles the event when the user clicks on the "Use Peak Height for the Most Abundant Transition" radio buttons control
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        private void m_radioBtnUsePeakAreaForAbundantPeak2_Click(object sender, EventArgs e)
        {
            if (m_CurrentPSetMRMSettings != null)
            {
                m_CurrentPSetMRMSettings.UsePeakAreaForAbundantPeak = false;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// On Timer Tick
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The Event args</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }


        /// <summary>
        /// Remove change icons, error icons, etc, from the UI
        /// </summary>
        /// <param name="control">The UI control to clear icons for</param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }


        /// <summary>
        /// Handles the event when the groupboxes on the UI are clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
        	// A press inside either group box is raised as this control's own MouseDown. The
        	// coordinates in e stay relative to the group box, not to this control.
        	base.OnMouseDown(e);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base class handles the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindCompoundsByMRMControl));
            this.m_grpBoxCpdResults = new System.Windows.Forms.GroupBox();
            this.m_label_peak = new System.Windows.Forms.Label();
            this.m_radioBtnUsePeakAreaForAbundantPeak1 = new System.Windows.Forms.RadioButton();
            this.m_radioBtnUsePeakAreaForAbundantPeak2 = new System.Windows.Forms.RadioButton();
            this.m_grpBoxCpdSettings = new System.Windows.Forms.GroupBox();
            this.m_labelSeparateCpd = new System.Windows.Forms.Label();
            this.m_radioBtnGroupTransitionsByCompoundName1 = new System.Windows.Forms.RadioButton();
            this.m_radioBtnGroupTransitionsByCompoundName2 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxCpdResults.SuspendLayout();
            this.m_grpBoxCpdSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxCpdResults
            // 
            this.m_grpBoxCpdResults.Controls.Add(this.m_label_peak);
            this.m_grpBoxCpdResults.Controls.Add(this.m_radioBtnUsePeakAreaForAbundantPeak1);
            this.m_grpBoxCpdResults.Controls.Add(this.m_radioBtnUsePeakAreaForAbundantPeak2);
            resources.ApplyResources(this.m_grpBoxCpdResults, "m_grpBoxCpdResults");
            this.m_grpBoxCpdResults.Name = "m_grpBoxCpdResults";
            this.m_grpBoxCpdResults.TabStop = false;
            // 
            // m_label_peak
            // 
            resources.ApplyResources(this.m_label_peak, "m_label_peak");
            this.m_label_peak.Name = "m_label_peak";
            // 
            // m_radioBtnUsePeakAreaForAbundantPeak1
            // 
            resources.ApplyResources(this.m_radioBtnUsePeakAreaForAbundantPeak1, "m_radioBtnUsePeakAreaForAbundantPeak1");
            this.m_radioBtnUsePeakAreaForAbundantPeak1.Name = "m_radioBtnUsePeakAreaForAbundantPeak1";
            this.m_radioBtnUsePeakAreaForAbundantPeak1.TabStop = true;
            this.m_radioBtnUsePeakAreaForAbundantPeak1.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnUsePeakAreaForAbundantPeak2
            // 
            resources.ApplyResources(this.m_radioBtnUsePeakAreaForAbundantPeak2, "m_radioBtnUsePeakAreaForAbundantPeak2");
            this.m_radioBtnUsePeakAreaForAbundantPeak2.Name = "m_radioBtnUsePeakAreaForAbundantPeak2";
            this.m_radioBtnUsePeakAreaForAbundantPeak2.TabStop = true;
            this.m_radioBtnUsePeakAreaForAbundantPeak2.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxCpdSettings
            // 
            this.m_grpBoxCpdSettings.Controls.Add(this.m_labelSeparateCpd);
            this.m_grpBoxCpdSettings.Controls.Add(this.m_radioBtnGroupTransitionsByCompoundName1);
            this.m_grpBoxCpdSettings.Controls.Add(this.m_radioBtnGroupTransitionsByCompoundName2);
            this.m_grpBoxCpdSettings.Controls.Add(this.m_grpBoxCpdResults);
            resources.ApplyResources(this.m_grpBoxCpdSettings, "m_grpBoxCpdSettings");
            this.m_grpBoxCpdSettings.Name = "m_grpBoxCpdSettings";
            this.m_grpBoxCpdSettings.TabStop = false;
            // 
            // m_labelSeparateCpd
            // 
            resources.ApplyResources(this.m_labelSeparateCpd, "m_labelSeparateCpd");
            this.m_labelSeparateCpd.Name = "m_labelSeparateCpd";
            // 
            // m_radioBtnGroupTransitionsByCompoundName1
            // 
            resources.ApplyResources(this.m_radioBtnGroupTransitionsByCompoundName1, "m_radioBtnGroupTransitionsByCompoundName1");
            this.m_radioBtnGroupTransitionsByCompoundName1.Name = "m_radioBtnGroupTransitionsByCompoundName1";
            this.m_radioBtnGroupTransitionsByCompoundName1.TabStop = true;
            this.m_radioBtnGroupTransitionsByCompoundName1.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnGroupTransitionsByCompoundName2
            // 
            resources.ApplyResources(this.m_radioBtnGroupTransitionsByCompoundName2, "m_radioBtnGroupTransitionsByCompoundName2");
            this.m_radioBtnGroupTransitionsByCompoundName2.Name = "m_radioBtnGroupTransitionsByCompoundName2";
            this.m_radioBtnGroupTransitionsByCompoundName2.TabStop = true;
            this.m_radioBtnGroupTransitionsByCompoundName2.UseVisualStyleBackColor = true;
            // 
            // FindCompoundsByMRMControl
            // 
            this.Controls.Add(this.m_grpBoxCpdSettings);
            this.Name = "FindCompoundsByMRMControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxCpdSettings, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxCpdResults.ResumeLayout(false);
            this.m_grpBoxCpdResults.PerformLayout();
            this.m_grpBoxCpdSettings.ResumeLayout(false);
            this.m_grpBoxCpdSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }


}
