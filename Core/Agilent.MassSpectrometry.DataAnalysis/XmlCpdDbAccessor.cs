/*
 * Serves the ICpdDbAccessor calls from a library that LibraryManager opens, for .xml and .ams ITEM
 * files. Each search reads every compound from m_library, filters them in memory, then copies the
 * matches into a new SearchResults table. CreateEmptyDataSet builds one column per registered
 * attribute, and FillDataSet copies compound fields into those columns. The attribute definitions
 * are a single static AttributeDefinitions, built on first use and shared by every instance; it
 * decides the result columns and answers every IResultAttributeDefinitions call. The searches and
 * SearchSpectrumByID need a successful OpenDatabase first.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.QuantitativeAnalysis;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Allows accessing .xml and old .ams ITEM database by using the same interface as PCDL.</summary>
    public class XmlCpdDbAccessor : DisposableBase, ICpdDbAccessor, IDisposable, IResultAttributeDefinitions, ICloneable
    {
        #region ICpdDbAccessor Members

        string ICpdDbAccessor.DatabaseName
        {
            get 
            {
                // There is no open-database check, so before any OpenDatabase call this returns
                // null.
                CheckForOpOnDisposedObject();
                return m_dbName; 
            }
        }

        /// <summary>This release of the Xml library is always version 1.0.</summary>
        /// <remarks>May raise an exception if called after the object was disposed.</remarks>
        string ICpdDbAccessor.DatabaseVersion
        {
            get 
            {
                CheckForOpOnDisposedObject();
                // Returns the m_dbVersion field, which is initialised to "1.0" and never
                // reassigned.
                return m_dbVersion; 
            }
        }

        /// <summary>Open library by indicating full path.</summary>
        bool ICpdDbAccessor.OpenDatabase(String fullPath)
        {
            CheckForOpOnDisposedObject();

            // Only the file name is kept, without its directory, and it is stored before the
            // library is opened, so it stays set even when false is returned.
            m_dbName = Path.GetFileName(fullPath);
            ILibraryManager libMgr = LibraryManager.GetInstance();
            if (libMgr == null)
                return false;
            // The result is stored before the null test, so an open that yields null also clears
            // any library opened earlier, and later searches then throw.
            m_library = libMgr.OpenLibrary(fullPath);
            if (m_library == null)
                return false;
            return true;
        }

        /// <summary>Search database by matching only the chemical formula.</summary>
        System.Data.DataSet ICpdDbAccessor.SearchByFormula(RadicalSearchMode dbFilter, String formulaToMatch)
        {
            CheckForOpOnDisposedObject();
            CheckForOpenDataBase();

            //query library
            List<LibraryDataSet.CompoundRow> query = new List<LibraryDataSet.CompoundRow>();
            // Every compound is read and tested in memory; nothing is filtered by the library
            // itself.
            LibraryDataSet.CompoundRow[] rows = m_library.GetCompounds();
            foreach (LibraryDataSet.CompoundRow row in rows)
            {
                // String == is an exact, case-sensitive ordinal match, so "C6H12O6" does not match
                // "c6h12o6", and compounds with no formula are never returned.
                if (!row.IsFormulaNull() && row.Formula == formulaToMatch)
                    query.Add(row);
            }
            DataSet ds = CreateEmptyDataSet();
            FillDataSet(ds, query);
            return ds;
        }

        /// <summary>Search database by matching only the mass (within tolerance).</summary>
        /// <param name="massToMatch">The mass to match.</param>
        /// <param name="massTolerance">The mass tolerance (+/-).</param>
        System.Data.DataSet ICpdDbAccessor.SearchByMass(RadicalSearchMode dbFilter, double massToMatch, double massTolerance)
        {
            CheckForOpOnDisposedObject();
            CheckForOpenDataBase();

            //query library
            List<LibraryDataSet.CompoundRow> query = new List<LibraryDataSet.CompoundRow>();
            LibraryDataSet.CompoundRow[] rows = m_library.GetCompounds();
            double low, high;
            foreach (LibraryDataSet.CompoundRow row in rows)
            {
                // Compounds without a MolecularWeight can never match.
                if (!row.IsMolecularWeightNull())
                {
                    // Both bounds are inclusive: 180.06 with tolerance 0.01 gives 180.05 to
                    // 180.07, and a weight of exactly 180.07 is kept. A negative tolerance makes
                    // low greater than high, so nothing matches.
                    low = massToMatch - massTolerance;
                    high = massToMatch + massTolerance;
                    if ((row.MolecularWeight >= low) && (row.MolecularWeight <= high))
                        query.Add(row);
                }
            }
            DataSet ds = CreateEmptyDataSet();
            FillDataSet(ds, query);
            return ds;
        }
        /// <summary>Search database by matching the mass and the time (within tolerances).</summary>
        /// <param name="massToMatch">The mass to match.</param>
        /// <param name="massTolerance">The mass tolerance (+/-).</param>
        /// <param name="allowEntriesWithoutTimes">Whether to return entries that do not have a time.</param>
        /// <param name="retentionTimeToMatch">The time to match.</param>
        /// <param name="retentionTimeTolerance">The time tolerance (+/-).</param>
        System.Data.DataSet ICpdDbAccessor.SearchByMassAndTime(RadicalSearchMode dbFilter, double massToMatch, double massTolerance,
            bool allowEntriesWithoutTimes, double retentionTimeToMatch, double retentionTimeTolerance)
        {
            CheckForOpOnDisposedObject();
            CheckForOpenDataBase();

            //query library
            List<LibraryDataSet.CompoundRow> query = new List<LibraryDataSet.CompoundRow>();
            LibraryDataSet.CompoundRow[] rows = m_library.GetCompounds();
            double low, high, lowTime, highTime;
            bool match;
            foreach (LibraryDataSet.CompoundRow row in rows)
            {
                if (!row.IsMolecularWeightNull())
                {
                    low = massToMatch - massTolerance;
                    high = massToMatch + massTolerance;
                    if ((row.MolecularWeight >= low) && (row.MolecularWeight <= high))
                    {
                        //mass condition ok...
                        //does the database entry have a retention time?
                        if ((!row.IsRetentionIndexNull()) || (allowEntriesWithoutTimes))
                        {
                            match = true;
                            //include the time condition if a time exists for that entry
                            if (!row.IsRetentionIndexNull())
                            {
                                // The window is compared with RetentionIndex as stored, not with
                                // the value divided by 60 that FillDataSet writes to
                                // ReferenceRetentionTime. For example, 2.0 with tolerance 0.5
                                // accepts stored values from 1.5 to 2.5.
                                lowTime = retentionTimeToMatch - retentionTimeTolerance;
                                highTime = retentionTimeToMatch + retentionTimeTolerance;
                                if (row.RetentionIndex >= lowTime && row.RetentionIndex <= highTime)
                                {
                                    match = true;
                                }
                                else
                                {
                                    match = false;
                                }
                            }
                            if (match)
                            {
                                query.Add(row);
                            }
                        }
                    }
                }
            }
            DataSet ds = CreateEmptyDataSet();
            FillDataSet(ds, query);
            return ds;
        }
        /// <summary>Returns all database entries from Xml/ITEM AMS database. </summary>
        System.Data.DataSet ICpdDbAccessor.GetAllDBEntries()
        {
            CheckForOpOnDisposedObject();
            CheckForOpenDataBase();

            // Every compound is copied unfiltered, in the order GetCompounds returns them.
            List<LibraryDataSet.CompoundRow> query = new List<LibraryDataSet.CompoundRow>();
            LibraryDataSet.CompoundRow[] rows = m_library.GetCompounds();
            foreach (LibraryDataSet.CompoundRow row in rows)
            {
                query.Add(row);
            }
            DataSet ds = CreateEmptyDataSet();
            FillDataSet(ds, query);
            return ds;
        }

        /// <summary>Returns spectrum information in an LCMS2 library.</summary>
        /// <param name="cpdId">Compound ID.</param>
        /// <returns>The spectra and spectrum information of the compound.</returns>
        List<LibSpectrumInfo> ICpdDbAccessor.SearchSpectrumByID(int cpdId)
        {
            CheckForOpOnDisposedObject();
            CheckForOpenDataBase();

            //get the compound and select the id.. there should only be one.. but cheap to verify
            string predicate = "(CompoundID = " + cpdId + ")";
            LibraryDataSet ds = m_library.SelectCompounds(predicate);
            List<LibSpectrumInfo> list = new List<LibSpectrumInfo>();
            // When no compound matches, the loop does not run and an empty list is returned, never
            // null.
            for (int i = 0; i < ds.Compound.Count; i++)
            {
                LibraryDataSet.CompoundRow cpdRow = ds.Compound[i];
                // The spectra of cpdRow, as the selection holds them; each is tagged with cpdId.
                LibraryDataSet.SpectrumRow[] spectra = (LibraryDataSet.SpectrumRow[])ds.Spectrum.Select("CompoundID = " + cpdRow.CompoundID);
                foreach (LibraryDataSet.SpectrumRow spectraRow in spectra)
                {
                    LibSpectrumInfo info = new LibSpectrumInfo();

                    //General information
                    info.CpdId = cpdId;
                    // Every info is tagged with the requested cpdId, not with the compound row's
                    // own ID.
                    info.SpectrumId = spectraRow.SpectrumID;
                    if (!spectraRow.IsSelectedMZNull())
                        info.PrecursorIon = spectraRow.SelectedMZ;
                    if (!spectraRow.IsCollisionEnergyNull())
                        info.CE = spectraRow.CollisionEnergy;
                    // Any polarity text other than the three listed becomes Unassigned, while a
                    // null polarity leaves the field at its default.
                    if (!spectraRow.IsIonPolarityNull())
                        switch (spectraRow.IonPolarity)
                        {
                            case "Positive": info.SpecPolarity = IonPolarity.Positive; break;
                            case "Negative": info.SpecPolarity = IonPolarity.Negative; break;
                            case "Mixed": info.SpecPolarity = IonPolarity.Mixed; break;
                            default: info.SpecPolarity = IonPolarity.Unassigned; break;
                        }
                    // The m/z and abundance arrays are read independently, so one may be set while
                    // the other stays at its default.
                    if (!spectraRow.IsMzValuesNull())
                        info.XValues = spectraRow.GetMZs();
                    if (!spectraRow.IsAbundanceValuesNull())
                        info.YValues = spectraRow.GetAbundances();
                    list.Add(info);
                }
            }
            return list;
        }
        #endregion


        private void CheckForOpenDataBase()
        {
            // Used by the searches and SearchSpectrumByID, which all read m_library.
            if (m_library == null)
                throw new InvalidOperationException("Database is not open");
        }

        private void FillDataSet(DataSet ds, List<LibraryDataSet.CompoundRow> fromList)
        {
            String resultsTableName = "SearchResults";
            DataTable dt = ds.Tables[resultsTableName];

            for (int i = 0; i < fromList.Count; i++)
            {
                LibraryDataSet.CompoundRow row = fromList[i];
                DataRow newRow = dt.NewRow();

                foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> entry in AttributesDictionary)
                {
                    ResultAttribute key = entry.Key;
                    string s = key.ToString();
                    Type type = dt.Columns[s].DataType;
                    switch (key)
                    {
                        case ResultAttribute.CompoundId:
                            newRow[s] = row.CompoundID;
                            break;
                        case ResultAttribute.CasId:
                            if (!row.IsCASNumberNull()) newRow[s] = row.CASNumber;
                            break;
                        case ResultAttribute.CompoundName:
                            if (!row.IsCompoundNameNull()) newRow[s] = row.CompoundName;
                            break;
                        case ResultAttribute.Notes:
                            if (!row.IsDescriptionNull()) newRow[s] = row.Description;
                            break;
                        case ResultAttribute.ReferenceMolecularFormula:
                            if (!row.IsFormulaNull()) newRow[s] = row.Formula;
                            break;
                        case ResultAttribute.ReferenceMass:
                            if (!row.IsMolecularWeightNull()) newRow[s] = row.MolecularWeight;
                            break;
                        case ResultAttribute.ReferenceRetentionTime:
                            // The stored value is divided by 60 on output, so 90 becomes 1.5.
                            if (!row.IsRetentionIndexNull()) newRow[s] = row.RetentionIndex / 60.0;
                            break;
                        case ResultAttribute.Structure:
                            if (!row.IsMolFileNull()) newRow[s] = row.MolFile;
                            break;
                        // Each of the eight attributes registered in InitializeAttributesHelper
                        // has a case above; an attribute registered without one would leave its
                        // column DBNull.
                        default:
                            break;
                    }
                }
                dt.Rows.Add(newRow);
            }
        }

        private DataSet CreateEmptyDataSet()
        {
            // The DataSet and its table both take the current UI culture as their locale.
            DataSet ds = new DataSet();
            ds.Locale = CultureInfo.CurrentUICulture;
            String resultsTableName = "SearchResults";
            DataTable dt = new DataTable(resultsTableName);
            dt.Locale = CultureInfo.CurrentUICulture;
            ds.Tables.Add(dt);

            foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> entry in AttributesDictionary)
            {
                ResultAttribute key = entry.Key;
                ResultAttributeInfo attr = entry.Value;
                Type columnType = attr.Type;
                // Column types other than int, long, double and bool become string columns. The
                // current registrations use only int, double and string, so each keeps its
                // registered type.
                if ((columnType != typeof(int)) && (columnType != typeof(long)) && (columnType != typeof(double)) && (columnType != typeof(bool)))
                    columnType = typeof(string);

                DataColumn col = new DataColumn(key.ToString(), columnType);
                // Nullable columns let FillDataSet skip values that are missing in the library.
                col.AllowDBNull = true;
                dt.Columns.Add(col);
            }
            return ds;
        }

        #region IResultAttributeDefinitions methods
        string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
        {
            // This and the other members in this region forward to the shared static definitions,
            // so their answers describe the same columns that CreateEmptyDataSet builds.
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
            // Returns null, so there is no further level of definitions below this one.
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
        #endregion

        /// <summary>
        /// Returned by DatabaseVersion.
        /// </summary>
        private string m_dbVersion = "1.0";
        /// <summary>
        /// Null until OpenDatabase gets a library; CheckForOpenDataBase treats null as not open.
        /// </summary>
        private ILibrary m_library;
        /// <summary>
        /// Holds only the file name of the last path given to OpenDatabase.
        /// </summary>
        private string m_dbName;

        private static Dictionary<ResultAttribute, ResultAttributeInfo> AttributesDictionary
        {
            // Both static properties go through InitializeAttributesHelper on every access, so
            // they always see the same cached instance once it has been built.
            get { return InitializeAttributesHelper().Dictionary; }
        }

        private static IResultAttributeDefinitions m_s_AttributesInterface
        {
            get { return InitializeAttributesHelper(); }
        }

        private static AttributeDefinitions InitializeAttributesHelper()
        {
            // The definitions are built on the first call and reused afterwards by every instance.
            if (m_s_attrs != null)
                return m_s_attrs;
            m_s_attrs = new AttributeDefinitions("XmlCpdDbAccessor");

            // Registers eight attributes with a column type and a DataValueType each; this set
            // fixes the result columns and the attributes FillDataSet fills.
            m_s_attrs.Add(ResultAttribute.CompoundId, typeof(int), DataValueType.None, false, false);
            m_s_attrs.Add(ResultAttribute.ReferenceMass, typeof(double), DataValueType.AtomicMass, false, false);
            m_s_attrs.Add(ResultAttribute.CompoundName, typeof(string), DataValueType.None, false, false);
            m_s_attrs.Add(ResultAttribute.ReferenceMolecularFormula, typeof(string), DataValueType.None, false, false);
            m_s_attrs.Add(ResultAttribute.ReferenceRetentionTime, typeof(double), DataValueType.RetentionTime, false, false);
            m_s_attrs.Add(ResultAttribute.Notes, typeof(string), DataValueType.None, false, false);
            m_s_attrs.Add(ResultAttribute.CasId, typeof(string), DataValueType.None, false, false);
            m_s_attrs.Add(ResultAttribute.Structure, typeof(string), DataValueType.None, false, false);
            return m_s_attrs;
        }

        private void CheckForOpOnDisposedObject()
        {
            if (Disposed)
                throw new InvalidOperationException("Attempt to use an object after it was disposed.");
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }
        #endregion

        #region IDelete Members

        protected override void Cleanup()
        {
            // Adds nothing of its own and leaves all cleanup to DisposableBase.
            base.Cleanup();
        }

        #endregion

        /// <summary>
        /// Stays null until the first InitializeAttributesHelper call.
        /// </summary>
        private static AttributeDefinitions m_s_attrs;
    }


}
