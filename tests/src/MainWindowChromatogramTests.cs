extern alias p1;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.GUI.Plot;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using PLMgrUtilities = p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.PLMgrUtilities;

namespace Tests
{
    // The main window's Chromatograms menu (021): the command each item's handler sends, and its
    // result handed to the chromatogram pane and the integration peak list as the window hands
    // them. (The window reads its splash image beside the running program: the tests run the test
    // runner from beside them.)
    public class MainWindowChromatogramTests : IDisposable
    {
        private readonly string m_root;

        public MainWindowChromatogramTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "MainWindowChromatogramTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // MS scans every 0.02 min over 3 min: peaks at 1.0 and 2.0 min (heights 50000 and 30000)
        // over a background of 300 that wanders by up to 50 counts.
        private AppManager OpenDataFile(string name)
        {
            string folder = WriteDataFile(name);
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            return app;
        }

        private string WriteDataFile(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = QTOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                double y = 300 + 30 * Math.Sin(i * 1.7) + 20 * Math.Sin(i * 2.9)
                    + 50000 * Math.Exp(-Math.Pow((t - 1.0) / 0.05, 2)) + 30000 * Math.Exp(-Math.Pow((t - 2.0) / 0.06, 2));
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n195.0877 {1}\n", t, y);
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            return folder;
        }

        // The program started on a data file as Program.Main starts it (the window made for the
        // command line, then shown): a double-click on the TIC at 1.0 min, the first thing done,
        // extracts the spectrum there. The plot took the mouse only once its mouse tool had been
        // read (a menu opened): the start gives each plot pane its tool as it loads the pane.
        [Fact]
        public void ADoubleClickOnTheTicRightAfterTheStartExtractsTheSpectrum()
        {
            WriteDataFile("Start.d");
            System.Reflection.Assembly program = System.Reflection.Assembly.Load("ObroNex");
            object args = Activator.CreateInstance(program.GetType("Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualArgs", true), true);
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = m_root;
            try
            {
                args.GetType().GetMethod("Parse").Invoke(args, new object[] { new string[] { "Start.d" } });
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }

            using (Form window = (Form)Activator.CreateInstance(program.GetType("Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualForm", true), args))
            {
                try
                {
                    Assert.Empty(WindowDriver.Dialogs(window, delegate { window.Show(); Application.DoEvents(); }));
                    ChromatogramUIUpdateDisplay plot = WindowDriver.Field<Panel>(window, "chromPanel").Controls.OfType<ChromatogramUIUpdateDisplay>().Single();
                    Pane pane = plot.Panes[0, 0];
                    Point at = pane.PanePointToControlPoint(pane.DataToPoint(1.0, 1000.0));
                    // The pane's toolbar checks the one tool the plot acts with.
                    UltraToolbarsManager toolbar = WindowDriver.Field<UltraToolbarsManager>(window, "chromToolbarMgr");
                    Func<string[]> checkedTools = () => toolbar.Tools.OfType<StateButtonTool>().Where(t => t.Key.Contains("Mouse Tool") && t.Checked).Select(t => t.Key).ToArray();
                    Assert.Equal(new[] { "Range Select Mouse Tool - Chrom" }, checkedTools());
                    foreach (string on in new[] { "OnMouseDown", "OnMouseUp", "OnMouseDown", "OnDoubleClick", "OnMouseUp" })
                    {
                        object e = on == "OnDoubleClick" ? EventArgs.Empty : new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
                        typeof(Control).GetMethod(on, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(plot, new object[] { e });
                    }
                    Application.DoEvents();

                    AppManager app = WindowDriver.Field<AppManager>(window, "m_AppManager");
                    DataItem spectrum = Assert.Single(app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(i => i.InnerDataObject is ISpectrum));
                    Assert.InRange(((ISpectrum)spectrum.InnerDataObject).Description.AcqTimeRanges[0].Center, 0.98, 1.02);

                    // Another tool chosen on the toolbar is the plot's, and the only one checked.
                    WindowDriver.Field<Panel>(window, "chromPanel").Controls.OfType<UltraToolbarsDockArea>().SelectMany(a => a.Controls.OfType<ToolStrip>())
                        .SelectMany(strip => strip.Items.OfType<ToolStripButton>()).Single(b => b.Name == "Peak Select Mouse Tool - Chrom").PerformClick();
                    Application.DoEvents();
                    Assert.Equal(MouseTool.PeakSelect, plot.MouseTool);
                    Assert.Equal(new[] { "Peak Select Mouse Tool - Chrom" }, checkedTools());
                }
                finally
                {
                    // The window leaves without the exit's saves; the later tests run without its idle and error handlers.
                    Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), window, "OnQualFormIdleEvent");
                    Application.ThreadException -= (System.Threading.ThreadExceptionEventHandler)Delegate.CreateDelegate(
                        typeof(System.Threading.ThreadExceptionEventHandler), window, "OnQualFormThreadExceptionEvent");
                }
            }
        }

