/*
 * Runs a search for compounds by formula and, optionally, confirms each compound by its fragment
 * ions. The first phase builds a target list, splits it into batches, extracts EICs batch by batch
 * and drains the processed targets into MS processing, which fills the compound result list. If
 * fragment confirmation is on and the data supports it, DoAllIons makes two passes. The first
 * gathers every compound's fragment m/z ranges into one multi-EIC request. The second slices the
 * returned chromatograms back to each compound in the same order and qualifies the fragments
 * against the molecular ion or against a reference ion found by clustering. State is carried in
 * instance fields (parameters, cancel indicator, log writers, batch indices), so the whole run is
 * held under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis.MolecularFormulaUtilities;
using Agilent.MassSpectrometry.DataAnalysis.MSForScripting;
using Agilent.MassSpectrometry.DataAnalysis;
using TellaNix;
using Agilent.MassSpectrometry.DataAnalysis.DialogServices;
using Agilent.MSD.Hardware.MassSpecPrimarySrv.Data.BPMDL.MassSpec;
using Agilent.MassSpectrometry.DataAnalysis.Binary;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Find compound by compound formula and fragment
    /// </summary>
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        #region IFindCompounds Members

        /// <summary>
        /// Early exits return rv as it stands at that point, with an empty or partial
        /// CpdResultList. An empty target list throws an MSDAApplicationException instead of
        /// returning.
        /// </summary>
        IFindCpdResults IFindCompounds.FindCompounds(IFindCompoundsParameters parameters)
            {
            // The run resets and reuses instance fields such as m_fbfp, the log writers and the
            // batch indices. Holding m_myLock keeps two calls on the same instance from
            // overwriting each other's state.
            lock (m_myLock)
                {
                FileStream csvFile = null;
                // m_doLogging is reset to false at the start of every call. The all-ions CSV log
                // is governed separately by S_LogAllIons.
                m_doLogging = false;
                m_csvSw = null;
                m_csvAllIonsLog = null;
                FileStream sw = null;

                double progressPct = 0;
                // Progress budget in percent: 2 for the target list, 30 for EIC batches, and 100 -
                // 30 - 2 = 68 for finding molecular peaks and spectra.
                double progPctGetTgtList = 2;
                double progPctSeparateBatches = 30;

                double progPctFindMolPkAndGetSpec =
                     100 - progPctSeparateBatches - progPctGetTgtList;
                double finalProgPct = 0;
                // DoAllIons moves progress up to this value. progPctMolIon (10) is the part of it
                // spent on fragment EIC setup and extraction.
                double progPctAllions = 50; //final goal
                double progPctMolIon = 10;

                // Every early return hands back this object, so callers get a result with an empty
                // list and group number 1 rather than null.
                IFindCpdResults rv = new FindCpdResults();
                rv.MaxUsedGroupNumber = 1;
                rv.GrpRawSpectra = null;
                rv.OverallChromatograms = null;
                rv.CpdResultList = new CoreList<ICpdResult>();
                // When the parameters are rejected, the call returns before unit preparation and
                // before the try, so no restore or log cleanup is needed.
                if (!InitializeParameters(parameters))
                    return rv;
                InitializeAlgorithm();
                NotifyAlgorithmProgress(ProgressStage.ReadData, "Get target list", progressPct, true);
                // This is paired with RestoreNonStdUnitOperation in the finally block. Because it
                // runs before the try, the restore only happens once the try has been entered.
                PrepareForStdUnitOperation(parameters.DataAccess);

                // When fragment confirmation will run on all-ions data, the first phase is
                // squeezed into half the bar: 1 for the target list, 15 for batches and 50 - 1 -
                // 15 = 34 for molecular peaks, which leaves 50 for DoAllIons.
                if (m_fbfp.bDoFragIonConfirm && m_fbfp.bSupportAllIonAlgorithm)
                    {
                    progPctGetTgtList /= 2;
                    progPctSeparateBatches /= 2;
                    progPctFindMolPkAndGetSpec = 50 - progPctGetTgtList - progPctSeparateBatches;
                    }
                try
                    {
                    bool bCancel = false;
                    if (m_doLogging == true)
                        {
                        // An existing log file is deleted and recreated, so each run starts a
                        // fresh file. The writer is closed in the finally block.
                        string csvFileName = "C:/Temp/FbfLog5.csv";
                        if (System.IO.File.Exists(csvFileName))
                            System.IO.File.Delete(csvFileName);
                        csvFile = System.IO.File.Open(csvFileName,
                            System.IO.FileMode.Create,
                            System.IO.FileAccess.Write, FileShare.Write);
                        if (csvFile != null)
                            m_csvSw = new StreamWriter(csvFile);
                        }
                    if (S_LogAllIons)
                        {
                        // The all-ions log is recreated in the same way and written by
                        // LogAllIonsStatus and the other log helpers during DoAllIons.
                        string csvFileName = "C:/Temp/AllIons_Qual7.csv";
                        if (System.IO.File.Exists(csvFileName))
                            System.IO.File.Delete(csvFileName);
                        sw = System.IO.File.Open(csvFileName,
                            System.IO.FileMode.Create,
                            System.IO.FileAccess.Write, FileShare.Write);
                        if (sw != null)
                            m_csvAllIonsLog = new StreamWriter(sw);
                        }
                    // The fully-processed marker starts from zero on every call, so state from an
                    // earlier run is not carried over.
                    m_lastTgtIdFullyProcessed = 0;
                    int numInitTgt = 0;
                    // The flag is cleared before building the target list, so only invalid entries
                    // met in this call can set it.
                    m_databaseHasInvalidEntries = false;
                    List<FbfTarget> fbfTargetsL = GetInitialTargetList(ref bCancel, out numInitTgt);
                    if (m_databaseHasInvalidEntries == true)
                        {
                        // Invalid database entries do not stop the search; the formatted message
                        // is stored on rv and processing continues.
                        string ds = string.Format(BaseUtilities.GetResourceString("FindCpdsByFormula_DBHasInvalidEntries", true),
                            m_fbfp.CpdDbAccessor.DatabaseName);
                        rv.ErrorMessage = ds;
                        }

                    int allTargets = fbfTargetsL.Count;
                    progressPct += progPctGetTgtList;

                    // Per-target progress share. For example, 68 points over 100 targets gives
                    // 0.68 per target. With zero targets the whole share is kept, although an
                    // empty list throws just below.
                    if (allTargets > 0)
                        finalProgPct = progPctFindMolPkAndGetSpec / allTargets;
                    else
                        finalProgPct = progPctFindMolPkAndGetSpec;


                    // Cancellation is tested before the empty-list check, so a cancel while the
                    // list is built returns quietly instead of throwing.
                    if (bCancel == true)
                        return rv;
                    if (fbfTargetsL.Count == 0)
                        {
                        UserMessage msg = new UserMessage(0, string.Empty, ProgramModule.CoreFindCompounds,
                            FindCpdsMessages.Msg_FbF_EmptyTargetList);
                        throw new MSDAApplicationException(msg);
                        }
                    // Column headers are written from the full target list before batching.
                    this.LogHeaders(fbfTargetsL);
                    // The target list is passed by reference and may be changed while it is split
                    // into batches. numInitTgt is the count reported when the list was built.
                    List<FbfTargetBatch> fbfTargetBatchL = CreateTargetBatches(ref fbfTargetsL, numInitTgt, ref bCancel);
                    if (bCancel == true)
                        return rv;
                    // Each EIC batch advances progress by an equal slice. For example, 30 points
                    // over 3 batches gives 10 per batch.
                    double fbfTotalTgtProgPct
                        = progPctSeparateBatches / fbfTargetBatchL.Count;

                    // Create a list to store fbft targets that have been successfully processed

                    FbfTargetBatch fbfTBUpdated = new FbfTargetBatch();
                    // For each batch, EICs are extracted first. The targets processed so far are
                    // then handed out in MS batches until none are ready.
                    for (int fbfTId = 0; fbfTId < fbfTargetBatchL.Count; fbfTId++)
                        {
                        FbfTargetBatch processingBatch = fbfTargetBatchL[fbfTId];
                        // m_batchStartTgt and m_batchEndTgt hold the inclusive target index range
                        // of the current batch. A start of 0 with a 50-target batch gives an end
                        // of 49, and the next start becomes 50.
                        m_batchEndTgt = m_batchStartTgt + processingBatch.Count - 1;
                        // Once a cancel has been seen, later iterations skip EIC extraction but
                        // still advance the batch indices and call NextMsProcessingBatch.
                        if (bCancel == false)
                            {
                            String progMsg = string.Format("Extract EIC batch {0}/{1}", fbfTId + 1, fbfTargetBatchL.Count);
                            this.NotifyAlgorithmProgress(ProgressStage.ReadData, progMsg, progressPct, true);
                            bCancel = ProcessBatchEics(ref processingBatch);
                            progressPct += fbfTotalTgtProgPct;
                            if (bCancel == true)
                                break;
                            // Only batches whose EIC step finished without cancel are added to the
                            // pool that MS processing draws from.
                            fbfTBUpdated.AddRange(processingBatch);
                            }
                        m_batchStartTgt = m_batchEndTgt + 1;
                        // True only on the final iteration, telling NextMsProcessingBatch that no
                        // further EIC batches will follow.
                        bool bLastBatch = fbfTId == (fbfTargetBatchL.Count - 1) ? true : false;
                        // NextMsProcessingBatch is called repeatedly until it returns null. A
                        // cancel reported by ProcessMsBatch ends only this inner loop.
                        FbfTargetBatch bat = NextMsProcessingBatch(fbfTBUpdated, bLastBatch);
                        while (bat != null)
                            {
                            // rv and progressPct are passed by reference and may be updated by
                            // ProcessMsBatch. allTargets and finalProgPct give it the per-target
                            // progress step.
                            bCancel = ProcessMsBatch(ref rv, ref bat, ref progressPct, allTargets, finalProgPct);
                            if (bCancel == true)
                                break;
                            bat = NextMsProcessingBatch(fbfTBUpdated, bLastBatch);
                            }
                        }
                    // The shared cancel indicator is checked here, not the local flag, and the
                    // partial rv is returned without fragment confirmation.
                    if (m_cancelIndicator.Cancel == true)
                        {
                        return rv;
                        }

                    // Fragment confirmation needs both a formula source usable for all-ions work
                    // and all-ions data. If either is missing, an error message is set and rv is
                    // returned without confirmation.
                    if (m_fbfp.bDoFragIonConfirm == true)
                        {
                        if (!m_fbfp.validFormulaSourceForAllions)
                            {
                            rv.ErrorMessage = s_FormulaSourceNotSupported;
                            }
                        else if (!m_fbfp.bSupportAllIonAlgorithm)
                            {
                            rv.ErrorMessage = s_NotAllIonsFile;
                            }
                        else
                            {
                            // DoAllIons may return a different result object containing only the
                            // confirmed compounds, so rv is replaced.
                            rv = DoAllIons(rv, ref progressPct,
                                progPctAllions, progPctMolIon);
                            }
                        }
                    return rv;
                    }
                finally
                    {
                    // Runs on every exit from the try, including exceptions and cancels, so unit
                    // settings are restored and both log files are closed.
                    this.RestoreNonStdUnitOperation(parameters.DataAccess);
                    if (m_csvSw != null)
                        {
                        // Flush pushes buffered text to the file before Close. The fields are
                        // nulled so a later call does not reuse a closed writer.
                        m_csvSw.Flush();
                        m_csvSw.Close();
                        m_csvSw = null;
                        csvFile = null;
                        }
                    if (m_csvAllIonsLog != null)
                        {
                        m_csvAllIonsLog.Flush();
                        m_csvAllIonsLog.Close();
                        m_csvAllIonsLog = null;
                        sw = null;
                        }

                    }
                }
            }


        #endregion

        /// <summary>
        /// create a master PSetExtract Spectra for mol ion and fragment ions.
        /// </summary>
        /// <returns></returns>
        private PSetExtractSpectrum CreateMasterPsetExtractSpecForAllIons()
        {
            // Spectrum extraction settings for all-ions work: profile data when present, else peak
            // data, restricted to MS-level scan spectra.
            PSetExtractSpectrum psetExtractSpectrum = new PSetExtractSpectrum();
            psetExtractSpectrum.DesiredMSStorage = DesiredMSStorageType.ProfileElsePeak;
            psetExtractSpectrum.MSLevelFilter = MSLevel.MS;
            psetExtractSpectrum.MSScanTypeFilter = MSScanType.Scan;
            psetExtractSpectrum.SpectrumType = SpecType.MassSpectrum;
            return psetExtractSpectrum;
        }
        /// <summary>
        /// for each finding fragment ions extract eic, evaulate
        /// and update results
        /// </summary>
        /// <param name="rv"></param>
        /// <param name="progressPct"></param>
        /// <param name="progPctAllions"></param>
        /// <param name="progPctEICForFragAndQualification"></param>
        /// <returns></returns>
        private IFindCpdResults DoAllIons(IFindCpdResults rv, ref double progressPct, double progPctAllions, double progPctEICForFragAndQualification)
            {



            try
                {
                //No results in total from batching
                if (rv == null)
                    {
                    // A null rv means no compounds came out of batching, so there is nothing to
                    // confirm.
                    return rv;
                    }

                //progress monitor
                string progMsg = string.Format("Start fragment confirmation", rv.CpdResultList.Count);
                this.NotifyAlgorithmProgress(ProgressStage.ReadData, progMsg, progressPct, true);

                // One peak finder, chosen by the configured integrator algorithm, is reused for
                // every fragment EIC.
                ILwIntegrator chromPeakFinder = InitChromPeakFinder(m_fbfp.IntegratorAlgorithm);

                ISignalToNoise snr = new SignalToNoise();
                XYMath peakUtil = new XYMath();
                //allions RT diff for current time units
                m_fbfp.AllIonsRTDiffInCurrentSysUnit
                    = m_fbfp.AllIonsRTDifference;
                // AllIonsRTDifference is kept in minutes. When the application uses another time
                // unit, the converted copy is stored separately; for example, 0.1 min becomes 6 if
                // the unit is seconds.
                if (m_appHasNonStdUnits == true)
                    {
                    m_fbfp.AllIonsRTDiffInCurrentSysUnit = m_unitConverter.Convert(DataUnit.minutes,
                                m_psetAppUnits.GetUnits(DataValueType.Time),
                                m_fbfp.AllIonsRTDifference);
                    }

                //Range collection
                IPSetRangeCollection psetRangeCollection;
                RangeCollection rangeCollection;
                // Time ranges from the integrator parameters are shifted using the stored MS delay
                // and converted to minutes in place, so integration ranges use the same units as
                // the extracted EICs.
                if (m_fbfp.IntegratorParameters != null)
                    {
                    psetRangeCollection = m_fbfp.IntegratorParameters.ParameterSetByType(typeof(PSetTimeRangeCollection)) as IPSetRangeCollection;
                    rangeCollection = null;
                    if (psetRangeCollection != null)
                        {
                        rangeCollection = psetRangeCollection.Ranges;
                        }
                    if (rangeCollection != null)
                        {
                        // DelayCalculator.Adjust and the unit converter both modify
                        // rangeCollection in place.
                        DelayCalculator.Adjust(m_originalMsDelayTime, 0, rangeCollection.DataUnit, rangeCollection);
                        m_unitConverter.Convert(rangeCollection.DataUnit, DataUnit.minutes, rangeCollection);
                        }
                    }
                bool bFlag = true;
                bool bUseReferenceIon = false;
                IFilterPropagator filterMap = new FilterPropagator();
                // Shares spectra and chromatograms with rv but gets its own empty list. The list
                // is filled only when the molecular ion is optional and not all compounds are to
                // be reported.
                IFindCpdResults rvMolIon = new FindCpdResults();
                rvMolIon.MaxUsedGroupNumber = rv.MaxUsedGroupNumber;
                rvMolIon.GrpRawSpectra = rv.GrpRawSpectra;
                rvMolIon.OverallChromatograms = rv.OverallChromatograms;
                rvMolIon.CpdResultList = new CoreList<ICpdResult>();
                int iCnt = 0;
                MZAndPeak refIonAndPk = null;
                // Keyed by the compound's index in rv.CpdResultList. Compounds skipped in the
                // first pass get no entry, and the second pass skips them with ContainsKey.
                Dictionary<int, AllionsCpdBin> CpdAllIonsBinMap = new Dictionary<int, AllionsCpdBin>();
                if (m_cancelIndicator.Cancel == true)
                    {
                    return rv;
                    }
                //Extract High E spectrum
                IBDAMultiEicParameters masterParameter = CreateMultiEicParameters();
                IMSChromatogram molChrom = null;

                double dbRetentionTime = 0;
                List<IEicRtMzRanges> extList = null;
                // First-pass step per compound: a quarter of the EIC share. For example, 10 * 0.25
                // = 2.5 over 4 compounds gives 0.625 each.
                double adjEic = progPctEICForFragAndQualification * 0.25 / rv.CpdResultList.Count;

                #region get fragment ion from lib
                for (int i = 0; i < rv.CpdResultList.Count; i++)
                    {
                    bUseReferenceIon = false;
                    progMsg = string.Format("Querying frag ion for compound {0}/{1}", i, rv.CpdResultList.Count);
                    this.NotifyAlgorithmProgress(ProgressStage.ReadData, progMsg, progressPct, true);
                    ICompound compound = rv.CpdResultList[i].Compound;
                    // bFlag becomes bHasMolecularIon in the bin. Compounds without it continue
                    // only when the molecular ion is optional.
                    bFlag = IsFbFFoundHit(compound);
                    if (bFlag || m_fbfp.bMolecularIonOptional)
                        {
                        // Compounds that are not RT-locked take their ion polarity from the data
                        // file's scan information, which is later used to set up the EIC
                        // parameters.
                        if (compound.HasValue(ResultAttribute.RTLocked) == false)
                            {
                            compound.IonPolarity = m_fbfp.DataAccess.FileInformation.MSScanFileInformation.IonPolarity;
                            }
                        List<FragIonProcessInfo> selectedFragIonsForExtraction = new List<FragIonProcessInfo>();
                        IMassSpectrum hEnergyMS = null;

                        // Fills the fragment ions to extract and may supply a high-energy spectrum
                        // and a library retention time.
                        GetFragIonsForCpd(peakUtil, m_fbfp.CpdDbAccessor, compound, ref selectedFragIonsForExtraction, ref hEnergyMS, out dbRetentionTime);
                        // A compound with no fragment ions is flagged with a reason that depends
                        // on the ion source (library or high-energy spectrum) and gets no bin.
                        if (m_fbfp.bLibraryAsIonSource && selectedFragIonsForExtraction.Count == 0)
                            {
                            AppendToCpdTgtFlag(compound, BaseUtilities.GetResourceString("AllIons_NoLibSpectrum", true));
                            continue;
                            }
                        else if (!m_fbfp.bLibraryAsIonSource && selectedFragIonsForExtraction.Count == 0)
                            {
                            AppendToCpdTgtFlag(compound, BaseUtilities.GetResourceString("AllIons_NoFragIonsFromHeSpec", true));
                            continue;
                            }
                        // Fragment details are created and attached to the compound's
                        // find-by-formula details, where the second pass later saves extraction
                        // info.
                        ICpdFragmentDetails frag = CreateCpdFragDetails();
                        CpdDetailsFindByFormula fbf = compound.GetCpdDetails(typeof(FindCpdsByFormula))
                            as CpdDetailsFindByFormula;
                        UpdateCpdDetails(fbf, frag);
                        double dbMolRetentionTime = Double.NaN;

                        //prepare to get eic for all, create a list

                        UpdateEicParamWithCommonInfo(ref masterParameter, compound.IonPolarity);

                        // For a molecular-ion hit, its retention time is converted to minutes and
                        // its EIC is fetched for later qualification.
                        if (bFlag)
                            {
                            dbMolRetentionTime
                                = m_unitConverter.Convert(m_psetAppUnits.GetUnits(DataValueType.Time),
                                        DataUnit.minutes,
                                        compound.RetentionTime);
                            molChrom = GetCompoundEIC(rv.CpdResultList[i]);
                            }
                        // Molecular-ion mode: the molecular ion is the anchor, and the extraction
                        // list includes molecular information.
                        if (m_fbfp.bMolecularIonOptional == false && bFlag == true)
                            {
                            bUseReferenceIon = false;
                            extList = CreateExtractionMZListWithMoelcularInfo(selectedFragIonsForExtraction, compound);
                            }
                        else if (m_fbfp.bEIData == false && (m_fbfp.bEIData == true || (m_fbfp.bMolecularIonOptional == false)))
                            {
                            continue;
                            }
                        else
                            {
                            // Reference-ion (cluster) mode: an anchor is picked later by
                            // clustering the fragment peaks around a retention time.
                            bUseReferenceIon = true;
                            frag.bUseRefIon = true;
                            // For non-EI data, the molecular-ion RT is used when there is a hit,
                            // otherwise a nonzero library RT. Without either, the compound is
                            // flagged and skipped.
                            if (m_fbfp.bEIData == false)
                                {
                                if (bFlag)
                                    {
                                    extList = CreateExtractionMZListWithMoelcularInfo(selectedFragIonsForExtraction, compound);
                                    // The molecular RT in minutes replaces the library RT, so it
                                    // becomes the bin's dbRT used for clustering.
                                    dbRetentionTime = dbMolRetentionTime;
                                    }
                                else if (dbRetentionTime != 0)
                                    {
                                    // Without a molecular ion, extraction is built around the
                                    // library retention time alone.
                                    extList = CreateExtractionMZListWOMolecularInfo(selectedFragIonsForExtraction, dbRetentionTime);
                                    }
                                else
                                    {
                                    AppendToCpdTgtFlag(compound, BaseUtilities.GetResourceString("AllIons_NoTargetRT", true));
                                    continue;
                                    }
                                }

                            else
                                {
                                // EI data needs a positive library RT, which also serves as the
                                // molecular RT.
                                if (dbRetentionTime > 0)
                                    {
                                    dbMolRetentionTime = dbRetentionTime;
                                    extList = CreateExtractionMZListWOMolecularInfo(selectedFragIonsForExtraction, dbRetentionTime);
                                    }
                                else
                                    {
                                    AppendToCpdTgtFlag(compound, BaseUtilities.GetResourceString("AllIons_NoTargetRT", true));
                                    continue;
                                    }
                                }
                            }
                        // The first compound's list object becomes the master list and later lists
                        // are appended to it. Chromatograms therefore come back in compound order.
                        if (masterParameter.EicRtMzList == null)
                            {
                            masterParameter.EicRtMzList = extList;
                            }
                        else
                            {
                            masterParameter.EicRtMzList.AddRange(extList);
                            }
                        // The bin keeps everything the second pass needs for this compound:
                        // fragments, spectrum, EIC, mode flags and details.
                        AllionsCpdBin allIonsCpdRecord = new AllionsCpdBin();
                        allIonsCpdRecord.FragIonInfo = selectedFragIonsForExtraction;
                        if (hEnergyMS != null)
                            {
                            allIonsCpdRecord.HESpectrum = hEnergyMS;
                            }
                        allIonsCpdRecord.cpdEIC = molChrom;
                        allIonsCpdRecord.bHasMolecularIon = bFlag;
                        allIonsCpdRecord.bUseReferenceIon = bUseReferenceIon;
                        allIonsCpdRecord.cpdFbFDetails = fbf;
                        allIonsCpdRecord.cpd = compound;

                        // dbRT is set only for a real, nonzero time. Otherwise it keeps the bin's
                        // default, which the cluster step tests with IsNaN.
                        if ((double.IsNaN(dbRetentionTime) == false) && dbRetentionTime != 0)
                            allIonsCpdRecord.dbRT = dbRetentionTime;
                        CpdAllIonsBinMap.Add(i, allIonsCpdRecord);
                        // Progress advances only for compounds that got a bin.
                        progressPct += adjEic;
                        }
                    } //end of loop target compound
                #endregion
                if (m_cancelIndicator.Cancel == true)
                    {
                    return rv;
                    }

                // If no compound produced extraction ranges, nothing is extracted and rv is
                // returned unchanged.
                if (masterParameter.EicRtMzList == null || masterParameter.EicRtMzList.Count == 0)
                    {
                    return rv;
                    }

                progMsg = string.Format("Extracting {0} frag EICs", masterParameter.EicRtMzList.Count);
                this.NotifyAlgorithmProgress(ProgressStage.ReadData, progMsg, progressPct, true);
                // One call extracts every fragment EIC. The array order matches the order in which
                // ranges were appended above.
                IBDAChromData[] allChrom = m_fbfp.DataAccess.BaseDataAccess.GetMultipleEicChromatograms(masterParameter);
                if ((allChrom == null) || (allChrom.Length == 0))
                    {
                    return rv;
                    }
                // Each chromatogram gets its own clone of the first chromatogram's filter, so the
                // chromatograms do not share one filter instance.
                IBDAChromFilter chromFilterToUse = (allChrom[0] as BDAChromData).ChromFilter;
                foreach (IBDAChromData chromData in allChrom)
                    {
                    (chromData as BDAChromData).ChromFilter = chromFilterToUse.Clone();
                    }
                if (m_cancelIndicator.Cancel == true)
                    {
                    return rv;
                    }
                // The remaining three quarters of the EIC share (7.5 of 10) is credited once
                // extraction is done.
                progressPct += progPctEICForFragAndQualification * 0.75;
                #region evaluate fragment ions
                // Per-compound qualification step. For example, (50 - 10 - 2) = 38 points over 4
                // compounds gives 9.5 each.
                double adjProgPctQual = (progPctAllions - progPctEICForFragAndQualification - 2) / rv.CpdResultList.Count;
                //log the status of allions
                if (S_LogAllIons == true)
                    {
                    // Writes run-level settings to the all-ions log before the per-compound
                    // output.
                    StringBuilder sb1 = new StringBuilder();
                    sb1.AppendFormat("Require S/N? :{0}", m_fbfp.IsSNRatioRequired);
                    this.LogAllIonsStatus(new List<string>() { sb1.ToString() });
                    if (CpdAllIonsBinMap != null && CpdAllIonsBinMap.Count > 0)
                        {
                        StringBuilder sb = new StringBuilder();
                        if (bUseReferenceIon == true)
                            {
                            sb.AppendFormat("Allions algorithm in :{0} mode", "Cluster Mode(finding anchor ion");

                            }
                        else
                            {
                            sb.AppendFormat("Allions algorithm in :{0} mode", "Molecular Ion Mode(Molecular ion is the anchor ion");


                            }
                        this.LogAllIonsStatus(new List<string>() { sb.ToString() });
                        }
                    }
                // Running offset into allChrom, advanced by each binned compound's fragment count.
                int iChromtim = 0;

                for (int i = 0; (i < rv.CpdResultList.Count); i++)
                    {
                    progMsg = string.Format("Qualifying compound {0}/{1}", i, rv.CpdResultList.Count);
                    this.NotifyAlgorithmProgress(ProgressStage.ReadData, progMsg, progressPct, true);

                    int iNumCpdIonConfirmed = 0;
                    List<MZAndPeak> pkList = new List<MZAndPeak>();
                    if (CpdAllIonsBinMap.ContainsKey(i) == false)
                        {
                        continue;
                        }
                    List<FragIonProcessInfo> consolidatedfragIonList = CpdAllIonsBinMap[i].FragIonInfo;

                    IBDAChromData[] extractedChromData = new BDAChromData[consolidatedfragIonList.Count()];
                    // Slices this compound's chromatograms out of the shared array. For example,
                    // if compounds 0 and 2 have 3 and 4 fragments, compound 0 gets entries 0–2,
                    // compound 2 gets 3–6, and unbinned compound 1 consumes none.
                    Array.Copy(allChrom, iChromtim, extractedChromData, 0, consolidatedfragIonList.Count());
                    iChromtim += consolidatedfragIonList.Count();
                    // The sliced chromatograms are also kept on the bin.
                    CpdAllIonsBinMap[i].bdaChromdataList.AddRange(extractedChromData);
                    for (int j = 0; j < consolidatedfragIonList.Count; j++)
                        {
                        // Skips fragments of a bin without details or compound. Its chromatograms
                        // were still sliced, so the offset stays aligned.
                        if (CpdAllIonsBinMap[i].cpdFbFDetails == null || CpdAllIonsBinMap[i].cpd == null)
                            {
                            continue;
                            }

                        this.SaveFragEICExtractionInfo(consolidatedfragIonList[j], extractedChromData[j], CpdAllIonsBinMap[i].cpdFbFDetails.CpdFragDetails);
                        // Peaks are found on the raw chromatogram using the integrator parameters,
                        // whose time ranges were adjusted above.
                        ILwChromPeakList pkListFrag = chromPeakFinder.FindChromPeaks(m_fbfp.IntegratorParameters, (ILwXyData)extractedChromData[j]);
                        IChromatogram eicForFi_filtered = null;
                        try
                            {
                            // If building the EIC fails, the fragment is marked unconfirmed and
                            // skipped.
                            eicForFi_filtered = CreateEic(extractedChromData[j], pkListFrag, CpdAllIonsBinMap[i].cpd.CompoundNumber);

                            }
                        catch (Exception)
                            {
                            consolidatedfragIonList[j].ionConfirmed = false;
                            continue;
                            }

                        // The filtered EIC is converted back to application units and delay time
                        // before it is stored in the results.
                        ConvertAllIonsFXDataToAppUnitsDelayTime(eicForFi_filtered);

                        // The EIC is added to the compound's data before the emptiness and peak
                        // checks, so rejected fragments still show their EIC.
                        rv.CpdResultList[i].FxDataList.Add(eicForFi_filtered);
                        consolidatedfragIonList[j].fragCoreEic = eicForFi_filtered;
                        //If eic does not have data, skip. May change later
                        if (extractedChromData[j] == null || ChromHasNonZeroAbaundance(extractedChromData[j]) == false)
                            {
                            // An all-zero or missing chromatogram replaces any earlier notes and
                            // also clears the reference-ion mark.
                            consolidatedfragIonList[j].notes = BaseUtilities.GetResourceString("AllIons_NoteNoEICPoints", true);
                            consolidatedfragIonList[j].ionConfirmed = false;
                            consolidatedfragIonList[j].referenceIon = false;
                            continue;
                            }
                        else if (pkListFrag == null || pkListFrag.Count == 0)
                            {
                            // No peaks found: the note is appended to existing notes rather than
                            // replacing them.
                            consolidatedfragIonList[j].notes += BaseUtilities.GetResourceString("AllIons_NoteNoPeaks", true);
                            consolidatedfragIonList[j].ionConfirmed = false;
                            continue;
                            }
                        else
                            {
                            consolidatedfragIonList[j].chromPkList = eicForFi_filtered.PeakList;
                            }
                        // When S/N is required, it is computed on the filtered EIC. A failure,
                        // such as no noise region, rejects the fragment.
                        if (m_fbfp.IsSNRatioRequired)
                            {
                            try
                                {
                                snr.CalculateSignalToNoise(consolidatedfragIonList[j].fragCoreEic, m_fbfp.psetSignalToNoise);
                                }
                            catch (Exception)
                                {
                                consolidatedfragIonList[j].notes = BaseUtilities.GetResourceString("AllIons_NoteNoiseRegionNotFound", true);
                                consolidatedfragIonList[j].ionConfirmed = false;
                                continue;
                                }
                            }
                        // In reference-ion mode, peaks from every surviving fragment are pooled
                        // for clustering.
                        if (CpdAllIonsBinMap[i].bUseReferenceIon == true)
                            {
                            List<MZAndPeak> pk_temp_list = CreateMZPKList(consolidatedfragIonList[j]);
                            pkList.AddRange(pk_temp_list);
                            }
                        }
                    // Per-compound log block, written only when all-ions logging is on.
                    if (S_LogAllIons == true)
                        {
                        LogAllIonsStatus(new List<string>() { "===========================================================================" });
                        if (CpdAllIonsBinMap[i].bUseReferenceIon == true)
                            {
                            StringBuilder sb = new StringBuilder("Compound ");
                            sb.AppendFormat("{0} Use ReferenceIon; From Lib RT = {1}", CpdAllIonsBinMap[i].cpd.CompoundNumber,
                                CpdAllIonsBinMap[i].dbRT);
                            LogAllIonsStatus(new List<string>() { sb.ToString() });
                            if (pkList.Count > 0)
                                {
                                LogAllIonsStatus(new List<string>() { "List of peaks from all the frag ion EICs" });
                                LogMZAndPeakForClustering(pkList, string.Empty);
                                }
                            else
                                {
                                LogAllIonsStatus(new List<string>() { "No peak available from all the frag ion EICs" });
                                }
                            }
                        else
                            {
                            LogAllIonsStatus(new List<string>() { "Use Molecular ion...." });

                            }
                        }
                    //Check confirmed ion list if cannot find potential candidate.
                    if (CpdAllIonsBinMap[i].bUseReferenceIon == false)
                        {
                        // Molecular-ion mode qualifies fragments against the compound's own EIC
                        // and returns the number confirmed.
                        iNumCpdIonConfirmed = QualifywithMolecularIon(consolidatedfragIonList, CpdAllIonsBinMap[i].cpdEIC, CpdAllIonsBinMap[i].cpd);

                        }
                    else
                        {
                        // Clustering needs peaks and a library RT. Without them, results are
                        // written with zero confirmed ions and the compound skips spectrum
                        // attachment and its progress step.
                        if (pkList.Count == 0 || (double.IsNaN(CpdAllIonsBinMap[i].dbRT) == true))
                            {
                            this.UpdateFragResultList(CpdAllIonsBinMap[i], iNumCpdIonConfirmed, consolidatedfragIonList,
                                0);
                            continue;
                            }
                        else
                            {
                                if (S_LogAllIons == true)
                                    {
                                    LogAllIonsStatus(new List<string>() { "****** Begin Clustering ******" });

                                    }
                            // Clusters the pooled peaks around the library RT. The returned peaks
                            // carry a reference-ion mark and coelution scores.
                            List<MZAndPeak> pks = FindReferenceIonAndTargetPk(pkList, CpdAllIonsBinMap[i].dbRT);
                            if (S_LogAllIons == true)
                                {
                                LogAllIonsStatus(new List<string>() { "****** End Clustering ******" });

                                }
                            refIonAndPk = null;
                            if (pks != null)
                                {
                                // The first peak marked as the reference ion becomes the anchor.
                                refIonAndPk = pks.Where(item => item.bReferenceIon == true).ToList<MZAndPeak>().FirstOrDefault();
                                }
                            if (pks == null || refIonAndPk == null)
                                {
                                if (S_LogAllIons == true)
                                    {
                                    LogAllIonsStatus(new List<string>() { "No Ref Ion." });
                                    }
                                // Without an anchor, fragments are evaluated from the pooled peaks
                                // against the library RT instead.
                                this.UpdateFragmentResultsWORefIon(pkList, consolidatedfragIonList, CpdAllIonsBinMap[i].dbRT);
                                }
                            else
                                {
                                LogAllIonsStatus(new List<string>() { "Qualifying potential fragment ion candidates." });
                                // The anchor peak's center time is the retention time each
                                // fragment is compared with.
                                double refRetentionTime = refIonAndPk.pk.CenterX;

                                #region run the domino - RT diff and overlap, SN Ratio, coelution
                                for (int j = 0; j < consolidatedfragIonList.Count; j++)
                                    {
                                    // Fragments are matched to peaks by exact m/z equality, first
                                    // among the clustered peaks and then among all pooled peaks.
                                    // The first match is used, and a fragment with no match is
                                    // left as is.
                                    var maxHits = pks.Where(item => item.mz == consolidatedfragIonList[j].mz).ToList();
                                    if (maxHits == null || maxHits.Count() == 0)
                                        {
                                        maxHits = pkList.Where(item => item.mz == consolidatedfragIonList[j].mz).ToList();
                                        if (maxHits == null || maxHits.Count() == 0)
                                            {
                                            continue;
                                            }
                                        }
                                    this.UpdateFragResultDetails(
                                        consolidatedfragIonList[j], maxHits[0]);
                                    // A fragment marked as the reference ion gets a note and its
                                    // EIC is tagged as an all-ion qualifier.
                                    if (consolidatedfragIonList[j].referenceIon)
                                        {
                                        consolidatedfragIonList[j].notes = BaseUtilities.GetResourceString("AllIons_ReferenceIon", true);
                                        consolidatedfragIonList[j].fragCoreEic.Description.ChromSubType = ChromSubType.AllIonQualifierIon;
                                        }
                                    // Confirmation is a chain of tests: RT within tolerance of the
                                    // anchor, peak overlap with the anchor, S/N, and coelution
                                    // score. Only fragments passing every test add to the count.
                                    if (CheckRTDiff(consolidatedfragIonList[j], refRetentionTime) == true &&
                                        OverLapWithAnchorPeak(consolidatedfragIonList[j], refIonAndPk.pk) == true
                                        )
                                        {
                                        if (CheckSNRatio(consolidatedfragIonList[j]) == true)
                                            {
                                            // The clustered peak's coelution score is copied onto
                                            // the fragment before the score filter reads it.
                                            consolidatedfragIonList[j].coelutionScore = maxHits[0].coelutionScore;
                                            if (FilterWithCoelutionScore(consolidatedfragIonList[j]))
                                                {
                                                iNumCpdIonConfirmed++;
                                                }
                                            }
                                        }
                                    }
                                #endregion
                                }
                            }
                        }
                    //Find given average coelution score
                    double avgConelutionScore = CalculateAvgCoelutionScore(consolidatedfragIonList);

                    #region OptimalCE
                    // The optimal collision energy or fragmentor voltage is looked up only for
                    // all-ions data and only for confirmed fragments.
                    if (m_fbfp.bAllIonsData == true)
                        {
                        foreach (FragIonProcessInfo fragIonProcessInfo in consolidatedfragIonList)
                            {
                            if (fragIonProcessInfo.ionConfirmed == true)
                                {
                                FindOptimalCEorFV(filterMap, fragIonProcessInfo);
                                }
                            }
                        }
                    #endregion

                    // Writes fragment details and a result list onto the compound. The returned
                    // list reports whether the parent compound counts as confirmed.
                    IFragAllIonsResultList frIonsList = this.UpdateFragResultList(CpdAllIonsBinMap[i], iNumCpdIonConfirmed, consolidatedfragIonList, avgConelutionScore);

                    if (frIonsList.ParentCpdConfirmed)
                        {
                        if (m_fbfp.bMolecularIonOptional == true)
                            {
                            // With an optional molecular ion, a confirmed compound takes its
                            // start, end and retention time from the anchor peak.
                            CpdAllIonsBinMap[i].cpd.StartTime = refIonAndPk.pk.StartX;
                            CpdAllIonsBinMap[i].cpd.EndTime = refIonAndPk.pk.EndX;
                            CpdAllIonsBinMap[i].cpd.RetentionTime = refIonAndPk.pk.CenterX;
                            }
                        if ((m_fbfp.bMolecularIonOptional == true)
                            && (m_fbfp.ReortAllCpds_Original == false))
                            {
                            // Confirmed compounds are renumbered in order of confirmation; for
                            // example, confirmed compounds 0, 3 and 5 become 1, 2 and 3 in
                            // rvMolIon.
                            CpdAllIonsBinMap[i].cpd.CompoundNumber = ++iCnt;
                            rvMolIon.CpdResultList.Add(rv.CpdResultList[i]);
                            }
                        }
                    //release peak which are after chrom filtering.
                    foreach (FragIonProcessInfo fragIonProcessInfo in consolidatedfragIonList)
                        {
                        // Fragments with a target peak index get their peak lists trimmed around
                        // that peak, passing true for unconfirmed ions and false for confirmed
                        // ones.
                        if (fragIonProcessInfo.targetPkIndex != -1)
                            {
                            if (fragIonProcessInfo.ionConfirmed)
                                {
                                this.EmptyNonCoreTargetPeak(fragIonProcessInfo.chromPkList as IChromPeakList, fragIonProcessInfo.targetPkIndex, false);
                                }
                            else
                                {
                                this.EmptyNonCoreTargetPeak(fragIonProcessInfo.chromPkList as IChromPeakList, fragIonProcessInfo.targetPkIndex, true);
                                }
                            }
                        }
                    //extractHighEnergy.
                    if (CpdAllIonsBinMap[i].HESpectrum == null)
                        {
                        // A high-energy spectrum is extracted for the compound when none was
                        // supplied with its fragment ions.
                        CpdAllIonsBinMap[i].HESpectrum = this.ExtractMSSpectrumForHEnergy(CpdAllIonsBinMap[i].cpd);
                        }
                    // Spectrum coloring and clean spectrum extraction run only when at least one
                    // fragment was confirmed.
                    if ((consolidatedfragIonList.Count != 0) && (iNumCpdIonConfirmed > 0))
                        {
                        ColorFragmentIonsInSpectrum(CpdAllIonsBinMap[i].HESpectrum, consolidatedfragIonList);
                        IMassSpectrum cleanHeSpec = null;

                        try
                            {
                            cleanHeSpec =
                            ExtractCleanHighESpectrum(CpdAllIonsBinMap[i].HESpectrum, CpdAllIonsBinMap[i].cpd, CpdAllIonsBinMap[i].cpd.IonPolarity, consolidatedfragIonList);
                            }
                        catch (Exception)
                            {
                            // A failed clean spectrum extraction is not fatal: the compound index
                            // is written to the console and no clean spectrum is added.
                            System.Console.WriteLine("compound i = " + i);
                            }
                        if (cleanHeSpec != null)
                            {
                            rv.CpdResultList[i].FxDataList.Add(cleanHeSpec);
                            }
                        }

                    // The high-energy spectrum is attached for every compound that reaches this
                    // point, after the clean spectrum when one exists.
                    rv.CpdResultList[i].FxDataList.Add(CpdAllIonsBinMap[i].HESpectrum);
                    // A cancel stops after the current compound has been fully stored, without its
                    // progress step.
                    if (m_cancelIndicator.Cancel == true)
                        {
                        break;
                        }
                    // Progress for this compound is credited only after its results and spectra
                    // are stored.
                    progressPct += adjProgPctQual;
                    if (S_LogAllIons == true)
                        {
                        List<double> confirmedIons = new List<double>();
                        foreach (FragIonProcessInfo fragIonProcessInfo in consolidatedfragIonList)
                            {
                            if (fragIonProcessInfo.ionConfirmed)
                                {
                                confirmedIons.Add(fragIonProcessInfo.mz);
                                }
                            }
                        if (confirmedIons.Count > 0)
                            {
                            this.LogQualifiedFragmentIons(confirmedIons);
                            }
                        else
                            {
                            LogAllIonsStatus(new List<string>() { "no ions qualified" });
                            }
                        }
                    } //end of for (int i = 0; (i < rv.CpdResultList.Count); i++)

                    // The confirmed-only list replaces rv only when the molecular ion is optional
                    // and not all compounds are to be reported.
                    if (m_fbfp.bMolecularIonOptional == true)
                    {
                        if(m_fbfp.ReortAllCpds_Original == false)
                        return rvMolIon;
                    }
                return rv;
                #endregion
                }
            catch (Exception)
                {
                throw;
                }


            }

        /// <summary>
        /// Update AllIon results
        /// </summary>
        /// <param name="allIonsBin"></param>
        /// <param name="numConfirmedIon"></param>
        /// <param name="consolidatedfragIonList"></param>
        private IFragAllIonsResultList UpdateFragResultList(AllionsCpdBin allIonsBin, int numConfirmedIon, List<FragIonProcessInfo> consolidatedfragIonList, double avgCoelutionScore)
            {
            // Confirmed and unconfirmed fragment details are first written into the compound's
            // fragment details.
            this.UpdateCpdFragDetails(consolidatedfragIonList, allIonsBin.cpdFbFDetails.CpdFragDetails);
            IFragAllIonsResultList frIonsList = this.MakeFragResultListAndUpdateCpd(allIonsBin.cpd, consolidatedfragIonList, numConfirmedIon, avgCoelutionScore);

            // The result list is attached to the compound as well as returned, so the caller can
            // test ParentCpdConfirmed.
            allIonsBin.cpd.ResultList.Add(frIonsList);
            return frIonsList;
            }
        }
}
