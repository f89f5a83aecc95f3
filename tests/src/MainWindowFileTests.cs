using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The main window's (021) File and Edit menus as they reach the logic: opening and closing data
    // files, the navigator tree's captions.
    public class MainWindowFileTests : IDisposable
    {
        private readonly string m_root;

        public MainWindowFileTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "MainWindowFileTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // A data file of MS scans every 0.02 min over 3 min, one peak at m/z 195.0877 at 1.5 min.
        private string WriteDataFolder(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = QTOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                double y = 100 + 50000 * Math.Exp(-Math.Pow((t - 1.5) / 0.08, 2));
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.05 200\n195.0877 {1}\n", t, y);
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            return folder;
        }

        private static AppManager Start()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            return app;
        }

        private static ActionItemCollection Open(AppManager app, string folder)
        {
            ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder },
                AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            actions.SetDataViewFilter(app.ActiveView);
            return actions;
        }

        // "/?" on the command line: the program shows its usage text (and no window).
        [Fact]
        public void TheHelpSwitchAsksForTheUsageText()
        {
            Type argsType = System.Reflection.Assembly.Load("ObroNex").GetType("Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualArgs", true);
            object args = Activator.CreateInstance(argsType, true);
            argsType.GetMethod("Parse").Invoke(args, new object[] { new string[] { "/?" } });

            Assert.True((bool)argsType.GetProperty("ShowHelp").GetValue(args, null));
            Assert.StartsWith("Usage: ObroNex [data.d]", (string)argsType.GetProperty("HelpText").GetValue(args, null));
        }

        [Fact]
        public void TheTreesCategoryNodesOfAnOpenedDataFileCarryTheirGroupsCaptions()
        {
            AppManager app = Start();
            ActionItemCollection actions = Open(app, WriteDataFolder("Captions.d"));

            List<string> captions = new List<string>();
            for (int i = 0; i < actions.Count; i++)
            {
                IDataActionItem action = actions.ActionItem(i) as IDataActionItem;
                if (action != null && action.Action == DataAction.Insert && action.DataItem.ItemType == ItemType.Category)
                {
                    captions.Add(action.DataItem.DisplayPreferences.Description);
                }
            }
            Assert.Equal(new string[] { "Background spectra", "Compounds", "Search results", "User chromatograms", "User spectra" },
                captions.OrderBy(c => c).ToArray());
        }

        // The method editor shows the settings item the user picks (Application Settings' method
        // items menu highlights it): it takes its items as Settings and redraws on Highlight.
        [Fact]
        public void HighlightingAMethodSettingsItemReportsAHighlightOfAnItemTheSettingsEditorTakes()
        {
            AppManager app = Start();
            app.Invoke(new CmdLoadSettingsDataItems(app));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, CompareOptions.Equal, ItemType.Section);
            IDataItem section = Array.Find(app.QueryForDataItems(query), delegate(IDataItem item) { return item.DataObj is ISettingsEditorItem; });

            ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdHighlightDataItem(app, section.ItemID, QualAppUIComponents.SettingsEditor));

            bool shown = false;
            for (int i = 0; i < actions.Count; i++)
            {
                IDataActionItem action = actions.ActionItem(i) as IDataActionItem;
                shown |= action != null && action.DataItem.ItemID == section.ItemID && action.Action == DataAction.Highlight
                    && action.DataItem.ItemType == ItemType.Settings && action.DataItem.DisplayPreferences.Highlighted;
            }
            Assert.True(shown);
        }

        // A click on the data file's node in the navigator tree (the analyses view) highlights it.
        [Fact]
        public void ClickingTheDataFilesNodeHighlightsTheDataFile()
        {
            AppManager app = Start();
            Open(app, WriteDataFolder("Click.d"));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, CompareOptions.Equal, ItemType.Analysis);
            IDataItem analysis = app.QueryForDataItems(query)[0];

            app.Invoke(new CmdHighlightDataItem(app, analysis.ItemID, QualAppUIComponents.DataNavigator));

            Assert.True(app.GetDataItem(analysis.ItemID).DisplayPreferences.Highlighted);
        }

        // Delete from the chromatogram's menu: the highlighted TIC (a node without children) is
        // deleted; undo hands the window its re-insertion once (the window shows what Undo returns).
        [Fact]
        public void DeletingTheHighlightedChromatogramIsUndoneWithOneReportOfItsReinsertion()
        {
            AppManager app = Start();
            app.Invoke(new CmdLoadSettingsDataItems(app));
            Open(app, WriteDataFolder("Delete.d"));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);
            int tic = app.QueryForDataItems(query)[0].ItemID;
            app.Invoke(new CmdHighlightDataItem(app, tic, null));

            app.Invoke(new CmdDeleteSelectedItems(app));
            Assert.Null(app.GetDataItem(tic));

            int reports = 0;
            app.UpdatedDataItems += delegate { reports++; };
            ActionItemCollection undone = (ActionItemCollection)app.Undo(1);
            undone.SetDataViewFilter(app.ActiveView);
            Assert.NotNull(app.GetDataItem(tic));
            Assert.Equal(0, reports);
            Assert.Contains(Enumerable.Range(0, undone.Count).Select(i => undone.ActionItem(i) as IDataActionItem),
                a => a != null && a.Action == DataAction.Insert && a.DataItem.ItemID == tic);
        }

        // The Method Explorer pane shows the method's sections (groups and their items) and checks
        // the one the user highlights.
        [Fact]
        public void TheMethodExplorerShowsTheMethodSectionsAndChecksTheHighlightedOne()
        {
            AppManager app = Start();
            app.Invoke(new CmdLoadSettingsDataItems(app));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.Equal, ItemGroup.MethodSettingsDocument);
            IDataItem[] method = app.QueryForDataItems(query);
            using (MethodExplorerControl control = new MethodExplorerControl())
            {
                IUIUpdateDisplay display = control;
                foreach (IDataItem item in method)
                {
                    display.AddItem(item, false);
                }
                IDataItem child = method.First(i => i.DataObj is ISettingsEditorItem && ((ISettingsEditorItem)i.DataObj).IsChild);
                ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdHighlightDataItem(app, child.ItemID, null));
                for (int i = 0; i < actions.Count; i++)
                {
                    IDataActionItem action = actions.ActionItem(i) as IDataActionItem;
                    if (action != null)
                    {
                        display.UpdateItem(action, false);
                    }
                }

                Assert.True(control.Explorer.Groups.Count > 0);
                Assert.True(control.Explorer.GetItemByKey(child.ItemID.ToString()).Checked);
                Assert.True(display.HasHighlightedData());
            }
        }

        // Export Window from the chromatogram's menu: the export dialog takes the window's plot
        // contents (PrintChromatogram) as chromatogram data, and its Cancel resets to the stored settings.
        [Fact]
        public void TheExportDialogTakesTheChromatogramWindowsContentsAsChromatogramData()
        {
            PSetReportCommandPlotExport original = new PSetReportCommandPlotExport();
            PSetReportCommandPlotExport current = new PSetReportCommandPlotExport();
            current.SelectedContents = ReportContents.PrintChromatogram;
            using (ExportWindowDataControl control = new ExportWindowDataControl())
            {
                ((IParamControl)control).ParameterSets = new PSetReferences[] { new PSetReferences(original, current) };

                Assert.Equal("All Chromatograms", control.Controls.Find("m_RadioButtonAllResults", true)[0].Text);
                // Cancel resets the dialog to the stored settings, which it must lay out too.
                ((IParamControl)control).Reset();
            }
        }

        [Fact]
        public void ClosingAllDataFilesReportsTheActionTheWindowResetsItsPanesOn()
        {
            AppManager app = Start();
            Open(app, WriteDataFolder("Close.d"));

            ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdCloseAllFiles(app, null));

            // The window empties its tree and plots on Invalidate (and fills the tree again with
            // what stays open): closing the last file must report it.
            bool reset = false;
            for (int i = 0; i < actions.Count; i++)
            {
                IQualAppActionItem action = actions.ActionItem(i) as IQualAppActionItem;
                reset |= action != null && action.Action == QualAppAction.Invalidate;
            }
            Assert.True(reset);
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Analysis);
            Assert.Empty(app.QueryForDataItems(query));
        }
        // File > Reload Analysis on a data file still acquiring: closed and opened again with the
        // method's load-time scripts (the default method's script1 extracts its defined TIC).
        [Fact]
        public void ReloadingADataFileStillAcquiringShowsItsTic()
        {
            AppManager app = Start();
            string folder = WriteDataFolder("Acquiring.d");
            string scans = Path.Combine(folder, "AcqData", "MSScan.txt");
            File.WriteAllText(scans, "Complete = no\n" + File.ReadAllText(scans));
            Open(app, folder);

            app.Invoke(new CmdRefreshAcqDataFile(app, null));

            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);
            IChromatogram tic = (IChromatogram)((DataItem)Assert.Single(app.QueryForDataItems(query))).InnerDataObject;
            Assert.Equal(ChromType.TIC, tic.Description.ChromType);
            // Both ions of the scan at 1.5 min.
            Assert.InRange(((IFXArrayStore)tic.XYStore).GetY(75), 50299.0, 50301.0);
        }

            // A data file named on the command line relative to the current folder is opened by its
        // full path (the exports write beside it: a bare name has no folder).
        [Fact]
        public void ARelativeDataFileOnTheCommandLineIsOpenedByItsFullPath()
        {
            WriteDataFolder("Relative.d");
            string current = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = m_root;
                Type argsType = System.Reflection.Assembly.Load("ObroNex").GetType("Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualArgs", true);
                object args = Activator.CreateInstance(argsType, true);
                argsType.GetMethod("Parse").Invoke(args, new object[] { new string[] { "Relative.d" } });

                Assert.Equal(Path.Combine(Path.GetFullPath(m_root), "Relative.d"), (string)argsType.GetProperty("AnalysisFile").GetValue(args, null));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        // File > Export > CEF Export: OK sends the export with the operation of the dialog's
        // settings item, which writes the compound exchange file beside the data file, each
        // compound with the points of its spectra.
        [Fact]
        public void TheCefExportMenuItemExportsACompoundExchangeFileBesideTheDataFile()
        {
            AppManager app = Start();
            app.Invoke(new CmdLoadSettingsDataItems(app));
            Open(app, WriteDataFolder("Cef.d"));
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundByIntegration, null, null));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Section);
            SettingsEditorItem cef = app.QueryForDataItems(query).Select(i => i.DataObj as SettingsEditorItem)
                .First(e => e != null && e.SettingsEditorKey == "ExportCEFAS");

            app.Invoke(new CmdExport(app, null, true, cef.RunButtonOperations[0]));

            Assert.Empty(Directory.GetFiles(m_root, "*.xml"));
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(Path.Combine(m_root, "Cef.cef"));
            Assert.NotNull(doc.SelectSingleNode("//Compound/Spectrum/MSPeaks/p[starts-with(@x, '195.087') and @y > 10000]"));
        }

        // File > Export > Export: the formats offered, each once (several have other names too).
        [Fact]
        public void TheExportSelectionListsEachFormatOnce()
        {
            using (ExportSelectionUI control = new ExportSelectionUI())
            {
                ((IParamControl)control).ParameterSets = new PSetReferences[] { new PSetReferences(new PSetExportSelection(), new PSetExportSelection()) };

                CheckedListBox list = (CheckedListBox)control.Controls.Find("m_ListBoxExportFormats", true)[0];
                Assert.Equal(6, list.Items.Count);
                Assert.Equal(new object[] { BaseUtilities.GetEnumString(ExportFormat.MzData, true) }, list.CheckedItems.Cast<object>().ToArray());
            }
        }

        // File > Print > Print Compound Report: the report command takes the report the handler
        // names and writes the compound report.
        [Fact]
        public void PrintCompoundReportWritesTheCompoundReportOfTheDataFile()
        {
            AppManager app = Start();
            Open(app, WriteDataFolder("Report.d"));

            app.Invoke(new CmdGenerateReport(app, ReportStyleType.Compound, null));

            string report = Assert.Single(Directory.GetFiles(m_root, "report.xml", SearchOption.AllDirectories));
            Assert.Contains("Type=\"CompoundReport\"", File.ReadAllText(report));
        }
            // The compound list's context menu (Print All Rows, Initiate Quantitation, ...): each
        // tool its opening handler sets stands in the menu QualToolbars.xml lays out.
        [Fact]
        public void TheCompoundListContextMenuHoldsTheToolsItsHandlerSets()
        {
            using (Infragistics.Win.UltraWinToolbars.UltraToolbarsManager manager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager())
            {
                IQualToolbarManager toolbars = new QualToolbarManager(manager, new System.Resources.ResourceManager(
                    "Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.QualToolbars.xml", System.Reflection.Assembly.Load("ObroNex")));
                toolbars.AddAllRootTools();

                Infragistics.Win.UltraWinToolbars.PopupMenuTool menu = toolbars.GetPopupTool("CompoundListPopupMenuTool");

                foreach (string key in new string[] { "ExpandPopupMenuTool", "DisplayLevelsPopupMenuTool", "CollapsePopupMenuTool", "Initiate Quantitation", "Delete", "Print All Rows" })
                {
                    Assert.True(menu.Tools.Exists(key), key);
                }
            }
        }

        // The window's idle update sets the tools' states (Calculate and Apply of the Recalibrate
        // pane only when reference masses match peaks) after it sets Reload Analysis on the main
        // toolbar: that toolbar lacked it, the update failed twice and was turned off for the
        // session, so every tool kept its first state.
        [Fact]
        public void TheMainToolbarHoldsReloadAnalysisWhichTheIdleUpdateSets()
        {
            using (Infragistics.Win.UltraWinToolbars.UltraToolbarsManager manager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager())
            {
                IQualToolbarManager toolbars = new QualToolbarManager(manager, new System.Resources.ResourceManager(
                    "Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.QualToolbars.xml", System.Reflection.Assembly.Load("ObroNex")));
                toolbars.AddAllRootTools();

                Assert.True(toolbars.GetToolbar("MainToolbarUltraToolbar").Tools.Exists("Reload Analysis"));
            }
        }

        // The method editor's toolbar: its click handler has no case for Run Settings, whose tooltip
        // and image the window reads, so the tool is declared but not shown as a dead button.
        [Fact]
        public void TheSettingsEditorToolbarDeclaresRunSettingsWithoutShowingIt()
        {
            using (Infragistics.Win.UltraWinToolbars.UltraToolbarsManager manager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager())
            {
                IQualToolbarManager toolbars = new QualToolbarManager(manager, new System.Resources.ResourceManager(
                    "Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.QualToolbars.xml", System.Reflection.Assembly.Load("ObroNex")));

                Assert.False(toolbars.GetToolbar("settingsEditorToolbar").Tools.Exists("Run Settings - Settings"));
                Assert.True(manager.Tools.Exists("Run Settings - Settings"));
            }
        }

            // Print All Rows of a table: the Print Table dialog's settings item holds the report
        // command the handler fills in and prints with.
        [Fact]
        public void ThePrintTableDialogEditsTheWindowPrintReportCommand()
        {
            AppManager app = Start();
            app.Invoke(new CmdLoadSettingsDataItems(app));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Section);
            ISettingsEditorItem table = app.QueryForDataItems(query).Select(i => i.DataObj as ISettingsEditorItem)
                .First(e => e != null && e.SettingsEditorKey == "TableWindowReportOptions");

            Assert.Contains(table.PSets, p => p.CurrentPSet.UsageKey == QualAppSettingsMethod.ParamKeyASWindowPrintReportCommand && p.CurrentPSet is IPSetReportCommand);
        }
            // Compounds > Find ... with several data files open: the dialog that picks them is the
        // find compounds dialog (its title and button), not the close dialog.
        [Fact]
        public void TheFindCompoundsHandlersAnalysisDialogIsTheFindDialog()
        {
            using (SelectAnalysisDialog find = new SelectAnalysisDialog())
            using (SelectAnalysisDialog perform = new SelectAnalysisDialog())
            {
                find.TargetDialog = SelectAnalysisTarget.Qualitative_FindCompounds;
                perform.TargetDialog = SelectAnalysisTarget.ePerform;

                Assert.Equal(perform.Text, find.Text);
            }
        }

        // File > Open Data File, options: selecting one data file whose results hold a method
        // preselects loading the method from the results, and the stored choice the open takes
        // follows it (the selection always ended on the currently loaded method).
        [Fact]
        public void SelectingADataFileWithAResultsMethodPreselectsLoadingTheMethodFromTheResults()
        {
            string folder = Path.Combine(m_root, "Results.d");
            Directory.CreateDirectory(Path.Combine(Path.Combine(Path.Combine(Path.Combine(folder, "Results"), "Qual"), "Version3"), "Default.m"));
            PSetFileLocations original = new PSetFileLocations();
            PSetFileLocations current = new PSetFileLocations();
            // The choice an earlier open stored.
            current.LoadMethodWithAnalysis = AnalysisMethodLoadOptions.UseCurrentlyLoaded;
            using (Agilent.MassSpectrometry.DataAnalysis.FileDialogControls.QualFileDialogOptionsControl options = new Agilent.MassSpectrometry.DataAnalysis.FileDialogControls.QualFileDialogOptionsControl())
            {
                ((IParamControl)options).ParameterSets = new PSetReferences[] { new PSetReferences(original, current) };
                options.Initialize();

                options.LoadFileOptions(new string[] { folder });

                Assert.True(((RadioButton)options.Controls.Find("m_radioBtnLoadFromResults", true)[0]).Checked);
                Assert.Equal(AnalysisMethodLoadOptions.LoadFromResults, current.LoadMethodWithAnalysis);
            }
        }
    }
}
