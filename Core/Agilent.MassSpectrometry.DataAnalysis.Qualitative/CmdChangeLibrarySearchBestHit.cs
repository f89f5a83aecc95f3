/*
 * Makes one spectral library search hit both the best hit and the highlighted hit of a spectrum or
 * compound. IsCommandAllowed resolves the data item by id and returns it through data, and
 * DoSpecialized then dispatches on its type. Every change goes through
 * GenerateHighlightSpectralLibSearchHit, which wraps SetAsBest and SetHighlightedHit in one update
 * action. For compounds mined by deconvolution with integrated search, the cleaned spectrum gets
 * the same hit before the compound does. After a compound changes, chromatogram correlation,
 * labelling and the description are refreshed.
 */
using System;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;
using CommonDataFileAccessLib;
using CommonFilterControl;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdChangeLibrarySearchBestHit")]
    public class CmdChangeLibrarySearchBestHit : QualCommandBase
    {
        /// <summary>
        /// Id of the spectrum or compound item.
        /// </summary>
        private int m_dataItemId;
        /// <summary>
        /// Hit id applied as both the best and the highlighted hit, widened to long on use.
        /// </summary>
        private int m_hitId;

        public CmdChangeLibrarySearchBestHit(AppManager appManager, int dataItemId, int hitId)
            : base(appManager)
        {
            m_dataItemId = dataItemId;
            m_hitId = hitId;
        }

        public override object[] GetParameters()
        {
            return new object[] {m_dataItemId, m_hitId};
        }

        /// <summary>
        /// This method implements the "change library search result" command when a single compound is selected.
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            // Fails when the id resolves to nothing or to an item that is neither a spectrum nor a
            // compound.
            if (!IsCommandAllowed(m_AppManager, m_dataItemId, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // On success, data holds the resolved DataItem.
            DataItem dtSelected = data as DataItem;
            
            if (dtSelected.ItemType == ItemType.Spectrum)  //interactive lib search
            {
                ChangeBestHitInSpectrum(dtSelected);
            }

            if (dtSelected.ItemType == ItemType.Compound)
            {
                ICompound cpdNode = dtSelected.InnerDataObject as ICompound;
                // With integrated search, the cleaned spectrum (from GetCleanedSpectrum, when one
                // exists) receives the same hit id before the compound does.
                if (cpdNode.CpdMiningAlgorithm == CpdMiningAlgorithm.eDeconvolutionWithIntegratedSearch)
                {
                    DataItem spectDi = null; 
                    spectDi = GetCleanedSpectrum(dtSelected);
                    if (spectDi != null)
                    {
                        ChangeBestHitInSpectrum(spectDi); 
                    }
                }

                // Once the compound's best hit has changed, it is correlated with chromatograms by
                // peak label and relabelled, and its description is refreshed.
                ChangeBestHitInCompound(dtSelected);
                CorrelateCompoundChromByPkLabel(dtSelected, GeneratedActions);
                SetCpdFXDataWithCpdlabel(dtSelected, GeneratedActions);
                this.m_DataHierarchy.RefreshDescription(dtSelected, GeneratedActions);
            }
        }

        private void ChangeBestHitInCompound(DataItem dtSelected)
        {
            // Compound results are read from the inner ICompound's result list.
            ICompound cpdNode = dtSelected.InnerDataObject as ICompound;
            
            ISpectralLibrarySearchResult spectralLibSearchResults =
                    cpdNode.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
            GenerateHighlightSpectralLibSearchHit(dtSelected, spectralLibSearchResults);

        }

        private void ChangeBestHitInSpectrum(DataItem dtSelected)
        {
            // Spectrum results are read from the item's FX data result list.
            IFXData fxData = dtSelected.DataObj as IFXData;
            ISpectralLibrarySearchResult spectralLibSearchResults =
                    fxData.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
            GenerateHighlightSpectralLibSearchHit(dtSelected, spectralLibSearchResults);
        }

        private void GenerateHighlightSpectralLibSearchHit(DataItem dtSelected, ISpectralLibrarySearchResult spectralLibSearchResults)
        {
            // The DA_ChangeBestLibrarySearchHitInSpectrum action is used for compounds too, and it
            // is closed at the end of this method.
            DataActionItem daiUpdate = this.GeneratedActions.StartDataItemUpdate(DataAction.DA_ChangeBestLibrarySearchHitInSpectrum, dtSelected);

            // Convert.ToInt64 widens the int id, for example 3 becomes 3L, to match the long-based
            // result API.
            spectralLibSearchResults.SetAsBest(Convert.ToInt64(m_hitId));
            spectralLibSearchResults.SetHighlightedHit(Convert.ToInt64(m_hitId));

            // The as-cast yields null when the inner object is not a compound, so only compounds
            // re-read their fields from the results.
            ICompound cpdNode = dtSelected.InnerDataObject as ICompound;
            if (cpdNode != null)
            {
                cpdNode.UpdateFromResults();
            }

            GeneratedActions.EndDataItemUpdate(daiUpdate);
        }
      
        /// <summary>
        /// Returns true only for an existing Spectrum or Compound item, and hands that item back
        /// through data. Otherwise it returns false with a message asking for a single spectrum.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, int dataItemId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            DataItem dataItemSelected = appState.DataHeirarchy.GetDataItem(dataItemId);
            if (dataItemSelected != null && (dataItemSelected.ItemType == ItemType.Spectrum || dataItemSelected.ItemType == ItemType.Compound))
            {
                data = dataItemSelected;
                return true;
            }
            reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectrumSelectedSelectSingleSpectrum);
            return false;
        }
    }
}
