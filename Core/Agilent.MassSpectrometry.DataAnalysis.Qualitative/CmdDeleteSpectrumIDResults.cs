/************************************************************************
 * This command is called to delete a portion of a Spectrum ID search result.
 * This Cmd class is used when user select some ID results (Individual or cluster ID result) and want to delete them.
 * 
 *
 * This command can be undone. Undo info comes from ResultList in the DataItem. 
 * we cannot use    PrepareToWriteProperties();   because the spectrum is what we want to change.  
 */

using System;
using System.Collections.Generic;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Deletes the chosen merged ID hits from one non-compound spectrum, then refreshes the best
    /// hit, the formula results, the peak labels and the save flag so they all stay consistent.
    /// </summary>
    [CommandClassAttribute("CmdDeleteSpectrumIDResults")]
    public class CmdDeleteSpectrumIDResults : QualCommandBase
    {
        int m_dataItemId;
        int[] m_hitIds;

        /// <summary>
        /// CmdDeleteSpectrumIDResults
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="dataItemId"></param>
        /// <param name="hitIds"></param>
        /// 
        public CmdDeleteSpectrumIDResults(AppManager appManager, int dataItemId, int[] hitIds)
            : base(appManager)
        {
            m_dataItemId = dataItemId;
            m_hitIds = hitIds;

        }

        public override object[] GetParameters()
        {
            return new object[] { m_dataItemId, m_hitIds };

        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object objIn;
            // Repeats the availability check at execution time, because the selection may have
            // changed since the command was offered; a compound spectrum or a non-spectrum item
            // aborts with a user message.
            if (!CmdDeleteSpectrumIDResults.IsCommandAllowed(m_AppManager, m_dataItemId, out reasonIfNotAllowed, out objIn))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem dtSelected = objIn as DataItem;
            ICombinedIDResultsPlus resultsPlus = null;
            IFXData dataObj = dtSelected.DataObj as IFXData;
            resultsPlus = dataObj.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;

            if (resultsPlus == null)
            {
                Trace.WriteLineIf(Ts.TraceWarning, "Formula results were null");
                return;
            }
            //delete the hit from Formula result first because when Mol Form hit is 
            //deleted from IDresult,the IDResultPlus.UpdateFormulaesFromHits gets executed 
            //not finding the formulae it was supposed to delete
            UpdateFormulaCalculatorResults(dtSelected);

            // This action item wraps the hit deletion and everything after it, so undo restores
            // the hits, the best hit and the peak list together.
            DataActionItem deleteMergedIdHitsDataActionItem = GeneratedActions.StartDataItemUpdate(DataAction.DeleteMergedIdHits, dtSelected);
            bool hitDeleted = resultsPlus.DeleteMergedIdHitsUsingID(m_hitIds);

            // SuggestBest runs only when something was actually removed; if no ID matched, the
            // current best hit is left as it is.
            if (hitDeleted)
            {
                DataActionItem deleteMergedIdHitsPostDataActionItem = GeneratedActions.StartDataItemUpdate(DataAction.DeleteMergedIdHitsPost, dtSelected);
                resultsPlus.SuggestBest();
                GeneratedActions.EndDataItemUpdate(deleteMergedIdHitsPostDataActionItem);
            }
            // Runs whether or not a hit was deleted, so the spectrum label and the isotope pattern
            // always match whatever GetBest now returns.
            UpdateOnDelete(dtSelected);

            UpdateSpectrumPeakList(dtSelected, true);

            GeneratedActions.EndDataItemUpdate(deleteMergedIdHitsDataActionItem);

            m_DataHierarchy.SetSaveNeeded(dtSelected, true, GeneratedActions);
        }

        /// <summary>
        /// Removes every formula string belonging to the deleted hits from every formula list. If
        /// the spectrum has no formula calculator results, nothing is removed and no action item is
        /// opened.
        /// </summary>
        private void UpdateFormulaCalculatorResults(DataItem dtSelected)
        {
            IFXData spectrumDataObj = dtSelected.DataObj as IFXData;
            IMassSpectrum spectrum = dtSelected.InnerDataObject as IMassSpectrum;
            ICombinedIDResultsPlus resultsPlus = ((IFXData)spectrum).ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;

            IList<String> formulas = resultsPlus.GetMergedIdHitFormulaeUsingID(m_hitIds);

            IFormulaCalculatorResults formulaResult = spectrumDataObj.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
            if (formulaResult != null)
            {
                DataActionItem deleteDataActionItem = GeneratedActions.StartDataItemUpdate(DataAction.DeleteFormulaBody, dtSelected);

                // Each formula is removed from all lists, because the same formula can appear
                // under more than one cluster.
                for (int formIndx = 0; formIndx < formulas.Count; formIndx++)
                {
                    foreach (IFormulaList formulaList in formulaResult)
                    {
                        // The hit names its formula by text; each formula of that text is removed.
                        for (int k = formulaList.Count - 1; k >= 0; k--)
                        {
                            if (formulaList[k].MolecularFormula == formulas[formIndx])
                            {
                                formulaList.RemoveFormula(formulaList[k]);
                            }
                        }
                    }
                }
                GeneratedActions.EndDataItemUpdate(deleteDataActionItem);
            }
        }
        /// <summary>
        /// Method can be moved to spectral lib manager
        /// </summary>
        /// <param name="dtSelected"></param>
        private void UpdateOnDelete(DataItem dtSelected)
        {
            IMassSpectrum spectrum = dtSelected.InnerDataObject as IMassSpectrum;
            ICombinedIDResultsPlus resultsPlus = ((IFXData)spectrum).ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;

            // A null best hit means no identification is left, so the label and the isotope
            // pattern are not touched.
            IMergedIDHitPlus bestHit = resultsPlus.GetBest();
            if (bestHit != null && bestHit.ContainMFGResults)
            {
                UpdateBestOnDelete(dtSelected);
            }
            if (bestHit != null)
            {
                if (bestHit.ContainMolecularFormula)
                {
                    this.CalculateDisplayIsotopePattern(dtSelected, ref bestHit);
                }
                SetCpdNameOrFormulaInSpectrum(spectrum, bestHit, dtSelected);
            }
        }

        /// <summary>
        /// Moves the formula calculator selection to the new best hit's formula. If the best hit
        /// has no MolFormula, an empty formula is passed on, and UpdateClusterBests then fills in
        /// any list left without a best.
        /// </summary>
        private void UpdateBestOnDelete(DataItem dtSpectrum)
        {
            IFXData dataObj = dtSpectrum.DataObj as IFXData;
            ICombinedIDResultsPlus resultsPlus = dataObj.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;

            MergedIDHitPlus bestHit = resultsPlus.GetBest() as MergedIDHitPlus;
            String formula = string.Empty;
            if (bestHit != null && bestHit.ValueDictionary.ContainsKey(ResultAttribute.MolFormula))
            {
                formula = bestHit.ValueDictionary[ResultAttribute.MolFormula].ToString();
            }
            else
            {
                Trace.WriteLineIf(Ts.TraceWarning, "No best hit or formula to match");
            }
            IFormulaCalculatorResults formulaResult = dataObj.ResultList.ResultOfType(typeof(IFormulaCalculatorResults)) as IFormulaCalculatorResults;
            if (formulaResult == null)
            {
                Trace.WriteLineIf(Ts.TraceWarning, "Formula results were null");
                return;
            }

            // Initialize for new data action item to be created
            DataActionItem unDoDataActionItem = GeneratedActions.StartDataItemUpdate(DataAction.FormulaSelectionChanged, dtSpectrum);

            ChangeFormulaSelection(formulaResult, formula);

            UpdateClusterBests(formulaResult);

            //update prepred isotope pattern
            GetAnalysis(dtSpectrum.DataSourceID).DataBusinessManager.SetupSpectrumPredicatedFormulaPattern(dtSpectrum, GeneratedActions);
            //Add after prepared isotope pattern change so saving dataitem will be saved into file
            dataObj.ResultList.Add(formulaResult);
            IMassSpectrum spectrumDataObj = dtSpectrum.InnerDataObject as IMassSpectrum;
            // set the pk label to best mf or name if exists.
            this.GetAnalysis(dtSpectrum.DataSourceID).DataBusinessManager.LabelSpectrumPeakList(spectrumDataObj);

            // End Action Item here so it post deleting a used Combined ID in the ResultsList explicitly
            GeneratedActions.EndDataItemUpdate(unDoDataActionItem);

            m_DataHierarchy.SetSaveNeeded(dtSpectrum, true, GeneratedActions);
        }

        /// <summary>
        /// Gives each list with no best formula the one with the highest MatchScore. Existing bests
        /// are kept. Formulas scoring zero or less are never chosen, so an all-zero list stays
        /// without a best.
        /// </summary>
        private void UpdateClusterBests(IFormulaCalculatorResults formulaResults)
        {

            foreach (IFormulaList formulaList in formulaResults)
            {
                double bestScore = 0.0;
                IFormula best = null;

                if (formulaList.BestFormula == null)//SetAsBest only if there is no previous best
                {
                    bestScore = 0.0;
                    best = null;
                    foreach (IFormula formula in formulaList)
                    {
                        // Strict greater-than means that when scores tie, the first formula in
                        // list order wins; for example, with scores 0.8 and 0.8 the first one is
                        // chosen.
                        if (formula.MatchScore > bestScore)
                        {
                            best = formula;
                            bestScore = formula.MatchScore;
                        }
                    }
                    if (best != null)
                    {
                        formulaList.SetAsBest(best.MolecularFormula);
                    }
                }
            }
        }
        /// <summary>
        /// IsCommandAllowed
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="dataItemId"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown when dataHierarchy is null on AppManager.</exception>
        public static bool IsCommandAllowed(AppManager appState, int dataItemId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            DataItem dtSpectrum = appState.DataHeirarchy.GetDataItem(dataItemId);
            // Only non-compound spectra are accepted. A compound spectrum gets its own message,
            // and any other item type is told to select a single spectrum.
            if (dtSpectrum != null && dtSpectrum.ItemType == ItemType.Spectrum
                && dtSpectrum.ItemGroup != ItemGroup.CompoundSpectrum)
            {
                data = dtSpectrum;
                return true;
            }
            if (dtSpectrum != null && dtSpectrum.ItemGroup == ItemGroup.CompoundSpectrum)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NotAllowedOnCompoundSpectra);
                return false;
            }
            else
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectrumSelectedSelectSingleSpectrum);
                return false;
            }

        }
    }
}
