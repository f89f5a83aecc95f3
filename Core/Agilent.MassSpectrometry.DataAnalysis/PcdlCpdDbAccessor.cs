/*
 * Adapts a PCDL compound database to ICpdDbAccessor. OpenDatabase creates a CDBData and points it
 * at a file. Each search method builds a CDBCompoundsQuery, runs it through that CDBData and
 * reshapes the returned Compounds table in place with GetQualDataSetFromPcdlDataSet. That
 * reshaping renames the table to SearchResults, fills NumSpectra with one spectra query per
 * compound, renames known columns to the names XmlCpdDbAccessor produces and drops every other
 * column, so callers can read results from either accessor the same way. SearchSpectrumByID
 * queries the spectra of one compound and fetches each spectrum's points, again through m_cdbLib,
 * so OpenDatabase must succeed first.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.QuantitativeAnalysis;
namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A compound database accessor for accesing a PCDL database.</summary>
    public class PcdlCpdDbAccessor : DisposableBase, ICpdDbAccessor, IDisposable, IResultAttributeDefinitions, ICloneable
    {
        /// <summary>
        /// Null until OpenDatabase gets past the license check; CheckForOpenDB treats null as no
        /// open database, and every query goes through this instance.
        /// </summary>
        private CDBData m_cdbLib;
        /// <summary>
        /// Holds the full path exactly as passed to OpenDatabase, and is set only after Initialize
        /// and SetDatabase have both returned.
        /// </summary>
        private String m_dbName;
        #region ICpdDbAccessor Members

        string ICpdDbAccessor.DatabaseName
        {
            get
            {
                // The disposed check runs first, so a disposed object reports disposal rather than
                // a missing database.
                CheckForOpOnDisposedObject();
                CheckForOpenDB();
                return m_dbName;
            }
        }
        /// <summary>Returns the version of the PCDL database.</summary>
        /// <remarks>Requires that a PCDL database is loaded.</remarks>
        string ICpdDbAccessor.DatabaseVersion
        {
            get
            {
                CheckForOpOnDisposedObject();
                CheckForOpenDB();
                // Gives the same constant for every database, but only after both guards pass.
                return "1";
            }
        }
        /// <summary>Open PCDL database by full path and file name.</summary>
        /// <remarks>License required to use the PCDL object model, otherwise method ignored.</remarks>
        /// <returns>Returns a value indicating whether the PCDL database was opened.</returns>
        bool ICpdDbAccessor.OpenDatabase(string fullPath)
        {
            // With no valid license, false is returned before any field is touched, so a database
            // opened earlier stays in use.
            if (!CDBData.ValidLicense())
                return false;
            try
            {
                m_cdbLib = new CDBData();
                // Initialize and SetDatabase both receive the same path; an exception from either,
                // or from the constructor, ends in the catch below.
                m_cdbLib.Initialize(fullPath, "Agilent Technologies, Inc.");
                m_cdbLib.SetDatabase(fullPath);
                m_dbName = fullPath;
                return true;
            }
            catch (Exception)
            {
                // The caller only sees false; the exception and its message are dropped.
                return false;
            }
        }
        /// <summary>Search database by matching the chemical formula.</summary>
        System.Data.DataSet ICpdDbAccessor.SearchByFormula(RadicalSearchMode dbFilter, string formulaToMatch)
        {


            try
            {
                CDBCompoundsQuery cdbcq = new CDBCompoundsQuery();
                cdbcq.Formula = formulaToMatch;
                // The caller's radical filter is translated to the PCDL enum before the query
                // runs.
                cdbcq.radicalSearchMode = GetPcdlRadicalSearchMode(dbFilter);
                // The DataSet that owns the Compounds table is what gets returned, after
                // GetQualDataSetFromPcdlDataSet has changed it in place.
                DataSet ds = m_cdbLib.Query(cdbcq).Compounds.DataSet;
                GetQualDataSetFromPcdlDataSet(ds);
                return ds;
            }
            catch
            {
                throw;
            }

        }
        /// <summary>
        /// Follows the same path as SearchByFormula, but sets the mass and its tolerance as the
        /// criteria instead of a formula.
        /// </summary>
        System.Data.DataSet ICpdDbAccessor.SearchByMass(RadicalSearchMode dbFilter, double massToMatch, double massTolerance)
        {
            CDBCompoundsQuery cdbcq = new CDBCompoundsQuery();
            cdbcq.Mass = massToMatch;
            cdbcq.massTolerance = massTolerance;
            cdbcq.radicalSearchMode = GetPcdlRadicalSearchMode(dbFilter);
            DataSet ds =  m_cdbLib.Query(cdbcq).Compounds.DataSet;
            GetQualDataSetFromPcdlDataSet(ds);
            return ds;
        }
        DataSet ICpdDbAccessor.SearchByMassAndTime(RadicalSearchMode dbFilter, double massToMatch, double massTolerance, bool allowEntriesWithoutTimes, double retentionTimeToMatch, double retentionTimeTolerance)
        {
            CDBCompoundsQuery cdbcq = new CDBCompoundsQuery();
            cdbcq.Mass = massToMatch;
            cdbcq.massTolerance = massTolerance;
            cdbcq.RetentionTime = retentionTimeToMatch;
            cdbcq.retentionTimeTolerance = retentionTimeTolerance;
            // includeNullRTs carries allowEntriesWithoutTimes, so the PCDL query itself decides
            // whether compounds without a retention time are kept.
            cdbcq.includeNullRTs = allowEntriesWithoutTimes;
            cdbcq.radicalSearchMode = GetPcdlRadicalSearchMode(dbFilter);
            DataSet ds = m_cdbLib.Query(cdbcq).Compounds.DataSet;
            GetQualDataSetFromPcdlDataSet(ds);
            return ds;

        }
        /// <summary>
        /// Maps each of the four caller modes to its PCDL counterpart; a value outside those cases
        /// leaves ret at the zero value of the PCDL enum.
        /// </summary>
        private Agilent.MassSpectrometry.DataAnalysis.Compounds.RadicalSearchMode GetPcdlRadicalSearchMode(Agilent.MassSpectrometry.DataAnalysis.RadicalSearchMode searchMode)
        {
            Agilent.MassSpectrometry.DataAnalysis.Compounds.RadicalSearchMode ret = default(Agilent.MassSpectrometry.DataAnalysis.Compounds.RadicalSearchMode);
            switch (searchMode)
            {
                case Agilent.MassSpectrometry.DataAnalysis.RadicalSearchMode.OnlyNonRadicals:
                    ret = Agilent.MassSpectrometry.DataAnalysis.Compounds.RadicalSearchMode.NeutralOnly;
                    break;
                case Agilent.MassSpectrometry.DataAnalysis.RadicalSearchMode.OnlyRadicals:
                    ret = Agilent.MassSpectrometry.DataAnalysis.Compounds.RadicalSearchMode.RadicalsOnly;
                    break;
                case Agilent.MassSpectrometry.DataAnalysis.RadicalSearchMode.ShowRadicalsAlso:
                    ret = Agilent.MassSpectrometry.DataAnalysis.Compounds.RadicalSearchMode.RadicalsAlso;
                    break;
                case Agilent.MassSpectrometry.DataAnalysis.RadicalSearchMode.ShowAll:
                    ret = Agilent.MassSpectrometry.DataAnalysis.Compounds.RadicalSearchMode.RadicalSearchModeAll;
                    break;
            }
            return ret;
        }
        /// <summary>Returns all database entries from using PCDL.</summary>
        System.Data.DataSet ICpdDbAccessor.GetAllDBEntries()
        {
            // The query is sent with none of its criteria set, which the summary describes as
            // returning every entry.
            CDBCompoundsQuery cdbcq = new CDBCompoundsQuery();
            DataSet ds =  m_cdbLib.Query(cdbcq).Compounds.DataSet;
            GetQualDataSetFromPcdlDataSet(ds);
            return ds;
        }
        /// <summary>Returns CDB Spectrum information.</summary>
        /// <param name="Id">Required. Compound ID.</param>
        /// <returns>All spectra of the compound with their spectral points, or null when the compound has no spectra.</returns>
        List<LibSpectrumInfo> ICpdDbAccessor.SearchSpectrumByID(int Id)
        {
            CDBSpectraQuery cdbsq = new CDBSpectraQuery();
            CDBDataSet dataSet = new CDBDataSet();
            cdbsq.CompoundID = Id;
            dataSet = m_cdbLib.Query(cdbsq);
            DataTable dt = dataSet.Tables["Spectra"];
            // No Spectra table, or an empty one, gives null rather than an empty list, so callers
            // must test for null.
            if (dt == null || dt.Rows.Count == 0)
                return null;
            List<LibSpectrumInfo> info_list = new List<LibSpectrumInfo>();
            for (int nSpectrum = 0; nSpectrum < dt.Rows.Count; nSpectrum++)
            {
                LibSpectrumInfo item = new LibSpectrumInfo();
                item.CpdId = Id;
                DataRow row = dt.Rows[nSpectrum];
                // Each column is checked for DBNull on its own, and a missing value leaves that
                // LibSpectrumInfo field at its default; numbers are converted with the invariant
                // culture.
                Object temp = row["CollisionEnergy"];
                if (!Convert.IsDBNull(temp))
                    item.CE = Convert.ToDouble(temp, System.Globalization.CultureInfo.InvariantCulture);
                if (!Convert.IsDBNull(row["IonPolarity"]))
                    item.SpecPolarity = (IonPolarity)Enum.Parse(typeof(IonPolarity), row["IonPolarity"].ToString());
                temp = row["SpectrumID"];
                if (!Convert.IsDBNull(temp))
                    item.SpectrumId = Convert.ToInt32(temp, System.Globalization.CultureInfo.InvariantCulture);
                temp = row["SelectedMz"];
                if (!Convert.IsDBNull(temp))
                    item.PrecursorIon = Convert.ToDouble(temp, System.Globalization.CultureInfo.InvariantCulture);
                // This uses SpectrumId read above. If SpectrumID was DBNull, item.SpectrumId keeps
                // its default value. The arrays are filled through out into the item's fields.
                m_cdbLib.GetSpectralPoints(Id, item.SpectrumId, out item.XValues, out item.YValues);
                // One item is added per row of the Spectra table, in table order.
                info_list.Add(item);
            }
            return info_list;
        }

        #endregion

        void IDisposable.Dispose()
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        #region IResultAttributeDefinitions Members
        string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        string IResultAttributeDefinitions.Category(ResultAttribute attribute)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        string IResultAttributeDefinitions.Description(ResultAttribute attribute)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
        {
            get { throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented); }
        }

        bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
        {
            get { throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented); }
        }

        Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }
        #endregion


        object ICloneable.Clone()
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        private void CheckForOpenDB()
        {
            // Guard used by DatabaseName and DatabaseVersion; it throws InvalidOperationException
            // while m_cdbLib is still null.
            if (m_cdbLib == null)
                throw new InvalidOperationException("Must open a database before checking ColumnName.");
        }
        private void CheckForOpOnDisposedObject()
        {
            // Disposed comes from DisposableBase; once it is set, the guarded members throw
            // instead of returning.
            if (Disposed)
                throw new InvalidOperationException("Attempt to use an object after it was disposed.");
        }

        //this is to supplement the number of spectra cannot be got from a public pcdl. 
        private void QueryNumSpectra(DataTable dt)
        {
            // Sends one CDBSpectraQuery per compound row and stores the number of spectra rows
            // returned in NumSpectra, so a result of n compounds costs n extra queries. The cast
            // needs dt to hold typed CompoundsRow rows, as the Compounds table returned by
            // m_cdbLib.Query does.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CDBDataSet.CompoundsRow row = (CDBDataSet.CompoundsRow)dt.Rows[i];
                CDBSpectraQuery qSpec = new CDBSpectraQuery();
                CDBDataSet dSpec = new CDBDataSet();

                qSpec.CompoundID = row.CompoundID;
                dSpec = m_cdbLib.Query(qSpec);

                row.NumSpectra = dSpec.Spectra.Rows.Count;
            }
        }

        //generate the same DataSet like the XmlDb.
        private void GetQualDataSetFromPcdlDataSet(DataSet ds)
        {
            // The table is looked up under its PCDL name and renamed, then counted by
            // QueryNumSpectra before any column is renamed or removed.
            DataTable dt = ds.Tables["Compounds"];
            dt.TableName = "SearchResults";
            QueryNumSpectra(dt);

            // The loop runs from the last column to the first, so removing a column never shifts a
            // column that has not been visited yet. Description becomes Notes and Mass becomes
            // ReferenceMass, while a column that matches no branch is removed. The CompoundName
            // and NumSpectra branches keep their names; they exist so that those two columns are
            // not removed by the final else.
            for (int i = dt.Columns.Count - 1; i >= 0; i--)
            {
                DataColumn col = dt.Columns[i];

                if (col.ColumnName == "CompoundID")
                    col.ColumnName = "CompoundId";
                else if (col.ColumnName == "CompoundName")
                    col.ColumnName = "CompoundName";
                else if (col.ColumnName == "Description")
                    col.ColumnName = "Notes";
                else if (col.ColumnName == "Mass")
                    col.ColumnName = "ReferenceMass";
                else if (col.ColumnName == "Formula")
                    col.ColumnName = "ReferenceMolecularFormula";
                else if (col.ColumnName == "CASNumber")
                    col.ColumnName = "CasId";
                else if (col.ColumnName == "HMP_ID")
                    col.ColumnName = "HmpId";
                else if (col.ColumnName == "KEGG_ID")
                    col.ColumnName = "KeggId";
                else if (col.ColumnName == "LMP_ID")
                    col.ColumnName = "LipidId";
                else if (col.ColumnName == "Agilent_ID")
                    col.ColumnName = "AgilentId";
                else if (col.ColumnName == "METLIN_ID")
                    col.ColumnName = "MetlinId";
                else if (col.ColumnName == "RetentionTime")
                    col.ColumnName = "ReferenceRetentionTime";
                else if (col.ColumnName == "MolFile")
                    col.ColumnName = "Structure";
                else if (col.ColumnName == "NumSpectra")
                    col.ColumnName = "NumSpectra";
                else
                    dt.Columns.Remove(col.ColumnName);
            }
        }
    }

}
