using System;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinToolbars;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// 保存Tool属性的xml文件结构.
	/// </summary>
	public class QualTool : IQualTool
	{
		/// <summary>
		/// 资源管理器中Caption的字符串组成格式.
		/// </summary>
		public static string FormatResourceStringName_Caption = "{0}_Caption";

		/// <summary>
		/// 资源管理器中Tooltip的字符串组成格式.
		/// </summary>
		public static string FormatResourceStringName_Tooltip = "{0}_Tooltip";

		/// <summary>
		/// ToolButton和ToolState按钮的Caption格式字符串.
		/// </summary>
		public static string FormatResourceStringName_CaptionInstance = "{0}_CaptionInstance";

		/// <summary>
		/// Each subclass constructor overwrites this, so it must match the XML element name the
		/// containing arrays map to that subclass.
		/// </summary>
		private QualToolbarXmlElementNames m_QualToolbarXmlElementName;
		private string m_Key = string.Empty;
		private string m_ResrcStringBaseName = string.Empty;
		private bool m_Separator;
		private string m_Image = string.Empty;
		private string m_Shortcut = string.Empty;
		/// <summary>
		/// Kept as an enum. An unrecognized "style" attribute makes the DisplayStyle setter throw,
		/// and the field then keeps this default.
		/// </summary>
		private QualToolDisplayStyle m_DisplayStyle = QualToolDisplayStyle.TextOnly;
		private bool m_RootTool = true;

		/// <summary>
		/// 构造函数.
		/// </summary>
		public QualTool()
		{
			// Makes a bare QualTool report itself as a ButtonTool until a derived constructor
			// replaces the value.
			QualToolbarXmlElementName = QualToolbarXmlElementNames.ButtonTool;
		}

		/// <summary>
		/// 唯一key.
		/// </summary>
		[XmlAttribute("key")]
		public string Key
		{
			get { return m_Key; }
			set { m_Key = value; }
		}

		/// <summary>
		/// 资源管理器中Tool caption的字符串基准名.
		/// <para>按照<see cref="FormatResourceStringName_Caption"/>和
		/// <see cref="FormatResourceStringName_Tooltip"/>, 组成名称.</para>
		/// </summary>
		[XmlAttribute("resourcestringbasename")]
		public string ResrcStringBaseName
		{
			get { return m_ResrcStringBaseName; }
			set { m_ResrcStringBaseName = value; }
		}

		/// <summary>
		/// <para>Tool的xml元素名称.</para>
		/// </summary>
		/// <para>默认值是 <see cref="QualToolbarXmlElementNames.ButtonTool" /></para>
		public QualToolbarXmlElementNames QualToolbarXmlElementName
		{
			get { return m_QualToolbarXmlElementName; }
			set { m_QualToolbarXmlElementName = value; }
		}

		/// <summary>
		/// 资源管理器中tool的Caption文本.
		/// </summary>
		/// <param name="resourceManager">资源管理器实例引用.</param>
		/// <returns>tool的Caption.</returns>
		/// <para>用<see cref="String.Format(String, object)" />,
		/// 结合<see cref="ResrcStringBaseName" />组成caption的字符串资源名.</para>
		/// <para>资源管理器查找语言默认为<see cref="CultureInfo.CurrentUICulture" />.</para>
		public string Caption(ResourceManager resourceManager)
		{
			// With base name "Open", the lookup key is "Open_Caption". GetString returns null when
			// the resource manager has no such entry.
			return resourceManager.GetString(
				String.Format(FormatResourceStringName_Caption, m_ResrcStringBaseName),
				CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// 资源管理器中tool的Tooltip Caption文本.
		/// </summary>
		/// <param name="resourceManager">资源管理器实例引用.</param>
		/// <returns>tool的Tooltip值.</returns>
		/// <para>用<see cref="String.Format(String, object)" />,
		/// 结合<see cref="ResrcStringBaseName" />组成Caption的资源名.</para>
		/// <para>资源管理器查找语言默认为<see cref="CultureInfo.CurrentUICulture" />.</para>
		public string Tooltip(ResourceManager resourceManager)
		{
			// The tooltip key is built the same way, e.g. "Open_Tooltip". It is looked up in the
			// current UI culture, so the text follows the user's language.
			return resourceManager.GetString(
				String.Format(FormatResourceStringName_Tooltip, m_ResrcStringBaseName),
				CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// <para>Tool前面是否有分隔线.</para>
		/// </summary>
		[XmlAttribute("separator")]
		public bool Separator
		{
			get { return m_Separator; }
			set { m_Separator = value; }
		}

		/// <summary>
		/// <para>Tool是否为root Tool.</para>
		/// </summary>
		[XmlAttribute("roottool")]
		public bool RootTool
		{
			// This defaults to true, so a tool counts as a root tool unless the XML sets
			// roottool="false".
			get { return m_RootTool; }
			set { m_RootTool = value; }
		}

		/// <summary>
		/// tool 图片文件.
		/// </summary>
		[XmlAttribute("image")]
		public string Image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		/// <summary>
		/// tool 快捷键.
		/// </summary>
		[XmlAttribute("shortcut")]
		public string Shortcut
		{
			get { return m_Shortcut; }
			set { m_Shortcut = value; }
		}

		/// <summary>
		/// tool 风格.
		/// </summary>
		[XmlAttribute("style")]
		public string DisplayStyle {
			// This is serialized as the enum name, so writing the XML back produces the canonical
			// casing rather than what was read.
			get { return m_DisplayStyle.ToString(); }
			set { 
				try{
				// The parse ignores case, so "textonly" and "TextOnly" both work. An unknown name
				// or a null value throws, and the exception reaches the deserializer.
				m_DisplayStyle = (QualToolDisplayStyle)Enum.Parse(typeof(QualToolDisplayStyle), value, true);
				}catch(Exception) { throw; }

			}
		}
		/// <summary>
		/// tool 风格.
		/// </summary>
		public QualToolDisplayStyle ToolDisplayStyle
		{
			get { return m_DisplayStyle; }
			set { m_DisplayStyle = value; }
		}

	}
}
