using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Resources;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.Utilities;
using Agilent.MassSpectrometry.Utilities.Errors;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Details about a specific script. This class is used to communicate specific
    /// details about a script to the calling application - when accessed via the ScriptStore.   
    /// </summary>
    public class QualScriptDetails
    {
        #region Private Members

        private String m_scriptID;            // Unique ID (e.g. QET.MassBinning)
        private String m_displayName;         // Display name (e.g. MS-Bin Filter)
        private String m_menuName;            // Script menu name (default is same as DisplayName)
        private String m_description;         // Description of the script - useful for UI tool-tips.
        private String m_configTag;           // Attribute which indicates which application or mode it is supported in
        /// <summary>
        /// Set from the AnalysisSelectionNeeded column. True means the script takes an analysis as
        /// input.
        /// </summary>
        private Boolean m_needsAnalysiselection;
        private Boolean m_beginGroup;         // Indicates if this script is the begining of a grouping of commands
        private Boolean m_executeSynchronously; // Indicating whether scripts should be run in UI thread context or separate thread

        #endregion

        /// <summary>
        /// Constructor called by the ScriptStore only!
        /// </summary>
        /// <param name="scriptID">Unique ID (e.g. QET.MassBinning)</param>
        /// <param name="displayName">Display name (e.g. MS-Bin Filter)</param>
        /// <param name="menuName">Script menu name (default is same as DisplayName)</param>
        /// <param name="description">Description of the script - useful for UI tool-tips.</param>
        /// <param name="configTag">Attribute which indicates which application or mode it is supported in</param>
        /// <param name="needsAnalysiselection">Script takes analysis as an input</param>
        /// <param name="beginGroup">Indicates if this script is the begining of a grouping of commands</param>
        internal QualScriptDetails(String scriptID, String displayName, String menuName, String description, String configTag, Boolean needsAnalysiselection, Boolean beginGroup, Boolean executeSynchronously)
        {
            // Values are stored as given with no checks, so custom scripts arrive here with a null
            // configTag.
            m_scriptID = scriptID;
            m_displayName = displayName;
            m_menuName = menuName;
            m_description = description;
            m_configTag = configTag;
            m_needsAnalysiselection = needsAnalysiselection;
            m_beginGroup = beginGroup;
            m_executeSynchronously = executeSynchronously;
        }

        #region Public Properties

        /// <summary>
        /// All properties are read-only, so the details cannot change once the store has built
        /// them.
        /// </summary>
        public String ScriptID
        {
            get { return m_scriptID; }
        }
        public String DisplayName
        {
            get { return m_displayName; }
        }
        public String MenuName
        {
            get { return m_menuName; }
        }
        public String Description
        {
            get { return m_description; }
        }
        public String ConfigTag
        {
            get { return m_configTag; }
        }
        public Boolean NeedsAnalysisSelection
        {
            get { return m_needsAnalysiselection; }
        }
        public Boolean BeginGroup
        {
            get { return m_beginGroup; }
        }
        public Boolean ExecuteSynchronously
        {
            get { return m_executeSynchronously; }
        }

        #endregion
    }

    /// <summary>
    /// This class provides the Qualitative GUI with the list of available scripts
    /// </summary>
    public class QualScriptStore
    {
        #region Members
        //The Qual installation directory under the parent folder: (x86)\Shared Files\Scripts
        static private String m_qualScriptFolderName = "Qual";

        //String constants for the xml database, script parent node, and script children nodes.
        static private String m_scriptInfoSchema = "MSDAScriptStoreSchema.xsd";
        /// <summary>
        /// Both file names are resolved against GetQualScriptDirectoryPath(), so the store is
        /// looked up per application version.
        /// </summary>
        static private String m_scriptInfoXml = "MSDAScriptDetails.xml";
        static private String m_scriptDetailsTable = "MSDAScriptDetails";
        static private String m_columnScriptID = "ScriptID";
        static private String m_columnScriptDisplayName = "ScriptDisplayName";
        static private String m_columnScriptMenuName = "ScriptMenuName";
        static private String m_columnScriptDescription = "ScriptDescription";
        /// <summary>
        /// A missing ConfigTag column is allowed; see the fallback below.
        /// </summary>
        static private String m_columnConfigTag = "ConfigTag";
        static private String m_columnScriptAnalysisSelectionNeeded = "AnalysisSelectionNeeded";
        static private String m_columnBeginGroup = "BeginGroup";
        static private String m_columnExecuteSynchronously = "ExecuteSynchronously";

        /// <summary>
        /// Subfolder for user-added scripts. GetCustomScripts lists it, and GetScriptPath searches
        /// it before the built-in folders.
        /// </summary>
        static private String m_CustomScriptsFolder = "CustomScripts";

        static public readonly String ScriptLanguage = "CSharp";
        #endregion

        /// <summary>
        /// Returns the list of qualitative scripts.
        /// </summary>
        /// <returns>An array of QualScriptDetails</returns>
        static public QualScriptDetails[] GetAvailableScripts()
        {
            // Create DataSet and XML Document to read the script store
            XmlDataDocument xmlDoc = new XmlDataDocument();
            
            // Load our schema and read the store into our DataSet
            xmlDoc.DataSet.ReadXmlSchema(
                QualScriptStore.GetQualScriptDirectoryPath() +
                Path.DirectorySeparatorChar + m_scriptInfoSchema);
            // The schema is read first, so the table and its columns come from the schema rather
            // than being inferred from the data.
            xmlDoc.DataSet.ReadXml(QualScriptStore.GetQualScriptDirectoryPath() + 
                Path.DirectorySeparatorChar + m_scriptInfoXml);
           
            // Indexing by name throws if the schema does not define this table.
            DataRowCollection rows = xmlDoc.DataSet.Tables[m_scriptDetailsTable].Rows;
            List<QualScriptDetails> detailsList = new List<QualScriptDetails>();

            // Each script's ConfigTag is checked against this feature configuration.
            IAppFeatureConfig config = AppFeatureConfig.Configuration;

            // stringTypeListAssemblies total list of assemblies to be passed while calling DetectAndConvertToResourceString
            List<Assembly> stringTypeListAssemblies = new List<Assembly>();
            //stringTypeListResourceManager holds new ResourceManager objects created for required sub-assemblies
            List<ResourceManager> stringTypeListResourceManager = new List<ResourceManager>();

            // One details entry is added per row, in the order the rows appear in the XML.
            for (int i = 0; i < rows.Count; i++)
            {
                DataRow row = rows[i];
                string scriptID = row[m_columnScriptID] as string;
                string displayName = row[m_columnScriptDisplayName] as string;
                string menuName = row[m_columnScriptMenuName] as string;
                string desc = row[m_columnScriptDescription] as string;
                
                string configTag = null;

                bool beginGroup = false;
                bool execAsync = false;

                // DBNull.ToString() gives an empty string, so an empty cell reads as false. Only
                // the text "true", in any case, gives true.
                if (row[m_columnBeginGroup].ToString().ToLower() == "true")
                    beginGroup = true;

                if (row[m_columnExecuteSynchronously].ToString().ToLower() == "true")
                    execAsync = true;

                // The ConfigTag column is optional. A missing column or an empty cell falls back
                // to the tag "Null" below.
                if (row.Table.Columns.Contains(m_columnConfigTag))
                {
                    configTag = row[m_columnConfigTag] as string;
                }

                if (configTag == null)
                {
                    configTag = "Null";
                }

                // A tag the configuration does not contain is replaced with "Null". The script is
                // still listed, not dropped.
                if (!config.Contains(configTag))
                {
                    String msg = String.Format("Error initializing QualScriptStore for script ID {0}. ConfigTag '{1}' is not supported.",
                                                 scriptID, configTag);
                    
                    configTag = "Null";
                }

                // This column must hold a value: DBNull or text that is not a boolean throws, and
                // that ends the whole listing.
                Boolean analysisSelectionNeeded = Convert.ToBoolean(row[m_columnScriptAnalysisSelectionNeeded]);

                // The assembly and resource manager lists are shared across all rows, so resources
                // found for one row are reused for later rows.
                string displayString = QualUtilities.DetectAndConvertToResourceString(displayName, stringTypeListAssemblies, stringTypeListResourceManager);
                string menuNameString = QualUtilities.DetectAndConvertToResourceString(menuName, stringTypeListAssemblies, stringTypeListResourceManager);
                string displayDesc = QualUtilities.DetectAndConvertToResourceString(desc, stringTypeListAssemblies, stringTypeListResourceManager);
                
                detailsList.Add(new QualScriptDetails(scriptID, displayString,
                    menuNameString, displayDesc, 
                    configTag, analysisSelectionNeeded,
                    beginGroup, execAsync));
            }

            stringTypeListAssemblies.Clear();

            // Check to see if any custom scripts exist in the directory
            QualScriptDetails[] Custom = GetCustomScripts();
            if (Custom != null)
            {
                if (Custom.Length > 0)
                {
                    // Custom scripts go ahead of the built-in ones and keep their own relative
                    // order.
                    detailsList.InsertRange(0, Custom);
                }
            }

            return detailsList.ToArray();
        }

        /// <summary>
        /// This function will retrieve all of the custom scripts which have been placed in the Custom Scripts
        /// directory. Custom Scripts will only appear in the Scripts menu in the UI.
        /// </summary>
        /// <returns>Details about each script</returns>
        public static QualScriptDetails[] GetCustomScripts()
        {
            List<QualScriptDetails> detailsList = new List<QualScriptDetails>();

            string scriptID = string.Empty;
            string displayName = string.Empty;
            // Set true so that only the first custom script listed starts a menu group.
            bool beginGroup = true;

            // The full path of the custom scripts directory.
            string fullPath = GetQualScriptDirectoryPath() +
                    Path.DirectorySeparatorChar + m_CustomScriptsFolder;

            // A missing folder yields an empty array, never null.
            if (Directory.Exists(fullPath))
            {
                // Go through all the files in the directory and find
                // any TXT or DLL files and list them as scripts
                string[] files = Directory.GetFiles(fullPath);
                // Files come in the order Directory.GetFiles returns them, and that order sets
                // which script gets BeginGroup.
                foreach (string file in files)
                {
                    // If the file contains a valid script extension
                    if ((Path.GetExtension(file).EndsWith("txt", StringComparison.CurrentCultureIgnoreCase)) ||
                        (Path.GetExtension(file).EndsWith("dll", StringComparison.CurrentCultureIgnoreCase)))
                    {
                        // Get file name without a path or the extension
                        displayName = Path.GetFileNameWithoutExtension(file);
                        // Get the file name to set as the script ID
                        scriptID = Path.GetFileName(file);

                        // Check if a text file and a dlls file are both
                        // being stored in the directory. If there are,
                        // then just use the dll file as item in the list
                        if (string.Equals(Path.GetExtension(file), ".txt", StringComparison.OrdinalIgnoreCase))
                        {
                            // A .txt whose name matches a .dll in the same folder is skipped, and
                            // only the .dll is listed. For example, Foo.txt and Foo.dll give the
                            // single entry Foo.dll.
                            bool txtAssemblyExists = false;
                            foreach (string txtFile in files)
                            {
                                if (string.Equals(Path.GetExtension(txtFile), ".dll", StringComparison.OrdinalIgnoreCase))
                                    if (String.Equals(displayName, Path.GetFileNameWithoutExtension(txtFile), StringComparison.OrdinalIgnoreCase))
                                    {
                                        txtAssemblyExists = true;  // Duplicate dll exists
                                        break;
                                    }
                            }
                            if (txtAssemblyExists)
                                continue;
                        }

                        // Only want the first item in the list to have a beginGroup attribute
                        // so only set beginGroup for the first script
                        if (beginGroup)
                        {
                            // A skipped .txt does not clear the flag, so the group starts at the
                            // first script actually added.
                            beginGroup = false;

                            // Display name, menu name and description are all the file name
                            // without its extension. ScriptID keeps the extension so that
                            // GetScriptPath finds the file in the custom folder.
                            detailsList.Add(new QualScriptDetails(scriptID, displayName,
                                displayName, displayName, //menu name, script name
                                /*configTag*/null, /*analysisSelectionNeeded*/ false,
                                true, false));
                        }
                        else
                        {
                            detailsList.Add(new QualScriptDetails(scriptID, displayName,
                                displayName, displayName, //menu name, script name
                                /*configTag*/ null, /*analysisSelectionNeeded*/ false,
                                false, false));
                        }

                    }
                }
            }

            return detailsList.ToArray();
        }

        /// <summary>
        /// IsScriptAvailable
        /// </summary>
        /// <param name="scriptID">name without the extension</param>
        /// <returns>true if script @ script path, false otherwise</returns>
        static public Boolean IsScriptAvailable(String scriptID)
        {
            // When no candidate exists, GetScriptPath returns null and File.Exists(null) is false.
            return File.Exists(GetScriptPath(scriptID));
        }

        /// <summary>
        /// Get the full script path.
        /// </summary>
        /// <param name="scriptID"></param>
        /// <returns></returns>
        static public String GetScriptPath(String scriptID)
        {
            // Search order is the custom folder by exact ID, then ID\ID.dll, then ID\ID.txt. The
            // first file that exists wins, and null is returned when none does. For example,
            // "GCTic" resolves to <script dir>\GCTic\GCTic.dll if that file exists.
            String scriptPath;

            // Check if Custom Scripts
            // ------------------------------------------------
            scriptPath = GetQualScriptDirectoryPath() +
                Path.DirectorySeparatorChar + m_CustomScriptsFolder +
                Path.DirectorySeparatorChar + scriptID;

            if (File.Exists(scriptPath))
                return scriptPath;
            // ------------------------------------------------

            // Check to see if it is a compiled script.
            // It should be located in the script root folder + the scriptID + [scriptID].dll
            // e.g.        \Shared_Files\Scripts\Qual\4.0.548.0\GCTic\GCTic.dll
            // ---------------------------------------------------------------------
            scriptPath = GetQualScriptDirectoryPath() +
                Path.DirectorySeparatorChar + scriptID +
                Path.DirectorySeparatorChar + scriptID + ".dll";

            if (File.Exists(scriptPath))
                return scriptPath;

            else // It is not a compiled script, so needs to be compiled
            {
                // The script is located in the script root folder +
                // the scriptID + scriptID.txt
                scriptPath = GetQualScriptDirectoryPath() +
                    Path.DirectorySeparatorChar + scriptID +
                    Path.DirectorySeparatorChar + scriptID + ".txt";

                if (File.Exists(scriptPath))
                    return scriptPath;
            }


            return null;
        }

        /// <summary>
        /// The path to the location of the qualitative scripts
        /// </summary>
        /// <returns>Full directory path</returns>
        static public String GetQualScriptDirectoryPath()
        {
            // Produces <DA script dir>\Qual\<Qual version>, so each version reads its own scripts
            // and store XML.
            return CoreUtilities.GetDAScriptDirectoryPath() +
                        Path.DirectorySeparatorChar + m_qualScriptFolderName +
                        Path.DirectorySeparatorChar + QualUtilities.GetQualVersion();
        }

        /// <summary>
        /// Get a text reader for the script text file.
        /// </summary>
        /// <param name="scriptID"></param>
        /// <returns></returns>
        static public TextReader GetScriptReader(String scriptID)
        {
            TextReader reader = null;
            string path = GetScriptPath(scriptID);
            // A null or non-.txt path returns a null reader. The caller owns any reader returned
            // and must dispose it.
            if (File.Exists(path) && path.EndsWith("txt", StringComparison.CurrentCultureIgnoreCase))
            {
                reader = new StreamReader(File.Open(path, FileMode.Open,
                                          FileAccess.Read, FileShare.Read));
            }
            return reader;
        }

        /// <summary>
        /// Get the compiled script location.
        /// </summary>
        /// <param name="scriptID"></param>
        /// <returns>Path to the DLL</returns>
        static public string GetScriptAssembly(String scriptID)
        {
            string path = GetScriptPath(scriptID);
            // Returns an empty string, not null, when the resolved script is not a .dll.
            if (File.Exists(path) && path.EndsWith("dll", StringComparison.CurrentCultureIgnoreCase))
            {
            }
            else
            {
                path = string.Empty;
            }
            return path;
        }
    }
}
