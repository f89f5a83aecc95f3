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
using PLState = p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.PLState;

namespace Tests
{
    // The main window's Compounds, Chromatograms, Spectra, Compound Identification and File >
    // Export entries (021): the command each handler sends and its result as the panes show it.
    public class IdentificationMenuTests : IDisposable
    {
        private readonly string m_root;

        public IdentificationMenuTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "IdentificationMenuTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // A TOF data file, MS scans every 0.02 min over 3 min: the (M+H)+ clusters of caffeine
        // (195.0877) at 1.0 min and morphine (286.1438) at 2.0 min, and three product ion scans
        // of 195.0877 across the caffeine peak.
        private AppManager Open(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = TOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.05 200\n", t);
                foreach (double[] ion in new[] { new[] { 1.0, 195.0877 }, new[] { 2.0, 286.1438 } })
                {
                    double y = 50000 * Math.Exp(-Math.Pow((t - ion[0]) / 0.06, 2));
                    if (y >= 1)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}\n{2} {3}\n", ion[1], y, ion[1] + 1.00335, y * 0.1);
                    }
                }
                if (i >= 49 && i <= 51)
                {
                    double f = Math.Exp(-Math.Pow((t + 0.005 - 1.0) / 0.06, 2));
                    sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=2 Polarity=+ Type=ProductIon Precursor=195.0877 CE=20 Charge=1\n110.0713 {1}\n138.0662 {2}\n195.0877 {3}\n",
                        t + 0.005, 3000 * f, 8000 * f, 5000 * f);
                }
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());

            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdLoadSettingsDataItems(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            return app;
        }

        // Compounds found by formula (caffeine and morphine), the database a .csv of both.
        private AppManager FindByFormula(string name)
        {
            AppManager app = Open(name);
            string database = Path.Combine(m_root, "Compounds.csv");
            File.WriteAllText(database, "Formula,Mass,Compound name\nC8H10N4O2,194.08038,Caffeine\nC17H19NO3,285.13649,Morphine\n");
            PSetFindCpdsFormula formula = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            formula.FormulaSourceToConfirm = FormulaSource.Formulas;
            formula.SpecifiedFormulas = new CoreList<string>();
            formula.SpecifiedFormulas.Add("C8H10N4O2");
            formula.SpecifiedFormulas.Add("C17H19NO3");
            PSetCpdDatabase db = (PSetCpdDatabase)((IParameterSet)app[QualDAMethod.ParamKeyCpdDBLocation]).Clone();
            db.DatabasePath = database;
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { formula, db }));
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsByFormula, null, null));
            return app;
        }

        private static List<DataItem> Items(AppManager app, ItemType type)
        {
            return app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(item => item.ItemType == type);
        }

        // Compounds > Find Manual MSMS (entire chromatogram): the compound's chromatogram of the
        // three MS/MS scans, too short for the integrators, is drawn with its peak filled down to
        // its baseline.
        [Fact]
        public void TheManualMsMsCompoundsChromatogramIsFilledInTheChromatogramPane()
        {
            AppManager app = Open("ManualMsMs.d");

            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsManualMSMS, null, null));

            DataItem compound = Assert.Single(Items(app, ItemType.Compound));
            DataItem chrom = app.DataHeirarchy.GetChildDataItems(compound.ItemID, null).Find(item => item.ItemType == ItemType.Chromatogram);
            using (Form form = new Form())
            {
                form.ClientSize = new Size(800, 600);
                ChromatogramUIUpdateDisplay plot = new ChromatogramUIUpdateDisplay();
                plot.Dock = DockStyle.Fill;
                form.Controls.Add(plot);
                form.Show();
                plot.AddItem(chrom, false);
                Application.DoEvents();

                IPeakData peaks = plot.Panes[0, 0].PeakData;
                int start = -1, end = -1;
                double startX = 0, startY = -1, endX = 0, endY = -1;
                Color line = Color.Empty, fill = Color.Empty;
                Assert.True(peaks.Fill(0, 0, ref start, ref end, ref startX, ref startY, ref endX, ref endY, ref line, ref fill));
                Assert.Equal(new double[] { 0, 0 }, new[] { startY, endY });
                Assert.True(startX < endX && start < end);
                form.Close();
            }
        }

        // Chromatograms > Anchor Chrom, Spectra > Anchor Spectrum: Close Anchor Chrom / Close
        // Anchor Spectrum are offered while the item is anchored, and clear the anchor with the
        // item types their handlers name (Chromatogram, Scan).
        [Fact]
        public void CloseAnchorIsOfferedOnceAnItemIsAnchoredAndClearsTheAnchor()
        {
            AppManager app = FindByFormula("Anchor.d");
            PLState state = new PLState(null, app, null, null);
            ButtonTool closeChrom = new ButtonTool("Close Anchor Chrom");
            ButtonTool closeSpectrum = new ButtonTool("Close Anchor Spectrum");
            DataItem tic = Items(app, ItemType.Chromatogram).Find(item => item.ItemGroup != ItemGroup.Identification && ((IChromatogram)item.InnerDataObject).Description.ChromType == ChromType.TIC);
            app.Invoke(new CmdHighlightDataItem(app, tic.ItemID, null));
            app.Invoke(new CmdAnchorSelectedChromatogram(app));
            app.Invoke(new CmdHighlightDataItem(app, Items(app, ItemType.Spectrum)[0].ItemID, null));
            app.Invoke(new CmdAnchorSelectedSpectrum(app));

            state.EnableCloseAnchorChromMenuItem(closeChrom);
            state.EnableCloseAnchorSpectrumMenuItem(closeSpectrum);
            Assert.True(closeChrom.SharedProps.Enabled && closeSpectrum.SharedProps.Enabled);

            app.Invoke(new CmdClearAnchor(app, ItemType.Chromatogram));
            app.Invoke(new CmdClearAnchor(app, ItemType.Scan));
            state.EnableCloseAnchorChromMenuItem(closeChrom);
            state.EnableCloseAnchorSpectrumMenuItem(closeSpectrum);
            Assert.False(closeChrom.SharedProps.Enabled || closeSpectrum.SharedProps.Enabled);
        }

        // Compound Identification > Run Spectrum MFG on a found compound's spectrum: the Spectrum
        // Id pane lists the formulas, and lists them again when the spectrum is shown anew (the
        // pane keeps its rows by their key).
        [Fact]
        public void SpectrumMfgOfAFoundCompoundsSpectrumIsListedInTheSpectrumIdPane()
        {
            AppManager app = FindByFormula("SpectrumMfg.d");
            DataItem spectrum = Items(app, ItemType.Spectrum)[0];
            app.Invoke(new CmdHighlightDataItem(app, spectrum.ItemID, null));

            app.Invoke(new CmdMFGSpectrum(app, new double[] { 195.0877 }));

            using (Form form = new Form())
            {
                SpectrumIdTable table = new SpectrumIdTable();
                table.Dock = DockStyle.Fill;
                form.Controls.Add(table);
                form.Show();
                ((IUIUpdateDisplay)table).AddItem(spectrum, false);
                Application.DoEvents();
                ((IUIUpdateDisplay)table).AddItem(spectrum, false);
                Application.DoEvents();

                UltraGrid grid = WindowDriver.Field<UltraGrid>(table, "m_TableGrid");
                Assert.Contains(grid.Rows.Cast<UltraGridRow>(), row => "C8H10N4O2".Equals(row.Cells[ResultAttribute.Formula.ToString()].Value));
                form.Close();
            }
        }

        // Compound Identification > Run Spectrum MFG on a molecular feature's spectrum (typed as a
        // compound spectrum): a mass spectrum to the command, which gives it the formulas.
        [Fact]
        public void SpectrumMfgOfAMolecularFeaturesSpectrumGeneratesItsFormulas()
        {
            AppManager app = Open("FeatureMfg.d");
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsMassHunterMSMS, null, null));
            DataItem spectrum = Items(app, ItemType.Spectrum).Find(item => ((ISpectrum)item.InnerDataObject).Description.SpecType == SpecType.CompoundSpectrum);
            app.Invoke(new CmdHighlightDataItem(app, spectrum.ItemID, null));

            app.Invoke(new CmdMFGSpectrum(app, new double[] { 195.0877 }));

            ICombinedIDResultsPlus results = (ICombinedIDResultsPlus)((IFXData)spectrum.InnerDataObject).ResultList.ResultOfType(typeof(ICombinedIDResultsPlus));
            Assert.Contains("C8H10N4O2", results.MergedIDHitsPlus.Select(hit => hit.SummaryMoleculeFormula.Replace(" ", "")));
        }

        // Compound Identification > Run Spectrum MFG on a spectrum extracted in the chromatogram
        // pane (typed MS, as the pane extracts it): the command gives it the formulas.
        [Fact]
        public void SpectrumMfgOfASpectrumExtractedInTheChromatogramPaneGeneratesItsFormulas()
        {
            AppManager app = Open("ExtractedMfg.d");
            DataItem tic = Items(app, ItemType.Chromatogram).Find(item => ((IChromatogram)item.InnerDataObject).Description.ChromType == ChromType.TIC);
            RangeCollection overThePeak = new RangeCollection();
            overThePeak.Add(new MinMaxRange(0.95, 1.05));
            app.Invoke(new CmdExtractSpectrum(app, overThePeak, ExtractedSpectrumDestination.ExtractToTemporary, tic.ItemID, new int[] { tic.DataSourceID }, SpecType.MS));
            DataItem spectrum = Items(app, ItemType.Spectrum)[0];

            app.Invoke(new CmdMFGSpectrum(app, new double[] { 195.0877 }));

            IFormulaCalculatorResults results = (IFormulaCalculatorResults)((IFXData)spectrum.InnerDataObject).ResultList.ResultOfType(typeof(IFormulaCalculatorResults));
            Assert.Equal("C8H10N4O2", results[0].BestFormula.MolecularFormula.Replace(" ", ""));
        }

        // The ChemStation spectrum operation applied without a script argument (as a run list
        // sends it): the m/z is taken as an even-electron ion, so every formula has a whole DBE.
        [Fact]
        public void ChemStationSpectrumAppliedWithoutArgumentGivesEvenElectronFormulas()
        {
            AppManager app = FindByFormula("ChemStationMfg.d");
            DataItem spectrum = Items(app, ItemType.Spectrum)[0];
            app.Invoke(new CmdHighlightDataItem(app, spectrum.ItemID, null));
            QualScriptParameters args = new QualScriptParameters();
            args.SelectedMassToCharge = new double[] { 195.0877 };

            app.Invoke(new CmdApply(app, null, args, AppOperations.CHEMSTATION_SPECTRUM));

            IFormulaCalculatorResults results = (IFormulaCalculatorResults)((IFXData)spectrum.InnerDataObject).ResultList.ResultOfType(typeof(IFormulaCalculatorResults));
            List<IFormula> formulas = results.SelectMany(list => list).ToList();
            Assert.Contains(formulas, formula => formula.MolecularFormula == "C8H10N4O2");
            Assert.All(formulas, formula => Assert.Equal(0.0, (double)formula.Value(ResultAttribute.SigmaRdbE) % 1.0));
        }

        // The compound checked in the navigator (its check box sends CmdMarkDataItem), then the
        // dialog's OK: the manual hit is the best of the compound's hits (its find-by-formula hit
        // among them), so the compound takes its name; Edit > Undo gives the earlier name back.
        [Fact]
        public void ManualIdentificationNamesTheCompoundFoundByFormula()
        {
            AppManager app = FindByFormula("ManualId.d");
            DataItem compound = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Find(
                item => item.ItemType == ItemType.Compound && ((ICompound)item.InnerDataObject).RetentionTime < 1.5);
            ICompound caffeine = (ICompound)compound.InnerDataObject;
            string found = ((IResultAttributes)caffeine).ValueString(ResultAttribute.CompoundName);
            app.Invoke(new CmdMarkDataItem(app, compound.ItemID));
            PSetManualIDResult manual = new PSetManualIDResult();
            manual.CompoundName = "Caffeine";
            manual.MolecularFormula = "C8H10N4O2";
            manual.IonSpecies = "(M+H)+";

            app.Invoke(new CmdManuallyIdentify(app, manual, compound.ItemID));

            Assert.Equal("Caffeine", ((IResultAttributes)caffeine).ValueString(ResultAttribute.CompoundName));
            app.Undo(1);
            Assert.Equal(found, ((IResultAttributes)caffeine).ValueString(ResultAttribute.CompoundName));
        }

        // Add/Edit Manual Identification on a checked user spectrum (the window's extraction over
        // the caffeine peak, searched in the database): the manual hit becomes its best. "No
        // compounds selected": the command took checked chromatograms of group SpectraUnknown, a
        // group no item is made under.
        [Fact]
        public void ManualIdentificationNamesTheCheckedUserSpectrum()
        {
            AppManager app = Open("SpectrumManualId.d");
            string database = Path.Combine(m_root, "Compounds.csv");
            File.WriteAllText(database, "Formula,Mass,Compound name\nC8H10N4O2,194.08038,Caffeine\n");
            PSetCpdDatabase db = (PSetCpdDatabase)((IParameterSet)app[QualDAMethod.ParamKeyCpdDBLocation]).Clone();
            db.DatabasePath = database;
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { db }));
            DataItem tic = Items(app, ItemType.Chromatogram)[0];
            RangeCollection peak = new RangeCollection();
            peak.Add(new MinMaxRange(0.98, 1.02));
            app.Invoke(new CmdExtractSpectrum(app, peak, ExtractedSpectrumDestination.Preview, tic.ItemID, new int[] { tic.DataSourceID }, SpecType.MS));
            DataItem spectrum = Items(app, ItemType.Spectrum)[0];
            app.Invoke(new CmdDBSearchSpectrum(app, new double[] { 195.0877 }));
            app.Invoke(new CmdMarkDataItem(app, spectrum.ItemID));
            PSetManualIDResult manual = new PSetManualIDResult();
            manual.CompoundName = "Guaranine";
            manual.MolecularFormula = "C8H10N4O2";
            manual.IonSpecies = "(M+H)+";

            app.Invoke(new CmdManuallyIdentify(app, manual, spectrum.ItemID));

            ICombinedIDResultsPlus results = (ICombinedIDResultsPlus)((IFXData)spectrum.InnerDataObject).ResultList.ResultOfType(typeof(ICombinedIDResultsPlus));
            Assert.Equal("Guaranine", ((IResultAttributes)results.GetBest()).ValueString(ResultAttribute.Cmpd_Name));
        }

        // Clicks the first cell that matches where the grid's view shows it, as the mouse does.
        private static void ClickCell(UltraGrid grid, Func<UltraGridCell, bool> which)
        {
            DataGridView view = (DataGridView)grid.Controls[0];
            System.Reflection.MethodInfo cellAt = typeof(UltraGrid).GetMethod("CellAt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            for (int row = 0; row < view.RowCount; row++)
            {
                for (int column = 0; column < view.ColumnCount; column++)
                {
                    UltraGridCell cell = (UltraGridCell)cellAt.Invoke(grid, new object[] { row, column });
                    if (cell != null && which(cell))
                    {
                        WindowDriver.ClickCell(view, column, row);
                        return;
                    }
                }
            }
            Assert.True(false, "no such cell");
        }

        // View > Compound Id after Run Compound DB Search on the found compound the window highlights
        // (caffeine): a click on the database hit's Best cell asks for it as the compound's best hit
        // in the value the window's handler sends CmdChangeCombinedResultBestHit on; the compound
        // then takes its name, and Edit > Undo gives the earlier name back. The table compared the
        // clicked column with CombinedIDResultBestHit, a column no hit has (their flag is
        // Identification_Best), and would have asked with ChangeCategoryFlag.All, which the
        // handler does not act on.
        [Fact]
        public void ClickingTheDatabaseHitsBestCellInTheCompoundIdPaneMakesItTheBestHit()
        {
            AppManager app = FindByFormula("BestHit.d");
            app.Invoke(new CmdDBSearchCompound(app));
            DataItem compound = Items(app, ItemType.Compound).Find(item => item.DisplayPreferences.Highlighted);
            IResultAttributes caffeine = (IResultAttributes)compound.InnerDataObject;
            string found = caffeine.ValueString(ResultAttribute.CompoundName);
            using (Form form = new Form())
            {
                form.ClientSize = new Size(1600, 300);
                CompoundIdTable table = new CompoundIdTable();
                table.Dock = DockStyle.Fill;
                form.Controls.Add(table);
                form.Show();
                ((IUIUpdateDisplay)table).AddItem(compound, false);
                Application.DoEvents();
                UIFormulaSelectedChangedEventArgs asked = null;
                ((IUIFormulaResultsDisplay)table).ChangeSelectedFormulaEvent += (sender, e) => asked = e;

                ClickCell(WindowDriver.Field<UltraGrid>(table, "m_TableGrid"), cell => cell.Column.Key == ResultAttribute.Identification_Best.ToString()
                    && "Caffeine".Equals(cell.Row.Cells[ResultAttribute.Cmpd_Name.ToString()].Value));

                Assert.NotNull(asked);
                Assert.Equal(UIFormulaSelectedChangedEventArgs.ChangeCategoryFlag.BestItemChange, asked.ChangeCategory);
                app.Invoke(new CmdChangeCombinedResultBestHit(app, asked.Ids[0], asked.Ids[1], true));
                Assert.Equal("Caffeine", caffeine.ValueString(ResultAttribute.CompoundName));
                app.Undo(1);
                Assert.Equal(found, caffeine.ValueString(ResultAttribute.CompoundName));
            }
        }

        // Spectra > Run Spectrum DB Search on the spectrum the window extracts over the morphine
        // peak (as SpecType.MS): the .csv database names it.
        [Fact]
        public void SpectrumDbSearchNamesTheCompoundOfTheSpectrumTheWindowExtracts()
        {
            AppManager app = FindByFormula("SpectrumDb.d");
            DataItem tic = Items(app, ItemType.Chromatogram).Find(item => ((IChromatogram)item.InnerDataObject).Description.ChromType == ChromType.TIC);
            RangeCollection peak = new RangeCollection();
            peak.Add(new MinMaxRange(1.98, 2.02));
            app.Invoke(new CmdExtractSpectrum(app, peak, ExtractedSpectrumDestination.CopyToUserSpectra, tic.ItemID, new int[] { tic.DataSourceID }, SpecType.MS));
            DataItem spectrum = Items(app, ItemType.Spectrum).Find(item => ((ISpectrum)item.InnerDataObject).Description.SpecType == SpecType.MS);

            app.Invoke(new CmdHighlightDataItem(app, spectrum.ItemID, null));

            app.Invoke(new CmdDBSearchSpectrum(app, new double[] { 286.1438 }));

            ICombinedIDResultsPlus results = (ICombinedIDResultsPlus)((IFXData)spectrum.InnerDataObject).ResultList.ResultOfType(typeof(ICombinedIDResultsPlus));
            Assert.Contains("Morphine", ((IEnumerable<IIdentificationResults>)results).Cast<IResultAttributes>().Select(hit => hit.ValueString(ResultAttribute.Cmpd_Name)));
        }

        // Spectra > Run Spectrum DB Search on a found compound's spectrum (whose acquisition times
        // find by formula keeps as date and time): the hits take that unit, and the database
        // names the compound.
        [Fact]
        public void SpectrumDbSearchOfAFoundCompoundsSpectrumNamesTheCompound()
        {
            AppManager app = FindByFormula("CompoundDb.d");
            DataItem spectrum = Items(app, ItemType.Spectrum).Find(item => ((ICompound)app.DataHeirarchy.GetDataItem(item.ParentID).InnerDataObject).RetentionTime < 1.5);
            app.Invoke(new CmdHighlightDataItem(app, spectrum.ItemID, null));

            app.Invoke(new CmdDBSearchSpectrum(app, new double[] { 195.0877 }));

            ICombinedIDResultsPlus results = (ICombinedIDResultsPlus)((IFXData)spectrum.InnerDataObject).ResultList.ResultOfType(typeof(ICombinedIDResultsPlus));
            Assert.Contains("Caffeine", ((IEnumerable<IIdentificationResults>)results).Cast<IResultAttributes>().Select(hit => hit.ValueString(ResultAttribute.Cmpd_Name)));
        }

        // Compounds > Find by Formula, then Compound Identification > Run Compound DB Search on
        // morphine: its find-by-formula hit keeps find by formula as its identification source.
        // The combined results looked for the hit's score as FBF_Score, which no hit writes (it
        // takes its score as Tgt_Match_Score), and took find by formula out of every such hit.
        [Fact]
        public void FindByFormulaHitKeepsItsIdentificationSourceAfterADatabaseSearch()
        {
            AppManager app = FindByFormula("FbfSource.d");
            DataItem compound = Items(app, ItemType.Compound).Find(item => ((ICompound)item.InnerDataObject).RetentionTime > 1.5);
            app.Invoke(new CmdHighlightDataItem(app, compound.ItemID, null));

            app.Invoke(new CmdDBSearchCompound(app));

            IEnumerable<IIdentificationResults> hits = (ICombinedIDResultsPlus)((ICompound)compound.InnerDataObject).ResultList.ResultOfType(typeof(ICombinedIDResultsPlus));
            Assert.Equal(new[] { CombineUtil.DBSearch_Tech, CombineUtil.FBF_Tech }.OrderBy(t => t), hits.Cast<IMergedIDHitPlus>().Select(hit => hit.IdentificationTechniques).OrderBy(t => t));
        }

        // Combined results of a compound whose formula generation and acquisition method
        // identification both ran without hits: MFG is recorded once, as run without hits.
        [Fact]
        public void CombiningMfgAndAcquisitionResultsWithoutHitsRecordsMfgOnce()
        {
            Compound compound = new Compound();
            compound.ResultList.Add(new FormulaCalculatorResults());
            compound.ResultList.Add(new AcqMethodIdentificationResults());

            ICombinedIDResultsPlus combined = new CombineIDResultAlgoPlus().CombineIdResults(compound, new PSetMergeIDSettings(), new PSetUnits(), true);

            Assert.Equal(CombineUtil.MFG_Tech, ((IResultAttributes)combined).Value(ResultAttribute.SolvingOptions));
        }

        // File > Export > MGF Export with the export settings ticking mzData only: OK sends the
        // export with the operation of the dialog's settings item, which writes the MS/MS spectra
        // as <name>.mgf beside the data file, and nothing else.
        [Fact]
        public void MgfExportWritesTheMgfFileWhenTheExportSettingsTickMzDataOnly()
        {
            AppManager app = Open("Mgf.d");
            IPSetExportSelection selection = ((IPSetExportSelection)app[QualAppSettingsMethod.ParamKeyExportSelectionAS]).Clone();
            selection.ClearAllFlags();
            selection.SetExportFlag(ExportFormat.MzData, true);
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { (IParameterSet)selection }));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            SettingsEditorItem mgf = app.QueryForDataItems(query).Select(i => i.DataObj as SettingsEditorItem)
                .First(e => e != null && e.SettingsEditorKey == "ExportMGFAS");

            app.Invoke(new CmdExport(app, null, true, mgf.RunButtonOperations[0]));

            Assert.Equal(new[] { "Mgf.mgf" }, Directory.GetFiles(m_root, "Mgf*").Select(Path.GetFileName));
            Assert.Equal(3, File.ReadAllLines(Path.Combine(m_root, "Mgf.mgf")).Count(l => l == "BEGIN IONS"));
        }
    }
}
