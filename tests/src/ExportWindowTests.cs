extern alias p4;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Xunit;
using MainForm = p4::Agilent.MassSpectrometry.DataAnalysis.MainForm;
using FileList = p4::Agilent.MassSpectrometry.DataAnalysis.ExportFileListControl;
using Options = p4::Agilent.MassSpectrometry.DataAnalysis.CSVUserOptionsControl;
using ExportFileTypes = Agilent.MassSpectrometry.DataAnalysis.ExportFileTypes;

namespace Tests
{
    // The data file export program's window (032): its toolbars and the handlers their tools reach.
    public class ExportWindowTests : IDisposable
    {
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "ExportWindowTests_" + Guid.NewGuid().ToString("N"));
        private readonly string m_dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        // The window keeps its settings under the user's data folder: here, one of the test's own.
        public ExportWindowTests()
        {
            Directory.CreateDirectory(Path.Combine(m_root, "out"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(m_root, "settings"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_dataHome);
            Directory.Delete(m_root, true);
        }

        /// <summary>A data folder of one MS scan, in the device layer's text form.</summary>
        string DataFolder(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), "Scan RT=0.5 Level=1 Polarity=+\n150.5 1000\n200.25 5000\n");
            return folder;
        }

        /// <summary>Exports the list's checked files as the Export tool does and waits for the end.</summary>
        static void Export(MainForm form)
        {
            typeof(MainForm).GetMethod("ProcessExportClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
            BackgroundWorker worker = WindowDriver.Field<BackgroundWorker>(form, "m_WorkerThread");
            for (int i = 0; i < 1500 && worker.IsBusy; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Application.DoEvents();
        }

        /// <summary>Clicks the point of a tool strip as the mouse does: over it, down, up.</summary>
        static void Click(ToolStrip strip, Point point)
        {
            foreach (string name in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
            {
                MethodInfo on = typeof(ToolStrip).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
                on.Invoke(strip, new object[] { new MouseEventArgs(name == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, point.X, point.Y, 0) });
            }
            Application.DoEvents();
        }

        [Fact]
        public void StatusDetailsToolOfTheFileListToolbarShowsAndHidesTheStatusPane()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                UltraToolbarsManager toolbars = WindowDriver.Field<UltraToolbarsManager>(form, "m_ToolbarsManager_ExportFileList");
                UltraDockManager dock = WindowDriver.Field<UltraDockManager>(form, "m_DockManager");
                DockableControlPane status = dock.PaneFromControl(WindowDriver.Field<RichTextBox>(form, "m_TextExportStatus"));
                Assert.False(status.IsVisible);

                // The toolbar stands on the file list, showing its five tools.
                Control list = WindowDriver.Field<Control>(form, "m_ControlExportFileList");
                ToolStrip strip = null;
                foreach (Control area in list.Controls)
                    if (area is UltraToolbarsDockArea && area.Controls.Count > 0)
                        strip = (ToolStrip)area.Controls[0];
                Assert.NotNull(strip);
                Assert.True(strip.Visible);
                ToolStripItem[] items = new ToolStripItem[strip.Items.Count];
                strip.Items.CopyTo(items, 0);
                Assert.Equal(new[] { "Run", "Stop", "Delete Rows", "Clear Table", "View Export status details" }, Array.ConvertAll(items, i => i.Name));
                ToolStripItem details = strip.Items["View Export status details"];
                Assert.Equal("Export Status Details", details.ToolTipText);
                Assert.True(details.Enabled);

                Point center = new Point(details.Bounds.X + details.Bounds.Width / 2, details.Bounds.Y + details.Bounds.Height / 2);
                Click(strip, center);
                Assert.True(status.IsVisible);
                // It shows inside the window.
                RichTextBox text = WindowDriver.Field<RichTextBox>(form, "m_TextExportStatus");
                Rectangle place = text.Bounds;
                for (Control c = text.Parent; c != form; c = c.Parent)
                    place.Offset(c.Location);
                Rectangle shown = Rectangle.Intersect(form.ClientRectangle, place);
                Assert.True(text.Visible && shown.Height > 0 && shown.Width > 0, "status at " + place);

                Click(strip, center);
                Assert.False(status.IsVisible);
            }
        }

        [Fact]
        public void RowTickedByItsCheckBoxAfterAnExportIsExportedAgain()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                Options options = WindowDriver.Field<Options>(form, "m_ControlUserOptions");
                options.ExportFileType = ExportFileTypes.MzML;
                options.IsAbsolutePath = true;
                options.CurrentDestinationPath = Path.Combine(m_root, "out");
                options.Overwrite = true;
                FileList list = WindowDriver.Field<FileList>(form, "m_ControlExportFileList");
                list.AddFile(new ArrayList { DataFolder("A.d"), DataFolder("B.d") });
                Application.DoEvents();
                Export(form);
                string[] written = { Path.Combine(m_root, "out", "A.mzml"), Path.Combine(m_root, "out", "B.mzml") };
                Assert.All(written, f => Assert.True(File.Exists(f), f));
                Array.ForEach(written, File.Delete);

                // The rows come back unticked; a click on each row's check box ticks it (the first is the
                // view's current cell, which the grid had not made active).
                UltraGrid grid = WindowDriver.Field<UltraGrid>(list, "m_FileGrid");
                DataGridView view = (DataGridView)grid.Controls[0];
                foreach (int row in new[] { 0, 1 })
                {
                    Assert.False((bool)grid.Rows[row].Cells[0].Value);
                    WindowDriver.ClickCell(view, 0, row);
                    Assert.True((bool)grid.Rows[row].Cells[0].Value);
                }
                Export(form);
                Assert.All(written, f => Assert.True(File.Exists(f), f));
            }
        }

        // A data file added again with its path in other letter case is the file already listed: one row.
        [Fact]
        public void DataFileAddedAgainInOtherLetterCaseKeepsOneRow()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                FileList list = WindowDriver.Field<FileList>(form, "m_ControlExportFileList");
                string folder = DataFolder("Run.d");
                list.AddFile(new ArrayList { folder });
                list.AddFile(new ArrayList { folder.Substring(0, folder.Length - 5) + "RUN.D" });
                Application.DoEvents();
                Assert.Equal(new[] { folder }, list.GetFileList());
            }
        }

        // The browser's expanded folders are saved when the window closes and expanded at the next start:
        // the root's key ("" for "/") names a folder only with its separator, and the list dropped it.
        [Fact]
        public void FolderExpandedInTheBrowserIsShownExpandedAtTheNextStart()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                UltraTree tree = WindowDriver.Field<UltraTree>(WindowDriver.Field<Control>(form, "m_ControlFileBrowser"), "m_TreeFiles");
                // The root "/" (key ""), then each folder down to the test's own.
                string key = "";
                tree.GetNodeByKey(key).Expanded = true;
                foreach (string name in m_root.Substring(1).Split(Path.DirectorySeparatorChar))
                    tree.GetNodeByKey(key += Path.DirectorySeparatorChar + name).Expanded = true;
                form.Close();
            }
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                UltraTree tree = WindowDriver.Field<UltraTree>(WindowDriver.Field<Control>(form, "m_ControlFileBrowser"), "m_TreeFiles");
                Assert.True(tree.GetNodeByKey("").Expanded);
                Assert.True(tree.GetNodeByKey(m_root).Expanded);
            }
        }

        [Fact]
        public void FileTypeChosenLastIsShownAndUsedAtTheNextStart()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                // An output location too: restoring it at the next start runs the handlers that reread the type.
                Options options = WindowDriver.Field<Options>(form, "m_ControlUserOptions");
                options.ExportFileType = ExportFileTypes.MzML;
                options.IsAbsolutePath = true;
                options.CurrentDestinationPath = Path.Combine(m_root, "out");
                form.Close();
            }
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal("MzML(*.mzml)", WindowDriver.Field<ComboBox>(WindowDriver.Field<Options>(form, "m_ControlUserOptions"), "m_FileTypeCombo").Text);
                Assert.Equal(".mzml", typeof(MainForm).GetMethod("GetOutputFileExtention", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null));
            }
        }
    }
}
