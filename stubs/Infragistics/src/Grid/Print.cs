// Stand-in for the third-party data grid (namespace Infragistics.Win.UltraWinGrid): printing. A print takes
// a copy of the grid's layout whose rows stand for the grid's rows; the code may hide rows or change the
// page settings in InitializePrint(Preview); the pages then show the page header, the column captions and
// the rows' cell texts, and the footer (with "&lt;#&gt;" as the page number). Written from the program's
// callers only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Page settings of a print.</summary>
    public class LogicalPageLayoutInfo
    {
        /// <summary>Header text.</summary>
        public string PageHeader { get; set; }
        /// <summary>Footer text ("&lt;#&gt;" is the page number).</summary>
        public string PageFooter { get; set; }
        /// <summary>Header appearance.</summary>
        public Appearance PageHeaderAppearance { get; set; } = new Appearance();
        /// <summary>Footer appearance.</summary>
        public Appearance PageFooterAppearance { get; set; } = new Appearance();
        /// <summary>Header height.</summary>
        public int PageHeaderHeight { get; set; } = 40;
        /// <summary>Footer height.</summary>
        public int PageFooterHeight { get; set; } = 30;
        /// <summary>Header border.</summary>
        public UIElementBorderStyle PageHeaderBorderStyle { get; set; }
        /// <summary>Footer border.</summary>
        public UIElementBorderStyle PageFooterBorderStyle { get; set; }
        /// <summary>Number of pages the width is fitted to (0: any).</summary>
        public int FitWidthToPages { get; set; }
        /// <summary>How clipped columns print.</summary>
        public ColumnClipMode ColumnClipMode { get; set; }
    }

    /// <summary>Settings of the print preview dialog.</summary>
    public class PrintPreviewSettings
    {
        /// <summary>Caption.</summary>
        public string DialogCaption { get; set; }
        /// <summary>Width.</summary>
        public int DialogWidth { get; set; }
        /// <summary>Height.</summary>
        public int DialogHeight { get; set; }
    }

    /// <summary>Arguments before printing.</summary>
    public class CancelablePrintEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>Arguments.</summary>
        public CancelablePrintEventArgs(UltraGridLayout printLayout, LogicalPageLayoutInfo pageInfo, PrintDocument document)
        {
            PrintLayout = printLayout;
            DefaultLogicalPageLayoutInfo = pageInfo;
            PrintDocument = document;
        }
        /// <summary>The print layout (its rows stand for the grid's).</summary>
        public UltraGridLayout PrintLayout { get; private set; }
        /// <summary>Page settings.</summary>
        public LogicalPageLayoutInfo DefaultLogicalPageLayoutInfo { get; private set; }
        /// <summary>The document printed.</summary>
        public PrintDocument PrintDocument { get; private set; }
    }
    /// <summary>Handler before printing.</summary>
    public delegate void InitializePrintEventHandler(object sender, CancelablePrintEventArgs e);

    /// <summary>Arguments before a print preview.</summary>
    public class CancelablePrintPreviewEventArgs : CancelablePrintEventArgs
    {
        /// <summary>Arguments.</summary>
        public CancelablePrintPreviewEventArgs(UltraGridLayout printLayout, LogicalPageLayoutInfo pageInfo, PrintDocument document) : base(printLayout, pageInfo, document) { }
        /// <summary>Dialog settings.</summary>
        public PrintPreviewSettings PrintPreviewSettings { get; } = new PrintPreviewSettings();
    }
    /// <summary>Handler before a print preview.</summary>
    public delegate void InitializePrintPreviewEventHandler(object sender, CancelablePrintPreviewEventArgs e);

    /// <summary>Makes a print layout and draws its pages.</summary>
    internal sealed class GridPrinter
    {
        private readonly UltraGridLayout m_printLayout;
        /// <summary>
        /// Printing uses only the header and footer texts, their heights and the fonts of their
        /// appearances. FitWidthToPages, ColumnClipMode and the border styles are never read, while
        /// Infragistics applies them to the printed pages.
        /// </summary>
        private readonly LogicalPageLayoutInfo m_pageInfo = new LogicalPageLayoutInfo();
        private readonly PrintDocument m_document;
        private List<UltraGridRow> m_lines;
        private int m_next;
        private int m_page;

        internal GridPrinter(UltraGrid grid, UltraGridLayout source, PrintDocument document)
        {
            m_printLayout = new UltraGridLayout(null);
            foreach (UltraGridBand band in source.Bands)
            {
                UltraGridBand copy = new UltraGridBand(m_printLayout, band.Key, band.Index, band.ParentBand == null ? null : m_printLayout.Bands[band.ParentBand.Index]);
                copy.m_childProperty = band.m_childProperty;
                m_printLayout.Bands.Add(copy);
                foreach (UltraGridColumn c in band.Columns)
                {
                    UltraGridColumn cc = new UltraGridColumn(copy, c.Key, c.m_property);
                    copy.Columns.AddColumn(cc);
                    cc.TakeSettings(c);
                }
            }
            if (m_printLayout.Bands.Count > 0)
                m_printLayout.m_printRows = new RowsCollection(m_printLayout.Bands[0], null, grid.Rows);
            m_document = document ?? new PrintDocument();
            m_document.BeginPrint += delegate { m_lines = null; m_next = 0; m_page = 0; };
            m_document.PrintPage += OnPrintPage;
        }

        internal UltraGridLayout PrintLayout { get { return m_printLayout; } }
        internal LogicalPageLayoutInfo PageInfo { get { return m_pageInfo; } }
        internal PrintDocument Document { get { return m_document; } }

        private void Collect(RowsCollection rows, List<UltraGridRow> lines)
        {
            foreach (UltraGridRow r in rows)
            {
                if (r.HiddenResolved) continue;
                lines.Add(r);
                UltraGridRow source = r.m_printSource ?? r;
                if (source.Expanded)
                    foreach (UltraGridChildBand cb in r.ChildBands) Collect(cb.Rows, lines);
            }
        }

        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            if (m_lines == null)
            {
                m_lines = new List<UltraGridRow>();
                if (m_printLayout.m_printRows != null) Collect(m_printLayout.m_printRows, m_lines);
            }
            m_page++;
            Graphics g = e.Graphics;
            Rectangle area = e.MarginBounds;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            using (Font headerFont = m_pageInfo.PageHeaderAppearance.FontData.Apply(new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold)))
            using (Font footerFont = m_pageInfo.PageFooterAppearance.FontData.Apply(new Font(FontFamily.GenericSansSerif, 8f)))
            {
                float y = area.Top;
                if (!string.IsNullOrEmpty(m_pageInfo.PageHeader))
                {
                    g.DrawString(m_pageInfo.PageHeader, headerFont, Brushes.Black, new RectangleF(area.Left, y, area.Width, m_pageInfo.PageHeaderHeight));
                    y += m_pageInfo.PageHeaderHeight;
                }
                float lineHeight = font.GetHeight(g) + 4;
                float bottom = area.Bottom - (string.IsNullOrEmpty(m_pageInfo.PageFooter) ? 0 : m_pageInfo.PageFooterHeight);
                UltraGridBand lastBand = null;
                while (m_next < m_lines.Count && y + 2 * lineHeight <= bottom)
                {
                    UltraGridRow row = m_lines[m_next];
                    List<UltraGridColumn> columns = new List<UltraGridColumn>();
                    foreach (UltraGridColumn c in row.Band.Columns.InVisibleOrder())
                        if (!c.Hidden && !c.IsChaptered) columns.Add(c);
                    float indent = 12 * row.Band.Index;
                    // Every shown column gets an equal share of the page width, whatever its
                    // Width. Infragistics sizes printed columns from the layout's widths.
                    float width = columns.Count == 0 ? 0 : (area.Width - indent) / columns.Count;
                    if (row.Band != lastBand)
                    {
                        for (int i = 0; i < columns.Count; i++)
                            g.DrawString(columns[i].Header.Caption, headerFont, Brushes.Black, new RectangleF(area.Left + indent + i * width, y, width, lineHeight));
                        y += lineHeight;
                        lastBand = row.Band;
                    }
                    // Cells print as plain text in one black sans-serif font. Unlike Infragistics'
                    // print, the appearances of rows and cells are not carried to the page.
                    for (int i = 0; i < columns.Count; i++)
                        g.DrawString(row.Cells[columns[i]].Text, font, Brushes.Black, new RectangleF(area.Left + indent + i * width, y, width, lineHeight));
                    y += lineHeight;
                    m_next++;
                }
                if (!string.IsNullOrEmpty(m_pageInfo.PageFooter))
                    g.DrawString(m_pageInfo.PageFooter.Replace("<#>", m_page.ToString()), footerFont, Brushes.Black, new RectangleF(area.Left, bottom, area.Width, m_pageInfo.PageFooterHeight));
            }
            e.HasMorePages = m_next < m_lines.Count;
        }
    }
}
