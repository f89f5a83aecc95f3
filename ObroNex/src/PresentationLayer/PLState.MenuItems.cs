/*
 * Decides, for each menu and toolbar command, whether it is shown and whether it can be clicked.
 * Each Enable...MenuItem method works out a condition from the current data: open files,
 * highlighted tree items, anchored items, selected ranges or the state of a pane. It passes that
 * condition to EnableGenericMenuItem, which sets the tool's shared Visible from the feature
 * configuration expression on its tag and sets Enabled only when both the configuration and the
 * condition hold. Conditions are read fresh through FindNodes, IsHighlighted and m_appState on
 * every call, so nothing is cached between menu refreshes. A few members return a bool instead of
 * touching a tool, and the caller applies the answer.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>
    /// Whether each menu item can be used now: a tool is offered when its feature configuration
    /// applies (the configuration tag AssignAllConfigurationTags gives it) and enabled when the data
    /// it acts on is there.
    /// </summary>
    public partial class PLState
    {
        #region Generic

        /// <summary>Offers a tool as its feature configuration says and enables it.</summary>
        public void EnableGenericMenuItem(object tool)
        {
            // Passing true means an offered tool always ends up enabled, so only the feature
            // configuration decides.
            EnableGenericMenuItem(tool, true);
        }

        /// <summary>Offers a tool as its feature configuration says and enables it when the condition holds.</summary>
        public void EnableGenericMenuItem(object menuItem, bool enable)
        {
            // A null tool or one of any other type is left untouched. The overloads that take
            // object rely on this.
            ToolBase tool = menuItem as ToolBase;
            if (tool == null)
            {
                return;
            }

            // Visible follows the configuration alone. A tool that is not offered is hidden and
            // disabled whatever enable says, while an offered tool with enable false stays visible
            // but greyed.
            bool offered = IsOffered(tool);
            tool.SharedProps.Visible = offered;
            tool.SharedProps.Enabled = offered && enable;
        }

        /// <summary>
        /// Shows either the plain item or the popup that offers it over the selected ranges (the
        /// other's instance is hidden).
        /// </summary>
        public void EnableGenericMenuItem_InstanceProps(ToolBase plainTool, ToolBase rangePopup, bool showPlain)
        {
            // InstanceProps apply to this one placement of a tool, unlike SharedProps, so the same
            // command can be hidden here and still shown elsewhere. With showPlain true, the plain
            // item shows if its configuration offers it and the popup is hidden. With showPlain
            // false it is the reverse, so at most one of the two is ever visible here.
            if (plainTool != null)
            {
                plainTool.InstanceProps.Visible = showPlain && IsOffered(plainTool) ? DefaultableBoolean.True : DefaultableBoolean.False;
            }
            if (rangePopup != null)
            {
                rangePopup.InstanceProps.Visible = !showPlain && IsOffered(rangePopup) ? DefaultableBoolean.True : DefaultableBoolean.False;
            }
        }

        /// <summary>
        /// Whether a tool's feature configuration applies: its tag's expression of feature keys
        /// joined by &amp; (all) or | (any), each possibly negated by !; no expression applies.
        /// </summary>
        public static bool IsOffered(ToolBase tool)
        {
            // A tool with no tag, or with a tag that is not an IUIMenuTag, has no restriction and
            // counts as offered.
            IUIMenuTag tag = tool.SharedProps.Tag as IUIMenuTag;
            return tag == null || IsFeatureExpressionApplicable(tag.FeatureConfigKeyString);
        }

        /// <summary>Evaluates a feature configuration expression ("!Lite &amp; AnyMs").</summary>
        public static bool IsFeatureExpressionApplicable(string expression)
        {
            // With no expression, or with no configuration loaded yet, every tool counts as
            // offered.
            if (string.IsNullOrEmpty(expression) || AppFeatureConfig.Configuration == null)
            {
                return true;
            }

            // The expression is split on | first and then on & inside each part, so & binds
            // tighter and parentheses are not supported. For example, "A & B | C" means (A and B)
            // or C. The expression holds as soon as one |-part has all of its terms hold.
            foreach (string any in expression.Split('|'))
            {
                bool all = true;
                foreach (string term in any.Split('&'))
                {
                    string key = term.Trim();
                    // Blank terms left by stray or doubled separators are skipped, so "A &" means
                    // A. A part made only of blanks, as in "|", counts as holding.
                    if (key.Length == 0)
                    {
                        continue;
                    }

                    bool negated = key.StartsWith("!", StringComparison.Ordinal);
                    if (negated)
                    {
                        // A space after the ! is allowed, so "! Lite" gives the key Lite.
                        key = key.Substring(1).Trim();
                    }

                    // A term fails when the key's applicability equals its negation flag: "!Lite"
                    // fails when Lite applies, and "AnyMs" fails when AnyMs does not. Trace "!Lite
                    // & AnyMs" with Lite not applicable and AnyMs applicable: false is not equal
                    // to true, and true is not equal to false, so the part holds and the method
                    // returns true.
                    if (AppFeatureConfig.Configuration.IsApplicable(key) == negated)
                    {
                        all = false;
                        break;
                    }
                }

                if (all)
                {
                    return true;
                }
            }
            // Reached only when every |-part had at least one failing term.
            return false;
        }

        /// <summary>
        /// Shorthand for the command methods that receive their tool as object together with an
        /// outside enable flag.
        /// </summary>
        private void Enable(object tool, bool enable)
        {
            EnableGenericMenuItem(tool, enable);
        }

        #endregion

        #region What the data allows

        private bool HasFiles
        {
            // True once the tree holds at least one data file node.
            get { return AnalysisFileNodes.Length > 0; }
        }

        /// <summary>
        /// Runs FindNodes with a filter that requires the item to be both highlighted and of the
        /// requested kind, and any match makes the answer true. Every call scans afresh, so a
        /// condition such as HighlightedMassSpectra || HighlightedCompounds can cost two scans.
        /// </summary>
        private bool AnyHighlighted(Predicate<IDataItem> kind)
        {
            return FindNodes(delegate(IDataItem item) { return IsHighlighted(item) && kind(item); }).Length > 0;
        }

        private bool HighlightedChromatograms
        {
            get { return AnyHighlighted(IsChromatogram); }
        }

        private bool HighlightedSpectra
        {
            get { return AnyHighlighted(IsSpectrum); }
        }

        /// <summary>
        /// Spectra of every kind except UV count here.
        /// </summary>
        private bool HighlightedMassSpectra
        {
            get { return AnyHighlighted(delegate(IDataItem item) { return IsSpectrum(item) && SpectrumKind(item) != SpecType.UV; }); }
        }

        private bool HighlightedCompounds
        {
            get { return AnyHighlighted(IsCompound); }
        }

        private bool HighlightedData
        {
            // Any highlighted data file, chromatogram, spectrum or compound counts. Other item
            // kinds in the tree do not.
            get { return AnyHighlighted(delegate(IDataItem item) { return IsAnalysis(item) || IsChromatogram(item) || IsSpectrum(item) || IsCompound(item); }); }
        }

        private bool Compounds
        {
            // Counts compounds anywhere in the tree, whether highlighted or not.
            get { return FindNodes(IsCompound).Length > 0; }
        }

        /// <summary>Whether an item of the type is anchored (the anchor commands set the flag, Close Anchor clears it).</summary>
        private bool Anchored(ItemType type)
        {
            // The query builder gets both conditions: the anchor flag equal to true and the item
            // type equal to the one requested. A null result from QueryForDataItems is read as no
            // items.
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.AnchorFlag, CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, type);
            return (m_appState.QueryForDataItems(query) ?? new IDataItem[0]).Length > 0;
        }

        private static bool HasRanges(RangeCollection ranges)
        {
            // A null collection and an empty one both mean that no range is selected.
            return ranges != null && ranges.Count > 0;
        }

        #endregion

        #region Files

        public void EnableAnalysisOpenMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        /// <summary>
        /// Reload, save, close, import and the analysis and acquisition reports all need at least
        /// one open file. Open, the method report and the method commands need no data.
        /// </summary>
        public void EnableAnalysisReloadMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        public void EnableAnalysisSaveMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        public void EnableCloseAllMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        public void EnableImportCompoundMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        public void EnablePrintAnalysisReportMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        public void EnableExportAnalysisReportMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        /// <summary>
        /// The compound report needs a compound somewhere in the tree, not necessarily a
        /// highlighted one.
        /// </summary>
        public void EnablePrintCompoundReportMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, Compounds); }

        public void EnablePrintAcquisitionReportMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        public void EnablePrintDAMethodReportMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        public void EnableMethodOpenMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        /// <summary>Open This Method: the data file's method (saved with its results) is there.</summary>
        public void EnableMethodOpenMenuItem(ToolBase tool, IDataItem analysisItem)
        {
            // A null item, or one whose DataObj is not an IAnalysis, disables the command without
            // any lookup by path.
            IAnalysis analysis = analysisItem == null ? null : analysisItem.DataObj as IAnalysis;
            int resultVersion;
            // Enabled when QualUtilities reports saved qualitative results for the analysis file's
            // path. Only the bool result decides.
            EnableGenericMenuItem(tool, analysis != null && QualUtilities.IsQualResultAvailable(analysis.FilePath, out resultVersion));
        }

        public void EnableMethodSaveMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        public void EnableMethodSaveAsMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        /// <summary>Whether data files are open (check marks apply to them).</summary>
        public bool EnableCheckmarkAnalysisMenuItem
        {
            // The answer is returned instead of applied, and the caller sets the check mark tools
            // itself.
            get { return HasFiles; }
        }

        /// <summary>
        /// Both commands act on the highlighted items, so they need at least one highlighted data
        /// file, chromatogram, spectrum or compound.
        /// </summary>
        public void EnableCheckmarkHighlightedMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedData); }

        public void EnableShowOnlyHighlightedMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedData); }

        public void EnableShowAllItemsMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        /// <summary>Whether items are highlighted whose children can be shown.</summary>
        public bool EnableShowItemsBelowMenuItem
        {
            get { return HighlightedData; }
        }

        /// <summary>Whether items are highlighted whose children can be expanded.</summary>
        public bool EnableExpandItemsBelow
        {
            get { return HighlightedData; }
        }

        #endregion

        #region Edit

        /// <summary>
        /// Unlike HighlightedData, a highlighted data file on its own does not enable Delete. Only
        /// chromatograms, spectra and compounds count.
        /// </summary>
        public void EnableDeleteMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, AnyHighlighted(delegate(IDataItem item) { return IsChromatogram(item) || IsSpectrum(item) || IsCompound(item); })); }

        public void EnableDeleteCompoundMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedCompounds); }

        public void EnableDefinedColorMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedData); }

        public void EnableRandomColorMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedData); }

        /// <summary>
        /// A null list and an empty list both disable Undo, and any recorded description enables
        /// it. Redo below follows the same rule.
        /// </summary>
        public void EnableUndoMenuItem(ToolBase tool, List<string> undoDescriptions) { EnableGenericMenuItem(tool, undoDescriptions != null && undoDescriptions.Count > 0); }

        public void EnableRedoMenuItem(ToolBase tool, List<string> redoDescriptions) { EnableGenericMenuItem(tool, redoDescriptions != null && redoDescriptions.Count > 0); }

        /// <summary>
        /// Copying to the background spectrum needs a mass spectrum, with UV excluded. Copying to
        /// user spectra accepts any spectrum.
        /// </summary>
        public void EnableCopyToBackgroundSpectrumMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        public void EnableCopyToUserSpectraMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedSpectra); }

        /// <summary>A chromatogram of a compound is highlighted.</summary>
        public void EnableCopyCmpdChromToResultsMenuItem(ToolBase tool)
        {
            EnableGenericMenuItem(tool, AnyHighlighted(delegate(IDataItem item)
            {
                // The parent is looked up through m_appState for chromatograms only. A
                // chromatogram qualifies when that parent exists and is a compound, so
                // chromatograms that sit directly under a data file do not.
                IDataItem parent = IsChromatogram(item) ? m_appState.GetDataItem(item.ParentID) : null;
                return parent != null && IsCompound(parent);
            }));
        }

        #endregion

        #region Chromatograms

        public void EnableExtractChromatogramMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        public void EnableExtractUserDefinedChromsMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HasFiles); }

        public void EnableExtractChromsAddToMethodMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedChromatograms); }

        /// <summary>
        /// Needs a highlighted chromatogram and at least two open data files. With one file, 1 &gt;
        /// 1 is false and the command stays disabled.
        /// </summary>
        public void EnableExtractChromsFromFilesMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedChromatograms && AnalysisFileNodes.Length > 1); }

        /// <summary>Whether an extracted ion chromatogram can be extracted (data files are open).</summary>
        public bool EnableExtractEICMenuItem
        {
            get { return HasFiles; }
        }

        public void EnableSmoothChromatogramMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedChromatograms); }

        public void EnableSubtractAnyChromatogramMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedChromatograms); }

        public void EnableAnchorChromMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedChromatograms); }

        /// <summary>
        /// Close Anchor looks at the anchor flag through Anchored, not at highlighting, so it stays
        /// available for as long as any chromatogram is anchored.
        /// </summary>
        public void EnableCloseAnchorChromMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, Anchored(ItemType.Chromatogram)); }

        /// <summary>
        /// The integration, signal-to-noise and clear-results commands need both the caller's
        /// enable flag and a highlighted chromatogram.
        /// </summary>
        public void EnableIntegrateChromatogramMenuItem(object tool, bool enable) { Enable(tool, enable && HighlightedChromatograms); }

        public void EnableIntegrateAndExtractPeakSpectraMenuItem(object tool, bool enable) { Enable(tool, enable && HighlightedChromatograms); }

        public void EnableIntegrateAndDeconvolutePeakSpectraMenuItem(object tool, bool enable) { Enable(tool, enable && HighlightedChromatograms); }

        public void EnableSignalToNoiseChromMenuItem(object tool, bool enable) { Enable(tool, enable && HighlightedChromatograms); }

        public void EnableClearChromatogramResultsMenuItem(object tool, bool enable) { Enable(tool, enable && HighlightedChromatograms); }

        /// <summary>A highlighted chromatogram has peak spectra (its results clear with or without them).</summary>
        public void EnableClearChromatogramResultsAndPeakSpectraMenuItem(object tool, bool enable)
        {
            Enable(tool, enable && AnyHighlighted(delegate(IDataItem item)
            {
                if (!IsChromatogram(item))
                {
                    return false;
                }
                // A highlighted chromatogram qualifies only when m_appState returns a child list
                // that contains a spectrum. A null list counts as having none.
                List<IDataItem> children = m_appState.GetChildDataItems(item.ItemID);
                return children != null && children.Exists(IsSpectrum);
            }));
        }

        public void EnableDeletePeakMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedChromatograms); }

        /// <summary>
        /// Same as the overload above, but the pane wrapper must also be non-null and exist.
        /// </summary>
        public void EnableDeletePeakMenuItem(ToolBase tool, IUIWrapper wrapper) { EnableGenericMenuItem(tool, wrapper != null && wrapper.Exists && HighlightedChromatograms); }

        /// <summary>Peak spectra can be extracted from the highlighted chromatograms (tool may be null).</summary>
        public bool EnableChromPeakSpectExtractMenuItem(ToolBase tool)
        {
            bool enable = HighlightedChromatograms;
            EnableGenericMenuItem(tool, enable);
            // The result also reflects the configuration. If the tool's expression is not offered,
            // Enabled was just set to false, so the method returns false even with chromatograms
            // highlighted. With a null tool, EnableGenericMenuItem does nothing and only the
            // highlight decides.
            return enable && (tool == null || tool.SharedProps.Enabled);
        }

        /// <summary>A mass spectrum can be extracted over the selected ranges of a chromatogram.</summary>
        public void EnableChromMSSpectExtractMenuItem(ToolBase tool, RangeCollection ranges, IDataItem item)
        {
            // Needs a non-empty range selection and a non-null item that is a chromatogram. Ranges
            // selected on a spectrum do not enable it, and the UV variant below uses the same
            // test.
            EnableGenericMenuItem(tool, HasRanges(ranges) && item != null && IsChromatogram(item));
        }

        /// <summary>A UV spectrum can be extracted over the selected ranges of a chromatogram.</summary>
        public void EnableChromUVSpectExtractMenuItem(ToolBase tool, RangeCollection ranges, IDataItem item)
        {
            EnableGenericMenuItem(tool, HasRanges(ranges) && item != null && IsChromatogram(item));
        }

        /// <summary>Times can be copied from the selected ranges; enables the popup that copies them.</summary>
        public bool EnableCopyTimeRangeMenuItem(ToolBase tool, RangeCollection ranges)
        {
            bool enable = HasRanges(ranges);
            EnableGenericMenuItem(tool, enable);
            // Returns the range check alone, so the caller sees true even when the tool is hidden
            // by its configuration.
            return enable;
        }

        /// <summary>Masses can be copied from the selected ranges.</summary>
        public bool EnableCopyMassRangeMenuItem(RangeCollection ranges)
        {
            // Only computes the answer. No tool is touched, and the caller applies the result.
            return HasRanges(ranges);
        }

        /// <summary>
        /// The three peak threshold commands only need GetThisNode to find a node for the given
        /// item id.
        /// </summary>
        public void EnablePeakThresholdChromatogramMenuItem(ToolBase tool, int itemId) { EnableGenericMenuItem(tool, GetThisNode(itemId) != null); }

        public void EnablePeakThresholdSpectrumMenuItem(ToolBase tool, int itemId) { EnableGenericMenuItem(tool, GetThisNode(itemId) != null); }

        public void EnablePeakThresholdDeconvolutionMenuItem(ToolBase tool, int itemId) { EnableGenericMenuItem(tool, GetThisNode(itemId) != null); }

        /// <summary>A plot shows more panes than one page (next and previous pages).</summary>
        public void EnableNextPlotMenuItem(ToolBase tool, IQualPlotControlBase plot)
        {
            // Enabled whenever a plot control is passed in. A null plot disables it.
            EnableGenericMenuItem(tool, plot != null);
        }

        #endregion

        #region Spectra

        public void EnableAddAnySpectrumMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedSpectra); }

        public void EnableSubtractAnySpectrumMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedSpectra); }

        /// <summary>
        /// Only deconvoluted spectra count here. The same filter enables Delete Deconvolution Peak
        /// below.
        /// </summary>
        public void EnableSubtractAnyDeconvolutedSpectrumMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, AnyHighlighted(delegate(IDataItem item) { return IsSpectrum(item) && SpectrumKind(item) == SpecType.Deconvoluted; })); }

        public void EnableSubtractBackgroundSpectrumMenuItem(ToolBase tool)
        {
            // Runs two separate scans. One looks for a highlighted mass spectrum to subtract from.
            // The other looks for any spectrum in the BackgroundSpectrum item group, highlighted
            // or not, to subtract.
            EnableGenericMenuItem(tool, HighlightedMassSpectra && FindNodes(delegate(IDataItem item) { return item.ItemGroup == ItemGroup.BackgroundSpectrum && IsSpectrum(item); }).Length > 0);
        }

        public void EnableAnchorSpectrumMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedSpectra); }

        /// <summary>
        /// As with chromatograms, Close Anchor follows the anchor flag on spectra rather than the
        /// highlight.
        /// </summary>
        public void EnableCloseAnchorSpectrumMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, Anchored(ItemType.Spectrum)); }

        public void EnableClearSpectrumResultsMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedSpectra); }

        public void EnableFindSpectrumPeaksMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedSpectra); }

        public void EnableConvertToCentroidMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        public void EnableConvertToCentroidandReplaceMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        public void EnableCreateCompoundfromSpectraMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        /// <summary>
        /// Enabled by a non-empty range selection alone. The highlighted items are not consulted.
        /// </summary>
        public void EnableCreateManualCpdFromDeconvolutedSpectrumPeaksMenuItem(ToolBase tool, RangeCollection ranges) { EnableGenericMenuItem(tool, HasRanges(ranges)); }

        public void EnableDeconvolutionMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        public void EnableDeleteDeconvPeakMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, AnyHighlighted(delegate(IDataItem item) { return IsSpectrum(item) && SpectrumKind(item) == SpecType.Deconvoluted; })); }

        public void EnableSpectrumDBSearchMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        public void EnableSpectrumMFGMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        public void EnablePeakListDBSearchMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        public void EnablePeakListMFGMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        public void EnableLibrarySearchForSpectrumMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        /// <summary>
        /// A highlighted mass spectrum or a highlighted compound enables this search. The compound
        /// scan runs only when the spectrum scan finds nothing.
        /// </summary>
        public void EnableLibrarySearchUsingNISTMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra || HighlightedCompounds); }

        public void EnableSendToPCDLMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        /// <summary>Only a TOF spectrum can be recalibrated.</summary>
        public void EnableRecalibrateMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, AnyHighlighted(delegate(IDataItem item) { return IsSpectrum(item) && item.InnerDataObject is ITofSpectrum; })); }

        /// <summary>
        /// Clearing a calibration needs only a highlighted mass spectrum. The TOF requirement
        /// applies to recalibrating itself.
        /// </summary>
        public void EnableRecalibrateClearMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedMassSpectra); }

        /// <summary>The recalibration pane shows a spectrum to calculate a calibration from.</summary>
        public void EnableRecalibrateCalcAndApplyMenuItem(ToolBase tool, IUIToolDisplay recalibration) { EnableGenericMenuItem(tool, recalibration != null && recalibration.CalcAllowed); }

        /// <summary>
        /// Apply and both save commands test HasData on the recalibration pane, while calculating
        /// tests CalcAllowed. A null pane disables all of them.
        /// </summary>
        public void EnableRecalibrationApplyMenuItem(ToolBase tool, IUIToolDisplay recalibration) { EnableGenericMenuItem(tool, recalibration != null && recalibration.HasData()); }

        public void EnableRecalibrateSaveToSpectraMenuItem(ToolBase tool, IUIToolDisplay recalibration) { EnableGenericMenuItem(tool, recalibration != null && recalibration.HasData()); }

        public void EnableRecalibrateSaveToAnalysisMenuItem(ToolBase tool, IUIToolDisplay recalibration) { EnableGenericMenuItem(tool, recalibration != null && recalibration.HasData()); }

        /// <summary>A calculator can calculate with its settings.</summary>
        public void EnableToolCalculateMenuItem(ToolBase tool, IUIToolDisplay calculator) { EnableGenericMenuItem(tool, calculator != null && calculator.CalcAllowed); }

        /// <summary>
        /// The formula and mass calculators need no data and are limited only by configuration.
        /// </summary>
        public void EnableCalculateFormulasMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        public void EnableCalculateMassesMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        #endregion

        #region Compounds

        /// <summary>
        /// Every Find Compounds and script command needs both the caller's enable flag and at least
        /// one open file.
        /// </summary>
        public void EnableFindCompoundsFormulaMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableFindCompoundsAutoMSMSMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableFindCompoundsManualMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableFindCompoundsMassHunterMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableFindCompoundsChromatogramDeconvolutionMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableFindCompoundsMaximumEntropyMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableFindCompoundsMRMMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableFindCompoundsIntegrationMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableRunLoadScriptsMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableRunAutoScriptsMenuItem(object tool, bool enable) { Enable(tool, enable && HasFiles); }

        public void EnableExtractManualCompoundMenuItem(ToolBase tool, RangeCollection timeRanges) { EnableGenericMenuItem(tool, HasFiles); }

        /// <summary>
        /// Extracting missing data acts on highlighted compounds, while clearing find results only
        /// needs compounds to exist somewhere.
        /// </summary>
        public void EnableExtractMissingDataMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedCompounds); }

        public void EnableClearFindCompoundResultsMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, Compounds); }

        public void EnableCompoundDBSearchMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedCompounds); }

        public void EnableCompoundMFGMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedCompounds); }

        public void EnableLibrarySearchForCompoundMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedCompounds); }

        public void EnableMatchSequenceMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedCompounds); }

        public void EnableClearCompoundIdentificationResultsMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedCompounds); }

        /// <summary>
        /// Adding, editing or clearing a manual identification works from either a highlighted
        /// compound or a highlighted mass spectrum.
        /// </summary>
        public void EnableAddEditManualIdentificationMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedCompounds || HighlightedMassSpectra); }

        public void EnableClearManualIdentificationMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, HighlightedCompounds || HighlightedMassSpectra); }

        #endregion

        #region Settings editor

        public void EnableSettingsResetMenuItem(ToolBase tool, IUIWrapper settingsEditor)
        {
            // The menu command mirrors the settings editor's own Reset button. It is enabled only
            // when the editor wrapper exists, has a settings display, and that display reports the
            // button as enabled.
            EnableGenericMenuItem(tool, settingsEditor != null && settingsEditor.Exists && settingsEditor.IUISettingsDisplay != null
                && settingsEditor.IUISettingsDisplay.ButtonEnabled(ParamControlButtons.Reset));
        }

        public void EnableSettingsRunMenuItem(ToolBase tool, IUIWrapper settingsEditor)
        {
            // Same chain of checks as above, here for the Run button.
            EnableGenericMenuItem(tool, settingsEditor != null && settingsEditor.Exists && settingsEditor.IUISettingsDisplay != null
                && settingsEditor.IUISettingsDisplay.ButtonEnabled(ParamControlButtons.Run));
        }

        /// <summary>
        /// These editors need no data and are limited only by configuration.
        /// </summary>
        public void EnableOpenChemicalDataDictionaryEditorMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        public void EnableOpenReportTemplateEditorMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        #endregion

        #region Sequences

        /// <summary>
        /// Creating a sequence, importing one and creating a link need no pane, only configuration.
        /// </summary>
        public void EnableNewSequenceMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        public void EnableImportSequenceMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        public void EnableNewLinkMenuItem(ToolBase tool) { EnableGenericMenuItem(tool, true); }

        /// <summary>A sequence pane is there (its sequence may be empty).</summary>
        public void EnableGenericSequenceMenuItem_SequenceEmptyAllowed(ToolBase tool, IUIWrapper sequencePane)
        {
            // Only the pane's existence counts, so an empty sequence still enables these commands.
            EnableGenericMenuItem(tool, sequencePane != null && sequencePane.Exists);
        }

        /// <summary>A sequence pane shows a sequence.</summary>
        public void EnableGenericSequenceMenuItem_SequenceRequired(ToolBase tool, IUIWrapper sequencePane)
        {
            // Adds HasSequenceData on the pane's sequence display to the existence check. All the
            // Edit, Applied and copy-to-method commands below route through here.
            EnableGenericMenuItem(tool, sequencePane != null && sequencePane.Exists && HasSequenceData(sequencePane.IUISequenceDisplay));
        }

        public void EnableEditModificationsMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableEditLinksMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableEditChainsMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableEditDigestReagentsMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableEditPeptideMatchingRulesMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableEditSequenceDescriptionMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableDigestCurrentSequenceMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableAppliedModificationsMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableAppliedLinksMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableAppliedDigestReagentsMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableAppliedPeptideMatchingRulesMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableAppliedSequenceDescriptionMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        public void EnableCopyResultSequencetoMethodMenuItem(ToolBase tool, IUIWrapper sequencePane) { EnableGenericSequenceMenuItem_SequenceRequired(tool, sequencePane); }

        #endregion
    }
}
