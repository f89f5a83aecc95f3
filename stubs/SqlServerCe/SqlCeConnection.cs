// Stand-in for SQL Server Compact (System.Data.SqlServerCe) over Mono's SQLite provider
// (Mono.Data.Sqlite). A database file here is an SQLite file. The connection string keeps only
// "Data Source" (a string without any "key=value" names the file itself); the keywords SQLite has
// no use for (password, Max Database Size, ...) are ignored. Backslashes in the file path are read
// as directory separators off Windows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A connection to one database file. Readers are read to the end when executed, so no
    /// statement stays open on the file between calls.
    /// </summary>
    public sealed class SqlCeConnection : DbConnection
    {
        private string m_ConnectionString = string.Empty;
        private SqliteConnection m_Inner;

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            m_ConnectionString = connectionString ?? string.Empty;
        }

        public override string ConnectionString
        {
            get { return m_ConnectionString; }
            set
            {
                if (m_Inner != null)
                {
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                }
                m_ConnectionString = value ?? string.Empty;
            }
        }

        public override string Database
        {
            get { return DataSource; }
        }

        /// <summary>
        /// The database file named by the connection string.
        /// </summary>
        public override string DataSource
        {
            get { return GetDataSource(m_ConnectionString); }
        }

        public override string ServerVersion
        {
            get { return "4.0.0.0"; }
        }

        public override ConnectionState State
        {
            get { return m_Inner == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        internal SqliteConnection Inner
        {
            get
            {
                if (m_Inner == null)
                {
                    throw new InvalidOperationException("The connection is not open.");
                }
                return m_Inner;
            }
        }

        /// <summary>
        /// Opens the file; a missing file or one that is no database gives a SqlCeException.
        /// </summary>
        public override void Open()
        {
            if (m_Inner != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            string path = DataSource;
            if (path.Length == 0 || !File.Exists(path))
            {
                throw new SqlCeException(string.Format(
                    "The database file cannot be found. Check the path to the database. [ Data Source = {0} ]", path));
            }
            SqliteConnection inner = new SqliteConnection("Data Source=" + path + ";Version=3");
            try
            {
                inner.Open();
                // SQLite reads the file header on first use only: probe it now, as opening does here.
                using (SqliteCommand probe = new SqliteCommand("SELECT COUNT(*) FROM sqlite_master", inner))
                {
                    probe.ExecuteScalar();
                }
            }
            catch (SqliteException x)
            {
                inner.Dispose();
                throw new SqlCeException(string.Format(
                    "The database file may be corrupted. [ Data Source = {0} ] {1}", path, x.Message), x);
            }
            m_Inner = inner;
        }

        public override void Close()
        {
            if (m_Inner != null)
            {
                m_Inner.Dispose();
                m_Inner = null;
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException();
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand(string.Empty, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The "Data Source" value of a connection string, or the whole string when it holds no
        /// "key=value" pair.
        /// </summary>
        internal static string GetDataSource(string connectionString)
        {
            string source = string.Empty;
            if (connectionString.IndexOf('=') < 0)
            {
                source = connectionString.Trim();
            }
            else
            {
                foreach (string part in connectionString.Split(';'))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0)
                    {
                        string key = part.Substring(0, eq).Replace(" ", string.Empty);
                        if (key.Equals("DataSource", StringComparison.OrdinalIgnoreCase))
                        {
                            source = part.Substring(eq + 1).Trim();
                        }
                    }
                }
            }
            if (Path.DirectorySeparatorChar == '/')
            {
                source = source.Replace('\\', '/');
            }
            return source;
        }
    }

    /// <summary>
    /// Creates and upgrades database files.
    /// </summary>
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string m_ConnectionString;

        public SqlCeEngine(string connectionString)
        {
            m_ConnectionString = connectionString ?? string.Empty;
        }

        /// <summary>
        /// Creates an empty database file; an existing file is an error.
        /// </summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.GetDataSource(m_ConnectionString);
            if (File.Exists(path))
            {
                throw new SqlCeException(string.Format("The database file already exists. [ Data Source = {0} ]", path));
            }
            SqliteConnection.CreateFile(path);
        }

        /// <summary>
        /// SQLite files have a single format: there is nothing to upgrade, the file only has to be
        /// a database.
        /// </summary>
        public void Upgrade()
        {
            using (SqlCeConnection connection = new SqlCeConnection(m_ConnectionString))
            {
                connection.Open();
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// An error reported by the database.
    /// </summary>
    [Serializable]
    public class SqlCeException : DbException
    {
        public SqlCeException(string message)
            : base(message)
        {
        }

        public SqlCeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The file is a database of an older format (never raised here: SQLite has one format).
    /// </summary>
    [Serializable]
    public class SqlCeInvalidDatabaseFormatException : SqlCeException
    {
        public SqlCeInvalidDatabaseFormatException(string message)
            : base(message)
        {
        }
    }
}
