/*
 * Correlates the compounds found in each selected analysis with the peaks of that analysis's TIC
 * chromatogram, and writes the chosen compound's label and number onto each peak. DoSpecialized
 * turns the selected analysis ids into data items through IsCommandAllowed, wraps the work in
 * begin and end progress reports, and passes the items to CorrelateTICPeaks. For each analysis,
 * FilterOutCpdNotFoundForCorrelation splits off unusable compounds and QueryForTic finds a TIC
 * through a chain of narrowing queries. A TIC with no peaks is integrated first. Each peak is then
 * matched to compounds by retention time, using the rule set by the mining algorithm. Analyses
 * that give no result are gathered and reported in grouped user messages after the loop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.CommandModel;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdCorrelateTICPeaks")]
    public class CmdCorrelateTICPeaks : QualCommandBase
    {
        /// <summary>
        /// Ids of the selected analyses. They are turned into data items by IsCommandAllowed when
        /// the command runs.
        /// </summary>
        private int[] m_analysisIds;

        /// <summary>
        /// Sets the matching rule: Library compounds must sit exactly on a peak's centre, while any
        /// other algorithm matches within a peak's start and end. It also picks the polarity filter
        /// in QueryForTic and decides which compounds can win a peak.
        /// </summary>
        private CpdMiningAlgorithm m_cpdAlgorithmType;

        public CmdCorrelateTICPeaks(AppManager appManager, int[] analysisIds, CpdMiningAlgorithm cpdAlgorithmType)
            : base(appManager)
        {
            m_analysisIds = analysisIds;
            m_cpdAlgorithmType = cpdAlgorithmType;
        }

        /// <summary>
        /// Returns the constructor arguments in the order the constructor takes them.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds, m_cpdAlgorithmType };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            // The selection is checked again at run time. If no analysis is found, the command
            // throws with the user-facing reason instead of doing any work.
            if (!IsCommandAllowed(m_AppManager, m_analysisIds, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // data is the DataItem array built by IsCommandAllowed, with one item for each
            // non-null analysis.
            DataItem[] selectednodes = (DataItem[])data;
            // Progress uses a 0 to 100 range. Only the beginning stage (0) and the completion
            // stage (100) are reported. The finally block makes sure completion is reported even
            // when correlation throws.
            LimitProgressTracker progressTracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.GenericCategory, 0, 100);
            progressTracker.ReportProgress(ProgressStage.BeginningOperation, 0, new QualUserMessage(QualMessage.OperationStarting));
            try
            {
                Analysis analysis = selectednodes[0].InnerDataObject as Analysis;
                bool unhighlightOthers = true;

                CorrelateTICPeaks(selectednodes, unhighlightOthers, progressTracker, GeneratedActions);
            }
            finally
            {
                progressTracker.ReportProgress(ProgressStage.OperationComplete, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }

        /// <summary>
        /// Each analysis ends in exactly one outcome: no compounds, only infusion compounds, no
        /// compounds left after filtering, or correlation against its TIC. The first three outcomes
        /// are gathered into lists. After the loop, one message per kind is emitted, naming every
        /// analysis affected, rather than one message per analysis.
        /// </summary>
        private void CorrelateTICPeaks(DataItem[] selectednodes, bool unhighlightOthers, LimitProgressTracker progressTracker, ActionItemCollection GeneratedActions)
        {
            List<Analysis> noCompoundAnalysisList = new List<Analysis>();
            bool addNoCompoundsUserMessage = false;
            List<Analysis> allCompoundsFromInfusionAnalysisList = new List<Analysis>();
            bool addAllCompoundsFromInfusionUserMessage = false;
            List<Analysis> noCompoundsQualifiedForCorrelationAnalysisList = new List<Analysis>();
            bool addnoCompoundsQualifiedForCorrelationUserMessage = false;

            foreach (DataItem node in selectednodes)
            {

                Analysis analysis = node.InnerDataObject as Analysis;
                DataItem[] Compounds = QueryAnalysisCompounds(m_AppManager, analysis);
                if (Compounds.Length == 0)
                {
                    noCompoundAnalysisList.Add(analysis);
                    addNoCompoundsUserMessage = true;
                }
                else
                {
                    List<DataItem> infusionCompounds = null;
                    // Example: with 3 compounds that are all infusion, allcompounds is empty and
                    // the infusion count 3 equals 3, so the analysis gets the all-infusion
                    // message. With 2 infusion compounds and 1 dropped bracket-named compound,
                    // allcompounds is empty but 2 is not 3, so it gets the no-qualified message
                    // instead.
                    DataItem[] allcompounds = FilterOutCpdNotFoundForCorrelation(Compounds, out infusionCompounds);
                    if (allcompounds.Length == 0 &&
                        infusionCompounds.Count == Compounds.Length &&
                        Compounds.Length != 0)
                    {
                        allCompoundsFromInfusionAnalysisList.Add(analysis);
                        addAllCompoundsFromInfusionUserMessage = true;
                    }
                    else
                    {
                        if (allcompounds.Length == 0)
                        {
                            noCompoundsQualifiedForCorrelationAnalysisList.Add(analysis);
                            addnoCompoundsQualifiedForCorrelationUserMessage = true;
                        }
                        else
                        {
                            // QueryForTic adds its own NO_TICChromatogram message before returning
                            // null, so a null here just skips the analysis with no further
                            // message.
                            DataItem dataitemTIC = QueryForTic(analysis, GeneratedActions);
                            if (dataitemTIC != null)
                            {
                                IChromatogram chrom = dataitemTIC.InnerDataObject as IChromatogram;
                                // A TIC with no peak list is integrated first. chrom.PeakList is
                                // read again afterwards, so any peak list set by the integration
                                // is the one used.
                                if (chrom.PeakList == null)
                                {
                                    IntegrateChromatogram(dataitemTIC, null, GeneratedActions, null, 0, 0, false);
                                }
                                IChromPeakList pkList = chrom.PeakList as IChromPeakList;
                                // A TIC that still has no peaks is skipped with no message. The
                                // infusion message further down is then not sent either.
                                if (pkList != null && pkList.Count != 0)
                                {
                                    // Do the steps, based on whether all of the compounds are from library search based or others. 
                                    Dictionary<DataItem, bool> allCompoundsDictionary = new Dictionary<DataItem, bool>();
                                    foreach (DataItem item1 in allcompounds)
                                    {
                                        // Every compound starts unassigned. The peak loop below
                                        // sets its entry to true once the compound is given to a
                                        // peak, so each compound goes to at most one peak: the
                                        // earliest peak in list order that matches it. Add throws
                                        // if the same DataItem appears twice in allcompounds.
                                        allCompoundsDictionary.Add(item1, false);
                                    }

                                    // We have the list of chrompeaks and the list of compounds. 
                                    List<PkCpd> sdList = new List<PkCpd>();
                                    // Peaks are walked in list order. One PkCpd is added for every
                                    // entry that is an IChromPeak, even when no compound wins it;
                                    // in that case Cpd stays null.
                                    for (int i = 0; i < pkList.Count; i++)
                                    {
                                        IChromPeak chromPeak = pkList[i] as IChromPeak;
                                        if (chromPeak != null)
                                        {
                                            IChromPeak nextChromPeak = null;
                                            // The last peak has no next peak, so the handoff to
                                            // the next peak below never applies to it.
                                            if (i != (pkList.Count - 1))
                                            {
                                                nextChromPeak = pkList[i + 1] as IChromPeak;
                                            }
                                            List<ICompound> allMatchCompounds = new List<ICompound>();

                                            foreach (DataItem item in allcompounds)
                                            {
                                                if (allCompoundsDictionary[item] == false)
                                                {
                                                    ICompound cpd1 = item.InnerDataObject as ICompound;
                                                    bool proceed = true;
                                                    if (m_cpdAlgorithmType == CpdMiningAlgorithm.Library)
                                                    {
                                                        // Exact double equality is required. A compound at
                                                        // 2.50 matches only a peak whose CenterX is exactly
                                                        // 2.50, not 2.5001.
                                                        if (cpd1.RetentionTime != chromPeak.CenterX)
                                                        {
                                                            proceed = false;
                                                        }

                                                        if (proceed)
                                                        {
                                                            allCompoundsDictionary[item] = true;
                                                            allMatchCompounds.Add(cpd1);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Both bounds are inclusive. A compound exactly at
                                                        // StartX or EndX counts as inside the peak.
                                                        if ((cpd1.RetentionTime >= chromPeak.StartX) &&
                                                     (cpd1.RetentionTime <= chromPeak.EndX))
                                                        {
                                                            // A compound inside this peak's bounds and also inside
                                                            // the next peak's, and nearer the next peak's centre,
                                                            // is left for the next peak. For example, with centres
                                                            // 2.0 and 2.6 and a compound at 2.5 inside both peaks,
                                                            // it goes to the next peak.
                                                            if ((nextChromPeak != null) &&
                                                                (cpd1.RetentionTime >= nextChromPeak.StartX) &&
                                                                (cpd1.RetentionTime <= nextChromPeak.EndX) &&
                                                                (Math.Abs(cpd1.RetentionTime - chromPeak.CenterX) >
                                                                   Math.Abs(cpd1.RetentionTime - nextChromPeak.CenterX)))
                                                            {
                                                                proceed = false;
                                                            }

                                                            if (proceed)
                                                            {
                                                                allCompoundsDictionary[item] = true;
                                                                allMatchCompounds.Add(cpd1);
                                                            }
                                                        }



                                                    }
                                                }
                                            }

                                            // The running maximum starts at Double.MinValue, so
                                            // the first ranked compound becomes the candidate
                                            // whatever its value, even a negative one.
                                            double highestVolume = Double.MinValue;
                                            ICompound maxCompound = null;
                                            foreach (ICompound cpd in allMatchCompounds)
                                            {
                                                // Only compounds whose own mining algorithm equals
                                                // the command's algorithm can win. Matched compounds
                                                // from other algorithms are still marked as taken
                                                // above, so they are lost to later peaks. A peak
                                                // whose matches all come from other algorithms keeps
                                                // a null compound.
                                                if (cpd.CpdMiningAlgorithm == m_cpdAlgorithmType)
                                                {
                                                    // Each compound is ranked by the first value it has,
                                                    // in this order: Volume, Height, Abundance, Area.
                                                    // All kinds are compared against one running
                                                    // maximum. Example: compound A has Volume 500 and
                                                    // compound B has only Height 800, so B wins with
                                                    // 800. Because the comparison is strict, a tie keeps
                                                    // the earlier compound.
                                                    if (cpd.HasValue(ResultAttribute.Volume))
                                                    {
                                                        if (cpd.Volume > highestVolume)
                                                        {
                                                            highestVolume = cpd.Volume;
                                                            maxCompound = cpd;
                                                        }
                                                    }
                                                    else if (cpd.HasValue(ResultAttribute.Height))
                                                    {
                                                        if (cpd.Height > highestVolume)
                                                        {
                                                            highestVolume = cpd.Height;
                                                            maxCompound = cpd;
                                                        }
                                                    }
                                                    else if (cpd.HasValue(ResultAttribute.Abundance))
                                                    {
                                                        if (cpd.Abundance > highestVolume)
                                                        {
                                                            highestVolume = cpd.Abundance;
                                                            maxCompound = cpd;
                                                        }
                                                    }
                                                    else if (cpd.HasValue(ResultAttribute.Area))
                                                    {
                                                        if (cpd.Area > highestVolume)
                                                        {
                                                            highestVolume = cpd.Area;
                                                            maxCompound = cpd;
                                                        }
                                                    }
                                                }
                                            }
                                            // Pairs each peak with its winning compound, or with
                                            // null. Peaks are written only after all peaks have
                                            // been matched.
                                            PkCpd pkD = new PkCpd();
                                            pkD.Cpd = maxCompound;
                                            pkD.chromPk = chromPeak;
                                            sdList.Add(pkD);
                                        }
                                    }

                                    if (sdList.Count != 0)
                                    {
                                        // Peak label settings are read from the application
                                        // settings. The cast gives null if the stored value is not
                                        // an IPSetPeakLabel.
                                        IPSetPeakLabel labelmethod = m_AppManager[QualAppSettingsMethod.ParamKeyChromPeakLabel] as IPSetPeakLabel;
                                        // Peak edits are wrapped between StartDataItemUpdate and
                                        // EndDataItemUpdate on the TIC item. EndDataItemUpdate is
                                        // only called when Start returned an action.
                                        DataActionItem daip = GeneratedActions.StartDataItemUpdate(DataAction.UpdateChromatogramCorrelation, dataitemTIC);
                                        foreach (PkCpd item in sdList)
                                        {
                                            // Peaks with no winning compound keep their existing
                                            // compound name and number.
                                            if (item.Cpd != null)
                                            {
                                                item.chromPk.CompoundName = item.Cpd.Label;
                                                item.chromPk.CompoundNumber = item.Cpd.CompoundNumber;
                                            }
                                        }

                                        // Labels are recomputed over the TIC's whole peak list
                                        // after the compound names and numbers have been written,
                                        // so the labelling sees the new values.
                                        AppBusinessManager.LabelPeaks((dataitemTIC.InnerDataObject as IChromatogram).PeakList, labelmethod);

                                        if (daip != null)
                                        {
                                            GeneratedActions.EndDataItemUpdate(daip);
                                        }
                                    }
                                    // Infusion compounds are reported for each analysis only when
                                    // correlation went ahead on a TIC with peaks.
                                    // infusionCompounds is not null here, because the filter
                                    // always assigns it.
                                    if (allcompounds.Length != 0 && infusionCompounds.Count != 0)
                                    {
                                        CreateUserMsg(analysis, infusionCompounds, GeneratedActions);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The message argument is each analysis name followed by a space. For example,
            // analyses A and B give "A B ".
            if (addNoCompoundsUserMessage)
            {
                StringBuilder builder = new StringBuilder();
                foreach (Analysis item in noCompoundAnalysisList)
                {
                    builder.AppendFormat("{0}", item.Name + " ");
                }
                QualUserMessage msg = new QualUserMessage(QualMessage.NoCompoundsForCorrelation, builder.ToString());
                GeneratedActions.AddUserMessage(msg);
            }
            if (addAllCompoundsFromInfusionUserMessage)
            {
                StringBuilder builder = new StringBuilder();
                foreach (Analysis item in allCompoundsFromInfusionAnalysisList)
                {
                    builder.AppendFormat("{0}", item.Name + " ");
                }
                QualUserMessage msg = new QualUserMessage(QualMessage.All_Cpds_From_Infusion_0, builder.ToString());
                GeneratedActions.AddUserMessage(msg);
            }
            if (addnoCompoundsQualifiedForCorrelationUserMessage)
            {
                StringBuilder builder = new StringBuilder();
                foreach (Analysis item in noCompoundsQualifiedForCorrelationAnalysisList)
                {
                    builder.AppendFormat("{0}", item.Name + " ");
                }
                QualUserMessage msg = new QualUserMessage(QualMessage.NoQualifiedCpdsForCorrelation, builder.ToString());
                GeneratedActions.AddUserMessage(msg);
            }
        }

        /// <summary>
        /// Builds one message for the analysis, listing the labels of its infusion compounds. Each
        /// label is preceded by a space, for example " Cpd1 Cpd2", and the analysis name is passed
        /// as the second argument.
        /// </summary>
        private void CreateUserMsg(Analysis analysis, List<DataItem> disQualifyCpd, ActionItemCollection GeneratedActions)
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (DataItem item in disQualifyCpd)
            {
                ICompound cpd = item.InnerDataObject as ICompound;
                strBuilder.AppendFormat(" {0}", cpd.Label);
            }

            QualUserMessage msg = new QualUserMessage(
                QualMessage.Infusion_Cpd_Not_Qualified_For_Correlate_0,
                strBuilder.ToString(),
                analysis.Name);
            GeneratedActions.AddUserMessage(msg);
        }

        /// <summary>
        /// Returns, in input order, the compounds usable for correlation, and puts infusion
        /// compounds into infusionCompounds. A compound that has a match score and a name starting
        /// with '&lt;' and ending with '&gt;' is dropped from both lists, unless it is an infusion
        /// compound, which always goes to infusionCompounds.
        /// </summary>
        private DataItem[] FilterOutCpdNotFoundForCorrelation(DataItem[] allcompounds, out List<DataItem> infusionCompounds)
        {
            List<DataItem> filterOutcompounds = new List<DataItem>();
            infusionCompounds = new List<DataItem>();
            foreach (DataItem item in allcompounds)
            {
                ICompound cpd = item.InnerDataObject as ICompound;
                bool add = true;
                if (cpd is IResultAttributes)
                {
                    IResultAttributes resAttr = (IResultAttributes)cpd;
                    if (resAttr.HasValue(ResultAttribute.CompoundMatchScore))
                    {
                        string cpdname = cpd.CompoundName;
                        if (cpdname.StartsWith("<") && cpdname.EndsWith(">"))
                        {
                            add = false;
                        }
                    }
                }
                // The infusion check runs after the name check, so an infusion compound is
                // collected whatever its name.
                if (cpd.CpdMiningAlgorithm == CpdMiningAlgorithm.Infusion)
                {
                    add = false;
                    infusionCompounds.Add(item);
                }

                if (add)
                {
                    filterOutcompounds.Add(item);
                }
            }

            return filterOutcompounds.ToArray();
        }

        /// <summary>
        /// For results that share a ClosestPkIndex, only the compound nearest that peak's centre
        /// keeps the peak: FinalChosenPkIndex is set to ClosestPkIndex for the winner and to -1 for
        /// the others. The winner's label and number are then written onto the peak. Example: peak
        /// centre 3.0, compounds at 2.8 and 3.1, distances 0.2 and 0.1, so the second compound
        /// wins. On equal distances the earlier entry wins, since the test is &lt;=.
        /// </summary>
        private void DetermineFinalTargetedPk(List<CpdPkResult> cpdResList, IChromPeakList pklist)
        {
            // Determines the final (chromPeak, compound) pair if there is conflict
            int tobeUsedIndex = -1;
            double distance1 = 0;
            double distance2 = 0;
            for (int i = 0; i < cpdResList.Count; i++)
            {
                // Entries already resolved as losers, or as an earlier winner, are not used as
                // starting points.
                if (cpdResList[i].HasValueForFinalIndex == false)
                {
                    IChromPeak pkToCompare1 = pklist[cpdResList[i].ClosestPkIndex] as IChromPeak;
                    distance1 = Math.Abs(pkToCompare1.CenterX - cpdResList[i].CpdToCorrelate.RetentionTime);
                    // tobeUsedIndex tracks the nearest entry so far. It moves to j whenever a
                    // later entry is nearer, and distance1 follows it. pkToCompare1 stays the same
                    // because the peak index is shared.
                    tobeUsedIndex = i;
                    int j;
                    for (j = i + 1; j < cpdResList.Count; j++)
                    {
                        if (cpdResList[i].ClosestPkIndex == cpdResList[j].ClosestPkIndex)
                        {
                            // Conflict arises.
                            // Compute the difference
                            distance2 = Math.Abs(pkToCompare1.CenterX - cpdResList[j].CpdToCorrelate.RetentionTime);
                            if (distance1 <= distance2)
                            {
                                cpdResList[j].FinalChosenPkIndex = -1;
                                cpdResList[j].HasValueForFinalIndex = true;
                            }
                            else if (distance1 > distance2)
                            {
                                // ChosenPkIndex has to be changed to j.
                                cpdResList[i].FinalChosenPkIndex = -1;
                                cpdResList[i].HasValueForFinalIndex = true;
                                distance1 = distance2;
                                tobeUsedIndex = j;
                            }
                        }
                    }

                    cpdResList[tobeUsedIndex].FinalChosenPkIndex = cpdResList[tobeUsedIndex].ClosestPkIndex;
                    cpdResList[tobeUsedIndex].HasValueForFinalIndex = true;
                    // Now update the peak and compound to the finally chosen value.
                    ICompound cpd1 = cpdResList[tobeUsedIndex].DICompound.InnerDataObject as ICompound;
                    pkToCompare1.CompoundName = cpd1.Label;
                    pkToCompare1.CompoundNumber = cpd1.CompoundNumber;
                }
            }
        }

        /// <summary>
        /// Narrows one query builder step by step. AddCondition adds to the existing conditions, so
        /// each later query includes every earlier condition, except after ClearConditions in the
        /// Library fallback. The steps are: chromatogram children of the analysis, then a polarity
        /// filter, then TIC and full-scan flags, then a check on each item. Each empty result adds
        /// a NO_TICChromatogram message and returns null.
        /// </summary>
        private DataItem QueryForTic(Analysis analysis, ActionItemCollection actions)
        {
            DataItem[] ticSearchResults = null;
            DataItemQueryBuilder bldr = new DataItemQueryBuilder();
            // Search for all data item children of the passed analysis:
            bldr.AddCondition(DataItemXMLAttrs.Parent, CompareOptions.Equal, analysis.DataSourceID);

            // But now we only want Chromatogram objects:
            bldr.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);

            // Now retrieve the results.
            ticSearchResults = m_AppManager.DataHeirarchy.QueryForDataItems(bldr);
            // First check: the analysis must have at least one chromatogram child before any
            // polarity filtering.
            if (ticSearchResults.Length <= 0)
            {
                IUserMessage umsg = new QualUserMessage(QualMessage.NO_TICChromatogram_0, analysis.Name);
                actions.AddUserMessage(umsg);
                return null;
            }
            // Library mode requires negative polarity and the Calibrant group. Any other algorithm
            // requires polarity that is not negative. These conditions are added on top of the
            // parent and type conditions.
            if (m_cpdAlgorithmType == CpdMiningAlgorithm.Library)
            {
                // We need to check for Ion Polarity of Calibrant
                bldr.AddCondition(DataItemXMLAttrs.IsIonPolarityNegative, CompareOptions.Equal, true);
                bldr.AddCondition(DataItemXMLAttrs.Group, CompareOptions.Equal, ItemGroup.Calibrant);
            }
            else
            {
                // We need to check for Ion Polarity of Analyte
                bldr.AddCondition(DataItemXMLAttrs.IsIonPolarityNegative, CompareOptions.NotEqual, true);
            }
            ticSearchResults = m_AppManager.DataHeirarchy.QueryForDataItems(bldr);
            // Library fallback: if no negative calibrant chromatogram exists, the builder is
            // rebuilt with the parent, type and not-negative conditions, which drops the Calibrant
            // group requirement.
            if (ticSearchResults.Length <= 0 && m_cpdAlgorithmType == CpdMiningAlgorithm.Library)
            {
                bldr.ClearConditions();
                bldr.AddCondition(DataItemXMLAttrs.Parent, CompareOptions.Equal, analysis.DataSourceID);
                // Now only want Chromatogram objects:
                bldr.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);
                bldr.AddCondition(DataItemXMLAttrs.IsIonPolarityNegative, CompareOptions.NotEqual, true);
                ticSearchResults = m_AppManager.DataHeirarchy.QueryForDataItems(bldr);
            }
            if (ticSearchResults.Length <= 0)
            {
                IUserMessage umsg = new QualUserMessage(QualMessage.NO_TICChromatogram_0, analysis.Name);
                actions.AddUserMessage(umsg);
                return null;
            }

            // Now only want TIC chromatogram objects:
            bldr.AddCondition(DataItemXMLAttrs.IsTICHint, CompareOptions.Equal, true);
            bldr.AddCondition(DataItemXMLAttrs.IsMSSimFullScan, CompareOptions.Equal, true);
            // Now retrieve the results.
            ticSearchResults = m_AppManager.DataHeirarchy.QueryForDataItems(bldr);

            if (ticSearchResults.Length <= 0)
            {
                IUserMessage umsg = new QualUserMessage(QualMessage.NO_TICChromatogram_0, analysis.Name);
                actions.AddUserMessage(umsg);
                return null;
            }

            List<DataItem> validticList = new List<DataItem>();
            // An item is kept if it already has a peak list. Without one, it is kept only if it is
            // an IMSChromatogram whose scan type is not mixed MS/MS and MS, or whose description
            // is cycle-summed. Non-MS chromatograms without a peak list are dropped.
            foreach (DataItem ditem in ticSearchResults)
            {
                Chromatogram chrom = ditem.InnerDataObject as Chromatogram;
                if (chrom.PeakList != null)
                {
                    validticList.Add(ditem);
                }
                else
                {
                    if (chrom is IMSChromatogram)
                    {// An MS TIC
                        IMSChromDescription description = chrom.Description as IMSChromDescription;
                        MSScanType scanType = description.MSDetails.MSScanType;
                        if ((! BaseUtilities.IsScanTypeMixedMSMS_MS(scanType)) || description.IsCycleSummed)
                        {
                            validticList.Add(ditem);
                        }
                    }
                }
            }
            if (validticList.Count == 0)
            {
                IUserMessage umsg = new QualUserMessage(QualMessage.NO_TICChromatogram_0, analysis.Name);
                actions.AddUserMessage(umsg);
                return null;
            }
            else
            {
                ticSearchResults = validticList.ToArray();
                // Returns the first valid item in query result order.
                return ticSearchResults[0];
            }
        }

        /// <summary>
        /// Fails only when the id list yields no analyses. Null analyses are skipped, so data can
        /// be shorter than the analysis list. If every entry is null, it still returns true with an
        /// empty array.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, int[] selectedAnalysisId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            reasonIfNotAllowed = null;
            data = null;
            List<Analysis> analysisList = GetAnalysisListToOperateStatic(appState, selectedAnalysisId);
            if (analysisList.Count == 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoAnalysisNodesSelected);
                return false;
            }
            List<DataItem> dataItemList = new List<DataItem>();
            for (int i = 0; i < analysisList.Count; i++)
            {
                Analysis analysis = analysisList[i];
                if (analysis != null)
                {
                    // Each analysis is mapped to its data item in the hierarchy through its
                    // DataSourceID.
                    dataItemList.Add(appState.DataHeirarchy.GetDataItem(analysis.DataSourceID));
                }
            }


            data = dataItemList.ToArray();
            return true;
        }
    }
}
