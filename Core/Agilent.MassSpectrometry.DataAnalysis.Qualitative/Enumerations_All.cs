using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
#region Enumerations

#region NavigationType
/// <summary>
/// Specifies the type of navigation in the compound window.
/// </summary>
public enum NavigationType
{
    /// <summary>
    /// Compound window navigates using Compound and Spectrum Ids.
    /// </summary>
    DefaultNavigation,
    ChromSpectraReview = DefaultNavigation,
    Classic = DefaultNavigation,
    Navigator = DefaultNavigation,
    Legacy = DefaultNavigation,
    Access = DefaultNavigation,

    /// <summary>
    /// Compound window displays zoomed/expanded chromatogram view. Currently only from the Compound Details table.
    /// </summary>
    CpdDetailsNavigation,
    DetailsNavigation = CpdDetailsNavigation,
    CompoundDetails = CpdDetailsNavigation,
    CompoundDetailsView = CpdDetailsNavigation,
    GraphicalView = CpdDetailsNavigation,
    InDepth = CpdDetailsNavigation,
    Dual = CpdDetailsNavigation,
    Workflow = CpdDetailsNavigation
}
#endregion NavigationType

#region PLMessage
/// <summary>
/// Expanded AgilentException message IDs for all path library messages in Qual.
/// </summary>
[Serializable]
public enum PLMessage
{
    /// <summary>
    /// Each member carries a MessageType attribute marking it as an error, so any member added here
    /// needs the attribute too.
    /// </summary>
    [MessageType(UserMessageType.Error)]
    LoadWindowLayoutFailed,
    PL0001 = LoadWindowLayoutFailed,

    [MessageType(UserMessageType.Error)]
    NoDefaultTableLayout,

    [MessageType(UserMessageType.Error)]
    MustSelectOnlyOneTofSpectrum,

    [MessageType(UserMessageType.Error)]
    CalculatorsNotSupportAutogenerateFilename,

    /// <summary>
    /// Unlike the specific members above it, this identifier names no particular failure.
    /// </summary>
    [MessageType(UserMessageType.Error)]
    AnySingleString,

    // The window's messages: a value that fails its check (the check's own message), a numeric
    // range check that fails, a quick export that fails, a range selection that does not suit
    // the command.
    [MessageType(UserMessageType.Error)]
    InvalidValueValidation,

    [MessageType(UserMessageType.Error)]
    MSG_CHECK_RESULT_NUMERIC_RANGE,

    [MessageType(UserMessageType.Error)]
    QuickExportError1,

    [MessageType(UserMessageType.Error)]
    qual_00090_QualFormInvalidRangeSelection,

    /// <summary>The window's name of the missing default table layout.</summary>
    eUnableToFindLayout = NoDefaultTableLayout,

    /// <summary>The window's name of the window layout that does not load.</summary>
    WindowLayoutLoadFailed = LoadWindowLayoutFailed
}
#endregion PLMessage

#region PresentationNormalizationModes
/// <summary>
/// Enumeration of plot normalization modes.
/// </summary>
public enum PresentationNormalizationModes
{
    /// <summary>
    /// Callers store and compare these by name and position, so appending members is less
    /// disruptive than reordering them.
    /// </summary>
    All, 
    Each,  
    EachX, 
    None,

    /// <summary>Each item scaled to its highest point in the selected ranges.</summary>
    SelectedRange,

    // The names the window's scaling menus use.
    Normalize_All_To_Highest = All,
    ScaleAll = All,
    Normalize_Each_To_Highest = Each,
    IndependentScale = Each,
    Normalize_Each_To_Highest_Within_X_Range = EachX,
    EqualScale = EachX,
    Normalize_Off = None,
    NoScaling = None
}
#endregion PresentationNormalizationModes

#region ProgressCategory
/// <summary>
/// Progress categories
/// </summary>
[Serializable]
public enum ProgressCategory
{
    /// <summary>
    /// The type is marked Serializable, so renaming or reordering members can change how stored
    /// values are read back.
    /// </summary>
    Analyses,
    Task,

