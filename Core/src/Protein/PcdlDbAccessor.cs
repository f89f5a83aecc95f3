// The accessor of the compound library (.cdb) access library that the chemistry dictionary
// editor imports glycan libraries with. It implements the program's ICpdDbAccessor, so it stands
// in Core, over the program's own .cdb access (001 PcdlCpdDbAccessor, 005 CDBData).
using System;
using System.Collections.Generic;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;

namespace Agilent.MassSpectrometry.PcdlAccess
{
    /// <summary>
    /// Opens a compound library (.cdb), tells its library type ("Glycans" for a glycan library)
    /// and gives all its compounds as the library holds them (table "Compounds": CompoundName,
    /// Formula, ...); searches are those of the program's accessor. Disposing it only lets it go.
    /// </summary>
    public class PcdlDbAccessor : PcdlCpdDbAccessor, ICpdDbAccessor, IDisposable
    {
        private CDBData m_library;
        private ICpdDbAccessor m_searches;

        bool ICpdDbAccessor.OpenDatabase(string fullPath)
        {
            m_library = null;
            m_searches = new PcdlCpdDbAccessor();
            if (!m_searches.OpenDatabase(fullPath))
            {
                return false;
            }
            CDBData library = new CDBData();
            library.Initialize(fullPath, string.Empty);
            library.SetDatabase(fullPath);
            m_library = library;
            return true;
        }

        string ICpdDbAccessor.DatabaseName
        {
            get { return m_searches.DatabaseName; }
        }

        string ICpdDbAccessor.DatabaseVersion
        {
            get { return m_searches.DatabaseVersion; }
        }

        DataSet ICpdDbAccessor.SearchByFormula(Agilent.MassSpectrometry.DataAnalysis.RadicalSearchMode dbFilter, string formulaToMatch)
        {
            return m_searches.SearchByFormula(dbFilter, formulaToMatch);
        }

        DataSet ICpdDbAccessor.SearchByMass(Agilent.MassSpectrometry.DataAnalysis.RadicalSearchMode dbFilter, double massToMatch, double massTolerance)
        {
            return m_searches.SearchByMass(dbFilter, massToMatch, massTolerance);
        }

        DataSet ICpdDbAccessor.SearchByMassAndTime(Agilent.MassSpectrometry.DataAnalysis.RadicalSearchMode dbFilter, double massToMatch, double massTolerance,
            bool allowEntriesWithoutTimes, double retentionTimeToMatch, double retentionTimeTolerance)
        {
            return m_searches.SearchByMassAndTime(dbFilter, massToMatch, massTolerance, allowEntriesWithoutTimes, retentionTimeToMatch, retentionTimeTolerance);
        }

        List<LibSpectrumInfo> ICpdDbAccessor.SearchSpectrumByID(int Id)
        {
            return m_searches.SearchSpectrumByID(Id);
        }

        /// <summary>The type the opened library declares (empty when it declares none).</summary>
        public string LibraryType
        {
            get
            {
                CDBLibraryInfo info = m_library.GetDatabaseInfo();
                return info == null ? string.Empty : info.LibraryType;
            }
        }

        DataSet ICpdDbAccessor.GetAllDBEntries()
        {
            return m_library.Query(new CDBCompoundsQuery()).Compounds.DataSet;
        }

        void IDisposable.Dispose()
        {
            m_library = null;
        }
    }
}
