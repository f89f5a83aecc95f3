// Stand-in for SQL Server Compact (System.Data.SqlServerCe) over Mono's SQLite provider: the
// command. It takes SQL Server Compact's dialect where it differs from SQLite's for the statements
// sent here: SELECT @@IDENTITY, "int IDENTITY(seed, step) PRIMARY KEY" columns, and values typed
// as SQL Server Compact gives them (an int column and COUNT(*) come back as Int32, bit as Boolean,
// datetime as DateTime, float as Double).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A SQL statement with its parameters.
    /// </summary>
    public sealed class SqlCeCommand : DbCommand
    {
        private static readonly Regex s_Identity = new Regex(@"@@IDENTITY", RegexOptions.IgnoreCase);
        private static readonly Regex s_IdentityColumn = new Regex(
            @"\b(int|integer)\s+IDENTITY\s*\(\s*-?\d+\s*,\s*-?\d+\s*\)(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?",
            RegexOptions.IgnoreCase);

        private string m_CommandText = string.Empty;
        private SqlCeConnection m_Connection;
        private readonly SqlCeParameterCollection m_Parameters = new SqlCeParameterCollection();

        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string commandText)
        {
            m_CommandText = commandText ?? string.Empty;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            m_CommandText = commandText ?? string.Empty;
            m_Connection = connection;
        }

        public override string CommandText
        {
            get { return m_CommandText; }
            set { m_CommandText = value ?? string.Empty; }
        }

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeConnection Connection
        {
            get { return m_Connection; }
            set { m_Connection = value; }
        }

        public new SqlCeParameterCollection Parameters
        {
            get { return m_Parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set { m_Connection = (SqlCeConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_Parameters; }
        }

        /// <summary>
        /// The transaction is stored but never given to the SQLite command that Run builds, whereas
        /// SQL Server Compact runs the command inside the transaction set here.
        /// </summary>
        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// Does nothing in this stub, and the statement always runs to the end.
        /// </summary>
        public override void Cancel()
        {
        }

        /// <summary>
        /// Does nothing in this stub, whereas SQL Server Compact prepares the statement on the
        /// command's open connection.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SqlCeParameter();
        }

        public override int ExecuteNonQuery()
        {
            return Run(c => c.ExecuteNonQuery());
        }

        public override object ExecuteScalar()
        {
            using (SqlCeDataReader reader = ExecuteReader())
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            DataTable table = Run(c =>
            {
                using (SqliteDataReader inner = c.ExecuteReader())
                {
                    return SqlCeDataReader.Load(inner);
                }
            });
            return new SqlCeDataReader(table, (behavior & CommandBehavior.CloseConnection) != 0 ? m_Connection : null);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>
        /// Runs the statement, in SQLite's dialect, on a command of its own.
        /// </summary>
        private T Run<T>(Func<SqliteCommand, T> action)
        {
            if (m_Connection == null)
            {
                throw new InvalidOperationException("The command has no connection.");
            }
            // CommandType is never read: the text always runs as SQL, so TableDirect, which SQL
            // Server Compact supports for opening a table by name, is not honoured here.
            using (SqliteCommand inner = new SqliteCommand(Translate(m_CommandText), m_Connection.Inner))
            {
                foreach (SqlCeParameter parameter in m_Parameters)
                {
                    SqliteParameter p = new SqliteParameter(parameter.ParameterName, ToSqlite(parameter.Value));
                    inner.Parameters.Add(p);
                }
                try
                {
                    return action(inner);
                }
                catch (SqliteException x)
                {
                    throw new SqlCeException(x.Message, x);
                }
            }
        }

        private static object ToSqlite(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is bool)
            {
                return (bool)value ? 1L : 0L;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            }
            return value;
        }

        /// <summary>
        /// SQL Server Compact's dialect to SQLite's for what differs.
        /// </summary>
        internal static string Translate(string sql)
        {
            sql = s_Identity.Replace(sql, "last_insert_rowid()");
            return s_IdentityColumn.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
        }
    }
}
