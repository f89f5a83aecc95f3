using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // The method settings pane (021's Application Settings, 012's settings editor): the sections
    // its Method Items menu shows, as the window shows them (the section highlighted for the
    // settings editor, the editor updated with its action).
    public class SettingsSectionsTests : IDisposable
    {
        private readonly string m_root;

        public SettingsSectionsTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "SettingsSectionsTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // MS scans every 0.01 min over 3 min: a constant background of 100 at m/z 150.0 and the
        // (M+H)+ ion of morphine (286.1438) as a Gaussian at 1.5 min; product ion scans of 286.1438
        // around the apex.
        private string WriteMsMsFolder(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = QTOF\nStorage = Centroid\n");
            for (int i = 0; i <= 300; i++)
            {
                double t = i * 0.01;
                double y = 100000 * Math.Exp(-0.5 * Math.Pow((t - 1.5) / 0.03, 2));
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.0 100\n286.1438 {1}\n", t, y + 1);
                if (i % 2 == 1 && t > 1.4 && t < 1.6)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=2 Polarity=+ Precursor=286.1438 CE=20 Charge=1\n201.0910 {1}\n", t + 0.001, y * 0.6 + 10);
                }
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            return folder;
        }

        private static AppManager Start()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdLoadSettingsDataItems(app));
            return app;
        }

        // Method Items > the section: highlighted for the settings editor, the editor shows it
        // (the window's updates while it does go to whileShown).
        private static SettingsEditor Show(AppManager app, string sectionKey, UpdatedDataItemsEventHandler whileShown = null)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            IDataItem section = Array.Find(app.QueryForDataItems(query), i => i.DataObj is SettingsEditorItem && ((SettingsEditorItem)i.DataObj).SettingsEditorKey == sectionKey);
            ActionItemCollection shown = (ActionItemCollection)app.Invoke(new CmdHighlightDataItem(app, section.ItemID, QualAppUIComponents.SettingsEditor));
            SettingsEditor editor = new SettingsEditor();
            app.UpdatedDataItems += whileShown;
            for (int i = 0; i < shown.Count; i++)
            {
                IDataActionItem action = shown.ActionItem(i) as IDataActionItem;
                if (action != null && action.DataItem.ItemID == section.ItemID)
                {
                    editor.UpdateItem(action, false);
                }
            }
            return editor;
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Find by Auto MS/MS: the section shows the method's Background (the default method's,
        // MS/MS, one of the box's two choices; it threw on NoBackground), and its MS choice reaches
        // the algorithm as the MS background it subtracts: the compound's MS spectrum loses the
        // constant 150.0 that the background spectrum (extracted after the peak) holds.
        [Fact]
        public void TheAutoMsMsSectionsMsBackgroundChoiceSubtractsTheBackgroundSpectrumInTheRun()
        {
            AppManager app = Start();
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { WriteMsMsFolder("Auto.d") }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            using (SettingsEditor editor = Show(app, "Method_FindByAutoMSMS"))
            {
                AutoMSMSExtractResultsControl extraction = Find<AutoMSMSExtractResultsControl>(editor);
                ComboBox background = WindowDriver.Field<ComboBox>(extraction, "m_CmbBackground");
                Assert.Equal("MSMS", background.Text);

                background.SelectedIndex = background.Items.IndexOf("MS");

                PSetFindCpdsAutoMsMs current = (PSetFindCpdsAutoMsMs)((IParamControl)extraction).ParameterSets[0].CurrentPSet;
                Assert.Equal(BackgroundSourceType.UseMsBackground, current.BackgroundSource);
                app.Invoke(new CmdSetParameters(app, new IParameterSet[] { current }));
            }
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Chromatogram);
            IDataItem tic = app.QueryForDataItems(query)[0];
            RangeCollection afterThePeak = new RangeCollection();
            afterThePeak.Add(new MinMaxRange(2.6, 2.8));
            app.Invoke(new CmdExtractSpectrum(app, afterThePeak, ExtractedSpectrumDestination.MoveToBackGroundSpectra, tic.ItemID, new int[] { tic.DataSourceID }, SpecType.MassSpectrum));

            app.Invoke(new CmdFindCompounds(app, AppOperations.ExtractCompoundsAutoMSMS, null, null));

            query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Compound);
            IDataItem compound = Assert.Single(app.QueryForDataItems(query));
            IMassSpectrum ms = null;
            foreach (DataItem child in app.DataHeirarchy.GetChildDataItems(compound.ItemID))
            {
                IMassSpectrum spectrum = child.InnerDataObject as IMassSpectrum;
                if (spectrum != null && spectrum.Description.MSDetails.MSStage == 1)
                {
                    ms = spectrum;
                }
            }
            IFXArrayStore store = (IFXArrayStore)ms.XYStore;
            Assert.True(store.GetY(store.IndexAtX(286.1438)) > 1000);
            Assert.Equal(0.0, store.GetY(store.IndexAtX(150.0)), 3);
        }

        // Worklist Report: the section shows the method's printer, the box's default printer, as
        // it is: nothing changes the method's settings while the pane shows them (the change's
        // update reached the window while it walked its list of the pane's updates, "Collection
        // was modified"); the printer box lies within its group, the groups within the section.
        [Fact]
        public void TheWorklistReportSectionShowsTheMethodsPrinterWithoutChangingTheSettings()
        {
            AppManager app = Start();
            int updates = 0;

            using (SettingsEditor editor = Show(app, "Method_WorklistReport", delegate { updates++; }))
            {
                PrintQualReportOptionsUI report = Find<PrintQualReportOptionsUI>(editor);
                ComboBox printers = WindowDriver.Field<ComboBox>(report, "m_ComboPrinters");
                Assert.Equal("Default Printer", printers.Text);
                Assert.InRange(printers.Bottom, 0, WindowDriver.Field<GroupBox>(report, "m_GrpBoxPrintRpt").Height);
                Assert.InRange(WindowDriver.Field<GroupBox>(report, "m_GrpBoxSaveRpt").Bottom, 0, report.Height);
            }
            Assert.Equal(0, updates);
        }

        // The deconvolution sections' panels keep what the user picks: Deconvolute (Maximum
        // Entropy)'s charge carrier "(Proton Loss)", the list's own text (the panel matched fixed
        // names and ignored it), and the time ranges' grid, editable again when Reset brings back
        // the ranges the user had switched off (it stayed disabled).
        [Fact]
        public void TheDeconvolutionPanelsTakeTheProtonLossCarrierAndReenableTheTimeRangesOnReset()
        {
            PSetDeconvolution deconvolution = new PSetDeconvolution();
            using (DeconvolutionControl panel = new DeconvolutionControl())
            {
                ((IParamControl)panel).ParameterSets = new[] { new PSetReferences(new PSetDeconvolution(), deconvolution) };
                WindowDriver.Field<ComboBox>(panel, "m_ComboIonSpecies").SelectedItem = "(Proton Loss)";
            }
            Assert.Equal(new SpeciesDefinition(1, 1, -1, "H", true), deconvolution.IonSpecies[0]);

            PSetTimeRangeCollection original = new PSetTimeRangeCollection();
            original.UseRanges = true;
            original.Ranges.Add(new MinMaxRange(1.0, 2.0));
            using (DeconvTimeRangesControl panel = new DeconvTimeRangesControl())
            {
                ((IParamControl)panel).ParameterSets = new[] { new PSetReferences(original, original.Clone()), new PSetReferences(new PSetExtractChrom(), new PSetExtractChrom()) };
                WindowDriver.Field<CheckBox>(panel, "m_checkBoxUseRanges").Checked = false;
                ((IParamControl)panel).Reset();

                Assert.True(WindowDriver.Field<CheckBox>(panel, "m_checkBoxUseRanges").Checked);
                Assert.True(WindowDriver.Field<DataGridView>(panel, "m_GridRanges").Enabled);
            }
        }
    }
}
