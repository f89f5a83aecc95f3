/*
 * Sorts a one-column table in the grid with the program's sequence-location comparer and checks
 * the row order the grid then shows.
 */
using System.Collections.Generic;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace Tests
{
    // Table columns sorted by the program's own comparers, as the tables set them on grid columns.
    public class TableSortTests
    {
        [Fact]
        public void SequenceLocationColumnSortsByLetterThenStartThenEnd()
        {
            DataTable table = new DataTable("Peptides");
            table.Columns.Add("SequenceLocation", typeof(string));
            // The rows go in shuffled and include an empty location. The expected order is the
            // empty one first, then C before K, then C(3-…) before C(10-…) by numeric start rather
            // than as text, and C(3-7) before C(3-9) by end.
            foreach (string location in new[] { "K(12-15)", "C(10-11)", "C(3-9)", "", "C(3-7)" })
                table.Rows.Add(location);

            using (UltraGrid grid = new UltraGrid())
            {
                grid.DataSource = table;
                UltraGridColumn column = grid.DisplayLayout.Bands[0].Columns["SequenceLocation"];
                // UnboundTable gives the sequence-location column this comparer.
                column.SortComparer = new SequenceLocationColumnComparer();
                // Setting the ascending indicator makes the grid sort the band's rows with the
                // comparer just assigned.
                column.SortIndicator = SortIndicator.Ascending;

                List<object> order = new List<object>();
                foreach (UltraGridRow row in grid.Rows)
                    order.Add(row.Cells[column].Value);
                Assert.Equal(new object[] { "", "C(3-7)", "C(3-9)", "C(10-11)", "K(12-15)" }, order);
            }
        }
    }
}
