using Agilent.MassSpectrometry.DataAnalysis.BaseCommon.BusinessObjects;
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon.CommResultInterfaces;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region ICombineIDResultAlgo
    /// <summary>
    /// Interface to combined ID results.
    /// </summary>
    public interface ICombineIDResultAlgoPlus
    {
        /// <summary>
        /// Merges Id results for a compound.
        /// </summary>
        /// <param name="resList">Results for one compound.</param>
        /// <param name="delayTime">Time between samples.</param>
        /// <param name="psetMergeSettings">Merge settings.</param>
        /// <param name="psetUnits">Unit measurements.</param>
        /// <param name="mergeSameFormulaResults">Indicates if sameformula result should be merged for .FIN export.</param>
        /// <returns>Combined result.</returns>
        ICombinedIDResultsPlus CombineCompoundIDResult(IResultList resList, double delayTime, IPSetMergeIDSettings psetMergeSettings, IPSetUnits psetUnits, bool mergeSameFormulaResults);

        /// <summary>
        /// Treats resList as a collection of algorithm results and combines them into a single result.
        /// </summary>
        /// <param name="resList">List of results.</param>
        /// <param name="delayTime">The arrival time difference between successive data files.</param>
        /// <param name="psetMergeSettings">Merge settings.</param>
        /// <param name="resultsListBelongsToCompound">Indicates if the results belong to a compound.</param>
        /// <param name="psetUnits">Units.</param>
        /// <param name="mergeSameFormulaResults">Indicates if sameformula result should be merged for .FIN export.</param>
        /// <returns>Combined result.</returns>
        ICombinedIDResultsPlus CombineIdResults(IResultList resList, double delayTime, IPSetMergeIDSettings psetMergeSettings,
            bool resultsListBelongsToCompound, IPSetUnits psetUnits, bool mergeSameFormulaResults);
    }
    #endregion
}
