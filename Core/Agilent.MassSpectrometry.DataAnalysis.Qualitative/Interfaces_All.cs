using System;
using System.Collections.Generic;
using System.Drawing;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
#region Interfaces

#region IUIPluginControl interface
/// <summary>
/// IUIPluginControl provides the ability to plug custom UI controls into a host application.
/// </summary>
public interface IUIPluginControl
{
    /// <summary>
    /// IUIPluginControl host application interface.
    /// </summary>
    IAppState ApplicationManager { get; set; }

    /// <summary>
    /// Events of interest for the IUIPlugins.
    /// </summary>
    event SendCommandEventHandler SendCommandEvent;

    /// <summary>
    /// Sets the action items that apply to this UI control.
    /// </summary>
    IActionItemCollection ActionsItems { set; }

    /// <summary>
    /// Force a UI update of a control. 
    /// </summary>
    void ForceUIUpdate();

    /// <summary>
    /// For saving the layout for the plugged in control.
    /// </summary>
    string Layout { get; set; }

    /// <summary>
    /// For closing controls as needed.
    /// </summary>
    void Close();

    /// <summary>
    /// Create an image from a plotted RPT control.
    /// </summary>
    /// <param name="dataItem"> Data item being plotted.</param>
    /// <returns>List of the control image to add to the current report.</returns>
    List<IDataItem> CreatePlotImage(IDataItem dataItem);
}
#endregion IUIPlugin interface

#region IPSetQualWindowLayout interface
/// <summary>
/// IPSetQualWindowLayout contains the layout settings of the application, such as
/// what plots should be tiled, etc.
/// </summary>
public interface IPSetQualWindowLayout : IParameterSet
{
    /// <summary>
    /// True to tile overlaid chromatograms.
    /// </summary>
    bool ChromOverlaid { get; set; }

    /// <summary>
    /// Companion to ChromOverlaid; each plot family below repeats the same overlaid, autoscale and
    /// linked Y-axis trio of flags.
    /// </summary>
    bool ChromMirror { get; set; }

    /// <summary>
    /// True to autoscale on a box zoom for a chromatogram.
    /// </summary>
    bool ChromAutoscaleBoxZoom { get; set; }
    
    /// <summary>
    /// True to use a linked Y-axis for chromatograms.
    /// </summary>
    bool ChromLinkedYAxis { get; set; }

    /// <summary>
    /// True to tile overlaid MSMS spectra. 
    /// </summary>
    bool MsMsSpectraOverlaid { get; set; }

    /// <summary>
    /// True to autoscale on a box zoom for MSMS spectra.
    /// </summary>
    bool MsMsSpectraAutoscaleBoxZoom { get; set; }

    /// <summary>
    /// True to use a linked Y-axis for MSMS spectra.
    /// </summary>
    bool MsMsSpectraLinkedYAxis { get; set; }

    /// <summary>
    /// True to overlay isotope pattern on overlapped MSMS spectra.
    /// </summary>
    bool MsMsSpectraIsotopePattern { get; set; }

    /// <summary>
    /// True to tile overlaid spectra.
    /// </summary>
    bool SpectraOverlaid { get; set; }

    /// <summary>
    /// True to autoscale on a box zoom for spectra.
    /// </summary>
    bool SpectraAutoscaleBoxZoom { get; set; }

    /// <summary>
    /// True to use a linked Y-axis for spectra.
    /// </summary>
    bool SpectraLinkedYAxis { get; set; }

    /// <summary>
    /// True to overlay isotope pattern on overlapped MS spectra.
    /// </summary>
    bool SpectraIsotopePattern { get; set; }

    /// <summary>
    /// True to overlay difference spectra plots.
    /// </summary>
    bool ViewOverlaid { get; set; }

    /// <summary>
    /// True to autoscale on box zoom for the difference spectra.
    /// </summary>
    bool ViewAutoscaleBoxZoom { get; set; }

    /// <summary>
    ///  True to use a linked Y-axis for difference spectra.
    /// </summary>
    bool ViewLinkedYAxis { get; set; }

