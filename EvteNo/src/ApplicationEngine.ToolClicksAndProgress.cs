/*
 * Routes toolbar clicks from the MS/MS spectrum window and the compound table to plot and table
 * helpers, choosing the action by the tool's string key. Where a button toggles the spectrum
 * layout, the new state is written to the presentation-layer window layout and also applied to the
 * plot. Application progress events are fed to a dual progress bar, which is shown when any item
 * reports a starting stage and is rebuilt if it has been disposed. The progress and cancel
 * handlers re-post themselves to the main window's thread with BeginInvoke, so their real work
 * runs only where InvokeRequired is false.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class ApplicationEngine
    {
        #region Toolbar Events
        /// <summary>
        /// Does nothing when the MS/MS spectrum wrapper does not exist, so clicks that arrive
        /// before that window is built are dropped silently. Keys must match exactly, including the
        /// " - MsMsSpectra" suffix, or they fall through to the default case.
        /// </summary>
        internal void MsMsSpectrumWindow_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (m_mainWindow.MSMSSpectrumWrapper.Exists)
                {

                try
                {

                    switch (e.Tool.Key)
                    {

                        case "Autoscale X - MsMsSpectra":
                            UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper, PlotAutoscaleMode.AutoscaleX);
                            break;

                        case "Autoscale Y - MsMsSpectra":
                            UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper, PlotAutoscaleMode.AutoscaleY);
                            break;

                        case "Autoscale X and Y - MsMsSpectra":
                            UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper, PlotAutoscaleMode.AutoscaleBoth);
                            break;

                        case "Unzoom - MsMsSpectra":
                            UIMenuProcessingUtility.UnzoomMenuItem_Click(m_mainWindow.MSMSSpectrumWrapper);
                            break;

                        case "Overlaid mode - MsMsSpectra":
                            {
                                // The layout flag is written before the pane mode changes, so the
                                // stored layout already holds the new choice if the pane update
                                // throws into the catch below.
                                m_PLState.PSetPresentationLayer.QualWindowLayout.MsMsSpectraOverlaid = true;
                                UIMenuProcessingUtility.OverlaidModeButton_Clicked(m_mainWindow.MSMSSpectrumWrapper, PaneMode.Overlaid);
                            }
                            break;

                        case "List mode - MsMsSpectra":
                            {
                                m_PLState.PSetPresentationLayer.QualWindowLayout.MsMsSpectraOverlaid = false;
                                UIMenuProcessingUtility.OverlaidModeButton_Clicked(m_mainWindow.MSMSSpectrumWrapper, PaneMode.List);
                            }
                            break;

                        case "Autoscale Box Zoom - MsMsSpectra":
                            {
                                // The tool behind this key must be a StateButtonTool. Its Checked
                                // value is stored in the layout and passed to the plot, which
                                // keeps the two in step.
                                StateButtonTool st = e.Tool as StateButtonTool;
                                bool isChecked = st.Checked;
                                m_PLState.PSetPresentationLayer.QualWindowLayout.MsMsSpectraAutoscaleBoxZoom = isChecked;
                                UIMenuProcessingUtility.AutoscaleBoxZoomMenuItem_Click(m_mainWindow.MSMSSpectrumWrapper, isChecked);
                            }
                            break;

                        case "Linked Y-axis Mode - MsMsSpectra":
                            {
                                StateButtonTool st = e.Tool as StateButtonTool;
                                bool isChecked = st.Checked;
                                m_PLState.PSetPresentationLayer.QualWindowLayout.MsMsSpectraLinkedYAxis = isChecked;
                                UIMenuProcessingUtility.LinkedYAxisMenuItem_Click(m_mainWindow.MSMSSpectrumWrapper, isChecked);
                            }
                            break;

                        case "Print Visible Plots - MsMsSpectra":
                            {
                                PrintWindowMenu_Click(e.Tool.Key);
                            }
                            break;

                        // The three mouse-tool keys differ only in the MouseTool value passed on,
                        // and that value becomes the plot's active mouse tool.
                        case "Range Select Mouse Tool - MsMsSpectra":
                            MouseToolStateButton_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper, MouseTool.RangeSelection);
                            break;

                        case "Annotation Mouse Tool - MsMsSpectra":
                            MouseToolStateButton_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper, MouseTool.AnnotationCreation);
                            break;

                        case "Delta Mass Caliper Mouse Tool - MsMsSpectra":
                            MouseToolStateButton_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper, MouseTool.DmsCreation);
                            break;

                        case "Select All Annotations - MsMsSpectra":
                            SelectAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper);
                            break;

                        // Each caliper key calls the same helper with the same arguments as its
                        // annotation counterpart, so both keys behave identically here.
                        case "Select All Calipers - MsMsSpectra":
                            SelectAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper);
                            break;

                        case "Delete Selected Annotations - MsMsSpectra":
                            DeleteAnnotationMenuItem_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper);
                            break;

                        case "Delete Selected Calipers - MsMsSpectra":
                            DeleteAnnotationMenuItem_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper);
                            break;

                        case "Delete All Annotations - MsMsSpectra":
                            DeleteAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper);
                            break;

                        case "Delete All Calipers - MsMsSpectra":
                            DeleteAllAnnotationMenuItem_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper);
                            break;

                        case "Annotation Properties - MsMsSpectra":
                            AnnotationPropertiesMenuItem_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper);
                            break;

                        case "Caliper Properties - MsMsSpectra":
                            AnnotationPropertiesMenuItem_Clicked(sender, e, m_mainWindow.MSMSSpectrumWrapper);
                            break;

                        default:
                            // An unrecognised key is reported to the user by its key text rather
                            // than ignored.
                            MessageBox.Show(e.Tool.Key + " not implemented");
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions from any case land here, including those that
                    // MouseToolStateButton_Clicked traces and rethrows. They are traced and shown
                    // to the user, so the toolbar event itself does not throw.
                    Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }
            }
        }



        /// <summary>
        /// Unlike the MS/MS handler, this one does not check whether the compound table wrapper
        /// exists, and it has no default case, so unknown keys are silently ignored.
        /// </summary>
        internal void CompoundWindow_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                switch (e.Tool.Key)
                {
                    case "Auto Show Columns - Compound":
                        AutoShowColumnsMenuItem_Clicked(sender, e, m_mainWindow.CompoundTableWrapper);
                        break;

                    case "Hide Empty Columns - Compound":
                        HideEmptyColumnsMenuItem_Clicked(sender, e, m_mainWindow.CompoundTableWrapper);
                        break;

                    case "Print - Table":
                        // The raw tool key is passed on, so PrintWindowMenu_Click must recognise
                        // "Print - Table" as well as the MS/MS print key.
                        PrintWindowMenu_Click(e.Tool.Key);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
        }

        /// <summary>
        /// Changes the plot's mouse tool only when the wrapper exists. The sender and event
        /// arguments are not used. Errors are traced here and rethrown so the calling click handler
        /// can show them.
        /// </summary>
        private void MouseToolStateButton_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper, MouseTool newTool)
        {
            try
            {
                if (wrapper.Exists)
                    wrapper.IQualPlotControlBase.MouseTool = newTool;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }

        #endregion

        #region Command Execution Notification Events and Methods

        // After an action item has been processed, refresh the annotation and caliper
        // toolbars and the cursor.
        internal void ToolbarStateUpdate_AfterActionItemProcessing(object sender, EventArgs e)
        {
            try
            {
                UltraToolbar ultraToolbarMain = m_mainWindow.tbMgrMainWindow.Toolbars["MainToolbarUltraToolbar"];

                // The annotation and caliper toolbars are refreshed before the cursor. Exceptions
                // are rethrown unchanged, so they reach whoever raised the event.
                UpdateUIComponentAnnotationCaliperToolbars();
                m_PLState.UpdateCursor();
            }
            catch (Exception)
            {
                throw;
            }
        }


        #endregion

        #region Application Progress Event Handlers and Methods

        /// <summary>
        /// This method manages the application's progress bar.
        /// </summary>
        void OnAppProgressEvent(Object sender, AppProgressEventArgs eventArgs)
        {
            // The finally block writes the finish trace on every path. A marshalled event
            // therefore logs it twice: once on the calling thread and once when the re-posted call
            // runs on the UI thread.
            try
            {
                try
                {

                    if (m_mainWindow.InvokeRequired == false)
                    {
                        // Every event reaches the progress bar, even while it is hidden, before
                        // the code decides whether to show it.
                        m_ProgressBar.ProcessAppProgressEvent(eventArgs);

                        // Determine whether to start the progress bar or stop it.
                        bool startProgressBar = false;

                        // Only a Starting item sets the flag, and nothing clears it again. For
                        // items [DataArrived, Starting, Finishing] the flag ends true, and one
                        // Starting item anywhere in the list is enough.
                        foreach (AppProgressItem item in eventArgs.AppProgressItems)
                        {
                            switch (item.ProgressStage)
                            {
                                case ProgressStage.Starting:
                                    startProgressBar = true;
                                    break;

                                case ProgressStage.DataArrived:
                                    continue;
                                case ProgressStage.Finishing:
                                    continue;
                                default:
                                    continue;
                            }
                        }

                        // This path can only show the bar. A Finishing item does not hide it here,
                        // and a bar that is already visible is left alone.
                        if (startProgressBar == true && m_ProgressBar.Visible == false)
                        {
                            // If the progress bar has been disposed, a new one is created and shown.
                            try
                            {
                                m_ProgressBar.Show(m_mainWindow);
                            }
                            catch (ObjectDisposedException)
                            {
                                // The replacement bar has not seen any events yet. It is wired to
                                // the cancel handler and given the current event before it is
                                // shown, so it opens with the current progress rather than empty.
                                m_ProgressBar = new DualProgressBar(m_mainWindow.Icon);
                                m_ProgressBar.HelpNamespace = string.Empty;
                                m_ProgressBar.CancelButtonEvent += new DualProgressBar.DualProgressBarEventHandler(OnProgressBar_CancelButtonClick);
                                m_ProgressBar.ProcessAppProgressEvent(eventArgs);
                                m_ProgressBar.Show(m_mainWindow);
                            }

                        }
                    }
                    else
                    {
                        // Calling a method to avoid passing the dangerous "this" to some threads 
                        AppProgressEventHandler ev = new AppProgressEventHandler(OnAppProgressEvent);

                        try
                        {
                            // BeginInvoke queues the call and returns without waiting, so the
                            // worker thread is not blocked. The queued call re-enters this method
                            // on the UI thread, where InvokeRequired is false. If queuing fails,
                            // the error is traced and shown.
                            m_mainWindow.BeginInvoke(ev, sender, eventArgs);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                            DisplayUserMessage.Show(ex);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Catches failures from the UI-thread path, such as a progress bar call that
                    // throws anything other than ObjectDisposedException, and shows them to the
                    // user instead of letting them escape the event.
                    Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }

        }

        /// <summary>
        /// Invoked when the cancel button on the progress bar is pressed.
        /// </summary>
        void OnProgressBar_CancelButtonClick(Object sender, EventArgs e)
        {
            try
            {
                // Uses the same marshalling pattern as the progress handler, so the running
                // command is cancelled only from the UI thread.
                if (m_mainWindow.InvokeRequired == false)
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);
                    // Asks the application logic to cancel whichever command is currently
                    // executing. The progress bar is not hidden or reset here.
                    m_appLogic.CancelCurrentlyExecutingCommand();
                }
                else
                {
                    // Calling a method to avoid passing the dangerous "this" to some threads
                    DualProgressBar.DualProgressBarEventHandler ev = new DualProgressBar.DualProgressBarEventHandler(OnProgressBar_CancelButtonClick);

                    try
                    {
                        m_mainWindow.BeginInvoke(ev, sender, e);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                        DisplayUserMessage.Show(ex);
                    }
                }

            }
            catch (MSDAApplicationException msde)
            {
                // Application exceptions get their own catch block, but they are traced and shown
                // in the same way as the general case below.
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, msde.Message);
                DisplayUserMessage.Show(msde);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
                DisplayUserMessage.Show(ex);
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
            }
        }
        #endregion
    }
}
