namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The members count up from zero in the order listed, so their positions give the numeric
    /// values; add new members at the end to keep existing values.
    /// </summary>
    internal enum AppInternalDataAction
    {
        /// <summary>
        /// ChangedSourceItemId
        /// </summary>
        ChangedSourceItemId = 0,
        /// <summary>
        /// ChangedSourceSubId
        /// </summary>
        ChangedSourceSubId,
        /// <summary>
        /// ChangedFindCompoundResultsFlag
        /// </summary>
        ChangedFindCompoundResultsFlag,
        /// <summary>
        /// ChangedPeaksHighlightedFlag
        /// </summary>
        ChangedPeaksHighlightedFlag,
        /// <summary>
        /// ChangedSaveNeededFlag
        /// </summary>
        ChangedSaveNeededFlag,
        /// <summary>
        /// ChangedUserRequestedCheckMarkState
        /// </summary>
        ChangedUserRequestedCheckMarkState,
        /// <summary>
        /// ChangedDataAccessStorageMode
        /// </summary>
        ChangedDataAccessStorageMode
    }
}