    /// <summary>
    /// UV, deconvolution and difference plots follow the same trio of layout flags as chromatograms
    /// and spectra.
    /// </summary>
    bool UVOverlaid { get; set; }

    bool UVAutoscaleBoxZoom { get; set; }

    bool UVLinkedYAxis { get; set; }

    bool DeconOverlaid { get; set; }

    bool DeconAutoscaleBoxZoom { get; set; }

    bool DeconLinkedYAxis { get; set; }

    /// <summary>
    /// Only the deconvolution mirror view has its own autoscale flag, with no overlaid or linked
    /// Y-axis partner.
    /// </summary>
    bool DeconMirrorAutoscaleBoxZoom { get; set; }

    bool DifferenceAutoscaleBoxZoom { get; set; }

    bool DifferenceLinkedYAxis { get; set; }

    /// <summary>
    /// Overall window layout
    /// </summary>
    string WindowLayout {get; set;}

    /// <summary>
    /// Indicates whether the status bar is visible.
    /// </summary>
    bool StatusBarVisible { get; set; }
    
    /// <summary>
    /// Toolbar layouts.
    /// </summary>
    string MainToolbarLayout { get; set; }
    /// <summary>
    /// Each toolbar keeps its own layout string, so a new toolbar needs a new member here and in
    /// every implementation.
    /// </summary>
    string ChromToolbarLayout { get; set; }
    string SpectraToolbarLayout { get; set; }
    string ViewToolbarLayout { get; set; }

    string UVToolbarLayout { get; set; }
    string DeconToolbarLayout { get; set; }
    string SettingsEditorToolbarLayout { get; set; }
    string TreeviewToolbarLayout { get; set; }
    string MethodExplorerToolbarLayout { get; set; }
    string RecalibrationToolbarLayout { get; set; }
    string FormulaCalculatorToolbarLayout { get; set; }
    string MassCalculatorToolbarLayout { get; set; }

    /// <summary>
    /// Table layouts.
    /// </summary>
    string IntegrationTableLayout { get; set; }

    /// <summary>
    /// Peak tables one and two keep separate layouts, show-column flags and size-column flags.
    /// </summary>
    string PeakTableOneLayout { get; set; }

    string PeakTableTwoLayout { get; set; }

    string SpectrumIdTableLayout { get; set; }

    string MSMSDetailsTableLayout { get; set; }

    string FormulaCalculatorTableLayout { get; set; }

    string MassCalculatorTableLayout { get; set; }

    string CombinedCompoundTableLayout { get; set; }

    string CompoundIdTableLayout { get; set; }

    string CompareCompoundTableLayout { get; set; }

    string SampleInfoTableLayout { get; set; }

    string MSActualsTableLayout { get; set; }

    string SequenceMatchTableLayout { get; set; }

    string DigestListTableLayout { get; set; }

    string RecalibrationTableLayout { get; set; }

    string SequenceEditorMassSubSequenceTableLayout { get; set; }

    string SequenceViewerMassSubSequenceTableLayout { get; set; }

    /// <summary>
    /// Only some tables have auto-show or auto-size flags; the sets differ, so sample information
    /// has auto-size but no auto-show.
    /// </summary>
    bool CombinedCompoundAutoShowColumns { get; set; }

    bool CompoundIdAutoShowColumns { get; set; }

    bool SpectrumIdAutoShowColumns { get; set; }

    bool IntegrationAutoShowColumns { get; set; }

    bool PeakListOneAutoShowColumns { get; set; }

    bool PeakListTwoAutoShowColumns { get; set; }

    bool CombinedCompoundAutoSizeColumns { get; set; }

    bool CompoundIdAutoSizeColumns { get; set; }

    bool SpectrumIdAutoSizeColumns { get; set; }

    bool SampleInformationAutoSizeColumns { get; set; }
    
    bool IntegrationAutoSizeColumns { get; set; }

    bool PeakListOneAutoSizeColumns { get; set; }

