/*
 * Defines commands for the qualitative analysis application: the main one opens one or more data
 * files, and the others export or print plot reports through the shared report generator. Opening
 * works file by file. DoSpecialized loops over the paths and gathers per-file failures, while
 * OpenAnalysisFile loads the optional method, opens the data, then either reads saved results
 * through LoadResults or generates first results, and finally runs load-time scripts. LoadResults
 * reads a binary result stream in a fixed order, then brings color mode, extraction mode, units,
 * precision, annotations and normalization in line with the current application settings. Errors
 * are collected as user messages and raised together as one MSDAApplicationException after the
 * remaining work has run.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.Reporting;

#endregion Using Directives
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Description of CmdOpenAnalysisFile.
    /// </summary>
    [CommandClass("CmdOpenAnalysisFile")]
    public class CmdOpenAnalysisFile : QualCommandBase
    {
        #region privates
        /// <summary>
        /// Highest result-file format version LoadResults reads; a file stamped 4 or 0 is rejected,
        /// while a file stamped 1 or 2 is read and then passed through UpdateOldCompounds.
        /// </summary>
        public static readonly int CurrentResultFileFormatVersion= 3;
        /// <summary>
        /// Paths to open, in order; each is opened on its own, so a failure in one does not stop
        /// the others from being tried.
        /// </summary>
        private string[] m_filePaths;
        /// <summary>
        /// Decides whether and how the analysis method stored with a file is loaded;
        /// DoNotLoadMethod skips the method step entirely.
        /// </summary>
        AnalysisMethodLoadOptions m_loadMethod;
        /// <summary>
        /// When true, saved results are read if present, and data-file loading gets 0 to 75 percent
        /// of the per-file progress instead of 0 to 100.
        /// </summary>
        bool m_loadResults;
        /// <summary>
        /// When true, load-time scripts run after opening, unless the method failed to load; in
        /// that case the scripts are skipped, and if first results are generated,
        /// AutoGenerateFirstResults receives true as its third argument.
        /// </summary>
        bool m_runLoadTimeScripts;
        #endregion

        #region Public Constructor

        /// <summary>
        /// Constructor for CmdOpenAnalysisFile
        /// </summary>
        public CmdOpenAnalysisFile(AppManager appManager, string[] filePaths, AnalysisMethodLoadOptions loadMethod, bool loadResults, bool runLoadTimeScripts)
            : base(appManager)
        {
            // The array is stored by reference, so changing it after construction changes what is
            // opened and journaled.
            m_filePaths = filePaths;
            m_loadMethod = loadMethod;
            m_loadResults = loadResults;
            m_runLoadTimeScripts = runLoadTimeScripts;
            m_enableUndo = false; // Undo is not supported.
        }

        /// <summary>
        /// Builds the journal description by joining all paths with " &amp; "; for paths a.d and
        /// b.d the text is "a.d &amp; b.d", with no separator after the last one.
        /// </summary>
        private void SetDescription()
        {
            string paths = String.Empty;
            for (int i = 0; i < m_filePaths.Length; i++)
            {
                paths += m_filePaths[i];
                if (i != m_filePaths.Length - 1)
                {
                    paths += " & ";
                }
            }

            // The four values fill the resource format in the same order the constructor takes
            // them.
            Description = string.Format(AppLogic.Resources.CommandDescriptions.OpenFiles_0_LoadMethod_1_OpenResults_2_RunScripts_3, paths, m_loadMethod.ToString(), m_loadResults.ToString(), m_runLoadTimeScripts.ToString());
        }

        #endregion

        #region Over-Ridden Methods of Base Class

        /// <summary>
        /// Returns the memory in MB required by this command.
        /// </summary>
        internal override int EstimatedMemoryRequiredInMB()
        {
            // Always requests the application's high-memory threshold, however many files are
            // being opened.
            return m_AppManager.HighMemoryThreshold;
        }

        /// <summary>
        /// Called by the framework to obtain the list of parameters that should be reported as part of the
        /// command journal. The command can return an empty collection but may not return null.
        /// </summary>
        /// <returns>list of parameters under this command</returns>
        public override object[] GetParameters()
        {
            // Returned in constructor order, so the journal records the same values the command
            // was built with.
            return new object[] { m_filePaths, m_loadMethod, m_loadResults, m_runLoadTimeScripts };
        }
        #endregion
        #region Specialized--Virtual Methods of Base Class

        /// <summary>
        /// Called by base class to do the work
        /// </summary>
        internal override void DoSpecialized()
        {
            // Collects messages from files that failed, so the loop can keep going and report them
            // all at the end.
            List<IUserMessage> userMessages = new List<IUserMessage>();
            ProgressTracker tracker = new ProgressTracker(m_AppManager, ProgressCategory.DeclareProgress);
            bool bReportProgress = false;
            try
            {
                // Set before the empty check, so even a command with no paths carries a
                // description.
                SetDescription();

                // An empty path list does nothing: no progress is reported and nothing is thrown.
                if (m_filePaths.Length == 0)
                {
                    return;
                }

                // Equal share of the 0 to 100 overall progress per file; with 3 files step is 33,
                // and each file is reported at its midpoint: 16, 49 and 82.
                int step = 100 / m_filePaths.Length;

                // If more than one file must be loaded, report the overall progress in this loop.
                if (m_filePaths.Length > 1)
                {
                    // A single file reports progress only through its own tracker inside
                    // OpenAnalysisFile, so this outer tracker is used only when there are several
                    // files.
                    bReportProgress = true;
                }

                if (bReportProgress)
                {
                    tracker.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));
                }

                for (int i = 0; i < m_filePaths.Length; i++)
                {

                    if (bReportProgress)
                    {
                        tracker.ReportProgress(ProgressStage.Loading, step / 2 + i * step, new QualUserMessage(
                            QualMessage.Analysis_0_of_1_2,
                            i + 1,
                            m_filePaths.Length,
                            m_filePaths[i]));
                    }

                    try
                    {
                        // Each file's generated actions go into the command's shared
                        // GeneratedActions collection.
                        OpenAnalysisFile(m_filePaths[i], GeneratedActions);
                    }
                    catch (Exception e)
                    {
                        // The original exception escapes unchanged only when the last file fails
                        // and no earlier file failed. With paths A, B, C where only C fails, C's
                        // exception is rethrown; if B and C both fail, both become messages.
                        if (i == m_filePaths.Length - 1 && userMessages.Count == 0)
                        {
                            throw;
                        }

                        // Application exceptions already carry user messages, so those are copied
                        // as they are; any other exception becomes one message with the path, the
                        // exception text, and its stack trace as details.
                        MSDAApplicationException msdaE = e as MSDAApplicationException;
                        if (msdaE != null)
                        {
                            for (int j = 0; j < msdaE.UserMessages.Length; j++)
                            {
                                userMessages.Add(msdaE.UserMessages[j]);
                            }
                        }
                        else
                        {
                            QualUserMessage error = new QualUserMessage(QualMessage.OpenFile_0_FailedWithError_1, m_filePaths[i], e.Message);
                            error.SetDetails(e.StackTrace);
                            userMessages.Add(error);
                        }
                    }
                }
                if (userMessages.Count > 0)
                {
                    // Raised only after every path was tried, so the remaining paths are still
                    // attempted before the combined failure surfaces.
                    throw new MSDAApplicationException(userMessages.ToArray());
                }
            }
            finally
            {
                // The end stage is reported in finally, so a started progress stream is closed
                // even when an exception propagates.
                if (bReportProgress)
                {
                    tracker.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
                }
            }
        }

        /// <summary>
        /// Opens one file in a fixed sequence: check the path, probe for saved results, load the
        /// method, open the data, load or generate results, run load-time scripts, then check for
        /// TOF data. Method and result failures are collected rather than thrown, so the file still
        /// goes through the later steps; those failures are raised together at the end.
        /// </summary>
        private void OpenAnalysisFile(string filePath, ActionItemCollection actions)
        {
            Trace.WriteLineIf(Ts.TraceVerbose, Tm.Start);
            Analysis analysis = null;
            // An empty path is rejected before any progress or hierarchy work starts.
            if (filePath.Length == 0)
            {
                Trace.WriteLineIf(Ts.TraceError, "DataFileName is empty");
                throw new ArgumentException("Data file name is empty");
            }

            if (m_DataHierarchy.IsAnalysisOpen(filePath))   
            {
                // do not allow to open the same file twice
                throw new MSDAApplicationException(new QualUserMessage(QualMessage.Analysis_0_IsAlreadyOpen, filePath));
            }

            List<IUserMessage> userMessages = new List<IUserMessage>();
            // A tracker for this file alone, separate from the outer multi-file tracker, reports 0
            // to 100 within the file.
            ProgressTracker tracker = new ProgressTracker(m_AppManager, ProgressCategory.LoadingDataFile);
            try
            {
                tracker.ReportProgress(ProgressStage.Start, 0, new QualUserMessage(QualMessage.OperationStarting));

                // Check result files first, because more information may be logged by Method and Result loading
                bool hasResultFile = false;
                bool bUpdateFromOldResultFile = false;
                int reqResultVersion;
                // The version found here is reused for both method and result loading, so both
                // read the same result file version.
                hasResultFile = IsResultAvailable(filePath, out reqResultVersion);
                // Stays -1 when no result file exists, and method loading then receives -1.
                int resultVersionNeededByMethodLoad = -1;
                if (hasResultFile)
                {
                    resultVersionNeededByMethodLoad = reqResultVersion;
                }

                IUserMessage noResultMsg;
                // A missing result file produces the message that the file has no compounds only
                // in Bio color mode.
                if (!hasResultFile && this.m_AppManager.AppColorMode == AppColorMode.Bio)
                {
                    noResultMsg = new QualUserMessage(QualMessage.DatafileWithoutCpds, filePath);
                    actions.AddUserMessage(noResultMsg);
                }

                QualDAMethod qdaMethod;
                // The method step runs only when method loading is requested and a method is
                // present for this file and result version.
                if (m_loadMethod != AnalysisMethodLoadOptions.DoNotLoadMethod && QualDAMethod.IsAnalysisMethodPresent(filePath, resultVersionNeededByMethodLoad, m_loadMethod))
                {
                    try
                    {
                        qdaMethod = QualDAMethod.LoadAnalysisMethod(filePath, resultVersionNeededByMethodLoad, m_loadMethod);
                        OnOpenDAMethod(qdaMethod, actions);
                        bUpdateFromOldResultFile = false;
                    }
                    catch (Exception e)
                    {
                        // A failed method load is remembered: later it suppresses load-time
                        // scripts and makes AutoGenerateFirstResults receive true as its third
                        // argument. Its error is reported only after the file finishes the
                        // remaining steps.
                        bUpdateFromOldResultFile = true;
                        Trace.WriteLineIf(Ts.TraceError, Tm.Caught);
                        Trace.WriteLineIf(Ts.TraceError, e);
                        Trace.WriteLineIf(Ts.TraceError, e.StackTrace);
                        userMessages.Add(new QualUserMessage(QualMessage.CantOpenMethodOf_0_FollowingErrorOccured_1, filePath, e.Message));
                    }
                }

                // From here on the load cannot be cancelled, so data, results and scripts run to
                // completion or fail.
                tracker.CanCancelTask = false;

                // Upper bound of the data-file progress span: 100 without results, or 75 with
                // results, which leaves 75 to 100 for result loading.
                int resultLoadFinished = 100;
                if (m_loadResults)
                {
                    resultLoadFinished = 75;
                }
                // The data file is opened even when results follow, because LoadResults needs the
                // business manager returned here.
                AppBusinessManager busMgr = OpenDataFile(filePath, 0, resultLoadFinished, actions);
                bool successLoadResult = false;
                bool bResultLoadError = false;
                if (m_loadResults)
                {
                    tracker.ReportProgress(ProgressStage.Loading, resultLoadFinished, new QualUserMessage(QualMessage.LoadingResults));
                    // We need to delay generate result items after we finish changing unit and precision
                    ActionItemCollection _loadActions = new ActionItemCollection(false);
                    if (hasResultFile)
                    {
                        try
                        {
                            bool bLoadCpdsSuccessful = false;
                            // Reads the saved results using the probed version; when the out value
                            // comes back false, a message that the file has no compounds is added.
                            analysis = LoadResults(filePath, resultVersionNeededByMethodLoad, busMgr, tracker, _loadActions, out bLoadCpdsSuccessful);
                            if (!bLoadCpdsSuccessful)
                            {
                                IUserMessage errorCpdMsg = new QualUserMessage(
                                    QualMessage.DatafileWithoutCpds,
                                       filePath);
                                actions.AddUserMessage(errorCpdMsg);
                            }
                            // Set only when LoadResults returned without throwing; it decides
                            // below whether first results are generated.
                            successLoadResult = true;
                        }
                        catch (Exception e)
                        {
                            // Marks that the data file must be opened again and that the staged
                            // result actions are discarded.
                            bResultLoadError = true;
                            Trace.WriteLineIf(Ts.TraceError, Tm.Caught);
                            Trace.WriteLineIf(Ts.TraceError, e);
                            Trace.WriteLineIf(Ts.TraceError, e.StackTrace);
                            userMessages.Add(new QualUserMessage(QualMessage.CantOpenResultsOf_0_FollowingErrorOccured_1, filePath, e.Message));
                        }
                    }
                    if (!bResultLoadError)
                    {
                        // Staged result actions join the main collection only when result loading
                        // did not throw, so a failed load leaves no partial result actions.
                        actions.AppendActions(_loadActions);
                    }

                    // Isotope patterns are recomputed for compounds and user spectra across the
                    // hierarchy whenever results are requested, even when no result file existed.
                    SetupIsotopePatternForUserSpectrum();
                    SetupIsotopePatternForCpdSpectrum();
                }

                // Do not reset data existed in the result, we will reset every data afer apply load time script
                if (!successLoadResult)
                {
                    // True when scripts will not run afterwards, either because they were not
                    // requested or because the method load failed.
                    bool bApplyLoadtimeScriptIfCalApplied = false;
                    if (!m_runLoadTimeScripts || bUpdateFromOldResultFile) // Load time script did not load check updated result file, so we have to do it
                    {
                        bApplyLoadtimeScriptIfCalApplied = true;
                    }

                    if (bResultLoadError) // Open Data file again, we can not reuse it.
                    {
                        // Reopened over the 75 to 100 progress span that the failed result load
                        // left unused.
                        busMgr = OpenDataFile(filePath, resultLoadFinished, 100, actions);
                    }
                    // Here analysis is replaced by the generated results, so the scripts below
                    // receive this analysis.
                    analysis = AutoGenerateFirstResults(filePath, busMgr, bApplyLoadtimeScriptIfCalApplied, actions);
                }
                // Scripts run after both saved and generated results; RunLoadTimeScripts tolerates
                // a null analysis.
                if (m_runLoadTimeScripts && !bUpdateFromOldResultFile)
                {
                    try
                    {
                        RunLoadTimeScripts(analysis, actions);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLineIf(Ts.TraceError, Tm.Caught);
                        Trace.WriteLineIf(Ts.TraceError, e);
                        Trace.WriteLineIf(Ts.TraceError, e.StackTrace);
                        // Script failures are logged and rethrown, so they propagate at once,
                        // skipping the TOF check and any messages collected so far.
                        throw;
                    }
                }

                CheckIfTOFDataIsAvailable(actions);
                // Collected method and result errors surface only after all other steps for this
                // file have run.
                if (userMessages.Count > 0)
                {
                    throw new MSDAApplicationException(userMessages.ToArray());
                }
            }
            finally
            {
                // The end stage is always reported, even on failure, so the per-file progress
                // stream is closed.
                tracker.ReportProgress(ProgressStage.End, 100, new QualUserMessage(QualMessage.OperationComplete));
                Trace.WriteLineIf(Ts.TraceVerbose, Tm.Finish);
            }
        }

        /// <summary>
        /// Run load-time scripts on a newly opened analysis.
        /// </summary>
        /// <param name="analysis">The newly opened analysis.</param>
        private void RunLoadTimeScripts(Analysis analysis, ActionItemCollection actions)
        {
            // A null analysis is only logged, not thrown, so opening continues without scripts.
            if(analysis == null) {
                string message = "analysis is null, ignoring and not running scripts";
                Trace.WriteLineIf(Ts.TraceError, message);
                return;
            }

            IPSetScriptCollection scripts = null; 
            QualScriptParameters args = new QualScriptParameters();
            // Scripts are limited to this one analysis through its data source ID.
            args.SelectedAnalysis = new int[] { analysis.DataSourceID };
            IPSetRangeCollection selectedTimeRange = m_AppManager[QualDAMethod.ParamKeyAutomationSelectedTimeRanges] as IPSetRangeCollection;
            // Retention-time ranges from the automation settings are passed only when they are
            // switched on; otherwise the argument keeps its default.
            if (selectedTimeRange.UseRanges == true)
            {
                args.SelectedRetentionTimes = selectedTimeRange.Ranges;
            }
            // The scripts come from the application settings as they stand at the moment of
            // opening.
            scripts = m_AppManager[QualDAMethod.ParamKeyAnalysisLoadTimeScripts] as IPSetScriptCollection;
            RunScripts(scripts.Scripts, args, actions);
        }

        /// <summary>
        /// Loads results.
        /// </summary>
        /// <param name="analysisPath">The analysis path.</param>
        /// <param name="resultVersion">The result version.</param>
        /// <param name="busMgr">The business manager.</param>
        /// <param name="progressTracker">The progress tracker.</param>
        /// <param name="actions">The actions.</param>
        /// <returns></returns>
        private Analysis LoadResults(String analysisPath, int resultVersion, AppBusinessManager busMgr, ProgressTracker progressTracker, ActionItemCollection actions, out bool openFileWithoutCpds)
        {
            Stream fileStream = null;
            Analysis loadedAnalysis = null;

            try
            {
                // Uses the version found by the availability probe to locate the result file.
                String resultFilePath = QualUtilities.GetQualResultFilePath(analysisPath,resultVersion,false);                
                IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                // Cancellation is turned off before reading starts, so the read runs to completion
                // or throws.
                progressTracker.CanCancelTask = false;

                // Surrogates route DataItem and the match-mass-sets enum parameter through custom
                // serialization.
                SurrogateSelector ss = new SurrogateSelector();

                //dataitem surrogate,resume the progress from previous ReportProgress()
                AppSerializationSurrogate surrogate = new AppSerializationSurrogate(progressTracker);
                MatchSetsSurrograte matchSetsSurrograte = new MatchSetsSurrograte();

                // Registered for all streaming contexts, so the surrogates apply whatever context
                // the formatter uses.
                ss.AddSurrogate(typeof(DataItem), new StreamingContext(StreamingContextStates.All), surrogate);
                ss.AddSurrogate(typeof(EnumParameter<E_MATCH_MASS_SETS>), new StreamingContext(StreamingContextStates.All), matchSetsSurrograte);

                formatter.SurrogateSelector = ss;
                formatter.Binder = new ChangedNameTypeSerializationBinder();

                // Opened read-only with no sharing, so other access to the result file is blocked
                // until the finally block closes it.
                fileStream = new FileStream(resultFilePath, FileMode.Open, FileAccess.Read, FileShare.None);
                // Values are read in the exact order they were written: version, normalization,
                // color mode, color cycle, extraction mode, units, precision, then the hierarchy.
                // Reordering any read breaks every read after it.
                int resultFormatVersion = (int)formatter.Deserialize(fileStream);

                // The accepted range is 1 to CurrentResultFileFormatVersion; for example, 4 and 0
                // are rejected, while 2 is read and upgraded later.
                if (CurrentResultFileFormatVersion < resultFormatVersion || resultFormatVersion == 0)
                {
                    throw new MSDAApplicationException(new QualUserMessage(QualMessage.ResultFileFormatOf_0_NotSupported, analysisPath));
                }

                //Load normalization setting  for this analysis
                Dictionary<ItemType, INormalizationInfo> loadedNormalizationInfos = formatter.Deserialize(fileStream) as Dictionary<ItemType, INormalizationInfo>;
                // The as cast gives null for a missing or mistyped entry, which is turned into an
                // explicit error.
                if (loadedNormalizationInfos == null)
                {
                    throw new InvalidDataException("Normalization settings not found in results");
                }

                AppColorMode loadedAppColorMode = (AppColorMode)formatter.Deserialize(fileStream);
                LineCycle loadedColorCycle = (LineCycle)formatter.Deserialize(fileStream);
                // The saved color cycle is adopted only when no data files are in the table yet
                // and its line definitions match the current settings.
                if (m_DataFilesTable.Count == 0)
                {
                    if (loadedColorCycle.PSetLineDefinitions.Equals(m_AppManager[CommonAppSettingsMethod.ParamKeyLineDefinitions] as PSetLineDefinitions))
                    {
                        m_AppManager.CommonColorCycle = loadedColorCycle;
                    }
                }
                MsActualsExtractionMode loadedExtractMode = (MsActualsExtractionMode)formatter.Deserialize(fileStream);
 
                // Units and precision are held until the hierarchy has loaded, then compared with
                // the current settings.
                PSetUnits _loadedUnits = formatter.Deserialize(fileStream) as PSetUnits;
                PSetPrecision _loadedPrecision = formatter.Deserialize(fileStream) as PSetPrecision;

                // The hierarchy reads the rest of the stream with the same formatter and
                // surrogate, and returns whether cardinal data changed along with the
                // without-compounds flag.
                loadedAnalysis = m_DataHierarchy.LoadResults(analysisPath, formatter, fileStream, m_AppManager, busMgr,
                                                             surrogate, resultFormatVersion, progressTracker, 100, actions, out bool cardinalDataChanged, out openFileWithoutCpds);

                DataItemQueryBuilder builder;
                // When cardinal data changed, the delay of every item in the analysis is adjusted
                // with the current device delay settings.
                if (cardinalDataChanged)
                {
                    IPSetDeviceDelayInfo delayInfo = m_AppManager[QualDAMethod.ParamKeyDeviceDelayInfo] as IPSetDeviceDelayInfo;
                    AdjustDelayForAllItemsInAnalysis(loadedAnalysis, actions, delayInfo);
                }

                builder = new DataItemQueryBuilder();
                // Category nodes of the whole hierarchy, not only this analysis, have their
                // check-mark state recomputed.
                builder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Category);
                DataItem[] items = m_DataHierarchy.QueryForDataItems(builder);

                for (int i = 0; i < items.Length; ++i)
                {
                    AdjustCategoryNodeCheckMarkState(items[i], actions);
                }

                // If the loaded result's color mode is different from the application's color mode, do color changes
                if (loadedAppColorMode != m_AppManager.AppColorMode)
                {
                    // newActions will be gone here, no undo supported
                    ApplyColorModeToAnalysisData(new int[] { loadedAnalysis.DataSourceID }, new ActionItemCollection(false));
                }
                // Extract the MS Actuals mode
                if (loadedExtractMode != m_AppManager.CurrentMsActualExtractionMode)
                {
                    // Actuals are extracted again with the application's current mode, not the
                    // mode stored in the file.
                    ExtractMsActuals(true, m_AppManager.CurrentMsActualExtractionMode, actions);
                }

                // Apply the application unit and precision to loaded items
                PSetUnits xUnits = m_AppManager[CommonAppSettingsMethod.ParamKeyXUnits] as PSetUnits;
                PSetPrecision numericFormat = m_AppManager[CommonAppSettingsMethod.ParamKeyNumericPrecision] as PSetPrecision;

                // If the units differ, they are converted with false as the fourth argument; if
                // only the precision differs, the same call gets true; if both match, nothing
                // changes.
                bool unitsChanged = !_loadedUnits.Equals(xUnits);

                if (unitsChanged == true)
                {
                    m_AppManager.ChangeUnitsAndPrecisionOfAnalysis(loadedAnalysis, xUnits, numericFormat, false, this, actions);
                }
                else
                {
                    if (!_loadedPrecision.Equals(numericFormat))
                    {
                        m_AppManager.ChangeUnitsAndPrecisionOfAnalysis(loadedAnalysis, xUnits, numericFormat, true, this, actions);
                    }
                }

                // Need to regenerate the plot axis labels for FXDataBase objects
                builder.ClearConditions();
                builder.AddCondition(DataItemXMLAttrs.DataAnalysisSourceID, CompareOptions.Equal, loadedAnalysis.DataSourceID);

                foreach (DataItem item in m_DataHierarchy.QueryForDataItems(builder))
                {
                     // Only items wrapping FXDataBase objects get their axis labels rebuilt, using
                     // the item's plot preferences.
                     FXDataBase fxData = item.InnerDataObject as FXDataBase;
                        if (null != fxData)
                     {
                                 IPlotPreferences plotPref = item.DisplayPreferences as IPlotPreferences;
                        fxData.InitializePlotAxisLabels(plotPref);
                    }
                }

                // Instruct all TwoDPlots, that their Y axis has changed
                if (cardinalDataChanged || unitsChanged)
                {
                    m_AppManager.RecomputeAllMsMsChromatogramAnnotations(loadedAnalysis, actions);
                    m_AppManager.ResetAllChromatogramAnnotations(loadedAnalysis, actions);
                }

                // Do the work of updating for version change here
                if (resultFormatVersion < CurrentResultFileFormatVersion)
                {
                    UpdateOldCompounds(loadedAnalysis);
                }

                // Apply the spectrum annotation settings
                PSetMSAnnotation annotations = m_AppManager[QualAppSettingsMethod.ParamKeySpectrumAnnotations] as PSetMSAnnotation;
                // The current spectrum annotation settings are applied to the loaded analysis
                // whatever its format version.
                m_AppManager.ChangeSpectrumAnnotationOfAnalysis(loadedAnalysis, annotations, actions);

                // Iterates the application's normalization settings; item types saved in the file
                // but absent from the application settings are ignored.
                foreach (KeyValuePair<ItemType, INormalizationInfo> normPair in m_AppManager.NormalizationSettings)
                {
                    INormalizationInfo newNormInfo = normPair.Value;
                    INormalizationInfo loadedNormInfo = null;
                    if (loadedNormalizationInfos.ContainsKey(normPair.Key))
                    {
                        loadedNormInfo = loadedNormalizationInfos[normPair.Key];

                        // we need to renormalize this datatype
                        bool reNorm = false;
                        bool normToAnalysis = false;
                        // On a mode mismatch: with one data file open, or when the new mode is
                        // AllItemsPlotType, all items of that type are renormalized. With several
                        // files and any other mode, only this analysis is normalized.
                        if (newNormInfo.NormalizationMode != loadedNormInfo.NormalizationMode)
                        {
                            if (m_DataFilesTable.Count == 1 || newNormInfo.NormalizationMode == NormalizationModes.AllItemsPlotType)
                            {
                                reNorm = true;
                            }
                            if (m_DataFilesTable.Count > 1 && newNormInfo.NormalizationMode != NormalizationModes.AllItemsPlotType)
                            {
                                normToAnalysis = true;
                            }
                        }
                        else
                        {
                            // When the modes match and are not Unnormalized, the X normalization
                            // ranges are compared.
                            if (newNormInfo.NormalizationMode != NormalizationModes.Unnormalized)
                            {
                                // So they are the same, check to see if their normalizationRanges are the same
                                bool areEqual = false;
                                // Reference equality also covers both ranges being null; a null
                                // current range with a non-null saved one counts as different.
                                if (object.ReferenceEquals(newNormInfo.XNormalizationRange, loadedNormInfo.XNormalizationRange))
                                {
                                    areEqual = true;
                                }
                                else if ((newNormInfo.XNormalizationRange != null) && newNormInfo.XNormalizationRange.Equals(loadedNormInfo.XNormalizationRange))
                                {
                                    areEqual = true;
                                }
                                // doesn't match do something
                                if (!areEqual)
                                {
                                    // With one data file open, the saved range is copied into the
                                    // current settings instead of renormalizing. With several
                                    // files, Analysis mode normalizes this analysis, and
                                    // AllItemsPlotType renormalizes all items of the type.
                                    if (m_DataFilesTable.Count == 1)
                                    {
                                        // change the earlier norm parameter set to the saved normalization parameters
                                        newNormInfo.XNormalizationRange = loadedNormInfo.XNormalizationRange;
                                    }
                                    else
                                    {
                                        if (newNormInfo.NormalizationMode == NormalizationModes.Analysis)
                                        {
                                            normToAnalysis = true;
                                        }
                                        else if (newNormInfo.NormalizationMode == NormalizationModes.AllItemsPlotType)
                                        {
                                            reNorm = true;
                                        }
                                    }
                                }
                            }
                        }
                        // The branches above never set both flags, so at most one of these calls
                        // runs for a type.
                        if (reNorm)
                        {
                            ReNormalize(normPair.Key, actions, SpecType.none);
                        }
                        if (normToAnalysis)
                        {
                            SetNormalizationForAnalysis(loadedAnalysis.DataSourceID, normPair.Key, actions);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Logs the whole inner-exception chain, outermost first, before cleanup.
                Exception e = ex;
                while (e != null)
                {
                    Trace.WriteLineIf(Ts.TraceError, e.ToString());
                    e = e.InnerException;
                }

                // An analysis the hierarchy already built is closed, so a failed load does not
                // leave it open; the exception is then rethrown unchanged.
                if (loadedAnalysis != null)
                {
                    m_DataHierarchy.OnAnalysisClose(loadedAnalysis, actions);
                }

                throw;
            }
            finally
            {
                // The stream is closed on every path, whether the load succeeded or failed.
                if(fileStream != null) {
                    fileStream.Close();
                }
            }
            return loadedAnalysis;
        }

        /// <summary>
        /// Upgrades decommissioned compounds to the current version
        /// </summary>
        /// <param name="loadedAnalysis"></param>
        private void UpdateOldCompounds(Analysis loadedAnalysis)
        {
            // Selects only the compounds of the loaded analysis, by item type and data source ID,
            // and upgrades each one.
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();

            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Compound);
            queryBuilder.AddCondition(DataItemXMLAttrs.DataAnalysisSourceID, CompareOptions.Equal, loadedAnalysis.DataSourceID);

            DataItem[] compoundItemsArray = m_DataHierarchy.QueryForDataItems(queryBuilder);
            for(int i=0; i<compoundItemsArray.Length; i++)
            {
                UpdateCompoundFromOldResults(compoundItemsArray[i]);
            }
        }

        /// <summary>
        /// Unlike the upgrade above, this queries compounds across the whole hierarchy, not just
        /// the newly loaded analysis.
        /// </summary>
        private void SetupIsotopePatternForCpdSpectrum()
        {
            DataItem[] items = null;
            DataItemQueryBuilder builder = new DataItemQueryBuilder();
            builder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Compound);
            items = m_DataHierarchy.QueryForDataItems(builder);
            if (items.Length <= 0)
            {
                return;
            }
            for (int i=0; i<items.Length; i++)
            {
                //get the isotope pattern container.
                ICompound cpd = items[i].InnerDataObject as ICompound;
                // Only compounds whose best combined ID hit carries a molecular formula get a
                // display isotope pattern; the hit is passed by reference.
                ICombinedIDResultsPlus plus = cpd.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                if (plus != null)
                {
                    IMergedIDHitPlus idHit = plus.GetBest();
                    if (idHit != null && idHit.ContainMolecularFormula == true)
                    {
                        CalculateDisplayIsotopePattern(items[i], ref idHit);
                    }
                }
            }
        }

        private void SetupIsotopePatternForUserSpectrum()
        {
            DataItem[] items = null;
            DataItemQueryBuilder builder = new DataItemQueryBuilder();
            builder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.UserIdentifiedSpectrum);
            // Both conditions must match: user-identified spectra that are also in the
            // user-spectrum group.
            builder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, ItemGroup.UserSpectrum);
            items = m_DataHierarchy.QueryForDataItems(builder);
            if (items.Length <= 0)
            {
                return;
            }
            for (int i = 0; i < items.Length; i++)
            {
                //get the isotope pattern container.
                IMassSpectrum userSpectrum = items[i].InnerDataObject as IMassSpectrum;
                // Items whose inner object is not a mass spectrum are skipped.
                if (userSpectrum != null)
                {
                    ICombinedIDResultsPlus plus = userSpectrum.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                    if (plus != null)
                    {
                        IMergedIDHitPlus idHit = plus.GetBest();
                        if (idHit != null && idHit.ContainMolecularFormula == true)
                        {
                            CalculateDisplayIsotopePattern(items[i], ref idHit);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Determines whether precalculated results are available for the specified file path
        /// and the version equal to the new format with a fallback to a different version.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="actualResultVersion"></param>
        /// <returns></returns>
        protected virtual bool IsResultAvailable(string filePath, out int actualResultVersion)
        {
            // Virtual, so a subclass can change how result availability and version are found; the
            // version returned is then used for both method and result loading.
            return QualUtilities.IsQualResultAvailable(filePath, out actualResultVersion);
        }
        #endregion

    }

    /// <summary>
    /// Description of CmdPlotWindowExport.
    /// </summary>
    [CommandClass("CmdPlotWindowExport")]
    public class CmdPlotWindowExport : QualCommandBase
    {
        /// <summary>
        /// May be null at construction; DoSpecialized then fills it from the application's plot
        /// export settings.
        /// </summary>
        private IPSetReportCommand m_ParameterSet;
        int[] m_analysisIds;

        public CmdPlotWindowExport(AppManager appManager, IPSetReportCommand paramSet, int[] analysisIds)
            : base(appManager)
        {
            m_ParameterSet = paramSet;
            m_analysisIds = analysisIds;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_ParameterSet, m_analysisIds };
        }

        internal override void DoSpecialized()
        {
            // A null parameter set falls back to the application's stored plot export command; the
            // as cast leaves it null if the stored set has another type.
            if (m_ParameterSet == null)
            {
                m_ParameterSet = m_AppManager.GetParameterSet(QualAppSettingsMethod.ParamKeyASPlotExportCommand) as PSetReportCommandPlotExport;
            }

            CallOldReportGenerator(m_ParameterSet, m_analysisIds);

            // The parameter set that was used is written back to the settings, and the change is
            // recorded in the command's actions.
            m_AppManager.SetParameterSet(m_ParameterSet, GeneratedActions);
        }

    }


    /// <summary>
    /// Description of CmdPrintPlotWindowReport.
    /// </summary>
    [CommandClass("CmdPrintPlotWindowReport")]
    public class CmdPrintPlotWindowReport : QualCommandBase
    {
        public CmdPrintPlotWindowReport(AppManager appManager)
            : base(appManager)
        {
        }

        public override object[] GetParameters()
        {
            // Takes no parameters, so the journal records an empty list.
            return new object[] {  };
        }

        internal override void DoSpecialized()
        {
            GeneratePlotWindowReport();
        }
    }

   
    /// <summary>
    /// Description of CmdExportMzData.
    /// </summary>
    [CommandClass("CmdExportMzData")]
    public class CmdExportMzData : QualCommandBase
    {
        int[] m_analysisIds;

        public CmdExportMzData(AppManager appManager, int[] analysisIds)
            : base(appManager)
        {
            m_analysisIds = analysisIds;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }

        internal override void DoSpecialized()
        {
            // Uses the application's export command settings as they are at execution time; the
            // constructor fixes only the analyses.
            CallOldReportGenerator(m_AppManager[QualAppSettingsMethod.ParamKeyASExportCommand] as IPSetReportCommand, m_analysisIds);
        }

    }


    /// <summary>
    /// Description of CmdExportAllChromatogramToCSV.
    /// </summary>
    [CommandClass("CmdExportAllChromatogramToCSV")]
    public class CmdExportAllChromatogramToCSV : QualCommandBase
    {

        public CmdExportAllChromatogramToCSV(AppManager appManager)
            : base(appManager)
        {
          
        }

        public override object[] GetParameters()
        {
            return new object[] { };
        }

        internal override void DoSpecialized()
        {
            // Sets the stored plot export settings to comma-separated plot data of the current
            // results, with a header, a default file name and no overwriting, then generates the
            // report with null analysis IDs.
            PSetReportCommandPlotExport rcpe = m_AppManager.GetParameterSet(QualAppSettingsMethod.ParamKeyASPlotExportCommand) as PSetReportCommandPlotExport;
            rcpe.ResultsToInclude = ContentToInclude.CurrentResults;
            rcpe.SelectedContents = ReportContents.PlotData;
            rcpe.SelectedDestination = ReportDestination.AsciiDocumentWithHeader;
            rcpe.Delimiter = ",";
            rcpe.OverwriteExistingData = false;
            rcpe.UseDefaultFilename = true;
            CallOldReportGenerator(rcpe, null);
            // The modified settings are stored back, and the change is recorded in the command's
            // actions.
            m_AppManager.SetParameterSet(rcpe, GeneratedActions);
        }

    }

}
