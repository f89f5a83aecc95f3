using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Reads named lists of reference masses (m/z) from a mass list file.</summary>
    public interface IMassListReader
    {
        /// <summary>The file opened when no file is named: RefMassLists.xml beside the program.</summary>
        string DefaultMasslistFile { get; }

        /// <summary>Reads the file (the default file for an empty name); false when it is missing or unreadable.</summary>
        bool OpenMassListFile(string fileName);

        /// <summary>The names of the lists of the file opened, in file order.</summary>
        string[] GetMassListNames();

        /// <summary>The masses of a list, in file order; empty for a name the file lacks.</summary>
        double[] GetMasses(string massListName);
    }

    /// <summary>
    /// Reads the reference mass list file, an XML file of named lists:
    /// <code>
    /// &lt;MassLists&gt;
    ///   &lt;MassList name="ESI-ALLIONSPositive"&gt;&lt;Mass&gt;121.050873&lt;/Mass&gt;...&lt;/MassList&gt;
    /// &lt;/MassLists&gt;
    /// </code>
    /// Numbers are in the invariant culture.
    /// </summary>
    public class MassListReader : IMassListReader
    {
        private readonly List<string> m_names = new List<string>();
        private readonly Dictionary<string, double[]> m_lists = new Dictionary<string, double[]>();

        public string DefaultMasslistFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RefMassLists.xml"); }
        }

        public bool OpenMassListFile(string fileName)
        {
            string path = string.IsNullOrEmpty(fileName) ? DefaultMasslistFile : fileName;
            m_names.Clear();
            m_lists.Clear();
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(path);
                foreach (XmlNode list in document.GetElementsByTagName("MassList"))
                {
                    XmlAttribute name = list.Attributes["name"];
                    if (name == null || m_lists.ContainsKey(name.Value))
                    {
                        continue;
                    }
                    List<double> masses = new List<double>();
                    foreach (XmlNode mass in list.ChildNodes)
                    {
                        if (mass.Name == "Mass")
                        {
                            masses.Add(double.Parse(mass.InnerText, CultureInfo.InvariantCulture));
                        }
                    }
                    m_names.Add(name.Value);
                    m_lists[name.Value] = masses.ToArray();
                }
                return true;
            }
            catch (Exception)
            {
                m_names.Clear();
                m_lists.Clear();
                return false;
            }
        }

        public string[] GetMassListNames()
        {
            return m_names.ToArray();
        }

        public double[] GetMasses(string massListName)
        {
            double[] masses;
            return massListName != null && m_lists.TryGetValue(massListName, out masses) ? (double[])masses.Clone() : new double[0];
        }
    }
}