    bool PeakListTwoAutoSizeColumns { get; set; }

    bool MsActualsAutoSizeColumns { get; set; }

    bool MsMsFormulaDetailsAutoSizeColumns { get; set; }

    bool DigestListAutoSizeColumns { get; set; }

    /// <summary>
    /// Compound view specific layouts.
    /// </summary>
    string CpdChromWindowLayout {get; set;}

    /// <summary>
    /// Compound-view layouts are stored apart from the main window layout and are restored
    /// separately.
    /// </summary>
    string CpdMSSpectraWindowLayout {get; set;}

    string CpdMSMSSpectraWindowLayout {get; set;}

    string CpdOverAllChromWindowLayout { get; set; }

    /// <summary>
    /// Overridden to return a copy of this instance.
    /// </summary>
    new IPSetQualWindowLayout Clone();

    /// <summary>
    /// Equality comparer.
    /// </summary>
    bool Equals(IPSetQualWindowLayout other);
}
#endregion IPSetQualWindowLayout interface

#region IPSetPresentationLayerLayouts
/// <summary>
/// IPSetPresentationLayerLayouts holds the window layouts of the presentation layer.
/// </summary>
public interface IPSetPresentationLayerLayouts
{
    /// <summary>
    /// Holds the current layout as a concrete PSetQualWindowLayout rather than the interface, so
    /// implementations must use that class.
    /// </summary>
    PSetQualWindowLayout QualWindowLayout { get; set; }

    /// <summary>
    /// Kept alongside QualWindowLayout so the last layout in use can be held apart from the active
    /// one.
    /// </summary>
    PSetQualWindowLayout LastUsedQualWindowLayout { get; set; }

    PSetMBEWindowLayout MBEWindowLayout { get; set; }
}
#endregion IPSetPresentationLayerLayouts

#region IPSetPresentationLayerStates
/// <summary>
/// IPSetPresentationLayerStates holds the display states of the presentation layer.
/// </summary>
public interface IPSetPresentationLayerStates
{
    /// <summary>
    /// Each normalization mode is paired with a range collection; the two are set and read as a
    /// pair.
    /// </summary>
    PresentationNormalizationModes ChromNormalize { get; set; }
    RangeCollection ChromNormalizeRanges { get; set; }
    PresentationNormalizationModes SpectraNormalize { get; set; }
    RangeCollection SpectraNormalizeRanges { get; set; }

    /// <summary>
    /// Each plot family keeps its own mouse tool, so changing one leaves the others untouched.
    /// </summary>
    MouseTool ChromMouseTool { get; set; }
    MouseTool SpectraMouseTool { get; set; }
    MouseTool MsMsSpectraMouseTool { get; set; }
    MouseTool UVMouseTool { get; set; }
    MouseTool DifferenceMouseTool { get; set; }
    MouseTool DeconvolutionMouseTool { get; set; }

    ChromType ChromatogramType { get; set; }
    SpecType SpectrumType { get; set; }

    PresentationNormalizationModes DeconSpectraNormalize { get; set; }
    RangeCollection DeconSpectraNormalizeRanges { get; set; }

    DataView TreeviewOrganization { get; set; }
    bool LockLayout { get; set; }
    AppColorMode ColorMode { get; set; }
    AppNavigationMode NavigationMode { get; set; }
    bool ChromAnchorMode { get; set; }
    bool SpectraAnchorMode { get; set; }
    bool CompoundShowHiddenItemsMode { get; set; }
    string MethodNodeName { get; set; }
    IPSetDynamicStrings MethodNodeRunOperations { get; set; }

    /// <summary>
    /// Size, location and window state together restore the main window between sessions.
    /// </summary>
    Size ApplicationWindowSize { get; set; }
    Point ApplicationWindowLocation { get; set; }
    System.Windows.Forms.FormWindowState ApplicationWindowState { get; set; }

    NavigationType PresentationNavigationType { get; set; }
    ImageFileType LastOpenedImageType { get; set; }

