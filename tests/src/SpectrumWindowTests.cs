extern alias p1;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using UIWrapper = p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.UIWrapper;

namespace Tests
{
    // The main window's Spectra menu (021) on a spectrum extracted as its Chromatograms menu
    // extracts it (a mass spectrum over the selected range, to the spectrum results).
    public class SpectrumWindowTests : IDisposable
    {
        private readonly string m_root;

        public SpectrumWindowTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "SpectrumWindowTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // MS scans every 0.02 min over 3 min: m/z 150.05 at 200 counts throughout, m/z 300.2
        // (isotope 301.2 at 30 %) peaking at 20000 counts at 2 min.
        private AppManager OpenDataFile()
        {
            string folder = Path.Combine(m_root, "Spectrum.d");
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = QTOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                double y = 20000 * Math.Exp(-Math.Pow((t - 2.0) / 0.08, 2));
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.05 200\n300.2 {1}\n301.2 {2}\n", t, y, 0.3 * y);
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());

            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            DataItem tic = Items(app, ItemType.Chromatogram)[0];
            RangeCollection selected = new RangeCollection();
            selected.Add(new MinMaxRange(1.95, 2.05));
            // The Chromatograms menu's Chrom Spectrum Extraction (ChromSpectrumExtractionMenuItem_Click).
            app.Invoke(new CmdExtractSpectrum(app, selected, ExtractedSpectrumDestination.PanelNoClear, tic.ItemID, null, SpecType.Mass));
            return app;
        }

        private static List<DataItem> Items(AppManager app, ItemType type)
        {
            return app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(item => item.ItemType == type);
        }

        // Deconvolute RI (DeconvoluteRIMenuItem_Click) takes the highlighted mass spectrum; it
        // refused every spectrum the window extracts (a mass spectrum was the one type it left out),
        // and the panes took every spectrum for one of no kind (they read it off the item's wrapper).
        [Fact]
        public void DeconvoluteRiOfTheExtractedSpectrumGivesTheNeutralMass()
        {
            AppManager app = OpenDataFile();

            app.Invoke(new CmdResolvedIsotopeDeconvolute(app));

            DataItem result = Items(app, ItemType.Spectrum).Find(item => ((ISpectrum)item.InnerDataObject).Description.SpecType == SpecType.Deconvoluted);
            Assert.NotNull(result);
            Assert.Equal(ItemGroup.Deconvoluted, result.ItemGroup);
            double[] mass = ((IFXArrayStore)((ISpectrum)result.InnerDataObject).XYStore).GetXArray();
            Assert.Contains(mass, m => Math.Abs(m - (300.2 - 1.00728)) < 0.002);
            // The Deconvolution Results pane shows the result (the spectrum results pane all but
            // deconvoluted and UV spectra): the panes read the kind of the spectrum an item holds.
            Assert.Equal(SpecType.Deconvoluted, UIWrapper.RetrieveSpecType(result));
            Assert.Equal(SpecType.MassSpectrum, UIWrapper.RetrieveSpecType(app.GetDataItem(result.ParentID)));
        }

        // Spectra > Recalibrate (RecalibrateMenuItem_Click) opens the Recalibrate pane on the
        // spectrum: it lists the masses of the last reference mass list file with the spectrum's
        // peaks that match them, and Calculate fits the calibration to them. The pane failed on
        // every file name longer than its label (it shortened the name at '\' folder separators
        // only), and its table lost the peaks (an empty cell read as null, the sorted rows were
        // re-added as two cells).
        [Fact]
        public void RecalibratePaneFitsTheCalibrationToTheReferenceMassesItMatches()
        {
            AppManager app = OpenDataFile();
            ITofSpectrum spectrum = (ITofSpectrum)Items(app, ItemType.Spectrum)[0].InnerDataObject;

            using (RecalibrationUI pane = new RecalibrationUI())
            {
                IUIToolDisplay display = pane;
                display.ParameterSets = new PSetReferences[] { ReferenceList() };
                ((IRecalibrationUI)pane).Initialize(spectrum);
                Assert.True(display.CalcAllowed);
                display.Calculate();

                ITofTimeMassConverter fitted = (ITofTimeMassConverter)display.ParameterSets[1].CurrentPSet;
                ITofTimeMassConverter measured = (ITofTimeMassConverter)spectrum.Calibration;
                Assert.Equal(300.2015, fitted.TimeToMass(measured.MassToTime(300.2)), 6);
                Assert.Equal(150.05075, fitted.TimeToMass(measured.MassToTime(150.05)), 6);
            }
        }

