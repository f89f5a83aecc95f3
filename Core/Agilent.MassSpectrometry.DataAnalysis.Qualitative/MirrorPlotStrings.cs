namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Map of resource strings for MirrorPlots.
    /// </summary>
    public class MirrorPlotStrings
    {
        /// <summary>
        /// Read once from the resources when the class is first used, so the value follows the UI
        /// culture active at that moment.
        /// </summary>
        public static readonly string DeconMirrorSuffixToRemove = Resources.DeconMirrorSuffixToRemove;
    }
}