        private static List<DataItem> Chromatograms(AppManager app)
        {
            return app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(i => i.ItemType == ItemType.Chromatogram);
        }

        /// <summary>The integration peak list loaded as the window loads it: with the first highlighted chromatogram.</summary>
        private static UltraGrid PeakList(Form form, AppManager app)
        {
            IntegrationPeakListTable table = new IntegrationPeakListTable();
            table.Dock = DockStyle.Bottom;
            form.Controls.Add(table);
            PLMgrUtilities.LoadFirstIntoTable(Chromatograms(app).Where(i => i.DisplayPreferences.Highlighted).ToArray<IDataItem>(), false, false, table, null);
            Application.DoEvents();
            return WindowDriver.Field<UltraGrid>(table, "m_TableGrid");
        }

        [Fact]
        public void IntegratingTheTicFillsItsTwoPeaksAndListsThem()
        {
            AppManager app = OpenDataFile("Integrate.d");

            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));

            using (Form form = new Form())
            {
                form.ClientSize = new Size(800, 600);
                ChromatogramUIUpdateDisplay plot = new ChromatogramUIUpdateDisplay();
                plot.Dock = DockStyle.Fill;
                form.Controls.Add(plot);
                form.Show();
                plot.AddItem(Chromatograms(app)[0], false);
                Application.DoEvents();

                // The pane fills each integrated peak down to its baseline, under the background.
                IPeakData peaks = plot.Panes[0, 0].PeakData;
                Assert.Equal(2, peaks.GetPeakCount(0));
                for (int k = 0; k < 2; k++)
                {
                    int start = -1, end = -1;
                    double startX = 0, startY = 0, endX = 0, endY = 0;
                    Color line = Color.Empty, fill = Color.Empty;
                    Assert.True(peaks.Fill(0, k, ref start, ref end, ref startX, ref startY, ref endX, ref endY, ref line, ref fill));
                    double x, apex;
                    peaks.GetPeak(0, k, out x, out apex);
                    Assert.InRange(x, startX, endX);
                    Assert.InRange(startY, 200, 400);
                    Assert.True(fill.A > 0 && start < end);
                }

                // The integration peak list shows the peaks of the chromatogram.
                UltraGrid grid = PeakList(form, app);
                Assert.Equal(2, grid.Rows.Count);
                Assert.InRange((double)grid.Rows[1].Cells[ResultAttribute.CenterX.ToString()].Value, 1.98, 2.02);
                form.Close();
            }
        }

        // Undo of Integrate Chromatogram gives the TIC back as it was: no peaks in the pane's
        // data or the integration peak list (as Undo of Delete Peak gives the peaks back).
        [Fact]
        public void UndoingTheIntegrationLeavesTheTicWithoutPeaks()
        {
            AppManager app = OpenDataFile("Undo.d");
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));

            app.Undo(1);

            IPeakList peaks = ((IChromatogram)Assert.Single(Chromatograms(app)).InnerDataObject).PeakList;
            Assert.True(peaks == null || peaks.Count == 0);
            using (Form form = new Form())
            {
                form.Show();
                Assert.Equal(0, PeakList(form, app).Rows.Count);
                form.Close();
            }
        }

        // The window offers Chrom Peak Spectrum Extraction while the plot's tool is Track: the tool
        // the pane's toolbar sets to pick peaks. The peak it picks (the window's CmdChangeHighlightPeaks)
        // is the one whose spectrum is extracted.
        [Fact]
        public void ThePeakSelectToolOffersTheSpectrumOfThePeakItPicks()
        {
            using (ChromatogramUIUpdateDisplay plot = new ChromatogramUIUpdateDisplay())
            {
                plot.MouseTool = MouseTool.PeakSelect;
                Assert.Equal(MouseTool.Track, plot.MouseTool);
            }
            AppManager app = OpenDataFile("PeakSpectrum.d");
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));
            DataItem tic = Chromatograms(app)[0];
            ItemStateChange pick;
            pick.itemId = ((IChromatogram)tic.InnerDataObject).PeakList[1].ID;
            pick.newState = true;
            ItemStateChangeParam picked = new ItemStateChangeParam();
            picked.arrItemStateChange = new ItemStateChange[] { pick };
            app.Invoke(new CmdChangeHighlightPeaks(app, tic.ItemID, picked, null));

            app.Invoke(new CmdExtractChromPeakSpectra(app));

            DataItem spectrum = Assert.Single(app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(i => i.ItemType == ItemType.Spectrum));
            IRange time = ((ISpectrum)spectrum.InnerDataObject).Description.AcqTimeRanges[0];
            Assert.InRange(time.Start, 1.7, 2.0);
            Assert.InRange(time.End, 2.0, 2.3);
        }

        // The chromatogram pane's scale buttons (ToolBarTheming) send the normalization for
        // ItemType.EicChrom: the program keeps it as the chromatograms'.
        [Fact]
        public void TheChromatogramPanesScaleAllNormalizesTheChromatograms()
        {
            AppManager app = OpenDataFile("Scale.d");

            app.Invoke(new CmdEnterNormalizationMode(app, NormalizationModes.Plot, ItemType.EicChrom, null, SpecType.Unspecified));

            Assert.Equal(NormalizationModes.Plot, app.NormalizationSettings[ItemType.Chromatogram].NormalizationMode);
        }

        // A click on a chromatogram's box in the navigator tree sends CmdMarkDataItem; the tree
        // redraws the box on the change the command reports as DataAction.Mark.
        [Fact]
        public void CheckingTheTicReportsTheMarkTheTreeRedraws()
        {
            AppManager app = OpenDataFile("Mark.d");
            DataItem tic = Chromatograms(app)[0];

            ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdMarkDataItem(app, tic.ItemID));

            Assert.Contains(Enumerable.Range(0, actions.Count).Select(i => actions.ActionItem(i) as IDataActionItem),
                a => a != null && a.Action == DataAction.Mark && a.DataItem.ItemID == tic.ItemID);
            Assert.Equal(CheckMarkStatus.TreeMarked, tic.DisplayPreferences.CheckMarkStatus);
        }

        [Fact]
        public void SmoothingTheTicShowsTheSmoothedChromatogramBesideIt()
        {
            AppManager app = OpenDataFile("Smooth.d");

            app.Invoke(new CmdSmoothSelectedChromatograms(app));

            // The smoothed TIC stands under the TIC, highlighted, so the pane shows it.
            List<DataItem> chroms = Chromatograms(app);
            Assert.Equal(2, chroms.Count);
            Assert.Equal(chroms[0].ItemID, chroms[1].ParentID);
            Assert.True(chroms[1].DisplayPreferences.Highlighted);

            // Smoothing spreads the sharp peak at 1.0 min: its apex is lower.
            Func<DataItem, double> apex = item => ((IFXArrayStore)((IChromatogram)item.InnerDataObject).XYStore).GetY(50);
            Assert.InRange(apex(chroms[1]), apex(chroms[0]) * 0.5, apex(chroms[0]) * 0.95);
        }

        [Fact]
        public void SignalToNoiseOfTheTicListsEachPeaksRatio()
        {
            AppManager app = OpenDataFile("Noise.d");

            app.Invoke(new CmdSignalToNoiseChromatogram(app, null));

            // The peaks are found for the ratio; the integration peak list shows each one's.
            using (Form form = new Form())
            {
                form.Show();
                UltraGrid grid = PeakList(form, app);
                Assert.Equal(2, grid.Rows.Count);
                double first = Convert.ToDouble(grid.Rows[0].Cells[ResultAttribute.SignalToNoise.ToString()].Value);
                double second = Convert.ToDouble(grid.Rows[1].Cells[ResultAttribute.SignalToNoise.ToString()].Value);
                // Heights 50000 and 30000 over the same noise.
                Assert.True(first > 50, "S/N " + first);
                Assert.InRange(second / first, 0.5, 0.7);
                form.Close();
            }
        }

        // The peak list scrolled to its right, then a chromatogram without peaks highlighted: the
        // list, emptied of its columns, still paints.
        [Fact]
        public void PeakListScrolledRightShowsAChromatogramWithoutPeaks()
        {
            AppManager app = OpenDataFile("Scroll.d");
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));
            PSetExtractChrom eic = new PSetExtractChrom();
            eic.ChromatogramType = ChromType.EIC;
            eic.IncludeMassRanges.Add(new MinMaxRange(500, 500));

            using (Form form = new Form())
            {
                form.Show();
                UltraGrid grid = PeakList(form, app);
                app.Invoke(new CmdExtractChromatogram(app, null, eic));
                DataGridView view = (DataGridView)grid.Controls[0];
                view.CurrentCell = view[view.ColumnCount - 1, 0];
                Assert.True(view.HorizontalScrollingOffset > 0);
                PLMgrUtilities.LoadFirstIntoTable(new IDataItem[] { Chromatograms(app)[1] }, false, false, (IntegrationPeakListTable)form.Controls[0], null);
                Application.DoEvents();
                Assert.Equal(0, grid.Rows.Count);
                using (Bitmap drawn = new Bitmap(view.Width, view.Height))
                    view.DrawToBitmap(drawn, new Rectangle(Point.Empty, view.Size));
                form.Close();
            }
        }

        // Create Compound from Spectra (CmdCreateCompound) on the spectrum of a TIC peak after
        // Clear Chromatogram Results: the compound is made, without the peak's values. It threw a
        // NullReferenceException, as clearing the results left the TIC no peak list to look the
        // peak up in.
        [Fact]
        public void ACompoundIsMadeFromAPeakSpectrumAfterItsChromatogramsResultsAreCleared()
        {
            AppManager app = OpenDataFile("Clear.d");
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, true, null));
            app.Invoke(new CmdHighlightDataItem(app, Chromatograms(app)[0].ItemID, null));
            app.Invoke(new CmdClearChromProcessingResults(app, false));
            DataItem spectrum = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).First(i => i.ItemType == ItemType.Spectrum);
            app.Invoke(new CmdHighlightDataItem(app, spectrum.ItemID, null));

            app.Invoke(new CmdCreateCompound(app, null, null));

            Assert.Single(app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(i => i.ItemType == ItemType.Compound));
        }

        // Hide Highlighted (CmdSetCheckMarkState, false) on the TIC, its changes handed to the
        // chromatogram pane as the window hands them, takes the TIC off the pane; Show All Items
        // (CmdFind, ShowAll) brings it back. The pane kept drawing it: the user's unmark was the
        // plain Unchecked state, which leaves an item exhibited.
        [Fact]
        public void HideHighlightedTakesTheTicOffTheChromatogramPaneAndShowAllItemsBringsItBack()
        {
            AppManager app = OpenDataFile("Hide.d");
            using (Form form = new Form())
            using (ChromatogramUIUpdateDisplay plot = new ChromatogramUIUpdateDisplay())
            {
                plot.Dock = DockStyle.Fill;
                form.Controls.Add(plot);
                form.Show();
                plot.AddItem(Chromatograms(app)[0], false);
                Action<object> handOver = delegate(object done)
                {
                    ActionItemCollection actions = (ActionItemCollection)done;
                    plot.Pause();
                    for (int i = 0; i < actions.Count; i++)
                    {
                        IDataActionItem change = actions.ActionItem(i) as IDataActionItem;
                        if (change != null && change.DataItem.ItemType == ItemType.Chromatogram)
                        {
                            plot.UpdateItem(change, false);
                        }
                    }
                    plot.Resume();
                };

                handOver(app.Invoke(new CmdSetCheckMarkState(app, false)));
                Assert.Equal(0, plot.Panes.RowCount);

                handOver(app.Invoke(new CmdFind(app, null, FindActions.ShowAll)));
                Assert.Equal(1, plot.Panes.RowCount);
                form.Close();
            }
        }
    }
}
