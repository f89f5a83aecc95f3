using System;
using System.IO;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The main window (021) as it hands its menus' requests to the logic: the names its menus give
    // the find compounds operations, and the view its data tree filters the logic's changes by.
    public class MainWindowTests : IDisposable
    {
        private readonly string m_root;

        public MainWindowTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "MainWindowTests_" + Guid.NewGuid().ToString("N"));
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

        private AppManager OpenDataFile()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { WriteDataFolder("Window.d") }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            return app;
        }

        [Fact]
        public void TheFindCompoundsMenusOperationsAreTheCommandsOperations()
        {
            AppManager app = OpenDataFile();

            // The window asks for the analyses a find suits with its menu's operation (the Mass
            // Hunter items keep NoOperation) and no analysis ids (all files).
            foreach (AppOperations menuOperation in new AppOperations[] { AppOperations.FormulaManual, AppOperations.NoOperation,
                AppOperations.Integrator })
            {
                Assert.Single(CmdFindCompounds.GetApplicableAnalyses(app, menuOperation));
            }
            Assert.Equal(AppOperations.ExtractCompoundsByFormula, AppOperations.FormulaManual);
            Assert.Equal(AppOperations.ExtractCompoundsMassHunterMSMS, AppOperations.NoOperation);
        }

        [Fact]
        public void OpeningADataFileAnnouncesEveryNodeOfItsTreeInTheViewTheLogicShows()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdOpenAnalysisFile(app,
                new string[] { WriteDataFolder("Tree.d") }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));

            // The window filters the changes by its tree's live organization, the view the logic shows.
            actions.SetDataViewFilter(app.ActiveView);
            System.Collections.Generic.List<int> added = new System.Collections.Generic.List<int>();
            for (int i = 0; i < actions.Count; i++)
            {
                IDataActionItem action = actions.ActionItem(i) as IDataActionItem;
                if (action != null && action.Action == DataAction.Insert)
                {
                    // A pane is handed a node only after the node it hangs under (or at the top).
                    Assert.True(action.DataItem.ParentID == 0 || added.Contains(action.DataItem.ParentID),
                        "node " + action.DataItem.ItemID + " before its parent " + action.DataItem.ParentID);
                    added.Add(action.DataItem.ItemID);
                }
            }
            Assert.Contains(added, delegate(int id) { return app.GetDataItem(id).ItemType == ItemType.Chromatogram; });
        }
    }
}
