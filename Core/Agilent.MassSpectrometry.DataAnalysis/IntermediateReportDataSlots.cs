namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The slots of the intermediate report data panel's parameter-set array.</summary>
    public enum IntermediateReportData
    {
        /// <summary>The intermediate report data set.</summary>
        PSET = 0,
    }
}
