/*
 * Edits the extraction settings of a PSetMassHunterProcessing parameter set through WinForms
 * controls: two optional ranges (RT and Mz) and a peak filter that uses either an SNR threshold or
 * an absolute height threshold. A host hands the sets in through IParamControl.ParameterSets,
 * which keeps the original and current set, fills the controls and marks changed values. User
 * edits flow back through the Click and Validating handlers, which write into the current set,
 * then call CheckForChangesAndSetIcon to compare it with the original and
 * ValidateCurrentParameterSet to place error or warning icons. Each editable control's Tag holds
 * its parameter key, and PopulateUIControl detaches every handler while it writes to the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class MFEExtractionParamsControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Debugging support
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("MFEExtractionParamsControl", "MFEExtractionParamsControl debugging");

        #region class variables
        /// <summary>
        /// Baseline set that is never written here; change icons and their tooltips compare the
        /// current set against it. Like m_CurrentParamSet it stays null until ParameterSets is
        /// assigned, so the handlers and the Default, Reset and validation paths need that
        /// assignment first.
        /// </summary>
        private PSetMassHunterProcessing m_OriginalParamSet;
        /// <summary>
        /// Set that receives every user edit: checkbox and radio clicks set its properties
        /// directly, and the Validating handlers replace its range or threshold values.
        /// </summary>
        private PSetMassHunterProcessing m_CurrentParamSet;
        /// <summary>
        /// True once a PartialDataChangeEvent has been fired for a clean control since the last
        /// ParameterSets assignment; it limits those events to one per assignment unless an icon is
        /// being cleared.
        /// </summary>
        private bool m_EventRaised;
        #endregion

        #region Control bindings
        /// <summary>
        /// Parameter keys handed, together with m_ListOfControls, to
        /// SetErrorAndWarningProviderForControls when the current set validates.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        #endregion
        
        #region Constructor
        /// <summary>
        /// Builds the designer controls, tags them with their keys, wires the handlers once and
        /// then overwrites the designer texts with localized resource strings.
        /// </summary>
        public MFEExtractionParamsControl()
        {
            InitializeComponent();
            AssociateControlsWithParameters(); // must be called before anything changes the text
            EnableEventHandlers();
            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // Single slot reused by the ParameterSets setter, which stores the chosen original and
            // current set in element 0.
            m_PSets = new PSetReferences[1];



            // These assignments come after InitializeComponent so that the resource strings
            // replace the texts applied from the designer resources.
            groupBox1.Text = Properties.Resources.MassHunterExtractionControl_InputDataRange;
            m_CheckBoxRestrictRT.Text = Properties.Resources.MassHunterExtractionControl_RestrictRetentionTimeTo;
            m_CheckBoxRestrictMz.Text = Properties.Resources.MassHunterExtractionControl_RestrictMZTo;
            groupBox2.Text = Properties.Resources.MassHunterExtractionControl_PeakFilters;
            m_RadioBtnSnr.Text = Properties.Resources.MassHunterExtractionControl_UsePeaksWithSNR;
            m_lblProfileSpectraOnly.Text = Properties.Resources.MassHunterExtractionControl_ProfileSpectraOnly;
            m_RadioBtnHt.Text = Properties.Resources.MassHunterExtractionControl_UsePeaksWithHeight;
            m_lblProfileAndCentroid.Text = Properties.Resources.MassHunterExtractionControl_ProfilAndCentroidSpectra;
            label1.Text = Properties.Resources.Minutes;
            label2.Text = Properties.Resources.MZ;
            label5.Text = Properties.Resources.Counts;
        }
        #endregion
        #region interface - IParamControl
        void IParamControl.ForceValidation()
        {
            // Assumed to be provided by BaseUIParamControl; this method only forwards to it.
            DoForcedValidation();
        }

        /// <summary>
        /// Are the current and original parameter sets equal ...
        /// </summary>
        /// <returns></returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            // Writes only when the TraceSwitch named MFEExtractionParamsControl is configured at
            // Info level or above.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return (AreAllParameterSetsEqual());
        }

        /// <summary>
        /// Set all UI controls to use the default values
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Default the current parameter sets
            if (SetParameterSetsToDefault() == true)
            {
                // Populate UI controls based on current parameter sets
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Errors 
        /// </summary>
        String IParamControl.ErrorMessage
        {
            // Holds the text accumulated by ProcessInvalidParameter during the last
            // ValidateCurrentParameterSet that found the current set invalid.
            get { return (m_ErrorInfo); }
        }

        /// <summary>
        /// Are the current parameters set valid
        /// </summary>
        /// <returns>true ... yes
        ///          false... no</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return (AreCurrentSetsValid());
        }

        /// <summary>
        /// Resets the UI controls to the current parameter set ...
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI is refreshed only when ResetUIControl reports success; otherwise the controls
            // keep showing what they showed before.
            if (ResetUIControl() == true)
            {
                // Populate UI controls based on current parameter sets
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// The modifiable ParameterSet, not supported
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // Both accessors throw, so callers must exchange parameter sets through ParameterSets
            // instead.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The unmodifiable Original ParameterSet, not supported
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets or sets a pair of PSetReference, a class with one constant and one modifiable ParameterSet
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get { return (m_PSets); }
            set
            {
                // A null array is ignored and leaves the control bound to its previous sets.
                if( value != null )
                {
                    PSetMassHunterProcessing original = null;
                    PSetMassHunterProcessing current = null;
                    // Scans for the first pair whose original and current sets are both
                    // PSetMassHunterProcessing; current is only assigned once original matched, so
                    // after the loop it is non-null only when the break was reached.
                    foreach( PSetReferences it in value )
                    {
                        // care about only MassHunter processing Parameters
                        original = it.OriginalPSet as PSetMassHunterProcessing;
                        if( original != null )
                        {
                            current = it.CurrentPSet as PSetMassHunterProcessing;
                            if( current != null )
                            {
                                break;
                            }
                        }
                    }
                    // With no matching pair nothing is changed, including m_PSets and the
                    // displayed values.
                    if( current != null )
                    {
                        m_OriginalParamSet = original;
                        m_CurrentParamSet = current;

                        m_PSets[0].OriginalPSet = m_OriginalParamSet;
                        m_PSets[0].CurrentPSet = m_CurrentParamSet;

                        // Relabels, fills the controls from the new current set, marks values that
                        // differ from the original and validates, in that order, since icons
                        // depend on which text boxes PopulateUIControl enabled.
                        DisplayLables();
                        PopulateUIControl(m_CurrentParamSet);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                        // Cleared so the first keystroke against the newly assigned sets raises
                        // PartialDataChangeEvent again.
                        m_EventRaised = false;
                    }
                }
            }
        }

        /// <summary>
        /// Show error provider to show invalid input.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return (m_ShowErrorProviderIcons); }
            set { m_ShowErrorProviderIcons = value; }
        }
        private bool m_ShowErrorProviderIcons = true;

        #endregion

        #region public events
        /// <summary>
        /// Event Handler for partial data change i.e. a field has changed, but the associated validating has not fired.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        #endregion

        #region private methods

        /// <summary>
        /// Called once from the constructor and again at the end of every PopulateUIControl; each
        /// call must follow a DisableEventHandlers or the handlers would be attached twice and run
        /// twice per event.
        /// </summary>
        private void EnableEventHandlers()
        {
            groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            groupBox2.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            // Every keystroke in the four text boxes reports a partial change before the box is
            // validated.
            m_TextRT.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextMz.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextSnr.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextHt.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            // SNR and height share one handler that assigns the value through UIControlUtilities,
            // while the two range boxes share the handler that parses a min-max range.
            m_TextSnr.Validating += new CancelEventHandler(m_TextSnrHt_Validating);
            m_TextHt.Validating += new CancelEventHandler(m_TextSnrHt_Validating);
            m_TextRT.Validating += new CancelEventHandler(m_TextRange_Validating);
            m_TextMz.Validating += new CancelEventHandler(m_TextRange_Validating);

            m_CheckBoxRestrictRT.Click += new EventHandler(m_CheckBoxRestrictRT_Click);
            m_CheckBoxRestrictMz.Click += new EventHandler(m_CheckBoxRestrictMz_Click);
            m_RadioBtnSnr.Click += new EventHandler(m_RadioBtnSnr_Click);
            m_RadioBtnHt.Click += new EventHandler(m_RadioBtnHt_Click);
        }

        private void DisableEventHandlers()
        {   // reverses the EnableEventHandlers() logic:
            // Removing a freshly created delegate works because delegates compare equal by target
            // and method; removing one that is not attached does nothing.
            groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            groupBox2.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);

            m_TextRT.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextMz.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextSnr.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextHt.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_TextSnr.Validating -= new CancelEventHandler(m_TextSnrHt_Validating);
            m_TextHt.Validating -= new CancelEventHandler(m_TextSnrHt_Validating);
            m_TextRT.Validating -= new CancelEventHandler(m_TextRange_Validating);
            m_TextMz.Validating -= new CancelEventHandler(m_TextRange_Validating);

            m_CheckBoxRestrictRT.Click -= new EventHandler(m_CheckBoxRestrictRT_Click);
            m_CheckBoxRestrictMz.Click -= new EventHandler(m_CheckBoxRestrictMz_Click);
            m_RadioBtnSnr.Click -= new EventHandler(m_RadioBtnSnr_Click);
            m_RadioBtnHt.Click -= new EventHandler(m_RadioBtnHt_Click);
        }

        /// <summary>
        /// Associates the UI controls with the parameters from the Parameter set
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // The Tag key is how m_TextRange_Validating finds the parameter to update; both radio
            // buttons carry the same filter-type key because they edit one parameter.
            m_CheckBoxRestrictRT.Tag = PSetMassHunterProcessing.KeyLimitedAcqTimeRange;
            m_CheckBoxRestrictMz.Tag = PSetMassHunterProcessing.KeyLimitedMzRange;
            m_TextRT.Tag = PSetMassHunterProcessing.KeyAcqTimeRange;
            m_TextMz.Tag = PSetMassHunterProcessing.KeyMzRange;
            m_TextSnr.Tag = PSetMassHunterProcessing.KeySnrThreshold;
            m_TextHt.Tag = PSetMassHunterProcessing.KeyPeakHeightAbsThreshold;
            m_RadioBtnSnr.Tag = PSetMassHunterProcessing.KeyPeakFilterType;
            m_RadioBtnHt.Tag = PSetMassHunterProcessing.KeyPeakFilterType;

            // Besides the keys of the tagged controls, this list also holds KeyExtractRawSpectra,
            // KeyRawSpectrumBgrnd and KeyTargetDataType.
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeyLimitedAcqTimeRange);
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeyLimitedMzRange);
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeyExtractRawSpectra);
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeyAcqTimeRange);
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeyMzRange);
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeySnrThreshold);
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeyPeakHeightAbsThreshold);
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeyPeakFilterType);
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeyRawSpectrumBgrnd);
            m_ListOfKeys.Add(PSetMassHunterProcessing.KeyTargetDataType);

            // Same eight controls that ResetErrorState and ValidateCurrentParameterSet handle.
            m_ListOfControls.Add(m_CheckBoxRestrictRT);
            m_ListOfControls.Add(m_CheckBoxRestrictMz);
            m_ListOfControls.Add(m_TextRT);
            m_ListOfControls.Add(m_TextMz);
            m_ListOfControls.Add(m_TextSnr);
            m_ListOfControls.Add(m_TextHt);
            m_ListOfControls.Add(m_RadioBtnSnr);
            m_ListOfControls.Add(m_RadioBtnHt);
        }

        /// <summary>
        /// Reapplies localized texts each time new parameter sets arrive, including the two
        /// comparison labels beside the threshold boxes.
        /// </summary>
        private void DisplayLables()
        {
            m_lblProfileAndCentroid.Text = Properties.Resources.MassHunterExtractionControl_ProfilAndCentroidSpectra;
            m_lblProfileSpectraOnly.Text = Properties.Resources.MassHunterExtractionControl_ProfileSpectraOnly;
            label3.Text = Properties.Resources.GreaterThanAndEqualTo;
            label4.Text = Properties.Resources.GreaterThanAndEqualTo;
            label5.Text = Properties.Resources.MassHunterExtractionControl_Counts;
            groupBox1.Text = Properties.Resources.MassHunterExtractionControl_InputDataRange;
            label2.Text = Properties.Resources.MZ;
            this.Text = Properties.Resources.Minutes;
            groupBox2.Text = Properties.Resources.MassHunterExtractionControl_PeakFilters;
            m_CheckBoxRestrictMz.Text = Properties.Resources.MassHunterExtractionControl_RestrictMZTo;
            m_CheckBoxRestrictRT.Text = Properties.Resources.MassHunterExtractionControl_RestrictRetentionTimeTo;
            m_RadioBtnHt.Text = Properties.Resources.MassHunterExtractionControl_UsePeaksWithHeight;
            m_RadioBtnSnr.Text = Properties.Resources.MassHunterExtractionControl_UsePeaksWithSNR;
        }

        /// <summary>
        /// Writes the parameter values into the controls; a null set leaves the controls unchanged
        /// but still re-enables the handlers.
        /// </summary>
        private void PopulateUIControl(PSetMassHunterProcessing paramSet)
        {
            // Detached so that none of the handlers react to the programmatic changes below and
            // write them back into the current set.
            DisableEventHandlers();

            if (paramSet != null)
            {
                // A restricted range enables its text box; an unrestricted one disables it and
                // clears its icons so no stale marker stays on a box the user cannot edit.
                if (paramSet.LimitedAcqTimeRange == true)
                {
                    m_TextRT.Enabled = true;
                    m_CheckBoxRestrictRT.Checked = true;
                }
                else
                {
                    m_TextRT.Enabled = false;
                    ClearIcons(m_TextRT);
                    m_CheckBoxRestrictRT.Checked = false;
                }

                if (paramSet.LimitedMzRange == true)
                {
                    m_TextMz.Enabled = true;
                    m_CheckBoxRestrictMz.Checked = true;
                }
                else
                {
                    m_TextMz.Enabled = false;
                    ClearIcons(m_TextMz);
                    m_CheckBoxRestrictMz.Checked = false;
                }

                int TotalDigits;
                // The range texts are filled even when their boxes are disabled, so the stored
                // range stays visible greyed out.
                m_TextRT.Text = paramSet.AcqTimeRange.ValueString(false, out TotalDigits);
                m_TextMz.Text = paramSet.MzRange.ValueString(false, out TotalDigits);

                // A filter type other than SNR or PeakHeight leaves the radio buttons and the
                // enabled state of both threshold boxes as they were.
                if (paramSet.PeakFilterType == PeakFilterType.SNR)
                {
                    m_RadioBtnSnr.Checked = true;
                    m_TextSnr.Enabled = true;

                    m_TextHt.Enabled = false;
                    ClearIcons(m_TextHt);
                }
                else if (paramSet.PeakFilterType == PeakFilterType.PeakHeight)
                {
                    m_RadioBtnHt.Checked = true;
                    m_TextHt.Enabled = true;

                    m_TextSnr.Enabled = false;
                    ClearIcons(m_TextSnr);
                }

                // Both thresholds are shown regardless of which filter is active; only the active
                // one's box is enabled.
                m_TextSnr.Text = paramSet[PSetMassHunterProcessing.KeySnrThreshold].ValueString;
                m_TextHt.Text = paramSet[PSetMassHunterProcessing.KeyPeakHeightAbsThreshold].ValueString;
            }

            EnableEventHandlers();
        }

        private void ValidateCurrentParameterSet()
        {
            // On success the keys and controls are passed together to
            // SetErrorAndWarningProviderForControls and nothing else runs.
            if (m_CurrentParamSet.Validate() == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
                return;
            }

            // On failure each of the eight controls is checked against the current set in turn;
            // m_ErrorInfo is passed by reference so these calls update the text that ErrorMessage
            // returns.
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextSnr, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextHt, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnHt, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnSnr, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_CheckBoxRestrictRT, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_CheckBoxRestrictMz, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextRT, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextMz, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        }

        /// <summary>
        /// Clears the error provider for all relevant controls.
        /// </summary>
        private void ResetErrorState()
        {
            // Clears only the error provider on these controls; warning and change icons are left
            // to ClearIcons and the change check.
            Control[] controls = { m_TextMz, m_TextRT, m_TextSnr, m_TextHt, m_CheckBoxRestrictRT, m_CheckBoxRestrictMz, m_RadioBtnHt, m_RadioBtnSnr };
            UIControlUtilities.ResetErrorState(controls, m_ErrorProvider);
        }

        /// <summary>
        /// Turns a flag of the original set into the localized checked or unchecked text shown as
        /// the original value in the change tooltip.
        /// </summary>
        private string GetCheckBoxString(bool val)
        {
            string paramValStr= "";
            if (val == true)
            {
                paramValStr = Properties.Resources.Radio_Checked;
            }
            else
            {
                paramValStr = Properties.Resources.Radio_Unchecked;
            }
            return paramValStr;
        }

        /// <summary>
        /// Set the icon for parameters whose values have changed
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string paramValStr;
            int TotalDigits;


            // Only enabled text boxes are compared, so a disabled range or threshold box never
            // shows a change icon.
            if (m_TextRT.Enabled == true)
            {
                paramValStr = m_OriginalParamSet.AcqTimeRange.ExtendedValueString(false, out TotalDigits);
                // An empty original range string is replaced by the localized Empty text so the
                // tooltip does not show a blank original value.
                if (paramValStr == "")
                {
                    paramValStr = Properties.Resources.Empty;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextRT, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramValStr, m_ToolTip);
            }

            if (m_TextMz.Enabled == true)
            {
                paramValStr = m_OriginalParamSet.MzRange.ExtendedValueString(false, out TotalDigits);
                if (paramValStr == "")
                {
                    paramValStr = Properties.Resources.Empty;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextMz, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramValStr, m_ToolTip);
            }

            if (m_TextSnr.Enabled == true)
            {
                // The threshold parameters are read as DoubleParameter to get their extended value
                // string for the tooltip.
                paramValStr = (m_OriginalParamSet[PSetMassHunterProcessing.KeySnrThreshold] as DoubleParameter).ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextSnr, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramValStr, m_ToolTip);
            }
            if (m_TextHt.Enabled == true)
            {
                paramValStr = (m_OriginalParamSet[PSetMassHunterProcessing.KeyPeakHeightAbsThreshold] as DoubleParameter).ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextHt, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramValStr, m_ToolTip);
            }

            // Checkbox states are compared every time, whether or not their text boxes are
            // enabled.
            paramValStr = GetCheckBoxString(m_OriginalParamSet.LimitedAcqTimeRange);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_CheckBoxRestrictRT, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramValStr, m_ToolTip);

            paramValStr = GetCheckBoxString(m_OriginalParamSet.LimitedMzRange);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_CheckBoxRestrictMz, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramValStr, m_ToolTip);

            // The text of the original filter choice is shown as the original value on whichever
            // radio button is now checked.
            if (m_OriginalParamSet.PeakFilterType == PeakFilterType.PeakHeight)
            {
                paramValStr = Properties.Resources.MassHunterExtractionControl_UsePeaksWithHeight;
            }
            else if (m_OriginalParamSet.PeakFilterType == PeakFilterType.SNR)
            {
                paramValStr = Properties.Resources.MassHunterExtractionControl_UsePeaksWithSNR;
            }

            // Both radio icons are cleared first because the filter type is one parameter; only
            // the checked button gets a change icon below.
            ClearIcons(m_RadioBtnHt);
            ClearIcons(m_RadioBtnSnr);

            RadioButton radioNow = (m_RadioBtnSnr.Checked == true) ? m_RadioBtnSnr : m_RadioBtnHt;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, radioNow, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, paramValStr, m_ToolTip);
        }
        #region event handlers
        /// <summary>
        /// Ticker to handle errors
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Each tick is handed to HandleTimerEvent; the range handler starts this timer after
            // it sets a warning.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            // Clears the error, change and warning icons and the tooltip of a single control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // A control showing an error or warning loses its icons as soon as it is typed in, and
            // an event fires on every such keystroke; otherwise the event fires only once until
            // m_EventRaised is reset.
            Control control = sender as Control;

            // If there are warnings, clear the icon and treat it as a change.
            if ((m_ErrorProvider.GetError(control) != "") ||
                (m_WarningProvider.GetError(control) != ""))
            {
                ClearIcons(control);
                // Fired asynchronously through EventHelper, so subscribers do not run inside the
                // KeyPress handler.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
            }
            else
            {
                if (m_EventRaised == false)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                    m_EventRaised = true;
                }
            }
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Forwards clicks on either group box to the user control's own OnMouseDown so
            // mouse-down listeners on the control also see them; the coordinates stay relative to
            // the group box.
            base.OnMouseDown(e);
        }

        private void m_TextSnrHt_Validating(object sender, CancelEventArgs e)
        {
            // The icons and validation are refreshed only when AssignValueToParameter reports that
            // the value was taken.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip) == true)
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Local method to assign units and precision from one range object to another. 
        /// </summary>
        /// <param name="rangeToAssign"></param>
        /// <param name="rangeFromAssign"></param>
        private void AssignUnitsAndPrecision(IRange rangeToAssign, IRange rangeFromAssign)
        {
            // Copies unit, value type and precision, not the bounds, so a range parsed from text
            // formats like the stored parameter.
            rangeToAssign.DataUnit = rangeFromAssign.DataUnit;
            rangeToAssign.DataValueType = rangeFromAssign.DataValueType;
            rangeToAssign.PrecisionType = rangeFromAssign.PrecisionType;
            rangeToAssign.PrecisionDigits = rangeFromAssign.PrecisionDigits;
        }

        private IRange CreateRange(string userstring, string paramKey)
        {
            IRange range;
            // An empty box gives a MinMaxRange from its parameterless constructor, still carrying
            // the parameter's units and precision.
            if (userstring == "")
            {
                range = new MinMaxRange();
                AssignUnitsAndPrecision(range, (m_CurrentParamSet[paramKey] as IRangeParameter).Value);
                return (range);
            }
            string[] tokens = userstring.Split(new char[]{'-'}, 2);
            if (tokens.Length == 1)
            {
                // Numbers are parsed with the current UI culture, so the decimal separator follows
                // that culture.
                double trangemin = Convert.ToDouble(tokens[0], CultureInfo.CurrentUICulture);
                range = new MinMaxRange(trangemin, trangemin);
            }
            else
            {
                double trangemin = Convert.ToDouble(tokens[0], CultureInfo.CurrentUICulture);
                double trangemax = Convert.ToDouble(tokens[1], CultureInfo.CurrentUICulture);
                range = new MinMaxRange(trangemin, trangemax);
            }
            AssignUnitsAndPrecision(range, (m_CurrentParamSet[paramKey] as IRangeParameter).Value);
            return (range);
        }
        private void m_TextRange_Validating(object sender, CancelEventArgs e)
        {
            TextBox control = (sender as TextBox);
            string userstring = control.Text;
            // The parameter key comes from the Tag set in AssociateControlsWithParameters.
            string key = (sender as TextBox).Tag as string;

            // Save off original range value for failure default restore
            IRange originalRange = (m_CurrentParamSet[key] as IRangeParameter).Value;

            int TotalDigits;
            
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Get units and precision info from param's values stored in meta data
                IRange newRange = CreateRange(userstring, key);
                (m_CurrentParamSet[key] as IRangeParameter).Value = newRange;

                // When the text matches the previous range's value string and HandleWarnings
                // returns false, validation is cancelled and focus stays in the box; otherwise
                // icons and validation are refreshed for the new value.
                if ((userstring == originalRange.ValueString(false, out TotalDigits)) && (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, control) == false))
                {
                    e.Cancel = true;
                }
                else
                {
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
            }
            catch (System.FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");
                (m_CurrentParamSet[key] as IRangeParameter).Value = originalRange;
                // Restores the previous value, shows a warning and tooltip, starts the timer and
                // cancels validation so focus stays on the box.
                control.Text = originalRange.ValueString(false, out TotalDigits); 
                ClearIcons(control);
                string limitStr = "Value must be " + m_OriginalParamSet[key].LimitString(true);
                m_WarningProvider.SetError(control, userstring + " is not a valid value. " + limitStr);
                UIControlUtilities.SetToolTip(m_ToolTip, control, userstring + " is not a valid value. " + limitStr);
                m_Timer.Enabled = true;
                m_Timer.Start();
                e.Cancel = true;
            }
            catch (System.SystemException exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                (m_CurrentParamSet[key] as IRangeParameter).Value = originalRange;
                control.Text = originalRange.ValueString(false, out TotalDigits);
                ClearIcons(control);
                m_WarningProvider.SetError(control, userstring + " is not a valid value. " + exception.Message);
                UIControlUtilities.SetToolTip(m_ToolTip, control, userstring + " is not a valid value. " + exception.Message);
                m_Timer.Enabled = true;
                m_Timer.Start();
                e.Cancel = true;
            }
        }

        void m_RadioBtnHt_Click(object sender, EventArgs e)
        {
            // Selecting height enables its box and disables the SNR box, clearing the SNR icons so
            // no marker stays on the disabled box.
            m_CurrentParamSet.PeakFilterType = PeakFilterType.PeakHeight;

            m_TextHt.Enabled = true;
            m_TextSnr.Enabled = false;
            ClearIcons(m_TextSnr);
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        void m_RadioBtnSnr_Click(object sender, EventArgs e)
        {
            // Mirror of the height handler: SNR becomes the filter type and the height box is
            // disabled with its icons cleared.
            m_CurrentParamSet.PeakFilterType = PeakFilterType.SNR;

            m_TextSnr.Enabled = true;
            m_TextHt.Enabled = false;
            ClearIcons(m_TextHt);
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        void m_CheckBoxRestrictMz_Click(object sender, EventArgs e)
        {
            // The checkbox state is written to the current set and also decides whether the Mz box
            // can be edited; the stored range text is kept either way.
            m_CurrentParamSet.LimitedMzRange = m_CheckBoxRestrictMz.Checked;
            m_TextMz.Enabled = m_CheckBoxRestrictMz.Checked;
            if (m_TextMz.Enabled == false)
            {
                ClearIcons(m_TextMz);
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        void m_CheckBoxRestrictRT_Click(object sender, EventArgs e)
        {
            // Same pattern for the RT range: the flag goes into the current set, and unchecking
            // disables the box and clears its icons before the change check runs.
            m_CurrentParamSet.LimitedAcqTimeRange = m_CheckBoxRestrictRT.Checked;
            m_TextRT.Enabled = m_CheckBoxRestrictRT.Checked;
            if (m_TextRT.Enabled == false)
            {
                ClearIcons(m_TextRT);
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        #endregion
        #endregion
    }
}
