/*
 * Binds a peak-modeling chromatographic peak-filter parameter set to a panel of radio buttons,
 * check boxes and text boxes, and keeps the two in step. Callers hand in a ParameterSets array,
 * and its setter picks out the peak-filter pair and the deconvolution pair by type, then labels,
 * populates, marks changes and validates, in that order. User edits go from the control event
 * handlers straight into the current peak-filter set. CheckForChangesAndSetIcon then compares that
 * set with the original set to place change icons, and ValidateCurrentParameterSet places error
 * and warning icons. The panel is enabled only while the deconvolution set selects the
 * peak-modeling algorithm, and key presses in the text boxes raise PartialDataChangeEvent.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class PmodPeakWidthFilterControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// The switch is named after the class, and its level comes from the standard .NET trace
        /// configuration. That level decides whether the Trace.WriteLineIf calls in the interface
        /// members write anything.
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("PmodPeakWidthFilterControl", "PmodPeakWidthFilterControl debugging");
        /// <summary>
        /// Used only for comparison: CheckForChangesAndSetIcon reads its values to decide where
        /// change icons go and which original value their tooltips quote. Code in this class only
        /// assigns it, in the ParameterSets setter, and never writes its properties.
        /// </summary>
        private PSetPModChromPeakFilter m_OriginalPSet;
        /// <summary>
        /// This is the live set that every handler edits. PopulateUIControl, the check-box
        /// handlers, validation and change checking dereference it directly, so it must be assigned
        /// through ParameterSets before any of them run. Only the radio-button handlers test it for
        /// null.
        /// </summary>
        private PSetPModChromPeakFilter m_CurrentPSet;
        /// <summary>
        /// The deconvolution pair is read only for its DeconvolutionAlgorithm, which decides
        /// whether the panel is enabled. If no deconvolution pair is ever supplied, these stay null
        /// and the panel's Enabled state is never touched by that rule.
        /// </summary>
        private PSetDeconvolution m_OriginalPSetDeconvolution;
        private PSetDeconvolution m_CurrentPSetDeconvolution;

        /// <summary>
        /// Stored and returned by the ShowErrorProviderIcons property; it starts as true.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Filled once in AssociateControlsWithParameters with eight parameter keys, and passed
        /// together with m_ListOfControls when the set validates. The two lists differ in length,
        /// eight keys against eleven controls, because the three width buttons share one key and
        /// the two intensity buttons share another.
        /// </summary>
        private List<String> m_ListOfKeys = new List<string>();
        /// <summary>
        /// Holds all eleven editable controls. It is used both for the bulk error reset in
        /// ResetErrorState and for the bulk call made when the set is valid.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// This latch limits PartialDataChangeEvent for error-free edits. After one such event
        /// fires, later clean keystrokes fire nothing until the ParameterSets setter clears the
        /// latch.
        /// </summary>
        private bool m_EventRaised=false;

        # region Constructor

        /// <summary>
        /// The order matters here. InitializeComponent creates the child controls that
        /// AssociateControlsWithParameters tags and that EnableEventHandlers subscribes to, so
        /// neither call can come first.
        /// </summary>
        public PmodPeakWidthFilterControl(): base()
        {
            InitializeComponent();

            AssociateControlsWithParameters();
            EnableEventHandlers();

            // m_Timer belongs to the base class; each of its ticks is handed to
            // UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new EventHandler(OnTimerTick);

            // Mouse presses on the four group boxes are routed to this control's own mouse-down
            // handling, so a press inside a group box behaves like a press on the panel itself.
            m_grpBoxPeakWidth.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxPeakIntensity.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxMaxNumOfPeaks.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxIntensityFilters.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            // Two slots that the ParameterSets setter fills by type: index 0 for the peak-filter
            // pair and index 1 for the deconvolution pair. The getter returns this array itself.
            m_PSets = new PSetReferences[2]; 

        }

        #endregion

        #region IParamControl

        /// <summary>
        /// Are all parameters equal to the default values?
        /// </summary>
        /// <returns>True if all are equal, false if any are different</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// This is not implemented and throws NotImplementedException if called.
        /// Use ParameterSets property in place of CurrentParameterSet.
        /// </summary>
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
        /// Set parameter set to default values
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is rebuilt only when the base class reports that defaults were applied.
            // ResetErrorState runs before validation so that error icons left from the old values
            // do not survive. Only m_ErrorProvider is handed to it, so change icons placed by the
            // line before are not passed in.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Display message listing invalid parameters and describing problems
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // m_ErrorInfo is handed by reference to every ProcessInvalidParameter call in
                // ValidateCurrentParameterSet, so this returns whatever text those calls left in
                // it.
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Force a validation immediately
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Is the current parameter set valid (i.e. all parameters valid)?
        /// </summary>
        /// <returns>True if all current sets are valid, false if any are invalid</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }

        /// <summary>
        /// This is not implemented and throws NotImplementedException if called.
        /// Use ParameterSets property in place of OriginalParameterSet.
        /// </summary>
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

            get 
            {
                return m_PSets;
            }
            
            // A null array leaves every field and the display unchanged. Otherwise the sets are
            // matched by their runtime type, not by their position in the array.
            set 
            {
                //// Assumption: array of two parameter sets maintained in a specific order
                //// CurrentSets PModPeakFilterOptions and PSetDeconvolution)

                if (value != null)
                {
                    PSetPModChromPeakFilter originalPSet = null;
                    PSetPModChromPeakFilter currentPSet = null;
                    PSetDeconvolution originalPSetDeconvolution = null;
                    PSetDeconvolution currentPSetDeconvolution = null;

                    // Every entry is tested against both types, and a pair counts only when its
                    // original and its current set are of the same type. A later entry of a type
                    // replaces an earlier one, and an entry that matches neither type is ignored.
                    // For example, an array holding only a deconvolution pair fills slot 1 and
                    // leaves the peak-filter fields as they were.
                    foreach (PSetReferences pSetRef in value)
                    {
                        originalPSet = pSetRef.OriginalPSet as PSetPModChromPeakFilter;
                        if (originalPSet != null)
                        {
                            currentPSet = pSetRef.CurrentPSet as PSetPModChromPeakFilter;

                            if (currentPSet != null)
                            {
                                m_OriginalPSet = originalPSet;
                                m_CurrentPSet = currentPSet;
                                m_PSets[0].OriginalPSet = m_OriginalPSet;
                                m_PSets[0].CurrentPSet = m_CurrentPSet;
                            }
                        }

                        originalPSetDeconvolution = pSetRef.OriginalPSet as PSetDeconvolution;
                        if (originalPSetDeconvolution != null)
                        {
                            currentPSetDeconvolution = pSetRef.CurrentPSet as PSetDeconvolution;
                            if (currentPSetDeconvolution != null)
                            {
                                m_OriginalPSetDeconvolution = originalPSetDeconvolution;
                                m_CurrentPSetDeconvolution = currentPSetDeconvolution;
                                m_PSets[1].OriginalPSet = m_OriginalPSetDeconvolution;
                                m_PSets[1].CurrentPSet = m_CurrentPSetDeconvolution;
                            }

                        }
                    }

                    // DisplayLabels must run before CheckForChangesAndSetIcon, because the change
                    // tooltips for the two radio groups quote the buttons' Text as the original
                    // value. The calls after it read the peak-filter pair, so that pair must have
                    // been supplied by now or by an earlier assignment.
                    DisplayLabels();
                    PopulateUIControl();
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();

                    // New sets start a fresh editing session, so the next error-free keystroke
                    // raises PartialDataChangeEvent again.
                    m_EventRaised = false;
                }

            }
        }

        /// <summary>
        /// This event fires when its associated control loses focus.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Reset (undo changes) to original UI control
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Reset all changes
            if (ResetUIControl())
            {
                // This runs only when ResetUIControl in the base class reports that it changed
                // something. The sequence is the same as in Default: repopulate, mark changes,
                // clear stale errors, then validate.
                PopulateUIControl();
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Should the error provider icons be displayed when we encounter a invalid
        /// value in the parameter control?
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        #endregion
        /// <summary>
        /// Refresh the UI
        /// </summary>
        protected override void VRefreshUI()
        {
            // When no deconvolution set is known, Enabled keeps its current value. Otherwise any
            // algorithm other than PeakModeling disables the whole panel, and with it every child
            // control.
            if (m_CurrentPSetDeconvolution != null)
            {
                if (m_CurrentPSetDeconvolution.DeconvolutionAlgorithm != DeconvolutionAlgorithmType.PeakModeling)
                {
                    this.Enabled = false;
                }
                else
                {
                    this.Enabled = true;
                }
            }
            base.VRefreshUI();
        }

        /// <summary>
        /// Each control's Tag holds the key of the parameter it edits. CheckForChangesAndSetIcon
        /// reads the text boxes' Tag.ToString() to look up the original value, so those Tags must
        /// be set before any change check runs.
        /// </summary>
        private void AssociateControlsWithParameters()
        {

            // The three width buttons share one key because together they edit a single enumerated
            // option.
            m_rdBtnTheoreticalWidth.Tag =
                PSetPModChromPeakFilter.KeyPModPeakWidthOption;

            m_rdBtnUncertainty.Tag =
                PSetPModChromPeakFilter.KeyPModPeakWidthOption;

            m_rdBtnHalfTheoreticalWidth.Tag =
               PSetPModChromPeakFilter.KeyPModPeakWidthOption;

            // The height and area buttons share KeyAllowHeight: the height button checked means
            // true, and the area button checked means false.
            m_rdBtnPeakHeigth.Tag =
                PSetPModChromPeakFilter.KeyAllowHeight;

            m_rdBtnPeakArea.Tag =
                PSetPModChromPeakFilter.KeyAllowHeight;

            m_chkBoxAbsIntensity.Tag =
                PSetPModChromPeakFilter.KeyAllowAbsoluteIntensity;

            m_chkBoxRelIntensity.Tag =
                PSetPModChromPeakFilter.KeyAllowPctIntensity;

            m_chkBoxMaxNumOfPeaks.Tag =
                PSetPModChromPeakFilter.KeyAllowPeakCount;

            m_txtBoxAbsIntensity.Tag =
                PSetPModChromPeakFilter.KeyPeakIntensityAbsThreshold;

            m_txtBoxRelIntensity.Tag =
                PSetPModChromPeakFilter.KeyPeakIntensityPctThreshold;

            m_txtBoxMaxNumOfPeaks.Tag =
                PSetPModChromPeakFilter.KeyMaximumPeakCount;

            //To use when obtaining keys to set warning and/or error icon.
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyPModPeakWidthOption);
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyAllowHeight);
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyAllowAbsoluteIntensity);
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyAllowPctIntensity);
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyAllowPeakCount);
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyPeakIntensityPctThreshold);
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyPeakIntensityAbsThreshold);
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyMaximumPeakCount);

            //To use when getting list of associated controls for setting error icons.
            m_ListOfControls.Add(m_rdBtnTheoreticalWidth);
            m_ListOfControls.Add(m_rdBtnUncertainty);
            m_ListOfControls.Add(m_rdBtnHalfTheoreticalWidth);
            m_ListOfControls.Add(m_rdBtnPeakHeigth);
            m_ListOfControls.Add(m_rdBtnPeakArea);
            m_ListOfControls.Add(m_chkBoxAbsIntensity);
            m_ListOfControls.Add(m_chkBoxRelIntensity);
            m_ListOfControls.Add(m_chkBoxMaxNumOfPeaks);
            m_ListOfControls.Add(m_txtBoxAbsIntensity);
            m_ListOfControls.Add(m_txtBoxRelIntensity);
            m_ListOfControls.Add(m_txtBoxMaxNumOfPeaks);
         }
        
        /// <summary>
        /// The check boxes subscribe to Click rather than CheckedChanged, so the Checked
        /// assignments in PopulateUIControl do not reach their handlers. The radio buttons use
        /// CheckedChanged, which also fires when code changes Checked.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_rdBtnTheoreticalWidth.CheckedChanged +=
                new EventHandler(OnPeakWidthRadioButtonCheckChanged);
            m_rdBtnUncertainty.CheckedChanged +=
                new EventHandler(OnPeakWidthRadioButtonCheckChanged);
            m_rdBtnHalfTheoreticalWidth.CheckedChanged +=
                new EventHandler(OnPeakWidthRadioButtonCheckChanged);
            m_rdBtnPeakHeigth.CheckedChanged +=
                new EventHandler(OnPeakIntensityCheckedChanged);
            m_rdBtnPeakArea.CheckedChanged +=
                new EventHandler(OnPeakIntensityCheckedChanged);
            m_chkBoxAbsIntensity.Click +=
                new EventHandler(m_chkBoxAbsIntensity_Click);
            m_chkBoxRelIntensity.Click +=
                new EventHandler(m_chkBoxRelIntensity_Click);
            m_chkBoxMaxNumOfPeaks.Click +=
                new EventHandler(m_chkBoxMaxNumOfPeaks_Click);
            
            // Event handlers for validating text boxes
            m_txtBoxAbsIntensity.Validating +=
                new System.ComponentModel.CancelEventHandler(OnTextValueValidating);            
            // Validating fires when focus leaves a text box. Its CancelEventArgs is passed on to
            // AssignValueToParameter together with the sender.
            m_txtBoxMaxNumOfPeaks.Validating +=
                new System.ComponentModel.CancelEventHandler(OnTextValueValidating);           
            m_txtBoxRelIntensity.Validating +=
                new System.ComponentModel.CancelEventHandler(OnTextValueValidating);

            // Every typed character reaches ThrowPartialDataChangeEvent before the value is
            // validated or stored.
            m_txtBoxAbsIntensity.KeyPress +=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtBoxMaxNumOfPeaks.KeyPress +=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtBoxRelIntensity.KeyPress +=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// Dispose calls this method. Each -= removes a freshly created delegate, which works
        /// because delegates compare equal when their target and method match, so it undoes the
        /// matching += in EnableEventHandlers.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_rdBtnTheoreticalWidth.CheckedChanged -=
                new EventHandler(OnPeakWidthRadioButtonCheckChanged);
            m_rdBtnUncertainty.CheckedChanged -=
                new EventHandler(OnPeakWidthRadioButtonCheckChanged);
            m_rdBtnHalfTheoreticalWidth.CheckedChanged -=
                new EventHandler(OnPeakWidthRadioButtonCheckChanged);
            m_rdBtnPeakHeigth.CheckedChanged -=
                new EventHandler(OnPeakIntensityCheckedChanged);
            m_rdBtnPeakArea.CheckedChanged -=
                new EventHandler(OnPeakIntensityCheckedChanged);
            m_chkBoxAbsIntensity.Click -=
                new EventHandler(m_chkBoxAbsIntensity_Click);
            m_chkBoxRelIntensity.Click -=
                new EventHandler(m_chkBoxRelIntensity_Click);
            m_chkBoxMaxNumOfPeaks.Click -=
                new EventHandler(m_chkBoxMaxNumOfPeaks_Click);

            // Event handlers for validating text boxes
            m_txtBoxAbsIntensity.Validating -=
                new System.ComponentModel.CancelEventHandler(OnTextValueValidating);
            m_txtBoxMaxNumOfPeaks.Validating -=
                new System.ComponentModel.CancelEventHandler(OnTextValueValidating);
            m_txtBoxRelIntensity.Validating -=
                new System.ComponentModel.CancelEventHandler(OnTextValueValidating);

            m_txtBoxAbsIntensity.KeyPress -=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtBoxMaxNumOfPeaks.KeyPress -=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtBoxRelIntensity.KeyPress -=
                new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// The control states are written from m_CurrentPSet. Setting a radio button's Checked
        /// raises CheckedChanged when the state actually changes, which reruns the width and
        /// intensity handlers. Selecting Uncertainty this way also checks the area button, which
        /// sets AllowHeight to false before that value is read further down.
        /// </summary>
        private void PopulateUIControl()
        {
            //Peak Widtch Radio Buttons
            if (m_CurrentPSet.PModPeakWidthOption == PeakWidthOption.TheoreticalWidth)
            {
                // The width choice limits the intensity choice: TheoreticalWidth allows both,
                // Uncertainty allows only area, and HalfTheoreticalWidth allows only height.
                m_rdBtnTheoreticalWidth.Checked = true;
                m_rdBtnPeakHeigth.Enabled = true;
            }
            else if (m_CurrentPSet.PModPeakWidthOption == PeakWidthOption.Uncertainty)
            {
                m_rdBtnUncertainty.Checked = true;
                m_rdBtnPeakHeigth.Enabled = false;
                m_rdBtnPeakArea.Enabled = true;
            }
            
            else
            {
                // Any width option that is neither TheoreticalWidth nor Uncertainty ends up here
                // and is shown as HalfTheoreticalWidth.
                m_rdBtnHalfTheoreticalWidth.Checked = true;
                m_rdBtnPeakHeigth.Enabled = true;
                m_rdBtnPeakArea.Enabled = false;
            }
            //Peak Intensity Radio Buttons.
            if (m_CurrentPSet.AllowHeight)
            {
                m_rdBtnPeakHeigth.Checked = true;
            }
            else
            {
                m_rdBtnPeakArea.Checked = true;
            }

            //Absolute Intenstity. 
            if (m_CurrentPSet.AllowAbsoluteIntensity == true)
            {
                m_chkBoxAbsIntensity.Checked = true;
                m_txtBoxAbsIntensity.Enabled = true;
            }
            else
            {
                m_chkBoxAbsIntensity.Checked = false;
                m_txtBoxAbsIntensity.Enabled = false;
            }
            // The threshold text is refreshed even when its box is disabled, so an unchecked
            // filter still shows the value stored in the set.
            m_txtBoxAbsIntensity.Text = m_CurrentPSet[PSetPModChromPeakFilter.KeyPeakIntensityAbsThreshold].ValueString;

            //Relative Intensity.
            if (m_CurrentPSet.AllowPctIntensity == true)
            {
                m_chkBoxRelIntensity.Checked = true;
                m_txtBoxRelIntensity.Enabled = true;
            }
            else
            {
                m_chkBoxRelIntensity.Checked = false;
                m_txtBoxRelIntensity.Enabled = false;
            }
            m_txtBoxRelIntensity.Text = m_CurrentPSet[PSetPModChromPeakFilter.KeyPeakIntensityPctThreshold].ValueString;

            //Max Number of Peaks.
            if (m_CurrentPSet.AllowPeakCount == true)
            {
                m_chkBoxMaxNumOfPeaks.Checked = true;
                m_txtBoxMaxNumOfPeaks.Enabled = true;
            }
            else
            {
                m_chkBoxMaxNumOfPeaks.Checked = false;
                m_txtBoxMaxNumOfPeaks.Enabled = false;
            }
            m_txtBoxMaxNumOfPeaks.Text = m_CurrentPSet[PSetPModChromPeakFilter.KeyMaximumPeakCount].ValueString;

            // This is the same enabling rule as in VRefreshUI, applied so that a freshly populated
            // panel matches the current algorithm.
            if (m_CurrentPSetDeconvolution != null)
            {
                if (m_CurrentPSetDeconvolution.DeconvolutionAlgorithm != DeconvolutionAlgorithmType.PeakModeling)
                {
                    this.Enabled = false;

                }
                else
                {
                    this.Enabled = true;
                }

            }

        }

        /// <summary>
        /// The width labels come from the enum display strings and the intensity labels from
        /// resources. These texts also serve as the original-value strings in the radio-group
        /// change tooltips.
        /// </summary>
        private void DisplayLabels()
        {
            m_rdBtnTheoreticalWidth.Text = BaseUtilities.GetEnumString(PeakWidthOption.TheoreticalWidth, true);
            m_rdBtnUncertainty.Text = BaseUtilities.GetEnumString(PeakWidthOption.Uncertainty, true);
            m_rdBtnHalfTheoreticalWidth.Text = BaseUtilities.GetEnumString(PeakWidthOption.HalfTheoreticalWidth, true);
            m_rdBtnPeakHeigth.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PkHeight;
            m_rdBtnPeakArea.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PkArea;
        }

        /// <summary>
        /// A valid set sends the whole key list and control list to
        /// SetErrorAndWarningProviderForControls in one call. An invalid set sends each control
        /// separately to ProcessInvalidParameter.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentPSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls,
                    m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // Only the checked width button is passed, since all three share one key. If
                // neither TheoreticalWidth nor HalfTheoreticalWidth is checked, the uncertainty
                // button is used.
                Control theoreticalBtn;
                if (m_rdBtnTheoreticalWidth.Checked)
                {
                    theoreticalBtn = m_rdBtnTheoreticalWidth;
                }
                else if (m_rdBtnHalfTheoreticalWidth.Checked)
                {
                    theoreticalBtn = m_rdBtnHalfTheoreticalWidth;
                }
                else
                {
                    theoreticalBtn = m_rdBtnUncertainty;
                }

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSet, theoreticalBtn, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                // The same choice is made for the intensity pair: the area button is used whenever
                // the height button is not checked.
                Control typeIntentsityBtn;
                if (m_rdBtnPeakHeigth.Checked)
                {
                    typeIntentsityBtn = m_rdBtnPeakHeigth;
                }
                else
                {
                    typeIntentsityBtn = m_rdBtnPeakArea;
                }

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSet, typeIntentsityBtn, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                // The check boxes and text boxes are passed whether or not they are enabled. Each
                // call receives m_ErrorInfo by reference, and that text is what ErrorMessage
                // returns.
                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSet, m_chkBoxAbsIntensity, m_ErrorProvider, m_ChangeProvider,
                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSet, m_txtBoxAbsIntensity, m_ErrorProvider, m_ChangeProvider,
                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSet, m_chkBoxRelIntensity, m_ErrorProvider, m_ChangeProvider,
                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSet, m_txtBoxRelIntensity, m_ErrorProvider, m_ChangeProvider,
                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSet, m_chkBoxMaxNumOfPeaks, m_ErrorProvider, m_ChangeProvider,
                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSet, m_txtBoxMaxNumOfPeaks, m_ErrorProvider, m_ChangeProvider,
                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        private void ResetErrorState()
        {
            // Covers all eleven controls, but only m_ErrorProvider is passed in.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// Each group first has its icons cleared and is only then compared, so an edit back to the
        /// original value removes a stale change icon. The value variable is reused for every
        /// group.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            String value = String.Empty;

            //Check for radio buttons peak width
            UIControlUtilities.ClearIcons(m_rdBtnTheoreticalWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            UIControlUtilities.ClearIcons(m_rdBtnUncertainty, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            UIControlUtilities.ClearIcons(m_rdBtnHalfTheoreticalWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            // The comparison uses the set values rather than the radio states. For example, if the
            // original option was Uncertainty and the user picks TheoreticalWidth, value becomes
            // the uncertainty button's text and is passed along with all three buttons. If the
            // original option matches none of the three, value stays empty.
            if (m_CurrentPSet.PModPeakWidthOption != m_OriginalPSet.PModPeakWidthOption)
            {
                value = String.Empty;
                if (m_OriginalPSet.PModPeakWidthOption == PeakWidthOption.TheoreticalWidth)
                {
                    value = m_rdBtnTheoreticalWidth.Text;
                }
                else if (m_OriginalPSet.PModPeakWidthOption == PeakWidthOption.Uncertainty)
                {
                    value = m_rdBtnUncertainty.Text;
                }
                else if (m_OriginalPSet.PModPeakWidthOption == PeakWidthOption.HalfTheoreticalWidth)
                {
                    value = m_rdBtnHalfTheoreticalWidth.Text;
                }

                UIControlUtilities.SetChangeIconForCheckedRadioBtns(
                    new RadioButton[] { m_rdBtnTheoreticalWidth, m_rdBtnUncertainty, m_rdBtnHalfTheoreticalWidth },
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, value, m_ToolTip);
            }

            //check for radio buttons for peak intensity
            UIControlUtilities.ClearIcons(m_rdBtnPeakHeigth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            UIControlUtilities.ClearIcons(m_rdBtnPeakArea, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            // The same pattern as the width group: the tooltip quotes the label of the button that
            // matched the original AllowHeight.
            if (m_CurrentPSet.AllowHeight != m_OriginalPSet.AllowHeight)
            {
                value = String.Empty;
                if (m_OriginalPSet.AllowHeight)
                {
                    value = m_rdBtnPeakHeigth.Text;
                }
                else
                {
                    value = m_rdBtnPeakArea.Text;
                }

                UIControlUtilities.SetChangeIconForCheckedRadioBtns(
                    new RadioButton[] { m_rdBtnPeakHeigth, m_rdBtnPeakArea },
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, value, m_ToolTip);
            }

            //Check for Absolute Intensity
            UIControlUtilities.ClearIcons(m_chkBoxAbsIntensity, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            // The check box's on-screen state is compared with the original flag, and an icon
            // appears only when they differ. For example, if the original AllowAbsoluteIntensity
            // was false and the box is now checked, the tooltip is ValueChangedOriginalValue_0
            // formatted with Radio_Unchecked, which describes the original state.
            if (m_chkBoxAbsIntensity.Checked)
            {
                value = String.Empty;
                if (!m_OriginalPSet.AllowAbsoluteIntensity)
                {
                    value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Radio_Unchecked;
                    m_ChangeProvider.SetError(m_chkBoxAbsIntensity, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_chkBoxAbsIntensity, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                }
            }
            else
            {
                value = String.Empty;
                if (m_OriginalPSet.AllowAbsoluteIntensity)
                {
                    value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Radio_Checked;
                    m_ChangeProvider.SetError(m_chkBoxAbsIntensity, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_chkBoxAbsIntensity, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                }
            }

            //Check for changes in Absolute Intensity Filter threshold
            UIControlUtilities.ClearIcons(m_txtBoxAbsIntensity, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            // The threshold is compared only while its box is enabled; a disabled box keeps the
            // cleared state from the line before. The original value text is ExtendedValueString,
            // looked up in the original set by the box's Tag key.
            if (m_txtBoxAbsIntensity.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(
                    (IParameterSet)m_CurrentPSet,
                    (IParameterSet)m_OriginalPSet,
                    m_txtBoxAbsIntensity,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ((IParameterSet)m_OriginalPSet)[m_txtBoxAbsIntensity.Tag.ToString()].ExtendedValueString,
                    m_ToolTip);
            }

            //check for changes in relative Intensity
            UIControlUtilities.ClearIcons(m_chkBoxRelIntensity, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            // The relative-intensity flag follows the same on-screen-versus-original rule as the
            // absolute one.
            if (m_chkBoxRelIntensity.Checked)
            {
                value = String.Empty;
                if (!m_OriginalPSet.AllowPctIntensity)
                {
                    value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Radio_Unchecked;
                    m_ChangeProvider.SetError(m_chkBoxRelIntensity, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_chkBoxRelIntensity, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                }
            }
            else
            {
                value = String.Empty;
                if (m_OriginalPSet.AllowPctIntensity)
                {
                    value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Radio_Checked;
                    m_ChangeProvider.SetError(m_chkBoxRelIntensity, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_chkBoxRelIntensity, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                }
            }

            //Check for changes in Relative Intensity Filter threshold
            UIControlUtilities.ClearIcons(m_txtBoxRelIntensity, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            // The relative threshold is compared only while its box is enabled, in the same way as
            // the absolute threshold.
            if (m_txtBoxRelIntensity.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(
                    (IParameterSet)m_CurrentPSet,
                    (IParameterSet)m_OriginalPSet,
                    m_txtBoxRelIntensity,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ((IParameterSet)m_OriginalPSet)[m_txtBoxRelIntensity.Tag.ToString()].ExtendedValueString,
                    m_ToolTip);
            }

            //check for changes in max number of peaks
            UIControlUtilities.ClearIcons(m_chkBoxMaxNumOfPeaks, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            // The peak-count flag uses the same rule: Radio_Unchecked is quoted when the original
            // was off and the box is checked, and Radio_Checked is quoted in the reverse case.
            if (m_chkBoxMaxNumOfPeaks.Checked)
            {
                value = String.Empty;
                if (!m_OriginalPSet.AllowPeakCount)
                {
                    value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Radio_Unchecked;
                    m_ChangeProvider.SetError(m_chkBoxMaxNumOfPeaks, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_chkBoxMaxNumOfPeaks, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                }
            }
            else
            {
                value = String.Empty;
                if (m_OriginalPSet.AllowPeakCount)
                {
                    value = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Radio_Checked;
                    m_ChangeProvider.SetError(m_chkBoxMaxNumOfPeaks, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_chkBoxMaxNumOfPeaks, string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ValueChangedOriginalValue_0, value));
                }
            }

            //Check for changes in Max Number of Peaks Filter threshold
            UIControlUtilities.ClearIcons(m_txtBoxMaxNumOfPeaks, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            // The peak-count threshold is compared only while its box is enabled.
            if (m_txtBoxMaxNumOfPeaks.Enabled)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(
                    (IParameterSet)m_CurrentPSet,
                    (IParameterSet)m_OriginalPSet,
                    m_txtBoxMaxNumOfPeaks,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    ((IParameterSet)m_OriginalPSet)[m_txtBoxMaxNumOfPeaks.Tag.ToString()].ExtendedValueString,
                    m_ToolTip);
            }
        }

        /// <summary> 
        /// Implement what is to happen when the timer ticks. 
        /// </summary>  
        private void OnTimerTick(System.Object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void OnMouseDownOnGroupBox(System.Object sender, MouseEventArgs e)
        {
            // The coordinates in e are relative to the group box that was pressed and are passed
            // on unchanged. base.OnMouseDown then raises this control's own MouseDown event.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// CheckedChanged fires both for the button losing its check and for the one gaining it.
        /// The Checked test below lets only the newly selected button act, so one click updates the
        /// set once.
        /// </summary>
        private void OnPeakWidthRadioButtonCheckChanged(object sender, EventArgs e)
        {
            if (m_CurrentPSet != null)
            {
                RadioButton radBtn = sender as RadioButton;

                if (radBtn != null && radBtn.Checked)
                {
                    if (radBtn == m_rdBtnTheoreticalWidth)
                    {
                        // TheoreticalWidth enables both intensity buttons and leaves the current
                        // intensity choice as it is.
                        m_CurrentPSet.PModPeakWidthOption = PeakWidthOption.TheoreticalWidth;
                        m_rdBtnPeakHeigth.Enabled = true;
                        m_rdBtnPeakArea.Enabled = true;
                    }

                    else if (radBtn == m_rdBtnUncertainty)
                    {


                        // Checking the area button raises OnPeakIntensityCheckedChanged if it was
                        // not already checked. That handler sets AllowHeight to false and
                        // refreshes the icons while the width option still holds its old value.
                        // The refresh at the end of this handler then reflects the final state.
                        m_rdBtnPeakHeigth.Enabled = false;
                        m_rdBtnPeakArea.Enabled = true;
                        m_rdBtnPeakArea.Checked = true;
                        m_CurrentPSet.PModPeakWidthOption = PeakWidthOption.Uncertainty;
                    }
                    else if (radBtn == m_rdBtnHalfTheoreticalWidth)
                    {
                        // The option is set before the height button is checked, so the intensity
                        // handler triggered by that check already sees HalfTheoreticalWidth and
                        // sets AllowHeight to true.
                        m_CurrentPSet.PModPeakWidthOption = PeakWidthOption.HalfTheoreticalWidth;
                        m_rdBtnPeakHeigth.Enabled = true;
                        m_rdBtnPeakArea.Enabled = false;
                        m_rdBtnPeakHeigth.Checked = true;
                    }

                    
                    // This runs after both the width option and any forced intensity change, so
                    // the icons and validation match the combined state.
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
            }
        }

        private void OnPeakIntensityCheckedChanged(object sender, EventArgs e)
        {
            if (m_CurrentPSet != null)
            {
                RadioButton radBtn = sender as RadioButton;

                if (radBtn != null && radBtn.Checked)
                {
                    // Any checked button other than the height button, which here means the area
                    // button, stores AllowHeight as false.
                    m_CurrentPSet.AllowHeight = (radBtn == m_rdBtnPeakHeigth);
                    

                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
            }
        }

        private void m_chkBoxAbsIntensity_Click(object sender, EventArgs e)
        {
            // Click fires after the check box has toggled, so Checked already holds the new state.
            // m_CurrentPSet must already be assigned when this runs.
            if (m_chkBoxAbsIntensity.Checked)
            {
                m_CurrentPSet.AllowAbsoluteIntensity = true;
                m_txtBoxAbsIntensity.Enabled = true;
            }
            else
            {
                // Only the flag is turned off and the threshold stays in the set, so checking the
                // box again brings back the earlier threshold.
                m_CurrentPSet.AllowAbsoluteIntensity = false;
                m_txtBoxAbsIntensity.Enabled = false;

                UIControlUtilities.ClearIcons(m_txtBoxAbsIntensity, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_chkBoxRelIntensity_Click(object sender, EventArgs e)
        {
            if (m_chkBoxRelIntensity.Checked)
            {
                m_CurrentPSet.AllowPctIntensity = true;
                m_txtBoxRelIntensity.Enabled = true;
            }
            else
            {
                // As with the absolute filter, the stored percentage threshold is kept when the
                // flag is turned off.
                m_CurrentPSet.AllowPctIntensity = false;
                m_txtBoxRelIntensity.Enabled = false;

                UIControlUtilities.ClearIcons(m_txtBoxRelIntensity, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_chkBoxMaxNumOfPeaks_Click(object sender, EventArgs e)
        {
            if (m_chkBoxMaxNumOfPeaks.Checked)
            {
                m_CurrentPSet.AllowPeakCount = true;
                m_txtBoxMaxNumOfPeaks.Enabled = true;
            }
            else
            {
                // The stored maximum count is kept as well; only AllowPeakCount and the box's
                // enabled state change.
                m_CurrentPSet.AllowPeakCount = false;
                m_txtBoxMaxNumOfPeaks.Enabled = false;
                UIControlUtilities.ClearIcons(m_txtBoxMaxNumOfPeaks, m_ErrorProvider,
                    m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
            
        }

        /// <summary>
        /// Validate the value of the text box.
        /// </summary>
        private void OnTextValueValidating(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Get the value from the sender
            if (
                UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSet,
                m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {

                // The icons and validation are refreshed only when AssignValueToParameter returns
                // true. m_ErrorInfo is passed by value here, so that call cannot replace this
                // control's copy of the string.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            
        }

        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // sender is one of the three threshold text boxes, because only they subscribe this
            // handler to KeyPress.
            Control ctrl = sender as Control;

            // If the box shows an error or a warning, its icons are cleared and the event fires on
            // every such keystroke. Otherwise the event fires only for the first clean keystroke.
            // For example, typing three characters into a clean box raises one event, and later
            // keystrokes raise none until ParameterSets is assigned again.
            if (m_ErrorProvider.GetError(ctrl) != "" || m_WarningProvider.GetError(ctrl) != "")
            {
                UIControlUtilities.ClearIcons(ctrl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                    m_ToolTip);

                // The event is raised through EventHelper.FireEventAsynchronously, with this
                // control as sender and empty arguments. This branch does not set m_EventRaised,
                // so a later clean keystroke can still fire once.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });

            }
            else
            {
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
            
            
        }

    }
}
