using System;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using System.IO;
using System.Reflection;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This is a class for setup environment before launching qualScript
    /// </summary>
    public class QualScriptEnvironment
    {
        /// <summary>
        /// Never null after construction, because the constructor swaps a null argument for an
        /// empty parameter object, so the pass-through properties below can dereference it without
        /// a check.
        /// </summary>
        private QualScriptParameters m_qualScriptParameters;
        /// <summary>
        /// This is a property store Script Parameters which will be used in QualScript
        /// </summary>
        protected QualScriptParameters QualScriptParameters
        {
            get { return m_qualScriptParameters; }
            set { m_qualScriptParameters = value; }
        }

        private AppManager m_appManager;
        protected AppManager AppManager
        {
            get { return m_appManager; }
            set { m_appManager = value; }
        }

        #region Query
        /// <summary>
        /// One builder lives for the life of this environment; criteria added through Query stay on
        /// it and are used by every later ExecuteQuery call.
        /// </summary>
        private DataItemQueryBuilder m_query = new DataItemQueryBuilder();
        #endregion

        /// <summary>
        /// Construction function for QualScriptEnvironment
        /// </summary>
        /// <param name="appManager">INTERNAL USE ONLY</param>
        /// <param name="parameters">Script Parameters which will be used</param>
        public QualScriptEnvironment(AppManager appManager, QualScriptParameters parameters)
        {
            m_appManager = appManager;
            m_qualScriptParameters = parameters;
            // A null parameters argument is replaced here rather than rejected, so every selection
            // then reads as null until a script or caller sets it.
            if (m_qualScriptParameters == null)
            {
                m_qualScriptParameters = new QualScriptParameters();
            }
        }

        #region Interface method

        #region Selected Data Analysis File Indices
        /// <summary>
        /// This is a read/write property read/set selected Data Analysis File's index
        /// </summary>
        public virtual int[] SelectedAnalysis
        {
            // Returns the stored array itself, so a script that changes its elements changes the
            // shared parameters as well.
            get { return m_qualScriptParameters.SelectedAnalysis; }
            set { m_qualScriptParameters.SelectedAnalysis = value; }
        }
        #endregion

        #region Selected RetentionTime Ranges
        /// <summary>
        /// This is a read/write property read/set selected RetentionTime Ranges
        /// </summary>
        public virtual Agilent.MassSpectrometry.DataAnalysis.RangeCollection SelectedRetentionTimes
        {
            get { return m_qualScriptParameters.SelectedRetentionTimes; }
            set { m_qualScriptParameters.SelectedRetentionTimes = value; }
        }
        #endregion

        #region Script Input Parameters
        /// <summary>
        /// This is a read/write property read/set arguments for the script.
        /// </summary>
        public virtual string[] ScriptInputArgs
        {
            get { return m_qualScriptParameters.ScriptInputArgs; }
            set { m_qualScriptParameters.ScriptInputArgs = value; }
        }
        #endregion

        #region Interface for IParameterSet
        /// <summary>
        /// Get one parameter set object according to the given usage key
        /// <code>Usage example：
        /// ParameterSet parameterSetCompoundSearch = (ParameterSet)GetParameterSet("CompoundSearch");
        /// ParameterSet parameterSetComparison = (ParameterSet)GetParameterSet("CompoundOrganizer");
        /// </code>
        /// </summary>
        /// <param name="usageKey">Usage key of the parameter set(eg:CompoundSearch, CompoundOrganizer and so on)</param>
        /// <returns>The parameter set which is found.</returns>
        public virtual IParameterSet GetParameterSet(string usageKey)
        {
            // The usage key goes straight to the AppManager indexer with no check here, so what an
            // unknown key yields is up to that indexer.
            return this.AppManager[usageKey];
        }
        #endregion

        #region Interface for DataObject
        #region Get DataObject
        /// <summary>
        /// This is a read only property returns the query builder for data items.
        /// </summary>
        public virtual DataItemQueryBuilder Query
        {
            get { return m_query; }
        }

        /// <summary>
        /// Get the object based on the data item ID.
        /// </summary>
        /// <param name="dataItemId">The ID of the data item.</param>
        /// <returns>Return the object.</returns>
        public virtual object GetDataObject(int dataItemId)
        {
            // Chains through GetDataItem with no null check, so an ID that finds no item fails
            // here instead of returning null.
            return m_appManager.DataHeirarchy.GetDataItem(dataItemId).InnerDataObject;
        }
        #endregion

        #endregion

        #region Interface for Current Method
        /// <summary>
        /// This is a read only property returns the current loaded free-form method directory path.
        /// </summary>
        public virtual string CurrentMethodPath
        {
            get
            {
                // Each read fetches the method again, so the path follows whatever method is
                // loaded at that moment.
                DAMethod method = this.m_appManager.GetCurrentQualDAMethod();
                return method.MethodDirectoryPath;
            }
        }

        /// <summary>
        /// This is a read only property returns the current loaded free-form method name.
        /// </summary>
        public virtual string CurrentMethodName
        {
            get
            {
                DAMethod method = this.m_appManager.GetCurrentQualDAMethod();
                return method.MethodName;
            }
        }

        /// <summary>
        /// This is a read only property returns the factory method folder path.
        /// </summary>
        public virtual string FactoryMethodFolder
        {
            get
            {
                // The result is the method directory joined with this assembly's informational
                // version, so each build reads factory methods from its own versioned subfolder.
                string factoryQualMethodPath = MassSpectrometry.DataAnalysis.CoreUtilities.GetMethodDirectoryPath();
                // Indexing [0] throws if the assembly has no
                // AssemblyInformationalVersionAttribute, so that attribute must stay in the
                // assembly info.
                AssemblyInformationalVersionAttribute assemblyInfoVersion = Assembly
                    .GetExecutingAssembly()
                    .GetCustomAttributes(
                        typeof(AssemblyInformationalVersionAttribute),
                        false)[0] as AssemblyInformationalVersionAttribute;

                // indicate to use the versioned factory methods for application
                return System.IO.Path.Combine(factoryQualMethodPath, assemblyInfoVersion.InformationalVersion);
            }
        }
        #endregion

        /// <summary>
        /// This is a wrapper for Query execution
        /// </summary>
        /// <returns></returns>
        public virtual IDataItem[] ExecuteQuery()
        {
            // QueryForDataItems is reached through the IAppState interface, which AppManager
            // implements.
            IAppState appState = m_appManager;
            return appState.QueryForDataItems(m_query);
        }

        /// <summary>
        /// Get file path from table by index.
        /// </summary>
        /// <param name="dataSourceId">Index for file path.</param>
        /// <returns>file path for Data Analysis File.</returns>
        public virtual string GetFilePath(int dataSourceId)
        {
            // The "as" cast turns an entry that is not an Analysis into null, which is returned as
            // an empty string rather than an exception.
            Analysis analysis = m_appManager.DataFilesTable[dataSourceId] as Analysis;
            if ( analysis != null)
            {
                return analysis.FilePath;
            }
            return string.Empty;
        }

        #endregion
    }
}
