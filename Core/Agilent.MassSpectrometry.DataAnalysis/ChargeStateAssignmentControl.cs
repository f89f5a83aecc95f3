/*
 * A WinForms editor for charge state assignment settings: isotope peak spacing tolerances
 * (absolute and ppm), the isotope model, an optional maximum charge state, and whether unknowns
 * count as singly charged. Assigning ParameterSets captures an original and a current
 * PSetChargeStateAssignment and fills the controls from the current one. User edits go through the
 * event handlers into the current set. Each handler then calls CheckForChangesAndSetIcon, which
 * compares against the original, and ValidateCurrentParameterSet, which marks invalid values.
 * Handlers are detached while controls are filled programmatically, and typing in the text boxes
 * raises PartialDataChangeEvent asynchronously.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class ChargeStateAssignmentControl : BaseUIParamControl, IParamControl
    {
        #region Private Constants
        /// <summary>
        /// Gates the Trace.WriteLineIf calls in the interface methods at info level.
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("ChargeStateAssignmentControl", "ChargeStateAssignmentControl debugging");
        #endregion

        #region Private Members
        /// <summary>
        /// Baseline for the change icons; it is not written by this control. It is set only by the
        /// ParameterSets setter and used without null checks, so that setter must run before any
        /// comparison.
        /// </summary>
        private PSetChargeStateAssignment m_OriginalParamSet;
        /// <summary>
        /// The set the user edits through the handlers. Like the original, it is assigned only in
        /// the ParameterSets setter.
        /// </summary>
        private PSetChargeStateAssignment m_CurrentParamSet;
        /// <summary>
        /// Only stored and returned through IParamControl.ShowErrorProviderIcons.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Built once in AssociateControlsWithParameters and passed with m_ListOfControls to
        /// SetErrorAndWarningProviderForControls when the whole set validates.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<System.Windows.Forms.Control> m_ListOfControls = new List<System.Windows.Forms.Control>();
        /// <summary>
        /// Limits PartialDataChangeEvent to one raise per loaded parameter set while no error or
        /// warning icon is showing. The ParameterSets setter clears it.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// Kept from ParameterSets only so Control_VisibleChanged can decide whether the whole
        /// control is enabled.
        /// </summary>
        private PSetMassHunterProcessing m_PSetMHProcessing;
        #endregion

        #region Event Declarations
        /// <summary>
        /// Raised asynchronously from text box KeyPress, before the typed value is validated or
        /// written to the parameter set.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ChargeStateAssignmentControl() : base()
        {
            
            // The designer controls must exist before tags are assigned and handlers are attached
            // to them.
            InitializeComponent();
            AssociateControlsWithParameters();
            // Handlers are subscribed exactly once here. PopulateUIControl later removes them and
            // adds them back, keeping a single subscription.
            EnableEventHandlers();
            // One slot, which the ParameterSets setter fills at index 0 with the chosen original
            // and current sets.
            this.m_PSets = new PSetReferences[1];
            this.VisibleChanged += new EventHandler(Control_VisibleChanged);
        }
        #region IParamControl interface implementation

        /// <summary>
        /// Force data validation through various controls...
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Delegates to the base class helper.
            DoForcedValidation();
        }

        /// <summary>
        /// Do the current parameter set object and the original parameter set object contain
        /// the same data?
        /// </summary>
        /// <returns></returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The comparison itself is done by the base class helper.
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Set the parameters back to the default. This method is called when the user clicks
        /// the Set to Default button.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The controls are refreshed only when the base helper reports success. Populate runs
            // first so the controls show the new values. Then the change icons are recomputed, the
            // error icons are cleared, and validation runs last so it can add error icons back for
            // values that are still invalid.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Return the current error message. BaseUIParamControl has a member called m_ErrorInfo, which holds
        /// error information passed between the various methods.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // Filled by the ProcessInvalidParameter calls, which receive it by ref in
            // ValidateCurrentParameterSet.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Determine if the current parameter. set is in a valid state
        /// </summary>
        /// <returns></returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return (AreCurrentSetsValid());
        }

        /// <summary>
        /// Reset the parameters to their original values, the ones they had when the
        /// control was first shown in the app. This method is called when the user
        /// clicks the Reset button.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Uses the same refresh sequence as Default, and only when the base reset reports
            // success.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Set a number of ParameterSets - must be > 0 elements...
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null assignment is ignored, so the previously loaded sets stay in place.
                if (value != null)
                {
                    // A reference whose original and current are both PSetChargeStateAssignment
                    // becomes the edited pair, and a later match replaces an earlier one. A
                    // reference whose original is not of that type but whose current is a
                    // PSetMassHunterProcessing is kept for the enable check.
                    foreach (PSetReferences psr in value)
                    {
                        PSetChargeStateAssignment temp = psr.OriginalPSet as PSetChargeStateAssignment;
                        if (temp != null)
                        {
                            PSetChargeStateAssignment temp2 = psr.CurrentPSet as PSetChargeStateAssignment;
                            if (temp2 != null)
                            {
                                this.m_OriginalParamSet = psr.OriginalPSet as PSetChargeStateAssignment;
                                this.m_CurrentParamSet = psr.CurrentPSet as PSetChargeStateAssignment;
                                this.m_PSets[0].OriginalPSet = this.m_OriginalParamSet;
                                this.m_PSets[0].CurrentPSet = this.m_CurrentParamSet;
                                // Must follow the assignment, because the checkbox captions are
                                // read from m_CurrentParamSet display names.
                                DisplayLabels();
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                // Cleared so the first keystroke after a new set is loaded raises
                                // PartialDataChangeEvent again.
                                m_EventRaised = false;
                            }
                        }
                        else if(psr.CurrentPSet is PSetMassHunterProcessing)
                        {
                            // Replaced by each matching entry, so the last one in the array is
                            // kept.
                            this.m_PSetMHProcessing = psr.CurrentPSet as PSetMassHunterProcessing;                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets/Sets boolean which controls hiding and showing error provider icons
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
        #endregion //IParamControl interface implementation

        #region private methods

        /// <summary>
        /// Associate controls with parameter names
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each Tag holds the parameter key its control edits. A label shares the key of the
            // text box next to it.
            m_LabelAbsTolerance.Tag = PSetChargeStateAssignment.KeyAbsoluteTolerance;
            m_LabelRelTolerance.Tag = PSetChargeStateAssignment.KeyRelativeTolerance;
            m_TextAbsTolerance.Tag = PSetChargeStateAssignment.KeyAbsoluteTolerance;
            m_TextRelTolerance.Tag = PSetChargeStateAssignment.KeyRelativeTolerance;
            m_ChkBoxLimitChargeState.Tag = PSetChargeStateAssignment.KeyLimitMaxChargeState;
            m_TxtBoxMaxChargeState.Tag = PSetChargeStateAssignment.KeyMaximumChargeState;
            m_ChkBoxTreatUnknownSinglyCharged.Tag = PSetChargeStateAssignment.KeyTreatUnknownAsSinglyCharged;
            m_ComboIsotopeModel.Tag = PSetChargeStateAssignment.KeyIsotopeModel;
            // Seven keys, including KeyRecomputeOnChangedPeakList, which has no control on this
            // form.
            m_ListOfKeys.Add(PSetChargeStateAssignment.KeyAbsoluteTolerance);
            m_ListOfKeys.Add(PSetChargeStateAssignment.KeyRelativeTolerance);
            m_ListOfKeys.Add(PSetChargeStateAssignment.KeyRecomputeOnChangedPeakList);
            m_ListOfKeys.Add(PSetChargeStateAssignment.KeyMaximumChargeState);
            m_ListOfKeys.Add(PSetChargeStateAssignment.KeyLimitMaxChargeState);
            m_ListOfKeys.Add(PSetChargeStateAssignment.KeyTreatUnknownAsSinglyCharged);
            m_ListOfKeys.Add(PSetChargeStateAssignment.KeyIsotopeModel);
            // Six input controls, listed in a different order from the keys.
            m_ListOfControls.Add(this.m_ComboIsotopeModel);
            m_ListOfControls.Add(this.m_TextAbsTolerance);
            m_ListOfControls.Add(this.m_TextRelTolerance);
            m_ListOfControls.Add(this.m_ChkBoxLimitChargeState);
            m_ListOfControls.Add(this.m_TxtBoxMaxChargeState);
            m_ListOfControls.Add(this.m_ChkBoxTreatUnknownSinglyCharged);
        }

        /// <summary>
        /// Display the labels for the controls
        /// </summary>
        private void DisplayLabels()
        {
            // The checkbox captions come from the parameter set. All other captions come from
            // localized resources.
            this.m_ChkBoxLimitChargeState.Text = m_CurrentParamSet[PSetChargeStateAssignment.KeyLimitMaxChargeState].DisplayName;            
            this.m_ChkBoxTreatUnknownSinglyCharged.Text = m_CurrentParamSet[PSetChargeStateAssignment.KeyTreatUnknownAsSinglyCharged].DisplayName;
            
            this.m_LabelAbsTolerance.Text = Properties.Resources.ChargeStateAssignment_PkSpacTol;
            this.m_LabelMz.Text = Properties.Resources.ChargeStateAssignment_MZPlus;
            this.m_LabelRelTolerance.Text = Properties.Resources.Ppm;
            this.m_IsotopeModel.Text = Properties.Resources.ChargeStateAssignment_IsotopeModels;
            this.m_GrpBoxIsotope.Text = Properties.Resources.ChargeStateAssignment_IsotopeGrp;
            this.m_GrpBoxChargeState.Text = Properties.Resources.ChargeStateAssignment_ChargeState;
        }

        /// <summary>
        /// Populate the UI control.
        /// </summary>
        /// <param name="paramSet"></param>
        private void PopulateUIControl(PSetChargeStateAssignment paramSet)
        {
            // Detached so that programmatic changes, such as setting SelectedItem, do not run
            // m_ComboIsotopeModel_SelectedIndexChanged and write back into the set. When paramSet
            // is null the controls are left as they were, but the handlers are still reattached.
            DisableEventHandlers();
            if (paramSet != null)
            {
                this.m_TextAbsTolerance.Text = (paramSet[PSetChargeStateAssignment.KeyAbsoluteTolerance] as DoubleParameter).ValueString;
                this.m_TextRelTolerance.Text = (paramSet[PSetChargeStateAssignment.KeyRelativeTolerance] as DoubleParameter).ValueString;
                this.m_ChkBoxLimitChargeState.Checked = paramSet.LimitMaxChargeState;
                // The maximum text box is editable only while the limit is on.
                // CheckForChangesAndSetIcon relies on this Enabled state.
                this.m_TxtBoxMaxChargeState.Enabled = paramSet.LimitMaxChargeState;                
                this.m_TxtBoxMaxChargeState.Text = (paramSet[PSetChargeStateAssignment.KeyMaximumChargeState] as LongParameter).ValueString;
                // The checkbox and combo read m_CurrentParamSet rather than paramSet. Every call
                // in this file passes m_CurrentParamSet, so they agree.
                this.m_ChkBoxTreatUnknownSinglyCharged.Checked = this.m_CurrentParamSet.TreatUnknownAsSinglyCharged;
                // The combo is rebuilt from ValueChoices on each populate. Items are the
                // GetEnumString(…, true) texts, and the selection is made by matching the same
                // text, so the change handler can map text back to the enum value.
                m_ComboIsotopeModel.Items.Clear();
                IsotopeModelType[] modelTypes = (this.m_CurrentParamSet[PSetChargeStateAssignment.KeyIsotopeModel] as EnumParameter<IsotopeModelType>).ValueChoices;
                foreach (IsotopeModelType modelType in modelTypes)
                {
                    m_ComboIsotopeModel.Items.Add(
                        BaseUtilities.GetEnumString(modelType, true));
                }
                m_ComboIsotopeModel.SelectedItem = BaseUtilities.GetEnumString(
                    this.m_CurrentParamSet.IsotopeModel, true);                
            }
            EnableEventHandlers();
        }

        /// <summary>
        /// Enable event handlers on controls...
        /// </summary>
        private void EnableEventHandlers()
        {
            // Using += with a new delegate to the same method adds another subscription, and -=
            // removes one. These two methods must therefore be called in pairs, or handlers would
            // run more than once per event.
            this.m_TextAbsTolerance.Validating += new CancelEventHandler(ToleranceValidating);
            this.m_TextRelTolerance.Validating += new CancelEventHandler(ToleranceValidating);
            this.m_TextAbsTolerance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_TextRelTolerance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboIsotopeModel.SelectedIndexChanged += new EventHandler(m_ComboIsotopeModel_SelectedIndexChanged);
            this.m_ChkBoxLimitChargeState.Click += new EventHandler(m_ChkBoxLimitChargeState_Click);
            this.m_ChkBoxTreatUnknownSinglyCharged.Click += new EventHandler(m_ChkBoxTreatUnknownSinglyCharged_Click);
            this.m_TxtBoxMaxChargeState.Validating += new CancelEventHandler(m_TxtBoxMaxChargeState_Validating);
            this.m_TxtBoxMaxChargeState.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            // Mouse presses inside either group box are forwarded to this control's own
            // OnMouseDown.
            this.m_GrpBoxIsotope.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_GrpBoxChargeState.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
        }

        /// <summary>
        /// Disable event handlers on controls...
        /// </summary>
        private void DisableEventHandlers()
        {
            // Mirrors EnableEventHandlers one for one, so each handler ends with at most one
            // subscription.
            this.m_TextAbsTolerance.Validating -= new CancelEventHandler(ToleranceValidating);
            this.m_TextRelTolerance.Validating -= new CancelEventHandler(ToleranceValidating);
            this.m_TextAbsTolerance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_TextRelTolerance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_ComboIsotopeModel.SelectedIndexChanged -= new EventHandler(m_ComboIsotopeModel_SelectedIndexChanged);
            this.m_ChkBoxLimitChargeState.Click -= new EventHandler(m_ChkBoxLimitChargeState_Click);
            this.m_ChkBoxTreatUnknownSinglyCharged.Click -= new EventHandler(m_ChkBoxTreatUnknownSinglyCharged_Click);
            this.m_TxtBoxMaxChargeState.Validating -= new CancelEventHandler(m_TxtBoxMaxChargeState_Validating);
            this.m_TxtBoxMaxChargeState.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_GrpBoxIsotope.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_GrpBoxChargeState.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_Timer.Tick -= new EventHandler(m_Timer_Tick);
        }

        /// <summary>
        /// Validate the current parameter set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Call Validate on all parameters in the current parameter set.
            if (m_CurrentParamSet.Validate())
            {
                // When the whole set is valid, the helper updates the providers for the keyed
                // controls from the two lists.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // When the set is invalid, each of the six input controls is processed on its own,
                // and each call may rewrite m_ErrorInfo through ref.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextAbsTolerance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextRelTolerance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboIsotopeModel, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxTreatUnknownSinglyCharged, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxLimitChargeState, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxMaxChargeState, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Reset error state...
        /// </summary>
        private void ResetErrorState()
        {
            // Only the error provider is cleared for these six controls. Change and warning icons
            // are left alone.
            UIControlUtilities.ResetErrorState( new Control[]{m_TextAbsTolerance ,
                                                  m_TextRelTolerance,
                                                  m_ComboIsotopeModel,
                                                  m_ChkBoxLimitChargeState,
                                                  m_TxtBoxMaxChargeState,
                                                  m_ChkBoxTreatUnknownSinglyCharged},
                                                m_ErrorProvider);            
        }

        /// <summary>
        /// Check for changes and set icon...
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // The original value of each control is rendered as the text the helper compares
            // against. Doubles use ExtendedValueString, the enum uses GetEnumString, and booleans
            // become the Checked or Unchecked resource strings.
            string orignalParamSetValueString = (m_OriginalParamSet[PSetChargeStateAssignment.KeyAbsoluteTolerance] as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextAbsTolerance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, orignalParamSetValueString, m_ToolTip);
            orignalParamSetValueString = (m_OriginalParamSet[PSetChargeStateAssignment.KeyRelativeTolerance] as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextRelTolerance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, orignalParamSetValueString, m_ToolTip);
            orignalParamSetValueString = BaseUtilities.GetEnumString(m_OriginalParamSet.IsotopeModel, true);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboIsotopeModel, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, orignalParamSetValueString, m_ToolTip);
            if (m_OriginalParamSet.LimitMaxChargeState)
            {
                orignalParamSetValueString = Properties.Resources.Checked;
            }
            else
            {
                orignalParamSetValueString = Properties.Resources.Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxLimitChargeState, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, orignalParamSetValueString, m_ToolTip);
            if (m_OriginalParamSet.TreatUnknownAsSinglyCharged)
            {
                orignalParamSetValueString = Properties.Resources.Checked;
            }
            else
            {
                orignalParamSetValueString = Properties.Resources.Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxTreatUnknownSinglyCharged, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, orignalParamSetValueString, m_ToolTip);
            // The maximum charge state is compared only while its box is enabled. When the limit
            // is off, its icons are cleared so no stale change or error mark stays visible.
            if (m_TxtBoxMaxChargeState.Enabled)
            {
                orignalParamSetValueString = (m_OriginalParamSet[PSetChargeStateAssignment.KeyMaximumChargeState] as LongParameter).ValueString; 
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxMaxChargeState, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, orignalParamSetValueString, m_ToolTip);
            }
            else
            {
                ClearIcons(m_TxtBoxMaxChargeState);
            }
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Timer handling is left entirely to the shared helper, and this subscription is
            // toggled with the other handlers.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        private void Control_VisibleChanged(object sender, EventArgs e)
        {
            // The whole control is disabled when IsLMFESelected reports true for the stored
            // processing set. This is checked again on every visibility change, so changes to that
            // set take effect the next time the control is shown or hidden.
            this.Enabled = !IsLMFESelected(m_PSetMHProcessing);
        }

        private void m_ComboIsotopeModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox ctrl = sender as ComboBox;
            if (ctrl != null)
            {
                // Maps the displayed text back to the enum by comparing it with each choice's
                // GetEnumString(…, true). The first match wins. If nothing matches, IsotopeModel
                // is unchanged, but icons and validation still refresh.
                IsotopeModelType[] modelTypes = (this.m_CurrentParamSet[PSetChargeStateAssignment.KeyIsotopeModel] as EnumParameter<IsotopeModelType>).ValueChoices;
                string selectedName = ctrl.SelectedItem.ToString();
                foreach (IsotopeModelType modelType in modelTypes)
                {
                    string enumString = BaseUtilities.GetEnumString(modelType,true);
                    if (selectedName == enumString)
                    {
                        m_CurrentParamSet.IsotopeModel = modelType;
                        break;
                    }
                }                
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();                
            }
        }

        private void m_TxtBoxMaxChargeState_Validating(object sender, CancelEventArgs e)
        {
            // The text, the value and its string form are captured before parsing so any failure
            // can restore them. For example, "abc" raises FormatException, and a number beyond the
            // long range raises OverflowException, which is handled by the SystemException branch.
            string orgTxt = m_TxtBoxMaxChargeState.Text;
            long orgMaxChargeState = m_CurrentParamSet.MaximumChargeState;
            string orgNumStr = (m_CurrentParamSet[PSetChargeStateAssignment.KeyMaximumChargeState] as LongParameter).ValueString;
            try
            {
                long value = Convert.ToInt64(m_TxtBoxMaxChargeState.Text, CultureInfo.CurrentUICulture);
                m_CurrentParamSet.MaximumChargeState = value;
                // Suppose the stored value is 4 and the box still reads "4". Then HandleWarnings
                // decides, and when it returns false the cancel keeps focus in the box. If the
                // text differs from the stored string, HandleWarnings is not called, and icons and
                // validation simply refresh.
                if((orgTxt == orgNumStr) && (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, this.m_TxtBoxMaxChargeState)))
                {
                    e.Cancel = true;
                }
                else
                {
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();  
                }                              
            }
            catch (FormatException)
            {
                // Restores the previous value, shows a message built from the original parameter's
                // limit text, puts the old text back and cancels so focus stays.
                m_CurrentParamSet.MaximumChargeState = orgMaxChargeState;
                string message = String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ChargeStateAssignment_ValMustBe, m_OriginalParamSet[PSetChargeStateAssignment.KeyMaximumChargeState].LimitString(true));
                UIControlUtilities.UpdateControlStateOnException(this.m_TxtBoxMaxChargeState, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, message, m_ToolTip);
                m_TxtBoxMaxChargeState.Text = orgNumStr;
                e.Cancel = true;
            }
            catch (SystemException ex)
            {
                // Handles failures other than FormatException, such as OverflowException, and
                // shows the exception's own message. FormatException derives from SystemException,
                // so its catch has to come first.
                m_CurrentParamSet.MaximumChargeState = orgMaxChargeState;
                UIControlUtilities.UpdateControlStateOnException(this.m_TxtBoxMaxChargeState, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, ex.Message, m_ToolTip);
                m_TxtBoxMaxChargeState.Text = orgNumStr;
                e.Cancel = true;
            }
        }

        private void m_ChkBoxLimitChargeState_Click(object sender, EventArgs e)
        {
            // For an auto-checking CheckBox, Click is raised after Checked has already toggled, so
            // this reads the new state.
            this.m_CurrentParamSet.LimitMaxChargeState = m_ChkBoxLimitChargeState.Checked;
            // Must precede CheckForChangesAndSetIcon, which uses this Enabled state to decide
            // between comparing and clearing the maximum box.
            this.m_TxtBoxMaxChargeState.Enabled = m_CurrentParamSet.LimitMaxChargeState;                        
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void ToleranceValidating(object sender, CancelEventArgs e)
        {
            // The same handler serves both tolerance boxes, and the helper receives sender to tell
            // which one is being validated. m_ErrorInfo is passed by value here, so unlike the ref
            // calls, this call cannot replace it. Icons and validation refresh only when the
            // helper returns true.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void m_ChkBoxTreatUnknownSinglyCharged_Click(object sender, EventArgs e)
        {
            // The set is updated only when the sender is a CheckBox.
            CheckBox ctrl = sender as CheckBox;
            if (ctrl != null)
            {
                m_CurrentParamSet.TreatUnknownAsSinglyCharged = ctrl.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Throw a partial data event, asynchronously, on KeyPress.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control ctrl = sender as Control;

            // If the box shows an error or warning, the first keystroke clears its icons and
            // always raises the event. Later keystrokes find no icon and take the else branch,
            // which raises the event only if it has not been raised since the last load.
            if ((m_ErrorProvider.GetError(ctrl) != "") || (m_WarningProvider.GetError(ctrl) != ""))
            {
                ClearIcons(ctrl);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                if (!m_EventRaised)
                {
                    // Raised asynchronously with this control as sender and EventArgs.Empty, then
                    // marked so further typing stays quiet.
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
        }
        #endregion
    }
}
