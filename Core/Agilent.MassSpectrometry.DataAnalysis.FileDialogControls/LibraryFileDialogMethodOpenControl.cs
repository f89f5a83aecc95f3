/*
 * Gives a file-selection dialog the listing and preselection behaviour for library methods.
 * Initialize stores the filter string, the comma-separated patterns, the starting folder and the
 * files to preselect, and the other members only read that stored state. GetFilteredFiles lists
 * the top-level entries of a folder for each pattern. GetFilesForSelection returns the starting
 * folder and the bare names of the files to preselect. Initialize must run before either one,
 * since both dereference its stored values.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.FileDialogControls
{
    public class LibraryFileDialogMethodOpenControl : IDefaultBehaviour, IFileFilter
    {
        #region IFileFilter Members

        /// <summary>
        /// Holds comma-separated search patterns, such as "*.xml,*.cdb"; each one is upper-cased
        /// before it is matched.
        /// </summary>
        private string m_FilterType;
        private string m_FilterString;
        private string m_initialDir;
        private string[] m_FileNamesToSelect;

        public string FilterString
        {
            get
            {
                return this.m_FilterString;
            }
        }

        public string[] GetFilteredFiles(string baseDirPath)
        {
            string[] Filtered = null;

            if (string.IsNullOrEmpty(baseDirPath))
            {
                return null;
            }

            // Patterns are split on commas only, and the results of all patterns collect in files,
            // so a pattern listed twice gives duplicate entries.
            string[] filters = this.m_FilterType.Split(',');
            ArrayList files = new ArrayList();
            for (int i = 0; i < filters.Length; i++)
            {
                string filter = filters[i].ToUpper();

                if (filter == "*.XML")
                {
                    Filtered = Directory.GetFiles(baseDirPath, filter, SearchOption.TopDirectoryOnly);

                    for (int j = 0; j < Filtered.Length; j++)
                    {
                        files.Add(Filtered[j]);
                    }
                }
                // A *.CDB pattern matches files; any pattern other than *.CDB falls to the else
                // branch and matches subdirectory names.
                if (filter == "*.CDB")
                {
                    Filtered = Directory.GetFiles(baseDirPath, filter, SearchOption.TopDirectoryOnly);

                    for (int j = 0; j < Filtered.Length; j++)
                    {
                        files.Add(Filtered[j]);
                    }
                }
                else
                {
                    Filtered = Directory.GetDirectories(baseDirPath, filter, SearchOption.TopDirectoryOnly);
                    
                    for (int j = 0; j < Filtered.Length; j++)
                    {
                        files.Add(Filtered[j]);
                    }
                }             
            }

            // Filtered holds only the last pattern's matches, so the result comes from the
            // collected list; with no matches this returns an empty array, not null.
            return Filtered = files.ToArray(Type.GetType("System.String")) as string[];
        }

        #endregion

        #region IFileFilter Members

        public void Initialize(string filterString, string filterType, string intialDirectory, string[] selectedFiles)
        {
            this.m_FilterString = filterString;
            this.m_FilterType = filterType;
 
            m_initialDir = intialDirectory;
            m_FileNamesToSelect = selectedFiles;
        }

        #endregion

        #region IDefaultBehavior Members

        public string DefaultExtension
        {
            get
            {
                return ".xml";
            }
        }

        public string[] GetFilesForSelection(out string initialDirectory)
        {
            initialDirectory = m_initialDir;
            // Each stored path is cut down to its file name, so Lib\a.xml becomes a.xml, and the
            // folder is reported separately through initialDirectory.
            string[] fileNames = new string[m_FileNamesToSelect.Length];

            for (int i = 0; i < m_FileNamesToSelect.Length; i++)
            {
                fileNames[i] = Path.GetFileName(m_FileNamesToSelect[i]);
            }
            return fileNames;
        }

        #endregion
    }
}
