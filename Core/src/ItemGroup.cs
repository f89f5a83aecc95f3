using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The group a data item of the tree belongs to, which the views use to classify items for
    /// display. Names callers spell two ways are one value.
    /// </summary>
    public enum ItemGroup
    {
        Null = 0, None = Null, NoGroup = Null,
        Compound, COMPOUND = Compound,
        DifferentialAnalysis, DIFFERENTIALANALYSIS = DifferentialAnalysis,
        DifferentialCompound, DIFFERENTIALCOMPOUND = DifferentialCompound,
        Spectra, SPECTRA = Spectra,
        BackgroundSpectrum, BackGroundSpectrum = BackgroundSpectrum,
 ANALYSIS_RESULT_EXT, AnalysesCategory, Analysis, AnalysisSettings, AppSettings,
 AppSettingsDocument, AutoAnnotation, BACKGROUNDFOLDER, BASEANALYSIS, Background,
 BackgroundAnalysis, BackgroundSpecItemGroup, BackgroundSpectra, BackgroundSubtractedAnalysis,
 BackgroundSubtraction, BinaryCompoundChromItemGroup, BinaryMSSpecItemGroup, CHROMATOGRAM,
 CHROM_AND_MASS_SPEC_ANALYSIS, COMPAREANALYSIS, Calculated, Calibrant,
 ChromExtractedByDifferentialAnalysis, ChromExtractedBySearchLib, ChromPeaks, ChromTIC,
 ChromUnknown, Chromatogram_Generic, Chromatograms, CombinedFormulae, CombinedIlluminated,
 CombinedMolecules, CompareResultOptions, Comparisons, CompoundCandidateFormulaLibraryResults,
 CompoundCategory, CompoundChromatogram, CompoundExtractedCharacteristics, CompoundItemGroup,
 CompoundSearchResults, CompoundSpectra, CompoundSpectrum, Compounds, CompoundsVGroupedBySpectrum,
 Cpd, DAQuantSource, DATAFOLDER, DECON_MIRROR_PLOT, Data, Deconvoluted, Default, DifAnalysis,
 DiffRefSeqAnnotation, DiffSampleSeqAnnotation, Differential, DifferentialAnalysesRoot,
 DifferentialAnalysisResult, DifferentialBaseline, DifferentialRegions, DifferentialResults,
 DifferentialStructureIdDiffCpd, DifferentialStructureIdReference, EditData, EndPointSpectra,
 ExtractedCharacteristics, FindMolecularFeaturesFilter, FindMolecularFeaturesIonSeriesFilter,
 FoundPeaks, IAnalysis, Identification, Manual, ManualMinedSpectrum, Manual_New, MassSpectra,
 Method, MethodCategory, MethodSettingsDocument, MirrorPlot, MsAnalysesRoot, MsCompoundResultsRoot,
 MsPeakResult, MyList, Outputs, PeakChromatogramsRoot, PeakSpectrum, Plot, PrecursorMsMsChrom,
 PredictedSpectrum, ProcessingMethod, Profile, ProgramSettings, QualFXData, QualResultCategory,
 QualSource, QualitativeResultFile, QuantitativeAnalysisResult, QulitativeResult, RTAligned,
 RTAlignedReference, ReferencePeakSpectrumGroup, ReferenceSequenceMatch, Result,
 ResultCompoundsRoot, ResultFile, ResultPortfolio, Results, ResultsRoot, Route, Row, SOURCEMETHOD,
 Sample, SampleAnalysis, SamplePeakSpectrumGroup, SampleSequenceMatch, SavedCrawlerTables,
 SavedMobilityTables, ScaledSpectrum, ScriptFormulaItem, Sequences, SettingFormulaItem, Smoothed,
 Spec_MS__Imported, SpectraUnknown, SpectrumSearchResultDataCategory, Standard, Subtracted, Summed,
 TIC, TargetFormulaLibraryResults, Temporary, UVSpectra, Unknown, User, UserData, UserSpectrum,
 ViewPreview, XIC, CompoundIDTable,
    }
}
