/*
 * Loads a comma-separated compound list into memory and answers formula, mass, and
 * mass-plus-retention-time searches against it, returning each result as a DataSet. OpenDatabase
 * must run first. It reads optional '#' lines, taking a version string from one of them, and maps
 * the header cells to ResultAttribute values through a table of accepted aliases. It then turns
 * every following line into a CsvRowData through AddRow. The header mapping in m_headerColumns is
 * positional, so cell i of each data line is read as attribute m_headerColumns[i]. Searches filter
 * the cached rows by radical mode and value, and CreateEmptyDataSet plus FillDataSet copy the
 * matches into a one-table DataSet whose columns come from lazily built static attribute
 * definitions, which also back the IResultAttributeDefinitions members.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Each instance holds the rows of one opened file. OpenDatabase and the name, version and
    /// search members throw InvalidOperationException once the object is disposed, and the name,
    /// version and search members also throw until OpenDatabase has fully succeeded.
    /// </summary>
    public class CsvCpdDbAccessor : DisposableBase, ICpdDbAccessor, IResultAttributeDefinitions, ICloneable
    {
        #region Field Definitions

        /// <summary>
        /// Shared cache of attribute definitions, filled on first use by InitializeAttributesHelper
        /// and then reused by every instance.
        /// </summary>
        private static AttributeDefinitions m_s_attrs;

        /// <summary>
        /// Set only at the very end of a successful OpenDatabase, after every row was parsed and no
        /// bad formula was found; CheckForOpenFile gates the queries on it.
        /// </summary>
        private bool m_fileOpened;

        /// <summary>
        /// Starts with Id true and every alias-mapped attribute false; OpenDatabase then sets the
        /// entry for each header's attribute to true, including the (ResultAttribute)0 entry when a
        /// header matches no alias.
        /// </summary>
        private Dictionary<ResultAttribute, bool> m_contentsDictionary;
        /// <summary>
        /// Every data line of the file in file order; AddRow appends and numbers them, and all
        /// searches scan this list.
        /// </summary>
        private List<CsvRowData> m_CsvRows;

        // This will keep track of the headers
        private string m_dbName;
        /// <summary>
        /// Text after the '# Version:' prefix, kept with its leading space; stays null when the
        /// file has no such line.
        /// </summary>
        private string m_dbVersion;
        /// <summary>
        /// One entry per header cell in column order, so index i lines up with cell i of every data
        /// line; unknown or repeated headers hold (ResultAttribute)0 to keep that alignment.
        /// </summary>
        private List<ResultAttribute> m_headerColumns;
        private string m_noString = string.Empty;
        /// <summary>
        /// Distinct formulas that failed validation while rows were added, stored after any '+' or
        /// '-' was stripped; OpenDatabase clears it before reading rows and throws if it is
        /// non-empty afterwards.
        /// </summary>
        private List<string> m_badFormulas;
        /// <summary>
        /// Number of cells in the header line, taken before the cells are trimmed.
        /// </summary>
        private int m_MaxColumns;

        // 2D Array that represents all suported columns (each inner array represents different choices for the same column)
        // Take into account that m_resultAttributes and m_arrayExtendedColumns should order the same way
        // m_arrayExtendedColumns[0] represents Formula, and m_resultAttribute[0] represents ca
        private string[][] m_arrayExtendedColumns = new string[][] { new string[] { "Formula" },
                                                                                        new string[] { "Retention Time", "RT" },
                                                                                        new string[] { "Mass" },
                                                                                        new string[] { "Compound name", "Compound", "Cpd", "Name" },
                                                                                        new string[] { "Description", "Notes", "Comments" }, 
                                                                                        new string[] { "CasId", "CAS" },
                                                                                        new string[] { "KeggId", "KEGG" },
                                                                                        new string[] { "LipidId", "LMP" },
                                                                                        new string[] { "HmpId", "HMP" },
                                                                                        new string[] { "Swiss-Prot ID", "SwissProtId", "Swiss-Prot" },
                                                                                        new string[] { "Structure" },
                                                                                        new string[] { "Location", "Seq Loc" },
                                                                                        new string[] { "Sequence" },
                                                                                        new string[] { "Sequence Name" },
                                                                                        new string[] { "Sequence Type" },
                                                                                        new string[] { "Modifications", "Mods" },
                                                                                        new string[] { "Links" },
                                                                                        new string[] { "Reagent", "Enzyme" },
                                                                                        new string[] { "Predicted Modifications", "Pred Mods" } };

        // Works with m_arrayExtendedColumns to have the result attributes mapped by position
        private ResultAttribute[] m_resultAttributes = new ResultAttribute[] { ResultAttribute.Formula,
                                                                                              ResultAttribute.RetentionTime,
                                                                                              ResultAttribute.AccurateMass,
                                                                                              ResultAttribute.DisplayName,
                                                                                              ResultAttribute.Description,
                                                                                              ResultAttribute.CasId,
                                                                                              ResultAttribute.KeggId,
                                                                                              ResultAttribute.LipidId,
                                                                                              ResultAttribute.HmpId,
                                                                                              ResultAttribute.SwissProtId,
                                                                                              ResultAttribute.Structure,
                                                                                              ResultAttribute.Location,
                                                                                              ResultAttribute.Sequence,
                                                                                              ResultAttribute.SequenceName,
                                                                                              ResultAttribute.SequenceType,
                                                                                              ResultAttribute.Modifications,
                                                                                              ResultAttribute.Links,
                                                                                              ResultAttribute.DigestEnzyme,
                                                                                              ResultAttribute.PredictedModifications };

        /// <summary>
        /// Every access goes through InitializeAttributesHelper, so the definitions are built on
        /// first use; CreateEmptyDataSet and FillDataSet both enumerate this dictionary and
        /// therefore see the same attributes in the same order.
        /// </summary>
        private static Dictionary<ResultAttribute, ResultAttributeInfo> AttributesDictionary
        {
            get
            {
                return InitializeAttributesHelper().Dictionary;
            }
        }

        /// <summary>
        /// Exposes the same cached definitions through the interface; every explicit
        /// IResultAttributeDefinitions member below except NextLevel forwards to it.
        /// </summary>
        private static IResultAttributeDefinitions m_s_AttributesInterface
        {
            get
            {
                return InitializeAttributesHelper();
            }
        }

        /// <summary>
        /// Builds the definitions once and caches them in m_s_attrs, so later calls return the same
        /// object. It registers 20 attributes: Id as int, AccurateMass and RetentionTime as double,
        /// and the other 17 as string, with RetentionTime tagged DataValueType.Time and
        /// AccurateMass DataValueType.Double.
        /// </summary>
        private static AttributeDefinitions InitializeAttributesHelper()
        {
            if (m_s_attrs != null) 
            {
                return m_s_attrs;
            }

            m_s_attrs = new AttributeDefinitions("CsvCpdDbAccessor");

            // Id is never read from the file, because AddRow numbers the rows, but it still needs
            // a definition so the results table gets an Id column.
            m_s_attrs.Add(ResultAttribute.Id,
                                  typeof(int),
                                  DataValueType.None,
                                  false,
                                  false);

            m_s_attrs.Add(ResultAttribute.AccurateMass,
                                  typeof(double),
                                  DataValueType.Double,
                                  false,
                                  false);


            m_s_attrs.Add(ResultAttribute.DisplayName,
                                  typeof(string),
                                  DataValueType.None,
                                  false,
                                  false);

            m_s_attrs.Add(ResultAttribute.Formula,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.RetentionTime,
                                 typeof(double),
                                 DataValueType.Time,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.Description,
                                  typeof(string),
                                  DataValueType.None,
                                  false,
                                  false);

            m_s_attrs.Add(ResultAttribute.CasId,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.KeggId,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.LipidId,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.HmpId,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.SwissProtId,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.Structure,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.Location,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.Sequence,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.SequenceName,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.SequenceType,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.Modifications,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.Links,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.DigestEnzyme,
                                 typeof(string),
                                 DataValueType.None,
                                 false,
                                 false);

            m_s_attrs.Add(ResultAttribute.PredictedModifications,
                                  typeof(string),
                                  DataValueType.None,
                                  false,
                                  false);

            return m_s_attrs;
        }

        #endregion Field Definitions

        #region Constructor

        /// <summary>
        /// Only prepares empty caches; nothing is read until OpenDatabase is called.
        /// </summary>
        public CsvCpdDbAccessor()
        {
            m_fileOpened = false;
            m_headerColumns = new List<ResultAttribute>();
            m_badFormulas = new List<string>();
            m_contentsDictionary = new Dictionary<ResultAttribute, bool>();

            // Id is always available because AddRow numbers every row, so it starts flagged true.
            m_contentsDictionary.Add(ResultAttribute.Id, true);

            // The alias-mapped attributes start as absent until a matching header is seen; the
            // list holds no duplicates and no Id, so each Add here succeeds.
            foreach (ResultAttribute rAtt in m_resultAttributes)
            {
                m_contentsDictionary.Add(rAtt, false);
            }

            m_CsvRows = new List<CsvRowData>();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Readable only after OpenDatabase succeeded; the name is the file name without its
        /// directory.
        /// </summary>
        string ICpdDbAccessor.DatabaseName
        {
            get 
            {
                CheckForOpOnDisposedObject();

                CheckForOpenFile();

                return m_dbName;
            }
        }

        string ICpdDbAccessor.DatabaseVersion
        {
            get
            {
                CheckForOpOnDisposedObject();

                CheckForOpenFile();

                return m_dbVersion;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Returns true once the file is loaded. Validation, I/O, parse and bad-formula problems
        /// surface as exceptions rather than as a false result, since IsCsvDbFileValid throws
        /// instead of returning false and both catch blocks rethrow.
        /// </summary>
        bool ICpdDbAccessor.OpenDatabase(string fullPath)
        {
            bool bSuccess = false;
            string line = "";
            string savedLine = "";

            try
            {
                CheckForOpOnDisposedObject();

                if (!IsCsvDbFileValid(fullPath))
                {
                    return bSuccess;
                }

                // FileShare.Read lets other readers open the file while it is being loaded.
                using (FileStream fs = File.Open(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        //Look for versioning
                        while (sr.Peek() >= 0)   //sr.Peek() return a -1 when there is no data read
                        {
                            line = sr.ReadLine();      //We'll want access to the current line as well (our look ahead line), this is why we will store previous line in its a header
                            // A blank line clears any pending '#' line, so a '#' line followed by
                            // a blank line is not used as the header.
                            if (line == string.Empty)
                            {
                                savedLine = line;
                            }
                            else
                            {
                                if (line[0] != '#')               //If we do not have a "#" as the first char, we already read in headers
                                {
                                    break;
                                }
                                else                              //If Version information is in the header
                                {
                                    // Each '#' line becomes the candidate header and a later '#'
                                    // line replaces it; the version line clears it again.
                                    savedLine = line;             //The version info must be removed
                                    bool foundVersion = false;

                                    if (!foundVersion)
                                    {
                                        // '# Version:' is exactly 10 characters, so Substring(10)
                                        // keeps everything after the colon; for example, '#
                                        // Version: abc' gives ' abc'.
                                        if (line.StartsWith("# Version:", StringComparison.InvariantCulture))
                                        {
                                            this.m_dbVersion = line.Substring(10);
                                            foundVersion = true;
                                            savedLine = string.Empty;
                                        }
                                    }
                                }
                            }
                        }


                        string[] columnArray = null;

                        // Three layouts are handled. With '# Version: x', then 'Formula,Mass',
                        // then data, savedLine is empty, so the else branch takes 'Formula,Mass'
                        // as headers and moves line to the first data row. With '#Formula,Mass'
                        // then data, savedLine is that '#' line and line already holds the first
                        // data row.
                        if (savedLine != "")
                        {
                            //There Ignore the first char
                            //This assumes a ''# ' format for starting the line

                            savedLine = savedLine.Substring(1);
                            // Substring(1) drops only the '#', so '# Formula,Mass' parses to '
                            // Formula' and 'Mass'; the Trim loop below removes that leading space.
                            columnArray = CoreUtilities.ParseCsvString(savedLine);

                            //Added logic to detect if there is an empty line after the #, this must be ignored in the parsing and header generation
                            //Retreive the headers
                            if (columnArray[0] == "")
                            {
                                // An empty first cell means the '#' line carried no headers, so
                                // the first non-'#' line, already held in line, becomes the header
                                // line and line moves on to the first data row.
                                savedLine = line;
                                line = sr.ReadLine();
                            }
                        }
                        else
                        {
                            //No '#' header line was found, so the current line holds the headers
                            savedLine = line;
                            line = sr.ReadLine();
                        }
                        // Parsed again because savedLine may have been replaced since the earlier
                        // parse.
                        columnArray = CoreUtilities.ParseCsvString(savedLine);
                        m_MaxColumns = columnArray.GetLength(0);
                        
                        // Trimming must come before GetTableHeaders, whose alias comparison
                        // ignores only case, so ' RT' would not match 'RT'.
                        for (int i = 0; i < columnArray.GetLength(0); i++)
                        {
                            //Trimming all the columns from any space left or right
                            columnArray[i] = columnArray[i].Trim();
                        }

                        // This will get headers and save the positions
                        GetTableHeaders(columnArray);

                        // Repeated headers set the same entry again, and headers that match no
                        // alias set the (ResultAttribute)0 entry.
                        for (int count = 0; count < columnArray.GetLength(0); count++)
                        {
                            m_contentsDictionary[GetResultAttribute(columnArray[count])] = true;
                        }

                        // Now we start reading rows and saving them in a list
                        m_badFormulas.Clear();

                        // The first data line is already in line when the loop starts. With data
                        // lines D1 and D2, D1 is added and D2 is read; Peek then returns -1 and
                        // the loop ends with D2 still unadded, so the check below adds it. With
                        // only D1, ReadLine returns null after it and the null check skips the
                        // extra add.
                        do
                        {
                            columnArray = CoreUtilities.ParseCsvString(line);

                            // Adding all the rows (they all come comma separated)
                            AddRow(columnArray);

                            line = sr.ReadLine();

                        } while (sr.Peek() >= 0);

                        if (line != null)
                        {
                            columnArray = CoreUtilities.ParseCsvString(line);

                            // Adding all the rows (they all come comma separated)
                            AddRow(columnArray);
                        }

                        // Bubbling up a badFormulas error if that applies
                        if (m_badFormulas.Count > 0)
                        {
                            // Every distinct bad formula is listed, one per line, in the order
                            // first met; the whole file has been read by now, so the message
                            // covers all of them.
                            string badFormulas = "";

                            foreach (string badFormula in m_badFormulas)
                            {
                                badFormulas = badFormulas + badFormula + "\r\n";
                            }

                            UserMessage um = new UserMessage(0, string.Empty, ProgramModule.VendorFileDataAccess, CoreDBSearchMessages.Msg_CSVHasInvalidFormulas);
                            um.SetDetails(Resources.Invalid_Formulas_Include + "\r\n" + badFormulas);
                            // Thrown before m_fileOpened is set, so queries keep failing
                            // CheckForOpenFile even though the rows are already cached.
                            throw new MSDAApplicationException(um);
                        }

                        // Flagging the file as valid and being able to query
                        m_dbName = Path.GetFileName(fullPath);
                        // Reached only after every row parsed and no bad formula was found.
                        m_fileOpened = true;
                        bSuccess = true;
                    }
                }
            }
            catch (IOException)
            {
                throw;            // let outer function decide what to display to user
            }
            catch (Exception)
            {
                throw;      // let outer function decide what to display to user
            }

            return bSuccess;
        }

        /// <summary>
        /// Exact formula search. Each row whose radical mode shares a flag with dbFilter has its
        /// stored formula parsed into a Molecule and compared with the parsed query through
        /// Molecule.Equals. Stored formulas have their '+' or '-' removed, so a query of C2H5O
        /// finds a row written as C2H5O+ when dbFilter includes PosRadical.
        /// </summary>
        DataSet ICpdDbAccessor.SearchByFormula(RadicalSearchMode dbFilter, string formulaToMatch)
        {
            CheckForOpOnDisposedObject();

            CheckForOpenFile();

            DataSet dsOut = CreateEmptyDataSet();

            List<CsvRowData> matchList = new List<CsvRowData>();

            try
            {
                Molecule dbMol = null;
                Molecule formulaToMatchMol = null;

                foreach (CsvRowData row in m_CsvRows)
                {
                    // Making sure that we read only the rows that match the desired radical type
                    if ((row.RadicalSearchMode & dbFilter) != ((RadicalSearchMode)0))
                    {
                        // Parsing the formula into a molecule
                        dbMol = Molecule.Parse(row.Formula);
                        // The query is parsed again for every row that passes the filter, although
                        // the result is the same for each row.
                        formulaToMatchMol = Molecule.Parse(formulaToMatch);

                        // looking for matches
                        if (dbMol.Equals(formulaToMatchMol))
                        {
                            matchList.Add(row);
                        }
                    }
                }

                // Populating the dataset with values
                FillDataSet(dsOut, matchList);
            }
            finally
            {
                // Clearing here leaves the results intact, because FillDataSet has already copied
                // the row values into DataRows.
                if (matchList != null)
                {
                    matchList.Clear();
                }
            }

            return dsOut;
        }

        /// <summary>
        /// Returns every row that passes the radical filter and whose mass lies within massToMatch
        /// plus or minus massTolerance, both ends included.
        /// </summary>
        DataSet ICpdDbAccessor.SearchByMass(RadicalSearchMode dbFilter, double massToMatch, double massTolerance)
        {
            CheckForOpOnDisposedObject();

            CheckForOpenFile();

            GetMatchListByMass(dbFilter, massToMatch, massTolerance, out List<CsvRowData> matchList);

            DataSet dsOut = CreateEmptyDataSet();

            // Populating the dataset with values
            FillDataSet(dsOut, matchList);
                       
            return dsOut;
        }

        /// <summary>
        /// The mass match runs first, then the retention-time filter removes entries from that same
        /// list, so only rows passing both tests reach the DataSet.
        /// </summary>
        DataSet ICpdDbAccessor.SearchByMassAndTime(
           RadicalSearchMode         dbFilter,
           double                    massToMatch,
           double                    massTolerance,
           bool                      allowEntriesWithoutTimes,
           double                    retentionTimeToMatch,
           double                    retentionTimeTolerance)
        {
            CheckForOpOnDisposedObject();

            CheckForOpenFile();

            GetMatchListByMass(dbFilter, massToMatch, massTolerance, out List<CsvRowData> matchList);
            
            ExcludeMismatchingRTEntries(allowEntriesWithoutTimes, retentionTimeToMatch, retentionTimeTolerance, matchList);

            DataSet dsOut = CreateEmptyDataSet();

            // Populating the dataset with values
            FillDataSet(dsOut, matchList);

            return dsOut;
        }

        DataSet ICpdDbAccessor.GetAllDBEntries()
        {
            CheckForOpOnDisposedObject();

            CheckForOpenFile();

            List<CsvRowData> matchList = new List<CsvRowData>();

            // The mask combines the three modes GetDBColumnType can assign, and every row whose
            // mode overlaps it is returned in file order.
            RadicalSearchMode dbFilter = RadicalSearchMode.EvenElectron | RadicalSearchMode.NegRadical | RadicalSearchMode.PosRadical;

            foreach (CsvRowData res in m_CsvRows)
            {
                if ((res.RadicalSearchMode & dbFilter) != ((RadicalSearchMode)0))
                {
                    matchList.Add(res);
                }
            }

            DataSet dsOut = CreateEmptyDataSet();

            // Populating the dataset with values
            FillDataSet(dsOut, matchList);

            return dsOut;
        }

        // Not implemented for the moment
        List<LibSpectrumInfo> ICpdDbAccessor.SearchSpectrumByID(int Id)
        {
            return new List<LibSpectrumInfo>();
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Only forwards to the base cleanup; the row cache and header lists are not cleared here.
        /// </summary>
        protected override void Cleanup()
        {
            base.Cleanup();
        }

        #endregion Protected Methods
        #region Private Methods

        #region Error Checking

        /// <summary>
        /// Called at the start of OpenDatabase, of the name and version getters, and of every
        /// search except SearchSpectrumByID.
        /// </summary>
        private void CheckForOpOnDisposedObject()
        {
            if (this.Disposed)
            {
                throw new InvalidOperationException("Attempt to use an object after it was disposed.");
            }
        }

        /// <summary>
        /// m_fileOpened is set only by a fully successful OpenDatabase.
        /// </summary>
        private void CheckForOpenFile()
        {
            if (!m_fileOpened)
            {
                throw new InvalidOperationException("Must open a database before checking ColumnName.");
            }
        }

        #endregion Error Checking
        #region Filling Dataset from Database Queries
        
        /// <summary>
        /// Creates an empty table based on the defined attribute schema
        /// </summary>
        /// <returns></returns>
        private DataSet CreateEmptyDataSet()
        {
            // Setting up the main DataSet that will hold all returned values
            DataSet dsOut = new DataSet();
            // The locale set on the DataSet and its table governs string comparison and sorting
            // inside them.
            dsOut.Locale = CultureInfo.CurrentUICulture;

            // Main table within the dataset where we briefly stuff all values after we return from the database
            DataTable tblCombinedTbls = new DataTable("SearchResults");
            tblCombinedTbls.Locale = CultureInfo.CurrentUICulture;

            dsOut.Tables.Add(tblCombinedTbls);

            // Looping through the possible attributes
            foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> kvp in AttributesDictionary)
            {
                ResultAttribute resAttr = kvp.Key;
                ResultAttributeInfo info = kvp.Value;

                // Here we convert the C# types to sql ones
                Type colType = info.Type;

                // Only int, long, double and bool keep their type, and every other defined type
                // becomes a string column. With the definitions built here, Id becomes an int
                // column, AccurateMass and RetentionTime become double columns, and the other 17
                // become string columns.
                if (colType != typeof(int) && colType != typeof(long) && colType != typeof(double) && colType != typeof(bool))
                {
                    colType = typeof(string);
                }

                // Adding DataColumn
                DataColumn newCol = new DataColumn(resAttr.ToString(), colType);
                // Nullable so FillDataSet can leave a cell unset when the row has no value for it.
                newCol.AllowDBNull = true;

                tblCombinedTbls.Columns.Add(newCol);
            }

            return dsOut;
        }
     

        /// <summary>
        /// Adds one DataRow per result, in list order, to the 'SearchResults' table built by
        /// CreateEmptyDataSet, so the table name below must match that one. Columns exist only for
        /// defined attributes, and each case writes to a column named after its enum value.
        /// </summary>
        private void FillDataSet(DataSet ds, List<CsvRowData> results)
        {
            // An empty string marks a missing text value, matching the CsvRowData defaults, so
            // empty cells stay DBNull rather than becoming empty strings.
            string unsupportedValue = string.Empty;
            string strTblCombinedTbls = "SearchResults";

            DataTable tblCombinedTbls = ds.Tables[strTblCombinedTbls];

            // Creating the dataset to return
            for (int i = 0; i < results.Count; i++)
            {
                CsvRowData row = results[i];
                DataRow newRow = tblCombinedTbls.NewRow();

                // Looping through the possible attributes, only the user given selection
                foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> kvp in AttributesDictionary)
                {
                    ResultAttribute resAttr = kvp.Key;
                    string resAttrName = resAttr.ToString();

                    DataColumn dataCol = tblCombinedTbls.Columns[resAttrName];
                    Type colType = dataCol.DataType;

                    switch (resAttr)
                    {
                        case ResultAttribute.Id:

                            // Id is always written; AddRow gives every row its 1-based position.
                            newRow[resAttrName] = row.ID;

                            break;

                        case ResultAttribute.Formula:

                            if (row.Formula != unsupportedValue)
                            {
                                newRow[resAttrName] = row.Formula;
                            }

                            break;

                        case ResultAttribute.AccurateMass:

                            // Mass is written unless it is NaN; rows whose mass cell was empty or
                            // missing keep the CsvRowData default of 0 and are written as 0.
                            if (!double.IsNaN(row.Mass))
                            {
                                newRow[resAttrName] = row.Mass;
                            }

                            break;

                        case ResultAttribute.DisplayName:

                            if (row.Name != unsupportedValue)
                            {
                                newRow[resAttrName] = row.Name;
                            }

                            break;

                        case ResultAttribute.RetentionTime:

                            // RT starts as NaN in CsvRowData, so rows with an empty or missing RT
                            // cell leave this column DBNull.
                            if (!double.IsNaN(row.RT))
                            {
                                newRow[resAttrName] = row.RT;
                            }

                            break;

                        case ResultAttribute.Description:

                            if (row.Notes != unsupportedValue)
                            {
                                newRow[resAttrName] = row.Notes;
                            }

                            break;

                        case ResultAttribute.KeggId:

                            if (row.KeggId != unsupportedValue)
                            {
                                newRow[resAttrName] = row.KeggId;
                            }

                            break;

                        case ResultAttribute.CasId:

                            if (row.CasId != unsupportedValue)
                            {
                                newRow[resAttrName] = row.CasId;
                            }

                            break;

                        case ResultAttribute.LipidId:
                            if (row.LipidId != unsupportedValue)
                            {
                                newRow[resAttrName] = row.LipidId;
                            }
                            break;

                        case ResultAttribute.SwissProtId:
                            if (row.SwissProtId != unsupportedValue)
                            {
                                newRow[resAttrName] = row.SwissProtId;
                            }
                            break;

                        case ResultAttribute.HmpId:
                            if (row.HmpId != unsupportedValue)
                            {
                                newRow[resAttrName] = row.HmpId;
                            }
                            break;

                        case ResultAttribute.Structure:

                            if (row.Structure != unsupportedValue)
                            {
                                newRow[resAttrName] = row.Structure;
                            }

                            break;
                        case ResultAttribute.Location:

                            if (row.Location != unsupportedValue)
                            {
                                newRow[resAttrName] = row.Location;
                            }

                            break;

                        case ResultAttribute.Sequence:

                            if (row.Sequence != unsupportedValue)
                            {
                                newRow[resAttrName] = row.Sequence;
                            }

                            break;

                        case ResultAttribute.SequenceName:

                            if (row.SequenceName != unsupportedValue)
                            {
                                newRow[resAttrName] = row.SequenceName;
                            }

                            break;

                        case ResultAttribute.SequenceType:

                            if (row.SequenceType != unsupportedValue)
                            {
                                newRow[resAttrName] = row.SequenceType;
                            }

                            break;

                        case ResultAttribute.Modifications:

                            if (row.Modifications != unsupportedValue)
                            {
                                newRow[resAttrName] = row.Modifications;
                            }

                            break;

                        case ResultAttribute.Links:

                            if (row.Links != unsupportedValue)
                            {
                                newRow[resAttrName] = row.Links;
                            }

                            break;

                        case ResultAttribute.DigestEnzyme:

                            if (row.DigestEnzyme != unsupportedValue)
                            {
                                newRow[resAttrName] = row.DigestEnzyme;
                            }

                            break;

                        case ResultAttribute.PredictedModifications:

                            if (row.PredictedModifications != unsupportedValue)
                            {
                                newRow[resAttrName] = row.PredictedModifications;
                            }

                            break;

                        // Any other defined attribute gets no value here and stays DBNull.
                        default:
                            break;
                    }
                }

                tblCombinedTbls.Rows.Add(newRow);
            }
        }

        #endregion Filling Dataset from Database Queries
        #region Filling Dataset from CSV Queries

        /// <summary>
        /// Orders rows by ascending mass using double.CompareTo, which places NaN before every
        /// number; its signature fits Comparison&lt;CsvRowData&gt; for List.Sort.
        /// </summary>
        private static int CompareByMass(CsvRowData r1, CsvRowData r2)
        {
            return r1.Mass.CompareTo(r2.Mass);
        }

        /// <summary>
        /// Linear scan over all rows with a window inclusive at both ends. For example, 180.06 with
        /// tolerance 0.01 gives 180.05 to 180.07, so a row at exactly 180.07 matches. A negative
        /// tolerance makes minMass exceed maxMass, and then no row matches.
        /// </summary>
        private void GetMatchListByMass(RadicalSearchMode dbFilter, double massToMatch, double massTolerance, out List<CsvRowData> matchList)
        {
            // Getting the real minMass
            double minMass = massToMatch - massTolerance;
            double maxMass = massToMatch + massTolerance;

            matchList = new List<CsvRowData>();

            foreach (CsvRowData row in m_CsvRows)
            {
                // Making sure that we read only the rows that match the desired radical type
                if ((row.RadicalSearchMode & dbFilter) != ((RadicalSearchMode)0))
                {
                    // Looking for matches
                    if (row.Mass >= minMass && row.Mass <= maxMass)
                    {
                        // Found one!
                        matchList.Add(row);
                    }
                }
            }
        }
        #endregion Filling Dataset from CSV Queries
        #region File Operations

        /// <summary>
        /// Either returns true or throws: an empty path, an extension other than .csv in any letter
        /// case, and a path that does not exist each raise their own exception, and the catch
        /// rethrows it unchanged.
        /// </summary>
        private bool IsCsvDbFileValid(string fullPath)
        {
            bool bValid = false;

            try
            {
                if (fullPath == "")
                {
                    throw new ArgumentNullException("The csv data file path is null");
                }
                // 'data.CSV' passes because the extension is lowered with the invariant culture,
                // while 'data.txt' throws ArgumentException.
                if (Path.GetExtension(fullPath).ToLower(CultureInfo.InvariantCulture) != ".csv")
                {
                    throw new ArgumentException("The datafile must have a \".csv\" extension");
                }
                if (!File.Exists(fullPath))
                {
                    throw new FileNotFoundException("The datafile " + fullPath + " could not be found");
                }

                bValid = true;
            }
            catch
            {
                throw; // let outer function decide what to display to user
            }

            return bValid;
        }

        /// <summary>
        /// Scans the alias groups in order and returns the attribute at the same index of
        /// m_resultAttributes, so the two arrays must keep the same order and length. Matching
        /// ignores case under the current UI culture: 'rt' and 'Retention time' both give
        /// RetentionTime, and 'Notes' gives Description. No match returns (ResultAttribute)0.
        /// </summary>
        private ResultAttribute GetResultAttribute(string columnName)
        {
            for (int i = 0; i < m_arrayExtendedColumns.Length; i++)
            {
                for (int j = 0; j < m_arrayExtendedColumns[i].Length; j++)
                {
                    if (CaseInsensitiveCompare(m_arrayExtendedColumns[i][j], columnName) == 0)
                    {
                        return m_resultAttributes[i];
                    }
                }
            }

            return (ResultAttribute)0;
        }

        /// <summary>
        /// Removes entries in place from the list it is given. Entries without RT are removed
        /// unless allowEntriesWithoutTimes is true. For entries with an RT, each difference must be
        /// at least double.Epsilon, so both ends of the window are excluded: a target of 5.0 with
        /// tolerance 0.5 keeps 4.6 but removes 4.5 and 5.5.
        /// </summary>
        private void ExcludeMismatchingRTEntries(
            bool allowEntriesWithoutTimes,
            double retentionTimeToMatch,
            double retentionTimeTolerance,
            List<CsvRowData> matchList)
        {
            // Removals are collected first because removing from matchList inside its own foreach
            // would throw InvalidOperationException.
            List<CsvRowData> entriesToRemove = new List<CsvRowData>();

            try
            {
                double minRT = retentionTimeToMatch - retentionTimeTolerance;
                double maxRT = retentionTimeToMatch + retentionTimeTolerance;
                foreach (CsvRowData matchRow in matchList)
                {
                    if (double.IsNaN(matchRow.RT))
                    {
                        // no rt, so stick it in the remove list if we do not allow no-rt entries
                        if (!allowEntriesWithoutTimes)
                        {
                            entriesToRemove.Add(matchRow);
                        }
                    }
                    else
                    {
                        // if there is an rt, check the rt range
                        if (!(matchRow.RT - minRT >= double.Epsilon
                                   && maxRT - matchRow.RT >= double.Epsilon))
                        {
                            // out of time range, so add to remove list
                            entriesToRemove.Add(matchRow);
                        }
                    }
                }

                foreach (CsvRowData entry in entriesToRemove)
                {
                    // CsvRowData defines no Equals, so Remove matches the exact instance by
                    // reference.
                    matchList.Remove(entry);
                }
            }
            finally
            {
                entriesToRemove.Clear();
            }
        }

        /// <summary>
        /// Takes one line of the csv file and adds it to the row cache
        /// </summary>
        /// <param name="columnArray"></param>
        private void AddRow(string[] columnArray)
        {
            // An empty cell array is rejected, and the exception ends OpenDatabase.
            if (columnArray.GetLength(0) < 1)
            {
                throw new InvalidDataException("The data is invalid. No rows were seen.");
            }

            CsvRowData newRow = new CsvRowData();
            // Default for rows without a formula column; a formula cell replaces it.
            newRow.RadicalSearchMode = RadicalSearchMode.EvenElectron;

            // Bounded by both the header count and the cell count, so a short line leaves its
            // trailing fields at their defaults and cells beyond the last header are ignored.
            for (int i = 0; i < m_headerColumns.Count && i < columnArray.GetLength(0); i++)
            {
                // Checking the different fields
                switch (m_headerColumns[i])
                {
                    // First add the formula as it gets modified by column type
                    case ResultAttribute.Formula:

                        string formula = columnArray[i];
                        bool bValidFormula = true;
                        // Strips the charge sign before validation; for example, 'C2H5O+' becomes
                        // 'C2H5O' with PosRadical.
                        newRow.RadicalSearchMode = GetDBColumnType(ref formula);

                        try
                        {
                            // An invalid formula is recorded once in m_badFormulas and Formula
                            // stays empty, but the row itself is still added.
                            bValidFormula = MSCalculator.FormulaIsValid(formula);

                            if (!bValidFormula)
                            {
                                if (!m_badFormulas.Contains(formula))
                                {
                                    m_badFormulas.Add(formula);
                                }
                            }
                            else
                            {
                                newRow.Formula = formula;
                            }
                        }
                        catch
                        {
                            // An exception from the validator is handled the same way as an
                            // invalid result.
                            if (!m_badFormulas.Contains(formula))
                            {
                                m_badFormulas.Add(formula);
                            }
                        }
                        break;

                    case ResultAttribute.RetentionTime:
                        if (columnArray[i] != "")
                        {
                            // Numbers are read with the invariant culture: the cells are comma
                            // separated, so the decimal separator in the file is a period.
                            newRow.RT = Convert.ToDouble(columnArray[i], CultureInfo.InvariantCulture);
                        }
                        break;

                    case ResultAttribute.AccurateMass:
                        // An empty mass cell leaves Mass at its default of 0.
                        if (columnArray[i] != "")
                        {
                            newRow.Mass = Convert.ToDouble(columnArray[i], CultureInfo.InvariantCulture);
                        }
                        break;

                    case ResultAttribute.DisplayName:
                        newRow.Name = columnArray[i];
                        break;
                    case ResultAttribute.Description:
                        newRow.Notes = columnArray[i];
                        break;
                    case ResultAttribute.CasId:
                        newRow.CasId = columnArray[i];
                        break;
                    case ResultAttribute.KeggId:
                        newRow.KeggId = columnArray[i];
                        break;
                    case ResultAttribute.LipidId:
                        newRow.LipidId= columnArray[i];
                        break;
                    case ResultAttribute.SwissProtId:
                        newRow.SwissProtId = columnArray[i];
                        break;
                    case ResultAttribute.HmpId:
                        newRow.HmpId = columnArray[i];
                        break;
                    case ResultAttribute.Structure:
                        newRow.Structure = columnArray[i];
                        break;
                    case ResultAttribute.Location:
                        newRow.Location = columnArray[i];
                        break;
                    case ResultAttribute.Sequence:
                        newRow.Sequence = columnArray[i];
                        break;
                    case ResultAttribute.SequenceName:
                        newRow.SequenceName = columnArray[i];
                        break;
                    case ResultAttribute.SequenceType:
                        newRow.SequenceType = columnArray[i];
                        break;
                    case ResultAttribute.Modifications:
                        newRow.Modifications = columnArray[i];
                        break;
                    case ResultAttribute.Links:
                        newRow.Links = columnArray[i];
                        break;
                    case ResultAttribute.DigestEnzyme:
                        newRow.DigestEnzyme = columnArray[i];
                        break;
                    case ResultAttribute.PredictedModifications:
                        newRow.PredictedModifications = columnArray[i];
                        break;
                }
            }

            //Add an id manually
            newRow.ID = m_CsvRows.Count + 1;

            // Adding row to list
            m_CsvRows.Add(newRow);
        }

        /// <summary>
        /// Appends one entry per header cell to m_headerColumns. A header matching an alias adds
        /// its attribute the first time and (ResultAttribute)0 when that attribute is already
        /// present, and a header matching nothing also adds (ResultAttribute)0. For example,
        /// 'Name,Compound,Mass,Weight' gives DisplayName, 0, AccurateMass, 0, so only the first
        /// name column is read. No alias occurs in two groups, so the list grows by exactly the
        /// header count.
        /// </summary>
        private void GetTableHeaders(string[] columnArray)
        {
            int i = 0;
            bool found = false;
            bool foundField = false;

            try
            {
                foreach (string column in columnArray)
                {
                    found = false;
                    i = 0;

                    for (; i < m_arrayExtendedColumns.Length; i++)
                    {
                        for (int j = 0; j < m_arrayExtendedColumns[i].Length; j++)
                        {
                            // Same test as CaseInsensitiveCompare: both sides are lowered with the
                            // current UI culture.
                            if (column.ToLower(CultureInfo.CurrentUICulture).
                                CompareTo(m_arrayExtendedColumns[i][j].ToLower(CultureInfo.CurrentUICulture)) == 0)
                            {
                                found = true;
                                foundField = false;

                                // Making sure the column doesnt already exist
                                for (int list = 0; list < m_headerColumns.Count; list++)
                                {
                                    if (m_headerColumns[list] == GetResultAttribute(column))
                                    {
                                        foundField = true;

                                        // Adding a null field to keep consistency with indexes
                                        m_headerColumns.Add((ResultAttribute)0);
                                        break;
                                    }
                                }

                                if (foundField)
                                {
                                    break;
                                }

                                m_headerColumns.Add(GetResultAttribute(column));
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        m_headerColumns.Add((ResultAttribute)0);
                        i++;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Lowers both strings under the current UI culture and compares them; 0 means they are
        /// equal ignoring case.
        /// </summary>
        private int CaseInsensitiveCompare(string s1, string s2)
        {
            return s1.ToLower(CultureInfo.CurrentUICulture).CompareTo(s2.ToLower(CultureInfo.CurrentUICulture));
        }

        /// <summary>
        /// '+' is checked before '-', so a formula containing both is PosRadical with only its '+'
        /// signs removed, leaving the '-' for validation. Replace removes every occurrence, so
        /// 'C2H5O+' and 'C2H5O++' both become 'C2H5O'.
        /// </summary>
        private RadicalSearchMode GetDBColumnType(ref string formula)
        {
            if (formula.Contains("+"))
            {
                formula = formula.Replace("+", "");
                return RadicalSearchMode.PosRadical;
            }
            else if (formula.Contains("-"))
            {
                formula = formula.Replace("-", "");
                return RadicalSearchMode.NegRadical;
            }
            else
            {
                return RadicalSearchMode.EvenElectron;
            }
        }

        #endregion File Operations
        #endregion Private Methods
        #region Type attributes

        /// <summary>
        /// Each member forwards to the shared static definitions, so every instance reports the
        /// same attributes.
        /// </summary>
        string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.AbbreviatedName(attribute);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
        {
            return m_s_AttributesInterface.AttributeFromDisplayName(name);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
        {
            return m_s_AttributesInterface.AttributeFromAbbreviatedName(name);
        }

        string IResultAttributeDefinitions.Category(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.Category(attribute);
        }

        string IResultAttributeDefinitions.Description(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.Description(attribute);
        }

        string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing)
        {
            return m_s_AttributesInterface.DisplayName(attribute, casing);
        }

        bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.IsSupported(attribute);
        }

        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
        {
            // There is no further level of definitions, and null ends the chain.
            get { return null; }
        }

        List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
        {
            get { return m_s_AttributesInterface.SupportedAttributes; }
        }

        Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.Type(attribute);
        }

        DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.DataValueType(attribute);
        }

        bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.SuitableForObjectLabel(attribute);
        }

        bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.SuitableForTable(attribute);
        }

        string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
        {
            return m_s_AttributesInterface.ResourceAssembly(attribute, stringType);
        }

        #endregion Type attributes

        #region ICloneable Members

        /// <summary>
        /// Cloning is unsupported; the method always throws.
        /// </summary>
        Object ICloneable.Clone()
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        #endregion
    }
}
