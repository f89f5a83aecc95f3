/*
 * Describes a two-state button. It keeps everything a button has, including instancecaption, and
 * adds the checked attribute, which stays false when the attribute is absent.
 */
using System.Xml.Serialization;
using Infragistics.Win.UltraWinToolbars;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// 保存状态按钮属性的xml文件结构.
	/// </summary>
	public class QualStateButton : QualButton, IQualStateButton
	{
		private bool m_Checked;

		/// <summary>
		/// 默认构造函数.
		/// </summary>
		public QualStateButton()
		{
			// The constructors run in order: QualTool and QualButton each set ButtonTool, and this
			// one runs last, so StateButtonTool is the final value.
			QualToolbarXmlElementName = QualToolbarXmlElementNames.StateButtonTool;
		}

		/// <summary>
		/// 默认选择状态是否为被选择.
		/// </summary>
		/// <value><code>true</code> 表示被选择; <code>false</code>表示不被选择.</value>
		/// <para>默认为<code>false</code>.</para>
		[XmlAttribute("checked")]
		public bool Checked
		{
			get { return m_Checked; }
			set { m_Checked = value; }
		}
	}
}
