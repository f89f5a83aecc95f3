namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A plot that can show mirrored data.
    /// </summary>
    public interface IQualMirrorPlot
    {
        /// <summary>
        /// Gets whether the x axes are offset.
        /// </summary>
        bool OffsetXAxes
        {
            // Read only; callers cannot set the offset through this contract.
            get;
        }
    }
}
