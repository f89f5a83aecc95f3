/*
 * Applies queued data changes to the application's panes. Each Process method reads a pane
 * wrapper's action items (inserts, deletes and updates, plus invalidate, sort and range actions)
 * and passes them to the pane's display, pausing painting around the batch. Tool panes, multi-item
 * panes, single-item panes, and a pane with an optional sibling each get their own routine. Panes
 * that support auto-show are first opened or raised, and their display is read again afterwards.
 * An MSDAApplicationException from one action is shown to the user and the loop goes on. Any other
 * exception is traced and rethrown.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region Using Directives

    using System;
    using System.Data;
    using DataView = Agilent.MassSpectrometry.DataAnalysis.DataView;
    using System.Windows.Forms;
    using System.Drawing.Printing;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;

    using Agilent.MassSpectrometry.DataAnalysis;
    using Agilent.MassSpectrometry.PhysChemCalc;
    using Agilent.MassSpectrometry.GUI.Graphics;
    using Agilent.MassSpectrometry.GUI.Constants;
    using Agilent.MassSpectrometry.GUI.Utility;
    using Agilent.MassSpectrometry.GUI.FileSelectionDialog;
    using Agilent.MassSpectrometry.GUI.ReportEngine;
    using Agilent.MassSpectrometry.GUI.DbSearch;
    using Agilent.MassSpectrometry.GUI.Combine;
    using Agilent.MassSpectrometry.ServiceLocator;
    using Agilent.MassSpectrometry.GUI.Datasets;
    using Agilent.MassSpectrometry.GUI.ExportTable;
    using Agilent.MassSpectrometry.GUI.ImportTable;
    using Agilent.MassSpectrometry.PersistedObject;
    using Agilent.MassSpectrometry.GUI.DbBrowser;
    using Agilent.MassSpectrometry.GUI.Wizards;
    using Agilent.MassSpectrometry.HardwareMovement;
    using Agilent.AgilentEula;
    using Agilent.MassSpectrometry.CoreCommand;
    using System.ComponentModel.Design;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win;
    using Agilent.MassSpectrometry.GUI.BMF;
    using Agilent.MassSpectrometry.ProgressMonitology;
    using Agilent.MassSpectrometry.TaskProcessing;
    using Agilent.MassSpectrometry.GUI.DbBrowser.Qualitative;
    using Agilent.MassSpectrometry.GUI.NewProjectWizard;
    using Agilent.MassSpectrometry.GUI.ReportEngine.Qualitative;
    using Agilent.MassSpectrometry.GUI.DbSearch.Qualitative;
    using Agilent.MassSpectrometry.ExportWizard;
    using Agilent.MassSpectrometry.DataAnalysis.Integration;
    using Agilent.MassSpectrometry.DataAnalysis.Dialog;
    using Agilent.MassSpectrometry.GUI.SpectralLibrarySearch;
    using Agilent.MassSpectrometry.GUI.SpectralLibrarySearch.Qualitative;
    using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

    #endregion

    internal partial class QualForm : System.Windows.Forms.Form
    {
        #region Private Methods

        /// <summary>
        /// Tool panes react to only two events: an invalidate, and the deletion of the data item
        /// they show. Every other action only refreshes the pane title.
        /// </summary>
        private void ProcessToolComponents(IUIWrapper wrapper)
        {            
            try
            {               
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start, wrapper.Id.ToString());

                // The tool display interface is used here, not the update display used by the
                // other routines, because only Reset is needed.
                IUIToolDisplay uiComponent = wrapper.IUIToolDisplay;

                // Below check is added because network file will raise this event while at the System Initialize state, control is null.                
                if (uiComponent == null)
                {
                    return;
                }

                // An empty action list means nothing changed, so the pane is left as it is.
                if (wrapper.ActionItemList().Count == 0)
                {                    
                    return;
                }

                foreach (IActionItem actionItem in wrapper.ActionItemList())
                {
                    IQualAppActionItem qualaction = actionItem as IQualAppActionItem;
                    IDataActionItem dataAction = actionItem as IDataActionItem;

                    // Data Set has been invalidated and needs to be reset.
                    if (qualaction != null && qualaction.Action == QualAppAction.Invalidate)
                    {
                        // On invalidate only Recalibration is reset. The MS profile panes are
                        // listed but left as they are, and other tool panes fall through
                        // unchanged.
                        switch (wrapper.Id)
                        {
                            case QualAppUIComponents.MSProfileControl:
                            case QualAppUIComponents.BackgroundSubtractedMSProfileControl:
                            case QualAppUIComponents.StackedMSProfileControl:
                                break;
                            case QualAppUIComponents.Recalibration:
                                uiComponent.Reset();
                                break;
                        }
                    }

                    // Check to see if anything needs to be cleared out.
                    else if (dataAction != null && dataAction.Action == DataAction.Delete)
                    {
                        if (wrapper.Id == QualAppUIComponents.Recalibration)
                        {
                            // The recalibration pane keeps the item it shows in wrapper.Tag. It is
                            // reset only when the deleted item's ItemID matches, so deleting other
                            // items leaves it intact.
                            IDataItem dataItem = wrapper.Tag as IDataItem;

                            // Window currently displays this data set that has been deleted.
                            if (dataItem != null && dataItem.ItemID == dataAction.DataItem.ItemID)
                            {
                                uiComponent.Reset();
                            }
                        }
                    }

                    // Runs once per action item, inside the loop, after that item has been
                    // handled.
                    m_PLMgrUtilities.SetTitleOnWindowPane(wrapper);
                }
            }
            catch (Exception e)
            {                       
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                // Rethrown after tracing so that the caller still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// initiatedHere is passed through to AddItem and UpdateItem, so the display can tell which
        /// changes this window started. processed records that the pane must be painted at once
        /// after Resume.
        /// </summary>
        private void ProcessMultiItemComponent(IUIWrapper wrapper, bool initiatedHere)
        {
            bool processed = false;

            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start, wrapper.Id.ToString());

                if (wrapper.ActionItemList().Count == 0)
                {                    
                    return;
                }

                bool continueProcessing = true;
                IUIUpdateDisplay uiComponent = wrapper.IUIUpdateDisplay;

                try
                {
                    // Auto-show runs only when the wrapper both supports it and has detected it.
                    // The MS preview pane is shown only while the chromatogram results pane exists
                    // and its mouse tool is the range manager. Otherwise its changes still apply
                    // through its current display, if it has one.
                    if (wrapper.AutoShowSupported && wrapper.AutoShowDetected)
                    {
                        if (wrapper.Id == this.m_msPreviewWrapper.Id)
                        {
                            if (this.m_chromResultsWrapper.Exists && this.m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.RangeManager)
                            {
                                AutoShowWrapper(wrapper, ref continueProcessing, ref uiComponent);                                
                            }
                        }
                        else
                        {
                            AutoShowWrapper(wrapper, ref continueProcessing, ref uiComponent);
                        }
                    }

                    // Stops when there is no display to update, or when AutoShowWrapper has just
                    // opened the pane and cleared continueProcessing.
                    if (uiComponent == null || continueProcessing == false)
                    {
                        return;
                    }
                }
                catch (Exception)
                {                    
                    throw;
                }

                try
                {
                    // Stop the paint from happening while you are loading.
                    uiComponent.Pause();

                    // Each action is handled on its own. An MSDAApplicationException is shown and
                    // the next action still runs. Any other exception leaves the loop and reaches
                    // the outer handlers, after the finally block below has resumed painting.
                    foreach (IActionItem actionItem in wrapper.ActionItemList())
                    {
                        IQualAppActionItem qualaction = actionItem as IQualAppActionItem;
                        IDataActionItem dataAction = actionItem as IDataActionItem;
                        try
                        {
                            if (dataAction != null)
                            {
                                // Insert and Delete map directly to AddItem and DeleteItem. Any
                                // other data action is passed whole to UpdateItem.
                                switch (dataAction.Action)
                                {
                                    case DataAction.Insert:
                                        uiComponent.AddItem(dataAction.DataItem, initiatedHere);
                                        break;
                                    case DataAction.Delete:
                                        uiComponent.DeleteItem(dataAction.DataItem);
                                        break;
                                    default:
                                        uiComponent.UpdateItem(dataAction, initiatedHere);

                                        // Special Case: MS Preview and Result window require a force paint after mode switch
                                        // Due to Window Switching Delay, the paint will be skipped and therefore never be updated.
                                        if (((wrapper.Id == this.m_msPreviewWrapper.Id) || (wrapper.Id == this.m_chromResultsWrapper.Id)) &&
                                            (this.m_chromResultsWrapper.Exists && this.m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.RangeManager))
                                        {
                                            processed = true;
                                        }

                                        break;
                                }
                            }
                            else if (qualaction != null)
                            {
                                switch (qualaction.Action)
                                {
                                    case QualAppAction.Invalidate:
                                        uiComponent.Reset();

                                        // Special Case: tree view requires repopulating
                                        if (wrapper.Id == this.m_treeviewWrapper.Id)
                                        {
                                            // Reset empties the tree, so the tree view is refilled
                                            // by running its own query and adding every item that
                                            // query returns.
                                            IDataItem[] itemsInTreeView = wrapper.DataItemQueryRunDelegate();
                                            foreach (var item in itemsInTreeView)
                                            {
                                                uiComponent.AddItem(item, initiatedHere);
                                            }
                                        }

                                        break;
                                    case QualAppAction.SortNameAscending:
                                        if (wrapper.Id == this.m_treeviewWrapper.Id)
                                        {
                                            // Parsing the name of DataView.DataFile gives
                                            // DataView.DataFile back. The tree switches to that
                                            // organization and reorders using its query results.
                                            // The full-name sort below does the same with
                                            // DataView.FullPath.
                                            wrapper.IUIViewDisplay.OrganizationMode = (DataView)Enum.Parse(typeof(DataView), DataView.DataFile.ToString());
                                            uiComponent.Reorder(wrapper.DataItemQueryRunDelegate());
                                        }
                                        else if (wrapper.Id == this.m_methodExplorerWrapper.Id)
                                        {
                                            // do nothing
                                        }
                                        else if (wrapper.Id == this.m_sequenceViewerWrapper.Id)
                                        {
                                            // The sequence viewer is not reordered. It only
                                            // switches AppendFileName to the matching DataView
                                            // mode.
                                            wrapper.IUISequenceDisplay.AppendFileName = (DataView)Enum.Parse(typeof(DataView), DataView.DataFile.ToString());
                                        }
                                        else
                                        {
                                            // Every other pane gets Reorder with no item list.
                                            uiComponent.Reorder(null);
                                        }

                                        break;
                                    case QualAppAction.SortFullNameAscending:
                                        if (wrapper.Id == this.m_treeviewWrapper.Id)
                                        {
                                            wrapper.IUIViewDisplay.OrganizationMode = (DataView)Enum.Parse(typeof(DataView), DataView.FullPath.ToString());
                                            uiComponent.Reorder(wrapper.DataItemQueryRunDelegate());
                                        }
                                        else if (wrapper.Id == this.m_methodExplorerWrapper.Id)
                                        {
                                            // do nothing
                                        }
                                        else if (wrapper.Id == this.m_sequenceViewerWrapper.Id)
                                        {
                                            wrapper.IUISequenceDisplay.AppendFileName = (DataView)Enum.Parse(typeof(DataView), DataView.FullPath.ToString());
                                        }
                                        else
                                        {
                                            uiComponent.Reorder(null);
                                        }

                                        break;
                                    case QualAppAction.AdjustDisplayedRanges:
                                        if (wrapper.Id == this.m_chromResultsWrapper.Id)
                                        {
                                            // Only the chromatogram results pane adjusts its
                                            // ranges. The as-cast passes null when
                                            // AdditionalInformation is of another type.
                                            wrapper.IUIGraphicsDisplay.AdjustDisplayedRanges(qualaction.AdditionalInformation as IAdjustedExctrationRanges);
                                        }

                                        break;
                                }
                            }
                        }
                        catch (MSDAApplicationException ae)
                        {                            
                            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ae.Message);
                            DisplayUserMessage.Show(ae);
                        }
                    }

                    // Update the title bar for the form
                    m_PLMgrUtilities.SetTitleOnWindowPane(wrapper);
                }
                catch (Exception e)
                {                    
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);

                    // Apply the filter / sort that might have been set.
                    if (uiComponent != null && uiComponent.GetType().Name.Equals(this.m_combinedCompoundTableWrapper.Id.ToString()))
                    {
                        (uiComponent as IUINestedTableDisplay).UpdateRows();
                    }

                    // This is in the finally block, so a batch that threw does not leave painting
                    // paused.
                    uiComponent.Resume();

                    // Control.Update paints invalidated areas immediately instead of waiting for
                    // the message loop. It applies only to the MS preview and results panes
                    // flagged above.
                    if (processed)
                    {
                        (uiComponent as Control).Update();
                    }
                }
            }
            catch (Exception e)
            {                
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Acts only when the wrapper is supported in navigation mode. A pane that is not open is
        /// shown and processing stops. An open pane that is not on top is shown again, and
        /// uiComponent is read again so the caller updates the display the wrapper holds now. A
        /// pane already on top is left as it is.
        /// </summary>
        private void AutoShowWrapper(IUIWrapper wrapper, ref bool continueProcessing, ref IUIUpdateDisplay uiComponent)
        {
            if (this.IsWrapperSupportInNavigationMode(wrapper))
            {
                if (!this.m_PLMgrUtilities.IsOurPaneOpen(wrapper))
                {                    
                    wrapper.MenuItemShowDelegate(true, false, true, false);
                    
                    // we don't need to check for changes, because the pane has just been opened and added to the list
                    continueProcessing = false;
                }
                else if (!this.m_PLMgrUtilities.IsOurPaneOnTop(wrapper))
                {
                    wrapper.MenuItemShowDelegate(true, false, false, false);
                    uiComponent = wrapper.IUIUpdateDisplay;
                }
            }
        }

        /// <summary>
        /// Serves panes that show one item at a time. The method editor may first be auto-shown.
        /// The pane is then either reset, when its query returns several items, or given the queued
        /// actions. Finally it is loaded with the single queried item if it still has no data.
        /// </summary>
        private void ProcessSingleItemComponent(bool initiatedHere, IUIWrapper wrapper)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start, wrapper.Id.ToString());

                if (wrapper.ActionItemList().Count == 0)
                {                    
                    return;
                }

                IUIUpdateDisplay uiComponent = wrapper.IUIUpdateDisplay;

                if (wrapper.Id == this.m_methodEditorWrapper.Id)
                {
                    // Auto-showing the method editor needs the AutoShowSettingsEditor setting on
                    // and the Key_DisableShowAllWindows feature not applicable.
                    if (this.m_PLState.AutoShowSettingsEditor && !AppFeatureConfig.Configuration.IsApplicable(QualFeatureConfig.Key_DisableShowAllWindows))
                    {
                        bool isHighlighted = false;

                        foreach (IActionItem actionItem in wrapper.ActionItemList())
                        {
                            IDataActionItem dataAction = actionItem as IDataActionItem;
                            if (dataAction != null)
                            {
                                switch (dataAction.Action)
                                {
                                    // continue inside this switch moves to the next action item,
                                    // so inserts and deletes never cause the editor to show. Only
                                    // other data actions on an item that is both exhibited and
                                    // highlighted do.
                                    case DataAction.Insert:
                                    case DataAction.Delete:
                                        continue;
                                }

                                if (dataAction.DataItem.DisplayPreferences.Exhibit && dataAction.DataItem.DisplayPreferences.Highlighted)
                                {
                                    isHighlighted = true;
                                }
                            }
                        }

                        if (isHighlighted)
                        {
                            // A closed editor is shown. An open one that is not on top is shown
                            // and its display is read again. Here wrapper is the method editor
                            // wrapper, so both checks concern the same pane.
                            if (!this.m_PLMgrUtilities.IsOurPaneOpen(this.m_methodEditorWrapper))
                            {
                                this.AppSettingsEditorMenuItem_Show(true, true, true, false);
                            }
                            else if (!this.m_PLMgrUtilities.IsOurPaneOnTop(wrapper))
                            {
                                this.AppSettingsEditorMenuItem_Show(true, true, false, false);
                                uiComponent = wrapper.IUIUpdateDisplay;                                
                            }
                        }
                    }
                }

                // Null UI Component probably just needed auto show
                if (uiComponent == null)
                {
                    return;
                }

                try
                {
                    // Stop the paint from happening while you are loading.
                    uiComponent.Pause();

                    IDataItem[] queriedItems = null;

                    // The deconvolution mirror pane is compared by reference and never queried, so
                    // queriedItems stays null and it always goes through the action loop.
                    if (wrapper != this.m_deconvolutionMirrorWrapper)
                    {
                        queriedItems = wrapper.DataItemQueryRunDelegate();
                    }

                    // A single-item pane cannot show several items. With two or more query results
                    // it is reset, and the queued actions are not applied.
                    if (queriedItems != null && queriedItems.Length > 1)
                    {
                        uiComponent.Reset();
                    }
                    else
                    {
                        foreach (IActionItem actionItem in wrapper.ActionItemList())
                        {
                            IQualAppActionItem qualaction = actionItem as IQualAppActionItem;
                            IDataActionItem dataAction = actionItem as IDataActionItem;                            
                            try
                            {
                                if (dataAction != null)
                                {
                                    switch (dataAction.Action)
                                    {
                                        case DataAction.Insert:
                                            uiComponent.AddItem(dataAction.DataItem, initiatedHere);
                                            break;
                                        case DataAction.Delete:
                                            uiComponent.DeleteItem(dataAction.DataItem);
                                            break;
                                        default:
                                            uiComponent.UpdateItem(dataAction, initiatedHere);
                                            break;
                                    }
                                }
                                else if (qualaction != null)
                                {
                                    // AdjustDisplayedRanges has no effect on single-item panes,
                                    // while sorts reorder with no item list.
                                    switch (qualaction.Action)
                                    {
                                        case QualAppAction.AdjustDisplayedRanges:
                                            break;
                                        case QualAppAction.Invalidate:
                                            uiComponent.Reset();
                                            break;
                                        case QualAppAction.SortNameAscending:
                                        case QualAppAction.SortFullNameAscending:
                                            uiComponent.Reorder(null);
                                            break;
                                    }
                                }
                            }
                            catch (MSDAApplicationException ae)
                            {                                
                                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ae.Message);
                                DisplayUserMessage.Show(ae);
                            }
                        }
                    }

                    uiComponent.Resume();

                    // UI Component still does not have data.
                    if (wrapper.ActionItemList().Count == 1 && queriedItems != null && queriedItems.Length == 1 && !uiComponent.HasData())
                    {
                        IDataActionItem dataAction = new QualPlotDataActionItem(queriedItems[0], DataAction.Update);

                        uiComponent.Pause();
                        uiComponent.UpdateItem(dataAction, initiatedHere);
                        uiComponent.Resume();
                    }

                    // Update the title bar for the form
                    m_PLMgrUtilities.SetTitleOnWindowPane(wrapper);
                }
                catch (Exception e)
                {                    
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);

                    uiComponent.Resume();
                }
            }
            catch (Exception e)
            {                
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Feeds a pane (W1) and an optional sibling (W2, which may be null) the same changes. W1's
        /// query decides what is loaded. A loader chosen by W1's display kind places the results,
        /// and the action loop then applies deletes, other updates and invalidates to both panes.
        /// </summary>
        private void ProcessSiblingComponents(bool initiatedHereW1, bool initiatedHereW2, IUIWrapper wrapperW1, IUIWrapper wrapperW2)
        {
            try
            {                
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start, wrapperW1.Id.ToString());               

                IUIUpdateDisplay uiComponentW1 = wrapperW1.IUIUpdateDisplay;

                IUIUpdateDisplay uiComponentW2 = null;
                if (wrapperW2 != null)
                {
                    uiComponentW2 = wrapperW2.IUIUpdateDisplay;
                }

                try
                {
                    if (wrapperW1.AutoShowSupported && wrapperW1.AutoShowDetected)
                    {
                        // The sequence viewer is shown through its own menu handler. Other panes
                        // go through AutoShowWrapper, whose stop flag is not read here, so a newly
                        // opened pane is still loaded below.
                        if (wrapperW1.Id == this.m_sequenceViewerWrapper.Id)
                        {
                            if (!this.m_PLMgrUtilities.IsOurPaneOpen(wrapperW1))
                            {                                
                                this.SequenceViewerMenuItem_Show(true, false, true, false);
                            }
                            else if (!this.m_PLMgrUtilities.IsOurPaneOnTop(this.m_sequenceViewerWrapper))
                            {
                                this.SequenceViewerMenuItem_Show(true, false, false, false);
                                uiComponentW1 = wrapperW1.IUIUpdateDisplay;
                            }
                        }
                        else
                        {
                            bool continueProcessing = true;
                            AutoShowWrapper(wrapperW1, ref continueProcessing, ref uiComponentW1);
                        }
                    }

                    // Without a display for W1 nothing is loaded, and W2 is skipped as well.
                    if (uiComponentW1 == null)
                    {
                        return;
                    }
                }
                catch (Exception)
                {                    
                    throw;
                }

                try
                {
                    // The query runs before painting is paused, and only W1's query is used. W2
                    // receives whatever W1's loader and actions give it.
                    IDataItem[] queriedItems = wrapperW1.DataItemQueryRunDelegate();
                    bool presented = false;

                    // A deferred LINQ query that selects the data actions whose action equals
                    // QualAppAction.DisplayWizard cast to DataAction. It is only enumerated by
                    // Any() below.
                    var displayNeedsDataFromCompound = from action in wrapperW1.ActionItemList()
                                                       let dataAction = action as IDataActionItem
                                                       where dataAction != null && dataAction.Action == (DataAction)QualAppAction.DisplayWizard
                                                       select action;

                    // Stop the paint from happening while you are loading.
                    uiComponentW1.Pause();
                    if (uiComponentW2 != null)
                    {
                        uiComponentW2.Pause();
                    }

                    bool skipUnsupportedRefreshes = false;

                    // The first matching display kind wins, in this order: sequence, table,
                    // structure, plot, then any update display. Only the table, structure and plot
                    // loaders report whether the refreshes below should be skipped. After the
                    // sequence and window loaders the flag stays false.
                    if (wrapperW1.IUISequenceDisplay != null)
                    {
                        PLMgrUtilities.LoadFirstIntoSequence(queriedItems, initiatedHereW1, uiComponentW1);
                    }
                    else if (wrapperW1.IUITableDisplay != null)
                    {
                        if (wrapperW1 is UIWrapperCompoundIdTable)
                        {
                            // For the compound identification table, a queued DisplayWizard action
                            // makes the action loop run even when the loader asks to skip it.
                            // Difference results do the same below.
                            presented = displayNeedsDataFromCompound.Any();
                        }

                        // current singleton should not replicate data to its siblings
                        skipUnsupportedRefreshes = PLMgrUtilities.LoadFirstIntoTable(queriedItems, initiatedHereW1, initiatedHereW2, uiComponentW1, uiComponentW2);
                    }
                    else if (wrapperW1.IUIStructureDisplay != null)
                    {
                        skipUnsupportedRefreshes = PLMgrUtilities.LoadFirstIntoStructure(queriedItems, initiatedHereW1, uiComponentW1);
                    }
                    else if (wrapperW1.IQualPlotControl != null)
                    {
                        if (wrapperW1 is UIWrapperDifferenceResults)
                        {
                            presented = displayNeedsDataFromCompound.Any();
                        }

                        // Plot panes get the first two query results through this loader, while
                        // the other display kinds get the first one.
                        skipUnsupportedRefreshes = PLMgrUtilities.LoadFirstTwoIntoQualPlot(queriedItems, initiatedHereW1, uiComponentW1);
                    }
                    else if (wrapperW1.IUIUpdateDisplay != null)
                    {
                        PLMgrUtilities.LoadFirstIntoWindow(queriedItems, initiatedHereW1, uiComponentW1); // ref: WindowUIAdapter
                    }

                    // Skipped when the loader reports that it handled the refresh, unless a
                    // DisplayWizard action was queued for the compound table or difference
                    // results.
                    if (!skipUnsupportedRefreshes || presented)
                    {
                        foreach (IActionItem actionItem in wrapperW1.ActionItemList())
                        {
                            var qualaction = actionItem as IQualAppActionItem;
                            var dataAction = actionItem as IDataActionItem;                            

                            try
                            {
                                if (dataAction != null)
                                {
                                    switch (dataAction.Action)
                                    {
                                        // Inserts and updates are left to the load above. Deletes
                                        // and other data actions go to both panes.
                                        case DataAction.Insert:
                                            break;
                                        case DataAction.Update:
                                            break;
                                        case DataAction.Delete:
                                            uiComponentW1.DeleteItem(dataAction.DataItem);
                                            if (uiComponentW2 != null)
                                            {
                                                uiComponentW2.DeleteItem(dataAction.DataItem);
                                            }

                                            break;
                                        default:
                                            uiComponentW1.UpdateItem(dataAction, initiatedHereW1);
                                            if (uiComponentW2 != null)
                                            {
                                                // The sibling receives W1's initiatedHere flag, not
                                                // initiatedHereW2, which is used only by the table
                                                // loader.
                                                uiComponentW2.UpdateItem(dataAction, initiatedHereW1);
                                            }
                                            break;
                                    }
                                }
                                else if (qualaction != null)
                                {
                                    switch (qualaction.Action)
                                    {
                                        // Invalidate resets both panes. Sort and range actions are
                                        // ignored for sibling panes.
                                        case QualAppAction.Invalidate:
                                            uiComponentW1.Reset();
                                            if (uiComponentW2 != null)
                                            {
                                                uiComponentW2.Reset();
                                            }

                                            break;
                                        case QualAppAction.SortNameAscending:
                                        case QualAppAction.SortFullNameAscending:
                                        case QualAppAction.AdjustDisplayedRanges:
                                        default:
                                            break;
                                    }
                                }
                            }
                            catch (MSDAApplicationException ae)
                            {                            
                                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ae.Message);
                                DisplayUserMessage.Show(ae);
                            }
                        }
                    }

                    uiComponentW1.Resume();

                    if (uiComponentW2 != null)
                    {
                        uiComponentW2.Resume();
                    }

                    // Update the title(s) for the form(s)
                    m_PLMgrUtilities.SetTitleOnWindowPane(wrapperW1);
                    // Both titles are refreshed, but W2's only when a sibling was given.
                    if (wrapperW2 != null)
                    {
                        m_PLMgrUtilities.SetTitleOnWindowPane(wrapperW2);
                    }
                }
                catch (Exception e)
                {                    
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);

                    uiComponentW1.Resume();
                    if (uiComponentW2 != null)
                    {
                        uiComponentW2.Resume();
                    }
                }
            }
            catch (Exception e)
            {                
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Only acts when the spectrum identification table pane exists, and then passes the data
        /// item bound to that table.
        /// </summary>
        private void ChangeCurrentFormulaIsotopePattern(bool addOverride)
        {
            if (m_spectrumIdTableWrapper.Exists)
            {
                ChangeCurrentFormulaIsotopePattern(addOverride, m_spectrumIdTableWrapper.IUIBoundTableDisplay.DataItem);
            }
        }        

        private void ChangeCurrentFormulaIsotopePattern(bool addOverride, IDataItem dataItem)
        {
        }

        #endregion Private Methods
    }   
}