        // The last reference mass list: both masses lie 5 ppm above the peaks (the tolerance is 10 ppm).
        private PSetReferences ReferenceList()
        {
            string file = Path.Combine(m_root, "ReferenceMassLists.xml");
            File.WriteAllText(file, "<MassLists><MassList name=\"Ref\"><Mass>300.2015</Mass><Mass>150.050750</Mass></MassList></MassLists>");
            PSetLastCalibrationInfo info = new PSetLastCalibrationInfo();
            info.LastUsedReferenceMassFilename = file;
            info.LastUsedReferenceMassList = "Ref";
            return new PSetReferences(info, new PSetLastCalibrationInfo(info));
        }

        // A click on a reference row's check box unticks a ticked row and ticks an unticked one: the
        // pane's CellChange handler toggles the value itself, the grid had already committed the click
        // (two toggles, the row stayed ticked). With no row ticked, Calculate and Apply is not offered.
        [Fact]
        public void AClickOnAReferenceRowsCheckBoxTogglesItOnce()
        {
            ITofSpectrum spectrum = (ITofSpectrum)Items(OpenDataFile(), ItemType.Spectrum)[0].InnerDataObject;
            using (Form window = new Form())
            using (RecalibrationUI pane = new RecalibrationUI())
            {
                pane.Dock = DockStyle.Fill;
                window.Controls.Add(pane);
                window.Show();
                IUIToolDisplay display = pane;
                display.ParameterSets = new PSetReferences[] { ReferenceList() };
                ((IRecalibrationUI)pane).Initialize(spectrum);
                Application.DoEvents();
                UltraGrid grid = WindowDriver.Field<UltraGrid>(pane, "m_TableMasses");
                DataGridView view = (DataGridView)grid.Controls[0];
                int box = 0;
                while (!(view.Columns[box] is DataGridViewCheckBoxColumn)) box++;
                Func<int, bool> ticked = row => (bool)grid.Rows[row].Cells["checkBoxColumn"].Value;

                foreach (int row in new[] { 0, 1 })
                {
                    Assert.True(ticked(row));
                    WindowDriver.ClickCell(view, box, row);
                    Assert.False(ticked(row));
                }
                Assert.False(display.CalcAllowed);
                WindowDriver.ClickCell(view, box, 0);
                Assert.True(ticked(0));
                Assert.True(display.CalcAllowed);
            }
        }

        // Spectra > Recalibrate, then File > Exit: closing the window validates its controls. The
        // pane's A box held 1, the device layer's calibration, which the box's own check (0.0001 to
        // 0.001) refuses: the window stayed open.
        [Fact]
        public void TheRecalibratePaneOnAnExtractedSpectrumValidatesForTheWindowsClose()
        {
            ITofSpectrum spectrum = (ITofSpectrum)Items(OpenDataFile(), ItemType.Spectrum)[0].InnerDataObject;
            PSetLastCalibrationInfo info = new PSetLastCalibrationInfo();
            using (Form window = new Form())
            using (RecalibrationUI pane = new RecalibrationUI())
            {
                window.Controls.Add(pane);
                ((IUIToolDisplay)pane).ParameterSets = new PSetReferences[] { new PSetReferences(info, new PSetLastCalibrationInfo(info)) };
                ((IRecalibrationUI)pane).Initialize(spectrum);

                Assert.True(window.ValidateChildren());
            }
        }

