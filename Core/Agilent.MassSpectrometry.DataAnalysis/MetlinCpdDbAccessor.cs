/*
 * Answers compound database searches from a Metlin database through the ICpdDbAccessor interface.
 * OpenDatabase first checks the Metlin license, then creates m_metlinDB and points it at the given
 * path. Each search builds a MetlinQuery and fills in its criteria, converting the caller's
 * RadicalSearchMode with GetMetlinRadicalSearchMode where one is given, then takes the Compounds
 * DataSet from the query result. That DataSet goes through GetQualDataSetFromMetlinDataSet, which
 * renames its table and columns in place and drops the others, and the same object is returned.
 * The attribute-definition, clone, dispose and spectrum members throw rather than answer.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;
using System.Data;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Metlin;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Summary description for MetlinCpdDbAccessor.
    /// </summary>
    public class MetlinCpdDbAccessor : DisposableBase, ICpdDbAccessor
    {
		/// <summary>
		/// Stays null until OpenDatabase passes the license check; the searches run their queries
		/// through it.
		/// </summary>
		Metlin.Metlin m_metlinDB;
		/// <summary>
		/// Holds the whole path given to OpenDatabase, not only the file name, so DatabaseName
		/// returns that path.
		/// </summary>
		string m_dbName;

        /// <summary>
        /// Default Construtor
        /// </summary>
        public MetlinCpdDbAccessor()
		{
		}
		
		#region ICpdDb Accessor Members

        string ICpdDbAccessor.DatabaseName
        {
            get
            {
                this.CheckForOpOnDisposedObject();
                // The disposed check runs first and the open-database check second, and each
                // throws InvalidOperationException before the field is read.
                this.CheckForOpenDB ();
                return m_dbName;
            }
        }

        string ICpdDbAccessor.DatabaseVersion
        {
            get
            {
                this.CheckForOpOnDisposedObject();
                this.CheckForOpenDB ();
                // A fixed version string, whatever database was opened; it is returned only after
                // both checks pass.
                return "1";
            }
        }

        bool ICpdDbAccessor.OpenDatabase(string fullPath)
        {
            // On a failed license check this returns false before m_metlinDB is touched, so a
            // database opened by an earlier call stays in use.
            if (!Metlin.Metlin.ValidLicense())
                return false;

			m_metlinDB = new Metlin.Metlin();
			// Initialize and then SetDatabase each receive fullPath. The method returns true
			// whenever the license check passes and does not look at what these calls did.
			m_metlinDB.Initialize(fullPath, "Agilent Technologies, Inc.");
			m_metlinDB.SetDatabase(fullPath);
			m_dbName = fullPath;
			return true;
        }

        DataSet ICpdDbAccessor.SearchByFormula(RadicalSearchMode dbFilter, string formulaToMatch)
        {
            try
            {
		        MetlinQuery query = new MetlinQuery();
		        query.Formula = formulaToMatch;
		        query.radicalSearchMode = GetMetlinRadicalSearchMode(dbFilter);

		        // The results object contains a DataSet
		        DataSet compoundResults = m_metlinDB.Query(query).Compounds.DataSet;
		        // The renaming works on the same DataSet that is returned, so callers get a
		        // "SearchResults" table with the renamed columns.
		        GetQualDataSetFromMetlinDataSet(compoundResults);
		        return compoundResults;
            }
            catch
            {
                // A bare throw rethrows the caught exception with its stack trace intact, so
                // failures reach the caller as they came from the query.
                throw;
            }
        }
        
        DataSet ICpdDbAccessor.SearchByMass(RadicalSearchMode dbFilter, double massToMatch, double massTolerance)
        {
            MetlinQuery query = new MetlinQuery();
            query.Mass = massToMatch;
            // The tolerance is passed through unchanged; the matching window is applied inside the
            // Metlin query, not here.
            query.massTolerance = massTolerance;
            query.radicalSearchMode = GetMetlinRadicalSearchMode(dbFilter);

            // The results object contains a DataSet
            DataSet compoundResults = m_metlinDB.Query(query).Compounds.DataSet;
            GetQualDataSetFromMetlinDataSet(compoundResults);
            return compoundResults;
        }

        DataSet ICpdDbAccessor.SearchByMassAndTime(RadicalSearchMode dbFilter, double massToMatch, double massTolerance, bool allowEntriesWithoutTimes, double retentionTimeToMatch, double retentionTimeTolerance)
        {
            MetlinQuery query = new MetlinQuery();
            query.Mass = massToMatch;
            query.massTolerance = massTolerance;
            query.RetentionTime = retentionTimeToMatch;
            query.retentionTimeTolerance = retentionTimeTolerance;
            // allowEntriesWithoutTimes becomes includeNullRTs, which lets compounds with no
            // retention time into the results.
            query.includeNullRTs = allowEntriesWithoutTimes;
            query.radicalSearchMode = GetMetlinRadicalSearchMode(dbFilter);

            // The results object contains a DataSet
            DataSet compoundResults = m_metlinDB.Query(query).Compounds.DataSet;
            GetQualDataSetFromMetlinDataSet(compoundResults);
            return compoundResults;
        }
    
        private Metlin.RadicalSearchMode GetMetlinRadicalSearchMode(RadicalSearchMode searchMode)
        {
            // None is the fallback: any value outside the four cases below, such as
            // RadicalSearchMode's other members, is passed on as None.
            Metlin.RadicalSearchMode searchMetlinMode = Metlin.RadicalSearchMode.None;

            switch (searchMode)
            {
                    // Each case maps to the Metlin member of the same name.
                    case RadicalSearchMode.SearchCations:
                        searchMetlinMode = Metlin.RadicalSearchMode.SearchCations;
                        break;
                    case RadicalSearchMode.SearchRadicalCations:
                        searchMetlinMode = Metlin.RadicalSearchMode.SearchRadicalCations;
                        break;
                    case RadicalSearchMode.SearchCationsAndAnions:
                        searchMetlinMode = Metlin.RadicalSearchMode.SearchCationsAndAnions;
                        break;
                    case RadicalSearchMode.SearchCationsAndAnionsAndRadicalCations:
                        searchMetlinMode = Metlin.RadicalSearchMode.SearchCationsAndAnionsAndRadicalCations;
                        break;
            }
            
            return searchMetlinMode;
        }

        DataSet ICpdDbAccessor.GetAllDBEntries()
        {
            // No criteria are set on this query, not even a radical search mode.
            MetlinQuery query = new MetlinQuery();

            // The results object contains a DataSet
            DataSet compoundResults = m_metlinDB.Query(query).Compounds.DataSet;
            GetQualDataSetFromMetlinDataSet(compoundResults);
            return compoundResults;
        }

        /// <summary>
        /// Searching the spectrum by compound ID (not supported)
        /// </summary>
        /// <param name="Id">Compound ID</param>
        List<LibSpectrumInfo> ICpdDbAccessor.SearchSpectrumByID(int Id)
        {
            // Spectra are never read from Metlin; every call throws.
            throw new NotSupportedException();
        }

        #endregion
	
        #region IDisposable

        void IDisposable.Dispose()
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        #endregion

        #region Result attribute definitions

        /// <summary>
        /// Each member in this region throws the not-implemented resource message, so attribute
        /// metadata for Metlin results must come from elsewhere.
        /// </summary>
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

        #region ICloneable Members

        object ICloneable.Clone()
        {
            throw new Exception(Resources.Method_Or_Operation_Is_Not_Implemented);
        }

        #endregion

        #region Private helpers

        private void CheckForOpenDB ()
        {
            if (m_metlinDB == null)
            {
                // Thrown from the DatabaseName and DatabaseVersion getters when OpenDatabase has
                // not yet created m_metlinDB.
                throw new System.InvalidOperationException ("Must open a database before checking ColumnName.");
            }
        }

        private void CheckForOpOnDisposedObject()
        {
            // Disposed comes from DisposableBase.
            if (this.Disposed)
            {
                throw new InvalidOperationException("Attempt to use an object after it was disposed.");
            }
        }

        /// <summary>
        /// Renames the columns in the search result dataset to have Chemstation names.
        /// For now this modifies the incoming dataset, but if we need to preserve the original
        /// we could add a clone or source parameter and return the renamed one
        /// </summary>
        /// <param name="ds">The dataset to change the column names cf</param>
        private static void GetQualDataSetFromMetlinDataSet(DataSet ds)
        {
            // Expects the query result to hold a table named "Compounds"; that table is renamed in
            // place on the next line.
            DataTable tab = ds.Tables["Compounds"]; 
            tab.TableName = "SearchResults";	// shared const between Metlin and XmlCpdDb accessors
	        // The loop runs from the last column down because removing a column shifts the later
	        // indexes. With five columns, removing index 3 leaves indexes 2 to 0 unchanged for the
	        // steps still to come.
	        for (int i = tab.Columns.Count - 1; i >= 0; --i)
	        {
		        DataColumn col = tab.Columns[i];
		        if (col.ColumnName == "CompoundID")
		        {
			        col.ColumnName = "CompoundId";
		        }
		        else if (col.ColumnName == "CompoundName")
		        {
			        // Assigning the same name keeps CompoundName out of the final else branch, so
			        // it is not removed.
			        col.ColumnName = "CompoundName";
		        }
		        else if (col.ColumnName == "Description")
		        {
			        col.ColumnName = "Notes";
		        }
		        else if (col.ColumnName == "Mass")
		        {
			        col.ColumnName = "ReferenceMass";
		        }
		        else if (col.ColumnName == "Formula")
		        {
			        col.ColumnName = "ReferenceMolecularFormula";
		        }
		        else if (col.ColumnName == "CASNumber")
		        {
			        col.ColumnName = "CasId";
		        }
                else if (col.ColumnName == "HMP_ID")
		        {
			        col.ColumnName = "HmpId";
		        }
                else if (col.ColumnName == "KEGG_ID")
                {
			        col.ColumnName = "KeggId";
		        }
		        else if (col.ColumnName == "LMPD_ID")
		        {
			        col.ColumnName = "LipidId";
		        }
		        else if (col.ColumnName == "METLIN_ID")
		        {
			        col.ColumnName = "MetlinId";
		        }
		        else if (col.ColumnName == "RetentionTime")
		        {
			        col.ColumnName = "ReferenceRetentionTime";
		        }
		        else if (col.ColumnName == "MolFile")
		        {
			        col.ColumnName = "Structure";
		        }
		        else
		        {
			        // Any column not matched above is removed, so the table keeps at most the
			        // twelve columns listed.
			        tab.Columns.Remove(col.ColumnName);
		        }
	        }
		}

        #endregion
	}
}
