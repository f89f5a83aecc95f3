/*
 * Tests each exporter by writing a small .d data folder under a per-test temp root, running the
 * exporter, and reading back the file it writes to check scan counts, peak values and precursor
 * data. WriteDataFolder builds the shared three-scan input, and Params fills the common export
 * settings. Decode turns the base64 peak arrays of the XML formats back into numbers. The
 * constructor creates the root and Dispose deletes it, so every output file named here is resolved
 * against that root.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Agilent.MassSpectrometry.DataAnalysis;
using Xunit;

namespace Tests
{
    // Exports of a data file: the export program's formats (CSV, TOF CSV, mzXML, mzML), the MS/MS
    // spectra to MGF and mzData, from a .d folder the test writes in the device layer's text form.
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// Unique per instance; xUnit builds a new instance for each test, so tests never share or
        /// collide on files.
        /// </summary>
        private readonly string m_root;

        public ExportTests()
        {
            // The "N" format gives 32 hex digits with no dashes, which keeps the folder name free
            // of separators.
            m_root = Path.Combine(Path.GetTempPath(), "ExportTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            // Recursive, because each test leaves data folders and exported files behind.
            Directory.Delete(m_root, true);
        }

        // Three centroided scans: two MS scans (m/z 150.5, 200.25, 300.125) and, between them, an
        // MS/MS scan of precursor 300.125 (charge 2) with fragments 120.0625 and 180.5.
        private string WriteDataFolder(string name, bool acqTime = true)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            // Scans appear in retention-time order, so the MS/MS scan is always the second
            // spectrum in every export checked below. Its precursor equals the third peak of the
            // MS scans.
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"),
                "Instrument = QTOF\nStorage = Centroid\n" +
                "Scan RT=0.5 Level=1 Polarity=+\n150.5 1000\n200.25 5000\n300.125 2500\n" +
                "Scan RT=0.51 Level=2 Polarity=+ Precursor=300.125 Charge=2 CE=20 Fragmentor=120\n120.0625 800\n180.5 400\n" +
                "Scan RT=0.6 Level=1 Polarity=+\n150.5 1100\n200.25 5200\n300.125 2600\n");
            File.WriteAllText(Path.Combine(folder, "AcqData", "Sample.txt"),
                "Sample Name = Mix 1\n" + (acqTime ? "AcqTime = 2024-05-01T10:30:00\n" : ""));
            return folder;
        }

        private ExportParams Params(string dataFile, ExportFileTypes type, string outputName)
        {
            ExportParams p = new ExportParams();
            p.FileName = dataFile;
            // Outputs land in the same root as the data folders, which is where each test looks
            // for them.
            p.DestinationPath = m_root;
            p.OutputFileName = outputName;
            p.ExportFileType = type;
            // All levels, so the MS/MS scan is exported alongside the two MS scans.
            p.MSLevelValue = MSLevel.All;
            return p;
        }

        /// <summary>
        /// Reads the buffer in chunks of width bytes, so its length must be a multiple of width.
        /// Width 8 gives doubles; any other width is read as 32-bit floats. Interleaved data stays
        /// interleaved: two mzXML peaks come back as four values, m/z then intensity.
        /// </summary>
        internal static List<double> Decode(string base64, int width, bool bigEndian)
        {
            byte[] bytes = Convert.FromBase64String(base64);
            List<double> values = new List<double>();
            for (int i = 0; i < bytes.Length; i += width)
            {
                byte[] one = new byte[width];
                Array.Copy(bytes, i, one, 0, width);
                // Reverses only when the data's byte order differs from the machine's. For
                // example, big-endian data on a little-endian machine is flipped before
                // conversion.
                if (bigEndian == BitConverter.IsLittleEndian)
                {
                    Array.Reverse(one);
                }
                values.Add(width == 8 ? BitConverter.ToDouble(one, 0) : BitConverter.ToSingle(one, 0));
            }
            return values;
        }

        [Fact]
        public void CsvExportWithCommaAndMassRangeHoldsEachSpectrumWithinTheRange()
        {
            string data = WriteDataFolder("Run1.d");
            ExportParams p = Params(data, ExportFileTypes.CSV, "Run1.csv");
            p.TextDelimiter = TextDelimiterTypes.COMMA;
            // The filter trims peaks, not scans, so the count below stays 3. Scan 1 keeps 150.5
            // and 200.25 (2 peaks). The MS/MS scan loses 120.0625 and keeps only 180.5 (1 peak),
            // while its precursor 300.125 still appears in its row.
            p.MZFilterValue = new MinMaxRange(150, 250);
            IExportDataFile export = new CSVExport();
            Assert.True(export.Initialize());

            export.DoExportDataFile(p);

            string[] lines = File.ReadAllLines(Path.Combine(m_root, "Run1.csv"));
            Assert.Contains("Mass range ('First mass' 'Last mass'),150,250", lines);
            Assert.Contains("Number of spectra,3", lines);
            // Keeps only data rows, whose first field is the spectrum number.
            string[] spectra = lines.Where(l => l.StartsWith("1,") || l.StartsWith("2,") || l.StartsWith("3,")).ToArray();
            Assert.Equal(3, spectra.Length);
            Assert.EndsWith(",2,150.5,1000,200.25,5000", spectra[0]);
            Assert.EndsWith(",1,180.5,400", spectra[1]);
            Assert.Contains(",300.125,", spectra[1]);
        }

        [Fact]
        public void TofCsvExportWritesThePointsCountAndPairsOfEachSpectrum()
        {
            string data = WriteDataFolder("Run2.d");
            ExportParams p = Params(data, ExportFileTypes.TOF_CSV, "Run2.txt");
            p.TextDelimiter = TextDelimiterTypes.TAB;

            new TOFCSVExport().DoExportDataFile(p);

            string[] lines = File.ReadAllLines(Path.Combine(m_root, "Run2.txt"));
            // The spectra block is the last four lines: a header, then one row per scan. The
            // middle MS/MS row is not checked.
            Assert.Equal("[spectra]", lines[lines.Length - 4]);
            // After the retention time and the other fixed fields comes the peak count, 3,
            // followed by m/z and intensity pairs.
            Assert.Equal("0.5\t\t1\t1\t+\tpeak\t3\t150.5\t1000\t200.25\t5000\t300.125\t2500", lines[lines.Length - 3]);
            Assert.Equal("0.6\t\t1\t1\t+\tpeak\t3\t150.5\t1100\t200.25\t5200\t300.125\t2600", lines[lines.Length - 1]);
        }

        [Fact]
        public void MzXmlExportHoldsEveryScanWithItsMzValues()
        {
            string data = WriteDataFolder("Run3.d");

            new MzXMLExport().DoExportDataFile(Params(data, ExportFileTypes.MZXML, "Run3.mzxml"));

            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(m_root, "Run3.mzxml"));
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            // XPath needs a prefix bound to the document's default namespace, or the paths would
            // match nothing.
            ns.AddNamespace("x", "http://sashimi.sourceforge.net/schema_revision/mzXML_3.1");
            XmlNodeList scans = doc.SelectNodes("/x:mzXML/x:msRun/x:scan", ns);
            Assert.Equal(3, scans.Count);
            XmlElement msms = (XmlElement)scans[1];
            Assert.Equal("2", msms.GetAttribute("msLevel"));
            Assert.Equal("300.125", msms.SelectSingleNode("x:precursorMz", ns).InnerText);
            // mzXML peaks here are big-endian 64-bit values, m/z and intensity interleaved.
            List<double> pairs = Decode(msms.SelectSingleNode("x:peaks", ns).InnerText, 8, true);
            Assert.Equal(new double[] { 120.0625, 800, 180.5, 400 }, pairs);
        }

        [Fact]
        public void MzMLExportHoldsEverySpectrumWithItsMzValues()
        {
            string data = WriteDataFolder("Run4.d");

            new MzMLExport().DoExportDataFile(Params(data, ExportFileTypes.MZML, "Run4.mzml"));

            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(m_root, "Run4.mzml"));
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("m", "http://psi.hupo.org/ms/mzml");
            XmlNodeList spectra = doc.SelectNodes("//m:spectrumList/m:spectrum", ns);
            Assert.Equal(3, spectra.Count);
            // The third spectrum is the second MS scan. Its first array holds m/z values and its
            // second holds intensities.
            XmlNodeList arrays = spectra[2].SelectNodes("m:binaryDataArrayList/m:binaryDataArray/m:binary", ns);
            Assert.Equal(new double[] { 150.5, 200.25, 300.125 }, Decode(arrays[0].InnerText, 8, false));
            // Intensities are 32-bit floats; 1100, 5200 and 2600 are exact in single precision, so
            // equality holds.
            Assert.Equal(new double[] { 1100, 5200, 2600 }, Decode(arrays[1].InnerText, 4, false));
            // The precursor value is read from the second spectrum, which is the MS/MS scan.
            Assert.Equal("300.125", ((XmlElement)spectra[1].SelectSingleNode("m:precursorList//m:cvParam[@accession='MS:1000744']", ns)).GetAttribute("value"));
        }

        [Fact]
        public void MgfExportWritesTheMsMsSpectraBesideTheDataFile()
        {
            string data = WriteDataFolder("Run5.d");
            MGFExport export = new MGFExport();
            // No output path is set; the test expects the .mgf named after the data folder, in the
            // folder's parent directory.
            export.InputFileName = data;
            export.DataAccess = new DataAccess();
            export.PsetChargeStateAssignment = new PSetChargeStateAssignment();
            export.PsetMSPeakFilter = new PSetMSPeakFilter();
            export.PsetTofPeakFinder = new PSetTofPeakFinder();
            export.PsetExportContent = new Agilent.MassSpectrometry.DataAnalysis.Qualitative.PSetExportContent();

            export.ExportToMGF();

            string[] lines = File.ReadAllLines(Path.Combine(m_root, "Run5.mgf"));
            // Only the MS/MS scan is written, so the first and last lines belong to the same ions
            // block. The trailing space after PEPMASS is part of the expected text.
            Assert.Equal(new[] { "BEGIN IONS", "PEPMASS=300.125 ", "CHARGE=2+" }, lines.Take(3).ToArray());
            Assert.Equal(new[] { "120.0625\t800", "180.5\t400", "END IONS" }, lines.Skip(lines.Length - 3).ToArray());
        }

        // mzData of a data file whose sample information holds no acquisition time: every scan,
        // valid against the schema.
        [Fact]
        public void MzDataExportOfADataFileWithoutAcquisitionTimeHoldsEveryScan()
        {
            IDataAccess dataAccess = new DataAccess();
            dataAccess.OpenDataFile(WriteDataFolder("Run8.d", false));
            MzDataExportParameter p = new MzDataExportParameter();
            p.UseDefaultFileName = false;
            p.FileName = Path.Combine(m_root, "Run8");
            p.MsChargeStateParameters = new PSetChargeStateAssignment();
            p.MsMsChargeStateParameters = new PSetChargeStateAssignment();
            p.MsPeakFilters = new PSetMSPeakFilter();
            p.MsMsPeakFilters = new PSetMSPeakFilter();
            p.TofPeakFindParameters = new PSetTofPeakFinder();
            p.MzDataExportOptions = new PSetMzDataExportOptions();

            ((IMzDataExport)new MzDataExport()).ExportToMzData(dataAccess, p);

            // GetFiles lists files only, so the Run8.d folder does not match the pattern. Exactly
            // one file must have been written under the Run8 prefix.
            string file = Assert.Single(Directory.GetFiles(m_root, "Run8*"));
            new MzDataWriter().ValidateFile(file);
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Assert.Equal(3, doc.SelectNodes("/mzData/spectrumList/spectrum").Count);
        }

        [Fact]
        public void ExportToAFolderThatCannotBeWrittenFailsNamingTheOutputFile()
        {
            string data = WriteDataFolder("Run7.d");
            string notAFolder = Path.Combine(m_root, "notes.txt");
            File.WriteAllText(notAFolder, "a file, not a folder");
            ExportParams p = Params(data, ExportFileTypes.CSV, "Run7.csv");
            // Writing beneath an existing file cannot succeed, because the path has a file where a
            // directory is needed.
            p.DestinationPath = notAFolder;

            // ThrowsAny also accepts subclasses such as DirectoryNotFoundException.
            IOException error = Assert.ThrowsAny<IOException>(() => new CSVExport().DoExportDataFile(p));

            Assert.Contains(Path.Combine(notAFolder, "Run7.csv"), error.Message);
        }

        [Fact]
        public void ProfileDataExportedAsPeaksHoldsTheCentroidOfEachProfilePeak()
        {
            // One profile scan: a Gaussian of height 10000 and sigma 0.01 at m/z 300.0, sampled every 0.002.
            string folder = Path.Combine(m_root, "Profile.d");
            // This folder has no Sample.txt and no Instrument line, unlike those from
            // WriteDataFolder.
            Directory.CreateDirectory(Path.Combine(folder, "AcqData"));
            System.Text.StringBuilder scan = new System.Text.StringBuilder("Storage = Profile\nScan RT=1.0 Level=1 Polarity=+\n");
            // 101 samples span 299.9 to 300.1, which is five sigma each side. The edge intensities
            // are about 0.04, so the peak is whole.
            for (int i = -50; i <= 50; i++)
            {
                double mz = 300.0 + i * 0.002;
                // Round-trip formatting in the invariant culture means the exporter reads back
                // exactly the values computed here.
                scan.AppendLine(mz.ToString("R", CultureInfo.InvariantCulture) + " "
                    + (10000 * Math.Exp(-0.5 * Math.Pow((mz - 300.0) / 0.01, 2))).ToString("R", CultureInfo.InvariantCulture));
            }
            File.WriteAllText(Path.Combine(folder, "AcqData", "MSScan.txt"), scan.ToString());
            ExportParams p = Params(folder, ExportFileTypes.CSV, "Profile.csv");
            p.PeakDetectProfileData = true;

            new CSVExport().DoExportDataFile(p);

            string line = File.ReadAllLines(Path.Combine(m_root, "Profile.csv")).Single(l => l.StartsWith("1,"));
            string[] values = line.Split(',');
            // In this row field 12 is the peak count and field 13 is the peak's m/z. A precision
            // of 3 means both values must round to 300.000.
            Assert.Equal("1", values[12]);
            Assert.Equal(300.0, double.Parse(values[13], CultureInfo.InvariantCulture), 3);
        }
    }
}
