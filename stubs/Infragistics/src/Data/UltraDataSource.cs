// Stand-in for the third-party in-memory data source (namespace Infragistics.Win.UltraWinDataSource): a band
// of typed columns and a list of rows the code fills, which a grid binds to (the rows are a binding list whose
// item properties are the columns) and which reports cell updates and deleted rows. Written from the
// program's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinDataSource
{
    /// <summary>A column of a data source band.</summary>
    public class UltraDataColumn
    {
        internal UltraDataBand m_band;
        /// <summary>A column with a key.</summary>
        public UltraDataColumn(string key) { Key = key; }
        /// <summary>The key.</summary>
        public string Key { get; set; }
        /// <summary>Type of the values.</summary>
        public Type DataType { get; set; } = typeof(string);
        /// <summary>Whether the values may be null.</summary>
        public DefaultableBoolean AllowDBNull { get; set; }
        /// <summary>Value of new rows.</summary>
        public object DefaultValue { get; set; }
        /// <summary>Whether the values are read-only.</summary>
        public DefaultableBoolean ReadOnly { get; set; }
        /// <summary>Index in the band.</summary>
        public int Index { get { return m_band == null ? -1 : m_band.Columns.IndexOf(this); } }
        /// <summary>The key.</summary>
        public override string ToString() { return Key; }
    }

    /// <summary>The columns of a band.</summary>
    public class UltraDataColumnsCollection : IEnumerable
    {
        private readonly UltraDataBand m_band;
        private readonly List<UltraDataColumn> m_columns = new List<UltraDataColumn>();
        internal UltraDataColumnsCollection(UltraDataBand band) { m_band = band; }
        /// <summary>Number of columns.</summary>
        public int Count { get { return m_columns.Count; } }
        /// <summary>The column at an index.</summary>
        public UltraDataColumn this[int index] { get { return m_columns[index]; } }
        /// <summary>The column with a key.</summary>
        public UltraDataColumn this[string key]
        {
            get
            {
                UltraDataColumn c = m_columns.Find(x => x.Key == key);
                if (c == null) throw new ArgumentException("Key not found: " + key);
                return c;
            }
        }
        /// <summary>Whether a column with the key exists.</summary>
        public bool Exists(string key) { return m_columns.Exists(x => x.Key == key); }
        /// <summary>Index of a column.</summary>
        public int IndexOf(UltraDataColumn column) { return m_columns.IndexOf(column); }
        /// <summary>Adds a column.</summary>
        public UltraDataColumn Add(UltraDataColumn column) { column.m_band = m_band; m_columns.Add(column); m_band.Changed(); return column; }
        /// <summary>Adds a column of a key and type.</summary>
        public UltraDataColumn Add(string key, Type dataType) { return Add(new UltraDataColumn(key) { DataType = dataType }); }
        /// <summary>Adds a string column.</summary>
        public UltraDataColumn Add(string key) { return Add(key, typeof(string)); }
        /// <summary>Adds columns.</summary>
        public void AddRange(object[] columns) { foreach (object c in columns) Add((UltraDataColumn)c); }
        /// <summary>Removes every column.</summary>
        public void Clear() { m_columns.Clear(); m_band.Changed(); }
        /// <summary>Enumerates the columns.</summary>
        public IEnumerator GetEnumerator() { return m_columns.GetEnumerator(); }
    }

    /// <summary>The band (columns) of a data source.</summary>
    public class UltraDataBand
    {
        private readonly UltraDataSource m_source;
        private readonly UltraDataColumnsCollection m_columns;
        internal UltraDataBand(UltraDataSource source) { m_source = source; m_columns = new UltraDataColumnsCollection(this); Key = "Band 0"; }
        /// <summary>The key.</summary>
        public string Key { get; set; }
        /// <summary>The columns.</summary>
        public UltraDataColumnsCollection Columns { get { return m_columns; } }
        /// <summary>Whether the data is read-only.</summary>
        public DefaultableBoolean ReadOnly { get; set; }
        internal void Changed() { m_source.Rows.OnSchemaChanged(); }
    }

    /// <summary>A row of a data source.</summary>
    public class UltraDataRow
    {
        internal UltraDataRowsCollection m_owner;
        internal readonly Dictionary<UltraDataColumn, object> m_values = new Dictionary<UltraDataColumn, object>();
        internal UltraDataRow(UltraDataRowsCollection owner) { m_owner = owner; }
        /// <summary>Index in the rows.</summary>
        public int Index { get { return m_owner == null ? -1 : m_owner.IndexOf(this); } }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>The value of a column (DBNull.Value for an empty cell).</summary>
        public object GetCellValue(UltraDataColumn column)
        {
            object v;
            return (m_values.TryGetValue(column, out v) ? v : column.DefaultValue) ?? DBNull.Value;
        }
        /// <summary>The value of the column with a key.</summary>
        public object GetCellValue(string key) { return GetCellValue(m_owner.Band.Columns[key]); }
        /// <summary>The value of the column at an index.</summary>
        public object GetCellValue(int index) { return GetCellValue(m_owner.Band.Columns[index]); }
        /// <summary>Sets the value of a column (raising CellDataUpdated).</summary>
        public void SetCellValue(UltraDataColumn column, object value)
        {
            if (Equals(GetCellValue(column), value) && m_values.ContainsKey(column)) return;
            m_values[column] = value;
            if (m_owner != null) m_owner.OnCellUpdated(this, column, value);
        }
        /// <summary>Sets the value of the column with a key.</summary>
        public void SetCellValue(string key, object value) { SetCellValue(m_owner.Band.Columns[key], value); }
        /// <summary>Sets the value of the column at an index.</summary>
        public void SetCellValue(int index, object value) { SetCellValue(m_owner.Band.Columns[index], value); }
        /// <summary>The value of the column with a key.</summary>
        public object this[string key] { get { return GetCellValue(key); } set { SetCellValue(key, value); } }
        /// <summary>The value of the column at an index.</summary>
        public object this[int index] { get { return GetCellValue(index); } set { SetCellValue(index, value); } }
    }

    /// <summary>The rows of a data source: a binding list whose item properties are the band's columns.</summary>
    public class UltraDataRowsCollection : IBindingList, ITypedList
    {
        private readonly UltraDataSource m_source;
        private readonly List<UltraDataRow> m_rows = new List<UltraDataRow>();
        internal UltraDataRowsCollection(UltraDataSource source) { m_source = source; }
        internal UltraDataBand Band { get { return m_source.Band; } }

        /// <summary>Adds an empty row.</summary>
        public UltraDataRow Add() { return Add(new object[0]); }

        /// <summary>Adds a row with values in column order.</summary>
        public UltraDataRow Add(object[] values)
        {
            UltraDataRow row = new UltraDataRow(this);
            for (int i = 0; i < values.Length && i < Band.Columns.Count; i++)
                row.m_values[Band.Columns[i]] = values[i];
            m_rows.Add(row);
            Raise(new ListChangedEventArgs(ListChangedType.ItemAdded, m_rows.Count - 1));
            return row;
        }

        /// <summary>Adds a row with values in column order (the flag asks for the add-new events, which no caller takes).</summary>
        public UltraDataRow Add(bool raiseAddNewEvents, object[] values) { return Add(values); }

        /// <summary>Removes a row (raising RowDeleted).</summary>
        public void Remove(UltraDataRow row)
        {
            int index = m_rows.IndexOf(row);
            if (index >= 0) RemoveAt(index);
        }

        /// <summary>Removes the row at an index (raising RowDeleted).</summary>
        public void RemoveAt(int index)
        {
            UltraDataRow row = m_rows[index];
            m_rows.RemoveAt(index);
            Raise(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            m_source.RaiseRowDeleted(row);
            row.m_owner = null;
        }

        /// <summary>Removes every row.</summary>
        public void Clear()
        {
            m_rows.Clear();
            Raise(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>Number of rows.</summary>
        public int Count { get { return m_rows.Count; } }
        /// <summary>The row at an index.</summary>
        public UltraDataRow this[int index] { get { return m_rows[index]; } }
        /// <summary>Index of a row.</summary>
        public int IndexOf(UltraDataRow row) { return m_rows.IndexOf(row); }
        /// <summary>Enumerates the rows.</summary>
        public IEnumerator GetEnumerator() { return m_rows.ToArray().GetEnumerator(); }

        internal void OnCellUpdated(UltraDataRow row, UltraDataColumn column, object value)
        {
            Raise(new ListChangedEventArgs(ListChangedType.ItemChanged, m_rows.IndexOf(row)));
            m_source.RaiseCellDataUpdated(row, column, value);
        }

        internal void OnSchemaChanged() { Raise(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1)); }

        private void Raise(ListChangedEventArgs e) { if (ListChanged != null) ListChanged(this, e); }

        // ---- binding ------------------------------------------------------------------------------------
        /// <summary>Raised when the rows change.</summary>
        public event ListChangedEventHandler ListChanged;
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            foreach (UltraDataColumn c in Band.Columns) props.Add(new ColumnDescriptor(c, Band));
            return new PropertyDescriptorCollection(props.ToArray());
        }
        string ITypedList.GetListName(PropertyDescriptor[] listAccessors) { return Band.Key; }
        bool IBindingList.AllowNew { get { return true; } }
        bool IBindingList.AllowEdit { get { return Band.ReadOnly != DefaultableBoolean.True; } }
        bool IBindingList.AllowRemove { get { return true; } }
        bool IBindingList.SupportsChangeNotification { get { return true; } }
        bool IBindingList.SupportsSearching { get { return false; } }
        bool IBindingList.SupportsSorting { get { return false; } }
        bool IBindingList.IsSorted { get { return false; } }
        PropertyDescriptor IBindingList.SortProperty { get { return null; } }
        ListSortDirection IBindingList.SortDirection { get { return ListSortDirection.Ascending; } }
        object IBindingList.AddNew() { return Add(); }
        void IBindingList.AddIndex(PropertyDescriptor property) { }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { throw new NotSupportedException(); }
        int IBindingList.Find(PropertyDescriptor property, object key) { throw new NotSupportedException(); }
        void IBindingList.RemoveIndex(PropertyDescriptor property) { }
        void IBindingList.RemoveSort() { }
        object IList.this[int index] { get { return m_rows[index]; } set { throw new NotSupportedException(); } }
        bool IList.IsReadOnly { get { return false; } }
        bool IList.IsFixedSize { get { return false; } }
        int IList.Add(object value) { throw new NotSupportedException(); }
        bool IList.Contains(object value) { return m_rows.Contains(value as UltraDataRow); }
        int IList.IndexOf(object value) { return m_rows.IndexOf(value as UltraDataRow); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { UltraDataRow r = value as UltraDataRow; if (r != null) Remove(r); }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)m_rows).CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }

        private sealed class ColumnDescriptor : PropertyDescriptor
        {
            private readonly UltraDataColumn m_column;
            private readonly UltraDataBand m_band;
            internal ColumnDescriptor(UltraDataColumn column, UltraDataBand band) : base(column.Key, null) { m_column = column; m_band = band; }
            public override Type ComponentType { get { return typeof(UltraDataRow); } }
            public override bool IsReadOnly { get { return m_column.ReadOnly == DefaultableBoolean.True || m_band.ReadOnly == DefaultableBoolean.True; } }
            public override Type PropertyType { get { return m_column.DataType ?? typeof(object); } }
            public override bool CanResetValue(object component) { return false; }
            public override object GetValue(object component) { UltraDataRow r = component as UltraDataRow; return r == null ? null : r.GetCellValue(m_column); }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value)
            {
                UltraDataRow r = component as UltraDataRow;
                if (r != null) r.SetCellValue(m_column, value is DBNull ? null : value);
            }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }

    /// <summary>Arguments after a cell was updated.</summary>
    public class CellDataUpdatedEventArgs : EventArgs
    {
        /// <summary>Arguments.</summary>
        public CellDataUpdatedEventArgs(UltraDataRow row, UltraDataColumn column, object newValue) { Row = row; Column = column; NewValue = newValue; }
        /// <summary>The row.</summary>
        public UltraDataRow Row { get; private set; }
        /// <summary>The column.</summary>
        public UltraDataColumn Column { get; private set; }
        /// <summary>The new value.</summary>
        public object NewValue { get; private set; }
    }
    /// <summary>Handler after a cell was updated.</summary>
    public delegate void CellDataUpdatedEventHandler(object sender, CellDataUpdatedEventArgs e);

    /// <summary>Arguments after a row was deleted.</summary>
    public class RowDeletedEventArgs : EventArgs
    {
        /// <summary>Arguments.</summary>
        public RowDeletedEventArgs(UltraDataRow row) { Row = row; }
        /// <summary>The row.</summary>
        public UltraDataRow Row { get; private set; }
    }
    /// <summary>Handler after a row was deleted.</summary>
    public delegate void RowDeletedEventHandler(object sender, RowDeletedEventArgs e);

    /// <summary>An in-memory data source of one band.</summary>
    public class UltraDataSource : Component, IListSource, ISupportInitialize
    {
        private readonly UltraDataBand m_band;
        private readonly UltraDataRowsCollection m_rows;
        /// <summary>An empty source.</summary>
        public UltraDataSource() { m_band = new UltraDataBand(this); m_rows = new UltraDataRowsCollection(this); }
        /// <summary>An empty source in a container of components.</summary>
        public UltraDataSource(IContainer container) : this() { if (container != null) container.Add(this); }
        /// <summary>The band.</summary>
        public UltraDataBand Band { get { return m_band; } }
        /// <summary>The rows.</summary>
        public UltraDataRowsCollection Rows { get { return m_rows; } }
        /// <summary>Whether a binding source is used.</summary>
        public bool UseBindingSource { get; set; }
        /// <summary>Raised after a cell was updated.</summary>
        public event CellDataUpdatedEventHandler CellDataUpdated;
        /// <summary>Raised after a row was deleted.</summary>
        public event RowDeletedEventHandler RowDeleted;
        internal void RaiseCellDataUpdated(UltraDataRow row, UltraDataColumn column, object value) { if (CellDataUpdated != null) CellDataUpdated(this, new CellDataUpdatedEventArgs(row, column, value)); }
        internal void RaiseRowDeleted(UltraDataRow row) { if (RowDeleted != null) RowDeleted(this, new RowDeletedEventArgs(row)); }
        bool IListSource.ContainsListCollection { get { return false; } }
        IList IListSource.GetList() { return m_rows; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