    IsotopicMassAssignment SpectraCaliperMassAssignment { get; set; }
    IsotopicMassAssignment DifferenceCaliperMassAssignment { get; set; }
    IsotopicMassAssignment DeconvolutionCaliperMassAssignment { get; set; }

    /// <summary>
    /// PPM and Da tolerances are both stored for each caliper; the window type alongside them tells
    /// which one applies.
    /// </summary>
    double SpectraCaliperMassTolerancePPMValue { get; set; }
    double SpectraCaliperMassToleranceDAValue { get; set; }
    double DifferenceCaliperMassTolerancePPMValue { get; set; }
    double DifferenceCaliperMassToleranceDAValue { get; set; }
    double DeconvolutionCaliperMassTolerancePPMValue { get; set; }
    double DeconvolutionCaliperMassToleranceDAValue { get; set; }

    E_MASSWINDOWTYPE SpectraCaliperMassWindowType { get; set; }
    E_MASSWINDOWTYPE DifferenceCaliperMassWindowType { get; set; }
    E_MASSWINDOWTYPE DeconvolutionCaliperMassWindowType { get; set; }

    CaliperMeasureMode SpectraPlotCaliperMeasureMode { get; set; }
    CaliperMeasureMode DifferencePlotCaliperMeasureMode { get; set; }
    CaliperMeasureMode DeconvolutionPlotCaliperMeasureMode { get; set; }

    /// <summary>
    /// The doubled "Plot" in this name is part of the contract, so renaming it breaks implementers.
    /// </summary>
    CaliperType SpectraPlotPlotCaliperType { get; set; }
    CaliperType DifferencePlotCaliperType { get; set; }
    CaliperType DeconvolutionPlotCaliperType { get; set; }

    string LastUsedImageAnnotationFolder { get; set; }
}
#endregion IPSetPresentationLayerStates

#region IPSetPresentationLayer
/// <summary>
/// IPSetPresentationLayer
/// </summary>
public interface IPSetPresentationLayer : IParameterSet, IPSetPresentationLayerStates, IPSetPresentationLayerLayouts
{
    /// <summary>
    /// Overridden to return a copy of this instance.
    /// </summary>
    new IPSetPresentationLayer Clone();

    /// <summary>
    /// Equality comparer.
    /// </summary>
    bool Equals(IPSetPresentationLayer other);
}
#endregion IPSetPresentationLayer

#region IPSetQualFeatureConfiguration interface
/// <summary>
/// IPSetQualFeatureConfigurationcontains the application feature flags.
/// </summary>
public interface IPSetQualFeatureConfiguration : IParameterSet
{
    /// <summary>
    /// Separation, ionization, detector and MS-level flags are independent booleans; nothing here
    /// prevents several in one group being true at once.
    /// </summary>
    bool SeparationNone { get; set; }
    bool SeparationLC { get; set; }
    bool SeparationGC { get; set; }
    bool SeparationOther { get; set; }
    bool IonizationSoft { get; set; }
    bool IonizationHard { get; set; }
    bool UvData { get; set; }
    bool AdcData {get; set;}
    bool MsUnitMass { get; set; }
    bool MsAccurateMass { get; set; }
    bool MsLevel1 { get; set; }
    bool MsLevel2 { get; set; }
    /// <summary>
    /// If "true", enable the BioConfirm module.
    /// </summary>
    bool BioConfirmEnabled { get; set; }
    /// <summary>
    /// true of BioConfirm has been configured as installed.
    /// </summary>
    bool BioConfirmInstalled { get; set; }

    /// <summary>
    /// Feature flags live in a parameter set, so they are cloned and compared along with the other
    /// settings.
    /// </summary>
    bool AdvancedFeatures { get; set; }

    string WorkflowConfigurationKey { get; set; }

    bool OptimizerSupport { get; set; }

