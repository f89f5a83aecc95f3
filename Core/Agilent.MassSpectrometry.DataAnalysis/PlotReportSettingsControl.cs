/*
 * Edits the plot report settings held in a PSetPlotReportSettings pair: an original set to compare
 * against and a current set the user changes. A host hands both sets in through ParameterSets; the
 * setter labels the controls for the report content type, fills them from the current set, marks
 * changed values against the original and validates. Each user click writes one value into the
 * current set and then repeats the change-icon and validation passes, which keeps the icons and
 * the error text in step with the data. Default and Reset restore values and repeat the same
 * populate, icon and validate sequence. Handlers are detached while controls are filled, and the
 * printer list is rebuilt from the installed printers each time it drops down.
 */
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Allows user to modify plot report settings used in BDA Reports
    /// </summary>
    public partial class PlotReportSettingsControl : BaseUIParamControl, IParamControl
    {
        #region Variables

        /// <summary>
        /// OriginalParamSet for PlotReportSettingsControl
        /// </summary>
        private PSetPlotReportSettings m_OriginalParamSet;
        /// <summary>
        /// CurrentParamSet for PlotReportSettingsControl
        /// </summary>
        private PSetPlotReportSettings m_CurrentParamSet;
        /// <summary>
        /// Trace output in this class is written only when this switch is at Info level or above;
        /// the switch's level can be set under its name in the application configuration.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("PlotReportSettingsControl", "PlotReportSettingsControl debugging");
        /// <summary>
        /// Only the ParameterSets setter touches this flag, clearing it after a set has been
        /// loaded.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// Starts true; the ShowErrorProviderIcons property only stores and returns it.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// control for generating PartialDataChangeEvent
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeHandler;
        /// <summary>
        /// list of keys 
        /// </summary>
        private List<String> m_ListOfKeys = new List<string>();
        /// <summary>
        /// list of controls
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves both parameter sets null; until a host assigns ParameterSets, the click handlers
        /// skip their work and most private helpers cannot run because they read the current set.
        /// </summary>
        public PlotReportSettingsControl()
        {
            // Must run first so the designer-created controls exist before tags, lists and
            // handlers are attached to them.
            InitializeComponent();
            // associate control tags with parameter set keys
            AssociateControlsWithParameters();

            // create parameter set with default values
            m_PSets =  new PSetReferences[1];

            // add event handlers
            m_ReportDestPathCombo.DropDown += new EventHandler(m_ReportDestPathCombo_DropDown);
        }

        #endregion

        #region IParamControl Members

        /// <summary>
        /// Validates the entire parameter set
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // validate
            DoForcedValidation();
        }

        /// <summary>
        /// Determines if the current and original parameter sets are equal
        /// </summary>
        /// <returns>true if the parameter sets are equal, otherwise returns false
        /// </returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            // Writes only when the switch allows Info-level tracing; the comparison below runs
            // either way.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Delegates to AreAllParameterSetsEqual, which works with the sets stored in m_PSets.
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Reinitializes the current parameter set with the default values (safe-if needed) and refreshes the UI.
        /// </summary>
        void IParamControl.Default()
        {
            // Nothing is refreshed if SetParameterSetsToDefault returns false, so the UI keeps
            // showing the previous values.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // set parameters to default value
            if (SetParameterSetsToDefault())
            {
                // populate the UI
                PopulateUIControl(m_CurrentParamSet);

                // change detection - icon
                CheckForChangesAndSetIcon();

                // validate the result - do not reset error icons
                ResetErrorState();
                // ResetErrorState runs first so that error marks left from the previous values
                // cannot survive when the defaults turn out to be valid.
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Gets the current error message
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // Holds whatever text ValidateCurrentParameterSet last wrote through its ref
            // arguments.
            get { return m_ErrorInfo; }
        }


        /// <summary>
        /// Verifies if the current parameter set is valid
        /// </summary>
        /// <returns>returns true if the parameter set is valid, otherwise returns false
        /// </returns> 
        bool IParamControl.IsCurrentSetValid()
        {
            // Only reports validity; it does not update any icons.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();  
        }

        /// <summary>
        /// Resets to the original parameter set (after reading store)
        /// </summary>
        void IParamControl.Reset()
        {
            // Same sequence as Default, but the values come from ResetUIControl restoring the
            // original set; a false result leaves the UI unchanged.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // set parameters to original values
            if (ResetUIControl())
            {
                // populate UI
                PopulateUIControl(m_CurrentParamSet);

                // change detection - icon
                CheckForChangesAndSetIcon();

                // validate the result - do not reset error icons
                ResetErrorState();
                // Error state is cleared before revalidation so that only problems in the restored
                // values stay marked.
                ValidateCurrentParameterSet();
            }
        }

        #endregion

        #region IParamControl Members

        /// <summary>
        /// Gets or sets the parameter sets 
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            // Returns the single-slot array created in the constructor, whose entry the setter
            // fills.
            get 
            {
                // The same array instance is returned on every get, so a caller that changes its
                // entry changes what this control holds.
                return m_PSets;
            }
            // Loads the first matching entry and ignores the rest; a null array, or one with no
            // usable entry, leaves the control unchanged.
            set
            {
                // A null assignment is ignored rather than clearing the stored sets.
                if ( value != null)
                {
                    // Declared outside the loop and overwritten on every pass, so only the entry
                    // that reaches the break is kept.
                    PSetPlotReportSettings originalParamSet = null;
                    PSetPlotReportSettings currentParamSet = null;
                    // An entry qualifies only if both its original and its current set are
                    // PSetPlotReportSettings; for example, in [A, B] where A's current set is
                    // another type, B is loaded.
                    foreach (PSetReferences sets in value)
			        {
                        // The as-cast yields null for a set of another type, so such an entry is
                        // skipped rather than throwing.
                        originalParamSet = sets.OriginalPSet as PSetPlotReportSettings;
                        if (originalParamSet != null)
                        {
                            // Checked only after the original set has matched; an entry with a
                            // matching original but a different current type is skipped too.
                            currentParamSet = sets.CurrentPSet as PSetPlotReportSettings;
                            if (currentParamSet != null)
                            {
                                // Both fields must be assigned before the calls below, which read
                                // them to build labels, the printer list, the icons and the
                                // validation results.
                                m_OriginalParamSet = originalParamSet;
                                m_CurrentParamSet = currentParamSet;
                                // Mirrors the accepted pair into the array that the ParameterSets
                                // getter returns.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // display labels
                                DisplayLabels();

                                // populate UI
                                PopulateUIControl(m_CurrentParamSet);

                                // change detection - icon
                                CheckForChangesAndSetIcon();

                                // validate the result
                                ValidateCurrentParameterSet();
                                // Cleared last, after the population, icon and validation steps
                                // have run.
                                m_EventRaised = false;
                                // Stops at the first usable entry, so at most one pair is loaded
                                // per assignment.
                                break;
                            }
                        }
		            }
                }
            }
        }


        /// <summary>
        /// The flag is stored here only; no method in this class reads it.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            // Defaults to true through the field initializer.
            get { return m_ShowErrorProviderIcons; }
            // Setting the flag does not redraw any icons.
            set { m_ShowErrorProviderIcons = value; }
        }

        /// <summary>
        /// The PartialDataChangeEvent
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            // Custom accessors keep subscribers in a private delegate; no method in this class
            // invokes it.
            add { m_PartialDataChangeHandler += value; }
            // Removing a handler that was never added leaves the delegate unchanged.
            remove { m_PartialDataChangeHandler -= value; }
        }

        #endregion

        #region Private Functions
        /// <summary>
        /// method to associate control with parameters
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Tags carry the parameter key that each control edits, presumably for the
            // UIControlUtilities helpers, which receive the controls themselves.
            m_ReportDestPathCombo.Tag = PSetPlotReportSettings.KeyDestinationPath;
            // The print-preview check box edits the destination key: checked stands for
            // PreviewWithPrintDialogBox and unchecked for Printer.
            m_PrintPreviewChkBox.Tag = PSetPlotReportSettings.KeyReportDestination;
            // All three radio buttons share one key because together they pick a single
            // ResultsToInclude value.
            m_RadioButtonHighlightedResults.Tag = PSetPlotReportSettings.KeyResultsToInclude;
            m_radioBtnOnlyVisible.Tag = PSetPlotReportSettings.KeyResultsToInclude;
            m_RadioButtonAllResults.Tag = PSetPlotReportSettings.KeyResultsToInclude;
            m_chkBoxOneChrom.Tag = PSetPlotReportSettings.KeyShowPlotsPerPage;

            // Four keys, one per parameter, while the control list below has six entries, one per
            // control; both lists go to SetErrorAndWarningProviderForControls together.
            m_ListOfKeys.Add(PSetPlotReportSettings.KeyDestinationPath);
            m_ListOfKeys.Add(PSetPlotReportSettings.KeyReportDestination);
            m_ListOfKeys.Add(PSetPlotReportSettings.KeyResultsToInclude);
            m_ListOfKeys.Add(PSetPlotReportSettings.KeyShowPlotsPerPage);

            // Filled in the same order as the tags above, with the destination path first and the
            // three ResultsToInclude radio buttons together.
            m_ListOfControls.Add(m_ReportDestPathCombo);
            m_ListOfControls.Add(m_PrintPreviewChkBox);
            m_ListOfControls.Add(m_RadioButtonHighlightedResults);
            m_ListOfControls.Add(m_radioBtnOnlyVisible);
            m_ListOfControls.Add(m_RadioButtonAllResults);
            m_ListOfControls.Add(m_chkBoxOneChrom);
        }

        /// <summary>
        /// Displays labels
        /// </summary>
        private void DisplayLabels()
        {
            // One builder is reused for every label and emptied with Remove between formats, so no
            // text carries over into the next label.
            StringBuilder stringBuilder = new StringBuilder();
            // Shows the parameter's display name at first; PopulateUIControl runs after this and
            // rebuilds the items, so the selected printer then decides the visible text.
            m_ReportDestPathCombo.Text = m_CurrentParamSet[PSetPlotReportSettings.KeyDestinationPath].DisplayName;
            // The check box caption comes from the PreviewWithPrintDialogBox enum value rather
            // than from a resource string.
            m_PrintPreviewChkBox.Text = BaseUtilities.GetEnumString(ReportDestination.PreviewWithPrintDialogBox, true);

            // The content type only picks the plural and singular nouns put into the shared format
            // strings; chromatogram reports get the chromatogram nouns.
            if (m_CurrentParamSet.SelectedContents == ReportContents.AllChromatograms)
            {
                // Each format resource receives the plural noun as its only argument, for example
                // the highlighted-results format with the chromatograms noun.
                stringBuilder.AppendFormat(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_OnlyHighlighted, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Chromatograms);
                m_RadioButtonHighlightedResults.Text = stringBuilder.ToString();
                stringBuilder.Remove(0, stringBuilder.Length);
                stringBuilder.AppendFormat(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_OnlyVisible, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Chromatograms);
                m_radioBtnOnlyVisible.Text = stringBuilder.ToString();
                stringBuilder.Remove(0, stringBuilder.Length);
                stringBuilder.AppendFormat(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_All, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Chromatograms);
                m_RadioButtonAllResults.Text = stringBuilder.ToString();
                stringBuilder.Remove(0, stringBuilder.Length);

                // The one-per-page option takes the singular noun instead of the plural.
                stringBuilder.AppendFormat(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_OnePerPage, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Chromatogram);
                m_chkBoxOneChrom.Text = stringBuilder.ToString();
            }
            else if (m_CurrentParamSet.SelectedContents == ReportContents.AllSpectra ||
                m_CurrentParamSet.SelectedContents == ReportContents.BKGCorrectedSpectrum ||
                m_CurrentParamSet.SelectedContents == ReportContents.BaselineCorrectedSpectrum)
            {
                stringBuilder.AppendFormat(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_OnlyHighlighted, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Spectra);
                m_RadioButtonHighlightedResults.Text = stringBuilder.ToString();
                stringBuilder.Remove(0, stringBuilder.Length);
                stringBuilder.AppendFormat(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_OnlyVisible, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Spectra);
                m_radioBtnOnlyVisible.Text = stringBuilder.ToString();
                stringBuilder.Remove(0, stringBuilder.Length);
                stringBuilder.AppendFormat(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_All, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Spectra);
                m_RadioButtonAllResults.Text = stringBuilder.ToString();
                stringBuilder.Remove(0, stringBuilder.Length);

                stringBuilder.AppendFormat(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_OnePerPage, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.str_Spectrum);
                m_chkBoxOneChrom.Text = stringBuilder.ToString();
            }
            else if ( ReportContents.PlotXMLData == m_CurrentParamSet.SelectedContents )
            {
                this.m_contentsGroupBox.Enabled = false;
                this.groupBox1.Enabled = false;
            }
            // The group captions and the printer label are set for every content type, including
            // ones that match none of the branches above.
            label1.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_PrnName;
            m_contentsGroupBox.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_ReportCont;
            groupBox1.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_ReportOpt;
            m_destinationGroupBox.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PlotReportSettingsControl_Reportdest;
        }

        /// <summary>
        /// Rebuilds the list as the default-printer entry plus, when it differs, the stored
        /// destination; for example, a stored path of PrinterA gives [default, PrinterA] with index
        /// 1 selected.
        /// </summary>
        private void InitPrinterCombo()
        {
            // Clearing first keeps repeated calls from piling up duplicate entries.
            m_ReportDestPathCombo.Items.Clear();
            m_ReportDestPathCombo.Items.Add(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.DefaultPrinter);

            // Compares the stored path with the localized default-printer text, so a stored
            // default never appears twice.
            if (m_CurrentParamSet.DestinationPath != Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.DefaultPrinter)
            {
                m_ReportDestPathCombo.Items.Add(m_CurrentParamSet.DestinationPath);
                // When the selection handler is attached, it writes the same name back to the set,
                // so no change is recorded.
                m_ReportDestPathCombo.SelectedIndex = 1; // set the currently stored printer as the initial selection
            }
            else
            {
                m_ReportDestPathCombo.SelectedIndex = 0; // set the currently stored printer as the initial selection
            }
        }

        #region Event Handling

        /// <summary>
        /// Uses += so each call adds another subscription; PopulateUIControl always detaches first,
        /// which keeps each handler attached only once.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_ReportDestPathCombo.SelectedIndexChanged += new EventHandler(m_ReportDestPathCombo_SelectedIndexChanged);
            m_PrintPreviewChkBox.Click += new EventHandler(m_PrintPreviewChkBox_Click);
            m_RadioButtonHighlightedResults.Click += new EventHandler(RadioButton_Click);
            m_radioBtnOnlyVisible.Click += new EventHandler(RadioButton_Click);
            m_RadioButtonAllResults.Click += new EventHandler(RadioButton_Click);
            m_chkBoxOneChrom.Click += new EventHandler(m_chkBoxOneChrom_Click);

            // Clicks on the empty area of a group box are passed on to this control's own
            // MouseDown handling.
            m_contentsGroupBox.MouseDown += OnMouseDownOnGroupBox;
            m_destinationGroupBox.MouseDown += OnMouseDownOnGroupBox;
            groupBox1.MouseDown += OnMouseDownOnGroupBox;

            // The timer tick is attached and detached together with the other handlers.
            m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);
        }

        /// <summary>
        /// Removal by method group matches on target and method, so each handler added above is
        /// taken off again.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_ReportDestPathCombo.SelectedIndexChanged -= m_ReportDestPathCombo_SelectedIndexChanged;
            m_PrintPreviewChkBox.Click -= m_PrintPreviewChkBox_Click;
            m_RadioButtonHighlightedResults.Click -= RadioButton_Click;
            m_radioBtnOnlyVisible.Click -= RadioButton_Click;
            m_RadioButtonAllResults.Click -= RadioButton_Click;
            m_chkBoxOneChrom.Click -= m_chkBoxOneChrom_Click;

            m_contentsGroupBox.MouseDown -= OnMouseDownOnGroupBox;
            m_destinationGroupBox.MouseDown -= OnMouseDownOnGroupBox;
            groupBox1.MouseDown -= OnMouseDownOnGroupBox;

            // A newly created delegate still matches the subscribed one because delegate equality
            // compares target and method.
            m_Timer.Tick -= new System.EventHandler(this.m_Timer_Tick);
        }

        #endregion
        /// <summary>
        /// Populates the UI Control
        /// </summary>
        /// <param name="paramSet">parameter set</param>
        private void PopulateUIControl(PSetPlotReportSettings paramSet)
        {
            // disable event Handlers
            DisableEventHandlers();

            // Rebuilt even when paramSet is null, because the printer list is built from
            // m_CurrentParamSet rather than from the argument.
            InitPrinterCombo();

            // A null set leaves the check boxes and radio buttons as they were.
            if (paramSet != null)
            {
                // A ResultsToInclude value other than these three leaves every radio button
                // untouched.
                if (paramSet.ResultsToInclude == ContentToInclude.AllResults)
                {
                    // Checking one radio button unchecks its siblings because all three share the
                    // same group box.
                    m_RadioButtonAllResults.Checked = true;
                }
                else if (paramSet.ResultsToInclude == ContentToInclude.Highlighted)
                {
                    m_RadioButtonHighlightedResults.Checked = true;
                }
                else if (paramSet.ResultsToInclude == ContentToInclude.VisibleOnly)
                {
                    m_radioBtnOnlyVisible.Checked = true;
                }

                // Any destination other than preview-with-dialog shows as unchecked.
                if (paramSet.SelectedDestination == ReportDestination.PreviewWithPrintDialogBox)
                {
                    m_PrintPreviewChkBox.Checked = true;
                }
                else
                {
                    m_PrintPreviewChkBox.Checked = false;
                }

                // Setting Checked here does not call the Click handlers, so filling the controls
                // never writes back into the parameter set.
                if (paramSet.ShowOnePlotPerPage == true)
                {
                    m_chkBoxOneChrom.Checked = true;
                }
                else
                {
                    m_chkBoxOneChrom.Checked = false;
                }

            }
            // enable event handlers
            EnableEventHandlers();
        }

        /// <summary>
        /// Clears icons
        /// </summary>
        /// <param name="control">control for which icons should be set</param> 
        private void ClearIcons(Control control)
        {
            // Clears the error, change and warning marks and the tooltip for one control in a
            // single call.
            UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// check for changes made and set the icon accordingly
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Reused for every control below; each branch overwrites it before it is used.
            string displayedOriginalValue = String.Empty;
            // Check boxes show their original state as the localized Checked or Unchecked text in
            // the change tooltip.
            if ((m_OriginalParamSet.ShowOnePlotPerPage))
            {
                displayedOriginalValue = BaseUtilities.GetResourceString("Checked", true);
            }
            else
            {
                displayedOriginalValue = BaseUtilities.GetResourceString("Unchecked", true);
            }

            // The helper compares the two sets for the parameter tied to this control and sets or
            // clears its change icon.
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_chkBoxOneChrom,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, displayedOriginalValue, m_ToolTip);

            if (m_OriginalParamSet.SelectedDestination == ReportDestination.PreviewWithPrintDialogBox)
            {
                displayedOriginalValue = BaseUtilities.GetResourceString("Checked", true);
            }
            else
            {
                displayedOriginalValue = BaseUtilities.GetResourceString("Unchecked", true);
            }
            // Same check for the preview box, whose original text comes from whether the original
            // destination was preview-with-dialog.
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_PrintPreviewChkBox,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, displayedOriginalValue, m_ToolTip);

            // The three radio buttons are compared as one value, because a single button cannot
            // show a change on its own.
            if (m_OriginalParamSet.ResultsToInclude != m_CurrentParamSet.ResultsToInclude)
            {
                if (m_OriginalParamSet.ResultsToInclude == ContentToInclude.Highlighted)
                {
                    // Uses the button's displayed text, so DisplayLabels has to run first for the
                    // tooltip to show the right wording.
                    displayedOriginalValue = m_RadioButtonHighlightedResults.Text;
                }
                else if (m_OriginalParamSet.ResultsToInclude == ContentToInclude.AllResults)
                {
                    displayedOriginalValue = m_RadioButtonAllResults.Text;
                }
                else if (m_OriginalParamSet.ResultsToInclude == ContentToInclude.VisibleOnly)
                {
                    displayedOriginalValue = m_radioBtnOnlyVisible.Text;
                }

                // All three are cleared first so that a mark left on a button that is no longer
                // checked does not stay.
                ClearIcons(m_radioBtnOnlyVisible);
                ClearIcons(m_RadioButtonHighlightedResults);
                ClearIcons(m_RadioButtonAllResults);

                RadioButton[] radioBtns = new RadioButton[] { m_radioBtnOnlyVisible, m_RadioButtonHighlightedResults, m_RadioButtonAllResults };
                // Only the checked button should get the change icon, with the original choice's
                // text in its tooltip; for example, switching from All to Highlighted marks
                // Highlighted and shows the All label.
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioBtns, this.m_ErrorProvider, this.m_ChangeProvider, 
                    this.m_WarningProvider, displayedOriginalValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_radioBtnOnlyVisible);
                ClearIcons(m_RadioButtonHighlightedResults);
                ClearIcons(m_RadioButtonAllResults);
            }

            // A plain string comparison, so a difference only in case still counts as a change.
            if (m_OriginalParamSet.DestinationPath != m_CurrentParamSet.DestinationPath)
            {
                // The tooltip shows the original printer name as it was stored.
                displayedOriginalValue = m_OriginalParamSet.DestinationPath;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ReportDestPathCombo,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, displayedOriginalValue, m_ToolTip);
            }
            else
            {
                // Equal paths clear any change mark left by an earlier edit.
                ClearIcons(m_ReportDestPathCombo);
            }

        }

        /// <summary>
        /// function for resetting error state
        /// </summary>
        private void ResetErrorState()
        {
            // array containing all controls
            Control[] controlArray = new Control[] {
                m_ReportDestPathCombo,  m_PrintPreviewChkBox, m_RadioButtonHighlightedResults, 
                m_RadioButtonAllResults, m_radioBtnOnlyVisible, m_chkBoxOneChrom
            };
            // Resets only the error provider state of these six controls.
            UIControlUtilities.ResetErrorState(controlArray, this.m_ErrorProvider);
        }

        /// <summary>
        /// Validates the current parameter set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // When the whole set is valid, one helper call updates the error and warning providers
            // for every key and control, and the checks for each control are skipped.
            if (m_CurrentParamSet.Validate())
            {
                // Receives both the four keys and the six controls, so the three radio buttons are
                // handled through their shared key.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, 
                    this.m_ErrorProvider, this.m_WarningProvider);
                return;
            }

            // On failure each control is checked in turn; m_ErrorInfo is passed by ref so every
            // call can update the text that ErrorMessage returns.
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, this.m_ReportDestPathCombo, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, this.m_PrintPreviewChkBox, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, this.m_RadioButtonHighlightedResults, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, this.m_radioBtnOnlyVisible, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, this.m_RadioButtonAllResults, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
            
            // The one-per-page check box is the last control checked.
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, this.m_chkBoxOneChrom, this.m_ErrorProvider,
                this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
        }

        #endregion

        #region Event handling

        /// <summary>
        /// occurs when ComboBox dropdown button is clicked; used to update the combo with newly installed printers
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void m_ReportDestPathCombo_DropDown(object sender, EventArgs e)
        {
            // Starts from the stored destination so the user's current choice stays listed even
            // before the installed printers are known.
            InitPrinterCombo();

            // InstalledPrinters asks the operating system print services and can throw, for
            // example when printing services are not available.
            PrinterSettings.StringCollection installedPrinters; 
            // The exception is caught here rather than passed on, so opening the list never fails.
            try
            {
                installedPrinters = PrinterSettings.InstalledPrinters;
            }
            catch(Exception ex)
            {
                // On failure the list drops back to the default entry alone; selecting it with the
                // selection handler attached stores the default-printer text as the destination.
                m_ReportDestPathCombo.Items.Clear();
                m_ReportDestPathCombo.Items.Add(Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.DefaultPrinter);
                m_ReportDestPathCombo.SelectedIndex = 0;

                // The error is only traced and the user is not told.
                Trace.WriteLine("Ignoring exception while getting installed printers " + ex.Message);
                return;
            }

            // Records whether the stored destination is still installed, so a printer that has
            // gone away can be dropped from the list.
            bool isFound = false;
            foreach( string name in installedPrinters )
            {
                // Skips names already listed, such as the stored destination added by
                // InitPrinterCombo.
                if (!m_ReportDestPathCombo.Items.Contains(name))
                {
                    m_ReportDestPathCombo.Items.Add(name);
                }

                // An exact, case-sensitive match against the stored path.
                if (m_CurrentParamSet.DestinationPath == name)
                {
                    isFound = true;
                }
            }

            // remove temporarily added printer
            if( !isFound && m_CurrentParamSet.DestinationPath != Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.DefaultPrinter )
            {
                // Removing the selected entry and selecting index 0 fires the selection handler,
                // so the set's path becomes the default-printer text and shows as a change.
                m_ReportDestPathCombo.Items.Remove(m_CurrentParamSet.DestinationPath);
                m_ReportDestPathCombo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// occurs when 1 Chrom/page check box is clicked
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        void m_chkBoxOneChrom_Click(object sender, EventArgs e)
        {
            // Click runs after the check box has toggled, so Checked already holds the new state.
            if (m_CurrentParamSet != null)
            {
                // The new value goes into the current set at once; the original set is left alone
                // for change detection.
                m_CurrentParamSet.ShowOnePlotPerPage = m_chkBoxOneChrom.Checked;

                // change detection - icon
                CheckForChangesAndSetIcon();

                // validate the result
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Occurs when timer gets ticked.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void m_Timer_Tick(object sender, System.EventArgs e)
        {
            // stop the timer
            m_Timer.Stop();
            // Stops the timer; nothing in this class starts it again.
            m_Timer.Enabled = false;
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // The event arguments are passed on unchanged, so their coordinates are relative to
            // the group box rather than to this control.
            OnMouseDown(e);
        }

        /// <summary>
        /// Uses Click rather than CheckedChanged, so only user clicks update the set and the
        /// unchecking of sibling buttons adds no extra calls.
        /// </summary>
        private void RadioButton_Click(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                // The as-cast gives null for any other sender, which matches no branch and leaves
                // the value unchanged, though the icon and validation passes still run.
                RadioButton senderButton = sender as RadioButton;
                if (senderButton == m_RadioButtonHighlightedResults)
                {
                    m_CurrentParamSet.ResultsToInclude = ContentToInclude.Highlighted;
                }
                else if (senderButton == m_RadioButtonAllResults)
                {
                    m_CurrentParamSet.ResultsToInclude = ContentToInclude.AllResults;
                }
                else if (senderButton == m_radioBtnOnlyVisible)
                {
                    m_CurrentParamSet.ResultsToInclude = ContentToInclude.VisibleOnly;
                }

                // change detection - icon
                CheckForChangesAndSetIcon();

                // validate the result
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Click comes after the toggle, so Checked already holds the new state and maps straight
        /// to a destination.
        /// </summary>
        void m_PrintPreviewChkBox_Click(object sender, EventArgs e)
        {
            if ( m_CurrentParamSet != null )
            {
                if (m_PrintPreviewChkBox.Checked)
                {
                    m_CurrentParamSet.SelectedDestination = ReportDestination.PreviewWithPrintDialogBox;
                }
                else
                {
                    // Unchecking stores Printer, so whatever destination the set held before is
                    // replaced.
                    m_CurrentParamSet.SelectedDestination = ReportDestination.Printer;
                }

                // change detection - icon
                CheckForChangesAndSetIcon();

                // validate the result
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Runs for both user and code changes to the selection, including those made while the
        /// list is rebuilt on drop-down.
        /// </summary>
        void m_ReportDestPathCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                // Stores the combo's text, which in drop-down-list style is the selected item's
                // text, so the default entry is stored as its localized string.
                m_CurrentParamSet.DestinationPath = m_ReportDestPathCombo.Text;
                // change detection - icon
                CheckForChangesAndSetIcon();

                // validate the result
                ValidateCurrentParameterSet();
            }
        }
        #endregion
    }
}
