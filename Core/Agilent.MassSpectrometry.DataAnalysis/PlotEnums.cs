using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// What the mouse does in a plot window. Callers spell several tools more than one way; the
    /// spellings of one tool are members of the same value. None is the default tool (select an
    /// x range, zoom by box).
    /// </summary>
    public enum MouseTool
    {
        None = 0,
        RangeSelect = None,
        RangeSelectTool = None,
        RangeSelection = None,
        MouseRangeSelect = None,
        Region = None,
        Cursor = None,
        SelectPeak = 1,
        PeakSelect = SelectPeak,
        PeakSelectTool = SelectPeak,
        MouseSelect = SelectPeak,
        // The window offers peak spectrum extraction in the peak select tool under these names.
        Peaks = SelectPeak,
        Track = SelectPeak,
        WalkSpectra = 2,
        ManualIntegration = 3,
        MouseManualIntegration = ManualIntegration,
        ManualPeakIntegrationByChange = 4,
        ManualPeakChange = ManualPeakIntegrationByChange,
        EditDeconPeaks = ManualPeakIntegrationByChange,
        AddAnnotation = 5,
        Annotation = AddAnnotation,
        Annotate = AddAnnotation,
        AnnotationTool = AddAnnotation,
        AnnotationCreation = AddAnnotation,
        MouseAnnotation = AddAnnotation,
        DeltaMassCaliper = 6,
        Caliper = DeltaMassCaliper,
        DeltaMass = DeltaMassCaliper,
        DeltaMasses = DeltaMassCaliper,
        DeltaMassCaliperTool = DeltaMassCaliper,
        PlotCaliper = DeltaMassCaliper,
        MouseCalliper = DeltaMassCaliper,
        DmsCreation = DeltaMassCaliper,
        Zoom = 7,
        Highlight = 9,
        Selection = 10,
        AreaSelect = 11,
        HorizontalAreaSelect = 12,
        VerticalAreaSelect = 13,
        PanFree = 14,
        RangeManager = 16,
        SimpleLine = 19,
        WalkChromatogram = 20,
    }

    /// <summary>How a plot window lays out its items: one pane each (list) or all in one pane (overlaid).</summary>
    public enum PaneMode
    {
        List = 0,
        Tiled = List,
        OverlaidOff = List,
        Overlaid = 1,
        Overlay = Overlaid,
        OverlaidMode = Overlaid,
        OverlaidOn = Overlaid,
        /// <summary>One pane per group of items.</summary>
        GroupBy = 2,
        NoList = 3,
        Unified = 4,
        OverlaidDifference = 5,
        OverlaidChromatogram = 6,
        ScrollablePanes = 7,
        TraditionalView = Overlaid,
        DoubleView = List,
    }

    /// <summary>
    /// What tells the series of a plot apart (bit flags): colour, line width, line pattern.
    /// Without colour the series are drawn black.
    /// </summary>
    [Flags]
    public enum LinePreference
    {
        Empty = 0,
        UseColour = 0x01,
        LineWidth = 0x02,
        LinePattern = 0x04,
        /// <summary>Colour and width (fragment ion plots).</summary>
        Fragment = UseColour | LineWidth,
        /// <summary>Colour, width and pattern.</summary>
        BGRW = UseColour | LineWidth | LinePattern,
    }

    /// <summary>Which axes an autoscale sets.</summary>
    public enum PlotAutoscaleMode
    {
        X = 0,
        AutoscaleX = X,
        Y = 1,
        AutoscaleY = Y,
        XY = 2,
        Both = XY,
        AutoscaleBoth = XY,
    }

    /// <summary>What a caliper measures between two peaks.</summary>
    public enum CaliperType
    {
        Overall,
        Mass,
        Abundance,
        MassAndAbundance,
        Chromatographic,
        /// <summary>Matches the mass difference with amino acids.</summary>
        Aa,
        /// <summary>Matches the mass difference with modifications.</summary>
        Mod,
    }

    /// <summary>Where a caliper's ends sit on the peaks it measures.</summary>
    public enum CaliperMeasureMode
    {
        PeakToLabel,
        ApexToApex,
        BaselineToBaseline,
        PointToPeak,
        DeltaMass,
        Mass,
    }

    /// <summary>Which isotope of a peak cluster stands for its mass.</summary>
    public enum IsotopicMassAssignment
    {
        Monoisotopic,
        MostAbundant,
    }

    /// <summary>Kinds of annotation a user adds to a plot.</summary>
    public enum AnnotationCategory
    {
        Text,
        Image,
    }

    /// <summary>Whether an annotation sits at a data point (anchored) or at a place of the pane (floating).</summary>
    public enum AnnotationType
    {
        None,
        Anchored,
        Floating,
        Unknown,
    }
}
