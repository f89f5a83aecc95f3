/*
 * Turns per-target hit candidates from a formula-driven compound search into numbered compound
 * results with their chromatograms and spectra. Each target carries a Stage value, and each step
 * skips targets that have already reached its stage. CheckForMissingHAdduct adds a note flag to
 * hits. LimitHitCount sets Keep on the hits that are retained and flags the ones ranked below the
 * top N. AssignCpdNumbers numbers the kept hits in target-ID order, using the shared fields
 * m_lastTgtIdFullyProcessed and m_fbfp.FirstCpdNumber. NextMsProcessingBatch cuts contiguous-ID
 * batches bounded by m_maxProfileMsBatchSize, and CreateCpdResult builds the compound, its EIC,
 * its cleaned and raw spectra and its MS/MS spectra.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.Exceptions;
using Agilent.PCDL.Scda;
using Agilent.UnitsConversion;
using Agilent.MassSpectrometry.DataProcessing.AgileIntegratorLibrary;
using Agilent.MassSpectrometry.DataAccess.ExternalLibrary;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.DataAnalysis.FindCpds.FindCpdsByFormula.Performance;
using System.Data.SqlClient;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        /// <summary>
        /// Adds NoteMissingHAdduct to a merged hit whose best hit is not negative when the target
        /// lists both H-modifier positive species and other positive species, but the positive hit
        /// has no evidence for any H species. For example, a target that lists [M+H]+ and [M+Na]+,
        /// with evidence only for [M+Na]+, gets the flag. Targets below CandidateHitsIdentified are
        /// skipped, and when the option is Ignore the whole method does nothing.
        /// </summary>
        private void CheckForMissingHAdduct(List<FbfTarget> batch)
        {
            if (m_fbfp.MissingHAdductOption == FbFFlagOption.Ignore)
                return;

            foreach (FbfTarget tgt in batch)
            {
                if (tgt.Stage >= FbfProcessingStage.CandidateHitsIdentified)
                {
                    foreach (FbfMergedHitCandidate mergedHit in tgt.MergedHits)
                    {
                        FbfHitCandidate hit = mergedHit.BestPolarityHit;
                        if (hit != null)
                        {
                            if (hit.IonPolarity != IonPolarity.Negative)
                            {
                                List<string> posModifierList = new List<string>();
                                bool hasOtherPosModifiers = false;
                                foreach (IonSpeciesTarget pos in tgt.PosIonTargets)
                                {
                                    // A species counts as an H adduct only if it has modifiers and
                                    // its modifier formula is exactly "H". Every other species,
                                    // including one with no modifiers at all, sets
                                    // hasOtherPosModifiers.
                                    ISpeciesDefinition posSpecies = SpeciesDefinition.Parse(pos.SpeciesString);
                                    if (posSpecies.ModifierCount > 0 && posSpecies.ModifierFormula == "H")
                                    {
                                        // Each species string is kept once, so a target that
                                        // repeats the same species still yields one entry.
                                        if (!posModifierList.Contains(pos.SpeciesString))
                                            posModifierList.Add(pos.SpeciesString);
                                    }
                                    else
                                        hasOtherPosModifiers = true;
                                }
                                if (posModifierList.Count > 0)
                                {
                                    // Both kinds must be targeted before a missing H adduct is
                                    // noted. A target that lists only H species never gets this
                                    // flag.
                                    if (hasOtherPosModifiers)
                                    {
                                        bool hasHPositiveMod = false;

                                        // The search stops at the first evidence entry whose
                                        // species is one of the H species.
                                        foreach (IonSpeciesEvidence posEvidence in mergedHit.PosHit.IonEvidenceList)
                                        {
                                            if (posModifierList.Contains(posEvidence.IonSpeciesTarget.SpeciesString))
                                            {
                                                hasHPositiveMod = true;
                                                break;
                                            }
                                        }
                                        if (!hasHPositiveMod)
                                        {
                                            // The flag is ORed in, so flags already set on the
                                            // merged hit are kept.
                                            mergedHit.Flags |= FbfErrorFlag.NoteMissingHAdduct;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each target below HitSelectionDone, this chooses which merged hits to keep. Hits
        /// with error flags are dropped when clean hits also exist. Otherwise they are dropped
        /// unless ManualCpdExtract or ReportAllCpds is set. The remaining hits are ranked, up to
        /// MaxHits are kept, and the rest get ErrHitNotInTopN.
        /// </summary>
        private void LimitHitCount(List<FbfTarget> batch)
        {
            try
            {
                foreach (FbfTarget tgt in batch)
                {
                    if (tgt.Stage < FbfProcessingStage.HitSelectionDone)
                    {
                        // The first pass only records whether errored hits and clean hits are both
                        // present. Merged hits with no best-polarity hit are ignored in both
                        // passes.
                        bool warnOrErrCandidateExists = false;
                        bool goodCandidateExists = false;
                        for (int idx = 0; idx < tgt.MergedHits.Count; idx++)
                        {
                            FbfHitCandidate hit = tgt.MergedHits[idx].BestPolarityHit;
                            if (hit != null)
                            {
                                if (HasAnyError(hit.Flags))
                                    warnOrErrCandidateExists = true;
                                else
                                    goodCandidateExists = true;
                            }
                        }
                        // For example, one errored hit and two clean hits give true. The errored
                        // hit is then excluded, even under ManualCpdExtract or ReportAllCpds.
                        bool removeWarnOrErrCandidates = (warnOrErrCandidateExists && goodCandidateExists);

                        List<ScoreAbundPair> sortedHits = new List<ScoreAbundPair>();
                        for (int idx = 0; idx < tgt.MergedHits.Count; idx++)
                        {
                            FbfHitCandidate hit = tgt.MergedHits[idx].BestPolarityHit;
                            if (hit != null)
                            {
                                if (!(HasAnyError(hit.Flags) && removeWarnOrErrCandidates))
                                {
                                    // When neither manual extract nor report-all is set, errored
                                    // hits are excluded even if no clean hit exists. The target
                                    // can then end with no ranked pairs.
                                    if (!(HasAnyError(hit.Flags) && !m_fbfp.ManualCpdExtract && !m_fbfp.ReportAllCpds))
                                    {
                                        IonSpeciesEvidence bestPolarityEvidence = hit.BestIonEvidence;
                                        if (bestPolarityEvidence != null)
                                        {
                                            // The score is rounded to MatchScoreDigits before
                                            // ranking, so scores that differ only beyond that many
                                            // digits compare equal on score. The abundance travels
                                            // with it in the pair.
                                            double round = Math.Round(bestPolarityEvidence.BestMatchScore, m_fbfp.MatchScoreDigits);
                                            sortedHits.Add(new ScoreAbundPair(idx, round, bestPolarityEvidence.SumAbundance));
                                        }
                                        else
                                        {
                                            // A hit without best evidence is listed only in manual
                                            // extract, with zero score and zero abundance. Manual
                                            // extract keeps every listed pair, so these zeros
                                            // never decide selection.
                                            if (m_fbfp.ManualCpdExtract)
                                            {
                                                sortedHits.Add(new ScoreAbundPair(idx, 0.0, 0.0));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (sortedHits.Count > 0)
                        {
                            // Everything listed is kept when it fits within MaxHits, or always in
                            // manual extract. For example, MaxHits 3 with two pairs keeps both.
                            if (sortedHits.Count <= tgt.MaxHits || m_fbfp.ManualCpdExtract)
                            {
                                foreach (ScoreAbundPair pair in sortedHits)
                                {
                                    tgt.MergedHits[pair.Index].Keep = true;
                                }
                            }
                            else
                            {
                                // The list is sorted ascending with ScoreAbundPair.Comparer and
                                // then reversed, so index 0 holds the highest-ranked pair.
                                sortedHits.Sort(ScoreAbundPair.Comparer);
                                sortedHits.Reverse(); // Sort Ascending, Reverse to Desending.
                                // Keep the top N compounds for each target.
                                for (int keepIdx = 0; keepIdx < tgt.MaxHits; keepIdx++)
                                {
                                    // This branch is reached only when the count exceeds MaxHits,
                                    // so indexes 0 to MaxHits-1 are in range. For example, with
                                    // five pairs and MaxHits 2, pairs 0 and 1 are kept and pairs 2
                                    // to 4 are flagged.
                                    ScoreAbundPair pair = sortedHits[keepIdx];
                                    tgt.MergedHits[pair.Index].Keep = true;
                                }
                                // Flag as ErrHitNotInTopN all merged hits that aren't marked as kept.
                                for (int flagIdx = tgt.MaxHits; flagIdx < sortedHits.Count; flagIdx++)
                                {
                                    ScoreAbundPair pair = sortedHits[flagIdx];
                                    tgt.MergedHits[pair.Index].Flags |= FbfErrorFlag.ErrHitNotInTopN;
                                }
                            }
                        }
                        else
                        {
                            // When nothing was ranked, report-all or manual extract still keeps
                            // the first merged hit, whatever its flags, so that the target yields
                            // a compound.
                            if (m_fbfp.ReportAllCpds || m_fbfp.ManualCpdExtract)
                            {
                                if (tgt.MergedHits.Count > 0)
                                {
                                    tgt.MergedHits[0].Keep = true;
                                }
                            }
                        }
                        // The stage advances even when no hit was kept, so a later call does not
                        // reselect this target.
                        tgt.Stage = FbfProcessingStage.HitSelectionDone;
                    }
                }
            }
            catch (Exception)
            {
                // A bare throw rethrows the same exception object, so its stack trace is kept.
                throw;
            }
        }

        /// <summary>
        /// Numbers kept hits strictly in target-ID order. A target is handled only if its ID is at
        /// most one past m_lastTgtIdFullyProcessed. The batch is walked in list order: with last =
        /// 4 and targets 5 and 7, target 5 is numbered and last becomes 5, while 7 is skipped and
        /// stays below CpdNumberAssigned for a later call.
        /// </summary>
        private void AssignCpdNumbers(List<FbfTarget> batch)
        {
            foreach (FbfTarget tgt in batch)
            {
                if (tgt.Stage < FbfProcessingStage.CpdNumberAssigned)
                {
                    if (tgt.ID <= m_lastTgtIdFullyProcessed + 1)
                    {
                        foreach (FbfMergedHitCandidate mergedHit in tgt.MergedHits)
                        {
                            if (mergedHit.Keep)
                            {
                                // The post-increment hands out the current number and leaves the
                                // next free one in m_fbfp.FirstCpdNumber, so numbering continues
                                // across batches and calls.
                                mergedHit.CpdNumber = m_fbfp.FirstCpdNumber++;
                            }
                        }
                        // This is recorded even when the target kept no hits, so the following ID
                        // can still proceed.
                        m_lastTgtIdFullyProcessed = tgt.ID;
                        tgt.Stage = FbfProcessingStage.CpdNumberAssigned;
                    }
                }
            }
        }

        /// <summary>
        /// Used by all multi-threaded ExtractMs stages to create similarly sized batches that maintain
        /// contiguous sets of chemical formulas.
        /// It is used until there are no more batches to process.
        /// </summary>
        /// <param name="targetPool">A list of targets that can be added to, when number of hits is low.</param>
        /// <param name="isLastPool">Used to determine if there are no more targets in the list, so we could create less than a max set in a batch.</param>
        private FbfTargetBatch NextMsProcessingBatch(FbfTargetBatch targetPool, bool isLastPool)
        {
            FbfTargetBatch batch = new FbfTargetBatch();

            // Returns null for a null or empty pool, which tells the caller there is nothing to
            // batch.
            if (targetPool == null || targetPool.Count == 0)
                return null;

            // The caller's pool is sorted in place, because the contiguity test below compares
            // each position against the first ID.
            targetPool.Sort(new FbfTargetIdComparer());  // for this function we depend on targets being in order.

            // The first target is always taken, even if its own MS count already reaches or
            // exceeds the maximum.
            int targetCount = 1;
            int startId = targetPool[0].ID;
            // The MS load of a target is the sum of its positive and negative hit counts.
            int ms = targetPool[0].PosHits.Count + targetPool[0].NegHits.Count;
            if (ms < this.m_maxProfileMsBatchSize)
            {
                for (int idx = 1; idx < targetPool.Count; idx++)
                {
                    // The loop stops at the first gap in IDs. For example, with IDs 10, 11 and 13,
                    // the candidates stop after 11.
                    if (targetPool[idx].ID != (startId + idx))
                        break;

                    int msAdded = targetPool[idx].PosHits.Count + targetPool[idx].NegHits.Count;
                    // Example with a maximum of 100: ms 70 plus 20 gives 90, and the target is
                    // added. A following target of 30 would give 120, so it is not added.
                    if ((ms + msAdded) <= this.m_maxProfileMsBatchSize)
                    {
                        ms += msAdded;
                        targetCount++;
                        if (ms >= m_maxProfileMsBatchSize)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // The overflowing target's count is still added to ms even though
                        // targetCount does not grow. This pushes ms to or above the maximum, so
                        // the check below releases the batch even when the pool is not the last
                        // one.
                        ms += msAdded;
                        break; // added this to fix too many objects error, it does NOT mean we will not process back above batch size for a while, now will select next batch with more targets.
                    }
                }
            }
        
            // Before the last pool, a batch below the maximum load is held back by returning null.
            // The pool stays unchanged apart from sorting, so more targets can be appended first.
            // For example, ms 60 against 100 returns null.
            if (!isLastPool && ms < this.m_maxProfileMsBatchSize)
            {
                return null;
            }
   
            // The first targetCount targets move from the pool into the batch, so a later call
            // starts with the next target.
            batch.AddRange(targetPool.GetRange(0, targetCount));
            targetPool.RemoveRange(0, targetCount);

            return batch;
        }

        /// <summary>
        /// Assembles one compound result for a merged hit. It takes the result list (creating it if
        /// needed), builds the compound through CreateCpd, and optionally adds an EIC. It adds
        /// cleaned, raw and MS/MS spectra per polarity only when the best hit is error-free or
        /// manual extract is on, and it always attaches a FragTarget built from the target.
        /// </summary>
        private ICpdResult CreateCpdResult(FbfTargetBatch batch, FbfTarget tgt, FbfMergedHitCandidate mergedHit, FindPeaksMS pfMs)
        {
            ICpdResult cpdResult;
            try
            {
                cpdResult = new CpdResult();
                CpdDetailsFindByFormula fdfCpd;

                // A configured creator supplies the FX data list, otherwise a plain empty list is
                // used. EICs and spectra are appended to it below.
                if (m_fxDataCoreListCreator != null)
                {
                    cpdResult.FxDataList = m_fxDataCoreListCreator.CreateFXCoreList();
                }
                else
                {
                    cpdResult.FxDataList = new CoreList<IFXData>();
                }

                IonPolarity bestPolarity = IonPolarity.Unknown;
                IFbfResult alternateResult = mergedHit.AlternatePolarityResult;
                IFbfResultList fbfResults = mergedHit.FbfResultList;

                // When the merged hit has no stored result list, one is built here. That call also
                // supplies alternateResult, replacing the value read from the merged hit.
                if (null == fbfResults)
                {
                    fbfResults = CreateFbfResults(tgt, mergedHit, out alternateResult);
                }

                if (fbfResults.Count > 0)
                {
                    // The polarity of the first result is treated as the best polarity. With no
                    // results it stays Unknown.
                    bestPolarity = fbfResults[0].IonPolarity;
                }

                if (fbfResults.Count > 1)
                {
                    // WarnMultipleIdHits is added only when the merged hit carries no flag at all.
                    // A hit that already has any error, warning or note does not receive it.
                    if (mergedHit.Flags == FbfErrorFlag.None)
                    {
                        mergedHit.Flags |= FbfErrorFlag.WarnMultipleIdHits;
                    }
                }

                // The data source is resolved from the batch and passed into CreateCpd, where it
                // reaches the compound details.
                IDataSource dataSource = batch.DataSource(m_fbfp.DataAccess);
                ICompound cpd = CreateCpd(dataSource, tgt, mergedHit);

                // Results are attached only when there is at least one. UpdateFromResults runs
                // after the list is added, so the compound reflects those results.
                if (fbfResults.Count > 0)
                {
                    cpd.ResultList.Add(fbfResults);
                    cpd.UpdateFromResults();
                }
                cpdResult.Compound = cpd;

                bool hasProcessingHistory = true;
                // Raw-spectrum and MS/MS extraction below run only when the compound has both a
                // mass and a summary molecular formula. The cleaned spectrum does not depend on
                // this.
                if (
                       !((IResultAttributes)cpd).HasValue((ResultAttribute)ResultAttribute.Mass)
                    || !((IResultAttributes)cpd).HasValue((ResultAttribute)ResultAttribute.SummaryMolecularFormula)
                   )
                {
                    hasProcessingHistory = false;
                }

                // An EIC is built when it is requested, or when fragment-ion confirmation runs on
                // all-ions data. A null EIC is simply not added.
                if (m_fbfp.ExtractEic || (m_fbfp.bDoFragIonConfirm && m_fbfp.bAllIonsData))
                {
                    IChromatogram eic = CreateEic(tgt, mergedHit);
                    if (eic != null)
                    {
                        cpdResult.FxDataList.Add(eic);
                    }
                }

                FbfHitCandidate bestHit = mergedHit.BestPolarityHit;
                bool normalHitError = false;
                if (null != bestHit)
                {
                    // normalHitError is true when the best hit has no error flags, or in manual
                    // extract. Without a best hit it stays false, and no spectra are produced.
                    normalHitError = ((!HasAnyError(bestHit.Flags)) || (m_fbfp.ManualCpdExtract));
                }
                // Filter for manual extract - Currently extracts only the best hit

                if (normalHitError)
                {
                    IFbfResultList results = null;

                    // results is a copy of the result list holding only the alternate-polarity
                    // result. It is attached to spectra of the polarity other than the best one.
                    if (alternateResult != null)
                    {
                        results = fbfResults.Clone() as IFbfResultList;

                        results.Clear();
                        results.Add(alternateResult);
                    }

                    FbfHitCandidate posHit = null, negHit = null;

                    bool onlyCurrentPolarity = false;

                    // For a single-polarity merged hit, the one hit (PosHit or NegHit) goes into
                    // posHit, so the first block handles it. For Unknown polarity both hits are
                    // used, and onlyCurrentPolarity means the best polarity is positive.
                    if (mergedHit.IonPolarity == IonPolarity.Positive)
                    {
                        posHit = mergedHit.PosHit;
                        onlyCurrentPolarity = (bestPolarity == IonPolarity.Positive);
                    }
                    else if (mergedHit.IonPolarity == IonPolarity.Negative)
                    {
                        posHit = mergedHit.NegHit;
                        onlyCurrentPolarity = (bestPolarity == IonPolarity.Negative);
                    }
                    else // Unknown
                    {
                        posHit = mergedHit.PosHit;
                        negHit = mergedHit.NegHit;
                        onlyCurrentPolarity = (bestPolarity == IonPolarity.Positive);
                    }

                    if (posHit != null)
                    {
                        List<IMassSpectrum> specList = new List<IMassSpectrum>();
                        IMassSpectrum massSpec = null;
                        if (m_fbfp.ExtractCleanedSpectrum)
                        {
                            massSpec = CreateCleanedSpectrum(batch, posHit, mergedHit.CpdNumber);
                            if (massSpec != null)
                            {
                                if (fbfResults != null)
                                {
                                    // With onlyCurrentPolarity, the first block's spectra get the
                                    // full result list. Otherwise they get the alternate-only list
                                    // when one exists, and no results when it does not.
                                    if(onlyCurrentPolarity)
                                    {
                                        massSpec.ResultList.Add(fbfResults);
                                    }
                                    else
                                    {
                                        if (results != null)
                                            massSpec.ResultList.Add(results);
                                    }
                                }
                                AddProcessingHistoryToSpectrum(massSpec);
                                specList.Add(massSpec);
                            }
                        }
                        // Raw spectra need processing history, the ExtractRawSpectrum option and a
                        // spectrum on the hit.
                        if (hasProcessingHistory && m_fbfp.ExtractRawSpectrum && posHit.Spectrum != null)
                        {
                            bool clipped = true;
                            if (m_fbfp.ClipRawSpectrum)
                            {
                                clipped = false;
                            }
                            IMassSpectrum rawSpec = batch.ConvertToCoreMs(posHit.Spectrum, posHit.MsPeakList(clipped));
                            if (rawSpec != null)
                            {
                                if (fbfResults != null)
                                {
                                    if (onlyCurrentPolarity)
                                    {
                                        rawSpec.ResultList.Add(fbfResults);
                                    }
                                    else
                                    {
                                        if (results != null)
                                            rawSpec.ResultList.Add(results);
                                    }
                                }
                                AddProcessingHistoryToSpectrum(rawSpec);
                                specList.Add(rawSpec);
                            }
                        }
                        if (hasProcessingHistory && m_fbfp.FileHasMsMsData)
                        {
                            List<double> msMsPrecursorMzList;
                            List<int> msMsPrecursorZList;
                            // MS/MS spectra are appended to specList inside the call, searched
                            // within the compound's StartTime and EndTime. CreateCpd sets those
                            // from the chromatographic peak only when the peak has them.
                            IMsMsScanInfo[][] arrayMsMsScanInfo = ExtractAndAddMsMsSpectra(posHit, cpd.StartTime, cpd.EndTime, pfMs, ref specList, out msMsPrecursorMzList, out msMsPrecursorZList);
                            fdfCpd = cpd.GetCpdDetails(typeof(FindCpdsByFormula)) as CpdDetailsFindByFormula;
                            // Ion species are assigned to the product-ion spectra in specList from
                            // the peak list in the compound details. The details come from
                            // CreateCpd under this algorithm's type key.
                            MsMsExtractUtils.AssignIonSpeciesToProductIonSpectra(specList, fdfCpd.MsPeakList);

                            // Scan info, precursor m/z and charge arrays are stored per polarity
                            // only when at least one precursor had MS/MS scans.
                            if (msMsPrecursorMzList != null && msMsPrecursorMzList.Count > 0)
                            {
                                fdfCpd.SetMsMsScanInfo(posHit.IonPolarity, arrayMsMsScanInfo);
                                fdfCpd.SetPrecusorMzArray(posHit.IonPolarity, msMsPrecursorMzList.ToArray());
                                fdfCpd.SetPrecusorZArray(posHit.IonPolarity, msMsPrecursorZList.ToArray());
                                fdfCpd.MsMsDeisotopeParameters = m_fbfp.MsMsPfParameters;
                                if ((massSpec != null) && (arrayMsMsScanInfo != null))
                                {
                                    // The kept precursor m/z values become the selection ions of
                                    // the cleaned spectrum, when one was created.
                                    massSpec.SelectionIons = msMsPrecursorMzList;
                                }
                            }
                        }
                        // Spectra are added in this order: cleaned, then raw, then MS/MS, in the
                        // order they were built.
                        foreach (IMassSpectrum spec in specList)
                        {
                            cpdResult.FxDataList.Add(spec);
                        }
                    }
                    if (negHit != null)
                    {
                        List<IMassSpectrum> specList = new List<IMassSpectrum>();
                        IMassSpectrum massSpec = null;
                        if (m_fbfp.ExtractCleanedSpectrum)
                        {
                            massSpec = CreateCleanedSpectrum(batch, negHit, mergedHit.CpdNumber);
                            if (null != massSpec)
                            {
                                if (fbfResults != null)
                                {
                                    // The test is inverted relative to the first block. Here
                                    // onlyCurrentPolarity true means the best polarity is
                                    // positive, so negative spectra get the alternate-only list.
                                    // Otherwise they get the full list.
                                    if (!onlyCurrentPolarity)
                                    {
                                        massSpec.ResultList.Add(fbfResults);
                                    }
                                    else
                                    {
                                        // results is added here only when it was set. This branch
                                        // is reached when the best polarity is positive.
                                        if (results != null)
                                            massSpec.ResultList.Add(results);
                                    }
                                }

                                AddProcessingHistoryToSpectrum(massSpec);
                                specList.Add(massSpec);
                            }
                        }
                        // This mirrors the raw-spectrum step of the first block for the negative
                        // hit.
                        if (hasProcessingHistory && m_fbfp.ExtractRawSpectrum && negHit.Spectrum != null)
                        {
                            bool clipped = true;
                            if (m_fbfp.ClipRawSpectrum)
                            {
                                clipped = false;
                            }
                            IMassSpectrum rawSpec = batch.ConvertToCoreMs(negHit.Spectrum, negHit.MsPeakList(clipped));
                            if (null != rawSpec)
                            {
                                if (fbfResults != null)
                                {
                                    if (!onlyCurrentPolarity)
                                    {
                                        rawSpec.ResultList.Add(fbfResults);
                                    }
                                    else
                                    {
                                        if (results != null)
                                            rawSpec.ResultList.Add(results);
                                    }
                                }

                                AddProcessingHistoryToSpectrum(rawSpec);
                                specList.Add(rawSpec);
                            }
                        }
                        // This mirrors the MS/MS step of the first block, storing details under
                        // the negative hit's polarity.
                        if (hasProcessingHistory && m_fbfp.FileHasMsMsData)
                        {
                            List<double> msMsPrecursorMzList;
                            List<int> msMsPrecursorZList;
                            IMsMsScanInfo[][] arrayMsMsScanInfo = ExtractAndAddMsMsSpectra(negHit, cpd.StartTime, cpd.EndTime, pfMs, ref specList, out msMsPrecursorMzList, out msMsPrecursorZList);
                            fdfCpd = cpd.GetCpdDetails(typeof(FindCpdsByFormula)) as CpdDetailsFindByFormula;
                            MsMsExtractUtils.AssignIonSpeciesToProductIonSpectra(specList, fdfCpd.MsPeakList);

                            if (msMsPrecursorMzList != null && msMsPrecursorMzList.Count > 0)
                            {
                                fdfCpd.SetMsMsScanInfo(negHit.IonPolarity, arrayMsMsScanInfo);
                                fdfCpd.SetPrecusorMzArray(negHit.IonPolarity, msMsPrecursorMzList.ToArray());
                                fdfCpd.SetPrecusorZArray(negHit.IonPolarity, msMsPrecursorZList.ToArray());
                                fdfCpd.MsMsDeisotopeParameters = m_fbfp.MsMsPfParameters;
                                if ((massSpec != null) && (arrayMsMsScanInfo != null))
                                {
                                    massSpec.SelectionIons = msMsPrecursorMzList;
                                }
                            }
                        }
                        foreach (IMassSpectrum spec in specList)
                        {
                            cpdResult.FxDataList.Add(spec);
                        }
                    }
                }

                // The fragment target is attached to every result, whether or not spectra were
                // produced.
                FragTarget fragTarget = new FragTarget();
                fragTarget.FragmentIons = tgt.FragmentIons;
                fragTarget.ReferenceIons = tgt.ReferenceIon;
                fragTarget.TgtCpdRT = tgt.RT;
                fragTarget.ParentCpdName = tgt.CpdName;
                (cpdResult as CpdResult).FragmentTarget = fragTarget;
            }
            catch (Exception)
            {
                throw;
            }
            return cpdResult;
        }

        /// <summary>
        /// Turns a flag set into display text. Error-type flags are tested in a fixed priority, and
        /// the first match returns its message alone. MMinus1, MMinus2 and MissingHAdduct join that
        /// early return only when their option is Reject. Otherwise the warnings, plus those notes
        /// when their option is Warn, are joined with "; ". No flags, or only notes whose option is
        /// Ignore, give an empty string.
        /// </summary>
        private string FlagString(FbfErrorFlag flag)
        {
            if (flag == FbfErrorFlag.None)
            {
                return string.Empty;
            }
            // WarnMultipleIdHits is tested before every error. A set containing it and
            // ErrMsNoPeaks yields only the multiple-hits message.
            if ((flag & FbfErrorFlag.WarnMultipleIdHits) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_WarnMultipleIdHits", true);
            }
            if ((flag & FbfErrorFlag.ErrEicNoPeaks) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_ErrEicNoPeaks", true);
            }
            if ((flag & FbfErrorFlag.ErrEicRtUserRange) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_ErrEicRtUserRange", true);
            }
            if ((flag & FbfErrorFlag.ErrEicRtTolerance) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_ErrEicRtTolerance", true);
            }
            if ((flag & FbfErrorFlag.ErrMsNoPeaks) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_ErrMsNoPeaks", true);
            }
            if ((flag & FbfErrorFlag.ErrMsEmptyCluster) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_ErrMsEmptyCluster", true);
            }
            if ((flag & FbfErrorFlag.ErrMsMassTolerance) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_ErrMsMassTolerance", true);
            }
            if ((flag & FbfErrorFlag.ErrMsSingleIon) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_ErrMsSingleIon", true);
            }
            if ((flag & FbfErrorFlag.ErrHitScoreTooLow) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_ErrHitScoreTooLow", true);
            }
            if ((flag & FbfErrorFlag.NoteMMinus1) > 0)
            {
                if (m_fbfp.MMinusNOption == FbFFlagOption.Reject)
                {
                    return BaseUtilities.GetResourceString("FbfErrorFlag_NoteMMinus1", true);
                }
            }
            if ((flag & FbfErrorFlag.NoteMMinus2) > 0)
            {
                if (m_fbfp.MMinusNOption == FbFFlagOption.Reject)
                {
                    return BaseUtilities.GetResourceString("FbfErrorFlag_NoteMMinus2", true);
                }
            }
            if ((flag & FbfErrorFlag.NoteMissingHAdduct) > 0)
            {
                if (m_fbfp.MissingHAdductOption == FbFFlagOption.Reject)
                {
                    return BaseUtilities.GetResourceString("FbfErrorFlag_NoteMissingHAdduct", true);
                }
            }
            if ((flag & FbfErrorFlag.ErrHitNotInTopN) > 0)
            {
                return BaseUtilities.GetResourceString("FbfErrorFlag_ErrHitNotInTopN", true);
            }

            // This is reached only when no single-message flag matched. For example,
            // WarnHitScoreTooLow with WarnMsSingleIon gives "first; second".
            StringBuilder msg = new StringBuilder();

            if ((flag & FbfErrorFlag.WarnHitScoreTooLow) > 0)
            {
                msg.Append(BaseUtilities.GetResourceString("FbfErrorFlag_WarnHitScoreTooLow", true));
            }
            if ((flag & FbfErrorFlag.WarnMsSingleIon) > 0)
            {
                if (msg.Length > 0) msg.Append("; ");
                msg.Append(BaseUtilities.GetResourceString("FbfErrorFlag_WarnMsSingleIon", true));
            }
            if ((flag & FbfErrorFlag.NoteMMinus1) > 0)
            {
                if (m_fbfp.MMinusNOption == FbFFlagOption.Warn)
                {
                    if (msg.Length > 0) msg.Append("; ");
                    msg.Append(BaseUtilities.GetResourceString("FbfErrorFlag_NoteMMinus1", true));
                }
            }
            if ((flag & FbfErrorFlag.NoteMMinus2) > 0)
            {
                if (m_fbfp.MMinusNOption == FbFFlagOption.Warn)
                {
                    if (msg.Length > 0) msg.Append("; ");
                    msg.Append(BaseUtilities.GetResourceString("FbfErrorFlag_NoteMMinus2", true));
                }
            }
            if ((flag & FbfErrorFlag.NoteMissingHAdduct) > 0)
            {
                if (m_fbfp.MissingHAdductOption == FbFFlagOption.Warn)
                {
                    if (msg.Length > 0) msg.Append("; ");
                    msg.Append(BaseUtilities.GetResourceString("FbfErrorFlag_NoteMissingHAdduct", true));
                }
            }
            return msg.ToString();
        }

        /// <summary>
        /// Builds the compound for a merged hit. Flags, severity, the compound number and the
        /// details are always set. Ion, base-peak and chromatographic values are filled only for a
        /// good hit, meaning one whose best-polarity evidence has a score above zero.
        /// </summary>
        private ICompound CreateCpd(IDataSource dataSource, FbfTarget tgt, FbfMergedHitCandidate mergedHit)
        {
            ICompound cpd = new Compound();

            IonSpeciesEvidence bestIonEvidence = null;
            double bestPolarityScore = 0.0;
            if (mergedHit != null)
            {
                bestIonEvidence = mergedHit.BestPolarityIonEvidence;
                if (bestIonEvidence != null)
                {
                    bestPolarityScore = bestIonEvidence.BestMatchScore;
                }
            }
            // A best score of exactly 0, or no evidence, makes goodHit false. The compound then
            // carries no retention time, area or start and end times.
            bool goodHit = mergedHit != null && bestPolarityScore > 0;

            cpd.CpdMiningAlgorithm = CpdMiningAlgorithm.AccurateMass;
            cpd.AlgorithmName = "Find By Formula";
            cpd.CpdSpectralTypes = CpdSpectralTypes.Complete;

            ((Compound)cpd).AcquisitionMetaData = m_fbfp.DataAccess.AcquisitionMetaData;
            cpd.DataFileName = m_fbfp.DataFileName;
            if (mergedHit.Flags != FbfErrorFlag.None)
            {
                // The flag text is set only when some flag exists. It can still be empty, for
                // example for a note whose option is Ignore.
                cpd.TgtFlagString = FlagString(mergedHit.Flags);
            }
            // Severity follows the most serious category present: Error over Warning over Note.
            if (HasAnyError(mergedHit.Flags))
            {
                cpd.TgtFlagSeverity = TgtFlagSeverity.Error;
            }
            else if (HasAnyWarning(mergedHit.Flags))
            {
                cpd.TgtFlagSeverity = TgtFlagSeverity.Warning;
            }
            else if (HasAnyInfo(mergedHit.Flags))
            {
                cpd.TgtFlagSeverity = TgtFlagSeverity.Note;
            }
            else
            {
                cpd.TgtFlagSeverity = TgtFlagSeverity.None;
            }

            cpd.CompoundNumber = mergedHit.CpdNumber;
            if (goodHit)
            {
                cpd.IonCount = mergedHit.IonCount;
                cpd.IonPolarity = mergedHit.IonPolarity;
                cpd.SaturationWarning = mergedHit.IonIsSaturated;

                double bpMz = mergedHit.SpectrumBasePeakMz;
                // NaN marks a missing base-peak m/z, which leaves BasePeakMz unset.
                if (!Double.IsNaN(bpMz))
                {
                    cpd.BasePeakMz = bpMz;
                }

                int minZ, maxZ, zCount;
                mergedHit.GetZStatistics(out minZ, out maxZ, out zCount);
                // Charge statistics are copied only when at least one charge state was counted.
                if (zCount >= 1)
                {
                    cpd.MinZ = minZ;
                    cpd.MaxZ = maxZ;
                    cpd.ZCount = zCount;
                }

                if (bestIonEvidence != null)
                {
                    // The significant ion and the abundance come from the base peak of the
                    // best-polarity evidence: its center m/z and its height.
                    ILwMsPeak basePeak = bestIonEvidence.BasePeak;
                    if (null != basePeak)
                    {
                        cpd.SignificantIonMz = basePeak.CenterX;
                        cpd.Abundance = basePeak.Height;
                    }
                }
                // Each chromatographic attribute is copied only when the peak reports it.
                // StartTime and EndTime later bound the MS/MS search in CreateCpdResult.
                ILwChromPeak cp = mergedHit.ChromPeak(tgt);
                if (null != cp)
                {
                    if (cp.HasValue(LwPeakAttribute.CenterX))
                    {
                        cpd.RetentionTime = cp.CenterX;
                    }
                    if (cp.HasValue(LwPeakAttribute.Height))
                    {
                        cpd.Height = cp.Height;
                    }
                    if (cp.HasValue(LwPeakAttribute.Fwhm))
                    {
                        cpd.Width = cp.Fwhm;
                    }
                    if (cp.HasValue(LwPeakAttribute.Area))
                    {
                        cpd.Area = cp.Area;
                    }
                    if (cp.HasValue(LwPeakAttribute.StartX))
                    {
                        cpd.StartTime = cp.StartX;
                    }
                    if (cp.HasValue(LwPeakAttribute.EndX))
                    {
                        cpd.EndTime = cp.EndX;
                    }
                }
            }

            // The details are stored under this algorithm's type. CreateCpdResult reads them back
            // with the same key to record MS/MS data.
            ICpdDetails cpdDetails = CreateCpdDetails(dataSource, tgt, mergedHit);
            cpd.SetCpdDetails(typeof(FindCpdsByFormula), cpdDetails);
            return cpd;
        }

        /// <summary>
        /// Returns null when there are no chromatographic peaks and neither report-all nor manual
        /// extract is set, or when the merged hit has no primary EIC. Otherwise it builds the EIC
        /// and writes flag text into the notes of peaks whose per-hit error is set.
        /// </summary>
        private IChromatogram CreateEic(FbfTarget tgt, FbfMergedHitCandidate mergedHit)
        {
            IChromatogram eic = null;
            bool includeRtUserRange = false;
            bool excludeRtTolerance = true;
            ILwChromPeakList chromPkList = mergedHit.ChromPeakList(tgt, includeRtUserRange, excludeRtTolerance);
            //If there are no chrom peaks, and we are not in manual edit mode, don't add an EIC to the outgoing compound.
            if (chromPkList.Count == 0 && !(m_fbfp.ReportAllCpds || m_fbfp.ManualCpdExtract))
            {
                return eic; //i.e. null
            }

            IBDAChromData bdaEic = mergedHit.PrimaryEic(tgt);
            if (null == bdaEic)
            {
                return eic;
            }
            eic = CreateEic(bdaEic, chromPkList, mergedHit.CpdNumber);
            IPeakList pkList = eic.PeakList;
            if (null != pkList)
            {
                // The best polarity selects the error list. For Unknown polarity no list is
                // chosen, and no notes are written.
                IonPolarity ionPolarity = mergedHit.BestPolarity;
                List<FbfErrorFlag> pkErrors = null;
                if (ionPolarity == IonPolarity.Positive)
                {
                    pkErrors = tgt.PosHitErrors;
                }
                else if (ionPolarity == IonPolarity.Negative)
                {
                    pkErrors = tgt.NegHitErrors;
                }

                //If we have chrom peaks, and if we have errors, then add notes to identify this for the end users.
                if (null != pkErrors 
                     && pkErrors.Count == pkList.Count)
                {
                    // Errors are matched to peaks by index, and only when the two lists have the
                    // same length.
                    for (int idx = 0; idx < pkErrors.Count; idx++)
                    {
                        if (pkErrors[idx] != FbfErrorFlag.None)
                        {
                            IChromPeak chromPeak = pkList[idx] as IChromPeak;
                            // FlagString may return an empty string, for example for a note whose
                            // option is Ignore.
                            chromPeak.Notes = FlagString(pkErrors[idx]);
                        }
                    }
                }
            }
            return eic;
        }

        /// <summary>
        /// Converts raw chromatogram data into an MS chromatogram. When the filter has no include
        /// mass ranges, it first fills them from the measured mass range, which changes the filter
        /// held by bdaEic. Converted peaks replace the peak list only when there is at least one,
        /// and processing info tagged with the compound number is added.
        /// </summary>
        private IChromatogram CreateEic(IBDAChromData bdaEic, ILwChromPeakList chromPkList, int cpdNumber)
        {
            IBDAChromFilter chromFilter = ((BDAChromData) bdaEic).ChromFilter;
            if (chromFilter.IncludeMassRanges == null || chromFilter.IncludeMassRanges.Length == 0)
            {
                chromFilter.IncludeMassRanges = bdaEic.MeasuredMassRange;
            }
            IMSChromatogram eic = ((IBDAConversion)m_fbfp.DataAccess).FromBdaChromData(bdaEic) as IMSChromatogram;
            if (eic != null)
            {
                IChromPeakList oldPks = LwIntegratorGeneral.ConvertToHwChromPeakList(chromPkList);
                if (null != oldPks && oldPks.Count > 0)
                {
                    eic.PeakList = oldPks;
                }
                AddProcessingInfoToCgram(eic, cpdNumber);
            }

            return eic;
        }

        /// <summary>
        /// Works like the three-argument overload and also reports whether this is a reference-ion
        /// chromatogram. bReferenceIonChrom is reset to false and set to true only when the include
        /// ranges were empty, no molecular ion exists, a fragment target is given, bSpecialCSV is
        /// on, and ReferenceIons exactly equals the center of the first measured range.
        /// </summary>
        private IChromatogram CreateEic(IBDAChromData bdaEic, ILwChromPeakList chromPkList, int cpdNumber, bool bMolecularIonExist, 
            FragTarget fragTarget, ref bool bReferenceIonChrom)
        {
            bReferenceIonChrom = false;
            IBDAChromFilter chromFilter = ((BDAChromData) bdaEic).ChromFilter;
            if (chromFilter.IncludeMassRanges == null || chromFilter.IncludeMassRanges.Length == 0)
            {
                chromFilter.IncludeMassRanges = bdaEic.MeasuredMassRange;

                // The center is read by casting the first measured range to CenterWidthPpmRange
                // and comparing it to the reference value with exact floating-point equality.
                if (!bMolecularIonExist &&
                    fragTarget != null && m_fbfp.bSpecialCSV && 
                    fragTarget.ReferenceIons == ((bdaEic.MeasuredMassRange[0] as CenterWidthPpmRange).Center))
                {
                    // This is reference EIC and must be output
                    bReferenceIonChrom = true;
                }
            }
            IMSChromatogram eic = ((IBDAConversion)m_fbfp.DataAccess).FromBdaChromData(bdaEic) as IMSChromatogram;
            if (eic != null)
            {
                IChromPeakList oldPks = LwIntegratorGeneral.ConvertToHwChromPeakList(chromPkList);
                if (null != oldPks && oldPks.Count > 0)
                {
                    eic.PeakList = oldPks;
                }
                AddProcessingInfoToCgram(eic, cpdNumber);
            }

            return eic;
        }

        /// <summary>
        /// Create a cleaned spectrum that can then be stored in the psc
        /// </summary>
        private IMassSpectrum CreateCleanedSpectrum(FbfTargetBatch batch, FbfHitCandidate hit, int cpdNumber)
        {
            IMsPeakList corePeakList = hit.MsPeakList(false);
            //We don't want to create empty MSMS spectra. AutoMC won't create them, and it might be confusing
            //When we would start out by "no peaks found".
            if (corePeakList.Count == 0)
                return null;
            {
                IDataSource dataSource = batch.DataSource(m_fbfp.DataAccess);
                IonPolarity ionPolarity = hit.IonPolarity;
                RangeCollection acqTimeRanges = hit.AcqTimeRangeCollection;
                RangeCollection bgAcqTimeRanges = hit.BackgroundAcqTimeRangeCollection;

                return CreateCleanedSpectrum(corePeakList, dataSource, ionPolarity, acqTimeRanges, bgAcqTimeRanges, cpdNumber, SpecType.MassSpectrum);
            }
        }

        /// <summary>
        /// Creates a cleaned spectrum given a core peak list and a list of acq time ranges to merge.
        /// </summary>
        /// <param name="corePeakList">The core MS peak list to store in the spectrum</param>
        /// <param name="dataSource">The data source to use</param>
        /// <param name="ionPolarity">Positive or Negative</param>
        /// <param name="acqTimeRanges">The range of acquisition data to merge for each scan</param>
        /// <param name="bgAcqTimeRanges">The background range of acquisition data to merge for each scan</param>
        /// <param name="cpdNumber">The compound number to which this spectrum applies</param>
        /// <param name="specType">The type of spectrum to create (Mass Spectrum, MSMS, etc.</param>
        private IMassSpectrum CreateCleanedSpectrum(IMsPeakList corePeakList, IDataSource dataSource,
            IonPolarity ionPolarity, RangeCollection acqTimeRanges, RangeCollection bgAcqTimeRanges, int cpdNumber, SpecType specType)
        {
            // The factory is initialised from the peak list and set to stage 1, scan type, profile
            // storage and continuous sampling for every spec type. Only MS/MS requests also get
            // the Product subtype.
            IMassSpectrumFactory specFactory = new MassSpectrumFactory();
            MSStorageMode spectrumStorageMode = MSStorageMode.ProfileSpectrum;
            specFactory.Initialize(corePeakList);
            specFactory.BackgroundAcqTimeRanges = bgAcqTimeRanges;
            specFactory.MSStage = 1;
            specFactory.MSScanType = MSScanType.Scan;
            specFactory.SpecType = specType;
            specFactory.IonPolarity = ionPolarity;
            specFactory.MSStorageMode = spectrumStorageMode;
            specFactory.XSamplingType = XSamplingType.Continuous;
            if (specType == SpecType.MsMsSpectrum)
            {
                specFactory.SpecSubType = SpecSubType.Product;
            }
            IMassSpectrum spec = specFactory.CreateMassSpectrum();
            // The spectrum is drawn as sticks, and the acquisition metadata is copied only when
            // the spectrum is an XYDataBase.
            spec.DefaultDrawingMode = DrawingMode.Sticks;
            XYDataBase xyDataBase = spec as XYDataBase;
            if (null != xyDataBase)
            {
                xyDataBase.AcquisitionMetaData = m_fbfp.DataAccess.AcquisitionMetaData;
            }
            // The description records the data source, the merged acquisition ranges and the
            // compound number.
            IMassSpecDescription desc = spec.Description;
            desc.DataSource = dataSource;
            desc.AcqTimeRanges = acqTimeRanges;
            desc.CompoundNumber = cpdNumber;
            return spec;
        }

        /// <summary>
        /// Finds MS/MS scans for each of the hit's precursor m/z values inside the retention
        /// window. Precursors with no scans are dropped, keeping the m/z, charge and scan arrays
        /// aligned. When extraction is enabled, the spectra are built into spectrumList. It returns
        /// the filtered scan arrays, and the out lists hold the surviving precursors.
        /// </summary>
        private IMsMsScanInfo[][] ExtractAndAddMsMsSpectra(FbfHitCandidate hit, double startRt, double endRt, IFindPeaks pfMs, ref List<IMassSpectrum> spectrumList, out List<double> msMsPrecursorMzList, out List<int> msMsPrecursorZList)
        {
            try
            {
                // The out lists are set to null first, so they are assigned on every path before
                // any call that could throw.
                msMsPrecursorMzList = null;
                msMsPrecursorZList = null;
                // The averaged-collision-energy algorithm info is used when MsMsAverageCe is set.
                IAlgorithmInfo resultSet = PartialAlgorithmInfo;
                if (m_fbfp.MsMsAverageCe)
                    resultSet = PartialAlgorithmInfoAvgCe;

                double[] precursorMZArray = hit.PrecursorMzArray;
                int[] precursorZArray = hit.PrecursorZArray;
                IMsMsScanInfo[][] msMsScanInfoArrays = null;
                if (m_fbfp.FileHasAutoMsMsData)
                {
                    // Auto MS/MS files use the DDE scan lookup, and others use the all-scans
                    // lookup. The scan-record collections in m_fbfp are passed by ref, so the
                    // callee may replace them for later calls.
                    msMsScanInfoArrays = MsMsExtractUtils.GetDdeMsMsScanInfoArrays(m_fbfp.DataAccess, ref m_fbfp.DdeMsMsScanRecords, startRt, endRt, precursorMZArray, m_fbfp.MsMsPrecTolType, m_fbfp.MsMsTolPpm, m_fbfp.MsMsTolMz);
                }
                else
                {
                    msMsScanInfoArrays = MsMsExtractUtils.GetAllMsMsScanInfoArrays(m_fbfp.DataAccess, ref m_fbfp.AllMsMsScanRecords, startRt, endRt, precursorMZArray, m_fbfp.MsMsPrecTolType, m_fbfp.MsMsTolPpm, m_fbfp.MsMsTolMz);
                }
                msMsPrecursorMzList = new List<double>();
                msMsPrecursorZList = new List<int>();
                List<IMsMsScanInfo[]> validMsMsSpectraList = new List<IMsMsScanInfo[]>();
                // The loop reads one scan array per precursor index. Example: precursors a, b, c
                // with scans only for a and c give [a, c], with their charges and scan arrays in
                // the same order.
                for (int i = 0; i < precursorMZArray.Length; ++i)
                {
                    if (msMsScanInfoArrays[i] != null && msMsScanInfoArrays[i].Length > 0)
                    {
                        validMsMsSpectraList.Add(msMsScanInfoArrays[i]);
                        msMsPrecursorMzList.Add(precursorMZArray[i]);
                        msMsPrecursorZList.Add(precursorZArray[i]);
                    }
                }

                // The filtered lists replace the original arrays, so DoMsMsExtraction and the
                // caller see only precursors that have scans.
                precursorMZArray = msMsPrecursorMzList.ToArray();
                precursorZArray = msMsPrecursorZList.ToArray();
                msMsScanInfoArrays = validMsMsSpectraList.ToArray();

                if (m_fbfp.MsMsDoExtract)
                {
                    // After ToArray the array is never null, and GetLength(0) is the number of
                    // surviving precursors, so extraction runs only when at least one remains.
                    if (msMsScanInfoArrays != null && msMsScanInfoArrays.GetLength(0) > 0)
                    {
                        DoMsMsExtraction(precursorZArray, precursorMZArray, msMsScanInfoArrays, resultSet, pfMs, ref spectrumList);
                    }
                }
                // The returned array can be empty but is not null here. CreateCpdResult stores it
                // only when at least one precursor survived.
                return msMsScanInfoArrays;
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
