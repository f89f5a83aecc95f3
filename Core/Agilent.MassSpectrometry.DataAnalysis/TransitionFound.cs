namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    ///  Where user D2 reported ion pairs came from ? 
    /// </summary>
    public enum TransitionFound
    {
        /// <summary>
        /// from MS/MS raw data 
        /// </summary>
        RawDataOnly = 0,

        /// <summary>
        /// this is from the patterns specified in the aquisition method. 
        /// </summary>
        AcqMethodOnly = 1,

        /// <summary>
        /// means both
        /// </summary>
        Both = 2
    }
}
