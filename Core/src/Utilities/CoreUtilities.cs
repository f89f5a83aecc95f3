using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The program's folders and files, and helpers around them. Every folder lies under the
    /// customer home folder (the application setting "CustomerHomePath", else the folder of the
    /// running program), unless the setting named in each member gives it directly.
    /// </summary>
    public static class CoreUtilities
    {
        private const string DaMethodExtension = ".m";

        #region Folders
        /// <summary>The running program's folder, ending with a directory separator.</summary>
        public static string CurrentExecutablePath
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                string dir = entry != null ? Path.GetDirectoryName(entry.Location) : AppDomain.CurrentDomain.BaseDirectory;
                return WithSeparator(dir);
            }
        }

        private static string WithSeparator(string dir)
        {
            if (string.IsNullOrEmpty(dir))
            {
                return string.Empty;
            }
            return dir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? dir : dir + Path.DirectorySeparatorChar;
        }

        private static string Setting(string key)
        {
            try
            {
                string value = ConfigurationManager.AppSettings[key];
                return string.IsNullOrEmpty(value) ? null : Environment.ExpandEnvironmentVariables(value);
            }
            catch (ConfigurationErrorsException)
            {
                return null;
            }
        }

        private static string Folder(string settingKey, string subFolder)
        {
            return Setting(settingKey) ?? Path.Combine(GetCustomerHomePath(), subFolder);
        }

        /// <summary>The customer home folder (setting "CustomerHomePath"; default: the program's folder), without a trailing separator.</summary>
        public static string GetCustomerHomePath()
        {
            string home = Setting("CustomerHomePath") ?? CurrentExecutablePath;
            return home.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <summary>Folder of the methods (setting "MethodDirectoryPath"; default: &lt;home&gt;/Methods).</summary>
        public static string GetMethodDirectoryPath()
        {
            return Folder("MethodDirectoryPath", "Methods");
        }

        /// <summary>Default folder of data files (setting "DataDirectoryPath"; default: &lt;home&gt;/Data).</summary>
        public static string GetDADefaultDataPath()
        {
            return Folder("DataDirectoryPath", "Data");
        }

        /// <summary>Folder of the saved window layouts (setting "WindowLayoutPath"; default: &lt;home&gt;/Layouts).</summary>
        public static string GetWindowLayoutPath()
        {
            return Folder("WindowLayoutPath", "Layouts");
        }

        /// <summary>Folder of the program's configuration files (setting "ConfigurationPath"; default: &lt;home&gt;/Configuration).</summary>
        public static string GetConfigurationPath()
        {
            return Folder("ConfigurationPath", "Configuration");
        }

        /// <summary>Folder of the scripts (setting "ScriptDirectoryPath"; default: &lt;home&gt;/Scripts).</summary>
        public static string GetDAScriptDirectoryPath()
        {
            return Folder("ScriptDirectoryPath", "Scripts");
        }

        /// <summary>Folder of protein sequence files (setting "ProteinSequencePath"; default: &lt;home&gt;/Sequences).</summary>
        public static string GetProteinSequencePath()
        {
            return Folder("ProteinSequencePath", "Sequences");
        }

        /// <summary>Folder of the spectral libraries (setting "SpectralLibraryPath"; default: &lt;home&gt;/Library).</summary>
        public static string MhSpecLibraryPath()
        {
            return Folder("SpectralLibraryPath", "Library");
        }

        /// <summary>Folder of the other vendors' spectral libraries (setting "CsSpectralLibraryPath"; default: &lt;home&gt;/Library).</summary>
        public static string CsSpecLibraryPath()
        {
            return Folder("CsSpectralLibraryPath", "Library");
        }

        /// <summary>Folder of the accurate-mass/retention-time databases (setting "AMRTDatabasePath"; default: &lt;home&gt;/Database).</summary>
        public static string AMRTDatabasePath()
        {
            return Folder("AMRTDatabasePath", "Database");
        }

        /// <summary>The compound database file (setting "CpdDatabasePath"; default: &lt;home&gt;/Database/Compounds.cdb).</summary>
        public static string CpdDatabasePath()
        {
            return Setting("CpdDatabasePath") ?? Path.Combine(AMRTDatabasePath(), "Compounds.cdb");
        }

        /// <summary>Name of the default NIST library file (setting "DefaultNistLibraryName").</summary>
        public static string DefaultNistLibraryName()
        {
            return Setting("DefaultNistLibraryName") ?? "NIST.L";
        }

        /// <summary>
        /// The user's settings folder of a program assembly and version
        /// (&lt;user application data&gt;/&lt;assembly&gt;/&lt;version&gt;/, created when missing), ending with a separator.
        /// </summary>
        public static string GetUserSettingsSubDirForAssembly(string assemblyName, string assemblyVersion)
        {
            string root = Setting("UserSettingsPath") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MassSpectrometryDataAnalysis");
            string dir = Path.Combine(Path.Combine(root, assemblyName ?? string.Empty), assemblyVersion ?? string.Empty);
            Directory.CreateDirectory(dir);
            return WithSeparator(dir);
        }

        /// <summary>Special test switches (setting "SpecialTestFlags"; null when not set).</summary>
        public static string GetSpecialTestFlags()
        {
            return Setting("SpecialTestFlags");
        }

        /// <summary>The configured mass analyzer ("Q", "QQQ", "TOF" or "QTOF"; setting "MsDevice", default "QTOF").</summary>
        public static string GetConfiguredMsDevice()
        {
            return Setting("MsDevice") ?? "QTOF";
        }

        /// <summary>The configured separation ("LC" or "GC"; setting "SeparationTechnique", default "LC").</summary>
        public static string GetConfiguredSeparationTechnique()
        {
            return Setting("SeparationTechnique") ?? "LC";
        }

        /// <summary>
        /// Whether the licensed deconvolution option is installed. No licence for it ships, so it
        /// never is.
        /// </summary>
        public static bool IsDeconvolutionInstalled()
        {
            return false;
        }

        /// <summary>The paper size the current region uses: Letter in the Americas that use it, A4 elsewhere.</summary>
        public static ReportPageSize DefaultPageSize()
        {
            string region;
            try
            {
                region = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            catch (ArgumentException)
            {
                return ReportPageSize.A4;
            }
            switch (region)
            {
                case "US":
                case "CA":
                case "MX":
                case "CL":
                case "CO":
                case "CR":
                case "GT":
                case "PA":
                case "PH":
                case "PR":
                case "SV":
                case "VE":
                case "DO":
                case "NI":
                    return ReportPageSize.Letter;
                default:
                    return ReportPageSize.A4;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Checks that a method folder ("x.m") exists (creating it when asked) and returns its path.
        /// </summary>
        public static string ValidateOrCreateDAMethodPath(string methodPath, bool createIfNotFound)
        {
            if (string.IsNullOrEmpty(methodPath))
            {
                throw new ArgumentException("Method path is empty.");
            }
            string path = methodPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (!Directory.Exists(path))
            {
                if (!createIfNotFound)
                {
                    throw new ArgumentException("Method path " + methodPath + " does not exist.");
                }
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// The folders in which a data file's methods may lie, in search order: the data file's
        /// AcqData folder, its DAMethod_Qual subfolder, the "&lt;name&gt;_Method" folder beside the
        /// data file, and that folder's DAMethod_Qual subfolder.
        /// </summary>
        public static List<string> GetAcqDataDAMethodPaths(string dataDirectoryPath)
        {
            if (dataDirectoryPath == null)
            {
                throw new ArgumentNullException("dataDirectoryPath");
            }
            string dataDir = dataDirectoryPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string acqData = Path.Combine(dataDir, "AcqData");
            string parent = Path.GetDirectoryName(dataDir) ?? string.Empty;
            string methodDir = Path.Combine(parent, Path.GetFileNameWithoutExtension(dataDir) + "_Method");
            List<string> paths = new List<string>();
            paths.Add(acqData);
            paths.Add(Path.Combine(acqData, "DAMethod_Qual"));
            paths.Add(methodDir);
            paths.Add(Path.Combine(methodDir, "DAMethod_Qual"));
            return paths;
        }

        /// <summary>True when a method folder also holds an acquisition method (anything besides its data-analysis parts).</summary>
        public static bool DoesAcqMethodExists(string methodDirPath)
        {
            if (string.IsNullOrEmpty(methodDirPath) || !Directory.Exists(methodDirPath))
            {
                return false;
            }
            foreach (string dir in Directory.GetDirectories(methodDirPath))
            {
                string name = Path.GetFileName(dir);
                if (name != "Qual" && name != "Quant" && name != "DaMethod" && !name.StartsWith("DAMethod", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            foreach (string file in Directory.GetFiles(methodDirPath))
            {
                if (!string.Equals(Path.GetFileName(file), "info.xml", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Results as data sets
        /// <summary>
        /// A data set holding results as tables: one table of the rows (columns: the attributes
        /// suitable for tables) and one per nested level, whose rows name their parent row's key.
        /// </summary>
        public static System.Data.DataSet CreateDataSet(string dataSetName, ITableDefinition definition)
        {
            return TableDataSets.Create(dataSetName, null, null, definition, null, 0);
        }

        /// <summary>
        /// As <see cref="CreateDataSet(string, ITableDefinition)"/>, into an existing data set (or a
        /// new one when null), each row carrying an external key column with a value.
        /// </summary>
        public static System.Data.DataSet CreateDataSet(string dataSetName, string externalKeyName, int externalID, ITableDefinition definition, System.Data.DataSet existingDataSet)
        {
            return TableDataSets.Create(dataSetName, externalKeyName, externalID, definition, existingDataSet, 0);
        }

        /// <summary>As above, with at most <paramref name="limitOnRows"/> top-level rows (0: all).</summary>
        public static System.Data.DataSet CreateDataSet(string dataSetName, string externalKeyName, int externalID, ITableDefinition definition, System.Data.DataSet existingDataSet, int limitOnRows)
        {
            return TableDataSets.Create(dataSetName, externalKeyName, externalID, definition, existingDataSet, limitOnRows);
        }

        /// <summary>Replaces the rows of an external key in a data set built by CreateDataSet with the results' current rows.</summary>
        public static void RefreshDataSet(string externalKeyName, int externalID, ITableDefinition definition, System.Data.DataSet existingDataSet, int limitOnRows)
        {
            TableDataSets.Refresh(externalKeyName, externalID, definition, existingDataSet, limitOnRows);
        }
        #endregion

        #region Clipboard
        /// <summary>Clipboard format of the plotted data a copied plot page carries.</summary>
        public const string ClipboardFormatSpectraXml = "MH_QUAL_SPECTRA_XML";

        /// <summary>
        /// Writes the data of the plotted items (chromatograms and spectra) as the program's
        /// clipboard XML (one details element per item: storage format, largest Y, the points)
        /// and puts it on the clipboard for other programs to paste. Items without data are
        /// skipped; with none left, or when only the picture is asked for (flag None), the
        /// clipboard is not touched. Returns the XML.
        /// </summary>
        public static string ConvertFXDatatoXMLString(ClipboardDataFlag flag, IDataItem[] dataItems)
        {
            if (flag == ClipboardDataFlag.None)
            {
                return string.Empty;
            }
            StringBuilder xml = new StringBuilder();
            int written = 0;
            xml.Append("<" + ClipboardFormatSpectraXml + ">");
            foreach (IDataItem item in dataItems ?? new IDataItem[0])
            {
                IFXData data = item == null ? null : item.DataObj as IFXData;
                if (data == null || data.XYStore == null || data.XYStore.Count == 0)
                {
                    continue;
                }
                IFXStore store = data.XYStore;
                IMassSpecDescription massSpec = data.Description as IMassSpecDescription;
                bool profile = massSpec == null || massSpec.MSDetails == null || massSpec.MSDetails.MSStorageMode != MSStorageMode.Peak;
                xml.Append("<details><MSStorageFormat>").Append(profile ? "ProfileSpectrum" : "PeakList").Append("</MSStorageFormat>");
                xml.Append("<YMax>").Append(store.GetY(store.YMaxIndex).ToString("R", CultureInfo.InvariantCulture)).Append("</YMax><IFxData>");
                for (int i = 0; i < store.Count; i++)
                {
                    xml.AppendFormat(CultureInfo.InvariantCulture, "<d i=\"{0}\" x=\"{1:R}\" y=\"{2:R}\"/>", i, store.GetX(i), store.GetY(i));
                }
                xml.Append("</IFxData></details>");
                written++;
            }
            xml.Append("</" + ClipboardFormatSpectraXml + ">");
            string text = xml.ToString();
            if (written > 0)
            {
                System.Windows.Forms.Clipboard.SetData(ClipboardFormatSpectraXml, text);
            }
            return text;
        }
        #endregion

        #region Text, streams and types
        /// <summary>A memory stream holding the text as UTF-8.</summary>
        public static MemoryStream StringToStream(string text)
        {
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(text ?? string.Empty));
            stream.Position = 0;
            return stream;
        }

        /// <summary>The whole content of a stream (from its start) as text.</summary>
        public static string StreamToString(Stream stream)
        {
            if (stream == null)
            {
                return string.Empty;
            }
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            StreamReader reader = new StreamReader(stream, Encoding.UTF8, true);
            string text = reader.ReadToEnd();
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            return text;
        }

        /// <summary>An XML reader over a stream with a conformance level.</summary>
        public static XmlReader XmlStreamReader(Stream stream, ConformanceLevel conformanceLevel)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ConformanceLevel = conformanceLevel;
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            return XmlReader.Create(stream, settings);
        }

        /// <summary>The type a full class name stands for, searched in every loaded assembly; null when none.</summary>
        public static Type GetTypeInfo(string className)
        {
            return ParameterSet.FindType(className, null);
        }

        /// <summary>The fields of a line of comma-separated values (quotes may enclose a field; "" is a quote).</summary>
        public static string[] ParseCsvString(string line)
        {
            List<string> fields = new List<string>();
            if (line == null)
            {
                return fields.ToArray();
            }
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"')
                    {
                        if (i + 1 < line.Length && line[i + 1] == '"')
                        {
                            field.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        /// <summary>
        /// True when a path is well formed; <paramref name="resolvedPath"/> receives its full form.
        /// </summary>
        public static bool ValidatePath(string path, out string resolvedPath)
        {
            resolvedPath = null;
            if (string.IsNullOrEmpty(path) || path.Trim().Length == 0 || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }
            try
            {
                resolvedPath = Path.GetFullPath(path);
                return true;
            }
            catch (Exception ex)
            {
                if (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException || ex is System.Security.SecurityException)
                {
                    return false;
                }
                throw;
            }
        }

        /// <summary>
        /// Replaces each path by its shortest distinct form: the file name, with as many parent
        /// folders in front as it takes to tell equal names apart.
        /// </summary>
        public static void GetAbbreviatedFilesNames(string[] filePaths)
        {
            if (filePaths == null)
            {
                return;
            }
            int count = filePaths.Length;
            string[][] parts = new string[count][];
            int[] used = new int[count];
            for (int i = 0; i < count; i++)
            {
                parts[i] = (filePaths[i] ?? string.Empty).TrimEnd('\\', '/').Split('\\', '/');
                used[i] = 1;
            }
            bool changed = true;
            while (changed)
            {
                changed = false;
                for (int i = 0; i < count; i++)
                {
                    for (int j = i + 1; j < count; j++)
                    {
                        if (Tail(parts[i], used[i]) == Tail(parts[j], used[j]) && !string.Equals(filePaths[i], filePaths[j], StringComparison.Ordinal))
                        {
                            if (used[i] < parts[i].Length)
                            {
                                used[i]++;
                                changed = true;
                            }
                            if (used[j] < parts[j].Length)
                            {
                                used[j]++;
                                changed = true;
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < count; i++)
            {
                filePaths[i] = Tail(parts[i], used[i]);
            }
        }

        private static string Tail(string[] parts, int count)
        {
            int start = Math.Max(0, parts.Length - count);
            return string.Join(Path.DirectorySeparatorChar.ToString(), parts, start, parts.Length - start);
        }
        #endregion
    }
}
