/*
 * Sends commands, undo and redo to the application manager and applies the returned action items
 * to the form and to every plugin wrapper. It also marshals memory and progress events from worker
 * threads onto the UI thread, and handles several tool and menu actions. The
 * m_PLState.MessageOutstanding flag is shared by the synchronous, asynchronous and undo paths.
 * While it is set, any new request is refused with a message, so only one command runs at a time.
 * Action items go to OnAppMgrEventHandler first and then to each plugin control.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Reflection;
using System.Linq;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region namespace

    // CLASS    : QualForm
    #endregion
    internal partial class QualForm : Form
    {
        #region Private Function

        /// <summary>
        /// Shows the "request already outstanding" message box by default. Use the two-argument
        /// overload to suppress it for calls that should quietly drop a refused request.
        /// </summary>
        private void SendSynchronouslyToAppLayer(QualCommandBase command)
        {
            SendSynchronouslyToAppLayer(command, true);
        }
        /// <summary>
        /// Runs the command on the calling thread. The busy flag is set before Execute and cleared
        /// in the finally block, even when Execute or the refresh throws. If the flag is already
        /// set, the command is never executed. The box and a warning trace are the only result.
        /// </summary>
        private void SendSynchronouslyToAppLayer(QualCommandBase command, bool showOutstandingMsgBox)
        {
            try
            {
                // A set flag means another command, undo or redo has not finished, for example
                // when a UI event re-enters while Execute is still pumping messages.
                if (m_PLState.MessageOutstanding)
                {
                    if ( showOutstandingMsgBox )
                        MessageBox.Show(m_OutstandingError, m_AssemblyTitle);

                    Trace.WriteLineIf(traceSwitch.TraceWarning, m_IgnoreRequest);
                }
                else
                {
                    try
                    {
                        m_PLState.MessageOutstanding = true;
                        // The description is stored so the busy state can name the command that
                        // holds it.
                        m_cmdOutstanding = command.Description;

                        // With event raising turned off, the command's GeneratedActions are
                        // delivered below by this method rather than by the command itself.
                        command.RaiseEvents = false;
                        try
                        {
                            // Failures are shown to the user and swallowed. Control still falls
                            // through to the refresh, so any actions the command produced before
                            // failing are still applied.
                            command.Execute();
                        }
                        catch ( MSDAApplicationException applicationException )
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, applicationException.Message);
                            DisplayUserMessage.Show(applicationException);
                        }
                        catch ( Exception exception )
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                            DisplayUserMessage.Show(exception);
                        }

                        //Refresh the window when execute does the apply function.
                        if ((command.GeneratedActions != null) && (command.GeneratedActions.Count > 0))
                        {
                            ActionItemCollEventArgs actionItemCollEventArgs = new ActionItemCollEventArgs(command.GeneratedActions);
                            try
                            {
                                // The form's own handler runs first, then each plugin wrapper
                                // receives the same collection through its ActionsItems setter.
                                OnAppMgrEventHandler(this, actionItemCollEventArgs);

                                //Send to UIWrappers as well
                                foreach ( IUIWrapper iUIWrapper in m_PLMgrUtilities.IUIWrappers.Values )
                                {
                                    // Wrappers whose plugin control does not implement
                                    // IUIPluginControl are skipped, not treated as errors.
                                    IUIPluginControl iUIPluginControl = iUIWrapper.IUIPluginControl as IUIPluginControl;
                                    if ( iUIPluginControl != null )
                                        iUIPluginControl.ActionsItems = command.GeneratedActions;
                                }

                                //Decide who will have focus, the one from settings or Chromatogram.
                                if ( actionItemCollEventArgs.ActionsCollection.Tag != null )
                                {
                                    QualAppUIComponents qualAppUIComponents = QualAppUIComponents.None;
                                    try
                                    {
                                        // Any Tag that cannot be unboxed to QualAppUIComponents
                                        // throws here and falls back to None, which skips the
                                        // focus change.
                                        qualAppUIComponents = (QualAppUIComponents)actionItemCollEventArgs.ActionsCollection.Tag;
                                    }
                                    catch ( Exception )
                                    {
                                        qualAppUIComponents = QualAppUIComponents.None;
                                    }
                                    if ( qualAppUIComponents != QualAppUIComponents.None )
                                    {
                                        IUIWrapper iUIWrapper = m_PLMgrUtilities.IUIWrappers[qualAppUIComponents];
                                        // Focus is only given when the component's display is a
                                        // UserControl. Other display types are left alone.
                                        if ( iUIWrapper != null && iUIWrapper.IUIUpdateDisplay is UserControl )
                                            ( (UserControl)iUIWrapper.IUIUpdateDisplay ).Focus();
                                    }
                                }
                            }
                            catch ( Exception exception )
                            {
                                // A failure in any refresh step stops the remaining steps, such as
                                // later wrappers or the focus change, and is shown to the user.
                                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                                DisplayUserMessage.Show(exception);
                            }
                        }
                    }
                    finally
                    {
                        // Clearing the flag here, not after Execute, keeps new requests blocked
                        // until the UI has finished applying the actions. The undo log window is
                        // refreshed last so it shows the state after the command.
                        m_PLState.MessageOutstanding = false;
                        UpdateDebugUndoLogForm();
                    }
                }
            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                // Only failures outside the inner handlers reach here, such as a failing message
                // box. They are traced and rethrown to the caller.
                throw;
            }
        }

        /// <summary>
        /// Shows the "request already outstanding" message box by default. Pass false to the
        /// overload to skip it.
        /// </summary>
        private void SendAsyncToAppLayer(QualCommandBase command)
        {
            SendAsyncToAppLayer(command, true);
        }
        /// <summary>
        /// Starts the command with BeginExecute and returns without waiting. Results arrive later
        /// through m_OnAsyncCallback, with the command itself passed as the state object.
        /// </summary>
        private void SendAsyncToAppLayer(QualCommandBase command, bool showOutstandingMsgBox)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                try
                {
                    // The warning is traced before the box here, the reverse of the synchronous
                    // path. A refused request does nothing more.
                    if ( m_PLState.MessageOutstanding )
                    {
                        Trace.WriteLineIf(traceSwitch.TraceWarning, m_IgnoreRequest);
                        if (showOutstandingMsgBox)
                            MessageBox.Show(m_OutstandingError, m_AssemblyTitle);
                    }
                    else
                    {
                        // Unlike the synchronous path, this method only clears the flag when
                        // BeginExecute throws. After a successful start the flag stays set when
                        // the method returns, so later requests are refused until it is cleared
                        // elsewhere.
                        m_PLState.MessageOutstanding = true;
                        m_cmdOutstanding = command.Description;

                        try
                        {
                            // BeginExecute itself throwing means the command never started, so
                            // both catch blocks release the busy flag to let the user try again.
                            command.BeginExecute(m_OnAsyncCallback, command);
                        }
                        catch ( MSDAApplicationException applicationException )
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, applicationException.Message);
                            DisplayUserMessage.Show(applicationException);
                            m_PLState.MessageOutstanding = false;
                        }
                        catch ( Exception exception )
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                            DisplayUserMessage.Show(exception);
                            m_PLState.MessageOutstanding = false;
                        }
                        finally
                        {
                            // The undo log is refreshed whether or not the start succeeded.
                            UpdateDebugUndoLogForm();
                        }
                    }
                }
                catch ( Exception exception )
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                    throw;
                }
            }
            finally
            {
                // The finish trace is written even when the exception is rethrown.
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Resets the status bar to its starting state: an empty, hidden plot position panel, a
        /// green memory panel and an empty automation status panel. The panel keys must exist in
        /// m_statusBar.Panels.
        /// </summary>
        private void InitializeStatusBar ( bool visible )
        {
            try
            {
                m_statusBar.Panels["PlotPosition"].Text = string.Empty;
                m_statusBar.Panels["PlotPosition"].Visible = false;

                m_statusBar.Panels["MemoryStatus"].Text = Resources.String_Memory;
                // Initialized to Memory good
                m_statusBar.Panels["MemoryStatus"].Appearance.BackColor = Color.Green;

                m_statusBar.Panels["AutoStatusInformation"].Text = string.Empty;

                // Only the bar's visibility depends on the argument. The panel contents are reset
                // either way.
                m_statusBar.Visible = visible;
            }
            catch ( Exception applicationException )
            {
                // Failures are shown to the user, not rethrown, so startup continues without a
                // fully initialised status bar.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, applicationException.Message);
                DisplayUserMessage.Show(applicationException);
            }
        }


        /// <summary>
        /// Updates the memory panel from a memory status event. It may be raised on any thread, so
        /// it re-posts itself to the UI thread when needed.
        /// </summary>
        private void OnAppMemoryStatusEvent ( object sender, MemoryStatusEventArgs eventArgs )
        {
            try
            {
                // This event handler might get called from a thread that does not manipulate the GUI, in which case we invoke the correct
                // call to the correct thread in the following if-statement.

                // Note that this is the normal thread, and this is the normal call.
                if ( !m_treeviewWrapper.Panel.InvokeRequired )
                {
                    // A good report resets the tooltip, text and green colour. Repeated reports
                    // leave the panel unchanged.
                    if ( eventArgs.IsEnoughMemeoryAvailable )
                    {
                        m_statusBar.Panels["MemoryStatus"].ToolTipText = string.Empty;
                        m_statusBar.Panels["MemoryStatus"].Text = Resources.String_Memory;
                        // Initialized to Memory good
                        m_statusBar.Panels["MemoryStatus"].Appearance.BackColor = Color.Green;
                    }
                    else
                    {
                        // Low memory forces the status bar visible even when InitializeStatusBar
                        // hid it, so the yellow warning cannot be missed.
                        m_statusBar.Visible = true;
                        m_statusBar.Panels["MemoryStatus"].ToolTipText = Resources.String_MemoryLowTooltip;
                        m_statusBar.Panels["MemoryStatus"].Text = Resources.String_MemoryLow;
                        // Low Memory warning
                        m_statusBar.Panels["MemoryStatus"].Appearance.BackColor = Color.Yellow;
                    }
                }
                else
                {
                    // This handler map to propagate events to the correct thread for GUI manipulation. A control can only be
                    // manipulated from its thread.
                    MemoryStatusEventHandler memoryStatusEventHandler = OnAppMemoryStatusEvent;
                    try
                    {
                        // BeginInvoke queues the call and returns at once. The second run happens
                        // on the UI thread, where InvokeRequired is false, so the update is made
                        // there.
                        BeginInvoke(memoryStatusEventHandler, sender, eventArgs);
                    }
                    catch ( Exception exception )
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                        DisplayUserMessage.Show(exception);
                    }
                }
            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                DisplayUserMessage.Show(exception);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Passes every progress event to the dual progress window and opens that window when any
        /// item is still running. Events from worker threads are re-posted to the UI thread first.
        /// </summary>
        private void OnAppProgressEvent ( object sender, AppProgressEventArgs eventArgs )
        {
            try
            {
                // This event handler might get called from a thread that does not manipulate the GUI, in which case we invoke the correct
                // call to the correct thread in the following if-statement.

                // Note that this is the normal thread, and this is the normal call.
                if ( !m_treeviewWrapper.Panel.InvokeRequired )
                {
                    // The window always receives the event, even when it is hidden, so its state
                    // is current before it is shown.
                    m_ProgressBar.ProcessAppProgressEvent(eventArgs);

                    bool activateProgressBar = false;
                    // Only items in the InProgress stage reach the assignment after the switch.
                    // Complete, Error and any other stage continue to the next item. Example:
                    // items with stages Complete, InProgress gives true, while Complete, Error
                    // gives false.
                    foreach ( AppProgressItem aPI in eventArgs.AppProgressItems )
                    {
                        switch ( aPI.ProgressStage )
                        {
                            case ProgressStage.InProgress:
                                break;

                            case ProgressStage.Complete:
                                continue;

                            case ProgressStage.Error:
                                continue;

                            default:
                                continue;
                        }
                        activateProgressBar = true;
                    }

                    // A batch with no running item never hides the window. This handler only ever
                    // shows it.
                    if ( activateProgressBar )
                    {
                        // don't do this if it is already visible!
                        if ( !m_ProgressBar.Visible )
                        {
                            try
                            {
                                m_ProgressBar.Show(this);
                            }
                            catch ( ObjectDisposedException )
                            {
                                m_ProgressBar = new DualProgressBar(this.Icon);
                                m_ProgressBar.HelpNamespace = m_helpProvider.HelpNamespace;
                                m_ProgressBar.CancelButtonEvent += OnProgressBar_CancelButtonClick;
                                // The new instance has not seen this event, so it is replayed
                                // before showing. Otherwise the window would open empty.
                                m_ProgressBar.ProcessAppProgressEvent(eventArgs);
                                m_ProgressBar.Show(this);
                            }
                        }
                    }
                }
                else
                {
                    // This handler map to propagate events to the correct thread for GUI manipulation. A control can only be
                    // manipulated from its thread.
                    AppProgressEventHandler appProgressEventHandler = OnAppProgressEvent;
                    try
                    {
                        // Queues the same handler on the UI thread. The event arguments object is
                        // passed through unchanged.
                        BeginInvoke(appProgressEventHandler, sender, eventArgs);
                    }
                    catch ( Exception exception )
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                        DisplayUserMessage.Show(exception);
                    }
                }
            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                DisplayUserMessage.Show(exception);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Handles the progress window's cancel button by asking the application manager to cancel
        /// the running command. Calls from other threads are marshalled to the UI thread first.
        /// </summary>
        private void OnProgressBar_CancelButtonClick ( object sender, EventArgs e )
        {
            try
            {
                // This event handler might get called from a thread that does not manipulate the GUI, in which case we invoke the correct
                // call to the correct thread in the following if-statement.

                // Note that this is the normal thread, and this is the normal call.
                if ( !m_treeviewWrapper.Panel.InvokeRequired )
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                    // Cancellation is requested from the UI thread only. What gets cancelled is
                    // decided by m_AppManager.
                    m_AppManager.CancelCurrentlyExecutingCommand();
                }
                else
                {
                    // This handler map to propagate events to the correct thread for GUI manipulation. A control can only be
                    // manipulated from its thread.
                    DualProgressBar.DualProgressBarEventHandler dualProgressBarEventHandler = OnProgressBar_CancelButtonClick;
                    try
                    {
                        // Re-posts through the progress window's own delegate type so the queued
                        // call matches this method's signature.
                        BeginInvoke(dualProgressBarEventHandler, sender, e);
                    }
                    catch ( Exception exception )
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                        DisplayUserMessage.Show(exception);
                    }
                }
            }
            catch ( MSDAApplicationException applicationException )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, applicationException.Message);
                DisplayUserMessage.Show(applicationException);
            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                DisplayUserMessage.Show(exception);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Perform undo or redo and update the UI.
        /// </summary>
        /// <param name="undo">True for undo. False for redo.</param>
        /// <param name="count">Number to undo or redo. When group undo for example, many undo steps are executed.</param>
        private void SendUndoToAppLayer(bool undo, int count)
        {
            // Uses the same busy flag as command execution, so undo and redo are refused while a
            // command is running. Unlike SendSynchronouslyToAppLayer, the box here is always
            // shown.
            try
            {
                if (m_PLState.MessageOutstanding)
                {
                    MessageBox.Show(m_OutstandingError, m_AssemblyTitle);
                    Trace.WriteLineIf(traceSwitch.TraceWarning, m_IgnoreRequest);
                }
                else
                {
                    try
                    {
                        m_PLState.MessageOutstanding = true;

                        ActionItemCollection actionItemCollection = null;
                        try
                        {
                            if ( undo )
                            {
                                // The result is cast with "as", so a result that is not an
                                // ActionItemCollection becomes null and no refresh is done.
                                actionItemCollection = m_AppManager.Undo(count) as ActionItemCollection;
                            }
                            else
                            {
                                actionItemCollection = m_AppManager.Redo(count) as ActionItemCollection;
                            }
                        }
                        catch ( MSDAApplicationException applicationException )
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, applicationException.Message);
                            DisplayUserMessage.Show(applicationException);
                        }
                        catch ( Exception exception )
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                            DisplayUserMessage.Show(exception);
                        }

                        //Refresh the window when execute does the apply function.
                        if ( actionItemCollection != null && actionItemCollection.Count > 0 )
                        {
                            ActionItemCollEventArgs actionItemCollEventArgs = new ActionItemCollEventArgs(actionItemCollection);
                            try
                            {
                                OnAppMgrEventHandler(this, actionItemCollEventArgs);

                                //Send to UIWrappers as well
                                foreach ( IUIWrapper iUIWrapper in m_PLMgrUtilities.IUIWrappers.Values )
                                {
                                    IUIPluginControl iUIPluginControl = iUIWrapper.IUIPluginControl as IUIPluginControl;
                                    if ( iUIPluginControl != null )
                                        iUIPluginControl.ActionsItems = actionItemCollection;
                                }
                            }
                            catch ( Exception exception )
                            {
                                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                                DisplayUserMessage.Show(exception);
                            }
                        }
                    }
                    finally
                    {
                        // The flag is cleared only after the UI refresh, so no command can start
                        // while the undone or redone actions are still being applied.
                        m_PLState.MessageOutstanding = false;
                    }
                }
            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Opens a debug window holding an undo list box and fills it at once. Each click builds a
        /// new window and stores it in m_DebugUndoLogForm, replacing any reference to an earlier
        /// one.
        /// </summary>
        private void ShowUndoLogMenuItem_Clicked ( object sender, ToolClickEventArgs e )
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                m_DebugUndoLogForm = new System.Windows.Forms.Form();
                m_DebugUndoLogForm.Text = e.Tool.ToolTipTextResolved;
                CoreUndoListBoxControl undoListBox = new CoreUndoListBoxControl();
                // This name is the key UpdateDebugUndoLogForm uses to find the list box, so the
                // two strings must match.
                undoListBox.Name = "DebugUndoListBox";
                undoListBox.Dock = System.Windows.Forms.DockStyle.Fill;
                m_DebugUndoLogForm.Controls.Add(undoListBox);
                // When the window closes, the field is cleared, which turns later
                // UpdateDebugUndoLogForm calls into no-ops.
                m_DebugUndoLogForm.FormClosed += new FormClosedEventHandler(UndoForm_FormClosed);
                m_DebugUndoLogForm.ShowInTaskbar = false;
                // Shown with the main form as owner, so it stays above the main form and closes
                // with it.
                m_DebugUndoLogForm.Show(this);

                UpdateDebugUndoLogForm();

            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        /// <summary>
        /// Drops the reference to the closed undo log window so updates stop touching a closed
        /// form.
        /// </summary>
        void UndoForm_FormClosed ( object sender, FormClosedEventArgs e )
        {
            m_DebugUndoLogForm = null;
        }
        /// <summary>
        /// Rebuilds the undo list from the application manager. It does nothing while no undo log
        /// window is open, so it is cheap to call after every command.
        /// </summary>
        private void UpdateDebugUndoLogForm ()
        {
            if ( m_DebugUndoLogForm != null )            
            {
                // The cast assumes the control under the key "DebugUndoListBox" is the list box
                // added in ShowUndoLogMenuItem_Clicked.
                CoreUndoListBoxControl undoListBox = (CoreUndoListBoxControl)m_DebugUndoLogForm.Controls["DebugUndoListBox"];
                List<string> descriptionList = m_AppManager.GetUndoDescriptionList();
                // The list is fully cleared and reloaded rather than merged, so it always mirrors
                // the manager's current undo descriptions.
                undoListBox.RemoveAll();
                undoListBox.AddList(descriptionList);
            }
        }
        /// <summary>
        /// Rebuilds the toolbars and menus from scratch. Tools and toolbars are cleared before the
        /// root tools are added again, so none are duplicated.
        /// </summary>
        private void LoadInitialToolbarsAndMenus()
        {
            ultraToolbarsManager1.Tools.Clear();
            ultraToolbarsManager1.Toolbars.Clear();
            m_qualToolbarManager.AddAllRootTools();

            // Configuration tags are assigned after the root tools exist, since they are set on
            // the tools just added.
            AssignAllConfigurationTags();
        }

        /// <summary>
        /// Asks the toolbar manager for each popup menu the wrapper declares. Only the call's side
        /// effects matter here, since the returned tool is discarded.
        /// </summary>
        private void LoadWrapperToolbarsAndMenus(IUIWrapper wrapper)
        {
            foreach ( string key in wrapper.PopupMenuKeys )
            {
                m_qualToolbarManager.GetPopupTool(key);
            }
		}

        private void ScriptLogMenuItem_Click ( object sender, ToolClickEventArgs e )
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The listener formats logged commands through a code-DOM formatter for "CSharp"
                // under the title "C# Log".
                TestLogListener listener = new TestLogListener(m_AppManager, "CSharp", "C# Log", new Agilent.MassSpectrometry.CommandModel.CodeDomLogFormatter("CSharp"));
                LogForm spf = new LogForm(m_AppManager, listener);
                // The listener and the form hold references to each other: the form is given the
                // listener and the listener is given the form.
                listener.LogForm = spf;

                spf.ShowInTaskbar = false;
                // Shown without an owner, unlike the undo log window, so it does not close with
                // the main form.
                spf.Show();
            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void ReconstructSpectraMenuItem_Clicked ( object sender, ToolClickEventArgs e )
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The tool's tooltip becomes the command description, which SendAsyncToAppLayer
                // stores as the outstanding command's name.
                CmdReconstructSpectra cmd = new CmdReconstructSpectra(m_AppManager);
                cmd.Description = e.Tool.ToolTipTextResolved;

                // Runs asynchronously, so this handler returns before reconstruction finishes. A
                // refused request shows the busy message box.
                SendAsyncToAppLayer(cmd);
            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        private void DumpMemoryTraceMenuItem_Clicked ( object sender, ToolClickEventArgs e )
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // Does nothing when the memory trace listener is not active, so the menu item is
                // silently a no-op in that case.
                if ( Agilent.MassSpectrometry.Utilities.MemoryTraceListener.IsActive() )
                {
                    // The application log is traced first so it is included in the memory log
                    // written by DumpLog.
                    m_AppManager.TraceApplicationLog();
                    Agilent.MassSpectrometry.Utilities.MemoryTraceListener.DumpLog();
                    // The message box shows the path of the log file just written.
                    MessageBox.Show(Agilent.MassSpectrometry.Utilities.MemoryTraceListener.LastWrittenLogFile, Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.Resources.Title_DumpMemoryLog, MessageBoxButtons.OK);
                }
            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }


        /// <summary>
        /// Joins the file paths of the open analyses with commas and starts the external compare
        /// viewer with them as one argument. The wait cursor is reset in finally, including on the
        /// early return and on failures.
        /// </summary>
        private void LaunchObroNexCompare()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // get the selected file
                IDataItem[] results = m_PLState.AnalysisFileNodes;
                StringBuilder strbld = new StringBuilder(String.Empty);
                int cCount = results.Length;
                string strDelim = ",";
                for ( int i = 0 ; i < cCount ; i++ )
                {
                    // Entries that are null or do not wrap an Analysis add nothing to the path
                    // list.
                    IDataItem data = results[i] as IDataItem;
                    if ( data != null )
                    {
                        Analysis analysis = data.InnerDataObject as Analysis;
                        if ( analysis != null )
                        {
                            strbld.Append(analysis.FilePath);
                            // A comma is added after every item except the last index. Example:
                            // paths a.d and b.d give "a.d,b.d", and the arguments become  "/sam:
                            // a.d,b.d" with the whole switch quoted.
                            if ( i < cCount - 1 )
                                strbld.Append(strDelim);
                        }
                    }
                }
                string msa = strbld.ToString();
                // An empty list means no analysis produced a path, so the user is told no files
                // are open and nothing is started.
                if ( !string.IsNullOrEmpty(msa) )
                {
                    Process p = new Process();
                    // The executable's folder comes from this assembly's location, not from the
                    // current directory.
                    string strPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    strPath = Path.GetDirectoryName(strPath);
                    // The tool (the compare viewer, EvteNo.exe) is expected in the same folder as this assembly.
                    p.StartInfo.FileName = Path.Combine(strPath, "EvteNo.exe");
                    if ( !string.IsNullOrEmpty(msa) )
                        // tell SanpshotCompare to open this file
                        p.StartInfo.Arguments = " \"/sam: " + msa + "\"";
                    // Start is not awaited and the Process object is not kept, so the viewer runs
                    // on its own.
                    p.Start();
                }
                else
                {
                    MessageBox.Show("No files are open.", this.Text);
                    return;
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// This is a temporary subscriber for menus that plugin authors have not completed, or for adhoc functions to be provided in 
        /// a release for other reasons.
        /// </summary>
        private void FactoryTemporaryMenuItem_Clicked ( object sender, ToolClickEventArgs eventArgs, int indexNum )
        {
            // Any indexNum other than 1 or 4 falls through the switch and does nothing.
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // we're using a switch to provide the same subscriber delegate to more than one action
                //  without adding specific logic
                switch ( indexNum )
                {
                    case 1:
                        {
                            LaunchObroNexCompare();
                            break;
                        }
                    case 4:
                        {
                            // Writes the current toolbars out to XML and confirms with a box. The
                            // file location is decided by DumpMenusToXML.
                            QualToolbarManager.DumpMenusToXML(m_toolbars.ToArray());
                            MessageBox.Show("DumpMenusToXML() done.");
                            break;
                        }
                }
            }
            catch ( Exception exception )
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        // This is the handling for the Tools.SpectraToCef menu entry to let the user select  
        // spectra and compounds to be exported to CEF            
        private void MsExportToCef()
        {
            // The export runs only when the dialog returns OK. The options are then read from
            // static properties of UserSpectraToCef, not from the dialog instance.
            UserSpectraToCef userSpectraToCef = new UserSpectraToCef();
            DialogResult dr = userSpectraToCef.ShowDialog();
            if ( dr == DialogResult.OK )
            {
                string newCefFile = UserSpectraToCef.CefFilePath;

                // Both options are inverted when read. A true OneCompoundPerSpectrum gives a false
                // local flag and the else branch, which builds one compound per spectrum. A false
                // one puts all spectra into a single compound.
                bool onecompoundPerSpectrum = !UserSpectraToCef.OneCompoundPerSpectrum;
                bool exportPointList = !UserSpectraToCef.ExportSpectrumPoints;
                // The algorithm chosen in the dialog is used only for the single shared compound.
                // The per-spectrum branch always uses TuneUp.
                CpdMiningAlgorithm cma = UserSpectraToCef.CpdMiningAlgorithm;

                //if one compound per spectrum, a CpdResult is created for each spectrum;
                //if one compound for all spectra, all spectra will be put into one CpdResult
                IDataItem[] highlightedSpectra = m_PLState.HighlightedSpectraForSpectrumMFG;
                IList<ICpdResult> cpdResultList = new List<ICpdResult>();
                if ( onecompoundPerSpectrum )
                {
                    //case of generate Compound for Spectrum
                    ICpdResult cpdResxult = new CpdResult();
                    cpdResultList.Add(cpdResxult);
                    Compound compound = new Compound();
                    compound.CpdMiningAlgorithm = cma;
                    cpdResxult.Compound = compound;
                    ICoreList<IFXData> specList = new CoreList<IFXData>();
                    cpdResxult.FxDataList = specList;

                    string sourceName = string.Empty;//will only get one source as the spectra are alreay ones selected
                    for ( int i = 0 ; i < highlightedSpectra.Length ; i++ )
                    {
                        IFXData fxd = highlightedSpectra[i].InnerDataObject as IFXData;
                        // Items whose data is not an IMassSpectrum are skipped in both branches.
                        if ( fxd is IMassSpectrum )
                        {
                            IMassSpectrum ms = (IMassSpectrum)fxd;
                            // The source name is overwritten for every spectrum, so the last
                            // spectrum's source names the compound.
                            sourceName = ms.Description.DataSource.SourceTitle;
                            specList.Add(fxd);

                            //update the compound m/z
                            double mz = 0.0;
                            IMSDetails details = ms.Description.MSDetails;
                            // Only MS2 and later spectra set the compound mass. For MS1 spectra
                            // the mass is left unset.
                            if ( details.MSStage > 1 )
                            {
                                RangeCollection mzoiL = details.MZOfInterest;
                                if ( mzoiL.Count > 0 )
                                {
                                    // The precursor m/z is the mean of the midpoints of the ranges
                                    // of interest. Example: ranges 500–501 and 600–602 give
                                    // midpoints 500.5 and 601, so mz = 550.75.
                                    for ( int j = 0 ; j < mzoiL.Count ; j++ )
                                        mz += (mzoiL[j].Start + mzoiL[j].End) / 2.0;

                                    mz = mz / mzoiL.Count;
                                }

                                // The ion species follows polarity: (M-H)- for negative, (M+H)+
                                // otherwise. NeutralMassOfM then converts the m/z into the neutral
                                // mass of M.
                                ISpeciesDefinition spd = null;
                                if ( details.IonPolarity == IonPolarity.Negative )//Negative
                                    spd = SpeciesDefinition.Parse("(M-H)-");
                                else
                                    spd = SpeciesDefinition.Parse("(M+H)+");
                                double neutralmass = spd.NeutralMassOfM(mz);
                                // The mass is written once per MS2+ spectrum, so the last such
                                // spectrum sets the final compound mass. With no ranges of
                                // interest, mz stays 0.0 and the mass is taken from 0.
                                compound.Mass = neutralmass;
                            }
                        }
                    }
                    // The name is set only when at least one mass spectrum was found, since
                    // sourceName starts empty.
                    if ( sourceName != string.Empty )
                        compound.CompoundName = "source:" + sourceName;
                }
                else
                {
                    for ( int i = 0 ; i < highlightedSpectra.Length ; i++ )
                    {
                        IFXData fxd = highlightedSpectra[i].InnerDataObject as IFXData;
                        if ( fxd is IMassSpectrum )
                        {
                            // Each mass spectrum gets its own CpdResult and compound, named after
                            // that spectrum's source.
                            ICpdResult cpdResxult = new CpdResult();
                            cpdResultList.Add(cpdResxult);
                            Compound compound = new Compound();
                            compound.CpdMiningAlgorithm = CpdMiningAlgorithm.TuneUp;
                            compound.CompoundName = "source:" + ( (IMassSpectrum)fxd ).Description.DataSource.SourceTitle;
                            cpdResxult.Compound = compound;
                            ICoreList<IFXData> specList = new CoreList<IFXData>();
                            cpdResxult.FxDataList = specList;
                            specList.Add(fxd);
                        }
                    }
                }

                // With the inverted flag, ExportSpectrumPoints being false leads to
                // ReplaceXyDataWithPeakList, and true exports the data as collected.
                if ( exportPointList )
                {
                    ReplaceXyDataWithPeakList(cpdResultList);
                }

                // All results go into one CEF file at the path chosen in the dialog.
                CefImportExport cef = new CefImportExport(cpdResultList);
                cef.Export(newCefFile);
            }

        }
    }
    #endregion QualForm
}