    /// <summary>
    /// Clone and Equals are redeclared with this type so callers get a typed copy and a typed
    /// comparison.
    /// </summary>
    new IPSetQualFeatureConfiguration Clone();
    bool Equals(IPSetQualFeatureConfiguration other);
    void UpdateAppFeatureConfiguration();
    /// <summary>
    /// Read-only; tells whether these flags came from a stored method.
    /// </summary>
    bool IsFromStoredMethod { get; }
}
#endregion IPSetQualFeatureConfiguration interface

#region IPSetWorkflowConfiguration interface
/// <summary>
/// IPSetWorkflowConfiguration contains the workflow configuration settings of the application.
/// </summary>
public interface IPSetWorkflowConfiguration : IParameterSet
{
    bool UseCurrentMethod { get; set; }
    bool SaveCurrentMethod { get; set; }
    bool UseCurrentLayout { get; set; }
    /// <summary>
    /// Marks whether the current method has unsaved changes when a workflow starts.
    /// </summary>
    bool IsCurrentMethodDirty { get; set; }

    new IPSetWorkflowConfiguration Clone();
    bool Equals(IPSetWorkflowConfiguration other);
}
#endregion IPSetWorkflowConfiguration interface

#region IQualCommand interface
/// <summary>
/// A command subtype.
/// </summary>
public interface IQualCommand : Agilent.MassSpectrometry.CommandModel.Model.ICommand
{
    /// <summary>
    /// Description is the text listed by the history's undo and redo description lists.
    /// </summary>
    string Description { get; set; }
    IActionItemCollection Actions { get; }
    bool RaiseEvents { get; set; }
    /// <summary>
    /// Commands returning false are left off the undo and redo stacks shown to the user.
    /// </summary>
    bool VisibleOnUndoRedoStack { get; }
    bool ExecutedAsynchronously { get; }
    bool IsIdentificationCommand { get; } 
}
#endregion IQualCommand interface

#region IQualCommandHistory interface
/// <summary>
/// Command history for the Qual system
/// </summary>
public interface IQualCommandHistory : Agilent.MassSpectrometry.CommandModel.Model.ICommandHistory
{
    /// <summary>
    /// Returns a List of descriptions for the commands on the undo stack
    /// </summary>
    List<String> GetUndoDescriptionList();

    /// <summary>
    /// Returns a List of descriptions for the commands on the redo stack
    /// </summary>
    List<String> GetRedoDescriptionList();

    /// <summary>
    /// numOfCommands gives how many commands to undo in one call; the returned actions report what
    /// changed.
    /// </summary>
    IActionItemCollection Undo(int numOfCommands);

    /// <summary>
    /// Redo mirrors Undo, stepping forward numOfCommands commands and returning the resulting
    /// actions.
    /// </summary>
    IActionItemCollection Redo(int numOfCommands);
}
#endregion IQualCommandHistory interface

#region IQualPlotControl Base interface
/// <summary>
/// IQualPlotControlBase defines the methods that are required for all
/// plotting controls in Qualitative Analysis. 
/// </summary>
public interface IQualPlotControlBase
{
    /// <summary>
    /// True when a previous zoom step exists to return to.
    /// </summary>
    bool CanUnzoomStep { get; }
    bool FillPeaksWithTrafficLightColors { get; set; }
    bool Focus();
    void ChangeZoomRangeForPane(IRange xRange, IRange yRange);
    void ChangeZoomRange(bool xrange, IDataItem dataitem);
    Font Font { get; set; }
    LinePreference LinePreference { get; set; }
    bool LinkAllAxesY { get; set; }
    /// <summary>
    /// Declared short, so values above 32767 rows cannot be assigned.
    /// </summary>
    short MaxNumRowsPerPage { get; set; }
    MouseTool MouseTool { get; set; }
    PeakLabelMode PeakLabelMode { get; set; }
    Color PeakStartEndTickMarkColor { get; set; }
    /// <summary>
    /// Only symbols whose keys appear in the list are shown.
    /// </summary>
    void SetVisibleSymbolKeys(List<String> keys);
    bool ShowGridlines { get; set; }
    bool ShowPeakLabelsForAllSeries { get; set; }
    int TopPlot { get; set; }
    bool VerticalPeakLabels { get; set; }
    void CopyPageToClipboard();
    /// <summary>
    /// The flag selects the clipboard format; the data items restrict the copy to those items.
    /// </summary>
    void CopyPageToClipboard(ClipboardDataFlag flag, IDataItem[] dataItems);
    void Invalidate();

