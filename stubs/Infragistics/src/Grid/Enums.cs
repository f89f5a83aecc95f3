// Stand-in for the third-party data grid (namespace Infragistics.Win.UltraWinGrid): its enumerations.
// Written from the program's callers only.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>How columns fill the grid's width.</summary>
    public enum AutoFitStyle { None = 0, ResizeAllColumns = 1, ExtendLastColumn = 2 }
    /// <summary>Whether and where rows may be added.</summary>
    public enum AllowAddNew { Default = 0, Yes = 1, No = 2, TemplateOnBottom = 3, TemplateOnTop = 4, FixedAddRowOnTop = 5, FixedAddRowOnBottom = 6 }
    /// <summary>Whether columns may be moved.</summary>
    public enum AllowColMoving { Default = 0, NotAllowed = 1, WithinBand = 2, WithinGroup = 3 }
    /// <summary>Whether columns may be sized.</summary>
    public enum AllowColSizing { Default = 0, None = 1, Free = 2, Synchronized = 3 }
    /// <summary>Whether columns may be swapped.</summary>
    public enum AllowColSwapping { Default = 0, NotAllowed = 1, WithinBand = 2, WithinGroup = 3 }
    /// <summary>Whether summaries may be shown.</summary>
    public enum AllowRowSummaries { Default = 0, True = 1, False = 2, BasedOnDataType = 3, SingleSummary = 4 }
    /// <summary>When cell buttons show.</summary>
    public enum ButtonDisplayStyle { OnMouseEnter = 0, Always = 1, OnCellActivate = 2, OnRowActivate = 3 }
    /// <summary>What a click on a cell does.</summary>
    public enum CellClickAction { Default = 0, Edit = 1, RowSelect = 2, CellSelect = 3, EditAndSelectText = 4 }
    /// <summary>How cells are drawn.</summary>
    public enum CellDisplayStyle { Default = 0, FullEditorDisplay = 1, FormattedText = 2, PlainText = 3 }
    /// <summary>How columns size themselves.</summary>
    public enum ColumnAutoSizeMode { Default = 0, None = 1, VisibleRows = 2, SiblingRowsOnly = 3, AllRowsInBand = 4 }
    /// <summary>Where a column can be sized.</summary>
    public enum ColumnSizingArea { Default = 0, HeadersOnly = 1, CellsOnly = 2, EntireColumn = 3 }
    /// <summary>The editor style of a column.</summary>
    public enum ColumnStyle { Default = 0, Edit = 1, EditButton = 2, CheckBox = 3, DropDown = 4, DropDownList = 5, Button = 6, URL = 7 }
    /// <summary>How empty rows are drawn.</summary>
    public enum EmptyRowStyle { AlignWithDataRows = 0, PrefixWithEmptyCell = 1, ExtendFirstCell = 2, HideRowSelector = 3 }
    /// <summary>What a click on a header does.</summary>
    public enum HeaderClickAction { Default = 0, Select = 1, SortSingle = 2, SortMulti = 3, ExternalSortSingle = 4, ExternalSortMulti = 5 }
    /// <summary>How rows load.</summary>
    public enum LoadStyle { PreloadRows = 0, LoadOnDemand = 1 }
    /// <summary>How the row selector header is drawn.</summary>
    public enum RowSelectorHeaderStyle { Default = 0, None = 1, ExtendFirstColumn = 2, SeparateElement = 3, ColumnChooserButton = 4 }
    /// <summary>How rows are sized.</summary>
    public enum RowSizing { Default = 0, Fixed = 1, Free = 2, Sychronized = 3, AutoFixed = 4, AutoFree = 5 }
    /// <summary>How far the grid scrolls.</summary>
    public enum ScrollBounds { ScrollToLastItem = 0, ScrollToFill = 1, None = 2 }
    /// <summary>How scrolling redraws.</summary>
    public enum ScrollStyle { Default = 0, Deferred = 1, Immediate = 2 }
    /// <summary>How many items may be selected.</summary>
    public enum SelectType { Default = 0, None = 1, Single = 2, Extended = 3, SingleAutoDrag = 4, ExtendedAutoDrag = 5 }
    /// <summary>The sort direction of a column.</summary>
    public enum SortIndicator { None = 0, Ascending = 1, Descending = 2, Disabled = 3 }
    /// <summary>When edits are written to the data source.</summary>
    public enum UpdateMode { OnRowChange = 0, OnCellChange = 1, OnUpdate = 2, OnRowChangeOrLostFocus = 3, OnCellChangeOrLostFocus = 4, OnRowChangeOrInvalidate = 5 }
    /// <summary>How bands are laid out.</summary>
    public enum ViewStyleBand { Vertical = 0, Horizontal = 1, OutlookGroupBy = 2 }
    /// <summary>Single or multiple bands.</summary>
    public enum ViewStyle { SingleBand = 0, MultiBand = 1 }
    /// <summary>How filters are offered.</summary>
    public enum FilterUIType { Default = 0, HeaderIcons = 1, FilterRow = 2 }
    /// <summary>Which child row.</summary>
    public enum ChildRow { First = 0, Last = 1 }
    /// <summary>Which sibling row.</summary>
    public enum SiblingRow { First = 0, Last = 1, Next = 2, Previous = 3 }
    /// <summary>Which rows an enumerator gives.</summary>
    [Flags]
    public enum GridRowType { DataRow = 1, GroupByRow = 2 }
    /// <summary>Which rows sizing measures.</summary>
    public enum PerformAutoSizeType { None = 0, VisibleRows = 1, AllRowsInBand = 2 }
    /// <summary>How columns are clipped on a printed page.</summary>
    public enum ColumnClipMode { Default = 0, RepeatClippedColumns = 1, Hide = 2 }
    /// <summary>Which settings of a layout are saved or loaded.</summary>
    [Flags]
    public enum PropertyCategories { Bands = 1, Groups = 2, Appearances = 4, SortedColumns = 8, ColumnFilters = 16, General = 32, AppearanceCollection = 64, ValueLists = 128, UnboundColumns = 256, Summaries = 512, All = -1 }
    /// <summary>Which settings of rows are printed.</summary>
    [Flags]
    public enum RowPropertyCategories { None = 0, Appearance = 1, CellAppearance = 2, Hidden = 4, Height = 8, Description = 16, All = 65535 }
    /// <summary>Whether a cell can be activated and edited.</summary>
    public enum Activation { AllowEdit = 0, ActivateOnly = 1, NoEdit = 2, Disabled = 3 }
    /// <summary>How row selectors look.</summary>
    public enum RowSelectorStyle { Default = 0, None = 1, Standard = 2, XPThemed = 3 }
    /// <summary>What a fixed header indicator looks like.</summary>
    public enum FixedHeaderIndicator { Default = 0, Button = 1, InSwapDropDown = 2, None = 3 }
    /// <summary>Comparison of a filter condition.</summary>
    public enum FilterComparisionOperator { Equals = 0, NotEquals = 1, LessThan = 2, LessThanOrEqualTo = 3, GreaterThan = 4, GreaterThanOrEqualTo = 5, Like = 6, Match = 7, NotLike = 8, DoesNotMatch = 9, StartsWith = 10, Contains = 11, EndsWith = 12 }
    /// <summary>How filter conditions combine.</summary>
    public enum FilterLogicalOperator { And = 0, Or = 1 }
    /// <summary>Errors the grid reports.</summary>
    public enum ErrorType { Generic = 0, Data = 1, Print = 2 }
}
