namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A plot that compares a reference with a sample: overlaid, listed or mirrored.
    /// </summary>
    public interface IQualComparePlotControl
    {
        /// <summary>How the reference and the sample are shown.</summary>
        ComparePlotMode PlotMode { get; set; }
    }
}
