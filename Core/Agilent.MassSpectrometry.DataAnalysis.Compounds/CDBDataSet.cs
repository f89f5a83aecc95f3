/*
 * Builds a typed compounds and spectra DataSet whose columns come from an XSD layout file plus
 * per-source column changes, and fills it from a SQL Server Compact connection. Both constructors
 * read the layout, give CompoundID and SpectrumID negative auto-increment keys, apply the add or
 * remove entries from GetDynamicColumnAdditions, load the Compounds and Spectra rows whose
 * DBFilePath matches a source, and add the CompoundSpectra relation, all between BeginInit and
 * EndInit. The multi-source constructor first collects source paths with GetAllSourceDBFileNames.
 * GetDynamicAddedColumns and GetDynamicRemovedColumns list flagged columns for schema comparisons.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Compounds
{
  using System;
  using System.Data;
  using System.Xml.Schema;
  using System.Xml.Serialization;

  using System.Globalization;
  using System.Data.SqlServerCe;


  [XmlSchemaProvider("GetTypedDataSetSchema")]
  [Serializable()]
  public partial class CDBDataSet : DataSet
  {
    /// <summary>
    /// Created once by InitializeCompoundsSpectraLibrary; the null test there keeps a second call
    /// from adding another relation.
    /// </summary>
    private DataRelation relationship = null;
    private string DsLayoutFile = "";
    #region AdapterUpdated Event
    public delegate void AdapterUpdatedEventHandler(object sender, CDBDataSetUpdatedArgs e);
    private AdapterUpdatedEventHandler handler = null;
    /// <summary>
    /// Subscribers are kept in the handler field through Delegate.Combine and Delegate.Remove, so
    /// removing a handler that was never added leaves the list unchanged.
    /// </summary>
    public event AdapterUpdatedEventHandler AdapterUpdated
    {
      add
      {
        handler = (AdapterUpdatedEventHandler)Delegate.Combine(handler, value);
      }
      remove
      {
        handler = (AdapterUpdatedEventHandler)Delegate.Remove(handler, value);
      }
    }
    #endregion

    /// <summary>
    /// Links Compounds.CompoundID to Spectra.CompoundID under the name CompoundSpectra;
    /// Relations.Add rejects a second relation with that name, hence the null test.
    /// </summary>
    private void InitializeCompoundsSpectraLibrary()
    {
      if (relationship == null)
      {
        relationship = new DataRelation("CompoundSpectra",
                                            Compounds.CompoundIDColumn,
                                            Spectra.CompoundIDColumn);
        this.Relations.Add(relationship);
      }
    }


    /// <summary>
    /// Collects the distinct DBFilePath values of both database tables that also appear on a
    /// non-deleted row of this set's matching table. The two queries run twice, first counting
    /// matches to size the array and then filling it, so the data must not change between passes; a
    /// path found in both tables is listed twice.
    /// </summary>
    public void GetAllSourceDBFileNames(string connString, out string[] dbFileNames)
    {
      string compoundsQueryString = "Select DISTINCT DBFilePath From Compounds";
      string spectraQueryString = "Select DISTINCT DBFilePath From Spectra";

      SqlCeConnection connection = new SqlCeConnection(connString);
      SqlCeCommand cmd = new SqlCeCommand(compoundsQueryString, connection);

      SqlCeDataReader reader;

      connection.Open();

      reader = cmd.ExecuteReader();
      int dbFiles = 0;
      string fileName;
      // Null paths are skipped, and the inner loop stops at the first matching row, so each
      // distinct path counts once per table.
      while (reader.Read())
      {
        if (!reader.IsDBNull(0))
        {
          fileName = System.Convert.ToString(reader[0], CultureInfo.InvariantCulture);
          foreach (CDBDataSet.CompoundsRow row in this.Compounds.Rows)
          {
            if (row.RowState != DataRowState.Deleted)
            {
              if (row.DBFilePath.Equals(fileName))
              {
                dbFiles++;
                break;
              }
            }
          }
        }
      }

      cmd.CommandText = spectraQueryString;
      reader = cmd.ExecuteReader();
      while (reader.Read())
      {
        if (!reader.IsDBNull(0))
        {
          fileName = (string)reader[0];
          foreach (CDBDataSet.SpectraRow row in this.Spectra.Rows)
          {
            if (row.RowState != DataRowState.Deleted)
            {
              if (row.DBFilePath.Equals(fileName))
              {
                dbFiles++;
                break;
              }
            }
          }
        }
      }

      reader.Close();
      cmd.Dispose();
      connection.Dispose();

      // The size from the first pass must equal the matches of the second, or the fill below
      // writes past the end of the array.
      dbFileNames = new string[dbFiles];
      int fileNum = 0;

      connection = new SqlCeConnection(connString);
      cmd = new SqlCeCommand(compoundsQueryString, connection);

      connection.Open();

      reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
      while (reader.Read())
      {
        if (!reader.IsDBNull(0))
        {

          fileName = ((string)reader[0]);
          foreach (CDBDataSet.CompoundsRow row in this.Compounds.Rows)
          {

            if (row.RowState != DataRowState.Deleted)
            {
              if (row.DBFilePath.Equals(fileName))
              {
                dbFileNames[fileNum++] = fileName;
                break;
              }
            }
          }
        }
      }

      cmd.CommandText = spectraQueryString;
      reader = cmd.ExecuteReader();
      while (reader.Read())
      {
        if (!reader.IsDBNull(0))
        {
          fileName = System.Convert.ToString(reader[0], CultureInfo.InvariantCulture);
          foreach (CDBDataSet.SpectraRow row in this.Spectra.Rows)
          {
            if (row.RowState != DataRowState.Deleted)
            {
              if (row.DBFilePath.Equals(fileName))
              {
                dbFileNames[fileNum++] = fileName;
                break;
              }
            }
          }
        }
      }

      reader.Close();
      cmd.Dispose();
      connection.Dispose();
    }

    /// <summary>
    /// The schema must be read before the key settings and dynamic columns are applied, and the
    /// columns must be in place before rows are loaded.
    /// </summary>
    public CDBDataSet(string connString)
    {
      // assign dataset schema.  This escapes the edit source
      string[] dbFilenames;
      InitClass();
      BeginInit();
      this.EnforceConstraints = false;
      
      this.GetAllSourceDBFileNames(connString, out dbFilenames);
      
      // The layout file is looked for in the layout folder first, then at a path relative to the
      // current directory; ReadXmlSchema fails if neither holds it.
      DsLayoutFile = System.IO.Path.Combine(this.GetLayoutFilesPath(), "DsCompoundDB.xsd");
      if ( System.IO.File.Exists(DsLayoutFile) == false)
        DsLayoutFile = @"..\..\DataSetSchemas\DsCompoundDB.xsd";
      // ExcludeSchema leaves the schema out when this set is serialized.
      SchemaSerializationMode = System.Data.SchemaSerializationMode.ExcludeSchema;
      ReadXmlSchema(DsLayoutFile);

      foreach (DataTable dt in Tables)
      {
        // New rows get -1, -2 and so on, which keeps their temporary keys negative until CDBData's
        // update methods replace them with the keys the database assigns.
        if (dt.TableName.ToUpper(CultureInfo.CurrentUICulture).Equals("COMPOUNDS"))
        {
          dt.Columns["CompoundID"].AutoIncrement = true;
          dt.Columns["CompoundID"].AutoIncrementSeed = -1;
          dt.Columns["CompoundID"].AutoIncrementStep = -1;
        }
        if (dt.TableName.ToUpper(CultureInfo.CurrentUICulture).Equals("SPECTRA"))
        {
          dt.Columns["SpectrumID"].AutoIncrement = true;
          dt.Columns["SpectrumID"].AutoIncrementSeed = -1;
          dt.Columns["SpectrumID"].AutoIncrementStep = -1;
        }

      }
      // Now add DB specific dynamic columns to the dataset then call read xml, but don't
      //  infer schema b/c rows will throw exceptions for having too many columns
      string[] dynamicColumns;

      SqlCeConnection connection;
      foreach (string dbFilePath in dbFilenames)
      {
        dynamicColumns = GetDynamicColumnAdditions(connString, dbFilePath);

        foreach (string opperationAndColumn in dynamicColumns)
        {
          // Each entry is one marker character followed by the column name; an entry starting with
          // CDBCompoundsSchema.ADD_CHARACTER adds the column and any other entry removes it.
          bool addColumn = opperationAndColumn.Substring(0, 1).Equals(CDBCompoundsSchema.ADD_CHARACTER);
          string strColumnName = opperationAndColumn.Substring(1);

          string compoundType = GetColumnVariableType(connString, dbFilePath, "Compounds", strColumnName);
          string spectraType = GetColumnVariableType(connString, dbFilePath, "Spectra", strColumnName);


          if (addColumn)
          {
            string columnName = strColumnName;
            if (DbFilePresentInTable(columnName.Trim(), "Compounds") && !Tables["Compounds"].Columns.Contains(columnName))
            {
              try
              {
                // Dynamic columns are always typed as string, whatever type the database column
                // has. A name that already exists is skipped, and any add failure is rewrapped
                // below.
                Tables["Compounds"].Columns.Add(new DataColumn(columnName, typeof(string)));
              }
              catch (System.Exception x)
              {
                string strMsg;
                strMsg = string.Format ("Unable to insert column {0}\n{1}", columnName, x.Message);
                throw new System.Exception(strMsg);
              }
            }

            if (DbFilePresentInTable(columnName.Trim(), "Spectra") && !Tables["Spectra"].Columns.Contains(columnName))
            {
              try
              {
                Tables["Spectra"].Columns.Add(new DataColumn(columnName, typeof(string)));
              }
              catch (System.Exception x)
              {
                string strMsg;
                strMsg = string.Format ("Unable to insert column {0}\n{1}", columnName, x.Message);
                throw new System.Exception(strMsg);
              }
            }
          }
          else
          {
            string columnName = strColumnName;
            if (Compounds.Columns.Contains(columnName))
            {

              // Removing a name absent from both tables does nothing, since each removal is
              // guarded by Contains.
              Compounds.Columns.Remove(columnName);
            }
            if (Spectra.Columns.Contains(columnName))
            {
              Spectra.Columns.Remove(opperationAndColumn.Substring(1));
            }
          }
        } //end of for each (string column in dynamicColumns)


        // Read the schema and XML *************

        connection = new SqlCeConnection(connString);


        // The row count is checked first so Load runs only when the source has rows; DBFilePath is
        // passed as a parameter, not spliced into the SQL text.
        SqlCeCommand command = new SqlCeCommand("Select Count(*) from Compounds" + " where DBFilePath=@dbFilePath", connection);
        command.Parameters.AddWithValue("@dbFilePath", dbFilePath);

        connection.Open();
        if ((int)command.ExecuteScalar() > 0)
        {
          command.CommandText = "select * from Compounds" + " where DBFilePath=@dbFilePath";
          SqlCeDataReader r = command.ExecuteReader();
          this.Compounds.Load(r);
          r.Close();
        }


        // The same command and its @dbFilePath parameter are reused for the Spectra count and
        // load.
        command.CommandText = "Select Count(*) from Spectra" + " where DBFilePath=@dbFilePath";
        if ((int)command.ExecuteScalar() > 0)
        {
          command.CommandText = "Select * from Spectra" + " where DBFilePath=@dbFilePath";
          SqlCeDataReader r = command.ExecuteReader();
          this.Spectra.Load(r);
          r.Close();

        }
        // Each source path gets its own connection, closed and disposed before the next path.
        connection.Close();
        command.Dispose();
        connection.Dispose();
      }

      //Initialize detail relationship instance for DataSet
      InitializeCompoundsSpectraLibrary();

      EndInit();
    }

    /// <summary>
    /// Loads a single source file. As in the multi-file constructor, a column is added to each
    /// table only if that table does not already contain it, so a repeated name is skipped instead
    /// of throwing.
    /// </summary>
    public CDBDataSet(string connString, string databaseFile)
    {
      // assign dataset schema.  This escapes the edit source
      InitClass();
      // Unlike the multi-source constructor, this loads one file's rows, adds each added column to
      // both tables without asking which table the source uses, and keeps the default schema
      // serialization mode.
      BeginInit();
      this.EnforceConstraints = false;

      DsLayoutFile = System.IO.Path.Combine(this.GetLayoutFilesPath(), "DsCompoundDB.xsd");
      if (System.IO.File.Exists(DsLayoutFile) == false)
      {
        DsLayoutFile = @"..\..\DataSetSchemas\DsCompoundDB.xsd";
      }
      ReadXmlSchema(DsLayoutFile);

      foreach (DataTable dt in Tables)
      {
        if (dt.TableName.ToUpper(CultureInfo.CurrentUICulture).Equals("COMPOUNDS"))
        {
          dt.Columns["CompoundID"].AutoIncrement = true;
          dt.Columns["CompoundID"].AutoIncrementSeed = -1;
          dt.Columns["CompoundID"].AutoIncrementStep = -1;
        }
        if (dt.TableName.ToUpper(CultureInfo.CurrentUICulture).Equals("SPECTRA"))
        {
          dt.Columns["SpectrumID"].AutoIncrement = true;
          dt.Columns["SpectrumID"].AutoIncrementSeed = -1;
          dt.Columns["SpectrumID"].AutoIncrementStep = -1;
        }

      }
      // Now add DB specific dynamic columns to the dataset then call read xml, but don't
      //  infer schema b/c rows will throw exceptions for having too many columns
      string[] dynamicColumns = GetDynamicColumnAdditions(connString, databaseFile);

      foreach (string opperationAndColumn in dynamicColumns)
      {
        bool addColumn = opperationAndColumn.Substring(0, 1).Equals(CDBCompoundsSchema.ADD_CHARACTER);

        if (addColumn)
        {
          string columnName = opperationAndColumn.Substring(1);
          if (!Compounds.Columns.Contains(columnName))
          {
            try
            {
              Compounds.Columns.Add(new DataColumn(columnName, typeof(string)));
            }
            catch (System.Exception x)
            {
              string strMsg;
              strMsg = string.Format("Unable to insert column {0}\n{1}", columnName, x.Message);
              throw new System.Exception(strMsg);
            }
          }
          if (!Spectra.Columns.Contains(columnName))
          {
            try
            {
              Spectra.Columns.Add(new DataColumn(columnName, typeof(string)));
            }
            catch (System.Exception x)
            {
              string strMsg;
              strMsg = string.Format("Unable to insert column {0}\n{1}", columnName, x.Message);
              throw new System.Exception(strMsg);
            }
          }

        }
        else
        {
          string columnName = opperationAndColumn.Substring(1);
          if (Compounds.Columns.Contains(columnName))
          {
            Compounds.Columns.Remove(columnName);
          }
          if (Spectra.Columns.Contains(columnName))
          {
            Spectra.Columns.Remove(opperationAndColumn.Substring(1));
          }
        }
      } //end of for each (string column in dynamicColumns)

      // Read the schema and XML *************

      SqlCeConnection connection = new SqlCeConnection(connString);


      // Rows are loaded only for databaseFile, matched through the parameterized DBFilePath
      // filter.
      SqlCeCommand command = new SqlCeCommand("Select Count(*) from Compounds" + " where DBFilePath=@dbFilePath", connection);
      command.Parameters.AddWithValue("@dbFilePath", databaseFile);

      connection.Open();
      if ((int)command.ExecuteScalar() > 0)
      {
        command.CommandText = "select * from Compounds" + " where DBFilePath=@dbFilePath";
        SqlCeDataReader r = command.ExecuteReader();
        Compounds.Load(r);
        r.Close();
      }


      command.CommandText = "Select Count(*) from Spectra" + " where DBFilePath=@dbFilePath";
      if ((int)command.ExecuteScalar() > 0)
      {
        command.CommandText = "Select * from Spectra" + " where DBFilePath=@dbFilePath";
        SqlCeDataReader r = command.ExecuteReader();
        this.Spectra.Load(r);
        r.Close();

      }
      connection.Close();
      command.Dispose();
      connection.Dispose();

      //Initialize detail relationship instance for DataSet
      InitializeCompoundsSpectraLibrary();

      EndInit();
    }

    public void InitVars()
    {
      InitCompoundsSpectraLibraryVars();
    }

    /// <summary>
    /// Reads only the table passed in and returns its columns whose extended properties contain the
    /// key dynamicAdded, in column order; a table without such columns gives an empty list.
    /// </summary>
    public System.Collections.Generic.List<DataColumn> GetDynamicAddedColumns(DataTable table)
    {
      System.Collections.Generic.List<DataColumn> added = new System.Collections.Generic.List<DataColumn>();
      foreach (DataColumn column in table.Columns)
      {
        if (column.ExtendedProperties.ContainsKey("dynamicAdded"))
        {
            added.Add(column);
        }
      }
      return added;
    }

    /// <summary>
    /// Same scan for the dynamicRemoved key, giving an empty list when no column carries it.
    /// </summary>
    public System.Collections.Generic.List<DataColumn> GetDynamicRemovedColumns(DataTable table)
    {
      System.Collections.Generic.List<DataColumn> removed = new System.Collections.Generic.List<DataColumn>();
      foreach (DataColumn column in table.Columns)
      {
        if (column.ExtendedProperties.ContainsKey("dynamicRemoved"))
        {
            removed.Add(column);
        }
      }
      return removed;
    }
  }
}
