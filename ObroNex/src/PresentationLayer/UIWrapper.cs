namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// A pane of the main window (see <see cref="IUIWrapper"/>): it creates its control in its
    /// panel on demand, takes from each application layer report the action items of the data
    /// items it shows (<see cref="Accepts"/>), and queries the data tree for the items it shows.
    /// </summary>
    public class UIWrapper : IUIWrapper
    {
        /// <summary>The id of the data tree's root item.</summary>
        private const int RootItemId = 0;

        private readonly QualAppUIComponents m_id;
        private readonly Panel m_panel;
        private readonly IAppState m_appState;
        private readonly string m_title;
        private readonly string m_displayMenuKey;
        private readonly QualHelpIds m_helpIds;
        private readonly DisplayCategory m_displayCategory;
        private readonly Func<Control> m_createControl;
        private readonly Predicate<IDataItem> m_accepts;
        private readonly List<string> m_popupMenuKeys;
        private List<IActionItem> m_actionItems = new List<IActionItem>();
        private Control m_control;
        private object m_tag;
        private string m_tableLayoutKey = string.Empty;
        private bool m_autoShowSupported;
        private bool m_highlightedOnly;
        private IUIWrapper m_siblingFirst;
        private IUIWrapper m_siblingSecond;
        private DataItemQueryRunDelegate m_queryDelegate;
        private MenuItemShowDelegate m_showDelegate;
        private MenuItemShowToolDelegate m_showToolDelegate;
        private MenuItemCloseDelegate m_closeDelegate;

        /// <summary>
        /// A pane.
        /// </summary>
        /// <param name="id">The pane's id.</param>
        /// <param name="panel">The panel that hosts the pane's control.</param>
        /// <param name="appState">The application layer the pane's data items are queried from.</param>
        /// <param name="title">The pane's name.</param>
        /// <param name="displayMenuKey">The View menu's state button of the pane.</param>
        /// <param name="helpIds">The pane's help topic.</param>
        /// <param name="displayCategory">How the pane takes the data items of a report.</param>
        /// <param name="createControl">Creates the control that shows the pane's data.</param>
        /// <param name="accepts">Whether the pane shows a data item (null: none).</param>
        /// <param name="popupMenuKeys">The context menus the pane opens.</param>
        public UIWrapper(QualAppUIComponents id, Panel panel, IAppState appState, string title, string displayMenuKey,
            QualHelpIds helpIds, DisplayCategory displayCategory, Func<Control> createControl, Predicate<IDataItem> accepts,
            params string[] popupMenuKeys)
        {
            m_id = id;
            m_panel = panel;
            m_appState = appState;
            m_title = title ?? string.Empty;
            m_displayMenuKey = displayMenuKey ?? string.Empty;
            m_helpIds = helpIds;
            m_displayCategory = displayCategory;
            m_createControl = createControl;
            m_accepts = accepts;
            m_popupMenuKeys = new List<string>(popupMenuKeys);
            m_queryDelegate = new DataItemQueryRunDelegate(QueryDataItems);
            m_panel.Tag = id;
        }

        #region Settings of the pane

        /// <summary>The parameter of the window layout that keeps the pane's table layout.</summary>
        public string PSetParamKey_TableLayout
        {
            get { return m_tableLayoutKey; }
            set { m_tableLayoutKey = value ?? string.Empty; }
        }

        /// <summary>Whether the pane opens by itself when data for it arrives.</summary>
        public bool AutoShowSupported
        {
            get { return m_autoShowSupported; }
            set { m_autoShowSupported = value; }
        }

        /// <summary>Whether the pane shows only the highlighted ones of its data items.</summary>
        public bool HighlightedOnly
        {
            get { return m_highlightedOnly; }
            set { m_highlightedOnly = value; }
        }

        public IUIWrapper SiblingToDisplayFirstDataItem
        {
            get { return m_siblingFirst; }
            set { m_siblingFirst = value; }
        }

        public IUIWrapper SiblingToDisplaySecondDataItem
        {
            get { return m_siblingSecond; }
            set { m_siblingSecond = value; }
        }

        #endregion

        #region IUIWrapper

        public QualAppUIComponents Id
        {
            get { return m_id; }
        }

        public bool Exists
        {
            get { return m_control != null && !m_control.IsDisposed; }
        }

        public Panel Panel
        {
            get { return m_panel; }
        }

        public string Title
        {
            get { return m_title; }
        }

        public QualHelpIds QualHelpIds
        {
            get { return m_helpIds; }
        }

        public DisplayCategory DisplayCategory
        {
            get { return m_displayCategory; }
        }

        public string DisplayMenuKey
        {
            get { return m_displayMenuKey; }
        }

        public List<string> PopupMenuKeys
        {
            get { return m_popupMenuKeys; }
        }

        /// <summary>
        /// Whether the last report inserted a data item of the pane, or showed or highlighted one.
        /// </summary>
        public bool AutoShowDetected
        {
            get
            {
                foreach (IActionItem actionItem in m_actionItems)
                {
                    IDataActionItem dataAction = actionItem as IDataActionItem;
                    if (dataAction == null || dataAction.DataItem == null || dataAction.Action == DataAction.Delete)
                    {
                        continue;
                    }

                    IDisplayPreferences preferences = dataAction.DataItem.DisplayPreferences;
                    if (preferences != null && preferences.Exhibit && (!m_highlightedOnly || preferences.Highlighted))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public MenuItemShowDelegate MenuItemShowDelegate
        {
            get { return m_showDelegate; }
            set { m_showDelegate = value; }
        }

        public MenuItemShowToolDelegate MenuItemShowToolDelegate
        {
            get { return m_showToolDelegate; }
            set { m_showToolDelegate = value; }
        }

        public MenuItemCloseDelegate MenuItemCloseDelegate
        {
            get { return m_closeDelegate; }
            set { m_closeDelegate = value; }
        }

        public DataItemQueryRunDelegate DataItemQueryRunDelegate
        {
            get { return m_queryDelegate; }
            set { m_queryDelegate = value; }
        }

        public virtual bool Create(HelpProvider helpProvider)
        {
            if (Exists || m_createControl == null)
            {
                return false;
            }

            m_control = m_createControl();
            m_control.Dock = DockStyle.Fill;
            m_panel.Controls.Add(m_control);
            m_control.BringToFront();
            if (helpProvider != null)
            {
                helpProvider.SetHelpKeyword(m_control, ((int)m_helpIds).ToString(System.Globalization.CultureInfo.InvariantCulture));
                helpProvider.SetHelpNavigator(m_control, HelpNavigator.TopicId);
            }
            return true;
        }

        public virtual void Destroy()
        {
            if (m_control == null)
            {
                return;
            }

            m_panel.Controls.Remove(m_control);
            m_control.Dispose();
            m_control = null;
        }

        /// <summary>
        /// Hands a new control the pane's data items: all of them to a pane of many items, the first
        /// (and the second to the sibling pane) to a pane of one. A pane filled again (Show All Windows
        /// on an open pane) is emptied first, as a pane of one is.
        /// </summary>
        public virtual void FillNewControl()
        {
            IUIUpdateDisplay display = IUIUpdateDisplay;
            if (!Exists || display == null)
            {
                return;
            }

            IDataItem[] items = m_queryDelegate();
            if (m_displayCategory == DisplayCategory.MultiItem)
            {
                display.Pause();
                try
                {
                    display.Reset();
                    foreach (IDataItem item in items)
                    {
                        display.AddItem(item, false);
                    }
                }
                finally
                {
                    display.Resume();
                }
            }
            else if (m_siblingFirst == null)
            {
                IUIUpdateDisplay second = (m_siblingSecond != null && m_siblingSecond.Exists) ? m_siblingSecond.IUIUpdateDisplay : null;
                display.Pause();
                if (second != null)
                {
                    second.Pause();
                }
                try
                {
                    if (IUITableDisplay != null)
                    {
                        PLMgrUtilities.LoadFirstIntoTable(items, false, false, display, second);
                    }
                    else if (IUISequenceDisplay != null)
                    {
                        PLMgrUtilities.LoadFirstIntoSequence(items, false, display);
                    }
                    else if (IQualPlotControl != null)
                    {
                        PLMgrUtilities.LoadFirstTwoIntoQualPlot(items, false, display);
                    }
                    else
                    {
                        PLMgrUtilities.LoadFirstIntoWindow(items, false, display);
                    }
                }
                finally
                {
                    display.Resume();
                    if (second != null)
                    {
                        second.Resume();
                    }
                }
            }
            else if (m_siblingFirst.Exists)
            {
                // The second item is the first pane's to hand over.
                m_siblingFirst.FillNewControl();
            }
        }

        /// <summary>Sets the plot's mouse tool and overlay mode kept in the state, or the table layout kept in the window layout.</summary>
        public virtual void LoadProperties(IPLState plState)
        {
            IQualPlotControlBase plot = IQualPlotControlBase;
            if (plot != null)
            {
                LoadPlotProperties(plot, plState);
            }

            IUITableDisplay table = IUITableDisplay;
            if (!Exists || table == null || m_tableLayoutKey.Length == 0 || plState.PSetPresentationLayer == null)
            {
                return;
            }

            IParameter layout = plState.PSetPresentationLayer.QualWindowLayout.GetParameter(m_tableLayoutKey);
            string text = layout == null ? null : layout.ValueString;
            if (!string.IsNullOrEmpty(text))
            {
                table.TableLayout = (MemoryStream)CoreUtilities.StringToStream(text);
            }
        }

        /// <summary>
        /// The pane's mouse tool and overlay mode as the state keeps them (each plot pane's by its
        /// name). A plot the state keeps no tool for keeps its own: read first, it is the default tool.
        /// </summary>
        private void LoadPlotProperties(IQualPlotControlBase plot, IPLState plState)
        {
            MouseTool tool = plot.MouseTool;
            PSetQualWindowLayout layout = plState.PSetPresentationLayer == null ? null : plState.PSetPresentationLayer.QualWindowLayout;
            if (layout == null)
            {
                return;
            }

            bool? overlaid = null;
            switch (m_id)
            {
                case QualAppUIComponents.Chrom:
                    tool = plState.ChromMouseTool;
                    overlaid = layout.ChromOverlaid;
                    break;
                case QualAppUIComponents.Spectrum:
                    tool = plState.SpectraMouseTool;
                    overlaid = layout.SpectraOverlaid;
                    break;
                case QualAppUIComponents.DataView:
                    overlaid = layout.ViewOverlaid;
                    break;
                case QualAppUIComponents.UV:
                    tool = plState.UVMouseTool;
                    overlaid = layout.UVOverlaid;
                    break;
                case QualAppUIComponents.Decon:
                    tool = plState.DeconvolutionMouseTool;
                    overlaid = layout.DeconOverlaid;
                    break;
                case QualAppUIComponents.DiffSpectra:
                    tool = plState.DifferenceMouseTool;
                    break;
            }

            if (tool != plot.MouseTool)
            {
                plot.MouseTool = tool;
            }
            if (overlaid.HasValue)
            {
                plot.PaneMode = overlaid.Value ? PaneMode.Overlaid : PaneMode.List;
            }
        }

        /// <summary>Keeps the table layout in the window layout.</summary>
        public virtual void SaveProperties(IPLState plState)
        {
            IUITableDisplay table = IUITableDisplay;
            if (!Exists || table == null || m_tableLayoutKey.Length == 0 || plState.PSetPresentationLayer == null)
            {
                return;
            }

            IParameter layout = plState.PSetPresentationLayer.QualWindowLayout.GetParameter(m_tableLayoutKey);
            MemoryStream stream = table.TableLayout;
            if (layout != null && stream != null)
            {
                ((IStringParameter)layout).Value = CoreUtilities.StreamToString(stream);
            }
        }

        public virtual void LoadInMemoryProperties()
        {
        }

        public virtual void SaveInMemoryProperties()
        {
        }

        /// <summary>Whether the sender is the pane's control or one of the controls inside it.</summary>
        public virtual bool MatchSenderObject(object sender)
        {
            Control control = sender as Control;
            while (control != null)
            {
                if (object.ReferenceEquals(control, m_control))
                {
                    return Exists;
                }
                control = control.Parent;
            }
            return sender != null && object.ReferenceEquals(sender, m_control) && Exists;
        }

        public void ClearActionItemList()
        {
            // A new list: a walk over the previous one (the window's, while an update it makes
            // raises the next event) goes on over the items it was given.
            m_actionItems = new List<IActionItem>();
        }

        public void AddActionItem(IActionItem actionItem)
        {
            if (actionItem != null && !m_actionItems.Contains(actionItem))
            {
                m_actionItems.Add(actionItem);
            }
        }

        /// <summary>
        /// Keeps the action items of the pane's data items, and the actions that concern every pane
        /// (invalidation, clearing when all files close, sorting, adjusted ranges, wizard display).
        /// </summary>
        public void AddActionItems(ActionItemCollection actionItems)
        {
            if (actionItems == null)
            {
                return;
            }

            int count = actionItems.Count;
            for (int index = 0; index < count; index++)
            {
                IActionItem actionItem = actionItems.ActionItem(index);
                IDataActionItem dataAction = actionItem as IDataActionItem;
                if (dataAction != null)
                {
                    if (dataAction.DataItem != null && Accepts(dataAction.DataItem))
                    {
                        AddActionItem(actionItem);
                    }
                    continue;
                }

                IQualAppActionItem qualAction = actionItem as IQualAppActionItem;
                if (qualAction != null)
                {
                    switch (qualAction.Action)
                    {
                        case QualAppAction.Invalidate:
                        case QualAppAction.SortNameAscending:
                        case QualAppAction.SortFullNameAscending:
                        case QualAppAction.AdjustDisplayedRanges:
                            AddActionItem(actionItem);
                            break;
                    }
                }
            }
        }

        public List<IActionItem> ActionItemList()
        {
            return m_actionItems;
        }

        public IUIUpdateDisplay IUIUpdateDisplay
        {
            get { return Control as IUIUpdateDisplay; }
        }

        public IUIGraphicsDisplay IUIGraphicsDisplay
        {
            get { return Control as IUIGraphicsDisplay; }
        }

        public IUIPlotAnnotations IUIPlotAnnotations
        {
            get { return Control as IUIPlotAnnotations; }
        }

        public IQualPlotControlBase IQualPlotControlBase
        {
            get { return Control as IQualPlotControlBase; }
        }

        public IQualPlotControl IQualPlotControl
        {
            get { return Control as IQualPlotControl; }
        }

        public IUITableDisplay IUITableDisplay
        {
            get { return Control as IUITableDisplay; }
        }

        public IUINestedTableDisplay IUINestedTableDisplay
        {
            get { return Control as IUINestedTableDisplay; }
        }

        public IUIBoundTableDisplay IUIBoundTableDisplay
        {
            get { return Control as IUIBoundTableDisplay; }
        }

        public IUIFormulaResultsDisplay IUIFormulaResultsDisplay
        {
            get { return Control as IUIFormulaResultsDisplay; }
        }

        public IUICompoundTableNavigation IUICompoundTableNavigation
        {
            get { return Control as IUICompoundTableNavigation; }
        }

        public IUISequenceDisplay IUISequenceDisplay
        {
            get { return Control as IUISequenceDisplay; }
        }

        public IUICompareSequenceDisplay IUICompareSequenceDisplay
        {
            get { return Control as IUICompareSequenceDisplay; }
        }

        public IQualComparePlotControl IQualComparePlotControl
        {
            get { return Control as IQualComparePlotControl; }
        }

        public IUISequenceTableDisplay IUISequenceTableDisplay
        {
            get { return Control as IUISequenceTableDisplay; }
        }

        public IUIStructureDisplay IUIStructureDisplay
        {
            get { return Control as IUIStructureDisplay; }
        }

        public IUIToolDisplay IUIToolDisplay
        {
            get { return Control as IUIToolDisplay; }
        }

        public IUISettingsDisplay IUISettingsDisplay
        {
            get { return Control as IUISettingsDisplay; }
        }

        public IUIViewDisplay IUIViewDisplay
        {
            get { return Control as IUIViewDisplay; }
        }

        public IUIPluginControl IUIPluginControl
        {
            get { return Control as IUIPluginControl; }
        }

        public IRecalibrationUI IRecalibrationUI
        {
            get { return Control as IRecalibrationUI; }
        }

        #endregion

        /// <summary>The pane's control (null when it is not created).</summary>
        protected Control Control
        {
            get { return Exists ? m_control : null; }
        }

        /// <summary>The application layer the pane's data items are queried from.</summary>
        protected IAppState AppState
        {
            get { return m_appState; }
        }

        /// <summary>Whether the pane shows a data item.</summary>
        public bool Accepts(IDataItem dataItem)
        {
            return m_accepts != null && dataItem != null && m_accepts(dataItem);
        }

        /// <summary>
        /// The data items the pane shows, in the data tree's order (only the highlighted ones for a
        /// pane of the highlighted items).
        /// </summary>
        protected virtual IDataItem[] QueryDataItems()
        {
            List<IDataItem> found = new List<IDataItem>();
            if (m_appState != null && m_accepts != null)
            {
                CollectDataItems(RootItemId, found, 0);
            }
            return found.ToArray();
        }

        private void CollectDataItems(int parentId, List<IDataItem> found, int depth)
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

                if (Accepts(child) && (!m_highlightedOnly || (child.DisplayPreferences != null && child.DisplayPreferences.Highlighted)))
                {
                    found.Add(child);
                }
                CollectDataItems(child.ItemID, found, depth + 1);
            }
        }

        /// <summary>
        /// The kind of a spectrum data item (the description of the spectrum it holds); Unspecified
        /// for other items.
        /// </summary>
        public static SpecType RetrieveSpecType(IDataItem dataItem)
        {
            ISpectrum spectrum = dataItem == null ? null : dataItem.InnerDataObject as ISpectrum;
            if (spectrum == null || spectrum.Description == null)
            {
                return SpecType.Unspecified;
            }
            return spectrum.Description.SpecType;
        }
    }
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>The compound identification results table (a sibling of the compound list).</summary>
    public class UIWrapperCompoundIdTable : UIWrapper
    {
        public UIWrapperCompoundIdTable(QualAppUIComponents id, Panel panel, IAppState appState, string title, string displayMenuKey,
            QualHelpIds helpIds, DisplayCategory displayCategory, Func<Control> createControl, Predicate<IDataItem> accepts, params string[] popupMenuKeys)
            : base(id, panel, appState, title, displayMenuKey, helpIds, displayCategory, createControl, accepts, popupMenuKeys)
        {
        }
    }

    /// <summary>The deconvoluted spectra plot.</summary>
    public class UIWrapperDeconvolutionResults : UIWrapper
    {
        public UIWrapperDeconvolutionResults(QualAppUIComponents id, Panel panel, IAppState appState, string title, string displayMenuKey,
            QualHelpIds helpIds, DisplayCategory displayCategory, Func<Control> createControl, Predicate<IDataItem> accepts, params string[] popupMenuKeys)
            : base(id, panel, appState, title, displayMenuKey, helpIds, displayCategory, createControl, accepts, popupMenuKeys)
        {
        }

        /// <summary>The ids of the highlighted deconvoluted spectra the pane shows.</summary>
        public int[] SelectedPlots
        {
            get
            {
                List<int> ids = new List<int>();
                foreach (IDataItem item in QueryDataItems())
                {
                    if (item.DisplayPreferences != null && item.DisplayPreferences.Highlighted)
                    {
                        ids.Add(item.ItemID);
                    }
                }
                return ids.ToArray();
            }
        }
    }

    /// <summary>The mirror plot of a deconvoluted spectrum against another.</summary>
    public class UIWrapperDeconvolutionMirrorPlot : UIWrapper
    {
        public UIWrapperDeconvolutionMirrorPlot(QualAppUIComponents id, Panel panel, IAppState appState, string title, string displayMenuKey,
            QualHelpIds helpIds, DisplayCategory displayCategory, Func<Control> createControl, Predicate<IDataItem> accepts, params string[] popupMenuKeys)
            : base(id, panel, appState, title, displayMenuKey, helpIds, displayCategory, createControl, accepts, popupMenuKeys)
        {
        }

        /// <summary>Whether the mirror plot the pane shows (the parent of its spectra) has its x axes offset.</summary>
        public bool OffsetXAxes
        {
            get
            {
                foreach (IDataItem item in QueryDataItems())
                {
                    IDataItem parent = AppState.GetDataItem(item.ParentID);
                    IQualMirrorPlot mirrorPlot = parent == null ? null : parent.DataObj as IQualMirrorPlot;
                    if (mirrorPlot != null)
                    {
                        return mirrorPlot.OffsetXAxes;
                    }
                }
                return false;
            }
        }
    }

    /// <summary>The plot of the differences between compared spectra.</summary>
    public class UIWrapperDifferenceResults : UIWrapper
    {
        public UIWrapperDifferenceResults(QualAppUIComponents id, Panel panel, IAppState appState, string title, string displayMenuKey,
            QualHelpIds helpIds, DisplayCategory displayCategory, Func<Control> createControl, Predicate<IDataItem> accepts, params string[] popupMenuKeys)
            : base(id, panel, appState, title, displayMenuKey, helpIds, displayCategory, createControl, accepts, popupMenuKeys)
        {
        }
    }

    /// <summary>The sample information table of the data files.</summary>
    public class UIWrapperSampleInfo : UIWrapper
    {
        public UIWrapperSampleInfo(QualAppUIComponents id, Panel panel, IAppState appState, string title, string displayMenuKey,
            QualHelpIds helpIds, DisplayCategory displayCategory, Func<Control> createControl, Predicate<IDataItem> accepts, params string[] popupMenuKeys)
            : base(id, panel, appState, title, displayMenuKey, helpIds, displayCategory, createControl, accepts, popupMenuKeys)
        {
        }

        /// <summary>The ids of the data files of the table that are highlighted.</summary>
        public int[] HighlightedFileIds
        {
            get
            {
                List<int> ids = new List<int>();
                foreach (IDataItem item in DataItemQueryRunDelegate())
                {
                    if (item.DisplayPreferences != null && item.DisplayPreferences.Highlighted)
                    {
                        ids.Add(item.ItemID);
                    }
                }
                return ids.ToArray();
            }
        }
    }
}
