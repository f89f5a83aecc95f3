/*
 * Holds the string keys of the panes' toolbars and popup menus as constants, so that handlers can
 * compare a tool's owner against a named key instead of repeating literals. Every value equals its
 * constant's name except StructurePopupMenuTool, whose value is "StructureViewerPopupMenu". Names
 * ending in Toolbar are toolbars and the others are popup menus. Changing a value breaks every
 * comparison with the toolbar key spelled the old way.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The keys of the panes' toolbars and context menus (QualToolbars.xml), as the window's
    /// handlers tell apart where a print or copy command came from.
    /// </summary>
    internal static class QualAppUICompKeys
    {
        public const string ChromResultsPopupMenu = "ChromResultsPopupMenu";
        public const string CompoundListPopupMenuTool = "CompoundListPopupMenuTool";
        public const string DeconMirrorPopupMenuTool = "DeconMirrorPopupMenuTool";
        public const string DifferenceResultsPopupMenuTool = "DifferenceResultsPopupMenuTool";
        public const string IntegrationListHeaderPopupMenu = "IntegrationListHeaderPopupMenu";
        public const string IntegrationListPopupMenuTool = "IntegrationListPopupMenuTool";
        public const string MSActualsPopupMenuTool = "MSActualsPopupMenuTool";
        public const string PeakListPopupMenuTool = "PeakListPopupMenuTool";
        public const string SampleInfoHeaderPopupMenuTool = "SampleInfoHeaderPopupMenuTool";
        public const string SampleInfoPopupMenuTool = "SampleInfoPopupMenuTool";
        public const string SequenceEditorPopupMenuTool = "SequenceEditorPopupMenuTool";
        public const string SequenceViewerPopupMenuTool = "SequenceViewerPopupMenuTool";
        public const string SpectrumResultsPopupMenuTool = "SpectrumResultsPopupMenuTool";
        public const string SpectrumViewMenuTool = "SpectrumViewMenuTool";
        /// <summary>
        /// The name and the value differ here, so compare against this constant rather than against
        /// its name.
        /// </summary>
        public const string StructurePopupMenuTool = "StructureViewerPopupMenu";
        public const string UVResultsPopupMenuTool = "UVResultsPopupMenuTool";
        public const string chromToolbar = "chromToolbar";
        public const string deconMirrorToolbar = "deconMirrorToolbar";
        public const string deconToolbar = "deconToolbar";
        public const string differenceToolbar = "differenceToolbar";
        public const string spectraToolbar = "spectraToolbar";
        public const string uvToolbar = "uvToolbar";
        public const string viewToolbar = "viewToolbar";
    }
}
