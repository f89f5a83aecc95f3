using System;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis.Factory;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This class contains the methodology for the system to perform a search of a specified input
    /// of data, against one or more external data sets.  This search can be utilized for library, as
    /// well as other external search outcomes.
    /// </summary>
    public class SpectralLibrarySearch : ISpectralLibrarySearch
    {
        /// <summary>
        /// Static state is shared by all instances. Search writes the peak filter into these
        /// parameters before each use while holding a lock on them, so searches run one at a time here.
        /// </summary>
        private static FindPeaksMSParameters s_peakFinderParams;
        private static IFindPeaks s_peakFinder;

        #region initialize

        /// <summary>
        /// static constructor - Initialize static fields.
        /// </summary>
        static SpectralLibrarySearch()
        {
            s_peakFinder = new FindPeaksMS();
            s_peakFinderParams = new FindPeaksMSParameters();
            s_peakFinderParams.TOFParameters = new PSetTofPeakFinder();
        }

        /// <summary>
        /// constructor
        /// </summary>
        public SpectralLibrarySearch()
        {
        }

        /// <summary>
        /// Determines whether the library is a L, a cdb or an xml type library
        /// </summary>
        /// <param name="libpath">path of the library file</param>
        public static LibrarySearchType WhichLibrarySearch(string libpath)
        {
            // Only the extension decides the engine, case-insensitively: .cdb gives UnifiedSearch,
            // .l gives MSPepSearch, .xml gives MetlinSearch, and any other extension throws.
            string extension = Path.GetExtension(libpath).ToLower();

            if (extension.Equals(".cdb"))
            {
                return LibrarySearchType.UnifiedSearch;
            }
            else if (extension.Equals(".l"))
            {
                return LibrarySearchType.MSPepSearch;
            }
            else if (extension.Equals(".xml"))
            {
                return LibrarySearchType.MetlinSearch;
            }
            else
            {
                IUserMessage um = new UserMessage(ProgramModule.MassSpectralSearch, SpectralLibrarySearchMessages.UnrecognizedLibraryFormat_0, libpath);
                throw new MSDAApplicationException(um);
            }
        }

        /// <summary>
        /// All selected libraries must share one format, or this throws. A null selection throws
        /// the empty-path message, but an empty selection returns MetlinSearch.
        /// </summary>
        public static LibrarySearchType WhichLibrarySearch(ILibrarySearchSettings searchSettings)
        {
            if (searchSettings.MultiLibrarySelection != null)
            {
                int iCount = searchSettings.MultiLibrarySelection.Count;
                LibrarySearchType lastType = LibrarySearchType.Unknown;
                for (int i = 0; i < iCount; i++)
                {
                    LibrarySearchType thisType = SpectralLibrarySearch.WhichLibrarySearch(searchSettings.MultiLibrarySelection.GetPSetLibrarySelection(i).SpectralLibraryPath);
                    if (thisType == LibrarySearchType.MSPepSearch)
                    {
                        if (lastType == LibrarySearchType.Unknown || lastType == LibrarySearchType.MSPepSearch)
                        {
                            lastType = LibrarySearchType.MSPepSearch;
                        }
                        else
                        {
                            IUserMessage um = new UserMessage(ProgramModule.MassSpectralSearch, SpectralLibrarySearchMessages.MultipleLibraryFormatSpecified);
                            throw new MSDAApplicationException(um);
                        }
                    }
                    else if (thisType == LibrarySearchType.UnifiedSearch)
                    {
                        if (lastType == LibrarySearchType.Unknown || lastType == LibrarySearchType.UnifiedSearch)
                        {
                            lastType = LibrarySearchType.UnifiedSearch;
                        }
                        else
                        {
                            IUserMessage um = new UserMessage(ProgramModule.MassSpectralSearch, SpectralLibrarySearchMessages.MultipleLibraryFormatSpecified);
                            throw new MSDAApplicationException(um);
                        }
                    }
                    else if (thisType == LibrarySearchType.MetlinSearch)
                    {
                        if (lastType == LibrarySearchType.Unknown || lastType == LibrarySearchType.MetlinSearch)
                        {
                            lastType = LibrarySearchType.MetlinSearch;
                        }
                        else
                        {
                            IUserMessage um = new UserMessage(ProgramModule.MassSpectralSearch, SpectralLibrarySearchMessages.MultipleLibraryFormatSpecified);
                            throw new MSDAApplicationException(um);
                        }
                    }
                }

                // Unknown remains only when the count is zero, and it falls through to
                // MetlinSearch.
                if (lastType == LibrarySearchType.MSPepSearch)
                {
                    return LibrarySearchType.MSPepSearch;
                }
                else if (lastType == LibrarySearchType.UnifiedSearch)
                {
                    return LibrarySearchType.UnifiedSearch;
                }
                else
                {
                    return LibrarySearchType.MetlinSearch;
                }
            }
            else
            {
                IUserMessage um = new UserMessage(ProgramModule.MassSpectralSearch, SpectralLibrarySearchMessages.EmptyPath_0, string.Empty);
                throw new MSDAApplicationException(um);
            }
        }

        /// <summary>
        /// Determines whether the library is on a network
        /// </summary>
        /// <param name="libpath">path of the library file</param>
        public static bool IsCDBNetworkFile(string libpath)
        {
            bool isNetworkFile = false;
            string extension = Path.GetExtension(libpath).ToLower();

            // Only .cdb files are checked; every other type returns false.
            if (extension.Equals(".cdb"))
            {
                // check for Universal Naming Convention: //server/sharename/path/filename
                if (libpath.StartsWith(@"\\"))
                {
                    isNetworkFile = true;
                }
                // otherwise check the drive type for that partition
                else
                {
                    // The first character is taken as a drive letter. A relative path such as
                    // "lib.cdb" makes DriveInfo look up drive "l", and an unknown drive letter
                    // reports NoRootDirectory rather than Network.
                    DriveInfo di = new DriveInfo(libpath.Substring(0, 1));
                    if (di != null && di.DriveType == DriveType.Network)
                    {
                        isNetworkFile = true;
                    }
                }
            }
            return isNetworkFile;
        }

        #endregion

        #region IMSLibrarySearch methods

        /// <summary>
        /// Finds the peaks of a profile or scan spectrum and then performs
        /// the library search using the given parameters
        /// </summary>
        /// <param name="compound"></param>
        /// <param name="spectrum"></param>
        /// <param name="searchSettings"></param>
        /// <returns>a SearchResult object that contains search outcomes</returns>
        ISpectralLibrarySearchResult ISpectralLibrarySearch.Search(ICompound compound, ISpectrum spectrum, ILibrarySearchSettings searchSettings)
        {
            // Anything that is not a mass spectrum gets an empty result, and no search is run.
            IMassSpectrum massSpec = spectrum as IMassSpectrum;
            if (massSpec == null)
            {
                // non-mass spectrum
                return new SpectralLibrarySearchResult(searchSettings.AccurateMassSearchSettings);
            }

            IMassSpectrum searchSpec = massSpec;
            // Scan and X-mass spectra are reduced to their peaks before matching. Other storage
            // modes are searched as given.
            if (massSpec.Description.MSDetails.MSStorageMode == Agilent.MassSpectrometry.DataAnalysis.MSStorageMode.ScanMassSpectrum || massSpec.Description.MSDetails.MSStorageMode == Agilent.MassSpectrometry.DataAnalysis.MSStorageMode.XMassSpectrum)
            {
                // find the peaklist for processed spectrum
                IPeakList pkList = null;
                lock (s_peakFinderParams)
                {
                    s_peakFinderParams.PeakFilterParameters = searchSettings.PeakFilter;
                    // The peak list is also stored on the caller's spectrum, so the input object is
                    // changed.
                    s_peakFinder.FindPeaks(massSpec, s_peakFinderParams, ref pkList);
                }

                // add peaklist to spectrum
                massSpec.PeakList = pkList;

                // replace xydata with peaklist, without copying
                searchSpec = MassSpectrum.ReplaceXyDataWithPeakList(massSpec);
            }

            // Every library type is searched by UnifiedLibrarySearch here, whatever
            // WhichLibrarySearch returns.
            UnifiedLibrarySearch unifiedLibrarySearch = new UnifiedLibrarySearch();
            return unifiedLibrarySearch.DoSearch(compound, searchSpec, searchSettings);
        }

        #endregion IMSLibrarySearch methods

    } // end class SpectralLibrarySearch
} // end namespace
