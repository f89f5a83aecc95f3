// Stand-in for SQL Server Compact (System.Data.SqlServerCe) over Mono's SQLite provider: command
// parameters (named "@name") and the data adapter that writes a table's changed rows through its
// insert, update and delete commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A named value of a command; SourceColumn and SourceVersion tell the data adapter which
    /// value of a row it takes.
    /// </summary>
    public sealed class SqlCeParameter : DbParameter
    {
        private string m_Name = string.Empty;
        private string m_SourceColumn = string.Empty;
        private DataRowVersion m_SourceVersion = DataRowVersion.Current;

        public SqlCeParameter()
        {
        }

        public SqlCeParameter(string parameterName, object value)
        {
            m_Name = parameterName ?? string.Empty;
            Value = value;
        }

        /// <summary>
        /// DbType, Size and Direction are stored but never passed on, because SqlCeCommand gives
        /// SQLite only the name and the value, whereas SQL Server Compact converts the value to the
        /// parameter's type.
        /// </summary>
        public override DbType DbType { get; set; }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return m_Name; }
            set { m_Name = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return m_SourceColumn; }
            set { m_SourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion
        {
            get { return m_SourceVersion; }
            set { m_SourceVersion = value; }
        }

        public override object Value { get; set; }

        /// <summary>
        /// This stub always resets to String, whereas SQL Server Compact goes back to inferring the
        /// type from Value.
        /// </summary>
        public override void ResetDbType()
        {
            DbType = DbType.String;
        }
    }

    /// <summary>
    /// The parameters of a command, in the order they were added.
    /// </summary>
    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> m_Items = new List<SqlCeParameter>();

        public new SqlCeParameter this[int index]
        {
            get { return m_Items[index]; }
            set { m_Items[index] = value; }
        }

        public new SqlCeParameter this[string parameterName]
        {
            get { return m_Items[IndexOf(parameterName)]; }
        }

        public SqlCeParameter Add(SqlCeParameter value)
        {
            m_Items.Add(value);
            return value;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlCeParameter(parameterName, value));
        }

        public override int Count
        {
            get { return m_Items.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)m_Items).SyncRoot; }
        }

        public override int Add(object value)
        {
            m_Items.Add((SqlCeParameter)value);
            return m_Items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            m_Items.Clear();
        }

        public override bool Contains(object value)
        {
            return m_Items.Contains(value as SqlCeParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)m_Items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return m_Items.IndexOf(value as SqlCeParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return m_Items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            m_Items.Insert(index, (SqlCeParameter)value);
        }

        public override void Remove(object value)
        {
            m_Items.Remove(value as SqlCeParameter);
        }

        public override void RemoveAt(int index)
        {
            m_Items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            m_Items.RemoveAt(IndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return m_Items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return m_Items[IndexOf(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            m_Items[index] = (SqlCeParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            m_Items[IndexOf(parameterName)] = (SqlCeParameter)value;
        }
    }

    /// <summary>
    /// Fills tables from its select command and writes changed rows through its insert, update
    /// and delete commands (the row's values go into the parameters named by SourceColumn).
    /// </summary>
    public sealed class SqlCeDataAdapter : DbDataAdapter
    {
        public SqlCeDataAdapter()
        {
        }

        public new SqlCeCommand SelectCommand
        {
            get { return (SqlCeCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }

        public new SqlCeCommand InsertCommand
        {
            get { return (SqlCeCommand)base.InsertCommand; }
            set { base.InsertCommand = value; }
        }

        public new SqlCeCommand UpdateCommand
        {
            get { return (SqlCeCommand)base.UpdateCommand; }
            set { base.UpdateCommand = value; }
        }

        public new SqlCeCommand DeleteCommand
        {
            get { return (SqlCeCommand)base.DeleteCommand; }
            set { base.DeleteCommand = value; }
        }
    }
}
