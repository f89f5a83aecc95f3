namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The user interface text strings.
    /// </summary>
    /// <remarks>
    /// This is used with the DataAnalysisBaseStrings class, for obtaining the
    /// strings back out of the resource file, in the appropriate culture.
    /// The displaytext attribute is used as a key and for reference, but it is
    /// not actually looked up in the resource file. Hence, the enumerated values
    /// and display text attribute text must match the resource string names and
    /// values in the resource file.
    /// </remarks>
    [DisplayTextResourceAssembly("Agilent.MassSpectrometry.DataAnalysis.Qualitative.Resource1")]
    public enum QualTableStrings
    {
        /// <summary>
        /// Represents the Tooltip for analysis filename
        /// </summary>
        [DisplayTextResource("QualTableStrings_Tooltip")]
        Tooltip,

        /// <summary>
        /// Represents the Analysis file name
        /// </summary>
        [DisplayTextResource("QualTableStrings_AnalysisFileName")]
        AnalysisFileName,

        /// <summary>
        /// Represents the Tooltip for Analysis file name
        /// </summary>
        [DisplayTextResource("QualTableStrings_AnalysisFileNameTooltip")]
        AnalysisFileNameTooltip,

        /// <summary>
        /// Represents the ItemID
        /// </summary>
        [DisplayTextResource("QualTableStrings_ItemID")]
        ItemID,

        /// <summary>
        /// Represents the label Data value
        /// </summary>
        [DisplayTextResource("QualTableStrings_DataValue")]
        DataValue,

        /// <summary>
        /// The display effect type.
        /// </summary>
        [DisplayTextResource("QualTableStrings_DisplayEffectType")]
        DisplayEffectType,

        /// <summary>
        /// The display name.
        /// </summary>
        [DisplayTextResource("QualTableStrings_DisplayName")]
        DisplayName,

        /// <summary>
        /// The display name tooltip.
        /// </summary>
        [DisplayTextResource("QualTableStrings_DisplayNameTooltip")]
        DisplayNameTooltip,

        /// <summary>
        /// The category.
        /// </summary>
        [DisplayTextResource("QualTableStrings_Category")]
        Category,

        /// <summary>
        /// The category tooltip.
        /// </summary>
        [DisplayTextResource("QualTableStrings_CategoryTooltip")]
        CategoryTooltip,

        /// <summary>
        /// The file name.
        /// </summary>
        [DisplayTextResource("QualTableStrings_FileName")]
        FileName,

        /// <summary>
        /// The file name tooltip.
        /// </summary>
        [DisplayTextResource("QualTableStrings_FileNameTooltip")]
        FileNameTooltip,

        /// <summary>
        /// The unit.
        /// </summary>
        [DisplayTextResource("QualTableStrings_Unit")]
        Unit,

        /// <summary>
        /// The unit tool tip.
        /// </summary>
        [DisplayTextResource("QualTableStrings_UnitTooltip")]
        UnitTooltip,

        /// <summary>
        /// The display value.
        /// </summary>
        [DisplayTextResource("QualTableStrings_DisplayValue")]
        DisplayValue,

        /// <summary>
        /// The display value tool tip.
        /// </summary>
        [DisplayTextResource("QualTableStrings_DisplayValueTooltip")]
        DisplayValueTooltip,

        /// <summary>
        /// The internal name.
        /// </summary>
        [DisplayTextResource("QualTableStrings_InternalName")]
        InternalName,

        /// <summary>
        /// The reserved.
        /// </summary>
        [DisplayTextResource("QualTableStrings_Reserved")]
        Reserved,

        /// <summary>
        /// The last error.
        /// </summary>
        [DisplayTextResource("QualTableStrings_LastError")]
        LastError,

        /// <summary>
        /// The noise.
        /// </summary>
        [DisplayTextResource("QualTableStrings_Noise")]
        Noise,

        /// <summary>
        /// The total area.
        /// </summary>
        [DisplayTextResource("QualTableStrings_TotalArea")]
        TotalArea,

        /// <summary>
        /// The visible status.
        /// </summary>
        [DisplayTextResource("QualTableStrings_VisibleStatus")]
        VisibleStatus,

        /// <summary>
        /// The analysis passes.
        /// </summary>
        [DisplayTextResource("QualTableStrings_AnalysisPasses")]
        AnalysisPasses,

        /// <summary>
        /// The filter width.
        /// </summary>
        [DisplayTextResource("QualTableStrings_FilterWidth")]
        FilterWidth,

        /// <summary>
        /// The merged count.
        /// </summary>
        [DisplayTextResource("QualTableStrings_MergedCount")]
        MergedCount,

        /// <summary>
        /// The spike count.
        /// </summary>
        [DisplayTextResource("QualTableStrings_SpikeCount")]
        SpikeCount,

        /// <summary>
        /// The baseline points.
        /// </summary>
        [DisplayTextResource("QualTableStrings_BaselinePoints")]
        BaselinePoints,

        /// <summary>
        /// The baseline offset.
        /// </summary>
        [DisplayTextResource("QualTableStrings_BaselineOffset")]
        BaselineOffset,

        /// <summary>
        /// The baseline sd.
        /// </summary>
        [DisplayTextResource("QualTableStrings_BaselineSD")]
        BaselineSD,

        /// <summary>
        /// The no header information spectra.
        /// </summary>
        [DisplayTextResource("QualTableStrings_NoHeaderInformationSpectra")]
        NoHeaderInformationSpectra,

        /// <summary>
        /// The no header information chromatogram.
        /// </summary>
        [DisplayTextResource("QualTableStrings_NoHeaderInformationChrom")]
        NoHeaderInformationChrom,

        /// <summary>
        /// The peak list header.
        /// </summary>
        [DisplayTextResource("QualTableStrings_PeakListHeader")]
        PeakListHeader,

        /// <summary>
        /// The semicolon space.
        /// </summary>
        [DisplayTextResource("QualTableStrings_SemicolanSpace")]
        SemicolanSpace,

        /// <summary>
        /// The show hide.
        /// </summary>
        [DisplayTextResource("QualTableStrings_ShowHide")]
        ShowHide,

        /// <summary>
        /// The ID.
        /// </summary>
        [DisplayTextResource("QualTableStrings_ID")]
        ID,

        /// <summary>
        /// The file ID.
        /// </summary>
        [DisplayTextResource("QualTableStrings_FileID")]
        FileID,

        /// <summary>
        /// The map by ID label.
        /// </summary>
        [DisplayTextResource("QualTableStrings_MapByID")]
        MapByID,

        /// <summary>
        /// The second map by ID label.
        /// </summary>
        [DisplayTextResource("QualTableStrings_MapByID2")]
        MapByID2,

        /// <summary>
        /// The no data.
        /// </summary>
        [DisplayTextResource("QualTableStrings_NoData")]
        NoData,

        /// <summary>
        /// The no formulas for compound.
        /// </summary>
        [DisplayTextResource("QualTableStrings_NoFormulasForCompound")]
        NoFormulasForCompound,

        /// <summary>
        /// The no library hits for compound.
        /// </summary>
        [DisplayTextResource("QualTableStrings_NoLibraryHitsForCompound")]
        NoLibraryHitsForCompound,

        /// <summary>
        /// The no library hits for spectrum.
        /// </summary>
        [DisplayTextResource("QualTableStrings_NoLibraryHitsForSpectrum")]
        NoLibraryHitsForSpectrum,

        /// <summary>
        /// The no sequence match for compounds.
        /// </summary>
        [DisplayTextResource("QualTableStrings_NoSequenceMatchForCompounds")]
        NoSequenceMatchForCompound,

        /// <summary>
        /// Column display label.
        /// </summary>
        [DisplayTextResource("QualTableStrings_ColDisplayName")]
        ColDisplayName,

        /// <summary>
        /// No ID on Compound
        /// </summary>
        [DisplayTextResource("QualTableStrings_NoIdOnCpd")]
        NoIdOnCpd
    }

    /// <summary>
    /// User interface messages.
    /// </summary>
    public enum QualUIMessages
    {
        /// <summary>
        /// Error when reading SampleInformationTable
        /// </summary>
        ErrorWhileReadingSampleInformation,
    }
}
