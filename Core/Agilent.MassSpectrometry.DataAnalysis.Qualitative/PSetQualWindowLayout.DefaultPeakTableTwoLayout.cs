/*
 * Supplies the second peak table's default layout string by delegating to the first peak table's
 * default, so the second table starts with whatever layout the first one produces.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System.Windows.Forms;
    using Agilent.MassSpectrometry.DataAnalysis;
    using Agilent.MassSpectrometry.DataAnalysis.DisplayTree;
    using Agilent.UnitValuesCommon;
    using Agilent.MassSpectrometry.UI.PlotWindow;

    /// <summary>
    /// Implements layout parameter storage.
    /// </summary>
    public partial class PSetQualWindowLayout : ParameterSet, IPSetQualWindowLayout
    {
        private string DefaultPeakTableTwoLayout()
        {
            // Any change to the first table's default layout also changes this one, because no
            // separate layout string is kept here.
            return DefaultPeakTableOneLayout();
        }
    }
}