    // The names callers report progress under: the work on data files, and every other task.
    Analysis = Analyses,
    AnalysisOpen = Analyses,
    SingleDataFile = Analyses,
    LoadingDataFile = Analyses,
    FileProcessed = Analyses,
    Batch = Analyses,
    Algorithm = Task,
    COARSE = Task,
    ChemStationCommandCategory = Task,
    Command = Task,
    CommandCalculateAndUpdate = Task,
    Completion = Task,
    DeclareProgress = Task,
    Default = Task,
    Execute = Task,
    Execution = Task,
    ExtractChromatogram = Task,
    Full = Task,
    Generation = Task,
    GenericCategory = Task,
    Identification = Task,
    LibraryProgress = Task,
    NonCritical = Task,
    Normal = Task,
    OperatorCommand = Task,
    PeakDetection = Task,
    PerformData = Task,
    QualAlgorithm = Task,
    QueryAndCreateNewDataItems = Task,
    Saving = Task,
    Shared = Task,
    Subcomponent = Task,
    System = Task,
    User = Task
}
#endregion ProgressCategory

#region QualDataType
/// <summary>
/// Specialized enumeration returns the data type: MS, MSMS, UV, Other or Unknown.
/// </summary>
public enum QualDataType
{
    /// <summary>
    /// Unknown is the first member, so it is the zero value a field of this type holds before
    /// assignment.
    /// </summary>
    Unknown,
    MS,
    MSMS,
    UV,
    Other,
    // A TIC of data the peak spectra can't be extracted from (the data type of no scan data).
    MsTic,

    // The names callers use for these data types.
    None = Unknown,
    Ms = MS,
    ms = MS,
    MSProfile = MS,
    TIC = MS,
    tic = MS,
    EIC_XIC = MS,
    Spectrum = MS,
    PeakSpectrum = MS,
    Msms = MSMS,
    MSMSData = MSMS,
    MSMSProfile = MSMS,
    Uv = UV,
    UVProfile = UV,
    UVChromatogram = UV
}
#endregion QualDataType

#region QualAppAction
/// <summary>
/// Qual App state actions to register for delegates and event handling.
/// </summary>
public enum QualAppAction
{
    /// <summary>
    /// Members are raised as actions for handlers registered per value; a handler acts only on the
    /// members it checks for. The names the application logic, its undo and the windows use for
    /// one action are one value.
    /// </summary>
    CloseAll,
    Clear = CloseAll,
    // The main window resets its panes (and fills the tree again) on this name.
    Invalidate = CloseAll,
    SwitchedToAnalysisCentricView,
    DataViewChanged = SwitchedToAnalysisCentricView,
    AnalsysesViewSwitch = SwitchedToAnalysisCentricView,
    ChangeActiveView = SwitchedToAnalysisCentricView,
    ChangeLayout = SwitchedToAnalysisCentricView,
    SwitchedToDataCentricView,
    DataViewReset = SwitchedToDataCentricView,
    MethodViewSwitch = SwitchedToDataCentricView,
    ChangeSelectedData = SwitchedToDataCentricView,
    ChangeLayoutDuringLoad = SwitchedToDataCentricView,
    AdjustedExtractionRanges,
    AdjustedRange = AdjustedExtractionRanges,
    MarkPeaksToIntegrate = AdjustedExtractionRanges,
    AdjustDisplayedRanges = AdjustedExtractionRanges,
    ExtractionRangesChanged = AdjustedExtractionRanges,
    OpenedAnalysis,
    ClosedAnalysis,
    OpenedMethod,
    SavedMethod,
    ChangedNavigationMode,
    ToggledNavigationModeChanged = ChangedNavigationMode,
    ChangeNavigationMode = ChangedNavigationMode,
    ChangedColorMode,
    ColorModeChanged = ChangedColorMode,
    ChangeAppColorMode = ChangedColorMode,
    ColorModeUpdate = ChangedColorMode,

