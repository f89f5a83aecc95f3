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
    // The main window's chromatogram jobs (021): an EIC from the Extract Chromatograms dialog, and
    // the spectrum over a range selected in the chromatogram pane, as the Chromatograms menu asks
    // for it.
    public class ChromatogramWindowTests : IDisposable
    {
        private readonly string m_root;

        public ChromatogramWindowTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "ChromatogramWindowTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        // MS scans every 0.02 min over 3 min: m/z 150.05 at 200 counts throughout, m/z 195.0877
        // peaking at 50000 counts at 1.5 min.
        private AppManager OpenDataFile()
        {
            string folder = Path.Combine(m_root, "Chrom.d");
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            StringBuilder sb = new StringBuilder("Instrument = QTOF\nStorage = Centroid\n");
            for (int i = 0; i <= 150; i++)
            {
                double t = i * 0.02;
                double y = 50000 * Math.Exp(-Math.Pow((t - 1.5) / 0.08, 2));
                sb.AppendFormat(CultureInfo.InvariantCulture, "Scan RT={0} Level=1 Polarity=+\n150.05 200\n195.0877 {1}\n", t, y);
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());

            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            return app;
        }

        private static List<DataItem> Items(AppManager app, ItemType type)
        {
            return app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(item => item.ItemType == type);
        }

        // The dialog edits a copy of the program's last extraction settings (ExtractChrom_Click);
        // shown with the extracted ion chromatogram chosen from its type list.
        private static ExtractChromFromAnalysisDlg ShowEicDialog(AppManager app, out PSetReferences[] psets)
        {
            PSetExtractChrom settings = (PSetExtractChrom)app[QualInMemoryMethod.ParamKeyExtractChromatogram];
            PSetExcludeMass exclusion = (PSetExcludeMass)app[QualDAMethod.ParamKeyMassExclusionRange];
            psets = new PSetReferences[2];
            psets[0].OriginalPSet = settings;
            psets[0].CurrentPSet = (PSetExtractChrom)settings.Clone();
            psets[1].OriginalPSet = exclusion;
            psets[1].CurrentPSet = (PSetExcludeMass)exclusion.Clone();

            ExtractChromFromAnalysisDlg dialog = new ExtractChromFromAnalysisDlg();
            dialog.AnalysisFiles = new IDataItem[] { Items(app, ItemType.Analysis)[0] };
            dialog.ParaSets = psets;
            dialog.Show();
            Application.DoEvents();
            ComboBox type = (ComboBox)dialog.Controls.Find("m_ComboChromType", true)[0];
            type.SelectedItem = BaseUtilities.GetEnumString(ChromType.EIC, DataValueType.Default, StringType.Chemstation, StringCasing.TitleCase, true);
            Assert.NotNull(type.SelectedItem);
            return dialog;
        }

        // Its OK hands the settings to the extract command.
        [Fact]
        public void TheExtractChromatogramsDialogExtractsTheEicOfTheTypedMz()
        {
            AppManager app = OpenDataFile();
            DataItem analysis = Items(app, ItemType.Analysis)[0];
            PSetReferences[] psets;

            using (ExtractChromFromAnalysisDlg dialog = ShowEicDialog(app, out psets))
            {
                // The m/z goes in its box.
                dialog.Controls.Find(PSetExtractChrom.KeyIncludeMassRanges, true)[0].Text = "195.0877";
                dialog.ValidateChildren();
                ((Button)dialog.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }

            app.Invoke(new CmdExtractChromatogram(app, new int[] { analysis.ItemID }, (PSetExtractChrom)psets[0].CurrentPSet));

            DataItem eic = Items(app, ItemType.Chromatogram).Find(item => ((IChromatogram)item.InnerDataObject).Description.ChromType == ChromType.EIC);
            IFXArrayStore store = (IFXArrayStore)((IChromatogram)eic.InnerDataObject).XYStore;
            // The ion's abundances alone: nothing at the start (where the TIC holds m/z 150.05), the
            // peak at 1.5 min.
            Assert.InRange(store.GetY(0), 0.0, 1.0);
            Assert.InRange(store.GetY(75), 49999.0, 50001.0);
        }

        // OK with no m/z for the extracted ion chromatogram: the dialog stays open and its box
        // says why.
        [Fact]
        public void TheExtractChromatogramsDialogAsksForTheMzOfAnEic()
        {
            AppManager app = OpenDataFile();
            PSetReferences[] psets;

            using (ExtractChromFromAnalysisDlg dialog = ShowEicDialog(app, out psets))
            {
                List<string> messages = WindowDriver.Dialogs(dialog, delegate { ((Button)dialog.AcceptButton).PerformClick(); });

                Assert.Equal(new[] { "An extracted ion chromatogram needs m/z values." }, messages);
                Assert.Equal(DialogResult.None, dialog.DialogResult);
            }
        }

        // The dialog's m/z box in the ppm expansion mode: the typed m/z takes the set's ppm width
        // (20 ppm each side), so an ion 0.3 ppm off it is inside.
        [Fact]
        public void ATypedMzTakesTheSetsPpmWidth()
        {
            PSetExtractChrom original = new PSetExtractChrom();
            original.SingleMzExpansionMode = SingleMzExpansionMode.PPM;
            original.SinglePpmWidth = 20;
            PSetExtractChrom current = (PSetExtractChrom)original.Clone();
            using (MSChromControl control = new MSChromControl())
            {
                ((IParamControl)control).ParameterSets = new PSetReferences[] { new PSetReferences(original, current) };
                TextBox masses = (TextBox)control.Controls.Find(PSetExtractChrom.KeyIncludeMassRanges, true)[0];
                masses.Text = "195.0877";
                typeof(PlainParamPanel).GetMethod("OnTextValidating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(control, new object[] { masses, new System.ComponentModel.CancelEventArgs() });

                IRange range = (IRange)Assert.Single(current.IncludeMassRanges);
                Assert.InRange(195.08765, range.Min, range.Max);
                Assert.InRange(range.Max - range.Min, 195.0877 * 39e-6, 195.0877 * 41e-6);
            }
        }

        // Where the list separator is a semicolon (German: "100-200;300"), the m/z box shows the set's
        // ranges with that separator, so the box read again keeps them (joined by a comma, they were
        // read as one range of 100 to 200.3).
        [Fact]
        public void TheMzBoxKeepsItsRangesWhereTheListSeparatorIsASemicolon()
        {
            PSetExtractChrom original = new PSetExtractChrom();
            PSetExtractChrom current = (PSetExtractChrom)original.Clone();
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (MSChromControl control = new MSChromControl())
                {
                    ((IParamControl)control).ParameterSets = new PSetReferences[] { new PSetReferences(original, current) };
                    TextBox masses = (TextBox)control.Controls.Find(PSetExtractChrom.KeyIncludeMassRanges, true)[0];
                    masses.Text = "100-200;300";
                    for (int leave = 0; leave < 2; leave++)
                    {
                        typeof(PlainParamPanel).GetMethod("OnTextValidating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(control, new object[] { masses, new System.ComponentModel.CancelEventArgs() });
                    }

                    Assert.Equal(2, current.IncludeMassRanges.Count);
                    Assert.Equal(200.0, current.IncludeMassRanges[0].Max);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // Extract Highlighted Chromatograms From Files (ExtractChromFromFiles_Click) extracts the
        // highlighted chromatogram's definition from each open file.
        [Fact]
        public void TheHighlightedEicIsExtractedFromTheOtherOpenFileToo()
        {
            AppManager app = OpenDataFile();
            string other = Path.Combine(m_root, "Other.d");
            Directory.CreateDirectory(Path.Combine(other, "AcqData"));
            File.Copy(Path.Combine(m_root, "Chrom.d", "AcqData", "MSScan.txt"), Path.Combine(other, "AcqData", "MSScan.txt"));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { other }, AnalysisMethodLoadOptions.LoadMethodOnly, false, false));
            PSetExtractChrom eic = new PSetExtractChrom();
            eic.ChromatogramType = ChromType.EIC;
            eic.IncludeMassRanges.Add(new MinMaxRange(195.0877, 195.0877));
            app.Invoke(new CmdExtractChromatogram(app, new int[] { Items(app, ItemType.Analysis)[0].DataSourceID }, eic));

            app.Invoke(new CmdExtractSelectedChromFromFiles(app, null));

            List<DataItem> eics = Items(app, ItemType.Chromatogram).FindAll(item => ((IChromatogram)item.InnerDataObject).Description.ChromType == ChromType.EIC);
            DataItem otherEic = eics.Find(item => item.DataSourceID != eics[0].DataSourceID);
            Assert.NotNull(otherEic);
            IFXArrayStore store = (IFXArrayStore)((IChromatogram)otherEic.InnerDataObject).XYStore;
            Assert.InRange(store.GetY(75), 49999.0, 50001.0);
        }

        // With two files open, Extract User Defined Chroms and From Files ask which files in the
        // select analysis dialog, whose button then says Extract.
        [Fact]
        public void TheFilesDialogOfTheUserDefinedExtractionOffersExtract()
        {
            using (SelectAnalysisDialog dialog = new SelectAnalysisDialog())
            {
                dialog.TargetDialog = SelectAnalysisTarget.ExtractUserDefinedChr;
                Assert.Equal("Extract...", dialog.Controls.Find("m_Btn", true)[0].Text);
            }
        }

        /// <summary>The settings section of the text annotation dialog, as loaded by the application.</summary>
        static ISettingsEditorItem TextAnnotationSettings(AppManager app)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.Equal, ItemType.Section);
            IDataItem settings = Array.Find(app.QueryForDataItems(query), delegate(IDataItem item)
            {
                ISettingsEditorItem editor = item.DataObj as ISettingsEditorItem;
                return editor != null && editor.SettingsEditorKey == "TextAnnotationSettings";
            });
            return (ISettingsEditorItem)settings.DataObj;
        }

        // Add Text Annotation (AddAnnotation) edits the new annotation in the dialog of the text
        // annotation settings: its panels (Text, Position) one tab each.
        [Fact]
        public void TheTextAnnotationDialogShowsItsTextAndPositionPanels()
        {
            AppManager app = OpenDataFile();
            app.Invoke(new CmdLoadSettingsDataItems(app));
            TextAnnotation annotation = new TextAnnotation();

            using (GenericHostDialog dialog = new GenericHostDialog(TextAnnotationSettings(app), string.Empty,
                annotation, (IAnnotation)annotation.Clone(), DataUnit.Minutes, ImageFileType.png, string.Empty))
            {
                TabControl tabs = (TabControl)dialog.Controls.Find("m_tabsControl", true)[0];
                Assert.Equal(new string[] { "Text", "Position" }, new string[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text });
                Assert.IsType<TextAnnotationPropertiesControl>(tabs.TabPages[0].Controls[0]);
                Assert.IsType<AnnotationTypeControl>(tabs.TabPages[1].Controls[0]);
            }
        }

        // The Text panel of that dialog refuses a font size of 0, as its warning says (greater than
        // 0): the annotation keeps its size (a size of 0 made the text's font throw when drawn).
        [Fact]
        public void TheTextAnnotationDialogRefusesAFontSizeOfZero()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdLoadSettingsDataItems(app));
            TextAnnotation annotation = new TextAnnotation();
            float size = annotation.FontSize;

            using (GenericHostDialog dialog = new GenericHostDialog(TextAnnotationSettings(app), string.Empty,
                annotation, (IAnnotation)annotation.Clone(), DataUnit.Minutes, ImageFileType.png, string.Empty))
            {
                Control text = ((TabControl)dialog.Controls.Find("m_tabsControl", true)[0]).TabPages[0].Controls[0];
                ComboBox box = WindowDriver.Field<ComboBox>(text, "cmbFontSize");
                box.Text = "0";
                System.ComponentModel.CancelEventArgs leave = new System.ComponentModel.CancelEventArgs();
                text.GetType().GetMethod("cmbFontSize_Validating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(text, new object[] { box, leave });

                Assert.Equal(size, annotation.FontSize);
                Assert.True(leave.Cancel);
            }
        }

        // OK with the text left blank: the Text panel's error keeps the dialog open, though the
        // Position panel after it has none.
        [Fact]
        public void TheTextAnnotationDialogStaysOpenOnABlankText()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdLoadSettingsDataItems(app));
            TextAnnotation annotation = new TextAnnotation();

            using (GenericHostDialog dialog = new GenericHostDialog(TextAnnotationSettings(app), string.Empty,
                annotation, (IAnnotation)annotation.Clone(), DataUnit.Minutes, ImageFileType.png, string.Empty))
            {
                Button ok = (Button)dialog.Controls.Find("m_buttonOK", true)[0];
                dialog.Show();
                List<string> messages = WindowDriver.Dialogs(dialog, delegate { ok.PerformClick(); });

                Assert.Equal(new[] { "Text:Field cannot be left blank" + Environment.NewLine }, messages);
                Assert.Equal(DialogResult.None, dialog.DialogResult);
            }
        }

        // A settings item naming a panel class that does not exist: the dialog is not made and the
        // caller hears which class is missing (it opened with an empty slot, and OK then threw a null reference).
        [Fact]
        public void TheAnnotationDialogReportsAPanelClassItCannotMake()
        {
            SettingsEditorItem settings = new SettingsEditorItem("TextAnnotationSettings", "AppGroup_Annotations", new[] { AppOperations.None },
                new string[0], "Text Annotation", "Text Annotation", "Text Annotation", new[] { string.Empty }, new List<List<string>> { new List<string>() },
                new[] { "Agilent.MassSpectrometry.DataAnalysis.NoSuchAnnotationControl" }, new[] { "Text" }, null, false, string.Empty,
                DialogButtons.OK | DialogButtons.Cancel, false);
            TextAnnotation annotation = new TextAnnotation();

            MissingAttributeException e = Assert.Throws<MissingAttributeException>(() => new GenericHostDialog(settings, string.Empty,
                annotation, (IAnnotation)annotation.Clone(), DataUnit.Minutes, ImageFileType.png, string.Empty));
            Assert.Contains("NoSuchAnnotationControl", e.Message);
        }

        // With a range selected (the range select tool, the plot's own default, is the one the
        // menu's extraction items ask for) and the preview pane closed, the Chromatograms menu
        // extracts to the spectrum results pane, which shows all but the preview spectra.
        [Fact]
        public void TheMenusSpectrumOverTheSelectedRangeGoesToTheSpectrumResults()
        {
            using (ChromatogramUIUpdateDisplay plot = new ChromatogramUIUpdateDisplay())
            {
                Assert.Equal(MouseTool.Region, plot.MouseTool);
            }
            AppManager app = OpenDataFile();
            DataItem tic = Items(app, ItemType.Chromatogram)[0];
            RangeCollection selected = new RangeCollection();
            selected.Add(new MinMaxRange(1.4, 1.6));

            app.Invoke(new CmdExtractSpectrum(app, selected, ExtractedSpectrumDestination.PanelNoClear, tic.ItemID, null, SpecType.Mass));

            DataItem result = Assert.Single(Items(app, ItemType.Spectrum).FindAll(item => item.ItemGroup != ItemGroup.ViewPreview));
            IFXArrayStore store = (IFXArrayStore)((ISpectrum)result.InnerDataObject).XYStore;
            Assert.Equal(2, store.GetXArray().Length);
            Assert.Equal(195.0877, store.GetX(1), 6);
            Assert.True(store.GetY(1) > 100 * store.GetY(0));
        }
    }
}
