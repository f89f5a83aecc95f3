namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    /// <summary>
    /// Give the user the ability to specify destinations or subdirectories
    /// for reports in the same or different locations.
    /// </summary>
    /// 
    public interface IPSetFileLocations : IParameterSet
    {
        #region IPSetFileLocations Members
        /// <summary>
        /// Hidden members are kept in the parameter set but are not shown in the editor.
        /// </summary>
        [PSetMember(Index = 0, Hidden = true)]
        ICoreList<string> AnalysisFileLocation { get; set; }

        /// <summary>
        /// Hidden from the editor. Holds the list of recent method file locations.
        /// </summary>
        [PSetMember(Index = 1, Hidden = true)]
        ICoreList<string> MethodFileLocation { get; set; }

        /// <summary>
        /// Controls whether a method is loaded together with an analysis.
        /// </summary>
        [PSetMember(Index = 2)]
        AnalysisMethodLoadOptions LoadMethodWithAnalysis { get; set; }

        /// <summary>
        /// Whether saved results are loaded together with an analysis.
        /// </summary>
        [PSetMember(Index = 3)]
        bool LoadResultsWithAnalysis { get; set; }

        // Number of recent items to list on the open method menu item
        /// <summary>
        /// Integer number of recent DA method file specifications maintained on the File menu.
        /// </summary>
        [PSetMember(Index=4)]
        int MethodFileMax { get; set; }

        /// <summary>
        /// Integer number of recent data directory specifications maintained on the File menu.
        /// </summary>
        [PSetMember(Index=5)]
        int AnalysisFileMax { get; set; }

        /// <summary>
        /// Hidden from the editor. Holds the files currently selected.
        /// </summary>
        [PSetMember(Index = 6, Hidden = true)]
        ICoreList<string> SelectedFiles { get; set; }

        /// <summary>
        /// indicates whether to run load time automation scripts at data file load time or not
        /// </summary>
        [PSetMember(Index = 7)]
        bool RunLoadTimeScript { get; set; }

        /// <summary>
        /// Last loaded DAMethod to be used with locked results.
        /// </summary>
        [PSetMember(Index = 8, Hidden = true)]
        string LastLoadedMethod { get; set; }

        /// <summary>
        /// the directory containing the window layout file
        /// </summary>
        [PSetMember(Index = 9, Hidden = true)]
        string WindowLayoutDirectory { get; set; }

        /// <summary>
        /// the name of the last used layout
        /// </summary>
        [PSetMember(Index = 10, Hidden = true)]
        string WindowLayoutFilename { get; set; }

        /// <summary>
        /// Save only qualitative analysis information
        /// </summary>
        [PSetMember(Index = 11, Hidden = true)]
        bool SaveOnlyQual { get; set; }

        /// <summary>
        /// Enables the save all command when qual was open by quant
        /// </summary>
        [PSetMember(Index = 12)]
        bool MethodSaveAllEnabled { get; set; }

        /// <summary>
        /// "new" hides the base Clone so that callers get the typed parameter set back.
        /// </summary>
        new IPSetFileLocations Clone();
        bool Equals(IPSetFileLocations other);

        #endregion
    }
}
