namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How a compare plot shows the reference and the sample: overlaid in one pane, listed in one
    /// pane each, or mirrored (the reference drawn downwards under the sample).
    /// </summary>
    public enum ComparePlotMode
    {
        List = 0,
        Overlaid = 1,
        Mirror = 2,
    }
}
