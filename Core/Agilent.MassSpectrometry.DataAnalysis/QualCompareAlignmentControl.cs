/*
 * Lets a user edit four alignment tolerances, a mass window in ppm and in Da and a retention-time
 * window in percent and in minutes, held in an original and a current PSetAlignmentInfo. The host
 * assigns ParameterSets, which picks out the alignment pair, fills the text boxes, marks each
 * field whose value differs from the original, and validates the current set. When focus leaves a
 * text box, TextBox_Validating writes its text into the current set through UIControlUtilities and
 * then reruns change marking and validation. Keystrokes raise PartialDataChangeEvent so the host
 * learns that editing has begun. Default and Reset restore values through base class helpers and
 * then run the same refresh sequence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Hosts the UI control.
    /// </summary>
    public class QualCompareAlignmentControl : BaseUIParamControl, IParamControl
    {
        #region Private Member Variables

        /// <summary>
        /// The baseline that current values are compared with to decide which boxes get a change
        /// icon; in this class it is assigned only by the ParameterSets setter.
        /// </summary>
        private PSetAlignmentInfo m_OriginalPSetAlignmentInfo;
        /// <summary>
        /// The set the text boxes edit; TextBox_Validating writes into it and every refresh reads
        /// it without a null check, so ParameterSets must have supplied it before any refresh runs.
        /// </summary>
        private PSetAlignmentInfo m_CurrentPSetAlignmentInfo;
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Set after the first keystroke fires PartialDataChangeEvent, so later keystrokes on a box
        /// without icons do not fire again; cleared whenever new sets are assigned.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// Parallel to m_ListOfControls: the key at index i belongs to the text box at index i, so
        /// both lists must be filled in the same order.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        private System.ComponentModel.IContainer components = null;
        private GroupBox m_grpBoxCompoundCorrelation;
        private TextBox m_txtMassWindowPpm;
        private TextBox m_txtMassWindowDa;
        private TextBox m_txtRTPercent;
        private TextBox m_txtRTMinutes;
        private Label m_lblRtWindow;
        private Label m_lblPpm;
        private Label m_lblMassWindow;
        private Label m_lblEqual1;
        private Label m_lblMinutes;
        private Label m_lblPlus1;
        private Label m_lblPercent;
        private Label m_lblDa;
        private Label m_lblPlus2;
        private Label m_lblEqual2;

        /// <summary>
        /// Gates the Tm.Start entry traces in the interface members; TraceInfo is true only when
        /// this switch is configured at Info level or higher.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("QualCompareAlignmentControl", "QualCompareAlignmentControl debugging");

        #endregion Private Member Variables

        /// <summary>
        ///  Constructor for the Alignment UI control.
        /// </summary>
        public QualCompareAlignmentControl()
        {
            // InitializeComponent must run first because it creates the text boxes and group box
            // that the next two calls dereference.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();

            m_Timer.Tick += new EventHandler(this.OnTimerTick);
            m_grpBoxCompoundCorrelation.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);

            // One slot, because this control manages a single alignment pair; the ParameterSets
            // setter writes into index 0.
            m_PSets = new PSetReferences[1];

            // These texts come from the project string resources and are set after
            // InitializeComponent has applied its own resources, so they replace whatever the
            // designer resources gave these labels.
            m_lblPercent.Text = Properties.Resources.Percent;
            m_lblEqual1.Text = Properties.Resources.EqualTo;
            m_lblEqual2.Text = Properties.Resources.EqualTo;
            m_lblPlus1.Text = Properties.Resources.Plus;
            m_lblPlus2.Text = Properties.Resources.Plus;
            m_lblMinutes.Text = Properties.Resources.min;
            m_lblPpm.Text = Properties.Resources.Ppm;
            m_lblDa.Text = Properties.Resources.MDa;
        }

        #region Private helper methods

        private void AssociateControlsWithParameters()
        {
            // Each text box carries its parameter key in Tag, and the key and control lists below
            // are filled in the same order, giving the pairs ppm, Da, percent and minutes at
            // indexes 0 to 3.
            m_txtMassWindowPpm.Tag = PSetAlignmentInfo.KeyMassWindowPpm;
            m_txtMassWindowDa.Tag = PSetAlignmentInfo.KeyMassWindowDa;
            m_txtRTPercent.Tag = PSetAlignmentInfo.KeyRTPercent;
            m_txtRTMinutes.Tag = PSetAlignmentInfo.KeyRTMinutes;
            
            m_ListOfKeys.Add(PSetAlignmentInfo.KeyMassWindowPpm);
            m_ListOfKeys.Add(PSetAlignmentInfo.KeyMassWindowDa);
            m_ListOfKeys.Add(PSetAlignmentInfo.KeyRTPercent);
            m_ListOfKeys.Add(PSetAlignmentInfo.KeyRTMinutes);
            
            m_ListOfControls.Add(m_txtMassWindowPpm);
            m_ListOfControls.Add(m_txtMassWindowDa);
            m_ListOfControls.Add(m_txtRTPercent);
            m_ListOfControls.Add(m_txtRTMinutes);
        }

        /// <summary>
        /// Enables all the event handlers for the controls on the UI
        /// </summary>
        private void EnableEventHandlers()
        {
            //Handlers for Textboxes
            m_txtMassWindowPpm.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            // KeyPress fires on each typed character and only flags that editing began; Validating
            // fires when focus leaves the box and is where the value is committed.
            m_txtMassWindowPpm.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
           
            m_txtMassWindowDa.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMassWindowDa.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            m_txtRTPercent.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRTPercent.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            m_txtRTMinutes.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRTMinutes.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);

            //Handler for the group box
            m_grpBoxCompoundCorrelation.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);

            //Handler for Timer
            m_Timer.Tick += new EventHandler(this.OnTimerTick);
        }

        /// <summary>
        /// Disables all the event handlers for the controls on the UI
        /// </summary>
        private void DisableEventHandlers()
        {
            //Handlers for Textboxes
            m_txtMassWindowPpm.Validating -= new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // Removing with newly created delegates works because delegates compare equal when
            // they share target and method.
            m_txtMassWindowPpm.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtMassWindowDa.Validating -= new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            m_txtMassWindowDa.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRTPercent.Validating -= new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            m_txtRTPercent.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRTMinutes.Validating -= new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            m_txtRTMinutes.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// Method populates the UI control.
        /// </summary>
        /// <param name="paramSetAlignmentInfo"></param>
        private void PopulateUIControl(PSetAlignmentInfo paramSetAlignmentInfo)
        {
            // A null set leaves the boxes showing whatever text they already had.
            if (paramSetAlignmentInfo != null)
            {
                // The indexer returns the parameter stored under the key, and ValueString gives
                // its value as text for the box.
                m_txtMassWindowPpm.Text = paramSetAlignmentInfo[PSetAlignmentInfo.KeyMassWindowPpm].ValueString;
                m_txtMassWindowDa.Text = paramSetAlignmentInfo[PSetAlignmentInfo.KeyMassWindowDa].ValueString;
                m_txtRTPercent.Text = paramSetAlignmentInfo[PSetAlignmentInfo.KeyRTPercent].ValueString;
                m_txtRTMinutes.Text = paramSetAlignmentInfo[PSetAlignmentInfo.KeyRTMinutes].ValueString;
            }


        }

        /// <summary>
        /// Display the label text
        /// </summary>
        private void DisplayLabels()
        {
            // The two row captions come from the display names of the percent and ppm parameters
            // only; the minutes and Da display names are not shown.
            m_lblRtWindow.Text = m_CurrentPSetAlignmentInfo[PSetAlignmentInfo.KeyRTPercent].DisplayName;
            m_lblMassWindow.Text = m_CurrentPSetAlignmentInfo[PSetAlignmentInfo.KeyMassWindowPpm].DisplayName;
        }

        /// <summary>
        /// This method describes the validation logic for the current parameter set.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // If the whole set is valid, icons for all four keys are set from the paired key and
            // control lists. Otherwise each box goes through ProcessInvalidParameter, which
            // receives m_ErrorInfo by ref; that string is what ErrorMessage returns.
            if (m_CurrentPSetAlignmentInfo.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // Per the framework, each IParameter (if invalid) must provide a valid reason (either as documented BRT or 
                // returned from it).
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAlignmentInfo, m_txtMassWindowPpm, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAlignmentInfo, m_txtMassWindowDa, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAlignmentInfo, m_txtRTPercent, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetAlignmentInfo, m_txtRTMinutes, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Reset error state for the controls
        /// </summary>
        private void ResetErrorState()
        {
            // Clears the error provider for all four boxes at once; the change and warning
            // providers are not passed here.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// Checks for the values that have been changed and put it in the current ParameterSet
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Each parameter is compared by value between the current and original sets. Example:
            // the original MassWindowPpm is 10 and the user enters 20, so the values differ and
            // the box gets a change icon along with the original text "10". Entering 10 again
            // makes them equal, and the icons are cleared.
            string originalParamValue = string.Empty;

            //Check for m_txtMassWindowPpm
            if (m_CurrentPSetAlignmentInfo.MassWindowPpm != m_OriginalPSetAlignmentInfo.MassWindowPpm)
            {
                // Relies on the parameter under this key being a DoubleParameter; the as-cast
                // would yield null otherwise and reading ValueString would throw.
                originalParamValue = (m_OriginalPSetAlignmentInfo[PSetAlignmentInfo.KeyMassWindowPpm] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetAlignmentInfo, m_OriginalPSetAlignmentInfo, m_txtMassWindowPpm, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalParamValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtMassWindowPpm);
            }
            
            //Check for m_txtMassWindowDa
            if (m_CurrentPSetAlignmentInfo.MassWindowDa != m_OriginalPSetAlignmentInfo.MassWindowDa)
            {
                originalParamValue = (m_OriginalPSetAlignmentInfo[PSetAlignmentInfo.KeyMassWindowDa] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetAlignmentInfo, m_OriginalPSetAlignmentInfo, m_txtMassWindowDa, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalParamValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtMassWindowDa);
            }
            //Check for m_txtRTPercent
            if (m_CurrentPSetAlignmentInfo.RTPercent != m_OriginalPSetAlignmentInfo.RTPercent)
            {
                originalParamValue = (m_OriginalPSetAlignmentInfo[PSetAlignmentInfo.KeyRTPercent] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetAlignmentInfo, m_OriginalPSetAlignmentInfo, m_txtRTPercent, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalParamValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtRTPercent);
            }
            //Check for m_txtRTMinutes
            if (m_CurrentPSetAlignmentInfo.RTMinutes != m_OriginalPSetAlignmentInfo.RTMinutes)
            {
                originalParamValue = (m_OriginalPSetAlignmentInfo[PSetAlignmentInfo.KeyRTMinutes] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetAlignmentInfo, m_OriginalPSetAlignmentInfo, m_txtRTMinutes, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalParamValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtRTMinutes);
            }
        }


        #endregion Private helper methods

        #region Event Handlers

        /// <summary>
        /// Partial Event Handler for key press event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // If the box currently shows an error or a warning, the keystroke clears its icons and
            // fires the event every time without setting m_EventRaised. Otherwise only the first
            // keystroke since the sets were last assigned fires it. GetError returns an empty
            // string when no message is set.
            Control control = sender as Control;
            if (m_ErrorProvider.GetError(control) != "" || m_WarningProvider.GetError(control) != "")
            {
                ClearIcons(control);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
            
        }

        /// <summary>
        /// Partial Event Handler for Validating textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The refresh runs only when the helper reports that the value was assigned; change
            // icons are set before validation, the same order used in ParameterSets, Default and
            // Reset.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetAlignmentInfo, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Hides the warning and opens the tip window for the tip window
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer is passed to the shared helper, which handles the warning display and tip
            // window for this tick.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Method clears icons on a control.
        /// </summary>
        /// <param name="control"></param>
        private void ClearIcons(Control control)
        {
            // Clears the error, change and warning icons and the tooltip for one control by
            // passing all three providers and the tooltip to the shared helper.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Raises this control's own MouseDown for a click on the group box; the location in e
            // is still relative to the group box, not this control.
            base.OnMouseDown(e);
        }

        #endregion Event Handlers

        #region IParamControl Members
        
        /// <summary>
        /// Method determines whether the current parameterset is equal to the original parameterset.
        /// </summary>
        /// <returns></returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            // Comparison is delegated to the base class helper over the held parameter sets.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        IParameterSet IParamControl.CurrentParameterSet
        {
            get 
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        ///     This method implements the default functionality on the parameter UI.
        /// </summary>
        public void Default()
        {
            // SetParameterSetsToDefault comes from the base class; the refresh runs only when it
            // returns true. ResetErrorState runs before validation so stale error icons are
            // cleared and only current problems are shown again.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetAlignmentInfo);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        ///     This property returns the error message.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // Filled during validation through ProcessInvalidParameter and AssignValueToParameter,
            // both of which receive this field.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        ///     This method forces the current UI to undergo the validation process again. The only scenario when this might be required is 
        ///     if the control that is under edit is not changed before clking on OK/Apply. This occurs if the current control is a 
        ///     combo box - and it is not changed by the user prior to clicking OK/Apply.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Delegates to the base class so a value still sitting in the box is committed and
            // checked before the host reads the result.
            DoForcedValidation();
        }

        /// <summary>
        ///     This method determines whether the current ParameterSet has been changed to a valid state.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Validity is decided by the base class helper over the held sets, not by re-reading
            // the text boxes.
            return AreCurrentSetsValid();
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get 
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            // Each entry whose original and current sets are both PSetAlignmentInfo replaces the
            // held pair, so with several matching entries the last one wins, and entries of other
            // types are skipped. If none match, the refresh below runs on the previously held
            // pair.
            set
            {
                if (value != null)
                {
                    PSetAlignmentInfo oPSetAlignmentInfo = null;
                    PSetAlignmentInfo cPSetAlignmentInfo = null;
                    foreach (PSetReferences pSetRef in value)
                    {
                        oPSetAlignmentInfo = pSetRef.OriginalPSet as PSetAlignmentInfo;
                        if (oPSetAlignmentInfo != null)
                        {
                            cPSetAlignmentInfo = pSetRef.CurrentPSet as PSetAlignmentInfo;
                            if (cPSetAlignmentInfo != null)
                            {
                                m_OriginalPSetAlignmentInfo = oPSetAlignmentInfo;
                                m_CurrentPSetAlignmentInfo = cPSetAlignmentInfo;
                                // Slot 0 mirrors the selected pair, so the getter returns only the
                                // alignment pair and not the whole array the host passed in.
                                m_PSets[0].OriginalPSet = m_OriginalPSetAlignmentInfo;
                                m_PSets[0].CurrentPSet = m_CurrentPSetAlignmentInfo;
                            }
                        }
                    }

                    // Update the label text
                    DisplayLabels();

                    // Fill the boxes, mark changes against the original, then validate; labels
                    // were already set above from the new current set.
                    PopulateUIControl(m_CurrentPSetAlignmentInfo);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Cleared so the first keystroke on the new sets fires PartialDataChangeEvent
                    // again.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        ///     This event is thrown when UI that is not dialog specific
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        ///     This method is called to reset the current parameter set.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // ResetUIControl comes from the base class; the refresh runs only when it returns
            // true, in the same order as Default.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetAlignmentInfo);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Property that controls whether or not to show the error provider icons.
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

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: the components container is released only on an explicit
            // Dispose call, then the base class releases the rest.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QualCompareAlignmentControl));
            this.m_lblEqual1 = new System.Windows.Forms.Label();
            this.m_lblMinutes = new System.Windows.Forms.Label();
            this.m_lblPlus1 = new System.Windows.Forms.Label();
            this.m_lblPercent = new System.Windows.Forms.Label();
            this.m_lblRtWindow = new System.Windows.Forms.Label();
            this.m_txtRTPercent = new System.Windows.Forms.TextBox();
            this.m_txtRTMinutes = new System.Windows.Forms.TextBox();
            this.m_grpBoxCompoundCorrelation = new System.Windows.Forms.GroupBox();
            this.m_lblDa = new System.Windows.Forms.Label();
            this.m_lblPlus2 = new System.Windows.Forms.Label();
            this.m_lblEqual2 = new System.Windows.Forms.Label();
            this.m_lblPpm = new System.Windows.Forms.Label();
            this.m_lblMassWindow = new System.Windows.Forms.Label();
            this.m_txtMassWindowPpm = new System.Windows.Forms.TextBox();
            this.m_txtMassWindowDa = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxCompoundCorrelation.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblEqual1
            // 
            resources.ApplyResources(this.m_lblEqual1, "m_lblEqual1");
            this.m_lblEqual1.Name = "m_lblEqual1";
            // 
            // m_lblMinutes
            // 
            resources.ApplyResources(this.m_lblMinutes, "m_lblMinutes");
            this.m_lblMinutes.Name = "m_lblMinutes";
            // 
            // m_lblPlus1
            // 
            resources.ApplyResources(this.m_lblPlus1, "m_lblPlus1");
            this.m_lblPlus1.Name = "m_lblPlus1";
            // 
            // m_lblPercent
            // 
            resources.ApplyResources(this.m_lblPercent, "m_lblPercent");
            this.m_lblPercent.Name = "m_lblPercent";
            // 
            // m_lblRtWindow
            // 
            resources.ApplyResources(this.m_lblRtWindow, "m_lblRtWindow");
            this.m_lblRtWindow.Name = "m_lblRtWindow";
            // 
            // m_txtRTPercent
            // 
            resources.ApplyResources(this.m_txtRTPercent, "m_txtRTPercent");
            this.m_txtRTPercent.Name = "m_txtRTPercent";
            // 
            // m_txtRTMinutes
            // 
            resources.ApplyResources(this.m_txtRTMinutes, "m_txtRTMinutes");
            this.m_txtRTMinutes.Name = "m_txtRTMinutes";
            // 
            // m_grpBoxCompoundCorrelation
            // 
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblEqual1);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblDa);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblMinutes);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblPlus2);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblPlus1);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblEqual2);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblPercent);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblPpm);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblRtWindow);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_txtRTPercent);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_lblMassWindow);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_txtRTMinutes);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_txtMassWindowPpm);
            this.m_grpBoxCompoundCorrelation.Controls.Add(this.m_txtMassWindowDa);
            resources.ApplyResources(this.m_grpBoxCompoundCorrelation, "m_grpBoxCompoundCorrelation");
            this.m_grpBoxCompoundCorrelation.Name = "m_grpBoxCompoundCorrelation";
            this.m_grpBoxCompoundCorrelation.TabStop = false;
            // 
            // m_lblDa
            // 
            resources.ApplyResources(this.m_lblDa, "m_lblDa");
            this.m_lblDa.Name = "m_lblDa";
            // 
            // m_lblPlus2
            // 
            resources.ApplyResources(this.m_lblPlus2, "m_lblPlus2");
            this.m_lblPlus2.Name = "m_lblPlus2";
            // 
            // m_lblEqual2
            // 
            resources.ApplyResources(this.m_lblEqual2, "m_lblEqual2");
            this.m_lblEqual2.Name = "m_lblEqual2";
            // 
            // m_lblPpm
            // 
            resources.ApplyResources(this.m_lblPpm, "m_lblPpm");
            this.m_lblPpm.Name = "m_lblPpm";
            // 
            // m_lblMassWindow
            // 
            resources.ApplyResources(this.m_lblMassWindow, "m_lblMassWindow");
            this.m_lblMassWindow.Name = "m_lblMassWindow";
            // 
            // m_txtMassWindowPpm
            // 
            resources.ApplyResources(this.m_txtMassWindowPpm, "m_txtMassWindowPpm");
            this.m_txtMassWindowPpm.Name = "m_txtMassWindowPpm";
            // 
            // m_txtMassWindowDa
            // 
            resources.ApplyResources(this.m_txtMassWindowDa, "m_txtMassWindowDa");
            this.m_txtMassWindowDa.Name = "m_txtMassWindowDa";
            // 
            // QualCompareAlignmentControl
            // 
            this.Controls.Add(this.m_grpBoxCompoundCorrelation);
            this.Name = "QualCompareAlignmentControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxCompoundCorrelation, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxCompoundCorrelation.ResumeLayout(false);
            this.m_grpBoxCompoundCorrelation.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }

}
