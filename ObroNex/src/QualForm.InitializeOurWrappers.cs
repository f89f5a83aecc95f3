/*
 * Builds every pane of the main window as a wrapper object and registers each one so the window
 * can show, close and fill it. InitializeOurWrappers loads the main toolbars first, because
 * PaneTitle reads tool captions from the toolbar manager. It then creates each wrapper with its
 * component id, host panel, the shared app state, a factory for its control, a filter that picks
 * the data items it shows, and its context menu keys. Some wrappers get extra flags directly, and
 * some through the PlotWrapper and TableWrapper helpers. AddWrapper then wires the show and close
 * handlers, stores the wrapper in the utilities' map by id, and loads its menus.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>
    /// The panes of the window: one wrapper per pane, creating the control that shows it, with the
    /// data items it shows and the handlers that show and close it.
    /// </summary>
    internal partial class QualForm
    {
        /// <summary>
        /// Loads the main menus and toolbars, then creates the pane wrappers and registers them with
        /// the window's utilities.
        /// </summary>
        private void InitializeOurWrappers()
        {
            // This runs before any wrapper is built because PaneTitle reads captions from
            // ultraToolbarsManager1's tools. A key that is not found there is used as the title
            // unchanged.
            LoadMainToolbarsAndMenus();

            // The same app manager instance, typed as IAppState, is handed to every wrapper below,
            // so all panes share one state object.
            IAppState appState = m_AppManager;

            // The filter is the exact negation of IsSettingsItem, so method and application
            // settings documents never appear in the navigator. The method explorer below takes
            // the method settings ones instead.
            m_treeviewWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.DataNavigator, treeviewPanel, appState,
                PaneTitle("Data Navigator State"), "Data Navigator State", QualHelpIds.IDH_NavigationTreeWindow, DisplayCategory.MultiItem,
                () => new TreeViewUIControl(), item => !IsSettingsItem(item),
                "TreeviewPopupMenu", "TreeviewAnalysisPopup", "TreeviewUserChromPopup", "TreeviewUserSpectraPopup",
                "TreeviewBackgroundSpectraPopup", "TreeviewCompoundPopup", "TreeviewCompoundChromPopup", "TreeviewCompoundSpectraPopup",
                "TreeviewSequencePopup", "TreeviewGenericPopup", "TreeviewUVSpectraPopup"),
                TreeviewMenuItem_Show);

            // No context menu keys are passed here, so AddWrapper has no popup menus of its own to
            // load for this pane.
            m_methodExplorerWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.MethodExplorer, methodExplorerPanel, appState,
                PaneTitle("Method Explorer State"), "Method Explorer State", QualHelpIds.IDH_SettingsExplorerWindow, DisplayCategory.MultiItem,
                () => new MethodExplorerControl(), item => item.ItemGroup == ItemGroup.MethodSettingsDocument),
                MethodExplorerMenuItem_Show);

            // SingleItem display, and the filter accepts only items of type SettingsEditorItem,
            // whatever their group.
            UIWrapper methodEditor = new UIWrapper(QualAppUIComponents.SettingsEditor, settingseditorPanel, appState,
                PaneTitle("Application Settings State"), "Application Settings State", QualHelpIds.IDH_SettingsEditorWindow, DisplayCategory.SingleItem,
                () => new SettingsEditor(), item => item.ItemType == ItemType.SettingsEditorItem, "SettingsEditorPopupMenu");
            // Flags are set before registration, as everywhere in this method, so the wrapper is
            // complete when AddWrapper stores it and loads its menus.
            methodEditor.HighlightedOnly = true;
            m_methodEditorWrapper = AddWrapper(methodEditor, AppSettingsEditorMenuItem_Show);

            // Tool panes pass an empty string where the other panes repeat their title key. Here
            // the filter itself demands a highlighted spectrum rather than setting
            // HighlightedOnly: a spectrum whose DisplayPreferences is null fails it.
            m_recalibrationWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.Recalibration, recalibrationPanel, appState,
                PaneTitle("Recalibrate"), string.Empty, QualHelpIds.IDH_RecalibrationUIWindow, DisplayCategory.ToolComponent,
                () => new RecalibrationUI(), item => IsSpectrum(item) && IsHighlighted(item)),
                RecalibrateMenuItem_Show);

            // The filter is null and no menu keys are given, so this pane lists no data items of
            // its own through the wrapper.
            UIWrapper formulaCalculator = new UIWrapper(QualAppUIComponents.FormulaCalculator, formulaCalculatorPanel, appState,
                PaneTitle("Calculate Formulas"), string.Empty, QualHelpIds.IDH_FormulaCalculatorWindow, DisplayCategory.ToolComponent,
                () => new FormulaCalculatorUIControl(), null);
            formulaCalculator.PSetParamKey_TableLayout = PSetQualWindowLayout.KeyFormulaCalculatorTableLayout;
            m_formulaCalculatorWrapper = AddWrapper(formulaCalculator, FormulaCalculatorMenuItem_Show);
            // The tool delegate is set after AddWrapper and points at the same handler AddWrapper
            // already stored as the show delegate.
            m_formulaCalculatorWrapper.MenuItemShowToolDelegate = FormulaCalculatorMenuItem_Show;

            UIWrapper massCalculator = new UIWrapper(QualAppUIComponents.MassCalculator, massCalculatorPanel, appState,
                PaneTitle("Calculate Masses"), string.Empty, QualHelpIds.IDH_MassCalculatorWindow, DisplayCategory.ToolComponent,
                () => new MassCalculatorUIControl(), null);
            // The calculator's table layout is kept under its own window layout key, set directly
            // because this pane does not go through TableWrapper.
            massCalculator.PSetParamKey_TableLayout = PSetQualWindowLayout.KeyMassCalculatorTableLayout;
            m_massCalculatorWrapper = AddWrapper(massCalculator, MassCalculatorMenuItem_Show);
            // As with the formula calculator, both the show delegate and the tool delegate end up
            // on the same handler.
            m_massCalculatorWrapper.MenuItemShowToolDelegate = MassCalculatorMenuItem_Show;

            // Chromatograms whose group is CompoundChromatogram are excluded. For example, an
            // EicChrom in that group fails the second test and stays out of this pane.
            m_chromResultsWrapper = AddWrapper(PlotWrapper(new UIWrapper(QualAppUIComponents.Chrom, chromPanel, appState,
                PaneTitle("Chromatogram Results State"), "Chromatogram Results State", QualHelpIds.IDH_ChromatogramResultsWindow, DisplayCategory.MultiItem,
                () => new ChromatogramUIUpdateDisplay(), item => IsChromatogram(item) && !IsCompoundResult(item),
                "ChromResultsPopupMenu", "ChromResultsTitlePopupMenu", "AnnotationPopupMenuTool")),
                ChromatogramResultsMenuItem_Show);

            // Three tests must hold: a Spectrum or PeakSpectra item, a spec type other than UV or
            // Deconvoluted, and a group other than ViewPreview. A mass spectrum in the ViewPreview
            // group therefore goes to the preview pane below instead.
            m_msResultsWrapper = AddWrapper(PlotWrapper(new UIWrapper(QualAppUIComponents.Spectrum, spectraPanel, appState,
                PaneTitle("Spectrum Results State"), "Spectrum Results State", QualHelpIds.IDH_SpectrumResultsWindow, DisplayCategory.MultiItem,
                () => new SpectrumUIUpdateDisplay(), item => IsSpectrum(item) && IsMassSpectrum(item) && item.ItemGroup != ItemGroup.ViewPreview,
                "SpectrumResultsPopupMenuTool", "SpectrumResultsTitlePopupMenu", "AnnotationPopupMenuTool", "DeltaMassCaliperPopupMenuTool")),
                SpectrumResultsMenuItem_Show);

            // The preview filter checks only the group, not the spec type. A UV spectrum in the
            // ViewPreview group matches both this pane and the UV pane.
            m_msPreviewWrapper = AddWrapper(PlotWrapper(new UIWrapper(QualAppUIComponents.DataView, previewPanel, appState,
                PaneTitle("Spectrum View State"), "Spectrum View State", QualHelpIds.IDH_SpectrumPreviewWindow, DisplayCategory.MultiItem,
                () => new SpectrumUIUpdateDisplay(), item => IsSpectrum(item) && item.ItemGroup == ItemGroup.ViewPreview,
                "SpectrumViewMenuTool", "SpectrumViewTitlePopupMenu")),
                SpectrumPreviewMenuItem_Show);

            // Only the spec type is checked, not the group, so UV spectra of any group match.
            m_uvResultsWrapper = AddWrapper(PlotWrapper(new UIWrapper(QualAppUIComponents.UV, uvResultsPanel, appState,
                PaneTitle("UV Results State"), "UV Results State", QualHelpIds.IDH_UVResultsWindow, DisplayCategory.MultiItem,
                () => new SpectrumUIUpdateDisplay(), item => IsSpectrum(item) && UIWrapper.RetrieveSpecType(item) == SpecType.UV,
                "UVResultsPopupMenuTool", "UVResultsTitlePopupMenu", "AnnotationPopupMenuTool")),
                UVResultsMenuItem_Show);

            // A specialised wrapper class with the same spectrum control type as the other plot
            // panes. It lists the UV pane's popup and title menu keys plus the caliper menu.
            m_deconvolutionResultsWrapper = AddWrapper(PlotWrapper(new UIWrapperDeconvolutionResults(QualAppUIComponents.Decon, deconvolutionPanel, appState,
                PaneTitle("Deconvolution Results State"), "Deconvolution Results State", QualHelpIds.IDH_DeconvolutionWindow, DisplayCategory.MultiItem,
                () => new SpectrumUIUpdateDisplay(), item => IsSpectrum(item) && UIWrapper.RetrieveSpecType(item) == SpecType.Deconvoluted,
                "UVResultsPopupMenuTool", "UVResultsTitlePopupMenu", "AnnotationPopupMenuTool", "DeltaMassCaliperPopupMenuTool")),
                DeconvolutionResultsMenuItem_Show);

            // SingleItem pane whose control is created in overlaid mode. The filter takes items of
            // the mirror plot group but drops the MirrorPlotParent item itself.
            m_deconvolutionMirrorWrapper = AddWrapper(PlotWrapper(new UIWrapperDeconvolutionMirrorPlot(QualAppUIComponents.DeconMirror, deconvolutionMirrorPanel, appState,
                PaneTitle("Deconvolution Mirror Results State"), "Deconvolution Mirror Results State", QualHelpIds.IDH_DeconvolutionMirrorWindow, DisplayCategory.SingleItem,
                () => new SpectrumMirrorPlotUIUpdateDisplay { PaneMode = PaneMode.Overlaid }, item => item.ItemGroup == ItemGroup.DECON_MIRROR_PLOT && item.ItemType != ItemType.MirrorPlotParent,
                "DeconMirrorPopupMenuTool", "AnnotationPopupMenuTool", "DeltaMassCaliperPopupMenuTool")),
                DeconvolutionMirrorResultsMenuItem_Show);

            // Its filter accepts only the one created-plot type, and it is drawn by a plain
            // QualPlotControl rather than the update-display controls above.
            UIWrapper difference = PlotWrapper(new UIWrapperDifferenceResults(QualAppUIComponents.DiffSpectra, differencePanel, appState,
                PaneTitle("Difference Results State"), "Difference Results State", QualHelpIds.IDH_DifferenceResultsWindow, DisplayCategory.SiblingDocs,
                () => new QualPlotControl(), item => item.ItemType == ItemType.CREATED_PLOT_DECON_DIFFERENCE,
                "DifferenceResultsPopupMenuTool", "UVResultsTitlePopupMenu", "AnnotationPopupMenuTool", "DeltaMassCaliperPopupMenuTool"));
            // This is added on top of PlotWrapper's auto show, so the pane both opens by itself
            // and follows only the highlighted item.
            difference.HighlightedOnly = true;
            m_differenceResultsWrapper = AddWrapper(difference, DifferenceResultsMenuItem_Show);

            // A table lists the menus its entries are chosen from, submenus included: the window finds the
            // pane of an entry by the key of the menu that owns it (the header menu, the level submenus).
            UIWrapper compoundList = new UIWrapper(QualAppUIComponents.CompoundTable, compoundTablePanel, appState,
                PaneTitle("Compound List State"), "Compound List State", QualHelpIds.IDH_CombinedCompoundListWindow, DisplayCategory.MultiItem,
                () => new CombinedCompoundTable(), IsCompound,
                "CompoundListPopupMenuTool", "Copy Column to Clipboard PopupMenu", "SampleInfoHeaderPopupMenuTool", "Add SampleInfo Columns",
                "DisplayLevelsPopupMenuTool", "ExpandPopupMenuTool", "CollapsePopupMenuTool");
            // The compound list does not go through TableWrapper, so it keeps its table layout key
            // without being limited to highlighted items. Instead it opens automatically like the
            // plot panes.
            compoundList.PSetParamKey_TableLayout = PSetQualWindowLayout.KeyCombinedCompoundTableLayout;
            compoundList.AutoShowSupported = true;
            m_combinedCompoundTableWrapper = AddWrapper(compoundList, CompoundListMenuItem_Show);

            // Unlike the compound list, this table has no popup menu of its own and lists only the
            // shared header, column and level menus.
            UIWrapper compoundId = TableWrapper(new UIWrapperCompoundIdTable(QualAppUIComponents.CompoundIdTable, librarySearchPanel, appState,
                PaneTitle("Compound Id State"), "Compound Id State", QualHelpIds.IDH_CompoundIdListWindow, DisplayCategory.SiblingDocs,
                () => new CompoundIdTable(), IsCompound, "Copy Column to Clipboard PopupMenu", "SampleInfoHeaderPopupMenuTool", "Add SampleInfo Columns",
                "DisplayLevelsPopupMenuTool", "ExpandPopupMenuTool", "CollapsePopupMenuTool"), PSetQualWindowLayout.KeyCompoundIdTableLayout);
            m_compoundIdTableWrapper = AddWrapper(compoundId, CompoundIdTableMenuItem_Show);

            UIWrapper spectrumId = TableWrapper(new UIWrapper(QualAppUIComponents.SpectrumIdTable, spectrumIdPanel, appState,
                PaneTitle("Spectrum Id State"), "Spectrum Id State", QualHelpIds.IDH_SpectrumIdResultsWindow, DisplayCategory.SiblingDocs,
                () => new SpectrumIdTable(), item => IsSpectrum(item) && IsMassSpectrum(item), "Copy Column to Clipboard PopupMenu", "SampleInfoHeaderPopupMenuTool", "Add SampleInfo Columns",
                "DisplayLevelsPopupMenuTool", "ExpandPopupMenuTool", "CollapsePopupMenuTool"),
                PSetQualWindowLayout.KeySpectrumIdTableLayout);
            m_spectrumIdTableWrapper = AddWrapper(spectrumId, SpectrumIdListMenuItem_Show);

            // The two peak tables are built the same way: same control type, same filter, same
            // menus, and each has its own layout key.
            UIWrapper peaksOne = TableWrapper(new UIWrapper(QualAppUIComponents.MSPeaksOne, peakTableOnePanel, appState,
                PaneTitle("Spectrum Peak List One State"), "Spectrum Peak List One State", QualHelpIds.IDH_SpectrumPeakListOneWindow, DisplayCategory.SiblingDocs,
                () => new SpectrumPeakListTable(), IsSpectrum, "PeakListPopupMenuTool", "IntegrationListHeaderPopupMenu", "Add Integration Columns", "Copy Column to Clipboard PopupMenu"),
                PSetQualWindowLayout.KeyPeakTableOneLayout);
            UIWrapper peaksTwo = TableWrapper(new UIWrapper(QualAppUIComponents.MSPeaksTwo, peakTableTwoPanel, appState,
                PaneTitle("Spectrum Peak List Two State"), "Spectrum Peak List Two State", QualHelpIds.IDH_SpectrumPeakListTwoWindow, DisplayCategory.SiblingDocs,
                () => new SpectrumPeakListTable(), IsSpectrum, "PeakListPopupMenuTool", "IntegrationListHeaderPopupMenu", "Add Integration Columns", "Copy Column to Clipboard PopupMenu"),
                PSetQualWindowLayout.KeyPeakTableTwoLayout);
            // Each peak table is linked to the other, one as the sibling for the second data item
            // and the other as the sibling for the first. Both links are set before either table
            // is registered.
            peaksOne.SiblingToDisplaySecondDataItem = peaksTwo;
            peaksTwo.SiblingToDisplayFirstDataItem = peaksOne;
            m_msPeaksOneTableWrapper = AddWrapper(peaksOne, SpectrumPeakListOneMenuItem_Show);
            m_msPeaksTwoTableWrapper = AddWrapper(peaksTwo, SpectrumPeakListTwoMenuItem_Show);

            // MSMS details use the compound filter and only the copy-column menu.
            m_msmsDetailsTableWrapper = AddWrapper(TableWrapper(new UIWrapper(QualAppUIComponents.MSMSDetails, msmsDetailsPanel, appState,
                PaneTitle("MSMS Details State"), "MSMS Details State", QualHelpIds.IDH_MSMSDetailsWindow, DisplayCategory.SiblingDocs,
                () => new MSMSDetailsTable(), IsCompound, "Copy Column to Clipboard PopupMenu"), PSetQualWindowLayout.KeyMSMSDetailsTableLayout),
                MSMSDetailsMenuItem_Show);

            // The integration table accepts all three chromatogram types, compound chromatograms
            // included.
            m_integrationTableWrapper = AddWrapper(TableWrapper(new UIWrapper(QualAppUIComponents.IntegrationTable, integrationTablePanel, appState,
                PaneTitle("Integration Peak List State"), "Integration Peak List State", QualHelpIds.IDH_IntegrationPeakListWindow, DisplayCategory.SiblingDocs,
                () => new IntegrationPeakListTable(), IsChromatogram,
                "IntegrationListPopupMenuTool", "IntegrationListHeaderPopupMenu", "Add Integration Columns", "Copy Column to Clipboard PopupMenu"),
                PSetQualWindowLayout.KeyIntegrationTableLayout),
                IntegrationListMenuItem_Show);

            // A specialised wrapper set up by hand rather than through TableWrapper. It gets a
            // table layout key but not HighlightedOnly.
            UIWrapper sampleInfo = new UIWrapperSampleInfo(QualAppUIComponents.SampleInfoTable, sampleInfoPanel, appState,
                PaneTitle("Sample Information State"), "Sample Information State", QualHelpIds.IDH_SampleInfoWindow, DisplayCategory.SiblingDocs,
                () => new SampleInfoTable(), item => item.ItemType == ItemType.Analysis,
                "SampleInfoPopupMenuTool", "SampleInfoHeaderPopupMenuTool", "Add SampleInfo Columns", "Copy Column to Clipboard PopupMenu",
                "DisplayLevelsPopupMenuTool", "ExpandPopupMenuTool", "CollapsePopupMenuTool");
            sampleInfo.PSetParamKey_TableLayout = PSetQualWindowLayout.KeySampleInfoTableLayout;
            m_sampleInfoTableWrapper = AddWrapper(sampleInfo, SampleInfoMenuItem_Show);

            // MS actuals and sample information share the same filter, items of type Analysis.
            m_msActualsTableWrapper = AddWrapper(TableWrapper(new UIWrapper(QualAppUIComponents.MSActuals, actualsTablePanel, appState,
                PaneTitle("MS Actuals State"), "MS Actuals State", QualHelpIds.IDH_MSActualsWindow, DisplayCategory.SiblingDocs,
                () => new ActualsTable(), item => item.ItemType == ItemType.Analysis, "MSActualsPopupMenuTool", "Copy Column to Clipboard PopupMenu"),
                PSetQualWindowLayout.KeyMSActualsTableLayout),
                MSActualsMenuItem_Show);

            // The digest table and the sequence editor use the same filter, so a settings node
            // holding a sequence list matches both.
            m_digestListWrapper = AddWrapper(TableWrapper(new UIWrapper(QualAppUIComponents.DigestList, digestListPanel, appState,
                PaneTitle("Digest Table State"), "Digest Table State", QualHelpIds.IDH_DigestListWindow, DisplayCategory.SiblingDocs,
                () => new DigestTable(), IsSequenceItem, "Copy Column to Clipboard PopupMenu"),
                PSetQualWindowLayout.KeyDigestListTableLayout),
                DigestTableMenuItem_Show);

            // The sequence editor's control is built with the help namespace of the window's help
            // provider, read each time the factory runs.
            UIWrapper sequenceEditor = new UIWrapper(QualAppUIComponents.SequenceEditor, sequenceEditorPanel, appState,
                PaneTitle("Sequence Editor State"), "Sequence Editor State", QualHelpIds.IDH_SequenceEditorWindow, DisplayCategory.SiblingDocs,
                () => new SequenceEditor(m_helpProvider.HelpNamespace), IsSequenceItem, "SequenceEditorPopupMenuTool");
            m_sequenceEditorWrapper = AddWrapper(sequenceEditor, SequenceEditorMenuItem_Show);

            UIWrapper sequenceViewer = new UIWrapper(QualAppUIComponents.SequenceViewer, sequenceViewerPanel, appState,
                PaneTitle("Sequence Viewer State"), "Sequence Viewer State", QualHelpIds.IDH_SequenceViewerWindow, DisplayCategory.SiblingDocs,
                () => new SequenceViewer(m_helpProvider.HelpNamespace), item => item.ItemType == ItemType.ResultSequence || item.ItemType == ItemType.SequenceResult,
                "SequenceViewerPopupMenuTool");
            // The viewer accepts two sequence result item types, follows only the highlighted one,
            // and opens automatically.
            sequenceViewer.HighlightedOnly = true;
            sequenceViewer.AutoShowSupported = true;
            m_sequenceViewerWrapper = AddWrapper(sequenceViewer, SequenceViewerMenuItem_Show);

            // No control factory is given, so this wrapper supplies no control of its own here.
            UIWrapper structure = new UIWrapper(QualAppUIComponents.StructureViewer, structureViewerPanel, appState,
                PaneTitle("Structure Viewer State"), "Structure Viewer State", QualHelpIds.IDH_StructureViewerWindow_Overview, DisplayCategory.SiblingDocs,
                null, IsCompound, "StructureViewerPopupMenu");
            structure.HighlightedOnly = true;
            m_structureViewerWrapper = AddWrapper(structure, StructureViewerMenuItem_Show);

            m_heatmapWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.Heatmap, heatmapPanel, appState,
                PaneTitle("Heatmap State"), "Heatmap State", QualHelpIds.IDH_HeatmapResultsWindow, DisplayCategory.MultiItem,
                () => new HeatmapControl(), IsCompound),
                HeatmapMenuItem_Show);

            // Factory, filter and show handler are all null. AddWrapper stores the null as the
            // show delegate but still assigns the shared close handler.
            m_obsoleteTableWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.ObsoleteTable, SequenceMatchTablePanel, appState,
                PaneTitle("Sequence Match Results State"), "Sequence Match Results State", QualHelpIds.IDH_SequenceViewerWindow, DisplayCategory.SiblingDocs,
                null, null),
                null);

            // It reuses the navigation tree's help id and has neither a factory nor a filter.
            m_otherViewerWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.OtherViewer, otherPanel, appState,
                PaneTitle("Other Viewer State"), "Other Viewer State", QualHelpIds.IDH_NavigationTreeWindow, DisplayCategory.SiblingDocs,
                null, null),
                OtherViewerMenuItem_Show);

            // The four compound result panes below have no factory and no filter. They differ only
            // in their component id, panel, title, help id and show handler.
            m_cpdchromResultsWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.CpdChrom, cpdChromResultsPanel, appState,
                PaneTitle("Compound Chromatogram Result State"), "Compound Chromatogram Result State", QualHelpIds.IDH_CpdChromResultWindow, DisplayCategory.MultiItem,
                null, null),
                CpdChromatogramResultsMenuItem_Show);
            m_cpdMSResultsWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.CpdMS, cpdMSResultPanel, appState,
                PaneTitle("Compound MS Spectrum Result State"), "Compound MS Spectrum Result State", QualHelpIds.IDH_CpdMSSpectrumResultsWindow, DisplayCategory.MultiItem,
                null, null),
                CpdMSResultsMenuItem_Show);
            m_cpdMSMSResultsWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.CpdMSMS, cpdMSMSResultPanel, appState,
                PaneTitle("Compound MSMS Spectrum Result State"), "Compound MSMS Spectrum Result State", QualHelpIds.IDH_CpdMSMSSpectrumResultsWindow, DisplayCategory.MultiItem,
                null, null),
                CpdMSMSResultsMenuItem_Show);
            m_cpdotherchromResultsWrapper = AddWrapper(new UIWrapper(QualAppUIComponents.CpdOtherChrom, cpdOverAllChromPanel, appState,
                PaneTitle("Over All Chromatogram Result State"), "Over All Chromatogram Result State", QualHelpIds.IDH_CpdOverAllChromResultsWindow, DisplayCategory.MultiItem,
                null, null),
                CpdOtherChromatogramResultsMenuItem_Show);
        }

        /// <summary>
        /// Registers a wrapper with the window's handlers that show and close it, and loads its
        /// context menus.
        /// </summary>
        private IUIWrapper AddWrapper(UIWrapper wrapper, MenuItemShowDelegate show)
        {
            // Each pane gets its own show handler, but all of them share the single MenuItem_Close
            // handler.
            wrapper.MenuItemShowDelegate = show;
            wrapper.MenuItemCloseDelegate = MenuItem_Close;
            // The map is written through its indexer by wrapper id, so a second wrapper with the
            // same id would replace the first rather than fail.
            m_PLMgrUtilities.IUIWrappers[wrapper.Id] = wrapper;
            // Menus are loaded after the wrapper is in the map, using the menu keys it was
            // constructed with.
            LoadWrapperToolbarsAndMenus(wrapper);
            return wrapper;
        }

        /// <summary>A plot pane: it opens by itself when data for it arrives.</summary>
        private static UIWrapper PlotWrapper(UIWrapper wrapper)
        {
            // The same instance is changed and returned, so the call can be nested inside the
            // AddWrapper argument.
            wrapper.AutoShowSupported = true;
            return wrapper;
        }

        /// <summary>A table of the highlighted item, whose layout the window layout keeps.</summary>
        private static UIWrapper TableWrapper(UIWrapper wrapper, string tableLayoutKey)
        {
            // Both settings are applied to the given instance, which is returned so the helper can
            // be nested.
            wrapper.HighlightedOnly = true;
            wrapper.PSetParamKey_TableLayout = tableLayoutKey;
            return wrapper;
        }

        /// <summary>The caption of the tool that shows a pane.</summary>
        private string PaneTitle(string toolKey)
        {
            // Exists is checked first so that a missing key is never looked up through the
            // indexer. For example, if there is no "Recalibrate" tool, the title is the string
            // "Recalibrate" itself.
            ToolBase tool = ultraToolbarsManager1.Tools.Exists(toolKey) ? ultraToolbarsManager1.Tools[toolKey] : null;
            return tool == null ? toolKey : tool.SharedProps.Caption;
        }

        private static bool IsHighlighted(IDataItem item)
        {
            // An item with no display preferences counts as not highlighted.
            return item.DisplayPreferences != null && item.DisplayPreferences.Highlighted;
        }

        private static bool IsSettingsItem(IDataItem item)
        {
            // Both method and application settings documents count as settings items. This is what
            // keeps them out of the data navigator.
            return item.ItemGroup == ItemGroup.MethodSettingsDocument || item.ItemGroup == ItemGroup.AppSettingsDocument;
        }

        private static bool IsChromatogram(IDataItem item)
        {
            // Plain, extracted-ion and compound chromatograms all count, so panes using this test
            // accept all three types.
            return item.ItemType == ItemType.Chromatogram || item.ItemType == ItemType.EicChrom || item.ItemType == ItemType.CompoundChrom;
        }

        private static bool IsSpectrum(IDataItem item)
        {
            // Both Spectrum and PeakSpectra item types count as spectra, without any check of spec
            // type.
            return item.ItemType == ItemType.Spectrum || item.ItemType == ItemType.PeakSpectra;
        }

        /// <summary>A mass spectrum (not a UV or deconvoluted spectrum).</summary>
        private static bool IsMassSpectrum(IDataItem item)
        {
            // This is a negative test: any spec type other than UV or Deconvoluted passes. It is
            // combined with IsSpectrum wherever it is used.
            SpecType specType = UIWrapper.RetrieveSpecType(item);
            return specType != SpecType.UV && specType != SpecType.Deconvoluted;
        }

        private static bool IsCompound(IDataItem item)
        {
            // The compound list, compound id, MSMS details, structure viewer and heatmap panes all
            // use this one test.
            return item.ItemType == ItemType.Compound;
        }

        /// <summary>A chromatogram or spectrum of a compound's results (shown by the compound panes).</summary>
        private static bool IsCompoundResult(IDataItem item)
        {
            // Only the group is checked, so any item type in the CompoundChromatogram group
            // counts.
            return item.ItemGroup == ItemGroup.CompoundChromatogram;
        }

        /// <summary>
        /// A settings node that holds the method's sequence list: the sequence editor and the digest
        /// table show the list of such a node.
        /// </summary>
        private static bool IsSequenceItem(IDataItem item)
        {
            // Items whose data object is not a settings editor item, or that have no PSets, fall
            // through to false.
            ISettingsEditorItem settings = item.DataObj as ISettingsEditorItem;
            if (settings != null && settings.PSets != null)
            {
                // The loop returns on the first reference whose current PSet is a sequence list.
                // The order of the PSets only affects how soon it stops, not the result.
                foreach (PSetReferences psets in settings.PSets)
                {
                    if (psets.CurrentPSet is IPSetSequenceList)
                    {
                        return true;
                    }
                }
            }
            // This is reached for an empty PSets collection as well as for one with no sequence
            // list.
            return false;
        }
    }
}
