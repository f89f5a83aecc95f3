/*
 * Edits four parameter sets for a deconvoluted mass-spectrum display: mass precision digits,
 * maximum result panes, primary and secondary peak labels with three label flags, and the plot
 * line preference. The host hands over original/current pairs through ParameterSets. The setter
 * keeps them in fields and in the four m_PSets slots, then PopulateUIControl loads the controls
 * with handlers detached. Each user edit writes straight into a current set;
 * CheckForChangesAndSetIcon then compares it against the originals, and
 * ValidateCurrentParameterSet flags sets that fail. Bad numeric input is rolled back and shown as
 * a warning, a timer later ends that warning state, and keystrokes in the up-downs raise
 * PartialDataChangeEvent asynchronously.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Works on several parameter sets at once, so the single-set members of IParamControl throw
    /// and all set access goes through ParameterSets.
    /// </summary>
    public class DeconvolutedSpecDisplayControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Gates the Start, Finish and Caught trace lines written by the methods here; its level
        /// comes from the diagnostics configuration entry of this name.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("DeconvolutedSpecDisplayControl", "DeconvolutedSpecDisplayControl debugging");
        /// <summary>
        /// Text put into warnings and tooltips when precision input is rejected; it matches the
        /// 0..20 range PopulateUIControl gives the precision up-down.
        /// </summary>
        private const string m_PrecDigitLimitStr = "Value must be an integer >=0 and <=20";
        /// <summary>
        /// Original sets are the baseline for change icons and for the limit text in pane-count
        /// warnings, while the current sets receive every edit made in the controls. Each
        /// original/current pair comes from the same PSetReferences entry.
        /// </summary>
        private PSetPrecision m_OriginalPrecision;
        private PSetPrecision m_CurrentPrecision;
        private PSetPaneCount m_OriginalPaneCount;
        private PSetPaneCount m_CurrentPaneCount;
        private PSetMsPeakLabel m_OriginalPeakLabel;
        private PSetMsPeakLabel m_CurrentPeakLabel;
        private PSetLineDefinitions m_OriginalLineDefinition;
        private PSetLineDefinitions m_CurrentLineDefinition;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The three combos are drop-down lists, so only listed items can be picked, and their
        /// selected index is mapped back into the parameter's ValueChoices.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboSecPeakLbl;
        private System.Windows.Forms.ComboBox m_ComboPriPeakLbl;
        private System.Windows.Forms.Label m_LabelPkLbl;
        private System.Windows.Forms.Label M_LabelPanes;
        private System.Windows.Forms.NumericUpDown m_UpDownPrecValue;
        private System.Windows.Forms.Label m_LabelPrec;
        private System.Windows.Forms.NumericUpDown m_UpDownPanesResults;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label m_LabelPlotLines;
        private System.Windows.Forms.ComboBox m_ComboPlotLines;
        /// <summary>
        /// Separate tooltip managers for the two up-downs, so their warning text is set and cleared
        /// apart from the m_ToolTip the other controls use; both are created in the constructor.
        /// </summary>
        private UltraToolTipManager m_ToolTipPrecValue;
        private UltraToolTipManager m_ToolTipPanesRes;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox m_ChkBoxLblTopPlot;
        private System.Windows.Forms.CheckBox m_ChkBoxAllowOvrlpwthOthLbl;
        private System.Windows.Forms.CheckBox m_ChkBoxVerticalLbls;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Set after the first PartialDataChangeEvent sent from a keystroke on an up-down with no
        /// icon showing, so later keystrokes don't repeat it; the ParameterSets setter clears it
        /// when new sets are loaded.
        /// </summary>
        private bool m_EventRaised;

        /// <summary>
        /// Exposed through IParamControl.ShowErrorProviderIcons; starts out true.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        public DeconvolutedSpecDisplayControl()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The controls exist only after InitializeComponent, so tags, ranges and handlers
                // have to be set after it.
                InitializeComponent();
                AssociateControlsWithParameters();
                // Both up-downs are opened to the full long range so that any stored value can be
                // loaded without the control rejecting it. PopulateUIControl narrows precision to
                // 0..20 afterwards, while the pane count keeps this range and is checked through
                // HandleMinMaxLongValForUpDownControl. This also replaces the 10000 maximum the
                // designer sets.
                m_UpDownPrecValue.Minimum = long.MinValue;
                m_UpDownPrecValue.Maximum = (long.MaxValue);
                m_UpDownPanesResults.Minimum = (long.MinValue);
                m_UpDownPanesResults.Maximum = (long.MaxValue);
                // Handlers are attached once here; PopulateUIControl detaches and reattaches them,
                // so any other call to AssignEventHandlers must follow DisableEventHandlers or
                // each handler would run twice.
                AssignEventHandlers();
                m_ToolTipPrecValue = new UltraToolTipManager();
                m_ToolTipPrecValue.DisplayStyle = ToolTipDisplayStyle.Standard;
                m_ToolTipPanesRes = new UltraToolTipManager();
                m_ToolTipPanesRes.DisplayStyle = ToolTipDisplayStyle.Standard;

                // Labels take their text from string resources, replacing the text ApplyResources
                // gave them in InitializeComponent.
                m_LabelPrec.Text = Properties.Resources.DigitsAfterDecimal;
                M_LabelPanes.Text = Properties.Resources.MaximumNumberOfPanes;
                m_LabelPlotLines.Text = Properties.Resources.PlotLines;
                m_LabelPkLbl.Text = Properties.Resources.PeakLabels;
                m_ChkBoxLblTopPlot.Text = Properties.Resources.LabelTopPlotOnly;
                m_ChkBoxAllowOvrlpwthOthLbl.Text = Properties.Resources.AllowOverlap;
                m_ChkBoxVerticalLbls.Text = Properties.Resources.VerticalLabels;
                label5.Text = Properties.Resources.MassValues;

                // Four slots filled by the ParameterSets setter: 0 precision, 1 pane count, 2 peak
                // label, 3 line definitions. The getter returns this array as it stands.
                m_PSets = new PSetReferences[4];
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Raised asynchronously from ThrowPartialDataChangeEvent when the user types into either
        /// up-down, before the typed value has been committed.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }

        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }

        /// <summary>
        /// The control reloads only when the base reports that it set the sets to their defaults.
        /// The steps then run in order: load the controls, redo the change icons, clear all error
        /// icons, and revalidate so that any remaining problem is flagged again.
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);                
                if (SetParameterSetsToDefault() == true)
                {
                    PopulateUIControl(m_CurrentPrecision, m_CurrentPaneCount, m_CurrentPeakLabel, m_CurrentLineDefinition);
                    CheckForChangesAndSetIcon();
                    ResetPrecErrorState();
                    ResetPaneCountErrorState();
                    ResetPeakLabelErrorState();
                    ResetLineDefintionErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }

        /// <summary>
        /// Holds the text that ValidateCurrentParameterSet last passed by ref to
        /// ProcessInvalidParameter; the reset methods in this file don't clear it.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same sequence as Default, but ResetUIControl decides whether the sets were reset and the
        /// controls need reloading.
        /// </summary>
        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (ResetUIControl() == true)
                {
                    PopulateUIControl(m_CurrentPrecision, m_CurrentPaneCount, m_CurrentPeakLabel, m_CurrentLineDefinition);
                    CheckForChangesAndSetIcon();
                    ResetPrecErrorState();
                    ResetPaneCountErrorState();
                    ResetPeakLabelErrorState();
                    ResetLineDefintionErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// A single set can't describe what this control edits, so both accessors refuse; callers
        /// use ParameterSets instead.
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

        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            // Each entry is matched by the runtime type of its OriginalPSet, and it is taken only
            // if its CurrentPSet has the same type. A later entry of a type replaces an earlier
            // one, entries of other types are ignored, and a null array does nothing.
            set
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (value != null)
                {
                    PSetPrecision origTempPrec = null;
                    PSetPrecision currTempPrec = null;
                    PSetPaneCount origTempPC = null;
                    PSetPaneCount currTempPC = null;
                    PSetMsPeakLabel origTempPkLbl = null;
                    PSetMsPeakLabel currTempPkLbl = null;
                    PSetLineDefinitions origTempLineDef = null;
                    PSetLineDefinitions currTempLineDef = null;
                    // For example, entries [pane count, precision] fill slots 1 and 0. A type
                    // missing from the array keeps whatever an earlier call stored for it.
                    foreach (PSetReferences pSet in value)
                    {
                        origTempPrec = pSet.OriginalPSet as PSetPrecision;
                        if (origTempPrec != null)
                        {
                            currTempPrec = pSet.CurrentPSet as PSetPrecision;
                            if (currTempPrec != null)
                            {
                                m_OriginalPrecision = origTempPrec;
                                m_CurrentPrecision = currTempPrec;
                                // The slots get the same objects as the fields, so the getter
                                // returns exactly the sets this control edits.
                                m_PSets[0].OriginalPSet = m_OriginalPrecision;
                                m_PSets[0].CurrentPSet = m_CurrentPrecision;
                            }
                        }
                        origTempPC = pSet.OriginalPSet as PSetPaneCount;
                        if (origTempPC != null)
                        {
                            currTempPC = pSet.CurrentPSet as PSetPaneCount;
                            if (currTempPC != null)
                            {
                                m_OriginalPaneCount = origTempPC;
                                m_CurrentPaneCount = currTempPC;
                                m_PSets[1].OriginalPSet = m_OriginalPaneCount;
                                m_PSets[1].CurrentPSet = m_CurrentPaneCount;
                            }
                        }
                        origTempPkLbl = pSet.OriginalPSet as PSetMsPeakLabel;
                        if (origTempPkLbl != null)
                        {
                            currTempPkLbl = pSet.CurrentPSet as PSetMsPeakLabel;
                            if (currTempPkLbl != null)
                            {
                                m_OriginalPeakLabel = origTempPkLbl;
                                m_CurrentPeakLabel = currTempPkLbl;
                                m_PSets[2].OriginalPSet = m_OriginalPeakLabel;
                                m_PSets[2].CurrentPSet = m_CurrentPeakLabel;
                            }
                        }
                        origTempLineDef = pSet.OriginalPSet as PSetLineDefinitions;
                        if (origTempLineDef != null)
                        {
                            currTempLineDef = pSet.CurrentPSet as PSetLineDefinitions;
                            if (currTempLineDef != null)
                            {
                                m_OriginalLineDefinition = origTempLineDef;
                                m_CurrentLineDefinition = currTempLineDef;
                                m_PSets[3].OriginalPSet = m_OriginalLineDefinition;
                                m_PSets[3].CurrentPSet = m_CurrentLineDefinition;
                            }
                        }
                    }                    

                    // The controls are loaded only once all four originals are known, since
                    // CheckForChangesAndSetIcon reads every original; with a partial array nothing
                    // on screen changes. Clearing m_EventRaised lets the next keystroke raise
                    // PartialDataChangeEvent again.
                    if (m_OriginalPrecision != null && m_OriginalPaneCount != null && m_OriginalPeakLabel != null && m_OriginalLineDefinition != null)
                    {
                        PopulateUIControl(m_CurrentPrecision, m_CurrentPaneCount, m_CurrentPeakLabel, m_CurrentLineDefinition);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                        m_EventRaised = false;
                    }
                }
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        bool IParamControl.ShowErrorProviderIcons
        {
            set
            {
                m_ShowErrorProviderIcons = value;
            }
            get
            {
                return m_ShowErrorProviderIcons;
            }
        }

        #region Misc Methods

        /// <summary>
        /// Each control's Tag carries the key of the parameter it edits. The precision key is built
        /// for mass values in the default unit, the same pair used wherever precision is read or
        /// written here.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_UpDownPrecValue.Tag = PSetPrecision.Key(DataValueType.Mass, DataUnit.Default);
            m_UpDownPanesResults.Tag = PSetPaneCount.KeyDeconvolutedMsResultPlots;
            m_ComboPlotLines.Tag = PSetLineDefinitions.KeyDeconvolutedMsLinePreference;
            m_ComboPriPeakLbl.Tag = PSetMsPeakLabel.KeyPrimaryPeakLabel;
            m_ComboSecPeakLbl.Tag = PSetMsPeakLabel.KeySecondaryPeakLabel;
            m_ChkBoxLblTopPlot.Tag = PSetMsPeakLabel.KeyLabelTopPlotOnly;
            m_ChkBoxVerticalLbls.Tag = PSetMsPeakLabel.KeyVerticalLabels;
            m_ChkBoxAllowOvrlpwthOthLbl.Tag = PSetMsPeakLabel.KeyAllowLabelCollisions;
        }

        /// <summary>
        /// Lists every handler, including the timer tick. DisableEventHandlers must detach exactly
        /// the same set, or a handler would be attached twice after PopulateUIControl reattaches.
        /// </summary>
        private void AssignEventHandlers()
        {
            m_UpDownPrecValue.Validating += m_UpDownPrecValue_Validating;
            m_UpDownPrecValue.ValueChanged += m_UpDownPrecValue_ValueChanged;
            m_UpDownPanesResults.Validating += m_UpDownPanesResults_Validating;
            m_UpDownPanesResults.ValueChanged += m_UpDownPanesResults_ValueChanged;
            m_ComboPriPeakLbl.SelectedIndexChanged += m_ComboPriPeakLbl_SelectedIndexChanged;
            m_ComboSecPeakLbl.SelectedIndexChanged += m_ComboSecPeakLbl_SelectedIndexChanged;
            m_ComboPlotLines.SelectedIndexChanged += m_ComboPlotLines_SelectedIndexChanged;
            m_UpDownPanesResults.KeyPress += ThrowPartialDataChangeEvent;
            m_UpDownPrecValue.KeyPress += ThrowPartialDataChangeEvent;
            m_ChkBoxLblTopPlot.Click += m_ChkBoxLblTopPlot_Click;
            m_ChkBoxVerticalLbls.Click += m_ChkBoxVerticalLbls_Click;
            m_ChkBoxAllowOvrlpwthOthLbl.Click += m_ChkBoxAllowOvrlpwthOthLbl_Click;
            m_Timer.Tick += m_Timer_Tick;
        }

        /// <summary>
        /// Detaches the handlers so that setting controls from code in PopulateUIControl doesn't
        /// write back into the current sets or trigger validation, warnings or the partial-data
        /// event.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_UpDownPrecValue.Validating -= m_UpDownPrecValue_Validating;
            m_UpDownPrecValue.ValueChanged -= m_UpDownPrecValue_ValueChanged;
            m_UpDownPanesResults.Validating -= m_UpDownPanesResults_Validating;
            m_UpDownPanesResults.ValueChanged -= m_UpDownPanesResults_ValueChanged;
            m_ComboPriPeakLbl.SelectedIndexChanged -= m_ComboPriPeakLbl_SelectedIndexChanged;
            m_ComboSecPeakLbl.SelectedIndexChanged -= m_ComboSecPeakLbl_SelectedIndexChanged;
            m_ComboPlotLines.SelectedIndexChanged -= m_ComboPlotLines_SelectedIndexChanged;
            m_UpDownPanesResults.KeyPress -= ThrowPartialDataChangeEvent;
            m_UpDownPrecValue.KeyPress -= ThrowPartialDataChangeEvent;
            m_ChkBoxLblTopPlot.Click -= m_ChkBoxLblTopPlot_Click;
            m_ChkBoxVerticalLbls.Click -= m_ChkBoxVerticalLbls_Click;
            m_ChkBoxAllowOvrlpwthOthLbl.Click -= m_ChkBoxAllowOvrlpwthOthLbl_Click;
            m_Timer.Tick -= m_Timer_Tick;
        }

        /// <summary>
        /// Rebuilds the plot-line list from the parameter's allowed choices, in ValueChoices order,
        /// because m_ComboPlotLines_SelectedIndexChanged maps the selected index straight back into
        /// that array. Items are title-cased display strings, and PopulateUIControl selects an item
        /// by that same string form. When choices aren't restricted, the existing items are kept.
        /// </summary>
        private void FillPlotLinesComboBox(PSetLineDefinitions psetLineDefinition)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            EnumParameter<LinePreference> lpDeconvolutedMsLinePref;
            lpDeconvolutedMsLinePref = psetLineDefinition[PSetLineDefinitions.KeyDeconvolutedMsLinePreference] as EnumParameter<LinePreference>;
            if (lpDeconvolutedMsLinePref.RestrictValueToChoices == true)
            {
                m_ComboPlotLines.Items.Clear();
                foreach (LinePreference item in lpDeconvolutedMsLinePref.ValueChoices)
                {
                    m_ComboPlotLines.Items.Add(BaseUtilities.GetEnumString(item, DataValueType.None, StringType.Display, StringCasing.Title, true));
                }
            }
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }

        /// <summary>
        /// Fills both peak-label lists with title-cased display names from
        /// MsPeak.PeakAttributeDefs, in ValueChoices order, for the same index mapping the
        /// selection handlers use. Each list is rebuilt only when its own parameter restricts its
        /// choices.
        /// </summary>
        private void FillPeakLabelCombo(PSetMsPeakLabel psetPeakLabel)
        {
            EnumParameter<ResultAttribute> lpPrimaryPkLbl = psetPeakLabel[PSetMsPeakLabel.KeyPrimaryPeakLabel] as EnumParameter<ResultAttribute>;
            IResultAttributeDefinitions defs = MsPeak.PeakAttributeDefs;

            if (lpPrimaryPkLbl.RestrictValueToChoices == true)
            {
                m_ComboPriPeakLbl.Items.Clear();
                foreach (ResultAttribute item in lpPrimaryPkLbl.ValueChoices)
                {
                    m_ComboPriPeakLbl.Items.Add(defs.DisplayName(item, StringCasing.Title)); 
                }
            }

            EnumParameter<ResultAttribute> lpSecondaryPkLbl = psetPeakLabel[PSetMsPeakLabel.KeySecondaryPeakLabel] as EnumParameter<ResultAttribute>;
            if (lpSecondaryPkLbl.RestrictValueToChoices == true)
            {
                m_ComboSecPeakLbl.Items.Clear();
                foreach (ResultAttribute item in lpSecondaryPkLbl.ValueChoices)
                {
                    m_ComboSecPeakLbl.Items.Add(defs.DisplayName(item, StringCasing.Title)); 
                }
            }
        }

        /// <summary>
        /// Copies the given sets into the controls with handlers detached; a null set leaves its
        /// controls as they were. Each combo is refilled before its selection is set, since
        /// selection goes by display text that must already be in the list.
        /// </summary>
        private void PopulateUIControl(PSetPrecision psetPrecision, PSetPaneCount psetPaneCount, PSetMsPeakLabel psetPkLabel, PSetLineDefinitions psetLineDefinition)
        {
            try
            {
                DisableEventHandlers();
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (psetPkLabel != null)
                {
                    m_ChkBoxLblTopPlot.Checked = psetPkLabel.LabelTopPlotOnly;
                    m_ChkBoxVerticalLbls.Checked = psetPkLabel.VerticalLabels;
                    m_ChkBoxAllowOvrlpwthOthLbl.Checked = psetPkLabel.AllowLabelCollisions;
                }
                if (psetPrecision != null)
                {
                    // The range is widened again before loading, since an earlier load left it at 0..20.
                    m_UpDownPrecValue.Minimum = long.MinValue;
                    m_UpDownPrecValue.Maximum = long.MaxValue;
                    IPSetPrecision ipsetPrec = psetPrecision;
                    // Digits is passed through a current-culture string into a decimal; for
                    // example 4 becomes "4" and then 4m.
                    if (ipsetPrec != null)
                        m_UpDownPrecValue.Value = decimal.Parse(ipsetPrec.GetPrecisionInfo(DataValueType.Mass, DataUnit.Default).Digits.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                }
                if (psetPaneCount != null)
                {
                    m_UpDownPanesResults.Value = psetPaneCount.DeconvolutedMsResultPlots;
                }              
                // The range is narrowed only after loading, and m_UpDownPrecValue_Validating then
                // checks typed text against these bounds, so a later typed 21 or -1 is rejected.
                m_UpDownPrecValue.Minimum = 0;
                m_UpDownPrecValue.Maximum = 20;

                if (psetPkLabel != null)
                {
                    FillPeakLabelCombo(psetPkLabel);
                    IResultAttributeDefinitions defs = MsPeak.PeakAttributeDefs;
                    m_ComboPriPeakLbl.SelectedItem = defs.DisplayName(psetPkLabel.PrimaryPeakLabel, StringCasing.Title);
                    m_ComboSecPeakLbl.SelectedItem = defs.DisplayName(psetPkLabel.SecondaryPeakLabel, StringCasing.Title);
                }
                if (psetLineDefinition != null)
                {
                    FillPlotLinesComboBox(psetLineDefinition);
                    m_ComboPlotLines.SelectedItem = BaseUtilities.GetEnumString(psetLineDefinition.DeconvolutedMsLinePreference, DataValueType.None, StringType.Display, StringCasing.Title, true);                    
                }

                // Handlers come back only after every control is set; if a step above throws, the
                // exception is traced and passed on to the caller.
                AssignEventHandlers();
            }
            catch (System.Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Validates each current set on its own. It either clears the error icons on that set's
        /// controls or lets ProcessInvalidParameter flag them and write the message into
        /// m_ErrorInfo. An exception is traced and swallowed, which leaves the later sets
        /// unchecked, and all four current sets must be loaded before this runs.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            

            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_CurrentPrecision.Validate() == true)
                {
                    ResetPrecErrorState();
                }
                else
                {
                    // Only the mass/default-unit precision parameter is handed over rather than
                    // the whole set, since that is the one precision value this control shows.
                    String key = PSetPrecision.Key(DataValueType.Mass, DataUnit.Default);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPrecision[key], m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTipPrecValue);
                }
                if (m_CurrentPaneCount.Validate() == true)
                {
                    ResetPaneCountErrorState();
                }
                else
                {
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPaneCount, m_UpDownPanesResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTipPanesRes);
                }
                if (m_CurrentPeakLabel.Validate() == true)
                {
                    ResetPeakLabelErrorState();
                }
                else
                {
                    // The peak-label set is validated as a whole, so a failure is shown on all
                    // five controls that edit it.
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel, m_ComboPriPeakLbl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel, m_ComboSecPeakLbl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel, m_ChkBoxLblTopPlot, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel, m_ChkBoxAllowOvrlpwthOthLbl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel, m_ChkBoxVerticalLbls, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }
                if (m_CurrentLineDefinition.Validate() == true)
                {
                    ResetLineDefintionErrorState();
                }
                else
                {
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentLineDefinition, m_ComboPlotLines, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }
            } catch (System.Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Empty text removes an ErrorProvider icon. These helpers touch only the error provider,
        /// leaving change and warning icons in place.
        /// </summary>
        private void ResetPrecErrorState()
        {
            m_ErrorProvider.SetError(m_UpDownPrecValue, String.Empty);
        }

        private void ResetPaneCountErrorState()
        {
            m_ErrorProvider.SetError(m_UpDownPanesResults, String.Empty);
        }

        private void ResetPeakLabelErrorState()
        {
            m_ErrorProvider.SetError(m_ComboPriPeakLbl, String.Empty);
            m_ErrorProvider.SetError(m_ComboSecPeakLbl, String.Empty);
            m_ErrorProvider.SetError(m_ChkBoxLblTopPlot, String.Empty);
            m_ErrorProvider.SetError(m_ChkBoxVerticalLbls, String.Empty);
            m_ErrorProvider.SetError(m_ChkBoxAllowOvrlpwthOthLbl, String.Empty);
        }

        private void ResetLineDefintionErrorState()
        {
            m_ErrorProvider.SetError(m_ComboPlotLines, String.Empty);

        }

        /// <summary>
        /// Rebuilds the change icons. For each control it forms the original value's text in the
        /// form that control displays, and passes it with both sets to
        /// CheckForChangedParamAndSetIcon. Only the precision up-down has its icons cleared first
        /// here. All four originals must be set; an exception is traced and swallowed, leaving the
        /// later controls' icons untouched.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                ClearIcons(m_UpDownPrecValue, m_ToolTip);
                // The original digits are rendered as current-culture text; for example 4 gives
                // "4", matching what m_UpDownPrecValue shows.
                String origValue = m_OriginalPrecision.GetPrecisionInfo(DataValueType.Mass, DataUnit.Default).Digits.ToString(CultureInfo.CurrentUICulture);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPrecision,
                                                                                     m_OriginalPrecision, m_UpDownPrecValue,
                                                                                     m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                                     origValue, m_ToolTipPrecValue);
                // For the pane count, the parameter's ExtendedValueString serves as the original
                // text.
                origValue = ((m_OriginalPaneCount[PSetPaneCount.KeyDeconvolutedMsResultPlots] as LongParameter).ExtendedValueString);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPaneCount,
                                                                                     m_OriginalPaneCount, m_UpDownPanesResults,
                                                                                     m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                                     origValue, m_ToolTipPanesRes);
                // The plot-line and peak-label originals use the same title-case display strings
                // the combos were filled with.
                origValue = BaseUtilities.GetEnumString(m_OriginalLineDefinition.DeconvolutedMsLinePreference, DataValueType.None, StringType.Display, StringCasing.Title, true);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentLineDefinition,
                                                                                     m_OriginalLineDefinition, m_ComboPlotLines,
                                                                                     m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                                     origValue, m_ToolTip);
                IResultAttributeDefinitions defs = MsPeak.PeakAttributeDefs;
                origValue = defs.DisplayName(m_OriginalPeakLabel.PrimaryPeakLabel, StringCasing.Title);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel,
                                                                                     m_OriginalPeakLabel, m_ComboPriPeakLbl,
                                                                                     m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                                     origValue, m_ToolTip);

                origValue = defs.DisplayName(m_OriginalPeakLabel.SecondaryPeakLabel, StringCasing.Title);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel,
                                                                                     m_OriginalPeakLabel, m_ComboSecPeakLbl,
                                                                                     m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                                     origValue, m_ToolTip);
                // Checkbox originals are expressed as the Checked or Unchecked resource strings.
                if (m_OriginalPeakLabel.LabelTopPlotOnly == true)
                {
                    origValue = Properties.Resources.Checked;
                }
                else
                {
                    origValue = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel,
                                                                                     m_OriginalPeakLabel, m_ChkBoxLblTopPlot,
                                                                                     m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                                     origValue, m_ToolTip);

                if (m_OriginalPeakLabel.AllowLabelCollisions == true)
                {
                    origValue = Properties.Resources.Checked;
                }
                else
                {
                    origValue = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel,
                                                                                     m_OriginalPeakLabel, m_ChkBoxAllowOvrlpwthOthLbl,
                                                                                     m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                                     origValue, m_ToolTip);

                if (m_OriginalPeakLabel.VerticalLabels == true)
                {
                    origValue = Properties.Resources.Checked;
                }
                else
                {
                    origValue = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel,
                                                                                     m_OriginalPeakLabel, m_ChkBoxVerticalLbls,
                                                                                     m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                                     origValue, m_ToolTip);
            }
            catch (System.Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Clears the icons of one control across this control's error, change and warning
        /// providers and the given tooltip.
        /// </summary>
        private void ClearIcons(Control control, object tooltip)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tooltip);
        }

        #endregion Misc Methods

        /// <summary>
        /// Fires after the error paths below start the timer. After the shared timer handling it
        /// sets the step size back to 1, undoing the 0 those paths set so the arrows couldn't move
        /// the value while a warning was up.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
            m_UpDownPanesResults.Increment = 1;
            m_UpDownPrecValue.Increment = 1;
        }

        /// <summary>
        /// Maps the selected index into ValueChoices, which relies on FillPeakLabelCombo having
        /// added the items in that order. If choices aren't restricted, the set is left unchanged
        /// and only icons and validation are redone.
        /// </summary>
        private void m_ComboSecPeakLbl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int selIndex = m_ComboSecPeakLbl.SelectedIndex;
                EnumParameter<ResultAttribute> lpSecondaryPeakLbl = m_CurrentPeakLabel[PSetMsPeakLabel.KeySecondaryPeakLabel] as EnumParameter<ResultAttribute>;
                if (lpSecondaryPeakLbl.RestrictValueToChoices == true)
                {
                    ResultAttribute[] selectedSecPeakLbl = lpSecondaryPeakLbl.ValueChoices;
                    m_CurrentPeakLabel.SecondaryPeakLabel = selectedSecPeakLbl[selIndex];
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same index-to-ValueChoices mapping as the secondary label, for the primary label
        /// parameter.
        /// </summary>
        private void m_ComboPriPeakLbl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int selIndex = m_ComboPriPeakLbl.SelectedIndex;
                EnumParameter<ResultAttribute> lpPrimaryPeakLbl = m_CurrentPeakLabel[PSetMsPeakLabel.KeyPrimaryPeakLabel] as EnumParameter<ResultAttribute>;
                if (lpPrimaryPeakLbl.RestrictValueToChoices == true)
                {
                    ResultAttribute[] selectedPrimaryPeakLbl = lpPrimaryPeakLbl.ValueChoices;
                    m_CurrentPeakLabel.PrimaryPeakLabel = selectedPrimaryPeakLbl[selIndex];
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void m_UpDownPanesResults_ValueChanged(object sender, System.EventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Captured as text before anything changes, for the comparison below and for the
            // warning message.
            String currentPaneCount = m_UpDownPanesResults.Value.ToString(CultureInfo.CurrentUICulture);
            Int64 oldPaneCount = m_CurrentPaneCount.DeconvolutedMsResultPlots;
            // The helper receives the old count and 1. When it reports that it handled the value
            // itself, only icons and validation are refreshed. This early return sits outside the
            // try block, so Finish is traced by hand.
            if (UIControlUtilities.HandleMinMaxLongValForUpDownControl(m_CurrentPaneCount, PSetPaneCount.KeyDeconvolutedMsResultPlots, oldPaneCount, 1, m_UpDownPanesResults)==true)
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                return;
            }
            try
            {
                // The value goes through a culture string to a long; for example 3m becomes "3"
                // and then 3.
                Int64 newPaneCount = Convert.ToInt64(m_UpDownPanesResults.Value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                m_CurrentPaneCount.DeconvolutedMsResultPlots = newPaneCount;
                // If the set kept exactly the shown value and HandleWarnings returns false, the
                // step size drops to 0 and the icon refresh and validation are skipped.
                if (currentPaneCount == m_CurrentPaneCount.DeconvolutedMsResultPlots.ToString(CultureInfo.CurrentUICulture) && UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPanesResults) == false)
                {
                    m_UpDownPanesResults.Increment = 0;
                    return;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (System.FormatException fe)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, fe.Message);
                // Reset the value to original if exception reading from text box
                m_CurrentPaneCount.DeconvolutedMsResultPlots = oldPaneCount;
                // Setting Value while handlers are attached raises ValueChanged again when it
                // differs, so this handler reruns with the restored count.
                m_UpDownPanesResults.Value = oldPaneCount;
                ClearIcons(m_UpDownPanesResults, m_ToolTipPanesRes);
                // The warning names the limits taken from the original pane-count parameter.
                string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_must_be, m_OriginalPaneCount[PSetPaneCount.KeyDeconvolutedMsResultPlots].LimitString(true));
                m_WarningProvider.SetError(m_UpDownPanesResults, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, currentPaneCount, message));
                UIControlUtilities.SetToolTip(m_ToolTipPanesRes, m_UpDownPanesResults, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, currentPaneCount, message));
                // The timer is started so its tick later ends this warning state and restores the
                // step size.
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPanesResults.Increment = 0;
            }
            catch (SystemException se)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                // Reset the value to original if exception reading from text box
                m_CurrentPaneCount.DeconvolutedMsResultPlots = oldPaneCount;
                m_UpDownPanesResults.Value = oldPaneCount;
                ClearIcons(m_UpDownPanesResults, m_ToolTipPanesRes);
                m_WarningProvider.SetError(m_UpDownPanesResults, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, currentPaneCount, se.Message));
                UIControlUtilities.SetToolTip(m_ToolTipPanesRes, m_UpDownPanesResults, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, currentPaneCount, se.Message));
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPanesResults.Increment = 0;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Checks the typed Text rather than Value, because text typed into a NumericUpDown may not
        /// yet be committed to Value. On failure the set and the Text are restored to the count
        /// held before the edit, and e.Cancel keeps focus in the control.
        /// </summary>
        private void m_UpDownPanesResults_Validating(object sender, CancelEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            String newPaneCount = m_UpDownPanesResults.Text;
            Int64 oldPaneCount = m_CurrentPaneCount.DeconvolutedMsResultPlots;
            // The stored count before this edit, as text; it serves both as the text to restore
            // and as the comparison value below.
            String origCount = (m_CurrentPaneCount[PSetPaneCount.KeyDeconvolutedMsResultPlots] as LongParameter).ValueString;
            try
            {
                Int64 paneCount = Convert.ToInt64(m_UpDownPanesResults.Text, CultureInfo.CurrentUICulture);
                m_CurrentPaneCount.DeconvolutedMsResultPlots = paneCount;
                // When the typed text equals the stored count and HandleWarnings returns false,
                // validation is cancelled and icons aren't refreshed.
                if (newPaneCount == origCount && UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPanesResults) == false)
                {
                    e.Cancel = true;
                    return;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (System.FormatException fe)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, fe.Message);
                m_CurrentPaneCount.DeconvolutedMsResultPlots = oldPaneCount;
                string message = string.Format(CultureInfo.CurrentUICulture,
                                               Properties.Resources.Value_must_be,
                                               m_OriginalPaneCount[PSetPaneCount.KeyDeconvolutedMsResultPlots].LimitString(true));
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPanesResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, message, m_ToolTipPanesRes);
                m_UpDownPanesResults.Text = origCount;
                e.Cancel = true;
            }
            catch (SystemException se)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                m_CurrentPaneCount.DeconvolutedMsResultPlots = oldPaneCount;
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPanesResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, se.Message, m_ToolTipPanesRes);
                m_UpDownPanesResults.Text = origCount;
                e.Cancel = true;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Writes the shown digits into the current set's mass/default-unit precision by changing a
        /// fetched IPrecisionInfo and storing it back with SetPrecisionInfo. On a conversion or
        /// other system error it stores a fresh decimal-places PrecisionInfo with the old digits
        /// and puts the old value back. It then shows m_PrecDigitLimitStr as a warning, starts the
        /// timer and zeroes the step size.
        /// </summary>
        private void m_UpDownPrecValue_ValueChanged(object sender, System.EventArgs e)
        {
            string currentPrec =  m_UpDownPrecValue.Value.ToString(CultureInfo.CurrentUICulture);
            IPSetPrecision ipsetPrec = m_CurrentPrecision;
            IPrecisionInfo iPrecInfo = ipsetPrec.GetPrecisionInfo(DataValueType.Mass, DataUnit.Default);
            Int64 oldPrec = iPrecInfo.Digits;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                Int64 newPrec = Convert.ToInt64(m_UpDownPrecValue.Value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                iPrecInfo.Digits = (int)newPrec;
                ipsetPrec.SetPrecisionInfo(DataValueType.Mass, DataUnit.Default, iPrecInfo);
                // The same skip rule as for the pane count applies: the digits are kept as shown
                // and HandleWarnings returns false, so the step size drops to 0 and the refresh is
                // skipped.
                if (currentPrec == iPrecInfo.Digits.ToString(CultureInfo.CurrentUICulture) && UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPrecValue) == false)
                {
                    m_UpDownPrecValue.Increment = 0;
                    return;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (System.FormatException fe)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, fe.Message);
                // A new PrecisionInfo is built here instead of reusing iPrecInfo, which may
                // already hold the rejected digits.
                IPrecisionInfo ipiTemp = new PrecisionInfo(DisplayPrecisionType.DecimalPlaces, (int)oldPrec);
                ipsetPrec.SetPrecisionInfo(DataValueType.Mass, DataUnit.Default, ipiTemp);
                m_UpDownPrecValue.Value = oldPrec;
                ClearIcons(m_UpDownPrecValue, m_ToolTipPrecValue);
                m_WarningProvider.SetError(m_UpDownPrecValue, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, currentPrec, m_PrecDigitLimitStr));
                UIControlUtilities.SetToolTip(m_ToolTipPrecValue, m_UpDownPrecValue, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, currentPrec, m_PrecDigitLimitStr));
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPrecValue.Increment = 0;
                return;
            }
            catch (SystemException se)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                IPrecisionInfo ipiTemp = new PrecisionInfo(DisplayPrecisionType.DecimalPlaces, (int)oldPrec);
                ipsetPrec.SetPrecisionInfo(DataValueType.Mass, DataUnit.Default, ipiTemp);
                m_UpDownPrecValue.Value = oldPrec;
                ClearIcons(m_UpDownPrecValue, m_ToolTipPrecValue);
                m_WarningProvider.SetError(m_UpDownPrecValue, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, currentPrec, m_PrecDigitLimitStr));
                UIControlUtilities.SetToolTip(m_ToolTipPrecValue, m_UpDownPrecValue, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, currentPrec, m_PrecDigitLimitStr));
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPrecValue.Increment = 0;
                return;
            }
        }

        /// <summary>
        /// Typed text is bounded by the up-down's own Minimum and Maximum, 0..20 once
        /// PopulateUIControl has run. For example, "25" throws ArgumentException, "abc" throws
        /// FormatException, and a number too big for a long reaches the SystemException catch as an
        /// OverflowException. Every failure restores the old digits in the set and in Text, shows
        /// m_PrecDigitLimitStr, cancels validation and zeroes the step size.
        /// </summary>
        private void m_UpDownPrecValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string newPrec = m_UpDownPrecValue.Text;
            IPSetPrecision ipsetPrec = m_CurrentPrecision;
            IPrecisionInfo iPrecInfo = ipsetPrec.GetPrecisionInfo(DataValueType.Mass, DataUnit.Default);
            Int64 oldPrec = iPrecInfo.Digits;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                Int64 precision = Convert.ToInt64(m_UpDownPrecValue.Text, CultureInfo.CurrentUICulture);
                if (precision < m_UpDownPrecValue.Minimum || precision > m_UpDownPrecValue.Maximum)
                {
                    throw new System.ArgumentException();
                }
                iPrecInfo.Digits = (int)precision;
                ipsetPrec.SetPrecisionInfo(DataValueType.Mass, DataUnit.Default, iPrecInfo);
                if (newPrec == iPrecInfo.Digits.ToString(CultureInfo.CurrentUICulture) && UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPrecValue) == false)
                {
                    e.Cancel = true;  
                    return;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch(System.FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, string.Empty);
                IPrecisionInfo ipiTemp = new PrecisionInfo(DisplayPrecisionType.DecimalPlaces, (int)oldPrec);
                ipsetPrec.SetPrecisionInfo(DataValueType.Mass, DataUnit.Default, ipiTemp);
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, m_PrecDigitLimitStr, m_ToolTipPrecValue); 
                m_UpDownPrecValue.Text = oldPrec.ToString(CultureInfo.CurrentUICulture);
                e.Cancel = true;
                m_UpDownPrecValue.Increment = 0;
            }
            catch (System.ArgumentException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, string.Empty);
                IPrecisionInfo ipiTemp = new PrecisionInfo(DisplayPrecisionType.DecimalPlaces, (int)oldPrec);
                ipsetPrec.SetPrecisionInfo(DataValueType.Mass, DataUnit.Default, ipiTemp);
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, m_PrecDigitLimitStr, m_ToolTipPrecValue);
                m_UpDownPrecValue.Text = oldPrec.ToString(CultureInfo.CurrentUICulture);
                e.Cancel = true;
                m_UpDownPrecValue.Increment = 0;
            }
            catch (SystemException se)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                IPrecisionInfo ipiTemp = new PrecisionInfo(DisplayPrecisionType.DecimalPlaces, (int)oldPrec);
                ipsetPrec.SetPrecisionInfo(DataValueType.Mass, DataUnit.Default, ipiTemp);
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, m_PrecDigitLimitStr, m_ToolTipPrecValue);
                m_UpDownPrecValue.Text = oldPrec.ToString(CultureInfo.CurrentUICulture);
                e.Cancel = true;
                m_UpDownPrecValue.Increment = 0;
            }
        }

        /// <summary>
        /// Maps the selected index into the line-preference ValueChoices, matching the order
        /// FillPlotLinesComboBox used. Icons and validation are redone even when the choices aren't
        /// restricted.
        /// </summary>
        private void m_ComboPlotLines_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int selIndex = m_ComboPlotLines.SelectedIndex;
                EnumParameter<LinePreference> lpDeconvolutedMsLinePref = m_CurrentLineDefinition[PSetLineDefinitions.KeyDeconvolutedMsLinePreference] as EnumParameter<LinePreference>;
                if (lpDeconvolutedMsLinePref.RestrictValueToChoices == true)
                {
                    LinePreference[] selectedLinePref = lpDeconvolutedMsLinePref.ValueChoices;
                    m_CurrentLineDefinition.DeconvolutedMsLinePreference = selectedLinePref[selIndex];
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// A CheckBox raises Click after its Checked state has toggled, so Checked already holds
        /// the new value. Unlike CheckedChanged, Click isn't raised when PopulateUIControl sets
        /// Checked from code.
        /// </summary>
        private void m_ChkBoxAllowOvrlpwthOthLbl_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                m_CurrentPeakLabel.AllowLabelCollisions = m_ChkBoxAllowOvrlpwthOthLbl.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same write-through as the overlap checkbox, for the vertical-labels flag.
        /// </summary>
        private void m_ChkBoxVerticalLbls_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                m_CurrentPeakLabel.VerticalLabels = m_ChkBoxVerticalLbls.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same write-through, for the label-top-plot-only flag.
        /// </summary>
        private void m_ChkBoxLblTopPlot_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                m_CurrentPeakLabel.LabelTopPlotOnly = m_ChkBoxLblTopPlot.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Runs on each key press in either up-down. If that control shows an error or a warning,
        /// its icons are cleared and the event is raised on every key press. Otherwise the event is
        /// raised only on the first key press, until loading new sets clears m_EventRaised. Either
        /// way the handlers receive this control and EventArgs.Empty.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            Control c = sender as Control;
            if (m_ErrorProvider.GetError(c) != string.Empty || m_WarningProvider.GetError(c) != string.Empty)
            {
                if (sender.Equals(m_UpDownPrecValue))
                {
                    ClearIcons(m_UpDownPrecValue, m_ToolTipPrecValue);
                }
                if (sender.Equals(m_UpDownPanesResults))
                {
                    ClearIcons(m_UpDownPanesResults, m_ToolTipPanesRes);
                }
                Agilent.MassSpectrometry.DataAnalysis.EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
            }
            else if (m_EventRaised == false)
            {
                Agilent.MassSpectrometry.DataAnalysis.EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }

        #region UI generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; ApplyResources supplies sizes, positions and text from the resource
        /// file. The constructor then replaces the label text and both up-down ranges, so the 10000
        /// pane maximum set here does not stay in effect.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeconvolutedSpecDisplayControl));
            this.m_ComboSecPeakLbl = new System.Windows.Forms.ComboBox();
            this.m_ComboPriPeakLbl = new System.Windows.Forms.ComboBox();
            this.m_LabelPkLbl = new System.Windows.Forms.Label();
            this.M_LabelPanes = new System.Windows.Forms.Label();
            this.m_UpDownPrecValue = new System.Windows.Forms.NumericUpDown();
            this.m_LabelPrec = new System.Windows.Forms.Label();
            this.m_UpDownPanesResults = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_LabelPlotLines = new System.Windows.Forms.Label();
            this.m_ComboPlotLines = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxLblTopPlot = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxAllowOvrlpwthOthLbl = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxVerticalLbls = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPrecValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPanesResults)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ComboSecPeakLbl
            // 
            this.m_ComboSecPeakLbl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSecPeakLbl.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSecPeakLbl, "m_ComboSecPeakLbl");
            this.m_ComboSecPeakLbl.Name = "m_ComboSecPeakLbl";
            // 
            // m_ComboPriPeakLbl
            // 
            this.m_ComboPriPeakLbl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboPriPeakLbl.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboPriPeakLbl, "m_ComboPriPeakLbl");
            this.m_ComboPriPeakLbl.Name = "m_ComboPriPeakLbl";
            // 
            // m_LabelPkLbl
            // 
            resources.ApplyResources(this.m_LabelPkLbl, "m_LabelPkLbl");
            this.m_LabelPkLbl.Name = "m_LabelPkLbl";
            // 
            // M_LabelPanes
            // 
            resources.ApplyResources(this.M_LabelPanes, "M_LabelPanes");
            this.M_LabelPanes.Name = "M_LabelPanes";
            // 
            // m_UpDownPrecValue
            // 
            resources.ApplyResources(this.m_UpDownPrecValue, "m_UpDownPrecValue");
            this.m_UpDownPrecValue.Name = "m_UpDownPrecValue";
            // 
            // m_LabelPrec
            // 
            resources.ApplyResources(this.m_LabelPrec, "m_LabelPrec");
            this.m_LabelPrec.Name = "m_LabelPrec";
            // 
            // m_UpDownPanesResults
            // 
            resources.ApplyResources(this.m_UpDownPanesResults, "m_UpDownPanesResults");
            this.m_UpDownPanesResults.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_UpDownPanesResults.Name = "m_UpDownPanesResults";
            this.m_UpDownPanesResults.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // m_LabelPlotLines
            // 
            resources.ApplyResources(this.m_LabelPlotLines, "m_LabelPlotLines");
            this.m_LabelPlotLines.Name = "m_LabelPlotLines";
            // 
            // m_ComboPlotLines
            // 
            this.m_ComboPlotLines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboPlotLines.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboPlotLines, "m_ComboPlotLines");
            this.m_ComboPlotLines.Name = "m_ComboPlotLines";
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // m_ChkBoxLblTopPlot
            // 
            resources.ApplyResources(this.m_ChkBoxLblTopPlot, "m_ChkBoxLblTopPlot");
            this.m_ChkBoxLblTopPlot.Name = "m_ChkBoxLblTopPlot";
            this.m_ChkBoxLblTopPlot.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxAllowOvrlpwthOthLbl
            // 
            resources.ApplyResources(this.m_ChkBoxAllowOvrlpwthOthLbl, "m_ChkBoxAllowOvrlpwthOthLbl");
            this.m_ChkBoxAllowOvrlpwthOthLbl.Name = "m_ChkBoxAllowOvrlpwthOthLbl";
            this.m_ChkBoxAllowOvrlpwthOthLbl.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxVerticalLbls
            // 
            resources.ApplyResources(this.m_ChkBoxVerticalLbls, "m_ChkBoxVerticalLbls");
            this.m_ChkBoxVerticalLbls.Name = "m_ChkBoxVerticalLbls";
            this.m_ChkBoxVerticalLbls.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // DeconvolutedSpecDisplayControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.m_ChkBoxVerticalLbls);
            this.Controls.Add(this.m_ChkBoxAllowOvrlpwthOthLbl);
            this.Controls.Add(this.m_ChkBoxLblTopPlot);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.m_ComboPlotLines);
            this.Controls.Add(this.m_LabelPlotLines);
            this.Controls.Add(this.m_ComboSecPeakLbl);
            this.Controls.Add(this.m_ComboPriPeakLbl);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.m_UpDownPanesResults);
            this.Controls.Add(this.m_UpDownPrecValue);
            this.Controls.Add(this.m_LabelPkLbl);
            this.Controls.Add(this.M_LabelPanes);
            this.Controls.Add(this.m_LabelPrec);
            resources.ApplyResources(this, "$this");
            this.Name = "DeconvolutedSpecDisplayControl";
            this.Controls.SetChildIndex(this.m_LabelPrec, 0);
            this.Controls.SetChildIndex(this.M_LabelPanes, 0);
            this.Controls.SetChildIndex(this.m_LabelPkLbl, 0);
            this.Controls.SetChildIndex(this.m_UpDownPrecValue, 0);
            this.Controls.SetChildIndex(this.m_UpDownPanesResults, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.m_ComboPriPeakLbl, 0);
            this.Controls.SetChildIndex(this.m_ComboSecPeakLbl, 0);
            this.Controls.SetChildIndex(this.m_LabelPlotLines, 0);
            this.Controls.SetChildIndex(this.m_ComboPlotLines, 0);
            this.Controls.SetChildIndex(this.groupBox4, 0);
            this.Controls.SetChildIndex(this.m_ChkBoxLblTopPlot, 0);
            this.Controls.SetChildIndex(this.m_ChkBoxAllowOvrlpwthOthLbl, 0);
            this.Controls.SetChildIndex(this.m_ChkBoxVerticalLbls, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPrecValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPanesResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion UI generated code

    }
}
