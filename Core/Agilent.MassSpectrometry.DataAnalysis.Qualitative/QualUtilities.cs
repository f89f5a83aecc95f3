using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.BioConfirm;
using Agilent.MassSpectrometry.DataAnalysis.Integration.Genie;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This is Utilities class for Qualitative module.
    /// </summary>
    public class QualUtilities
    {
        private static string m_QualDirectory = "Qual";
        private static string m_ResultSubDirectory = "Results";
        private static string m_ResultVersionSubDirectory = "Version";
        private static int m_ResultVersion = 3;
        private static string m_DefaultStartupMethod = "Default.m";
        private static string m_QualitativeFileName = "qualitative.xml";
        private static string m_QualResultsFileName = "QualResult.bin";
        private static string m_DifferentialResultsFileName = "DifferentialResult.bin";
        private static string m_QualToolbarsFileName = "QualToolbars.xml";
        private static string m_WindowLayoutFileName = "Default.xml";

        private static string m_workflowConfigurationFileName = "QualWorkflowConfiguration.txt";

        public static string ResourcePrefixFlag = "resrc_";
        public static string MenuNameSufixFlag = "_MenuName";


        #region Methods - static



        /// <summary>
        /// Copies the threshold, peak width, area reject and scale-factor flag, then turns each
        /// integration event into a timed event. A null settings object yields an integrator with
        /// its own defaults and no timed events.
        /// </summary>
        public static IPSetGenieIntegrator ConvertToGenieAlgorithmPSet(PSetGenieIntegratorSettings psetGISettings)
        {
            IPSetGenieIntegrator psetIntegrator = new PSetGenieIntegrator();
            if (psetGISettings != null)
            {
                psetIntegrator.InitialThreshold = psetGISettings.Threshold;
                psetIntegrator.InitialPeakWidth = psetGISettings.PeakWidth;

                psetIntegrator.InitialAreaReject = psetGISettings.AreaReject;
                psetIntegrator.UseDataScaleFactor = psetGISettings.UseDataScaleFactor;
                
                // Any shoulder mode other than Off or On leaves InitialEnableShoulders at the
                // integrator's default.
                if (psetGISettings.ShoulderDetection == ShoulderModeType.Off)
                {
                    psetIntegrator.InitialEnableShoulders = false;
                }
                else if (psetGISettings.ShoulderDetection == ShoulderModeType.On)
                {
                    psetIntegrator.InitialEnableShoulders = true;
                }
                bool booleanValue = false;
                ICoreList<PSetIntegrationEvent> psetIntegrationEventCollection = psetGISettings.GetIntegrationEvents<PSetIntegrationEvent>();
                GenieTimedEvent timedEvent;

                foreach (PSetIntegrationEvent psetCurrievent in psetIntegrationEventCollection)
                {
                    timedEvent = new GenieTimedEvent();
                    timedEvent.Time = psetCurrievent.Time;
                    // Reset for every event, so an event whose value is not Boolean is always
                    // mapped with the flag off.
                    booleanValue = false;
                    if (psetCurrievent.IntegrationEvent.EventValueType == typeof(Boolean))
                    {
                        booleanValue = (Boolean)(psetCurrievent.IntegrationEvent.EventValue);
                    }
                    // Events with no Genie equivalent come back as NoEvent and are still added to
                    // TimedEvents at their time.
                    timedEvent.Code = GetMappedGenieEventCode(psetCurrievent.IntegrationEvent.Event, booleanValue);
                    // Only Double values are carried over. Boolean events show their state through
                    // the chosen code, not through Value.
                    if (psetCurrievent.IntegrationEvent.EventValueType == typeof(Double))
                    {
                        timedEvent.Value = (Double)(psetCurrievent.IntegrationEvent.EventValue);
                    }
                    psetIntegrator.TimedEvents.Add(timedEvent);
                }
            }
            return psetIntegrator;
        }


        /// <summary>
        /// Translates an integration event type and its on/off flag into one Genie timed-event
        /// code. The flag matters only for the lock, area and integration-type events. Every type
        /// not listed maps to NoEvent.
        /// </summary>
        private static GenieTimedEventCode GetMappedGenieEventCode(IntegrationEventType eventType, Boolean flagON)
        {
            GenieTimedEventCode timedEventCode = GenieTimedEventCode.NoEvent;
            switch (eventType) // these must mirror the mapping of the callback function on the bioconfirm side
            {
                case IntegrationEventType.BaselineSetUnlock:
                    timedEventCode = GenieTimedEventCode.BaselineSetPeakMinimum;
                    break;
                case IntegrationEventType.BaselineSetLock:
                    if (flagON == true)
                    {
                        timedEventCode = GenieTimedEventCode.BaselineSetAndHold;
                    }
                    else
                    {
                        timedEventCode = GenieTimedEventCode.BaselineSetAndRelease;
                    }
                    break;
                case IntegrationEventType.BaselineStartUnlock:
                    timedEventCode = GenieTimedEventCode.BaselineStartPeakStart;
                    break;
                case IntegrationEventType.BaselineStartLock:
                    if (flagON == true)
                    {
                        timedEventCode = GenieTimedEventCode.BaselineStartAndHold;
                    }
                    else
                    {
                        timedEventCode = GenieTimedEventCode.BaselineStartAndRelease;
                    }
                    break;
                case IntegrationEventType.BaselineEndLock:
                    if (flagON == true)
                    {
                        timedEventCode = GenieTimedEventCode.BaselineEndAndHold;
                    }
                    else
                    {
                        timedEventCode = GenieTimedEventCode.BaselineEndAndRelease;
                    }
                    break;
                case IntegrationEventType.BaselineEndUnlock:
                    timedEventCode = GenieTimedEventCode.BaselineEndPeakEnd;
                    break;
                case IntegrationEventType.AreaForward:
                    if (flagON == true)
                    {
                        timedEventCode = GenieTimedEventCode.BaselineEndAreaForward;
                    }
                    else
                    {
                        timedEventCode = GenieTimedEventCode.BaselineStartAreaForward;
                    }
                    break;
                case IntegrationEventType.AreaReverse:
                    if (flagON == true)
                    {
                        timedEventCode = GenieTimedEventCode.BaselineEndAreaReverse;
                    }
                    else
                    {
                        timedEventCode = GenieTimedEventCode.BaselineStartAreaReverse;
                    }
                    break;
                case IntegrationEventType.IntegrationType:
                    if (flagON == true)
                    {
                        timedEventCode = GenieTimedEventCode.ShoulderDetectionOn;
                    }
                    else
                    {
                        timedEventCode = GenieTimedEventCode.ShoulderDetectionOff;
                    }
                    break;
                case IntegrationEventType.PeakWidth:
                    timedEventCode = GenieTimedEventCode.PeakWidth;
                    break;
                case IntegrationEventType.AreaReject:
                    timedEventCode = GenieTimedEventCode.AreaReject;
                    break;
                
                case IntegrationEventType.PeakStart:
                case IntegrationEventType.PeakEnd:
                case IntegrationEventType.Undefined:
                case IntegrationEventType.RemoveBaselineBeforeForward:
                case IntegrationEventType.RemoveBaselineBeforeReverse:
                case IntegrationEventType.RemoveBaselineAfterForward:
                case IntegrationEventType.RemoveBaselineAfterReverse:
                case IntegrationEventType.EndAggregation:
                    // Fall throug on purpose
                default:
                    // Fall throug on purpose
                    {
                        break;
                    }
            }
            return timedEventCode;
        }


        public static int QualResultVersion
        {
            get { return m_ResultVersion; }
        }


        /// <summary>
        /// This method reads custom parameters from sampleinfo.xml
        /// </summary>
        /// <param name="dataFilePath"></param>
        /// <returns></returns>
        public static IBDASampleData[] GetSampleCustomParams(string dataFilePath)
        {
            DataSet dataSet = BDADataAccess.GetSampleData(dataFilePath, SampleCategory.Analysis);
            DataTable table = null;
            // The sample data must come back as exactly one table. Zero or several tables raise a
            // DataException.
            if (dataSet.Tables.Count == 1) // Assume the desired DataTable is the first
            {
                table = dataSet.Tables[0];
            }
            else
            {
                throw new DataException(string.Format(CultureInfo.CurrentUICulture, "Problem with sample_info.xml.  There should only be one DataTable", null));
            }

            // The result lists the Protein rows first and the MFC rows after them.
            List<IBDASampleData> listProteins = GetSampleCustomParamsByPrefix("Protein", table);

            // This block is used for MFC additional data
            List<IBDASampleData> listMfcs = GetSampleCustomParamsByPrefix("MFC", table);
            listProteins.AddRange(listMfcs);

            // Every element added by GetSampleCustomParamsByPrefix is a BDASampleData, which lets
            // the list be copied into this array type.
            IBDASampleData[] arraySampleCustoms = new BDASampleData[listProteins.Count];
            listProteins.CopyTo(arraySampleCustoms, 0);

            return arraySampleCustoms;
        }
 

        /// <summary>
        /// This method reads sampleinfo.xml for custom parameters which match the prefix provided.
        /// </summary>
        /// <param name="internalNamePrefix"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        private static List<IBDASampleData> GetSampleCustomParamsByPrefix(string internalNamePrefix, DataTable table)
        {
            StringBuilder selectString = new StringBuilder();
            selectString.Append(Convert.ToString("(", CultureInfo.InvariantCulture));
            selectString.Append("InternalName");
            selectString.Append(Convert.ToString(" LIKE '", CultureInfo.InvariantCulture));
            selectString.Append(internalNamePrefix);
            selectString.Append(Convert.ToString("*')", CultureInfo.InvariantCulture));
            // The filter is "(InternalName LIKE 'Protein*')". It matches every row whose
            // InternalName starts with the prefix, such as "ProteinMass". No match gives an empty
            // list, not an error.
            DataRow[] rows = table.Select(selectString.ToString());

            List<IBDASampleData> listProteins = new List<IBDASampleData>();
            BDASampleData bdaOneRow;
            foreach (DataRow oneRow in rows)
            {
                bdaOneRow = new BDASampleData();
                // InternalName, DataValue, DisplayName and DisplayValue must exist as columns, or
                // the row indexer throws. DataValue is kept as the raw object. The other three
                // become strings.
                bdaOneRow.InternalName = Convert.ToString(oneRow["InternalName"], CultureInfo.InvariantCulture);
                bdaOneRow.DataValue = oneRow["DataValue"];
                bdaOneRow.DisplayName = Convert.ToString(oneRow["DisplayName"], CultureInfo.InvariantCulture);
                bdaOneRow.DisplayValue = Convert.ToString(oneRow["DisplayValue"], CultureInfo.InvariantCulture);
                listProteins.Add(bdaOneRow);
            }
            return listProteins;
        }


        /// <summary>
        /// Returns &lt;method&gt;\&lt;Qual dir&gt;\qualitative.xml. With createIfNotFound the Qual
        /// directory is created but the file is not, so the returned path may not exist yet.
        /// </summary>
        public static string GetQualitativeFilePath(string methodPath, bool createIfNotFound)
        {
            StringBuilder qualitativeFilePath = new StringBuilder(GetQualMethodSubDir(methodPath, createIfNotFound));
            qualitativeFilePath.Append(m_QualitativeFileName);
            string result = qualitativeFilePath.ToString();

            // Without createIfNotFound, a missing qualitative.xml throws.
            // IsQualitativeMethodPresent relies on this to tell real methods apart.
            if (File.Exists(result) == false && createIfNotFound == false)
            {
                throw new ArgumentException("Method path is not valid. It does not contain the qualitative file");
            }

            return result;
        }


        public static string GetQualMethodSubDir(string methodPath, bool createIfNotFound)
        {
            // The method directory is validated, or created, before the Qual subdirectory is
            // checked.
            string daMethodDirectoryPath = CoreUtilities.ValidateOrCreateDAMethodPath(methodPath, createIfNotFound);
            StringBuilder qualMethodSubDir = new StringBuilder();
            qualMethodSubDir.Append(daMethodDirectoryPath);
            qualMethodSubDir.Append(Path.DirectorySeparatorChar);
            qualMethodSubDir.Append(m_QualDirectory);
            string qualMethodSubDirPath = qualMethodSubDir.ToString();
            if (Directory.Exists(qualMethodSubDirPath) == false)
            {
                if (createIfNotFound)
                {
                    Directory.CreateDirectory(qualMethodSubDirPath);
                }
                else
                {
                    throw new ArgumentException("Method path is not valid. It does not contain damethod directory.");
                }
            }

            // The returned path always ends with a separator, so callers append a file name
            // directly.
            qualMethodSubDir.Append(Path.DirectorySeparatorChar);

            return qualMethodSubDir.ToString();
        }


        public static string GetDefaultQualMethod()
        {
            AssemblyInformationalVersionAttribute assemblyVersion = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false)[0] as AssemblyInformationalVersionAttribute;
            // Gives <method directory>\<informational version>\Default.m. Indexing [0] throws if
            // the assembly has no informational version attribute.
            return CoreUtilities.GetMethodDirectoryPath() + Path.DirectorySeparatorChar + assemblyVersion.InformationalVersion + Path.DirectorySeparatorChar + m_DefaultStartupMethod;
        }


        /// <summary>
        /// Returns the first *.m directory under the versioned result directory. It returns null
        /// when that directory or any *.m child is missing.
        /// </summary>
        public static string GetResultDAMethodPathFromAnalysisPath(string dataDirPath, int resultVersion)
        {
            string qualResultDirectory = QualUtilities.GetQualResultDirectory(dataDirPath, resultVersion);
            if (Directory.Exists(qualResultDirectory) == false)
            {
                return null;
            }
            string[] subDirectories = Directory.GetDirectories(qualResultDirectory, "*.m");
            if (subDirectories.Length == 0)
            {
                return null;
            }
            return subDirectories[subDirectories.GetLowerBound(0)];
        }


        /// <summary>
        /// Any exception from the lookup is treated as "no method" and gives false, so callers
        /// never see it.
        /// </summary>
        public static bool IsQualAcqDataDAMethodAvailable(string dataDirectoryPath)
        {
            bool isMethodAvailable = false;
            try
            {
                GetQualAcqDataDAMethod(dataDirectoryPath);
                isMethodAvailable = true;
            }
            catch
            {
                // This situation must not throw any error, it is an encouraged situation.
                isMethodAvailable = false;
            }
            return isMethodAvailable;
        }


        /// <summary>
        /// This method get the da method from acq data folder
        /// </summary>
        /// <param name="dataDirectoryPath"></param>
        /// <returns></returns>
        public static string GetQualAcqDataDAMethod(string dataDirectoryPath)
        {
            string methodDir = null;
            // Only the empty string is rejected here. A null path goes on to CoreUtilities.
            if (string.Empty == dataDirectoryPath)
            {
                throw new ArgumentNullException("Data path");
            }
            
            // The list must hold at least four candidate directories. They are searched in index
            // order 0, 1, 2, 3 and the first match wins.
            List<string> methodPathsToCheck = CoreUtilities.GetAcqDataDAMethodPaths(dataDirectoryPath);
            int listSize = methodPathsToCheck.Count;

            string dataDirToCheck = methodPathsToCheck[0];

            // A result of null means "no valid method in this directory", which moves the search
            // on to the next candidate.
            methodDir = IsQualitativeMethodPresent(dataDirToCheck);

            // if qualitative file is not found in the main method directory, check for directory DAMethod_Qual
            string altMethodDirToCheck = null;
            if (null == methodDir)
            {
                altMethodDirToCheck = methodPathsToCheck[1];
                methodDir = IsQualitativeMethodPresent(altMethodDirToCheck);
            }

            // if not found yet, go up one directory, look in txxx_Method
            if (null == methodDir)
            {
                dataDirToCheck = methodPathsToCheck[2];
                methodDir = IsQualitativeMethodPresent(dataDirToCheck);

                // if not found yet, check alternate Qual dir
                if (null == methodDir)
                {
                    altMethodDirToCheck = methodPathsToCheck[3];
                    methodDir = IsQualitativeMethodPresent(altMethodDirToCheck);
                }
            }

            if (methodDir == null)
            {
                // Reached only after all four candidates fail.
                throw new InvalidDataException("DA Method is not found");
            }
            return methodDir;
        }


        /// <summary>
        /// Returns the first *.m child of methodDir when that child holds a Qual\qualitative.xml.
        /// Otherwise it returns null. Only the first *.m child is checked, even if later ones are
        /// valid.
        /// </summary>
        private static string IsQualitativeMethodPresent(string methodDir)
        {
            string result = null;
            if (Directory.Exists(methodDir))
            {
                // if the folder exist then look for the method
                string[] subDirectories = Directory.GetDirectories(methodDir, "*.m");
                if (subDirectories.Length > 0)
                {
                    // just one child directory (*.m) is required for qualitative method validation
                    try
                    {
                        // Passing false makes a missing qualitative.xml throw. The throw is caught
                        // below and read as "not a method".
                        GetQualitativeFilePath(subDirectories[0], false);
                        result = subDirectories[0];
                    }
                    catch
                    {
                        // this is not a valid qualitative method
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Gives &lt;data&gt;\Results\Qual\Version&lt;n&gt;\QualResult.bin. Only the directory is
        /// created on request, never the file.
        /// </summary>
        public static string GetQualResultFilePath(string dataDirectoryPath, int resultVersion, bool createDirsIfNotFound)
        {
            string resultDirectory = GetQualResultDirectory(dataDirectoryPath, resultVersion);
            if (createDirsIfNotFound == true && !Directory.Exists(resultDirectory))
            {
                Directory.CreateDirectory(resultDirectory);
            }
            StringBuilder qualifiedFilePath = new StringBuilder(resultDirectory);
            qualifiedFilePath.Append(Path.DirectorySeparatorChar);
            qualifiedFilePath.Append(m_QualResultsFileName);
            string file = qualifiedFilePath.ToString();
            return file;
        }


        public static string GetDifferentialResultFilePath(string dataDirectoryPath, int resultVersion, bool createDirsIfNotFound)
        {
            string resultDirectory = GetQualResultDirectory(dataDirectoryPath, resultVersion);
            if (createDirsIfNotFound == true && !Directory.Exists(resultDirectory))
            {
                Directory.CreateDirectory(resultDirectory);
            }
            StringBuilder qualifiedFilePath = new StringBuilder(resultDirectory);
            qualifiedFilePath.Append(Path.DirectorySeparatorChar);
            qualifiedFilePath.Append(m_DifferentialResultsFileName);
            string file = qualifiedFilePath.ToString();
            return file;
        }


        /// <summary>
        /// Tries the current version first, then the one before it. With m_ResultVersion 3 that
        /// means Version3, then Version2. resultVersion stays -1 when neither file exists.
        /// </summary>
        public static bool IsQualResultAvailable(string dataDirectoryPath, out int resultVersion)
        {
            resultVersion = -1;
            string resultPath = GetQualResultFilePath(dataDirectoryPath, m_ResultVersion, false);
            if (File.Exists(resultPath))
            {
                resultVersion = m_ResultVersion;
                return true;
            }
            else if (File.Exists(GetQualResultFilePath(dataDirectoryPath, m_ResultVersion - 1, false)))
            {
                resultVersion = m_ResultVersion - 1;
                return true;

            }
            return false;
        }


        /// <summary>
        /// Same check as IsQualResultAvailable, but resultVersion is 0, not -1, when no file is
        /// found.
        /// </summary>
        public static bool IsDifferentialResultAvailable(string dataDirectoryPath, out int resultVersion)
        {
            string resultPath = GetDifferentialResultFilePath(dataDirectoryPath, m_ResultVersion, false);
            if (File.Exists(resultPath))
            {
                resultVersion = m_ResultVersion;
                return true;
            }
            else if (File.Exists(GetDifferentialResultFilePath(dataDirectoryPath, m_ResultVersion - 1, false)))
            {
                resultVersion = m_ResultVersion - 1;
                return true;

            }
            resultVersion = 0;
            return false;
        }


        public static bool IsQualResultDAMethodAvailable(string dataDirectoryPath)
        {
            string resultDAMethodPath = string.Empty;

            // GetResultDAMethodPathFromAnalysisPath may return null. Directory.Exists(null) is
            // false, so that case counts as not available.
            resultDAMethodPath = QualUtilities.GetResultDAMethodPathFromAnalysisPath(dataDirectoryPath, m_ResultVersion);
            if (Directory.Exists(resultDAMethodPath) == true)
            {
                return true;
            }

            resultDAMethodPath = QualUtilities.GetResultDAMethodPathFromAnalysisPath(dataDirectoryPath, m_ResultVersion - 1);
            if (Directory.Exists(resultDAMethodPath) == true)
            {
                return true;
            }

            return false;
        }



        /// <summary>
        /// For data path D and version 3 this gives D\Results\Qual\Version3, with no trailing
        /// separator. Callers add one before a file name.
        /// </summary>
        public static string GetQualResultDirectory(string dataDirectoryPath, int resultVersion)
        {
            StringBuilder qualResultDirectory = new StringBuilder(dataDirectoryPath);
            qualResultDirectory.Append(Path.DirectorySeparatorChar);
            qualResultDirectory.Append(m_ResultSubDirectory);
            qualResultDirectory.Append(Path.DirectorySeparatorChar);
            qualResultDirectory.Append(m_QualDirectory);
            qualResultDirectory.Append(Path.DirectorySeparatorChar);
            qualResultDirectory.Append(m_ResultVersionSubDirectory);
            qualResultDirectory.Append(resultVersion);
            string directoryPath = qualResultDirectory.ToString();
            return directoryPath;
        }


        public static string GetQualToolbarsFilePath()
        {
            // No separator is inserted before the file name. The toolbar file name is joined
            // straight onto CurrentExecutablePath.
            StringBuilder sb = new StringBuilder(CoreUtilities.CurrentExecutablePath);
            sb.Append(m_QualToolbarsFileName);

            string result = sb.ToString();
            return result;
        }


        /// <summary>
        /// Gives &lt;layout path&gt;\Qual\&lt;informational version&gt;, with no trailing
        /// separator, so layouts are kept apart per version.
        /// </summary>
        public static string GetWindowLayoutPath()
        {
            StringBuilder sb = new StringBuilder(CoreUtilities.GetWindowLayoutPath());
            sb.Append(Path.DirectorySeparatorChar);
            sb.Append(m_QualDirectory);
            sb.Append(Path.DirectorySeparatorChar);
            sb.Append(GetQualVersion());
            
            string result = sb.ToString();
            return result;
        }


        public static string GetWindowLayoutFilename()
        {
            string result = m_WindowLayoutFileName;
            return result;
        }


        /// <summary>
        /// This method returns the full pathfilename to the workflow (search parameter set) configuration file. 
        /// This file is the storage file used to save/retrieve configuration data from the client application 
        /// regarding:
        /// 1. what lists of workflows (searchparametersets and searchtables) should be loaded on application startup, and/or 
        /// 2. list of workflows that should be purged when the program is closed.
        /// 
        /// The file is split into two sections, one section holds the initial list of workflow table that should be loaded on application startup, 
        /// the second section holds a list of workflows saved from the earlier instance of the application.
        /// 
        /// The File format is a four line file. Each line is read by a separate method. Each line is a tab delimited list of table names,
        /// such as pset, tables (datatable usually), table (search tables).
        /// 
        /// This file is saved per qualitative version. 
        /// </summary>
        /// <returns></returns>
        public static string GetQualWorkflowConfigurationPathFilename()
        {
            // The result is <configuration path>\<version>\QualWorkflowConfiguration.txt. The file
            // lives under one directory per version.
            StringBuilder sbPath = new StringBuilder(CoreUtilities.GetConfigurationPath());
            sbPath.Append(Path.DirectorySeparatorChar);
            // Adds no second separator after the one appended above. It adds one itself after the
            // version, so the file name can follow directly.
            AppendVersionToPath(sbPath);
            sbPath.Append(m_workflowConfigurationFileName);
            
            string file = sbPath.ToString();
            return file;
        }


        /// <summary>
        /// Changes sbPath in place and returns the same instance. The version comes from this
        /// assembly's informational version, and [0] throws when that attribute is missing.
        /// </summary>
        public static StringBuilder AppendVersionToPath(StringBuilder sbPath)
        {
            AssemblyInformationalVersionAttribute assemblyVersion = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false)[0] as AssemblyInformationalVersionAttribute;
            string qualVersion = assemblyVersion.InformationalVersion;
            // verify there's a DirectorySeparatorChar at the end of this string.
            string pathCheck = sbPath.ToString();
            if (!pathCheck.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                sbPath.Append(Path.DirectorySeparatorChar);
            }

            sbPath.Append(qualVersion);
            sbPath.Append(Path.DirectorySeparatorChar);
            return sbPath;
        }


        /// <summary>
        /// This method reads the workflow name of the last active workflow from the first line of the configuration file.
        /// Returns an empty string if the file or its directory does not exist.
        /// </summary>
        public static string ReadSelectedAppConfigWorflowListName()
        {
            string fullPathFilename = QualUtilities.GetQualWorkflowConfigurationPathFilename();

            try
            {
                using (StreamReader streamReader = new StreamReader(fullPathFilename))
                {
                    // Only the first line is read. An empty file gives null, which falls through
                    // to string.Empty.
                    string configWorkflowListName = streamReader.ReadLine();

                    if (configWorkflowListName != null)
                        return configWorkflowListName;
                }
            }
            catch (FileNotFoundException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return string.Empty; ;
        }


        /// <summary>
        /// Returns the second line of the configuration file, or string.Empty when the file is
        /// missing or has fewer than two lines.
        /// </summary>
        public static string ReadForInitialLoadWorkflow()
        {
            string fullPathFilename = QualUtilities.GetQualWorkflowConfigurationPathFilename();

            try
            {
                using (StreamReader streamReader = new StreamReader(fullPathFilename))
                {
                    // The first line holds the last selected workflow and is skipped here.
                    string ignoredOneLine = streamReader.ReadLine();
                    string initialWorkflowListName = streamReader.ReadLine();

                    if (initialWorkflowListName != null)
                        return initialWorkflowListName;
                }
            }
            catch (FileNotFoundException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return string.Empty;
        }


        /// <summary>
        /// This method overwrites a file that stores the workflow name of the last active workflow. This is a single item per version. This file is
        /// used on application startup to determine which configuration should be loaded and might be the initial configuration set.
        /// </summary>
        /// <param name="worflowListName"></param>
        /// Table1,Table2,Table3
        public static void WriteSelectedAppConfigWorflowListName(string worflowListName)
        {
            // Builds the same path as GetQualWorkflowConfigurationPathFilename.
            StringBuilder sbPath = new StringBuilder(CoreUtilities.GetConfigurationPath());
            sbPath.Append(Path.DirectorySeparatorChar);
            AppendVersionToPath(sbPath);
            sbPath.Append( m_workflowConfigurationFileName);
            string saveConfigPathFilename = sbPath.ToString();

            try
            {
                // The per-version folder does not exist before the first write.
                Directory.CreateDirectory(Path.GetDirectoryName(saveConfigPathFilename));
                // The StreamWriter replaces the whole file, so afterwards it holds only this one
                // line. ReadForInitialLoadWorkflow then finds no second line and returns
                // string.Empty.
                using (StreamWriter streamWriter = new StreamWriter(saveConfigPathFilename))
                {
                    streamWriter.WriteLine(worflowListName);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// For C:\data\Run1.d this creates C:\data\Run1_exported_data. If that exists it tries
        /// Run1_exported_data1, then Run1_exported_data2, and so on, with no separator before the
        /// number. The directory is created before the path is returned.
        /// </summary>
        public static string AutoGenerateExportDirectory(IPSetReportCommand paramSet, IAnalysis selectedAnalysis)
        {
            // build a directory path from the original data folder name + "_exported_data"
            // if the directory already exists, add a number at the end until it's unique
            string parentDirectory = Path.GetDirectoryName(selectedAnalysis.FilePath);
            string dataFileNameWithoutExtension = @Path.GetFileNameWithoutExtension(selectedAnalysis.FilePath);
            string myReportDirectory = parentDirectory + @Path.DirectorySeparatorChar + dataFileNameWithoutExtension;
            string exportDirectoryExtension = "_exported_data";
            string defaultReportDirectory = myReportDirectory + exportDirectoryExtension;

            if (Directory.Exists(defaultReportDirectory))
            {
                // add numbers to the end of the name until it is unique
                int dirNumber = 0;
                string uniqueDirName;
                do
                {
                    dirNumber++;
                    // Counting starts at 1 and keeps going until a free name turns up.
                    uniqueDirName = defaultReportDirectory + dirNumber;
                } while (Directory.Exists(uniqueDirName));
                defaultReportDirectory = uniqueDirName;
            }
            // create the directory
            Directory.CreateDirectory(defaultReportDirectory);
            return defaultReportDirectory;
        }


        /// <summary>
        /// For Run1.d exported as CSV this gives Run1.CSV, then Run1_1.CSV, Run1_2.CSV and so on.
        /// Unlike the directory helper, it does not create the file.
        /// </summary>
        public static string AutoGenerateExportFilePath(IPSetReportCommand paramSet, IAnalysis selectedAnalysis)
        {
            // build a filepath from the original data folder name + extension
            // if the file already exists, add a number at the end until it's unique
            string parentDirectory = Path.GetDirectoryName(selectedAnalysis.FilePath);
            string dataFileNameWithoutExtension = @Path.GetFileNameWithoutExtension(selectedAnalysis.FilePath);
            string myReportFilePath = parentDirectory + @Path.DirectorySeparatorChar + dataFileNameWithoutExtension;
            // The extension comes from the report settings. It may be empty, and it throws for
            // destinations that have no mapping.
            string filenameExtension = QualUtilities.GetExportFileExtention(paramSet);

            string defaultReportFilePath = myReportFilePath + filenameExtension;
            if (File.Exists(defaultReportFilePath))
            {
                // add numbers to the end of the name until it is unique
                int fileNumber = 0;
                string uniqueFilePath;
                do
                {
                    fileNumber++;
                    uniqueFilePath = myReportFilePath + @"_" + fileNumber + filenameExtension;
                } while (File.Exists(uniqueFilePath));
                defaultReportFilePath = uniqueFilePath;
            }
            return defaultReportFilePath;
        }


        /// <summary>
        /// Maps the report destination to an upper-case extension. XML output of plot contents
        /// gives an empty extension. Any destination not listed throws ArgumentException.
        /// </summary>
        private static string GetExportFileExtention(IPSetReportCommand paramSet)
        {
            string result = "";
            switch (paramSet.SelectedDestination)
            {
                case ReportDestination.CommaTabText:
                    {
                        // Only a comma delimiter gives .CSV. Tab and every other delimiter give
                        // .TXT.
                        if (paramSet.Delimiter == ",")
                        {
                            result = ".CSV";
                        }
                        else
                        {
                            result = ".TXT";
                        }
                        break;
                    }
                case ReportDestination.Mzml:
                    {
                        result = ".MZDATA.XML";
                        break;
                    }
                case ReportDestination.Xml:
                    {
                        if (IsTableWindowContents(paramSet.SelectedContents))
                        {
                            result = ".XML";
                        }
                        break;
                    }
                case ReportDestination.Xls:
                    {
                        result = ".XLS";
                        break;
                    }
                case ReportDestination.Html:
                    {
                        result = ".HTML";
                        break;
                    }
                case ReportDestination.Pdf:
                    {
                        result = ".PDF";
                        break;
                    }
                default:
                    {
                        throw new ArgumentException("Suitable extention not found");
                    }
            }
            return result;
        }


        /// <summary>
        /// True only for the whole window and the four plot panes. Table contents and unlisted
        /// values give false.
        /// </summary>
        private static bool IsPlotWindowContents(ReportContents contents)
        {
            switch (contents)
            {
                case ReportContents.WindowAll:
                case ReportContents.WindowPlot1:
                case ReportContents.WindowPlot2:
                case ReportContents.WindowPlot3:
                case ReportContents.WindowPlot4:
                    {
                        return true;
                    }
                case ReportContents.WindowTable1:
                case ReportContents.WindowTable2:
                case ReportContents.WindowSelectedPeaksTable:
                case ReportContents.WindowResultsTable:
                case ReportContents.WindowCompoundTable:
                case ReportContents.WindowSpectraTable:
                case ReportContents.WindowFragmentationTable:
                case ReportContents.WindowConfirmationTable:
                case ReportContents.WindowPeptideFragmentationTable:
                    {
                        return false;
                    }

                default:
                    {
                        return false;
                    }
            }
        }


        /// <summary>
        /// True only for the listed table panes. Plot contents and unlisted values give false.
        /// </summary>
        private static bool IsTableWindowContents(ReportContents contents)
        {
            switch (contents)
            {
                case ReportContents.WindowAll:
                case ReportContents.WindowPlot1:
                case ReportContents.WindowPlot2:
                case ReportContents.WindowPlot3:
                case ReportContents.WindowPlot4:
                    {
                        return false;
                    }
                case ReportContents.WindowTable1:
                case ReportContents.WindowTable2:
                case ReportContents.WindowSelectedPeaksTable:
                case ReportContents.WindowResultsTable:
                case ReportContents.WindowCompoundTable:
                case ReportContents.WindowSpectraTable:
                case ReportContents.WindowFragmentationTable:
                case ReportContents.WindowConfirmationTable:
                case ReportContents.WindowPeptideFragmentationTable:
                    {
                        return true;
                    }

                default:
                    {
                        return false;
                    }
            }
        }


        /// <summary>
        /// Splits on commas and trims each piece. " a , b ,," gives ["a", "b"]. Null gives an empty
        /// array.
        /// </summary>
        public static string[] SplitAndTrimAppConfigString(string fullString)
        {
            string delimteredString = ",";
            char[] delimiters = delimteredString.ToCharArray();
            string[] results = new string[0];

            if (fullString != null)
            {
                // Empty pieces are dropped before trimming. A piece of only spaces, as in "a, ,b",
                // survives as an empty string.
                results = fullString.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                for (int x = 0; x < results.Length; x++)
                {
                    results[x] = results[x].TrimEnd();
                    results[x] = results[x].TrimStart();
                }
            }
            return results;
        }


        /// <summary>
        ///  Localizable strings are marked with a resource prefix.
        ///  So here we detect these language localizable strings and convert them to the actual language based on
        ///  the loaded resource files. This method parses the "displayName" string, and extracts the language prefix such as the "resrc_" in the string: 
        /// displayName +"resrc_Quan_Score" and returns the selected language resource for "Quan_Scores".
        /// </summary>
        /// <param name="displayName"></param>
        /// <returns></returns>
        public static string DetectAndConvertToResourceString(string displayName, List<Assembly> usefulAssemblies)
        {
            if (displayName == null)
            {
                displayName = string.Empty;
            }
            else if (displayName.Length == 0)
            {
                displayName = string.Empty;
            }
            else if (displayName.Contains(QualUtilities.ResourcePrefixFlag))
            {
                bool resourceFound = false;
                string resourceString = string.Empty;

                // first attempt: check the loaded list of assemblies for the required resources
                try
                {
                    foreach (Assembly assembly in usefulAssemblies)
                    {
                        string str = assembly.FullName;
                        resourceString = BaseUtilities.GetResourceStringForAssembly(assembly, displayName, true);
                        // Null and empty results both count as not found, so an empty resource
                        // value never replaces the name.
                        if (resourceString != null && resourceString != string.Empty)
                        {
                            // found resource within an assembly, so break out.
                            // set the flag indicating for the logic below so that the list of assemblies is not 
                            // trampled
                            resourceFound = true;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                // end block : check all loaded assemblies for the required resources

                // second attempt, if the resource from the loaded list assemblies are not found,
                //   check the entire app domain for the required resources
                try
                {
                    if (resourceFound == false)
                    {
                        // Every assembly loaded in the app domain is searched. The one that holds
                        // the resource is added to usefulAssemblies, so the next call finds it in
                        // the first, shorter pass.
                        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        foreach (Assembly assembly in assemblies)
                        {
                            string str = assembly.FullName;
                            resourceString = BaseUtilities.GetResourceStringForAssembly(assembly, displayName, true);
                            if (resourceString != null && resourceString != string.Empty)
                            {
                                // found resource within an assembly, so break
                                // out and add the assembly to the list of useful assemblies.
                                resourceFound = true;
                                if (usefulAssemblies.Contains(assembly))
                                {
                                    break;
                                }
                                else
                                {
                                    usefulAssemblies.Add(assembly);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                // end block : check the entire app domain for the required resources

                // final logic : if any of the above options find the resource, use instead of the resrc_ tags.
                if (resourceFound)
                {
                    displayName = resourceString; 
                }
            }
            return displayName;
        }


        /// <summary>
        /// Searches in three stages: the cached resource managers, then the cached assemblies, then
        /// every loaded assembly. Each hit is added to the caches. usefulResourceManagers may be
        /// null, and then caching of managers is skipped.
        /// </summary>
        public static string DetectAndConvertToResourceString(string displayName, List<Assembly> usefulAssemblies, List<ResourceManager> usefulResourceManagers)
        {
            if (displayName == null)
            {
                displayName = string.Empty;
            }
            else if (displayName.Length == 0)
            {
                displayName = string.Empty;
            }
            else if (displayName.Contains(QualUtilities.ResourcePrefixFlag))
            {
                bool resourceFound = false;
                string resourceString = string.Empty;

                // first attempt to get the resource from one of the approved 
                //   resource managers and cached resources
                try
                {
                    if (usefulResourceManagers != null)
                    {
                        foreach (ResourceManager resourceManager in usefulResourceManagers)
                        {
                            resourceString = BaseUtilities.GetResourceStringForResourceManager(displayName, true, resourceManager);
                            if (resourceString != null && resourceString != string.Empty)
                            {
                                // found resource within the resource manager, so return with the translated string 
                                resourceFound = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                // end block : get the resource from the list of a approved managers and cached assemblies

                // second attempt, if the resource from the approved managers 
                //   resource managers and cached resources are not found,
                //   check all loaded assemblies for the required resources
                ResourceManager tempRM = null;
                try
                {
                    if (resourceFound == false)
                    {
                        foreach (Assembly assembly in usefulAssemblies)
                        {
                            string str = assembly.FullName;
                            resourceString = BaseUtilities.GetResourceStringForAssembly(assembly, displayName, true, ref tempRM);
                            if (resourceString != null && resourceString != string.Empty)
                            {
                                // found resource within an assembly and possibly within a ResourceManager, so break
                                // out and decide if we should update the list of approved ResouceManagers.
                                // set the flag indicating for the logic below so that the list of assemblies is not 
                                // trampled
                                resourceFound = true;
                                if (usefulResourceManagers != null && tempRM != null && !usefulResourceManagers.Contains(tempRM))
                                {
                                    usefulResourceManagers.Add(tempRM);
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                // end block : check all loaded assemblies for the required resources

                // third attempt, if the resource from the loaded list assemblies are not found,
                //   check the entire app domain for the required resources
                try
                {
                    if (resourceFound == false)
                    {
                        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        foreach (Assembly assembly in assemblies)
                        {
                            string str = assembly.FullName;
                            resourceString = BaseUtilities.GetResourceStringForAssembly(assembly, displayName, true, ref tempRM);
                            if (resourceString != null && resourceString != string.Empty)
                            {
                                // found resource within an assembly and possibly within a ResourceManager, so break
                                // out and decide if we should update the list of approved ResouceManagers.
                                resourceFound = true;
                                // Assemblies found in the app-domain pass are cached even when
                                // their resource manager is already known.
                                if (!usefulAssemblies.Contains(assembly))
                                {
                                    usefulAssemblies.Add(assembly);
                                }

                                if (usefulResourceManagers != null && tempRM != null && !usefulResourceManagers.Contains(tempRM))
                                {
                                    usefulResourceManagers.Add(tempRM);
                                    break;
                                }
                                else
                                {
                                    break;
                                }

                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                // end block : check the entire app domain for the required resources

                // final logic : if any of the above options find the resource, use instead of the resrc_ tags.
                if (resourceFound)
                {
                    displayName = resourceString;
                }
            }
            return displayName;
        }


        /// <summary>
        ///  Looks up a resource object by name, first in the given resource managers, then in the given
        ///  assemblies and finally in all assemblies of the current app domain. Assemblies and resource managers
        ///  in which the resource is found are added to the supplied lists.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public static object DetectAndConvertToResourceObject(string resourceName, List<Assembly> usefulAssemblies)
        {
            return DetectAndConvertToResourceObject(resourceName, usefulAssemblies, null);
        }


        /// <summary>
        /// Works like the string lookup, but returns the resource object and searches whatever the
        /// name is, prefix or not. Null or empty names give null. The result is null when nothing
        /// is found.
        /// </summary>
        public static object DetectAndConvertToResourceObject(string resourceName, List<Assembly> usefulAssemblies, List<ResourceManager> usefulResourceManagers)
        {
            object componentResource = null;

            if (resourceName == null)
            {
                resourceName = string.Empty;
            }
            else if (resourceName.Length == 0)
            {
                resourceName = string.Empty;
            }
            else
            {
                bool stringHasAPrefix = resourceName.Contains(QualUtilities.ResourcePrefixFlag);

                bool resourceFound = false;

                // first attempt to get the resource from one of the approved 
                //   resource managers and cached resources
                try
                {
                    if (usefulResourceManagers != null)
                    {
                        foreach (ResourceManager resourceManager in usefulResourceManagers)
                        {
                            componentResource = BaseUtilities.GetResourceObjectForResourceManager(resourceName, true, resourceManager);
                            // Any non-null object counts as found, with no check for an empty
                            // value.
                            if (componentResource != null)
                            {
                                // found resource within the resource manager, so return with the translated string 
                                resourceFound = true;
                                break; // we have our componentResource.
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                // end block : get the resource from the list of a approved managers and cached assemblies


                ResourceManager tempRM = null;
                // second attempt, if the resource from the approved resource managers are not found,
                //   check all loaded assemblies for child resources
                try
                {
                    if (resourceFound == false)
                    {
                        foreach (Assembly assembly in usefulAssemblies)
                        {
                            string str = assembly.FullName;
                            componentResource = BaseUtilities.GetResourceObjectForAssembly(assembly, resourceName, true, ref tempRM);
                            if (componentResource != null)
                            {
                                // found resource within an assembly and possibly within a ResourceManager, so break
                                // out and decide if we should update the list of approved ResouceManagers.
                                resourceFound = true;
                                if (usefulResourceManagers != null && tempRM != null && !usefulResourceManagers.Contains(tempRM))
                                {
                                    usefulResourceManagers.Add(tempRM);
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                // end block : check all loaded assemblies for the required resources

                // third attempt, if the resource from the loaded list assemblies are not found,
                //   check the entire app domain for the required resources
                try
                {
                    if (resourceFound == false)
                    {
                        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        foreach (Assembly assembly in assemblies)
                        {
                            string str = assembly.FullName;
                            componentResource = BaseUtilities.GetResourceObjectForAssembly(assembly, resourceName, true, ref tempRM);
                            if (componentResource != null)
                            {
                                // found resource within an assembly and possibly within a ResourceManager, so break
                                // out and decide if we should update the list of approved ResouceManagers.
                                resourceFound = true;
                                if (!usefulAssemblies.Contains(assembly))
                                {
                                    usefulAssemblies.Add(assembly);
                                }

                                if (usefulResourceManagers != null && tempRM != null && !usefulResourceManagers.Contains(tempRM))
                                {
                                    usefulResourceManagers.Add(tempRM);
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                // end block : check the entire app domain for the required resources
            }
            return componentResource;
        }


        /// <summary>
        /// Get the Informational version  of Qualitative
        /// </summary>
        /// <returns></returns>
        public static string GetQualVersion()
        {
            // The informational version of this assembly also names the per-version directories
            // for methods, layouts and configuration. [0] throws when the attribute is missing.
            AssemblyInformationalVersionAttribute assemblyVersion = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false)[0] as AssemblyInformationalVersionAttribute;

            return assemblyVersion.InformationalVersion;
        }

        #endregion

    }
}
