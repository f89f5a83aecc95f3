namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>
    /// The plot commands the pane toolbars and context menus share: autoscale, unzoom, box zoom
    /// autoscaling, linked y axes and the overlaid/list pane modes. A pane whose control is not
    /// created ignores them.
    /// </summary>
    public static class UIMenuProcessingUtility
    {
        /// <summary>Autoscales a plot pane's axes.</summary>
        public static void AutoscaleButton_Clicked(object sender, ToolClickEventArgs e, IUIWrapper wrapper, PlotAutoscaleMode autoscaleMode)
        {
            if (wrapper.Exists && wrapper.IUIGraphicsDisplay != null)
            {
                wrapper.IUIGraphicsDisplay.Autoscale(autoscaleMode);
            }
        }

        /// <summary>Goes back one zoom step of a plot pane.</summary>
        public static void UnzoomMenuItem_Click(IUIWrapper wrapper)
        {
            if (wrapper.Exists && wrapper.IUIGraphicsDisplay != null)
            {
                wrapper.IUIGraphicsDisplay.UnzoomStep();
            }
        }

        /// <summary>Whether a box zoom of a plot pane autoscales the y axis to the data inside the box.</summary>
        public static void AutoscaleBoxZoomMenuItem_Click(IUIWrapper wrapper, bool autoscale)
        {
            if (wrapper.Exists && wrapper.IUIGraphicsDisplay != null)
            {
                wrapper.IUIGraphicsDisplay.BoxZoomAutoScaleMode = autoscale;
            }
        }

        /// <summary>Whether the y axes of a plot pane's panes are linked.</summary>
        public static void LinkedYAxisMenuItem_Click(IUIWrapper wrapper, bool linked)
        {
            if (wrapper.Exists && wrapper.IQualPlotControlBase != null)
            {
                wrapper.IQualPlotControlBase.LinkAllAxesY = linked;
            }
        }

        /// <summary>Shows a plot pane's items overlaid in one pane or listed in one pane each.</summary>
        public static void OverlaidModeButton_Clicked(IUIWrapper wrapper, PaneMode paneMode)
        {
            if (wrapper.Exists && wrapper.IQualPlotControlBase != null)
            {
                wrapper.IQualPlotControlBase.PaneMode = paneMode;
            }
        }

        /// <summary>Shows a compare plot's reference and sample overlaid, listed or mirrored.</summary>
        public static void OverlaidModeButton_Clicked(IUIWrapper wrapper, ComparePlotMode plotMode)
        {
            if (wrapper.Exists && wrapper.IQualComparePlotControl != null)
            {
                wrapper.IQualComparePlotControl.PlotMode = plotMode;
            }
        }
    }
}
