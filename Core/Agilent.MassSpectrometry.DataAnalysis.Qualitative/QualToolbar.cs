/*
 * Describes one toolbar read from XML. Its tools appear as direct child elements, and each element
 * name chooses the concrete class. Its attributes place the toolbar by pane and row and flag
 * whether it is the main toolbar. It also inherits key, resource base name, image, shortcut, style
 * and the other tool attributes from QualTool.
 */
using System;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinToolbars;
using System.Resources;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// xml定义的一个toolbar类.
	/// </summary>
	public class QualToolbar : QualTool, IQualToolbar
	{
		/// <summary>
		/// The toolbar's list of tool kinds has no entry for Toolbar itself, so toolbars cannot
		/// contain toolbars. A PopupMenuTool child can still hold further tools.
		/// </summary>
		private QualTool[] m_QualTools;
		private string m_Pane = string.Empty;
		private int m_Row;
		private bool m_Main;

		/// <summary>
		/// 构造函数.
		/// </summary>
		public QualToolbar()
		{
			// Overrides the ButtonTool name that the base constructor assigned first.
			QualToolbarXmlElementName = QualToolbarXmlElementNames.Toolbar;
		}

		/// <summary>
		/// 各种Tool的类型.
		/// </summary>
		[XmlElement(ElementName = "ComboBoxTool", Type = typeof(QualComboBox))]
		[XmlElement(ElementName = "PopupMenuTool", Type = typeof(QualPopup))]
		[XmlElement(ElementName = "PopupControlContainerTool", Type = typeof(QualPopupContainer))]
		[XmlElement(ElementName = "StateButtonTool", Type = typeof(QualStateButton))]
		[XmlElement(ElementName = "ButtonTool", Type = typeof(QualButton))]
		[XmlElement(ElementName = "TextBoxTool", Type = typeof(QualTextBox))]
		public QualTool[] QualTools
		{
			get { return m_QualTools; }
			set { m_QualTools = value; }
		}

		/// <summary>
		/// 工具条所在的那个界面的pane.
		/// <para>默认为空字符串.</para>
		/// </summary>
		[XmlAttribute("pane")]
		public string Pane
		{
			get { return m_Pane; }
			set { m_Pane = value; }
		}

		/// <summary>
		/// 工具条所在的第几排.
		/// </summary>
		[XmlAttribute("row")]
		public int Row
		{
			get { return m_Row; }
			set { m_Row = value; }
		}

		/// <summary>
		/// 这是否一个主工具条.
		/// <para>默认值是<c>false</c>.</para>
		/// </summary>
		[XmlAttribute("ismain")]
		public bool Main
		{
			get { return m_Main; }
			set { m_Main = value; }
		}
	}
}
