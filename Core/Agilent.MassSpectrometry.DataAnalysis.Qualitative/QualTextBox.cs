/*
 * Holds the XML settings for a text box tool. Like the combo box, it adds maxwidth, minwidth and
 * width attributes with defaults of 80, 40 and 60, which apply whenever an attribute is missing.
 */
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// xml定义的一个texbox的结构.
	/// </summary>
	public class QualTextBox : QualTool, IQualTextBox
	{
		/// <summary>
		/// The setters accept any int, so the order 40 &lt;= 60 &lt;= 80 holds only through these
		/// defaults or through values in the XML that keep it.
		/// </summary>
		private int m_MaxWidth = 80;
		private int m_MinWidth = 40;
		private int m_Width = 60;

		/// <summary>
		/// 构造函数.
		/// </summary>
		public QualTextBox()
		{
			QualToolbarXmlElementName = QualToolbarXmlElementNames.TextBoxTool;
		}

		/// <summary>
		/// 文本项展示最大宽度.
		/// </summary>
		[XmlAttribute("maxwidth")]
		public int MaxWidth
		{
			get { return m_MaxWidth; }
			set { m_MaxWidth = value; }
		}

		/// <summary>
		/// 文本项展示最小宽度.
		/// </summary>
		[XmlAttribute("minwidth")]
		public int MinWidth
		{
			get { return m_MinWidth; }
			set { m_MinWidth = value; }
		}

		/// <summary>
		/// 初始展示宽度.
		/// </summary>
		[XmlAttribute("width")]
		public int Width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}
	}
}
