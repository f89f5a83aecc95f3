using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The group a data item of the tree belongs to, which the views use to classify items for
    /// display. Names callers spell two ways are one value.
    /// </summary>
    [DisplayTextResourceAssembly("Agilent.MassSpectrometry.DataAnalysis.Properties.Resources")]
    public enum ItemGroup
    {
        Null = 0, None = Null, NoGroup = Null,
        Compound, COMPOUND = Compound,
        DifferentialAnalysis, DIFFERENTIALANALYSIS = DifferentialAnalysis,
        DifferentialCompound, DIFFERENTIALCOMPOUND = DifferentialCompound,
 ANALYSIS_RESULT_EXT, AnalysesCategory, DATAFOLDER = AnalysesCategory, Analysis, AnalysisSettings, AppSettings,
 AppSettingsDocument, AutoAnnotation, BASEANALYSIS,
 BackgroundSpecItemGroup, BackgroundSubtractedAnalysis,
 BinaryCompoundChromItemGroup, BinaryMSSpecItemGroup,
 CHROM_AND_MASS_SPEC_ANALYSIS, COMPAREANALYSIS, Calculated, Calibrant,
 ChromExtractedByDifferentialAnalysis, ChromExtractedBySearchLib, ChromPeaks, ChromTIC,
 ChromUnknown, Chromatogram_Generic, Chromatograms, CombinedFormulae, CombinedIlluminated,
 CombinedMolecules, CompoundCandidateFormulaLibraryResults,
 CompoundCategory, CompoundChromatogram, CompoundExtractedCharacteristics, CompoundItemGroup,
 CompoundSearchResults, CompoundSpectra, CompoundSpectrum, CompoundsVGroupedBySpectrum,
 Cpd, DAQuantSource, DECON_MIRROR_PLOT, Data, Deconvoluted,
 DiffRefSeqAnnotation, DiffSampleSeqAnnotation, Differential, DifferentialAnalysesRoot,
 DifferentialAnalysisResult, DifferentialBaseline, DifferentialRegions,
 DifferentialStructureIdDiffCpd, DifferentialStructureIdReference, EditData, EndPointSpectra,
 FindMolecularFeaturesFilter, FindMolecularFeaturesIonSeriesFilter,
// A found compound's chromatograms and spectra are filed under Analysis; Copy Compound Chromatogram
// to Results (and Clear Spectrum Results) name that group Identification. The members after it keep their values.
 IAnalysis, Identification = Analysis, Manual = IAnalysis + 2, ManualMinedSpectrum, Manual_New, MassSpectra,
 Method, MethodCategory, MethodSettingsDocument, MsAnalysesRoot, MsCompoundResultsRoot,
 MsPeakResult, MyList, Outputs, PeakChromatogramsRoot, PrecursorMsMsChrom,
 PredictedSpectrum, ProcessingMethod, Profile, ProgramSettings, QualFXData, QualResultCategory,
 QualSource, QualitativeResultFile, QuantitativeAnalysisResult, QulitativeResult, RTAligned,
 RTAlignedReference, ReferenceSequenceMatch,
 ResultCompoundsRoot, ResultFile, ResultsRoot, Route, Row, SOURCEMETHOD,
 Sample, SampleAnalysis, SampleSequenceMatch, SavedCrawlerTables,
 SavedMobilityTables, ScaledSpectrum, ScriptFormulaItem, Sequences, SettingFormulaItem, Smoothed,
 SpectrumSearchResultDataCategory = Smoothed + 2, Subtracted, Summed,
 TargetFormulaLibraryResults, Temporary, UVSpectra, UserSpectrum = UVSpectra + 2,
 CompoundIDTable,
        // The compare viewer reads the sample's data of a differential compound (its extraction
        // files it as the sample analysis's) under this name.
        XIC = SampleAnalysis,
        // The views file the user chromatograms, user spectra and background spectra of an
        // analysis under these categories; the commands create them under these names.
        CHROMATOGRAM = BinaryCompoundChromItemGroup, User = BinaryCompoundChromItemGroup, ExtractedCharacteristics = BinaryCompoundChromItemGroup, Default = BinaryCompoundChromItemGroup, Unknown = BinaryCompoundChromItemGroup,
        Spectra = BinaryMSSpecItemGroup, SPECTRA = BinaryMSSpecItemGroup, Standard = BinaryMSSpecItemGroup, Results = BinaryMSSpecItemGroup, PeakSpectrum = BinaryMSSpecItemGroup, Spec_MS__Imported = BinaryMSSpecItemGroup,
        // Preview spectra (the TIC's spectra) are the temporary ones; the views file them with the
        // user spectra, and manual identification takes the checked ones under SpectraUnknown.
        ViewPreview = Temporary, TIC = Temporary, SpectraUnknown = Temporary,
        BACKGROUNDFOLDER = BackgroundSpecItemGroup, Background = BackgroundSpecItemGroup, BackgroundSpectrum = BackgroundSpecItemGroup, BackGroundSpectrum = BackgroundSpecItemGroup, BackgroundSpectra = BackgroundSpecItemGroup, BackgroundSubtraction = BackgroundSpecItemGroup, UserData = BackgroundSpecItemGroup,
        // Found and imported compounds go under the analysis's compounds category.
        Compounds = CompoundCategory, FoundPeaks = CompoundCategory,
        // The deconvolution mirror plot and its spectra: its creator, invert, difference and offset
        // commands name the group four ways.
        MirrorPlot = DECON_MIRROR_PLOT, Plot = DECON_MIRROR_PLOT, ResultPortfolio = DECON_MIRROR_PLOT,
        // Deconvoluted spectra are the results the mirror plot takes and deconvolution does not take again.
        Result = Deconvoluted,
        // The compare files its results' collection, the results and their compounds under these
        // (the load of saved results makes the collection as CompareResultOptions).
        DifferentialResults = DifferentialAnalysis, Comparisons = DifferentialAnalysis, CompareResultOptions = DifferentialAnalysis,
        // The captions of the views' categories in the navigator tree.
        [DisplayTextResource("ItemGroup_DataFiles")] DataFiles = AnalysesCategory,
        [DisplayTextResource("ItemGroup_UserChromatograms")] UserChromatograms = BinaryCompoundChromItemGroup,
        [DisplayTextResource("ItemGroup_UserSpectra")] UserSpectra = BinaryMSSpecItemGroup,
        [DisplayTextResource("ItemGroup_BackgroundSpectra")] BackgroundSpectraCategory = BackgroundSpecItemGroup,
        [DisplayTextResource("ItemGroup_Compounds")] CompoundsCategory = CompoundCategory,
        [DisplayTextResource("ItemGroup_SearchResults")] SearchResults = SpectrumSearchResultDataCategory,
        // Closing a file removes the compare results it takes part in, found under this name.
        DifAnalysis = DifferentialAnalysis,
        // The compare viewer reads the reference's data of a differential compound (its extraction
        // files it as the background analysis's) under TIC, and its peak lists take the two sides'
        // spectra under these names. (Last, so that each value keeps the name Mono gives it.)
        BackgroundAnalysis = Temporary, ReferencePeakSpectrumGroup = Temporary, SamplePeakSpectrumGroup = SampleAnalysis,
    }
}
