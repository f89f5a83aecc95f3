// Stand-in for the third-party spreadsheet library (namespace Infragistics.Excel): a workbook of worksheets
// of rows and cells with values and font formats, saved as an Office Open XML workbook (.xlsx, a zip of XML
// parts) that spreadsheet programs open. Written from the program's callers only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace Infragistics.Excel
{
    /// <summary>A boolean that can also defer to a default.</summary>
    public enum ExcelDefaultableBoolean { Default = 0, True = 1, False = 2 }
    /// <summary>Underline of a font.</summary>
    public enum FontUnderlineStyle { Default = 0, None = 1, Single = 2, Double = 3 }

    /// <summary>Font settings of a cell format.</summary>
    public class WorkbookFont
    {
        /// <summary>Bold.</summary>
        public ExcelDefaultableBoolean Bold { get; set; }
        /// <summary>Italic.</summary>
        public ExcelDefaultableBoolean Italic { get; set; }
        /// <summary>Underline.</summary>
        public FontUnderlineStyle UnderlineStyle { get; set; }
        /// <summary>Color (Empty: default).</summary>
        public Color Color { get; set; }
        /// <summary>Size in twips (0: default).</summary>
        public int Height { get; set; }
        /// <summary>Font name (empty: default).</summary>
        public string Name { get; set; }

        internal void MergeOnto(WorkbookFont target)
        {
            if (Bold != ExcelDefaultableBoolean.Default) target.Bold = Bold;
            if (Italic != ExcelDefaultableBoolean.Default) target.Italic = Italic;
            if (UnderlineStyle != FontUnderlineStyle.Default) target.UnderlineStyle = UnderlineStyle;
            if (!Color.IsEmpty) target.Color = Color;
            if (Height > 0) target.Height = Height;
            if (!string.IsNullOrEmpty(Name)) target.Name = Name;
        }

        internal string Signature
        {
            get { return string.Join("|", Bold, Italic, UnderlineStyle, Color.IsEmpty ? "" : Color.ToArgb().ToString("X8"), Height, Name); }
        }
    }

    /// <summary>Format of a cell or row.</summary>
    public interface IWorksheetCellFormat
    {
        /// <summary>Font.</summary>
        WorkbookFont Font { get; }
        /// <summary>Number format.</summary>
        string FormatString { get; set; }
    }

    internal sealed class CellFormat : IWorksheetCellFormat
    {
        private readonly WorkbookFont m_font = new WorkbookFont();
        public WorkbookFont Font { get { return m_font; } }
        public string FormatString { get; set; }
    }

    /// <summary>A cell of a worksheet row.</summary>
    public class WorksheetCell
    {
        private readonly IWorksheetCellFormat m_format = new CellFormat();
        internal WorksheetCell(int columnIndex) { ColumnIndex = columnIndex; }
        /// <summary>Column index.</summary>
        public int ColumnIndex { get; private set; }
        /// <summary>The value.</summary>
        public object Value { get; set; }
        /// <summary>The format.</summary>
        public IWorksheetCellFormat CellFormat { get { return m_format; } }
    }

    /// <summary>The cells of a row.</summary>
    public class WorksheetCellCollection : IEnumerable<WorksheetCell>
    {
        private readonly SortedDictionary<int, WorksheetCell> m_cells = new SortedDictionary<int, WorksheetCell>();
        /// <summary>The cell at a column index (made on first use).</summary>
        public WorksheetCell this[int index]
        {
            get
            {
                WorksheetCell c;
                if (!m_cells.TryGetValue(index, out c)) { c = new WorksheetCell(index); m_cells[index] = c; }
                return c;
            }
        }
        /// <summary>Number of cells used.</summary>
        public int Count { get { return m_cells.Count; } }
        /// <summary>Enumerates the cells used.</summary>
        public IEnumerator<WorksheetCell> GetEnumerator() { return m_cells.Values.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A row of a worksheet.</summary>
    public class WorksheetRow
    {
        private readonly WorksheetCellCollection m_cells = new WorksheetCellCollection();
        private readonly IWorksheetCellFormat m_format = new CellFormat();
        internal WorksheetRow(int index) { Index = index; }
        /// <summary>Row index.</summary>
        public int Index { get; private set; }
        /// <summary>The cells.</summary>
        public WorksheetCellCollection Cells { get { return m_cells; } }
        /// <summary>The format of every cell of the row.</summary>
        public IWorksheetCellFormat CellFormat { get { return m_format; } }
        /// <summary>Whether the row is hidden.</summary>
        public bool Hidden { get; set; }
    }

    /// <summary>The rows of a worksheet.</summary>
    public class WorksheetRowCollection : IEnumerable<WorksheetRow>
    {
        private readonly SortedDictionary<int, WorksheetRow> m_rows = new SortedDictionary<int, WorksheetRow>();
        /// <summary>The row at an index (made on first use).</summary>
        public WorksheetRow this[int index]
        {
            get
            {
                WorksheetRow r;
                if (!m_rows.TryGetValue(index, out r)) { r = new WorksheetRow(index); m_rows[index] = r; }
                return r;
            }
        }
        /// <summary>Number of rows used.</summary>
        public int Count { get { return m_rows.Count; } }
        /// <summary>Enumerates the rows used.</summary>
        public IEnumerator<WorksheetRow> GetEnumerator() { return m_rows.Values.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A worksheet.</summary>
    public class Worksheet
    {
        private readonly WorksheetRowCollection m_rows = new WorksheetRowCollection();
        internal Worksheet(string name) { Name = name; }
        /// <summary>The name.</summary>
        public string Name { get; set; }
        /// <summary>The rows.</summary>
        public WorksheetRowCollection Rows { get { return m_rows; } }
    }

    /// <summary>The worksheets of a workbook.</summary>
    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> m_sheets = new List<Worksheet>();
        /// <summary>Adds a worksheet.</summary>
        public Worksheet Add(string name) { Worksheet w = new Worksheet(name); m_sheets.Add(w); return w; }
        /// <summary>Number of worksheets.</summary>
        public int Count { get { return m_sheets.Count; } }
        /// <summary>The worksheet at an index.</summary>
        public Worksheet this[int index] { get { return m_sheets[index]; } }
        /// <summary>Enumerates the worksheets.</summary>
        public IEnumerator<Worksheet> GetEnumerator() { return m_sheets.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A workbook.</summary>
    public class Workbook
    {
        private readonly WorksheetCollection m_sheets = new WorksheetCollection();
        /// <summary>The worksheets.</summary>
        public WorksheetCollection Worksheets { get { return m_sheets; } }

        /// <summary>Saves the workbook as an .xlsx file.</summary>
        public void Save(string fileName)
        {
            // Always writes an .xlsx package, whatever the file name. Infragistics writes the
            // workbook's current format, which for a workbook made without one is the binary Excel
            // 97-2003 format.
            using (FileStream stream = File.Create(fileName)) Save(stream);
        }

        /// <summary>Saves the workbook as .xlsx to a stream.</summary>
        public void Save(Stream stream)
        {
            if (m_sheets.Count == 0) m_sheets.Add("Sheet1");
            List<string> fonts = new List<string>();
            List<WorkbookFont> fontList = new List<WorkbookFont>();
            Dictionary<string, int> fontIndex = new Dictionary<string, int>();
            AddFont(new WorkbookFont(), fonts, fontList, fontIndex);
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                for (int s = 0; s < m_sheets.Count; s++)
                    Write(zip, "xl/worksheets/sheet" + (s + 1) + ".xml", w => WriteSheet(w, m_sheets[s], fonts, fontList, fontIndex));
                Write(zip, "[Content_Types].xml", w =>
                {
                    w.WriteStartElement("Types", "http://schemas.openxmlformats.org/package/2006/content-types");
                    Default(w, "rels", "application/vnd.openxmlformats-package.relationships+xml");
                    Default(w, "xml", "application/xml");
                    Override(w, "/xl/workbook.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml");
                    Override(w, "/xl/styles.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml");
                    for (int s = 0; s < m_sheets.Count; s++)
                        Override(w, "/xl/worksheets/sheet" + (s + 1) + ".xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml");
                    w.WriteEndElement();
                });
                Write(zip, "_rels/.rels", w =>
                {
                    w.WriteStartElement("Relationships", "http://schemas.openxmlformats.org/package/2006/relationships");
                    Relationship(w, "rId1", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument", "xl/workbook.xml");
                    w.WriteEndElement();
                });
                Write(zip, "xl/_rels/workbook.xml.rels", w =>
                {
                    w.WriteStartElement("Relationships", "http://schemas.openxmlformats.org/package/2006/relationships");
                    for (int s = 0; s < m_sheets.Count; s++)
                        Relationship(w, "rId" + (s + 1), "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet", "worksheets/sheet" + (s + 1) + ".xml");
                    Relationship(w, "rId" + (m_sheets.Count + 1), "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles", "styles.xml");
                    w.WriteEndElement();
                });
                Write(zip, "xl/workbook.xml", w =>
                {
                    const string ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                    w.WriteStartElement("workbook", ns);
                    w.WriteAttributeString("xmlns", "r", null, "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    w.WriteStartElement("sheets", ns);
                    for (int s = 0; s < m_sheets.Count; s++)
                    {
                        w.WriteStartElement("sheet", ns);
                        w.WriteAttributeString("name", SheetName(m_sheets[s].Name, s));
                        w.WriteAttributeString("sheetId", (s + 1).ToString(CultureInfo.InvariantCulture));
                        w.WriteAttributeString("id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships", "rId" + (s + 1));
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                });
                Write(zip, "xl/styles.xml", w => WriteStyles(w, fontList));
            }
        }

        private static string SheetName(string name, int index)
        {
            string n = string.IsNullOrEmpty(name) ? "Sheet" + (index + 1) : name;
            foreach (char c in new[] { ':', '\\', '/', '?', '*', '[', ']' }) n = n.Replace(c, '_');
            return n.Length > 31 ? n.Substring(0, 31) : n;
        }

        private static int AddFont(WorkbookFont font, List<string> fonts, List<WorkbookFont> fontList, Dictionary<string, int> fontIndex)
        {
            int index;
            if (fontIndex.TryGetValue(font.Signature, out index)) return index;
            fontList.Add(font);
            fontIndex[font.Signature] = fontList.Count - 1;
            return fontList.Count - 1;
        }

        private static void WriteSheet(XmlWriter w, Worksheet sheet, List<string> fonts, List<WorkbookFont> fontList, Dictionary<string, int> fontIndex)
        {
            const string ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            w.WriteStartElement("worksheet", ns);
            w.WriteStartElement("sheetData", ns);
            foreach (WorksheetRow row in sheet.Rows)
            {
                w.WriteStartElement("row", ns);
                w.WriteAttributeString("r", (row.Index + 1).ToString(CultureInfo.InvariantCulture));
                if (row.Hidden) w.WriteAttributeString("hidden", "1");
                foreach (WorksheetCell cell in row.Cells)
                {
                    WorkbookFont font = new WorkbookFont();
                    row.CellFormat.Font.MergeOnto(font);
                    cell.CellFormat.Font.MergeOnto(font);
                    int style = AddFont(font, fonts, fontList, fontIndex);
                    w.WriteStartElement("c", ns);
                    w.WriteAttributeString("r", ColumnName(cell.ColumnIndex) + (row.Index + 1).ToString(CultureInfo.InvariantCulture));
                    if (style > 0) w.WriteAttributeString("s", style.ToString(CultureInfo.InvariantCulture));
                    object v = cell.Value;
                    if (v == null || v is DBNull) { w.WriteEndElement(); continue; }
                    // A DateTime falls through to the text branch below and is stored as a string.
                    // Infragistics stores it as an Excel date number, which sorts and calculates
                    // as a date.
                    if (v is bool)
                    {
                        w.WriteAttributeString("t", "b");
                        w.WriteElementString("v", ns, (bool)v ? "1" : "0");
                    }
                    else if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong || v is float || v is double || v is decimal)
                    {
                        double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                        if (double.IsNaN(d) || double.IsInfinity(d)) WriteInline(w, ns, Convert.ToString(v, CultureInfo.InvariantCulture));
                        else w.WriteElementString("v", ns, d.ToString("R", CultureInfo.InvariantCulture));
                    }
                    else
                        WriteInline(w, ns, v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.CurrentCulture));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private static void WriteInline(XmlWriter w, string ns, string text)
        {
            w.WriteAttributeString("t", "inlineStr");
            w.WriteStartElement("is", ns);
            w.WriteStartElement("t", ns);
            w.WriteAttributeString("xml", "space", null, "preserve");
            w.WriteString(Clean(text ?? string.Empty));
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private static string Clean(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text) if (c == '\t' || c == '\n' || c == '\r' || c >= 0x20) sb.Append(c);
            return sb.ToString();
        }

        private static string ColumnName(int index)
        {
            string name = string.Empty;
            for (int n = index + 1; n > 0; n = (n - 1) / 26) name = (char)('A' + (n - 1) % 26) + name;
            return name;
        }

        private static void WriteStyles(XmlWriter w, List<WorkbookFont> fonts)
        {
            const string ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            w.WriteStartElement("styleSheet", ns);
            w.WriteStartElement("fonts", ns);
            w.WriteAttributeString("count", fonts.Count.ToString(CultureInfo.InvariantCulture));
            foreach (WorkbookFont f in fonts)
            {
                w.WriteStartElement("font", ns);
                if (f.Bold == ExcelDefaultableBoolean.True) w.WriteElementString("b", ns, null);
                if (f.Italic == ExcelDefaultableBoolean.True) w.WriteElementString("i", ns, null);
                if (f.UnderlineStyle == FontUnderlineStyle.Single || f.UnderlineStyle == FontUnderlineStyle.Double)
                {
                    w.WriteStartElement("u", ns);
                    if (f.UnderlineStyle == FontUnderlineStyle.Double) w.WriteAttributeString("val", "double");
                    w.WriteEndElement();
                }
                w.WriteStartElement("sz", ns);
                w.WriteAttributeString("val", (f.Height > 0 ? f.Height / 20.0 : 11).ToString(CultureInfo.InvariantCulture));
                w.WriteEndElement();
                if (!f.Color.IsEmpty)
                {
                    w.WriteStartElement("color", ns);
                    w.WriteAttributeString("rgb", f.Color.ToArgb().ToString("X8"));
                    w.WriteEndElement();
                }
                w.WriteStartElement("name", ns);
                w.WriteAttributeString("val", string.IsNullOrEmpty(f.Name) ? "Calibri" : f.Name);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteStartElement("fills", ns);
            w.WriteAttributeString("count", "2");
            foreach (string pattern in new[] { "none", "gray125" })
            {
                w.WriteStartElement("fill", ns);
                w.WriteStartElement("patternFill", ns);
                w.WriteAttributeString("patternType", pattern);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteStartElement("borders", ns);
            w.WriteAttributeString("count", "1");
            w.WriteStartElement("border", ns);
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteStartElement("cellStyleXfs", ns);
            w.WriteAttributeString("count", "1");
            Xf(w, ns, 0, false);
            w.WriteEndElement();
            w.WriteStartElement("cellXfs", ns);
            w.WriteAttributeString("count", fonts.Count.ToString(CultureInfo.InvariantCulture));
            for (int i = 0; i < fonts.Count; i++) Xf(w, ns, i, true);
            w.WriteEndElement();
            w.WriteStartElement("cellStyles", ns);
            w.WriteAttributeString("count", "1");
            w.WriteStartElement("cellStyle", ns);
            w.WriteAttributeString("name", "Normal");
            w.WriteAttributeString("xfId", "0");
            w.WriteAttributeString("builtinId", "0");
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private static void Xf(XmlWriter w, string ns, int font, bool withParent)
        {
            w.WriteStartElement("xf", ns);
            // Every style uses the General number format, so the FormatString of a cell or row is
            // never written. Infragistics applies it as the cell's number format.
            w.WriteAttributeString("numFmtId", "0");
            w.WriteAttributeString("fontId", font.ToString(CultureInfo.InvariantCulture));
            w.WriteAttributeString("fillId", "0");
            w.WriteAttributeString("borderId", "0");
            if (withParent)
            {
                w.WriteAttributeString("xfId", "0");
                if (font > 0) w.WriteAttributeString("applyFont", "1");
            }
            w.WriteEndElement();
        }

        private static void Write(ZipArchive zip, string name, Action<XmlWriter> body)
        {
            ZipArchiveEntry entry = zip.CreateEntry(name, CompressionLevel.Optimal);
            using (Stream s = entry.Open())
            using (XmlWriter w = XmlWriter.Create(s, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartDocument(true);
                body(w);
                w.WriteEndDocument();
            }
        }

        private static void Default(XmlWriter w, string ext, string type)
        {
            w.WriteStartElement("Default", "http://schemas.openxmlformats.org/package/2006/content-types");
            w.WriteAttributeString("Extension", ext);
            w.WriteAttributeString("ContentType", type);
            w.WriteEndElement();
        }

        private static void Override(XmlWriter w, string part, string type)
        {
            w.WriteStartElement("Override", "http://schemas.openxmlformats.org/package/2006/content-types");
            w.WriteAttributeString("PartName", part);
            w.WriteAttributeString("ContentType", type);
            w.WriteEndElement();
        }

        private static void Relationship(XmlWriter w, string id, string type, string target)
        {
            w.WriteStartElement("Relationship", "http://schemas.openxmlformats.org/package/2006/relationships");
            w.WriteAttributeString("Id", id);
            w.WriteAttributeString("Type", type);
            w.WriteAttributeString("Target", target);
            w.WriteEndElement();
        }
    }
}
