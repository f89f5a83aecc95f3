/*
 * Declares the message identifiers used for user alerts, the four kinds of application script, and
 * a delegate signature for events that carry an ActionItemCollEventArgs. QualMessage members are
 * numbered implicitly, except where an explicit value resets the count. A few members carry a
 * MessageType attribute that tags them with a UserMessageType. QualScripts gives each of its
 * values 0 to 3 several alias names that share that value.
 */
using System;

using Agilent.MassSpectrometry.BaseDataAccess;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region QualMessage
    /// <summary>
    /// Message types for user alerts
    /// </summary>
    public enum QualMessage
    {
        /// <summary>
        /// The first member is pinned to 0 and each untagged member after it takes the previous
        /// value plus one. Inserting or removing a member in the middle therefore renumbers every
        /// later member up to the next explicit value. Any integer form of these values that is
        /// stored or compared would then point at a different message.
        /// </summary>
        CantDeleteNothingSelected = 0,
        CantDeleteApplicationDefinedNode_0,
        /// <summary>
        /// An attribute applies only to the single member directly after it. Here that is
        /// CantDelete_0_HasChildNodes, which gets UserMessageType.Information, while its neighbours
        /// carry no attribute.
        /// </summary>
        [MessageType(UserMessageType.Information)]
        CantDelete_0_HasChildNodes,
        SelectSpectrumForChargeStateAssignment,
        AlreadyInSubtractSpectrumMode,
        SelectSpectraForSubtractModeInitiation,
        MultipleSelectionNotAllowedInSubtractMode,
        SelectSpectrumToSubtract,

        NoViewSpectrumToCopy,
        NoChromatogramsSelected,

        AnalysisNotOpened,
        AnalysisWithMSMSDataNotOpen,

        [MessageType(UserMessageType.Information)]
        CantOpenResultsOf_0_FollowingErrorOccured_1,
        [MessageType(UserMessageType.Information)]
        CantOpenMethodOf_0_FollowingErrorOccured_1,
        [MessageType(UserMessageType.Information)]
        CantAssignBackGroundSpectraFor_0_MoreThanOneSpectraSelected,

        NoSpectrumSelectedSelectSingleSpectrum,
        [MessageType(UserMessageType.Information)]
        OpenFile_0_FailedWithError_1,

        CantOverWriteMethod_0,

        NothingSelectedToChangeCheckMark,
        NoSpectraSelectedSelectOneOrMoreSpectra,

        CantAssignColorToSelection,
        CompoundChromatogramsCannotbeModified,

        NoProfileSpectraSelected,
        BackgroundSpectrumNotSetForAnalyses_0,

        ResultFileFormatOf_0_NotSupported,

        AnalysisWithProfileDataNotOpen,
        NoAnalysisNodesSelected,


        Analysis_0_IsAlreadyOpen,

        AlreadyInAddSpectrumMode,
        SelectSpectraForAddModeInitiation,
        MSStorageModeOf_0_DoesNotMatch_1,
        SelectSpectrumToAdd,

        CommandCanceled,

        Analysis_0_of_1_2,//for long running reports
        OperationComplete,//for long running reports
        OperationStarting,//for long running reports
        DeletingPreviousResults,//For FindCompounds
        ExecutingFindCompounds,//For FindCompounds
        PreparingResults,//For FindCompounds

        [MessageType(UserMessageType.Information)]
        ScriptHasFollowingErrors,
        NoChromatogramsAvailable,

        NoCompoundChromSelected,
        NoPeaksSelected,

        SelectOnlyOnePlotToAnchor,
        AnalysisWithDataDependentMSMSNotOpen,

        OneOrMoreSpectraWereNotRecalibrated,
        ClearCalibrationOfAnalysis_0_FailedWith_1,
        SaveCalibrationOfAnalysis_0_FailedWith_1,
        NoMoreThat_0_BackgroundsAllowedForAnalysis_1,
        MSMSSpectrum_0_cantbeBackgroundSpectrum,
        MoreThanOnePositiveProfileSpectraForAnalysis_0,
        MoreThanOnePositivePeakSpectraForAnalysis_0,
        MoreThanOneNegativeProfileSpectraForAnalysis_0,
        MoreThanOneNegativePeakSpectraForAnalysis_0,

        OnlyTOFSpectraCanbeRecalibrated,
        OnlyMSorUVChromsCanbeUsedToExctractSpectra,
        Adding_0_of_1_foundCompounds,
        SelectedPlotsDoNotHavePeakLists,
        /// <summary>
        /// Although the trailing comment marks this member obsolete, it still occupies value 58.
        /// Deleting it would move NoBackgroundSpectrumForPeakSpectrumExtract_0 from 59 to 58 and
        /// shift every member up to AllHighlightedChromatogramsAreManufactured down by one.
        /// </summary>
        NoPeakSpectraAvailable,//deemed as obsolete now
        NoBackgroundSpectrumForPeakSpectrumExtract_0,

        NormalizingToLargestWithinAll_0_Chromatograms,
        NormalizingToLargestWithinAll_0_Spectra,
        NormalizingToLargestInEachOf_0_Chromatograms,
        NormalizingToLargestInEachOf_0_Spectra,
        UnNormalizing_0_Chromatograms,
        UnNormalizing_0_Spectra,
        SpectrumExtractionRangesNotSpecified,


        LoadingResults,
        NothingToUndo,
        NothingToRedo,
        MethodPset_0_Changed,

        NoFilesHaveUserCalibration,
        Extracting_0,
        SelectedPlotsHaveNoDataPoints,
        NeedNonEmptyMassRangeForEIC,
        AllHighlightedChromatogramsAreManufactured,
        /// <summary>
        /// Implicit counting reaches 75 at AllHighlightedChromatogramsAreManufactured, so this
        /// explicit 78 leaves 76 and 77 with no member. Counting restarts here, so Saving_0 is 79
        /// and later members continue from there.
        /// </summary>
        NotEnoughMemoryAvailable = 78,
        Saving_0,

        Loading_0,
        WritingToDisk,
        UpdatingDeviceDelaysOf_0,
        ReadingResults,
        Integrating_0,
        ExtractingPeakSpectra,  //GetOrAreaOrPeaks
        ExtractingPeakSpectraForChorm_0_1_of_2,
        NoDeconvolutionLicense,
        AddSubtractSpectrumErrorDetails,
        SpectraAlreadyDeconvoluted,

        NoAnchored_0_found,
        NoCompoundsFoundInFiles_0,
        NoCompoundsFoundInRange_0_inFiles_1,
        PSet_0_IsInvalid,
        MFECanNotReExtractDataFor_0,
        NoCpdSpectraFoundForMFG_0,
        Prefix_0,
        NoCompoundsSelected,

        Prefix_0_Message_1,
        ExtractingMissingData,
        NotAllowedOnCompoundSpectra,
        SelectOnlyOneSpectrum,
        SelectOneOrMoreMZ,
        Deconvoluting_0_of_1_spectra_3,
        OperationProgressing,//For console
        CantExtractChromFromDeconvSpectra,
        SelectUVChromatograms,
        UVDataNotPresentInOpenedAnalysis,
        DeconvolutionDidNotFindAnyCpds_0,
        CpdDBSerachfailedForCpds_0,
        ExtractingSpectra,
        NoCpd_0_InfoToExtractSpectra,
        MFG_Not_AllowedOnDeconvolutedCompounds,

        AcqMethodIsNotPartOfCurrentDAMethod,

        OnlyAlllowedOnMSScpectrum,
        SpectrumExctractionDataFormat_0_DoesNotMatchStoredDataFormat_1_OfFile_2,
        SavingFile_0_FailedWithError_1,
        MFG_Failed_MissingInfo,

        NothingSpecifiedToMatch,

        ChromExctractionDataFormat_0_DoesNotMatchStoredDataFormat_1_OfFile_2,
        SpectrumExtractDataFormat_0_ChromExctractionDataFormat_1_DoesNotMatchStoredDataFormat_2_OfFile_3,
        NoAnalysisOpen,
        CalculatingSamplePurity,
        NoAnalysisHasCompound,
        MaxEntRequiresProfileSpectra,
        NoChromPeakSelected,
        ErrorReadingSampleInfoXML_0,
        NoSequenceInfoInSampleInfoXML_0,

        MSG_Non_Integrateable_Chromatogram_Cannot_Cycle_Summed,
        MSG_Non_Integrateable_Chromatogram,

        NO_UVChromatogram_0, //= 130
        Infusion_Cpd_Not_Qualified_For_Correlate_0,
        All_Cpds_From_Infusion_0,
        Integrate_Deconvolute_Require_Profile_Data_0,
        Operation_Requires_MS_Scan_Data,
        Deconvolute_Require_Profile_Data_0, // = 135   

        LMFERequiresBioconfirmInstallation,
        MaxEnt_Invalid_MZ_Range,
        PeakSPectrumExtract_NOT_SUPPORTED,
        BackGroundMSSpectrumWithGivenPolarity_NOT_SUPPORTED_0,
        PeakDetectedRequired,

        NIST_Not_Installed,
        No_Datafile_Acquiring,
        Integrator_Error,
        Integrator_No_Peak_found,
        LibrarySearch_require_ChromDeconv_cpds,
        LibraryPathNotSpecified,
        NoCompoundsForCorrelation,
        NoQualifiedCpdsForCorrelation,  // =  148  
        NoQualifiedCpdsForDBSearch,
        NoQualifiedCpdsForMFG,
        NoQualifiedCpdsForLibSearch,
        CombiningResultsFor_0,
        /// <summary>
        /// CombiningResultsFor_0 ends the implicit run at 152, so pinning this member to 162 leaves
        /// 153 through 161 unassigned. AnnotationOrMassCaliperNotApply then counts on to 163, which
        /// agrees with its trailing note.
        /// </summary>
        OpeningCEFFile0_1_2 = 162,
        AnnotationOrMassCaliperNotApply, //=163

        CannotOperateOnDiffTypeChrom,

        CompoundChromSubtractionNotSupported,
        AlreadyInSubtractDeconvolutedSpectrumMode,
        AlreadyInSubtractChromatogramMode,

        SelectSpectraForSubtractDeconvolutedSpectrumModeInitiation,
        SelectChromatogramForSubtractChromatogramModeInitiation,

        NoCompoundOrSpectrumSelected,
        NoDeconvolutedSpectrumSelected,
        File_0_NoCompareResults,
        Samplefile_0_doesnt_exist,
        Referencefile_0_doesnt_exist,
        DAmethodSavedwithCompareresults_0_doesnt_exist,
        LoadCompareResults_0_error_1,
        OpenSampleFile_0_Error_1,
        OpenReferenceFile_0_Error_1,
        LoadCompareMethod_0_Error_1,
        ExtractDifferntialCpdResults,
        NeedTwoOrMoreOpenAnalysesForQualCompare,
        ReferenceAnalysis_0_HasNoCpds,

        SampleAnalysis_0_HasNoCpds,

        No_QualifiedMS2Spectra_ToDoLibSearch_for_Cpds_0,

        MfeResultFileNotWriteable,
        MustSelectReferenceAndSampleToProceedWithCompare,
        DeleteCompareResults_0_failed_1,
        MFG_NoResult_ForSpectrum,
        No_0_chromextracted_for_analysis_1,
        No_highlighted_cpd_chromatogram,
        No_range_selected_for_manualextractcompound,
        DataFileHasNoMsData,
        AccuarateMassSrchNotAllowedOnCefImport,
        No_highlighted_resultsequence,
        No_validfile_for_export,

        Device_0_DoesNot_HaveUVSpectralData,

        IdentifyingSpectrum_0_of_1,

        UnitMassLibraryPathNotSpecified,
        SelectOnlyOneSpectrumIfClusterIsSelected,

        DatafileWithoutCpds,

        SelectTwoSpectraForDeconMirrorPlot,
        MustBeDeconMirrorPlotDataItem,
        NoSuchDataItem,
        NotQualifiedFragIonEIC,
        ErrorExtractCompoundResult,
        NotAllIonsDataFiles,
        CopyFromClipboard0_1,
        ImsImportAnalysisNotOpen,
        [MessageType(UserMessageType.Information)]
        ClipboardCopyFromFile_0_FailedWithError_1,
        ImsClipboardEmpty,
        SendToPCDLSentSpectra,
        SendToPCDLNoneSent,
        MultipleAnalysisErrors_0,

        ClipboardHasNo0,
        EditPeakNotApplicable,

        MethodFolderDoesntExist_0,

        QuantNotInstalled,
        NoIdentifiedCompoundsSelected,
        SignalNotFoundForDevice_0_1,
        TimeRangesNeededIfNoIntegration,
        UV_Extraction_Failed_0,
        [MessageType(UserMessageType.Information)]
        SelectCleanedOrHighESpectra,
        /// <summary>
        /// This is the only member tagged UserMessageType.Error. Every other attributed member in
        /// the enum uses UserMessageType.Information.
        /// </summary>
        [MessageType(UserMessageType.Error)]
        SendToPCDLWarning_0,
        SendToPCDLBasePeakAbundance_0,
        SendToPCDLNotSupportedSpectra,
        SequenceModificationsInvalid_0,

        NoIdentifiedAndQualifiedCompoundsSelected,
        NO_TICChromatogram_0,
        FragConfirmNotSupportSource,
        NoCompoundsToSendToQuant,
        /// <summary>
        /// Counting on from 163 places this last member at 231. A member appended after it would
        /// take 232 without shifting any existing value, so appending is the only way to add a
        /// member without renumbering.
        /// </summary>
        NoQualifiedCpdsToSendToQuant
    }
    #endregion

    #region QualScripts
    /// <summary>
    /// List of supported qualitative application scripts
    /// </summary>
    public enum QualScripts
    {
        /// <summary>
        /// Run on Analysis Load
        /// </summary>
        AnalysisLoadScripts = 0,
        /// <summary>
        /// Load is an alias with the same value 0 as AnalysisLoadScripts. The two compare equal,
        /// and a switch cannot carry case labels for both because the compiler rejects duplicate
        /// case values. Enum.ToString and Enum.GetName on 0 may return either name, since .NET does
        /// not specify which alias wins.
        /// </summary>
        Load = AnalysisLoadScripts,
        /// <summary>
        /// Executed on application startup (also the method's scripts run from the Scripts menu,
        /// and by the headless runner when it is given no script)
        /// </summary>
        AutomationScripts = 1,
        /// <summary>
        /// Automation, Default and RunScriptCombineNoIdentification below all equal
        /// AutomationScripts, value 1. Enum.GetValues yields one entry per named constant, so value
        /// 1 appears four times in its result. Any loop over it that should handle each script kind
        /// once must remove duplicates first.
        /// </summary>
        Automation = AutomationScripts,
        Default = AutomationScripts,
        RunScriptCombineNoIdentification = AutomationScripts,

        /// <summary>
        /// Executed via results toolbar (scripts of the script store, by id; also a script of the
        /// store clicked in the Scripts menu)
        /// </summary>
        UserSpecifiedScripts = 2,
        /// <summary>
        /// RunScriptBioConfirm and Settings both equal UserSpecifiedScripts, value 2. Parsing any
        /// of the three names gives the same value, so code cannot tell afterwards which name was
        /// used.
        /// </summary>
        RunScriptBioConfirm = UserSpecifiedScripts,
        Settings = UserSpecifiedScripts,

        /// <summary>
        /// Executed any script via DataAnalysis > Tool > Execute Script (also a script file given
        /// on the command line)
        /// </summary>
        ScriptFile = 3,
        /// <summary>
        /// Others and RunSpace both equal ScriptFile, value 3, the highest script kind. An integer
        /// outside 0 to 3 is not a defined value of this enum, and Enum.IsDefined returns false for
        /// it.
        /// </summary>
        Others = ScriptFile,
        RunSpace = ScriptFile,
    }
    #endregion



    #region UpdatedDataItemsEventHandler
    /// <summary>
    /// Delegate for the <see cref="ActionItemCollEventArgs"/> for tracking data item changes.  
    /// </summary> 
    public delegate void UpdatedDataItemsEventHandler(object sender, ActionItemCollEventArgs e);
    #endregion


}
