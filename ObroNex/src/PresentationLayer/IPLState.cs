namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>
    /// The presentation layer's state (see <see cref="PLState"/>): the window's saved settings, its
    /// modes, the data tree nodes the menus act on, and whether each menu item can be used now.
    /// </summary>
    public interface IPLState
    {
        IPSetPresentationLayer PSetPresentationLayer { get; set; }

        /// <summary>Whether a command is being processed (the window takes no new request).</summary>
        bool MessageOutstanding { get; set; }

        /// <summary>Whether the method editor opens by itself when a method node is highlighted.</summary>
        bool AutoShowSettingsEditor { get; set; }

        bool ChemDataDictionarySaveNeeded { get; set; }

        Size ApplicationWindowSize { get; set; }

        Point ApplicationWindowLocation { get; set; }

        FormWindowState ApplicationWindowState { get; set; }

        NavigationType PresentationNavigationType { get; set; }

        DataView TreeviewOrganization { get; set; }

        DataView TreeviewOrganization_Saved { get; set; }

        bool LockLayout { get; set; }

        /// <summary>The colour mode of the application layer.</summary>
        AppColorMode ColorMode { get; }

        AppColorMode ColorMode_Saved { get; set; }

        /// <summary>The navigation mode of the application layer.</summary>
        AppNavigationMode NavigationMode { get; }

        AppNavigationMode NavigationMode_Saved { get; set; }

        /// <summary>The mode of the application layer (add or subtract spectra, ...).</summary>
        AppMode CurrentAppLogicMode { get; }

        MsActualsExtractionMode MSActualsMode { get; }

        bool CompoundShowHiddenItemsMode { get; set; }

        string MethodNodeName { get; set; }

        IPSetDynamicStrings MethodNodeRunOperations { get; set; }

        PresentationNormalizationModes ChromNormalize { get; set; }

        RangeCollection ChromNormalizeRanges { get; set; }

        PresentationNormalizationModes SpectraNormalize { get; set; }

        RangeCollection SpectraNormalizeRanges { get; set; }

        PresentationNormalizationModes DeconSpectraNormalize { get; set; }

        RangeCollection DeconSpectraNormalizeRanges { get; set; }

        MouseTool ChromMouseTool { get; set; }

        MouseTool SpectraMouseTool { get; set; }

        MouseTool MsMsSpectraMouseTool { get; set; }

        MouseTool UVMouseTool { get; set; }

        MouseTool DifferenceMouseTool { get; set; }

        MouseTool DeconvolutionMouseTool { get; set; }

        ChromType ChromatogramType { get; set; }

        SpecType SpectrumType { get; set; }

        /// <summary>Shows the wait cursor while a command is being processed.</summary>
        void UpdateCursor();

        /// <summary>Every item of the data tree, parents before children.</summary>
        IDataItem[] AllNodes { get; }

        /// <summary>The items of the data tree that match a condition.</summary>
        IDataItem[] FindNodes(Predicate<IDataItem> match);

        /// <summary>The data files opened.</summary>
        IDataItem[] AnalysisFileNodes { get; }

        /// <summary>The data files shown.</summary>
        IDataItem[] AnalysisFileExhibitOnNodes { get; }

        /// <summary>The data files highlighted.</summary>
        IDataItem[] AnalysisFileHighlightedNodes { get; }

        /// <summary>The data files whose results are changed since they were saved.</summary>
        IDataItem[] AnalysisFileSaveNeededNodes { get; }

        /// <summary>The highlighted data files whose results are changed since they were saved.</summary>
        IDataItem[] AnalysisFileHighlightedNodesNeedSaving { get; }

        /// <summary>Whether a data file's results are changed since they were saved.</summary>
        bool AnalysisSaveNeeded { get; }

        /// <summary>The data files of every highlighted item (the highlighted files themselves included).</summary>
        IDataItem[] AnalysisFilesAssociatedWithAllHighlightedData { get; }

        /// <summary>The parents of the highlighted items.</summary>
        IDataItem[] GetHighlightedParentNodes { get; }

        /// <summary>The highlighted mass spectra (formula generation from spectra runs on them).</summary>
        IDataItem[] HighlightedSpectraForSpectrumMFG { get; }

        /// <summary>The extracted ion chromatograms of the fragment ions of a compound.</summary>
        IDataItem[] GetCpdFragIonsEICs(int compoundItemId);

        /// <summary>The item of an id (null when none).</summary>
        IDataItem GetThisNode(int itemId);

        /// <summary>The items of some ids (ids of no item are left out).</summary>
        IDataItem[] GetThisNode(int[] itemIds);

        /// <summary>The compare results of the data tree (one compound compare table each).</summary>
        IDataItem[] WindowNodes_CompareCompoundTable();

        /// <summary>The highlighted compare result (the sample shown).</summary>
        IDataItem[] GetCompareAnalysisNode();

        /// <summary>The highlighted differential compounds (the compound shown).</summary>
        IDataItem[] GetHighlightedCompareCompounds();

        /// <summary>The chromatograms directly under a compare result or compound.</summary>
        IDataItem[] WindowNodes_CompareChromResults(int parentId);

        /// <summary>The spectra directly under a compare result or compound.</summary>
        IDataItem[] WindowNodes_CompareSpectrumResults(int parentId);

        /// <summary>
        /// The items the difference results pane shows (the highlighted spectrum or compound first,
        /// whose manual identification the pane edits); empty when none is highlighted.
        /// </summary>
        IDataItem[] WindowNodes_DifferenceResults();

        /// <summary>The settings nodes of the method (the method editor's dialogs).</summary>
        IDataItem[] MethodSettingsNodes { get; }

        /// <summary>The settings nodes of the program's dialogs.</summary>
        IDataItem[] ApplicationSettingsNodes { get; }

        /// <summary>The method's group nodes (the settings nodes of the method that hold others).</summary>
        IDataItem[] MethodCategoryNode { get; }

        /// <summary>Whether the method changed since it was opened or saved.</summary>
        bool MethodSaveNeeded { get; }

        /// <summary>Whether the method may be saved over the file it was opened from.</summary>
        bool MethodOverwriteAllowed { get; }

        /// <summary>The first settings node of a dialog of the program (its settings editor key).</summary>
        IDataItem GetFirstAppSettingsNodeFrom_SettingsEditorKey(string settingsEditorKey);

        /// <summary>The settings nodes of a group whose dialog edits a parameter set.</summary>
        IDataItem[] GetAllSettingsNodeFrom_PSetUsageKey(ItemGroup itemGroup, string usageKey);

        /// <summary>The first settings node of a group whose dialog edits a parameter set.</summary>
        IDataItem GetFirstSettingsNodeFrom_PSetUsageKey(ItemGroup itemGroup, string usageKey);

        /// <summary>The parameter sets of a tool window's settings node (the dialog of its key).</summary>
        PSetReferences[] GetPSetFromToolWindowNode(string settingsEditorKey);

        /// <summary>The query of the items below the highlighted ones (Show Items Below).</summary>
        DataItemQueryBuilder Query_ShowItemsBelow { get; }

        /// <summary>The query of the highlighted items (Show Only Highlighted).</summary>
        DataItemQueryBuilder Query_ShowOnlyHighlighted { get; }

        /// <summary>Whether the conditional menus offer the range popup (ranges are selected).</summary>
        bool UseRangeForConditionalPopup(RangeCollection ranges);

        /// <summary>The range that starts first (null when there is none).</summary>
        IRange FindFirstRange_StartTime(RangeCollection ranges);

        bool HasData(IUIUpdateDisplay display);

        bool HasHighlightedData(IUIUpdateDisplay display);

        bool HasData(IUIToolDisplay display);

        bool HasSequenceData(IUISequenceDisplay display);

        /// <summary>Offers a tool as its feature configuration says and enables it.</summary>
        void EnableGenericMenuItem(object tool);

        /// <summary>Offers a tool as its feature configuration says and enables it when the condition holds.</summary>
        void EnableGenericMenuItem(object menuItem, bool enable);

        /// <summary>
        /// Shows either the plain item or the popup that offers it over the selected ranges (the
        /// other's instance is hidden).
        /// </summary>
        void EnableGenericMenuItem_InstanceProps(ToolBase plainTool, ToolBase rangePopup, bool showPlain);

        void EnableAnalysisOpenMenuItem(ToolBase tool);

        void EnableAnalysisReloadMenuItem(ToolBase tool);

        void EnableAnalysisSaveMenuItem(ToolBase tool);

        void EnableCloseAllMenuItem(ToolBase tool);

        void EnableImportCompoundMenuItem(ToolBase tool);

        void EnablePrintAnalysisReportMenuItem(ToolBase tool);

        void EnableExportAnalysisReportMenuItem(ToolBase tool);

        void EnablePrintCompoundReportMenuItem(ToolBase tool);

        void EnablePrintAcquisitionReportMenuItem(ToolBase tool);

        void EnablePrintDAMethodReportMenuItem(ToolBase tool);

        void EnableMethodOpenMenuItem(ToolBase tool);

        /// <summary>Open This Method: the data file's method (saved with its results) is there.</summary>
        void EnableMethodOpenMenuItem(ToolBase tool, IDataItem analysisItem);

        void EnableMethodSaveMenuItem(ToolBase tool);

        void EnableMethodSaveAsMenuItem(ToolBase tool);

        /// <summary>Whether data files are open (check marks apply to them).</summary>
        bool EnableCheckmarkAnalysisMenuItem { get; }

        void EnableCheckmarkHighlightedMenuItem(ToolBase tool);

        void EnableShowOnlyHighlightedMenuItem(ToolBase tool);

        void EnableShowAllItemsMenuItem(ToolBase tool);

        /// <summary>Whether items are highlighted whose children can be shown.</summary>
        bool EnableShowItemsBelowMenuItem { get; }

        /// <summary>Whether items are highlighted whose children can be expanded.</summary>
        bool EnableExpandItemsBelow { get; }

        void EnableDeleteMenuItem(ToolBase tool);

        void EnableDeleteCompoundMenuItem(ToolBase tool);

        void EnableDefinedColorMenuItem(ToolBase tool);

        void EnableRandomColorMenuItem(ToolBase tool);

        void EnableUndoMenuItem(ToolBase tool, List<string> undoDescriptions);

        void EnableRedoMenuItem(ToolBase tool, List<string> redoDescriptions);

        void EnableCopyToBackgroundSpectrumMenuItem(ToolBase tool);

        void EnableCopyToUserSpectraMenuItem(ToolBase tool);

        /// <summary>A chromatogram of a compound is highlighted.</summary>
        void EnableCopyCmpdChromToResultsMenuItem(ToolBase tool);

        void EnableExtractChromatogramMenuItem(ToolBase tool);

        void EnableExtractUserDefinedChromsMenuItem(ToolBase tool);

        void EnableExtractChromsAddToMethodMenuItem(ToolBase tool);

        void EnableExtractChromsFromFilesMenuItem(ToolBase tool);

        /// <summary>Whether an extracted ion chromatogram can be extracted (data files are open).</summary>
        bool EnableExtractEICMenuItem { get; }

        void EnableSmoothChromatogramMenuItem(ToolBase tool);

        void EnableSubtractAnyChromatogramMenuItem(ToolBase tool);

        void EnableAnchorChromMenuItem(ToolBase tool);

        void EnableCloseAnchorChromMenuItem(ToolBase tool);

        void EnableIntegrateChromatogramMenuItem(object tool, bool enable);

        void EnableIntegrateAndExtractPeakSpectraMenuItem(object tool, bool enable);

        void EnableIntegrateAndDeconvolutePeakSpectraMenuItem(object tool, bool enable);

        void EnableSignalToNoiseChromMenuItem(object tool, bool enable);

        void EnableClearChromatogramResultsMenuItem(object tool, bool enable);

        /// <summary>A highlighted chromatogram has peak spectra (its results clear with or without them).</summary>
        void EnableClearChromatogramResultsAndPeakSpectraMenuItem(object tool, bool enable);

        void EnableDeletePeakMenuItem(ToolBase tool);

        void EnableDeletePeakMenuItem(ToolBase tool, IUIWrapper wrapper);

        /// <summary>Peak spectra can be extracted from the highlighted chromatograms (tool may be null).</summary>
        bool EnableChromPeakSpectExtractMenuItem(ToolBase tool);

        /// <summary>A mass spectrum can be extracted over the selected ranges of a chromatogram.</summary>
        void EnableChromMSSpectExtractMenuItem(ToolBase tool, RangeCollection ranges, IDataItem item);

        /// <summary>A UV spectrum can be extracted over the selected ranges of a chromatogram.</summary>
        void EnableChromUVSpectExtractMenuItem(ToolBase tool, RangeCollection ranges, IDataItem item);

        /// <summary>Times can be copied from the selected ranges; enables the popup that copies them.</summary>
        bool EnableCopyTimeRangeMenuItem(ToolBase tool, RangeCollection ranges);

        /// <summary>Masses can be copied from the selected ranges.</summary>
        bool EnableCopyMassRangeMenuItem(RangeCollection ranges);

        void EnablePeakThresholdChromatogramMenuItem(ToolBase tool, int itemId);

        void EnablePeakThresholdSpectrumMenuItem(ToolBase tool, int itemId);

        void EnablePeakThresholdDeconvolutionMenuItem(ToolBase tool, int itemId);

        /// <summary>A plot shows more panes than one page (next and previous pages).</summary>
        void EnableNextPlotMenuItem(ToolBase tool, IQualPlotControlBase plot);

        void EnableAddAnySpectrumMenuItem(ToolBase tool);

        void EnableSubtractAnySpectrumMenuItem(ToolBase tool);

        void EnableSubtractAnyDeconvolutedSpectrumMenuItem(ToolBase tool);

        void EnableSubtractBackgroundSpectrumMenuItem(ToolBase tool);

        void EnableAnchorSpectrumMenuItem(ToolBase tool);

        void EnableCloseAnchorSpectrumMenuItem(ToolBase tool);

        void EnableClearSpectrumResultsMenuItem(ToolBase tool);

        void EnableFindSpectrumPeaksMenuItem(ToolBase tool);

        void EnableConvertToCentroidMenuItem(ToolBase tool);

        void EnableConvertToCentroidandReplaceMenuItem(ToolBase tool);

        void EnableCreateCompoundfromSpectraMenuItem(ToolBase tool);

        void EnableCreateManualCpdFromDeconvolutedSpectrumPeaksMenuItem(ToolBase tool, RangeCollection ranges);

        void EnableDeconvolutionMenuItem(ToolBase tool);

        void EnableDeleteDeconvPeakMenuItem(ToolBase tool);

        void EnableSpectrumDBSearchMenuItem(ToolBase tool);

        void EnableSpectrumMFGMenuItem(ToolBase tool);

        void EnablePeakListDBSearchMenuItem(ToolBase tool);

        void EnablePeakListMFGMenuItem(ToolBase tool);

        void EnableLibrarySearchForSpectrumMenuItem(ToolBase tool);

        void EnableLibrarySearchUsingNISTMenuItem(ToolBase tool);

        void EnableSendToPCDLMenuItem(ToolBase tool);

        void EnableRecalibrateMenuItem(ToolBase tool);

        void EnableRecalibrateClearMenuItem(ToolBase tool);

        /// <summary>The recalibration pane shows a spectrum to calculate a calibration from.</summary>
        void EnableRecalibrateCalcAndApplyMenuItem(ToolBase tool, IUIToolDisplay recalibration);

        void EnableRecalibrationApplyMenuItem(ToolBase tool, IUIToolDisplay recalibration);

        void EnableRecalibrateSaveToSpectraMenuItem(ToolBase tool, IUIToolDisplay recalibration);

        void EnableRecalibrateSaveToAnalysisMenuItem(ToolBase tool, IUIToolDisplay recalibration);

        /// <summary>A calculator can calculate with its settings.</summary>
        void EnableToolCalculateMenuItem(ToolBase tool, IUIToolDisplay calculator);

        void EnableCalculateFormulasMenuItem(ToolBase tool);

        void EnableCalculateMassesMenuItem(ToolBase tool);

        void EnableFindCompoundsFormulaMenuItem(object tool, bool enable);

        void EnableFindCompoundsAutoMSMSMenuItem(object tool, bool enable);

        void EnableFindCompoundsManualMenuItem(object tool, bool enable);

        void EnableFindCompoundsMassHunterMenuItem(object tool, bool enable);

        void EnableFindCompoundsChromatogramDeconvolutionMenuItem(object tool, bool enable);

        void EnableFindCompoundsMaximumEntropyMenuItem(object tool, bool enable);

        void EnableFindCompoundsMRMMenuItem(object tool, bool enable);

        void EnableFindCompoundsIntegrationMenuItem(object tool, bool enable);

        void EnableRunLoadScriptsMenuItem(object tool, bool enable);

        void EnableRunAutoScriptsMenuItem(object tool, bool enable);

        void EnableExtractManualCompoundMenuItem(ToolBase tool, RangeCollection timeRanges);

        void EnableExtractMissingDataMenuItem(ToolBase tool);

        void EnableClearFindCompoundResultsMenuItem(ToolBase tool);

        void EnableCompoundDBSearchMenuItem(ToolBase tool);

        void EnableCompoundMFGMenuItem(ToolBase tool);

        void EnableLibrarySearchForCompoundMenuItem(ToolBase tool);

        void EnableMatchSequenceMenuItem(ToolBase tool);

        void EnableClearCompoundIdentificationResultsMenuItem(ToolBase tool);

        void EnableAddEditManualIdentificationMenuItem(ToolBase tool);

        void EnableClearManualIdentificationMenuItem(ToolBase tool);

        void EnableSettingsResetMenuItem(ToolBase tool, IUIWrapper settingsEditor);

        void EnableSettingsRunMenuItem(ToolBase tool, IUIWrapper settingsEditor);

        void EnableOpenChemicalDataDictionaryEditorMenuItem(ToolBase tool);

        void EnableOpenReportTemplateEditorMenuItem(ToolBase tool);

        void EnableNewSequenceMenuItem(ToolBase tool);

        void EnableImportSequenceMenuItem(ToolBase tool);

        void EnableNewLinkMenuItem(ToolBase tool);

        /// <summary>A sequence pane is there (its sequence may be empty).</summary>
        void EnableGenericSequenceMenuItem_SequenceEmptyAllowed(ToolBase tool, IUIWrapper sequencePane);

        /// <summary>A sequence pane shows a sequence.</summary>
        void EnableGenericSequenceMenuItem_SequenceRequired(ToolBase tool, IUIWrapper sequencePane);

        void EnableEditModificationsMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableEditLinksMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableEditChainsMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableEditDigestReagentsMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableEditPeptideMatchingRulesMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableEditSequenceDescriptionMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableDigestCurrentSequenceMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableAppliedModificationsMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableAppliedLinksMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableAppliedDigestReagentsMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableAppliedPeptideMatchingRulesMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableAppliedSequenceDescriptionMenuItem(ToolBase tool, IUIWrapper sequencePane);

        void EnableCopyResultSequencetoMethodMenuItem(ToolBase tool, IUIWrapper sequencePane);
    }
}
