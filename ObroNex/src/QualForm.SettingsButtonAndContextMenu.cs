/*
 * Handles two kinds of UI events for the main qualitative analysis form: a button press in the
 * settings editor and a request for a context menu from one of the display panels. For the Apply
 * button, the handler first gathers the current parameter sets. It then fills a script-parameter
 * object from the current chromatogram or spectrum selections, based on the operation chosen in
 * the run list, may ask the user which analysis files to use, and queues a CmdApply command to the
 * application layer asynchronously. Other buttons save the method or load the sequence editor
 * through LoadSequenceEditorWithSpecifiedSequence. The context-menu handler finds which wrapper
 * raised the event, prepares that wrapper's menus and pops up the menu it returns at the mouse.
 * Both handlers re-post themselves with BeginInvoke when called off the thread that owns the tree
 * view panel, and catch every exception so it is shown to the user instead of reaching the event
 * source.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : Form
    {
        /// <summary>
        /// Does its real work only on the thread that owns the tree view panel. Within Apply, the
        /// run-list operation decides three things: which retention-time or m/z selections go into
        /// the script arguments, whether a file-selection dialog may be shown (doPrefixSearch), and
        /// which files that dialog lists and highlights. The local result, which starts as Yes, is
        /// the gate that decides whether the command is queued.
        /// </summary>
        private void UIComponent_SettingsButtonPressed(object sender, UISettingsButtonPressEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // When called from another thread, the else branch re-posts the same sender and
                // event arguments with BeginInvoke and returns at once; the re-posted call then
                // takes this branch.
                if (!m_treeviewWrapper.Panel.InvokeRequired)
                {
                    // Values that vary depending on the button pressed
                    int numClients = e.SettingsEditorItem.PSets.Length;
                    // Holds one entry per client, in the same order as e.SettingsEditorItem.PSets,
                    // each being that client's current parameter set; this array is what CmdApply
                    // receives. With zero clients the array is empty, and both Apply and Save skip
                    // their work.
                    IParameterSet[] psets = new IParameterSet[numClients];
                    int index = 0;
                    foreach (PSetReferences client in e.SettingsEditorItem.PSets)
                        psets[index++] = client.CurrentPSet;

                    switch (e.Button)
                    {
                        case ParamControlButtons.Apply:
                            // Apply needs at least one parameter set; with none, no dialog is
                            // shown and no command is queued.
                            if (numClients > 0)
                            {

                                // These defaults cover operations that need no file selection:
                                // doPrefixSearch false skips the dialog, and result Yes lets the
                                // command be queued straight after the switch. Each case below
                                // overrides only what it needs.
                                bool doPrefixSearch = false;
                                IDataItem[] allAnalyses = m_PLState.AnalysisFileNodes;
                                IDataItem[] applicableAnalyses = new DataItem[0];
                                IDataItem[] highlightedAnalyses = new DataItem[0];
                                // SelectedRetentionTimes starts null and stays so unless a case
                                // below copies the selected ranges from the chromatogram display.
                                QualScriptParameters args = new QualScriptParameters() { SelectedRetentionTimes = null };
                                SelectAnalysisTarget selectTarget = SelectAnalysisTarget.AnalysisFile;
                                QualHelpIds helpId = QualHelpIds.SelectAnalysisFileForSelectedSettings;
                                DialogResult result = DialogResult.Yes;
                                // Any operation not listed here keeps the defaults and is applied
                                // with no selections and no file prompt.
                                switch (runListBox.SelectedItem_Operation)
                                {
                                    case AppOperations.ExtractChrom:
                                    case AppOperations.ExtractSpectrum:
                                    case AppOperations.MultiExtractSpectrum:
                                        // For the extraction operations, the selected chromatogram
                                        // ranges are passed only when
                                        // m_PLState.UseRangeForConditionalPopup accepts them;
                                        // otherwise the command runs without retention times.
                                        if (m_chromResultsWrapper.Exists)
                                        {
                                            RangeCollection rc = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                                            if (m_PLState.UseRangeForConditionalPopup(rc))
                                                args.SelectedRetentionTimes = rc;
                                        }
                                        break;

                                    case AppOperations.Integrate:
                                    case AppOperations.ListPeaks:
                                    case AppOperations.SubtractBackground:
                                        // Unlike the extraction cases, these operations take the
                                        // selected ranges without the UseRangeForConditionalPopup
                                        // check whenever chromatogram results exist.
                                        if (m_chromResultsWrapper.Exists)
                                            args.SelectedRetentionTimes = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                                        break;

                                    case AppOperations.Cel:
                                        doPrefixSearch = true;
                                        // Only the analyses that CmdCompoundWorkFlow reports as
                                        // applicable to Cel are offered in the selection dialog.
                                        applicableAnalyses = CmdCompoundWorkFlow.GetApplicableAnalyses(m_AppManager, AppOperations.Cel, null);
                                        // Sized for the case where every applicable analysis is
                                        // exhibited. Exhibited analyses are packed from the front,
                                        // so with 5 applicable and 2 exhibited, entries 0 and 1
                                        // hold them and entries 2 to 4 stay null.
                                        highlightedAnalyses = new DataItem[applicableAnalyses.Length];
                                        int index1 = 0;
                                        foreach (IDataItem analysis in applicableAnalyses)
                                            if (analysis.DisplayPreferences.Exhibit)
                                                highlightedAnalyses[index1++] = analysis;
                                        break;

                                    case AppOperations.ListMasses:
                                        doPrefixSearch = true;
                                        // Same pattern as Cel, but the applicable list comes from
                                        // CmdMassListResults.
                                        applicableAnalyses = CmdMassListResults.GetApplicableAnalyses(m_AppManager, null);
                                        highlightedAnalyses = new DataItem[applicableAnalyses.Length];
                                        int index2 = 0;
                                        foreach (IDataItem analysis in applicableAnalyses)
                                            if (analysis.DisplayPreferences.Exhibit)
                                                highlightedAnalyses[index2++] = analysis;
                                        break;

                                    case AppOperations.FindCompounds:
                                    case AppOperations.FormulaCalculator:
                                    case AppOperations.FindByMolecularFeature:
                                    case AppOperations.FindByFormula:
                                    case AppOperations.FindByAutoMsMs:
                                    case AppOperations.FindByTargetedMsMs:
                                    case AppOperations.FindByIntegration:
                                    case AppOperations.FindByIonFormula:
                                        // The exact find operation selected is passed on, so
                                        // applicability is judged for that operation.
                                        AppOperations whichType = runListBox.SelectedItem_Operation;
                                        doPrefixSearch = true;
                                        applicableAnalyses = CmdFindCompounds.GetApplicableAnalyses(m_AppManager, whichType, null);
                                        highlightedAnalyses = new DataItem[applicableAnalyses.Length];
                                        int index3 = 0;
                                        foreach (IDataItem analysis in applicableAnalyses)
                                            if (analysis.DisplayPreferences.Exhibit)
                                                highlightedAnalyses[index3++] = analysis;
                                        // Besides the file choice, the find operations also take
                                        // the chromatogram ranges, filtered by the same
                                        // UseRangeForConditionalPopup rule used for extraction.
                                        if (m_chromResultsWrapper.Exists)
                                        {
                                            RangeCollection rc = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                                            if (m_PLState.UseRangeForConditionalPopup(rc))
                                                args.SelectedRetentionTimes = rc;
                                        }
                                        break;

                                    case AppOperations.Quantify:
                                        doPrefixSearch = true;
                                        // Quantify lists every loaded analysis file and highlights
                                        // those turned on for exhibit; the target and help id set
                                        // the dialog up for choosing a calibration file.
                                        selectTarget = SelectAnalysisTarget.CalibrationFile;
                                        helpId = QualHelpIds.SelectCalFileForQuantify;
                                        applicableAnalyses = m_PLState.AnalysisFileNodes;
                                        highlightedAnalyses = m_PLState.AnalysisFileExhibitOnNodes;
                                        break;

                                    case AppOperations.CheckCalibration:
                                    case AppOperations.CheckMassCalibration:
                                        doPrefixSearch = true;
                                        // Uses the same file lists as Quantify, but with a
                                        // check-calibration target; when chromatogram results
                                        // exist, the selected ranges are added without filtering.
                                        selectTarget = SelectAnalysisTarget.CheckCalibrationFile;
                                        helpId = QualHelpIds.SelectAnalysisFileForCheckCalibration;
                                        applicableAnalyses = m_PLState.AnalysisFileNodes;
                                        highlightedAnalyses = m_PLState.AnalysisFileExhibitOnNodes;
                                        if (m_chromResultsWrapper.Exists)
                                            args.SelectedRetentionTimes = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                                        break;

                                    case AppOperations.ExtractMSMS:
                                        // m/z values come from the spectrum plot when it exists,
                                        // otherwise from the first MS peak table; with neither,
                                        // SelectedMassToCharge is left untouched.
                                        if (m_msResultsWrapper.Exists)
                                        {
                                            args.SelectedMassToCharge = GetMzValuesFromMaximaInRanges(null,null);
                                        }
                                        else if (m_msPeaksOneTableWrapper.Exists)
                                        {
                                            args.SelectedMassToCharge = GetMzValuesFromMaximaInPeaklist(null);
                                        }
                                        break;

                                    case AppOperations.IonCorrelation:
                                        {
                                            bool allIonVsTIC = false; //value not needed at this time
                                            // The single script argument starts as "1" and changes
                                            // only when spectrum results exist. In that case it
                                            // becomes "1" if GetAllMzValuesFromMaximaInRanges
                                            // reports allIonVsTIC and "0" otherwise; the
                                            // peak-table path keeps "1".
                                            args.ScriptInputArgs = new string[1];
                                            args.ScriptInputArgs[0] = "1";
                                            if (m_msResultsWrapper.Exists)
                                            {
                                                args.SelectedMassToCharge = GetAllMzValuesFromMaximaInRanges(null,null,out allIonVsTIC);
                                                if (allIonVsTIC == true) { args.ScriptInputArgs[0] = "1"; }
                                                else { args.ScriptInputArgs[0] = "0"; }
                                            }
                                            else if (m_msPeaksOneTableWrapper.Exists)
                                            {
                                                args.SelectedMassToCharge = GetMzValuesFromMaximaInPeaklist(null);
                                            }
                                        }
                                        break;

                                    case AppOperations.IntegrateSecondary:
                                        doPrefixSearch = true;
                                        // Uses the same file lists as Quantify, with a secondary
                                        // calibration file target.
                                        selectTarget = SelectAnalysisTarget.SecondaryCalFile;
                                        helpId = QualHelpIds.SelectSecondaryAnalysisFileForSIMCheck;
                                        applicableAnalyses = m_PLState.AnalysisFileNodes;
                                        highlightedAnalyses = m_PLState.AnalysisFileExhibitOnNodes;
                                        break;



                                    case AppOperations.ReportCompoundDetails:
                                        int[] selectedCompounds = null;
                                        IDataItem selectedCompoundCT = null;

                                        // Report operations leave doPrefixSearch false, so their
                                        // own dialog both chooses the analyses and supplies
                                        // result; any result other than Yes or OK stops the
                                        // command. The data item from the second out argument is
                                        // not used here.
                                        result = DisplaySelectAnalysisUIHostDialogBox_SettingsEditorKey(
                                            PLState.KeyPrintQualAnalysisReportOptions,
                                            true,
                                            out selectedCompounds,
                                            out selectedCompoundCT);

                                        args.SelectedAnalysis = selectedCompounds;
                                        break;

                                    case AppOperations.BestHitSummaryReport:
                                        int[] bestHitAns = null;
                                        IDataItem bestHitCT = null;

                                        // Follows the same pattern as the compound details report,
                                        // keyed by the compound report options.
                                        result = this.DisplaySelectAnalysisUIHostDialogBox_SettingsEditorKey(
                                            PLState.KeyPrintQualCompoundReportOptions,
                                            true,
                                            out bestHitAns,
                                            out bestHitCT);

                                        args.SelectedAnalysis = bestHitAns;
                                        break;
                                    case AppOperations.LibraryReport:
                                        int[] libSearchAns = null;
                                        IDataItem libSearchCT = null;

                                        // Follows the same pattern, keyed by the acquisition
                                        // report options.
                                        result = this.DisplaySelectAnalysisUIHostDialogBox_SettingsEditorKey(
                                            PLState.KeyPrintQualAcquisitionReportOptions,
                                            true,
                                            out libSearchAns,
                                            out libSearchCT);

                                        args.SelectedAnalysis = libSearchAns;
                                        break;

                                    case AppOperations.MethodReport:
                                        int[] methodsToPrint = null;
                                        // Only the dialog result is taken from this call; no
                                        // analysis IDs are collected for the method report.
                                        result = DisplayUIHostDialogBox_SettingsEditorKey(PLState.KeyPrintQualMethodReportOptions);
                                        args.SelectedAnalysis = methodsToPrint;
                                        break;
                                    case AppOperations.CorrelateChromatograms:
                                    case AppOperations.CorrelateSpectra:
                                    case AppOperations.CompareChromatograms:
                                    case AppOperations.CompareSpectra:
                                    case AppOperations.SubtractChromatograms:
                                    case AppOperations.SubtractSpectra:
                                    case AppOperations.DifferenceAnalysis:
                                        // All compare, correlate, subtract and difference
                                        // operations share one dialog target and help id, offer
                                        // every loaded file, and highlight the exhibited ones.
                                        doPrefixSearch = true;
                                        selectTarget = SelectAnalysisTarget.CorrelateChromatograms;
                                        helpId = QualHelpIds.SelectAnalysisFileForCorrelateChromatograms;
                                        applicableAnalyses = m_PLState.AnalysisFileNodes;
                                        highlightedAnalyses = m_PLState.AnalysisFileExhibitOnNodes;
                                        break;
                                    case AppOperations.ManualFbFCompoundExtraction:

                                        // doesn't use selected analysis
                                        doPrefixSearch = true;
                                        // This case sends its own CmdManualFbFCpd immediately,
                                        // with the chromatogram ranges when they exist. Because
                                        // applicableAnalyses stays empty, the dialog below is
                                        // skipped; result is still Yes, so a CmdApply is also
                                        // queued afterwards.
                                        CmdFindCompounds command = null;
                                        RangeCollection selectedRegions = null;
                                        if (m_chromResultsWrapper.Exists)
                                        {
                                            selectedRegions = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                                        }
                                        command = new CmdManualFbFCpd(m_AppManager, null, selectedRegions);
                                        command.Description = "Manual FbF Compound Extraction";
                                        SendAsyncToAppLayer(command);
                                        break;
                                }

                                // Select the analaysis
                                if (doPrefixSearch && allAnalyses.Length > 1 && applicableAnalyses.Length > 0)
                                {
                                    SelectAnalysisDialog dlg = new SelectAnalysisDialog();
                                    // Files are listed in application order, with the exhibited
                                    // ones highlighted.
                                    dlg.AnalysisFiles = DataItem.SortByApplicationOrder(applicableAnalyses);
                                    dlg.HighlightFiles = highlightedAnalyses;
                                    // Target and help id come from the case above; when a case
                                    // sets neither, they keep the analysis-file defaults.
                                    dlg.TargetDialog = selectTarget;
                                    InitializeOurHelp(dlg, helpId);
                                    dlg.ShowInTaskbar = false;
                                    result = dlg.ShowDialog();
                                    // Only Yes with a non-null selection is accepted. Any other
                                    // dialog result, or a null selection, turns result into No, so
                                    // nothing is queued.
                                    if (result == DialogResult.Yes && dlg.SelectedFiles != null)
                                    {
                                        // Converts the chosen data items to their ItemID values in
                                        // dialog order; for selected files with IDs 3 and 7,
                                        // SelectedAnalysis becomes {3, 7}.
                                        int[] selectedAnalysisIds = new int[dlg.SelectedFiles.Length];
                                        for (int fileIndex = 0; fileIndex < dlg.SelectedFiles.Length; fileIndex++)
                                            selectedAnalysisIds[fileIndex] = dlg.SelectedFiles[fileIndex].ItemID;

                                        args.SelectedAnalysis = selectedAnalysisIds;
                                    }
                                    else
                                        result = DialogResult.No;
                                }

                                // Yes and OK both queue the command; any other value from a report
                                // dialog or the file dialog ends Apply here.
                                if (result == DialogResult.Yes || result == DialogResult.OK)
                                {

                                    // Queue the command
                                    CmdApply cmd = new CmdApply(
                                        m_AppManager,
                                        psets,
                                        args,
                                        runListBox.SelectedItem_Operation);

                                    // The description is the resource format string filled with
                                    // the resolved tooltip text of the "Run Settings - Settings"
                                    // tool, formatted for the current UI culture.
                                    cmd.Description = string.Format(System.Globalization.CultureInfo.CurrentUICulture,
                                                                    Resources.String_RunSpace,
                                                                    settingsEditorToolbarMgr.Tools["Run Settings - Settings"].ToolTipTextResolved);
                                    // Sent asynchronously, so this handler returns before the
                                    // command runs.
                                    SendAsyncToAppLayer(cmd);
                                }
                            }
                            break;

                        case ParamControlButtons.Save:
                            // Save, like Apply, does nothing when there are no clients.
                            if (numClients > 0)
                                DoAppropriteMethodSave(false);
                            break;

                        // These buttons do not depend on the number of clients. Digest and
                        // exclude-masses load the sequence editor passing false; the two search
                        // buttons pass true.
                        case ParamControlButtons.Digest:
                        case ParamControlButtons.ExcludeMasses:
                            LoadSequenceEditorWithSpecifiedSequence(false);
                            break;
                        case ParamControlButtons.FwdSearch:
                        case ParamControlButtons.RevSearch:
                            LoadSequenceEditorWithSpecifiedSequence(true);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Posts a new delegate to this same method. BeginInvoke does not wait, so this
                    // call returns and its finally block logs Finish before the UI-thread call
                    // starts.
                    UISettingsButtonPressEventHandler eventHandler = new UISettingsButtonPressEventHandler(UIComponent_SettingsButtonPressed);
                    this.BeginInvoke(eventHandler, new object[] { sender, e });
                }
            }
            catch (Exception theException)
            {
                // Any failure in this handler, such as one from a dialog or from building a
                // command, is traced with its message and shown to the user; the exception does
                // not propagate to the event source.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, theException.Message);
                DisplayUserMessage.Show(theException);
            }
            finally
            {
                // Runs on every path, including the hand-off to the UI thread, so each call logs
                // one Start and one Finish.
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }


        /// <summary>
        /// Shows the sequence editor, then makes its current sequence match the first ion
        /// highlighted in the method editor. showSequenceEditor is true for forward and reverse
        /// search and false for digest and exclude-masses.
        /// </summary>
        private void LoadSequenceEditorWithSpecifiedSequence(bool showSequenceEditor)
        {
            SequenceEditorMenuItem_Show(showSequenceEditor, true, true, false);

            //check for highlighted ion in Method Editor
            if (m_sequenceEditorWrapper.Exists && m_methodEditorWrapper.Exists)
            {
                // Only the first highlighted index is used; a null or empty result leaves the
                // sequence editor as it is.
                int[] highlightedIonsIndices = m_methodEditorWrapper.IUISettingsDisplay.HighlightedData();
                if (highlightedIonsIndices != null && highlightedIonsIndices.Length > 0)
                {
                    // Turns the index into its invariant-culture text, so 2 becomes "2"; that text
                    // is compared with the current sequence and stored as the new one.
                    string selectedSequence = highlightedIonsIndices[0].ToString(System.Globalization.CultureInfo.InvariantCulture);
                    if (m_sequenceEditorWrapper.IUISequenceDisplay.CurrentSequence != selectedSequence)
                    {
                        // The digest list is cleared before the new sequence is set, and only when
                        // the sequence actually changes, so pressing the button again with the
                        // same highlight keeps the list.
                        UpdateDigestListSequence(string.Empty);
                        m_sequenceEditorWrapper.IUISequenceDisplay.CurrentSequence = selectedSequence;
                    }
                }
            }
        }


        /// <summary>
        /// Picks the menu for whichever display raised the event and pops it up at the mouse. The
        /// wrappers are tried in a fixed order, and the first whose MatchSenderObject accepts the
        /// sender wins. For that wrapper, LoadWrapperToolbarsAndMenus runs first, then the matching
        /// Opened method builds and returns the menu.
        /// </summary>
        private void UIComponent_ShowContextMenu(object sender, UIDisplayContextMenuEventArgs e)
        {
            // Stays null when no wrapper matches or the chosen builder returns null; in both cases
            // nothing is shown.
            Infragistics.Win.UltraWinToolbars.PopupMenuTool menu = null;
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                // Follows the same thread rule as the settings-button handler: when called off the
                // UI thread, the call is re-posted with BeginInvoke.
                if (!m_treeviewWrapper.Panel.InvokeRequired)
                {
                    if (m_chromResultsWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_chromResultsWrapper);
                        // The as cast yields null when the event arguments are not plot arguments,
                        // and that null is what the builder receives; the table cases below behave
                        // the same way.
                        menu = ChromPlotMenu_Opened(e as UIDisplayPlotContextMenuEventArgs);
                    }
                    else if (m_msResultsWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_msResultsWrapper);
                        menu = SpectraPlotMenu_Opened(e as UIDisplayPlotContextMenuEventArgs);
                    }
                    else if (m_msPreviewWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_msPreviewWrapper);
                        menu = ViewPlotMenu_Opened(e as UIDisplayPlotContextMenuEventArgs);
                    }
                    else if (m_uvResultsWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_uvResultsWrapper);
                        menu = UVPlotMenu_Opened(e as UIDisplayPlotContextMenuEventArgs);
                    }
                    else if (m_deconvolutionResultsWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_deconvolutionResultsWrapper);
                        menu = DeconvolutionPlotMenu_Opened(e as UIDisplayPlotContextMenuEventArgs);
                    }
                    else if (m_differenceResultsWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_differenceResultsWrapper);
                        menu = DifferencePlotMenu_Opened(e as UIDisplayPlotContextMenuEventArgs);
                    }
                    else if (m_treeviewWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_treeviewWrapper);
                        // The tree view, settings editor and structure viewer builders take the
                        // event arguments uncast.
                        menu = TreeviewMenu_Opened(e);
                    }
                    else if (m_methodEditorWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_methodEditorWrapper);
                        menu = SettingsEditorMenu_Opened(e);
                    }
                    else if (m_integrationTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_integrationTableWrapper);
                        menu = IntegrationTableMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_msPeaksOneTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_msPeaksOneTableWrapper);
                        // Both MS peak tables share one menu builder; each passes whether it has
                        // data, its header and column sizing settings, and its own Id.
                        menu = PeakTableMenu_Opened(e as UIDisplayTableContextMenuEventArgs,
                            m_PLState.HasData(m_msPeaksOneTableWrapper.IUIUpdateDisplay),
                            m_msPeaksOneTableWrapper.IUITableDisplay.AutoFitHeaders,
                            m_msPeaksOneTableWrapper.IUITableDisplay.AutoSizeColumns,
                            m_msPeaksOneTableWrapper.Id);
                    }
                    else if (m_msPeaksTwoTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_msPeaksTwoTableWrapper);
                        menu = PeakTableMenu_Opened(e as UIDisplayTableContextMenuEventArgs,
                            m_PLState.HasData(m_msPeaksTwoTableWrapper.IUIUpdateDisplay),
                            m_msPeaksTwoTableWrapper.IUITableDisplay.AutoFitHeaders,
                            m_msPeaksTwoTableWrapper.IUITableDisplay.AutoSizeColumns,
                            m_msPeaksTwoTableWrapper.Id);
                    }
                    else if (m_obsoleteTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_obsoleteTableWrapper);
                        menu = SequenceMatchTableMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_digestListWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_digestListWrapper);
                        menu = DigestTableMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_formulaCalculatorWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_formulaCalculatorWrapper);
                        menu = FormulaCalculatorMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_massCalculatorWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_massCalculatorWrapper);
                        menu = MassCalculatorMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_combinedCompoundTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_combinedCompoundTableWrapper);
                        menu = CmpdTableMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_msmsDetailsTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_msmsDetailsTableWrapper);
                        menu = MSMSDetailsMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_heatmapWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_heatmapWrapper);
                        menu = HeatmapMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_compoundIdTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_compoundIdTableWrapper);
                        menu = CompoundIdMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_sequenceEditorWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_sequenceEditorWrapper);
                        menu = SequenceEditorMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_sequenceViewerWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_sequenceViewerWrapper);
                        menu = SequenceViewerMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_msActualsTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_msActualsTableWrapper);
                        menu = MSActualsMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_structureViewerWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_structureViewerWrapper);
                        menu = StructureViewerMenu_Opened(e);
                    }
                    else if (m_spectrumIdTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_spectrumIdTableWrapper);
                        menu = SpectrumIdMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_sampleInfoTableWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_sampleInfoTableWrapper);
                        menu = SampleInfoMenu_Opened(e as UIDisplayTableContextMenuEventArgs);
                    }
                    else if (m_deconvolutionMirrorWrapper.MatchSenderObject(sender))
                    {
                        LoadWrapperToolbarsAndMenus(m_deconvolutionMirrorWrapper);
                        menu = DeconMirrorPlotMenu_Opened(e as UIDisplayPlotContextMenuEventArgs);
                    }

                    if (menu != null)
                    {
                        // Control.MousePosition is in screen coordinates, so the popup appears at
                        // the pointer's current position.
                        Point location = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                        menu.ShowPopup(location);
                    }
                }
                else
                {
                    // Re-posts with the same sender and arguments, using the context-menu event
                    // handler type for this delegate.
                    UIUpdateContextMenuEventHandler invokedMethod = new UIUpdateContextMenuEventHandler(UIComponent_ShowContextMenu);
                    this.BeginInvoke(invokedMethod, new object[] { sender, e });
                }

            }
            catch (Exception theException)
            {
                // Errors from a menu builder or the popup are traced and shown to the user; no
                // menu appears, but the exception does not leave the handler.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, theException.Message);
                DisplayUserMessage.Show(theException);
            }
            finally
            {
                // Logs Finish on every path, including the re-posted one.
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }

        }
    }
}
