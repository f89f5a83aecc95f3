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

    /// <summary>
    /// Compound window displays zoomed/expanded chromatogram view. Currently only from the Compound Details table.
    /// </summary>
    CpdDetailsNavigation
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
    AnySingleString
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
    None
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
    Task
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
    Other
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
    /// members it checks for.
    /// </summary>
    CloseAll,
    SwitchedToAnalysisCentricView,
    SwitchedToDataCentricView,
    AdjustedExtractionRanges,
    OpenedAnalysis,
    ClosedAnalysis,
    OpenedMethod,
    SavedMethod,
    ChangedNavigationMode,
    ChangedColorMode,

    ChangedAppMode,
    ChangedMethodPSet,
    ChangedChromNormalizationMode,
    ChangedSpectrumNormalizationMode,
    ChangedAnalysisColorCycle,
    ChangedAnalysisColor,
    ChangedAnalysisViewSpectraIdAdded,
    ChangedAnalysisViewSpectraIdRemoved,
    ChangedDeconSpectrumNormalizationMode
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
    GenieIntegration
}
#endregion QualFunctionality

#region DataTypes
#region Auto Mode

/// <summary>
/// Three ways of handling MS actuals: skip extraction, extract at once, or extract later.
/// </summary>
public enum MsActualsExtractionMode
{
    DoNotExtract,
    ImmediateExtract,
    DelayedExtract,
    // The names the commands and the main window use for the same three modes: off, the
    // actuals of the current spectrum at once, those at the caret as it moves.
    None = DoNotExtract,
    Off = DoNotExtract,
    CurrentSpectrumOnly = ImmediateExtract,
    Caret = DelayedExtract,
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
