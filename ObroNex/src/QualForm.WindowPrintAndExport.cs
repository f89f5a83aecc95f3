/*
 * Handles print and export requests raised from window popup menus. A click is routed by its
 * owning menu's key to a handler for plots, tables, sequences or table printing. Each handler
 * takes a report command parameter set from an application settings node, picks the UI wrapper
 * whose Id matches the menu tag, and shows a modal settings dialog built on that node. When the
 * dialog returns OK, SaveChangedPSets pushes any edited parameter sets to the application layer.
 * The handler then reads the report command back from the app manager and prints or sends an
 * export command. SaveChangedPSets also reacts to changed units, precision or feature
 * configuration, and it can undo every edit if the user cancels saving the method.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using Infragistics.Win.UltraWinStatusBar;
using Agilent.MassSpectrometry.DataExchange;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win.UltraWinDock;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using File = System.IO.File;

    internal partial class QualForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Prints the table shown in the window that tag identifies. Only the menu keys in the case
        /// list go on; any other key, or a tag that matches no existing table wrapper, sets result
        /// to Cancel and no dialog appears. For peak-list style tables, the description of the
        /// bound data item is added to the printed title.
        /// </summary>
        private void WindowPrint_Table(string menuKey, QualAppUIComponents tag)
        {
            try
            {
                // Start is traced here, and the finally block traces Finish on every exit,
                // including when a caught exception is logged and rethrown.
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                
                // get the print settings node
                IDataItem printSettingsNode = this.m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyTableWindowReportOptions);
                // The report command comes from the table report options settings node, which is
                // the same node the dialog is later built from. The contents chosen below are
                // therefore set before the user sees the dialog.
                IPSetReportCommand printReportCommand = PLMgrUtilities.PullOutPSetReportCommand(printSettingsNode, QualAppSettingsMethod.ParamKeyASWindowPrintReportCommand);

                // uiWrapper stays null unless a branch below matches. result starts as OK and is
                // only switched to Cancel, so it acts as a "no target found" flag until the dialog
                // overwrites it.
                IUIWrapper uiWrapper = null;
                System.Windows.Forms.DialogResult result = DialogResult.OK;
                // Marks tables whose title gets the bound node's description in parentheses. It
                // only has an effect when the chosen wrapper also has a bound table display.
                bool isPeakList = false;

                switch (menuKey)
                {
                    case "IntegrationListHeaderPopupMenu":
                    case "IntegrationListPopupMenuTool":
                    case "SampleInfoHeaderPopupMenuTool":
                    case "SampleInfoPopupMenuTool":
                    case "CompoundListPopupMenuTool":
                    case "PeakListPopupMenuTool":
                    case "MSActualsPopupMenuTool":
                    case "Print":
                        { //print as table
                            // The default is table-only output. Only the two MS peak table
                            // branches switch to PrintWithLimit, and that is what later keeps
                            // EnableSpectralPeakLimit from being cleared.
                            printReportCommand.SelectedContents = ReportContents.PrintTableOnly;

                            // Every branch needs both a matching Id and Exists, so a tag for a
                            // window that is not currently created falls through to the final
                            // else. Branches are tested in order and the first match wins.
                            if (tag == this.m_msPeaksTwoTableWrapper.Id && this.m_msPeaksTwoTableWrapper.Exists)
                            {
                                // print selected with limit
                                printReportCommand.SelectedContents = ReportContents.PrintWithLimit;
                                uiWrapper = this.m_msPeaksTwoTableWrapper;
                                isPeakList = true;
                            }
                            else if (tag == this.m_msPeaksOneTableWrapper.Id && this.m_msPeaksOneTableWrapper.Exists)
                            {
                                // print selected with limit
                                printReportCommand.SelectedContents = ReportContents.PrintWithLimit;
                                uiWrapper = this.m_msPeaksOneTableWrapper;
                                isPeakList = true;
                            }
                            else if (tag == this.m_combinedCompoundTableWrapper.Id && this.m_combinedCompoundTableWrapper.Exists)
                            {
                                // print selected
                                uiWrapper = this.m_combinedCompoundTableWrapper;
                            }
                            else if (tag == this.m_integrationTableWrapper.Id && this.m_integrationTableWrapper.Exists)
                            {
                                uiWrapper = this.m_integrationTableWrapper;
                                isPeakList = true;
                            }
                            else if (tag == this.m_sampleInfoTableWrapper.Id && this.m_sampleInfoTableWrapper.Exists)
                            {
                                // print selected
                                uiWrapper = this.m_sampleInfoTableWrapper;
                            }
                            else if (tag == this.m_compoundIdTableWrapper.Id && this.m_compoundIdTableWrapper.Exists)
                            {
                                uiWrapper = this.m_compoundIdTableWrapper;
                                isPeakList = true;
                            }
                            else if (tag == this.m_obsoleteTableWrapper.Id && this.m_obsoleteTableWrapper.Exists)
                            {
                                uiWrapper = this.m_obsoleteTableWrapper;
                                isPeakList = true;
                            }
                            else if (tag == this.m_spectrumIdTableWrapper.Id && this.m_spectrumIdTableWrapper.Exists)
                            {
                                uiWrapper = this.m_spectrumIdTableWrapper;
                                isPeakList = true;
                            }
                            else if (tag == this.m_msActualsTableWrapper.Id && this.m_msActualsTableWrapper.Exists)
                            {
                                // print selected
                                uiWrapper = this.m_msActualsTableWrapper;
                                isPeakList = true;
                            }
                            else if (tag == this.m_msmsDetailsTableWrapper.Id && this.m_msmsDetailsTableWrapper.Exists)
                            {
                                uiWrapper = this.m_msmsDetailsTableWrapper;
                                isPeakList = true;
                            }
                            else if (tag == this.m_formulaCalculatorWrapper.Id && this.m_formulaCalculatorWrapper.Exists)
                            {
                                // print selected
                                uiWrapper = this.m_formulaCalculatorWrapper;
                            }
                            else if (tag == this.m_massCalculatorWrapper.Id && this.m_massCalculatorWrapper.Exists)
                            {
                                // print selected
                                uiWrapper = this.m_massCalculatorWrapper;
                            }
                            else if (tag == this.m_digestListWrapper.Id && this.m_digestListWrapper.Exists)
                            {
                                // print selected
                                uiWrapper = this.m_digestListWrapper;
                            }
                            else
                            {
                                // No wrapper matched, so the dialog is skipped below and the null
                                // uiWrapper is never dereferenced on this path.
                                result = DialogResult.Cancel;
                            }
                        }
                        break;

                    default:
                        {
                            // Any menu key outside the table-print list cancels without touching
                            // the wrappers.
                            result = DialogResult.Cancel;
                            break;
                        }
                }

                if (result != DialogResult.Cancel)
                {
                    // The command is set to UseBlockingCall = false before the dialog is shown.
                    printReportCommand.UseBlockingCall = false;
                    // The dialog edits the settings node's data object as an ISettingsEditorItem
                    // and uses this form's help namespace. It offers only OK and Cancel and is
                    // kept out of the taskbar.
                    UIHostDialog dialog = new UIHostDialog(printSettingsNode.DataObj as ISettingsEditorItem, this.m_helpProvider.HelpNamespace);
                    dialog.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;

                    SetRightClickMenu(dialog);

                    dialog.ShowInTaskbar = false;

                    // ShowDialog is modal, so nothing below runs until the user closes the dialog.
                    // Any result other than OK ends the method without printing.
                    result = dialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        // Edited parameter sets must reach the application layer before the report
                        // command is read back on the next line. Otherwise the print would use the
                        // values from before the dialog.
                        SaveChangedPSets(dialog.ParameterSets);

                        // This reads the command again from the app manager under the same key,
                        // rather than reusing printReportCommand, and all further settings are
                        // made on this instance.
                        IPSetReportCommand reportCommand = (this.m_AppManager[QualAppSettingsMethod.ParamKeyASWindowPrintReportCommand] as IPSetReportCommand);
                        StringBuilder builder = new StringBuilder();
                        // The title starts with the text of the dock pane that hosts the wrapper's
                        // panel.
                        builder.Append(ultraDockManager1.PaneFromControl(uiWrapper.Panel).Text);
                        // For example, a pane titled "Peak List" whose bound data source node has
                        // the description "Sample A" produces the title "Peak List (Sample A)". If
                        // the node lookup returns null, only the pane text is used.
                        if (isPeakList && uiWrapper.IUIBoundTableDisplay != null)
                        {
                            IDataItem singleItemWhichIsNotARepeaterNode = this.m_PLState.GetThisNode(uiWrapper.IUIBoundTableDisplay.DataItem.DataSourceID);
                            if (singleItemWhichIsNotARepeaterNode != null)
                            {
                                builder.Append(String.Format(System.Globalization.CultureInfo.CurrentUICulture,
                                    " ({0})",
                                    singleItemWhichIsNotARepeaterNode.DisplayPreferences.Description));
                            }
                        }

                        reportCommand.TableTitle = builder.ToString();

                        // This checks the contents on the command read back after the dialog. If
                        // they are anything other than PrintWithLimit, the spectral peak limit is
                        // switched off, so a leftover limit flag cannot cut down a plain table
                        // print.
                        if (reportCommand.SelectedContents != ReportContents.PrintWithLimit)
                        {
                            reportCommand.EnableSpectralPeakLimit = false;
                        }

                        // The window report options are a separate parameter set, also read from
                        // the app manager after SaveChangedPSets, and are passed to Print together
                        // with the report command.
                        IPSetWindowReportOptions printSettings =
                            (this.m_AppManager[QualAppSettingsMethod.ParamKeyTableReportOptions] as IPSetWindowReportOptions);

                        uiWrapper.IUITableDisplay.Print(printSettings, reportCommand);
                    }
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Compares each current parameter set with its original and sends all changed ones to the
        /// application layer as one CmdSetParameters command. Along the way it runs the extra steps
        /// that units, precision or feature configuration changes need. Callers pass the
        /// ParameterSets of a dialog that returned OK.
        /// </summary>
        private void SaveChangedPSets(PSetReferences[] psetReferences)
        {
            // Saving state is taken care of in the application layer.  Given a 
            // list of parameter sets, we only need to determine whether the set
            // which the application layer can not be responsible for has been edited.
            bool unitPrecisionChanged = false;
            // This is set when the feature configuration set changed. It drives the method save
            // prompt before the command is sent and the method rebuild after it.
            bool qualFeatureConfigurationChanged = false;
            // The list is sized for the worst case where every set changed, but it only holds the
            // sets whose values differ.
            List<IParameterSet> createCommand = new List<IParameterSet>(psetReferences.Length);
            foreach (PSetReferences aref in psetReferences)
            {
                if (!aref.CurrentPSet.Equals(aref.OriginalPSet)) // compares actual values, not references
                {
                    createCommand.Add(aref.CurrentPSet);

                    // Either the X units or the numeric precision set counts as a unit or
                    // precision change. A set matches at most one flag because of the else-if.
                    if (aref.CurrentPSet.UsageKey == CommonAppSettingsMethod.ParamKeyXUnits || aref.CurrentPSet.UsageKey == CommonAppSettingsMethod.ParamKeyNumericPrecision)
                    {
                        unitPrecisionChanged = true;
                    }
                    else if (aref.CurrentPSet.UsageKey == QualAppSettingsMethod.ParamKeyQualFeatureConfiguration)
                    {
                        qualFeatureConfigurationChanged = true;
                    }
                }
            }
            // If nothing changed, no command is sent and no flags are touched.
            if (createCommand.Count > 0)
            {
                try
                {
                    // Automatic showing of the settings editor is turned off while the changes are
                    // applied. The finally block turns it back on for every path, including the
                    // early return on cancel and any exception.
                    m_PLState.AutoShowSettingsEditor = false;

                    if (unitPrecisionChanged)
                    {
                        // Current zoom ranges are updated before the new unit or precision values
                        // are sent.
                        this.UpdateCurrentZoomRanges();
                    }

                    if (qualFeatureConfigurationChanged)
                    {
                        // Need to save the display state to Method node prior to calling AskAndSaveMethod as
                        // SaveMethod() clears out the state and we need to rebuild it from the prior settings/AppManager.
                        this.SaveCurrentMethodSetttingNode();

                        // This needs to be driven by nav tree.  Need to ask to save the method if it has not been
                        // saved yet in this session.  If the user says no to saving the method, but FCC has been
                        // updated, need to cancel out of the PSet dialog.
                        DialogResult result = this.AskAndSaveMethod();
                        // If the user cancels the save prompt, every current set, not just the
                        // changed ones, is copied back from its original. The dialog's edits are
                        // undone and no command is sent.
                        if (result == DialogResult.Cancel)
                        {
                            foreach (PSetReferences aref in psetReferences)
                            {
                                aref.CurrentPSet.CopyFrom(aref.OriginalPSet);
                            }

                            // This returns before the command is built. The finally still restores
                            // AutoShowSettingsEditor.
                            return;
                        }
                    }

                    // A single command carries all changed sets, so they are applied together
                    // under one description.
                    CmdSetParameters command = new CmdSetParameters(
                        this.m_AppManager,
                        createCommand.ToArray());

                    // The description is built from the same array of changed sets that the
                    // command carries.
                    command.Description = this.m_PLMgrUtilities.FormatDescription_CmdSetParams(createCommand.ToArray());

                    // The command is sent synchronously. The print and export handlers read their
                    // report command from the app manager right after this method returns.
                    this.SendSynchronouslyToAppLayer(command);

                    // Feature configuration changes need the method rebuilt after the new sets
                    // have been applied. The highlighted node is changed first because
                    // OnFeatureConfigurationChanges relies on the selected navigation node.
                    if (qualFeatureConfigurationChanged)
                    {
                        // Change the hightlighted node to that of the method settings node.  Must do this prior to OnFeatureConfigurationChanges
                        // as OnFeatureConfigurationChanges relies on NavigationNodeSelected()
                        this.ChangeHighlightedMethodSettingsNode(this.m_PLState.MethodNodeName);

                        // After the PSets have been changed/saved, reconstruct method.
                        this.OnFeatureConfigurationChanges();
                    }
                }
                finally
                {
                    this.m_PLState.AutoShowSettingsEditor = true;
                }
            }
        }

        /// <summary>
        /// Routes a tool click from a window popup menu by the owning menu's key. The tag of the
        /// window the menu belongs to is passed on to the handler, and keys not listed are ignored.
        /// </summary>
        private void ExportWindowDataMenu_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                QualAppUIComponents tag = QualAppUIComponents.None;
                // If the owning menu has no shared tag, tag stays None. A None tag matches no
                // wrapper Id, so the handlers then cancel.
                if (e.Tool.OwningMenu.SharedProps.Tag != null)
                {
                    tag = (e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag).QualAppUIComponents;
                }

                switch (e.Tool.OwningMenu.Key)
                {
                    case "ChromResultsPopupMenu":
                    case "SpectrumViewMenuTool":
                    case "SpectrumResultsPopupMenuTool":
                    case "UVResultsPopupMenuTool":
                    case "DeconMirrorPopupMenuTool":
                        {
                            // The clicked tool's resolved tooltip text is passed on because the
                            // plot export uses it as the start of its command description.
                            this.WindowExport_Plot(e.Tool.OwningMenu.Key, tag, e.Tool.ToolTipTextResolved);
                        }
                        break;

                    case "CompoundListPopupMenuTool":
                    case "IntegrationListHeaderPopupMenu":
                    case "IntegrationListPopupMenuTool":
                    case "PeakListPopupMenuTool":
                    case "SampleInfoHeaderPopupMenuTool":
                    case "SampleInfoPopupMenuTool":
                    case "MSActualsPopupMenuTool":
                        {
                            // Table menus route here for export; the same table menu keys are
                            // handled for printing by WindowPrint_Table.
                            this.WindowExport_Table(e.Tool.OwningMenu.Key, tag);
                        }
                        break;

                    case "SequenceViewerPopupMenuTool":
                    case "SequenceEditorPopupMenuTool":
                        {
                            this.WindowExport_Sequence(e.Tool.OwningMenu.Key, tag);
                        }
                        break;

                    case "Print":
                        {
                            // Only an owning menu keyed "Print" reaches the print handler from
                            // this click.
                            this.WindowPrint_Table(e.Tool.OwningMenu.Key, tag);
                        }
                        break;

                    // Unknown menu keys do nothing and raise no error.
                    default:
                        {
                        }
                        break;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Exports the plot of a chromatogram, spectrum, UV or deconvolution window. The menu key
        /// picks the report contents and wrapper, and an export command is sent asynchronously
        /// after the user confirms the dialog.
        /// </summary>
        private void WindowExport_Plot(string menuKey, QualAppUIComponents tag, string tooltip)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                
                // get the export settings node
                IDataItem exportSettingsNode = 
                    this.m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyPlotWindowExportOptions);
                // The export command comes from the plot window export options node, and the
                // dialog below is built from the same node.
                IPSetReportCommand exportReportCommand = PLMgrUtilities.PullOutPSetReportCommand(exportSettingsNode, QualAppSettingsMethod.ParamKeyASPlotExportCommand);

                IUIWrapper uiWrapper = null;
                System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.OK;
                switch (menuKey)
                {
                    // Each plot case sets the contents, copies the overlay flag from the window
                    // layout, and picks the wrapper. Exists is only checked when overlaid, because
                    // only then is the wrapper's top plot read as TopPlotID.
                    case "ChromResultsPopupMenu":
                        exportReportCommand.SelectedContents = ReportContents.PrintChromatogram;
                        exportReportCommand.ShowOverlayedSignals = this.m_PLState.PSetPresentationLayer.QualWindowLayout.ChromOverlaid;
                        uiWrapper = this.m_chromResultsWrapper;
                        // When the window is overlaid but does not exist, result becomes Cancel.
                        // The zoom update after this check still runs.
                        if (exportReportCommand.ShowOverlayedSignals)
                        {
                            if (this.m_chromResultsWrapper.Exists)
                            {
                                exportReportCommand.TopPlotID = (long)this.m_chromResultsWrapper.IUIGraphicsDisplay.TopPlot;
                            }
                            else
                            {
                                result = DialogResult.Cancel;
                            }

                        }

                        // this needs to be done no matter what in case a mirror plot window popped up as a result of this operation
                        this.UpdateCurrentZoomRanges(m_chromResultsWrapper);

                        break;

                    case "SpectrumViewMenuTool":
                        exportReportCommand.SelectedContents = ReportContents.PrintProcessedSpecData;
                        exportReportCommand.ShowOverlayedSignals = this.m_PLState.PSetPresentationLayer.QualWindowLayout.ViewOverlaid;
                        uiWrapper = this.m_msPreviewWrapper;
                        if (exportReportCommand.ShowOverlayedSignals)
                        {
                            if (this.m_msPreviewWrapper.Exists)
                            {
                                exportReportCommand.TopPlotID = (long)this.m_msPreviewWrapper.IUIGraphicsDisplay.TopPlot;
                            }
                            else
                            {
                                result = DialogResult.Cancel;
                            }
                        }

                        // this needs to be done no matter what in case a mirror plot window popped up as a result of this operation
                        this.UpdateCurrentZoomRanges(m_msPreviewWrapper);

                        break;

                    case "SpectrumResultsPopupMenuTool":
                        exportReportCommand.SelectedContents = ReportContents.PrintSpecData;
                        exportReportCommand.ShowOverlayedSignals = this.m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraOverlaid;
                        uiWrapper = this.m_msResultsWrapper;
                        if (exportReportCommand.ShowOverlayedSignals)
                        {
                            if (this.m_msResultsWrapper.Exists)
                            {
                                exportReportCommand.TopPlotID = (long)this.m_msResultsWrapper.IUIGraphicsDisplay.TopPlot;
                            }
                            else
                            {
                                result = DialogResult.Cancel;
                            }
                        }

                        // this needs to be done no matter what in case a mirror plot window popped up as a result of this operation
                        this.UpdateCurrentZoomRanges(m_msResultsWrapper);

                        break;

                    // The UV menu is shared by the UV and deconvolution windows, so the tag
                    // decides which wrapper and contents apply.
                    case "UVResultsPopupMenuTool":
                        if (tag == this.m_uvResultsWrapper.Id)
                        {
                            // UV export asks for both chromatogram flags combined,
                            // PrintChromatogram and PrintChromatogramsWithoutPeaks.
                            exportReportCommand.SelectedContents = ReportContents.PrintChromatogram | ReportContents.PrintChromatogramsWithoutPeaks;
                            exportReportCommand.ShowOverlayedSignals = this.m_PLState.PSetPresentationLayer.QualWindowLayout.UVOverlaid;
                            uiWrapper = this.m_uvResultsWrapper;
                            if (exportReportCommand.ShowOverlayedSignals)
                            {
                                if (this.m_uvResultsWrapper.Exists)
                                {
                                    exportReportCommand.TopPlotID = (long)this.m_uvResultsWrapper.IUIGraphicsDisplay.TopPlot;
                                }
                                else
                                {
                                    result = DialogResult.Cancel;
                                }
                            }

                            // this needs to be done no matter what in case a mirror plot window popped up as a result of this operation
                            this.UpdateCurrentZoomRanges(m_uvResultsWrapper);
                        }
                        else if (tag == this.m_deconvolutionResultsWrapper.Id)
                        {
                            exportReportCommand.SelectedContents = ReportContents.PrintDeconPlot;
                            exportReportCommand.ShowOverlayedSignals = this.m_PLState.PSetPresentationLayer.QualWindowLayout.DeconOverlaid;
                            uiWrapper = this.m_deconvolutionResultsWrapper;
                            if (exportReportCommand.ShowOverlayedSignals)
                            {
                                if (this.m_deconvolutionResultsWrapper.Exists)
                                {
                                    exportReportCommand.TopPlotID = (long)this.m_deconvolutionResultsWrapper.IUIGraphicsDisplay.TopPlot;
                                }
                                else
                                {
                                    result = DialogResult.Cancel;
                                }
                            }

                            // this needs to be done no matter what in case a mirror plot window popped up as a result of this operation
                            this.UpdateCurrentZoomRanges(m_deconvolutionResultsWrapper);
                        }
                        break;
                    
                    default:
                        // Any other menu key cancels without a dialog.
                        result = DialogResult.Cancel;
                        break;
                }

                if (result != DialogResult.Cancel)
                {
                    exportReportCommand.UseBlockingCall = false;
                    // Unlike table printing, the plot title is set before the dialog, on the
                    // command taken from the settings node.
                    exportReportCommand.TableTitle = ultraDockManager1.PaneFromControl(uiWrapper.Panel).Text;
                    UIHostDialog dialog = new UIHostDialog(exportSettingsNode.DataObj as ISettingsEditorItem, this.m_helpProvider.HelpNamespace);
                    dialog.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;

                    SetRightClickMenu(dialog);

                    dialog.ShowInTaskbar = false;

                    // Only OK leads to an export; Cancel or closing the dialog ends the method.
                    result = dialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        // Edits are pushed first so the command read back from the app manager
                        // carries the confirmed values.
                        SaveChangedPSets(dialog.ParameterSets);
                        IPSetReportCommand reportCommand = (this.m_AppManager[QualAppSettingsMethod.ParamKeyASPlotExportCommand] as IPSetReportCommand);

                        // This stays null unless the command asks for highlighted files only. In
                        // that case it holds one ItemID per analysis file node.
                        int[] analysisFilesToSave = null;
                        if (reportCommand.ResultsToInclude == ContentToInclude.HighlightedFiles)
                        {
                            // For example, three highlighted analysis file nodes with ItemIDs 4, 7
                            // and 9 produce the array {4, 7, 9} in the order the nodes are
                            // returned.
                            IDataItem[] highlightedStuff = m_PLState.AnalysisFilesAssociatedWithAllHighlightedData;
                            int counter = 0;
                            analysisFilesToSave = new int[highlightedStuff.Length];
                            foreach (IDataItem analysisFileNode in highlightedStuff)
                            {
                                analysisFilesToSave[counter++] = analysisFileNode.ItemID;
                            }
                        }

                        CmdPlotWindowExport command = new CmdPlotWindowExport(
                            this.m_AppManager,
                            reportCommand,
                            analysisFilesToSave);

                        // The description is the tooltip, then the separator resource, then the
                        // formatted parameters of the report command.
                        StringBuilder strbldr = new StringBuilder(tooltip);
                        strbldr.Append(Resources.String_SemicolanSpace);
                        strbldr.Append(m_PLMgrUtilities.FormatDescription_CmdSetParams(reportCommand));
                        command.Description = strbldr.ToString();

                        // The export is sent asynchronously, while the parameter changes in
                        // SaveChangedPSets are sent synchronously.
                        this.SendAsyncToAppLayer(command);
                    }
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Handles the sequence editor and sequence viewer windows using the table export options
        /// node. After the dialog returns OK it saves the edited sets and sets the table title on
        /// the command read back from the app manager.
        /// </summary>
        private void WindowExport_Sequence(string menuKey, QualAppUIComponents tag)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                
                // get the export settings node
                IDataItem exportSettingsNode = this.m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyTableWindowExportOptions);
                IPSetReportCommand exportReportCommand = PLMgrUtilities.PullOutPSetReportCommand(exportSettingsNode, QualAppSettingsMethod.ParamKeyASTableExportCommand);

                IUIWrapper uiWrapper = null;
                System.Windows.Forms.DialogResult result = DialogResult.OK;
                // The editor is tested before the viewer. Both checks need Exists, so a tag for a
                // window that is not created cancels.
                if (tag == this.m_sequenceEditorWrapper.Id && this.m_sequenceEditorWrapper.Exists)
                {
                    uiWrapper = this.m_sequenceEditorWrapper;
                }
                else if (tag == this.m_sequenceViewerWrapper.Id && this.m_sequenceViewerWrapper.Exists)
                {
                    uiWrapper = this.m_sequenceViewerWrapper;
                }
                else
                {
                    result = DialogResult.Cancel;
                }

                if (result != DialogResult.Cancel)
                {
                    exportReportCommand.UseBlockingCall = false;
                    // The pane title is set on the settings node's command before the dialog
                    // opens.
                    exportReportCommand.TableTitle = this.ultraDockManager1.PaneFromControl(uiWrapper.Panel).Text;
                    UIHostDialog dialog = new UIHostDialog(exportSettingsNode.DataObj as ISettingsEditorItem, this.m_helpProvider.HelpNamespace);
                    dialog.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;

                    SetRightClickMenu(dialog);

                    dialog.ShowInTaskbar = false;

                    result = dialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        SaveChangedPSets(dialog.ParameterSets);

                        // After the sets are saved, the title is set again from the pane text on
                        // the command read back from the app manager.
                        IPSetReportCommand reportCommand = (this.m_AppManager[QualAppSettingsMethod.ParamKeyASTableExportCommand] as IPSetReportCommand);
                        StringBuilder builder = new StringBuilder();
                        builder.Append(ultraDockManager1.PaneFromControl(uiWrapper.Panel).Text);
                        reportCommand.TableTitle = builder.ToString();
                    }
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
    }
}
