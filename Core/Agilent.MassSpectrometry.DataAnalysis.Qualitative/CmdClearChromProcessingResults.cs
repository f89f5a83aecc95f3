/*
 * Clears processing results from the chromatograms chosen by
 * CmdIntegrateSelectedChromatograms.IsCommandAllowed, and either deletes or unlinks their child
 * peak spectra. For each chromatogram, an update action is started and its child spectra are
 * queried by parentSpectrumID before ClearResults runs. When anything was cleared, peak
 * highlighting is removed, annotations are reset and a save is flagged. The clearPeakSpectra flag
 * decides both whether the check insists on child spectra and whether those spectra are deleted or
 * only unlinked.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdClearChromProcessingResults")]
    public class CmdClearChromProcessingResults : QualCommandBase
    {
        /// <summary>
        /// True deletes child peak spectra; false keeps them and breaks their links to the
        /// chromatogram.
        /// </summary>
        private bool m_clearPeakSpectra;

        public CmdClearChromProcessingResults(AppManager appManager, bool clearPeakSpectra)
            : base(appManager)
        {
            m_clearPeakSpectra = clearPeakSpectra;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_clearPeakSpectra };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            // A failure caused only by the absence of peak spectra does not stop the command: data
            // still holds the chromatograms from the integration check, so their results are still
            // cleared. Any other failure throws.
            if (!IsCommandAllowed(m_AppManager, m_clearPeakSpectra, out reasonIfNotAllowed, out data))
            {
                QualUserMessage quMessage = reasonIfNotAllowed as QualUserMessage;
                
                if (quMessage == null)
                {
                    throw new MSDAApplicationException(reasonIfNotAllowed);
                }
                else if (quMessage.QualMessageID != QualMessage.NoPeakSpectraAvailable)
                {
                    throw new MSDAApplicationException(reasonIfNotAllowed);
                }
            }

            DataItem[] allChroms = (DataItem[])data;
            for (int i = allChroms.GetLowerBound(0); i <= allChroms.GetUpperBound(0); i++)
            {
                DataItem oneChrom = allChroms[i];
                // This update is ended only in the branch where ClearResults reports that
                // something was removed.
                DataActionItem data1 = GeneratedActions.StartDataItemUpdate(DataAction.DA_ClearProcessingResults,
                                                                            oneChrom);
                // If any result is cleared, we will see the Save needed
                IChromatogram chromObj = oneChrom.DataObj as IChromatogram;
                // Child spectra are looked up before the results are cleared.
                DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
                queryBuilder.AddCondition(DataItemXMLAttrs.parentSpectrumID, CompareOptions.Equal,
                                          oneChrom.ItemID);
                DataItem[] childrenSpectra = m_DataHierarchy.QueryForDataItems(queryBuilder); 
                // ClearResults returns whether any result was actually removed, and only then is
                // the chromatogram updated and marked for saving.
                bool chromProcessingResultCleared = ((IFXData)chromObj).ClearResults();
                if (chromProcessingResultCleared)
                {
                    GeneratedActions.EndDataItemUpdate(data1);
                    // Peak highlighting is switched off because the peaks it referred to have just
                    // been cleared.
                    if (oneChrom.PeaksHighlighted)
                        oneChrom.SetPeaksHighlighted(false, GeneratedActions);
                    SetChromatogramAnnotations(oneChrom, GeneratedActions);
                    m_DataHierarchy.SetSaveNeeded(oneChrom, true, GeneratedActions);
                }

                // Child spectra are handled whether or not any chromatogram result was cleared.
                if (childrenSpectra.Length > 0)
                {
                    if (m_clearPeakSpectra)
                    {
                        DeleteNodes(childrenSpectra, GeneratedActions, false);
                    }
                    else
                    {
                        // Keeps the spectra but detaches them from this chromatogram.
                        BreakLinks(new DataItem[] { oneChrom }, true, GeneratedActions);
                    }
                }
            }
        }

        /// <summary>
        /// Delegates chromatogram selection to the integration command's check, which also fills
        /// data with the chromatogram array. When clearPeakSpectra is true, at least one of those
        /// chromatograms must have a child spectrum.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appManager, bool clearPeakSpectra, out IUserMessage reasonIfNotAllowed, out object data)
        {
            if (!CmdIntegrateSelectedChromatograms.IsCommandAllowed(appManager, false, out reasonIfNotAllowed, out data))
            {             
                return false;
            }

            if (!clearPeakSpectra)
            {
                return true;
            }

            DataItem[] allChroms = (DataItem[])data;
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            for (int i = 0; i < allChroms.Length; i++)
            {
                // The builder is reused, so its conditions are cleared on each pass and only the
                // current chromatogram's id is matched.
                queryBuilder.ClearConditions();
                queryBuilder.AddCondition(DataItemXMLAttrs.parentSpectrumID, CompareOptions.Equal,
                                          allChroms[i].ItemID);
                DataItem[] childrenSpectra = appManager.DataHeirarchy.QueryForDataItems(queryBuilder);
                if (childrenSpectra.Length > 0)
                {
                    // One chromatogram with child spectra is enough to allow the command.
                    return true;
                }
            }

            // data still holds the chromatograms here; DoSpecialized relies on that when it
            // tolerates this particular message.
            reasonIfNotAllowed = new QualUserMessage(QualMessage.NoPeakSpectraAvailable);
            return false;
        }
    }
}
