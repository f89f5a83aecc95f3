// Stand-in for SQL Server Compact (System.Data.SqlServerCe) over Mono's SQLite provider: the data
// reader. The rows of a statement are read in full when it runs (the SQLite statement is finished
// at once) and typed by the column's declared SQL Server Compact type.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Forward-only reader over the rows a command returned.
    /// </summary>
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly DataTableReader m_Rows;
        private readonly SqlCeConnection m_CloseWith;

        internal SqlCeDataReader(DataTable rows, SqlCeConnection closeWith)
        {
            m_Rows = rows.CreateDataReader();
            m_CloseWith = closeWith;
        }

        /// <summary>
        /// Reads every row of an SQLite reader into a table whose columns have the CLR types SQL
        /// Server Compact gives their declared types.
        /// </summary>
        internal static DataTable Load(SqliteDataReader inner)
        {
            DataTable table = new DataTable();
            table.Locale = CultureInfo.InvariantCulture;
            int count = inner.FieldCount;
            Type[] types = new Type[count];
            for (int i = 0; i < count; i++)
            {
                types[i] = TypeOf(inner.GetDataTypeName(i));
                string name = inner.GetName(i);
                string unique = name;
                // Duplicate column names get a number appended (two columns named Id become Id and
                // Id1), so GetName and GetOrdinal see the renamed column, whereas SQL Server
                // Compact's reader keeps the duplicate names as the statement gave them.
                for (int n = 1; table.Columns.Contains(unique); n++)
                {
                    unique = name + n.ToString(CultureInfo.InvariantCulture);
                }
                table.Columns.Add(unique, types[i] ?? typeof(object));
            }
            object[] values = new object[count];
            while (inner.Read())
            {
                for (int i = 0; i < count; i++)
                {
                    values[i] = Convert(inner.GetValue(i), types[i]);
                }
                table.Rows.Add(values);
            }
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// The CLR type of a declared column type, null for none.
        /// </summary>
        private static Type TypeOf(string declared)
        {
            if (string.IsNullOrEmpty(declared))
            {
                return null;
            }
            string t = declared.ToLowerInvariant();
            int paren = t.IndexOf('(');
            if (paren >= 0)
            {
                t = t.Substring(0, paren);
            }
            switch (t.Trim())
            {
                case "int":
                case "integer":
                    return typeof(int);
                case "bigint":
                    return typeof(long);
                case "smallint":
                    return typeof(short);
                case "tinyint":
                    return typeof(byte);
                case "bit":
                    return typeof(bool);
                case "float":
                case "double":
                    return typeof(double);
                case "real":
                    return typeof(float);
                case "numeric":
                case "decimal":
                case "money":
                    return typeof(decimal);
                case "datetime":
                    return typeof(DateTime);
                case "uniqueidentifier":
                    return typeof(Guid);
                case "image":
                case "varbinary":
                case "binary":
                case "blob":
                    return typeof(byte[]);
                // Every declared type not listed here, such as rowversion, comes back as string in
                // this stub, where SQL Server Compact gives rowversion as byte[].
                default:
                    return typeof(string);
            }
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }
            if (type == null)
            {
                // An integer expression (COUNT(*), the last identity) is an int where it fits.
                if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                {
                    return (int)(long)value;
                }
                return value;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(System.Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
            if (type == typeof(Guid))
            {
                return new Guid(System.Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(byte[]))
            {
                return value as byte[] ?? System.Text.Encoding.UTF8.GetBytes(System.Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public override bool Read()
        {
            return m_Rows.Read();
        }

        public override void Close()
        {
            m_Rows.Close();
            if (m_CloseWith != null)
            {
                m_CloseWith.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        public override DataTable GetSchemaTable()
        {
            return m_Rows.GetSchemaTable();
        }

        public override bool NextResult()
        {
            return m_Rows.NextResult();
        }

        public override int Depth
        {
            get { return 0; }
        }

        public override int FieldCount
        {
            get { return m_Rows.FieldCount; }
        }

        public override bool HasRows
        {
            get { return m_Rows.HasRows; }
        }

        public override bool IsClosed
        {
            get { return m_Rows.IsClosed; }
        }

        public override int RecordsAffected
        {
            get { return -1; }
        }

        public override object this[int ordinal]
        {
            get { return m_Rows.GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return m_Rows[name]; }
        }

        public override bool GetBoolean(int ordinal) { return m_Rows.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return m_Rows.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return m_Rows.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return m_Rows.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return m_Rows.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        /// <summary>
        /// The name comes from the in-memory table and is the CLR type's name, such as Int32, not
        /// the declared SQL type, such as int, that SQL Server Compact returns.
        /// </summary>
        public override string GetDataTypeName(int ordinal) { return m_Rows.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return m_Rows.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return m_Rows.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return m_Rows.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return m_Rows.GetEnumerator(); }
        public override Type GetFieldType(int ordinal) { return m_Rows.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return m_Rows.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return m_Rows.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return m_Rows.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return m_Rows.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return m_Rows.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return m_Rows.GetName(ordinal); }
        public override int GetOrdinal(string name) { return m_Rows.GetOrdinal(name); }
        public override string GetString(int ordinal) { return m_Rows.GetString(ordinal); }
        public override object GetValue(int ordinal) { return m_Rows.GetValue(ordinal); }
        public override int GetValues(object[] values) { return m_Rows.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return m_Rows.IsDBNull(ordinal); }
    }
}
