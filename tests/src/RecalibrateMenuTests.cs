extern alias p1;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using PLState = p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.PLState;
using UIWrapper = p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.UIWrapper;

namespace Tests
{
    // The main window's (021) Recalibrate item (the Spectra menu and the right-click menus that open
    // the Recalibrate pane) and the Method Explorer and compound list panes that Show All Windows fills again.
    public class RecalibrateMenuTests : IDisposable
    {
        private readonly string m_root;

        public RecalibrateMenuTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "RecalibrateMenuTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // A Q-TOF data file: MS scans every 0.02 min over 3 min, the (M+H)+ cluster of morphine
        // (286.1438, 287.1472) at 2.0 min.
        private AppManager OpenDataFile()
        {
            string folder = Path.Combine(m_root, "Tof.d");
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = QTOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                double y = 1 + 50000 * Math.Exp(-Math.Pow((t - 2.0) / 0.06, 2));
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.05 200\n286.1438 {1}\n287.1472 {2}\n", t, y, y * 0.1);
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());

            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            return app;
        }

        private static DataItem Spectrum(AppManager app, Predicate<DataItem> match)
        {
            return app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Find(item => item.ItemType == ItemType.Spectrum && match(item));
        }

        // Spectra > Recalibrate (and its right-click entries) is offered for a highlighted TOF
        // spectrum only: the Recalibrate pane takes a TOF spectrum and refused the spectrum of a
        // compound found by formula (no TOF spectrum) with an error box.
        [Fact]
        public void RecalibrateIsEnabledForAHighlightedTofSpectrumButNotForACompoundsSpectrum()
        {
            AppManager app = OpenDataFile();
            PSetFindCpdsFormula formula = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            formula.FormulaSourceToConfirm = FormulaSource.Formulas;
            formula.SpecifiedFormulas = new CoreList<string>();
            formula.SpecifiedFormulas.Add("C17H19NO3");
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { formula }));
            FindCpdsByFormula.S_LogAllIons = false;
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsByFormula, null, null));
            DataItem compoundSpectrum = Spectrum(app, item => !(item.InnerDataObject is ITofSpectrum));
            PLState state = new PLState(null, app, null, null);
            ButtonTool recalibrate = new ButtonTool("Recalibrate");

            app.Invoke(new CmdHighlightDataItem(app, compoundSpectrum.ItemID, QualAppUIComponents.DataNavigator));
            state.EnableRecalibrateMenuItem(recalibrate);
            Assert.False(recalibrate.SharedProps.Enabled);

            // A spectrum the user extracts over a range of the TIC keeps recalibrating.
            RangeCollection range = new RangeCollection();
            range.Add(new MinMaxRange(1.95, 2.05));
            DataItem tic = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Find(item => item.ItemType == ItemType.Chromatogram);
            app.Invoke(new CmdExtractSpectrum(app, range, ExtractedSpectrumDestination.PanelNoClear, tic.ItemID, null, SpecType.Mass));
            app.Invoke(new CmdHighlightDataItem(app, Spectrum(app, item => item.InnerDataObject is ITofSpectrum).ItemID, QualAppUIComponents.DataNavigator));
            state.EnableRecalibrateMenuItem(recalibrate);
            Assert.True(recalibrate.SharedProps.Enabled);
        }

        // The right-click menus whose entries open the Recalibrate pane (RecalibrateMenuItem_Click
        // reads which of them the click came from; their builders set the item's state) hold it.
        [Fact]
        public void TheMenusTheRecalibratePaneOpensFromHoldRecalibrate()
        {
            using (UltraToolbarsManager manager = new UltraToolbarsManager())
            {
                IQualToolbarManager toolbars = new QualToolbarManager(manager, new System.Resources.ResourceManager(
                    "Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.QualToolbars.xml", System.Reflection.Assembly.Load("ObroNex")));
                toolbars.AddAllRootTools();

                foreach (string key in new string[] { "TreeviewUserSpectraPopup", "TreeviewCompoundSpectraPopup", "SpectrumResultsPopupMenuTool", "PeakListPopupMenuTool" })
                {
                    Assert.True(toolbars.GetPopupTool(key).Tools.Exists("Recalibrate"), key);
                }
            }
        }

        // View > Method Explorer, then View > Show All Windows: the pane is filled again with the
        // method's sections, and lists each group and item once.
        [Fact]
        public void FillingTheMethodExplorerAgainListsEachSectionOnce()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdLoadSettingsDataItems(app));
            using (Panel panel = new Panel())
            {
                UIWrapper explorer = new UIWrapper(QualAppUIComponents.MethodExplorer, panel, app, "Method Explorer", "Method Explorer State",
                    QualHelpIds.IDH_SettingsExplorerWindow, DisplayCategory.MultiItem, () => new MethodExplorerControl(),
                    item => item.ItemGroup == ItemGroup.MethodSettingsDocument);
                explorer.Create(null);
                explorer.FillNewControl();
                explorer.FillNewControl();

                UltraExplorerBar bar = ((MethodExplorerControl)explorer.IUIUpdateDisplay).Explorer;
                List<string> keys = new List<string>();
                foreach (UltraExplorerBarGroup group in bar.Groups)
                {
                    keys.Add(group.Key);
                    keys.AddRange(group.Items.Cast<UltraExplorerBarItem>().Select(item => item.Key));
                }
                Assert.True(bar.Groups.Count > 1);
                Assert.Equal(keys.Distinct().Count(), keys.Count);
            }
        }

        // View > Show All Windows with the compound list open: the pane is filled again with the
        // found compound, and lists it once. It added the compound's row again ("Column 'ItemID'
        // is constrained to be unique").
        [Fact]
        public void FillingTheCompoundListAgainListsEachCompoundOnce()
        {
            AppManager app = OpenDataFile();
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsMassHunterMSMS, null, null));
            using (Panel panel = new Panel())
            {
                UIWrapper list = new UIWrapper(QualAppUIComponents.CompoundTable, panel, app, "Compound List", "Compound List State",
                    QualHelpIds.IDH_CombinedCompoundListWindow, DisplayCategory.MultiItem, () => new CombinedCompoundTable(),
                    item => item.ItemType == ItemType.Compound);
                list.Create(null);
                list.FillNewControl();
                list.FillNewControl();

                Assert.Single(WindowDriver.Field<Infragistics.Win.UltraWinGrid.UltraGrid>(list.IUIUpdateDisplay, "m_TableGrid").Rows.All);
                list.Destroy();
            }
        }
    }
}
