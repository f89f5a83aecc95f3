using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Xunit;

namespace Tests
{
    // The result tables, export panels and plot controls (010) and the library search panels (025).
    public class UiQualTests
    {
        static PSetReferences Pair(ParameterSet original)
        {
            PSetReferences pair = new PSetReferences();
            pair.OriginalPSet = original;
            pair.CurrentPSet = (IParameterSet)((ICloneable)original).Clone();
            return pair;
        }

        static string[] Libraries(IPSetMultipleLibrarySelection selection)
        {
            return Enumerable.Range(0, selection.Count).Select(i => selection.GetPSetLibrarySelection(i).SpectralLibraryPath).ToArray();
        }

        /// <summary>The library search panel on a form, editing copies of the method's sets for these libraries.</summary>
        static LibrarySearchUIControl LibrarySearchPanel(Form form, string[] libraries, out PSetReferences[] sets)
        {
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

            LibrarySearchUIControl panel = new LibrarySearchUIControl();
            form.Controls.Add(panel);
            form.Show();
            ((IParamControl)panel).ParameterSets = sets;
            return panel;
        }

        [Fact]
        public void LibrarySearchPanelRemovesAndReordersTheLibraryList()
        {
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
                    Assert.True(((IParamControl)panel).AreParameterSetsEqual());

                    list.SelectedIndex = 1;
                    WindowDriver.Field<Button>(panel, "m_btnRemoveLibrary").PerformClick();
                    list.SelectedIndex = 1;
                    WindowDriver.Field<Button>(panel, "m_btnMoveUp").PerformClick();
                    Application.DoEvents();

                    Assert.Equal(new[] { paths[2], paths[0] }, list.Items.Cast<string>().ToArray());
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
            string missing = Path.Combine(Path.GetTempPath(), "uiqual-gone-" + Guid.NewGuid().ToString("N") + ".L");
            using (Form form = new Form())
            {
                PSetReferences[] sets;
                LibrarySearchUIControl panel = LibrarySearchPanel(form, new[] { missing }, out sets);

                Assert.Equal(new[] { missing }, WindowDriver.Field<ListBox>(panel, "m_lstBoxLibrarySelection").Items.Cast<string>().ToArray());
                Assert.False(((IParamControl)panel).IsCurrentSetValid());
            }
        }
    }
}
