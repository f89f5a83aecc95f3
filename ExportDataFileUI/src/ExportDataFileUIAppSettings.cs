/*
 * Reads and writes the export tool's saved settings as an XML file in a per-user folder derived
 * from the executing assembly's name and version. The constructor fixes the file path and creates
 * the two section objects. LoadAppSettings and SaveAppSettings each reload the file into an
 * XmlDocument, check its root and version node, then pass the CommonSettings and ExportSettings
 * parts to those objects. The XmlDocument field is shared state that every load or save replaces,
 * and a save that finds no valid file first rebuilds a minimal document. Both methods report
 * through a bool plus an out message, where an empty message means success.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Class used to load application settings for the exportdatafileui application
    /// </summary>
    public class ExportDataFileUIAppSettings
    {
        #region private members

        //File name
        private const string m_TransAppSettingsXmlFileName = "\\ExportAppSettings.xml";
        
        //Root node
        private const string ROOTNODE = "ExportDataFileUISettings";

        //Subnodes
        private const string ROOTNODE_COMMSETTINGS = "CommonSettings";
        private const string ROOTNODE_EXPORTSETTINGS = "ExportSettings";
        
        //Version nodes
        private const string NODE_APPSETTINGSVER = "Version";
        /// <summary>
        /// Version bounds used by ValidateAppSettings. With both set to 1.0, a file passes only if
        /// its Version text parses to exactly 1.0, so a value such as 1.1 or 0.9 is treated as
        /// invalid.
        /// </summary>
        private const double CURRENTAPPSETTINGSVER = 1.0;
        private const double INITIALAPPSETTINGSVER = 1.0;
        
        #endregion
        
        #region Public application settings
        public CommonAppSettings m_AppSettings_Common;
        public ExportAppSettings m_AppSettings_Export;
        #endregion

        #region Private data member
        private string m_AppSettingsXMLFilePath = string.Empty;
        /// <summary>
        /// Holds the version parsed from the file during validation or save, so it only has meaning
        /// after one of those has run.
        /// </summary>
        private double m_AppSettingsVersionInFile;
        /// <summary>
        /// Holds the document from the most recent load or save. It is null before the first one
        /// and after a save fails.
        /// </summary>
        private XmlDocument m_AppSettings_DOM;
        #endregion
        
       /// <summary>
        /// Default Contructor
       /// </summary>
        public ExportDataFileUIAppSettings()
        {
            m_AppSettings_Common = new CommonAppSettings();
            m_AppSettings_Export = new ExportAppSettings();
            ///Get the file path for conversion Ui app settings
            m_AppSettingsXMLFilePath = GetAppSettingsXmlFilePath();
        }

        /// <summary>
        /// Builds the path by appending the file name constant, which already starts with a
        /// backslash, to the folder CoreUtilities returns for this assembly's name and version
        /// string.
        /// </summary>
        private string GetAppSettingsXmlFilePath()
        {
            string strAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            string strAssemblyVersion =  Assembly.GetExecutingAssembly().GetName().Version.ToString () ;
            string strUserSettingsSubDir = CoreUtilities.GetUserSettingsSubDirForAssembly(strAssemblyName, strAssemblyVersion);
            strUserSettingsSubDir += m_TransAppSettingsXmlFileName;
            return strUserSettingsSubDir;
            
        }
        /// <summary>
        /// Requires m_AppSettings_DOM to be loaded. It checks, in order, that the expected root
        /// element exists and that its Version child converts to a double inside the accepted
        /// range. As a side effect, it stores that number in m_AppSettingsVersionInFile.
        /// </summary>
        private bool ValidateAppSettings()
        {
            //1.Check for the root node
            const string strROOTNODE_CONVERSIONSETTINGS = "/" + ROOTNODE;
            XmlNode rConvSettingsRootNode = m_AppSettings_DOM.SelectSingleNode(strROOTNODE_CONVERSIONSETTINGS);
            if (rConvSettingsRootNode == null)
            {
                return false;
            }
            
            //2.Check for the version number
            string strNode = string.Empty;
            strNode = "/" + ROOTNODE + "/" + NODE_APPSETTINGSVER;
            XmlNode rNodeAppSettingsVersion = m_AppSettings_DOM.SelectSingleNode(strNode);
            if (rNodeAppSettingsVersion == null)
            {
                return false;
            }
            try
            {
                m_AppSettingsVersionInFile = Convert.ToDouble(rNodeAppSettingsVersion.InnerText);
                if (m_AppSettingsVersionInFile < INITIALAPPSETTINGSVER || m_AppSettingsVersionInFile > CURRENTAPPSETTINGSVER)
                {
                    return false;
                }
            }
            catch (FormatException )
            {                
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reloads the file from disk on every call and replaces the previous document. It returns
        /// false with a user-facing message when the file is missing, is not well-formed XML, or
        /// fails ValidateAppSettings. Only XmlException is caught around Load, so other load
        /// failures propagate to the caller.
        /// </summary>
        private bool CreateDOMAndValidateSettings(out string errMesg)
        {
            errMesg = string.Empty;

            string appSettingsUserPath = GetAppSettingsXmlFilePath();
            if (!File.Exists(appSettingsUserPath))
            {
                //file no longer in the User Dir, nothing left to do
                errMesg = "Application settings not found, loading default UI settings.";
                return false;
            }

            try
            {
                m_AppSettings_DOM = new XmlDocument();
                m_AppSettings_DOM.Load(appSettingsUserPath);
            }
            catch (System.Xml.XmlException)
            {
                //if version file is corrupt ignore and proceed
                errMesg = "Error occured while loading application settings, default settings loaded.";
                return false;
            }

            //Check to see if the DOM is valid
            if (!ValidateAppSettings())
            {               
                errMesg = "Invalid application settings detected, setting default UI settings.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Load all application settings
        /// </summary>
        /// <returns>true if successful else false</returns>
        public bool LoadAppSettings(out string errMesg)
        {
            errMesg = string.Empty;

            string strNode = string.Empty;
            // If the file is missing or invalid, the section objects are left as they are, and the
            // message from CreateDOMAndValidateSettings is returned with false.
            if (CreateDOMAndValidateSettings(out errMesg))
            {
                strNode = "/" + ROOTNODE + "/" + ROOTNODE_COMMSETTINGS;
                XmlNode rCommomSettingsRootNode = m_AppSettings_DOM.SelectSingleNode(strNode);

                if (rCommomSettingsRootNode != null)
                {
                    // Each section loader assigns errMesg through its out parameter, so the export
                    // step below overwrites whatever the common step reported. For example, a
                    // common-section error followed by a clean export load still ends with an
                    // empty message and true.
                    m_AppSettings_Common.LoadCommomAppSettings(rCommomSettingsRootNode, out errMesg);
                }
                else
                {
                    errMesg = "Currently selected file type information not found in application settings,settings default file type (CSV ).";
                }

                strNode = string.Empty;
                strNode = "/" + ROOTNODE + "/" + ROOTNODE_EXPORTSETTINGS;
                XmlNode rExportSettingsRootNode = m_AppSettings_DOM.SelectSingleNode(strNode);
                if (rExportSettingsRootNode != null)
                {
                    m_AppSettings_Export.LoadExportTransAppSettings(rExportSettingsRootNode, out errMesg);
                }
                else
                {
                    errMesg = "Export settings not found in application settings,settings default values";
                }
            }

            // Success depends only on the final message being empty, not on which steps ran.
            if (errMesg.Equals(string.Empty))
            {
                return true;
            }
            return false;           
        }

        /// <summary>
        /// Saves the contents of all user options
        /// </summary>
        /// <returns>success</returns>
        public bool SaveAppSettings(out string errMesg)
        {
            errMesg  = string.Empty;
            string ierrMesg = string .Empty ;
            string strNode = string.Empty;
            
           //Check to see if the DOM is valid
            // since if we cannot load the stuff correctly, create a new XML File or else
            // writing the DOM back would not work
           if (!CreateDOMAndValidateSettings (out ierrMesg ))
            
            {
                // A missing, unreadable or invalid file is replaced, not repaired. A fresh
                // document holding only the root and Version element is built and written over the
                // same path before the sections are saved, so anything else in an invalid file is
                // lost.
                m_AppSettings_DOM = null;
                m_AppSettings_DOM = new XmlDocument();

                try
                {
                    XmlNode conversionSettingsRoot = m_AppSettings_DOM.CreateElement(ROOTNODE);
                    m_AppSettings_DOM.AppendChild(conversionSettingsRoot);

                    XmlElement versionElement = m_AppSettings_DOM.CreateElement(NODE_APPSETTINGSVER);
                    // Convert.ToString(1.0) writes "1", which parses back to 1.0 and so passes
                    // validation on the next load.
                    versionElement.InnerText = Convert.ToString(CURRENTAPPSETTINGSVER);
                    m_AppSettings_DOM.DocumentElement.AppendChild(versionElement);

                    // save it
                    m_AppSettings_DOM.Save(m_AppSettingsXMLFilePath);
                }
                catch (System.Xml.XmlException )
                {
                    errMesg = "Error occured while saving application settings.";
                    m_AppSettings_DOM = null;
                    return false;
                }
            }

            // Rewrites the Version node to the current value and saves only when the stored number
            // differs. Any failure here clears the document and ends the save with false.
            try
            {
                // update its version number
                strNode = string.Empty;
                strNode = "/" + ROOTNODE + "/" + NODE_APPSETTINGSVER;
                XmlNode rNodeAppSettingsVersion = m_AppSettings_DOM.SelectSingleNode(strNode);
                if (rNodeAppSettingsVersion != null)
                {
                    //Just update the contents, since we want to save the application settings in the current format
                    m_AppSettingsVersionInFile = Convert.ToDouble(rNodeAppSettingsVersion.InnerText);
                    if (m_AppSettingsVersionInFile != CURRENTAPPSETTINGSVER)
                    {
                        //Update the contents
                        rNodeAppSettingsVersion.InnerText = Convert.ToString(CURRENTAPPSETTINGSVER);
                        m_AppSettings_DOM.Save(m_AppSettingsXMLFilePath);
                    }
                }
            }
            catch (System.Xml.XPath.XPathException)
            {
                errMesg = "Error occured while saving application settings.";
                m_AppSettings_DOM = null;
                return false;
            }
            catch (XmlException )
            {
                errMesg = "Error occured while saving application settings.";
                m_AppSettings_DOM = null;
                return false;
            }

            ierrMesg = string.Empty;

            strNode = string.Empty;
            strNode = "/" + ROOTNODE + "/" + ROOTNODE_COMMSETTINGS;
            // The common section gets the whole document and writes its own part. The file is
            // saved only if that step reports no error, and a failure here does not stop the
            // export section from being saved below.
            m_AppSettings_Common.SaveCommomAppSettings(m_AppSettings_DOM, out ierrMesg);
            if (!ierrMesg.Equals(string.Empty))
            {
                errMesg = ierrMesg;
            }
            else
            {
                m_AppSettings_DOM.Save(m_AppSettingsXMLFilePath);
            }

            ierrMesg = string.Empty;

            strNode = string.Empty;
            strNode = "/" + ROOTNODE + "/" + ROOTNODE_EXPORTSETTINGS;
            // Creates the export section element under the root when it is absent, so the export
            // settings are saved only once that element exists. Any exception while adding or
            // saving it skips the export save and becomes the error message.
            XmlNode rExportSettingsNode = m_AppSettings_DOM.SelectSingleNode(strNode);

            if (null == rExportSettingsNode)
            {
                try
                {
                    XmlNode rExportSettingsElement = m_AppSettings_DOM.CreateElement(ROOTNODE_EXPORTSETTINGS);
                    m_AppSettings_DOM.DocumentElement.AppendChild(rExportSettingsElement);
                    m_AppSettings_DOM.Save(m_AppSettingsXMLFilePath);
                }
                catch 
                {
                    ierrMesg = "Error occured while saving Export application settings.";
                }
            }
            //save Trans settings
            if (ierrMesg.Equals(string.Empty))
            {
                m_AppSettings_Export.SaveExportTransAppSettings(m_AppSettings_DOM, out ierrMesg);
            }
            
            // An export error overwrites a common-section error in errMesg, so only the last
            // failure is reported. The method returns true only if neither section left a message.
            if (!ierrMesg.Equals(string.Empty))
            {
                errMesg = ierrMesg;
            }
            else
            {
                m_AppSettings_DOM.Save(m_AppSettingsXMLFilePath);
            }

            if (errMesg.Equals(string.Empty))
            {
                return true;
            }
            return false;
        }
    }
}
