namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// parameters needed for DA
    /// </summary>
    public interface IDifferentialAnalysis
    {
        /// <summary>
        /// Gets or sets Reference analysis's datasource Id
        /// </summary>
        int ReferenceDataSourceID
        {
            // Each of the two data source ids names an analysis in the data store; the file paths
            // give the analyses to compare.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Sample analysis's datasource Id
        /// </summary>
        int SampleDataSourceID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets DA method file Path
        /// </summary>
        string DAMethodFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Differential Analysis Label
        /// </summary>
        string DifferentialAnalysisLabel
        {
            // Read only; implementers build the label themselves.
            get;
        }

        /// <summary>
        /// Gets or sets Sample's analysis file Path
        /// </summary>
        string SampleFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Reference analysis's file Path
        /// </summary>
        string ReferenceFilePath
        {
            get;
            set;
        }
    }
}
