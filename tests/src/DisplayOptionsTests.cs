using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The main window's spectrum pane: its toolbar's Display Properties and its right-click
    // Export Window (021 on 027's dialogs and 026's commands).
    public class DisplayOptionsTests : IDisposable
    {
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "DisplayOptionsTests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(m_root))
            {
                Directory.Delete(m_root, true);
            }
        }

        private static AppManager Initialize()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            return app;
        }

        // Display Properties (DynamicConfigurationPopupMenuItems_Click) edits the program settings
        // of SpectrumDisplayOptions in their dialog. OK refused ("Unknown") even unchanged: the
        // peak label sets were copied as plain parameter sets, so the Peak Labels panel took none
        // (nor did the panels after it), and their secondary label, retention time as the
        // program's feature configuration sets it, was not among the label choices.
        [Fact]
        public void SpectrumDisplayOptionsOkKeepsAChangedPeakLabel()
        {
            AppManager app = Initialize();
            app.Invoke(new CmdLoadSettingsDataItems(app));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            IDataItem node = Array.Find(app.QueryForDataItems(query), delegate(IDataItem item)
            {
                ISettingsEditorItem editor = item.DataObj as ISettingsEditorItem;
                return editor != null && editor.SettingsEditorKey == "SpectrumDisplayOptions";
            });
            ISettingsEditorItem settings = (ISettingsEditorItem)node.DataObj;
            string height = MsPeak.PeakAttributeDefs.DisplayName(ResultAttribute.Height, StringCasing.TitleCase);

            List<string> messages = null;
            Exception failure = null;
            using (UIHostDialog dialog = new UIHostDialog(settings, string.Empty))
            using (Timer driver = new Timer { Interval = 100 })
            {
                dialog.ShowButtons = settings.ShowButtons;
                driver.Tick += delegate
                {
                    driver.Stop();
                    try
                    {
                        Control labels = WindowDriver.Field<TabControl>(dialog, "m_tabsControl").TabPages[1].Controls[0];
                        WindowDriver.Field<ComboBox>(labels, "m_cmbBoxPrimaryPeakLabel").SelectedItem = height;
                        messages = WindowDriver.Dialogs(dialog, delegate { WindowDriver.Field<Button>(dialog, "m_buttonOK").PerformClick(); });
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    if (dialog.Visible && dialog.DialogResult == DialogResult.None)
                    {
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                };
                driver.Start();
                DialogResult result = dialog.ShowDialog();

                Assert.Null(failure);
                Assert.Empty(messages);
                Assert.Equal(DialogResult.OK, result);
                PSetReferences labelSets = Array.Find(dialog.ParameterSets, r => r.CurrentPSet is PSetMsPeakLabel);
                Assert.Equal(ResultAttribute.Height, ((PSetMsPeakLabel)labelSets.CurrentPSet).PrimaryPeakLabel);
            }
        }

        // Deconvolution Results > Display Properties (DeconSpectraDisplayOptions): a plot line setting
        // chosen, OK applies it and closes. OK refused ("Secondary peak label: NoneResultAttribute is
        // not one of the allowed choices"): the program settings reset that label to a value of its
        // own, not None; and the Plot Lines list was empty, its line preference not restricted to
        // its choices (the panel lists them only then).
        [Fact]
        public void DeconvolutedSpectrumDisplayOptionsOkAppliesAChosenPlotLineSetting()
        {
            AppManager app = Initialize();
            app.Invoke(new CmdLoadSettingsDataItems(app));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            IDataItem node = Array.Find(app.QueryForDataItems(query), delegate(IDataItem item)
            {
                ISettingsEditorItem editor = item.DataObj as ISettingsEditorItem;
                return editor != null && editor.SettingsEditorKey == "DeconSpectraDisplayOptions";
            });
            ISettingsEditorItem settings = (ISettingsEditorItem)node.DataObj;

            List<string> messages = null;
            List<string> lines = null;
            Exception failure = null;
            using (UIHostDialog dialog = new UIHostDialog(settings, string.Empty))
            using (Timer driver = new Timer { Interval = 100 })
            {
                dialog.ShowButtons = settings.ShowButtons;
                driver.Tick += delegate
                {
                    driver.Stop();
                    try
                    {
                        Control panel = WindowDriver.Field<TabControl>(dialog, "m_tabsControl").TabPages[0].Controls[0];
                        ComboBox plotLines = WindowDriver.Field<ComboBox>(panel, "m_ComboPlotLines");
                        lines = plotLines.Items.Cast<string>().ToList();
                        plotLines.SelectedIndex = lines.Count - 1;
                        messages = WindowDriver.Dialogs(dialog, delegate { WindowDriver.Field<Button>(dialog, "m_buttonOK").PerformClick(); });
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    if (dialog.Visible && dialog.DialogResult == DialogResult.None)
                    {
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                };
                driver.Start();
                DialogResult result = dialog.ShowDialog();

                Assert.Null(failure);
                Assert.Equal(3, lines.Count);
                Assert.Empty(messages);
                Assert.Equal(DialogResult.OK, result);
                PSetReferences lineSets = Array.Find(dialog.ParameterSets, r => r.CurrentPSet is PSetLineDefinitions);
                Assert.Equal(LinePreference.BGRW, ((PSetLineDefinitions)lineSets.CurrentPSet).DeconvolutedMsLinePreference);
            }
        }

        /// <summary>The controls under parent that cover a sibling, and the labels, check boxes and radio buttons whose text is blank or cut.</summary>
        private static List<string> LayoutFaults(Control parent)
        {
            List<string> faults = new List<string>();
            List<Control> shown = parent.Controls.Cast<Control>().Where(c => c.Visible).ToList();
            for (int i = 0; i < shown.Count; i++)
            {
                for (int j = i + 1; j < shown.Count; j++)
                {
                    // A group box behind a control (later in the z-order) frames it.
                    bool framed = shown[j] is GroupBox && shown[j].Bounds.Contains(shown[i].Bounds);
                    if (shown[i].Bounds.IntersectsWith(shown[j].Bounds) && !framed)
                    {
                        faults.Add(shown[i].Name + " covers " + shown[j].Name);
                    }
                }
                // A check box or radio button draws its text after its 13-pixel box (Mono gives their
                // preferred size as their size).
                if ((shown[i] is Label || shown[i] is CheckBox || shown[i] is RadioButton) && (string.IsNullOrEmpty(shown[i].Text) ||
                    (shown[i] is Label ? shown[i].PreferredSize.Width : TextRenderer.MeasureText(shown[i].Text, shown[i].Font).Width + 13) > shown[i].Width))
                {
                    faults.Add(shown[i].Name + " cuts \"" + shown[i].Text + "\"");
                }
                if (shown[i] is GroupBox || shown[i] is Panel || shown[i] is TabControl || shown[i] is UserControl)
                {
                    faults.AddRange(LayoutFaults(shown[i]));
                }
            }
            return faults;
        }

        // Spectrum Display Options (Spectra), Compound Correlation (both tabs), the method's Results
        // section and Integrate (MS)'s Results tab as their dialogs show them: no control covers
        // another, no text is cut. "Da (middle)" covered "RT" (Normalization), the spectra panel's
        // "Show expanded title", the Results section's radio buttons (also blank: the first commit
        // marks find compounds' results FindCompounds, the panel names AutoPeakProcess) and
        // "Delete previous results" were cut.
        [Fact]
        public void TheDisplayAndResultsDialogsShowEveryLabelBesideItsBoxInFull()
        {
            AppManager app = Initialize();
            app.Invoke(new CmdLoadSettingsDataItems(app));
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            IDataItem[] sections = app.QueryForDataItems(query);
            List<string> faults = new List<string>();
            foreach (KeyValuePair<string, int[]> dialogTabs in new Dictionary<string, int[]> {
                { "SpectrumDisplayOptions", new[] { 0 } }, { "CpdCorrelation", new[] { 0, 1 } },
                { "Method_HighlightResults", new int[0] }, { "Method_IntegrateMS", new[] { 2 } } })
            {
                ISettingsEditorItem settings = (ISettingsEditorItem)Array.Find(sections, delegate(IDataItem item)
                {
                    ISettingsEditorItem editor = item.DataObj as ISettingsEditorItem;
                    return editor != null && editor.SettingsEditorKey == dialogTabs.Key;
                }).DataObj;
                using (UIHostDialog dialog = new UIHostDialog(settings, string.Empty))
                {
                    dialog.Show();
                    TabControl tabs = WindowDriver.Field<TabControl>(dialog, "m_tabsControl");
                    foreach (int tab in dialogTabs.Value)
                    {
                        tabs.SelectedIndex = tab;
                        Application.DoEvents();
                        faults.AddRange(LayoutFaults(tabs.TabPages[tab]).Select(f => dialogTabs.Key + ": " + f));
                    }
                    if (dialogTabs.Value.Length == 0)
                    {
                        Application.DoEvents();
                        faults.AddRange(LayoutFaults(dialog).Select(f => dialogTabs.Key + ": " + f));
                    }
                    dialog.Close();
                }
            }
            Assert.Equal(string.Empty, string.Join("; ", faults));
        }

        // The window shows its progress window while a command reports progress and hands it every
        // report; the spectrum plot's Export Window (CmdPlotWindowExport) wrote its report and left
        // the window up at 100 %, as no report of the report generator ended the task.
        [Fact]
        public void TheProgressWindowClosesWhenTheSpectrumPlotsExportWindowHasWrittenItsReport()
        {
            AppManager app = OpenRun1();
            // As WindowExport_Plot sets the plot export settings for the spectrum pane.
            IPSetReportCommand export = (IPSetReportCommand)app.GetParameterSet(QualAppSettingsMethod.ParamKeyASPlotExportCommand).Clone();
            export.SelectedContents = ReportContents.PrintSpecData;
            export.UseBlockingCall = false;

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

                app.Invoke(new CmdPlotWindowExport(app, export, null));

                Assert.True(reports > 0);
                Assert.True(File.Exists(Path.Combine(m_root, "run1.CSV")));
                Assert.False(progress.Visible);
            }
        }

        // The chromatogram pane's Export Window, type Text with the TAB delimiter in the Export
        // Graphics dialog: the TIC the pane shows goes as its title, its axis titles and its points,
        // one line each, to run1.TXT beside the data file. The report generator wrote its report
        // (report.xml and a PDF) whatever type the dialog asked for.
        [Fact]
        public void TheChromatogramPlotsExportWindowAsTextWritesThePlottedPoints()
        {
            AppManager app = OpenRun1();
            IPSetReportCommand export = (IPSetReportCommand)app.GetParameterSet(QualAppSettingsMethod.ParamKeyASPlotExportCommand).Clone();
            export.SelectedContents = ReportContents.PrintChromatogram;
            export.SelectedDestination = ReportDestination.Text;
            export.Delimiter = "\t";

            app.Invoke(new CmdPlotWindowExport(app, export, null));

            string[] lines = File.ReadAllLines(Path.Combine(m_root, "run1.TXT"));
            Assert.Equal(2 + 21, lines.Length);
            Assert.Equal("Acquisition Time (min)\tCounts (counts)", lines[1]);
            Assert.Equal("1\t10100", lines[2 + 10]);
            Assert.Empty(Directory.GetFiles(m_root, "report.xml", SearchOption.AllDirectories));
        }

        // The chromatogram pane's Export Window, type ASTM: the TIC goes as a netCDF classic file in
        // the ANDI chromatography layout (its ordinate values over point_number) to run1.cdf in the
        // autogenerated folder run1_XIC beside the data file. ASTM and CDF wrote only the report.
        [Fact]
        public void TheChromatogramPlotsExportWindowAsAstmWritesTheTicAsNetCdf()
        {
            AppManager app = OpenRun1();
            IPSetReportCommand export = (IPSetReportCommand)app.GetParameterSet(QualAppSettingsMethod.ParamKeyASPlotExportCommand).Clone();
            export.SelectedContents = ReportContents.PrintChromatogram;
            export.SelectedDestination = ReportDestination.ASTM;

            app.Invoke(new CmdPlotWindowExport(app, export, null));

            byte[] cdf = File.ReadAllBytes(Path.Combine(m_root, "run1_XIC", "run1.cdf"));
            Assert.Equal("CDF\x01", Encoding.ASCII.GetString(cdf, 0, 4));
            Assert.Equal(21, NetCdfInt(cdf, "point_number"));
            float[] ordinates = Enumerable.Range(0, 21).Select(i => BitConverter.ToSingle(BigEndian(cdf, cdf.Length - 4 * (21 - i), 4), 0)).ToArray();
            Assert.Equal(10100f, ordinates[10]);
            Assert.Equal(20100f, ordinates.Max());
        }

        // The spectrum pane's Export Window, type CDF: the spectrum extracted from the TIC at 1 min
        // goes as an ANDI mass spectrum (one scan; its mass_values and intensity_values, the last
        // variables of the file) to run1.cdf in the autogenerated folder.
        [Fact]
        public void TheSpectrumPlotsExportWindowAsCdfWritesTheSpectrumAsNetCdf()
        {
            AppManager app = OpenRun1WithSpectrumAt1Min();
            IPSetReportCommand export = (IPSetReportCommand)app.GetParameterSet(QualAppSettingsMethod.ParamKeyASPlotExportCommand).Clone();
            export.SelectedContents = ReportContents.PrintSpecData;
            export.SelectedDestination = ReportDestination.CDF;

            app.Invoke(new CmdPlotWindowExport(app, export, null));

            byte[] cdf = File.ReadAllBytes(Directory.GetFiles(m_root, "*.cdf", SearchOption.AllDirectories).Single());
            Assert.Equal("CDF\x01", Encoding.ASCII.GetString(cdf, 0, 4));
            Assert.Equal(1, NetCdfInt(cdf, "point_number"));
            Assert.Equal(300.2, BitConverter.ToDouble(BigEndian(cdf, cdf.Length - 12, 8), 0));
            Assert.Equal(10100f, BitConverter.ToSingle(BigEndian(cdf, cdf.Length - 4, 4), 0));
        }

        // The number a netCDF classic header holds after a name (padded to 4 bytes): a dimension's length.
        private static int NetCdfInt(byte[] cdf, string name)
        {
            return BitConverter.ToInt32(BigEndian(cdf, Encoding.ASCII.GetString(cdf).IndexOf(name) + (name.Length + 3) / 4 * 4, 4), 0);
        }

        private static byte[] BigEndian(byte[] bytes, int at, int length)
        {
            return bytes.Skip(at).Take(length).Reverse().ToArray();
        }

        // The spectrum pane's Export Window as mgf, autogenerated: the spectrum extracted from the TIC
        // as a block of File > Export's MGF writer (its peaks' lines; no precursor, no PEPMASS), in
        // the data file's report folder. The type wrote the report only.
        [Fact]
        public void TheSpectrumPlotsExportWindowAsMgfWritesTheSpectrumAsAnMgfBlock()
        {
            AppManager app = OpenRun1WithSpectrumAt1Min();
            IPSetReportCommand export = (IPSetReportCommand)app.GetParameterSet(QualAppSettingsMethod.ParamKeyASPlotExportCommand).Clone();
            export.SelectedContents = ReportContents.PrintSpecData;
            export.SelectedDestination = ReportDestination.mgf;
            export.UseDefaultFilename = true;

            app.Invoke(new CmdPlotWindowExport(app, export, null));

            Assert.Equal(new[] { "BEGIN IONS", "TITLE=run1.d at 1 mins ", "RTINSECONDS=60", "300.2\t10100", "END IONS" },
                File.ReadAllLines(Path.Combine(m_root, "run1_Spectrum", "run1.mgf")));
        }

        // The same as ASCII mzML into the folder specified: the export program's mzML writer lists
        // the spectrum (its m/z array) in run1.mzml there.
        [Fact]
        public void TheSpectrumPlotsExportWindowAsAsciiMzmlListsTheSpectrumInTheFolder()
        {
            AppManager app = OpenRun1WithSpectrumAt1Min();
            IPSetReportCommand export = (IPSetReportCommand)app.GetParameterSet(QualAppSettingsMethod.ParamKeyASPlotExportCommand).Clone();
            export.SelectedContents = ReportContents.PrintSpecData;
            export.SelectedDestination = ReportDestination.ASCIIMzML;
            export.UseDefaultFilename = false;
            export.DestinationPath = Path.Combine(m_root, "out");

            app.Invoke(new CmdPlotWindowExport(app, export, null));

            System.Xml.XmlDocument mzML = new System.Xml.XmlDocument();
            mzML.Load(Path.Combine(m_root, "out", "run1.mzml"));
            System.Xml.XmlNamespaceManager ns = new System.Xml.XmlNamespaceManager(mzML.NameTable);
            ns.AddNamespace("m", "http://psi.hupo.org/ms/mzml");
            System.Xml.XmlNode spectrum = Assert.Single(mzML.SelectNodes("//m:spectrumList/m:spectrum", ns).Cast<System.Xml.XmlNode>());
            Assert.Equal(new double[] { 300.2 }, ExportTests.Decode(spectrum.SelectSingleNode("m:binaryDataArrayList/m:binaryDataArray/m:binary", ns).InnerText, 8, false));
        }

        private AppManager OpenRun1WithSpectrumAt1Min()
        {
            AppManager app = OpenRun1();
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Chromatogram);
            RangeCollection range = new RangeCollection();
            range.Add(new MinMaxRange(1.0, 1.0));
            app.Invoke(new CmdExtractSpectrum(app, range, ExtractedSpectrumDestination.ExtractToTemporary, app.QueryForDataItems(query)[0].ItemID, null, SpecType.MassSpectrum));
            return app;
        }

        // run1.d: MS scans every 0.1 min over 2 min, m/z 300.2 rising by 1000 counts a scan.
        private AppManager OpenRun1()
        {
            string folder = Path.Combine(m_root, "run1.d");
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder scans = new StringBuilder("Instrument = TOF\nStorage = Centroid\n");
            for (int i = 0; i <= 20; i++)
            {
                scans.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n300.2 {1}\n", i * 0.1, 100 + 1000 * i);
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), scans.ToString());
            AppManager app = Initialize();
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            return app;
        }
    }
}
