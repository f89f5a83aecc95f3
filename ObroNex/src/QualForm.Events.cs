/*
 * Handles menu and toolbar clicks on the main analysis window: opening the report template folder
 * in an external spreadsheet program, showing or hiding groups of table columns, closing some or
 * all analysis files, exiting, restoring the default layout and locking the docked panes. The
 * close and exit handlers share one pattern: when m_PLState reports unsaved results, the message
 * preferences parameter set decides whether to save silently, discard silently, or ask through
 * AskUserDialog, and any changed checkbox choice is written back as a CmdSetParameters command.
 * Actual work is done by building command objects, giving each a description (usually the clicked
 * tool's tooltip) and passing them to SendSynchronouslyToAppLayer, so a save is sent before the
 * close that follows it. Every close command is bracketed by turning AutoShowSettingsEditor off
 * and restoring it in a finally block. After closing, the chromatogram plot's Selection mouse tool
 * is put back to Zoom.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.UI.PSetViews;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region QualForm_Events sub-class

    /// <summary>
    /// This is the enhanced Main form class for presentation layer
    /// This form initiatializes the events used for the menu items, toolbar events, and also
    /// defines the Graphical User Interface.
    /// </summary>
    partial class QualForm : Form
    {
        #region event handlers

        /// <summary>
        /// Opens up Excel to allow editing of report templates.
        /// </summary>
        private void OpenReportTemplateEditorMenuItem_Click(object sender,
            ToolClickEventArgs e)
        {
            // foundIt turns true only when at least one template was found and the program was
            // started with the folder argument; in every other case the fallback at the end starts
            // the program with no arguments.
            bool foundIt = false;

            // So we can get the path of the currently set report templates folder.

            IPSetReportTemplateSelection ps = m_AppManager.GetParameterSet(QualDAMethod.ParamKeyReportStyleselection)
                                                                    as IPSetReportTemplateSelection;
            // The parameter set is fetched with an "as" cast, so a missing set or one of another
            // type gives null and leads straight to the plain launch without a folder.
            if (ps != null)
            {
                // If this folder does not exist, Directory.GetFiles below throws
                // DirectoryNotFoundException, and with no catch in this handler the exception
                // leaves it.
                string path = ps.ReportTemplateFolderPath;

                // Excel runs without feedback to us.  We don't know if it opened it.

                //Excel's .xlt templates can have Excel-specifics, such as logo or buttons.
                //.xlt templates contain no data referencing to .d; they are created to 
                //streamline styling aspect of visualization of query results as tables.
                //.xltx templates are Excel's xml specific files.
                string[] templatesFiles = Directory.GetFiles(path, "*.xlt*");

                // The "*.xlt*" pattern matches both .xlt and .xltx files; the file list is used
                // only for its length, so a single template of either kind is enough for the
                // folder to be passed.
                if (templatesFiles.Length > 0)
                {
                    // Builds the argument as /p followed by the quoted folder; for a folder
                    // D:\Report Templates the argument becomes /p "D:\Report Templates", and the
                    // quotes keep a path with spaces as one argument.
                    StringBuilder arg = new StringBuilder("/p ");
                    arg.Append('\"');
                    arg.Append(path);
                    arg.Append('\"');
                    foundIt = true;
                    // Process.Start returns as soon as the process is launched, without waiting,
                    // and its return value is dropped, so nothing here learns whether the
                    // templates actually opened.
                    Process.Start("Excel.exe", arg.ToString());
                }
            }

            if (!foundIt)
            {
                // Reached when the parameter set was missing or the folder held no matching
                // templates; the program then opens with no folder.
                System.Diagnostics.Process.Start("Excel.exe");
            }
        }

        /// <summary>
        /// Translates a ColumnsGroup value into the category string used by the table display and
        /// hands it, with the show flag, to the wrapper's table. The finally block writes the
        /// Finish trace on every exit, including the early return for a null wrapper.
        /// </summary>
        private void DisplayGroupOfColumns_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper, ColumnsGroup columnsGroup, bool show)
        {
            try
            {
                if (wrapper == null)
                {
                    return;
                }
                // A group other than the four cases below leaves columnCategory as string.Empty,
                // and that value is still passed to HideColumnsByCategory.
                string columnCategory = string.Empty;
                switch (columnsGroup)
                {
                    case ColumnsGroup.MFG:
                        columnCategory = Compound.c_MFG;
                        break;

                    case ColumnsGroup.DB:
                        columnCategory = Compound.c_DB;
                        break;

                    case ColumnsGroup.Library:
                        columnCategory = Compound.c_LibSearch;
                        break;

                    case ColumnsGroup.Sequence:
                        columnCategory = Compound.c_Bio;
                        break;
                }

                // The show argument is passed through unchanged as HideColumnsByCategory's second
                // argument; what true and false do there is decided by that method.
                wrapper.IUITableDisplay.HideColumnsByCategory(columnCategory, show);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Event handler for "Analysis > Close All Files" menu item.
        /// </summary>
        private void CloseAllFiles_Click(object sender, ToolClickEventArgs e)
        {
            // The catch only logs the message and rethrows with a bare throw, so the original
            // stack trace is kept and the caller still sees the exception; the finally logs Finish
            // whether or not it succeeded.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // Check if any changes needed to be saved, and bring up the save dialog

                if (m_PLState.AnalysisSaveNeeded)
                {
                    // The initial Yes is replaced on every path. When ResultsSuppressMessage is
                    // set, the stored choice alone decides with no dialog: ResultsSaveAsNeeded
                    // true gives Yes (save), false gives No (close without saving).
                    DialogResult result = DialogResult.Yes;

                    // The preferences are looked up through the manager's indexer with an "as"
                    // cast to PSetMessagePreferences.
                    PSetMessagePreferences messagepref = m_AppManager[QualAppSettingsMethod.ParamKeyMessagePreferences] as PSetMessagePreferences;

                    if (messagepref.ResultsSuppressMessage == true)
                    {
                        if (messagepref.ResultsSaveAsNeeded == true)
                        {
                            result = DialogResult.Yes;
                        }
                        else
                        {
                            result = DialogResult.No;
                        }

                    }
                    else
                    {

                        // invoke a save dialog that will update the settings

                        AskUserDialog auw = new AskUserDialog(Resources.String_Save, Resources.String_AskSaveAnalysisResults, true);
                        // The dialog is preloaded with the stored preference values, so its
                        // checkboxes show the current settings; after it closes the two values are
                        // compared with what the user left ticked.
                        auw.CheckBoxSuppress = messagepref.ResultsSuppressMessage;
                        auw.CheckboxSaveAsNeeded = messagepref.ResultsSaveAsNeeded;
                        auw.ShowInTaskbar = false;
                        result = auw.ShowDialog();
                        // On Cancel the checkbox values are not written back, so a cancelled
                        // dialog leaves the preferences as they were.
                        if (result != DialogResult.Cancel)
                        {
                            // A command is sent only when at least one checkbox differs from the
                            // stored value; unchanged preferences produce no CmdSetParameters.
                            if (messagepref.ResultsSuppressMessage != auw.CheckBoxSuppress || messagepref.ResultsSaveAsNeeded != auw.CheckboxSaveAsNeeded)
                            {
                                messagepref.ResultsSuppressMessage = auw.CheckBoxSuppress;
                                messagepref.ResultsSaveAsNeeded = auw.CheckboxSaveAsNeeded;

                                CmdSetParameters setParamsCmd1 = new CmdSetParameters(
                                  m_AppManager,
                                  new IParameterSet[] { messagepref });
                                setParamsCmd1.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(messagepref);

                                // Can't use default ToolTip, since this operation will differ from toolbar
                                SendSynchronouslyToAppLayer(setParamsCmd1);
                            }
                        }
                    }

                    // Cancel stops the whole operation: nothing is saved and no file is closed.
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }

                    // Only Yes saves; No falls through to the close. UpdateCurrentZoomRanges is
                    // called before the save command is built, and the null item list here is the
                    // form used when every file is closed, where the partial-close paths pass an
                    // array of ItemIDs.
                    if (result == DialogResult.Yes)
                    {
                        UpdateCurrentZoomRanges();
                        CmdSaveAnalysesFiles cmd = new CmdSaveAnalysesFiles(m_AppManager, null);
                        cmd.Description = e.Tool.ToolTipTextResolved;       // Set Tooltip as Command's Description
                        SendSynchronouslyToAppLayer(cmd);
                    }
                }

                // turn off mouse mode

                if ((m_chromResultsWrapper.Exists) &&
                  (m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.Selection))
                {
                    // The mouse tool is switched from Selection to Zoom before the close is sent,
                    // whether or not a save happened; any other tool is left as it is.
                    m_chromResultsWrapper.IQualPlotControlBase.MouseTool = MouseTool.Zoom;
                }

                // close all analysis files

                // Turn off the auto displaying of the settings editor. We don't want the
                //  other files to be selected bringing up a new settings editor

                try
                {
                    // AutoShowSettingsEditor is restored in the finally block, so an exception
                    // from the close command cannot leave automatic display of the settings editor
                    // turned off.
                    m_PLState.AutoShowSettingsEditor = false;

                    CmdCloseAllFiles cmd = new CmdCloseAllFiles(m_AppManager, null);
                    cmd.Description = e.Tool.ToolTipTextResolved;       // Set Tooltip as Command's Description

                    SendSynchronouslyToAppLayer(cmd);
                }
                finally
                {
                    m_PLState.AutoShowSettingsEditor = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Event handler for "Analysis > Close Analysis Files" menu item.
        /// </summary>
        private void CloseAnalysisFiles_Click(object sender, ToolClickEventArgs e)
        {
            // Chooses among three paths: a click from the tree view popup closes the highlighted
            // files; otherwise, with two or more files loaded the user picks files in
            // SelectAnalysisDialog; with one or none it behaves like Close All. Each path can save
            // first, closes, and resets the mouse tool when no files remain.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The null check on OwningMenu comes first, so a tool that does not belong to a
                // menu (a toolbar button) takes the else path instead of dereferencing null; only
                // the popup keyed "TreeviewAnalysisPopup" acts on highlighted nodes.
                if (((e.Tool.OwningMenu != null && e.Tool.OwningMenu.Key == "TreeviewAnalysisPopup")))
                {
                    // In this path the need to save comes from the highlighted files alone, not
                    // from the analysis-wide AnalysisSaveNeeded flag the other paths check.
                    IDataItem[] analysisFilesThatNeedSaving = m_PLState.AnalysisFileHighlightedNodesNeedSaving;
                    bool saveNeeded = analysisFilesThatNeedSaving.Length > 0;
                    // Close all highlighted files

                    IDataItem[] idataItems = m_PLState.AnalysisFileHighlightedNodes;
                    // Copies each highlighted item's ItemID into items; for two highlighted files
                    // with IDs 3 and 7, items is {3, 7} and count ends at 2. count always ends
                    // equal to the array length, so count > 0 just means something is highlighted.
                    int count = 0;
                    int[] items = new int[idataItems.Length];
                    foreach (IDataItem item in idataItems)
                    {
                        items[count] = item.ItemID;
                        count++;
                    }

                    // With nothing highlighted, neither this block nor the close block below runs
                    // and the click does nothing.
                    if (count > 0)
                    {
                        if (saveNeeded)
                        {
                            // Same save decision as in Close All: stored preferences decide
                            // silently when messages are suppressed, otherwise AskUserDialog asks
                            // and any changed checkbox choices are sent back.
                            DialogResult result = DialogResult.Yes;

                            PSetMessagePreferences messagepref = m_AppManager[QualAppSettingsMethod.ParamKeyMessagePreferences] as PSetMessagePreferences;

                            if (messagepref.ResultsSuppressMessage == true)
                            {
                                if (messagepref.ResultsSaveAsNeeded == true)
                                {
                                    result = DialogResult.Yes;
                                }
                                else
                                {
                                    result = DialogResult.No;
                                }
                            }
                            else
                            {
                                // invoke a save dialog that will update the settings

                                AskUserDialog auw = new AskUserDialog(Resources.String_Save, Resources.String_AskSaveAnalysisResults, true);
                                auw.CheckBoxSuppress = messagepref.ResultsSuppressMessage;
                                auw.CheckboxSaveAsNeeded = messagepref.ResultsSaveAsNeeded;
                                auw.ShowInTaskbar = false;
                                result = auw.ShowDialog();
                                if (result != DialogResult.Cancel)
                                {
                                    if (messagepref.ResultsSuppressMessage != auw.CheckBoxSuppress || messagepref.ResultsSaveAsNeeded != auw.CheckboxSaveAsNeeded)
                                    {
                                        messagepref.ResultsSuppressMessage = auw.CheckBoxSuppress;
                                        messagepref.ResultsSaveAsNeeded = auw.CheckboxSaveAsNeeded;

                                        CmdSetParameters setParamsCmd1 = new CmdSetParameters(
                                          m_AppManager,
                                          new IParameterSet[] { messagepref });
                                        setParamsCmd1.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(messagepref);

                                        // Can't use default ToolTip, since this operation will differ from toolbar
                                        SendSynchronouslyToAppLayer(setParamsCmd1);
                                    }
                                }
                            }

                            // Cancel returns before the close block, so none of the highlighted
                            // files is closed.
                            if (result == DialogResult.Cancel)
                            {
                                return;
                            }

                            if (result == DialogResult.Yes)
                            {
                                UpdateCurrentZoomRanges();
                                // Unlike Close All, only the highlighted files' IDs are passed, so
                                // the save is limited to them.
                                CmdSaveAnalysesFiles cmd = new CmdSaveAnalysesFiles(m_AppManager, items);
                                cmd.Description = e.Tool.ToolTipTextResolved;       // Set Tooltip as Command's Description
                                SendSynchronouslyToAppLayer(cmd);
                            }

                        }
                    }

                    // Reached after No, after a Yes save, or when nothing needed saving, because
                    // Cancel has already returned; the close uses the same ID array as the save.
                    if (count > 0)
                    {
                        // Turn off the auto displaying of the settings editor. We don't want the
                        //  other files to be selected bringing up a new settings editor

                        try
                        {
                            m_PLState.AutoShowSettingsEditor = false;

                            CmdCloseAllFiles cmd = new CmdCloseAllFiles(m_AppManager, items);
                            cmd.Description = e.Tool.ToolTipTextResolved;       // Set Tooltip as Command's Description

                            SendSynchronouslyToAppLayer(cmd);
                        }
                        finally
                        {
                            // Restored in finally, as in Close All, so the flag is back on even if
                            // the close throws.
                            m_PLState.AutoShowSettingsEditor = true;
                        }

                        // no files left, turn off mouse mode

                        idataItems = m_PLState.AnalysisFileNodes;
                        // AnalysisFileNodes is read again after the close so the test sees the
                        // files that remain; the mouse tool is reset only when the last file has
                        // gone.
                        if (idataItems.Length == 0)
                        {
                            if ((m_chromResultsWrapper.Exists) &&
                              (m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.Selection))
                            {
                                m_chromResultsWrapper.IQualPlotControlBase.MouseTool = MouseTool.Zoom;
                            }
                        }
                    }
                }
                else
                {
                    // If any analysis files are loaded, ask the user which files to close

                    IDataItem[] idataItems = m_PLState.AnalysisFileNodes;

                    // result starts as Cancel; in the multi-file path it is replaced by the
                    // dialog's own result, and in the single-file path it is always set before
                    // use.
                    DialogResult result = DialogResult.Cancel;

                    // With two or more files loaded the user chooses which to close; with one file
                    // or none, the else branch closes everything after the usual save check.
                    if (idataItems.Length > 1)
                    {
                        SelectAnalysisDialog sad = new SelectAnalysisDialog();
                        sad.TargetDialog = SelectAnalysisTarget.Close;
                        sad.AnalysisFiles = idataItems;
                        // Every loaded file is both offered and highlighted, so the dialog opens
                        // with all files marked.
                        sad.HighlightFiles = idataItems;

                        // Attaches the help topic for the close-files dialog before it is shown.
                        InitializeOurHelp(sad, QualHelpIds.AnalysisDialogCloseFiles);

                        sad.ShowInTaskbar = false;
                        // In this path the dialog's result alone decides: Yes saves and then
                        // closes the selected files, No closes them without saving, and any other
                        // result closes nothing. No message preferences or AnalysisSaveNeeded
                        // check are consulted here.
                        result = sad.ShowDialog();

                        //now that we have the indexes used to close the files, clear the wrappers selected items

                        if (sad.SelectedFiles != null)
                        {
                            // A null SelectedFiles skips everything; an empty array gives count 0
                            // with the same result.
                            int count = 0;
                            int[] items = new int[sad.SelectedFiles.Length];
                            foreach (IDataItem item in sad.SelectedFiles)
                            {
                                items[count] = item.ItemID;
                                count++;
                            }

                            if (count > 0)
                            {
                                if (result == DialogResult.Yes)
                                {
                                    UpdateCurrentZoomRanges();
                                    CmdSaveAnalysesFiles cmd = new CmdSaveAnalysesFiles(m_AppManager, items);
                                    cmd.Description = e.Tool.ToolTipTextResolved;       // Set Tooltip as Command's Description

                                    SendSynchronouslyToAppLayer(cmd);
                                }

                                // The close uses the same ID array as the save, so exactly the
                                // files chosen in the dialog are closed.
                                if (result == DialogResult.Yes || result == DialogResult.No)
                                {
                                    // Turn off the auto displaying of the settings editor. We don't want the
                                    //  other files to be selected bringing up a new settings editor

                                    try
                                    {
                                        m_PLState.AutoShowSettingsEditor = false;
                                        CmdCloseAllFiles cmd = new CmdCloseAllFiles(m_AppManager, items);
                                        cmd.Description = e.Tool.ToolTipTextResolved;       // Set Tooltip as Command's Description

                                        SendSynchronouslyToAppLayer(cmd);
                                    }
                                    finally
                                    {
                                        m_PLState.AutoShowSettingsEditor = true;
                                    }

                                    // no files left, turn off mouse mode

                                    idataItems = m_PLState.AnalysisFileNodes;
                                    // Re-read after the close so the test reflects the files still
                                    // loaded; only an empty list resets the mouse tool.
                                    if (idataItems.Length == 0)
                                    {
                                        if ((m_chromResultsWrapper.Exists) &&
                                          (m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.Selection))
                                        {
                                            m_chromResultsWrapper.IQualPlotControlBase.MouseTool = MouseTool.Zoom;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Check if layout changes have been made by the user, and bring up the save dialog

                        if (m_PLState.AnalysisSaveNeeded)
                        {
                            // Reached with one or no files loaded and unsaved results; the
                            // preference-driven save decision is the same as in Close All.
                            PSetMessagePreferences messagepref = m_AppManager[QualAppSettingsMethod.ParamKeyMessagePreferences] as PSetMessagePreferences;

                            result = DialogResult.Yes;

                            if (messagepref.ResultsSuppressMessage == true)
                            {
                                if (messagepref.ResultsSaveAsNeeded == true)
                                {
                                    result = DialogResult.Yes;
                                }
                                else
                                {
                                    result = DialogResult.No;
                                }
                            }
                            else
                            {
                                // invoke a save dialog that will update the settings

                                AskUserDialog auw = new AskUserDialog(Resources.String_Save, Resources.String_AskSaveAnalysisResults, true);
                                auw.CheckBoxSuppress = messagepref.ResultsSuppressMessage;
                                auw.CheckboxSaveAsNeeded = messagepref.ResultsSaveAsNeeded;
                                auw.ShowInTaskbar = false;
                                result = auw.ShowDialog();
                                if (result != DialogResult.Cancel)
                                {
                                    if (messagepref.ResultsSuppressMessage != auw.CheckBoxSuppress || messagepref.ResultsSaveAsNeeded != auw.CheckboxSaveAsNeeded)
                                    {
                                        messagepref.ResultsSuppressMessage = auw.CheckBoxSuppress;
                                        messagepref.ResultsSaveAsNeeded = auw.CheckboxSaveAsNeeded;

                                        CmdSetParameters setParamsCmd1 = new CmdSetParameters(
                                          m_AppManager,
                                          new IParameterSet[] { messagepref });
                                        setParamsCmd1.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(messagepref);

                                        // Can't use default ToolTip, since this operation will differ from toolbar
                                        SendSynchronouslyToAppLayer(setParamsCmd1);
                                    }
                                }
                            }

                            // Cancel ends the handler with nothing saved or closed.
                            if (result == DialogResult.Cancel)
                            {
                                return;
                            }

                            if (result == DialogResult.Yes)
                            {
                                UpdateCurrentZoomRanges();
                                // A null item list again, matching the close-all command sent
                                // below.
                                CmdSaveAnalysesFiles cmd = new CmdSaveAnalysesFiles(m_AppManager, null);
                                cmd.Description = e.Tool.ToolTipTextResolved;       // Set Tooltip as Command's Description
                                SendSynchronouslyToAppLayer(cmd);
                            }
                        }
                        else
                        {
                            // Nothing needs saving, so result is forced to No, which lets the
                            // close below run without any prompt; the close command is sent even
                            // when no file is loaded.
                            result = DialogResult.No;
                        }

                        // Only Cancel can skip this close, and that case has already returned, so
                        // every path reaching here closes all files.
                        if (result == DialogResult.Yes || result == DialogResult.No)
                        {
                            // close all analysis files

                            // Turn off the auto displaying of the settings editor. We don't want the
                            //  other files to be selected bringing up a new settings editor

                            try
                            {
                                m_PLState.AutoShowSettingsEditor = false;

                                CmdCloseAllFiles cmd = new CmdCloseAllFiles(m_AppManager, null);
                                cmd.Description = e.Tool.ToolTipTextResolved;       // Set Tooltip as Command's Description
                                SendSynchronouslyToAppLayer(cmd);
                            }
                            finally
                            {
                                m_PLState.AutoShowSettingsEditor = true;
                            }

                            // no files left, turn off mouse mode

                            idataItems = m_PLState.AnalysisFileNodes;
                            // When no files remain, a Selection mouse tool is put back to Zoom;
                            // other tools are not changed.
                            if (idataItems.Length == 0)
                            {
                                if ((m_chromResultsWrapper.Exists) &&
                                  (m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.Selection))
                                {
                                    m_chromResultsWrapper.IQualPlotControlBase.MouseTool = MouseTool.Zoom;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Event handler for "File > Exit" menu item.
        /// </summary>
        private void ExitMenuItem_Click(object sender, System.EventArgs e)
        {
            // Runs from the Exit menu and also from the form's FormClosing event, which is why it
            // takes a plain EventArgs and checks the sender. The steps run in order:
            // outstanding-message check, leaving any add or subtract mode, saving results, saving
            // the method, then saving the data dictionary and window settings and sending the exit
            // command. A Cancel from any check stops the exit.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // result starts as No; each later step checks for Cancel, so a single Cancel
                // anywhere skips the remaining prompts and aborts the exit.
                DialogResult result = DialogResult.No;

                // An outstanding message shows m_OutstandingError and forces Cancel; the mode
                // reset below still runs, but both save prompts are skipped and the exit is
                // aborted.
                if (m_PLState.MessageOutstanding)
                {
                    MessageBox.Show(m_OutstandingError, m_AssemblyTitle);
                    result = DialogResult.Cancel;
                }

                // If in add or subtract mode, return the mouse to zoom mode

                AppMode amode = m_PLState.CurrentAppLogicMode;
                // Each special mode is turned off with CmdChangeAppMode(..., false) before any
                // save prompt. The description uses the matching toolbar tool's tooltip, looked up
                // by key string, so each key must match the tool key in the toolbar. Any other
                // mode sends no command.
                if (amode == AppMode.AddAnySpectrum)
                {
                    {
                        CmdChangeAppMode cmd = new CmdChangeAppMode(m_AppManager, AppMode.AddAnySpectrum, false);
                        cmd.Description = m_PLMgrUtilities.FormatDescription_ChangingMode((ultraToolbarsManager1.Tools["Add Any Spectrum"].ToolTipTextResolved),
                                                                    false);     // true if AppMode.NormalAnalysis, false otherwise
                        SendSynchronouslyToAppLayer(cmd);
                    }
                }
                else if (amode == AppMode.SubtractAnySpectrum)
                {

                    CmdChangeAppMode cmd = new CmdChangeAppMode(m_AppManager, AppMode.SubtractAnySpectrum, false);
                    cmd.Description = m_PLMgrUtilities.FormatDescription_ChangingMode((ultraToolbarsManager1.Tools["Subtract Any Spectrum"].ToolTipTextResolved),
                                                                 false);    // true if AppMode.NormalAnalysis, false otherwise
                    SendSynchronouslyToAppLayer(cmd);

                }
                else if (amode == AppMode.SubtractAnyDeconvolutedSpectrum)
                {
                    CmdChangeAppMode cmd = new CmdChangeAppMode(m_AppManager, AppMode.SubtractAnyDeconvolutedSpectrum, false);
                    cmd.Description = m_PLMgrUtilities.FormatDescription_ChangingMode((ultraToolbarsManager1.Tools["Subtract Any (Deconvoluted) Spectrum"].ToolTipTextResolved),
                                                                 false);    // true if AppMode.NormalAnalysis, false otherwise
                    SendSynchronouslyToAppLayer(cmd);

                }
                else if (amode == AppMode.SubtractAnyChromatogram)
                {
                    CmdChangeAppMode cmd = new CmdChangeAppMode(m_AppManager, AppMode.SubtractAnyChromatogram, false);
                    cmd.Description = m_PLMgrUtilities.FormatDescription_ChangingMode((ultraToolbarsManager1.Tools["Subtract Any Chromatogram"].ToolTipTextResolved),
                                                                 false);    // true if AppMode.NormalAnalysis, false otherwise
                    SendSynchronouslyToAppLayer(cmd);
                }

                // Check if any changes needed to be saved, and bring up the save dialog

                bool saveandclose = false;
                // isTableChanged mirrors the analysis-wide unsaved flag; an earlier Cancel skips
                // this prompt entirely.
                bool isTableChanged = m_PLState.AnalysisSaveNeeded;
                if (isTableChanged && result != DialogResult.Cancel)
                {
                    PSetMessagePreferences messagepref = m_AppManager[QualAppSettingsMethod.ParamKeyMessagePreferences] as PSetMessagePreferences;

                    // The same preference-driven decision as the close handlers: silent Yes or No
                    // when suppressed, otherwise AskUserDialog, with changed checkbox values sent
                    // back as CmdSetParameters.
                    result = DialogResult.Yes;

                    #region DEMO....
                    if (messagepref.ResultsSuppressMessage == true)
                    {

                        if (messagepref.ResultsSaveAsNeeded == true)
                        {
                            result = DialogResult.Yes;
                        }
                        else
                        {
                            result = DialogResult.No;
                        }

                    }
                    else
                    {
                        // invoke a save dialog that will update the settings

                        AskUserDialog auw = new AskUserDialog(Resources.String_Save, Resources.String_AskSaveAnalysisResults, true);
                        auw.CheckBoxSuppress = messagepref.ResultsSuppressMessage;
                        auw.CheckboxSaveAsNeeded = messagepref.ResultsSaveAsNeeded;
                        auw.ShowInTaskbar = false;
                        result = auw.ShowDialog();
                        if (result != DialogResult.Cancel)
                        {
                            if (messagepref.ResultsSuppressMessage != auw.CheckBoxSuppress || messagepref.ResultsSaveAsNeeded != auw.CheckboxSaveAsNeeded)
                            {
                                messagepref.ResultsSuppressMessage = auw.CheckBoxSuppress;
                                messagepref.ResultsSaveAsNeeded = auw.CheckboxSaveAsNeeded;

                                CmdSetParameters setParamsCmd1 = new CmdSetParameters(
                                  m_AppManager,
                                  new IParameterSet[] { messagepref });
                                setParamsCmd1.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(messagepref);

                                // Can't use default ToolTip, since this operation will differ from toolbar
                                SendSynchronouslyToAppLayer(setParamsCmd1);
                            }
                        }
                    }
                    #endregion DEMO

                    // Cancel from this prompt skips the save here and also the method prompt
                    // below, so the exit is aborted.
                    if (result != DialogResult.Cancel)
                    {

                        if (result == DialogResult.Yes)
                        {
                            UpdateCurrentZoomRanges();
                            // Saves with a null item list, the form used for all files, and takes
                            // its description from the "Save Analysis" tool rather than the Exit
                            // tool.
                            CmdSaveAnalysesFiles cmd = new CmdSaveAnalysesFiles(m_AppManager, null);
                            //  Set Tooltip as Command's Description
                            cmd.Description = ultraToolbarsManager1.Tools["Save Analysis"].ToolTipTextResolved;

                            SendSynchronouslyToAppLayer(cmd);
                            // saveandclose records that something was saved and is passed to
                            // CmdExitApplication.
                            saveandclose = true;
                        }
                    }
                }

                // AskAndSaveMethod runs only when nothing was cancelled, and its result replaces
                // result, so a Cancel from the method prompt also aborts the exit.
                if (result != DialogResult.Cancel)
                {
                    // Check if select any changes made to the method need to be saved, and bring up the save dialog
                    result = AskAndSaveMethod();
                    // An OK from the method prompt also sets saveandclose; for example, results
                    // answered No and method answered OK gives true, results answered Yes gives
                    // true whatever the method answer.
                    if (!saveandclose && result == DialogResult.OK)
                    {
                        saveandclose = true;
                    }
                }

                // Cancel ends the handler without saving the dictionary or settings and without
                // sending the exit command.
                if (result == DialogResult.Cancel)
                {
                    // The Exit Dialog window "X"  is clicked,  exit the Window
                    if (sender == this)
                    {
                        // The "as" cast gives null when the event arguments are not
                        // FormClosingEventArgs, so the menu path never reaches the assignment;
                        // from FormClosing, setting Cancel keeps the window open.
                        FormClosingEventArgs x = e as FormClosingEventArgs;
                        if (x != null)
                        {
                            x.Cancel = true;                // The closing of the Form is cancelled
                        }
                    }
                    return;
                }

                // save the data dictionary changes first

                if (m_PLState.ChemDataDictionarySaveNeeded)
                {
                    // The custom data dictionary is saved before the exit command whether the
                    // results were saved or discarded.
                    ChemDataDictionaryStore.Dictionary.SaveCustomDataDictionary();
                }

                // save the editors size and position immediately. We don't want there to be any
                //  chnage between the time we save and the time we exit

                SavePresentationLayersAppSettings();

                // Save all the methods associated with the open analysis.

                CmdExitApplication exitCmd = new CmdExitApplication(m_AppManager, saveandclose);
                // The description comes from the "Exit" tool's tooltip even when this handler was
                // reached through FormClosing.
                exitCmd.Description = ultraToolbarsManager1.Tools["Exit"].ToolTipTextResolved;

                SendSynchronouslyToAppLayer(exitCmd);

                // Removing this handler from FormClosing before calling Close means the closing
                // event raised by Close does not run these prompts and the exit command a second
                // time.
                this.FormClosing -= ExitMenuItem_Click;
                this.Close();

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Closing the window validates the controls a user can edit (Windows Forms validates the
        /// one being edited). Mono's Form validates every control on close, disabled ones too: the
        /// Recalibrate pane, emptied and disabled when the data files close, refused its empty
        /// boxes and the window stayed open.
        /// </summary>
        public override bool ValidateChildren()
        {
            // Adds Enabled to the Selectable filter, so a control must be both selectable and
            // enabled to be validated; a disabled control is skipped. The result is true only when
            // every control that passes the filter validates.
            return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Enabled);
        }

        /// <summary>
        /// Restores the default window layout according to the navigation type: Access closes every
        /// UI component, resets the stored window layout parameter to its default and reloads from
        /// it; Workflow reads the current workflow's default layout file. Any other navigation type
        /// does nothing.
        /// </summary>
        private void DefaultLayoutMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The navigation type is read through a cast to the concrete PLState class, as the
                // property is used here from that class.
                NavigationType navigationType = (m_PLState as PLState).PresentationNavigationType;

                if (navigationType == NavigationType.Access)
                {
                    // The order is close, reset, then reload, with LoadQualWindowLayoutSettings
                    // called with both flags false.
                    m_PLMgrUtilities.CloseAllUIComponents();

                    ((Parameter)((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout).SetToDefault();
                    LoadQualWindowLayoutSettings(false, false);
                }
                else if (navigationType == NavigationType.Workflow)
                {
                    IWorkflowItem currentWorkflow = GetCurrentWorkflow();
                    string templateFilename = currentWorkflow.CDNDefaultLayoutFilename;
                    // The full path is the window layout folder, the platform's directory
                    // separator and the workflow's file name; for folder D:\Layouts and file
                    // Default.xml it becomes D:\Layouts\Default.xml on Windows.
                    StringBuilder filenamePath = new StringBuilder(QualUtilities.GetWindowLayoutPath());
                    filenamePath.Append(Path.DirectorySeparatorChar);
                    filenamePath.Append(templateFilename);
                    ReadAndLoadNewWindowLayout(filenamePath.ToString());
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Code for locking the layout
        /// </summary>
        private void LockLayoutMenuItems_Click(object sender, ToolClickEventArgs e)      //LockLayout
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The "Lock Layout" tool's checked state is stored in m_PLState.LockLayout, and
                // that stored value then drives the dock manager settings below.
                StateButtonTool tool = ultraToolbarsManager1.Tools["Lock Layout"] as StateButtonTool;
                m_PLState.LockLayout = tool.Checked;
                // Locked turns off AllowDrop and all five dock permissions (as tab, bottom, left,
                // right, top); unlocked turns them back on. AllowDragging is set to True in both
                // branches, so the branches differ only in drop and docking.
                if (m_PLState.LockLayout)
                {
                    ultraDockManager1.DefaultPaneSettings.AllowDragging = Infragistics.Win.DefaultableBoolean.True;
                    ultraDockManager1.AllowDrop = false;
                    ultraDockManager1.DefaultPaneSettings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
                    ultraDockManager1.DefaultPaneSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
                    ultraDockManager1.DefaultPaneSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
                    ultraDockManager1.DefaultPaneSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
                    ultraDockManager1.DefaultPaneSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
                }
                else
                {
                    ultraDockManager1.DefaultPaneSettings.AllowDragging = Infragistics.Win.DefaultableBoolean.True;
                    ultraDockManager1.AllowDrop = true;
                    ultraDockManager1.DefaultPaneSettings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.True;
                    ultraDockManager1.DefaultPaneSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.True;
                    ultraDockManager1.DefaultPaneSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.True;
                    ultraDockManager1.DefaultPaneSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.True;
                    ultraDockManager1.DefaultPaneSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
                }
            }
            catch (Exception ex)
            {
                // As in the other handlers, the exception is logged and rethrown unchanged; the
                // finally writes the Finish trace in both cases.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        #endregion Event Handlers
    }

    #endregion QualForm_Events sub-class
}
