namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// App Manger enables its client program to run in two modes : 
    /// 1) Default interactive mode (for applications such as 
    /// QualUI)
    /// 2) WorkListAutomation mode (For application such as 
    /// QualWrapper)
    /// </summary>
    public enum AppExecutionMode
    {
        /// <summary>
        /// default interactive mode such as the one
        /// used by QualUI
        /// </summary>
        Interactive,

        /// <summary>
        /// Mode used by WorkListAutomation (QualWrapper)
        /// </summary>
        WorkListAutomation,

        /// <summary>
        /// Mode used by the headless runner: the same as WorkListAutomation
        /// </summary>
        Headless = WorkListAutomation,

        /// <summary>
        /// Interactive without busy dialogs (compare results viewer)
        /// </summary>
        Silent,
    }
}
