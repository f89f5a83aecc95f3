using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>What a print, report or export contains.</summary>
    public enum ReportContents
    {
        SoftwareDefaultReport,
        ACQ,
        AccMassSpectrum,
        AllChromatograms,
        AllCompoundSpectra,
        AllCompounds,
        AllSpectra,
        Analysis,
        BDE,
        BKGCorrectedSpectrum,
        BaselineCorrectedSpectrum,
        ChromPeakTable,
        Chromatogram,
        Chromatograms,
        CompiledSpectrum,
        Compound,
        CompoundTable,
        CurrentResults,
        DataFile,
        DeconvolutionChromatogram,
        DeconvolutionMirror,
        EntireTable,
        ExactSpectrum,
        FilteredSampleInfo,
        Frx,
        IDSpecific,
        Id,
        LibMatchSummary,
        MSLibMatch,
        MatchedCompoundsView,
        MolFeaturePeaksView,
        MolFeatureView,
        NPTool,
        NonSpecificMethod,
        PeaksView,
        PlotData,
        PlotXMLData,
        PrintChromatogramsWithoutPeaks,
        PrintDeconPlot,
        PrintTableOnly,
        PrintWithLimit,
        QualTune,
        SpectralPeakTable,
        Spectrum,
        SpectrumResults,
        SpectrumView,
        TOF,
        UVChromatogram,
        VisiblePlots,
        WindowAll,
        WindowCompoundTable,
        WindowConfirmationTable,
        WindowFragmentationTable,
        WindowPeptideFragmentationTable,
        WindowPlot1,
        WindowPlot2,
        WindowPlot3,
        WindowPlot4,
        WindowResultsTable,
        WindowSelectedPeaksTable,
        WindowSpectraTable,
        WindowTable1,
        WindowTable2,
        XIC,

        // The window's Export Window asks for its plot's data under these names; the export dialog
        // takes them as chromatogram and spectrum data.
        PrintChromatogram = XIC,
        PrintSpecData = Spectrum,
        PrintProcessedSpecData = Spectrum,
    }

    /// <summary>Where a print, report or export goes.</summary>
    public enum ReportDestination
    {
        Printer,
        ASCIIMzML,
        ASTM,
        AsciiDocumentWithHeader,
        CDF,
        DESTINATION_FILE,
        DefaultWindowsPrinter,
        Excel,
        File,
        Html,
        Mzml,
        Pdf,
        Preview,
        PreviewWithPrintDialogBox,
        Text,
        Xml,
        XmlFile,
        mgf,

        // The export dialog offers Excel and Text files; the tables write them as Excel2000File and
        // TextFile, the export file names and settings call them Xls and CommaTabText. (In this
        // order Mono names the values Excel and Text, as the dialog lists them.)
        Excel2000File = Excel,
        Xls = Excel,
        TextFile = Text,
        CommaTabText = Text,
    }

    /// <summary>The kind (template) of a report.</summary>
    public enum ReportStyleType
    {
        AcqMethodAnalysis,
        AcqMethodCompound,
        AcquisitionMethodReport,
        AnalysisReport,
        CSV,
        ChromatographicMethodReport,
        CompoundReport,
        CompoundReport2,
        ComprehensiveQualReport,
        ComprehensiveQualReport2,
        DAMethod,
        GraphicalReport,
        HTML,
        LCMSAcquisitionMethod,
        QualTune,
        TargetCompoundScreenedReport,
        XML,
        // The names the main window's print handlers (021) give the reports 026's report command
        // makes: one value each.
        Analysis = AcqMethodAnalysis,
        Compound = AcqMethodCompound,
        Acquisition = LCMSAcquisitionMethod,
        AcqMethodReport = DAMethod,
    }

    /// <summary>Page orientation of a report.</summary>
    public enum ReportOrientationType
    {
        Portrait,
        Landscape,
        LandScape = Landscape,
    }

    /// <summary>The footer of printed pages.</summary>
    public enum ReportFooterOptions
    {
        Unknown = 0,
        NoFooter = 1,
        DisablePageFooters = NoFooter,
        PageNumber = 2,
        AutoFooter = PageNumber,
        UserDefinition = 3,
        CustomFooter = UserDefinition,
    }
}
