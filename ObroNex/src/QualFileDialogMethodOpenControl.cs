namespace Agilent.MassSpectrometry.DataAnalysis.FileDialogControls
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;

    /// <summary>
    /// Plug-in of the method open dialog: lists the method folders (<c>*.m</c>) of a folder and
    /// preselects the methods opened last. Initialize runs before the other members are used.
    /// </summary>
    public class QualFileDialogMethodOpenControl : IDefaultBehaviour, IFileFilter
    {
        private string m_filterString;
        private string m_filterType;
        private string m_initialDir;
        private string[] m_fileNamesToSelect;

        /// <summary>The dialog's filter text (e.g. "Method Files (*.m)").</summary>
        public string FilterString
        {
            get { return m_filterString; }
        }

        /// <summary>The folders of baseDirPath that match each comma-separated pattern (null for no folder).</summary>
        public string[] GetFilteredFiles(string baseDirPath)
        {
            if (string.IsNullOrEmpty(baseDirPath))
            {
                return null;
            }
            List<string> folders = new List<string>();
            foreach (string filter in m_filterType.Split(','))
            {
                folders.AddRange(Directory.GetDirectories(baseDirPath, filter.Trim(), SearchOption.TopDirectoryOnly));
            }
            return folders.ToArray();
        }

        public void Initialize(string filterString, string filterType, string intialDirectory, string[] selectedFiles)
        {
            m_filterString = filterString;
            m_filterType = filterType;
            m_initialDir = intialDirectory;
            m_fileNamesToSelect = selectedFiles;
        }

        public string DefaultExtension
        {
            get { return ".m"; }
        }

        /// <summary>The names (without folder) of the methods to preselect, in the initial directory.</summary>
        public string[] GetFilesForSelection(out string initialDirectory)
        {
            initialDirectory = m_initialDir;
            string[] fileNames = new string[m_fileNamesToSelect.Length];
            for (int i = 0; i < m_fileNamesToSelect.Length; i++)
            {
                fileNames[i] = Path.GetFileName(m_fileNamesToSelect[i]);
            }
            return fileNames;
        }
    }
}
