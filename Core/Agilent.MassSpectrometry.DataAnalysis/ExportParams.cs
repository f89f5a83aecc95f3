using System;
using System.Linq;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Public Interfaces

    /// <summary>
    /// Interface of Data Export params deining export info
    /// </summary>
    public interface IExportParams
    {
        /// <summary>
        /// Get/Set input file name being exported
        /// </summary>
        string FileName { get; set; }       
        /// <summary>
        /// Get/Set destination path of output file data
        /// </summary>
        string DestinationPath { get; set; }
        /// <summary>
        /// Get/Set indicates whether export files are to be auto named on source file name
        /// </summary>
        bool AutoGenerateOutputFileName { get; set; }
        /// <summary>
        /// Gets or sets the file name option
        /// </summary>
        string OutputFileName { get; set; }        
        /// <summary>
        /// Get/Set indicates whether the exist files are to be over-written
        /// </summary>
        bool Overwrite { get; set; }
        /// <summary>
        /// Get/Set indicates whether to peak detect profile data for export
        /// </summary>
        bool PeakDetectProfileData { get; set; }
        /// <summary>
        /// Get/Set the absolute threshold selection for peak detection
        /// </summary>
        double AbsThreshold { get; set; }
        /// <summary>
        /// Get/Set the percent threholding selection for peak detection
        /// </summary>
        double PctThreshold { get; set; }
        /// <summary>
        /// Get/Set the maximum number of peaks to peak detect upto
        /// </summary>
        Int32 MaxPeakCount { get; set; }
        /// <summary>
        /// Get/Set the absolute threshold used to truncate the profile scan.
        /// </summary>
        double ProfileAbsThreshold { get; set; }
        /// <summary>
        /// Get/Set the Retention time filter value in form of Range (Min-Max)
        /// </summary>
        IRange RTFilterValue { get; set; }
        /// <summary>
        /// Get/Set the MZ filter value in form of Range (Min-Max)
        /// </summary>
        IRange MZFilterValue { get; set; }
        /// <summary>
        /// Get/Set the MS Level for the Data to be extracted.
        /// </summary>
        MSLevel MSLevelValue { get; set; }      
        /// <summary>
        /// Get/Set the File Type the Data should be exported in
        /// </summary>
        ExportFileTypes ExportFileType { get; set; }
        /// <summary>
        /// Get/Set the Delimiter if csv is used as the Export Mode
        /// </summary>
        TextDelimiterTypes TextDelimiter { get; set; }
        /// <summary>
        /// Get/Set the storage mode to extract from files holding both profile and peak data
        /// </summary>
        MSStorageMode ExtractionTypeForDualModeStorageFiles { get; set; }

        /// <summary>
        /// Validate the parameters to see if they are complete and in correct form
        /// </summary>
        bool ValidateParams();
    }

    /// <summary>
    /// Interface for Export Data File
    /// </summary>
    public interface IExportDataFile
    {
        /// <summary>
        /// Initialize the Export Data File
        /// </summary>
        bool Initialize();
        /// <summary>
        /// Do the data export based on the input parameters
        /// </summary>
        void DoExportDataFile(IExportParams exportParams);
    }

    #endregion //Public Interfaces

    #region Public Enums

    /// <summary>
    /// Enums representing the type of export file that the data can be exported as.
    /// </summary>
    public enum ExportFileTypes
    {
        /// <summary>
        /// The order matters because an unset ExportFileType field takes the first member; adding a
        /// member before CSV would change that default.
        /// </summary>
        CSV,
        TOF_CSV,
        MZXML,
        MZML,
        // The spellings of the data file export program: its options control, its main form and
        // the file type its settings keep.
        OfflineTransform = CSV,
        OfflineCSV = TOF_CSV,
        MzXML = MZXML,
        MzML = MZML,
        TOF = TOF_CSV,
        ExportMHDataFileType = CSV,
        MHDataFileType = TOF_CSV,
        ExportFileType = MZXML,
        MHDataFile = MZML,
        // The types its file browser and file list start with: data folders to reprocess or to
        // build a reference library from, and CEF files.
        DReprocess,
        DRefDbBuild,
        CEF_MH_WITH_LOCKMASS
    }

    /// <summary>
    /// Enums representing the delimiter used if data is to be exported in csv
    /// </summary>
    public enum TextDelimiterTypes
    {
        /// <summary>
        /// Inserting members before COMMA shifts the numeric values of later members for anything
        /// that stores them as numbers.
        /// </summary>
        SPACE,
        TAB,
        COMMA,
        COLON,
        SEMICOLON,
        // The spellings of the data file export program.
        Space = SPACE,
        Tab = TAB,
        Comma = COMMA,
        Colon = COLON,
        SemiColon = SEMICOLON
    }
    #endregion //Public Enums

    #region Wrapper DataClass for Export Params

    /// <summary>
    /// Wrapper DataClass for Export Params
    /// </summary>
    public class ExportParams : IExportParams
    {
        #region Private Members

        /// <summary>
        /// Strings start empty rather than null, so reading a path or name from a fresh instance
        /// never yields null unless a caller assigns null.
        /// </summary>
        private string m_FileName = "";
        private string m_DestinationPath = "";
        private bool m_AutoGenFileName = false;
        private string m_OutFileName = "";
        private bool m_Overwrite = false;
        private bool m_PeakDetectProfileData = false;
        private double m_AbsThreshold = 0;
        private double m_PctThreshold = 0;
        /// <summary>
        /// A newly created instance caps peak detection at 100 peaks unless the caller sets another
        /// count.
        /// </summary>
        private int m_MaxPeakCount = 100;
        private double m_ProfileAbsThreshold = 0;
        /// <summary>
        /// Each instance gets its own range object, so changing one instance's retention time
        /// filter never touches another's default.
        /// </summary>
        private IRange m_RTFilterRange = new MinMaxRange();
        private IRange m_MZFilterRange = new MinMaxRange();
        /// <summary>
        /// Plain MS level is the default extraction level.
        /// </summary>
        private MSLevel m_MSLevel = MSLevel.MS ;
        /// <summary>
        /// No initializer, so a new instance exports as the first ExportFileTypes member, CSV.
        /// </summary>
        private ExportFileTypes m_FileType;
        /// <summary>
        /// Comma is the default delimiter; it applies to the text output formats.
        /// </summary>
        private TextDelimiterTypes m_TextDelimiter = TextDelimiterTypes.COMMA;
        private MSStorageMode m_ExtractionTypeForDualModeStorageFiles = MSStorageMode.MSProfileSpectra;
             
        #endregion //Private Members

        /// <summary>
        /// Every field already has its default from the field initializers, so the constructor adds
        /// nothing.
        /// </summary>
        public ExportParams()
        {

        }

        #region Public Interface Implematation

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public string DestinationPath
        {
            get { return m_DestinationPath; }
            set { m_DestinationPath = value; }
        }
        public bool AutoGenerateOutputFileName
        {
            get { return m_AutoGenFileName; }
            set { m_AutoGenFileName = value; }
        }
        /// <summary>
        /// This name takes effect alongside AutoGenerateOutputFileName; the class itself never
        /// checks the two against each other.
        /// </summary>
        public string OutputFileName
        {
            get { return m_OutFileName; }
            set { m_OutFileName = value; }
        }
        public bool Overwrite
        {
            get { return m_Overwrite; }
            set { m_Overwrite = value; }
        }
        public bool PeakDetectProfileData
        {
            get { return m_PeakDetectProfileData; }
            set { m_PeakDetectProfileData = value; }
        }
        public double AbsThreshold
        {
            get { return m_AbsThreshold; }
            set { m_AbsThreshold = value; }
        }

        public double PctThreshold
        {
            get { return m_PctThreshold; }
            set { m_PctThreshold = value; }
        }

        public int MaxPeakCount
        {
            get { return m_MaxPeakCount; }
            set { m_MaxPeakCount = value; }
        }

        public double ProfileAbsThreshold
        {
            get { return m_ProfileAbsThreshold; }
            set { m_ProfileAbsThreshold = value; }
        }

        public IRange RTFilterValue
        {
            get { return m_RTFilterRange; }
            // The setter stores the given reference as is, with no null check, so a caller that
            // keeps the range can still change it afterwards.
            set { m_RTFilterRange = value; }
        }

        public IRange MZFilterValue
        {
            get { return m_MZFilterRange; }
            set { m_MZFilterRange = value; }
        }

        public MSLevel MSLevelValue
        {
            get { return m_MSLevel ; }
            set { m_MSLevel = value; }
        }

        public ExportFileTypes ExportFileType
        {
            get { return m_FileType; }
            set { m_FileType = value; }
        }

        public TextDelimiterTypes TextDelimiter
        {
            get { return m_TextDelimiter; }
            set { m_TextDelimiter = value; }
        }

        /// <summary>
        /// Only profile or peak spectra may be chosen for files that hold both storage modes; any
        /// other storage mode is rejected by the setter.
        /// </summary>
        public MSStorageMode ExtractionTypeForDualModeStorageFiles
        {
            get { return m_ExtractionTypeForDualModeStorageFiles; }
            set
            {
                // Throws NotSupportedException naming the rejected mode, and the stored value
                // stays unchanged, so a failed assignment leaves the previous choice (profile
                // spectra by default) in place.
                if (value != MSStorageMode.MSProfileSpectra && value != MSStorageMode.MSPeakSpectra)
                    throw new NotSupportedException(value.ToString());
                m_ExtractionTypeForDualModeStorageFiles = value; 
            }
        }
        /// <summary>
        /// Returns true for every combination of values, so callers get no signal from it about
        /// empty paths, thresholds or filter ranges.
        /// </summary>
        public bool ValidateParams()
        {
            return true;
        }
     #endregion //Public Interface Implematation
    }

    #endregion //Wrapper DataClass for Export Params
}
