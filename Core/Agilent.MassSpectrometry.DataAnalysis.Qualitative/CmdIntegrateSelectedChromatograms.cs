/*
 * Integrates the checked chromatograms within the time ranges given at construction, and
 * optionally extracts peak spectra. IsCommandAllowed narrows the selection in stages and returns
 * the chromatograms that remain. DoSpecialized passes them, with the ranges, to
 * IntegrateAndExtractPeakSpectra under a 0–100 progress tracker, reporting start before the work
 * and stop in a finally block.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command class for handling the "Integrate"
    /// </summary>
    [CommandClass("CmdIntegrateSelectedChromatograms")]
    public class CmdIntegrateSelectedChromatograms : QualCommandBase
    {
        private bool m_extractPeakSpectra;
        /// <summary>
        /// The time ranges that limit integration. GetParameters returns them together with the
        /// extraction flag.
        /// </summary>
        private RangeCollection m_selectedRanges;

        /// <summary>
        /// Initializes a new instance of the <see cref="CmdIntegrateSelectedChromatograms"/> class.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="extractPeakSpectra"></param>
        /// <param name="selectedRanges">selected timeranges of chromatograms to be integrated.</param>
        public CmdIntegrateSelectedChromatograms(AppManager appManager, bool extractPeakSpectra, RangeCollection selectedRanges)
            : base(appManager)
        {
            m_extractPeakSpectra = extractPeakSpectra;
            m_selectedRanges = selectedRanges;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_extractPeakSpectra, m_selectedRanges };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            DataItem[] selectedDataItems;

            // A refused selection is raised as an exception carrying the reason message.
            bool commandAllowed = IsCommandAllowed(m_AppManager, m_extractPeakSpectra, out reasonIfNotAllowed, out data);

            if (commandAllowed == false)
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            else
            {
                selectedDataItems = (DataItem[])data;
            }

            LimitProgressTracker tracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Command,
                        0, 100);

            tracker.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

            // The boiler-plate stuff gets highlight, integrate, and extract
            // --pull out the specialized portion
            try
            {

                // Integration and optional spectrum extraction happen inside
                // IntegrateAndExtractPeakSpectra. The finally block reports stop even if that call
                // throws.
                IntegrateAndExtractPeakSpectra(selectedDataItems, m_selectedRanges,
                    true, tracker, m_extractPeakSpectra, GeneratedActions, false, false, false);

            }
            finally
            {
                tracker.ReportProgress(ProgressStage.Stop, 100, new QualUserMessage(QualMessage.OperationComplete));
            }

        }

        #region static methods

        /// <summary>
        /// Conditions are added to the same query builder between queries, so each stage filters
        /// the one before it. The stages are: checked chromatograms; then those not marked as
        /// compound chromatograms; then, when extracting spectra, those whose IS_SIGNAL_CHROM
        /// attribute is not false. Each empty stage returns its own message. For example, if every
        /// checked chromatogram is a compound chromatogram, the second stage fails with
        /// CompoundChromatogramsCannotbeModified.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState,
            bool exctractPeakSpectra,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            // data must be chromatograms
            DataItemQueryBuilder queryChrom = new DataItemQueryBuilder();
            queryChrom.AddCondition(DataItemXMLAttrs.ITEM_TYPE, CompareOptions.Equal, ItemType.Chromatogram);
            queryChrom.AddCondition(DataItemXMLAttrs.IS_CHECKED, CompareOptions.Equal, true);
            DataItem[] chromatograms = appState.DataHeirarchy.QueryForDataItems(queryChrom);

            if (chromatograms.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoChromatogramsSelected);
                return false;
            }

            queryChrom.AddCondition(DataItemXMLAttrs.IS_CMPD_CHROM, CompareOptions.NotEqual, true);
            chromatograms = appState.DataHeirarchy.QueryForDataItems(queryChrom);

            if (chromatograms.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.CompoundChromatogramsCannotbeModified);
                return false;
            }

            if (exctractPeakSpectra)
            {
                queryChrom.AddCondition(DataItemXMLAttrs.IS_SIGNAL_CHROM, CompareOptions.NotEqual, false);
                chromatograms = appState.DataHeirarchy.QueryForDataItems(queryChrom);
                if (chromatograms.Length <= 0)
                {
                    data = null;
                    reasonIfNotAllowed = new QualUserMessage(QualMessage.OnlyMSorUVChromsCanbeUsedToExctractSpectra);
                    return false;
                }
            }

            // Only chromatograms that passed every stage applied are returned.
            data = chromatograms;
            reasonIfNotAllowed = null;
            return true;
        }

        #endregion //static methods
    }
}
