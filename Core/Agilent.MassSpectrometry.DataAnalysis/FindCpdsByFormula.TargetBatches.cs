using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using Agilent.MassSpectrometry.SpectralComparisons;
using Agilent.MassSpectrometry.DataAnalysis.AgileIntegratorWrapper;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        #region target batch processing

        /// <summary>
        /// Divides a target array into batches which minimize the total number of EIC extraction calls
        /// while obeying all constraints (EIC's limited to 200 chromatograms, and those limits may not
        /// reflect the actual resource issues anyway, and EIC Y arrays may consume a huge amount of managed
        /// resources in large batches, and the RT ranges of a batch should not exceed an estimate of EIC
        /// extraction time complexity)
        /// </summary>
        /// When this point is reached, all interim iso-formulaic targets (i.e. targets which have parent targets)
        /// will be assumed to have been processed previously.
        private List<FbfTargetBatch> CreateTargetBatches(ref List<FbfTarget> allTargets, int numFullRtRangeTargets,
            ref bool cancelled)
        {
            List<FbfTargetBatch> results = new List<FbfTargetBatch>();

            FbfTargetBatch totalRtRangePipe;
            List<IEicRtMzRanges> targetRtMzRanges;
            List<List<IEicRtMzRanges>> partitionedTargetRtMzRanges;
            List<List<IEicRtMzRanges>> smallerRanges;

            List<IEicRtMzRanges> candRtMzRanges;
            List<IEicRtMzRanges> extractRtMzRanges;

            FbfTargetBatch rtSortedTargetBatch;

            try
            {
                // A batch size of 1, or zero or one targets, gives one batch per target, sorted by
                // ID. The rest of the method assumes at least two targets and a batch size above
                // 1.
                if (m_maxEicExtractBatchSize == 1 || allTargets.Count <= 1)
                {
                    // take care of EIC insanity
                    allTargets.Sort(new FbfTargetIdComparer());

                    foreach (FbfTarget t in allTargets)
                    {
                        totalRtRangePipe = new FbfTargetBatch();
                        totalRtRangePipe.Add(t);
                        results.Add(totalRtRangePipe);
                    }
                    allTargets.Clear();
                    return results;

                }


                if (m_fbfp.LimitEicExtractionRange)
                {

                    // With full-RT-range targets present and no more targets than one batch holds,
                    // partitioning gains nothing, so everything goes into one batch.
                    if (numFullRtRangeTargets == 0 || allTargets.Count > m_maxEicExtractBatchSize)
                    {
                        targetRtMzRanges = new List<IEicRtMzRanges>();

                        foreach (FbfTarget t in allTargets)
                            targetRtMzRanges.Add(t.PosEicRtMzRanges);

                        // Partitioning uses the positive-ion ranges only. Negative ranges follow
                        // their target into whichever batch the positive partition chooses.
                        partitionedTargetRtMzRanges = EicRtMzRanges.PartitionByRtRanges(targetRtMzRanges);

                        smallerRanges = new List<List<IEicRtMzRanges>>();

                        if (numFullRtRangeTargets > 0)
                        {
                            // Deal with the case where the targets have same RT range(s) as the report ranges to the max extent possible.
                            candRtMzRanges = partitionedTargetRtMzRanges[0];
                            partitionedTargetRtMzRanges.RemoveAt(0);

                            // Number of extraction calls needed for the first partition, e.g. 450
                            // ranges with a batch size of 200 gives 3 calls.
                            Int32 numEicBatches = (Int32)Math.Ceiling((Double)candRtMzRanges.Count / (Double)m_maxEicExtractBatchSize);

                            extractRtMzRanges = null;

                            for (Int32 i = 0; i < numEicBatches; i++)
                            {
                                Int32 extractCount = m_maxEicExtractBatchSize > candRtMzRanges.Count ? candRtMzRanges.Count : m_maxEicExtractBatchSize;
                                extractRtMzRanges = candRtMzRanges.GetRange(0, extractCount);

                                candRtMzRanges.RemoveRange(0, extractCount);

                                // Every chunk except the last is a full batch and is stored at
                                // once. The last one stays in extractRtMzRanges so that other
                                // partitions can fill its vacancies.
                                if (i < numEicBatches - 1)
                                {
                                    smallerRanges.Add(extractRtMzRanges);
                                    extractRtMzRanges = null;
                                }
                            }

                            // Null only when the first partition was empty, so numEicBatches was 0
                            // and the loop never ran.
                            if (extractRtMzRanges != null)
                            {
                                // At this point, the last chromatogram was not full and some targets could be moved into it.
                                // Decision is made by simple Best Fit
                                // which has occasional failures, but is easy to code.
                                // repeat until no more targets want to move in, or the batch is full
                                while (true)
                                {
                                    // Best fit: on each pass, the partition that leaves the fewest
                                    // vacancies in the last chromatogram batch joins it.
                                    // Partitions larger than the vacancies are never split to fill
                                    // it.
                                    Int32 numVacancies = m_maxEicExtractBatchSize - extractRtMzRanges.Count;

                                    Int32 seeksRange = -1;
                                    // One more than the batch size, so any partition that fits,
                                    // including one that fills the batch exactly (fit 0), beats
                                    // the starting value.
                                    Int32 worstFit = m_maxEicExtractBatchSize + 1;
                                    for (Int32 i = 0; i < partitionedTargetRtMzRanges.Count; i++)
                                    {
                                        List<IEicRtMzRanges> candInfo = partitionedTargetRtMzRanges[i];

                                        if (candInfo.Count <= numVacancies)
                                        {
                                            Int32 fit = numVacancies - candInfo.Count;
                                            if (fit < worstFit)
                                            {
                                                worstFit = fit; seeksRange = i;
                                            }
                                        }
                                    }

                                    // The loop ends when no remaining partition fits in the
                                    // vacancies. A full batch (0 vacancies) admits only empty
                                    // partitions.
                                    if (seeksRange < 0)
                                        break; // none seek to join us


                                    extractRtMzRanges.AddRange(partitionedTargetRtMzRanges[seeksRange]);
                                    partitionedTargetRtMzRanges.RemoveAt(seeksRange);
                                }
                                smallerRanges.Add(extractRtMzRanges);
                            }

                            // Partitions that did not join the last chunk keep their own batches.
                            // partitionedTargetRtMzRanges is then swapped for the combined list,
                            // with the first partition's chunks at the front.
                            smallerRanges.AddRange(partitionedTargetRtMzRanges);

                            partitionedTargetRtMzRanges = smallerRanges;
                        }


                        foreach (List<IEicRtMzRanges> rtMzRanges in partitionedTargetRtMzRanges)
                        {
                            rtMzRanges.Sort(EicRtMzRanges.IdComparer);

                            // how many evenly sized chromatogram ranges needed?
                            Int32 eicRangesSplit = (Int32)Math.Ceiling((Double)rtMzRanges.Count / (Double)m_maxEicExtractBatchSize);

                            // Size of EIC batch (chromatogram count) per rt range batch
                            Int32 batchSize = (Int32)Math.Ceiling((Double)rtMzRanges.Count / (Double)eicRangesSplit);


                            for (Int32 rr = 0; rr < eicRangesSplit; rr++)
                            {
                                rtSortedTargetBatch = new FbfTargetBatch();

                                // Targets are matched by ID and taken out of allTargets, so a
                                // target can land in only one batch. A range ID with no remaining
                                // target adds nothing, and that batch can end up empty.
                                for (Int32 ri = 0; ri < batchSize && allTargets.Count > 0; ri++)
                                {
                                    Int32 idx = rr * batchSize + ri;

                                    if (idx >= rtMzRanges.Count)
                                        break;

                                    Int32 candId = rtMzRanges[idx].ID;

                                    for (Int32 ai = 0; ai < allTargets.Count; ai++)
                                    {
                                        if (allTargets[ai].ID == candId)
                                        {
                                            rtSortedTargetBatch.Add(allTargets[ai]);
                                            allTargets.RemoveAt(ai);
                                            break;
                                        }
                                    }
                                }
                                results.Add(rtSortedTargetBatch);
                            }
                        }
                    }
                    else
                    {
                        FbfTargetBatch inconsequential = new FbfTargetBatch();
                        inconsequential.AddRange(allTargets);
                        results.Add(inconsequential);
                    }
                }
                else
                {
                    // Without RT-range limiting, batches are split by count alone. Note the strict
                    // '<': exactly m_maxEicExtractBatchSize targets goes to the else branch, which
                    // still produces a single batch.
                    if (allTargets.Count < m_maxEicExtractBatchSize)
                    {
                        FbfTargetBatch singlePipe = new FbfTargetBatch();
                        singlePipe.AddRange(allTargets);
                        results.Add(singlePipe);
                    }
                    else
                    {
                        // Even split by count. For example, 450 targets with a limit of 200 give
                        // batchCount 3 and size 150. Clamping size keeps the last GetRange inside the
                        // list when the ceiling overshoots.
                        int batchCount = (int)Math.Ceiling((double)allTargets.Count / (double)m_maxEicExtractBatchSize);
                        int size = (int)Math.Ceiling((double)allTargets.Count / (double)batchCount);

                        for (int i = 0; i < batchCount; i++)
                        {
                            if (size > allTargets.Count)
                                size = allTargets.Count;

                            List<FbfTarget> range = allTargets.GetRange(0, size);
                            allTargets.RemoveRange(0, size);
                            FbfTargetBatch pipe = new FbfTargetBatch();
                            pipe.AddRange(range);
                            results.Add(pipe);
                        }
                    }
                }


                // Leaves the caller's list empty on every path; each target now belongs to exactly
                // one batch.
                allTargets.Clear(); // done

                cancelled = false;

                // consistent ordering for debugging, if nothing else
                foreach (FbfTargetBatch b in results)
                {
                    b.SortTargetsById();
                }

                // Batches are sorted by their own comparer after each batch's targets are sorted
                // by ID, so the processing order is deterministic for a given input.
                results.Sort(new FbfTargetBatchIdComparer());
            }
            catch (Exception e)
            {
                String foo = e.StackTrace;
                String bar = e.Message;
                throw;
            }

            return results;
        }

        /// <summary>
        /// Uses the raw data files to perform positive and negative ion EIC extractions on a batch 
        /// of targets.  The targets are processed one by one, not like a batch processing machine,
        /// so the results are all updated within the targets.
        /// </summary>
        /// <param name="batch">The batch of targets to process.</param>
        private bool ProcessBatchEics(ref FbfTargetBatch batch)
        {
            // The stages run in order and stop at the first cancellation. Each stage skips targets
            // whose Stage already shows the step was done, so running a batch again resumes where
            // it stopped.
            bool cancelled = PrepareIonTargetsAndEicMzLists(batch);

            if (!cancelled)
            {
                cancelled = ExtractEics(batch);
            }

            if (!cancelled)
            {
                cancelled = IntegrateEics(batch);
            }

            if (!cancelled)
            {
                cancelled = FilterHitsOnRt(batch);
            }

            return cancelled;
        }

        /// <summary>
        /// Processes the spectra for a batch of targets.  Must be called after ProcessBatchEics completes.
        /// </summary>                                                      
        /// <param name="cpdResults">The compound results to populate</param>
        /// <param name="batch">The batch of targets; on return, the targets not yet completely processed.</param>  
        private bool ProcessMsBatch(ref IFindCpdResults cpdResults, ref FbfTargetBatch batch, ref double progressPct, 
            int targetCount, double progPerTarget)
        {
            // The merge runs only if spectral extraction was not cancelled. The result-building
            // loops below still run either way, and only act on targets that reached the merged
            // stage.
            bool cancelled = ExtractSpectralEvidence(batch, ref progressPct, targetCount, progPerTarget);
            if (!cancelled)
            {
                cancelled = MergePosNegHits(batch);
            }

                        
            foreach (FbfTarget t in batch)
            {
                if (t.Stage >= FbfProcessingStage.PosNegHitsMerged)
                {
                    foreach (FbfMergedHitCandidate c in t.MergedHits)
                    {
                        IFbfResultList fbfRList;
                        IFbfResult altRes;
                        fbfRList = CreateFbfResults(t, c, out altRes);
                        if (fbfRList != null && fbfRList.Count > 0)
                        {
                            //check observed mass against adduct theoretical mass
                            IFbfResult best = fbfRList.BestHit;
                            Double mass = best.AverageObservedMass;
                            Double adductNeutral = t.NeutralMass;
                            // The tolerance is computed at the neutral mass itself. Mass error is
                            // judged against the target's neutral mass, not an adduct-specific
                            // m/z.
                            Double absDeltaMass = GetAbsoluteMassTolerance(adductNeutral, 1.0);
                            if (Math.Abs(adductNeutral - mass) > absDeltaMass)
                            {
                                c.Flags |= FbfErrorFlag.ErrMsMassTolerance;
                                String undec = FbfResult.UndecoratedString(fbfRList[0].DbCompoundName);
                                if (!String.IsNullOrEmpty(undec))
                                {
                                    // A compound name outside mass tolerance is shown in angle
                                    // brackets to mark the flagged hit. Only the first entry in
                                    // the list is renamed, even though the mass came from BestHit.
                                    fbfRList[0].DbCompoundName = String.Format(CultureInfo.CurrentUICulture, "<{0}>", undec);
                                }
                            }
                            c.FbfResultList = fbfRList;
                            c.AlternatePolarityResult = altRes;                            
                        }
                    }
                }
            }



            // These run after the result lists are attached, since the missing-H check and the hit
            // limit work on the merged candidates.
            CheckForMissingHAdduct(batch);

            LimitHitCount(batch);

            //Releases memory for stages before the one after Hits are limited by count (except for batch template file).
            foreach (FbfTarget t in batch)
            {
                // Candidates not kept after LimitHitCount lose everything but their flags. The
                // stage guard makes sure a target is cleared only once across repeated calls.
                if (t.Stage < FbfProcessingStage.UnusedMemoryReleased)
                {
                    foreach (FbfMergedHitCandidate c in t.MergedHits)
                    {
                        if (!c.Keep)
                        {
                            c.ClearAllButFlags();
                        }
                    }
                    t.Stage = FbfProcessingStage.UnusedMemoryReleased;
                }
            }

            // Compound numbers are assigned before conversion so that every compound result
            // created below carries its final number.
            AssignCpdNumbers(batch);

            // Convert now to the application units.
            {
                FbfTargetBatch remainder = new FbfTargetBatch();
                // The remainder batch gets the same template spectrum, so targets carried over
                // keep the shared template.
                remainder.SetTemplateSpectrum(batch.TemplateSpectrum, m_fbfp.DataAccess);

                FindPeaksMS mSPeakFile = new FindPeaksMS();

                // Drains the batch from the front. Finished targets are cleared and dropped;
                // targets that have not reached the result stage move to the remainder, which
                // replaces the caller's batch on return.
                while (batch.Count > 0)
                {
                    FbfTarget t = batch[0];

                    if (t.Stage >= FbfProcessingStage.CompletelyProcessed)
                    {
                        t.Clear();
                        batch.RemoveAt(0);
                        continue;
                    }

                    if (t.Stage >= FbfProcessingStage.CpdResultComponentsCreated)
                    {
                        foreach (FbfMergedHitCandidate m in t.MergedHits)
                        {
                            if (m.Keep)
                            {
                                // create a compound level result from the fbf merged hit candidate
                                ICpdResult cpdResult = CreateCpdResult(batch, t, m, mSPeakFile);
                                // Move to the application units.
                                ConvertToAppUnitAndDelay(cpdResult);

                                // add the cpd result to the cpd results
                                cpdResults.CpdResultList.Add(cpdResult);
                            }
                        }
                        t.Clear();
                        t = null;
                    }
                    else
                    {
                        remainder.Add(t);
                    }
                    batch.RemoveAt(0);
                    
                }

                batch = remainder;
                return cancelled;
            }
        }

        /// <summary>
        /// Converts a CPD result to GS application units for time and minutes.
        /// <para>
        /// FindCpd's algorithm units for these data is assumed to be seconds and minutes, respectively.
        /// </para>
        /// </summary>
        /// <param name="cpdResult">The CPD result.</param>
        private void ConvertToAppUnitAndDelay(ICpdResult cpdResult)
        {
            // The compound retention time
            if (m_appHasNonStdUnits)
            {
                // Every FX data item and every compound must implement IConvertibleValueContainer.
                // A failed 'as' cast would give null and throw on the call.
                foreach (IFXData fxData in cpdResult.FxDataList)
                {
                    IConvertibleValueContainer cvc = fxData as IConvertibleValueContainer;
                    cvc.ConvertUnits(m_psetAppUnits, m_unitConverter);
                }

                if (cpdResult.Compound != null)
                {
                    IConvertibleValueContainer cvc = cpdResult.Compound as IConvertibleValueContainer;
                    cvc.ConvertUnits(m_psetAppUnits, m_unitConverter);
                }
            }

            // The delay adjustment runs after the unit conversion, so the stored original delay is
            // applied to values already in application units.
            if (m_appHasNonStdDelay)
            {
                foreach (IFXData fxData in cpdResult.FxDataList)
                {
                    IDelayTimeContainer dtc = fxData as IDelayTimeContainer;
                    dtc.AdjustToDelay(m_originalMsDelayTime);
                }

                if (cpdResult.Compound != null)
                {
                    IDelayTimeContainer dtc = cpdResult.Compound as IDelayTimeContainer;
                    dtc.AdjustToDelay(m_originalMsDelayTime);
                }
            }
        }

        /// <summary>
        /// Re-evaluates a target batch for reprocessing based on the state of the cancellation
        /// flag.
        /// </summary>
        /// <param name="cpdResults">The cpd results so far.</param>
        /// <param name="batch">All the remaining data.</param>
        private bool ProcessRemainderTargetBatch(ref IFindCpdResults cpdResults, ref FbfTargetBatch batch)
        {
            // A No-op, just to pretend the code is still here until reprocessing can be reinstated.
            return false;
        }

        /// <summary>
        /// Restores the instrument unit operation setup that may have been changes as a part of
        /// the algorithm execution, and removes any conversion factors that were applied to make
        /// the PQ device think it was talking to devices speaking minutes and zero delay.
        /// </summary>
        /// <param name="dataAccess">the instrument data access</param>
        private void RestoreNonStdUnitOperation(IDataAccess dataAccess)
        {
            if (m_appHasNonStdDelay)
            {
                // Puts the original MS delay back on the device. This reverses the zero-delay
                // setup used while the algorithm ran.
                Int32 delayId = 1; // GC/LC Time of integrator injection
                IPSetDeviceDelayInfo timeAndDelay = new PSetDeviceDelayInfo(m_msDeviceType, delayId, m_originalMsDelayTime);
                dataAccess.UpdateDelayInformation(timeAndDelay);
            }

            if (m_appHasNonStdUnits)
            {
                dataAccess.SetUnitValue(m_psetAppUnits);
            }

            // The converter's delay is restored whether or not units or delay were changed.
            FXDataBase.UnitConverterDelayRestore(m_unitConverter, m_originalConverterDelay);
        }

        #endregion

        #region batch eic processing steps

        /// <summary>
        /// Adds iso formula targets and ion species targets (with adduct calculation).
        /// Adds macc isotope distributions.
        /// Adds EIC values for compounds not yet scanned in a prior search.
        /// </summary>
        /// <param name="batch">The batch.</param>
        private bool PrepareIonTargetsAndEicMzLists(List<FbfTarget> batch)
        {
            try
            {
                if (m_cancelIndicator.Cancel)
                    return true;

                // Ion species must exist before isotope distributions and EIC m/z values, because
                // the later steps are built from the ion targets.
                AddIonSpeciesTargets(batch); // allow model to pair adducts with data, useful if we want to 
                // cook up a special action list for one adduct of a compound
                // with different isotope cutoff,or special integration

                if (m_cancelIndicator.Cancel)
                    return true;

                AddIsotopeDistribution(batch);

                if (m_cancelIndicator.Cancel)
                    return true;

                AddEicMzValues(batch);

                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Extracts positive and negative data for a batch of targets.
        /// This call captures the only transient allocations in the algorithm.  That is
        /// why the process is divided into analysis of Ms and TICs separately.  The
        /// EIC objects are forgotten immediately after their peak objects are built.
        /// </summary>
        private bool ExtractEics(List<FbfTarget> batch)
        {
            try
            {
                IBDAMultiEicParameters multiEicParameters = CreateMultiEicParameters();

                List<FbfTarget> posTargetPipe = new List<FbfTarget>();
                List<IEicRtMzRanges> posEicRtmzRanges = new List<IEicRtMzRanges>();

                List<FbfTarget> negTargetPipe = new List<FbfTarget>();
                List<IEicRtMzRanges> negEicRtmzRanges = new List<IEicRtMzRanges>();
                FbfTarget fbft;

                // Compound targets are re-extracted one by one from their stored details. All
                // other targets are batched into at most one multi-EIC call per polarity.
                IEnumerable<CpdTarget> cpdTargets = batch.OfType<CpdTarget>();

                if (cpdTargets.Any())
                {
                    foreach (CpdTarget cpdTarget in cpdTargets)
                    {
                        fbft = cpdTarget;

                        if (m_fbfp.FileHasPositiveIonData)
                        {
                            fbft.PosEic = ReextractEIC(m_fbfp.DataAccess, cpdTarget.CpdDetails, IonPolarity.ipPositive);
                        }

                        if (m_fbfp.FileHasNegativeIonData)
                        {
                            fbft.NegEic = ReextractEIC(m_fbfp.DataAccess, cpdTarget.CpdDetails, IonPolarity.ipNegative);
                        }
                    }
                    if (m_cancelIndicator.Cancel)
                        return true;
                }


                foreach (FbfTarget t in batch.Where(t => !(t is CpdTarget)))
                {
                    // A target goes into a polarity's pipe only if it has m/z values for that
                    // polarity. The pipe order must match the range order, since chromatograms are
                    // matched to targets by index.
                    if (t.Stage < FbfProcessingStage.EicsExtracted)
                    {
                        if (t.PosEicRtMzRanges.MzList.Count > 0)
                        {
                            posEicRtmzRanges.Add(t.PosEicRtMzRanges);
                            posTargetPipe.Add(t);
                        }
                        if (t.NegEicRtMzRanges.MzList.Count > 0)
                        {
                            negEicRtmzRanges.Add(t.NegEicRtMzRanges);
                            negTargetPipe.Add(t);
                        }
                    }
                }

                IBDADataAccess rawDataAccess = m_fbfp.DataAccess.BaseDataAccess;

                IBDAChromData[] eic;

                if (m_fbfp.FileHasPositiveIonData && posEicRtmzRanges.Count > 0)
                {
                    multiEicParameters.ChromFilter.IonPolarityFilter = IonPolarity.ipPositive;
                    multiEicParameters.EicRtMzList = posEicRtmzRanges;
                    eic = rawDataAccess.GetMultipleEicChromatograms(multiEicParameters);

                    // Chromatograms are paired with targets by position, so any count mismatch
                    // would misassign EICs. The call throws instead of guessing.
                    if (eic.Length != posTargetPipe.Count)
                        throw new Exception("Did not get one chromatgram per positive ion target");

                    for (int i = 0; i < posTargetPipe.Count; i++)
                    {
                        // Smoothing only when there are more points than the filter width. Shorter
                        // traces stay raw.
                        if (m_fbfp.SmoothEics && eic[i].YArray.Length > m_fbfp.SmoothFunctionWidth)
                        {
                            ((BDAChromData)eic[i]).Smooth(m_fbfp.SmoothType, m_fbfp.SmoothFunctionWidth,
                                m_fbfp.SmoothGaussianWidth);
                        }
                        posTargetPipe[i].PosEic = eic[i];
                    }

                    // The stage is set only after every chromatogram is assigned. A target with
                    // only negative ranges is marked by the negative block, and the negative block
                    // marks a target again when it has both.
                    for (int i = 0; i < posTargetPipe.Count; i++)
                    {
                        posTargetPipe[i].Stage = FbfProcessingStage.EicsExtracted;
                    }

                    if (m_cancelIndicator.Cancel)
                        return true;
                }


                if (m_fbfp.FileHasNegativeIonData && negEicRtmzRanges.Count > 0)
                {
                    // The same parameters object is reused, so polarity and the range list are
                    // overwritten before the negative call.
                    multiEicParameters.ChromFilter.IonPolarityFilter = IonPolarity.ipNegative;
                    multiEicParameters.EicRtMzList = negEicRtmzRanges;
                    eic = rawDataAccess.GetMultipleEicChromatograms(multiEicParameters);

                    if (eic.Length != negTargetPipe.Count)
                        throw new Exception("Did not get one chromatgram per negative ion target");

                    for (int i = 0; i < negTargetPipe.Count; i++)
                    {
                        if (m_fbfp.SmoothEics && eic[i].YArray.Length > m_fbfp.SmoothFunctionWidth)
                        {
                            ((BDAChromData)eic[i]).Smooth(m_fbfp.SmoothType, m_fbfp.SmoothFunctionWidth,
                                m_fbfp.SmoothGaussianWidth);
                        }
                        negTargetPipe[i].NegEic = eic[i];
                    }

                    for (int i = 0; i < negTargetPipe.Count; i++)
                    {
                        negTargetPipe[i].Stage = FbfProcessingStage.EicsExtracted;
                    }                    
                    
                    if (m_cancelIndicator.Cancel)
                        return true;
                }

                return false;
            }

            catch (Exception e)
            {
                String foo = e.StackTrace;
                String bar = e.Message;
                throw;
            }
        }

        /// <summary>
        /// Takes rt's of the two pertinent points describing a baseline, preferably both on the same one side of a peak.
        /// Reports back x and y for modified, non-horizontal, "manual integration" baseline points. For example,
        /// In non-Agilent pieces of data, different degrees of noise may obscure one data point in the rt range,
        /// and the one value lower than both its neighbours is not necessarily the highest data point (the natural choice) on
        /// the other side of the presumed peak. Finds the data point nearest to the rt's (potentially different points)
        /// and if one of the data points in the range is lower than both of these data points, extends one baseline (the
        /// lower one of the two provisional baseline points) in a straight line to that intervening interesting data point,
        /// then picks up the original, higher baseline from that point, remaining consistent at that height over the baseline,
        /// which ends at the final related data point.
        /// </summary>
        /// <param name="cgram">The data description</param>
        /// <param name="x1">The first x, stated in, then updated to give the corrected x value, first in time rt.</param>
        /// <param name="x2">The second x, similarly in mass, mz.</param>
        /// <param name="y1">reported pair y value.</param>
        /// <param name="y2">reported pair y value.</param>
        private static void GetManIntBaselineYValues(IBDAChromData cgram, ref double x1, ref double x2, out double y1, out double y2)
        {
            // Both y values stay 0, and x1 and x2 unchanged, when the chromatogram is missing or
            // malformed, or the range falls outside the data.
            y1 = y2 = 0.0;

            if (cgram == null || cgram.XArray == null || cgram.XArray.Length != cgram.YArray.Length || cgram.XArray.Length == 0)
                return;

            double[] xa = cgram.XArray;
            float[] ya = cgram.YArray;

            if (x2 < x1)
            {
                double dum = x1; x1 = x2; x2 = dum;
            }

            // Range limits beyond the first or last data point are rejected rather than clamped.
            if (x1 < xa[0] || x2 > xa[xa.Length - 1])
                return;

            Int32 idx1 = Array.BinarySearch(xa, x1);

            if (idx1 < 0)
            {
                idx1 = ~idx1;
                // A miss gives the insertion point. Step back to the preceding point, then move
                // forward if the next point is closer to x1.
                if (idx1 > 0) --idx1;

                if (idx1 < xa.Length - 1 && Math.Abs(xa[idx1] - x1) > Math.Abs(xa[idx1 + 1] - x1))
                    ++idx1;
            }

            Int32 idx2 = Array.BinarySearch(xa, x2);

            if (idx2 < 0)
            {
                idx2 = ~idx2;
                if (idx2 >= xa.Length) --idx2;
                // The nearest-point step for x2 never moves it back onto idx1 or the point right
                // after it, so at least one point usually lies between them.
                if (idx2 > 0 &&
                    idx2 > idx1 + 1 && Math.Abs(xa[idx2] - x2) > Math.Abs(xa[idx2 - 1] - x2))
                    --idx2;
            }

            x1 = xa[idx1];
            y1 = ya[idx1];
            x2 = xa[idx2];
            y2 = ya[idx2];

            // detect peaky peak which is separated by many points
            Double minY = Math.Min(y1, y2);
            Boolean found = false;
            Int32 i;
            // A point between the ends that is lower than both becomes a flat baseline at the
            // lowest such value. For example, ends at 100 and 80 with an interior minimum of 50
            // give y1 = y2 = 50.
            for (i = idx1 + 1; i < idx2; i++)
            {
                if (ya[i] < minY)
                {
                    y1 = y2 = minY = ya[i];
                    found = true;
                }
            }

            // A flat baseline, or one already dropped to an interior minimum, is final. Only a
            // sloped baseline needs the tangent search below.
            if (found || y1 == y2)
                return;

            // find intercept of line from y1 at x1 to y2 at x2 which lies above all
            // points from x1 to x2. Do it different ways for desc, asc and level line cases
            // for desc data, go in the positive slope direction 
            Double intr, slop;
            // Rising case: the line is pivoted at (x1, y1) and lowered to pass under every
            // interior point, then y2 is moved onto it. x is measured relative to x1.
            if (y1 <= y2)
            {
                CalculateLine(0.0, y1, x2 - x1, y2, out intr, out slop);
                for (Int32 i2 = idx1 + 1; i2 < idx2; i2++)
                {
                    Double x = xa[i2];
                    Double y = ya[i2];
                    if (y < YatX(intr, slop, x - x1))
                    {
                        CalculateLine(0.0, y1, x - x1, y, out intr, out slop); // better
                    }
                }

                y2 = YatX(intr, slop, x2 - x1); // x1 ubiquitous
                return;
            }

            // Falling case: the mirror image, pivoted at (x2, y2) with x relative to x2, scanning
            // backwards. Only y1 is adjusted.
            Double intr2, slop2;
            CalculateLine(x1 - x2, y1, 0.0, y2, out intr2, out slop2);
            for (Int32 i2 = idx2 - 1; i2 > idx1; i2--)
            {
                Double x = xa[i2];
                Double y = ya[i2];
                if (y < YatX(intr2, slop2, x - x2))
                {
                    CalculateLine(x - x2, y, 0.0, y2, out intr2, out slop2); // better
                }
            }

            y1 = YatX(intr2, slop2, x1 - x2);
        }


        private static void CalculateLine(Double x1, Double y1, Double x2, Double y2, out Double intercept, out Double slope)
        {
            intercept = 0.0;
            slope = 0.0;

            // Equal x values leave slope and intercept at 0, which makes the line flat at y 0.
            if (x2 == x1)
                // can be handled better, but let's not worry about it, is divide by zero...
                return;

            slope = (y2 - y1) / (x2 - x1);
            intercept = y1 - slope * x1; // i.e. y1 = slope * x1 + intercept;
        }

        private static double YatX(Double intercept, Double slope, Double x)
        {
            return intercept + slope * x;
        }

        /// <summary>
        /// Performs peak integration for a batch of targets. The targets are processed one-by-one.
        /// This is an area to focus on optimization.
        /// </summary>
        private bool IntegrateEics(List<FbfTarget> batch)
        {
            ILwIntegrator pf;
            IFindPeaksParameters fpp;
            Int64 maxPkCnt;

            if (m_fbfp.ManualCpdExtract)
            {
                foreach (FbfTarget t in batch)
                {
                    if (t.Stage >= FbfProcessingStage.CandidateHitsCreated)
                        continue;

                    if (m_cancelIndicator.Cancel)
                        return true;

                    pf = new LwAgileIntegratorWrapper(AgileIntegratorVersion.aiv1x);

                    // In manual mode a new integrator is made per target. A polarity is integrated
                    // only if the integrator supports manual integration.
                    if (t.PosEic != null && pf.SupportsManualIntegration)
                    {
                        t.PosEicPeakList = IntegrateEICManually(t.PosEic, pf, m_fbfp.TimeRangeFilters);
                        InitializeHitsFromEicPeaks(t.PosEicPeakList, IonPolarity.ipPositive, ref t.PosHits);
                    }

                    if (t.NegEic != null && pf.SupportsManualIntegration)
                    {
                        t.NegEicPeakList = IntegrateEICManually(t.NegEic, pf, m_fbfp.TimeRangeFilters);
                        InitializeHitsFromEicPeaks(t.NegEicPeakList, IonPolarity.ipNegative, ref t.NegHits);
                    }

                    if (t.PosHits.Count == 0 && t.NegHits.Count == 0)
                    {
                        t.Flags |= FbfErrorFlag.ErrEicNoPeaks;
                    }
                    t.Stage = FbfProcessingStage.CandidateHitsCreated;
                }
                return false;
            }


            // assume same model for positive and negative 
            pf = InitChromPeakFinder(m_fbfp.IntegratorAlgorithm);

            fpp = m_fbfp.IntegratorParameters;

            maxPkCnt = fpp.PeakFilterParameters.MaximumPeakCount;

            try
            {
                foreach (FbfTarget t in batch)
                {
                    if (t.Stage >= FbfProcessingStage.CandidateHitsCreated)
                        continue;

                    if (m_cancelIndicator.Cancel)
                        return true;

                    // With a peak-count filter on, the maximum peak count is raised to the
                    // target's MaxHits so that no wanted hit is filtered out. The shared
                    // parameters are put back in the finally block.
                    if (t.MaxHits > 1 && (fpp.PeakFilterParameters.PeakFilter & PeakFilterType.MaximumPeakCount)
                        > 0 && fpp.PeakFilterParameters.MaximumPeakCount < t.MaxHits)
                    {
                        fpp.PeakFilterParameters.MaximumPeakCount = t.MaxHits;
                    }

                    // Fewer than 3 points is treated as no trace, so no peaks and no hits are made
                    // for that polarity.
                    if (t.PosEic != null && t.PosEic.YArray.Length >= 3)
                    {
                        t.PosEicPeakList = pf.FindChromPeaks(fpp, t.PosEic);

                        if (t.PosEicPeakList != null)
                            for (int i = 0; i < t.PosEicPeakList.Count; i++)
                                MakeConsistentBaselines(t.PosEicPeakList[i]);

                        InitializeHitsFromEicPeaks(t.PosEicPeakList, IonPolarity.ipPositive, ref t.PosHits);
                    }

                    if (t.NegEic != null && t.NegEic.YArray.Length >= 3)
                    {
                        t.NegEicPeakList = pf.FindChromPeaks(fpp, t.NegEic);

                        if (t.NegEicPeakList != null)
                            for (int i = 0; i < t.NegEicPeakList.Count; i++)
                                MakeConsistentBaselines(t.NegEicPeakList[i]);

                        InitializeHitsFromEicPeaks(t.NegEicPeakList, IonPolarity.ipNegative, ref t.NegHits);
                    }

                    // ErrEicNoPeaks marks the target when neither polarity produced a hit. The
                    // stage still advances so the target is not integrated again.
                    if (t.PosHits.Count == 0 && t.NegHits.Count == 0)
                    {
                        t.Flags |= FbfErrorFlag.ErrEicNoPeaks;
                    }

                    t.Stage = FbfProcessingStage.CandidateHitsCreated;
                }
            }

            finally
            {
                // integrator may be bombarded with higher max none near the end due to templated response of extraction
                fpp.PeakFilterParameters.MaximumPeakCount = maxPkCnt;
            }

            return false;
        }

        /// <summary>
        /// Integrates the eic manually.
        /// baseline is line segment between two filter rt values
        /// height of peak is max between these two rt values
        /// </summary>
        /// <param name="eic">The eic.</param>
        /// <param name="manPf"></param>
        /// <param name="timeRanges">The time ranges.</param>
        /// <returns></returns>
        private static ILwChromPeakList IntegrateEICManually(IBDAChromData eic, ILwIntegrator manPf, RangeCollection timeRanges)
        {
            ILwChromPeakList resultPeaks = new LwChromPeakList();

            foreach (IRange r in timeRanges)
            {
                double start = r.Start;
                double end = r.End;

                GetManIntBaselineYValues(eic, ref start, ref end, out double baseStartY, out double baseEndY);
                // Both baseline ends are set to the lower of the two y values, so the manual peak
                // always has a horizontal baseline.
                double baseY = Math.Min(baseStartY, baseEndY);

                IFindPeaksParameters p = null;

                // multiple asymetric baselines not handled within one integration...
                // independent region baseline limit failures will create a tallest peak curve for one piece
                // with an ambiguous other piece in the region. If you really need that, you should just use more
                // narrow ranges
                // This pure handling of baseline starts and ends is to let the caller have total control.

                ILwChromPeakList manInt = new LwChromPeakList();

                ILwChromPeak manualPeak = manPf.ManualPeak(eic, p, start, end, baseY, baseY, ref manInt);

                // tik 3486: eliminates multiple 0-height or negative-height peaks
                if (manualPeak != null && manualPeak.Height > 0.0 &&
                 manualPeak.CenterX >= manualPeak.StartX && manualPeak.CenterX <= manualPeak.EndX &&
                 manualPeak.StartX < manualPeak.EndX)
                {
                    MakeConsistentBaselines(manualPeak);
                    resultPeaks.Add(manualPeak);
                }
            }

            return resultPeaks;
        }

        /// <summary>
        /// Filters hits by the time ranges direct from the caller.
        /// </summary>
        /// <param name="batch">The batch.</param>
        private bool FilterHitsOnRt(List<FbfTarget> batch)
        {
            // User RT ranges only flag hits in automatic mode. Manual extraction already
            // integrated within those ranges.
            if (m_fbfp.TimeRangeFilters != null && !m_fbfp.ManualCpdExtract)
            {
                foreach (FbfTarget t in batch)
                {
                    if (t.Stage >= FbfProcessingStage.RtFiltrationDone)
                        continue;

                    foreach (FbfHitCandidate hc in t.PosHits)
                    {
                        // A hit with NaN RT is never flagged as outside the range.
                        if (!double.IsNaN(hc.RT))
                        {
                            Boolean inside = false;
                            foreach (IRange r in m_fbfp.TimeRangeFilters)
                            {
                                if (r.IsValueWithinRange(hc.RT))
                                {
                                    inside = true;
                                    break;
                                }
                            }

                            if (!inside)
                                hc.Flags |= FbfErrorFlag.ErrEicRtUserRange;
                        }
                    }

                    foreach (FbfHitCandidate hc in t.NegHits)
                    {
                        if (!double.IsNaN(hc.RT))
                        {
                            Boolean inside = false;
                            foreach (IRange r in m_fbfp.TimeRangeFilters)
                            {
                                if (r.IsValueWithinRange(hc.RT))
                                {
                                    inside = true;
                                    break;
                                }
                            }

                            if (!inside)
                                hc.Flags |= FbfErrorFlag.ErrEicRtUserRange;
                        }
                    }
                    t.Stage = FbfProcessingStage.RtFiltrationDone;
                }
            }

            if (m_cancelIndicator.Cancel)
                return true;

            if (m_fbfp.ScoreUsingRt)
            {
                // Allow the most generous tolerance--each hit will report the closest matching one's RT-based score as primary
                foreach (FbfTarget t in batch)
                {
                    Boolean doRtScore = false;
                    Int32 rtTgtCnt = 1;

                    if (t.IsoformulaicTargets != null)
                        rtTgtCnt += t.IsoformulaicTargets.Count;

                    // Slot 0 holds the target's own RT, and slots 1 onwards hold the iso-formulaic
                    // targets' RTs in order. Every hit gets a score array of this length,
                    // initially all NaN.
                    Double[] rtScoreTgts = new Double[rtTgtCnt];

                    doRtScore |= !Double.IsNaN(t .RT);
                    rtScoreTgts[0] = t.RT;

                    if (rtTgtCnt > 1)
                    {
                        for (Int32 i = 0; i < t.IsoformulaicTargets.Count; i++)
                        {
                            doRtScore |= !Double.IsNaN(t.IsoformulaicTargets[i].RT);
                            rtScoreTgts[i + 1] = t.IsoformulaicTargets[i].RT;
                        }
                    }

                    foreach (FbfHitCandidate hc in t.PosHits)
                    {
                        hc.RtScore = new Double[rtTgtCnt];
                        for (Int32 i = 0; i < rtTgtCnt; i++)
                            hc.RtScore[i] = Double.NaN;
                    }
                    foreach (FbfHitCandidate hc in t.NegHits)
                    {
                        hc.RtScore = new Double[rtTgtCnt];
                        for (Int32 i = 0; i < rtTgtCnt; i++)
                            hc.RtScore[i] = Double.NaN;
                    }

                    if (doRtScore)
                    {
                        // default no score

                        // For each hit candidate, calculate rt score for each of rtTgtCnt assumptions
                        for (Int32 ti = 0; ti < rtTgtCnt; ti++)
                        {
                            Double rt = rtScoreTgts[ti];

                            if (!Double.IsNaN(rt))
                            {
                                // exclude the exact boundary case so that a nice bell can be drawn for display
                                // (if at boundary, would show as a sideways triangle)
                                Double lower = rt - m_fbfp.RtTolerance - Double.Epsilon;
                                Double upper = rt + m_fbfp.RtTolerance + Double.Epsilon;

                                foreach (FbfHitCandidate hc in t.PosHits)
                                {
                                    // take 0.5 roundoff into consideration when
                                    // distiguishing insides from on the boundary
                                    Double rnd = Math.Round(hc.RT, m_fbfp.RtDisplayDigits, MidpointRounding.ToEven);

                                    if (rnd >= lower && rnd <= upper)
                                    {
                                        hc.RtScore[ti] = RetentionTimeMatchScore(hc.RT, rt);
                                    }
                                }

                                foreach (FbfHitCandidate hc in t.NegHits)
                                {
                                    // take 0.5 roundoff into consideration when
                                    // distiguishing insides from on the boundary
                                    Double rnd = Math.Round(hc.RT, m_fbfp.RtDisplayDigits, MidpointRounding.ToEven);

                                    if (rnd >= lower && rnd <= upper)
                                    {
                                        hc.RtScore[ti] = RetentionTimeMatchScore(hc.RT, rt);
                                    }
                                }
                            }
                        }

                        // check all hits' scores for nan
                        foreach (FbfHitCandidate hc in t.PosHits)
                        {
                            Boolean anyRtFail = false;
                            for (Int32 i = 0; i < rtTgtCnt; i++)
                            {
                                if (!double.IsNaN(hc.RtScore[i]))
                                {
                                    // The name is misleading: this is true when at least one RT
                                    // assumption scored. Only hits with no score under any
                                    // assumption get ErrEicRtTolerance.
                                    anyRtFail = true;
                                    break;
                                }
                            }

                            if (!anyRtFail)
                                hc.Flags |= FbfErrorFlag.ErrEicRtTolerance;
                        }
                        foreach (FbfHitCandidate hc in t.NegHits)
                        {
                            Boolean anyRtFail = false;
                            for (Int32 i = 0; i < rtTgtCnt; i++)
                            {
                                if (!double.IsNaN(hc.RtScore[i]))
                                {
                                    anyRtFail = true;
                                    break;
                                }
                            }

                            if (!anyRtFail)
                                hc.Flags |= FbfErrorFlag.ErrEicRtTolerance;
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        #region batch ms processing steps
        private bool ExtractSpectralEvidence(FbfTargetBatch batch, ref double progressPct,
            int tgtCount, double progPerTarget)
        {
            FilterPropagator fp = new FilterPropagator();
            IBDASpecFilter posSpecFilter = null;
            IBDASpecFilter negSpecFilter = null;

            bool posFirst = true;
            bool negFirst = true;

            ILwMsPeakFinder pf = new LwMsPeakFinder();
            LwMsUtilities msUtils = new LwMsUtilities(m_fbfp.MsPfParameters);

            foreach (FbfTarget t in batch)
            {
                if (t.Stage >= FbfProcessingStage.MsEvidenceExtracted)
                    continue;

                LogTarget(t);

                if (m_cancelIndicator.Cancel)
                    return true;

                string currTask = MsExtractProgressMessage(t, tgtCount,t.ID);
                NotifyAlgorithmProgress(ProgressStage.Background, currTask, progressPct, true);

                if (t.PosHits != null && t.PosHits.Count > 0)
                {
                    // Each polarity's spectrum filter is built once, from the first target with
                    // hits in that polarity, and reused for the rest of the batch.
                    if (posFirst)
                    {
                        posSpecFilter = fp.CreateSpectrumRequest(m_fbfp.MsStorageType, t.PosEic);
                        posFirst = false;
                    }

                    ExtractHitSpectra(t.PosHits, posSpecFilter, t.PosEic, t.PosEicPeakList);

                    foreach (FbfHitCandidate hc in t.PosHits)
                    {
                        // The batch template spectrum is the first non-null hit spectrum seen,
                        // positive hits first.
                        if (batch.TemplateSpectrum == null && hc.Spectrum != null)
                        {
                            batch.SetTemplateSpectrum(hc.Spectrum, m_fbfp.DataAccess);
                        }

                        // in order to iterate over the assumptions, undesirable in deisotoper loop
                        FindAndScoreIons(t, hc, t.PosIonTargets, ref pf, msUtils);
                        // Raw spectra are dropped right after scoring unless raw extraction was
                        // asked for, which keeps memory low across large batches.
                        if (!m_fbfp.ExtractRawSpectrum)
                            hc.Spectrum = null;
                    }
                }



                if (t.NegHits != null && t.NegHits.Count > 0)
                {
                    if (negFirst)
                    {
                        negSpecFilter = fp.CreateSpectrumRequest(m_fbfp.MsStorageType, t.NegEic);
                        negFirst = false;
                    }

                    ExtractHitSpectra(t.NegHits, negSpecFilter, t.NegEic, t.NegEicPeakList);

                    foreach (FbfHitCandidate hc in t.NegHits)
                    {
                        if (batch.TemplateSpectrum == null && hc.Spectrum != null)
                        {
                            batch.SetTemplateSpectrum(hc.Spectrum, m_fbfp.DataAccess);
                        }

                        // in order to iterate over the assumptions, undesirable in deisotoper loop
                        FindAndScoreIons(t, hc, t.NegIonTargets, ref pf, msUtils);
                        if (!m_fbfp.ExtractRawSpectrum)
                            hc.Spectrum = null;
                    }
                }

                UpdateRawSpectraAfterScoring(t);

                // Progress advances by a fixed step per target processed here. Targets skipped by
                // the stage check add nothing.
                progressPct = progressPct + progPerTarget;

                t.Stage = FbfProcessingStage.MsEvidenceExtracted;
            }
            return false;
        }

        private bool MergePosNegHits(List<FbfTarget> batch)
        {
            // One integrator and one parameter set are shared by every target's merge in this
            // batch.
            ILwIntegrator pf = InitChromPeakFinder(m_fbfp.IntegratorAlgorithm);
            IFindPeaksParameters fpp = m_fbfp.IntegratorParameters;

            foreach (FbfTarget t in batch)
            {
                if (t.Stage >= FbfProcessingStage.PosNegHitsMerged)
                    continue;

                if (m_cancelIndicator.Cancel)
                    return true;

                MergePosNegHits(t,pf, fpp);
                MergeFlags(t);
                t.Stage = FbfProcessingStage.PosNegHitsMerged;
            }
            return false;
        }
        #endregion
    }
}
