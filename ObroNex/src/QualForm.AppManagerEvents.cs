/*
 * Saves the form's layout, wires up help topics, and handles idle events, thread exceptions and
 * the results the application manager sends back after commands run. OnAsyncCallBack and
 * OnAppMgrEventHandler may be entered on a worker thread. Each checks InvokeRequired on the tree
 * view panel and, when needed, re-posts itself with BeginInvoke so that its real work runs on the
 * UI thread. There, an action item collection is first cleared from and then handed to the UI
 * wrappers. Presentation-wide items are handled next, then each wrapper processes its list by
 * display category, the isotope pattern selection is reconciled and the toolbar state is
 * refreshed. Shared state lives in m_PLState, including the MessageOutstanding flag that the async
 * callback clears.
 */
using Agilent.MassSpectrometry.CommandModel;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : Form
    {
        #region Layout and help
        /// <summary>
        /// Store the dock layout and status bar visibility in the presentation settings,
        /// release the tags of all toolbar tools and save the properties of all UI components.
        /// </summary>
        private void SaveQualWindowLayoutSettings() {
            // Each save step has its own try block, so a failure in one step is traced and shown
            // while the later steps still run. The outer catch covers what the inner blocks do
            // not, such as SavePropertiesForAllUIComponents.
            try {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                // If the presentation layer does not implement IPSetPresentationLayerLayouts, this
                // cast throws and the outer catch skips every step below.
                IPSetQualWindowLayout windowLayout = ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout;
                // The dock manager writes its XML into this stream, and StreamToString turns it
                // into the stored string. If saving throws before the assignment, WindowLayout
                // keeps its previous value.
                MemoryStream layoutStream = null;
                try {
                    layoutStream = new MemoryStream();
                    ultraDockManager1.SaveAsXML(layoutStream);
                    windowLayout.WindowLayout = CoreUtilities.StreamToString(layoutStream);
                } catch (System.Exception ex) {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }

                // The status bar flag is stored on its own, so a failed layout save above does not
                // stop it from being recorded.
                try {
                    ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.StatusBarVisible = m_statusBar.Visible;
                } catch (System.Exception ex) {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }

                // Release whatever the tools of the pane toolbars still hold on to.
                try {
                    // All twelve pane toolbar managers are read while the array is built. If
                    // reading any one of them throws, no tool tags are cleared in this block.
                    ToolsCollectionBase[] paneToolCollections = new ToolsCollectionBase[] {
                        chromToolbarMgr.Tools,
                        spectraToolbarMgr.Tools,
                        viewToolbarMgr.Tools,
                        uvToolbarMgr.Tools,
                        deconToolbarMgr.Tools,
                        deconMirrorToolbarMgr.Tools,
                        settingsEditorToolbarMgr.Tools,
                        treeviewToolbarMgr.Tools,
                        methodExplorerToolbarMgr.Tools,
                        recalibrationToolbarMgr.Tools,
                        formulaCalculatorToolbarMgr.Tools,
                        massCalculatorToolbarMgr.Tools
                    };
                    foreach (ToolsCollectionBase paneTools in paneToolCollections) {
                        foreach (ToolBase tool in paneTools) {
                            // Clearing Tag drops the tool's reference to whatever object was
                            // stored there.
                            tool.Tag = null;
                        }
                    }
                } catch (System.Exception ex) {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }

                try {
                    // The main toolbar manager is cleared in a separate try, so a failure among
                    // the pane toolbars does not leave these tags set.
                    for (int toolIndex = 0; toolIndex < ultraToolbarsManager1.Tools.Count; toolIndex++) {
                        ultraToolbarsManager1.Tools[toolIndex].Tag = null;
                    }
                } catch (System.Exception ex) {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }

                // This runs after the tags are released. Its exceptions fall to the outer catch.
                m_PLMgrUtilities.SavePropertiesForAllUIComponents();
            } catch (System.Exception ex) {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            } finally {
                // Because this trace sits in finally, the Start trace always has a matching Finish
                // trace, even when a step failed.
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Attach the help topic to a control.
        /// </summary>
        /// <param name="control">The control that gets the help topic.</param>
        /// <param name="helpEnum">The help topic id.</param>
        private void InitializeOurHelp(Control control, QualHelpIds helpEnum) {
            // The help keyword is the enum's numeric value formatted with the invariant culture.
            // For example, an id with value 1234 becomes "1234" whatever the user's locale, so
            // digit grouping or native digits cannot change the key.
            m_helpProvider.SetHelpKeyword(control, ((int)helpEnum).ToString(CultureInfo.InvariantCulture.NumberFormat));
            m_helpProvider.SetShowHelp(control, true);
            // With the TopicId navigator, the help provider treats the numeric keyword as a topic
            // id rather than as a keyword to search for.
            m_helpProvider.SetHelpNavigator(control, HelpNavigator.TopicId);
        }
        #endregion

        #region Window event handlers
        /// <summary>
        /// Update the screens if anything has changed since the last Idle event.
        /// </summary>
        /// <param name="sender">Not Used.</param>
        /// <param name="e">Not Used.</param>
        public void OnQualFormIdleEvent(object sender, System.EventArgs e)
        {

            // Exceptions from the toolbar update are shown here instead of escaping into the
            // message loop on every idle pass.
            try {
                ToolbarStateUpdate_OnIdleEvent(sender, e);

            } catch (System.Exception ex) {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
        }

        #endregion

        #region Application Event Handlers
        /// <summary>
        /// Handle the event, from the Application, that an exception has been thrown.
        /// Show the exception error message in the standard way.
        /// </summary>
        /// <param name="sender">The Application object that threw the event.</param>
        /// <param name="e">The thrown exception.</param>
        public void OnQualFormThreadExceptionEvent(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // If showing the original exception itself throws, that second exception is traced and
            // shown instead.
            try {
                // Display the exception error message in the standard way.
                DisplayUserMessage.Show(e.Exception);
            } catch (System.Exception ex) {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
        }
        #endregion

        #region Delegated Method for Async call
        /// <summary>
        ///  Called when a Method finishes execution is complete.
        /// </summary>
        /// <param name="asyncResult">The result of the asynchronous command execution.</param>
        /// <remarks>This is delegated to synchronize with the main thread. Always called.</remarks>
        private void OnAsyncCallBack(IAsyncResult asyncResult) {
            // This is the completion callback of an asynchronous command. It may arrive on a
            // worker thread, so it is written to run twice: first to re-post itself, then on the
            // UI thread to finish the command.
            Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start, "AsyncCallBack");

            try {
                // On the UI thread the command is completed here. Otherwise the else branch queues
                // this same method through m_OnAsyncCallback with the same asyncResult, and that
                // second call takes this branch.
                if (!m_treeviewWrapper.Panel.InvokeRequired) {
                    // The cast to the remoting AsyncResult matches results produced by a
                    // delegate's BeginInvoke. Its AsyncState is the state object passed at the
                    // start, whose type name is traced here.
                    AsyncResult oResult = (AsyncResult)asyncResult;
                    Trace.WriteLineIf(traceSwitch.TraceInfo, "InvokeRequired = false", oResult.AsyncState.GetType().ToString());

                    // MessageOutstanding is cleared once the command comes back. If it was already
                    // false, the mismatch is only traced as an error and completion still goes
                    // ahead.
                    if (m_PLState.MessageOutstanding) {
                        m_PLState.MessageOutstanding = false;
                    } else {
                        Trace.WriteLineIf(traceSwitch.TraceError, "UNEXPECTED m_MessageOutstanding is false in AsyncCallback. Command type = ", oResult.AsyncState.GetType().ToString());
                    }
                    QualCommandBase command = oResult.AsyncState as QualCommandBase;
                    try {
                        // EndExecute finishes the command and raises any exception that occurred
                        // during its asynchronous execution. Catching it here lets the toolbar
                        // refresh below still run.
                        command.EndExecute(asyncResult);
                    } catch (System.Exception ex) {
                        System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                        DisplayUserMessage.Show(ex);
                    }
                    // The toolbar state is refreshed after every completion, whether or not
                    // EndExecute succeeded.
                    ToolbarStateUpdate_AfterActionItemProcessing(this, null);
                } else {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, "InvokeRequired = true", ((AsyncResult)asyncResult).AsyncState.GetType().ToString());
                    // BeginInvoke queues the call and returns without waiting, so this
                    // worker-thread pass logs Finish before the UI-thread pass starts.
                    try {
                        // Transition back to main thread.  Now in main thread and able to update the views.
                        this.BeginInvoke(m_OnAsyncCallback, new Object[] { asyncResult });
                    } catch (System.Exception ex) {
                        System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                        DisplayUserMessage.Show(ex);
                    }
                }
            } catch (System.Exception ex) {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            } finally {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish, "AsyncCallBack");
            }
        }
        #endregion

        #region AppMgr Event Handler (Delegated)
        /// <summary>
        /// Handle the action item collection event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The action items to process.</param>
        /// <remarks>The main thread processing. This is from an event.</remarks>
        public void OnAppMgrEventHandler(object sender, ActionItemCollEventArgs e) {
            // This handles an action item collection pushed by the application manager. Like
            // OnAsyncCallBack, it re-posts itself to the UI thread when it is called from another
            // thread.
            Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
            try {
                if (!m_treeviewWrapper.Panel.InvokeRequired) {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, "InvokeRequired = false", "AppMgrEventHandler");
                    // The collection is filtered by the current tree view organization before any
                    // wrapper sees it.
                    e.ActionsCollection.SetDataViewFilter(m_PLState.TreeviewOrganization);
                    // uiComponentId names the component the collection came from. It stays Invalid
                    // when Tag is null, and the originating component is later flagged by
                    // comparing each wrapper's Id to it.
                    QualAppUIComponents uiComponentId = QualAppUIComponents.Invalid; // reset
                    if (e.ActionsCollection.Tag != null) {
                        try {
                            // Unboxing succeeds only if Tag holds this enum type or its underlying
                            // integer type. Any other type throws, and the catch falls back to
                            // Invalid.
                            uiComponentId = (QualAppUIComponents)e.ActionsCollection.Tag;
                        } catch (Exception) {
                            uiComponentId = QualAppUIComponents.Invalid;
                        }
                    }
                    // Every wrapper's list is emptied first, so items left over from an earlier
                    // message are not processed again with this one.
                    foreach (IUIWrapper wrapper in m_PLMgrUtilities.IUIWrappers.Values) {
                        wrapper.ClearActionItemList();  // This happens because of outstanding xor opened messages to Wrappers.
                    }
                    // With an empty collection the lists stay empty, and the category loop below
                    // skips every wrapper. Presentation items, the isotope update and the toolbar
                    // refresh still run.
                    if (e.ActionsCollection.Count > 0) {
                        foreach (IUIWrapper wrapper in m_PLMgrUtilities.IUIWrappers.Values) {
                            wrapper.AddActionItems(e.ActionsCollection);
                        }
                    }
                    // This is here so that methods that apply across all components are done in one place.
                    ProcessPresentationSpecificItems(e.ActionsCollection);

                    //Save the old isotope item
                    IDataItem oldIsotopeItem = null;
                    IDataItem newIsotopeItem = null;
                    // The isotope item is captured before the wrappers process, and only when the
                    // spectrum ID table exists and has items. That is what lets a change of
                    // selection be detected after processing.
                    if (m_spectrumIdTableWrapper.Exists && m_spectrumIdTableWrapper.ActionItemList().Count > 0) {
                        oldIsotopeItem = m_spectrumIdTableWrapper.IUIBoundTableDisplay.DataItem;
                    }

                    // Do these actions now, except for the Update
                    foreach (IUIWrapper wrapper in m_PLMgrUtilities.IUIWrappers.Values) {
                        // Wrappers that implement IUIPluginControl are skipped in this loop, as
                        // are wrappers whose list is empty.
                        IUIPluginControl uiPlugin = wrapper as IUIPluginControl;
                        if (uiPlugin == null && wrapper.ActionItemList().Count > 0) {
                            try {
                                // Each category has its own processing routine. The boolean
                                // arguments say whether this wrapper, or its sibling, is the
                                // component the collection came from.
                                switch (wrapper.DisplayCategory) {
                                    case DisplayCategory.MultiItem:
                                        ProcessMultiItemComponent(wrapper, wrapper.Id == uiComponentId);
                                        break;
                                    case DisplayCategory.SiblingDocs:
                                        // Only a wrapper with no SiblingToDisplayFirstDataItem
                                        // drives sibling processing. It passes its
                                        // SiblingToDisplaySecondDataItem, if set, together with
                                        // whether that sibling is the originator. A wrapper whose
                                        // first sibling is set does nothing here.
                                        if (wrapper.SiblingToDisplayFirstDataItem == null) {
                                            if (wrapper.SiblingToDisplaySecondDataItem != null) {
                                                ProcessSiblingComponents(wrapper.Id == uiComponentId, wrapper.SiblingToDisplaySecondDataItem.Id == uiComponentId, wrapper, wrapper.SiblingToDisplaySecondDataItem);
                                            } else {
                                                ProcessSiblingComponents(wrapper.Id == uiComponentId, false, wrapper, null);
                                            }
                                        }
                                        break;
                                    case DisplayCategory.SingleItem:
                                        ProcessSingleItemComponent(wrapper.Id == uiComponentId, wrapper);
                                        // After the run menu component processes its items, the
                                        // run menu popup is rebuilt so that it reflects them.
                                        if (wrapper.Id == QualAppUIComponents.QualToolbarRunMenu) {
                                            UpdateRunMenuItem_Popup();
                                        }
                                        break;
                                    case DisplayCategory.ToolComponent:
                                        // Each ToolComponent wrapper processes its own items once.
                                        if (wrapper.ActionItemList().Count > 0) {
                                            ProcessToolComponents(wrapper);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            } catch (System.Exception ex) {
                                // A failure in one wrapper is traced, the application log is
                                // written and the error is shown. The loop then continues with the
                                // next wrapper.
                                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                                m_AppManager.TraceApplicationLog();
                                DisplayUserMessage.Show(ex);
                            }
                        }
                    }


                    //save the new isotope pattern item and pass both old and new 
                    if (m_spectrumIdTableWrapper.Exists && m_spectrumIdTableWrapper.ActionItemList().Count > 0) {
                        // The new item is read after the wrappers have processed, under the same
                        // existence and item count condition as the old one.
                        newIsotopeItem = m_spectrumIdTableWrapper.IUIBoundTableDisplay.DataItem;
                    }

                    // Example: if the old item has ID A and the new one has ID B, the old pattern
                    // is switched off with false and the new one on with true. If both IDs match,
                    // only the true call runs. If the table had no items beforehand, only the true
                    // call runs, possibly with a null item.
                    if (oldIsotopeItem != null) {
                        if (newIsotopeItem == null || oldIsotopeItem.ItemID != newIsotopeItem.ItemID) {
                            ChangeCurrentFormulaIsotopePattern(false, oldIsotopeItem);
                        }
                    }
                    ChangeCurrentFormulaIsotopePattern(true, newIsotopeItem);




                    // The toolbar state and the debug undo log are refreshed only after every
                    // wrapper has processed the collection.
                    ToolbarStateUpdate_AfterActionItemProcessing(this, null);
                    UpdateDebugUndoLogForm();



                    // User messages gathered in the collection are combined into one
                    // MSDAApplicationException and shown once, after all processing, with the
                    // application log traced first.
                    if (e.ActionsCollection.UserMessages != null && e.ActionsCollection.UserMessages.Count > 0) {
                        MSDAApplicationException applicationMessage = new MSDAApplicationException(e.ActionsCollection.UserMessages.ToArray());
                        m_AppManager.TraceApplicationLog();
                        DisplayUserMessage.Show(applicationMessage);
                    }
                } else {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, "InvokeRequired = true", "AppMgrEventHandler");
                    // The handler re-posts itself with the same sender and arguments. The queued
                    // call then runs on the UI thread and takes the first branch.
                    UpdatedDataItemsEventHandler delegatingSub = new UpdatedDataItemsEventHandler(OnAppMgrEventHandler);
                    try {
                        // Transition back to main thread.  Now in main thread and able to update the views.
                        this.BeginInvoke(delegatingSub, new Object[] { sender, e });
                    } catch (System.Exception ex) {
                        System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                        m_AppManager.TraceApplicationLog();
                        DisplayUserMessage.Show(ex);
                    }
                }
            } catch (System.Exception ex) {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            // Every exception is caught above, so this Finish trace is reached on both branches.
            Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish, "AppMgrEventHandler");
        }

        /// <summary>
        /// Do Presentation specific actions from the PLCommandManager.
        /// </summary>
        /// <param name="actionItems">The action items.</param>
        /// <remarks>Mainthread execution only.</remarks>
        private void ProcessPresentationSpecificItems(ActionItemCollection actionItems) {
            // Pull out all ActionItems that have ha a ApplicationPresentationCategory of PresentationLayer
            int count;
            // The count is read once, and items are visited by index from zero to that count.
            count = actionItems.Count;
            for (int index = 0; index < count; index++) {
                // Each item is tested twice: once as a qualitative app action item and once as a
                // data action item, so an item that is both gets both kinds of handling.
                IActionItem actionItem = actionItems.ActionItem(index);
                // Look for the app layer actions.
                IQualAppActionItem qualActionItem = actionItem as IQualAppActionItem;
                if (qualActionItem != null) {
                    switch (qualActionItem.Action) {
                        // Both layout actions only update the check state of the tree view popup
                        // menu to match m_PLState.TreeviewOrganization.
                        case QualAppAction.ChangeLayout:
                        case QualAppAction.ChangeLayoutDuringLoad:
                            // Which layout was changed?
                            PopupMenuTool uitreeviewPopup = ultraToolbarsManager1.Tools["TreeviewPopupMenu"] as PopupMenuTool;
                            DataView displayView = m_PLState.TreeviewOrganization;
                            // Only one button is touched. When the view is AnalysisCentric, the
                            // Analysis Centric button is checked. Otherwise, the Data Centric
                            // button is checked only if the view is DataCentric, and any other
                            // view value leaves it unchecked.
                            if (displayView == DataView.AnalysisCentric) {
                                SetCheckOn_MenuStateButton(uitreeviewPopup, "Analysis Centric State", displayView == DataView.AnalysisCentric);
                            } else {
                                SetCheckOn_MenuStateButton(uitreeviewPopup, "Data Centric State", displayView == DataView.DataCentric);
                            }
                            break;
                        case QualAppAction.ColorModeUpdate:
                            // The color mode menu check state follows m_PLState.ColorMode.
                            SetCheckOn_ColorModeMenuStateButton(m_PLState.ColorMode);
                            break;
                        case QualAppAction.ChangeAppMode:
                            // Each of the four buttons is checked only when the app mode matches
                            // it. Any other mode leaves all four unchecked.
                            SetCheckOn_ToolbarStateButton(ultraToolbarsManager1, "Subtract Any Spectrum", m_PLState.CurrentAppLogicMode == AppMode.SubtractSpectrum);
                            SetCheckOn_ToolbarStateButton(ultraToolbarsManager1, "Subtract Any (Deconvoluted) Spectrum", m_PLState.CurrentAppLogicMode == AppMode.SubtractSpectrumDecon);
                            SetCheckOn_ToolbarStateButton(ultraToolbarsManager1, "Add Any Spectrum", m_PLState.CurrentAppLogicMode == AppMode.AddSpectrum);
                            SetCheckOn_ToolbarStateButton(ultraToolbarsManager1, "Subtract Any Chromatogram", m_PLState.CurrentAppLogicMode == AppMode.SubtractChrom);
                            break;
                        case QualAppAction.ChangeChromNormalize:
                            // AdditionalInformation must be a boxed NormalizationModes. Otherwise
                            // the unboxing throws, and the exception reaches
                            // OnAppMgrEventHandler's outer catch, which skips the rest of that
                            // handler.
                            NormalizationModes chromNormalizeMode = (NormalizationModes)qualActionItem.AdditionalInformation;
                            // The state and button change only when the requested mode differs
                            // from the mapped current state. For example, if the chromatogram
                            // state already maps to the requested mode, nothing happens. Otherwise
                            // the matching menu key is checked and the state is stored in its
                            // presentation form.
                            if (MapToNormalizationModes(m_PLState.ChromNormalize) != chromNormalizeMode) {
                                SetCheckOn_ToolbarStateButton(chromToolbarMgr, MapToNormalizationMenuKeyString(ItemType.Chrom, MapToPresentationNormalizationModes(chromNormalizeMode)), true);
                                m_PLState.ChromNormalize = MapToPresentationNormalizationModes(chromNormalizeMode);
                            }
                            break;
                        case QualAppAction.ChangeSpectraNormalize:
                            NormalizationModes spectraNormalizeMode = (NormalizationModes)qualActionItem.AdditionalInformation;
                            // This follows the same rule as the chromatogram branch, using the
                            // spectra toolbar, the spectra menu keys and SpectraNormalize.
                            if (MapToNormalizationModes(m_PLState.SpectraNormalize) != spectraNormalizeMode) {
                                SetCheckOn_ToolbarStateButton(spectraToolbarMgr, MapToNormalizationMenuKeyString(ItemType.Spectra, MapToPresentationNormalizationModes(spectraNormalizeMode)), true);
                                m_PLState.SpectraNormalize = MapToPresentationNormalizationModes(spectraNormalizeMode);
                            }
                            break;

                        case QualAppAction.ChangeTableText: {

                                // Only a parameter set is acted on. Any other or null
                                // AdditionalInformation leaves this case without effect.
                                IParameterSet algorithm = qualActionItem.AdditionalInformation as IParameterSet;
                                if (algorithm != null) {
                                    // The same one-element array is passed to all seven
                                    // LoadOtherSettings calls, so each pane reloads from the
                                    // changed parameter set.
                                    IParameterSet[] paramsets = new IParameterSet[] { algorithm };
                                    LoadOtherSettings_Chrom(paramsets);
                                    LoadOtherSettings_Preview(paramsets);
                                    LoadOtherSettings_Spectra(paramsets);
                                    LoadOtherSettings_UV(paramsets);
                                    LoadOtherSettings_Decon(paramsets);
                                    LoadOtherSettings_DeconMirror(paramsets);
                                    LoadOtherSettings_Difference(paramsets);


                                    // A change of x units or numeric precision refreshes each of
                                    // the three tool windows, but only those that currently exist.
                                    if (algorithm.UsageKey == CommonAppSettingsMethod.ParamKeyXUnits || algorithm.UsageKey == CommonAppSettingsMethod.ParamKeyNumericPrecision) {
                                        if (m_recalibrationWrapper.Exists) {
                                            m_recalibrationWrapper.IUIToolDisplay.Refresh();
                                        }
                                        if (m_formulaCalculatorWrapper.Exists) {
                                            m_formulaCalculatorWrapper.IUIToolDisplay.Refresh();
                                        }
                                        if (m_massCalculatorWrapper.Exists) {
                                            m_massCalculatorWrapper.IUIToolDisplay.Refresh();
                                        }
                                    } else if (algorithm.UsageKey == QualAppSettingsMethod.ParamKeyMassCalculatorInfoAndResults) {
                                        // The mass calculator's parameter references are replaced
                                        // only when the tool window node yields at least one. An
                                        // empty result keeps the current ones.
                                        PSetReferences[] refList = m_PLState.GetPSetFromToolWindowNode(QualAppSettingsMethod.ParamKeyMassCalculatorInfoAndResults);
                                        if (refList.Length > 0) {
                                            m_massCalculatorWrapper.IUIToolDisplay.ParameterSets = refList;
                                        }

                                    } else if (algorithm.UsageKey == QualAppSettingsMethod.ParamKeyFormulaCalculatorInfoAndResults) {
                                        // The formula calculator follows the same rule: its
                                        // references change only when a non-empty list is found.
                                        var PSetRefList = m_PLState.GetPSetFromToolWindowNode(QualAppSettingsMethod.ParamKeyFormulaCalculatorInfoAndResults);
                                        if (PSetRefList.Length > 0) {
                                            m_formulaCalculatorWrapper.IUIToolDisplay.ParameterSets = PSetRefList;
                                        }
                                    }
                                    // MUST BE AFTER COMANDLIST BUILD
                                    if (algorithm.UsageKey == QualAppSettingsMethod.ParamKeyTableTextDefinitions) {
                                        MSMSDetailsMenuItem_Show(false, false, false, true);
                                    }

                                    // MUST BE AFTER COMANDLIST BUILD
                                    if (algorithm.UsageKey == QualAppSettingsMethod.ParamKeyTableTextURLSettings) {
                                        CompoundListMenuItem_Show(false, false, false, true);
                                    }

                                    // When the sequences change, a selection-change item is queued
                                    // for every method settings node with this usage key. The same
                                    // item instance goes to the sequence editor, method editor and
                                    // digest list wrappers, which process it in the current pass.
                                    if (algorithm.UsageKey == QualDAMethod.ParamKeySequenceMatching_Sequences) {
                                        // Regenerate the terminal nodes
                                        IDataItem[] sequenceTerminalNodes = m_PLState.GetAllSettingsNodeFrom_PSetUsageKey(ItemGroup.MethodCategory, algorithm.UsageKey);
                                        foreach (IDataItem dataItem in sequenceTerminalNodes) {
                                            IDataActionItem actionItem2 = new QualPlotDataActionItem(dataItem,
                                                                                               DataAction.Change_SelectionChange);
                                            m_sequenceEditorWrapper.AddActionItem(actionItem2);
                                            m_methodEditorWrapper.AddActionItem(actionItem2);
                                            m_digestListWrapper.AddActionItem(actionItem2);
                                        }
                                    }

                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
                // Pull out all actions that have a DataAction of Zoom
                if (actionItem is IDataActionItem dataActionItem) {
                    IUIWrapper uiWrapper = m_msResultsWrapper;
                    // An item without a DataItem gets no zoom handling.
                    if (dataActionItem.DataItem != null) {
                        if (dataActionItem.DataItem.ItemType == ItemType.Chrom) {
                            uiWrapper = m_chromResultsWrapper;
                        } else if (dataActionItem.DataItem.ItemType == ItemType.Spectra) {
                            uiWrapper = m_msResultsWrapper;
                        }

                        switch (dataActionItem.Action) {
                            case DataAction.Change_Horizontal_Zoom: {
                                    // The horizontal zoom is applied only when the wrapper exists,
                                    // has a plot control and the item's display preferences are
                                    // plot preferences. The true argument selects the x range.
                                    if (uiWrapper != m_chromResultsWrapper) {
                                        IQualPlotControlBase plotControl = uiWrapper.IQualPlotControlBase;
                                        if (uiWrapper.Exists && plotControl != null) {
                                            IPlotPreferences plotPrefs = dataActionItem.DataItem.DisplayPreferences as IPlotPreferences;
                                            if (plotPrefs != null) {
                                                if (uiWrapper == m_msResultsWrapper) {
                                                    // ok so far.
                                                    plotControl.ChangeZoomRange(true, dataActionItem.DataItem); // x values
                                                } else {
                                                    plotControl.ChangeZoomRangeForPane(plotPrefs.XZoomRange, null);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                            case DataAction.Change_Vertical_Zoom: {
                                    // The vertical zoom follows the same conditions as the
                                    // horizontal case, with false selecting the y range.
                                    if (uiWrapper != m_chromResultsWrapper) {
                                        IQualPlotControlBase plotControl = uiWrapper.IQualPlotControlBase;
                                        if (uiWrapper.Exists && plotControl != null) {
                                            IPlotPreferences plotPrefs = dataActionItem.DataItem.DisplayPreferences as IPlotPreferences;
                                            if (plotPrefs != null) {
                                                if (uiWrapper == m_msResultsWrapper) {
                                                    //stay the same.
                                                    plotControl.ChangeZoomRange(false, dataActionItem.DataItem);   // y Values
                                                } else {
                                                    plotControl.ChangeZoomRangeForPane(null, plotPrefs.YZoomRange);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
