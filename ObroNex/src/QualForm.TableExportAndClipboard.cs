/*
 * Runs the main form's table and view context-menu commands: exporting a table through a settings
 * dialog, copying a view or a chosen table, plot, sequence or structure to the clipboard, copying
 * a single column, and toggling table column options. Each handler maps a menu key and a
 * QualAppUIComponents tag onto one of the form's wrapper fields and acts only when that wrapper's
 * Exists is true. The tag comes either from the popup menu's SharedProps.Tag or from the active
 * dock pane. Export reads the stored table-export parameter set from m_PLState and lets the user
 * edit it in a UIHostDialog. It then saves the edited sets and reads the command back from
 * m_AppManager before calling Export on the chosen table, once or once per analysis file. Handlers
 * that have a catch block trace the error through traceSwitch and rethrow it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.BioConfirm;
using Agilent.MassSpectrometry.DataAnalysis.Annotation;
using Agilent.MassSpectrometry.DataAnalysis.CombineIdentification;
using Agilent.MassSpectrometry.DataAnalysis.FileSelectionDialog;
using Agilent.MassSpectrometry.DataAnalysis.FindCompounds;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.SpectralLibrarySearchEngine;
using Agilent.MassSpectrometry.UI;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : Form
    {
        //=====================================Table export section====================

        private void WindowExport_Table(string menuKey, QualAppUIComponents tag)
        {
            // Exports one table chosen by menuKey and tag. The popup menu key only decides whether
            // the request is handled at all, and the tag picks the wrapper. If no branch matches,
            // ok becomes Cancel and the method returns without showing any dialog or exporting
            // anything.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // Fetches the settings node for table export. Its DataObj feeds the dialog below,
                // and the report command pulled from it is preset with contents and table title
                // before the user edits anything.
                IDataItem item = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(PLState.KeyTableWindowExportOptions);
                IPSetReportCommand command = PLMgrUtilities.PullOutPSetReportCommand(item, QualAppSettingsMethod.ParamKeyASTableExportCommand);
                // wrapper stays null unless a branch below matches. Every later use of it sits
                // behind the check that ok is not Cancel, and each branch that leaves ok at OK
                // also assigns wrapper.
                IUIWrapper wrapper = null;
                DialogResult ok = DialogResult.OK;
                // bBoundTable marks tables whose IUIBoundTableDisplay supplies one data item, so
                // the output can be titled and pathed after that item's file. bIsQuickExport false
                // marks views that cannot export under a generated file name.
                bool bBoundTable = false;
                bool bIsQuickExport = true;
                switch (menuKey)
                {
                    // All seven table popup menus share one branch. The tag, not the menu key,
                    // picks the table. Each test also requires Exists, so a view that is not open
                    // is skipped and the chain falls through to Cancel.
                    case "CompoundListPopupMenuTool":
                    case "SampleInfoHeaderPopupMenuTool":
                    case "SampleInfoPopupMenuTool":
                    case "IntegrationListHeaderPopupMenu":
                    case "IntegrationListPopupMenuTool":
                    case "PeakListPopupMenuTool":
                    case "MSActualsPopupMenuTool":
                        if (tag == m_msPeaksTwoTableWrapper.Id && m_msPeaksTwoTableWrapper.Exists)
                        {
                            wrapper = m_msPeaksTwoTableWrapper;
                            // Every matched table presets SoftwareDefaultReport. The unbound
                            // quick-export path later replaces it with CurrentResults on the saved
                            // command.
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            bBoundTable = true;
                        }
                        else if (tag == m_msPeaksOneTableWrapper.Id && m_msPeaksOneTableWrapper.Exists)
                        {
                            wrapper = m_msPeaksOneTableWrapper;
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            bBoundTable = true;
                        }
                        else if (tag == m_combinedCompoundTableWrapper.Id && m_combinedCompoundTableWrapper.Exists)//combined compound table
                        {
                            wrapper = m_combinedCompoundTableWrapper;
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                        }
                        else if (tag == m_integrationTableWrapper.Id && m_integrationTableWrapper.Exists)
                        {
                            wrapper = m_integrationTableWrapper;
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            bBoundTable = true;
                        }
                        else if (tag == m_sampleInfoTableWrapper.Id && m_sampleInfoTableWrapper.Exists)
                        {
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_sampleInfoTableWrapper;
                        }
                        else if (tag == m_compoundIdTableWrapper.Id && m_compoundIdTableWrapper.Exists)
                        {
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_compoundIdTableWrapper;
                            bBoundTable = true;
                        }
                        else if (tag == m_obsoleteTableWrapper.Id && m_obsoleteTableWrapper.Exists)
                        {
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_obsoleteTableWrapper;
                            bBoundTable = true;
                        }
                        else if (tag == m_spectrumIdTableWrapper.Id && m_spectrumIdTableWrapper.Exists)
                        {
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_spectrumIdTableWrapper;
                            bBoundTable = true;
                        }
                        else if (tag == m_combinedCompoundTableWrapper.Id && m_combinedCompoundTableWrapper.Exists)
                        {
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_combinedCompoundTableWrapper;
                        }
                        else if (tag == m_msActualsTableWrapper.Id && m_msActualsTableWrapper.Exists)
                        {
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_msActualsTableWrapper;
                            bBoundTable = true;
                        }
                        else if (tag == m_msmsDetailsTableWrapper.Id && m_msmsDetailsTableWrapper.Exists)
                        {
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_msmsDetailsTableWrapper;
                            bBoundTable = true;
                        }
                        else if (tag == m_formulaCalculatorWrapper.Id && m_formulaCalculatorWrapper.Exists)
                        {
                            // The formula calculator, mass calculator and digest list clear
                            // bIsQuickExport. Choosing a default file name for them shows
                            // QuickExportError1 instead of exporting.
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_formulaCalculatorWrapper;
                            bIsQuickExport = false;
                        }
                        else if (tag == m_massCalculatorWrapper.Id && m_massCalculatorWrapper.Exists)
                        {
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_massCalculatorWrapper;
                            bIsQuickExport = false;
                        }
                        else if (tag == m_digestListWrapper.Id && m_digestListWrapper.Exists)
                        {
                            command.SelectedContents = ReportContents.SoftwareDefaultReport;
                            wrapper = m_digestListWrapper;
                            bIsQuickExport = false;
                        }
                        else
                            ok = DialogResult.Cancel;
                        break;
                    // Any other menu key cancels the export before the dialog is shown.
                    default:
                        ok = DialogResult.Cancel;
                        break;
                }

                if (ok != DialogResult.Cancel)
                {
                    command.UseBlockingCall = false; // this method sends non-blocked table data that gets rendered on-demand instead of being sent in the report
                    // The title comes from the caption of the dock pane that hosts the wrapper's
                    // panel, so it matches what the user sees on the pane.
                    command.TableTitle = ultraDockManager1.PaneFromControl(wrapper.Panel).Text;             
                    // The dialog edits the settings item rather than the local command object. On
                    // OK, its ParameterSets are saved, and the command is re-read from
                    // m_AppManager, so the export uses whatever that manager holds after the save.
                    UIHostDialog settingsUI = new UIHostDialog(item.DataObj as ISettingsEditorItem, m_helpProvider.HelpNamespace);
                    settingsUI.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
                    SetRightClickMenu(settingsUI);
                    settingsUI.ShowInTaskbar = false;
                    // Any result other than OK, such as Cancel or closing the dialog, ends the
                    // method without saving or exporting.
                    ok = settingsUI.ShowDialog();
                    if (ok == DialogResult.OK)
                    {
                        // The edited sets must be saved first, because the lookup on the next line
                        // reads the command back from m_AppManager.
                        SaveChangedPSets(settingsUI.ParameterSets);

                        IPSetReportCommand outParams = m_AppManager[QualAppSettingsMethod.ParamKeyASTableExportCommand] as IPSetReportCommand;

                        IDataItem cFile = null;

                        // The final title is the pane caption, plus the source file's description
                        // in parentheses for a bound table whose node is found. For example, a
                        // caption of Peak List with a file described as Sample1 gives Peak List
                        // (Sample1). Other tables keep the bare caption.
                        StringBuilder tableTitle = new StringBuilder();
                        tableTitle.Append(ultraDockManager1.PaneFromControl(wrapper.Panel).Text);
                        if (bBoundTable && wrapper.IUIBoundTableDisplay != null)
                        {
                            // cFile is the tree node behind the bound table's data source. It
                            // stays null for unbound tables and when the lookup finds no node, and
                            // it is reused below to build the bound table's file path.
                            cFile = m_PLState.GetThisNode(wrapper.IUIBoundTableDisplay.DataItem.DataSourceID);
                            if (cFile != null)
                                tableTitle.Append(string.Format(System.Globalization.CultureInfo.CurrentUICulture, " ({0})", cFile.DisplayPreferences.Description));
                        }
                        outParams.TableTitle = tableTitle.ToString();
                        
                        // UseDefaultFilename selects quick export, which builds each destination
                        // path itself. Otherwise, outParams is passed to Export as saved, and no
                        // path is generated here.
                        if (outParams.UseDefaultFilename)
                        {
                            if (!bIsQuickExport)
                            {
                                PLUserMessage um = new PLUserMessage(PLMessage.QuickExportError1);
                                MSDAApplicationException AppException = new MSDAApplicationException(um);
                                Agilent.MassSpectrometry.DataAnalysis.DisplayUserMessage.Show(AppException);
                            }
                            else
                            {
                                // A bound table exports once, to a path generated from its own
                                // analysis file. If cFile is null, nothing is exported and no
                                // message is shown.
                                if (bBoundTable)
                                {
                                    if (cFile != null)
                                    {
                                        // The node's DataObj is handed over as IAnalysis. The
                                        // generated path depends on both the saved export settings
                                        // and that analysis.
                                        outParams.DestinationPath = QualUtilities.AutoGenerateExportFilePath(outParams, cFile.DataObj as IAnalysis);
                                        wrapper.IUITableDisplay.Export(outParams);
                                    }
                                }
                                else
                                {
                                    IDataItem[] files = null;

                                    // Unbound tables export current results, once per analysis
                                    // file. ResultsToInclude decides the file set: AllData uses
                                    // the highlighted files, and any other value uses every
                                    // analysis file node.
                                    outParams.SelectedContents = ReportContents.CurrentResults;
                                    if (outParams.ResultsToInclude == ContentToInclude.AllData)
                                    {
                                        // The sample info table keeps its own list of highlighted
                                        // file ids. Its files are therefore looked up id by id
                                        // from that wrapper instead of through the PLState
                                        // highlight list used for the other tables.
                                        if (wrapper.Id == QualAppUIComponents.ASSampleInfoTable)
                                        {
                                            UIWrapperSampleInfo sampleInfoTableWrapper = m_sampleInfoTableWrapper as UIWrapperSampleInfo;
                                            List<IDataItem> sampleInfoDataItems = new List<IDataItem>();
                                            foreach (int id in sampleInfoTableWrapper.HighlightedFileIds)
                                            {
                                                sampleInfoDataItems.Add(m_PLState.GetThisNode(id));
                                            }
                                            files = sampleInfoDataItems.ToArray();
                                        }
                                        else
                                        {
                                            // For other unbound tables, the files are those
                                            // associated with all highlighted data in the shared
                                            // PLState.
                                            files = m_PLState.AnalysisFilesAssociatedWithAllHighlightedData;
                                        }
                                    }
                                    else
                                        files = m_PLState.AnalysisFileNodes;

                                    // Each pass overwrites DestinationPath, DataItemID and
                                    // IsFilteredRowRequired on the same outParams object before
                                    // exporting, so every file gets its own path and source id. An
                                    // empty file list exports nothing and shows nothing.
                                    foreach (IDataItem fileItem in files)
                                    {
                                        outParams.DestinationPath = QualUtilities.AutoGenerateExportFilePath(outParams, fileItem.DataObj as IAnalysis);
                                        outParams.DataItemID = fileItem.DataSourceID;
                                        // Only in Mixed color mode are filtered rows required.
                                        // Because the flag is written on every pass in both modes,
                                        // a value from the stored settings never leaks into these
                                        // exports.
                                        if (m_PLState.ColorMode == AppColorMode.Mixed)
                                            outParams.IsFilteredRowRequired = true;
                                        else
                                            outParams.IsFilteredRowRequired = false;
                                        wrapper.IUITableDisplay.Export(outParams);
                                    }
                                }
                            }
                        }
                        else // it's a SAVE AS
                        {
                            // Save As exports once with the parameters exactly as saved. No
                            // destination path is generated and no per-file loop runs, for bound
                            // and unbound tables alike.
                            wrapper.IUITableDisplay.Export(outParams);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are traced and rethrown, so callers still see the exception. The finally
                // block traces Finish on every exit, including the Cancel paths that skip the
                // dialog.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        //======================================Tool event handler methods=============
        /// <summary>
        /// Choose which view is made the active view and copy the contents of that view to the clipboard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyToClipboardMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // Copies one view to the clipboard. When the tool has no owning menu or sits in the
            // Edit menu, it acts on the active dock pane. From a popup menu, it acts on the view
            // named by the menu key, and where several views share a menu, the tag picks among
            // them.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // tag stays 0 when a popup menu carries no shared tag. The Id comparisons below
                // then match only a wrapper whose Id equals that value.
                QualAppUIComponents tag = 0;

                // True for tools with no owning menu and for tools owned by the Edit menu. Every
                // other owning menu is treated as a popup menu in the else branch.
                if ((e.Tool.OwningMenu == null) ||
                    (e.Tool.OwningMenu != null && e.Tool.OwningMenu.Key == "Edit"))
                {
                    DockableControlPane controlPane = ultraDockManager1.ActivePane; //we use the active control pane as it has to be same as the one on which we right clicked
                    // With no active pane there is nothing to copy, so the handler returns. The
                    // finally block still traces Finish.
                    if (controlPane == null)
                        return;
                    // The pane's Tag is unboxed to QualAppUIComponents. A pane whose Tag holds
                    // anything else makes the cast throw, and that error is traced and rethrown.
                    tag = (QualAppUIComponents)controlPane.Tag;
                    IUIWrapper wrapper = m_PLMgrUtilities.FindWrapperFrom_UIComponentId(tag);

                    // The checks run in a fixed order, and only the first non-null display
                    // interface is used. A wrapper exposing a plot control is therefore always
                    // copied as a plot, even if it also exposes a table or tool display.
                    if (wrapper != null && wrapper.Exists)
                    {
                        if (wrapper.IQualPlotControlBase != null)
                        {
                            CopyPlotToClipboard(wrapper);
                        }
                        else if (wrapper.IUIToolDisplay != null)
                        {
                            // Tool and settings displays copy by acting out a keystroke or button
                            // press with ParamControlButtons.Copy, not by calling a copy method.
                            ClipboardTextBoxHelper.ProcessKeyStroke(wrapper.Panel, ParamControlButtons.Copy);
                        }
                        else if (wrapper.IUITableDisplay != null)
                        {
                            // Tables copy only their selected cells or rows, not the whole table.
                            wrapper.IUITableDisplay.CopySelectedToClipboard();
                        }
                        else if (wrapper.IUISettingsDisplay != null)
                        {
                            // Settings displays copy through a simulated Copy button press that
                            // has a null first argument and this form as sender.
                            UISettingsButtonPressEventArgs ue = new UISettingsButtonPressEventArgs(null, ParamControlButtons.Copy);
                            wrapper.IUISettingsDisplay.OnButton_Click(this, ue);
                        }
                        else if (wrapper.IUISequenceDisplay != null)
                        {
                            // Sequence and structure displays each provide their own Copy method,
                            // called with no arguments.
                            wrapper.IUISequenceDisplay.Copy();
                        }
                        else if (wrapper.IUIStructureDisplay != null)
                        {
                            wrapper.IUIStructureDisplay.Copy();
                        }
                    }
                }
                else // called from popup menu
                {
                    // Popup menus store an IUIMenuTag in SharedProps.Tag. Its component id decides
                    // between views that share one popup menu.
                    if (e.Tool.OwningMenu.SharedProps.Tag != null)
                        tag = (((IUIMenuTag)e.Tool.OwningMenu.SharedProps.Tag).QualAppUIComponents);

                    switch (e.Tool.OwningMenu.Key)
                    {
                        // Each of these plot menus maps to one fixed wrapper, whatever the tag.
                        // CopyPlotToClipboard returns early if that wrapper does not exist.
                        case "ChromResultsPopupMenu":
                            CopyPlotToClipboard(m_chromResultsWrapper);
                            break;
                        case "SpectrumViewMenuTool":
                            CopyPlotToClipboard(m_msPreviewWrapper);
                            break;
                        case "SpectrumResultsPopupMenuTool":
                            CopyPlotToClipboard(m_msResultsWrapper);
                            break;
                        case "UVResultsPopupMenuTool":
                            // UV results and deconvolution results share this menu, so the tag
                            // chooses between them. A tag matching neither copies nothing.
                            if (tag == m_uvResultsWrapper.Id)
                            {
                                CopyPlotToClipboard(m_uvResultsWrapper);
                            }
                            else if (tag == m_deconvolutionResultsWrapper.Id)
                            {
                                CopyPlotToClipboard(m_deconvolutionResultsWrapper);
                            }
                            break;
                        case "DeconMirrorPopupMenuTool":
                            CopyPlotToClipboard(m_deconvolutionMirrorWrapper);
                            break;
                        case "DifferenceResultsPopupMenuTool":
                            CopyPlotToClipboard(m_differenceResultsWrapper);
                            break;
                        case "IntegrationListHeaderPopupMenu":
                        case "IntegrationListPopupMenuTool":
                        case "PeakListPopupMenuTool":
                        case "SampleInfoHeaderPopupMenuTool":
                        case "SampleInfoPopupMenuTool":
                        case "MSActualsPopupMenuTool":
                        case "CompoundListPopupMenuTool":
                            // Table menus share one chain that also covers the heatmap. It calls
                            // CopySelectedToClipboard on the first wrapper whose Id matches the
                            // tag and that exists. If none match, nothing is copied and no message
                            // is shown.
                            if (tag == m_msPeaksTwoTableWrapper.Id && m_msPeaksTwoTableWrapper.Exists)
                            {
                                m_msPeaksTwoTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_msPeaksOneTableWrapper.Id && m_msPeaksOneTableWrapper.Exists)
                            {
                                m_msPeaksOneTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_combinedCompoundTableWrapper.Id && m_combinedCompoundTableWrapper.Exists)
                            {
                                m_combinedCompoundTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_integrationTableWrapper.Id && m_integrationTableWrapper.Exists)
                            {
                                m_integrationTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_sampleInfoTableWrapper.Id && m_sampleInfoTableWrapper.Exists)
                            {
                                m_sampleInfoTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_spectrumIdTableWrapper.Id && m_spectrumIdTableWrapper.Exists)
                            {
                                m_spectrumIdTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_heatmapWrapper.Id && m_heatmapWrapper.Exists)
                            {
                                m_heatmapWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_compoundIdTableWrapper.Id && m_compoundIdTableWrapper.Exists)
                            {
                                m_compoundIdTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_obsoleteTableWrapper.Id && m_obsoleteTableWrapper.Exists)
                            {
                                m_obsoleteTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_combinedCompoundTableWrapper.Id && m_combinedCompoundTableWrapper.Exists)
                            {
                                m_combinedCompoundTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_msActualsTableWrapper.Id && m_msActualsTableWrapper.Exists)
                            {
                                m_msActualsTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_msmsDetailsTableWrapper.Id && m_msmsDetailsTableWrapper.Exists)
                            {
                                m_msmsDetailsTableWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_formulaCalculatorWrapper.Id && m_formulaCalculatorWrapper.Exists)
                            {
                                m_formulaCalculatorWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_massCalculatorWrapper.Id && m_massCalculatorWrapper.Exists)
                            {
                                m_massCalculatorWrapper.IUITableDisplay.CopySelectedToClipboard();
                            }
                            else if (tag == m_digestListWrapper.Id && m_digestListWrapper.Exists)
                            {
                                m_digestListWrapper.IUITableDisplay.CopySelectedToClipboard();
                            } 
                            break;
                        case "SequenceEditorPopupMenuTool":
                            // Sequence menus copy only when the tag names the matching wrapper and
                            // that wrapper exists.
                            if (tag == m_sequenceEditorWrapper.Id && m_sequenceEditorWrapper.Exists)
                            {
                                m_sequenceEditorWrapper.IUISequenceDisplay.Copy();
                            }
                            break;
                        case "SequenceViewerPopupMenuTool":
                            if (tag == m_sequenceViewerWrapper.Id && m_sequenceViewerWrapper.Exists)
                            {
                                m_sequenceViewerWrapper.IUISequenceDisplay.Copy();
                            }
                            break;
                        case "StructureViewerPopupMenu":
                            // The structure viewer menu ignores the tag and copies whenever its
                            // wrapper exists.
                            if (m_structureViewerWrapper.Exists)
                            {
                                m_structureViewerWrapper.IUIStructureDisplay.Copy();
                            }
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure is traced with its message and rethrown to the toolbar event's
                // caller.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, err.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Copies the contents of the specified plot view to the clipboard
        /// </summary>
        /// <param name="wrapper"></param>
        private void CopyPlotToClipboard(IUIWrapper wrapper)
        {
            // Does nothing for a view that does not exist. Callers can therefore pass fixed
            // wrappers without checking first.
            if (!wrapper.Exists) return;

            // Pages are copied colorized by their visible data items, except for the three views
            // excluded below. Only the chromatogram results view adds the OriginalData flag; every
            // other view passes None.
            bool isInColorCodedLayer = true;
            ClipboardDataFlag flag = ClipboardDataFlag.None;
            if (wrapper.Id == QualAppUIComponents.ASChromResults) flag = ClipboardDataFlag.OriginalData;
            // Results page B, the MS details dialog and the deconvolution mirror are always copied
            // as plain pages, whatever plots are visible.
            if (wrapper.Id == QualAppUIComponents.ASResultsPageB ||
                wrapper.Id == QualAppUIComponents.ASMSDetailsDialog ||
                wrapper.Id == QualAppUIComponents.ASDeconMirror) isInColorCodedLayer = false;
            // method of colorization 
            int[] visiblePlots = wrapper.IUIGraphicsDisplay.VisiblePlots;
            // Visible plot ids are resolved to data nodes in one call. If the lookup returns an
            // empty array, the plain overload is used, so a page with no visible plots still
            // copies.
            IDataItem[] items = m_PLState.GetThisNode(visiblePlots);

            if (!isInColorCodedLayer || items.Length == 0)
                wrapper.IQualPlotControlBase.CopyPageToClipboard();
            else
                wrapper.IQualPlotControlBase.CopyPageToClipboard(flag, items);
        }

        /// <summary>
        /// Based on the table that opened the context menu, this function copies the column to clipboard. 
        /// The column is the column over which the mouse was hovering when the context menu was opened.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyColumnToClipboardMenuItems_Click(object sender, ToolClickEventArgs e, bool useNewlineSeparator)
        {
            // Copies the single column that was under the mouse when the menu opened. The clicked
            // tool sits in a submenu: its owning menu's tag holds the context-menu event args, and
            // that submenu's own owning popup menu holds the table tag and key.
            try
            {
                PopupMenuTool launcherMenu = e.Tool.OwningMenu;
                // ue carries the indicated column and the band Level captured when the context
                // menu opened. A null result of the as cast surfaces at its first use below, where
                // the error is traced and rethrown.
                UIDisplayTableContextMenuEventArgs ue = (((IUIMenuTag)launcherMenu.SharedProps.Tag).UIDisplayContextMenuEventArgs) as UIDisplayTableContextMenuEventArgs;
                QualAppUIComponents tag = 0;
                if (launcherMenu.OwningMenu.SharedProps.Tag != null)
                {
                    tag = (((IUIMenuTag)launcherMenu.OwningMenu.SharedProps.Tag).QualAppUIComponents);
                }

                // Only the integration list header and sample info header menus are handled; any
                // other parent menu copies nothing. Within them, the tag picks the wrapper, and
                // the first existing match copies the one column ue.IndicatedColumn at ue.Level,
                // passing useNewlineSeparator through.
                switch (launcherMenu.OwningMenu.Key)
                {
                    case "IntegrationListHeaderPopupMenu":
                    case "SampleInfoHeaderPopupMenuTool":
                        {
                            if (tag == m_integrationTableWrapper.Id && m_integrationTableWrapper.Exists)
                            {
                                m_integrationTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn }, 
                                    useNewlineSeparator);
                            }
                            else if (tag == m_msPeaksTwoTableWrapper.Id && m_msPeaksTwoTableWrapper.Exists)
                            {
                                m_msPeaksTwoTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_msPeaksOneTableWrapper.Id && m_msPeaksOneTableWrapper.Exists)
                            {
                                m_msPeaksOneTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn }, 
                                    useNewlineSeparator);
                            }
                            else if (tag == m_sampleInfoTableWrapper.Id && m_sampleInfoTableWrapper.Exists)
                            {
                                m_sampleInfoTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_spectrumIdTableWrapper.Id && m_spectrumIdTableWrapper.Exists)
                            {
                                m_spectrumIdTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_heatmapWrapper.Id && m_heatmapWrapper.Exists)
                            {
                                m_heatmapWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_compoundIdTableWrapper.Id && m_compoundIdTableWrapper.Exists)
                            {
                                m_compoundIdTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_obsoleteTableWrapper.Id && m_obsoleteTableWrapper.Exists)
                            {
                                m_obsoleteTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_combinedCompoundTableWrapper.Id && m_combinedCompoundTableWrapper.Exists)
                            {
                                m_combinedCompoundTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_msActualsTableWrapper.Id && m_msActualsTableWrapper.Exists)
                            {
                                m_msActualsTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_msmsDetailsTableWrapper.Id && m_msmsDetailsTableWrapper.Exists)
                            {
                                m_msmsDetailsTableWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_formulaCalculatorWrapper.Id && m_formulaCalculatorWrapper.Exists)
                            {
                                m_formulaCalculatorWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_massCalculatorWrapper.Id && m_massCalculatorWrapper.Exists)
                            {
                                m_massCalculatorWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            else if (tag == m_digestListWrapper.Id && m_digestListWrapper.Exists)
                            {
                                m_digestListWrapper.IUITableDisplay.CopyColumnsToClipboard(ue.Level, 
                                    new string[] { ue.IndicatedColumn },
                                    useNewlineSeparator);
                            }
                            break;
                        }
                }
            }
            catch (Exception err)
            {
                // There is no finally block here, so a successful copy writes no Start or Finish
                // trace.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, err.Message);
                throw;
            }
        }

        /// <summary>
        /// Show peak headers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowPeaklistHeaderMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // Only the integration list popup menu is handled. ShowPeakHeaders is called on its
            // bound display only when the wrapper exists; any other menu key does nothing.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                switch (e.Tool.OwningMenu.Key)
                {
                    case "IntegrationListPopupMenuTool":
                        if (m_integrationTableWrapper.Exists)
                            m_integrationTableWrapper.IUIBoundTableDisplay.ShowPeakHeaders();
                        break;
                }
            }
            catch (Exception err)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, err.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Auto fit columns.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoFitColumnsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // FindWrapperFromTagAndOwningMenuKey resolves the table from the clicked tool's menus.
            // If no wrapper is found, the click does nothing.
            try
            {
                IUIWrapper wrapper;
                UIDisplayTableContextMenuEventArgs ue;
                FindWrapperFromTagAndOwningMenuKey(e, out wrapper, out ue);

                if (wrapper != null)
                {
                    // Each click flips AutoFitHeaders, so two clicks restore the original state.
                    wrapper.IUITableDisplay.AutoFitHeaders = !wrapper.IUITableDisplay.AutoFitHeaders;
                }
            }
            finally
            {
                // There is no catch, so an exception reaches the caller with only the Finish trace
                // written.
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Hide columns that contain only empty content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HideEmptyColumnsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // Resolves the table wrapper from the menu, then delegates to the overload that takes
            // the wrapper. That overload accepts a null wrapper or a view without a table display.
            try
            {
                IUIWrapper wrapper;
                UIDisplayTableContextMenuEventArgs ue;
                FindWrapperFromTagAndOwningMenuKey(e, out wrapper, out ue);

                HideEmptyColumnsMenuItem_Clicked(sender, e, wrapper);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Hide columns that contain only empty content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HideEmptyColumnsMenuItem_Clicked(object sender, ToolClickEventArgs e, IUIWrapper foundWrapper)
        {
            // Does nothing unless a wrapper was found and it exposes a table display.
            // HideEmptyColumns is then applied to that table alone.
            if (foundWrapper != null && foundWrapper.IUITableDisplay != null)
            {
                foundWrapper.IUITableDisplay.HideEmptyColumns();
            }
        }

        /// <summary>
        /// Automatically show columns that contain any content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoShowColumnsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // Uses the same resolve-then-delegate pattern as hiding empty columns, calling the
            // AutoShowColumnsMenuItem_Click overload that takes the found wrapper.
            try
            {
                IUIWrapper wrapper;
                UIDisplayTableContextMenuEventArgs ue;
                FindWrapperFromTagAndOwningMenuKey(e, out wrapper, out ue);

                AutoShowColumnsMenuItem_Click(sender, e, wrapper);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Automatically show columns that contain any content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoShowColumnsMenuItem_Click(object sender, ToolClickEventArgs e, IUIWrapper foundWrapper)
        {
            if (foundWrapper != null && foundWrapper.IUITableDisplay != null)
            {
                // Flips AutoShowColumns instead of setting it, so repeated clicks alternate the
                // setting for this table only.
                foundWrapper.IUITableDisplay.AutoShowColumns = !foundWrapper.IUITableDisplay.AutoShowColumns;
            }
        }

    }

}
