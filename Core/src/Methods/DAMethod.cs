using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A data-analysis method: named groups of parameter sets, read from and written to files.</summary>
    public interface IDAMethod : ICloneable
    {
        /// <summary>The parameter set stored under a usage key.</summary>
        IParameterSet this[string usageKey] { get; set; }

        string MethodName { get; set; }

        string MethodDirectoryPath { get; }

        double VersionNumber { get; set; }

        bool Persisted { get; }

        bool ContainsUsageKey(string usageKey);

        void ReadMethod(string methodDirPath);

        void WriteMethod(string methodDirPath);
    }

    /// <summary>
    /// A data-analysis method. Subclasses register groups of parameter-set types under usage
    /// keys (<see cref="AddMethodSubGroup"/>); a set is created on first use and initialized
    /// (<see cref="InitializePSet"/>). Each group is written to and read from an XML file of this
    /// form:
    /// <code>
    /// &lt;DAMethod name="..." version="..." group="..."&gt;
    ///   one &lt;ParameterSet usagekey="key" class="..."&gt; (see <see cref="ParameterSet"/>) per key of the group
    /// &lt;/DAMethod&gt;
    /// </code>
    /// </summary>
    public abstract class DAMethod : IDAMethod
    {
        private const string RootElement = "DAMethod";

        private readonly Dictionary<string, Dictionary<string, Type>> m_groups = new Dictionary<string, Dictionary<string, Type>>();
        private readonly List<string> m_groupOrder = new List<string>();
        private readonly Dictionary<string, Type> m_types = new Dictionary<string, Type>();
        private readonly Dictionary<string, IParameterSet> m_psets = new Dictionary<string, IParameterSet>();
        private string m_methodName = string.Empty;
        private string m_methodDirectoryPath = string.Empty;
        private double m_versionNumber;

        protected DAMethod()
        {
        }

        /// <summary>Copy constructor: the groups, and copies of the parameter sets created so far.</summary>
        protected DAMethod(DAMethod source)
        {
            foreach (string group in source.m_groupOrder)
            {
                m_groupOrder.Add(group);
                m_groups[group] = new Dictionary<string, Type>(source.m_groups[group]);
            }
            foreach (KeyValuePair<string, Type> pair in source.m_types)
            {
                m_types[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, IParameterSet> pair in source.m_psets)
            {
                m_psets[pair.Key] = pair.Value == null ? null : (IParameterSet)pair.Value.Clone();
            }
            m_methodName = source.m_methodName;
            m_methodDirectoryPath = source.m_methodDirectoryPath;
            m_versionNumber = source.m_versionNumber;
        }

        #region Groups and parameter sets
        /// <summary>Registers a group of parameter-set types by usage key (a key belongs to one group).</summary>
        protected void AddMethodSubGroup(string groupName, Dictionary<string, Type> subGroup)
        {
            if (!m_groups.ContainsKey(groupName))
            {
                m_groups[groupName] = new Dictionary<string, Type>();
                m_groupOrder.Add(groupName);
            }
            foreach (KeyValuePair<string, Type> pair in subGroup)
            {
                if (!typeof(IParameterSet).IsAssignableFrom(pair.Value))
                {
                    throw new ArgumentException(pair.Value + " is not a parameter set.", "subGroup");
                }
                if (m_types.ContainsKey(pair.Key))
                {
                    throw new ArgumentException("Usage key " + pair.Key + " is registered twice.", "subGroup");
                }
                m_groups[groupName][pair.Key] = pair.Value;
                m_types[pair.Key] = pair.Value;
            }
        }

        /// <summary>Prepares a newly created parameter set: applies the program's feature configuration.</summary>
        protected virtual void InitializePSet(IParameterSet psetToInitialize)
        {
            psetToInitialize.InitializeForAppFeatureConfiguration();
        }

        private IParameterSet Create(string usageKey, Type type)
        {
            IParameterSet pset = (IParameterSet)Activator.CreateInstance(type);
            pset.UsageKey = usageKey;
            InitializePSet(pset);
            pset.UsageKey = usageKey;
            return pset;
        }

        /// <summary>
        /// The parameter set stored under a usage key, created with its defaults on first use.
        /// Setting stores the set given under the key.
        /// </summary>
        public virtual IParameterSet this[string usageKey]
        {
            get
            {
                IParameterSet pset;
                if (m_psets.TryGetValue(usageKey, out pset))
                {
                    return pset;
                }
                Type type;
                if (!m_types.TryGetValue(usageKey, out type))
                {
                    throw new ArgumentException("Usage key " + usageKey + " is not part of method " + m_methodName + ".", "usageKey");
                }
                pset = Create(usageKey, type);
                m_psets[usageKey] = pset;
                return pset;
            }
            set
            {
                if (!m_types.ContainsKey(usageKey))
                {
                    throw new ArgumentException("Usage key " + usageKey + " is not part of method " + m_methodName + ".", "usageKey");
                }
                m_psets[usageKey] = value;
            }
        }

        /// <summary>True when the method holds a parameter set under the key.</summary>
        public bool ContainsUsageKey(string usageKey)
        {
            return usageKey != null && m_types.ContainsKey(usageKey);
        }

        /// <summary>The usage keys of every group, in the order registered.</summary>
        public string[] UsageKeys
        {
            get
            {
                List<string> keys = new List<string>();
                foreach (string group in m_groupOrder)
                {
                    keys.AddRange(m_groups[group].Keys);
                }
                return keys.ToArray();
            }
        }

        /// <summary>The usage keys of a group, in the order registered.</summary>
        public string[] GetUsageKeys(string groupName)
        {
            Dictionary<string, Type> group;
            return m_groups.TryGetValue(groupName, out group) ? new List<string>(group.Keys).ToArray() : new string[0];
        }
        #endregion

        #region Name, folder and version
        public string MethodName
        {
            get { return m_methodName; }
            set { m_methodName = value ?? string.Empty; }
        }

        /// <summary>The folder (or file) the method was read from or written to.</summary>
        public string MethodDirectoryPath
        {
            get { return m_methodDirectoryPath; }
        }

        protected void SetMethodDirectoryPath(string methodDirectoryPath)
        {
            m_methodDirectoryPath = methodDirectoryPath ?? string.Empty;
        }

        /// <summary>Version of the method's format, read from and written to its files.</summary>
        public double VersionNumber
        {
            get { return m_versionNumber; }
            set { m_versionNumber = value; }
        }

        /// <summary>
        /// True for a method shipped with the program: its folder or one of its files is
        /// write-protected, so it is not saved over.
        /// </summary>
        public bool IsFactoryInstalledMethod
        {
            get
            {
                string path = m_methodDirectoryPath;
                if (string.IsNullOrEmpty(path))
                {
                    return false;
                }
                if (File.Exists(path))
                {
                    return (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0;
                }
                if (!Directory.Exists(path))
                {
                    return false;
                }
                if ((new DirectoryInfo(path).Attributes & FileAttributes.ReadOnly) != 0)
                {
                    return true;
                }
                foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                {
                    if ((File.GetAttributes(file) & FileAttributes.ReadOnly) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region Read and write
        /// <summary>Reads the method from its folder (the subclass's files) and remembers the folder.</summary>
        public void ReadMethod(string methodDirPath)
        {
            ReadSubClassMethod(methodDirPath);
            if (string.IsNullOrEmpty(m_methodDirectoryPath))
            {
                SetMethodDirectoryPath(methodDirPath);
            }
        }

        /// <summary>Writes the method to a folder (the subclass's files) and remembers the folder.</summary>
        public void WriteMethod(string methodDirPath)
        {
            WriteSubClassMethod(methodDirPath);
            if (!string.IsNullOrEmpty(methodDirPath))
            {
                SetMethodDirectoryPath(methodDirPath);
            }
        }

        /// <summary>
        /// Writes every parameter set of a group (creating those not used yet) to an XML file,
        /// with the method's name and version. <paramref name="validatePropertyTypes"/> writes
        /// each set's class so that reading can check it.
        /// </summary>
        protected void WriteToXmlFile(string filePath, bool validatePropertyTypes, string groupName)
        {
            Dictionary<string, Type> group;
            if (!m_groups.TryGetValue(groupName, out group))
            {
                throw new ArgumentException("Method group " + groupName + " is not registered.", "groupName");
            }
            string dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            string tempPath = filePath + ".tmp";
            using (XmlWriter writer = XmlWriter.Create(tempPath, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(RootElement);
                writer.WriteAttributeString("name", m_methodName);
                writer.WriteAttributeString("version", XmlConvert.ToString(m_versionNumber));
                writer.WriteAttributeString("group", groupName);
                writer.WriteAttributeString("validateTypes", XmlConvert.ToString(validatePropertyTypes));
                foreach (string key in group.Keys)
                {
                    IParameterSet pset = this[key];
                    pset.UsageKey = key;
                    pset.WriteXml(writer);
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            if (File.Exists(filePath))
            {
                File.SetAttributes(filePath, FileAttributes.Normal);
                File.Delete(filePath);
            }
            File.Move(tempPath, filePath);
        }

        /// <summary>
        /// Reads the parameter sets of a group from an XML file written by
        /// <see cref="WriteToXmlFile"/>, and the method's version. A set the file lacks keeps its
        /// defaults; a key the group does not register is skipped. With
        /// <paramref name="validatePropertyTypes"/>, a set stored as another parameter-set class
        /// than the registered one (one of an older version) is read as that class; without, it
        /// is read into the registered class.
        /// </summary>
        protected void ReadFromXmlFile(string filePath, bool validatePropertyTypes, string groupName)
        {
            Dictionary<string, Type> group;
            if (!m_groups.TryGetValue(groupName, out group))
            {
                throw new ArgumentException("Method group " + groupName + " is not registered.", "groupName");
            }
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(filePath, settings))
            {
                reader.MoveToContent();
                if (reader.LocalName != RootElement)
                {
                    throw new InvalidDataException(filePath + " is not a method file.");
                }
                string version = reader.GetAttribute("version");
                if (!string.IsNullOrEmpty(version))
                {
                    m_versionNumber = XmlConvert.ToDouble(version);
                }
                if (reader.IsEmptyElement)
                {
                    return;
                }
                int depth = reader.Depth;
                reader.Read();
                while (!reader.EOF && reader.Depth > depth)
                {
                    if (reader.NodeType != XmlNodeType.Element || reader.Depth != depth + 1)
                    {
                        reader.Read();
                        continue;
                    }
                    string key = reader.GetAttribute("usagekey");
                    if (reader.LocalName != "ParameterSet" || key == null || !group.ContainsKey(key))
                    {
                        reader.Skip();
                        continue;
                    }
                    Type type = group[key];
                    if (validatePropertyTypes)
                    {
                        Type stored = ParameterSet.FindType(reader.GetAttribute("class"), reader.GetAttribute("assembly"));
                        if (stored != null && stored != type && typeof(IParameterSet).IsAssignableFrom(stored) && !stored.IsAbstract)
                        {
                            type = stored;
                        }
                    }
                    IParameterSet pset;
                    if (!m_psets.TryGetValue(key, out pset) || pset == null || pset.GetType() != type)
                    {
                        pset = Create(key, type);
                    }
                    using (XmlReader sub = reader.ReadSubtree())
                    {
                        pset.ReadXml(sub);
                    }
                    pset.UsageKey = key;
                    m_psets[key] = pset;
                    reader.Read();
                }
            }
        }
        #endregion

        #region For subclasses
        /// <summary>A new method of the subclass.</summary>
        public abstract DAMethod CreateSubClassMethod();

        /// <summary>Reads the subclass's files from the method folder.</summary>
        public abstract void ReadSubClassMethod(string methodDirPath);

        /// <summary>Writes the subclass's files to the method folder.</summary>
        public abstract void WriteSubClassMethod(string methodDirPath);

        /// <summary>True when the method was read from or written to its files.</summary>
        public abstract bool Persisted { get; }

        public abstract object Clone();
        #endregion
    }

    /// <summary>
    /// Facts about a method that other programs (a worklist) read without loading it: whether it
    /// runs in worklist automation and which worklist columns it needs. Written as
    /// MethodInfo.xml into the method's Qual folder.
    /// </summary>
    public class MethodInfo
    {
        public const string FileName = "MethodInfo.xml";

        private bool m_supportsWorkListAutomation;
        private bool m_requiresMFCColumn;
        private bool m_requiresProteinColumn;

        public bool SupportsWorkListAutomation
        {
            get { return m_supportsWorkListAutomation; }
            set { m_supportsWorkListAutomation = value; }
        }

        /// <summary>True when the worklist must give a molecular formula column.</summary>
        public bool RequiresMFCColumn
        {
            get { return m_requiresMFCColumn; }
            set { m_requiresMFCColumn = value; }
        }

        /// <summary>True when the worklist must give a protein sequence column.</summary>
        public bool RequiresProteinColumn
        {
            get { return m_requiresProteinColumn; }
            set { m_requiresProteinColumn = value; }
        }

        /// <summary>Writes MethodInfo.xml into a folder.</summary>
        public void WriteMethodInfo(string directoryPath)
        {
            Directory.CreateDirectory(directoryPath);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(Path.Combine(directoryPath, FileName), settings))
            {
                writer.WriteStartElement("MethodInfo");
                writer.WriteElementString("SupportsWorkListAutomation", XmlConvert.ToString(m_supportsWorkListAutomation));
                writer.WriteElementString("RequiresMFCColumn", XmlConvert.ToString(m_requiresMFCColumn));
                writer.WriteElementString("RequiresProteinColumn", XmlConvert.ToString(m_requiresProteinColumn));
                writer.WriteEndElement();
            }
        }

        /// <summary>Reads MethodInfo.xml from a folder (all false when the folder has none).</summary>
        public void ReadMethodInfo(string directoryPath)
        {
            string path = Path.Combine(directoryPath, FileName);
            if (!File.Exists(path))
            {
                return;
            }
            XmlDocument document = new XmlDocument();
            document.Load(path);
            m_supportsWorkListAutomation = Flag(document, "SupportsWorkListAutomation");
            m_requiresMFCColumn = Flag(document, "RequiresMFCColumn");
            m_requiresProteinColumn = Flag(document, "RequiresProteinColumn");
        }

        private static bool Flag(XmlDocument document, string name)
        {
            XmlNode node = document.SelectSingleNode("/MethodInfo/" + name);
            return node != null && XmlConvert.ToBoolean(node.InnerText.Trim());
        }
    }

    /// <summary>Buttons a settings dialog shows (bit flags).</summary>
    [Flags]
    public enum DialogButtons
    {
        None = 0,
        OK = 0x01,
        Ok = OK,
        Cancel = 0x02,
        Apply = 0x04,
        Help = 0x08,
        /// <summary>The button that sets the parameters back to their defaults.</summary>
        Default = 0x10,
        OKCancelApply = OK | Cancel | Apply,
    }
}
