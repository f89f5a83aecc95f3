using System;
using System.Globalization;
using System.IO;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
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

        // MS scans every 0.02 min over 3 min; the (M+H)+ cluster of caffeine (195.0877, 196.0910)
        // peaks at 1.5 min.
        private string WriteDataFolder(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = QTOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                double y = 50000 * Math.Exp(-Math.Pow((t - 1.5) / 0.06, 2));
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.05 200\n", t);
                if (y >= 1)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "195.0877 {0}\n196.0910 {1}\n", y, y * 0.1);
                }
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            return folder;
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

        // The window shows its progress window while a command reports progress and hands it
        // every report; the find's last report closes it.
        [Fact]
        public void TheProgressWindowClosesWhenTheFindByMolecularFeatureEnds()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { WriteDataFolder("Progress.d") }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            using (DualProgressBar progress = new DualProgressBar(null))
            {
                int reports = 0;
                app.AppProgressEvent += delegate(object sender, AppProgressEventArgs e)
                {
                    if (reports++ == 0)
                    {
                        progress.Show();
                    }
                    progress.ProcessAppProgressEvent(e);
                };

                app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsMassHunterMSMS, null, null));

                Assert.True(reports > 1);
                Assert.False(progress.Visible);
            }
        }
    }
}
