namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Agilent.MassSpectrometry.DataAnalysis.Utility;
    using System.Resources;
    using Agilent.MassSpectrometry.DataAnalysis.Properties;


    /// <summary>
    /// <b>TargetedMSMSUIControl</b> is the user interface control for the PSetFindCompoundsTargetedMsMsTool parameter set that is used in the Find Targeted Compounds
    /// and TargetedMSMS Report Generator methods.
    /// </summary>
    /// <seealso cref="UnknownAnalysisResultsControl"/> 
    /// <seealso cref="PSetFindCpdsTargetedMsMs"/> 
    public class TargetedMSMSUIControl : BaseUIParamControl, IParamControl
    {
        #region Constructor

        /// <overloads>
        /// Initializes a new instance of the <see cref="TargetedMSMSUIControl"/> class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the TargetedMSMSUIControl class.
        /// </summary>
        public TargetedMSMSUIControl()
        {
            InitializeComponent();
            // Keys go into the Tags before any handler is attached, since OnCheckBoxClick finds
            // its parameter through the Tag.
            AssociateControlsWithParamters();
            EnableEventHandlers();

            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            // A single slot, filled from the first matching entry given to ParameterSets.
            m_PSets = new PSetReferences[1];
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Perform validation for all the controls location in the group box.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        } // END: ForceValidation() method


        /// <summary>
        /// Determines whether the original and current parameter sets associated with the control are equal.
        /// </summary>
        /// <returns>true if the original and current parameter sets are equal and false if they are not.</returns>
        public bool AreParameterSetsEqual()
        {
            return AreAllParameterSetsEqual();
        } // END: AreParameterSetsEqual() method


        /// <summary>
        /// Sets the current parameter set to the default parameter set and updates the state of the control.
        /// </summary>
        /// <overloads>
        /// Resets the parameter set and user interface.
        /// </overloads>
        public void Default()
        {
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet();
                // Clearing m_EventRaised lets the next keypress in a clean field raise
                // PartialDataChangeEvent again.
                m_EventRaised = false;
            }
        } // END: Default() method


        /// <summary>
        /// Gets the error message for the user interface control. Applicable only during the validation of the control.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        } // END: ErrorMessage property


        /// <summary>
        /// Determines whether the current parameter set associated with the control is valid.
        /// </summary>
        /// <returns>true if the parameter set is valid false if it is not.</returns>
        public bool IsCurrentSetValid()
        {
            return AreCurrentSetsValid();
        } // END: IsCurrentSetValid() method


        /// <summary>
        /// Resets the current parameter set to the original parameter set and updates the state of the control.
        /// </summary>
        public void Reset()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet();
                m_EventRaised = false;
            }
        } // END: Reset() method

        
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the parameter set associated with the control.
        /// </summary>
        /// <value>The control's parameters sets.</value>
        /// <seealso cref="PSetReferences"/> 
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                if (value != null)
                {
                    PSetFindCpdsTargetedMsMs  originalCompoundIdentPset = null;
                    PSetFindCpdsTargetedMsMs  currentCompoundIdentPset = null;

                    // Only the first entry whose original and current sets are both
                    // PSetFindCpdsTargetedMsMs is used; the return stops the scan. If no entry
                    // matches, or the array is null, the held sets and the display stay unchanged.
                    foreach (PSetReferences  pSetRef in value)
                    {
                        originalCompoundIdentPset = pSetRef.OriginalPSet as PSetFindCpdsTargetedMsMs;
                        if (originalCompoundIdentPset != null)
                        {
                            currentCompoundIdentPset = pSetRef.CurrentPSet as PSetFindCpdsTargetedMsMs;
                            if (currentCompoundIdentPset != null)
                            {
                                m_OriginalParamSet = originalCompoundIdentPset;
                                m_CurrentParamSet = currentCompoundIdentPset;

                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // The check box and peak-width label take their text from the
                                // parameter display names, so labels can only be set once a set is
                                // known.
                                DisplayLabels();
                                // Detaching before the refill and reattaching afterwards keeps a
                                // single subscription per event. EnableEventHandlers already ran
                                // in the constructor, so calling it here without the matching
                                // DisableEventHandlers would attach every handler a second time,
                                // and each edit would then be processed twice.
                                DisableEventHandlers();

                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();

                                EnableEventHandlers();
                                return;
                            }
                        }
                    }
                }
            }
        } // END: ParameterSets
        
         
        /// <summary>
        /// Gets or sets a bool variable to turn ON/OFF display of Error Provider / Changed Provider icons.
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
        #endregion

        #region Events

        /// <summary>
        /// This event is raised whenever some data (but not necessarily all the data)
        /// are entered/changed on this control.
        /// This event can be used by other controls to get notified that some data are changed.
        /// </summary>
        /// <seealso cref="ParamControlPartialDataEventHandler"/>
        /// <seealso cref="ParamControlPartialDataEvent"/>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
 
        #endregion

        #region Private Methods

        void AssociateControlsWithParamters()
        {
            // Each input carries its parameter key in Tag. OnCheckBoxClick looks the parameter up
            // by this key and compares it with KeyLimitCompounds.
            m_TextMaxChrom.Tag = PSetFindCpdsTargetedMsMs.KeyMaximumChromPeakWidth;
            m_ChkBoxLimitCompounds.Tag = PSetFindCpdsTargetedMsMs.KeyLimitCompounds;
            m_TextMaxCompounds.Tag = PSetFindCpdsTargetedMsMs.KeyMaxCompounds;
        }

        /// <summary>
        /// Attach the event handlers to the corresponding events.
        /// </summary>
        void EnableEventHandlers()
        {
            // This eventhandler validates the data in the TextControl.
            // It should be attached BEFORE attaching the ThrowPartialDataChangeEvent because we want
            // that exception (if any) should be thrown/handled before raising the event
            m_TextMaxChrom.Validating += new CancelEventHandler(OnDoubleValueValidating);

            // This eventhandler throws PartialdatachangedEvent on key press
            m_TextMaxChrom.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // Click is used rather than CheckedChanged because setting Checked in
            // PopulateUIControl raises no Click, so refilling the panel does not write back into
            // the set.
            m_ChkBoxLimitCompounds.Click += new EventHandler(OnCheckBoxClick);

            m_TextMaxCompounds.Validating += new CancelEventHandler(OnDoubleValueValidating);
            m_TextMaxCompounds.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // This eventhandler raises the MouseDown event of this control on mouse down
            m_GrpBoxCmpdIdentification.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }
        /// <summary>
        /// This must remove exactly what EnableEventHandlers adds. -= with a new delegate removes
        /// the matching one because delegates compare by target and method, and removing a handler
        /// that is not attached does nothing.
        /// </summary>
        void DisableEventHandlers()
        {
            m_TextMaxChrom.Validating -= new CancelEventHandler(OnDoubleValueValidating);
            m_TextMaxChrom.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_ChkBoxLimitCompounds.Click -= new EventHandler(OnCheckBoxClick);
            m_TextMaxCompounds.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextMaxCompounds.Validating -= new CancelEventHandler(OnDoubleValueValidating);
            m_GrpBoxCmpdIdentification.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// Handles the Validating event for the controls whose value are double.  
        /// Validates the contents of the control and if the parameter value is valid,
        /// it is assigned to parameter set and the control's icons are reset. If the parameter value is
        /// invalid, the display dispenses the error icon, and the current parameter value is set to the
        /// default parameter value (for the current user) in the parameter set, and the control retains 
        /// focus.
        /// </summary>
        /// <param name="sender">contains a reference to the object that raised the event.</param>
        /// <param name="e">Contains information about the event in System.ComponentModel.CancelEventArgs.</param>
        void OnDoubleValueValidating(object sender, CancelEventArgs e)
        {

            // The parameter set is updated only when AssignValueToParameter returns true; the
            // change icons and whole-set validation are then run again.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, 
                m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                //Call to check if the parameter value has changed from default value
                //and set the appropriate icon (Changed/Unchanged) with control.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        } // End of OnDoubleValueValidating method

        /// <summary>
        /// Handles the Click event for the CheckBox control.
        /// Assigns the CheckBox control's value to Limit Compounds parameter.
        /// Then calls to check if the current paramater value has changed and sets the 
        /// appropriate icons for the control.
        /// </summary>
        /// <param name="sender">CheckBox containing Limit Compounds's value.</param>
        /// <param name="e">EventArgs.</param>
        void OnCheckBoxClick(object sender, EventArgs e)
        {
            // Only m_ChkBoxLimitCompounds subscribes to this handler, so sender is that box and
            // its Tag is KeyLimitCompounds.
            CheckBox checkBox = sender as CheckBox;
            string paramName = checkBox.Tag.ToString();
            ((m_CurrentParamSet[paramName]) as BoolParameter).Value = checkBox.Checked;

            //Enable or disable the relevant textboxes 
            //based on the value of limit compounds to search.
            if (paramName.Equals(PSetFindCpdsTargetedMsMs.KeyLimitCompounds))
            {
                // The enabled state is read back from LimitCompounds after the write, so the field
                // follows the set rather than the box.
                m_TextMaxCompounds.Enabled = m_CurrentParamSet.LimitCompounds;
                // While no limit is set, the count field is disabled and any icons left on it are
                // cleared.
                if (!m_CurrentParamSet.LimitCompounds)
                {
                    //Clears unused icons for the textbox.
                    ClearIcons(m_TextMaxCompounds);
                }
            }
            // Change icons are set first, so validation runs last and its icons are applied after
            // them.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Handles the KeyPress event for the Textbox controls.
        /// Searches for the error and warning provider icons. If present, it clears them 
        /// and raises PartialDataChangedEvent. Else, it raises the 
        /// PartialDataChanged event.
        /// </summary>
        /// <param name="sender">Textbox</param>
        /// <param name="e">KeyPressEventArgs</param>
        void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // A field showing an error or warning has its icons cleared and fires the event on
            // such a keypress. A clean field fires only on the first keypress after m_EventRaised
            // was last cleared. For example, typing "12" into a clean field fires once, on "1";
            // after Default or Reset, the next key fires again.
            Control control = sender as Control;
            
            // If error or warning icons appear on given control, clear them, and fire event.
            if (m_ErrorProvider.GetError(control) != "" || m_WarningProvider.GetError(control) != "")
            {
                UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                // This branch does not set m_EventRaised, so a later keypress in a clean field can
                // still fire once more.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty }); 
            }
            else if (m_EventRaised == false)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// Display textual content of children controls.
        /// </summary>
        void DisplayLabels()
        {
            m_ChkBoxLimitCompounds.Text = m_CurrentParamSet[PSetFindCpdsTargetedMsMs.KeyLimitCompounds].DisplayName;
            label1.Text = m_CurrentParamSet[PSetFindCpdsTargetedMsMs.KeyMaximumChromPeakWidth].DisplayName;

            // The group box and unit labels come from resources rather than from the set.
            m_GrpBoxCmpdIdentification.Text = Properties.Resources.TargetedMSMSUIControl_CpdId;
            label2.Text = Properties.Resources.TargetedMSMSUIControl_Min;
            lblMaxCompounds.Text = Properties.Resources.TargetedMSMSUIControl_Cpds; ;
        }

        /// <summary>
        /// Populates the control from the specified PSet associated with this control
        /// </summary>
        /// <seealso cref="IParameterSet"/>
        void PopulateUIControl(PSetFindCpdsTargetedMsMs paramSet)
        {
            // A null set leaves the fields as they are.
            if (paramSet != null)
            {
                m_TextMaxChrom.Text = ((paramSet[PSetFindCpdsTargetedMsMs.KeyMaximumChromPeakWidth] as DoubleParameter)).ValueString;
                // The count text is filled even when the field is then disabled, so its value
                // stays visible.
                m_TextMaxCompounds.Text = ((paramSet[PSetFindCpdsTargetedMsMs.KeyMaxCompounds] as LongParameter)).ValueString;
                m_ChkBoxLimitCompounds.Checked = paramSet.LimitCompounds;
                // The count field is enabled exactly when LimitCompounds is true; OnCheckBoxClick
                // keeps the same rule.
                m_TextMaxCompounds.Enabled = paramSet.LimitCompounds;
                if (!paramSet.LimitCompounds)
                {
                    //Clears unused icons for the Maximumm number of compounds textbox.
                    ClearIcons(m_TextMaxCompounds);
                }
            }
        }  // End of PopulateUIControl method

        void ValidateCurrentParameterSet()
        {
            // A valid set clears error icons on all three inputs. Otherwise both text boxes go
            // through ProcessInvalidParameter, and ErrorMessage reports whatever these calls leave
            // in m_ErrorInfo.
            if (m_CurrentParamSet.Validate())
            {
                ResetErrorState(m_ErrorProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextMaxChrom,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextMaxCompounds,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            }
        }  // End of ValidateCurrentParameterSet method

        void ResetErrorState(CoreUIErrorProvider eProvider)
        {
            Control[] controls = new Control[] { m_TextMaxChrom, m_ChkBoxLimitCompounds, m_TextMaxCompounds };

            UIControlUtilities.ResetErrorState(controls, eProvider); 
        }

        /// <summary>
        /// Called to check for the state of the current parameter set. The default state of the current parameter
        /// set is compared with user defined values and control's Error/Warning/Change provider icons are set accordingly.
        /// </summary>
        void CheckForChangesAndSetIcon()
        {
            // The whole current set is compared with the original. When they match, all three
            // providers are cleared on all three inputs instead of checking each field.
            if (!(m_CurrentParamSet.Equals(m_OriginalParamSet)))
            {
                //Gets the string representation of the double value of the original paramter value.
                string doubleParam = (m_OriginalParamSet[PSetFindCpdsTargetedMsMs.KeyMaximumChromPeakWidth] as DoubleParameter).ExtendedValueString;

                // Each call receives the original value's ExtendedValueString along with the
                // control it marks.
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_TextMaxChrom, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, doubleParam, m_ToolTip);

                //Checks for changes in the parameter value and sets the appropriate icon
                //if the control is enabled.
                if (m_TextMaxCompounds.Enabled)
                {
                    // The count field is compared only while enabled, so with no limit set it
                    // keeps the cleared state left by OnCheckBoxClick or PopulateUIControl.
                    string originalMaxValueParam = m_OriginalParamSet[PSetFindCpdsTargetedMsMs.KeyMaxCompounds].ExtendedValueString;
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_TextMaxCompounds, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalMaxValueParam, m_ToolTip);
                }

                //Sets the Error/Warning/Change icon to reflect any change of parameter value
                //since the original value.
                string tooltipInfo;
                // The check box has no value string, so its original state is passed as the
                // Checked or Unchecked resource text.
                if (m_OriginalParamSet.LimitCompounds)
                {
                    tooltipInfo = Properties.Resources.Checked;
                }
                else
                {
                    tooltipInfo = Properties.Resources.Unchecked;
                }

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_ChkBoxLimitCompounds, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tooltipInfo, m_ToolTip);
            }
            else
            {
                ResetErrorState(m_ErrorProvider);
                ResetErrorState(m_WarningProvider);
                ResetErrorState(m_ChangeProvider);
            }
        }

        void m_Timer_Tick(object sender, System.EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        ///  Clears all icons from a control.
        /// </summary>
        /// <param name="control"> Control</param>
        void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }
        /// <summary>
        /// Handles MouseDown event for GroupBox and raises the MouseDown event
        /// of this control.
        /// </summary>
        /// <param name="sender">contains a reference to the object that raised the event.</param>
        /// <param name="e">Contains information about the event in System.EventArgs.</param>
        void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Re-raising on this control lets a container listening to this panel's MouseDown see
            // clicks on the group box.
            OnMouseDown(e);
        } // End of OnMouseDownOnGroupBox method
        #endregion

        #region Protected Methods

        protected override void
        Dispose(bool disposing)
        {
            // InitializeComponent here never assigns components, so it stays null and this check
            // skips the call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Design

        //Designer will preserve the method signature of InitializeComponent()
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetedMSMSUIControl));
            this.m_GrpBoxCmpdIdentification = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_TextMaxChrom = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_TextMaxCompounds = new System.Windows.Forms.TextBox();
            this.lblMaxCompounds = new System.Windows.Forms.Label();
            this.m_ChkBoxLimitCompounds = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxCmpdIdentification.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpBoxCmpdIdentification
            // 
            this.m_GrpBoxCmpdIdentification.Controls.Add(this.label2);
            this.m_GrpBoxCmpdIdentification.Controls.Add(this.m_TextMaxChrom);
            this.m_GrpBoxCmpdIdentification.Controls.Add(this.label1);
            this.m_GrpBoxCmpdIdentification.Controls.Add(this.m_TextMaxCompounds);
            this.m_GrpBoxCmpdIdentification.Controls.Add(this.lblMaxCompounds);
            this.m_GrpBoxCmpdIdentification.Controls.Add(this.m_ChkBoxLimitCompounds);
            resources.ApplyResources(this.m_GrpBoxCmpdIdentification, "m_GrpBoxCmpdIdentification");
            this.m_GrpBoxCmpdIdentification.Name = "m_GrpBoxCmpdIdentification";
            this.m_GrpBoxCmpdIdentification.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_TextMaxChrom
            // 
            resources.ApplyResources(this.m_TextMaxChrom, "m_TextMaxChrom");
            this.m_TextMaxChrom.Name = "m_TextMaxChrom";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_TextMaxCompounds
            // 
            resources.ApplyResources(this.m_TextMaxCompounds, "m_TextMaxCompounds");
            this.m_TextMaxCompounds.Name = "m_TextMaxCompounds";
            // 
            // lblMaxCompounds
            // 
            resources.ApplyResources(this.lblMaxCompounds, "lblMaxCompounds");
            this.lblMaxCompounds.Name = "lblMaxCompounds";
            // 
            // m_ChkBoxLimitCompounds
            // 
            resources.ApplyResources(this.m_ChkBoxLimitCompounds, "m_ChkBoxLimitCompounds");
            this.m_ChkBoxLimitCompounds.Name = "m_ChkBoxLimitCompounds";
            this.m_ChkBoxLimitCompounds.UseVisualStyleBackColor = true;
            // 
            // TargetedMSMSUIControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GrpBoxCmpdIdentification);
            resources.ApplyResources(this, "$this");
            this.Name = "TargetedMSMSUIControl";
            this.Controls.SetChildIndex(this.m_GrpBoxCmpdIdentification, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxCmpdIdentification.ResumeLayout(false);
            this.m_GrpBoxCmpdIdentification.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Data members
        /// <summary>
        /// Trace switch for TargetedMSMSUIControl
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("TargetedMSMSUIControl ", "TargetedMSMSUIControl debugging");

        IContainer components;

        bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Both stay null until ParameterSets receives a matching entry, yet the handlers and
        /// CheckForChangesAndSetIcon dereference them.
        /// </summary>
        PSetFindCpdsTargetedMsMs m_CurrentParamSet;          // Current parameter set of the control
        PSetFindCpdsTargetedMsMs m_OriginalParamSet;         // Original Parameter set of the control
 
        /// <summary>
        /// Set after the first PartialDataChangeEvent from a clean field; cleared by Default and
        /// Reset.
        /// </summary>
        private bool m_EventRaised = false;             // Indicates whether any event has been raised.
        private GroupBox m_GrpBoxCmpdIdentification;
        private TextBox m_TextMaxCompounds;
        private Label lblMaxCompounds;
        private CheckBox m_ChkBoxLimitCompounds;
        private Label label1;
        private Label label2;
        private TextBox m_TextMaxChrom;
        #endregion
     }

}
