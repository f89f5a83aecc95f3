namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The labels drawn on peaks, common to the chromatogram and the MS peak label settings
    /// (PSetChromPeakLabel, PSetMsPeakLabel): what the primary and secondary labels show and how
    /// they are placed. The logic labels a peak list with any of them (AppBusinessManager.LabelPeaks).
    /// </summary>
    public interface IPSetPeakLabel : IParameterSet
    {
        ResultAttribute PrimaryPeakLabel { get; set; }

        ResultAttribute SecondaryPeakLabel { get; set; }

        bool VerticalLabels { get; set; }

        bool LabelTopPlotOnly { get; set; }

        bool AllowLabelCollisions { get; set; }
    }
}
