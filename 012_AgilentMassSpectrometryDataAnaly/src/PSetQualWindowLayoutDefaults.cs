namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public partial class PSetQualWindowLayout
    {
        /// <summary>
        /// True when the configuration turns the built-in layouts off (the same switch as the
        /// batch extractor's window layout uses).
        /// </summary>
        private bool BypassHardcodedLayouts()
        {
            return AppFeatureConfig.Configuration.Contains(QualFeatureConfig.Key_DisableShowAllWindows) &&
                   AppFeatureConfig.Configuration.IsApplicable(QualFeatureConfig.Key_DisableShowAllWindows);
        }

        /// <summary>No built-in main window layout: the window keeps the arrangement its designer gives it.</summary>
        private string DefaultWindowLayout()
        {
            return string.Empty;
        }

        /// <summary>No built-in layout: the combined compound table shows its columns as its designer gives them.</summary>
        private string DefaultCombinedCompoundTableLayout()
        {
            return string.Empty;
        }

        /// <summary>No built-in layout: the compare compound table shows its columns as its designer gives them.</summary>
        private string DefaultCompareCompoundTableLayout()
        {
            return string.Empty;
        }
    }

    public partial class PSetMBEWindowLayout
    {
        /// <summary>No built-in layout: the compound details table shows its columns as its designer gives them.</summary>
        private string DefaultCompoundDetailsTableLayout()
        {
            return string.Empty;
        }
    }
}
