/*
 * Reads toolbar layout from XML through XmlSerializer, with ToolbarDefinitions as the root
 * element. Child elements are sorted into three arrays by tag: Toolbar into QualToolbars,
 * PopupMenuTool into QualPopups, and five tool tags into QualTools, each as its own subclass.
 */
using System.Resources;
using System.Xml.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [XmlRoot("ToolbarDefinitions")]
    public class QualToolbarDefinitions
    {
        private QualToolbar[] m_QualToolbars;
        private QualPopup[] m_QualPopups;
        private QualTool[] m_QualTools;

        /// <summary>
        /// Plain XmlElement (not XmlArray) means Toolbar elements sit directly under the root, with
        /// no wrapping element.
        /// </summary>
        [XmlElement("Toolbar", typeof(QualToolbar))]
        public QualToolbar[] QualToolbars
        {
            get
            {
                return this.m_QualToolbars;
            }
            set
            {
                this.m_QualToolbars = value;
            }
        }

        [XmlElement("PopupMenuTool", typeof(QualPopup))]
        public QualPopup[] QualPopups
        {
            get
            {
                return this.m_QualPopups;
            }
            set
            {
                this.m_QualPopups = value;
            }
        }

        /// <summary>
        /// Each tag maps to one QualTool subclass, so this array holds mixed tool kinds; a tag not
        /// listed here is not read into it.
        /// </summary>
        [XmlElement("ButtonTool", typeof(QualButton))]
        [XmlElement("ComboBoxTool", typeof(QualComboBox))]
        [XmlElement("TextBoxTool", typeof(QualTextBox))]
        [XmlElement("PopupControlContainerTool", typeof(QualPopupContainer))]
        [XmlElement("StateButtonTool", typeof(QualStateButton))]
        public QualTool[] QualTools
        {
            get
            {
                return this.m_QualTools;
            }
            set
            {
                this.m_QualTools = value;
            }
        }
    }
}
