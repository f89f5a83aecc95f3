/*
 * Receives events raised by the form's tree view, tables and plot panes and turns each one into
 * either a command sent to the application layer through m_AppManager or a change to the form's
 * toolbar check marks and saved window layout. Every handler has the same shape: trace the start,
 * then test the tree view panel's InvokeRequired; if the call came from another thread, the
 * handler re-posts itself to the form's thread with BeginInvoke and returns without doing any
 * work. Otherwise it finds which pane raised the event by asking each wrapper's MatchSenderObject
 * in a fixed order, so the first match wins. It then builds a command whose Description comes from
 * a resource string or a toolbar tool's tooltip, and sends it either synchronously or
 * asynchronously. Any exception is traced and shown to the user instead of reaching the event
 * source, and the finish trace is written on every path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region QualForm Class

    internal partial class QualForm : Form
    {
        #region UI Event Handlers

        /// <summary>
        /// Turns a single-item highlight into one of three commands, chosen by sender. If the first
        /// peaks table exists and the second peaks table raised the event, the items of both peaks
        /// tables are highlighted. A combined compound table event is raised to a
        /// multiple-highlight command. Any other sender highlights e.ElementId alone.
        /// </summary>
        private void UIComponent_ChangeHighlightEvent(Object sender,
            UIUpdateHighlightEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // Only the tree view panel's thread test is used to decide whether to marshal, but
                // the re-post goes through the form's own BeginInvoke. Both run the handler on the
                // form's message loop, so the body below always executes on the UI thread.
                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                 
                    // Both conditions are required. If the second table raises the event while the
                    // first table does not exist, the event falls through to the single-item
                    // branch at the bottom. An event from the first table itself also takes that
                    // single-item path.
                    if (m_msPeaksOneTableWrapper.Exists && 
                        m_msPeaksTwoTableWrapper.MatchSenderObject(sender))
                    {
                        // setup the top two arguments
                        // and step up the state change arg to get sent to the cmd
                        ItemStateChangeParam top2Arg = new ItemStateChangeParam();

                        // This branch ignores e.ElementId. The two entries are fixed by position:
                        // index 0 is the item bound to the first peaks table and index 1 is the
                        // item bound to the second. Both get newState true, so the pair is always
                        // highlighted together and is never cleared here.
                        top2Arg.arrItemStateChange = new ItemStateChange[2];
                        top2Arg.arrItemStateChange[0].itemId = m_msPeaksOneTableWrapper.IUIBoundTableDisplay.DataItem.ItemID;
                        top2Arg.arrItemStateChange[0].newState = true;
                        top2Arg.arrItemStateChange[1].itemId = m_msPeaksTwoTableWrapper.IUIBoundTableDisplay.DataItem.ItemID;
                        top2Arg.arrItemStateChange[1].newState = true;

                        // Highlight the top 2 spectra
                        CmdChangeHighlightMultipleItems cmd = new CmdChangeHighlightMultipleItems(m_AppManager,
                            top2Arg,
                            m_msPeaksTwoTableWrapper.Id);
                        // The second table's Id goes to the command as its third argument, in
                        // place of the UI component that the other branches look up from the
                        // sender.
                        cmd.Description = Qualitative.Properties.Resources.Cmd_ChangeMultipleHighlights;
                        // The synchronous send means the highlight is fully applied before the
                        // handler returns to the table that raised the event.
                        SendSynchronouslyToAppLayer(cmd);
                    }
                    else
                    {
                        // elevating the non "Highlight Multiple" item's highlight to
                        // the "Highlight Multiple" command.
                        if (m_combinedCompoundTableWrapper.Exists && m_combinedCompoundTableWrapper.MatchSenderObject(sender))
                        {
                            // The one element from the event is wrapped in a one-entry
                            // state-change array, because the multiple-highlight command takes its
                            // input in that form.
                            ItemStateChangeParam highlightMultipleArg = new ItemStateChangeParam();
                            highlightMultipleArg.arrItemStateChange = new ItemStateChange[1];
                            highlightMultipleArg.arrItemStateChange[0].itemId = e.ElementId;
                            highlightMultipleArg.arrItemStateChange[0].newState = true;

                            // The control is looked up by the key "CombinedCompoundTable" in the
                            // panel's Controls collection. If that control does not hold the
                            // focus, no command is built, so the highlight event has no effect at
                            // all.
                            if (m_combinedCompoundTableWrapper.Panel.Controls["CombinedCompoundTable"].ContainsFocus)
                            {
                                bool doLockToolClick = false;

                                // m_PLState is cast to PLState to read the navigation type. The
                                // lock flag is true only in InDepth navigation and false for every
                                // other type.
                                if (((PLState)m_PLState).PresentationNavigationType == NavigationType.InDepth)
                                {
                                    doLockToolClick = true;
                                }

                                // The command receives the UI component resolved from the sender,
                                // so the application layer can tell which view started the change.
                                CmdChangeMultipleHighlight highlightMultipleCmd = new CmdChangeMultipleHighlight(m_AppManager,
                                    highlightMultipleArg,
                                    m_PLMgrUtilities.FindUIComponentFrom_Sender(sender),
                                    doLockToolClick);
                                highlightMultipleCmd.Description = Qualitative.Properties.Resources.Cmd_ChangeMultipleHighlights;
                                SendSynchronouslyToAppLayer(highlightMultipleCmd);

                            }
                        }
                        else
                        {
                            // Highlight the single spectra
                            CmdHighlightDataItem cmd = new CmdHighlightDataItem(m_AppManager, e.ElementId, 
                                m_PLMgrUtilities.FindUIComponentFrom_Sender(sender));
                            // Any sender not matched above reaches this branch, including the
                            // first peaks table and any tree or graphics component. Each produces
                            // a plain single-item highlight of e.ElementId.
                            cmd.Description = Qualitative.Properties.Resources.Cmd_ChangeHighlight;
                            SendSynchronouslyToAppLayer(cmd);
                        }
                    }
                }
                else
                {
                    // Re-posting passes the original sender and arguments unchanged. Because
                    // BeginInvoke does not wait, this call's finally block logs Finish before the
                    // queued call runs and writes its own Start and Finish.
                    UIUpdateHighlightEventHandler d = new UIUpdateHighlightEventHandler(UIComponent_ChangeHighlightEvent);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                // The exception is only traced and shown to the user. It is not rethrown, so the
                // component that raised the event never learns that its request failed.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Handles a request to change the highlight state of several items at once. The per-item
        /// states come straight from e.Items, so the caller decides which items are switched on and
        /// which are switched off.
        /// </summary>
        private void UIComponent_ChangeHighlightManyEvent(Object sender, 
            UIUpdateHighlightManyEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    ItemStateChangeParam HiLitemStateChangeArg = new ItemStateChangeParam();
                    // The same state array is used by both branches below. Only the command type
                    // and its extra arguments differ.
                    HiLitemStateChangeArg.arrItemStateChange = e.Items;

                    // For multi highlight request from CombinedCompoundPane
                    if (m_combinedCompoundTableWrapper.Exists && m_combinedCompoundTableWrapper.MatchSenderObject(sender))
                    {
                        // Unlike the single-item handler, this path has no focus check on the
                        // combined compound table. A multi-item request from that table is always
                        // forwarded, with the lock flag set only in InDepth navigation.
                        bool doLockToolClick = false;

                        if (((PLState)m_PLState).PresentationNavigationType == NavigationType.InDepth)
                        {
                            doLockToolClick = true;
                        }

                        CmdChangeMultipleHighlight highlightMultipleCmd = new CmdChangeMultipleHighlight(m_AppManager,
                            HiLitemStateChangeArg,
                            m_PLMgrUtilities.FindUIComponentFrom_Sender(sender),
                            doLockToolClick);
                        highlightMultipleCmd.Description = Qualitative.Properties.Resources.Cmd_ChangeMultipleHighlights;
                        SendSynchronouslyToAppLayer(highlightMultipleCmd);
                    }
                    else
                    {
                        // Highlight multiple item(s)
                        CmdChangeHighlightMultipleItems cmd = new CmdChangeHighlightMultipleItems(m_AppManager,
                            HiLitemStateChangeArg,
                            m_PLMgrUtilities.FindUIComponentFrom_Sender(sender));
                        // Every sender other than the combined compound table, including unmatched
                        // ones, gets the general multiple-item command together with the UI
                        // component resolved from the sender.
                        cmd.Description = Qualitative.Properties.Resources.Cmd_ChangeMultipleHighlights;
                        SendSynchronouslyToAppLayer(cmd);
                    }
                }
                else
                {
                    UIUpdateHighlightManyEventHandler d = new UIUpdateHighlightManyEventHandler(UIComponent_ChangeHighlightManyEvent);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Toggles the check mark of one data item. The sender is not used for routing, so every
        /// source produces the same command for e.ElementId.
        /// </summary>
        private void UIComponent_ChangeMarkEvent(Object sender,
            UIUpdateMarkEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    // Mark or Unmark the item
                    CmdMarkDataItem cmd = new CmdMarkDataItem(m_AppManager, e.ElementId);
                    cmd.Description = Qualitative.Properties.Resources.Cmd_ChangeCheckmark;
                    // The asynchronous send returns right away. The mark state may still be
                    // unchanged when this handler finishes, unlike the synchronous highlight
                    // handlers above.
                    SendAsyncToAppLayer(cmd);
                }
                else
                {
                    UIUpdateMarkEventHandler d = new UIUpdateMarkEventHandler(UIComponent_ChangeMarkEvent);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Routes a delete request to one of three existing click handlers, chosen by which
        /// component raised it. The sender is passed through and the EventArgs slot is null, so
        /// those click handlers must not depend on their event arguments.
        /// </summary>
        private void UIComponent_DeleteEvent(Object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    // Checking order matters: the integration table is tested first and the first
                    // peaks table second. Every other sender, matched or not, ends up deleting
                    // from the tree, for example the second peaks table or a plot pane.
                    if (m_integrationTableWrapper.MatchSenderObject(sender))
                    {
                        DeletePeak_Click(sender, null);
                    }
                    else if (m_msPeaksOneTableWrapper.MatchSenderObject(sender))
                    {
                        DeleteDeconPeak_Click(sender, null);
                    }
                    else
                    {
                        // Delete a data file from the tree
                        DeleteMenuItem_Click(sender, null);
                    }
                }
                else
                {
                    UIUpdateDeleteEventHandler d = new UIUpdateDeleteEventHandler(UIComponent_DeleteEvent);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Handles a default extraction over selected ranges. For the spectrum, UV and
        /// deconvolution panes, the pane decides the chromatogram type to extract. For the
        /// chromatogram pane, the active mouse tool decides which spectrum extraction command runs
        /// and where the result goes.
        /// </summary>
        private void UIComponent_ExtractDefaultEvent(Object sender, UIGraphicsExtractDefaultEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    // Both the spectrum results pane and the preview pane map to an EIC
                    // extraction. That path's description comes from the "Extract EIC Over Ranges"
                    // toolbar tooltip, while the UV and deconvolution paths use resource strings.
                    if (m_msResultsWrapper.MatchSenderObject(sender) ||
                        m_msPreviewWrapper.MatchSenderObject(sender))
                    {
                        // Ranges (EIC or  No. peaks selection) in Extracted spectra pane
                        ExtractChromOverRanges_Click(ChromType.EIC, 
                                                     e.RangeCollection, 
                                                     e.Item, 
                                                     ultraToolbarsManager1.Tools["Extract EIC Over Ranges"].ToolTipTextResolved);
                    }
                    else if (m_uvResultsWrapper.MatchSenderObject(sender))
                    {
                        // Ranges (UV/MPC or PDA peaks selection) in Extracted spectra pane
                        ExtractChromOverRanges_Click(ChromType.EWC, 
                                                     e.RangeCollection, 
                                                     e.Item, 
                                                     Qualitative.Properties.Resources.Cmd_ExtractEWCOverRanges);
                    }
                    else if (m_deconvolutionResultsWrapper.MatchSenderObject(sender))
                    {
                        // Ranges (Decon peaks selection) in Extracted spectra pane
                        ExtractChromOverRanges_Click(ChromType.ECC, 
                                                     e.RangeCollection, 
                                                     e.Item, 
                                                     Qualitative.Properties.Resources.Cmd_ExtractECCOverRanges);
                    }
                    // difference currently does not have ability to extract spectra
                    // via ranges
                    else if (m_differenceResultsWrapper.MatchSenderObject(sender))
                    {
                    }
                    else if (m_chromResultsWrapper.MatchSenderObject(sender))
                    {
                        // For the chromatogram pane, the four cases are Peaks, RangeSelect,
                        // PanFree, and then any other tool. Only the last case and the second half
                        // of the Peaks case look at whether ranges were supplied.
                        if (m_chromResultsWrapper.IQualPlotControlBase.MouseTool == 
                            MouseTool.Peaks)
                        {
                            // When the presentation state allows chromatogram peak spectrum
                            // extraction, that command is sent with no ranges or item at all. The
                            // ranges in the event are ignored, and the range-based extraction
                            // below is skipped.
                            if (m_PLState.EnableChromPeakSpectExtractMenuItem(null))
                            {
                                // Chrom peak spectrum extraction
                                CmdExtractChromPeakSpectra cmd = new CmdExtractChromPeakSpectra(m_AppManager);
                                cmd.Description = ultraToolbarsManager1.Tools["Chrom Peak Spectrum Extraction"].ToolTipTextResolved;
                                SendAsyncToAppLayer(cmd);
                            }
                            else if (e.RangeCollection.Count > 0)
                            {
                                // Chrom extraction (used for No. Peaks)
                                ExtractedSpectrumDestination extractTo = ExtractedSpectrumDestination.Library;
                                // The destination defaults to Library and becomes Preview only
                                // when the preview pane is open. If that pane is open but hidden
                                // behind another pane, it is first brought forward. For example, a
                                // preview pane that is open but behind the chromatogram pane is
                                // shown first, then receives the spectrum.
                                if (m_PLMgrUtilities.IsOurPaneOpen(m_msPreviewWrapper))
                                {
                                    extractTo = ExtractedSpectrumDestination.Preview;
                                    if (! m_PLMgrUtilities.IsOurPaneOnTop(m_msPreviewWrapper))
                                    {
                                        SpectrumPreviewMenuItem_Show(true, false, false, false);
                                    }

                                }

                                // The item's single data source ID is wrapped in a one-element
                                // array, the form the command takes for its sources. The spectrum
                                // type is always MS here.
                                CmdExtractSpectrum cmd = new CmdExtractSpectrum(
                                    m_AppManager,
                                    e.RangeCollection,
                                    extractTo,
                                    e.Item.ItemID, 
                                    new int [] {e.Item.DataSourceID},
                                    SpecType.MS);
                                cmd.Description = ultraToolbarsManager1.Tools["Chrom Spectrum Extraction"].ToolTipTextResolved;
                                SendAsyncToAppLayer(cmd);
                            }
                        }
                        else if (m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.RangeSelect)
                        {
                            // double extraction
                            CmdExtractSpectrum cmd = new CmdExtractSpectrum(m_AppManager,
                                e.RangeCollection,
                                ExtractedSpectrumDestination.Preview,
                                e.Item.ItemID, 
                                new int [] {e.Item.DataSourceID},
                                SpecType.MS);
                            cmd.Description = ultraToolbarsManager1.Tools["Chrom Spectrum Extraction"].ToolTipTextResolved;
                            // This is the only extraction sent synchronously. It also passes an
                            // extra false argument to the send helper, so the handler waits for
                            // the extraction to finish before returning.
                            SendSynchronouslyToAppLayer(cmd, false);
                        }
                        else if (m_chromResultsWrapper.IQualPlotControlBase.MouseTool == MouseTool.PanFree)
                        {
                            // xyz -> single spectrum extraction 
                            // used for single chrom peaks
                            ExtractedSpectrumDestination extractTo = ExtractedSpectrumDestination.Library;
                            // The PanFree case uses the same destination rule as the Peaks case:
                            // Library unless the preview pane is open, with the pane brought
                            // forward when it is not on top.
                            if (m_PLMgrUtilities.IsOurPaneOpen(m_msPreviewWrapper))
                            {
                                extractTo = ExtractedSpectrumDestination.Preview;

                                if (! m_PLMgrUtilities.IsOurPaneOnTop(m_msPreviewWrapper))
                                {
                                    SpectrumPreviewMenuItem_Show(true, false, false, false);
                                }

                            }
                            CmdExtractSpectrum cmd = new CmdExtractSpectrum(m_AppManager,
                                e.RangeCollection,
                                extractTo,
                                e.Item.ItemID, 
                                new int [] {e.Item.DataSourceID},
                                SpecType.MS);
                            cmd.Description = ultraToolbarsManager1.Tools["Chrom Spectrum Extraction"].ToolTipTextResolved;
                            // Unlike the RangeSelect case, this send is asynchronous, and no check
                            // on the range collection is made before sending.
                            SendAsyncToAppLayer(cmd);
                        }
                        else if (e.RangeCollection != null && e.RangeCollection.Count > 0)
                        {
                            // Chrom extraction (used for No. Peaks)
                            ExtractedSpectrumDestination extractTo = ExtractedSpectrumDestination.Library;
                            if (m_PLMgrUtilities.IsOurPaneOpen(m_msPreviewWrapper))
                            {
                                extractTo = ExtractedSpectrumDestination.Preview;
                                if (! m_PLMgrUtilities.IsOurPaneOnTop(m_msPreviewWrapper))
                                {
                                    SpectrumPreviewMenuItem_Show(true, false, false, false);
                                }

                            }
                            
                            CmdExtractSpectrum cmd = new CmdExtractSpectrum(
                                m_AppManager,
                                e.RangeCollection,
                                extractTo,
                                e.Item.ItemID,
                                new int [] {e.Item.DataSourceID},
                                SpecType.MS);
                            cmd.Description = ultraToolbarsManager1.Tools["Chrom Spectrum Extraction"].ToolTipTextResolved;
                            SendAsyncToAppLayer(cmd);
                        }
                    }
                }
                else
                {
                    UIGraphicsExtractDefaultEventHandler d = new UIGraphicsExtractDefaultEventHandler(UIComponent_ExtractDefaultEvent);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Records a pane's overlaid on or off setting. The handler writes the flag into the saved
        /// window layout for that pane and then updates the matching toolbar check mark, in that
        /// order. Senders outside the five panes listed, such as the difference pane, change
        /// nothing.
        /// </summary>
        private void UIComponent_OverlaidModeEvent(Object sender, UIGraphicsOverlaidModeEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // The boolean maps to the pane mode: true gives OverlaidOn and false gives
                // OverlaidOff. This mapping is worked out before the thread test, so a marshaled
                // call simply repeats it on the UI thread.
                PaneMode newPaneMode = PaneMode.OverlaidOff;
                if (e.OverlaidModeEnabled == true)
                {
                    newPaneMode = PaneMode.OverlaidOn;
                }

                // The layout flag for each pane is stored under that pane's own name:
                // chromatogram, spectra, preview (stored as View), UV and deconvolution. The
                // layout object is reached by casting the presentation layer settings to the
                // layouts interface.
                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    // Set presentation layer state.
                    if (m_chromResultsWrapper.MatchSenderObject(sender))
                    {
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromOverlaid = e.OverlaidModeEnabled;
                        this.SetCheckOn_ChromOverlaidMode(newPaneMode);

                    }
                    else if (m_msResultsWrapper.MatchSenderObject(sender))
                    {
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.SpectraOverlaid = e.OverlaidModeEnabled;
                        this.SetCheckOn_SpectraOverlaidMode(newPaneMode);
                    }
                    else if (m_msPreviewWrapper.MatchSenderObject(sender))
                    {
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ViewOverlaid = e.OverlaidModeEnabled;
                        this.SetCheckOn_ViewOverlaidMode(newPaneMode);
                    }
                    else if (m_uvResultsWrapper.MatchSenderObject(sender))
                    {
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.UVOverlaid = e.OverlaidModeEnabled;
                        this.SetCheckOn_UVOverlaidMode(newPaneMode);
                    }
                    else if (m_deconvolutionResultsWrapper.MatchSenderObject(sender))
                    {
                        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.DeconOverlaid = e.OverlaidModeEnabled;
                        this.SetCheckOn_DeconOverlaidMode(newPaneMode);
                    }
                }
                else
                {
                    UIGraphicsOverlaidModeEventHandler  d = 
                        new UIGraphicsOverlaidModeEventHandler(UIComponent_OverlaidModeEvent);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Keeps the toolbar's mouse-tool check marks in line with the tool chosen in a plot pane.
        /// Choosing range select from any pane also opens the spectrum preview.
        /// </summary>
        private void UIComponent_MouseModeEvent(Object sender, UIGraphicsMouseModeEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    // This step runs before the sender is matched, so range select chosen in any
                    // pane, even an unmatched one, shows the preview pane. Focus is then returned
                    // to the chromatogram plot, not to the pane that raised the event.
                    if (e.MouseMode == MouseTool.RangeSelect)
                    {
                        SpectrumPreviewMenuItem_Show(true, false, true, false);

                        // shift focus back...
                        m_chromResultsWrapper.IQualPlotControlBase.Focus();
                    }

                    // Only the chromatogram, spectra, UV, deconvolution and difference panes have
                    // their check marks updated. The preview pane is not in this chain, so its
                    // mouse tool changes leave the toolbar as it is.
                    if (m_chromResultsWrapper.MatchSenderObject(sender))
                    {
                        // Chrom Mouse Tool
                        this.SetCheckOn_ChromMouseTool(e.MouseMode);
                    }
                    else if (m_msResultsWrapper.MatchSenderObject(sender))
                    {
                        // Spectra Mouse Tool
                        this.SetCheckOn_SpectraMouseTool(e.MouseMode);
                    }
                    else if (m_uvResultsWrapper.MatchSenderObject(sender))
                    {
                        // UV/PDA Mouse Tool
                        this.SetCheckOn_UVMouseTool(e.MouseMode);
                    }
                    else if (m_deconvolutionResultsWrapper.MatchSenderObject(sender))
                    {
                        // Decon Results Mouse Tool
                        this.SetCheckOn_DeconvolutionMouseTool(e.MouseMode);
                    }
                    else if (m_differenceResultsWrapper.MatchSenderObject(sender))
                    {
                        // Difference Results Mouse Tool
                        this.SetCheckOn_DifferenceMouseTool(e.MouseMode);
                    }
                }
                else
                {
                    UIGraphicsMouseModeEventHandler  d =
                        new UIGraphicsMouseModeEventHandler(UIComponent_MouseModeEvent);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Sends a manual integration of one peak, chosen by pane. A chromatogram edit passes both
        /// start and end X and Y values. A deconvolution edit passes only startX and endX, so its Y
        /// values are dropped. Other senders are ignored.
        /// </summary>
        private void UIComponent_ManualIntegrationEvent(Object sender, UIGraphicsManualIntegrationEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    if (m_chromResultsWrapper.MatchSenderObject(sender))
                    {
                        // Manually change one chrom peak
                        CmdManuallyIntegrateChromatogram cmd = new CmdManuallyIntegrateChromatogram(m_AppManager, e.ItemId,
                            e.startX, e.startY, e.endX, e.endY);
                        cmd.Description = Qualitative.Properties.Resources.Cmd_ManuallyIntegrate;
                        SendAsyncToAppLayer(cmd);
                    }
                    else if (m_deconvolutionResultsWrapper.MatchSenderObject(sender))
                    {
                        // Manually change one decon peak
                        CmdManuallyChangeDeconPeaks cmd = new CmdManuallyChangeDeconPeaks(m_AppManager, e.ItemId, e.startX,
                            e.endX);
                        cmd.Description = Qualitative.Properties.Resources.Cmd_ManuallyIntegrate;
                        SendAsyncToAppLayer(cmd);
                    }
                }
                else
                {
                    UIGraphicsManualIntegrationEventHandler d =
                        new UIGraphicsManualIntegrationEventHandler(UIComponent_ManualIntegrationEvent);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Applies a threshold dragged on a plot, but only when e.ChangeThreshold is true. The
        /// target item is not in the event. It is read from the right-click menu of the sending
        /// pane, whose "Graphical Peak Threshold" button carries the context-menu arguments as its
        /// tag.
        /// </summary>
        private void UIComponent_AdjustPeakThresholdEvent(Object sender, UIGraphicsAdjustPeakThresholdEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    if (e.ChangeThreshold == true)
                    {
                        // right-click context menu of active panel
                        PopupMenuTool panelTool = null;
                        // The popup menu is chosen by sender: the chromatogram pane, the spectrum
                        // pane or the deconvolution pane. For any other sender, panelTool stays
                        // null and nothing is sent.
                        if (m_chromResultsWrapper.MatchSenderObject(sender))
                        {
                            // Chrom Results pane
                            panelTool = ultraToolbarsManager1.Tools["ChromResultsPopupMenu"] as PopupMenuTool;

                        }
                        else if (m_msResultsWrapper.MatchSenderObject(sender))
                        {
                            // Spectrum Results pane
                            panelTool = ultraToolbarsManager1.Tools["SpectrumResultsPopupMenuTool"] as PopupMenuTool;

                        }
                        else if (m_deconvolutionResultsWrapper.MatchSenderObject(sender))
                        {
                            // Decon Results pane
                            panelTool = ultraToolbarsManager1.Tools["UVResultsPopupMenuTool"] as PopupMenuTool;

                        }

                        // a right mouse click deposits the focus on the pane control
                        // and the PopupMenuTool is the right-click context menu of all plot controls
                        if (panelTool != null)
                        {
                            // The button is found by key inside the chosen popup menu. Its
                            // ToolTipTextResolved also becomes the command's description further
                            // down.
                            ButtonTool graphicalPeakThresholdTool = panelTool.Tools["Graphical Peak Threshold"] as ButtonTool;

                            // The button's shared Tag is cast to IUIMenuTag, and its stored
                            // context-menu arguments are cast with as to the plot variant. The
                            // data item from those arguments names the item whose threshold
                            // changes.
                            UIDisplayPlotContextMenuEventArgs dataCtx =
                                ((graphicalPeakThresholdTool.SharedProps.Tag as IUIMenuTag).UIDisplayContextMenuEventArgs) as UIDisplayPlotContextMenuEventArgs;

                            // The new threshold from the event is passed through unchanged,
                            // together with the ID of the item taken from the context menu.
                            CmdSetPeakDisplayThreshold cmd = new CmdSetPeakDisplayThreshold(m_AppManager, dataCtx.DataItem.ItemID, e.NewThreshold);

                            // Now set the new threshold in Ultra app layer
                            cmd.Description = graphicalPeakThresholdTool.ToolTipTextResolved;
                            SendAsyncToAppLayer(cmd);
                        }
                    }
                }
                else
                {
                    // Unlike the other handlers, this one marshals through an anonymous
                    // MethodInvoker that captures sender and e. BeginInvoke therefore needs no
                    // argument array.
                    MethodInvoker d = delegate { UIComponent_AdjustPeakThresholdEvent(sender, e); };
                    this.BeginInvoke(d);
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Forwards a change to which peaks are highlighted within one element. e.ElementId names
        /// the element and e.Items carries the per-peak states. The send is synchronous, so the
        /// highlight is applied before the plot that raised the event continues.
        /// </summary>
        private void UIComponent_HighlightPeaks(Object sender, UIDisplayHighlightPeaksEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    ItemStateChangeParam peakStateChangeArgs = new ItemStateChangeParam();
                    peakStateChangeArgs.arrItemStateChange = e.Items;

                    CmdChangeHighlightPeaks cmd = new CmdChangeHighlightPeaks(
                        m_AppManager,
                        e.ElementId, 
                        peakStateChangeArgs,
                        m_PLMgrUtilities.FindUIComponentFrom_Sender(sender));
                    cmd.Description = Qualitative.Properties.Resources.Cmd_ChangePeakHighlight;
                    SendSynchronouslyToAppLayer(cmd);
                }
                else
                {
                    UIUpdateHighlightPeaksEventHandler d = new UIUpdateHighlightPeaksEventHandler(UIComponent_HighlightPeaks);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Switches the data view to the organization carried in the event. The description always
        /// comes from the "Analysis Centric State" tool's tooltip, whichever organization was
        /// picked, and the command is sent asynchronously.
        /// </summary>
        private void UIComponent_OrganizationChangedEvent(Object sender, UIViewOrganizationChangedEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                if (! m_treeviewWrapper.Panel.InvokeRequired)
                {
                    CmdSwitchDataView cmd = new CmdSwitchDataView(m_AppManager, e.Organization);
                    cmd.Description = ultraToolbarsManager1.Tools["Analysis Centric State"].ToolTipTextResolved;
                    SendAsyncToAppLayer(cmd);
                }
                else
                {
                    UIViewOrganizationChangedEventHandler d = new UIViewOrganizationChangedEventHandler(UIComponent_OrganizationChangedEvent);
                    this.BeginInvoke(d, new object[] {sender, e});
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        #endregion

    }
    #endregion

}
