namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A menu of the toolbar definitions file (a PopupMenuTool element holding the tools of the menu).
    /// </summary>
    public interface IQualPopup : IQualTool
    {
    }

    /// <summary>
    /// A tool of the toolbar definitions file that hosts an embedded control (a
    /// PopupControlContainerTool element).
    /// </summary>
    public interface IQualPopupContainer : IQualTool
    {
    }
}
