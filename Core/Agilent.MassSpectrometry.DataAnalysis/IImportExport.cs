using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.Compounds;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Interface for import and export of data objects
  /// </summary>
  public interface IImportExport
    {
        // Functions for import and export of data
        void Import( string filePath );
        /// <summary>
        /// Export takes a file path just like Import, so data written by Export can be read back
        /// through Import.
        /// </summary>
        void Export( string filePath );
    }

    public interface IImportExportDetails
    {
        /// <summary>
        /// Exposes a read-only peak list, with no setter.
        /// </summary>
        IMsPeakList MsPeakList { get; }
    }
}
