/*
 * Compares the compound list of a reference analysis with each sample analysis and stores each
 * comparison as a differential-analysis item in the data tree. DoSpecialized first checks that at
 * least two analyses are open. It then deletes any differential result files already on disk for
 * the samples, gathers the reference compounds and TCC chromatogram, and finds or creates the
 * single DifferentialResultCollection container. For each sample that has compounds, it replaces
 * any earlier result with the same label, runs CompoundCorrelationEngine against the reference,
 * and adds one child per differential compound. It also copies both TCC chromatograms and any
 * sequence coverage results under the new item. A progress tracker spans 0 to 100, and the finally
 * block reports samples that had no compounds.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using System.Linq;
using MSDA = Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The CmdCompareAnalysis command compares the compound lists of a reference analysis
    /// and sample analyses, and renders the differences as differential compound objects.
    /// </summary>
    [CommandClass("CmdCompareAnalysis")]
    public class CmdCompareAnalysis : QualCommandBase
    {
        /// <summary>
        /// Zero means no reference was chosen. DoSpecialized treats it as a missing selection and
        /// stops with a message.
        /// </summary>
        int m_refAnalysisID = 0;
        /// <summary>
        /// These are the sample analysis item IDs, and each one is compared separately against the
        /// reference.
        /// </summary>
        int[] m_sampleAnalysisIDs = null;
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="refAnalysisID"></param>
        /// <param name="sampleAnalysisIDs"></param>
        public CmdCompareAnalysis(AppManager appManager, int refAnalysisID, int[] sampleAnalysisIDs)
            : base(appManager)
        {
            m_refAnalysisID = refAnalysisID;
            m_sampleAnalysisIDs = sampleAnalysisIDs;
        }

        /// <summary>
        /// Parameters are returned in constructor order: the reference ID first, then the array of
        /// sample IDs.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { m_refAnalysisID, m_sampleAnalysisIDs };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            // IsCommandAllowed only counts open analyses. It does not look at the IDs given to the
            // constructor, which are checked next.
            if (!CmdCompareAnalysis.IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDA.MSDAApplicationException(reasonIfNotAllowed);
            }

            // A missing reference or an empty sample list is reported as a user message instead of
            // an exception, and nothing is changed.
            if (m_refAnalysisID == 0 || m_sampleAnalysisIDs.Length == 0)
            {
                IUserMessage ium = new QualUserMessage(QualMessage.MustSelectReferenceAndSampleToProceedWithCompare);
                GeneratedActions.AddUserMessage(ium);
                return;
            }

            // generates its own ProgressData, so it can start, increment, and stop a progress bar.
            LimitProgressTracker progress = new LimitProgressTracker(m_AppManager, null, ProgressCategory.Generation, 0, 100);
            // Only the Starting and Finished stages are reported, so the bar goes from 0 straight
            // to 100. The finally block sends Finished even after an early return or an exception.
            progress.ReportProgress(ProgressStage.Starting, 0, new QualUserMessage(QualMessage.OperationStarting));
            string samplesWithNoDiffCpds = string.Empty;

            try
            {
                // if there are preivous compare results for the sample-reference analysis, remove them
                for (int ii = 0; ii < m_sampleAnalysisIDs.Length; ii++)
                {
                    DataItem sample = m_DataHierarchy.GetDataItem(m_sampleAnalysisIDs[ii]);
                    Analysis sampleAnalysis = sample.InnerDataObject as Analysis;
                    // Any differential result file stored for the sample under the current result
                    // version is deleted before the comparison is run.
                    string sampleAnalysisFilePath = QualUtilities.GetDifferentialResultFilePath(sampleAnalysis.FilePath, QualUtilities.QualResultVersion, false);
                    if (System.IO.File.Exists(sampleAnalysisFilePath))
                    {
                        try
                        {
                            System.IO.File.Delete(sampleAnalysisFilePath);
                        }
                        catch (Exception ex)
                        {
                            QualUserMessage userMessage
                               = new QualUserMessage(QualMessage.DeleteCompareResults_0_failed_1,
                                                                sampleAnalysis.Name, ex.Message);
                            userMessage.SetDetails(ex.StackTrace);
                            GeneratedActions.AddUserMessage(userMessage);
                            // A failed delete is reported and the loop moves on. The command stops
                            // only when the failure is on the last sample. With three samples, a
                            // failure on the third (ii == 2) returns, while a failure on the first
                            // lets the loop continue.
                            if (ii == (m_sampleAnalysisIDs.Length - 1)) { return; }
                        }
                    }
                }

                DataItem refAnalysisItem = m_DataHierarchy.GetDataItem(m_refAnalysisID);

                // Gets reference analysis compounds
                Analysis refAnalysis = refAnalysisItem.InnerDataObject as Analysis;
                IList<ICompound> refCpdList = null;
                // GetAnalysisCpdList always creates the list, possibly empty, so Count can be read
                // without a null check.
                GetAnalysisCpdList(refAnalysis, out refCpdList);
                // Without reference compounds there is nothing to compare, so the command stops
                // before the result container is created.
                if (refCpdList.Count == 0)
                {
                    IUserMessage ium
                            = new QualUserMessage(QualMessage.ReferenceAnalysis_0_HasNoCpds, refAnalysis.FilePath);
                    GeneratedActions.AddUserMessage(ium);
                    return;
                }
                // This is null when the reference has no user TCC chromatogram. In that case no
                // reference chromatogram is copied into the results.
                Chromatogram analysisTCC = GetAnalysisTCC(refAnalysisItem);

                // get or create the DifferentialResultCollection DataItem.
                DataItem diffCpdsContainer = this.GetOrCreateDiffResultDataItem();
                // The existing differential analyses under the container are read once here and
                // then searched by label for each sample below.
                List<DataItem> diffCpdsAnalysisItems = m_DataHierarchy.GetChildDataItems(diffCpdsContainer.ItemID, null);

                ICompoundCorrelationEngine cceMatch = new CompoundCorrelationEngine();
                // Gets alignment info for compound matching
                IPSetAlignmentInfo alignParams = m_AppManager[QualDAMethod.ParamKeyAlignmentInformation] as IPSetAlignmentInfo;

                // iterate through the sample analyses, compare each sample to the control
                for (int ii = 0; ii < m_sampleAnalysisIDs.Length; ii++)
                {
                    DataItem sampleAnalysisItem = m_DataHierarchy.GetDataItem(m_sampleAnalysisIDs[ii]);
                    Analysis sampleAnalysis = sampleAnalysisItem.InnerDataObject as Analysis;
                    IList<ICompound> sampleCpdList = null;
                    GetAnalysisCpdList(sampleAnalysis, out sampleCpdList);
                    // A sample with no compounds is skipped and its path is appended to a
                    // comma-separated list. For example, two such samples give "path1,path2",
                    // which the finally block reports in one message.
                    if (sampleCpdList.Count == 0)
                    {
                        if (samplesWithNoDiffCpds == string.Empty) { samplesWithNoDiffCpds = sampleAnalysis.FilePath; }
                        else { samplesWithNoDiffCpds = samplesWithNoDiffCpds + "," + sampleAnalysis.FilePath; }
                        continue;
                    }
                    // The label is the reference name plus " + " plus the sample name. It is the
                    // key used to find and replace an earlier comparison of the same pair.
                    string diffCpdsAnalysisLabel = BaseUtilities.GetAnalysisNameFromPath(refAnalysis.FilePath) + " + " +
                                                   BaseUtilities.GetAnalysisNameFromPath(sampleAnalysis.FilePath);
                    DAMethod method = m_App.CurrentDAMethod as DAMethod;
                    // remove previous result if any
                    DataItem preExist = ExistPreviousCompareResults(diffCpdsAnalysisItems, diffCpdsAnalysisLabel);
                    // An earlier result with this label is removed in two steps: its differential
                    // compound children first, then the analysis node itself.
                    if (preExist != null)
                    {
                        RemovePreviousDiffCpds(preExist);
                        DeleteNode(preExist, GeneratedActions, false);
                    }
                    // create new object to store compare result
                    DifferentialAnalysis diffCpdsAnalysisObj = new DifferentialAnalysis(m_refAnalysisID, m_sampleAnalysisIDs[ii], method.MethodDirectoryPath, diffCpdsAnalysisLabel, sampleAnalysis.FilePath, refAnalysis.FilePath);
                    // create analysis element in tree
                    DataItem diffCpdsAnalysis = this.CreateNewDataItem(diffCpdsContainer.ItemID, ItemType.DifferentialResultData, ItemGroup.Comparisons, true, CheckMarkStatus.CheckedIfAnyChilrenAreChecked, diffCpdsAnalysisObj, false, GeneratedActions);
                    // ToList gives the engine a new list of the reference compounds on every
                    // iteration. Matching uses the method's alignment information parameters.
                    IDifferentialCompoundList diffCpdList = cceMatch.Run(refCpdList.ToList(), sampleCpdList, alignParams);
                    // Each differential compound becomes a child of the new differential analysis
                    // item.
                    for (int jj = 0; jj < diffCpdList.Count; jj++)
                    {
                        CreateChildDataItem(diffCpdsAnalysis.ItemID, diffCpdsContainer.ItemID, ItemType.DifferentialCompound, ItemGroup.Comparisons, true, CheckMarkStatus.CheckedIfAnyChilrenAreChecked, diffCpdList[jj], GeneratedActions);
                    }
                    if (analysisTCC != null)
                    {
                        // A clone of the reference TCC is added under every result item in the
                        // RTAlignedReference group. The sample's TCC goes in the RTAligned group.
                        AddChromatogram((IChromatogram)analysisTCC.Clone(), diffCpdsAnalysis.ItemID, refAnalysisItem.ItemID, ItemGroup.RTAlignedReference, true, GeneratedActions);
                    }
                    Chromatogram sampleAnalysisTCC = GetAnalysisTCC(sampleAnalysisItem);
                    if (sampleAnalysisTCC != null)
                    {
                        AddChromatogram((IChromatogram)sampleAnalysisTCC.Clone(), diffCpdsAnalysis.ItemID, sampleAnalysisItem.ItemID, ItemGroup.RTAligned, false, GeneratedActions);
                    }
                    // Sequence coverage results of the sample (RTAligned) and the reference
                    // (RTAlignedReference) are attached under the result. Items whose inner object
                    // is not ISequenceCoverageResults are skipped.
                    DataItem[] tempResultsSampleAnalysis = QueryForResultSequence(sampleAnalysis);
                    DataItem[] tempResultsReferenceAnalysis = QueryForResultSequence(refAnalysis);
                    if (tempResultsSampleAnalysis != null && tempResultsSampleAnalysis.Count() > 0)
                    {
                        foreach (DataItem sampleResult in tempResultsSampleAnalysis)
                        {
                            ISequenceCoverageResults resultSample = sampleResult.InnerDataObject as ISequenceCoverageResults;
                            if (resultSample != null)
                            {
                                CreateChildDataItem(diffCpdsAnalysis.ItemID, sampleAnalysis.DataSourceID, ItemType.SequenceResult, ItemGroup.RTAligned, true,
                                                    CheckMarkStatus.CheckedIfAnyChilrenAreChecked,
                                                    resultSample, GeneratedActions);
                            }
                        }
                    }
                    if (tempResultsReferenceAnalysis != null && tempResultsReferenceAnalysis.Count() > 0)
                    {
                        foreach (DataItem referenceResult in tempResultsReferenceAnalysis)
                        {

                            ISequenceCoverageResults resultReference = referenceResult.InnerDataObject as ISequenceCoverageResults;
                            if (resultReference != null)
                            {
                                CreateChildDataItem(diffCpdsAnalysis.ItemID, refAnalysis.DataSourceID, ItemType.SequenceResult, ItemGroup.RTAlignedReference, true,
                                                    CheckMarkStatus.CheckedIfAnyChilrenAreChecked,
                                                    resultReference, GeneratedActions);
                            }
                        }
                    }
                }
            }
            finally
            {
                // This block runs after early returns and exceptions too, so skipped samples are
                // still reported and the progress bar is finished.
                if (samplesWithNoDiffCpds != string.Empty)
                {
                    IUserMessage ium
               = new QualUserMessage(QualMessage.SampleAnalysis_0_HasNoCpds, samplesWithNoDiffCpds);
                    GeneratedActions.AddUserMessage(ium);
                }
                progress.ReportProgress(ProgressStage.Finished, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }

        /// <summary>
        /// Returns the TCC chromatogram of the given analysis, or null if there is none.
        /// </summary>
        /// <param name="dtAnalysis"></param>
        /// <returns></returns>
        private Chromatogram GetAnalysisTCC(DataItem dtAnalysis)
        {
            // Only User-group chromatograms directly under the analysis are searched. The first
            // one whose ChromType is TCC is returned, or null if none matches.
            Chromatogram analysisTCC = null;
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.EqualTo, ItemGroup.User);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualTo, ItemType.Chromatogram);
            query.AddCondition(DataItemXMLAttrs.ParentID, CompareOptions.EqualTo, dtAnalysis.ItemID);
            DataItem[] chromItems = m_DataHierarchy.QueryForDataItems(query);
            foreach (DataItem chromItem in chromItems)
            {
                Chromatogram chrom = chromItem.InnerDataObject as Chromatogram;
                if (chrom != null && chrom.Description.ChromType == ChromType.TCC)
                {
                    analysisTCC = chrom;
                    break;
                }
            }
            return analysisTCC;
        }

        /// <summary>
        /// Gets the compounds of the given analysis.
        /// </summary>
        /// <param name="analysisObj"></param>
        /// <param name="analysisCpdList"></param>
        private void GetAnalysisCpdList(Analysis analysisObj, out IList<ICompound> analysisCpdList)
        {
            // The list is created before the query runs, so callers get a list even when the
            // analysis has no compound items.
            analysisCpdList = new List<ICompound>();
            DataItem[] cpdItems = this.QueryAnalysisCompounds(analysisObj);
            if (cpdItems.Length > 0)
            {
                foreach (DataItem cpdItem in cpdItems)
                {
                    analysisCpdList.Add(cpdItem.InnerDataObject as Compound);
                }
            }
        }

        /// <summary>
        /// Removes the differential compounds stored under a differential analysis.
        /// </summary>
        /// <param name="diffAnalysis"></param>
        private void RemovePreviousDiffCpds(DataItem diffAnalysis)
        {
            // Every direct child of the differential analysis is deleted in one call, and the
            // deletion is recorded in GeneratedActions.
            List<DataItem> diffCpds = m_DataHierarchy.GetChildDataItems(diffAnalysis.ItemID, null);
            DeleteNodes(diffCpds.ToArray(), GeneratedActions, false);
        }

        /// <summary>
        /// Returns the differential analysis with the given label, or null if there is none.
        /// </summary>
        /// <param name="diffAnalysisDataItems"></param>
        /// <param name="label"></param>
        /// <returns></returns>
        private DataItem ExistPreviousCompareResults(List<DataItem> diffAnalysisDataItems, string label)
        {
            // Each child is matched on the DifferentialAnalysisLabel of its inner object. The
            // first match is returned, or null when there is none.
            IEnumerable<DataItem> matches = diffAnalysisDataItems.Where(x => (x.InnerDataObject as DifferentialAnalysis).DifferentialAnalysisLabel == label);
            if (matches.Count() > 0)
            {
                return matches.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Gets the DifferentialResultCollection DataItem, creating it if it does not exist.
        /// </summary>
        /// <returns></returns>
        private DataItem GetOrCreateDiffResultDataItem()
        {
            // The whole hierarchy is searched for the DifferentialResults collection. The first
            // one found is reused; otherwise a new one is created with parent ID 0.
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.EqualTo, ItemGroup.DifferentialResults);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualTo, ItemType.DifferentialResultCollection);
            DataItem[] existing = m_DataHierarchy.QueryForDataItems(query);
            DataItem diffResultItem = null;
            if (existing == null || existing.Length == 0)
            {
                diffResultItem = CreateNewDataItem(0, ItemType.DifferentialResultCollection, ItemGroup.DifferentialResults, true, CheckMarkStatus.CheckedIfAnyChilrenAreChecked, null, true, GeneratedActions);
            }
            else
            {
                diffResultItem = existing[0];
            }
            return diffResultItem;
        }

        /// <summary>
        /// returns true if two or more sample analyses are open.
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Analyses in the DATAFOLDER group are counted, and fewer than two blocks the
            // comparison. data is null on both paths.
            reasonIfNotAllowed = null;
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualTo, ItemType.Analysis);
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.EqualTo, ItemGroup.DATAFOLDER);
            DataItem[] analyses = appState.DataHeirarchy.QueryForDataItems(query);

            if (analyses.Length < 2)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NeedTwoOrMoreOpenAnalysesForQualCompare);
                return false;
            }

            data = null;
            return true;
        }
    }
}
