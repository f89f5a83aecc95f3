using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Which method is loaded when a data file (analysis) is opened: none (the method loaded now
    /// is used), the method saved with the file's results, or the method the file was acquired
    /// with. The names callers use for one choice are one value.
    /// </summary>
    public enum AnalysisMethodLoadOptions
    {
        /// <summary>No method is loaded from the data file; the method loaded now is used.</summary>
        DoNotLoadMethod = 0,
        None = DoNotLoadMethod,
        LoadNone = DoNotLoadMethod,
        UseMethodOnly = DoNotLoadMethod,
        UseCurrentlyLoaded = DoNotLoadMethod,

        /// <summary>The method saved with the data file's results.</summary>
        PreferAnalysisMethod,
        LoadFromResults = PreferAnalysisMethod,
        LoadMethodOnly = PreferAnalysisMethod,
        Parameters = PreferAnalysisMethod,
        MethodAndResultParameters = PreferAnalysisMethod,
        MostRecentMethod = PreferAnalysisMethod,
        AutomaticallyMatchingMethod = PreferAnalysisMethod,

        /// <summary>The method the data file was acquired with (saved by the worklist).</summary>
        PreferAcqMethod,
        LoadFromWorklist = PreferAcqMethod,

        /// <summary>A metabolites file.</summary>
        MetabolitesFile
    }
}
