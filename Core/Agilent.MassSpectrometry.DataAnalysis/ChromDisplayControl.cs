/*
 * Edits chromatogram display settings held in seven parameter sets: units, precision, pane count,
 * annotation, peak label, line definitions and plot title. Each set comes as an original and
 * current pair through the ParameterSets setter, which stores the pairs and then calls
 * PopulateUIControl to copy current values into the controls with their handlers detached.
 * CheckForChangesAndSetIcon then marks controls whose value differs from the original, and
 * ValidateCurrentParameterSet marks invalid ones. Click, selection and value handlers write each
 * edit into the current set and rerun those two checks. The two up-down boxes parse their input,
 * roll back on failure and show a timed warning.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolTip;

using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// params for the chrom display control
    /// </summary>
    public class ChromDisplayControl : BaseUIParamControl, IParamControl
    {
        /// <summary> 
        /// This switch is used to show informational messages(Info), error messages(Error)
        /// warning messages(Warning),or all messages(All)  depending on the switch setting
        /// To change the switch setting modify the application config file(*vshost.exe.config)
        /// as follows:
        /// 
        /// "off"(Off)
        /// "error"(Error)
        /// "warning"(Warning
        /// "info"(Info)
        /// "allinfo"(All)
        /// 
        /// </summary>
        static TraceSwitch ts =
            new TraceSwitch("ChromDisplayControl",
                "ChromDisplayControl debugging");

        /// <summary>
        /// Each setting group is held as a pair. The Original field is the baseline that
        /// CheckForChangesAndSetIcon compares against and takes tooltip text from. The Current
        /// field is the object the handlers write into and ValidateCurrentParameterSet checks. Both
        /// fields of every pair are assigned in the ParameterSets setter, which also mirrors them
        /// into m_PSets.
        /// </summary>
        private IPSetUnits m_OriginalUnits;
        /// <summary>
        /// The current unit decides which precision digits the shared precision box shows and
        /// edits; the three unit radio handlers change its ChromXValueUnitType.
        /// </summary>
        private IPSetUnits m_CurrentUnits;
        /// <summary>
        /// Precision keeps separate digit counts and types for minutes, seconds and scan numbers.
        /// Only the one matching the current unit is shown in m_UpDownPrecValue, but the other two
        /// are still compared so that the precision label can be flagged.
        /// </summary>
        private PSetPrecision m_OriginalPrecision;
        private PSetPrecision m_CurrentPrecision;
        /// <summary>
        /// Pane count pair; its ChromResultsPlots value is edited through m_UpDownPanes.
        /// </summary>
        private PSetPaneCount m_OriginalPaneCount;
        private PSetPaneCount m_CurrentPaneCount;
        /// <summary>
        /// Annotation pair. One set feeds the baseline, end marker, calculation point, highlight,
        /// time segment, fill style and SNR controls.
        /// </summary>
        private PSetChromAnnotation m_OriginalChromAnnotation;
        private PSetChromAnnotation m_CurrentChromAnnotation;

        /// <summary>
        /// Peak label pair covering both label combos and the three label option check boxes.
        /// </summary>
        private PSetChromPeakLabel m_OriginalPeakLabel;
        private PSetChromPeakLabel m_CurrentPeakLabel;
        /// <summary>
        /// Line definition pair whose ChromatogramLinePreference is chosen in m_ComboPlotLines.
        /// </summary>
        private PSetLineDefinitions m_OriginalLineDefinition;
        private PSetLineDefinitions m_CurrentLineDefinition;
        /// <summary>
        /// The two up-down boxes get their own tooltip managers, so their error, warning and change
        /// tooltips stay apart from m_ToolTip, which the other controls use.
        /// </summary>
        private UltraToolTipManager m_ToolTipPrecValue;
        private UltraToolTipManager m_ToolTipPanes;
        /// <summary>
        /// Resource text placed in the warning and error messages built by the two precision box
        /// handlers.
        /// </summary>
        private string m_PrecDigitLimitStr = Properties.Resources.str_PrecDigitLimit;
        /// <summary>
        /// Plot title pair. Unlike the other pairs, these hold the PSetMSChromPlotTitleDef taken
        /// from inside the PSetPlotTitleDefinitions objects passed in, not the passed objects
        /// themselves.
        /// </summary>
        private PSetMSChromPlotTitleDef m_OrgPlotTitleDefinitions;
        private PSetMSChromPlotTitleDef m_CurrPlotTitleDefinitions;
        /// <summary>
        /// Stored and returned through IParamControl.ShowErrorProviderIcons; starts as true.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Limits PartialDataChangeEvent to one raise while the up-down boxes show no error or
        /// warning. It is cleared at the end of the ParameterSets setter and set in
        /// ThrowPartialDataChangeEvent.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// Raised asynchronously from key presses in m_UpDownPanes and m_UpDownPrecValue, with this
        /// control as sender and EventArgs.Empty as arguments.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;  
        
        /// <summary>
        /// constructor for the chrom display control
        /// </summary>
         
        public ChromDisplayControl()
        {
            // The order of steps matters. InitializeComponent creates the controls, tags are
            // attached next, the up-down limits are widened, and only then are handlers attached.
            // The remaining lines set localized captions, and DisplayLabels later replaces several
            // of them once parameter sets arrive.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                InitializeComponent();

                // Tags record which parameter key each control edits. The precision box gets no
                // tag here because its key depends on the selected unit.
                AssociateControlsWithParameters();

                // NumericUpDown throws when Value is set outside Minimum..Maximum, so both boxes
                // are opened to the whole long range. This replaces the designer maximum of 10000
                // for panes. PopulateUIControl later narrows only the precision box, to 0..20.
                m_UpDownPanes.Minimum = long.MinValue;
                m_UpDownPanes.Maximum = long.MaxValue;
                m_UpDownPrecValue.Minimum = long.MinValue;
                m_UpDownPrecValue.Maximum = long.MaxValue;

                // Handlers are attached after the limits change, so adjusting Minimum and Maximum
                // above cannot run the ValueChanged handlers. Those handlers read current
                // parameter sets that are still null at this point.
                AssignEventHandlers();
                // Both tooltip managers use the standard display style; they carry the precision
                // and pane messages.
                m_ToolTipPrecValue = new UltraToolTipManager();
                m_ToolTipPrecValue.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
                m_ToolTipPanes = new UltraToolTipManager();
                m_ToolTipPanes.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
                // Seven slots, one per setting group. The ParameterSets setter fills slot 0 with
                // units, 1 precision, 2 pane count, 3 annotation, 4 peak label, 5 line definitions
                // and 6 plot title, and the getter hands this array out.
                m_PSets = new PSetReferences[7];
                // Captions come from resources. DisplayLabels renames the unit radio buttons and
                // several annotation check boxes after parameter sets are assigned.
                m_LabelUnits.Text = Properties.Resources.RetentionTimeUnits;
                m_LabelPrec.Text = Properties.Resources.DigitsAfterDecimal;
                M_LabelPanes.Text = Properties.Resources.MaximumNumberOfPanes;
                m_LabelPlotLines.Text = Properties.Resources.PlotLines;
                m_LabelPkLbl.Text = Properties.Resources.PeakLabels;
                m_lblPlotTiles.Text = Properties.Resources.PlotTitles;
                m_LabelAnnotations.Text = Properties.Resources.IntegrationResults;
                m_LabelPeakHt.Text = Properties.Resources.PeakHighlighting;
                m_LabelTimeSeg.Text = Properties.Resources.TimeSegmentMarkers;
                m_LabelSNR.Text = Properties.Resources.SNRResults;
                m_RadioBtnScans.Text = Properties.Resources.Scans;
                m_RadioBtnSec.Text = Properties.Resources.Seconds;
                m_RadioBtnMin.Text = Properties.Resources.Minutes;
                label1.Text = Properties.Resources.RetentionTimeValues;
                m_ChkBoxLblTopPlot.Text = Properties.Resources.LabelTopPlotOnly;
                m_ChkBoxAllowOvrlpwthOthLbl.Text = Properties.Resources.AllowOverlap;
                m_ChkBoxVerticalLbls.Text = Properties.Resources.VerticalLabels;
                m_checkBoxExpandTitle.Text = Properties.Resources.Expanded;
                lblPeakFillStyle.Text = Properties.Resources.PeakFill;
                
                m_CheckBoxBaselineCalPts.Text = Properties.Resources.BaselineCalculationPoints;
                m_CheckBoxPkBaselines.Text = Properties.Resources.PeakBaselines;
                m_CheckBoxPkEndMarkers.Text = Properties.Resources.PeakEndMarkers;

                m_ChkBoxArrow.Text = Properties.Resources.Arrow;
                m_ChkBoxLines.Text = Properties.Resources.Lines;
                m_ChkBoxBold.Text = Properties.Resources.Bold;

                m_RadioBtnNone.Text = Properties.Resources.None;
                m_RadioBtnLine.Text = Properties.Resources.Line;
                m_RadioBtnLblLine.Text = Properties.Resources.LabeledLine;
                m_CheckBoxShowInTitle.Text = Properties.Resources.ShowInTitle;
                m_CheckBoxBoldNoiseReg.Text = Properties.Resources.BoldNoiseRegions;

                
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// force validation of the input values
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Delegates to DoForcedValidation; the finish trace runs in finally, so it is written
            // even if the call throws.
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
        
        /// <summary>
        /// check if the two version of parameter sets are equal
        /// </summary>
        
        bool IParamControl.AreParameterSetsEqual()
        {
            // The result comes straight from AreAllParameterSetsEqual.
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
        /// set the current parameter to default
        /// </summary>
        void IParamControl.Default()
        {
            // Nothing is refreshed unless SetParameterSetsToDefault returns true. On success the
            // controls are refilled from the current sets and change icons are recomputed against
            // the originals. The error icons of five groups are then cleared, and validation puts
            // back only the errors the defaulted values still have. Line definition and plot title
            // error icons are cleared inside ValidateCurrentParameterSet when those sets are
            // valid.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (SetParameterSetsToDefault())
                {
                    PopulateUIControl(m_CurrentUnits, m_CurrentPrecision, m_CurrentPaneCount,m_CurrentChromAnnotation,m_CurrentPeakLabel,m_CurrentLineDefinition,m_CurrPlotTitleDefinitions);
                    CheckForChangesAndSetIcon();
                    ResetUnitsErrorState();
                    ResetPrecErrorState();
                    ResetPaneCountErrorState();
                    ResetChromAnnotationErrorState();
                    ResetPeakLabelErrorState();
                    // Validation must follow the resets. If it ran before them, any error icon it
                    // set would be cleared again straight away.
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// return the error message
        /// </summary>
        string IParamControl.ErrorMessage { get { return m_ErrorInfo; } }
        /// <summary>
        /// test the validity of current parameter sets
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            // The result comes straight from AreCurrentSetsValid.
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
        /// reset the current paramter to original parameter 
        /// </summary>
        void IParamControl.Reset()
        {
            // Runs the same refresh sequence as Default, but only when ResetUIControl returns
            // true. The current fields are read after that call, so the controls show whatever
            // values it leaves in the current sets.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (ResetUIControl())
                {
                    PopulateUIControl(m_CurrentUnits, m_CurrentPrecision, m_CurrentPaneCount, m_CurrentChromAnnotation, m_CurrentPeakLabel, m_CurrentLineDefinition,m_CurrPlotTitleDefinitions);
                    CheckForChangesAndSetIcon();
                    ResetUnitsErrorState();
                    ResetPrecErrorState();
                    ResetPaneCountErrorState();
                    ResetChromAnnotationErrorState();
                    ResetPeakLabelErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// current parameter set
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // Both accessors throw NotImplementedException. This control exchanges its sets
            // through ParameterSets instead.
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
        /// backup parameter set
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            // Throws like CurrentParameterSet; originals are taken from the ParameterSets pairs
            // instead.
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
        ///collection of parameterset 
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            // Returns the internal array itself, not a copy; the setter fills it.
            get
            {
                return m_PSets;
            }
            // Matches each incoming pair to a setting group by the runtime type of its
            // OriginalPSet, and accepts it only if CurrentPSet has the same type. A null array
            // changes nothing, and pairs of other types are skipped. When two pairs of one type
            // arrive, the later pair replaces the earlier one. The controls are refreshed only
            // once all seven originals are known.
            set
            { 
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (value != null)
                {
                    PSetUnits origPSetUnits = null;
                    PSetUnits currPSetUnits = null;
                    PSetPrecision origPSetPrecision = null;
                    PSetPrecision currPSetPrecision = null;
                    PSetPaneCount origPSetPaneCount = null;
                    PSetPaneCount currPSetPaneCount = null;
                    PSetChromAnnotation origPSetChromAnnotation = null;
                    PSetChromAnnotation currPSetChromAnnotation = null;

                    PSetChromPeakLabel origPSetPeakLabel = null;
                    PSetChromPeakLabel currPSetPeakLabel = null;
                    PSetLineDefinitions origPSetLineDefn = null;
                    PSetLineDefinitions currPSetLineDefn = null;
                    PSetPlotTitleDefinitions orgPlotDef;
                    PSetPlotTitleDefinitions currPlotDef;

                    // Each reference is tested against all seven types in turn, rather than
                    // stopping at the first match.
                    foreach (PSetReferences pSetRef in value)
                    {
                        // The type test uses the concrete PSetUnits class, while the fields hold
                        // the IPSetUnits interface.
                        origPSetUnits = pSetRef.OriginalPSet as PSetUnits;
                        if (origPSetUnits != null)
                        {
                            currPSetUnits = pSetRef.CurrentPSet as PSetUnits;
                            if (currPSetUnits != null)
                            {
                                m_OriginalUnits = pSetRef.OriginalPSet as IPSetUnits;
                                m_CurrentUnits = pSetRef.CurrentPSet as IPSetUnits;
                                m_PSets[0].OriginalPSet = m_OriginalUnits;
                                m_PSets[0].CurrentPSet = m_CurrentUnits;
                            }
                        }

                        // Precision, pane count, annotation, peak label and line definitions
                        // follow the same pattern, each writing to its own m_PSets slot.
                        origPSetPrecision = pSetRef.OriginalPSet as PSetPrecision;
                        if (origPSetPrecision != null)
                        {
                            currPSetPrecision = pSetRef.CurrentPSet as PSetPrecision;
                            if (currPSetPrecision != null)
                            {
                                m_OriginalPrecision = origPSetPrecision;
                                m_CurrentPrecision = currPSetPrecision;
                                m_PSets[1].OriginalPSet = m_OriginalPrecision;
                                m_PSets[1].CurrentPSet = m_CurrentPrecision;
                            }
                        }

                        origPSetPaneCount = pSetRef.OriginalPSet as PSetPaneCount;
                        if (origPSetPaneCount != null)
                        {
                            currPSetPaneCount = pSetRef.CurrentPSet as PSetPaneCount;
                            if (currPSetPaneCount != null)
                            {
                                m_OriginalPaneCount = origPSetPaneCount;
                                m_CurrentPaneCount = currPSetPaneCount;
                                m_PSets[2].OriginalPSet = m_OriginalPaneCount;
                                m_PSets[2].CurrentPSet = m_CurrentPaneCount;
                            }
                        }

                        origPSetChromAnnotation = pSetRef.OriginalPSet as PSetChromAnnotation;
                        if (origPSetChromAnnotation != null)
                        {
                            currPSetChromAnnotation = pSetRef.CurrentPSet as PSetChromAnnotation;
                            if (currPSetChromAnnotation != null)
                            {
                                m_OriginalChromAnnotation = origPSetChromAnnotation;
                                m_CurrentChromAnnotation = currPSetChromAnnotation;
                                m_PSets[3].OriginalPSet = m_OriginalChromAnnotation;
                                m_PSets[3].CurrentPSet = m_CurrentChromAnnotation;
                            }
                        }

                        origPSetPeakLabel = pSetRef.OriginalPSet as PSetChromPeakLabel;
                        if (origPSetPeakLabel != null)
                        {
                            currPSetPeakLabel = pSetRef.CurrentPSet as PSetChromPeakLabel;
                            if (currPSetPeakLabel != null)
                            {
                                m_OriginalPeakLabel = origPSetPeakLabel;
                                m_CurrentPeakLabel = currPSetPeakLabel;
                                m_PSets[4].OriginalPSet = m_OriginalPeakLabel;
                                m_PSets[4].CurrentPSet = m_CurrentPeakLabel;
                            }
                        }

                        origPSetLineDefn = pSetRef.OriginalPSet as PSetLineDefinitions;
                        if (origPSetLineDefn != null)
                        {
                            currPSetLineDefn = pSetRef.CurrentPSet as PSetLineDefinitions;
                            if (currPSetLineDefn != null)
                            {
                                m_OriginalLineDefinition = origPSetLineDefn;
                                m_CurrentLineDefinition = currPSetLineDefn;
                                m_PSets[5].OriginalPSet = m_OriginalLineDefinition;
                                m_PSets[5].CurrentPSet = m_CurrentLineDefinition;
                            }
                        }


                        // The plot title entry is unwrapped, and the fields receive each object's
                        // PSetMSChromPlotTitleDef. If the inner value of the original is not a
                        // PSetMSChromPlotTitleDef, the original field becomes null and the check
                        // below skips the refresh.
                        orgPlotDef = pSetRef.OriginalPSet as PSetPlotTitleDefinitions;
                        if (orgPlotDef != null)
                        {
                            currPlotDef = pSetRef.CurrentPSet as PSetPlotTitleDefinitions;
                            if (currPlotDef != null)
                            {
                                m_OrgPlotTitleDefinitions = orgPlotDef.PSetMSChromPlotTitleDef as PSetMSChromPlotTitleDef;
                                m_CurrPlotTitleDefinitions = currPlotDef.PSetMSChromPlotTitleDef as PSetMSChromPlotTitleDef;
                                m_PSets[6].OriginalPSet = m_OrgPlotTitleDefinitions;
                                m_PSets[6].CurrentPSet = m_CurrPlotTitleDefinitions;
                            }
                        }
                        
                    }

                    // Only the originals are checked here. The refresh below also reads the
                    // current fields, which are set in the same branches as the originals.
                    if ((m_OriginalUnits != null) &&
                            (m_OriginalPrecision != null) &&
                            (m_OriginalPaneCount != null)&&
                            (m_OriginalChromAnnotation != null)&&
                            (m_OriginalPeakLabel != null)&&
                            (m_OriginalLineDefinition != null)&&
                            (m_OrgPlotTitleDefinitions != null))
                    {
                        // DisplayLabels reads display names from the originals, so it can run only
                        // after this check passes.
                        DisplayLabels();
                        // PopulateUIControl detaches the handlers while it fills the controls, so
                        // filling them does not write back into the current sets.
                        PopulateUIControl(m_CurrentUnits, m_CurrentPrecision, m_CurrentPaneCount, m_CurrentChromAnnotation, m_CurrentPeakLabel, m_CurrentLineDefinition,m_CurrPlotTitleDefinitions);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet();
                        // Lets the next key press in an up-down box raise PartialDataChangeEvent
                        // again.
                        m_EventRaised = false;
                    }
                }
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// icon or no icon on edit controls when there is invaild input 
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
        /// <summary>
        /// associate GUI widgets with ParameterSetValue
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // The three unit radio buttons share one key, because together they choose a single
            // ChromXValueUnitType value.
            m_RadioBtnMin.Tag = PSetUnits.KeyChromXUnits;
            m_RadioBtnSec.Tag = PSetUnits.KeyChromXUnits;
            m_RadioBtnScans.Tag = PSetUnits.KeyChromXUnits;

            m_UpDownPanes.Tag = PSetPaneCount.KeyChromResultsPlots;

            m_ComboPriPeakLbl.Tag = PSetChromPeakLabel.KeyPrimaryPeakLabel;
            m_ComboSecPeakLbl.Tag = PSetChromPeakLabel.KeySecondaryPeakLabel;
            m_ComboPeakFillStyle.Tag = PSetChromAnnotation.KeyPeakFillStyle;
            
            m_CheckBoxPkBaselines.Tag = PSetChromAnnotation.KeyDrawBaseline;
            m_CheckBoxPkEndMarkers.Tag = PSetChromAnnotation.KeyIdentifyPeakStartEnd;
            m_CheckBoxBaselineCalPts.Tag = PSetChromAnnotation.KeyIdentifyBaselineCalc;
            
            // Arrow, Lines and Bold map to one key because they are bit flags of a single
            // PeakHighlightAnnotation value.
            m_ChkBoxArrow.Tag = PSetChromAnnotation.KeyPeakHighlightAnnotation;
            m_ChkBoxLines.Tag = PSetChromAnnotation.KeyPeakHighlightAnnotation;
            m_ChkBoxBold.Tag = PSetChromAnnotation.KeyPeakHighlightAnnotation;

            m_ChkBoxLblTopPlot.Tag = PSetChromPeakLabel.KeyLabelTopPlotOnly;
            m_ChkBoxAllowOvrlpwthOthLbl.Tag = PSetChromPeakLabel.KeyAllowLabelCollisions;
            m_ChkBoxVerticalLbls.Tag = PSetChromPeakLabel.KeyVerticalLabels;

            // The time segment radio buttons also share one key, each standing for one
            // TimeSegmentAnnotations value.
            m_RadioBtnNone.Tag = PSetChromAnnotation.KeyTimeSegmentAnnotation;
            m_RadioBtnLine.Tag = PSetChromAnnotation.KeyTimeSegmentAnnotation;
            m_RadioBtnLblLine.Tag = PSetChromAnnotation.KeyTimeSegmentAnnotation;

            m_ComboPlotLines.Tag = PSetLineDefinitions.KeyChromatogramLinePreference;

            m_CheckBoxShowInTitle.Tag = PSetChromAnnotation.KeyShowSecondTitle;
            m_CheckBoxBoldNoiseReg.Tag = PSetChromAnnotation.KeyShowNoiseRegionsInBold;
            // The expanded title key comes from PSetMSChromPlotTitleDef, the unwrapped type held
            // in the plot title fields.
            m_checkBoxExpandTitle.Tag = PSetMSChromPlotTitleDef.KeyUseExpandedTitle;            
        }
        /// <summary>
        /// add event handlerrs
        /// </summary>
        private void AssignEventHandlers()
        {
            // Must stay in step with DisableEventHandlers, which removes each subscription added
            // here. Delegates compare equal by target and method, so the new delegates built there
            // remove these. Calling this twice without a removal in between would run each handler
            // twice per event.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            m_RadioBtnMin.Click += new System.EventHandler(this.m_RadioBtnMin_Click);
            m_RadioBtnSec.Click += new System.EventHandler(this.m_RadioBtnSec_Click);
            m_RadioBtnScans.Click += new System.EventHandler(this.m_RadioBtnScans_Click);
            m_UpDownPrecValue.Validating += new CancelEventHandler(m_UpDownPrecValue_Validating);
            m_UpDownPrecValue.ValueChanged += new EventHandler(m_UpDownPrecValue_ValueChanged);
            m_UpDownPanes.Validating += new System.ComponentModel.CancelEventHandler(m_UpDownPanes_Validating);
            m_UpDownPanes.ValueChanged += new EventHandler(m_UpDownPanes_ValueChanged);

            m_ComboPriPeakLbl.SelectedIndexChanged += new EventHandler(m_ComboPriPeakLbl_SelectedIndexChanged);
            m_ComboSecPeakLbl.SelectedIndexChanged += new EventHandler(m_ComboSecPeakLbl_SelectedIndexChanged);
            m_ComboPeakFillStyle.SelectedIndexChanged += new System.EventHandler(OnPeakFillStyleChanged);

            m_CheckBoxPkBaselines.Click += new System.EventHandler(m_CheckBoxPkBaselines_Click);
            m_CheckBoxPkEndMarkers.Click += new System.EventHandler(m_CheckBoxPkEndMarkers_Click);
            m_CheckBoxBaselineCalPts.Click += new System.EventHandler(m_CheckBoxBaselineCalPts_Click);

            m_ChkBoxLblTopPlot.Click += new System.EventHandler(this.m_ChkBoxLblTopPlot_Click);
            m_ChkBoxAllowOvrlpwthOthLbl.Click += new System.EventHandler(this.m_ChkBoxAllowOvrlpwthOthLbl_Click);
            m_ChkBoxVerticalLbls.Click += new System.EventHandler(this.m_ChkBoxVerticalLbls_Click);

            m_ComboPlotLines.SelectedIndexChanged += new System.EventHandler(m_ComboPlotLines_SelectedIndexChanged);

            m_ChkBoxArrow.Click += new System.EventHandler(this.m_ChkBoxArrow_Click);
            m_ChkBoxLines.Click += new System.EventHandler(this.m_ChkBoxLines_Click);
            m_ChkBoxBold.Click += new System.EventHandler(this.m_ChkBoxBold_Click);

            m_RadioBtnNone.Click += new System.EventHandler(this.m_RadioBtnNone_Click);
            m_RadioBtnLine.Click += new System.EventHandler(this.m_RadioBtnLine_Click);
            m_RadioBtnLblLine.Click += new System.EventHandler(this.m_RadioBtnLblLine_Click);

            //Fire the Partial Data Change event
            m_UpDownPanes.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_UpDownPrecValue.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_CheckBoxBoldNoiseReg.Click += new System.EventHandler(this.m_CheckBoxBoldNoiseReg_Click);
            m_CheckBoxShowInTitle.Click += new System.EventHandler(this.m_CheckBoxShowInTitle_Click);

            m_checkBoxExpandTitle.Click+=new System.EventHandler(m_checkBoxExpandTitle_Click);
            
          
            // The timer tick restores the up-down Increment, which the warning paths set to 0.
            m_Timer.Tick += new System.EventHandler(m_Timer_Tick);
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
        /// <summary>
        /// Disables event handlers for all controls.
        /// </summary>
        private void DisableEventHandlers()
        {
            // PopulateUIControl calls this before writing Checked, Value, Text and SelectedItem.
            // ValueChanged and SelectedIndexChanged also fire on programmatic changes, and their
            // handlers would write back into the current sets and recompute icons halfway through
            // the refill.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            m_RadioBtnMin.Click -= new System.EventHandler(m_RadioBtnMin_Click);
            m_RadioBtnSec.Click -= new System.EventHandler(m_RadioBtnSec_Click);
            m_RadioBtnScans.Click -= new System.EventHandler(m_RadioBtnScans_Click);
            m_UpDownPrecValue.Validating -= new CancelEventHandler(m_UpDownPrecValue_Validating);
            m_UpDownPrecValue.ValueChanged -= new EventHandler(m_UpDownPrecValue_ValueChanged);
            m_UpDownPanes.Validating -= new System.ComponentModel.CancelEventHandler(m_UpDownPanes_Validating);
            m_UpDownPanes.ValueChanged -= new EventHandler(m_UpDownPanes_ValueChanged);

            m_ComboPriPeakLbl.SelectedIndexChanged -= new EventHandler(m_ComboPriPeakLbl_SelectedIndexChanged);
            m_ComboSecPeakLbl.SelectedIndexChanged -= new EventHandler(m_ComboSecPeakLbl_SelectedIndexChanged);
            m_ComboPeakFillStyle.SelectedIndexChanged -= new System.EventHandler(OnPeakFillStyleChanged);

            m_CheckBoxPkBaselines.Click -= new System.EventHandler(m_CheckBoxPkBaselines_Click);
            m_CheckBoxPkEndMarkers.Click -= new System.EventHandler(m_CheckBoxPkEndMarkers_Click);
            m_CheckBoxBaselineCalPts.Click -= new System.EventHandler(m_CheckBoxBaselineCalPts_Click);
            m_ChkBoxLblTopPlot.Click -= new System.EventHandler(this.m_ChkBoxLblTopPlot_Click);
            m_ChkBoxAllowOvrlpwthOthLbl.Click -= new System.EventHandler(this.m_ChkBoxAllowOvrlpwthOthLbl_Click);
            m_ChkBoxVerticalLbls.Click -= new System.EventHandler(this.m_ChkBoxVerticalLbls_Click);

            m_ComboPlotLines.SelectedIndexChanged -= new System.EventHandler(m_ComboPlotLines_SelectedIndexChanged);

            m_ChkBoxArrow.Click -= new System.EventHandler(this.m_ChkBoxArrow_Click);
            m_ChkBoxLines.Click -= new System.EventHandler(this.m_ChkBoxLines_Click);
            m_ChkBoxBold.Click -= new System.EventHandler(this.m_ChkBoxBold_Click);

            m_RadioBtnNone.Click -= new System.EventHandler(this.m_RadioBtnNone_Click);
            m_RadioBtnLine.Click -= new System.EventHandler(this.m_RadioBtnLine_Click);
            m_RadioBtnLblLine.Click -= new System.EventHandler(this.m_RadioBtnLblLine_Click);

            //Stop firing the Partial Data Change event
            m_UpDownPanes.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_UpDownPrecValue.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_CheckBoxBoldNoiseReg.Click -= new System.EventHandler(this.m_CheckBoxBoldNoiseReg_Click);
            m_CheckBoxShowInTitle.Click -= new System.EventHandler(this.m_CheckBoxShowInTitle_Click);
            m_checkBoxExpandTitle.Click -= new System.EventHandler(m_checkBoxExpandTitle_Click);

            m_Timer.Tick -= new System.EventHandler(m_Timer_Tick);
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
        /// <summary>
        /// Fills the combo box for peak fill style.
        /// </summary>
        /// <param name="psetChromAnnotation">The pset chrom annotation.</param>
        private void FillPeakFillStyleCombo(PSetChromAnnotation psetChromAnnotation)
        {
            _= psetChromAnnotation[PSetChromAnnotation.KeyPeakFillStyle] as EnumParameter<PeakFillStyle>;
            // Adds three fixed entries in a fixed order. OnPeakFillStyleChanged maps the selection
            // back by comparing against the same generated strings, so both places must call
            // GetEnumString with the same arguments.
            m_ComboPeakFillStyle.Items.Clear();
            m_ComboPeakFillStyle.Items.Add(BaseUtilities.GetEnumString(PeakFillStyle.ColorBySegment, true));
            m_ComboPeakFillStyle.Items.Add(BaseUtilities.GetEnumString(PeakFillStyle.NoFill, true));
            m_ComboPeakFillStyle.Items.Add(BaseUtilities.GetEnumString(PeakFillStyle.PeakColor, true));            
        }

        /// <summary>
        /// Needs m_OriginalChromAnnotation and m_OrgPlotTitleDefinitions to be set; the
        /// ParameterSets setter calls it only after checking both.
        /// </summary>
        private void DisplayLabels()
        {
            //set radio button text.
           
            m_RadioBtnMin.Text = BaseUtilities.GetEnumString(DataUnit.RetentionTimeMinutes, DataValueType.Uninitialized, StringType.Default, StringCasing.LowerCamelCase, true);
            m_RadioBtnSec.Text = BaseUtilities.GetEnumString(DataUnit.RetentionTimeSeconds, DataValueType.Uninitialized, StringType.Default, StringCasing.LowerCamelCase, true);
            m_RadioBtnScans.Text = BaseUtilities.GetEnumString(DataUnit.AcquistionScanNumber, DataValueType.Uninitialized, StringType.Default, StringCasing.LowerCamelCase, true);
         
            
            // Check box captions come from each parameter's DisplayName and replace the resource
            // texts set in the constructor.
            m_CheckBoxPkBaselines.Text = m_OriginalChromAnnotation[PSetChromAnnotation.KeyDrawBaseline].DisplayName;
            m_CheckBoxPkEndMarkers.Text = m_OriginalChromAnnotation[PSetChromAnnotation.KeyIdentifyPeakStartEnd].DisplayName;
            m_CheckBoxBaselineCalPts.Text = m_OriginalChromAnnotation[PSetChromAnnotation.KeyIdentifyBaselineCalc].DisplayName;
            m_CheckBoxShowInTitle.Text = m_OriginalChromAnnotation[PSetChromAnnotation.KeyShowSecondTitle].DisplayName;
            m_CheckBoxBoldNoiseReg.Text = m_OriginalChromAnnotation[PSetChromAnnotation.KeyShowNoiseRegionsInBold].DisplayName;
            m_checkBoxExpandTitle.Text = m_OrgPlotTitleDefinitions[PSetMSChromPlotTitleDef.KeyUseExpandedTitle].DisplayName;
          
        }
        /// <summary>
        /// Fills the peak highlight check boxes.
        /// </summary>
        /// <param name="psetChromAnnotation">The pset chrom annotation.</param>
        private void FillPeakHighlightCheckBoxes(PSetChromAnnotation psetChromAnnotation)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Each check box shows one flag, tested by masking. For Arrow | Bold, the Arrow and
            // Bold boxes are checked and the Lines box is cleared.
            if ((psetChromAnnotation.PeakHighlightAnnotation & PeakHighlightAnnotations.Arrow) == PeakHighlightAnnotations.Arrow)
            {
                m_ChkBoxArrow.Checked = true;
            }
            else
            {
                m_ChkBoxArrow.Checked = false;
            }

            if ((psetChromAnnotation.PeakHighlightAnnotation & PeakHighlightAnnotations.Lines) == PeakHighlightAnnotations.Lines)
            {
                m_ChkBoxLines.Checked = true;
            }
            else
            {
                m_ChkBoxLines.Checked = false;
            }

            if ((psetChromAnnotation.PeakHighlightAnnotation & PeakHighlightAnnotations.Bold) == PeakHighlightAnnotations.Bold)
            {
                m_ChkBoxBold.Checked = true;
            }
            else
            {
                m_ChkBoxBold.Checked = false;
            }
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
        /// <summary>
        /// Fills the plot lines combo box.
        /// </summary>
        /// <param name="psetLineDefinition">The pset line definition.</param>
        private void FillPlotLinesComboBox(PSetLineDefinitions psetLineDefinition)
        {
            // The list is rebuilt only when the parameter restricts its value to choices, and the
            // items follow ValueChoices order. m_ComboPlotLines_SelectedIndexChanged relies on
            // that order to map SelectedIndex back to a LinePreference. When the parameter is not
            // restricted, the existing items stay.
            EnumParameter<LinePreference> lines = psetLineDefinition[PSetLineDefinitions.KeyChromatogramLinePreference] as EnumParameter<LinePreference>;
            if (lines.RestrictValueToChoices)
            {
                m_ComboPlotLines.Items.Clear();
                LinePreference[] linePref = lines.ValueChoices;
                for (int ctr = 0; ctr < linePref.Length; ctr++)
                {
                    m_ComboPlotLines.Items.Add(BaseUtilities.GetEnumString(linePref[ctr], DataValueType.Uninitialized, StringType.Default, StringCasing.LowerCamelCase, true));
                }
            }
        }
        /// <summary>
        /// Fills the peak label combo box.
        /// </summary>
        /// <param name="psetPeakLabel">The pset peak label.</param>
        private void FillPeakLabelCombo(PSetChromPeakLabel psetPeakLabel)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Both combos are rebuilt from their parameter's ValueChoices in order, so
            // SelectedIndex in the selection handlers indexes the same array. The entries are peak
            // attribute display names, the same strings PopulateUIControl selects by.
            EnumParameter<ResultAttribute> priLbl = psetPeakLabel[PSetChromPeakLabel.KeyPrimaryPeakLabel] as EnumParameter<ResultAttribute>;
            IResultAttributeDefinitions peakAttrDef = ChromPeak.PeakAttributeDefs;
            if (priLbl.RestrictValueToChoices)
            {
                m_ComboPriPeakLbl.Items.Clear();
                ResultAttribute[] priorityLbl = priLbl.ValueChoices;
                for (int ctr = 0; ctr < priorityLbl.Length; ctr++)
                {
                    m_ComboPriPeakLbl.Items.Add(peakAttrDef.DisplayName(priorityLbl[ctr], StringCasing.LowerCamelCase));
                }
            }

            // The secondary list is built from its own parameter's choices, which need not match
            // the primary list.
            EnumParameter<ResultAttribute> secLbl = psetPeakLabel[PSetChromPeakLabel.KeySecondaryPeakLabel] as EnumParameter<ResultAttribute>;
            if (secLbl.RestrictValueToChoices)
            {
                m_ComboSecPeakLbl.Items.Clear();
                ResultAttribute[] secondaryLbl = secLbl.ValueChoices;
                for (int ctr = 0; ctr < secondaryLbl.Length; ctr++)
                {
                    m_ComboSecPeakLbl.Items.Add(peakAttrDef.DisplayName(secondaryLbl[ctr], StringCasing.LowerCamelCase));
                }
            }
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
        /// <summary>
        /// Fills the SNR related check boxes.
        /// </summary>
        /// <param name="psetChromAnnotation">The pset chrom annotation.</param>
        private void FillSNRRelatedCheckBoxes(PSetChromAnnotation psetChromAnnotation)
        {
            
            // Copies ShowSecondTitle and ShowNoiseRegionsInBold into their check boxes.
            if (psetChromAnnotation.ShowSecondTitle)
            {
                m_CheckBoxShowInTitle.Checked = true;
            }
            else
            {
                m_CheckBoxShowInTitle.Checked = false;
            }

            if (psetChromAnnotation.ShowNoiseRegionsInBold)
            {
                m_CheckBoxBoldNoiseReg.Checked = true;
            }
            else
            {
                m_CheckBoxBoldNoiseReg.Checked = false;
            }
        }
        /// <summary>
        /// Populate all UI controls.
        /// </summary>
        /// <param name="psetUnits">The pset units.</param>
        /// <param name="psetPrecision">The pset prec.</param>
        /// <param name="psetPaneCount">The pset Pane count.</param>
        private void PopulateUIControl(IPSetUnits psetUnits, PSetPrecision psetPrecision, PSetPaneCount psetPaneCount, PSetChromAnnotation psetChromAnnotation, PSetChromPeakLabel psetChromPkLabel, PSetLineDefinitions psetLineDefinition, PSetMSChromPlotTitleDef psetChromPlotTitleDef)
        {
            // Runs with handlers detached and reattaches them at the end of the try block. Each
            // group is filled only when its set is not null, but a non-null units set also needs a
            // non-null precision set. Exceptions are traced and rethrown.
            try
            {
                DisableEventHandlers();
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The label option check boxes are copied first; the label combos are filled
                // further down.
                if (psetChromPkLabel != null)
                {
                    m_ChkBoxLblTopPlot.Checked = psetChromPkLabel.LabelTopPlotOnly;   
                    m_ChkBoxVerticalLbls.Checked = psetChromPkLabel.VerticalLabels;
                    m_ChkBoxAllowOvrlpwthOthLbl.Checked = psetChromPkLabel.AllowLabelCollisions;
                }
                if (psetUnits != null)
                {
                    // Widened again before Value is assigned, because an earlier call narrowed the
                    // box to 0..20 and NumericUpDown rejects values outside its range.
                    m_UpDownPrecValue.Minimum = long.MinValue;
                    m_UpDownPrecValue.Maximum = long.MaxValue;
                    // The unit selects the radio button, the precision key stored in Tag, and the
                    // digit count shown. For a unit outside these three, no radio button is
                    // checked here and Tag keeps its previous key.
                    if (psetUnits.ChromXValueUnitType == DataUnit.RetentionTimeMinutes)
                    {
                        m_RadioBtnMin.Checked = true;
                        m_UpDownPrecValue.Tag = PSetPrecision.KeyXChromMinutesDigits;
                        m_UpDownPrecValue.Value = psetPrecision.XChromMinutesPrecisionDigits;
                        // Text is set from the parameter's ValueString after Value, so the box
                        // shows the parameter's own formatting.
                        m_UpDownPrecValue.Text = (psetPrecision[PSetPrecision.KeyXChromMinutesDigits] as LongParameter).ValueString;
                    }
                    else if (psetUnits.ChromXValueUnitType == DataUnit.RetentionTimeSeconds)
                    {
                        m_RadioBtnSec.Checked = true;
                        m_UpDownPrecValue.Tag = PSetPrecision.KeyXChromSecondsDigits;
                        m_UpDownPrecValue.Value = psetPrecision.XChromSecondsPrecisionDigits;
                        m_UpDownPrecValue.Text = (psetPrecision[PSetPrecision.KeyXChromSecondsDigits] as LongParameter).ValueString;        
                    }
                    else if (psetUnits.ChromXValueUnitType == DataUnit.AcquistionScanNumber)
                    {
                        m_RadioBtnScans.Checked = true;
                        m_UpDownPrecValue.Tag = PSetPrecision.KeyXChromScanNumberDigits;
                        m_UpDownPrecValue.Value = psetPrecision.XChromScanNumbersPrecisionDigits;
                        m_UpDownPrecValue.Text = (psetPrecision[PSetPrecision.KeyXChromScanNumberDigits] as LongParameter).ValueString;
                    }
                }


                if (psetPaneCount != null)
                {
                    // The pane box keeps the long range set in the constructor, so any stored
                    // count can be shown.
                    m_UpDownPanes.Value = psetPaneCount.ChromResultsPlots;
                    m_UpDownPanes.Text = (psetPaneCount[PSetPaneCount.KeyChromResultsPlots] as LongParameter).ValueString;
                }
                if (psetChromPkLabel != null)
                {
                    FillPeakLabelCombo(psetChromPkLabel);
                    IResultAttributeDefinitions peakAttrDef = ChromPeak.PeakAttributeDefs;
                    // Selection is by display string, matching the strings FillPeakLabelCombo
                    // placed in the list.
                    m_ComboPriPeakLbl.SelectedItem = peakAttrDef.DisplayName(psetChromPkLabel.PrimaryPeakLabel, StringCasing.LowerCamelCase);
                    m_ComboSecPeakLbl.SelectedItem = peakAttrDef.DisplayName(psetChromPkLabel.SecondaryPeakLabel, StringCasing.LowerCamelCase);
                }
                // Narrowed after Value was set. NumericUpDown clamps a Value above 20 down to 20
                // in the box, while the precision set keeps its own number because the handlers
                // are detached.
                m_UpDownPrecValue.Minimum = 0;
                m_UpDownPrecValue.Maximum = 20;

                // Fill  peak annotation check boxes.
                if (psetChromAnnotation != null)
                {
                    if (psetChromAnnotation.DrawBaseline)
                    {
                        m_CheckBoxPkBaselines.Checked = true;
                    }
                    else
                    {
                        m_CheckBoxPkBaselines.Checked = false;
                    }
                    if (psetChromAnnotation.IdentifyPeakStartEnd)
                    {
                        m_CheckBoxPkEndMarkers.Checked = true;
                    }
                    else
                    {
                        m_CheckBoxPkEndMarkers.Checked = false;
                    }
                    // A TimeSegmentAnnotation outside these three values leaves the radio buttons
                    // as they were.
                    if (psetChromAnnotation.TimeSegmentAnnotation == TimeSegmentAnnotations.None)
                    {
                        m_RadioBtnNone.Checked = true;
                    }
                    else if (psetChromAnnotation.TimeSegmentAnnotation == TimeSegmentAnnotations.Lines)
                    {
                        m_RadioBtnLine.Checked = true;
                    }
                    else if (psetChromAnnotation.TimeSegmentAnnotation == TimeSegmentAnnotations.LabeledLines)
                    {
                        m_RadioBtnLblLine.Checked = true;
                    }
                }

                if (psetChromPlotTitleDef != null)
                {
                    // Copies ExpandedTitle into its check box; a null plot title set leaves the
                    // box unchanged.
                    if (psetChromPlotTitleDef.ExpandedTitle)
                    {
                        m_checkBoxExpandTitle.Checked = true;
                    }
                    else
                    {
                        m_checkBoxExpandTitle.Checked = false;
                    }
                }
               

                if (psetChromAnnotation != null)
                {
                    // The highlight flags and calculation points come from the same annotation set
                    // as the block above.
                    FillPeakHighlightCheckBoxes(psetChromAnnotation);
                    if (psetChromAnnotation.IdentifyBaselineCalcPoints)
                    {
                        m_CheckBoxBaselineCalPts.Checked = true;
                    }
                    else
                    {
                        m_CheckBoxBaselineCalPts.Checked = false;
                    }
                }
                
                if (psetLineDefinition != null)
                {
                    // The list is rebuilt before the selection is made, so the selected string
                    // comes from the same GetEnumString call as the items.
                    FillPlotLinesComboBox(psetLineDefinition);
                    m_ComboPlotLines.SelectedItem = BaseUtilities.GetEnumString(psetLineDefinition.ChromatogramLinePreference,
                                                                                DataValueType.Uninitialized, StringType.Default,
                                                                                StringCasing.LowerCamelCase, true);
                }
                if (psetChromAnnotation != null)
                {
                    // The fill style list and the SNR check boxes are filled last.
                    FillPeakFillStyleCombo(psetChromAnnotation);
                    m_ComboPeakFillStyle.SelectedItem = BaseUtilities.GetEnumString(psetChromAnnotation.PeakFillStyle, true);
                    
                    FillSNRRelatedCheckBoxes(psetChromAnnotation);
                }
                // Handlers are reattached only after every control holds its new value.
                AssignEventHandlers();
            }
            catch (Exception exception)
            {
                Trace.WriteIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Validates the parameter.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Validates each current set in turn. A valid set clears its controls' error icons. An
            // invalid set is reported through ProcessInvalidParameter on every control bound to
            // it, which updates m_ErrorInfo by reference. All current fields except the plot title
            // must be non-null here; the plot title is skipped when it is null.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_CurrentUnits.Validate())
                {
                    ResetUnitsErrorState();
                }
                else
                {
                    // Unit errors go on whichever unit radio button is checked, falling back to
                    // scans when neither minutes nor seconds is checked.
                    Control control;
                    if (m_RadioBtnMin.Checked == true)
                        control = m_RadioBtnMin;
                    else if (m_RadioBtnSec.Checked == true)
                        control = m_RadioBtnSec;
                    else
                        control = m_RadioBtnScans;

                    UIControlUtilities.ProcessInvalidParameter(m_CurrentUnits,
                                                                control,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo, m_ToolTip);
                }
                //validate and set precision
                if (m_CurrentPrecision.Validate())
                {
                    ResetPrecErrorState();
                }
                else
                {
                    // Only the precision parameter for the current unit is reported, looked up
                    // through PSetPrecision.Key with the XValue type. For example, with minutes
                    // selected the minutes digits key is built and m_UpDownPrecValue shows that
                    // parameter's error. For other units the key stays empty and no control is
                    // marked.
                    string key = String.Empty;
                    switch (m_CurrentUnits.ChromXValueUnitType)
                    {
                        case DataUnit.AcquistionScanNumber:
                        case DataUnit.RetentionTimeMinutes:
                        case DataUnit.RetentionTimeSeconds:
                            key = PSetPrecision.Key(DataValueType.XValue, m_CurrentUnits.ChromXValueUnitType);
                            break;
                    }
                    if (key != string.Empty)
                    {
                        // The single parameter is passed rather than the whole set, and its
                        // messages go to the precision tooltip manager.
                        UIControlUtilities.ProcessInvalidParameter(m_CurrentPrecision[key],
                                                                m_UpDownPrecValue,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo, m_ToolTipPrecValue);
                    }

                }

                if (m_CurrentPaneCount.Validate())
                {
                    ResetPaneCountErrorState();
                }
                else
                {
                    // Pane count messages use m_ToolTipPanes.
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPaneCount,
                                                                m_UpDownPanes,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo,m_ToolTipPanes);
                }

                if (m_CurrentChromAnnotation.Validate())
                {
                    ResetChromAnnotationErrorState();
                }
                else
                {
                    // The same annotation set is reported on each of its controls in turn, so
                    // every one of them shows the invalid state.
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                                m_CheckBoxPkBaselines,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                                m_CheckBoxPkEndMarkers,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                                m_CheckBoxBaselineCalPts,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                                m_ChkBoxArrow,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                                m_ChkBoxLines,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                                m_ChkBoxBold,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                               m_CheckBoxBoldNoiseReg,
                                                               m_ErrorProvider,
                                                               m_ChangeProvider,
                                                               m_WarningProvider,
                                                               ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                                m_CheckBoxShowInTitle,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo, m_ToolTip);
                    // For the time segment group the error goes on the checked radio button,
                    // falling back to labeled lines.
                    Control ctr;
                    if (m_RadioBtnNone.Checked == true)
                        ctr = m_RadioBtnNone;
                    else if (m_RadioBtnLine.Checked == true)
                        ctr = m_RadioBtnLine;
                    else
                        ctr = m_RadioBtnLblLine;

                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                               ctr,
                                                               m_ErrorProvider,
                                                               m_ChangeProvider,
                                                               m_WarningProvider,
                                                               ref m_ErrorInfo, m_ToolTip);
                   
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentChromAnnotation,
                                                               m_ComboPeakFillStyle,
                                                               m_ErrorProvider,
                                                               m_ChangeProvider,
                                                               m_WarningProvider,
                                                               ref m_ErrorInfo, m_ToolTip);

                }
                if (m_CurrentPeakLabel.Validate())
                {
                    ResetPeakLabelErrorState();
                }
                else
                {
                    // Peak label errors are reported on both combos and all three label option
                    // check boxes.
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel,
                                                                m_ComboPriPeakLbl,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                ref m_ErrorInfo,
                                                                m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel,
                                                               m_ComboSecPeakLbl,
                                                               m_ErrorProvider,
                                                               m_ChangeProvider,
                                                               m_WarningProvider,
                                                               ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel,
                                                               m_ChkBoxLblTopPlot,
                                                               m_ErrorProvider,
                                                               m_ChangeProvider,
                                                               m_WarningProvider,
                                                               ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel,
                                                               m_ChkBoxAllowOvrlpwthOthLbl,
                                                               m_ErrorProvider,
                                                               m_ChangeProvider,
                                                               m_WarningProvider,
                                                               ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentPeakLabel,
                                                               m_ChkBoxVerticalLbls,
                                                               m_ErrorProvider,
                                                               m_ChangeProvider,
                                                               m_WarningProvider,
                                                               ref m_ErrorInfo, m_ToolTip);

                }
                if (m_CurrentLineDefinition.Validate())
                {
                    ResetLineDefinitionErrorState();
                }
                else
                {
                    // Line definition errors are shown on the plot lines combo.
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentLineDefinition,
                                                               m_ComboPlotLines,
                                                               m_ErrorProvider,
                                                               m_ChangeProvider,
                                                               m_WarningProvider,
                                                               ref m_ErrorInfo, m_ToolTip);

                }
                // The plot title set is the only one checked for null before validating.
                if (m_CurrPlotTitleDefinitions!=null)
                {
                    if (m_CurrPlotTitleDefinitions.Validate())
                    {
                        ResetPlotTitleErrorState();
                    }
                    else
                    {
                        UIControlUtilities.ProcessInvalidParameter(m_CurrPlotTitleDefinitions,
                                                                   m_checkBoxExpandTitle,
                                                                   m_ErrorProvider,
                                                                   m_ChangeProvider,
                                                                   m_WarningProvider,
                                                                   ref m_ErrorInfo, m_ToolTip);

                    }
                }
            }
            catch (Exception exception)
            {
                Trace.WriteIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Clears the error icon on the expanded title check box; it is called when the plot title
        /// set validates.
        /// </summary>
        private void ResetPlotTitleErrorState()
        {
            m_ErrorProvider.SetError(m_checkBoxExpandTitle, string.Empty);
        }
        /// <summary>
        /// Reset units error state.
        /// </summary>
        private void ResetUnitsErrorState()
        {
            // Clears all three unit radio buttons, whichever one was marked. Like the other
            // Reset...ErrorState methods, it changes only m_ErrorProvider, so change and warning
            // icons are left in place.
            m_ErrorProvider.SetError(m_RadioBtnMin, String.Empty);
            m_ErrorProvider.SetError(m_RadioBtnSec, String.Empty);
            m_ErrorProvider.SetError(m_RadioBtnScans, String.Empty);
        }
        /// <summary>
        /// Reset prec error state.
        /// </summary>
        private void ResetPrecErrorState()
        {
            m_ErrorProvider.SetError(m_UpDownPrecValue, String.Empty);
        }
        /// <summary>
        /// Reset pane count error state.
        /// </summary>
        private void ResetPaneCountErrorState()
        {
            m_ErrorProvider.SetError(m_UpDownPanes, String.Empty);
        }
        /// <summary>
        /// Reset peak label error state of label combo controls.
        /// </summary>
        private void ResetPeakLabelErrorState()
        {
            // Covers the five controls bound to the peak label set, the same ones
            // ValidateCurrentParameterSet marks.
            m_ErrorProvider.SetError(m_ComboPriPeakLbl, String.Empty);
            m_ErrorProvider.SetError(m_ComboSecPeakLbl, String.Empty);
            m_ErrorProvider.SetError(m_ChkBoxLblTopPlot, String.Empty);
            m_ErrorProvider.SetError(m_ChkBoxVerticalLbls, String.Empty);
            m_ErrorProvider.SetError(m_ChkBoxAllowOvrlpwthOthLbl, String.Empty);
        }
        /// <summary>
        /// Reset chrom annotation error state.
        /// </summary>
        private void ResetChromAnnotationErrorState()
        {
            // Covers the twelve controls bound to the annotation set, including all three time
            // segment radio buttons, although validation marks only the checked one.
            m_ErrorProvider.SetError(m_CheckBoxPkBaselines, String.Empty);
            m_ErrorProvider.SetError(m_CheckBoxPkEndMarkers, String.Empty);
            m_ErrorProvider.SetError(m_CheckBoxBaselineCalPts, String.Empty);
            m_ErrorProvider.SetError(m_CheckBoxShowInTitle, String.Empty);
            m_ErrorProvider.SetError(m_CheckBoxBoldNoiseReg, String.Empty);
            m_ErrorProvider.SetError(m_ChkBoxArrow, String.Empty);
            m_ErrorProvider.SetError(m_ChkBoxLines, String.Empty);
            m_ErrorProvider.SetError(m_ChkBoxBold, String.Empty);
            m_ErrorProvider.SetError(m_RadioBtnNone, String.Empty);
            m_ErrorProvider.SetError(m_RadioBtnLine, String.Empty);
            m_ErrorProvider.SetError(m_RadioBtnLblLine, String.Empty);
            m_ErrorProvider.SetError(m_ComboPeakFillStyle, String.Empty);
        }
        /// <summary>
        /// Reset line definition error state.
        /// </summary>
        private void ResetLineDefinitionErrorState()
        {
            m_ErrorProvider.SetError(m_ComboPlotLines, String.Empty);
        }
        /// <summary>
        /// Returns the precision type of currently selected units.
        /// </summary>
        /// <param name="units">The units.</param>
        /// <param name="psetPrecision">The pset precision.</param>
        /// <returns>Precision type of currently selected units.</returns>
        private DisplayPrecisionType GetPrecTypeofUnits(DataUnit units, PSetPrecision psetPrecision)
        {
            // Any unit other than minutes or seconds falls through to the scan number type; for
            // example, AcquistionScanNumber returns XChromScanNumbersPrecisionType.
            if (units == DataUnit.RetentionTimeMinutes)
            {
                return psetPrecision.XChromMinutesPrecisionType;
            }
            else if (units == DataUnit.RetentionTimeSeconds)
            {
                return psetPrecision.XChromSecondsPrecisionType;
            }
            else
            {
                return psetPrecision.XChromScanNumbersPrecisionType;
            }
        }
        /// <summary>
        /// For outputing Checked/Unchecked as string for error message in tooltip for Check boxes.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Checked if value is true, else UnChecked.</returns>
        private string GetCheckedUncheckedString(bool value)
        {
            // Gives the tooltip text that names a check box's original state.
            if (value)
            {
                return Properties.Resources.Radio_Checked;
            }
            else
            {
                return Properties.Resources.Radio_Unchecked; 
            }
        }
        /// <summary>
        /// Check for changes and set icon.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Compares every current value with its original and sets or clears change icons,
            // passing the original value as tooltip text. It reads all fourteen parameter fields,
            // so these must be set before it runs. Exceptions are traced and rethrown.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                string valueStr;

                // For the radio buttons of minutes and seconds 
                if (!m_CurrentUnits.ChromXValueUnitType.Equals(m_OriginalUnits.ChromXValueUnitType))
                {
                    // When the unit has changed, all three radio buttons are cleared and the
                    // change icon goes on the checked one, with the original unit's name as its
                    // tooltip. Otherwise they are only cleared.
                    valueStr = BaseUtilities.GetEnumString(m_OriginalUnits.ChromXValueUnitType, DataValueType.Uninitialized, StringType.Default, StringCasing.LowerCamelCase, true);
                    ClearIcons(m_RadioBtnMin, m_ToolTip);
                    ClearIcons(m_RadioBtnSec, m_ToolTip);
                    ClearIcons(m_RadioBtnScans, m_ToolTip);
                    UIControlUtilities.SetChangeIconForCheckedRadioBtns(new RadioButton[] { m_RadioBtnMin, m_RadioBtnSec, m_RadioBtnScans },
                        m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        valueStr, m_ToolTip);
                }
                else
                {
                    ClearIcons(m_RadioBtnMin, m_ToolTip);
                    ClearIcons(m_RadioBtnSec, m_ToolTip);
                    ClearIcons(m_RadioBtnScans, m_ToolTip);
                }
                // The precision box is cleared first. valueStr starts as the precision type name
                // and is then replaced by the original digit string for the selected unit, so the
                // type name remains only for a unit outside the three.
                ClearIcons(m_UpDownPrecValue, m_ToolTip);
                valueStr = BaseUtilities.GetEnumString(GetPrecTypeofUnits(m_CurrentUnits.ChromXValueUnitType, m_OriginalPrecision), DataValueType.Uninitialized, StringType.Default, StringCasing.LowerCamelCase, true);
                if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeMinutes)
                {
                    valueStr = (m_OriginalPrecision[PSetPrecision.KeyXChromMinutesDigits] as LongParameter).ExtendedValueString;
                }
                else
                    if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeSeconds)
                    {
                        valueStr = (m_OriginalPrecision[PSetPrecision.KeyXChromSecondsDigits] as LongParameter).ExtendedValueString;
                    }
                    else if (m_CurrentUnits.ChromXValueUnitType == DataUnit.AcquistionScanNumber)
                    {
                        valueStr = (m_OriginalPrecision[PSetPrecision.KeyXChromScanNumberDigits] as LongParameter).ExtendedValueString;
                    }

                // The whole precision set is compared, using the precision box and its own tooltip
                // manager.
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPrecision,
                    m_OriginalPrecision,
                    m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                valueStr, m_ToolTipPrecValue);

                // The box shows only the selected unit, so changes to the other two units' digits
                // or types would go unseen; they are flagged on m_LabelPrec instead. Example: with
                // minutes selected and seconds digits changed from 2 to 3, isChanged becomes true
                // and the label gets the ValueChangedUnits icon.
                bool isChanged = false;              // flag for subcontrol-change

                // checking the precision of the units not selected; if changed sets the controls as changed else not
                if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeMinutes)
                {
                    if (!m_CurrentPrecision.XChromScanNumbersPrecisionType.Equals(m_OriginalPrecision.XChromScanNumbersPrecisionType))
                    {
                        isChanged = true;
                    }
                    if (!m_CurrentPrecision.XChromScanNumbersPrecisionDigits.Equals(m_OriginalPrecision.XChromScanNumbersPrecisionDigits))
                    {
                        isChanged = true;
                    }
                    if (!m_CurrentPrecision.XChromSecondsPrecisionType.Equals(m_OriginalPrecision.XChromSecondsPrecisionType))
                    {
                        isChanged = true;
                    }
                    if (!m_CurrentPrecision.XChromSecondsPrecisionDigits.Equals(m_OriginalPrecision.XChromSecondsPrecisionDigits))
                    {
                        isChanged = true;
                    }
                }
                else if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeSeconds)
                {
                    if (!m_CurrentPrecision.XChromScanNumbersPrecisionType.Equals(m_OriginalPrecision.XChromScanNumbersPrecisionType))
                    {
                        isChanged = true;
                    }
                    if (!m_CurrentPrecision.XChromScanNumbersPrecisionDigits.Equals(m_OriginalPrecision.XChromScanNumbersPrecisionDigits))
                    {
                        isChanged = true;
                    }
                    if (!m_CurrentPrecision.XChromMinutesPrecisionType.Equals(m_OriginalPrecision.XChromMinutesPrecisionType))
                    {
                        isChanged = true;
                    }
                    if (!m_CurrentPrecision.XChromMinutesPrecisionDigits.Equals(m_OriginalPrecision.XChromMinutesPrecisionDigits))
                    {
                        isChanged = true;
                    }
                }
                else
                {
                    // Scan numbers, or any other unit, compare the seconds and minutes settings.
                    if (!m_CurrentPrecision.XChromSecondsPrecisionType.Equals(m_OriginalPrecision.XChromSecondsPrecisionType))
                    {
                        isChanged = true;
                    }
                    if (!m_CurrentPrecision.XChromSecondsPrecisionDigits.Equals(m_OriginalPrecision.XChromSecondsPrecisionDigits))
                    {
                        isChanged = true;
                    }
                    if (!m_CurrentPrecision.XChromMinutesPrecisionType.Equals(m_OriginalPrecision.XChromMinutesPrecisionType))
                    {
                        isChanged = true;
                    }
                    if (!m_CurrentPrecision.XChromMinutesPrecisionDigits.Equals(m_OriginalPrecision.XChromMinutesPrecisionDigits))
                    {
                        isChanged = true;
                    }
                }

                if (isChanged)
                {
                    m_ChangeProvider.SetError(m_LabelPrec, Properties.Resources.ValueChangedUnits);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_LabelPrec, Properties.Resources.ValueChangedUnits);
                }
                else
                {
                    m_ChangeProvider.SetError(m_LabelPrec, String.Empty);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_LabelPrec, string.Empty);
                }

                // The pane tooltip shows the original count's extended value string.
                valueStr = (m_OriginalPaneCount[PSetPaneCount.KeyChromResultsPlots] as LongParameter).ExtendedValueString;

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPaneCount, m_OriginalPaneCount,
                                                                  m_UpDownPanes, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                                  valueStr, m_ToolTipPanes);
                IResultAttributeDefinitions peakAttrDef = ChromPeak.PeakAttributeDefs;
                // Both label combos are checked against the same pair of sets, each with the
                // display name of its own original label as text.
                valueStr = peakAttrDef.DisplayName(m_OriginalPeakLabel.PrimaryPeakLabel, StringCasing.LowerCamelCase);

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel, m_OriginalPeakLabel,
                                                                  m_ComboPriPeakLbl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);

                valueStr = peakAttrDef.DisplayName(m_OriginalPeakLabel.SecondaryPeakLabel, StringCasing.LowerCamelCase);

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel, m_OriginalPeakLabel,
                                                                 m_ComboSecPeakLbl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);

                // Set Change Icon on PSetChromAnnotation's param controls
                valueStr = GetCheckedUncheckedString(m_OriginalChromAnnotation.FillPeaks);
                // Each annotation check box gets its original state, as Checked or Unchecked text,
                // for the tooltip.
                valueStr = GetCheckedUncheckedString(m_OriginalChromAnnotation.DrawBaseline);
                
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentChromAnnotation, m_OriginalChromAnnotation,
                                                                   m_CheckBoxPkBaselines, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);
           
                valueStr = GetCheckedUncheckedString(m_OriginalChromAnnotation.IdentifyPeakStartEnd);

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentChromAnnotation, m_OriginalChromAnnotation,
                                                                  m_CheckBoxPkEndMarkers, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);

                valueStr = GetCheckedUncheckedString(m_OriginalChromAnnotation.IdentifyBaselineCalcPoints);

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentChromAnnotation, m_OriginalChromAnnotation,
                                                                  m_CheckBoxBaselineCalPts, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);

                valueStr = GetCheckedUncheckedString(m_OriginalChromAnnotation.ShowSecondTitle);

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentChromAnnotation, m_OriginalChromAnnotation,
                                                                  m_CheckBoxShowInTitle, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);

                // Set Change Icon on PSetChromPeakLabel's param controls
                if (m_OriginalPeakLabel.LabelTopPlotOnly)
                {
                    valueStr = Properties.Resources.Radio_Checked;
                }
                else
                {
                    valueStr = Properties.Resources.Radio_Unchecked ;
                }
                // The peak label option check boxes build the same Checked or Unchecked text
                // inline before each comparison.
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel, m_OriginalPeakLabel,
                                                                  m_ChkBoxLblTopPlot, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);
                if (m_OriginalPeakLabel.VerticalLabels)
                {
                    valueStr = Properties.Resources.Radio_Checked;
                }
                else
                {
                    valueStr = Properties.Resources.Radio_Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel, m_OriginalPeakLabel,
                                                                  m_ChkBoxVerticalLbls, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);
                if (m_OriginalPeakLabel.AllowLabelCollisions)
                {
                    valueStr = Properties.Resources.Radio_Checked;
                }
                else
                {
                    valueStr = Properties.Resources.Radio_Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPeakLabel, m_OriginalPeakLabel,
                                                                   m_ChkBoxAllowOvrlpwthOthLbl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);

                valueStr = GetCheckedUncheckedString(m_OriginalChromAnnotation.ShowNoiseRegionsInBold);

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentChromAnnotation, m_OriginalChromAnnotation,
                                                                  m_CheckBoxBoldNoiseReg, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);

                // The time segment radio buttons are handled like the unit radio buttons. On a
                // change, all three are cleared and the checked one gets the icon, with the
                // original annotation name as text.
                if (!m_CurrentChromAnnotation.TimeSegmentAnnotation.Equals(m_OriginalChromAnnotation.TimeSegmentAnnotation))
                {
                    valueStr = BaseUtilities.GetEnumString(m_OriginalChromAnnotation.TimeSegmentAnnotation, DataValueType.Uninitialized, StringType.Default, StringCasing.LowerCamelCase, true);
                    ClearIcons(m_RadioBtnNone, m_ToolTip);
                    ClearIcons(m_RadioBtnLine, m_ToolTip);
                    ClearIcons(m_RadioBtnLblLine, m_ToolTip);
                    UIControlUtilities.SetChangeIconForCheckedRadioBtns(new RadioButton[] { m_RadioBtnNone, m_RadioBtnLine, m_RadioBtnLblLine },
                        m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        valueStr, m_ToolTip);
                }
                else
                {
                    ClearIcons(m_RadioBtnNone, m_ToolTip);
                    ClearIcons(m_RadioBtnLine, m_ToolTip);
                    ClearIcons(m_RadioBtnLblLine, m_ToolTip);
                }

                // The three highlight boxes share one flags value, so each is compared bit by bit
                // in CheckForChangedPeakHighlightAnnotation rather than through the shared set
                // comparison.
                CheckForChangedPeakHighlightAnnotation(m_ChkBoxArrow, PeakHighlightAnnotations.Arrow);
                CheckForChangedPeakHighlightAnnotation(m_ChkBoxLines, PeakHighlightAnnotations.Lines);
                CheckForChangedPeakHighlightAnnotation(m_ChkBoxBold, PeakHighlightAnnotations.Bold);

                // Plot line preference is compared with the original preference's enum string as
                // text.
                valueStr = BaseUtilities.GetEnumString(m_OriginalLineDefinition.ChromatogramLinePreference, DataValueType.Uninitialized, StringType.Default, StringCasing.LowerCamelCase, true);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentLineDefinition, m_OriginalLineDefinition,
                                                                 m_ComboPlotLines, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);

                // The fill style text uses the same GetEnumString form that fills the combo.
                valueStr = BaseUtilities.GetEnumString(m_OriginalChromAnnotation.PeakFillStyle, true);
                
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentChromAnnotation, m_OriginalChromAnnotation,
                                                                  m_ComboPeakFillStyle, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);


                // The expanded title is compared between the two unwrapped plot title definitions.
                valueStr = GetCheckedUncheckedString(m_OrgPlotTitleDefinitions.ExpandedTitle);

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrPlotTitleDefinitions, m_OrgPlotTitleDefinitions,
                                                                  m_checkBoxExpandTitle, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, valueStr, m_ToolTip);
            }
            catch (Exception exception)
            {
                Trace.WriteIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Checks for changed peak highlight annotation param and sets the tool tip string.
        /// </summary>
        /// <param name="chkBox">The CHK box.</param>
        /// <param name="pkHtAnnotation">The peak highlight annotation option.</param>
        private void CheckForChangedPeakHighlightAnnotation(CheckBox chkBox, PeakHighlightAnnotations pkHtAnnotation)
        {
            // Compares the box state with the flag's bit in the original annotation. If they
            // disagree, the icons are cleared and a change icon is set whose text names the
            // original state. For example, a box that is checked now but whose bit was absent
            // originally gets ValueChangedUnchecked. If they agree, only the change icon and
            // tooltip are cleared.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (chkBox.Checked)
            {
                if ((m_OriginalChromAnnotation.PeakHighlightAnnotation & pkHtAnnotation) != pkHtAnnotation)
                {
                    UIControlUtilities.ClearIcons(chkBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    m_ChangeProvider.SetError(chkBox, Properties.Resources.ValueChangedUnchecked);
                    UIControlUtilities.SetToolTip(m_ToolTip, chkBox, Properties.Resources.ValueChangedUnchecked);
                }
                else
                {
                    m_ChangeProvider.SetError(chkBox, String.Empty);
                    UIControlUtilities.SetToolTip(m_ToolTip, chkBox, string.Empty);                
                }
            }
            else   //Not Checked
            {
                if ((m_OriginalChromAnnotation.PeakHighlightAnnotation & pkHtAnnotation) == pkHtAnnotation)
                {
                    UIControlUtilities.ClearIcons(chkBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    m_ChangeProvider.SetError(chkBox, Properties.Resources.ValueChangedChecked);
                    UIControlUtilities.SetToolTip(m_ToolTip, chkBox, Properties.Resources.ValueChangedChecked);
                }
                else
                {
                    m_ChangeProvider.SetError(chkBox, String.Empty);
                    UIControlUtilities.SetToolTip(m_ToolTip, chkBox, string.Empty);
                }
            }
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
        /// <summary>
        /// Clears the icons.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="tooltip">The tooltip.</param>
        private void ClearIcons(Control control, object tooltip)
        {
            // Clears the error, change and warning icons of one control together, along with the
            // given tooltip.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tooltip);
        }
        /// <summary>
        /// Handles the Tick event of the m_Timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // The warning paths set Increment to 0 and start the timer. Each tick passes the timer
            // to HandleTimerEvent and then restores an Increment of 1 on both boxes.
            UIControlUtilities.HandleTimerEvent(m_Timer);
            m_UpDownPanes.Increment = 1;
            m_UpDownPrecValue.Increment = 1;
        }
        /// <summary>
        /// Handles the Click event of the m_checkBoxExpandTitle control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_checkBoxExpandTitle_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing when no plot title set has been assigned; otherwise it copies
                // Checked into ExpandedTitle and reruns the change and validity checks.
                if (m_CurrPlotTitleDefinitions != null)
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                    if (m_checkBoxExpandTitle.Checked)
                    {
                        m_CurrPlotTitleDefinitions.ExpandedTitle = true;
                    }
                    else
                    {
                        m_CurrPlotTitleDefinitions.ExpandedTitle = false;
                    }
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();   
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Follows the same pattern as the other check box handlers: copy Checked into the current
        /// set, then recompute change icons and validation, in that order.
        /// </summary>
        private void m_CheckBoxBaselineCalPts_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_CheckBoxBaselineCalPts.Checked == true)
                {
                    m_CurrentChromAnnotation.IdentifyBaselineCalcPoints = true;
                }
                else
                {
                    m_CurrentChromAnnotation.IdentifyBaselineCalcPoints = false;
                   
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
        /// Handles the Click event of the m_CheckBoxPkEndMarkers control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_CheckBoxPkEndMarkers_Click(object sender, EventArgs e)
        {
            // Copies the end marker box into IdentifyPeakStartEnd before the checks rerun.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_CheckBoxPkEndMarkers.Checked == true)
                {
                    m_CurrentChromAnnotation.IdentifyPeakStartEnd = true;
                }
                else
                {
                    m_CurrentChromAnnotation.IdentifyPeakStartEnd = false;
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
        /// Handles the Click event of the m_CheckBoxPkBaselines control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_CheckBoxPkBaselines_Click(object sender, EventArgs e)
        {
            // Copies the baseline box into DrawBaseline before the checks rerun.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_CheckBoxPkBaselines.Checked == true)
                {
                    m_CurrentChromAnnotation.DrawBaseline = true;
                }
                else
                {
                    m_CurrentChromAnnotation.DrawBaseline = false;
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
        /// Handles the Click event of the m_ChkBoxVerticalLbls control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ChkBoxVerticalLbls_Click(object sender, EventArgs e)
        {
            // Copies the vertical labels box into the peak label set.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_ChkBoxVerticalLbls.Checked == true)
                {
                    m_CurrentPeakLabel.VerticalLabels = true;
                }
                else
                {
                    m_CurrentPeakLabel.VerticalLabels = false;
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
        /// Handles the Click event of the m_ChkBoxAllowOvrlpwthOthLbl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ChkBoxAllowOvrlpwthOthLbl_Click(object sender, EventArgs e)
        {
            // Copies the overlap box into AllowLabelCollisions.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_ChkBoxAllowOvrlpwthOthLbl.Checked == true)
                {
                    m_CurrentPeakLabel.AllowLabelCollisions = true;
                }
                else
                {
                    m_CurrentPeakLabel.AllowLabelCollisions = false;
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
        /// Handles the Click event of the m_ChkBoxLblTopPlot control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ChkBoxLblTopPlot_Click(object sender, EventArgs e)
        {
            // Copies the top plot box into LabelTopPlotOnly.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_ChkBoxLblTopPlot.Checked == true)
                {
                    m_CurrentPeakLabel.LabelTopPlotOnly = true;
                }
                else
                {
                    m_CurrentPeakLabel.LabelTopPlotOnly = false;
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
        /// Handles the Click event of the m_RadioBtnLblLine control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_RadioBtnLblLine_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Each time segment radio button writes its own value, and
                // CheckForChangesAndSetIcon then compares it with the original.
                m_CurrentChromAnnotation.TimeSegmentAnnotation = TimeSegmentAnnotations.LabeledLines;

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Handles the Click event of the m_RadioBtnLine control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_RadioBtnLine_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Sets the Lines time segment value.
                m_CurrentChromAnnotation.TimeSegmentAnnotation = TimeSegmentAnnotations.Lines;
                
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Handles the Click event of the m_RadioBtnNone control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_RadioBtnNone_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Sets the None time segment value.
                m_CurrentChromAnnotation.TimeSegmentAnnotation = TimeSegmentAnnotations.None;
                
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Handles the Click event of the m_ChkBoxBold control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ChkBoxBold_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Checking the box adds the Bold bit; unchecking keeps only the Arrow and Lines
                // bits. Example: Arrow | Bold becomes Arrow.
                if (m_ChkBoxBold.Checked == true)
                {
                    m_CurrentChromAnnotation.PeakHighlightAnnotation |= PeakHighlightAnnotations.Bold;
                }
                else
                {
                    m_CurrentChromAnnotation.PeakHighlightAnnotation &= PeakHighlightAnnotations.Arrow | PeakHighlightAnnotations.Lines;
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
        /// Handles the Click event of the m_ChkBoxLines control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ChkBoxLines_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Checking the box adds the Lines bit; unchecking keeps only Arrow and Bold, so
                // Lines | Bold becomes Bold.
                if (m_ChkBoxLines.Checked == true)
                {
                    m_CurrentChromAnnotation.PeakHighlightAnnotation |= PeakHighlightAnnotations.Lines;
                }                
                else
                {
                    m_CurrentChromAnnotation.PeakHighlightAnnotation &= PeakHighlightAnnotations.Arrow | PeakHighlightAnnotations.Bold;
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
        /// Handles the Click event of the m_ChkBoxArrow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ChkBoxArrow_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Checking the box adds the Arrow bit; unchecking keeps only Lines and Bold, so
                // Arrow | Lines becomes Lines.
                if (m_ChkBoxArrow.Checked == true)
                {
                    m_CurrentChromAnnotation.PeakHighlightAnnotation |= PeakHighlightAnnotations.Arrow;
                }
                else
                {
                    m_CurrentChromAnnotation.PeakHighlightAnnotation &= PeakHighlightAnnotations.Lines | PeakHighlightAnnotations.Bold;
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
        /// Handles the Click event of the m_CheckBoxShowInTitle control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_CheckBoxShowInTitle_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Copies the box into ShowSecondTitle in the annotation set.
                if (m_CheckBoxShowInTitle.Checked == true)
                {
                    m_CurrentChromAnnotation.ShowSecondTitle = true;
                }
                else
                {
                    m_CurrentChromAnnotation.ShowSecondTitle = false;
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
        /// Handles the Click event of the m_CheckBoxBoldNoiseReg control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_CheckBoxBoldNoiseReg_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Copies the box into ShowNoiseRegionsInBold.
                if (m_CheckBoxBoldNoiseReg.Checked == true)
                {
                    m_CurrentChromAnnotation.ShowNoiseRegionsInBold = true;
                }
                else
                {
                    m_CurrentChromAnnotation.ShowNoiseRegionsInBold = false;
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
        /// Handles the SelectedIndexChanged event of the m_ComboSecPeakLbl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ComboSecPeakLbl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // SelectedIndex indexes ValueChoices directly, which works because
                // FillPeakLabelCombo added the items in that order. When the parameter is not
                // restricted to choices, the set is left unchanged, but icons and validation still
                // rerun.
                int index = m_ComboSecPeakLbl.SelectedIndex;

                EnumParameter<ResultAttribute> secLbl = m_CurrentPeakLabel[PSetChromPeakLabel.KeySecondaryPeakLabel] as EnumParameter<ResultAttribute>;
                if (secLbl.RestrictValueToChoices)
                {
                    ResultAttribute[] secondaryLbl = secLbl.ValueChoices;
                    m_CurrentPeakLabel.SecondaryPeakLabel = secondaryLbl[index];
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
        /// Handles the SelectedIndexChanged event of the m_ComboPriPeakLbl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ComboPriPeakLbl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Same index mapping as the secondary combo, using the primary label parameter's
                // choices.
                int index = m_ComboPriPeakLbl.SelectedIndex;

                EnumParameter<ResultAttribute> priLbl = m_CurrentPeakLabel[PSetChromPeakLabel.KeyPrimaryPeakLabel] as EnumParameter<ResultAttribute>;
                if (priLbl.RestrictValueToChoices)
                {
                    ResultAttribute[] primaryLbl = priLbl.ValueChoices;
                    m_CurrentPeakLabel.PrimaryPeakLabel = primaryLbl[index];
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
        /// Handles the SelectedIndexChanged event of the m_ComboPeakFillStyle control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnPeakFillStyleChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Maps the selected string back to a PeakFillStyle by comparing it with the same
                // generated strings used to fill the list. With no match, the set keeps its
                // current value.
                if (BaseUtilities.GetEnumString(PeakFillStyle.ColorBySegment, true).Equals(m_ComboPeakFillStyle.SelectedItem))
                {
                    m_CurrentChromAnnotation.PeakFillStyle = PeakFillStyle.ColorBySegment;
                }
                else if (BaseUtilities.GetEnumString(PeakFillStyle.NoFill, true).Equals(m_ComboPeakFillStyle.SelectedItem))
                {
                    m_CurrentChromAnnotation.PeakFillStyle = PeakFillStyle.NoFill;
                }
                else if (BaseUtilities.GetEnumString(PeakFillStyle.PeakColor, true).Equals(m_ComboPeakFillStyle.SelectedItem))
                {
                    m_CurrentChromAnnotation.PeakFillStyle = PeakFillStyle.PeakColor;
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
        /// A ValueChanged has occured with up down Panes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_UpDownPanes_ValueChanged(object sender, EventArgs e)
        {
            // First do a quick min/max check for responsiveness
            string str = m_UpDownPanes.Value.ToString(CultureInfo.CurrentUICulture);
            // The previous count is read before any write, so both catch blocks can restore it.
            long oldValue = m_CurrentPaneCount.ChromResultsPlots;

            // When the helper returns true, this handler only refreshes icons and validation. The
            // parsing below runs only when it returns false.
            if (UIControlUtilities.HandleMinMaxLongValForUpDownControl(m_CurrentPaneCount, PSetPaneCount.KeyChromResultsPlots,
                                                                  oldValue, 1,
                                                                  m_UpDownPanes))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();

                return; // Quick min/max check passed - return
            }

            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Value is a decimal that is turned into text and parsed back with the current UI
                // culture. A fractional value such as 2.5 therefore throws FormatException and
                // lands in the first catch.
                long temp = Convert.ToInt64(m_UpDownPanes.Value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                m_CurrentPaneCount.ChromResultsPlots = temp;

                // When the stored count reads the same as the box, HandleWarnings decides whether
                // to continue. If it returns false, Increment is set to 0 and the handler returns
                // without refreshing icons.
                if (str == m_CurrentPaneCount.ChromResultsPlots.ToString(CultureInfo.CurrentUICulture))
                {
                    if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPanes))
                    {
                        m_UpDownPanes.Increment = 0;
                        return;
                    }
                }

                CheckForChangesAndSetIcon();

                ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");

                // Rolls back both the set and the box to the old count; assigning Value raises
                // ValueChanged again for the old value. The warning text lists the original
                // parameter's limits, and the timer later restores Increment.
                m_CurrentPaneCount.ChromResultsPlots = oldValue;
                m_UpDownPanes.Value = oldValue;
                ClearIcons(m_UpDownPanes, m_ToolTipPanes);
                string minLimit = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ChargeStateAssignment_ValMustBe,
                    m_OriginalPaneCount[PSetPaneCount.KeyChromResultsPlots].LimitString(true));
                string error = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, str, minLimit);
                m_WarningProvider.SetError(m_UpDownPanes, error);
                UIControlUtilities.SetToolTip(m_ToolTipPanes, m_UpDownPanes, error);
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPanes.Increment = 0;
            }
            catch (SystemException exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);

                // Any other SystemException rolls back the same way but shows the exception
                // message in place of the limits.
                m_CurrentPaneCount.ChromResultsPlots = oldValue;
                m_UpDownPanes.Value = oldValue;
                ClearIcons(m_UpDownPanes, m_ToolTipPanes);
                string error = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, str, exception.Message);
                m_WarningProvider.SetError(m_UpDownPanes, error);
                UIControlUtilities.SetToolTip(m_ToolTipPanes, m_UpDownPanes, error);
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPanes.Increment = 0;
            }
        }
        /// <summary>
        /// Handles the Validating event of the m_UpDownPanes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void m_UpDownPanes_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Works on the typed Text rather than Value. The old value and its string are read
            // before the write, so a failed parse can restore both. Setting e.Cancel keeps the
            // focus in the box.
            string str = m_UpDownPanes.Text;
            long oldVal = m_CurrentPaneCount.ChromResultsPlots;
            string oldValueStr = (m_CurrentPaneCount[PSetPaneCount.KeyChromResultsPlots] as LongParameter).ValueString;

            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                long temp = Convert.ToInt64(m_UpDownPanes.Text, CultureInfo.CurrentUICulture);
                m_CurrentPaneCount.ChromResultsPlots = temp;

                // The typed text is compared with the value before assignment, so HandleWarnings
                // is consulted only when the text is unchanged.
                if (str == oldValueStr)
                {
                    if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPanes))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                CheckForChangesAndSetIcon();

                ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");

                m_CurrentPaneCount.ChromResultsPlots = oldVal;
                // On a parse failure the message shows the original parameter's limits, the text
                // is restored, and the focus is held.
                string err = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ChargeStateAssignment_ValMustBe,
                    m_OriginalPaneCount[PSetPaneCount.KeyChromResultsPlots].LimitString(true));

                UIControlUtilities.UpdateControlStateOnException(m_UpDownPanes, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, err, m_ToolTipPanes);

                m_UpDownPanes.Text = oldValueStr;
                e.Cancel = true;
            }
            catch (SystemException exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);

                m_CurrentPaneCount.ChromResultsPlots = oldVal;

                UIControlUtilities.UpdateControlStateOnException(m_UpDownPanes, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, exception.Message, m_ToolTipPanes);

                m_UpDownPanes.Text = oldValueStr;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Assigns the precision value to the appropriate property
        /// </summary>
        /// <param name="value">The value.</param>
        private void AssignPrecValue(long value)
        {
            // Writes the digit count for the selected unit. Any unit other than minutes or seconds
            // writes the scan number digits, matching GetPrecValue and GetPrecValueString.
            if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeMinutes)
            {
                m_CurrentPrecision.XChromMinutesPrecisionDigits = value;
            }
            else if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeSeconds)
            {
                m_CurrentPrecision.XChromSecondsPrecisionDigits = value;
            }
            else
            {
                m_CurrentPrecision.XChromScanNumbersPrecisionDigits = value;
            }
        }

        /// <summary>
        /// Gets the prec value.
        /// </summary>
        private long GetPrecValue()
        {
            // Reads the digit count for the selected unit; both precision handlers use it as the
            // rollback value.
            long precValue;
            if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeMinutes)
            {
                precValue=m_CurrentPrecision.XChromMinutesPrecisionDigits;
            }
            else if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeSeconds)
            {
                precValue = m_CurrentPrecision.XChromSecondsPrecisionDigits;
            }
            else
            {
                precValue = m_CurrentPrecision.XChromScanNumbersPrecisionDigits;
            }
            return precValue;
        }

        /// <summary>
        /// Gets the prec value string.
        /// </summary>
        private string GetPrecValueString()
        {
            // Gives the selected unit's digit parameter as a string, used to restore the box text
            // after a rejected entry.
            string precvalueString;
            if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeMinutes)
            {
                precvalueString = (m_CurrentPrecision[PSetPrecision.KeyXChromMinutesDigits] as LongParameter).ValueString;
            }
            else if (m_CurrentUnits.ChromXValueUnitType == DataUnit.RetentionTimeSeconds)
            {
                precvalueString = (m_CurrentPrecision[PSetPrecision.KeyXChromSecondsDigits] as LongParameter).ValueString;
            }
            else
            {
                precvalueString = (m_CurrentPrecision[PSetPrecision.KeyXChromScanNumberDigits] as LongParameter).ValueString;
            }
            return precvalueString;
        }
        /// <summary>
        /// Handles the ValueChanged event of the m_UpDownPrecValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_UpDownPrecValue_ValueChanged(object sender, EventArgs e)
        {
            // Unlike the pane handler, this one makes no quick min/max helper call. The value is
            // parsed, written to the selected unit's digits, and rolled back on failure.
            string str = m_UpDownPrecValue.Value.ToString(CultureInfo.CurrentUICulture);
            long oldValue = GetPrecValue();

            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                long temp = Convert.ToInt64(m_UpDownPrecValue.Value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                AssignPrecValue(temp);

                // For a whole value such as 3, both strings read 3, so HandleWarnings is
                // consulted. When it returns false, Increment is set to 0 and the handler returns.
                if (str == temp.ToString(CultureInfo.CurrentUICulture))
                {
                    if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPrecValue))
                    {
                        m_UpDownPrecValue.Increment = 0;
                        return;
                    }
                }
                CheckForChangesAndSetIcon();

                ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");
                // Restores the old digits in the set and the box, then shows the digit limit text
                // as a warning until the timer fires.
                AssignPrecValue(oldValue);
                m_UpDownPrecValue.Value = oldValue;
                ClearIcons(m_UpDownPrecValue, m_ToolTipPrecValue);
                string error = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, str, m_PrecDigitLimitStr);
                m_WarningProvider.SetError(m_UpDownPrecValue, error);
                UIControlUtilities.SetToolTip(m_ToolTipPrecValue, m_UpDownPrecValue, error);
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPrecValue.Increment = 0;
            }
            catch (SystemException exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                AssignPrecValue(oldValue);
                m_UpDownPrecValue.Value = oldValue;
                ClearIcons(m_UpDownPrecValue, m_ToolTipPrecValue);
                string error = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, str, m_PrecDigitLimitStr);
                m_WarningProvider.SetError(m_UpDownPrecValue, error);
                UIControlUtilities.SetToolTip(m_ToolTipPrecValue, m_UpDownPrecValue, error);
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPrecValue.Increment = 0;
            }
        }
        /// <summary>
        /// Handles the Validating event of the m_UpDownPrecValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void m_UpDownPrecValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Parses the typed text with the invariant culture, whereas the pane handler uses the
            // current UI culture.
            string str = m_UpDownPrecValue.Text;
            long oldValue = GetPrecValue();
            string oldValueStr =GetPrecValueString();

            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                long temp = Convert.ToInt64(m_UpDownPrecValue.Text, CultureInfo.InvariantCulture);

                // The range is the box's own Minimum and Maximum, which is 0..20 once
                // PopulateUIControl has run. Example: typing 25 throws ArgumentException, the old
                // digits are restored in the set and in the text, and e.Cancel keeps the focus.
                if ((temp < m_UpDownPrecValue.Minimum) || (temp > m_UpDownPrecValue.Maximum))
                {
                    throw new ArgumentException();
                }

                AssignPrecValue(temp);

                if (str == oldValueStr)
                {
                    if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPrecValue))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                CheckForChangesAndSetIcon();

                ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");

                AssignPrecValue(oldValue);

                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider,
                                                                 m_WarningProvider, m_Timer,
                                                                 m_PrecDigitLimitStr, m_ToolTipPrecValue);
                m_UpDownPrecValue.Text = oldValueStr;
                e.Cancel = true;
            }
            catch (ArgumentException)
            {
                // This catch must come before the SystemException catch, because ArgumentException
                // derives from SystemException and C# rejects a more general catch placed first.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");

                AssignPrecValue(oldValue);

                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider,
                                                                 m_WarningProvider, m_Timer,
                                                                 m_PrecDigitLimitStr, m_ToolTipPrecValue);
                m_UpDownPrecValue.Text = oldValueStr;
                e.Cancel = true;
            }
            catch (SystemException exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);

                AssignPrecValue(oldValue);

                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider,
                                                                 m_WarningProvider, m_Timer,
                                                                 m_PrecDigitLimitStr, m_ToolTipPrecValue);
                m_UpDownPrecValue.Text = oldValueStr;
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Handle the Click event of the m_RadioBtnScans control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_RadioBtnScans_Click(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Switching the unit also switches which precision parameter the box edits. Tag
                // gets the scan number digits key and Text shows that parameter's value, before
                // icons and validation rerun.
                m_CurrentUnits.ChromXValueUnitType = DataUnit.AcquistionScanNumber;
                m_UpDownPrecValue.Tag = PSetPrecision.KeyXChromScanNumberDigits;
                m_UpDownPrecValue.Text = (m_CurrentPrecision[PSetPrecision.KeyXChromScanNumberDigits] as LongParameter).ValueString;
                
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Handle the Click event of the m_RadioBtnSec control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_RadioBtnSec_Click(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Seconds gets the same treatment, using the seconds digits key and value.
                m_CurrentUnits.ChromXValueUnitType = DataUnit.RetentionTimeSeconds;
                m_UpDownPrecValue.Tag = PSetPrecision.KeyXChromSecondsDigits;
                m_UpDownPrecValue.Text = (m_CurrentPrecision[PSetPrecision.KeyXChromSecondsDigits] as LongParameter).ValueString;
                
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Handle the Click event of the m_RadioBtnMin control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_RadioBtnMin_Click(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // A null units set, as before the ParameterSets setter has run, makes this click
                // do nothing.
                if (m_CurrentUnits != null)
                {
                    m_CurrentUnits.ChromXValueUnitType = DataUnit.RetentionTimeMinutes;
                   
                    m_UpDownPrecValue.Tag = PSetPrecision.KeyXChromMinutesDigits;
                    m_UpDownPrecValue.Text = (m_CurrentPrecision[PSetPrecision.KeyXChromMinutesDigits] as LongParameter).ValueString;
                    
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Handles the SelectedIndexChanged event of the m_ComboPlotLines control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_ComboPlotLines_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The selected index maps into ValueChoices in the order FillPlotLinesComboBox
                // added the items.
                int index = m_ComboPlotLines.SelectedIndex;

                EnumParameter<LinePreference> lines = m_CurrentLineDefinition[PSetLineDefinitions.KeyChromatogramLinePreference] as EnumParameter<LinePreference>;
                if (lines.RestrictValueToChoices)
                {
                    LinePreference[] primaryLines = lines.ValueChoices;
                    m_CurrentLineDefinition.ChromatogramLinePreference = primaryLines[index];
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
        /// This event brings up to the parent control the datachange event
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // A key press in either up-down box raises PartialDataChangeEvent. If the box shows an
            // error or warning, its icons are cleared and the event is raised on each such key
            // press. Otherwise it is raised once, until the ParameterSets setter clears
            // m_EventRaised.
            Control senderCtrl = sender as Control;

            if (m_ErrorProvider.GetError(senderCtrl) != "" ||
                 m_WarningProvider.GetError(senderCtrl) != "")
            {
                if (sender.Equals(m_UpDownPanes))
                {
                    ClearIcons(m_UpDownPanes, m_ToolTipPanes);
                }
                if (sender.Equals(m_UpDownPrecValue))
                {
                    ClearIcons(m_UpDownPrecValue,m_ToolTipPrecValue);
                }
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });

            }

            else if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container when called with disposing true, then
            // calls the base implementation.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChromDisplayControl));
            this.m_LabelUnits = new System.Windows.Forms.Label();
            this.m_RadioBtnMin = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnSec = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnScans = new System.Windows.Forms.RadioButton();
            this.m_LabelPrec = new System.Windows.Forms.Label();
            this.m_UpDownPrecValue = new System.Windows.Forms.NumericUpDown();
            this.M_LabelPanes = new System.Windows.Forms.Label();
            this.m_UpDownPanes = new System.Windows.Forms.NumericUpDown();
            this.m_LabelPkLbl = new System.Windows.Forms.Label();
            this.m_ComboPriPeakLbl = new System.Windows.Forms.ComboBox();
            this.m_ComboSecPeakLbl = new System.Windows.Forms.ComboBox();
            this.m_LabelAnnotations = new System.Windows.Forms.Label();
            this.m_CheckBoxPkBaselines = new System.Windows.Forms.CheckBox();
            this.m_CheckBoxPkEndMarkers = new System.Windows.Forms.CheckBox();
            this.m_CheckBoxBaselineCalPts = new System.Windows.Forms.CheckBox();
            this.m_LabelPeakHt = new System.Windows.Forms.Label();
            this.m_ChkBoxArrow = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxLines = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxBold = new System.Windows.Forms.CheckBox();
            this.m_LabelTimeSeg = new System.Windows.Forms.Label();
            this.m_RadioBtnNone = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnLine = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnLblLine = new System.Windows.Forms.RadioButton();
            this.m_LabelPlotLines = new System.Windows.Forms.Label();
            this.m_ComboPlotLines = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.m_LabelSNR = new System.Windows.Forms.Label();
            this.m_CheckBoxShowInTitle = new System.Windows.Forms.CheckBox();
            this.m_CheckBoxBoldNoiseReg = new System.Windows.Forms.CheckBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.m_ComboPeakFillStyle = new System.Windows.Forms.ComboBox();
            this.lblPeakFillStyle = new System.Windows.Forms.Label();
            this.m_ChkBoxLblTopPlot = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxAllowOvrlpwthOthLbl = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxVerticalLbls = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.m_lblPlotTiles = new System.Windows.Forms.Label();
            this.m_checkBoxExpandTitle = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPrecValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPanes)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LabelUnits
            // 
            resources.ApplyResources(this.m_LabelUnits, "m_LabelUnits");
            this.m_LabelUnits.Name = "m_LabelUnits";
            // 
            // m_RadioBtnMin
            // 
            resources.ApplyResources(this.m_RadioBtnMin, "m_RadioBtnMin");
            this.m_RadioBtnMin.Name = "m_RadioBtnMin";
            // 
            // m_RadioBtnSec
            // 
            resources.ApplyResources(this.m_RadioBtnSec, "m_RadioBtnSec");
            this.m_RadioBtnSec.Name = "m_RadioBtnSec";
            // 
            // m_RadioBtnScans
            // 
            resources.ApplyResources(this.m_RadioBtnScans, "m_RadioBtnScans");
            this.m_RadioBtnScans.Name = "m_RadioBtnScans";
            // 
            // m_LabelPrec
            // 
            resources.ApplyResources(this.m_LabelPrec, "m_LabelPrec");
            this.m_LabelPrec.Name = "m_LabelPrec";
            // 
            // m_UpDownPrecValue
            // 
            resources.ApplyResources(this.m_UpDownPrecValue, "m_UpDownPrecValue");
            this.m_UpDownPrecValue.Name = "m_UpDownPrecValue";
            // 
            // M_LabelPanes
            // 
            resources.ApplyResources(this.M_LabelPanes, "M_LabelPanes");
            this.M_LabelPanes.Name = "M_LabelPanes";
            // 
            // m_UpDownPanes
            // 
            resources.ApplyResources(this.m_UpDownPanes, "m_UpDownPanes");
            this.m_UpDownPanes.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_UpDownPanes.Name = "m_UpDownPanes";
            this.m_UpDownPanes.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_LabelPkLbl
            // 
            resources.ApplyResources(this.m_LabelPkLbl, "m_LabelPkLbl");
            this.m_LabelPkLbl.Name = "m_LabelPkLbl";
            // 
            // m_ComboPriPeakLbl
            // 
            this.m_ComboPriPeakLbl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboPriPeakLbl.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboPriPeakLbl, "m_ComboPriPeakLbl");
            this.m_ComboPriPeakLbl.Name = "m_ComboPriPeakLbl";
            // 
            // m_ComboSecPeakLbl
            // 
            this.m_ComboSecPeakLbl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSecPeakLbl.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSecPeakLbl, "m_ComboSecPeakLbl");
            this.m_ComboSecPeakLbl.Name = "m_ComboSecPeakLbl";
            // 
            // m_LabelAnnotations
            // 
            resources.ApplyResources(this.m_LabelAnnotations, "m_LabelAnnotations");
            this.m_LabelAnnotations.Name = "m_LabelAnnotations";
            // 
            // m_CheckBoxPkBaselines
            // 
            resources.ApplyResources(this.m_CheckBoxPkBaselines, "m_CheckBoxPkBaselines");
            this.m_CheckBoxPkBaselines.Name = "m_CheckBoxPkBaselines";
            // 
            // m_CheckBoxPkEndMarkers
            // 
            resources.ApplyResources(this.m_CheckBoxPkEndMarkers, "m_CheckBoxPkEndMarkers");
            this.m_CheckBoxPkEndMarkers.Name = "m_CheckBoxPkEndMarkers";
            // 
            // m_CheckBoxBaselineCalPts
            // 
            resources.ApplyResources(this.m_CheckBoxBaselineCalPts, "m_CheckBoxBaselineCalPts");
            this.m_CheckBoxBaselineCalPts.Name = "m_CheckBoxBaselineCalPts";
            // 
            // m_LabelPeakHt
            // 
            resources.ApplyResources(this.m_LabelPeakHt, "m_LabelPeakHt");
            this.m_LabelPeakHt.Name = "m_LabelPeakHt";
            // 
            // m_ChkBoxArrow
            // 
            resources.ApplyResources(this.m_ChkBoxArrow, "m_ChkBoxArrow");
            this.m_ChkBoxArrow.Name = "m_ChkBoxArrow";
            // 
            // m_ChkBoxLines
            // 
            resources.ApplyResources(this.m_ChkBoxLines, "m_ChkBoxLines");
            this.m_ChkBoxLines.Name = "m_ChkBoxLines";
            // 
            // m_ChkBoxBold
            // 
            resources.ApplyResources(this.m_ChkBoxBold, "m_ChkBoxBold");
            this.m_ChkBoxBold.Name = "m_ChkBoxBold";
            // 
            // m_LabelTimeSeg
            // 
            resources.ApplyResources(this.m_LabelTimeSeg, "m_LabelTimeSeg");
            this.m_LabelTimeSeg.Name = "m_LabelTimeSeg";
            // 
            // m_RadioBtnNone
            // 
            resources.ApplyResources(this.m_RadioBtnNone, "m_RadioBtnNone");
            this.m_RadioBtnNone.Name = "m_RadioBtnNone";
            // 
            // m_RadioBtnLine
            // 
            resources.ApplyResources(this.m_RadioBtnLine, "m_RadioBtnLine");
            this.m_RadioBtnLine.Name = "m_RadioBtnLine";
            // 
            // m_RadioBtnLblLine
            // 
            resources.ApplyResources(this.m_RadioBtnLblLine, "m_RadioBtnLblLine");
            this.m_RadioBtnLblLine.Name = "m_RadioBtnLblLine";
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
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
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
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // groupBox7
            // 
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_RadioBtnMin);
            this.panel1.Controls.Add(this.m_RadioBtnSec);
            this.panel1.Controls.Add(this.m_RadioBtnScans);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.m_RadioBtnNone);
            this.panel2.Controls.Add(this.m_RadioBtnLine);
            this.panel2.Controls.Add(this.m_RadioBtnLblLine);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // m_LabelSNR
            // 
            resources.ApplyResources(this.m_LabelSNR, "m_LabelSNR");
            this.m_LabelSNR.Name = "m_LabelSNR";
            // 
            // m_CheckBoxShowInTitle
            // 
            resources.ApplyResources(this.m_CheckBoxShowInTitle, "m_CheckBoxShowInTitle");
            this.m_CheckBoxShowInTitle.Name = "m_CheckBoxShowInTitle";
            // 
            // m_CheckBoxBoldNoiseReg
            // 
            resources.ApplyResources(this.m_CheckBoxBoldNoiseReg, "m_CheckBoxBoldNoiseReg");
            this.m_CheckBoxBoldNoiseReg.Name = "m_CheckBoxBoldNoiseReg";
            // 
            // groupBox8
            // 
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // m_ComboPeakFillStyle
            // 
            this.m_ComboPeakFillStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboPeakFillStyle.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboPeakFillStyle, "m_ComboPeakFillStyle");
            this.m_ComboPeakFillStyle.Name = "m_ComboPeakFillStyle";
            // 
            // lblPeakFillStyle
            // 
            resources.ApplyResources(this.lblPeakFillStyle, "lblPeakFillStyle");
            this.lblPeakFillStyle.Name = "lblPeakFillStyle";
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox9
            // 
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // m_lblPlotTiles
            // 
            resources.ApplyResources(this.m_lblPlotTiles, "m_lblPlotTiles");
            this.m_lblPlotTiles.Name = "m_lblPlotTiles";
            // 
            // m_checkBoxExpandTitle
            // 
            resources.ApplyResources(this.m_checkBoxExpandTitle, "m_checkBoxExpandTitle");
            this.m_checkBoxExpandTitle.Name = "m_checkBoxExpandTitle";
            this.m_checkBoxExpandTitle.UseVisualStyleBackColor = true;
            // 
            // ChromDisplayControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_checkBoxExpandTitle);
            this.Controls.Add(this.m_lblPlotTiles);
            this.Controls.Add(this.groupBox9);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_ChkBoxLblTopPlot);
            this.Controls.Add(this.m_ChkBoxVerticalLbls);
            this.Controls.Add(this.m_ComboPeakFillStyle);
            this.Controls.Add(this.m_ChkBoxAllowOvrlpwthOthLbl);
            this.Controls.Add(this.lblPeakFillStyle);
            this.Controls.Add(this.m_LabelSNR);
            this.Controls.Add(this.m_CheckBoxShowInTitle);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.m_CheckBoxBoldNoiseReg);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.m_ChkBoxBold);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.m_ChkBoxArrow);
            this.Controls.Add(this.m_CheckBoxBaselineCalPts);
            this.Controls.Add(this.m_CheckBoxPkBaselines);
            this.Controls.Add(this.m_ChkBoxLines);
            this.Controls.Add(this.m_ComboPlotLines);
            this.Controls.Add(this.m_CheckBoxPkEndMarkers);
            this.Controls.Add(this.m_LabelPlotLines);
            this.Controls.Add(this.m_ComboSecPeakLbl);
            this.Controls.Add(this.m_UpDownPanes);
            this.Controls.Add(this.m_ComboPriPeakLbl);
            this.Controls.Add(this.m_UpDownPrecValue);
            this.Controls.Add(this.m_LabelAnnotations);
            this.Controls.Add(this.m_LabelTimeSeg);
            this.Controls.Add(this.m_LabelPkLbl);
            this.Controls.Add(this.M_LabelPanes);
            this.Controls.Add(this.m_LabelPeakHt);
            this.Controls.Add(this.m_LabelPrec);
            this.Controls.Add(this.m_LabelUnits);
            resources.ApplyResources(this, "$this");
            this.Name = "ChromDisplayControl";
            this.Controls.SetChildIndex(this.m_LabelUnits, 0);
            this.Controls.SetChildIndex(this.m_LabelPrec, 0);
            this.Controls.SetChildIndex(this.m_LabelPeakHt, 0);
            this.Controls.SetChildIndex(this.M_LabelPanes, 0);
            this.Controls.SetChildIndex(this.m_LabelPkLbl, 0);
            this.Controls.SetChildIndex(this.m_LabelTimeSeg, 0);
            this.Controls.SetChildIndex(this.m_LabelAnnotations, 0);
            this.Controls.SetChildIndex(this.m_UpDownPrecValue, 0);
            this.Controls.SetChildIndex(this.m_ComboPriPeakLbl, 0);
            this.Controls.SetChildIndex(this.m_UpDownPanes, 0);
            this.Controls.SetChildIndex(this.m_ComboSecPeakLbl, 0);
            this.Controls.SetChildIndex(this.m_LabelPlotLines, 0);
            this.Controls.SetChildIndex(this.m_CheckBoxPkEndMarkers, 0);
            this.Controls.SetChildIndex(this.m_ComboPlotLines, 0);
            this.Controls.SetChildIndex(this.m_ChkBoxLines, 0);
            this.Controls.SetChildIndex(this.m_CheckBoxPkBaselines, 0);
            this.Controls.SetChildIndex(this.m_CheckBoxBaselineCalPts, 0);
            this.Controls.SetChildIndex(this.m_ChkBoxArrow, 0);
            this.Controls.SetChildIndex(this.groupBox5, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.m_ChkBoxBold, 0);
            this.Controls.SetChildIndex(this.groupBox4, 0);
            this.Controls.SetChildIndex(this.groupBox7, 0);
            this.Controls.SetChildIndex(this.groupBox6, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.m_CheckBoxBoldNoiseReg, 0);
            this.Controls.SetChildIndex(this.groupBox8, 0);
            this.Controls.SetChildIndex(this.m_CheckBoxShowInTitle, 0);
            this.Controls.SetChildIndex(this.m_LabelSNR, 0);
            this.Controls.SetChildIndex(this.lblPeakFillStyle, 0);
            this.Controls.SetChildIndex(this.m_ChkBoxAllowOvrlpwthOthLbl, 0);
            this.Controls.SetChildIndex(this.m_ComboPeakFillStyle, 0);
            this.Controls.SetChildIndex(this.m_ChkBoxVerticalLbls, 0);
            this.Controls.SetChildIndex(this.m_ChkBoxLblTopPlot, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.groupBox9, 0);
            this.Controls.SetChildIndex(this.m_lblPlotTiles, 0);
            this.Controls.SetChildIndex(this.m_checkBoxExpandTitle, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPrecValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_UpDownPanes)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Designer container that Dispose disposes when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_LabelUnits;
        private System.Windows.Forms.RadioButton m_RadioBtnMin;
        private System.Windows.Forms.RadioButton m_RadioBtnSec;
        private System.Windows.Forms.RadioButton m_RadioBtnScans;
        private System.Windows.Forms.Label m_LabelPrec;
        /// <summary>
        /// Precision box. Its Tag and the digits it shows follow the selected unit, and its range
        /// is 0..20 after PopulateUIControl.
        /// </summary>
        private System.Windows.Forms.NumericUpDown m_UpDownPrecValue;
        private System.Windows.Forms.Label M_LabelPanes;
        /// <summary>
        /// Pane count box. The designer sets Maximum to 10000 and Value to 1, but the constructor
        /// widens the range to the full long range.
        /// </summary>
        private System.Windows.Forms.NumericUpDown m_UpDownPanes;
        private System.Windows.Forms.Label m_LabelPkLbl;
        /// <summary>
        /// The designer makes these combos DropDownList, so the user can pick only the items filled
        /// from the parameter choices.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboPriPeakLbl;
        private System.Windows.Forms.ComboBox m_ComboSecPeakLbl;
        private System.Windows.Forms.Label m_LabelAnnotations;
        private System.Windows.Forms.CheckBox m_CheckBoxPkBaselines;
        private System.Windows.Forms.CheckBox m_CheckBoxPkEndMarkers;
        private System.Windows.Forms.CheckBox m_CheckBoxBaselineCalPts;
        private System.Windows.Forms.Label m_LabelPeakHt;
        /// <summary>
        /// Arrow, Lines and Bold each edit one bit of a single PeakHighlightAnnotation value.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ChkBoxArrow;
        private System.Windows.Forms.CheckBox m_ChkBoxLines;
        private System.Windows.Forms.CheckBox m_ChkBoxBold;
        private System.Windows.Forms.Label m_LabelTimeSeg;
        /// <summary>
        /// The time segment radio buttons sit in panel2 and the unit radio buttons in panel1. Radio
        /// buttons are exclusive within their container, so each panel forms its own group.
        /// </summary>
        private System.Windows.Forms.RadioButton m_RadioBtnNone;
        private System.Windows.Forms.RadioButton m_RadioBtnLine;
        private System.Windows.Forms.RadioButton m_RadioBtnLblLine;
        private System.Windows.Forms.Label m_LabelPlotLines;
        private System.Windows.Forms.ComboBox m_ComboPlotLines;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label m_LabelSNR;
        private System.Windows.Forms.CheckBox m_CheckBoxShowInTitle;
        private System.Windows.Forms.CheckBox m_CheckBoxBoldNoiseReg;
        private System.Windows.Forms.GroupBox groupBox8;
        /// <summary>
        /// Filled by FillPeakFillStyleCombo and read back by string in OnPeakFillStyleChanged.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboPeakFillStyle;
        private System.Windows.Forms.Label lblPeakFillStyle;
        private System.Windows.Forms.CheckBox m_ChkBoxLblTopPlot;
        private System.Windows.Forms.CheckBox m_ChkBoxAllowOvrlpwthOthLbl;
        private System.Windows.Forms.CheckBox m_ChkBoxVerticalLbls;
        /// <summary>
        /// Caption set in the constructor from the RetentionTimeValues resource.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Label m_lblPlotTiles;
        /// <summary>
        /// Edits ExpandedTitle in the plot title set; DisplayLabels takes its caption from the
        /// original set's display name.
        /// </summary>
        private System.Windows.Forms.CheckBox m_checkBoxExpandTitle;
    }
}
