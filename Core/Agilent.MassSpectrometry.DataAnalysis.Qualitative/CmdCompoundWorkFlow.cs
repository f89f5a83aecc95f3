/*
 * Runs compound finding with whichever mining algorithm the compound processing settings select,
 * then runs follow-up identification steps on the compounds found. The constructor maps the
 * configured algorithm to a concrete find operation and prepares the overview chromatograms to
 * extract. DoPreProcessing takes one analysis item, optionally clears its old results and extracts
 * those chromatograms for it. DoPostProcessing takes that analysis and its new compounds and runs,
 * in order, database search, formula generation, sequence matching, spectral library search and
 * the show/hide of unidentified compounds, each switched by its own setting. The static
 * IsCommandAllowed and GetApplicableAnalyses pass the same algorithm mapping to CmdFindCompounds.
 */
using System;
using System.Collections.Generic;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

using IPSetCpdProcessing = Agilent.MassSpectrometry.DataAnalysis.IPSetCpdProcessing;
using IPSetExtractChrom = Agilent.MassSpectrometry.DataAnalysis.IPSetExtractChrom;
using IPSetResultsOption = Agilent.MassSpectrometry.DataAnalysis.IPSetResultsOption;
using IPSetSequenceList = Agilent.MassSpectrometry.DataAnalysis.IPSetSequenceList;
using IPSetSequenceMatching = Agilent.MassSpectrometry.DataAnalysis.IPSetSequenceMatching;
using IPSetMatchingSource = Agilent.MassSpectrometry.DataAnalysis.IPSetMatchingSource;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The command class that runs the compound-finding workflow selected in the compound processing settings
    /// </summary>
    [CommandClass("CmdCompoundWorkFlow")]
    public class CmdCompoundWorkFlow : CmdFindCompounds
    {
        #region Fields
        /// <summary>
        /// The concrete find operation mapped from the configured mining algorithm. The base
        /// receives FindCpdsByCompoundWorkflow, and this value is handed on separately through
        /// SetSelectedFindCompounds.
        /// </summary>
        private AppOperations m_selectedFindCompounds;
        private int[] m_analysisIds;
        private RangeCollection m_selectedTimeRanges;
        // Additional Chromatograms
        private IPSetExtractChrom[] m_additionalChromatograms;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CmdCompoundWorkFlow"/> class.
        /// </summary>
        /// <param name="appManager">The supplied AppManager object.</param>
        /// <param name="analysisIds">Data Item IDs</param>
        public CmdCompoundWorkFlow(AppManager appManager, int[] analysisIds, RangeCollection selectedTimeRanges)
            : base(appManager, AppOperations.FindCpdsByCompoundWorkflow, analysisIds, selectedTimeRanges)
        {
            // The algorithm is read from the settings when the command is built, so an unmapped
            // algorithm throws NotImplementedException here, before any work starts.
            m_selectedFindCompounds = GetAppOperationFromCpdMining(appManager);
            SetSelectedFindCompounds(m_selectedFindCompounds);

            // These are kept only so GetParameters can return them in the order the constructor
            // takes them after appManager.
            m_analysisIds = analysisIds;
            m_selectedTimeRanges = selectedTimeRanges;

            // The chromatogram list is built once, from the settings current at construction, and
            // DoPreProcessing reuses the same array for every analysis it is given.
            m_additionalChromatograms = SetupOverviewChromatogramsList();
        }

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds, m_selectedTimeRanges };
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// Old results are cleared first, and only if the results option enables it. The overview
        /// chromatograms are then extracted for this single analysis ID alone.
        /// </summary>
        protected override void DoPreProcessing(DataItem diAnalysis, ref bool unhighlightOthers)
        {
            Analysis analysis = diAnalysis.DataObj as Analysis;

            // Clear results
            ClearResults(analysis);

            // set up the collections of additional chromatograms
            ExtractAndAddUserChromatograms(m_additionalChromatograms, new int[] { diAnalysis.ItemID }, ref unhighlightOthers, GeneratedActions);
        }

        /// <summary>
        /// Each enabled step gets its own slice of the 0–100 progress range: database search 0–30,
        /// formula generation 40–60, sequence matching 60–80 and library search 80–100. The library
        /// search tracker is created without a parent.
        /// </summary>
        protected override void DoPostProcessing(DataItem diAnalysis, List<DataItem> newCompounds)
        {
            LimitProgressTracker tracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Command,
                        0, 100);

            // This parameter set is read once here. Every step below is switched on or off by one
            // of its flags.
            IPSetCpdProcessing psetCpdProc = m_AppManager[QualDAMethod.ParamKeyCpdProcessing] as IPSetCpdProcessing;

            try
            {
                // Database search
                if (psetCpdProc.DoDbSearch)
                {
                    DBSearchCompound(newCompounds.ToArray(), new LimitProgressTracker(m_AppManager, tracker, ProgressCategory.Command,
                       0, 30), GeneratedActions);
                }

                if (psetCpdProc.DoMfg)
                {
                    List<DataItem> tobeMFGs = new List<DataItem>();

                    // Compounds are checked one by one only when skipping formulas is requested
                    // and a database search has just run. Otherwise every new compound goes to
                    // formula generation.
                    bool doMfg = true;
                    if (psetCpdProc.SkipMfgForPeaksWithFormulas && psetCpdProc.DoDbSearch)
                    {
                        doMfg = false;
                    }

                    foreach (DataItem diCpd in newCompounds)
                    {
                        if (doMfg)
                        {
                            tobeMFGs.Add(diCpd);
                        }
                        else
                        {
                            // If FoundBy has a value, the compound is sent on only when that value
                            // equals Compound.NotFoundString. Without FoundBy, a HammerHitTarget
                            // value sends it on only if its target formula is non-empty and
                            // contains no '<'. A compound with neither attribute is always sent.
                            ICompound cpd = diCpd.InnerDataObject as ICompound;
                            IResultAttributes cpdResults = (IResultAttributes)cpd;

                            if (cpdResults.HasValue(ResultAttribute.FoundBy))
                            {
                                if (cpdResults.ValueString(ResultAttribute.FoundBy) == Compound.NotFoundString)
                                {
                                    tobeMFGs.Add(diCpd);
                                }
                            }
                            else if (cpdResults.HasValue(ResultAttribute.HammerHitTarget))
                            {
                                string target = cpd.TargetMolecularFormula;
                                if (target.Length > 0 && !target.Contains("<"))
                                {
                                    tobeMFGs.Add(diCpd);
                                }
                            }
                            else
                            {
                                tobeMFGs.Add(diCpd);
                            }
                        }
                    }

                    // Formula generation is called only when at least one compound qualified, so a
                    // batch in which every compound was skipped makes no call.
                    if (tobeMFGs.Count > 0)
                    {
                        MFGCompound(tobeMFGs.ToArray(), new LimitProgressTracker(m_AppManager, tracker, ProgressCategory.Command, 40, 60), GeneratedActions);
                    }
                }

                // matching sequences
                if (psetCpdProc.MatchSequences)
                {
                    if (newCompounds.Count > 0)
                    {
                        LimitProgressTracker trackerMatch = new LimitProgressTracker(m_AppManager, tracker, ProgressCategory.Command, 60, 80);

                        // The matching source setting picks where sequences come from. AsDefined
                        // uses the sequence list in the method; WorklistDefined builds sequences
                        // from the worklist for this analysis; any other source value does no
                        // matching.
                        IPSetMatchingSource psetMatchingSource = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Source] as IPSetMatchingSource;
                        IPSetSequenceList psetSequences = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Sequences] as IPSetSequenceList;
                        IPSetSequenceMatching psetSeqMatching = m_AppManager[QualDAMethod.ParamKeySequenceMatching_MassMatch] as IPSetSequenceMatching;

                        Analysis analysis = diAnalysis.InnerDataObject as Analysis;
                        // This array is passed by ref to DoMatchForSingleAnalysis, so that call
                        // may replace it. The later steps still read newCompounds, not diTargets.
                        DataItem[] diTargets = newCompounds.ToArray();
                        if (psetMatchingSource.Source == MatchSource.AsDefined)
                        {
                            DoMatchForSingleAnalysis(analysis, psetMatchingSource, psetSequences, psetSeqMatching, trackerMatch, GeneratedActions, ref diTargets);
                        }
                        else if (psetMatchingSource.Source == MatchSource.WorklistDefined)
                        {
                            DoMatchWorklist(analysis, diTargets, psetSeqMatching, trackerMatch, GeneratedActions);
                        }
                    }
                }

                    // spectral library search
                if (psetCpdProc.DoLibrarySearch)
                {
                    if (newCompounds.Count > 0)
                    {
                        DoCpdLibrarySearch(newCompounds.ToArray(),
                            new LimitProgressTracker(m_AppManager, null, ProgressCategory.Command, 80, 100));
                    }
                }

                // Each new compound is shown when it carries an identification result and hidden
                // otherwise. Because this runs last, it reflects every identification step above
                // that ran.
                if (psetCpdProc.ShowOnlyIdentifiedCpds)
                {
                    if (newCompounds.Count > 0)
                    {
                        foreach (DataItem di in newCompounds)
                        {
                            if (di.ContainsIdentificationResult())
                                CheckMarkDataItem(di.ItemID, CheckMarkStatus.Show, GeneratedActions);
                            else
                                CheckMarkDataItem(di.ItemID, CheckMarkStatus.Hide, GeneratedActions);
                        }
                    }
                }

            }
            finally
            {
                // Stop is reported in finally, so progress is closed even when one of the steps
                // throws.
                tracker.ReportProgress(ProgressStage.Stop, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }

        #region Worklist related
        /// <summary>
        /// Worklist-driven matching returns quietly when the worklist yields no matching info, when
        /// no sequences can be built from it, or when cancellation has been requested. Otherwise it
        /// runs the same single-analysis matching as the AsDefined path, using the parameter sets
        /// built from the worklist.
        /// </summary>
        private void DoMatchWorklist(Analysis analysis, DataItem[] diCompounds, IPSetSequenceMatching psetSeqMatching, LimitProgressTracker upperTracker, ActionItemCollection GeneratedActions)
        {

            IPSetMatchingSource psetMatchingSource = null;
            IPSetSequenceList psetSequences = null;

            // Worklist
            List<string> matchingInfo = GetMatchInfoFromWorklist(analysis);
            if (matchingInfo.Count == 0)
                return;

            // Create pset objects
            CreateMatchPsets(matchingInfo, out psetMatchingSource, out psetSequences);

            if (psetSequences == null || ((IParameterSet)psetSequences).Count == 0)
                return;

            // cancel check
            if (CancelCommandIndicator.Cancel) return;

            // Execute the command
            DoMatchForSingleAnalysis(analysis, psetMatchingSource, psetSequences, psetSeqMatching, upperTracker, GeneratedActions, ref diCompounds);
        }
        #endregion

        /// <summary>
        /// Builds extraction parameter sets in a fixed order (TIC, BPC, TWC, signal), one for each
        /// enabled flag, each with integration turned on. Only TIC and BPC take the configured ion
        /// polarity; BPC also takes the configured m/z range, and the signal set takes the
        /// configured device type. With no flag set, the result is an empty array.
        /// </summary>
        private IPSetExtractChrom[] SetupOverviewChromatogramsList()
        {
            List<IPSetExtractChrom> list = new List<IPSetExtractChrom>();
            IPSetCpdProcessing psetCpdProc = m_AppManager[QualDAMethod.ParamKeyCpdProcessing] as IPSetCpdProcessing;
            if (psetCpdProc.ExtractTIC)
            {
                IPSetExtractChrom setTic = AppBusinessManager.MakeTicPSet();
                setTic.IonPolarityFilter = psetCpdProc.ChromatogramPolarity;
                setTic.Integrate = true;
                list.Add(setTic);
            }
            if (psetCpdProc.ExtractBPC)
            {
                IPSetExtractChrom bpcPSet = AppBusinessManager.MakeBpcPSet(psetCpdProc.BpcMzRange);
                bpcPSet.IonPolarityFilter = psetCpdProc.ChromatogramPolarity;
                bpcPSet.Integrate = true;
                list.Add(bpcPSet);
            }
            if (psetCpdProc.ExtractTWC)
            {
                IPSetExtractChrom twcPSet = AppBusinessManager.MakeTwcPSet();
                twcPSet.Integrate = true;
                list.Add(twcPSet);
            }
            if (psetCpdProc.ExtractSignal)
            {
                IPSetExtractChrom sigPSet = AppBusinessManager.MakeSignalPSet(psetCpdProc.SignalDeviceType);
                sigPSet.Integrate = true;
                list.Add(sigPSet);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Maps the configured mining algorithm to the find operation that performs it.
        /// Differential, Protein and FTNeutralLoss all map to FindCpdsByDifferential, and any other
        /// value throws NotImplementedException naming the algorithm. The constructor and both
        /// static entry points use this method, so they agree on the operation.
        /// </summary>
        private static AppOperations GetAppOperationFromCpdMining(IAppState appState)
        {
            IPSetCpdProcessing psetCpdProc = appState.GetParameterSet(QualDAMethod.ParamKeyCpdProcessing) as IPSetCpdProcessing;
            switch (psetCpdProc.CpdMiningAlgorithm)
            {
                case CpdMiningAlgorithm.MasshunterGenesis:
                    return AppOperations.FindCpdsByFindMF;
                case CpdMiningAlgorithm.SpectralDeconvolution:
                    return AppOperations.FindCpdsByDeconvolution;
                case CpdMiningAlgorithm.Differential:
                case CpdMiningAlgorithm.Protein:
                case CpdMiningAlgorithm.FTNeutralLoss:
                    return AppOperations.FindCpdsByDifferential;
                case CpdMiningAlgorithm.FindPeaksAutosummary:
                    return AppOperations.FindCpdsByFindPeaksAutosummary;
                case CpdMiningAlgorithm.Suspect:
                    return AppOperations.FindMetaboliteByCompoundCorrelation;
                case CpdMiningAlgorithm.Metlin:
                    return AppOperations.FindCpdsByMetlin;
                case CpdMiningAlgorithm.Molpesq:
                    return AppOperations.FindCpdsByMolculePesq;
                case CpdMiningAlgorithm.Prisma:
                    return AppOperations.FindCpdsByPrisma;

                default:
                    throw new NotImplementedException(psetCpdProc.CpdMiningAlgorithm.ToString());
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Permission is checked against the operation mapped from the currently configured
        /// algorithm, not against the workflow operation itself.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, int[] selectedAnalysisIds, out IUserMessage reasonIfNotAllowed, out object data)
        {
            return CmdFindCompounds.IsCommandAllowed(appState, selectedAnalysisIds, GetAppOperationFromCpdMining(appState), out reasonIfNotAllowed, out data);
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Clearing happens only when the automation results option enables it. The work is done by
        /// the two-argument overload, which records its actions in GeneratedActions.
        /// </summary>
        private void ClearResults(Analysis analysis)
        {
            IPSetResultsOption psetResultsOption = m_AppManager[QualDAMethod.ParamKeyCpdAutomationResultsOptions] as IPSetResultsOption;

            // clear old results
            if (psetResultsOption.ClearOldResults)
                ClearResults(analysis, GeneratedActions);
        }
        #endregion

        #region Static public methods
        /// <summary>
        /// The applicable analyses are chosen by the CmdFindCompounds helper for the operation
        /// mapped from the current settings.
        /// </summary>
        public static DataItem[] GetApplicableAnalyses(AppManager appManager, AppOperations findCompoundAlgorithm,
            int[] analysisIds)
        {
            return
                CmdFindCompounds.GetApplicableAnalyses(appManager, GetAppOperationFromCpdMining(appManager), analysisIds);
        }
        #endregion

        /// <summary>
        /// Returns true if the command is the identification command.
        /// </summary>
        public override bool IsIdentificationCommand
        {
            get { return true; }
        }
    }
}
