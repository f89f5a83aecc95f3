// Stand-in for the third-party grid-to-spreadsheet exporter (namespace Infragistics.Win.UltraWinGrid.ExcelExport):
// it copies a grid's layout (BeginExport lets the code hide rows of the copy), writes the column captions and
// every row shown with its visible columns' values (child rows under their expanded parents) into a worksheet,
// raising RowExporting/RowExported per row, and saves the workbook as .xlsx. Written from the program's callers only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    /// <summary>Arguments at the start of an export.</summary>
    public class BeginExportEventArgs : EventArgs
    {
        /// <summary>Arguments.</summary>
        public BeginExportEventArgs(UltraGridLayout layout, Worksheet worksheet) { Layout = layout; CurrentWorksheet = worksheet; }
        /// <summary>The export layout (its rows stand for the grid's).</summary>
        public UltraGridLayout Layout { get; private set; }
        /// <summary>The worksheet written.</summary>
        public Worksheet CurrentWorksheet { get; private set; }
    }
    /// <summary>Handler at the start of an export.</summary>
    public delegate void BeginExportEventHandler(object sender, BeginExportEventArgs e);

    /// <summary>Arguments before a row is written; Cancel skips it.</summary>
    public class RowExportingEventArgs : CancelEventArgs
    {
        /// <summary>Arguments.</summary>
        public RowExportingEventArgs(UltraGridRow row, Worksheet worksheet, int rowIndex) { GridRow = row; CurrentWorksheet = worksheet; CurrentRowIndex = rowIndex; }
        /// <summary>The export layout's row.</summary>
        public UltraGridRow GridRow { get; private set; }
        /// <summary>The worksheet.</summary>
        public Worksheet CurrentWorksheet { get; private set; }
        /// <summary>The worksheet row index.</summary>
        public int CurrentRowIndex { get; private set; }
    }
    /// <summary>Handler before a row is written.</summary>
    public delegate void RowExportingEventHandler(object sender, RowExportingEventArgs e);

    /// <summary>Arguments after a row was written.</summary>
    public class RowExportedEventArgs : EventArgs
    {
        /// <summary>Arguments.</summary>
        public RowExportedEventArgs(UltraGridRow row, Worksheet worksheet, int rowIndex) { GridRow = row; CurrentWorksheet = worksheet; CurrentRowIndex = rowIndex; }
        /// <summary>The export layout's row.</summary>
        public UltraGridRow GridRow { get; private set; }
        /// <summary>The worksheet.</summary>
        public Worksheet CurrentWorksheet { get; private set; }
        /// <summary>The worksheet row index of the row.</summary>
        public int CurrentRowIndex { get; private set; }
    }
    /// <summary>Handler after a row was written.</summary>
    public delegate void RowExportedEventHandler(object sender, RowExportedEventArgs e);

    /// <summary>Writes a grid's rows to a spreadsheet file.</summary>
    public class UltraGridExcelExporter : Component
    {
        /// <summary>An exporter.</summary>
        public UltraGridExcelExporter() { }
        /// <summary>An exporter in a container of components.</summary>
        public UltraGridExcelExporter(IContainer container) : this() { if (container != null) container.Add(this); }

        /// <summary>Raised at the start of an export.</summary>
        public event BeginExportEventHandler BeginExport;
        /// <summary>Raised before each row is written.</summary>
        public event RowExportingEventHandler RowExporting;
        /// <summary>Raised after each row was written.</summary>
        public event RowExportedEventHandler RowExported;

        /// <summary>Writes the grid to a new workbook saved as a file, and returns the workbook.</summary>
        public Workbook Export(UltraGrid grid, string fileName)
        {
            Workbook workbook = new Workbook();
            Export(grid, workbook);
            workbook.Save(fileName);
            return workbook;
        }

        /// <summary>Writes the grid to a new worksheet of a workbook.</summary>
        public Workbook Export(UltraGrid grid, Workbook workbook)
        {
            Worksheet sheet = workbook.Worksheets.Add(string.IsNullOrEmpty(grid.Text) ? "Sheet" + (workbook.Worksheets.Count + 1) : grid.Text);
            GridPrinter copy = new GridPrinter(grid, grid.DisplayLayout, null);
            if (BeginExport != null) BeginExport(this, new BeginExportEventArgs(copy.PrintLayout, sheet));
            int rowIndex = 0;
            UltraGridBand lastBand = null;
            if (copy.PrintLayout.m_printRows != null)
                WriteRows(copy.PrintLayout.m_printRows, sheet, ref rowIndex, ref lastBand);
            return workbook;
        }

        private void WriteRows(RowsCollection rows, Worksheet sheet, ref int rowIndex, ref UltraGridBand lastBand)
        {
            foreach (UltraGridRow row in rows)
            {
                if (row.HiddenResolved) continue;
                List<UltraGridColumn> columns = new List<UltraGridColumn>();
                foreach (UltraGridColumn c in row.Band.Columns.InVisibleOrder())
                    if (!c.Hidden && !c.IsChaptered) columns.Add(c);
                int indent = row.Band.Index;
                if (row.Band != lastBand)
                {
                    for (int i = 0; i < columns.Count; i++)
                    {
                        WorksheetCell header = sheet.Rows[rowIndex].Cells[indent + i];
                        header.Value = columns[i].Header.Caption;
                        header.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    }
                    rowIndex++;
                    lastBand = row.Band;
                }
                if (RowExporting != null)
                {
                    RowExportingEventArgs e = new RowExportingEventArgs(row, sheet, rowIndex);
                    RowExporting(this, e);
                    if (e.Cancel) continue;
                }
                for (int i = 0; i < columns.Count; i++)
                {
                    object v = row.Cells[columns[i]].Value;
                    sheet.Rows[rowIndex].Cells[indent + i].Value = v is DBNull ? null : v;
                }
                int written = rowIndex++;
                if (RowExported != null) RowExported(this, new RowExportedEventArgs(row, sheet, written));
                UltraGridRow source = row.m_printSource ?? row;
                if (source.Expanded)
                    foreach (UltraGridChildBand cb in row.ChildBands) WriteRows(cb.Rows, sheet, ref rowIndex, ref lastBand);
            }
        }
    }
}
