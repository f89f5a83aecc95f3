using System;
using System.IO;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Application arguments.
    /// </summary>
    internal class ApplicationArgs
    {
        private bool m_showHelp = false;
        private string[] m_sampleFiles;
        private string[] m_args;
        private int m_currentSampleFileIndex;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="args">Application arguments.</param>
        internal ApplicationArgs(string[] args)
        {
            m_args = args;
        }

        /// <summary>
        /// Gets/Sets the value indicating whether to show help.
        /// </summary>
        internal bool ShowHelp
        {
            get
            {
                return m_showHelp;
            }
            set
            {
                m_showHelp = value;
            }
        }

        /// <summary>
        /// Gets/Sets sample file.
        /// </summary>
        internal string[] SampleFiles
        {
            get
            {
                return m_sampleFiles;
            }

            set
            {
                m_sampleFiles = value;
            }
        }

        /// <summary>
        /// Gets value indicating whether current sample file is the last file in SampleFiles array.
        /// </summary>
        internal bool IsLastSampleFile
        {
            get
            {
                // An empty list counts as being at the last entry, so MoveToNextSampleFile returns
                // an empty string rather than indexing into it.
                if (m_sampleFiles.Length == 0)
                {
                    return true;
                }
                return (m_currentSampleFileIndex == m_sampleFiles.Length - 1);
            }
        }

        /// <summary>
        /// Gets value indicating whether current sample file is the first file in SampleFiles array.
        /// </summary>
        internal bool IsFirstSampleFile
        {
            get
            {
                // The index starts at 0, so the first entry counts as first even before any move.
                return (m_currentSampleFileIndex <= 0);
            }
        }

        /// <summary>
        /// Gets the current sample file index.
        /// </summary>
        internal int CurrentSampleFileIndex
        {
            get
            {
                return this.m_currentSampleFileIndex;
            }
        }

        /// <summary>
        /// Returns next sample file if present else empty string.
        /// </summary>
        /// <returns>Sample file</returns>
        internal string MoveToNextSampleFile()
        {
            string sampleFile = string.Empty;
            // The index only advances when another entry exists; at the end the index stays and an
            // empty string comes back.
            if (!IsLastSampleFile)
            {
                this.m_currentSampleFileIndex++;
                sampleFile = CurrentSampleFile();
            }
            return sampleFile;
        }

        /// <summary>
        /// Returns previous sample file if present else empty string.
        /// </summary>
        /// <returns>Sample file</returns>
        internal string MoveToPreviousSampleFile()
        {
            string sampleFile = string.Empty;
            if (!IsFirstSampleFile)
            {
                this.m_currentSampleFileIndex--;
                sampleFile = CurrentSampleFile();
            }
            return sampleFile;
        }

        /// <summary>
        /// Returns current sample file.
        /// </summary>
        /// <returns>Sample file</returns>
        internal string CurrentSampleFile()
        {
            // Throws if SampleFiles is null or empty, or if the index lies outside the array.
            return SampleFiles[this.m_currentSampleFileIndex];
        }

        /// <summary>
        /// Returns the lastly selected compound source file.
        /// </summary>
        /// <param name="appLogic">Instance of AppManager.</param>
        /// <returns>Reference file path if exists else empty string.</returns>
        internal string CurrentReferenceFile(AppManager appLogic)
        {
            string refFile = string.Empty;
            string refFilePath = string.Empty;
            DifferentialAnalysis diffAna = null;

            IAppState state = appLogic;
            IDataItem[] refFiles;
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            // Both conditions must match: the top-level type and the selected type must each be a
            // compound source file.
            queryBuilder.AddCondition(DataItemXMLAttrs.TopLevelDataItemType, CompareOptions.Equal, ItemType.CompoundSourceFile);
            queryBuilder.AddCondition(DataItemXMLAttrs.SelectedType, CompareOptions.Equal, ItemType.CompoundSourceFile);
            refFiles = state.QueryForDataItems(queryBuilder);

            if (refFiles.Length > 0)
            {
                // Only the first match is used; if it does not hold a DifferentialAnalysis the
                // result stays an empty string.
                diffAna = refFiles[0].InnerDataObject as DifferentialAnalysis;
            }

            if (diffAna != null)
            {
                refFilePath = diffAna.ReferenceFilePath;
            }

            refFile = refFilePath;

            return refFile;
        }

        /// <summary>
        /// Gets the sample file name for a specified index.
        /// </summary>
        /// <param name="index">Index of file in the sample file array.</param>
        /// <returns>Specified sample file name if exists else 'none'.</returns>
        internal string GetSampleFileName(int index)
        {
            string sampleFile = "none";
            try
            {
                // A negative or too large index returns "none" instead of throwing; a null
                // SampleFiles is not caught here.
                sampleFile = this.SampleFiles[index];
            }
            catch (IndexOutOfRangeException ex)
            {
                ex.ToString();
            }

            return sampleFile;
        }
        /// <summary>
        /// Parse application arguments.
        /// </summary>
        /// <returns>Error message string if any error or else empty</returns>
        internal string Parse()
        {
            string strErroMessage = string.Empty;
            // With no arguments nothing is parsed and help is shown; the returned message is then
            // empty.
            if (m_args.Length >= 1)
            {
                strErroMessage = this.ExtractParameters();
            }
            else
            {
                this.m_showHelp = true;
            }

            return strErroMessage;
        }

        /// <summary>
        /// Extract parameters from arguments.
        /// </summary>
        /// <returns>Error message string if any error or else empty.</returns>
        private string ExtractParameters()
        {
            string samples = string.Empty;
            string sample_cmdSwitch = "/sam";
            string sample_cmdSwitch2 = "/sam:";
            string filePath_cmdSwitch = "/file";
            string filePath_cmdSwitch2 = "/file:";
            // Help is assumed until a recognised switch clears it in GetSampleFilesString, so an
            // unknown first argument ends up showing help.
            m_showHelp = true;
            string strErroMessage = string.Empty;
            // Only the first argument is read; any further arguments are ignored.
            string arg = this.m_args[0];
            // The longer switch is tried first: "/sam" is a prefix of "/sam:", so testing "/sam"
            // first would leave the colon in the value, e.g. "/sam:C:\a" would yield ":C:\a".
            samples = GetSampleFilesString(sample_cmdSwitch2, sample_cmdSwitch, arg);
            if (!string.IsNullOrEmpty(samples))
            {
                this.m_sampleFiles = GetSampleFileArray(samples);
            }
            else
            {
                // The file switch is only tried when the sample switch gave nothing, so "/sam"
                // with an empty value also falls through to here.
                samples = GetSampleFilesString(filePath_cmdSwitch2, filePath_cmdSwitch, arg);
                if (!string.IsNullOrEmpty(samples))
                {
                    strErroMessage = ValidateTextFile(samples);
                    if (string.IsNullOrEmpty(strErroMessage))
                    {
                        // Each line becomes one entry, including blank and "#" lines;
                        // ValidateSampleFiles drops those later.
                        this.m_sampleFiles = File.ReadAllLines(samples);
                    }
                }
            }
            return strErroMessage;
        }

        /// <summary>
        /// Validates the input file.
        /// </summary>
        /// <param name="strTextFilePath">File name and path to validate.</param>
        /// <returns>Returns error message.</returns>
        private string ValidateTextFile(string strTextFilePath)
        {
            string strErrMessage = string.Empty;
            string message = "Please specify one \".txt\" file containing sample file path(s).";
            string message1 = "\nDoes not exist or is invalid. Please check the filename/path and try again.\n";
            string strTextFileExn = ".txt";
            // A directory also passes this check, so a folder named with a ".txt" extension is
            // accepted here and would fail only when its lines are read.
            if (File.Exists(strTextFilePath) || Directory.Exists(strTextFilePath))
            {
                string ext = Path.GetExtension(strTextFilePath);
                // The comparison ignores case, so ".TXT" is accepted as well.
                if (!ext.Equals(strTextFileExn, StringComparison.CurrentCultureIgnoreCase))
                {
                    strErrMessage += message;
                }
            }
            else
            {
                // The path is placed first in the message, e.g. "list.txt" gives "list.txt" then a
                // newline and the rest of the text.
                strErrMessage += strTextFilePath + message1;
            }

            return strErrMessage;
        }

        /// <summary>
        /// Validates the input sample files.
        /// </summary>
        /// <param name="arrSampleFiles">Sample Files array</param>
        /// <returns>Returns error message.</returns>
        internal string ValidateSampleFiles(string[] arrSampleFiles)
        {
            string error = string.Empty;
            string comment = "#";
            string strIsMaxError = "Please specify less then {0} sample files.";
            string strIsExists = "The following list of files do not exist or are invalid. \nPlease check the filenames/path and try again.\n";
            StringBuilder strErr = null;
            System.Collections.Generic.List<string> lstSampleFiles = null;

            // An array length can never exceed int.MaxValue, so this branch is never taken.
            if (arrSampleFiles.Length > int.MaxValue)
            {
                error = string.Format(strIsMaxError, int.MaxValue);
                return error;
            }

            lstSampleFiles = new System.Collections.Generic.List<string>();
            for (int i = 0; i < arrSampleFiles.Length; i++)
            {
                string sampleDir = arrSampleFiles[i].Trim();
                // Blank lines and lines starting with "#" are skipped silently and are not
                // reported as missing.
                if (!string.IsNullOrEmpty(sampleDir) && !sampleDir.StartsWith(comment))
                {
                    if (!Directory.Exists(sampleDir))
                    {
                        if (strErr == null)
                        {
                            strErr = new StringBuilder(strIsExists);
                        }
                        strErr.AppendLine(sampleDir);
                        // Missing folders are reported but left out, so the resulting list only
                        // holds folders that exist at validation time.
                        continue;
                    }
                    lstSampleFiles.Add(sampleDir);
                }
            }

            if (strErr != null)
            {
                error = strErr.ToString();
            }

            // The stored list is replaced by the filtered one even when errors were found; the
            // index is not reset, so it may now point past the end.
            this.m_sampleFiles = lstSampleFiles.ToArray();
            lstSampleFiles.Clear();

            return error;
        }

        /// <summary>
        /// Returns a string containing sample files/ sample sets.
        /// </summary>
        /// <param name="switch1">Command line switch</param>
        /// <param name="switch2">Command line switch</param>
        /// <param name="arg">Original Argument</param>
        /// <returns></returns>
        private string GetSampleFilesString(string switch1, string switch2, string arg)
        {
            string samples = string.Empty;
            if (arg.StartsWith(switch1, StringComparison.InvariantCultureIgnoreCase))
            {
                samples = NormalizeFilePath(arg, switch1);
                this.m_showHelp = false;
            }
            else if (arg.StartsWith(switch2, StringComparison.InvariantCultureIgnoreCase))
            {
                samples = NormalizeFilePath(arg, switch2);
                this.m_showHelp = false;
            }
            return samples;
        }

        /// <summary>
        /// Normalize the string input.
        /// </summary>
        /// <param name="arg">Argument</param>
        /// <param name="cmd_switch">Command switch</param>
        /// <returns>String</returns>
        private static string NormalizeFilePath(string arg, string cmd_switch)
        {
            // Removes the switch and surrounding spaces, e.g. "/sam: A,B " with switch "/sam:"
            // gives "A,B".
            return arg.Substring(cmd_switch.Length).Trim();
        }

        /// <summary>
        /// Parses the input String and returns the sample files as a string array.
        /// </summary>
        /// <param name="str_sampleFile">Input string.</param>
        /// <returns>An array of sample files.</returns>
        private static string[] GetSampleFileArray(string str_sampleFile)
        {
            char separator = ',';
            string[] sampleFileArr = null;
            // An empty input returns null rather than an empty array.
            if (!string.IsNullOrEmpty(str_sampleFile))
            {
                // Entries are split on commas only and are not trimmed here; "A, B" gives "A" and
                // " B", which ValidateSampleFiles trims later.
                if (str_sampleFile.Contains(separator.ToString()))
                {
                    sampleFileArr = str_sampleFile.Split(separator);
                }
                else
                {
                    sampleFileArr = new[] { str_sampleFile };
                }
            }
            return sampleFileArr;
        }
    }
}
