using System;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using System.Data;
using System.Globalization;
using System.IO;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Summary description for DotLCpdDbAccessor.
    /// </summary>
    public class DotLCpdDbAccessor : DisposableBase, ICpdDbAccessor
    {
        ILibrary m_library;
        string m_dbVersion = "1.0";
        string m_dbName;
        #region Constructors

        /// <summary>
        /// Default Construtor
        /// </summary>
        public DotLCpdDbAccessor()
		{
		}

        #endregion //Constructors

        #region Private Helpers

        /// <summary>
        /// The static AttributeDefinitions object for this class.
        /// </summary>
        static AttributeDefinitions m_s_attrs = null;

        /// <summary>
        /// Gets the attributes helper object. Once created, holding onto it and using it is faster
        /// than calling the individual helper functions.
        /// </summary>
        private static IResultAttributeDefinitions m_s_AttributesInterface
        {
            get { return InitializeAttributesHelper(); }
        }

        /// <summary>
        /// Initializes the static m_s_attrs helper.
        /// </summary>
        private static AttributeDefinitions InitializeAttributesHelper()
        {
            // The definitions are built once, on first use, and then shared by every instance.
            // Nothing here guards two threads doing the first call at the same moment, so each of
            // them may build its own copy.
            if (m_s_attrs == null)
            {
                // The columns of the results table follow the order these attributes are added.
                // Adding, removing or reordering an entry here changes both the table's layout and
                // the order in which FillDataSet fills it.
                m_s_attrs = new AttributeDefinitions("XmlCpdDbAccessor");
                // The field names here much match our XML file not just Qual conventions.
                m_s_attrs.Add(ResultAttribute.CompoundID, typeof(int), DataValueType.Text, false, false);
                // The mass column has type double. CreateEmptyDataSet keeps double, so the column
                // holds numbers rather than text.
                m_s_attrs.Add(ResultAttribute.MolWeight, typeof(double), Agilent.MassSpectrometry.DataAnalysis.DataValueType.MonoisotopicMass, false, false);
                m_s_attrs.Add(ResultAttribute.CompoundName, typeof(string), DataValueType.Text, false, false);
                m_s_attrs.Add(ResultAttribute.Formula, typeof(string), DataValueType.Text, false, false);
                // FillDataSet writes this value in minutes, converted from the library's retention
                // index.
                m_s_attrs.Add(ResultAttribute.RetentionTime, typeof(double), DataValueType.RetentionTime, false, false);
                m_s_attrs.Add(ResultAttribute.Notes, typeof(string), DataValueType.Text, false, false);
                m_s_attrs.Add(ResultAttribute.CasId, typeof(string), DataValueType.Text, false, false);
                m_s_attrs.Add(ResultAttribute.Structure, typeof(string), DataValueType.Text, false, false);
            }

            // Every later call returns this same instance, so changes made to it are seen by all
            // instances of this class.
            return m_s_attrs;
        }

        #endregion
    
        #region IResultAttributeDefinitions Members

        /// <summary>
        /// The attribute queries below all forward to the shared static definitions, so every
        /// instance answers the same way.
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
            // There is no further level of definitions below this one, so this always returns
            // null.
            get { return null; }
        }

        bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.SuitableForObjectLabel(attribute);
        }

        bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.SuitableForTable(attribute);
        }

        List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
        {
            get { return m_s_AttributesInterface.SupportedAttributes; }
        }

        Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.Type(attribute);
        }

        Agilent.MassSpectrometry.DataAnalysis.DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.DataValueType(attribute);
        }

        string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
        {
            return m_s_AttributesInterface.ResourceAssembly(attribute, stringType);
        }

        #endregion

        #region ICpdDb Accessor Members

        string ICpdDbAccessor.DatabaseName
        {
            get
            {
                // This only checks for disposal. Before OpenDatabase runs, the name is simply null
                // and no exception is thrown.
                this.CheckForOpOnDisposedObject();
                return m_dbName;
            }
        }

        string ICpdDbAccessor.DatabaseVersion
        {
            get
            {
                this.CheckForOpOnDisposedObject();
                // This reports a fixed value and does not read it from the library.
                return m_dbVersion;
            }
        }

        bool ICpdDbAccessor.OpenDatabase(string fullPath)
        {
            this.CheckForOpOnDisposedObject();
            // The name is set before the open is tried. If the open fails, the name still shows
            // this path's file name while m_library is null.
            m_dbName = Path.GetFileName(fullPath);
           
            ILibraryManager libMgr = LibraryManager.GetInstance();
            // Returning false without throwing lets the caller treat a missing manager as a failed
            // open.
            if (libMgr == null)
            {
                return false;
            }
            // A failed open leaves m_library null, so every search after it throws from
            // CheckForOpenDataBase.
            m_library = libMgr.OpenLibrary(fullPath);
            return (m_library != null);
        }

        DataSet ICpdDbAccessor.SearchByFormula(RadicalSearchMode dbFilter, string formulaToMatch)
        {
            this.CheckForOpOnDisposedObject();
            // Each search checks disposal first and the open database second. A disposed object
            // therefore reports disposal even when no database was ever opened.
            this.CheckForOpenDataBase();
			
            // Make a list of selected rows
            List<LibraryDataSet.CompoundRow> selectedRows = new List<LibraryDataSet.CompoundRow>();

            // Get all compounds and loop through
            LibraryDataSet.CompoundRow[] allCompounds = m_library.GetCompounds();
            // This is a linear scan over every compound in the library.
            foreach (LibraryDataSet.CompoundRow compound in allCompounds)
            {
                // Skip entries with no data
                if (compound.IsFormulaNull())
                {
                    continue;
                }

                 // Add matches to our return set
                if (compound.Formula == formulaToMatch)
                {
                    // The match is an exact, case-sensitive string comparison. For example,
                    // "C6H12O6" does not match "c6h12o6" or a formula with its elements in another
                    // order.
                    selectedRows.Add(compound);
                }
            }
            // When nothing matches, the result is still a DataSet holding an empty "SearchResults"
            // table, never null.
            DataSet returnSet = CreateEmptyDataSet();
            FillDataSet(returnSet, selectedRows);
            return returnSet;
        }

        DataSet ICpdDbAccessor.SearchByMass(RadicalSearchMode dbFilter, double massToMatch, double massTolerance)
        {
            this.CheckForOpOnDisposedObject();
            this.CheckForOpenDataBase();

            // Make a list of selected rows
            List<LibraryDataSet.CompoundRow> selectedRows = new List<LibraryDataSet.CompoundRow>();

            // Get all compounds and loop through
            LibraryDataSet.CompoundRow[] allCompounds = m_library.GetCompounds();
            // This is a linear scan over every compound. Compounds with no molecular weight can
            // never match.
            foreach (LibraryDataSet.CompoundRow compound in allCompounds)
            {
                // Skip entries with no data
                if (compound.IsMolecularWeightNull())
                {
                    continue;
                }

                // Create a range between the mass and mass tolerance
                double lowRange = massToMatch - massTolerance;
                // Both bounds are inclusive. For example, mass 180.063 with tolerance 0.005 keeps
                // weights from 180.058 to 180.068, including the end points. A negative tolerance
                // gives an empty range, so nothing matches.
                double highRange = massToMatch + massTolerance;

                // Add matches to our return set
                if (compound.MolecularWeight >= lowRange && compound.MolecularWeight <= highRange)
                {
                        selectedRows.Add(compound);
                }
            }
            DataSet returnSet = CreateEmptyDataSet();
            FillDataSet(returnSet, selectedRows);
            return returnSet;
        }

        DataSet ICpdDbAccessor.SearchByMassAndTime(RadicalSearchMode dbFilter, double massToMatch, double massTolerance, bool allowEntriesWithoutTimes, double retentionTimeToMatch, double retentionTimeTolerance)
        {
            this.CheckForOpOnDisposedObject();
            this.CheckForOpenDataBase();
            
            // Make a list of selected rows
            List<LibraryDataSet.CompoundRow> selectedRows = new List<LibraryDataSet.CompoundRow>();

            // Get all compounds and loop through
            LibraryDataSet.CompoundRow[] allCompounds = m_library.GetCompounds();
            // A compound must pass the mass window before its time is looked at. A compound with
            // no mass is never returned, even when entries without times are allowed.
            foreach (LibraryDataSet.CompoundRow compound in allCompounds)
            {
                // Skip entries with no data
                if (compound.IsMolecularWeightNull())
                {
                    continue;
                }

                // Create a range between the mass and mass tolerance
                double lowRange = massToMatch - massTolerance;
                double highRange = massToMatch + massTolerance;

                // If our compound doesn't fit in out ranges, skip
                if (compound.MolecularWeight < lowRange || compound.MolecularWeight > highRange)
                {
                    // This is the complement of the inclusive test used in SearchByMass, so a
                    // weight exactly on a bound is kept.
                    continue;
                }

                // If it is a mass hit we'll add if we are not checking times
                if (compound.IsRetentionIndexNull() && !allowEntriesWithoutTimes)
                {
                    // A compound with no retention index is kept only when the caller allows
                    // entries without times. Such a compound reaches the code below with addThis
                    // still true.
                    continue;
                }

                // Time to check
                bool addThis = true;
                // From here on, only compounds that have a retention index can be dropped for
                // their time.
                if (!compound.IsRetentionIndexNull())
                {
                    double lowRtRange = retentionTimeToMatch - retentionTimeTolerance;
                    double highRtRange = retentionTimeToMatch + retentionTimeTolerance;
                    // This compares the library's raw retention index against the requested time,
                    // inclusive at both ends. FillDataSet divides the same value by 60 before
                    // writing it to the results.
                    if (compound.RetentionIndex >= lowRtRange && compound.RetentionIndex <= highRtRange)
                    {
                        addThis = true;
                    }
                    else
                    {
                        addThis = false;
                    }
                }

                // Add matches to our return set
                if (addThis)
                {
                    selectedRows.Add(compound);
                }
            }
            DataSet returnSet = CreateEmptyDataSet();
            FillDataSet(returnSet, selectedRows);
            return returnSet;
        }

        DataSet ICpdDbAccessor.GetAllDBEntries()
        {
            this.CheckForOpOnDisposedObject();
            this.CheckForOpenDataBase();

            // Make a list of selected rows
            List<LibraryDataSet.CompoundRow> selectedRows = new List<LibraryDataSet.CompoundRow>();

            // Get all compounds and loop through
            LibraryDataSet.CompoundRow[] allCompounds = m_library.GetCompounds();
            foreach (LibraryDataSet.CompoundRow compound in allCompounds)
            {
                // Every row is copied, including rows with null fields. FillDataSet leaves those
                // fields empty in the results.
                selectedRows.Add(compound);
            }
            DataSet returnSet = CreateEmptyDataSet();
            FillDataSet(returnSet, selectedRows);
            return returnSet;
        }

        /// <summary>
        /// Searching the spectrum by compound ID
        /// </summary>
        /// <param name="cpdId">Compound ID</param>
        List<LibSpectrumInfo> ICpdDbAccessor.SearchSpectrumByID(int cpdId)
        {
            this.CheckForOpOnDisposedObject();
            this.CheckForOpenDataBase();
			
            // The ID is an int, so the filter text contains only digits and an optional minus
            // sign. For example, 42 gives "(CompoundID = 42)".
            string compSql = "(CompoundID = " + cpdId + ")"; 
            LibraryDataSet libData = this.m_library.SelectCompounds(compSql);

            List<LibSpectrumInfo> libSpecs = new List<LibSpectrumInfo>();

            // The outer loop runs once for each matching compound row. When no compound has this
            // ID, an empty list is returned.
            for (int j = 0; j < libData.Compound.Count; j++)
            {
                LibraryDataSet.CompoundRow compRow = libData.Compound[j];

                // The spectra of compRow, as the selection holds them. Each spectrum is tagged
                // with the requested cpdId.
                LibraryDataSet.SpectrumRow[] specRows = (LibraryDataSet.SpectrumRow[])libData.Spectrum.Select("CompoundID = " + compRow.CompoundID);
                foreach (LibraryDataSet.SpectrumRow specRow in specRows)
                {
                    LibSpectrumInfo sInfo = new LibSpectrumInfo();

                    sInfo.CpdId = cpdId;
                    sInfo.SpectrumId = specRow.SpectrumID;

                    // Fields whose spectrum value is null are left at their LibSpectrumInfo
                    // defaults.
                    if (!specRow.IsSelectedMZNull())
                    {
                        sInfo.PrecursorIon = specRow.SelectedMZ;
                    }

                    if (!specRow.IsCollisionEnergyNull())
                    {
                        sInfo.CE = specRow.CollisionEnergy;
                    }

                    if (!specRow.IsIonPolarityNull())
                    {
                        // The match is exact and case-sensitive. Any other text, such as
                        // "positive", becomes Undefined. A null polarity leaves the default value
                        // in place.
                        switch (specRow.IonPolarity)
                        {
                            case "Positive":
                                sInfo.SpecPolarity = IonPolarity.Positive;
                                break;
                            case "Negative":
                                sInfo.SpecPolarity = IonPolarity.Negative;
                                break;
                            case "Mixed":
                                sInfo.SpecPolarity = IonPolarity.Mixed;
                                break;
                            default:
                                sInfo.SpecPolarity = IonPolarity.Undefined;
                                break;
                        }
                    }

                    if (!specRow.IsMzValuesNull())
                    {
                        sInfo.XValues = specRow.GetMZs();
                    }

                    if (!specRow.IsAbundanceValuesNull())
                    {
                        sInfo.YValues = specRow.GetAbundances();
                    }

                    libSpecs.Add(sInfo);

                }
            }
            return libSpecs;
        }

        #endregion

        #region Utility functions

        /// <summary>
        /// Checks an open database and throws an exception if none is open
        /// </summary>
        private void CheckForOpenDataBase()
        {
            // This is the only guard before m_library is used. It covers both "never opened" and
            // "open failed".
            if (m_library == null)
            {
                throw new InvalidOperationException("Database is not open");
            }
        }

        /// <summary>
        /// This takes a list of rows from the database and fills in a data set. Note that the layout of the data set
        /// is predetermined by run-time generation of the attributes
        /// </summary>
        /// <param name="ds">Dataset to fill</param>
        /// <param name="fromList">Rows to fill from</param>
        void FillDataSet(DataSet ds, List<LibraryDataSet.CompoundRow> fromList)
        {
            // The table name must match the one CreateEmptyDataSet creates. Otherwise ds.Tables
            // returns null and the loop throws.
            string tableName = "SearchResults";         // Shared ref between the ICpdDbAccess and xml db accessors
            DataTable table = ds.Tables[tableName];
            for (int i=0; i<fromList.Count; ++i)
            {
                LibraryDataSet.CompoundRow compoundRow = fromList[i];

                // Make a new empty row, and populate it
                DataRow newRow = table.NewRow();
                // The attribute order comes from the shared definitions, the same order used to
                // build the columns. Each key's ToString() must exist as a column name.
                foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> attribPair in AttributesDictionary)
                {
                    ResultAttribute attrib = attribPair.Key;
                    string colName = attrib.ToString();
                    // This gets the expected type of data that the AttributesDictionary uses. 
                    Type expectedDataType = table.Columns[colName].DataType;

                    // Attributes without a case stay DBNull. Every column allows null.
                    switch (attrib)
                    {
                        case ResultAttribute.CompoundID:
                            // CompoundID is written without a null check, unlike every other
                            // field.
                            newRow[colName] = compoundRow.CompoundID;
                            break;

                        case ResultAttribute.CompoundName:
                            if (!compoundRow.IsCompoundNameNull())
                            {
                                newRow[colName] = compoundRow.CompoundName;
                            }
                            break;

                        case ResultAttribute.CasId:
                            if (!compoundRow.IsCASNumberNull())
                            {
                                newRow[colName] = compoundRow.CASNumber;
                            }
                            break;

                        case ResultAttribute.Formula:
                            if (!compoundRow.IsFormulaNull())
                            {
                                newRow[colName] = compoundRow.Formula;
                            }
                            break;

                        case ResultAttribute.MolWeight:
                            if (!compoundRow.IsMolecularWeightNull())
                            {
                                newRow[colName] = compoundRow.MolecularWeight;
                            }
                            break;

                        case ResultAttribute.RetentionTime:
                            if (!compoundRow.IsRetentionIndexNull())
                            {
                                // The library stores seconds and the results table uses minutes.
                                // For example, a retention index of 150 becomes 2.5.
                                newRow[colName] = compoundRow.RetentionIndex / 60.0;   // seconds ==> minutes
                            }
                            break;

                        case ResultAttribute.Notes:
                            if (!compoundRow.IsDescriptionNull())
                            {
                                newRow[colName] = (compoundRow.Description);
                            }
                            break;

                        case ResultAttribute.Structure:
                            if (!compoundRow.IsMolFileNull())
                            {
                                newRow[colName] = (compoundRow.MolFile);
                            }
                            break;
                    }
                }
                // The row is added only after all its columns are set, so a conversion failure
                // midway leaves no partial row in the table.
                table.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Makes a totally empty dataset in the format of the search results, so all other operations fill it in
        /// </summary>
        /// <returns>An empty data set, ready to roll</returns>
        DataSet CreateEmptyDataSet()
        {
            // Default table and locale
            DataSet retVal = new DataSet();
            // Both the DataSet and the table use the UI culture, which affects culture-sensitive
            // comparisons such as sorting and filtering within the table.
            retVal.Locale = CultureInfo.CurrentUICulture;

            DataTable dataTable = new DataTable("SearchResults");
            dataTable.Locale = CultureInfo.CurrentUICulture;
            retVal.Tables.Add(dataTable);

            // Now make our table columns
            // I'm going to be somewhat inefficient here because this is called so infrequently that
            // execution speed is not an issue.
            foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> attribPair in AttributesDictionary)
            {
                ResultAttribute attrib = attribPair.Key;
                ResultAttributeInfo attribInfo = attribPair.Value;
                // This column type comes from the shared definitions. It is not taken from the
                // library schema.
                Type colType = attribInfo.Type;		// What type is set for this enum?

                // we can handle ints, longs, doubles, bools and strings, but not DateTimes or others
                if (colType != typeof(int) && colType != typeof(long) && colType != typeof(double) && colType != typeof(bool))
                {
                    // Every other type becomes a string column, so the values assigned to it are
                    // converted to text.
                    colType = typeof(string);
                }

                // Create and add a new column
                DataColumn newCol = new DataColumn(attrib.ToString(), colType);
                // Columns allow null so FillDataSet can skip null library fields.
                newCol.AllowDBNull = true;
                dataTable.Columns.Add(newCol);
            }
            return retVal;
        }

        // Private property
        private static Dictionary<ResultAttribute, ResultAttributeInfo> AttributesDictionary
        {
            get
            {
                // Reading this property builds the shared definitions if they do not exist yet, so
                // it is safe to use before any other member.
                return InitializeAttributesHelper().Dictionary;
            }
        }

        #endregion  // Utility functions

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // Cloning is not available. Any call throws.
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        #endregion

        #region IDisposable

        protected override void Cleanup()
        {
            // The library reference is not released here. Only the base cleanup runs.
            base.Cleanup();
        }

        private void CheckForOpOnDisposedObject()
        {
            if (this.Disposed)
            {
                throw new InvalidOperationException("Attempt to use an object after it was disposed.");
            }
        }

        #endregion

    }
}
