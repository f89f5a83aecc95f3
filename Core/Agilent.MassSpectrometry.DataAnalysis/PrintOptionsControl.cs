/*
 * A WinForms control that edits the print settings of a report command parameter set: destination
 * printer, print preview, which results to include, and a spectral peak limit. The ParameterSets
 * setter stores one original and current IPSetReportCommand pair and runs InitUIControl, which
 * sets labels, fills the controls, marks changes and validates. PopulateUIControl derives a dialog
 * flavor from the current set's SelectedContents, then shows, hides, relabels and resizes the
 * contents group to match. Each edit handler writes into the current set and calls OnValueChange.
 * OnValueChange sets a change icon and tooltip naming the original value whenever the control no
 * longer matches the baseline.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Using directives
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.Windows.Forms;
    #endregion

    /// <summary>
    /// Class PrintOptionsControl
    /// </summary>
    public class PrintOptionsControl : BasePrintExportControl, IParamControl
    {
        #region Private Fields
        /// <summary>
        /// TraceSwitch for PrintOptionsControl
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("PrintOptionsControl", "PrintOptionsControl debugging");
        /// <summary>
        /// Baseline that edits are compared against. OnValueChange and GetOriginalValueString read
        /// it by tag key, and OnEnableSpectralLimitChanged copies ResultsToInclude back from it.
        /// </summary>
        private IPSetReportCommand m_OriginalParamSet;
        /// <summary>
        /// Set that the handlers edit. It stays null until the ParameterSets setter finds a
        /// matching pair, which is why several handlers test it for null before writing.
        /// </summary>
        private IPSetReportCommand m_CurrentParamSet;
        /// <summary>
        /// Chosen by PickDialogFlavor from SelectedContents. It drives the layout switch in
        /// PopulateUIControl and the last-result-option logic that follows it.
        /// </summary>
        private PrintDialogFlavor m_dialogFlavor;
        /// <summary>
        /// Holds the Text of whichever option was checked when PopulateUIControl last ran.
        /// OnValueChange compares a checked radio button's Text against it, and
        /// GetOriginalValueString shows it as the original value.
        /// </summary>
        private string m_lastResultOption;  // We store the last result option as it would mark the current parmeter dirty when we chage it to "Chromatograms Above Scale" 
        /// <summary>
        /// Zero means not yet captured. The first PopulateUIControl stores the designer height
        /// here, so repeated populates shrink the group from the same base instead of compounding
        /// the cuts.
        /// </summary>
        private int m_contentsFullHeight;   // Height of the contents group box before any flavor resizes it

        /// <summary>
        /// if event value has been rasied.
        /// </summary>
        private bool m_EventRaised;
        #endregion

        #region Public Constructor
        /// <summary>
        /// Class constructor. Initializes component
        /// </summary>
        public PrintOptionsControl()
            : base()
        {
            // Must come first, because the tag and handler wiring below needs the designer-created
            // controls to exist.
            this.InitializeComponent();
            // Gives each control its parameter key as Tag and subscribes the edit handlers. Later
            // code uses those tags as indexer keys into the parameter sets.
            this.AssociateControlsWithParameters();
            // A single slot, filled by the ParameterSets setter with the one pair this control
            // edits.
            this.m_PSets = new PSetReferences[1];
            // Clicks on the destination group box are re-raised as this control's own MouseDown,
            // so listeners on the control still see them.
            this.m_destinationGroupBox.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
        }

        void IParamControl.ForceValidation()
        {
            // Forced validation is delegated entirely to the base class.
            DoForcedValidation();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Set or get Param Sets
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            // Scans the supplied references for the first entry whose original and current sets
            // are both IPSetReportCommand, and ignores any later entries. A null array, or one
            // with no such entry, leaves the stored sets and the UI untouched.
            set
            {
                if (value != null)
                {
                    foreach (PSetReferences pset in value)
                    {
                        IPSetReportCommand orig = pset.OriginalPSet as IPSetReportCommand;
                        if (orig != null)
                        {
                            IPSetReportCommand curr = pset.CurrentPSet as IPSetReportCommand;
                            if (curr != null)
                            {
                                this.m_OriginalParamSet = orig;
                                this.m_CurrentParamSet = curr;
                                this.m_PSets[0].OriginalPSet = this.m_OriginalParamSet;
                                this.m_PSets[0].CurrentPSet = this.m_CurrentParamSet;
                                // Re-arms the one-shot PartialDataChangeEvent, so the first
                                // keystroke in the peak limit box after new sets arrive fires it
                                // again.
                                this.m_EventRaised = false;
                                // Rebuilds the whole UI from the newly stored current set.
                                this.InitUIControl();
                                return;
                            }
                        }
                    }
                }
            }
            get
            {
                // Returns the internal array itself, so callers see the slot filled by the setter.
                return this.m_PSets;
            }
        }

        // Returns true if the original and current parameter sets are equal, false otherwise.
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return this.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Implement the default function
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Repopulates only when the base reports that the sets were defaulted. Populating runs
            // before checkForChanges because OnValueChange compares radio button text with
            // m_lastResultOption, which PopulateUIControl records.
            if (this.SetParameterSetsToDefault())
            {
                this.PopulateUIControl();
                this.checkForChanges();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Get the Error message
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // Cleared by ValidateCurrentParameterSet when validation succeeds; otherwise it
                // keeps whatever text was last stored.
                return this.m_ErrorInfo;
            }
        }

        // Returns true if the current parameter set is valid and false otherwise.
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return this.AreCurrentSetsValid();
        }

        // Reset, populate the control and indicate that the parameter set has been changed.
        /// <summary>
        /// Implement the Reset function
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Same order as Default: the controls are refilled from the reset set before change
            // markers and validation are recomputed.
            if (this.ResetUIControl())
            {
                this.PopulateUIControl();
                this.checkForChanges();
                this.ValidateCurrentParameterSet();
            }
        }
        #endregion

        #region Private Methods

        #region IParamControl methods
        /// <summary>
        /// Not supported by this control.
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

        /// <summary>
        /// Not supported by this control.
        /// </summary>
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

        /// <summary>
        /// When false, OnValueChange returns at once, so no change icons or tooltips are set or
        /// cleared.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Get and Set the attribute of showing error provider icons
        /// By default, we need to show the error provider icons
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return this.m_ShowErrorProviderIcons;
            }
            set
            {
                this.m_ShowErrorProviderIcons = value;
            }
        }
        #endregion

        /// <summary>
        /// if current control change partially, then it will throw an event.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Initialize the UI control.
        /// </summary>
        private void InitUIControl()
        {
            // Labels come first, because PopulateUIControl then overwrites the two result radio
            // texts with flavor-specific wording. Populating also records m_lastResultOption,
            // which checkForChanges relies on, and validation runs last on the fully loaded set.
            this.DisplayLabels();
            this.PopulateUIControl();
            this.checkForChanges();
            this.ValidateCurrentParameterSet();
        }
        #endregion

        #region Method Details

        #region Private Methods
        /// <summary>
        /// Associates the controls with parameters.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Both result radios share KeyResultsToInclude, and both spectral limit controls share
            // KeyEnableSpectralPeakLimit. Only one of each spectral pair is visible for a given
            // flavor.
            this.m_ReportDestPathCombo.Tag = PSetReportCommandBase.KeyDestinationPath;
            this.m_PrintPreviewChkBox.Tag = PSetReportCommandBase.KeyReportDestination;
            this.m_RadioButtonHighlightedResults.Tag = PSetReportCommandBase.KeyResultsToInclude;
            this.m_RadioButtonAllResults.Tag = PSetReportCommandBase.KeyResultsToInclude;
            this.m_SpectralPeakLimit.Tag = PSetReportCommandBase.KeySpectralPeakLimit;
            this.m_spectraLimitCheckBox.Tag = PSetReportCommandBase.KeyEnableSpectralPeakLimit;
            this.m_spectraLimitRadioBtn.Tag = PSetReportCommandBase.KeyEnableSpectralPeakLimit;

            // The combo's DropDown handler is wired in InitializeComponent. The handlers here are
            // the ones that push edits into the current set.
            this.m_ReportDestPathCombo.SelectedIndexChanged += new EventHandler(this.m_ReportDestPathCombo_SelectedIndexChanged);
            this.m_PrintPreviewChkBox.CheckedChanged += new EventHandler(this.m_PrintPreviewChkBox_CheckedChanged);
            this.m_RadioButtonHighlightedResults.CheckedChanged += new EventHandler(this.OnContentRadioButtonTypeChange);
            this.m_RadioButtonAllResults.CheckedChanged += new EventHandler(this.OnContentRadioButtonTypeChange);
            this.m_spectraLimitRadioBtn.CheckedChanged += new System.EventHandler(this.OnEnableSpectralLimitChanged);
            this.m_spectraLimitCheckBox.CheckedChanged += new System.EventHandler(this.OnEnableSpectralLimitChanged);
            // The peak limit text box gets three handlers: KeyPress raises the partial-data event,
            // Validating commits the typed value, and EnabledChanged refreshes its icons.
            this.m_SpectralPeakLimit.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            this.m_SpectralPeakLimit.Validating += new CancelEventHandler(this.m_SpectralPeakLimit_Validating);
            this.m_SpectralPeakLimit.EnabledChanged += new EventHandler(this.OnControlEnableChanged);
            // The timer is passed to UIControlUtilities.AssignValueToParameter; this tick handler
            // only stops it again.
            this.m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);
            this.m_SpectralPeaksLimitPanel.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.DisplaySettingsChangeEvent += new DisplaySettingsChangedEventHandler(PrintOptionsControl_DisplaySettingsChangeEvent);
        }

        /// <summary>
        /// Displays the labels.
        /// </summary>
        private void DisplayLabels()
        {
            // These texts are defaults. For every flavor except plain and method report,
            // PopulateUIControl replaces the two result radio texts.
            this.m_RadioButtonAllResults.Text = Properties.Resources.ExportWindowDataControl_AllRes;
            this.m_RadioButtonHighlightedResults.Text = Properties.Resources.HighlightedResults;
            this.m_spectraLimitRadioBtn.Text = Properties.Resources.ExportWindowDataControl_LimitedPeaks;
            this.m_spectraLimitCheckBox.Text = Properties.Resources.ExportWindowDataControl_LimiteSpecPeaks;
            this.label2.Text = Properties.Resources.ExportWindowDataControl_MostAbundantPeaks;
            this.m_perSpectrumLable.Text = Properties.Resources.ExportWindowDataControl_PerSpec;
            this.label1.Text = Properties.Resources.ExportWindowDataControl_PrinterName;
            this.m_PrintPreviewChkBox.Text = Properties.Resources.ExportWindowDataControl_PrinterPreview;
            this.m_contentsGroupBox.Text = Properties.Resources.ExportWindowDataControl_ReportContents;
            this.m_destinationGroupBox.Text = Properties.Resources.ExportWindowDataControl_ReportDestination;
        }

        /// <summary>
        /// Handles spectra peak limit. 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">cancelEventArgs</param>
        private void m_SpectralPeakLimit_Validating(object sender, CancelEventArgs e)
        {
            // The helper receives the text box, the current set, the timer, the providers, the
            // error text and the cancel args. Its return value says whether the parameter is now
            // dirty.
            bool paramIsDirty = UIControlUtilities.AssignValueToParameter(sender, this.m_CurrentParamSet,
                m_WarningProvider, this.m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip);

            // The change marker is refreshed only when the helper reports the value as dirty.
            if (paramIsDirty)
            {
                this.OnValueChange(sender);
            }
        }

        /// <summary>
        /// Raises the partial data change event when the spectral peak limit is being edited.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The key press event args.</param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // Fires on every keystroke in the peak limit box. If the box currently shows error or
            // warning text, its icons are cleared and PartialDataChangeEvent is raised
            // asynchronously; this repeats on each such keystroke because m_EventRaised is not set
            // on that path.
            Control eventControl = sender as Control;
            if (base.m_ErrorProvider.GetError(eventControl) != string.Empty || base.m_WarningProvider.GetError(eventControl) != string.Empty)
            {
                this.ClearIcons(eventControl);
                EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                // With no icons showing, the event is raised only once. For example, typing two
                // digits fires it on the first key only, until the ParameterSets setter resets the
                // flag.
                if (!this.m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    this.m_EventRaised = true;
                }
            }
        }

        private void PrintOptionsControl_DisplaySettingsChangeEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Occur when report destination path change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void m_ReportDestPathCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the combo text directly into DestinationPath, so the default printer entry
            // stores the resource label itself. Setting SelectedIndex in InitPrinterCombo also
            // lands here, which writes back the same path.
            if (this.m_CurrentParamSet != null)
            {
                this.m_CurrentParamSet.DestinationPath = this.m_ReportDestPathCombo.Text;
                this.OnValueChange(sender);
            }
        }

        /// <summary>
        /// Occur when the check state of print preview check box changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void m_PrintPreviewChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_CurrentParamSet != null)
            {
                // Checked maps to Preview and unchecked to Printer. Any other stored destination
                // is replaced by Printer as soon as the box toggles.
                if (m_PrintPreviewChkBox.Checked)
                {
                    this.m_CurrentParamSet.SelectedDestination = ReportDestination.Preview;
                }
                else
                {
                    this.m_CurrentParamSet.SelectedDestination = ReportDestination.Printer;
                }
                this.OnValueChange(sender);
            }
        }

        /// <summary>
        /// Select the dialog based on the contents.
        /// </summary>
        private void PickDialogFlavor()
        {
            // The four spectrum content kinds share one flavor, and ACQ and NonSpecificMethod
            // share the method report flavor. Any unlisted content falls to PrintPlain, which
            // hides the contents group.
            switch (this.m_CurrentParamSet.SelectedContents)
            {
                case ReportContents.Analysis:
                    this.m_dialogFlavor = PrintDialogFlavor.PrintAnalysisReport;
                    break;

                case ReportContents.Chromatograms:
                    this.m_dialogFlavor = PrintDialogFlavor.PrintChromatograms;
                    break;

                case ReportContents.Spectrum:
                case ReportContents.ExactSpectrum:
                case ReportContents.CompiledSpectrum:
                case ReportContents.AccMassSpectrum:
                    this.m_dialogFlavor = PrintDialogFlavor.PrintSpectra;
                    break;

                case ReportContents.ACQ:
                case ReportContents.NonSpecificMethod:
                    this.m_dialogFlavor = PrintDialogFlavor.PrintMethodReport;
                    break;

                case ReportContents.CompoundTable:
                    this.m_dialogFlavor = PrintDialogFlavor.PrintCompoundTable;
                    break;

                case ReportContents.ChromPeakTable:
                    this.m_dialogFlavor = PrintDialogFlavor.PrintChromPeakTable;
                    break;

                case ReportContents.SpectralPeakTable:
                    this.m_dialogFlavor = PrintDialogFlavor.PrintSpectralPeakTable;
                    break;

                default:
                    this.m_dialogFlavor = PrintDialogFlavor.PrintPlain;
                    break;
            }
        }

        /// <summary>
        /// Initializes the printer combo box.
        /// </summary>
        private void InitPrinterCombo()
        {
            // Leaves only the default printer entry, plus the saved path when it differs. For
            // example, a saved named printer gives two items with index 1 selected.
            // ReportDestPathCombo_DropDown calls this and then appends the installed printers.
            this.m_ReportDestPathCombo.Items.Clear();
            this.m_ReportDestPathCombo.Items.Add(Properties.Resources.DefaultPrinter);

            if (this.m_CurrentParamSet.DestinationPath != Properties.Resources.DefaultPrinter)
            {
                this.m_ReportDestPathCombo.Items.Add(this.m_CurrentParamSet.DestinationPath);
                this.m_ReportDestPathCombo.SelectedIndex = 1; // select the saved directory
            }
            else
            {
                this.m_ReportDestPathCombo.SelectedIndex = 0; // select the "(Default Printer)" item
            }
        }

        /// <summary>
        /// Clears icons.
        /// </summary>
        /// <param name="control">The control whose icons are cleared.</param>
        private void ClearIcons(Control control)
        {
            // Clears every icon and tooltip on the control through the shared helper.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Populates the UI control.
        /// </summary>
        private void PopulateUIControl()
        {
            // The flavor is computed first because the layout switch and the last-option logic
            // below depend on it.
            this.PickDialogFlavor();
            if (this.m_CurrentParamSet != null)
            {
                this.InitPrinterCombo();
                // Assigning Checked raises m_PrintPreviewChkBox_CheckedChanged whenever the state
                // actually flips, which writes the destination back and refreshes the change
                // marker.
                this.m_PrintPreviewChkBox.Checked = this.m_CurrentParamSet.SelectedDestination == ReportDestination.Preview;
                // The preview box is shown only when the destination parameter reports itself as
                // Applicable.
                this.m_PrintPreviewChkBox.Visible = this.m_CurrentParamSet[m_PrintPreviewChkBox.Tag.ToString()].Applicable;

                // Checking a radio here raises OnContentRadioButtonTypeChange, which writes the
                // same value back. If the value is neither option, both radios keep their current
                // state.
                if ((this.m_CurrentParamSet[this.m_RadioButtonHighlightedResults.Tag.ToString()] as IEnumParameter<ContentToInclude>).Value == ContentToInclude.HighlightedResults)
                {
                    this.m_RadioButtonHighlightedResults.Checked = true;
                    this.m_RadioButtonAllResults.Checked = false;
                }
                else if ((this.m_CurrentParamSet[this.m_RadioButtonAllResults.Tag.ToString()] as IEnumParameter<ContentToInclude>).Value == ContentToInclude.AllResults)
                {
                    this.m_RadioButtonHighlightedResults.Checked = false;
                    this.m_RadioButtonAllResults.Checked = true;
                }

                // The gap between the two group boxes is measured before any resizing, so it can
                // be kept when the destination group is moved up.
                int bottomDiff = this.m_destinationGroupBox.Top - this.m_contentsGroupBox.Bottom; // Space between contents and destindation
                // Captures the designer height only once, because the flavor cases below shrink
                // the group box.
                if (this.m_contentsFullHeight == 0)
                {
                    this.m_contentsFullHeight = this.m_contentsGroupBox.Height;
                }
                switch (this.m_dialogFlavor)
                {
                    // The analysis report uses the checkbox variant of the peak limit, with the
                    // panel placed just below it. The contents group keeps its current height.
                    case PrintDialogFlavor.PrintAnalysisReport:
                        this.m_contentsGroupBox.Visible = true;
                        this.m_spectraLimitRadioBtn.Visible = false;
                        this.m_spectraLimitRadioBtn.Enabled = false;
                        this.m_spectraLimitCheckBox.Visible = true;
                        this.m_spectraLimitCheckBox.Enabled = true; // if disable is allowed, it be set to false.
                        this.m_SpectralPeaksLimitPanel.Visible = true;
                        this.m_SpectralPeaksLimitPanel.Top = this.m_spectraLimitCheckBox.Bottom;
                        this.m_perSpectrumLable.Visible = true;
                        this.m_RadioButtonAllResults.Text = Properties.Resources.AllResults;
                        this.m_RadioButtonHighlightedResults.Text = Properties.Resources.HighlightedResults;

                        this.m_spectraLimitCheckBox.Checked = this.m_CurrentParamSet.EnableSpectralPeakLimit;
                        this.m_SpectralPeaksLimitPanel.Enabled = this.m_CurrentParamSet.EnableSpectralPeakLimit;

                        break;
                    case PrintDialogFlavor.PrintChromatograms:
                        this.m_contentsGroupBox.Visible = true;
                        this.m_spectraLimitRadioBtn.Visible = false;
                        this.m_spectraLimitRadioBtn.Enabled = false;
                        this.m_spectraLimitCheckBox.Visible = false;
                        this.m_spectraLimitCheckBox.Enabled = false;
                        this.m_SpectralPeaksLimitPanel.Visible = false;
                        this.m_RadioButtonAllResults.Text = Properties.Resources.AllChromatograms;
                        this.m_RadioButtonHighlightedResults.Text = Properties.Resources.HighlightedChromatograms;

                        // The group is cut by the space the spectral limit option would take. For
                        // example, a full height of 150 with the radio bottom at 60 gives 90, and
                        // the destination group then moves to 90 plus the gap.
                        this.m_contentsGroupBox.Height = this.m_contentsFullHeight - this.m_spectraLimitRadioBtn.Bottom;
                        this.m_destinationGroupBox.Top = this.m_contentsGroupBox.Bottom + bottomDiff;
                        break;

                    case PrintDialogFlavor.PrintChromPeakTable:
                        this.m_contentsGroupBox.Visible = true;
                        this.m_spectraLimitRadioBtn.Visible = false;
                        this.m_spectraLimitRadioBtn.Enabled = false;
                        this.m_spectraLimitCheckBox.Visible = false;
                        this.m_spectraLimitCheckBox.Enabled = false;
                        this.m_SpectralPeaksLimitPanel.Visible = false;
                        this.m_RadioButtonAllResults.Text = Properties.Resources.AllPeaks;
                        this.m_RadioButtonHighlightedResults.Text = Properties.Resources.HighlightedPeaks;

                        this.m_contentsGroupBox.Height = this.m_contentsFullHeight - this.m_spectraLimitRadioBtn.Bottom;
                        this.m_destinationGroupBox.Top = this.m_contentsGroupBox.Bottom + bottomDiff;
                        break;

                    case PrintDialogFlavor.PrintCompoundTable:
                        this.m_contentsGroupBox.Visible = true;
                        this.m_spectraLimitRadioBtn.Visible = false;
                        this.m_spectraLimitRadioBtn.Enabled = false;
                        this.m_spectraLimitCheckBox.Visible = false;
                        this.m_spectraLimitCheckBox.Enabled = false;
                        this.m_SpectralPeaksLimitPanel.Visible = false;
                        this.m_RadioButtonAllResults.Text = Properties.Resources.AllRows;
                        this.m_RadioButtonHighlightedResults.Text = Properties.Resources.HighlightedRows;

                        this.m_contentsGroupBox.Height = this.m_contentsFullHeight - this.m_spectraLimitRadioBtn.Bottom;
                        this.m_destinationGroupBox.Top = this.m_contentsGroupBox.Bottom + bottomDiff;
                        break;

                    case PrintDialogFlavor.PrintSpectra:
                        this.m_contentsGroupBox.Visible = true;
                        this.m_spectraLimitRadioBtn.Visible = false;
                        this.m_spectraLimitRadioBtn.Enabled = false;
                        this.m_spectraLimitCheckBox.Visible = false;
                        this.m_spectraLimitCheckBox.Enabled = false;
                        this.m_SpectralPeaksLimitPanel.Visible = false;
                        this.m_RadioButtonAllResults.Text = Properties.Resources.AllSpectra;
                        this.m_RadioButtonHighlightedResults.Text = Properties.Resources.HighlightedSpectra;

                        this.m_contentsGroupBox.Height = this.m_contentsFullHeight - this.m_spectraLimitRadioBtn.Bottom;
                        this.m_destinationGroupBox.Top = m_contentsGroupBox.Bottom + bottomDiff;
                        break;

                    // The spectral peak table uses the radio variant of the limit, which sits in
                    // the same group as the result radios, with the panel under it.
                    case PrintDialogFlavor.PrintSpectralPeakTable:
                        this.m_contentsGroupBox.Visible = true;
                        this.m_spectraLimitRadioBtn.Visible = true;
                        this.m_spectraLimitRadioBtn.Enabled = true;
                        this.m_spectraLimitCheckBox.Visible = false;
                        this.m_spectraLimitCheckBox.Enabled = false;
                        this.m_SpectralPeaksLimitPanel.Visible = true;
                        this.m_SpectralPeaksLimitPanel.Top = this.m_spectraLimitRadioBtn.Bottom;
                        // Subtracting (Height − panel Bottom − gap) leaves Height equal to panel
                        // Bottom plus the gap. For example, 150 with the panel bottom at 90 and a
                        // gap of 8 becomes 98. Unlike the other cases, this starts from the
                        // current height rather than m_contentsFullHeight.
                        this.m_contentsGroupBox.Height -= (this.m_contentsGroupBox.Height - this.m_SpectralPeaksLimitPanel.Bottom - bottomDiff);
                        this.m_destinationGroupBox.Top = this.m_contentsGroupBox.Bottom + bottomDiff;
                        this.m_perSpectrumLable.Visible = false;
                        this.m_RadioButtonAllResults.Text = Properties.Resources.AllPeaks;
                        this.m_RadioButtonHighlightedResults.Text = Properties.Resources.HighlightedPeaks;

                        this.m_spectraLimitRadioBtn.Checked = this.m_CurrentParamSet.EnableSpectralPeakLimit;
                        this.m_SpectralPeaksLimitPanel.Enabled = this.m_CurrentParamSet.EnableSpectralPeakLimit;
                        // When the limit is on, the limit radio is the checked option, so neither
                        // result radio may stay checked.
                        if (this.m_CurrentParamSet.EnableSpectralPeakLimit)
                        {
                            // If we are just going to print first n spectral peaks then there is "no results" to include
                            this.m_RadioButtonAllResults.Checked = false;
                            this.m_RadioButtonHighlightedResults.Checked = false;
                        }
                        break;
                    // Plain and method report printing hide the contents group entirely and leave
                    // the destination group where it is.
                    case PrintDialogFlavor.PrintPlain:
                    case PrintDialogFlavor.PrintMethodReport:
                        this.m_contentsGroupBox.Visible = false;
                        break;
                }

                // The limit is shown in the current UI culture, matching how the rest of the
                // control formats values.
                this.m_SpectralPeakLimit.Text = this.m_CurrentParamSet.SpectralPeakLimit.ToString(CultureInfo.CurrentUICulture);

                // Records the option checked after layout, so the stored text is the
                // flavor-specific wording. If nothing is checked and the limit radio does not
                // apply, the previous value is kept.
                if (this.m_RadioButtonAllResults.Checked)
                {
                    this.m_lastResultOption = this.m_RadioButtonAllResults.Text;
                }
                else if (this.m_RadioButtonHighlightedResults.Checked)
                {
                    this.m_lastResultOption = this.m_RadioButtonHighlightedResults.Text;
                }
                else if (this.m_dialogFlavor == PrintDialogFlavor.PrintSpectralPeakTable && this.m_spectraLimitRadioBtn.Checked)
                {
                    this.m_lastResultOption = this.m_spectraLimitRadioBtn.Text;
                }
            }
        }

        /// <summary>
        /// Occur when Enable Spectral Peak Limit check box state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void OnEnableSpectralLimitChanged(object sender, EventArgs e)
        {
            // One handler serves both the radio and the checkbox variant of the spectral limit.
            RadioButton eventControl = sender as RadioButton;
            CheckBox chk = sender as CheckBox;

            bool newValue;
            if (eventControl != null)
            {
                // Events from the variant hidden for the current flavor are ignored, so only the
                // visible control can change the parameter.
                if (!eventControl.Visible)
                {
                    return;
                }

                // Choosing the limit radio unchecks the result radios in the same group. Their
                // icons are cleared and ResultsToInclude is restored to its original value, so
                // that side effect does not show as an edit.
                if (eventControl.Checked)
                {
                    newValue = true;

                    // Set the contents to orininal values before highlighting spectra peak limit.
                    UIControlUtilities.ClearIcons(this.m_RadioButtonHighlightedResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    UIControlUtilities.ClearIcons(this.m_RadioButtonAllResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    this.m_CurrentParamSet.ResultsToInclude = this.m_OriginalParamSet.ResultsToInclude;
                }
                else
                {
                    // Unchecked means another radio in the group was chosen, so the limit is
                    // turned off.
                    newValue = false;
                }
            }
            else if (chk != null)
            {
                if (!chk.Visible)
                {
                    return;
                }

                if (chk.Checked)
                {
                    newValue = true;
                }
                else
                {
                    newValue = false;
                }
            }
            else
            {
                // Any sender other than a RadioButton or CheckBox is rejected with an
                // ArgumentException.
                throw new System.ArgumentException(Properties.Resources.ExportWindowDataControl_UnknownSender);
            }

            // Writes through the BoolParameter under the shared key. The panel's enabled state is
            // set to match before the change marker is refreshed.
            BoolParameter bp = this.m_CurrentParamSet[PSetReportCommandBase.KeyEnableSpectralPeakLimit] as BoolParameter;
            bp.Value = newValue;
            this.m_SpectralPeaksLimitPanel.Enabled = newValue;
            this.OnValueChange(sender);
        }

        /// <summary>
        /// Occur when contents check box state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void OnContentRadioButtonTypeChange(object sender, EventArgs e)
        {
            // CheckedChanged fires for both the radio being unchecked and the one being checked;
            // only the newly checked one does any work.
            RadioButton eventControl = sender as RadioButton;
            if (eventControl.Checked)
            {
                // Icons are cleared on all three options so that only the new choice can carry a
                // change marker.
                UIControlUtilities.ClearIcons(this.m_RadioButtonHighlightedResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                UIControlUtilities.ClearIcons(this.m_RadioButtonAllResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                UIControlUtilities.ClearIcons(this.m_spectraLimitRadioBtn, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

                if (eventControl == this.m_RadioButtonHighlightedResults)
                {
                    (this.m_CurrentParamSet[eventControl.Tag.ToString()] as IEnumParameter<ContentToInclude>).Value = ContentToInclude.HighlightedResults;
                }
                else if (eventControl == this.m_RadioButtonAllResults)
                {
                    (this.m_CurrentParamSet[eventControl.Tag.ToString()] as IEnumParameter<ContentToInclude>).Value = ContentToInclude.AllResults;
                }

                // Refreshes the change marker for the newly chosen option.
                this.OnValueChange(sender);
            }
        }

        /// <summary>
        /// Occur when value is changing.
        /// </summary>
        /// <param name="sender">obj</param>
        private void OnValueChange(object sender)
        {
            // Marker upkeep is switched off entirely when icons are hidden.
            if (!this.m_ShowErrorProviderIcons)
            {
                return;
            }

            Control eventControl = sender as Control;
            if (eventControl != null)
            {
                // A control without a parameter key cannot be compared, so its change marker is
                // cleared instead.
                if (eventControl.Tag != null && eventControl.Tag.ToString() != "")
                {
                    bool notEqual = false;
                    // Radios are compared by text, not by parameter value: a checked radio whose
                    // text differs from m_lastResultOption counts as changed. For example, with
                    // the stored text matching the all option, checking the highlighted option
                    // marks it. An unchecked radio is never marked.
                    if (eventControl is RadioButton)
                    {
                        RadioButton rb = eventControl as RadioButton;
                        if (rb.Text != this.m_lastResultOption && rb.Checked)
                        {
                            notEqual = true;
                        }
                        else
                        {
                            notEqual = false;
                        }
                    }
                    else if (this.m_CurrentParamSet[eventControl.Tag.ToString()].Equals(this.m_OriginalParamSet[eventControl.Tag.ToString()]))
                    {
                        notEqual = false;
                    }
                    else
                    {
                        notEqual = true;
                    }

                    if (!notEqual)
                    {
                        // Values have been switched back
                        base.m_ChangeProvider.SetError(eventControl, string.Empty);
                        UIControlUtilities.SetToolTip(m_ToolTip, eventControl, string.Empty);
                    }
                    else
                    {
                        // Other icons are cleared before the change marker is set, so a control
                        // never shows a change icon alongside a stale error or warning. The
                        // tooltip embeds the original value text.
                        UIControlUtilities.ClearIcons(eventControl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

                        string toolTipString = string.Format(CultureInfo.CurrentUICulture,
                            Properties.Resources.ValueChangedOriginalValue_0, GetOriginalValueString(eventControl));
                        base.m_ChangeProvider.SetError(eventControl, toolTipString);
                        UIControlUtilities.SetToolTip(m_ToolTip, eventControl, toolTipString);
                    }
                }
                else
                {
                    base.m_ChangeProvider.SetError(eventControl, string.Empty);
                    UIControlUtilities.SetToolTip(m_ToolTip, eventControl, string.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the original value string.
        /// </summary>
        /// <param name="eventControl">get the orininal string of eventControl.</param>
        /// <returns>the string of original value.</returns>
        private string GetOriginalValueString(Control eventControl)
        {
            // For a checkbox, the original value is reported as the opposite of its current state,
            // not read from the original set.
            string originalValue = "";
            if (eventControl is CheckBox)
            {
                bool originalValueBool = (eventControl as CheckBox).Checked;
                if (originalValueBool)
                {
                    originalValue = Properties.Resources.Unchecked;
                }
                else
                {
                    originalValue = Properties.Resources.Checked;
                }
            }
            else if (eventControl is RadioButton)
            {
                // For a radio, the original is the option text recorded at populate time.
                originalValue = m_lastResultOption;
            }
            else
            {
                // All other controls report the original parameter's ValueString under the
                // control's tag key.
                IParameter originalParm = this.m_OriginalParamSet[eventControl.Tag.ToString()];
                originalValue = originalParm.ValueString;
            }

            return originalValue;
        }

        /// <summary>
        /// Validates the current parameter set.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // A successful Validate clears the error text; a failing one, or a null set, leaves
            // m_ErrorInfo as it was.
            if (this.m_CurrentParamSet != null && this.m_CurrentParamSet.Validate())
            {
                this.m_ErrorInfo = "";
            }
        }

        /// <summary>
        /// Called when a checkbox is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void OnCheckboxChange(object sender, EventArgs e)
        {
            if (this.m_CurrentParamSet != null)
            {
                CheckBox eventControl = sender as CheckBox;
                if (eventControl != null)
                {
                    (this.m_CurrentParamSet[(eventControl.Tag.ToString())] as IBoolParameter).Value = eventControl.Checked;
                    this.OnValueChange(sender);
                }
            }
        }

        /// <summary>
        /// Called when timer ticks for enabling spectral peak limit.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void m_Timer_Tick(object sender, System.EventArgs e)
        {
            // Stops and disables the timer that m_SpectralPeakLimit_Validating hands to
            // AssignValueToParameter.
            this.m_Timer.Stop();
            this.m_Timer.Enabled = false;
        }

        /// <summary>
        /// Checks for changes.
        /// </summary>
        private void checkForChanges()
        {
            // Recomputes markers only for these four controls; the printer combo and the spectral
            // limit toggles are not rechecked here.
            this.OnValueChange(this.m_PrintPreviewChkBox);
            this.OnValueChange(this.m_RadioButtonHighlightedResults);
            this.OnValueChange(this.m_RadioButtonAllResults);
            this.OnValueChange(this.m_SpectralPeakLimit);
        }

        /// <summary>
        /// Handles down event when mouse is down on GroupBox. throw this event
        /// to next level.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Re-raises the click as this control's MouseDown, so parents see clicks on the group
            // box and the peak limit panel.
            this.OnMouseDown(e);
        }

        /// <summary>
        /// Handles topControl enable change.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void OnControlEnableChanged(object sender, EventArgs e)
        {
            // Disabling the peak limit box clears its icons. Re-enabling it recomputes its change
            // marker from the current and original sets.
            Control eventControl = sender as Control;
            if (eventControl != null)
            {
                if (!eventControl.Enabled)
                {
                    this.ClearIcons(eventControl);
                }
                else
                {
                    this.OnValueChange(eventControl);
                }
            }
        }
        #endregion

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void ReportDestPathCombo_DropDown(object sender, EventArgs e)
        {
            // Starts from the default entry and the saved path, then appends installed printers.
            // Entries already present are skipped, so the saved printer is not listed twice.
            this.InitPrinterCombo();
            PrinterSettings.StringCollection installedPrinters;
            try
            {
                installedPrinters = PrinterSettings.InstalledPrinters;
            }
            catch (Exception ex)
            {
                // If the installed printers cannot be enumerated, only the default entry remains.
                // Selecting index 0 raises SelectedIndexChanged, which writes the default label
                // into DestinationPath.
                this.m_ReportDestPathCombo.Items.Clear();
                this.m_ReportDestPathCombo.Items.Add(Properties.Resources.DefaultPrinter);
                this.m_ReportDestPathCombo.SelectedIndex = 0;
                Trace.WriteLine("Ignoring exception while getting installed printers " + ex.Message);
                return;
            }

            bool curPrinterExist = false;
            foreach (string printerName in installedPrinters)
            {
                if (!this.m_ReportDestPathCombo.Items.Contains(printerName))
                {
                    this.m_ReportDestPathCombo.Items.Add(printerName);
                }

                // Tracks whether the saved destination is still an installed printer.
                if (this.m_CurrentParamSet.DestinationPath == printerName)
                {
                    curPrinterExist = true;
                }
            }

            // A saved printer that is neither installed nor the default label is dropped from the
            // list. Index 0 is then selected, which resets DestinationPath to the default label.
            if (!curPrinterExist && this.m_CurrentParamSet.DestinationPath != Properties.Resources.DefaultPrinter)
            {
                this.m_ReportDestPathCombo.Items.Remove(this.m_CurrentParamSet.DestinationPath);
                this.m_ReportDestPathCombo.SelectedIndex = 0;
            }

        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Designer container released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_destinationGroupBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_ReportDestPathCombo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel m_SpectralPeaksLimitPanel;
        private System.Windows.Forms.TextBox m_SpectralPeakLimit;
        private System.Windows.Forms.RadioButton m_RadioButtonAllResults;
        private System.Windows.Forms.RadioButton m_RadioButtonHighlightedResults;
        private System.Windows.Forms.GroupBox m_contentsGroupBox;
        private System.Windows.Forms.RadioButton m_spectraLimitRadioBtn;
        private System.Windows.Forms.CheckBox m_spectraLimitCheckBox;
        private System.Windows.Forms.Label m_perSpectrumLable;
        private System.Windows.Forms.CheckBox m_PrintPreviewChkBox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit dispose, never from a finalizer call,
            // before the base class cleans up.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintOptionsControl));
            this.m_destinationGroupBox = new System.Windows.Forms.GroupBox();
            this.m_PrintPreviewChkBox = new System.Windows.Forms.CheckBox();
            this.m_ReportDestPathCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_RadioButtonAllResults = new System.Windows.Forms.RadioButton();
            this.m_RadioButtonHighlightedResults = new System.Windows.Forms.RadioButton();
            this.m_SpectralPeaksLimitPanel = new System.Windows.Forms.Panel();
            this.m_perSpectrumLable = new System.Windows.Forms.Label();
            this.m_SpectralPeakLimit = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_contentsGroupBox = new System.Windows.Forms.GroupBox();
            this.m_spectraLimitCheckBox = new System.Windows.Forms.CheckBox();
            this.m_spectraLimitRadioBtn = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_destinationGroupBox.SuspendLayout();
            this.m_SpectralPeaksLimitPanel.SuspendLayout();
            this.m_contentsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_destinationGroupBox
            // 
            this.m_destinationGroupBox.Controls.Add(this.m_PrintPreviewChkBox);
            this.m_destinationGroupBox.Controls.Add(this.m_ReportDestPathCombo);
            this.m_destinationGroupBox.Controls.Add(this.label1);
            resources.ApplyResources(this.m_destinationGroupBox, "m_destinationGroupBox");
            this.m_destinationGroupBox.Name = "m_destinationGroupBox";
            this.m_destinationGroupBox.TabStop = false;
            // 
            // m_PrintPreviewChkBox
            // 
            resources.ApplyResources(this.m_PrintPreviewChkBox, "m_PrintPreviewChkBox");
            this.m_PrintPreviewChkBox.Name = "m_PrintPreviewChkBox";
            this.m_PrintPreviewChkBox.UseVisualStyleBackColor = true;
            // 
            // m_ReportDestPathCombo
            // 
            this.m_ReportDestPathCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ReportDestPathCombo.FormattingEnabled = true;
            resources.ApplyResources(this.m_ReportDestPathCombo, "m_ReportDestPathCombo");
            this.m_ReportDestPathCombo.Name = "m_ReportDestPathCombo";
            this.m_ReportDestPathCombo.DropDown += new System.EventHandler(this.ReportDestPathCombo_DropDown);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_RadioButtonAllResults
            // 
            resources.ApplyResources(this.m_RadioButtonAllResults, "m_RadioButtonAllResults");
            this.m_RadioButtonAllResults.Name = "m_RadioButtonAllResults";
            this.m_RadioButtonAllResults.TabStop = true;
            this.m_RadioButtonAllResults.UseVisualStyleBackColor = true;
            // 
            // m_RadioButtonHighlightedResults
            // 
            resources.ApplyResources(this.m_RadioButtonHighlightedResults, "m_RadioButtonHighlightedResults");
            this.m_RadioButtonHighlightedResults.Name = "m_RadioButtonHighlightedResults";
            this.m_RadioButtonHighlightedResults.TabStop = true;
            this.m_RadioButtonHighlightedResults.UseVisualStyleBackColor = true;
            // 
            // m_SpectralPeaksLimitPanel
            // 
            this.m_SpectralPeaksLimitPanel.Controls.Add(this.m_perSpectrumLable);
            this.m_SpectralPeaksLimitPanel.Controls.Add(this.m_SpectralPeakLimit);
            this.m_SpectralPeaksLimitPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.m_SpectralPeaksLimitPanel, "m_SpectralPeaksLimitPanel");
            this.m_SpectralPeaksLimitPanel.Name = "m_SpectralPeaksLimitPanel";
            // 
            // m_perSpectrumLable
            // 
            resources.ApplyResources(this.m_perSpectrumLable, "m_perSpectrumLable");
            this.m_perSpectrumLable.Name = "m_perSpectrumLable";
            // 
            // m_SpectralPeakLimit
            // 
            resources.ApplyResources(this.m_SpectralPeakLimit, "m_SpectralPeakLimit");
            this.m_SpectralPeakLimit.Name = "m_SpectralPeakLimit";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // m_contentsGroupBox
            // 
            this.m_contentsGroupBox.Controls.Add(this.m_spectraLimitCheckBox);
            this.m_contentsGroupBox.Controls.Add(this.m_spectraLimitRadioBtn);
            this.m_contentsGroupBox.Controls.Add(this.m_RadioButtonAllResults);
            this.m_contentsGroupBox.Controls.Add(this.m_RadioButtonHighlightedResults);
            this.m_contentsGroupBox.Controls.Add(this.m_SpectralPeaksLimitPanel);
            resources.ApplyResources(this.m_contentsGroupBox, "m_contentsGroupBox");
            this.m_contentsGroupBox.Name = "m_contentsGroupBox";
            this.m_contentsGroupBox.TabStop = false;
            // 
            // m_spectraLimitCheckBox
            // 
            resources.ApplyResources(this.m_spectraLimitCheckBox, "m_spectraLimitCheckBox");
            this.m_spectraLimitCheckBox.Name = "m_spectraLimitCheckBox";
            this.m_spectraLimitCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_spectraLimitRadioBtn
            // 
            resources.ApplyResources(this.m_spectraLimitRadioBtn, "m_spectraLimitRadioBtn");
            this.m_spectraLimitRadioBtn.Name = "m_spectraLimitRadioBtn";
            this.m_spectraLimitRadioBtn.TabStop = true;
            this.m_spectraLimitRadioBtn.UseVisualStyleBackColor = true;
            // 
            // PrintOptionsControl
            // 
            this.Controls.Add(this.m_contentsGroupBox);
            this.Controls.Add(this.m_destinationGroupBox);
            resources.ApplyResources(this, "$this");
            this.Name = "PrintOptionsControl";
            this.Controls.SetChildIndex(this.m_destinationGroupBox, 0);
            this.Controls.SetChildIndex(this.m_contentsGroupBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_destinationGroupBox.ResumeLayout(false);
            this.m_destinationGroupBox.PerformLayout();
            this.m_SpectralPeaksLimitPanel.ResumeLayout(false);
            this.m_SpectralPeaksLimitPanel.PerformLayout();
            this.m_contentsGroupBox.ResumeLayout(false);
            this.m_contentsGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
