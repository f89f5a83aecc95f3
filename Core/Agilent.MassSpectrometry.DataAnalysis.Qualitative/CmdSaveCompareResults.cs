/*
 * Saves differential-analysis results, one result file per analysis, with the path derived from
 * its sample data file. DoSpecialized picks the analyses (all of them, or those whose sample data
 * source ID is listed), reports overall progress when there is more than one, and saves each with
 * SaveSingleDiffResults. IO and access failures become user messages and are collected, so every
 * analysis is tried before one combined exception is thrown. IsCommandNeeded reports whether any
 * differential data source item is dirty.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

#endregion
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdSaveCompareResults")]
    public class CmdSaveCompareResults : QualCommandBase
    {
        int[] m_sampleAnalysisIds;
        /// <summary>
        /// Holds the same appManager as the base class's m_AppManager; both come from the
        /// constructor.
        /// </summary>
        private AppManager m_appManager;

        public CmdSaveCompareResults(AppManager appManager, int[] sampleAnalysisIds)
            : base(appManager)
        {
            m_sampleAnalysisIds = sampleAnalysisIds;
            m_appManager = appManager;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_sampleAnalysisIds };
        }

        /// <summary>
        /// The app's HighMemoryThreshold is reported as this command's memory estimate.
        /// </summary>
        internal override int EstimatedMemoryRequiredInMB()
        {
            return m_AppManager.HighMemoryThreshold;
        }

        internal override void DoSpecialized()
        {
            List<IUserMessage> allMessages = new List<IUserMessage>();
            ProgressTracker tracker = new ProgressTracker(m_AppManager, ProgressCategory.Command);
            bool multipleAnalysis = false;

            List<DataItem> DiffAnalysisList = GetDifferentialAnalysisListToOperate(m_sampleAnalysisIds);

            try
            {
                Description = string.Format(AppLogic.Resources.CommandDescriptions.SaveDataFiles_0, GetAnalysesString(m_sampleAnalysisIds));

                // An empty list returns from inside the try while multipleAnalysis is still false,
                // so the finally reports nothing. This also keeps the division below from dividing
                // by zero.
                if (DiffAnalysisList.Count <= 0)
                {
                    return;
                }

                // Each analysis gets an equal integer share of 100; with three analyses the share
                // is 100 / 3 = 33.
                int percentComplete = 100 / DiffAnalysisList.Count;

                // Overall progress is reported only for two or more analyses; a single save
                // reports only through its own tracker in SaveSingleDiffResults.
                if (DiffAnalysisList.Count > 1)
                {
                    multipleAnalysis = true;
                }

                if (multipleAnalysis)
                {
                    tracker.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));
                }

                for (int i = 0; i < DiffAnalysisList.Count; i++)
                {
                    DifferentialAnalysis diffAnalysis = DiffAnalysisList[i].InnerDataObject as DifferentialAnalysis;

                    if (multipleAnalysis)
                    {
                        // Each step reports the middle of its share: with three analyses the
                        // reports are 16, 49 and 82.
                        tracker.ReportProgress(ProgressStage.InProgress, percentComplete / 2 + (i * percentComplete), new QualUserMessage(QualMessage.Analysis_0_of_1_2, i + 1, DiffAnalysisList.Count, diffAnalysis.DifferentialAnalysisLabel));
                    }

                    try
                    {
                        SaveSingleDiffResults(DiffAnalysisList[i], this.GeneratedActions);
                    }
                    catch (Exception e)
                    {
                        MSDAApplicationException finalException = null;

                        // File-system failures become a saving-failed message naming the sample's
                        // data file path; application exceptions keep their own messages.
                        if (e is IOException || e is System.UnauthorizedAccessException)
                        {
                            Analysis theAnalysis = m_appManager.DataFilesTable[diffAnalysis.SampleDataSourceID] as Analysis;
                            finalException = new MSDAApplicationException(new QualUserMessage(QualMessage.SavingFile_0_FailedWithError_1, theAnalysis.FilePath, e.Message));
                        }
                        else
                        {
                            finalException = e as MSDAApplicationException;
                        }

                        if (finalException != null)
                        {
                            for (int f = 0; f < finalException.UserMessages.Length; f++)
                            {
                                allMessages.Add(finalException.UserMessages[f]);
                            }
                        }
                        else
                        {
                            // Any other exception type ends the loop and propagates unchanged, and
                            // the messages gathered so far are not thrown.
                            throw;
                        }
                    }
                }

                // Messages from every failed analysis are thrown together, only after all analyses
                // have been tried.
                if (allMessages.Count > 0)
                {
                    throw new MSDAApplicationException(allMessages.ToArray());
                }
            }
            finally
            {
                // The End report is made even when an exception leaves the loop, so a started
                // overall progress is always closed.
                if (multipleAnalysis)
                {
                    tracker.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
                }
            }
        }

        /// <summary>
        /// With no IDs, every differential analysis is selected; otherwise only those whose
        /// SampleDataSourceID is listed. The loop runs over the analyses, so a duplicate ID adds
        /// nothing twice, and an ID that matches no analysis is ignored.
        /// </summary>
        private List<DataItem> GetDifferentialAnalysisListToOperate(int[] m_sampleAnalysisIds)
        {
            List<DataItem> DiffAnalysisList = new List<DataItem>();
            DataItem[] diffAnalysisList = this.QueryAllDifferentialAnalyses();

            // When there are no differential analyses, an empty list is returned whatever IDs were
            // given.
            if (diffAnalysisList == null || diffAnalysisList.Length == 0)
            {
                return DiffAnalysisList;
            }

            if (m_sampleAnalysisIds == null || m_sampleAnalysisIds.Length == 0)
            {
                foreach (DataItem item in diffAnalysisList)
                {
                    DiffAnalysisList.Add(item);
                }

                return DiffAnalysisList;
            }
            else
            {
                for (int a = 0; a < diffAnalysisList.Length; a++)
                {
                    DifferentialAnalysis diffAnalysis = diffAnalysisList[a].InnerDataObject as DifferentialAnalysis;
                    if (m_sampleAnalysisIds.Contains(diffAnalysis.SampleDataSourceID))
                    {
                        DiffAnalysisList.Add(diffAnalysisList[a]);
                    }
                }
                return DiffAnalysisList;
            }
        }

        /// <summary>
        /// Writes one differential analysis to its result file. The format version goes first, then
        /// the data hierarchy's compare results through a BinaryFormatter whose DataItem surrogate
        /// reports to a per-analysis progress tracker.
        /// </summary>
        private void SaveSingleDiffResults(DataItem dtDiffAnalysis, ActionItemCollection actions)
        {
            // version number
            int anExpectedDiffResultVersionNumber = 3;

            // get the Differential Analysis, its safe to be always a differential analysis.
            DifferentialAnalysis diffAnalysis = dtDiffAnalysis.InnerDataObject as DifferentialAnalysis;

            // Items without a differential analysis, or whose sample is not in DataFilesTable, are
            // skipped without writing a file or an error.
            if (diffAnalysis == null)
            {
                return;
            }

            // find the Analysis for it
            Analysis analysis = m_appManager.DataFilesTable[diffAnalysis.SampleDataSourceID] as Analysis;

            if (analysis == null)
            {
                return;
            }

            // Change the file name, from analysis.d to analysis.difdat
            string resultFileName = QualUtilities.GetDifferentialResultFilePath(analysis.FilePath, anExpectedDiffResultVersionNumber, true);

            // Serializer 
            System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // Output Stream - Always overwrite
            System.IO.Stream possibleStream = new System.IO.FileStream(resultFileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);

            // This tracker is separate from the command's tracker and uses the Analysis category,
            // so each file gets its own start and end reports.
            ProgressTracker tracker = new ProgressTracker(m_appManager, ProgressCategory.Analysis);

            tracker.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));
            // Cancelling is switched off for this tracker before the write begins.
            tracker.CanCancelTask = false;

            // Serialization Data tracker 
            AppSerializationSurrogate dataTracker = new AppSerializationSurrogate(tracker);

            System.Runtime.Serialization.SurrogateSelector selector = new System.Runtime.Serialization.SurrogateSelector();

            // Data item surrogate is the surrogate that handle the linking between
            // compounds and corresponding spectra, track it
            selector.AddSurrogate(typeof(DataItem), new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.All), dataTracker);
            // The selector must be set before the first Serialize call so DataItem objects written
            // by SaveCompareResults go through the tracking surrogate.
            formatter.SurrogateSelector = selector;

            try
            {
                // Write the version number first
                formatter.Serialize(possibleStream, CmdOpenAnalysisFile.CurrentResultFileFormatVersion);

                // Write Data Here
                m_DataHierarchy.SaveCompareResults(m_appManager, dtDiffAnalysis, formatter, possibleStream, dataTracker, tracker, 100, actions);
            }
            finally
            {
                // Close the Stream
                if (possibleStream != null)
                {
                    // The stream is closed in the finally, so a failed write still releases the
                    // file before the exception reaches DoSpecialized.
                    possibleStream.Close();
                }

                // The End report is made whether the write succeeded or threw.
                tracker.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
            }
        }


        /// <summary>
        /// Returns true when the query finds at least one dirty data source item in the
        /// differential group, and false when it finds none.
        /// </summary>
        public static bool IsCommandNeeded(AppManager appManager)
        {
            //  query for any difdat dataitem with changes
            DataItemQueryBuilder builder = new DataItemQueryBuilder();
            builder.AddCondition(DataItemXMLAttrs.IsDirty, CompareOptions.Equal, true);
            builder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, ItemGroup.Differential);
            builder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.DataSource);

            DataItem[] changed = appManager.DataHeirarchy.QueryForDataItems(builder);

            if (changed.Length <= 0)
            {
                return false;
            }

            return true;
        }
    }//eof class
}//eof namespace
