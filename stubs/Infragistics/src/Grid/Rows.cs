// Stand-in for the third-party data grid (namespace Infragistics.Win.UltraWinGrid): rows, cells, child
// bands, the selection and the hit-test elements. A row stands for one item of its band's list; its cells
// read and write the item's properties (bound columns) or keep their own values (unbound columns).
// Written from the program's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>A row of a band: one item of the band's list.</summary>
    public class UltraGridRow
    {
        internal readonly UltraGrid m_grid;
        internal readonly UltraGridBand m_band;
        internal readonly RowsCollection m_parentCollection;
        internal object m_listObject;
        internal readonly Dictionary<UltraGridColumn, object> m_unboundValues = new Dictionary<UltraGridColumn, object>();
        private CellsCollection m_cells;
        private ChildBandsCollection m_childBands;
        private bool m_expanded;
        private bool m_hidden;
        internal bool m_filteredOut;
        internal UltraGridRow m_printSource;
        private Appearance m_appearance;
        private Appearance m_cellAppearance;

        internal UltraGridRow(UltraGrid grid, UltraGridBand band, RowsCollection parentCollection, object listObject)
        {
            m_grid = grid;
            m_band = band;
            m_parentCollection = parentCollection;
            m_listObject = listObject;
        }

        /// <summary>The band.</summary>
        public UltraGridBand Band { get { return m_band; } }
        /// <summary>The list item (a DataRowView for a data table).</summary>
        public object ListObject { get { return m_listObject; } }
        /// <summary>The collection holding this row.</summary>
        public RowsCollection ParentCollection { get { return m_parentCollection; } }
        /// <summary>The parent row (null: a top-level row).</summary>
        public UltraGridRow ParentRow { get { return m_parentCollection == null ? null : m_parentCollection.ParentRow; } }
        /// <summary>Index among its siblings as shown (sorted).</summary>
        public int Index { get { return m_parentCollection == null ? -1 : m_parentCollection.IndexOf(this); } }
        /// <summary>Index of the item in its list.</summary>
        public int ListIndex { get { return m_parentCollection == null ? -1 : m_parentCollection.ListIndexOf(this); } }
        /// <summary>Index among all rows shown.</summary>
        public int VisibleIndex { get { return m_grid == null ? -1 : m_grid.DisplayIndexOf(this); } }
        /// <summary>Whether this is a data row.</summary>
        public virtual bool IsDataRow { get { return true; } }
        /// <summary>Whether this is a group-by row.</summary>
        public virtual bool IsGroupByRow { get { return false; } }
        /// <summary>Whether this is the add row.</summary>
        public bool IsAddRow { get { return false; } }
        /// <summary>The cells.</summary>
        public CellsCollection Cells { get { return m_cells ?? (m_cells = new CellsCollection(this)); } }
        /// <summary>The child bands with their rows.</summary>
        public ChildBandsCollection ChildBands { get { return m_childBands ?? (m_childBands = new ChildBandsCollection(this)); } }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>Description (printed).</summary>
        public string Description { get; set; }
        /// <summary>Height.</summary>
        public int Height { get; set; } = 20;

        /// <summary>Appearance of the row.</summary>
        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; Invalidate(); }
        }
        /// <summary>Appearance of the row's cells.</summary>
        public Appearance CellAppearance
        {
            get { return m_cellAppearance ?? (m_cellAppearance = new Appearance()); }
            set { m_cellAppearance = value; Invalidate(); }
        }
        /// <summary>Whether the row has its own appearance.</summary>
        public bool HasAppearance { get { return m_appearance != null; } }
        /// <summary>Whether the row's cells have their own appearance.</summary>
        public bool HasCellAppearance { get { return m_cellAppearance != null; } }
        internal Appearance AppearanceOrNull { get { return m_appearance; } }
        internal Appearance CellAppearanceOrNull { get { return m_cellAppearance; } }

        /// <summary>Whether the row is hidden.</summary>
        public bool Hidden
        {
            get { return m_hidden; }
            set { if (m_hidden != value) { m_hidden = value; if (m_grid != null && m_printSource == null) m_grid.RefreshView(); } }
        }

        /// <summary>Whether a column filter hides the row.</summary>
        public bool IsFilteredOut { get { return m_filteredOut; } }

        /// <summary>Whether the row's children show.</summary>
        public bool Expanded
        {
            get { return m_expanded; }
            set
            {
                if (m_expanded == value) return;
                if (m_grid != null && m_printSource == null)
                {
                    if (!m_grid.RaiseBeforeExpandCollapse(this, value)) return;
                    m_expanded = value;
                    m_grid.RefreshView();
                    m_grid.RaiseAfterExpandCollapse(this, value);
                }
                else
                    m_expanded = value;
            }
        }

        /// <summary>Whether the row is selected.</summary>
        public bool Selected
        {
            get { return m_grid != null && m_grid.Selected.Rows.Contains(this); }
            set
            {
                if (m_grid == null) return;
                if (value) m_grid.Selected.Rows.Add(this);
                else m_grid.Selected.Rows.Remove(this);
            }
        }

        /// <summary>Whether the row is the active row (setting true makes it active).</summary>
        public bool Activated
        {
            get { return m_grid != null && m_grid.ActiveRow == this; }
            set { if (value) Activate(); else if (m_grid != null && m_grid.ActiveRow == this) m_grid.ActiveRow = null; }
        }

        /// <summary>Makes the row the active row.</summary>
        public bool Activate()
        {
            if (m_grid == null) return false;
            m_grid.ActiveRow = this;
            return m_grid.ActiveRow == this;
        }

        /// <summary>Whether the row has child rows.</summary>
        public bool HasChild() { return GetChild(ChildRow.First) != null; }
        /// <summary>Whether the row has child rows (hidden ones too when asked).</summary>
        public bool HasChild(bool excludeHidden) { return GetChild(ChildRow.First, excludeHidden) != null; }
        /// <summary>Whether the row has child rows of a band.</summary>
        public bool HasChild(UltraGridBand band) { foreach (UltraGridChildBand cb in ChildBands) if (cb.Band == band && cb.Rows.Count > 0) return true; return false; }

        /// <summary>The first or last child row.</summary>
        public UltraGridRow GetChild(ChildRow child) { return GetChild(child, false); }

        private UltraGridRow GetChild(ChildRow child, bool excludeHidden)
        {
            List<UltraGridRow> all = new List<UltraGridRow>();
            foreach (UltraGridChildBand cb in ChildBands)
                foreach (UltraGridRow r in cb.Rows)
                    if (!excludeHidden || !r.HiddenResolved) all.Add(r);
            if (all.Count == 0) return null;
            return child == ChildRow.First ? all[0] : all[all.Count - 1];
        }

        /// <summary>The first or last child row of a band.</summary>
        public UltraGridRow GetChild(ChildRow child, UltraGridBand band)
        {
            foreach (UltraGridChildBand cb in ChildBands)
                if (cb.Band == band && cb.Rows.Count > 0)
                    return child == ChildRow.First ? cb.Rows[0] : cb.Rows[cb.Rows.Count - 1];
            return null;
        }

        /// <summary>A sibling row (within the same parent collection).</summary>
        public UltraGridRow GetSibling(SiblingRow sibling) { return GetSibling(sibling, false); }

        /// <summary>A sibling row; with spanBands, the search continues into the parent's other child bands.</summary>
        public UltraGridRow GetSibling(SiblingRow sibling, bool spanBands)
        {
            RowsCollection rows = m_parentCollection;
            if (rows == null || rows.Count == 0) return null;
            int index = rows.IndexOf(this);
            switch (sibling)
            {
                case SiblingRow.First: return rows[0];
                case SiblingRow.Last: return rows[rows.Count - 1];
                case SiblingRow.Next: return index + 1 < rows.Count ? rows[index + 1] : null;
                case SiblingRow.Previous: return index > 0 ? rows[index - 1] : null;
            }
            return null;
        }

        /// <summary>A sibling row.</summary>
        public UltraGridRow GetSibling(SiblingRow sibling, bool spanBands, bool excludeHidden)
        {
            UltraGridRow r = GetSibling(sibling, spanBands);
            while (excludeHidden && r != null && r.HiddenResolved && (sibling == SiblingRow.Next || sibling == SiblingRow.Previous))
                r = r.GetSibling(sibling, spanBands);
            return r;
        }

        /// <summary>Whether a next sibling exists.</summary>
        public bool HasNextSibling() { return GetSibling(SiblingRow.Next) != null; }
        /// <summary>Whether a next sibling exists.</summary>
        public bool HasNextSibling(bool spanBands) { return GetSibling(SiblingRow.Next, spanBands) != null; }
        /// <summary>Whether a previous sibling exists.</summary>
        public bool HasPrevSibling() { return GetSibling(SiblingRow.Previous) != null; }

        internal bool HiddenResolved { get { return m_hidden || m_filteredOut; } }

        /// <summary>Expands this row and its descendants.</summary>
        public void ExpandAll()
        {
            Expanded = true;
            foreach (UltraGridChildBand cb in ChildBands)
                foreach (UltraGridRow r in cb.Rows) r.ExpandAll();
        }

        /// <summary>Collapses this row and its descendants.</summary>
        public void CollapseAll()
        {
            foreach (UltraGridChildBand cb in ChildBands)
                foreach (UltraGridRow r in cb.Rows) r.CollapseAll();
            Expanded = false;
        }

        /// <summary>Expands every ancestor so the row shows.</summary>
        public void ExpandAncestors()
        {
            for (UltraGridRow p = ParentRow; p != null; p = p.ParentRow) p.Expanded = true;
        }

        /// <summary>Deletes the row's item from its list, asking first.</summary>
        public bool Delete() { return Delete(true); }

        /// <summary>Deletes the row's item from its list (BeforeRowsDeleted may cancel).</summary>
        public bool Delete(bool displayPrompt)
        {
            return m_grid != null && m_grid.DeleteRows(new[] { this }, displayPrompt);
        }

        /// <summary>Writes pending edits of the row to its item.</summary>
        public bool Update()
        {
            IEditableObject editable = m_listObject as IEditableObject;
            if (editable != null)
            {
                DataRowView view = m_listObject as DataRowView;
                if (view == null || view.IsEdit || view.IsNew) editable.EndEdit();
            }
            return true;
        }

        /// <summary>Cancels pending edits of the row.</summary>
        public void CancelUpdate()
        {
            IEditableObject editable = m_listObject as IEditableObject;
            if (editable != null) editable.CancelEdit();
        }

        /// <summary>Redraws the row.</summary>
        public void Refresh() { Invalidate(); }

        /// <summary>Redraws the row, re-raising InitializeRow when asked.</summary>
        public void Refresh(RefreshRow action)
        {
            if (action == RefreshRow.FireInitializeRow && m_grid != null) m_grid.RaiseInitializeRow(this, true);
            Invalidate();
        }

        /// <summary>Moves the row to its place in the sort order.</summary>
        public void RefreshSortPosition()
        {
            if (m_parentCollection != null) m_parentCollection.Resort();
            if (m_grid != null) m_grid.RefreshView();
        }

        /// <summary>The row's element in a scroll region (null: not in view).</summary>
        public UIElement GetUIElement(RowScrollRegion region)
        {
            return m_grid == null ? null : m_grid.RowElement(this);
        }

        /// <summary>The row's element.</summary>
        public UIElement GetUIElement() { return GetUIElement(null); }

        internal void Invalidate() { if (m_grid != null && m_printSource == null) m_grid.InvalidateRow(this); }

        internal void ResetChildren() { m_childBands = null; }

        internal bool ChildBandsCreated { get { return m_childBands != null; } }
    }

    /// <summary>What refreshing a row does.</summary>
    public enum RefreshRow { RefreshDisplay = 0, FireInitializeRow = 1, ReloadData = 2 }

    /// <summary>A row heading a group of rows of equal values.</summary>
    public class UltraGridGroupByRow : UltraGridRow
    {
        internal UltraGridGroupByRow(UltraGrid grid, UltraGridBand band, RowsCollection parent) : base(grid, band, parent, null) { }
        /// <summary>Not a data row.</summary>
        public override bool IsDataRow { get { return false; } }
        /// <summary>A group-by row.</summary>
        public override bool IsGroupByRow { get { return true; } }
        /// <summary>The grouped value.</summary>
        public object Value { get; internal set; }
        /// <summary>The rows of the group.</summary>
        public RowsCollection Rows { get; internal set; }
    }

    /// <summary>A cell: the value of a column in a row.</summary>
    public class UltraGridCell
    {
        private readonly UltraGridRow m_row;
        private readonly UltraGridColumn m_column;
        private Appearance m_appearance;
        private Appearance m_selectedAppearance;
        private object m_originalValue;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            m_row = row;
            m_column = column;
        }

        /// <summary>The row.</summary>
        public UltraGridRow Row { get { return m_row; } }
        /// <summary>The column.</summary>
        public UltraGridColumn Column { get { return m_column; } }
        /// <summary>The band.</summary>
        public UltraGridBand Band { get { return m_row.Band; } }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>Tooltip.</summary>
        public string ToolTipText { get; set; }
        /// <summary>Whether the cell can be activated and edited.</summary>
        public Activation Activation { get; set; }
        /// <summary>The editor style (Default: the column's).</summary>
        public ColumnStyle Style { get; set; }
        /// <summary>Values offered in the cell.</summary>
        public object ValueList { get; set; }
        /// <summary>Whether the cell is selected.</summary>
        public bool Selected { get; set; }
        /// <summary>The value before the current edit.</summary>
        public object OriginalValue { get { return m_originalValue ?? Value; } }

        /// <summary>Appearance of the cell.</summary>
        public Appearance Appearance
        {
            get { return m_appearance ?? (m_appearance = new Appearance()); }
            set { m_appearance = value; m_row.Invalidate(); }
        }
        /// <summary>Appearance of the cell when selected.</summary>
        public Appearance SelectedAppearance
        {
            get { return m_selectedAppearance ?? (m_selectedAppearance = new Appearance()); }
            set { m_selectedAppearance = value; }
        }
        internal Appearance AppearanceOrNull { get { return m_appearance; } }
        /// <summary>Whether the cell has its own appearance.</summary>
        public bool HasAppearance { get { return m_appearance != null; } }

        /// <summary>The value: the item's property (bound column) or the row's own value (unbound).</summary>
        public object Value
        {
            get
            {
                UltraGridRow source = m_row.m_printSource ?? m_row;
                if (m_column.m_property != null)
                {
                    if (source.m_listObject == null) return null;
                    try { return m_column.m_property.GetValue(source.m_listObject); }
                    catch (Exception ex) when (ex is IndexOutOfRangeException || ex is ArgumentException || ex is RowNotInTableException || ex is DeletedRowInaccessibleException) { return null; }
                }
                object v;
                if (source.m_unboundValues.TryGetValue(source.Band.Columns.Find(m_column.Key) ?? m_column, out v)) return v;
                return m_column.DefaultCellValue;
            }
            set { SetValue(value, false); }
        }

        /// <summary>Cancels the edit of the cell (its value stays as it was).</summary>
        public void CancelUpdate()
        {
            UltraGrid grid = m_row.m_grid;
            if (grid != null) grid.CancelEdit(this);
        }

        /// <summary>Sets the value (raising BeforeCellUpdate/AfterCellUpdate).</summary>
        public bool SetValue(object value, bool storeInUndoStatck)
        {
            UltraGrid grid = m_row.m_grid;
            if (grid != null && !grid.RaiseBeforeCellUpdate(this, value)) return false;
            m_originalValue = Value;
            WriteValue(value);
            m_originalValue = null;
            if (grid != null) grid.RaiseAfterCellUpdate(this);
            m_row.Invalidate();
            return true;
        }

        internal void WriteValue(object value)
        {
            if (m_column.m_property != null)
            {
                if (m_row.m_listObject == null || m_column.m_property.IsReadOnly) return;
                object converted = ConvertTo(value, m_column.m_property.PropertyType);
                m_column.m_property.SetValue(m_row.m_listObject, converted);
                DataRowView view = m_row.m_listObject as DataRowView;
                if (view != null && view.IsEdit && m_row.m_grid != null && m_row.m_grid.UpdateMode != UpdateMode.OnUpdate) view.EndEdit();
            }
            else
                m_row.m_unboundValues[m_column] = m_column.DataType == typeof(object) ? value : ConvertTo(value, m_column.DataType);
        }

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                if (type == typeof(object) || !type.IsValueType || Nullable.GetUnderlyingType(type) != null) return value is DBNull && type != typeof(object) && !type.IsValueType && type != typeof(string) ? null : value;
                return DBNull.Value;
            }
            if (type.IsInstanceOfType(value)) return value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (value is string && string.IsNullOrEmpty((string)value) && target != typeof(string)) return DBNull.Value;
                if (target.IsEnum) return value is string ? Enum.Parse(target, (string)value) : Enum.ToObject(target, value);
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target)) return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
            }
            catch (FormatException) { }
            catch (InvalidCastException) { }
            catch (OverflowException) { }
            TypeConverter converter = TypeDescriptor.GetConverter(target);
            if (converter != null && converter.CanConvertFrom(value.GetType())) return converter.ConvertFrom(value);
            return value;
        }

        /// <summary>The value as shown (formatted by the column's format).</summary>
        public string Text
        {
            get
            {
                object v = Value;
                if (v == null || v is DBNull) return m_column.NullText ?? string.Empty;
                IFormattable f = v as IFormattable;
                if (f != null && !string.IsNullOrEmpty(m_column.Format))
                    return f.ToString(m_column.Format, m_column.FormatInfo ?? CultureInfo.CurrentCulture);
                ValueList list = (ValueList ?? m_column.ValueList) as ValueList;
                if (list != null)
                {
                    ValueListItem item = list.FindByDataValue(v);
                    if (item != null) return item.DisplayText;
                }
                return Convert.ToString(v, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>Whether the cell is the active cell.</summary>
        public bool Activated { get { UltraGrid g = m_row.m_grid; return g != null && g.ActiveCell == this; } }

        /// <summary>Makes the cell the active cell.</summary>
        public bool Activate()
        {
            UltraGrid g = m_row.m_grid;
            if (g == null) return false;
            g.ActiveCell = this;
            return g.ActiveCell == this;
        }

        /// <summary>The value shown, as text.</summary>
        public override string ToString() { return Text; }
    }

    /// <summary>The cells of a row, one per column of its band.</summary>
    public class CellsCollection : IEnumerable
    {
        private readonly UltraGridRow m_row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> m_cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row) { m_row = row; }

        /// <summary>Number of cells.</summary>
        public int Count { get { return m_row.Band.Columns.Count; } }
        /// <summary>The cell of the column at an index.</summary>
        public UltraGridCell this[int index] { get { return this[m_row.Band.Columns[index]]; } }
        /// <summary>The cell of the column with a key.</summary>
        public UltraGridCell this[string key] { get { return this[m_row.Band.Columns[key]]; } }
        /// <summary>The cell of a column.</summary>
        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                UltraGridCell cell;
                if (!m_cells.TryGetValue(column, out cell))
                {
                    cell = new UltraGridCell(m_row, column);
                    m_cells[column] = cell;
                }
                return cell;
            }
        }
        /// <summary>Whether the row has a cell of a column key.</summary>
        public bool Exists(string key) { return m_row.Band.Columns.Exists(key); }
        /// <summary>Enumerates the cells.</summary>
        public IEnumerator GetEnumerator()
        {
            List<UltraGridCell> cells = new List<UltraGridCell>();
            foreach (UltraGridColumn c in m_row.Band.Columns) cells.Add(this[c]);
            return cells.GetEnumerator();
        }
    }

    /// <summary>The rows of one child band under a row.</summary>
    public class UltraGridChildBand
    {
        private readonly UltraGridRow m_parent;
        private readonly UltraGridBand m_band;
        private RowsCollection m_rows;

        internal UltraGridChildBand(UltraGridRow parent, UltraGridBand band)
        {
            m_parent = parent;
            m_band = band;
        }

        /// <summary>The band.</summary>
        public UltraGridBand Band { get { return m_band; } }
        /// <summary>The parent row.</summary>
        public UltraGridRow ParentRow { get { return m_parent; } }
        /// <summary>The child rows.</summary>
        public RowsCollection Rows
        {
            get
            {
                if (m_rows == null)
                {
                    UltraGridRow source = m_parent.m_printSource ?? m_parent;
                    IList list = null;
                    if (m_band.m_childProperty != null && source.ListObject != null)
                    {
                        try { list = UltraGrid.ToList(m_band.m_childProperty.GetValue(source.ListObject)); }
                        catch (ArgumentException) { list = null; }
                    }
                    m_rows = new RowsCollection(m_parent.m_grid, m_band, m_parent, list);
                }
                return m_rows;
            }
        }
    }

    /// <summary>The child bands of a row.</summary>
    public class ChildBandsCollection : IEnumerable
    {
        private readonly List<UltraGridChildBand> m_bands = new List<UltraGridChildBand>();

        internal ChildBandsCollection(UltraGridRow row)
        {
            UltraGridLayout layout = row.Band.Layout;
            if (layout == null) return;
            foreach (UltraGridBand band in layout.Bands)
                if (band.ParentBand == row.Band) m_bands.Add(new UltraGridChildBand(row, band));
        }

        /// <summary>Number of child bands.</summary>
        public int Count { get { return m_bands.Count; } }
        /// <summary>The first child row of the first child band that has rows (null: none).</summary>
        public UltraGridRow FirstRow
        {
            get
            {
                foreach (UltraGridChildBand cb in m_bands)
                    if (cb.Rows.Count > 0) return cb.Rows[0];
                return null;
            }
        }
        /// <summary>The child band at an index.</summary>
        public UltraGridChildBand this[int index] { get { return m_bands[index]; } }
        /// <summary>The child band with a key.</summary>
        public UltraGridChildBand this[string key] { get { return m_bands.Find(b => b.Band.Key == key); } }
        /// <summary>The child band of a band.</summary>
        public UltraGridChildBand this[UltraGridBand band] { get { return m_bands.Find(b => b.Band == band); } }
        /// <summary>Whether a child band with the key exists.</summary>
        public bool Exists(string key) { return m_bands.Exists(b => b.Band.Key == key); }
        /// <summary>Enumerates the child bands.</summary>
        public IEnumerator GetEnumerator() { return m_bands.GetEnumerator(); }
    }

    /// <summary>
    /// The rows of a band under one parent (the top-level rows under none), in sort order. Made from the list
    /// of items and kept in step with it when the list reports changes.
    /// </summary>
    public class RowsCollection : IEnumerable
    {
        private readonly UltraGrid m_grid;
        private readonly UltraGridBand m_band;
        private readonly UltraGridRow m_parentRow;
        private readonly IList m_list;
        private List<UltraGridRow> m_rows = new List<UltraGridRow>();      // list order
        private List<UltraGridRow> m_sorted = new List<UltraGridRow>();    // shown order
        private bool m_dirty = true;
        private bool m_syncing;

        internal RowsCollection(UltraGrid grid, UltraGridBand band, UltraGridRow parentRow, IList list)
        {
            m_grid = grid;
            m_band = band;
            m_parentRow = parentRow;
            m_list = list;
            IBindingList bindingList = list as IBindingList;
            if (bindingList != null && grid != null && (parentRow == null || parentRow.m_printSource == null))
                bindingList.ListChanged += OnListChanged;
        }

        /// <summary>A copy of rows for a print layout: each copy stands for its source row.</summary>
        internal RowsCollection(UltraGridBand band, UltraGridRow parentRow, RowsCollection source)
        {
            m_band = band;
            m_parentRow = parentRow;
            foreach (UltraGridRow r in source.m_sorted)
            {
                UltraGridRow copy = new UltraGridRow(null, band, this, r.ListObject);
                copy.m_printSource = r;
                copy.Hidden = r.Hidden;
                copy.m_filteredOut = r.IsFilteredOut;
                if (r.HasAppearance) r.Appearance.MergeOnto(copy.Appearance);
                m_rows.Add(copy);
            }
            m_sorted = new List<UltraGridRow>(m_rows);
            m_dirty = false;
        }

        internal void Detach()
        {
            IBindingList bindingList = m_list as IBindingList;
            if (bindingList != null) bindingList.ListChanged -= OnListChanged;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && !m_dirty)
            {
                if (e.NewIndex >= 0 && e.NewIndex < m_rows.Count) m_rows[e.NewIndex].Invalidate();
                return;
            }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded)
            {
                // A column (or relation) added to the bound data shows as a column (or child band, under the rows there).
                foreach (UltraGridRow r in m_rows) r.ResetChildren();
                if (m_grid != null && m_band != null) m_grid.AddNewColumns(m_band, m_list);
                return;
            }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                return;
            m_dirty = true;
            if (m_grid != null) m_grid.OnRowsChanged();
        }

        /// <summary>The band.</summary>
        public UltraGridBand Band { get { return m_band; } }
        /// <summary>The parent row (null: top level).</summary>
        public UltraGridRow ParentRow { get { return m_parentRow; } }
        /// <summary>The column filters of the band.</summary>
        public ColumnFiltersCollection ColumnFilters { get { return m_band.ColumnFilters; } }

        /// <summary>Number of rows.</summary>
        public int Count { get { Sync(); return m_sorted.Count; } }
        /// <summary>The row at an index (shown order).</summary>
        public UltraGridRow this[int index] { get { Sync(); return m_sorted[index]; } }
        /// <summary>Index of a row (shown order).</summary>
        public int IndexOf(UltraGridRow row) { Sync(); return m_sorted.IndexOf(row); }
        /// <summary>Whether a row is in the collection.</summary>
        public bool Contains(UltraGridRow row) { Sync(); return m_rows.Contains(row); }
        internal int ListIndexOf(UltraGridRow row) { Sync(); return m_rows.IndexOf(row); }

        /// <summary>The row of the item at a list index.</summary>
        public UltraGridRow GetRowWithListIndex(int listIndex) { Sync(); return listIndex >= 0 && listIndex < m_rows.Count ? m_rows[listIndex] : null; }

        /// <summary>The rows that pass the column filters.</summary>
        public UltraGridRow[] GetFilteredInNonGroupByRows()
        {
            Sync();
            return m_sorted.FindAll(r => !r.IsFilteredOut).ToArray();
        }

        /// <summary>Every row as an array.</summary>
        public UltraGridRow[] All { get { Sync(); return m_sorted.ToArray(); } }
        /// <summary>The rows in their shown order.</summary>
        public UltraGridRow[] ToArray() { return All; }

        /// <summary>Expands every row and, when asked, their descendants.</summary>
        public void ExpandAll(bool recursive)
        {
            foreach (UltraGridRow r in this) { if (recursive) r.ExpandAll(); else r.Expanded = true; }
        }

        /// <summary>Collapses every row and, when asked, their descendants.</summary>
        public void CollapseAll(bool recursive)
        {
            foreach (UltraGridRow r in this) { if (recursive) r.CollapseAll(); else r.Expanded = false; }
        }

        /// <summary>Rereads the list.</summary>
        public void Refresh(RefreshRow action)
        {
            m_dirty = true;
            Sync();
            if (action == RefreshRow.FireInitializeRow && m_grid != null)
                foreach (UltraGridRow r in m_rows) m_grid.RaiseInitializeRow(r, true);
            if (m_grid != null) m_grid.RefreshView();
        }

        /// <summary>Enumerates the rows (shown order).</summary>
        public IEnumerator GetEnumerator() { Sync(); return m_sorted.ToArray().GetEnumerator(); }

        internal void MarkDirty() { m_dirty = true; }

        /// <summary>Brings the rows in step with the list: rows of items still there are kept.</summary>
        internal void Sync()
        {
            if (!m_dirty || m_syncing || m_list == null) { if (m_list == null) m_dirty = false; return; }
            m_syncing = true;
            try
            {
                m_dirty = false;
                Dictionary<object, UltraGridRow> old = new Dictionary<object, UltraGridRow>(ReferenceEqualityComparer.Instance);
                foreach (UltraGridRow r in m_rows)
                    if (r.m_listObject != null && !old.ContainsKey(r.m_listObject)) old[r.m_listObject] = r;
                List<UltraGridRow> rows = new List<UltraGridRow>(m_list.Count);
                List<UltraGridRow> added = new List<UltraGridRow>();
                foreach (object item in m_list)
                {
                    UltraGridRow row;
                    if (item != null && old.TryGetValue(item, out row))
                        old.Remove(item);
                    else
                    {
                        row = new UltraGridRow(m_grid, m_band, this, item);
                        added.Add(row);
                    }
                    rows.Add(row);
                }
                m_rows = rows;
                if (m_grid != null)
                    foreach (UltraGridRow gone in old.Values) m_grid.ForgetRow(gone);
                ResortCore();
                ApplyFilters();
                if (m_grid != null)
                    foreach (UltraGridRow r in added) m_grid.RaiseInitializeRow(r, false);
            }
            finally { m_syncing = false; }
        }

        internal void Resort()
        {
            Sync();
            ResortCore();
            foreach (UltraGridRow r in m_rows)
                if (r.ChildBandsCreated)
                    foreach (UltraGridChildBand cb in r.ChildBands) cb.Rows.Resort();
        }

        private void ResortCore()
        {
            List<UltraGridRow> sorted = new List<UltraGridRow>(m_rows);
            if (m_band.SortedColumns.Count > 0 && !m_band.IsExternalSort())
            {
                // A stable sort: rows of equal keys keep their list order.
                List<KeyValuePair<int, UltraGridRow>> keyed = new List<KeyValuePair<int, UltraGridRow>>();
                for (int i = 0; i < sorted.Count; i++) keyed.Add(new KeyValuePair<int, UltraGridRow>(i, sorted[i]));
                keyed.Sort((a, b) =>
                {
                    int c = m_band.SortedColumns.Compare(a.Value, b.Value);
                    return c != 0 ? c : a.Key.CompareTo(b.Key);
                });
                sorted = keyed.ConvertAll(k => k.Value);
            }
            m_sorted = sorted;
        }

        internal void ApplyFilters()
        {
            foreach (UltraGridRow r in m_rows) r.m_filteredOut = !m_band.ColumnFilters.Passes(r);
            foreach (UltraGridRow r in m_rows)
                if (r.ChildBandsCreated)
                    foreach (UltraGridChildBand cb in r.ChildBands) cb.Rows.ApplyFilters();
        }

        private sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            internal static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
        }
    }

    /// <summary>The selected rows.</summary>
    public class SelectedRowsCollection : IEnumerable
    {
        private readonly UltraGrid m_grid;
        internal readonly List<UltraGridRow> m_rows = new List<UltraGridRow>();

        internal SelectedRowsCollection(UltraGrid grid) { m_grid = grid; }

        /// <summary>Number of selected rows.</summary>
        public int Count { get { return m_rows.Count; } }
        /// <summary>The selected row at an index.</summary>
        public UltraGridRow this[int index] { get { return m_rows[index]; } }
        /// <summary>Whether a row is selected.</summary>
        public bool Contains(UltraGridRow row) { return m_rows.Contains(row); }
        /// <summary>Index of a selected row.</summary>
        public int IndexOf(UltraGridRow row) { return m_rows.IndexOf(row); }
        /// <summary>Selects a row.</summary>
        public void Add(UltraGridRow row)
        {
            if (row == null || m_rows.Contains(row)) return;
            m_rows.Add(row);
            if (m_grid != null) m_grid.OnSelectionSet();
        }
        /// <summary>Selects rows.</summary>
        public void AddRange(UltraGridRow[] rows)
        {
            foreach (UltraGridRow r in rows) if (r != null && !m_rows.Contains(r)) m_rows.Add(r);
            if (m_grid != null) m_grid.OnSelectionSet();
        }
        /// <summary>Unselects a row.</summary>
        public void Remove(UltraGridRow row)
        {
            if (m_rows.Remove(row) && m_grid != null) m_grid.OnSelectionSet();
        }
        /// <summary>Unselects every row.</summary>
        public void Clear()
        {
            if (m_rows.Count == 0) return;
            m_rows.Clear();
            if (m_grid != null) m_grid.OnSelectionSet();
        }
        /// <summary>Sorts the selected rows in the order shown.</summary>
        public void Sort()
        {
            if (m_grid != null) m_rows.Sort((a, b) => m_grid.DisplayIndexOf(a).CompareTo(m_grid.DisplayIndexOf(b)));
        }
        /// <summary>The selected rows as an array.</summary>
        public UltraGridRow[] All { get { return m_rows.ToArray(); } }
        /// <summary>Enumerates the selected rows.</summary>
        public IEnumerator GetEnumerator() { return m_rows.ToArray().GetEnumerator(); }
    }

    /// <summary>The selected cells.</summary>
    public class SelectedCellsCollection : IEnumerable
    {
        internal readonly List<UltraGridCell> m_cells = new List<UltraGridCell>();
        /// <summary>Number of selected cells.</summary>
        public int Count { get { return m_cells.Count; } }
        /// <summary>The selected cell at an index.</summary>
        public UltraGridCell this[int index] { get { return m_cells[index]; } }
        /// <summary>Unselects every cell.</summary>
        public void Clear() { m_cells.Clear(); }
        /// <summary>Enumerates the selected cells.</summary>
        public IEnumerator GetEnumerator() { return m_cells.ToArray().GetEnumerator(); }
    }

    /// <summary>The selected column headers.</summary>
    public class SelectedColsCollection : IEnumerable
    {
        internal readonly List<ColumnHeader> m_headers = new List<ColumnHeader>();
        /// <summary>Number of selected columns.</summary>
        public int Count { get { return m_headers.Count; } }
        /// <summary>The selected column header at an index.</summary>
        public ColumnHeader this[int index] { get { return m_headers[index]; } }
        /// <summary>Unselects every column.</summary>
        public void Clear() { m_headers.Clear(); }
        /// <summary>Enumerates the selected column headers.</summary>
        public IEnumerator GetEnumerator() { return m_headers.ToArray().GetEnumerator(); }
    }

    /// <summary>The selected items of a grid (or proposed in BeforeSelectChange).</summary>
    public class Selected
    {
        internal Selected(UltraGrid grid)
        {
            Rows = new SelectedRowsCollection(grid);
            Cells = new SelectedCellsCollection();
            Columns = new SelectedColsCollection();
        }
        /// <summary>Selected rows.</summary>
        public SelectedRowsCollection Rows { get; private set; }
        /// <summary>Selected cells.</summary>
        public SelectedCellsCollection Cells { get; private set; }
        /// <summary>Selected columns.</summary>
        public SelectedColsCollection Columns { get; private set; }
    }

    /// <summary>The element of a row.</summary>
    public class RowUIElement : UIElement
    {
        internal RowUIElement(UIElement parent, Rectangle rect, UltraGridRow row) : base(parent, rect, row) { Row = row; }
        /// <summary>The row.</summary>
        public UltraGridRow Row { get; private set; }
    }

    /// <summary>The element of a cell.</summary>
    public class CellUIElement : UIElement
    {
        internal CellUIElement(UIElement parent, Rectangle rect, UltraGridCell cell) : base(parent, rect, cell, cell.Column)
        {
            Cell = cell;
        }
        /// <summary>The cell.</summary>
        public UltraGridCell Cell { get; private set; }
        /// <summary>The cell's row.</summary>
        public UltraGridRow Row { get { return Cell.Row; } }
        /// <summary>The cell's column.</summary>
        public UltraGridColumn Column { get { return Cell.Column; } }
    }

    /// <summary>The element of a column header.</summary>
    public class HeaderUIElement : UIElement
    {
        internal HeaderUIElement(UIElement parent, Rectangle rect, ColumnHeader header) : base(parent, rect, header, header.Column)
        {
            Header = header;
        }
        /// <summary>The header.</summary>
        public ColumnHeader Header { get; private set; }
    }
}
