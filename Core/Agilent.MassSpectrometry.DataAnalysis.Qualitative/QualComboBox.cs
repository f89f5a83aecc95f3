/*
 * Holds the XML settings for a combo box tool. It adds three attributes to the shared tool
 * attributes: maxwidth, minwidth and width. Each one keeps its field default when the attribute is
 * absent.
 */
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// xml定义的代表<c>Infragistics2.Win.UltraWinToolbars.ComboBoxTool</c>
	/// 下拉框的xml元素类.
	/// </summary>
	public class QualComboBox : QualTool, IQualComboBox
	{
		/// <summary>
		/// The defaults give MinWidth 40, Width 60 and MaxWidth 80. The setters store any int as
		/// given, so that ordering holds only if the XML keeps it.
		/// </summary>
		private int m_MaxWidth = 80;
		private int m_MinWidth = 40;
		private int m_Width = 60;

		/// <summary>
		/// 构造函数.
		/// </summary>
		public QualComboBox()
		{
			// The base constructor has already set ButtonTool, so this line replaces that value.
			QualToolbarXmlElementName = QualToolbarXmlElementNames.ComboBoxTool;
		}

		/// <summary>
		/// 下拉框Caption文本的最大宽度.
		/// </summary>
		/// <value>最大宽度值.</value>
		/// <para>默认值为<c>80</c>.</para>
		[XmlAttribute("maxwidth")]
		public int MaxWidth
		{
			get { return m_MaxWidth; }
			set { m_MaxWidth = value; }
		}

		/// <summary>
		/// 下拉框Caption文本的最小宽度.
		/// </summary>
		/// <value>最小宽度值.</value>
		/// <para>默认值为<c>40</c>.</para>
		[XmlAttribute("minwidth")]
		public int MinWidth
		{
			get { return m_MinWidth; }
			set { m_MinWidth = value; }
		}

		/// <summary>
		/// 下拉框Caption文本的初始宽度.
		/// </summary>
		/// <value>初始宽度值.</value>
		/// <para>默认值为<c>60</c>.</para>
		[XmlAttribute("width")]
		public int Width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}
	}
}
