using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Reads chromatograms and spectra saved in XML (CmdImportFxData): every Spectrum element of
    /// the file, in the compound exchange form (<see cref="MsExImAdapter"/>), and every
    /// Chromatogram element of the form
    /// <code>
    /// &lt;Chromatogram type="TIC" title="TIC of sample"&gt;
    ///   &lt;p x="0.05" y="1200"/&gt; ... (retention time in minutes, abundance)
    /// &lt;/Chromatogram&gt;
    /// </code>
    /// in document order, wherever they stand in the file (a compound exchange file, a report,
    /// or a file of their own). Numbers are in the invariant culture.
    /// </summary>
    public static class FxDataImport
    {
        /// <summary>The object at the index (in document order) of the file.</summary>
        public static IFXData ReadSingleObjectFromFile(string path, int index)
        {
            List<IFXData> all = ReadAllObjectsFromFile(path);
            if (index < 0 || index >= all.Count)
            {
                throw new ArgumentOutOfRangeException("index", index,
                    string.Format(CultureInfo.InvariantCulture, "{0} holds {1} chromatograms and spectra.", path, all.Count));
            }
            return all[index];
        }

        /// <summary>Every chromatogram and spectrum of the file, in document order.</summary>
        public static List<IFXData> ReadAllObjectsFromFile(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("No such file to import: " + path, path);
            }
            XmlDocument document = new XmlDocument();
            document.Load(path);
            List<IFXData> result = new List<IFXData>();
            Collect(document.DocumentElement, path, result);
            return result;
        }

        private static void Collect(XmlNode node, string path, List<IFXData> result)
        {
            if (node == null)
            {
                return;
            }
            if (node.NodeType == XmlNodeType.Element && node.Name == "Spectrum" && HasPoints(node, "MSPeaks"))
            {
                MsExImAdapter adapter = new MsExImAdapter();
                adapter.MassSpectrumFactory.DataSourcePath = path;
                adapter.ReadFromXml(node);
                result.Add(adapter.MassSpectrumFactory.CreateMassSpectrum());
                return;
            }
            if (node.NodeType == XmlNodeType.Element && node.Name == "Chromatogram" && HasPoints(node, null))
            {
                result.Add(ReadChromatogram(node));
                return;
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                Collect(child, path, result);
            }
        }

        private static bool HasPoints(XmlNode node, string container)
        {
            XmlNode parent = container == null ? node : node.SelectSingleNode(container);
            return parent != null && parent.SelectSingleNode("p") != null;
        }

        private static IChromatogram ReadChromatogram(XmlNode node)
        {
            List<double> x = new List<double>();
            List<float> y = new List<float>();
            foreach (XmlNode point in node.SelectNodes("p"))
            {
                x.Add(Number(point, "x"));
                y.Add((float)Number(point, "y"));
            }
            ChromDescription description = new ChromDescription();
            string type = Attribute(node, "type");
            ChromType chromType;
            description.ChromType = type != null && Enum.TryParse(type, true, out chromType) ? chromType : ChromType.TIC;
            Chromatogram chromatogram = new Chromatogram(description);
            chromatogram.XYStore = new FXArrayStore(x.ToArray(), y.ToArray(),
                new DataUnits(DataValueType.RetentionTime, DataUnit.Minutes, DataValueType.AbsoluteAbundance, DataUnit.Counts));
            chromatogram.AcquisitionMetaData = new AcqMetaData(x.ToArray(), null);
            return chromatogram;
        }

        private static string Attribute(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes == null ? null : node.Attributes[name];
            return attribute == null ? null : attribute.Value;
        }

        private static double Number(XmlNode node, string name)
        {
            string text = Attribute(node, name);
            if (text == null)
            {
                throw new FormatException("A point without " + name + " in " + node.ParentNode.Name + ".");
            }
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
