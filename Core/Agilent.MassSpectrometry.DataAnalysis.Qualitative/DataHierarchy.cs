/*
 * Holds the application's tree of data items and its table of open analyses, each in a Hashtable
 * guarded by its own reader-writer lock. Adding, deleting and querying items go through whichever
 * of two registered views (analysis-centric or data-centric) is active, and every add or delete is
 * reported to both views. Saving writes an analysis, its device-delay parameter set, an item count
 * and the item list in that order; loading reads the same sequence, gives every item a fresh ID,
 * registers the analysis and adds the items. The class also hooks parameter-set change events of
 * settings-editor items to keep their validation state current, assigns display colors and keeps
 * abbreviated names of open files. Where both locks are needed, the data-item lock is taken before
 * the analysis lock and released after it, and many helpers take again the locks their callers
 * already hold.
 */
using System;
using System.IO;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.Serialization;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Drawing;
using Agilent.MassSpectrometry;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class DataHierarchy
    {
        #region ----- Member Variables -----

        /// <summary>
        /// Maps each item's ItemID to its DataItem; every read and write of it goes through
        /// m_dataItemStoreLock.
        /// </summary>
        private Hashtable m_DataItemStore = new Hashtable();
        /// <summary>
        /// Maps an analysis's DataSourceID to the Analysis. For analyses created through
        /// CreateDataItem that key equals the ItemID of the analysis's own data item, so
        /// GetDataItem(analysis.DataSourceID) returns its folder item.
        /// </summary>
        private Hashtable m_AnalysisStore = new Hashtable();
        private AppManager m_appManager;
        /// <summary>
        /// File paths in the order they were opened; UpdateFileAbbreviations appends and
        /// OnAnalysisClose removes, and abbreviated names are matched to analyses by index into
        /// this list.
        /// </summary>
        private List<String> m_openFilePaths = new List<String>();
        public static readonly Int32 RootItemId;

        private ReaderWriterLockHelper m_dataItemStoreLock = new ReaderWriterLockHelper();
        private ReaderWriterLockHelper m_analysisStoreLock = new ReaderWriterLockHelper();
        /// <summary>
        /// Next ItemID to hand out; it starts at 1 and Initialize resets it to 1, so IDs are unique
        /// only until the hierarchy is initialized again.
        /// </summary>
        private int m_DataItemIDCounter = 1;
        /// <summary>
        /// Selects the IDataView in m_views that answers queries and child or subtree lookups, so
        /// their results depend on which view is active at call time.
        /// </summary>
        private DataView m_activeView = DataView.Analysis;
        /// <summary>
        /// Rebuilt by Initialize with exactly two entries; AddData, DeleteDataItem,
        /// RefreshViewDisplay and OnAnalysisOpen notify every entry, not only the active one.
        /// </summary>
        private Dictionary<DataView, IDataView> m_views = new Dictionary<DataView, IDataView>();
        /// <summary>
        /// Parameter sets whose ValueChangedEvent is hooked to OnCurrentPSetValueChange, keyed by
        /// UsageKey; at most one set per key is hooked, because subscribing first unhooks the
        /// earlier holder of that key.
        /// </summary>
        private Dictionary<String, IParameterSet> m_currentlySubscribedPsets = new Dictionary<String, IParameterSet>();

        #endregion

        #region public methods
        /// <summary>
        /// Initialize runs before the constructor returns, so both views exist and the analysis
        /// view is active before any item can be added.
        /// </summary>
        public DataHierarchy(AppManager appManager, ActionItemCollection actions)
        {
            m_appManager = appManager;
            Initialize(actions);
        }

        /// <summary>
        /// The reader lock covers only fetching the reference; a caller that enumerates or changes
        /// the returned table does so without holding the lock.
        /// </summary>
        public Hashtable AnalysisStore
        {
            get
            {
                m_analysisStoreLock.AcquireReaderLock();
                try
                {
                    return m_AnalysisStore;
                }
                finally 
                {
                    m_analysisStoreLock.ReleaseReaderLock();
                }
            }
        }
        /// <summary>
        /// Takes the data-item writer lock so two threads never receive the same ID; the
        /// post-increment returns the current value, so a fresh hierarchy hands out 1, then 2, and
        /// so on. LoadResults calls this while it already holds that lock.
        /// </summary>
        private int GenerateDataItemID()
        {
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                return m_DataItemIDCounter++;
            }
            finally
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Matches items that are compounds and belong to the given analysis's data source, as seen
        /// through the active view.
        /// </summary>
        protected DataItem[] QueryAnalysisCompounds(Analysis analysis)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.COMPOUND);

            DataItem[] items = QueryForDataItems(query);

            return items;
        }

        /// <summary>
        /// Writes, in order, the analysis, the application's device-delay parameter set, the item
        /// count and the item list; LoadResults reads the same four objects in the same order, so a
        /// change on one side needs the same change on the other. A null analysis throws
        /// ArgumentNullException before anything is written. Once serialization succeeds, each
        /// saved item has its save-needed flag cleared.
        /// </summary>
        internal void SaveResults(AppManager appManager, Analysis analysisToSave, IFormatter formatter, Stream stream, AppSerializationSurrogate appSerializationSurrogate, ProgressTracker progressTracker, int completePercent, ActionItemCollection actions, bool excludeCpdResults)
        {
            if (analysisToSave == null)
            {
                throw new ArgumentNullException("analysisToSave");
            }
            // save analysis info e.g. qualmethod,
            Trace.WriteLineIf(Ts.TraceWarning,
                        "Serialize the analysis= {0}",analysisToSave.Name);
            formatter.Serialize(stream, analysisToSave);
            // save all data items of the analysis
            List<DataItem> dataItemsToSave = GetDataItemsToSave(analysisToSave,excludeCpdResults);


            // The application manager must hold an IPSetDeviceDelayInfo under this key, since the
            // trace call dereferences it before it is serialized.
            IPSetDeviceDelayInfo currentDevState =
                appManager[QualDAMethod.ParamKeyDeviceDelayInfo] as IPSetDeviceDelayInfo;
            Trace.WriteLineIf(Ts.TraceWarning,
                        "Serialize the PSetDeviceDelayInfo= {0}",currentDevState.ToString());
            formatter.Serialize(stream, currentDevState);

            SerializeDataItems(formatter, stream, appSerializationSurrogate, progressTracker, completePercent, dataItemsToSave);

            // Flags are cleared only after the whole list is written, so a formatter exception
            // leaves every item still marked as needing a save.
            for (int i = 0; i < dataItemsToSave.Count; i++ )
            {
                DataItem item = dataItemsToSave[i] as DataItem;
                SetSaveNeeded(item,false, actions);
            }
        }

        /// <summary>
        /// The count is written as its own object ahead of the list so a reader can set up progress
        /// before deserializing the items. EndPercent is the remaining progress span less five:
        /// with completePercent 90 and 40 already reached, the surrogate gets 45.
        /// </summary>
        private void SerializeDataItems(IFormatter formatter, Stream stream, AppSerializationSurrogate appSerializationSurrogate, ProgressTracker progressTracker, int completePercent, List<DataItem> dataItemsToSave)
        {
            Trace.WriteLineIf(Ts.TraceWarning,
                        "Total number of data item to serialize = {0}",dataItemsToSave.Count.ToString());

            int totalDataItemCnt = dataItemsToSave.Count; 
            formatter.Serialize(stream, totalDataItemCnt);
            appSerializationSurrogate.TotalDataItems = totalDataItemCnt;
            appSerializationSurrogate.EndPercent = completePercent - 5 - progressTracker.PercentComplete;
            Trace.WriteLineIf(Ts.TraceWarning,
                        "Serialize all the dataitem in the analysis");
            formatter.Serialize(stream, dataItemsToSave);
        }


        /// <summary>
        /// Create a list of dataitems to serialize.
        /// </summary>
        /// <param name="analysisToSave">must not be null</param>
        /// <param name="needToExcludeCpdResults">specifies if the compound results need to be included or not</param>
        private List<DataItem> GetDataItemsToSave(Analysis analysisToSave,bool needToExcludeCpdResults)
        {
            // The active view is switched straight to the analysis view so the subtree follows the
            // analysis hierarchy, and is restored in the finally block even when a query throws.
            // Only the field changes here; the items' own ActiveDataView is not updated the way
            // SetActiveView does it. With compound results excluded, the direct children of every
            // compound of the analysis are collected and passed to the subtree query as IDs to
            // leave out.
            DataView savedView = m_activeView;
            List<DataItem> subtreeDataItems;
            try
            {
                m_activeView = DataView.Analysis;
                if (needToExcludeCpdResults)
                {
                    // first make a list of the items under the compounds to exclude.
                    List<int> itemIdsToExclude = new List<int>();
                    DataItem[] compounds = QueryAnalysisCompounds(analysisToSave);
                    // then query for all data items of the analysis,
                    // excluding all the dataitems under the compounds.
                    foreach (DataItem dataItem in compounds)
                    {
                        // GetChildDataItems returns direct children only; how far below them the
                        // exclusion reaches rests on how the active view treats the list handed to
                        // GetSubtreeDataItems.
                        List<DataItem> childDataItems = GetChildDataItems(dataItem.ItemID,null);
                        for (int i = 0; i < childDataItems.Count; i++)
                        {
                            itemIdsToExclude.Add(childDataItems[i].ItemID);
                        }
                    }
                    subtreeDataItems = GetSubtreeDataItems(analysisToSave.DataSourceID, itemIdsToExclude);
                }
                else
                {
                    subtreeDataItems = GetSubtreeDataItems(analysisToSave.DataSourceID, null);
                }
            }
            finally 
            {
                m_activeView = savedView;
            }
            
            // Each collected item goes through ConvertToWeakReferenceIfPossible before it reaches
            // the formatter; SaveCompareResults and DeleteDataItem make the same call on the items
            // they handle.
            for (int i = 0; i < subtreeDataItems.Count; i++ )
            {
                DataItem item = subtreeDataItems[i];
                item.ConvertToWeakReferenceIfPossible();
            }
            return subtreeDataItems;
        }


        /// <summary>
        /// Reads what SaveResults wrote and merges it into the hierarchy as a new analysis.
        /// updateDeviceDelays comes back true when the file's device-delay set differs from the
        /// application's; openFileWithoutCpds comes back false only when the file holds no
        /// compounds and the color mode is Compounds. Both locks are held for the whole read, and
        /// if anything fails after the analysis was registered, the analysis is closed again before
        /// the exception is rethrown.
        /// </summary>
        internal Analysis LoadResults(string filepath, 
                                IFormatter formatter, 
                                Stream stream, 
                                AppManager appManager, 
                            Agilent.MassSpectrometry.AppBusinessManager busMgrForLoadedAnalysis,
                                AppSerializationSurrogate appSerializationSurrogate,
                                int fileResultVersion,
                                ProgressTracker progressTracker,
                                int endPercent,
                                ActionItemCollection actions,out bool updateDeviceDelays, out bool openFileWithoutCpds)
        {
            updateDeviceDelays = false;
            bool oldExtdResFile = false;

            openFileWithoutCpds = false;

            // These two queries look at items already in the hierarchy, before the file is read
            // and before the locks are taken; their answers decide later whether loaded anchored
            // spectra and chromatograms lose their anchored flag.
            bool bExtrByCpd = false;
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ExtractedByCmpd, CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.SPECTRUM);
            if (QueryForDataItems(query).Length>0)
            {
                bExtrByCpd = true;
            }
            query.ClearConditions();
            query.AddCondition(DataItemXMLAttrs.ExtractedByCmpd, CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.CHROMATOGRAM);
            if (QueryForDataItems(query).Length>0)
            {
                oldExtdResFile = true;
            }

            // Data-item lock first, then analysis lock, the order used elsewhere; the finally
            // block releases them in reverse. Calls below such as GenerateDataItemID, AddAnalysis
            // and QueryForDataItems take these locks again on the same thread.
            m_dataItemStoreLock.AcquireWriterLock();
            m_analysisStoreLock.AcquireWriterLock();
            bool addedNewAnalysis = false;
            try
            {
                #region serialization of a subtree
                progressTracker.ReportProgress(ProgressStage.IntermediateProgress,
                                                progressTracker.PercentComplete,
                                                new QualUserMessage(QualMessage.ReadingResults));

                // Maps each old ItemID from the file to a freshly generated ID; the same map is
                // handed to every item and to the analysis so all stored references can be
                // translated.
                Hashtable dataItemGUIDMapper = new Hashtable();
                // AddNewDataItem assigns colors only when this is true; it is set to false before
                // any item is added, so loaded items keep the colors saved with them.
                bool addedDataFile = true;
                // Load analysis
                Analysis newAnalysis = formatter.Deserialize(stream) as Analysis;
                // A stream that does not start with an Analysis fails here, before anything is
                // registered, so no cleanup is needed.
                if (newAnalysis == null)
                {
                    throw new System.IO.InvalidDataException();
                }
                try
                {
                    // A direct cast, so anything other than a device-delay set at this position
                    // raises InvalidCastException, which reaches the catch block below.
                    IPSetDeviceDelayInfo anlysisisDevDelayPSet = (IPSetDeviceDelayInfo)formatter.Deserialize(stream);
                    IPSetDeviceDelayInfo appDevDelayPSet = (appManager[QualDAMethod.ParamKeyDeviceDelayInfo] as IPSetDeviceDelayInfo);
                    // Any difference found by Equals between the saved and current device-delay
                    // sets sets updateDeviceDelays, which also turns on the per-item progress
                    // messages further down.
                    if (!appDevDelayPSet.Equals(anlysisisDevDelayPSet))
                    {
                        updateDeviceDelays = true;
                    }

                    // add new datasource
                    int totalDataItemCnt = (Int32)formatter.Deserialize(stream);
                    appSerializationSurrogate.TotalDataItems = totalDataItemCnt;
                    // Five points are held back when device delays will be updated: with
                    // endPercent 80 the surrogate stops at 75.
                    if (updateDeviceDelays)
                    {
                        appSerializationSurrogate.EndPercent = endPercent - 5;
                    }
                    else
                    {
                        appSerializationSurrogate.EndPercent = endPercent;
                    }

                    // A direct cast; the object must be the List<DataItem> that SaveResults wrote.
                    List<DataItem> loadedDataItems = (List<DataItem>)formatter.Deserialize(stream);

                    // the file may not hold any compound results.
                    bool foundCpds = false;
                    foreach (DataItem item in loadedDataItems)
                    {
                        if (item.ItemType == ItemType.COMPOUND)
                        {
                            foundCpds = true;
                            break;
                        }
                    }
                    // Example: a file with no compound items opened in Compounds color mode gives
                    // false; the same file in any other mode, or a file with at least one
                    // compound, gives true.
                    openFileWithoutCpds = true;
                    if (!foundCpds && (m_appManager.AppColorMode == AppColorMode.Compounds))
                    {
                        openFileWithoutCpds = false;
                    }

                    DataItem[] dataItems = loadedDataItems.ToArray();
                    if (dataItems == null)
                    {
                        throw new InvalidDataException("List of dataitems not found in file");
                    }
                    // Every loaded ID gets a new one, so loaded items never collide with IDs
                    // already in use. A file listing the same ItemID twice makes Hashtable.Add
                    // throw ArgumentException, which the catch block logs and rethrows.
                    for (int dataItemCnt = 0; dataItemCnt < dataItems.Length; dataItemCnt++)
                    {
                        // remap all IDs in Chromatagrams to their corresponding data items
                        dataItemGUIDMapper.Add(dataItems[dataItemCnt].ItemID, GenerateDataItemID());
                    }
                    newAnalysis.SetFilePath(filepath);

                    if (newAnalysis.SaveColors)
                    {
                        appManager.SetupAnalysisColorCycle(newAnalysis,newAnalysis.Color,
                            actions);
                    }else{
                        appManager.SetupAnalysisColorCycle(newAnalysis,newAnalysis.Color,
                            actions);
                    }
                    addedDataFile = false;
                    // The analysis's saved DataSourceID is translated through the map; if it is
                    // not the ID of a loaded item, the lookup yields null and the unboxing cast
                    // throws.
                    newAnalysis.DataSourceID = (Int32)dataItemGUIDMapper[newAnalysis.DataSourceID];
                    newAnalysis.DataBusinessManager = busMgrForLoadedAnalysis;
                    // From here on the analysis is in the store, so the catch block closes it on
                    // failure; AddAnalysis also appends the path to the open-file list and
                    // refreshes abbreviations.
                    AddAnalysis(newAnalysis, actions);
                    addedNewAnalysis = true;

                    // All IDs are remapped before any item is added, so items enter the store and
                    // the views with references that already point at the new IDs.
                    for (int dataItemCnt = 0; dataItemCnt < dataItems.Length; dataItemCnt++)
                    {
                        DataItem dataItem = dataItems[dataItemCnt];
                        //Remap currentview for lazy loading
                        dataItem.ActiveDataView = m_activeView;

                        // after remapping the reference in the chromatagram we should start using the dataSourceIDs instead of the
                        // refrence .we just need the analysis referecne to get access to extractordata for lazy loading.
                        dataItem.RemapIdsAfterLoadingResults(dataItemGUIDMapper);
                        // Runs after the remap, so the rebuilt attributes come from the item's
                        // remapped state.
                        dataItem.CreateNewXmlAttributes();
                    }
                    // The analysis translates the item IDs it holds with the same map.
                    newAnalysis.RemapItemIds(dataItemGUIDMapper);

                    // Load dataitems
                    int percentComplete =  progressTracker.PercentComplete;
                    // Second pass: attaches runtime services to each item's data, labels peaks,
                    // then adds the item and fixes its exhibit, save and anchored state.
                    // AdjustExhibitState only consults the analysis item when an earlier iteration
                    // has already added it.
                    for (int dataItemCnt = 0; dataItemCnt < dataItems.Length; dataItemCnt++)
                    {
                        DataItem dataItem = dataItems[dataItemCnt];
                        #region 
                        // The ANALYSIS item gets the live Analysis object; the change is recorded
                        // in a throwaway collection so it does not show up in the caller's
                        // actions.
                        if (dataItem.ItemType == ItemType.ANALYSIS)
                        {
                            ActionItemCollection loadToIgnore = new ActionItemCollection(false);
                            dataItem.SetDataObj(newAnalysis, loadToIgnore);
                        }
                        // Data objects of this kind are pointed at the analysis's business manager
                        // as extractor and at the application manager as memory manager.
                        QualFXData fxData = dataItem.DataObj as QualFXData;
                        if (fxData != null)
                        {
                            fxData.DataExtractor = newAnalysis.DataBusinessManager;
                            fxData.MemoryManager = m_appManager;
                        }
                        IFXData fXData = dataItem.DataObj as IFXData;
                        if (fXData != null && dataItem.ItemType == ItemType.SPECTRUM)
                        {
                            IMassSpecDescription desc = fXData.Description as IMassSpecDescription;

                            // Only MS1 spectra (MSStage 1) get the predicted formula pattern set
                            // up.
                            if (desc != null && desc.MSDetails.MSStage == 1)
                            {
                                newAnalysis.DataBusinessManager.SetupSpectrumPredicatedFormulaPattern(fXData, dataItem.DisplayPreferences as IPlotPreferences);
                            }
                            // do it first ,because label is required.
                            ISpectralLibrarySearchResult spectralLibSearchResult = fXData.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                            // Runs before the compound-label step below, as the note above
                            // requires; a spectrum with no library search result is left
                            // unchanged.
                            AssignPeakLabels(busMgrForLoadedAnalysis, spectralLibSearchResult);
                            ISpectrum spectrum = dataItem.InnerDataObject as ISpectrum;
                            // fileResultVersion is an int, so the test passes for versions up to 3
                            // and fails from 4 on. Only spectra whose compound label is empty get
                            // a name or formula from the best combined identification hit.
                            if (fileResultVersion <= 3.01 &&
                                spectrum!=null &&spectrum.Compoundlabel == string.Empty)
                            {
                                ICombinedIDResultsPlus combinedIdResults = fXData.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                                if (combinedIdResults != null)
                                {
                                    IMergedIDHitPlus topHit = combinedIdResults.GetBest() as IMergedIDHitPlus;
                                    if (topHit != null)
                                    {
                                        m_appManager.CurrentAppCmd.SetCpdNameOrFormulaInSpectrum(spectrum, topHit, dataItem);
                                    }
                                }
                            }
                        }
                        // The cast assumes every COMPOUND item carries an ICompound; its library
                        // search hits get peak labels the same way spectra do.
                        if (dataItem.ItemType == ItemType.COMPOUND)
                        {
                            ICompound cpd = dataItem.DataObj as ICompound;
                            ISpectralLibrarySearchResult spectralLibSearchResult = cpd.ResultList.ResultOfType(typeof(ISpectralLibrarySearchResult)) as ISpectralLibrarySearchResult;
                            AssignPeakLabels(busMgrForLoadedAnalysis, spectralLibSearchResult);
                        }

                        #endregion

                        // assignColor is false here, so no color is assigned; AdjustExhibitState
                        // then aligns suppression with the analysis item, and the save-needed flag
                        // is cleared so a freshly opened file is not reported as changed.
                        AddNewDataItem(dataItem,newAnalysis.ColorCycle,addedDataFile, actions);
                        AdjustExhibitState(dataItem, actions);
                        SetSaveNeeded(dataItem,false, actions);

                        // When the hierarchy already held spectra extracted by compound, loaded
                        // anchored spectra are unanchored; the next check does the same for
                        // chromatograms when such chromatograms existed.
                        if (bExtrByCpd && dataItem.Anchored && dataItem.ItemType == ItemType.SPECTRUM)
                        {
                            dataItem.SetAnchoredFlag(false, actions);
                        }
                        if (oldExtdResFile && dataItem.Anchored && dataItem.ItemType == ItemType.CHROMATOGRAM)
                        {
                            dataItem.SetAnchoredFlag(false, actions);
                        }
                        // Progress is linear in the item index: starting at 40 with endPercent 80
                        // and 100 items, item 25 reports 40 + 25*40/100 = 50. totalDataItemCnt
                        // comes from the file and must be non-zero whenever the list has items, or
                        // the integer division throws.
                        if (updateDeviceDelays)
                        {
                            progressTracker.ReportProgress(ProgressStage.IntermediateProgress,
                                                (percentComplete + (dataItemCnt * (endPercent - percentComplete) / totalDataItemCnt)),
                                                new QualUserMessage(QualMessage.UpdatingDeviceDelaysOf_0,dataItem.Description));
                        }
                    }
                    // The analysis item is found by its remapped data source ID, and every view,
                    // not only the active one, receives it together with the file version.
                    DataItem analysisDataItem = GetDataItem(newAnalysis.DataSourceID);

                    //update the source methods(for export manager)
                    foreach (KeyValuePair<DataView, IDataView> dataViewObject in m_views)
                    {
                        dataViewObject.Value.UpdateAfterLoadingResult(analysisDataItem,fileResultVersion,actions);
                    }

                }
                catch (Exception ex)
                {
                    // Logs the exception and each inner exception, closes the analysis if
                    // AddAnalysis had already run, which also deletes the items added so far, then
                    // rethrows with the original stack. OnAnalysisClose takes again both locks
                    // held here.
                    Exception exceptionToReport = ex;
                    while (exceptionToReport != null)
                    {
                        Trace.WriteLineIf(Ts.TraceError, exceptionToReport.ToString());
                        exceptionToReport = exceptionToReport.InnerException;
                    }
                    if (addedNewAnalysis && newAnalysis != null)
                    {
                        OnAnalysisClose(newAnalysis, actions);
                    }
                    throw;//rethrow exception
                }
                #endregion
                return newAnalysis;
            }
            finally
            {
                m_analysisStoreLock.ReleaseWriterLock();
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Loads a saved differential-analysis result into an existing differential folder: reads
        /// an item count and an item list (no analysis or device-delay header, matching
        /// SaveCompareResults), maps IDs, ties the loaded items to the sample analysis at filepath
        /// and to the reference analysis, and adds the differential analysis item plus its
        /// chromatogram, EIC and differential-compound items. Returns null when no differential
        /// folder exists yet or when the file holds no differential compound. Only the data-item
        /// lock is held.
        /// </summary>
        internal DifferentialAnalysis LoadCompareResults(string filepath, IFormatter formatter, Stream stream, AppManager appManager,
                                                            AppSerializationSurrogate appSerializationSurrogate,
                                                            int fileResultVersion,
                                                            ProgressTracker progressTracker,
                                                            int endPercent,
                                                            ActionItemCollection actions)
        {       
            m_dataItemStoreLock.AcquireWriterLock();
            Boolean addedNewAnalysis = false;
            Analysis sampleD = null;
            // Set only when this call opened the reference file itself, so a failure closes that
            // reference but never one that was already open.
            Boolean openedReference = false;
            try
            {
                DataItemQueryBuilder query = new DataItemQueryBuilder();
                query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, ItemGroup.DIFFERENTIALANALYSIS);
                query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.DATAFOLDER);
                // The first matching folder receives the loaded differential compounds through the
                // ID map below.
                DataItem[] differentialAnalysisItem_existing = QueryForDataItems(query);
                if (differentialAnalysisItem_existing == null || differentialAnalysisItem_existing.Length == 0)
                    return null;

                #region serialization of a subtree
                progressTracker.ReportProgress(ProgressStage.IntermediateProgress,
                                                progressTracker.PercentComplete,
                                                new QualUserMessage(QualMessage.ReadingResults));

                DifferentialAnalysis difAnalysis = null;
                // Load analysis

                Hashtable hash = new Hashtable();

                try
                {
                    int totalDataItemCnt = (Int32)formatter.Deserialize(stream);
                    appSerializationSurrogate.TotalDataItems = totalDataItemCnt;

                    List<DataItem> loadedDataItems = (List<DataItem>)formatter.Deserialize(stream);
                    DataItem[] dataItems = loadedDataItems.ToArray();
                    if (dataItems == null)
                    {
                        throw new InvalidDataException("List of dataitems not found in file");
                    }
                    // Same remapping as LoadResults: each loaded ID gets a fresh one, and a
                    // repeated ID in the file makes Hashtable.Add throw.
                    for (int dataItemCnt = 0; dataItemCnt < dataItems.Length; dataItemCnt++)
                    {
                        // remap all IDs in Chromatagrams to their corresponding data items
                        hash.Add(dataItems[dataItemCnt].ItemID, GenerateDataItemID());
                    }

                    //tobe added with new existing in the hierarchy
                    IEnumerable<DataItem> differnceAnalysis = from x in dataItems where x.InnerDataObject as DifferentialCompound != null select x;

                    if (differnceAnalysis == null || differnceAnalysis.FirstOrDefault() == null)
                        return null;

                    // The differential compounds' data source is mapped to the existing folder's
                    // ItemID rather than to a fresh ID, so they attach to the folder already in
                    // the hierarchy.
                    int differentialAnalysisItem_newId = differnceAnalysis.First().DataSourceID;
                    hash.Add(differentialAnalysisItem_newId, differentialAnalysisItem_existing[0].ItemID);

                    // Chromatograms of the base analysis are mapped below onto the sample
                    // analysis, those of the compare analysis onto the reference analysis.
                    IEnumerable<DataItem> dtBaseAnalysis_new = from y in dataItems
                                                               where y.ItemGroup == ItemGroup.BASEANALYSIS && y.ItemType == ItemType.CHROMATOGRAM
                                                               select y;
                    if (dtBaseAnalysis_new == null)
                        return null;


                    IEnumerable<DataItem> dtCompareAnalysis = from y in dataItems
                                                              where y.ItemGroup == ItemGroup.COMPAREANALYSIS && y.ItemType == ItemType.CHROMATOGRAM
                                                              select y;
                    if (dtCompareAnalysis == null)
                        return null;
                    // The sample analysis is looked up among open analyses by filepath; if it is
                    // not open this yields null and the mapping below fails.
                    Analysis sampleA = GetAnalysis(filepath);

                    IEnumerable<DataItem> referenceDataItem = from y in dataItems where y.ItemType == ItemType.DIFFERENTIALANALYSIS select y;
                    if (referenceDataItem == null)
                        return null;

                    difAnalysis = referenceDataItem.FirstOrDefault().InnerDataObject as DifferentialAnalysis;
                    // An unopened reference file is opened and given first results; when it is
                    // already open, the existing analysis is reused.
                    if (!IsAnalysisOpen(difAnalysis.ReferenceFilePath))
                    {
                        AppBusinessManager referenceBusinessManager = m_appManager.CurrentAppCmd.OpenDataFile(difAnalysis.ReferenceFilePath,
                                                      20,
                                                      30,
                                                      actions);

                        sampleD = m_appManager.CurrentAppCmd.AutoGenerateFirstResults(difAnalysis.ReferenceFilePath,referenceBusinessManager, true, actions);
                        openedReference = true;
                    }
                    else
                    {
                        sampleD = GetAnalysis(difAnalysis.ReferenceFilePath);
                    }


                    // Only the DataSourceID of the first base and of the first compare
                    // chromatogram gets a map entry.
                    if (dtBaseAnalysis_new.Count() > 0)
                        hash.Add(dtBaseAnalysis_new.FirstOrDefault().DataSourceID, sampleA.DataSourceID);

                    if (dtCompareAnalysis.Count() > 0)
                        hash.Add(dtCompareAnalysis.FirstOrDefault().DataSourceID, sampleD.DataSourceID);

                    for (int dataItemCnt = 0; dataItemCnt < dataItems.Length; dataItemCnt++)
                    {
                        DataItem dataItem = dataItems[dataItemCnt];
                        //Remap currentview for lazy loading
                        dataItem.ActiveDataView = m_activeView;

                        // after remapping the reference in the chromatagram we should start using the dataSourceIDs instead of the
                        // refrence .we just need the analysis referecne to get access to extractordata for lazy loading.
                        dataItem.RemapIdsAfterLoadingResults(hash);
                        dataItem.CreateNewXmlAttributes();
                    }

                    //tobe added with existing references in the hierarchy
                    difAnalysis.ReferenceDataSourceID = sampleD.DataSourceID;
                    // The differential analysis now refers to the live analyses by their current
                    // IDs and to the path being opened.
                    difAnalysis.SampleDataSourceID = sampleA.DataSourceID;
                    difAnalysis.SampleFilePath = filepath;

                    // The differential analysis item is added first, then only EIC, chromatogram
                    // and differential-compound items; other loaded item types are not added, yet
                    // every loaded item has its save-needed flag cleared. AddData assigns no
                    // colors, so saved colors are kept.
                    AddData(referenceDataItem.FirstOrDefault(),false, actions);
                    for (int dataItemCnt = 0; dataItemCnt < dataItems.Length; dataItemCnt++)
                    {
                        DataItem dataItem = dataItems[dataItemCnt];

                        if (dataItem.ItemType == ItemType.CHROMATOGRAM_EIC || dataItem.ItemType == ItemType.CHROMATOGRAM
                                                                           || dataItem.ItemType == ItemType.DIFFERENTIALCOMPOUND)
                            AddData(dataItem,false, actions);

                        SetSaveNeeded(dataItem,false, actions);
                    }
                    // Set only after all items are added; the finally block uses it to decide
                    // whether to close a reference opened by this call.
                    addedNewAnalysis = true;
                }
                catch (Exception ex)
                {
                    Exception exceptionToReport = ex;
                    while (exceptionToReport != null)
                    {
                        Trace.WriteLineIf(Ts.TraceError, exceptionToReport.ToString());
                        exceptionToReport = exceptionToReport.InnerException;
                    }
                    throw;
                }
                #endregion
                return difAnalysis;
            }
            finally
            {
                m_dataItemStoreLock.ReleaseWriterLock();
                // Runs on the exception path too, so whenever the items were not all added, a
                // reference opened by this call is closed again.
                if (!addedNewAnalysis)
                {
                    if (sampleD != null && openedReference)
                    {
                        // failed to load load diff analysis, close the reference analysis it opened
                        // has to be done after m_dataItemStoreLock released
                        OnAnalysisClose(sampleD, actions);
                    }
                }
            }
        }

        /// <summary>
        /// Saves a differential analysis item together with its direct children: an item count,
        /// then the list with the parent appended last, so three children give a count of 4.
        /// EndPercent uses the same remaining-minus-five span as SerializeDataItems, and
        /// save-needed flags are cleared only after both writes succeed.
        /// </summary>
        internal void SaveCompareResults(AppManager appManager, DataItem dtDiffAnalysis,
                                                             IFormatter formatter, Stream stream, 
                                                             AppSerializationSurrogate appSerializationSurrogate, 
                                                             ProgressTracker progressTracker, 
                                                             int completePercent,
                                                            ActionItemCollection actions)
        {
            // An empty exclusion list, so every direct child is returned.
            List<DataItem> dtcollDiffAnalysis = GetChildDataItems(dtDiffAnalysis.ItemID, new List<int>());
            
            dtcollDiffAnalysis.Add(dtDiffAnalysis);

            for (int i = 0; i < dtcollDiffAnalysis.Count; i++)
            {
                DataItem item = dtcollDiffAnalysis[i];
                item.ConvertToWeakReferenceIfPossible();
            }
            int totalCount = dtcollDiffAnalysis.Count;
            formatter.Serialize(stream, totalCount);
            appSerializationSurrogate.TotalDataItems = totalCount;
            appSerializationSurrogate.EndPercent = completePercent - 5 - progressTracker.PercentComplete;

            formatter.Serialize(stream, dtcollDiffAnalysis);

            for (int i = 0; i < dtcollDiffAnalysis.Count; i++)
            {
                DataItem item = dtcollDiffAnalysis[i] as DataItem;
                
                SetSaveNeeded(item, false, actions);

            }
           
        }

        /// <summary>
        /// Labels the peak list of each hit's library spectrum, and of its target spectrum when
        /// there is one; a null search result does nothing.
        /// </summary>
        private void AssignPeakLabels(Agilent.MassSpectrometry.AppBusinessManager busMgr, ISpectralLibrarySearchResult spectralLibSearchResult)
        {
            if (spectralLibSearchResult != null)
            {
                foreach (ISpectralLibrarySearchHit slsHit in spectralLibSearchResult.Hits)
                {
                    busMgr.LabelSpectrumPeakList(slsHit.LibrarySpectrum);

                    ISpectrum peakLabeledTgtSpectrum = slsHit.TargetSpectrum;
                    if (peakLabeledTgtSpectrum != null)
                    {
                        busMgr.LabelSpectrumPeakList(peakLabeledTgtSpectrum);
                    }
                }
            }
        }
        /// <summary>
        /// checks whether the item lies below a suppressed subtree node or belongs to a datasource that is not exhibited
        /// </summary>
        internal bool IsPartOfSupressedSubtree(DataItem dtItem)
        {
            // Walks up from the item's parent and returns true at the first ancestor that is a
            // suppress-subtree node and is suppressed. The walk stops after checking the ancestor
            // whose parent is the root, or when a parent ID has no stored item; the item itself is
            // never tested. Example: when the grandparent is a suppressed suppress-subtree node,
            // the parent is checked, then true is returned at the grandparent. Failing that, the
            // item still counts as hidden when its data source item exists and is not exhibited.
            DataItem parent = GetDataItem(dtItem.ParentID);
            while (parent != null)
            {
                if (parent.IsSupressSubtreeNode() && parent.Supress)
                {
                    return true;
                }
                if (parent.ParentID == ViewBase.RootItemId)
                {
                    break;
                }
                parent = GetDataItem(parent.ParentID);
            }
            // check datasource still exhibited.
            DataItem dataSource = GetDataItem(dtItem.DataSourceID);
            if (dataSource != null && !dataSource.Exhibit)
                return true;
            return false;
        }

        /// <summary>
        /// When the item's exhibit flag disagrees with its analysis item, the item is suppressed if
        /// the analysis is hidden and unsuppressed if it is shown. A hidden analysis ends the
        /// method there; otherwise, or when no analysis item exists, the item's state is adjusted
        /// from whether an ancestor suppresses it.
        /// </summary>
        internal void AdjustExhibitState(DataItem dataItem, ActionItemCollection actions)
        {
            //if analysis exhibit flag is different from the item's, then suppress the item accordingly.
            DataItem analysis = GetDataItem(dataItem.DataSourceID);
            if (analysis != null)
            {
                if (analysis.Exhibit != dataItem.Exhibit)
                {
                    dataItem.SetSupress(!analysis.Exhibit, actions);
                }
                if (!analysis.Exhibit)
                {
                    return;
                }
            }
            dataItem.AdjustExhibitState(IsPartOfSupressedSubtree(dataItem), actions);
        }

        /// <summary>
        /// The analysis item's check mark is adjusted first, with false as the suppressed argument,
        /// then the item's own from its ancestors' suppression.
        /// </summary>
        internal void AdjustCheckMarkState(DataItem dataItem, ActionItemCollection actions)
        {
            DataItem parentAnalysis = GetDataItem(dataItem.DataSourceID);
            if (parentAnalysis != null)
            {
                parentAnalysis.AdjustCheckMarkState(false, actions);
            }
            dataItem.AdjustCheckMarkState(IsPartOfSupressedSubtree(dataItem), actions);
        }

        /// <summary>
        /// Read without a lock, so a caller during SetActiveView may see the old view.
        /// </summary>
        internal DataView ActiveView 
        {
            get
            {
                return m_activeView;
            }
        }

        /// <summary>
        /// Every stored item is given the new view before the field changes, all under the writer
        /// lock, so readers that take the lock never see items and field out of step.
        /// </summary>
        internal void SetActiveView(DataView activeView)
        {
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                IDictionaryEnumerator dataItemEnumerator = m_DataItemStore.GetEnumerator();
                dataItemEnumerator.Reset();
                while (dataItemEnumerator.MoveNext())
                {
                    DataItem dataItem = dataItemEnumerator.Value as DataItem;
                    dataItem.ActiveDataView = activeView;
                }
                m_activeView = activeView;
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        #endregion public methods

   

        /// <summary>
        /// This event is fired when we get a notification that
        /// the current Pset was changed (user made some changes through dialog to some parameters).
        /// </summary>
        public event UpdatedDataItemsEventHandler UpdatedDataItems;

        /// <summary>
        /// Get notification that current pset was changed,
        /// then this will find all the settings items associated with this usage key and apply the settings.
        /// </summary>
        private void OnCurrentPSetValueChange(object sender, ValueChangeEventArgs args)
        {
            // Finds settings items whose SettingsUsageKey attribute contains the changed key and
            // reads the current set from the first one. For keys of the application settings
            // method, every matching item's state is re-evaluated and UpdatedDataItems fires
            // synchronously only if that recorded actions. For other keys, the set is pushed to
            // the method only when the method's set differs, so an already applied value causes no
            // further update. The library and compound-database paths are then kept in step;
            // nothing happens when no item matches.
            string usageKey = args.UsageKey;
            DataItemQueryBuilder q = new DataItemQueryBuilder();
            q.AddCondition(DataItemXMLAttrs.SettingsUsageKey, CompareOptions.Contains, usageKey);

            DataItem[] items = QueryForDataItems(q);
            if (items.Length > 0)
            {
                SettingsEditorItem sei = items[0].DataObj as SettingsEditorItem;
                if (sei == null) return;

                IParameterSet iiCurrPSet = sei[usageKey].CurrentPSet;

                if (m_appManager.QualAppSettingsMethod.ContainsUsageKey(usageKey))
                {
                    ActionItemCollection actions = new ActionItemCollection(false);
                    for (int i = 0; i < items.Length; ++i)
                    {
                        SetSettingsEditorItemState(items[i], usageKey, actions);
                    }
                    if (actions.Count > 0)
                    {
                        EventHelper.FireEventSynchronously(UpdatedDataItems, this, new ActionItemCollEventArgs(actions));
                    }
                }
                else
                {
                    bool bNotCloned = false;
                    IParameterSet methodPSet = m_appManager.GetMethodPset(iiCurrPSet.UsageKey, bNotCloned);
                    if (!methodPSet.Equals(iiCurrPSet))
                    {
                        OnCurrentPSetValueChange_SetPSet(iiCurrPSet);
                    }
                }

                UpdateDbSearchPathSettings(usageKey);
            }
        }

        // Update Database Search Parameter Set setting or Library Entry Search Parameteter Set setting
        // when the user changes the library search path setting
        private void UpdateDbSearchPathSettings(string usageKey)
        {
            // Keeps two method sets in step. A library-selection change that applies to search and
            // names a path recognized as a compound database copies that path into the
            // compound-database set; a compound-database change whose path no longer matches the
            // library path turns ApplyToSearchDb off. Either change is applied by invoking a
            // CmdSetParameters described with the changed set's name; other keys do nothing.
            IParameterSet changedPset = null;
            bool bNotCloned = false;

            if (usageKey == QualDAMethod.ParamKeyLibrarySelection)
            {   
                PSetLibrarySelection psetLibSelection = (PSetLibrarySelection)m_appManager.GetMethodPset(usageKey, bNotCloned);
                if (psetLibSelection.ApplyToSearchDb && !string.IsNullOrEmpty(psetLibSelection.SpectralLibraryPath))
                {
                    LibrarySearchType libType = SpectralLibrarySearch.WhichLibrarySearch(psetLibSelection.SpectralLibraryPath);
                    if (libType == LibrarySearchType.CpdDatabase)
                    {
                        PSetCpdDatabase psetCpdDb = (PSetCpdDatabase)m_appManager.GetMethodPset(QualDAMethod.ParamKeyCpdDBLocation, false);
                        psetCpdDb.DatabasePath = psetLibSelection.SpectralLibraryPath;
                        changedPset = psetCpdDb;
                    }
                }
            }
            else if (usageKey == QualDAMethod.ParamKeyCpdDBLocation)
            {
                PSetLibrarySelection psetLibSelection = (PSetLibrarySelection)m_appManager.GetMethodPset(QualDAMethod.ParamKeyLibrarySelection, bNotCloned);
                PSetCpdDatabase psetCpdDb = (PSetCpdDatabase)m_appManager.GetMethodPset(usageKey, bNotCloned);
                if (psetLibSelection.SpectralLibraryPath != psetCpdDb.DatabasePath)
                {
                    psetLibSelection.ApplyToSearchDb = false;
                    changedPset = psetLibSelection;
                }
            }

            if (changedPset != null)
            {
                IParameterSet[] psets = new IParameterSet[1] { changedPset };
                CmdSetParameters cmd = new CmdSetParameters(m_appManager, psets);
                QualUserMessage qUserMessage = new QualUserMessage(QualMessage.MethodPset_0_Changed, changedPset.DisplayName);
                cmd.Description = qUserMessage.Message;
                m_appManager.Invoke(cmd);
            }
        }

        /// <summary>
        /// With no current command, a dedicated command is invoked with event raising on so the
        /// change is still handled; otherwise the set is applied through the current command, with
        /// its generated actions as the collection.
        /// </summary>
        private void OnCurrentPSetValueChange_SetPSet(IParameterSet currPSet)
        {
            if (m_appManager.CurrentAppCmd==null)
            {
                // when there is no current analysis, then main method psets won't change.
                // but we still need to do some things, so let's call a special case cmd.

                CmdOnPSetValueChangeEvent cmd = new CmdOnPSetValueChangeEvent(m_appManager, currPSet);
                cmd.RaiseEvents = true;
                // desc
                QualUserMessage qUserMessage = new QualUserMessage(QualMessage.MethodPset_0_Changed, currPSet.DisplayName);
                cmd.Description = qUserMessage.Message;
                m_appManager.Invoke(cmd);
                return;
            }
            bool bActionsAreSet = false;
            m_appManager.SetParameterSet(currPSet,bActionsAreSet,
                                        m_appManager.CurrentAppCmd,
                                        m_appManager.CurrentAppCmd.GeneratedActions);
        }
        /// <summary>
        /// Hooks the current set of every reference the editor holds; each hook replaces any
        /// earlier one for the same usage key.
        /// </summary>
        internal void SubscribeToPSetValueChangeEvent(SettingsEditorItem settings)
        {
            IDictionaryEnumerator iter = settings.GetEnumerator();
            iter.Reset();
            while (iter.MoveNext())
            {
                PSetReferences psetRef = (PSetReferences)iter.Value;
                SubscribeToPSetValueChangeEvent(psetRef.CurrentPSet);
            }
        }

        /// <summary>
        /// Unhooks by usage key, so the set released is whichever one is recorded for that key,
        /// which may be another instance than the editor's.
        /// </summary>
        internal void UnSubscribePSetValueChangeEvent(SettingsEditorItem settings)
        {
            IDictionaryEnumerator iter = settings.GetEnumerator();
            iter.Reset();
            while (iter.MoveNext())
            {
                PSetReferences psetRef = (PSetReferences)iter.Value;
                UnsubscribePSetValueChangeEvent(psetRef.CurrentPSet);
            }
        }

        private void SubscribeToPSetValueChangeEvent(IParameterSet pset)
        {
            // Unhooking first keeps one handler per key and keeps Dictionary.Add below from
            // throwing on a key already present.
            UnsubscribePSetValueChangeEvent(pset);
            pset.ValueChangedEvent += new ValueChangeEventHandler(OnCurrentPSetValueChange);
            m_currentlySubscribedPsets.Add(pset.UsageKey, pset);
        }

        /// <summary>
        /// The handler is removed from the recorded instance rather than from the argument, so
        /// passing a newer set with the same key still releases the older one.
        /// </summary>
        private void UnsubscribePSetValueChangeEvent(IParameterSet pset)
        {
            if (m_currentlySubscribedPsets.ContainsKey(pset.UsageKey))
            {
                IParameterSet currentPset = m_currentlySubscribedPsets[pset.UsageKey];
                currentPset.ValueChangedEvent -= new ValueChangeEventHandler(OnCurrentPSetValueChange);
                m_currentlySubscribedPsets.Remove(pset.UsageKey);
            }
        }

        /// <summary>
        /// An analysis counts as open when GetAnalysis finds it by path.
        /// </summary>
        internal Boolean IsAnalysisOpen(string analysisDirPath)
        {
            Analysis analysis = GetAnalysis(analysisDirPath);

            if (analysis == null)
                return false;


            return true;
        }

        /// <summary>
        /// Linear scan over open analyses comparing paths case-insensitively through ToLower;
        /// returns null when none matches, and a null argument makes ToLower throw.
        /// </summary>
        internal  Analysis GetAnalysis(string analysisDirPath)
        {
            m_analysisStoreLock.AcquireReaderLock();
            try
            {
                IDictionaryEnumerator analysisEnumerator = m_AnalysisStore.GetEnumerator();
                analysisEnumerator.Reset();
                while (analysisEnumerator.MoveNext())
                {
                    Analysis analysis = analysisEnumerator.Value as Analysis;
                    if (analysis.FilePath.ToLower() == analysisDirPath.ToLower())
                    {
                        return analysis;
                    }
                }
                return null;
            }
            finally
            {
                m_analysisStoreLock.ReleaseReaderLock();
            }
        }

        internal AppManager AppManager
        {
            get { return m_appManager; }
        }

        #region public and internal methods for database access

        /// <summary>
        /// Clears analyses under the analysis lock, then under the data lock resets the ID counter,
        /// rebuilds both views, selects the analysis view, clears items and lets each view
        /// initialize; the two locks are taken one after the other, never together. The open-file
        /// list and parameter-set subscriptions are not touched here.
        /// </summary>
        internal void Initialize(ActionItemCollection actions)
        {
            
            m_analysisStoreLock.AcquireWriterLock();
            try
            {
                m_AnalysisStore.Clear();
            }
            finally
            {
                m_analysisStoreLock.ReleaseWriterLock();
            }
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                m_DataItemIDCounter = 1;
                m_views = new Dictionary<DataView, IDataView>();
                m_views.Add(DataView.Analysis, new ViewAnalysisCentric());
                m_views.Add(DataView.Data, new ViewDataCentric());
                m_activeView = DataView.Analysis;
               
                m_DataItemStore.Clear();
                foreach (KeyValuePair<DataView, IDataView> kp in m_views)
                {
                    kp.Value.InitializeDataView(this,actions);

                }
            }
            finally
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        /// <summary>
        /// The result comes from the active view, so one ID can give different subtrees in the
        /// analysis and data views; the optional list names IDs for the view to leave out.
        /// </summary>
        public List<DataItem> GetSubtreeDataItems(Int32 iParentID,List<Int32> subtreeToExclude = null)
        {
            m_dataItemStoreLock.AcquireReaderLock();
            try
            {
                return m_views[m_activeView].GetSubtreeDataItems(iParentID, subtreeToExclude);
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseReaderLock();
            }
        }
        /// <summary>
        /// This method provides a list of all dataitems in the hierarchy which are the immediate children of the parent specified (iParentID)
        /// </summary>
        /// <param name="iParentID">an ID of any node in the hierarchy</param>
        /// <param name="childrenToExclude">an ID of the child that should be excluded</param>
        /// <returns>a list of DataItem Views which are the chidren of the item with iParentID in the hierarchy</returns>
        public List<DataItem> GetChildDataItems(Int32 iParentID,List<Int32> childrenToExclude = null)
        {
            // Delegates to the active view under the reader lock, so the list reflects the view
            // selected at call time.
            m_dataItemStoreLock.AcquireReaderLock();
            try
            {
                return m_views[m_activeView].GetChildDataItems(iParentID, childrenToExclude);
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseReaderLock();
            }
        }




        /// <summary>
        /// This method allows us to determine whether the item with the given id has any children or not
        /// </summary>
        /// <param name="parentId">and id of any node in the heirarchy</param>
        /// <returns>a boolean to indicate if it has dataitems below in the hierarchy</returns>
        public Boolean HasChildren(Int32 parentId)
        {
            // Answered by the active view, like the child and subtree queries.
            m_dataItemStoreLock.AcquireReaderLock();
            try
            {
                return m_views[m_activeView].HasChildren(parentId);
            }
            finally
            {
                m_dataItemStoreLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Each view refreshes its own display of the item, under the data-item writer lock.
        /// </summary>
        public void RefreshViewDisplay(DataItem dtItem)
        {
            m_dataItemStoreLock.AcquireWriterLock();
            try 
            {
                foreach (KeyValuePair<DataView, IDataView> kp in m_views)
                {
                    kp.Value.SetViewSpecificDisplay(dtItem);
                }
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// This is a public interface for deleting a data item from the hierarchy
        /// </summary>
        /// <param name="dtItem">the item item that would have to be deleted</param>
        public void DeleteDataItem(DataItem dtItem,ActionItemCollection actions)
        {
            // Removes one item only: views are told first, then it leaves the store, then its
            // parent and data source are marked as needing a save. Both are looked up after the
            // removal, so deleting a data source item itself finds no data source to mark;
            // children are left in place, and a settings editor carried by the item is unhooked. A
            // null item returns after the lock is taken, and the finally block releases it.
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                if (dtItem == null)
                    return;
                
                Int32 parentId = dtItem.ParentID;
                Int32 dataSourceId = dtItem.DataSourceID;
                dtItem.ConvertToWeakReferenceIfPossible();
                foreach (KeyValuePair<DataView, IDataView> kp in m_views)
                {
                    kp.Value.DataDeleted(dtItem);
                }
               
                m_DataItemStore.Remove(dtItem.ItemID);//key

                DataItem parent = GetDataItem(parentId);
                if (parent != null)
                    SetSaveNeeded(parent, true,actions);
                DataItem datasource = GetDataItem(dataSourceId);
                if (datasource != null)
                    SetSaveNeeded(datasource, true, actions);

                SettingsEditorItem seditor = dtItem.DataObj as SettingsEditorItem;
                if (seditor != null)
                    UnSubscribePSetValueChangeEvent(seditor);
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        /// <summary>
        /// Results come from the active view under the reader lock.
        /// </summary>
        internal DataItem[] QueryForDataItems(IDataItemQueryGenerator queryGenerator)
        {
            m_dataItemStoreLock.AcquireReaderLock();
            try
            {
                return m_views[m_activeView].QueryForDataItems(queryGenerator);
            }
            finally
            {
                m_dataItemStoreLock.ReleaseReaderLock();
            }
        }
        /// <summary>
        /// Hashtable.Add throws ArgumentException for an ItemID already stored, before any view is
        /// told, so a duplicate leaves the views unchanged. Each view receives the parent the item
        /// has in that view, then the addition is recorded in actions.
        /// </summary>
        public void AddData(DataItem dataItem, Boolean undoOperation, ActionItemCollection actions)
        {
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                if (dataItem == null)
                {
                    throw new ArgumentNullException("dataItem");
                }
                m_DataItemStore.Add(dataItem.ItemID, dataItem);
                foreach (KeyValuePair<DataView, IDataView> kp in m_views)
                {
                    kp.Value.DataAdded(dataItem.Parents[kp.Key], dataItem, undoOperation);
                }
                actions.DataItemAdded(dataItem);
            }
            finally
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        /// <summary>
        /// Clearing touches only the item; setting also marks its data source. Example: marking a
        /// chromatogram marks it and its analysis item, while clearing after a save leaves the
        /// analysis flag alone.
        /// </summary>
        internal void SetSaveNeeded(DataItem dtItem, Boolean saveNeeded,ActionItemCollection actions)
        {
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                dtItem.SetSaveNeeded(saveNeeded, actions);
                if (saveNeeded == false)
                    return;
                DataItem dataSource = GetDataItem(dtItem.DataSourceID);
                if (dataSource != null)
                {
                    dataSource.SetSaveNeeded(true, actions);
                }

            }
            finally
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        /// <summary>
        /// Picks a line definition from item type and group. Data folders and the root get a
        /// default line. Otherwise a cycle is chosen: the common cycle for analyses, differential
        /// analyses and EICs, and for other items their analysis's cycle, falling back to the
        /// common one; with no cycle a default line is used. colorByPlots is read from application
        /// settings only when the caller passes none and the spectra branch needs it.
        /// </summary>
        internal void AssignColor(DataItem dtItem, ActionItemCollection actions,PSetColorByPlotsCollection colorByPlots = null)
        {
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                if (dtItem.ItemType == ItemType.DATAFOLDER ||
                    dtItem.ItemType == ItemType.ROOT)
                {
                    LineDefinition lineDef = new LineDefinition();
                    dtItem.SetDisplayColor(lineDef, actions);                    
                    return;
                }
                LineCycle lineCycle = null;
                if (dtItem.ItemType == ItemType.ANALYSIS)
                {
                    lineCycle = m_appManager.CommonColorCycle;
                }
                else if (dtItem.ItemType == ItemType.DIFFERENTIALANALYSIS ||
                    dtItem.ItemType == ItemType.CHROMATOGRAM_EIC 
                    )
                {
                    lineCycle = m_appManager.CommonColorCycle;
                }
                else
                {
                    // Items of no analysis (the data view's categories) take the common cycle, as
                    // in CreateDataItem.
                    Analysis analysis = m_AnalysisStore[dtItem.DataSourceID] as Analysis;
                    lineCycle = analysis != null ? analysis.ColorCycle : m_appManager.CommonColorCycle;
                }
                if (lineCycle == null)
                {
                    dtItem.SetDisplayColor(new LineDefinition(), actions);
                }
                else
                {
                    // Analysis items are created in the DATAFOLDER group, so they take the color
                    // held by their Analysis data object.
                    if (dtItem.ItemGroup == ItemGroup.DATAFOLDER)
                    {
                        Analysis analysis = dtItem.DataObj as Analysis;
                        dtItem.SetDisplayColor(analysis.Color, actions);
                        return;
                    }

                    if (dtItem.ItemGroup == ItemGroup.BACKGROUNDFOLDER)
                    {
                        dtItem.SetDisplayColor(lineCycle.PSetLineDefinitions.BackgroundSpectrumLineDefinition, actions);
                        return;
                    }

                    // Looked up here because the spectra, chromatogram and compound branches copy
                    // the parent's line; a parent missing from the store makes those branches
                    // throw.
                    DataItem parentDataItem = GetDataItem(dtItem.ParentID);

                    if (dtItem.ItemGroup == ItemGroup.CHROMATOGRAM ||
                        dtItem.ItemGroup == ItemGroup.SPECTRA
                        )
                    {
                        
                        // Spectra and chromatograms in the spectra group follow the application
                        // color mode: Datafile or None copies the parent's line, other modes use
                        // the color-by-plots setting.
                        if (dtItem.ItemGroup == ItemGroup.SPECTRA) 
                        {
                            if (dtItem.ItemType == ItemType.SPECTRUM ||
                                dtItem.ItemType == ItemType.CHROMATOGRAM)
                            {
                                if (m_appManager.AppColorMode == AppColorMode.Datafile || 
                                    m_appManager.AppColorMode == AppColorMode.None)
                                {
                                    dtItem.SetDisplayColor(parentDataItem.DisplayPreferences.LineDefinition, actions);
                                    return;
                                }
                                if(colorByPlots==null)
                                {
                                    colorByPlots = m_appManager[QualAppSettingsMethod.ParamKeyColorByPlots] as PSetColorByPlotsCollection;
                                }
                               
                                // A summation chromatogram takes the next color in sequence;
                                // others take the color configured for their chromatogram type
                                // name, or the parent's line when none is configured.
                                if (dtItem.ItemType == ItemType.CHROMATOGRAM)
                                {
                                    IChromatogram chromatogram = dtItem.InnerDataObject as IChromatogram;
                                    IChromDescription chromDescription = chromatogram.Description;
                                    if (chromDescription.ChromSubType == ChromSubType.Summation)
                                    {
                                        dtItem.SetDisplayColor(colorByPlots.GetNextColor(),actions);
                                        return;
                                    }
                                    ILineDefinition ld = null;
                                    if (colorByPlots.GetItemColor(BaseUtilities.GetEnumString(chromDescription.ChromType, true), ref ld))
                                    {
                                         dtItem.SetDisplayColor(ld, actions);
                                         return;
                                    }
                                     dtItem.SetDisplayColor(parentDataItem.DisplayPreferences.LineDefinition, actions);
                                     return;
                                }
                                if(dtItem.ItemType == ItemType.SPECTRUM)
                                {
                                    ISpectrum fxdata = dtItem.InnerDataObject as ISpectrum;
                                    ILineDefinition ld = null;
                                    IMassSpecDescription mdesc = (dtItem.InnerDataObject as IMassSpectrum).Description;
                                    //MS spectrum summation
                                    if (mdesc.MSDetails.MSStage == 2)
                                    {
                                        // MS2 spectra of the extracted MS/MS or MS/MS type follow
                                        // the same rule as chromatograms: summation gets the next
                                        // color, then the configured color for the spectrum type,
                                        // then the parent's line. Other MS2 spectra take the next
                                        // color.
                                        if (mdesc.SpecType == SpecType.ExtractedMsMs ||
                                            mdesc.SpecType == SpecType.MsMsSpectrum)
                                        {
                                            if (mdesc.SpecSubType == SpecSubType.Summation)
                                            {
                                                dtItem.SetDisplayColor(colorByPlots.GetNextColor(),actions);
                                                return;
                                            }

                                            if (colorByPlots.GetItemColor(BaseUtilities.GetEnumString(mdesc.SpecType, true), ref ld))
                                            {
                                                dtItem.SetDisplayColor(ld, actions);
                                                return;
                                            }
                                            dtItem.SetDisplayColor(parentDataItem.DisplayPreferences.LineDefinition, actions);
                                            return;
                                        }
                                        dtItem.SetDisplayColor(colorByPlots.GetNextColor(), actions);
                                        return;
                                    }
                                    // Spectra at other MS stages take the configured color for
                                    // their spectrum type or, failing that, the parent's line.
                                    if (colorByPlots.GetItemColor(BaseUtilities.GetEnumString(fxdata.Description.SpecType, true), ref ld))
                                    {
                                        dtItem.SetDisplayColor(ld, actions);
                                    }
                                    else
                                    {
                                        dtItem.SetDisplayColor(parentDataItem.DisplayPreferences.LineDefinition, actions);
                                    }
                                    return;
                                }
                                
                            }
                        }
                        // Remaining items of these groups copy the parent's line when the parent
                        // has the same item type; otherwise they take the next line of the cycle
                        // under the name of the SPECTRUM type.
                        if (parentDataItem.ItemType == dtItem.ItemType)
                        {
                            dtItem.SetDisplayColor(parentDataItem.DisplayPreferences.LineDefinition,actions);
                        }
                        else
                        {
                            dtItem.SetDisplayColor(lineCycle.NextLine(ItemType.SPECTRUM.ToString()), actions);
                        }

                    }
                    else if (dtItem.ItemGroup == ItemGroup.COMPOUND)
                    {
                        // Compound items follow the same parent rule but draw from the cycle under
                        // the CHROMATOGRAM type name.
                        if (parentDataItem.ItemType == dtItem.ItemType)
                        {
                            dtItem.SetDisplayColor(parentDataItem.DisplayPreferences.LineDefinition,actions);
                        }
                        else
                        {
                            dtItem.SetDisplayColor(lineCycle.NextLine(ItemType.CHROMATOGRAM.ToString()),actions);
                        }
                    }
                    else if (dtItem.ItemGroup == ItemGroup.TIC)
                    {
                        // TIC items take their analysis's color, so the analysis must be in the
                        // store.
                        Analysis analysis = m_AnalysisStore[dtItem.DataSourceID] as Analysis;
                        dtItem.SetDisplayColor(analysis.Color, actions);
                    }
                    else if (dtItem.ItemGroup == ItemGroup.BASEANALYSIS)
                    {
                        // Base and compare analysis items get fixed colors, blue and red;
                        // differential compounds keep their current line and every other group
                        // gets a default line.
                        LineDefinition ldTemp = new LineDefinition();
                        ldTemp.Color = Color.Blue;
                        dtItem.SetDisplayColor(ldTemp, actions);
                    }
                    else if (dtItem.ItemGroup == ItemGroup.COMPAREANALYSIS)
                    {
                        LineDefinition ldTemp = new LineDefinition();
                        ldTemp.Color = Color.Red;
                        dtItem.SetDisplayColor(ldTemp, actions);
                    }
                    else if (dtItem.ItemGroup != ItemGroup.DIFFERENTIALCOMPOUND)
                    {
                        dtItem.SetDisplayColor(new LineDefinition(), actions);
                    }
                }
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// This method is used to delete a 'leaf' DataItem. Do not use this unless you really know what you are doing.
        /// Also do not use from within an iterator, the iterator might get confused.
        /// </summary>
        /// <param name="dtItem">a leaf data item that we would like to delete</param>
        private void DeleteNode(DataItem dtItem,ActionItemCollection delActionCollection, Boolean deleteAll)
        {
            // Unless deleteAll is set, data folders and analysis items are kept, so deleting
            // upward from a leaf stops at them. A TIC spectrum is first removed from its
            // analysis's view-spectrum list, then the item is deleted and recorded in the deletion
            // collection.
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                bool bDelete = true;
                if (!deleteAll)
                {
                    // in analysis view, data folder & analysis can't be deleted from down to top 
                    if (dtItem.ItemType == ItemType.DATAFOLDER ||
                        dtItem.ItemType == ItemType.ANALYSIS)
                    {
                        bDelete = false;
                    }
                }
                if (bDelete)
                {
                    //If the Item deleted is a spectrum, it should be removed from the clip board
                    if (dtItem.ItemGroup == ItemGroup.TIC && dtItem.ItemType == ItemType.SPECTRUM)
                    {
                        Analysis analysis = m_AnalysisStore[dtItem.DataSourceID] as Analysis;
                        analysis.RemoveViewSpectrumId(dtItem.ItemID, delActionCollection);
                    }
                    DeleteDataItem(dtItem, delActionCollection);
                    delActionCollection.DataItemDeleted(dtItem);
                }
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        /// <summary>
        /// Collects the subtree from the active view and walks it from the end, deleting each item
        /// that is a leaf at the moment it is reached. Leaf status is checked during the walk, so
        /// when the list places parents before their children, a parent becomes a leaf once its
        /// children are gone and is deleted on a later step.
        /// </summary>
        internal void DeleteSubtree(DataItem dtItem, ActionItemCollection delActionCollection, Boolean deleteAll = true)
        {
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                // get all subtree data items
                List<DataItem> dataItemsToDelete = GetSubtreeDataItems(dtItem.ItemID, new List<Int32>());
                int itemCount = dataItemsToDelete.Count;
                // delete them from the last one back
                for (int i = itemCount - 1; i >= 0; --i)
                {
                    DataItem item = dataItemsToDelete[i];
                    if (item.IsLeafNode())
                    {
                        DeleteNode(item, delActionCollection, true);
                    }
                }
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        internal void OnAnalysisClose(Analysis analysis, ActionItemCollection actions)
        {
            // The view is saved before the locks are taken and switched to the analysis view for
            // the deletion, so the data source's subtree is the analysis subtree. The inner
            // finally restores the view, removes the analysis and its path, closes its data file
            // and records the close even when the deletion throws.
            DataView saveView = this.ActiveView;

            m_dataItemStoreLock.AcquireWriterLock();
            m_analysisStoreLock.AcquireWriterLock();
            try
            {
                try
                {
                    //For correction deletion and closing of analysis(bug) ,change view first.
                    SetActiveView(DataView.Analysis);
                    // get analysis datasource
                    DataItem dataSourceItem = GetDataItem(analysis.DataSourceID);

                    // Leaves are deleted with deleteAll set, so folder and analysis items in the
                    // subtree are removed as well.
                    DeleteSubtree(dataSourceItem, actions, true);
                }
                finally
                {
                    SetActiveView(saveView);
                    // List.Remove below takes out only the first matching path, so a path listed
                    // twice stays listed once.
                    m_AnalysisStore.Remove(analysis.DataSourceID);

                    //Update the list of open file names
                    m_openFilePaths.Remove(analysis.FilePath);
                    if (analysis.DataBusinessManager != null)
                    {
                        analysis.DataBusinessManager.CloseDataFile();
                    }
                    actions.ClosedAnalysis();
                }
            }
            finally 
            {
                m_analysisStoreLock.ReleaseWriterLock();
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        /// <summary>
        /// Hashtable.Add throws for a DataSourceID already registered, before the open-file list
        /// changes. The analysis lock is released before UpdateFileAbbreviations, which takes the
        /// data lock and then the analysis lock itself.
        /// </summary>
        internal void AddAnalysis(Analysis analysis,ActionItemCollection actions)
        {
            m_analysisStoreLock.AcquireWriterLock();
            try
            {
                m_AnalysisStore.Add(analysis.DataSourceID, analysis);
            }
            finally 
            {
                m_analysisStoreLock.ReleaseWriterLock();
            }
            UpdateFileAbbreviations(analysis, actions);
          
        }
        internal void OnAnalysisOpen(Analysis analysis,ActionItemCollection actions)
        {
            // CreateDataItem gives the analysis item a new ID and sets the analysis's DataSourceID
            // to it, which has to happen before AddAnalysis uses that ID as the store key. Each
            // view then sets itself up for the opened file under the data lock.
            DataItem analysisItem = CreateDataItem(DataItemCreator.DataStore, 
                                    ViewBase.ViewDeterminedParentId, 
                                    ViewBase.UnDeterminedItemId, 
                                    ItemType.ANALYSIS, 
                                    ItemGroup.DATAFOLDER, 
                                    false, 
                                    CheckMarkStatus.Checked,
                                    analysis,
                                    actions);
            AddAnalysis(analysis, actions);
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                foreach (KeyValuePair<DataView, IDataView> kp in m_views)
                {
                    kp.Value.AnalysisFileOpen(analysis, actions);
                }
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        internal DataItem CreateDataItem(DataItemCreator creator,Int32 parentID,             
                                                         Int32 dataSourceId,        
                                                          ItemType itemType,
                                                          ItemGroup itemGroup,
                                                          Boolean bHighlighted,
                                                          CheckMarkStatus markState,
                                                          Object dataObj,ActionItemCollection actions)
        {
            // Creates, stores, colors and marks a new item. For an ANALYSIS item the item is its
            // own data source: a new ID of 7 makes ItemID and DataSourceID both 7, and the
            // Analysis object gets 7 as well. The new item and its data source are marked as
            // needing a save, and a settings editor passed as data object has its parameter sets
            // hooked for change events.
            int newDataItemID = GenerateDataItemID();
            if (itemType == ItemType.ANALYSIS)
            {
                dataSourceId = newDataItemID;
                // For ANALYSIS items dataObj must be an Analysis; otherwise the cast gives null
                // and the assignment below throws.
                Analysis analysis = dataObj as Analysis;
                // for analysis types (data folders) the item is its own data source,
                // so that it can be easily returned with GetDataItem(int)
                analysis.DataSourceID = dataSourceId;
            }
            DataItem dtItem = new DataItem(parentID,
                            newDataItemID,
                            dataSourceId,
                            itemType,
                            itemGroup,
                            bHighlighted,
                            markState,
                            dataObj);
            dtItem.Creator = creator;
            dtItem.ActiveDataView = m_activeView;
            LineCycle lineCycle = null;
            if (m_AnalysisStore.Contains(dtItem.DataSourceID))
            {
                Analysis analysis = m_AnalysisStore[dtItem.DataSourceID] as Analysis;
                if (analysis != null)
                    lineCycle = analysis.ColorCycle;
            }
            else
            {
                lineCycle = m_appManager.CommonColorCycle;
            }
            AddNewDataItem(dtItem,lineCycle, true,actions);
            SetSaveNeeded(dtItem, true,actions);

            SettingsEditorItem seditor= dataObj as SettingsEditorItem;
            if (seditor!=null)
                SubscribeToPSetValueChangeEvent(seditor);
            return dtItem;

        }
        /// <summary>
        /// With assignColor false, AssignColor is skipped entirely; result loading passes false to
        /// keep saved colors.
        /// </summary>
        private void AddNewDataItem(DataItem newDataItem, LineCycle appColors,Boolean assignColor, ActionItemCollection actions)
        {
            AddData(newDataItem, false,actions);         
            if (assignColor)
            {
                AssignColor(newDataItem,actions);
            }
        }
        /// <summary>
        /// Returns null for an unknown ID, since the Hashtable indexer yields null for a missing
        /// key.
        /// </summary>
        public DataItem GetDataItem(Int32 iDataItemId)
        {
            m_dataItemStoreLock.AcquireReaderLock();
            try
            {
                return m_DataItemStore[iDataItemId] as DataItem;
            }   
            finally 
            {
                m_dataItemStoreLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// search sesstings editor items, while doing method edits
        /// </summary>
        internal void SetParameterSet(IParameterSet psetCurrent, IParameterSet psetOriginal, Boolean updatePsetRefs,ActionItemCollection actions)
        {
            // Checks that both sets are present, that the current one has a usage key and that
            // both keys match, then clones each once. With updatePsetRefs, every settings item
            // whose usage-key attribute contains the key gets a new reference pair pointing at
            // those same two clones, recorded as a data-object update, and the current clone is
            // hooked for change events, each repeat hook replacing the last for that key. Every
            // matching item then has its validation state recomputed for the key.
            m_dataItemStoreLock.AcquireWriterLock();
            try
            {
                if (psetCurrent == null || psetOriginal == null)
                {
                    throw new ArgumentNullException("psetToset is null");
                }
                if (psetCurrent.UsageKey.Length <= 0)
                {
                    throw new ArgumentException("psettoset should have a valid usagekey set");
                }
                if (psetOriginal.UsageKey != psetCurrent.UsageKey)
                {
                    throw new ArgumentException("current original usage keys dont match");
                }
                DataItemQueryBuilder q = new DataItemQueryBuilder();
                q.AddCondition(DataItemXMLAttrs.SettingsUsageKey, CompareOptions.Contains, psetCurrent.UsageKey);
                IParameterSet OriginalPSetClone = psetOriginal.Clone() as IParameterSet;
                IParameterSet CurrentPSetClone = psetCurrent.Clone() as IParameterSet;
                DataItem[] items = QueryForDataItems(q);
                // now loop through all the dataitems that have pSettingsEditor in it. (since the pset is part of the pset editor.
                for (int itmCount = 0; itmCount < items.Length; itmCount++)
                {
                    SettingsEditorItem sei = items[itmCount].DataObj as SettingsEditorItem;
                    if (sei != null)
                    {
                        if (updatePsetRefs)
                        {
                            PSetReferences psetReferences = new PSetReferences();
                            psetReferences.CurrentPSet = CurrentPSetClone;
                            psetReferences.OriginalPSet = OriginalPSetClone;

                            SubscribeToPSetValueChangeEvent(CurrentPSetClone);
                            DataActionItem da1 = actions.StartDataItemUpdate(DataAction.DataObject, items[itmCount]);
                            sei[psetCurrent.UsageKey] = psetReferences;
                            actions.EndDataItemUpdate(da1);
                        }
                        // set the validation status. It also updates the ahchored flag and saveNeeded flag, if required.
                        SetSettingsEditorItemState(items[itmCount],psetCurrent.UsageKey, actions);
                    }
                }
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }


        /// <summary>
        /// Re-evaluates state for each usage key the editor lists; keys are trimmed before lookup,
        /// so surrounding spaces in the listed names do not affect it.
        /// </summary>
        internal void SetSettingsEditorItemState(DataItem settingsDataItem,ActionItemCollection actions)
        {
            SettingsEditorItem sei = settingsDataItem.DataObj as SettingsEditorItem;
            if (sei == null)
            {
                return;
            }
            foreach (String usageKey in sei.PSetUseKeyNames)
            {
                String newUsageKey = usageKey.Trim();
                SetSettingsEditorItemState(settingsDataItem,newUsageKey, actions);
            }
        }
        /// <summary>
        /// This is repsonsible for setting the state of the dataitem to one of the following
        /// a)Valid
        /// b)Valid And Not Anchored
        /// c)Invalid
        /// </summary>
        /// <param name="settingsDataItem">the settings dataitem whose state would be determined</param>
        private void SetSettingsEditorItemState(DataItem settingsDataItem,string changePsetUsageKey,ActionItemCollection actions)
        {
            // Works only on keys that belong to the original method. psetsAreConsistent is true
            // when the current set differs from the original, and then a Valid item becomes
            // Anchored. A current set that fails Validate makes the item Invalid. Otherwise, if
            // the status read at the start was not Valid, all method sets the editor holds decide:
            // all valid and all unchanged gives Valid, all valid with any change gives Anchored,
            // any invalid gives Invalid.
            m_dataItemStoreLock.AcquireWriterLock();
            try 
            {
                SettingsEditorItem sei = settingsDataItem.DataObj as SettingsEditorItem;
                if (sei == null)
                {
                    return;
                }

                IParameterSet psetCurrent = sei[changePsetUsageKey].CurrentPSet;
                IParameterSet psetOriginal = sei[changePsetUsageKey].OriginalPSet;
                Boolean psetsAreConsistent = !psetOriginal.Equals(psetCurrent);

                if (!m_appManager.QualDAMethodOriginal.ContainsUsageKey(psetOriginal.UsageKey))
                {
                    //If  a PSet is not part of the method then we dont have to worry about validation / anchoring etc. 
                    return;
                }

                //Get the validation status of the Params Dataitem before changing it
                ValidationStatus currValidationStatus = settingsDataItem.DisplayPreferences.ValidationStatus;

                // Check for the anchoring related conditions:
                // a change detected in the p-set resets a valid item to anchored.

                if (psetsAreConsistent)
                {
                    if (currValidationStatus == ValidationStatus.Valid)
                    {
                        settingsDataItem.SetValidationStatus(ValidationStatus.Anchored, actions);
                    }
                }

                // Check for the validation
                if (!psetCurrent.Validate())
                {
                    settingsDataItem.SetValidationStatus(ValidationStatus.Invalid,actions);
                }
                else // Now lets check if validation needs to change.
                {
                    // The status tested here was read before the anchoring step, so an item that
                    // was Valid and has just become Anchored skips this recomputation. Example: an
                    // Invalid item whose sets are now valid and equal to the originals returns to
                    // Valid.
                    if (currValidationStatus != ValidationStatus.Valid)
                    {
                        Boolean isValid = true;
                        Boolean psetsAreIdentical = true;
                        // loop through all the active p-sets that the settings dataitems cares about
                        IDictionaryEnumerator psetrefEnumerator = sei.GetEnumerator();
                        psetrefEnumerator.Reset();
                        while (psetrefEnumerator.MoveNext())
                        {

                            PSetReferences psRef = (PSetReferences)psetrefEnumerator.Value;
                            if (m_appManager.QualDAMethodOriginal.ContainsUsageKey(psRef.OriginalPSet.UsageKey))
                            {
                                if (isValid)
                                    isValid = psRef.CurrentPSet.IsValid;

                                if (psetsAreIdentical)
                                    psetsAreIdentical = psRef.CurrentPSet.Equals(psRef.OriginalPSet);
                            }
                        }

                        if (isValid && psetsAreIdentical != false)
                        {
                            settingsDataItem.SetValidationStatus(ValidationStatus.Valid, actions);
                        }
                        else if (isValid && !psetsAreIdentical)
                        {
                            settingsDataItem.SetValidationStatus(ValidationStatus.Anchored, actions);
                        }
                        else
                        {
                            settingsDataItem.SetValidationStatus(ValidationStatus.Invalid, actions);
                        }
                    }
                }
            }
            finally 
            {
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Empties both tables under both locks; views, the open-file list, subscriptions and the
        /// ID counter are left as they are.
        /// </summary>
        internal void RemoveAllDataSource()
        {
            m_dataItemStoreLock.AcquireWriterLock();
            m_analysisStoreLock.AcquireWriterLock();
            try
            {
                m_DataItemStore.Clear();
                m_AnalysisStore.Clear();
            }
            finally 
            {
                m_analysisStoreLock.ReleaseWriterLock();
                m_dataItemStoreLock.ReleaseWriterLock();
            }
        }
        /// <summary>
        /// Adds the file path of the new analysis to the open file list, assigns its open order
        /// and refreshes the abbreviated names and descriptions of the open analyses.
        /// </summary>
        private void UpdateFileAbbreviations(Analysis newAnalysis,ActionItemCollection actions)
        {
            // The new path is appended and its position, counting from 1, becomes OpenOrder: the
            // third open file gets 3. Abbreviations are read back from the copied array by index,
            // so abbrNames[i] belongs to m_openFilePaths[i]; IndexOf finds the first occurrence,
            // so a repeated path shares the first entry's name. Analyses whose path is missing
            // from the list are traced and skipped.
            m_dataItemStoreLock.AcquireWriterLock();
            m_analysisStoreLock.AcquireWriterLock();
            try
            {
                m_openFilePaths.Add(newAnalysis.FilePath);
                // assign its openorder
                newAnalysis.OpenOrder = m_openFilePaths.Count;

                string[] abbrNames = m_openFilePaths.ToArray();
                CoreUtilities.GetAbbreviatedFilesNames(abbrNames);

                // update open analysises' abbr. name
                IDictionaryEnumerator iter = m_AnalysisStore.GetEnumerator();
                iter.Reset();
                while (iter.MoveNext())
                {
                    Boolean bDeityChanged = false;
                    Analysis analysis = iter.Value as Analysis;
                    int findPos = m_openFilePaths.IndexOf(analysis.FilePath);
                    if (findPos < 0 || findPos >= m_openFilePaths.Count)
                    {
                        string message = "Analysis " + analysis.FilePath + " not found in file path list";
                        System.Diagnostics.Trace.WriteLineIf(Ts.TraceWarning, message);
                        continue;
                    }
                    if (analysis.AbbreviatedName != abbrNames[findPos])
                    {
                        analysis.AbbreviatedName = abbrNames[findPos];
                        bDeityChanged = true;
                    }
                    // refresh the source method items
                    DataItemQueryBuilder qmSourceMethod = new DataItemQueryBuilder();
                    // For each analysis, source-method folders are refreshed when the current
                    // method came from an analysis whose path matches this one case-insensitively.
                    qmSourceMethod.ClearConditions();
                    qmSourceMethod.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, ItemGroup.SOURCEMETHOD);
                    qmSourceMethod.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.DATAFOLDER);
                    DataItem[] existingQMethods = QueryForDataItems(qmSourceMethod);
                    for (int count = 0; count < existingQMethods.Length; count++)
                    {   
                        QualDAMethod currentMethod = m_appManager.GetCurrentQualDAMethod();
                        if (currentMethod.MethodOrigin == QualMethodOrigin.Analysis)
                        {
                            // only refresh source method
                            if (currentMethod.SourceAnalysisPath.ToLower() == analysis.FilePath.ToLower())
                            {
                                RefreshDescription(existingQMethods[count], actions);
                            }
                        }
                    }

                    // When an analysis's abbreviated name changed, every item of its data source
                    // has its description refreshed.
                    if (bDeityChanged)
                    {
                        qmSourceMethod.ClearConditions();
                        if (bDeityChanged)
                        {
                            qmSourceMethod.AddCondition(DataItemXMLAttrs.DataSourceID, CompareOptions.Equal, analysis.DataSourceID);
                            DataItem[] items = QueryForDataItems(qmSourceMethod);
                            for (int count = 0; count < items.Length; count++)
                            {
                                RefreshDescription(items[count], actions);
                            }
                        }
                    }
                }
            }
            finally
            {
                m_analysisStoreLock.ReleaseWriterLock();
                m_dataItemStoreLock.ReleaseWriterLock();
            }
       }
        public void RefreshDescription(DataItem item, ActionItemCollection actions)
        {
            // Wraps the refresh in a Description update so the change is recorded in the actions
            // collection as one description action on the item.
            DataActionItem da = actions.StartDataItemUpdate(DataAction.Description, item);
            RefreshViewDisplay(item);
            actions.EndDataItemUpdate(da);
        }
        #endregion
    }
}