        // A double-click on a range of the chromatogram extracts its spectrum to the preview
        // (ExtractedSpectrumDestination.Preview); Spectra > Copy to User Spectra
        // (CopyToUserSpectraMenuItem_Click) copies the temporary spectra, which it asks for as
        // items marked TemporaryItem: no item carried that mark, so it refused every time.
        [Fact]
        public void CopyToUserSpectraCopiesThePreviewSpectrum()
        {
            AppManager app = OpenDataFile();
            DataItem tic = Items(app, ItemType.Chromatogram)[0];
            RangeCollection selected = new RangeCollection();
            selected.Add(new MinMaxRange(1.95, 2.05));
            app.Invoke(new CmdExtractSpectrum(app, selected, ExtractedSpectrumDestination.Preview, tic.ItemID, new int[] { tic.DataSourceID }, SpecType.MS));
            int before = Items(app, ItemType.Spectrum).FindAll(item => item.ItemGroup != ItemGroup.Temporary).Count;

            app.Invoke(new CmdCopySelectedSpectraToUserSpectra(app));

            List<DataItem> copies = Items(app, ItemType.Spectrum).FindAll(item => item.ItemGroup != ItemGroup.Temporary);
            Assert.Equal(before + 1, copies.Count);
            Assert.Equal(300.2, ((IFXArrayStore)((ISpectrum)copies[copies.Count - 1].InnerDataObject).XYStore).GetXArray()[1], 3);
        }

        // The spectrum pane's Scale All / Scale Each (ToolBarTheming) send NormalizationModes.Plot
        // and PlotVisible for ItemType.Spectrum: Scale Each threw (its mode had no progress message)
        // and Scale All scaled each spectrum to its own largest peak.
        [Fact]
        public void SpectrumPanesScaleAllKeepsTheHeightsAndScaleEachScalesEachToItsOwn()
        {
            AppManager app = OpenDataFile();
            DataItem tic = Items(app, ItemType.Chromatogram)[0];
            RangeCollection selected = new RangeCollection();
            selected.Add(new MinMaxRange(0.45, 0.55));
            app.Invoke(new CmdExtractSpectrum(app, selected, ExtractedSpectrumDestination.PanelNoClear, tic.ItemID, null, SpecType.Mass));
            List<DataItem> spectra = Items(app, ItemType.Spectrum).FindAll(item => item.ItemGroup != ItemGroup.Temporary);
            Assert.True(spectra.Count == 2, string.Join(",", spectra.ConvertAll(item => item.ItemGroup.ToString()).ToArray()));
            Func<int, double> scale = i => ((FXDataBase)spectra[i].InnerDataObject).NormalizationInfo.ScaleFactor;

            app.Invoke(new CmdEnterNormalizationMode(app, NormalizationModes.Plot, ItemType.Spectrum, null, SpecType.MassSpectrum));
            Assert.Equal(scale(0), scale(1), 9);

            app.Invoke(new CmdEnterNormalizationMode(app, NormalizationModes.PlotVisible, ItemType.Spectrum, null, SpecType.MassSpectrum));
            Assert.True(scale(1) > 10 * scale(0) || scale(0) > 10 * scale(1));
        }

