using Agilent.MassSpectrometry.DataAnalysis.Base;
using Agilent.MassSpectrometry.DataAnalysis.Core;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  /// <summary>
  /// Represents Window Layout parameters for the MBE Application.
  /// </summary>
  public partial class PSetMBEWindowLayout : ParameterSet, IPSetMBEWindowLayout
  {
    /// <summary>
    /// Parameter key for Chromatogram Overlaid setting.
    /// </summary>
    public static readonly string KeyChromOverlaid = "ChromOverlaid";

    /// <summary>
    /// Parameter key for Chromatogram Mirror setting.
    /// </summary>
    public static readonly string KeyChromMirror = "ChromMirror";

    /// <summary>
    /// Parameter key for Chromatogram Autoscale Boxzoom setting.
    /// </summary>
    public static readonly string KeyChromAutoscaleBoxZoom = "ChromAutoscaleBoxZoom";

    /// <summary>
    /// Parameter key for Chromatogram Linked Y Axis setting.
    /// </summary>
    public static readonly string KeyChromLinkedYAxis = "ChromLinkedYAxis";

    /// <summary>
    /// Parameter key for MS/MS Spectrum Overlaid setting.
    /// </summary>
    public static readonly string KeyMsMsSpectraOverlaid = "MsMsSpectraOverlaid";

    /// <summary>
    /// Parameter key for MS/MS Spectrum Autoscale Boxzoom setting.
    /// </summary>
    public static readonly string KeyMsMsSpectraAutoscaleBoxZoom = "MsMsSpectraAutoscaleBoxZoom";

    /// <summary>
    /// Parameter key for MS/MS Spectrum Linked Y Axis setting.
    /// </summary>
    public static readonly string KeyMsMsSpectraLinkedYAxis = "MsMsSpectraLinkedYAxis";

    /// <summary>
    /// Parameter key for MS/MS Isotope Pattern setting.
    /// </summary>
    public static readonly string KeyMsMsSpectraIsotopePattern = "MsMsSpectraIsotopePattern";

    /// <summary>
    /// Parameter key for Spectrum Overlaid setting.
    /// </summary>
    public static readonly string KeySpectraOverlaid = "SpectraOverlaid";

    /// <summary>
    /// Parameter key for Spectrum Autoscale Boxzoom setting.
    /// </summary>
    public static readonly string KeySpectraAutoscaleBoxZoom = "SpectraAutoscaleBoxZoom";

    /// <summary>
    /// Parameter key for Spectrum Linked Y Axis setting.
    /// </summary>
    public static readonly string KeySpectraLinkedYAxis = "SpectraLinkedYAxis";

    /// <summary>
    /// Parameter key for Isotope Pattern setting.
    /// </summary>
    public static readonly string KeySpectraIsotopePattern = "SpectraIsotopePattern";

    /// <summary>
    /// Parameter key for Difference Autoscale Boxzoom setting.
    /// </summary>
    public static readonly string KeyDifferenceAutoscaleBoxZoom = "DifferenceAutoscaleBoxZoom";

    /// <summary>
    /// Parameter key for Difference Linked Y Axis  setting.
    /// </summary>
    public static readonly string KeyDifferenceLinkedYAxis = "DifferenceLinkedYAxis";

    /// <summary>
    /// Parameter key for application layout setting.
    /// </summary>
    public static readonly string KeyWindowLayout = "WindowLayout";

    /// <summary>
    /// Parameter key for Main Toolbar Buttons.
    /// </summary>
    public static readonly string KeyMainToolbarLayout = "MainToolbarLayout";
    /// <summary>
    /// Parameter key for Chrom Toolbar Buttons.
    /// </summary>
    public static readonly string KeyChromToolbarLayout = "ChromToolbarLayout";
    /// <summary>
    /// Parameter key for Spectra Toolbar Buttons.
    /// </summary>
    public static readonly string KeySpectraToolbarLayout = "SpectraToolbarLayout";
    /// <summary>
    /// Parameter key for Toolbar Buttons.
    /// </summary>
    public static readonly string KeySettingsEditorToolbarLayout = "SettingsEditorToolbarLayout";
    /// <summary>
    /// Parameter key for Compound Group Table Buttons.
    /// </summary>
    public static readonly string KeyCompoundGroupTableLayout = "CompoundGroupTableLayout";
    /// <summary>
    /// Parameter key for Compound Details Table Buttons.
    /// </summary>
    public static readonly string KeyCompoundDetailsTableLayout = "CompoundDetailsTableLayout";
    /// <summary>
    /// Parameter key for Compound Group Table Auto Show Columns.
    /// </summary>
    public static readonly string KeyCompoundGroupTableAutoShowColumns = "CompoundGroupTableAutoShowColumns";
    /// <summary>
    /// Parameter key for Compound Details Table Auto Show Columns.
    /// </summary>
    public static readonly string KeyCompoundDetailsTableAutoShowColumns = "CompoundDetailsTableAutoShowColumns";
    /// <summary>
    /// Determine Default maintoolbar layout.
    /// </summary>
    private string DefaultMainToolbarLayout()
    {
      // An empty string means no stored toolbar arrangement, so every main toolbar button keeps
      // its built-in place until a layout is saved under KeyMainToolbarLayout.
      return string.Empty;
    }

    /// <summary>
    /// Determine Default ChromToolbar layout.
    /// </summary>
    private string DefaultChromToolbarLayout()
    {
      // Same rule as the main toolbar: empty means no saved chromatogram toolbar layout, and the
      // built-in arrangement applies.
      return string.Empty;
    }

    /// <summary>
    /// Determine Default SpectraToolbar layout.
    /// </summary>
    private string DefaultSpectraToolbarLayout()
    {
      // Empty means no saved spectra toolbar layout; anything that reads KeySpectraToolbarLayout
      // must accept an empty value.
      return string.Empty;
    }

    /// <summary>
    /// Determine Default Toolbar layout.
    /// </summary>
    private string DefaultSettingsEditorToolbarLayout()
    {
      // Empty means no saved settings editor toolbar layout; a reader of this value must treat
      // empty as "use the built-in buttons".
      return string.Empty;
    }
  }
}
