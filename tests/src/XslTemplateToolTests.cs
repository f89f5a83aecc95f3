/*
 * Runs the XSL template tool's main window end to end against a fresh temporary folder that holds
 * a small report XML and a stylesheet listing element names. The constructor points the window's
 * path boxes at these files before showing it. Each test clicks a button through Dialogs, asserts
 * on the messages collected, then reads the results from disk. Dispose closes the form and deletes
 * the folder.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.XSLTemplateTool;
using Xunit;
using static Tests.WindowDriver;

namespace Tests
{
    // P5: the XSL template tool's window.
    [Collection("Windows")]
    public class XslTemplateToolTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder and form.
        /// </summary>
        readonly string m_root = Path.Combine(Path.GetTempPath(), "p5test" + Guid.NewGuid().ToString("N"));
        readonly MainForm m_form = new MainForm();

        public XslTemplateToolTests()
        {
            Directory.CreateDirectory(Path.Combine(m_root, "report"));
            File.WriteAllText(Path.Combine(m_root, "report", "data.xml"),
                "<Report><Sample name=\"one.d\"><Compound>Glucose</Compound></Sample><Sample name=\"two.d\"><Mass>194.08</Mass></Sample></Report>");
            // The stylesheet writes the name of each element in document order, one per line, as
            // plain text.
            File.WriteAllText(Path.Combine(m_root, "list.xslt"),
                "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/>"
                + "<xsl:template match=\"/\"><xsl:for-each select=\"//*\"><xsl:value-of select=\"name()\"/><xsl:text>&#10;</xsl:text></xsl:for-each></xsl:template></xsl:stylesheet>");
            Field<TextBox>(m_form, "textBoxTemplatePath").Text = Path.Combine(m_root, "list.xslt");
            Field<TextBox>(m_form, "textBoxReportPath").Text = Path.Combine(m_root, "report");
            Field<TextBox>(m_form, "textBoxTranslatePath").Text = Path.Combine(m_root, "out.txt");
            m_form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            m_form.Dispose();
            Directory.Delete(m_root, true);
        }

        [Fact]
        public void TranslateOnlyWritesTheTemplatesOutput()
        {
            Assert.Empty(Dialogs(m_form, () => Field<Button>(m_form, "buttonTranslateOnly").PerformClick()));
            // The five names follow the report's document order, each ending in the newline
            // written by xsl:text.
            Assert.Equal("Report\nSample\nCompound\nSample\nMass\n", File.ReadAllText(Path.Combine(m_root, "out.txt")));
        }

        [Fact]
        public void GeneratePdfWritesA4LandscapePages()
        {
            Field<ComboBox>(m_form, "comboBoxPageSize").SelectedItem = ReportPageSize.A4;
            Field<CheckBox>(m_form, "checkBoxLandscape").Checked = true;
            Assert.Empty(Dialogs(m_form, () => Field<Button>(m_form, "buttonGeneratePDF").PerformClick()));

            // ASCII decoding keeps the PDF's structure readable for the regexes; the output lands
            // in the report folder, named after the template.
            string pdf = Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(m_root, "report", "list.pdf")));
            Assert.StartsWith("%PDF", pdf);
            Assert.True(int.Parse(Regex.Match(pdf, @"/Type\s*/Pages\s*/Count\s+(\d+)").Groups[1].Value) >= 1);
            // 842 by 595 points is an A4 page with the wider side first, so this checks both the
            // size and landscape.
            Assert.Matches(@"/MediaBox\s*\[0 0 842 595\]", pdf);
        }

        [Fact]
        public void MissingTemplateShowsTheFormsMessageAndWritesNothing()
        {
            // A template that does not exist must give exactly one message naming its path, and no
            // output file is written.
            Field<TextBox>(m_form, "textBoxTemplatePath").Text = Path.Combine(m_root, "none.xslt");
            Assert.Equal(new[] { "Template " + Path.Combine(m_root, "none.xslt") + " does not exist" },
                Dialogs(m_form, () => Field<Button>(m_form, "buttonTranslateOnly").PerformClick()));
            Assert.False(File.Exists(Path.Combine(m_root, "out.txt")));
        }
    }
}
