/*
 * Binds a header checkbox, a footer checkbox and a portrait/landscape radio pair to one
 * PSetPlotWindowReportOptions pair: an original set used as the baseline and a current set that
 * edits write into straight away. The host assigns ParameterSets, which picks the matching pair
 * and runs InitUIControl to fill labels and values, tag the controls, mark changes and validate.
 * Each control's Tag holds the key of its parameter, and that key is what OnValueChange uses to
 * compare current against original and show or clear the change icon and tooltip. The two radio
 * buttons share one key, which only the checked button carries. Default and Reset restore values
 * through base-class helpers, then repopulate and recheck the same way.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.Resources;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// User interface control for configuring a set of plot options for printing reports.
    /// </summary>
    public class PlotWindowReportOptionsControl : BaseUIParamControl, IParamControl
    {
        #region private data

        /// <summary>
        /// Baseline set: it supplies the checkbox labels and the values that edits are compared
        /// against to decide whether a change icon is shown.
        /// </summary>
        private PSetPlotWindowReportOptions m_OriginalParamSet = null;
        /// <summary>
        /// Live set: the event handlers write user edits into it immediately.
        /// </summary>
        private PSetPlotWindowReportOptions m_CurrentParamSet = null;

        /// <summary>
        /// Limits PartialDataChangeEvent to one firing while no error or warning icon is present;
        /// it is cleared again whenever a new pair of sets is bound.
        /// </summary>
        bool m_EventRaised = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox m_ContentsGroupBox;
        private System.Windows.Forms.GroupBox m_LayoutGroupBox;
        private System.Windows.Forms.RadioButton m_LandscapeRadioBtn;
        private System.Windows.Forms.RadioButton m_PortraitRadioBtn;
        private System.Windows.Forms.CheckBox m_FooterChkBox;
        private System.Windows.Forms.CheckBox m_HeaderChkBox;

        // trace switch for this class
        private static TraceSwitch ts = new TraceSwitch("PlotWindowReportOptionsControl", "PlotWindowReportOptionsControl debugging");

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because AssociateControlsWithParameters sets tags
        /// and attaches handlers on the controls it creates.
        /// </summary>
        public PlotWindowReportOptionsControl()
            : base()
        {
            InitializeComponent();

            // Associate the controls with the properties...
            AssociateControlsWithParameters();

            // Single slot that the ParameterSets setter fills with the bound original/current pair
            // and the getter hands back to the host.
            m_PSets = new PSetReferences[1];
        }

        #endregion

        #region IParamControl Members explicitly implemented

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            // A null array is ignored, and an array with no suitable entry leaves the previous
            // binding and UI untouched.
            set
            {
                if (value != null)
                {
                    // Look for the proper PSetPlotWindowReportOptions parameter set...
                    PSetPlotWindowReportOptions origPSet = null;
                    PSetPlotWindowReportOptions currPSet = null;

                    // Stops at the first entry whose original and current sets both cast to
                    // PSetPlotWindowReportOptions; entries where only the original matches are
                    // skipped.
                    foreach (PSetReferences pSet in value)
                    {
                        origPSet = pSet.OriginalPSet as PSetPlotWindowReportOptions;
                        if (origPSet != null)
                        {
                            currPSet = pSet.CurrentPSet as PSetPlotWindowReportOptions;
                            if (currPSet != null)
                            {
                                m_OriginalParamSet = origPSet;
                                m_CurrentParamSet = currPSet;

                                //update associated parameter sets array.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Filling the controls raises their CheckedChanged handlers, which
                                // write the same values back into the current set, so nothing
                                // changes apart from the icons being refreshed.
                                InitUIControl();
                                m_EventRaised = false;
                                break;
                            }
                        }
                    }
                }
            }
        }

        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// The controls are repopulated only when the base helper reports that defaults were
        /// applied; populating comes before checkForChanges so the comparison sees the new values.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (SetParameterSetsToDefault())
            {
                // Let the User Interface know about the change to the parameter values...
                PopulateUIControl();
                ResetErrorState();
                checkForChanges();
                this.ValidateCurrentParameterSet();
            }

            return;
        }

        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return this.AreCurrentSetsValid();
        }

        /// <summary>
        /// Same sequence as Default, but driven by ResetUIControl; if it returns false, the UI
        /// keeps what it shows.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (ResetUIControl())
            {
                // Let the User Interface know about the change to the parameter values...
                PopulateUIControl();
                ResetErrorState();
                checkForChanges();
                this.ValidateCurrentParameterSet();
            }
        }

        #region IParamControl Members explicitly unimplemented

        /// <summary>
        /// Only the ParameterSets array is supported; both direct set accessors throw for get and
        /// set.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// gets/sets the visibility of error icons.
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

        #endregion

        #region IParamControl Members implemented

        // This event is used to notify the main dialog when the user interface has partial values in it...
        /// <summary>
        ///  This event is used to notify the main dialog when the user interface has partial values in it...
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;


      
        #endregion

        #region private methods

        /// <summary>
        /// The order matters: labels need the original set, tags depend on which radio button
        /// PopulateUIControl checked, and checkForChanges needs those tags in place.
        /// </summary>
        private void InitUIControl()
        {
            // Set the display labels from the parameter sets...
            SetDisplayLabels();

            // Populate the control with the current data...
            PopulateUIControl();

            setTagForOrientation();
            // Reset modified parameters...
            checkForChanges();

            // Validate the current parameter set...
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// A checkbox Tag is its parameter key, which OnHeaderFooterChange and OnValueChange use to
        /// index the sets; radio tags are set later by setTagForOrientation.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_FooterChkBox.Tag = PSetPlotWindowReportOptions.KeyIncludeFooter;
            m_HeaderChkBox.Tag = PSetPlotWindowReportOptions.KeyIncludeHeader;

            m_FooterChkBox.CheckedChanged += new System.EventHandler(this.OnHeaderFooterChange);
            m_HeaderChkBox.CheckedChanged += new System.EventHandler(this.OnHeaderFooterChange);

            m_PortraitRadioBtn.CheckedChanged += new System.EventHandler(this.OnReportOrientationTypeChanged);
            m_LandscapeRadioBtn.CheckedChanged += new System.EventHandler(this.OnReportOrientationTypeChanged);

            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            this.m_ContentsGroupBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_LayoutGroupBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// Forwards a mouse-down on either group box to the control's own OnMouseDown, so clicks
        /// inside a group box reach the base class as clicks on the control.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// If the sender shows an error or warning icon, clears its icons and fires the event on
        /// every call; otherwise fires at most once until the next binding resets m_EventRaised.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control eventControl = sender as Control;
            //clear all error icons.
            if (m_ErrorProvider.GetError(eventControl) != "" || m_WarningProvider.GetError(eventControl) != "")
            {
                UIControlUtilities.ClearIcons(eventControl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

                //if there are errors, clear previous OK state and send event            
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                // fire this event only once to notify the parameter dialog that the ok state is cleared.
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// Checkbox captions come from the parameters' display names in the original set; radio and
        /// group box captions come from resources.
        /// </summary>
        private void SetDisplayLabels()
        {
            m_FooterChkBox.Text = m_OriginalParamSet[PSetPlotWindowReportOptions.KeyIncludeFooter].DisplayName;
            m_HeaderChkBox.Text = m_OriginalParamSet[PSetPlotWindowReportOptions.KeyIncludeHeader].DisplayName;
            m_PortraitRadioBtn.Text = Properties.Resources.PlotWindowReportOptionsControl_Portrait;
            m_LandscapeRadioBtn.Text = Properties.Resources.PlotWindowReportOptionsControl_Landscape;
            m_ContentsGroupBox.Text = Properties.Resources.PlotWindowReportOptionsControl_Contents;
            m_LayoutGroupBox.Text = Properties.Resources.PlotWindowReportOptionsControl_Orientaion;
        }

        /// <summary>
        /// Only the checked button carries KeyOrientation; the other gets an empty tag, so
        /// OnValueChange treats it as unbound and clears its icon. Example: portrait checked gives
        /// Portrait.Tag = KeyOrientation and Landscape.Tag = "".
        /// </summary>
        private void setTagForOrientation()
        {
            // Set the Radio Button's tag...
            if (m_PortraitRadioBtn.Checked)
            {
                m_PortraitRadioBtn.Tag = PSetPlotWindowReportOptions.KeyOrientation;
                m_LandscapeRadioBtn.Tag = "";
            }
            else
            {
                m_PortraitRadioBtn.Tag = "";
                m_LandscapeRadioBtn.Tag = PSetPlotWindowReportOptions.KeyOrientation;
            }
        }

        /// <summary>
        /// Does nothing when no current set is bound. Checking one radio button unchecks the other
        /// in the same group box, so setting only one of them is enough.
        /// </summary>
        private void PopulateUIControl()
        {
            if (m_CurrentParamSet != null)
            {
                // Put each parameter in the user interface...
                m_FooterChkBox.Checked = m_CurrentParamSet.IncludeFooter;
                m_HeaderChkBox.Checked = m_CurrentParamSet.IncludeHeader;

                // Any orientation other than Portrait is shown as Landscape.
                if (m_CurrentParamSet.ReportOrientation == ReportOrientationType.Portrait)
                {
                    m_PortraitRadioBtn.Checked = true;
                }
                else
                {
                    m_LandscapeRadioBtn.Checked = true;
                }
            }
        }

        /// <summary>
        /// Compares the current and original parameter under the sender's tag using Equals. Equal
        /// clears the change icon and tooltip; different clears all icons, then sets a change icon
        /// and tooltip naming the original value.
        /// </summary>
        private void OnValueChange(object sender)
        {
            if (m_CurrentParamSet != null)
            {
                Control eventControl = sender as Control;
                if (null != eventControl)
                {
                    if (eventControl.Tag != null && eventControl.Tag.ToString() != "")
                    {
                        if (m_CurrentParamSet[eventControl.Tag.ToString()].Equals(m_OriginalParamSet[eventControl.Tag.ToString()]))
                        {
                            //If the current value is same as the original value,Then clear ChangeProvider icon
                            m_ChangeProvider.SetError(eventControl, string.Empty);
                            //Refresh the tool tip (Needed if warning provider is set after error icon is cleared. 
                            UIControlUtilities.SetToolTip(m_ToolTip, eventControl, string.Empty);
                        }
                        else
                        {
                            //Clear all icons.
                            UIControlUtilities.ClearIcons(eventControl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                            //set the change provider with the tool tip text corresponding to the control.
                            string changeString = GetAppropriateChangeString(eventControl);
                            m_ChangeProvider.SetError(eventControl, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, changeString));
                            UIControlUtilities.SetToolTip(m_ToolTip, eventControl, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, changeString));
                        }
                    }
                    else
                    {
                        //If the changed control is not associated with any parameter then clear the Change Provider
                        m_ChangeProvider.SetError(eventControl, string.Empty);
                        UIControlUtilities.SetToolTip(m_ToolTip, eventControl, string.Empty);
                    }
                }
            }

        }

        /// <summary>
        /// Derives the original value as the opposite of the control's present state, which only
        /// works because it is called when current differs from original and each control has two
        /// states. Example: header now checked and changed means it was unchecked, so it returns
        /// the "Unchecked" text.
        /// </summary>
        private string GetAppropriateChangeString(Control eventControl)
        {
            string changeString = "";
            if (eventControl is CheckBox)
            {
                if (((CheckBox)eventControl).Checked)
                {
                    changeString = Properties.Resources.Unchecked;
                }
                else
                {
                    changeString = Properties.Resources.Checked;
                }
            }
            else
            {
                // Looked up here but only used by the fallback branch for controls that are
                // neither checkboxes nor radio buttons; the key must exist in the original set.
                IParameter param = m_OriginalParamSet[eventControl.Tag.ToString()];

                if (eventControl is RadioButton)
                    {
                        // Landscape checked and changed means the original orientation was
                        // Portrait, and the reverse.
                        if (m_LandscapeRadioBtn.Checked)
                        {
                            changeString = Properties.Resources.PlotWindowReportOptionsControl_Portrait;

                        }
                        else
                        {
                            changeString = Properties.Resources.PlotWindowReportOptionsControl_Landscape;
                        }
                    }
                else
                {
                    changeString = param.ValueString;
                }
            }
            return changeString;
        }

        /// <summary>
        /// Error state is cleared only when a current set exists and validates; a failed validation
        /// leaves m_ErrorInfo unchanged.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if ((null != m_CurrentParamSet) && m_CurrentParamSet.Validate())
            {
                //reset error state back to empty and make the 
                //error provider get cleared out.
                ResetErrorState();
                m_ErrorInfo = "";
            }
        }

        private void ResetErrorState()
        {
        }

        /// <summary>
        /// Writes the checkbox state into the Boolean parameter keyed by its tag, then refreshes
        /// that checkbox's change icon.
        /// </summary>
        private void OnHeaderFooterChange(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                CheckBox eventControl = sender as CheckBox;
                if (eventControl != null)
                {
                    ((m_CurrentParamSet[eventControl.Tag.ToString()] as IBoolParameter)).Value = eventControl.Checked;
                    OnValueChange(sender);
                }
            }
        }

        /// <summary>
        /// A switch changes Checked on both buttons, so this runs twice; the second run sees both
        /// buttons settled and writes the final orientation. Within a run, icons are refreshed
        /// using the old tags before setTagForOrientation moves the key to the checked button.
        /// </summary>
        private void OnReportOrientationTypeChanged(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                if (m_LandscapeRadioBtn.Checked)
                {
                    m_CurrentParamSet.ReportOrientation = ReportOrientationType.Landscape;
                }
                else
                {
                    m_CurrentParamSet.ReportOrientation = ReportOrientationType.Portrait;
                }
                OnValueChange(m_LandscapeRadioBtn);
                OnValueChange(m_PortraitRadioBtn);
                setTagForOrientation();
            }

        }

        // called when the timer on the control ticks.
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Stop and disable the timer from ticking...
            m_Timer.Stop();
            m_Timer.Enabled = false;
        }

        // detects change in current parameter values compared to the original parameter set values.
        private void checkForChanges()
        {
            OnValueChange(this.m_HeaderChkBox);
            OnValueChange(this.m_FooterChkBox);
            OnValueChange(this.m_LandscapeRadioBtn);
            OnValueChange(this.m_PortraitRadioBtn);

        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose; the base class then
            // releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and texts come from the control's resource file; the change, error and
        /// warning providers come from the base class and are only initialised here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlotWindowReportOptionsControl));
            this.m_ContentsGroupBox = new System.Windows.Forms.GroupBox();
            this.m_FooterChkBox = new System.Windows.Forms.CheckBox();
            this.m_HeaderChkBox = new System.Windows.Forms.CheckBox();
            this.m_LayoutGroupBox = new System.Windows.Forms.GroupBox();
            this.m_LandscapeRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_PortraitRadioBtn = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_ContentsGroupBox.SuspendLayout();
            this.m_LayoutGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ContentsGroupBox
            // 
            this.m_ContentsGroupBox.Controls.Add(this.m_FooterChkBox);
            this.m_ContentsGroupBox.Controls.Add(this.m_HeaderChkBox);
            resources.ApplyResources(this.m_ContentsGroupBox, "m_ContentsGroupBox");
            this.m_ContentsGroupBox.Name = "m_ContentsGroupBox";
            this.m_ContentsGroupBox.TabStop = false;
            // 
            // m_FooterChkBox
            // 
            resources.ApplyResources(this.m_FooterChkBox, "m_FooterChkBox");
            this.m_FooterChkBox.Name = "m_FooterChkBox";
            // 
            // m_HeaderChkBox
            // 
            resources.ApplyResources(this.m_HeaderChkBox, "m_HeaderChkBox");
            this.m_HeaderChkBox.Name = "m_HeaderChkBox";
            // 
            // m_LayoutGroupBox
            // 
            this.m_LayoutGroupBox.Controls.Add(this.m_LandscapeRadioBtn);
            this.m_LayoutGroupBox.Controls.Add(this.m_PortraitRadioBtn);
            resources.ApplyResources(this.m_LayoutGroupBox, "m_LayoutGroupBox");
            this.m_LayoutGroupBox.Name = "m_LayoutGroupBox";
            this.m_LayoutGroupBox.TabStop = false;
            // 
            // m_LandscapeRadioBtn
            // 
            resources.ApplyResources(this.m_LandscapeRadioBtn, "m_LandscapeRadioBtn");
            this.m_LandscapeRadioBtn.Name = "m_LandscapeRadioBtn";
            // 
            // m_PortraitRadioBtn
            // 
            resources.ApplyResources(this.m_PortraitRadioBtn, "m_PortraitRadioBtn");
            this.m_PortraitRadioBtn.Name = "m_PortraitRadioBtn";
            // 
            // PlotWindowReportOptionsControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_LayoutGroupBox);
            this.Controls.Add(this.m_ContentsGroupBox);
            this.Name = "PlotWindowReportOptionsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_ContentsGroupBox, 0);
            this.Controls.SetChildIndex(this.m_LayoutGroupBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_ContentsGroupBox.ResumeLayout(false);
            this.m_ContentsGroupBox.PerformLayout();
            this.m_LayoutGroupBox.ResumeLayout(false);
            this.m_LayoutGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    
    }
}
