/*
 * Routes toolbar clicks from seven toolbar managers to shared command routines on the form. The
 * seven panes are chromatogram, spectra, preview view, UV, deconvolution, deconvolution mirror and
 * difference. Each handler switches on the clicked tool's string key and passes along that pane's
 * results wrapper and a mode value, so one set of autoscale, unzoom, mouse-tool, annotation and
 * normalization routines serves every pane. All handlers except the deconvolution mirror one call
 * FlushUserDataFromEditors(e) before the switch. Every handler catches any exception, traces its
 * message when error tracing is on, and shows it to the user, so a failed command never escapes
 * the toolbar event.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Microsoft.Win32;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
internal partial class QualForm : Form {
    /// <summary>
    /// Tool menu click event.
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">tool click args</param>
    private void chromToolbarMgr_ToolClick(object sender, ToolClickEventArgs e)
    {
        try
        {
            // Runs before the switch, so whatever it does is finished before any command below
            // acts. It sits inside the try, so an exception it throws is traced and shown like a
            // failed command.
            FlushUserDataFromEditors(e);
            // C# matches string cases exactly and case-sensitively, so a key must match character
            // for character. A key that matches no case reaches default and is silently ignored.
            switch (e.Tool.Key)
            {
                // Next and previous share one call with no direction argument, so
                // PlotTitlePopupMenuItems_Click must work out the direction from e.Tool.Key
                // itself.
                case "Next Plot Chrom":
                case "Prev Plot Chrom":
                    PlotTitlePopupMenuItems_Click(sender, e, m_chromResultsWrapper);
                    break;
                // The five mouse-tool cases differ only in the MouseTool value. All of them pass
                // the chromatogram wrapper, so the tool state is set on that pane alone.
                case "Range Select Mouse Tool - Chrom":
                    MouseToolStateButton_Clicked(sender, e, m_chromResultsWrapper, MouseTool.RangeSelect);
                    break;
                case "Peak Select Mouse Tool - Chrom":
                    MouseToolStateButton_Clicked(sender, e, m_chromResultsWrapper, MouseTool.PeakSelect);
                    break;
                case "Manual Integration Mouse Tool - Chrom":
                    MouseToolStateButton_Clicked(sender, e, m_chromResultsWrapper, MouseTool.ManualIntegration);
                    break;
                case "Walk Chromatogram Mouse Tool - Chrom":
                    MouseToolStateButton_Clicked(sender, e, m_chromResultsWrapper, MouseTool.WalkChromatogram);
                    break;
                case "Annotation Mouse Tool - Chrom":
                    MouseToolStateButton_Clicked(sender, e, m_chromResultsWrapper, MouseTool.Annotate);
                    break;
                // Each chromatogram autoscale call is followed by UpdateCurrentZoomRanges on the
                // same wrapper. That call comes after the autoscale, so it sees the axes the
                // autoscale has just set.
                case "Autoscale X - Chrom":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_chromResultsWrapper,
                        PlotAutoscaleMode.X);
                    UpdateCurrentZoomRanges(m_chromResultsWrapper);
                    break;
                case "Autoscale Y - Chrom":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_chromResultsWrapper,
                        PlotAutoscaleMode.Y);
                    UpdateCurrentZoomRanges(m_chromResultsWrapper);
                    break;
                case "Autoscale X and Y - Chrom":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_chromResultsWrapper,
                        PlotAutoscaleMode.XY);
                    UpdateCurrentZoomRanges(m_chromResultsWrapper);
                    break;
                // Overlaid and list mode go to a chromatogram-specific handler that takes the
                // PaneMode but no wrapper.
                case "Overlaid mode - Chrom":
                    ChromOverlaidModeButton_Clicked(sender, e, PaneMode.Overlaid);
                    break;
                case "List mode - Chrom":
                    ChromOverlaidModeButton_Clicked(sender, e, PaneMode.List);
                    break;
                case "Anchor Chrom - chrom":
                    AnchorChromMenuItem_Click(sender, e);
                    break;
                // Unzoom takes only the wrapper, not sender or e, so it cannot depend on which
                // tool was clicked.
                case "Unzoom - chrom":
                    UIMenuProcessingUtility.UnzoomMenuItem_Click(m_chromResultsWrapper);
                    break;
                // The four scale commands pair a NormalizationModes value with a
                // PresentationNormalizationModes value, all tagged ItemType.EicChrom. The pairs
                // are Plot with ScaleAll, PlotVisible with EqualScale, PlotVisible with
                // IndependentScale, and None with NoScaling. The two "Scale Each" cases therefore
                // differ only in their presentation mode.
                case "Scale All - Chrom":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.Plot, 
						PresentationNormalizationModes.ScaleAll, ItemType.EicChrom);
                    break;
                case "Scale Each within X Range - Chrom":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.PlotVisible, 
						PresentationNormalizationModes.EqualScale, ItemType.EicChrom);
                    break;
                case "Scale Each - Chrom":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.PlotVisible, 
						PresentationNormalizationModes.IndependentScale, ItemType.EicChrom);
                    break;
                case "Scale Off - Chrom":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.None, 
						PresentationNormalizationModes.NoScaling, ItemType.EicChrom);
                    break;
                // Box-zoom autoscale and linked Y-axis each go to a chromatogram-specific handler
                // that gets only sender and e.
                case "Autoscale Box Zoom - Chrom":
                    ChromAutoscaleBoxZoomMenuItem_Click(sender, e);
                    break;
                case "Linked Y-axis Mode - Chrom":
                    ChromLinkedYAxisMenuItem_Click(sender, e);
                    break;
                // Every pane's print command reaches this same PrintWindowMenu_Click without a
                // pane argument, so any pane-specific behavior must come from sender or e.
                case "Print Visible Plots - Chrom":
                    PrintWindowMenu_Click(sender, e);
                    break;
                // The PLState key chooses which set of display options the configuration popup
                // works on.
                case "Display Properties - Chrom":
                    DynamicConfigurationPopupMenuItems_Click(sender, e, PLState.KeyChromatogramDisplayOptions);
                    break;
                // The four annotation commands all pass the chromatogram wrapper, so selection and
                // deletion act only on that pane's annotations.
                case "Select All Annotations - Chrom":
                    SelectAllAnnotationMenuItem_Clicked(sender, e, m_chromResultsWrapper);
                    break;
                case "Delete Selected Annotations - Chrom":
                    DeleteAnnotationMenuItem_Clicked(sender, e, m_chromResultsWrapper);
                    break;
                case "Delete All Annotations - Chrom":
                    DeleteAllAnnotationMenuItem_Clicked(sender, e, m_chromResultsWrapper);
                    break;
                case "Annotation Properties - Chrom":
                    AnnotationPropertiesMenuItem_Clicked(sender, e, m_chromResultsWrapper);
                    break;
                // Keys with no case above, such as keys for tools this handler does not list, do
                // nothing.
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            // Only ex.Message is traced, and only when traceSwitch.TraceError is enabled. The
            // stack trace is not written.
            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);

            // After the message is shown, the event handler returns normally, so the toolbar sees
            // no exception.
            DisplayUserMessage.Show(ex);
        }
    }

    /// <summary>
    /// Toolbar spectra menu click event.
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">tool click args</param>
    private void spectraToolbarMgr_ToolClick(object sender, ToolClickEventArgs e)
    {
        try
        {
            // The spectra handler flushes editors first, just like the chromatogram handler.
            FlushUserDataFromEditors(e);
            switch (e.Tool.Key)
            {
                // Next and previous share one call here too; the spectra wrapper is the target.
                case "Next Plot - Spectra":
                case "Prev Plot - Spectra":
                    PlotTitlePopupMenuItems_Click(sender, e, m_msResultsWrapper);
                    break;
                case "Annotation Mouse Tool - Spectra":
                    MouseToolStateButton_Clicked(sender, e, m_msResultsWrapper, MouseTool.Annotate);
                    break;
                // The delta-mass caliper tool exists on the spectra, deconvolution and difference
                // panes but not on the chromatogram pane.
                case "Delta Mass Caliper Mouse Tool - Spectra":
                    MouseToolStateButton_Clicked(sender, e, m_msResultsWrapper,MouseTool.DeltaMasses);
                    break;
                case "Range Select Mouse Tool - Spectra":
                    MouseToolStateButton_Clicked(sender, e, m_msResultsWrapper,MouseTool.RangeSelect);
                    break;
                // As on the chromatogram pane, each autoscale here is followed by
                // UpdateCurrentZoomRanges on the spectra wrapper.
                case "Autoscale X and Y - Spectra":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_msResultsWrapper,
                        PlotAutoscaleMode.XY);
                    UpdateCurrentZoomRanges(m_msResultsWrapper);
                    break;
                case "Autoscale X - Spectra":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_msResultsWrapper, 
                        PlotAutoscaleMode.X);
                    UpdateCurrentZoomRanges(m_msResultsWrapper);
                    break;
                case "Autoscale Y - Spectra":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_msResultsWrapper, 
                        PlotAutoscaleMode.Y);
                    UpdateCurrentZoomRanges(m_msResultsWrapper);
                    break;
                // The PaneMode value goes to a spectra-specific handler, which mirrors the
                // chromatogram handler's pattern.
                case "Overlaid mode - Spectra":
                    SpectraOverlaidModeButton_Clicked(sender, e, PaneMode.Overlaid);
                    break;
                case "List mode - Spectra":
                    SpectraOverlaidModeButton_Clicked(sender, e, PaneMode.List);
                    break;
                // The spectra pane's anchor command goes to its own handler, separate from the
                // chromatogram anchor handler.
                case "Anchor Spectrum - Spectra":
                    AnchorSpectrumMenuItem_Click(sender, e);
                    break;
                case "Unzoom - Spectra":
                    UIMenuProcessingUtility.UnzoomMenuItem_Click(m_msResultsWrapper);
                    break;
                // The spectra scale commands pass ItemType.Spectrum. The mode pairs are the
                // same as on the chromatogram pane.
                case "Scale All - Spectra":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.Plot, 
						PresentationNormalizationModes.ScaleAll, ItemType.Spectrum);
                    break;
                case "Scale Each within X Range - Spectra":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.PlotVisible,
						 PresentationNormalizationModes.EqualScale, ItemType.Spectrum);
                    break;
                case "Scale Each - Spectra":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.PlotVisible, 
						PresentationNormalizationModes.IndependentScale, ItemType.Spectrum);
                    break;
                case "Scale Off - Spectra":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.None, 
						PresentationNormalizationModes.NoScaling, ItemType.Spectrum);
                    break;
                case "Autoscale Box Zoom - Spectra":
                    SpectraAutoscaleBoxZoomMenuItem_Click(sender, e);
                    break;
                case "Linked Y-axis Mode - Spectra":
                    SpectraLinkedYAxisMenuItem_Click(sender, e);
                    break;
                // Showing isotope patterns is a spectra-only command; no other handler in this
                // class routes it.
                case "Show Isotope Patterns - Spectra":
                    SpectraIsotopePatternsMenuItem_Click(sender, e);
                    break;
                // This passes PLState.KeySpectrumDisplayOptions, the same key the view pane's
                // Display Properties uses.
                case "Display Properties - Spectra":
                    DynamicConfigurationPopupMenuItems_Click(sender, e, PLState.KeySpectrumDisplayOptions);
                    break;
                case "Print Visible Plots - Spectra":
                    PrintWindowMenu_Click(sender, e);
                    break;
                // Caliper keys fall through to the same routines as annotation keys. Those
                // routines receive no separate caliper flag, so any difference must come from
                // e.Tool.Key or the wrapper.
                case "Select All Annotations - Spectra":
                case "Select All Calipers - Spectra":
                    SelectAllAnnotationMenuItem_Clicked(sender, e, m_msResultsWrapper);
                    break;
                case "Delete Selected Annotations - Spectra":
                case "Delete Selected Calipers - Spectra":
                    DeleteAnnotationMenuItem_Clicked(sender, e, m_msResultsWrapper);
                    break;
                case "Delete All Annotations - Spectra":
                case "Delete All Calipers - Spectra":
                    DeleteAllAnnotationMenuItem_Clicked(sender, e, m_msResultsWrapper);
                    break;
                case "Annotation Properties - Spectra":
                case "Caliper Properties - Spectra":
                    AnnotationPropertiesMenuItem_Clicked(sender, e, m_msResultsWrapper);
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);

            DisplayUserMessage.Show(ex);
        }
    }

    /// <summary>
    /// Tool menu click event.
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">tool click args</param>
    private void viewToolbarMgr_ToolClick(object sender, ToolClickEventArgs e)
    {
        try
        {
            // The view handler flushes editors before dispatching, like the results panes.
            FlushUserDataFromEditors(e);
            switch (e.Tool.Key)
            {
                case "Next Plot - View":
                case "Prev Plot - View":
                    // The view pane's commands act on m_msPreviewWrapper.
                    PlotTitlePopupMenuItems_Click(sender, e, m_msPreviewWrapper);
                    break;
                // Unlike the chromatogram and spectra panes, the view pane does not call
                // UpdateCurrentZoomRanges after autoscaling.
                case "Autoscale X and Y - View":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_msPreviewWrapper, 
                        PlotAutoscaleMode.XY);
                    break;
                case "Autoscale X - View":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_msPreviewWrapper, 
                        PlotAutoscaleMode.X);
                    break;
                case "Autoscale Y - View":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_msPreviewWrapper, 
                        PlotAutoscaleMode.Y);
                    break;
                // The view pane has no mouse-tool, annotation or scale cases. Any such key
                // reaching this handler falls to default.
                case "Overlaid mode - View":
                    ViewOverlaidModeButton_Clicked(sender, e, PaneMode.Overlaid);
                    break;
                case "List mode - View":
                    ViewOverlaidModeButton_Clicked(sender, e, PaneMode.List);
                    break;
                // Copying to user spectra is offered only on this pane.
                case "Copy to User Spectra - View":
                    CopyToUserSpectraMenuItem_Click(sender, e);
                    break;
                case "Unzoom - View":
                    UIMenuProcessingUtility.UnzoomMenuItem_Click(m_msPreviewWrapper);
                    break;
                case "Autoscale Box Zoom - View":
                    ViewAutoscaleBoxZoomMenuItem_Click(sender, e);
                    break;
                case "Linked Y-axis Mode - View":
                    ViewLinkedYAxisMenuItem_Click(sender, e);
                    break;
                // This uses the same display-options key as the spectra pane, not a separate view
                // key.
                case "Display Properties - View":
                    DynamicConfigurationPopupMenuItems_Click(sender, e, PLState.KeySpectrumDisplayOptions);
                    break;
                case "Print Visible Plots - View":
                    PrintWindowMenu_Click(sender, e);
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            // Errors here are traced and shown in the same way as in the other handlers.
            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);

            DisplayUserMessage.Show(ex);
        }
    }

    /// <summary>
    /// Tool UV menu click event.
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">tool click args</param>
    private void uvToolbarMgr_ToolClick(object sender, ToolClickEventArgs e)
    {
        try
        {
            // The UV handler flushes editors before dispatching, like the other results panes.
            FlushUserDataFromEditors(e);
            switch (e.Tool.Key)
            {
                // The UV pane's commands act on m_uvResultsWrapper.
                case "Next Plot - UV":
                case "Prev Plot - UV":
                    PlotTitlePopupMenuItems_Click(sender, e, m_uvResultsWrapper);
                    break;
                // There is no UpdateCurrentZoomRanges call after these UV autoscale cases.
                case "Autoscale X and Y - UV":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_uvResultsWrapper, 
                        PlotAutoscaleMode.XY);
                    break;
                case "Autoscale X - UV":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_uvResultsWrapper, 
                        PlotAutoscaleMode.X);
                    break;
                case "Autoscale Y - UV":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_uvResultsWrapper, 
                        PlotAutoscaleMode.Y);
                    break;
                // The UV keys spell "Mode" with a capital M, unlike the lowercase "mode" on the
                // other panes. Because matching is exact, the toolbar keys must use this exact
                // spelling.
                case "Overlaid Mode - UV":
                    UVOverlaidModeButton_Clicked(sender, e, PaneMode.Overlaid);
                    break;
                case "List Mode - UV":
                    UVOverlaidModeButton_Clicked(sender, e, PaneMode.List);
                    break;
                case "Unzoom - UV":
                    UIMenuProcessingUtility.UnzoomMenuItem_Click(m_uvResultsWrapper);
                    break;
                case "Autoscale Box Zoom - UV":
                    UVAutoscaleBoxZoomMenuItem_Click(sender, e);
                    break;
                case "Linked Y-axis Mode - UV":
                    UVLinkedYAxisMenuItem_Click(sender, e);
                    break;
                // UV display properties use their own PLState key.
                case "Display Properties - UV":
                    DynamicConfigurationPopupMenuItems_Click(sender, e, PLState.KeyUVSpectraDisplayOptions);
                    break;
                case "Print Visible Plots - UV":
                    PrintWindowMenu_Click(sender, e);
                    break;
                // Only the annotate and range-select mouse tools are routed for UV.
                case "Annotation Mouse Tool - UV":
                    MouseToolStateButton_Clicked(sender, e, m_uvResultsWrapper, MouseTool.Annotate);
                    break;
                case "Range Select Mouse Tool - UV":
                    MouseToolStateButton_Clicked(sender, e, m_uvResultsWrapper, MouseTool.RangeSelect);
                    break;
                // UV has no caliper keys, so only the annotation spelling of each command is
                // matched.
                case "Select All Annotations - UV":
                    SelectAllAnnotationMenuItem_Clicked(sender, e, m_uvResultsWrapper);
                    break;
                case "Delete Selected Annotations - UV":
                    DeleteAnnotationMenuItem_Clicked(sender, e, m_uvResultsWrapper);
                    break;
                case "Delete All Annotations - UV":
                    DeleteAllAnnotationMenuItem_Clicked(sender, e, m_uvResultsWrapper);
                    break;
                case "Annotation Properties - UV":
                    AnnotationPropertiesMenuItem_Clicked(sender, e, m_uvResultsWrapper);
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            // UV command failures are traced and shown like the others.
            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);

            DisplayUserMessage.Show(ex);
        }

    }

    /// <summary>
    /// Deconvolution menu click event.
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">tool click args</param>
    private void deconToolbarMgr_ToolClick(object sender, ToolClickEventArgs e)
    {
        try
        {
            // The deconvolution handler flushes editors before dispatching.
            FlushUserDataFromEditors(e);
            switch (e.Tool.Key)
            {
                case "Next Plot - Decon":
                case "Prev Plot - Decon":
                    // The deconvolution pane's commands act on m_deconvolutionResultsWrapper.
                    PlotTitlePopupMenuItems_Click(sender, e, m_deconvolutionResultsWrapper);
                    break;
                // There is no UpdateCurrentZoomRanges call after these deconvolution autoscale
                // cases.
                case "Autoscale X and Y - Decon":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_deconvolutionResultsWrapper, 
                        PlotAutoscaleMode.XY);
                    break;
                case "Autoscale X - Decon":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_deconvolutionResultsWrapper, 
                        PlotAutoscaleMode.X);
                    break;
                case "Autoscale Y - Decon":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_deconvolutionResultsWrapper, 
                        PlotAutoscaleMode.Y);
                    break;
                // Overlaid and list mode go to the deconvolution-specific handler.
                case "Overlaid mode - Decon":
                    DeconOverlaidModeButton_Clicked(sender, e, PaneMode.Overlaid);
                    break;
                case "List mode - Decon":
                    DeconOverlaidModeButton_Clicked(sender, e, PaneMode.List);
                    break;
                case "Unzoom - Decon":
                    UIMenuProcessingUtility.UnzoomMenuItem_Click(m_deconvolutionResultsWrapper);
                    break;
                case "Autoscale Box Zoom - Decon":
                    DeconAutoscaleBoxZoomMenuItem_Click(sender, e);
                    break;
                case "Linked Y-axis Mode - Decon":
                    DeconLinkedYAxisMenuItem_Click(sender, e);
                    break;
                case "Display Properties - Decon":
                    DynamicConfigurationPopupMenuItems_Click(sender, e, PLState.KeyDeconSpectraDisplayOptions);
                    break;
                case "Print Visible Plots - Decon":
                    PrintWindowMenu_Click(sender, e);
                    break;
                // This button goes to MirrorPlotButton_Click. The mirror pane's own commands are
                // routed by deconMirrorToolbarMgr_ToolClick below.
                case "Mirror Plot - Decon":
                    MirrorPlotButton_Click(sender,e);
                    break;
                case "Annotation Mouse Tool - Decon":
                    MouseToolStateButton_Clicked(sender, e, m_deconvolutionResultsWrapper, 
                        MouseTool.Annotate);
                    break;
                case "Delta Mass Caliper Mouse Tool - Decon":
                    MouseToolStateButton_Clicked(sender, e, m_deconvolutionResultsWrapper,
                        MouseTool.DeltaMasses);
                    break;
                case "Range Select Mouse Tool - Decon":
                    MouseToolStateButton_Clicked(sender, e, m_deconvolutionResultsWrapper, 
                        MouseTool.RangeSelect);
                    break;
                // EditDeconPeaks is set only from this pane's manual peak change tool.
                case "Manual Peak Change Mouse Tool - Decon":
                    MouseToolStateButton_Clicked(sender, e, m_deconvolutionResultsWrapper, 
                        MouseTool.EditDeconPeaks);
                    break;
                // As on the spectra pane, each caliper key shares its annotation routine, here
                // with the deconvolution wrapper.
                case "Select All Annotations - Decon":
                case "Select All Calipers - Decon":
                    SelectAllAnnotationMenuItem_Clicked(sender, e, m_deconvolutionResultsWrapper);
                    break;
                case "Delete Selected Annotations - Decon":
                case "Delete Selected Calipers - Decon":
                    DeleteAnnotationMenuItem_Clicked(sender, e, m_deconvolutionResultsWrapper);
                    break;
                case "Delete All Annotations - Decon":
                case "Delete All Calipers - Decon":
                    DeleteAllAnnotationMenuItem_Clicked(sender, e, m_deconvolutionResultsWrapper);
                    break;
                case "Annotation Properties - Decon":
                case "Caliper Properties - Decon":
                    AnnotationPropertiesMenuItem_Clicked(sender, e, m_deconvolutionResultsWrapper);
                    break;
                // The deconvolution scale commands use the same mode pairs as the other panes.
                // They also pass SpecType.ConvolutedMSSpectrum as a sixth argument, so they use an
                // overload the chromatogram and spectra cases do not.
                case "Scale All - Decon":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.Plot,
                        PresentationNormalizationModes.ScaleAll, ItemType.Spectrum, 
                        SpecType.ConvolutedMSSpectrum);
                    break;
                case "Scale Each within X Range - Decon":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.PlotVisible,
                        PresentationNormalizationModes.EqualScale, ItemType.Spectrum, 
                        SpecType.ConvolutedMSSpectrum);
                    break;
                case "Scale Each - Decon":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.PlotVisible,
                        PresentationNormalizationModes.IndependentScale, ItemType.Spectrum, 
                        SpecType.ConvolutedMSSpectrum);
                    break;
                case "Scale Off - Decon":
                    NormalizeMenuItems_Click(sender, e, NormalizationModes.None, 
                        PresentationNormalizationModes.NoScaling, ItemType.Spectrum, 
                        SpecType.ConvolutedMSSpectrum);
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            // Deconvolution command failures are traced and shown to the user.
            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);

            DisplayUserMessage.Show(ex);
        }
    }

    /// <summary>
    /// Deconvolution menu click event.
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">tool click args</param>
    private void deconMirrorToolbarMgr_ToolClick(object sender, ToolClickEventArgs e)
    {
        try
        {
            // Unlike the other handlers, this one switches on the key without calling
            // FlushUserDataFromEditors first.
            switch (e.Tool.Key)
            {
                // The mirror commands act on m_deconvolutionMirrorWrapper. There is no
                // next/previous plot, mouse-tool or annotation case here.
                case "Autoscale X and Y - DeconMirror":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_deconvolutionMirrorWrapper, 
                        PlotAutoscaleMode.XY);
                    break;
                case "Autoscale X - DeconMirror":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_deconvolutionMirrorWrapper, 
                        PlotAutoscaleMode.X);
                    break;
                case "Autoscale Y - DeconMirror":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e, m_deconvolutionMirrorWrapper, 
                        PlotAutoscaleMode.Y);
                    break;
                // Unzoom resets the mirror wrapper alone; the deconvolution pane's zoom is left as
                // it is.
                case "Unzoom - DeconMirror":
                    UIMenuProcessingUtility.UnzoomMenuItem_Click(m_deconvolutionMirrorWrapper);
                    break;
                case "Autoscale Box Zoom - DeconMirror":
                    DeconMirrorAutoscaleBoxZoomMenuItem_Click(sender, e);
                    break;
                case "Print Visible Plots - DeconMirror":
                    PrintWindowMenu_Click(sender, e);
                    break;
                // Difference, invert and offset are commands of this mirror pane alone. Each goes
                // to its own handler with only sender and e.
                case "Difference - DeconMirror":
                    DeconMirrorDifferenceButton_Click(sender,e);
                    break;
                case "Invert Plots - DeconMirror":
                    DeconMirrorInvertPlots_Click(sender,e);
                    break;
                case "Offset Plots - DeconMirror":
                    DeconMirrorOffsetPlots_Click(sender,e);
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            // Even without the editor flush, mirror command failures are still caught, traced and
            // shown.
            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);

            DisplayUserMessage.Show(ex);
        }
    }

    /// <summary>
    /// Difference menu click event.
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">tool click args</param>
    private void differenceToolbarMgr_ToolClick(object sender, ToolClickEventArgs e)
    {
        try
        {
            // The difference handler flushes editors before dispatching.
            FlushUserDataFromEditors(e);
            switch (e.Tool.Key)
            {
                // Autoscale here acts on m_differenceResultsWrapper and is not followed by
                // UpdateCurrentZoomRanges.
                case "Autoscale X and Y - Difference":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e,
                        m_differenceResultsWrapper, PlotAutoscaleMode.XY);
                    break;
                case "Autoscale X - Difference":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e,
                        m_differenceResultsWrapper, PlotAutoscaleMode.X);
                    break;
                case "Autoscale Y - Difference":
                    UIMenuProcessingUtility.AutoscaleButton_Clicked(sender, e,
                        m_differenceResultsWrapper, PlotAutoscaleMode.Y);
                    break;
                case "Unzoom - Difference":
                    UIMenuProcessingUtility.UnzoomMenuItem_Click(
                        m_differenceResultsWrapper);
                    break;
                // Box-zoom autoscale and linked Y-axis go to difference-specific handlers that get
                // only sender and e.
                case "Autoscale Box Zoom - Difference":
                    DifferenceAutoscaleBoxZoomMenuItem_Click(sender, e);
                    break;
                case "Linked Y-axis Mode - Difference":
                    DifferenceLinkedYAxisMenuItem_Click(sender, e);
                    break;
                case "Print Visible Plots - Difference":
                    PrintWindowMenu_Click(sender, e);
                    break;
                // The difference pane supports the annotate, delta-mass caliper and range-select
                // mouse tools.
                case "Annotation Mouse Tool - Difference":
                    MouseToolStateButton_Clicked(sender, e, 
                        m_differenceResultsWrapper, MouseTool.Annotate);
                    break;
                case "Delta Mass Caliper Mouse Tool - Difference":
                    MouseToolStateButton_Clicked(sender, e,
                        m_differenceResultsWrapper, MouseTool.DeltaMasses);
                    break;
                case "Range Select Mouse Tool - Difference":
                    MouseToolStateButton_Clicked(sender, e,
                        m_differenceResultsWrapper, MouseTool.RangeSelect);
                    break;
                // As on the spectra and deconvolution panes, each caliper key shares its
                // annotation routine.
                case "Select All Annotations - Difference":
                case "Select All Calipers - Difference":
                    SelectAllAnnotationMenuItem_Clicked(sender, e, m_differenceResultsWrapper);
                    break;
                case "Delete Selected Annotations - Difference":
                case "Delete Selected Calipers - Difference":
                    DeleteAnnotationMenuItem_Clicked(sender, e, m_differenceResultsWrapper);
                    break;
                case "Delete All Annotations - Difference":
                case "Delete All Calipers - Difference":
                    DeleteAllAnnotationMenuItem_Clicked(sender, e, m_differenceResultsWrapper);
                    break;
                case "Annotation Properties - Difference":
                case "Caliper Properties - Difference":
                    AnnotationPropertiesMenuItem_Clicked(sender, e, m_differenceResultsWrapper);
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            // Difference command failures are traced when error tracing is on, then shown to the
            // user.
            Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);

            DisplayUserMessage.Show(ex);
        }
    }
}
}
