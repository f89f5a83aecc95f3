using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The application's central object: it holds the data tree (<see cref="DataHierarchy"/>),
    /// the current method, the program settings and the in-memory parameters, the modes the
    /// program is in, and runs the commands (<see cref="Invoke"/>) with their undo and redo.
    /// Commands are constructed with it and reach it as m_AppManager.
    /// </summary>
    public partial class AppManager : QualAppApplicationLogicBase, IAppState, IManageMemory, IAppManagerEvents, ICreateFXDataList
    {
        #region Fields
        private const string KeyHighMemoryThreshold = "HighMemoryThresholdInMB";
        private const string KeyConserveMemory = "ConserveMemory";
        /// <summary>The turn of the common colour cycle the analyses take their colours from.</summary>
        private const string AnalysisColorKey = "Analysis";

        private readonly QualAppSettingsMethod m_appSettingsMethod;
        private readonly QualInMemoryMethod m_qualInMemoryMethod = new QualInMemoryMethod();
        private QualDAMethod m_currentMethod = new QualDAMethod();
        private QualDAMethod m_originalMethod;
        private DataHierarchy m_dataHierarchy;

        private AppMode m_appMode = AppMode.Default;
        private AppNavigationMode m_navigationMode = AppNavigationMode.Default;
        private AppColorMode m_colorMode = AppColorMode.None;
        private AppExecutionMode m_executionMode = AppExecutionMode.Interactive;
        private MsActualsExtractionMode m_msActualsExtractionMode = MsActualsExtractionMode.DoNotExtract;
        private LineCycle m_commonColorCycle;
        private Dictionary<ItemType, INormalizationInfo> m_normalizationSettings = new Dictionary<ItemType, INormalizationInfo>();
        private IMessageReporter m_threadErrorReporter = new ThreadErrorReporter();
        private QualReportGenerator m_reportGenerator;
        private readonly ApplicationLog m_applicationLog = new ApplicationLog(100);
        private readonly int m_highMemoryThreshold;
        private readonly bool m_conserveMemory;
        private const int RecentlyUsedCapacity = 1000;
        /// <summary>The data objects in the order they were last used, the least recent first.</summary>
        private readonly LinkedList<WeakReference> m_recentlyUsed = new LinkedList<WeakReference>();
        #endregion

        #region Events
        /// <summary>Raised with the actions of every command run, undone or redone.</summary>
        public event UpdatedDataItemsEventHandler UpdatedDataItems;

        /// <summary>Raised when the memory level changes.</summary>
        public event MemoryStatusEventHandler MemoryStatusEvent;

        /// <summary>Raised with the progress the commands report.</summary>
        public event AppProgressEventHandler AppProgressEvent;
        #endregion

        #region Constructors
        /// <summary>
        /// The application logic of the main program and the headless runner, with the
        /// qualitative program settings.
        /// </summary>
        public AppManager()
            : this(new QualAppSettingsMethod())
        {
        }

        /// <summary>
        /// The application logic with the given program settings (the compare viewer has its own).
        /// </summary>
        public AppManager(QualAppSettingsMethod appSettingsMethod)
        {
            if (appSettingsMethod == null)
            {
                throw new ArgumentNullException("appSettingsMethod");
            }
            m_appSettingsMethod = appSettingsMethod;
            m_originalMethod = (QualDAMethod)m_currentMethod.Clone();
            m_highMemoryThreshold = BaseUtilities.GetAppConfigSetting<int>(KeyHighMemoryThreshold, 200);
            m_conserveMemory = BaseUtilities.GetAppConfigSetting<bool>(KeyConserveMemory, false);
            InitializeNormalizationSettings();
            m_dataHierarchy = new DataHierarchy(this, new ActionItemCollection(false));
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Starts the application: sets up the feature configuration (the instrument's, then the
        /// features the user saved), reads the program settings, loads the default method (when the
        /// method folder holds one) and empties the data tree.
        /// </summary>
        internal void InitializeApplication(ActionItemCollection actions)
        {
            QualFeatureConfig.InitializeAppFeatureConfig();
            m_appSettingsMethod.ReadMethod(m_appSettingsMethod.MethodDirectoryPath);
            // The features chosen in the Features settings take effect at the next start.
            IPSetQualFeatureConfiguration features = this[QualAppSettingsMethod.ParamKeyQualFeatureConfiguration] as IPSetQualFeatureConfiguration;
            if (features != null && features.IsFromStoredMethod)
            {
                features.UpdateAppFeatureConfiguration();
            }
            QualDAMethod method = QualDAMethod.IsDefaultMethodPresent() ? QualDAMethod.LoadDefaultMethod() : new QualDAMethod();
            m_currentMethod = method;
            m_originalMethod = (QualDAMethod)method.Clone();
            m_commonColorCycle = null;
            m_appMode = AppMode.Default;
            m_navigationMode = AppNavigationMode.Default;
            InitializeNormalizationSettings();
            ClearUndoStacks();
            m_dataHierarchy.Initialize(actions);
            m_applicationLog.Append("Application initialized with method " + method.MethodDirectoryPath);
        }

        private void InitializeNormalizationSettings()
        {
            m_normalizationSettings = new Dictionary<ItemType, INormalizationInfo>();
            m_normalizationSettings[ItemType.Chromatogram] = new NormalizationInfo();
            m_normalizationSettings[ItemType.Spectrum] = new NormalizationInfo();
            m_normalizationSettings[ItemType.Compound] = new NormalizationInfo();
        }
        #endregion

        #region Data tree
        /// <summary>The data tree of the open analyses, methods and settings.</summary>
        public DataHierarchy DataHeirarchy
        {
            get { return m_dataHierarchy; }
        }

        /// <summary>The open analyses by data source id.</summary>
        public Hashtable DataFilesTable
        {
            get { return m_dataHierarchy.AnalysisStore; }
        }

        public IDataItem[] QueryForDataItems(IDataItemQueryGenerator queryGenerator)
        {
            return m_dataHierarchy.QueryForDataItems(queryGenerator);
        }

        public List<IDataItem> GetChildDataItems(int iParentID)
        {
            return new List<IDataItem>(m_dataHierarchy.GetChildDataItems(iParentID).ToArray());
        }

        public string GetAttributeValue(int dataItemId, DataItemXMLAttrs attribute)
        {
            DataItem item = m_dataHierarchy.GetDataItem(dataItemId);
            return item == null ? null : item.GetXMLAttributeValue(attribute);
        }

        public IDataItem GetDataItem(int dataItemId)
        {
            return m_dataHierarchy.GetDataItem(dataItemId);
        }

        public Hashtable GetOpenedAnalysis()
        {
            return m_dataHierarchy.AnalysisStore;
        }

        public DataView ActiveView
        {
            get { return m_dataHierarchy.ActiveView; }
        }
        #endregion

        #region Methods and parameter sets
        /// <summary>The parameters held in memory only (extraction, print, file lists).</summary>
        public QualInMemoryMethod QualInMemoryMethod
        {
            get { return m_qualInMemoryMethod; }
        }

        /// <summary>The program settings.</summary>
        public QualAppSettingsMethod QualAppSettingsMethod
        {
            get { return m_appSettingsMethod; }
        }

        /// <summary>The current method as it was opened or last saved.</summary>
        public QualDAMethod QualDAMethodOriginal
        {
            get { return m_originalMethod; }
        }

        public QualDAMethod GetCurrentQualDAMethod()
        {
            return m_currentMethod;
        }

        public IDAMethod CurrentDAMethod
        {
            get { return m_currentMethod; }
        }

        /// <summary>
        /// Makes the method current (opened, or saved under its new name): what it holds now is
        /// what it is compared with to tell whether it changed.
        /// </summary>
        internal void SetCurrentQualDAMethod(QualDAMethod method, ActionItemCollection actions)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }
            m_currentMethod = method;
            m_originalMethod = (QualDAMethod)method.Clone();
            m_applicationLog.Append("Current method " + method.MethodDirectoryPath);
        }

        /// <summary>True when a parameter set of the current method differs from the method as opened or saved.</summary>
        public bool IsCurrentMethodDirty()
        {
            foreach (string key in m_currentMethod.UsageKeys)
            {
                if (!m_currentMethod[key].Equals(m_originalMethod[key]))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsCurrentDAMethodDirty()
        {
            return IsCurrentMethodDirty();
        }

        /// <summary>
        /// The parameter set under a usage key: the in-memory parameters', the program settings'
        /// or the current method's, whichever holds the key.
        /// </summary>
        public IParameterSet this[string usageKey]
        {
            get { return OwnerOf(usageKey)[usageKey]; }
        }

        private DAMethod OwnerOf(string usageKey)
        {
            if (m_qualInMemoryMethod.ContainsUsageKey(usageKey))
            {
                return m_qualInMemoryMethod;
            }
            if (m_appSettingsMethod.ContainsUsageKey(usageKey))
            {
                return m_appSettingsMethod;
            }
            return m_currentMethod;
        }

        /// <summary>The parameter set under the usage key when it is valid; null otherwise.</summary>
        public IParameterSet GetParameterSet(string usageKey)
        {
            IParameterSet pset = this[usageKey];
            return pset.Validate() ? pset : null;
        }

        public IParameterSet GetParameterSetNoValidate(string usageKey)
        {
            return this[usageKey];
        }

        /// <summary>
        /// The parameter set under the usage key (of the method, or of the program settings the
        /// settings dialogs also edit), or a copy of it.
        /// </summary>
        internal IParameterSet GetMethodPset(string usageKey, bool cloned)
        {
            IParameterSet pset = this[usageKey];
            return cloned ? (IParameterSet)pset.Clone() : pset;
        }

        /// <summary>Stores a parameter set under its usage key (see <see cref="SetParameterSet(IParameterSet, bool, QualCommandBase, ActionItemCollection)"/>).</summary>
        internal void SetParameterSet(IParameterSet pset, ActionItemCollection actions)
        {
            SetParameterSet(pset, true, null, actions);
        }

        /// <summary>
        /// Stores a parameter set under its usage key in the method that holds the key, and
        /// records the change for undo. A method set also updates the settings nodes of the data
        /// tree (their copies when <paramref name="updatePsetRefs"/>); a change of units,
        /// precision or annotations is applied to the open analyses.
        /// </summary>
        internal void SetParameterSet(IParameterSet pset, bool updatePsetRefs, QualCommandBase command, ActionItemCollection actions)
        {
            if (pset == null)
            {
                throw new ArgumentNullException("pset");
            }
            string key = pset.UsageKey;
            DAMethod owner = OwnerOf(key);
            IParameterSet old = owner[key];
            owner[key] = pset;
            actions.ChangedMethodPSet(old, pset);
            m_applicationLog.Append("Set parameters " + key);
            if (owner == m_currentMethod)
            {
                m_dataHierarchy.SetParameterSet(pset, m_originalMethod[key], updatePsetRefs, actions);
            }
            else if (owner == m_appSettingsMethod)
            {
                ApplyProgramSetting(key, command, actions);
            }
        }

        /// <summary>Stores a parameter set in the current method only (a temporary change a command puts back).</summary>
        internal void SetParameterSetInMethod(IParameterSet pset, ActionItemCollection actions)
        {
            IParameterSet old = m_currentMethod[pset.UsageKey];
            m_currentMethod[pset.UsageKey] = pset;
            actions.ChangedMethodPSet(old, pset);
        }
        #endregion

        #region Modes
        public AppMode CurrentAppMode
        {
            get { return m_appMode; }
        }

        public AppMode GetCurrentAppMode()
        {
            return m_appMode;
        }

        internal void SetCurrentAppMode(AppMode mode, ActionItemCollection actions)
        {
            if (mode != m_appMode)
            {
                actions.SwitchedAppMode(m_appMode);
                m_appMode = mode;
            }
        }

        public AppNavigationMode CurrentNavigationMode
        {
            get { return m_navigationMode; }
        }

        public AppNavigationMode CurrentAppNavigationMode
        {
            get { return m_navigationMode; }
        }

        internal void SetNavigationMode(AppNavigationMode mode, ActionItemCollection actions)
        {
            if (mode != m_navigationMode)
            {
                actions.ChangedNavigationMode(m_navigationMode);
                m_navigationMode = mode;
            }
        }

        public AppColorMode AppColorMode
        {
            get { return m_colorMode; }
        }

        internal void SetAppColorMode(AppColorMode mode, ActionItemCollection actions)
        {
            if (mode != m_colorMode)
            {
                actions.SwitchedColorMode(m_colorMode);
                m_colorMode = mode;
            }
        }

        /// <summary>Interactive, worklist/headless or silent; set before the application is initialized.</summary>
        public AppExecutionMode AppExecutionMode
        {
            get { return m_executionMode; }
            set { m_executionMode = value; }
        }

        public MsActualsExtractionMode CurrentMsActualExtractionMode
        {
            get { return m_msActualsExtractionMode; }
            set { m_msActualsExtractionMode = value; }
        }

        public MsActualsExtractionMode MsActualsExtractionMode
        {
            get { return m_msActualsExtractionMode; }
        }

        /// <summary>How chromatograms, spectra and compounds are normalized for display.</summary>
        public Dictionary<ItemType, INormalizationInfo> NormalizationSettings
        {
            get { return m_normalizationSettings; }
        }
        #endregion

        #region Colours
        /// <summary>The colour cycle of the data that is not coloured per analysis.</summary>
        public LineCycle CommonColorCycle
        {
            get
            {
                if (m_commonColorCycle == null)
                {
                    m_commonColorCycle = new LineCycle(this[CommonAppSettingsMethod.ParamKeyLineDefinitions] as PSetLineDefinitions);
                }
                return m_commonColorCycle;
            }
            set { m_commonColorCycle = value; }
        }

        /// <summary>
        /// Gives an analysis its colour (the next one of the common cycle when it has none yet)
        /// and the colour cycle of its data (see <see cref="SetupAnalysisColorCycle(Analysis, ILineDefinition, ActionItemCollection)"/>).
        /// </summary>
        internal void SetupAnalysisColorCycle(Analysis analysis, ActionItemCollection actions)
        {
            SetupAnalysisColorCycle(analysis, analysis.Color ?? CommonColorCycle.NextLine(AnalysisColorKey), actions);
        }

        /// <summary>
        /// Gives an analysis the colour and a colour cycle for its data: in the colour-by-analysis
        /// mode one that always gives the analysis's colour, else one over the program's line
        /// definitions. Without a colour the analysis gets the next one of the common cycle.
        /// </summary>
        internal void SetupAnalysisColorCycle(Analysis analysis, ILineDefinition color, ActionItemCollection actions)
        {
            if (color == null)
            {
                color = CommonColorCycle.NextLine(AnalysisColorKey);
            }
            if (!object.ReferenceEquals(analysis.Color, color))
            {
                analysis.SetColor(color, actions);
            }
            PSetLineDefinitions lineDefinitions = this[CommonAppSettingsMethod.ParamKeyLineDefinitions] as PSetLineDefinitions;
            LineCycle cycle = m_colorMode == AppColorMode.ColorByAnalysis ? new LineCycle(lineDefinitions, color) : new LineCycle(lineDefinitions);
            analysis.SetColorCycle(cycle, actions);
        }
        #endregion

        #region Memory
        /// <summary>Memory (MB) a command that needs much asks to have free.</summary>
        public int HighMemoryThreshold
        {
            get { return m_highMemoryThreshold; }
        }

        /// <summary>True when the commands keep less data in memory (config key ConserveMemory).</summary>
        public bool ConserveMemory
        {
            get { return m_conserveMemory; }
        }

        public bool IsWeakReferencePreferred()
        {
            return m_conserveMemory;
        }

        /// <summary>
        /// Makes the memory asked for free when it is not: the data of the least recently used
        /// data objects that can be read again from their files is let go (weak references),
        /// oldest first, until enough is free. True when the memory is then free.
        /// </summary>
        public bool MakeMemoryAvailable(int sizeOfMemInMB)
        {
            bool enough = IsMemoryAvailable(sizeOfMemInMB);
            if (!enough)
            {
                lock (m_recentlyUsed)
                {
                    while (!enough && m_recentlyUsed.Count > 0)
                    {
                        QualFXData oldest = m_recentlyUsed.First.Value.Target as QualFXData;
                        m_recentlyUsed.RemoveFirst();
                        if (oldest != null && oldest.ConvertToWeakReferenceIfPossible() > 0)
                        {
                            GC.Collect();
                            enough = IsMemoryAvailable(sizeOfMemInMB);
                        }
                    }
                }
            }
            OnMemoryStatus(enough);
            return enough;
        }

        /// <summary>Puts a data object last in the order in which memory is taken back (the most recently used).</summary>
        public void MakeRecentlyAccessedItem(QualFXData qualFXData)
        {
            lock (m_recentlyUsed)
            {
                for (LinkedListNode<WeakReference> node = m_recentlyUsed.Last; node != null; node = node.Previous)
                {
                    if (object.ReferenceEquals(node.Value.Target, qualFXData))
                    {
                        if (node != m_recentlyUsed.Last)
                        {
                            m_recentlyUsed.Remove(node);
                            m_recentlyUsed.AddLast(node);
                        }
                        return;
                    }
                }
                m_recentlyUsed.AddLast(new WeakReference(qualFXData));
                if (m_recentlyUsed.Count > RecentlyUsedCapacity)
                {
                    m_recentlyUsed.RemoveFirst();
                }
            }
        }

        /// <summary>
        /// A command starts making the data objects of an analysis: the FX data lists made until
        /// the session ends belong to it (<see cref="CreateFXCoreList"/>). The data access of this
        /// build holds no file open between reads, so no file is locked.
        /// </summary>
        public void StartFXDataListCreationSession(AppBusinessManager sessionDataExctractor)
        {
            m_sessionDataExtractor = sessionDataExctractor;
        }

        /// <summary>The command has made the data objects (see <see cref="StartFXDataListCreationSession"/>).</summary>
        public void EndFXDataListCreationSession()
        {
            m_sessionDataExtractor = null;
        }

        /// <summary>
        /// The FX data list the finders fill for the session's analysis (its spectra get their peaks
        /// and plot preferences); a plain list outside a session.
        /// </summary>
        public ICoreList<IFXData> CreateFXCoreList()
        {
            return m_sessionDataExtractor == null ? (ICoreList<IFXData>)new CoreList<IFXData>() : new QualFXDataList(m_sessionDataExtractor, this);
        }

        private AppBusinessManager m_sessionDataExtractor;

        /// <summary>Reports to the memory status listeners whether the high memory threshold is free.</summary>
        public void RefreshMemoryStatus()
        {
            OnMemoryStatus(IsMemoryAvailable(m_highMemoryThreshold));
        }

        /// <summary>
        /// True when the machine has the memory free (the system's "Available MBytes" counter);
        /// where the platform has no such counter the memory is taken as free.
        /// </summary>
        private static bool IsMemoryAvailable(int sizeOfMemInMB)
        {
            try
            {
                // Mono has no such counter and reads it as 0 MB instead of failing.
                if (!PerformanceCounterCategory.Exists("Memory"))
                {
                    return true;
                }
                using (PerformanceCounter counter = new PerformanceCounter("Memory", "Available MBytes", true))
                {
                    return counter.NextValue() >= sizeOfMemInMB;
                }
            }
            catch (InvalidOperationException)
            {
                return true;
            }
        }

        private void OnMemoryStatus(bool enough)
        {
            MemoryStatusEventHandler handler = MemoryStatusEvent;
            if (handler != null)
            {
                handler(this, new MemoryStatusEventArgs(enough));
            }
        }

        /// <summary>
        /// Lets the data objects of the items a command deleted or hid go when memory is short:
        /// their strong references stay only with the undo actions.
        /// </summary>
        internal static void ConvertDeletedAndHiddenDataItemsToWeakReference(ActionItemCollection actions)
        {
            foreach (ActionItem action in actions.ConsolidatedActions)
            {
                DataActionItem dataAction = action as DataActionItem;
                if (dataAction == null || dataAction.IsInternalAction)
                {
                    continue;
                }
                DataItem item = dataAction.DataItem as DataItem;
                if (item != null && (dataAction.Action == DataAction.Delete || (dataAction.Action == DataAction.DataItemSetExhibit && !item.Exhibit)))
                {
                    item.ConvertToWeakReferenceIfPossible();
                }
            }
        }
        #endregion

        #region Progress, errors and log
        /// <summary>Messages from worker threads are reported here.</summary>
        public IMessageReporter ThreadErrorReporter
        {
            get { return m_threadErrorReporter; }
            set { m_threadErrorReporter = value; }
        }

        internal void NotifyApplicationProgress(AppProgressItem progressItem)
        {
            AppProgressEventHandler handler = AppProgressEvent;
            if (handler != null)
            {
                handler(this, new AppProgressEventArgs(new AppProgressItem[] { progressItem }));
            }
        }

        internal void OnUpdatedDataItems(ActionItemCollEventArgs e)
        {
            UpdatedDataItemsEventHandler handler = UpdatedDataItems;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Writes the last application actions to the trace.</summary>
        public void TraceApplicationLog()
        {
            m_applicationLog.WriteLogToTrace();
        }

        /// <summary>The report generator of the report commands.</summary>
        internal QualReportGenerator ReportGenerator
        {
            get
            {
                if (m_reportGenerator == null)
                {
                    m_reportGenerator = new QualReportGenerator(this);
                }
                return m_reportGenerator;
            }
        }
        #endregion

        #region IAppState
        public bool IsOperationAllowed(AppOperations operation)
        {
            IUserMessage reason;
            return IsOperationAllowed(operation, out reason);
        }

        public bool IsOperationAllowed(AppOperations operation, out IUserMessage reasonIfNotAllowed)
        {
            return IsOperationAllowed(operation, null, out reasonIfNotAllowed);
        }

        /// <summary>
        /// Saving the method is needed only when it changed; it may be saved over only when it is
        /// not the method the program ships; anything else is allowed.
        /// </summary>
        public bool IsOperationAllowed(AppOperations operation, RangeCollection selectedTimeRanges, out IUserMessage reasonIfNotAllowed)
        {
            reasonIfNotAllowed = null;
            switch (operation)
            {
                case AppOperations.MethodSaveNeeded:
                    return IsCurrentMethodDirty();
                case AppOperations.MethodOverwriteAllowed:
                    return !m_currentMethod.IsFactoryInstalledMethod;
                default:
                    return true;
            }
        }
        #endregion
    }
}
