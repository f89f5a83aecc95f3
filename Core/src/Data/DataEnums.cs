using System;

// Enums of the data model. Members that callers spell several ways are members of the same value,
// except where one switch of the program names two of the spellings.
namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The algorithm (or step) that made a compound or data object.</summary>
    public enum CpdMiningAlgorithm
    {
        None = 0,
        Unspecified = None,
        Unknown,
        Manual,
        ManualCpdMining,
        ManualFindByFormula,
        ManualMsMs,
        AutoMsMs,
        AutoMsFind,
        TargetedMsMs,
        SimpleMsMs,
        FindByFormula,
        FindCompoundByFormula = FindByFormula,
        IntegratorFindByFormula,
        FindByMRM,
        FindCompoundsByMRM = FindByMRM,
        FindBySpectrum,
        FindChromPeaksBySpectrum,
        ChromPeakBased,
        MFE,
        BasicMfe,
        MFEByCpdSearch,
        MFEToDB,
        MFEToDBMSMS,
        MFEToMSMS,
        MFEwithSIR,
        MFG,
        MFGToDB,
        DBInclusionMFG,
        Formula,
        FormulaConfirm,
        GenFormulaTagRecent,
        AMDIS,
        Chromdeconv,
        SpectralDeconvolution,
        eDeconvolutionWithIntegratedSearch,
        Deconvolution,
        DeconvolutedPeakAnalysis,
        DeconIsotopicFine,
        DeconIsotopicGross,
        Decon2LS,
        Differential,
        Library,
        FiveLibraryMatches,
        DatabaseCompound,
        ExternalCompound,
        CopiedCompound,
        CreateCompoundFromChromatogram,
        CreateCompoundFromCompoundSpec,
        ImportedResults_Mass,
        ImportedResults_Name,
        IDinCEF,
        MsCompoundMining,
        AllCpdsCommonECISpectra,
        SimpleAnalyteCommonECISpectra,
        AccurateMSClusters_ByRetentionTime,
        AccurateMSGroup_ByRetentionTime,
        AccurateMass,
        TOFPeakAnalysis,
        TOFImformer,
        MP_MS,
        MP_MSMS,
        MS1,
        MSE,
        MSToMSMS,
        MSMSToMSMS,
        FindPeaksAutosummary,
        Find_By_Ion_1,
        Find_By_Ion_2,
        Find_By_Ion_3,
        Find_Compound,
        SummedTIC,
        WholeChromatogram,
        WholeSpectrum,
        BioTransformProteins,
        Protein,
        ProtId,
        PeptideAnalysisII,
        PeptideMakerDerived,
        PeptideMassHunter,
        PHOSPHO,
        Casmi,
        ChemStation,
        ChemicalBackgroundCorrection,
        DirectChem,
        ENVIRONMENTAL,
        FTNeutralLoss,
        GAVIN_IDONLY,
        GAVIN_IDREQUIRED,
        GCMassfinderByPeak,
        Hmp,
        IdBrowser,
        Infusion,
        IntelliCpd,
        IonAnalysis,
        METACYC,
        MarkerFinderCG,
        MasParticleFinder,
        MassHunter,
        MasshunterGenesis,
        MedChemWorkflow,
        MetIdbyLCMS,
        Metlin,
        Mgt,
        Molpesq,
        PcpSearch,
        PeakGrouping,
        Prelude,
        PreludePCDL,
        Prisma,
        SIR,
        SMART,
        ScreenerCG,
        SimExplorer,
        SplitRun,
        Structure,
        Suspect,
        TuneUp,
        UMANNO,
        UniqueIon,
        WATERMELON,
        ast,
        fbi,
        fit,
        mxt,
    }

    /// <summary>Kinds of data objects a compound result holds.</summary>
    public enum CpdDataObjectType
    {
        None = 0,
        NONE = None,
        Undefined = None,
        FxData,
        Compound,
        Chromatogram,
        MSChromatogram,
        MSMSChromatogram,
        MsmsChromatogram = MSMSChromatogram,
        TIC,
        EIC,
        ChromEIC,
        CHECK_ID_EIC,
        MSMSTIC,
        Compound_TIC,
        Compound_BPC,
        Compound_SIC,
        Compound_MIA,
        Compound_MIAA,
        Compound_MSResult,
        ChromatogramCpdPeaks,
        FragIonFormulaChroms,
        ReconstructedChrom,
        BYFORMULA_TIC,
        Spectrum,
        MS,
        MS1,
        MSSpectrum,
        MsSpectrum = MSSpectrum,
        MS_SPECTRUM,
        MSMS,
        MSMSSpectrum,
        MsmsSpectrum = MSMSSpectrum,
        MSMS_SPECTRUM,
        MSMSAVGOVERCE,
        MSMSEACHCE,
        AllCeMsmsSpectrum,
        AverageMsmsSpectrumPerCE,
        AccurateMassSpectrum,
        RAW_SPECTRUM,
        ID_MS_SPECTRUM,
        ID_RESULTS,
        BYFORMULA_MS_SPECTRUM,
        CHROMDECON_RESULTS,
        CHROMDECON_SPECTRUM,
        DECON_SPECTRUM,
        MSMS_DECON_SPECTRUM,
        DeconvolutedSpectralPeaks,
        SpectralPeaks,
        TOFPeakList,
        CleanSpectrum,
        CompoundSpectrum,
        CompoundCleanedSpec,
        CompoundMFESpec,
        CommonECICleanedSpec,
        CommonECICompoundSpec,
        CommonLibSearchSpec,
        MsCleanPlot,
        MsHighECorrection,
        MsMsSpecAbundAdjMerged,
        MsSpecAbundAdj,
        MsSpecAbundAdjXCor,
        MsSpectrumWhenTgtMatchScoreAny,
        ProductIonSpectraAll,
        ProductIonSpectraWhenTgtMatchScorePositiveAverage,
        ProductIonSpectraWhenTgtMatchScorePositiveNonaveraged,
        ReconstructedCompoundDataWithAssocLibSpec,
        ReconstructedRealAvgSpec,
        ReconstructedSimulatedAvgMSTSSpec,
        ReconstructedSimulatedAvgSpec,
        UnresolvedSpectrum,
        aSpecByAbund,
    }

    /// <summary>Which stored form of MS data (profile points or centroided peaks) to read.</summary>
    public enum DesiredMSStorageType
    {
        Unspecified = 0,
        Unknown = Unspecified,
        NotApplicable = Unspecified,
        NotRelevant = Unspecified,
        /// <summary>Profile points, else peaks.</summary>
        ProfileElsePeak = 1,
        ProfilePreferred = ProfileElsePeak,
        PreferProfileFormatThenPeakFormat = ProfileElsePeak,
        PreferProfileSpectra = ProfileElsePeak,
        PreferContinuumSpectra = ProfileElsePeak,
        ProfileIfPossibleElsePeak = ProfileElsePeak,
        ProfileElsePeakThenProfile = ProfileElsePeak,
        Best = ProfileElsePeak,
        /// <summary>Peaks, else profile points.</summary>
        PeakElseProfile = 2,
        PeakPreferred = PeakElseProfile,
        PreferPeakFormatThenProfileFormat = PeakElseProfile,
        PeakElsePeakThenProfile = PeakElseProfile,
        /// <summary>Profile points only.</summary>
        Profile = 3,
        ProfileOnly = Profile,
        ProfileSpectra = Profile,
        ContinuumSpectra = Profile,
        PreferProfileFormatOrNoMassSpec = Profile,
        /// <summary>Peaks only.</summary>
        Peak = 4,
        PeakOnly = Peak,
        PreferPeakFormatOrNoMassSpec = Peak,
        /// <summary>Whatever is stored.</summary>
        All = 5,
        AnyType = All,
        InMemory = 6,
        InMemoryFv = 7,
    }

    /// <summary>How data objects are scaled for display.</summary>
    public enum NormalizationModes
    {
        None = 0,
        NoNormalization = None,
        Off = None,
        Unnormalized = None,
        Unormalized = None,
        NotSet = 1,
        Undefined = NotSet,
        /// <summary>Each object's largest Y is 100.</summary>
        NormalizeIndividually = 2,
        NormalizeMaxTo100 = NormalizeIndividually,
        PlotVisible = NormalizeIndividually,
        NORMALIZED = NormalizeIndividually,
        /// <summary>The largest Y of all objects is 100.</summary>
        NormalizeToAll = 3,
        AllItemsPlotType = NormalizeToAll,
        Plot = NormalizeToAll,
        Analysis = NormalizeToAll,
        /// <summary>Each object's largest Y within the displayed (or given) X range is 100.</summary>
        NormalizeToMaxDisplayedY = 4,
        NormalizeToXYRange = NormalizeToMaxDisplayedY,
        RangeMax = NormalizeToMaxDisplayedY,
        Fixed = 5,
        AmountScale = 6,
        PeakScale = 7,
    }

    /// <summary>How the X values of a store are spaced.</summary>
    public enum XSamplingType
    {
        Arbitrary = 0,
        VaryingUnknownFrequency = Arbitrary,
        XList = Arbitrary,
        Continuous = 1,
        SULH = 2,
        SULh = 3,
        SUlH = 4,
    }

    /// <summary>Which point or peak counts as nearest to a value.</summary>
    public enum ClosestType
    {
        /// <summary>The nearest (ties to the lower).</summary>
        Closest = 0,
        X = Closest,
        MostSimilar = Closest,
        InstrumentalBestMatch = Closest,
        FirstInIncreasingOrder = Closest,
        /// <summary>The last at or below the value.</summary>
        Minimum = 1,
        SingleDirection = Minimum,
    }

    /// <summary>How a single m/z value is widened into a range.</summary>
    public enum SingleMzExpansionMode
    {
        /// <summary>Plus or minus a constant m/z width.</summary>
        Symmetric = 0,
        Absolute = Symmetric,
        ConstantMassUnit = Symmetric,
        Da_Symmetrical = Symmetric,
        Fixed = Symmetric,
        MZ = Symmetric,
        Mz = Symmetric,
        MzUnitsWidth = Symmetric,
        PLUSorMINUSdaInCenter = Symmetric,
        constant_mz = Symmetric,
        Window = Symmetric,
        MassToleranceType = Symmetric,
        /// <summary>Plus or minus parts per million of the m/z.</summary>
        PartsPerMillion = 1,
        PPM = PartsPerMillion,
        Ppm = PartsPerMillion,
        PpmWidth = PartsPerMillion,
        PpmWindow = PartsPerMillion,
        Ppm_Symmetrical = PartsPerMillion,
        PLUSorMINUSppm = PartsPerMillion,
        constant_ppm = PartsPerMillion,
        ConstantPpmUnit = PartsPerMillion,
        Relative = PartsPerMillion,
        MassToleranceMicro = PartsPerMillion,
        Linear = PartsPerMillion,
        /// <summary>Minus a low width, plus a high width.</summary>
        Asymmetric = 2,
        asymmetric = Asymmetric,
        AsymmetricMzRange = Asymmetric,
        AsymmetricMzUnits = Asymmetric,
        Da_Asymmetrical = Asymmetric,
        MzWindowAsym = Asymmetric,
        PLUSorMINUSasymeteric = Asymmetric,
        MassToleranceMilli = Asymmetric,
        DataPoints = 3,
    }

    /// <summary>Finer kinds of chromatograms.</summary>
    public enum ChromSubType
    {
        None = 0,
        Base,
        Baseline,
        EIC,
        Summation,
        AllIonQualifierIon,
        IsolatedFragment,
    }

    /// <summary>Finer kinds of spectra.</summary>
    public enum SpecSubType
    {
        None = 0,
        Summation,
        Product,
        PeakList,
        AllIonProduct,
        CompoundAllIonFragmentation,
        ElementComposition,
        GCMS_Fragment,
        IdXICSpectrum,
        MSMS_CleanedToPrec,
    }

    /// <summary>Shape of an extraction region of ion mobility data.</summary>
    public enum FrameRegionShape
    {
        None = 0,
        Rectangle = 1,
    }

    /// <summary>Kind of data source.</summary>
    public enum DataSourceType
    {
        Unknown = 0,
        AcquisitionData = 1,
    }

    /// <summary>MS stage numbers (the MSStage of MS details).</summary>
    public static class MassSpecStage
    {
        public const int MS1 = 1;
        public const int MS2 = 2;
    }

    /// <summary>How a chromatogram peak starts or ends.</summary>
    public enum StartEndFlags
    {
        PeakDetected = 0,
        PeakDetection = 1,
        DropLine = 2,
        ValleyToValley = 3,
        ForcedStart = 4,
        HorizontalBase = 5,
    }

    /// <summary>Kind of a chromatogram peak (flags).</summary>
    [Flags]
    public enum PeakFlags
    {
        None = 0,
        Baseline = 0x01,
        UnResolved = 0x02,
        Merged = 0x04,
        Skim = 0x08,
        Partial = 0x10,
        Negative = 0x20,
        Tailing = 0x40,
    }

    /// <summary>Order of the most significant peaks.</summary>
    public enum SignificantPeaks
    {
        None = 0,
        SortDescending = 1,
        positive = 2,
    }

    /// <summary>Smoothing functions.</summary>
    public enum SmoothingFunctionType
    {
        Gaussian = 0,
        MeanWindow = 1,
        Lowess = 2,
    }

    /// <summary>How an m/z uncertainty is given.</summary>
    public enum UncertaintyType
    {
        DeltaMZ = 0,
        Ppm = 1,
        Wide = 2,
    }

    /// <summary>Kind of ion observed for an MS peak.</summary>
    public enum ObservedIonType
    {
        UNKNOWN = 0,
        M,
        MH,
        MPlus,
        MMinus,
        MMinus_H,
        AllIons,
        Querried,
        SignificantObserved,
    }

    /// <summary>Sort direction of light-weight peak lists.</summary>
    public enum SortDirection
    {
        Ascending = 0,
        Descending = 1,
    }

    /// <summary>Where a peak spectrum's background comes from.</summary>
    public enum BackgroundSourceType
    {
        None = 0,
        NoBackground = None,
        NoBackgroundCorrection = None,
        /// <summary>Average of the scans before the peak start and after its end.</summary>
        Average = 1,
        CustomScanRange = 2,
        SpecificScanNumber = 3,
        /// <summary>The MS background spectra (auto MS/MS names it MS in its settings, UseMsBackground in its algorithm).</summary>
        MS = 4,
        UseMsBackground = MS,
        MSMS = 6,
    }
}
