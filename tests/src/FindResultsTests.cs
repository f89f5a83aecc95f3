using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The results of find compounds (026) as the main window's commands leave them: the method's
    // "Delete previous results", Compounds > Clear Find Results, the numbers of kept compounds,
    // undo of a database search, the raw compound spectrum of find by formula.
    public class FindResultsTests : IDisposable
    {
        private readonly string m_root;

        public FindResultsTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "FindResultsTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // MS scans every 0.01 min over 3 min: the (M+H)+ clusters of morphine at 1.5 min and of
        // caffeine at 2.2 min. The data file is opened with the default method, whose find by
        // formula confirms both formulas.
        private AppManager OpenDataFile(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            SpeciesDefinition mh = new SpeciesDefinition(1, -1, 1, "H");
            SpectralPeak[][] clusters = { MSCalculator.CalculateIsotopePattern("C17H19NO3", mh).Peaks, MSCalculator.CalculateIsotopePattern("C8H10N4O2", mh).Peaks };
            double[] apexes = { 1.5, 2.2 };
            StringBuilder sb = new StringBuilder("Instrument = QTOF\nStorage = Centroid\n");
            for (int i = 0; i <= 300; i++)
            {
                double t = i * 0.01;
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.0 100\n", t);
                for (int c = 0; c < 2; c++)
                {
                    double d = (t - apexes[c]) / 0.03;
                    foreach (SpectralPeak peak in clusters[c])
                    {
                        double y = 100000 * Math.Exp(-0.5 * d * d) * peak.Height;
                        if (y >= 1.0 && peak.Height >= 0.001)
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:R} {1:R}\n", peak.CentroidMZ, y);
                        }
                    }
                }
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());

            AppManager app = StartApplication();
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            PSetFindCpdsFormula formula = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            formula.FormulaSourceToConfirm = FormulaSource.Formulas;
            formula.SpecifiedFormulas = new CoreList<string>();
            formula.SpecifiedFormulas.Add("C17H19NO3");
            formula.SpecifiedFormulas.Add("C8H10N4O2");
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { formula }));
            FindCpdsByFormula.S_LogAllIons = false;
            return app;
        }

        private static AppManager StartApplication()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            return app;
        }

        private static void FindByFormula(AppManager app)
        {
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsByFormula, null, null));
        }

        private static List<DataItem> Compounds(AppManager app)
        {
            return app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(delegate(DataItem item) { return item.ItemType == ItemType.Compound; });
        }

        private static List<int> Ids(List<DataItem> items)
        {
            return items.ConvertAll(delegate(DataItem item) { return item.ItemID; });
        }

        // Compounds > Find by Formula run again with "Delete previous results" (the default):
        // the compounds of the first run go with their chromatograms and spectra; undo brings
        // them back.
        [Fact]
        public void FindingAgainDeletesThePreviousCompoundsAndUndoBringsThemBack()
        {
            AppManager app = OpenDataFile("Again.d");
            FindByFormula(app);
            List<int> first = Ids(Compounds(app));
            int items = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Count;

            FindByFormula(app);

            Assert.Equal(2, Compounds(app).Count);
            Assert.DoesNotContain(first[0], Ids(Compounds(app)));
            Assert.Equal(items, app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Count);
            app.Undo(1);
            Assert.Equal(first, Ids(Compounds(app)));
        }

        // With "Delete previous results" off, the compounds of the second run are numbered after
        // the ones kept.
        [Fact]
        public void CompoundsFoundBesideKeptOnesAreNumberedAfterThem()
        {
            AppManager app = OpenDataFile("Keep.d");
            PSetResultsOption options = (PSetResultsOption)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsOptions]).Clone();
            options.ClearOldResults = false;
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { options }));

            FindByFormula(app);
            FindByFormula(app);

            Assert.Equal(new int[] { 1, 2, 3, 4 }, Compounds(app).ConvertAll(delegate(DataItem item) { return ((ICompound)item.DataObj).CompoundNumber; }));
        }

        // Compounds > Clear Find Results: the compounds leave the tree (and the compound list)
        // with their chromatograms and spectra.
        [Fact]
        public void ClearFindResultsRemovesTheFoundCompounds()
        {
            AppManager app = OpenDataFile("Clear.d");
            int items = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Count;
            FindByFormula(app);

            app.Invoke(new CmdClearFindCompoundResults(app, null));

            Assert.Empty(Compounds(app));
            Assert.Equal(items, app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).Count);
        }

        // A compound named in a CEF file (File > Import Compound) takes the name of its database
        // hit (Compound Identification > Run Compound DB Search); Edit > Undo gives it its own
        // name back and hands the navigator the new label, Redo the hit's again.
        [Fact]
        public void UndoOfADatabaseSearchGivesTheCompoundItsOwnNameBack()
        {
            string cef = Path.Combine(m_root, "Named.cef");
            File.WriteAllText(cef, "<CEF version=\"1.0.0.0\"><CompoundList><Compound algo=\"AccurateMass\"><Location m=\"285.1365\" rt=\"1.500\" a=\"7500\" y=\"100000\" />"
                + "<Results><Molecule name=\"Unknown 1\" formula=\"C17 H19 N O3\" /></Results></Compound></CompoundList></CEF>");
            string database = Path.Combine(m_root, "Compounds.csv");
            File.WriteAllText(database, "Formula,Mass,Compound name\r\nC17H19NO3,285.13649,Morphine\r\n");
            AppManager app = StartApplication();
            app.Invoke(new CmdOpenCefFile(app, new string[] { cef }));
            PSetCpdDatabase location = (PSetCpdDatabase)((IParameterSet)app[QualDAMethod.ParamKeyCpdDBLocation]).Clone();
            location.DatabasePath = database;
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { location }));
            DataItem compound = Compounds(app)[0];
            app.Invoke(new CmdHighlightDataItem(app, compound.ItemID, null));
            app.Invoke(new CmdDBSearchCompound(app));
            Assert.Equal("Cpd 1: Morphine", compound.DisplayPreferences.Description);

            ActionItemCollection undone = (ActionItemCollection)app.Undo(1);

            Assert.Equal("Unknown 1", ((ICompound)compound.DataObj).CompoundName);
            Assert.Equal("Cpd 1: Unknown 1", compound.DisplayPreferences.Description);
            bool renamed = false;
            for (int i = 0; i < undone.Count; i++)
            {
                IDataActionItem change = undone.ActionItem(i) as IDataActionItem;
                renamed |= change != null && change.DataItem == compound && change.Action == DataAction.Rename;
            }
            Assert.True(renamed);
            app.Redo(1);
            Assert.Equal("Cpd 1: Morphine", compound.DisplayPreferences.Description);
        }

        // A delay of the MS device applied to the found compounds (Apply Device Delay Times):
        // Edit > Undo puts a compound back at its time, Redo moves it again.
        [Fact]
        public void UndoAndRedoOfADeviceDelayMoveTheCompoundBackAndAgain()
        {
            AppManager app = OpenDataFile("Delay.d");
            FindByFormula(app);
            ICompound compound = (ICompound)Compounds(app)[0].DataObj;
            double found = compound.RetentionTime;
            PSetDeviceDelayInfo delays = (PSetDeviceDelayInfo)((IParameterSet)app[QualDAMethod.ParamKeyDeviceDelayInfo]).Clone();
            delays.Add(DeviceType.QuadrupoleTimeOfFlight, 1);
            IDeviceDelayInfoParameter ms = (IDeviceDelayInfoParameter)delays.GetParameter("MS1");
            ms.Delay = 0.1;
            ms.Used = true;
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { delays }));
            app.Invoke(new CmdApplyDelayTimesToData(app));
            Assert.Equal(found - 0.1, compound.RetentionTime, 6);

            app.Undo(1);
            Assert.Equal(found, compound.RetentionTime, 6);
            app.Redo(1);
            Assert.Equal(found - 0.1, compound.RetentionTime, 6);
        }

        // Find by Formula with its raw spectrum extraction on (clipped, as the default method
        // has it): each compound gets its raw spectrum beside its cleaned one.
        [Fact]
        public void FindByFormulaAddsTheRawSpectrumOfEachCompound()
        {
            AppManager app = OpenDataFile("Raw.d");
            PSetFindCpdsFormula formula = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            formula.ExtractRawSpectrum = true;
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { formula }));

            FindByFormula(app);

            Assert.Equal(2, Compounds(app).Count);
            Assert.All(Compounds(app), delegate(DataItem compound)
            {
                Assert.Equal(2, app.DataHeirarchy.GetChildDataItems(compound.ItemID).FindAll(delegate(DataItem child) { return child.ItemType == ItemType.Spectrum; }).Count);
            });
        }
    }
}
