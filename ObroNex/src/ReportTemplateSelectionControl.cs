namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System.Windows.Forms;

    /// <summary>
    /// The report template selection panel. The window creates one at start and discards it (so
    /// the control's configuration is loaded once); it shows no parameter of its own.
    /// </summary>
    public class ReportTemplateSelectionControl : UserControl
    {
    }
}
