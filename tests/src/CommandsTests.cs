/*
 * Drives the application through AppManager. Each test writes a synthetic centroid data folder
 * under a per-instance temporary root, opens it with the initialize and open-file commands,
 * invokes further commands and checks the outcome by querying data items. Command logs captured by
 * a listener are written to disk and replayed with CmdRunScript on a freshly opened copy of the
 * same data. The last three tests start the headless runner as a separate mono process and judge
 * it by its exit code and its combined standard output and error.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The application logic (026) as the programs drive it: commands run through AppManager.Invoke,
    // undone and redone; the headless runner (028) on a method, a data folder and a script.
    public class CommandsTests : IDisposable
    {
        /// <summary>
        /// A GUID-named directory per test instance, so concurrent or repeated runs never share
        /// files; every data folder, script and report goes under it.
        /// </summary>
        private readonly string m_root;

        public CommandsTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "CommandsTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            // Recursive delete also removes any Results folder the headless runner wrote inside a
            // data folder.
            Directory.Delete(m_root, true);
        }

        // One compound at m/z 200.1 eluting at 1.0 min over a constant background at m/z 150.0.
        private string WriteDataFolder(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Storage = Centroid\n");
            // Writes 101 scans, i = 0..100, so retention times run from 0.5 to 1.5 min in 0.01 min
            // steps.
            for (int i = 0; i <= 100; i++)
            {
                double t = 0.5 + i * 0.01;
                // d is the distance from the apex in units of 0.03 min. At t = 1.03, d = 1 and the
                // intensity is 10000·e^-0.5 + 1 ≈ 6066. At t = 0.5, d ≈ -16.7 and the intensity is
                // about 1.
                double d = (t - 1.0) / 0.03;
                // "R" with the invariant culture writes round-trippable numbers with a dot decimal
                // separator, whatever the machine's locale.
                sb.AppendLine("Scan RT=" + t.ToString("R", CultureInfo.InvariantCulture) + " Level=1 Polarity=+");
                // Background peak with the same intensity in every scan.
                sb.AppendLine("150.0 100");
                // The +1 keeps the m/z 200.1 peak above zero far from the apex.
                sb.AppendLine("200.1 " + (10000 * Math.Exp(-0.5 * d * d) + 1).ToString("R", CultureInfo.InvariantCulture));
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            return folder;
        }

        private static int CountChromatograms(AppManager app)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            // Counts every chromatogram item. Right after opening a folder the count is 1, so each
            // extraction shows up as one more.
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Chromatogram);
            return app.QueryForDataItems(query).Length;
        }

        [Fact]
        public void AnExtractionRunThroughInvokeIsUndoneAndRedone()
        {
            AppManager app = new AppManager();
            // Initialization must be invoked before a file can be opened.
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { WriteDataFolder("Undo.d") }, AnalysisMethodLoadOptions.UseMethodOnly, false, false));
            Assert.Equal(1, CountChromatograms(app));
            // Opening the file leaves nothing on the undo stack, so the one entry that follows
            // belongs to the extraction.
            Assert.False(app.CanUndo);

            PSetExtractChrom eic = new PSetExtractChrom();
            eic.ChromatogramType = ChromType.EIC;
            // A zero-width range at the compound's m/z selects it and leaves the 150.0 background
            // out.
            eic.IncludeMassRanges.Add(new MinMaxRange(200.1, 200.1));
            app.Invoke(new CmdExtractChromatogram(app, null, eic));
            Assert.Equal(2, CountChromatograms(app));
            Assert.True(app.CanUndo);
            Assert.Single(app.GetUndoDescriptionList());

            // Undoing one step removes the extracted chromatogram and moves its entry to the redo
            // list; Redo(1) brings both back.
            app.Undo(1);
            Assert.Equal(1, CountChromatograms(app));
            Assert.False(app.CanUndo);
            Assert.Single(app.GetRedoDescriptionList());

            app.Redo(1);
            Assert.Equal(2, CountChromatograms(app));
            Assert.True(app.CanUndo);
            Assert.Empty(app.GetRedoDescriptionList());
        }

        [Fact]
        public void ChangedMethodParametersMakeTheMethodDirtyUntilUndone()
        {
            AppManager app = OpenApplication(WriteDataFolder("Params.d"));
            Assert.False(app.IsCurrentMethodDirty());
            // A clone is edited and handed to CmdSetParameters, so the change goes through Invoke
            // and can be undone.
            PSetSmoothing smoothing = (PSetSmoothing)app[QualDAMethod.ParamKeyChromatogramSmoothing].Clone();
            smoothing.FunctionWidth = smoothing.FunctionWidth + 2;

            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { smoothing }));
            Assert.Equal(smoothing.FunctionWidth, ((PSetSmoothing)app[QualDAMethod.ParamKeyChromatogramSmoothing]).FunctionWidth);
            Assert.True(app.IsCurrentMethodDirty());

            app.Undo(1);
            // Undo restores the old width. For example, 15 raised to 17 returns to 15.
            Assert.Equal(smoothing.FunctionWidth - 2, ((PSetSmoothing)app[QualDAMethod.ParamKeyChromatogramSmoothing]).FunctionWidth);
            Assert.False(app.IsCurrentMethodDirty());
        }

        // Anchor Chrom (the chromatogram plot's menu): the one chromatogram shown is anchored.
        [Fact]
        public void TheOneChromatogramShownIsAnchored()
        {
            AppManager app = OpenApplication(WriteDataFolder("Anchor.d"));

            // After opening, only the file's one chromatogram exists, so it is the one anchored.
            app.Invoke(new CmdAnchorSelectedChromatogram(app));

            DataItemQueryBuilder query = new DataItemQueryBuilder();
            // Both conditions must hold, so only anchored chromatograms are counted.
            query.AddCondition(DataItemXMLAttrs.AnchorFlag, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Chromatogram);
            Assert.Single(app.QueryForDataItems(query));
        }

        // Import of a chromatogram and a spectrum saved in XML: both are added to the open analysis.
        [Fact]
        public void AnImportedChromatogramAndSpectrumAreAddedToTheOpenAnalysis()
        {
            AppManager app = OpenApplication(WriteDataFolder("Import.d"));
            string file = Path.Combine(m_root, "Report.xml");
            // The report holds a three-point TIC and a positive-polarity MS spectrum with two
            // peaks.
            File.WriteAllText(file, "<Report><Chromatogram type=\"TIC\"><p x=\"0.5\" y=\"100\"/><p x=\"1.0\" y=\"900\"/><p x=\"1.5\" y=\"100\"/></Chromatogram>"
                + "<Spectrum type=\"MS\"><MSDetails p=\"+\"/><MSPeaks><p x=\"200.1\" y=\"1000\"/><p x=\"201.1\" y=\"100\"/></MSPeaks></Spectrum></Report>");
            CmdImportFxData.Parameters parameters = new CmdImportFxData.Parameters();
            parameters.ImportFilePath = file;
            // With single-object import off, both objects are imported: the test expects the
            // opened chromatogram plus the imported one, and one spectrum.
            parameters.ImportSingleObject = false;

            app.Invoke(new CmdImportFxData(app, parameters));

            Assert.Equal(2, CountChromatograms(app));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Spectrum);
            Assert.Single(app.QueryForDataItems(query));
        }

        // The command log as the main window's log listener keeps it: the text of each command.
        internal class TextLogListener : LogListener
        {
            /// <summary>
            /// Accumulates everything written since registration.
            /// </summary>
            public readonly StringBuilder Text = new StringBuilder();

            /// <summary>
            /// The CSharp CodeDom formatter writes each command as C# text, which is what lets the
            /// saved log run as a script.
            /// </summary>
            public TextLogListener() : base(new CodeDomLogFormatter("CSharp"))
            {
            }

            protected override void WriteLog(string text)
            {
                Text.Append(text);
            }
        }

        private static AppManager OpenApplication(string dataFolder)
        {
            AppManager app = new AppManager();
            // Same two-step start as the undo test: initialize, then open using only the method.
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { dataFolder }, AnalysisMethodLoadOptions.UseMethodOnly, false, false));
            return app;
        }

        // The window's status bar shows "Memory low" on this report; the commands let data go on it.
        [Fact]
        public void TheMemoryStatusReportsTheMachinesFreeMemory()
        {
            AppManager app = new AppManager();
            bool? enough = null;
            // The handler captures the flag. If the event is not raised during
            // RefreshMemoryStatus, enough stays null and Assert.True fails.
            app.MemoryStatusEvent += (sender, e) => enough = e.IsEnoughMemeoryAvailable;
            app.RefreshMemoryStatus();
            Assert.True(enough);
        }

        [Fact]
        public void TheCommandLogRunsAgainAsAScript()
        {
            string data = WriteDataFolder("Log.d");
            AppManager app = OpenApplication(data);
            TextLogListener log = new TextLogListener();
            // Registered after opening, so the log holds only the extraction below.
            app.RegisterLogListener(log);
            PSetExtractChrom eic = new PSetExtractChrom();
            eic.ChromatogramType = ChromType.EIC;
            eic.IncludeMassRanges.Add(new MinMaxRange(200.1, 200.1));
            app.Invoke(new CmdExtractChromatogram(app, null, eic));
            Assert.Contains("CmdExtractChromatogram(", log.Text.ToString());

            string script = Path.Combine(m_root, "log.txt");
            File.WriteAllText(script, log.Text.ToString());
            // A fresh application on the same data starts with one chromatogram; replaying the log
            // must bring it to two.
            AppManager again = OpenApplication(data);
            again.Invoke(new CmdRunScript(again, QualScripts.Others, new QualScriptParameters(), script));

            Assert.Equal(2, CountChromatograms(again));
        }

        // The command log of the chromatogram pane's Scale All runs again as a script. The log
        // wrote it as a comment, as its parameters lacked the spectrum type its constructor takes.
        [Fact]
        public void TheCommandLogOfANormalizationRunsAgainAsAScript()
        {
            string data = WriteDataFolder("Scale.d");
            AppManager app = OpenApplication(data);
            TextLogListener log = new TextLogListener();
            app.RegisterLogListener(log);
            // Puts the chromatogram plot into normalization mode; the log captures this command
            // for replay.
            app.Invoke(new CmdEnterNormalizationMode(app, NormalizationModes.Plot, ItemType.EicChrom, null, SpecType.Unspecified));
            string script = Path.Combine(m_root, "scale.txt");
            File.WriteAllText(script, log.Text.ToString());
            AppManager again = OpenApplication(data);
            // Checks that the fresh application is not already in plot mode, so the final assert
            // shows the script changed it.
            Assert.NotEqual(NormalizationModes.Plot, again.NormalizationSettings[ItemType.Chromatogram].NormalizationMode);

            again.Invoke(new CmdRunScript(again, QualScripts.Others, new QualScriptParameters(), script));

            Assert.Equal(NormalizationModes.Plot, again.NormalizationSettings[ItemType.Chromatogram].NormalizationMode);
        }

        [Fact]
        public void AScriptThatDoesNotCompileReportsItsErrors()
        {
            AppManager app = OpenApplication(WriteDataFolder("Broken.d"));
            string script = Path.Combine(m_root, "broken.txt");
            // A call to an undefined name, so the script fails to compile.
            File.WriteAllText(script, "NoSuchCommand(1);\n");

            MSDAApplicationException error = Assert.Throws<MSDAApplicationException>(() =>
                app.Invoke(new CmdRunScript(app, QualScripts.Others, new QualScriptParameters(), script)));

            // The compile error's details name the unknown identifier.
            Assert.Contains("NoSuchCommand", error.UserMessages[0].Details);
            // No command ran, so only the opened chromatogram remains.
            Assert.Equal(1, CountChromatograms(app));
        }

        // A script file's commands hand their messages back with the script (the headless runner
        // prints them): maximum-entropy find on centroid data says it needs profile spectra.
        [Fact]
        public void TheMessagesOfTheCommandsOfAScriptFileComeBackWithTheScript()
        {
            AppManager app = OpenApplication(WriteDataFolder("Centroid.d"));
            string script = Path.Combine(m_root, "maxent.txt");
            // The data folder is centroid, so the deconvolution find cannot run and reports a
            // message instead.
            File.WriteAllText(script, "CmdFindCompounds(AppOperations.ExtractCompoundsByDeconvolution, null, null);\n");

            // Invoke returns the script's action items, which carry the messages of the commands
            // it ran.
            ActionItemCollection actions = (ActionItemCollection)app.Invoke(new CmdRunScript(app, QualScripts.Others, new QualScriptParameters(), script));

            Assert.Contains(actions.UserMessages, delegate(IUserMessage m) { return QualMessage.MaxEntRequiresProfileSpectra.Equals(m.MessageId); });
        }

        private static Process RunHeadless(params string[] args)
        {
            // The runner is expected next to the test assembly and is run through mono.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorvoTra.exe");
            StringBuilder line = new StringBuilder("\"" + exe + "\"");
            foreach (string arg in args)
            {
                // Each argument is wrapped in quotes so paths containing spaces stay one argument.
                line.Append(" \"" + arg + "\"");
            }
            ProcessStartInfo start = new ProcessStartInfo("mono", line.ToString());
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            return Process.Start(start);
        }

        private static string Finish(Process process)
        {
            // Both streams are read to the end before waiting, and stdout comes before stderr in
            // the returned text.
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        [Fact]
        public void HeadlessRunnerRunsTheScriptOnTheDataAndSavesTheResults()
        {
            string data = WriteDataFolder("Run.d");
            string script = Path.Combine(m_root, "extract.txt");
            // The script extracts once, queries the chromatograms and prints their count, which
            // must be 2: the opened one plus the new one.
            File.WriteAllText(script, "CmdExtractChromatogram(null, null); Query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram); Console.WriteLine(\"Chromatograms: \" + ExecuteQuery().Length);\n");
            // Method folder shipped under the test output directory.
            string method = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Methods", "1.0.0.0", "Default.m");

            Process process = RunHeadless(method, data, script);
            string output = Finish(process);

            // The output is the failure message, so a failing run shows what the runner printed.
            Assert.True(process.ExitCode == 0, output);
            Assert.Contains("Chromatograms: 2", output);
            // Results are saved inside the data folder itself.
            Assert.True(File.Exists(Path.Combine(data, "Results", "Qual", "Version3", "QualResult.bin")), output);
        }

        [Fact]
        public void HeadlessRunnerReportsAMissingDataFolderAndFails()
        {
            string missing = Path.Combine(m_root, "Missing.d");

            // Only a data folder path is given, and it does not exist; the runner must exit with 1
            // and name the path.
            Process process = RunHeadless(missing);
            string output = Finish(process);

            Assert.Equal(1, process.ExitCode);
            Assert.Contains("ERROR", output);
            Assert.Contains(missing, output);
        }

        [Fact]
        public void HeadlessRunnerPrintsTheCompileErrorsOfAScriptAndFails()
        {
            string script = Path.Combine(m_root, "typo.txt");
            File.WriteAllText(script, "int n = NoSuchName + 1;\n");

            // Data folder and script without a method.
            Process process = RunHeadless(WriteDataFolder("Typo.d"), script);
            string output = Finish(process);

            Assert.Equal(1, process.ExitCode);
            // Matches a compiler diagnostic of the form "(line,column) CS0103: …NoSuchName";
            // CS0103 is the C# error for a name that does not exist in the current context.
            Assert.Matches(@"\(\d+,\d+\) CS0103: .*NoSuchName", output);
        }
    }
}
