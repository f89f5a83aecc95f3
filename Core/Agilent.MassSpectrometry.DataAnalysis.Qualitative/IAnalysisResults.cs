namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This interface is the pre-"CGWs" method of adding compound-report info to the object model. Olf the method is 
    /// typeof(IAnalysisResults).GetMethod("set_ResultList", new Type[] { typeof(IResultList) });
    /// </summary>
    public interface IAnalysisResults
    {
        #region Public Methods

        /// <summary>
        /// Gets or sets the result list of the compound report
        /// </summary>
        IResultList ResultList { get; set; }

        #endregion Public Methods
    }
}
