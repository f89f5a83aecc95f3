/*
 * Builds small .d data folders in the device layer's text format, holding two Gaussian compounds
 * and a constant background, and checks the numbers the program derives from them. Most tests open
 * a folder through an AppManager in headless mode, run commands with Invoke and inspect the items
 * of the data tree. Others call the data access, peak finders, integrators and deconvolution
 * classes directly on generated chromatograms and spectra. Expected values are computed from the
 * same Gaussian constants, so changing a constant moves its expectations with it. A last group
 * round-trips data objects through binary serialization and parameter sets through a method
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Xunit;

namespace Tests
{
    // Data files: a .d folder in the device layer's text form, read through the program's data
    // access, extracted, integrated and averaged.
    public class DataTests : IDisposable
    {
        // Two compounds: A at m/z 200.1 (isotope 201.1 at 20 %), apex 1.0 min, sigma 0.03 min,
        // height 10000; B at m/z 300.2 (isotope 301.2 at 30 %), apex 2.0 min, sigma 0.04 min,
        // height 20000; a constant background of 100 at m/z 150.0. Scans every 0.01 min, 0-3 min.
        private const double SigmaA = 0.03, SigmaB = 0.04, HeightA = 10000, HeightB = 20000;
        /// <summary>
        /// A GUID-named temporary root that holds every data folder and script of one test. xUnit
        /// creates a new instance for each test, so each test gets its own root, which Dispose
        /// removes.
        /// </summary>
        private readonly string m_root;

        public DataTests()
        {
            m_root = Path.Combine(Path.GetTempPath(), "DataTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        /// <summary>
        /// Gaussian of the given height at apex. For example, t = apex + sigma gives height x
        /// exp(-0.5), about 0.607 of the height.
        /// </summary>
        private static double Gauss(double t, double apex, double sigma, double height)
        {
            double d = (t - apex) / sigma;
            return height * Math.Exp(-0.5 * d * d);
        }

        /// <summary>
        /// Builds one centroid scan at time t as m/z to abundance, sorted by m/z. The background
        /// point is always present, and each compound's ion and isotope appear only while its
        /// Gaussian exceeds 1e-3. That is roughly 0.83 to 1.17 min for A and 1.77 to 2.23 min for
        /// B, so scans far from both apexes hold only m/z 150.0, and no scan holds both compounds.
        /// </summary>
        private static SortedDictionary<double, double> Scan(double t)
        {
            SortedDictionary<double, double> points = new SortedDictionary<double, double>();
            points[150.0] = 100;
            double a = Gauss(t, 1.0, SigmaA, HeightA), b = Gauss(t, 2.0, SigmaB, HeightB);
            if (a > 1e-3)
            {
                points[200.1] = a;
                points[201.1] = 0.2 * a;
            }
            if (b > 1e-3)
            {
                points[300.2] = b;
                points[301.2] = 0.3 * b;
            }
            return points;
        }

        // In profile each m/z of a scan is a Gaussian of sigma 0.02 m/z sampled every 0.005 m/z.
        private string WriteDataFolder(string name, bool withScanFile, double scale = 1, bool profile = false)
        {
            // Creates the folder with an AcqData subfolder. Without withScanFile, MSScan.txt is
            // not written, which the open-failure test relies on. With it, a header names the
            // instrument and storage mode, then 301 scans follow from 0.00 to 3.00 min, each a
            // Scan line and one line per m/z and abundance.
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            if (withScanFile)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Instrument = QTOF");
                sb.AppendLine(profile ? "Storage = Profile" : "Storage = Centroid");
                for (int i = 0; i <= 300; i++)
                {
                    double t = i * 0.01;
                    // Numbers use the round-trip format R and the invariant culture, so the reader
                    // gets back the exact doubles on any machine's culture.
                    sb.AppendLine("Scan RT=" + t.ToString("R", CultureInfo.InvariantCulture) + " Level=1 Polarity=+");
                    foreach (KeyValuePair<double, double> point in Scan(t))
                    {
                        // In centroid mode k is only 0. In profile it runs from -20 to 20, so each
                        // point becomes 41 samples from 0.1 below to 0.1 above its m/z, that is 5
                        // sigma of 0.02 on each side, with the point's abundance as the Gaussian's
                        // height.
                        for (int k = profile ? -20 : 0; k <= (profile ? 20 : 0); k++)
                        {
                            double mz = point.Key + k * 0.005;
                            // scale multiplies every abundance, the background included, which
                            // lets a second folder hold the same data at half size.
                            double abundance = scale * (profile ? Gauss(mz, point.Key, 0.02, point.Value) : point.Value);
                            sb.AppendLine(mz.ToString("R", CultureInfo.InvariantCulture) + " " + abundance.ToString("R", CultureInfo.InvariantCulture));
                        }
                    }
                }
                File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            }
            return folder;
        }

        /// <summary>
        /// Opens the folder through the data access layer alone, with no application manager or
        /// tree.
        /// </summary>
        private static IDataAccess Open(string folder)
        {
            IDataAccess dataAccess = new DataAccess();
            dataAccess.OpenDataFile(folder);
            return dataAccess;
        }

        // The program as the headless host joins it: an application manager, initialized, with
        // the data folder opened through the open command.
        private static AppManager OpenThroughCommands(string folder)
        {
            // Headless mode is set before initializing, and initialization must run before the
            // open command, which adds the analysis and its chromatogram to the tree.
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { folder }, AnalysisMethodLoadOptions.LoadMethodOnly, true, false));
            return app;
        }

        private static List<DataItem> Items(AppManager app, ItemType type)
        {
            // Takes every item under the root, at any depth, and keeps those of one type.
            return app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId).FindAll(item => item.ItemType == type);
        }

        /// <summary>
        /// Opening must give one analysis and exactly one chromatogram, the TIC, with one point per
        /// scan whose abundance is the sum of that scan's abundances.
        /// </summary>
        [Fact]
        public void OpeningADataFolderShowsItsTicWithTheSummedAbundancesOfEachScan()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("Tic.d", true));

            List<DataItem> chroms = Items(app, ItemType.Chromatogram);
            Assert.Single(chroms);
            Assert.Single(Items(app, ItemType.Analysis));
            IChromatogram tic = (IChromatogram)chroms[0].InnerDataObject;
            Assert.Equal(ChromType.TIC, tic.Description.ChromType);
            IFXArrayStore store = (IFXArrayStore)tic.XYStore;
            // There are 301 points for scans 0 to 300, and every 25th scan is checked.
            Assert.Equal(301, store.Count);
            for (int i = 0; i <= 300; i += 25)
            {
                double sum = 0;
                foreach (double value in Scan(i * 0.01).Values)
                {
                    // Each value is cast to float before adding because the store's abundances are
                    // floats. At scan 100 (1.00 min) the sum is 100 + 10000 + 2000 = 12100, with B
                    // below the 1e-3 cut, and it must match to 0 decimal places.
                    sum += (float)value;
                }
                Assert.Equal(i * 0.01, store.GetX(i), 6);
                Assert.Equal(sum, store.GetY(i), 0);
            }
        }

        // Extracts the EIC of compound A's ion through the extract command; returns its tree item.
        private static DataItem ExtractEic(AppManager app)
        {
            // The analysis item's DataSourceID identifies the file to extract from.
            int analysisId = Items(app, ItemType.Analysis)[0].DataSourceID;
            PSetExtractChrom eic = new PSetExtractChrom();
            eic.ChromatogramType = ChromType.EIC;
            // A range from 200.1 to 200.1 selects exactly compound A's ion.
            eic.IncludeMassRanges.Add(new MinMaxRange(200.1, 200.1));
            app.Invoke(new CmdExtractChromatogram(app, new int[] { analysisId }, eic));
            // The new EIC is told apart from the TIC by its chromatogram type.
            return Items(app, ItemType.Chromatogram).Find(item => ((IChromatogram)item.InnerDataObject).Description.ChromType == ChromType.EIC);
        }

        /// <summary>
        /// Integrates A's EIC and expects one peak whose area, apex and height match the Gaussian
        /// within 1 %, with 5 % allowed for the width.
        /// </summary>
        [Fact]
        public void ExtractedEicIntegratesToOnePeakWithTheGaussiansArea()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("Eic.d", true));
            DataItem eicItem = ExtractEic(app);

            // The integrate command acts on the selected chromatograms; the next test passes true
            // here to get peak spectra too.
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));

            IPeakList peaks = ((IChromatogram)eicItem.InnerDataObject).PeakList;
            Assert.Equal(1, peaks.Count);
            IChromPeak peak = (IChromPeak)peaks[0];
            // Area in counts x seconds: height x sigma x sqrt(2 pi), sigma in minutes x 60.
            double expected = HeightA * SigmaA * 60.0 * Math.Sqrt(2 * Math.PI);
            // 10000 x 0.03 x 60 x 2.5066 is about 45119, so the area must lie between about 44668
            // and 45571.
            Assert.InRange(peak.Area, expected * 0.99, expected * 1.01);
            // The apex must be at 1.0 min within 0.005. The width below is in minutes: 2.3548 x
            // 0.03 = 0.0706 min, allowed 5 % either side.
            Assert.InRange(peak.CenterX, 0.995, 1.005);
            Assert.InRange(peak.Height, HeightA * 0.99, HeightA * 1.01);
            // Width at half height: 2.3548 sigma.
            Assert.InRange(peak.Width, 2.3548 * SigmaA * 0.95, 2.3548 * SigmaA * 1.05);
        }

        /// <summary>
        /// Integrating with true adds one spectrum over A's EIC peak. It holds the background at
        /// 150.0 and A's two m/z, but not B's, which never appears near 1 min, with the isotope at
        /// 0.2 of the ion.
        /// </summary>
        [Fact]
        public void IntegratingWithPeakSpectraGivesTheSpectrumOverThePeak()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("PeakSpectrum.d", true));
            ExtractEic(app);

            app.Invoke(new CmdIntegrateSelectedChromatograms(app, true, null));

            // Assert.Single also fails if any other spectrum item exists.
            DataItem peakSpectrum = Assert.Single(Items(app, ItemType.Spectrum));
            IFXArrayStore store = (IFXArrayStore)((ISpectrum)peakSpectrum.InnerDataObject).XYStore;
            double[] mz = store.GetXArray();
            Assert.Equal(3, mz.Length);
            Assert.Equal(150.0, mz[0], 6);
            Assert.Equal(200.1, mz[1], 6);
            Assert.Equal(201.1, mz[2], 6);
            Assert.InRange(store.GetY(2) / store.GetY(1), 0.199, 0.201);
        }

        [Fact]
        public void PeakSpectraAreExtractedFromTheSelectedChromatogramsHighlightedPeaks()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("ChromPeakSpectra.d", true));
            // Right after opening, index 0 is the only chromatogram, the TIC, and it is the one
            // integrated here.
            DataItem ticItem = Items(app, ItemType.Chromatogram)[0];
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));
            // The integration highlights the first of the TIC's two peaks.
            IPeakList peaks = ((IChromatogram)ticItem.InnerDataObject).PeakList;
            // The TIC has two peaks, A's and B's. Only the first is highlighted, and the
            // extraction below must use that one alone.
            Assert.True(peaks[0].Highlighted && !peaks[1].Highlighted);

            app.Invoke(new CmdExtractChromPeakSpectra(app));

            // One spectrum is expected, from A's peak, with the background at index 0 followed by
            // A's ion and isotope.
            DataItem spectrum = Assert.Single(Items(app, ItemType.Spectrum));
            double[] mz = ((IFXArrayStore)((ISpectrum)spectrum.InnerDataObject).XYStore).GetXArray();
            Assert.Equal(3, mz.Length);
            Assert.Equal(200.1, mz[1], 6);
            Assert.Equal(201.1, mz[2], 6);
        }

        // A DAD signal of the data folder with a peak at compound B's time (apex 2.0 min), extracted
        // (Other Chromatograms: device DAD 1, signal "DAD1 A") and integrated, then Extract MS
        // Spectra from UV Peaks as the main window sends it: the MS spectrum at the UV peak.
        [Fact]
        public void MSSpectrumIsExtractedAtTheIntegratedUVPeak()
        {
            // The signal file has a header line naming device, signal and unit, then 301 time and
            // value lines: a baseline of 5 mAU plus a Gaussian of height 50 at B's apex and sigma.
            string folder = WriteDataFolder("Uv.d", true);
            StringBuilder sb = new StringBuilder("Signal Device=DAD Name=\"DAD1 A\" Unit=mAU\n");
            for (int i = 0; i <= 300; i++)
            {
                double t = i * 0.01;
                sb.AppendLine(t.ToString("R", CultureInfo.InvariantCulture) + " " + (5 + Gauss(t, 2.0, SigmaB, 50)).ToString("R", CultureInfo.InvariantCulture));
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "Signals.txt"), sb.ToString());
            AppManager app = OpenThroughCommands(folder);
            PSetExtractChrom signal = new PSetExtractChrom();
            signal.ChromatogramType = ChromType.Signal;
            signal.DeviceName = "DAD";
            signal.OrdinalNumber = 1;
            signal.SignalName = "DAD1 A";
            // The request names device DAD, ordinal 1 and signal DAD1 A, matching the header, and
            // the result is expected as a chromatogram of type UV.
            app.Invoke(new CmdExtractChromatogram(app, new int[] { Items(app, ItemType.Analysis)[0].DataSourceID }, signal));
            DataItem uvItem = Items(app, ItemType.Chromatogram).Find(item => ((IChromatogram)item.InnerDataObject).Description.ChromType == ChromType.UV);
            Assert.NotNull(uvItem);
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));
            Assert.Equal(1, ((IChromatogram)uvItem.InnerDataObject).PeakList.Count);

            // The spectrum taken at the UV peak near 2.0 min must hold B's ion and isotope after
            // the background.
            app.Invoke(new CmdExtractMSSpectraFromUVPeak(app, true));

            DataItem spectrum = Assert.Single(Items(app, ItemType.Spectrum));
            double[] mz = ((IFXArrayStore)((ISpectrum)spectrum.InnerDataObject).XYStore).GetXArray();
            Assert.Equal(3, mz.Length);
            Assert.Equal(300.2, mz[1], 6);
            Assert.Equal(301.2, mz[2], 6);
        }

        // Extracts the spectrum averaged over compound B's peak through the extract command.
        private static IFXArrayStore ExtractSpectrumOverPeakB(AppManager app)
        {
            // The first chromatogram, the TIC after opening, is the source item, and 1.95 to 2.05
            // min lies around B's apex, where A is absent. The store returned belongs to the first
            // spectrum item in the tree.
            DataItem ticItem = Items(app, ItemType.Chromatogram)[0];
            RangeCollection overPeakB = new RangeCollection();
            overPeakB.Add(new MinMaxRange(1.95, 2.05));
            app.Invoke(new CmdExtractSpectrum(app, overPeakB, ExtractedSpectrumDestination.ExtractToTemporary,
                ticItem.ItemID, new int[] { ticItem.DataSourceID }, SpecType.MassSpectrum));
            return (IFXArrayStore)((ISpectrum)Items(app, ItemType.Spectrum)[0].InnerDataObject).XYStore;
        }

        [Fact]
        public void SpectrumExtractedOverAPeakHoldsThatPeaksMasses()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("Spectrum.d", true));

            IFXArrayStore store = ExtractSpectrumOverPeakB(app);

            double[] mz = store.GetXArray();
            // Only the background and B's two m/z are present.
            Assert.Equal(3, mz.Length);
            Assert.Equal(150.0, mz[0], 6);
            Assert.Equal(300.2, mz[1], 6);
            Assert.Equal(301.2, mz[2], 6);
            float[] y = store.GetYArray();
            Assert.InRange(y[2] / y[1], 0.299, 0.301);
            // The background is 100 in every scan and is expected back as 100, so the scans are
            // expected to be averaged, not summed.
            Assert.Equal(100.0, y[0], 3);
        }

        /// <summary>
        /// Integration gives A's EIC one peak. The delete command is expected to remove it and
        /// leave an empty peak list, not a null one.
        /// </summary>
        [Fact]
        public void IntegratedPeaksAreDeletedThroughTheDeleteCommand()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("Delete.d", true));
            DataItem eicItem = ExtractEic(app);
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));
            Assert.Equal(1, ((IChromatogram)eicItem.InnerDataObject).PeakList.Count);

            app.Invoke(new CmdDeleteChromPeaks(app));

            Assert.Equal(0, ((IChromatogram)eicItem.InnerDataObject).PeakList.Count);
        }

        [Fact]
        public void SubtractingTheBackgroundExtractedAfterThePeaksLeavesThePeaksOwnMasses()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("Background.d", true));
            DataItem ticItem = Items(app, ItemType.Chromatogram)[0];
            RangeCollection afterThePeaks = new RangeCollection();
            // 2.6 to 2.8 min lies after B's ions end near 2.23 min, so the background spectrum
            // holds only m/z 150.0 at 100.
            afterThePeaks.Add(new MinMaxRange(2.6, 2.8));
            app.Invoke(new CmdExtractSpectrum(app, afterThePeaks, ExtractedSpectrumDestination.MoveToBackGroundSpectra,
                ticItem.ItemID, new int[] { ticItem.DataSourceID }, SpecType.MassSpectrum));
            DataItem background = Assert.Single(Items(app, ItemType.Spectrum));
            // Sent to the background spectra, the item is expected in the BackgroundSpectrum group
            // and drawn in gray.
            Assert.Equal(ItemGroup.BackgroundSpectrum, background.ItemGroup);
            Assert.Equal(System.Drawing.Color.Gray.ToArgb(), background.DisplayPreferences.LineDefinition.Color.ToArgb());
            // The spectrum over B is extracted after the background. Subtraction then works on it
            // and adds a third spectrum.
            ExtractSpectrumOverPeakB(app);

            app.Invoke(new CmdSubtractBackgroundSpectrum(app));

            List<DataItem> spectra = Items(app, ItemType.Spectrum);
            Assert.Equal(3, spectra.Count);
            // Sorted by ItemID, index 2 is taken as the subtraction result, which assumes item IDs
            // grow in creation order.
            spectra.Sort((a, b) => a.ItemID.CompareTo(b.ItemID));
            ISpectrum difference = (ISpectrum)spectra[2].InnerDataObject;
            IFXArrayStore store = (IFXArrayStore)difference.XYStore;
            // The background point cancels to 0, while B's ion, absent from the background, keeps
            // well over 1000.
            Assert.Equal(0.0, store.GetY(store.IndexAtX(150.0)), 3);
            Assert.True(store.GetY(store.IndexAtX(300.2)) > 1000);
        }

        [Fact]
        public void SmoothingAProfileSpectrumBroadensItsPeaks()
        {
            // Profile storage gives each m/z a Gaussian of sigma 0.02 sampled every 0.005, that is
            // 4 samples per sigma.
            AppManager app = OpenThroughCommands(WriteDataFolder("Smooth.d", true, 1, true));
            IFXArrayStore extracted = ExtractSpectrumOverPeakB(app);

            app.Invoke(new CmdSmoothSelectedSpectra(app));

            List<DataItem> spectra = Items(app, ItemType.Spectrum);
            // Smoothing adds a second spectrum with the same number of points, so the two can be
            // compared at the same index.
            Assert.Equal(2, spectra.Count);
            IFXArrayStore smoothed = (IFXArrayStore)((ISpectrum)spectra[1].InnerDataObject).XYStore;
            Assert.Equal(extracted.Count, smoothed.Count);
            // A peak of 4 points' sigma under the method's Gaussian of 3.5 points' width at half
            // height keeps sigma / sqrt(sigma^2 + (3.5 / 2.3548)^2) = 0.937 of its height.
            int apex = extracted.IndexAtX(300.2);
            // The index is found in the extracted spectrum and reused in the smoothed one, which
            // relies on the equal counts checked above.
            Assert.InRange(smoothed.GetY(apex) / extracted.GetY(apex), 0.93, 0.945);
        }

        [Fact]
        public void PeaksAreFoundInAnExtractedSpectrum()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("SpectrumPeaks.d", true));
            ExtractSpectrumOverPeakB(app);
            ISpectrum spectrum = (ISpectrum)Items(app, ItemType.Spectrum)[0].InnerDataObject;
            // The peak list is cleared first, so the peaks checked below can only come from the
            // command.
            spectrum.PeakList = null;

            app.Invoke(new CmdFindPeaksInSpectra(app));

            IPeakList peaks = spectrum.PeakList;
            // Three centroid points give three peaks, with B's ion in the middle.
            Assert.Equal(3, peaks.Count);
            Assert.Equal(300.2, peaks[1].CenterX, 6);
        }

        // Assign charge states on the selected spectrum: compound B's ion and its isotope 1 m/z
        // above are singly charged.
        [Fact]
        public void ChargeStatesAreAssignedToTheSelectedSpectrum()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("Charge.d", true));
            ExtractSpectrumOverPeakB(app);
            IPeakList peaks = ((ISpectrum)Items(app, ItemType.Spectrum)[0].InnerDataObject).PeakList;
            foreach (IMsPeak peak in peaks)
            {
                // Every charge is reset to 0 first, so the 1s checked below come from the command.
                peak.ChargeState = 0;
            }

            app.Invoke(new CmdAssignChargeState(app));

            // Indexes 1 and 2 are B's ion and its isotope, 1.0 m/z apart, which gives charge 1.
            Assert.Equal(1, ((IMsPeak)peaks[1]).ChargeState);
            Assert.Equal(1, ((IMsPeak)peaks[2]).ChargeState);
        }

        [Fact]
        public void SavedResultsReopenAsTheSameTree()
        {
            // Builds a tree with an EIC and its peak, a preview spectrum and a deconvolution
            // result, saves it and reopens the folder in a new AppManager. The tree must come back
            // in the same order, with the same types, groups and parent positions, and with the
            // same chromatogram peaks and areas.
            string folder = WriteDataFolder("Saved.d", true);
            AppManager app = OpenThroughCommands(folder);
            ExtractEic(app);
            app.Invoke(new CmdIntegrateSelectedChromatograms(app, false, null));
            // A result under the preview spectrum: its parent's id changes place on reopening.
            ExtractOverPeakB(app, ExtractedSpectrumDestination.ExtractToTemporary);
            app.Invoke(new CmdResolvedIsotopeDeconvolute(app));
            List<DataItem> before = app.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId);

            app.Invoke(new CmdSaveAnalysesFiles(app, null));
            AppManager reopened = OpenThroughCommands(folder);

            List<DataItem> after = reopened.DataHeirarchy.GetSubtreeDataItems(DataHierarchy.RootItemId);
            Assert.Equal(before.Count, after.Count);
            for (int i = 0; i < before.Count; i++)
            {
                Assert.Equal(before[i].ItemType, after[i].ItemType);
                Assert.Equal(before[i].ItemGroup, after[i].ItemGroup);
                // Parents are compared by their position in the list, since item IDs may differ
                // after reopening. An item whose parent is not in the list gives -1 on both sides.
                Assert.Equal(before.FindIndex(item => item.ItemID == before[i].ParentID), after.FindIndex(item => item.ItemID == after[i].ParentID));
                IChromatogram chrom = before[i].InnerDataObject as IChromatogram;
                if (chrom != null)
                {
                    IChromatogram chromAfter = (IChromatogram)after[i].InnerDataObject;
                    Assert.Equal(chrom.Description.ChromType, chromAfter.Description.ChromType);
                    Assert.Equal(chrom.XYStore.Count, chromAfter.XYStore.Count);
                    // Peak lists must be both null or both present; without peaks there is nothing
                    // more to compare.
                    Assert.Equal(chrom.PeakList == null, chromAfter.PeakList == null);
                    if (chrom.PeakList == null)
                    {
                        continue;
                    }
                    Assert.Equal(chrom.PeakList.Count, chromAfter.PeakList.Count);
                    for (int k = 0; k < chrom.PeakList.Count; k++)
                    {
                        // Areas must match to 6 decimal places, so saving must keep at least that
                        // precision.
                        Assert.Equal(((IChromPeak)chrom.PeakList[k]).Area, ((IChromPeak)chromAfter.PeakList[k]).Area, 6);
                    }
                }
            }
        }

        /// <summary>
        /// Runs NorvoTra.exe under mono on the data folder and a script of commands, then reads the
        /// EIC area the script prints and checks it against the Gaussian's area.
        /// </summary>
        [Fact]
        public void HeadlessRunnerScriptIntegratesAnEicAndPrintsItsArea()
        {
            string data = WriteDataFolder("Script.d", true);
            string script = Path.Combine(m_root, "integrate.txt");
            // The script extracts A's EIC, integrates, queries the chromatogram items and prints
            // the EIC's first peak area with the invariant culture, so the parse below reads the
            // same digits on any machine.
            File.WriteAllText(script,
                "PSetExtractChrom eic = new PSetExtractChrom(); eic.ChromatogramType = ChromType.EIC; eic.IncludeMassRanges.Add(new MinMaxRange(200.1, 200.1));\n" +
                "CmdExtractChromatogram(null, eic);\n" +
                "CmdIntegrateSelectedChromatograms(false, null);\n" +
                "Query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Chromatogram);\n" +
                "foreach (IDataItem item in ExecuteQuery()) { IChromatogram chrom = (IChromatogram)GetDataObject(item.ItemID); if (chrom.Description.ChromType == ChromType.EIC) Console.WriteLine(\"EIC area: \" + ((IChromPeak)chrom.PeakList[0]).Area.ToString(System.Globalization.CultureInfo.InvariantCulture)); }\n");
            // Both paths are quoted so that spaces in them survive as single arguments.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorvoTra.exe") + "\" \"" + data + "\" \"" + script + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;

            string output;
            using (Process process = Process.Start(start))
            {
                // Standard output is read to the end before WaitForExit, because waiting first
                // could block if the child filled the output pipe.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // A non-zero exit fails the test with the captured output as the message.
                Assert.True(process.ExitCode == 0, output);
            }

            int at = output.IndexOf("EIC area: ", StringComparison.Ordinal);
            Assert.True(at >= 0, output);
            // 10 is the length of "EIC area: ". The number runs to the end of that line, and Trim
            // drops a trailing carriage return or spaces.
            string printed = output.Substring(at + 10).Split('\n')[0].Trim();
            double expected = HeightA * SigmaA * 60.0 * Math.Sqrt(2 * Math.PI);
            Assert.InRange(double.Parse(printed, CultureInfo.InvariantCulture), expected * 0.99, expected * 1.01);
        }

        [Fact]
        public void OpeningADataFolderWithoutScanFileGivesTheOpenFailedMessage()
        {
            // The folder is created without MSScan.txt.
            string folder = WriteDataFolder("NoScans.d", false);

            // The failure is expected as an MSDAApplicationException thrown out of the open,
            // carrying exactly one user message.
            MSDAApplicationException error = Assert.Throws<MSDAApplicationException>(() => OpenThroughCommands(folder));

            QualUserMessage message = (QualUserMessage)Assert.Single(error.UserMessages);
            Assert.Equal(QualMessage.OpenFile_0_FailedWithError_1, message.QualMessageID);
            // The message names the folder that failed to open.
            string format = new QualUserMessage(QualMessage.OpenFile_0_FailedWithError_1, "\u0001", "\u0002").Message;
            Assert.StartsWith(format.Substring(0, format.IndexOf('\u0001')) + folder, message.Message);
            // The error text is expected to name the missing scan file.
            Assert.Contains("MSScan.txt", message.Message);
        }

        [Fact]
        public void PeakFinderCentroidsAProfileSpectrumAndAssignsCharge()
        {
            // A doubly charged isotope cluster in profile: 500.0, 500.5017, 501.0034 (100, 60, 20 %),
            // each a Gaussian of sigma 0.01 m/z sampled every 0.001 m/z.
            double[] centers = { 500.0, 500.5017, 501.0034 };
            // The spacing of 0.5017 is half the isotope spacing of about 1.0034, the pattern of
            // charge 2.
            double[] heights = { 10000, 6000, 2000 };
            List<double> x = new List<double>();
            List<float> y = new List<float>();
            // Gives about 1401 samples from 499.8 to 501.2 in steps of 0.001, each the sum of the
            // three Gaussians, stored as floats.
            for (double mz = 499.8; mz <= 501.2; mz += 0.001)
            {
                double v = 0;
                for (int k = 0; k < 3; k++)
                {
                    v += Gauss(mz, centers[k], 0.01, heights[k]);
                }
                x.Add(mz);
                y.Add((float)v);
            }
            MassSpectrum spectrum = new MassSpectrum();
            spectrum.XYStore = new FXArrayStore(x.ToArray(), y.ToArray(), new DataUnits(DataValueType.MassToChargeRatio, DataUnit.Mz, DataValueType.AbsoluteAbundance, DataUnit.Counts));
            // Peaks below an absolute height of 500 are filtered out; the charge-state parameters
            // are defaults.
            FindPeaksMSParameters parameters = new FindPeaksMSParameters();
            PSetMSPeakFilter filter = new PSetMSPeakFilter();
            filter.PeakFilter = PeakFilterType.AbsoluteHeight;
            filter.PeakHeightAbsThreshold = 500;
            parameters.PeakFilterParameters = filter;
            parameters.ChargeStateParameters = new PSetChargeStateAssignment();

            IPeakList peaks = null;
            // peaks starts as null and is filled through ref.
            new FindPeaksMS().FindPeaks(spectrum, parameters, ref peaks);

            Assert.Equal(3, peaks.Count);
            for (int k = 0; k < 3; k++)
            {
                IMsPeak peak = (IMsPeak)peaks[k];
                // Each centroid must lie within 0.0005 of its center with its height within 2 %,
                // and all three must have charge 2.
                Assert.InRange(peak.CenterX, centers[k] - 0.0005, centers[k] + 0.0005);
                Assert.InRange(peak.Height, heights[k] * 0.98, heights[k] * 1.02);
                Assert.Equal(2, peak.ChargeState);
            }
        }

        /// <summary>
        /// Sums Gaussians of one sigma at each center and samples them from 'from' every 'step'
        /// while not past 'to', as m/z against float abundance in counts. The loop adds the step
        /// repeatedly, so the last sample lies at or below 'to'.
        /// </summary>
        private static MassSpectrum ProfileSpectrum(double[] centers, double[] heights, double sigma, double from, double to, double step)
        {
            List<double> x = new List<double>();
            List<float> y = new List<float>();
            for (double mz = from; mz <= to; mz += step)
            {
                double v = 0;
                for (int k = 0; k < centers.Length; k++)
                {
                    v += Gauss(mz, centers[k], sigma, heights[k]);
                }
                x.Add(mz);
                y.Add((float)v);
            }
            MassSpectrum spectrum = new MassSpectrum();
            spectrum.XYStore = new FXArrayStore(x.ToArray(), y.ToArray(), new DataUnits(DataValueType.MassToChargeRatio, DataUnit.Mz, DataValueType.AbsoluteAbundance, DataUnit.Counts));
            return spectrum;
        }

        [Fact]
        public void SignalToNoiseRelatesThePeakHeightToTheNoise()
        {
            // A Gaussian peak of height 5000 on a baseline of 100 with +-10 alternating noise
            // (RMS 10): the ratio is about 500.
            List<double> x = new List<double>();
            // 601 points from 0 to 6 min, with the peak at 3.0 min and a sigma of 0.05 min.
            List<float> y = new List<float>();
            for (int i = 0; i <= 600; i++)
            {
                double t = i * 0.01;
                x.Add(t);
                y.Add((float)(100 + (i % 2 == 0 ? 10 : -10) + Gauss(t, 3.0, 0.05, 5000)));
            }
            Chromatogram chrom = new Chromatogram();
            chrom.XYStore = new FXArrayStore(x.ToArray(), y.ToArray(), new DataUnits(DataValueType.RetentionTime, DataUnit.Minutes, DataValueType.AbsoluteAbundance, DataUnit.Counts));
            PSetSignalToNoise parameters = new PSetSignalToNoise();
            // PeakRegionRMS selects the noise type. The noise is allowed 9 to 11 and the ratio 450
            // to 550.
            parameters.NoiseTypeDefinition = NoiseType.PeakRegionRMS;

            // The calculation finds peaks itself with the integrator given and leaves them,
            // together with the noise results, on the chromatogram's PeakList.
            new SignalToNoise().CalculateSignalToNoise(chrom, parameters, new FindPeaksChemStationIntegrator(), null);

            Assert.Equal(1, chrom.PeakList.Count);
            Assert.InRange(chrom.PeakList.NoiseResults.NoiseValue, 9.0, 11.0);
            IChromPeak peak = (IChromPeak)chrom.PeakList[0];
            Assert.InRange(peak.SignalToNoise, 450, 550);
        }

        [Fact]
        public void ResolvedIsotopeDeconvolutionGivesTheNeutralMass()
        {
            // The same doubly charged cluster as above, built by ProfileSpectrum.
            MassSpectrum spectrum = ProfileSpectrum(new double[] { 500.0, 500.5017, 501.0034 }, new double[] { 10000, 6000, 2000 }, 0.01, 499.8, 501.2, 0.001);

            // RiDeconvolute is expected to rewrite the spectrum in place, with masses in Daltons
            // and the type set to Deconvoluted.
            new MsMath2D().RiDeconvolute(spectrum, new PSetRiDeconvolution(), null);

            IFXArrayStore store = (IFXArrayStore)spectrum.XYStore;
            Assert.Equal(3, store.Count);
            // The neutral mass of a charge-2 ion is (m/z - 1.00728) x 2, so 500.0 gives 997.98544,
            // allowed 0.002 either side.
            Assert.InRange(store.GetX(0), (500.0 - 1.00728) * 2 - 0.002, (500.0 - 1.00728) * 2 + 0.002);
            Assert.Equal(DataUnit.Daltons, store.DataUnits.XUnit);
            Assert.Equal(SpecType.Deconvoluted, spectrum.Description.SpecType);
        }

        [Fact]
        public void MaximumEntropyStandInPlacesAChargeSeriesAtItsNeutralMass()
        {
            // A protein of 12000 Da at charges 8 to 14.
            List<double> centers = new List<double>();
            // Centers are 12000 / z plus 1.00728: z = 8 gives 1501.00728 and z = 14 about 858.15,
            // all inside the 800 to 1600 window sampled below. Heights cycle with z mod 3: z = 8
            // gives 2000, z = 9 gives 1000 and z = 10 gives 1500.
            List<double> heights = new List<double>();
            for (int z = 8; z <= 14; z++)
            {
                centers.Add(12000.0 / z + 1.00728);
                heights.Add(1000 + 500 * (z % 3));
            }
            MassSpectrum spectrum = ProfileSpectrum(centers.ToArray(), heights.ToArray(), 0.05, 800, 1600, 0.01);
            PSetDeconvolution parameters = new PSetDeconvolution();
            // The mass range of 5000 to 20000 contains 12000.
            parameters.MassRange = new MinMaxRange(5000, 20000);
            List<ProteinCpdInfo> ionSets = new List<ProteinCpdInfo>();

            // ionSets is filled by the call with the ion sets it assigns.
            ISpectrum result = new DeconvoluteMaxEnt().Deconvolute(parameters, null, null, spectrum, null, ionSets);

            Assert.Equal(1, result.PeakList.Count);
            Assert.InRange(result.PeakList[0].CenterX, 11999.0, 12001.0);
            Assert.Single(ionSets);
            // One ion set is expected, holding all seven charges from 8 to 14.
            Assert.Equal(7, ionSets[0].ionSetList.Count);
        }

        [Fact]
        public void LightWeightIntegratorAndPeakFinderWorkOnDeviceData()
        {
            // Works below the tree: the data access reads B's EIC directly.
            IDataAccess dataAccess = Open(WriteDataFolder("Lw.d", true));
            PSetExtractChrom eic = new PSetExtractChrom();
            eic.ChromatogramType = ChromType.EIC;
            eic.IncludeMassRanges.Add(new MinMaxRange(300.2, 300.2));
            IChromatogram chrom = dataAccess.ReadChromatogram(eic)[0];
            IFXArrayStore store = (IFXArrayStore)chrom.XYStore;
            // The EIC's times and abundances are wrapped as BDAChromData for LwIntegratorGeneral,
            // which is called with null parameters.
            IBDAChromData data = new BDAChromData(store.GetXArray(), store.GetYArray(), null, null,
                DeviceType.QTOF, MSScanType.Scan,
                IonPolarity.Positive);

            ILwChromPeakList peaks = new LwIntegratorGeneral().FindChromPeaks(null, data);

            Assert.Equal(1, peaks.Count);
            Assert.InRange(peaks[0].CenterX, 1.995, 2.005);
            // 20000 x 0.04 x 60 x 2.5066 is about 120318, allowed 3 % either side.
            double expected = HeightB * SigmaB * 60.0 * Math.Sqrt(2 * Math.PI);
            Assert.InRange(peaks[0].Area, expected * 0.97, expected * 1.03);

            MassSpectrum spectrum = ProfileSpectrum(new double[] { 500.0, 500.5017, 501.0034 }, new double[] { 10000, 6000, 2000 }, 0.01, 499.8, 501.2, 0.001);
            IFXArrayStore specStore = (IFXArrayStore)spectrum.XYStore;
            BDASpecData spec = new BDASpecData(specStore.GetXArray(), specStore.GetYArray(), null,
                IonPolarity.Positive, MSStorageMode.ProfileSpectrum, new IRange[0]);
            // The parameters come from a default PSetTofPeakFinder and default charge-state
            // assignment.
            LwMsPeakFinderParameters parameters = LwMsPeakFinderParameters.LwTofPfParameters(new PSetTofPeakFinder(), null, new PSetChargeStateAssignment());

            ILwMsPeakList msPeaks = new LwMsPeakFinder().FindMsPeaks(parameters, spec);

            Assert.Equal(3, msPeaks.Count);
            // The first peak must be at 500.0 within 0.0005 with charge 2, as with FindPeaksMS
            // above.
            Assert.InRange(msPeaks[0].CenterX, 499.9995, 500.0005);
            Assert.Equal((short)2, msPeaks[0].Z);
        }

        [Fact]
        public void DeviceConfigurationIsReadFromTheDataFolder()
        {
            string folder = WriteDataFolder("Devices.d", true);
            // Each Device line opens a device with an ID and a name, quoted when it holds a space.
            // The lines after it are that device's parameters, written as name = value [unit].
            File.WriteAllText(Path.Combine(folder, "AcqData", "Devices.txt"),
                "Device ID=G1315D Name=DAD\nWavelength A = 254 [nm]\nDevice ID=G6530A Name=\"Q-TOF\"\nGas Temp = 325 [C]\n");

            DeviceConfigInformation config = new DeviceConfigInformation();
            config.ReadDeviceConfig(folder);

            Assert.Equal(2, config.Device.Rows.Count);
            DeviceConfigInformation.DeviceRow dad = (DeviceConfigInformation.DeviceRow)config.Device.Rows[0];
            // Row 0 is the first device in the file, shown by its Name. Its one parameter splits
            // into the value 254 and the unit nm, without the brackets.
            Assert.Equal("DAD", dad.DisplayName);
            DeviceConfigInformation.ParameterRow[] parameters = dad.GetParameterRows();
            Assert.Single(parameters);
            Assert.Equal("254", parameters[0].Value);
            Assert.Equal("nm", parameters[0].Units);
        }

        [Fact]
        public void RecalibrationSavedToTheAnalysisMovesTheMassesOfExtractedSpectra()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("Recal.d", true));
            int analysisId = Items(app, ItemType.Analysis)[0].DataSourceID;
            // The reference mass 300.2 is found at 300.25 after recalibration.
            PSetTofCalibration calibration = new PSetTofCalibration();
            // MassToTime(300.2) is 300.2's flight time under the default calibration.
            // Recalibrating that time to 300.25 shifts masses near 300.2 by 0.05.
            calibration.Recalibrate(new double[] { calibration.MassToTime(300.2) }, new double[] { 300.25 });

            // Once saved to the analysis, the calibration must apply to every later extraction
            // from it.
            app.Invoke(new CmdSaveRecalibrationToAnalysis(app, calibration, new int[] { analysisId }));

            double[] mz = ExtractSpectrumOverPeakB(app).GetXArray();
            Assert.Equal(300.25, mz[1], 6);
            // The background point moves too, but must stay between 150.0 and 150.05.
            Assert.InRange(mz[0], 150.0, 150.05);

            app.Invoke(new CmdClearRecalibrationInAnalysis(app, new int[] { analysisId }));

            // After clearing, a new extraction gives 300.2 again.
            Assert.Equal(300.2, ExtractSpectrumOverPeakB(app).GetX(1), 6);
        }

        // Extracts the spectrum over compound B's peak to the given destination, as the main
        // window does (SpecType.MS).
        private static void ExtractOverPeakB(AppManager app, ExtractedSpectrumDestination destination)
        {
            // Unlike ExtractSpectrumOverPeakB this returns nothing, so callers find the result in
            // the tree themselves.
            DataItem ticItem = Items(app, ItemType.Chromatogram)[0];
            RangeCollection overPeakB = new RangeCollection();
            overPeakB.Add(new MinMaxRange(1.95, 2.05));
            app.Invoke(new CmdExtractSpectrum(app, overPeakB, destination,
                ticItem.ItemID, new int[] { ticItem.DataSourceID }, SpecType.MS));
        }

        [Fact]
        public void ResolvedIsotopeDeconvolutionOfTheExtractedSpectrumGivesTheNeutralMass()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("RiDecon.d", true));
            ExtractOverPeakB(app, ExtractedSpectrumDestination.ExtractToTemporary);

            // Deconvolutes the preview spectrum; the result is found by its SpecType of
            // Deconvoluted.
            app.Invoke(new CmdResolvedIsotopeDeconvolute(app));

            DataItem result = Items(app, ItemType.Spectrum).Find(item => ((ISpectrum)item.InnerDataObject).Description.SpecType == SpecType.Deconvoluted);
            Assert.NotNull(result);
            IFXArrayStore store = (IFXArrayStore)((ISpectrum)result.InnerDataObject).XYStore;
            // The test's isotopes lie 1.0 apart, not an isotope spacing: each ion is singly charged.
            double[] mass = store.GetXArray();
            Assert.Equal(3, mass.Length);
            // Subtracting one proton from 300.2 gives 299.19272, allowed 0.002 either side.
            Assert.InRange(mass[1], 300.2 - 1.00728 - 0.002, 300.2 - 1.00728 + 0.002);
            Assert.InRange(mass[2], 301.2 - 1.00728 - 0.002, 301.2 - 1.00728 + 0.002);
        }

        [Fact]
        public void CopyToUserSpectraAddsOneUserSpectrumPerExtractionBesideThePreview()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("Copy.d", true));

            // Each copy extraction adds a result, while the preview stays a single item that a
            // second extraction does not duplicate.
            ExtractOverPeakB(app, ExtractedSpectrumDestination.CopyToUserSpectra);
            ExtractOverPeakB(app, ExtractedSpectrumDestination.CopyToUserSpectra);

            List<DataItem> spectra = Items(app, ItemType.Spectrum);
            Assert.Single(spectra.FindAll(item => item.ItemGroup == ItemGroup.ViewPreview));
            Assert.Equal(2, spectra.FindAll(item => item.ItemGroup == ItemGroup.Results).Count);
        }

        [Fact]
        public void RecalibrationAppliedToAnExtractedTofSpectrumMovesItsMasses()
        {
            AppManager app = OpenThroughCommands(WriteDataFolder("ApplyRecal.d", true));
            ExtractOverPeakB(app, ExtractedSpectrumDestination.ExtractToTemporary);
            PSetTofCalibration calibration = new PSetTofCalibration();
            calibration.Recalibrate(new double[] { calibration.MassToTime(300.2) }, new double[] { 300.25 });

            // Applies the calibration to the extracted spectrum instead of saving it to the
            // analysis; a second spectrum is expected.
            app.Invoke(new CmdApplyRecalibration(app, calibration));

            List<DataItem> spectra = Items(app, ItemType.Spectrum);
            Assert.Equal(2, spectra.Count);
            // Sorted by ItemID, the recalibrated spectrum, created later, is taken as index 1.
            spectra.Sort((a, b) => a.ItemID.CompareTo(b.ItemID));
            IFXArrayStore store = (IFXArrayStore)((ISpectrum)spectra[1].InnerDataObject).XYStore;
            Assert.Equal(300.25, store.GetX(1), 6);
        }

        [Fact]
        public void DeconvolutionMirrorPlotIsCreatedInvertedOffsetAndDifferenced()
        {
            // Two files, the second at half the abundance; both spectra over peak B deconvoluted.
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            // A scale of 0.5 halves every abundance of the second folder, so its deconvoluted
            // values are expected at half those of the first.
            app.Invoke(new CmdOpenAnalysisFile(app, new string[] { WriteDataFolder("MirrorA.d", true), WriteDataFolder("MirrorB.d", true, 0.5) },
                AnalysisMethodLoadOptions.LoadMethodOnly, true, false));
            DataItem ticItem = Items(app, ItemType.Chromatogram)[0];
            RangeCollection overPeakB = new RangeCollection();
            overPeakB.Add(new MinMaxRange(1.95, 2.05));
            List<DataItem> analyses = Items(app, ItemType.Analysis);
            // One extraction request names both analyses and gives two preview spectra.
            app.Invoke(new CmdExtractSpectrum(app, overPeakB, ExtractedSpectrumDestination.ExtractToTemporary,
                ticItem.ItemID, new int[] { analyses[0].DataSourceID, analyses[1].DataSourceID }, SpecType.MS));
            List<DataItem> previews = Items(app, ItemType.Spectrum);
            ItemStateChangeParam both = new ItemStateChangeParam();
            // Both previews are highlighted, and then check-marked, before deconvoluting.
            both.arrItemStateChange = new ItemStateChange[] { new ItemStateChange { itemId = previews[0].ItemID, newState = true }, new ItemStateChange { itemId = previews[1].ItemID, newState = true } };
            app.Invoke(new CmdChangeMultipleHighlight(app, both, null));
            app.Invoke(new CmdSetCheckMarkState(app, true));
            app.Invoke(new CmdResolvedIsotopeDeconvolute(app));

            app.Invoke(new CmdAddDeconvolutionMirrorPlot(app, false, NormalizationModes.NoNormalization));

            // Spectra from two files give two plots, the second with the sides swapped.
            List<DataItem> plots = Items(app, ItemType.MirrorPlotParent);
            Assert.Equal(2, plots.Count);
            DataItem plot = plots[0];
            // Looks up a plot's child of one type on every call, so each read sees the tree as the
            // last command left it.
            Func<ItemType, DataItem> child = type => app.DataHeirarchy.GetChildDataItems(plot.ItemID, new List<int>()).Find(item => item.ItemType == type);
            // Each plot's abundance at compound B's neutral mass.
            Func<ItemType, double> at = type =>
            {
                // Reads the Y value at the index IndexAtX gives for 299.19272, B's neutral mass.
                IFXArrayStore store = (IFXArrayStore)((IFXData)child(type).DataObj).XYStore;
                return store.GetY(store.IndexAtX(300.2 - 1.00728));
            };
            // top and bottom keep the values from before any change, and the later checks are
            // written in terms of them.
            double top = at(ItemType.MirrorPlotTop), bottom = at(ItemType.MirrorPlotBottom);
            Assert.True(top > 1000);
            // The bottom side is drawn negative at half the top's size, between -0.501 and -0.499
            // times top.
            Assert.InRange(bottom, -top * 0.501, -top * 0.499);
            // The bottom side's peak maxima (where its labels sit) are negated once, with its curve.
            IPeakList bottomPeaks = ((IFXData)child(ItemType.MirrorPlotBottom).DataObj).PeakList;
            Assert.True(bottomPeaks.Count > 0 && bottomPeaks[0].MaxY < 0);

            // Inverting swaps the sides: with top 2000 and bottom -1000, top becomes 1000 and
            // bottom -2000.
            app.Invoke(new CmdInvertDeconvolutionMirrorPlot(app, child(ItemType.MirrorPlotTop).ItemID));

            Assert.Equal(-bottom, at(ItemType.MirrorPlotTop), 3);
            Assert.Equal(-top, at(ItemType.MirrorPlotBottom), 3);

            app.Invoke(new CmdOffsetDeconvolutionMirrorPlot(app, child(ItemType.MirrorPlotTop).ItemID, true));

            // The parent is read once, and the OffsetXAxes check after turning the offset off
            // reads the same object.
            MirrorPlotParent parent = (MirrorPlotParent)plot.DataObj;
            Assert.True(parent.OffsetXAxes);
            // Each side moves away from the axis by a tenth of its own height.
            Assert.Equal(-bottom * 1.1, at(ItemType.MirrorPlotTop), 1);
            // With top 2000 and bottom -1000 before the swap, the offset sides read 1100 and
            // -2200.
            Assert.Equal(-top * 1.1, at(ItemType.MirrorPlotBottom), 1);

            app.Invoke(new CmdOffsetDeconvolutionMirrorPlot(app, child(ItemType.MirrorPlotTop).ItemID, false));
            // The offset is turned off before the difference is added.
            app.Invoke(new CmdAddDeconvolutionMirrorPlotDifference(app, child(ItemType.MirrorPlotTop).ItemID));

            Assert.False(parent.OffsetXAxes);
            // The overlay is the sum of the current sides: 1000 + (-2000) = -1000, which is
            // -bottom - top.
            Assert.Equal(-bottom - top, at(ItemType.MirrorPlotOverlay), 1);

            app.Invoke(new CmdOffsetDeconvolutionMirrorPlot(app, child(ItemType.MirrorPlotTop).ItemID, true));

            // Turning the offset on again, with the difference overlay present, still moves the
            // top side to 1.1 times its height.
            Assert.Equal(-bottom * 1.1, at(ItemType.MirrorPlotTop), 1);
        }

        private static T RoundTrip<T>(T value)
        {
            // Serializes and deserializes through a memory stream, giving a newly built object
            // graph. Position must be reset to 0, or Deserialize would start at the end of the
            // stream.
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, value);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void DataObjectsWithPeaksAndHistoriesSurviveBinarySerialization()
        {
            // The EIC is read without the tree and integrated directly with null parameters, and
            // its peaks are stored on it before copying.
            IDataAccess dataAccess = Open(WriteDataFolder("Serialize.d", true));
            PSetExtractChrom eic = new PSetExtractChrom();
            eic.ChromatogramType = ChromType.EIC;
            eic.IncludeMassRanges.Add(new MinMaxRange(200.1, 200.1));
            IChromatogram chrom = dataAccess.ReadChromatogram(eic)[0];
            IPeakList peaks = null;
            ((IFindPeaks)new FindPeaksChemStationIntegrator()).FindPeaks(chrom, null, ref peaks);
            chrom.PeakList = peaks;
            PSetExtractSpectrum request = new PSetExtractSpectrum();
            request.ScanRange.Add(new MinMaxRange(0.95, 1.05));
            // The spectrum covers A's peak, 0.95 to 1.05 min, and its peaks come from FindPeaksMS.
            ISpectrum spectrum = dataAccess.ReadSpectrum(request)[0];
            IPeakList msPeaks = null;
            new FindPeaksMS().FindPeaks(spectrum, null, ref msPeaks);
            spectrum.PeakList = msPeaks;
            Compound compound = new Compound();
            compound.CompoundNumber = 3;
            compound.RetentionTime = 1.0;
            compound.Mass = 199.09;

            IChromatogram chromCopy = RoundTrip(chrom);
            ISpectrum specCopy = RoundTrip(spectrum);
            Compound cpdCopy = RoundTrip(compound);

            Assert.Equal(chrom.Title, chromCopy.Title);
            Assert.Equal(chrom.XYStore.Count, chromCopy.XYStore.Count);
            Assert.Equal(1, chromCopy.PeakList.Count);
            Assert.Equal(((IChromPeak)chrom.PeakList[0]).Area, ((IChromPeak)chromCopy.PeakList[0]).Area, 6);
            // The processing history's algorithm name must survive, not just the data.
            Assert.Equal(chrom.XYProcessingHistory.AlgorithmInfo.Name, chromCopy.XYProcessingHistory.AlgorithmInfo.Name);
            Assert.Equal(ChromType.EIC, chromCopy.Description.ChromType);
            Assert.Equal(spectrum.PeakList.Count, specCopy.PeakList.Count);
            Assert.Equal(spectrum.PeakList[0].CenterX, specCopy.PeakList[0].CenterX, 9);
            // The copy is still an ITofSpectrum, so the concrete type is kept, not just the
            // general interface.
            Assert.IsAssignableFrom<ITofSpectrum>(specCopy);
            Assert.Equal(3, cpdCopy.CompoundNumber);
            Assert.Equal(199.09, cpdCopy.Mass, 9);
            // The label combines number and time: compound 3 at 1.0 min gives Cpd 3: 1.000.
            Assert.Equal("Cpd 3: 1.000", cpdCopy.Label);
        }

        // A sequence match hit saved with the results keeps its MS/MS details, with their
        // fragments, and so its best MS/MS score.
        [Fact]
        public void ASequenceMatchHitKeepsItsMsMsDetailsThroughBinarySerialization()
        {
            BioMatchMsMsDetails details = new BioMatchMsMsDetails();
            details.BioMSMSScore = 42.5;
            details.Fragments.Add(new BioMatchProductIon());
            BioMatchHit hit = new BioMatchHit();
            hit.BioPrecursorDetails.Add(details);

            BioMatchHit copy = RoundTrip(hit);

            // BioHitBestMSMSScore is derived from the copy's details, so 42.5 shows that they
            // survived.
            Assert.Equal(42.5, copy.BioHitBestMSMSScore);
            Assert.Single(copy.BioPrecursorDetails[0].Fragments);
        }

        [Fact]
        public void EveryChromatogramIntegratorFindsTheTwoPeaksOfTheTic()
        {
            // Ten integrators run on the TIC. Each gets its own clone, so peaks one of them leaves
            // on the chromatogram cannot reach the next.
            IDataAccess dataAccess = Open(WriteDataFolder("Integrators.d", true));
            PSetExtractChrom tic = new PSetExtractChrom();
            tic.ChromatogramType = ChromType.TIC;
            IChromatogram chrom = dataAccess.ReadChromatogram(tic)[0];
            IFindPeaks[] integrators =
            {
                new FindPeaksChemStationIntegrator(), new FindPeaksGeneralChrom(), new GenieFindPeaks(),
                new CoreAgileIntegratorWrapper(AgileIntegratorVersion.CoreAgileIntegrator), new CoreAgileIntegratorWrapper(AgileIntegratorVersion.CoreAgileIntegrator2),
                new OriginalMsMsInt(), new LcMsMsIntFlatBase(), new LcMsMsIntCurvedBase(), new GcMsIntFlatBase(), new GcMsIntCurvedBase(),
            };
            foreach (IFindPeaks integrator in integrators)
            {
                IPeakList peaks = null;
                integrator.FindPeaks(chrom.Clone(), null, ref peaks);

                // The message names the integrator and the count it found.
                Assert.True(peaks.Count == 2, integrator.GetType().Name + " found " + peaks.Count + " peaks");
                Assert.InRange(peaks[0].CenterX, 0.99, 1.01);
                // Centers must lie within 0.01 of each apex. The height check that follows expects
                // 1.3 x 20000 = 26000 within 5 %, that is 24700 to 27300.
                Assert.InRange(peaks[1].CenterX, 1.99, 2.01);
                // Above the baseline of 100: the heights of the two compounds' ions.
                Assert.InRange(peaks[1].Height, 0.95 * 1.3 * HeightB, 1.05 * 1.3 * HeightB);
            }
        }

        // A dip of 800 below a level of 1000 at 1.0 min, and the timed event that turns negative
        // peak detection on at 0 min: the ChemStation integrators (the program's, and find by
        // formula's light-weight one) integrate the dip.
        [Fact]
        public void TheChemStationIntegratorsFindTheNegativePeakThatTheTimedEventTurnsOn()
        {
            List<double> x = new List<double>();
            List<float> y = new List<float>();
            // 201 points from 0 to 2 min; the dip bottoms out at 1000 - 800 = 200 at 1.0 min.
            for (int i = 0; i <= 200; i++)
            {
                x.Add(i * 0.01);
                y.Add((float)(1000 - Gauss(i * 0.01, 1.0, 0.03, 800)));
            }
            PSetChemStationIntegratorSettings settings = new PSetChemStationIntegratorSettings();
            // The Negative timed event is switched on at 0.0 min, the start of the data.
            settings.AddNewTimedEvent(new PSetIntegrationEvent(IntegrationEventType.Negative, 0.0, true));
            FindPeaksChemStationIntegratorParameters parameters = new FindPeaksChemStationIntegratorParameters();
            parameters.IntegratorSettings = settings;
            parameters.PeakFilterParameters = new PSetChromPeakFilter();
            Chromatogram chrom = new Chromatogram();
            chrom.XYStore = new FXArrayStore(x.ToArray(), y.ToArray(), new DataUnits(DataValueType.RetentionTime, DataUnit.Minutes, DataValueType.AbsoluteAbundance, DataUnit.Counts));
            IPeakList peaks = null;

            ((IFindPeaks)new FindPeaksChemStationIntegrator()).FindPeaks(chrom, parameters, ref peaks);
            // LwFindPeaksChemStationIntegrator gets the same parameters, with the data wrapped as
            // BDAChromData.
            ILwChromPeakList lwPeaks = ((ILwIntegrator)new LwFindPeaksChemStationIntegrator()).FindChromPeaks(parameters,
                new BDAChromData(x.ToArray(), y.ToArray(), null, null, DeviceType.QTOF, MSScanType.Scan, IonPolarity.Positive));

            // (The stand-in integrator also takes the dip's rise for a peak, at 1.19 min.)
            int negative = 0, lwAtTheDip = 0;
            // Only peaks centered within 0.01 min of the dip count, and for
            // FindPeaksChemStationIntegrator only those flagged Negative, so any other peak found
            // is ignored.
            foreach (IChromPeak peak in peaks)
            {
                negative += peak.PeakType == PeakFlags.Negative && Math.Abs(peak.CenterX - 1.0) < 0.01 ? 1 : 0;
            }
            for (int i = 0; i < lwPeaks.Count; i++)
            {
                lwAtTheDip += Math.Abs(lwPeaks[i].CenterX - 1.0) < 0.01 ? 1 : 0;
            }
            Assert.Equal(1, negative);
            Assert.Equal(1, lwAtTheDip);
        }

        // Timed shoulder events as both ChemStation integrators hand them to the integrator: Off
        // turns shoulders off, Indicated (the program's Manual) turns extended shoulders on.
        [Fact]
        public void TheChemStationIntegratorsSendTheTimedShoulderModes()
        {
            // Shoulders are set to Off at 0.5 min, then to Indicated at 1.0 min.
            PSetChemStationIntegratorSettings settings = new PSetChemStationIntegratorSettings();
            settings.AddNewTimedEvent(new PSetIntegrationEvent(IntegrationEventType.Shoulders, 0.5, ShoulderModeType.Off));
            settings.AddNewTimedEvent(new PSetIntegrationEvent(IntegrationEventType.Shoulders, 1.0, ShoulderModeType.Indicated));
            foreach (object integrator in new object[] { new FindPeaksChemStationIntegrator(), new LwFindPeaksChemStationIntegrator() })
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                // Reflection sets the private m_psetIntSettings and calls the non-public
                // GetScdaParameters on both classes, so both must keep these exact member names. A
                // renamed member gives null here and then a NullReferenceException.
                integrator.GetType().GetField("m_psetIntSettings", flags).SetValue(integrator, settings);
                TwelveToneParameters parms = (TwelveToneParameters)integrator.GetType().GetMethod("GetScdaParameters", flags).Invoke(integrator, null);
                // The timed events must come out in the order added, mapped to ShouldersOff and
                // then ShouldersExtended.
                Assert.Equal(new[] { TimedEventType.ShouldersOff, TimedEventType.ShouldersExtended }, parms.TimedEvents.Select(e => e.EventCode).ToArray());
            }
        }

        // The layered integrator's settings as integration hands them over: a baseline end (or set)
        // lock holds the baseline while on and releases it while off; an unlock ends it at the peak
        // end (sets it at the peak minimum).
        [Fact]
        public void BaselineLockEventsBecomeTheLayeredIntegratorsHoldAndRelease()
        {
            PSetGenieIntegratorSettings settings = new PSetGenieIntegratorSettings();
            settings.AddNewIntegrationEvent(new PSetIntegrationEvent(IntegrationEventType.BaselineEndLock, 0.5, true));
            settings.AddNewIntegrationEvent(new PSetIntegrationEvent(IntegrationEventType.BaselineEndLock, 1.0, false));
            settings.AddNewIntegrationEvent(new PSetIntegrationEvent(IntegrationEventType.BaselineEndUnlock, 1.5, true));
            settings.AddNewIntegrationEvent(new PSetIntegrationEvent(IntegrationEventType.BaselineSetLock, 2.0, true));
            settings.AddNewIntegrationEvent(new PSetIntegrationEvent(IntegrationEventType.BaselineSetUnlock, 2.5, true));

            // ConvertToGenieAlgorithmPSet builds the integrator's parameters, and one timed event
            // is expected per added event, in the same order.
            List<GenieTimedEvent> events = QualUtilities.ConvertToGenieAlgorithmPSet(settings).TimedEvents;

            Assert.Equal(new[] { GenieTimedEventCode.BaselineEndAndHold, GenieTimedEventCode.BaselineEndAndRelease, GenieTimedEventCode.BaselineEndPeakEnd,
                GenieTimedEventCode.BaselineSetAndHold, GenieTimedEventCode.BaselineSetPeakMinimum },
                events.ConvertAll(e => e.Code).ToArray());
        }

        // A method holding the data parameter sets, kept as the program keeps its own.
        private class DataSetsMethod : DAMethod
        {
            /// <summary>
            /// Name of the single sub-group of sets that the method holds.
            /// </summary>
            public const string Group = "Data";
            /// <summary>
            /// Each type is added under its own type name, so the names must be unique:
            /// Dictionary.Add throws on a duplicate.
            /// </summary>
            public static readonly Type[] Types =
            {
                typeof(PSetChargeStateAssignment), typeof(PSetChemStationIntegratorSettings), typeof(PSetChromPeakFilter), typeof(PSetCoreAgile),
                typeof(PSetDeconvolution), typeof(PSetDeviceDelayInfo), typeof(PSetExcludeMass), typeof(PSetExtractChrom), typeof(PSetExtractSpectrum),
                typeof(PSetGenieIntegrator), typeof(PSetIntegratorSelection), typeof(PSetMSPeakFilter), typeof(PSetManualIntegration),
                typeof(PSetMsMsIntegrator), typeof(PSetPeakID), typeof(PSetPeakSpectrumExtraction), typeof(PSetRiDeconvolution),
                typeof(PSetSamplePurity), typeof(PSetSignalToNoise), typeof(PSetSmoothing), typeof(PSetStoredDataOptions),
                typeof(PSetSystemSuitability), typeof(PSetTimeRangeCollection), typeof(PSetTofCalibration), typeof(PSetTofPeakFinder),
            };

            /// <summary>
            /// Registers every type in Types under its name as one sub-group, which the indexer
            /// then reaches by that name.
            /// </summary>
            public DataSetsMethod()
            {
                Dictionary<string, Type> group = new Dictionary<string, Type>();
                foreach (Type type in Types)
                {
                    group.Add(type.Name, type);
                }
                AddMethodSubGroup(Group, group);
            }

            /// <summary>
            /// Copy constructor used by Clone; it hands the source to the base.
            /// </summary>
            public DataSetsMethod(DataSetsMethod source) : base(source) { }

            public override DAMethod CreateSubClassMethod() { return new DataSetsMethod(); }

            /// <summary>
            /// The sub-group is read from and written to Qual/data.xml under the method folder.
            /// </summary>
            public override void ReadSubClassMethod(string methodDirPath)
            {
                ReadFromXmlFile(Path.Combine(methodDirPath, "Qual", "data.xml"), true, Group);
            }

            public override void WriteSubClassMethod(string methodDirPath)
            {
                WriteToXmlFile(Path.Combine(methodDirPath, "Qual", "data.xml"), true, Group);
            }

            public override bool Persisted { get { return true; } }

            public override object Clone() { return new DataSetsMethod(this); }
        }

        [Fact]
        public void DataParameterSetsAreSavedInMethodsAndReadBack()
        {
            // data.m sits under the test's root and is removed with it.
            string folder = Path.Combine(m_root, "data.m");
            DataSetsMethod method = new DataSetsMethod();
            // Sets are cloned from the method, changed and stored back.
            PSetExtractChrom eic = (PSetExtractChrom)method["PSetExtractChrom"].Clone();
            eic.ChromatogramType = ChromType.EIC;
            // Two range kinds the reader must recreate by type: an asymmetric range with spans 0.3
            // and 0.7, and a ppm range.
            eic.IncludeMassRanges.Add(new AsymmetricRange(301.14, 0.3, 0.7));
            eic.IncludeMassRanges.Add(new CenterWidthPpmRange(455.2, 20));
            method["PSetExtractChrom"] = eic;
            PSetCoreAgile agile = (PSetCoreAgile)method["PSetCoreAgile"].Clone();
            agile.TimeSegments = new CoreList<double>(new double[] { 0.0, 2.5 });
            method["PSetCoreAgile"] = agile;
            // Some sets are built with constructors that take their values directly instead of
            // being cloned from the method.
            PSetDeviceDelayInfo delays = new PSetDeviceDelayInfo(DeviceType.DiodeArrayDetector, 1, 0.12);
            method["PSetDeviceDelayInfo"] = delays;
            PSetTofCalibration calibration = new PSetTofCalibration(1.0002, 0.0004);
            method["PSetTofCalibration"] = calibration;
            PSetSystemSuitability suitability = (PSetSystemSuitability)method["PSetSystemSuitability"].Clone();
            suitability.PharmacopoeiaType = Pharmacopoeia.EP;
            method["PSetSystemSuitability"] = suitability;

            method.WriteMethod(folder);
            DataSetsMethod read = new DataSetsMethod();
            read.ReadMethod(folder);

            // Every registered type must read back equal, with the type name in the failure
            // message.
            foreach (Type type in DataSetsMethod.Types)
            {
                Assert.True(read[type.Name].Equals(method[type.Name]), type.Name + " differs after reading back");
            }
            RangeCollection ranges = ((PSetExtractChrom)read["PSetExtractChrom"]).IncludeMassRanges;
            Assert.IsType<AsymmetricRange>(ranges[0]);
            Assert.Equal(0.7, ((AsymmetricRange)ranges[0]).HighSpan, 9);
            Assert.Equal(2.5, ((PSetCoreAgile)read["PSetCoreAgile"]).TimeSegments[1], 9);
            Assert.Equal(0.12, ((IPSetDeviceDelayInfo)read["PSetDeviceDelayInfo"]).GetDelay(DeviceType.DiodeArrayDetector, 1), 9);
            Assert.Equal(Pharmacopoeia.EP, ((PSetSystemSuitability)read["PSetSystemSuitability"]).PharmacopoeiaType);
        }





}
}
