// Stand-in for the third-party data grid (namespace Infragistics.Win.UltraWinGrid): the grid control. It
// binds a DataTable, DataView, DataSet (with its relations as child bands), BindingSource, list of objects
// (list properties as child bands) or UltraDataSource; shows the rows in a Windows Forms DataGridView
// (child rows under their expanded parent, indented, headed by their band's captions), sorts and filters
// them, keeps the selection (the rows of one band) and raises the events the program handles. Written from
// the program's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Switches the grid's events on and off.</summary>
    public class GridEventManager
    {
        /// <summary>Whether the grid raises events.</summary>
        public bool AllEventsEnabled { get; set; } = true;
        /// <summary>Whether an event is enabled.</summary>
        public bool IsEnabled(GridEventIds id) { return AllEventsEnabled && !m_disabled.Contains(id); }
        /// <summary>Switches one event on or off.</summary>
        public void SetEnabled(GridEventIds id, bool enabled) { if (enabled) m_disabled.Remove(id); else m_disabled.Add(id); }
        private readonly HashSet<GridEventIds> m_disabled = new HashSet<GridEventIds>();
    }

    /// <summary>Ids of grid events.</summary>
    public enum GridEventIds { AfterSelectChange = 0, BeforeSelectChange = 1, InitializeRow = 2, CellChange = 3, AfterCellUpdate = 4, BeforeCellUpdate = 5 }

    /// <summary>The grid.</summary>
    public class UltraGrid : Control, ISupportInitialize
    {
        private readonly GridView m_view;
        private readonly UltraGridLayout m_layout;
        private readonly Selected m_selected;
        private readonly GridEventManager m_eventManager = new GridEventManager();
        private object m_dataSource;
        private string m_dataMember = string.Empty;
        private RowsCollection m_rows;
        private List<UltraGridRow> m_display = new List<UltraGridRow>();
        private Dictionary<UltraGridRow, int> m_displayIndex = new Dictionary<UltraGridRow, int>();
        private List<UltraGridColumn> m_viewColumns = new List<UltraGridColumn>(); // band 0's visible columns
        private UltraGridRow m_activeRow;
        private UltraGridCell m_activeCell;
        private int m_updating;
        private int m_initializing;
        private bool m_syncingSelection;
        private bool m_refreshPending;
        private bool m_hasExpander;

        /// <summary>An empty grid.</summary>
        public UltraGrid()
        {
            m_layout = new UltraGridLayout(this);
            m_selected = new Selected(this);
            m_rows = new RowsCollection(this, null, null, null);
            m_view = new GridView(this);
            m_view.Dock = DockStyle.Fill;
            Controls.Add(m_view);
            Size = new Size(300, 200);
        }

        /// <summary>The layout.</summary>
        public UltraGridLayout DisplayLayout { get { return m_layout; } }
        /// <summary>The selected rows, cells and columns.</summary>
        public Selected Selected { get { return m_selected; } }
        /// <summary>The events switch.</summary>
        public GridEventManager EventManager { get { return m_eventManager; } }
        /// <summary>The top-level rows.</summary>
        public RowsCollection Rows { get { return m_rows; } }
        /// <summary>When edits are written to the data.</summary>
        public UpdateMode UpdateMode { get; set; }
        /// <summary>Whether BeginUpdate is in force.</summary>
        public bool IsUpdating { get { return m_updating > 0; } }
        /// <summary>Whether the OS theme is used.</summary>
        public DefaultableBoolean UseOsThemes { get; set; }
        /// <summary>Whether flat mode is used.</summary>
        public bool UseFlatMode { get; set; }
        /// <summary>Whether the grid shows the hot-tracked row.</summary>
        public bool UseAppStyling { get; set; }
        /// <summary>Images for cells.</summary>
        public ImageList ImageList { get; set; }

        /// <summary>The bound data.</summary>
        public object DataSource
        {
            get { return m_dataSource; }
            set { SetDataBinding(value, m_dataMember); }
        }

        /// <summary>The member of the data source bound.</summary>
        public string DataMember
        {
            get { return m_dataMember; }
            set { SetDataBinding(m_dataSource, value); }
        }

        /// <summary>Binds the grid to data.</summary>
        public void SetDataBinding(object dataSource, string dataMember) { SetDataBinding(dataSource, dataMember, false); }

        /// <summary>Binds the grid to data; with hideNewColumns, new columns start hidden.</summary>
        public void SetDataBinding(object dataSource, string dataMember, bool hideNewColumns)
        {
            m_dataSource = dataSource;
            m_dataMember = dataMember ?? string.Empty;
            Bind(hideNewColumns);
        }

        // ---- binding ------------------------------------------------------------------------------

        internal static bool IsListProperty(PropertyDescriptor p)
        {
            return typeof(IList).IsAssignableFrom(p.PropertyType) && !p.PropertyType.IsArray
                || typeof(IListSource).IsAssignableFrom(p.PropertyType);
        }

        internal static IList ToList(object value)
        {
            IListSource source = value as IListSource;
            if (source != null) return source.GetList();
            return value as IList;
        }

        private IList ResolveList()
        {
            object source = m_dataSource;
            if (source == null) return null;
            DataSet dataSet = source as DataSet;
            if (dataSet != null && string.IsNullOrEmpty(m_dataMember))
            {
                foreach (DataTable t in dataSet.Tables)
                    if (t.ParentRelations.Count == 0) return t.DefaultView;
                return dataSet.Tables.Count > 0 ? dataSet.Tables[0].DefaultView : null;
            }
            object list = ListBindingHelper.GetList(source, m_dataMember);
            return ToList(list);
        }

        private static string ListName(IList list, object source)
        {
            DataView view = list as DataView;
            if (view != null && view.Table != null) return view.Table.TableName;
            ITypedList typed = list as ITypedList;
            if (typed != null)
            {
                string name = typed.GetListName(null);
                if (!string.IsNullOrEmpty(name)) return name;
            }
            Type itemType = ListBindingHelper.GetListItemType(list);
            return itemType == null ? "Band 0" : itemType.Name;
        }

        private void Bind(bool hideNewColumns)
        {
            List<UltraGridBand> oldBands = new List<UltraGridBand>();
            foreach (UltraGridBand b in m_layout.Bands) oldBands.Add(b);
            m_rows.Detach();
            m_selected.Rows.m_rows.Clear();
            m_activeRow = null;
            m_activeCell = null;

            IList list = ResolveList();
            m_layout.Bands.Clear();
            if (list != null)
            {
                UltraGridBand band0 = new UltraGridBand(m_layout, ListName(list, m_dataSource), 0, null);
                AddBand(band0, ListBindingHelper.GetListItemProperties(list), oldBands, hideNewColumns, 0);
                // A DataTable's column captions head its columns (unless a caption was set).
                DataView view = list as DataView;
                foreach (UltraGridColumn c in band0.Columns)
                {
                    DataColumn dc = view == null || !view.Table.Columns.Contains(c.Key) ? null : view.Table.Columns[c.Key];
                    if (dc != null && c.Header.Caption == c.Key && dc.Caption != dc.ColumnName) c.Header.Caption = dc.Caption;
                }
            }
            UltraGridBand top = m_layout.Bands.Count > 0 ? m_layout.Bands[0] : null;
            m_rows = new RowsCollection(this, top, null, list);
            if (top != null && m_eventManager.AllEventsEnabled && InitializeLayout != null)
                InitializeLayout(this, new InitializeLayoutEventArgs(m_layout));
            RefreshView();
        }

        private void AddBand(UltraGridBand band, PropertyDescriptorCollection properties, List<UltraGridBand> oldBands, bool hideNewColumns, int depth)
        {
            int index = m_layout.Bands.Count;
            UltraGridBand old = oldBands.Find(b => b.Key == band.Key && b.Index == index) ?? oldBands.Find(b => b.Index == index);
            m_layout.Bands.Add(band);
            List<PropertyDescriptor> children = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor p in properties)
            {
                if (IsListProperty(p)) children.Add(p);
                UltraGridColumn column = new UltraGridColumn(band, p.Name, p);
                band.Columns.AddColumn(column);
                if (IsListProperty(p)) column.Hidden = true;
                else if (hideNewColumns && (old == null || !old.Columns.Exists(p.Name))) column.Hidden = true;
            }
            if (old != null)
            {
                band.Override.CopyFrom(old.Override);
                foreach (UltraGridColumn c in old.Columns)
                {
                    if (band.Columns.Exists(c.Key)) band.Columns[c.Key].TakeSettings(c);
                    else if (!c.IsBound)
                    {
                        UltraGridColumn unbound = band.Columns.Add(c.Key);
                        unbound.TakeSettings(c);
                    }
                }
                foreach (UltraGridColumn c in old.SortedColumns)
                    if (band.Columns.Exists(c.Key)) band.SortedColumns.Add(band.Columns[c.Key], c.SortIndicator == SortIndicator.Descending);
            }
            // Child bands stop past this fixed depth. In Infragistics the limit is the layout's
            // MaxBandDepth.
            if (depth > 8) return;
            foreach (PropertyDescriptor child in children)
            {
                UltraGridBand childBand = new UltraGridBand(m_layout, child.Name, m_layout.Bands.Count, band);
                childBand.m_childProperty = child;
                PropertyDescriptorCollection childProps = ChildProperties(child);
                AddBand(childBand, childProps, oldBands, hideNewColumns, depth + 1);
            }
        }

        /// <summary>Adds the columns (and child bands) of properties the band's bound list has gained.</summary>
        internal void AddNewColumns(UltraGridBand band, IList list)
        {
            List<UltraGridBand> none = new List<UltraGridBand>();
            foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(list))
            {
                if (band.Columns.Exists(p.Name)) continue;
                UltraGridColumn column = new UltraGridColumn(band, p.Name, p);
                band.Columns.AddColumn(column);
                if (!IsListProperty(p)) continue;
                column.Hidden = true;
                UltraGridBand childBand = new UltraGridBand(m_layout, p.Name, m_layout.Bands.Count, band);
                childBand.m_childProperty = p;
                AddBand(childBand, ChildProperties(p), none, false, 1);
            }
            OnRowsChanged();
        }

        private PropertyDescriptorCollection ChildProperties(PropertyDescriptor child)
        {
            // A relation of a data view gives its child table's columns; a list property its item type's.
            IList sample = null;
            IList top = ResolveList();
            if (top != null && top.Count > 0)
            {
                try { sample = ToList(child.GetValue(top[0])); }
                catch (ArgumentException) { sample = null; }
            }
            if (sample != null) return ListBindingHelper.GetListItemProperties(sample);
            DataSet dataSet = m_dataSource as DataSet;
            if (dataSet != null && dataSet.Relations.Contains(child.Name))
                return ((ITypedList)dataSet.Relations[child.Name].ChildTable.DefaultView).GetItemProperties(null);
            Type itemType = ListBindingHelper.GetListItemType(child.PropertyType);
            if (itemType != null && itemType != typeof(object)) return TypeDescriptor.GetProperties(itemType);
            return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
        }

        internal void CancelEdit(UltraGridCell cell)
        {
            if (m_view.IsCurrentCellInEditMode && m_activeCell == cell) m_view.CancelEdit();
        }

        /// <summary>Writes the current edit to the data.</summary>
        public void UpdateData()
        {
            if (m_view.IsCurrentCellInEditMode) m_view.EndEdit();
            foreach (UltraGridRow r in m_rows) r.Update();
        }

        /// <summary>Stops drawing until EndUpdate.</summary>
        public void BeginUpdate() { m_updating++; }

        /// <summary>Draws again.</summary>
        public void EndUpdate() { EndUpdate(true); }

        /// <summary>Draws again (now when asked).</summary>
        public void EndUpdate(bool invalidate)
        {
            if (m_updating > 0) m_updating--;
            if (m_updating == 0 && invalidate) RefreshView();
        }

        void ISupportInitialize.BeginInit() { m_initializing++; }
        /// <summary>
        /// Designer code binds the grid before its data source has its columns: the binding is
        /// made again when the initialization ends.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            if (m_initializing > 0) m_initializing--;
            if (m_initializing == 0 && m_dataSource != null) Bind(false);
            else RefreshView();
        }

        /// <summary>The first or last top-level row.</summary>
        public UltraGridRow GetRow(ChildRow child)
        {
            if (m_rows.Count == 0) return null;
            return child == ChildRow.First ? m_rows[0] : m_rows[m_rows.Count - 1];
        }

        /// <summary>The grid row a row of a print layout stands for.</summary>
        public UltraGridRow GetRowFromPrintRow(UltraGridRow printRow)
        {
            return printRow == null ? null : (printRow.m_printSource ?? printRow);
        }

        /// <summary>Adds a new item to the band's list and returns its row.</summary>
        internal UltraGridRow AddNewRow(UltraGridBand band)
        {
            // Only a top-level row can be added here, and a child band gets null. Infragistics
            // adds to a child band under its active parent row.
            if (band.Index != 0) return null;
            IBindingList list = ResolveList() as IBindingList;
            if (list == null || !list.AllowNew) return null;
            object item = list.AddNew();
            IEditableObject editable = item as IEditableObject;
            if (editable != null) editable.EndEdit();
            m_rows.MarkDirty();
            foreach (UltraGridRow r in m_rows)
                if (ReferenceEquals(r.ListObject, item)) { ActiveRow = r; return r; }
            return null;
        }

        internal bool DeleteRows(UltraGridRow[] rows, bool displayPrompt)
        {
            if (BeforeRowsDeleted != null && m_eventManager.AllEventsEnabled)
            {
                BeforeRowsDeletedEventArgs e = new BeforeRowsDeletedEventArgs(rows, displayPrompt);
                BeforeRowsDeleted(this, e);
                if (e.Cancel) return false;
                displayPrompt = e.DisplayPromptMsg;
            }
            if (displayPrompt && MessageBox.Show(this, string.Format("You have selected {0} row(s) for deletion. Delete them?", rows.Length), "Delete Rows", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return false;
            foreach (UltraGridRow row in rows)
            {
                DataRowView view = row.ListObject as DataRowView;
                if (view != null) { view.Delete(); continue; }
                RowsCollection parent = row.ParentCollection;
                IList list = ResolveListOf(row);
                if (list != null && !list.IsReadOnly && !list.IsFixedSize) list.Remove(row.ListObject);
                if (parent != null) parent.MarkDirty();
            }
            m_selected.Rows.m_rows.RemoveAll(r => Array.IndexOf(rows, r) >= 0);
            if (AfterRowsDeleted != null && m_eventManager.AllEventsEnabled) AfterRowsDeleted(this, EventArgs.Empty);
            RefreshView();
            return true;
        }

        private IList ResolveListOf(UltraGridRow row)
        {
            if (row.ParentRow == null) return ResolveList();
            if (row.Band.m_childProperty == null || row.ParentRow.ListObject == null) return null;
            return ToList(row.Band.m_childProperty.GetValue(row.ParentRow.ListObject));
        }

        /// <summary>Deletes the selected rows.</summary>
        public bool DeleteSelectedRows() { return DeleteSelectedRows(true); }

        /// <summary>Deletes the selected rows.</summary>
        public bool DeleteSelectedRows(bool displayPrompt) { return m_selected.Rows.Count > 0 && DeleteRows(m_selected.Rows.All, displayPrompt); }

        // ---- active row / cell ------------------------------------------------------------------------

        /// <summary>The active row.</summary>
        public UltraGridRow ActiveRow
        {
            get { return m_activeRow; }
            set
            {
                if (m_activeRow == value) return;
                m_activeRow = value;
                if (value == null) m_activeCell = null;
                else if (m_activeCell != null && m_activeCell.Row != value) m_activeCell = null;
                if (value != null) { value.ExpandAncestors(); SyncCurrentCell(); }
            }
        }

        /// <summary>The active cell.</summary>
        public UltraGridCell ActiveCell
        {
            get { return m_activeCell; }
            set
            {
                if (value != null && !RaiseBeforeCellActivate(value)) return;
                m_activeCell = value;
                if (value != null) { m_activeRow = value.Row; value.Row.ExpandAncestors(); SyncCurrentCell(); }
            }
        }

        internal void ScrollIntoView(UltraGridRow row)
        {
            if (row == null) return;
            row.ExpandAncestors();
            EnsureView();
            int index;
            if (m_displayIndex.TryGetValue(row, out index) && index < m_view.RowCount)
            {
                try { if (!m_view.Rows[index].Displayed) m_view.FirstDisplayedScrollingRowIndex = index; }
                catch (InvalidOperationException) { }
            }
        }

        internal int FirstDisplayedIndex
        {
            get { return m_view.RowCount == 0 ? 0 : Math.Max(0, m_view.FirstDisplayedScrollingRowIndex); }
            set { if (value >= 0 && value < m_view.RowCount) m_view.FirstDisplayedScrollingRowIndex = value; }
        }

        internal List<UltraGridRow> RowsInView()
        {
            EnsureView();
            List<UltraGridRow> rows = new List<UltraGridRow>();
            if (m_view.RowCount == 0) return rows;
            int first = Math.Max(0, m_view.FirstDisplayedScrollingRowIndex);
            int count = Math.Max(1, m_view.DisplayedRowCount(true));
            for (int i = first; i < Math.Min(m_display.Count, first + count); i++)
                if (!(m_display[i] is BandHeaderLine)) rows.Add(m_display[i]);
            return rows;
        }

        internal int DisplayIndexOf(UltraGridRow row)
        {
            EnsureView();
            int index;
            return m_displayIndex.TryGetValue(row, out index) ? index : -1;
        }

        // ---- events -----------------------------------------------------------------------------------

        /// <summary>Raised when the grid binds data.</summary>
        public event InitializeLayoutEventHandler InitializeLayout;
        /// <summary>Raised for each new row.</summary>
        public event InitializeRowEventHandler InitializeRow;
        /// <summary>Raised before the selection changes.</summary>
        public event BeforeSelectChangeEventHandler BeforeSelectChange;
        /// <summary>Raised after the selection changed.</summary>
        public event AfterSelectChangeEventHandler AfterSelectChange;
        /// <summary>Raised while a cell is edited.</summary>
        public event CellEventHandler CellChange;
        /// <summary>Raised before a cell's value is written.</summary>
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        /// <summary>Raised after a cell's value was written.</summary>
        public event CellEventHandler AfterCellUpdate;
        /// <summary>Raised before a cell becomes active.</summary>
        public event CancelableCellEventHandler BeforeCellActivate;
        /// <summary>Raised before a cell enters edit mode.</summary>
        public event CancelEventHandler BeforeEnterEditMode;
        /// <summary>Raised before a cell leaves edit mode.</summary>
        public event BeforeExitEditModeEventHandler BeforeExitEditMode;
        /// <summary>Raised after a cell left edit mode.</summary>
        public event EventHandler AfterExitEditMode;
        /// <summary>Raised when an edited value cannot be written.</summary>
        public event CellDataErrorEventHandler CellDataError;
        /// <summary>Raised on an error.</summary>
        public event ErrorEventHandler Error;
        /// <summary>Raised when a cell's button is clicked.</summary>
        public event CellEventHandler ClickCellButton;
        /// <summary>Raised before rows are deleted.</summary>
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
        /// <summary>Raised after rows were deleted.</summary>
        public event EventHandler AfterRowsDeleted;
        /// <summary>Raised before a row's edits are written.</summary>
        public event CancelableRowEventHandler BeforeRowUpdate;
        /// <summary>Raised before a row expands.</summary>
        public event CancelableRowEventHandler BeforeRowExpanded;
        /// <summary>Raised before a row collapses.</summary>
        public event CancelableRowEventHandler BeforeRowCollapsed;
        /// <summary>Raised after a row expanded.</summary>
        public event RowEventHandler AfterRowExpanded;
        /// <summary>Raised after a row collapsed.</summary>
        public event RowEventHandler AfterRowCollapsed;
        /// <summary>Raised after a row was resized.</summary>
        public event RowEventHandler AfterRowResize;
        /// <summary>Raised after the sort changed.</summary>
        public event BandEventHandler AfterSortChange;
        /// <summary>Raised after columns moved or were sized.</summary>
        public event AfterColPosChangedEventHandler AfterColPosChanged;
        /// <summary>Raised after a column region was sized.</summary>
        public event ColScrollRegionEventHandler AfterColRegionSize;
        /// <summary>Raised after a row region scrolled.</summary>
        public event RowScrollRegionEventHandler AfterRowRegionScroll;
        /// <summary>Raised after a row region was sized.</summary>
        public event RowScrollRegionEventHandler AfterRowRegionSize;
        /// <summary>Raised before a column region is split.</summary>
        public event BeforeColRegionSplitEventHandler BeforeColRegionSplit;
        /// <summary>Raised before a column region is removed.</summary>
        public event BeforeColRegionRemovedEventHandler BeforeColRegionRemoved;
        /// <summary>Raised before printing.</summary>
        public event InitializePrintEventHandler InitializePrint;
        /// <summary>Raised before a print preview.</summary>
        public event InitializePrintPreviewEventHandler InitializePrintPreview;
        /// <summary>Raised when a row is double-clicked.</summary>
        public event DoubleClickRowEventHandler DoubleClickRow;
        /// <summary>Raised when a cell is clicked.</summary>
        public event ClickCellEventHandler ClickCell;

        /// <summary>
        /// Of the events above, BeforeRowUpdate, AfterRowResize, AfterColRegionSize,
        /// AfterRowRegionSize, BeforeColRegionSplit and BeforeColRegionRemoved are never raised by
        /// this stub, since only the class that declares a C# event can raise it. Infragistics
        /// raises them as rows are updated and sized and as scroll regions change.
        /// </summary>
        internal void RaiseInitializeRow(UltraGridRow row, bool reInitialize)
        {
            if (InitializeRow != null && m_eventManager.IsEnabled(GridEventIds.InitializeRow))
                InitializeRow(this, new InitializeRowEventArgs(row, reInitialize));
        }

        internal bool RaiseBeforeCellUpdate(UltraGridCell cell, object newValue)
        {
            if (BeforeCellUpdate == null || !m_eventManager.IsEnabled(GridEventIds.BeforeCellUpdate)) return true;
            BeforeCellUpdateEventArgs e = new BeforeCellUpdateEventArgs(cell, newValue);
            BeforeCellUpdate(this, e);
            return !e.Cancel;
        }

        /// <summary>The cell whose CellChange is raised, and whether a handler set its value (a check box's may).</summary>
        private UltraGridCell m_changingCell;
        private bool m_changingCellSet;

        internal void RaiseAfterCellUpdate(UltraGridCell cell)
        {
            if (cell == m_changingCell) m_changingCellSet = true;
            if (AfterCellUpdate != null && m_eventManager.IsEnabled(GridEventIds.AfterCellUpdate)) AfterCellUpdate(this, new CellEventArgs(cell));
        }

        internal bool RaiseBeforeCellActivate(UltraGridCell cell)
        {
            // Only AllEventsEnabled gates this event and most others here. GridEventIds names six
            // events, so SetEnabled switches only those, whereas Infragistics has an id for each
            // grid event.
            if (BeforeCellActivate == null || !m_eventManager.AllEventsEnabled) return true;
            CancelableCellEventArgs e = new CancelableCellEventArgs(cell);
            BeforeCellActivate(this, e);
            return !e.Cancel;
        }

        internal bool RaiseBeforeExpandCollapse(UltraGridRow row, bool expand)
        {
            CancelableRowEventHandler handler = expand ? BeforeRowExpanded : BeforeRowCollapsed;
            if (handler == null || !m_eventManager.AllEventsEnabled) return true;
            CancelableRowEventArgs e = new CancelableRowEventArgs(row);
            handler(this, e);
            return !e.Cancel;
        }

        internal void RaiseAfterExpandCollapse(UltraGridRow row, bool expanded)
        {
            RowEventHandler handler = expanded ? AfterRowExpanded : AfterRowCollapsed;
            if (handler != null && m_eventManager.AllEventsEnabled) handler(this, new RowEventArgs(row));
        }

        internal void RaiseError(string text)
        {
            if (Error != null && m_eventManager.AllEventsEnabled)
            {
                ErrorEventArgs e = new ErrorEventArgs(ErrorType.Data, text);
                Error(this, e);
                if (e.Cancel) return;
            }
            MessageBox.Show(this, text, "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // ---- sorting / filtering / view ---------------------------------------------------------------

        internal void OnSortChanged(UltraGridBand band)
        {
            m_rows.Resort();
            RefreshView();
        }

        internal void OnFilterChanged()
        {
            m_rows.Sync();
            m_rows.ApplyFilters();
            RefreshView();
        }

        internal void OnRowsChanged()
        {
            if (IsHandleCreated && !IsDisposed)
            {
                if (m_refreshPending) return;
                m_refreshPending = true;
                try { BeginInvoke((MethodInvoker)delegate { m_refreshPending = false; RefreshView(); }); }
                catch (InvalidOperationException) { m_refreshPending = false; RefreshView(); }
            }
            else
                m_viewDirty = true; // rebuilt when next shown or asked (rows added one by one stay cheap)
        }

        internal void ForgetRow(UltraGridRow row)
        {
            m_selected.Rows.m_rows.Remove(row);
            if (m_activeRow == row) { m_activeRow = null; m_activeCell = null; }
        }

        private bool m_viewDirty = true;

        /// <summary>Rebuilds what the grid shows from its rows.</summary>
        internal void RefreshView()
        {
            m_viewDirty = true;
            if (m_updating > 0 || m_initializing > 0) return;
            EnsureView();
        }

        private void EnsureView()
        {
            if (!m_viewDirty || m_building) return;
            m_building = true;
            try
            {
                m_viewDirty = false;
                m_rows.Sync();
                List<UltraGridRow> display = new List<UltraGridRow>();
                foreach (UltraGridRow r in m_rows) AddDisplay(r, display);
                if (m_layout.ViewStyleBand != ViewStyleBand.Horizontal) display = HeadBandBreaks(display);
                m_display = display;
                m_displayIndex = new Dictionary<UltraGridRow, int>();
                for (int i = 0; i < display.Count; i++) m_displayIndex[display[i]] = i;
                BuildViewColumns();
                m_syncingSelection = true;
                try
                {
                    if (m_view.RowCount != display.Count && m_view.ColumnCount > 0)
                    {
                        ClearViewRows();
                        m_view.RowCount = display.Count;
                    }
                    m_view.Invalidate();
                    PushSelectionToView();
                    SyncCurrentCell();
                }
                finally { m_syncingSelection = false; }
            }
            finally { m_building = false; }
        }

        private bool m_building;

        /// <summary>
        /// Empties the view. Its selection is cleared first: Mono's view keeps removed rows in its selection
        /// and fails when it clears it later.
        /// </summary>
        private void ClearViewRows()
        {
            bool was = m_syncingSelection;
            m_syncingSelection = true;
            try
            {
                m_view.ClearSelection();
                m_view.CurrentCell = null;
                m_view.RowCount = 0;
            }
            finally { m_syncingSelection = was; }
        }

        private void AddDisplay(UltraGridRow row, List<UltraGridRow> display)
        {
            if (row.HiddenResolved || row.Band.Hidden) return;
            display.Add(row);
            if (!row.Expanded) return;
            foreach (UltraGridChildBand cb in row.ChildBands)
                if (!cb.Band.Hidden)
                    foreach (UltraGridRow child in cb.Rows) AddDisplay(child, display);
        }

        /// <summary>
        /// Laid out vertically, the bands' rows stand in the same columns: rows that follow rows of another band
        /// are headed by a line of their band's captions (the first band's stand under the view's header).
        /// </summary>
        private static List<UltraGridRow> HeadBandBreaks(List<UltraGridRow> display)
        {
            List<UltraGridRow> headed = new List<UltraGridRow>(display.Count);
            UltraGridBand last = display.Count > 0 ? display[0].Band : null;
            foreach (UltraGridRow r in display)
            {
                if (r.Band != last && r.Band.ColHeadersVisible) headed.Add(new BandHeaderLine(r.Band));
                last = r.Band;
                headed.Add(r);
            }
            return headed;
        }

        /// <summary>A line of the view that shows a band's column captions (no row of the grid).</summary>
        private sealed class BandHeaderLine : UltraGridRow
        {
            internal BandHeaderLine(UltraGridBand band) : base(null, band, null, null) { }
            public override bool IsDataRow { get { return false; } }
        }

        private void BuildViewColumns()
        {
            UltraGridBand band0 = m_layout.Bands.Count > 0 ? m_layout.Bands[0] : null;
            List<UltraGridColumn> columns = new List<UltraGridColumn>();
            if (band0 != null)
                foreach (UltraGridColumn c in band0.Columns.InVisibleOrder())
                    if (!c.Hidden && !c.IsChaptered) columns.Add(c);
            int extra = 0;
            foreach (UltraGridBand b in m_layout.Bands)
            {
                if (b.Index == 0) continue;
                int n = 0;
                foreach (UltraGridColumn c in b.Columns) if (!c.Hidden && !c.IsChaptered) n++;
                extra = Math.Max(extra, BandOffset(b, columns.Count) + n - columns.Count);
            }
            bool expander = m_layout.Bands.Count > 1;
            bool same = expander == m_hasExpander && columns.Count + extra + (expander ? 1 : 0) == m_view.ColumnCount && columns.Count == m_viewColumns.Count;
            for (int i = 0; same && i < columns.Count; i++) same = columns[i] == m_viewColumns[i];
            m_viewColumns = columns;
            m_hasExpander = expander;
            if (!same)
            {
                // Back to the first column first: Mono's view keeps the index of the first column it shows
                // when its columns are removed, and fails painting fewer.
                m_view.ScrollToFirstColumn();
                // No rows while the columns change: Mono's view cannot unselect its shared (virtual) rows.
                ClearViewRows();
                m_view.Columns.Clear();
                if (expander)
                {
                    DataGridViewTextBoxColumn ex = new DataGridViewTextBoxColumn();
                    ex.Width = 22;
                    ex.ReadOnly = true;
                    ex.HeaderText = string.Empty;
                    ex.SortMode = DataGridViewColumnSortMode.NotSortable;
                    ex.Resizable = DataGridViewTriState.False;
                    m_view.Columns.Add(ex);
                }
                foreach (UltraGridColumn c in columns)
                {
                    DataGridViewColumn col = IsCheckColumn(c) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                    col.Tag = c;
                    col.SortMode = DataGridViewColumnSortMode.Programmatic;
                    m_view.Columns.Add(col);
                }
                for (int i = 0; i < extra; i++)
                {
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    m_view.Columns.Add(col);
                }
            }
            int offset = expander ? 1 : 0;
            for (int i = 0; i < columns.Count; i++)
            {
                DataGridViewColumn col = m_view.Columns[i + offset];
                UltraGridColumn c = columns[i];
                col.HeaderText = c.Header.Caption;
                col.ToolTipText = c.Header.ToolTipText ?? string.Empty;
                col.HeaderCell.SortGlyphDirection = c.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending : c.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
                if (col.Width != c.Width && c.Width > 0) col.Width = c.Width;
                if (c.CellAppearance.TextHAlign == HAlign.Right) col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                else if (c.CellAppearance.TextHAlign == HAlign.Center) col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            // Laid out horizontally, the columns past the first band's are those of the bands beside it whose rows show
            // (a band beside another, with no rows shown, would cover its captions).
            for (int i = columns.Count + offset; i < m_view.ColumnCount; i++) m_view.Columns[i].HeaderText = string.Empty;
            foreach (UltraGridBand b in m_layout.Bands)
            {
                if (b.Index == 0 || m_layout.ViewStyleBand != ViewStyleBand.Horizontal || !m_display.Exists(r => r.Band == b)) continue;
                List<UltraGridColumn> bandColumns = ColumnsOf(b);
                for (int j = 0; j < bandColumns.Count; j++)
                {
                    int i = offset + BandOffset(b, columns.Count) + j;
                    if (i >= columns.Count + offset && i < m_view.ColumnCount) m_view.Columns[i].HeaderText = bandColumns[j].Header.Caption;
                }
            }
            ApplyColumnWidths();
            UltraGridBand b0 = band0;
            CellClickAction click = m_layout.Resolve(b0, x => x.CellClickAction, CellClickAction.Default);
            SelectType selectRow = m_layout.Resolve(b0, x => x.SelectTypeRow, SelectType.Default);
            m_view.SelectionMode = click == CellClickAction.CellSelect || click == CellClickAction.Edit || click == CellClickAction.EditAndSelectText
                ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            m_view.MultiSelect = selectRow != SelectType.Single && selectRow != SelectType.SingleAutoDrag && selectRow != SelectType.None;
            m_view.RowHeadersVisible = m_layout.Resolve(b0, x => x.RowSelectors, DefaultableBoolean.Default) != DefaultableBoolean.False;
            m_view.AllowUserToResizeColumns = m_layout.Resolve(b0, x => x.AllowColSizing, AllowColSizing.Default) != AllowColSizing.None;
            // Users can never drag columns here, whatever the layout sets. Infragistics lets them
            // move columns as its AllowColMoving setting allows.
            m_view.AllowUserToOrderColumns = false;
            m_view.ColumnHeadersVisible = b0 == null || b0.ColHeadersVisible;
        }

        private static bool IsCheckColumn(UltraGridColumn c)
        {
            return c.Style == ColumnStyle.CheckBox || c.DataType == typeof(bool) || c.DataType == typeof(bool?);
        }

        internal void ApplyColumnWidths()
        {
            if (m_view == null) return;
            int offset = m_hasExpander ? 1 : 0;
            for (int i = 0; i < m_view.ColumnCount; i++)
            {
                DataGridViewColumn col = m_view.Columns[i];
                if (i < offset) continue;
                bool last = i == m_view.ColumnCount - 1;
                switch (m_layout.AutoFitStyle)
                {
                    case AutoFitStyle.ResizeAllColumns: col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; break;
                    case AutoFitStyle.ExtendLastColumn: col.AutoSizeMode = last ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None; break;
                    default: col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; break;
                }
            }
        }

        private void PushSelectionToView()
        {
            m_view.ClearSelection();
            foreach (UltraGridRow r in m_selected.Rows)
            {
                int index;
                if (m_displayIndex.TryGetValue(r, out index) && index < m_view.RowCount)
                    m_view.Rows[index].Selected = true;
            }
        }

        private void SyncCurrentCell()
        {
            if (m_activeRow == null || m_view.ColumnCount == 0) return;
            int index;
            if (!m_displayIndex.TryGetValue(m_activeRow, out index) || index >= m_view.RowCount) return;
            int col = m_hasExpander && m_view.ColumnCount > 1 ? 1 : 0;
            if (m_activeCell != null)
            {
                int i = m_viewColumns.IndexOf(m_activeCell.Column);
                if (i >= 0) col = i + (m_hasExpander ? 1 : 0);
            }
            bool was = m_syncingSelection;
            m_syncingSelection = true;
            try
            {
                DataGridViewCell cell = m_view.Rows[index].Cells[col];
                if (m_view.CurrentCell != cell && cell.Visible) m_view.CurrentCell = cell;
                if (m_selected.Rows.Count > 0) PushSelectionToView();
            }
            catch (InvalidOperationException) { }
            finally { m_syncingSelection = was; }
        }

        internal void OnSelectionSet()
        {
            if (m_syncingSelection) return;
            m_syncingSelection = true;
            try { EnsureView(); PushSelectionToView(); }
            finally { m_syncingSelection = false; }
        }

        internal void InvalidateRow(UltraGridRow row)
        {
            int index;
            if (!m_viewDirty && m_displayIndex.TryGetValue(row, out index) && index < m_view.RowCount)
                m_view.InvalidateRow(index);
        }

        /// <summary>The columns a row shows in the view, in order.</summary>
        private List<UltraGridColumn> ColumnsOf(UltraGridBand band)
        {
            if (band.Index == 0) return m_viewColumns;
            List<UltraGridColumn> list = new List<UltraGridColumn>();
            foreach (UltraGridColumn c in band.Columns.InVisibleOrder())
                if (!c.Hidden && !c.IsChaptered) list.Add(c);
            return list;
        }

        private UltraGridCell CellAt(int rowIndex, int columnIndex)
        {
            if (rowIndex < 0 || rowIndex >= m_display.Count) return null;
            int offset = m_hasExpander ? 1 : 0;
            if (columnIndex < offset) return null;
            UltraGridRow row = m_display[rowIndex];
            UltraGridColumn column = row is BandHeaderLine ? null : ColumnAt(row.Band, columnIndex);
            return column == null ? null : row.Cells[column];
        }

        /// <summary>The column of a band that a view column shows (null: none).</summary>
        private UltraGridColumn ColumnAt(UltraGridBand band, int columnIndex)
        {
            List<UltraGridColumn> cols = ColumnsOf(band);
            int i = columnIndex - (m_hasExpander ? 1 : 0) - BandOffset(band, m_viewColumns.Count);
            return i >= 0 && i < cols.Count ? cols[i] : null;
        }

        /// <summary>
        /// The view column (after the expander) a band's cells start at: the first one, the rows of a child band
        /// under their parent row; laid out horizontally (ViewStyleBand), after the columns of its parent band.
        /// </summary>
        private int BandOffset(UltraGridBand band, int firstBandColumns)
        {
            UltraGridBand parent = band.ParentBand;
            if (parent == null || m_layout.ViewStyleBand != ViewStyleBand.Horizontal) return 0;
            return BandOffset(parent, firstBandColumns) + (parent.Index == 0 ? firstBandColumns : ColumnsOf(parent).Count);
        }

        internal UIElement HitTest(Point p)
        {
            EnsureView();
            Point vp = m_view.PointToClient(PointToScreen(p));
            DataGridView.HitTestInfo hit = m_view.HitTest(vp.X, vp.Y);
            UIElement root = m_layout.UIElement;
            if (hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader)
            {
                if (hit.RowIndex < 0 || hit.RowIndex >= m_display.Count || m_display[hit.RowIndex] is BandHeaderLine) return null;
                UltraGridRow row = m_display[hit.RowIndex];
                Rectangle rowRect = m_view.GetRowDisplayRectangle(hit.RowIndex, false);
                RowUIElement rowElement = new RowUIElement(root, rowRect, row);
                UltraGridCell cell = hit.Type == DataGridViewHitTestType.Cell ? CellAt(hit.RowIndex, hit.ColumnIndex) : null;
                if (cell == null) return rowElement;
                return new CellUIElement(rowElement, m_view.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false), cell);
            }
            if (hit.Type == DataGridViewHitTestType.ColumnHeader)
            {
                int offset = m_hasExpander ? 1 : 0;
                int i = hit.ColumnIndex - offset;
                if (i < 0 || i >= m_viewColumns.Count) return null;
                return new HeaderUIElement(root, m_view.GetCellDisplayRectangle(hit.ColumnIndex, -1, false), m_viewColumns[i].Header);
            }
            return null;
        }

        internal UIElement RowElement(UltraGridRow row)
        {
            int index = DisplayIndexOf(row);
            if (index < 0 || index >= m_view.RowCount) return null;
            Rectangle rect = m_view.GetRowDisplayRectangle(index, true);
            if (rect.IsEmpty) return null;
            return new RowUIElement(m_layout.UIElement, rect, row);
        }

        // ---- the view's events ------------------------------------------------------------------------

        internal void View_CellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= m_display.Count) return;
            UltraGridRow row = m_display[e.RowIndex];
            if (row is BandHeaderLine)
            {
                UltraGridColumn column = ColumnAt(row.Band, e.ColumnIndex);
                e.Value = column == null || m_view.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn ? null : column.Header.Caption;
                return;
            }
            if (m_hasExpander && e.ColumnIndex == 0)
            {
                string indent = new string(' ', 2 * row.Band.Index);
                e.Value = row.HasChild() ? indent + (row.Expanded ? "-" : "+") : indent;
                return;
            }
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) { e.Value = null; return; }
            DataGridViewColumn col = m_view.Columns[e.ColumnIndex];
            if (col is DataGridViewCheckBoxColumn)
            {
                object v = cell.Value;
                e.Value = v is bool ? v : (object)false;
            }
            else
                e.Value = cell.Text;
        }

        internal void View_CellValuePushed(DataGridViewCellValueEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;
            try
            {
                cell.Value = e.Value;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is NoNullAllowedException || ex is ConstraintException)
            {
                bool raiseError = true;
                if (CellDataError != null && m_eventManager.AllEventsEnabled)
                {
                    CellDataErrorEventArgs args = new CellDataErrorEventArgs();
                    CellDataError(this, args);
                    raiseError = args.RaiseErrorEvent;
                }
                if (raiseError) RaiseError(ex.Message);
            }
        }

        internal void View_CellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= m_display.Count) return;
            UltraGridRow row = m_display[e.RowIndex];
            Appearance a = new Appearance();
            if (row is BandHeaderLine)
            {
                m_layout.Override.HeaderAppearance.MergeOnto(a);
                row.Band.Override.HeaderAppearance.MergeOnto(a);
                e.CellStyle.BackColor = e.CellStyle.SelectionBackColor = SystemColors.Control;
                e.CellStyle.ForeColor = e.CellStyle.SelectionForeColor = a.ForeColor.IsEmpty ? SystemColors.ControlText : a.ForeColor;
                return;
            }
            m_layout.Override.RowAppearance.MergeOnto(a);
            row.Band.Override.RowAppearance.MergeOnto(a);
            if (row.AppearanceOrNull != null) row.AppearanceOrNull.MergeOnto(a);
            m_layout.Override.CellAppearance.MergeOnto(a);
            row.Band.Override.CellAppearance.MergeOnto(a);
            if (row.CellAppearanceOrNull != null) row.CellAppearanceOrNull.MergeOnto(a);
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null)
            {
                cell.Column.CellAppearance.MergeOnto(a);
                if (cell.AppearanceOrNull != null) cell.AppearanceOrNull.MergeOnto(a);
                if (!string.IsNullOrEmpty(cell.ToolTipText)) m_view.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = cell.ToolTipText;
            }
            if (!a.BackColor.IsEmpty) e.CellStyle.BackColor = a.BackColor;
            if (!a.ForeColor.IsEmpty) e.CellStyle.ForeColor = a.ForeColor;
            Font f = a.FontData.Apply(e.CellStyle.Font ?? Font);
            if (f != null) e.CellStyle.Font = f;
            if (a.TextHAlign == HAlign.Right) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            else if (a.TextHAlign == HAlign.Center) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Appearance sel = m_layout.Resolve(row.Band, x => x.SelectedRowAppearance, null);
            if (sel != null && !sel.BackColor.IsEmpty) e.CellStyle.SelectionBackColor = sel.BackColor;
            if (sel != null && !sel.ForeColor.IsEmpty) e.CellStyle.SelectionForeColor = sel.ForeColor;
        }

        internal void View_CellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null || !IsEditable(cell)) { e.Cancel = true; return; }
            // The cell entering edit mode is the active one (the view may edit its current cell
            // without having made it active, e.g. a click on the cell it made current on its own).
            if (cell != m_activeCell)
            {
                if (!RaiseBeforeCellActivate(cell)) { e.Cancel = true; return; }
                m_activeRow = cell.Row;
                m_activeCell = cell;
            }
            if (BeforeEnterEditMode != null && m_eventManager.AllEventsEnabled)
            {
                CancelEventArgs args = new CancelEventArgs();
                BeforeEnterEditMode(this, args);
                if (args.Cancel) e.Cancel = true;
            }
        }

        private bool IsEditable(UltraGridCell cell)
        {
            if (cell.Column.IsBound && cell.Column.m_property.IsReadOnly) return false;
            if (m_layout.Resolve(cell.Band, x => x.AllowUpdate, DefaultableBoolean.Default) == DefaultableBoolean.False) return false;
            if (cell.Column.CellActivation != Activation.AllowEdit || cell.Activation != Activation.AllowEdit) return false;
            CellClickAction click = cell.Column.CellClickAction != CellClickAction.Default ? cell.Column.CellClickAction : m_layout.Resolve(cell.Band, x => x.CellClickAction, CellClickAction.Default);
            return click == CellClickAction.Default || click == CellClickAction.Edit || click == CellClickAction.EditAndSelectText;
        }

        internal void View_CellValidating(DataGridViewCellValidatingEventArgs e)
        {
            if (!m_view.IsCurrentCellInEditMode || BeforeExitEditMode == null || !m_eventManager.AllEventsEnabled) return;
            BeforeExitEditModeEventArgs args = new BeforeExitEditModeEventArgs(false, false);
            BeforeExitEditMode(this, args);
            if (args.Cancel) e.Cancel = true;
        }

        internal void View_CellEndEdit()
        {
            if (AfterExitEditMode != null && m_eventManager.AllEventsEnabled) AfterExitEditMode(this, EventArgs.Empty);
        }

        /// <summary>
        /// The current cell's value was changed in the view. Mono's view never marks its current cell dirty: a
        /// click on a check box (checkBoxClicked), which toggles its value in edit mode, is taken as the change.
        /// </summary>
        internal void View_DirtyStateChanged(bool checkBoxClicked = false)
        {
            // The view raises its dirty-state change only when the cell first becomes dirty, so
            // CellChange comes once per edit. Infragistics raises CellChange on each change of the
            // edited text.
            if (!m_view.IsCurrentCellDirty && !(checkBoxClicked && m_view.IsCurrentCellInEditMode)) return;
            DataGridViewCell current = m_view.CurrentCell;
            if (current == null) return;
            UltraGridCell cell = CellAt(current.RowIndex, current.ColumnIndex);
            if (cell == null) return;
            m_changingCell = cell;
            m_changingCellSet = false;
            if (CellChange != null && m_eventManager.IsEnabled(GridEventIds.CellChange)) CellChange(this, new CellEventArgs(cell));
            m_changingCell = null;
            // A check box raises CellChange while its edit is open (the cell still holds its old value, as the grid
            // gives it), then takes its new value at once, unless a handler set the value itself or ended the edit.
            if (!(current is DataGridViewCheckBoxCell) || !m_view.IsCurrentCellInEditMode) return;
            if (m_changingCellSet) m_view.CancelEdit();
            else m_view.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>Whether the view handles the user's mouse or keys (only these change the selection).</summary>
        internal int m_userInput;

        private bool m_raisingSelectChange;

        internal void View_SelectionChanged()
        {
            if (m_syncingSelection || m_viewDirty || m_raisingSelectChange) return;
            if (m_userInput == 0)
            {
                // The view selects on its own (when first shown, or when rows change): keep the grid's selection.
                m_syncingSelection = true;
                try { PushSelectionToView(); }
                finally { m_syncingSelection = false; }
                return;
            }
            List<UltraGridRow> rows = new List<UltraGridRow>();
            if (m_view.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
            {
                foreach (DataGridViewRow r in m_view.SelectedRows)
                    if (r.Index >= 0 && r.Index < m_display.Count) rows.Add(m_display[r.Index]);
            }
            else
            {
                foreach (DataGridViewCell c in m_view.SelectedCells)
                    if (c.RowIndex >= 0 && c.RowIndex < m_display.Count && !rows.Contains(m_display[c.RowIndex])) rows.Add(m_display[c.RowIndex]);
            }
            rows.Sort((a, b) => DisplayIndexOf(a).CompareTo(DisplayIndexOf(b)));
            // The rows of one band are selected at a time, that of the row picked last (or else of the first);
            // a line of captions is none. The view is told when it selected others.
            UltraGridRow picked = rows.Find(r => !(r is BandHeaderLine) && !m_selected.Rows.Contains(r)) ?? rows.Find(r => !(r is BandHeaderLine));
            int viewSelected = rows.Count;
            rows.RemoveAll(r => r is BandHeaderLine || r.Band != picked.Band);
            bool same = rows.Count == m_selected.Rows.Count;
            for (int i = 0; same && i < rows.Count; i++) same = m_selected.Rows.Contains(rows[i]);
            if (!same)
            {
                if (BeforeSelectChange != null && m_eventManager.IsEnabled(GridEventIds.BeforeSelectChange))
                {
                    Selected proposed = new Selected(null);
                    proposed.Rows.m_rows.AddRange(rows);
                    BeforeSelectChangeEventArgs e = new BeforeSelectChangeEventArgs(typeof(UltraGridRow), proposed);
                    // What the handler sets off (a pane laid out anew) may move the view's selection: not the user's.
                    m_raisingSelectChange = true;
                    try { BeforeSelectChange(this, e); }
                    finally { m_raisingSelectChange = false; }
                    if (e.Cancel)
                    {
                        m_syncingSelection = true;
                        try { PushSelectionToView(); }
                        finally { m_syncingSelection = false; }
                        return;
                    }
                }
                m_selected.Rows.m_rows.Clear();
                m_selected.Rows.m_rows.AddRange(rows);
                if (AfterSelectChange != null && m_eventManager.IsEnabled(GridEventIds.AfterSelectChange))
                    AfterSelectChange(this, new AfterSelectChangeEventArgs(typeof(UltraGridRow)));
            }
            if (!same || rows.Count != viewSelected)
            {
                m_syncingSelection = true;
                try { PushSelectionToView(); }
                finally { m_syncingSelection = false; }
            }
        }

        internal void View_CurrentCellChanged()
        {
            if (m_syncingSelection || m_viewDirty || m_userInput == 0) return;
            DataGridViewCell current = m_view.CurrentCell;
            if (current == null || current.RowIndex < 0 || current.RowIndex >= m_display.Count || m_display[current.RowIndex] is BandHeaderLine) return;
            UltraGridRow row = m_display[current.RowIndex];
            UltraGridCell cell = CellAt(current.RowIndex, current.ColumnIndex);
            if (cell != null && cell != m_activeCell && !RaiseBeforeCellActivate(cell)) return;
            m_activeRow = row;
            m_activeCell = cell;
        }

        internal void View_CellClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= m_display.Count || m_display[e.RowIndex] is BandHeaderLine) return;
            UltraGridRow row = m_display[e.RowIndex];
            if (m_hasExpander && e.ColumnIndex == 0 && row.HasChild())
            {
                row.Expanded = !row.Expanded;
                return;
            }
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;
            if (ClickCell != null && m_eventManager.AllEventsEnabled) ClickCell(this, new ClickCellEventArgs(cell));
            ColumnStyle style = cell.Style != ColumnStyle.Default ? cell.Style : cell.Column.Style;
            if ((style == ColumnStyle.EditButton || style == ColumnStyle.Button || style == ColumnStyle.URL) && ClickCellButton != null && m_eventManager.AllEventsEnabled)
                ClickCellButton(this, new CellEventArgs(cell));
        }

        internal void View_CellDoubleClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= m_display.Count || m_display[e.RowIndex] is BandHeaderLine) return;
            if (DoubleClickRow != null && m_eventManager.AllEventsEnabled)
                DoubleClickRow(this, new DoubleClickRowEventArgs(m_display[e.RowIndex]));
        }

        internal void View_HeaderClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            int offset = m_hasExpander ? 1 : 0;
            int i = e.ColumnIndex - offset;
            if (i < 0 || i >= m_viewColumns.Count) return;
            UltraGridColumn column = m_viewColumns[i];
            HeaderClickAction action = m_layout.Resolve(column.Band, x => x.HeaderClickAction, HeaderClickAction.Default);
            if (action == HeaderClickAction.Select || column.SortIndicator == SortIndicator.Disabled) return;
            bool multi = (action == HeaderClickAction.SortMulti || action == HeaderClickAction.ExternalSortMulti) && (ModifierKeys & Keys.Control) != 0;
            SortIndicator next = column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
            if (!multi)
                foreach (UltraGridColumn c in column.Band.SortedColumns)
                    if (c != column) { c.SetSortIndicator(SortIndicator.None); column.Band.SortedColumns.Exclude(c); }
            column.SortIndicator = next;
            if (AfterSortChange != null && m_eventManager.AllEventsEnabled) AfterSortChange(this, new BandEventArgs(column.Band));
        }

        internal void View_ColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            UltraGridColumn c = e.Column.Tag as UltraGridColumn;
            if (c == null || m_building) return;
            if (c.Width != e.Column.Width && e.Column.AutoSizeMode == DataGridViewAutoSizeColumnMode.None)
            {
                bool was = m_building;
                m_building = true;
                try { c.Width = e.Column.Width; }
                finally { m_building = was; }
                if (AfterColPosChanged != null && m_eventManager.AllEventsEnabled)
                    AfterColPosChanged(this, new AfterColPosChangedEventArgs(PosChanged.Sized, new[] { c.Header }));
            }
        }

        internal void View_Scroll(ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll && AfterRowRegionScroll != null && m_eventManager.AllEventsEnabled)
                AfterRowRegionScroll(this, new RowScrollRegionEventArgs(m_layout.RowScrollRegions[0]));
        }

        internal void View_KeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && !m_view.IsCurrentCellInEditMode && m_selected.Rows.Count > 0
                && m_layout.Resolve(m_selected.Rows[0].Band, x => x.AllowDelete, DefaultableBoolean.Default) == DefaultableBoolean.True)
            {
                DeleteRows(m_selected.Rows.All, true);
                e.Handled = true;
            }
        }

        /// <summary>Gives the inner view the grid's context menu.</summary>
        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            m_view.ContextMenuStrip = ContextMenuStrip;
        }

        /// <summary>Passes the grid's font to the view.</summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            m_view.Font = Font;
        }

        /// <summary>Builds the view when the grid is first shown.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            EnsureView();
        }

        internal void ForwardMouse(MouseEventArgs e, int kind)
        {
            Point p = PointToClient(m_view.PointToScreen(e.Location));
            MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
            switch (kind)
            {
                case 0: OnMouseDown(args); break;
                case 1: OnMouseUp(args); break;
                case 2: OnMouseMove(args); break;
                case 3: OnMouseClick(args); break;
                case 4: OnMouseDoubleClick(args); break;
            }
        }

        internal void ForwardClick(bool doubleClick) { if (doubleClick) OnDoubleClick(EventArgs.Empty); else OnClick(EventArgs.Empty); }
        internal void ForwardKeyDown(KeyEventArgs e) { OnKeyDown(e); }
        internal void ForwardKeyUp(KeyEventArgs e) { OnKeyUp(e); }
        internal void ForwardKeyPress(KeyPressEventArgs e) { OnKeyPress(e); }

        // ---- printing ---------------------------------------------------------------------------------

        /// <summary>Prints the grid's rows (InitializePrint lets the code change the print layout).</summary>
        public void Print(UltraGridLayout layout, PrintDocument document, RowPropertyCategories categories)
        {
            // categories is ignored: the print copies only the bands' columns. Infragistics uses
            // it to choose which properties of the grid's rows the print takes over.
            GridPrinter printer = new GridPrinter(this, layout ?? m_layout, document);
            CancelablePrintEventArgs e = new CancelablePrintEventArgs(printer.PrintLayout, printer.PageInfo, printer.Document);
            if (InitializePrint != null && m_eventManager.AllEventsEnabled) InitializePrint(this, e);
            if (e.Cancel) return;
            printer.Document.Print();
        }

        /// <summary>Prints the grid's rows.</summary>
        public void Print() { Print(m_layout, null, RowPropertyCategories.All); }

        /// <summary>Shows a print preview of the grid's rows (InitializePrintPreview lets the code change it).</summary>
        public void PrintPreview(UltraGridLayout layout, PrintDocument document, RowPropertyCategories categories)
        {
            GridPrinter printer = new GridPrinter(this, layout ?? m_layout, document);
            CancelablePrintPreviewEventArgs e = new CancelablePrintPreviewEventArgs(printer.PrintLayout, printer.PageInfo, printer.Document);
            if (InitializePrintPreview != null && m_eventManager.AllEventsEnabled) InitializePrintPreview(this, e);
            if (e.Cancel) return;
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                dialog.Document = printer.Document;
                // Only DialogCaption is taken from the preview settings. DialogWidth and
                // DialogHeight are ignored, while Infragistics sizes its preview dialog by them.
                dialog.Text = e.PrintPreviewSettings.DialogCaption ?? dialog.Text;
                dialog.ShowDialog(FindForm());
            }
        }

        /// <summary>Shows a print preview of the grid's rows.</summary>
        public void PrintPreview() { PrintPreview(m_layout, null, RowPropertyCategories.All); }

        /// <summary>Releases the data source's notifications.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_rows.Detach();
                m_building = true;
                ClearViewRows();
            }
            base.Dispose(disposing);
        }

        /// <summary>The DataGridView that draws the grid.</summary>
        private sealed class GridView : DataGridView
        {
            private readonly UltraGrid m_grid;

            internal GridView(UltraGrid grid)
            {
                m_grid = grid;
                VirtualMode = true;
                AllowUserToAddRows = false;
                AllowUserToDeleteRows = false;
                AllowUserToResizeRows = false;
                RowHeadersWidth = 24;
                BackgroundColor = SystemColors.Window;
                BorderStyle = BorderStyle.None;
                // A click never opens an edit here, only a keystroke or F2. Infragistics' grid
                // opens the edit on a click when the cell's CellClickAction resolves to Edit.
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                DoubleBuffered = true;
                ShowCellToolTips = true;
            }

            /// <summary>Scrolls back to the first column (Mono's view takes its scroll bar's position again on a resize).</summary>
            internal void ScrollToFirstColumn()
            {
                if (ColumnCount == 0 || HorizontalScrollingOffset == 0) return;
                HorizontalScrollBar.Value = 0;
                OnResize(EventArgs.Empty);
            }

            protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e) { m_grid.View_CellValueNeeded(e); }
            protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e) { m_grid.View_CellValuePushed(e); }
            protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) { base.OnCellFormatting(e); m_grid.View_CellFormatting(e); }
            protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e) { m_grid.View_CellBeginEdit(e); base.OnCellBeginEdit(e); }
            protected override void OnCellEndEdit(DataGridViewCellEventArgs e) { base.OnCellEndEdit(e); m_grid.View_CellEndEdit(); }
            protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e) { m_grid.View_CellValidating(e); base.OnCellValidating(e); }
            protected override void OnCurrentCellDirtyStateChanged(EventArgs e) { base.OnCurrentCellDirtyStateChanged(e); m_grid.View_DirtyStateChanged(); }
            protected override void OnSelectionChanged(EventArgs e) { base.OnSelectionChanged(e); m_grid.View_SelectionChanged(); }
            protected override void OnCurrentCellChanged(EventArgs e) { base.OnCurrentCellChanged(e); m_grid.View_CurrentCellChanged(); }
            protected override void OnCellClick(DataGridViewCellEventArgs e) { base.OnCellClick(e); m_grid.View_CellClick(e); }
            protected override void OnCellContentClick(DataGridViewCellEventArgs e) { base.OnCellContentClick(e); if (CurrentCell is DataGridViewCheckBoxCell) m_grid.View_DirtyStateChanged(true); }
            protected override void OnCellDoubleClick(DataGridViewCellEventArgs e) { base.OnCellDoubleClick(e); m_grid.View_CellDoubleClick(e); }
            protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e) { base.OnColumnHeaderMouseClick(e); m_grid.View_HeaderClick(e); }
            protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e) { base.OnColumnWidthChanged(e); m_grid.View_ColumnWidthChanged(e); }
            protected override void OnScroll(ScrollEventArgs e) { base.OnScroll(e); m_grid.View_Scroll(e); }
            protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; }
            protected override void OnMouseDown(MouseEventArgs e)
            {
                m_grid.m_userInput++;
                try { base.OnMouseDown(e); }
                finally { m_grid.m_userInput--; }
                m_grid.ForwardMouse(e, 0);
            }
            protected override bool ProcessDataGridViewKey(KeyEventArgs e)
            {
                m_grid.m_userInput++;
                try { return base.ProcessDataGridViewKey(e); }
                finally { m_grid.m_userInput--; }
            }
            protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); m_grid.ForwardMouse(e, 1); }
            protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); m_grid.ForwardMouse(e, 2); }
            protected override void OnMouseClick(MouseEventArgs e) { base.OnMouseClick(e); m_grid.ForwardMouse(e, 3); }
            protected override void OnMouseDoubleClick(MouseEventArgs e) { base.OnMouseDoubleClick(e); m_grid.ForwardMouse(e, 4); }
            protected override void OnClick(EventArgs e) { base.OnClick(e); m_grid.ForwardClick(false); }
            protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); m_grid.ForwardClick(true); }
            protected override void OnKeyDown(KeyEventArgs e)
            {
                m_grid.View_KeyDown(e);
                m_grid.m_userInput++;
                try { if (!e.Handled) base.OnKeyDown(e); }
                finally { m_grid.m_userInput--; }
                m_grid.ForwardKeyDown(e);
            }
            protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); m_grid.ForwardKeyUp(e); }
            protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); m_grid.ForwardKeyPress(e); }
        }
    }
}
