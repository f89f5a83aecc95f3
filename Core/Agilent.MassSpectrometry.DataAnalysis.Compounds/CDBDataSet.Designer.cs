namespace Agilent.MassSpectrometry.DataAnalysis.Compounds
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlServerCe;
  using System.Globalization;
  using System.IO;

  /// <summary>
  /// The typed half of the compound library data set: the Compounds, Spectra and Library tables
  /// with their rows. The columns come from the layout file DsCompoundDB.xsd (in the
  /// DataSetSchemas folder beside the program); the typed members find their column by name, so
  /// columns a library adds of its own or that a caller renames stay usable.
  /// </summary>
  public partial class CDBDataSet
  {
    private const string LayoutFileName = "DsCompoundDB.xsd";

    private CompoundsDataTable tableCompounds;
    private SpectraDataTable tableSpectra;
    private LibraryDataTable tableLibrary;

    /// <summary>
    /// The columns of each table of the database last read by GetDynamicColumnAdditions.
    /// </summary>
    private Dictionary<string, List<string>> m_DatabaseColumns = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

    private SchemaSerializationMode m_SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;

    /// <summary>
    /// Empty tables with the layout's columns; no relation between them.
    /// </summary>
    public CDBDataSet()
    {
      BeginInit();
      InitClass();
      EndInit();
    }

    /// <summary>
    /// Whether serializing the data set writes its schema (a typed data set may leave it out).
    /// </summary>
    public override SchemaSerializationMode SchemaSerializationMode
    {
      get { return m_SchemaSerializationMode; }
      set { m_SchemaSerializationMode = value; }
    }

    public CompoundsDataTable Compounds
    {
      get { return tableCompounds; }
    }

    public SpectraDataTable Spectra
    {
      get { return tableSpectra; }
    }

    public LibraryDataTable Library
    {
      get { return tableLibrary; }
    }

    /// <summary>
    /// Creates the three typed tables with the columns, keys and identity settings of the layout
    /// file.
    /// </summary>
    private void InitClass()
    {
      DataSetName = "DsCompoundDB";
      Locale = CultureInfo.InvariantCulture;
      string layoutFile = Path.Combine(GetLayoutFilesPath(), LayoutFileName);
      if (!File.Exists(layoutFile))
      {
        layoutFile = @"..\..\DataSetSchemas\DsCompoundDB.xsd";
      }
      DataSet layout = new DataSet();
      layout.ReadXmlSchema(layoutFile);

      tableCompounds = new CompoundsDataTable();
      tableSpectra = new SpectraDataTable();
      tableLibrary = new LibraryDataTable();
      foreach (DataTable table in new DataTable[] { tableCompounds, tableSpectra, tableLibrary })
      {
        table.Merge(layout.Tables[table.TableName], false, MissingSchemaAction.AddWithKey);
        Tables.Add(table);
      }
    }

    /// <summary>
    /// Points the typed table members at the tables the data set holds now.
    /// </summary>
    private void InitCompoundsSpectraLibraryVars()
    {
      tableCompounds = Tables["Compounds"] as CompoundsDataTable ?? tableCompounds;
      tableSpectra = Tables["Spectra"] as SpectraDataTable ?? tableSpectra;
      tableLibrary = Tables["Library"] as LibraryDataTable ?? tableLibrary;
    }

    /// <summary>
    /// The folder of the layout files: DataSetSchemas beside this assembly.
    /// </summary>
    public string GetLayoutFilesPath()
    {
      return Path.Combine(Path.GetDirectoryName(typeof(CDBDataSet).Assembly.Location), "DataSetSchemas");
    }

    /// <summary>
    /// The columns the database's Compounds and Spectra tables hold beyond the layout, each as
    /// CDBCompoundsSchema.ADD_CHARACTER followed by the column name.
    /// </summary>
    public string[] GetDynamicColumnAdditions(string connString, string dbFilePath)
    {
      List<string> additions = new List<string>();
      m_DatabaseColumns.Clear();
      using (SqlCeConnection connection = new SqlCeConnection(connString))
      {
        connection.Open();
        foreach (DataTable table in new DataTable[] { tableCompounds, tableSpectra })
        {
          List<string> columns = new List<string>();
          using (SqlCeCommand command = new SqlCeCommand("SELECT * FROM [" + table.TableName + "] WHERE 1 = 0", connection))
          using (SqlCeDataReader reader = command.ExecuteReader())
          {
            for (int i = 0; i < reader.FieldCount; i++)
            {
              string column = reader.GetName(i);
              columns.Add(column);
              if (!table.Columns.Contains(column) && !additions.Contains(CDBCompoundsSchema.ADD_CHARACTER + column))
              {
                additions.Add(CDBCompoundsSchema.ADD_CHARACTER + column);
              }
            }
          }
          m_DatabaseColumns[table.TableName] = columns;
        }
      }
      return additions.ToArray();
    }

    /// <summary>
    /// The declared type of a column of a database table, empty when the table lacks it.
    /// </summary>
    public string GetColumnVariableType(string connString, string dbFilePath, string tableName, string columnName)
    {
      using (SqlCeConnection connection = new SqlCeConnection(connString))
      {
        connection.Open();
        using (SqlCeCommand command = new SqlCeCommand("SELECT * FROM [" + tableName + "] WHERE 1 = 0", connection))
        using (SqlCeDataReader reader = command.ExecuteReader())
        {
          for (int i = 0; i < reader.FieldCount; i++)
          {
            if (string.Equals(reader.GetName(i), columnName, StringComparison.OrdinalIgnoreCase))
            {
              return reader.GetFieldType(i).Name;
            }
          }
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Whether the database table read by the last GetDynamicColumnAdditions holds the column.
    /// </summary>
    public bool DbFilePresentInTable(string columnName, string tableName)
    {
      List<string> columns;
      return m_DatabaseColumns.TryGetValue(tableName, out columns)
        && columns.Exists(c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// A typed value of a row; DBNull gives the StrongTypingException a typed data set gives.
    /// </summary>
    private static T Value<T>(DataRow row, string column)
    {
      object value = row[column];
      if (value == DBNull.Value)
      {
        throw new StrongTypingException(string.Format(CultureInfo.InvariantCulture,
          "The value for column '{0}' in table '{1}' is DBNull.", column, row.Table.TableName), null);
      }
      return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    public class CompoundsDataTable : TypedTableBase<CompoundsRow>
    {
      public CompoundsDataTable()
      {
        TableName = "Compounds";
      }

      public int Count { get { return Rows.Count; } }
      public CompoundsRow this[int index] { get { return (CompoundsRow)Rows[index]; } }
      public DataColumn CompoundIDColumn { get { return Columns["CompoundID"]; } }
      public DataColumn CompoundNameColumn { get { return Columns["CompoundName"]; } }
      public DataColumn DescriptionColumn { get { return Columns["Description"]; } }
      public DataColumn FormulaColumn { get { return Columns["Formula"]; } }
      public DataColumn MassColumn { get { return Columns["Mass"]; } }
      public DataColumn RetentionTimeColumn { get { return Columns["RetentionTime"]; } }
      public DataColumn CASNumberColumn { get { return Columns["CASNumber"]; } }

      public void AddCompoundsRow(CompoundsRow row)
      {
        Rows.Add(row);
      }

      protected override DataTable CreateInstance()
      {
        return new CompoundsDataTable();
      }

      protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
      {
        return new CompoundsRow(builder);
      }

      protected override Type GetRowType()
      {
        return typeof(CompoundsRow);
      }
    }

    public class SpectraDataTable : TypedTableBase<SpectraRow>
    {
      public SpectraDataTable()
      {
        TableName = "Spectra";
      }

      public int Count { get { return Rows.Count; } }
      public SpectraRow this[int index] { get { return (SpectraRow)Rows[index]; } }
      public DataColumn CompoundIDColumn { get { return Columns["CompoundID"]; } }
      public DataColumn SpectrumIDColumn { get { return Columns["SpectrumID"]; } }

      public void AddSpectraRow(SpectraRow row)
      {
        Rows.Add(row);
      }

      protected override DataTable CreateInstance()
      {
        return new SpectraDataTable();
      }

      protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
      {
        return new SpectraRow(builder);
      }

      protected override Type GetRowType()
      {
        return typeof(SpectraRow);
      }
    }

    public class LibraryDataTable : TypedTableBase<LibraryRow>
    {
      public LibraryDataTable()
      {
        TableName = "Library";
      }

      public int Count { get { return Rows.Count; } }
      public LibraryRow this[int index] { get { return (LibraryRow)Rows[index]; } }

      protected override DataTable CreateInstance()
      {
        return new LibraryDataTable();
      }

      protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
      {
        return new LibraryRow(builder);
      }

      protected override Type GetRowType()
      {
        return typeof(LibraryRow);
      }
    }

    public class CompoundsRow : DataRow
    {
      internal CompoundsRow(DataRowBuilder builder)
        : base(builder)
      {
      }

      public int CompoundID { get { return Value<int>(this, "CompoundID"); } set { this["CompoundID"] = value; } }
      public string CompoundName { get { return Value<string>(this, "CompoundName"); } set { this["CompoundName"] = value; } }
      public string Description { get { return Value<string>(this, "Description"); } set { this["Description"] = value; } }
      public string Formula { get { return Value<string>(this, "Formula"); } set { this["Formula"] = value; } }
      public double Mass { get { return Value<double>(this, "Mass"); } set { this["Mass"] = value; } }
      public double RetentionTime { get { return Value<double>(this, "RetentionTime"); } set { this["RetentionTime"] = value; } }
      public bool Anion { get { return Value<bool>(this, "Anion"); } set { this["Anion"] = value; } }
      public bool Cation { get { return Value<bool>(this, "Cation"); } set { this["Cation"] = value; } }
      public string CASNumber { get { return Value<string>(this, "CASNumber"); } set { this["CASNumber"] = value; } }
      public string HMP_ID { get { return Value<string>(this, "HMP_ID"); } set { this["HMP_ID"] = value; } }
      public string KEGG_ID { get { return Value<string>(this, "KEGG_ID"); } set { this["KEGG_ID"] = value; } }
      public string LMP_ID { get { return Value<string>(this, "LMP_ID"); } set { this["LMP_ID"] = value; } }
      public string METLIN_ID { get { return Value<string>(this, "METLIN_ID"); } set { this["METLIN_ID"] = value; } }
      public string ChemSpider_ID { get { return Value<string>(this, "ChemSpider_ID"); } set { this["ChemSpider_ID"] = value; } }
      public int Agilent_ID { get { return Value<int>(this, "Agilent_ID"); } set { this["Agilent_ID"] = value; } }
      public string MolFile { get { return Value<string>(this, "MolFile"); } set { this["MolFile"] = value; } }
      public string IUPACName { get { return Value<string>(this, "IUPACName"); } set { this["IUPACName"] = value; } }
      public DateTime CreationDateTime { get { return Value<DateTime>(this, "CreationDateTime"); } set { this["CreationDateTime"] = value; } }
      public DateTime LastEditDateTime { get { return Value<DateTime>(this, "LastEditDateTime"); } set { this["LastEditDateTime"] = value; } }
      public DateTime RTUpdatedTime { get { return Value<DateTime>(this, "RTUpdatedTime"); } set { this["RTUpdatedTime"] = value; } }
      public string DBFilePath { get { return Value<string>(this, "DBFilePath"); } set { this["DBFilePath"] = value; } }
      public int NumSpectra { get { return Value<int>(this, "NumSpectra"); } set { this["NumSpectra"] = value; } }

      public bool IsCompoundNameNull() { return IsNull("CompoundName"); }
      public bool IsDescriptionNull() { return IsNull("Description"); }
      public bool IsFormulaNull() { return IsNull("Formula"); }
      /// <summary>Whether the compound has no mass.</summary>
      public bool IsMassSubmittedNull() { return IsNull("Mass"); }
      public bool IsRetentionTimeNull() { return IsNull("RetentionTime"); }
      public bool IsCASNumberNull() { return IsNull("CASNumber"); }
      public bool IsHMP_IDNull() { return IsNull("HMP_ID"); }
      public bool IsKEGG_IDNull() { return IsNull("KEGG_ID"); }
      public bool IsLMP_IDNull() { return IsNull("LMP_ID"); }
      public bool IsMETLIN_IDNull() { return IsNull("METLIN_ID"); }
      public bool IsChemSpider_IDNull() { return IsNull("ChemSpider_ID"); }
      public bool IsAgilent_IDNull() { return IsNull("Agilent_ID"); }
      public bool IsMolFileNull() { return IsNull("MolFile"); }
      public bool IsIUPACNameNull() { return IsNull("IUPACName"); }
      public bool IsRTUpdatedTimeNull() { return IsNull("RTUpdatedTime"); }

      public void SetHMP_IDNull() { this["HMP_ID"] = DBNull.Value; }
      public void SetKEGG_IDNull() { this["KEGG_ID"] = DBNull.Value; }
      public void SetLMP_IDNull() { this["LMP_ID"] = DBNull.Value; }
      public void SetMETLIN_IDNull() { this["METLIN_ID"] = DBNull.Value; }
      public void SetChemSpider_IDNull() { this["ChemSpider_ID"] = DBNull.Value; }
      public void SetAgilent_IDNull() { this["Agilent_ID"] = DBNull.Value; }
      public void SetMolFileNull() { this["MolFile"] = DBNull.Value; }
      public void SetIUPACNameNull() { this["IUPACName"] = DBNull.Value; }
      public void SetLastEditDateTimeNull() { this["LastEditDateTime"] = DBNull.Value; }
    }

    public class SpectraRow : DataRow
    {
      internal SpectraRow(DataRowBuilder builder)
        : base(builder)
      {
      }

      public int SpectrumID { get { return Value<int>(this, "SpectrumID"); } set { this["SpectrumID"] = value; } }
      public int CompoundID { get { return Value<int>(this, "CompoundID"); } set { this["CompoundID"] = value; } }
      public string CompoundName { get { return Value<string>(this, "CompoundName"); } set { this["CompoundName"] = value; } }
      public string MzValues { get { return Value<string>(this, "MzValues"); } set { this["MzValues"] = value; } }
      public string AbundanceValues { get { return Value<string>(this, "AbundanceValues"); } set { this["AbundanceValues"] = value; } }
      public double SelectedMz { get { return Value<double>(this, "SelectedMz"); } set { this["SelectedMz"] = value; } }
      public double LowestMz { get { return Value<double>(this, "LowestMz"); } set { this["LowestMz"] = value; } }
      public double HighestMz { get { return Value<double>(this, "HighestMz"); } set { this["HighestMz"] = value; } }
      public double CollisionEnergy { get { return Value<double>(this, "CollisionEnergy"); } set { this["CollisionEnergy"] = value; } }
      public double Fragmentor { get { return Value<double>(this, "Fragmentor"); } set { this["Fragmentor"] = value; } }
      public string InstrumentType { get { return Value<string>(this, "InstrumentType"); } set { this["InstrumentType"] = value; } }
      public string IonPolarity { get { return Value<string>(this, "IonPolarity"); } set { this["IonPolarity"] = value; } }
      public string IonMode { get { return Value<string>(this, "IonMode"); } set { this["IonMode"] = value; } }
      public int MSLevel { get { return Value<int>(this, "MSLevel"); } set { this["MSLevel"] = value; } }
      public string ScanType { get { return Value<string>(this, "ScanType"); } set { this["ScanType"] = value; } }
      public string Species { get { return Value<string>(this, "Species"); } set { this["Species"] = value; } }
      public DateTime CreationDateTime { get { return Value<DateTime>(this, "CreationDateTime"); } set { this["CreationDateTime"] = value; } }
      public DateTime LastEditDateTime { get { return Value<DateTime>(this, "LastEditDateTime"); } set { this["LastEditDateTime"] = value; } }
      public string DBFilePath { get { return Value<string>(this, "DBFilePath"); } set { this["DBFilePath"] = value; } }

      public bool IsSelectedMzNull() { return IsNull("SelectedMz"); }
      public bool IsCollisionEnergyNull() { return IsNull("CollisionEnergy"); }
      public bool IsFragmentorNull() { return IsNull("Fragmentor"); }
      public bool IsInstrumentTypeNull() { return IsNull("InstrumentType"); }
      public bool IsIonPolarityNull() { return IsNull("IonPolarity"); }
      public bool IsIonModeNull() { return IsNull("IonMode"); }
      public bool IsMSLevelNull() { return IsNull("MSLevel"); }
      public bool IsScanTypeNull() { return IsNull("ScanType"); }
      public bool IsSpeciesNull() { return IsNull("Species"); }
    }

    public class LibraryRow : DataRow
    {
      internal LibraryRow(DataRowBuilder builder)
        : base(builder)
      {
      }

      public string LibraryName { get { return Value<string>(this, "LibraryName"); } set { this["LibraryName"] = value; } }
      public string LibraryType { get { return Value<string>(this, "LibraryType"); } set { this["LibraryType"] = value; } }
      public string Description { get { return Value<string>(this, "Description"); } set { this["Description"] = value; } }
      public string LibrarySource { get { return Value<string>(this, "LibrarySource"); } set { this["LibrarySource"] = value; } }
      public string LibrarySourceVersion { get { return Value<string>(this, "LibrarySourceVersion"); } set { this["LibrarySourceVersion"] = value; } }
      public int LibraryVersionMajor { get { return Value<int>(this, "LibraryVersionMajor"); } set { this["LibraryVersionMajor"] = value; } }
      public int LibraryVersionMinor { get { return Value<int>(this, "LibraryVersionMinor"); } set { this["LibraryVersionMinor"] = value; } }
      public bool Master { get { return Value<bool>(this, "Master"); } set { this["Master"] = value; } }
      public DateTime CreationDateTime { get { return Value<DateTime>(this, "CreationDateTime"); } set { this["CreationDateTime"] = value; } }
      public DateTime LastEditDateTime { get { return Value<DateTime>(this, "LastEditDateTime"); } set { this["LastEditDateTime"] = value; } }

      public bool IsLibraryNameNull() { return IsNull("LibraryName"); }
      public bool IsLibraryTypeNull() { return IsNull("LibraryType"); }
      public bool IsDescriptionNull() { return IsNull("Description"); }
      public bool IsLibrarySourceNull() { return IsNull("LibrarySource"); }
      public bool IsLibrarySourceVersionNull() { return IsNull("LibrarySourceVersion"); }
      public bool IsLibraryVersionMajorNull() { return IsNull("LibraryVersionMajor"); }
      public bool IsLibraryVersionMinorNull() { return IsNull("LibraryVersionMinor"); }
      public bool IsMasterNull() { return IsNull("Master"); }
      public bool IsCreationDateTimeNull() { return IsNull("CreationDateTime"); }
      public bool IsLastEditDateTimeNull() { return IsNull("LastEditDateTime"); }
    }
  }

  /// <summary>
  /// Names of the compound library layout.
  /// </summary>
  public static class CDBCompoundsSchema
  {
    /// <summary>
    /// Marks a dynamic column change that adds the column (any other first character removes
    /// it).
    /// </summary>
    public const string ADD_CHARACTER = "+";
  }

  /// <summary>
  /// Arguments of CDBDataSet.AdapterUpdated.
  /// </summary>
  public class CDBDataSetUpdatedArgs : EventArgs
  {
  }
}
