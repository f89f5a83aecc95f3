/*
 * Handles clicks on View menu and toolbar tools for the qualitative analysis form. Each click
 * becomes either a direct change to one of the form's UI wrapper displays (nested table layout,
 * row expansion, unzoom, box-zoom autoscale, linked Y axes, isotope annotation) or a command
 * object sent to the application layer through m_AppManager (normalization, data view, checkmarks,
 * color mode, random colors). Toggle handlers first write the button's checked state into the
 * presentation layer's QualWindowLayout, then apply it to the matching wrapper. Every handler logs
 * a caught exception through traceSwitch and rethrows it, and the try/finally variants also log
 * Finish whether or not the body failed.
 */
using System;
using System.Diagnostics;
using Infragistics.Win.UltraWinToolbars;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm
    {
        /// <summary>
        /// Flips the nesting direction of the nested table display that the clicked tool belongs
        /// to. FindWrapperFromTagAndOwningMenuKey picks the wrapper from the event; when it yields
        /// null the click does nothing.
        /// </summary>
        private void DisplayTablesVerticallyItemsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                try
                {
                    IUIWrapper wrapper;
                    UIDisplayTableContextMenuEventArgs menuArgs;
                    FindWrapperFromTagAndOwningMenuKey(e, out wrapper, out menuArgs);
                    if (wrapper != null)
                    {
                        // This toggles rather than sets, so each click reverses the previous one:
                        // two clicks return the table to its starting layout.
                        wrapper.IUINestedTableDisplay.NestHorizontally = !wrapper.IUINestedTableDisplay.NestHorizontally;
                    }
                }
                catch (Exception ex)
                {
                    // The bare throw rethrows with the original stack, and the outer finally still
                    // logs Finish afterwards.
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    throw;
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Shows the nested table down to the given level. The level comes from whoever wires this
        /// handler up and goes to ShowLevel unchanged, so its range is decided by the display.
        /// </summary>
        private void ExpandLevelMenuItem_Clicked(object sender, ToolClickEventArgs e, int level)
        {
            try
            {
                IUIWrapper wrapper;
                UIDisplayTableContextMenuEventArgs menuArgs;
                // Resolves the target the same way as the other nested table handlers; a null
                // wrapper means no table matches the clicked tool, and the click is ignored.
                FindWrapperFromTagAndOwningMenuKey(e, out wrapper, out menuArgs);
                if (wrapper != null)
                {
                    wrapper.IUINestedTableDisplay.ShowLevel(level);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Expands rows of the nested table for the clicked tool. allRows is passed straight to
        /// ExpandRows, which decides what "all" versus the alternative means.
        /// </summary>
        private void ExpandRowsMenuItem_Clicked(object sender, ToolClickEventArgs e, bool allRows)
        {
            try
            {
                IUIWrapper wrapper;
                UIDisplayTableContextMenuEventArgs menuArgs;
                FindWrapperFromTagAndOwningMenuKey(e, out wrapper, out menuArgs);
                if (wrapper != null)
                {
                    wrapper.IUINestedTableDisplay.ExpandRows(allRows);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Mirror of ExpandRowsMenuItem_Clicked. It resolves the wrapper in the same way and passes
        /// allRows to CollapseRows.
        /// </summary>
        private void CollapseRowsMenuItem_Clicked(object sender, ToolClickEventArgs e, bool allRows)
        {
            try
            {
                IUIWrapper wrapper;
                UIDisplayTableContextMenuEventArgs menuArgs;
                FindWrapperFromTagAndOwningMenuKey(e, out wrapper, out menuArgs);
                if (wrapper != null)
                {
                    wrapper.IUINestedTableDisplay.CollapseRows(allRows);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Unzooms one graphics display. The display is chosen from the key of the menu or toolbar
        /// that owns the clicked tool, so a single handler serves the shared Unzoom tool on every
        /// toolbar and popup menu.
        /// </summary>
        private void UnzoomMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // Starts empty so that a tool with neither an owning menu nor an owning toolbar
                // matches no case below and the click does nothing.
                string ownerKey = string.Empty;
                // The owning menu is checked before the owning toolbar, so a popup menu key wins
                // when both are set.
                if (e.Tool.OwningMenu != null)
                {
                    ownerKey = e.Tool.OwningMenu.Key;
                }
                else if (e.Tool.OwningToolbar != null)
                {
                    ownerKey = e.Tool.OwningToolbar.Key;
                }

                // A toolbar key and its popup menu key map to the same wrapper, for example
                // "chromToolbar" and "ChromResultsPopupMenu" both unzoom m_chromResultsWrapper.
                // Keys not listed here fall through with no action.
                switch (ownerKey)
                {
                    case "chromToolbar":
                    case "ChromResultsPopupMenu":
                        UIMenuProcessingUtility.UnzoomMenuItem_Click(m_chromResultsWrapper);
                        break;
                    case "spectraToolbar":
                    case "SpectrumResultsPopupMenuTool":
                        UIMenuProcessingUtility.UnzoomMenuItem_Click(m_msResultsWrapper);
                        break;
                    case "viewToolbar":
                    case "SpectrumViewMenuTool":
                        UIMenuProcessingUtility.UnzoomMenuItem_Click(m_msPreviewWrapper);
                        break;
                    case "deconToolbar":
                        UIMenuProcessingUtility.UnzoomMenuItem_Click(m_deconvolutionResultsWrapper);
                        break;
                    case "uvToolbar":
                        UIMenuProcessingUtility.UnzoomMenuItem_Click(m_uvResultsWrapper);
                        break;
                    // This popup menu key is shared by the UV and deconvolution results displays,
                    // so the menu's IUIMenuTag identifies which one opened it.
                    case "UVResultsPopupMenuTool":
                        // The tag's QualAppUIComponents is compared with each wrapper's Id, UV
                        // first. If it matches neither, nothing is unzoomed.
                        if ((e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag).QualAppUIComponents == m_uvResultsWrapper.Id)
                        {
                            UIMenuProcessingUtility.UnzoomMenuItem_Click(m_uvResultsWrapper);
                        }
                        else if ((e.Tool.OwningMenu.SharedProps.Tag as IUIMenuTag).QualAppUIComponents == m_deconvolutionResultsWrapper.Id)
                        {
                            UIMenuProcessingUtility.UnzoomMenuItem_Click(m_deconvolutionResultsWrapper);
                        }
                        break;
                    case "differenceToolbar":
                    case "DifferenceResultsPopupMenuTool":
                        UIMenuProcessingUtility.UnzoomMenuItem_Click(m_differenceResultsWrapper);
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Toggles box-zoom autoscaling for the chromatogram results display. The clicked tool is a
        /// StateButtonTool whose Checked value is already the new state when this runs.
        /// </summary>
        private void ChromAutoscaleBoxZoomMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                // Read once so that the layout and the display get the same value.
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromAutoscaleBoxZoom = isChecked;
                // The layout is written before the display is updated. If the wrapper does not
                // exist, the choice is still kept in QualWindowLayout even though no display
                // changes.
                AutoscaleBoxZoomMenuItem_Click(m_chromResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Same pattern as the chromatogram version, but it stores SpectraAutoscaleBoxZoom and
        /// applies it to the MS results wrapper.
        /// </summary>
        private void SpectraAutoscaleBoxZoomMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.SpectraAutoscaleBoxZoom = isChecked;
                AutoscaleBoxZoomMenuItem_Click(m_msResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Same pattern for the MS preview display, stored as ViewAutoscaleBoxZoom.
        /// </summary>
        private void ViewAutoscaleBoxZoomMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ViewAutoscaleBoxZoom = isChecked;
                AutoscaleBoxZoomMenuItem_Click(m_msPreviewWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Same pattern for the UV results display, stored as UVAutoscaleBoxZoom.
        /// </summary>
        private void UVAutoscaleBoxZoomMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.UVAutoscaleBoxZoom = isChecked;
                AutoscaleBoxZoomMenuItem_Click(m_uvResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Same pattern for the deconvolution results display, stored as DeconAutoscaleBoxZoom.
        /// </summary>
        private void DeconAutoscaleBoxZoomMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.DeconAutoscaleBoxZoom = isChecked;
                AutoscaleBoxZoomMenuItem_Click(m_deconvolutionResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Targets m_deconvolutionMirrorWrapper, which is a separate wrapper from
        /// m_deconvolutionResultsWrapper, and has its own layout flag, DeconMirrorAutoscaleBoxZoom.
        /// </summary>
        private void DeconMirrorAutoscaleBoxZoomMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.DeconMirrorAutoscaleBoxZoom = isChecked;
                AutoscaleBoxZoomMenuItem_Click(m_deconvolutionMirrorWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Same pattern for the difference results display, stored as DifferenceAutoscaleBoxZoom.
        /// </summary>
        private void DifferenceAutoscaleBoxZoomMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.DifferenceAutoscaleBoxZoom = isChecked;
                AutoscaleBoxZoomMenuItem_Click(m_differenceResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Shared worker for every box-zoom autoscale toggle. It sets BoxZoomAutoScaleMode on the
        /// wrapper's graphics display to the button state.
        /// </summary>
        private void AutoscaleBoxZoomMenuItem_Click(IUIWrapper wrapper, bool buttonChecked)
        {
            try
            {
                // Guards against a display that has not been created yet; in that case only the
                // layout flag set by the caller records the choice.
                if (wrapper.Exists)
                {
                    wrapper.IUIGraphicsDisplay.BoxZoomAutoScaleMode = buttonChecked;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Toggles linked Y axes for the chromatogram results display. It stores ChromLinkedYAxis
        /// in the layout first, then applies the value through LinkedYAxisMenuItem_Click.
        /// </summary>
        private void ChromLinkedYAxisMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ChromLinkedYAxis = isChecked;
                LinkedYAxisMenuItem_Click(m_chromResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Linked Y axes for the MS results display, stored as SpectraLinkedYAxis.
        /// </summary>
        private void SpectraLinkedYAxisMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.SpectraLinkedYAxis = isChecked;
                LinkedYAxisMenuItem_Click(m_msResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Linked Y axes for the MS preview display, stored as ViewLinkedYAxis.
        /// </summary>
        private void ViewLinkedYAxisMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.ViewLinkedYAxis = isChecked;
                LinkedYAxisMenuItem_Click(m_msPreviewWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Linked Y axes for the UV results display, stored as UVLinkedYAxis.
        /// </summary>
        private void UVLinkedYAxisMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.UVLinkedYAxis = isChecked;
                LinkedYAxisMenuItem_Click(m_uvResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Linked Y axes for the deconvolution results display, stored as DeconLinkedYAxis. There
        /// is no mirror-display variant of this toggle here.
        /// </summary>
        private void DeconLinkedYAxisMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.DeconLinkedYAxis = isChecked;
                LinkedYAxisMenuItem_Click(m_deconvolutionResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Linked Y axes for the difference results display, stored as DifferenceLinkedYAxis.
        /// </summary>
        private void DifferenceLinkedYAxisMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                bool isChecked = (e.Tool as StateButtonTool).Checked;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.DifferenceLinkedYAxis = isChecked;
                LinkedYAxisMenuItem_Click(m_differenceResultsWrapper, isChecked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Shared worker for the linked Y axis toggles. It sets LinkAllAxesY on the wrapper's plot
        /// control rather than on its graphics display interface.
        /// </summary>
        private void LinkedYAxisMenuItem_Click(IUIWrapper wrapper, bool buttonChecked)
        {
            try
            {
                // As with box zoom, a wrapper that does not exist is skipped, leaving only the
                // persisted layout flag.
                if (wrapper.Exists)
                {
                    wrapper.IQualPlotControlBase.LinkAllAxesY = buttonChecked;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Turns isotope pattern annotation on the MS results spectra on or off. The checked state
        /// is saved as SpectraIsotopePattern and then passed to SetSpectraAnnotationMode.
        /// </summary>
        private void SpectraIsotopePatternsMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                StateButtonTool tool = e.Tool as StateButtonTool;
                ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.SpectraIsotopePattern = tool.Checked;
                SetSpectraAnnotationMode(m_msResultsWrapper, tool.Checked);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Builds and sends a normalization command for chromatograms or mass spectra. It also
        /// records the presentation mode and ranges in m_PLState so the presentation layer knows
        /// how plots are normalized.
        /// </summary>
        private void NormalizeMenuItems_Click(object sender, ToolClickEventArgs e, NormalizationModes appMode, PresentationNormalizationModes presentationMode, ItemType itemType)
        {
            try
            {
                try
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                    // Defaults for modes other than SelectedRange: an empty collection is stored
                    // in state and the command receives a null range.
                    RangeCollection ranges = new RangeCollection();
                    IRange range = null;
                    SpecType specType = SpecType.Unspecified;
                    // Only SelectedRange reads the user's selection. The selection comes from the
                    // chromatogram or MS results display, taking index 0 of
                    // RetrieveSelectedRanges.
                    if (presentationMode == PresentationNormalizationModes.SelectedRange)
                    {
                        if (itemType == ItemType.Chromatogram && m_chromResultsWrapper.Exists)
                        {
                            ranges = m_chromResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                        }
                        else if (itemType == ItemType.Spectrum && presentationMode == PresentationNormalizationModes.SelectedRange && m_msResultsWrapper.Exists)
                        {
                            ranges = m_msResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                            specType = SpecType.MassSpectrum;
                        }
                        // No selection, or a display that does not exist, leaves ranges empty. The
                        // exception is then caught below, logged and rethrown, so no state is
                        // changed and no command is sent.
                        if (ranges.Count == 0)
                        {
                            throw new ArgumentNullException("No Ranges defined");
                        }
                        // Only the first range goes into the command, while the whole collection
                        // is stored in state. For example, two selected ranges are both kept in
                        // ChromNormalizeRanges, but only ranges[0] reaches
                        // CmdEnterNormalizationMode.
                        range = ranges[0];
                    }
                    // State is written before the command is sent, so m_PLState already holds the
                    // new mode when the app layer starts processing.
                    if (itemType == ItemType.Chromatogram)
                    {
                        m_PLState.ChromNormalize = presentationMode;
                        m_PLState.ChromNormalizeRanges = ranges;
                    }
                    else if (itemType == ItemType.Spectrum)
                    {
                        m_PLState.SpectraNormalize = presentationMode;
                        m_PLState.SpectraNormalizeRanges = ranges;
                        // Spectrum normalization always uses SpecType.MassSpectrum, whatever the
                        // range branch set; chromatograms keep SpecType.Unspecified.
                        specType = SpecType.MassSpectrum;
                    }
                    CmdEnterNormalizationMode cmd = new CmdEnterNormalizationMode(m_AppManager, appMode, itemType, range, specType);
                    // The command description is the clicked tool's resolved tooltip text.
                    cmd.Description = e.Tool.ToolTipTextResolved;
                    // Sent asynchronously, so this handler returns before normalization is
                    // applied.
                    SendAsyncToAppLayer(cmd);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    throw;
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Overload for deconvolution results. The selected range comes from
        /// m_deconvolutionResultsWrapper, state is stored in the DeconSpectra fields, and the
        /// caller supplies specType instead of it being fixed here.
        /// </summary>
        private void NormalizeMenuItems_Click(object sender, ToolClickEventArgs e, NormalizationModes appMode, PresentationNormalizationModes presentationMode, ItemType itemType, SpecType specType)
        {
            try
            {
                try
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                    RangeCollection ranges = new RangeCollection();
                    IRange range = null;
                    if (presentationMode == PresentationNormalizationModes.SelectedRange)
                    {
                        // Only a Spectrum item type reads a selection here. With SelectedRange and
                        // any other item type, ranges stays empty and the check below throws.
                        if (itemType == ItemType.Spectrum && presentationMode == PresentationNormalizationModes.SelectedRange && m_deconvolutionResultsWrapper.Exists)
                        {
                            ranges = m_deconvolutionResultsWrapper.IUIGraphicsDisplay.RetrieveSelectedRanges(0);
                        }
                        if (ranges.Count == 0)
                        {
                            throw new ArgumentNullException("No Ranges defined");
                        }
                        range = ranges[0];
                    }
                    // For item types other than Spectrum, no presentation state is recorded, but
                    // the command is still sent.
                    if (itemType == ItemType.Spectrum)
                    {
                        m_PLState.DeconSpectraNormalize = presentationMode;
                        m_PLState.DeconSpectraNormalizeRanges = ranges;
                    }
                    CmdEnterNormalizationMode cmd = new CmdEnterNormalizationMode(m_AppManager, appMode, itemType, range, specType);
                    cmd.Description = e.Tool.ToolTipTextResolved;
                    SendAsyncToAppLayer(cmd);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    throw;
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Menu entry point for switching data view. It discards the tool event and forwards sender
        /// and mode to the toolbar handler, so the menu and the toolbar share one command path.
        /// </summary>
        private void AnalysisCentricMenuItem_Click(object sender, ToolClickEventArgs e, DataView viewMode)
        {
            try
            {
                try
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                    AnalysisCentricToolbarItem_Click(sender, viewMode);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    throw;
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Switches between analysis-centric and data-centric data views by sending
        /// CmdSwitchDataView.
        /// </summary>
        private void AnalysisCentricToolbarItem_Click(object sender, DataView mode)
        {
            try
            {
                try
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                    CmdSwitchDataView cmd = new CmdSwitchDataView(m_AppManager, mode);
                    // The description always comes from one of the two named toolbar tools, not
                    // from the clicked tool, so it is the same whether the switch came from the
                    // menu or the toolbar. Any mode other than AnalysisCentric takes the "Data
                    // Centric State" tooltip.
                    if (mode == DataView.AnalysisCentric)
                    {
                        cmd.Description = ultraToolbarsManager1.Tools["Analysis Centric State"].ToolTipTextResolved;
                    }
                    else
                    {
                        cmd.Description = ultraToolbarsManager1.Tools["Data Centric State"].ToolTipTextResolved;
                    }
                    // Sent through SendSynchronouslyToAppLayer rather than the async path used by
                    // the normalization and checkmark handlers.
                    SendSynchronouslyToAppLayer(cmd);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    throw;
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Sends a command that sets the checkmark state of the analysis nodes to the given value.
        /// Which nodes are affected is decided by the command.
        /// </summary>
        private void CheckmarkAnalysisDataMenuItem_Click(object sender, ToolClickEventArgs e, bool checkmark)
        {
            try
            {
                try
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                    CmdSetCheckMarkStateForAnalysisNodes cmd = new CmdSetCheckMarkStateForAnalysisNodes(m_AppManager, checkmark);
                    cmd.Description = e.Tool.ToolTipTextResolved;
                    SendAsyncToAppLayer(cmd);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    throw;
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Switches the application color mode. The optional undoable flag is passed into the
        /// command and defaults to true.
        /// </summary>
        private void ColorModeMenuItem_Click(object sender, ToolClickEventArgs e, AppColorMode mode, bool undoable = true)
        {
            try
            {
                try
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                    CmdSwitchAppColorMode cmd = new CmdSwitchAppColorMode(m_AppManager, mode, undoable);
                    // e may be null when this is called from code rather than from a tool click.
                    // In that case a fixed description is used instead of a tooltip.
                    if (e == null)
                    {
                        cmd.Description = "CmdSwitchAppColorMode";
                    }
                    else
                    {
                        cmd.Description = e.Tool.ToolTipTextResolved;
                    }
                    // Sent synchronously, like the data view switch.
                    SendSynchronouslyToAppLayer(cmd);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    throw;
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Sends a command to assign a random display color. No target is passed, so the command
        /// itself decides which items it recolors.
        /// </summary>
        private void AssignRandomColorMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                try
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                    CmdSetRandomDisplayColor cmd = new CmdSetRandomDisplayColor(m_AppManager);
                    cmd.Description = e.Tool.ToolTipTextResolved;
                    SendAsyncToAppLayer(cmd);
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    throw;
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }

        /// <summary>
        /// Assigns a random color to one data item shown in the deconvolution mirror display,
        /// chosen from its currently visible plots.
        /// </summary>
        private void AssignRandomColorDifferenceMenuItem_Click(object sender, ToolClickEventArgs e)
        {
            try
            {
                try
                {
                    Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);
                    int[] visiblePlots = m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.VisiblePlots;
                    // The command is sent only when exactly three plots are visible; otherwise the
                    // click does nothing.
                    if (visiblePlots != null && visiblePlots.Length == 3)
                    {
                        // The third visible plot is used. For example, VisiblePlots of [4, 7, 9]
                        // sends the command for data item 9.
                        CmdSetDataItemRandomDisplayColor cmd = new CmdSetDataItemRandomDisplayColor(m_AppManager, visiblePlots[2]);
                        cmd.Description = e.Tool.ToolTipTextResolved;
                        SendAsyncToAppLayer(cmd);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
                    throw;
                }
            }
            finally
            {
                Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
            }
        }
    }
}
