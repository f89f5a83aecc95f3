/*
 * Describes a popup menu tool whose child tools are read as direct child elements. The name of
 * each child element selects its concrete class. PopupMenuTool maps back to this class, so menus
 * can nest inside menus to any depth.
 */
using System;
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// xml定义一个占用一个<c>ToolBase.PopupMenu</c>的菜单类.
	/// </summary>
	public class QualPopup : QualTool, IQualPopup
	{
		private QualTool[] m_QualTools;

		/// <summary>
		/// 构造函数.
		/// </summary>
		public QualPopup()
		{
			// Replaces the ButtonTool name that the base constructor set first.
			QualToolbarXmlElementName = QualToolbarXmlElementNames.PopupMenuTool;
		}

		/// <summary>
		/// 属于这个菜单的Tool序列.
		/// </summary>
		[XmlElement(ElementName = "PopupMenuTool", Type = typeof(QualPopup))]
		[XmlElement(ElementName = "TextBoxTool", Type = typeof(QualTextBox))]
		[XmlElement(ElementName = "StateButtonTool", Type = typeof(QualStateButton))]
		[XmlElement(ElementName = "ComboBoxTool", Type = typeof(QualComboBox))]
		[XmlElement(ElementName = "PopupControlContainerTool", Type = typeof(QualPopupContainer))]
		[XmlElement(ElementName = "ButtonTool", Type = typeof(QualButton))]
		public QualTool[] QualTools
		{
			get { return m_QualTools; }
			set { m_QualTools = value; }
		}
	}
}
