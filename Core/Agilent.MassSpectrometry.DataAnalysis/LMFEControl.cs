/*
 * Shows six filtering options of a PSetMassHunterProcessing set, three for the chromatogram and
 * three for the spectrum, each as a check box that turns its own numeric text box on or off. The
 * ParameterSets setter hands in an original and a current set. Check box clicks write their flag
 * into the current set at once. Text box values are written into the current set when the box is
 * validated. After every change, the current set is compared with the original to set change
 * icons, and the whole current set is validated to set error icons. Each keypress in a text box
 * can raise PartialDataChangeEvent asynchronously, but a clean box raises it only once per loaded
 * set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using Agilent.MassSpectrometry.GUI;
using System.Diagnostics;
using System.Threading;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// LMFEControl is UIControl to display the UI for the Molecular Feature Extractor algorithm
    /// </summary>
    public partial class LMFEControl : BaseUIParamControl, IParamControl
    {
        #region Member Variables
        // member variables
        PSetMassHunterProcessing m_OriProcessing;
        /// <summary>
        /// The set that the handlers write into, while m_OriProcessing is only read as the baseline
        /// for change icons. Both fields are assigned together, and only in the ParameterSets
        /// setter.
        /// </summary>
        PSetMassHunterProcessing m_CurrProcessing;
        /// <summary>
        /// Limits the clean-box path of ThrowPartialDataChangeEvent to one event. The ParameterSets
        /// setter clears it each time a new pair of sets is loaded.
        /// </summary>
        bool m_EventRaised = false;
        /// <summary>
        /// The IParamControl members write trace lines only when this switch's level includes Info.
        /// By standard System.Diagnostics behaviour, that level comes from the application
        /// configuration under the switch name "LMFEControl".
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("LMFEControl", "LMFEControl debugging");
        #endregion
        /// <summary>
        /// Backing delegate for PartialDataChangeEvent. It is null while nothing is subscribed and
        /// is changed only through Interlocked.CompareExchange in the event accessors.
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeHandler;
        /// <summary>
        /// Backing value for IParamControl.ShowErrorProviderIcons, starting as true.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Contstructor 
        /// </summary>
        public LMFEControl()
        {
            // This must run first, because the following calls set Tags and attach handlers on
            // controls that InitializeComponent creates.
            InitializeComponent();
            // Tags are set before the handlers are attached, so no handler can run on a control
            // that does not yet carry its parameter key.
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // Each tick is forwarded to UIControlUtilities.HandleTimerEvent. The same m_Timer is
            // passed to AssignValueToParameter during text box validation.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            // A single slot, because this control edits exactly one processing set. The
            // ParameterSets setter fills the slot's original and current references.
            m_PSets = new PSetReferences[1];
            // Set up the title name etc for the control
            m_grpBoxChrogramFiltering.Text = Properties.Resources.LMFEControl_ChromatogramFiltering;
            // Captions are taken from the localized Resources at run time and replace whatever
            // text ApplyResources gave these controls in InitializeComponent.
            m_checkBoxTypRTPeakWd.Text = Properties.Resources.LMFEControl_TypicalRTPeakWidth;
            m_checkBoxSmoothing.Text = Properties.Resources.LMFEControl_Smoothing;

            m_grpboxSpectrumFiltering.Text = Properties.Resources.LMFEControl_SpectrumFiltering;
            m_chkBxSmthPeak.Text = Properties.Resources.LMFEControl_SmoothPeaks;
            m_chkbxRmvBaseLn.Text = Properties.Resources.LMFEControl_RemoveBaseline;
            m_chkBxRmvSpikes.Text = Properties.Resources.LMFEControl_RemoveSpikes;
            m_chkBxRmvWdPks.Text = Properties.Resources.LMFEControl_RemoveWidePeaks;

            // All five multiplier and width labels get the same TimesPeakWidth text. Only
            // m_lblMin, next to the chromatogram RT peak width box, gets the minutes text.
            m_lblTimesPkWd.Text = Properties.Resources.LMFEControl_TimesPeakWidth;
            m_lblTmPkWd.Text = Properties.Resources.LMFEControl_TimesPeakWidth;
            m_lblLeng.Text = Properties.Resources.LMFEControl_TimesPeakWidth;
            m_lblMaxSpkWd.Text = Properties.Resources.LMFEControl_TimesPeakWidth;
            m_lblMinPkWd.Text = Properties.Resources.LMFEControl_TimesPeakWidth;

            m_lblMin.Text = Properties.Resources.min;
        }

        /// <summary>
        /// All six check boxes share On_checkBoxType_Click, which tells them apart by Name. All six
        /// text boxes share one KeyPress handler and one Validating handler. Any control added here
        /// must also be added to DisableEventHandlers. Otherwise each Disable and Enable pair would
        /// attach its handler again, and it would run once more per event.
        /// </summary>
        private void EnableEventHandlers()
        {
            this.m_checkBoxTypRTPeakWd.Click += new System.EventHandler(this.On_checkBoxType_Click);
            this.m_checkBoxSmoothing.Click += new System.EventHandler(this.On_checkBoxType_Click);
            this.m_chkbxRmvBaseLn.Click += new System.EventHandler(this.On_checkBoxType_Click);
            this.m_chkBxRmvSpikes.Click += new System.EventHandler(this.On_checkBoxType_Click);
            this.m_chkBxSmthPeak.Click += new System.EventHandler(this.On_checkBoxType_Click);
            this.m_chkBxRmvWdPks.Click += new System.EventHandler(this.On_checkBoxType_Click);        
            this.m_txtBoxChromRTPeakWid.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBoxChrSmthPkWdMul.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBxBaseLnLng.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBxMaxSpkWdh.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBxSpecSmPkWdMul.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBxMinPkWid.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBoxChromRTPeakWid.Validating += new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBoxChrSmthPkWdMul.Validating += new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBxBaseLnLng.Validating += new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBxMaxSpkWdh.Validating += new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBxSpecSmPkWdMul.Validating += new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBxMinPkWid.Validating += new CancelEventHandler(m_TextMaxPeaks_Validating);
        }

        /// <summary>
        /// Removing a freshly built delegate works because delegates with the same target and
        /// method compare equal. This undoes exactly what EnableEventHandlers attached, so a
        /// Disable and Enable pair leaves each handler attached once.
        /// </summary>
        private void DisableEventHandlers()
        {
            this.m_checkBoxTypRTPeakWd.Click -= new System.EventHandler(this.On_checkBoxType_Click);
            this.m_checkBoxSmoothing.Click -= new System.EventHandler(this.On_checkBoxType_Click);
            this.m_chkbxRmvBaseLn.Click -= new System.EventHandler(this.On_checkBoxType_Click);
            this.m_chkBxRmvSpikes.Click -= new System.EventHandler(this.On_checkBoxType_Click);
            this.m_chkBxSmthPeak.Click -= new System.EventHandler(this.On_checkBoxType_Click);
            this.m_chkBxRmvWdPks.Click -= new System.EventHandler(this.On_checkBoxType_Click);
            this.m_txtBoxChromRTPeakWid.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBoxChrSmthPkWdMul.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBxBaseLnLng.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBxMaxSpkWdh.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBxSpecSmPkWdMul.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBxMinPkWid.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtBoxChromRTPeakWid.Validating -= new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBoxChrSmthPkWdMul.Validating -= new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBxBaseLnLng.Validating -= new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBxMaxSpkWdh.Validating -= new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBxSpecSmPkWdMul.Validating -= new CancelEventHandler(m_TextMaxPeaks_Validating);
            this.m_txtBxMinPkWid.Validating -= new CancelEventHandler(m_TextMaxPeaks_Validating);
        }

        /// <summary>
        /// Attach controls with parameters. This binds the association between the UI control and the 
        /// underlying member variables for the UIControl.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // A control's Tag is the only link here from that control to its parameter key. The
            // UIControlUtilities methods receive the controls themselves, not the keys, so a new
            // input needs its Tag set here.
            this.m_checkBoxTypRTPeakWd.Tag = PSetMassHunterProcessing.KeyUseChromRTPeakWidth;
            this.m_checkBoxSmoothing.Tag = PSetMassHunterProcessing.KeySmoothChromatogram;    
            this.m_chkbxRmvBaseLn.Tag = PSetMassHunterProcessing.KeyRemoveBaselne;
            this.m_chkBxRmvSpikes.Tag = PSetMassHunterProcessing.KeyRemoveSpikes;
            this.m_chkBxSmthPeak.Tag = PSetMassHunterProcessing.KeySmoothSpectrumPeaks;
            this.m_chkBxRmvWdPks.Tag = PSetMassHunterProcessing.KeyRemoveWidePeaks;
            
            // The text box keys are the same keys PopulateUIControl uses to read ValueString and
            // CheckForChangesAndSetIcon uses to read ExtendedValueString. The three places must
            // name the same key for each box.
            this.m_txtBoxChromRTPeakWid.Tag = PSetMassHunterProcessing.KeyChromRTPeaKWidth;
            this.m_txtBoxChrSmthPkWdMul.Tag = PSetMassHunterProcessing.KeyChromSmoothingPeakWidthMultiplier;
            this.m_txtBxBaseLnLng.Tag = PSetMassHunterProcessing.KeyBaselineLength;
            this.m_txtBxMaxSpkWdh.Tag = PSetMassHunterProcessing.KeyMaxSpikeWidth;
            this.m_txtBxSpecSmPkWdMul.Tag = PSetMassHunterProcessing.KeySpecSmoothingPeakWidthMultiplier;
            this.m_txtBxMinPkWid.Tag = PSetMassHunterProcessing.KeyMinPeaKWidth;

            // The group boxes cover the control's surface. Mouse-downs on them are forwarded to
            // this control's own OnMouseDown, so subscribers to this control's MouseDown also see
            // clicks made inside either group.
            this.m_grpBoxChrogramFiltering.MouseDown += delegate(object sender, MouseEventArgs e) { this.OnMouseDownOnGroupBox(sender, e); };
            this.m_grpboxSpectrumFiltering.MouseDown += delegate(object sender, MouseEventArgs e) { this.OnMouseDownOnGroupBox(sender, e); }; 
        }

        /// <summary>
        /// Copies procPset into the UI: text from each keyed parameter's ValueString, check states
        /// from the flag properties. Handlers are detached for the duration. A null procPset leaves
        /// every control as it was, but the handlers are still attached again at the end.
        /// </summary>
        private void PopulateUIControl(PSetMassHunterProcessing procPset)
        {
            DisableEventHandlers();
            if (procPset != null)
            {
                m_txtBoxChromRTPeakWid.Text = procPset[PSetMassHunterProcessing.KeyChromRTPeaKWidth].ValueString;
                m_txtBoxChrSmthPkWdMul.Text = procPset[PSetMassHunterProcessing.KeyChromSmoothingPeakWidthMultiplier].ValueString;
                m_txtBxBaseLnLng.Text = procPset[PSetMassHunterProcessing.KeyBaselineLength].ValueString;
                m_txtBxMaxSpkWdh.Text = procPset[PSetMassHunterProcessing.KeyMaxSpikeWidth].ValueString;
                m_txtBxSpecSmPkWdMul.Text = procPset[PSetMassHunterProcessing.KeySpecSmoothingPeakWidthMultiplier].ValueString;
                m_txtBxMinPkWid.Text = procPset[PSetMassHunterProcessing.KeyMinPeaKWidth].ValueString;
                // Check boxes
                m_checkBoxTypRTPeakWd.Checked = procPset.UseChromRTPeakWidth;
                m_checkBoxSmoothing.Checked = procPset.SmoothChromatogram;
                m_chkbxRmvBaseLn.Checked = procPset.RemoveBaselne;
                m_chkBxRmvSpikes.Checked = procPset.RemoveSpikes;
                m_chkBxSmthPeak.Checked = procPset.SmoothSpectrumPeaks;
                m_chkBxRmvWdPks.Checked = procPset.RemoveWidePeaks;

                // Each text box's Enabled state mirrors its flag, with the same pairing
                // On_checkBoxType_Click uses. CheckForChangesAndSetIcon reads Enabled to decide
                // whether to compare a box or clear its icons, so this must be set before that
                // method runs.
                m_txtBoxChromRTPeakWid.Enabled = procPset.UseChromRTPeakWidth;
                m_txtBoxChrSmthPkWdMul.Enabled = procPset.SmoothChromatogram;
                m_txtBxBaseLnLng.Enabled = procPset.RemoveBaselne;
                m_txtBxMaxSpkWdh.Enabled = procPset.RemoveSpikes;
                m_txtBxSpecSmPkWdMul.Enabled = procPset.SmoothSpectrumPeaks;
                m_txtBxMinPkWid.Enabled = procPset.RemoveWidePeaks;
            }
            EnableEventHandlers();
        }

        /// <summary>
        /// When the whole current set validates, error state is cleared on all twelve controls.
        /// Otherwise each control goes to ProcessInvalidParameter, which receives m_ErrorInfo by
        /// ref and so can change the text that IParamControl.ErrorMessage returns. This requires
        /// m_CurrProcessing to have been set through ParameterSets.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrProcessing.Validate() == false)
            {
                // Validate the textfields 6
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_txtBoxChromRTPeakWid,
                                                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_txtBoxChrSmthPkWdMul,
                                                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_txtBxBaseLnLng,
                                                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_txtBxMaxSpkWdh,
                                                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_txtBxSpecSmPkWdMul,
                                                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_txtBxMinPkWid,
                                                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                
                // Validate the checkboxes
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_checkBoxTypRTPeakWd, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
                // Check boxes go through the same call as text boxes. A flag is a parameter of the
                // set and can be marked invalid like any value.
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_chkbxRmvBaseLn, m_ErrorProvider,
                   m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_checkBoxSmoothing, m_ErrorProvider,
                   m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_chkBxRmvSpikes, m_ErrorProvider,
                   m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_chkBxSmthPeak, m_ErrorProvider,
                   m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrProcessing, m_chkBxRmvWdPks, m_ErrorProvider,
                  m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
            }
            else
            {
                // A valid set clears stale error marks left on any control by an earlier failed
                // validation.
                ResetErrorState();
            }

        }

        /// <summary>
        /// The list of all twelve input controls. A new input must be added here, in
        /// ValidateCurrentParameterSet, in CheckForChangesAndSetIcon, and in both handler methods,
        /// or its error marks can persist.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(new Control[]{
                m_checkBoxTypRTPeakWd, m_checkBoxSmoothing, this.m_chkbxRmvBaseLn, this.m_chkBxRmvSpikes,
                this.m_chkBxSmthPeak, this.m_chkBxRmvWdPks, m_txtBoxChromRTPeakWid, m_txtBoxChrSmthPkWdMul, 
                m_txtBxBaseLnLng, m_txtBxMaxSpkWdh, m_txtBxSpecSmPkWdMul, m_txtBxMinPkWid}, m_ErrorProvider);
        }


        /// <summary>
        /// Sets change icons by comparing m_CurrProcessing with m_OriProcessing one control at a
        /// time. For an enabled text box, the original value's ExtendedValueString is passed as the
        /// text describing the old value. A disabled box has all its icons cleared instead, so an
        /// option that is off shows no mark.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // ValueString and tempstr are reused for every control. Each is assigned just before
            // the call that uses it, so no value carries over between controls.
            string ValueString = String.Empty;
            string tempstr = String.Empty;
            // first check the Text Box fields.
            if (this.m_txtBoxChromRTPeakWid.Enabled == true)
            {
                ValueString = m_OriProcessing[PSetMassHunterProcessing.KeyChromRTPeaKWidth].ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                    this.m_txtBoxChromRTPeakWid, this.m_ErrorProvider,
                    this.m_ChangeProvider, this.m_WarningProvider, ValueString, this.m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtBoxChromRTPeakWid);
            }
            if (this.m_txtBoxChrSmthPkWdMul.Enabled == true)
            {
                ValueString = m_OriProcessing[PSetMassHunterProcessing.KeyChromSmoothingPeakWidthMultiplier].ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                    this.m_txtBoxChrSmthPkWdMul, this.m_ErrorProvider,
                    this.m_ChangeProvider, this.m_WarningProvider, ValueString, this.m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtBoxChrSmthPkWdMul);
            }
            if (this.m_txtBxBaseLnLng.Enabled == true)
            {
                ValueString = m_OriProcessing[PSetMassHunterProcessing.KeyBaselineLength].ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                    this.m_txtBxBaseLnLng, this.m_ErrorProvider,
                    this.m_ChangeProvider, this.m_WarningProvider, ValueString, this.m_ToolTip);

            }
            else
            {
                ClearIcons(m_txtBxBaseLnLng);
            }
            if (this.m_txtBxMaxSpkWdh.Enabled == true)
            {
                ValueString = m_OriProcessing[PSetMassHunterProcessing.KeyMaxSpikeWidth].ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                    this.m_txtBxMaxSpkWdh, this.m_ErrorProvider,
                    this.m_ChangeProvider, this.m_WarningProvider, ValueString, this.m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtBxMaxSpkWdh);
            }
            if (this.m_txtBxSpecSmPkWdMul.Enabled == true)
            {
                ValueString = m_OriProcessing[PSetMassHunterProcessing.KeySpecSmoothingPeakWidthMultiplier].ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                    this.m_txtBxSpecSmPkWdMul, this.m_ErrorProvider,
                    this.m_ChangeProvider, this.m_WarningProvider, ValueString, this.m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtBxSpecSmPkWdMul);
            }
            if (this.m_txtBxMinPkWid.Enabled == true)
            {
                ValueString = m_OriProcessing[PSetMassHunterProcessing.KeyMinPeaKWidth].ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                    this.m_txtBxMinPkWid, this.m_ErrorProvider,
                    this.m_ChangeProvider, this.m_WarningProvider, ValueString, this.m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtBxMinPkWid);
            }
            // Now for the Check Boxes
            if (this.m_OriProcessing.UseChromRTPeakWidth == true)
            {
                // Check boxes are compared whatever their state, because the flag itself is a
                // parameter. tempstr describes the original flag as localized text: if the
                // original SmoothChromatogram is false, Properties.Resources.Unchecked is passed
                // for that box.
                tempstr = Properties.Resources.Checked;
            }
            else
            {
                tempstr = Properties.Resources.Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                this.m_checkBoxTypRTPeakWd, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, tempstr, this.m_ToolTip);
            if (this.m_OriProcessing.SmoothChromatogram == true)
            {
                tempstr = Properties.Resources.Checked;
            }
            else
            {
                tempstr = Properties.Resources.Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                this.m_checkBoxSmoothing, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, tempstr, this.m_ToolTip);
            if (this.m_OriProcessing.RemoveBaselne == true)
            {
                tempstr = Properties.Resources.Checked;
            }
            else
            {
                tempstr = Properties.Resources.Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                this.m_chkbxRmvBaseLn, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, tempstr, this.m_ToolTip);
            if (this.m_OriProcessing.RemoveSpikes == true)
            {
                tempstr = Properties.Resources.Checked;
            }
            else
            {
                tempstr = Properties.Resources.Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                this.m_chkBxRmvSpikes, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, tempstr, this.m_ToolTip);
            if (this.m_OriProcessing.SmoothSpectrumPeaks == true)
            {
                tempstr = Properties.Resources.Checked;
            }
            else
            {
                tempstr = Properties.Resources.Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                this.m_chkBxSmthPeak, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, tempstr, this.m_ToolTip);
            if (this.m_OriProcessing.RemoveWidePeaks == true)
            {
                tempstr = Properties.Resources.Checked;
            }
            else
            {
                tempstr = Properties.Resources.Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrProcessing, this.m_OriProcessing,
                this.m_chkBxRmvWdPks, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, tempstr, this.m_ToolTip);
        }

        /// <summary>
        /// Forwards the tick to UIControlUtilities.HandleTimerEvent, passing the timer itself.
        /// </summary>
        void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(this.m_Timer);
        }

        /// <summary>
        /// Removes this control's marks from the error, change and warning providers and from
        /// m_ToolTip in one call.
        /// </summary>
        void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, this.m_ToolTip);
        }

        /// <summary>
        /// Runs on every keypress in any of the six text boxes. If the box has a non-empty error or
        /// warning message, its icons are cleared and the event fires, and m_EventRaised is left
        /// unchanged. If the box is clean, the event fires only when m_EventRaised is false. For
        /// example, three keystrokes in a clean box after a load fire once.
        /// </summary>
        void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            // An empty string from GetError means no message is set on that control for that
            // provider.
            if (m_ErrorProvider.GetError(control) != "" || m_WarningProvider.GetError(control) != "")
            {
                //Remove the icons if error
                ClearIcons(control);
                //Fire event
                EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, new object[] { this, EventArgs.Empty });
            }
            else
            {
                if (m_EventRaised == false)
                {
                    // The flag is set after the event is queued, so later keystrokes in clean
                    // boxes stay silent until ParameterSets loads another pair.
                    EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// e is passed on unchanged, so its X and Y remain relative to the group box that was
        /// clicked, not to this control.
        /// </summary>
        void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e); 
        }

        /// <summary>
        /// Runs when one of the six text boxes loses focus. AssignValueToParameter is given the
        /// sender and the CancelEventArgs together with m_CurrProcessing and the providers. Icons
        /// and whole-set validation are refreshed only when it returns true.
        /// </summary>
        void m_TextMaxPeaks_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, this.m_CurrProcessing, this.m_WarningProvider,
                this.m_Timer, this.m_ChangeProvider, this.m_ErrorProvider, this.m_ErrorInfo, e, this.m_ToolTip) == true)
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Shared by all six check boxes. ckBox.Checked is read as the new state, and the case is
        /// chosen by comparing Name with the strings set in InitializeComponent. Renaming a control
        /// there without changing its case label would leave that box's flag and text box
        /// unhandled.
        /// </summary>
        void On_checkBoxType_Click(object sender, EventArgs e)
        {
            CheckBox ckBox = sender as CheckBox;
            if (ckBox.Checked == true)
            {
                // Checking sets the flag and enables the matching text box. The box's value is not
                // revalidated here, but its icons are recomputed by the calls at the end.
                switch (ckBox.Name)
                {
                    case "m_checkBoxTypRTPeakWd":
                        this.m_CurrProcessing.UseChromRTPeakWidth = true;
                        this.m_txtBoxChromRTPeakWid.Enabled = true;
                        break;
                    case "m_checkBoxSmoothing":
                        this.m_CurrProcessing.SmoothChromatogram = true;
                        this.m_txtBoxChrSmthPkWdMul.Enabled = true;
                        break;
                    case "m_chkbxRmvBaseLn":
                        this.m_CurrProcessing.RemoveBaselne = true;
                        this.m_txtBxBaseLnLng.Enabled = true;
                        break;
                    case "m_chkBxRmvSpikes":
                        this.m_CurrProcessing.RemoveSpikes = true;
                        this.m_txtBxMaxSpkWdh.Enabled = true;
                        break;
                    case "m_chkBxSmthPeak":
                        this.m_CurrProcessing.SmoothSpectrumPeaks = true;
                        this.m_txtBxSpecSmPkWdMul.Enabled = true;
                        break;
                    case "m_chkBxRmvWdPks":
                        this.m_CurrProcessing.RemoveWidePeaks = true;
                        this.m_txtBxMinPkWid.Enabled = true;
                        break;
                }
            }
            else
            {
                // Unchecking also clears the matching text box's icons. A disabled box is skipped
                // by the text box checks, so a mark left on it would otherwise stay visible.
                switch (ckBox.Name)
                {
                    case "m_checkBoxTypRTPeakWd":
                        this.m_CurrProcessing.UseChromRTPeakWidth = false;
                        this.m_txtBoxChromRTPeakWid.Enabled = false;
                        ClearIcons(this.m_txtBoxChromRTPeakWid);
                        break;
                    case "m_checkBoxSmoothing":
                        this.m_CurrProcessing.SmoothChromatogram = false;
                        this.m_txtBoxChrSmthPkWdMul.Enabled = false;
                        ClearIcons(this.m_txtBoxChrSmthPkWdMul);                        
                        break;
                    case "m_chkbxRmvBaseLn":
                        this.m_CurrProcessing.RemoveBaselne = false;
                        this.m_txtBxBaseLnLng.Enabled = false;
                        ClearIcons(this.m_txtBxBaseLnLng);
                        break;
                    case "m_chkBxRmvSpikes":
                        this.m_CurrProcessing.RemoveSpikes = false;
                        this.m_txtBxMaxSpkWdh.Enabled = false;
                        ClearIcons(this.m_txtBxMaxSpkWdh);
                        break;
                    case "m_chkBxSmthPeak":
                        this.m_CurrProcessing.SmoothSpectrumPeaks = false;
                        this.m_txtBxSpecSmPkWdMul.Enabled = false;
                        ClearIcons(this.m_txtBxSpecSmPkWdMul);
                        break;
                    case "m_chkBxRmvWdPks":
                        this.m_CurrProcessing.RemoveWidePeaks = false;
                        this.m_txtBxMinPkWid.Enabled = false;
                        ClearIcons(this.m_txtBxMinPkWid);
                        break;
                }
            }
            // Change icons and validation are rerun for every control, not only the clicked one,
            // because the whole set is validated as one.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        #region IParamControl Members
        /// <summary>
        /// Hands forced validation to DoForcedValidation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// The comparison itself is done by AreAllParameterSetsEqual, which this method returns
        /// directly.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// The UI is refreshed only when SetParameterSetsToDefault returns true. PopulateUIControl
        /// runs first, so text box Enabled states match the flags before CheckForChangesAndSetIcon
        /// reads them. ResetErrorState then clears old errors before ValidateCurrentParameterSet
        /// marks new ones.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            bool bRetVal = SetParameterSetsToDefault();
            if (bRetVal)
            {
                PopulateUIControl(m_CurrProcessing);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Returns m_ErrorInfo, the text ProcessInvalidParameter updates during validation.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Validity is decided by AreCurrentSetsValid, whose result is returned as is.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Uses the same refresh order as Default, but only when ResetUIControl returns true.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            bool bRetVal = ResetUIControl();
            if (bRetVal)
            {
                PopulateUIControl(m_CurrProcessing);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// The getter returns the one-slot m_PSets array. The setter scans the given references in
        /// order and loads the first whose original and current sets are both
        /// PSetMassHunterProcessing. Given an entry of some other set type followed by a processing
        /// pair, the second entry is used. A null array, or one with no such pair, leaves the
        /// loaded sets and the UI unchanged.
        /// </summary>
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
                    PSetMassHunterProcessing orig = null;
                    PSetMassHunterProcessing curr = null;
                    foreach (PSetReferences psetReference in value)
                    {
                        orig = psetReference.OriginalPSet as PSetMassHunterProcessing;
                        if (orig != null)
                        {
                            curr = psetReference.CurrentPSet as PSetMassHunterProcessing;
                            if (curr != null)
                            {
                                // Both fields and the m_PSets slot are updated before
                                // PopulateUIControl. The refresh calls that follow read
                                // m_OriProcessing and m_CurrProcessing.
                                m_OriProcessing = orig;
                                m_CurrProcessing = curr;
                                m_PSets[0].OriginalPSet = m_OriProcessing;
                                m_PSets[0].CurrentPSet = m_CurrProcessing;
                                PopulateUIControl(m_CurrProcessing);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                // Lets the first keystroke in a clean box after loading raise
                                // PartialDataChangeEvent again.
                                this.m_EventRaised = false;
                                // Later matching entries in the array are ignored.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores and returns m_ShowErrorProviderIcons.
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

        /// <summary>
        /// OnPartialDataChange is generated when there is a change in the UI .This is different
        /// from the OnParameterSet Change which is generated when the user clicks OK or Apply.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            // Lock-free add. If another thread changed the handler field between the read and CompareExchange,
            // the exchange returns the other value and the loop retries with it. Delegate.Combine
            // with a null handler field yields just the new handler.
            add
            {
                ParamControlPartialDataEventHandler currentHandler = m_PartialDataChangeHandler;
                ParamControlPartialDataEventHandler tempHandler;
                do
                {
                    tempHandler = currentHandler;
                    ParamControlPartialDataEventHandler newHandler = (ParamControlPartialDataEventHandler)(Delegate.Combine(tempHandler, value));
                    // CompareExchange writes newHandler only if the field still equals
                    // tempHandler, and returns the field's prior value in every case. The loop
                    // ends once that prior value equals tempHandler, which means the write took
                    // place.
                    currentHandler = Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref this.m_PartialDataChangeHandler, newHandler, tempHandler);
                } while (tempHandler != currentHandler);
            }

            // Lock-free remove with the same retry rule. Removing the last handler leaves the handler field null.
            remove
            {
                ParamControlPartialDataEventHandler currentHandler = m_PartialDataChangeHandler;
                ParamControlPartialDataEventHandler tempHandler;
                do
                {
                    tempHandler = currentHandler;
                    // Delegate.Remove drops the last occurrence of value from the invocation list.
                    // If value was never subscribed, the list comes back unchanged and the
                    // exchange still succeeds on the first pass when nothing races it.
                    ParamControlPartialDataEventHandler newHandler = (ParamControlPartialDataEventHandler)(Delegate.Remove(tempHandler, value));
                    currentHandler = Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref this.m_PartialDataChangeHandler, newHandler, tempHandler);
                } while (tempHandler != currentHandler);
            }

        }
    }

}
