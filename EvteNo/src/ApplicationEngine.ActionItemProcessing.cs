/*
 * Takes action item collections sent by the application manager and applies them to the docked UI
 * components; it also handles toolbar menu dropdowns, Edit-menu copying and showing the compound
 * table. OnAppMgrEventHandler first moves itself onto the main window's thread. It then clears
 * every wrapper's action item list, hands the collection to each wrapper, and loads any new
 * parameter sets. Next it updates each wrapper's display through ProcessMultiItemComponent or
 * ProcessSiblingComponents, using the collection's Tag to tell which component started the change.
 * Every display update is wrapped in Pause and Resume on the display. Afterwards it refreshes
 * toolbar state and shows collected user messages in a single dialog.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;

    using Agilent.MassSpectrometry.DataAnalysis;
    using Agilent.MassSpectrometry.DataAnalysis.Graphics;
    using Agilent.MassSpectrometry.DataAnalysis.Plotting;
    using Agilent.MassSpectrometry.DataAnalysis.UI;

    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinToolbars;

    internal partial class ApplicationEngine
    {
        #region ToolbarsManager event handlers

        /// <summary>
        /// Runs before a toolbar dropdown opens. Every child tool of a popup gets an IUIMenuTag in
        /// SharedProps.Tag, so code that later casts a menu's Tag to IUIMenuTag (as
        /// CopyToClipboardMenuItem_Click does with OwningMenu) finds one. The Edit menu is then
        /// prepared for display.
        /// </summary>
        internal void UltraToolbarsManager1_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            try
            {
                // For tools that are not popups, popupTool stays null and no tagging is done; that
                // null is what EditMenuItem_Popup receives if such a tool has the "Edit" key.
                PopupMenuTool popupTool = e.Tool as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
                if (popupTool != null)
                {
                    foreach (Infragistics.Win.UltraWinToolbars.ToolBase tool in popupTool.Tools)
                    {
                        IUIMenuTag ownerTag = tool.SharedProps.Tag as IUIMenuTag;
                        // An existing tag is kept, so opening the same menu again does not replace
                        // tags that other code may have set; only missing tags are created from
                        // the tool key.
                        if (ownerTag == null)
                        {
                            ownerTag = new UIMenuTag(tool.Key);
                            tool.SharedProps.Tag = ownerTag;
                        }
                    }
                }

                // Only the "Edit" key gets extra preparation; every other dropdown only gets the
                // tagging above.
                switch (e.Tool.Key)
                {
                    case "Edit":
                        this.EditMenuItem_Popup(popupTool);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are shown to the user rather than thrown back into the toolbar
                // manager's event dispatch.
                DisplayUserMessage.Show(ex);
            }
        }

        #endregion ToolbarsManager event handlers

        #region App Manager event handlers
        /// <summary>
        /// Entry point for action item collections raised by the application manager. Every
        /// wrapper's action list is rebuilt from the collection, and then each display is updated.
        /// A failure while updating one wrapper is shown to the user and does not stop the
        /// remaining wrappers.
        /// </summary>
        internal void OnAppMgrEventHandler(object sender, ActionItemCollEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

                // When raised off the UI thread, the handler reposts itself to the main window
                // with the same sender and arguments and returns at once. The reposted call finds
                // InvokeRequired false and does the actual processing. BeginInvoke is
                // asynchronous, so the caller does not wait for the displays to update.
                if (this.m_mainWindow.InvokeRequired)
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, "InvokeRequired = true", "AppMgrEventHandler");

                    UpdatedDataItemsEventHandler handler = new UpdatedDataItemsEventHandler(this.OnAppMgrEventHandler);
                    try
                    {
                        this.m_mainWindow.BeginInvoke(handler, new object[] { sender, e });
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);

                        // A failure to post to the UI thread is traced to the application log and
                        // shown, and the event is not processed.
                        this.m_appLogic.TraceApplicationLog();
                        DisplayUserMessage.Show(ex);
                    }

                    return;
                }

                Trace.WriteLineIf(traceSwitch.TraceInfo, "InvokeRequired = false", "AppMgrEventHandler");

                // The tree view organization filter is set on the collection before any wrapper
                // reads from it.
                e.ActionsCollection.SetDataViewFilter(this.m_PLState.TreeviewOrganization);

                #region get target component if exists

                // The collection's Tag may name the component that started the change. If the Tag
                // is not a QualAppUIComponents, the cast throws and the value stays _NOT_SET, so
                // no wrapper is treated as the initiator.
                QualAppUIComponents targetUIComponent = QualAppUIComponents._NOT_SET;
                if (e.ActionsCollection.Tag != null)
                {
                    try
                    {
                        targetUIComponent = (QualAppUIComponents)e.ActionsCollection.Tag;
                    }
                    catch (Exception)
                    {
                        targetUIComponent = QualAppUIComponents._NOT_SET;
                    }
                }

                #endregion get target component if exists

                // An empty collection returns before the clearing step, so every wrapper keeps the
                // action list it had from the previous event.
                if (e.ActionsCollection.Count <= 0)
                    return;

                #region reset each component's action item collection

                // All lists are cleared in one pass before any are filled. Every wrapper then
                // receives the whole collection in the next pass, so no wrapper keeps items from
                // an earlier event.
                foreach (IUIWrapper item in this.m_PLMgrUtilities.IUIWrappers.Values)
                {
                    item.ClearActionItemList();
                }

                #endregion reset each component's action item collection

                #region add action items to their respective components

                foreach (IUIWrapper item in this.m_PLMgrUtilities.IUIWrappers.Values)
                {
                    item.AddActionItems(e.ActionsCollection);
                }

                #endregion add action items to their respective components

                // Runs after distribution and before any display is touched, so parameter sets
                // carried by the collection are loaded before the displays render the new items.
                this.ProcessPresentationSpecificItems(e.ActionsCollection);

                #region process each ui wrapper

                foreach (IUIWrapper iuiWrapper in this.m_PLMgrUtilities.IUIWrappers.Values)
                {
                    try
                    {
                        // Wrappers whose DisplayCategory is neither MultiItemComponent nor
                        // SiblingComponent are not updated by this handler.
                        switch (iuiWrapper.DisplayCategory)
                        {
                            case DisplayCategory.MultiItemComponent:

                                // initiatedHere is true only for the wrapper whose Id matches the
                                // Tag taken from the collection.
                                this.ProcessMultiItemComponent(iuiWrapper, (iuiWrapper.Id == targetUIComponent));
                                break;

                            case DisplayCategory.SiblingComponent:

                                // when sibling components need display (e.g., Spectrum and ColorPlot
                                // they keep their action item list empty and let one of them drive
                                // the other

                                if ((iuiWrapper.SiblingToDisplayFirstDataItem == null))
                                {
                                    // Only a sibling with no SiblingToDisplayFirstDataItem is
                                    // processed. It drives the pair, passing its second sibling
                                    // (if any) as the other display. A wrapper that has a first
                                    // sibling set is skipped, so each pair is handled once,
                                    // through its driver.
                                    if ((iuiWrapper.SiblingToDisplaySecondDataItem != null))
                                    {
                                        // Each display gets its own initiator flag: the first from
                                        // the driver's Id and the second from the partner's Id.
                                        this.ProcessSiblingComponents((iuiWrapper.Id == targetUIComponent), (iuiWrapper.SiblingToDisplaySecondDataItem.Id == targetUIComponent), iuiWrapper, iuiWrapper.SiblingToDisplaySecondDataItem);
                                    }
                                    else
                                    {
                                        this.ProcessSiblingComponents((iuiWrapper.Id == targetUIComponent), false, iuiWrapper, null);
                                    }
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catching per wrapper lets the remaining wrappers still update after one
                        // fails.
                        DisplayUserMessage.Show(ex);
                    }
                }

                #endregion process each ui wrapper

                // Toolbar button state is refreshed once, after every wrapper has been processed.
                this.ToolbarStateUpdate_AfterActionItemProcessing(this.m_mainWindow, null);

                // show any messages encountered during processing

                if ((e.ActionsCollection.UserMessages != null) && (e.ActionsCollection.UserMessages.Count > 0))
                {
                    // One flag per collected message; all start set, meaning the message will be
                    // shown.
                    BitArray messageToDisplay = new BitArray(e.ActionsCollection.UserMessages.Count);
                    messageToDisplay.SetAll(true);

                    List<IUserMessage> processedMessages = new List<IUserMessage>();

                    List<IUserMessage> collectedMessages = e.ActionsCollection.UserMessages;

                    // Starting at index 1, each message is compared with the first one only, by
                    // MessageId text. A match clears its flag. For example, ids A,B,A,B give flags
                    // T,T,F,T, so A,B,B are shown.
                    for (int mIndex = 1; mIndex < collectedMessages.Count; mIndex++)
                    {
                        if (collectedMessages[0].MessageId.ToString() == collectedMessages[mIndex].MessageId.ToString())
                        {
                            messageToDisplay[mIndex] = false;
                        }
                    }

                    for (int mIndex = 0; mIndex < messageToDisplay.Count; mIndex++)
                    {
                        if (messageToDisplay[mIndex])
                        {
                            processedMessages.Add(collectedMessages[mIndex]);
                        }
                    }

                    // The kept messages are wrapped in one exception so the user sees a single
                    // dialog for the whole event.
                    MSDAApplicationException msg = new MSDAApplicationException(processedMessages.ToArray());

                    // The application log is traced before the dialog is shown.
                    this.m_appLogic.TraceApplicationLog();
                    DisplayUserMessage.Show(msg);
                }
            }
            catch (Exception ex)
            {
                // Anything not caught per wrapper, such as the repost or filter steps, is traced
                // and shown here instead of propagating to the event source.
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);

                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish, "AppMgrEventHandler");
            }
        }

        /// <summary>
        /// Applies a multi-item wrapper's action list to its display. If the wrapper supports
        /// auto-show, it may first open its pane or bring it to the front. Items are processed in
        /// list order between Pause and Resume. initiatedHere is passed through to AddItem and
        /// UpdateItem so the display can tell whether the change came from itself.
        /// </summary>
        private void ProcessMultiItemComponent(IUIWrapper wrapper, bool initiatedHere)
        {
            const bool forceDisplayUpdate = false;
            bool doDisplayUpdate = true;

            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start, wrapper.Id.ToString());

                // could be no action items if an item is added at the end when another comp is presented
                int updateItemCount = wrapper.ActionItemList().Count;
                // Returns before touching the pane or display, so an empty list never opens or
                // brings a pane forward.
                if (updateItemCount == 0)
                {
                    return;
                }

                #region display the pane and if not floating activate it

                IUIUpdateDisplay updateDisplay = wrapper.IUIUpdateDisplay;

                try
                {
                    // Auto-show runs only when the wrapper both supports it and has detected the
                    // need for it.
                    if (wrapper.AutoShowSupported)
                    {
                        if (wrapper.AutoShowDetected)
                        {
                            #region auto show columns for compounds

                            // The pane is closed, so it is opened through the show delegate with
                            // the third argument set to true. doDisplayUpdate becomes false, so
                            // the return below skips this wrapper's action items.
                            if (!this.m_PLMgrUtilities.IsOurPaneOpen(wrapper))
                            {
                                wrapper.MenuItemShowDelegate(true, false, true, false);
                                doDisplayUpdate = false;
                            }
                            else
                            {
                                // The pane is open but covered, so it is brought forward without
                                // loading data. The display reference is read again after showing,
                                // and the action items are then applied to it.
                                if (!this.m_PLMgrUtilities.IsOurPaneOnTop(wrapper))
                                {
                                    wrapper.MenuItemShowDelegate(true, false, false, false);
                                    updateDisplay = wrapper.IUIUpdateDisplay;
                                }
                            }
    
                            #endregion auto show columns for compounds
                        }
                    }

                    // Also returns when the wrapper has no display. Both returns happen before
                    // Pause, so nothing needs resuming.
                    if (updateDisplay == null || !doDisplayUpdate)
                        return;
                }
                catch (Exception)
                {
                    throw;
                }

                #endregion display the pane and if not floating activate it

                try
                {
                    // Pause batches the updates below. The finally block resumes the display even
                    // when an item throws.
                    updateDisplay.Pause();

                    #region act on each action item

                    foreach (IActionItem actionItem in wrapper.ActionItemList())
                    {
                        IQualAppActionItem qualActionItem = actionItem as IQualAppActionItem;
                        IDataActionItem dataActionItem = actionItem as IDataActionItem;

                        try
                        {
                            if (dataActionItem != null)
                            {
                                switch (dataActionItem.Action)
                                {
                                    // AddItem adds the data item and DeleteItem is ignored by
                                    // multi-item displays. Every other data action goes to
                                    // UpdateItem together with the action item itself.
                                    case DataAction.AddItem:
                                        updateDisplay.AddItem(dataActionItem.DataItem, initiatedHere);
                                        break;
                                    case DataAction.DeleteItem:
                                        break;
                                    default:
                                        updateDisplay.UpdateItem(dataActionItem, initiatedHere);
                                        break;
                                }
                            }
                            else if (qualActionItem != null)
                            {
                                // Clear resets the whole display, and both reorder actions reorder
                                // with a null argument. Other application actions are ignored.
                                switch (qualActionItem.Action)
                                {
                                    case QualAppAction.Clear:
                                        updateDisplay.Reset();
                                        break;

                                    case QualAppAction.Reorder:
                                    case QualAppAction.Reorder_CurrentSelection:
                                        updateDisplay.Reorder(null);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        catch (MSDAApplicationException ex)
                        {
                            // An MSDAApplicationException from one item is shown and the loop
                            // moves on to the next item. Other exceptions leave the loop and are
                            // rethrown up to the per-wrapper catch in OnAppMgrEventHandler.
                            Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);

                            DisplayUserMessage.Show(ex);
                        }
                    }

                    #endregion act on each action item

                    #region set pane title in window

                    // The pane title is set after the items are applied so it reflects the
                    // display's new content.
                    this.m_PLMgrUtilities.SetTitleOnWindowPane(wrapper);

                    #endregion set pane title in window
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);

                    updateDisplay.Resume();

                    if (forceDisplayUpdate)
                    {
                        ((Control)updateDisplay).Update();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced and rethrown; OnAppMgrEventHandler shows them to the user.
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Updates a pair of sibling displays that W1 drives. New data items are queried once
        /// through W1 and loaded by one of several loaders, chosen by which display interface W1
        /// exposes. Unless the loader reports the work as handled, W1's action items are then
        /// applied to display1 and mirrored to display2. wrapperW2 may be null, in which case only
        /// W1 is updated.
        /// </summary>
        private void ProcessSiblingComponents(bool initiatedHereW1, bool initiatedHereW2, IUIWrapper wrapperW1, IUIWrapper wrapperW2)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start, wrapperW1.Id.ToString());

                IUIUpdateDisplay display1 = wrapperW1.IUIUpdateDisplay;
                IUIUpdateDisplay display2 = null;

                if (wrapperW2 != null)
                {
                    display2 = wrapperW2.IUIUpdateDisplay;
                }

                #region display the pane and if not floating activate it
                try
                {
                    if (wrapperW1.AutoShowSupported)
                    {
                        if (wrapperW1.AutoShowDetected)
                        {
                        }
                    }

                    // Without a display for W1 there is nothing to update. This return happens
                    // before any Pause.
                    if (display1 == null)
                        return;
                }
                catch (Exception)
                {
                    throw;
                }
                #endregion display the pane and if not floating activate it

                try
                {
                    #region get the new data items the call

                    // The query runs before either display is paused. Its result feeds exactly one
                    // of the loaders below.
                    IDataItem[] newItems = wrapperW1.DataItemQueryRunDelegate();

                    #endregion get the new data items the call

                    display1.Pause();
                    if (display2 != null)
                    {
                        display2.Pause();
                    }

                    #region act on each wrapper 1 action item

                    // componenet windows that query for individual items may have new items attached to find
                    // prior to this the items must be configured and this call may attach other or new items

                    // this is special case where one result is used to update multiple

                    #region from wrapper to wrapper action (compare sequence)

                    bool wrapperToWrapperHandled = false;

                    // The loaders are checked in a fixed order: compare sequence, table, compare
                    // plot, then the generic display. Only the first three can set
                    // wrapperToWrapperHandled. The generic path leaves it false, so action items
                    // are still applied after it.
                    if (wrapperW1.IUICompareSequenceDisplay != null)
                    {
                        wrapperToWrapperHandled = PLMgrUtilities.LoadAllIntoCompareSequence(newItems, initiatedHereW1, display1);
                    }

                    #endregion from wrapper to wrapper action (compare sequence)

                    #region from wrapper to wrapper action (table display)

                    else if (wrapperW1.IUITableDisplay != null)
                    {
                        // the "initiatedHere" is tested for based on component (will initiate here test is based on table and "I can see it")
                        wrapperToWrapperHandled = PLMgrUtilities.LoadFirstIntoTable(newItems, initiatedHereW1, initiatedHereW2, display1, display2);
                    }

                    #endregion from wrapper to wrapper action (table display)

                    #region from wrapper to wrapper action (compare plot)

                    else if (wrapperW1.IQualComparePlotControl != null)
                    {
                        wrapperToWrapperHandled = PLMgrUtilities.LoadAllIntoComparePlot(newItems, initiatedHereW1, display1);
                    }

                    #endregion from wrapper to controls

                    #region from wrapper to control action (default)

                    else if (wrapperW1.IUIUpdateDisplay != null)
                    {
                        // special case where one result updates multiple
                        PLMgrUtilities.LoadFirstIntoWindow(newItems, initiatedHereW1, display1);
                    }

                    #endregion from wrapper to control action (default)

                    // When a loader reports handled, W1's action items are skipped entirely,
                    // including Clear, delete and update actions.
                    if (!wrapperToWrapperHandled) // allows components to override allowing the action items to be called
                    {
                        foreach (IActionItem actionItem in wrapperW1.ActionItemList())
                        {
                            IQualAppActionItem qualActionItem = actionItem as IQualAppActionItem;
                            IDataActionItem dataActionItem = actionItem as IDataActionItem;

                            try
                            {
                                if (dataActionItem != null)
                                {
                                    switch (dataActionItem.Action)
                                    {
                                        case DataAction.AddItem:
                                            // Additions already reached the displays through the
                                            // loader above.
                                            break; // handled above
                                        case DataAction.DeleteItem:
                                            // Deletes and updates are mirrored to display2 when
                                            // there is one, so both siblings stay consistent.
                                            display1.DeleteItem(dataActionItem.DataItem);
                                            if (display2 != null)
                                            {
                                                display2.DeleteItem(dataActionItem.DataItem);
                                            }
                                            break;
                                        // Changes to chromatogram objects are ignored in this
                                        // path.
                                        case DataAction.ChangeChromObjects:
                                            break;
                                        default:
                                            // display2 also receives W1's initiator flag here, not
                                            // initiatedHereW2.
                                            display1.UpdateItem(dataActionItem, initiatedHereW1);
                                            if (display2 != null)
                                            {
                                                display2.UpdateItem(dataActionItem, initiatedHereW1);
                                            }
                                            break;
                                    }
                                }
                                else if (qualActionItem != null)
                                {
                                    switch (qualActionItem.Action)
                                    {
                                        case QualAppAction.Clear:
                                            display1.Reset();
                                            if (display2 != null)
                                            {
                                                display2.Reset();
                                            }
                                            break;

                                        // Range changes are applied only when W1 is the
                                        // chromatogram plot container. AdditionalInformation is
                                        // cast with as, so anything other than
                                        // IAdjustedExctrationRanges arrives as null.
                                        case QualAppAction.ExtractionRangesChanged:
                                            // sending the wrapperW1 ids is ok - this calls this on the main plot or the base class version for
                                            // chromotogram - needs to know if the action came from the same type of component
                                            if (wrapperW1.Id == QualAppUIComponents.ChromatogramPlotContainer)
                                            {
                                                wrapperW1.IUIGraphicsDisplay.AdjustDisplayedRanges(qualActionItem.AdditionalInformation as IAdjustedExctrationRanges);
                                            }
                                            break;

                                        default:
                                            break;
                                    }
                                }
                            }
                            catch (MSDAApplicationException ex)
                            {
                                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);

                                DisplayUserMessage.Show(ex);
                            }
                        }
                    }

                    #endregion act on each wrapper 1 action item

                    // The displays are resumed before the titles are set. The finally block also
                    // calls Resume on both displays, which covers the exception path.
                    display1.Resume();
                    if (display2 != null)
                    {
                        display2.Resume();
                    }

                    #region set pane title in window

                    // Both pane titles are refreshed, since the loaders and mirrored actions may
                    // have changed either display.
                    this.m_PLMgrUtilities.SetTitleOnWindowPane(wrapperW1);
                    if (wrapperW2 != null)
                    {
                        this.m_PLMgrUtilities.SetTitleOnWindowPane(wrapperW2);
                    }

                    #endregion set pane title in window
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);

                    display1.Resume();
                    if (display2 != null)
                    {
                        display2.Resume();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Updates a component that shows one item at a time. reset clears the display first, and
        /// addAll decides whether every queried item is added or only the first. The compare
        /// sequence container is handled separately: it applies its data action items directly.
        /// Every other component queries its new items and adds them itself.
        /// </summary>
        private void ProcessSingleItemComponent(IUIWrapper wrapper, bool addAll, bool reset)
        {
            IUIUpdateDisplay updateDisplay = wrapper.IUIUpdateDisplay;
            // The display is paused before the optional reset and every addition, and resumed once
            // at the end.
            wrapper.IUIUpdateDisplay.Pause();

            if (reset == true)
            {
                wrapper.IUIUpdateDisplay.Reset();
            }

            // The sequence container applies only data action items, each with initiatedHere
            // false; other action items in its list are ignored.
            if (wrapper.Id == QualAppUIComponents.CompareSequenceContainer)
            {
                #region as the sequence window is active and will always have a group/result selected, act on the passed item

                foreach (IActionItem actionItem in wrapper.ActionItemList())
                {
                    IDataActionItem dataActionItem = actionItem as IDataActionItem;
                    if (dataActionItem != null)
                    {
                        switch (dataActionItem.Action)
                        {
                            case DataAction.AddItem:
                                updateDisplay.AddItem(dataActionItem.DataItem, false);
                                break;

                            case DataAction.DeleteItem:
                                updateDisplay.DeleteItem(dataActionItem.DataItem);
                                break;

                            default:
                                updateDisplay.UpdateItem(dataActionItem, false);
                                break;
                        }
                    }
                }

                #endregion as the sequence window is active and will always have a group/result selected, act on the passed item
            }
            else
            {
                // Other components query their own new items. An empty result resets the display,
                // so stale content is not left showing.
                IDataItem[] newItems = wrapper.DataItemQueryRunDelegate();

                if (newItems.Length == 0)
                {
                    wrapper.IUIUpdateDisplay.Reset();
                }

                // for single item (only one add) or add all operations - only one picks up the result but all update their state
                foreach (IDataItem item in newItems)
                {
                    // extraction ranges are provided by an AddItem action item
                    if (wrapper.Id == QualAppUIComponents.EicPlotContainer)
                    {
                        // retrieve additional ranges from main
                        int[] itemIds = wrapper.IUIGraphicsDisplay.VisiblePlots;
                        // For the EIC container, the first visible plot id is compared with the
                        // item being added. With no visible plots, the item is simply added.
                        if (itemIds != null && itemIds.Length > 0)
                        {
                            // Visible plots [7] and a new item 9: item 7 is queried and deleted
                            // from the display, then 9 is added. Visible plots [9] and item 9 with
                            // addAll false: the loop stops without adding, because 9 is already
                            // shown.
                            if (itemIds[0] != item.ItemID)
                            {
                                #region remove eics drawn to main when no longer visible

                                DataItemQueryBuilder builder = new DataItemQueryBuilder();
                                builder.ClearConditions(); // this ensures that all the items are returned
                                // EICs are Result Children
                                builder.AddCondition(DataItemXMLAttrs.Id, CompareOptions.Equal, itemIds[0]);

                                // The delete happens only when the id query returns exactly one
                                // item.
                                IDataItem[] testItem = this.m_appLogic.QueryForDataItems(builder);

                                if (testItem != null && testItem.Length == 1)
                                {
                                    // remove the eics drawn to the main plot when the main plot changes to another result
                                    wrapper.IUIUpdateDisplay.DeleteItem(testItem[0]);
                                }

                                #endregion remove eics drawn to main when no longer visible
                            }
                            else
                            {
                                // The item is already the visible one, so for a single-item update
                                // nothing more is done. With addAll it is added again below.
                                if (!addAll)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    wrapper.IUIUpdateDisplay.AddItem(item, false);

                    // Without addAll only the first queried item is added.
                    if (!addAll)
                    {
                        break;
                    }
                }
            }
            wrapper.IUIUpdateDisplay.Resume();

            this.m_PLMgrUtilities.SetTitleOnWindowPane(wrapper);
        }

        /// <summary>
        /// Scans the whole collection by index for LoadNewParameterSets items. The count is read
        /// once before the loop. Each parameter set found is passed on its own, as a one-element
        /// array, to the MS/MS spectra settings loader. All other items are left for the wrappers.
        /// </summary>
        private void ProcessPresentationSpecificItems(ActionItemCollection actionItems)
        {
            int cnt = actionItems.Count;

            int index = 0;
            while (index < cnt)
            {
                IActionItem actionItem = actionItems.ActionItem(index);
                IQualAppActionItem qualActionItem = actionItem as IQualAppActionItem;
                if (qualActionItem != null)
                {
                    switch (qualActionItem.Action)
                    {
                        case QualAppAction.LoadNewParameterSets:
                            {
                                // the engine action item's additional info contains which PS types where present
                                IParameterSet pset = qualActionItem.AdditionalInformation as IParameterSet;
                                if (pset != null)
                                {
                                    IParameterSet[] psets = new IParameterSet[] { pset };

                                    this.LoadOtherSettings_MsMsSpectra(psets);
                                }
                            }
                            break;
                    }
                }

                index++;
            }
        }

        #endregion App Manager event handlers

        #region Edit Menu operations

        /// <summary>
        /// Copies the selection or page of a UI component to the clipboard. The source wrapper
        /// comes from the active dock pane when the tool has no owning menu or belongs to the
        /// "Edit" menu. Otherwise it comes from the component id in the owning menu's IUIMenuTag,
        /// which BeforeToolDropdown makes sure exists.
        /// </summary>
        private void CopyToClipboardMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

                #region get the ui component id
                QualAppUIComponents id = QualAppUIComponents._NOT_SET;
                IUIWrapper sourceWrapper = null;

                // child pane unique id -- we search for the active UI component pane, from our dock manager
                if (e.Tool.OwningMenu == null || (e.Tool.OwningMenu != null && e.Tool.OwningMenu.Key == "Edit"))
                {
                    DockableControlPane pane = this.m_mainWindow.UltraDockManager.ActivePane;
                    // ActivePane can be null, in which case nothing is copied. Its Tag is expected
                    // to hold a component id; otherwise the cast throws and is rethrown below.
                    if (pane == null)
                        return;
                    id = (QualAppUIComponents)pane.Tag;
                    sourceWrapper = this.m_PLMgrUtilities.FindWrapperFrom_UIComponentId(id);
                }
                else if (e.Tool.OwningMenu.SharedProps.Tag != null)
                {
                    // window unique control id
                    id = ((IUIMenuTag)(e.Tool.OwningMenu.SharedProps.Tag)).QualAppUIComponents;

                    // Component ids not listed here leave sourceWrapper null, so nothing is
                    // copied.
                    switch (id)
                    {
                        case QualAppUIComponents.OneTableContainer_PL:
                            sourceWrapper = this.m_mainWindow.PeakListOneTableWrapper;
                            break;
                        case QualAppUIComponents.OneTableContainer_PL_2:
                            sourceWrapper = this.m_mainWindow.PeakListTwoTableWrapper;
                            break;
                        case QualAppUIComponents.CompoundTableContainer:
                            sourceWrapper = this.m_mainWindow.CompoundTableWrapper;
                            break;
                        case QualAppUIComponents.MsMsSpectrumContainer:
                            sourceWrapper = this.m_mainWindow.MSMSSpectrumWrapper;
                            break;
                        case QualAppUIComponents.SpectrumContainer:
                            sourceWrapper = this.m_mainWindow.SpectrumWrapper;
                            break;
                        case QualAppUIComponents.ChromatogramPlotContainer:
                            sourceWrapper = this.m_mainWindow.ChromatogramWrapper;
                            break;
                        case QualAppUIComponents.SequenceViewerContainer:
                            sourceWrapper = this.m_mainWindow.SequenceViewerWrapper;
                            break;
                        default:
                            break;
                    }
                }

                #endregion get the ui component id

                // The wrapper must exist. A table display takes precedence and copies its selected
                // rows; otherwise a plot copies its whole page. A wrapper with neither copies
                // nothing.
                if (sourceWrapper != null && sourceWrapper.Exists)
                {
                    if (sourceWrapper.IUITableDisplay != null)
                    {
                        sourceWrapper.IUITableDisplay.CopySelectedToClipboard();
                    }
                    else if (sourceWrapper.IQualPlotControlBase != null)
                    {
                        sourceWrapper.IQualPlotControlBase.CopyPageToClipboard();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                // Unlike the other handlers in this region, errors are traced and rethrown to the
                // caller rather than shown here.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }



        #endregion Edit Menu operations

        #region View Menu setup operations

        /// <summary>
        /// Shows the compound table and prepares it. When show is true the pane is adjusted, and if
        /// Create returns true the display events are hooked up and properties and data are loaded
        /// regardless of the arguments. When the table exists, properties load only if
        /// setProperties is true, and data only if loadData is true or the control was just
        /// created.
        /// </summary>
        internal void CompoundListMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

                bool loadCompoundTable = loadData;

                #region display the pane and if not floating activate it

                if (show)
                {
                    // The pane is shown and activated before Create, so the control is created
                    // inside a visible pane.
                    this.m_PLMgrUtilities.AdjustOurPane(this.m_mainWindow.CompoundTableWrapper, show, activate);

                    // The highlight and context menu events are subscribed only when Create
                    // returns true; setProperties and loadCompoundTable are then set to true as
                    // well.
                    if (this.m_mainWindow.CompoundTableWrapper.Create(this.m_helpProvider))
                    {
                        this.m_mainWindow.CompoundTableWrapper.IUIUpdateDisplay.ChangeHighlightEvent += this.m_delegateChangeHighlightEvent;
                        this.m_mainWindow.CompoundTableWrapper.IUIUpdateDisplay.ChangeHighlightManyEvent += this.m_delegateChangeHighlightManyEvent;
                        this.m_mainWindow.CompoundTableWrapper.IUIUpdateDisplay.ShowContextMenuEvent += this.m_delegateShowContextMenu;

                        setProperties = true;
                        loadCompoundTable = true;
                    }
                }

                #endregion display the pane and if not floating activate it

                #region set the window properties

                // Nothing below runs when the table has not been created, for example when show is
                // false and the pane was never opened.
                if (this.m_mainWindow.CompoundTableWrapper.Exists)
                {
                    if (setProperties)
                    {
                        this.m_mainWindow.CompoundTableWrapper.LoadProperties(this.m_PLState);

                        // The URL settings and text definitions come from the application logic by
                        // key. The as casts leave an entry null if the stored value is not a
                        // ParameterSet.
                        ParameterSet[] sets = new ParameterSet[2]
                        {
                            this.m_appLogic[QualAppSettingsMethod.ParamKeyTableTextURLSettings] as ParameterSet,
                            this.m_appLogic[QualAppSettingsMethod.ParamKeyTableTextDefinitions] as ParameterSet
                        };

                        this.m_mainWindow.CompoundTableWrapper.IUITableDisplay.ParameterSets = sets;

                        // this could be toggled by the user and the auto show columns
                        // should be maintained even if the property is changed
                        SetToolState(this.m_mainWindow.tbMgrCompoundWindow, "Auto Show Columns - Compound",
                            ((IPSetPresentationLayerLayouts)this.m_PLState.PSetPresentationLayer).QualWindowLayout.CombinedCompoundAutoShowColumns);
                    }

                    // FillNewControl runs only when the caller asked for data or the control was
                    // just created.
                    if (loadCompoundTable)
                    {
                        this.m_mainWindow.CompoundTableWrapper.FillNewControl();
                    }

                    this.m_PLMgrUtilities.SetTitleOnWindowPane(this.m_mainWindow.CompoundTableWrapper);
                }
                #endregion set the window properties
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);

                // Errors are shown to the user and not rethrown, so callers such as the auto-show
                // path in ProcessMultiItemComponent continue.
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Set tool state
        /// </summary>
        /// <param name="toolbarMgr">UltraToolbarsManager</param>
        /// <param name="toolKey">tool key</param>
        /// <param name="toolState">tool state</param>
        private void SetToolState(UltraToolbarsManager toolbarMgr, string toolKey, bool toolState)
        {
            // Tools that are not StateButtonTool are left unchanged. Toolbar events are turned off
            // while Checked is set, so setting the state from code does not fire the tool's own
            // event handlers. The finally block turns them back on even if setting the state
            // throws.
            StateButtonTool stateTool = toolbarMgr.Tools[toolKey] as StateButtonTool;
            if (stateTool != null)
            {
                try
                {
                    toolbarMgr.EventManager.AllEventsEnabled = false;
                    stateTool.Checked = toolState;
                }
                finally
                {
                    toolbarMgr.EventManager.AllEventsEnabled = true;
                }
            }
        }

        /// <summary>
        /// return state of tool
        /// </summary>
        /// <param name="tool">ToollBase</param>
        /// <returns>true is tool is in checked state</returns>
        internal bool GetToolState(ToolBase tool)
        {
            // Returns false for any tool that is not a StateButtonTool, as well as for an
            // unchecked one.
            StateButtonTool stateTool = tool as StateButtonTool;
            return (stateTool != null && stateTool.Checked);
        }

        #endregion View Menu setup operations
    }
}
