using System;
using System.Globalization;
using System.IO;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // Compound Identification > Add/Edit Manual Identification (021) on a compound found by
    // formula: the commands the window sends, and the name the compound takes.
    public class ManualIdentificationTests : IDisposable
    {
        private readonly string m_root;

        public ManualIdentificationTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "ManualIdentificationTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // A TOF data file, MS scans every 0.02 min over 3 min: the (M+H)+ clusters of caffeine
        // (195.0877) at 1.0 min and morphine (286.1438) at 2.0 min, both found by formula.
        private AppManager FindByFormula(string name)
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
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            PSetFindCpdsFormula formula = (PSetFindCpdsFormula)((IParameterSet)app[QualDAMethod.ParamKeyFindCompoundsFormula]).Clone();
            formula.FormulaSourceToConfirm = FormulaSource.Formulas;
            formula.SpecifiedFormulas = new CoreList<string>();
            formula.SpecifiedFormulas.Add("C8H10N4O2");
            formula.SpecifiedFormulas.Add("C17H19NO3");
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { formula }));
            FindCpdsByFormula.S_LogAllIons = false;
            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsByFormula, null, null));
            return app;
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
    }
}
