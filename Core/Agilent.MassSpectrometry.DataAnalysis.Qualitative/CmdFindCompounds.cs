/*
 * Runs one of several find-compounds algorithms over a set of analyses and gathers the compound
 * data items each run adds. DoSpecialized first checks the operation against the selected
 * analyses, and the applicable analyses from that check feed RunSelectedFindCompoundAlgorithm.
 * That method calls the pre-processing hook, the path chosen in DoFindCompounds and the
 * post-processing hook for each analysis in turn. Most paths read their settings from the
 * application manager, build a parameter object and pass it to ExecuteFindCompounds; the
 * deconvolution path extracts chromatograms and spectra itself, and the integration path runs a
 * separate command. The selected time ranges and their parameter-set wrapper are shared by all
 * paths, and the static checks decide which analyses each operation may run on.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Greylab;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.ReportGeneration;
using Agilent.MassSpectrometry.ConfirmUtility;
using Agilent.MassSpectrometry.BioConfirmUtility;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Reporting;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.CombinedIdentificationPlus;
using Agilent.MassSpectrometry.DataAnalysis.IMS;
using Agilent.MassSpectrometry.DataAnalysis.AMDIS;
using Agilent.MassSpectrometry.DataAnalysis.MFE;
using Agilent.MassSpectrometry.MsMsPexApp;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Holds the chosen operation, the analysis ids and the time ranges for the life of the
    /// command. Derived classes can change the operation through SetSelectedFindCompounds and can
    /// hook into each analysis through DoPreProcessing and DoPostProcessing.
    /// </summary>
    [CommandClass("CmdFindCompounds")]
    public class CmdFindCompounds : FindCpdCommandBase
    {
        #region initialization
        /// <summary>
        /// A null range collection turns range filtering off. Otherwise the same collection object
        /// becomes the Ranges of m_psetTimeRanges, so both fields refer to one set of ranges that
        /// the algorithm paths pass on.
        /// </summary>
        public CmdFindCompounds(AppManager appManager, AppOperations selectedFindCompunds, int[] analysisIds
            , RangeCollection selectedTimeRanges
            ) : base(appManager)
        {
            m_selectedFindCompounds = selectedFindCompunds;
            m_analysisIds = analysisIds;
            m_selectedTimeRanges = selectedTimeRanges;

            if (m_selectedTimeRanges != null)
            {
                m_psetTimeRanges.Ranges = m_selectedTimeRanges;
                m_psetTimeRanges.UseRanges = true;
            }
            else
            {
                m_psetTimeRanges.UseRanges = false;
            }
        }

        /// <summary>
        /// For the change to take effect, call this before DoSpecialized runs, because the
        /// operation decides both the permission check and the path taken in DoFindCompounds.
        /// </summary>
        protected void SetSelectedFindCompounds(AppOperations selectedFindCompound)
        {
            m_selectedFindCompounds = selectedFindCompound;
        }

        /// <summary>
        /// Exposes the range wrapper. DoFindCompoundsMaxEnt may replace it during a run, so read it
        /// at the time it is needed rather than caching it.
        /// </summary>
        protected IPSetRangeCollection PSetTimeRanges
        {
            get { return m_psetTimeRanges; }
        }

        protected int[] AnalysisIDs
        {
            get { return m_analysisIds; }
        }


        protected RangeCollection SelectedRangeCollections
        {
            get { return m_selectedTimeRanges; }
        }

        /// <summary>
        /// The operation to run; the switches in DoFindCompounds and the checks in DoSpecialized
        /// dispatch on it.
        /// </summary>
        AppOperations m_selectedFindCompounds;
        int[] m_analysisIds;
        /// <summary>
        /// May be replaced by the deconvolution time ranges in DoFindCompoundsMaxEnt, and drives
        /// the per-range loop in FindByMaxEnt_DeconvoluteAndExtractPeakSpectrum.
        /// </summary>
        RangeCollection m_selectedTimeRanges;
        /// <summary>
        /// Starts with its ranges off. The constructor fills it, and DoFindCompoundsMaxEnt may swap
        /// it for a clone of the deconvolution range settings.
        /// </summary>
        IPSetRangeCollection m_psetTimeRanges = new PSetTimeRangeCollection();
        /// <summary>
        /// Returns the constructor arguments in the same order the constructor takes them.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { m_selectedFindCompounds, m_analysisIds, m_selectedTimeRanges };
        }
        #endregion

        #region Selection Based Find Compound Command flow

        /// <summary>
        /// Reset to false at the start of each DoFindCompounds call and set to true for the
        /// formula, ExtractCompound and deconvolution operations, so after a run it reflects the
        /// last analysis processed.
        /// </summary>
        bool m_consideredAsIdentification = false;

        public override bool IsIdentificationCommand
        {
            get { return m_consideredAsIdentification; }
        }

        internal override void DoSpecialized()
        {
            //Check that operation is legal with the current data state.
            object oData;
            IUserMessage reasonIfNotAllowed;

            
            // GenerateFragmentationReport has no case in the operation-based check, so it goes
            // through the range-based overload. That overload also requires a selected time range
            // and a highlighted compound chromatogram whose compound was found by formula.
            if (m_selectedFindCompounds== AppOperations.GenerateFragmentationReport)
            {
                if (!IsCommandAllowed(m_AppManager, m_analysisIds, m_selectedTimeRanges, out reasonIfNotAllowed, out oData))
                {
                    throw new MSDAApplicationException(reasonIfNotAllowed);
                }
            }
            else
            if (!IsCommandAllowed(m_AppManager, m_analysisIds, m_selectedFindCompounds, out reasonIfNotAllowed, out oData))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            //Get the list of applicable analyses or data items
            DataItem[] applicableAnalyses = oData as DataItem[];
            // oData holds the applicable analysis items from the check. If it is not a DataItem
            // array, the cast gives null and RunSelectedFindCompoundAlgorithm returns without
            // doing any work.
            RunSelectedFindCompoundAlgorithm(applicableAnalyses);
        }

        /// <summary>
        /// Runs the chosen path on each analysis in order. Analyses that yield no compounds are
        /// listed by name in one user message at the end. The finally block reports the batch as
        /// complete even after a cancel or an exception, but only once the tracker exists, so a
        /// null input leaves progress untouched.
        /// </summary>
        protected void RunSelectedFindCompoundAlgorithm(DataItem[] selectedAnalysis)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);
            ProgressTracker progressTracker = null;

            try
            {
                if (selectedAnalysis == null)
                {
                    return;
                }

                if (m_selectedFindCompounds == AppOperations.ExtractCompoundsManualMSMS)
                {
                    // Runs once before the loop, for the whole selection, so every selected
                    // analysis has a TIC background from peak extraction before any manual MS/MS
                    // processing starts.
                    this.EnsureBackgroudPresentFromPeakExtraction(QualDataType.tic, selectedAnalysis);
                }

                //Use the generic Progress Tracker Template
                progressTracker = new ProgressTracker(m_AppManager, ProgressCategory.Batch);

                //if not all records contain compounds
                StringBuilder analysisWithNoCompounds = new StringBuilder();
                
                //whether to unhighlight previously existing compounds.
                bool unhighlightOtherItems = true;

                 //for each selected analysis
                for (int analysisCntr = 0; analysisCntr < selectedAnalysis.Length; analysisCntr++)
                {
                    // Used only for its abbreviated name in the no-compounds list; the hooks and
                    // the algorithm take the data item itself.
                    Analysis analysis = selectedAnalysis[analysisCntr].DataObj as Analysis;

                    //Check with the use whether procesing needs to be continued
                    if (ReportAnalysisProgressAndCheckCancel(progressTracker, selectedAnalysis, analysisCntr))
                    {
                        // A cancel ends the whole batch here, so the no-compounds and
                        // formula-source messages below are not raised. The finally block still
                        // reports completion.
                        return;
                    }

                    // Passed by ref so a derived class can change the flag. It starts true and
                    // turns false once an analysis yields compounds. For example, with analyses A
                    // (none found), B (three) and C (two), A and B run with true and C with false,
                    // and only A is named in the closing message.
                    DoPreProcessing(selectedAnalysis[analysisCntr], ref unhighlightOtherItems);

                    //Do all the processing associated with selected algorithm
                    List<DataItem> newlyAddedCompounds = DoFindCompounds(selectedAnalysis[analysisCntr], 
                        unhighlightOtherItems);

                    //Do processing after find compounds specific to the algorithms
                    DoPostProcessing(selectedAnalysis[analysisCntr], newlyAddedCompounds);

                    //Check if we need to report no compounds were extracted.
                    if (newlyAddedCompounds.Count <= 0)
                        analysisWithNoCompounds.AppendLine(analysis.AbbreviatedName);
                    else //During find by mass hunter, we dont want to unhighglight any 
                        unhighlightOtherItems = false; //further compounds for other analysis
                }


                //Check if we need to report that no compounds were extracted.
                this.RaiseErrorIfNoCompounsWereGenerated(analysisWithNoCompounds);

                //Raise error if formula source wasn't compatible with the operation
                if (m_selectedFindCompounds == AppOperations.ExtractCompoundsByFormula)
                {
                    // Both messages apply only to the formula operation. An unsupported formula
                    // source gives one fixed message; otherwise the files collected in
                    // FileWOAllIons are reported, if there are any.
                    if(!FormulaSourceSupportAllIons)
                    {
                        IUserMessage aMsg = new QualUserMessage(QualMessage.FragConfirmNotSupportSource);
                        GeneratedActions.AddUserMessage(aMsg);
                    }
                    else
                    {
                        this.RaiseMessageForNonAllIonsDataFile(FileWOAllIons);
                    }
                }
            }
            finally
            {
                if ( progressTracker != null)
                    progressTracker.ReportProgress(ProgressStage.Batch, 100, new QualUserMessage(QualMessage.OperationComplete));
                
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Empty hook run before each analysis's algorithm. Overrides may change the unhighlight
        /// flag for this and later analyses.
        /// </summary>
        protected virtual void DoPreProcessing(DataItem diAnalysis, ref bool unhighlightOthers)
        {
        }
        /// <summary>
        /// Maps the operation to its path and returns the compound items that path reports. Every
        /// path gets the shared GeneratedActions collection. Any operation without a case here,
        /// GenerateFragmentationReport among them, reaches the default and throws
        /// ArgumentException, unless a derived class overrides this method.
        /// </summary>
        protected virtual List<DataItem> DoFindCompounds(DataItem diAnalysis
                                                                    , bool unhighlightOtherItems)
        {
            // Assumes the data item wraps an Analysis; each path reads its DataSourceID, name or
            // data access from it.
            var analysis = diAnalysis.DataObj as Analysis;
            m_consideredAsIdentification = false;
            switch (m_selectedFindCompounds)
            {
                case AppOperations.ExtractCompoundsManualMSMS: //Manual MSMS processing
                    return DoFindCompoundsManualMSMSOnAnalysis(analysis, unhighlightOtherItems, GeneratedActions);
                case AppOperations.ExtractCompoundsMassHunterMSMS: //Mass Hunter MSMS processing
                    return DoFindCompoundsMassHunterOnAnalysis(analysis, unhighlightOtherItems, GeneratedActions);
                case AppOperations.ExtractCompoundsAutoMSMS: //Auto MSMS processing
                    return DoFindCompoundsAutoMSMSOnAnalysis(analysis, unhighlightOtherItems, GeneratedActions);
                case AppOperations.ExtractCompoundsByFormula:
                    m_consideredAsIdentification = true;
                    return DoFindCompoundsByFormulaOnAnalysis(analysis, unhighlightOtherItems, GeneratedActions);
                case AppOperations.ExtractCompoundsByAMDISDeconv:
                    return DoFindCompoundsByAMDISDeconvOnAnalysis(analysis, unhighlightOtherItems, GeneratedActions);
                case AppOperations.ExtractCompound:
                    m_consideredAsIdentification = true;
                    return DoFindCompoundsByMRM(analysis, unhighlightOtherItems, GeneratedActions);
                case AppOperations.ExtractCompoundsByDeconvolution:
                    m_consideredAsIdentification = true;
                    return DoFindCompoundsMaxEnt(analysis, unhighlightOtherItems, GeneratedActions);
                case AppOperations.ExtractCompoundByIntegration:
                    return DoFindCompoundsByIntegration(analysis, unhighlightOtherItems, GeneratedActions);
                default:
                    throw new ArgumentException("Invalid selected find compounds operation - " + m_selectedFindCompounds.ToString());
            }
        }

        /// <summary>
        /// Gets the list from CmdFindCompoundsByIntegration. An empty list refuses the operation
        /// with the MS-scan-data message; otherwise the list is handed back through data.
        /// </summary>
        private static bool IsFindCompoundsbyIntegrationAllowed(AppManager appState, int[] selectedAnalysisIds, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItem[] applicableAnalyses = CmdFindCompoundsByIntegration.GetApplicableAnalyses(appState, selectedAnalysisIds);
            data = null;
            if (applicableAnalyses.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.Operation_Requires_MS_Scan_Data);
                return false;
            }
            reasonIfNotAllowed = null;
            data = applicableAnalyses;
            return true;
        }

        /// <summary>
        /// Runs a separate integration command for this one analysis, with the same time ranges.
        /// The results are then read back from the data hierarchy rather than taken from that
        /// command.
        /// </summary>
        List<DataItem> DoFindCompoundsByIntegration(Analysis analysis, bool unhighlightOtherItems
            , ActionItemCollection GeneratedActions)
        {
            CmdFindCompoundsByIntegration findCpdByIntegrationCmd = new CmdFindCompoundsByIntegration(m_AppManager, new int[]{analysis.DataSourceID}, m_selectedTimeRanges);
            findCpdByIntegrationCmd.Do();

            return GetFindByIntegrationCompounds(analysis.DataSourceID);
        }

        /// <summary>
        /// Queries the data hierarchy for chromatogram items in the compound group whose parent is
        /// the analysis. The query is not limited to items the last run created, so compound
        /// chromatograms already under the analysis are returned too.
        /// </summary>
        private List<DataItem> GetFindByIntegrationCompounds(int analysisId)
        {
            List<DataItem> compounds = new List<DataItem>();
            DataItemQueryBuilder queryBldr = new DataItemQueryBuilder();
            queryBldr.AddCondition(DataItemXMLAttrs.Parent, CompareOptions.Eq, analysisId);
            queryBldr.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Eq, ItemType.Chromatogram);
            queryBldr.AddCondition(DataItemXMLAttrs.ItemCategory, CompareOptions.Eq, ItemGroup.Compound);
            compounds.AddRange(m_DataHierarchy.QueryForDataItems(queryBldr));
            return compounds;
        }

        /// <summary>
        /// Deconvolution path. It extracts one or two chromatograms and turns them into data items
        /// and range spectra. It then deconvolutes each spectrum and extracts compounds from it,
        /// appending them to one list. Progress runs from 0 to 100 on one tracker, and later steps
        /// report on sub-ranges of it.
        /// </summary>
        private List<DataItem> DoFindCompoundsMaxEnt(Analysis analysis, bool unhighlightOtherItems
            , ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);
            IChromatogram[] arrChromatograms;

            List<DataItem> arrAllFoundCompounds = new List<DataItem>();
            // Top-level tracker for this analysis; the per-sample and extraction trackers below
            // are children of it.
            LimitProgressTracker compoundsProgress = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 100);

            compoundsProgress.ReportProgress(ProgressStage.Algorithm, 0, new QualUserMessage(QualMessage.OperationStarting));


            // Holds whether to integrate and which chromatogram type to use. The cast result is
            // used directly, so this key must resolve to a PSetExtractChrom.
            PSetExtractChrom deconvExtractChrom = m_AppManager["DeconvChromExtraction"] as PSetExtractChrom;
            
            bool integrate = deconvExtractChrom.Integrate;
            
            bool useUVChromatogram = false;
            // There are three cases. Integrating a Signal chromatogram uses the UV chromatogram
            // plus a TIC. No integration (any type) or integrating TotalIon uses the MS
            // chromatogram alone. Integrating any other type throws NotImplementedException. For
            // example, Integrate false with type Signal takes the second branch.
            if (integrate && deconvExtractChrom.ChromatogramType == ChromType.Signal)
            {
                useUVChromatogram = true;
                var arrUVChrom1 = this.FindByMaxEnt_ExtractUVChromatogram(analysis, deconvExtractChrom);
                var arrTICChrom1 = this.FindByMaxEnt_ExtractChromatogram(analysis);
                // The UV chromatogram comes first and the TIC second, and only the first
                // chromatogram of each extraction is kept.
                arrChromatograms = new IChromatogram[] { arrUVChrom1[0], arrTICChrom1[0] };
            }
            else if (!integrate || deconvExtractChrom.ChromatogramType == ChromType.TotalIon)
            {
                IPSetRangeCollection DeconvTimeRanges = m_AppManager["DeconvTimeRanges"] as IPSetRangeCollection;
                // The deconvolution ranges are adopted only when the command had no ranges of its
                // own and those ranges are switched on. Both fields are overwritten, so the range
                // loop and the no-compounds message see them later. Later analyses in the batch
                // keep them, because UseRanges is now true.
                if (!m_psetTimeRanges.UseRanges && DeconvTimeRanges.UseRanges)
                {
                    m_selectedTimeRanges = DeconvTimeRanges.Ranges;
                    m_psetTimeRanges = DeconvTimeRanges.Clone();
                }
                arrChromatograms = this.FindByMaxEnt_ExtractChromatogram(analysis);
            }
            else
            {
                throw new NotImplementedException(deconvExtractChrom.ChromatogramType.ToString());
            }
            // Returns the range spectra as data items. Through arrDataItems it also gives back the
            // chromatogram items it added, one per entry of arrChromatograms.
            var arrChromDataItem = FindByMaxEnt_DeconvoluteAndExtractPeakSpectrum(analysis, actions, arrChromatograms
                , compoundsProgress, useUVChromatogram, integrate, out var arrDataItems).ToArray();
            // With the Bayesian algorithm, a list is created per sample to carry protein compound
            // info from deconvolution into compound extraction; otherwise null is passed to both
            // steps.
            bool useMfeAlgo = ((IPSetDeconvolution)m_AppManager[QualDAMethod.ParamKeyDeconvolution]).DeconvolutionAlgorithm == DeconvolutionAlgorithmType.Bayesian;

            // Progress plan: 10 points for the steps so far, then 70 points shared among the
            // spectra (90 if there are none). With three spectra, each share is 70 / 3 = 23 by
            // integer division.
            int chromProgressCn = 10, chromProgressRg = 90;
            if (arrChromDataItem.Length > 0)
            {
                chromProgressRg = 70 / arrChromDataItem.Length;
            }

            //Differentiation need to be maintenaned between 
            bool isItFirstSpectrumDeconvoluted = true;

            //Execute the algorithm for each sample in the data file
            for (int sampleCntr = 0; sampleCntr < arrChromDataItem.Length; sampleCntr++)
            {
                // Worked for three spectra. Sample 0 deconvolutes within 10 to 10 and extracts
                // within 10 to 23. Sample 1 deconvolutes within 23 to 34 (23 + 1*23/2) and
                // extracts within 23 to 46. Sample 2 deconvolutes within 46 to 69 and extracts
                // within 46 to 69.
                int cp1 = chromProgressCn + sampleCntr * chromProgressRg / 2;
                LimitProgressTracker ProgressTracker1 = new LimitProgressTracker(m_AppManager, compoundsProgress
                    , ProgressCategory.Algorithm, chromProgressCn, cp1);

                List<ProteinCpdInfo> extractedCompoundsInfo = useMfeAlgo ?
                    new List<ProteinCpdInfo>() : null;

                // isItFirstSpectrumDeconvoluted is passed by ref and kept across samples, so
                // DeconvoluteMzSpectrum can treat the first spectrum of this analysis differently
                // from the rest.
                DataItem spectrumDataItem = DeconvoluteMzSpectrum(
                                           arrChromDataItem[sampleCntr]
                                         , ref isItFirstSpectrumDeconvoluted
                                         , ProgressTracker1
                                         , actions
                                         , extractedCompoundsInfo);

                // The range spectrum item is marked before the null test, so it is marked even
                // when deconvolution produced nothing.
                arrChromDataItem[sampleCntr].SetFindCompoundResult(true, actions);

                if (spectrumDataItem == null)
                {
                    // A missing deconvolution result stops the remaining samples. The compounds
                    // found so far are still returned, and the chromatogram items are still marked
                    // below.
                    break;
                }

                spectrumDataItem.SetFindCompoundResult(true, actions);

                if (CancelCommandIndicator.Cancel)
                {
                    // A cancel returns the compounds found so far and skips the marking of the
                    // chromatogram items at the end.
                    return arrAllFoundCompounds;
                }

                //Now extract compounds from the found result
                bool extractingFromChromatogram = false;

                // Compounds are taken from the deconvoluted spectrum, not from a chromatogram,
                // hence the false flag. The extraction tracker spans from the current start to the
                // end of this sample's share.
                List<DataItem> cpdIDataItems = ExtractCpdsFromDeconvSpectrum(actions, analysis, spectrumDataItem, extractingFromChromatogram
                    , new LimitProgressTracker(m_AppManager, compoundsProgress, compoundsProgress.ProgressCategory, chromProgressCn, sampleCntr * chromProgressRg + chromProgressRg)
                    , extractedCompoundsInfo);

                //Calculate the compound averages
                if (ShowAverageMasslabelAndDiamond)
                    CalculateAverageMassForHighResData(actions, spectrumDataItem, analysis, cpdIDataItems);

                if (CancelCommandIndicator.Cancel)
                {
                    return arrAllFoundCompounds;
                }
                // The next sample's ranges start where this sample's extraction range ended.
                chromProgressCn = sampleCntr * chromProgressRg + chromProgressRg;
                arrAllFoundCompounds.AddRange(cpdIDataItems);
            }

            // arrDataItems has one entry per chromatogram, so this loop marks each chromatogram
            // item added for this analysis. The loop is reached only when the loop above was not
            // cancelled.
            for (int arrIndex = 0; arrIndex < arrChromatograms.Length; arrIndex++)
            {
                arrDataItems[arrIndex].SetFindCompoundResult(true, actions);
            }

            return arrAllFoundCompounds;
        }

        /// <summary>
        /// May clear earlier compound results first, depending on the results option. It then adds
        /// each chromatogram as a data item under the analysis and produces spectra one time range
        /// at a time, returning all of them together.
        /// </summary>
        private IEnumerable<DataItem> FindByMaxEnt_DeconvoluteAndExtractPeakSpectrum(Analysis analysis, ActionItemCollection actions
            ,IChromatogram[] arrChromatograms, LimitProgressTracker progressTracker, bool useUVChromatogram, bool integrate
            , out DataItem[] arr_ChromDataItem)
        {
            
            IPSetResultsOption findCompoundsOptions = (IPSetResultsOption)m_AppManager[QualDAMethod.ParamKeyFindCompoundsOptions];
            if (findCompoundsOptions.ClearOldResults)
            {
                // Remove existing cpd results
                this.ClearFindCpdResults(analysis, actions);
            }
            
            DataItem[] arrChromDataItem = new DataItem[arrChromatograms.Length];
            int arrChromCount = 0;

            for (arrChromCount = 0; arrChromCount < arrChromatograms.Length; arrChromCount++)
            {
                arrChromDataItem[arrChromCount] = AddChromatogram(arrChromatograms[arrChromCount], ViewBase.ViewDeterminedParentId
                    , analysis.DataSourceID, ItemGroup.None, true, actions);
            }

            arr_ChromDataItem = arrChromDataItem;
            List<DataItem> arrSpectrumDataItem = new List<DataItem>();

            // A null range collection means one pass with no range; otherwise there is one pass
            // per range. For example, three selected ranges give three passes, with the last
            // argument to the extraction false on the first pass and true on the second and third.
            int rangeCount = m_selectedTimeRanges != null ? m_selectedTimeRanges.Count : 1;
            for (int rangeCounter = 0; rangeCounter < rangeCount; rangeCounter++)
            {
                RangeCollection singleTimeRange = null;
                if (m_selectedTimeRanges != null)
                {
                    // Each pass gets a one-range collection holding a copy of that range, with the
                    // same data unit and value type, so the extraction sees only that range.
                    singleTimeRange = new RangeCollection()
                    {
                        DataUnit = m_selectedTimeRanges.DataUnit,
                        DataValueType = m_selectedTimeRanges.DataValueType
                    };
                    singleTimeRange.Add(m_selectedTimeRanges[rangeCounter].Clone());
                }

                IEnumerable<DataItem> spectrumDataItemTemp;
                if (integrate)
                {
                    //Do the chromatogram integration
                    if (useUVChromatogram)
                    {
                        // With the UV chromatogram, the deconvolution device delays are applied
                        // and the annotations reset before integrating, on every pass.
                        FindByMaxEnt_UpdateDeviceDelays(analysis, actions);
                    }

                    // Integration finds peaks in the chromatogram items and extracts their
                    // spectra, reporting on 5 to 10 of the parent tracker.
                    spectrumDataItemTemp = this.IntegrateAndExtractPeakSpectra(arrChromDataItem
                        , singleTimeRange, false
                        , new LimitProgressTracker(m_AppManager, progressTracker, ProgressCategory.Algorithm, 5, 10)
                        , true, GeneratedActions, useUVChromatogram, true, rangeCounter > 0);
                }
                else
                {
                    //In case of MS chromatograms and no integration extract the whole chromatogram
                    spectrumDataItemTemp = this.ExtractRangeSpectra(arrChromDataItem, singleTimeRange, false
                        , new LimitProgressTracker(m_AppManager, progressTracker, ProgressCategory.Algorithm, 5, 10)
                        , 75, 100, GeneratedActions, rangeCounter > 0);
                }
                // Spectra from all passes are collected in range order.
                arrSpectrumDataItem.AddRange(spectrumDataItemTemp);
            }

            return arrSpectrumDataItem;
        }

        /// <summary>
        /// Uses the device-delay settings stored under the deconvolution key. It adjusts all items
        /// of the analysis first and then resets its chromatogram annotations.
        /// </summary>
        private void FindByMaxEnt_UpdateDeviceDelays(Analysis analysis, ActionItemCollection actions)
        {
            IPSetDeviceDelayInfo devicedelaypset = (IPSetDeviceDelayInfo)m_AppManager[QualDAMethod.ParamKeyDeconvDeviceDelayInfo];
            // Adjust device delays for all the data items of this analysis
            AdjustDelayForAllItemsInAnalysis(analysis, actions, devicedelaypset);

            //Reset the existing annotations.
            m_AppManager.ResetAllChromatogramAnnotations(analysis, actions);
        }

        /// <summary>
        /// Builds non-MS extraction settings from the device name, ordinal number and signal name
        /// in the deconvolution settings. It checks that the signal exists on that device and then
        /// extracts the chromatogram.
        /// </summary>
        private IChromatogram[] FindByMaxEnt_ExtractUVChromatogram(Analysis analysis, IPSetExtractChrom deconvExtractChrom)
        {
            AppBusinessManager appBusManager = analysis.DataBusinessManager;
            string signalName = deconvExtractChrom.SignalName;

            IPSetExtractChrom uvChromPset;
            try
            {
                uvChromPset = this.CreatePSetExtractChromNonMS(deconvExtractChrom.ChromatogramType, deconvExtractChrom.DeviceName
                                                              , signalName, deconvExtractChrom.OrdinalNumber.ToString()
                                                              , appBusManager.DataAccessObject.FileInformation);
            }
            catch (ArgumentOutOfRangeException)
            {
                // A failure with ArgumentOutOfRangeException becomes a user-facing error naming
                // the device, with its ordinal number appended directly to the name.
                QualUserMessage eMsg = new QualUserMessage(QualMessage.UV_Extraction_Failed_0
                                        , deconvExtractChrom.DeviceName + deconvExtractChrom.OrdinalNumber);
                throw new MSDAApplicationException(eMsg);
            }

            string[] deviceSignals = (uvChromPset as PSetExtractChrom).GetSignalName(StoredDataType.Chromatogram);
            // The requested signal must be among the device's chromatogram signals; otherwise the
            // command stops with a message naming both the signal and the device.
            if (!deviceSignals.Contains(signalName))
            {
                QualUserMessage eMsg = new QualUserMessage(QualMessage.SignalNotFoundForDevice_0_1, signalName
                                         , deconvExtractChrom.DeviceName + deconvExtractChrom.OrdinalNumber);
                throw new MSDAApplicationException(eMsg);
            }
            IChromatogram[] arrChol = appBusManager.ExtractChromatogram(uvChromPset, null, null);

            return arrChol;
        }

        /// <summary>
        /// Builds MS-level settings from scratch. BasePeak is used when the deconvolution
        /// chromatogram-type parameter's string equals the BasePeak name, and TotalIon for any
        /// other value. The method's mass exclusion ranges are applied.
        /// </summary>
        private IChromatogram[] FindByMaxEnt_ExtractChromatogram(Analysis analysis)
        {
            IChromatogram[] arrChol;// Deconv Extract Parameters

            IPSetDeconvolution deconvPSet = m_AppManager[QualDAMethod.ParamKeyDeconvolution] as IPSetDeconvolution;
            IParameter chromType = deconvPSet[PSetDeconvolution.KeyChromatogramType];
            
            var deconvExtractChrom = new PSetExtractChrom();
            if (chromType.ValueString == ChromType.BasePeak.ToString())
            {
                deconvExtractChrom.ChromatogramType = ChromType.BasePeak;
            }
            else
            {
                deconvExtractChrom.ChromatogramType = ChromType.TotalIon;
            }
            deconvExtractChrom.MSLevelFilter = MSLevel.MS;
            
            IPSetExcludeMass massExclusion = (IPSetExcludeMass)m_AppManager[QualDAMethod.ParamKeyMassExclusionRange];
            
            arrChol = analysis.DataBusinessManager.ExtractChromatogram(deconvExtractChrom, massExclusion, null);
            
            return arrChol;
        }
        
        /// <summary>
        /// Fills the AMDIS parameters from the method settings and from the analysis's data access,
        /// including the shared time ranges and the start of each time segment. It runs
        /// AMDISAlgorithm through ExecuteFindCompounds with progress from 0 to 100.
        /// </summary>
        private List<DataItem> DoFindCompoundsByAMDISDeconvOnAnalysis(Analysis analysis
                                                                    , bool unhighlightOtherItems
                                                                    , ActionItemCollection GeneratedActions)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            try
            {
                //Fetch the find by AMDIS Deconv parameters
                AMDISDeconvParameters aParameters = new AMDISDeconvParameters();

                aParameters.DataAccess = analysis.DataBusinessManager.DataAccessObject;
                aParameters.SelectedTimeRange = this.m_psetTimeRanges;

                //Parameters that we need to pass for AMDIS
                aParameters.ChromDeconvSettings = (IPSetAMDISSettings)
                    m_AppManager[QualDAMethod.ParamkeyChromDeconvolution];

                //Get the chromdeconv compounds
                aParameters.ChromDeconvFilter = (IPSetChromDeconvolutionCompound)
                    m_AppManager[QualDAMethod.ParamkeyChromDeconvFilter];

                aParameters.PSetMSPeakFilterForAgile =
                    (PSetMSPeakFilter)this.m_AppManager[QualDAMethod.ParamKeyMSPeakFilters];

                // Only the segment starts are passed on. For example, segments 0 to 5 and 5 to 12
                // give the start points {0, 5}.
                RangeCollection AMDISXRange = aParameters.DataAccess.GetTimeSegmentRanges();
                double[] AMDISStartPoints = new double[AMDISXRange.Count];
                for (int AMDISCounter = 0; AMDISCounter < AMDISXRange.Count; AMDISCounter++)
                {
                    IRange AMDISRange = AMDISXRange[AMDISCounter];
                    AMDISStartPoints[AMDISCounter] = AMDISRange.Start;
                }
                aParameters.TimeSegStartPoints = AMDISStartPoints;

                aParameters.PSetChromPeakFilterForAgile =
                    (PSetChromPeakFilter)this.m_AppManager[QualDAMethod.ParamKeyChromPeakFilters];

                //Create the find Compound algorithm, image the algorithm execution 
                IFindCompounds algo = new AMDISAlgorithm();

                //Execute and return the resulting compounds
                var lstResults = this.ExecuteFindCompounds(algo, aParameters,
                                     analysis.DataSourceID, unhighlightOtherItems, null, true
                                    , new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 100)
                                    , GeneratedActions);
                return lstResults;
            }            
            finally
            {
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Empty hook run after each analysis with the compounds its path returned, before that
        /// analysis is checked for having none.
        /// </summary>
        protected virtual void DoPostProcessing(DataItem diAnalysis, List<DataItem> newCompounds)
        {
        }

        /// <summary>
        /// Adds a single message listing every analysis that produced nothing, one name per line,
        /// with the range text included when ranges are on. Nothing is raised when the list is
        /// empty or the command was cancelled.
        /// </summary>
        private void RaiseErrorIfNoCompounsWereGenerated(StringBuilder analysisWithNoCompounds)
        {
            if (analysisWithNoCompounds.Length > 0 && !CancelCommandIndicator.Cancel)
            {
                IUserMessage aMsg = null;
                if (m_psetTimeRanges.UseRanges)
                {
                    aMsg = new QualUserMessage(QualMessage.NoCompoundsFoundInRange_0_inFiles_1,
                                                m_psetTimeRanges.Ranges.ValueString(0, true),
                                                analysisWithNoCompounds.ToString());
                }
                else
                {
                    aMsg = new QualUserMessage(QualMessage.NoCompoundsFoundInFiles_0, 
                                                analysisWithNoCompounds.ToString());
                }

                GeneratedActions.AddUserMessage(aMsg);
            }
        }

        /// <summary>
        /// Lists the given file names one per line in one message. An empty list or a cancelled
        /// command raises nothing.
        /// </summary>
        private void RaiseMessageForNonAllIonsDataFile(List<String> fileNameList)
        {
            if (fileNameList.Count <= 0 || CancelCommandIndicator.Cancel)
            {
                return;
            }

            StringBuilder analysisWithNoCompounds = new StringBuilder();
            for (int counter = 0; counter < fileNameList.Count; counter++)
            {
                analysisWithNoCompounds.AppendLine(fileNameList[counter]);
            }

            IUserMessage aMsg = new QualUserMessage(QualMessage.NotAllIonsDataFiles, analysisWithNoCompounds.ToString());
            GeneratedActions.AddUserMessage(aMsg);
        }
        #endregion

        #region Operation Enabling Checks

        /// <summary>
        /// Dispatches to the check for each operation. On success a check returns the applicable
        /// analysis items through data; on failure it returns a reason. GenerateFragmentationReport
        /// is not listed and throws here.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, int[] selectedAnalysisIds, AppOperations selectedFindCompounds, out IUserMessage reasonIfNotAllowed, out object data)
        {
            switch (selectedFindCompounds)
            {
                case AppOperations.ExtractCompoundsManualMSMS:
                    return IsFindCompoundsManualMSMSAllowed(appState, selectedAnalysisIds, out reasonIfNotAllowed, out data);
                case AppOperations.ExtractCompoundsMassHunterMSMS:
                    return IsFindCompoundsMassHunterAllowed(appState, selectedAnalysisIds, out reasonIfNotAllowed, out data);
                case AppOperations.ExtractCompoundsAutoMSMS:
                    return IsFindCompoundsAutoMSMSAllowed(appState, selectedAnalysisIds, out reasonIfNotAllowed, out data);
                case AppOperations.ExtractCompoundsByFormula:
                    return IsFindCompoundsByFormulaAllowed(appState, selectedAnalysisIds, out reasonIfNotAllowed, out data);
                case AppOperations.ExtractCompoundsByAMDISDeconv:
                    return IsFindCompoundsAMDISAllowed(appState, selectedAnalysisIds, out reasonIfNotAllowed, out data);
                case AppOperations.ExtractCompound:
                    return IsFindCompoundsMRMAllowed(appState, selectedAnalysisIds, out reasonIfNotAllowed, out data);
                case AppOperations.ExtractCompoundsByDeconvolution:
                    return IsFindCompoundsMaxEntAllowed(appState, selectedAnalysisIds, out reasonIfNotAllowed, out data);
                case AppOperations.ExtractCompoundByIntegration:
                    return IsFindCompoundsbyIntegrationAllowed(appState, selectedAnalysisIds, out reasonIfNotAllowed, out data);
                default:
                    throw new ArgumentException("Invalid selected find compounds operation - " + selectedFindCompounds.ToString());
            }
        }

        /// <summary>
        /// Range-based check used for GenerateFragmentationReport. It has three stages: at least
        /// one non-null range with a different start and end; at least one analysis where
        /// find-by-formula applies; and a highlighted MS chromatogram, of stage 1 or lower, whose
        /// parent compound was mined by formula.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, int[] selectedAnalysisIds
            , RangeCollection selectedTimeRanges, out IUserMessage reasonIfNotAllowed, out object data)
        {
            bool noSelection = true;
            // A collection holding only zero-width ranges counts as no selection. For example,
            // {2.0 to 2.0} is refused, while {2.0 to 2.0, 3.0 to 4.0} passes.
            if(selectedTimeRanges == null || selectedTimeRanges.Count == 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.No_range_selected_for_manualextractcompound);
                data = null;
                return false;
            }

            for(int rangeCntr = 0; rangeCntr < selectedTimeRanges.Count; rangeCntr++)
            {
                IRange anRange = selectedTimeRanges[rangeCntr];
                if(anRange != null && anRange.Start != anRange.End)
                {
                    noSelection = false;
                    break;
                }
            }

            if(noSelection)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.No_range_selected_for_manualextractcompound);
                data = null;
                return false;
            }

            //get the analysis by formula allowd condition
            bool allowedForFindCompounds = IsFindCompoundsByFormulaAllowed(appState, selectedAnalysisIds, out reasonIfNotAllowed, out data);
            if (!allowedForFindCompounds)
                return false;

            DataItem[] applicableAnalyses = data as DataItem[];
            // Only highlighted compound chromatograms of the applicable analyses are searched, and
            // the first match ends the search.
            DataItem[] highlightCompoundItems = QualCommandBase.QueryHighlightedCompoundChroms(appState, applicableAnalyses);
            for (int Count = 0; Count < highlightCompoundItems.Length; Count++)
            {
                var deconvolutedSpectrum = highlightCompoundItems[Count].InnerDataObject as IMSChromatogram;
                // Chromatograms whose MS stage is above 1 are skipped, as are items that are not
                // MS chromatograms.
                if (deconvolutedSpectrum != null && (deconvolutedSpectrum.Description.MSDetails.MSStage <= 1))
                {
                    DataItem parentCompound = appState.DataHeirarchy.GetDataItem(highlightCompoundItems[Count].ParentID);
                    if (parentCompound != null && parentCompound.InnerDataObject is ICompound
                        && ((ICompound)parentCompound.InnerDataObject).CpdMiningAlgorithm == CpdMiningAlgorithm.Formula)
                    {
                        // Find Compound by formula enabled. Now set the original data object
                        data = new DataItem[] { appState.DataHeirarchy.GetDataItem(parentCompound.DataSourceID) };
                        // On a match, data is narrowed to the single item looked up by the parent
                        // compound's DataSourceID, so only that one analysis is processed.
                        return true;
                    }
                }
            }
            reasonIfNotAllowed = new QualUserMessage(QualMessage.No_highlighted_cpd_chromatogram);
            return false;
        }

        /// <summary>
        /// Accepts non-imported analyses whose MS scan data is stored as profile or peak-centroided
        /// spectra. Analyses without MS scan information are skipped.
        /// </summary>
        static bool IsFindCompoundsMaxEntAllowed(AppManager appState, int[] selectedAnalysisIds
            , out IUserMessage reasonIfNotAllowed, out object data)
        {
            var analyses = QualCommandBase.GetAnalysisListToOperateStatic(appState, selectedAnalysisIds);
            List<DataItem> lstApplicableAnalyses = new List<DataItem>();
            for (int count = 0; count < analyses.Count; count++)
            {
                if (analyses[count].IsImportedAnalysis())
                {
                    continue;
                }
                IBDAFileInformation info = analyses[count].DataAccess.FileInformation;
                var msInfo = info.MSScanFileInformation;
                if (msInfo != null)
                {
                    MSStorageMode format = msInfo.SpectraFormat;

                    if (format == MSStorageMode.ProfileSpectra || format == MSStorageMode.PeakCentroided)
                    {
                        lstApplicableAnalyses.Add(appState.DataHeirarchy.GetDataItem(analyses[count].DataSourceID));
                    }
                }
            }
            //Check if there exists any applicable analysis
            if (lstApplicableAnalyses.Count > 0)
            {
                data = lstApplicableAnalyses.ToArray();
                reasonIfNotAllowed = null;
                return true;
            }
            reasonIfNotAllowed = new QualUserMessage(QualMessage.MaxEntRequiresProfileSpectra);
            data = null;
            return false;
        }

        /// <summary>
        /// Refuses with the MS-scan-data message when no selected analysis suits AMDIS.
        /// </summary>
        static bool IsFindCompoundsAMDISAllowed(AppManager appState, int[] selectedAnalysisIds
            , out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Check if there is ms chorm with mass spectra attached to it.
            DataItem[] finalResult = FindByAMDISDeconvGetApplicableAnalyses(appState, selectedAnalysisIds);

            if (finalResult.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.Operation_Requires_MS_Scan_Data);
                data = null;
                return false;
            }
            reasonIfNotAllowed = null;
            data = finalResult;
            return true;
        }

        /// <summary>
        /// Public lookup of applicable analyses for each operation. GenerateFragmentationReport
        /// shares the find-by-formula list, and ExtractCompoundsByDeconvolution uses the same
        /// filter as ExtractCompoundsMassHunterMSMS.
        /// </summary>
        public static DataItem[] GetApplicableAnalyses(AppManager appManager, AppOperations findCompoundAlgorithm
            , int[] analysisIds = null)
        {
            switch (findCompoundAlgorithm)
            {
                case AppOperations.ExtractCompoundsManualMSMS:
                    return ManualMSMSGetApplicableAnalyses(appManager, analysisIds);
                case AppOperations.ExtractCompoundsMassHunterMSMS:
                    return MassHunterGetApplicableAnalyses(appManager, analysisIds);
                case AppOperations.ExtractCompoundsAutoMSMS:
                    return AutoMSMSGetApplicableAnalyses(appManager, analysisIds);
                case AppOperations.ExtractCompoundsByFormula:
                case AppOperations.GenerateFragmentationReport:
                    return FindByFormulaGetApplicableAnalyses(appManager, analysisIds);
                case AppOperations.ExtractCompoundsByAMDISDeconv:
                    return FindByAMDISDeconvGetApplicableAnalyses(appManager, analysisIds);
                case AppOperations.ExtractCompound:
                    return MRMGetApplicableAnalyses(appManager, analysisIds);
                case AppOperations.ExtractCompoundsByDeconvolution:
                    return MassHunterGetApplicableAnalyses(appManager, analysisIds);
                case AppOperations.ExtractCompoundByIntegration:
                    return CmdFindCompoundsByIntegration.GetApplicableAnalyses(appManager, analysisIds);
                default:
                    throw new ArgumentException("Invalid selected find compounds operation - " + findCompoundAlgorithm.ToString());
            }
        }

        /// <summary>
        /// Null and imported analyses are skipped. An analysis is kept when the algorithm's static
        /// applicability test accepts its data access object, and each kept analysis is returned as
        /// its data item from the hierarchy. The filters below follow the same pattern with their
        /// own algorithms.
        /// </summary>
        static DataItem[] FindByAMDISDeconvGetApplicableAnalyses(AppManager appManager, int[] analysisIds)
        {
            var analyses = QualCommandBase.GetAnalysisListToOperateStatic(appManager, analysisIds);
            List<DataItem> lstApplicableAnalyses = new List<DataItem>();
            for (int count = 0; count < analyses.Count; count++)
            {
                Analysis anAnalysis = analyses[count];
                if (anAnalysis != null)
                {
                    if (anAnalysis.IsImportedAnalysis())
                    {
                        continue;
                    }
                    bool IsAMDISApp = AMDISAlgorithm.IsAlgorithmApplicableForData(
                    anAnalysis.DataBusinessManager.DataAccessObject);
                    if (IsAMDISApp == true)
                    {
                        lstApplicableAnalyses.Add(appManager.DataHeirarchy.GetDataItem(anAnalysis.DataSourceID));
                    }
                }
            }
            return lstApplicableAnalyses.ToArray();
        }

        static DataItem[] ManualMSMSGetApplicableAnalyses(AppManager appManager, int[] analysisIds)
        {
            var analyses = QualCommandBase.GetAnalysisListToOperateStatic(appManager, analysisIds);
            List<DataItem> lstApplicableAnalyses = new List<DataItem>();
            for (int count = 0; count < analyses.Count; count++)
            {
                Analysis anAnalysis = analyses[count];
                if (anAnalysis != null)
                {
                    if (anAnalysis.IsImportedAnalysis())
                    {
                        continue;
                    }
                    bool hasMSMS = FindCpdsManualMsMs.IsAlgorithmApplicableForData(
                    anAnalysis.DataBusinessManager.DataAccessObject);
                    if (hasMSMS == true)
                    {
                        lstApplicableAnalyses.Add(appManager.DataHeirarchy.GetDataItem(anAnalysis.DataSourceID));
                    }
                }
            }
            return lstApplicableAnalyses.ToArray();
        }

        /// <summary>
        /// An empty result refuses the operation with the message that no analysis with MS/MS data
        /// is open.
        /// </summary>
        static bool IsFindCompoundsManualMSMSAllowed(AppManager appState, int[] selectedAnalysisIds
            , out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Check if there is ms chorm with mass spectra attached to it.
            DataItem[] finalResult = ManualMSMSGetApplicableAnalyses(appState, selectedAnalysisIds);

            if (finalResult.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.AnalysisWithMSMSDataNotOpen);
                data = null;
                return false;
            }
            reasonIfNotAllowed = null;
            data = finalResult;
            return true;
        }

        /// <summary>
        /// Picks the peak-finding parameter type from the type of the integrator settings, tested
        /// in this order, so the first matching interface wins. Each branch attaches the targeted
        /// MS/MS chromatogram peak filters and the shared time ranges, except the IPSetCoreAgile
        /// branch. Any other settings type gets FindPeaksMsMsChromParameters, which carries no
        /// integrator settings.
        /// </summary>
        void GetParametersForIntegrator(FindCpdsManualMsMsParameters findParams, IPSetPeakFind peakFindPSet)
        {
            if (peakFindPSet is IPSetRTEIntegrator)
            {
                var findPeaksParams = new FindPeaksGeneralChromParameters();
                findPeaksParams.PeakFinderParameters = peakFindPSet as IPSetRTEIntegrator;
                findPeaksParams.PeakFilterParameters = m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters] as IPSetPeakFilter;
                findPeaksParams.TimeRangeRestrictions = m_psetTimeRanges;
                findParams.IntegratorParameters = findPeaksParams;
            }
            else if (peakFindPSet is IPSetChemStationIntegratorSettings)
            {
                var findPeaksParams = new FindPeaksChemStationIntegratorParameters();
                findPeaksParams.IntegratorSettings = peakFindPSet as IPSetChemStationIntegratorSettings;
                findPeaksParams.PeakFilterParameters = m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters] as IPSetPeakFilter;
                findPeaksParams.TimeRangeRestrictions = m_psetTimeRanges;
                findParams.IntegratorParameters = findPeaksParams;
            }
            else if (peakFindPSet is IPSetGenieIntegrator)
            {
                var findPeaksParams = new GenieFindPeaksParameters();
                findPeaksParams.Parameters = peakFindPSet as IPSetGenieIntegrator;
                findPeaksParams.Filter = m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters] as IPSetPeakFilter;
                findPeaksParams.TimeRangeRestrictions = m_psetTimeRanges;
                findParams.IntegratorParameters = findPeaksParams;
            }
            else if (peakFindPSet is IPSetCoreAgile)
            {
                // Reads findParams.DataAccess, so callers must set it before calling this method.
                findParams.IntegratorParameters = SetAgileIntegratorParams(findParams.DataAccess, m_psetTimeRanges);
            }
            else
            {
                var findPeaksParams = new FindPeaksMsMsChromParameters();
                findPeaksParams.PeakFilterParameters = m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters] as IPSetPeakFilter;
                findPeaksParams.TimeRangeRestrictions = m_psetTimeRanges;
                findParams.IntegratorParameters = findPeaksParams;
            }
        }

        static DataItem[] MassHunterGetApplicableAnalyses(AppManager appManager, int[] analysisIds)
        {
            var analyses = QualCommandBase.GetAnalysisListToOperateStatic(appManager, analysisIds);
            List<DataItem> lstApplicableAnalyses = new List<DataItem>();
            for (int count = 0; count < analyses.Count; count++)
            {
                Analysis anAnalysis = analyses[count];
                if (anAnalysis != null)
                {
                    if (anAnalysis.IsImportedAnalysis())
                    {
                        continue;
                    }
                    bool CanPerfomMH = FindCpdsMassHunter.IsAlgorithmApplicableForData(
                    anAnalysis.DataBusinessManager.DataAccessObject);
                    if (CanPerfomMH == true)
                    {
                        lstApplicableAnalyses.Add(appManager.DataHeirarchy.GetDataItem(anAnalysis.DataSourceID));
                    }
                }
            }
            return lstApplicableAnalyses.ToArray();
        }

        /// <summary>
        /// Inverse filter: keeps the non-imported analyses whose results FindCpdsMassHunter cannot
        /// write.
        /// </summary>
        static DataItem[] MfeResultNonWriteableAnalyses(AppManager appManager, int[] analysisIds)
        {
            var analyses = QualCommandBase.GetAnalysisListToOperateStatic(appManager, analysisIds);
            List<DataItem> lstApplicableAnalyses = new List<DataItem>();
            for (int count = 0; count < analyses.Count; count++)
            {
                Analysis anAnalysis = analyses[count];
                if (anAnalysis != null)
                {
                    if (anAnalysis.IsImportedAnalysis())
                    {
                        continue;
                    }
                    bool writable = FindCpdsMassHunter.CanWriteResults(
                    anAnalysis.DataBusinessManager.DataAccessObject);
                    if (writable == false)
                    {
                        lstApplicableAnalyses.Add(appManager.DataHeirarchy.GetDataItem(anAnalysis.DataSourceID));
                    }
                }
            }
            return lstApplicableAnalyses.ToArray();
        }

        /// <summary>
        /// Refuses when no analysis suits the algorithm. It also refuses when any applicable
        /// analysis is unwriteable, even if others are writeable: applicable {A, B} with
        /// unwriteable {B} refuses the whole operation. Analyses are matched by ItemID.
        /// </summary>
        static bool IsFindCompoundsMassHunterAllowed(AppManager appState, int[] selectedAnalysisIds
            , out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItem[] finalResult = MassHunterGetApplicableAnalyses(appState, selectedAnalysisIds);

            // Deconvolution algorithm also need file to be Mass Hunter writeable.
            if (finalResult.Length > 0)
            {
                DataItem[] nonWriteables = MfeResultNonWriteableAnalyses(appState, selectedAnalysisIds);
                if(nonWriteables.Length > 0)
                {
                    foreach (DataItem analysis in finalResult)
                    {
                        foreach (DataItem nonWriteableAnalysis in nonWriteables)
                        {
                            if (analysis.ItemID == nonWriteableAnalysis.ItemID)
                            {
                                reasonIfNotAllowed = new QualUserMessage(QualMessage.MfeResultFileNotWriteable);
                                data = null;
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.Operation_Requires_MS_Scan_Data);
                data = null;
                return false;
            }
            IPSetMassHunterProcessing massHunter = appState[QualDAMethod.ParamKeyMFEProcessing] as IPSetMassHunterProcessing;
            var featureConfig = AppFeatureConfig.Configuration;
            reasonIfNotAllowed = null;

            // The LMFE target data type also needs the Key_BioConfirmEnabled entry in the feature
            // configuration; without it the operation is refused.
            if (massHunter != null && massHunter.TargetDataType == MassHunterTargetDataType.DeconvolutedSPectra_LMFE)
            {
                if (!featureConfig.Contains(QualFeatureConfig.Key_BioConfirmEnabled))
                {
                    reasonIfNotAllowed = new QualUserMessage(QualMessage.LMFERequiresBioconfirmInstallation);
                    data = null;
                    return false;
                }
                else
                {
                    featureConfig.IsApplicable(QualFeatureConfig.Key_BioConfirmEnabled);
                }
            }
            reasonIfNotAllowed = null;
            data = finalResult;
            return true;
        }

        static DataItem[] AutoMSMSGetApplicableAnalyses(AppManager appManager, int[] analysisIds)
        {
            var analyses = QualCommandBase.GetAnalysisListToOperateStatic(appManager, analysisIds);
            List<DataItem> lstApplicableAnalyses = new List<DataItem>();
            for (int count = 0; count < analyses.Count; count++)
            {
                Analysis anAnalysis = analyses[count];
                if (anAnalysis != null)
                {
                    if (anAnalysis.IsImportedAnalysis())
                    {
                        continue;
                    }
                    bool hasAMsMsModel = FindCpdsAutoMsMs.IsAlgorithmApplicableForData(
                    anAnalysis.DataBusinessManager.DataAccessObject);
                    if (hasAMsMsModel == true)
                    {
                        lstApplicableAnalyses.Add(appManager.DataHeirarchy.GetDataItem(anAnalysis.DataSourceID));
                    }
                }
            }
            return lstApplicableAnalyses.ToArray();
        }

        /// <summary>
        /// An empty result refuses the operation with the data-dependent MS/MS message.
        /// </summary>
        static bool IsFindCompoundsAutoMSMSAllowed(AppManager appState, int[] selectedAnalysisIds
            , out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Check if there is ms chorm with mass spectra attached to it.
            DataItem[] finalResult = AutoMSMSGetApplicableAnalyses(appState, selectedAnalysisIds);

            if (finalResult.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.AnalysisWithDataDependentMSMSNotOpen);
                data = null;
                return false;
            }
            reasonIfNotAllowed = null;
            data = finalResult;
            return true;
        }

        /// <summary>
        /// Targeted MS/MS: the compounds of the method's targeted precursors, found by
        /// integrating their MS/MS chromatograms with the integrator chosen for MS/MS data (and
        /// the targeted MS/MS chromatogram peak filters and time ranges), with the MS/MS peak
        /// spectrum extraction settings.
        /// </summary>
        private List<DataItem> DoFindCompoundsManualMSMSOnAnalysis(Analysis analysis
                                                    , bool unhighlightOtherItems
                                                    , ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            try
            {
                FindCpdsManualMsMsParameters findParams = new FindCpdsManualMsMsParameters();
                findParams.AnalysisFileName = analysis.AbbreviatedName;
                findParams.DataAccess = analysis.DataBusinessManager.DataAccessObject;
                findParams.FindCpdsPSet = m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_Processing] as IPSetFindCpdsTargetedMsMs;
                findParams.MsMsPeakSpectrumExtractPSet = m_AppManager[QualDAMethod.ParamKeyMSMSPeakSpectrumExtract] as IPSetPeakSpectrumExtraction;

                // The integrator chosen for MS/MS data, with the targeted MS/MS chromatogram peak
                // filters and the selected time ranges.
                IPSetPeakFind selectedIntegrator = analysis.DataBusinessManager.GetSelectedIntegratorParamSet(QualDataType.MSMSData);
                // Both the algorithm and its settings are chosen for MS/MS data. DataAccess is set
                // above because the IPSetCoreAgile branch of GetParametersForIntegrator reads it.
                findParams.IntegratorAlgorithm = analysis.DataBusinessManager.GetSelectedIntegrator(QualDataType.MSMSData);
                GetParametersForIntegrator(findParams, selectedIntegrator);

                IFindCompounds algo = new FindCpdsManualMsMs();
                return this.ExecuteFindCompounds(algo, findParams,
                        analysis.DataSourceID, unhighlightOtherItems, null, true
                        , new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 100)
                        , actions);
            }
            finally
            {
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Molecular features: the compounds the molecular feature extractor finds with the
        /// method's molecular feature processing settings and the selected time ranges.
        /// </summary>
        private List<DataItem> DoFindCompoundsMassHunterOnAnalysis(Analysis analysis
                                                    , bool unhighlightOtherItems
                                                    , ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            try
            {
                FindCpdsMassHunterParameters findParams = new FindCpdsMassHunterParameters();
                findParams.AnalysisFileName = analysis.AbbreviatedName;
                findParams.DataAccess = analysis.DataBusinessManager.DataAccessObject;
                findParams.ProcessingParameters = m_AppManager[QualDAMethod.ParamKeyMFEProcessing] as IPSetMassHunterProcessing;
                // The wrapper object itself is passed, so ranges the command holds at this point,
                // including ones adopted earlier in the batch, apply.
                findParams.TimeRangeFilters = m_psetTimeRanges;

                IFindCompounds algo = new FindCpdsMassHunter();
                return this.ExecuteFindCompounds(algo, findParams,
                        analysis.DataSourceID, unhighlightOtherItems, null, true
                        , new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 100)
                        , actions);
            }
            finally
            {
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Data-dependent MS/MS path. The method settings, the analysis's background spectrum, the
        /// mass exclusions and the shared time ranges go to FindCpdsAutoMsMs, which runs with
        /// progress from 0 to 100.
        /// </summary>
        private List<DataItem> DoFindCompoundsAutoMSMSOnAnalysis(Analysis analysis
                                                    , bool unhighlightOtherItems
                                                    , ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            try
            {
                //Get the List of Confirm Formulas Parameters
                FindCpdsAutoMsMsParameters findParams = new FindCpdsAutoMsMsParameters();

                //Get the FindCompoundByFormula parameters
                findParams.FindCpdParameters = m_AppManager[QualDAMethod.ParamKeyFindCpdsAutoMsMs]
                    as IPSetFindCpdsAutoMsMs;

                //Setting the bgSpectrum
                findParams.AnalysisFileName = analysis.AbbreviatedName;
                // The background spectrum is looked up by the analysis's data source id.
                findParams.BackgroundSpectrum = GetBackGroundSpectra(analysis.DataSourceID);
                findParams.DataAccess = analysis.DataBusinessManager.DataAccessObject;
                findParams.ExcludedMasses = m_AppManager[QualDAMethod.ParamKeyMassExclusionRange] as IPSetExcludeMass;
                findParams.TimeRangeFilters = m_psetTimeRanges;

                //Instantiate necessary objects
                IFindCompounds algo = new FindCpdsAutoMsMs();

                //Execute and return the resulting compounds
                return this.ExecuteFindCompounds(algo, findParams,
                        analysis.DataSourceID, unhighlightOtherItems, null, true
                        , new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 100)
                        , actions);
            }
            finally
            {
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }
        
        static DataItem[] FindByFormulaGetApplicableAnalyses(AppManager appManager, int[] analysisIds)
        {
            var analyses = QualCommandBase.GetAnalysisListToOperateStatic(appManager, analysisIds);
            List<DataItem> lstApplicableAnalyses = new List<DataItem>();
            for (int ancntr = 0; ancntr < analyses.Count; ancntr++)
            {
                Analysis anAnalysis = analyses[ancntr];
                if (anAnalysis != null)
                {
                    if (anAnalysis.IsImportedAnalysis())
                    {
                        continue;
                    }
                    bool Applicable = FindCpdsByFormula.IsAlgorithmApplicableForData(
                    anAnalysis.DataBusinessManager.DataAccessObject);
                    if (Applicable == true)
                    {
                        lstApplicableAnalyses.Add(appManager.DataHeirarchy.GetDataItem(anAnalysis.DataSourceID));
                    }
                }
            }
            return lstApplicableAnalyses.ToArray();
        }

        /// <summary>
        /// Protected so derived commands can reuse it; the range-based IsCommandAllowed also relies
        /// on it for its second stage.
        /// </summary>
        protected static bool IsFindCompoundsByFormulaAllowed(AppManager appState, int[] selectedAnalysisIds
                                            , out IUserMessage reasonIfNotAllowed, out object data)
        {
            //Check if there is ms chorm with mass spectra attached to it.
            DataItem[] finalResult = FindByFormulaGetApplicableAnalyses(appState, selectedAnalysisIds);

            if (finalResult.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.Operation_Requires_MS_Scan_Data);
                data = null;
                return false;
            }
            reasonIfNotAllowed = null;
            data = finalResult;
            return true;
        }

        /// <summary>
        /// Builds the formula parameters for this analysis and runs the algorithm in
        /// formula-generation mode.
        /// </summary>
        private List<DataItem> DoFindCompoundsByFormulaOnAnalysis(Analysis analysis
                                                                , bool unhighlightOtherItems
                                                                , ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            try
            {
                //Get the parameters for algorithm
                FindCpdsByFormulaParameters findParams = GetFindFbFParams(analysis);
                return CallFindByFormulaAlgorithm(analysis, findParams, unhighlightOtherItems
                    , AppOperations.ExtractCompoundsByFormula, actions);
            }
            finally
            {
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Shared by the formula operation and by callers passing GenerateFragmentationReport,
        /// which turns formula-generation mode off. Without sample purity, the algorithm reports on
        /// 0 to 100. With it, the algorithm reports on 0 to 90 and the purity step on 91 to 100;
        /// the purity step receives the compound list by ref and may replace it.
        /// </summary>
        protected List<DataItem> CallFindByFormulaAlgorithm(Analysis analysis
                                                                , FindCpdsByFormulaParameters findParams
                                                                , bool unhighlightOtherItems
                                                                , AppOperations appOp
                                                                , ActionItemCollection actions)
        {
            bool isFormulaGenerationMode = true;
            if (appOp == AppOperations.GenerateFragmentationReport)
                isFormulaGenerationMode = false;

            IFindCompounds algo = new FindCpdsByFormula();
            IPSetSamplePurity pSamplePurity = (IPSetSamplePurity)this.m_AppManager[QualDAMethod.ParamKeySamplePurity];
            // Execute and return the resulting compounds
            if (!pSamplePurity.ComputeSamplePurity)
            {
                return this.ExecuteFindCompounds(algo, findParams,
                         analysis.DataSourceID, unhighlightOtherItems, null, isFormulaGenerationMode
                        , new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 100)
                        ,actions);
            }

            var lstFoundCompounds = this.ExecuteFindCompounds(algo, findParams,
                 analysis.DataSourceID, unhighlightOtherItems, null, isFormulaGenerationMode
                , new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 90)
                , actions);

            // Do sample purity calculation
            ComputeSamplePurity(ref lstFoundCompounds, analysis, pSamplePurity
                              , new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 91, 100), actions);
                              
            return lstFoundCompounds;
        }
        /// <summary>
        /// Collects every setting the formula algorithm reads from the method. Peak finding, charge
        /// state, spectrum extraction and integrator selection use their MS-specific keys.
        /// </summary>
        protected FindCpdsByFormulaParameters GetFindFbFParams(Analysis analysis)
        {
            FindCpdsByFormulaParameters findParams = new FindCpdsByFormulaParameters();

            findParams.IPSetTofPeakFinder = m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.PeakFinding
                                                                                , QualDataType.ms, false)] as IPSetTofPeakFinder;
            findParams.NegativeProbableSpecies = m_AppManager[QualDAMethod.ParamKeyProbableNegSpecies]
                                                    as IPSetProbableSpecies;
            findParams.PositiveProbableSpecies = m_AppManager[QualDAMethod.ParamKeyProbablePosSpecies]
                                                    as IPSetProbableSpecies;                                              
            findParams.PSetChargeStateAssignment = m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.ChargeState
                                                                                        , QualDataType.ms, false)] 
                                                        as IPSetChargeStateAssignment;
            findParams.PsetSmoothing = m_AppManager[QualDAMethod.ParamKeyChromatogramSmoothing] as IPSetSmoothing;
            findParams.PSetPeakSpectrumExtraction = m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.PeakSpectrumExtraction
                                                                                            , QualDataType.ms, false)] 
                                            as IPSetPeakSpectrumExtraction;
            findParams.PSetFindCpdsFormula = m_AppManager[QualDAMethod.ParamKeyFindCompoundsFormula]
                                                as IPSetFindCpdsFormula;
            findParams.PSetIdentityScoring = m_AppManager[QualDAMethod.ParamKeyIdScoring] as IPSetIdentityScoring;
            findParams.PSetPeakFilterMsMs = (IPSetPeakFilter)m_AppManager[QualDAMethod.ParamKeyMSMSPeakFilters];
            // Read again below to choose the integrator parameters, with the find-by-formula
            // chromatogram peak filters and the command's time ranges, so it must be assigned
            // first.
            findParams.PSetIntegratorSelection = (IPSetIntegratorSelection)m_AppManager[QualDAMethod.GetUsageKey
                                                        (QualFunctionality.IntegratorSelection, QualDataType.ms, false)];

            findParams.PSetFragIonConfirmation = (IPSetFragIonConfirmation)m_AppManager[QualDAMethod.ParamKeyFragIonConfirmation];

            findParams.PSetSignalToNoise = (IPSetSignalToNoise)m_AppManager[QualDAMethod.ParamKeySignalToNoise];
            findParams.PSetFormulaCalculator = (IPSetFormulaCalculator)m_AppManager[QualDAMethod.ParamKeyFormulaCalculator];
            findParams.PSetFragAnnotationPeakFilter = (IPSetPeakFilter)m_AppManager[QualDAMethod.ParamKeyFFAPeakFilters];

            // Need to pass only ms parameters
            var pSetChromPeakFilterMS = m_AppManager[QualDAMethod.ParamKeyFindByFormulaChromPeakFilters] as IPSetPeakFilter;

            //Need to get the App specific parameterSet - dont use the generic one
            findParams.IntegratorParameters = analysis.DataBusinessManager.GetFindPeaksParameters(
                                                    findParams.PSetIntegratorSelection.IntegratorAlgorithm
                                                    , QualDataType.ms
                                                    , pSetChromPeakFilterMS
                                                    , this.PSetTimeRanges);

            // Only a database formula source needs a compound database accessor, built from the
            // database location setting; any other source leaves it null.
            if (findParams.PSetFindCpdsFormula.FormulaSourceToConfirm == FormulaSource.Database)
            {
                findParams.CpdDbAccessor = CpdDatabase.GetQualifiedAccessor(
                                            m_AppManager[QualDAMethod.ParamKeyCpdDBLocation] as IPSetCpdDatabase);
            }
            else
            {
                findParams.CpdDbAccessor = null;
            }
            return findParams;
        }
        #endregion

        #region MRM fnd compounds
        static DataItem[] MRMGetApplicableAnalyses(AppManager appManager, int[] analysisIds)
        {
            var analyses = QualCommandBase.GetAnalysisListToOperateStatic(appManager, analysisIds);
            List<DataItem> lstApplicableAnalyses = new List<DataItem>();
            for (int count = 0; count < analyses.Count; count++)
            {
                Analysis anAnalysis = analyses[count];
                if (anAnalysis != null)
                {
                    if (anAnalysis.IsImportedAnalysis())
                    {
                        continue;
                    }
                    bool hasMassSpectra = FindCompoundsByMRM.IsAlgorithmApplicableForData(
                            anAnalysis.DataBusinessManager.DataAccessObject);
                    if (hasMassSpectra == true)
                    {
                        lstApplicableAnalyses.Add(appManager.DataHeirarchy.GetDataItem(anAnalysis.DataSourceID));
                    }
                }
            }
            return lstApplicableAnalyses.ToArray();

        }

        /// <summary>
        /// Refusal reuses the message that no analysis with MS/MS data is open.
        /// </summary>
        static bool IsFindCompoundsMRMAllowed(AppManager appState, int[] selectedAnalysisIds
            , out IUserMessage reasonIfNotAllowed, out object data)
        {
            //Check if there is ms chorm with mass spectra attached to it.
            DataItem[] finalResult = MRMGetApplicableAnalyses(appState, selectedAnalysisIds);

            if (finalResult.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.AnalysisWithMSMSDataNotOpen);
                data = null;
                return false;
            }
            reasonIfNotAllowed = null;
            data = finalResult;
            return true;
        }

        /// <summary>
        /// Same type dispatch as the manual MS/MS overload, filling FindCompoundsByMRMParameters
        /// instead. Its IPSetCoreAgile branch likewise reads findParams.DataAccess.
        /// </summary>
        void GetParametersForIntegrator(FindCompoundsByMRMParameters findParams
            , IPSetPeakFind peakFindPSet)
        {
            if (peakFindPSet is IPSetRTEIntegrator)
            {
                var findPeaksParams = new FindPeaksGeneralChromParameters();
                findPeaksParams.PeakFinderParameters = peakFindPSet as IPSetRTEIntegrator;
                findPeaksParams.PeakFilterParameters = (IPSetPeakFilter)m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters];
                findPeaksParams.TimeRangeRestrictions = m_psetTimeRanges;
                findParams.IntegratorParameters = findPeaksParams;
            }
            else if (peakFindPSet is IPSetChemStationIntegratorSettings)
            {
                var findPeaksParams = new FindPeaksChemStationIntegratorParameters();
                findPeaksParams.IntegratorSettings = peakFindPSet as IPSetChemStationIntegratorSettings;
                findPeaksParams.PeakFilterParameters = (IPSetPeakFilter)m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters];
                findPeaksParams.TimeRangeRestrictions = m_psetTimeRanges;
                findParams.IntegratorParameters = findPeaksParams;
            }
            else if (peakFindPSet is IPSetGenieIntegrator)
            {
                var findPeaksParams = new GenieFindPeaksParameters();
                findPeaksParams.Parameters = peakFindPSet as IPSetGenieIntegrator;
                findPeaksParams.Filter = (IPSetPeakFilter)m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters];
                findPeaksParams.TimeRangeRestrictions = (IPSetRangeCollection)m_psetTimeRanges;
                findParams.IntegratorParameters = findPeaksParams;
            }
            else if (peakFindPSet is IPSetCoreAgile)
            {
                findParams.IntegratorParameters = SetAgileIntegratorParams(findParams.DataAccess, m_psetTimeRanges);
            }
            else
            {
                FindPeaksMsMsChromParameters findPeaksParams = new FindPeaksMsMsChromParameters();
                findPeaksParams.PeakFilterParameters = (IPSetPeakFilter)m_AppManager[QualDAMethod.ParamKeyTargetedMSMS_ChromPeakFilters];
                findPeaksParams.TimeRangeRestrictions = m_psetTimeRanges;
                findParams.IntegratorParameters = findPeaksParams;
            }
        }
        /// <summary>
        /// ExtractCompound path. It integrates with the integrator chosen for TIC data and extracts
        /// spectra with the TIC spectrum extraction settings, adding the signal-to-noise and MRM
        /// settings.
        /// </summary>
        private List<DataItem> DoFindCompoundsByMRM(Analysis analysis
                                                    , bool unhighlightOtherItems
                                                    , ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            try
            {
                //Get the List of Confirm Formulas Parameters
                FindCompoundsByMRMParameters findParams = new FindCompoundsByMRMParameters();
                findParams.DataAccess = analysis.DataBusinessManager.DataAccessObject;

                //Need to get the App specific parmaeterset - dont use the generic one
                IPSetPeakFind parameterSet = analysis.DataBusinessManager.GetSelectedIntegratorParamSet(QualDataType.tic);

                // DataAccess is set above because the IPSetCoreAgile branch of
                // GetParametersForIntegrator reads it.
                findParams.IntegratorAlgorithm = analysis.DataBusinessManager.GetSelectedIntegrator(QualDataType.tic);

                GetParametersForIntegrator(findParams, parameterSet);

                findParams.SignalToNoisePSet = (IPSetSignalToNoise)m_AppManager[QualDAMethod.ParamKeySignalToNoise];

                //Need to pass this from PSet from Settings
                findParams.MsMsPeakSpectrumExtractPSet = (IPSetPeakSpectrumExtraction)m_AppManager[QualDAMethod.GetUsageKey(QualFunctionality.PeakSpectrumExtraction
                                                                                        , QualDataType.tic, false)];

                findParams.MRMSettings = (IPSetMRMSettings)m_AppManager[QualDAMethod.ParamKeyMRMSettings];

                //Instantiate necessary objects
                IFindCompounds algo = new FindCompoundsByMRM();

                //Execute and return the resulting compounds
                return this.ExecuteFindCompounds(algo, findParams,
                        analysis.DataSourceID, unhighlightOtherItems, null, true
                        , new LimitProgressTracker(m_AppManager, null, ProgressCategory.Algorithm, 0, 100)
                        , actions);
            }
            finally
            {
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion
    }
}
