/*
 * Drives the calculator form in-process. Each test types a formula and picks a charge through the
 * form's private controls, then presses Calculate or the first menu's first item, and reads the
 * plot pane and the results grid. Dialogs collects the message texts raised during a click, which
 * the tests compare as string arrays. The form is shown in the constructor and closed in Dispose,
 * so each test starts with a fresh window.
 */
using System;
using System.Windows.Forms;
using IsotopeDistributionCalculator;
using Xunit;
using ZedGraph;
using static Tests.WindowDriver;

namespace Tests
{
    // P6: the isotope distribution calculator's window.
    [Collection("Windows")]
    public class IsotopeCalculatorTests : IDisposable
    {
        readonly Form1 m_form = new Form1();

        public IsotopeCalculatorTests()
        {
            m_form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            m_form.Close();
            m_form.Dispose();
        }

        void Enter(string formula, string charge)
        {
            Field<TextBox>(m_form, "txtFormula").Text = formula;
            ComboBox cboCharge = Field<ComboBox>(m_form, "cboCharge");
            // The charge is selected by its item text. A charge missing from the list gives
            // IndexOf -1, which clears the selection.
            cboCharge.SelectedIndex = cboCharge.Items.IndexOf(charge);
        }

        GraphPane Pane
        {
            get { return Field<ZedGraphControl>(m_form, "GraphControl").GraphPane; }
        }

        [Fact]
        public void CalculatePlotsThePatternOfGlucoseAndFillsTheTable()
        {
            Enter("C6H12O6", "1");
            // A charge of 1 on its own makes the form pick the (M+H)+ species; the test never sets
            // cboIons.
            Assert.Equal("(M+H)+", Field<ComboBox>(m_form, "cboIons").SelectedItem);
            Assert.Empty(Dialogs(m_form, () => Field<Button>(m_form, "btnCalculate").PerformClick()));

            Assert.Single(Pane.CurveList);
            Assert.StartsWith("C6H12O6 (181.0706", Pane.Title.Text);
            DataGridView grid = Field<DataGridView>(m_form, "m_grid");
            // (M+H)+ of C6H12O6: 180.0634 plus a proton's 1.0073 gives 181.0707, compared to four
            // decimals. The monoisotopic peak is the 100% reference.
            Assert.Equal(181.0707, (double)grid.Rows[0].Cells[0].Value, 4);
            Assert.Equal(100.0, (double)grid.Rows[0].Cells[1].Value);
            // [M+H]+ is C6H13O6+: M+1 relative to M from 13C, 2H and 17O natural abundances.
            double mPlus1 = 100 * (6 * 0.0107 / 0.9893 + 13 * 0.000115 / 0.999885 + 6 * 0.00038 / 0.99757);
            // The M+1 peak is one 13C step heavier: 181.0707 + 1.0034 = 182.0741. The abundance
            // sum above works out to about 6.87% of the monoisotopic peak, with ±0.05 allowed.
            Assert.Equal(182.0741, (double)grid.Rows[1].Cells[0].Value, 4);
            Assert.InRange((double)grid.Rows[1].Cells[1].Value, mPlus1 - 0.05, mPlus1 + 0.05);
        }

        [Fact]
        public void EmptyOrInvalidFormulaShowsTheFormsMessageAndPlotsNothing()
        {
            Enter("", "1");
            Assert.Equal(new[] { "Formula needed" }, Dialogs(m_form, () => Field<Button>(m_form, "btnCalculate").PerformClick()));
            Enter("Xx3", "1");
            Assert.Equal(new[] { "The isotope pattern cannot be calculated for this formula and ion species." },
                Dialogs(m_form, () => Field<Button>(m_form, "btnCalculate").PerformClick()));
            // Neither failure draws a curve, so the pane is still empty after both clicks.
            Assert.Empty(Pane.CurveList);
        }

        // An ion species that removes more atoms than the formula holds: the message names why.
        [Fact]
        public void TooFewAtomsToRemoveShowsTheReason()
        {
            Enter("CO2", "-1");
            Assert.Equal(new[] { "Cannot subtract 1 atoms of H from the neutral formula CO2" },
                Dialogs(m_form, () => Field<Button>(m_form, "btnCalculate").PerformClick()));
        }

        // Paste Spectrum with no spectrum on the clipboard leaves the calculated pattern as drawn.
        [Fact]
        public void PasteWithoutASpectrumLeavesThePatternAsIs()
        {
            Enter("C6H12O6", "1");
            Field<Button>(m_form, "btnCalculate").PerformClick();
            // The tallest calculated peak, kept so it can be compared after the paste.
            double top = Top(Pane.CurveList[0].Points);
            Clipboard.SetText("no spectrum");
            m_form.Menu.MenuItems[0].MenuItems[0].PerformClick();

            Assert.Single(Pane.CurveList);
            Assert.Equal(top, Top(Pane.CurveList[0].Points));
        }

        static double Top(IPointList points)
        {
            // The maximum starts at 0, so an empty point list gives 0.
            double top = 0;
            for (int i = 0; i < points.Count; i++)
                top = Math.Max(top, points[i].Y);
            return top;
        }

        [Fact]
        public void PastedSpectrumIsOverlaidAndUnzoomShowsBoth()
        {
            Enter("C6H12O6", "1");
            Field<Button>(m_form, "btnCalculate").PerformClick();
            DataObject data = new DataObject();
            // A peak list whose largest peak, 2000 at 181.0710, falls on the calculated
            // monoisotopic m/z. Its peak at 190.0 lies away from the pattern.
            data.SetData("MH_QUAL_SPECTRA_XML", "<MH_QUAL_SPECTRA_XML><details><MSStorageFormat>PeakList</MSStorageFormat><YMax>2000</YMax>"
                + "<IFxData><d i=\"0\" x=\"181.0710\" y=\"2000\"/><d i=\"1\" x=\"182.0744\" y=\"150\"/><d i=\"2\" x=\"190.0\" y=\"40\"/></IFxData></details></MH_QUAL_SPECTRA_XML>");
            // Passing true leaves the data on the clipboard after the application exits.
            Clipboard.SetDataObject(data, true);
            m_form.Menu.MenuItems[0].MenuItems[0].PerformClick();

            Assert.Equal(2, Pane.CurveList.Count);
            // The calculated peaks are scaled onto the spectrum's percent scale.
            Assert.InRange(Pane.CurveList[1].Points[0].Y, 99.0, 101.0);
            // After the paste, the x range stops short of the pasted 190.0 peak. Unzoom All widens
            // it to include that peak.
            Assert.True(Pane.XAxis.Scale.Max < 190.0);
            Field<Button>(m_form, "btnUnzoomAll").PerformClick();
            Assert.True(Pane.XAxis.Scale.Max > 190.0);
        }
    }
}
