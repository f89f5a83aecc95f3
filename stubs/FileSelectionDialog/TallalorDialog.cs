// Stand-in for the outside file selection dialog library: the dialog itself, a Windows Forms window
// listing one folder at a time. The entries offered for selection are the ones the caller's filter
// (IFileFilter) returns for the folder (data ".d" and method ".m" folders as well as files); the
// other sub-folders are listed to browse into. The caller's options panel (IOptionsControl) sits beside
// the list, is told of each selection and validated before the dialog closes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog
{
    /// <summary>
    /// Picks files and folders. Set the properties of <see cref="ITallalorFileSelectionDialog"/>, call
    /// Initialize, then ShowDialog; SelectedFilePaths holds the full paths the user accepted.
    /// </summary>
    public class TallalorDialog : Form, ITallalorFileSelectionDialog
    {
        private const string FolderKind = "Folder";
        private const string EntryKind = "Entry";

        private readonly TextBox m_txtFolder;
        private readonly Button m_btnUp;
        private readonly ListView m_listEntries;
        private readonly TextBox m_txtName;
        private readonly ComboBox m_cboFileType;
        private readonly Button m_btnOk;
        private readonly Button m_btnCancel;
        private readonly Panel m_optionsPanel;
        private readonly Label m_lblStatus;

        private bool m_allowMultiSelect;
        private string m_helpFile = string.Empty;
        private string m_helpId = string.Empty;
        private DialogMode m_mode = DialogMode.Open;
        private string m_initialDirectory = string.Empty;
        private bool m_showSampleInformation;
        private IFileFilter m_appPlugIn;

        private string m_currentDirectory;
        private string[] m_namesToSelect;
        private string[] m_selectedFilePaths = new string[0];
        private bool m_initialized;

        public TallalorDialog()
        {
            Text = "Select File";
            ClientSize = new Size(620, 400);
            MinimumSize = new Size(480, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            KeyPreview = true;

            Label lblFolder = new Label { Text = "Look in:", Location = new Point(8, 12), AutoSize = true };
            m_txtFolder = new TextBox { Location = new Point(72, 8), Size = new Size(460, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            m_btnUp = new Button { Text = "Up", Location = new Point(540, 7), Size = new Size(72, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };

            m_listEntries = new ListView
            {
                View = View.Details,
                FullRowSelect = true,
                HideSelection = false,
                Location = new Point(8, 38),
                Size = new Size(604, 270),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            };
            m_listEntries.Columns.Add("Name", 300);
            m_listEntries.Columns.Add("Type", 120);
            m_listEntries.Columns.Add("Date Modified", 160);

            m_optionsPanel = new Panel { Location = new Point(620, 38), Size = new Size(0, 270), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right, AutoScroll = true, Visible = false };

            Label lblName = new Label { Text = "File name:", Location = new Point(8, 320), AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            m_txtName = new TextBox { Location = new Point(96, 316), Size = new Size(430, 20), Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            Label lblType = new Label { Text = "Files of type:", Location = new Point(8, 348), AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            m_cboFileType = new ComboBox { Location = new Point(96, 344), Size = new Size(430, 21), DropDownStyle = ComboBoxStyle.DropDownList, Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            m_btnOk = new Button { Text = "Open", Location = new Point(540, 314), Size = new Size(72, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(540, 342), Size = new Size(72, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_lblStatus = new Label { Location = new Point(8, 376), Size = new Size(604, 18), Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, ForeColor = Color.DarkRed };

            Controls.AddRange(new Control[] { lblFolder, m_txtFolder, m_btnUp, m_listEntries, m_optionsPanel, lblName, m_txtName, lblType, m_cboFileType, m_btnOk, m_btnCancel, m_lblStatus });
            AcceptButton = m_btnOk;
            CancelButton = m_btnCancel;

            m_btnUp.Click += delegate { GoUp(); };
            m_btnOk.Click += delegate { Accept(); };
            m_txtFolder.KeyDown += OnFolderKeyDown;
            m_listEntries.SelectedIndexChanged += delegate { OnSelectionChanged(); };
            m_listEntries.ItemActivate += delegate { OnItemActivated(); };
            HelpRequested += OnHelpRequested;
        }

        #region ITallalorFileSelectionDialog

        public bool AllowMultiSelect
        {
            get { return m_allowMultiSelect; }
            set { m_allowMultiSelect = value; }
        }

        public string HelpFile
        {
            get { return m_helpFile; }
            set { m_helpFile = value ?? string.Empty; }
        }

        public string HelpId
        {
            get { return m_helpId; }
            set { m_helpId = value ?? string.Empty; }
        }

        public string DialogTitle
        {
            get { return Text; }
            set { Text = value ?? string.Empty; }
        }

        public DialogMode OpenOrSave
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        public string InitialDirectory
        {
            get { return m_initialDirectory; }
            set { m_initialDirectory = value ?? string.Empty; }
        }

        public bool ShowSampleInformation
        {
            get { return m_showSampleInformation; }
            set { m_showSampleInformation = value; }
        }

        public IFileFilter AppPlugIn
        {
            get { return m_appPlugIn; }
            set { m_appPlugIn = value; }
        }

        public string[] SelectedFilePaths
        {
            get { return m_selectedFilePaths; }
        }

        public void Initialize(DialogMode dialogMode)
        {
            m_mode = dialogMode;
            m_btnOk.Text = dialogMode == DialogMode.Save ? "Save" : "Open";
            m_listEntries.MultiSelect = m_allowMultiSelect && dialogMode != DialogMode.LoadOne;

            m_cboFileType.Items.Clear();
            m_cboFileType.Items.Add(m_appPlugIn != null && !string.IsNullOrEmpty(m_appPlugIn.FilterString) ? m_appPlugIn.FilterString : "All Files (*.*)");
            m_cboFileType.SelectedIndex = 0;

            SetUpOptionsPanel();

            string startDirectory = m_initialDirectory;
            m_namesToSelect = null;
            IDefaultBehaviour defaultBehaviour = m_appPlugIn as IDefaultBehaviour;
            if (defaultBehaviour != null)
            {
                string selectionDirectory;
                m_namesToSelect = defaultBehaviour.GetFilesForSelection(out selectionDirectory);
                if (!string.IsNullOrEmpty(selectionDirectory))
                {
                    startDirectory = selectionDirectory;
                }
            }
            ShowDirectory(ExistingDirectory(startDirectory));
            SelectNames(m_namesToSelect);
            m_initialized = true;
        }

        bool ITallalorFileSelectionDialog.ShowDialog()
        {
            if (!m_initialized)
            {
                Initialize(m_mode);
            }
            return ShowDialog() == DialogResult.OK;
        }

        #endregion

        /// <summary>The folder listed now.</summary>
        public string CurrentDirectory
        {
            get { return m_currentDirectory; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            IOptionsControl options = m_appPlugIn as IOptionsControl;
            if (options != null)
            {
                options.Load();
            }
        }

        /// <summary>Shows the caller's options panel beside the list when the plug-in is a control.</summary>
        private void SetUpOptionsPanel()
        {
            m_optionsPanel.Controls.Clear();
            Control optionsControl = m_appPlugIn as Control;
            int width = 0;
            if (optionsControl != null)
            {
                width = optionsControl.Width;
                optionsControl.Location = new Point(0, 0);
                m_optionsPanel.Controls.Add(optionsControl);
                ClientSize = new Size(620 + width + 8, Math.Max(400, optionsControl.Height + 130));
            }
            m_optionsPanel.Visible = optionsControl != null;
            m_optionsPanel.SetBounds(ClientSize.Width - width - 8, 38, width, m_listEntries.Height);
            m_listEntries.Width = ClientSize.Width - 16 - (width > 0 ? width + 8 : 0);

            IOptionsControl options = m_appPlugIn as IOptionsControl;
            if (options != null)
            {
                options.Initialize();
            }
        }

        /// <summary>The folder itself when it exists, else its nearest existing parent, else the current folder.</summary>
        private static string ExistingDirectory(string directory)
        {
            try
            {
                string candidate = string.IsNullOrEmpty(directory) ? null : Path.GetFullPath(directory);
                while (!string.IsNullOrEmpty(candidate))
                {
                    if (Directory.Exists(candidate))
                    {
                        return candidate;
                    }
                    candidate = Path.GetDirectoryName(candidate);
                }
            }
            catch (ArgumentException)
            {
            }
            return Environment.CurrentDirectory;
        }

        /// <summary>Full paths of the selectable entries of a folder: the filter's, else its files.</summary>
        private string[] GetEntries(string directory)
        {
            string[] entries = m_appPlugIn != null ? m_appPlugIn.GetFilteredFiles(directory) : Directory.GetFiles(directory);
            return entries ?? new string[0];
        }

        /// <summary>Lists the selectable entries and the sub-folders of a folder.</summary>
        private void ShowDirectory(string directory)
        {
            m_lblStatus.Text = string.Empty;
            string[] entries;
            string[] folders;
            try
            {
                entries = GetEntries(directory);
                folders = Directory.GetDirectories(directory);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                m_lblStatus.Text = e.Message;
                return;
            }

            m_currentDirectory = directory;
            m_txtFolder.Text = directory;
            HashSet<string> entrySet = new HashSet<string>(entries.Select(p => Path.GetFullPath(p)));

            m_listEntries.BeginUpdate();
            m_listEntries.Items.Clear();
            foreach (string folder in folders.Where(f => !entrySet.Contains(Path.GetFullPath(f))).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                AddItem(folder, FolderKind, "File folder", Directory.GetLastWriteTime(folder));
            }
            foreach (string entry in entrySet.OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                bool isFolder = Directory.Exists(entry);
                string type = Path.GetExtension(entry).TrimStart('.').ToUpperInvariant() + (isFolder ? " folder" : " file");
                AddItem(entry, EntryKind, type, isFolder ? Directory.GetLastWriteTime(entry) : File.GetLastWriteTime(entry));
            }
            m_listEntries.EndUpdate();
        }

        private void AddItem(string path, string kind, string type, DateTime modified)
        {
            ListViewItem item = new ListViewItem(new string[] { Path.GetFileName(path), type, modified.ToString("g") });
            item.Name = path;
            item.Tag = kind;
            m_listEntries.Items.Add(item);
        }

        /// <summary>Selects the listed entries with the given names.</summary>
        private void SelectNames(string[] names)
        {
            if (names == null)
            {
                return;
            }
            foreach (ListViewItem item in m_listEntries.Items)
            {
                if ((string)item.Tag == EntryKind && names.Any(n => string.Equals(n, item.Text, StringComparison.OrdinalIgnoreCase)))
                {
                    item.Selected = true;
                    if (!m_listEntries.MultiSelect)
                    {
                        break;
                    }
                }
            }
        }

        private void GoUp()
        {
            string parent = Path.GetDirectoryName(m_currentDirectory);
            if (!string.IsNullOrEmpty(parent))
            {
                ShowDirectory(parent);
            }
        }

        private void OnFolderKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                if (Directory.Exists(m_txtFolder.Text))
                {
                    ShowDirectory(Path.GetFullPath(m_txtFolder.Text));
                }
                else
                {
                    m_lblStatus.Text = "Folder not found: " + m_txtFolder.Text;
                }
            }
        }

        /// <summary>Puts the selected entries' names in the name box and tells the options panel.</summary>
        private void OnSelectionChanged()
        {
            List<ListViewItem> selected = m_listEntries.SelectedItems.Cast<ListViewItem>().Where(i => (string)i.Tag == EntryKind).ToList();
            if (selected.Count == 1)
            {
                m_txtName.Text = selected[0].Text;
            }
            else if (selected.Count > 1)
            {
                m_txtName.Text = string.Join(" ", selected.Select(i => "\"" + i.Text + "\""));
            }

            IOptionsControl options = m_appPlugIn as IOptionsControl;
            if (options != null)
            {
                options.LoadFileOptions(selected.Select(i => i.Name).ToArray());
            }
        }

        /// <summary>A folder opens; an entry is accepted.</summary>
        private void OnItemActivated()
        {
            if (m_listEntries.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = m_listEntries.SelectedItems[0];
            if ((string)item.Tag == FolderKind)
            {
                ShowDirectory(item.Name);
            }
            else
            {
                Accept();
            }
        }

        /// <summary>Names typed in the name box: one name, or several in double quotes.</summary>
        private static List<string> ParseNames(string text)
        {
            List<string> names = new List<string>();
            text = (text ?? string.Empty).Trim();
            if (text.IndexOf('"') < 0)
            {
                if (text.Length > 0)
                {
                    names.Add(text);
                }
                return names;
            }
            string[] parts = text.Split('"');
            for (int i = 1; i < parts.Length; i += 2)
            {
                if (parts[i].Trim().Length > 0)
                {
                    names.Add(parts[i].Trim());
                }
            }
            return names;
        }

        /// <summary>Checks the typed names for the mode and closes the dialog with them.</summary>
        private void Accept()
        {
            List<string> names = ParseNames(m_txtName.Text);
            if (names.Count == 0)
            {
                return;
            }

            List<string> paths = new List<string>();
            foreach (string name in names)
            {
                string path = Path.GetFullPath(Path.Combine(m_currentDirectory, name));
                paths.Add(path);
            }

            // A single typed folder that is not an entry is browsed into.
            if (paths.Count == 1 && Directory.Exists(paths[0]) && !GetEntries(Path.GetDirectoryName(paths[0]) ?? paths[0]).Any(p => string.Equals(Path.GetFullPath(p), paths[0], StringComparison.OrdinalIgnoreCase)))
            {
                m_txtName.Text = string.Empty;
                ShowDirectory(paths[0]);
                return;
            }

            if (paths.Count > 1 && !m_listEntries.MultiSelect)
            {
                m_lblStatus.Text = "Select one item only.";
                return;
            }

            IDefaultBehaviour defaultBehaviour = m_appPlugIn as IDefaultBehaviour;
            string defaultExtension = defaultBehaviour != null ? defaultBehaviour.DefaultExtension : null;
            for (int i = 0; i < paths.Count; i++)
            {
                bool exists = File.Exists(paths[i]) || Directory.Exists(paths[i]);
                if (!exists && !string.IsNullOrEmpty(defaultExtension) && string.IsNullOrEmpty(Path.GetExtension(paths[i])))
                {
                    paths[i] += defaultExtension;
                    exists = File.Exists(paths[i]) || Directory.Exists(paths[i]);
                }
                if (!exists && m_mode != DialogMode.Save)
                {
                    m_lblStatus.Text = "Not found: " + paths[i];
                    return;
                }
            }

            IOptionsControl options = m_appPlugIn as IOptionsControl;
            if (options != null)
            {
                if (!options.Validate())
                {
                    return;
                }
                options.Save();
            }

            m_selectedFilePaths = paths.ToArray();
            DialogResult = DialogResult.OK;
        }

        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            if (m_helpFile.Length > 0)
            {
                Help.ShowHelp(this, m_helpFile, HelpNavigator.TopicId, m_helpId);
                e.Handled = true;
            }
        }
    }
}
