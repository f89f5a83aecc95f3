/*
 * Describes where exported results are written, using six named parameters stored in the parameter
 * set and exposed through typed properties. Three flags choose the worklist,
 * one-file-per-data-file and data-file-location modes; the others are an export directory, an
 * export file name and an overwrite flag. The flags decide which other parameters matter:
 * UpdateReportableFlags marks only the relevant ones reportable, and Validate checks the directory
 * or the file name only in the modes that use them. Both path checks go through
 * ProcessExportDestPath and ProcessExportFilePath, which throw on a bad path. The path setters let
 * that exception reach the caller, while Validate turns it into a per-parameter validation
 * message.
 */
using System;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Defines Export Destination for User Form
	/// </summary>
	[Serializable]
    public class PSetExportDestination : ParameterSet, IPSetExportDestination 
    {
        #region private member variables
        private readonly int m_version;
        #endregion private member variables

        #region keys
        /// <summary>
        /// These are the keys under which each parameter is stored and looked up in the set; the
        /// properties, Validate and UpdateReportableFlags all index by them.
        /// </summary>
        public static readonly string m_KeyWorklist = @"Worklist";
        public static readonly string m_KeySeparateExportPerDataFile = @"SeparateExportPerDataFile";
        public static readonly string m_KeyExportToDataFileLocation = @"ExportToDataFileLocation";
        public static readonly string m_KeySpecifiedExportDirectory = @"SpecifiedExportDirectory";
        public static readonly string m_KeySpecifiedExportFileName = @"SpecifiedExportFileName";
        public static readonly string m_KeyOverwriteExistingData = @"OverwriteExistingData";
        #endregion keys

        #region display names

        /// <summary>
        /// Display names are read from resources once, when the type is first initialized, and are
        /// shared by every instance.
        /// </summary>
        private static readonly string m_DispWorklist = BaseUtilities.GetResourceString("ExportToBatchLoc", true);
        private static readonly string m_DispSeparateExportPerDataFile = BaseUtilities.GetResourceString("OneExportFile", true);

        private static readonly string m_DispExportToDataFileLocation = BaseUtilities.GetResourceString("AtLocOfDataFile", true);
        private static readonly string m_DispSpecifiedExportDirectory = BaseUtilities.GetResourceString("SpecExportDir", true);
        private static readonly string m_DispSpecifiedExportFileName = BaseUtilities.GetResourceString("SpecExportFileName", true);
        private static readonly string m_DispOverwriteExistingData = BaseUtilities.GetResourceString("OverwriteExistingFile", true);
        #endregion display names

        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public PSetExportDestination()
        {
            // Each parameter is registered under its key, fetched back by that key and then given
            // its value, default and display name. The default mode is worklist off, one export
            // per data file, written beside each data file, with no overwriting.
            BoolParameter bp = new BoolParameter();
            SetParameter(m_KeyWorklist, bp);
            bp = GetParameter(m_KeyWorklist) as BoolParameter;
            bp.Value = false;
            bp.DefaultValue = false;
            bp.DisplayName = m_DispWorklist;

            BoolParameter separateExportParam = new BoolParameter();
            SetParameter(m_KeySeparateExportPerDataFile, separateExportParam);
            separateExportParam = GetParameter(m_KeySeparateExportPerDataFile) as BoolParameter;
            separateExportParam.Value = true;
            separateExportParam.DefaultValue = true;
            separateExportParam.DisplayName = m_DispSeparateExportPerDataFile;

            BoolParameter dataFileLocationParam = new BoolParameter();
            SetParameter(m_KeyExportToDataFileLocation, dataFileLocationParam);
            dataFileLocationParam = GetParameter(m_KeyExportToDataFileLocation) as BoolParameter;
            dataFileLocationParam.Value = true;
            dataFileLocationParam.DefaultValue = true;
            dataFileLocationParam.DisplayName = m_DispExportToDataFileLocation;

            StringParameter sp = new StringParameter();
            SetParameter(m_KeySpecifiedExportDirectory, sp);
            sp = GetParameter(m_KeySpecifiedExportDirectory) as StringParameter;
            // The default directory is the customer home path followed by a Data folder. It is
            // assigned directly, bypassing the checks that the SpecifiedExportDirectory setter
            // applies.
            sp.Value = CoreUtilities.GetCustomerHomePath() + Path.DirectorySeparatorChar + "Data";
            sp.DefaultValue = sp.Value;
            sp.DisplayName = m_DispSpecifiedExportDirectory;

            StringParameter exportFileNameParam = new StringParameter();
            SetParameter(m_KeySpecifiedExportFileName, exportFileNameParam);
            exportFileNameParam = GetParameter(m_KeySpecifiedExportFileName) as StringParameter;
            // Likewise, a fixed default file name is assigned without the path checks.
            exportFileNameParam.Value = "c:\\temp\\exportFile";
            exportFileNameParam.DefaultValue = "c:\\temp\\exportFile";
            exportFileNameParam.DisplayName = m_DispSpecifiedExportFileName;

            BoolParameter overwriteParam = new BoolParameter();
            SetParameter(m_KeyOverwriteExistingData, overwriteParam);
            overwriteParam = GetParameter(m_KeyOverwriteExistingData) as BoolParameter;
            overwriteParam.Value = false;
            overwriteParam.DefaultValue = false;
            overwriteParam.DisplayName = m_DispOverwriteExistingData;

            // This is called last because it reads all three mode flags and indexes every key.
            UpdateReportableFlags();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">Source object to copy from.</param>
        public PSetExportDestination(PSetExportDestination source)
            : base(source)
        {
            // Flags are recomputed from the copied mode values.
            UpdateReportableFlags();
        }
        #endregion constructors

        #region public overrides
        /// <summary>
        /// Clone parameter object
        /// </summary>
        /// <returns>clone of this</returns>
        protected override IParameter MakeClone()
        {
            return new PSetExportDestination(this);
        }

        /// <summary>
        /// Validate object
        /// </summary>
        /// <returns>is object valid</returns>
        public override bool Validate()
        {
            bool validOut = true;
            lock (this)
            {
                validOut = base.Validate();
                // The directory matters only when not exporting to the worklist, writing one file
                // per data file and not writing beside the data file, and it is checked only if
                // base validation passed. For example, the defaults (worklist false, separate
                // true, data-file location true) skip this check.
                if (validOut && (Worklist == false) && (SeparateExportPerDataFile) && (ExportToDataFileLocation == false))
                {
                    StringParameter sp = this[m_KeySpecifiedExportDirectory] as StringParameter;
                    try
                    {
                        string resolvedPath;
                        // The resolved path is discarded; only whether the check throws matters.
                        ProcessExportDestPath(sp.Value, out resolvedPath);
                    }

                    catch (Exception ex)
                    {
                        // A failed check marks the directory parameter itself invalid with the
                        // exception text, so the message stays with that parameter instead of
                        // propagating.
                        validOut = false;
                        sp.IsValid = false;
                        sp.ValidationMessage = ex.Message;
                    }
                }

                // The file name is checked when neither worklist nor per-data-file export is
                // chosen, that is, when all data goes into one file. Unlike the directory check,
                // this one runs even if base validation failed.
                if ((Worklist == false) && (SeparateExportPerDataFile == false))
                {
                    StringParameter sp = this[m_KeySpecifiedExportFileName] as StringParameter;
                    try
                    {
                        string resolvedPath;
                        ProcessExportFilePath(sp.Value, out resolvedPath);
                    }

                    catch (Exception ex)
                    {
                        validOut = false;
                        sp.IsValid = false;
                        sp.ValidationMessage = ex.Message;
                    }
                }
            }

            // IsValid and the reportable flags are updated after the lock is released, so the
            // flags follow the current mode values.
            IsValid = validOut;
            UpdateReportableFlags();

            return validOut;
        }
        #endregion public overrides

        #region private

        private void UpdateReportableFlags()
        {
            this[m_KeyExportToDataFileLocation].IsReportable = true;
            this[m_KeyOverwriteExistingData].IsReportable = true;
            this[m_KeySeparateExportPerDataFile].IsReportable = true;
            this[m_KeySpecifiedExportDirectory].IsReportable = true;
            this[m_KeySpecifiedExportFileName].IsReportable = true;
            this[m_KeyWorklist].IsReportable = true;

            // The lines above set every flag true; these lines then decide each flag from the
            // mode. For example, worklist false, separate true and data-file location false make
            // the directory and data-file-location flags reportable and the file name not. With
            // worklist true, only the worklist parameter stays reportable.
            this[m_KeySpecifiedExportDirectory].IsReportable = (ExportToDataFileLocation == false) && (SeparateExportPerDataFile) && (Worklist == false);
            this[m_KeyExportToDataFileLocation].IsReportable = Worklist == false && SeparateExportPerDataFile == true;
            this[m_KeySpecifiedExportFileName].IsReportable = (Worklist == false) && (SeparateExportPerDataFile == false);
            this[m_KeyOverwriteExistingData].IsReportable = Worklist == false;
            this[m_KeySeparateExportPerDataFile].IsReportable = Worklist == false;

        }
        /// <summary>
        /// Returns true or throws. It throws ArgumentException when ValidatePath rejects the path
        /// or its root is not a current drive, and InvalidOperationException when the directory
        /// exists and is read-only. A directory that does not exist yet passes the read-only test.
        /// </summary>
        private bool ProcessExportDestPath(string expDestPath, out string resolvedPath)
        {
			if( !CoreUtilities.ValidatePath(expDestPath, out resolvedPath) )
                throw new ArgumentException(Resources.InvalidPathExceptionMsg);

            DirectoryInfo di = new DirectoryInfo(resolvedPath);
            if (di.Exists && (di.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                throw new InvalidOperationException(Resources.InvalidAccessExceptionMsg);

            DriveInfo[] drives = DriveInfo.GetDrives();
            bool isValidDrive = false;
            foreach (DriveInfo drive in drives)
            {
                // Drive names are compared to the root case-insensitively, so a root written in
                // lower case still matches its drive.
                if (string.Compare(drive.Name, di.Root.Name, true) == 0)
                {
                    isValidDrive = true;
                    break;
                }
            }

            if (!isValidDrive)
                throw new ArgumentException(Resources.InvalidDriveExceptionMsg);

            return true;
        }

        /// <summary>
        /// Returns true or throws, like ProcessExportDestPath, but checks a file path. The
        /// directory part comes from the raw input, while the FileInfo and the read-only test use
        /// the resolved path.
        /// </summary>
        private bool ProcessExportFilePath(string expFilePath, out string resolvedPath)
        {
            if( !CoreUtilities.ValidatePath(expFilePath, out resolvedPath) )
                throw new ArgumentException(Resources.InvalidFilePathExceptionMsg);

            // Path.GetDirectoryName returns null for a root path such as a bare drive root, which
            // leaves no file name part.
            string dirName = Path.GetDirectoryName(expFilePath);
            if (dirName == null)
                throw new ArgumentException(Resources.EmptyFileNameExceptionMsg);
            
            FileInfo fi;
            try
            {
                // Any exception from building the FileInfo, such as one for an ill-formed name, is
                // replaced by an ArgumentException with the invalid file path message.
                fi = new FileInfo(resolvedPath);
            }
            catch
            {
                throw new ArgumentException(Resources.InvalidFilePathExceptionMsg);
            }

            // An existing read-only file cannot be written, so it is rejected; a missing file
            // passes.
            if (fi.Exists && ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
                throw new InvalidOperationException(Resources.InvalidAccessExceptionMsg);
            
            return true;
        }

		#endregion private

		#region IPSetExportDestination Members

		/// <summary>
		/// Clones Instance
		/// </summary>
		/// <returns>clone of this object</returns>
		public IPSetExportDestination Clone()
		{
			// Cloning goes through MakeClone, which means the copy constructor, and the result is
			// cast to the interface.
			return MakeClone() as IPSetExportDestination;
		}

		/// <summary>
		/// Compares to a similar object
		/// </summary>
		/// <param name="other">this object</param>
		/// <returns>equality test</returns>
		public bool Equals(IPSetExportDestination other)
		{
			return this.Equals((IParameterSet)other);
		}
	    /// <summary>
		/// Is the worklist option enabled
		/// </summary>
		public bool Worklist
		{
			get
			{
				// The getters and setters assume the stored parameter is the BoolParameter the
				// constructor registered; otherwise the as-cast gives null and the access throws.
				BoolParameter bp = this[m_KeyWorklist] as BoolParameter;
				return bp.Value;
			}

			set
			{
				BoolParameter bp = this[m_KeyWorklist] as BoolParameter;
				bp.Value = value;
			}
		}

		/// <summary>
		/// Is option to export results of each data file to a different file enabled?
		/// </summary>
		public bool SeparateExportPerDataFile
		{
            get
            {
                BoolParameter bp = this[m_KeySeparateExportPerDataFile] as BoolParameter;
                return bp.Value;
            }

            set
            {
                BoolParameter bp = this[m_KeySeparateExportPerDataFile] as BoolParameter;
                bp.Value = value;
            }
        }

		/// <summary>
		/// Is file destination at the same location as a data file?
		/// </summary>
		public bool ExportToDataFileLocation
		{
            get
            {
                BoolParameter bp = this[m_KeyExportToDataFileLocation] as BoolParameter;
                return bp.Value;
            }

            set
            {
                BoolParameter bp = this[m_KeyExportToDataFileLocation] as BoolParameter;
                bp.Value = value;
            }
        }

		/// <summary>
		/// Specific Export Directory Location of export data.
		/// Full directory path
		/// </summary>
		public string SpecifiedExportDirectory
		{
            get
            {
                StringParameter sp = this[m_KeySpecifiedExportDirectory] as StringParameter;
                return sp.Value;
            }

            set
            {
                string resolvedPath;
                // ProcessExportDestPath either returns true or throws. An invalid value therefore
                // leaves the stored directory unchanged and the exception goes to the caller,
                // while a valid one is stored in its resolved form rather than as given.
                if (ProcessExportDestPath(value, out resolvedPath))
                {
                    StringParameter sp = this[m_KeySpecifiedExportDirectory] as StringParameter;
                    sp.Value = resolvedPath;
                }
            }
        }

		/// <summary>
		/// ExportResults
		/// </summary>
		public string SpecifiedExportFileName
		{
            get
            {
                StringParameter sp = this[m_KeySpecifiedExportFileName] as StringParameter;
                return sp.Value;
            }

            set
            {
                string resolvedPath;
                // The file name follows the same pattern: the resolved path from
                // ProcessExportFilePath is stored, and a rejected path throws before anything
                // changes.
                if (ProcessExportFilePath(value, out resolvedPath))
                {
                    StringParameter sp = this[m_KeySpecifiedExportFileName] as StringParameter;
                    sp.Value = resolvedPath;
                }
            }
        }

		/// <summary>
		/// If option is to save results to one file, overwriting option on or not.
		/// </summary>
		public bool OverwriteExistingData
		{
            get
            {
                // This flag is reportable only when the worklist is off, and Validate does not
                // check it.
                BoolParameter bp = this[m_KeyOverwriteExistingData] as BoolParameter;
                return bp.Value;
            }

            set
            {
                BoolParameter bp = this[m_KeyOverwriteExistingData] as BoolParameter;
                bp.Value = value;
            }
        }
		#endregion
	}
}
