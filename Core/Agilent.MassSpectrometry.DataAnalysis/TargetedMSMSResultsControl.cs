namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Agilent.MassSpectrometry.DataAnalysis.Utility;
    using System.Resources;

    /// <summary>
    /// <b>TargetedMSMSResultsControl</b> is the user interface control for the PSetResultsOption and 
    /// PSetFindCompoundsTargetedMsMsTool parameter sets that are used in the Find Targeted Compounds
    /// and TargetedMSMS Report Generator methods.
    /// </summary>
    /// <seealso cref="UnknownAnalysisResultsControl"/> 
    /// <seealso cref="PSetFindCpdsTargetedMsMs"/> 
    /// <seealso cref="PSetResultsOption"/> 
    /// <seealso cref="BaseUIParamControl"/>
    /// <seealso cref="IParamControl"/>
    /// <seealso cref="ParamControlPartialDataEvent"/>
    /// <seealso cref="ParamControlPartialDataEventHandler"/>
    ///  <seealso cref="FindCompoundsControl"/>
    ///  <seealso cref="TargetedMSMSExtractResultsControl"/> 
    public class TargetedMSMSResultsControl : BaseUIParamControl, IParamControl
    {
        #region Constructor

        /// <overloads>
        /// Initializes a new instance of the <see cref="TargetedMSMSResultsControl"/> class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the TargetedMSMSResultsControl class.
        /// </summary>
        public TargetedMSMSResultsControl()
        {
            InitializeComponent();
            AssociateControlsWithParamters();

            // Besides being registered here, each child also receives ForceValidation, Default,
            // Reset, the equality and validity checks and the ParameterSets array explicitly from
            // this class.
            AddChildUIParamControl(findCompoundsControl1);
            AddChildUIParamControl(targetedMSMSExtractResultsControl1);

            EnableEventHandlers();

            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            // Slot 0 holds the results-option pair and slot 1 holds the find-compounds pair. The
            // ParameterSets setter writes to these fixed indices.
            m_PSets = new PSetReferences[2];
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Perform validation for all the controls location in the group box.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // This panel's own fields are validated before those of the two children.
            DoForcedValidation();
            ((IParamControl)findCompoundsControl1).ForceValidation();
            ((IParamControl)targetedMSMSExtractResultsControl1).ForceValidation();

        } // END: ForceValidation() method


        /// <summary>
        /// Determines whether the original and current parameter sets associated with the control are equal.
        /// </summary>
        /// <returns>true if the original and current parameter sets are equal and false if they are not.</returns>
        public bool AreParameterSetsEqual()
        {
            // All three checks must agree. && stops at the first false, so later children are not
            // asked once one check fails.
            if (AreAllParameterSetsEqual() &&
                ((IParamControl)findCompoundsControl1).AreParameterSetsEqual() &&
                ((IParamControl)targetedMSMSExtractResultsControl1).AreParameterSetsEqual())
            {
                return true;
            }
            return false;
        } // END: AreParameterSetsEqual() method


        /// <summary>
        /// Sets the current parameter set to the default parameter set and updates the state of the control.
        /// </summary>
        /// <overloads>
        /// Resets the parameter set and user interface.
        /// </overloads>
        public void Default()
        {
            // This panel's own refresh runs only when the base class reports the sets were set to
            // default, but both children are defaulted either way.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentResultsOption, m_CurrentFindCpdsTargetedMsMs);
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet(m_CurrentResultsOption, m_CurrentFindCpdsTargetedMsMs);
                m_EventRaised = false;
            }
            ((IParamControl)findCompoundsControl1).Default();
            ((IParamControl)targetedMSMSExtractResultsControl1).Default();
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
            if (AreCurrentSetsValid() &&
                ((IParamControl)findCompoundsControl1).IsCurrentSetValid() &&
                ((IParamControl)targetedMSMSExtractResultsControl1).IsCurrentSetValid())
            {
                return true;
            }

            return false;
        } // END: IsCurrentSetValid() method


        /// <summary>
        /// Resets the current parameter set to the original parameter set and updates the state of the control.
        /// </summary>
        public void Reset()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // As in Default, this panel's own refresh depends on ResetUIControl returning true,
            // while the children are always reset.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentResultsOption, m_CurrentFindCpdsTargetedMsMs);
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet(m_CurrentResultsOption, m_CurrentFindCpdsTargetedMsMs);
                m_EventRaised = false;
            }
            ((IParamControl)findCompoundsControl1).Reset();
            ((IParamControl)targetedMSMSExtractResultsControl1).Reset();
        } // END: Reset() method

        
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the two parameter sets associated with the control.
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
                // A null array is ignored: the held sets stay as they were and the children are
                // not updated.
                if (value != null)
                {
                    PSetResultsOption  originalResultsOption = null;
                    PSetResultsOption  currentResultsOption = null;
                    PSetFindCpdsTargetedMsMs  originalFindCpdsTargetedMsMs = null;
                    PSetFindCpdsTargetedMsMs  currentFindCpdsTargetedMsMs = null;

                    // Entries may come in any order and are matched by the type of OriginalPSet.
                    // An entry counts only when its CurrentPSet has the same type, and a later
                    // matching entry replaces an earlier one. Entries matching neither type are
                    // ignored here, but the whole array, not just the matched entries, is still
                    // handed to both child panels afterwards, and each child picks its own sets
                    // from it.
                    foreach (PSetReferences  pSetRef in value)
                    {
                        originalResultsOption = pSetRef.OriginalPSet as PSetResultsOption;
                        if (originalResultsOption != null)
                        {
                            currentResultsOption = pSetRef.CurrentPSet as PSetResultsOption;
                            if (currentResultsOption != null)
                            {
                                m_OriginalResultsOption = originalResultsOption;
                                m_CurrentResultsOption = currentResultsOption;

                                m_PSets[0].OriginalPSet = m_OriginalResultsOption;
                                m_PSets[0].CurrentPSet = m_CurrentResultsOption;
                            }
                        }
                        originalFindCpdsTargetedMsMs = pSetRef.OriginalPSet as PSetFindCpdsTargetedMsMs;
                        if (originalFindCpdsTargetedMsMs != null)
                        {
                            currentFindCpdsTargetedMsMs = pSetRef.CurrentPSet as PSetFindCpdsTargetedMsMs;
                            if (currentFindCpdsTargetedMsMs != null)
                            {
                                m_OriginalFindCpdsTargetedMsMs = originalFindCpdsTargetedMsMs;
                                m_CurrentFindCpdsTargetedMsMs = currentFindCpdsTargetedMsMs;

                                m_PSets[1].OriginalPSet = m_OriginalFindCpdsTargetedMsMs;
                                m_PSets[1].CurrentPSet = m_CurrentFindCpdsTargetedMsMs;
                            }
                        }
                    }

                    // This test reads the fields, not the locals, so a set kept from an earlier
                    // assignment still counts. The panel is refreshed only once both kinds have
                    // been supplied at some point.
                    if ((m_OriginalFindCpdsTargetedMsMs != null) &&
                        (m_OriginalResultsOption != null))
                    {
                        PopulateUIControl(m_CurrentResultsOption, m_CurrentFindCpdsTargetedMsMs);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet(m_CurrentResultsOption, m_CurrentFindCpdsTargetedMsMs);
                    }

                   ((IParamControl)findCompoundsControl1).ParameterSets = value; 
                   ((IParamControl)targetedMSMSExtractResultsControl1).ParameterSets = value; 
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
        }

        /// <summary>
        /// Attach the event handlers to the corresponding events.
        /// </summary>
        void EnableEventHandlers()
        {
            // This eventhandler raises the MouseDown event of this control on mouse down
            findCompoundsControl1.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
            targetedMSMSExtractResultsControl1.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
        }

        /// <summary>
        /// Populates the control from the specified PSets associated with this control
        /// </summary>
        /// <seealso cref="IParameterSet"/>
        void PopulateUIControl(PSetResultsOption resultsOption, PSetFindCpdsTargetedMsMs findCpdsTargetedMsMs)
        {
            PopulateUIControl(resultsOption);
            PopulateUIControl(findCpdsTargetedMsMs);
        }  // End of PopulateUIControl method


        /// <summary>
        /// Populates the control from the specified PSets associated with this control
        /// </summary>
        /// <seealso cref="IParameterSet"/>
        void PopulateUIControl(PSetResultsOption resultsOption)
        {
        }  // End of PopulateUIControl method

        /// <summary>
        /// Populates the control from the specified PSets associated with this control
        /// </summary>
        /// <seealso cref="IParameterSet"/>
        void PopulateUIControl(PSetFindCpdsTargetedMsMs findCpdsTargetedMsMs)
        {

        }  // End of PopulateUIControl method

        void ValidateCurrentParameterSet(PSetResultsOption resultsOption, PSetFindCpdsTargetedMsMs findCpdsTargetedMsMs)
        {
            // Both sets must be non-null here; callers pass the current sets.
            ValidateCurrentParameterSet(resultsOption);
            ValidateCurrentParameterSet(findCpdsTargetedMsMs); 
        }
        
        void ValidateCurrentParameterSet(PSetResultsOption resultsOption)
        {   
            resultsOption.Validate(); 
        }  // End of ValidateCurrentParameterSet method

        void ValidateCurrentParameterSet(PSetFindCpdsTargetedMsMs findCpdsTargetedMsMs)
        {   
            findCpdsTargetedMsMs.Validate(); 
        }  // End of ValidateCurrentParameterSet method

        void ResetErrorState(CoreUIErrorProvider eProvider)
        {

            // Only the two child panels are passed, since this control has no input fields of its
            // own.
            UIControlUtilities.ResetErrorState(new Control[]
                {  findCompoundsControl1 ,targetedMSMSExtractResultsControl1 }, eProvider); 
        }

        /// <summary>
        /// Called to check for the state of the current parameter set. The default state of the current parameter
        /// set is compared with user defined values and control's Error/Warning/Change provider icons are set accordingly.
        /// </summary>
        void CheckForChangesAndSetIcon()
        {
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
        /// Handles MouseDown event for the child controls and raises the MouseDown event
        /// of this control.
        /// </summary>
        /// <param name="sender">contains a reference to the object that raised the event.</param>
        /// <param name="e">Contains information about the event in System.EventArgs.</param>
        void OnMouseDownOnControl(object sender, MouseEventArgs e)
        {
            // Re-raising on this control lets a container that listens to this panel's MouseDown
            // see clicks on either child.
            OnMouseDown(e);
        } // End of OnMouseDownOnControl method

        #endregion

        #region Protected Methods

        protected override void
        Dispose(bool disposing)
        {
            // On the finalizer path disposing is false, so only the base class runs and no managed
            // components are touched.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetedMSMSResultsControl));
            this.findCompoundsControl1 = new Agilent.MassSpectrometry.DataAnalysis.FindCompoundsControl();
            this.targetedMSMSExtractResultsControl1 = new Agilent.MassSpectrometry.DataAnalysis.TargetedMSMSExtractResultsControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // findCompoundsControl1
            // 
            this.findCompoundsControl1.LabelText = "";
            resources.ApplyResources(this.findCompoundsControl1, "findCompoundsControl1");
            this.findCompoundsControl1.Name = "findCompoundsControl1";
            // 
            // targetedMSMSExtractResultsControl1
            // 
            resources.ApplyResources(this.targetedMSMSExtractResultsControl1, "targetedMSMSExtractResultsControl1");
            this.targetedMSMSExtractResultsControl1.Name = "targetedMSMSExtractResultsControl1";
            // 
            // TargetedMSMSResultsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.targetedMSMSExtractResultsControl1);
            this.Controls.Add(this.findCompoundsControl1);
            this.Name = "TargetedMSMSResultsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.findCompoundsControl1, 0);
            this.Controls.SetChildIndex(this.targetedMSMSExtractResultsControl1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Data members
        /// <summary>
        /// Trace switch for TargetedMSMSResultsControl
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("TargetedMSMSResultsControl", "TargetedMSMSResultsControl debugging");

        /// <summary>
        /// InitializeComponent assigns a Container here, so Dispose normally finds it non-null.
        /// </summary>
        IContainer components;

        bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Original and current sets are held separately. They are filled only from ParameterSets
        /// and stay null until a matching entry arrives.
        /// </summary>
        PSetResultsOption m_OriginalResultsOption;
        PSetResultsOption m_CurrentResultsOption;

        PSetFindCpdsTargetedMsMs m_CurrentFindCpdsTargetedMsMs;          // Current parameter set of the control
        PSetFindCpdsTargetedMsMs m_OriginalFindCpdsTargetedMsMs;         // Original Parameter set of the control
 
        private bool m_EventRaised = false;             // Indicates whether any event has been raised.
        private FindCompoundsControl findCompoundsControl1;
        private TargetedMSMSExtractResultsControl targetedMSMSExtractResultsControl1;
        #endregion
    }
}
