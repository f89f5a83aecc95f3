/*
 * Drives the qualitative program's Windows Forms controls on real, shown forms and checks what
 * they do. Helpers build each control's inputs: parameter set pairs whose current set is a clone
 * of the original, the Compound DataTable, small data item and data action classes, a compound
 * table filled with compounds, and a profile spectrum with found peaks. Each test puts a panel on
 * a form, gives it sets or data, then drives its private controls. WindowDriver reaches those
 * controls by field name, and Application.DoEvents lets queued events run. The test then asserts
 * on list, grid, exported or parameter set state. Temporary folders, libraries and files get GUID
 * names under the temp path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace Tests
{
    // The result tables, export panels and plot controls (010) and the library search panels (025).
    public class UiQualTests
    {
        /// <summary>
        /// The original is kept as given and the current set is a clone, so a panel edits only the
        /// clone. The reorder test relies on this: it reads the edits from CurrentPSet and expects
        /// OriginalPSet to still list every library.
        /// </summary>
        static PSetReferences Pair(ParameterSet original)
        {
            PSetReferences pair = new PSetReferences();
            pair.OriginalPSet = original;
            pair.CurrentPSet = (IParameterSet)((ICloneable)original).Clone();
            return pair;
        }

        // The Add Compound to Library dialog's Compound table, as the program builds it.
        static DataTable CompoundTable(QualDataSet rows)
        {
            // Adding through rows.Tables registers the table in the data set, so a panel given the
            // data set can find it by the name Compound. Rows.Add fills values by position in this
            // column order: the two booleans, the seven strings, then Mass. A row given fewer
            // values leaves the remaining columns at their defaults.
            DataTable table = rows.Tables.Add("Compound");
            table.Columns.Add("Add to library", typeof(bool));
            table.Columns.Add("Best", typeof(bool));
            foreach (string column in new[] { "CompoundID", "SpectrumID", "CompoundName", "Description", "Formula", "CASNumber", "IsDuplicate" })
                table.Columns.Add(column, typeof(string));
            table.Columns.Add("Mass", typeof(double));
            return table;
        }

        static string[] Libraries(IPSetMultipleLibrarySelection selection)
        {
            // Reads the paths back by index from 0 to Count - 1, so they come out in selection
            // order; an empty selection gives an empty array.
            return Enumerable.Range(0, selection.Count).Select(i => selection.GetPSetLibrarySelection(i).SpectralLibraryPath).ToArray();
        }

        /// <summary>The library search panel on a form, editing copies of the method's sets for these libraries.</summary>
        static LibrarySearchUIControl LibrarySearchPanel(Form form, string[] libraries, out PSetReferences[] sets)
        {
            // Each path gets one selection entry and one default search parameters entry, so both
            // lists have the same length and order. The sets array order matters: callers take
            // sets[0] as the search set and sets[1] as the selection.
            PSetLibrarySearch search = new PSetLibrarySearch();
            PSetMultipleLibrarySelection selection = new PSetMultipleLibrarySelection();
            foreach (string path in libraries)
            {
                PSetLibrarySelection library = new PSetLibrarySelection();
                library.SpectralLibraryPath = path;
                selection.Append(library);
                search.PSetMultipleLibrarySearchParameters.Append(new PSetLibrarySearchParameters());
            }
            PSetSearchLibraryOptions options = new PSetSearchLibraryOptions();
            options.PerformUnitMassLibrarySearch = true;
            sets = new[] { Pair(search), Pair(selection), Pair(options) };

            // The form is shown before ParameterSets is assigned, so the panel already has its
            // handle when it loads the sets.
            LibrarySearchUIControl panel = new LibrarySearchUIControl();
            form.Controls.Add(panel);
            form.Show();
            ((IParamControl)panel).ParameterSets = sets;
            return panel;
        }

        [Fact]
        public void LibrarySearchPanelRemovesAndReordersTheLibraryList()
        {
            // Each library is a directory ending in .L inside one unique folder, so the finally
            // block can remove them all with a single recursive delete.
            string folder = Path.Combine(Path.GetTempPath(), "uiqual-libs-" + Guid.NewGuid().ToString("N"));
            string[] paths = new[] { "a.L", "b.L", "c.L" }.Select(name => Path.Combine(folder, name)).ToArray();
            foreach (string path in paths)
            {
                Directory.CreateDirectory(path);
            }
            try
            {
                using (Form form = new Form())
                {
                    PSetReferences[] sets;
                    LibrarySearchUIControl panel = LibrarySearchPanel(form, paths, out sets);
                    ListBox list = WindowDriver.Field<ListBox>(panel, "m_lstBoxLibrarySelection");
                    Assert.Equal(paths, list.Items.Cast<string>().ToArray());
                    // A freshly loaded panel must report its current sets equal to the originals
                    // before any edit is made.
                    Assert.True(((IParamControl)panel).AreParameterSetsEqual());

                    // Trace: the list starts as a, b, c. Removing index 1 drops b and leaves a, c.
                    // Selecting index 1 picks c, and Move Up gives c, a.
                    list.SelectedIndex = 1;
                    WindowDriver.Field<Button>(panel, "m_btnRemoveLibrary").PerformClick();
                    list.SelectedIndex = 1;
                    WindowDriver.Field<Button>(panel, "m_btnMoveUp").PerformClick();
                    Application.DoEvents();

                    Assert.Equal(new[] { paths[2], paths[0] }, list.Items.Cast<string>().ToArray());
                    // The current selection follows the list box and the search parameter list
                    // shrinks to two entries, while the original selection still holds all three
                    // paths.
                    Assert.Equal(new[] { paths[2], paths[0] }, Libraries((IPSetMultipleLibrarySelection)sets[1].CurrentPSet));
                    Assert.Equal(2, ((IPSetLibrarySearch)sets[0].CurrentPSet).PSetMultipleLibrarySearchParameters.Count);
                    Assert.Equal(paths, Libraries((IPSetMultipleLibrarySelection)sets[1].OriginalPSet));
                    Assert.False(((IParamControl)panel).AreParameterSetsEqual());
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LibrarySearchPanelOpensOnALibraryThatIsGone()
        {
            // This path is never created, so the panel opens on a library that does not exist; it
            // still lists it but must report the current set invalid.
            string missing = Path.Combine(Path.GetTempPath(), "uiqual-gone-" + Guid.NewGuid().ToString("N") + ".L");
            using (Form form = new Form())
            {
                PSetReferences[] sets;
                LibrarySearchUIControl panel = LibrarySearchPanel(form, new[] { missing }, out sets);

                Assert.Equal(new[] { missing }, WindowDriver.Field<ListBox>(panel, "m_lstBoxLibrarySelection").Items.Cast<string>().ToArray());
                Assert.False(((IParamControl)panel).IsCurrentSetValid());
            }
        }

        // The Add Compound to Library dialog's table: a click on a row's box ticks or unticks it once
        // (the panel's CellChange handler toggles the value itself: it was wired twice, and it copied
        // the value into the designer's data source, which the grid no longer shows, by a row it lacks).
        [Fact]
        public void AddCompoundPanelsBoxTogglesOncePerClick()
        {
            QualDataSet rows = new QualDataSet();
            DataTable table = CompoundTable(rows);
            // The values fill only the first five columns: both boxes ticked, compound ID "-1", an
            // empty spectrum ID, and the name Caffeine.
            table.Rows.Add(true, true, "-1", "", "Caffeine");
            using (Form form = new Form())
            {
                LibraryEditingAddCompoundUIControl panel = new LibraryEditingAddCompoundUIControl();
                form.Controls.Add(panel);
                form.Show();
                ((ILibraryEdit)panel).LibraryDataSet = rows;
                Application.DoEvents();
                UltraGrid grid = WindowDriver.Field<UltraGrid>(panel, "m_TableCompounds");
                // The grid's first child control is read as the DataGridView that shows the rows.
                // The loop stops at the first check box column, which is the one whose clicks the
                // asserts read back through Add to library.
                DataGridView view = (DataGridView)grid.Controls[0];
                int box = 0;
                while (!(view.Columns[box] is DataGridViewCheckBoxColumn)) box++;

                // The box starts ticked, so one click must give false and a second click true;
                // toggling twice per click would leave it ticked after the first.
                WindowDriver.ClickCell(view, box, 0);
                Assert.False((bool)table.Rows[0]["Add to library"]);
                WindowDriver.ClickCell(view, box, 0);
                Assert.True((bool)table.Rows[0]["Add to library"]);
            }
        }

        // The Add Compound to Library dialog's library box: a typed library that does not exist is
        // refused on leaving the box; the box and the set keep the library they had.
        [Fact]
        public void AddCompoundPanelRefusesATypedLibraryThatDoesNotExist()
        {
            QualDataSet rows = new QualDataSet();
            DataTable table = CompoundTable(rows);
            PSetReferences pair = Pair(new PSetAddToLibraryCompoundLC());
            using (Form form = new Form())
            {
                LibraryEditingAddCompoundUIControl panel = new LibraryEditingAddCompoundUIControl();
                form.Controls.Add(panel);
                form.Show();
                ((IParamControl)panel).ParameterSets = new[] { pair };
                ((ILibraryEdit)panel).LibraryDataSet = rows;
                TextBox box = WindowDriver.Field<TextBox>(panel, "m_txtSpectralLibraryPath");
                // Typing while the path box has focus and then moving focus to the retention time
                // box makes the path box's leave handling run; DoEvents lets it finish. Both the
                // box and the current set must then hold the value they had before the text was
                // typed.
                box.Focus();
                box.Text = Path.Combine(Path.GetTempPath(), "uiqual-gone-" + Guid.NewGuid().ToString("N") + ".cdb");
                WindowDriver.Field<TextBox>(panel, "m_txtRetentionTime").Focus();
                Application.DoEvents();

                Assert.Equal(string.Empty, box.Text);
                Assert.Equal(string.Empty, ((PSetAddToLibraryCompoundLC)pair.CurrentPSet).SpectralLibraryPath);
            }
        }

        // The Add Compound to Library dialog as the program opens it on a saved library: the
        // settings first, then the compounds; the one the library holds is marked a duplicate and
        // the other is not. Default shows the mass tolerance again, and a library whose query
        // fails reports it, where it had marked every row not duplicate.
        [Fact]
        public void AddCompoundPanelMarksTheCompoundTheSavedLibraryHoldsAsDuplicate()
        {
            // This builds an empty library in a unique folder and adds Caffeine to it with its
            // formula, mass 194.0804, 1.2 and no spectra. AddToLibrary must succeed, or the
            // duplicate check below has nothing to find.
            string library = LibrarySearchTests.CreateEmptyLibrary(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "uiqual-" + Guid.NewGuid().ToString("N"))).FullName);
            PSetAddToLibraryCompoundLC add = new PSetAddToLibraryCompoundLC();
            add.SpectralLibraryPath = library;
            Assert.True(new AddToCDBLibrary().AddToLibrary(LibrarySearchTests.CompoundTable("Caffeine", "C8H10N4O2", 194.0804, 1.2), new ISpectrum[0], add));
            QualDataSet rows = new QualDataSet();
            DataTable table = CompoundTable(rows);
            // Mass is the tenth value. Caffeine matches the saved compound and Theophylline does
            // not. AcceptChanges then marks both rows unchanged.
            table.Rows.Add(true, true, "-1", "", "Caffeine", "", "C8H10N4O2", "", "", 194.0804);
            table.Rows.Add(true, true, "-1", "", "Theophylline", "", "C7H8N4O2", "", "", 180.0647);
            rows.AcceptChanges();
            using (Form form = new Form())
            {
                LibraryEditingAddCompoundUIControl panel = new LibraryEditingAddCompoundUIControl();
                form.Controls.Add(panel);
                form.Show();
                ((IParamControl)panel).ParameterSets = new[] { Pair(add) };
                ((ILibraryEdit)panel).LibraryDataSet = rows;
                DataTable marked = (DataTable)WindowDriver.Field<UltraGrid>(panel, "m_TableCompounds").DataSource;
                // IsDuplicate holds the text Duplicate yes or Duplicate no, read here from the
                // grid's own table in row order.
                Assert.Equal(new[] { "Duplicate yes", "Duplicate no" }, marked.Rows.Cast<DataRow>().Take(2).Select(r => r["IsDuplicate"].ToString()));

                panel.Default();
                // Default must put the mass tolerance box back to 5.00.
                Assert.Equal("5.00", WindowDriver.Field<TextBox>(panel, "m_txtMass").Text);
            }
            // Once the form is closed, the Formula column in the library's Compounds table is
            // renamed, so the duplicate query can no longer run. CheckForDuplicates must then
            // throw instead of returning.
            using (SqlCeConnection connection = new SqlCeConnection("Data Source=" + library))
            {
                connection.Open();
                new SqlCeCommand("ALTER TABLE Compounds RENAME COLUMN Formula TO FormulaOld", connection).ExecuteNonQuery();
            }
            Assert.ThrowsAny<Exception>(() => new AddToCDBLibrary().CheckForDuplicates(table.DataSet, add));
        }

        // The Add Spectra to Library dialog's table sorted by a column header: the row marked Best
        // is the compound handed on, whatever its place in the unsorted table.
        [Fact]
        public void AddSpectraPanelHandsOnTheBestRowOfASortedTable()
        {
            using (Form form = new Form())
            {
                LibraryEditingAddSpectraUIControl panel = new LibraryEditingAddSpectraUIControl();
                form.Controls.Add(panel);
                form.Show();
                ((ILibraryEdit)panel).LibraryDataSet = null;
                DataGridView view = WindowDriver.Field<DataGridView>(panel, "dataGridView1");
                DataTable table = (DataTable)view.DataSource;
                // The values go in by position, with Theophylline first and Caffeine second in the
                // unsorted table.
                table.Rows.Add(false, -1, "Theophylline", "", "C7H8N4O2", 180.0647, 1.5, "");
                table.Rows.Add(false, -1, "Caffeine", "", "C8H10N4O2", 194.0804, 1.2, "");
                Application.DoEvents();

                // Sorting by name puts Caffeine at view row 0 even though it is table row 1.
                // Ticking Best on view row 0 must hand on Caffeine; reading the table at the
                // view's index would give Theophylline instead.
                view.Sort(view.Columns["CompoundName"], System.ComponentModel.ListSortDirection.Ascending);
                view.Rows[0].Cells["Best"].Value = true;

                Assert.Equal("Caffeine", ((ILibraryEdit)panel).LibraryDataSet.Tables["Compound"].Rows[0]["CompoundName"]);
            }
        }

        /// <summary>A result as the program's data tree hands it to a window.</summary>
        class ResultItem : IDataItem
        {
            /// <summary>
            /// The fields are fixed at construction. Exhibit is set true so a window shows the
            /// item. ParentID and DataSourceID are zero, the group is FoundPeaks, and Order calls
            /// every pair of items the same. Each read of the overrides returns a new empty
            /// dictionary.
            /// </summary>
            private readonly int m_id;
            private readonly ItemType m_type;
            private readonly object m_data;
            private readonly DisplayPreferences m_preferences = new DisplayPreferences();

            public ResultItem(int id, ItemType type, object data)
            {
                m_id = id;
                m_type = type;
                m_data = data;
                m_preferences.Exhibit = true;
            }

            public int ItemID { get { return m_id; } }
            public int ParentID { get { return 0; } }
            public int DataSourceID { get { return 0; } }
            public ItemType ItemType { get { return m_type; } }
            public ItemGroup ItemGroup { get { return ItemGroup.FoundPeaks; } }
            public object DataObj { get { return m_data; } }
            public object InnerDataObject { get { return m_data; } }
            public IDisplayPreferences DisplayPreferences { get { return m_preferences; } }
            public Dictionary<string, IDisplayPreferences> DisplayPreferencesOverrides { get { return new Dictionary<string, IDisplayPreferences>(); } }
            public ItemOrder Order(IDataItem op2) { return ItemOrder.Same; }
        }

        /// <summary>The compound table on a form, holding compounds found at these retention times and masses.</summary>
        static CombinedCompoundTable CompoundTable(Form form, double[][] found)
        {
            // The table is shown before items are added. Pause and Resume wrap the adds, which
            // pass false so that no single item updates the display. Compounds are numbered from 1
            // and their item IDs start at 10; for example, found[2] becomes compound 3 with ID 12.
            CombinedCompoundTable table = new CombinedCompoundTable();
            table.Dock = DockStyle.Fill;
            form.Controls.Add(table);
            form.Show();

            IUIUpdateDisplay display = table;
            display.Pause();
            for (int i = 0; i < found.Length; i++)
            {
                Compound compound = new Compound();
                compound.CompoundNumber = i + 1;
                compound.RetentionTime = found[i][0];
                compound.Mass = found[i][1];
                display.AddItem(new ResultItem(10 + i, ItemType.Compound, compound), false);
            }
            display.Resume();
            Application.DoEvents();
            return table;
        }

        /// <summary>The table exported as comma separated text and read back: the header, then the rows.</summary>
        static string[][] ExportToCsv(IUITableDisplay table)
        {
            // The export writes a text file with a comma delimiter and all results. Blank lines
            // are dropped and every remaining line is split on each comma. The finally block
            // deletes the file even when the export or the read throws.
            string file = Path.Combine(Path.GetTempPath(), "uiqual-compounds-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                PSetReportCommand export = new PSetReportCommand();
                export.SelectedDestination = ReportDestination.TextFile;
                export.DestinationPath = file;
                export.Delimiter = ",";
                export.ResultsToInclude = ContentToInclude.AllResults;
                table.Export(export);
                return File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split(',')).ToArray();
            }
            finally
            {
                File.Delete(file);
            }
        }

        static double[] Column(string[][] lines, string name)
        {
            // The header row gives the column's index. Each later row is parsed with the invariant
            // culture, so 181.0707 reads the same under any locale. A name missing from the header
            // gives index -1, and the indexing then throws.
            int column = Array.IndexOf(lines[0], name);
            return lines.Skip(1).Select(cells => double.Parse(cells[column], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void CompoundTableExportsItsCompoundsToCsv()
        {
            // Each entry is a retention time and a mass. The export must return them in this order
            // and with these exact values.
            double[][] found = { new[] { 1.25, 181.0707 }, new[] { 2.5, 342.1162 }, new[] { 4.75, 255.2330 } };
            using (Form form = new Form())
            {
                string[][] lines = ExportToCsv(CompoundTable(form, found));

                Assert.Equal(found.Select(f => f[0]).ToArray(), Column(lines, "RetentionTime"));
                Assert.Equal(found.Select(f => f[1]).ToArray(), Column(lines, "Mass"));
            }
        }

        /// <summary>A change to a data item as the program hands it to a window.</summary>
        class ItemAction : IDataActionItem
        {
            private readonly DataAction m_action;
            private readonly IDataItem m_item;

            public ItemAction(DataAction action, IDataItem item)
            {
                m_action = action;
                m_item = item;
            }

            public DataAction Action { get { return m_action; } }
            public IDataItem DataItem { get { return m_item; } }
        }

        /// <summary>A profile spectrum of Gaussian peaks, its peaks found by the MS peak finder.</summary>
        static MassSpectrum SpectrumWithPeaks(double[] centers, double[] heights)
        {
            List<double> x = new List<double>();
            List<float> y = new List<float>();
            // The profile is sampled every 0.005 m/z from 99.5 to 400.5, and each point is the sum
            // of Gaussians with width 0.02. For example, 0.02 from a 2000 peak's center the value
            // is 2000 × exp(-0.5), about 1213.
            for (double mz = 99.5; mz <= 400.5; mz += 0.005)
            {
                double v = 0;
                for (int k = 0; k < centers.Length; k++)
                {
                    double d = (mz - centers[k]) / 0.02;
                    v += heights[k] * Math.Exp(-0.5 * d * d);
                }
                x.Add(mz);
                y.Add((float)v);
            }
            MassSpectrum spectrum = new MassSpectrum();
            spectrum.XYStore = new FXArrayStore(x.ToArray(), y.ToArray(), new DataUnits(DataValueType.MassToChargeRatio, DataUnit.Mz, DataValueType.AbsoluteAbundance, DataUnit.Counts));
            IPeakList peaks = null;
            // FindPeaks starts from a null list and fills peaks, which then becomes the spectrum's
            // own peak list for the table to read.
            new FindPeaksMS().FindPeaks(spectrum, null, ref peaks);
            spectrum.PeakList = peaks;
            return spectrum;
        }

        [Fact]
        public void PeakListTableShowsTheSpectrumsPeaksSortedAsAsked()
        {
            double[] centers = { 150.0, 250.0, 350.0 };
            double[] heights = { 2000.0, 9000.0, 5000.0 };
            MassSpectrum spectrum = SpectrumWithPeaks(centers, heights);
            using (Form form = new Form())
            {
                form.ClientSize = new System.Drawing.Size(640, 240);
                SpectrumPeakListTable table = new SpectrumPeakListTable();
                table.Dock = DockStyle.Fill;
                form.Controls.Add(table);
                form.Show();
                ((IUIUpdateDisplay)table).UpdateItem(new ItemAction(DataAction.NewData, new ResultItem(7, ItemType.Spectrum, spectrum)), false);
                Application.DoEvents();

                // The grid is read by reflection from the private m_Grid field declared on
                // BoundTable, so the table must be a BoundTable for GetValue to work.
                Infragistics.Win.UltraWinGrid.UltraGrid grid = (Infragistics.Win.UltraWinGrid.UltraGrid)typeof(BoundTable).GetField("m_Grid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(table);
                double[] shown = grid.Rows.All.Select(row => (double)row.Cells["CenterX"].Value).ToArray();
                Assert.Equal(3, shown.Length);
                // Unsorted, the rows must come in ascending m/z, each within 0.01 of the Gaussian
                // center it came from.
                for (int k = 0; k < 3; k++)
                {
                    Assert.InRange(shown[k], centers[k] - 0.01, centers[k] + 0.01);
                }

                ((IUITableDisplay)table).ColumnSortDescending(0, grid.DisplayLayout.Bands[0].Columns["Height"].Header.Caption);
                double[] byHeight = grid.Rows.All.Select(row => (double)row.Cells["CenterX"].Value).ToArray();
                Assert.InRange(byHeight[0], 249.99, 250.01);
                Assert.InRange(byHeight[2], 149.99, 150.01);
            }
        }
    }
}
