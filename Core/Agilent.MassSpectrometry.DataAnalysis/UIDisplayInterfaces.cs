using System;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A window of the program that shows data items (plots, tables, the navigator tree, the
    /// settings editor). The presentation layer hands it the items and their changes and listens
    /// to the user's highlights, marks, deletions and context menu requests.
    /// </summary>
    public interface IUIUpdateDisplay
    {
        void AddItem(IDataItem dataItem, bool initiatedHere);

        void UpdateItem(IDataActionItem dataActionItem, bool initiatedHere);

        void DeleteItem(IDataItem dataItem);

        void ChangeHighlight(IDataItem dataItem, bool initiatedHere);

        void ChangeDisplayState(IDataItem dataItem, bool initiatedHere);

        /// <summary>Puts the items in the given order.</summary>
        void Reorder(IDataItem[] items);

        /// <summary>Stops redrawing until <see cref="Resume"/>.</summary>
        void Pause();

        void Resume();

        /// <summary>Removes every item.</summary>
        void Reset();

        bool HasData();

        bool HasHighlightedData();

        string GetTitle();

        event UIUpdateHighlightEventHandler ChangeHighlightEvent;

        event UIUpdateHighlightManyEventHandler ChangeHighlightManyEvent;

        event UIUpdateMarkEventHandler ChangeMarkEvent;

        event UIUpdateDeleteEventHandler DeleteEvent;

        event UIUpdateHighlightPeaksEventHandler HighlightPeaksEvent;

        event UIUpdateContextMenuEventHandler ShowContextMenuEvent;
    }

    /// <summary>A plot window: mouse tools, zoom, autoscale, the panes shown.</summary>
    public interface IUIGraphicsDisplay
    {
        /// <summary>Whether a box zoom autoscales the y axis to the data inside the box.</summary>
        bool BoxZoomAutoScaleMode { get; set; }

        void ChangeMouseMode(MouseTool mouseMode);

        void Autoscale(PlotAutoscaleMode autoscaleMode);

        void UnzoomStep();

        void DisableOverlaidMode();

        /// <summary>Enters (or leaves) the mode that sets an item's peak display threshold with the mouse.</summary>
        void AdjustPeakThreshold(bool enter, int ItemId);

        /// <summary>Shows the ranges an extraction was adjusted to.</summary>
        void AdjustDisplayedRanges(IAdjustedExctrationRanges adjustedExtraction);

        /// <summary>The ranges the user selected on an item.</summary>
        RangeCollection RetrieveSelectedRanges(int ItemId);

        /// <summary>The zoom ranges of every item shown.</summary>
        SetXYZoomRangeParam[] RetrieveZoomRanges();

        void TopPlotNext();

        void TopPlotPrevious();

        /// <summary>Index of the first pane shown.</summary>
        int TopPlot { get; set; }

        /// <summary>Ids of the items whose panes are shown.</summary>
        int[] VisiblePlots { get; }

        event UIGraphicsExtractDefaultEventHandler ExtractDefaultEvent;

        event UIGraphicsMouseModeEventHandler ChangeMouseModeEvent;

        event UIGraphicsOverlaidModeEventHandler ChangeOverlaidModeEvent;

        event UIGraphicsAdjustPeakThresholdEventHandler AdjustPeakThresholdEvent;

        event UIGraphicsManualIntegrationEventHandler ManualIntegrationEvent;
    }

    /// <summary>The annotations and the delta mass caliper of a plot window.</summary>
    public interface IUIPlotAnnotations
    {
        IAnnotation CreateAndInit(AnnotationCategory category, IAnnotation iAnnotation);

        void DeleteAllAnnotations();

        void DeleteSelectedAnnotations();

        void SelectAllAnnotations();

        IAnnotation[] GetSelectedAnnotations();

        IAnnotation MergeSelectedAnnotations();

        void UpdateSelectedAnnotation(IAnnotation annotation);

        void CancelAddAnnotation();

        IAnnotationList GetUpdatedAnnotationList();

        bool AnyAnnotationsExist { get; }

        bool AnyHighlightedAnnotationsExist { get; }

        CaliperMeasureMode PlotCaliperMeasureMode { get; set; }

        CaliperType PlotCaliperType { get; set; }

        IsotopicMassAssignment CaliperMassAssignment { get; set; }

        double CaliperMassTolerance { get; set; }

        E_MASSWINDOWTYPE CaliperMassWindowType { get; set; }

        /// <summary>The text annotation whose settings a new one copies.</summary>
        IAnnotation CachedTextAnnotation { get; set; }

        IAnnotation CachedImageAnnotation { get; set; }

        IAnnotation CachedDeltaMassCaliper { get; set; }

        event UIUpdateAnnotationEventHandler ChangeAnnotationEvent;
    }

    /// <summary>A sorted column of a table.</summary>
    [Serializable]
    public struct SortedTableColumns
    {
        public string columnName;

        public bool ascending;
    }

    /// <summary>A table window: columns shown and hidden, sorting, filters, copy, print and export.</summary>
    public interface IUITableDisplay
    {
        ParameterSet[] ParameterSets { get; set; }

        bool AutoFitHeaders { get; set; }

        bool AutoSizeColumns { get; set; }

        bool AutoShowColumns { get; set; }

        bool ShowHiddenItems { get; set; }

        bool ShowCheckMarkStatusColumn { get; set; }

        /// <summary>The layout of the grid (columns, widths, order) as saved.</summary>
        MemoryStream TableLayout { get; set; }

        void ColumnSortAscending(int level, string column);

        void ColumnSortDescending(int level, string column);

        void UnsortAllColumns(int level);

        SortedTableColumns[] SortedColumns();

        void CopyColumnsToClipboard(int level, string[] columns, bool useNewlineSeparator);

        void CopySelectedToClipboard();

        void Export(IPSetReportCommand psetReportCommand);

        void Print(IPSetWindowReportOptions psetReportOptions, IPSetReportCommand psetReportCommand);

        bool HasEverHadData();

        void HideEmptyColumns();

        void HideColumnsByCategory(string category, bool isVisible);

        void HideColumns(int level, string[] columns);

        void ShowColumns(int level, string[] columns);

        void ShowAllColumns(int level);

        string[] VisibleColumns();

        bool IsFilterApplied(int level);

        void ClearAllFilters(int level);
    }

    /// <summary>A table whose rows hold rows of the next level.</summary>
    public interface IUINestedTableDisplay : IUITableDisplay
    {
        bool NestHorizontally { get; set; }

        void ShowLevel(int level);

        void ExpandRows(bool allRows);

        void CollapseRows(bool allRows);

        void UpdateRows();

        SortedTableColumns[][] SortedNestedColumns();

        string[][] VisibleNestedColumns();
    }

    /// <summary>A tool window (calculators, recalibration): it calculates from its parameter sets.</summary>
    public interface IUIToolDisplay
    {
        PSetReferences[] ParameterSets { get; set; }

        bool CalcAllowed { get; }

        void Calculate();

        bool HasData();

        void Refresh();

        void Reset();

        event UIUpdateContextMenuEventHandler ShowContextMenuEvent;
    }

    /// <summary>The settings editor window: the settings item shown and its buttons.</summary>
    public interface IUISettingsDisplay
    {
        IDataItem DataItem { get; }

        string RunButtonTooltip { get; }

        bool ButtonEnabled(ParamControlButtons button);

        int[] HighlightedData();

        /// <summary>Makes the panels take what the user typed.</summary>
        void FlushUserData();

        void OnButton_Click(object sender, UISettingsButtonPressEventArgs e);

        event UISettingsButtonPressEventHandler ButtonPressedEvent;
    }

    /// <summary>The navigator tree: how it organizes the items.</summary>
    public interface IUIViewDisplay
    {
        DataView OrganizationMode { get; set; }

        bool AnchoredChromatogramMode { get; set; }

        bool AnchoredSpectrumMode { get; set; }

        void ExpandAllSubnodes(IDataItem dataItem);

        event UIViewOrganizationChangedEventHandler OrganizationChangedEvent;
    }

    /// <summary>A panel of the annotation properties dialog: it edits one annotation.</summary>
    public interface IUIParamAnnotationControl
    {
        IAnnotation CurrentAnnotation { get; set; }

        IAnnotation OriginalAnnotation { get; set; }

        /// <summary>The x unit of the plot the annotation belongs to.</summary>
        DataUnit XDataUnit { get; set; }

        string ErrorMessage { get; }

        /// <summary>Shows the annotations' values.</summary>
        void InitializeControl();
    }

    /// <summary>What the annotation properties dialog hands back: the edited annotation and the image choices.</summary>
    public interface IAnnotationSettings
    {
        IAnnotation CurrentAnnotation { get; set; }

        IAnnotation OriginalAnnotation { get; set; }

        ImageFileType LastOpenedImageType { get; set; }

        string LastUsedImageAnnotationFolder { get; set; }
    }

    /// <summary>Image files an image annotation shows.</summary>
    public enum ImageFileType
    {
        JPG,
        png,
        Mol,
    }

    /// <summary>Where the user asked for a context menu.</summary>
    public enum ContextMenuLocation
    {
        Unknown,
        Title,
        Header,
        /// <summary>A column header under its two names: the tables raise ColumnHeader, most table menus read Header.</summary>
        ColumnHeader = Header,
        Cell,
        Legend,
        LegendItem,
        PlotArea,
        /// <summary>The plot area under other names: the plots raise PlotArea, the chromatogram menu reads PlotContent, the spectrum menu PlotWindow2, the other plot menus View.</summary>
        PlotContent = PlotArea,
        PlotWindow2 = PlotArea,
        View = PlotArea,
        PlotTitleMain,
        PlotWindow,
        UnzoomPlot,
        YAxis,
        IntegratedStickPeak,
        TreeControl,
        /// <summary>The tree's empty space: the tree raises TreeviewSpace, the tree menu reads TreeControl.</summary>
        TreeviewSpace = TreeControl,
        TreeviewItem,
        MethodExplorerNode,
        MethodExplorerSubstrateArea,
        SettingsEditorPanel,
        SequencePanel,
        SeqCoverageAddedToNavigator,
        StructureViewerContent,
    }

    #region Update display events
    /// <summary>The user highlighted one item.</summary>
    public class UIUpdateHighlightEventArgs : EventArgs
    {
        private readonly int m_elementId;

        public UIUpdateHighlightEventArgs(int elementId)
        {
            m_elementId = elementId;
        }

        /// <summary>Id of the data item.</summary>
        public int ElementId
        {
            get { return m_elementId; }
        }
    }

    public delegate void UIUpdateHighlightEventHandler(object sender, UIUpdateHighlightEventArgs e);

    /// <summary>The user changed the highlight state of several items.</summary>
    public class UIUpdateHighlightManyEventArgs : EventArgs
    {
        private readonly ItemStateChange[] m_items;

        public UIUpdateHighlightManyEventArgs(ItemStateChange[] items)
        {
            m_items = items;
        }

        public ItemStateChange[] Items
        {
            get { return m_items; }
        }
    }

    public delegate void UIUpdateHighlightManyEventHandler(object sender, UIUpdateHighlightManyEventArgs e);

    /// <summary>The user changed an item's check mark.</summary>
    public class UIUpdateMarkEventArgs : EventArgs
    {
        private readonly int m_elementId;

        public UIUpdateMarkEventArgs(int elementId)
        {
            m_elementId = elementId;
        }

        public int ElementId
        {
            get { return m_elementId; }
        }
    }

    public delegate void UIUpdateMarkEventHandler(object sender, UIUpdateMarkEventArgs e);

    /// <summary>The user asked to delete the highlighted items.</summary>
    public delegate void UIUpdateDeleteEventHandler(object sender, EventArgs e);

    /// <summary>The user changed the highlight state of an item's peaks.</summary>
    public class UIDisplayHighlightPeaksEventArgs : EventArgs
    {
        private readonly int m_elementId;
        private readonly ItemStateChange[] m_items;

        public UIDisplayHighlightPeaksEventArgs(int elementId, ItemStateChange[] items)
        {
            m_elementId = elementId;
            m_items = items;
        }

        /// <summary>Id of the data item the peaks belong to.</summary>
        public int ElementId
        {
            get { return m_elementId; }
        }

        /// <summary>The peaks (by index) and their new states.</summary>
        public ItemStateChange[] Items
        {
            get { return m_items; }
        }
    }

    public delegate void UIUpdateHighlightPeaksEventHandler(object sender, UIDisplayHighlightPeaksEventArgs e);

    /// <summary>The user asked for a context menu.</summary>
    public class UIDisplayContextMenuEventArgs : EventArgs
    {
        private readonly ContextMenuLocation m_location;
        private readonly IDataItem m_dataItem;
        private readonly int[] m_peakNumbers;

        public UIDisplayContextMenuEventArgs(ContextMenuLocation location, IDataItem dataItem, int[] peakNumbers)
        {
            m_location = location;
            m_dataItem = dataItem;
            m_peakNumbers = peakNumbers;
        }

        public ContextMenuLocation Location
        {
            get { return m_location; }
        }

        /// <summary>The item under the mouse (null when none).</summary>
        public IDataItem DataItem
        {
            get { return m_dataItem; }
        }

        /// <summary>The peaks under the mouse (null or empty when none).</summary>
        public int[] PeakNumbers
        {
            get { return m_peakNumbers; }
        }
    }

    public delegate void UIUpdateContextMenuEventHandler(object sender, UIDisplayContextMenuEventArgs e);

    /// <summary>The user asked for a plot's context menu.</summary>
    public class UIDisplayPlotContextMenuEventArgs : UIDisplayContextMenuEventArgs
    {
        private readonly IDataItem[] m_items;
        private readonly RangeCollection m_ranges;
        private readonly bool m_unzoom;
        private readonly bool m_clickOnAnnotationCaliper;

        public UIDisplayPlotContextMenuEventArgs(ContextMenuLocation location, IDataItem dataItem, int[] peakNumbers, IDataItem[] items, RangeCollection ranges, bool unzoom, bool clickOnAnnotationCaliper)
            : base(location, dataItem, peakNumbers)
        {
            m_items = items;
            m_ranges = ranges;
            m_unzoom = unzoom;
            m_clickOnAnnotationCaliper = clickOnAnnotationCaliper;
        }

        /// <summary>The items of the pane clicked.</summary>
        public IDataItem[] Items
        {
            get { return m_items; }
        }

        /// <summary>The ranges selected on the pane.</summary>
        public RangeCollection Ranges
        {
            get { return m_ranges; }
        }

        /// <summary>Whether an unzoom step is possible.</summary>
        public bool Unzoom
        {
            get { return m_unzoom; }
        }

        /// <summary>Whether the click was on an annotation or a caliper.</summary>
        public bool ClickOnAnnotationCaliper
        {
            get { return m_clickOnAnnotationCaliper; }
        }
    }

    /// <summary>The user asked for a table's context menu.</summary>
    public class UIDisplayTableContextMenuEventArgs : UIDisplayContextMenuEventArgs
    {
        private readonly int m_level;
        private readonly string[] m_hiddenColumns;
        private readonly string[] m_visibleColumns;
        private readonly string m_indicatedColumn;
        private readonly IResultAttributeDefinitions m_resultAttributeDefinitions;

        public UIDisplayTableContextMenuEventArgs(ContextMenuLocation location, IDataItem dataItem, int[] peakNumbers, int level, string[] hiddenColumns, string[] visibleColumns, string indicatedColumn, IResultAttributeDefinitions resultAttributeDefinitions)
            : base(location, dataItem, peakNumbers)
        {
            m_level = level;
            m_hiddenColumns = hiddenColumns;
            m_visibleColumns = visibleColumns;
            m_indicatedColumn = indicatedColumn;
            m_resultAttributeDefinitions = resultAttributeDefinitions;
        }

        /// <summary>The band (nesting level) clicked.</summary>
        public int Level
        {
            get { return m_level; }
        }

        public string[] HiddenColumns
        {
            get { return m_hiddenColumns; }
        }

        public string[] VisibleColumns
        {
            get { return m_visibleColumns; }
        }

        /// <summary>Caption of the column clicked (null when none).</summary>
        public string IndicatedColumn
        {
            get { return m_indicatedColumn; }
        }

        /// <summary>The result attributes the level's columns show.</summary>
        public IResultAttributeDefinitions ResultAttributeDefinitions
        {
            get { return m_resultAttributeDefinitions; }
        }
    }

    /// <summary>An item's annotations changed (or the user asked for their properties).</summary>
    public class UIUpdateAnnotationEventArgs : EventArgs
    {
        private readonly int m_dataItemId;
        private readonly IAnnotationList m_annotationList;
        private readonly bool m_showPropertiesDialog;

        public UIUpdateAnnotationEventArgs(int dataItemId, IAnnotationList annotationList, bool showPropertiesDialog)
        {
            m_dataItemId = dataItemId;
            m_annotationList = annotationList;
            m_showPropertiesDialog = showPropertiesDialog;
        }

        public int DataItemId
        {
            get { return m_dataItemId; }
        }

        /// <summary>The item's annotations as they are now.</summary>
        public IAnnotationList AnnotationList
        {
            get { return m_annotationList; }
        }

        /// <summary>True when the user asked for the annotation properties dialog.</summary>
        public bool ShowPropertiesDialog
        {
            get { return m_showPropertiesDialog; }
        }
    }

    public delegate void UIUpdateAnnotationEventHandler(object sender, UIUpdateAnnotationEventArgs e);
    #endregion

    #region Graphics display events
    /// <summary>The user asked to extract from the ranges selected on an item.</summary>
    public class UIGraphicsExtractDefaultEventArgs : EventArgs
    {
        private readonly RangeCollection m_rangeCollection;
        private readonly IDataItem m_item;

        public UIGraphicsExtractDefaultEventArgs(RangeCollection rangeCollection, IDataItem item)
        {
            m_rangeCollection = rangeCollection;
            m_item = item;
        }

        public RangeCollection RangeCollection
        {
            get { return m_rangeCollection; }
        }

        public IDataItem Item
        {
            get { return m_item; }
        }
    }

    public delegate void UIGraphicsExtractDefaultEventHandler(object sender, UIGraphicsExtractDefaultEventArgs e);

    /// <summary>The plot changed its mouse tool.</summary>
    public class UIGraphicsMouseModeEventArgs : EventArgs
    {
        private readonly MouseTool m_mouseMode;

        public UIGraphicsMouseModeEventArgs(MouseTool mouseMode)
        {
            m_mouseMode = mouseMode;
        }

        public MouseTool MouseMode
        {
            get { return m_mouseMode; }
        }
    }

    public delegate void UIGraphicsMouseModeEventHandler(object sender, UIGraphicsMouseModeEventArgs e);

    /// <summary>The plot entered or left overlaid mode.</summary>
    public class UIGraphicsOverlaidModeEventArgs : EventArgs
    {
        private readonly bool m_overlaidModeEnabled;

        public UIGraphicsOverlaidModeEventArgs(bool overlaidModeEnabled)
        {
            m_overlaidModeEnabled = overlaidModeEnabled;
        }

        public bool OverlaidModeEnabled
        {
            get { return m_overlaidModeEnabled; }
        }
    }

    public delegate void UIGraphicsOverlaidModeEventHandler(object sender, UIGraphicsOverlaidModeEventArgs e);

    /// <summary>The user set a new peak display threshold (or left the threshold mode).</summary>
    public class UIGraphicsAdjustPeakThresholdEventArgs : EventArgs
    {
        private readonly bool m_changeThreshold;
        private readonly double m_newThreshold;

        public UIGraphicsAdjustPeakThresholdEventArgs(bool changeThreshold, double newThreshold)
        {
            m_changeThreshold = changeThreshold;
            m_newThreshold = newThreshold;
        }

        /// <summary>True when the threshold is to change.</summary>
        public bool ChangeThreshold
        {
            get { return m_changeThreshold; }
        }

        public double NewThreshold
        {
            get { return m_newThreshold; }
        }
    }

    public delegate void UIGraphicsAdjustPeakThresholdEventHandler(object sender, UIGraphicsAdjustPeakThresholdEventArgs e);

    /// <summary>The user drew a baseline to integrate (or change) a peak by hand.</summary>
    public class UIGraphicsManualIntegrationEventArgs : EventArgs
    {
        private readonly int m_itemId;

        /// <summary>Start of the baseline (item units).</summary>
        public double startX;

        public double startY;

        /// <summary>End of the baseline (item units).</summary>
        public double endX;

        public double endY;

        public UIGraphicsManualIntegrationEventArgs(int itemId, double startX, double startY, double endX, double endY)
        {
            m_itemId = itemId;
            this.startX = startX;
            this.startY = startY;
            this.endX = endX;
            this.endY = endY;
        }

        public int ItemId
        {
            get { return m_itemId; }
        }
    }

    public delegate void UIGraphicsManualIntegrationEventHandler(object sender, UIGraphicsManualIntegrationEventArgs e);

    /// <summary>The navigator tree changed how it organizes the items.</summary>
    public class UIViewOrganizationChangedEventArgs : EventArgs
    {
        private readonly DataView m_organization;

        public UIViewOrganizationChangedEventArgs(DataView organization)
        {
            m_organization = organization;
        }

        public DataView Organization
        {
            get { return m_organization; }
        }
    }

    public delegate void UIViewOrganizationChangedEventHandler(object sender, UIViewOrganizationChangedEventArgs e);
    #endregion
}
