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
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using PLMgrUtilities = p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.PLMgrUtilities;

namespace Tests
{
    // Menu commands of the main window (021) as their handlers send them to the logic (026), with
    // the window's own state: the method section it highlights at its start, the data file opened.
    public class MenuCommandsTests : IDisposable
    {
        private readonly string m_root;

        public MenuCommandsTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "MenuCommandsTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // A TOF data file: MS scans every 0.02 min over 3 min with the (M+H)+ clusters of caffeine
        // at 1.0 min and morphine at 2.0 min; the sample information of its information text.
        private string WriteDataFolder()
        {
            string folder = Path.Combine(m_root, "run1.d");
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = TOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.05 200\n", t);
                foreach (double[] cluster in new double[][] { new double[] { 1.0, 195.0877, 196.0911 }, new double[] { 2.0, 286.1438, 287.1472 } })
                {
                    double y = 50000 * Math.Exp(-Math.Pow((t - cluster[0]) / 0.06, 2));
                    if (y >= 1)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}\n{2} {3}\n", cluster[1], y, cluster[2], y * 0.1);
                    }
                }
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            File.WriteAllText(Path.Combine(folder, "AcqData", "Sample.txt"), "Sample Name = Std 1\n[InformationText]\nComment = test mix\n");
            return folder;
        }

        // The program as the window starts it: its settings sections loaded, the method's first
        // section highlighted (the Application Settings pane shows it), then the data file opened
        // (its TIC highlighted).
        private AppManager Start()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdLoadSettingsDataItems(app));
            DataItem section = Items(app).First(i => i.ItemType == ItemType.Section && i.ItemGroup == ItemGroup.MethodSettingsDocument);
            app.Invoke(new CmdHighlightDataItem(app, section.ItemID, null));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { WriteDataFolder() }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            return app;
        }

        private static List<DataItem> Items(AppManager app)
        {
            return app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId);
        }

        private static DataItem Tic(AppManager app)
        {
            return Items(app).Single(i => i.ItemType == ItemType.Chromatogram);
        }

        // Edit > Assign Random Colors with the TIC highlighted (and the method section the window
        // highlights): the TIC takes the next colour; the section, of no data file, is no error.
        [Fact]
        public void AssignRandomColorsRecoloursTheHighlightedTic()
        {
            AppManager app = Start();
            Color before = Tic(app).DisplayPreferences.LineDefinition.Color;

            app.Invoke(new CmdSetRandomDisplayColor(app));

            Assert.NotEqual(before, Tic(app).DisplayPreferences.LineDefinition.Color);
        }

        // Edit > Assign Color Definition (a colour chosen) with the TIC highlighted (and the method
        // section the window highlights): the TIC takes the colour, and the navigator, handed the
        // command's changes as the window hands them, redraws the TIC's box in it. The command
        // looked up the section's data file with GetAnalysis, which throws for an item of none
        // ("Analysis id not found in hash table"); the data item records a colour change as
        // DataItemSetDisplayColor, while the tree redrew the box on UpdateColor, a value of its own.
        [Fact]
        public void AssignColorDefinitionColoursTheHighlightedTicAndItsBoxInTheNavigator()
        {
            AppManager app = Start();
            ILineDefinition magenta = ((PSetLineDefinitions)app[CommonAppSettingsMethod.ParamKeyLineDefinitions]).GetLineDefinition(3);
            using (Form form = new Form())
            using (TreeViewUIControl tree = new TreeViewUIControl())
            {
                form.ClientSize = new Size(400, 800);
                tree.Dock = DockStyle.Fill;
                form.Controls.Add(tree);
                form.Show();
                IUIUpdateDisplay display = tree;
                Infragistics.Win.UltraWinTree.UltraTree nodes = WindowDriver.Field<Infragistics.Win.UltraWinTree.UltraTree>(tree, "m_UltraTreeWrapper");
                display.Pause();
                foreach (IDataItem item in Items(app).Where(i => i.DataSourceID == Tic(app).DataSourceID))
                {
                    display.AddItem(item, false);
                }
                nodes.ExpandAll();
                display.Resume();
                Application.DoEvents();

                ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdSetDisplayColor(app, magenta));
                display.Pause();
                for (int i = 0; i < actions.Count; i++)
                {
                    IDataActionItem change = actions.ActionItem(i) as IDataActionItem;
                    if (change != null)
                    {
                        display.UpdateItem(change, false);
                    }
                }
                display.Resume();

                Assert.Equal(magenta.Color, Tic(app).DisplayPreferences.LineDefinition.Color);
                Infragistics.Win.UltraWinTree.UltraTreeNode node = nodes.GetNodeByKey(Tic(app).ItemID.ToString());
                Assert.Equal(magenta.Color.ToArgb(), ((Bitmap)node.LeftImages[0]).GetPixel(8, 8).ToArgb());
            }
        }

        // View > Sample Information: the pane takes the data files (as the window's pane does) and
        // lists the information text of each under its row.
        [Fact]
        public void TheSampleInformationPaneListsTheDataFilesInformationText()
        {
            AppManager app = Start();
            IDataItem[] analyses = Items(app).Where(i => i.ItemType == ItemType.Analysis).ToArray<IDataItem>();

            using (Form form = new Form())
            {
                SampleInfoTable table = new SampleInfoTable();
                table.Dock = DockStyle.Fill;
                form.Controls.Add(table);
                form.Show();
                IUIUpdateDisplay display = table;
                display.Pause();
                PLMgrUtilities.LoadFirstIntoTable(analyses, false, false, display, null);
                display.Resume();
                Application.DoEvents();

                UltraGridRow file = Assert.Single(WindowDriver.Field<UltraGrid>(table, "m_TableGrid").Rows.Cast<UltraGridRow>());
                UltraGridRow comment = Assert.Single(file.ChildBands[0].Rows.Cast<UltraGridRow>());
                Assert.Equal("test mix", comment.Cells["DisplayValue"].Value);
                form.Close();
            }
        }

        // View > Compound details view, then Classic view: the two state buttons are one option set,
        // so the layout the switch loads, which sets both, raises no click that switches back.
        [Fact]
        public void TheNavigationButtonsSetByTheLayoutRaiseNoFurtherSwitch()
        {
            using (UltraToolbarsManager manager = new UltraToolbarsManager())
            {
                IQualToolbarManager toolbars = new QualToolbarManager(manager, new System.Resources.ResourceManager(
                    "Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.QualToolbars.xml", System.Reflection.Assembly.Load("ObroNex")));
                toolbars.AddAllRootTools();
                StateButtonTool details = (StateButtonTool)manager.Tools["Compound Details Navigation"];
                StateButtonTool classic = (StateButtonTool)manager.Tools["Navigator View"];
                classic.Checked = true;
                List<string> clicks = new List<string>();
                manager.ToolClick += (sender, e) => clicks.Add(e.Tool.Key);

                foreach (bool toDetails in new bool[] { true, false })
                {
                    // The menu click, then the layout's setting of both buttons (LoadQualWindowLayoutSettings).
                    (toDetails ? details : classic).Checked = true;
                    details.Checked = toDetails;
                    classic.Checked = !toDetails;
                }

                Assert.Equal(new string[] { "Compound Details Navigation", "Navigator View" }, clicks.ToArray());
            }
        }

        // Chromatograms > Subtract Any Chromatogram with the TIC highlighted enters the
        // chromatogram subtraction mode.
        [Fact]
        public void SubtractAnyChromatogramEntersTheSubtractionModeWithTheTicHighlighted()
        {
            AppManager app = Start();

            app.Invoke(new CmdChangeAppMode(app, AppMode.GraphicalBackgroundForChromatogram, true));

            Assert.Equal(AppMode.SubtractAnyChromatogram, app.GetCurrentAppMode());
        }

        // Chromatograms > Copy Compound Chromatogram to Results with a compound's EIC (found by
        // formula) highlighted: a copy joins the user chromatograms.
        [Fact]
        public void CopyCompoundChromatogramToResultsCopiesTheFoundCompoundsEic()
        {
            AppManager app = Start();
            PSetFindCpdsFormula pset = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            pset.FormulaSourceToConfirm = FormulaSource.Formulas;
            pset.SpecifiedFormulas = new CoreList<string>();
            pset.SpecifiedFormulas.Add("C8H10N4O2");
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { pset }));
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsByFormula, null, null));
            DataItem compound = Assert.Single(Items(app), i => i.ItemType == ItemType.Compound);
            DataItem eic = app.DataHeirarchy.GetChildDataItems(compound.ItemID).Single(i => i.ItemType == ItemType.Chromatogram);
            app.Invoke(new CmdHighlightDataItem(app, eic.ItemID, null));

            app.Invoke(new CmdCopyCompoundChromToUserChrom(app));

            DataItem user = Items(app).Single(i => i.ItemType == ItemType.Chromatogram && i.ItemGroup == ItemGroup.User && i.ItemID > eic.ItemID);
            Assert.Contains("195.0877", ((IFXData)user.InnerDataObject).Title);
        }

        // Spectra > Subtract Any Spectrum, then Add Any Spectrum (the modes the window sends), with
        // the morphine compound's spectrum highlighted: each enters its mode, and the caffeine
        // compound's spectrum clicked then is subtracted from, then added to it (a result under
        // it). The mode check asked for the spectra as ItemType.Spectral, a value of its own, and
        // refused; Add Any Spectrum sent GraphicalAddChromatogram, a mode the command had no case for.
        [Fact]
        public void SubtractAndAddAnySpectrumTakeTheSpectrumClickedInTheirMode()
        {
            AppManager app = Start();
            PSetFindCpdsFormula pset = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            pset.FormulaSourceToConfirm = FormulaSource.Formulas;
            pset.SpecifiedFormulas = new CoreList<string>();
            pset.SpecifiedFormulas.Add("C17H19NO3");
            pset.SpecifiedFormulas.Add("C8H10N4O2");
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { pset }));
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsByFormula, null, null));
            DataItem[] spectra = Items(app).Where(i => i.ItemType == ItemType.Compound).OrderBy(c => ((ICompound)c.InnerDataObject).RetentionTime)
                .Select(c => app.DataHeirarchy.GetChildDataItems(c.ItemID).Single(i => i.ItemType == ItemType.Spectrum)).ToArray();

            foreach (AppMode mode in new AppMode[] { AppMode.GraphicalBackgroundForSpectrum, AppMode.GraphicalAddChromatogram })
            {
                app.Invoke(new CmdHighlightDataItem(app, spectra[1].ItemID, null));
                app.Invoke(new CmdChangeAppMode(app, mode, true));
                Assert.Equal(mode, app.GetCurrentAppMode());
                app.Invoke(new CmdHighlightDataItem(app, spectra[0].ItemID, null));
            }

            Assert.Equal(AppMode.Default, app.GetCurrentAppMode());
            Assert.Equal(new[] { "+ Scan (2 min) Find Compound (1) Subtract (1)", "+ Scan (2 min) Find Compound (1) Add (1)" },
                app.DataHeirarchy.GetChildDataItems(spectra[1].ItemID).Select(i => ((IFXData)i.InnerDataObject).Title));
        }

        // Spectra > Subtract Any (Deconvoluted) Spectrum (the mode the window sends) with the
        // deconvoluted spectrum of the spectrum a double-click on the TIC at 1 min extracts (Spectra >
        // Deconvolute RI) highlighted: it enters its mode, and the deconvoluted spectrum at 2 min
        // clicked then is subtracted from it (a result under it). The mode check asked for a
        // spectrum of SpecType.Uncal, a value of its own, and refused; the click left out the
        // spectra filed as deconvolution results, so nothing was subtracted.
        [Fact]
        public void SubtractAnyDeconvolutedSpectrumTakesTheDeconvolutedSpectrumClickedInItsMode()
        {
            AppManager app = Start();
            List<DataItem> deconvoluted = new List<DataItem>();
            foreach (double time in new double[] { 1.0, 2.0 })
            {
                RangeCollection range = new RangeCollection();
                range.Add(new MinMaxRange(time, time));
                app.Invoke(new CmdExtractSpectrum(app, range, ExtractedSpectrumDestination.Preview, Tic(app).ItemID, new int[] { Tic(app).DataSourceID }, SpecType.MS));
                app.Invoke(new CmdResolvedIsotopeDeconvolute(app));
                deconvoluted.Add(Items(app).Last(i => i.ItemGroup == ItemGroup.Deconvoluted));
            }
            app.Invoke(new CmdHighlightDataItem(app, deconvoluted[0].ItemID, null));

            app.Invoke(new CmdChangeAppMode(app, AppMode.GraphicalSubtractDeconvolutedSpectrum, true));
            Assert.Equal(AppMode.GraphicalSubtractDeconvolutedSpectrum, app.GetCurrentAppMode());
            app.Invoke(new CmdHighlightDataItem(app, deconvoluted[1].ItemID, null));

            Assert.Equal(AppMode.Default, app.GetCurrentAppMode());
            Assert.Equal(new[] { "+ESI Scan (1 min) Deconvolute (1) Subtract (1)" },
                app.DataHeirarchy.GetChildDataItems(deconvoluted[0].ItemID).Select(i => ((IFXData)i.InnerDataObject).Title));
        }

        // Navigator right-click on the data file (which highlights it) > UnCheck Mark Analysis
        // Data, then Check Mark Analysis Data: the data file loses its check mark, then takes it.
        // The command asked for the data file nodes as ItemType.Node, a value of its own, and said
        // "No analysis nodes selected".
        [Fact]
        public void CheckMarkAnalysisDataUnticksAndTicksTheDataFile()
        {
            AppManager app = Start();
            app.Invoke(new CmdHighlightDataItem(app, Items(app).Single(i => i.ItemType == ItemType.Analysis).ItemID, null));
            DataItemQueryBuilder ticked = new DataItemQueryBuilder();
            ticked.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Analysis);
            ticked.AddCondition(DataItemXMLAttrs.CheckMarkState, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, CheckMarkStatus.Checked);

            app.Invoke(new CmdSetCheckMarkStateForAnalysisNodes(app, false));
            Assert.Empty(app.QueryForDataItems(ticked));

            app.Invoke(new CmdSetCheckMarkStateForAnalysisNodes(app, true));
            Assert.Single(app.QueryForDataItems(ticked));
        }
    }
}
