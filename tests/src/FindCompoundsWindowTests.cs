using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace Tests
{
    // The main window's find compounds jobs (021): the menu it offers and the progress window it
    // shows while the find runs.
    public class FindCompoundsWindowTests : IDisposable
    {
        private readonly string m_root;

        public FindCompoundsWindowTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "FindCompoundsWindowTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // MS scans every 0.02 min over 3 min; the (M+H)+ clusters of caffeine (195.0877, 196.0910)
        // at 1.0 min and of morphine (286.1438, 287.1472) at 2.0 min.
        private string WriteDataFolder(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = QTOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.05 200\n", t);
                foreach (double[] cluster in new double[][] { new double[] { 1.0, 195.0877, 196.0910 }, new double[] { 2.0, 286.1438, 287.1472 } })
                {
                    double y = 50000 * Math.Exp(-Math.Pow((t - cluster[0]) / 0.06, 2));
                    if (y >= 1)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}\n{2} {3}\n", cluster[1], y, cluster[2], y * 0.1);
                    }
                }
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            return folder;
        }

        private AppManager FindByMolecularFeature(string name, AppProgressEventHandler progress)
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { WriteDataFolder(name) }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            if (progress != null)
            {
                app.AppProgressEvent += progress;
            }
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsMassHunterMSMS, null, null));
            return app;
        }

        // The Compounds menu (and Spectra, Compound Identification) is tagged "AnyMS", its find by
        // formula item "!Lite & MSLevel1 & LcOrGc", while the configuration names the keys AnyMs
        // and MsLevel1: for the QTOF LC the program is configured for, both are offered.
        [Fact]
        public void TheCompoundsMenuAndItsFindByFormulaAreOfferedForTheConfiguredQtof()
        {
            QualFeatureConfig.InitializeAppFeatureConfig();

            IAppFeatureConfig config = AppFeatureConfig.Configuration;
            Assert.True(config.IsApplicable("AnyMS"));
            Assert.True(config.IsApplicable("MSLevel1") && config.IsApplicable("LcOrGc") && !config.IsApplicable("Lite"));
        }

        // Method Explorer > Find by Formula, Formula Source tab: the source chosen and the formulas
        // typed (separated by commas) reach the method's set the window applies.
        [Fact]
        public void TheFormulaSourceTabPutsTheTypedFormulasIntoTheFindByFormulaSettings()
        {
            PSetFindCpdsFormula original = new PSetFindCpdsFormula();
            PSetFindCpdsFormula current = (PSetFindCpdsFormula)original.Clone();
            using (FindCpdsFormulaSourceControl control = new FindCpdsFormulaSourceControl())
            {
                ((IParamControl)control).ParameterSets = new PSetReferences[] { new PSetReferences(original, current) };
                ((ComboBox)control.Controls.Find(PSetFindCpdsFormula.KeyFormulaSourceToConfirm, true)[0]).SelectedItem = FormulaSource.Formulas;
                TextBox formulas = (TextBox)control.Controls.Find(PSetFindCpdsFormula.KeySpecifiedFormulas, true)[0];
                formulas.Text = "C8H10N4O2, C17H19NO3";
                typeof(PlainParamPanel).GetMethod("OnTextValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { formulas, new CancelEventArgs() });

                Assert.Equal(FormulaSource.Formulas, current.FormulaSourceToConfirm);
                Assert.Equal(new string[] { "C8H10N4O2", "C17H19NO3" }, current.SpecifiedFormulas);
                Assert.Equal("C8H10N4O2, C17H19NO3", formulas.Text);
            }
        }

        // Method Explorer > Find by Formula, Run Settings: the settings editor showing the section
        // enables Run and hands its press on as the Apply the window's handler reads (the context
        // menu's Run Settings sends Run, the pane toolbar's run tool RunOperations); the handler
        // sends the run list's operation (CmdApply), which finds the formula in the open data file.
        [Fact]
        public void RunSettingsOfFindByFormulaFindsTheFormulaInTheOpenDataFile()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdLoadSettingsDataItems(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { WriteDataFolder("Run.d") }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            PSetFindCpdsFormula formula = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            formula.FormulaSourceToConfirm = FormulaSource.Formulas;
            formula.SpecifiedFormulas = new CoreList<string>();
            formula.SpecifiedFormulas.Add("C8H10N4O2");
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { formula }));
            FindCpdsByFormula.S_LogAllIons = false;
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            IDataItem section = Array.Find(app.QueryForDataItems(query), i => i.DataObj is SettingsEditorItem && ((SettingsEditorItem)i.DataObj).SettingsEditorKey == "Method_FindByFormula");
            ActionItemCollection shown = (ActionItemCollection)app.Invoke(new CmdHighlightDataItem(app, section.ItemID, QualAppUIComponents.SettingsEditor));

            using (SettingsEditor editor = new SettingsEditor())
            using (QualMenuDropDownListBox runList = new QualMenuDropDownListBox())
            {
                for (int i = 0; i < shown.Count; i++)
                {
                    IDataActionItem action = shown.ActionItem(i) as IDataActionItem;
                    if (action != null && action.DataItem.ItemID == section.ItemID)
                    {
                        editor.UpdateItem(action, false);
                    }
                }
                Assert.True(editor.ButtonEnabled(ParamControlButtons.Run));
                ParamControlButtons pressed = ParamControlButtons.None;
                editor.ButtonPressedEvent += delegate(object sender, UISettingsButtonPressEventArgs e) { pressed = e.Button; };
                foreach (ParamControlButtons run in new[] { ParamControlButtons.Run, ParamControlButtons.RunOperations })
                {
                    pressed = ParamControlButtons.None;
                    editor.OnButton_Click(editor, new UISettingsButtonPressEventArgs(null, run));
                    Assert.Equal(ParamControlButtons.Apply, pressed);
                }

                // The item's caption while the run list holds no operation (it read "Str disabled").
                Assert.Equal("Disabled", runList.SelectedItem_String);
                runList.PSetDynamicStrings = new PSetDynamicStrings();
                runList.SettingsEditorItem = (ISettingsEditorItem)section.DataObj;
                app.Invoke(new CmdApply(app, null, null, runList.SelectedItem_Operation));
            }

            query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Compound);
            IDataItem found = Assert.Single(app.QueryForDataItems(query));
            Assert.Equal(1.0, ((ICompound)found.InnerDataObject).RetentionTime, 1);
        }

        // Method Explorer lists a method section only where the menus offer its step: Find by
        // Maximum Entropy (and its Run) needs the licensed deconvolution ("BioConfirmEnabled"),
        // which is not installed; Find by Formula ("!Lite & MSLevel1 & LcOrGc") is offered.
        [Fact]
        public void TheMethodExplorerListsFindByFormulaButNotTheUnlicensedMaximumEntropy()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdLoadSettingsDataItems(app));

            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            List<string> sections = new List<string>();
            foreach (IDataItem item in app.QueryForDataItems(query))
            {
                if (item.DataObj is SettingsEditorItem)
                {
                    sections.Add(((SettingsEditorItem)item.DataObj).SettingsEditorKey);
                }
            }
            Assert.Contains("Method_FindByFormula", sections);
            Assert.DoesNotContain("Method_FindByMaxEntropy", sections);
        }

        // Configuration > Features with GC and other (hard) ionization: the features saved apply at
        // the next start, and Compounds > Find by Chromatogram Deconvolution, tagged
        // "!Lite & HardIonize & GcSep", is offered.
        [Fact]
        public void GcWithHardIonizationChosenInTheFeaturesOffersChromatogramDeconvolution()
        {
            QualFeatureConfig.InitializeAppFeatureConfig();
            IPSetQualFeatureConfiguration features = new PSetQualFeatureConfiguration();
            features.SeparationGC = true;
            features.IonizationHard = true;

            features.UpdateAppFeatureConfiguration();

            IAppFeatureConfig config = AppFeatureConfig.Configuration;
            Assert.True(config.IsApplicable("HardIonize") && config.IsApplicable("GcSep") && !config.IsApplicable("Lite"));
            QualFeatureConfig.InitializeAppFeatureConfig();
        }

        // Method Explorer > Find by Chromatogram Deconvolution, Settings tab: emptying the excluded
        // m/z box (leaving it validates it) clears the excluded masses of the set.
        [Fact]
        public void EmptyingTheExcludedMzBoxOfChromDeconvolutionClearsTheExcludedMasses()
        {
            PSetAMDISSettings original = new PSetAMDISSettings();
            original.ExcludeMz = new CoreList<double>(new double[] { 73.0, 207.0 });
            PSetAMDISSettings current = (PSetAMDISSettings)original.Clone();
            using (ChromatogramDeconvolutionUIControl control = new ChromatogramDeconvolutionUIControl())
            {
                ((IParamControl)control).ParameterSets = new PSetReferences[] { new PSetReferences(original, current) };
                TextBox excluded = (TextBox)control.Controls.Find("m_txtExcludedMZs", true)[0];
                excluded.Text = string.Empty;
                typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(excluded, new object[] { new CancelEventArgs() });

                Assert.Empty(current.ExcludeMz);
                Assert.Equal(2, original.ExcludeMz.Count);
            }
        }

        // The window shows its progress window while a command reports progress and hands it
        // every report; the find's last report closes it.
        [Fact]
        public void TheProgressWindowClosesWhenTheFindByMolecularFeatureEnds()
        {
            using (DualProgressBar progress = new DualProgressBar(null))
            {
                int reports = 0;
                FindByMolecularFeature("Progress.d", delegate(object sender, AppProgressEventArgs e)
                {
                    if (reports++ == 0)
                    {
                        progress.Show();
                    }
                    progress.ProcessAppProgressEvent(e);
                });

                Assert.True(reports > 1);
                Assert.False(progress.Visible);
            }
        }

        // Compounds > Find by Integration after Find by Molecular Feature, the previous results
        // kept: the list goes on with the next compound numbers, and each compound keeps its TIC
        // peak's height.
        [Fact]
        public void FindByIntegrationAfterAnotherFindNumbersItsCompoundsOnWithTheirPeakHeights()
        {
            AppManager app = FindByMolecularFeature("Numbers.d", null);
            PSetResultsOption options = (PSetResultsOption)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsOptions]).Clone();
            options.ClearOldResults = false;
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { options }));

            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundByIntegration, null, null));

            List<int> numbers = new List<int>();
            foreach (IDataItem item in app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId))
            {
                ICompound compound = item.InnerDataObject as ICompound;
                if (item.ItemType == ItemType.Compound && compound.CpdMiningAlgorithm == CpdMiningAlgorithm.FindChromPeaksBySpectrum)
                {
                    numbers.Add(compound.CompoundNumber);
                    Assert.True(compound.Height > 0, "height " + compound.Height);
                }
            }
            numbers.Sort();
            Assert.Equal(new int[] { 3, 4 }, numbers);
        }

        // Compound Identification > Add/Edit Manual Identification: the window edits the program's
        // settings of that key in their dialog's panel, then identifies the compound with them; the
        // combined results name the compound as typed.
        [Fact]
        public void ManualIdentificationTypedInItsDialogNamesTheCompound()
        {
            AppManager app = FindByMolecularFeature("ManualId.d", null);
            // As the window does at start: the settings its dialogs edit.
            app.Invoke(new CmdLoadSettingsDataItems(app));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            SettingsEditorItem settings = null;
            foreach (IDataItem node in app.QueryForDataItems(query))
            {
                SettingsEditorItem candidate = node.DataObj as SettingsEditorItem;
                if (candidate != null && candidate.SettingsEditorKey == QualAppSettingsMethod.ParamKeyAddEditManualIdentification)
                {
                    settings = candidate;
                }
            }
            Assert.NotNull(settings);
            PSetManualIDResult manual = (PSetManualIDResult)settings.PSets[0].CurrentPSet;
            using (Control panel = (Control)Activator.CreateInstance(CoreUtilities.GetTypeInfo(settings.UIParamControlClassNames[0])))
            {
                ((IParamControl)panel).ParameterSets = settings.PSets;
                foreach (string key in new string[] { PSetManualIDResult.KeyCompoundName, PSetManualIDResult.KeyMolecularFormula })
                {
                    TextBox box = (TextBox)panel.Controls.Find(key, true)[0];
                    box.Text = key == PSetManualIDResult.KeyCompoundName ? "Caffeine" : "C8H10N4O2";
                    // Leaving the box validates it.
                    typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(box, new object[] { new System.ComponentModel.CancelEventArgs() });
                }
            }
            // The command identifies the checked compound.
            app.Invoke(new CmdSetCheckMarkState(app, true));
            DataItem compound = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Find(delegate(DataItem item) { return item.ItemType == ItemType.Compound; });

            app.Invoke(new CmdManuallyIdentify(app, manual, compound.ItemID));

            IResultList results = ((ICompound)compound.InnerDataObject).ResultList;
            IMergedIDHitPlus best = ((ICombinedIDResultsPlus)results.ResultOfType(typeof(ICombinedIDResultsPlus))).GetBest();
            Assert.Equal("Caffeine", ((IResultAttributes)best).Value(ResultAttribute.Cmpd_Name));
        }

        // A click on the second found compound in the compound list: the window sends the list's
        // highlight change, and hands the changes to its panes (the list itself among them), which
        // then show that compound highlighted.
        [Fact]
        public void ClickingAFoundCompoundInTheListHighlightsItInTheListAndTheTree()
        {
            AppManager app = FindByMolecularFeature("Highlight.d", null);
            List<IDataItem> compounds = new List<IDataItem>();
            foreach (IDataItem item in app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId))
            {
                if (item.ItemType == ItemType.Compound)
                {
                    compounds.Add(item);
                }
            }
            Assert.Equal(2, compounds.Count);
            using (CombinedCompoundTable list = new CombinedCompoundTable())
            {
                IUIUpdateDisplay listDisplay = list;
                foreach (IDataItem compound in compounds)
                {
                    listDisplay.AddItem(compound, false);
                }
                ItemStateChangeParam click = new ItemStateChangeParam();
                click.arrItemStateChange = new ItemStateChange[] {
                    new ItemStateChange { itemId = compounds[0].ItemID, newState = false },
                    new ItemStateChange { itemId = compounds[1].ItemID, newState = true } };

                ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdChangeMultipleHighlight(app, click, QualAppUIComponents.CompoundTable, false));
                List<DataAction> changes = new List<DataAction>();
                for (int i = 0; i < actions.Count; i++)
                {
                    IDataActionItem change = actions.ActionItem(i) as IDataActionItem;
                    if (change != null && change.DataItem.ItemType == ItemType.Compound)
                    {
                        listDisplay.UpdateItem(change, true);
                        changes.Add(change.Action);
                    }
                }

                UltraGrid grid = WindowDriver.Field<UltraGrid>(list, "m_TableGrid");
                Assert.Single(grid.Selected.Rows);
                Assert.Equal(compounds[1].ItemID, (int)grid.Selected.Rows[0].Cells["ItemID"].Value);
                // The tree shows a highlight change it is handed as Highlight.
                Assert.Contains(DataAction.Highlight, changes);
            }
        }

        // Compound Identification > Run Compound DB Search on a compound found by formula, then its
        // database hit made the best one (the command of the hit tables' best-hit choice; the
        // find-by-formula hit ranks first): the window hands the commands' changes to the navigator
        // tree, whose node then reads the compound's new label; Edit > Undo and Redo hand the tree
        // theirs.
        [Fact]
        public void TheNavigatorShowsTheNameADatabaseSearchGivesTheCompound()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { WriteDataFolder("Label.d") }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            PSetFindCpdsFormula formula = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            formula.FormulaSourceToConfirm = FormulaSource.Formulas;
            formula.SpecifiedFormulas = new CoreList<string>();
            formula.SpecifiedFormulas.Add("C8H10N4O2");
            string database = Path.Combine(m_root, "Compounds.csv");
            File.WriteAllText(database, "Formula,Mass,Compound name\r\nC8H10N4O2,194.08038,Caffeine\r\n");
            PSetCpdDatabase location = (PSetCpdDatabase)((IParameterSet)app[QualDAMethod.ParamKeyCpdDBLocation]).Clone();
            location.DatabasePath = database;
            PSetCpdDbSearch search = (PSetCpdDbSearch)((IParameterSet)app[QualDAMethod.ParamKeyCpdDBSearch]).Clone();
            search.SearchFields = CpdDbSearchFields.MolecularFormula;
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { formula, location, search }));
            FindCpdsByFormula.S_LogAllIons = false;
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsByFormula, null, null));

            using (Form form = new Form())
            using (TreeViewUIControl tree = new TreeViewUIControl())
            {
                form.Controls.Add(tree);
                form.Show();
                IUIUpdateDisplay display = tree;
                display.Pause();
                foreach (IDataItem item in app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId))
                {
                    display.AddItem(item, false);
                }
                UltraTree nodes = WindowDriver.Field<UltraTree>(tree, "m_UltraTreeWrapper");
                nodes.ExpandAll();
                display.Resume();
                Action<object> handOver = delegate(object done)
                {
                    ActionItemCollection actions = (ActionItemCollection)done;
                    display.Pause();
                    for (int i = 0; i < actions.Count; i++)
                    {
                        IDataActionItem change = actions.ActionItem(i) as IDataActionItem;
                        if (change != null && nodes.GetNodeByKey(change.DataItem.ItemID.ToString()) != null)
                        {
                            display.UpdateItem(change, false);
                        }
                    }
                    display.Resume();
                };
                IDataItem compound = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Find(i => i.ItemType == ItemType.Compound);
                UltraTreeNode node = nodes.GetNodeByKey(compound.ItemID.ToString());
                Assert.Equal("Cpd 1: 1.000", node.Text);

                handOver(app.Invoke(new CmdDBSearchCompound(app)));
                ICombinedIDResultsPlus hits = (ICombinedIDResultsPlus)((ICompound)compound.InnerDataObject).ResultList.ResultOfType(typeof(ICombinedIDResultsPlus));
                IMergedIDHitPlus found = new List<IMergedIDHitPlus>(hits.MergedIDHitsPlus).Find(hit => hit.IdentificationTechniques.Contains(CombineUtil.DBSearch_Tech));
                handOver(app.Invoke(new CmdChangeCombinedResultBestHit(app, compound.ItemID, (int)found.ID, true)));
                Assert.Equal("Cpd 1: Caffeine", node.Text);

                handOver(app.Undo(1));
                handOver(app.Redo(1));
                Assert.Equal("Cpd 1: Caffeine", node.Text);
            }
        }

        // Compound Identification > Run Compound MFG: the window hands the command's changes of the
        // compounds to the compound list between Pause and Resume; the compound then has a result
        // row to expand, listing the generated formula.
        [Fact]
        public void FormulaGenerationOnAFoundCompoundListsTheFormulaUnderItInTheCompoundList()
        {
            AppManager app = FindByMolecularFeature("Mfg.d", null);
            using (CombinedCompoundTable list = new CombinedCompoundTable())
            {
                IUIUpdateDisplay listDisplay = list;
                foreach (IDataItem item in app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId))
                {
                    if (item.ItemType == ItemType.Compound)
                    {
                        listDisplay.AddItem(item, false);
                    }
                }
                ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdMFGCompound(app));
                Action handOver = delegate
                {
                    listDisplay.Pause();
                    for (int i = 0; i < actions.Count; i++)
                    {
                        IDataActionItem change = actions.ActionItem(i) as IDataActionItem;
                        if (change != null && change.DataItem.ItemType == ItemType.Compound)
                        {
                            listDisplay.UpdateItem(change, false);
                        }
                    }
                    listDisplay.Resume();
                };
                handOver();

                UltraGridRow caffeine = WindowDriver.Field<UltraGrid>(list, "m_TableGrid").Rows[0];
                Assert.True(caffeine.HasChild());
                caffeine.Expanded = true;
                System.Data.DataSet dataSet = WindowDriver.Field<System.Data.DataSet>(list, "m_DataSet");
                Assert.Equal("C8H10N4O2", dataSet.Tables["MergedIDHitPlus"].Select(ResultAttribute.Identification_Best + " = true")[0]["Formula"]);
                // Without the shipped schema the next change links the hit table to the compounds
                // (the link named the compounds' key column by its caption: it threw).
                handOver();
                Assert.True(dataSet.Relations.Contains("Compound_to_MergedIdHit"));
            }
        }

        // The compound list (Display Tables Vertically, the default) after Run Compound MFG, the
        // compound expanded: its hit rows are headed by the hits' captions, and clicks on the
        // compound, a hit row and the compound again select the row clicked. The hit rows stood
        // under the compound's captions, and the selection handed the list the rows of both
        // bands ("Key not found: ItemID").
        [Fact]
        public void TheCompoundListsHitRowsShowTheirCaptionsAndAreSelectedByThemselves()
        {
            AppManager app = FindByMolecularFeature("Hits.d", null);
            using (Form form = new Form())
            using (CombinedCompoundTable list = new CombinedCompoundTable())
            {
                form.ClientSize = new System.Drawing.Size(800, 400);
                list.Dock = DockStyle.Fill;
                form.Controls.Add(list);
                form.Show();
                IUIUpdateDisplay listDisplay = list;
                listDisplay.Pause();
                foreach (IDataItem item in app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(i => i.ItemType == ItemType.Compound))
                {
                    listDisplay.AddItem(item, false);
                }
                listDisplay.Resume();
                ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdMFGCompound(app));
                UltraGrid grid = WindowDriver.Field<UltraGrid>(list, "m_TableGrid");
                // Handed on before and after the compound is expanded, as in the test above: without the
                // shipped schema the second links the hits to the compounds.
                for (int pass = 0; pass < 2; pass++)
                {
                    listDisplay.Pause();
                    for (int i = 0; i < actions.Count; i++)
                    {
                        IDataActionItem change = actions.ActionItem(i) as IDataActionItem;
                        if (change != null && change.DataItem.ItemType == ItemType.Compound)
                        {
                            listDisplay.UpdateItem(change, false);
                        }
                    }
                    listDisplay.Resume();
                    grid.Rows[0].Expanded = true;
                    Application.DoEvents();
                }

                DataGridView view = (DataGridView)grid.Controls[0];
                UltraGridChildBand hits = grid.Rows[0].ChildBands.Cast<UltraGridChildBand>().First(band => band.Rows.Count > 0);
                List<object> captions = new List<object>();
                for (int c = 0; c < view.ColumnCount; c++)
                {
                    captions.Add(view.Rows[1].Cells[c].FormattedValue);
                }
                int formula = captions.IndexOf(hits.Band.Columns["Formula"].Header.Caption);
                Assert.Equal("C8H10N4O2", view.Rows[2].Cells[formula].FormattedValue);

                foreach (int row in new int[] { 0, 2, 0 })
                {
                    WindowDriver.ClickCell(view, 2, row);
                    Assert.Equal(row == 0 ? grid.Rows[0] : hits.Rows[0], Assert.Single(grid.Selected.Rows.All));
                }
                form.Close();
            }
        }
    }
}
