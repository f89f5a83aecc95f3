using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A compound finding algorithm: finds the compounds of one data file and rebuilds the data
    /// objects of a compound it found.
    /// </summary>
    public interface IFindCompounds
    {
        /// <summary>
        /// Creates the lists that hold the data objects the algorithm returns (set by the caller
        /// before FindCompounds).
        /// </summary>
        ICreateFXDataList FXDataCoreListCreator { get; set; }

        /// <summary>
        /// Finds the compounds of the data file the parameters name.
        /// </summary>
        IFindCpdResults FindCompounds(IFindCompoundsParameters parameters);

        /// <summary>
        /// Rebuilds the data objects of the requested kinds for a compound found earlier.
        /// </summary>
        List<IFXData> GetCpdDataObjects(ICompound compound, ICpdDetails details, CpdDataObjectType type,
            IDataAccess dataAccess, IParameterSet resultOptions);
    }

    /// <summary>
    /// What every compound finding algorithm is handed: the data file and the numbers its first
    /// compound and group get.
    /// </summary>
    public interface IFindCompoundsParameters
    {
        /// <summary>
        /// Number of the first compound found.
        /// </summary>
        int FirstCompoundNumber { get; set; }

        /// <summary>
        /// Number of the first compound group found.
        /// </summary>
        int FirstGroupNumber { get; set; }

        /// <summary>
        /// Name of the analysis (data file) searched.
        /// </summary>
        string AnalysisFileName { get; set; }

        /// <summary>
        /// Access to the data of the analysis searched.
        /// </summary>
        IDataAccess DataAccess { get; set; }
    }

    /// <summary>
    /// The results of a compound finding run.
    /// </summary>
    public interface IFindCpdResults
    {
        /// <summary>
        /// One entry per compound found.
        /// </summary>
        ICoreList<ICpdResult> CpdResultList { get; set; }

        /// <summary>
        /// Highest compound group number used.
        /// </summary>
        int MaxUsedGroupNumber { get; set; }

        /// <summary>
        /// Raw spectra of the compound groups.
        /// </summary>
        ICoreList<IFXData> GrpRawSpectra { get; set; }

        /// <summary>
        /// Chromatograms over all compounds (for example the total compound chromatogram).
        /// </summary>
        ICoreList<IChromatogram> OverallChromatograms { get; set; }

        /// <summary>
        /// Error met during the run; empty when none.
        /// </summary>
        string ErrorMessage { get; set; }
    }
}