    // Used in Plot
    PaneMode PaneMode { get; set; }
    Color SelectedPaneBorderColor { get; set; }
    /// <summary>
    /// Carries the B/Y ion peak label settings used when MSMS spectra are plotted.
    /// </summary>
    IPSetMSMSPeakLabel BYIonSettings { get; set;}
}
#endregion IQualPlotControl Base interface

#region IQualPlotControl interface
/// <summary>
/// IQualPlotControl defines the methods that are required for
/// Qual Compound displays. 
/// </summary>
public interface IQualPlotControl
{
    /// <summary>
    /// Compound and spectrum items are set separately so a display can show a compound with a
    /// chosen spectrum.
    /// </summary>
    IDataItem CompoundDataItem { get; set; }
    IDataItem SpectrumDataItem { get; set; }
    bool DisplayHighlightedHit { get; set; }
}
#endregion IQualPlotControl interface

#region IQualAppActionItem interface
/// <summary>
/// Defines a Qual Action Item.
/// </summary>
public interface IQualAppActionItem : IActionItem
{
    /// <summary>
    /// AdditionalInformation is typed as object, so handlers must cast it to whatever type the
    /// action supplies.
    /// </summary>
    QualAppAction Action { get; }
    object AdditionalInformation { get; }
}
#endregion IQualAppActionItem interface

#region IReportGenerator interface
/// <summary>
/// IReportGenerator provides the ability to plug custom report generators into a host application.
/// </summary>
public interface IReportGenerator
{
    /// <summary>
    /// Generate the Report.
    /// </summary>
    void GenerateReport(IAppState appState, IPSetReportCommand paramSet, Agilent.MassSpectrometry.DataAnalysis.IAnalysis[] selectedAnalyses);
}
#endregion IReportGenerator interface

#region ISpectrumDifferenecePlot interface
/// <summary>
/// ISpectrumDifferenecePlot exposes the spectral difference display of a difference spectrum plot.
/// </summary>
public interface ISpectrumDifferenecePlot
{
    /// <summary>
    /// Takes the target as a data item but the result and target MSMS spectra as spectra.
    /// </summary>
    void ShowSpectralDifference(IDataItem targetSpec, ISpectrum resultSpec, ISpectrum TargetMSMSSpec);
}
#endregion ISpectrumDifferenecePlot interface

#region IWorkflowItem interface

/// <summary>
/// Describes one workflow: its default method and layout files, configuration keys and menu text.
/// </summary>
public interface IWorkflowItem
{
     /// <summary>
     /// Default method file name loaded for this workflow.
     /// </summary>
     string DefaultMethodFilename { get; }

     string DefaultLayoutFilename { get; }

    /// <summary>
    /// A second default layout file name kept apart from DefaultLayoutFilename.
    /// </summary>
    string CDNDefaultLayoutFilename { get; }

    /// <summary>
    /// Key into the application configuration for this workflow's method explorer section.
    /// </summary>
    string AppConfigMethodExplorerSectionKey { get; }

    /// <summary>
    /// Key into the application configuration for this workflow's settings.
    /// </summary>
    string AppConfigWorkflowConfigKey { get; }

    /// <summary>
    /// Menu text for this workflow; WorkflowDescription and WorkflowExamples give its longer help
    /// text.
    /// </summary>
    string MenuItemDisplayName { get; }

    string WorkflowDescription { get; }

    string WorkflowExamples { get; }

    /// <summary>
    /// Tags string applied from configuration; its format is left to the implementation.
    /// </summary>
    string ConfigTags { get; }
}
#endregion IWorkflowItem interface

#endregion Interfaces

}
