// Stand-in for the third-party data grid (namespace Infragistics.Win.UltraWinGrid): the layout of a grid,
// its bands (one per level of the bound data), columns, headers, sort and filter settings, and the layout's
// own XML format (SaveAsXml/LoadFromXml). Written from the program's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Which error information of the bound data a grid shows.</summary>
    public enum SupportDataErrorInfo
    {
        None,
        RowsAndCells,
    }

    /// <summary>Settings of bands that a band's own settings override where they are set.</summary>
    public class UltraGridOverride
    {
        /// <summary>Whether rows may be added.</summary>
        public AllowAddNew AllowAddNew { get; set; }
        /// <summary>Whether rows may be deleted.</summary>
        public DefaultableBoolean AllowDelete { get; set; }
        /// <summary>Whether cells may be edited.</summary>
        public DefaultableBoolean AllowUpdate { get; set; }
        /// <summary>Whether columns may be moved.</summary>
        public AllowColMoving AllowColMoving { get; set; }
        /// <summary>Whether columns may be sized.</summary>
        public AllowColSizing AllowColSizing { get; set; }
        /// <summary>Whether columns may be swapped.</summary>
        public AllowColSwapping AllowColSwapping { get; set; }
        /// <summary>Whether rows may be filtered.</summary>
        public DefaultableBoolean AllowRowFiltering { get; set; }
        /// <summary>Whether summaries may be shown.</summary>
        public AllowRowSummaries AllowRowSummaries { get; set; }
        /// <summary>Whether rows may be grouped.</summary>
        public DefaultableBoolean AllowGroupBy { get; set; }
        /// <summary>Header border.</summary>
        public UIElementBorderStyle BorderStyleHeader { get; set; }
        /// <summary>Cell border.</summary>
        public UIElementBorderStyle BorderStyleCell { get; set; }
        /// <summary>Row border.</summary>
        public UIElementBorderStyle BorderStyleRow { get; set; }
        /// <summary>What a click on a cell does.</summary>
        public CellClickAction CellClickAction { get; set; }
        /// <summary>Padding in cells.</summary>
        public int CellPadding { get; set; } = -1;
        /// <summary>Spacing between cells.</summary>
        public int CellSpacing { get; set; } = -1;
        /// <summary>What a click on a header does.</summary>
        public HeaderClickAction HeaderClickAction { get; set; }
        /// <summary>Header look.</summary>
        public HeaderStyle HeaderStyle { get; set; }
        /// <summary>Whether rows show selectors.</summary>
        public DefaultableBoolean RowSelectors { get; set; }
        /// <summary>Row selector header look.</summary>
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        /// <summary>Row selector look.</summary>
        public HeaderStyle RowSelectorStyle { get; set; }
        /// <summary>How rows are sized.</summary>
        public RowSizing RowSizing { get; set; }
        /// <summary>How many cells may be selected.</summary>
        public SelectType SelectTypeCell { get; set; }
        /// <summary>How many columns may be selected.</summary>
        public SelectType SelectTypeCol { get; set; }
        /// <summary>How many rows may be selected.</summary>
        public SelectType SelectTypeRow { get; set; }
        /// <summary>How filters are offered.</summary>
        public FilterUIType FilterUIType { get; set; }
        /// <summary>How columns size themselves.</summary>
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        /// <summary>Where columns are sized.</summary>
        public ColumnSizingArea ColumnSizingArea { get; set; }
        /// <summary>Whether rows show expansion indicators.</summary>
        public ShowExpansionIndicator ExpansionIndicator { get; set; }
        /// <summary>Whether the data's error information is shown.</summary>
        public object SupportDataErrorInfo { get; set; }
        /// <summary>Fixed header indicator.</summary>
        public FixedHeaderIndicator FixedHeaderIndicator { get; set; }
        /// <summary>Default row height.</summary>
        public int DefaultRowHeight { get; set; } = -1;
        /// <summary>Largest number of selected rows (0: any).</summary>
        public int MaxSelectedRows { get; set; }
        /// <summary>Active row.</summary>
        public Appearance ActiveRowAppearance { get; set; } = new Appearance();
        /// <summary>Active cell.</summary>
        public Appearance ActiveCellAppearance { get; set; } = new Appearance();
        /// <summary>Card area.</summary>
        public Appearance CardAreaAppearance { get; set; } = new Appearance();
        /// <summary>Cells.</summary>
        public Appearance CellAppearance { get; set; } = new Appearance();
        /// <summary>Cells with data errors.</summary>
        public Appearance DataErrorCellAppearance { get; set; } = new Appearance();
        /// <summary>Fixed headers.</summary>
        public Appearance FixedHeaderAppearance { get; set; } = new Appearance();
        /// <summary>Group-by rows.</summary>
        public Appearance GroupByRowAppearance { get; set; } = new Appearance();
        /// <summary>Headers.</summary>
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        /// <summary>Rows.</summary>
        public Appearance RowAppearance { get; set; } = new Appearance();
        /// <summary>Every other row.</summary>
        public Appearance RowAlternateAppearance { get; set; } = new Appearance();
        /// <summary>Row selectors.</summary>
        public Appearance RowSelectorAppearance { get; set; } = new Appearance();
        /// <summary>Selected rows.</summary>
        public Appearance SelectedRowAppearance { get; set; } = new Appearance();
        /// <summary>Selected cells.</summary>
        public Appearance SelectedCellAppearance { get; set; } = new Appearance();
        /// <summary>The template row for adding.</summary>
        public Appearance TemplateAddRowAppearance { get; set; } = new Appearance();

        internal void CopyFrom(UltraGridOverride o)
        {
            foreach (System.Reflection.PropertyInfo p in typeof(UltraGridOverride).GetProperties())
                if (p.CanWrite && p.PropertyType != typeof(Appearance)) p.SetValue(this, p.GetValue(o, null), null);
        }
    }

    /// <summary>The group-by box above the grid.</summary>
    public class GroupByBox
    {
        /// <summary>Whether it is hidden.</summary>
        public bool Hidden { get; set; }
        /// <summary>Prompt text.</summary>
        public string Prompt { get; set; }
        /// <summary>Border.</summary>
        public UIElementBorderStyle BorderStyle { get; set; }
        /// <summary>Appearance.</summary>
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>Band labels.</summary>
        public Appearance BandLabelAppearance { get; set; } = new Appearance();
        /// <summary>Prompt.</summary>
        public Appearance PromptAppearance { get; set; } = new Appearance();
    }

    /// <summary>Settings of the empty rows below the data.</summary>
    public class EmptyRowSettings
    {
        /// <summary>Whether empty rows show.</summary>
        public bool ShowEmptyRows { get; set; }
        /// <summary>How they are drawn.</summary>
        public EmptyRowStyle Style { get; set; }
    }

    /// <summary>A vertical scroll region (the grid has one).</summary>
    public class RowScrollRegion
    {
        private readonly UltraGrid m_grid;
        internal RowScrollRegion(UltraGrid grid) { m_grid = grid; }

        /// <summary>The rows in view.</summary>
        public VisibleRowsCollection VisibleRows { get { return new VisibleRowsCollection(m_grid == null ? new List<UltraGridRow>() : m_grid.RowsInView()); } }

        /// <summary>Scrolls a row into view.</summary>
        public void ScrollRowIntoView(UltraGridRow row) { if (m_grid != null) m_grid.ScrollIntoView(row); }

        /// <summary>Index of the first row shown.</summary>
        public int ScrollPosition
        {
            get { return m_grid == null ? 0 : m_grid.FirstDisplayedIndex; }
            set { if (m_grid != null) m_grid.FirstDisplayedIndex = value; }
        }
    }

    /// <summary>A row in view.</summary>
    public class VisibleRow
    {
        internal VisibleRow(UltraGridRow row) { Row = row; }
        /// <summary>The row.</summary>
        public UltraGridRow Row { get; private set; }
    }

    /// <summary>The rows in view of a scroll region.</summary>
    public class VisibleRowsCollection : IEnumerable
    {
        private readonly List<VisibleRow> m_rows = new List<VisibleRow>();
        internal VisibleRowsCollection(List<UltraGridRow> rows) { foreach (UltraGridRow r in rows) m_rows.Add(new VisibleRow(r)); }
        /// <summary>Number of rows in view.</summary>
        public int Count { get { return m_rows.Count; } }
        /// <summary>The row in view at an index.</summary>
        public VisibleRow this[int index] { get { return m_rows[index]; } }
        /// <summary>Enumerates the rows in view.</summary>
        public IEnumerator GetEnumerator() { return m_rows.GetEnumerator(); }
    }

    /// <summary>The vertical scroll regions.</summary>
    public class RowScrollRegionsCollection : IEnumerable
    {
        private readonly List<RowScrollRegion> m_regions = new List<RowScrollRegion>();
        internal RowScrollRegionsCollection(UltraGrid grid) { m_regions.Add(new RowScrollRegion(grid)); }
        /// <summary>Number of regions.</summary>
        public int Count { get { return m_regions.Count; } }
        /// <summary>The region at an index.</summary>
        public RowScrollRegion this[int index] { get { return m_regions[index]; } }
        /// <summary>Enumerates the regions.</summary>
        public IEnumerator GetEnumerator() { return m_regions.GetEnumerator(); }
    }

    /// <summary>
    /// A horizontal scroll region. This stand-in keeps the regions and the columns' assignment to them, and
    /// shows every column in one view.
    /// </summary>
    public class ColScrollRegion
    {
        private readonly ColScrollRegionsCollection m_owner;
        internal ColScrollRegion(ColScrollRegionsCollection owner) { m_owner = owner; }
        /// <summary>Width.</summary>
        public int Width { get; set; }
        /// <summary>Index among the regions.</summary>
        public int Index { get { return m_owner.IndexOf(this); } }
        /// <summary>Splits the region in two and returns the new region (after this one).</summary>
        public ColScrollRegion Split() { return Split(Width / 2); }
        /// <summary>Splits the region at a width and returns the new region (after this one).</summary>
        public ColScrollRegion Split(int width)
        {
            ColScrollRegion region = new ColScrollRegion(m_owner);
            region.Width = Math.Max(0, Width - width);
            Width = width;
            m_owner.Insert(Index + 1, region);
            return region;
        }
    }

    /// <summary>The horizontal scroll regions.</summary>
    public class ColScrollRegionsCollection : IEnumerable
    {
        private readonly List<ColScrollRegion> m_regions = new List<ColScrollRegion>();
        internal ColScrollRegionsCollection() { m_regions.Add(new ColScrollRegion(this)); }
        internal int IndexOf(ColScrollRegion region) { return m_regions.IndexOf(region); }
        internal void Insert(int index, ColScrollRegion region) { m_regions.Insert(index, region); }
        /// <summary>Removes a region (the first one stays).</summary>
        public void Remove(ColScrollRegion region) { if (m_regions.Count > 1) m_regions.Remove(region); }
        /// <summary>Number of regions.</summary>
        public int Count { get { return m_regions.Count; } }
        /// <summary>The region at an index.</summary>
        public ColScrollRegion this[int index] { get { return m_regions[index]; } }
        /// <summary>Enumerates the regions.</summary>
        public IEnumerator GetEnumerator() { return m_regions.GetEnumerator(); }
    }

    /// <summary>
    /// The layout of a grid: its bands and columns with their settings, and settings of the whole grid.
    /// A print layout is a copy of the grid's layout whose rows stand for the grid's rows.
    /// </summary>
    public class UltraGridLayout
    {
        private readonly UltraGrid m_grid;
        private readonly BandsCollection m_bands;
        private readonly AppearancesCollection m_appearances = new AppearancesCollection();
        private readonly RowScrollRegionsCollection m_rowScrollRegions;
        private readonly ColScrollRegionsCollection m_colScrollRegions = new ColScrollRegionsCollection();
        internal RowsCollection m_printRows;
        private UIElement m_uiElement;

        internal UltraGridLayout(UltraGrid grid)
        {
            m_grid = grid;
            m_bands = new BandsCollection(this);
            m_rowScrollRegions = new RowScrollRegionsCollection(grid);
        }

        /// <summary>The grid.</summary>
        public UltraGrid Grid { get { return m_grid; } }
        /// <summary>The bands.</summary>
        public BandsCollection Bands { get { return m_bands; } }
        /// <summary>The bands as serialized by the designer.</summary>
        public BandsCollection BandsSerializer { get { return m_bands; } }
        /// <summary>Settings of every band.</summary>
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        /// <summary>Appearance of the grid.</summary>
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>Named appearances.</summary>
        public AppearancesCollection Appearances { get { return m_appearances; } }
        /// <summary>How columns fill the width.</summary>
        public AutoFitStyle AutoFitStyle
        {
            get { return m_autoFitStyle; }
            set { m_autoFitStyle = value; if (m_grid != null) m_grid.ApplyColumnWidths(); }
        }
        private AutoFitStyle m_autoFitStyle;
        /// <summary>Whether columns fill the width (the older form of AutoFitStyle).</summary>
        public bool AutoFitColumns
        {
            get { return AutoFitStyle == AutoFitStyle.ResizeAllColumns; }
            set { AutoFitStyle = value ? AutoFitStyle.ResizeAllColumns : AutoFitStyle.None; }
        }
        /// <summary>How bands are laid out: a child band's rows under their parent row, or beside its columns.</summary>
        public ViewStyleBand ViewStyleBand
        {
            get { return m_viewStyleBand; }
            set { m_viewStyleBand = value; if (m_grid != null) m_grid.RefreshView(); }
        }
        private ViewStyleBand m_viewStyleBand;
        /// <summary>Single or multiple bands.</summary>
        public ViewStyle ViewStyle { get; set; } = ViewStyle.MultiBand;
        /// <summary>How far the grid scrolls.</summary>
        public ScrollBounds ScrollBounds { get; set; }
        /// <summary>How scrolling redraws.</summary>
        public ScrollStyle ScrollStyle { get; set; }
        /// <summary>Border.</summary>
        public UIElementBorderStyle BorderStyle { get; set; }
        /// <summary>Whether the caption shows.</summary>
        public DefaultableBoolean CaptionVisible { get; set; }
        /// <summary>The group-by box.</summary>
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        /// <summary>Empty rows.</summary>
        public EmptyRowSettings EmptyRowSettings { get; } = new EmptyRowSettings();
        /// <summary>Largest number of column scroll regions.</summary>
        public int MaxColScrollRegions { get; set; }
        /// <summary>Largest number of row scroll regions.</summary>
        public int MaxRowScrollRegions { get; set; }
        /// <summary>Row scroll regions.</summary>
        public RowScrollRegionsCollection RowScrollRegions { get { return m_rowScrollRegions; } }
        /// <summary>Column scroll regions.</summary>
        public ColScrollRegionsCollection ColScrollRegions { get { return m_colScrollRegions; } }
        /// <summary>Whether headers may be fixed.</summary>
        public bool UseFixedHeaders { get; set; }
        /// <summary>How rows load.</summary>
        public LoadStyle LoadStyle { get; set; }
        /// <summary>Whether the column chooser is offered.</summary>
        public DefaultableBoolean ColumnChooserEnabled { get; set; }
        /// <summary>Tab navigation.</summary>
        public object TabNavigation { get; set; }
        /// <summary>Value lists.</summary>
        public List<ValueList> ValueLists { get; } = new List<ValueList>();

        /// <summary>The active row (the grid's).</summary>
        public UltraGridRow ActiveRow
        {
            get { return m_grid == null ? null : m_grid.ActiveRow; }
            set { if (m_grid != null) m_grid.ActiveRow = value; }
        }

        /// <summary>The top-level rows (of the grid, or of this print layout).</summary>
        public RowsCollection Rows { get { return m_printRows ?? (m_grid == null ? null : m_grid.Rows); } }

        /// <summary>The grid's element, for hit tests.</summary>
        public UIElement UIElement
        {
            get
            {
                if (m_grid == null) return null;
                if (m_uiElement == null)
                    m_uiElement = new UIElement(new Rectangle(Point.Empty, m_grid.Size), p => m_grid.HitTest(p), m_grid);
                return m_uiElement;
            }
        }

        /// <summary>
        /// Writes this stand-in's layout XML: per band its key, and per column its key, caption, visible
        /// position, width, hidden state and sort direction.
        /// </summary>
        public void SaveAsXml(Stream stream, PropertyCategories categories)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("GridLayout");
            doc.AppendChild(root);
            foreach (UltraGridBand band in m_bands)
            {
                XmlElement b = doc.CreateElement("Band");
                b.SetAttribute("key", band.Key);
                root.AppendChild(b);
                foreach (UltraGridColumn column in band.Columns)
                {
                    XmlElement c = doc.CreateElement("Column");
                    c.SetAttribute("key", column.Key);
                    c.SetAttribute("caption", column.Header.Caption);
                    c.SetAttribute("position", column.Header.VisiblePosition.ToString(CultureInfo.InvariantCulture));
                    c.SetAttribute("width", column.Width.ToString(CultureInfo.InvariantCulture));
                    c.SetAttribute("hidden", column.Hidden ? "true" : "false");
                    if ((categories & PropertyCategories.SortedColumns) != 0)
                        c.SetAttribute("sort", column.SortIndicator.ToString());
                    b.AppendChild(c);
                }
            }
            doc.Save(stream);
        }

        /// <summary>Writes the layout XML.</summary>
        public void SaveAsXml(Stream stream) { SaveAsXml(stream, PropertyCategories.All); }

        /// <summary>
        /// Reads layout XML written by <see cref="SaveAsXml(Stream, PropertyCategories)"/> onto the bands and
        /// columns of the same keys. A layout it cannot read leaves the layout as it is.
        /// </summary>
        public void LoadFromXml(Stream stream, PropertyCategories categories)
        {
            XmlDocument doc = new XmlDocument();
            try { doc.Load(stream); }
            catch (XmlException) { return; }
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "GridLayout") return;
            foreach (XmlElement b in doc.DocumentElement.SelectNodes("Band"))
            {
                UltraGridBand band = m_bands.Find(b.GetAttribute("key"));
                if (band == null) continue;
                foreach (XmlElement c in b.SelectNodes("Column"))
                {
                    string key = c.GetAttribute("key");
                    if (!band.Columns.Exists(key)) continue;
                    UltraGridColumn column = band.Columns[key];
                    int i;
                    if (c.HasAttribute("caption")) column.Header.Caption = c.GetAttribute("caption");
                    if (int.TryParse(c.GetAttribute("position"), NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) column.Header.VisiblePosition = i;
                    if (int.TryParse(c.GetAttribute("width"), NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) column.Width = i;
                    column.Hidden = c.GetAttribute("hidden") == "true";
                    string sort = c.GetAttribute("sort");
                    if ((categories & PropertyCategories.SortedColumns) != 0 && !string.IsNullOrEmpty(sort) && Enum.IsDefined(typeof(SortIndicator), sort))
                        column.SortIndicator = (SortIndicator)Enum.Parse(typeof(SortIndicator), sort);
                }
            }
            if (m_grid != null) m_grid.RefreshView();
        }

        /// <summary>Reads layout XML.</summary>
        public void LoadFromXml(Stream stream) { LoadFromXml(stream, PropertyCategories.All); }

        /// <summary>Copies another layout's settings (bands of the same keys).</summary>
        public void CopyFrom(UltraGridLayout source, PropertyCategories categories)
        {
            MemoryStream ms = new MemoryStream();
            source.SaveAsXml(ms, categories);
            ms.Position = 0;
            LoadFromXml(ms, categories);
            Override.CopyFrom(source.Override);
        }

        /// <summary>Copies another layout's settings.</summary>
        public void CopyFrom(UltraGridLayout source) { CopyFrom(source, PropertyCategories.All); }

        /// <summary>Refreshes the grid.</summary>
        public void Refresh() { if (m_grid != null) m_grid.RefreshView(); }

        /// <summary>Resolves a setting of a band: the band's where set, else the layout's.</summary>
        internal T Resolve<T>(UltraGridBand band, Func<UltraGridOverride, T> get, T unset)
        {
            if (band != null)
            {
                T v = get(band.Override);
                if (!EqualityComparer<T>.Default.Equals(v, unset)) return v;
            }
            return get(Override);
        }
    }

    /// <summary>The bands of a layout.</summary>
    public class BandsCollection : IEnumerable
    {
        private readonly UltraGridLayout m_layout;
        private readonly List<UltraGridBand> m_bands = new List<UltraGridBand>();

        internal BandsCollection(UltraGridLayout layout) { m_layout = layout; }

        /// <summary>Number of bands.</summary>
        public int Count { get { return m_bands.Count; } }
        /// <summary>The band at an index (its level). A grid always has band 0, bound or not: it is made
        /// when asked for, and its settings carry over to the band 0 of the data bound later.</summary>
        public UltraGridBand this[int index]
        {
            get
            {
                if (index == 0 && m_bands.Count == 0) Add(new UltraGridBand(m_layout, "Band 0", 0, null));
                return m_bands[index];
            }
        }
        /// <summary>The band with a key.</summary>
        public UltraGridBand this[string key]
        {
            get
            {
                UltraGridBand b = Find(key);
                if (b == null) throw new ArgumentException("Key not found: " + key);
                return b;
            }
        }
        /// <summary>Whether a band with the key exists.</summary>
        public bool Exists(string key) { return Find(key) != null; }
        internal UltraGridBand Find(string key) { return m_bands.Find(b => b.Key == key); }
        /// <summary>Adds a band (designer serialization).</summary>
        public void Add(UltraGridBand band)
        {
            UltraGridBand existing = Find(band.Key);
            if (existing != null) { existing.TakeSettings(band); return; }
            band.m_layout = m_layout;
            band.m_index = m_bands.Count;
            m_bands.Add(band);
        }
        internal void Clear() { m_bands.Clear(); }
        /// <summary>Enumerates the bands.</summary>
        public IEnumerator GetEnumerator() { return m_bands.GetEnumerator(); }
    }

    /// <summary>
    /// One level of the bound data: its columns and settings. Band 0 holds the top-level rows; a child band
    /// holds the rows of a list property (or relation) of its parent band's rows.
    /// </summary>
    public class UltraGridBand
    {
        internal UltraGridLayout m_layout;
        internal int m_index;
        private readonly ColumnsCollection m_columns;
        private readonly SortedColumnsCollection m_sortedColumns;
        private readonly ColumnFiltersCollection m_columnFilters;
        internal PropertyDescriptor m_childProperty; // the parent band's list property giving this band's rows

        /// <summary>A band with a key.</summary>
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            m_columns = new ColumnsCollection(this);
            m_sortedColumns = new SortedColumnsCollection(this);
            m_columnFilters = new ColumnFiltersCollection(this);
        }

        internal UltraGridBand(UltraGridLayout layout, string key, int index, UltraGridBand parent) : this(key, parent == null ? -1 : parent.Index)
        {
            m_layout = layout;
            m_index = index;
            ParentBand = parent;
        }

        /// <summary>The key (the list's name).</summary>
        public string Key { get; set; }
        /// <summary>The level.</summary>
        public int Index { get { return m_index; } }
        /// <summary>The layout.</summary>
        public UltraGridLayout Layout { get { return m_layout; } }
        /// <summary>The parent band (null: band 0).</summary>
        public UltraGridBand ParentBand { get; internal set; }
        /// <summary>The parent band's column that holds this band's rows.</summary>
        public UltraGridColumn ParentColumn { get { return ParentBand == null || m_childProperty == null || !ParentBand.Columns.Exists(m_childProperty.Name) ? null : ParentBand.Columns[m_childProperty.Name]; } }
        /// <summary>The columns.</summary>
        public ColumnsCollection Columns { get { return m_columns; } }
        /// <summary>The columns rows are sorted by.</summary>
        public SortedColumnsCollection SortedColumns { get { return m_sortedColumns; } }
        /// <summary>The column filters.</summary>
        public ColumnFiltersCollection ColumnFilters { get { return m_columnFilters; } }
        /// <summary>Settings of this band.</summary>
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        /// <summary>Whether the band is hidden.</summary>
        public bool Hidden { get; set; }
        /// <summary>Whether column headers show.</summary>
        public bool ColHeadersVisible { get; set; } = true;
        /// <summary>Column shown in the scroll tip.</summary>
        public string ScrollTipField { get; set; }
        /// <summary>Caption of the band header.</summary>
        public object Header { get; set; }
        /// <summary>Whether the band shows as cards.</summary>
        public bool CardView { get; set; }
        /// <summary>Indentation of the band.</summary>
        public int Indentation { get; set; } = -1;

        /// <summary>Every row of this band (under every parent row) of a kind.</summary>
        public IEnumerable GetRowEnumerator(GridRowType rowTypes)
        {
            List<UltraGridRow> rows = new List<UltraGridRow>();
            RowsCollection top = m_layout == null ? null : m_layout.Rows;
            if (top != null && (rowTypes & GridRowType.DataRow) != 0) CollectRows(top, rows);
            return rows;
        }

        /// <summary>Every row of this band under a parent row.</summary>
        public IEnumerable GetRowEnumerator(GridRowType rowTypes, UltraGridBand parentBand, UltraGridRow parentRow)
        {
            List<UltraGridRow> rows = new List<UltraGridRow>();
            if (parentRow == null) return GetRowEnumerator(rowTypes);
            foreach (UltraGridChildBand cb in parentRow.ChildBands)
                CollectRows(cb.Rows, rows);
            return rows;
        }

        private void CollectRows(RowsCollection rows, List<UltraGridRow> result)
        {
            foreach (UltraGridRow row in rows)
            {
                if (row.Band == this) result.Add(row);
                else if (row.Band.Index < m_index)
                    foreach (UltraGridChildBand cb in row.ChildBands)
                        CollectRows(cb.Rows, result);
            }
        }

        /// <summary>Sizes every visible column to its content.</summary>
        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType autoSizeType, bool includeHeader)
        {
            foreach (UltraGridColumn c in m_columns)
                if (sizeHiddenColumns || !c.Hidden) c.PerformAutoResize(autoSizeType, includeHeader);
        }

        /// <summary>Sizes every visible column to its content.</summary>
        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType autoSizeType)
        {
            PerformAutoResizeColumns(sizeHiddenColumns, autoSizeType, true);
        }

        /// <summary>Adds a new row to the band's list (band 0) and returns it.</summary>
        public UltraGridRow AddNew()
        {
            UltraGrid grid = m_layout == null ? null : m_layout.Grid;
            return grid == null ? null : grid.AddNewRow(this);
        }

        /// <summary>Whether header clicks only mark the sort (the code sorts the data itself).</summary>
        internal bool IsExternalSort()
        {
            if (m_layout == null) return false;
            HeaderClickAction a = m_layout.Resolve(this, o => o.HeaderClickAction, HeaderClickAction.Default);
            return a == HeaderClickAction.ExternalSortSingle || a == HeaderClickAction.ExternalSortMulti;
        }

        internal void TakeSettings(UltraGridBand other)
        {
            Override.CopyFrom(other.Override);
            Hidden = other.Hidden;
            foreach (UltraGridColumn c in other.Columns)
                if (m_columns.Exists(c.Key)) m_columns[c.Key].TakeSettings(c);
        }

        /// <summary>The key.</summary>
        public override string ToString() { return Key; }
    }

    /// <summary>The header of a column.</summary>
    public class ColumnHeader
    {
        private readonly UltraGridColumn m_column;
        private string m_caption;
        internal int m_visiblePosition;

        internal ColumnHeader(UltraGridColumn column) { m_column = column; }

        /// <summary>The caption (the column's key when not set).</summary>
        public string Caption
        {
            get { return m_caption ?? m_column.Key; }
            set { m_caption = value; m_column.Changed(); }
        }
        /// <summary>Position among the band's columns as shown.</summary>
        public int VisiblePosition
        {
            get { return m_visiblePosition; }
            set
            {
                if (m_column.Band == null) { m_visiblePosition = value; return; }
                m_column.Band.Columns.MoveTo(m_column, value);
                m_column.Changed();
            }
        }
        /// <summary>Tooltip.</summary>
        public string ToolTipText { get; set; }
        /// <summary>Column scroll region the column is shown in only.</summary>
        public ColScrollRegion ExclusiveColScrollRegion { get; set; }
        /// <summary>Whether the column is fixed at the left.</summary>
        public bool Fixed { get; set; }
        /// <summary>Appearance.</summary>
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>The band.</summary>
        public UltraGridBand Band { get { return m_column.Band; } }
        /// <summary>The column.</summary>
        public UltraGridColumn Column { get { return m_column; } }
        /// <summary>Whether the header is selected.</summary>
        public bool Selected { get; set; }
    }

    /// <summary>A column of a band: bound to a property of the band's list, or unbound (values kept by rows).</summary>
    public class UltraGridColumn
    {
        private UltraGridBand m_band;
        private readonly string m_key;
        private readonly ColumnHeader m_header;
        internal PropertyDescriptor m_property;
        private bool m_hidden;
        private int m_width = 100;
        private SortIndicator m_sortIndicator;
        private Type m_dataType;

        /// <summary>A column with a key (designer serialization: its settings apply to the bound column of that key).</summary>
        public UltraGridColumn(string key) : this(null, key, null) { }

        /// <summary>A column with a key at a position.</summary>
        public UltraGridColumn(string key, int visiblePosition, object valueList, string headerCaption) : this(null, key, null)
        {
            m_header.m_visiblePosition = visiblePosition;
            if (headerCaption != null) m_header.Caption = headerCaption;
        }

        internal void SetBand(UltraGridBand band)
        {
            m_band = band;
            if (band != null && (m_sortIndicator == SortIndicator.Ascending || m_sortIndicator == SortIndicator.Descending))
                band.SortedColumns.Include(this);
        }

        internal UltraGridColumn(UltraGridBand band, string key, PropertyDescriptor property)
        {
            m_band = band;
            m_key = key;
            m_property = property;
            m_header = new ColumnHeader(this);
        }

        /// <summary>The key (the property's name for a bound column).</summary>
        public string Key { get { return m_key; } }
        /// <summary>The band.</summary>
        public UltraGridBand Band { get { return m_band; } }
        /// <summary>Index in the band's columns.</summary>
        public int Index { get { return m_band.Columns.IndexOf(this); } }
        /// <summary>The header.</summary>
        public ColumnHeader Header { get { return m_header; } }
        /// <summary>Whether the column is bound to the data.</summary>
        public bool IsBound { get { return m_property != null; } }
        /// <summary>Whether the column holds child rows (a list property).</summary>
        public bool IsChaptered { get { return m_property != null && UltraGrid.IsListProperty(m_property); } }
        /// <summary>Type of the values.</summary>
        public Type DataType
        {
            get { return m_dataType ?? (m_property != null ? m_property.PropertyType : typeof(object)); }
            set { m_dataType = value; }
        }
        /// <summary>Whether the column is hidden.</summary>
        public bool Hidden { get { return m_hidden; } set { if (m_hidden != value) { m_hidden = value; Changed(); } } }
        /// <summary>Width in pixels.</summary>
        public int Width { get { return m_width; } set { m_width = Math.Max(0, value); Changed(); } }
        /// <summary>Smallest width.</summary>
        public int MinWidth { get; set; }
        /// <summary>Largest width.</summary>
        public int MaxWidth { get; set; }
        /// <summary>Whether the width stays as set.</summary>
        public bool LockedWidth { get; set; }
        /// <summary>Format string of the values.</summary>
        public string Format { get; set; }
        /// <summary>Format provider of the values.</summary>
        public IFormatProvider FormatInfo { get; set; }
        /// <summary>Text of null values.</summary>
        public string NullText { get; set; }
        /// <summary>Appearance of the cells.</summary>
        public Appearance CellAppearance { get; set; } = new Appearance();
        /// <summary>Whether cells can be activated and edited.</summary>
        public Activation CellActivation { get; set; }
        /// <summary>What a click on a cell does.</summary>
        public CellClickAction CellClickAction { get; set; }
        /// <summary>How the cells are drawn.</summary>
        public CellDisplayStyle CellDisplayStyle { get; set; }
        /// <summary>The editor style.</summary>
        public ColumnStyle Style { get; set; }
        /// <summary>When the cell button shows.</summary>
        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
        /// <summary>Editor control of the cells.</summary>
        public object EditorControl { get; set; }
        /// <summary>Editor of the cells.</summary>
        public object Editor { get; set; }
        /// <summary>Values offered in the cells.</summary>
        public object ValueList { get; set; }
        /// <summary>Whether rows may be filtered on this column.</summary>
        public DefaultableBoolean AllowRowFiltering { get; set; }
        /// <summary>Whether the column may be grouped by.</summary>
        public DefaultableBoolean AllowGroupBy { get; set; }
        /// <summary>Whether the column may be sized.</summary>
        public AllowColSizing AllowColSizing { get; set; }
        /// <summary>Value of new cells.</summary>
        public object DefaultCellValue { get; set; }
        /// <summary>Comparer of cells used to sort (null: the values' own order).</summary>
        public IComparer SortComparer { get; set; }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>Whether tab stops on the cells.</summary>
        public bool TabStop { get; set; } = true;
        /// <summary>Whether the column is selected.</summary>
        public bool Selected { get; set; }
        /// <summary>Input mask.</summary>
        public string MaskInput { get; set; }
        /// <summary>Whether cells wrap text.</summary>
        public DefaultableBoolean CellMultiLine { get; set; }
        /// <summary>Auto-size mode.</summary>
        public ColumnAutoSizeMode AutoSizeMode { get; set; }

        /// <summary>
        /// The sort direction. Setting Ascending or Descending sorts the band by this column (after the
        /// columns already sorted); None removes it from the sort.
        /// </summary>
        public SortIndicator SortIndicator
        {
            get { return m_sortIndicator; }
            set
            {
                if (m_sortIndicator == value) return;
                m_sortIndicator = value;
                // A column not yet in a band (designer code) joins the band's sort when added.
                if (m_band == null) return;
                if (value == SortIndicator.Ascending || value == SortIndicator.Descending)
                    m_band.SortedColumns.Include(this);
                else
                    m_band.SortedColumns.Exclude(this);
                UltraGrid grid = m_band.Layout == null ? null : m_band.Layout.Grid;
                if (grid != null) grid.OnSortChanged(m_band);
            }
        }

        internal void SetSortIndicator(SortIndicator value) { m_sortIndicator = value; }

        /// <summary>Sizes the column to its content.</summary>
        public void PerformAutoResize(PerformAutoSizeType autoSizeType, bool includeHeader)
        {
            UltraGrid grid = m_band.Layout == null ? null : m_band.Layout.Grid;
            using (Font font = grid == null ? new Font(FontFamily.GenericSansSerif, 8.25f) : (Font)grid.Font.Clone())
            {
                int width = includeHeader ? TextRenderer.MeasureText(m_header.Caption ?? string.Empty, font).Width : 0;
                if (autoSizeType != PerformAutoSizeType.None)
                    foreach (UltraGridRow row in m_band.GetRowEnumerator(GridRowType.DataRow))
                        width = Math.Max(width, TextRenderer.MeasureText(row.Cells[this].Text ?? string.Empty, font).Width);
                Width = width + 12;
            }
        }

        /// <summary>Sizes the column to its visible content.</summary>
        public void PerformAutoResize(PerformAutoSizeType autoSizeType) { PerformAutoResize(autoSizeType, true); }

        /// <summary>Sizes the column to its visible content and header.</summary>
        public void PerformAutoResize() { PerformAutoResize(PerformAutoSizeType.VisibleRows, true); }

        /// <summary>Gives the column its default width.</summary>
        public void ResetWidth() { Width = 100; }

        internal void Changed()
        {
            if (m_band == null) return;
            UltraGrid grid = m_band.Layout == null ? null : m_band.Layout.Grid;
            if (grid != null) grid.RefreshView();
        }

        internal void TakeSettings(UltraGridColumn c)
        {
            m_hidden = c.m_hidden;
            m_width = c.m_width;
            m_header.Caption = c.m_header.Caption == c.Key ? null : c.m_header.Caption;
            m_header.m_visiblePosition = c.m_header.m_visiblePosition;
            m_header.ToolTipText = c.m_header.ToolTipText;
            Format = c.Format;
            CellAppearance = c.CellAppearance;
            CellActivation = c.CellActivation;
            CellClickAction = c.CellClickAction;
            Style = c.Style;
            SortComparer = c.SortComparer;
            Tag = c.Tag;
            m_dataType = c.m_dataType;
        }

        /// <summary>The key.</summary>
        public override string ToString() { return m_key; }
    }

    /// <summary>The columns of a band.</summary>
    public class ColumnsCollection : IEnumerable
    {
        private readonly UltraGridBand m_band;
        private readonly List<UltraGridColumn> m_columns = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band) { m_band = band; }

        /// <summary>Number of columns.</summary>
        public int Count { get { return m_columns.Count; } }
        /// <summary>The column at an index.</summary>
        public UltraGridColumn this[int index] { get { return m_columns[index]; } }
        /// <summary>The column with a key; throws when there is none.</summary>
        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn c = Find(key);
                if (c == null) throw new ArgumentException("Key not found: " + key);
                return c;
            }
        }
        /// <summary>Whether a column with the key exists.</summary>
        public bool Exists(string key) { return Find(key) != null; }
        /// <summary>Whether a column is in the band.</summary>
        public bool Contains(UltraGridColumn column) { return m_columns.Contains(column); }
        /// <summary>Whether a column with the key exists.</summary>
        public bool Contains(string key) { return Exists(key); }
        /// <summary>Index of a column.</summary>
        public int IndexOf(UltraGridColumn column) { return m_columns.IndexOf(column); }
        /// <summary>Index of the column with a key.</summary>
        public int IndexOf(string key) { UltraGridColumn c = Find(key); return c == null ? -1 : m_columns.IndexOf(c); }

        internal UltraGridColumn Find(string key)
        {
            foreach (UltraGridColumn c in m_columns)
                if (string.Equals(c.Key, key, StringComparison.Ordinal)) return c;
            foreach (UltraGridColumn c in m_columns)
                if (string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        /// <summary>Adds an unbound column with a key and returns it.</summary>
        public UltraGridColumn Add(string key)
        {
            UltraGridColumn existing = Find(key);
            if (existing != null) throw new ArgumentException("A column with this key already exists: " + key);
            UltraGridColumn c = new UltraGridColumn(m_band, key, null);
            AddColumn(c);
            return c;
        }

        /// <summary>Adds an unbound column with a key and a caption.</summary>
        public UltraGridColumn Add(string key, string caption)
        {
            UltraGridColumn c = Add(key);
            c.Header.Caption = caption;
            return c;
        }

        /// <summary>Adds an unbound column (designer serialization keeps the settings of a bound column of the same key).</summary>
        public void Add(UltraGridColumn column) { AddColumn(column); }

        /// <summary>Inserts an unbound column at an index.</summary>
        public UltraGridColumn Insert(int index, string key)
        {
            UltraGridColumn c = Add(key);
            m_columns.Remove(c);
            m_columns.Insert(Math.Min(index, m_columns.Count), c);
            return c;
        }

        /// <summary>Adds columns (designer serialization).</summary>
        public void AddRange(object[] columns)
        {
            foreach (object o in columns)
            {
                UltraGridColumn c = o as UltraGridColumn;
                if (c != null) AddColumn(c);
            }
        }

        /// <summary>Removes an unbound column.</summary>
        public void Remove(UltraGridColumn column)
        {
            if (m_columns.Remove(column)) { m_band.SortedColumns.Exclude(column); Renumber(); column.Changed(); }
        }

        /// <summary>Removes the column with a key.</summary>
        public void Remove(string key) { UltraGridColumn c = Find(key); if (c != null) Remove(c); }

        /// <summary>Removes every unbound column.</summary>
        public void ClearUnbound()
        {
            m_columns.RemoveAll(c => !c.IsBound);
            Renumber();
        }

        internal void AddColumn(UltraGridColumn c)
        {
            c.SetBand(m_band);
            c.Header.m_visiblePosition = m_columns.Count;
            m_columns.Add(c);
            c.Changed();
        }

        internal void MoveTo(UltraGridColumn column, int position)
        {
            List<UltraGridColumn> ordered = new List<UltraGridColumn>(m_columns);
            ordered.Sort((a, b) => a.Header.m_visiblePosition.CompareTo(b.Header.m_visiblePosition));
            ordered.Remove(column);
            ordered.Insert(Math.Max(0, Math.Min(position, ordered.Count)), column);
            for (int i = 0; i < ordered.Count; i++) ordered[i].Header.m_visiblePosition = i;
        }

        private void Renumber()
        {
            List<UltraGridColumn> ordered = new List<UltraGridColumn>(m_columns);
            ordered.Sort((a, b) => a.Header.m_visiblePosition.CompareTo(b.Header.m_visiblePosition));
            for (int i = 0; i < ordered.Count; i++) ordered[i].Header.m_visiblePosition = i;
        }

        /// <summary>The columns in the order shown.</summary>
        internal List<UltraGridColumn> InVisibleOrder()
        {
            List<UltraGridColumn> ordered = new List<UltraGridColumn>(m_columns);
            ordered.Sort((a, b) => a.Header.m_visiblePosition != b.Header.m_visiblePosition ? a.Header.m_visiblePosition.CompareTo(b.Header.m_visiblePosition) : a.Index.CompareTo(b.Index));
            return ordered;
        }

        /// <summary>Enumerates the columns.</summary>
        public IEnumerator GetEnumerator() { return m_columns.ToArray().GetEnumerator(); }
    }

    /// <summary>The columns a band is sorted by, in order.</summary>
    public class SortedColumnsCollection : IEnumerable
    {
        private readonly UltraGridBand m_band;
        private readonly List<UltraGridColumn> m_columns = new List<UltraGridColumn>();

        internal SortedColumnsCollection(UltraGridBand band) { m_band = band; }

        /// <summary>Number of sorted columns.</summary>
        public int Count { get { return m_columns.Count; } }
        /// <summary>The sorted column at an index.</summary>
        public UltraGridColumn this[int index] { get { return m_columns[index]; } }
        /// <summary>The sorted column with a key.</summary>
        public UltraGridColumn this[string key] { get { return m_columns.Find(c => c.Key == key); } }
        /// <summary>Whether a column is sorted.</summary>
        public bool Exists(string key) { return m_columns.Exists(c => c.Key == key); }

        /// <summary>Sorts by a column (after those already sorted).</summary>
        public int Add(UltraGridColumn column, bool descending)
        {
            column.SetSortIndicator(descending ? SortIndicator.Descending : SortIndicator.Ascending);
            Include(column);
            UltraGrid grid = m_band.Layout == null ? null : m_band.Layout.Grid;
            if (grid != null) grid.OnSortChanged(m_band);
            return m_columns.IndexOf(column);
        }

        /// <summary>Sorts by a column, optionally grouping (grouping is not drawn by this stand-in).</summary>
        public int Add(UltraGridColumn column, bool descending, bool groupBy) { return Add(column, descending); }

        /// <summary>Sorts by the column with a key.</summary>
        public int Add(string key, bool descending) { return Add(m_band.Columns[key], descending); }

        /// <summary>Removes every sorted column.</summary>
        public void Clear()
        {
            foreach (UltraGridColumn c in m_columns) c.SetSortIndicator(SortIndicator.None);
            m_columns.Clear();
            UltraGrid grid = m_band.Layout == null ? null : m_band.Layout.Grid;
            if (grid != null) grid.OnSortChanged(m_band);
        }

        /// <summary>Stops sorting by a column.</summary>
        public void Remove(UltraGridColumn column)
        {
            column.SetSortIndicator(SortIndicator.None);
            Exclude(column);
            UltraGrid grid = m_band.Layout == null ? null : m_band.Layout.Grid;
            if (grid != null) grid.OnSortChanged(m_band);
        }

        /// <summary>Re-sorts the band's rows.</summary>
        public void RefreshSort(bool regroup)
        {
            UltraGrid grid = m_band.Layout == null ? null : m_band.Layout.Grid;
            if (grid != null) grid.OnSortChanged(m_band);
        }

        internal void Include(UltraGridColumn column) { if (!m_columns.Contains(column)) m_columns.Add(column); }
        internal void Exclude(UltraGridColumn column) { m_columns.Remove(column); }

        /// <summary>Compares two rows of the band by the sorted columns.</summary>
        internal int Compare(UltraGridRow a, UltraGridRow b)
        {
            foreach (UltraGridColumn column in m_columns)
            {
                int result;
                UltraGridCell ca = a.Cells[column];
                UltraGridCell cb = b.Cells[column];
                if (column.SortComparer != null)
                    result = column.SortComparer.Compare(ca, cb);
                else
                    result = CompareValues(ca.Value, cb.Value);
                if (column.SortIndicator == SortIndicator.Descending) result = -result;
                if (result != 0) return result;
            }
            return 0;
        }

        internal static int CompareValues(object x, object y)
        {
            bool nx = x == null || x is DBNull;
            bool ny = y == null || y is DBNull;
            if (nx || ny) return nx == ny ? 0 : (nx ? -1 : 1);
            if (x.GetType() != y.GetType() && x is IConvertible && y is IConvertible)
            {
                try { return Convert.ToDouble(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(y, CultureInfo.InvariantCulture)); }
                catch (FormatException) { }
                catch (InvalidCastException) { }
            }
            if (x is string && y is string) return string.Compare((string)x, (string)y, StringComparison.CurrentCultureIgnoreCase);
            IComparable cx = x as IComparable;
            if (cx != null)
            {
                try { return cx.CompareTo(y); }
                catch (ArgumentException) { }
            }
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }

        /// <summary>Enumerates the sorted columns.</summary>
        public IEnumerator GetEnumerator() { return m_columns.ToArray().GetEnumerator(); }
    }

    /// <summary>A condition a cell value must meet for its row to show.</summary>
    public class FilterCondition
    {
        /// <summary>A condition.</summary>
        public FilterCondition(FilterComparisionOperator comparisionOperator, object compareValue)
        {
            ComparisionOperator = comparisionOperator;
            CompareValue = compareValue;
        }
        /// <summary>The comparison.</summary>
        public FilterComparisionOperator ComparisionOperator { get; set; }
        /// <summary>The value compared with.</summary>
        public object CompareValue { get; set; }

        internal bool Meets(object value)
        {
            string text = value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
            string compare = CompareValue == null ? string.Empty : Convert.ToString(CompareValue, CultureInfo.CurrentCulture);
            int c = SortedColumnsCollection.CompareValues(value, CompareValue);
            switch (ComparisionOperator)
            {
                case FilterComparisionOperator.Equals: return c == 0;
                case FilterComparisionOperator.NotEquals: return c != 0;
                case FilterComparisionOperator.LessThan: return c < 0;
                case FilterComparisionOperator.LessThanOrEqualTo: return c <= 0;
                case FilterComparisionOperator.GreaterThan: return c > 0;
                case FilterComparisionOperator.GreaterThanOrEqualTo: return c >= 0;
                case FilterComparisionOperator.StartsWith: return text.StartsWith(compare, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.EndsWith: return text.EndsWith(compare, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.Contains: return text.IndexOf(compare, StringComparison.CurrentCultureIgnoreCase) >= 0;
                case FilterComparisionOperator.Like: return LikeMatch(text, compare);
                case FilterComparisionOperator.NotLike: return !LikeMatch(text, compare);
                case FilterComparisionOperator.Match: return System.Text.RegularExpressions.Regex.IsMatch(text, compare);
                case FilterComparisionOperator.DoesNotMatch: return !System.Text.RegularExpressions.Regex.IsMatch(text, compare);
            }
            return true;
        }

        private static bool LikeMatch(string text, string pattern)
        {
            string regex = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(text, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
    }

    /// <summary>The conditions of a column filter.</summary>
    public class FilterConditionsCollection : IEnumerable
    {
        private readonly ColumnFilter m_filter;
        private readonly List<FilterCondition> m_conditions = new List<FilterCondition>();
        internal FilterConditionsCollection(ColumnFilter filter) { m_filter = filter; }
        /// <summary>Number of conditions.</summary>
        public int Count { get { return m_conditions.Count; } }
        /// <summary>The condition at an index.</summary>
        public FilterCondition this[int index] { get { return m_conditions[index]; } }
        /// <summary>Adds a condition.</summary>
        public FilterCondition Add(FilterComparisionOperator op, object value)
        {
            FilterCondition c = new FilterCondition(op, value);
            m_conditions.Add(c);
            m_filter.Changed();
            return c;
        }
        /// <summary>Removes every condition.</summary>
        public void Clear() { m_conditions.Clear(); m_filter.Changed(); }
        /// <summary>Enumerates the conditions.</summary>
        public IEnumerator GetEnumerator() { return m_conditions.GetEnumerator(); }
    }

    /// <summary>The filter of a column: rows whose cell fails it are filtered out.</summary>
    public class ColumnFilter
    {
        private readonly UltraGridColumn m_column;
        private readonly FilterConditionsCollection m_conditions;
        internal ColumnFilter(UltraGridColumn column) { m_column = column; m_conditions = new FilterConditionsCollection(this); }
        /// <summary>The column.</summary>
        public UltraGridColumn Column { get { return m_column; } }
        /// <summary>The conditions.</summary>
        public FilterConditionsCollection FilterConditions { get { return m_conditions; } }
        /// <summary>How the conditions combine.</summary>
        public FilterLogicalOperator LogicalOperator { get; set; }
        /// <summary>Removes the conditions.</summary>
        public void ClearFilterConditions() { m_conditions.Clear(); }

        internal bool Passes(UltraGridRow row)
        {
            if (m_conditions.Count == 0) return true;
            object value = row.Cells[m_column].Value;
            bool any = false, all = true;
            foreach (FilterCondition c in m_conditions)
            {
                bool ok = c.Meets(value);
                any |= ok;
                all &= ok;
            }
            return LogicalOperator == FilterLogicalOperator.Or ? any : all;
        }

        internal void Changed()
        {
            UltraGrid grid = m_column.Band.Layout == null ? null : m_column.Band.Layout.Grid;
            if (grid != null) grid.OnFilterChanged();
        }
    }

    /// <summary>The column filters of a band (one per column, made on first use).</summary>
    public class ColumnFiltersCollection : IEnumerable
    {
        private readonly UltraGridBand m_band;
        private readonly Dictionary<UltraGridColumn, ColumnFilter> m_filters = new Dictionary<UltraGridColumn, ColumnFilter>();
        internal ColumnFiltersCollection(UltraGridBand band) { m_band = band; }

        /// <summary>The filter of a column.</summary>
        public ColumnFilter this[UltraGridColumn column]
        {
            get
            {
                ColumnFilter f;
                if (!m_filters.TryGetValue(column, out f)) { f = new ColumnFilter(column); m_filters[column] = f; }
                return f;
            }
        }
        /// <summary>The filter of the column with a key.</summary>
        public ColumnFilter this[string key] { get { return this[m_band.Columns[key]]; } }
        /// <summary>The filter of the column at an index.</summary>
        public ColumnFilter this[int index] { get { return this[m_band.Columns[index]]; } }
        /// <summary>Number of filters (one per column).</summary>
        public int Count { get { return m_band.Columns.Count; } }
        /// <summary>Removes every condition of every filter.</summary>
        public void ClearAllFilters()
        {
            foreach (ColumnFilter f in m_filters.Values) f.FilterConditions.Clear();
        }
        internal bool Passes(UltraGridRow row)
        {
            foreach (ColumnFilter f in m_filters.Values)
                if (m_band.Columns.Contains(f.Column) && !f.Passes(row)) return false;
            return true;
        }
        /// <summary>Enumerates the filters, one per column.</summary>
        public IEnumerator GetEnumerator()
        {
            List<ColumnFilter> all = new List<ColumnFilter>();
            foreach (UltraGridColumn c in m_band.Columns) all.Add(this[c]);
            return all.GetEnumerator();
        }
    }
}
