using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How the data tree is organized: by analysis (each data file with its items under it) or by
    /// data (items grouped by kind across files), and the other arrangements the windows offer.
    /// The names callers use for the same arrangement are one value.
    /// </summary>
    public enum DataView
    {
        /// <summary>Items under the analysis (data file) they come from.</summary>
        Analysis = 0,
        AnalysisCentric = Analysis,
        AnalysisView = Analysis,
        AnalysesView = Analysis,
        TopLevelAnalyses = Analysis,
        Sample = Analysis,
        Base = Analysis,

        /// <summary>Items grouped by kind of data across analyses.</summary>
        Data = 1,
        DataCentric = Data,
        DataView = Data,
        TopLevelData = Data,
        ItemType = Data,
        MST = Data,

        Method,
        MethodView,
        FileOrderFlat,
        FullPath,
        DataFile
    }
}
