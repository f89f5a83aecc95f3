/*
 * Runs biomolecule matching of an analysis's compounds against target sequences and masses, and
 * holds a few zoom and command-permission helpers. DoBioMatch reads the matching-source setting
 * and either uses the sequence list from the data-analysis method or builds target sequences and
 * masses per analysis from worklist sample-info tables. In both cases each analysis is reported to
 * progress, its compounds are queried, and DoMatchForSingleAnalysis runs the sequence pass and
 * then the mass pass. Worklist targets are stored per analysis in two dictionaries for later use.
 * Coverage and match-count helpers turn the stored best hits on compounds into per-sequence or
 * per-mass result items.
 */
using System;
using System.Windows;
using System.ComponentModel; // CancelEventArgs
using System.Diagnostics;
using System.Collections.Generic; // List<T>
using Agilent.MassSpectrometry.CommandModel; // For Action class
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry.SequenceAndModProfileSelection;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysisCore;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.Ezcoollogger;
using System.Globalization;
using Agilent.PeptideSequenceTools;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Prot;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : CommandBase, IQualCommand
    {
        # region QualCommandBase leftover or mal-implemented methods

        /// <summary>
        /// Zoom the xyRange of a peak, not the whole ECC
        /// </summary>
        /// <param name="dtItem">the DataItem containing the ECC object</param>
        protected void ZoomInOnECC(DataItem dtItem)
        {
            // look for the ECC child of the compound, if the child is not there then just use the object passed in.
            // this is the spectrum case where the object passed in in the ECC

            IMSChromatogram chrom = null;
            // The item that really owns the chosen ECC, which may be a child of the passed item
            // rather than the passed item itself; its DataObj supplies the axis units below.
            DataItem di = null;
            ICompound compound = dtItem.InnerDataObject as ICompound;
            if (compound != null)
            {
                // For a compound, the extracted accurate-compound chromatogram is expected among
                // its child items. The loop does not break, so if several children qualify the
                // last one in the list wins.
                List<DataItem> childlist = m_DataHierarchy.GetChildDataItems(dtItem.ItemID);
                foreach (DataItem child in childlist)
                {
                    IMSChromatogram childChrom = child.InnerDataObject as IMSChromatogram;
                    if (childChrom != null)
                    {
                        if (childChrom.Description.ChromType == ChromType.ExtAccurateCmpd)
                        {
                            chrom = childChrom;
                            di = child;
                        }
                    }
                }
            }
            // Fallback for the spectrum case: the passed item is itself the chromatogram, and it
            // qualifies only if its type is ExtAccurateCmpd.
            if (chrom == null)
            {
                IMSChromatogram itemChrom = dtItem.InnerDataObject as IMSChromatogram;
                if (itemChrom != null)
                {
                    if (itemChrom.Description.ChromType == ChromType.ExtAccurateCmpd)
                    {
                        chrom = itemChrom;
                        di = dtItem;
                    }
                }
            }

            if (chrom == null)
                return; // we can't zoom because we can't find an ECC

            // if there is no peak in the ECC then we have nothing to zoom to
            IPeakList peakList = chrom.PeakList;
            // Only the first peak in the list sets the bounds, so with several peaks the zoom
            // shows just that one and not the whole trace.
            if (peakList != null && peakList.Count > 0)
            {
                // use the first peak for the zoom bounds
                IChromPeak firstpeak = peakList[0] as IChromPeak;
                if (firstpeak != null)
                {
                    // X spans the peak from its start to its end and takes its unit from the ECC's
                    // own X axis, tagged as retention time.
                    IMinMaxRange xRange = new MinMaxRange(firstpeak.StartX, firstpeak.EndX);
                    IFXData ecc = di.DataObj as IFXData;

                    xRange.DataUnit = ecc.DataUnits.XUnit;
                    xRange.DataValueType = DataValueType.RetentionTime;

                    // Y runs from zero up to the peak's height, so the apex fits at the top. Units
                    // and precision are copied from the peak-area settings.
                    IMinMaxRange yRange = new MinMaxRange(0.0, firstpeak.Height);
                    yRange.CopyFrom(firstpeak.UnitsAndPrecision(DataValueType.PeakArea));

                    // The zoom is recorded against the ECC item through GeneratedActions, so it is
                    // applied as part of the command's generated actions.
                    di.SetXYZoomRangesCompound(xRange, yRange, true, true, GeneratedActions);
                }
            }
        }

        /// <summary>
        /// Allows annotation or mass-caliper commands only on items whose inner object is a
        /// spectrum or a chromatogram. In those cases the item is handed back through data; any
        /// other item gets the not-applicable message and null data.
        /// </summary>
        protected static bool IsAnnotationOrMassCaliperCommandAllowed(AppManager appState, int dataItemId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItem di = appState.DataHeirarchy.GetDataItem(dataItemId);
            if (di.InnerDataObject is ISpectrum)
            {
                data = di;
                reasonIfNotAllowed = null;
                return true;
            }
            if (di.InnerDataObject is IChromatogram)
            {
                data = di;
                reasonIfNotAllowed = null;
                return true;
            }
            reasonIfNotAllowed = new QualUserMessage(QualMessage.AnnotationOrMassCaliperNotApply);
            data = null;
            return false;
        }

        #endregion

        #region protected members

        /// <summary>
        /// Stays null until SaveWorklistTargets runs for a worklist match in which at least one
        /// analysis had compounds.
        /// </summary>
        internal Dictionary<Analysis, IPSetSequenceList> WorklistSequences
        {
            get { return m_worklistSequences; }
        }

        /// <summary>
        /// Filled together with WorklistSequences under the same key, and likewise null before the
        /// first worklist save.
        /// </summary>
        internal Dictionary<Analysis, IPSetMatchingSource> WorklistMatchingMasses
        {
            get { return m_worklistMatchingMasses; }
        }

        #endregion

        #region Biomatch related methods

        /// <summary>
        /// Inspect matching configure selection and call do match accordingly
        /// </summary>
        /// <remarks>
        /// <paramref name="analysisList"/> may be null
        /// </remarks>
        /// <param name="analysisList"></param>
        public void DoBioMatch(List<Analysis> analysisList)
        {
            // Both parameter sets come from the application manager keyed by method parameter
            // keys. The source decides whether targets come from the method or from each
            // analysis's worklist.
            IPSetMatchingSource psetSeqMatchSource = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Source] as IPSetMatchingSource;
            IPSetSequenceMatching psetSeqMatching = m_AppManager[QualDAMethod.ParamKeySequenceMatching_MassMatch] as IPSetSequenceMatching;
            // One tracker follows progress across analyses. The limited tracker is passed down so
            // that each match pass reports inside its own percentage band, as set by
            // FindTaskProgressPct.
            ProgressTracker analysesTracker = new ProgressTracker(m_AppManager, ProgressCategory.PerformData);
            LimitProgressTracker upperLimitedTracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.PerformData);

            // A source that is neither DAMethod nor Worklist leads to no matching and no progress
            // report.
            if (psetSeqMatchSource.Source == MatchSource.DAMethod)
                MatchUseDAMethod(analysisList, psetSeqMatchSource, psetSeqMatching, analysesTracker, upperLimitedTracker, GeneratedActions);
            else if (psetSeqMatchSource.Source == MatchSource.Worklist)
            {
                MatchUseWorkList(analysisList, psetSeqMatching, analysesTracker, upperLimitedTracker, GeneratedActions);
            }
        }

        /// <summary>
        /// Builds targets separately for each analysis from its worklist sample data, so different
        /// analyses can be matched against different sequences and masses.
        /// </summary>
        protected void MatchUseWorkList(List<Analysis> analysisList, IPSetSequenceMatching psetSeqMatching, ProgressTracker analysesTracker, LimitProgressTracker upperLimitedTracker, ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceVerbose, Tm.Start);

            try
            {
                // Analysis data items are found by data source ID and are used only for progress
                // reporting.
                DataItem[] diAnalyses = GetAnalysisDataItems(analysisList);
                for (int iAnalysis = 0; iAnalysis < analysisList.Count; iAnalysis++)
                {
                    IPSetMatchingSource pSetSeqMatchSource = null;
                    IPSetSequenceList pSetSeqList = null;

                    List<string> matchInfoList = GetMatchInfoFromWorklist(analysisList[iAnalysis]);
                    // A user message is added for an analysis with no worklist match rows, and the
                    // loop moves on to the next one without stopping the command.
                    if (matchInfoList.Count == 0)
                    {
                        IUserMessage userMessage = new QualUserMessage(QualMessage.NoSequenceInfoInSampleInfoXML_0, analysisList[iAnalysis].Name);
                        actions.AddUserMessage(userMessage);
                        continue;
                    }

                    // Creates fresh parameter sets for this analysis. Rows that parse as masses
                    // feed the matching source, and the rest are parsed as sequences and
                    // modification profiles.
                    CreateMatchPsets(matchInfoList, out pSetSeqMatchSource, out pSetSeqList);
                    // An analysis whose rows produced no imported sequence and no masses is passed
                    // over here, before any progress is reported for it.
                    if ((pSetSeqList == null || pSetSeqList.Count == 0) && !pSetSeqMatchSource.UseMasses)
                        continue;

                    // update the overall analyses progress tracker
                    if (ReportAnalysisProgressAndCheckCancel(analysesTracker, diAnalyses, iAnalysis))
                        return;

                    // Query for all the compounds in this analysis.
                    // We cannot query for the combined ID task outputs because we don't know if they
                    // were computed for this analysis data.
                    DataItem[] diCompounds = QueryAnalysisCompounds(analysisList[iAnalysis]);
                    // Analyses with no compounds skip matching, and their worklist targets are not
                    // saved either.
                    if (diCompounds.Length > 0)
                    {
                        //call helper function to specific analysis compounds one analysis at a time
                        if (CancelCommandIndicator.Cancel)
                            return;

                        DoMatchForSingleAnalysis(analysisList[iAnalysis], pSetSeqMatchSource, pSetSeqList, psetSeqMatching, upperLimitedTracker, actions, ref diCompounds);
                        // Saved only after matching, so the stored targets are those actually used
                        // for this analysis.
                        SaveWorklistTargets(analysisList[iAnalysis], pSetSeqList, pSetSeqMatchSource);
                    }
                }
            }
            finally
            {
                // The finally block runs after a normal finish, a cancel return or an exception
                // alike, so the tracker always gets a final 100 percent TaskFinished report.
                if (analysesTracker != null)
                {
                    analysesTracker.ReportProgress(ProgressStage.TaskFinished, 100, new QualUserMessage(QualMessage.OperationComplete));
                }

                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Save the worklist target Sequence/Masses for further use like later tile check.
        /// </summary>
        /// <param name="analysis"></param>
        /// <param name="sequences"></param>
        /// <param name="masses"></param>
        private void SaveWorklistTargets(Analysis analysis, IPSetSequenceList sequences,IPSetMatchingSource masses)
        {
            // Both dictionaries are created lazily on first use and kept on the command for later
            // steps.
            if (m_worklistSequences == null)
            {
                m_worklistSequences = new Dictionary<Analysis, IPSetSequenceList>();
            }
            if (m_worklistMatchingMasses == null)
            {
                m_worklistMatchingMasses = new Dictionary<Analysis, IPSetMatchingSource>();
            }
            // First write wins: if the same analysis is matched again, its entries from the
            // earlier call are kept and the new targets are ignored.
            if (!m_worklistSequences.ContainsKey(analysis))
            {
                m_worklistSequences.Add(analysis, sequences);
            }
            if (!m_worklistMatchingMasses.ContainsKey(analysis))
            {
                m_worklistMatchingMasses.Add(analysis, masses);
            }
        }

        /// <summary>
        /// Create matching sequence/masses base on worklist info.
        /// </summary>
        /// <param name="matchingInfolist"></param>
        /// <param name="psetMatchingSource"></param>
        /// <param name="psetSeqList"></param>
        protected void CreateMatchPsets(List<string> matchingInfolist, out IPSetMatchingSource psetMatchingSource, out IPSetSequenceList psetSeqList)
        {
            // Both outputs are always new objects, even when every row is empty, and the source is
            // marked as Worklist.
            psetSeqList = new PSetSequenceList();
            psetMatchingSource = new PSetMatchingSource();
            psetMatchingSource.Source = MatchSource.Worklist;

            // Holds profiles seen before any sequence was imported, so that a later row's
            // sequences can pick them up.
            List<ModificationProfileIdentifier> savedProfiles = null;

            foreach (string matchInfo in matchingInfolist)
            {
                // Empty rows are skipped. A DataValue cell holding DBNull also ends up here,
                // because its ToString is empty.
                if (matchInfo == String.Empty)
                    continue;

                // Each row is tried first as a comma-separated mass list. Only when that fails is
                // it read as sequence and profile text.
                bool isMasses = TryParseMassesFromMatchingInfo(matchInfo, psetMatchingSource);
                if (isMasses == false)
                {
                    ParseSequenceAndModificationInfo(matchInfo, psetMatchingSource, psetSeqList, ref savedProfiles);
                }
            }
        }

        /// <summary>
        /// Parses all parts before adding any. "1500.2,2300" adds 1500.2 and 2300 and returns true,
        /// while "1500.2,ABC" adds nothing and returns false. Parsing uses the current culture.
        /// </summary>
        protected bool TryParseMassesFromMatchingInfo(string matchInfo, IPSetMatchingSource psetMatchingSource)
        {
            // Empty parts are dropped, so ",," yields no masses and returns true without setting
            // UseMasses.
            string[] rawMasses = matchInfo.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            List<double> masses = new List<double>();
            double value;
            foreach (string rawMass in rawMasses)
            {
                if (double.TryParse(rawMass, out value))
                    masses.Add(value);
                else
                    return false;
            }

            foreach (double mass in masses)
            {
                psetMatchingSource.Masses.Add(mass);
                psetMatchingSource.UseMasses = true;
            }

            return true;
        }

        /// <summary>
        /// Reads the match rows for the four prefixes in a fixed order, so mass rows come first,
        /// then sequences, then modification profiles, then protein rows. Later parsing depends on
        /// this order.
        /// </summary>
        protected List<string> GetMatchInfoFromWorklist(Analysis analysis)
        {
            try
            {
                string[] prefixes = { "Masses", "Sequences", "ModificationProfiles","Protein" };
                IDataAccess dataAccess = analysis.DataAccess;
                List<string> matchList = new List<string>();
                foreach (string prefix in prefixes)
                {
                    GetMatchInfoForPrefix(dataAccess, prefix, matchList);
                }
                return matchList;
            }
            catch (Exception e)
            {
                // Any failure while reading, including the column-count check below, is rethrown
                // as an application exception carrying the original message.
                IUserMessage userMessage = new QualUserMessage( QualMessage.ErrorReadingSampleInfoXML_0, e.Message );
                throw new MSDAApplicationException(userMessage);
            }
        }
        protected void GetMatchInfoForPrefix(IDataAccess dataAccess, string prefix, List<string> matchList)
        {
            // No sample data for a prefix, or no "Table1" in it, simply adds nothing.
            DataSet sampleInfo = dataAccess.GetSampleData(prefix);
            if (sampleInfo == null)
                return;

            DataTable table = sampleInfo.Tables["Table1"];
            if (table == null)
                return; // nothing to match against

            // The table must have exactly five columns. Any other count throws, and that stops
            // reading the whole worklist for the analysis.
            if (table.Columns.Count != 5)
            {
                string errorString = String.Format("Worklist table for prefix {1} column count={0} (expecting 5)",
                                                        table.Columns.Count, prefix);
                throw new ArgumentOutOfRangeException(errorString);
            }

            foreach (DataRow row in table.Rows)
            {
                // Only the DataValue column is read, and each row adds one string, empty ones
                // included.
                string matchingInfo = row["DataValue"].ToString();
                matchList.Add(matchingInfo);
            }
        }

        /// <summary>
        /// Turns one text row into sequence definitions and modification profiles. Profiles found
        /// before any sequence exists are handed back through savedProfiles for the next row to
        /// use.
        /// </summary>
        protected void ParseSequenceAndModificationInfo(string matchInfo, IPSetMatchingSource psetMatchingSource, IPSetSequenceList psetSeqList, ref List<ModificationProfileIdentifier> savedProfiles)
        {
            // parse it.
            List<SequenceIdentifier> sequences;
            List<ModificationProfileIdentifier> profiles;
            // The parsed lists are dereferenced below without a null check, so they are expected
            // to come back non-null.
            Converters.ConvertFromString(matchInfo, out sequences, out profiles);

            // sequence identifier
            if (sequences.Count > 0)
            {
                foreach (SequenceIdentifier seq in sequences)
                {
                    // Each parsed sequence gets its own definition object.
                    PSetSequenceDefinition psetNewSequence = new PSetSequenceDefinition();
                    
                    // Does the first sequence need "saved" profiles for it's also have no PTM.
                    if ((savedProfiles != null) && (profiles.Count==0))
                    {
                        // If this row brought sequences but no profiles, the profiles held over
                        // from an earlier row are used and the held copy is released. Because
                        // profiles then stays non-empty, every sequence in this row and all
                        // definitions already in the list receive them.
                        profiles = savedProfiles;
                        savedProfiles = null;
                    }

                    try
                    {
                        // A sequence that cannot be imported is silently skipped and the rest of
                        // the row goes on. Its profiles are still applied below to the definitions
                        // that were imported.
                        psetNewSequence.ImportSequenceAndModProfile(seq, profiles);
                    }
                    catch (Exception)
                    {
                        // could not import this sequence - this happens when specified protein does not exist in the database.
                        continue;
                    }

                    psetSeqList.AddNewSequence(psetNewSequence);
                    // One imported sequence is enough to turn on sequence matching for the
                    // analysis.
                    psetMatchingSource.UseSequences = true; // if we have at least one sequence then use sequence to match.
                }
            }

            // modification profiles
            if (profiles.Count > 0)
            {
                // Profiles are applied to every definition collected so far, not only this row's.
                // A ModificationProfiles row read after the Sequences rows therefore decorates all
                // earlier sequences.
                var sequenceList = psetSeqList.GetSequenceDefinitions<PSetSequenceDefinition>();
                if (sequenceList.Count > 0)
                {
                    foreach (PSetSequenceDefinition psetSeqDef in sequenceList)
                    {
                        psetSeqDef.ApplyModificationProfiles(profiles);
                    }
                    // With no sequence yet, for example when no Sequences rows came first, the
                    // profiles are held for the next row that brings sequences.
                    savedProfiles = null;
                }
                else
                    savedProfiles = profiles;
            }

        }

        /// <summary>
        /// Uses one sequence list from the method for every analysis, in contrast to the
        /// per-analysis worklist path.
        /// </summary>
        private void MatchUseDAMethod(List<Analysis> analysisList, IPSetMatchingSource psetSeqMatchSource, IPSetSequenceMatching psetSeqMatching, ProgressTracker analysesTracker, LimitProgressTracker upperLimitedTracker, ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceVerbose, Tm.Start);

            try
            {
                DataItem[] diAnalyses = GetAnalysisDataItems(analysisList);

                // Read once, before the loop, so all analyses share the same target sequences.
                IPSetSequenceList psetSeqList = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Sequences] as IPSetSequenceList;

                for (int iAnalysis = 0; iAnalysis < analysisList.Count; iAnalysis++)
                {
                    // update the overall analyses progress tracker
                    if (ReportAnalysisProgressAndCheckCancel(analysesTracker, diAnalyses, iAnalysis))
                        return;

                    // Query for all the compounds in this analysis.
                    // We cannot query for the combined ID task outputs because we don't know if they
                    // were computed for this analysis data.
                    DataItem[] diCompounds = QueryAnalysisCompounds(analysisList[iAnalysis]);
                    if (diCompounds.Length > 0)
                    {
                        //call helper function to specific analysis compounds one analysis at a time
                        if (CancelCommandIndicator.Cancel)
                            return;

                        // The same matching source, sequence list and settings are passed for
                        // every analysis.
                        DoMatchForSingleAnalysis(analysisList[iAnalysis], psetSeqMatchSource, psetSeqList, psetSeqMatching, upperLimitedTracker, actions, ref diCompounds);
                    }
                }
            }
            finally
            {
                if (analysesTracker != null)
                {
                    analysesTracker.ReportProgress(ProgressStage.TaskFinished, 100, new QualUserMessage(QualMessage.OperationComplete));
                }

                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Matches one analysis's compounds, first against sequences and then against masses.
        /// Results are written through ioElements and actions, and diCompounds is passed by
        /// reference because clearing old results may replace it.
        /// </summary>
        protected void DoMatchForSingleAnalysis(Analysis analysis,
                                                IPSetMatchingSource psetSeqMatchSource,
                                                IPSetSequenceList psetSeqList,
                                                IPSetSequenceMatching psetSeqMatching,
                                                LimitProgressTracker upperLimitedTracker,
                                                ActionItemCollection actions,
                                                ref DataItem[] diCompounds)
        {
            // Set through ref by each pass. Judging by how they are used below, true means that
            // pass produced results to write; if both stay false, the nothing-to-match message is
            // added.
            bool clearSequenceResults = false;
            bool clearMassResults = false;

            QualMatchIOElement[] ioElements = CreateQualMatchIOElements(diCompounds, actions);

            int matchingSequenceStart=0;
            int matchingSequenceEnd=0;
            int matchingMassStart=0;
            int matchingMassEnd=0;
            bool calCoverage=false;

            // Splits the progress percentage between the two passes. Its returned list and the
            // calCoverage flag are not used further in this method.
            FindTaskProgressPct(psetSeqMatchSource, psetSeqList, ref matchingSequenceStart, ref matchingSequenceEnd, ref  matchingMassStart, ref  matchingMassEnd, ref calCoverage);


            IPSetResultsOption option = m_AppManager[QualDAMethod.ParamKeySequenceMatching_Results] as IPSetResultsOption;
            // Old results are cleared before matching, so new results do not mix with stale ones.
            if (option.ClearOldResults == true)
            {
                ClearPreviousMatchResults(analysis, ref diCompounds, actions);
            }

            // First loop through compounds querying for the saved combined ID task results
            if (psetSeqMatchSource.UseSequences)
                MatchSelectedSequences(actions, ref clearSequenceResults, psetSeqList, psetSeqMatching,
                                       diCompounds, ref ioElements, upperLimitedTracker,
                                       matchingSequenceStart, matchingSequenceEnd);

            if (psetSeqMatchSource.UseMasses)
            {
                // The same IO elements are reused, so sequence results just written must be
                // cleared first, or the mass pass would write over them.
                if (clearSequenceResults)
                {
                    // We have just written sequence id so we need to clear this information off before we write masses.
                    foreach (QualMatchIOElement element in ioElements)
                        element.ClearMatchResult();
                }

                MatchMasses(actions, ref clearMassResults, psetSeqMatchSource, psetSeqMatching,
                            diCompounds, ref ioElements, upperLimitedTracker,
                            matchingMassStart, matchingMassEnd);
            }

            // On cancel, the nothing-to-match message is left out even if no pass produced
            // results.
            if (CancelCommandIndicator.Cancel)
                return;

            if (clearMassResults == false && clearSequenceResults == false)
            {
                //No masses or sequence was found to match against.
                IUserMessage userMessage = new QualUserMessage(QualMessage.NothingSpecifiedToMatch);
                actions.AddUserMessage(userMessage);
            }
        }

        /// <summary>
        /// Calculate the sequence coverage of each sequence definition and update its result data item.
        /// </summary>
        /// <param name="analysis"></param>
        /// <param name="psetSeqMatchSource"></param>
        /// <param name="actions"></param>
        /// <param name="diCompounds"></param>
        /// <param name="calCoverage"></param>
        /// <param name="seqList"></param>
        private void CalculateCoverage(Analysis analysis, IPSetMatchingSource psetSeqMatchSource, ActionItemCollection actions, DataItem[] diCompounds,bool calCoverage,List<PSetSequenceDefinition> seqList)
        {
            // Coverage is computed only for sequence matching, and only when calCoverage is set
            // (in FindTaskProgressPct it comes from whether any digest-type sequence definition
            // was found).
            if (psetSeqMatchSource.UseSequences)
            {
                if (calCoverage)
                {
                    // Non-compound items are filtered out before coverage is calculated.
                    List<ICompound> compoundList = GetCompoundList(diCompounds);
                    
                    //SequenceCoverage Calculation
                    CoverageCalculator coverageCalc = new CoverageCalculator();

                    // One coverage result and one result item update for each sequence definition
                    // passed in.
                    foreach (PSetSequenceDefinition psetSeqDef in seqList)
                    {
                        //update the data item 
                        UpdateCoveragePct(diCompounds, coverageCalc, psetSeqDef, compoundList, analysis, actions);
                    }
                }
            }
        }

        /// <summary>
        /// For sequence search only, update the SequenceCoverage Pct based on desired sequence defintion
        /// </summary>
        /// <param name="diCompounds"></param>
        /// <param name="coverageCalc"></param>
        /// <param name="psetSeqDef"></param>
        /// <param name="compoundList"></param>
        /// <param name="analysis"></param>
        /// <param name="actions"></param>
        protected void UpdateCoveragePct(DataItem[] diCompounds, CoverageCalculator coverageCalc, PSetSequenceDefinition psetSeqDef, List<ICompound> compoundList, Analysis analysis, ActionItemCollection actions)
        {
            // The result is tagged with the analysis name before the result item for the sequence
            // is updated.
            ISequenceCoverageResults results = coverageCalc.CalculateCoverage(psetSeqDef, compoundList);
            results.dataFileName = analysis.Name;
            UpdateResultSequenceDataItem(psetSeqDef, results, analysis, actions);
        }

        protected List<ICompound> GetCompoundList(DataItem[] diCompounds)
        {
            List<ICompound> compoundList = new List<ICompound>();
            foreach (DataItem diCompound in diCompounds)
            {
                // first get the compound
                ICompound compound = diCompound.InnerDataObject as ICompound;
                // Items whose inner object is not a compound are dropped, so the list may be
                // shorter than diCompounds.
                if (compound != null)
                {
                    compoundList.Add(compound);
                }
            }

            return compoundList;
        }

        /// <summary>
        /// Builds a match count, not a coverage, for each sequence definition, plus one count for
        /// each worklist mass when masses are used, and writes each count into a result item named
        /// after the analysis.
        /// </summary>
        private void CalculateIntactProteinSyntheticPeptideMatches(Analysis analysis, ActionItemCollection actions, DataItem[] diCompounds, List<PSetSequenceDefinition> seqList, IPSetMatchingSource psetSeqMatchingSource)
        {          
            List<ICompound> compoundList = new List<ICompound>();
            foreach (DataItem diCompound in diCompounds)
            {
                compoundList.Add(diCompound.InnerDataObject as ICompound);
            }

            foreach (PSetSequenceDefinition psetSeqDef in seqList)
            {
                ISequenceCoverageResults results = CalculateMatchCount(psetSeqDef, compoundList);
                results.dataFileName = analysis.Name;
                UpdateResultSequenceDataItem(psetSeqDef, results, analysis, actions);
            }

            if (psetSeqMatchingSource.UseMasses)
            {
                ICoreList<double> masses = psetSeqMatchingSource.Masses;
                foreach (double mass in masses)
                {
                    ISequenceCoverageResults results = CalculateMatchCountForMassMatch(mass, compoundList);
                    results.dataFileName = analysis.Name;
                    UpdateResultSequenceDataItemForMassMatch(mass, results, analysis, actions);              
                }
            }
        }

        /// <summary>
        /// Counts the compounds whose best combined identification hit names this sequence.
        /// Compounds without combined ID results are skipped. The result is marked as a sequence
        /// match.
        /// </summary>
        private ISequenceCoverageResults CalculateMatchCount(PSetSequenceDefinition psetSeqDef, List<ICompound> compoundList)
        {
            ISequenceCoverageResults results = new SequenceCoverageResults();
            int matchCount = 0;
            foreach (ICompound compound in compoundList)
            {
                ICombinedIDResultsPlus combinedResult = compound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                if (combinedResult == null)
                    continue;

                // Only the single best hit is compared, so a compound with this sequence only
                // among its lower hits is not counted.
                IMergedIDHitPlus idHit = combinedResult.GetBest();
                if (idHit != null && EqualToMatchedSequence(idHit, psetSeqDef))
                {
                    matchCount++;
                }
            }

            results.sequenceMatch = true;
            results.matchCount = matchCount;
            results.psSeqDef = psetSeqDef;
            return results;
        }

        private bool EqualToMatchedSequence(IMergedIDHitPlus mergedIdHitPlus, IPSetSequenceDefinition psetMatchedSequence)
        {
            // A hit counts only if it carries biomatch results and has both matched name and
            // matched type attributes.
            if (mergedIdHitPlus.ContainBioMatchResults == false)
                return false;

            IResultAttributes hitAttrs = mergedIdHitPlus as IResultAttributes;
            if (hitAttrs == null)
                return false;

            if (!hitAttrs.HasValue(ResultAttribute.MatchedName) || !hitAttrs.HasValue(ResultAttribute.MatchedType))
                    return false;
            
            // Both the name and the type must agree. The stored type string is parsed back into
            // SequenceType with Enum.Parse, which throws if the string is not a member name.
            if (psetMatchedSequence.Name == hitAttrs.Value(ResultAttribute.MatchedName).ToString()
                && psetMatchedSequence.ProteinSequenceType == (SequenceType)Enum.Parse(typeof(SequenceType), hitAttrs.Value(ResultAttribute.MatchedType).ToString()))
                return true;

            return false;
        }

        /// <summary>
        /// A mass-only hit is recognized by having neither a matched name nor a matched type. Its
        /// calculated mass must equal mass under ==, so 1500.2 matches only a stored 1500.2 of
        /// exactly the same double value.
        /// </summary>
        private bool EqualToMatchedMass(IMergedIDHitPlus mergedIdHitPlus, double mass)
        {
            if (mergedIdHitPlus.ContainBioMatchResults == false)
                return false;

            IResultAttributes hitAttrs = mergedIdHitPlus as IResultAttributes;
            if (hitAttrs == null)
                return false;

            if (!hitAttrs.HasValue(ResultAttribute.MatchedName) && !hitAttrs.HasValue(ResultAttribute.MatchedType)
                && hitAttrs.HasValue(ResultAttribute.CalculatedMass) && (double)hitAttrs.Value(ResultAttribute.CalculatedMass) == mass)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts compounds whose best biomatch item is a non-sequence match with this mass,
        /// comparing through MatchedMassEquals rather than through the attribute compare above.
        /// </summary>
        private ISequenceCoverageResults CalculateMatchCountForMassMatch(double mass, List<ICompound> compoundList)
        {
            ISequenceCoverageResults results = new SequenceCoverageResults();
            int matchCount = 0;
            foreach (ICompound compound in compoundList)
            {
                IBioMatchResultList bioMatchList = compound.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;
                if (bioMatchList == null)
                    continue;

                IBioMatchResult mergedBioMatchItem = null;
                IBioMatchHit bioMatchHit = null;
                bioMatchList.GetBest(out mergedBioMatchItem, out bioMatchHit);
                if (mergedBioMatchItem != null && (mergedBioMatchItem.IsSequenceMatch() == false) && (mergedBioMatchItem.MatchedMassEquals(mass)))
                {
                    matchCount++;
                }
            }

            // The result is marked as a mass result and carries the mass instead of a sequence
            // definition.
            results.sequenceMatch = false;
            results.matchCount = matchCount;
            results.mass = mass;
            return results;
        }

        #endregion

        #region private Helpers

        /// <summary>
        /// Sets the progress band of each pass and also collects the digest-type sequence
        /// definitions. Sequence only gives 0 to 100, both give sequences 0 to 70 and masses 71 to
        /// 100, and masses only gives 0 to 100. If neither is requested, all four values stay as
        /// passed in.
        /// </summary>
        private List<PSetSequenceDefinition> FindTaskProgressPct(IPSetMatchingSource psetSeqMatchSource, IPSetSequenceList psetSeqList, ref int matchSequencStart, ref int matchSequencEnd, ref int matchmassStart, ref int matchMassEnd, ref bool calCoverage)
        {
            // A sequence match counts as requested only if sequences are on and at least one
            // definition has its Status set.
            bool isSeqMatch = IsUserRequestSeqMatch(psetSeqList, psetSeqMatchSource);
            bool isMassMatch = psetSeqMatchSource.UseMasses;

            List<PSetSequenceDefinition> psetAllSeqDefs = new List<PSetSequenceDefinition>();   

            // Insert all appropriate digest seqs into psetAllSeqDefs
            calCoverage = FindPSetSeqDefsOfDigestType(psetSeqList, ref psetAllSeqDefs);

            if (isSeqMatch && !isMassMatch)
            {
                matchSequencStart = 0;
                matchSequencEnd = 100;
            }
            else if (isSeqMatch && isMassMatch)
            {
                matchSequencStart = 0;
                matchSequencEnd = 70;

                matchmassStart = 71;
                matchMassEnd = 100;
            }
            else if (!isSeqMatch && isMassMatch)
            {
                matchmassStart = 0;
                matchMassEnd = 100;
            }

            return psetAllSeqDefs;
        }

        /// <summary>
        /// Decide if it's a user requested sequence match
        /// </summary>
        /// <param name="psetSeqList"></param>
        /// <param name="matchingSource"></param>
        /// <returns></returns>
        private bool IsUserRequestSeqMatch(IPSetSequenceList psetSeqList, IPSetMatchingSource matchingSource)
        {
            // Returns true at the first definition with Status set. It returns false when
            // sequences are off or no definition has Status set.
            if (matchingSource.UseSequences)
            {
                foreach(PSetSequenceDefinition curseq in psetSeqList.GetSequenceDefinitions<PSetSequenceDefinition>())
                {
                    if(curseq.Status)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds each analysis's data item by data source ID and takes the first item found. An
        /// analysis for which the query returns null contributes no entry.
        /// </summary>
        private DataItem[] GetAnalysisDataItems(List<Analysis> analysisList)
        {
            // query for all analyses
            List<DataItem> foundAnalyses = new List<DataItem>();
            DataItemQueryBuilder qAnalyses = new DataItemQueryBuilder();
            for (int iAnalysis = 0; iAnalysis < analysisList.Count; iAnalysis++)
            {
                // Conditions are cleared on each pass, so one builder is reused for every query.
                qAnalyses.ClearConditions();
                qAnalyses.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysisList[iAnalysis].DataSourceID);
                DataItem[] foundAnalysisItem = m_DataHierarchy.QueryForDataItems(qAnalyses);
                if (foundAnalysisItem != null)
                    foundAnalyses.Add(foundAnalysisItem[0]);
            }

            return foundAnalyses.ToArray();
        }

        #endregion
    }
}
