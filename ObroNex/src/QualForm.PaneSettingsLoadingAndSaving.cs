/*
 * Pushes user settings held by the application layer onto the plot panes and pane-count toolbars
 * of the form, and writes the form's presentation state back to that layer. Each LoadOtherSettings
 * method serves one results view (spectrum preview, UV, deconvolution, deconvolution mirror,
 * difference). It scans the given parameter sets for the keys it handles and treats an empty
 * argument as a request to refresh everything. It then reads the current sets from m_AppManager
 * and copies their values onto that view's plot control while the view's toolbar manager has its
 * events switched off. SavePresentationLayersAppSettings works the other way: it gathers layout,
 * window and mode state into m_PLState and sends it to the application layer as one command.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	#region QualForm
	internal partial class QualForm : System.Windows.Forms.Form
	{
        #region LoadOtherSettings_Preview()
        /// <summary>
        /// Load other settings from the AppLayer.
        /// </summary>
        private void LoadOtherSettings_Preview(IParameterSet[] psets)
        {
            // Errors are traced and rethrown, so the caller decides how to report them. The
            // finally block re-enables the toolbar events on every path, including a failure
            // raised before they were disabled.
            try
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // One flag per settings group. Only the groups whose keys appear in psets are
                // reapplied, so a change to peak labels alone leaves pane count and line
                // definitions untouched.
                bool vbRefreshPaneCount = false;
                bool vbRefreshLineDefns = false;
                bool vbRefreshPeakLabel = false;
                // An empty array means a full refresh: with no sets passed, every group below is
                // applied. This method takes a plain array rather than params, so callers must
                // pass an array, possibly empty, explicitly.
                bool vbRefreshAll = psets.Length == 0;

                // Only UsageKey is inspected. The values themselves are read from m_AppManager
                // below, so psets only says which groups changed and is not the source of the new
                // values.
                foreach (IParameterSet vParamSet in psets)
                {
                    if (vParamSet.UsageKey == QualAppSettingsMethod.ParamKeyPaneCount)
                    {
                        vbRefreshPaneCount = true;
                    }
                    if (vParamSet.UsageKey == CommonAppSettingsMethod.ParamKeyLineDefinitions)
                    {
                        vbRefreshLineDefns = true;
                    }
                    else if (vParamSet.UsageKey == QualAppSettingsMethod.ParamKeyMsPeakLabel)
                    {
                        vbRefreshPeakLabel = true;
                    }
                }

                // Events are suspended so that assigning the combo tool's Value below does not
                // raise toolbar events into the form's handlers. The braces that follow only group
                // the code that runs while events are off.
                viewToolbarMgr.EventManager.AllEventsEnabled = false;
                {
                    if (vbRefreshAll || vbRefreshPaneCount)
                    {
                        // The as cast yields null if the stored set has another type. Reading its
                        // property would then throw, and the catch below logs and rethrows.
                        IPSetPaneCount vPSet = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as IPSetPaneCount;
                        // The combo is updated even when the preview plot does not exist, so the
                        // toolbar shows the stored count before any pane is created.
                        Infragistics.Win.UltraWinToolbars.ComboBoxTool vComboTool = viewToolbarMgr.Tools["Pane Count - View"] as Infragistics.Win.UltraWinToolbars.ComboBoxTool;
                        vComboTool.Value = vPSet.SpecPreviewPlots;
                        // For example, a stored SpecPreviewPlots of 4 sets the combo to 4 and, if
                        // the preview plot exists, sets MaxNumRowsPerPage to 4; the value is
                        // narrowed to short for that property.
                        if (m_msPreviewWrapper.Exists)
                            m_msPreviewWrapper.IQualPlotControlBase.MaxNumRowsPerPage = (short)vPSet.SpecPreviewPlots;
                    }

                    if (vbRefreshAll || vbRefreshLineDefns)
                    {
                        // Line-definition and peak-label settings need a live plot control, so
                        // both groups are skipped while the preview wrapper reports no plot.
                        if (m_msPreviewWrapper.Exists)
                        {
                            IPSetLineDefinitions vPSet = m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
                            // The selected-pane border and the peak start/end tick marks take only
                            // the Color of their line definitions; other parts of those
                            // definitions are not applied here.
                            m_msPreviewWrapper.IQualPlotControlBase.SelectedPaneBorderColor = vPSet.SelectedPaneBorderLineDefinition.Color;
                            m_msPreviewWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor = vPSet.BaselineLineDefinition.Color;
                            m_msPreviewWrapper.IQualPlotControlBase.ShowGridlines = vPSet.ShowPlotGrid;
                            // The preview uses the MS line preference from the shared
                            // line-definition set; the other views each pick their own member of
                            // that same set.
                            m_msPreviewWrapper.IQualPlotControlBase.LinePreference = vPSet.MsLinePreference;
                            // A new Font is built from the control's current family with the
                            // stored size and style, so settings change only size and style, never
                            // the family.
                            m_msPreviewWrapper.IQualPlotControlBase.Font = new Font(m_msPreviewWrapper.IQualPlotControlBase.Font.FontFamily, vPSet.PlotFontSize, vPSet.PlotFontStyle);

                        }
                    }
                    if (vbRefreshAll || vbRefreshPeakLabel)
                    {
                        if (m_msPreviewWrapper.Exists)
                        {
                            // Preview peak labels come from the MS peak-label set, the same key
                            // the difference view reads.
                            IPSetPeakLabel vPSet = m_AppManager[QualAppSettingsMethod.ParamKeyMsPeakLabel] as IPSetPeakLabel;
                            m_msPreviewWrapper.IQualPlotControlBase.VerticalPeakLabels = vPSet.VerticalLabels;
                            // The flag is inverted: labelling only the top plot means not showing
                            // labels for every series.
                            m_msPreviewWrapper.IQualPlotControlBase.ShowPeakLabelsForAllSeries = !vPSet.LabelTopPlotOnly;
                            // AllowLabelCollisions selects between the two stacking modes; this
                            // code assigns the plot no other mode.
                            if (vPSet.AllowLabelCollisions)
                                m_msPreviewWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.StackPrevention;
                            else
                                m_msPreviewWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.StackWithoutPrevention;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
                // Events are re-enabled here, not at the end of the block above, so an exception
                // cannot leave the view toolbar with its events permanently off.
                viewToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        #endregion // LoadOtherSettings_Preview()

        #region LoadOtherSettings_UV()
        /// <summary>
        /// Load other settings from the AppLayer.
        /// </summary>
        private void LoadOtherSettings_UV(params IParameterSet[] psets)
        {
            // Same pattern as the preview loader, for the UV results view, but with no peak-label
            // group. This method takes params, so a call with no arguments yields an empty array
            // and a full refresh.
            try
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool vbRefreshPaneCount = false;
                bool vbRefreshLineDefns = false;
                bool vbRefreshAll = psets.Length == 0;

                foreach (IParameterSet vParamSet in psets)
                {
                    // Only pane count and line definitions are recognised. If a peak-label set is
                    // the only one passed, it sets no flag, and because the array is non-empty
                    // nothing is refreshed.
                    if (vParamSet.UsageKey == QualAppSettingsMethod.ParamKeyPaneCount)
                    {
                        vbRefreshPaneCount = true;
                    }
                    else if (vParamSet.UsageKey == CommonAppSettingsMethod.ParamKeyLineDefinitions)
                    {
                        vbRefreshLineDefns = true;
                    }
                }

                // Suspends the UV toolbar's events so the pane-count assignment below is not
                // reported through its handlers; the finally block restores them.
                uvToolbarMgr.EventManager.AllEventsEnabled = false;
                {
                    if (vbRefreshAll || vbRefreshPaneCount)
                    {
                        IPSetPaneCount vPSet = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as IPSetPaneCount;
                        // The UV toolbar has its own pane-count combo, found by key, and its value
                        // comes from UVResultPlots, separate from the preview count held in the
                        // same set.
                        Infragistics.Win.UltraWinToolbars.ComboBoxTool vComboTool = uvToolbarMgr.Tools["Pane Count - UV"] as Infragistics.Win.UltraWinToolbars.ComboBoxTool;
                        vComboTool.Value = vPSet.UVResultPlots;
                        if (m_uvResultsWrapper.Exists)
                            m_uvResultsWrapper.IQualPlotControlBase.MaxNumRowsPerPage = (short)vPSet.UVResultPlots;
                    }

                    if (vbRefreshAll || vbRefreshLineDefns)
                    {
                        // Styling is applied only when the UV results plot exists; otherwise only
                        // the toolbar combo above was updated.
                        if (m_uvResultsWrapper.Exists)
                        {
                            IPSetLineDefinitions vPSet = m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
                            m_uvResultsWrapper.IQualPlotControlBase.SelectedPaneBorderColor = vPSet.SelectedPaneBorderLineDefinition.Color;
                            m_uvResultsWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor = vPSet.BaselineLineDefinition.Color;
                            m_uvResultsWrapper.IQualPlotControlBase.ShowGridlines = vPSet.ShowPlotGrid;
                            // UV plots take UvLinePreference, while colours, grid and font come
                            // from the same members the other views use.
                            m_uvResultsWrapper.IQualPlotControlBase.LinePreference = vPSet.UvLinePreference;
                            m_uvResultsWrapper.IQualPlotControlBase.Font = new Font(m_uvResultsWrapper.IQualPlotControlBase.Font.FontFamily, vPSet.PlotFontSize, vPSet.PlotFontStyle);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Logged and rethrown; toolbar events are restored by the finally block either
                // way.
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
                uvToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        #endregion // LoadOtherSettings_UV()

        #region LoadOtherSettings_Decon()
        /// <summary>
        /// Load other settings from the AppLayer.
        /// </summary>
        private void LoadOtherSettings_Decon(params IParameterSet[] psets)
        {
            // Deconvolution results loader: all three groups as in the preview loader, but with
            // the deconvolution pane count, line preference and peak-label set.
            try
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool vbRefreshPaneCount = false;
                bool vbRefreshLineDefns = false;
                bool vbRefreshPeakLabel = false;
                bool vbRefreshAll = psets.Length == 0;

                // For example, passing only the deconvoluted peak-label set sets
                // vbRefreshPeakLabel alone, so just the label block below runs.
                foreach (IParameterSet vParamSet in psets)
                {
                    if (vParamSet.UsageKey == QualAppSettingsMethod.ParamKeyPaneCount)
                    {
                        vbRefreshPaneCount = true;
                    }
                    else if (vParamSet.UsageKey == CommonAppSettingsMethod.ParamKeyLineDefinitions)
                    {
                        vbRefreshLineDefns = true;
                    }
                    else if (vParamSet.UsageKey == QualAppSettingsMethod.ParamKeyDeconvolutedPeakLabel)
                    {
                        vbRefreshPeakLabel = true;
                    }
                }

                // The deconvolution toolbar's events stay off until the finally block, so the
                // combo assignment does not trigger its handlers.
                deconToolbarMgr.EventManager.AllEventsEnabled = false;
                {
                    if (vbRefreshAll || vbRefreshPaneCount)
                    {
                        IPSetPaneCount vPSet = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as IPSetPaneCount;
                        Infragistics.Win.UltraWinToolbars.ComboBoxTool vComboTool = deconToolbarMgr.Tools["Pane Count - Decon"] as Infragistics.Win.UltraWinToolbars.ComboBoxTool;
                        // The combo takes DeconvolutedMsResultPlots; the same value, narrowed to
                        // short, limits the plot's rows per page when the plot exists.
                        vComboTool.Value = vPSet.DeconvolutedMsResultPlots;
                        if (m_deconvolutionResultsWrapper.Exists)
                            m_deconvolutionResultsWrapper.IQualPlotControlBase.MaxNumRowsPerPage = (short)vPSet.DeconvolutedMsResultPlots;
                    }

                    if (vbRefreshAll || vbRefreshLineDefns)
                    {
                        if (m_deconvolutionResultsWrapper.Exists)
                        {
                            IPSetLineDefinitions vPSet = m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
                            m_deconvolutionResultsWrapper.IQualPlotControlBase.SelectedPaneBorderColor = vPSet.SelectedPaneBorderLineDefinition.Color;
                            m_deconvolutionResultsWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor = vPSet.BaselineLineDefinition.Color;
                            m_deconvolutionResultsWrapper.IQualPlotControlBase.ShowGridlines = vPSet.ShowPlotGrid;
                            // Deconvoluted spectra use their own line preference from the shared
                            // line-definition set.
                            m_deconvolutionResultsWrapper.IQualPlotControlBase.LinePreference = vPSet.DeconvolutedMsLinePreference;
                            m_deconvolutionResultsWrapper.IQualPlotControlBase.Font = new Font(m_deconvolutionResultsWrapper.IQualPlotControlBase.Font.FontFamily, vPSet.PlotFontSize, vPSet.PlotFontStyle);
                        }
                    }
                    if (vbRefreshAll || vbRefreshPeakLabel)
                    {
                        if (m_deconvolutionResultsWrapper.Exists)
                        {
                            // The deconvolution views read the deconvoluted peak-label set, not
                            // the MS set used by the preview and difference views.
                            IPSetPeakLabel vPSet = m_AppManager[QualAppSettingsMethod.ParamKeyDeconvolutedPeakLabel] as IPSetPeakLabel;
                            m_deconvolutionResultsWrapper.IQualPlotControlBase.VerticalPeakLabels = vPSet.VerticalLabels;
                            m_deconvolutionResultsWrapper.IQualPlotControlBase.ShowPeakLabelsForAllSeries = !vPSet.LabelTopPlotOnly;
                            if (vPSet.AllowLabelCollisions)
                                m_deconvolutionResultsWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.StackPrevention;
                            else
                                m_deconvolutionResultsWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.StackWithoutPrevention;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
                // Restores deconvolution toolbar events on success and on failure alike.
                deconToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        #endregion // LoadOtherSettings_Decon()

        #region LoadOtherSettings_DeconMirror()
        /// <summary>
        /// Load other settings from the AppLayer.
        /// </summary>
        private void LoadOtherSettings_DeconMirror(params IParameterSet[] psets)
        {
            // The mirror view has no pane-count group. Before each group it also checks
            // IQualPlotControlBase for null, so a wrapper whose control is missing is skipped
            // without error.
            try
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool vbRefreshLineDefns = false;
                bool vbRefreshPeakLabel = false;
                bool vbRefreshAll = psets.Length == 0;

                foreach (IParameterSet vParamSet in psets)
                {
                    if (vParamSet.UsageKey == CommonAppSettingsMethod.ParamKeyLineDefinitions)
                    {
                        vbRefreshLineDefns = true;
                    }
                    else if (vParamSet.UsageKey == QualAppSettingsMethod.ParamKeyDeconvolutedPeakLabel)
                    {
                        vbRefreshPeakLabel = true;
                    }
                }

                // Suspends the mirror toolbar's events for the duration of the updates, matching
                // the other loaders.
                deconMirrorToolbarMgr.EventManager.AllEventsEnabled = false;
                {
                    if (vbRefreshAll || vbRefreshLineDefns)
                    {
                        if (m_deconvolutionMirrorWrapper.Exists)
                        {
                            IPSetLineDefinitions vPSet = m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
                            if (m_deconvolutionMirrorWrapper.IQualPlotControlBase != null)
                            {
                                m_deconvolutionMirrorWrapper.IQualPlotControlBase.SelectedPaneBorderColor = vPSet.SelectedPaneBorderLineDefinition.Color;
                                m_deconvolutionMirrorWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor = vPSet.BaselineLineDefinition.Color;
                                m_deconvolutionMirrorWrapper.IQualPlotControlBase.ShowGridlines = vPSet.ShowPlotGrid;
                                // Line preference is fixed to Fragment for the mirror plot, so the
                                // stored line-definition set never affects it.
                                m_deconvolutionMirrorWrapper.IQualPlotControlBase.LinePreference = LinePreference.Fragment;
                                m_deconvolutionMirrorWrapper.IQualPlotControlBase.Font = new Font(m_deconvolutionMirrorWrapper.IQualPlotControlBase.Font.FontFamily, vPSet.PlotFontSize, vPSet.PlotFontStyle);
                            }
                        }
                    }
                    if (vbRefreshAll || vbRefreshPeakLabel)
                    {
                        if (m_deconvolutionResultsWrapper.Exists)
                        {
                            // Reads the same deconvoluted peak-label set as the deconvolution
                            // results view.
                            IPSetPeakLabel vPSet = m_AppManager[QualAppSettingsMethod.ParamKeyDeconvolutedPeakLabel] as IPSetPeakLabel;
                            if (m_deconvolutionMirrorWrapper.IQualPlotControlBase != null)
                            {
                                m_deconvolutionMirrorWrapper.IQualPlotControlBase.VerticalPeakLabels = vPSet.VerticalLabels;
                                m_deconvolutionMirrorWrapper.IQualPlotControlBase.ShowPeakLabelsForAllSeries = !vPSet.LabelTopPlotOnly;
                                if (vPSet.AllowLabelCollisions)
                                    m_deconvolutionMirrorWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.StackPrevention;
                                else
                                    m_deconvolutionMirrorWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.StackWithoutPrevention;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
                // Mirror toolbar events are restored here on every exit path.
                deconMirrorToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        #endregion // LoadOtherSettings_DeconMirror()

        #region LoadOtherSettings_Difference()
        /// <summary>
        /// Load other settings from the AppLayer.
        /// </summary>
        private void LoadOtherSettings_Difference(params IParameterSet[] psets)
        {
            // Difference view: line definitions and MS peak labels only, applied as in the preview
            // loader but without its pane-count group.
            try
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                bool vbRefreshLineDefns = false;
                bool vbRefreshPeakLabel = false;
                bool vbRefreshAll = psets.Length == 0;

                foreach (IParameterSet vParamSet in psets)
                {
                    // A pane-count set passed here is ignored, because this view has no pane-count
                    // combo handled by this method.
                    if (vParamSet.UsageKey == CommonAppSettingsMethod.ParamKeyLineDefinitions)
                    {
                        vbRefreshLineDefns = true;
                    }
                    else if (vParamSet.UsageKey == QualAppSettingsMethod.ParamKeyMsPeakLabel)
                    {
                        vbRefreshPeakLabel = true;
                    }
                }

                // The difference toolbar's events are off while the plot is restyled and are
                // turned back on in finally.
                differenceToolbarMgr.EventManager.AllEventsEnabled = false;
                {
                    if (vbRefreshAll || vbRefreshLineDefns)
                    {
                        if (m_differenceResultsWrapper.Exists)
                        {
                            IPSetLineDefinitions vPSet = m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
                            m_differenceResultsWrapper.IQualPlotControlBase.SelectedPaneBorderColor = vPSet.SelectedPaneBorderLineDefinition.Color;
                            m_differenceResultsWrapper.IQualPlotControlBase.PeakStartEndTickMarkColor = vPSet.BaselineLineDefinition.Color;
                            m_differenceResultsWrapper.IQualPlotControlBase.ShowGridlines = vPSet.ShowPlotGrid;
                            // Difference plots share the MS line preference with the preview.
                            m_differenceResultsWrapper.IQualPlotControlBase.LinePreference = vPSet.MsLinePreference;
                            m_differenceResultsWrapper.IQualPlotControlBase.Font = new Font(m_differenceResultsWrapper.IQualPlotControlBase.Font.FontFamily, vPSet.PlotFontSize, vPSet.PlotFontStyle);
                        }
                    }
                    if (vbRefreshAll || vbRefreshPeakLabel)
                    {
                        if (m_differenceResultsWrapper.Exists)
                        {
                            // The MS peak-label set is read fresh from m_AppManager rather than
                            // taken from psets.
                            IPSetPeakLabel vPSet = m_AppManager[QualAppSettingsMethod.ParamKeyMsPeakLabel] as IPSetPeakLabel;
                            m_differenceResultsWrapper.IQualPlotControlBase.VerticalPeakLabels = vPSet.VerticalLabels;
                            m_differenceResultsWrapper.IQualPlotControlBase.ShowPeakLabelsForAllSeries = !vPSet.LabelTopPlotOnly;
                            if (vPSet.AllowLabelCollisions)
                                m_differenceResultsWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.StackPrevention;
                            else
                                m_differenceResultsWrapper.IQualPlotControlBase.PeakLabelMode = PeakLabelMode.StackWithoutPrevention;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
                differenceToolbarMgr.EventManager.AllEventsEnabled = true;
            }
        }
        #endregion // LoadOtherSettings_Difference()

        #region SavePresentationLayersAppSettings()
        /// <summary>
        /// Collects presentation-layer state from the form into m_PLState and sends it to the
        /// application layer. Unlike the load methods, it shows failures to the user instead of
        /// rethrowing them.
        /// </summary>
        private void SavePresentationLayersAppSettings()
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

                // Runs before anything else is collected, so the current method node's settings
                // are stored first.
                SaveCurrentMethodSetttingNode();

                // Run operations are taken from the run list box's dynamic strings.
                m_PLState.MethodNodeRunOperations = runListBox.PSetDynamicStrings;

                // Each inner try lets one failing step show its message while the remaining steps
                // and the final command still run.
                try
                {
                    // The current navigation mode, tree view organisation and colour mode are
                    // copied into their _Saved members.
                    m_PLState.NavigationMode_Saved = m_PLState.NavigationMode;
                    m_PLState.TreeviewOrganization_Saved = m_PLState.TreeviewOrganization;
                    m_PLState.ColorMode_Saved = m_PLState.ColorMode;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }

				// Window layout is saved between the mode copy and the lock-layout read; a failure
				// here falls to the outer catch and skips the command.
				SaveQualWindowLayoutSettings();

                try
                {
                    // If the Lock Layout tool is missing or is not a state button, the cast gives
                    // null, and the catch reports the error without stopping the save.
                    Infragistics.Win.UltraWinToolbars.StateButtonTool vToolLockLayout = ultraToolbarsManager1.Tools["Lock Layout"] as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                    m_PLState.LockLayout = vToolLockLayout.Checked;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    DisplayUserMessage.Show(ex);
                }

                m_PLState.ApplicationWindowState = WindowState;
                // ApplicationWindowState is minimized, maximized or normal. 
                // If minimized or maximized, the Location and Size properties return the
                // values before minimization or maximization occurred. It's desirable to
                // preserve the normal (non-minimized or maximized) Location and Size properties.
                // But if the mode is normal, then take the Location and Size properties
                // from the form.
                if (WindowState == FormWindowState.Normal)
                {
                    m_PLState.ApplicationWindowLocation = Location;
                    m_PLState.ApplicationWindowSize = Size;
                }
                else
                {//not normal, so get the Location and Size props from another source
                    // For example, a window at 100,100 sized 800x600 that is then maximised stores
                    // 100,100 and 800x600 here, not the maximised bounds.
                    m_PLState.ApplicationWindowLocation = RestoreBounds.Location;
                    m_PLState.ApplicationWindowSize = RestoreBounds.Size;
                }

                // The command is built only after every m_PLState member above is assigned, so the
                // presentation-layer set it carries is read after all of them are set.
                CmdSetParameters vCmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { m_PLState.PSetPresentationLayer });
                // The command's description is formatted from the same parameter set it carries.
                vCmd.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(m_PLState.PSetPresentationLayer);
                SendSynchronouslyToAppLayer(vCmd);
            }
			catch (Exception ex)
			{
                System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                // Errors are displayed and not rethrown, so a failed save does not interrupt the
                // caller.
                DisplayUserMessage.Show(ex);
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
		#endregion // SavePresentationLayersAppSettings()

	}
	#endregion // QualForm
}
