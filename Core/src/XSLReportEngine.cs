// "Translate only" is the real translation: the XSLT template is applied to the XML of the report
// intermediate folder and the result written to the output file.
// "Generate PDF" is a plain stand-in for the report renderer: it does not lay out the translated
// document (an XSL-FO or HTML layout, say); it writes its text, line by line, onto pages of the
// chosen size and orientation (PDFsharp), with a header and a footer line unless excluded.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Makes a report from a report intermediate folder (the XML the program's report generation
    /// writes) and an XSLT template.
    /// </summary>
    public static class XSLReportEngine
    {
        #region Constants
        private const double Margin = 50;
        private const double FontSize = 10;
        private const double LineHeight = 13;
        private const string FontFamily = "Segoe WP";
        #endregion

        #region Public methods
        /// <summary>
        /// Applies the template to the folder's XML: with translateOnly, writes the result to
        /// translatePath; with generatePdf, writes a PDF of it to pdfPath (when empty, to the
        /// report folder, named after the template) and opens it when openPdf is set.
        /// </summary>
        /// <param name="reportFolder">Report intermediate folder: its *.xml files are the input
        /// (one file as it is; several joined, in name order, under a Report element).</param>
        /// <param name="templatePath">The XSLT template.</param>
        /// <param name="templateParameters">"name=value" pairs passed to the template as parameters.</param>
        /// <param name="translateOnly">Write the translation to translatePath.</param>
        /// <param name="translatePath">Output file of the translation.</param>
        /// <param name="print">Send the report to a printer (none is available: refused).</param>
        /// <param name="generatePdf">Write a PDF.</param>
        /// <param name="pdfPath">The PDF file, or empty for the default.</param>
        /// <param name="openPdf">Open the PDF when written.</param>
        /// <param name="landscape">Landscape pages.</param>
        /// <param name="pageSize">Page size.</param>
        /// <param name="excludeHeader">Leave out the header line.</param>
        /// <param name="excludeFooter">Leave out the footer line.</param>
        public static void GenerateReport(string reportFolder, string templatePath, string[] templateParameters,
            bool translateOnly, string translatePath, bool print, bool generatePdf, string pdfPath, bool openPdf,
            bool landscape, ReportPageSize pageSize, bool excludeHeader, bool excludeFooter)
        {
            if (print)
            {
                throw new NotSupportedException("No printer is available to print the report.");
            }

            XslCompiledTransform transform = new XslCompiledTransform();
            XmlUrlResolver resolver = new XmlUrlResolver();
            transform.Load(templatePath, new XsltSettings(true, false), resolver);

            XsltArgumentList arguments = new XsltArgumentList();
            foreach (string parameter in templateParameters ?? new string[0])
            {
                int equals = parameter.IndexOf('=');
                if (equals > 0)
                {
                    arguments.AddParam(parameter.Substring(0, equals), string.Empty, parameter.Substring(equals + 1));
                }
            }

            XmlDocument input = ReadReportData(reportFolder);

            if (translateOnly)
            {
                if (string.IsNullOrEmpty(translatePath))
                {
                    throw new ArgumentException("No output path is given for the translation.");
                }
                using (XmlWriter writer = XmlWriter.Create(translatePath, transform.OutputSettings))
                {
                    transform.Transform(input, arguments, writer, resolver);
                }
            }

            if (generatePdf)
            {
                StringBuilder translated = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(new StringWriter(translated), transform.OutputSettings))
                {
                    transform.Transform(input, arguments, writer, resolver);
                }
                if (string.IsNullOrEmpty(pdfPath))
                {
                    pdfPath = Path.Combine(reportFolder, Path.GetFileNameWithoutExtension(templatePath) + ".pdf");
                }
                string header = excludeHeader ? null : Path.GetFileName(templatePath) + " - " + Path.GetFileName(Path.GetFullPath(reportFolder).TrimEnd(Path.DirectorySeparatorChar));
                WritePdf(TextLines(translated.ToString()), pdfPath, landscape, pageSize, header, !excludeFooter);
                if (openPdf)
                {
                    Process.Start(pdfPath);
                }
            }
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// The folder's XML: one file as it is, several joined under a Report element.
        /// </summary>
        private static XmlDocument ReadReportData(string reportFolder)
        {
            string[] files = Directory.GetFiles(reportFolder, "*.xml");
            if (files.Length == 0)
            {
                throw new FileNotFoundException("The report intermediate folder " + reportFolder + " holds no XML file.");
            }
            Array.Sort(files, StringComparer.Ordinal);

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            if (files.Length == 1)
            {
                document.Load(files[0]);
                return document;
            }
            XmlElement root = document.CreateElement("Report");
            document.AppendChild(root);
            foreach (string file in files)
            {
                XmlDocument part = new XmlDocument();
                part.XmlResolver = null;
                part.Load(file);
                root.AppendChild(document.ImportNode(part.DocumentElement, true));
            }
            return document;
        }

        /// <summary>
        /// The lines of the translation: of an XML result, each text node's text; of a text result,
        /// its lines.
        /// </summary>
        private static List<string> TextLines(string translated)
        {
            List<string> lines = new List<string>();
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            try
            {
                document.LoadXml(translated);
                foreach (XmlNode node in document.SelectNodes("//text()"))
                {
                    if (node.Value.Trim().Length > 0)
                    {
                        lines.AddRange(node.Value.Trim().Replace("\r\n", "\n").Split('\n'));
                    }
                }
            }
            catch (XmlException)
            {
                lines.AddRange(translated.Replace("\r\n", "\n").Split('\n'));
            }
            return lines;
        }

        /// <summary>
        /// Writes the lines onto pages (wrapped at the margins), with header and footer lines.
        /// </summary>
        private static void WritePdf(List<string> lines, string pdfPath, bool landscape, ReportPageSize pageSize,
            string header, bool footer)
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new PackagedFontResolver();
            }
            PageSize size;
            if (!Enum.TryParse(pageSize.ToString(), true, out size))
            {
                size = PageSize.A4;
            }

            PdfDocument document = new PdfDocument();
            XFont font = new XFont(FontFamily, FontSize);
            List<PdfPage> pages = new List<PdfPage>();
            XGraphics graphics = null;
            double y = 0, bottom = 0, width = 0;
            foreach (string line in Wrapped(lines, font, landscape, size))
            {
                if (graphics == null || y + LineHeight > bottom)
                {
                    if (graphics != null)
                    {
                        graphics.Dispose();
                    }
                    PdfPage page = document.AddPage();
                    page.Size = size;
                    page.Orientation = landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
                    pages.Add(page);
                    graphics = XGraphics.FromPdfPage(page);
                    width = page.Width.Point - 2 * Margin;
                    y = Margin + (header != null ? 2 * LineHeight : 0);
                    bottom = page.Height.Point - Margin - (footer ? 2 * LineHeight : 0);
                    if (header != null)
                    {
                        graphics.DrawString(header, font, XBrushes.Black, new XRect(Margin, Margin, width, LineHeight), XStringFormats.TopLeft);
                    }
                }
                graphics.DrawString(line, font, XBrushes.Black, new XRect(Margin, y, width, LineHeight), XStringFormats.TopLeft);
                y += LineHeight;
            }
            if (graphics != null)
            {
                graphics.Dispose();
            }

            for (int i = 0; footer && i < pages.Count; i++)
            {
                using (XGraphics footerGraphics = XGraphics.FromPdfPage(pages[i], XGraphicsPdfPageOptions.Append))
                {
                    string text = string.Format("Page {0} of {1}", i + 1, pages.Count);
                    footerGraphics.DrawString(text, font, XBrushes.Black,
                        new XRect(Margin, pages[i].Height.Point - Margin - LineHeight, pages[i].Width.Point - 2 * Margin, LineHeight), XStringFormats.TopCenter);
                }
            }
            document.Save(pdfPath);
        }

        /// <summary>
        /// The lines broken at word boundaries so each fits the page width; at least one line.
        /// </summary>
        private static IEnumerable<string> Wrapped(List<string> lines, XFont font, bool landscape, PageSize size)
        {
            XSize page = PageSizeConverter.ToSize(size);
            double width = (landscape ? Math.Max(page.Width, page.Height) : Math.Min(page.Width, page.Height)) - 2 * Margin;
            if (lines.Count == 0)
            {
                lines.Add(string.Empty);
            }
            PdfDocument measureDocument = new PdfDocument();
            using (XGraphics measure = XGraphics.FromPdfPage(measureDocument.AddPage()))
            {
                foreach (string line in lines)
                {
                    string rest = line.TrimEnd();
                    while (rest.Length > 0 && measure.MeasureString(rest, font).Width > width)
                    {
                        int cut = rest.Length - 1;
                        while (cut > 1 && measure.MeasureString(rest.Substring(0, cut), font).Width > width)
                        {
                            cut--;
                        }
                        int space = rest.LastIndexOf(' ', cut - 1);
                        if (space > 0)
                        {
                            cut = space;
                        }
                        yield return rest.Substring(0, cut);
                        rest = rest.Substring(cut).TrimStart();
                    }
                    yield return rest;
                }
            }
        }

        /// <summary>
        /// Serves the font that ships inside the PDF package for every typeface, so no system font
        /// is needed.
        /// </summary>
        private sealed class PackagedFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo("SegoeWP");
            }

            public byte[] GetFont(string faceName)
            {
                return PdfSharp.WPFonts.FontDataHelper.SegoeWP;
            }
        }
        #endregion
    }
}
