/*
 * Shows ten numeric scoring settings of a PSetIdentityScoring pair in text boxes, grouped as
 * expected data variation and contributions to the overall score, and hands each edited box with
 * the current set to UIControlUtilities.AssignValueToParameter. The host supplies sets through
 * ParameterSets, which picks the first reference whose original and current sets are both
 * PSetIdentityScoring, then fills labels and text boxes, marks fields that differ from the
 * original and shows validation errors and warnings. Each box commits on Validating and, on
 * KeyPress, raises PartialDataChangeEvent before anything is committed. Default and Reset reload
 * the text and repeat the change and validation marking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Advanced formula calculator settings: expected data variation and contributions to the overall score.
    /// </summary>
    public class FormulaCalculatorAdvancedControl : BaseUIParamControl, IParamControl
    {

        // Switch controlling the display of trace messages.
        private static TraceSwitch ts = new System.Diagnostics.TraceSwitch("FormulaCalculatorAdvancedControl",
          "FormulaCalculatorAdvancedControl debugging");

        // parameter set that contains original values
        private PSetIdentityScoring m_OriginalParamSet;
        // parameter set that contains the values being set by this control
        private PSetIdentityScoring m_CurrentParamSet;

        // true once the partial data change event has been raised for the current parameter sets.
        private bool m_EventRaised;

        /// <summary>
        /// Parameter keys kept in the same order as m_ListOfControls, so index i of this list names
        /// the parameter of control i; both lists must be extended at the same position when a
        /// field is added.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// Text boxes matched by index to m_ListOfKeys; also the set that ResetErrorState clears.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Backing delegate for PartialDataChangeEvent; it is only replaced through the
        /// compare-and-swap loops in the event accessors and is read directly when firing.
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeHandler;

        /// <summary>
        /// Starts true and is only read or written through IParamControl.ShowErrorProviderIcons.
        /// </summary>
        bool m_ShowErrorProviderIcons = true;

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public FormulaCalculatorAdvancedControl()
        {
            // InitializeComponent must run first, because the next two calls tag the text boxes
            // and subscribe to them, and the boxes exist only after it has run.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // The timer is subscribed here, outside EnableEventHandlers, so the Disable/Enable
            // pair in PopulateUIControl never adds or removes it.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            // One slot, because this control works with a single original/current pair; the
            // ParameterSets setter writes that pair into slot 0.
            m_PSets = new PSetReferences[1];
        }
        #endregion

        #region IParamControl

        /// <summary>
        /// Force validation of all number fields in this control.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Delegates to the base class, which holds the forced-validation logic for this
            // control's number fields.
            DoForcedValidation();
        }

        /// <summary>
        /// Returns true if the parameter sets are equal.  Nulls are considered equal.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The comparison itself is done by the base class.
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Sets the control to the default values.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Nothing is repainted or revalidated when the base class reports that the sets were
            // not set to defaults.
            if (SetParameterSetsToDefault())
            {
                // Refreshes the boxes from the current set first, so the change and validation
                // steps below see the new text and values.
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                // Errors are cleared before ValidateCurrentParameterSet runs, so only problems of
                // the new values are shown afterwards.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Get the error message from parameter validation.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // Filled by ValidateCurrentParameterSet, which passes m_ErrorInfo by ref to each
            // ProcessInvalidParameter call.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Check to see if the current sets are valid.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Sets the control to the initial values.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Same sequence as Default: nothing is refreshed unless the base class reports that
            // the reset happened.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Not supported by this control; use ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // Both the getter and the setter throw, so callers must go through ParameterSets
                // to reach the sets.
                throw new NotSupportedException();
            }
            set
            {

                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Not supported by this control; use ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                // Same as CurrentParameterSet: any access throws NotSupportedException.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Passes the parameter sets to this control.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                // Returns the one-slot array whose entry 0 holds the pair last accepted by the
                // setter.
                return m_PSets;
            }
            set
            {
                // A null array is ignored and leaves the current sets and display untouched.
                if (value != null)
                {
                    // Both locals are overwritten per reference, so after the loop they hold a
                    // usable pair only if the loop ended at the break.
                    PSetIdentityScoring setOriginalIdentityScoring = null;
                    PSetIdentityScoring setCurrentIdentityScoring = null;

                    // iterate through the references passed.  Only assign the ones
                    // we are interested in.
                    foreach (PSetReferences references in value)
                    {
                        // assign the original pset
                        setOriginalIdentityScoring = references.OriginalPSet as PSetIdentityScoring;
                        // A reference whose original is not a PSetIdentityScoring is skipped and
                        // its current set is not examined.
                        if (setOriginalIdentityScoring != null)
                        {
                            // assign the current pset
                            setCurrentIdentityScoring = references.CurrentPSet as PSetIdentityScoring;
                            // Breaking here keeps the first matching reference; later references
                            // are not examined.
                            if (setCurrentIdentityScoring != null)
                            {
                                // get out of the loop
                                break;
                            }
                        }
                    }
                    // Example: for references [X with a non-scoring original, Y with both sets
                    // PSetIdentityScoring], Y is taken; if no reference matches, including an
                    // empty array, the earlier sets and the screen stay as they were.
                    if (setOriginalIdentityScoring != null && setCurrentIdentityScoring != null)
                        // Finish assigning the sets.
                    {
                        m_OriginalParamSet = setOriginalIdentityScoring;
                        m_CurrentParamSet = setCurrentIdentityScoring;
                        // Mirrors the accepted pair into slot 0 so the getter returns the same
                        // sets this control edits.
                        m_PSets[0].OriginalPSet = m_OriginalParamSet;
                        m_PSets[0].CurrentPSet = m_CurrentParamSet;
                        // Labels read DisplayName from m_CurrentParamSet, so this call must follow
                        // the assignment above.
                        DisplayLabels();
                        PopulateUIControl(m_CurrentParamSet);
                        CheckForChangesAndSetIcon();
                        // Validation runs after the change icons are set, so error and warning
                        // marks are applied last.
                        ValidateCurrentParameterSet();
                        // Clearing the flag lets the first keystroke after new sets raise
                        // PartialDataChangeEvent again; Reset and Default leave the flag as it is.
                        m_EventRaised = false;
                    }
                }
            }
        }

        /// <summary>
        /// Property used to indicate if the Error Provider icons should be displayed.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                // Default is true from the field initializer.
                return m_ShowErrorProviderIcons;
            }

            set
            {
                // Only the flag is stored; the shown code does not repaint or clear any icon when
                // it changes.
                m_ShowErrorProviderIcons = value;
            }
        }
	
        #endregion

        #region Event
          /// <summary>
        /// Event passed upon change of the data of the control, Not including changes to validaitonStatus 
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent 
        {  
            add             
            {
                ParamControlPartialDataEventHandler combined;
                ParamControlPartialDataEventHandler previous;
                // Retries until no other thread has replaced the handler field between the read and the swap.
                // This keeps concurrent subscriptions and removals from being lost.
                do {
                    previous = m_PartialDataChangeHandler;
                    combined = (ParamControlPartialDataEventHandler) Delegate.Combine(previous, value);
                } while (System.Threading.Interlocked.CompareExchange(ref m_PartialDataChangeHandler, combined, previous) != previous);
            }

            remove 
            {
                // Same retry scheme as add: the swap succeeds only if the field still holds the
                // value read at the start of the pass, otherwise the removal is recomputed.
                ParamControlPartialDataEventHandler reduced;
                ParamControlPartialDataEventHandler previous;
                do {
                    previous = m_PartialDataChangeHandler;
                    // Delegate.Remove returns null once the last handler is gone, so the field can
                    // become null again and firing code must tolerate that.
                    reduced = (ParamControlPartialDataEventHandler) Delegate.Remove(previous, value);
                } while (System.Threading.Interlocked.CompareExchange(ref m_PartialDataChangeHandler, reduced, previous) != previous);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Associates UI controls with their respective parameters. 
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each text box carries its parameter key in Tag, linking the box to one entry of the
            // parameter set.
            m_txtMSMassMDa.Tag = PSetFormulaCalculator.KeyMsMassCoeffMDa;
            m_txtMSMassPpm.Tag = PSetFormulaCalculator.KeyMsMassCoeffPpm;
            m_txtMSAbundance.Tag = PSetIdentityScoring.KeyMsAbundSigmaPct;
            m_txtMSMSMassMDa.Tag = PSetFormulaCalculator.KeyMsMsMassCoeffMDa;
            m_txtMSMSMassPpm.Tag = PSetFormulaCalculator.KeyMsMsMassCoeffPpm;
            m_txtSpacingScore.Tag = PSetIdentityScoring.KeyIsoSpacingWt;
            m_txtAbundanceScore.Tag = PSetIdentityScoring.KeyIsoAbundWt;
            m_txtMassScore.Tag = PSetIdentityScoring.KeyMassWt;
            m_txtRtTimeScore.Tag = PSetIdentityScoring.KeyRtWt;
            m_txtRtError.Tag = PSetIdentityScoring.KeyRententionTimeError;
            
            // The key order here, with the abundance, mass and spacing weights in that sequence,
            // must match the control order added below.
            m_ListOfKeys.Add(PSetIdentityScoring.KeyMsMassCoeffMDa);
            m_ListOfKeys.Add(PSetIdentityScoring.KeyMsMassCoeffPpm);
            m_ListOfKeys.Add(PSetIdentityScoring.KeyMsAbundSigmaPct);
            m_ListOfKeys.Add(PSetIdentityScoring.KeyMsMsMassCoeffMDa);
            m_ListOfKeys.Add(PSetIdentityScoring.KeyMsMsMassCoeffPpm);
            m_ListOfKeys.Add(PSetIdentityScoring.KeyIsoAbundWt);
            m_ListOfKeys.Add(PSetIdentityScoring.KeyMassWt);
            m_ListOfKeys.Add(PSetIdentityScoring.KeyIsoSpacingWt);
            m_ListOfKeys.Add(PSetIdentityScoring.KeyRtWt);
            m_ListOfKeys.Add(PSetIdentityScoring.KeyRententionTimeError);            

            // Same order as m_ListOfKeys; the pairs are passed together to
            // SetErrorAndWarningProviderForControls.
            m_ListOfControls.Add(m_txtMSMassMDa);
            m_ListOfControls.Add(m_txtMSMassPpm);
            m_ListOfControls.Add(m_txtMSAbundance);
            m_ListOfControls.Add(m_txtMSMSMassMDa);
            m_ListOfControls.Add(m_txtMSMSMassPpm);
            m_ListOfControls.Add(m_txtAbundanceScore);
            m_ListOfControls.Add(m_txtMassScore);
            m_ListOfControls.Add(m_txtSpacingScore);
            m_ListOfControls.Add(m_txtRtTimeScore);
            m_ListOfControls.Add(m_txtRtError);
        }

        /// <summary>
        /// Enables event handlers to various events. 
        /// </summary>
        private void EnableEventHandlers()
        {
            // Validating is where an edited value is handed to the parameter set and rechecked.
            m_txtMSMassMDa.Validating += OnTextValidating;
            m_txtMSMassPpm.Validating += OnTextValidating;
            m_txtMSAbundance.Validating += OnTextValidating;
            m_txtMSMSMassMDa.Validating += OnTextValidating;
            m_txtMSMSMassPpm.Validating += OnTextValidating;
            m_txtSpacingScore.Validating += OnTextValidating;
            m_txtAbundanceScore.Validating += OnTextValidating;
            m_txtMassScore.Validating += OnTextValidating;
            m_txtRtTimeScore.Validating += OnTextValidating;
            m_txtRtError.Validating += OnTextValidating;

            // KeyPress fires on each typed character, before the value is committed, so hosts
            // learn of edits in progress.
            m_txtMSMassMDa.KeyPress += ThrowPartialDataChangeEvent;
            m_txtMSMassPpm.KeyPress += ThrowPartialDataChangeEvent;
            m_txtMSAbundance.KeyPress += ThrowPartialDataChangeEvent;
            m_txtMSMSMassMDa.KeyPress += ThrowPartialDataChangeEvent;
            m_txtMSMSMassPpm.KeyPress += ThrowPartialDataChangeEvent;
            m_txtSpacingScore.KeyPress += ThrowPartialDataChangeEvent;
            m_txtAbundanceScore.KeyPress += ThrowPartialDataChangeEvent;
            m_txtMassScore.KeyPress += ThrowPartialDataChangeEvent;
            m_txtRtTimeScore.KeyPress += ThrowPartialDataChangeEvent;
            m_txtRtError.KeyPress += ThrowPartialDataChangeEvent;

            // Mouse-downs on either group box are forwarded to this control's own OnMouseDown.
            groupBox1.MouseDown += OnMouseDownOnGroupBox;
            groupBox2.MouseDown += OnMouseDownOnGroupBox;
        }

        /// <summary>
        /// Disables event handlers to various events.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Must mirror EnableEventHandlers exactly; any handler left out here would be added a
            // second time when Enable runs again.
            m_txtMSMassMDa.Validating -= OnTextValidating;
            m_txtMSMassPpm.Validating -= OnTextValidating;
            m_txtMSAbundance.Validating -= OnTextValidating;
            m_txtMSMSMassMDa.Validating -= OnTextValidating;
            m_txtMSMSMassPpm.Validating -= OnTextValidating;
            m_txtSpacingScore.Validating -= OnTextValidating;
            m_txtAbundanceScore.Validating -= OnTextValidating;
            m_txtMassScore.Validating -= OnTextValidating;
            m_txtRtTimeScore.Validating -= OnTextValidating;
            m_txtRtError.Validating -= OnTextValidating;

            m_txtMSMassMDa.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtMSMassPpm.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtMSAbundance.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtMSMSMassMDa.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtMSMSMassPpm.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtSpacingScore.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtAbundanceScore.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtMassScore.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtRtTimeScore.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtRtError.KeyPress -= ThrowPartialDataChangeEvent;

            groupBox1.MouseDown -= OnMouseDownOnGroupBox;
            groupBox2.MouseDown -= OnMouseDownOnGroupBox;
        }
        /// <summary>
        /// Display labels of score fields. The display labels need to be read from the parameter set.
        /// </summary>
        private void DisplayLabels()
        {
            // Score labels take DisplayName from the parameter set rather than from resources, so
            // they follow whatever names the set defines.
            m_lblAbundanceScore.Text = m_CurrentParamSet[PSetIdentityScoring.KeyIsoAbundWt].DisplayName;
            m_lblMassScore.Text = m_CurrentParamSet[PSetIdentityScoring.KeyMassWt].DisplayName;
            m_lblSpacingScore.Text = m_CurrentParamSet[PSetIdentityScoring.KeyIsoSpacingWt].DisplayName;
            m_lblRtScore.Text = m_CurrentParamSet[PSetIdentityScoring.KeyRtWt].DisplayName;
            m_lblRtError.Text = m_CurrentParamSet[PSetIdentityScoring.KeyRententionTimeError].DisplayName;

            // Remaining captions and unit labels come from resources; units are shared, so two
            // labels each show MDa and ppm.
            groupBox1.Text = Properties.Resources.FormulaCalculatorAdvancedControl_ContributionToOverallScore;
            groupBox2.Text = Properties.Resources.FormulaCalculatorAdvancedControl_ExpectedDataVariation;

            label1.Text = Properties.Resources.FormulaCalculatorAdvancedControl_MSMass;
            label2.Text = Properties.Resources.FormulaCalculatorAdvancedControl_MSIsotopeAbundance;
            label3.Text = Properties.Resources.FormulaCalculatorAdvancedControl_MSMSMass;
            label4.Text = Properties.Resources.MDa;
            label8.Text = Properties.Resources.MDa;
            label6.Text = Properties.Resources.Ppm;
            label11.Text = Properties.Resources.Ppm;
            label7.Text = Properties.Resources.Percent;
            label5.Text = Properties.Resources.Plus;
            label9.Text = Properties.Resources.Plus;
            m_lblRtErrorUnit.Text = Properties.Resources.min;
        }

        /// <summary>
        /// Populates the controls in the UI.
        /// </summary>
        protected virtual void PopulateUIControl(PSetIdentityScoring paramSet)
        {
            // Handlers are detached while text is written and reattached at the end, even when
            // paramSet is null, so each box keeps exactly one subscription per handler.
            DisableEventHandlers();
            // A null set leaves the existing text in every box unchanged.
            if (paramSet != null)
            {
                // Each value is read by key as a DoubleParameter and shown through ValueString;
                // the same pattern repeats for all ten boxes.
                m_txtMSMassMDa.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyMsMassCoeffMDa] as DoubleParameter).ValueString;
                m_txtMSMassPpm.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyMsMassCoeffPpm] as DoubleParameter).ValueString;
                m_txtMSAbundance.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyMsAbundSigmaPct] as DoubleParameter).ValueString;
                m_txtMSMSMassMDa.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyMsMsMassCoeffMDa] as DoubleParameter).ValueString;
                m_txtMSMSMassPpm.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyMsMsMassCoeffPpm] as DoubleParameter).ValueString;
                m_txtSpacingScore.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyIsoSpacingWt] as DoubleParameter).ValueString;
                m_txtAbundanceScore.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyIsoAbundWt] as DoubleParameter).ValueString;
                m_txtMassScore.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyMassWt] as DoubleParameter).ValueString;
                m_txtRtTimeScore.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyRtWt] as DoubleParameter).ValueString;
                m_txtRtError.Text = (((ParameterSet)paramSet)[PSetIdentityScoring.KeyRententionTimeError] as DoubleParameter).ValueString;
            }
            // Reattaches the handlers removed at the start of the method.
            EnableEventHandlers();
        }

        /// <summary>
        /// Validate the current parameter set.
        /// </summary>
        protected virtual void ValidateCurrentParameterSet()
        {
            // Validate the values in the current valid ranges, hard and soft. 
            if (m_CurrentParamSet.Validate())
            {
                // Set error/warning provider only if it has errors or warnings.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider,
                   m_WarningProvider);
            }
            else
            {
                // Set error/warning provider only if it has errors or warnings.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMSMassMDa, m_ErrorProvider, m_ChangeProvider
                    , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                // The remaining boxes are processed the same way, one call per box, each able to
                // update m_ErrorInfo through the ref argument and to set error, warning or change
                // icons and tooltip on its own box.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMSMassPpm, m_ErrorProvider, m_ChangeProvider
                   , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMSAbundance, m_ErrorProvider, m_ChangeProvider
                   , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMSMSMassMDa, m_ErrorProvider, m_ChangeProvider
                   , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMSMSMassPpm, m_ErrorProvider, m_ChangeProvider
                   , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMassScore, m_ErrorProvider, m_ChangeProvider
                   , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtAbundanceScore, m_ErrorProvider, m_ChangeProvider
                   , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtSpacingScore, m_ErrorProvider, m_ChangeProvider
                   , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtRtTimeScore, m_ErrorProvider, m_ChangeProvider
                   , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtRtError, m_ErrorProvider, m_ChangeProvider
                   , m_WarningProvider, ref m_ErrorInfo, m_ToolTip);                                          
            }
        }


        /// <summary>
        /// Resets the error information for all the controls to the state at the time this control was loaded.
        /// </summary>
        protected virtual void ResetErrorState()
        {
            // The utility takes an array, so the list is copied on each call; all ten boxes are
            // covered.
            Control[] controlArray = m_ListOfControls.ToArray();
            UIControlUtilities.ResetErrorState(controlArray, m_ErrorProvider);
        }


        /// <summary>
        /// Check the parameter set to see if any changes have been made and set the error provider change icon. 
        /// </summary>
        protected virtual void CheckForChangesAndSetIcon()
        {
            // Reused for each field; it carries the original value in ExtendedValueString form for
            // the icon tooltip.
            string originalValue = "";

            // Reads from m_OriginalParamSet, so this method needs the original set to be assigned
            // before it is called.
            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyMsMassCoeffMDa]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtMSMassMDa
               , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            // Each following pair repeats the same step: original value of one key, then a change
            // check of that box against both sets.
            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyMsMassCoeffPpm]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtMSMassPpm
              , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyMsAbundSigmaPct]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtMSAbundance
             , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyMsMsMassCoeffMDa]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtMSMSMassMDa
             , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyMsMsMassCoeffPpm]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtMSMSMassPpm
             , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            // Spacing, abundance and mass weights are checked here in that order, unlike their
            // order in m_ListOfKeys; each call is independent, so the order has no effect.
            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyIsoSpacingWt]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtSpacingScore
             , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyIsoAbundWt]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtAbundanceScore
             , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyMassWt]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtMassScore
             , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyRtWt]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtRtTimeScore
             , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);

            // Retention time error is the last of the ten fields checked.
            originalValue = ((m_OriginalParamSet[PSetIdentityScoring.KeyRententionTimeError]) as DoubleParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_txtRtError
             , m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Timer tick event handler.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void m_Timer_Tick(Object sender, EventArgs e)
        {
            // Increments the opacities during tick.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clears the icons for the control.
        /// </summary>
        /// <param name="control"></param>
        private void ClearIcons(Control control)
        {
            // Clear icons of the source control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// TextBox Validating Event Handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTextValidating(Object sender, CancelEventArgs e)
        {
            // AssignValueToParameter also receives the CancelEventArgs, so it can hold focus in
            // the box when the entered text is rejected.
            bool success = false;
            success = UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider
                   , m_ErrorInfo, e, m_ToolTip);

            // Only an accepted value triggers the recheck; a rejected one leaves the change and
            // validation icons as the utility left them.
            if (success)
            {
                // Change icons are refreshed before validation, so any error or warning icon from
                // validation is applied after them.
                CheckForChangesAndSetIcon();
                // Show error icons only for the invalid ones.
                ValidateCurrentParameterSet();                
            }
           
        }


        /// <summary>
        /// Throw the partial data change event upon change without leaving the control.
        /// </summary>
        private void ThrowPartialDataChangeEvent(Object sender, KeyPressEventArgs e)
        {
            // Every subscribed sender is a TextBox, so the cast yields the box that received the
            // key.
            Control sourceControl = sender as Control;

            // A box already showing an error or warning text takes this path: its icons are
            // cleared and the event fires on every keystroke, whatever m_EventRaised holds.
            if (m_ErrorProvider.GetError(sourceControl) != "" || m_WarningProvider.GetError(sourceControl) != "")
            {
                //Get rid of icons that do not correspond to change in value of the control
                ClearIcons(sourceControl);

                // Throw partial data event
                EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, new object[] { this, System.EventArgs.Empty });
                // Returns without setting m_EventRaised, so a keystroke in a box without marks can
                // still raise the once-only event later.
                return;
            }

            // For boxes without marks the event fires only once per accepted pair; example: three
            // keystrokes in a clean box raise it once, on the first.
            if (!m_EventRaised)
            {
                // Passes the current handler delegate with this control as sender and
                // EventArgs.Empty as arguments.
                EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, new object[] { this, System.EventArgs.Empty });
                // Set after firing; only the ParameterSets setter clears it again.
                m_EventRaised = true;
            }

        }

        /// <summary>
        /// Handles the MouseDown event for the group box.
        /// </summary>
        /// <param name="sender">Mouse down event sender.</param>
        /// <param name="e">Mouse down event data.</param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // The event args are passed on unchanged, so the location they carry is relative to
            // the group box, not to this control.
            base.OnMouseDown(e);
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>        
        protected override void Dispose(bool disposing)
        {
            // The designer container is only disposed on an explicit Dispose call and when it
            // exists.
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            
            // Runs in every case, so the base class releases its own resources whether or not
            // disposing is true.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulaCalculatorAdvancedControl));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_lblRtErrorUnit = new System.Windows.Forms.Label();
            this.m_txtRtError = new System.Windows.Forms.TextBox();
            this.m_lblRtError = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.m_txtMSMSMassMDa = new System.Windows.Forms.TextBox();
            this.m_txtMSMSMassPpm = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.m_txtMSAbundance = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_txtMSMassPpm = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtMSMassMDa = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_txtRtTimeScore = new System.Windows.Forms.TextBox();
            this.m_lblRtScore = new System.Windows.Forms.Label();
            this.m_lblSpacingScore = new System.Windows.Forms.Label();
            this.m_txtSpacingScore = new System.Windows.Forms.TextBox();
            this.m_lblAbundanceScore = new System.Windows.Forms.Label();
            this.m_txtAbundanceScore = new System.Windows.Forms.TextBox();
            this.m_lblMassScore = new System.Windows.Forms.Label();
            this.m_txtMassScore = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_lblRtErrorUnit);
            this.groupBox2.Controls.Add(this.m_txtRtError);
            this.groupBox2.Controls.Add(this.m_lblRtError);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.m_txtMSMSMassMDa);
            this.groupBox2.Controls.Add(this.m_txtMSMSMassPpm);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.m_txtMSAbundance);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.m_txtMSMassPpm);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.m_txtMSMassMDa);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_lblRtErrorUnit
            // 
            resources.ApplyResources(this.m_lblRtErrorUnit, "m_lblRtErrorUnit");
            this.m_lblRtErrorUnit.Name = "m_lblRtErrorUnit";
            // 
            // m_txtRtError
            // 
            resources.ApplyResources(this.m_txtRtError, "m_txtRtError");
            this.m_txtRtError.Name = "m_txtRtError";
            // 
            // m_lblRtError
            // 
            resources.ApplyResources(this.m_lblRtError, "m_lblRtError");
            this.m_lblRtError.Name = "m_lblRtError";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // m_txtMSMSMassMDa
            // 
            resources.ApplyResources(this.m_txtMSMSMassMDa, "m_txtMSMSMassMDa");
            this.m_txtMSMSMassMDa.Name = "m_txtMSMSMassMDa";
            // 
            // m_txtMSMSMassPpm
            // 
            resources.ApplyResources(this.m_txtMSMSMassPpm, "m_txtMSMSMassPpm");
            this.m_txtMSMSMassPpm.Name = "m_txtMSMSMassPpm";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // m_txtMSAbundance
            // 
            resources.ApplyResources(this.m_txtMSAbundance, "m_txtMSAbundance");
            this.m_txtMSAbundance.Name = "m_txtMSAbundance";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // m_txtMSMassPpm
            // 
            resources.ApplyResources(this.m_txtMSMassPpm, "m_txtMSMassPpm");
            this.m_txtMSMassPpm.Name = "m_txtMSMassPpm";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_txtMSMassMDa
            // 
            resources.ApplyResources(this.m_txtMSMassMDa, "m_txtMSMassMDa");
            this.m_txtMSMassMDa.Name = "m_txtMSMassMDa";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_txtRtTimeScore);
            this.groupBox1.Controls.Add(this.m_lblRtScore);
            this.groupBox1.Controls.Add(this.m_lblSpacingScore);
            this.groupBox1.Controls.Add(this.m_txtSpacingScore);
            this.groupBox1.Controls.Add(this.m_lblAbundanceScore);
            this.groupBox1.Controls.Add(this.m_txtAbundanceScore);
            this.groupBox1.Controls.Add(this.m_lblMassScore);
            this.groupBox1.Controls.Add(this.m_txtMassScore);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_txtRtTimeScore
            // 
            resources.ApplyResources(this.m_txtRtTimeScore, "m_txtRtTimeScore");
            this.m_txtRtTimeScore.Name = "m_txtRtTimeScore";
            // 
            // m_lblRtScore
            // 
            resources.ApplyResources(this.m_lblRtScore, "m_lblRtScore");
            this.m_lblRtScore.Name = "m_lblRtScore";
            // 
            // m_lblSpacingScore
            // 
            resources.ApplyResources(this.m_lblSpacingScore, "m_lblSpacingScore");
            this.m_lblSpacingScore.Name = "m_lblSpacingScore";
            // 
            // m_txtSpacingScore
            // 
            resources.ApplyResources(this.m_txtSpacingScore, "m_txtSpacingScore");
            this.m_txtSpacingScore.Name = "m_txtSpacingScore";
            // 
            // m_lblAbundanceScore
            // 
            resources.ApplyResources(this.m_lblAbundanceScore, "m_lblAbundanceScore");
            this.m_lblAbundanceScore.Name = "m_lblAbundanceScore";
            // 
            // m_txtAbundanceScore
            // 
            resources.ApplyResources(this.m_txtAbundanceScore, "m_txtAbundanceScore");
            this.m_txtAbundanceScore.Name = "m_txtAbundanceScore";
            // 
            // m_lblMassScore
            // 
            resources.ApplyResources(this.m_lblMassScore, "m_lblMassScore");
            this.m_lblMassScore.Name = "m_lblMassScore";
            // 
            // m_txtMassScore
            // 
            resources.ApplyResources(this.m_txtMassScore, "m_txtMassScore");
            this.m_txtMassScore.Name = "m_txtMassScore";
            // 
            // FormulaCalculatorAdvancedControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Name = "FormulaCalculatorAdvancedControl";
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer container released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Designer-created controls follow; most are protected internal so derived controls and
        /// code in the same assembly can reach them, while groupBox1, m_lblRtScore and m_lblRtError
        /// are private.
        /// </summary>
        protected internal System.Windows.Forms.GroupBox groupBox2;
        protected internal System.Windows.Forms.Label label11;
        protected internal System.Windows.Forms.Label label8;
        protected internal System.Windows.Forms.Label label9;
        protected internal System.Windows.Forms.TextBox m_txtMSMSMassMDa;
        protected internal System.Windows.Forms.TextBox m_txtMSMSMassPpm;
        protected internal System.Windows.Forms.Label label7;
        protected internal System.Windows.Forms.TextBox m_txtMSAbundance;
        protected internal System.Windows.Forms.Label label6;
        protected internal System.Windows.Forms.TextBox m_txtMSMassPpm;
        protected internal System.Windows.Forms.Label label5;
        protected internal System.Windows.Forms.Label label4;
        protected internal System.Windows.Forms.Label label1;
        protected internal System.Windows.Forms.TextBox m_txtMSMassMDa;
        protected internal System.Windows.Forms.Label label2;
        protected internal System.Windows.Forms.Label label3;
        /// <summary>
        /// Holds the four score-weight fields; its caption is set in DisplayLabels.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        protected internal System.Windows.Forms.Label m_lblSpacingScore;
        protected internal System.Windows.Forms.TextBox m_txtSpacingScore;
        protected internal System.Windows.Forms.Label m_lblAbundanceScore;
        protected internal System.Windows.Forms.TextBox m_txtAbundanceScore;
        protected internal System.Windows.Forms.Label m_lblMassScore;
        protected internal System.Windows.Forms.TextBox m_txtMassScore;
        private System.Windows.Forms.Label m_lblRtScore;
        protected internal System.Windows.Forms.TextBox m_txtRtTimeScore;
        private System.Windows.Forms.Label m_lblRtError;
        protected internal System.Windows.Forms.Label m_lblRtErrorUnit;
        /// <summary>
        /// Paired with m_lblRtError, whose caption comes from the parameter set, and
        /// m_lblRtErrorUnit, whose unit text comes from resources.
        /// </summary>
        protected internal System.Windows.Forms.TextBox m_txtRtError;
        #endregion
			
    }

}
