/*
 * Turns File-menu, toolbar and treeview-popup clicks in QualForm into commands for the application
 * layer: refreshing acquisition data files, opening and saving DA methods, saving analyses,
 * printing reports, exporting, importing CEF compounds and editing the chemical data dictionary.
 * Most handlers first decide which analyses a command targets from where the click came from: the
 * "TreeviewAnalysisPopup" menu, the "MainToolbarUltraToolbar" toolbar, or elsewhere. When the
 * target is unclear, a selection dialog is shown. The chosen IDataItems are reduced to their
 * ItemIDs, and a Cmd object is built with its Description taken from the tool's tooltip text. That
 * command is then sent synchronously or asynchronously. m_PLState supplies node lists and flags,
 * and m_AppManager supplies parameter sets and is handed to every command.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Text;

using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.FileDialogControls;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;
using ProgressInformation = Agilent.MassSpectrometry.DataAnalysis.CommonUtilities.Controls.CustomProgressBarSupport.ProgressInformation;
using QualAppLogic = Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualAppLogic;

using Infragistics.Win.UltraWinDock;
#endregion

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : Form
    {
        #region Toolbar and Menubar Event Handlers
        /// <summary>
        /// Refreshes acquisition data files with a CmdRefreshAcqDataFile sent synchronously. A
        /// SelectAnalysisDialog lets the user pick which analyses to refresh when more than one is
        /// involved. Otherwise the command is built with a null analysis list.
        /// </summary>
        private void AnalysisReloadMenuItem_Click(
            Object sender,
            ToolClickEventArgs e
        )
        {
            // Most handlers here share this wrapper: trace Start, do the work, trace the exception
            // message and rethrow with a bare throw so the original stack trace is kept. Finish is
            // traced in finally whether the work succeeded or threw.
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                // Only the length of this array is used, to decide whether the selection dialog is
                // needed; the dialog itself lists the refreshable analyses below.
                IDataItem[] currentHighlightedAnalyses =
                    m_PLState.AnalysisFileNodes;

                // Asks the command class which analyses it can refresh. The null second argument
                // is passed through as is.
                IDataItem[] cmdRefreshAnalyses =
                    CmdRefreshAcqDataFile.GetApplicableAnalyses(
                        m_AppManager,
                        null
                    );

                // If there's more than one analysis file present, either in the list of analyses
                // that can be refreshed or in the list of currently open analyses, display a dialog box to
                // allow the user to refresh all analyses or a subset of the analyses.
                if ( cmdRefreshAnalyses.Length > 1
                || currentHighlightedAnalyses.Length > 1
                )
                {
                    // index is used twice: first as the fill position in the exhibited array, then
                    // reset to 0 and reused as the loop counter for the selected IDs.
                    int index = 0;
                    // Sorting by application order makes the dialog list analyses in the same
                    // order the application holds them, whatever order GetApplicableAnalyses
                    // returned.
                    IDataItem[] sortedCmdRefreshAnalyses
                        = DataItem.SortByApplicationOrder(
                            cmdRefreshAnalyses
                        );

                    // Preselect any analyses that are currently exhibited.
                    IDataItem[] currentlyExhibitedAnalyses
                        = new IDataItem[sortedCmdRefreshAnalyses.Length];

                    // The exhibited array is sized to all refreshable analyses but filled only
                    // from the front. With 4 refreshable analyses of which 2 are exhibited, slots
                    // 0 and 1 hold those nodes and slots 2 and 3 stay null.
                    foreach (IDataItem analysisFileNode
                        in sortedCmdRefreshAnalyses)
                    {
                        if (analysisFileNode.DisplayPreferences.Exhibit)
                        {
                            currentlyExhibitedAnalyses[index++]
                                = analysisFileNode;
                        }
                    }

                    SelectAnalysisDialog selectDialog
                        = new SelectAnalysisDialog();

                    selectDialog.AnalysisFiles = sortedCmdRefreshAnalyses;
                    // The whole array, including any trailing null slots, is handed to the dialog
                    // as the preselection.
                    selectDialog.HighlightFiles = currentlyExhibitedAnalyses;
                    // TargetDialog switches the shared SelectAnalysisDialog into its refresh mode;
                    // the save handler below uses the same class with the save target.
                    selectDialog.TargetDialog
                        = SelectAnalysisTarget.SelectAnalysisRefreshTarget;

                    // Links the dialog to the help topic for choosing files to refresh, so the
                    // dialog's help shows that page.
                    this.InitializeOurHelp(
                        selectDialog,
                        QualHelpIds.SelectAnalysisFilesToRefresh_ID
                    );

                    selectDialog.ShowInTaskbar = false;

                    DialogResult dialogResult2
                        = selectDialog.ShowDialog();

                    // The refresh dialog confirms with DialogResult.Yes, not OK. Any other result,
                    // or a null selection, ends the handler without sending a command.
                    if (  dialogResult2 == DialogResult.Yes
                    &&    selectDialog.SelectedFiles != null
                    )
                    {
                        // Converts the chosen IDataItems to their ItemIDs in dialog order. Picking
                        // items whose ItemIDs are 7 and 9 gives {7, 9}.
                        int[] selectedAnalyses
                            = new int[selectDialog.SelectedFiles.Length];

                        index = 0;
                        for (; index < selectDialog.SelectedFiles.Length;
                            index++)
                        {
                            selectedAnalyses[index]
                                = selectDialog.SelectedFiles[index].ItemID;
                        }

                        CmdRefreshAcqDataFile cmdRefresh
                            = new CmdRefreshAcqDataFile(
                                m_AppManager,
                                selectedAnalyses
                            );

                        // The command description is the clicked tool's resolved tooltip text, the
                        // same source most handlers here use.
                        cmdRefresh.Description = e.Tool.ToolTipTextResolved;
                        SendSynchronouslyToAppLayer(cmdRefresh);
                    }
                }
                else
                {
                    // Reached when at most one analysis is refreshable and at most one is open. No
                    // dialog is shown, and null is passed in place of explicit IDs.
                    CmdRefreshAcqDataFile cmdRefresh
                        = new CmdRefreshAcqDataFile(
                            m_AppManager,
                            null
                        );

                    cmdRefresh.Description = e.Tool.ToolTipTextResolved;
                    SendSynchronouslyToAppLayer(cmdRefresh);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    ex.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Opens a DA method. From the treeview analysis popup it opens the method tied to the
        /// first highlighted analysis. From anywhere else it shows a file dialog and opens the
        /// first chosen .m path. In both cases it afterwards re-highlights the method settings
        /// node.
        /// </summary>
        private void MethodOpenMenuItem_Click(
            Object sender,
            ToolClickEventArgs e
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                // Runs before either branch, so it happens even when the user later cancels the
                // save prompt or the file dialog.
                SaveCurrentMethodSetttingNode();

                // If the method is open in the treeview then we will reload that same method again.
                // Otherwise, we'll display the open method dialog box and give the user a choice as to
                // what method to open.
                if (  e.Tool.OwningMenu != null
                && (e.Tool.OwningMenu as PopupMenuTool).Key
                        == "TreeviewAnalysisPopup"
                )
                {
                    // Only the first highlighted node is used. Any further highlighted analyses
                    // are ignored by this branch, and an empty highlight list makes the handler do
                    // nothing.
                    IDataItem[] treeObject
                        = m_PLState.AnalysisFileHighlightedNodes;

                    if (treeObject.Length > 0)
                    {
                        // This branch asks about saving every time, while the dialog branch asks
                        // only when MethodSaveNeeded is set. Cancel returns before any command is
                        // built.
                        DialogResult response = AskAndSaveMethod();

                        if (response == DialogResult.Cancel)
                        {
                           return;
                        }

                        // The method path is derived from this analysis's FilePath by
                        // QualUtilities, with 1 passed as the second argument.
                        IAnalysis analysisData = treeObject[0].DataObj
                            as IAnalysis;

                        // The finally turns AutoShowSettingsEditor back on even if building or
                        // sending the open command throws, so the flag never stays off after this
                        // handler.
                        try
                        {
                            // Do not rely on PSetMgr to sync the method node user settings
                            m_PLState.AutoShowSettingsEditor = false;
                            CmdOpenDAMethod cmdOpenDAMethod
                                = new CmdOpenDAMethod(
                                    m_AppManager,
                                    QualUtilities.
                                        GetResultDAMethodPathFromAnalysisPath(
                                            analysisData.FilePath,
                                            1
                                        )
                                );

                            cmdOpenDAMethod.Description
                                = e.Tool.ToolTipTextResolved;

                            SendSynchronouslyToAppLayer(cmdOpenDAMethod);

                            // After the open command returns, the method settings node named by
                            // m_PLState.MethodNodeName is highlighted again.
                            ChangeHighlightedMethodSettingsNode(
                                m_PLState.MethodNodeName
                            );
                        }
                        finally
                        {
                            m_PLState.AutoShowSettingsEditor = true;
                        }
                    }
                }
                else
                {
                    // The file-locations parameter set, looked up by key in m_AppManager, supplies
                    // the starting directory and the previous selection. It is overwritten with
                    // the new selection after the dialog closes.
                    PSetFileLocations psetFileLocations
                        = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations]
                            as PSetFileLocations;
                    string FileLocation = string.Empty;
                    string dirToStartInSource = string.Empty;

                    // The start directory is the parent of the first remembered method location;
                    // for example, C:\Data\A.m gives C:\Data. With no remembered location, the
                    // default method directory is used.
                    if  (psetFileLocations.MethodFileLocation.Count > 0)
                    {
                        FileLocation
                            = psetFileLocations.MethodFileLocation[0];
                        dirToStartInSource
                            = Directory.GetParent(FileLocation).FullName;
                    }
                    else
                    {
                        dirToStartInSource
                            = CoreUtilities.GetMethodDirectoryPath();
                    }

                    // The open control filters on *.m. Its initial selection is the remembered
                    // SelectedFiles, or an array holding one empty string when none are stored.
                    QualFileDialogMethodOpenControl openFilesControl
                        = new QualFileDialogMethodOpenControl();

                    if (psetFileLocations.SelectedFiles != null)
                    {
                        openFilesControl.Initialize(
                            Properties.Resources.MethodFilterString,
                            "*.m",
                            dirToStartInSource,
                            (string[])psetFileLocations.SelectedFiles.ToArray()
                        );
                    }
                    else
                    {
                        openFilesControl.Initialize(
                            Properties.Resources.MethodFilterString,
                            "*.m",
                            dirToStartInSource,
                            new string[] { string.Empty }
                        );
                    }

                    // Wraps openFilesControl in an Open-mode dialog whose title and help topic
                    // come from resources, starting in the directory chosen above.
                    ITallalorFileSelectionDialog tallalorDialog
                        = this.CreateFileDialogAndSetParameters(
                            true,
                            QualHelpIds.OpenMethodFile_ID,
                            Properties.Resources.OpenMethodTitle,
                            DialogMode.Open,
                            dirToStartInSource,
                            false,
                            openFilesControl
                        );

                    // This ShowDialog returns a bool. When it is false, psetFileLocations is left
                    // unchanged and no command is sent.
                    if (tallalorDialog.ShowDialog())
                    {
                        System.Diagnostics.Trace.WriteLineIf(
                            traceSwitch.TraceInfo,
                            "Open file (directory) "
                            + psetFileLocations.AnalysisFileLocation
                        );

                        // Cancel at this prompt returns before psetFileLocations is touched, so
                        // the previous selection survives.
                        if (m_PLState.MethodSaveNeeded)
                        {
                            DialogResult response = AskAndSaveMethod();

                            if (response == DialogResult.Cancel)
                            {
                                return;
                            }
                        }

                        // Both lists are cleared and then replaced by one new list. After the
                        // assignments below, SelectedFiles and MethodFileLocation refer to the
                        // same CoreList object, so a later change through one is seen through the
                        // other.
                        if (psetFileLocations.SelectedFiles != null)
                        {
                            psetFileLocations.SelectedFiles.Clear();
                        }
                        psetFileLocations.MethodFileLocation.Clear();
                        ICoreList<String> analyFiles = new CoreList<String>();

                        // Copies every path the dialog returned, in the dialog's order.
                        for (int i = 0; i < tallalorDialog.SelectedFilePaths.Length;
                            i++)
                        {
                            analyFiles.Add(tallalorDialog.SelectedFilePaths[i]);
                        }

                        psetFileLocations.SelectedFiles = analyFiles;
                        psetFileLocations.MethodFileLocation = analyFiles;

                        // set AnalysisFileLocation to the set analysis file's directory
                        // for later use when user does save operation
                        if (  psetFileLocations.SelectedFiles != null
                        && psetFileLocations.SelectedFiles[0] != null
                        )
                        {
                            System.Diagnostics.Trace.WriteLineIf(
                                traceSwitch.TraceInfo,
                                "Open Method file (directory)",
                                psetFileLocations.SelectedFiles[0]
                            );

                            try
                            {
                                // Do not rely on PSetMgr to sync the method node user settings
                                // for us on a Set Parameters'. We need control of this giving us
                                // the abiltity to undo a user settings change on an open of the
                                // Method and changing the form back to look as it was before we ate the
                                // user's settings change
                                m_PLState.AutoShowSettingsEditor = false;

                                // The updated file-locations set is sent through CmdSetParameters
                                // first, ahead of CmdOpenDAMethod. Its description is built from
                                // the set by m_PLMgrUtilities.
                                CmdSetParameters cmdSetParams
                                    = new CmdSetParameters(
                                        m_AppManager,
                                        new IParameterSet[]
                                        { psetFileLocations }
                                    );

                                cmdSetParams.Description
                                    = m_PLMgrUtilities.FormatDescription_CmdSetParams(
                                        psetFileLocations
                                    );
                                SendSynchronouslyToAppLayer(cmdSetParams);

                                // Only the first selected path is opened, even when the dialog
                                // returned several.
                                CmdOpenDAMethod cmdOpenDAMethod
                                    = new CmdOpenDAMethod(
                                        m_AppManager,
                                        psetFileLocations.SelectedFiles[0]
                                        as string
                                    );

                                cmdOpenDAMethod.Description
                                    = e.Tool.ToolTipTextResolved;

                                SendSynchronouslyToAppLayer(cmdOpenDAMethod);

                                // Same re-highlight step as the treeview branch, done while
                                // AutoShowSettingsEditor is still off.
                                ChangeHighlightedMethodSettingsNode(
                                    m_PLState.MethodNodeName
                                );
                            }
                            finally
                            {
                                m_PLState.AutoShowSettingsEditor = true;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    exception.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Save and Save As differ only in the flag passed to DoAppropriteMethodSave: false here,
        /// true in MethodSaveAsMenuItem_Click.
        /// </summary>
        private void MethodSaveMenuItem_Click(
            Object sender,
            ToolClickEventArgs e
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                DoAppropriteMethodSave(false);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    ex.Message
                );
                throw;
            }
            finally
            {
                // Unlike the other handlers, the finish trace here records the current thread's
                // hash code, formatted with the invariant culture, and the thread's name.
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    "QualForm::MethodSaveMenuItem_Click() finished, GetHashCode = "
                    + Thread.CurrentThread.GetHashCode().ToString(
                        CultureInfo.InvariantCulture.NumberFormat
                    )
                    + " name = "
                    + Thread.CurrentThread.Name
                );
            }
        }
        /// <summary>
        /// Saves analyses through CmdSaveAnalysesFiles by one of three routes. From the treeview
        /// popup it saves the highlighted analyses. From the main toolbar it saves with a null ID
        /// list and no dialog. From any other menu it shows a selection dialog when two or more
        /// analyses are open.
        /// </summary>
        private void AnalysisSaveMenuItem_Click(
            Object sender,
            ToolClickEventArgs e
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                // If the analysis is open in the treeview then we will save it.
                // Otherwise, we'll display the save dialog box and give the user a choice as
                // which analysis to save.
                if  (   e.Tool.OwningMenu != null
                    && (e.Tool.OwningMenu as PopupMenuTool).Key
                            == "TreeviewAnalysisPopup"
                    )
                {
                    // Treeview route: each highlighted node contributes its ItemID, in highlight
                    // order.
                    IDataItem[] treeObject
                        = m_PLState.AnalysisFileHighlightedNodes;
                    int numberOfEntries = 0;
                    // The ID array is sized to the highlighted count, so numberOfEntries ends
                    // equal to treeObject.Length. The check below only skips the save when nothing
                    // is highlighted.
                    int[] analysisIds = new int[treeObject.Length];

                    foreach (IDataItem analysisNode in treeObject)
                    {
                        analysisIds[numberOfEntries] = analysisNode.ItemID;
                        numberOfEntries++;
                    }

                    if (numberOfEntries > 0)
                    {
                        // Current zoom ranges are updated right before each save command is built,
                        // in all three routes.
                        UpdateCurrentZoomRanges();
                        CmdSaveAnalysesFiles cmdSaveAnalysesFiles
                            = new CmdSaveAnalysesFiles(
                                m_AppManager,
                                analysisIds
                            );

                        cmdSaveAnalysesFiles.Description
                            = e.Tool.ToolTipTextResolved;

                        SendSynchronouslyToAppLayer(cmdSaveAnalysesFiles);
                    }
                }
                else if  (e.Tool.OwningToolbar != null
                        && (e.Tool.OwningToolbar as UltraToolbar).Key
                                == "MainToolbarUltraToolbar"
                        )
                {
                    // Main toolbar route: no dialog, and the command gets null instead of IDs.
                    UpdateCurrentZoomRanges();
                    CmdSaveAnalysesFiles cmdSaveAnalysesFiles
                        = new CmdSaveAnalysesFiles(
                            m_AppManager,
                            null
                        );

                    cmdSaveAnalysesFiles.Description
                        = e.Tool.ToolTipTextResolved;

                    SendSynchronouslyToAppLayer(cmdSaveAnalysesFiles);
                }
                else
                {
                    // Menu route: the command stays null unless one of the cases below builds it,
                    // and a null command means nothing is saved.
                    CmdSaveAnalysesFiles cmdSaveAnalysesFiles = null;
                    IDataItem[] availableNodes
                        = m_PLState.AnalysisFileNodes;

                    // With one or no analysis open, the dialog is skipped and a null-ID command is
                    // built. With two or more, the user chooses.
                    if (availableNodes.Length > 1)
                    {
                        SelectAnalysisDialog applySaveDialog
                            = new SelectAnalysisDialog();

                        applySaveDialog.TargetDialog
                            = SelectAnalysisTarget.SelectAnalysisSaveTarget;
                        applySaveDialog.AnalysisFiles = availableNodes;
                        // Analyses that need saving are preselected in the dialog.
                        applySaveDialog.HighlightFiles
                            = m_PLState.AnalysisFileSaveNeededNodes;

                        InitializeOurHelp(
                            applySaveDialog,
                            QualHelpIds.ApplySaveDialog_ID
                        );

                        applySaveDialog.ShowInTaskbar = false;
                        DialogResult saveDialogResult
                            = applySaveDialog.ShowDialog();

                        // As with refresh, the save dialog confirms with DialogResult.Yes. Any
                        // other result leaves the command null.
                        if (  saveDialogResult == DialogResult.Yes
                        &&    applySaveDialog.SelectedFiles != null
                        )
                        {
                            Int32 index = 0;
                            Int32[] selectedAnalyses
                                = new Int32[applySaveDialog.SelectedFiles.Length];

                            foreach (IDataItem selectedAnalysis
                                in applySaveDialog.SelectedFiles
                            )
                            {
                                selectedAnalyses[index]
                                    = selectedAnalysis.ItemID;
                                index++;
                            }

                            // An empty selection leaves index at 0 and the command null, so the
                            // block below does nothing.
                            if (index > 0)
                            {
                                cmdSaveAnalysesFiles
                                    = new CmdSaveAnalysesFiles(
                                        m_AppManager,
                                        selectedAnalyses
                                    );
                            }
                        }
                    }
                    else
                    {
                        cmdSaveAnalysesFiles = new CmdSaveAnalysesFiles(
                            m_AppManager,
                            null
                        );
                    }

                    // In this route the zoom update runs only when a command will actually be
                    // sent.
                    if (cmdSaveAnalysesFiles != null)
                    {
                        UpdateCurrentZoomRanges();
                        cmdSaveAnalysesFiles.Description
                            = e.Tool.ToolTipTextResolved;

                        SendSynchronouslyToAppLayer(cmdSaveAnalysesFiles);
                    }
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    exception.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Shared worker for report items. settingsEditorKey picks which options editor the dialog
        /// hosts, and reportStyleType is passed unchanged to CmdGenerateReport.
        /// </summary>
        private void PrintReport_Click(
            Object sender,
            ToolClickEventArgs e,
            string settingsEditorKey,
            ReportStyleType reportStyleType
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                // From the treeview popup, the dialog preselects the highlighted analyses. From
                // anywhere else, it preselects every analysis whose exhibit flag is on.
                bool preselectAllExhibitedFileNodes = true;
                if (  e.Tool.OwningMenu != null
                && ((e.Tool.OwningMenu).Key
                            == "TreeviewAnalysisPopup"
                        )
                    )
                {
                    preselectAllExhibitedFileNodes = false;
                }

                int[] analysisIds = null;
                IDataItem dataItem = null;

                DialogResult dialogResult
                    = this.DisplaySelectAnalysisUIHostDialogBox_SettingsEditorKey(
                        settingsEditorKey,
                        preselectAllExhibitedFileNodes,
                        out analysisIds,
                        out dataItem
                    );

                // Only react when the user clicks OK.
                if (dialogResult == DialogResult.OK)
                {
                    // analysisIds is null when the dialog returned no selection. It is passed on
                    // unchanged, and the report command is sent asynchronously, unlike the save
                    // and refresh commands.
                    CmdGenerateReport cmdGenerateReport
                        = new CmdGenerateReport(
                            m_AppManager,
                            reportStyleType,
                            analysisIds
                        );

                    cmdGenerateReport.Description = e.Tool.ToolTipTextResolved;
                    this.SendAsyncToAppLayer(cmdGenerateReport);
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    exception.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Prints the method report. The user only edits report options; no analyses are selected.
        /// </summary>
        private void PrintMethodReport_Click(
            Object sender,
            ToolClickEventArgs e
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                // Shows the method-report options editor on its own. Changed parameter sets are
                // saved inside the helper only on OK.
                DialogResult dialogResult
                    = this.DisplayUIHostDialogBox_SettingsEditorKey(
                        PLState.KeyPrintQualMethodReportOptions
                    );

                // Only react when the user clicks OK.
                if (dialogResult == DialogResult.OK)
                {
                    // Uses the AcqMethodReport style with a null analysis list, and sends
                    // asynchronously like the other reports.
                    CmdGenerateReport cmdGenerateReport
                        = new CmdGenerateReport(
                            m_AppManager,
                            ReportStyleType.AcqMethodReport,
                            null
                        );

                    cmdGenerateReport.Description = e.Tool.ToolTipTextResolved;
                    this.SendAsyncToAppLayer(cmdGenerateReport);
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    exception.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Shows a dialog that combines an analysis list with the settings editor found for
        /// settingsEditorKey. On OK it saves changed parameter sets and returns the chosen analysis
        /// IDs. dataItem always returns the settings node found for the key, while analysisIds
        /// returns null on cancel or on an empty selection.
        /// </summary>
        private DialogResult DisplaySelectAnalysisUIHostDialogBox_SettingsEditorKey(
            string settingsEditorKey,
            bool preselectAllExhibitedFileNodes,
            out int[] analysisIds,
            out IDataItem dataItem
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                // analysisIds starts as null and is replaced only when OK yields at least one
                // selected item. That makes null the result for cancel, a null selection and an
                // empty selection alike.
                analysisIds = null;
                // This starting value is always overwritten by ShowDialog below.
                DialogResult retVal = DialogResult.OK;

                IDataItem[] availableAnalysisFileNodes
                    = m_PLState.AnalysisFileNodes;

                IDataItem[] highlightedAnalysesFileNodes = null;

                // Picks the preselection: exhibit-on nodes when preselectAllExhibitedFileNodes is
                // true, otherwise the nodes currently highlighted in the tree.
                if (preselectAllExhibitedFileNodes)
                {
                    highlightedAnalysesFileNodes
                        = m_PLState.AnalysisFileExhibitOnNodes;
                }
                else
                {
                    highlightedAnalysesFileNodes
                        = m_PLState.AnalysisFileHighlightedNodes;
                }

                // The first app settings node registered for the key is returned to the caller
                // through dataItem. Its DataObj supplies the editor hosted in the dialog.
                dataItem
                    = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(
                        settingsEditorKey
                      );

                ISettingsEditorItem settingsEditorItem
                    = dataItem.DataObj
                        as ISettingsEditorItem;

                // The dialog hosts the settings editor and uses the form's help namespace for its
                // help.
                SelectAnalysisAndUIHostDialog dialog
                    = new SelectAnalysisAndUIHostDialog(
                        settingsEditorItem,
                        this.m_helpProvider.HelpNamespace
                      );

                // The analysis list and preselection are set through the ISelectAnalysis interface
                // the dialog implements.
                ISelectAnalysis selectAnalysisIface = dialog;
                selectAnalysisIface.AnalysisFiles
                    = availableAnalysisFileNodes;
                selectAnalysisIface.HighlightFiles
                    = highlightedAnalysesFileNodes;

                this.SetRightClickMenu(dialog);

                dialog.ShowButtons = DialogButtons.Cancel | DialogButtons.OK;
                dialog.ShowInTaskbar = false;
                retVal = dialog.ShowDialog();

                // Parameter sets edited in the dialog are pushed back only on OK. Cancel discards
                // them, and analysisIds stays null.
                if (retVal == DialogResult.OK)
                {
                    // Synch any changed PSets with the PSetMgr
                    this.SaveChangedPSets(
                        dialog.ParameterSets
                    );

                    // Collects ItemIDs in selection order; selecting items with IDs 3 and 5 gives
                    // {3, 5}.
                    if (selectAnalysisIface.SelectedFiles != null)
                    {
                        List<int> tempIDs = new List<int>();
                        foreach (IDataItem item
                            in selectAnalysisIface.SelectedFiles
                        )
                        {
                            tempIDs.Add(item.ItemID);
                        }
                        if (tempIDs.Count != 0)
                        {
                            analysisIds = tempIDs.ToArray();
                        }
                    }
                }
                return retVal;
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    exception.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Same flow as the helper above, but without an analysis list: it finds the settings node
        /// for the key, hosts its editor with OK and Cancel, and saves changed parameter sets only
        /// on OK.
        /// </summary>
        private DialogResult DisplayUIHostDialogBox_SettingsEditorKey(
            string settingsEditorKey
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                DialogResult retVal = DialogResult.OK;

                IDataItem dataItem
                    = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(
                        settingsEditorKey
                      );

                ISettingsEditorItem settingsEditorItem
                    = dataItem.DataObj
                        as ISettingsEditorItem;

                UIHostDialog dialog
                    = new UIHostDialog((ISettingsEditorItem)settingsEditorItem,
                          this.m_helpProvider.HelpNamespace);
                dialog.ShowButtons = DialogButtons.Cancel | DialogButtons.OK;
                this.SetRightClickMenu(dialog);

                dialog.ShowInTaskbar = false;

                retVal = dialog.ShowDialog();

                if (retVal == DialogResult.OK)
                {
                    // Synch any changed PSets with the PSetMgr
                    this.SaveChangedPSets(
                        dialog.ParameterSets
                    );
                }
                return retVal;
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    exception.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Exports data for the chosen analyses using the settings editor attached to the clicked
        /// menu item. The command is sent asynchronously after the options dialog is confirmed with
        /// OK.
        /// </summary>
        private void Export_Click(
            object sender,
            ToolClickEventArgs e
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                bool preselectAllExhibitedFileNodes = true;

                // Export items sit one level down in a submenu. The treeview check therefore looks
                // at the owning menu's own owning menu, not at the tool's menu.
                PopupMenuTool menu = e.Tool.OwningMenu;

                if (  menu.OwningMenu != null
                &&    menu.OwningMenu.Key == "TreeviewAnalysisPopup"
                )
                {
                    preselectAllExhibitedFileNodes = false;
                }

                int[] analysisIds = null;
                IDataItem dataItem = null;
                // The tool's Tag carries an IUIMenuTag whose IDataItem holds the settings editor.
                // Its SettingsEditorKey chooses the editor shown in the selection dialog.
                IUIMenuTag itemTag
                    = e.Tool.SharedProps.Tag as IUIMenuTag;

                ISettingsEditorItem settingsEditorItem
                    = itemTag.IDataItem.DataObj as ISettingsEditorItem;

                DialogResult dialogResult
                    = this.DisplaySelectAnalysisUIHostDialogBox_SettingsEditorKey(
                        settingsEditorItem.SettingsEditorKey,
                        preselectAllExhibitedFileNodes,
                        out analysisIds,
                        out dataItem
                    );

                // Only react when the user clicks OK.
                if (dialogResult == DialogResult.OK)
                {
                    // Zoom ranges are updated before the export command is built, as they are
                    // before saves.
                    UpdateCurrentZoomRanges();
                    SettingsEditorItem myEditorItem
                        = settingsEditorItem as SettingsEditorItem;

                    // The export uses the editor's first run-button operation. The true argument
                    // is passed through as is, and analysisIds may be null.
                    CmdExport cmdExport = new CmdExport(
                        m_AppManager,
                        analysisIds,
                        true,
                        myEditorItem.RunButtonOperations[0]
                    );

                    SendAsyncToAppLayer(cmdExport);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    ex.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Imports compounds from CEF files chosen in a standard OpenFileDialog. The files are
        /// handed to a CmdOpenCefFile sent synchronously.
        /// </summary>
        private void ImportCompoundMenu_Click(
            Object sender,
            ToolClickEventArgs e
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                // get all the cef files the user wants to import
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // Title and filter label come from resource strings. The filter pairs that label
                // with the *.cef pattern.
                openFileDialog.Title = BaseUtilities.GetResourceString(
                    "ImportCompound",
                    true
                );

                StringBuilder filter = new StringBuilder();
                filter.Append(
                    BaseUtilities.GetResourceString(
                        "CEFFiles",
                        true
                    )
                    + "|*.cef||"
                );
                openFileDialog.Filter = filter.ToString();

                DialogResult dialogResult = openFileDialog.ShowDialog();

                if (dialogResult == DialogResult.OK)
                {
                    // Multiselect is left at its default of false, so FileNames holds the single
                    // file the user picked.
                    CmdOpenCefFile cmsOpenCefFile
                        = new CmdOpenCefFile(
                            m_AppManager,
                            openFileDialog.FileNames
                        );

                    cmsOpenCefFile.Description = e.Tool.ToolTipTextResolved;
                    SendSynchronouslyToAppLayer(cmsOpenCefFile);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    ex.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Same as Save but with true passed to DoAppropriteMethodSave.
        /// </summary>
        private void MethodSaveAsMenuItem_Click(
            Object sender,
            ToolClickEventArgs e
        )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Start
                );

                DoAppropriteMethodSave(true);
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceError,
                    TraceMessages.Caught,
                    exception.Message
                );
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(
                    traceSwitch.TraceInfo,
                    TraceMessages.Finish
                );
            }
        }

        /// <summary>
        /// Opens the QualDA3.chm help file, resolved by HelpUtilities from the "help" location, at
        /// its table of contents. This handler has no tracing wrapper.
        /// </summary>
        private void HelpReportDesignerMenuItem_Click(
            Object sender,
            ToolClickEventArgs e
        )
        {
            string filepath = string.Empty;
            filepath = HelpUtilities.GetHelpFile(
                          "QualDA3.chm"
                          ,
                          "help"
                       );
            Help.ShowHelp(
                this,
                filepath,
                HelpNavigator.TableOfContents
            );
        }

        /// <summary>
        /// Opens the chemical data dictionary editor on the sequence-matching sequence list. On OK
        /// it marks the dictionary as needing save, saves the custom dictionary and pushes the
        /// edited list back through CmdSetParameters. Cancel changes nothing. This handler has no
        /// tracing wrapper.
        /// </summary>
        private void OpenChemicalDataDictionaryEditorMenuItem_Click(
            object sender,
            ToolClickEventArgs e
        )
        {
            // This is the key for the element that we use in the Sequence Matching Options
            // to understand what the user wants to do -- fairly cheesy but it works.
            // The order of these items is important as their order must match the constants in the
            // EditChemicalDataDictionaryDialog class.
            // These are also the help IDs.

            string[] buttonKeys
                = new string[] {
                    ( (int)QualHelpIds
                    .SequenceMatchingOptionEditDictionary_ImportCEF_ID
                    )
                    .ToString(CultureInfo.InvariantCulture)
                    ,
                    ( (int)QualHelpIds
                    .SequenceMatchingOptionEditDictionary_ExportCEF_ID
                    )
                    .ToString(CultureInfo.InvariantCulture)
                    ,
                    ( (int)QualHelpIds
                    .SequenceMatchingOptionEditDictionary_ImportUsageCEF_ID
                    )
                    .ToString(CultureInfo.InvariantCulture)
                    ,
                    ( (int)QualHelpIds
                    .SequenceMatchingOptionEditDictionary_ExportUsageCEF_ID
                    )
                    .ToString(CultureInfo.InvariantCulture)
                    ,
                    ( (int)QualHelpIds
                    .SequenceMatchingOptionEditDictionary_SearchDictionary_ID
                    )
                    .ToString(CultureInfo.InvariantCulture)
                    ,
                };

            // Reads the sequence list parameter set without validation and casts it with as.
            IPSetSequenceList pSetSequenceList
                = m_AppManager.GetParameterSetNoValidate(
                (string)QualDAMethod.ParamKeySequenceMatching_Sequences
                )
                as IPSetSequenceList;

            // The editor receives the help namespace and the button keys, which are help IDs
            // formatted as invariant-culture integers.
            EditChemDataDictionaryDialog chemDataDictEditor
                = new EditChemDataDictionaryDialog(
                          this.m_helpProvider.HelpNamespace,
                          buttonKeys
                      );

            // The editor works on this parameter set; after OK its PSetSequenceList is what gets
            // sent back.
            chemDataDictEditor.PSetSequenceList = pSetSequenceList;

            DialogResult dialogResult
                = chemDataDictEditor.ShowDialog();

            // Only react when the user clicks OK.
            if (dialogResult == DialogResult.OK)
            {
                // These steps run only on OK, in this order: set the save-needed flag, save the
                // custom dictionary, then send the parameter set to the application layer.
                this.m_PLState.ChemDataDictionarySaveNeeded = true;
                ChemDataDictionaryStore.Dictionary.SaveCustomDataDictionary();

                // Do this so that the frame work stuff here gets synched
                // with is in the persistent PSetSequenceList object.
                IParameterSet[] passToSetParams
                    = new IParameterSet[] { chemDataDictEditor.PSetSequenceList };

                CmdSetParameters cmdSetParams
                    = new CmdSetParameters(
                        m_AppManager,
                        passToSetParams
                    );

                // The description is formatted from the same single-element parameter set array
                // that is sent.
                cmdSetParams.Description
                    = m_PLMgrUtilities.FormatDescription_CmdSetParams(
                        passToSetParams
                    );

                SendSynchronouslyToAppLayer(cmdSetParams);
            }
        }
        #endregion
    }
}
