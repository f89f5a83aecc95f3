/*
 * Writes one or more open analyses to their result files and reports the failures together at the
 * end. DoSpecialized resolves the ids to analyses and reports overall progress only when there is
 * more than one. For each analysis it calls SaveAnalysis, which writes a fixed sequence of header
 * objects and then the data hierarchy results into one BinaryFormatter stream. After a successful
 * write, SaveAnalysis stores the current method in the analysis and may trigger a method save. The
 * static SaveCompleteResults flag is overwritten by every constructor call. It decides whether
 * compound results are written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Ag_dt = Agilent.MassSpectrometry.DataAnalysis;
   

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Saves analyses
	/// </summary>
	[CommandClass("CmdSaveAnalysesFiles")]
    public class CmdSaveAnalysesFiles : QualCommandBase
    {
        /// <summary>
        /// Shared by all instances and reset from the file save options each time a command is
        /// constructed, so its value is the one set by the most recently built command. When false,
        /// compound results are excluded from the save.
        /// </summary>
        public static bool SaveCompleteResults = false;
        /// <summary>
        /// Passed both to the result file path lookup and to SaveInAnalysis, so the written results
        /// and the stored method use the same version.
        /// </summary>
        public static int ResultVersion = 3;
        private int[] m_analysisIds;
        private AppManager m_appManager;

        /// <summary>
        /// Constructor to save one or more analyses
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="analysisIds"></param>
		public CmdSaveAnalysesFiles(AppManager appManager, int[] analysisIds): base(appManager)
        {
            m_analysisIds = analysisIds;
            m_appManager = appManager;
            // The file save options parameter set is cast with as, so the next line needs that key
            // to hold an IPSetFileSaveOptions.
            IPSetFileSaveOptions files = appManager[QualDAMethod.ParamKeyFileSaveOptions] as IPSetFileSaveOptions;
            SaveCompleteResults = files.SaveCompleteResults;
            this.m_enableUndo = false;
        }

        /// <summary>
        /// Returns the analysis ids so the command can be re-created with the same targets.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }

        /// <summary>
        /// Estimated memory required to save each analysis.
        /// </summary>
        /// <returns></returns>
        internal override int EstimatedMemoryRequiredInMB()
        {
            // Reports the application's high memory threshold as the memory needed to save.
            return m_AppManager.HighMemoryThreshold;
        }

        /// <summary>
		///  Perform the save as method
		/// </summary>
        internal override void DoSpecialized()
        {
            var listOfExceptions = new List<IUserMessage>();
            ProgressTracker progress = new ProgressTracker(m_AppManager,ProgressCategory.Command);
            bool backGroundProgressReport = false;

            // Resolves the ids before the try block, so a failure here skips the finally block and
            // its completion report.
            List<Analysis> analysisList = GetAnalysisListToOperate(m_analysisIds);

            try
            {
                Description = string.Format(AppLogic.Resources.CommandDescriptions.SaveDataFiles_0, GetAnalysesString(m_analysisIds));
                // An empty list returns here, before the division below, so the per-file weight
                // never divides by zero.
                if (analysisList.Count <= 0)
                {
                    return;
                }

                // Integer division gives each file an equal share of 100. For example, 3 analyses
                // give 33 each, and the remainder is covered by the final report of 100.
                int percentageWeightPerFile = 100 / analysisList.Count;
                if (analysisList.Count > 1)
                {
                    backGroundProgressReport = true;
                }

                if (backGroundProgressReport)
                {
                    progress.ReportProgress(ProgressStage.Starting, 0, new QualUserMessage(QualMessage.OperationStarting));
                }

                for (int i = 0; i < analysisList.Count; i++)
                {
                    // With 3 files the running values are 33/2 + i*33 = 16, 49 and 82. These mark
                    // the middle of each file's share.
                    if (backGroundProgressReport)
                    {
                        // Save is half the total ops, during undo, the previous-state will serialized (2nd half, plus worst-case operations)
                        progress.ReportProgress(ProgressStage.Running, percentageWeightPerFile /2 + i * percentageWeightPerFile, new QualUserMessage(QualMessage.Analysis_0_of_1_2,(i + 1), analysisList.Count,analysisList[i].AbbreviatedName));
                    }

                    try
                    {
                        // Compound results are excluded exactly when SaveCompleteResults is false.
                        if (SaveCompleteResults)
                        {
                            SaveAnalysis(analysisList[i], this.GeneratedActions, false);
                        }
                        else
                        {
                            SaveAnalysis(analysisList[i], this.GeneratedActions, true);
                        }
                    }
                    catch (Exception cause)
                    {
                        // Failures are collected rather than rethrown, so one unwritable file does
                        // not stop the remaining analyses from being saved.
                        MSDAApplicationException msgException = null;
                        // File system and access errors become a user message that names the
                        // analysis file path and the original error text.
                        if (cause is IOException || cause is System.UnauthorizedAccessException)
                        {
                            msgException = new MSDAApplicationException(new QualUserMessage(QualMessage.SavingFile_0_FailedWithError_1, analysisList[i].FilePath, cause.Message));
                        }
                        else
                        {
                            // Any other exception type leaves msgException null, which selects one
                            // of the branches below.
                            msgException = cause as Ag_dt.MSDAApplicationException;
                        }
                        if (msgException != null)
                        {
                            for (int j = 0; j < msgException.UserMessages.Length; j++)
                            {
                                listOfExceptions.Add(msgException.UserMessages[j]);
                            }
                        }
                        else if (cause is SerializationException && cause.Message.Contains("Int32.MaxValue"))
                        {
                            System.Diagnostics.Trace.WriteLineIf(Ts.TraceError, "Exceptionoccurred ..." + cause.Message);
                            //Do not save the cpd results
                            System.Diagnostics.Trace.WriteLineIf(Ts.TraceError, "Too many objects to serialize, Re-Save results without saving the cpd results");
                            SaveAnalysis(analysisList[i], this.GeneratedActions, true);
                        }
                        else
                            throw;
                    }
                }
                // All collected messages are raised together only after every analysis has been
                // attempted.
                if (listOfExceptions.Count > 0)
                {
                    throw new MSDAApplicationException(listOfExceptions.ToArray());
                }
            }
            finally
            {
                // Runs on success, failure and the early empty-list return, but only reports when
                // the start was reported.
                if (backGroundProgressReport)
                {
                    progress.ReportProgress(ProgressStage.Completed, 100, new QualUserMessage(QualMessage.OperationComplete));
                }
            }
        }

        /// <summary>
        /// Save one analysis
        /// </summary>
        /// <param name="analysis"></param>
        private void SaveAnalysis(Analysis analysis, ActionItemCollection actions, bool excludeCpdResults)
        {
            // Gets the result file path for this analysis and the result version.
            string cgFilePath = QualUtilities.GetQualResultFilePath(analysis.FilePath, ResultVersion, true);

            // new file format
            IFormatter formatter = new BinaryFormatter();

            // Create truncates an existing file, so no old bytes remain after the new stream.
            Stream stream = new FileStream(cgFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);

            // A separate tracker in the Saving category reports the progress of this single file,
            // and cancelling is switched off for it.
            ProgressTracker progress = new ProgressTracker(m_appManager, ProgressCategory.Saving);
            progress.ReportProgress(ProgressStage.Starting, 0, new QualUserMessage(QualMessage.OperationStarting));
            progress.CanCancelTask = false;
            // The surrogate receives the tracker and is registered for DataItem in every streaming
            // context. DataItem objects are serialized through it whenever the formatter meets
            // them in the stream.
            AppSerializationSurrogate surrogate = new AppSerializationSurrogate(progress);
            SurrogateSelector ss = new SurrogateSelector();
            ss.AddSurrogate(typeof(DataItem), new StreamingContext(StreamingContextStates.All), surrogate);
            formatter.SurrogateSelector = ss;
            try
            {
                // serialize the app options - create the file
                formatter.Serialize(stream, CmdOpenAnalysisFile.CurrentResultFileFormatVersion);
                formatter.Serialize(stream, m_AppManager.NormalizationSettings);
                formatter.Serialize(stream, m_AppManager.AppColorMode);
                formatter.Serialize(stream, analysis.ColorCycle);

                formatter.Serialize(stream, m_AppManager.CurrentMsActualExtractionMode);
                formatter.Serialize(stream, m_AppManager[CommonAppSettingsMethod.ParamKeyXUnits]);
                formatter.Serialize(stream, m_AppManager[CommonAppSettingsMethod.ParamKeyNumericPrecision]);

                // Writes the analysis data into the same stream using the same formatter and
                // surrogate, passing the actions collection and the compound-results exclusion
                // flag.
                m_DataHierarchy.SaveResults(m_appManager, analysis, formatter, stream, surrogate, progress, 100, actions, excludeCpdResults);
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                // Only the Int32.MaxValue overflow deletes the file. Other serialization errors
                // are rethrown and leave the partly written file in place.
                if (ex.Message.Contains("Int32.MaxValue"))
                {
                    System.Diagnostics.Trace.WriteLineIf(Ts.TraceError, "Serialization exception of larger than Int32.MaxValue, close the stream and delete the file");
                    if (stream != null)
                    {
                        // The stream must be closed before File.Delete, because it was opened with
                        // FileShare.None. Setting it to null stops the finally block from closing
                        // it again.
                        stream.Close();
                        stream.Dispose();
                        stream = null;
                    }

                    // Delete saved file , We do not want to save corrupted file
                    if (File.Exists(cgFilePath))
                    {
                        File.Delete(cgFilePath);
                    }
                }
                // Rethrows every serialization exception, so the caller decides whether to retry.
                throw;
            }
            finally
            {
                // Closes the stream on every path except the overflow case, which has already
                // closed it.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                // Completion is reported even when the write failed.
                progress.ReportProgress(ProgressStage.Completed, 100, new QualUserMessage(QualMessage.OperationComplete));
            }

            // update previously saved parameters if they were from Analysis
            QualDAMethod currentMethod = m_AppManager.GetCurrentQualDAMethod();
            // Both flags matter only when the current method was loaded from a data analysis
            // method.
            bool isSourceAnalysisOpen = false;
            bool updateOriginFileLastUsedKey = false;
            if (currentMethod.MethodOrigin == QualMethodOrigin.DataAnalysisMethod)
            {
                // The flag is set when IsAnalysisOpen returns false for the method's source path.
                if (!m_DataHierarchy.IsAnalysisOpen(currentMethod.SourceAnalysisPath))
                {
                    isSourceAnalysisOpen = true;
                }
                // Compares the paths after lowercasing both with the current culture, so paths
                // that differ only in letter case count as equal.
                if (currentMethod.SourceAnalysisPath.ToLower(CultureInfo.CurrentCulture) == analysis.FilePath.ToLower(CultureInfo.CurrentCulture))
                {
                    updateOriginFileLastUsedKey = true;
                }
            }
            // The dirty state is read only when the flag above is set and otherwise stays false.
            bool formerMethodWasDirty = false;
            if (isSourceAnalysisOpen)
            {
                formerMethodWasDirty = m_AppManager.IsCurrentMethodDirty();
            }
            // Runs only after the result file was written successfully, because any exception
            // above leaves the method.
            currentMethod.SaveInAnalysis(analysis.FilePath, ResultVersion, formerMethodWasDirty);
            // Saves the method when it had unsaved changes or when it came from the analysis that
            // was just saved.
            if (formerMethodWasDirty || updateOriginFileLastUsedKey)
            {
                OnSaveDAMethod(currentMethod, actions);
            }
        }

        /// <summary>
        /// Returns true when at least one analysis node in the data hierarchy is marked
        /// command-dirty.
        /// </summary>
        public static bool IsCommandNeeded(AppManager appManager)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.CommandDirty, CompareOptions.equals, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.Group, CompareOptions.equals, ItemGroup.Analysis);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.equals, ItemType.Node);
            DataItem[] dirtyAnalysis = appManager.DataHeirarchy.QueryForDataItems(queryBuilder);
            return (dirtyAnalysis.Length > 0);
        }
    }
}
