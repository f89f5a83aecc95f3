/*
 * Builds small synthetic LC/MS data folders on disk and runs them through the application's
 * command objects: a reference and a sample are opened, compounds are found in both, the reference
 * is compared with the sample, and the resulting difference items are read back through a
 * data-item query. Every scenario starts from WriteDataFolder, whose text scan file is what the
 * commands then open. The helpers share no state beyond the per-test temporary root, which each
 * test instance creates and Dispose deletes. SaveComparedSample does a whole compare in its own
 * AppManager and saves the results. The viewer tests then load those results into a second
 * session. The last test drives the compare file-selection control through reflection.
 */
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
    // Compare analyses (P1) and the compare results the viewer (P2) opens: two .d folders in
    // the device layer's text form, a reference with two compounds and a sample with the same two
    // and one more, each an (M+H)+ isotope cluster eluting as a Gaussian peak.
    public class CompareTests : IDisposable
    {
        /// <summary>
        /// Formulas of the reference's compounds; each sample lists these two first, so they share
        /// positions, and so apexes, with the reference.
        /// </summary>
        private static readonly string[] ReferenceFormulas = { "C6H12O6", "C17H19NO3" };
        private const string ExtraFormula = "C21H23NO5";
        /// <summary>
        /// Retention-time apexes in minutes, taken by a formula's position in the list passed to
        /// WriteDataFolder, not by the formula itself. This is why a folder can hold at most three
        /// formulas.
        /// </summary>
        private static readonly double[] Apexes = { 1.0, 2.0, 3.0 };
        /// <summary>
        /// Per-test scratch folder; every data folder a test writes goes under it, and Dispose
        /// removes it with all contents.
        /// </summary>
        private readonly string m_root;

        public CompareTests()
        {
            // A GUID in the name keeps concurrent test instances from sharing or deleting each
            // other's folders.
            m_root = Path.Combine(Path.GetTempPath(), "CompareTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        /// <summary>
        /// MS-only variant: the same folder layout with no product ion scans.
        /// </summary>
        private static string WriteDataFolder(string root, string name, params string[] formulas)
        {
            return WriteDataFolder(root, name, false, formulas);
        }

        // With msms, each scan near a compound's apex is followed by a product ion scan of its
        // (M+H)+ with two fragments.
        private static string WriteDataFolder(string root, string name, bool msms, params string[] formulas)
        {
            string folder = Path.Combine(root, name);
            // The scan file must sit in an AcqData subfolder of the .d folder; the folder itself
            // is returned for the open commands.
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            SpeciesDefinition mh = new SpeciesDefinition(1, -1, 1, "H");
            List<SpectralPeak[]> clusters = new List<SpectralPeak[]>();
            foreach (string formula in formulas)
            {
                // Clusters are added in the same order as the formulas, so index c selects both a
                // compound's cluster and its apex in Apexes.
                clusters.Add(MSCalculator.CalculateIsotopePattern(formula, mh).Peaks);
            }
            // The header line comes first, then one block per scan, each a "Scan ..." line
            // followed by "m/z height" lines.
            StringBuilder sb = new StringBuilder("Storage = Centroid\n");
            // Runs for 401 survey scans, from 0 to 4.00 minutes in steps of 0.01, which covers all
            // three apexes.
            for (int i = 0; i <= 400; i++)
            {
                double rt = i * 0.01;
                // The "R" format with the invariant culture writes round-trippable numbers with a
                // dot as the decimal separator on any machine culture.
                sb.AppendLine("Scan RT=" + rt.ToString("R", CultureInfo.InvariantCulture) + " Level=1 Polarity=+");
                // A fixed peak at 150.0 is written into every survey scan, so no scan is ever
                // empty, even far from every compound.
                sb.AppendLine("150.0 100");
                for (int c = 0; c < clusters.Count; c++)
                {
                    // A Gaussian with a 0.03 minute width and a peak of 100000. For example, 0.03
                    // from the apex gives 100000·e^-0.5 ≈ 60653, and 0.11 away gives about 121.
                    double height = 100000 * Math.Exp(-0.5 * Math.Pow((rt - Apexes[c]) / 0.03, 2));
                    // Heights under 50 are left out. At 0.12 from the apex the height is about
                    // 33.5, so each compound appears only within ±0.11 minutes: 23 scans.
                    if (height < 50)
                    {
                        continue;
                    }
                    // Every isotope peak is scaled against the first peak of its cluster, so the
                    // first peak gets the full Gaussian height and the others keep their ratio to
                    // it.
                    double top = clusters[c][0].Height;
                    foreach (SpectralPeak peak in clusters[c])
                    {
                        double y = height * peak.Height / top;
                        // Isotope lines under 5 are dropped, so the small cluster members fade out
                        // before the main one does.
                        if (y >= 5)
                        {
                            sb.AppendLine(peak.CentroidMZ.ToString("R", CultureInfo.InvariantCulture) + " " + y.ToString("R", CultureInfo.InvariantCulture));
                        }
                    }
                }
                // The msms flag is part of the loop condition, so without it no product ion scan
                // is written at all.
                for (int c = 0; msms && c < clusters.Count; c++)
                {
                    // The 0.035 window takes the scans 0.03 or less from the apex. At apex 1.0
                    // these are 0.97 to 1.03, seven product scans per compound.
                    if (Math.Abs(rt - Apexes[c]) < 0.035)
                    {
                        double precursor = clusters[c][0].CentroidMZ;
                        // Adding 0.001 to the time places each product scan just after its survey
                        // scan and before the next survey scan, 0.01 later. Its precursor is the
                        // first isotope's m/z.
                        sb.AppendLine("Scan RT=" + (rt + 0.001).ToString("R", CultureInfo.InvariantCulture) + " Level=2 Polarity=+ Precursor=" + precursor.ToString("R", CultureInfo.InvariantCulture) + " CE=20");
                        // Each product scan holds two fragment lines at fixed offsets below the
                        // precursor, with fixed heights of 4000 and 2000.
                        sb.AppendLine((precursor - 18.0106).ToString("R", CultureInfo.InvariantCulture) + " 4000");
                        sb.AppendLine((precursor - 44.0262).ToString("R", CultureInfo.InvariantCulture) + " 2000");
                    }
                }
            }
            // The whole run is built in memory and written in one go, replacing any scan file
            // already in that folder.
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), sb.ToString());
            return folder;
        }

        /// <summary>
        /// Returns every data item of one ItemType known to the session, through a single equality
        /// condition on the item type.
        /// </summary>
        private static IDataItem[] Items(AppManager app, ItemType type)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemType, Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompareOptions.EqualTo, type);
            return app.QueryForDataItems(query);
        }

        private static int AnalysisId(AppManager app, string folder)
        {
            foreach (IDataItem item in Items(app, ItemType.Analysis))
            {
                Analysis analysis = item.DataObj as Analysis;
                // Paths are compared in full form with a trailing '/' trimmed from both sides, so
                // a stored path that ends in a separator still matches. Ordinal comparison makes
                // the match case-sensitive.
                if (analysis != null && string.Equals(Path.GetFullPath(analysis.FilePath).TrimEnd('/'), Path.GetFullPath(folder).TrimEnd('/'), StringComparison.Ordinal))
                {
                    return item.ItemID;
                }
            }
            // Reached when no opened analysis has the folder's path, for instance when the open
            // command failed.
            throw new InvalidOperationException("not open: " + folder);
        }

        // P1: open the reference and the sample, find their compounds (molecular features) and
        // compare them; the sample's id is handed back.
        private static int Compare(AppManager app, string reference, string sample)
        {
            // The session is initialised before anything is opened. Both folders open in one
            // command without loading a method.
            new CmdInitializeApplication(app).Execute();
            new CmdOpenAnalysisFile(app, new string[] { reference, sample }, AnalysisMethodLoadOptions.DoNotLoadMethod, false, false).Execute();
            // Ids are only known once the files are open, so each is looked up by its path.
            int referenceId = AnalysisId(app, reference);
            int sampleId = AnalysisId(app, sample);
            // Compounds are found in both analyses before the compare, which then matches the
            // reference's compounds against the sample's.
            new CmdFindCompounds(app, AppOperations.ExtractCompoundsMassHunterMSMS, new int[] { referenceId, sampleId }, null).Execute();
            // The reference id is passed alone and the samples as an array. The sample id is
            // returned because the saved results belong to it.
            new CmdCompareAnalysis(app, referenceId, new int[] { sampleId }).Execute();
            return sampleId;
        }

        /// <summary>
        /// P1 compares a reference (two compounds) and a sample (one more) in the root folder and
        /// saves the compare results into the sample, whose path is returned.
        /// </summary>
        internal static string SaveComparedSample(string root, bool msms = false)
        {
            // Folder names are fixed, so callers that need two compared samples must pass
            // different roots.
            string reference = WriteDataFolder(root, "Reference.d", msms, ReferenceFormulas);
            string sample = WriteDataFolder(root, "Sample.d", msms, ReferenceFormulas[0], ReferenceFormulas[1], ExtraFormula);
            // A session of its own, used only here, so the caller's session never holds these
            // analyses.
            AppManager compared = new AppManager();
            // Compare runs first, inside the argument list, and its sample id tells the save
            // command where the compare results go.
            new CmdSaveCompareResults(compared, new int[] { Compare(compared, reference, sample) }).Execute();
            return sample;
        }

        /// <summary>
        /// Sorts every difference item in the session. Items with no reference compound are
        /// returned as sample-only. Items holding both compounds are counted into matched. An item
        /// with only a reference compound lands in neither.
        /// </summary>
        private static IDifferentialCompound[] OnlyInSample(AppManager app, out int matched)
        {
            List<IDifferentialCompound> onlyInSample = new List<IDifferentialCompound>();
            matched = 0;
            foreach (IDataItem item in Items(app, ItemType.DifferentialCompound))
            {
                IDifferentialCompound difference = (IDifferentialCompound)item.DataObj;
                if (difference.ReferencedCompound == null)
                {
                    onlyInSample.Add(difference);
                }
                else if (difference.SampleCompound != null)
                {
                    matched++;
                }
            }
            return onlyInSample.ToArray();
        }

        [Fact]
        public void CompareAnalyses_FindsTheCompoundOnlyTheSampleHolds()
        {
            // The sample's third formula takes Apexes[2], so the extra compound elutes at 3.0
            // minutes and the shared ones at 1.0 and 2.0.
            string reference = WriteDataFolder(m_root, "Reference.d", ReferenceFormulas);
            string sample = WriteDataFolder(m_root, "Sample.d", ReferenceFormulas[0], ReferenceFormulas[1], ExtraFormula);

            AppManager app = new AppManager();
            Compare(app, reference, sample);

            List<IDifferentialCompound> onlyInSample = new List<IDifferentialCompound>();
            int matched = 0;
            // Same classification as OnlyInSample, written out in place.
            foreach (IDataItem item in Items(app, ItemType.DifferentialCompound))
            {
                IDifferentialCompound difference = (IDifferentialCompound)item.DataObj;
                if (difference.ReferencedCompound == null)
                {
                    onlyInSample.Add(difference);
                }
                else if (difference.SampleCompound != null)
                {
                    matched++;
                }
            }
            // Both shared formulas must be matched, and exactly one difference may lack a
            // reference compound.
            Assert.Equal(2, matched);
            IDifferentialCompound extra = Assert.Single(onlyInSample);
            // Precision 1 compares to one decimal place, so 3.0 ± 0.05 passes.
            Assert.Equal(Apexes[2], extra.SampleCompound.RetentionTime, 1);
            // The expected mass is the extra formula's first isotope m/z less 1.007276, compared
            // to two decimal places.
            Assert.Equal(MSCalculator.CalculateIsotopePattern(ExtraFormula, new SpeciesDefinition(1, -1, 1, "H")).Peaks[0].CentroidMZ - 1.007276, extra.SampleCompound.Mass, 2);
        }

        // P1 compares one reference with two samples and closes the reference: both comparisons
        // that use it go with it.
        [Fact]
        public void ClosingTheReference_RemovesEveryComparisonThatUsesIt()
        {
            string reference = WriteDataFolder(m_root, "Reference.d", ReferenceFormulas);
            string sample1 = WriteDataFolder(m_root, "Sample1.d", ReferenceFormulas[0], ReferenceFormulas[1], ExtraFormula);
            // Apexes follow position, so here the extra formula is second and elutes at 2.0, where
            // the reference's second compound elutes. Sample2 therefore shares only the first
            // compound with the reference.
            string sample2 = WriteDataFolder(m_root, "Sample2.d", ReferenceFormulas[0], ExtraFormula);

            AppManager app = new AppManager();
            new CmdInitializeApplication(app).Execute();
            new CmdOpenAnalysisFile(app, new string[] { reference, sample1, sample2 }, AnalysisMethodLoadOptions.DoNotLoadMethod, false, false).Execute();
            int referenceId = AnalysisId(app, reference);
            int[] sampleIds = { AnalysisId(app, sample1), AnalysisId(app, sample2) };
            new CmdFindCompounds(app, AppOperations.ExtractCompoundsMassHunterMSMS, new int[] { referenceId, sampleIds[0], sampleIds[1] }, null).Execute();
            // One compare command with two samples yields one DifferentialAnalysis item per
            // sample, as the next assertion checks.
            new CmdCompareAnalysis(app, referenceId, sampleIds).Execute();
            Assert.Equal(2, Items(app, ItemType.DifferentialAnalysis).Length);

            // Only the reference is closed; both samples stay open.
            new CmdCloseAllFiles(app, new int[] { referenceId }).Execute();

            Assert.Empty(Items(app, ItemType.DifferentialAnalysis));
            // The two remaining analyses are the samples, so closing the reference took only its
            // comparisons with it.
            Assert.Equal(2, Items(app, ItemType.Analysis).Length);
        }

        // P2 opens what P1 saved: the compare results written into the sample folder load into a
        // new session (as the viewer starts on that folder) with the same difference.
        [Fact]
        public void SavedCompareResults_LoadWithTheSample()
        {
            // The compare is saved by another session, so this viewer session starts with nothing
            // open.
            string sample = SaveComparedSample(m_root);

            AppManager viewer = new AppManager();
            new CmdInitializeApplication(viewer).Execute();
            // Compare mode is set before loading, as the viewer is when it starts on a folder.
            new CmdChangeNavigationMode(viewer, AppNavigationMode.Compare).Execute();
            // Only the sample folder is passed, and its saved results carry the difference items.
            new CmdLoadCompareResults(viewer, sample).Execute();

            int matched;
            // The loaded items must classify the same way as in the session that compared them.
            IDifferentialCompound extra = Assert.Single(OnlyInSample(viewer, out matched));
            Assert.Equal(2, matched);
            Assert.Equal(Apexes[2], extra.SampleCompound.RetentionTime, 1);
        }

        // P2's next sample in one session: the first sample's compare results, with the data its
        // highlighted compound extracted, close with the file, and the second's load (its saved ids
        // remapped to the session's, which now overlap them) lists its own compounds.
        [Fact]
        public void SavedCompareResults_LoadAfterTheFirstSampleClosed()
        {
            // Separate roots, because SaveComparedSample always uses the same folder names.
            string first = SaveComparedSample(Path.Combine(m_root, "1"));
            string second = SaveComparedSample(Path.Combine(m_root, "2"));

            AppManager viewer = new AppManager();
            new CmdInitializeApplication(viewer).Execute();
            new CmdChangeNavigationMode(viewer, AppNavigationMode.Compare).Execute();
            new CmdLoadCompareResults(viewer, first).Execute();
            // The first DifferentialResultData item is highlighted, then the third difference, so
            // the extract command below has a highlighted compound to work on.
            new CmdHighlightDataItem(viewer, Items(viewer, ItemType.DifferentialResultData)[0].ItemID, null).Execute();
            // Index 2 needs at least three DifferentialCompound items, one per compound in the
            // saved sample.
            new CmdHighlightDataItem(viewer, Items(viewer, ItemType.DifferentialCompound)[2].ItemID, null).Execute();
            // Extracts the highlighted compound's MS result, adding data items that the close must
            // also take away.
            new CmdExtractDifferentialCpdResults(viewer, CpdDataObjectType.Compound_MSResult).Execute();
            // A null id list closes every open file, which must also drop the loaded compare
            // results.
            new CmdCloseAllFiles(viewer, null).Execute();
            Assert.Empty(Items(viewer, ItemType.DifferentialCompound));

            // The second load gets new session ids while keeping the parent links between its own
            // items.
            new CmdLoadCompareResults(viewer, second).Execute();
            int matched;
            Assert.Single(OnlyInSample(viewer, out matched));
            Assert.Equal(2, matched);
            foreach (IDataItem item in Items(viewer, ItemType.DifferentialCompound))
            {
                // No loaded difference may list itself as its parent, which would happen if a
                // remapped id collided with its parent's.
                Assert.NotEqual(item.ItemID, item.ParentID);
            }
        }

        // Compare Data Files: double-clicking the sample list with two samples selected moves both
        // back to the opened files (each move shifted the selected indices still to be walked, so
        // the second was skipped or the walk threw).
        [Fact]
        public void DoubleClickingTheSampleListMovesEverySelectedSampleBackToTheOpenedFiles()
        {
            // The control compares current against original. Only current's lists change here.
            PSetQualCompareDataFiles original = new PSetQualCompareDataFiles();
            PSetQualCompareDataFiles current = new PSetQualCompareDataFiles();
            foreach (string name in new[] { "A.d", "B.d", "C.d" })
            {
                // Three sample files, all under the test root, in the order the list box shows
                // them.
                current.SampleFiles.Add(Path.Combine(m_root, name));
            }
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            using (SelectCompareDataFiles control = new SelectCompareDataFiles())
            {
                form.Controls.Add(control);
                // The form is shown so the control and its list box are created before items are
                // selected.
                form.Show();
                ((IParamControl)control).ParameterSets = new PSetReferences[] { new PSetReferences(original, current) };
                // The private list box is fetched by its field name; renaming that field breaks
                // the test.
                System.Windows.Forms.ListBox samples = WindowDriver.Field<System.Windows.Forms.ListBox>(control, "m_listBoxSampleFiles");
                samples.SetSelected(0, true);
                // Indices 0 and 2 select A.d and C.d, with B.d unselected between them.
                samples.SetSelected(2, true);

                // The private double-click handler is found by name and called with the list box
                // as sender. If it is renamed, GetMethod returns null and the test fails with a
                // null reference.
                typeof(SelectCompareDataFiles).GetMethod("m_listBoxSampleFiles_DoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(control, new object[] { samples, EventArgs.Empty });

                // Only B.d stays a sample; A.d and C.d move to OpenedFiles in their original
                // order.
                Assert.Equal(new[] { Path.Combine(m_root, "B.d") }, current.SampleFiles);
                Assert.Equal(new[] { Path.Combine(m_root, "A.d"), Path.Combine(m_root, "C.d") }, current.OpenedFiles);
                // The list box shows file names only, so the single remaining item is "B.d".
                Assert.Equal(new object[] { "B.d" }, System.Linq.Enumerable.Cast<object>(samples.Items));
                form.Close();
            }
        }
    }
}
