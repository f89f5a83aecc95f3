/*
 * Keeps the export file type currently selected in the UI and moves it to and from an XML settings
 * document. Loading walks the children of a given CommonSettings node and hands each FileType
 * node's text to a private parser. The parser changes the stored type only when the text is an
 * integer equal to one of four known enum members. Saving finds or creates CommonSettings under
 * the root element, then FileType beneath it, and writes the stored type as its integer text.
 * Problems are reported through the errMesg out parameter rather than by throwing.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis.Export;
using System.Xml;
using System.Windows.Forms;


namespace Agilent.MassSpectrometry.DataAnalysis
{

    public class CommonAppSettings
    {
        #region constants
        const string NODE_FILETYPE = "FileType";
        const string ROOTNODE_COMMSETTINGS = "CommonSettings";
        #endregion

        /// <summary>
        /// Stays the selected type until a load finds a valid FileType value.
        /// </summary>
        private ExportFileTypes m_CurrentlySelectedFileType = ExportFileTypes.ExportMHDataFileType;

        // Constructor
        public CommonAppSettings()
        {
            
        }

        public ExportFileTypes CurrentFileType
        {
            get { return m_CurrentlySelectedFileType; }
            set { m_CurrentlySelectedFileType = value; }
        }

        private void SetCurrentlySelectedFileType(string fileTypeString)
        {
            try
            {
                // Non-numeric text such as "abc" throws FormatException, and an out-of-range
                // number throws OverflowException. Both are caught below, so bad text leaves the
                // current type unchanged.
                int iFileType = Convert.ToInt32(fileTypeString);

                // There is no default case, so an integer that matches none of the four listed
                // members is ignored.
                switch (iFileType)
                {
                    case (int)ExportFileTypes.ExportMHDataFileType:
                        this.CurrentFileType = ExportFileTypes.ExportMHDataFileType;
                        break;

                    case (int)ExportFileTypes.MHDataFileType:
                        this.CurrentFileType = ExportFileTypes.MHDataFileType;
                        break;

                    case (int)ExportFileTypes.ExportFileType:
                        this.CurrentFileType = ExportFileTypes.ExportFileType;
                        break;

                    case (int)ExportFileTypes.MHDataFile:
                        this.CurrentFileType = ExportFileTypes.MHDataFile;
                        break;
                }

            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
        }

        /// <summary>
        /// errMesg is only ever set to empty here. Child nodes other than FileType are skipped, and
        /// if there are several FileType nodes, the last valid one wins.
        /// </summary>
        public void LoadCommomAppSettings(XmlNode appSettings_Common, out String errMesg)
        {
            errMesg = String.Empty;

            // Get the list of child nodes under the Common settings node and
            // initialize the corresponding settings.
            foreach (XmlNode commonSettingsChildNode in appSettings_Common.ChildNodes)
            {
                String nodeName = commonSettingsChildNode.Name;

                switch (nodeName)
                {
                    case NODE_FILETYPE:
                        SetCurrentlySelectedFileType(commonSettingsChildNode.InnerText);
                        break;

                    default:
                        break;
                }
            }
        }

        public void SaveCommomAppSettings(XmlDocument appSettingsDOM, out String errMesg)
        {
            errMesg = String.Empty;

            String query = String.Empty;
            XmlNode commonSettingsNode = null;

            // Construct the query to locate the CommonSettings node
            query = "/" + appSettingsDOM.DocumentElement.Name + "/" + "CommonSettings";

            // The path is built from the root element's name, so it matches CommonSettings only as
            // a direct child of the root.
            commonSettingsNode = appSettingsDOM.SelectSingleNode(query);
            if (commonSettingsNode == null)
            {
                // Node doesn't exist, so we need to create it
                try
                {
                    XmlElement newCommonSettingsNode = appSettingsDOM.CreateElement(ROOTNODE_COMMSETTINGS);
                    commonSettingsNode = appSettingsDOM.DocumentElement.AppendChild(newCommonSettingsNode);
                }
                catch (XmlException)
                {
                    errMesg = "Error occured while saving common application settings.";
                    return;
                }
            }
            
            // Construct the FileType (or) the "currently selected" file type node.
            query = "/" + appSettingsDOM.DocumentElement.Name + "/" + "CommonSettings/FileType";
            
            // The query is absolute, so it is evaluated from the document root even though it is
            // called on commonSettingsNode. It returns the first matching FileType node.
            XmlNode fileTypeNode = commonSettingsNode.SelectSingleNode(query);
            if (fileTypeNode == null)
            {
                // Node doesn't exist, so we need to create it
                try
                {
                    XmlElement newFileTypeNode = appSettingsDOM.CreateElement(NODE_FILETYPE);
                    fileTypeNode = commonSettingsNode.AppendChild(newFileTypeNode);

                    XmlComment fileTypecomment = appSettingsDOM.CreateComment("0: Export files");
                    // The XML comment is added only when the FileType element is newly created, so
                    // repeated saves do not add another copy.
                    commonSettingsNode.InsertBefore(fileTypecomment, fileTypeNode);
                }
                catch (XmlException)
                {
                    // This path does not return. If CreateElement failed, fileTypeNode is still
                    // null and the write below is skipped; if only the comment insertion failed,
                    // the value is still written.
                    errMesg = "Error occred while saving currently selected file type";
                }
               
            }

            if (fileTypeNode != null)
            {
                switch (this.CurrentFileType)
                {
                    case ExportFileTypes.ExportMHDataFileType:
                    case ExportFileTypes.MHDataFileType:
                    case ExportFileTypes.ExportFileType:
                    case ExportFileTypes.MHDataFile:
                        // Writes the enum's underlying integer as decimal text, the form
                        // SetCurrentlySelectedFileType parses back on load.
                        fileTypeNode.InnerText = Convert.ToString(Convert.ToInt32(this.CurrentFileType));
                        break;

                    default:                        
                        // Values outside the four members are written the same way, but loading
                        // would not restore them because the parser accepts only those members.
                        fileTypeNode.InnerText = Convert.ToString(Convert.ToInt32(this.CurrentFileType));
                        break;
                }
            }
        }
    }
}
