using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Tests
{
    // The compare results viewer's window (011): its menu bar and the handler its tools reach.
    public class CompareViewerWindowTests
    {
        const BindingFlags Internal = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>The viewer's window for the samples of a command line, as its Program makes it.</summary>
        static Form Viewer(params string[] commandLine)
        {
            Assembly viewer = Assembly.Load("EvteNo");
            Type argsType = viewer.GetType("Agilent.MassSpectrometry.DataAnalysis.Qualitative.ApplicationArgs", true);
            object args = Activator.CreateInstance(argsType, Internal, null, new object[] { commandLine }, null);
            Assert.Equal(string.Empty, argsType.GetMethod("Parse", Internal).Invoke(args, null) ?? string.Empty);
            Type formType = viewer.GetTypes().First(t => t.Name == "MainFormP1");
            return (Form)Activator.CreateInstance(formType, Internal, null, new object[] { args }, null);
        }

        /// <summary>Opens a menu of the menu bar and clicks one of its items, as the mouse does.</summary>
        static void ClickMenuItem(ToolStripMenuItem menu, string key)
        {
            menu.ShowDropDown();
            Application.DoEvents();
            ToolStripMenuItem item = menu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Name == key);
            Assert.True(item.Visible && item.Enabled, key);
            item.PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void ViewMenuOfTheMenuBarShowsAndClosesTheCompoundListPane()
        {
            string sample = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N") + ".d");
            Directory.CreateDirectory(Path.Combine(sample, "AcqData"));
            try
            {
                using (Form form = Viewer("/sam:" + sample))
                {
                    // The sample holds no compare results: the window says so and stays open.
                    List<string> messages = WindowDriver.Dialogs(form, delegate { form.Show(); Application.DoEvents(); });
                    Assert.NotEmpty(messages);
                    UltraDockManager dock = WindowDriver.Field<UltraDockManager>(form, "ultraDockManager1");
                    DockableControlPane compounds = dock.PaneFromControl(WindowDriver.Field<Panel>(form, "panelCompoundTable"));
                    Assert.True(compounds.IsVisible, "compound list pane shown");

                    // The menu bar shows the window's menus; View drops down its pane switches.
                    MenuStrip menuBar = form.Controls.OfType<UltraToolbarsDockArea>().SelectMany(a => a.Controls.OfType<MenuStrip>()).Single();
                    Assert.Equal(new[] { "File", "Edit", "View", "Help" }, menuBar.Items.Cast<ToolStripItem>().Where(i => i.Visible).Select(i => i.Text.Replace("&", string.Empty)).ToArray());
                    ToolStripMenuItem view = menuBar.Items.OfType<ToolStripMenuItem>().Single(i => i.Name == "View");
                    StateButtonTool state = (StateButtonTool)WindowDriver.Field<UltraToolbarsManager>(form, "tbMgrMainWindow").Tools["Compound List State"];

                    // A click on View > Compound Compare List reaches the window's ToolClick handler
                    // with that key: checked shows the pane, unchecked closes it.
                    if (!state.Checked)
                    {
                        ClickMenuItem(view, "Compound List State");
                        Assert.True(state.Checked);
                        Assert.True(compounds.IsVisible);
                    }
                    ClickMenuItem(view, "Compound List State");
                    Assert.False(state.Checked);
                    Assert.False(compounds.IsVisible);
                }
            }
            finally
            {
                Directory.Delete(sample, true);
            }
        }

        /// <summary>Clicks a button of the window's toolbars, as the mouse does.</summary>
        static List<string> ClickToolbarButton(Form form, string key)
        {
            ToolStripButton button = form.Controls.OfType<UltraToolbarsDockArea>().SelectMany(a => a.Controls.OfType<ToolStrip>())
                .SelectMany(s => s.Items.OfType<ToolStripButton>()).Single(b => b.Name == key);
            Assert.True(button.Enabled, key);
            return WindowDriver.Dialogs(form, delegate { button.PerformClick(); Application.DoEvents(); });
        }

        [Fact]
        public void SamplesWithSavedCompareResultsListTheirCompoundsOneAfterTheOther()
        {
            string root = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
            try
            {
                string first = CompareTests.SaveComparedSample(Path.Combine(root, "1"));
                string second = CompareTests.SaveComparedSample(Path.Combine(root, "2"));
                using (Form form = Viewer("/sam:" + first + "," + second))
                {
                    // The load's added differential compounds reach the compound pane's handler,
                    // which adds one row for each (two matched, one only in the sample); their
                    // chromatograms and spectra join them without an error.
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { form.Show(); Application.DoEvents(); }));
                    object table = WindowDriver.Field<Panel>(form, "panelCompoundTable").Controls.Cast<Control>().Single(c => c.GetType().Name == "CompareCompoundTable");
                    UltraGrid grid = WindowDriver.Field<UltraGrid>(table, "m_TableGrid");
                    Assert.Equal(3, grid.Rows.Count);
                    Assert.EndsWith(" : Reference.d vs. Sample.d", form.Text);
                    object args = WindowDriver.Field<object>(form, "m_applicationArgs");
                    PropertyInfo current = args.GetType().GetProperty("CurrentSampleFileIndex", Internal);

                    // Next sample closes the first (its compare results go with it) and opens the
                    // second's; previous sample goes back.
                    Assert.Empty(ClickToolbarButton(form, "FileNext"));
                    Assert.Equal(1, current.GetValue(args));
                    Assert.Equal(3, grid.Rows.Count);
                    Assert.Empty(ClickToolbarButton(form, "FilePrevious"));
                    Assert.Equal(0, current.GetValue(args));
                    Assert.Equal(3, grid.Rows.Count);
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ChromatogramTypeChosenInThePaneToolbarShowsTheHighlightedCompound()
        {
            string root = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
            try
            {
                string sample = CompareTests.SaveComparedSample(root);
                using (Form form = Viewer("/sam:" + sample))
                {
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { form.Show(); Application.DoEvents(); }));

                    // The type box the user changes is the pane toolbar's instance of the tool; the
                    // window listens on the manager's tool: the change redraws the pane with the
                    // highlighted compound's EICs.
                    UltraToolbarsManager manager = WindowDriver.Field<UltraToolbarsManager>(form, "tbMgrChromatogramWindow");
                    ComboBoxTool type = manager.Toolbars.Cast<UltraToolbar>().Select(b => b.Tools.Cast<ToolBase>().FirstOrDefault(t => t.Key == "Data Type - Chrom")).Single(t => t != null) as ComboBoxTool;
                    Assert.NotSame(manager.Tools["Data Type - Chrom"], type);
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { type.SelectedIndex = 2; Application.DoEvents(); }));
                    Agilent.MassSpectrometry.GUI.Plot.PlotControl plot = WindowDriver.Field<Panel>(form, "panelChromatogram").Controls.OfType<Agilent.MassSpectrometry.GUI.Plot.PlotControl>().Single();
                    Assert.Contains(plot.Panes.Cast<Agilent.MassSpectrometry.GUI.Plot.Pane>(), p => p.PlotData != null && p.PlotData.GetSeriesCount() > 0);
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void HighlightedCompoundShowsItsSampleAndReferenceChromatograms()
        {
            string root = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
            try
            {
                string sample = CompareTests.SaveComparedSample(root);
                using (Form form = Viewer("/sam:" + sample))
                {
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { form.Show(); Application.DoEvents(); }));

                    // With the chromatogram type box's EIC (the compare's compound EIC), a click on a
                    // compound of both highlights it and shows the EIC extracted for it from the
                    // sample.
                    ComboBoxTool type = (ComboBoxTool)WindowDriver.Field<UltraToolbarsManager>(form, "tbMgrChromatogramWindow").Tools["Data Type - Chrom"];
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { type.SelectedIndex = 2; Application.DoEvents(); }));
                    ClickCompoundRow(form, 1);

                    // The reference's EIC (extracted at the compound's mass) shows beside it, one
                    // pane each.
                    Agilent.MassSpectrometry.GUI.Plot.PlotControl plot = WindowDriver.Field<Panel>(form, "panelChromatogram").Controls.OfType<Agilent.MassSpectrometry.GUI.Plot.PlotControl>().Single();
                    Agilent.MassSpectrometry.GUI.Plot.Pane[] panes = plot.Panes.Where(p => p.PlotData != null && p.PlotData.GetSeriesCount() > 0).ToArray();
                    Assert.Equal(2, panes.Length);
                    Assert.All(panes, p => Assert.True(p.PlotData.GetSeriesCount() == 1 && p.PlotData.GetPointCount(0) > 0));
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void HighlightedCompoundShowsItsSampleAndReferenceSpectraAndPeakLists()
        {
            string root = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
            try
            {
                string sample = CompareTests.SaveComparedSample(root);
                using (Form form = Viewer("/sam:" + sample))
                {
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { form.Show(); Application.DoEvents(); }));

                    // With the spectrum type box's Peak, a click on a compound of both extracts its
                    // centroid spectra: the spectrum pane shows the first (the reference's), and each
                    // peak list the peaks of its side.
                    ComboBoxTool type = (ComboBoxTool)WindowDriver.Field<UltraToolbarsManager>(form, "tbMgrSpectrumWindow").Tools["Data Type - Spectra"];
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { type.SelectedIndex = 1; Application.DoEvents(); }));
                    ClickCompoundRow(form, 1);

                    Agilent.MassSpectrometry.GUI.Plot.PlotControl plot = WindowDriver.Field<Panel>(form, "panelSpectrum").Controls.OfType<Agilent.MassSpectrometry.GUI.Plot.PlotControl>().Single();
                    Assert.Contains(plot.Panes.Cast<Agilent.MassSpectrometry.GUI.Plot.Pane>(), p => p.PlotData != null && p.PlotData.GetSeriesCount() > 0 && p.PlotData.GetPointCount(0) > 0);
                    foreach (string panel in new[] { "peakTableOnePanel", "peakTableTwoPanel" })
                    {
                        object peaks = WindowDriver.Field<Panel>(form, panel).Controls.Cast<Control>().Single(c => c.GetType().Name == "SpectrumPeakListTable");
                        Assert.True(WindowDriver.Field<UltraGrid>(peaks, "m_TableGrid").Rows.Count > 0, panel);
                    }
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void CompoundHighlightedAgainShowsTheEicPairExtractedBefore()
        {
            string root = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
            try
            {
                string sample = CompareTests.SaveComparedSample(root);
                using (Form form = Viewer("/sam:" + sample))
                {
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { form.Show(); Application.DoEvents(); }));
                    ComboBoxTool type = (ComboBoxTool)WindowDriver.Field<UltraToolbarsManager>(form, "tbMgrChromatogramWindow").Tools["Data Type - Chrom"];
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { type.SelectedIndex = 2; Application.DoEvents(); }));
                    Agilent.MassSpectrometry.GUI.Plot.PlotControl plot = WindowDriver.Field<Panel>(form, "panelChromatogram").Controls.OfType<Agilent.MassSpectrometry.GUI.Plot.PlotControl>().Single();

                    // A compound of both, the one only in the sample (its reference EIC extracted at
                    // its mass), then the first again: each shows one EIC pair, the first the pair
                    // its lookup finds from before (no more extracted under it).
                    foreach (int row in new[] { 1, 2, 1 })
                    {
                        ClickCompoundRow(form, row);
                        Assert.Equal(2, plot.Panes.Cast<object>().Count());
                        Assert.All(plot.Panes.Cast<Agilent.MassSpectrometry.GUI.Plot.Pane>(), p => Assert.True(p != null && p.PlotData.GetSeriesCount() == 1));
                    }
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void MirrorModeDrawsTheReferenceDownwardsUnderTheSample()
        {
            string root = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
            try
            {
                string sample = CompareTests.SaveComparedSample(root);
                using (Form form = Viewer("/sam:" + sample))
                {
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { form.Show(); Application.DoEvents(); }));
                    UltraToolbarsManager manager = WindowDriver.Field<UltraToolbarsManager>(form, "tbMgrChromatogramWindow");
                    ComboBoxTool type = (ComboBoxTool)manager.Tools["Data Type - Chrom"];
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { type.SelectedIndex = 2; Application.DoEvents(); }));
                    Agilent.MassSpectrometry.GUI.Plot.PlotControl plot = WindowDriver.Field<Panel>(form, "panelChromatogram").Controls.OfType<Agilent.MassSpectrometry.GUI.Plot.PlotControl>().Single();

                    // The pane toolbar's mirror button: one pane, the sample's EIC upwards and the
                    // reference's downwards; the list button shows both upwards again.
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { ((StateButtonTool)manager.Tools["Mirror mode – Chrom"]).Checked = true; Application.DoEvents(); }));
                    Agilent.MassSpectrometry.GUI.Plot.IPlotData mirror = plot.Panes.Cast<Agilent.MassSpectrometry.GUI.Plot.Pane>().Single().PlotData;
                    Assert.Equal(2, mirror.GetSeriesCount());
                    Assert.Equal(new[] { -1, 1 }, Enumerable.Range(0, 2).Select(s => Math.Sign(Extreme(mirror, s))).OrderBy(v => v).ToArray());
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { ((StateButtonTool)manager.Tools["List mode - Chrom"]).Checked = true; Application.DoEvents(); }));
                    Assert.All(plot.Panes.Cast<Agilent.MassSpectrometry.GUI.Plot.Pane>(), p => Assert.True(Extreme(p.PlotData, 0) > 0));
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void HighlightedCompoundShowsItsMsMsSpectrum()
        {
            string root = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
            try
            {
                string sample = CompareTests.SaveComparedSample(root, true);
                using (Form form = Viewer("/sam:" + sample))
                {
                    Assert.Empty(WindowDriver.Dialogs(form, delegate { form.Show(); Application.DoEvents(); }));

                    // A click on a compound of both extracts the MS/MS spectra of its precursor: the
                    // MsMs Spectrum pane plots one (it drew only a library hit: "No data").
                    ClickCompoundRow(form, 1);

                    Agilent.MassSpectrometry.GUI.Plot.PlotControl plot = WindowDriver.Field<Panel>(form, "panelMsMsSpectrum").Controls.OfType<Agilent.MassSpectrometry.GUI.Plot.PlotControl>().Single();
                    Assert.Contains(plot.Panes.Cast<Agilent.MassSpectrometry.GUI.Plot.Pane>(), p => p.PlotData != null && p.PlotData.GetSeriesCount() > 0 && p.PlotData.GetPointCount(0) > 0);
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>A left click on a row of the compound pane's list, as a user highlights a compound.</summary>
        static void ClickCompoundRow(Form form, int row)
        {
            object table = WindowDriver.Field<Panel>(form, "panelCompoundTable").Controls.Cast<Control>().Single(c => c.GetType().Name == "CompareCompoundTable");
            DataGridView rows = WindowDriver.Field<DataGridView>(WindowDriver.Field<UltraGrid>(table, "m_TableGrid"), "m_view");
            System.Drawing.Rectangle cell = rows.GetCellDisplayRectangle(1, row, false);
            Assert.Empty(WindowDriver.Dialogs(form, delegate
            {
                typeof(Control).GetMethod("OnMouseDown", Internal).Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
                Application.DoEvents();
            }));
        }

        /// <summary>The Y value of a series farthest from 0.</summary>
        static double Extreme(Agilent.MassSpectrometry.GUI.Plot.IPlotData data, int series)
        {
            double extreme = 0;
            for (int i = 0; i < data.GetPointCount(series); i++)
            {
                double x, y;
                data.GetPoint(series, i, out x, out y);
                extreme = Math.Abs(y) > Math.Abs(extreme) ? y : extreme;
            }
            return extreme;
        }
    }
}
