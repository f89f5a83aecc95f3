/*
 * Rebuilds the combined identification result for each selected compound or spectrum data item,
 * picks a best hit, and pushes that choice out to the item's spectra, chromatogram peaks, labels,
 * isotope plot symbols and fragment annotations. The compound and spectrum branches each replace
 * the first existing combined result with a fresh merge from one shared algorithm instance. Both
 * branches wrap the result-list edits in a GeneratedActions update pair. Once every item is
 * processed, a second phase runs sequence matching or modification-blind profile matching for each
 * analysis in m_DataFilesTable. That phase runs only if at least one compound was combined and the
 * current application command is either an Apply of the protein-ID combine operation or a
 * bio-match command. Progress goes to the tracker as Starting, then per item, then Finished, and
 * CancelCommandIndicator is polled before the start and before each item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Utils.Conditions;
using Agilent.MassSpectrometry.Utils.Matching;
using Agilent.MassSpectrometry.DataSource.Definitions;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Base command class
    /// </summary>
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        #region Protected method members

        /// <summary>
        /// Combines ID results for activated compound data items.
        /// </summary>
        /// <param name="diCpds">List of activated compound data items.</param>
        /// <param name="progressTracker">progress tracker</param>
        protected void CombineIDResultsForDataItems(List<IDataItem> diCpds, LimitProgressTracker progressTracker)
        {
            // Cancellation seen here returns before any progress is reported, so the tracker gets
            // neither Starting nor Finished.
            if (CancelCommandIndicator.Cancel)
            {
                return;
            }

            // An empty list also returns before the try block, so no Starting or Finished report
            // is made for it.
            if (diCpds.Count <= 0)
            {
                return;
            }

            // Starting is reported only after both guards pass; every later exit then goes through
            // the finally block.
            progressTracker.ReportProgress(ProgressStage.Starting, 0, new QualUserMessage(QualMessage.OperationStarting));

            // The try/finally guarantees the Finished report on every later return, including
            // cancellation inside the loop and the early return when no analyses exist.
            try
            {
                // Both settings are read once for the whole batch and passed unchanged to every
                // merge; the as-casts leave them null if the application manager holds another
                // type.
                var parmMeargeIDSettings = m_AppManager[QualDAMethod.ParamKeyMergeIDSettings] as IPSetMergeIDSettings;
                var paramUnits = m_AppManager[CommonAppSettingsMethod.ParamKeyXUnits] as IPSetUnits;

                // One algorithm instance is reused for every item in the list.
                CombineIDResultAlgoPlus mergedIDResultAlgo = new CombineIDResultAlgoPlus();

                // Set only when a compound item is met; a batch of spectra alone never reaches the
                // matching phase after the loop.
                bool performCombinIDResult = false;

                for (int i = 0; i < diCpds.Count; i++)
                {
                    var di = (diCpds[i] as DataItem);
                    // Percent is integer division before each item: with 3 items, the items report
                    // 0, 33 and 66, and Finished later reports 100.
                    progressTracker.ReportProgress(ProgressStage.Progressing1, i * 100 / diCpds.Count, new QualUserMessage(QualMessage.CombiningResultsFor_0, di.Description));

                    if (CancelCommandIndicator.Cancel)
                    {
                        return;
                    }



                    // Holds a clone of the previous best hit, taken before the old combined result
                    // is removed, so the edit path can find the equivalent hit in the new merge.
                    IMergedIDHitPlus orgbestMergedIDHit = null;

                    #region combine cpds

                    ICompound cpd = di.InnerDataObject as ICompound;
                    if (cpd != null)
                    {
                        if (!performCombinIDResult)
                        {
                            performCombinIDResult = true;
                        }
                        // Paired with EndDataItemUpdate below; the merge, the result-list swap and
                        // the first refresh happen between the two calls.
                        var action = GeneratedActions.StartDataItemUpdate(DataAction.CompoundCombineID, di);

                        // Only the first result of the combined type is read and removed; the new
                        // merge is then added to the list in its place.
                        ICombinedIDResultsPlus firstPrevListed = cpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                        if (firstPrevListed != null)
                        {
                            var mergeHit = firstPrevListed.GetBest();
                            if (mergeHit != null) orgbestMergedIDHit = mergeHit.Clone() as IMergedIDHitPlus;
                            cpd.ResultList.Remove(firstPrevListed);
                        }

                        // Identical-formula hits are grouped by default when the formula
                        // calculator settings are not available.
                        bool groupIdenticalFormulaHits = true;

                        var formulaCalculator = m_AppManager[QualDAMethod.ParamKeyFormulaCalculator] as IPSetFormulaCalculator;
                        if (formulaCalculator != null)
                        {
                            groupIdenticalFormulaHits = formulaCalculator.GroupHitsWithSameFormula;
                        }

                        var mergedResults = mergedIDResultAlgo.CombineIdResults(cpd, parmMeargeIDSettings, paramUnits,
                             groupIdenticalFormulaHits);
                        cpd.ResultList.Add(mergedResults);

                        // Refreshes the compound's own fields from the result list now that it
                        // holds the new merge.
                        cpd.UpdateFromResults();

                        GeneratedActions.EndDataItemUpdate(action);

                        IMergedIDHitPlus bestMergedIDHit = null;
                        // An edit-command run tries to keep the hit the user saw as best before,
                        // instead of applying the score rule used below.
                        if (this is CmdEditDataItem)   // if call by combine exaction set edit.
                        {
                            if (orgbestMergedIDHit != null)
                            {
                                // Any exception while matching is swallowed, which leaves the
                                // algorithm's own best hit in place.
                                try
                                {
                                    var combinedResultHits =
                                        from hit in mergedResults
                                        let key = hit as IMergedIDHitPlus
                                        select new { hit, key };
                                    // A new hit counts as the same hit as the previous best when
                                    // its overall score, techniques and summary formula all
                                    // compare equal. Example: a previous best scored 85 with
                                    // formula C6H12O6 is matched by the first new hit that has
                                    // that score, those techniques and that formula.
                                    var possibleHits = from newHit in combinedResultHits
                                                       where
                                                           newHit.key.MergedIDHitOverallScore == orgbestMergedIDHit.MergedIDHitOverallScore &&
                                                           newHit.key.IdentificationTechniques == orgbestMergedIDHit.IdentificationTechniques &&
                                                           newHit.key.SummaryMoleculeFormula == orgbestMergedIDHit.SummaryMoleculeFormula
                                                       select newHit.hit;
                                    // With no equal hit, the best flag chosen by the merge
                                    // algorithm is kept.
                                    if (possibleHits.Count() > 0)
                                    {
                                        var newHit = possibleHits.FirstOrDefault() as IMergedIDHitPlus;

                                        // SetAsBest is called only when the matched hit is not
                                        // already flagged best.
                                        if (mergedResults.GetBest().ID != newHit.ID)
                                        {
                                            mergedResults.SetAsBest(newHit.ID);
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                            // Read after any re-selection, so it reflects the preserved choice
                            // when one was found.
                            bestMergedIDHit = mergedResults.GetBest();
                        }
                        else if (cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.PcpSearch || cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.ManualCpdMining)
                        {
                            // Stays null unless the compound was mined manually and has a
                            // chromatogram child.
                            IChromatogram chrom = null;
                            if (cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.ManualCpdMining)
                            {
                                // Only the first chromatogram child is used; the loop breaks after
                                // it whether or not it has peaks.
                                var childrenDataItems = this.m_DataHierarchy.GetChildDataItems(di.ItemID, null);
                                foreach (var dichild in childrenDataItems)
                                {
                                    if (dichild.ItemType == ItemType.Chromatogram)
                                    {
                                        chrom = dichild.InnerDataObject as IChromatogram;
                                        if (chrom.PeakList == null || chrom.PeakList.Count <= 0)
                                            break;
                                        (chrom.PeakList[0] as IChromPeak).CompoundNumber = cpd.CompoundNumber;
                                        break;
                                    }
                                }

                            }
                            // Takes the highest-scoring hit that used library search or manual ID.
                            // Example: hits scored 90 (formula only) and 80 (library search) yield
                            // the 80 hit. Ties keep merge order because OrderByDescending is
                            // stable, and the result is null when no hit used either technique.
                            bestMergedIDHit = mergedResults.OrderByDescending(mergedHit => (mergedHit as IMergedIDHitPlus).MergedIDHitOverallScore).FirstOrDefault(newmergedHit => ((newmergedHit as IMergedIDHitPlus).IdentificationTechniques.Contains(CombineUtil.LibSearch_Tech) || (newmergedHit as IMergedIDHitPlus).IdentificationTechniques.Contains(CombineUtil.ManualID_Tech))) as IMergedIDHitPlus;
                            // Any earlier best-candidate attribute on the compound is cleared
                            // before the new best is applied.
                            if (cpd.HasValue(ResultAttribute.IsBestCandidate))
                            {
                                cpd.ClearValues(ResultAttribute.IsBestCandidate);
                            }
                            if (bestMergedIDHit != null)
                            {
                                if (mergedResults.GetBest().ID != bestMergedIDHit.ID)
                                {
                                    mergedResults.SetAsBest(bestMergedIDHit.ID);
                                }
                                // Re-read from the merged results after SetAsBest, so the flagged
                                // instance is the one passed on.
                                bestMergedIDHit = mergedResults.GetBest();
                                // if it is a manual mined compound update its name to the library match which is the best hit
                                if (chrom != null && chrom.PeakList != null && chrom.PeakList.Count > 0)
                                {
                                    (chrom.PeakList[0] as IChromPeak).CompoundName = ((string)bestMergedIDHit.Value(ResultAttribute.MatchName)); // set peak name to the match name
                                }
                            }
                            else
                            {
                                //remove bestflag when has no results.
                                mergedResults.ClearBestFlags();

                                //clear scoring legend if this compound is no results
                                var cpdMS1SpecDIs = this.QueryForCpdMS1Spectra(di);
                                // The isotope-abundance plot symbols are cleared only on the first
                                // MS1 spectrum returned for the compound.
                                if (cpdMS1SpecDIs != null && cpdMS1SpecDIs.Count > 0)
                                {
                                    var previewpref = cpdMS1SpecDIs[0].DisplayPreferences as IPlotPreferences;
                                    if (previewpref != null)
                                    {
                                        var hitDisplayPlotSymbolList = previewpref.GetPlotSymbolList(PlotPreferences.KeyPlotSymbol_IsotopeAbundance);
                                        if (hitDisplayPlotSymbolList != null && hitDisplayPlotSymbolList.Count > 0)
                                            hitDisplayPlotSymbolList.Clear();

                                    }
                                }

                            }
                            // A second refresh is needed because the best flags may have changed
                            // after the first UpdateFromResults call.
                            cpd.UpdateFromResults();
                        }
                        else
                        {
                            // For other mining algorithms, the best hit chosen by the merge
                            // algorithm is used as is.
                            bestMergedIDHit = mergedResults.GetBest();  // PCP result,   library result merge with PCP and library result, 
                        }

                        // B/y ion and isotope-pattern updates run only when a best hit exists;
                        // ApplyIsotopePatternOnCpdMS1Spectrum takes the hit by ref and may replace
                        // it.
                        if (bestMergedIDHit != null)
                        {
                            UpdateBYIons(di, mergedResults, bestMergedIDHit);

                            ApplyIsotopePatternOnCpdMS1Spectrum(di, ref bestMergedIDHit);
                        }

                        // Runs even when no best hit exists, so the compound spectrum always
                        // receives the new merged results.
                        UpdateCombinedIDResultInCpdSpectrum(di, mergedResults);

                        //sync cpd time to pk, it is for mass set test, or done from edit option.
                        CorrelateCompoundChromByPkLabel(di, GeneratedActions);

                        SetCpdFXDataWithCpdlabel(di, GeneratedActions);

                        m_DataHierarchy.RefreshDescription(di, GeneratedActions);

                        // Every child data item, not only spectra, has its peak list updated with
                        // the second argument true.
                        var chidrenDIs = this.m_DataHierarchy.GetChildDataItems(di.ItemID, null);
                        foreach (var chidrenDI in chidrenDIs)
                        {
                            UpdateSpectrumPeakList(chidrenDI, true);
                        }

                        // May receive a null best hit when no hit qualified.
                        UpdateFragmentAnnotation(di, bestMergedIDHit);

                        #endregion
                        #region for non cpd the results is saved in datafile
                    }
                    else
                    {
                        // Items that are neither compounds nor spectra, and manually mined
                        // spectra, are skipped but still counted in the progress percentage.
                        ISpectrum spec = di.InnerDataObject as ISpectrum;
                        if (spec != null && di.ItemGroup != ItemGroup.ManualMinedSpectrum)
                        {
                            // Unlike the compound branch, this update action stays open until the
                            // best-hit selection below has finished.
                            var action = GeneratedActions.StartDataItemUpdate(DataAction.CompoundCombineID, di);

                            // As for compounds, a clone of the previous best is kept and the old
                            // combined result is removed before merging.
                            ICombinedIDResultsPlus firstPrevListed = spec.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                            if (firstPrevListed != null)
                            {
                                var mergeHit = firstPrevListed.GetBest();
                                if (mergeHit != null) orgbestMergedIDHit = mergeHit.Clone() as IMergedIDHitPlus;
                                spec.ResultList.Remove(firstPrevListed);
                            }
                            bool groupIdenticalFormulaHits = true;
                            var formulaCalculator = m_AppManager[QualDAMethod.ParamKeyFormulaCalculator] as IPSetFormulaCalculator;
                            if (formulaCalculator != null)
                            {
                                groupIdenticalFormulaHits = formulaCalculator.GroupHitsWithSameFormula;
                            }
                            // The spectrum merge works on the spectrum's result list and its
                            // DelayTime and passes false where the compound overload takes the
                            // compound itself.
                            var mergedResults = mergedIDResultAlgo.CombineIdResults(spec.ResultList, spec.DelayTime, parmMeargeIDSettings,
                                false, paramUnits, groupIdenticalFormulaHits);

                            spec.ResultList.Add(mergedResults);

                            // Signals the result list that the newly added merged result has
                            // changed.
                            spec.ResultList.ItemHasChanged(mergedResults);

                            IMergedIDHitPlus bestMergedIDHit = null;

                            // Same rule as the compound PCP/manual path, computed here for every
                            // spectrum; it is used only when the command is not an edit.
                            var bestHit = (from mergedHit in mergedResults
                                           orderby (mergedHit as IMergedIDHitPlus).MergedIDHitOverallScore descending
                                           select mergedHit).
                                           FirstOrDefault(newmergedHit => ((newmergedHit as IMergedIDHitPlus).IdentificationTechniques.Contains(CombineUtil.LibSearch_Tech) ||
                                                                                (newmergedHit as IMergedIDHitPlus).IdentificationTechniques.Contains(CombineUtil.ManualID_Tech)));

                            #region set best hit
                            // The edit path matches on score, techniques and formula exactly as in
                            // the compound branch, with exceptions swallowed.
                            if (this is CmdEditDataItem)   // if call by combine exaction set edit.
                            {
                                if (orgbestMergedIDHit != null)
                                {
                                    try
                                    {
                                        var combinedResultHits =
                                            from hit in mergedResults
                                            let key = hit as IMergedIDHitPlus
                                            select new { hit, key };
                                        var possibleHits = from newHit in combinedResultHits
                                                           where
                                                               newHit.key.MergedIDHitOverallScore == orgbestMergedIDHit.MergedIDHitOverallScore &&
                                                               newHit.key.IdentificationTechniques == orgbestMergedIDHit.IdentificationTechniques &&
                                                               newHit.key.SummaryMoleculeFormula == orgbestMergedIDHit.SummaryMoleculeFormula
                                                           select newHit.hit;

                                        if (possibleHits.Count() > 0)
                                        {
                                            if (mergedResults.GetBest().ID != (possibleHits.FirstOrDefault() as IMergedIDHitPlus).ID)
                                            {
                                                mergedResults.SetAsBest((possibleHits.FirstOrDefault() as IMergedIDHitPlus).ID);
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                }
                                bestMergedIDHit = mergedResults.GetBest();
                            }
                            else if (bestHit != null)
                            {
                                // The best flag is set explicitly, since the merged hits may carry
                                // none.
                                if (mergedResults.GetBest().ID != bestHit.ID)
                                {
                                    mergedResults.SetAsBest(bestHit.ID);  // pcp do not have best flag.
                                }
                                bestMergedIDHit = mergedResults.GetBest();  // PCP do not have best flag, need to set. 

                                if (bestMergedIDHit != null)
                                {
                                    // An isotope pattern is calculated only when the chosen hit
                                    // carries a molecular formula; the call may replace the hit
                                    // through ref.
                                    if (bestMergedIDHit.ContainMolecularFormula)
                                        CalculateDisplayIsotopePattern(di, ref bestMergedIDHit);

                                    SetCpdNameOrFormulaInSpectrum(spec, bestMergedIDHit, di);
                                }
                            }
                            else //best hit is null
                            {
                                // With no library or manual-ID hit, best flags are cleared; then
                                // the isotope symbols on this spectrum's own display preferences
                                // and its name or formula label are cleared.
                                mergedResults.ClearBestFlags(); // PCP result body maybe previous some library, turn off best flag

                                var previewpref = di.DisplayPreferences as IPlotPreferences;
                                var hitDisplayPlotSymbolList = previewpref.GetPlotSymbolList(PlotPreferences.KeyPlotSymbol_IsotopeAbundance);
                                if (hitDisplayPlotSymbolList != null)
                                    hitDisplayPlotSymbolList.Clear();

                                ClearCpdNameOrFormulaInSpectrum(spec, di);
                            }
                            #endregion

                            GeneratedActions.EndDataItemUpdate(action);
                            // The peak list and fragment annotation are refreshed after the update
                            // action ends; bestMergedIDHit may be null here.
                            UpdateSpectrumPeakList(di, true);
                            UpdateFragmentAnnotation(di, bestMergedIDHit);
                        }
                    }
                    #endregion
                }

                #region Pesak Seq and Modification Blind Profile Matching
                // Performing Sequence matching and ModificationBlind Profile matching 
                // only after all CmdCombineIDResults performed for all data items.
                if (performCombinIDResult && diCpds.Count() > 0)
                {
                    // Profile matching is allowed only for an Apply whose parameters include the
                    // ProtIdCombineIDResults operation, or for a bio-match command.
                    bool canPerformProfileMatching = false;
                    if (m_AppManager.CurrentAppCmd is CmdApply)
                    {
                        foreach (object param in this.GetParameters())
                        {
                            if (param.GetType() == typeof(AppOperations))
                            {
                                // Each AppOperations parameter is turned back into the enum from
                                // its string form; any match in the list enables matching.
                                AppOperations appOperationType = (AppOperations)System.Enum.Parse(typeof(AppOperations), param.ToString());
                                if (appOperationType == AppOperations.ProtIdCombineIDResults)
                                {
                                    canPerformProfileMatching = true;
                                }
                            }
                        }
                    }
                    else if (m_AppManager.CurrentAppCmd is CmdBioMatch)
                    {
                        canPerformProfileMatching = true;
                    }

                    if (canPerformProfileMatching)
                    {
                        // These default sequence and matching-source settings apply to every
                        // analysis unless overridden below.
                        IPSetSequenceList seqList = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Sequences] as IPSetSequenceList;
                        IPSetMatchingSource massesSource = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Source] as IPSetMatchingSource;

                        // Created once, outside the per-analysis loop, and passed by ref to the
                        // digest-type search for every analysis.
                        List<PSetSequenceDefinition> listSequences = new List<PSetSequenceDefinition>();

                        // Get nomihnal analysis
                        List<Analysis> diAnalysisList = new List<Analysis>();

                        #region Gets differnet analyses from all data items
                        {
                            System.Collections.IDictionaryEnumerator enumerator;
                            // Every value in the data-files table is collected, cast with as to
                            // Analysis.
                            enumerator = m_DataFilesTable.GetEnumerator();
                            enumerator.Reset();

                            while (enumerator.MoveNext())
                            {
                                diAnalysisList.Add(enumerator.Value as Analysis);
                            }
                        }
                        #endregion

                        if (diAnalysisList.Count == 0)
                        {
                            // Returning here still reports Finished through the finally block.
                            return;  // there are no valid data to apply.
                        }

                        for (int index = 0; index < diAnalysisList.Count; index++)
                        {
                            Analysis analysis = diAnalysisList[index];

                            // Gets differnet data items with same analysis
                            List<DataItem> listDataItems = new List<DataItem>();

                            #region Gether data items with the same analysis
                            // Groups the input items by DataSourceID; spectrum items of the
                            // analysis are included along with compounds.
                            foreach (IDataItem dataItem in diCpds)
                            {
                                if (dataItem.DataSourceID == analysis.DataSourceID)
                                {
                                    listDataItems.Add(dataItem as DataItem);
                                }
                            }
                            #endregion

                            // Analyses with no items in this batch are skipped.
                            if (listDataItems.Count == 0)
                            {
                                continue;
                            }

                            // Use Default settings for individual settings for BSA
                            IPSetSequenceList parmSeqSettings = seqList;
                            IPSetMatchingSource parmMatchSource = massesSource;


                            #region Use Calculate Matches settings (saved on DAMethod) for Individual task only
                            // For the Individual source, per-analysis settings from worklist
                            // tables replace the defaults where the table has an entry for the
                            // analysis.
                            if (massesSource.Source == MatchSource.Individual)
                            {
                                // The bio-match command is taken from the Apply command's executed
                                // command, or else from the current command itself.
                                CmdApply cmdApply = m_AppManager.CurrentAppCmd as CmdApply;
                                CmdBioMatch cmdMatch;
                                if (cmdApply != null)
                                    cmdMatch = cmdApply.CommandExecuted as CmdBioMatch;
                                else
                                    cmdMatch = this.m_AppManager.CurrentAppCmd as CmdBioMatch;

                                // This command's own worklist tables take precedence; the
                                // bio-match command's tables are used only when this command's
                                // table is null.
                                var seqListTable = m_worklistSequences != null ? m_worklistSequences : cmdMatch != null ? cmdMatch.WorklistSequences : null;
                                var matchingMassTable = m_worklistMatchingMasses != null ? m_worklistMatchingMasses : cmdMatch != null ? cmdMatch.WorklistMatchingMasses : null;
                                if (seqListTable != null && seqListTable.ContainsKey(analysis))
                                {
                                    parmSeqSettings = seqListTable[analysis];
                                }
                                if (matchingMassTable != null && matchingMassTable.ContainsKey(analysis))
                                {
                                    parmMatchSource = matchingMassTable[analysis];
                                }
                            }
                            #endregion

                            // When the sequence settings contain digest-type definitions,
                            // modification-blind profile matching runs through CalculateCoverage
                            // instead of full-sequence matching.
                            bool containsDigestType = FindPSetSeqDefsOfDigestType(parmSeqSettings, ref listSequences);
                            if (containsDigestType == true)  // Perform Modification Blind Profile Matching computation
                            {
                                CalculateCoverage(analysis, parmMatchSource, GeneratedActions,
                                                  listDataItems.ToArray(), true, listSequences);
                            }
                            else
                            {
                                List<PSetSequenceDefinition> listSequencesNoDigest = new List<PSetSequenceDefinition>();

                                bool containNoneDigestType = false;
                                // Non-digest sequences are gathered only when the default source
                                // settings enable sequences, while the check below reads UseMasses
                                // from the possibly overridden per-analysis source.
                                if (massesSource.UseSequences)
                                {
                                    containNoneDigestType = FindPSetSeqDefsOfNonDigestType(parmSeqSettings, ref listSequencesNoDigest);
                                }

                                // The analysis passed here is the current loop analysis, and the
                                // data items are only those of the current analysis.
                                if (containNoneDigestType || parmMatchSource.UseMasses)
                                {
                                    //Perform Full Sequence matching
                                    CalculateIntactProteinSyntheticPeptideMatches(GetAnalysis(analysis.DataSourceID),
                                                GeneratedActions, listDataItems.ToArray(), listSequencesNoDigest, parmMatchSource);
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            finally
            {
                // Reported on every exit from the try block, including cancellation and the early
                // return above, with progress fixed at 100.
                progressTracker.ReportProgress(ProgressStage.Finished, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }
        #endregion
    }
}
