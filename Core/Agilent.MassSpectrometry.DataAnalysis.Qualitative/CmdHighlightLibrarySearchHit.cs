using System.Collections.Generic;
using Agilent.MassSpectrometry.BusinessObject;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.Utilities;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
  /// <summary>
  ///  Simulate the given compound to the spectrum on which the search was performed and highlight a hit
  /// </summary>
  [CommandClass("CmdHighlightLibrarySearchHit")]
  public class CmdHighlightLibrarySearchHit : QualCommandBase {
    private int m_dataItemId;
    private int m_hitId;

    public CmdHighlightLibrarySearchHit(AppManager appManager, int dataItemId, int hitId)
      : base(appManager) {
      m_dataItemId = dataItemId;
      m_hitId = hitId;
    }

    public override object[] GetParameters() {
      return new object[] {m_dataItemId, m_hitId};
    }

    internal override void DoSpecialized() {
      IUserMessage reasonIfNotAllowed;
      object data;
      if (!IsCommandAllowed(m_AppManager, m_dataItemId, out reasonIfNotAllowed, out data)) {
        throw new MSDAApplicationException(reasonIfNotAllowed);
      }

      DataItem selectedItem = data as DataItem;

      // Changing searchhit in spectrum
      if (selectedItem.ItemType == ItemType.Spectrum)
        ChangeHighlightSearchHitInSpectrum(selectedItem);

      // Changing searchhit in compound
      if (selectedItem.ItemType == ItemType.Compound) {
        ICompound compound = selectedItem.DataObj as ICompound;

        // 1. Chemical background correction performed spectrum copy is stored only in processing result. so if this is highlighted, highlight hit is done on this spectrum copy of processing result.
        if (compound.CpdMiningAlgorithm == CpdMiningAlgorithm.ChemicalBackgroundCorrection) {
          DataItem spectrumDataItem = null;
          spectrumDataItem = GetCleanedSpectrum(selectedItem);
          if (spectrumDataItem != null)
            ChangeHighlightSearchHitInSpectrum(spectrumDataItem);
        } else if (compound.CpdMiningAlgorithm == CpdMiningAlgorithm.DeconIsotopicFine ||
             compound.CpdMiningAlgorithm == CpdMiningAlgorithm.DeconIsotopicGross) {
          DataItem spectrumDataItem = null;
          spectrumDataItem = GetAnySpectrum(selectedItem);
          if (spectrumDataItem != null)
            ChangeHighlightSearchHitInSpectrum(spectrumDataItem);
        }

        // 2. (any mining algorithm) spectrum is a child of compound, so highlight hit is done on this spectrum
        ChangeHighlightSearchHitInCompound(selectedItem);
      }
    }

    /// <summary>
    /// Returns the first child spectrum that carries a library search result, or null when none
    /// does; callers skip highlighting on null.
    /// </summary>
    private DataItem GetAnySpectrum(DataItem diCompound) {
      DataItem resultSpectrum = null;
      List<DataItem> lstChildDataItems = m_DataHierarchy.GetChildDataItems(diCompound.ItemID, null);

      // search spectrum with search result
      foreach (DataItem dataItem in lstChildDataItems) {
        IMassSpectrum fxDataCurrent = dataItem.InnerDataObject as IMassSpectrum;
        if (fxDataCurrent != null) {
          IFXData fxData = fxDataCurrent;
          ISpectralLibrarySearchResult searchResult =
            fxData.ResultList.ResultOfType(typeof (ISpectralLibrarySearchResult)) as
            ISpectralLibrarySearchResult;
          if (searchResult != null) {
            resultSpectrum = dataItem;
            break;
          }
        }
      }

      return resultSpectrum;
    }

    /// <summary>
    /// Assumes the compound holds a library search result; a compound without one makes
    /// SetHighlightedHit fail on null.
    /// </summary>
    private void ChangeHighlightSearchHitInCompound(DataItem dtSelected) {
      ICompound qpCompound = dtSelected.InnerDataObject as ICompound;
      ISpectralLibrarySearchResult searchResult =
        qpCompound.ResultList.ResultOfType(typeof (ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;

      GenerateHighlightSpectralLibSearchHit(dtSelected, searchResult);
    }

    private void ChangeHighlightSearchHitInSpectrum(DataItem dtSelected) {
      IFXData fxData = dtSelected.DataObj as IFXData;
      ISpectralLibrarySearchResult searchResult =
        fxData.ResultList.ResultOfType(typeof (ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;

      GenerateHighlightSpectralLibSearchHit(dtSelected, searchResult);
    }

    private void GenerateHighlightSpectralLibSearchHit(DataItem dtSelected,
                                                       ISpectralLibrarySearchResult spectralLibSearchResults) {
      // Update
      DataActionItem actionGenerator = GeneratedActions.StartDataItemUpdate(DataAction.HighlightSearchHit, dtSelected);

      spectralLibSearchResults.SetHighlightedHit(m_hitId);

      GeneratedActions.EndDataItemUpdate(actionGenerator);
    }

    // Use static method to check if a command is allowed on the current
    // application state.
    //
    // This is intended to be a lightweight check, i.e. it is not
    // the same as calling the command logic to somehow test it. Instead it
    // should rely on the availability or required external dependencies:
    // i.e. data must exist, a dialog to be opened, transition to other
    // states, etc. If there is no special need to check, method can return
    // true without parameters set.
    public static bool IsCommandAllowed(AppManager appState, int dataItemId, out IUserMessage reasonIfNotAllowed,
                                        out object data) {
      data = null;
      reasonIfNotAllowed = null;

      // GetDataItem returns null for an unknown id, which is refused below like any other
      // item that is not a spectrum or compound.
      DataItem selectedItem = appState.DataHeirarchy.GetDataItem(dataItemId);

      // The selected item is a spectrum or compound
      if (selectedItem != null && (selectedItem.ItemType == ItemType.Spectrum || selectedItem.ItemType == ItemType.Compound)) {
        data = selectedItem;
        return true;
      }

      reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectrumSelectedSelectSingleSpectrum);
      return false;
    }
  }
}
