/*
 * Sets and/or highlights one hit of the combined identification results on a compound or spectrum
 * data item, then updates the display from the best hit. m_changeBestHit decides whether the hit
 * also becomes best, and highlighting happens in every case. For a compound the work spreads to
 * its child items: formula selection, the BYIon update of MS/MS spectra, the isotope pattern on
 * the MS1 spectrum, peak names and peak lists. For a spectrum only that spectrum is updated.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	using System;
	using Agilent.MassSpectrometry.CommandModel;
	using Agilent.MassSpectrometry.DataAnalysis.Actions;
	using System.Collections.Generic;
	using Commanding;

	[CommandClass("CmdChangeCombinedResultBestHit")]
	[Serializable]
	public class CmdChangeCombinedResultBestHit : QualCommandBase
	{

		private int m_dataItemId;
		private int m_hitId;
		/// <summary>
		/// True to make m_hitId the best hit as well as highlighting it; false only highlights it.
		/// </summary>
		private bool m_changeBestHit;

		public CmdChangeCombinedResultBestHit(AppManager appManager, int dataItemId, int hitId, bool changeBestHit)
			: base(appManager)
		{
			m_dataItemId = dataItemId;
			m_hitId = hitId;
			m_changeBestHit = changeBestHit;
		}

		public override object[] GetParameters()
		{
			return new object[] { m_dataItemId, m_hitId, m_changeBestHit };
		}

		// Actual command implementation
		internal override void DoSpecialized()
		{
			IUserMessage msg;
			object data;
			if (!IsCommandAllowed(m_AppManager, m_dataItemId, out msg, out data))
			{
				throw new MSDAApplicationException(msg);
			}

			DataItem dtSelected = data as DataItem;

			if (dtSelected.ItemType == ItemType.Compound)
			{
				ChangeCombinedResultBestHitOrHighlightInCompound(dtSelected);
				CorrelateCompoundChromByPkLabel(dtSelected, GeneratedActions);
				SetCpdFXDataWithCpdlabel(dtSelected, GeneratedActions);
				m_DataHierarchy.RefreshDescription(dtSelected, GeneratedActions);

				// update spectra
				List<DataItem> childDataItems = m_DataHierarchy.GetChildDataItems(dtSelected.ItemID, null);
				// Every child of the compound has its peak list refreshed, with false as the
				// second argument, after the compound and its labels are updated.
				foreach (DataItem childDataItem in childDataItems)
				{
					UpdateSpectrumPeakList(childDataItem, false);
				}

			}
			else if (dtSelected.ItemType == ItemType.Spectral)
			{
				// Spectral items only get their own spectrum refreshed; this path does no
				// description refresh.
				ChangeCombinedSpectrumIdBestHitOrHighlightResult(dtSelected);
			}


		}

		private void ChangeCombinedSpectrumIdBestHitOrHighlightResult(DataItem dtSelected)
		{
		    IMassSpectrum ms = dtSelected.InnerDataObject as IMassSpectrum;
			ICombinedIDResultsPlus combIdResult = ((IFXData)ms).ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
			if (m_changeBestHit)
			{
				SetBestCombinedHit(dtSelected, combIdResult);
			}

			HighlightBestCombinedHit(dtSelected, combIdResult);

			// The best hit is read after the optional SetAsBest, so when the command only
			// highlights, the existing best hit still drives the display.
			IMergedIDHitPlus topHit = combIdResult.GetBest();

			// With no best hit, isotope-abundance plot symbols are cleared and the compound name
			// or formula is removed from the spectrum.
			if (topHit == null)
			{
				DataActionItem aiPlotSymbolUpdate_Isotope1 = GeneratedActions.StartDataItemUpdate(DataAction.AttachMFIsotopePattern, dtSelected);
				IPlotPreferences plotPref1 = dtSelected.DisplayPreferences as IPlotPreferences;
				List<IPlotSymbol> lsIsotopePlotSymbolList = plotPref1.GetPlotSymbolList(PlotPreferences.KeyPlotSymbol_IsotopeAbundance);
				if (lsIsotopePlotSymbolList != null)
				{
					lsIsotopePlotSymbolList.Clear();
				}
				GeneratedActions.EndDataItemUpdate(aiPlotSymbolUpdate_Isotope1);

				ClearCpdNameOrFormulaInSpectrum(ms, dtSelected);
				
				return;
			}

			if (topHit != null)
			{
				// Formula selection is changed only if the hit carries formula-generation results
				// and the spectrum has its own formula calculator results.
				if (topHit.ContainMFGResults)
				{
					IFormulaCalculatorResults mfResult = ((IFXData)ms).ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
                    if (mfResult != null)
                    {
                        ChangeSpectrumFormulaSelection(dtSelected, true, true);
                    }

				}
				
				if (topHit != null)
				{
					if (topHit.ContainMolecularFormula)
					{
						// topHit is passed by ref, so the later steps use whatever hit this call
						// leaves in it.
						CalculateDisplayIsotopePattern(dtSelected, ref topHit);
					}

					SetCpdNameOrFormulaInSpectrum(ms, topHit, dtSelected);

				}

				UpdateFragmentAnnotation(dtSelected, topHit);
				UpdateSpectrumPeakList(dtSelected, false);
				
			}

		}
		private void ChangeCombinedResultBestHitOrHighlightInCompound(DataItem dtSelected)
		{
			ICompound cmpd = dtSelected.InnerDataObject as ICompound;

			List<DataItem> childrenDataItems = m_DataHierarchy.GetChildDataItems(dtSelected.ItemID, null);

			ICombinedIDResultsPlus combinedResults = cmpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
			if (m_changeBestHit)
			{
				SetBestCombinedHit(dtSelected, combinedResults);
				UpdateCombinedIDResultInCpdSpectrum(dtSelected, combinedResults);
				// Changing the best hit resets to 0 the collision-energy library hit ID that
				// CmdChangeCollisionEnergyLibHit sets.
				combinedResults.CollisionEnergyLibraryHitID = 0;
			}

			HighlightBestCombinedHit(dtSelected, combinedResults);

			// The best-hit change and highlight above are kept even when the compound has no
			// children; only the child updates are skipped.
			if (childrenDataItems.Count <= 0)
			{
				return;
			}

			IMergedIDHitPlus topHit = combinedResults.GetBest();

			if (topHit == null)
			{
				return;
			}

			if (topHit.ContainMFGResults)
			{
				foreach (DataItem child in childrenDataItems)
				{
					IFXData childFX = child.DataObj as IFXData;
					IFormulaCalculatorResults mfResult = childFX.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
                    if (mfResult != null)
                    {
                        ChangeSpectrumFormulaSelection(child, true, true);
                    }
				}

			}

			if (topHit.ContainBioMatchResults)
			{
				List<DataItem> cpdMsMsDataItems = QueryForAllCpdMsMsSpectra(dtSelected);
				UpdateCompoundSpectraWithBYIonFromBestCombinedResults(dtSelected, combinedResults, cpdMsMsDataItems, GeneratedActions);

			}

			if (topHit.ContainMolecularFormula)
			{
				ApplyIsotopePatternOnCpdMS1Spectrum(dtSelected, ref topHit);
			}

            // For peak-grouping compounds only the first chromatographic child is used. Its first
            // peak, if any, gets the top hit's SuggestedName, and the loop stops at that child
            // even if its peak list is empty.
            if (cmpd.CpdMiningAlgorithm == CpdMiningAlgorithm.PeakGrouping)
            {
                foreach (DataItem child in childrenDataItems)
                {
                    if (child.ItemType == ItemType.Chromatographic)
                    {
                        IChromatogram chrom = child.InnerDataObject as IChromatogram;
                        if (((IFXData)chrom).PeakList != null && ((IFXData)chrom).PeakList.Count > 0)
                        {
                            (((IFXData)chrom).PeakList[0] as IChromPeak).CompoundName = (string)(topHit as IResultAttributes).Value(ResultAttribute.SuggestedName);
                        }
                        break;
                    }
                }
            }

			UpdateFragmentAnnotation(dtSelected, topHit);
		}

		private void SetBestCombinedHit(DataItem dtSelected, ICombinedIDResultsPlus combinedResult)
		{
			DataActionItem aiUpdate = GeneratedActions.StartDataItemUpdate(DataAction.SetBestCombinedIDResult, dtSelected);
			// UpdateFromResults is applied only when the item holds a compound; spectra keep just
			// the new best hit in their results.
			combinedResult.SetAsBest(m_hitId);

			ICompound cmpd = dtSelected.InnerDataObject as ICompound;
			if (cmpd != null)
			{
				cmpd.UpdateFromResults();
			}
			GeneratedActions.EndDataItemUpdate(aiUpdate);

		}

		private void HighlightBestCombinedHit(DataItem dtSelected, ICombinedIDResultsPlus combinedResults)
		{
			// Highlighting is a separate update action, so it is recorded even when the best hit
			// is not changed.
			DataActionItem aiUpdate = GeneratedActions.StartDataItemUpdate(DataAction.CmdHighlightCombinedResult, dtSelected);
            combinedResults.SetHighlightedHit(m_hitId);
			GeneratedActions.EndDataItemUpdate(aiUpdate);
		}

		public static bool IsCommandAllowed(AppManager appState,
										int dataItemId,
                                        out IUserMessage reasonIfNotAllowed,
                                        out object data)
		{
			data = null;
			reasonIfNotAllowed = null;
			DataItem dataItem = appState.DataHeirarchy.GetDataItem(dataItemId);
			// Only compound and spectral items pass, and data then carries the item to
			// DoSpecialized.
			if (dataItem != null && (dataItem.ItemType == ItemType.Compound || dataItem.ItemType == ItemType.Spectral))
			{
				data = dataItem;
				return true;
			}
            reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundOrSpectrumSelected);
			return false;
		}
	}
}
