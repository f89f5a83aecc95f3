using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The processing a results option parameter set belongs to (it sets the panel's labels).</summary>
    public enum AlgorithmType
    {
        None,
        FindCompounds,
        // The results panel (HighlightResultsControl) names find compounds' processing so.
        AutoPeakProcess = FindCompounds,
        MassLists,
        PeakSpectraClearAll,
        Blank_Subtract,
        PeakIdentification,
        ExtractMsSpectrum,
    }

    /// <summary>How the m/z deltas of the chromatogram deconvolution are given.</summary>
    public enum MzDeltaUnits
    {
        AbsoluteMass,
        MassInPPM,
        MassDefect,
    }

    /// <summary>Whether a compound group's frequency filter counts samples or takes a percentage of them.</summary>
    public enum CpdGroupFrequencyFilterMode
    {
        Count = 0,
        Abs = Count,
        CpdGroup = Count,
        Percentage = 1,
        Pct = Percentage,
        Percent = Percentage,
    }

    /// <summary>How integrated peaks are filled.</summary>
    public enum PeakFillStyle
    {
        Transparent = 0,
        NoFill = Transparent,
        Opaque = 1,
        PeakColor = Opaque,
        Translucent = 2,
        ColorBySegment = Translucent,
    }

    /// <summary>How the width of a singlet peak of the maximum entropy deconvolution is given.</summary>
    public enum SingletWidthType
    {
        ByTime,
        ByStandardDeviation,
    }

    /// <summary>What the auto MS/MS compound search filters the MS/MS spectra by.</summary>
    public enum MassFilterType
    {
        FragmentMass,
        NeutralLoss,
    }

    /// <summary>How the integrator draws the baseline under fused peaks.</summary>
    public enum BaselinePreferenceType
    {
        Connect,
        Tangent,
    }

    /// <summary>The pharmacopoeia whose formulas the system suitability calculation uses.</summary>
    public enum Pharmacopoeia
    {
        USP,
        EP,
        JP,
    }

    /// <summary>What a report, an export or a printout includes.</summary>
    public enum ContentToInclude
    {
        None,
        AllResults,
        All = AllResults,
        AllData,
        EntireDataFile,
        HighlightedResults,
        Highlighted = HighlightedResults,
        HighlightedRows,
        SELECTED_ROWS = HighlightedRows,
        HighlightedFiles,
        VisibleTable,
        VisibleOnly = VisibleTable,
        CurrentResults,
        Combine,
        ReportSummary,
    }

    /// <summary>How the highlighted peak of a chromatogram is marked (bit flags).</summary>
    [Flags]
    public enum PeakHighlightAnnotations
    {
        None = 0,
        Arrow = 0x01,
        Lines = 0x02,
        Bold = 0x04,
    }

    /// <summary>How chromatograms mark the time segments of the acquisition.</summary>
    public enum TimeSegmentAnnotations
    {
        None = 0,
        Lines = 1,
        Boundary = Lines,
        LabeledLines = 2,
    }

    /// <summary>The engine that makes reports from templates.</summary>
    public enum ReportTemplateEngine
    {
        XSL,
        Birt,
    }

    /// <summary>Within which samples a compound group's frequency is counted.</summary>
    public enum CpdGroupFilterMode
    {
        AllSamples = 0,
        AllFiles = AllSamples,
        AcrossAllSamples = AllSamples,
        AtLeastOneSampleGroup = 1,
        AtLeastOneSampleGrp = AtLeastOneSampleGroup,
        AtLeastOneCpdGrp = AtLeastOneSampleGroup,
        EachSampleGroup = 2,
        EachSampleGrp = EachSampleGroup,
        EachCpdGrp = EachSampleGroup,
    }

    /// <summary>How the peak modeling takes a peak's width.</summary>
    public enum PeakWidthOption
    {
        TheoreticalWidth,
        HalfTheoreticalWidth,
        Uncertainty,
        Absolute,
    }

    /// <summary>How formula generation treats the nitrogen rule (odd nominal mass means odd nitrogen count).</summary>
    public enum NitrogenRule
    {
        Ignore,
        Encourage,
        Discourage,
        Strict,
    }

    /// <summary>What sending a compound to a library does with a spectrum the library already holds.</summary>
    public enum SendToPCDLConflictResolution
    {
        Overwrite,
        Skip,
    }
}
