/*
 * Wraps one SQL Server Compact database file: it turns query objects or raw SQL into commands on
 * one shared connection and returns DataSets, typed CDBDataSets or record arrays, and writes
 * edited CDBDataSets back. Initialize stores the default folder and access flag; SetDatabase
 * resolves and opens a file, and Query and the update methods reopen a recorded but closed path.
 * The connection, open flag, path and cached library info are shared, so a call that opens another
 * file switches them for later calls. Writes send added rows singly to learn their keys, then the
 * rest, then stamp the edit time.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis.Compounds;

namespace Agilent.MassSpectrometry.DataAnalysis.Compounds
{
    /// <summary>
    /// Responsible for interaction with a compound database (CDB)
    /// </summary>
    public class CDBData : DisposableBase
    {
        /// <summary>
        /// Path of the current database file, or an empty string when none is set. OpenDatabaseFile
        /// writes it only after a successful open, while SetDatabase stores a path starting with
        /// two backslashes without opening it; the Query methods, UpdateDataSet and
        /// UpdateSpectralDataSet then open it lazily when m_IsOpen is false. CloseDatabase leaves
        /// it set, which is what makes that lazy reopen possible.
        /// </summary>
        private string m_Database = "";
        public string Database
        {
            get { return m_Database; }
        }

        /// <summary>
        /// Folder put in front of a bare file name by SetDatabase; it stays empty until Initialize
        /// runs, and Path.Combine then returns the name unchanged.
        /// </summary>
        private string m_DefaultDatabaseFolder = "";

        /// <summary>
        /// True only after m_sqlConn.Open has succeeded in OpenDatabaseFile; CloseDatabase and
        /// opening a null or empty path clear it. Together with an empty m_Database it tells the
        /// query methods that no database was ever specified.
        /// </summary>
        private bool m_IsOpen = false;

        /// <summary>
        /// The one connection used by the instance members; it is created once and reused, with
        /// OpenDatabaseFile closing it and swapping its connection string for each new file. The
        /// static QueryNonResults builds its own connection instead, so it does not disturb this
        /// one.
        /// </summary>
        private SqlCeConnection m_sqlConn = new SqlCeConnection();

        /// <summary>
        /// Set to true only by the two-argument Initialize. Query, UpdateDataSet,
        /// UpdateSpectralDataSet, GetLibrary and UpdateLibary throw while it is false; because
        /// opening a file reads the Library row through GetLibrary, opening after the one-argument
        /// Initialize also ends in that exception, after the connection itself has opened.
        /// </summary>
        private bool m_AccessAuthenticated = false;

        /// <summary>
        /// Library settings read when the current file was opened; null before any open and after
        /// opening an empty path, so the parameterless IsMaster and IsReadOnly need an open file.
        /// GetDatabaseInfo(string) briefly replaces it with another file's settings.
        /// </summary>
        private CDBLibraryInfo m_libInfo;

#pragma warning disable 3001, 3002

        public static bool ValidLicense()
        {
            // Do nothing
            return true;
        }
#pragma warning restore

        public CDBData()
        {
        }

        /// <summary>
        /// Stores the folder used for bare file names and grants access for the query, update and
        /// Library methods; call it before SetDatabase, since opening a file already reads the
        /// Library row.
        /// </summary>
        public bool Initialize(string databaseFolder, string id)
        {
            m_DefaultDatabaseFolder = databaseFolder;
            m_AccessAuthenticated = true;
            return true;
        }

        /// <summary>
        /// Stores the folder but leaves access denied, so the later Query calls, updates and
        /// Library reads throw, and so does a file open, which reads the Library row.
        /// </summary>
        public bool Initialize(string databaseFolder)
        {
            m_DefaultDatabaseFolder = databaseFolder;
            m_AccessAuthenticated = false;
            return true;
        }

        /// <summary>
        /// Replaces the current database: the old connection is closed, a name without a backslash
        /// is taken from the default folder, a path starting with two backslashes is only recorded,
        /// and anything else is opened at once.
        /// </summary>
        public void SetDatabase(string dbFilePath)
        {
            //If we already have a database set, change it
            if (m_IsOpen == true)
            {
                // Closing first matters for the recording branch below, which returns without
                // touching the connection; without it the previous file would stay open while
                // m_Database names the new one.
                CloseDatabase();
            }

            // Only a backslash counts as a folder separator here, so "lib.cdb" becomes
            // Path.Combine(folder, "lib.cdb"), and a name using forward slashes is combined with
            // the folder too.
            if (!dbFilePath.Contains("\\"))
            {
                dbFilePath = Path.Combine(m_DefaultDatabaseFolder, dbFilePath);

            }
            // In C# "\\\\" is two backslash characters, the prefix of a network share path. The
            // path is stored and m_IsOpen stays false, so the first Query or update call opens it
            // through OpenDatabaseFile; methods that use m_sqlConn directly, such as
            // GetCompoundsCount, do not open it.
            if (dbFilePath.StartsWith("\\\\"))
            {
                m_Database = dbFilePath;
                return;
            }
            // On success this records the path and reads the library settings; an engine error
            // comes back as a plain Exception naming the file.
            OpenDatabaseFile(dbFilePath);
        }

        /// <summary>
        /// Runs on m_sqlConn without the lazy open or access check of the Query methods, so a file
        /// must already be open; COUNT(*) comes back boxed as an int and is unboxed after the
        /// command is disposed.
        /// </summary>
        public int GetCompoundsCount()
        {
            SqlCeCommand cmd = new SqlCeCommand("SELECT COUNT(*) FROM Compounds", m_sqlConn);

            object val = cmd.ExecuteScalar();
            cmd.Dispose();

            return (int)val;
        }

        /// <summary>
        /// Reads the first Library row of the current file through GetLibrary, which throws when
        /// access is denied or no database is specified, and copies it into a new CDBLibraryInfo.
        /// </summary>
        public CDBLibraryInfo GetDatabaseInfo()
        {
            CDBDataSet.LibraryRow library = GetLibrary();
            return LibraryRowToInfo(library);

        }

        /// <summary>
        /// Reads another file's settings by borrowing the shared connection: the current path is
        /// saved, dbFile is opened, which fills m_libInfo, that object is kept, and the saved path
        /// is opened again, which replaces m_libInfo with the original file's settings. If the
        /// saved path was empty, reopening leaves the instance with no database. A failure returns
        /// null after the same restore.
        /// </summary>
        public CDBLibraryInfo GetDatabaseInfo(string dbFile)
        {
            // A recorded but unopened path is saved too, so after this call such a path ends up
            // open.
            string tmpFile = m_Database;
            try
            {
                OpenDatabaseFile(dbFile);
                // Taken before the reopen below assigns a new object to m_libInfo; this reference
                // still points to dbFile's settings.
                CDBLibraryInfo libInfo = m_libInfo;
                OpenDatabaseFile(tmpFile);
                return libInfo;
            }
            catch (System.Exception x)
            {
                String message = String.Format("Cannot access database information for:\n\n{0}\n\n{1} ", dbFile, x.Message);
                // The restore runs here too, so a failed read does not leave the shared connection
                // on dbFile; if the restore itself fails, its exception escapes from this catch
                // block.
                OpenDatabaseFile(tmpFile);
                return null;
            }
        }

        /// <summary>
        /// Opens the named file through GetDatabaseInfo(string), so it costs two file opens; an
        /// unreadable file gives false.
        /// </summary>
        public bool IsMaster(string databaseName)
        {
            CDBLibraryInfo libInfo = GetDatabaseInfo(databaseName);
            return libInfo != null && libInfo.Master;
        }

        /// <summary>
        /// Reads the settings cached when the file was opened rather than the database, and needs
        /// an open file because m_libInfo is null otherwise.
        /// </summary>
        public bool IsMaster()
        {
            return m_libInfo.Master;
        }

        /// <summary>
        /// Same answer as IsMaster(databaseName): a master library is treated as read-only, and an
        /// unreadable file as writable.
        /// </summary>
        public bool IsReadOnly(string databaseName)
        {
            return IsMaster(databaseName) ? true : false;
        }

        /// <summary>
        /// Read-only status is the cached Master flag of the open file, as in IsMaster().
        /// </summary>
        public bool IsReadOnly()
        {
            return m_libInfo.Master;
        }

        /// <summary>
        /// Execute the given SQL query and return the results in a data set.
        /// </summary>
        /// <param name="sqlQueryString"></param>
        /// <returns></returns>
        public System.Data.DataSet Query(string sqlQueryString)
        {
            // The access check comes first, so an unauthorized caller gets this exception even
            // when no database is set.
            if (m_AccessAuthenticated == false)
              throw new System.Exception("The application is not authorized to access a compounds database");

            // This check passes whenever a path has been recorded, even if it is not open.
            // A recorded path that is not open yet is opened before QueryDatabase runs.
            if (m_IsOpen == false && m_Database.Length == 0)
            {
                throw new Exception("No database has been specified.");
            }

            if (m_IsOpen == false)
            {
                OpenDatabaseFile(m_Database);
            }

            // QueryDatabase returns the rows as an untyped DataSet; a failure while loading is
            // shown in a message box and rethrown.
            System.Data.DataSet result = QueryDatabase(sqlQueryString);
            return result;
        }

        /// <summary>
        /// Executes the given SQL query with no results.
        /// </summary>
        /// <param name="dbFileName">The database file.</param>
        /// <param name="sqlQuery">The sql query.</param>
        public static void QueryNonResults(string dbFileName, string sqlQuery)
        {
          // Uses a private connection built from the file name, so it works without Initialize and
          // without changing m_sqlConn or the open file; the affected row count is discarded,
          // which fits statements such as UPDATE or DELETE.
          SqlCeConnection connection = new SqlCeConnection();
          connection.ConnectionString = GetConnectionStringForFilename(dbFileName);

          SqlCeCommand cmd = new SqlCeCommand(sqlQuery, connection);
          // The file is opened only for this one statement and closed again right after it.
          connection.Open();
          cmd.ExecuteNonQuery();
          cmd.Dispose();
          connection.Close();
        }

        /// <summary>
        /// Determines whether the dynamic schemas of two compound database files are the same.
        /// </summary>
        /// <param name="databaseFile1">The first database file.</param>
        /// <param name="databaseFile2">The second database file.</param>
        /// <returns>true if the dynamic schemas are the same; false otherwise</returns>
        public static bool IsDynamicSchemaSame(string databaseFile1, string databaseFile2)
        {
            // Each argument is passed to the one-argument CDBDataSet constructor, which builds the
            // schema and loads rows. The schemas differ when the table counts differ or when, for
            // some table name, a column flagged as dynamically added or removed disagrees with the
            // columns of the same-named table in the other set.
            CDBDataSet ds1 = new CDBDataSet(databaseFile1);
            CDBDataSet ds2 = new CDBDataSet(databaseFile2);

            //can implement as object.reference.equals if performance is a concern
            if (ds1.Tables.Count != ds2.Tables.Count)
            {
                return false;
            }

            // Tables are matched by name, so the second set is expected to contain each table name
            // of the first.
            foreach (DataTable table in ds1.Tables)
            {
                // Dynamic columns are recognized by the dynamicAdded extended property, not by
                // comparison with the layout schema.
                List<DataColumn> ds1Columns = ds1.GetDynamicAddedColumns(table);
                List<DataColumn> ds2Columns = ds2.GetDynamicAddedColumns(table);

                // An added column of this table must exist, under the same name, in the second
                // set's table.
                foreach (DataColumn dc in ds1Columns)
                {
                    if (!ds2.Tables[table.TableName].Columns.Contains(dc.ColumnName))
                    {
                        return false;
                    }
                }

                foreach (DataColumn dc in ds2Columns)
                {
                    if (!ds1.Tables[table.TableName].Columns.Contains(dc.ColumnName))
                    {
                        return false;
                    }
                }

                // Removed columns work the other way round: a name flagged as removed must be
                // absent from the other set's same-named table.
                List<DataColumn> ds1RemovedColumns = ds1.GetDynamicRemovedColumns(table);
                List<DataColumn> ds2RemovedColumns = ds2.GetDynamicRemovedColumns(table);

                foreach (DataColumn dc in ds1RemovedColumns)
                {
                    if (ds2.Tables[table.TableName].Columns.Contains(dc.ColumnName))
                    {
                        return false;
                    }
                }

                foreach (DataColumn dc in ds2RemovedColumns)
                {
                    if (ds1.Tables[table.TableName].Columns.Contains(dc.ColumnName))
                    {
                        return false;
                    }
                }
            }

            // Reached only when the table counts match and no flagged column disagrees for any
            // table.
            return true;
        }

        /// <summary>
        /// Executes the given CDbQuery and packages it in a CDbDataSet.
        /// </summary>
        /// <param name="compoundsQuery">The compounds query.</param>
        /// <returns></returns>
        public CDBDataSet Query(CDBCompoundsQuery compoundsQuery)
        {
            // Adds the same checks and lazy open as Query(string), then turns the query object
            // into SQL with BuildQueryString and loads the result into the Compounds table of a
            // new CDBDataSet whose CompoundID column hands out negative keys to new rows.
            if (m_AccessAuthenticated == false)
              throw new System.Exception("The application is not authorized to access a compound database");

            if (m_IsOpen == false && m_Database.Length == 0)
            {
                throw new Exception("No database has been specified.");
            }

            if (m_IsOpen == false)
            {
                OpenDatabaseFile(m_Database);
            }

            // The generated text always ends with ORDER BY Mass ASC, so the rows arrive sorted by
            // ascending mass.
            string queryString = BuildQueryString(compoundsQuery);

            CDBDataSet result = QueryCompoundsDatabase(queryString);

            return result;
        }

        /// <summary>
        /// Executes the given SpectraQuery and packages it in a CDbDataSet.
        /// </summary>
        /// <param name="spectraQuery">The spectra query.</param>
        /// <returns></returns>
        public CDBDataSet Query(CDBSpectraQuery spectraQuery)
        {
            // Spectra counterpart of the compounds overload: the SQL from
            // BuildQueryString(CDBSpectraQuery) is loaded into the Spectra table, whose SpectrumID
            // hands out negative keys to new rows.
            if (m_AccessAuthenticated == false)
              throw new System.Exception("The application is not authorized to access a compound database");

            if (m_IsOpen == false && m_Database.Length == 0)
            {
                throw new Exception("No database has been specified.");
            }

            if (m_IsOpen == false)
            {
                OpenDatabaseFile(m_Database);
            }

            // No ORDER BY is added for spectra, so row order is whatever the engine returns.
            string queryString = BuildQueryString(spectraQuery);

            CDBDataSet result = QuerySpectraDatabase(queryString);

            return result;
        }

        /// <summary>
        /// Execute the given SQL query and return the results in a data set.
        /// </summary>
        /// <param name="sqlQueryString"></param>
        /// <returns></returns>
        public CDBCompoundsRecord[] QueryRecords(string sqlQueryString)
        {
            // Unlike the Query overloads this checks neither access nor the open state, so the
            // caller must already have an open file; the SQL must return columns the typed
            // Compounds table can hold, and zero rows give null rather than an empty array.
            CDBDataSet dsResults = QueryCompoundsDatabase(sqlQueryString);

            CDBCompoundsRecord[] records = null;	// Results

            if (dsResults != null)
            {
                records = ConvertCDBDataSetCompoundsToRecords(dsResults);
            }

            return records;
        }

        /// <summary>
        /// Execute the given SQL query and return the results in a data set.
        /// </summary>
        /// <param name="sqlQueryString"></param>
        /// <returns></returns>
        public CDBSpectraRecord[] QuerySpectraRecords(string sqlQueryString)
        {
            // Same contract as QueryRecords(string) for the Spectra table: no access or open
            // check, and null for zero rows.
            CDBDataSet dsResults = QuerySpectraDatabase(sqlQueryString);

            CDBSpectraRecord[] records = null;	// Results

            if (dsResults != null)
            {
                records = ConvertCDBDataSetSpectraToRecords(dsResults);
            }

            return records;
        }

        /// <summary>
        /// Executes the given query and packages the results in a list of records
        /// </summary>
        /// <param name="compoundsQuery"></param>
        /// <returns></returns>
        public CDBCompoundsRecord[] QueryCompoundRecords(CDBCompoundsQuery compoundsQuery)
        {
            // Goes through Query(CDBCompoundsQuery), so it gets the access check, lazy open and
            // mass ordering, and returns null when nothing matches.
            CDBDataSet dsResults = Query(compoundsQuery);

            CDBCompoundsRecord[] records = null;	// Results

            if (dsResults != null)
            {
                records = ConvertCDBDataSetCompoundsToRecords(dsResults);
            }

            return records;
        }

        /// <summary>
        /// Executes the given query; no records are returned.
        /// </summary>
        /// <param name="spectraQuery"></param>
        /// <returns></returns>
        public CDBSpectraRecord[] QueryRecords(CDBSpectraQuery spectraQuery)
        {
            CDBDataSet dsResults = Query(spectraQuery);

            CDBSpectraRecord[] records = null;	// Results

            return records;
        }

        /// <summary>
        /// Convert from a CDbDataSet to a list of CDbCompoundsRecord
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        CDBCompoundsRecord[] ConvertCDBDataSetCompoundsToRecords(CDBDataSet ds)
        {
            // The count comes from the typed Compounds table only; any Spectra rows in the set are
            // ignored. Zero rows return null, so callers must test for null rather than for an
            // empty array.
            int nCount = ds.Compounds.Count;	// Only process the compounds, which are individual rows

            if (nCount == 0)	// No CDbCompoundRecord items
            {
                return null;
            }

            CDBCompoundsRecord[] records = new CDBCompoundsRecord[nCount];
            int i = 0;

            foreach (CDBDataSet.CompoundsRow row in ds.Compounds.Rows)
            {
                CDBCompoundsRecord record = new CDBCompoundsRecord();

                record.Agilent_ID = (row.IsAgilent_IDNull()) ? null : row.Agilent_ID.ToString();
                record.CompoundId = row.CompoundID;
                record.CompoundName = row.IsCompoundNameNull() ? null : row.CompoundName;
                record.Description = row.IsDescriptionNull() ? null : row.Description;
                record.Formula = row.IsFormulaNull() ? null : row.Formula;
                // Mass is read without a null test, so a row with a null Mass makes the typed
                // accessor throw; the text columns around it map null to null.
                record.Mass = row.Mass;
                // A missing retention time becomes NaN rather than 0, so callers can tell it from
                // a real zero: a null time gives NaN while a stored 0.0 stays 0.0.
                record.RetentionTime = row.IsRetentionTimeNull() ? System.Double.NaN : row.RetentionTime;
                record.CASNumber = row.IsCASNumberNull() ? null : row.CASNumber;
                record.HMP_ID = row.IsHMP_IDNull() ? null : row.HMP_ID;
                record.KEGG_ID = row.IsKEGG_IDNull() ? null : row.KEGG_ID;
                record.LMP_ID = row.IsLMP_IDNull() ? null : row.LMP_ID;
                record.METLIN_ID = row.IsMETLIN_IDNull() ? null : row.METLIN_ID;
                record.ChemSpider_ID = row.IsChemSpider_IDNull() ? null : row.ChemSpider_ID;
                record.MOLFile = row.IsMolFileNull() ? null : row.MolFile;
                record.IUPACName = row.IsIUPACNameNull() ? null : row.IUPACName;

                // RTUpdatedTime is not a column in every loaded schema, so its presence is checked
                // by name before the typed null test; when it is absent or null the record keeps
                // its default RetentionTimeUpdatedDateTime.
                if (row.Table.Columns.Contains("RTUpdatedTime"))
                {
                    if (!row.IsRTUpdatedTimeNull())
                    {
                        record.RetentionTimeUpdatedDateTime = row.RTUpdatedTime;
                    }
                }
                // i advances once per row, so it ends at nCount and the array has no empty slots.
                records[i++] = record;
            }

            return records;
        }

        /// <summary>
        /// Convert from a CDbDataSet to a list of CDbSpectraRecord
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        CDBSpectraRecord[] ConvertCDBDataSetSpectraToRecords(CDBDataSet ds)
        {
            // Mirrors the compounds conversion for the Spectra table: null for zero rows, one
            // record per row in table order.
            int count = ds.Spectra.Count;	// Only process the spectra, which are individual rows
            if (count == 0)	// No CDbSpectralRecord items
            {
                return null;
            }
            CDBSpectraRecord[] records = new CDBSpectraRecord[count];
            int i = 0;

            foreach (CDBDataSet.SpectraRow row in ds.Spectra.Rows)
            {
                CDBSpectraRecord record = new CDBSpectraRecord();
                record.CompoundId = row.CompoundID;
                record.SpectrumId = row.SpectrumID;
                // Null numeric settings become 0, so a stored 0 and a missing value look alike in
                // the record; MSLevel is the exception and defaults to 2 when null.
                record.SelectedMz = (row.IsSelectedMzNull()) ? 0 : row.SelectedMz;
                record.CollisionEnergy = (row.IsCollisionEnergyNull()) ? 0 : row.CollisionEnergy;
                record.Fragmentor = (row.IsFragmentorNull()) ? 0 : row.Fragmentor;
                record.InstrumentType = (row.IsInstrumentTypeNull()) ? null : row.InstrumentType;
                record.IonPolarity = (row.IsIonPolarityNull()) ? null : row.IonPolarity;
                record.IonMode = (row.IsIonModeNull()) ? null : row.IonMode;
                record.MSLevel = (row.IsMSLevelNull()) ? 2 : row.MSLevel;
                record.ScanType = (row.IsScanTypeNull()) ? null : row.ScanType;
                // Species is optional in the schema, so it is copied only when the column exists
                // and holds a value.
                if (row.Table.Columns.Contains("Species"))
                {
                    if (!row.IsSpeciesNull())
                    {
                        record.Species = row.Species;
                    }
                }
                records[i++] = record;
            }
            return records;
        }

        /// <summary>
        /// Updates the dataset adapter as well as the dynamic DataTables associated with it.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        public bool UpdateDataSet(ref CDBDataSet dataSet)
        {
            // Writes Compounds and then Spectra through typed table adapters on the shared
            // connection, then updates the Library edit time. The access check throws before the
            // try block; any other failure is shown in a message box and reported as false, and
            // rows sent before the failure are not rolled back here.
            if (m_AccessAuthenticated == false)
                throw new System.Exception("The application is not authorized to access an Agilent compound database");

            try
            {
                if (m_IsOpen == false)
                {
                    OpenDatabaseFile(m_Database);
                }

                // The adapter is given the data set and the shared connection, and its Connection
                // is set again so its commands run on m_sqlConn, the connection the @@IDENTITY
                // query below must use.
                CDBDataSetTableAdapters.CompoundsTableAdapter cdt = new CDBDataSetTableAdapters.CompoundsTableAdapter(dataSet, m_sqlConn);
                cdt.Connection = m_sqlConn;

                // Added rows are sent one at a time because each needs its database key: a row
                // with local CompoundID -1 is inserted, @@IDENTITY reports the key the engine
                // assigned, say 57, and the row is changed to 57 and marked unchanged.
                foreach (CDBDataSet.CompoundsRow c in dataSet.Compounds)
                {
                    if (c.RowState == DataRowState.Added)
                    {
                        // Update on a single row returns the number of rows affected; 0 stops the
                        // method with false, and rows inserted earlier stay in the file.
                        int updated = cdt.Update(c);
                        if (updated > 0)
                        {
                            // @@IDENTITY gives the last identity value created on this connection,
                            // so it must run right after this row's insert on m_sqlConn and before
                            // the next insert.
                            SqlCeCommand cmd = new SqlCeCommand("SELECT @@IDENTITY", m_sqlConn);
                            object result = cmd.ExecuteScalar();
                            if (result != null)
                            {
                                int idValue = System.Convert.ToInt32(result);
                                c.BeginEdit();
                                c.CompoundID = idValue;
                                c.EndEdit();
                                // AcceptChanges marks the row Unchanged, so the key change is not
                                // sent as an update and the bulk Update below does not insert the
                                // row a second time.
                                c.AcceptChanges();
                            }
                            cmd.Dispose();
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // The remaining compound changes, such as edits and deletions, go out in one call
                // through the compounds adapter.
                if (dataSet.HasChanges())
                {
                    cdt.Update(dataSet);
                }
                cdt.Dispose();

                // Spectra are written after compounds with the same one-row-then-identity pattern,
                // replacing each local negative SpectrumID with the key the engine assigned.
                CDBDataSetTableAdapters.SpectraTableAdapter sdt = new CDBDataSetTableAdapters.SpectraTableAdapter(dataSet, m_sqlConn);
                sdt.Connection = m_sqlConn;

                foreach (CDBDataSet.SpectraRow s in dataSet.Spectra)
                {
                    if (s.RowState == DataRowState.Added)
                    {
                        int updated = sdt.Update(s);
                        if (updated > 0)
                        {
                            SqlCeCommand cmd = new SqlCeCommand("SELECT @@IDENTITY", m_sqlConn);
                            object result = cmd.ExecuteScalar();
                            if (result != null)
                            {
                                int idValue = System.Convert.ToInt32(result);
                                s.BeginEdit();
                                s.SpectrumID = idValue;
                                s.EndEdit();
                                s.AcceptChanges();
                            }
                            cmd.Dispose();
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                if (dataSet.HasChanges())
                {
                    sdt.Update(dataSet);
                }

                // After this the Library row is read again and stamped with the current local
                // time; that step is reached only when both tables were written.
                sdt.Dispose();

                //Update the last edit time
                UpdateLastEditTime();

                return true;
            }
            catch (System.Exception x)
            {
                // Only the message text is shown; the caller sees false and cannot tell which step
                // failed.
                MessageBox.Show(x.Message, "Compound Database Update Error");
                return false;
            }
        }

        /// <summary>
        /// updates the data set containing only spectra data (for use with the Spectral DB writer)
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        /// <returns></returns>
        public bool UpdateSpectralDataSet(ref CDBDataSet dataSet)
        {
            // Same write pattern as UpdateDataSet limited to the Spectra table, so Compounds rows
            // in the set are not written; it also stamps the Library edit time and reports
            // failures as false after a message box.
            if (m_AccessAuthenticated == false)
                throw new System.Exception("The application is not authorized to access an Agilent compound database");

            try
            {
              if (m_IsOpen == false)
                {
                    OpenDatabaseFile(m_Database);
                }

                CDBDataSetTableAdapters.SpectraTableAdapter sdt = new CDBDataSetTableAdapters.SpectraTableAdapter(dataSet, m_sqlConn);
                sdt.Connection = m_sqlConn;

                foreach (CDBDataSet.SpectraRow s in dataSet.Spectra)
                {
                    if (s.RowState == DataRowState.Added)
                    {
                        int updated = sdt.Update(s);
                        if (updated > 0)
                        {
                            SqlCeCommand cmd = new SqlCeCommand("SELECT @@IDENTITY", m_sqlConn);
                            object result = cmd.ExecuteScalar();
                            if (result != null)
                            {
                                int idValue = System.Convert.ToInt32(result);
                                s.BeginEdit();
                                s.SpectrumID = idValue;
                                s.EndEdit();
                                s.AcceptChanges();
                            }
                            cmd.Dispose();
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                if (dataSet.HasChanges())
                {
                    sdt.Update(dataSet);
                }

                //Update the last edit time
                UpdateLastEditTime();

                // The adapter is disposed only after the edit time is stamped; a failure in that
                // stamp returns false although the spectra were already written.
                sdt.Dispose();
                return true;
            }
            catch (System.Exception x)
            {
                MessageBox.Show(x.Message, "Compound Database Update Error");
                return false;
            }
        }


        /// <summary>
        /// Reads the Library row into a new data set, sets LastEditDateTime to the local time and
        /// writes it back; the cached m_libInfo is not changed.
        /// </summary>
        void UpdateLastEditTime()
        {
            CDBDataSet.LibraryRow library = GetLibrary();
            library.LastEditDateTime = DateTime.Now;
            UpdateLibary(library);
        }

        /// <summary>
        /// Copies the name, type, description, source, source version, major and minor versions,
        /// Master flag and creation time from libInfo into the current Library row and writes it
        /// back, returning UpdateLibary's result. LastEditDateTime is set to now whatever libInfo
        /// holds, and m_libInfo changes only when libInfo is that same object.
        /// </summary>
        public bool UpdateLibraryInfo(CDBLibraryInfo libInfo)
        {
            CDBDataSet.LibraryRow library = GetLibrary();

            library.LibraryName = libInfo.LibraryName;
            library.LibraryType = libInfo.LibraryType;
            library.Description = libInfo.Description;
            library.LibrarySource = libInfo.LibrarySource;
            library.LibrarySourceVersion = libInfo.LibrarySourceVersion;
            library.LibraryVersionMajor = libInfo.LibraryVersionMajor;
            library.LibraryVersionMinor = libInfo.LibraryVersionMinor;
            library.Master = libInfo.Master;
            library.CreationDateTime = libInfo.CreationDateTime;
            library.LastEditDateTime = DateTime.Now;

            return UpdateLibary(library);
        }

        public bool AddSpectrum(CDBDataSet.SpectraRow row)
        {
            return true;
        }

        public bool AddCompound(CDBDataSet.CompoundsRow row)
        {
            return true;
        }

        /// <summary>
        /// Opens the database file.
        /// </summary>
        /// <param name="dbFilePath">The db file path.</param>
        void OpenDatabaseFile(string dbFilePath)
        {
            // Closing first is needed because a connection string can only be changed on a closed
            // connection; closing an already closed connection does nothing.
            m_sqlConn.Close();
            GC.Collect();

            // A null or empty path puts the instance into the no-database state, so later Query
            // calls throw "No database has been specified." until SetDatabase is called again.
            if (dbFilePath == null ||
                dbFilePath.Equals(String.Empty))
            {
                m_IsOpen = false;
                m_Database = String.Empty;
                m_libInfo = null;
            }
            else
            {
                // The password and size setting come from GetConnectionStringForFilename, so any
                // file opened here must use that password.
                m_sqlConn.ConnectionString = GetConnectionStringForFilename(dbFilePath);

                try
                {
                    m_sqlConn.Open();
                    m_IsOpen = true;
                    m_Database = dbFilePath;
                    // m_libInfo is read at once through GetLibrary; exceptions other than
                    // SqlCeException, such as its access check, pass straight to the caller after
                    // the open has already succeeded.
                    m_libInfo = GetDatabaseInfo();
                }
                catch (SqlCeInvalidDatabaseFormatException)
                {
                    // This exception means the file is in a format this engine cannot open
                    // directly; the user is told, a backup is made, and the file is upgraded in
                    // place before opening again.
                    MessageBox.Show(CDBResource.UpgradeString, CDBResource.UpgradeTitle);
                    // The backup name is the file name plus ".bk", so lib.cdb gives lib.cdb.bk,
                    // and an existing backup of that name is overwritten.
                    File.Copy(dbFilePath, dbFilePath + ".bk", true);

                    SqlCeEngine engine = new SqlCeEngine(m_sqlConn.ConnectionString);
                    // Upgrade rewrites the file using the same connection string, password
                    // included, so the reopen below can succeed.
                    engine.Upgrade();

                    m_sqlConn.Open();
                    m_IsOpen = true;
                    m_Database = dbFilePath;
                    m_libInfo = GetDatabaseInfo();
                    m_libInfo.LastEditDateTime = DateTime.Now;
                    // The upgraded library is marked as version 4.0, and UpdateLibraryInfo writes
                    // these settings back, setting the edit time to now once more.
                    m_libInfo.LibraryVersionMajor = 4;
                    m_libInfo.LibraryVersionMinor = 0;

                    UpdateLibraryInfo(m_libInfo);
                }
                catch (SqlCeException x)
                {
                    // Other engine errors become a plain Exception whose message names the file
                    // and repeats the engine's message.
                    StringBuilder s = new StringBuilder();
                    s.AppendFormat("Cannot open compound database file: \"{0}\".\nAdditional information: {1}", dbFilePath, x.Message);

                    throw new Exception(s.ToString());
                }
            }
        }

        /// <summary>
        /// Closes the database.
        /// </summary>
        void CloseDatabase()
        {
            // m_Database is kept, so a later Query or update call opens the same file again.
            m_sqlConn.Close();
            m_IsOpen = false;
            GC.Collect();
        }

        /// <summary>
        /// Gets the connection string for the specified filename and ensures the encrypted password.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        private static string GetConnectionStringForFilename(string filename)
        {
            // Builds "Data Source=" with the file name and the size setting, then appends
            // "password=" followed by three fixed parts joined by underscores; OpenDatabaseFile
            // and QueryNonResults both use it, so every file they open shares that password and
            // size setting.
            string baseCS = string.Format("Data Source={0};Max Database Size = 2000", filename);

            char[] key = "<DB_PASSWORD_PART_1>".ToCharArray();
            char[] key2 = "<DB_PASSWORD_PART_2>".ToCharArray();
            char[] key3 = "<DB_PASSWORD_PART_3>".ToCharArray();

            string temp = "password=";
            // 32 is only the initial capacity; the builder grows if the joined parts are longer.
            StringBuilder foo = new StringBuilder(32);
            foo.Append(key);
            foo.Append("_");
            foo.Append(key2);
            foo.Append("_");
            foo.Append(key3);

            return string.Format("{0};{1}{2}", baseCS, temp, foo.ToString());
        }

        /// <summary>
        /// Doubles single quotes so that a value can be placed inside a SQL string literal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static string EscapeSqlString(string value)
        {
            // Doubling single quotes keeps a value inside its literal, so it's becomes it''s; null
            // stays null, which AppendFormat then writes as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Encloses a column name in brackets so that it is read as a single identifier.
        /// </summary>
        /// <param name="name">The column name.</param>
        /// <returns></returns>
        private static string QuoteSqlIdentifier(string name)
        {
            // A closing bracket is doubled so it cannot end the identifier early, so a]b becomes
            // [a]]b]; null gives the empty identifier [].
            return "[" + (name == null ? string.Empty : name.Replace("]", "]]")) + "]";
        }

        /// <summary>
        /// Execute a SQL query and return the results.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        System.Data.DataSet QueryDatabase(string query)
        {
            // Results go into a new untyped DataSet with constraints off, so any column shape the
            // SQL returns can be loaded; only errors raised while loading are shown in a message
            // box, while an error from ExecuteReader goes straight to the caller.
            DataSet ds = new DataSet();
            ds.EnforceConstraints = false;

            SqlCeCommand cmd = new SqlCeCommand(query, m_sqlConn);
            SqlCeDataReader reader = cmd.ExecuteReader();

            try
            {
                string[] tableName = { "" };
                // The result set is loaded into a table named by the single entry of this array,
                // and OverwriteChanges writes each loaded value as both the current and the
                // original version.
                ds.Load(reader, LoadOption.OverwriteChanges, tableName);
            }
            catch (SqlCeException x)
            {
                // The message combines the error text, any inner error text and the stack trace
                // before the exception is rethrown to the caller.
                string errorString = string.Format("Query failed:\n{0}\n{1}\n{2}", x.Message,
                    x.InnerException != null ? x.InnerException.Message : "", x.StackTrace);
                MessageBox.Show(errorString, "Query Error");
                throw x;
            }
            catch (Exception x)
            {
                string errorString = string.Format("Query failed:\n{0}\n{1}\n{2}", x.Message,
                    x.InnerException != null ? x.InnerException.Message : "", x.StackTrace);
                MessageBox.Show(errorString, "Query Error");
                throw x;
            }
            finally
            {
                // The finally block closes the reader and disposes the command on success and
                // failure alike.
                reader.Close();
                cmd.Dispose();
            }

            return ds;
        }

        /// <summary>
        /// Execute a standard query on the dynamic data driven schema and package it in a CDbDataSet.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        CDBDataSet QueryCompoundsDatabase(string query)
        {
            // The typed set is built from the current path, so it carries that file's dynamic
            // columns; the key settings make rows added later get -1, -2 and so on, which
            // UpdateDataSet replaces with database keys.
            CDBDataSet ds = new CDBDataSet(m_Database);
            ds.Compounds.CompoundIDColumn.AutoIncrement = true;
            ds.Compounds.CompoundIDColumn.AutoIncrementSeed = -1;
            ds.Compounds.CompoundIDColumn.AutoIncrementStep = -1;
            // With constraints off the loaded rows need no matching rows in the other tables and
            // may leave typed columns null.
            ds.EnforceConstraints = false;

            SqlCeCommand cmd = new SqlCeCommand(query, m_sqlConn);
            SqlCeDataReader reader = cmd.ExecuteReader();

            try
            {
                ds.Compounds.Load(reader);
            }
            catch (SqlCeException x)
            {
                string errorString = string.Format("Query failed:\n{0}\n{1}\n{2}", x.Message,
                    x.InnerException != null ? x.InnerException.Message : "", x.StackTrace);
                MessageBox.Show(errorString, "Query Error");
                throw x;
            }
            catch (Exception x)
            {
                string errorString = string.Format("Query failed:\n{0}\n{1}\n{2}", x.Message,
                    x.InnerException != null ? x.InnerException.Message : "", x.StackTrace);
                MessageBox.Show(errorString, "Query Error");
                throw x;
            }
            finally
            {
                reader.Close();
                cmd.Dispose();
            }

            return ds;
        }

        /// <summary>
        /// Execute a standard query on the dynamic data driven schema and package it in a CDbDataSet.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        CDBDataSet QuerySpectraDatabase(string query)
        {
            // Same as the compounds loader, for the Spectra table and its SpectrumID key.
            CDBDataSet ds = new CDBDataSet(m_Database);
            ds.Spectra.SpectrumIDColumn.AutoIncrement = true;
            ds.Spectra.SpectrumIDColumn.AutoIncrementSeed = -1;
            ds.Spectra.SpectrumIDColumn.AutoIncrementStep = -1;

            ds.EnforceConstraints = false;

            SqlCeCommand cmd = new SqlCeCommand(query, m_sqlConn);
            SqlCeDataReader reader = cmd.ExecuteReader();

            try
            {
                ds.Spectra.Load(reader);
            }
            catch (SqlCeException x)
            {
                string errorString = string.Format("Query failed:\n{0}\n{1}\n{2}", x.Message,
                    x.InnerException != null ? x.InnerException.Message : "", x.StackTrace);
                MessageBox.Show(errorString, "Query Error");
                throw x;
            }
            catch (Exception x)
            {
                string errorString = string.Format("Query failed:\n{0}\n{1}\n{2}", x.Message,
                    x.InnerException != null ? x.InnerException.Message : "", x.StackTrace);
                MessageBox.Show(errorString, "Query Error");
                throw x;
            }
            finally
            {
                reader.Close();
                cmd.Dispose();
            }

            return ds;
        }

        /// <summary>
        /// G17 keeps every significant digit and the invariant culture keeps a period as decimal
        /// point, so the SQL literal reads back as the same double in any locale: 99.5 gives 99.5
        /// and 0.1 gives 0.10000000000000001.
        /// </summary>
        string ConvertDoubleToGeneralFormat(double value)
        {
            return value.ToString("G17", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds the WHERE clause from the positive IDs only: a zero or negative ID adds no
        /// filter, and with both non-positive every spectrum row is read. For compoundID 12 and
        /// spectrumID 3 the command is SELECT MzValues FROM Spectra WHERE (CompoundID = 12) AND
        /// (SpectrumID = 3).
        /// </summary>
        public string GetXValues(int compoundID, int spectrumID)
        {
            object results = null;

            StringBuilder whereCondition = new StringBuilder();

            if (compoundID > 0)
            {
                // The trailing space separates this clause from the AND clause appended after it.
                whereCondition.AppendFormat(CultureInfo.InvariantCulture, "WHERE (CompoundID = {0}) ", compoundID);
            }

            if (spectrumID > 0)
            {
                if (compoundID <= 0)
                {
                    whereCondition.AppendFormat(CultureInfo.InvariantCulture, "WHERE (SpectrumID = {0})", spectrumID);
                }
                else
                {
                    whereCondition.AppendFormat(CultureInfo.InvariantCulture, "AND (SpectrumID = {0})", spectrumID);
                }
            }


            SqlCeCommand cmd = new SqlCeCommand("SELECT MzValues FROM Spectra " + whereCondition, m_sqlConn);
            SqlCeDataReader reader = cmd.ExecuteReader();

            // Only the last row read is kept, so a filter matching several spectra returns the
            // final row's text; no row, or a null column, gives an empty string.
            while (reader.Read())
            {
                results = reader.GetValue(0);
            }
            cmd.Dispose();

            return results == null ? String.Empty : results.ToString();
        }

        /// <summary>
        /// Same query shape as GetXValues, reading the AbundanceValues text instead of the m/z
        /// text.
        /// </summary>
        public string GetYValues(int compoundID, int spectrumID)
        {
            object results = null;
            StringBuilder whereCondition = new StringBuilder();

            if (compoundID > 0)
            {

                whereCondition.AppendFormat(CultureInfo.InvariantCulture, "WHERE (CompoundID = {0}) ", compoundID);
            }

            if (spectrumID > 0)
            {
                if (compoundID <= 0)
                {
                    whereCondition.AppendFormat(CultureInfo.InvariantCulture, "WHERE (SpectrumID = {0})", spectrumID);
                }
                else
                {
                    whereCondition.AppendFormat(CultureInfo.InvariantCulture, "AND (SpectrumID = {0})", spectrumID);
                }
            }

            SqlCeCommand cmd = new SqlCeCommand("SELECT AbundanceValues FROM Spectra " + whereCondition, m_sqlConn);
            SqlCeDataReader reader = cmd.ExecuteReader();

            while (reader.Read())
            {
                results = reader.GetValue(0);
            }
            cmd.Dispose();

            return results == null ? String.Empty : results.ToString();
        }

        /// <summary>
        /// Reads the m/z and abundance strings, splits each on single spaces and parses the tokens
        /// as invariant-culture doubles into two arrays of equal length. If either string is empty
        /// after trimming, both outputs are null.
        /// </summary>
        public void GetSpectralPoints(int compoundID, int spectrumID,
            out double[] xValues,
            out double[] yValues)
        {
            int i = 0;
            string xString = GetXValues(compoundID, spectrumID).Trim();
            string yString = GetYValues(compoundID, spectrumID).Trim();
            if ((xString.Length == 0) || (yString.Length == 0))
            {
                xValues = null;
                yValues = null;
            }
            else
            {
                string[] xResults;
                string[] yResults;

                xResults = xString.Split(' ');
                yResults = yString.Split(' ');

                // Token counts are compared before empty tokens are dropped, so a double space
                // takes a slot: "1.5  2.5" splits into three tokens, and the x array holds 1.5,
                // 2.5 and a trailing 0.
                if (xResults.Length != yResults.Length)
                {
                    // A count mismatch throws ApplicationException, for example three m/z values
                    // against two abundances.
                    throw new System.ApplicationException("The number of x and y values must be the same");
                }

                xValues = new double[xResults.Length];
                yValues = new double[yResults.Length];

                foreach (string xItem in xResults)
                {
                    if (xItem.Length > 0)
                    {
                        // The invariant culture reads a period as the decimal separator, so
                        // "123.45" is 123.45 in any locale; text that is not a number throws
                        // FormatException.
                        xValues[i++] = System.Convert.ToDouble(xItem, CultureInfo.InvariantCulture);
                    }
                }

                // i is reset so the abundance tokens fill yValues from index 0, pairing values at
                // the same positions when both strings have the same token layout.
                i = 0;
                foreach (string yItem in yResults)
                {
                    if (yItem.Length > 0)
                    {
                        yValues[i++] = System.Convert.ToDouble(yItem, CultureInfo.InvariantCulture);
                    }
                }
            }
        }


        /// <summary>
        /// The text, in lower case, is compared with the lower-case long name of each value (the
        /// spectra being added carry the display names). Any other text throws
        /// NotSupportedException.
        /// </summary>
        public IonPolarity GetPolarityEnumFromString(string polarity)
        {
            // The input is lowercased and each candidate long name is lowercased too, so
            // "Positive" and "POSITIVE" give the same value; the checks run in order and the first
            // match is returned.
            polarity = BaseUtilities.ApplyCasing(polarity, StringCasing.Lower);
            if (polarity == BaseUtilities.GetEnumString(IonPolarity.Negative,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonPolarity.Negative;
            }
            if (polarity == BaseUtilities.GetEnumString(IonPolarity.Positive,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonPolarity.Positive;
            }

            if (polarity == BaseUtilities.GetEnumString(IonPolarity.Ambiguous,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonPolarity.Ambiguous;
            }

            if (polarity == BaseUtilities.GetEnumString(IonPolarity.Unassigned,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonPolarity.Unassigned;
            }

            // Text equal to none of the four lowercased long names ends here, so callers must pass
            // the long form of the name.
            throw new NotSupportedException("This is not a supported ion polarity.");
        }

        /// <summary>
        /// Same lower-case long-name matching as GetPolarityEnumFromString; unmatched text
        /// throws.
        /// </summary>
        public IonizationMode GetIonModeEnumFromString(string ionMode)
        {
            // Eleven ionization modes are tried in this order; the first lowercased long name
            // equal to the lowercased text wins.
            ionMode = BaseUtilities.ApplyCasing(ionMode, StringCasing.Lower);
            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.CI,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.CI;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.EI,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.EI;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.ESI,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.ESI;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.FD,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.FD;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.FAB,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.FAB;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.LDI,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.LDI;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.LSIMS,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.LSIMS;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.APCI,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.APCI;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.FI,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.FI;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.NSI,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.NSI;
            }

            if (ionMode == BaseUtilities.GetEnumString(IonizationMode.Unassigned,
                    DataValueType.Default,
                    StringType.Long,
                    StringCasing.Lower,
                    false))
            {
                return IonizationMode.Unassigned;
            }

            // Unmatched text throws here instead of mapping to Unassigned; only the long name of
            // Unassigned itself gives that value.
            throw new NotSupportedException("This is not a supported ionization mode.");
        }

        /// <summary>
        /// Same lower-case long-name matching; unmatched text throws.
        /// </summary>
        public DeviceType GetInstrumentTypeEnumFromString(string instrumentType)
        {
            // Six device types are tried in order with the same lowercased long-name comparison.
            instrumentType = BaseUtilities.ApplyCasing(instrumentType, StringCasing.Lower);
            if (instrumentType == BaseUtilities.GetEnumString(DeviceType.ICR,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return DeviceType.ICR;
            }

            if (instrumentType == BaseUtilities.GetEnumString(DeviceType.TOF,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return DeviceType.TOF;
            }

            if (instrumentType == BaseUtilities.GetEnumString(DeviceType.QUAD,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return DeviceType.QUAD;
            }

            if (instrumentType == BaseUtilities.GetEnumString(DeviceType.MAGNETIC_SECTOR,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return DeviceType.MAGNETIC_SECTOR;
            }

            if (instrumentType == BaseUtilities.GetEnumString(DeviceType.IT,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return DeviceType.IT;
            }

            if (instrumentType == BaseUtilities.GetEnumString(DeviceType.UNASSIGNED,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return DeviceType.UNASSIGNED;
            }

            // Unmatched text throws; only the long name of UNASSIGNED maps to that value.
            throw new NotSupportedException("This is not a supported instrument type.");
        }

        /// <summary>
        /// Same lower-case long-name matching; unmatched text throws.
        /// </summary>
        public MSScanType GetScanTypeEnumFromString(string scanType)
        {
            // Thirteen scan types are tried in order, including the group values All, AllMS and
            // AllMSN, each by its lowercased long name.
            scanType = BaseUtilities.ApplyCasing(scanType, StringCasing.Lower);
            if (scanType == BaseUtilities.GetEnumString(MSScanType.AnalogScan,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.AnalogScan;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.CAF,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.CAF;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.MIKES,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.MIKES;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.MS_MS_ABU,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.MS_MS_ABU;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.MSProfile,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.MSProfile;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.MSQuantitation,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.MSQuantitation;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.MSScan,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.MSScan;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.SIM,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.SIM;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.SRM,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.SRM;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.UNASSIGNED,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.UNASSIGNED;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.All,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.All;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.AllMS,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.AllMS;
            }

            if (scanType == BaseUtilities.GetEnumString(MSScanType.AllMSN,
                DataValueType.Default,
                StringType.Long,
                StringCasing.Lower,
                false))
            {
                return MSScanType.AllMSN;
            }

            throw new NotSupportedException("This is not a supported scan type.");
        }

        /// <summary>
        /// Each filter is written into its own builder and counted, then the non-empty builders are
        /// joined after WHERE in a fixed order with AND, and ORDER BY Mass ASC is always appended.
        /// Text values are quoted through EscapeSqlString and numbers formatted with G17, so the
        /// result is one literal SQL string.
        /// </summary>
        private string BuildQueryString(CDBCompoundsQuery compoundsQuery)
        {
            StringBuilder queryRoot = new StringBuilder("SELECT * FROM Compounds ");
            StringBuilder whereConditionCompoundID = new StringBuilder();
            StringBuilder whereConditionName = new StringBuilder();
            StringBuilder whereConditionDescription = new StringBuilder();
            StringBuilder whereConditionFormula = new StringBuilder();
            StringBuilder whereConditionMass = new StringBuilder();
            StringBuilder whereConditionRt = new StringBuilder();
            string whereConditionRadicals = "";
            StringBuilder whereConditionCASNumber = new StringBuilder();
            StringBuilder whereConditionHMPID = new StringBuilder();
            StringBuilder whereConditionKEGG_ID = new StringBuilder();
            StringBuilder whereConditionLMP_ID = new StringBuilder();
            StringBuilder whereConditionMETLIN_ID = new StringBuilder();
            StringBuilder whereConditionChemSpider_ID = new StringBuilder();
            StringBuilder whereConditionIUPACName = new StringBuilder();
            StringBuilder whereConditionDynamic = new StringBuilder();
            string includeNullRTs = "";

            uint numberOfConditions = 0;


            // Zero is a valid ID here, unlike the spectra builder, which filters only on positive
            // IDs; a negative CompoundID means no ID filter.
            if (compoundsQuery.CompoundID >= 0)
            {
                whereConditionCompoundID.AppendFormat(CultureInfo.InvariantCulture, "(CompoundID = {0})", compoundsQuery.CompoundID);
                numberOfConditions++;
            }

            // Formula is an exact, quoted comparison, not a substring search like the name and
            // description filters.
            if (compoundsQuery.Formula != null && compoundsQuery.Formula.Length > 0)
            {
                whereConditionFormula.AppendFormat(CultureInfo.InvariantCulture, "(Formula = '{0}')", EscapeSqlString(compoundsQuery.Formula));
                numberOfConditions++;
            }


            // NaN means no mass filter; otherwise the window is inclusive on both ends, so Mass
            // 100 with massTolerance 0.5 gives (Mass BETWEEN 99.5 AND 100.5).
            if (!double.IsNaN(compoundsQuery.Mass))
            {
                whereConditionMass.AppendFormat(CultureInfo.InvariantCulture, "(Mass BETWEEN {0} AND {1})",
                    ConvertDoubleToGeneralFormat(compoundsQuery.Mass - compoundsQuery.massTolerance),
                    ConvertDoubleToGeneralFormat(compoundsQuery.Mass + compoundsQuery.massTolerance));
                numberOfConditions++;
            }

            // With RetentionTime 5 and tolerance 0.25, includeNullRTs gives (RetentionTime IS NULL
            // OR RetentionTime BETWEEN 4.75 AND 5.25); without it the empty prefix leaves (
            // RetentionTime BETWEEN 4.75 AND 5.25).
            if (!double.IsNaN(compoundsQuery.RetentionTime))
            {
                if (compoundsQuery.includeNullRTs)
                {
                    includeNullRTs = "RetentionTime IS NULL OR";
                }
                whereConditionRt.AppendFormat(CultureInfo.InvariantCulture, "({0} RetentionTime BETWEEN {1} AND {2})",
                    includeNullRTs,
                    ConvertDoubleToGeneralFormat(compoundsQuery.RetentionTime - compoundsQuery.retentionTimeTolerance),
                    ConvertDoubleToGeneralFormat(compoundsQuery.RetentionTime + compoundsQuery.retentionTimeTolerance));
                numberOfConditions++;
            }
            else
            {
                // With no retention time filter, includeNullRTs false still adds RetentionTime IS
                // NOT NULL, so compounds without a time are dropped unless the caller asks for
                // them.
                if (compoundsQuery.includeNullRTs == false)
                {
                    whereConditionRt.AppendFormat("RetentionTime IS NOT NULL");
                    numberOfConditions++;
                }
            }

            // LIKE with % on both sides is a substring match; quotes are escaped, but % and _ in
            // the input still act as wildcards.
            if (compoundsQuery.CompoundName != null && compoundsQuery.CompoundName.Length > 0)
            {
                whereConditionName.AppendFormat(CultureInfo.InvariantCulture, "(CompoundName LIKE '%{0}%')", EscapeSqlString(compoundsQuery.CompoundName));
                numberOfConditions++;
            }

            if (compoundsQuery.Description != null && compoundsQuery.Description.Length > 0)
            {
                whereConditionDescription.AppendFormat(CultureInfo.InvariantCulture, "(Description LIKE '%{0}%')", EscapeSqlString(compoundsQuery.Description));
                numberOfConditions++;
            }

            // The CAS number and the ID fields below are exact, quoted matches.
            if (compoundsQuery.CASNumber != null && compoundsQuery.CASNumber.Length > 0)
            {
                whereConditionCASNumber.AppendFormat(CultureInfo.InvariantCulture, "(CASNumber = '{0}')", EscapeSqlString(compoundsQuery.CASNumber));
                numberOfConditions++;
            }

            if (compoundsQuery.HMP_ID != null && compoundsQuery.HMP_ID.Length > 0)
            {
                whereConditionHMPID.AppendFormat(CultureInfo.InvariantCulture, "(HMP_ID = '{0}')", EscapeSqlString(compoundsQuery.HMP_ID));
                numberOfConditions++;
            }

            if (compoundsQuery.KEGG_ID != null && compoundsQuery.KEGG_ID.Length > 0)
            {
                whereConditionKEGG_ID.AppendFormat(CultureInfo.InvariantCulture, "(KEGG_ID = '{0}')", EscapeSqlString(compoundsQuery.KEGG_ID));
                numberOfConditions++;
            }

            if (compoundsQuery.LMP_ID != null && compoundsQuery.LMP_ID.Length > 0)
            {
                whereConditionLMP_ID.AppendFormat(CultureInfo.InvariantCulture, "(LMP_ID = '{0}')", EscapeSqlString(compoundsQuery.LMP_ID));
                numberOfConditions++;
            }

            if (compoundsQuery.METLIN_ID != null && compoundsQuery.METLIN_ID.Length > 0)
            {
                whereConditionMETLIN_ID.AppendFormat(CultureInfo.InvariantCulture, "(METLIN_ID = '{0}')", EscapeSqlString(compoundsQuery.METLIN_ID));
                numberOfConditions++;
            }

            if (compoundsQuery.ChemSpider_ID != null && compoundsQuery.ChemSpider_ID.Length > 0)
            {
                whereConditionChemSpider_ID.AppendFormat(CultureInfo.InvariantCulture, "(ChemSpider_ID = '{0}')", EscapeSqlString(compoundsQuery.ChemSpider_ID));
                numberOfConditions++;
            }

            if (compoundsQuery.IUPACName != null && compoundsQuery.IUPACName.Length > 0)
            {
                whereConditionIUPACName.AppendFormat(CultureInfo.InvariantCulture, "(IUPACName LIKE '%{0}%')", EscapeSqlString(compoundsQuery.IUPACName));
                numberOfConditions++;
            }

            // The mode is combined as flags: each single flag and each pair of flags has its own
            // clause, IncludeEverything adds none, and any other value throws before the query is
            // built.
            if (compoundsQuery.radicalSearchMode != RadicalSearchMode.IncludeEverything)
            {
                switch (compoundsQuery.radicalSearchMode)
                {
                    case RadicalSearchMode.IncludeNeutrals:
                        whereConditionRadicals = "(Anion = 0 AND Cation = 0)";
                        break;
                    case RadicalSearchMode.IncludeAnions:
                        whereConditionRadicals = "(Anion = 1 AND Cation = 0)";
                        break;
                    case RadicalSearchMode.IncludeCations:
                        whereConditionRadicals = "(Anion = 0 AND Cation = 1)";
                        break;
                    case RadicalSearchMode.IncludeNeutrals | RadicalSearchMode.IncludeAnions:
                        whereConditionRadicals = "((Anion = 0 AND Cation = 0) OR Anion = 1)";
                        break;
                    case RadicalSearchMode.IncludeNeutrals | RadicalSearchMode.IncludeCations:
                        whereConditionRadicals = "((Anion = 0 AND Cation = 0) OR Cation = 1)";
                        break;
                    case RadicalSearchMode.IncludeAnions | RadicalSearchMode.IncludeCations:
                        whereConditionRadicals = "(Anion = 1 OR Cation = 1)";
                        break;
                    default:
                        throw new Exception("Invalid RadicalSearchMode");
                }

                numberOfConditions++;
            }

            // Each entry adds ([key] = 'value') joined with AND inside this builder, in the
            // dictionary's enumeration order, so {Lab: "A", Batch: "7"} gives ([Lab] = 'A') AND
            // ([Batch] = '7'); an empty dictionary adds nothing.
            if (compoundsQuery.dynamicColumns != null)
            {
                int numCondition = 0;
                foreach (KeyValuePair<string, string> pair in compoundsQuery.dynamicColumns)
                {
                    numCondition++;
                    // The last entry is recognized by counting against Count, so only it omits the
                    // trailing " AND ".
                    if (numCondition >= compoundsQuery.dynamicColumns.Count)
                    {
                        whereConditionDynamic.AppendFormat(CultureInfo.InvariantCulture, "({0} = '{1}')", QuoteSqlIdentifier(pair.Key), EscapeSqlString(pair.Value));
                    }
                    else
                    {
                        whereConditionDynamic.AppendFormat(CultureInfo.InvariantCulture, "({0} = '{1}') AND ", QuoteSqlIdentifier(pair.Key), EscapeSqlString(pair.Value));
                    }

                    numberOfConditions++;
                }
            }

            // Every counted condition also fills its builder, so WHERE is never followed by an
            // empty clause.
            if (numberOfConditions > 0)
            {
                // It turns true once the first clause is written, and each later clause is
                // prefixed with " AND ". The append order below, ID, name, description, formula,
                // mass, retention time, radicals, CAS, the ID fields, IUPAC name, dynamic columns,
                // differs from the build order above and only affects the text.
                bool firstCondition = false;

                queryRoot.Append(" WHERE ");

                if (whereConditionCompoundID.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionCompoundID);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionCompoundID);
                        firstCondition = true;
                    }
                }

                if (whereConditionName.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionName);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionName);
                        firstCondition = true;
                    }
                }

                if (whereConditionDescription.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionDescription);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionDescription);
                        firstCondition = true;
                    }
                }

                if (whereConditionFormula.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionFormula);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionFormula);
                        firstCondition = true;
                    }
                }

                if (whereConditionMass.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionMass);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionMass);
                        firstCondition = true;
                    }
                }

                if (whereConditionRt.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionRt);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionRt);
                        firstCondition = true;
                    }
                }

                if (whereConditionRadicals.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionRadicals);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionRadicals);
                        firstCondition = true;
                    }
                }

                if (whereConditionCASNumber.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionCASNumber);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionCASNumber);
                        firstCondition = true;
                    }
                }

                if (whereConditionHMPID.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionHMPID);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionHMPID);
                        firstCondition = true;
                    }
                }

                if (whereConditionKEGG_ID.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionKEGG_ID);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionKEGG_ID);
                        firstCondition = true;
                    }
                }

                if (whereConditionLMP_ID.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionLMP_ID);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionLMP_ID);
                        firstCondition = true;
                    }
                }

                if (whereConditionMETLIN_ID.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionMETLIN_ID);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionMETLIN_ID);
                        firstCondition = true;
                    }
                }

                if (whereConditionChemSpider_ID.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionChemSpider_ID);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionChemSpider_ID);
                        firstCondition = true;
                    }
                }

                if (whereConditionIUPACName.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionIUPACName);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionIUPACName);
                        firstCondition = true;
                    }
                }

                if (whereConditionDynamic.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionDynamic);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionDynamic);
                        firstCondition = true;
                    }
                }
            }

            // Only Formula set to C6H12O6, with includeNullRTs true and the other filters off,
            // gives SELECT * FROM Compounds  WHERE (Formula = 'C6H12O6') ORDER BY Mass ASC.
            queryRoot.Append(" ORDER BY Mass ASC");

            return queryRoot.ToString();
        }

        /// <summary>
        /// Builds SELECT * FROM Spectra with the same one-builder-per-filter scheme but without
        /// ORDER BY. IDs and MSLevel filter only when positive, numeric settings when not NaN, and
        /// enum settings when not their UNASSIGNED or Unassigned member.
        /// </summary>
        private string BuildQueryString(CDBSpectraQuery spectraQuery)
        {
            StringBuilder queryRoot = new StringBuilder("SELECT * FROM Spectra ");
            StringBuilder whereConditionCompoundID = new StringBuilder();
            StringBuilder whereConditionSpectrumID = new StringBuilder();
            StringBuilder whereConditionSelectedMz = new StringBuilder();
            StringBuilder whereConditionCollisionEnergy = new StringBuilder();
            StringBuilder whereConditionFragmentor = new StringBuilder();
            StringBuilder whereConditionInstrumentType = new StringBuilder();
            StringBuilder whereConditionIonPolarity = new StringBuilder();
            StringBuilder whereConditionIonMode = new StringBuilder();
            StringBuilder whereConditionMSLevel = new StringBuilder();
            StringBuilder whereConditionScanType = new StringBuilder();
            StringBuilder whereConditionDynamic = new StringBuilder();

            uint numberOfConditions = 0;


            if (spectraQuery.CompoundID > 0)
            {
                whereConditionCompoundID.AppendFormat(CultureInfo.InvariantCulture, "(CompoundID = {0})", spectraQuery.CompoundID);
                numberOfConditions++;
            }

            if (spectraQuery.SpectrumID > 0)
            {
                whereConditionSpectrumID.AppendFormat(CultureInfo.InvariantCulture, "(SpectrumID = {0})", spectraQuery.SpectrumID);
                numberOfConditions++;
            }

            if (!double.IsNaN(spectraQuery.SelectedMz))
            {
                whereConditionSelectedMz.AppendFormat(CultureInfo.InvariantCulture, "(SelectedMz BETWEEN {0} AND {1})",
                    ConvertDoubleToGeneralFormat(spectraQuery.SelectedMz - spectraQuery.massTolerance),
                    ConvertDoubleToGeneralFormat(spectraQuery.SelectedMz + spectraQuery.massTolerance));
                numberOfConditions++;
            }

            if (!double.IsNaN(spectraQuery.CollisionEnergy))
            {
                whereConditionCollisionEnergy.AppendFormat(CultureInfo.InvariantCulture, "(CollisionEnergy BETWEEN {0} AND {1})",
                    ConvertDoubleToGeneralFormat(spectraQuery.CollisionEnergy - spectraQuery.ceTolerance),
                    ConvertDoubleToGeneralFormat(spectraQuery.CollisionEnergy + spectraQuery.ceTolerance));
                numberOfConditions++;
            }

            if (!double.IsNaN(spectraQuery.Fragmentor))
            {
                // Fragmentor is compared as quoted text, so 175 gives (Fragmentor = '175');
                // MSLevel below is quoted the same way.
                whereConditionFragmentor.AppendFormat(CultureInfo.InvariantCulture, "(Fragmentor = '{0}')", ConvertDoubleToGeneralFormat(spectraQuery.Fragmentor));
                numberOfConditions++;
            }

            if (spectraQuery.InstrumentType != DeviceType.UNASSIGNED)
            {
                // An enum value is formatted by its member name, as in (IonPolarity = 'Positive'),
                // so the clause matches rows whose stored text is that name.
                whereConditionInstrumentType.AppendFormat(CultureInfo.InvariantCulture, "(InstrumentType = '{0}')", spectraQuery.InstrumentType);
                numberOfConditions++;
            }

            if (spectraQuery.IonPolarity != IonPolarity.Unassigned)
            {
                whereConditionIonPolarity.AppendFormat(CultureInfo.InvariantCulture, "(IonPolarity = '{0}')", spectraQuery.IonPolarity);
                numberOfConditions++;
            }

            if (spectraQuery.IonMode != IonizationMode.Unassigned)
            {
                whereConditionIonMode.AppendFormat(CultureInfo.InvariantCulture, "(IonMode = '{0}')", spectraQuery.IonMode);
                numberOfConditions++;
            }

            if (spectraQuery.MSLevel > 0)
            {
                whereConditionMSLevel.AppendFormat(CultureInfo.InvariantCulture, "(MSLevel = '{0}')", spectraQuery.MSLevel);
                numberOfConditions++;
            }

            if (spectraQuery.ScanType != MSScanType.UNASSIGNED)
            {
                whereConditionScanType.AppendFormat(CultureInfo.InvariantCulture, "(ScanType = '{0}')", spectraQuery.ScanType);
                numberOfConditions++;
            }

            // Dynamic column filters use the same AND-joined ([key] = 'value') form as the
            // compounds builder.
            if (spectraQuery.dynamicColumns != null)
            {
                int numCondition = 0;
                foreach (KeyValuePair<string, string> pair in spectraQuery.dynamicColumns)
                {
                    numCondition++;
                    if (numCondition >= spectraQuery.dynamicColumns.Count)
                    {
                        whereConditionDynamic.AppendFormat(CultureInfo.InvariantCulture, "({0} = '{1}')", QuoteSqlIdentifier(pair.Key), EscapeSqlString(pair.Value));
                    }
                    else
                    {
                        whereConditionDynamic.AppendFormat(CultureInfo.InvariantCulture, "({0} = '{1}') AND ", QuoteSqlIdentifier(pair.Key), EscapeSqlString(pair.Value));
                    }
                    numberOfConditions++;
                }
            }


            if (numberOfConditions > 0)
            {
                bool firstCondition = false;

                queryRoot.Append(" WHERE ");

                if (whereConditionCompoundID.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        // This prefix has no leading space, giving (CompoundID = 5)AND (SpectrumID
                        // = 9); the closing parenthesis still separates the tokens.
                        queryRoot.AppendFormat("AND {0}", whereConditionCompoundID);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionCompoundID);
                        firstCondition = true;
                    }
                }

                if (whereConditionSpectrumID.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat("AND {0}", whereConditionSpectrumID);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionSpectrumID);
                        firstCondition = true;
                    }
                }

                if (whereConditionSelectedMz.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionSelectedMz);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionSelectedMz);
                        firstCondition = true;
                    }
                }

                if (whereConditionCollisionEnergy.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionCollisionEnergy);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionCollisionEnergy);
                        firstCondition = true;
                    }
                }

                if (whereConditionFragmentor.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionFragmentor);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionFragmentor);
                        firstCondition = true;
                    }
                }

                if (whereConditionInstrumentType.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionInstrumentType);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionInstrumentType);
                        firstCondition = true;
                    }
                }

                if (whereConditionIonPolarity.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionIonPolarity);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionIonPolarity);
                        firstCondition = true;
                    }
                }

                if (whereConditionIonMode.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionIonMode);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionIonMode);
                        firstCondition = true;
                    }
                }

                if (whereConditionMSLevel.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionMSLevel);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionMSLevel);
                        firstCondition = true;
                    }
                }

                if (whereConditionScanType.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionScanType);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionScanType);
                        firstCondition = true;
                    }
                }

                if (whereConditionDynamic.Length > 0)
                {
                    if (firstCondition == true)
                    {
                        queryRoot.AppendFormat(" AND {0}", whereConditionDynamic);
                    }
                    else
                    {
                        queryRoot.Append(whereConditionDynamic);
                        firstCondition = true;
                    }
                }

            }

            return queryRoot.ToString();
        }

        //
        //  Builds and returns the sql needed for a custom generic query.
        //  This system is to support any number of schemas, not just Agilent's.
        //
        private string BuildQueryString(CDBQuery query)
        {
            // SELECT * FROM Compounds WHERE Mass > x AND Mass < y
            string returnVal = "SELECT * FROM ";
            // Translates a generic CDBQuery into SQL over Compounds, Spectra or both: each part
            // names a field, which fixes its column text, the table it needs and whether it is
            // numeric, and its condition flags pick the operator. The array has one slot per part
            // plus one for the join condition; the table list and WHERE clause are assembled after
            // the loop.
            string[] conditionStrings = new string[query.m_queryParts.Count + 1];
            string conditionPart = "";

            // These carry across parts: include0 marks Compounds as needed, include1 marks
            // Spectra, and numeric is overwritten by each field case that names a column.
            bool numeric = false;
            bool include0 = false;
            bool include1 = false;
            uint targetCount = 0;

            foreach (CDBQuery.CDBQueryPart part in query.m_queryParts)
            {
                switch (part.field)
                {
                    // The Include parts only mark a table as needed and leave an empty condition,
                    // which the join loop skips.
                    case CDBQuery.CDBField.IncludeCompounds:
                        conditionPart = "";
                        include0 = true;
                        break;
                    case CDBQuery.CDBField.IncludeSpectra:
                        conditionPart = "";
                        include1 = true;
                        break;
                    // The column is qualified with its table because both tables have a CompoundID
                    // column, which a join would make ambiguous; with numeric false the value is
                    // compared as quoted text.
                    case CDBQuery.CDBField.CompoundID:
                        conditionPart = "Compounds.CompoundID ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.CompoundName:
                        conditionPart = "CompoundName ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.Description:
                        conditionPart = "Description ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.Formula:
                        conditionPart = "Formula ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.Mass:
                        conditionPart = "Mass ";
                        include0 = true;
                        numeric = true;
                        break;
                    case CDBQuery.CDBField.RetentionTime:
                        conditionPart = "RetentionTime ";
                        include0 = true;
                        numeric = true;
                        break;
                    case CDBQuery.CDBField.RadicalSearchMode:
                        conditionPart = "RadicalSearchMode ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.CASNumber:
                        conditionPart = "CASNumber ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.HMP_ID:
                        conditionPart = "HMP_ID ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.KEGG_ID:
                        conditionPart = "KEGG_ID ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.LMP_ID:
                        conditionPart = "LMP_ID ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.METLIN_ID:
                        conditionPart = "METLIN_ID ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.ChemSpider_ID:
                        conditionPart = "ChemSpider_ID ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.Agilent_ID:
                        conditionPart = "Agilent_ID ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.IUPACName:
                        conditionPart = "IUPACName ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.CreationDateTime:
                        conditionPart = "Compounds.CreationDateTime ";
                        include0 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.LastEditDateTime:
                        conditionPart = "Compounds.LastEditDateTime ";
                        include0 = true;
                        numeric = false;
                        break;
                    // CompoundSpecID selects the Spectra copy of CompoundID and, unlike
                    // CompoundID, compares it as a number.
                    case CDBQuery.CDBField.CompoundSpecID:
                        conditionPart = "Spectra.CompoundID ";
                        include1 = true;
                        numeric = true;
                        break;
                    case CDBQuery.CDBField.SpectrumID:
                        conditionPart = "SpectrumID ";
                        include1 = true;
                        numeric = true;
                        break;
                    case CDBQuery.CDBField.SelectedMz:
                        conditionPart = "SelectedMz ";
                        include1 = true;
                        numeric = true;
                        break;
                    case CDBQuery.CDBField.CollisionEnergy:
                        conditionPart = "CollisionEnergy ";
                        include1 = true;
                        numeric = true;
                        break;
                    case CDBQuery.CDBField.Fragmentor:
                        conditionPart = "Fragmentor ";
                        include1 = true;
                        numeric = true;
                        break;
                    case CDBQuery.CDBField.InstrumentType:
                        conditionPart = "InstrumentType ";
                        include1 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.IonPolarity:
                        conditionPart = "IonPolarity ";
                        include1 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.IonMode:
                        conditionPart = "IonMode ";
                        include1 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.MsLevel:
                        conditionPart = "MSLevel ";
                        include1 = true;
                        numeric = true;
                        break;
                    case CDBQuery.CDBField.ScanType:
                        conditionPart = "ScanType ";
                        include1 = true;
                        numeric = false;
                        break;
                    // Both tables carry creation and edit times, so these columns are qualified
                    // too.
                    case CDBQuery.CDBField.SpecCreationDateTime:
                        conditionPart = "Spectra.CreationDateTime ";
                        include1 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.SpecLastEditDateTime:
                        conditionPart = "Spectra.LastEditDateTime ";
                        include1 = true;
                        numeric = false;
                        break;
                    case CDBQuery.CDBField.Species:
                        // The missing trailing space does no harm because every operator text
                        // below starts with a space.
                        conditionPart = "Species";
                        include1 = true;
                        numeric = false;
                        break;

                    default:
                        // An unrecognized field shows a message box instead of throwing.
                        MessageBox.Show("Field is not supported.");
                        break;
                }
                // Flags are tested in a fixed order, so a combined condition takes the first
                // match: GreaterThan with Equals gives >=, LessThan with Equals <=, then >, <, =,
                // Contains as LIKE, Not with a null value IS NOT NULL, and Not otherwise <>. Range
                // operators work only on numeric fields, and LIKE only on text fields.
                if (conditionPart.Length > 0)
                {
                    if ((part.condition & CDBQuery.CDBCompare.GreaterThan) != 0 && (part.condition & CDBQuery.CDBCompare.Equals) != 0)
                    {
                        if (numeric)
                        {
                            // A Mass part with GreaterThan and Equals and value 100.5 gives Mass
                            // >= 100.5, the invariant culture keeping the period; numeric values
                            // are written unquoted.
                            conditionPart += " >= " + Convert.ToString(part.value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            throw new InvalidExpressionException("You cannot use >= on a non-numeric value.");
                        }
                    }
                    else if ((part.condition & CDBQuery.CDBCompare.LessThan) != 0 && (part.condition & CDBQuery.CDBCompare.Equals) != 0)
                    {
                        if (numeric)
                        {
                            conditionPart += " <= " + Convert.ToString(part.value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            throw new InvalidExpressionException("You cannot use <= on a non-numeric value.");
                        }
                    }
                    else if ((part.condition & CDBQuery.CDBCompare.GreaterThan) != 0)
                    {
                        if (numeric)
                        {
                            conditionPart += " > " + Convert.ToString(part.value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            throw new InvalidExpressionException("You cannot use > on a non-numeric value.");
                        }
                    }
                    else if ((part.condition & CDBQuery.CDBCompare.LessThan) != 0)
                    {
                        if (numeric)
                        {
                            conditionPart += " < " + Convert.ToString(part.value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            throw new InvalidExpressionException("You cannot use < on a non-numeric value.");
                        }
                    }
                    else if ((part.condition & CDBQuery.CDBCompare.Equals) != 0)
                    {
                        if (numeric)
                        {
                            conditionPart += " = " + Convert.ToString(part.value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // Text equality is quoted and escaped, so a value of it's gives =
                            // 'it''s'.
                            conditionPart += " = '" + EscapeSqlString(part.value.ToString()) + "'";
                        }
                    }
                    else if ((part.condition & CDBQuery.CDBCompare.Contains) != 0)
                    {
                        if (numeric)
                        {
                            throw new InvalidExpressionException("You cannot use LIKE on a numeric value.");
                        }
                        else
                        {
                            // Contains is a prefix match here, so Glu gives CompoundName  LIKE
                            // 'Glu%', unlike the %text% substring match of the CDBCompoundsQuery
                            // builder.
                            conditionPart += " LIKE '" + EscapeSqlString(part.value.ToString()) + "%'";
                        }
                    }
                    else if ((part.condition & CDBQuery.CDBCompare.Not) != 0 && part.value == null)
                    {
                        // A field that must differ from no value is one that holds a value.
                        conditionPart += " IS NOT NULL";
                    }
                    else if ((part.condition & CDBQuery.CDBCompare.Not) != 0)
                    {
                        if (numeric)
                        {
                            // Not with a value becomes <>, quoted and escaped for text fields.
                            conditionPart += " <> " + Convert.ToString(part.value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            conditionPart += " <> '" + EscapeSqlString(part.value.ToString()) + "'";
                        }
                    }
                    else
                    {
                        throw new InvalidExpressionException("This condition is not recognized.");
                    }
                }
                // Every part takes a slot, even with an empty condition, so targetCount ends at
                // the part count and the spare slot stays free for the join condition.
                conditionStrings[targetCount++] = conditionPart;
            }

            // Needing both tables lists them and adds Compounds.CompoundID = Spectra.CompoundID in
            // the spare slot, so each spectrum is paired only with its own compound. When no part
            // named a table, both tables are listed with no join condition.
            if (include0 && include1 != false)  // Both tables - must do a join
            {
                returnVal += " Compounds,Spectra ";
                conditionStrings[targetCount++] = "Compounds.CompoundID = Spectra.CompoundID";
            }
            else if (include0)
            {
                returnVal += " Compounds ";
            }
            else if (include1)
            {
                returnVal += " Spectra ";
            }
            else
            {
                returnVal += " Compounds,Spectra ";
            }

            // The first non-empty condition gets WHERE and the rest AND; null and empty slots are
            // skipped. Mass >= 100.5 and IonMode = ESI give SELECT * FROM  Compounds,Spectra
            // WHERE Mass  >= 100.5 AND IonMode  = 'ESI' AND Compounds.CompoundID =
            // Spectra.CompoundID.
            int hasChanged = 0;
            foreach (string output in conditionStrings)
            {
                if (output != null && output.Length > 0)
                {
                    if (hasChanged == 0)
                    {
                        returnVal += " WHERE " + output;
                        hasChanged++;
                    }
                    else
                    {
                        returnVal += " AND " + output;
                        hasChanged++;
                    }
                }
            }

            return returnVal.ToString();
        }

        /// <summary>
        /// Runs the generated SQL on m_sqlConn without the access check or lazy open of the Query
        /// methods, so a file must be open; then adds alias columns so each result table can be
        /// read by any CDBField name. The first DataSet assigned is replaced by QueryDatabase's
        /// result.
        /// </summary>
        public DataSet QueryLibrary(CDBQuery cdbQuery)
        {
            //
            //  This first builds a sql query string from the given cdbQuery,,
            //  then QueryDatabase() executes it.
            //
            DataSet results = new DataSet();

            string queryString = BuildQueryString(cdbQuery);
            results = QueryDatabase(queryString);
            foreach (DataTable table in results.Tables)
            {
                AddFieldNameColumns(table);
            }

            return results;
        }

        /// <summary>
        /// Callers read the result columns by CDBQuery.CDBField name, and a field has several
        /// names: each name that is no column gets a column showing the column of another name of
        /// the same field.
        /// </summary>
        private static void AddFieldNameColumns(DataTable table)
        {
            // For a name with no column, the inner loop looks for another name with the same enum
            // value that has a real column, one without an expression, and adds an expression
            // column of the same type pointing at it. If names A and B share a value and only A is
            // a column, B is added with expression [A]; requiring an empty expression keeps an
            // alias from pointing at another alias.
            foreach (string name in Enum.GetNames(typeof(CDBQuery.CDBField)))
            {
                if (table.Columns.Contains(name))
                {
                    continue;
                }
                // Enum.Parse turns the name back into its value, so names that share a value
                // compare equal.
                object field = Enum.Parse(typeof(CDBQuery.CDBField), name);
                foreach (string other in Enum.GetNames(typeof(CDBQuery.CDBField)))
                {
                    DataColumn column = table.Columns[other];
                    if (column != null && column.Expression.Length == 0 && Enum.Parse(typeof(CDBQuery.CDBField), other).Equals(field))
                    {
                        // An expression column is computed from its source and cannot be set
                        // directly, so writes must go to the real column.
                        table.Columns.Add(name, column.DataType, "[" + column.ColumnName + "]");
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Reads the Library table on m_sqlConn into a new CDBDataSet built from the current path
        /// and returns its first row, still attached to that set. It needs an open connection but
        /// does not open one; an empty Library table throws IndexOutOfRangeException, which is not
        /// rewrapped.
        /// </summary>
        private CDBDataSet.LibraryRow GetLibrary()
        {
            if (m_AccessAuthenticated == false)
              throw new System.Exception("The application is not authorized to access a compound database");

            if (m_IsOpen == false && m_Database.Length == 0)
            {
                throw new Exception("No database has been specified.");
            }

            // The row's owning set matters later: UpdateLibary builds its adapter from
            // dsLibRow.Table.DataSet.
            CDBDataSet ds = new CDBDataSet(m_Database);


            try
            {
                string lib = "SELECT * FROM Library";

                SqlCeCommand cmd = new SqlCeCommand(lib, m_sqlConn);
                SqlCeDataReader reader = cmd.ExecuteReader();
                ds.Library.Load(reader);
                cmd.Dispose();

                return (CDBDataSet.LibraryRow)ds.Library.Rows[0];

            }
            catch (SqlCeException x)
            {
                // Only engine errors are rewrapped, with the message prefixed by the operation
                // name.
                throw new Exception("GetLibraryInfo failed: " + x.Message);
            }
        }

        /// <summary>
        /// Writes one Library row through a typed adapter on the shared connection, opening the
        /// recorded file first if it is closed; the row must be Modified for an UPDATE to be sent.
        /// </summary>
        private bool UpdateLibary(CDBDataSet.LibraryRow dsLibRow)
        {
            if (m_AccessAuthenticated == false)
                throw new System.Exception("The application is not authorized to access an Agilent compound database.");

            if (m_IsOpen == false)
            {
                OpenDatabaseFile(m_Database);

            }

            CDBDataSetTableAdapters.LibraryTableAdapter adapter = new CDBDataSetTableAdapters.LibraryTableAdapter((CDBDataSet)dsLibRow.Table.DataSet, m_sqlConn);
            adapter.Connection = m_sqlConn;

            // Update returns the number of rows affected; 0, as for a row with no changes, still
            // counts as success, and only a negative count gives false.
            int updateCount = adapter.Update(dsLibRow);

            if (updateCount < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Copies each non-null Library column into a new CDBLibraryInfo; null columns keep that
        /// class's defaults, except LibraryType, which becomes an empty string.
        /// </summary>
        CDBLibraryInfo LibraryRowToInfo(CDBDataSet.LibraryRow library)
        {
            CDBLibraryInfo info = new CDBLibraryInfo();

            if (!library.IsCreationDateTimeNull())
            {
                info.CreationDateTime = library.CreationDateTime;
            }
            if (!library.IsDescriptionNull())
            {
                info.Description = library.Description;
            }
            if (!library.IsLastEditDateTimeNull())
            {
                info.LastEditDateTime = library.LastEditDateTime;
            }
            if (!library.IsLibraryNameNull())
            {
                info.LibraryName = library.LibraryName;
            }
            if (!library.IsLibrarySourceNull())
            {
                info.LibrarySource = library.LibrarySource;
            }
            if (!library.IsLibrarySourceVersionNull())
            {
                info.LibrarySourceVersion = library.LibrarySourceVersion;
            }

            if (library.IsLibraryTypeNull())
            {
                info.LibraryType = "";
            }
            else
            {
                info.LibraryType = library.LibraryType;
            }

            if (!library.IsLibraryVersionMajorNull())
            {
                info.LibraryVersionMajor = library.LibraryVersionMajor;
            }
            if (!library.IsLibraryVersionMinorNull())
            {
                info.LibraryVersionMinor = library.LibraryVersionMinor;
            }
            if (!library.IsMasterNull())
            {
                info.Master = library.Master;
            }

            return info;
        }

        /// <summary>
        /// Closes the shared connection if it is open before the base cleanup runs; m_Database is
        /// left as it was.
        /// </summary>
        protected override void Cleanup()
        {
            if (m_IsOpen == true)
            {
                CloseDatabase();
            }

            // Allow base class to clean up.
            base.Cleanup();
        }

    } // END: CDBData class

} // END namespace
