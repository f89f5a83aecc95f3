/*
 * Keeps the form's toolbar tools in step with the application's state. An idle-time handler walks
 * each pane's toolbar and sets tools enabled, checked or captioned from the pane wrappers,
 * delegating most of the rules to m_PLState. It also asks the application manager to refresh
 * memory status at most once every 15 seconds. Failures in the toolbar work are counted in
 * m_countAsserts_OnIdleEvent, and that work stops once the count reaches
 * m_countAssertsMax_OnIdleEvent, while the memory check keeps running. The remaining methods show
 * or hide annotation and caliper toolbars for a chosen mouse tool, and check the matching
 * chromatogram mouse-tool button while the toolbar manager's events are turned off.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This is the main form of the Qualitative Analysis application.
    /// </summary>
    /// <remarks>The Qualitative Analysis application is an ultra toolbar and dock window layout that acts as
    /// a container for the display components of the application.
    /// This main form contains the event handlers.
    /// </remarks>
    internal partial class QualForm : Form
    {
        #region ToolbarStateUpdate_OnIdleEvent
        /// <summary>
        /// Update the toolbars to show the correct checked state, for IUICompoundTableNavigationWrapper.
        /// </summary>
        /// <param name="sender">Toolbar being updated.</param>
        /// <param name="e">Contains no event data.</param>
        /// <remarks>
        /// This event handler is called when application has free time as determined by .NET
        /// and calls the PLMgr to update the toolbar icons checked state.
        /// .NET called this method on the main thread.
        /// </remarks>
        private void ToolbarStateUpdate_OnIdleEvent(object sender, EventArgs e)
        {
            // Holds the toolbar currently being updated, so the outer catch can put its Key into
            // the failure message. Each section that looks up a toolbar reassigns it first.
            // Sections that don't, such as the compound table, cursor and memory sections, leave
            // the previous toolbar in place.
            UltraToolbar tempToolbar = null;
            try
            {
                // Toolbar refresh runs only while the failure count is below the limit. Each
                // failure caught below raises the count by one. For example, with a limit of 3,
                // the count is 3 after the third failing pass, 3 < 3 is false, and later idle
                // calls skip straight to the memory check.
                if (m_countAsserts_OnIdleEvent < m_countAssertsMax_OnIdleEvent)
                {
                    #region Update Main Toolbar (Menu Bar)
                    // Sets the checked state of the pane entries in the main menu bar, so each
                    // entry shows whether its pane is open.
                    try
                    {
                        tempToolbar = ultraToolbarsManager1.Toolbars["MainToolbarUltraToolbar"];

                        // Walks every registered wrapper. Wrappers that are null, or whose
                        // DisplayMenuKey is null or empty, have no menu tool to update and are
                        // skipped.
                        foreach (IUIWrapper item in m_PLMgrUtilities.IUIWrappers.Values)
                        {
                            if (item != null && item.DisplayMenuKey != null && item.DisplayMenuKey.Length != 0)
                            {
                                // The check follows whether the wrapper's pane is currently open,
                                // as reported by m_PLMgrUtilities. Closing a pane therefore
                                // unchecks its menu entry on the next idle pass.
                                SetCheckOn_ToolbarStateButton(this.ultraToolbarsManager1,
                                    item.DisplayMenuKey,
                                    m_PLMgrUtilities.IsOurPaneOpen(item));
                            }
                        }

                        // The "Run Settings" tool's caption and tooltip both show the run list's
                        // selected item text. They are refreshed on every pass, so they follow
                        // selection changes without a separate event.
                        ToolBase runSettingsTool = this.ultraToolbarsManager1.Tools["Run Settings"];
                        runSettingsTool.SharedProps.Caption =
                            this.runListBox.SelectedItem_String;
                        runSettingsTool.SharedProps.ToolTipText =
                            this.runListBox.SelectedItem_String;
                    }
                    catch (Exception)
                    {
                        // Every section's catch rethrows the exception unchanged. A failure in any
                        // section therefore ends the whole pass and reaches the outer handler, and
                        // the sections after it are not updated on that pass.
                        throw;
                    }
                    #endregion
                    #region Update Settings Toolbar (Method and Analysis Settings Panes)
                    try
                    {
                        // The settings editor toolbar has three tools: Reset, Save and Run
                        // Operations. m_PLState decides whether each is enabled. Reset and Run are
                        // judged against the method editor wrapper; Save takes only the tool.
                        tempToolbar = this.settingsEditorToolbarMgr.Toolbars["settingsEditorToolbar"];

                        this.m_PLState.EnableSettingsResetMenuItem(
                            tempToolbar.Tools["Reset Settings - Settings"],
                            m_methodEditorWrapper);

                        this.m_PLState.EnableMethodSaveMenuItem(
                            tempToolbar.Tools["Save Settings - Settings"]);

                        ToolBase runSettingsTool2 =
                            tempToolbar.Tools["Run Operations Settings - Settings"];
                        this.m_PLState.EnableSettingsRunMenuItem(
                            runSettingsTool2,
                            m_methodEditorWrapper);
                        // The run operations tool shows the same selected run text as the main
                        // toolbar's "Run Settings" tool.
                        runSettingsTool2.SharedProps.Caption =
                            this.runListBox.SelectedItem_String;
                        runSettingsTool2.SharedProps.ToolTipText =
                            this.runListBox.SelectedItem_String;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    #endregion
                    #region Update Method Run Toolbar, dynamically set reload analysis tool
                    // The reload-analysis tool's enabled state is left untouched while m_PLState
                    // reports a message outstanding.
                    if (!m_PLState.MessageOutstanding)
                    {
                        try
                        {
                            tempToolbar = this.ultraToolbarsManager1.Toolbars["MainToolbarUltraToolbar"];
                            this.m_PLState.EnableAnalysisReloadMenuItem(
                                tempToolbar.Tools["Reload Analysis"]);
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                    #endregion
                    // If application is currently processing a user action, then skip checking
                    // toolparent state until user action completes
                    if (!m_PLState.MessageOutstanding)
                    {
                        #region Update Combined Compound Table Toolbars ( End of quantitation results)
                        try
                        {
                            // Both combined-compound navigation buttons are disabled when the pane
                            // doesn't exist or exposes no navigation interface. Otherwise each
                            // button follows the matching availability flag, so on the first
                            // compound Previous is off and Next is on.
                            if (m_combinedCompoundTableWrapper.Exists)
                            {
                                IUICompoundTableNavigation combinedIUINav = m_combinedCompoundTableWrapper.IUICompoundTableNavigation;
                                // A pane can exist without a navigation interface; that case is
                                // treated the same as no pane.
                                if (combinedIUINav == null)
                                {
                                    compoundTableToolbarMgr.Tools["Previous Compound - Combined Compound"].SharedProps.Enabled = false;
                                    compoundTableToolbarMgr.Tools["Next Compound - Combined Compound"].SharedProps.Enabled = false;
                                }
                                else
                                {
                                    compoundTableToolbarMgr.Tools["Previous Compound - Combined Compound"].SharedProps.Enabled = combinedIUINav.IsPreviousCompoundAvailable;
                                    compoundTableToolbarMgr.Tools["Next Compound - Combined Compound"].SharedProps.Enabled = combinedIUINav.IsNextCompoundAvailable;
                                }
                            }
                            else
                            {
                                compoundTableToolbarMgr.Tools["Previous Compound - Combined Compound"].SharedProps.Enabled = false;
                                compoundTableToolbarMgr.Tools["Next Compound - Combined Compound"].SharedProps.Enabled = false;

                            }
                        }
                        catch
                        {
                            throw;
                        }
                        #endregion
                        #region Update Spectra Toolbar
                        try
                        {
                            // This section runs only when the spectra pane exists. If it doesn't,
                            // the spectra tools keep whatever state they were last given.
                            if (m_msResultsWrapper.Exists)
                            {
                                tempToolbar = this.spectraToolbarMgr.Toolbars["spectraToolbar"];

                                // Both the Next and Prev plot tools go through
                                // EnableNextPlotMenuItem with the same plot control.
                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Next Plot - Spectra"],
                                    m_msResultsWrapper.IQualPlotControlBase);

                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Prev Plot - Spectra"],
                                    m_msResultsWrapper.IQualPlotControlBase);

                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Unzoom - Spectra"],
                                    m_msResultsWrapper.IQualPlotControlBase.CanUnzoomStep);

                                // Printing visible plots is enabled only when at least one plot is
                                // visible, and a null array counts as none. For example,
                                // VisiblePlots {0, 2} enables the tool, while null or an empty
                                // array disables it.
                                int[] visiblePlotIndexes = m_msResultsWrapper.IUIGraphicsDisplay.VisiblePlots;
                                bool visplots = visiblePlotIndexes != null && visiblePlotIndexes.Length > 0;
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Print Visible Plots - Spectra"],
                                    visplots);

                                // "Scale Each within X Range" is enabled only when
                                // RetrieveSelectedRanges(0) returns at least one range, so the
                                // user has to select a range first.
                                if (m_msResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0).Count > 0)
                                {
                                    this.m_PLState.EnableGenericMenuItem(
                                        tempToolbar.Tools["Scale Each within X Range - Spectra"],
                                        true);
                                }
                                else
                                {
                                    this.m_PLState.EnableGenericMenuItem(
                                        tempToolbar.Tools["Scale Each within X Range - Spectra"],
                                        false);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                        #region Update Chromatogram Toolbar
                        try
                        {
                            // The chromatogram toolbar follows the same pattern as the spectra
                            // one: plot navigation, unzoom, print-visible and scale-within-range,
                            // each enabled from the chromatogram wrapper.
                            if (m_chromResultsWrapper.Exists)
                            {
                                tempToolbar = this.chromToolbarMgr.Toolbars["chromToolbar"];

                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Next Plot Chrom"],
                                    m_chromResultsWrapper.IQualPlotControlBase);

                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Prev Plot Chrom"],
                                    m_chromResultsWrapper.IQualPlotControlBase);

                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Unzoom - chrom"],
                                    m_chromResultsWrapper.IQualPlotControlBase.CanUnzoomStep);

                                int[] visiblePlotIndexes = m_chromResultsWrapper.IUIGraphicsDisplay.VisiblePlots;
                                bool visplots = visiblePlotIndexes != null && visiblePlotIndexes.Length > 0;
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Print Visible Plots - Chrom"],
                                    visplots);

                                if (m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0).Count > 0)
                                {
                                    this.m_PLState.EnableGenericMenuItem(
                                        tempToolbar.Tools["Scale Each within X Range - Chrom"],
                                        true);
                                }
                                else
                                {
                                    this.m_PLState.EnableGenericMenuItem(
                                        tempToolbar.Tools["Scale Each within X Range - Chrom"],
                                        false);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                        #region Update View Toolbar - MS View
                        try
                        {
                            // The MS preview toolbar has no scale-within-range tool. Only plot
                            // navigation, print-visible and unzoom are set here.
                            if (m_msPreviewWrapper.Exists)
                            {
                                tempToolbar = this.viewToolbarMgr.Toolbars["viewToolbar"];

                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Next Plot - View"],
                                    m_msPreviewWrapper.IQualPlotControlBase);

                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Prev Plot - View"],
                                    m_msPreviewWrapper.IQualPlotControlBase);

                                int[] visiblePlotIndexes = m_msPreviewWrapper.IUIGraphicsDisplay.VisiblePlots;
                                bool visplots = visiblePlotIndexes != null && visiblePlotIndexes.Length > 0;
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Print Visible Plots - View"],
                                    visplots);

                                this.m_PLState.EnableGenericMenuItem(tempToolbar.Tools["Unzoom - View"],
                                    m_msPreviewWrapper.IQualPlotControlBase.CanUnzoomStep);
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                        #region Update Spectra Toolbar - UV View
                        try
                        {
                            // The UV toolbar has the same set of tools as the MS preview toolbar,
                            // driven by the UV results wrapper.
                            if (m_uvResultsWrapper.Exists)
                            {
                                tempToolbar = this.uvToolbarMgr.Toolbars["uvToolbar"];

                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Next Plot - UV"],
                                    m_uvResultsWrapper.IQualPlotControlBase);

                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Prev Plot - UV"],
                                    m_uvResultsWrapper.IQualPlotControlBase);

                                int[] visiblePlotIndexes = m_uvResultsWrapper.IUIGraphicsDisplay.VisiblePlots;
                                bool visplots = visiblePlotIndexes != null && visiblePlotIndexes.Length > 0;
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Print Visible Plots - UV"],
                                    visplots);

                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Unzoom - UV"],
                                    m_uvResultsWrapper.IQualPlotControlBase.CanUnzoomStep);
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                        #region Update Deconvolution Results Toolbar
                        try
                        {
                            // The deconvolution toolbar adds a Mirror Plot tool to the usual
                            // navigation, print, and scale-within-range tools.
                            if (m_deconvolutionResultsWrapper.Exists)
                            {
                                tempToolbar = this.deconToolbarMgr.Toolbars["deconToolbar"];

                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Next Plot - Decon"],
                                    m_deconvolutionResultsWrapper.IQualPlotControlBase);

                                this.m_PLState.EnableNextPlotMenuItem(
                                    tempToolbar.Tools["Prev Plot - Decon"],
                                    m_deconvolutionResultsWrapper.IQualPlotControlBase);

                                int[] visiblePlotIndexes = m_deconvolutionResultsWrapper.IUIGraphicsDisplay.VisiblePlots;
                                bool visplots = visiblePlotIndexes != null && visiblePlotIndexes.Length > 0;
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Print Visible Plots - Decon"],
                                    visplots);

                                int xcount = m_deconvolutionResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0).Count;
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Scale Each within X Range - Decon"],
                                    xcount > 0);

                                // Mirror Plot is enabled only when exactly two plots are selected:
                                // 2 selected enables it, while 1 or 3 disables it. If the wrapper
                                // is not a UIWrapperDeconvolutionResults, the as-cast gives null
                                // and reading SelectedPlots throws into the outer handler.
                                int[] selectedPlots = (m_deconvolutionResultsWrapper as UIWrapperDeconvolutionResults).SelectedPlots;
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Mirror Plot - Decon"],
                                    selectedPlots.Length == 2);
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                        #region Update DeconMirror Toolbar
                        try
                        {
                            if (m_deconvolutionMirrorWrapper.Exists)
                            {
                                // The mirror toolbar's Difference and Offset buttons are state
                                // buttons, so both their enabled and checked states are set here.
                                tempToolbar = this.deconMirrorToolbarMgr.Toolbars["deconMirrorToolbar"];
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Unzoom - DeconMirror"],
                                    m_deconvolutionMirrorWrapper.IQualPlotControlBase.CanUnzoomStep);

                                // The Difference button is enabled only when the mirror display
                                // reports that it has data.
                                StateButtonTool differenceBetweenButton = tempToolbar.Tools["Difference - DeconMirror"] as StateButtonTool;
                                this.m_PLState.EnableGenericMenuItem(
                                    differenceBetweenButton,
                                    m_deconvolutionMirrorWrapper.IUIUpdateDisplay.HasData());

                                int[] diffPlots = m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.VisiblePlots;
                                // Difference is checked exactly when three plots are visible. For
                                // example, 3 visible checks it, and 2 visible or null unchecks it.
                                differenceBetweenButton.Checked = diffPlots != null && diffPlots.Length == 3;

                                // Uses the same visible-plot array for the print tool: any visible
                                // plot enables printing.
                                bool visplots = diffPlots != null && diffPlots.Length > 0;
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Print Visible Plots - DeconMirror"],
                                    visplots);

                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Invert Plots - DeconMirror"],
                                    m_deconvolutionMirrorWrapper.IUIUpdateDisplay.HasData());

                                // Offset Plots is enabled from the Difference button's checked
                                // state set just above. This step must stay after the check is
                                // computed, or it would read the previous pass's value.
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Offset Plots - DeconMirror"],
                                    differenceBetweenButton.Checked);

                                StateButtonTool offsetPlotButton = tempToolbar.Tools["Offset Plots - DeconMirror"] as StateButtonTool;
                                // Offset's checked state mirrors the wrapper's OffsetXAxes flag.
                                // The as-cast assumes the wrapper is a
                                // UIWrapperDeconvolutionMirrorPlot; if it is not, a null
                                // dereference goes to the outer handler.
                                offsetPlotButton.Checked = (m_deconvolutionMirrorWrapper as UIWrapperDeconvolutionMirrorPlot).OffsetXAxes;
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                        #region Update DifferenceResults Display Toolbar
                        try
                        {
                            // The difference toolbar only has its unzoom tool refreshed.
                            if (m_differenceResultsWrapper.Exists)
                            {
                                tempToolbar = this.differenceToolbarMgr.Toolbars["differenceToolbar"];
                                this.m_PLState.EnableGenericMenuItem(
                                    tempToolbar.Tools["Unzoom - Difference"],
                                    m_differenceResultsWrapper.IQualPlotControlBase.CanUnzoomStep);
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                        #region Update FormulaCalculator Toolbar
                        try
                        {
                            // The formula and mass calculators share one try block. If the formula
                            // calculator part throws, the mass calculator's Run tool is not
                            // updated on that pass.
                            if (m_formulaCalculatorWrapper.Exists)
                            {
                                tempToolbar = this.formulaCalculatorToolbarMgr.Toolbars["formulaCalculatorToolbar"];
                                this.m_PLState.EnableToolCalculateMenuItem(
                                    tempToolbar.Tools["Run - FormulaCalc"],
                                    m_formulaCalculatorWrapper.IUIToolDisplay);
                            }
                            if (m_massCalculatorWrapper.Exists)
                            {
                                tempToolbar = this.massCalculatorToolbarMgr.Toolbars["massCalculatorToolbar"];
                                this.m_PLState.EnableToolCalculateMenuItem(
                                    tempToolbar.Tools["Run - MassCalc"],
                                    m_massCalculatorWrapper.IUIToolDisplay);
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                        #region Update Recalibration Toolbar
                        try
                        {
                            // Four recalibration tools are enabled against the recalibration
                            // display. Clear Calibration is decided by m_PLState without the
                            // display.
                            if (m_recalibrationWrapper.Exists)
                            {
                                tempToolbar = this.recalibrationToolbarMgr.Toolbars["recalibrationToolbar"];
                                this.m_PLState.EnableRecalibrateCalcAndApplyMenuItem(
                                    tempToolbar.Tools["CalcApply"],
                                    m_recalibrationWrapper.IUIToolDisplay);
                                this.m_PLState.EnableRecalibrationApplyMenuItem(
                                    tempToolbar.Tools["Apply"],
                                    m_recalibrationWrapper.IUIToolDisplay);

                                this.m_PLState.EnableRecalibrateSaveToSpectraMenuItem(
                                    tempToolbar.Tools["Save To Spectra"],
                                    m_recalibrationWrapper.IUIToolDisplay);

                                this.m_PLState.EnableRecalibrateSaveToAnalysisMenuItem(
                                    tempToolbar.Tools["Save To Analysis"],
                                    m_recalibrationWrapper.IUIToolDisplay);

                                this.m_PLState.EnableRecalibrateClearMenuItem(
                                    tempToolbar.Tools["Clear Calibration - Recalib"]);
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                        #region Update mouse cursor
                        try
                        {
                            // The mouse cursor is refreshed last and only when no message is
                            // outstanding, so it doesn't change while a user action is being
                            // processed.
                            this.m_PLState.UpdateCursor();
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        #endregion
                    }
                }
                #region Check memory
                // This check sits outside the failure-count guard, so memory status keeps
                // refreshing after toolbar updates have been switched off.
                try
                {
                    // The refresh is throttled to one every 15 seconds and skipped while a message
                    // is outstanding. If the last check was at time T, idle calls before T + 15 s
                    // do nothing here.
                    if (m_lastMemoryCheckTime_OnIdleEvent.AddSeconds(15) < DateTime.Now &&
                        !this.m_PLState.MessageOutstanding)
                    {
                        this.m_AppManager.RefreshMemoryStatus();
                        // The timestamp is set only after RefreshMemoryStatus returns. A refresh
                        // that throws is therefore tried again on the next idle call.
                        m_lastMemoryCheckTime_OnIdleEvent = DateTime.Now;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                #endregion
            }
            catch (Exception error)
            {
                // Failures from both the toolbar sections and the memory check end up here and are
                // traced when error tracing is on.
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, error.Message);
                // The count is raised only while it is below the limit, so it stops at the limit.
                // A memory-check failure after that point is traced but not counted.
                if (m_countAsserts_OnIdleEvent < m_countAssertsMax_OnIdleEvent)
                {
                    m_countAsserts_OnIdleEvent++;
                    StringBuilder message = new StringBuilder("Toolbar icon state update during Idle failed. If you continue to run this program, the Toolbar icon states will not be updated accurately. ");
                    message.Append("ToolbarStateUpdateOnIdleEvent processing failed. Current toolbar key = ");
                    // Reads the key of whichever toolbar tempToolbar last pointed to, which may
                    // belong to an earlier section than the one that failed.
                    message.Append(tempToolbar.Key);
                    message.Append(" ");
                    message.Append(error.Message);
                    // The inner exception's message goes on its own line after the outer message.
                    if (error.InnerException != null)
                    {
                        message.Append(Environment.NewLine);
                        message.Append(error.InnerException.Message);
                    }
                }
            }
        }
        #endregion

        #region IUI Plot Annotation Calliper Tool State
        /// <summary>
        /// At most one of the spectra annotation and caliper toolbars is left visible.
        /// MouseAnnotation shows the annotation bar, MouseCalliper shows the caliper bar, and any
        /// other tool hides both.
        /// </summary>
        private void AdjustAnnotationToolbars_Spectra(MouseTool newMouseTool)
        {
            switch (newMouseTool)
            {
                case MouseTool.MouseAnnotation:
                    this.spectraToolbarMgr.Toolbars["AnnotationToolbar - Spectra"].Visible = true;
                    this.spectraToolbarMgr.Toolbars["CaliperToolbar - Spectra"].Visible = false;
                    break;
                case MouseTool.MouseCalliper:
                    this.spectraToolbarMgr.Toolbars["AnnotationToolbar - Spectra"].Visible = false;
                    this.spectraToolbarMgr.Toolbars["CaliperToolbar - Spectra"].Visible = true;
                    break;
                default:
                    this.spectraToolbarMgr.Toolbars["AnnotationToolbar - Spectra"].Visible = false;
                    this.spectraToolbarMgr.Toolbars["CaliperToolbar - Spectra"].Visible = false;
                    break;
            }
            //Whenever a old tool or new tool is caliper/annotation, 
            //we may have to experiment with the toolbar visibility.
            this.UpdateUIComponentAnnotationCaliperToolbars();
        }
        /// <summary>
        /// The chromatogram pane has only an annotation toolbar. It is shown for MouseAnnotation
        /// and hidden for every other tool, including MouseCalliper.
        /// </summary>
        private void AdjustAnnotationToolbars_Chrom(MouseTool newMouseTool)
        {
            switch (newMouseTool)
            {
                case MouseTool.MouseAnnotation:
                    this.chromToolbarMgr.Toolbars["AnnotationToolbar - Chrom"].Visible = true;
                    break;
                default:
                    this.chromToolbarMgr.Toolbars["AnnotationToolbar - Chrom"].Visible = false;
                    break;
            }
            //Whenever a old tool or new tool is caliper/annotation, 
            //we may have to experiment with the toolbar visibility.
            this.UpdateUIComponentAnnotationCaliperToolbars();
        }
        /// <summary>
        /// The UV pane likewise has only an annotation toolbar, shown solely for MouseAnnotation.
        /// </summary>
        private void AdjustAnnotationToolbars_UV(MouseTool newMouseTool)
        {
            switch (newMouseTool)
            {
                case MouseTool.MouseAnnotation:
                    this.uvToolbarMgr.Toolbars["AnnotationToolbar - UV"].Visible = true;
                    break;
                default:
                    this.uvToolbarMgr.Toolbars["AnnotationToolbar - UV"].Visible = false;
                    break;
            }
            //Whenever a old tool or new tool is caliper/annotation, 
            //we may have to experiment with the toolbar visibility.
            this.UpdateUIComponentAnnotationCaliperToolbars();
        }
        /// <summary>
        /// The deconvolution pane has both toolbars and follows the same three-way rule as the
        /// spectra pane.
        /// </summary>
        private void AdjustAnnotationToolbars_Decon(MouseTool newMouseTool)
        {
            switch (newMouseTool)
            {
                case MouseTool.MouseAnnotation:
                    this.deconToolbarMgr.Toolbars["AnnotationToolbar - Decon"].Visible = true;
                    this.deconToolbarMgr.Toolbars["CaliperToolbar - Decon"].Visible = false;
                    break;
                case MouseTool.MouseCalliper:
                    this.deconToolbarMgr.Toolbars["AnnotationToolbar - Decon"].Visible = false;
                    this.deconToolbarMgr.Toolbars["CaliperToolbar - Decon"].Visible = true;
                    break;
                default:
                    this.deconToolbarMgr.Toolbars["AnnotationToolbar - Decon"].Visible = false;
                    this.deconToolbarMgr.Toolbars["CaliperToolbar - Decon"].Visible = false;
                    break;
            }
            //Whenever a old tool or new tool is caliper/annotation, 
            //we may have to experiment with the toolbar visibility.
            this.UpdateUIComponentAnnotationCaliperToolbars();
        }
        /// <summary>
        /// The difference pane has both toolbars and follows the same three-way rule as the spectra
        /// and deconvolution panes.
        /// </summary>
        private void AdjustAnnotationToolbars_Difference(MouseTool newMouseTool)
        {
            switch (newMouseTool)
            {
                case MouseTool.MouseAnnotation:
                    this.differenceToolbarMgr.Toolbars["AnnotationToolbar - Difference"].Visible = true;
                    this.differenceToolbarMgr.Toolbars["CaliperToolbar - Difference"].Visible = false;
                    break;
                case MouseTool.MouseCalliper:
                    this.differenceToolbarMgr.Toolbars["AnnotationToolbar - Difference"].Visible = false;
                    this.differenceToolbarMgr.Toolbars["CaliperToolbar - Difference"].Visible = true;
                    break;
                default:
                    this.differenceToolbarMgr.Toolbars["AnnotationToolbar - Difference"].Visible = false;
                    this.differenceToolbarMgr.Toolbars["CaliperToolbar - Difference"].Visible = false;
                    break;
            }
            //Whenever a old tool or new tool is caliper/annotation, 
            //we may have to experiment with the toolbar visibility.
            this.UpdateUIComponentAnnotationCaliperToolbars();
        }
        #endregion
        #region SetCheckOn_ChromMouseTool
        /// <summary>
        /// Maps the mouse tool to its chromatogram toolbar button. Any tool without its own case
        /// falls to the walk-chromatogram button; for example, MouseCalliper checks "Walk
        /// Chromatogram Mouse Tool - Chrom".
        /// </summary>
        private void SetCheckOn_ChromMouseTool(MouseTool tool)
        {
            try
            {
                StateButtonTool toolbarSelectedTool;

                switch (tool)
                {
                    case MouseTool.MouseRangeSelect:
                        toolbarSelectedTool = this.chromToolbarMgr.Tools["Range Select Mouse Tool - Chrom"] as StateButtonTool;
                        break;
                    case MouseTool.MouseSelect:
                        toolbarSelectedTool = this.chromToolbarMgr.Tools["Peak Select Mouse Tool - Chrom"] as StateButtonTool;
                        break;
                    case MouseTool.MouseAnnotation:
                        toolbarSelectedTool = this.chromToolbarMgr.Tools["Annotation Mouse Tool - Chrom"] as StateButtonTool;
                        break;
                    case MouseTool.MouseManualIntegration:
                        toolbarSelectedTool = this.chromToolbarMgr.Tools["Manual Integration Mouse Tool - Chrom"] as StateButtonTool;
                        break;
                    default:
                        toolbarSelectedTool = this.chromToolbarMgr.Tools["Walk Chromatogram Mouse Tool - Chrom"] as StateButtonTool;
                        break;
                }

                // Enables the chosen button and updates annotation toolbar visibility before the
                // check is set.
                this.m_PLState.EnableGenericMenuItem(toolbarSelectedTool);
                this.AdjustAnnotationToolbars_Chrom(tool);

                // All of the chromatogram toolbar manager's events are turned off, so setting
                // Checked raises none of its events.
                chromToolbarMgr.EventManager.AllEventsEnabled = false;
                // If the looked-up tool is not a StateButtonTool, the as-cast gives null and this
                // line throws, which the catch reports.
                toolbarSelectedTool.Checked = true;
            }
            catch (Exception error)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, error.Message);
                // Errors are traced and also shown to the user through DisplayUserMessage.
                DisplayUserMessage.Show(error);
            }
            finally
            {
                // Events are turned back on whether or not an error occurred. If the failure came
                // before they were turned off, this only sets them to true again.
                chromToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        #endregion


    }
}
