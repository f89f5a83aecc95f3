/*
 * Opens data files into analyses, reapplies device delays and colors to the data items of open
 * analyses, clears compound-finding results, runs scripts, manages peak highlighting and extracts
 * MS actuals for the qualitative command base. Every method works through the shared application
 * manager (m_AppManager) and the data hierarchy (m_DataHierarchy). Most methods find their targets
 * by building a DataItemQueryBuilder on attributes such as DataSourceID and acting on each
 * returned DataItem. Changes are reported through the ActionItemCollection passed in. Peak list
 * edits are wrapped in StartDataItemUpdate and EndDataItemUpdate pairs so each plot is signalled
 * once per change.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using System.IO;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public abstract partial class QualCommandBase : CommandBase, IQualCommand, ICommand, IDisposable
    {
        #region IQualCommand Members

        /// <summary>
        /// Creates a business manager for one data file and readies it for use: it opens the file,
        /// sends the current x-axis units and device delays to the data access object, sets
        /// extraction options, and adds any device of the file that is missing from the delay
        /// parameter set. It returns the manager without building an Analysis;
        /// AutoGenerateFirstResults does that part.
        /// </summary>
        public AppBusinessManager OpenDataFile(string filePath, int startProgressPercent, int endProgressPercent, ActionItemCollection actions)
        {
            AppBusinessManager busMgr = new AppBusinessManager(m_AppManager);

            // Progress is tracked only when the data access object can report it through
            // IInterruptAlgorithm; otherwise the tracker stays null and the open runs without
            // progress updates.
            AlgorithmProgressTracker progTracker = null;
            if (busMgr.DataAccessObject is IInterruptAlgorithm)
            {
                // The tracker reports the open within the startProgressPercent to
                // endProgressPercent slice of the overall progress.
                progTracker = new AlgorithmProgressTracker(m_AppManager, busMgr.DataAccessObject as IInterruptAlgorithm, startProgressPercent, endProgressPercent);
                // Cancelling is turned off while the file opens.
                progTracker.CanCancelTask = false;
            }

            busMgr.OpenDataFile(filePath, actions);

            // The opened analysis is recorded in the actions before tracking stops, so it is
            // recorded while progress is still being reported.
            actions.OpenedAnalysis();

            if (progTracker != null)
            {
                progTracker.StopTrackingProgress();
            }

            //send the initial x-axis to the DA
            busMgr.DataAccessObject.SetUnitValue((m_AppManager[CommonAppSettingsMethod.ParamKeyXUnits] as IPSetUnits));

            // Delay information goes to the data access object straight after the units and before
            // the extract options are set.
            busMgr.DataAccessObject.UpdateDelayInformation((m_AppManager[QualDAMethod.ParamKeyDeviceDelayInfo] as IPSetDeviceDelayInfo));

            busMgr.SetExtractDataOption(actions);

            //checks for files that need to be added to the pset
            IPSetDeviceDelayInfo delays = (m_AppManager[QualDAMethod.ParamKeyDeviceDelayInfo] as IPSetDeviceDelayInfo);
            // AddMissingDevices checks the delay set against this file's information and returns
            // true only when it added something.
            bool psetOut = delays.AddMissingDevices(new IBDAFileInformation[] { busMgr.DataAccessObject.FileInformation });
            if (psetOut)
            {
                // The parameter set is stored back through the actions only when it changed, so
                // opening a file whose devices are all known leaves the settings untouched.
                m_AppManager.SetParameterSet(delays, actions);
            }

            return busMgr;
        }

        /// <summary>
        /// Builds the Analysis for a file opened by OpenDataFile, registers it with the data
        /// hierarchy and can add a default TIC. The order matters: the color cycle and business
        /// manager are set before OnAnalysisOpen, and the TIC is added only after the analysis is
        /// in the hierarchy, using its DataSourceID.
        /// </summary>
        public Analysis AutoGenerateFirstResults(string filePath, AppBusinessManager busMgr, bool extractDefaultTIC, ActionItemCollection actions)
        {
            Analysis analysis = new Analysis();

            //This performs the set of analysis target, profile data and tic extraction outputs required of a new qualitative single analysis

            analysis.SetFilePath(filePath);

            // The color cycle is set before any chromatogram is added, so the TIC below gets a
            // color from this analysis's cycle.
            m_AppManager.SetupAnalysisColorCycle(analysis, actions);

            analysis.DataBusinessManager = busMgr;

            m_DataHierarchy.OnAnalysisOpen(analysis, actions);

            if (extractDefaultTIC)
            {
                // GenerateDefaultTIC may return several chromatograms; all of them go into one
                // AddNewChromatogram call.
                IChromatogram[] ticArray = busMgr.GenerateDefaultTIC();

                if (ticArray == null)
                {
                    // A null array stops the method after the analysis has already been registered
                    // with the hierarchy by OnAnalysisOpen.
                    throw new ArgumentNullException("IChromatogram object is null");
                }

                // The TIC chromatograms are placed in the User item group of this analysis.
                AddNewChromatogram(analysis.DataSourceID, ticArray, ItemGroup.User, false, actions);

            }

            return analysis;
        }

        /// <summary>
        /// Reapplies the current device delay settings to every open analysis, then rebuilds its
        /// chromatogram annotations, since time shifts move the positions those annotations depend
        /// on.
        /// </summary>
        protected void UpdateDeviceDelays(ActionItemCollection actions)
        {
            IPSetDeviceDelayInfo delays = (m_AppManager[QualDAMethod.ParamKeyDeviceDelayInfo] as IPSetDeviceDelayInfo);

            // DataFilesTable is walked as a dictionary whose keys are analysis IDs and whose
            // values are Analysis objects.
            System.Collections.IDictionaryEnumerator dicEnum = m_AppManager.DataFilesTable.GetEnumerator();
            dicEnum.Reset();
            while (dicEnum.MoveNext())
            {
                int analysisId = (int)dicEnum.Key;
                Analysis analysis = dicEnum.Value as Analysis;

                // Delays are applied to the items first so that the annotation steps below work on
                // the shifted times.
                AdjustDelayForAllItemsInAnalysis(analysis, actions, delays);

                //Devdelays have changed; all precursor MS and MS/MS chromatograms needs to be added
                m_AppManager.RecomputeAllMsMsChromatogramAnnotations(analysis, actions);

                // Precursor MS/MS annotations are recomputed before all chromatogram annotations
                // are reset for the same analysis.
                m_AppManager.ResetAllChromatogramAnnotations(analysis, actions);
            }
        }
        /// <summary>
        /// Applies the current delay settings to one analysis only; unlike UpdateDeviceDelays it
        /// does not recompute or reset any chromatogram annotations.
        /// </summary>
        protected void UpdateDeviceDelaysForAnalysis(Analysis analysis, ActionItemCollection actions)
        {
            IPSetDeviceDelayInfo delays = (m_AppManager[QualDAMethod.ParamKeyDeviceDelayInfo] as IPSetDeviceDelayInfo);

            AdjustDelayForAllItemsInAnalysis(analysis, actions, delays);
        }

        /// <summary>
        /// Pushes the given delays into the analysis's data access object and then into every data
        /// item from that analysis. The query matches on DataSourceID alone, so results and plots
        /// of the analysis are all included. Each item's description is refreshed after its update.
        /// </summary>
        protected void AdjustDelayForAllItemsInAnalysis(Analysis analysis, ActionItemCollection actions, IPSetDeviceDelayInfo psetDeviceDelays)
        {
            // The data access object is updated before the items, so anything they read from it
            // during their own update already has the new delays.
            analysis.DataAccess.UpdateDelayInformation(psetDeviceDelays);

            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);

            DataItem[] dataItems = m_DataHierarchy.QueryForDataItems(queryBuilder);
            for (int i = 0; i < dataItems.Length; i++)
            {
                dataItems[i].UpdateDeviceDelays(psetDeviceDelays,actions);
                //notify the data hierarchy of time shifts
                m_DataHierarchy.RefreshDescription(dataItems[i], actions);
            }
        }

        /// <summary>
        /// Enablement check for commands that need at least one open file. With an empty
        /// DataFilesTable it returns false with an AnalysisNotOpened message; otherwise it returns
        /// true with no message. The data output is null in both cases.
        /// </summary>
        protected static bool AllowWhenFilesAreOpen(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            if (appState.DataFilesTable.Count == 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.AnalysisNotOpened);
                data = null;
                return false;
            }
            else
            {
                data = null;
                reasonIfNotAllowed = null;
                return true;
            }
        }

        /// <summary>
        /// Restarts the color cycle for each selected analysis and recolors all of its data items
        /// using the color-by-plots settings. GetAnalysisListToOperate turns the given IDs into the
        /// analyses to recolor.
        /// </summary>
        protected void ApplyColorModeToAnalysisData(int[] analysisIds, ActionItemCollection actions)
        {
            List<Analysis> analysisList = GetAnalysisListToOperate(analysisIds);
            for (int i = 0; i < analysisList.Count; i++)
            {
                Analysis analysis = analysisList[i];

                // The cycle is reset before any item is recolored, so colors are handed out again
                // from the start of the cycle for each analysis.
                m_AppManager.SetupAnalysisColorCycle(analysis, actions);
                // The color-by-plots settings are read on each pass and passed to AssignColor for
                // every item of this analysis.
                PSetColorByPlotsCollection colors = m_AppManager[QualAppSettingsMethod.ParamKeyColorByPlots] as PSetColorByPlotsCollection;
                DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
                queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);

                DataItem[] dataItems = m_DataHierarchy.QueryForDataItems(queryBuilder);
                for (int j = 0; j < dataItems.Length; j++)
                {
                    m_DataHierarchy.AssignColor(dataItems[j], actions, colors);
                }
            }
        }

        /// <summary>
        /// Gives each selected analysis the single line definition passed in and then recolors
        /// every one of its data items. No color-by-plots settings are passed, so AssignColor
        /// depends only on the color cycle that was just set.
        /// </summary>
        protected void ApplyColorToAnalysis(int[] analysisIds, ILineDefinition color, ActionItemCollection actions)
        {
            List<Analysis> analysisList = GetAnalysisListToOperate(analysisIds);
            for (int i = 0; i < analysisList.Count; i++)
            {
                Analysis analysis = analysisList[i];

                m_AppManager.SetupAnalysisColorCycle(analysis, color, actions);

                DataItemQueryBuilder colorQueryBuilder = new DataItemQueryBuilder();
                colorQueryBuilder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);

                DataItem[] dataItems = m_DataHierarchy.QueryForDataItems(colorQueryBuilder);
                for (int j = 0; j < dataItems.Length; j++)
                {
                    m_DataHierarchy.AssignColor(dataItems[j], actions, null);
                }

            }
        }

        /// <summary>
        /// Removes all find-compounds result items of one analysis from the hierarchy, taking their
        /// labels off the chromatograms first, and then deletes the analysis's result sequence
        /// items.
        /// </summary>
        protected void ClearFindCpdResults(Analysis analysis, ActionItemCollection actions)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();

            queryBuilder.ClearConditions();
            // The query matches items flagged as find-compound results that also belong to this
            // analysis's data source.
            queryBuilder.AddCondition(DataItemXMLAttrs.FIND_COMPOUND_RESULT, CompareOptions.Equal, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);

            DataItem[] results;

            // The query runs again after every delete, and the loop ends only when a pass finds no
            // items of find compounds left for this analysis. Labels are removed from the
            // chromatograms before their nodes are deleted.
            do
            {
                // Worked case: if the query returns folder F and then its child C, F goes into top
                // and its subtree into below, so C is skipped and only F is labelled off and
                // deleted.
                results = m_DataHierarchy.QueryForDataItems(queryBuilder);
                // An item under another one found is deleted with it (the tree lists parents first).
                List<DataItem> below = new List<DataItem>();
                List<DataItem> top = new List<DataItem>();
                foreach (DataItem item in results)
                {
                    if (!below.Contains(item))
                    {
                        top.Add(item);
                        below.AddRange(m_DataHierarchy.GetSubtreeDataItems(item.ItemID));
                    }
                }
                // The first result is never in below, so top is empty only when the query found
                // nothing; that is the condition that ends the loop.
                results = top.ToArray();

                RemoveCpdLabelFromChrom(results, actions);

                DeleteNodes(results, actions, true);
            }
            while (results.Length > 0);

            // Result sequence items are deleted after the loop, with false as the third
            // DeleteNodes argument instead of true.
            DataItem[] sequenceItems = QueryForResultSequence(analysis);

            DeleteNodes(sequenceItems, actions, false);
        }

        /// <summary>
        /// Deletes the root-level folder, compound and result items of one analysis, querying again
        /// after each delete until a query comes back empty.
        /// </summary>
        protected void ClearResults(Analysis analysis, ActionItemCollection actions)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            DataItem[] results;

            // The three OrEqual conditions list the item types that qualify; the Equal conditions
            // below restrict matches to this analysis and to root nodes.
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.OrEqual, ItemType.Folder);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.OrEqual, ItemType.Compound);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.OrEqual, ItemType.Result);
            queryBuilder.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);
            queryBuilder.AddCondition(DataItemXMLAttrs.IsRootNode, CompareOptions.Equal, true);

            // Each pass deletes the roots found; if a delete brings more root items of these types
            // forward, the next query picks them up.
            do
            {
                results = m_DataHierarchy.QueryForDataItems(queryBuilder);

                DeleteNodes(results, actions, false);
            }
            while (results.Length > 0);
        }


        /// <summary>
        /// Copies the script list into an array and forwards it to the array overload, so both
        /// entry points run scripts the same way and in list order.
        /// </summary>
        protected void RunScripts(ICoreList<string> scriptCollection, QualScriptParameters scriptParams, ActionItemCollection actions)
        {
            string[] scripts = new string[scriptCollection.Count];
            for (int i = 0; i < scriptCollection.Count; i++)
            {
                scripts[i] = scriptCollection[i];
            }

            RunScripts(scripts, scriptParams, actions);
        }

        /// <summary>
        /// Runs the scripts one at a time in array order. When a failure is rethrown by RunScript,
        /// the scripts after it do not run.
        /// </summary>
        protected void RunScripts(string[] scripts, QualScriptParameters scriptParams, ActionItemCollection actions)
        {
            for (int i = 0; i < scripts.Length; i++)
            {
                RunScript(scripts[i], scriptParams, actions);
            }
        }

        /// <summary>
        /// Runs a single script, either as a compiled script assembly or as source text from the
        /// script store. It keeps the command that started the outermost script as
        /// ScriptOrginatorCommand while scripts run.
        /// </summary>
        protected void RunScript(string script, QualScriptParameters scriptParams, ActionItemCollection actions)
        {
            // The current originator is saved so the finally block can restore it even when the
            // script throws.
            QualCommandBase outer = m_AppManager.ScriptOrginatorCommand;

            try
            {
                // Only the outermost call sets itself as originator; a script that runs another
                // command's script leaves the first command in place.
                if (outer == null)
                {
                    m_AppManager.ScriptOrginatorCommand = this;
                }

                TextReader tr = null;

                // An assembly registered for the script is used first; the text reader is tried
                // only when no assembly path is returned. If neither is available, nothing runs
                // and no error is raised.
                if (!String.IsNullOrEmpty(QualScriptStore.GetScriptAssembly(script)))
                {
                    //Run the script assemblies
                    string scriptAssemblyPath = QualScriptStore.GetScriptAssembly(script);
                    m_AppManager.RunScript(scriptAssemblyPath, scriptParams);
                }
                else if ((tr = QualScriptStore.GetScriptReader(script)) != null)
                {
                    //run the string scripts
                    m_AppManager.RunScript(false, QualScriptStore.ScriptLanguage, tr, scriptParams);
                }
            }
            catch (MSDAApplicationException msde)
            {
                /////////////////////////////////////
                //Convert DaExceptions into GeneratedActions which will contain warning or error messages
                /////////////////////////////////////

                // throw up errors that occured only during the script initial build stage
                // this will not happen that much but its important we show the errors
                // all script running errors are handled by the run time and added as actions
                //
                for (int i = 0; i < msde.UserMessages.Length; i++)
                {
                    //since the script body won't be sent inside the exception, we need to add to
                    // some more detail to localize where the script error were
                    QualUserMessage qualMsg = msde.UserMessages[i] as QualUserMessage;
                    // Messages about script errors get the script's path put in front of their
                    // details, since the exception does not carry the script body.
                    if (qualMsg != null && qualMsg.QualMessageID == QualMessage.ScriptHasFollowingErrors)
                    {
                        qualMsg.SetDetails(QualScriptStore.GetScriptPath(script) + " " + qualMsg.Details);
                    }

                    // When halting is off, every message from the exception is added to
                    // GeneratedActions and the exception stops here.
                    if (!s_HaltScriptOnException)//HAndle Script Exceptions
                    {
                        IUserMessage error = msde.UserMessages[i];
                        //Log the error to the actions
                        GeneratedActions.AddUserMessage(error);
                    }
                }

                if (s_HaltScriptOnException)
                {
                    // A bare throw rethrows the original exception with its stack trace after the
                    // message details have been updated.
                    throw;
                }
            }
            finally
            {
                // Restoring the saved value (often null) means the originator set by this call
                // lasts no longer than the call.
                m_AppManager.ScriptOrginatorCommand = outer;
            }
        }

        /// <summary>
        /// Applies peak highlight changes made on one container plot. When the container is not a
        /// chromatogram, or is a deconvoluted spectrum, only that plot's peaks change. For a
        /// chromatogram, it clears highlighted peaks on all chromatograms, highlights the container
        /// itself, applies the changes, and in SmartView also updates related peak items.
        /// </summary>
        protected void OnHighlightPeaks(int containerDataItemId, DataAnalysis.ItemStateChange[] arrItemStateChange, ActionItemCollection actions)
        {
            // This is passed to HighlightPeaks, so the peaks on the container are cleared before
            // the new states are applied.
            bool unhighlightOtherPeaks = true;//= false just add the peaks highlighted to existing highlighted ones.

            //Get the container data item id from the array
            DataItem containerDataItem = m_DataHierarchy.GetDataItem(containerDataItemId);
            // The cast to ISpectrum is reached only when the item type is Spectrum, because of the
            // short-circuit &&.
            bool isDeconvolutedSpectrum = (containerDataItem.ItemType == ItemType.Spectrum) &&
                                            ((containerDataItem.InnerDataObject as ISpectrum).Description.SpecType == SpecType.DeconvolutedMass);

            if (containerDataItem.ItemType != ItemType.Chromatogram || isDeconvolutedSpectrum)
            {
                HighlightPeaks(containerDataItemId, arrItemStateChange, unhighlightOtherPeaks, actions);
            }
            else
            {
                //if it is a chromatogram unhightlight all chrom peaks
                if (containerDataItem.ItemType == ItemType.Chromatogram)
                {
                    // Clears peak highlights on every chromatogram with highlighted peaks, across
                    // all analyses, so only one chromatogram shows highlighted peaks.
                    UnhighlightAllChromPeaks(actions);
                }
                else if (isDeconvolutedSpectrum)
                {
                    UnhighlightAllDeconvolutedSpectrumPeaks(actions);
                }

                if (!containerDataItem.Highlighted)
                {
                    // The container plot is highlighted before its peaks so that it is highlighted
                    // by the time the peaks are set.
                    SetHighlightState(containerDataItem, true, actions);//it works for chrom too
                }

                HighlightPeaks(containerDataItemId, arrItemStateChange, unhighlightOtherPeaks, actions);

                // In SmartView the items returned by the query below, which is built on the
                // Highlighted flag, the Route and PrecursorMsMsChrom groups and the container's
                // ID, are set unhighlighted before the matching child peaks are updated.
                if (m_AppManager.CurrentNavigationMode == AppNavigationMode.SmartView)
                {
                    DataItemQueryBuilder children = new DataItemQueryBuilder();
                    children.AddCondition(DataItemXMLAttrs.Highlighted, CompareOptions.Equal, true);
                    children.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.OrEqual, ItemGroup.Route);
                    children.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.OrEqual, ItemGroup.PrecursorMsMsChrom);
                    children.AddCondition(DataItemXMLAttrs.DataItemID, CompareOptions.OrEqual, containerDataItemId);
                    DataItem[] connectedProfileItems = m_DataHierarchy.QueryForDataItems(children);
                    foreach (DataItem di in connectedProfileItems)
                    {
                        SetHighlightState(di, false, actions);
                    }

                    bool bForceIfReqd = false;
                    bool bForcedUpdate = false;
                    for (int i = 0; i < arrItemStateChange.Length; i++)
                    {
                        children.ClearConditions();
                        // Child items of the container whose SharedID equals a changed peak's ID
                        // are the items connected to that peak.
                        children.AddCondition(DataItemXMLAttrs.ParentDataItemID, CompareOptions.Equal, containerDataItemId);
                        children.AddCondition(DataItemXMLAttrs.SharedID, CompareOptions.Equal, arrItemStateChange[i].itemId);
                        DataItem[] connectedProfilePeakItems = m_DataHierarchy.QueryForDataItems(children);
                        for (int j = 0; j < connectedProfilePeakItems.Length; j++)
                        {
                            // Each connected item gets the same new state as its peak; both force
                            // flags are false.
                            ChangeHighlight(connectedProfilePeakItems[j], arrItemStateChange[i].newState, bForceIfReqd, bForcedUpdate, false, actions);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the highlight state of all peaks
        /// on the given DataItem
        /// </summary>
        /// <param name="sourceDataItem"></param>
        /// <param name="peakHighlightState"></param>
        /// <param name="actions"></param>
        protected void HighlightPeaks(DataItem sourceDataItem, bool peakHighlightState,
            ActionItemCollection actions)
        {

            // Throws if the item carries no IFXData or has no peak list, and does so before any
            // update is started in the actions.
            IFXData outerDataObject = sourceDataItem.InnerDataObject as IFXData;
            if (outerDataObject == null)
            {
                throw new ArgumentException("Container dataobject is not IFXData ", "m_containerId");
            }
            if (outerDataObject.PeakList == null)
            {
                throw new ArgumentException("Container dataobject's peak list is null", "m_containerId");
            }

            DataActionItem dai = actions.StartDataItemUpdate(DataAction.ActionPeaklistChanged, sourceDataItem);

            IItemHighlighting peakHighlighting = outerDataObject.PeakList as IItemHighlighting;
            // Every peak in the list gets the same state, then the item's PeaksHighlighted flag is
            // set to match.
            peakHighlighting.SetAllItems(peakHighlightState);

            sourceDataItem.SetPeaksHighlighted(peakHighlightState, actions);

            actions.EndDataItemUpdate(dai);
        }

        /// <summary>
        /// CLient will call this function to configure the highlighting of peaks
        /// highlights the first one if not highlighted already
        /// </summary>
        /// <param name="containerDataItemId"></param>
        protected void CheckAndHighlightPeak(int containerDataItemId, ActionItemCollection actions)
        {
            // Highlights the first peak of a plot when none of its peaks are highlighted yet.
            IFXData plot = null;
            DataItem containerDataItem = m_DataHierarchy.GetDataItem(containerDataItemId);

            //Pick up the peak list of the data item that we are dealing with..ie chromatogram
            plot = containerDataItem.InnerDataObject as IFXData;
            // A missing IFXData is an error, but a missing peak list just returns, unlike the
            // highlighting methods that throw in that case.
            if (plot == null)
            {
                throw new ArgumentException("Container dataobject is not IFXData ", "m_containerId");
            }
            if (plot.PeakList == null)
            {
                return;
            }

            IItemHighlighting highlighting = plot.PeakList as IItemHighlighting;
            // Nothing changes when any peak is already highlighted or when the list is empty.
            if ((!highlighting.IsAnyItemHighLighted()) && (plot.PeakList.Count > 0))
            {
                //highlight the first peak in chrom/spec
                //Unhighlight all other peaks after this
                ItemStateChange[] itemStateChanges = new ItemStateChange[] { new ItemStateChange() };
                itemStateChanges[0].itemId = plot.PeakList[0].ID;
                itemStateChanges[0].newState = true;

                // Passing true clears any other highlight first, so exactly the peak at index 0
                // ends up highlighted.
                HighlightPeaks(containerDataItemId, itemStateChanges, true, actions);
            }
        }

        /// <summary>
        /// Sets the highlight of specific peaks on one container and updates the container's
        /// PeaksHighlighted flag to match. When unhighlightOtherPeaks is true, all its peaks are
        /// cleared first in a separate update, so only the listed true states remain afterward.
        /// </summary>
        protected void HighlightPeaks(int containerDataItemId, DataAnalysis.ItemStateChange[] arrItemStateChange,
                                      bool unhighlightOtherPeaks, ActionItemCollection actions)
        {
            IFXData containerDataObject = null;
            DataItem containerDataItem = m_DataHierarchy.GetDataItem(containerDataItemId);

            if (unhighlightOtherPeaks)
            {
                // The clearing runs before the IFXData checks below, and UnhighlightPlotPeaks
                // makes the same checks.
                UnhighlightPlotPeaks(containerDataItem, actions);
            }

            //This container may be parent chrom or the spec msms item
            containerDataObject = containerDataItem.InnerDataObject as IFXData;
            if (containerDataObject == null)
            {
                throw new ArgumentException("Container dataobject is not IFXData ", "m_containerId");
            }
            if (containerDataObject.PeakList == null)
            {
                throw new ArgumentException("Container dataobject's peak list is null", "m_containerId");
            }

            //signal the plot that highlighting has changed
            DataActionItem dai = actions.StartDataItemUpdate(DataAction.ActionPeaklistChanged, containerDataItem);

            IItemHighlighting highlighting = null;
            highlighting = containerDataObject.PeakList as IItemHighlighting;

            List<int> curHighlightIds = new List<int>();//these passed in peaks will be highlighted
            List<int> curNotHighlightIds = new List<int>();//these passed in peaks will not be highlighted
            // Changes are split by new state. The highlight list is applied before the unhighlight
            // list, so an ID in both ends unhighlighted: for (5,true),(7,false),(5,false) the
            // lists are [5] and [7,5], and peak 5 ends off.
            for (int i = 0; i < arrItemStateChange.Length; i++)
            {
                if (arrItemStateChange[i].newState)
                {
                    curHighlightIds.Add(arrItemStateChange[i].itemId);
                }
                else
                {
                    curNotHighlightIds.Add(arrItemStateChange[i].itemId);
                }
            }

            highlighting.SetHighlightOfItems(curHighlightIds, true);
            highlighting.SetHighlightOfItems(curNotHighlightIds, false);

            // The item flag follows the peak list: it stays true if any peak is still highlighted
            // after both lists are applied, including ones left from before when nothing was
            // cleared.
            containerDataItem.SetPeaksHighlighted(highlighting.IsAnyItemHighLighted(), actions);

            actions.EndDataItemUpdate(dai);
        }

        /// <summary>
        /// Finds every chromatogram whose PeaksHighlighted flag is set, in any analysis, and clears
        /// all of its peaks.
        /// </summary>
        private void UnhighlightAllChromPeaks(ActionItemCollection actions)
        {
            DataItemQueryBuilder highlightedChromatograms = new DataItemQueryBuilder();

            highlightedChromatograms.AddCondition(DataItemXMLAttrs.PeaksHighlighted, CompareOptions.Equal, true);
            highlightedChromatograms.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);

            DataItem[] unHighlightDi = m_DataHierarchy.QueryForDataItems(highlightedChromatograms);

            foreach (DataItem di in unHighlightDi)
            {
                UnhighlightPlotPeaks(di, actions);
            }
        }

        /// <summary>
        /// Does the same for spectra of the deconvoluted mass type: each one with highlighted peaks
        /// has all its peaks cleared.
        /// </summary>
        private void UnhighlightAllDeconvolutedSpectrumPeaks(ActionItemCollection actions)
        {
            DataItemQueryBuilder highlightedDeconvolutedSpectrums = new DataItemQueryBuilder();

            highlightedDeconvolutedSpectrums.AddCondition(DataItemXMLAttrs.PeaksHighlighted, CompareOptions.Equal, true);
            highlightedDeconvolutedSpectrums.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Spectrum);
            highlightedDeconvolutedSpectrums.AddCondition(DataItemXMLAttrs.NonPersistedSpecType, CompareOptions.Equal, SpecType.DeconvolutedMass);

            DataItem[] unHighlightDi = m_DataHierarchy.QueryForDataItems(highlightedDeconvolutedSpectrums);

            foreach (DataItem di in unHighlightDi)
            {
                UnhighlightPlotPeaks(di, actions);
            }
        }
        /// <summary>
        /// Clears every peak highlight on one plot inside a single peak-list update, then sets the
        /// item's PeaksHighlighted flag to false. It throws if the item has no IFXData or no peak
        /// list, so callers must pass plot items that have peaks.
        /// </summary>
        private static void UnhighlightPlotPeaks(DataItem plotDataItem, ActionItemCollection actions)
        {
            IFXData containerDataObject = plotDataItem.InnerDataObject as IFXData;
            if (containerDataObject == null)
            {
                throw new ArgumentException("Container dataobject is not IFXData ", "m_containerId");
            }

            if (containerDataObject.PeakList == null)
            {
                throw new ArgumentException("Container dataobject's peak list is null", "m_containerId");
            }
            //Unhighlight all the peaks on the container chromatogram
            DataActionItem dai = actions.StartDataItemUpdate(DataAction.ActionPeaklistChanged, plotDataItem);

            IItemHighlighting highlighting = containerDataObject.PeakList as IItemHighlighting;
            highlighting.SetAllItems(false);

            plotDataItem.SetPeaksHighlighted(false, actions);

            actions.EndDataItemUpdate(dai);
        }

        /// <summary>
        /// Runs MS actuals extraction with the application's current extraction mode, as a normal
        /// run rather than a mode change.
        /// </summary>
        protected void ExtractMsActuals(ActionItemCollection actions)
        {
            ExtractMsActuals(false, this.m_AppManager.CurrentMsActualExtractionMode, actions);
        }

        /// <summary>
        /// Extracts MS actuals for mass and deconvoluted spectra according to the mode. Off never
        /// extracts. None extracts only when changingMode is true. CurrentSpectrumOnly uses just
        /// the highlighted spectrum, and only when there is exactly one.
        /// </summary>
        protected void ExtractMsActuals(bool changingMode, MsActualsExtractionMode extractionMode, ActionItemCollection actions)
        {
            if (extractionMode == MsActualsExtractionMode.Off)
            {
                return;
            }

            if (!changingMode && extractionMode == MsActualsExtractionMode.None)
            {
                return;
            }

            DataItemQueryBuilder qb = new DataItemQueryBuilder();

            qb.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Spectrum);
            // The two OrEqual conditions admit either spectrum type; the ItemType condition limits
            // results to spectra.
            qb.AddCondition(DataItemXMLAttrs.NonPersistedSpecType, CompareOptions.OrEqual, SpecType.MassSpectrum);
            qb.AddCondition(DataItemXMLAttrs.NonPersistedSpecType, CompareOptions.OrEqual, SpecType.DeconvolutedMass);

            if (extractionMode == MsActualsExtractionMode.CurrentSpectrumOnly)
            {
                qb.AddCondition(DataItemXMLAttrs.Highlighted, CompareOptions.Equal, true);
            }

            DataItem[] massSpectra = m_DataHierarchy.QueryForDataItems(qb);

            // With two highlighted spectra, for example, it returns without extracting from
            // either, since it cannot tell which one is current.
            if (extractionMode == MsActualsExtractionMode.CurrentSpectrumOnly && massSpectra.Length > 1)
            {
                //cannot extract ms actuals in this case
                return;
            }

            for (int i = 0; i < massSpectra.Length; i++)
            {
                DataItem di = massSpectra[i];

                // Spectra whose inner object is not an IMassSpectrum are skipped without starting
                // an update.
                if (di.InnerDataObject is IMassSpectrum)
                {
                    DataActionItem dai = actions.StartDataItemUpdate(DataAction.ActionExtractMsActual, di);
                    // Each spectrum is handled by the business manager of its own analysis, found
                    // through its DataSourceID.
                    bool extractedForThisDataItem = GetAnalysis(di.DataSourceID).DataBusinessManager.ExtractMsActuals(di.InnerDataObject as IMassSpectrum);

                    // The update is ended, and so signalled, only when the business manager
                    // reports that it extracted something for this spectrum.
                    if (extractedForThisDataItem)
                    {
                        actions.EndDataItemUpdate(dai);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the stored compound-finding results folder of an analysis. The path comes from
        /// the persistence path helper with an empty second argument, and the folder is removed
        /// recursively with all its files only if it exists. A trace warning records the deletion.
        /// </summary>
        protected static void DeleteMFEResultFile(Analysis analysis)
        {
            string mfePath = FindCpdsMassHunter.GetPersistenceFilePath(analysis.FilePath, string.Empty);

            //does it exists
            if (Directory.Exists(mfePath))
            {
                Directory.Delete(mfePath, true);
                Trace.WriteLineIf(Ts.TraceWarning, "deleted MFE results in direcory: " + mfePath);
            }
        }

        protected void CheckIfTOFDataIsAvailable(ActionItemCollection actions)
        {
        }
        #endregion
    }
}
