// The accessor of the compound library (.cdb) access library that the chemistry dictionary
// editor imports glycan libraries with. It implements the program's ICpdDbAccessor, so it stands
// in Core, over the program's own .cdb access (001 PcdlCpdDbAccessor, 005 CDBData).
using System;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Compounds;

namespace Agilent.MassSpectrometry.PcdlAccess
{
    /// <summary>
    /// Opens a compound library (.cdb) and tells its library type ("Glycans" for a glycan
    /// library). Disposing it only lets it go.
    /// </summary>
    public class PcdlDbAccessor : PcdlCpdDbAccessor, IDisposable
    {
        /// <summary>The type the opened library declares (empty when it declares none).</summary>
        public string LibraryType
        {
            get
            {
                string path = ((ICpdDbAccessor)this).DatabaseName;
                CDBData library = new CDBData();
                library.Initialize(path, string.Empty);
                library.SetDatabase(path);
                CDBLibraryInfo info = library.GetDatabaseInfo();
                return info == null ? string.Empty : info.LibraryType;
            }
        }

        void IDisposable.Dispose()
        {
        }
    }
}
