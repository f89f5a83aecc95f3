using System;
using Agilent.MassSpectrometry.Utilities;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// These are the possible data file types that can be exported
    /// Note: the flags can be combined using as a mask to add together
    /// multiple formats to export.  e.g. ExportFormat.CompoundSummaryCsv | ExportFormat.Mgf
    /// </summary>
    [Flags]
    [DisplayTextResourceAssemblyAttribute("Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.Resources")]
    public enum ExportFormat
    {
        /// <summary>
        /// None specified
        /// </summary>        
        [DisplayTextResourceAttribute("ExportFormat_Unspecified")]
        Unspecified = 0x0000,
        ExportNone = Unspecified,

        /// <summary>
        /// Analysis source report file (.ASR)
        /// </summary>
        [DisplayTextResourceAttribute("ExportFormat_Asr")]
        Asr = 0x0001,

        /// <summary>
        /// Comma-separated values file (.CSV)
        /// </summary>
        [DisplayTextResourceAttribute("ExportFormat_CompoundSummaryCsv")]
        CompoundSummaryCsv = 0x0002,

        /// <summary>
        /// Mascot Generic File format (.MGF)
        /// </summary>
        [DisplayTextResourceAttribute("ExportFormat_Mgf")]
        Mgf = 0x0004,

        /// <summary>
        /// Generic file format (.MZDATA)
        /// </summary>
        [DisplayTextResourceAttribute("ExportFormat_MzData")]
        MzData = 0x0008,

        /// <summary>
        /// Compound File Exchange format (.CEF)
        /// </summary>
        [DisplayTextResourceAttribute("ExportFormat_CompoundExchange")]
        CompoundExchange = 0x0010,

        /// <summary>
        /// mzMine Inclusion List format (.csv)
        /// </summary>
        [DisplayTextResourceAttribute("ExportFormat_ExportInclusionList")]
        ExportInclusionList = 0x0020,

        // The spellings of the export manager (003).
        AnalysisResults = Asr,
        MzCef = CompoundExchange,
        CompoundsCsv = CompoundSummaryCsv,
        MascotGeneric = Mgf,

        // The names the logic's export command (026) uses: the compound exchange file, and the
        // compound summary for its text, spreadsheet and report exports (a CSV file opens in
        // either; the XML report is the compound exchange file).
        CEF = CompoundExchange,
        CSV = CompoundSummaryCsv,
        TXT = CompoundSummaryCsv,
        Excel = CompoundSummaryCsv,
        BmReportXML = CompoundExchange
    }

    /// <summary>
    /// These are the possible inclusion list formats
    /// </summary>
    [Flags]
    [DisplayTextResourceAssemblyAttribute("Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.Resources")]
    public enum ExportInclusionListFormat
    {
        /// <summary>
        /// AutoMsMsPreferred is 0, so it is the value whenever no other flag is set, and a bit test
        /// cannot detect it.
        /// </summary>
        [DisplayTextResourceAttribute("ExportInclusionListFormat_AutoMsMsPreferred")]
        AutoMsMsPreferred = 0x0000,

        [DisplayTextResourceAttribute("ExportInclusionListFormat_AutoMsMsExclusion")]
        AutoMsMsExclusion = 0x0001,

        [DisplayTextResourceAttribute("ExportInclusionListFormat_TargetedMsMsInclusion")]
        TargetedMsMsInclusion = 0x0002
    }
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// In combine PCDL results, compound bits from a PCDL search result of another file can be colored according to the file,
    /// or whether its the first file being cycled, the second etc. Specify which type of coloring is required.
    /// </summary>
    public enum AppColorMode
    {
        /// <summary>
        /// Each different analysis file gets a different color for matching formula(s)
        /// </summary>
        ColorByAnalysis,

        /// <summary>
        /// Different analysis file compound bits are colored according to the which instance of the file - 1st instance, 2nd instance etc.
        /// </summary>
        CycleColors,

        /// <summary>
        /// Plot index color mode. It allows each plot to be a different color. The analysis will depend on mass hunter config file selection.
        /// </summary>
        CycleByPlot,

        // The names the logic and the main window use for these modes.
        Datafile = ColorByAnalysis,
        Analysis = ColorByAnalysis,
        ByAnalysis = ColorByAnalysis,
        File = ColorByAnalysis,
        None = CycleColors,
        ByCycle = CycleColors,
        Compounds = CycleByPlot,
        Bio = CycleByPlot,
        COMBI = CycleByPlot,
        Mixed = CycleByPlot,

        /// <summary>
        /// Colour schemes of the plot background the main window offers.
        /// </summary>
        White,
        Gold,
        WhiteOnBlack,
        BlackBackground = WhiteOnBlack
    }

    /// <summary>
    /// Mode of the application lets the user decide if normal or other types of subtraction is required.
    /// </summary>
    public enum AppMode
    {
        /// <summary>
        /// Normal 
        /// </summary>
        Default, 
        Report = Default,
        Standard = Default,
        NormalAnalysis = Default,

        /// <summary>
        /// Subtract normal non-deconvoluted spectrum from one spectrum to another, used by spectral data subtraction.
        /// </summary>
        SubtractSpectrumMode,
        Subtract = SubtractSpectrumMode,
        SubtractSpectrum = SubtractSpectrumMode,
        SubtractAnySpectrum = SubtractSpectrumMode,
        GraphicalBackgroundForSpectrum = SubtractSpectrumMode,

        /// <summary>
        /// Add normal non-deconvoluted spectrum from one spectrum to another, used by spectral data addition.
        /// </summary>
        AddSpectrumMode,
        Add = AddSpectrumMode,
        AddSpectrum = AddSpectrumMode,
        AddAnySpectrum = AddSpectrumMode,
        GraphicalAddChromatogram = AddSpectrumMode,

        /// <summary>
        /// Subtract a chromatrogram from one chromatrogram to another, used by CPN generator
        /// </summary>
        SubtractChromatogramMode,
        SubtractBackground = SubtractChromatogramMode,
        SubtractChrom = SubtractChromatogramMode,
        SubtractAnyChromatogram = SubtractChromatogramMode,
        GraphicalBackgroundForChromatogram = SubtractChromatogramMode,
        SubtractRawData = SubtractChromatogramMode,

        /// <summary>
        /// Subtract a deconvoluted spectrum from one spectrum to another, used by CPN generator
        /// </summary>
        SubtractDeconvolutedSpectrumMode,
        SubtractDeconvolutedSpectrum = SubtractDeconvolutedSpectrumMode,
        SubtractSpectrumDecon = SubtractDeconvolutedSpectrumMode,
        SubtractAnyDeconvolutedSpectrum = SubtractDeconvolutedSpectrumMode,
        GraphicalSubtractDeconvolutedSpectrum = SubtractDeconvolutedSpectrumMode,
        MultipleSpecSubtract = SubtractDeconvolutedSpectrumMode,
    }

    /// <summary>
    /// Member order fixes the numeric values. Inserting a member renumbers every member after it.
    /// </summary>
    public enum AppNavigationMode
    {
        Default,
        NavigateByAssociation,
        NavigateByCompoundList,

        // The names the logic, the main window and the compare viewer use for these modes.
        Standard = Default,
        NAVIGATION_MODE_CHROMS_AND_SPECTRA = Default,
        Independent = Default,
        Simple = Default,
        Targeted = NavigateByAssociation,
        NAVIGATION_MODE_COMPOUNDS = NavigateByAssociation,
        Dependent = NavigateByAssociation,
        Association = NavigateByAssociation,
        Automatic = NavigateByAssociation,
        SmartView = NavigateByCompoundList,
        NAVIGATION_MODE_SAMPLE_ANALYSIS = NavigateByCompoundList,
        Details = NavigateByCompoundList,
        Compare = NavigateByCompoundList
    }

    #region AppOperations

    /// <summary>
    /// Values are implicit and sequential, so inserting or reordering members changes the numbers
    /// of all later operations.
    /// </summary>
    public enum AppOperations
    {
        /// <summary>
        /// The OpenAnalysis operation
        /// </summary>
        OpenAnalysis,

        /// <summary>
        /// The SubtractSpectrum operation
        /// </summary>
        SubtractSpectrum,

        /// <summary>
        /// The method save operation
        /// </summary>
        MethodSaveNeeded,

        /// <summary>
        /// The MethodOverwriteAllowed operation
        /// </summary>
        MethodOverwriteAllowed,

        /// <summary>
        /// The OpenMethod operation
        /// </summary>
        OpenMethod,

        /// <summary>
        /// The EditMethodParams operation
        /// </summary>
        EditMethodParams,

        /// <summary>
        /// The DeleteSelectedItems operation
        /// </summary>
        DeleteSelectedItems,

        /// <summary>
        /// The ExtractSChromatogram operation
        /// </summary>
        ExtractChromatogram,

        /// <summary>
        /// The ExtractSpectrum operation
        /// </summary>
        ExtractSpectrum,

        /// <summary>
        /// The IntegrateChromatogram operation
        /// </summary>
        IntegrateChromatogram,

        /// <summary>
        /// The IntegrateAndExtractPeakSpectra operation
        /// </summary>
        IntegrateAndExtractPeakSpectra,

        /// <summary>
        /// The SmoothChromatogram operation
        /// </summary>
        SmoothChromatogram,

        /// <summary>
        /// The SmoothMassSpectrum operation
        /// </summary>
        SmoothMassSpectrum,

        /// <summary>
        /// The CopyViewSpectrum operation
        /// </summary>
        CopyViewSpectrum,

        /// <summary>
        /// The SetBackgroundSpectrum operation
        /// </summary>
        SetBackgroundSpectrum,

        /// <summary>
        /// The SubtractBackgroundSpectrum operation
        /// </summary>
        SubtractBackgroundSpectrum,

        /// <summary>
        /// The analysis save needed operation
        /// </summary>
        AnalysisSaveNeeded,

        /// <summary>
        /// The followthrough operation
        /// </summary>
        None,

        /// <summary>
        /// The FindCompoundsManualMsMs operation
        /// </summary>
        FindCompoundsManualMsMs,

        /// <summary>
        /// The set display color operation
        /// </summary>
        SetDisplayColor,

        /// <summary>
        /// The SetCheckMarkState operation
        /// </summary>
        SetCheckMarkState,

        /// <summary>
        /// The AssignChargeState operation
        /// </summary>
        AssignChargeState,

        /// <summary>
        /// The CloseAllFiles operation
        /// </summary>
        CloseAllFiles,

        /// <summary>
        /// The FindCompoundsMassHunter operation
        /// </summary>
        FindCompoundsMassHunter,

        /// <summary>
        /// The FindPeaksInSpectra operation
        /// </summary>
        FindPeaksInSpectra,

        /// <summary>
        /// The SetAnalysisCheckMarkState operation
        /// </summary>
        SetAnalysisCheckMarkState,

        /// <summary>
        /// The AddSpectrum operation
        /// </summary>
        AddSpectrum,

        /// <summary>
        /// The ExtractAllChromatogram operation
        /// </summary>
        ExtractAllChromatograms,

        /// <summary>
        /// The ClearFindCompoundsResults operation
        /// </summary>
        ClearFindCompoundsResults,

        /// <summary>
        /// The ChangeNavigationMode operation
        /// </summary>
        ChangeNavigationMode,

        /// <summary>
        /// The ChangeMsActualsExtractionMode operation
        /// </summary>
        ChangeMsActualsExtractionMode,

        /// <summary>
        /// The ManuallyIntegrateChromatogram operation
        /// </summary>
        ManuallyIntegrateChromatogram,

        /// <summary>
        /// The SignalToNoiseChromatogram operation
        /// </summary>
        SignalToNoiseChromatogram,

        /// <summary>
        /// The SignalToNoiseSpectrum operation
        /// </summary>
        SignalToNoiseSpectrum,

        /// <summary>
        /// The CopyCompoundChromToUserChrom operation
        /// </summary>
        CopyCompoundChromToUserChrom,

        /// <summary>
        /// The ExtractChromPeakSpectra operation
        /// </summary>
        ExtractChromPeakSpectra,

        /// <summary>
        /// The ClearChromProcessingResults operation
        /// </summary>
        ClearChromProcessingResults,

        /// <summary>
        /// The ClearSpectraProcessingResults operation
        /// </summary>
        ClearSpectraProcessingResults,

        /// <summary>
        /// Anchor selected chromatogram operation
        /// </summary>
        AnchorSelectedChromatogram,

        /// <summary>
        /// Find compounds in AutoMS/MSn
        /// </summary>
        FindCompoundsAutoMsMs,

        /// <summary>
        /// Apply recalibration
        /// </summary>
        ApplyRecalibration,

        /// <summary>
        /// Apply recalibration to spectra
        /// </summary>
        SaveRecalibrationToSpectra,

        /// <summary>
        /// Write recalibration to analysis file
        /// </summary>
        SaveRecalibrationToAnalysis,

        /// <summary>
        /// Clear the recalibration results in the analysis file
        /// </summary>
        ClearRecalibrationInAnalysis,

        /// <summary>
        /// Copy selected spectra to User spectra
        /// </summary>
        CopySelectedSpectraToUserSpectra,

        /// <summary>
        /// Run the available Level 1 automation scripts
        /// </summary>
        RunAutomationScripts,

        /// <summary>
        /// Run a load-time automation scripts
        /// </summary>
        RunLoadTimeScripts,

        /// <summary>
        /// Clear the chromatogram processing results with suplementary spectra
        /// </summary>
        ClearChromProcessingResultsWithPeakSpectra,

        /// <summary>
        /// Global Find or Filter Operation
        /// </summary>
        Find,

        /// <summary>
        /// Apply specified chrom-detector delays
        /// </summary>
        ApplyDelayTimesToData,
        /// <summary>
        /// Add chromatogram definitions to method
        /// </summary>
        AddChromDefintionsToMethod,
        /// <summary>
        /// Extract select chromatograms from files
        /// </summary>
        ExtractSelectedChromFromFiles,
        /// <summary>
        /// Dconvolute protein(s) from the mz spectrum range
        /// </summary>
        ProteinDeconvolution,
        /// <summary>
        /// Anchor the selected spectrum
        /// </summary>
        AnchorSelectedSpectrum,
        /// <summary>
        /// Assign random colors.
        /// </summary>
        AssignRandomColors,
        /// <summary>
        /// Clear Anchored Chrom Data
        /// </summary>
        ClearChromAnchor,
        /// <summary>
        /// Clear Anchored Spec data
        /// </summary>
        ClearSpecAnchor,
        /// <summary>
        /// MFGenerator of spectrum
        /// </summary>
        MFGSpectrum,
        /// <summary>
        /// MFGenerator of compound
        /// </summary>
        MFGCompound,
        /// <summary>
        /// Extract Missing Compound Chromatogram Data
        /// </summary>
        ExtractMissingCpdData,
        /// <summary>
        /// Change The Selected Formula in Compounds/Spectrum
        /// </summary>
        ChangeFormulaSelection,

        /// <summary>
        /// Find Protiens From Its Mz Ions Spectra.
        /// </summary>
        FindProteinsFromMzSpectra,

        /// <summary>
        /// Find Protiens From Chromatograms
        /// </summary>
        FindProteinsFromChromatograms,

        /// <summary>
        /// Extract MS Spectra From PDA UVVisible Peak.
        /// </summary>
        ExtractMSSpectraFromUVPeak,

        /// <summary>
        /// Operation to perform database search for chemical structures for compound
        /// </summary>
        DBSearchCompound,

        /// <summary>
        /// Operation to perform database search for chemical structures for spectrum
        /// </summary>
        DBSearchSpectrum,

        /// <summary>
        /// The change database match selection operation
        /// </summary>
        ChangeDBMatchSelection,

        /// <summary>
        /// The generate mass list operation
        /// </summary>
        GenerateMassList,

        /// <summary>
        /// The find compounds by formula operation
        /// </summary>
        FindCompoundsByFormula,

        // Reporting operations
        /// <summary>
        /// Select NC_ anaylsis report
        /// </summary>
        ReportAnalysis,
        /// <summary>
        /// Select NC_ compound report
        /// </summary>
        ReportCompound,
        /// <summary>
        /// Select NC_ DA method report
        /// </summary>
        ReportDAMethod,
        /// <summary>
        /// Select NC_ Acq method report
        /// </summary>
        ReportAcqMethod,

        /// <summary>
        /// Compound Processing Algorithms
        /// </summary>
        CompoundProcessing,
        /// <summary>
        /// Clear Compound Processing Results
        /// </summary>
        ClearCpdProcessingResults,
        /// <summary>
        /// BioMatch of compound
        /// </summary>
        BioMatch,

        /// <summary>
        /// Export Report
        /// </summary>
        Export,
        /// <summary>
        /// Deconvolute on a selected spectrum
        /// </summary>
        ResolvedIsotopeDeconvolution,

        /// <summary>
        /// The Import FX data operation
        /// </summary>
        ImportFxData,
        /// <summary>
        /// Delete chromatogram peaks
        /// </summary>
        DeleteChromPeaks,

        /// <summary>
        /// Find compounds by AMDIS deconvolution
        /// </summary>
        FindCompoundsAMDISDeconv,

        /// <summary>
        /// Search Spectral Library with Spectrum
        /// </summary>
        SpectralLibSearchSpectrum,

        /// <summary>
        /// Search Spectral Library with Compound Spectra
        /// </summary>
        SpectralLibSearchCompound,

        /// <summary>
        /// Send Spectrum to NIST
        /// </summary>
        SendSpectrumToNIST,
        /// <summary>
        /// Refresh Acq data file but keep data items
        /// </summary>
        RefreshAcqDataFile,

        /// <summary>
        /// Combine Identification: Run selected compound identification algos
        /// </summary>
        RunSelectedCpdIdentificationAlgos,

        /// <summary>
        /// Convert spectrum to centroid
        /// </summary>
        ConvertToCentroid,

        /// <summary>
        /// Create a centroid subnode under a profile type spectrum
        /// </summary>
        CreateCentroidSubNode,

        /// <summary>
        /// Find compounds by MRM acquisitions
        /// </summary>
        FindCompoundsByMRM,

        /// <summary>
        /// Find compounds by Maximum Entropy
        /// </summary>
        FindCompoundsMaxEnt,

        /// <summary>
        /// Manual ID in the Manual MSMS ID dialog
        /// </summary>
        ManualID,

        /// <summary>
        /// Exports the focused report as an analysis source report.
        /// </summary>
        ExportASR,

        /// <summary>
        /// Exports the focused report as an Compound Exchange Format file .CEF.
        /// </summary>
        ExportCEF,

        /// <summary>
        /// Exports the focused report as a comma-separated value report .CSV.
        /// </summary>
        ExportCSV,

        /// <summary>
        /// Export the focused report as a Mascot generic format file .MGF.
        /// </summary>
        ExportMGF,

        /// <summary>
        /// Export the focused report as a mzdata .MZ format file .MZ.
        /// </summary>
        ExportMZ,

        /// <summary>
        /// Export the focused report as an inclusion list in .CSV format
        /// </summary>
        ExportInclusionList,

        /// <summary>
        /// The SubtractDeconvolutedSpectrumMode operation
        /// </summary>
        SubtractDeconvolutedSpectrumMode,

        /// <summary>
        /// The SubtractSRichChromatogram operation
        /// </summary>
        SubtractChromatogram,

        /// <summary>
        /// Extract Missing Compound Chromatogram Data
        /// </summary>
        ExtractMissingCpdChromatogramData,

        /// <summary>
        /// Extract Missing Compound Spectrum Data
        /// </summary>
        ExtractMissingCpdSpectrumData,

        /// <summary>
        /// Create a manual compound from the selected deconvoluted spectrum
        /// </summary>
        CreateManualCpdFromDeconvolutedSpectrum,

        /// <summary>
        /// Compare Analysis Files
        /// </summary>
        CompareAnalysis,
        
        /// <summary>
        /// Save Analysis Compare Results
        /// </summary>
        SaveCompareResults,

        /// <summary>
        /// Save Analysis Compare Results
        /// </summary>
        LoadCompareResults,
        /// <summary>
        /// Manual Add Highest Isotope Peak
        /// </summary>
        ManualAddHighestPeak,

        /// <summary>
        /// Manual Add Highest Isotope Peak
        /// </summary>
        ManualAddAverageMass,

        /// <summary>
        /// Refresh Coverage Map Calculation and Plot
        /// </summary>
        RefreshCoverageMap,

        /// <summary>
        /// Operation to manually find a compound by formula (FbF).
        /// </summary>
        ManualFbFCpd,

        /// <summary>
        /// The ExtractAllNonMSChromatogram operation
        /// </summary>
        ExtractAllNonMSChromatogram,
        /// <summary>
        /// The ExtractAllInstrumentCurves operation
        /// </summary>
        ExtractAllInstrumentCurves,
        /// <summary>
        /// Find compounds using integration
        /// </summary>
        FindCompoundsByIntegration,
        /// <summary>
        /// Create a compound from the current selected spectra
        /// </summary>
        CreateCompoundfromSpectra,

        /// <summary>
        /// Send to PCDL
        /// </summary>
        SendToPCDL,

        // The names the logic (026), the main window (021) and the result tables (010) use for
        // these operations.
        APPLY_DELAY_TIMES_TO_DATA = ApplyDelayTimesToData,
        CONVERT_TO_CENTROID = ConvertToCentroid,
        CREATE_CENTROID_SUBNODE = CreateCentroidSubNode,
        ExportCef = ExportCEF,
        FINDPEAKSINSPECTRA = FindPeaksInSpectra,

        // Operations of the logic's apply command, exports, compound finding and the main window's
        // menus, numbered from 1000 so that none shares the value of another.
        ASSIGNSPECCHARGESTATE = 1000, BIOCONFIRM, BestHitSummaryReport, Bioconfirm,
        CHEMSTATION_COMPOUNDS, CHEMSTATION_SPECTRUM, COMPLETE_QUAL_REPORT,
        COMPLETE_QUAL_REPORTAPPEND, COMPOUNDWORKFLOWAPPLY, COMPOUND_REPORT, COMPOUND_REPORTAPPEND,
        Cel, CheckCalibration, CheckMassCalibration, CompareChromatograms, CompareSpectra,
        CorrelateChromatograms, CorrelateSpectra, DB_SEARCH_CHEMICALS, DB_SEARCH_PEPTIDES,
        DECONVOLUTE_PROTEINS, DifferenceAnalysis, EXPORTR, EXPORTSPEC_BSML, EXPORTSPEC_HTML,
        EXPORTSPEC_SDF, EXPORTSPEC_SVG, EXPORTSPEC_UIML, EXPORTSPEC_WITH_THRESHOLD, EXTRACTCHROM,
        EXTRACTSPEC_FROM_UVPEAKS, EXTRACT_PEAKSPEC_ACROSSCHROM, ExportBmReport, ExportExcel,
        ExportMzData, ExportReportTxt, ExtractAllCurves, ExtractAllSignals, ExtractChrom,
        ExtractCompound, ExtractCompoundByIntegration, ExtractCompoundsAutoMSMS,
        ExtractCompoundsByAMDISDeconv, ExtractCompoundsByDeconvolution, ExtractCompoundsByFormula,
        ExtractCompoundsManualMSMS, ExtractCompoundsMassHunterMSMS, ExtractMSMS, FINDCMPD,
        FINDCMPDEXT, FINDCMPD_FBF, FIND_FEATURES,
        FindByIonFormula, FindCompounds,
        FindCpdsByCompoundWorkflow, FindCpdsByDeconvolution, FindCpdsByDifferential,
        FindCpdsByFindMF, FindCpdsByFindPeaksAutosummary, FindCpdsByMetlin, FindCpdsByMolculePesq,
        FindCpdsByPrisma, FindMetaboliteByCompoundCorrelation, FormulaCalculator,
        GenerateFragmentationReport, IMPORT_FX_DATA_FILE,
        INTEGRATECH, INTEGRATESPEC, Integrate, IntegrateSecondary, IonCorrelation,
        LAUNCH_NIST, LibraryReport, ListMasses, ListPeaks, ManualCompoundAverageMass,
        ManualCompoundMaxIntensity, ManualCpdbyMassRange, ManualCpdbyPeak,
        ManualFbFCompoundExtraction, MethodReport,
        MultiExtractSpectrum, NORMALIZEDINTEGRATECHPEACKS, PROTEINFINDER_CHROM,
        PROTEINFINDER_SPEC, ProtIdCombineIDResults, Quan, Quantify, REFRESH_ACQ_OUTPUT_FILES,
        RESOLVE_ISO_DECON, RUNANALYSISVBSCRIPTS, RUNAUTOMATIONVBSCRIPTS, ReportCompoundDetails,
        SCRIPTINGAPP_RUNLIB, SMOOTHCHROM, SMOOTHSPEC, SN_CHROM, SN_SPEC,
        SPECTRAL_LIBRARY_SEARCH_CHEMICAL, SPECTRAL_LIBRARY_SEARCH_SPECTRUM, SubtractBackground,
        SubtractChromatograms, SubtractSpectra, UNIVARIATEBATCHSTATS, UNIVARIATE_FEATURE_FINDING,
        UNKNOWNFINDER, WAVELETAREACALIBFITCH,

        // The names the main window's find compounds menu gives the find compounds operations
        // (the Mass Hunter items keep NoOperation).
        MsMsManual = ExtractCompoundsManualMSMS,
        NoOperation = ExtractCompoundsMassHunterMSMS,
        Automated = ExtractCompoundsAutoMSMS,
        FormulaManual = ExtractCompoundsByFormula,
        FormulaExtractedManual = ExtractCompoundsByFormula,
        LcChromDeconv = ExtractCompoundsByAMDISDeconv,
        MaxEntropy = ExtractCompoundsByDeconvolution,
        MrmFramework = ExtractCompound,
        Integrator = ExtractCompoundByIntegration,
        // The names the main window's Run of a find compounds method section gives them.
        FindByMolecularFeature = ExtractCompoundsMassHunterMSMS,
        FindByAutoMsMs = ExtractCompoundsAutoMSMS,
        FindByTargetedMsMs = ExtractCompoundsManualMSMS,
        FindByFormula = ExtractCompoundsByFormula,
        FindByIntegration = ExtractCompoundByIntegration,
    }

    #endregion
}

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{

    /// <summary>
    /// Event handler type used for application progress events
    /// </summary>
    /// <param name="sender">Object invoking the event</param>
    /// <param name="args">Application progress event parameters</param>
    public delegate void AppProgressEventHandler(object sender, AppProgressEventArgs args);

    /// <summary>
    /// This bitwise enum is used to tell the compare compound data utility function what kind of comparison you want to make.
    /// You can use these in certain combinations. Not all combinations are valid nor available.
    /// </summary>
    [Serializable]
    [Flags]
    public enum CompareOptions
    {
        /// <summary>
        /// If present, the comparison is done on whether something "exactly" equals something else.
        /// If compare is not single-valued (not generic), this option is ignored.
        /// </summary>
        Equal = 1,

        /// <summary>
        /// Allowed with the 'Equal' flag. If present, the result of the comparison is negated. 
        /// Also allowed with the 'GreaterThan', 'LessThan' and 'Substring' flags.
        /// Negates whatever comparison those flags were doing.
        /// </summary>
        Not = 2,

        /// <summary>
        /// If present, the comparison is done on whether something so something else, using greater than.
        /// If compare is not single-valued (not generic), or if the 'LessThan' or 'Substring' flags are also present, this option is ignored.
        /// </summary>
        GreaterThan = 4,

        /// <summary>
        /// If present, the comparison is done on whether something so something else, using less than.
        /// If compare is not single-valued (not generic), or if the 'GreaterThan' or 'SubString' flags are also present, this option is ignored.
        /// </summary>
        LessThan = 8,

        /// <summary>
        /// If present, the comparison is done on whether something contains something else. What different types mean for 'contains' may vary, so check in the code.
        /// If compare is not single-valued (not generic), or if the 'GreaterThan' or 'LessThan' flags are also present, this option is ignored.
        /// </summary>
        Substring = 16,

        /// <summary>
        /// The condition is one of a group joined by "or" (the group is joined to the other
        /// conditions by "and").
        /// </summary>
        Or = 32,

        // The names callers use for these comparisons.
        EqualTo = Equal,
        IsEqual = Equal,
        EQ = Equal,
        Eq = Equal,
        EQUALS = Equal,
        equals = Equal,
        Equals = Equal,
        OpEquals = Equal,
        CompareEqual = Equal,
        EqualCaseSensitive = Equal,
        Matches = Equal,
        CompareBitwiseAnd = Equal,
        NotEqual = Not | Equal,
        NotEquals = Not | Equal,
        NotEqualTo = Not | Equal,
        IsNotEqual = Not | Equal,
        Inequal = Not | Equal,
        NOT_EQUALS = Not | Equal,
        notequals = Not | Equal,
        OpNotEquals = Not | Equal,
        NotEqualCaseSensitive = Not | Equal,
        Contains = Substring,
        OrEqual = Or | Equal
    }
    
    /// <summary>
    /// Used to specify which attribute instance needs to be accesed from the data-items. 
    /// </summary>
    public enum DataItemXMLAttrs
    {
        /// <summary>A unique identifier that identifies the data-item.</summary>
        DI_ATTR_ID,

        /// <summary>indicates whether a data-item is leaf node/parent.</summary>
        DI_ATTR_IS_LEAF,

        /// <summary>Indicates whether data-item is highlighted or not.</summary>
        DI_ATTR_IS_HIGHLIGHTED,

        /// <summary>indicates the data-item belongs to which group.</summary>
        DI_ATTR_GROUP,

        /// <summary>Indicates the type of the data-item, plot/algorithm etc.</summary>
        DI_ATTR_TYPE,

        /// <summary>Indicates whether data-item is exhibited or not.</summary>
        DI_ATTR_IS_EXHIBIT_ON,

        /// <summary>A unique id identifying the data-source.</summary>
        DI_ATTR_DATA_SOURCE_ID,

        /// <summary>Indicates whether save needed or not.</summary>
        DI_ATTR_SAVE_NEEDED,

        /// <summary>Indicates whether a mass spectrum is profile or not.</summary>
        DI_ATTR_PROFILE_MASS_SPECTRUM,

        /// <summary>DataItem's Usage Keys that identify what type of information the data item represents.</summary>
        DI_ATTR_USAGE_KEYS,

        /// <summary>Indicates the DataItem's Report Check Mark State.  To be included in reports, this must be Included or Selected.</summary>
        DI_ATTR_CHECK_MARK_STATE,

        /// <summary>Contains the Item number of the item where the data item originated.  For example, if a Compound was discovered from an analysis named "RWPHEN_04_2220306.d", the source item id would be the itemID associated with the analysis in the AcqMethod>analysis>Sample>SampleSetEntry table where DataFilename = "RWPHEN_04_2220306.d".</summary>
        DI_ATTR_SOURCE_ITEM_ID,

        /// <summary>
        /// Sub-identifier paired with DI_ATTR_SOURCE_ITEM_ID.
        /// </summary>
        DI_ATTR_SOURCE_SUB_ID,

        /// <summary>Indicates whether the Chromatogram plot has highlighted peaks or not.</summary>
        DI_ATTR_PEAKS_HIGHLIGHTED,

        /// <summary>
        /// Path of the analysis file the data item belongs to.
        /// </summary>
        DI_ATTR_ANALYSIS_PATH,

        /// <summary>
        /// Whether the plot is anchored.
        /// </summary>
        DI_ATTR_PLOT_ANCHORED,

        /// <summary>Custom FindCompounds Results</summary>
        DI_ATTR_FindCompoundsResult,

        /// <summary>
        /// Member names here are used as XML attribute names, so they cannot be renamed freely.
        /// </summary>
        TOFSpectrum,

        /// <summary>
        /// Member names here are used as XML attribute names, so they cannot be renamed freely.
        /// </summary>
        MSData,

        /// <summary>Indicates whether the Data-Item is Valid to Process and/or Save.</summary>
        ValidationStatus,

        /// <summary>The unique ID of the Source CompoundGroup associated with the DataItem</summary>
        CpdGroupId,

        /// <summary>
        /// Member names here are used as XML attribute names, so they cannot be renamed freely.
        /// </summary>
        EmptyPlot,

        /// <summary>
        /// Member names here are used as XML attribute names, so they cannot be renamed freely.
        /// </summary>
        ManufacturedPlot,

        /// <summary>The type of spectra for the plot.</summary>
        SpecType,

        /// <summary>
        /// Member names here are used as XML attribute names, so they cannot be renamed freely.
        /// </summary>
        SupportsSpectrumExtraction,
        /// <summary>
        /// Links the current data item to its parent, it is used to
        /// identify peaks in the chror/spec plots
        /// </summary>
        DI_ATTR_PARENT_ITEM_ID,

        // The names callers use for these attributes (an attribute is named by its value).
        ITEM_ID = DI_ATTR_ID,
        ItemId = DI_ATTR_ID,
        Id = DI_ATTR_ID,
        DataItemID = DI_ATTR_ID,
        ObjID = DI_ATTR_ID,
        LEAF_NODE = DI_ATTR_IS_LEAF,
        IsLeaf = DI_ATTR_IS_LEAF,
        // The delete command takes a selected item that has no child nodes (it refuses the others as having them).
        FlagStateCanBeDeleted = DI_ATTR_IS_LEAF,
        HIGHLIGHTED = DI_ATTR_IS_HIGHLIGHTED,
        ISHIGHLIGHTED = DI_ATTR_IS_HIGHLIGHTED,
        IsHighlighted = DI_ATTR_IS_HIGHLIGHTED,
        Highlighted = DI_ATTR_IS_HIGHLIGHTED,
        Highlight = DI_ATTR_IS_HIGHLIGHTED,
        ISSELECTED = DI_ATTR_IS_HIGHLIGHTED,
        IsSelected = DI_ATTR_IS_HIGHLIGHTED,
        Selected = DI_ATTR_IS_HIGHLIGHTED,
        selected = DI_ATTR_IS_HIGHLIGHTED,
        isSelected = DI_ATTR_IS_HIGHLIGHTED,
        FlagStateIsSelected = DI_ATTR_IS_HIGHLIGHTED,
        SelectionState = DI_ATTR_IS_HIGHLIGHTED,
        isLeftSelected = DI_ATTR_IS_HIGHLIGHTED,
        ATTR_ENABLED = DI_ATTR_IS_HIGHLIGHTED,
        IsEnabled = DI_ATTR_IS_HIGHLIGHTED,
        IsActive = DI_ATTR_IS_HIGHLIGHTED,
        IsInUse = DI_ATTR_IS_HIGHLIGHTED,
        ITEM_GROUP = DI_ATTR_GROUP,
        ItemGroup = DI_ATTR_GROUP,
        Group = DI_ATTR_GROUP,
        group = DI_ATTR_GROUP,
        GroupID = DI_ATTR_GROUP,
        ATTR_ITEM_GRP = DI_ATTR_GROUP,
        ItemCategory = DI_ATTR_GROUP,
        BaseItemGroup = DI_ATTR_GROUP,
        ITEM_TYPE = DI_ATTR_TYPE,
        ITEMTYPE = DI_ATTR_TYPE,
        ItemType = DI_ATTR_TYPE,
        Type = DI_ATTR_TYPE,
        itemType = DI_ATTR_TYPE,
        ATTR_ITEM_TYPE = DI_ATTR_TYPE,
        ItemTypeStr = DI_ATTR_TYPE,
        TreeItemType = DI_ATTR_TYPE,
        ObjType = DI_ATTR_TYPE,
        DataItemType = DI_ATTR_TYPE,
        SelectedType = DI_ATTR_TYPE,
        TopLevelDataItemType = DI_ATTR_TYPE,
        EXHIBIT = DI_ATTR_IS_EXHIBIT_ON,
        DisplayVisible = DI_ATTR_IS_EXHIBIT_ON,
        inViewed = DI_ATTR_IS_EXHIBIT_ON,
        DATASOURCE_ID = DI_ATTR_DATA_SOURCE_ID,
        DataSourceID = DI_ATTR_DATA_SOURCE_ID,
        DataSourceId = DI_ATTR_DATA_SOURCE_ID,
        SourceId = DI_ATTR_DATA_SOURCE_ID,
        AnalysisID = DI_ATTR_DATA_SOURCE_ID,
        analysisId = DI_ATTR_DATA_SOURCE_ID,
        DataAnalysisSourceID = DI_ATTR_DATA_SOURCE_ID,
        RootDataSourceId = DI_ATTR_DATA_SOURCE_ID,
        SAVE_NEEDED_FLAG = DI_ATTR_SAVE_NEEDED,
        IsDirty = DI_ATTR_SAVE_NEEDED,
        CommandDirty = DI_ATTR_SAVE_NEEDED,
        IS_PROFILE = DI_ATTR_PROFILE_MASS_SPECTRUM,
        IsProfile = DI_ATTR_PROFILE_MASS_SPECTRUM,
        ms = DI_ATTR_PROFILE_MASS_SPECTRUM,
        PSET_USAGE = DI_ATTR_USAGE_KEYS,
        SettingsUsageKey = DI_ATTR_USAGE_KEYS,
        Name = DI_ATTR_USAGE_KEYS,
        CHECKMARK_STATUS = DI_ATTR_CHECK_MARK_STATE,
        CheckMarkState = DI_ATTR_CHECK_MARK_STATE,
        CheckMarkStatus = DI_ATTR_CHECK_MARK_STATE,
        SOURCE_ITEM_ID = DI_ATTR_SOURCE_ITEM_ID,
        SourceItemId = DI_ATTR_SOURCE_ITEM_ID,
        SourceID = DI_ATTR_SOURCE_ITEM_ID,
        SharedID = DI_ATTR_SOURCE_ITEM_ID,
        parentSpectrumID = DI_ATTR_SOURCE_ITEM_ID,
        SOURCE_SUB_ID = DI_ATTR_SOURCE_SUB_ID,
        SubId = DI_ATTR_SOURCE_SUB_ID,
        PEAKS_HIGHLIGHTED = DI_ATTR_PEAKS_HIGHLIGHTED,
        PeaksHighlighted = DI_ATTR_PEAKS_HIGHLIGHTED,
        FILE_PATH = DI_ATTR_ANALYSIS_PATH,
        ANCHORED = DI_ATTR_PLOT_ANCHORED,
        AnchorFlag = DI_ATTR_PLOT_ANCHORED,
        FIND_COMPOUND_RESULT = DI_ATTR_FindCompoundsResult,
        ExtractedByCmpd = DI_ATTR_FindCompoundsResult,
        IS_CMPD_CHROM = DI_ATTR_FindCompoundsResult,
        FlagStateIsSecondaryResultNode = DI_ATTR_FindCompoundsResult,
        IS_CHECKED = DI_ATTR_IS_HIGHLIGHTED,
        IsChecked = DI_ATTR_IS_HIGHLIGHTED,
        Checked = DI_ATTR_IS_HIGHLIGHTED,
        VALIDATION_STATUS = ValidationStatus,
        ORICALC = ManufacturedPlot,
        IsManufactured = ManufacturedPlot,
        ATTR_ES_IS_TOF_DATA = TOFSpectrum,
        SPEC_TYPE = SpecType,
        ATTR_SPEC_TYPE = SpecType,
        SpectrumType = SpecType,
        specType = SpecType,
        NonPersistedSpecType = SpecType,
        DataAnalysisMSDType = SpecType,
        SUPPORTS_SPECTRUM_EXTRACTION = SupportsSpectrumExtraction,
        IS_SIGNAL_CHROM = SupportsSpectrumExtraction,
        Parent = DI_ATTR_PARENT_ITEM_ID,
        ParentID = DI_ATTR_PARENT_ITEM_ID,
        ParentDataItemID = DI_ATTR_PARENT_ITEM_ID,
        ParentItemId = DI_ATTR_PARENT_ITEM_ID,

        /// <summary>Attributes written for some kinds of data items only, or asked for by queries.</summary>
        DISPLAY_DEPENDENT, MS_CHROMTYPE, SPEC_ISCOMPOUND,
        HasChildren, HasSubItems, IsHidden, IsRootNode, TempItem, TemporaryItem, IsTICHint,
        BPCChrom, TargetedFeatureChrom, IsFeature,
        IsIonPolarityNegative, IsMSSimFullScan,
        PointsDataOverwritten, IsMarked,
    }

    /// <summary>
    /// Edited Item Type e.g. EIC Edit
    /// </summary>
    public enum EditedItemType
    {
        /// <summary>
        /// The kind of peak list that was edited.
        /// </summary>
        SpectrumPeakList,

        ChromatogramPeakList,

        // The names the logic (026) and the main window (021) use for the two peak tables.
        Spectrum = SpectrumPeakList,
        MsPeak = SpectrumPeakList,
        Chromatogram = ChromatogramPeakList,
        IntegrationPeak = ChromatogramPeakList,
    } // EditedItemType

    /// <summary>
    /// Export Report Handler
    /// </summary>
    public delegate void ExportReportDelegate(IAppState appState, IPSetReportCommand reportCmd, IDataItem[] dataItems);
}