        // A right click on the spectrum results pane asks the window for its context menu
        // (UIComponent_ShowContextMenu, SpectraPlotMenu_Opened): the plots raise the click on a
        // plot as PlotArea, the spectrum menu opened on PlotWindow2 only, so it never opened.
        [Fact]
        public void ARightClickOnTheSpectrumPaneAsksForTheSpectrumMenuOfItsSpectrum()
        {
            AppManager app = OpenDataFile();
            DataItem spectrum = Items(app, ItemType.Spectrum).Find(item => item.ItemGroup != ItemGroup.Temporary);
            spectrum.DisplayPreferences.Exhibit = true;
            spectrum.DisplayPreferences.Highlighted = true;

            using (Form form = new Form())
            {
                form.ClientSize = new System.Drawing.Size(600, 400);
                SpectrumUIUpdateDisplay plot = new SpectrumUIUpdateDisplay();
                plot.Dock = DockStyle.Fill;
                form.Controls.Add(plot);
                form.Show();
                plot.AddItem(spectrum, false);
                Application.DoEvents();
                UIDisplayPlotContextMenuEventArgs asked = null;
                plot.ShowContextMenuEvent += (sender, e) => asked = e as UIDisplayPlotContextMenuEventArgs;

                // The plot finds the spot under the pointer, as a click leaves it.
                System.Drawing.Point point = new System.Drawing.Point(plot.Width / 2, plot.Height / 2);
                Cursor.Position = plot.PointToScreen(point);
                foreach (string on in new[] { "OnMouseDown", "OnMouseUp" })
                {
                    typeof(Control).GetMethod(on, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(plot, new object[] { new MouseEventArgs(MouseButtons.Right, 1, point.X, point.Y, 0) });
                }

                Assert.NotNull(asked);
                Assert.Equal(ContextMenuLocation.PlotWindow2, asked.Location);
                Assert.Equal(spectrum.ItemID, asked.DataItem.ItemID);
                form.Close();
            }
        }

        // Delta mass caliper tool: a left drag over the spectrum released outside any pane still
        // ends the drag, so the preview caliper (Id -1) is replaced by the new caliper and the
        // change is announced for saving.
        [Fact]
        public void ACaliperDragReleasedOutsideThePaneAddsTheCaliperAndDropsThePreview()
        {
            AppManager app = OpenDataFile();
            DataItem spectrum = Items(app, ItemType.Spectrum).Find(item => item.ItemGroup != ItemGroup.Temporary);
            spectrum.DisplayPreferences.Exhibit = true;
            spectrum.DisplayPreferences.Highlighted = true;

            using (Form form = new Form())
            {
                form.ClientSize = new System.Drawing.Size(600, 400);
                SpectrumUIUpdateDisplay plot = new SpectrumUIUpdateDisplay();
                plot.Dock = DockStyle.Fill;
                form.Controls.Add(plot);
                form.Show();
                plot.AddItem(spectrum, false);
                Application.DoEvents();
                plot.MouseTool = MouseTool.DeltaMassCaliper;
                UIUpdateAnnotationEventArgs changed = null;
                plot.ChangeAnnotationEvent += (sender, e) => changed = e;

                int y = plot.Height / 2;
                foreach (Tuple<string, int, int> step in new[] { Tuple.Create("OnMouseDown", plot.Width / 3, y), Tuple.Create("OnMouseMove", 2 * plot.Width / 3, y), Tuple.Create("OnMouseUp", -20, -20) })
                {
                    typeof(Control).GetMethod(step.Item1, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(plot, new object[] { new MouseEventArgs(MouseButtons.Left, step.Item1 == "OnMouseMove" ? 0 : 1, step.Item2, step.Item3, 0) });
                }

                Assert.NotNull(changed);
                Assert.DoesNotContain(changed.AnnotationList.Annotations, a => a.Id == -1);
                Assert.Single(changed.AnnotationList.Annotations, a => a is DeltaMassCaliper);
                form.Close();
            }
        }

        // Clear Spectrum Results (ClearSpectrumResultsMenuItem_Click) clears the processing
        // results of the checked spectra and then the compound values of their peaks: clearing
        // the results dropped the peak list too, so the command failed on every spectrum.
        [Fact]
        public void ClearSpectrumResultsKeepsThePeaksOfTheSpectrum()
        {
            AppManager app = OpenDataFile();
            ISpectrum spectrum = (ISpectrum)Items(app, ItemType.Spectrum).Find(item => item.ItemGroup != ItemGroup.Temporary).InnerDataObject;
            int peaks = spectrum.PeakList.Count;
            Assert.True(peaks > 0);

            app.Invoke(new CmdClearSpectraProcessingResults(app));

            Assert.Equal(peaks, spectrum.PeakList.Count);
        }
    }
}
