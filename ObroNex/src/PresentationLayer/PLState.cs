namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>Enables a menu item as far as the application state allows (a tool and the caller's own condition).</summary>
    public delegate void EnableMenuItemHandler(object tool, bool enable);

    /// <summary>
    /// The presentation layer's state: the window's saved settings (the presentation layer
    /// parameter set), its modes, the data tree nodes the menus act on, and whether each menu item
    /// can be used now.
    /// </summary>
    public partial class PLState : IPLState
    {
        #region Settings editor keys (the app.config sections of the program's dialogs)

        public static readonly string KeyChromatogramDisplayOptions = "ChromatogramDisplayOptions";
        public static readonly string KeySpectrumDisplayOptions = "SpectrumDisplayOptions";
        public static readonly string KeyUVSpectraDisplayOptions = "UVSpectraDisplayOptions";
        public static readonly string KeyDeconSpectraDisplayOptions = "DeconSpectraDisplayOptions";
        public static readonly string KeyTextAnnotationSettings = "TextAnnotationSettings";
        public static readonly string KeyImageAnnotationSettings = "ImageAnnotationSettings";
        public static readonly string KeyDeltaMassCaliperSettings = "DeltaMassCaliperSettings";
        public static readonly string KeyPlotWindowReportOptions = "PlotWindowReportOptions";
        public static readonly string KeyTableWindowReportOptions = "TableWindowReportOptions";
        public static readonly string KeyPlotWindowExportOptions = "PlotWindowExportOptions";
        public static readonly string KeyTableWindowExportOptions = "TableWindowExportOptions";
        public static readonly string KeyPrintQualAnalysisReportOptions = "PrintQualAnalysisReportOptions";
        public static readonly string KeyPrintQualCompoundReportOptions = "PrintQualCompoundReportOptions";
        public static readonly string KeyPrintQualAcquisitionReportOptions = "PrintQualAcquisitionReportOptions";
        public static readonly string KeyPrintQualMethodReportOptions = "PrintQualMethodReportOptions";
        public static readonly string KeyAddEditManualIdentification = "AddEditManualIdentification";
        public static readonly string KeyMassSubsequenceSearch = "MassSubsequenceSearch";
        public static readonly string KeyMassSubsequenceSearch_SequenceViewer = "MassSubsequenceSearch_SequenceViewer";
        public static readonly string KeySequenceWindowModifications = "SequenceWindowModifications";
        public static readonly string KeySequenceWindowModificationsApplied = "SequenceWindowModificationsApplied";
        public static readonly string KeySequenceWindowLinks = "SequenceWindowLinks";
        public static readonly string KeySequenceWindowLinksApplied = "SequenceWindowLinksApplied";
        public static readonly string KeySequenceWindowChains = "SequenceWindowChains";
        public static readonly string KeySequenceWindowDigest = "SequenceWindowDigest";
        public static readonly string KeySequenceWindowDigestApplied = "SequenceWindowDigestApplied";
        public static readonly string KeySequenceWindowRules = "SequenceWindowRules";
        public static readonly string KeySequenceWindowRulesApplied = "SequenceWindowRulesApplied";
        public static readonly string KeySequenceWindowDescription = "SequenceWindowDescription";
        public static readonly string KeySequenceWindowDescriptionApplied = "SequenceWindowDescriptionApplied";

        /// <summary>The dialog of the workflow configuration.</summary>
        public static readonly string ParamKeyWorkflowConfiguration = "WorkflowConfiguration";

        /// <summary>The menu (ShowOnlyInThisMenu of a settings dialog) of the export dialogs.</summary>
        public static readonly string Key_ShowOnlyInThisMenu_Export = "Export";

        /// <summary>The menu of the method dialogs.</summary>
        public static readonly string Key_ShowOnlyInThisMenu_Method = "Method";

        #endregion

        /// <summary>The id of the data tree's root item.</summary>
        private const int RootItemId = 0;

        private readonly Form m_form;
        private readonly IAppState m_appState;
        private readonly List<UltraToolbarsManager> m_toolbars;
        private readonly UltraDockManager m_dockManager;
        private IPSetPresentationLayer m_presentationLayer;
        private bool m_messageOutstanding;
        private bool m_autoShowSettingsEditor = true;
        private bool m_chemDataDictionarySaveNeeded;
        private AppColorMode m_colorModeSaved = AppColorMode.Gold;
        private AppNavigationMode m_navigationModeSaved;
        private DataView m_treeviewOrganizationSaved = DataView.AnalysisCentric;

        /// <summary>The state of a window, its application layer, toolbar managers and dock manager.</summary>
        public PLState(Form form, IAppState appState, List<UltraToolbarsManager> toolbars, UltraDockManager dockManager)
        {
            m_form = form;
            m_appState = appState;
            m_toolbars = toolbars;
            m_dockManager = dockManager;
        }

        #region Settings and modes

        public IPSetPresentationLayer PSetPresentationLayer
        {
            get { return m_presentationLayer; }
            set { m_presentationLayer = value; }
        }

        /// <summary>Whether a command is being processed (the window takes no new request).</summary>
        public bool MessageOutstanding
        {
            get { return m_messageOutstanding; }
            set
            {
                m_messageOutstanding = value;
                UpdateCursor();
            }
        }

        /// <summary>Whether the method editor opens by itself when a method node is highlighted.</summary>
        public bool AutoShowSettingsEditor
        {
            get { return m_autoShowSettingsEditor; }
            set { m_autoShowSettingsEditor = value; }
        }

        public bool ChemDataDictionarySaveNeeded
        {
            get { return m_chemDataDictionarySaveNeeded; }
            set { m_chemDataDictionarySaveNeeded = value; }
        }

        public Size ApplicationWindowSize
        {
            get { return m_presentationLayer.ApplicationWindowSize; }
            set { m_presentationLayer.ApplicationWindowSize = value; }
        }

        public Point ApplicationWindowLocation
        {
            get { return m_presentationLayer.ApplicationWindowLocation; }
            set { m_presentationLayer.ApplicationWindowLocation = value; }
        }

        public FormWindowState ApplicationWindowState
        {
            get { return m_presentationLayer.ApplicationWindowState; }
            set { m_presentationLayer.ApplicationWindowState = value; }
        }

        public NavigationType PresentationNavigationType
        {
            get { return m_presentationLayer.PresentationNavigationType; }
            set { m_presentationLayer.PresentationNavigationType = value; }
        }

        public DataView TreeviewOrganization
        {
            get { return m_appState.ActiveView; }
            set { m_presentationLayer.TreeviewOrganization = value; }
        }

        public DataView TreeviewOrganization_Saved
        {
            get { return m_treeviewOrganizationSaved; }
            set { m_treeviewOrganizationSaved = value; }
        }

        public bool LockLayout
        {
            get { return m_presentationLayer.LockLayout; }
            set { m_presentationLayer.LockLayout = value; }
        }

        /// <summary>The colour mode of the application layer.</summary>
        public AppColorMode ColorMode
        {
            get { return m_appState.AppColorMode; }
        }

        public AppColorMode ColorMode_Saved
        {
            get { return m_colorModeSaved; }
            set { m_colorModeSaved = value; }
        }

        /// <summary>The navigation mode of the application layer.</summary>
        public AppNavigationMode NavigationMode
        {
            get { return m_appState.CurrentAppNavigationMode; }
        }

        public AppNavigationMode NavigationMode_Saved
        {
            get { return m_navigationModeSaved; }
            set { m_navigationModeSaved = value; }
        }

        /// <summary>The mode of the application layer (add or subtract spectra, ...).</summary>
        public AppMode CurrentAppLogicMode
        {
            get { return m_appState.GetCurrentAppMode(); }
        }

        public MsActualsExtractionMode MSActualsMode
        {
            get { return m_appState.MsActualsExtractionMode; }
        }

        public bool CompoundShowHiddenItemsMode
        {
            get { return m_presentationLayer.CompoundShowHiddenItemsMode; }
            set { m_presentationLayer.CompoundShowHiddenItemsMode = value; }
        }

        public string MethodNodeName
        {
            get { return m_presentationLayer.MethodNodeName; }
            set { m_presentationLayer.MethodNodeName = value; }
        }

        public IPSetDynamicStrings MethodNodeRunOperations
        {
            get { return m_presentationLayer.MethodNodeRunOperations; }
            set { m_presentationLayer.MethodNodeRunOperations = value; }
        }

        public PresentationNormalizationModes ChromNormalize
        {
            get { return m_presentationLayer.ChromNormalize; }
            set { m_presentationLayer.ChromNormalize = value; }
        }

        public RangeCollection ChromNormalizeRanges
        {
            get { return m_presentationLayer.ChromNormalizeRanges; }
            set { m_presentationLayer.ChromNormalizeRanges = value; }
        }

        public PresentationNormalizationModes SpectraNormalize
        {
            get { return m_presentationLayer.SpectraNormalize; }
            set { m_presentationLayer.SpectraNormalize = value; }
        }

        public RangeCollection SpectraNormalizeRanges
        {
            get { return m_presentationLayer.SpectraNormalizeRanges; }
            set { m_presentationLayer.SpectraNormalizeRanges = value; }
        }

        public PresentationNormalizationModes DeconSpectraNormalize
        {
            get { return m_presentationLayer.DeconSpectraNormalize; }
            set { m_presentationLayer.DeconSpectraNormalize = value; }
        }

        public RangeCollection DeconSpectraNormalizeRanges
        {
            get { return m_presentationLayer.DeconSpectraNormalizeRanges; }
            set { m_presentationLayer.DeconSpectraNormalizeRanges = value; }
        }

        public MouseTool ChromMouseTool
        {
            get { return m_presentationLayer.ChromMouseTool; }
            set { m_presentationLayer.ChromMouseTool = value; }
        }

        public MouseTool SpectraMouseTool
        {
            get { return m_presentationLayer.SpectraMouseTool; }
            set { m_presentationLayer.SpectraMouseTool = value; }
        }

        public MouseTool MsMsSpectraMouseTool
        {
            get { return m_presentationLayer.MsMsSpectraMouseTool; }
            set { m_presentationLayer.MsMsSpectraMouseTool = value; }
        }

        public MouseTool UVMouseTool
        {
            get { return m_presentationLayer.UVMouseTool; }
            set { m_presentationLayer.UVMouseTool = value; }
        }

        public MouseTool DifferenceMouseTool
        {
            get { return m_presentationLayer.DifferenceMouseTool; }
            set { m_presentationLayer.DifferenceMouseTool = value; }
        }

        public MouseTool DeconvolutionMouseTool
        {
            get { return m_presentationLayer.DeconvolutionMouseTool; }
            set { m_presentationLayer.DeconvolutionMouseTool = value; }
        }

        public ChromType ChromatogramType
        {
            get { return m_presentationLayer.ChromatogramType; }
            set { m_presentationLayer.ChromatogramType = value; }
        }

        public SpecType SpectrumType
        {
            get { return m_presentationLayer.SpectrumType; }
            set { m_presentationLayer.SpectrumType = value; }
        }

        /// <summary>Shows the wait cursor while a command is being processed.</summary>
        public void UpdateCursor()
        {
            if (m_form != null && !m_form.IsDisposed)
            {
                m_form.Cursor = m_messageOutstanding ? Cursors.WaitCursor : Cursors.Default;
            }
        }

        #endregion

        #region The data tree

        /// <summary>Every item of the data tree, parents before children.</summary>
        public IDataItem[] AllNodes
        {
            get
            {
                List<IDataItem> found = new List<IDataItem>();
                Collect(RootItemId, found, delegate(IDataItem item) { return true; }, 0);
                return found.ToArray();
            }
        }

        /// <summary>The items of the data tree that match a condition.</summary>
        public IDataItem[] FindNodes(Predicate<IDataItem> match)
        {
            List<IDataItem> found = new List<IDataItem>();
            Collect(RootItemId, found, match, 0);
            return found.ToArray();
        }

        private void Collect(int parentId, List<IDataItem> found, Predicate<IDataItem> match, int depth)
        {
            List<IDataItem> children = m_appState.GetChildDataItems(parentId);
            if (children == null || depth > 64)
            {
                return;
            }

            foreach (IDataItem child in children)
            {
                if (child == null || child.ItemID == parentId)
                {
                    continue;
                }
                if (match(child))
                {
                    found.Add(child);
                }
                Collect(child.ItemID, found, match, depth + 1);
            }
        }

        private static bool IsHighlighted(IDataItem item)
        {
            return item.DisplayPreferences != null && item.DisplayPreferences.Highlighted;
        }

        private static bool IsExhibited(IDataItem item)
        {
            return item.DisplayPreferences != null && item.DisplayPreferences.Exhibit;
        }

        private static bool IsAnalysis(IDataItem item)
        {
            return item.ItemType == ItemType.Analysis;
        }

        private static bool IsChromatogram(IDataItem item)
        {
            return item.ItemType == ItemType.Chromatogram || item.ItemType == ItemType.EicChrom || item.ItemType == ItemType.CompoundChrom;
        }

        private static bool IsSpectrum(IDataItem item)
        {
            return item.ItemType == ItemType.Spectrum || item.ItemType == ItemType.PeakSpectra;
        }

        private static bool IsCompound(IDataItem item)
        {
            return item.ItemType == ItemType.Compound;
        }

        /// <summary>A section of the method or program settings tree (it holds its dialog's settings item).</summary>
        private static bool IsSettingsNode(IDataItem item)
        {
            return item.ItemType == ItemType.Section && item.DataObj is ISettingsEditorItem;
        }

        /// <summary>
        /// The sections of the method and program settings trees (each holds its dialog's settings
        /// item) that match, found by their type whatever view the data tree shows.
        /// </summary>
        private IDataItem[] SettingsNodes(Predicate<IDataItem> match)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, CompareOptions.Equal, ItemType.Section);
            IDataItem[] sections = m_appState.QueryForDataItems(query) ?? new IDataItem[0];
            return Array.FindAll(sections, delegate(IDataItem item) { return IsSettingsNode(item) && match(item); });
        }

        private static SpecType SpectrumKind(IDataItem item)
        {
            ISpectrum spectrum = item.InnerDataObject as ISpectrum;
            return spectrum == null || spectrum.Description == null ? SpecType.Unspecified : spectrum.Description.SpecType;
        }

        /// <summary>Whether the save state of an item says it is changed since it was saved.</summary>
        private bool SaveNeeded(IDataItem item)
        {
            string value = m_appState.GetAttributeValue(item.ItemID, DataItemXMLAttrs.DI_ATTR_SAVE_NEEDED);
            bool saveNeeded;
            return value != null && bool.TryParse(value, out saveNeeded) && saveNeeded;
        }

        /// <summary>The data files opened.</summary>
        public IDataItem[] AnalysisFileNodes
        {
            get { return FindNodes(IsAnalysis); }
        }

        /// <summary>The data files shown.</summary>
        public IDataItem[] AnalysisFileExhibitOnNodes
        {
            get { return FindNodes(delegate(IDataItem item) { return IsAnalysis(item) && IsExhibited(item); }); }
        }

        /// <summary>The data files highlighted.</summary>
        public IDataItem[] AnalysisFileHighlightedNodes
        {
            get { return FindNodes(delegate(IDataItem item) { return IsAnalysis(item) && IsHighlighted(item); }); }
        }

        /// <summary>The data files whose results are changed since they were saved.</summary>
        public IDataItem[] AnalysisFileSaveNeededNodes
        {
            get { return FindNodes(delegate(IDataItem item) { return IsAnalysis(item) && SaveNeeded(item); }); }
        }

        /// <summary>The highlighted data files whose results are changed since they were saved.</summary>
        public IDataItem[] AnalysisFileHighlightedNodesNeedSaving
        {
            get { return FindNodes(delegate(IDataItem item) { return IsAnalysis(item) && IsHighlighted(item) && SaveNeeded(item); }); }
        }

        /// <summary>Whether a data file's results are changed since they were saved.</summary>
        public bool AnalysisSaveNeeded
        {
            get { return AnalysisFileSaveNeededNodes.Length > 0; }
        }

        /// <summary>The data files of every highlighted item (the highlighted files themselves included).</summary>
        public IDataItem[] AnalysisFilesAssociatedWithAllHighlightedData
        {
            get
            {
                List<IDataItem> files = new List<IDataItem>();
                List<int> ids = new List<int>();
                foreach (IDataItem item in FindNodes(delegate(IDataItem node) { return IsHighlighted(node) && !IsSettingsNode(node); }))
                {
                    IDataItem file = IsAnalysis(item) ? item : m_appState.GetDataItem(item.DataSourceID);
                    if (file != null && IsAnalysis(file) && !ids.Contains(file.ItemID))
                    {
                        ids.Add(file.ItemID);
                        files.Add(file);
                    }
                }
                return files.ToArray();
            }
        }

        /// <summary>The parents of the highlighted items.</summary>
        public IDataItem[] GetHighlightedParentNodes
        {
            get
            {
                List<IDataItem> parents = new List<IDataItem>();
                List<int> ids = new List<int>();
                foreach (IDataItem item in FindNodes(IsHighlighted))
                {
                    if (!ids.Contains(item.ParentID))
                    {
                        IDataItem parent = m_appState.GetDataItem(item.ParentID);
                        if (parent != null)
                        {
                            ids.Add(item.ParentID);
                            parents.Add(parent);
                        }
                    }
                }
                return parents.ToArray();
            }
        }

        /// <summary>The highlighted mass spectra (formula generation from spectra runs on them).</summary>
        public IDataItem[] HighlightedSpectraForSpectrumMFG
        {
            get
            {
                return FindNodes(delegate(IDataItem item)
                {
                    return IsSpectrum(item) && IsHighlighted(item) && SpectrumKind(item) != SpecType.UV;
                });
            }
        }

        /// <summary>The extracted ion chromatograms of the fragment ions of a compound.</summary>
        public IDataItem[] GetCpdFragIonsEICs(int compoundItemId)
        {
            List<IDataItem> found = new List<IDataItem>();
            Collect(compoundItemId, found, IsChromatogram, 0);
            return found.ToArray();
        }

        /// <summary>The item of an id (null when none).</summary>
        public IDataItem GetThisNode(int itemId)
        {
            return m_appState.GetDataItem(itemId);
        }

        /// <summary>The items of some ids (ids of no item are left out).</summary>
        public IDataItem[] GetThisNode(int[] itemIds)
        {
            List<IDataItem> items = new List<IDataItem>();
            if (itemIds != null)
            {
                foreach (int id in itemIds)
                {
                    IDataItem item = m_appState.GetDataItem(id);
                    if (item != null)
                    {
                        items.Add(item);
                    }
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// The items the difference results pane shows (the highlighted spectrum or compound first,
        /// whose manual identification the pane edits); empty when none is highlighted.
        /// </summary>
        public IDataItem[] WindowNodes_DifferenceResults()
        {
            return FindNodes(delegate(IDataItem item)
            {
                return IsHighlighted(item) && (IsCompound(item) || (IsSpectrum(item) && SpectrumKind(item) != SpecType.UV));
            });
        }

        #endregion

        #region Settings nodes

        /// <summary>The settings nodes of the method (the method editor's dialogs).</summary>
        public IDataItem[] MethodSettingsNodes
        {
            get { return SettingsNodes(delegate(IDataItem item) { return item.ItemGroup == ItemGroup.MethodSettingsDocument; }); }
        }

        /// <summary>The settings nodes of the program's dialogs.</summary>
        public IDataItem[] ApplicationSettingsNodes
        {
            get { return SettingsNodes(delegate(IDataItem item) { return item.ItemGroup == ItemGroup.AppSettingsDocument; }); }
        }

        /// <summary>The method's group nodes (the settings nodes of the method that hold others).</summary>
        public IDataItem[] MethodCategoryNode
        {
            get
            {
                return SettingsNodes(delegate(IDataItem item)
                {
                    ISettingsEditorItem settings = item.DataObj as ISettingsEditorItem;
                    return item.ItemGroup == ItemGroup.MethodSettingsDocument && settings != null && !settings.IsChild;
                });
            }
        }

        /// <summary>Whether the method changed since it was opened or saved.</summary>
        public bool MethodSaveNeeded
        {
            get { return m_appState.IsCurrentDAMethodDirty(); }
        }

        /// <summary>Whether the method may be saved over the file it was opened from.</summary>
        public bool MethodOverwriteAllowed
        {
            get
            {
                IDAMethod method = m_appState.CurrentDAMethod;
                return method != null && method.Persisted && !string.IsNullOrEmpty(method.MethodDirectoryPath);
            }
        }

        /// <summary>The first settings node of a dialog of the program (its settings editor key).</summary>
        public IDataItem GetFirstAppSettingsNodeFrom_SettingsEditorKey(string settingsEditorKey)
        {
            foreach (IDataItem item in SettingsNodes(delegate(IDataItem node) { return true; }))
            {
                ISettingsEditorItem settings = item.DataObj as ISettingsEditorItem;
                if (settings != null && settings.SettingsEditorKey == settingsEditorKey)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>The settings nodes of a group whose dialog edits a parameter set.</summary>
        public IDataItem[] GetAllSettingsNodeFrom_PSetUsageKey(ItemGroup itemGroup, string usageKey)
        {
            List<IDataItem> found = new List<IDataItem>();
            foreach (IDataItem item in SettingsNodes(delegate(IDataItem node) { return true; }))
            {
                if (!MatchesGroup(item, itemGroup))
                {
                    continue;
                }

                ISettingsEditorItem settings = item.DataObj as ISettingsEditorItem;
                if (settings == null || settings.PSets == null)
                {
                    continue;
                }

                foreach (PSetReferences references in settings.PSets)
                {
                    if (references.CurrentPSet != null && references.CurrentPSet.UsageKey == usageKey)
                    {
                        found.Add(item);
                        break;
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>The first settings node of a group whose dialog edits a parameter set.</summary>
        public IDataItem GetFirstSettingsNodeFrom_PSetUsageKey(ItemGroup itemGroup, string usageKey)
        {
            IDataItem[] items = GetAllSettingsNodeFrom_PSetUsageKey(itemGroup, usageKey);
            return items.Length > 0 ? items[0] : null;
        }

        /// <summary>Whether a settings node is of a group (the method's or the program's).</summary>
        private static bool MatchesGroup(IDataItem item, ItemGroup itemGroup)
        {
            if (itemGroup == ItemGroup.Method || itemGroup == ItemGroup.MethodCategory || itemGroup == ItemGroup.MethodSettingsDocument)
            {
                return item.ItemGroup == ItemGroup.MethodSettingsDocument;
            }
            if (itemGroup == ItemGroup.AppSettings || itemGroup == ItemGroup.AppSettingsDocument || itemGroup == ItemGroup.ProgramSettings)
            {
                return item.ItemGroup == ItemGroup.AppSettingsDocument;
            }
            return item.ItemGroup == itemGroup;
        }

        /// <summary>The parameter sets of a tool window's settings node (the dialog of its key).</summary>
        public PSetReferences[] GetPSetFromToolWindowNode(string settingsEditorKey)
        {
            IDataItem node = GetFirstAppSettingsNodeFrom_SettingsEditorKey(settingsEditorKey);
            ISettingsEditorItem settings = node == null ? null : node.DataObj as ISettingsEditorItem;
            if (settings != null && settings.PSets != null)
            {
                return settings.PSets;
            }

            // A parameter set of the program's settings that no dialog edits: its reference itself.
            IParameterSet parameterSet = m_appState.GetParameterSet(settingsEditorKey);
            return parameterSet == null ? new PSetReferences[0] : new PSetReferences[] { new PSetReferences(parameterSet, parameterSet) };
        }

        #endregion

        #region Queries of the finder

        /// <summary>The query of the items below the highlighted ones (Show Items Below).</summary>
        public DataItemQueryBuilder Query_ShowItemsBelow
        {
            get
            {
                DataItemQueryBuilder query = new DataItemQueryBuilder();
                query.AddCondition(DataItemXMLAttrs.DI_ATTR_IS_HIGHLIGHTED, CompareOptions.Equal, true);
                return query;
            }
        }

        /// <summary>The query of the highlighted items (Show Only Highlighted).</summary>
        public DataItemQueryBuilder Query_ShowOnlyHighlighted
        {
            get
            {
                DataItemQueryBuilder query = new DataItemQueryBuilder();
                query.AddCondition(DataItemXMLAttrs.DI_ATTR_IS_HIGHLIGHTED, CompareOptions.Equal, true);
                return query;
            }
        }

        #endregion

        #region Ranges

        /// <summary>Whether the conditional menus offer the range popup (ranges are selected).</summary>
        public bool UseRangeForConditionalPopup(RangeCollection ranges)
        {
            return ranges != null && ranges.Count > 0;
        }

        /// <summary>The range that starts first (null when there is none).</summary>
        public IRange FindFirstRange_StartTime(RangeCollection ranges)
        {
            IRange first = null;
            if (ranges != null)
            {
                foreach (IRange range in ranges)
                {
                    if (first == null || range.Start < first.Start)
                    {
                        first = range;
                    }
                }
            }
            return first;
        }

        #endregion

        #region Displays

        public bool HasData(IUIUpdateDisplay display)
        {
            return display != null && display.HasData();
        }

        public bool HasHighlightedData(IUIUpdateDisplay display)
        {
            return display != null && display.HasHighlightedData();
        }

        public bool HasData(IUIToolDisplay display)
        {
            return display != null && display.HasData();
        }

        public bool HasSequenceData(IUISequenceDisplay display)
        {
            return display != null && display.HasData();
        }

        #endregion
    }
}
