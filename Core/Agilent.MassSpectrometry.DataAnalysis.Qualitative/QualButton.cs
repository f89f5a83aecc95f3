/*
 * Describes a plain button tool read from toolbar XML. It takes all the shared tool attributes
 * from QualTool and adds the instancecaption string, which stays empty when the attribute is
 * missing.
 */
using Infragistics.Win.UltraWinToolbars;
using System.Xml.Serialization;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// xml定义的只含<c>ButtonTool</c>的xml元素.
	/// </summary>
	public class QualButton : QualTool, IQualButton
	{
		private string m_InstanceCaption = string.Empty;

		/// <summary>
		/// 默认构造函数.
		/// </summary>
		public QualButton()
		{
			QualToolbarXmlElementName = QualToolbarXmlElementNames.ButtonTool;
		}

	/// <summary>
	/// 资源管理器中的Instance caption字符串.
	/// </summary>
		[XmlAttribute("instancecaption")]
		public string InstanceCaption
		{
			get { return m_InstanceCaption; }
			set { m_InstanceCaption = value; }
		}

	}
}
