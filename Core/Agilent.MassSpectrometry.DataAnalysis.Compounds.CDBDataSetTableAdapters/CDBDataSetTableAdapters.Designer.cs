namespace Agilent.MassSpectrometry.DataAnalysis.Compounds.CDBDataSetTableAdapters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlServerCe;

    /// <summary>
    /// Writes the changed rows of one table of a CDBDataSet to the database. The insert, update
    /// and delete commands are built (TableAdapterUtils) for the columns that both the data set
    /// table and the database table hold, so columns only one side has are left alone; the
    /// identity column is never written.
    /// </summary>
    public abstract class CDBTableAdapter : Component
    {
        private readonly SqlCeDataAdapter m_Adapter = new SqlCeDataAdapter();
        private readonly string m_TableName;

        protected CDBTableAdapter(DataTable table, string identityColumn, SqlCeConnection connection)
        {
            m_TableName = table.TableName;
            List<string> databaseColumns = new List<string>();
            using (SqlCeCommand command = new SqlCeCommand("SELECT * FROM [" + m_TableName + "] WHERE 1 = 0", connection))
            using (SqlCeDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    databaseColumns.Add(reader.GetName(i));
                }
            }

            SqlCeCommand insert = new SqlCeCommand();
            SqlCeCommand update = new SqlCeCommand();
            foreach (DataColumn column in table.Columns)
            {
                if (column.ColumnName != identityColumn
                    && databaseColumns.Exists(c => string.Equals(c, column.ColumnName, StringComparison.OrdinalIgnoreCase)))
                {
                    insert.Parameters.Add(TableAdapterUtils.CreateParamater(column));
                    update.Parameters.Add(TableAdapterUtils.CreateParamater(column));
                }
            }
            update.Parameters.Add(OriginalKey(table.Columns[identityColumn]));
            insert.CommandText = TableAdapterUtils.GetInsertCommand(insert.Parameters, m_TableName);
            update.CommandText = TableAdapterUtils.GetUpdateCommand(update.Parameters, m_TableName);

            SqlCeCommand delete = new SqlCeCommand();
            SqlCeParameter key = delete.Parameters.Add(OriginalKey(table.Columns[identityColumn]));
            delete.CommandText = string.Format("DELETE FROM [{0}] WHERE ([{1}] = {2})", m_TableName, identityColumn, key.ParameterName);

            foreach (SqlCeCommand command in new SqlCeCommand[] { insert, update, delete })
            {
                command.UpdatedRowSource = UpdateRowSource.None;
            }
            m_Adapter.InsertCommand = insert;
            m_Adapter.UpdateCommand = update;
            m_Adapter.DeleteCommand = delete;
            Connection = connection;
        }

        private static SqlCeParameter OriginalKey(DataColumn column)
        {
            SqlCeParameter key = TableAdapterUtils.CreateParamater(column);
            key.ParameterName = "@Original_" + column.ColumnName;
            key.SourceVersion = DataRowVersion.Original;
            return key;
        }

        /// <summary>
        /// The connection the commands run on.
        /// </summary>
        public SqlCeConnection Connection
        {
            get { return m_Adapter.InsertCommand.Connection; }
            set
            {
                m_Adapter.InsertCommand.Connection = value;
                m_Adapter.UpdateCommand.Connection = value;
                m_Adapter.DeleteCommand.Connection = value;
            }
        }

        /// <summary>
        /// Writes one row; returns the number of rows written.
        /// </summary>
        public int Update(DataRow row)
        {
            return m_Adapter.Update(new DataRow[] { row });
        }

        /// <summary>
        /// Writes every changed row of this adapter's table of the data set.
        /// </summary>
        public int Update(CDBDataSet dataSet)
        {
            return m_Adapter.Update(dataSet, m_TableName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Adapter.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Writes the Compounds table.
    /// </summary>
    public class CompoundsTableAdapter : CDBTableAdapter
    {
        public CompoundsTableAdapter(CDBDataSet dataSet, SqlCeConnection connection)
            : base(dataSet.Compounds, "CompoundID", connection)
        {
        }
    }

    /// <summary>
    /// Writes the Spectra table.
    /// </summary>
    public class SpectraTableAdapter : CDBTableAdapter
    {
        public SpectraTableAdapter(CDBDataSet dataSet, SqlCeConnection connection)
            : base(dataSet.Spectra, "SpectrumID", connection)
        {
        }
    }

    /// <summary>
    /// Writes the Library table.
    /// </summary>
    public class LibraryTableAdapter : CDBTableAdapter
    {
        public LibraryTableAdapter(CDBDataSet dataSet, SqlCeConnection connection)
            : base(dataSet.Library, "LibraryID", connection)
        {
        }
    }
}
