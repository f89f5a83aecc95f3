namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Which side created a data item: the analysis view, the data view or the data store.
    /// </summary>
    internal enum DataItemCreator
    {
        /// <summary>
        /// AnalysisView
        /// </summary>
        AnalysisView,
        /// <summary>
        /// DataView
        /// </summary>
        DataView,
        /// <summary>
        /// DataStore
        /// </summary>
        DataStore,
    }
}
