/*
 * Lists three file dialog kinds (open analysis, open method, save method as), each tagged with a
 * display-text resource key.
 */
using Agilent.MassSpectrometry.Utilities;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The member keys below are names within this resource set, so they must match entries there.
    /// </summary>
    [DisplayTextResourceAssemblyAttribute("Agilent.MassSpectrometry.DataAnalysis.Properties.Resources")]
    public enum FileDialogType
    {
        [DisplayTextResourceAttribute("FileDialogType_OpenAnalysis")]
        OpenAnalysis,
        [DisplayTextResourceAttribute("FileDialogType_OpenMethod")]
        OpenMethod,
        [DisplayTextResourceAttribute("FileDialogType_SaveMethodAs")]
        SaveMethodAs
    }
}
