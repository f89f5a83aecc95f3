/*
 * Turns notifications from the form's UI components into application-layer commands, and builds
 * the context menus for two tables. Most handlers first check whether the tree view panel needs a
 * thread switch; if it does, they re-post themselves with BeginInvoke, so the real work runs later
 * on the thread that owns the form. The sender is compared against each table wrapper in turn, and
 * the first wrapper that matches decides which command, if any, is built. Exceptions in the event
 * handlers are traced and shown to the user. The menu builders trace exceptions and rethrow them
 * to their caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using Infragistics.Win.UltraWinToolbars;

using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds a best-hit, highlight or collision-energy command from a formula selection
        /// change. Which command is built depends on which table raised the event and on
        /// eventArgs.ChangeCategory. The command is then sent to the application layer from this
        /// handler.
        /// </summary>
        void UIComponent_SelectedFormulaChangeEvent(object sender, UIFormulaSelectedChangedEventArgs eventArgs)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // InvokeRequired is false only on the thread that created the panel's handle, so
                // every command below is built and sent from that thread.
                if (!m_treeviewWrapper.Panel.InvokeRequired)
                {
                    // A heatmap sender is tested first and ends the chain without producing a
                    // command, so it is never tested against the table wrappers that follow.
                    if (m_heatmapWrapper.MatchSenderObject(sender))
                    {
                    }
                    else if (m_compoundIdTableWrapper.MatchSenderObject(sender))
                    {
                        // Ids[0] and Ids[1] are both read below, so an event carrying fewer than
                        // two ids is ignored instead of causing an index error.
                        if (eventArgs.Ids.Length >= 2)
                        {
                            // Best-item and highlighted-item changes build the same command type
                            // and differ only in the last constructor argument: true for best,
                            // false for highlight.
                            if (eventArgs.ChangeCategory == UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.BestItemChange)
                            {
                                CmdChangeCombinedResultBestHit cselBest = new CmdChangeCombinedResultBestHit(m_AppManager, eventArgs.Ids[0],
                                    eventArgs.Ids[1], true);
                                cselBest.Description = Properties.Resources.Cmd_ChangeBestFormulaSelection;

                                // The command's Description is set before it is sent, so the text
                                // travels with the command.
                                SendSynchronouslyToAppLayer(cselBest);
                            }
                            else if (eventArgs.ChangeCategory == UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.HighlightedItemChange)
                            {
                                CmdChangeCombinedResultBestHit cselHigh = new CmdChangeCombinedResultBestHit(m_AppManager, eventArgs.Ids[0],
                                    eventArgs.Ids[1], false);
                                cselHigh.Description =Properties.Resources.Cmd_ChangeHighlightedFormulaSelection;

                                SendSynchronouslyToAppLayer(cselHigh);
                            }
                            else if (eventArgs.ChangeCategory == UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.CollisionEnergyChange)
                            {
                                // A collision energy change uses its own command type, which takes
                                // the two ids and no best/highlight flag.
                                CmdChangeCollisionEnergyLibHit cselHigh = new CmdChangeCollisionEnergyLibHit(m_AppManager, eventArgs.Ids[0],
                                    eventArgs.Ids[1]);
                                cselHigh.Description = Properties.Resources.Cmd_ChangeCollisionEnergySelection;

                                SendSynchronouslyToAppLayer(cselHigh);
                            }
                        }
                    }
                    else if (m_obsoleteTableWrapper.MatchSenderObject(sender))
                    {
                        // For this table only best-item changes are handled. The command takes
                        // three identifiers: the event's data item id plus both entries of Ids.
                        if (eventArgs.Ids.Length >= 2)
                        {
                            if (eventArgs.ChangeCategory == UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.BestItemChange)
                            {
                                CmdChangeBestMatch sselBest = new CmdChangeBestMatch(m_AppManager, eventArgs.DataItem.ItemID, eventArgs.Ids[0], eventArgs.Ids[1]);
                                sselBest.Description = Properties.Resources.Cmd_ChangeBestSequenceMatch;

                                SendSynchronouslyToAppLayer(sselBest);
                            }
                        }
                    }
                    else if (m_combinedCompoundTableWrapper.MatchSenderObject(sender))
                    {
                        // The combined compound table gets exactly the same three-way handling as
                        // the compound identification table above.
                        if (eventArgs.Ids.Length >= 2)
                        {
                            if (eventArgs.ChangeCategory == UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.BestItemChange)
                            {
                                CmdChangeCombinedResultBestHit cselBest = new CmdChangeCombinedResultBestHit(m_AppManager, eventArgs.Ids[0],
                                    eventArgs.Ids[1], true);
                                cselBest.Description = Properties.Resources.Cmd_ChangeBestFormulaSelection;

                                SendSynchronouslyToAppLayer(cselBest);
                            }
                            else if (eventArgs.ChangeCategory == UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.HighlightedItemChange)
                            {
                                CmdChangeCombinedResultBestHit cselHigh = new CmdChangeCombinedResultBestHit(m_AppManager, eventArgs.Ids[0],
                                    eventArgs.Ids[1], false);
                                cselHigh.Description = Properties.Resources.Cmd_ChangeHighlightedFormulaSelection;

                                SendSynchronouslyToAppLayer(cselHigh);
                            }
                            else if (eventArgs.ChangeCategory == UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.CollisionEnergyChange)
                            {
                                CmdChangeCollisionEnergyLibHit cselHigh = new CmdChangeCollisionEnergyLibHit(m_AppManager, eventArgs.Ids[0],
                                    eventArgs.Ids[1]);
                                cselHigh.Description = Properties.Resources.Cmd_ChangeCollisionEnergySelection;

                                SendSynchronouslyToAppLayer(cselHigh);
                            }
                        }
                    }
                    else if (m_spectrumIdTableWrapper.MatchSenderObject(sender))
                    {
                        // The spectrum identification table still needs two ids but uses
                        // DataItem.ItemID in place of Ids[0], so Ids[0] is not read here. This
                        // table has no collision energy branch.
                        if (eventArgs.Ids.Length >= 2)
                        {
                            if (eventArgs.ChangeCategory == UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.BestItemChange)
                            {
                                CmdChangeCombinedResultBestHit cselBest = new CmdChangeCombinedResultBestHit(m_AppManager, eventArgs.DataItem.ItemID,
                                    eventArgs.Ids[1], true);
                                cselBest.Description = Properties.Resources.Cmd_ChangeBestFormulaSelection;

                                SendSynchronouslyToAppLayer(cselBest);
                            }
                            else if (eventArgs.ChangeCategory == UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.HighlightedItemChange)
                            {
                                CmdChangeCombinedResultBestHit cselHigh = new CmdChangeCombinedResultBestHit(m_AppManager, eventArgs.DataItem.ItemID,
                                    eventArgs.Ids[1], false);
                                cselHigh.Description = Properties.Resources.Cmd_ChangeHighlightedFormulaSelection;

                                SendSynchronouslyToAppLayer(cselHigh);
                            }
                        }
                    }
                }
                else
                {
                    // Re-posts this same handler with the original sender and arguments.
                    // BeginInvoke returns at once, and the queued call runs on the UI thread,
                    // where InvokeRequired is false and the branch above executes.
                    UIFormulaSelectedChangedEventHandler eventHandler = new UIFormulaSelectedChangedEventHandler(UIComponent_SelectedFormulaChangeEvent);
                    BeginInvoke(eventHandler, new object[] { sender, eventArgs });
                }
            }
            catch (Exception exc)
            {
                // An exception, including one raised while sending a command, is traced and shown
                // to the user rather than rethrown, so the component that raised the event never
                // sees it.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
            finally
            {
                // A marshaled event writes Start and Finish twice: once on the raising thread and
                // once when the queued call runs.
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Refreshes the digest list when the sequence editor reports a changed sequence
        /// definition. Senders other than the sequence editor are ignored, and the event arguments
        /// are not read.
        /// </summary>
        void UIComponent_SelectedSequenceDefintionChangeEvent(object sender, UISelectedSequenceDefintionChangedEventArgs eventArgs)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                if (!m_treeviewWrapper.Panel.InvokeRequired)
                {
                    if (m_sequenceEditorWrapper.MatchSenderObject(sender))
                    {
                        // UpdateDigestListSequence is always passed an empty string here.
                        UpdateDigestListSequence(string.Empty);
                    }
                }
                else
                {
                    UISelectedSequenceDefintionChangedEventHandler eventHandler = new UISelectedSequenceDefintionChangedEventHandler(UIComponent_SelectedSequenceDefintionChangeEvent);
                    BeginInvoke(eventHandler, new object[] { sender, eventArgs });
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
        /// <summary>
        /// Opens the links dialog for the sequence editor by routing to the same method its menu
        /// item uses, passing the wrapper and the sequence window links key from PLState.
        /// </summary>
        void UIComponent_ShowLinksDialogEvent(object sender, UIShowLinkDialogEventArgs eventArgs)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                if (!m_treeviewWrapper.Panel.InvokeRequired)
                {
                    if (m_sequenceEditorWrapper.MatchSenderObject(sender))
                    {
                            LinksMenuItem_Clicked(m_sequenceEditorWrapper, PLState.KeySequenceWindowLinks);
                    }
                }
                else
                {
                    UIShowLinkDialogEventHandler eventHandler = new UIShowLinkDialogEventHandler(UIComponent_ShowLinksDialogEvent);
                    BeginInvoke(eventHandler, new object[] { sender, eventArgs });
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Handles two kinds of annotation requests: opening the annotation property sheet, or
        /// applying a changed annotation list. Unlike the other handlers, it neither checks
        /// InvokeRequired nor catches exceptions, so any failure goes back to the component that
        /// raised the event.
        /// </summary>
        private void UIComponent_UpdateAnnotationEvent(object sender, UIUpdateAnnotationEventArgs e)
        {
            if (e.ShowPropertiesDialog)
            {
                // This is a 'Get Annotation' to come up with the propertys sheet for annotation to edit.
                IUIPlotAnnotations plot = sender as IUIPlotAnnotations;
                // The sender is cast with "as", so a sender that does not implement
                // IUIPlotAnnotations reaches EditAnnotation as null. The node is looked up by the
                // event's data item id.
                IDataItem thisNode = m_PLState.GetThisNode(e.DataItemId);
                EditAnnotation(plot, thisNode);

                // Returning here keeps a properties-dialog request from also being sent as an
                // annotation change.
                return;
            }

            // This is an annotation change.
            CmdChangeAnnotation changeAnnotation = new CmdChangeAnnotation(m_AppManager, e.DataItemId, new AnnotationList(e.AnnotationList as AnnotationList));
            // The command receives a new AnnotationList object constructed from the event's list
            // cast to AnnotationList, not the event's object itself.
            SendSynchronouslyToAppLayer(changeAnnotation);
        }

        /// <summary>
        /// When a compound table reports a fragment ion, finds the extracted ion chromatogram for
        /// that m/z and highlights it. The Start trace is written before the try block, unlike the
        /// other handlers.
        /// </summary>
        void UIComponent_FragmentIonChangeHighlightEvent(object sender, UIFragmentIonChangeHighlightEventArgs e)
        {
            Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
            try
            {
                if (!m_treeviewWrapper.Panel.InvokeRequired)
                {
                    // Only the combined compound table and the compound identification table
                    // trigger a highlight.
                    if (m_combinedCompoundTableWrapper.MatchSenderObject(sender) || m_compoundIdTableWrapper.MatchSenderObject(sender))
                    {
                        // Find data item id for chromatogram with fragment ion mz value.
                        int dataItemID = -1;
                        // Collects the chromatogram data items belonging to the compound named by
                        // the event's data item id, then scans them in order.
                        IDataItem[] fragIonsEICs = m_PLState.GetCpdFragIonsEICs(e.DataItemID);
                        foreach (IDataItem chromCausingEvent in fragIonsEICs)
                        {
                            // Each item's inner object is treated as a chromatogram. Only MS
                            // chromatogram descriptions that have at least one signal range take
                            // part in the match.
                            IChromatogram chrom = chromCausingEvent.InnerDataObject as IChromatogram;
                            MSChromDescription desc = chrom.Description as MSChromDescription;
                            if (desc != null && desc.SignalRanges != null && desc.SignalRanges.Count > 0)
                            {
                                // The first signal range is parsed from its value string with the
                                // current culture and compared by exact double equality. For
                                // example, a range string "301.10" matches an event m/z of 301.1,
                                // but "301.1001" does not.
                                double val = Convert.ToDouble(desc.SignalRanges.ValueString(0, false));
                                if (val == e.FragementIonMZ)
                                {
                                    // The first matching chromatogram wins; the break stops the
                                    // scan, so any later item with the same m/z is not considered.
                                    dataItemID = chromCausingEvent.ItemID;
                                    break;
                                }
                            }
                        }

                        // -1 means no chromatogram matched, and in that case no command is sent.
                        if (dataItemID != -1)
                        {
                            //highlight the matching data item
                            CmdHighlightDataItem cdihlt = new CmdHighlightDataItem(
                                m_AppManager, dataItemID, m_PLMgrUtilities.FindUIComponentFrom_Sender(sender));
                            // The highlight command targets the matched chromatogram item together
                            // with the UI component found from the sender.
                            cdihlt.Description = Properties.Resources.Cmd_ChangeHighlight;

                            SendSynchronouslyToAppLayer(cdihlt);
                        }
                    }
                }
                else
                {
                    UIFragmentIonChangeHighlightEventHandler eventHandler = new UIFragmentIonChangeHighlightEventHandler(UIComponent_FragmentIonChangeHighlightEvent);
                    BeginInvoke(eventHandler, new object[] { sender, e });
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                DisplayUserMessage.Show(exc);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Configures and returns a context menu for the combined compound table. A click on a
        /// column header gets the sample-info header menu; a click anywhere else gets the shared
        /// compound list menu, with each item enabled from the current data state.
        /// </summary>
        PopupMenuTool CmpdTableMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool popupMenuTool;

                // Both flags are read once from the combined compound table's display and reused
                // for every item, so all items reflect the same snapshot.
                bool hasData = m_PLState.HasData(m_combinedCompoundTableWrapper.IUIUpdateDisplay);
                bool hasHighlightedData = m_PLState.HasHighlightedData(m_combinedCompoundTableWrapper.IUIUpdateDisplay);

                if (e.Location == ContextMenuLocation.ColumnHeader)
                {
                    // The header menu is built by the shared helper, after which "Hide Empty
                    // Columns" is made visible. InstanceProps affects only this menu's copy of the
                    // tool, not every place the tool appears.
                    popupMenuTool = SampleInfoHeaderPopupMenuTool_EnableButtons(e, m_combinedCompoundTableWrapper, hasData);
                    popupMenuTool.Tools["Hide Empty Columns"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;
                }
                else
                {
                    // Tools fetched by key from the toolbars manager are shared objects, so the
                    // table id written into the menu tag replaces whatever the last opened menu
                    // stored there.
                    popupMenuTool = (PopupMenuTool)this.ultraToolbarsManager1.Tools["CompoundListPopupMenuTool"];
                    ((IUIMenuTag)popupMenuTool.SharedProps.Tag).QualAppUIComponents = m_combinedCompoundTableWrapper.Id;

                    ButtonTool buttonTool = (ButtonTool)this.ultraToolbarsManager1.Tools["Add/Remove Columns"];
                    ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    // Needs data and at least one column of any kind. For example, 0 hidden plus 4
                    // visible columns enables the item when data exists; 0 plus 0 disables it.
                    buttonTool.SharedProps.Enabled = hasData && ( e.HiddenColumns.Length + e.VisibleColumns.Length > 0);

                    popupMenuTool.Tools["Display Hidden Compounds"].SharedProps.Enabled = hasData;
                    // The check mark mirrors the table's current ShowHiddenItems setting.
                    // UpdateShowHideMenuItems then adjusts the show/hide items for the clicked
                    // data item.
                    SetCheckOn_MenuStateButton(popupMenuTool, "Display Hidden Compounds", m_combinedCompoundTableWrapper.IUITableDisplay.ShowHiddenItems);
                    UpdateShowHideMenuItems(popupMenuTool, e.DataItem);

                    popupMenuTool.Tools["Display Tables Vertically"].SharedProps.Enabled = hasData;
                    // The "vertically" check is the inverse of NestHorizontally: it is checked
                    // when nesting is not horizontal.
                    SetCheckOn_MenuStateButton(popupMenuTool, "Display Tables Vertically", !m_combinedCompoundTableWrapper.IUINestedTableDisplay.NestHorizontally);
                    UpdateDisaplyLevelPopupMenuItems(popupMenuTool, m_combinedCompoundTableWrapper.Id, hasData, hasHighlightedData);
                    UpdateExpandRowsPopupMenuItems(popupMenuTool, m_combinedCompoundTableWrapper.Id, hasData, hasHighlightedData);
                    UpdateCollapseRowsPopupMenuItems(popupMenuTool, m_combinedCompoundTableWrapper.Id, hasData, hasHighlightedData);

                    // Enable state for the analysis commands is decided by PLState methods, one
                    // per item.
                    m_PLState.EnableCompoundMFGMenuItem(popupMenuTool.Tools["Run Compound MFG"]);
                    m_PLState.EnableCompoundDBSearchMenuItem(popupMenuTool.Tools["Run Compound DB Search"]);
                    m_PLState.EnableMatchSequenceMenuItem(popupMenuTool.Tools["Match Sequences"]);
                    m_PLState.EnableLibrarySearchForCompoundMenuItem(popupMenuTool.Tools["Library Search for Compounds"]);
                    m_PLState.EnableLibrarySearchUsingNISTMenuItem(popupMenuTool.Tools["Library Search Using NIST"]);

                    m_PLState.EnableAddEditManualIdentificationMenuItem(popupMenuTool.Tools["Add/Edit Manual Identification"]);
                    // Clear Manual Identification is first forced visible in this menu, and
                    // PLState then decides whether it is enabled.
                    popupMenuTool.Tools["Clear Manual Identification"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.True;
                    m_PLState.EnableClearManualIdentificationMenuItem(popupMenuTool.Tools["Clear Manual Identification"]);
                    // Initiate Quantitation is hidden whenever deconvolution is installed and
                    // shown otherwise.
                    popupMenuTool.Tools["Initiate Quantitation"].SharedProps.Visible = !Agilent.MassSpectrometry.DataAnalysis.CoreUtilities.IsDeconvolutionInstalled();

                    m_PLState.EnableExtractMissingDataMenuItem(popupMenuTool.Tools["Extract Missing Data"]);
                    m_PLState.EnableDeleteCompoundMenuItem(popupMenuTool.Tools["Delete"]);

                    // Copy, print and export are gated only by whether the table has data.
                    m_PLState.EnableGenericMenuItem(popupMenuTool.Tools["Copy to Clipboard"], hasData);
                    m_PLState.EnableGenericMenuItem(popupMenuTool.Tools["Print All Rows"], hasData);
                    
                    m_PLState.EnableGenericMenuItem(popupMenuTool.Tools["Export Window"], hasData);
                }

                return popupMenuTool;
            }
            catch (Exception exc)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Configures and returns the MS actuals table context menu. The header variant carries
        /// column, sort and clipboard tools; the body variant carries column editing plus copy,
        /// print and export.
        /// </summary>
        PopupMenuTool MSActualsMenu_Opened(UIDisplayTableContextMenuEventArgs e)
        {
            try
            {
                PopupMenuTool popupMenuTool;
                bool hasData = m_PLState.HasData(m_msActualsTableWrapper.IUIUpdateDisplay);
                if (e.Location == ContextMenuLocation.ColumnHeader)
                {
                        // The header menu reuses the shared "IntegrationListHeaderPopupMenu" tool,
                        // tagged with this table's id.
                        popupMenuTool = (PopupMenuTool)this.ultraToolbarsManager1.Tools["IntegrationListHeaderPopupMenu"];
                        ((IUIMenuTag)popupMenuTool.SharedProps.Tag).QualAppUIComponents = m_msActualsTableWrapper.Id;

                        popupMenuTool.Tools["Auto Fit Columns"].SharedProps.Enabled = hasData;
                        SetCheckOn_MenuStateButton(popupMenuTool, "Auto Fit Columns", m_msActualsTableWrapper.IUITableDisplay.AutoFitHeaders);
                        popupMenuTool.Tools["Auto Size All Columns"].SharedProps.Enabled = hasData;
                        SetCheckOn_MenuStateButton(popupMenuTool, "Auto Size All Columns", m_msActualsTableWrapper.IUITableDisplay.AutoSizeColumns);
                        // Each button's tag receives the event arguments, so a later click can
                        // tell which column and table the menu was opened on. Because the tools
                        // are shared, the arguments from the most recent opening stay in the tag.
                        ButtonTool buttonTool = null;
                        buttonTool = (ButtonTool)this.ultraToolbarsManager1.Tools["Restore Sort Order"];
                        ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                        buttonTool.SharedProps.Enabled = hasData;

                        buttonTool = (ButtonTool)this.ultraToolbarsManager1.Tools["Sort Ascending"];
                        ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                        buttonTool.SharedProps.Enabled = hasData;

                        buttonTool = (ButtonTool)this.ultraToolbarsManager1.Tools["Sort Descending"];
                        ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                        buttonTool.SharedProps.Enabled = hasData;

                        buttonTool = (ButtonTool)this.ultraToolbarsManager1.Tools["Remove Column"];
                        ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                        // Remove Column needs more than one visible column. With exactly one
                        // visible column it is disabled, so the last column cannot be removed.
                        buttonTool.SharedProps.Enabled = hasData && e.VisibleColumns.Length > 1;
                    	SetMenuTag_CopyColumnToClipboard(hasData, e.IndicatedColumn);

						buttonTool = (ButtonTool)this.ultraToolbarsManager1.Tools["Add/Remove Columns"];
                        ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                        buttonTool.SharedProps.Enabled = hasData;

                        PopupMenuTool addPopupMenuTool = (PopupMenuTool)this.ultraToolbarsManager1.Tools["Add Integration Columns"];
                        ((IUIMenuTag)addPopupMenuTool.SharedProps.Tag).QualAppUIComponents = m_msActualsTableWrapper.Id;
                        // AddHeadersToContextMenu fills the "Add Integration Columns" submenu. The
                        // submenu entry and "Add All Columns" are then enabled only if at least
                        // one tool was added, whatever hasData says.
                        AddHeadersToContextMenu(addPopupMenuTool, e, m_msActualsTableWrapper.ToString());
                        popupMenuTool.Tools["Add Integration Columns"].SharedProps.Enabled = addPopupMenuTool.Tools.Count > 0;

                        buttonTool = (ButtonTool)this.ultraToolbarsManager1.Tools["Add All Columns"];
                        ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                        buttonTool.SharedProps.Enabled = addPopupMenuTool.Tools.Count > 0;

                        // The variable is reused for the copy-column submenu, which receives the
                        // event arguments and is enabled only when data exists.
                        addPopupMenuTool = (PopupMenuTool)this.ultraToolbarsManager1.Tools["Copy Column to Clipboard PopupMenu"];
                        ((IUIMenuTag)addPopupMenuTool.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                        addPopupMenuTool.SharedProps.Enabled = hasData;

                        m_PLState.EnableGenericMenuItem(popupMenuTool.Tools["Copy to Clipboard"], hasData);
                        m_PLState.EnableGenericMenuItem(popupMenuTool.Tools["Print All Rows"], hasData);
                        
                        m_PLState.EnableGenericMenuItem(popupMenuTool.Tools["Export Window"], hasData);
                }
                else
                {
                    // The body menu is the shared "MSActualsPopupMenuTool", tagged with this
                    // table's id.
                    popupMenuTool = (PopupMenuTool)ultraToolbarsManager1.Tools["MSActualsPopupMenuTool"];
                    ((IUIMenuTag)popupMenuTool.SharedProps.Tag).QualAppUIComponents = m_msActualsTableWrapper.Id;

                    ButtonTool buttonTool = (ButtonTool)ultraToolbarsManager1.Tools["Add/Remove Columns"];
                    ((IUIMenuTag)buttonTool.SharedProps.Tag).UIDisplayContextMenuEventArgs = e;
                    // Uses the same rule as the compound table: data must exist and at least one
                    // hidden or visible column must be present.
                    buttonTool.SharedProps.Enabled = hasData && (e.HiddenColumns.Length + e.VisibleColumns.Length > 0);


                    m_PLState.EnableGenericMenuItem(popupMenuTool.Tools["Copy to Clipboard"], hasData); 
                    m_PLState.EnableGenericMenuItem(popupMenuTool.Tools["Print All Rows"], hasData);
                    
                    m_PLState.EnableGenericMenuItem(popupMenuTool.Tools["Export Window"], hasData);
                }

                return popupMenuTool;
            }
            catch (Exception exc)
            {
                // The error is traced and rethrown, so the caller that requested the menu must
                // deal with it, unlike the event handlers above.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, exc.Message);
                throw;
            }
        }
    }
}
