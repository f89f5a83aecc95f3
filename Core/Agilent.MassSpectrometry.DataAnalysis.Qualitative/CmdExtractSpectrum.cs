/*
 * Extracts spectra over the stored time ranges from one chromatogram into the preview spectrum
 * items of each chosen analysis, then either leaves them, copies them to user spectra or moves
 * them to background spectra. DoSpecialized validates through IsCommandAllowed and the range
 * check, walks every open analysis, clears the previews of analyses not chosen, and calls
 * ExtractPreviewSpectraFromAnalysis for the rest. That method reuses existing preview items by
 * position, adds new ones when more spectra exist, deletes leftovers and sets zoom ranges on the
 * source chromatogram. The unhighlightOthers flag is shared by ref across analyses, so only the
 * first highlighted spectrum clears the earlier highlight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This command adds a spectrum to the data history.
    /// </summary>
    [CommandClass("CmdExtractSpectrum")]
    public class CmdExtractSpectrum : QualCommandBase
    {
        /// <summary>
        /// These are the time ranges to extract; a null or empty collection makes DoSpecialized
        /// throw.
        /// </summary>
        private RangeCollection m_specifiedExtractionRanges = null;
        /// <summary>
        /// This value chooses what happens after the previews are made, and it also turns
        /// background subtraction off for the background destination.
        /// </summary>
        private ExtractedSpectrumDestination m_destination;
        /// <summary>
        /// This is the data hierarchy item id of the chromatogram that spectra are extracted from.
        /// </summary>
        private int m_chromId;
        /// <summary>
        /// These are the analysis ids to operate on; IsCommandAllowed treats null as all analyses.
        /// </summary>
        private int[] m_analysisIds;
        /// <summary>
        /// Requesting the UV type, or the Qual type on a UV chromatogram, requires UV spectral data
        /// in the file.
        /// </summary>
        private SpecType m_specTypeToExtract;
        /// <summary>
        /// Initializes a new instance of the <see cref="CmdExtractSpectrum"/> class.
        /// </summary>
        /// <param name="appManager">The app manager.</param>
        /// <param name="paramSet">The param set.</param>
        public CmdExtractSpectrum(AppManager appManager, RangeCollection paramSet,
            ExtractedSpectrumDestination destination,
            int chromatogramId, int[] analysisIds,
            SpecType specTypeToExtract)
            : base(appManager)
        {
            m_specifiedExtractionRanges = paramSet;
            m_destination = destination;
            m_analysisIds = analysisIds;
            m_chromId = chromatogramId;
            m_specTypeToExtract = specTypeToExtract;
        }

        public override object[] GetParameters()
        {
            // The order matches the constructor's parameters after the app manager.
            return new object[] { m_specifiedExtractionRanges, m_destination, m_chromId, m_analysisIds, m_specTypeToExtract };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, m_chromId, m_specTypeToExtract, m_analysisIds,
                out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            // The range check comes after the allowed check, so an unusable chromatogram is
            // reported before a missing range.
            ThrowExceptionIfRangeIsEmpty();

            DataItem dtChrom = m_DataHierarchy.GetDataItem(m_chromId);

            List<Analysis> analysesToExtractFrom = GetAnalysisListToOperate(m_analysisIds);

            bool unhighlightOthers = true;
#region extract spectrum from each file.
            // The loop walks every open analysis, not only the chosen ones, so that unchosen
            // analyses lose their preview spectra.
            IDictionaryEnumerator e = m_DataFilesTable.GetEnumerator();
            e.Reset();

            bool isSpectrumAdded = false;
            while (e.MoveNext())
            {
                Analysis analysisToExtractFrom = e.Value as Analysis;

                if (!analysesToExtractFrom.Contains(analysisToExtractFrom))
                {
                    //remove the already created preview
                    DeletePreviewSpectra(analysisToExtractFrom, GeneratedActions);
                    continue;
                }

                IChromatogram TIC = dtChrom.InnerDataObject as IChromatogram;
                // For a UV chromatogram, an analysis whose detector has no UV spectra is skipped
                // with a user message instead of failing the whole command.
                if (ChromDescription.IsUVChromatogram(TIC.Description))
                {
                    string detName = string.Empty;
                    if (!IsUVSpectrumAvailableForDetector(analysisToExtractFrom, TIC, out detName))
                    {
                        IUserMessage msg = new QualUserMessage(QualMessage.Device_0_DoesNot_HaveUVSpectralData, detName);
                        GeneratedActions.AddUserMessage(msg);
                        continue;
                    }
                }
                             
                    
                if (ExtractPreviewSpectraFromAnalysis(analysisToExtractFrom, dtChrom,
                    ref unhighlightOthers, GeneratedActions))
                    isSpectrumAdded = true;
            }
#endregion
            // If no analysis produced spectra, the destination step, the highlighting and the
            // description update are all skipped.
            if (!isSpectrumAdded)
                return;
            switch (m_destination)
            {
                // Temporary extraction leaves the spectra as previews only.
                case ExtractedSpectrumDestination.ExtractToTemporary:
                    break;
                case ExtractedSpectrumDestination.CopyToUserSpectra:
                    CopyTemporarySpectrumToResults(GeneratedActions);
                    break;
                case ExtractedSpectrumDestination.MoveToBackGroundSpectra:
                    MoveSelectedSpectraToBackGroundSpectra(GeneratedActions);
                    break;
                default:
                    // Any destination value not listed above throws.
                    throw new Exception("unknown " + m_destination.ToString());
            }
            //Highlight the new spectrum in view, spectrum is added while extraction
            //preview spectra are in extract spectra node. Highlight the chromatogram
            // this chrom is added as a child to newly created spectrum. 
            SetHighlightState(dtChrom, true, GeneratedActions);                          
            Description = string.Format(AppLogic.Resources.CommandDescriptions.ExtractSpectrum_0,
                m_specifiedExtractionRanges.ValueString(0, true));
        }

        /// <summary>
        /// The method returns false without touching the tree when a UV extraction is asked of a
        /// file lacking UV spectral data. Otherwise it returns true, even when the extraction
        /// yields no spectra.
        /// </summary>
        private bool ExtractPreviewSpectraFromAnalysis(Analysis analysis,
            DataItem dtChrom,
            ref bool unhighlightOthers,
            ActionItemCollection actions)
        {
            IChromatogram chrom = dtChrom.InnerDataObject as IChromatogram;
            if (IsUVSpectrumExtraction(m_specTypeToExtract, chrom) && 
                !analysis.DataAccess.FileInformation.IsUVSpectralDataPresent())
                return false;
            //Extract all the spectrum in the range and add to tree.
            ISpectrum[] backgroundSpectra = null;
            if (BackgroundSubtractionNeeded())
            {
                backgroundSpectra = GetBackGroundSpectra(analysis.DataSourceID);
            }

            // ToList gives a mutable list, so that parent spectra can be inserted into it.
            List<ISpectrum> extracted = analysis.DataBusinessManager.ExtractSpectrum(
                m_specifiedExtractionRanges, new IChromatogram[] { chrom },
                backgroundSpectra, m_specTypeToExtract).ToList();
                        
            // Add parent if MS Extracted from MS/MS
            foreach ( ISpectrum spec in extracted.ToList() )
            {
                // The loop runs over a copy, so inserting into extracted does not disturb
                // enumeration. Each non-MBMS mass spectrum with a positive ParentScanID has its
                // parent scan extracted with the same background spectra, and that scan is
                // inserted just before it: [A with parent 12] becomes [scan 12, A].
                var massSpec = spec as IMassSpectrum;
                if (massSpec != null && massSpec.Description.MSDetails.MSScanType != MSScanType.MBMS)
                {
                    int parentScanID = (spec as IMassSpectrum).Description.MSDetails.ParentScanID;
                    
                    if ( parentScanID > 0 )
                    {
                        PSetExtractSpectrum extractSpectrum = new PSetExtractSpectrum();
                        extractSpectrum.ScanIds.Add(parentScanID);
                        ISpectrum parentSpec = analysis.DataBusinessManager.ExtractSpectrum(extractSpectrum, backgroundSpectra).FirstOrDefault();
                                          
                        extracted.Insert(extracted.IndexOf(spec), parentSpec);

                    }
                }
            }

            var IChromZoomRanges = new List<RangeCollection>();

                    for (int i = 0; i < extracted.Count; i++)
            {
                // For mass spectra, a spectrum without a parent scan clears other highlights,
                // while one with a parent adds to them. UV spectra keep the incoming value.
                if (extracted[i] is IMassSpectrum)
                {
                    // Set visibility to MS of DIA mode.
                    unhighlightOthers = (extracted[i] as IMassSpectrum).Description.MSDetails.ParentScanID == 0;
                }
                        // The acquisition time ranges of every spectrum, reused or new, are
                        // gathered for the chromatogram zoom.
                        IChromZoomRanges.Add(extracted[i].Description.AcqTimeRanges);
                        
				// Preview items are matched to spectra by position: index i reuses the analysis's
				// i-th preview id when that item still exists.
				if ( analysis.ViewSpectrumIds.Count > i )
				{
					DataItem dtViewSpectrum = m_DataHierarchy.GetDataItem(analysis.ViewSpectrumIds[i]);
					if ( dtViewSpectrum != null )
					{
						unhighlightOthers = ReusePreviewSpectrum(dtViewSpectrum, extracted[i],
							analysis, unhighlightOthers, GeneratedActions);
						continue;
					}
				}

				// Otherwise a new preview item is added, and its id is appended to the analysis's
				// preview list.
				DataItem dtQualSpectrum = AddNewSpectrum(analysis.DataSourceID,
                   extracted[i], ItemGroup.ViewPreview, /*New*/ ViewBase.UnDeterminedItemId,
                   ViewBase.UnDeterminedItemId, unhighlightOthers, actions);

				analysis.AddViewSpectrumId(dtQualSpectrum.ItemID, actions);
            }
            // Preview items past the last extracted index are deleted; with 5 previews and 3
            // spectra, the items at positions 3 and 4 go.
            DeleteUnusedPreviewSpectra(analysis, extracted.Count, actions);
                    //set chromatogram zoom ranges.
            if (dtChrom.DataSourceID == analysis.DataSourceID)
            {
                // Zoom ranges are set only for the analysis that owns the chromatogram, built from
                // the combined acquisition ranges of its spectra.
                AdjustedExctrationRanges zoomRanges = new AdjustedExctrationRanges();
                zoomRanges.AddAdjustedRanges(dtChrom.ItemID, CombineRanges(IChromZoomRanges));
                actions.AdjustedExctarctionRanges(zoomRanges, m_specifiedExtractionRanges);

            }
                    return true;
        }

        private void DeleteUnusedPreviewSpectra(Analysis analysis, int firstUnusedSpectrumIndex,
            ActionItemCollection actions)
        {
            // Nothing is deleted when the analysis has no more previews than the given index.
            if (analysis.ViewSpectrumIds.Count > firstUnusedSpectrumIndex)
            {
                List<DataItem> deleteItems = new List<DataItem>();
                for (int i = firstUnusedSpectrumIndex; i < analysis.ViewSpectrumIds.Count; i++)
                {
                    deleteItems.Add(m_DataHierarchy.GetDataItem(analysis.ViewSpectrumIds[i]));
                }
                DeleteNodes(deleteItems.ToArray(), actions, false); 
            }
        }

        /// <summary>
        /// The existing item keeps its plot preferences while its data is swapped for the new
        /// spectrum. The method always returns false, so later spectra are highlighted alongside
        /// this one.
        /// </summary>
        private bool ReusePreviewSpectrum(DataItem dtViewSpectrum, ISpectrum newSpectrum,
            Analysis analysis, bool unhighlightOthers, ActionItemCollection actions)
        {
            IPlotPreferences pref = dtViewSpectrum.DisplayPreferences as IPlotPreferences;

            newSpectrum.InitializePlotPreferences(pref);
            dtViewSpectrum.SetDataObj(new QualFXData(newSpectrum, ItemGroup.ViewPreview,
                analysis.DataBusinessManager,
                m_AppManager), GeneratedActions);
            dtViewSpectrum.SetDisplayPreferences(pref, actions);
            SetupSpectrum(dtViewSpectrum, actions);
            HighlightDataItem(dtViewSpectrum.ItemID, unhighlightOthers, actions);
            unhighlightOthers = false;
            return unhighlightOthers;
        }

        private void DeletePreviewSpectra(Analysis analysis, ActionItemCollection actions)
        {
            // An analysis without preview ids is left alone.
            if (!analysis.ViewSpectrumIds.Any())
                return;

            var specDataItems = analysis.ViewSpectrumIds.Select( id => m_DataHierarchy.GetDataItem(id)).ToArray();

            DeleteNodes(specDataItems, actions, false);
        }

        private bool BackgroundSubtractionNeeded()
        {
            bool bkgndSubNeeded = false;
            // Background spectra are never subtracted when moving to background spectra. Otherwise
            // they are subtracted only when the manual spectrum extraction settings take the
            // background from a specific scan number.
            if (m_destination == ExtractedSpectrumDestination.MoveToBackGroundSpectra)
            {
                bkgndSubNeeded = false;
            }
            else
            {
                IPSetManualSpectrumExtraction set = m_AppManager[QualDAMethod.ParamKeyManualSpectrumExtraction]
                    as IPSetManualSpectrumExtraction;
                if (set.MsBackgroundSource == BackgroundSourceType.SpecificScanNumber)
                {
                    bkgndSubNeeded = true;
                }
            }
            return bkgndSubNeeded;
        }

        private void ThrowExceptionIfRangeIsEmpty()
        {
            bool throwException = false;
            // A null collection is treated like an empty one.
            if (m_specifiedExtractionRanges == null)
                throwException = true;
            else
                throwException = m_specifiedExtractionRanges.IsEmpty();
            if (throwException)
                throw new MSDAApplicationException(new QualUserMessage(
                    QualMessage.SpectrumExtractionRangesNotSpecified));
        }

        public static bool IsCommandAllowed(AppManager appState, int chromId, SpecType specTypeToExtract,
            int[] analysisIds, // null analyses implies all analyses
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            // A missing item comes back as null and is refused below as an unsupported
            // chromatogram, not thrown.
            DataItem dtChrom = appState.DataHeirarchy.GetDataItem(chromId);
            // A non-chromatogram item is a caller error and throws, unlike the other checks which
            // return a reason.
            if (dtChrom != null && dtChrom.ItemType != Agilent.MassSpectrometry.DataAnalysis.ItemType.CHROM)
                throw new Exception("Chromatogram data Item expected");
            if (dtChrom == null || dtChrom.SupportsSpectrumExtraction == false)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(
                    QualMessage.OnlyMSorUVChromsCanbeUsedToExctractSpectra);
                return false;
            }

            IChromatogram Chrom = dtChrom.InnerDataObject as IChromatogram;
            // A chromatogram with no limits has no points to extract from.
            if (Chrom.Limits.Count <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectedPlotsHaveNoDataPoints);
                return false;
            }

            //check whether UV data is present in analyses to be added to
            if (IsUVSpectrumExtraction (specTypeToExtract, Chrom))
            {
                // A single analysis with UV spectral data is enough to allow the command; the
                // others need not have it.
                List<Analysis> analyses = GetAnalysisListToOperateStatic(appState, analysisIds);
                
                for (int i = 0; i < analyses.Count; i ++ )
                {
                    if (analyses[i].DataAccess.FileInformation.IsUVSpectralDataPresent())
                    {
                        data = dtChrom;
                        reasonIfNotAllowed = null;
                        return true;
                    }
                }
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.UVDataNotPresentInOpenedAnalysis);
                return false;
            }

            // Non-UV extraction needs no per-analysis check, and data carries the chromatogram
            // item.
            data = dtChrom;
            reasonIfNotAllowed = null;
            return true;
        }

        private static bool IsUVSpectrumExtraction(SpecType specTypeToExtract, IChromatogram chrom)
        {
           // UV extraction means asking for the UV type, or for the Qual type on a UV
           // chromatogram; Qual on an MS chromatogram is not UV.
           bool ret =
                specTypeToExtract == SpecType.UVSpecType ||
                (specTypeToExtract == SpecType.QualSpecType && 
                ChromDescription.IsUVChromatogram(chrom.Description));
           return ret;
        }
    }
}