    ChangedAppMode,
    ToggledAppModeChanged = ChangedAppMode,
    ChangeAppMode = ChangedAppMode,
    ChangedMethodPSet,
    ChangeParameters = ChangedMethodPSet,
    LoadNewParameterSets = ChangedMethodPSet,
    ChangeTableText = ChangedMethodPSet,
    ChangedChromNormalizationMode,
    ChromNormalizationModeChanged = ChangedChromNormalizationMode,
    ChangeNormalizationForXIC = ChangedChromNormalizationMode,
    ChangeChromNormalize = ChangedChromNormalizationMode,
    ChangedSpectrumNormalizationMode,
    SpectrumNormalizationModeChanged = ChangedSpectrumNormalizationMode,
    ChangeNormalizationForSpectra = ChangedSpectrumNormalizationMode,
    ChangeSpectraNormalize = ChangedSpectrumNormalizationMode,
    ChangedAnalysisColorCycle,
    AnalysisColorCycleChanged = ChangedAnalysisColorCycle,
    ChangeSpectraColorCycle = ChangedAnalysisColorCycle,
    ChangedAnalysisColor,
    AnalysisColorChanged = ChangedAnalysisColor,
    ChangeColor = ChangedAnalysisColor,
    ChangedAnalysisViewSpectraIdAdded,
    AnalysisViewIdAdded = ChangedAnalysisViewSpectraIdAdded,
    SpectraViewMultiple = ChangedAnalysisViewSpectraIdAdded,
    ChangedAnalysisViewSpectraIdRemoved,
    AnalysisViewIdRemoved = ChangedAnalysisViewSpectraIdRemoved,
    SpectrumRemoveFromView = ChangedAnalysisViewSpectraIdRemoved,
    ChangedDeconSpectrumNormalizationMode,
    DeconSpectrumNormalizationModeChanged = ChangedDeconSpectrumNormalizationMode,
    ChangeNormalizationForXICPeaks = ChangedDeconSpectrumNormalizationMode,

    // Actions that cannot be undone.
    CallScriptCommand,
    AddScriptElement,
    UpdateMethod,
    NormalizeFeaturesByPercentDisplayed,
    SetDefaultVisibilityForAllData,

    // Requests the windows act on.
    Reorder,
    Reorder_CurrentSelection,
    SortNameAscending,
    SortFullNameAscending,
    DisplayWizard
}
#endregion QualAppAction

#region QualFunctionality
/// <summary>
/// Exposed Qual functionality.
/// </summary>
public enum QualFunctionality
{
    ChromIntegrationSelection,
   ChromGeneralIntegration,
    ChromChemStationIntegration,
    ChromPeakFilters,
    PeakSpectrumExtract,
    SpectrumPeakFilters,
    SpectrumPeakFinder,
    ChargeStateAssignment,
    GenieIntegration,

    // The names callers use for these functions.
    IntegratorSelection = ChromIntegrationSelection,
    Integration = ChromGeneralIntegration,
    ChemStationIntegrator = ChromChemStationIntegration,
    LayeredIntegrator = GenieIntegration,
    ChromFindPeaks = ChromPeakFilters,
    PeakSpectrumExtraction = PeakSpectrumExtract,
    MsPeakFilters = SpectrumPeakFilters,
    SpectrumFindPeaks = SpectrumPeakFinder,
    PeakFinding = SpectrumPeakFinder,
    TofPeakFind = SpectrumPeakFinder,
    MolecularFormulaGeneration = SpectrumPeakFinder,
    ChargeState = ChargeStateAssignment,
    MsChargeStateDeconvolution = ChargeStateAssignment,
    Algorithm = ChargeStateAssignment
}
#endregion QualFunctionality

#region DataTypes
#region Auto Mode

/// <summary>
/// Ways of handling MS actuals: skip extraction, extract at once, extract later, or extract for
/// the current spectrum only. The names callers use for one way are one value.
/// </summary>
public enum MsActualsExtractionMode
{
    DoNotExtract,
    None = DoNotExtract,
    Off = DoNotExtract,
    ImmediateExtract,
    DelayedExtract,
    CurrentSpectrumOnly,
    Caret = CurrentSpectrumOnly
}
#endregion Auto Mode
#endregion DataTypes

#region Delegates
    /// <summary>
     /// Delegate uses to print a report.
     /// </summary>
     public delegate void PrintReportDelegate(IAppState appState, IDataItem[] dataItems);
#endregion Delegates
#endregion Enumerations
}
