extern alias p1;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using PLState = p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.PLState;
using PLMgrUtilities = p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.PLMgrUtilities;
using UIWrapper = p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.UIWrapper;

namespace Tests
{
    // The main window's right-click menus (021): the navigator tree's node and space menus, the
    // compound list's Display Tables Vertically and the tables' Export Window, and the dialogs
    // the export and print menus open. The window's own handlers run on a window that holds only
    // the menus (read from QualToolbars.xml as the window reads them) and the state they use.
    public class ContextMenuTests : IDisposable
    {
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "ContextMenuTests_" + Guid.NewGuid().ToString("N"));

        public ContextMenuTests()
        {
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // MS scans every 0.02 min over 3 min, a peak at m/z 195.0877 at 1.0 min (with its 13C
        // isotope at a tenth of its height, when asked).
        private AppManager OpenDataFile(string name, bool isotope = false)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = TOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n195.0877 {1}\n", t, 100 + 50000 * Math.Exp(-Math.Pow((t - 1.0) / 0.06, 2)));
                if (isotope)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "196.0911 {0}\n", 10 + 5000 * Math.Exp(-Math.Pow((t - 1.0) / 0.06, 2)));
                }
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            return app;
        }

        /// <summary>The main window with its menus (as the window reads them: the root tools, the popups its panes open) and the state they ask.</summary>
        private static Form Window(AppManager app, out UltraToolbarsManager menus, params string[] popups)
        {
            Type type = typeof(PLState).Assembly.GetType("Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualForm");
            Form window = (Form)FormatterServices.GetUninitializedObject(type);
            menus = new UltraToolbarsManager();
            IQualToolbarManager reader = new QualToolbarManager(menus, new System.Resources.ResourceManager(
                "Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.QualToolbars.xml", type.Assembly));
            reader.AddAllRootTools();
            foreach (string popup in popups)
            {
                reader.GetPopupTool(popup);
            }
            List<UltraToolbarsManager> toolbars = new List<UltraToolbarsManager> { menus };
            Set(window, "ultraToolbarsManager1", menus);
            Set(window, "m_toolbars", toolbars);
            Set(window, "m_PLState", new PLState(null, app, toolbars, null));
            Set(window, "m_PLMgrUtilities", new PLMgrUtilities(menus, null));
            // Every tool carries a menu tag, as the window gives them once its menus are read.
            foreach (ToolBase tool in menus.Tools)
            {
                tool.SharedProps.Tag = new UIMenuTag(tool.Key);
            }
            return window;
        }

        /// <summary>
        /// The main window as its constructor builds it up to its panes (InitializeComponent, then
        /// InitializeOurWrappers: the menus and the panes with the menus each lists), on the application given.
        /// </summary>
        private static Form StartedWindow(AppManager app)
        {
            Type type = typeof(PLState).Assembly.GetType("Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualForm");
            Form window = (Form)FormatterServices.GetUninitializedObject(type);
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(window, null);
            Call(window, "InitializeComponent");
            List<UltraToolbarsManager> toolbars = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => f.FieldType == typeof(UltraToolbarsManager)).Select(f => (UltraToolbarsManager)f.GetValue(window)).ToList();
            Set(window, "m_AppManager", app);
            Set(window, "m_toolbars", toolbars);
            Set(window, "m_PLState", new PLState(window, app, toolbars, null));
            Set(window, "m_PLMgrUtilities", new PLMgrUtilities(WindowDriver.Field<UltraToolbarsManager>(window, "ultraToolbarsManager1"), null));
            Call(window, "InitializeOurWrappers");
            return window;
        }

        /// <summary>Caffeine found by formula in the data file and searched in a .csv database: the compound has hit rows.</summary>
        private AppManager FoundAndSearched(string name)
        {
            AppManager app = OpenDataFile(name, true);
            string database = Path.Combine(m_root, "Compounds.csv");
            File.WriteAllText(database, "Formula,Mass,Compound name\nC8H10N4O2,194.08038,Caffeine\n");
            PSetFindCpdsFormula formula = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            formula.FormulaSourceToConfirm = FormulaSource.Formulas;
            formula.SpecifiedFormulas = new CoreList<string>();
            formula.SpecifiedFormulas.Add("C8H10N4O2");
            PSetCpdDatabase db = (PSetCpdDatabase)((IParameterSet)app[QualDAMethod.ParamKeyCpdDBLocation]).Clone();
            db.DatabasePath = database;
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { formula, db }));
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsByFormula, null, null));
            app.Invoke(new CmdHighlightDataItem(app, Compound(app).ItemID, null));
            app.Invoke(new CmdDBSearchCompound(app));
            return app;
        }

        private static IDataItem Compound(AppManager app)
        {
            return app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Single(i => i.ItemType == ItemType.Compound);
        }

        private static UIDisplayTableContextMenuEventArgs RightClick(ContextMenuLocation location, IDataItem item)
        {
            return new UIDisplayTableContextMenuEventArgs(location, item, null, 0, new string[0], new string[0], string.Empty, null);
        }

        private static void Set(object owner, string field, object value)
        {
            owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }

        private static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>A right click at a point of the navigator tree, as the mouse gives it: the tree takes the focus, the button goes down, then up.</summary>
        private static UIDisplayContextMenuEventArgs RightClick(TreeViewUIControl tree, Point point)
        {
            UIDisplayContextMenuEventArgs asked = null;
            UIUpdateContextMenuEventHandler handler = (sender, e) => asked = e;
            tree.ShowContextMenuEvent += handler;
            Control view = WindowDriver.Field<Control>(tree, "m_UltraTreeWrapper").Controls[0];
            foreach (string on in new[] { "OnGotFocus", "OnMouseDown", "OnMouseUp" })
            {
                System.Reflection.MethodInfo raise = view.GetType().GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new[] { on == "OnGotFocus" ? typeof(EventArgs) : typeof(MouseEventArgs) }, null);
                raise.Invoke(view, new object[] { on == "OnGotFocus" ? EventArgs.Empty : new MouseEventArgs(MouseButtons.Right, 1, point.X, point.Y, 0) });
            }
            tree.ShowContextMenuEvent -= handler;
            return asked;
        }

        // A right click on the data file's node in the navigator asks for the tree's menu of that
        // node (highlighting it first), a right click below the nodes for the tree's own menu; the
        // window builds the data file's menu and the tree's menu for them. No menu opened: the tree
        // raised no click below its nodes, the window's tree menu read another location for its
        // space, and picked the data file's menu by a group no data file has.
        [Fact]
        public void RightClicksInTheNavigatorOpenTheDataFilesMenuAndTheTreesMenu()
        {
            AppManager app = OpenDataFile("Tree.d");
            IDataItem file = app.QueryForDataItems(AnalysisQuery()).Single();
            using (Form form = new Form())
            {
                form.ClientSize = new Size(300, 400);
                TreeViewUIControl tree = new TreeViewUIControl();
                tree.Dock = DockStyle.Fill;
                form.Controls.Add(tree);
                form.Show();
                foreach (IDataItem item in app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId))
                {
                    ((IUIUpdateDisplay)tree).AddItem(item, false);
                }
                Application.DoEvents();
                List<int> highlighted = new List<int>();
                tree.ChangeHighlightEvent += (sender, e) => highlighted.Add(e.ElementId);
                TreeView view = (TreeView)WindowDriver.Field<Control>(tree, "m_UltraTreeWrapper").Controls[0];
                Rectangle node = view.Nodes[0].Bounds;

                UIDisplayContextMenuEventArgs onFile = RightClick(tree, new Point(node.X + 5, node.Y + node.Height / 2));
                UIDisplayContextMenuEventArgs onSpace = RightClick(tree, new Point(5, view.ClientSize.Height - 5));

                Assert.Equal(new[] { file.ItemID }, highlighted);
                Assert.Equal(ContextMenuLocation.TreeviewItem, onFile.Location);
                Assert.Equal(file.ItemID, onFile.DataItem.ItemID);
                Assert.Equal(ContextMenuLocation.TreeControl, onSpace.Location);
                UltraToolbarsManager menus;
                Form window = Window(app, out menus, "TreeviewPopupMenu", "TreeviewAnalysisPopup");
                Assert.Equal("TreeviewAnalysisPopup", ((PopupMenuTool)Call(window, "TreeviewMenu_Opened", onFile)).Key);
                Assert.Equal("TreeviewPopupMenu", ((PopupMenuTool)Call(window, "TreeviewMenu_Opened", onSpace)).Key);
                form.Close();
            }
        }

        private static DataItemQueryBuilder AnalysisQuery()
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Analysis);
            return query;
        }

        // A user chromatogram (the TIC), a user spectrum (of its peak) and a found compound each
        // get their menu: the window picks a node's menu by the item's group and type, and named
        // groups and types the data items are not made with.
        [Fact]
        public void TheNavigatorsUserChromatogramUserSpectrumAndCompoundGetTheirMenus()
        {
            AppManager app = OpenDataFile("Menus.d");
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, true, null));
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsMassHunterMSMS, null, null));
            List<DataItem> items = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId);
            DataItem tic = items.Single(i => i.ItemType == ItemType.Chromatogram && i.ItemGroup == ItemGroup.UserChromatograms);
            DataItem spectrum = items.First(i => i.ItemType == ItemType.Spectrum && i.ItemGroup == ItemGroup.UserSpectra);
            DataItem compound = items.First(i => i.ItemType == ItemType.Compound);
            UltraToolbarsManager menus;
            Form window = Window(app, out menus, "TreeviewUserChromPopup", "TreeviewUserSpectraPopup", "TreeviewCompoundPopup");
            Set(window, "m_chromResultsWrapper", new UIWrapper(QualAppUIComponents.None, new Panel(), app, null, null, 0, 0, null, null));

            Assert.Equal("TreeviewUserChromPopup", ((PopupMenuTool)Call(window, "UpdateTreeviewContextMenuPerNode", tic)).Key);
            Assert.Equal("TreeviewUserSpectraPopup", ((PopupMenuTool)Call(window, "UpdateTreeviewContextMenuPerNode", spectrum)).Key);
            Assert.Equal("TreeviewCompoundPopup", ((PopupMenuTool)Call(window, "UpdateTreeviewContextMenuPerNode", compound)).Key);
        }

        // A plot's Copy to Clipboard with items shown (CopyPlotToClipboard: the difference, chromatogram
        // and spectrum results, and mirror plots) puts the page's picture on the clipboard, and with the
        // original data asked for, the plotted data's XML beside it. The picture went into a data
        // object nothing put on the clipboard, and the XML was dropped.
        [Fact]
        public void CopyToClipboardOfAPlotPutsThePagesPictureAndTheAskedDataOnTheClipboard()
        {
            AppManager app = OpenDataFile("Copy.d");
            IDataItem[] tic = { app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Single(i => i.ItemType == ItemType.Chromatogram) };
            foreach (Func<IQualPlotControlBase> plot in new Func<IQualPlotControlBase>[] { () => new QualPlotControl(),
                () => new ChromatogramUIUpdateDisplay(), () => new QualSpectrumMirrorUIComponent() })
            {
                foreach (ClipboardDataFlag flag in new[] { ClipboardDataFlag.None, ClipboardDataFlag.OriginalData })
                {
                    Clipboard.SetText("before");
                    plot().CopyPageToClipboard(flag, tic);
                    Assert.True(Clipboard.ContainsImage(), flag.ToString());
                    Assert.Equal(flag == ClipboardDataFlag.OriginalData, Clipboard.ContainsData(CoreUtilities.ClipboardFormatSpectraXml));
                }
            }
        }

        // The spectrum of a range of the TIC, its copy (Spectra > Copy to User Spectra) and a
        // background spectrum (Copy to Background Spectrum) each get their menu, the user spectra's
        // Recalibrate taking the spectrum. None opened: the window takes user spectra under their
        // category's group, background spectra under UserData and BackgroundSpectra, and the
        // preview is made under ViewPreview, the copy under Analysis, the background under its
        // category's group as a Spectrum.
        [Fact]
        public void TheNavigatorsPreviewCopiedAndBackgroundSpectraGetTheirMenus()
        {
            AppManager app = OpenDataFile("Spectra.d");
            DataItem tic = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Single(i => i.ItemType == ItemType.Chromatogram);
            RangeCollection range = new RangeCollection();
            range.Add(new MinMaxRange(0.95, 1.05));
            app.Invoke(new CmdExtractSpectrum(app, range, ExtractedSpectrumDestination.Preview, tic.ItemID, new int[] { tic.DataSourceID }, SpecType.MS));
            app.Invoke(new CmdCopySelectedSpectraToUserSpectra(app));
            List<DataItem> spectra = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(i => i.ItemType == ItemType.Spectrum);
            UltraToolbarsManager menus;
            Form window = Window(app, out menus, "TreeviewUserSpectraPopup", "TreeviewBackgroundSpectraPopup");

            Assert.Equal(2, spectra.Count);
            foreach (DataItem spectrum in spectra)
            {
                Assert.Equal("TreeviewUserSpectraPopup", ((PopupMenuTool)Call(window, "UpdateTreeviewContextMenuPerNode", spectrum)).Key);
                Assert.Same(spectrum, ((IUIMenuTag)menus.Tools["Recalibrate"].SharedProps.Tag).IDataItem);
            }
            app.Invoke(new CmdHighlightDataItem(app, spectra[1].ItemID, null));
            app.Invoke(new CmdSetBackgroundSpectrum(app));
            DataItem background = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Single(i => i.ItemType == ItemType.Spectrum && i.ItemGroup == ItemGroup.Background);
            Assert.Equal("TreeviewBackgroundSpectraPopup", ((PopupMenuTool)Call(window, "UpdateTreeviewContextMenuPerNode", background)).Key);
        }

        // Compound list right-click > Display Tables Vertically switches the list's nesting: the
        // handler read the tool's menu tag through a push button, and the tool is a state button
        // (QualToolbars.xml), which was none.
        [Fact]
        public void DisplayTablesVerticallySwitchesTheCompoundListsLayout()
        {
            AppManager app = OpenDataFile("Vertical.d");
            UltraToolbarsManager menus;
            Form window = Window(app, out menus, "CompoundListPopupMenuTool");
            UIWrapper list = new UIWrapper(QualAppUIComponents.CompoundTable, new Panel(), app, null, null, 0, 0,
                () => new CombinedCompoundTable(), null, "CompoundListPopupMenuTool");
            list.Create(null);
            WindowDriver.Field<PLMgrUtilities>(window, "m_PLMgrUtilities").IUIWrappers[list.Id] = list;
            PopupMenuTool menu = (PopupMenuTool)menus.Tools["CompoundListPopupMenuTool"];
            // The menu's opening handler tags it with the list it opened on.
            ((IUIMenuTag)menu.SharedProps.Tag).QualAppUIComponents = list.Id;
            bool horizontal = list.IUINestedTableDisplay.NestHorizontally;

            Call(window, "DisplayTablesVerticallyItemsMenuItem_Click", null, new ToolClickEventArgs(menu.Tools["Display Tables Vertically"], null));

            Assert.NotEqual(horizontal, list.IUINestedTableDisplay.NestHorizontally);
            list.Destroy();
        }

        // Compound list right-click > Expand > Expand All Rows, and Collapse > Collapse All Rows,
        // expand and collapse the list's rows: the window finds the pane of an entry by the key of
        // the menu that owns it, here the submenu, which no pane listed (the entries did nothing).
        [Fact]
        public void TheExpandAndCollapseEntriesOfTheCompoundListsMenuExpandAndCollapseItsRows()
        {
            AppManager app = FoundAndSearched("Expand.d");
            using (Form window = StartedWindow(app))
            {
                UIWrapper list = WindowDriver.Field<UIWrapper>(window, "m_combinedCompoundTableWrapper");
                list.Create(null);
                list.IUIUpdateDisplay.AddItem(Compound(app), false);
                UltraGridRow row = WindowDriver.Field<UltraGrid>(list.IUIUpdateDisplay, "m_TableGrid").Rows[0];
                PopupMenuTool menu = (PopupMenuTool)Call(window, "CmpdTableMenu_Opened", RightClick(ContextMenuLocation.Cell, Compound(app)));

                Call(window, "ExpandRowsMenuItem_Clicked", null, new ToolClickEventArgs(((PopupMenuTool)menu.Tools["ExpandPopupMenuTool"]).Tools["Expand All Rows"], null), true);
                Assert.True(row.Expanded);
                Call(window, "CollapseRowsMenuItem_Clicked", null, new ToolClickEventArgs(((PopupMenuTool)menu.Tools["CollapsePopupMenuTool"]).Tools["Collapse All Rows"], null), true);
                Assert.False(row.Expanded);
            }
        }

        // A right click on a column header of Sample Information (the tables raise ColumnHeader)
        // opens the header menu, whose Auto Fit Columns fits the table's columns; the compound
        // list's header menu opens too. The menus read Header, which was another value (the row
        // menu opened), and the compound list's header menu lacked Hide Empty Columns (Key not found).
        [Fact]
        public void AColumnHeaderRightClickOpensTheHeaderMenuWhoseAutoFitColumnsFitsTheTable()
        {
            AppManager app = FoundAndSearched("Header.d");
            using (Form window = StartedWindow(app))
            {
                UIWrapper info = WindowDriver.Field<UIWrapper>(window, "m_sampleInfoTableWrapper");
                info.Create(null);
                PopupMenuTool menu = (PopupMenuTool)Call(window, "SampleInfoMenu_Opened", RightClick(ContextMenuLocation.ColumnHeader, app.QueryForDataItems(AnalysisQuery()).Single()));

                Assert.Equal("SampleInfoHeaderPopupMenuTool", menu.Key);
                Call(window, "AutoFitColumnsMenuItem_Click", null, new ToolClickEventArgs(menu.Tools["Auto Fit Columns"], null));
                Assert.True(info.IUITableDisplay.AutoFitHeaders);
                WindowDriver.Field<UIWrapper>(window, "m_combinedCompoundTableWrapper").Create(null);
                Assert.Equal(menu, Call(window, "CmpdTableMenu_Opened", RightClick(ContextMenuLocation.ColumnHeader, Compound(app))));
            }
        }

        /// <summary>The compound list reading its data set's layout from the schema shipped beside the program (and the tests).</summary>
        private class ShippedLayoutCompoundTable : CombinedCompoundTable
        {
            protected override void CreateDataSet()
            {
                m_DataSet = new System.Data.DataSet();
                m_DataSet.ReadXmlSchema(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cpdtbl_dataset_schema.xsd"));
            }
        }

        // Compound list > Hide Empty Columns with a compound's hit rows expanded hides the empty
        // columns of the hits' ion species too: the list's data set (keyed by compound) gave its
        // nested tables no relation, so the grid had no band for them ("Index was out of range"
        // where their rows outnumbered the bands, else their columns were not looked at).
        [Fact]
        public void HideEmptyColumnsWithHitRowsExpandedHidesTheEmptyColumnsOfTheIonSpecies()
        {
            AppManager app = FoundAndSearched("HideEmpty.d");
            using (Form form = new Form())
            using (ShippedLayoutCompoundTable list = new ShippedLayoutCompoundTable())
            {
                form.Controls.Add(list);
                form.Show();
                ((IUIUpdateDisplay)list).AddItem(Compound(app), false);
                ((IUINestedTableDisplay)list).ExpandRows(true);

                ((IUITableDisplay)list).HideEmptyColumns();

                UltraGridBand species = WindowDriver.Field<UltraGrid>(list, "m_TableGrid").DisplayLayout.Bands["MergedIDHitPlus_to_IonSpeciesPlus"];
                Assert.True(species.Columns["FragmentMatchScore"].Hidden);
                Assert.False(species.Columns[ResultAttribute.IonSpecies.ToString()].Hidden);
                form.Close();
            }
        }

        // The Compound Id pane's toolbar shows its column buttons with their captions (their
        // images are blank placeholders: shown by the image alone they could not be seen), and
        // Hide MFG Columns hides the hits' formula generation columns (the hits' columns had no
        // category: the combined results named no definitions for the level below them).
        [Fact]
        public void TheCompoundIdToolbarShowsItsColumnButtonsAndHideMfgColumnsHidesTheFormulaColumns()
        {
            AppManager app = FoundAndSearched("CompoundId.d");
            using (Form window = StartedWindow(app))
            using (Form form = new Form())
            {
                Call(window, "LoadAllBitmaps");
                UltraToolbarsManager toolbar = WindowDriver.Field<UltraToolbarsManager>(window, "compoundIdToolbarMgr");
                toolbar.Refresh();
                List<ToolStripItem> buttons = WindowDriver.Field<Panel>(window, "librarySearchPanel").Controls.Cast<Control>()
                    .SelectMany(area => area.Controls.OfType<ToolStrip>()).SelectMany(strip => strip.Items.Cast<ToolStripItem>()).ToList();
                foreach (string key in new[] { "Hide Empty Columns", "Show MFG Columns", "Hide MFG Columns", "Show DB Columns", "Hide DB Columns", "Show Lib Columns", "Hide Lib Columns" })
                {
                    Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, buttons.Single(b => b.Name == key + " - Compound Id").DisplayStyle);
                }
                UIWrapper compoundId = WindowDriver.Field<UIWrapper>(window, "m_compoundIdTableWrapper");
                compoundId.Create(null);
                form.Controls.Add((Control)compoundId.IUIUpdateDisplay);
                form.Show();
                compoundId.IUIUpdateDisplay.AddItem(Compound(app), false);

                Call(window, "compoundIdToolbarMgr_ToolClick", null, new ToolClickEventArgs(toolbar.Toolbars["compoundIdToolbar"].Tools["Hide MFG Columns - Compound Id"], null));

                UltraGridBand hits = WindowDriver.Field<UltraGrid>(compoundId.IUIUpdateDisplay, "m_TableGrid").DisplayLayout.Bands["CombinedIDResults_to_MergedIDHitPlus"];
                Assert.True(hits.Columns["MassMatchProbability"].Hidden);
                Assert.False(hits.Columns["CpdName"].Hidden);
                form.Close();
            }
        }

        // Export Window of the integration peak list (as of the compound list and the spectrum peak
        // list): the Export Table dialog lays itself out for the contents the window's table export
        // gives it (it threw on them), its file type is the stored one, and the table is written
        // where the window's OK puts it. Text was a type the export's file naming and the table
        // did not know.
        [Fact]
        public void ExportWindowOfAPeakListWritesTheTableTheExportTableDialogSetsUp()
        {
            AppManager app = OpenDataFile("Export.d");
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));
            PSetReportCommandTableExport original = new PSetReportCommandTableExport();
            PSetReportCommandTableExport command = new PSetReportCommandTableExport();
            command.SelectedContents = ReportContents.SoftwareDefaultReport;
            using (ExportWindowDataControl dialog = new ExportWindowDataControl())
            {
                ((IParamControl)dialog).ParameterSets = new PSetReferences[] { new PSetReferences(original, command) };

                Assert.Equal("All Rows", dialog.Controls.Find("m_RadioButtonAllResults", true)[0].Text);
                Assert.Equal("Text", dialog.Controls.Find("m_ComboFileType", true)[0].Text);
                ((IParamControl)dialog).Reset();
            }
            using (Form form = new Form())
            {
                IntegrationPeakListTable table = new IntegrationPeakListTable();
                form.Controls.Add(table);
                form.Show();
                IDataItem[] highlighted = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId)
                    .Where(i => i.ItemType == ItemType.Chromatogram).ToArray<IDataItem>();
                p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.PLMgrUtilities.LoadFirstIntoTable(highlighted, false, false, table, null);
                Application.DoEvents();
                command.DestinationPath = QualUtilities.AutoGenerateExportFilePath(command, (IAnalysis)app.QueryForDataItems(AnalysisQuery()).Single().DataObj);

                ((IUITableDisplay)table).Export(command);

                Assert.Equal(Path.Combine(m_root, "Export.CSV"), command.DestinationPath);
                string[] lines = File.ReadAllLines(command.DestinationPath);
                Assert.StartsWith("CENTERX,", lines[0]);
                Assert.StartsWith("0.99", lines[1]);
                form.Close();
            }
        }

        // The Export Table dialog on stored settings of a type tables do not offer (ASTM) takes
        // Text (the type box was left empty on ASTM); with Specified file and the path box empty,
        // Browse opens the save dialog (it threw on the empty path).
        [Fact]
        public void TheExportTableDialogTakesTextForAnUnofferedTypeAndBrowsesFromAnEmptyPath()
        {
            PSetReportCommandTableExport command = new PSetReportCommandTableExport();
            command.SelectedContents = ReportContents.SoftwareDefaultReport;
            command.SelectedDestination = ReportDestination.ASTM;
            command.UseDefaultFilename = false;
            command.DestinationPath = string.Empty;
            using (Form form = new Form())
            using (ExportWindowDataControl dialog = new ExportWindowDataControl())
            {
                form.Controls.Add(dialog);
                form.Show();
                ((IParamControl)dialog).ParameterSets = new PSetReferences[] { new PSetReferences(new PSetReportCommandTableExport(), command) };

                Assert.Equal("Text", WindowDriver.Field<ComboBox>(dialog, "m_ComboFileType").Text);
                Assert.Equal(ReportDestination.Text, command.SelectedDestination);
                Assert.Equal(string.Empty, WindowDriver.Field<TextBox>(dialog, "m_TextFileName").Text);
                List<string> opened = WindowDriver.Dialogs(form, delegate { WindowDriver.Field<Button>(dialog, "m_BrowseBtn").PerformClick(); });
                Assert.Single(opened);
                form.Close();
            }
        }

        // File > Export > ASR Export and File > Print > Print Analysis Report: the data file list
        // of the dialog stays below the settings panel and above the buttons, whether the panel is
        // smaller (OK and Cancel were cut off under the list) or larger (the list covered it).
        [Fact]
        public void TheExportAndPrintDialogsKeepTheirFileListBetweenThePanelAndTheButtons()
        {
            AppManager app = OpenDataFile("Dialogs.d");
            app.Invoke(new CmdLoadSettingsDataItems(app));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            IDataItem[] sections = app.QueryForDataItems(query);
            foreach (string key in new[] { "ExportASRAS", "PrintQualAnalysisReportOptions" })
            {
                ISettingsEditorItem item = sections.Select(i => i.DataObj as ISettingsEditorItem).First(e => e != null && e.SettingsEditorKey == key);
                using (SelectAnalysisAndUIHostDialog dialog = new SelectAnalysisAndUIHostDialog(item, string.Empty))
                {
                    dialog.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
                    dialog.Show();
                    Application.DoEvents();
                    Control panel = WindowDriver.Field<Panel>(dialog, "m_HostPanel");
                    Control files = WindowDriver.Field<Control>(dialog, "m_selectAnalysisListControl");
                    Control ok = WindowDriver.Field<Button>(dialog, "m_buttonOK");

                    Assert.True(panel.Bottom <= WindowDriver.Field<Label>(dialog, "m_labelFiles").Top, key);
                    Assert.True(files.Bottom <= ok.Top, key);
                    Assert.True(ok.Bottom <= dialog.ClientSize.Height, key);
                    dialog.Close();
                }
            }
        }
    }
}
