using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The combined identification results panel. The programs create one at start and discard it
    /// (to have the control's configuration loaded once); it shows no parameter of its own.
    /// </summary>
    public class MergeIDSettingsResultsControl : UserControl
    {
    }
}
