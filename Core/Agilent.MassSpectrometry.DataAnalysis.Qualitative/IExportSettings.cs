using System.Collections.Generic;
using Agilent.MassSpectrometry.Utilities;
using Agilent.MassSpectrometry.BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Interface to ExportSettings
    /// </summary>
    public interface IExportSettings
    {
        /// <summary>
        /// Gets or sets the Export Selection paramter set.
        /// </summary>
        IPSetExportSelection ExportSelection { get; set; }

        /// <summary>
        /// Gets or sets the Export Content parameter set.
        /// </summary>
        IPSetExportContent ExportContent { get; set; }

        /// <summary>
        /// Gets or sets the Export Destination parameter set.
        /// </summary>
        IPSetExportDestination ExportDestination { get; set; }

        /// <summary>
        /// Gets or sets the TofPeakFinder parameter set.
        /// </summary>
        IPSetTofPeakFinder TofPeakFinder { get; set; }

        /// <summary>
        /// Gets or sets the MsChargeStateAssignment parameter set.
        /// </summary>
        IPSetChargeStateAssignment MsChargeStateAssignment { get; set; }

        /// <summary>
        /// Gets or sets the MsmsChargeStateAssignment parameter set.
        /// </summary>
        IPSetChargeStateAssignment MsmsChargeStateAssignment { get; set; }

        /// <summary>
        /// Gets or sets the MsPeakFilter parameter set.
        /// </summary>
        IPSetPeakFilter MsPeakFilter { get; set; }

        /// <summary>
        /// Gets or sets the MsmsPeakFilter parameter set.
        /// </summary>
        IPSetPeakFilter MsmsPeakFilter { get; set; }

        /// <summary>
        /// Gets or sets the MzDataExportOptions parameter set.
        /// </summary>
        IPSetMzDataExportOptions MzDataExportOptions { get; set; }

        /// <summary>
        /// Gets or sets the AsrExportOptions parameter set.
        /// </summary>
        IPSetAsrExportOptions AsrExportOptions { get; set; }

        /// <summary>
        /// Gets or sets the ExportInclusionListOptions parameter set.
        /// </summary>
        IPSetExportInclusionList ExportInclusionListOptions { get; set; }

        /// <summary>
        /// Gets or sets list of IDataItem instances which are currently selected for export.
        /// </summary>
        IDataItem[] SelectedAnalysis { get; set; }
    }

    /// <summary>
    /// Interface defines the members required to specify the Export Selection
    /// parameters.
    /// </summary>
    public interface IPSetExportSelection : IParameterSet
    {
        /// <summary>
        /// Enumeration value for the requested export formats.
        /// </summary>
        [PSetMember(Index = 0, EnumType = typeof(ExportFormat))]
        ExportFormat ExportFlags { get; }

        /// <summary>
        /// Sets or clears one format bit within ExportFlags. For example, setting Asr and then Mgf
        /// gives flags 0x0005.
        /// </summary>
        void SetExportFlag(ExportFormat format, bool toExport);
        bool GetExportFlag(ExportFormat format);
        void ClearAllFlags();
        string GetFormatExtension(ExportFormat format);
        ExportFormat SupportedFormats();

        /// <summary>
        /// "new" hides the base Clone so that callers get the typed parameter set back.
        /// </summary>
        new IPSetExportSelection Clone();
        bool Equals(IPSetExportSelection other);
    }

    /// <summary>
    /// Interface defines the members required to specify the Export Content
    /// parameters.
    /// </summary>
    public interface IPSetExportContent : IParameterSet
    {
        /// <summary>
        /// Indicator as to whether the entire data file or only the currently
        /// selected data file should be processed for export.
        /// </summary>
        [PSetMember(Index = 0)]
        bool ExportEntireDataFile { get; set; }

        /// <summary>
        /// Indicator as to whether only the items which are currently highlighted
        /// should be processed for export.
        /// </summary>
        [PSetMember(Index = 1)]
        bool ExportOnlyHighlighted { get; set; }

        /// <summary>
        /// "new" hides the base Clone so that callers get the typed parameter set back.
        /// </summary>
        new IPSetExportContent Clone();
        bool Equals(IPSetExportContent other);
    }
    /// <summary>
    /// Interface defines the members required to specify the Export Destination
    /// parameters.
    /// </summary>
    public interface IPSetExportDestination : IParameterSet
    {
        /// <summary>
        /// Annunciator indicating whether the worklist file should be updated with the report name.
        /// </summary>
        [PSetMember(Index = 0)]
        bool Worklist { get; set; }

        /// <summary>
        /// Annunciator indicating whether each selected data file should be reported individually.
        /// </summary>
        [PSetMember(Index = 1)]
        bool SeparateExportPerDataFile { get; set; }

        /// <summary>
        /// Annunciator indicating whether the reports should be written in the same directory as the data analysis file(s).
        /// </summary>
        [PSetMember(Index = 2)]
        bool ExportToDataFileLocation { get; set; }

        /// <summary>
        /// User specified directory to receive the reports.  (Defaults to directory from which data analysis was invoked).
        /// </summary>
        [PSetMember(Index = 3, UIDesignation = UIDesignation.DirectoryPath)]
        string SpecifiedExportDirectory { get; set; }

        /// <summary>
        /// User specified file name for report.
        /// </summary>
        [PSetMember(Index = 4, UIDesignation = UIDesignation.FilePath)]
        string SpecifiedExportFileName { get; set; }

        /// <summary>
        /// Indicator as to whether the current disposition file name is present in output file location.
        /// </summary>
        [PSetMember(Index = 5)]
        bool OverwriteExistingData { get; set; }

        /// <summary>
        /// "new" hides the base Clone so that callers get the typed parameter set back.
        /// </summary>
        new IPSetExportDestination Clone();
        bool Equals(IPSetExportDestination other);
    }

    /// <summary>
    /// Interface defines the members required to specify the Exclusion List
    /// parameters.
    /// </summary>
    public interface IPSetExportInclusionList : IParameterSet
    {
        /// <summary>
        /// Percentage value of the compound retention time used to make
        /// inclusion/exclusion list.
        /// </summary>
        [PSetMember(Index = 0)]
        double RetentionTimePercent { get; set; }

        /// <summary>
        /// Minimum time value of the compound retention time used to make
        /// inclusion/exclusion list.
        /// </summary>
        [PSetMember(Index = 1)]
        double RetentionTimeMin { get; set; }

        /// <summary>
        /// The maximum precursor ions limit used to make inclusion/exclusion list.
        /// </summary>
        [PSetMember(Index = 2)]
        long PrecursorIonLimit { get; set; }

        /// <summary>
        /// Flag to include maximum precursor ions limit or not while making
        /// inclusion/exclusion list.
        /// </summary>
        [PSetMember(Index = 3)]
        bool LimitPrecursorIons { get; set; }

        /// <summary>
        /// The minimum precursor ion abundance limit used to make
        /// inclusion/exclusion list.
        /// </summary>
        [PSetMember(Index = 4, MinVal = 0)]
        long MinimunIonAbundance { get; set; }

        /// <summary>
        /// Flag to include precursor ion abundance limit or not while making
        /// inclusion/exclusion list.
        /// </summary>
        [PSetMember(Index = 5)]
        bool UseMinIonAbundance { get; set; }

        /// <summary>
        /// Flag to include generate exclusion list entries based upon monoisotopic or average MZ of the formula.
        /// </summary>
        [PSetMember(Index = 6)]
        bool ExportMonoisotopicMz { get; set; }

        /// <summary>
        /// Option to generate exclusion list for specified charge states only
        /// </summary>
        [PSetMember(Index = 7)]
        bool SpecifyChargeStates { get; set; }

        /// <summary>
        /// A list of strings containing the selected charge states.
        /// </summary>
        [PSetMember(Index = 8, UIDesignation = UIDesignation.Label, EnumType=typeof(ChargeStates))]
        ICoreList<string> SelectedChargeStates { get; set; }

        /// <summary>
        /// List of ISpeciesDefinition instances which are currently selected for negative ion polarity.
        /// </summary>
        [PSetMember(Index = 9)]
        ICoreList<ISpeciesDefinition> NegativeIons { get; set; }

        /// <summary>
        /// List of ISpeciesDefinition instances which are currently selected for positive ion polarity.
        /// </summary>
        [PSetMember(Index = 10)]
        ICoreList<ISpeciesDefinition> PositiveIons { get; set; }

        /// <summary>
        /// Chromatography method path which stores precursor exclusion parameters
        /// </summary>
        [PSetMember(Index = 11)]
        string MethodPath { get; set; }

        /// <summary>
        /// Export only highlighted compounds in the compound group table 
        /// if this flag is true
        /// </summary>
        [PSetMember(Index = 12)]
        bool HighlightedCpds { get; set; }

        /// <summary>
        /// The ResultColumnAttribute field to use for sorting in the UI
        /// </summary>
        [PSetMember(Index = 13)]
        ResultAttribute SortExclusionListBy { get; set; }

        /// <summary>
        /// The file format type for the exclusion list
        /// </summary>
        [PSetMember(Index = 14)]
        ExportInclusionListFormat ExpInclusionListFormat { get; set; }

        /// <summary>
        /// Indicates direction of sort
        /// </summary>
        [PSetMember(Index = 15)]
        bool SortAscending { get; set; }

        /// <summary>
        /// Returns the precursor ion priority for the specified charge state.  
        /// Default result is maximum allowable priority which is also the lowest actual priority.
        /// </summary>
        /// <param name="Z">Charge state</param>
        /// <returns>Priority associated with the specified charge state</returns>
        long GetPriorityForChargeState(int Z);

        /// <summary>
        /// "new" hides the base Clone so that callers get the typed parameter set back.
        /// </summary>
        new IPSetExportInclusionList Clone();
        bool Equals(IPSetExportInclusionList other);
    }
}
