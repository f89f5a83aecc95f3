/*
 * Finds compounds in data-dependent MS/MS acquisitions. It clusters the MS/MS scans' precursor m/z
 * values per polarity, groups each cluster's scans by retention time into compounds, merges close
 * neighbours and drops masses that recur too often at low intensity. FindCompounds runs that
 * pipeline and can keep only compounds whose product spectra contain the requested fragment or
 * neutral-loss windows. It then trims the survivors, numbers them in retention-time order and
 * attaches ECCs, MS spectra, MS/MS spectra and EICs through the Add*ToCompounds methods.
 * GetCpdDataObjects reuses those extraction methods for one stored compound, switching the data
 * access to minutes and zero delay for the duration. The extraction methods read instance state
 * set by their caller (parameter values, cancel indicator, background spectra), so they run only
 * after FindCompounds or GetCpdDataObjects has assigned it, and each returns true only when
 * cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FindCpdsAutoMsMs : IFindCompounds, IInterruptAlgorithm
    {
        #region algorithm information
        /// <summary>
        /// Created on first read and then shared by every instance. It is stamped into the
        /// processing history of ECCs, MS spectra and fragment-matched spectra, and its variation
        /// name becomes each compound's AlgorithmName.
        /// </summary>
        static IAlgorithmInfo m_algoInfo;

        private static IAlgorithmInfo PartialAlgorithmInfo
        {
            get
            {
                // Built once with an empty parameter list; later reads return the same object.
                if (m_algoInfo == null)
                {
                    m_algoInfo = new AlgorithmInfo("Find Compound", BaseUtilities.GetResourceString("AutoMsMs", true), "1.0.0.0", "Agilent Technologies, Inc.", new List<IParameterSet>());
                }
                return m_algoInfo;
            }
        }

        /// <summary>
        /// Second description that differs only by marking spectrum extraction across all collision
        /// energies. AddMsMsToCompounds passes it when MS/MS spectra are averaged over collision
        /// energy, and PartialAlgorithmInfo otherwise.
        /// </summary>
        static IAlgorithmInfo m_algoInfoAvgCe = null;

        // Use this one for average over CE
        private static IAlgorithmInfo PartialAlgorithmInfoAvgCe
        {
            get
            {
                if (m_algoInfoAvgCe == null)
                {
                    m_algoInfoAvgCe = new AlgorithmInfo("Find Compound", BaseUtilities.GetResourceString("AutoMsMs", true), "1.0.0.0", "Agilent Technologies, Inc.", new List<IParameterSet>(), SpectrumExtractDetails.AcrossAllCollisionEnergy);
                }
                return m_algoInfoAvgCe;
            }
        }

        #endregion

        #region static method for setting parameter to defaults

        public static void SetToAlgorithmDefaults(IParameterSet pset)
        {
        }
        #endregion

        /// <summary>
        /// Callers can use this to offer the algorithm only for files with data-dependent scan
        /// records, which FindCompounds reads through GetDataDependentScanInfo.
        /// </summary>
        public static bool IsAlgorithmApplicableForData(IDataAccess dataFile)
        {
            // Is applicable for data that has been acquired in DDA mode
            return dataFile.IsDataDependentScanInfoPresent();
        }

        // Variables frequently needed locally that are defined in the parameter set go here:
        private bool m_doEIC;
        /// <summary>
        /// These flags are copied from the parameter set in FindCompounds. Each one enables one
        /// extraction stage and also adds that stage's weight to the progress total.
        /// </summary>
        private bool m_doECC;
        private bool m_doMS;
        private bool m_doMSMS;
        /// <summary>
        /// True when MS/MS spectra are averaged across collision energies. FindCompounds sets it to
        /// the inverse of ExtractMsMsSpectrumPerCE; GetCpdDataObjects resets it from its result
        /// options and the requested object type.
        /// </summary>
        private bool m_averageMsMsOverAllCe;
        /// <summary>
        /// Absolute m/z window used by MergeGroupsWithinMzTolerance when joining compounds whose
        /// first precursors lie close together.
        /// </summary>
        private double m_mzTolerance;
        private double m_eicWidth;
        /// <summary>
        /// Parts-per-million expansion with two uses: doubled, it is the width of single-precursor
        /// ECC m/z ranges; undoubled, it is the half-width of EIC mass windows, with a 0.0005 m/z
        /// floor.
        /// </summary>
        private double m_eicExpansion;
        private bool m_doIntegrate;
        /// <summary>
        /// A mass shared by more than m_maxBgCpdCount compounds is treated as background. Of those
        /// compounds, the ones whose MaxTic is below m_bgCpdThreshold are removed.
        /// </summary>
        private long m_maxBgCpdCount;
        private double m_bgCpdThreshold;
        /// <summary>
        /// Next compound number to hand out. Numbers run consecutively from FirstCompoundNumber in
        /// retention-time order, and the last one used is reported as MaxUsedGroupNumber.
        /// </summary>
        private int m_nextCpdNumber;
        private string m_analysisFile;
        IDataAccess m_dataAccess;
        IPSetFindCpdsAutoMsMs m_PSetAutoMSMS;
        /// <summary>
        /// Background spectra subtracted from MS spectra and fragment-match spectra. It is assigned
        /// only when the background source is MS background and the parameters carry spectra;
        /// otherwise it keeps any value from an earlier call.
        /// </summary>
        IMassSpectrum[] m_BackgroundSpectra;
        /// <summary>
        /// True when the supplied time-range filter has at least one range with Start below End.
        /// User time ranges are applied only in that case.
        /// </summary>
        bool m_timeRangeisValid;
        // new parameters related to Fragment mass.   
        private bool m_UseFragmentFilter;
        private MassFilterType m_MassFilter;
        /// <summary>
        /// One window per fragment mass or neutral-loss value, built by SetWindowFilter.
        /// MatchFragmentMassAndAdd tests product spectra against these windows.
        /// </summary>
        RangeCollection m_windowFilters;
        /// <summary>
        /// Polled between compounds by every extraction stage. FindCompounds reads it before doing
        /// any work, so it must be assigned through CancelIndicator beforehand.
        /// </summary>
        private CancelIndicator m_cancelIndicator;
        /// <summary>
        /// Clone of the user time ranges, converted to minutes with the device delay applied. It is
        /// null when no valid, enabled ranges exist, and then every compound passes the time check.
        /// </summary>
        private RangeCollection m_UserSelectedTimeRanges;
        /// <summary>
        /// Optional factory for each compound's data list; PrepareForObjectExtraction falls back to
        /// a plain CoreList when it is null.
        /// </summary>
        private ICreateFXDataList m_fxDataCoreListCreator;
        /// <summary>
        /// Cached product-ion TIC of the file named in m_dataFile. AddECCToCompounds rereads it
        /// only when nothing is cached or the file name differs.
        /// </summary>
        private IMSChromatogram m_sampleTic;
        private string m_dataFile;

        ICreateFXDataList IFindCompounds.FXDataCoreListCreator
        {
            get
            {
                return m_fxDataCoreListCreator;
            }
            set
            {
                m_fxDataCoreListCreator = value;
            }
        }

        // Methods implementing IFindCompounds interface:
        IFindCpdResults IFindCompounds.FindCompounds(IFindCompoundsParameters findParameters)
        {
            // Returned with no compound list when the run is cancelled before or during
            // extraction.
            IFindCpdResults results = new FindCpdResults();

            // Only the auto MS/MS parameter type is accepted; null or any other
            // IFindCompoundsParameters ends in an ArgumentException.
            FindCpdsAutoMsMsParameters autoMsMsParameters = findParameters as FindCpdsAutoMsMsParameters;
            if (autoMsMsParameters == null)
            {
                throw new ArgumentException("Auto MSMs parameters is null");
            }

            IPSetExcludeMass excludeMzRanges = autoMsMsParameters.ExcludedMasses;

            m_PSetAutoMSMS = autoMsMsParameters.FindCpdParameters;

            if (m_PSetAutoMSMS == null)
            {
                throw new ArgumentException("Parameter Set for Auto -MSMS not found");
            }

            // The values the helper methods need are copied into fields here, so the later stages
            // never read the parameter set for them.
            m_eicWidth = m_PSetAutoMSMS.MinimumEicWidth;
            m_eicExpansion = m_PSetAutoMSMS.EicMzExpansion;
            m_doIntegrate = m_PSetAutoMSMS.IntegrateEic;
            m_doEIC = m_PSetAutoMSMS.GenerateMsChrom;
            m_doECC = m_PSetAutoMSMS.GenerateMsMsChrom;
            m_doMS = m_PSetAutoMSMS.GenerateMsSpectra;
            m_doMSMS = m_PSetAutoMSMS.GenerateMsMsSpectra;
            m_averageMsMsOverAllCe = !m_PSetAutoMSMS.ExtractMsMsSpectrumPerCE;

            m_mzTolerance = m_PSetAutoMSMS.MzTolerance;
            m_maxBgCpdCount = m_PSetAutoMSMS.MaxBackgroundCount;
            m_bgCpdThreshold = m_PSetAutoMSMS.BackgroundThresholdMultiplier;

            // new  parameters
            m_UseFragmentFilter = m_PSetAutoMSMS.UseFragmentMass;
            m_MassFilter = m_PSetAutoMSMS.MassFilter;

            // Rebuilt on every call. SetWindowFilter only appends, so a fresh collection keeps
            // windows from an earlier call from carrying over.
            m_windowFilters = new RangeCollection();              // these are used instead of the mass filter.

            // Every mass filter type other than FragmentMass builds the windows from the
            // neutral-loss values.
            if (m_PSetAutoMSMS.MassFilter == MassFilterType.FragmentMass)
            {
                SetWindowFilter(m_PSetAutoMSMS.FragmentMass);
            }
            else
            {
                SetWindowFilter(m_PSetAutoMSMS.NeutralLoss);
            }

            m_dataAccess = autoMsMsParameters.DataAccess;
            if (m_dataAccess == null)
            {
                throw new ArgumentException("Input parameter m_dataAccess is null.");
            }
            // Get the ms delay time
            double msDeviceDelay;
            // A file without a delay counts as zero. The delay is subtracted from compound RT
            // spans before they are checked against the user time ranges.
            bool initMSDeviceDelay = m_dataAccess.GetMsDeviceDelayTime(out msDeviceDelay);
            if (!initMSDeviceDelay)
            {
                msDeviceDelay = 0; // if there is no delay for the data.
            }

            IPSetRangeCollection timeRangeFilters = autoMsMsParameters.TimeRangeFilters;
            m_timeRangeisValid = false;
            if (timeRangeFilters != null)
            {
                m_timeRangeisValid = IsValidRangeCollection(timeRangeFilters.Ranges);
            }

            m_UserSelectedTimeRanges = null;
            // The ranges are cloned first because ConvertUserSelectedTimeRanges rewrites them in
            // place to minutes.
            if (m_timeRangeisValid && timeRangeFilters.UseRanges)
            {
                m_UserSelectedTimeRanges = timeRangeFilters.Ranges.Clone();
                ConvertUserSelectedTimeRanges(m_UserSelectedTimeRanges, m_dataAccess);
            }
            // With MS background chosen, the supplied spectra replace m_BackgroundSpectra. If MS
            // spectra are requested and the array is empty, a user message is thrown.
            if (m_PSetAutoMSMS.BackgroundSource == BackgroundSourceType.UseMsBackground)
            {
                // need to load the background spectra
                if (autoMsMsParameters.BackgroundSpectrum != null)
                {
                    m_BackgroundSpectra = autoMsMsParameters.BackgroundSpectrum;

                    if (m_doMS)
                    {
                        if ((m_BackgroundSpectra == null) || (m_BackgroundSpectra.Length == 0))
                        {
                            FindCpdsUtilities.ThrowUserMessage(FindCpdsMessages.Msg_NoMsBackgroundSpectrum, null);
                        }
                    }
                }
            }

            m_nextCpdNumber = autoMsMsParameters.FirstCompoundNumber;
            m_analysisFile = autoMsMsParameters.AnalysisFileName;

            double overallPctComplete = 0.0;
            double pctCompleteStageBase = 0.0;
            int intPctCompleted = 0;

            // Reading Cancel here requires m_cancelIndicator to have been set through the
            // CancelIndicator property.
            if (m_cancelIndicator.Cancel)
            {
                return results;
            }

            this.NotifyAlgorithmProgress(ProgressStage.Initialization, STR_START, intPctCompleted);

            // We will arrange for progress % to go from 0 to 100
            // Individual stages may take up differing amount of the full progress
            // Weight them relative to each other here:

            double pctForInit = 10.0;
            // Share of the initialization weight, in percent, used by the precursor-list
            // sub-steps. It runs 10, 22, 34, 50, 62, 74, 90 and finally 100.
            double pctForPrecursorList;

            double pctForExtractEcc = 10.0;
            double pctForMatchingFragment = 20.0;

            double pctForMsMsExtraction = 25.0;

            double pctForMsExtraction = 10.0;

            double pctForEicExtraction = 25.0;

            // Initialization always counts, and each enabled stage adds its weight. With every
            // stage enabled the total is 10+10+25+10+25+20 = 100, so nothing changes. With only
            // EICs it is 35, so initialization scales to about 28.6 and EIC extraction to about
            // 71.4.
            double totalRelativePct = pctForInit;

            if (m_doECC)
            {
                totalRelativePct += pctForExtractEcc;
            }

            if (m_doMSMS)
            {
                totalRelativePct += pctForMsMsExtraction;
            }
            if (m_doMS)
            {
                totalRelativePct += pctForMsExtraction;
            }
            if (m_doEIC)
            {
                totalRelativePct += pctForEicExtraction;
            }

            if (m_UseFragmentFilter)
            { 
                totalRelativePct += pctForMatchingFragment;
            }

            // Rescales the weights so the enabled stages add up to 100. Disabled stages are scaled
            // too, but their weight is never added to the running base.
            pctForInit *= 100.0 / totalRelativePct;
            pctForExtractEcc *= 100.0 / totalRelativePct;
            pctForEicExtraction *= 100.0 / totalRelativePct;
            pctForMsExtraction *= 100.0 / totalRelativePct;
            pctForMsMsExtraction *= 100.0 / totalRelativePct;
            pctForMatchingFragment *= 100.0 / totalRelativePct;
            // Don't need to rescale pctForPrecursorList.

            overallPctComplete = 0;
            pctCompleteStageBase = overallPctComplete;

            // All data-dependent scan records; both polarities are selected from this one
            // collection.
            IBdaMsScanRecordCollection ddScanInfo = m_dataAccess.GetDataDependentScanInfo();

            // make parameters groups for the positive and negative ion modes.
            CpdGroup positiveIonGroup = new CpdGroup();
            positiveIonGroup.TicThreshold = m_PSetAutoMSMS.AbundanceThresholdPositive;

            CpdGroup negativeIonGroup = new CpdGroup();
            negativeIonGroup.TicThreshold = m_PSetAutoMSMS.AbundanceThresholdNegative;

            InitializeUniquePrecursorIons(ddScanInfo, IonPolarity.Positive, excludeMzRanges, positiveIonGroup);
            InitializeUniquePrecursorIons(ddScanInfo, IonPolarity.Negative, excludeMzRanges, negativeIonGroup);

            // When neither polarity has a precursor, the run stops with a user message instead of
            // returning empty results.
            if (positiveIonGroup.UniquePrecursorList.Count == 0 && negativeIonGroup.UniquePrecursorList.Count == 0)
            {
                FindCpdsUtilities.ThrowUserMessage(FindCpdsMessages.Msg_NoMzOfInterest, null);
            }

            pctForPrecursorList = 10.0;
            // Progress within the initialization share. For example, with pctForInit 28.6 and 10%
            // of it done, 2.86 rounds to 3.
            overallPctComplete = pctCompleteStageBase + pctForInit * pctForPrecursorList / 100.0;
            intPctCompleted = (int)(overallPctComplete + 0.5);
            this.NotifyAlgorithmProgress(ProgressStage.Extraction, STR_GET_PRECURSOR_LIST, intPctCompleted);

            double rtWindow = m_PSetAutoMSMS.RetentionTimeWindow;
            // The order matters. Grouping builds compounds from the clusters, merging then joins
            // compounds, and background removal finally counts compounds by their merged precursor
            // lists.
            GroupScansIntoCompounds(ddScanInfo, positiveIonGroup, IonPolarity.Positive, rtWindow, m_UserSelectedTimeRanges, (double)msDeviceDelay);
            pctForPrecursorList += 12.0;
            overallPctComplete = pctCompleteStageBase + pctForInit * pctForPrecursorList / 100.0;
            intPctCompleted = (int)(overallPctComplete + 0.5);
            this.NotifyAlgorithmProgress(ProgressStage.Extraction, STR_GET_PRECURSOR_LIST, intPctCompleted);

            MergeGroupsWithinMzTolerance(positiveIonGroup, m_mzTolerance, rtWindow);
            pctForPrecursorList += 12.0;
            overallPctComplete = pctCompleteStageBase + pctForInit * pctForPrecursorList / 100.0;
            intPctCompleted = (int)(overallPctComplete + 0.5);
            this.NotifyAlgorithmProgress(ProgressStage.Extraction, STR_GET_PRECURSOR_LIST, intPctCompleted);

            RemoveBackgroundCompounds(positiveIonGroup);
            pctForPrecursorList += 16.0;
            overallPctComplete = pctCompleteStageBase + pctForInit * pctForPrecursorList / 100.0;
            intPctCompleted = (int)(overallPctComplete + 0.5);
            this.NotifyAlgorithmProgress(ProgressStage.Extraction, STR_GET_PRECURSOR_LIST, intPctCompleted);

            GroupScansIntoCompounds(ddScanInfo, negativeIonGroup, IonPolarity.Negative, rtWindow, m_UserSelectedTimeRanges, (double)msDeviceDelay);
            pctForPrecursorList += 12.0;
            overallPctComplete = pctCompleteStageBase + pctForInit * pctForPrecursorList / 100.0;
            intPctCompleted = (int)(overallPctComplete + 0.5);
            this.NotifyAlgorithmProgress(ProgressStage.Extraction, STR_GET_PRECURSOR_LIST, intPctCompleted);

            MergeGroupsWithinMzTolerance(negativeIonGroup, m_mzTolerance, rtWindow);
            pctForPrecursorList += 12.0;
            overallPctComplete = pctCompleteStageBase + pctForInit * pctForPrecursorList / 100.0;
            intPctCompleted = (int)(overallPctComplete + 0.5);
            this.NotifyAlgorithmProgress(ProgressStage.Extraction, STR_GET_PRECURSOR_LIST, intPctCompleted);

            RemoveBackgroundCompounds(negativeIonGroup);
            pctForPrecursorList += 16.0;
            overallPctComplete = pctCompleteStageBase + pctForInit * pctForPrecursorList / 100.0;
            intPctCompleted = (int)(overallPctComplete + 0.5);
            this.NotifyAlgorithmProgress(ProgressStage.Extraction, STR_GET_PRECURSOR_LIST, intPctCompleted);

            // A storage type is chosen once per polarity and copied to every compound of that
            // polarity. Later spectrum and chromatogram reads use it.
            bool usingIn4SampleMode = true;

            // Determine TIC storage type for the compounds of each polarity.

            if (positiveIonGroup.Compounds.Count > 0)
            {
                {
                    DesiredMSStorageType sampleIONPositiveStorageType;                    

                    IMSChromatogram msChrom=null;
                    sampleIONPositiveStorageType=FindCpdsUtilities.GetStorageTypeToUse(m_dataAccess, IonPolarity.Positive, usingIn4SampleMode,
                        MSLevel.Undefined, out msChrom);

                    foreach (CpdInfo cpd in positiveIonGroup.Compounds)
                    {
                        cpd.CpdDetails.DesiredMSStorageType = sampleIONPositiveStorageType;
                        // Establishing initial membership list.
                        cpd.IncludeInCompoundList = true;
                    }
                }
            }

            if (negativeIonGroup.Compounds.Count > 0)
            {
                IMSChromatogram chrom;
                DesiredMSStorageType sampleIONNegativeStorageType;
                sampleIONNegativeStorageType = FindCpdsUtilities.GetStorageTypeToUse(m_dataAccess, IonPolarity.Negative, 
                    usingIn4SampleMode, MSLevel.Undefined, out chrom);

                foreach (CpdInfo cpd in negativeIonGroup.Compounds)
                {
                    cpd.CpdDetails.DesiredMSStorageType = sampleIONNegativeStorageType;
                    // Establishing initial membership list.
                    cpd.IncludeInCompoundList = true;
                }
            }

            // Positive compounds come first and negative ones after; the retention-time sort below
            // replaces this order.
            List<CpdInfo> cpds = new List<CpdInfo>();

            if (positiveIonGroup.Compounds != null && positiveIonGroup.Compounds.Count > 0)
            {
                cpds.AddRange(positiveIonGroup.Compounds);
            }
            if (negativeIonGroup.Compounds != null && negativeIonGroup.Compounds.Count > 0)
            {
                cpds.AddRange(negativeIonGroup.Compounds);
            }

            // Fill out Compound objects, and prepare for extraction
            pctForPrecursorList = 100.0;
            overallPctComplete = pctCompleteStageBase + pctForInit * pctForPrecursorList / 100.0;
            intPctCompleted = (int)(overallPctComplete + 0.5);
            this.NotifyAlgorithmProgress(ProgressStage.Extraction, STR_GET_PRECURSOR_LIST, intPctCompleted);

            // CreateCompoundObjects needs the final merged scan lists. PrepareForObjectExtraction
            // then gives each compound an empty data list and the precursor m/z range that all
            // extraction stages use.
            CreateCompoundObjects(cpds, m_dataAccess);
            PrepareForObjectExtraction(cpds);

            pctCompleteStageBase = overallPctComplete;

            // this is another filter we apply now before the member spectra are acquired.
           
            if (m_UseFragmentFilter)
            {
                // Adds the matched product spectrum to each compound that passes and marks the
                // others through IncludeInCompoundList.
                MatchFragmentMassAndAdd(cpds, m_dataAccess, pctCompleteStageBase, pctForMatchingFragment);
           
                int origCount = cpds.Count;
                // Walks backwards so that RemoveAt does not shift entries still to be checked.
                for (int i = origCount; i > 0; i--)
                {
                    if (!cpds[i - 1].IncludeInCompoundList)
                    {
                        cpds.RemoveAt(i - 1);
                    }
                }

                pctCompleteStageBase += pctForMatchingFragment;
            }

            int newCpdCount = cpds.Count;
            // Trimming happens after fragment filtering, so the limit applies only to compounds
            // that passed it.
            if (m_PSetAutoMSMS.LimitCompounds && newCpdCount > m_PSetAutoMSMS.MaxCompounds)
            {
                // Sort secondarily by MS/MS intensity, and trim the rejects so that the results will include as many
                // of the strongest MS/MS as possible.
                cpds.Sort(new CpdInfoComparerMsMsTic());
                // The comparer sorts ascending by largest MS/MS TIC, so reversing puts the
                // strongest first and RemoveRange keeps the MaxCompounds strongest. For example,
                // MaxCompounds 2 with max TICs 5, 9 and 7 keeps 9 and 7.
                cpds.Reverse();
                long sizeDownTo = m_PSetAutoMSMS.MaxCompounds;
                // Guards the cast of the long limit to int before it is used as an index.
                if (sizeDownTo < int.MaxValue)
                {
                    int sizeTo = (int)sizeDownTo;
                    cpds.RemoveRange(sizeTo, cpds.Count - sizeTo);
                }
            }
            // Sort the compounds by retention time
            cpds.Sort(new CpdInfoComparerRT());

            // Numbers follow retention-time order. For example, FirstCompoundNumber 5 and three
            // compounds give 5, 6 and 7, and MaxUsedGroupNumber becomes 7. Both the CpdInfo and
            // its Compound get the number.
            for (int i = 0; i < cpds.Count; i++)
            {
                cpds[i].CompoundNumber = m_nextCpdNumber++;
                cpds[i].Compound.CompoundNumber = cpds[i].CompoundNumber;
            }

            // Each Add* stage returns true only when cancelled. Once it is true, the remaining
            // stages are skipped and the result list is left unset.
            bool ExtractSpecificObject = false;

            // Extract all requested data:

            if (m_doECC)
            {
                ExtractSpecificObject = AddECCToCompounds(cpds, m_dataAccess, pctCompleteStageBase, pctForExtractEcc);
                pctCompleteStageBase += pctForExtractEcc;
            }                              

            if (m_doMS && !ExtractSpecificObject)
            {
                ExtractSpecificObject = AddMSToCompounds(cpds, m_dataAccess, pctCompleteStageBase, pctForMsExtraction);
                pctCompleteStageBase += pctForMsExtraction;
            }

            // With the fragment filter on, every kept compound already holds the matched product
            // spectrum from MatchFragmentMassAndAdd, so MS/MS extraction is skipped.
            if (m_doMSMS && !ExtractSpecificObject &&!m_UseFragmentFilter)
            {
                ExtractSpecificObject = AddMsMsToCompounds(cpds, m_dataAccess, pctCompleteStageBase, pctForMsMsExtraction);
                pctCompleteStageBase += pctForMsMsExtraction;
            }

            if (m_doEIC && !ExtractSpecificObject)
            {
                ExtractSpecificObject = AddEICToCompounds2(cpds, m_dataAccess, pctCompleteStageBase, pctForEicExtraction);
                pctCompleteStageBase += pctForEicExtraction;
            }

            
            // Results are filled in only when no stage reported cancellation.
            if (!ExtractSpecificObject)
            {
                ICoreList<ICpdResult> memberIFXs = new CoreList<ICpdResult>();
                for (int i = 0; i < cpds.Count; i++)
                {
                    IChromatogram ticChrom = null;
                    int compoundChromNumber = -1;
                    CpdInfo cpd = cpds[i];
                    // Each result carries a null TIC and -1 as its chromatogram number.
                    memberIFXs.Add(new CpdResult(cpd.Compound, cpd.FxDataList, ticChrom, compoundChromNumber));
                }

                results.MaxUsedGroupNumber = m_nextCpdNumber - 1;
                results.GrpRawSpectra = null; // no overall raw spectrum for automsms.
                results.OverallChromatograms = null; // no other chromatograms for this algorithm.
                results.CpdResultList = memberIFXs;

                NotifyAlgorithmProgress(ProgressStage.Extraction, STR_DONE, 100);
            }
            
            return results;
        }

        /// <summary>
        /// Extracts the requested data objects for a single compound.
        /// </summary>
        List<IFXData> IFindCompounds.GetCpdDataObjects(ICompound compound, ICpdDetails details, CpdDataObjectType type, IDataAccess dataAccess, IParameterSet resultOptions)
        {
            #region stuff for setting up other parameters
            // Any particular slice type that we want as a member spectrum?
            bool isECCRequested = (((int)type & (int)CpdDataObjectType.EIC) > 0);
            // Each request is a bit test on the type flags, so several object types can be asked
            // for in one call.
            bool isTICRequested = (((int)type & (int)CpdDataObjectType.TIC) > 0);
            bool isMSRequested = (((int)type & (int)CpdDataObjectType.MS) > 0);
            // Any of the three MS/MS flags asks for product spectra; whether they are averaged is
            // decided below.
            bool isMsMsRequested = (
                ((int)type & (int)CpdDataObjectType.MSMS) > 0 ||
                ((int)type & (int)CpdDataObjectType.MSMSAVGOVERCE) > 0 ||
                ((int)type & (int)CpdDataObjectType.MSMSEACHCE) > 0);

            // Averaging is the default. Result options of the auto MS/MS parameter type override
            // it, and an explicit MSMSAVGOVERCE or MSMSEACHCE flag overrides both; AVGOVERCE wins
            // when both flags are set.
            m_averageMsMsOverAllCe = true;
            IPSetFindCpdsAutoMsMs defaultPset = resultOptions as IPSetFindCpdsAutoMsMs;
            if (defaultPset != null)
            {
                m_averageMsMsOverAllCe = !defaultPset.ExtractMsMsSpectrumPerCE;
            }
            if (isMsMsRequested)
            {
                if (((int)type & (int)CpdDataObjectType.MSMSAVGOVERCE) > 0)
                {
                    m_averageMsMsOverAllCe = true;
                }
                else if (((int)type & (int)CpdDataObjectType.MSMSEACHCE) > 0)
                {
                    m_averageMsMsOverAllCe = false;
                }
            }

            // Units and delay are switched for the extraction and restored at the end, which
            // leaves the data access as the caller had it.
            IPSetUnits origUnits = dataAccess.DataUnit;
            
            DeviceType deviceType = DeviceType.NoDevice;

            double msDeviceDelay;
            bool initMSDeviceDelay = dataAccess.GetMsDeviceDelayTime(out msDeviceDelay);
            bool unitsChanged = false;
            bool delayChanged = false;

            // Work in minutes
            if (origUnits.ChromXValueUnitType != DataUnit.Minutes)
            {
                // A clone is changed so that origUnits still holds the caller's units for the
                // restore at the end.
                IPSetUnits chromunits = origUnits.Clone();

                chromunits.ChromXValueUnitType = DataUnit.Minutes;
                dataAccess.SetUnitValue(chromunits);
                unitsChanged = true;
            }

            // A non-zero delay is set to zero on the MS device for the extraction. The extracted
            // objects are then shifted by msDeviceDelay, and the data access gets its delay back.
            if (msDeviceDelay != 0)
            {
                if (initMSDeviceDelay)
                {
                    deviceType = MsDeviceType(dataAccess);
                    int delayFlags = 1;
                    IPSetDeviceDelayInfo delayInfo = new PSetDeviceDelayInfo(deviceType, delayFlags, 0);
                    dataAccess.UpdateDelayInformation(delayInfo);
                    delayChanged = true;
                }
            }

            IUnitsConverter converter = dataAccess.AcquisitionMetaData;
            // Sets the converter's delay to zero and keeps the previous value, which
            // UnitConverterDelayRestore puts back at the end.
            double converterDelay = FXDataBase.UnitConverterDelayChange(ref converter, 0.0);

            #endregion

            if (compound == null || details == null)
            {
                throw new ArgumentNullException("Null ICompound or ICpdDetails in FindCpdsAutoMsMs");
            }
            if (dataAccess == null)
            {
                throw new ArgumentNullException("Null IDataAccess in FindCpdsAutoMsMs");
            }
            CpdDetailsAutoMsMs cpdDetails = details as CpdDetailsAutoMsMs;
            if (details.AlgorithmType != typeof(FindCpdsAutoMsMs) || cpdDetails == null)
            {
                throw new ArgumentException("Incorrect type of ICpdDetails for FindCpdsAutoMsMs");
            }
            // Details stored without a storage type get one for their polarity now, because every
            // read below needs it.
            if (cpdDetails.DesiredMSStorageType == DesiredMSStorageType.NotRelevant)
            {
                bool usingIn4SampleMode = true;
                IMSChromatogram chrom;
                cpdDetails.DesiredMSStorageType = FindCpdsUtilities.GetStorageTypeToUse(dataAccess, cpdDetails.Polarity, usingIn4SampleMode, MSLevel.Undefined, out chrom);
            }

            List<IFXData> returnList = new List<IFXData>();


            // Wraps the stored compound in a one-element list so the batch extraction methods can
            // be reused unchanged.
            CpdInfo cpdInfo = new CpdInfo();
            cpdInfo.Compound = compound;
            cpdInfo.CpdDetails = cpdDetails;

            List<CpdInfo> cpds = new List<CpdInfo>();
            cpds.Add(cpdInfo);

            PrepareForObjectExtraction(cpds); // needs doing, but sets the default need
                                              // for an extraction m/z range that might not
                                              // be ideal - it's the bounds of the compound's
                                              // ions.                
            m_cancelIndicator = new CancelIndicator();
            m_cancelIndicator.Cancel = false;
            m_doIntegrate = true;

            m_timeRangeisValid = false;

            if (isECCRequested)
            {
                // Progress starts of 0, 25, 50 and 75 give each requested object type a quarter of
                // the bar. A TIC request is served by EIC extraction.
                AddECCToCompounds(cpds, dataAccess, 0, 25.0);
            }
            if (isMSRequested)
            {
                AddMSToCompounds(cpds, dataAccess, 25.0, 25.0);
            }
            if (isMsMsRequested)
            {
                AddMsMsToCompounds(cpds, dataAccess, 50.0, 25.0);
            }
            if (isTICRequested)
            {
                AddEICToCompounds2(cpds, dataAccess, 75.0, 25.0);
            }

            // Restoring units and delay infomation.
            foreach (IFXData dataObject in cpdInfo.FxDataList)
            {
                // Objects are built in minutes with zero delay. Converting them back to the
                // caller's units and shifting them by the delay makes them match the caller's data
                // access settings.
                if (unitsChanged)
                {
                    ((FXDataBase)dataObject).ConvertUnits(origUnits, converter);
                }
                if (delayChanged)
                {
                    FXDataBase fxData = dataObject as FXDataBase;
                    if (fxData != null)
                    {
                        fxData.AdjustToDelay(msDeviceDelay);
                    }
                }
                returnList.Add(dataObject);
            }

            if (delayChanged)
            {
                dataAccess.UpdateDelayInformation(new PSetDeviceDelayInfo(deviceType, 1, msDeviceDelay));
            }
            if (unitsChanged)
            {
                dataAccess.SetUnitValue(origUnits);
            }
            FXDataBase.UnitConverterDelayRestore(converter, converterDelay);

            return returnList;
        }

        /// <summary>
        /// Returns the first MS device in the file's device table whose type flags mark it as a
        /// source. It returns NoDevice when there is no such device or dataAccess is null.
        /// GetCpdDataObjects uses the result to address its delay updates.
        /// </summary>
        private DeviceType MsDeviceType(IDataAccess dataAccess)
        {
            bool isSource = false;
            bool isMobile = false;

            DeviceType result = DeviceType.NoDevice;

            if (dataAccess != null)
            {
                IBDAFileInformation fileInfo = dataAccess.FileInformation;

                DataTable table = fileInfo.GetDeviceTable(StoredDataType.Ms);
                foreach (DataRow row in table.Rows)
                {
                    DeviceType dt = (DeviceType)row["Type"];
                    BaseUtilities.GetDeviceTypeFlags(dt, out isSource, out isMobile);
                    if (isSource)
                    {
                        result = dt;
                        break;
                    }
                }
            }
            return result;
        }

        #region cancel handling
        /// <summary>
        /// Must be set before FindCompounds, which reads Cancel without creating an indicator;
        /// GetCpdDataObjects replaces it with its own.
        /// </summary>
        public CancelIndicator CancelIndicator
        {
            get
            {
                return this.m_cancelIndicator;
            }
            set
            {
                this.m_cancelIndicator = value;
            }
        }
        #endregion

        #region progress handling
        /// <summary>
        /// Raised for each progress report made through NotifyAlgorithmProgress.
        /// </summary>
        public event ProgressEventHandler ProgressEvent;
        #endregion

        /// <summary>
        /// Builds m_windowFilters from the given m/z values using the single-m/z expansion mode: a
        /// fixed m/z width, a ppm width, or separate low and high widths. Any other mode adds no
        /// window, and every compound then fails fragment matching.
        /// </summary>
        private void SetWindowFilter(ICoreList<double> fragments)
        {
            foreach (double fragm in fragments)
            {
                double y = fragm;
                if (m_PSetAutoMSMS.SingleMzExpansionMode == SingleMzExpansionMode.MzUnitsWidth)
                {
                    CenterWidthRange c = null;
                    c = new CenterWidthRange(y, m_PSetAutoMSMS.SingleMzWidth);
                    m_windowFilters.Add(c);
                }
                else if (m_PSetAutoMSMS.SingleMzExpansionMode == SingleMzExpansionMode.PpmWidth)
                {
                    CenterWidthPpmRange g = null;
                    g = new CenterWidthPpmRange(y, m_PSetAutoMSMS.SinglePpmWidth);
                    m_windowFilters.Add(g);
                }
                else if (m_PSetAutoMSMS.SingleMzExpansionMode == SingleMzExpansionMode.AsymmetricMzUnits)
                {
                    AsymmetricRange a = null;
                    a = new AsymmetricRange(y, m_PSetAutoMSMS.AsymmetricMzWidthLow, m_PSetAutoMSMS.AsymmetricMzWidthHigh);
                    m_windowFilters.Add(a);
                }
            }
        }

        // this method is to see if any of the ions in the inclusion list is found to be true for a particular MSn scan.
        private bool MatchFragmentMassAndAdd(List<CpdInfo> cpds, IDataAccess dataAccess, double initialPctComplete, double pctForThisStage)
        {
            // Returns true only when cancelled; otherwise every compound is visited and its
            // IncludeInCompoundList is set from the match result.
            double previousPctComplete = initialPctComplete;
            // Held as a double so the progress fraction below divides in floating point.
            double saveCount = cpds.Count;

            IObjectMath2D subtractAlg = new ObjMath2D();
            // When the baseline is not adequately handled (i.e., if it has been stripped off)
            // TOF peak finding produces more reliable zero crossings at the peak edges.
            IPSetPeakFilter psetPeakFilter = new PSetMSPeakFilter();
            IPSetTofPeakFinder psetTOFPeakFinder = new PSetTofPeakFinder();

            // Uses the same peak-picking settings as AddMSToCompounds: at most 20 peaks, a height
            // floor of 1% of the largest peak, and a signal-to-noise cutoff. IsSpectrumValid also
            // uses this height percentage as its threshold.
            psetTOFPeakFinder.DoRestrictXRange = true;

            psetPeakFilter.MaximumPeakCount = 20;
            psetPeakFilter.PeakHeightPctThreshold = 1.0;
            psetPeakFilter.PeakFilter = PeakFilterType.SignalToNoiseCutoff | PeakFilterType.MinimumPeakHeight | PeakFilterType.MaximumPeakCount;

            FindPeaksMSParameters parameters = new FindPeaksMSParameters();
            parameters.PeakFilterParameters = psetPeakFilter;
            parameters.TOFParameters = psetTOFPeakFinder;

            IFindPeaks findPeaks = new FindPeaksMS();
            try
            {
                for (int i = 0; i < cpds.Count; i++)
                {
                    if (m_cancelIndicator.Cancel)
                    {
                        return true;
                    }

                    double stageCompleteFraction = pctForThisStage * i / saveCount;
                    double overallPctComplete = initialPctComplete + stageCompleteFraction;
                    // Progress is reported for the first compound and after that only when it has
                    // advanced by more than half a percent.
                    if (i == 0 || overallPctComplete > previousPctComplete + 0.5)
                    {
                        string strMessage = string.Format(CultureInfo.CurrentUICulture, STR_MATCH_FRAGMENTS, (i + 1), saveCount);
                        int intPctCompleted = (int)(overallPctComplete + 0.5);
                        this.NotifyAlgorithmProgress(ProgressStage.Extraction, strMessage, intPctCompleted);
                        previousPctComplete = overallPctComplete;
                    }

                    CpdInfo cpdInfo = cpds[i];
                    List<AutoMsMsScanInfo> MsMsScanSeq = cpdInfo.CpdDetails.MsMsScanList;
                    // All MS/MS scans of the compound are read in one call, and only the first
                    // spectrum returned is used.
                    int[] scanIDs =  new int[MsMsScanSeq.Count];
                    for (int scanIdx = 0; scanIdx < MsMsScanSeq.Count; scanIdx++)
                    {
                        scanIDs[scanIdx] = (int)MsMsScanSeq[scanIdx].ScanID;
                    }

                    DesiredMSStorageType thisStorageType = cpdInfo.CpdDetails.DesiredMSStorageType;
                    IMassSpectrum PositiveSpectrum = null;
                    ISpectrum[] mSpectruml;
                        mSpectruml = dataAccess.ReadSpectrum(SpecType.MassSpectrum, scanIDs, thisStorageType);
                        PositiveSpectrum = mSpectruml[0] as IMassSpectrum;
                        PositiveSpectrum.PeakId = 0;

                        // The new description copies the old one and is tagged with this
                        // algorithm. It is applied only if the spectrum is kept.
                        IMassSpecDescription priorDesc = PositiveSpectrum.Description;
                        IMassSpecDescription desc = new MassSpecDescription(priorDesc);
                        desc.CpdMiningAlgorithm = CpdMiningAlgorithm.AutoMsMs;

                        // Always subtracting here to get rid of effects of the electronic noise before passing to peak find
                        IMassSpectrum backgroundMassSpectrum;

                        // When CompatibleSpectrum returns null, the spectrum is used without
                        // subtraction.
                        if (m_BackgroundSpectra != null && m_BackgroundSpectra.Length > 0)
                        {
                            backgroundMassSpectrum = PositiveSpectrum.CompatibleSpectrum(m_BackgroundSpectra);
                            if (backgroundMassSpectrum != null)
                            {
                                PositiveSpectrum = subtractAlg.Subtract(PositiveSpectrum, backgroundMassSpectrum) as IMassSpectrum;
                            }
                        }

                        bool AddThis = false;

                        // Peaks are found only for profile spectra. For centroided spectra the
                        // list stays null and IsSpectrumValid tests the raw points instead.
                        IPeakList ignored = null;
                        if (PositiveSpectrum.IsProfile)
                        {
                            findPeaks.FindPeaks(PositiveSpectrum, parameters, ref ignored);
                        }

                        // MatchAllFragments requires every window to hold a fragment, and the
                        // first miss ends with false; otherwise one hit is enough. With no windows
                        // the loop never runs and the compound is dropped.
                        if (m_PSetAutoMSMS.MatchAllFragments)
                        {
                            foreach (IRange range in m_windowFilters)
                            {
                                if (!IsSpectrumValid(PositiveSpectrum, cpdInfo, parameters, range, ignored))
                                {
                                    AddThis = false;
                                    break;
                                }
                                else
                                {
                                    AddThis = true;
                                }
                            }
                        }
                        else
                        {
                            foreach (IRange range in m_windowFilters)
                            {
                                if (IsSpectrumValid(PositiveSpectrum, cpdInfo, parameters, range, ignored))
                                {
                                    AddThis = true;
                                    break;
                                }
                                else
                                {
                                    AddThis = false;
                                }
                            }
                        }
                        // Only a matching compound gets its number, history entry and spectrum.
                        // Both outcomes set IncludeInCompoundList, which FindCompounds uses to
                        // remove the rest.
                        if (AddThis)
                        {
                            desc.CompoundNumber = cpdInfo.Compound.CompoundNumber;
                            FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(PositiveSpectrum, desc, PartialAlgorithmInfo);
                            cpdInfo.FxDataList.Add(PositiveSpectrum);
                        }
                    
                        cpdInfo.IncludeInCompoundList = AddThis;
                }
            }
            catch
            {
                throw;
            }
            return false;
        }

        // this method is to see if a range collection is valid only if it has any set of valid ranges that has a non zero value.
        private bool IsValidRangeCollection(RangeCollection m_TimeSegmentRanges)
        {
            // Valid means not null, not empty and holding at least one range with Start below End.
            // For example, [2,2] alone is invalid, while [2,2] together with [3,5] is valid.
            bool result = false;

            if (m_TimeSegmentRanges != null && m_TimeSegmentRanges.Count > 0 && NonEmptyRangePresent(m_TimeSegmentRanges))
            {
                result = true;
            }
            return result;
        }

        private bool NonEmptyRangePresent(RangeCollection TimeSegmentRanges)
        {
            bool result = false;
            // Stops at the first range whose Start is below its End.
            for (int i = 0; (!result) && (i < TimeSegmentRanges.Count); i++)
            {
                if (TimeSegmentRanges[i].Start < TimeSegmentRanges[i].End)
                {
                    result = true;
                }
            }
            return result;
        }

        #region initial filtering of scan data
        /// <summary>
        /// Results go into the group's three parallel lists, where index i holds one cluster's mean
        /// precursor m/z and its lowest and highest member.
        /// </summary>
        private void InitializeUniquePrecursorIons(IBdaMsScanRecordCollection ddScanInfo, IonPolarity polarity, IPSetExcludeMass psetExcludeMzRanges, CpdGroup group)
        {
            // InitializeUniquePrecursorIons.  This method takes a dd collection, 
            // and an exclude mass range and generated the unique precursor ions.
            // also initializes minmum and maximum precursor masses . Note the precursor value is in the same unit as the input.
            // no clearing of the ranges is done , and this function is treated as a helper function.

            // Custom definitions of unique are needed because precursor masses of the
            // same ion may deviate noticeably from scan to scan.

            // Custom definition of groupings ignores the original group scheme and simply
            // regroups these and merges within a given tolerance.
            group.UniquePrecursorList.Clear();

            // Only MSn scans of the requested polarity contribute; with none, the unique precursor
            // list stays empty.
            List<IBdaMsScanRecInfo> ddScans = ddScanInfo.Select(polarity, MSLevel.MSn, null);
            if (ddScans.Count == 0)
            {
                return;
            }

            List<double> orderedPrecursorList = new List<double>();
            List<int> orderedChargeStates = new List<int>();

            // Get to know the precursors and charge states requested during this run
            for (int i = 0; i < ddScans.Count; i++)
            {
                double precursorMz = ddScans[i].MzOfInterest;
                orderedPrecursorList.Add(precursorMz);
                orderedChargeStates.Add(ddScans[i].ChargeState);
            }

            // Sorting lets the clustering compare each precursor only with the ones that follow
            // it.
            orderedPrecursorList.Sort();

            // Exclusions apply only when they are enabled and at least one range is present.
            RangeCollection excludedValues = null;

            // Exclude ranges include background and agents and excludeMz.
            if (psetExcludeMzRanges != null)
            {
                if (psetExcludeMzRanges.ExcludeMasses)
                {
                    if (psetExcludeMzRanges.ExcludeMassRanges.Count > 0)
                    {
                        excludedValues = psetExcludeMzRanges.ExcludeMassRanges;
                    }
                }
            }

            List<double> uniquePrecursors = new List<double>();
            List<double> minPrecursors = new List<double>();
            List<double> maxPrecursors = new List<double>();

            // Find unique precursors within tolerance of each other
            for (int i = 0; i < orderedPrecursorList.Count; i++)
            {
                // Clusters are chains: a value joins when it lies within 10 ppm of the previous
                // member, so a cluster can span more than 10 ppm. For example, 500.0000, 500.0040
                // and 500.0080 (8 ppm steps) form one cluster with mean 500.0040, min 500.0000 and
                // max 500.0080.
                double precursorMz = orderedPrecursorList[i];
                bool skip = false;
                // Only the first precursor of a cluster is tested against the exclusions; later
                // members join without a test.
                if (excludedValues != null)
                {
                    // Is this a hit for an agent or a background?
                    if (MzIsExcluded(precursorMz, excludedValues))
                    {
                        skip = true;
                    }
                }
                    
                if (!skip)
                {
                    double meanMz = precursorMz;
                    double minMz = precursorMz;
                    double maxMz = precursorMz;
                    int ctAvg = 1;
                    // Compare only to subsequent precursors
                    int j = i + 1;
                    // The last value in the list forms a one-member cluster on its own.
                    if (j >= orderedPrecursorList.Count)
                    {
                        uniquePrecursors.Add(precursorMz);
                        minPrecursors.Add(minMz);
                        maxPrecursors.Add(maxMz);
                    }
                    else
                    {
                        j = i + 1;
                        while (j < orderedPrecursorList.Count)
                        {
                            bool breakLoop = false;
                            double precursorMzItemJ = orderedPrecursorList[j];
                            // Relative gap in ppm. For example, 500.0000 to 500.0060 is 12 ppm, so
                            // that value starts a new cluster.
                            double deltaMz = (precursorMzItemJ - precursorMz) * 1.0e6 / precursorMz; // convert to ppm
                            if (deltaMz < 10.0)
                            {
                                meanMz = meanMz + precursorMzItemJ;
                                ctAvg++;
                                // The reference moves to the newest member, which is what makes
                                // the clusters chain.
                                precursorMz = precursorMzItemJ;
                                if (precursorMzItemJ < minMz)
                                {
                                    minMz = precursorMzItemJ;
                                }
                                else if (precursorMzItemJ > maxMz)
                                {
                                    maxMz = precursorMzItemJ;
                                }
                                // When the last value joins, j moves past the end so the outer
                                // loop stops.
                                if (j == orderedPrecursorList.Count - 1)
                                {
                                    breakLoop = true;
                                    j++;
                                }
                            }
                            else
                            {
                                breakLoop = true;
                            }

                            if (breakLoop)
                            {
                                meanMz = meanMz / (double)ctAvg;
                                uniquePrecursors.Add(meanMz);
                                minPrecursors.Add(minMz);
                                maxPrecursors.Add(maxMz);
                                break; // from the while loop
                            }
                            j++;
                        }
                    }
                    // Resumes at j, the first value not in the cluster, because the for increment
                    // adds one. Excluded values leave i unchanged and are simply passed over.
                    i = j - 1;
                }
            }
            group.UniquePrecursorList = uniquePrecursors;
            group.MinPrecursorList = minPrecursors;
            group.MaxPrecursorList = maxPrecursors;
        }

        /// <summary>
        /// True when mzVal lies inside an excluded range shrunk by 1e-7 at each end, so a value
        /// exactly on a range bound is not excluded.
        /// </summary>
        private bool MzIsExcluded(double mzVal, RangeCollection excludedValues)
        {
            bool hit = false;
            double tol = (double)(1E-07);

            if (excludedValues != null && (!excludedValues.IsEmpty()))
            {
                foreach (IRange range in excludedValues)
                {
                    if (mzVal >= range.Start+tol && mzVal <= range.End-tol)
                    {
                        hit = true;
                        break;
                    }
                }
            }
            return hit;
        }
        #endregion

        #region manipulating precursors to arrive at compounds
        private void GroupScansIntoCompounds(IBdaMsScanRecordCollection ddScanInfo, CpdGroup group, IonPolarity polarity, double rtWindow, RangeCollection allowedTimeRanges , 
            double timeDelay)
        {
            // Group the MSMS scans for likely compounds
            // This can include scans for contaminants, but those are merged later

            group.Compounds.Clear();

            // The three lists are parallel; cluster i selects the scans whose precursor lies
            // between its min and max.
            List<double> uniquePrecursors = group.UniquePrecursorList;
            List<double> minPrecursors = group.MinPrecursorList;
            List<double> maxPrecursors = group.MaxPrecursorList;
            for (int i = 0; i < uniquePrecursors.Count; i++)
            {
                // Catch the scans that make up this compound
                List<IBdaMsScanRecInfo> ddScans = QualifiedMsMsScans(ddScanInfo, polarity, minPrecursors[i], maxPrecursors[i]);

                // Becomes true once this cluster's scans split into more than one compound, and
                // every later compound of the cluster inherits it.
                bool sharedPrecursor = false;
                for (int j = 0; j < ddScans.Count; j++)
                {
                    IBdaMsScanRecInfo ddScan = ddScans[j];

                    // Each pass of j starts a compound at scan j. The k loop below pulls in the
                    // scans that follow and moves j forward.
                    CpdInfo cpd = new CpdInfo();
                    CpdDetailsAutoMsMs details = cpd.CpdDetails;

                    cpd.ChargeStates.Clear();
                    details.Polarity = polarity;
                    details.EicExpansion = m_eicExpansion;
                    details.EicWidth = m_eicWidth;
                    // The group's TIC threshold is stored with the details so they can later
                    // rebuild the compound.
                    details.AbundanceThreshold = group.TicThreshold;
                    cpd.SharedPrecursor = sharedPrecursor;
                    cpd.BasePeakMz = ddScan.BasePeakMz;
                    cpd.BasePeakAbund = ddScan.BasePeakAbundance;

                    AutoMsMsScanInfo ddScanInfo1 = new AutoMsMsScanInfo();
                    // The survey scan linked to this MS/MS scan; AddMSToCompounds reads these IDs.
                    ddScanInfo1.ScanID = ddScan.DdScanId1;

                    AutoMsMsScanInfo msmsScanInfo = new AutoMsMsScanInfo();
                    msmsScanInfo.ScanID = ddScan.ScanId;
                    msmsScanInfo.RT = ddScan.ScanTime;
                    msmsScanInfo.CollisionEnergy = ddScan.CollisionEnergy;

                    double scale = ddScan.ChromScaleFactor;
                    // The TIC is scaled by the scan's chromatogram scale factor, so TIC
                    // comparisons and ECC heights use scaled values.
                    msmsScanInfo.TIC = ddScan.TIC * scale;
                    int chargeState = ddScan.ChargeState;
                    // Only positive charge states are recorded, each one once.
                    if (chargeState > 0 && !cpd.ChargeStates.Contains(chargeState))
                    {
                        cpd.ChargeStates.Add(chargeState);
                    }

                    IMsPeak precursor = new MsPeak();
                    // The precursor peak carries the cluster mean rather than this scan's own
                    // precursor m/z, so all compounds of a cluster start with the same value.
                    precursor.CenterX = uniquePrecursors[i];
                    precursor.ChargeState = chargeState;
                    ((IImportExportDetails)details).MsPeakList.Add(precursor);
                    cpd.CpdDetails.MsScanList.Add(ddScanInfo1);
                    cpd.CpdDetails.MsMsScanList.Add(msmsScanInfo);

                    // Add in all the other MS/MS scans that fall within apex window
                    for (int k = j + 1; k < ddScans.Count; k++)
                    {
                        IBdaMsScanRecInfo ddScanInfoK = ddScans[k];
                        double rt = ddScanInfoK.ScanTime;
                        // The window is measured from the compound's first scan, not the latest
                        // one added. For example, with rtWindow 0.2 and scans at 1.00, 1.10, 1.25
                        // and 1.30, the first compound takes 1.00 and 1.10, and 1.25 starts the
                        // next one.
                        if (Math.Abs(rt - msmsScanInfo.RT) <= rtWindow)
                        {
                            double scanBPAbund = ddScanInfoK.BasePeakAbundance;

                            // Keeps the base peak of the most abundant scan in the compound.
                            if (scanBPAbund > cpd.BasePeakAbund)
                            {
                                cpd.BasePeakAbund = scanBPAbund;
                                cpd.BasePeakMz = ddScanInfoK.BasePeakMz;
                            }

                            AutoMsMsScanInfo ddScanInfoK1 = new AutoMsMsScanInfo();
                            ddScanInfoK1.ScanID = ddScanInfoK.DdScanId1;

                            AutoMsMsScanInfo msMsScanInfoK = new AutoMsMsScanInfo();
                            msMsScanInfoK.ScanID = ddScanInfoK.ScanId;
                            msMsScanInfoK.RT = rt;
                            msMsScanInfoK.CollisionEnergy = ddScanInfoK.CollisionEnergy;
                            scale = ddScanInfoK.ChromScaleFactor;
                            msMsScanInfoK.TIC = ddScanInfoK.TIC * scale;
                            cpd.CpdDetails.MsScanList.Add(ddScanInfoK1);
                            cpd.CpdDetails.MsMsScanList.Add(msMsScanInfoK);
                            chargeState = ddScanInfoK.ChargeState;
                            if (chargeState > 0 && !cpd.ChargeStates.Contains(chargeState))
                            {
                                cpd.ChargeStates.Add(chargeState);
                            }
                            j = k; // Keep this index for next grouping
                        }
                        else
                        {
                            // The next MS/MS scan for this mass starts a neighboring compound.
                            cpd.SharedPrecursor = true;
                            sharedPrecursor = true;
                            // Steps back one so that the outer j++ starts the next compound at
                            // scan k.
                            j = k - 1;
                            break;
                        }
                    }

                    // Determine the overall min and max scan times, and abundance for this compound

                    List<AutoMsMsScanInfo> MsMsScanSeq = cpd.CpdDetails.MsMsScanList;
                    // Maximum TIC and RT span over this compound's MS/MS scans. The list always
                    // holds at least the starting scan.
                    double cpdbigTIC = MsMsScanSeq[0].TIC;
                    cpd.CpdDetails.MinMsMsRT = MsMsScanSeq[0].RT;
                    cpd.CpdDetails.MaxMsMsRT = MsMsScanSeq[0].RT;
                    for (int k = 1; k < MsMsScanSeq.Count; k++)
                    {
                        // Here rt holds the scan's TIC and tic holds its RT. The first feeds the
                        // maximum TIC, and the second widens MinMsMsRT..MaxMsMsRT.
                        double rt = MsMsScanSeq[k].TIC;
                        double tic = MsMsScanSeq[k].RT;
                        if (rt > cpdbigTIC)
                        {
                            cpdbigTIC = rt;
                        }
                        if (tic < cpd.CpdDetails.MinMsMsRT)
                        {
                            cpd.CpdDetails.MinMsMsRT = tic;
                        }
                        else if (tic > cpd.CpdDetails.MaxMsMsRT)
                        {
                            cpd.CpdDetails.MaxMsMsRT = tic;
                        }
                    }
                    // The compound is kept only when its strongest scan exceeds the polarity's
                    // threshold and its delay-corrected RT span overlaps an allowed range. Without
                    // ranges the overlap test always passes.
                    if (cpdbigTIC > group.TicThreshold && IsWithinAllowedTime(cpd.CpdDetails.MinMsMsRT -timeDelay , cpd.CpdDetails.MaxMsMsRT -timeDelay , allowedTimeRanges))
                    {
                        cpd.MaxTic = cpdbigTIC;
                        cpd.ChargeStates.Sort();
                        group.Compounds.Add(cpd);
                    }
                }
            }
        }

        /// <summary>
        /// Joins compounds of one polarity that elute close together and have nearby precursors.
        /// Compounds are taken in RT order. Each one absorbs later compounds whose max RT lies
        /// within rtWindow of its growing start and whose first precursor lies within mzWindow m/z
        /// of the running mean of the merged precursors.
        /// </summary>
        private void MergeGroupsWithinMzTolerance(CpdGroup grp, double mzWindow, double rtWindow)
        {
            List<CpdInfo> cpds = grp.Compounds;
            // Sorted by RT midpoint, which the comparer computes from MinMsMsRT and MaxMsMsRT.
            cpds.Sort(new CpdInfoComparerRT());

            List<CpdInfo> newCompounds = new List<CpdInfo>();

            for (int i = 0; i < cpds.Count; i++)
            {
                CpdInfo cpdi = cpds[i];
                double minRT = cpdi.CpdDetails.MinMsMsRT;
                double maxRT = cpdi.CpdDetails.MaxMsMsRT;
                double firstPrecursor = ((IImportExportDetails)cpdi.CpdDetails).MsPeakList[0].CenterX;

                double minMz = firstPrecursor;
                double maxMz = firstPrecursor;

                // Now Step through following precursors to see if they can be merged into a single group of scans - 
                double steadyAverage = maxMz;
                double sum = maxMz;
                int count = 1;
                // Walks from the end so that RemoveAt(j) does not shift candidates still to be
                // checked. Entries at or before i are never removed.
                for (int j = cpds.Count - 1; j > i; j--)
                {
                    CpdInfo cpdj = cpds[j];
                    double maxRTj = cpdj.CpdDetails.MaxMsMsRT;
                    if (maxRTj <= minRT + rtWindow)
                    {
                        IPeak precursorj = ((IImportExportDetails)cpdj.CpdDetails).MsPeakList[0];
                        double precursorMzJ = precursorj.CenterX;
                        // For example, with mzWindow 0.05, 300.10 and then 300.14 merge and the
                        // mean becomes 300.12. A later 300.18 differs from that mean by 0.06 and
                        // stays separate.
                        if (Math.Abs(precursorMzJ - steadyAverage) < mzWindow)
                        {
                            if (cpdj.CpdDetails.MinMsMsRT < minRT)
                            {
                                minRT = cpdj.CpdDetails.MinMsMsRT;
                            }
                            if (cpdj.CpdDetails.MaxMsMsRT > maxRT)
                            {   
                                maxRT = cpdj.CpdDetails.MaxMsMsRT;
                                
                            }

                            if (precursorMzJ > maxMz)
                            {
                                maxMz = precursorMzJ;
                            }
                            else if (precursorMzJ < minMz)
                            {
                                minMz = precursorMzJ;
                            }
                            
                            sum += precursorMzJ;
                            count++;
                            steadyAverage = sum / count;

                            cpdi.CpdDetails.MinMsMsRT = minRT;
                            cpdi.CpdDetails.MaxMsMsRT = maxRT;
                            ((IImportExportDetails)cpdi.CpdDetails).MsPeakList.Add(precursorj);

                            // The scans and precursor peak of j move to i. The longer precursor
                            // list changes how RemoveBackgroundCompounds compares the merged
                            // compound and widens its later m/z range.
                            cpdi.CpdDetails.MsScanList.AddRange(cpdj.CpdDetails.MsScanList);
                            cpdi.CpdDetails.MsMsScanList.AddRange(cpdj.CpdDetails.MsMsScanList);
                            cpdi.SharedPrecursor = cpdi.SharedPrecursor || cpdj.SharedPrecursor;
                            cpds.RemoveAt(j);
                        }
                    }
                }
                newCompounds.Add(cpdi);
            }
            // Replaces the list; compounds removed above were never added to it.
            grp.Compounds = newCompounds;
        }

        /// <summary>
        /// Treats a mass that recurs in too many compounds of one polarity as background.
        /// </summary>
        private void RemoveBackgroundCompounds(CpdGroup grp)
        {
            List<CpdInfo> cpds = grp.Compounds;
            CpdInfoComparerMz comparer = new CpdInfoComparerMz();
            // After sorting, compounds with equal precursor lists sit next to each other. Equal
            // means the same count and centers within 1e-8. So a run starting at i counts one
            // mass.
            cpds.Sort(comparer);
            int count;
            for (int i = 0; i < cpds.Count; i++)
            {
                CpdInfo cpdi = cpds[i];
                // Count the number of compound hits at this mass
                count = 1;
                for (int j = i + 1; j < cpds.Count; j++)
                {
                    CpdInfo cpdj = cpds[j];
                    // See if this is the same mass as the previous ones
                    if (comparer.Compare(cpdi, cpdj) != 0)
                    {
                        break;
                    }
                    count++;
                }
                // For example, with m_maxBgCpdCount 3 and a run of 5, every compound in the run
                // whose MaxTic is below m_bgCpdThreshold is removed. Strong compounds stay even if
                // more than 3 remain.
                if (count > m_maxBgCpdCount)
                {
                    // Too many. Remove the low scoring ones, if they don't exceed the intensity threshold
                    bool removed = false;
                    // Goes backwards within the run so removals do not shift entries not yet
                    // checked.
                    for (int j = count - 1; j >= 0; j--)
                    {
                        CpdInfo cpdj = cpds[i + j];
                        if (cpdj.MaxTic < m_bgCpdThreshold)
                        {
                            cpds.RemoveAt(i + j);
                            removed = true;
                        }
                    }
                    if (removed)
                    {
                        // Together with the loop increment, this examines position i again, which
                        // now holds a different compound.
                        i--; // so as not to skip any values
                    }
                }
            }
        }
        #endregion

        #region extraction handling
        /// <summary>
        /// Builds the public Compound for each CpdInfo from its merged scans. Height is the largest
        /// MS/MS TIC and the significant ion is the mean precursor m/z. The time span is
        /// MinMsMsRT..MaxMsMsRT with its midpoint as retention time, and the charge states give
        /// count, min and max.
        /// </summary>
        private void CreateCompoundObjects(List<CpdInfo> cpdInfoList, IDataAccess dataAccess)
        {
            IPSetUnits origUnits = dataAccess.DataUnit;
            IAcqMetaData metaData = dataAccess.AcquisitionMetaData;
            double delayTime;
            bool foundDelayTime = dataAccess.GetMsDeviceDelayTime(out delayTime);

            for (int i = 0; i < cpdInfoList.Count; i++)
            {
                CpdInfo cpdInfo = cpdInfoList[i];

                List<AutoMsMsScanInfo> msMsScanInfoList = cpdInfo.CpdDetails.MsMsScanList;
                // Grouping always puts the starting scan in MsMsScanList, so index 0 exists.
                double bigTIC = msMsScanInfoList[0].TIC;
                for (int j = 1; j < msMsScanInfoList.Count; j++)
                {
                    if (msMsScanInfoList[j].TIC > bigTIC)
                    {
                        bigTIC = msMsScanInfoList[j].TIC;
                    }
                }

                double significantIonMz = 0;
                // Mean of the precursor peaks; for example, 300.10 and 300.14 give 300.12. It
                // stays 0 when there are no peaks.
                IEnumerable<double> precursor = ((IImportExportDetails)cpdInfo.CpdDetails).MsPeakList.Select(p => p.CenterX);
                if (precursor.Any())
                {
                    significantIonMz = precursor.Average();
                }

                List<int> chargeStates = cpdInfo.ChargeStates;
                int maxZ = 0;
                int minZ = 0;
                int countZ = 0;
                // ChargeStates holds only positive values, so j == 0 seeds both min and max. For
                // example, {1, 2, 3} gives ZCount 3, MinZ 1 and MaxZ 3. With no charge states the
                // Z fields are left unset.
                for (int j = 0; j < chargeStates.Count; j++)
                {
                    int cs = chargeStates[j];
                    if (cs > 0)
                    {
                        countZ++;
                        if (j == 0)
                        {
                            minZ = cs;
                            maxZ = cs;
                        }
                        else
                        {
                            if (cs > maxZ)
                            {
                                maxZ = cs;
                            }
                            if (cs < minZ)
                            {
                                minZ = cs;
                            }
                        }
                    }
                }

                // Create the compound object that provides info for the list _to_ the
                // UI - not to be confused with the CpdInfo object, which provides 
                // "details" _from_ the UI.
                Compound newCompound = new Compound();
                newCompound.AcquisitionMetaData = metaData;
                newCompound.CpdMiningAlgorithm = CpdMiningAlgorithm.AutoMsMs;
                newCompound.CompoundNumber = cpdInfo.CompoundNumber;
                newCompound.IonPolarity = cpdInfo.CpdDetails.Polarity;
                newCompound.CpdSpectralTypes = CpdSpectralTypes.Ms2; // begin by acknowledging that we are here because of MS2

                newCompound.StartTime = cpdInfo.CpdDetails.MinMsMsRT;
                // For example, MS/MS scans from 2.0 to 2.4 min give a retention time of 2.2.
                newCompound.RetentionTime = 0.5 * (cpdInfo.CpdDetails.MinMsMsRT + cpdInfo.CpdDetails.MaxMsMsRT);
                newCompound.EndTime = cpdInfo.CpdDetails.MaxMsMsRT;
                // Compound times are shifted by the MS device delay when the file has one.
                if (foundDelayTime)
                {
                    newCompound.AdjustToDelay(delayTime);
                }

                newCompound.Height = bigTIC;
                newCompound.SignificantIonMz = significantIonMz;
                newCompound.AlgorithmName = PartialAlgorithmInfo.VariationName;
                newCompound.DataFileName = m_analysisFile;
                if (countZ > 0)
                {
                    newCompound.ZCount = countZ;
                    newCompound.MinZ = minZ;
                    newCompound.MaxZ = maxZ;
                }
                if (cpdInfo.BasePeakMz > 0)
                {
                    newCompound.BasePeakMz = cpdInfo.BasePeakMz;
                }

                // Detailed arguments needed for recreating the chromatogram
                ICpdDetails details = cpdInfo.CpdDetails;
                // The details travel with the compound, so GetCpdDataObjects can rebuild its data
                // objects later.
                newCompound.SetCpdDetails(details.AlgorithmType, details);

                // Converts the compound's values using origUnits, the data access's unit settings
                // read at the top, with the compound as its own converter.
                newCompound.ConvertUnits(origUnits, newCompound);

                cpdInfo.Compound = newCompound;
            }
        }

        /// <summary>
        /// Prepares each compound for the Add* stages. It copies the number from the compound's
        /// Compound, clears the EIC match, gives it an empty data list and sets PrecursorMzRange
        /// from its precursor peaks.
        /// </summary>
        private void PrepareForObjectExtraction(List<CpdInfo> cpdInfoList)
        {
            for (int i = 0; i < cpdInfoList.Count; i++)
            {
                CpdInfo cpdInfo = cpdInfoList[i];
                ICompound compound = cpdInfo.Compound;
                cpdInfo.CompoundNumber = compound.CompoundNumber;
                cpdInfo.HasEICMatch = false;

                if (m_fxDataCoreListCreator != null)
                {
                    cpdInfo.FxDataList = m_fxDataCoreListCreator.CreateFXCoreList();
                }
                else
                {
                    cpdInfo.FxDataList = new CoreList<IFXData>();
                }

                double centerX = 0.0;
                double minX = 0;
                double maxX = 0;
                IEnumerable<double> precursor = ((IImportExportDetails)cpdInfo.CpdDetails).MsPeakList.Select(p => p.CenterX);

                if (precursor.Any())
                {
                    maxX = precursor.Max();
                    minX = precursor.Min();
                    centerX = precursor.Average();
                }
                IRange range = null;
                // Several precursors give their min–max span; for example, 300.10 and 300.14 give
                // [300.10, 300.14]. A single precursor gives a zero-width ppm range at its m/z,
                // which AddECCToCompounds widens to twice the EIC expansion.
                if (precursor.Count() > 1)
                {
                    range = new MinMaxRange(minX, maxX);
                }
                else
                {
                    range = new CenterWidthPpmRange(centerX, 0.0);
                }
                cpdInfo.PrecursorMzRange = range;
            }
        }
        #endregion

        #region shared utilities within the class
        /// <summary>
        /// True when no ranges are given, or when [minRT, maxRT] overlaps at least one range; ends
        /// that only touch do not count. For example, span 2–3 overlaps [2.5, 4] but not [3, 4].
        /// </summary>
        private bool IsWithinAllowedTime(double minRT, double maxRT, RangeCollection allowedTimes)
        {
            if (allowedTimes == null || allowedTimes.IsEmpty())
            {
                return true;
            }
            

            for (int i = 0; i < allowedTimes.Count; i++)
            {
                IRange range = allowedTimes[i];
                if (minRT < range.End && maxRT > range.Start)
                {
                    return true;
                }
            }
            
            return false;
        }

        // Catching the scans that make up a particular compound
        private List<IBdaMsScanRecInfo> QualifiedMsMsScans(IBdaMsScanRecordCollection ddScanInfo, IonPolarity polarity, double minPrecursorMz, double maxPrecursorMz)
        {
            // Widens the bounds by 1e-9 so scans whose precursor equals the cluster's min or max
            // are still selected.
            double eps = 1.0e-9;
            double lowerMzValue = minPrecursorMz - eps;
            double higherMzValue = maxPrecursorMz + eps;

            IRange precursorRange = new MinMaxRange(lowerMzValue, higherMzValue);
            IRange[] precursorRanges = { precursorRange };

            List<IBdaMsScanRecInfo> ddScans = ddScanInfo.Select(polarity, MSLevel.MSn, precursorRanges);
            return ddScans;
        }

        #endregion

        #region extractions within AddEICToCompounds: ECCs and ECC AreaSummations

        /// <summary>
        /// Builds one extracted compound chromatogram per compound from its own MS/MS scans. The x
        /// values are the scans' RTs and the y values their scaled TICs, placed in a copy of a
        /// template made from the file's product-ion TIC. Returns true only when cancelled.
        /// </summary>
        private bool AddECCToCompounds(List<CpdInfo> cpds, IDataAccess dataAccess, double initialPctComplete, double pctForThisStage)
        {
            // The first read asks for all product-ion MSn scans of any polarity, with no m/z or
            // scan-range restriction.
            PSetExtractChrom psetExtractChrom = new PSetExtractChrom();
            psetExtractChrom.IonPolarityFilter = IonPolarity.Undefined;
            psetExtractChrom.MSLevelFilter = MSLevel.MSn;
            psetExtractChrom.MSScanTypeFilter = MSScanType.ProductIon;
            psetExtractChrom.MzOfInterestFilter.Clear();
            psetExtractChrom.ScanRange.SetEmpty();
            psetExtractChrom.DesiredMSStorage = DesiredMSStorageType.NotRelevant;

            try
            {
                // This is the total sample ion current.

                IChromatogram[] chroms;
                // The TIC is cached across calls and reread only for a different file.
                if (m_sampleTic == null || m_dataFile != dataAccess.DataFileName)
                {
                    m_dataFile = dataAccess.DataFileName;
                    chroms = dataAccess.ReadChromatogram(psetExtractChrom);
                    m_sampleTic = chroms[0] as IMSChromatogram;
                }
                double delayTime = m_sampleTic.DelayTime;

                // Establish the base chromatogram
                IMSChromDescription generalDesc;
                IMSChromatogram baseChrom = CreateBaseECC(m_sampleTic, out generalDesc);
                // Two templates, positive and negative, that differ only in the polarity of their
                // description.
                generalDesc.MSDetails.IonPolarity = IonPolarity.Positive;

                IMSChromatogram otherChrom = baseChrom.Clone();
                IMSChromDescription otherDesc = generalDesc.Clone() as IMSChromDescription;
                otherDesc.MSDetails.IonPolarity = IonPolarity.Negative;

                // The template chromatogram serves as the unit converter for every ECC.
                IUnitsConverter converter = baseChrom;
                IPSetUnits origUnits = dataAccess.DataUnit;

                double priorPct = initialPctComplete;
                double total = cpds.Count;
                for (int i = 0; i < cpds.Count; i++)
                {
                    if (m_cancelIndicator.Cancel)
                    {
                        return true;
                    }
                    double thisStagePct = pctForThisStage * i / total;
                    double overallPct = initialPctComplete + thisStagePct;
                    if (i == 0 || overallPct > priorPct + 0.5)
                    {
                        string strMessage = string.Format(CultureInfo.CurrentUICulture, STR_EXTRACT_ECC, i + 1, total);
                        int intPctCompleted = (int)(overallPct + 0.5);
                        this.NotifyAlgorithmProgress(ProgressStage.Extraction, strMessage, intPctCompleted);
                        priorPct = overallPct;
                    }

                    CpdInfo cpdInfo = cpds[i];

                    List<AutoMsMsScanInfo> MsMsScanSeq = cpdInfo.CpdDetails.MsMsScanList;

                    // Sorts the compound's MS/MS scan list in place by ascending RT, so the ECC's
                    // x values ascend and later stages see the list in that order.
                    MsMsScanSeq.Sort(new ScanInfoCompareRT()); // Ascending

                    // Create a new ECC chromatogram for this compound
                    IMSChromatogram ecc = null;
                    IMSChromDescription eccDescription = null;
                    if (cpdInfo.CpdDetails.Polarity == IonPolarity.Positive)
                    {
                        ecc = baseChrom.Clone();
                        eccDescription = generalDesc.Clone() as IMSChromDescription;
                    }
                    else
                    {
                        ecc = otherChrom.Clone();
                        eccDescription = otherDesc.Clone() as IMSChromDescription;
                    }

                    // An emptied copy of the filter keeps its unit and precision settings for the
                    // compound's m/z range.
                    RangeCollection mzOfInterestRanges = psetExtractChrom.MzOfInterestFilter.Clone();
                    mzOfInterestRanges.SetEmpty();

                    IRange precursorRange = cpdInfo.PrecursorMzRange;
                    // Single-precursor ranges get a width of twice the EIC expansion; for example,
                    // an expansion of 10 gives 20 ppm. This changes the compound's own range
                    // object.
                    if (precursorRange is ICenterWidthPpmRange)
                    {
                        (precursorRange as ICenterWidthPpmRange).WidthPpm = 2.0 * m_eicExpansion;
                    }

                    // The range takes the unit and precision settings of the collection it is
                    // added to.
                    precursorRange.DataUnit = mzOfInterestRanges.DataUnit;
                    precursorRange.DataValueType = mzOfInterestRanges.DataValueType;
                    precursorRange.PrecisionDigits = mzOfInterestRanges.PrecisionDigits;
                    precursorRange.PrecisionType = mzOfInterestRanges.PrecisionType;

                    mzOfInterestRanges.Add(precursorRange);
                    eccDescription.MSDetails.MZOfInterest = mzOfInterestRanges;
                    ICoreList<int> compoundNumbers = new CoreList<int>();
                    compoundNumbers.Add(cpdInfo.Compound.CompoundNumber);
                    eccDescription.CompoundNumbers = compoundNumbers;
                    IFXArrayStore xyIFXStoreECC = ecc.XYStore as IFXArrayStore;

                    // For example, scans at RT 1.0, 1.1 and 1.3 with TICs 5e4, 8e4 and 3e4 become
                    // three points, and the x range is [1.0, 1.3].
                    double[] xvaluesECC = new double[MsMsScanSeq.Count];
                    float[] yvaluesECC = new float[MsMsScanSeq.Count];
                    for (int xx = 0; xx < xvaluesECC.Length; xx++)
                    {
                        xvaluesECC[xx] = MsMsScanSeq[xx].RT;
                        yvaluesECC[xx] = Convert.ToSingle(MsMsScanSeq[xx].TIC);
                    }
                    IMinMaxRange rangeECC = new MinMaxRange(xvaluesECC[0], xvaluesECC[xvaluesECC.Length - 1]);
                    xyIFXStoreECC.SetData(xvaluesECC, yvaluesECC, -1, rangeECC);

                    psetExtractChrom.IonPolarityFilter = cpdInfo.CpdDetails.Polarity;
                    psetExtractChrom.DesiredMSStorage = cpdInfo.CpdDetails.DesiredMSStorageType;

                    psetExtractChrom.MzOfInterestFilter = mzOfInterestRanges.Clone();
                    FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(ecc, eccDescription, PartialAlgorithmInfo);

                    MSChromatogram mschrom = ecc as MSChromatogram;
                    if (mschrom != null)
                    {
                        // The delay comes from the sample TIC and is applied only when the ECC is
                        // a concrete MSChromatogram.
                        mschrom.AdjustToDelay(delayTime);
                    }

                    ecc.ConvertUnits(origUnits, converter);
                    cpdInfo.FxDataList.Add(ecc);
                    
                }
            }
            catch
            {
                throw;
            }

            return false;
        }
        #endregion
        
        /// <summary>
        /// Adds to each compound the MS spectrum of its linked survey scans. It sets the compound's
        /// Abundance from the peak nearest its mean precursor m/z and subtracts a matching
        /// background. Returns true only when cancelled.
        /// </summary>
        private bool AddMSToCompounds(List<CpdInfo> cpds, IDataAccess dataAccess, double initialPctComplete, double pctForThisStage)
        {
            double previousPct = initialPctComplete;
            double saveCount = cpds.Count;

            IObjectMath2D subtractAlg = new ObjMath2D();
            // When the baseline is not adequately handled (i.e., if it has been stripped off)
            // TOF peak finding produces more reliable zero crossings at the peak edges.
            IPSetPeakFilter psetPeakFilter = new PSetMSPeakFilter();
            IPSetTofPeakFinder psetTOFPeakFinder = new PSetTofPeakFinder();
            psetTOFPeakFinder.DoRestrictXRange = true;
            // A reference into the TOF settings. Setting its Min and Max per compound below
            // narrows peak finding to that compound.
            IMinMaxRange psetTOFPeakFinderRestrictedXRange = psetTOFPeakFinder.RestrictedXRange as IMinMaxRange;

            psetPeakFilter.MaximumPeakCount = 20;
            psetPeakFilter.PeakHeightPctThreshold = 1.0;
            psetPeakFilter.PeakFilter = PeakFilterType.SignalToNoiseCutoff | PeakFilterType.MinimumPeakHeight | PeakFilterType.MaximumPeakCount;

            FindPeaksMSParameters parameters = new FindPeaksMSParameters();
            parameters.PeakFilterParameters = psetPeakFilter;
            parameters.TOFParameters = psetTOFPeakFinder;

            IFindPeaks findPeaks = new FindPeaksMS();

            try
            {
                for (int i = 0; i < cpds.Count; i++)
                {
                    if (m_cancelIndicator.Cancel)
                    {
                        return true;
                    }

                    double stageCompleteFraction = pctForThisStage * i / saveCount;
                    double overallPct = initialPctComplete + stageCompleteFraction;
                    // Reports after a change of more than 0.1 percent, a finer step than the other
                    // stages use.
                    if (i == 0 || overallPct > previousPct + 0.1)
                    {
                        string strMessage = string.Format(CultureInfo.CurrentUICulture, STR_EXTRACT_MS, (i + 1), saveCount);
                        int intPctCompleted = (int)(overallPct + 0.5);
                        this.NotifyAlgorithmProgress(ProgressStage.Extraction, strMessage, intPctCompleted);
                        previousPct = overallPct;
                    }

                    CpdInfo cpdInfo = cpds[i];
                    IMassSpectrum PositiveSpectrum = null;

                    List<AutoMsMsScanInfo> MsScanSeq = cpdInfo.CpdDetails.MsScanList;
                    List<int> scanIDs = new List<int>();
                    // Survey scan IDs come from MsScanList, which has one entry per MS/MS scan, so
                    // the same ID can appear several times.
                    for (int j = 0; j < MsScanSeq.Count; j++)
                    {
                        scanIDs.Add((int)MsScanSeq[j].ScanID);
                    }
                    scanIDs.Sort();

                    // Handle duplicates
                    List<int> tmp = new List<int>();
                    // The IDs are sorted, so equal IDs are adjacent and j jumps past each run. For
                    // example, 12, 12, 15 becomes 12, 15.
                    for (int j = 0; j < scanIDs.Count; j++)
                    {
                        int scanj = scanIDs[j];
                        tmp.Add(scanj);
                        for (int k = j + 1; k < scanIDs.Count; k++)
                        {
                            if (scanj != scanIDs[k])
                            {
                                break;
                            }
                            j = k;
                        }
                    }

                    DesiredMSStorageType thisStorageType = cpdInfo.CpdDetails.DesiredMSStorageType;
                    ISpectrum[] mSpectruml;
                    mSpectruml = dataAccess.ReadSpectrum(SpecType.MassSpectrum, tmp.ToArray(), thisStorageType);
                    PositiveSpectrum = mSpectruml[0] as IMassSpectrum;
                    PositiveSpectrum.PeakId = 0;

                    List<double> mzs = new List<double>();
                    mzs.AddRange(((IImportExportDetails)cpdInfo.CpdDetails).MsPeakList.Select(p => p.CenterX));
                    // The precursor m/z values are recorded on the spectrum as its selection ions.
                    PositiveSpectrum.SelectionIons = mzs;

                    double mz = 0.0;
                    int countMz = 0;
                    for (int j = 0; j < mzs.Count; j++)
                    {
                        mz = mz + mzs[j];
                        countMz = countMz + 1;
                    }
                    double val = mz / countMz;
 
                    IPeakList peaks = null;

                    // Peaks are searched within ±2 m/z of the mean precursor; for example, a mean
                    // of 300.12 searches 298.12 to 302.12.
                    psetTOFPeakFinderRestrictedXRange.Min = val - 2.0;
                    psetTOFPeakFinderRestrictedXRange.Max = val + 2.0;
                    findPeaks.FindPeaks(PositiveSpectrum, parameters, ref peaks);
                    // Findpeaks returns a sorted peaklist
                    int index = peaks.NearestPeak(ResultAttribute.Height, val, ClosestType.X);
                    // Abundance is set only when NearestPeak returns an index of zero or above.
                    // Otherwise it keeps its earlier value.
                    if (index >= 0)
                    {
                        cpdInfo.Compound.Abundance = peaks[index].Height;
                    }

                    // Subtraction comes after the abundance is taken, so Abundance reflects the
                    // unsubtracted spectrum.
                    IMassSpectrum backgroundMassSpectrum;

                    IMassSpecDescription priorDesc = PositiveSpectrum.Description;
                    IMassSpecDescription desc = new MassSpecDescription(priorDesc);
                    desc.CpdMiningAlgorithm = CpdMiningAlgorithm.AutoMsMs;

                    // Always subtracting here to get rid of effects of the electronic noise
                    if (m_BackgroundSpectra != null && m_BackgroundSpectra.Length > 0)
                    {
                        backgroundMassSpectrum = PositiveSpectrum.CompatibleSpectrum(m_BackgroundSpectra);
                        if (backgroundMassSpectrum != null)
                        {
                            PositiveSpectrum = subtractAlg.Subtract(PositiveSpectrum, backgroundMassSpectrum) as IMassSpectrum;
                        }
                    }

                    desc.CompoundNumber = cpdInfo.Compound.CompoundNumber;
                    FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(PositiveSpectrum, desc, PartialAlgorithmInfo);
                    cpdInfo.FxDataList.Add(PositiveSpectrum);
                }
            }
            catch
            {
                throw;
            }

            return false;
        }


        /// <summary>
        /// The template of the compounds' extracted compound chromatograms: the product ion
        /// TIC's times, meta data and delay under a description of an extracted compound
        /// chromatogram of this algorithm (generalDesc, which the caller fills per compound).
        /// </summary>
        private IMSChromatogram CreateBaseECC(IMSChromatogram sampleTic, out IMSChromDescription generalDesc)
        {
            generalDesc = (IMSChromDescription)sampleTic.Description.Clone();
            generalDesc.ChromType = ChromType.ExtractedCompoundChromatogram;
            generalDesc.CpdMiningAlgorithm = CpdMiningAlgorithm.AutoMsMs;
            MSChromatogram ecc = new MSChromatogram((IMSChromDescription)generalDesc.Clone());
            ecc.XYStore = (IFXStore)sampleTic.XYStore.Clone();
            ecc.AcquisitionMetaData = sampleTic.AcquisitionMetaData;
            ecc.SetDelayTime(sampleTic.DelayTime);
            return ecc;
        }

        /// <summary>
        /// True when the spectrum holds a fragment within the range: a peak of the peaks found
        /// (centroided spectra: a point) inside it of at least the peak filter's height
        /// percentage of the largest.
        /// </summary>
        private bool IsSpectrumValid(IMassSpectrum spectrum, CpdInfo cpdInfo, FindPeaksMSParameters parameters, IRange range, IPeakList peaks)
        {
            // A null spectrum or range counts as no match.
            if (spectrum == null || range == null)
            {
                return false;
            }
            List<KeyValuePair<double, double>> points = new List<KeyValuePair<double, double>>();
            if (peaks != null)
            {
                foreach (IPeak peak in peaks)
                {
                    points.Add(new KeyValuePair<double, double>(peak.CenterX, peak.Height));
                }
            }
            else
            {
                IFXArrayStore store = spectrum.XYStore as IFXArrayStore;
                if (store != null)
                {
                    double[] x = store.GetXArray();
                    float[] y = store.GetYArray();
                    for (int i = 0; i < x.Length && i < y.Length; i++)
                    {
                        points.Add(new KeyValuePair<double, double>(x[i], y[i]));
                    }
                }
            }
            // For example, with a largest point of 1000 and a 1% threshold the floor is 10. A
            // point of height 12 at an m/z inside the range matches; one of height 8 does not. An
            // all-zero spectrum never matches.
            double max = 0;
            foreach (KeyValuePair<double, double> point in points)
            {
                max = Math.Max(max, point.Value);
            }
            double pct = parameters != null && parameters.PeakFilterParameters != null ? parameters.PeakFilterParameters.PeakHeightPctThreshold : 0.0;
            foreach (KeyValuePair<double, double> point in points)
            {
                if (point.Value > 0 && point.Value >= max * pct / 100.0 && range.IsValueWithinRange(point.Key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds each compound's product ion spectra: its MS/MS scans averaged across the
        /// collision energies or one spectrum per energy. True when cancelled.
        /// </summary>
        private bool AddMsMsToCompounds(List<CpdInfo> cpds, IDataAccess dataAccess, double initialPctComplete, double pctForThisStage)
        {
            double previousPct = initialPctComplete;
            double total = cpds.Count;
            for (int i = 0; i < cpds.Count; i++)
            {
                if (m_cancelIndicator.Cancel)
                {
                    return true;
                }
                double overallPct = initialPctComplete + pctForThisStage * i / total;
                if (i == 0 || overallPct > previousPct + 0.5)
                {
                    string strMessage = string.Format(CultureInfo.CurrentUICulture, STR_EXTRACT_MSMS, i + 1, total);
                    this.NotifyAlgorithmProgress(ProgressStage.Extraction, strMessage, (int)(overallPct + 0.5));
                    previousPct = overallPct;
                }
                CpdInfo cpdInfo = cpds[i];
                List<AutoMsMsScanInfo> scans = cpdInfo.CpdDetails.MsMsScanList;
                // Compounds without MS/MS scans add nothing.
                if (scans == null || scans.Count == 0)
                {
                    continue;
                }
                // The precursor m/z is the range's center, or the significant ion when there is no
                // range. z is MinZ, which is 0 when no charge state was seen.
                double precursor = cpdInfo.PrecursorMzRange != null ? cpdInfo.PrecursorMzRange.Center : cpdInfo.Compound.SignificantIonMz;
                int z = cpdInfo.Compound.MinZ;
                List<IMassSpectrum> spectra = new List<IMassSpectrum>();
                // Each call passes one precursor and one scan list. The returned spectra are then
                // tagged with the compound number and this algorithm.
                MsMsExtractUtils.ExtractMsMsSpectra(m_averageMsMsOverAllCe, new int[] { z }, new double[] { precursor },
                    new IMsMsScanInfo[][] { AutoMsMsScanInfo.ToMsMsScanInfo(scans) }, dataAccess, cpdInfo.CpdDetails.DesiredMSStorageType,
                    m_averageMsMsOverAllCe ? PartialAlgorithmInfoAvgCe : PartialAlgorithmInfo, ref spectra);
                foreach (IMassSpectrum spectrum in spectra)
                {
                    spectrum.Description.CompoundNumber = cpdInfo.Compound.CompoundNumber;
                    spectrum.Description.CpdMiningAlgorithm = CpdMiningAlgorithm.AutoMsMs;
                    cpdInfo.FxDataList.Add(spectrum);
                }
            }
            return false;
        }

        /// <summary>
        /// Adds each compound's extracted ion chromatogram: its precursor m/z (widened by the EIC
        /// expansion, ppm) in its polarity's MS scans, integrated when asked for; a compound whose
        /// chromatogram has a peak at its MS/MS retention times matches its EIC. True when
        /// cancelled.
        /// </summary>
        private bool AddEICToCompounds2(List<CpdInfo> cpds, IDataAccess dataAccess, double initialPctComplete, double pctForThisStage)
        {
            double previousPct = initialPctComplete;
            double total = cpds.Count;
            IFindPeaks integrator = new FindPeaksChemStationIntegrator();
            for (int i = 0; i < cpds.Count; i++)
            {
                if (m_cancelIndicator.Cancel)
                {
                    return true;
                }
                double overallPct = initialPctComplete + pctForThisStage * i / total;
                if (i == 0 || overallPct > previousPct + 0.5)
                {
                    string strMessage = string.Format(CultureInfo.CurrentUICulture, STR_EXTRACT_EIC, i + 1, total);
                    this.NotifyAlgorithmProgress(ProgressStage.Extraction, strMessage, (int)(overallPct + 0.5));
                    previousPct = overallPct;
                }
                CpdInfo cpdInfo = cpds[i];
                double precursor = cpdInfo.PrecursorMzRange != null ? cpdInfo.PrecursorMzRange.Center : cpdInfo.Compound.SignificantIonMz;
                // The half-width is the precursor times the expansion in ppm, with a floor of
                // 0.0005 m/z. For example, 500 m/z at 10 ppm gives 0.005, while 20 m/z at 10 ppm
                // gives 0.0002, which is raised to 0.0005.
                double halfWidth = Math.Max(precursor * m_eicExpansion / 1.0e6, 0.0005);
                PSetExtractChrom request = new PSetExtractChrom();
                request.ChromatogramType = ChromType.EIC;
                // Only MS1 scans of the compound's polarity are used.
                request.MSLevelFilter = MSLevel.MS;
                request.IonPolarityFilter = cpdInfo.CpdDetails.Polarity;
                request.DesiredMSStorage = cpdInfo.CpdDetails.DesiredMSStorageType;
                request.IncludeMassRanges.Add(new MinMaxRange(precursor - halfWidth, precursor + halfWidth));
                IChromatogram[] chroms = dataAccess.ReadChromatogram(request);
                // Without a chromatogram the compound gets no EIC and no match.
                if (chroms == null || chroms.Length == 0 || chroms[0] == null)
                {
                    continue;
                }
                IChromatogram eic = chroms[0];
                if (m_doIntegrate)
                {
                    IPeakList peaks = null;
                    integrator.FindPeaks(eic, null, ref peaks);
                    if (peaks != null)
                    {
                        foreach (IPeak peak in peaks)
                        {
                            IChromPeak chromPeak = peak as IChromPeak;
                            // Overlap test with inclusive ends. For example, a peak from 2.0 to
                            // 2.3 matches MS/MS scans spanning 2.3 to 2.5.
                            if (chromPeak != null && chromPeak.StartX <= cpdInfo.CpdDetails.MaxMsMsRT && chromPeak.EndX >= cpdInfo.CpdDetails.MinMsMsRT)
                            {
                                cpdInfo.HasEICMatch = true;
                            }
                        }
                    }
                }
                eic.Description.CpdMiningAlgorithm = CpdMiningAlgorithm.AutoMsMs;
                // The EIC is added whether or not a peak matched.
                cpdInfo.FxDataList.Add(eic);
            }
            return false;
        }

        /// <summary>
        /// Turns a value in minutes into the data access's time unit. When the file has a device
        /// delay, it is first applied through DelayCalculator.
        /// </summary>
        private double ConvertToDataAccessUnits(double value, IDataAccess dataAccess)
        {
            double result = value;

            double deviceDelay;
            bool haveDelay = dataAccess.GetMsDeviceDelayTime(out deviceDelay);
            if (!haveDelay)
            {
                deviceDelay = 0;
            }
            if (deviceDelay != 0)
            {
                result = DelayCalculator.Adjust(0, deviceDelay, DataUnit.Minutes, result);
            }

            DataUnit chromXValueUnit = dataAccess.DataUnit.ChromXValueUnitType;
            if (DataUnit.Minutes != chromXValueUnit)
            {
                IUnitsConverter converter = dataAccess.AcquisitionMetaData;
                // The converter's delay is saved and put back in finally, even if Convert throws.
                double save = converter.DelayTime;
                try
                {
                    result = converter.Convert(DataUnit.Minutes, chromXValueUnit, result);
                }
                finally
                {
                    FXDataBase.UnitConverterDelayRestore(converter, save);
                }
            }
            return result;
        }        

        #region Extract EICs

        /// <summary>
        /// Groups compounds of one polarity into lists of at most 90. Each list starts at a
        /// compound and takes the following ones whose RT midpoint lies within half the minimum EIC
        /// width of the first. Compounds of the other polarity are passed over without ending a
        /// group. Each element of the returned list is a List&lt;CpdInfo&gt;.
        /// </summary>
        private List<object> MakeGroupedCpdList(List<CpdInfo> cpds, IonPolarity polarity)
        {
            // _THIS_ chromatogram's max width in minutes given this class's programming
            double baseMaxWidthMins = 1e6;
            if (m_eicWidth > 0)
            {
                // For example, an m_eicWidth of 0.4 lets compounds up to 0.2 min after the group's
                // first one join. A width of zero or less sets no practical limit.
                baseMaxWidthMins = m_eicWidth / 2.0;
            }
            List<object> grouped = new List<object>();

            for (int i = 0; i < cpds.Count; i++)
            {
                CpdInfo firstCpd = cpds[i];

                // Restrict by polarity:
                if (firstCpd.CpdDetails.Polarity == polarity)
                {
                    double rtAvgFirst = (firstCpd.CpdDetails.MaxMsMsRT + firstCpd.CpdDetails.MinMsMsRT) / 2.0;
                    List<CpdInfo> cpdInfoList = new List<CpdInfo>();
                    cpdInfoList.Add(firstCpd);

                    for (int j = i + 1; j < cpds.Count; j++)
                    {
                        CpdInfo cpdSecond = cpds[j];
                        // Again restrict by polarity:
                        if (cpdSecond.CpdDetails.Polarity == polarity)
                        {
                            double rtAvgSecond = (cpdSecond.CpdDetails.MaxMsMsRT + cpdSecond.CpdDetails.MinMsMsRT) / 2.0;

                            // Restrict the number in each group to be below some maximum, just in case the underlying
                            // chromatography falls apart.
                            if (rtAvgSecond <= rtAvgFirst + baseMaxWidthMins && cpdInfoList.Count < 90)
                            {
                                cpdInfoList.Add(cpdSecond);
                                // Moves the outer index to the last member so that the next group
                                // starts after it.
                                i = j;
                            }
                            else
                            {
                                // Together with the outer increment, the next group starts at j.
                                i = j - 1;
                                break;
                            }
                        }
                    }
                    grouped.Add(cpdInfoList);
                }
            }
            return grouped;
        }
        #endregion

        #region algorithm messages
        private const string STR_START = "Starting";
        private const string STR_GET_PRECURSOR_LIST = "Examining precursor ion data";
        /// <summary>
        /// Format arguments are the 1-based compound index and the total count.
        /// </summary>
        private const string STR_EXTRACT_ECC = "Extracting ECC {0} / {1}";
        private const string STR_MATCH_FRAGMENTS = "Matching fragments, compound {0} / {1}";
        private const string STR_EXTRACT_EIC = "Extracting EIC {0} / {1}";
        private const string STR_EXTRACT_EIC2 = "Extracting EIC group {0} / {1}";
        private const string STR_EXTRACT_MS = "Extracting MS spectrum {0} / {1}";
        private const string STR_EXTRACT_MSMS = "Extracting MS/MS spectrum {0} / {1}";
        private const string STR_DONE = "Done";
        #endregion

        #region progress reporting indirection
        // Helper method to provide simple interface for firing the event:
        private void NotifyAlgorithmProgress(ProgressStage stage, string message, int intPctComplete)
        {
            // Every progress report of this class passes through here. Callers have already
            // rounded the percent by adding 0.5 before truncating.
            ProgressEventArgs eventArgs = new ProgressEventArgs(stage, message, intPctComplete);
            EventHelper.FireEventSynchronously(this.ProgressEvent, this, eventArgs);
        }
        #endregion

        /// <summary>
        /// Returns the smallest Start and largest End across the collection, with the collection's
        /// units; coll must hold at least one range. For example, [1,2] and [3,5] give [1,5].
        /// </summary>
        private IMinMaxRange GetSingleOverallRange(RangeCollection coll)
        {
            double minVal = coll[0].Start;
            double maxVal = coll[0].End;
            for (int i = 1; i < coll.Count; i++)
            {
                if (coll[i].Start < minVal)
                {
                    minVal = coll[i].Start;
                }
                if (coll[i].End > maxVal)
                {
                    maxVal = coll[i].End;
                }
            }
            IMinMaxRange result = new MinMaxRange(minVal, maxVal);
            MakeRangeMatchUnits(result, coll);
            return result;
        }

        // Minor utility methods:
        private void MakeRangeMatchUnits(IRange range, RangeCollection collection)
        {
            // Copies unit, value type and precision so the range matches the collection it was
            // built from.
            range.DataUnit = collection.DataUnit;
            range.DataValueType = collection.DataValueType;
            range.PrecisionType = collection.PrecisionType;
            range.PrecisionDigits = collection.PrecisionDigits;
        }

        /// <summary>
        /// Converts the ranges in place from their own unit to minutes. The converter's delay is
        /// temporarily set to the device delay (0 when there is none) and restored in finally.
        /// </summary>
        private void ConvertUserSelectedTimeRanges(RangeCollection ranges, IDataAccess dataAccess)
        {
             double deviceDelay;
            bool haveDelay = dataAccess.GetMsDeviceDelayTime(out deviceDelay);
            if (!haveDelay)
            {
                deviceDelay = 0;
            }
            // Adjust to the units used in the rest of the algorithm:
            IUnitsConverter converter = dataAccess.AcquisitionMetaData;
            double save = FXDataBase.UnitConverterDelayChange(ref converter, deviceDelay);
            try
            {
                converter.Convert(ranges.DataUnit, DataUnit.Minutes, ranges);
            }
            finally
            {
                FXDataBase.UnitConverterDelayRestore(converter, save);
            }
        }
        
        #region comparers
        /// <summary>
        /// Orders compounds by MS/MS RT midpoint, nulls first. For example, spans 1.0–1.4 and
        /// 1.1–1.2 have midpoints 1.2 and 1.15, so the second sorts first.
        /// </summary>
        internal class CpdInfoComparerRT : IComparer<CpdInfo>
        {
            public int Compare(CpdInfo x, CpdInfo y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }
                double rt1 = (x.CpdDetails.MinMsMsRT + x.CpdDetails.MaxMsMsRT) / 2.0;
                double rt2 = (y.CpdDetails.MinMsMsRT + y.CpdDetails.MaxMsMsRT) / 2.0;
                if (rt1 < rt2)
                {
                    return -1;
                }
                if (rt1 > rt2)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Orders compounds first by how many precursor peaks they have, then peak by peak by m/z,
        /// treating values within 1e-8 as equal. RemoveBackgroundCompounds relies on a result of 0
        /// meaning the same mass.
        /// </summary>
        internal class CpdInfoComparerMz : IComparer<CpdInfo>
        {
            const double eps = 1.0e-8;
            #region IComparer<CpdInfo> Members
            public int Compare(CpdInfo x, CpdInfo y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }
                int numX = ((IImportExportDetails)x.CpdDetails).MsPeakList.Count;
                int numY = ((IImportExportDetails)y.CpdDetails).MsPeakList.Count;
                if (numX < numY)
                {
                    return -1;
                }
                if (numX > numY)
                {
                    return 1;
                }
                for (int i = 0; i < numX; i++)
                {
                    double mz1 = ((IImportExportDetails)x.CpdDetails).MsPeakList[i].CenterX;
                    double mz2 = ((IImportExportDetails)y.CpdDetails).MsPeakList[i].CenterX;
                    if (mz1 < mz2 - eps)
                    {
                        return -1;
                    }
                    if (mz1 > mz2 + eps)
                    {
                        return 1;
                    }
                }
                return 0;
            }
            #endregion
        }

        /// <summary>
        /// Orders by each compound's largest MS/MS TIC, ascending, with 0 when a compound has no
        /// scans. FindCompounds reverses the sorted list to keep the strongest.
        /// </summary>
        internal class CpdInfoComparerMsMsTic : IComparer<CpdInfo>
        {
            #region IComparer<CpdInfo> Members

            int IComparer<CpdInfo>.Compare(CpdInfo x, CpdInfo y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }
                double maxX = 0.0;
                List<AutoMsMsScanInfo> scanSeq = x.CpdDetails.MsMsScanList;
                for (int i = 0; i < scanSeq.Count; i++)
                {
                    double tic = scanSeq[i].TIC;
                    if (tic > maxX)
                    {
                        maxX = tic;
                    }
                }
                double maxY = 0.0;
                scanSeq = y.CpdDetails.MsMsScanList;
                for (int i = 0; i < scanSeq.Count; i++)
                {
                    double tic = scanSeq[i].TIC;
                    if (tic > maxY)
                    {
                        maxY = tic;
                    }
                }
                if (maxX < maxY)
                {
                    return -1;
                }
                if (maxX > maxY)
                {
                    return 1;
                }
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Orders scan records by ascending RT, nulls first.
        /// </summary>
        internal class ScanInfoCompareRT : IComparer<AutoMsMsScanInfo>
        {
            #region IComparer<ScanInfo> Members

            public int Compare(AutoMsMsScanInfo x, AutoMsMsScanInfo y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }
                double rt1 = x.RT;
                double rt2 = y.RT;
                if (rt1 < rt2)
                {
                    return -1;
                }
                if (rt1 > rt2)
                {
                    return 1;
                }
                return 0;
            }

            #endregion
        }
        #endregion

        #region Internal classes factored out of FindCompoundsAutoMsMs

        /// <summary>
        /// Working record for one compound while it is found and extracted. CpdDetails holds the
        /// scan lists and precursor peaks that are stored with the Compound.
        /// </summary>
        internal class CpdInfo
        {
            /// <summary>
            /// True when the compound's precursor cluster was split by RT into more than one
            /// compound.
            /// </summary>
            public bool SharedPrecursor;
            /// <summary>
            /// Largest scaled MS/MS TIC. It is set when the compound passes the TIC threshold and
            /// is used by background removal.
            /// </summary>
            public double MaxTic;
            public List<int> ChargeStates;
            public double BasePeakMz;
            public double BasePeakAbund;

            public int CompoundNumber;
            /// <summary>
            /// Set true for every grouped compound and then overwritten by fragment matching. The
            /// fragment-filter path in FindCompounds removes compounds on it.
            /// </summary>
            public bool IncludeInCompoundList;

            public CpdDetailsAutoMsMs CpdDetails;

            /// <summary>
            /// Set by EIC extraction when an integrated peak overlaps the MS/MS RT span.
            /// </summary>
            public bool HasEICMatch;
            public IRange PrecursorMzRange;

            /// <summary>
            /// Null until CreateCompoundObjects or GetCpdDataObjects assigns it.
            /// </summary>
            public ICompound Compound;
            public ICoreList<IFXData> FxDataList;  // no longer limited to just one of these, also list of EICs.

            public CpdInfo()
            {
                this.SharedPrecursor = false;
                this.MaxTic = 0;
                this.ChargeStates = new List<int>();
                this.BasePeakMz = 0;
                this.BasePeakAbund = 0;
                this.CompoundNumber = 0;
                this.CpdDetails = new CpdDetailsAutoMsMs();
                this.HasEICMatch = false;
                this.PrecursorMzRange = null;
                this.Compound = null;
                this.FxDataList = null;
            }
        }

        /// <summary>
        /// Per-polarity working set. The three precursor lists are parallel by index, Compounds
        /// holds the grouped compounds, and a compound's max TIC must exceed TicThreshold for it to
        /// be kept.
        /// </summary>
        internal class CpdGroup
        {
            public List<double> UniquePrecursorList;
            public List<double> MinPrecursorList;
            public List<double> MaxPrecursorList;
            public double TicThreshold;
            public List<CpdInfo> Compounds;

            public CpdGroup()
            {
                this.UniquePrecursorList = new List<double>();
                this.MinPrecursorList = new List<double>();
                this.MaxPrecursorList = new List<double>();
                this.TicThreshold = 0;
                this.Compounds = new List<CpdInfo>();
            }
        }
        #endregion
    }
}
