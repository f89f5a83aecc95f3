namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// ExportUserSettings object contains general parameters needed to export one or more data file(s) using ExportDataFile object.
    /// </summary>
    public class ExportUserSettings : ExportParams 
    {
        private string[] m_DataFiles; 
        private string[] m_OutputFileNames; 
        private bool m_IsAbsolutePath; 
        private bool m_OverwriteFiles; 
        /// <summary>
        /// Both arrays start null, not empty, so readers must check for null before use.
        /// </summary>
        public ExportUserSettings()
        {
            m_DataFiles = null; 
            m_OutputFileNames = null; 
            m_IsAbsolutePath = false;
            m_OverwriteFiles = false;
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        public ExportUserSettings(ExportUserSettings source)
        {
            if (source != null)
            {
                this.OverwriteFiles = source.OverwriteFiles;
                this.AbsThreshold = source.AbsThreshold;
                this.AutoGenerateOutputFileName = source.AutoGenerateOutputFileName;
                this.DestinationPath = source.DestinationPath;
                this.FileName = source.FileName;
                this.IsAbsoluteLocation = source.IsAbsoluteLocation;
                this.MaxPeakCount = source.MaxPeakCount;
                this.OutputFileName = source.OutputFileName;
                this.Overwrite = source.Overwrite;
                this.PctThreshold = source.PctThreshold;
                this.PeakDetectProfileData = source.PeakDetectProfileData;
                this.DataFilesToExport = source.DataFilesToExport;
                this.ExportedFileNames = source.ExportedFileNames;
                this.ProfileAbsThreshold = source.ProfileAbsThreshold;
                this.RTFilterValue = source.RTFilterValue;
                this.MZFilterValue = source.MZFilterValue;
                this.MSLevelValue = source.MSLevelValue;
                this.ExportFileType = source.ExportFileType;
                this.TextDelimiter = source.TextDelimiter;
            }
            else
            {
                // The text passed here becomes the parameter name of the exception, not its
                // message.
                throw new System.ArgumentNullException("Source object for copy constructor can not be null");
            }
        }
        /// <summary>
        ///  File paths of the datafiles to be exported using ExportDataFileUI
        /// </summary>
        public string[] DataFilesToExport
        {
            get
            {
                return m_DataFiles;
            }
            set
            {
                m_DataFiles = value;
            }
        }
        /// <summary>
        /// File names of the data files to be exported using the ExportDataFile
        /// </summary>
        public string[] ExportedFileNames
        {
            get
            {
                return m_OutputFileNames;
            }
            set
            {
                m_OutputFileNames = value;
            }
        }
        /// <summary>
        /// True if file path is absolute; False if file path is relative to Data Directory
        /// </summary>
        public bool IsAbsoluteLocation
        {
            get
            {
                return m_IsAbsolutePath;
            }
            set
            {
                m_IsAbsolutePath = value;
            }
        }
        /// <summary>
        /// True if overwriting enabled, false if overwriting disabled
        /// </summary>
        public bool OverwriteFiles
        {
            get
            {
                return m_OverwriteFiles;
            }
            set
            {
                m_OverwriteFiles = value;
            }
        }

        /// <summary>
        /// ProfileExportMode enumeration value to set PeakDetectProfileData property
        /// </summary>
        public ProfileExportMode ProfileDataExportMode
        {
            set
            {
                if (value == ProfileExportMode.ExportProfile)
                {
                    PeakDetectProfileData = false;
                }
                else
                {
                    PeakDetectProfileData = true;
                }
            }
        }
    }
}
