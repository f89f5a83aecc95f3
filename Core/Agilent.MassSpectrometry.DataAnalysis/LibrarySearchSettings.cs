/*
 * Stores a library search configuration as seven separate references, one per
 * ILibrarySearchSettings property, with no checks or conversion. Each property reads or writes
 * only its own backing field. Callers therefore share whatever objects they assign, and a property
 * that was never set returns null.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class LibrarySearchSettings : ILibrarySearchSettings
    {
        #region ILibrarySearchSettings interface
        /// <summary>
        /// The backing fields start null and are assigned only through the interface properties
        /// below; nothing in the class sets them on its own.
        /// </summary>
        private IPSetMultipleLibrarySelection _multipleLibrarySelection;
        private IPSetLibrarySearch _unitmasssearchSettings;
        private IPSetLibrarySearchLC _accmasssearchSettings;
        private IPSetPeakFilter _peakFitler;
        private IBDAFileInformation _fileInfo;
        private IPSetLibrarySelection _librarySelection;
        private IPSetLibrarySearchBase _librarySearchBase;

        /// <summary>
        /// Every property is implemented explicitly, so it can be reached only through an
        /// ILibrarySearchSettings reference and not through a variable typed as
        /// LibrarySearchSettings.
        /// </summary>
        IPSetMultipleLibrarySelection ILibrarySearchSettings.MultiLibrarySelection
        {
            get
            {
                return _multipleLibrarySelection;
            }
            set
            {
                _multipleLibrarySelection = value;
            }
        }
        
        /// <summary>
        /// Parameters for unit mass library search method
        /// </summary>
        IPSetLibrarySearch ILibrarySearchSettings.UnitMassSearchSettings
        {
            get
            {
                return _unitmasssearchSettings;
            }
            set
            {
                _unitmasssearchSettings = value;
            }
        }

        /// <summary>
        /// Parameters for accurate mass library search method
        /// </summary>
        IPSetLibrarySearchLC ILibrarySearchSettings.AccurateMassSearchSettings
        {
            get
            {
                return _accmasssearchSettings;
            }
            set
            {
                _accmasssearchSettings = value;
            }
        }

        /// <summary>
        /// Scan or peak filter parameters
        /// </summary>
        IPSetPeakFilter ILibrarySearchSettings.PeakFilter
        {
            get
            {
                return _peakFitler;
            }
            set
            {
                _peakFitler = value;
            }
        }

        /// <summary>
        /// Library file information
        /// </summary>
        IBDAFileInformation ILibrarySearchSettings.FileInformation
        {
            get
            {
                return _fileInfo;
            }
            set
            {
                _fileInfo = value;
            }
        }

        /// <summary>
        /// Library selection/order
        /// </summary>
        IPSetLibrarySelection ILibrarySearchSettings.LibrarySelection
        {
            get
            {
                return _librarySelection;
            }
            set
            {
                _librarySelection = value;
            }
        }

        /// <summary>
        /// SearchSettings has its own field, separate from UnitMassSearchSettings and
        /// AccurateMassSearchSettings, so assigning any one of the three leaves the other two
        /// unchanged.
        /// </summary>
        IPSetLibrarySearchBase ILibrarySearchSettings.SearchSettings
        {
            get
            {
                return _librarySearchBase;
            }
            set
            {
                _librarySearchBase = value;
            }
        }
        #endregion
    }
}
