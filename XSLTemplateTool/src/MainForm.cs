/*
 * Collects a template file, a report intermediate folder and a translate-only output path, checks
 * that the template and folder exist, and passes them with page options to
 * XSLReportEngine.GenerateReport, either to generate a PDF or to translate only. The three path
 * text boxes are filled from user settings in the constructor and written back and saved when the
 * form closes, so each run starts with the last paths used. Browse buttons fill the text boxes
 * through file dialogs, and GetInitialFolder picks where two of those dialogs open. Validation
 * failures and engine exceptions are shown in a message box instead of propagating.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.XSLTemplateTool
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            // Must run first because it creates the text boxes and combo box that the following
            // lines use.
            InitializeComponent();

            this.textBoxReportPath.Text = Properties.Settings.Default.LastReportPath;
            this.textBoxTemplatePath.Text = Properties.Settings.Default.LastTemplatePath;
            this.textBoxTranslatePath.Text = Properties.Settings.Default.LastTranslatePath;

            this.InitializePageSize();
        }

        /// <summary>
        /// Binds the combo box to every ReportPageSize value and preselects
        /// CoreUtilities.DefaultPageSize. Both run buttons cast SelectedItem back to
        /// ReportPageSize, which works because the list holds only that enum's values.
        /// </summary>
        private void InitializePageSize()
        {
            // For combobox items, we use CoreReportEngine's ReportPageSize instead of GDI+ type PaperKind.

            this.comboBoxPageSize.DataSource = System.Enum.GetValues(typeof(ReportPageSize));

            ReportPageSize pageSize = CoreUtilities.DefaultPageSize();
            this.comboBoxPageSize.SelectedItem = pageSize;
        }

        private void buttonGeneratePDF_Click(object sender, EventArgs e)
        {
            string templatePath = this.textBoxTemplatePath.Text;

            // Both checks run before the engine is called, so a missing template or folder
            // produces a message and no report is attempted.
            if (!File.Exists(templatePath))
            {
                this.ShowError("Template " + templatePath + " does not exist");
                return;
            }

            string reportFolder = this.textBoxReportPath.Text;

            if (!Directory.Exists(reportFolder))
            {
                this.ShowError("Report intermediate folder " + reportFolder + " does not exist");
                return;
            }

            try
            {
                // Passes false and an empty string as the fourth and fifth arguments, where the
                // translate-only call passes true and the output path. Landscape, page size and
                // the header and footer exclusions all come from the form.
                XSLReportEngine.GenerateReport(
                    reportFolder, 
                    templatePath, 
                    new string[0], 
                    false, 
                    string.Empty,
                    false,
                    true, 
                    string.Empty, 
                    false, 
                    this.checkBoxLandscape.Checked,
                    (ReportPageSize)this.comboBoxPageSize.SelectedItem,
                    this.checkBoxExcludeHeader.Checked,
                    this.checkBoxExcludeFooter.Checked);

            }
            catch (Exception theError)
            {
                // Only the exception message is shown to the user.
                this.ShowError(theError.Message);
            }
        }


        private void buttonTranslateOnly_Click(object sender, EventArgs e)
        {
            string templatePath = this.textBoxTemplatePath.Text;

            if (!File.Exists(templatePath))
            {
                this.ShowError("Template " + templatePath + " does not exist");
                return;
            }

            string reportFolder = this.textBoxReportPath.Text;

            if (!Directory.Exists(reportFolder))
            {
                this.ShowError("Report intermediate folder " + reportFolder + " does not exist");
                return;
            }

            // The output path is not checked here; any failure the engine raises for it is shown
            // by the catch below.
            string outputPath = this.textBoxTranslatePath.Text;

            try
            {
                // Differs from the PDF call in the fourth, fifth and seventh arguments. Landscape
                // and the header and footer exclusions are forced to false, so only the page size
                // comes from the form.
                XSLReportEngine.GenerateReport(
                    reportFolder,
                    templatePath, 
                    new string[0], 
                    true, 
                    outputPath, 
                    false, 
                    false, 
                    string.Empty, 
                    false, 
                    false,
                    (ReportPageSize) this.comboBoxPageSize.SelectedItem,
                    false,
                    false);
            }
            catch (Exception theError)
            {
                this.ShowError(theError.Message);
            }
        }

        private void buttonBrowseTemplate_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog
            {
                Title = "Select XSL Template",
                Filter = "XSLT Files (*.xslt)|*.xslt|All Files (*.*)|*.*",
                CheckPathExists = true,
                CheckFileExists = true,
                RestoreDirectory = true,
                FileName = this.textBoxTemplatePath.Text,
                InitialDirectory = this.GetInitialFolder(this.textBoxTemplatePath.Text)
            };

            if (openDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Update the text box after browsing
                this.textBoxTemplatePath.Text = openDialog.FileName;
            }
        }

        /// <summary>
        /// The user must pick an existing file, but only its folder is kept; choosing
        /// C:\data\run1\report.xml stores C:\data\run1. The dialog opens at the text box value
        /// directly rather than through GetInitialFolder.
        /// </summary>
        private void buttonBrowseReport_Click(object sender, EventArgs e)
        {
            // Browse for a file in the report folder.  Place the directory name into the text box
            OpenFileDialog openDialog = new OpenFileDialog
            {
                Title = "Select report intermediate folder",
                Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*",
                CheckPathExists = true,
                CheckFileExists = true,
                RestoreDirectory = true,
                InitialDirectory = this.textBoxReportPath.Text
            };

            if (openDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Update the text box after browsing
                this.textBoxReportPath.Text = System.IO.Path.GetDirectoryName(openDialog.FileName);
            }
        }

        private void buttonBrowseTranslatePath_Click(object sender, EventArgs e)
        {
            string extension = String.Empty;

            // GetExtension throws on a path with invalid characters; the extension then stays
            // empty, which the dialog setup treats like .xml.
            try
            {
                extension = System.IO.Path.GetExtension(this.textBoxTranslatePath.Text);
            }
            catch
            {
                // The current translate path is invalid, default to .xml extension
            }

            // FilterIndex is 1-based: an empty or .xml extension selects the XML filter, and any
            // other extension selects All Files. DefaultExt is set only when there is no
            // extension, so a name typed without one gets .xml added.
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                Title = "Select output file for translate-only operation",
                OverwritePrompt = true,
                RestoreDirectory = true,
                Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*",
                FilterIndex = String.IsNullOrEmpty(extension) || extension.Equals(".xml", StringComparison.InvariantCultureIgnoreCase) ? 1 : 2,
                FileName = this.textBoxTranslatePath.Text,
                CheckPathExists = false,
                CheckFileExists = false,
                InitialDirectory = this.GetInitialFolder(this.textBoxTranslatePath.Text),
                DefaultExt = String.IsNullOrEmpty(extension) ? "xml" : String.Empty
            };

            if (saveDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Update the text box after browsing
                this.textBoxTranslatePath.Text = saveDialog.FileName;
            }
        }

        /// <summary>
        /// Returns the directory part of initialPath if that folder exists, otherwise the process's
        /// current directory. A bare name such as report.xslt has an empty directory part, so it
        /// falls back; an invalid path throws inside the try and falls back the same way.
        /// </summary>
        private string GetInitialFolder(string initialPath)
        {
            string folder = String.Empty;

            try
            {
                folder = System.IO.Path.GetDirectoryName(initialPath);
            }
            catch
            {
            }

            if (String.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return System.IO.Directory.GetCurrentDirectory();
            }

            return folder;
        }

        /// <summary>
        /// Stores all three paths, even empty ones, so the constructor restores them next time; the
        /// checkbox and page-size choices are not saved.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Properties.Settings.Default.LastReportPath = this.textBoxReportPath.Text;
            Properties.Settings.Default.LastTemplatePath = this.textBoxTemplatePath.Text;
            Properties.Settings.Default.LastTranslatePath = this.textBoxTranslatePath.Text;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Uses the form as owner and its title as caption, so the message stays modal over this
        /// window.
        /// </summary>
        private void ShowError(string message)
        {
            MessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
