/*
 * Passes UI requests to the application logic as commands, and passes UI events on to those
 * commands. Commands go either asynchronously through BeginExecute or synchronously through
 * Execute. Both paths share one gate, m_PLState.MessageOutstanding: while it is set, any new
 * request is refused, so only one command runs at a time. Highlight handlers move themselves onto
 * the main window's thread and then send their command synchronously. For the combined compound
 * comparison component they also refresh the plot and peak-list windows. The
 * DetermineWindowNodes_* methods read the highlighted comparison items from m_PLState, look up
 * matching data items, and can extract the data and look again.
 */
using System;
using System.Runtime.InteropServices;             // DllImport
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using System.Resources;
using System.Drawing;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.Utilities.Services;
using Agilent.MassSpectrometry.Common;
using Agilent.MassSpectrometry.Utilities;
using System.Diagnostics;

using Cmds = Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;
using System.Globalization;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// ApplicationEngine handles the message passing between the UI Components and the Application Logic Manager.
    /// </summary>
    internal partial class ApplicationEngine
    {
        /// <summary>
        /// Read-only outside the class through ShowCancelExitDialog.
        /// </summary>
        private bool m_showCancelExitDialog;
        private AppManager m_appLogic;
        /// <summary>
        /// Shared presentation-layer state. Its MessageOutstanding flag is the single-command gate
        /// used by both send methods. It also supplies the highlighted comparison nodes and the
        /// saved window layout.
        /// </summary>
        private IPLState m_PLState;
        private IPLMgrUtilities m_PLMgrUtilities;
        private HelpProvider m_helpProvider;
        private ResourceManager m_resourceManager;
        private ApplicationArgs m_commandLineArgs;
        private MainFormP1 m_mainWindow;
        private UIUpdateHighlightEventHandler m_delegateChangeHighlightEvent;
        private UIUpdateHighlightManyEventHandler m_delegateChangeHighlightManyEvent;
        private UIUpdateContextMenuEventHandler m_delegateShowContextMenu;
        private UIGraphicsMouseModeEventHandler m_delegateMouseModeEvent;
        /// <summary>
        /// Passed to BeginExecute as the completion callback, with the command itself as the state
        /// object.
        /// </summary>
        private AsyncCallback m_OnAsyncCallback;
        /// <summary>
        /// Description of the most recently accepted command, recorded by both send paths when they
        /// set the gate.
        /// </summary>
        private string m_cmdOutstanding;
        private DualProgressBar m_ProgressBar;

        internal bool ShowCancelExitDialog
        {
            get { return m_showCancelExitDialog; }
        }

        /// <summary>
        /// Starts a command without waiting for it. If another command is outstanding, the request
        /// is traced and dropped, with an optional message box. On a successful start the gate
        /// stays set when this method returns; here it is cleared only when BeginExecute itself
        /// throws.
        /// </summary>
        internal void SendAsyncToAppLayer(QualCommandBase command, bool showOutstandingMsgBox)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);
                if (m_PLState.MessageOutstanding)
                {
                    Trace.WriteLineIf(traceSwitch.TraceWarning, m_IgnoreRequest);
                    if (showOutstandingMsgBox)
                    {
                        MessageBox.Show(m_OutstandingError, m_GeneralCaption);
                    }
                }
                else
                {
                    // The gate is set before BeginExecute, so any request that arrives while this
                    // command runs is refused by the check above.
                    m_PLState.MessageOutstanding = true;
                    m_cmdOutstanding = command.Description;

                    try
                    {
                        command.BeginExecute(m_OnAsyncCallback, command);
                    }
                    catch (Exception exp)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                        DisplayUserMessage.Show(exp);
                        // Clearing the gate after a failed start matters: if it stayed set, every
                        // later command would be refused as outstanding.
                        m_PLState.MessageOutstanding = false;
                    }
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                throw;          //  Allow this to be handled and traced at the main exception boundary
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Runs a command on the calling thread and then dispatches the UI actions it produced. It
        /// uses the same gate as the async path, but here the gate is always released in the
        /// finally block. Errors from Execute and from the dispatch are shown to the user and
        /// swallowed. The outer catch therefore rethrows only errors from the remaining steps.
        /// </summary>
        internal void SendSynchronouslyToAppLayer(QualCommandBase command, bool showOutstandingMsgBox)
        {
            try
            {
                if (m_PLState.MessageOutstanding)
                {
                    if (showOutstandingMsgBox)
                    {
                        MessageBox.Show(m_OutstandingError, m_GeneralCaption);
                    }
                    Trace.WriteLineIf(traceSwitch.TraceWarning, m_IgnoreRequest);
                    return;
                }

                try
                {
                    m_PLState.MessageOutstanding = true;
                    m_cmdOutstanding = command.Description;
                    // The command's own events are turned off. This path hands GeneratedActions to
                    // OnAppMgrEventHandler itself, below.
                    command.RaiseEvents = false;

                    try
                    {
                        // A failure here is reported but does not skip the GeneratedActions check
                        // that follows. Any actions the command produced before failing are still
                        // dispatched.
                        command.Execute();
                    }
                    catch (Exception exp)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                        DisplayUserMessage.Show(exp);
                    }

                    //  Pass back the UI request
                    if (command.GeneratedActions != null && command.GeneratedActions.Count > 0)
                    {
                        ActionItemCollEventArgs actionItemEventArgs = new ActionItemCollEventArgs(command.GeneratedActions);

                        try
                        {
                            this.OnAppMgrEventHandler(this, actionItemEventArgs);
                        }
                        catch (Exception exp)
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                            DisplayUserMessage.Show(exp);
                        }
                    }
                }
                finally
                {
                    // Runs even when the dispatch throws, so one failing command cannot leave the
                    // gate stuck and block later requests.
                    m_PLState.MessageOutstanding = false;
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                throw;          //  Allow this to be handled and traced at the main exception boundary
            }
        }

        /// <summary>
        /// Toggle the visibility of a UI Component
        /// </summary>
        /// <param name="close">Close the window.</param>
        /// <param name="saveProperties">Save the window properties.</param>
        /// <param name="wrapper">The wrapper.</param>
        internal void MenuItem_Close(bool close, bool saveProperties, IUIWrapper wrapper)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);
                if (close || saveProperties)
                {
                    wrapper.SaveProperties(m_PLState);
                }
                if (close)
                {
                    m_PLMgrUtilities.AdjustOurPane(wrapper, false, false);
                    wrapper.SaveInMemoryProperties();
                    wrapper.Destroy();
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                throw;          //  Allow this to be handled and traced at the main exception boundary
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// May be raised off the UI thread. In that case it re-posts itself to the main window with
        /// the same sender and args, and returns at once. On the re-posted call InvokeRequired is
        /// false, so the highlight command is built and sent synchronously. Errors are shown to the
        /// user and not rethrown.
        /// </summary>
        private void UIComponent_ChangeHighlightEvent(object sender, UIUpdateHighlightEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);
                if (!m_mainWindow.InvokeRequired)
                {
                    // The command carries the element id from the event and the UI component
                    // resolved from the sender.
                    CmdHighlightDataItem item = new CmdHighlightDataItem(m_appLogic, e.ElementId, m_PLMgrUtilities.FindUIComponentFrom_Sender(sender));
                    item.Description = Resources.Cmd_ChangeHighlight;
                    // Passing true means a highlight that arrives while another command is
                    // outstanding shows the busy message instead of being dropped silently.
                    this.SendSynchronouslyToAppLayer(item, true);

                    // Only a highlight change in the combined compound comparison component
                    // refreshes the dependent plot and peak-list windows.
                    if (m_PLMgrUtilities.FindWrapperFrom_Sender(sender).Id == QualAppUIComponents.CombinedCompoundComparison)
                    {
                        ExtractAndRetrieveCompoundCompareResults();
                    }
                }
                else
                {
                    UIUpdateHighlightEventHandler eventHandler = new UIUpdateHighlightEventHandler(this.UIComponent_ChangeHighlightEvent);
                    // BeginInvoke queues the call and does not wait. The highlight is applied
                    // later, on the UI thread.
                    m_mainWindow.BeginInvoke(eventHandler, sender, e);
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                DisplayUserMessage.Show(exp);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same thread handling as the single-item highlight handler, but the whole set of item
        /// state changes from the event goes in one command.
        /// </summary>
        private void UIComponent_ChangeHighlightManyEvent(object sender, UIUpdateHighlightManyEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);
                if (!m_mainWindow.InvokeRequired)
                {
                    ItemStateChangeParam param = new ItemStateChangeParam();
                    // The event's item array becomes the command parameter, so all changes are
                    // applied in one synchronous round trip.
                    param.arrItemStateChange = e.Items;

                    CmdChangeHighlightMultipleItems item = new CmdChangeHighlightMultipleItems(m_appLogic, param, m_PLMgrUtilities.FindUIComponentFrom_Sender(sender));
                    item.Description = Resources.Cmd_ChangeMultipleHighlights;
                    this.SendSynchronouslyToAppLayer(item, true);

                    if (m_PLMgrUtilities.FindWrapperFrom_Sender(sender).Id == QualAppUIComponents.CombinedCompoundComparison)
                    {
                        ExtractAndRetrieveCompoundCompareResults();
                    }
                }
                else
                {
                    UIUpdateHighlightManyEventHandler eventHandler = new UIUpdateHighlightManyEventHandler(this.UIComponent_ChangeHighlightManyEvent);
                    m_mainWindow.BeginInvoke(eventHandler, sender, e);
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                DisplayUserMessage.Show(exp);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Event handler for the UI's display context menu event.  
        /// Chooses the popup menu for the requesting component and its mouse tool, and shows it at the mouse position.
        /// </summary>
        /// <param name="sender">The user interface component requesting the context menu.</param>
        /// <param name="e">The event arguments associated with the context menu event.</param>
        private void UIComponent_ShowContextMenu(object sender, UIDisplayContextMenuEventArgs e)
        {
            try
            {
                // Stays null for the sequence viewer and for any sender no wrapper matches, so no
                // popup is shown in those cases.
                PopupMenuTool popupMenuTool = null;

                //  Must vary the name depending on sender and mouse tool
                if (m_mainWindow.ChromatogramWrapper.MatchSenderObject(sender))
                {
                    // For the chromatogram, the SimpleLine mouse tool selects the annotation menu
                    // and every other tool selects the results menu.
                    if (m_mainWindow.ChromatogramWrapper.IQualPlotControlBase.MouseTool == MouseTool.SimpleLine)
                    {
                        popupMenuTool =
                            m_mainWindow.UltraToolbarsManager.Tools["AnnotationPopupMenuTool"] as PopupMenuTool;
                    }
                    else
                    {
                        popupMenuTool = m_mainWindow.UltraToolbarsManager.Tools[
                            "ChromatogramResultsPopupMenuTool"] as PopupMenuTool;
                    }

                    ((popupMenuTool.SharedProps.Tag as IUIMenuTag).QualAppUIComponents) =
                        m_mainWindow.ChromatogramWrapper.Id;
                }
                else if (m_mainWindow.CompoundTableWrapper.MatchSenderObject(sender))
                {
                    popupMenuTool = m_mainWindow.UltraToolbarsManager.Tools["CompoundListPopupMenuTool"] as PopupMenuTool;

                    ((popupMenuTool.SharedProps.Tag as IUIMenuTag).QualAppUIComponents) =
                        m_mainWindow.CompoundTableWrapper.Id;

                    // Remove All Filters is enabled only while IsFilterApplied(0) reports a filter
                    // on the compound table. It is re-evaluated each time the menu opens.
                    m_mainWindow.UltraToolbarsManager.Tools["Remove All Filters"].SharedProps.Enabled = 
                        m_mainWindow.CompoundTableWrapper.IUITableDisplay.IsFilterApplied(0);

                }
                else if (m_mainWindow.SpectrumWrapper.MatchSenderObject(sender))
                {
                    // Spectrum windows add a third case: SimpleLine selects the annotation menu,
                    // Caliper the caliper menu, and any other tool the results menu.
                    if (m_mainWindow.SpectrumWrapper.IQualPlotControlBase.MouseTool == MouseTool.SimpleLine)
                    {
                        popupMenuTool =
                            m_mainWindow.UltraToolbarsManager.Tools["AnnotationPopupMenuTool"] as PopupMenuTool;

                    }
                    else if (m_mainWindow.SpectrumWrapper.IQualPlotControlBase.MouseTool == MouseTool.Caliper)
                    {
                        popupMenuTool = m_mainWindow.UltraToolbarsManager.Tools["CaliperPopupMenuTool"] as PopupMenuTool;
                    }
                    else
                    {
                        popupMenuTool = m_mainWindow.UltraToolbarsManager.Tools[
                            "ChromatogramResultsPopupMenuTool"] as PopupMenuTool;

                    }

                    ((popupMenuTool.SharedProps.Tag as IUIMenuTag).QualAppUIComponents) =
                        m_mainWindow.SpectrumWrapper.Id;
                }
                else if (m_mainWindow.MSMSSpectrumWrapper.MatchSenderObject(sender))
                {
                    // Same three-way choice as the spectrum window, applied to the MS/MS spectrum
                    // window's own mouse tool.
                    if (m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.MouseTool == MouseTool.SimpleLine)
                    {
                        popupMenuTool =
                            m_mainWindow.UltraToolbarsManager.Tools["AnnotationPopupMenuTool"] as PopupMenuTool;

                    }
                    else if (m_mainWindow.MSMSSpectrumWrapper.IQualPlotControlBase.MouseTool == MouseTool.Caliper)
                    {
                        popupMenuTool = m_mainWindow.UltraToolbarsManager.Tools["CaliperPopupMenuTool"] as PopupMenuTool;
                    }
                    else
                    {
                        popupMenuTool = m_mainWindow.UltraToolbarsManager.Tools[
                            "ChromatogramResultsPopupMenuTool"] as PopupMenuTool;

                    }

                    ((popupMenuTool.SharedProps.Tag as IUIMenuTag).QualAppUIComponents) =
                        m_mainWindow.MSMSSpectrumWrapper.Id;
                }
                else if (m_mainWindow.PeakListOneTableWrapper.MatchSenderObject(sender))
                {
                    // Both peak-list tables reuse the compound list menu. Unlike the compound
                    // table, they leave the Remove All Filters state as it is.
                    popupMenuTool = m_mainWindow.UltraToolbarsManager.Tools["CompoundListPopupMenuTool"] as PopupMenuTool;

                    ((popupMenuTool.SharedProps.Tag as IUIMenuTag).QualAppUIComponents) =
                        m_mainWindow.PeakListOneTableWrapper.Id;
                }
                else if (m_mainWindow.PeakListTwoTableWrapper.MatchSenderObject(sender))
                {
                    popupMenuTool = m_mainWindow.UltraToolbarsManager.Tools["CompoundListPopupMenuTool"] as PopupMenuTool;

                    ((popupMenuTool.SharedProps.Tag as IUIMenuTag).QualAppUIComponents) =
                        m_mainWindow.PeakListTwoTableWrapper.Id;
                }
                else if (m_mainWindow.SequenceViewerWrapper.MatchSenderObject(sender))
                {
                }

                if (popupMenuTool != null)
                {
                    ((popupMenuTool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs) = e;

                    //  Show the popup at the current mouse position, in screen coordinates.
                    Point location = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                    popupMenuTool.ShowPopup(location);
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                DisplayUserMessage.Show(exp);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Auto show used in compound compare reports.
        /// </summary>
        /// <param name="sender">The user interface component requesting auto show.</param>
        /// <param name="e">The event arguments of the auto show state button.</param>
        /// <param name="wrapper">The wrapper associated with the table.</param>
        void AutoShowColumnsMenuItem_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper)
        {
            // Acts only for a state button on the combined compound comparison table. Any other
            // wrapper or tool type is ignored.
            if ((wrapper != null) && (wrapper.IUITableDisplay != null))
            {
                StateButtonTool buttonTool = e.Tool as StateButtonTool;
                if ((buttonTool != null) && (wrapper.Id == QualAppUIComponents.CombinedCompoundComparison))
                {
                    ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.CombinedCompoundAutoShowColumns =
                                                                                   buttonTool.Checked;
                    wrapper.IUITableDisplay.AutoShowColumns = buttonTool.Checked;
                }
            }
        }

        /// <summary>
        /// Hide empty columns for this table.
        /// </summary>
        /// <param name="sender">The user interface component requesting hide empty columns.</param>
        /// <param name="e">The event arguments associated with the 'hide empty columns' event.</param>
        /// <param name="wrapper">The wrapper associated with the table containing the columns to hide.</param>
        private void HideEmptyColumnsMenuItem_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper)
        {
            // Does nothing when there is no wrapper or the wrapper has no table display.
            if ((wrapper != null) && (wrapper.IUITableDisplay != null))
            {
                wrapper.IUITableDisplay.HideEmptyColumns();
            }
        }

        /// <summary>
        /// Dump the memory trace listener to a file.
        /// </summary>
        /// <param name="sender">Dump Memory Log Menu Item.</param>
        /// <param name="e">Click Event Args.</param>
        private void DumpMemoryTraceMenuItem_Clicked(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);
                // Does nothing when the memory listener is inactive. Otherwise the application log
                // is traced first, then the memory log is written out, and the path of the file
                // written is shown.
                if (MemoryTraceListener.IsActive())
                {
                    m_appLogic.TraceApplicationLog();
                    MemoryTraceListener.DumpLog();
                    MessageBox.Show(MemoryTraceListener.LastWrittenLogFile,
                                    "Dump Memory Log", MessageBoxButtons.OK);
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, exp.Message);
                throw;          //  Allow this to be handled and traced at the main exception boundary
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        #region Help Methods

        /// <summary>
        /// Initialize the context sensitive help.
        /// </summary>
        /// <param name="control">Any control.</param>
        /// <param name="helpEnum">The help enum to call up from the .chm file.</param>
        internal void InitializeHelp(Control control, QualHelpIds helpEnum)
        {
            // The help keyword is the enum's integer value, formatted with the invariant culture
            // so the digits do not depend on the user's locale. For example, a member with value
            // 42 becomes "42". With HelpNavigator.TopicId the keyword is used as a topic id in the
            // help namespace.
            m_helpProvider.SetHelpKeyword(control, ((Int32)helpEnum).ToString(CultureInfo.InvariantCulture.NumberFormat));
            m_helpProvider.SetShowHelp(control, true);
            m_helpProvider.SetHelpNavigator(control, HelpNavigator.TopicId);
        }

        private void HelpSearchMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            // Opens the help file's search page with an empty search string.
            Help.ShowHelp(m_mainWindow, m_helpProvider.HelpNamespace, HelpNavigator.Find, string.Empty);
        }

        private void HelpIndexMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            Help.ShowHelp(m_mainWindow, m_helpProvider.HelpNamespace, HelpNavigator.Index);
        }

        private void HelpContentsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            Help.ShowHelp(m_mainWindow, m_helpProvider.HelpNamespace, HelpNavigator.TableOfContents);
        }

        #endregion


        /// <summary>
        /// Extract and retrieve compound compare results
        /// </summary>
        private void ExtractAndRetrieveCompoundCompareResults()
        {
            // Calls MenuItemShowDelegate on existing result windows. The chromatogram and MS/MS
            // windows are each handled on their own. Spectrum, peak list one and peak list two
            // form an else-if chain, so at most one of those three is refreshed, checked in that
            // order. Any exception is swallowed.
            try
            {
                if (m_mainWindow.ChromatogramWrapper.Exists)
                {
                    m_mainWindow.ChromatogramWrapper.MenuItemShowDelegate(false, false, true, false);
                }
                if (m_mainWindow.SpectrumWrapper.Exists)
                {
                    m_mainWindow.SpectrumWrapper.MenuItemShowDelegate(false, false, true, false);
                }
                else if(m_mainWindow.PeakListOneTableWrapper.Exists)
                {
                    m_mainWindow.PeakListOneTableWrapper.MenuItemShowDelegate(false, false, true, false);
                }
                else if (m_mainWindow.PeakListTwoTableWrapper.Exists)
                {
                    m_mainWindow.PeakListTwoTableWrapper.MenuItemShowDelegate(false, false, true, false);
                }
                if (m_mainWindow.MSMSSpectrumWrapper.Exists)
                {
                    m_mainWindow.MSMSSpectrumWrapper.MenuItemShowDelegate(false, false, true, false);
                }
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Overload that only looks up existing data items and never extracts.
        /// </summary>
        public IDataItem[] DetermineWindowNodes_CompareReferencePeakResults()
        {
            return this.DetermineWindowNodes_CompareReferencePeakResults(false);
        }

        /// <summary>
        /// Takes the comparison spectrum nodes, with optional extraction, and keeps only those in
        /// ReferencePeakSpectrumGroup. It returns an empty array when none match.
        /// </summary>
        public IDataItem[] DetermineWindowNodes_CompareReferencePeakResults(bool extract)
        {
            IDataItem[] spectrumNodes = this.DetermineWindowNodes_CompareSpectrumResults(extract);

            List<IDataItem> allNodes = new List<IDataItem>();
            foreach (var item in spectrumNodes)
            {
                if(item.ItemGroup == ItemGroup.ReferencePeakSpectrumGroup)
                {
                    allNodes.Add(item);
                }
            }

            return allNodes.ToArray();
        }

        public IDataItem[] DetermineWindowNodes_CompareSamplePeakResults()
        {
            return this.DetermineWindowNodes_CompareSamplePeakResults(false);
        }

        /// <summary>
        /// Same as the reference-peak filter above, but keeps only items in
        /// SamplePeakSpectrumGroup.
        /// </summary>
        public IDataItem[] DetermineWindowNodes_CompareSamplePeakResults(bool extract)
        {
            IDataItem[] spectrumNodes = this.DetermineWindowNodes_CompareSpectrumResults(extract);

            List<IDataItem> allNodes = new List<IDataItem>();
            foreach (var item in spectrumNodes)
            {
                if (item.ItemGroup == ItemGroup.SamplePeakSpectrumGroup)
                {
                    allNodes.Add(item);
                }
            }

            return allNodes.ToArray();
        }

        public IDataItem[] DetermineWindowNodes_CompareChromResults()
        {
            return this.DetermineWindowNodes_CompareChromResults(false);
        }

        /// <summary>
        /// Returns the chromatogram data items for the current comparison. The result is empty when
        /// there is no compare analysis node, when the selected chromatogram type is not handled,
        /// or when a compound type has no highlighted compound. If extraction is requested and the
        /// primary data is missing, it extracts once and looks again.
        /// </summary>
        public IDataItem[] DetermineWindowNodes_CompareChromResults(bool extractChromatograms)
        {
            // The primary type comes from the main window's current selection. The backup type is
            // derived from it.
            ChromType primaryChromType = this.m_mainWindow.GetSelectedChromType();
            ChromType backupChromType = DetermineBackupChromType(primaryChromType);

            // Replaced by the out parameter of the retrieval call; it is returned as is only on
            // the early exits.
            List<IDataItem> compareCompoundChrom = new List<IDataItem>();

            int compoundCompareId = 0;  //  Identifier from the comparison tables, not from the group items (peak, compound.)
            int compoundId = 0;         //  Identifier from the experiment group
            int combinedCompoundId = 0; //  Identifier from the combined group

            //  Find the node(s) that has the highlight column checked to ensure that 
            //  we are showing the current sample.  There should be only one.
            IDataItem[] compareAnalysisNodes = this.m_PLState.GetCompareAnalysisNode();
            if (compareAnalysisNodes.Length == 0)
                return compareCompoundChrom.ToArray();

            // The first compare analysis node supplies the combined id. Only index 0 is used.
            combinedCompoundId = compareAnalysisNodes[0].ItemID;

            //  Find the node(s) that has the highlight column checked to ensure that 
            //  we are showing the current compound.  There should be only one.
            switch (primaryChromType)
            {
                case ChromType.ComparisonSampleCompoundEic:
                case ChromType.ComparisonSampleLibrarySearch:
                    {
                        IDataItem[] compareCompounds = this.m_PLState.GetHighlightedCompareCompounds();
                        if (compareCompounds.Length == 0)
                            return compareCompoundChrom.ToArray();

                        // For compound EIC and library search, the highlighted compound's id
                        // becomes the compare id and the analysis node id goes into compoundId.
                        // For example, node 7 with highlighted compound 12 looks up (12, 7).
                        compoundCompareId = compareCompounds[0].ItemID;
                        compoundId = combinedCompoundId;
                        break;
                    }

                case ChromType.EICChromatograms:
                case ChromType.ComparisonRefSpectrumEic:
                case ChromType.ComparisonSampleSpectrumEic:
                    // For these types the analysis node id is the compare id and compoundId stays
                    // 0. Node 7 therefore looks up (7, 0).
                    compoundCompareId = compareAnalysisNodes[0].ItemID;
                    break;

                default:
                    return compareCompoundChrom.ToArray();
            }

            // are items with this source and id present?
            bool compoundDataAvailable;
            bool combinedCompoundDataAvailable;
            RetreiveExistingChromDataItems(primaryChromType, backupChromType, compoundCompareId, compoundId, out compareCompoundChrom, out compoundDataAvailable, out combinedCompoundDataAvailable);

            // if items are needed, get from data services and retry.
            if ((extractChromatograms == true) && !compoundDataAvailable)
            {
                ExtractCompoundCompareResults_Chrom(primaryChromType);

                RetreiveExistingChromDataItems(primaryChromType, backupChromType, compoundCompareId, compoundId, out compareCompoundChrom, out compoundDataAvailable, out combinedCompoundDataAvailable);
            }

            return compareCompoundChrom.ToArray();
        }

        /// <summary>
        /// Maps each primary chromatogram type to the type tried when primary items are absent. Any
        /// other type maps to None.
        /// </summary>
        private ChromType DetermineBackupChromType(ChromType chromType_primary)
        {
            switch (chromType_primary)
            {
                case ChromType.ComparisonSampleLibrarySearch:
                    return ChromType.ComparisonSampleSpectrumEic;
                case ChromType.ComparisonSampleCompoundEic:
                    return ChromType.ComparisonRefSpectrumEic;
                case ChromType.CompareReferenceEic:
                    return ChromType.EICChromatograms;
                default:
                    return ChromType.None;
            }
        }

        public IDataItem[] DetermineWindowNodes_CompareSpectrumResults()
        {
            return this.DetermineWindowNodes_CompareSpectrumResults(false);
        }

        /// <summary>
        /// Returns the comparison spectra for the first highlighted compound. The backup type is
        /// always ComparisonRefSpectrumEic. Types outside the three listed return an empty array,
        /// and no highlighted compound returns that empty highlighted array itself.
        /// </summary>
        public IDataItem[] DetermineWindowNodes_CompareSpectrumResults(bool extract)
        {
            SpecType primarySpecType = m_mainWindow.GetSelectedSpecType();
            SpecType backupSpecType = SpecType.ComparisonRefSpectrumEic;

            List<IDataItem> compareSpectrum = new List<IDataItem>();

            switch (primarySpecType)
            {
                case SpecType.ComparisonRefSpectrumEic:
                case SpecType.ComparisonSampleSpectrumEic:
                // The type box's Peak: the centroid spectra the extraction and the lookup below take.
                case SpecType.Centroid:
                    {
                        int compoundId = 0;

                        IDataItem[] compareCompounds = this.m_PLState.GetHighlightedCompareCompounds();
                        if (compareCompounds.Length == 0)
                            return compareCompounds;

                        compoundId = compareCompounds[0].ItemID;

                        bool dataAvailable;
                        bool backupDataAvailable;
                        // are items with this source and id present?
                        RetreiveExistingSpecDataItems(primarySpecType, backupSpecType, compoundId, out compareSpectrum, out dataAvailable, out backupDataAvailable);

                        // if items are needed, get from data services and retry.
                        if (extract && (!dataAvailable))
                        {
                            // Extraction for the selected spectrum type runs only when primary
                            // data is missing. The lookup is then repeated once with the same ids.
                            ExtractCompoundCompareResults_Spec(primarySpecType);

                            // if items are needed, get from data services and retry.
                            RetreiveExistingSpecDataItems(primarySpecType, backupSpecType, compoundId, out compareSpectrum, out dataAvailable, out backupDataAvailable);
                        }

                        return compareSpectrum.ToArray();
                    }
                default:
                    return compareSpectrum.ToArray();
            }
        }

        public IDataItem[] DetermineWindowNodes_CompareMSMSSpectrumResults()
        {
            return this.DetermineWindowNodes_CompareMSMSSpectrumResults(false);
        }

        /// <summary>
        /// Unlike the chromatogram and spectrum lookups, this does not depend on a selected type.
        /// It uses only the first highlighted compound's id, and if requested it extracts once when
        /// no MS/MS data exists and retrieves again.
        /// </summary>
        public IDataItem[] DetermineWindowNodes_CompareMSMSSpectrumResults(bool extract)
        {
            IDataItem[] compareCompounds = this.m_PLState.GetHighlightedCompareCompounds();
            if (compareCompounds.Length == 0)
                return compareCompounds;

            bool dataAvailable;
            List<IDataItem> compareMsMsSpectrum = new List<IDataItem>();

            RetreiveExistingMsMsSpecDataItems(compareCompounds[0].ItemID, out compareMsMsSpectrum, out dataAvailable);

            if ((extract == true) && (dataAvailable == false))
            {
                ExtractCompoundCompareResults_MsMsSpec();

                RetreiveExistingMsMsSpecDataItems(compareCompounds[0].ItemID, out compareMsMsSpectrum, out dataAvailable);
            }

            return compareMsMsSpectrum.ToArray();
        }
    }
}
