/*
 * A popup control container tool with no attributes of its own. Only the element name set by its
 * constructor sets it apart from the base tool.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinToolbars;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// xml定义的一个只包含嵌入容器的toolbar.
	/// </summary>
	public class QualPopupContainer : QualTool, IQualPopupContainer
	{
		/// <summary>
		/// 默认构造函数.
		/// </summary>
		public QualPopupContainer()
		{
			QualToolbarXmlElementName = QualToolbarXmlElementNames.PopupControlContainerTool;
		}
	}
}
