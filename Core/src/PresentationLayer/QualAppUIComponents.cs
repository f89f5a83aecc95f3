namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The panes (and the few menus and sub-tables that stand for one) of the programs' main
    /// windows: the id of each pane wrapper, the tag of its dock pane, of its toolbars and of the
    /// context menus it opens. Callers spell some panes several ways; those names are members of
    /// the same value.
    /// </summary>
    public enum QualAppUIComponents
    {
        /// <summary>No pane.</summary>
        None = 0,
        _NOT_SET = None,

        /// <summary>A tag that names no pane.</summary>
        Invalid = -1,

        // main window (021)
        DataNavigator = 1,
        MethodExplorer = 2,
        QWrp_MethodExplorer = MethodExplorer,
        SettingsEditor = 3,
        /// <summary>The run operations menu is the settings editor's.</summary>
        QualToolbarRunMenu = SettingsEditor,
        Recalibration = 4,
        FormulaCalculator = 5,
        MassCalculator = 6,
        Chrom = 7,
        QWrp_ChromatogramGraph = Chrom,
        ASChromResults = Chrom,
        Spectrum = 8,
        QWrp_SpectraGraph = Spectrum,
        DataView = 9,
        QWrp_MSReview = DataView,
        UV = 10,
        QWrp_UVSpectra = UV,
        Decon = 11,
        DiffSpectra = 12,
        DifferenceUI = DiffSpectra,
        QWrp_DifferenceView = DiffSpectra,
        CompoundTable = 13,
        CombinedCompound = CompoundTable,
        QWrp_CompoundTable = CompoundTable,
        UIT_SubTableCombinedCompound = CompoundTable,
        CompoundIdTable = 14,
        CompoundId = CompoundIdTable,
        UIT_SubTableMSPepSearch = CompoundIdTable,
        SpectrumIdTable = 15,
        SpectrumId = SpectrumIdTable,
        UIT_SubTableSpectrumIdTable = SpectrumIdTable,
        MSPeaksOne = 16,
        MSPeaksTwo = 17,
        MSMSDetails = 18,
        IntegrationTable = 19,
        SampleInfoTable = 20,
        ASSampleInfoTable = SampleInfoTable,
        MSActuals = 21,
        DigestList = 22,
        SequenceEditor = 23,
        SequenceViewer = 24,
        StructureViewer = 25,
        Heatmap = 26,
        DeconMirror = 27,
        ASDeconMirror = DeconMirror,
        ObsoleteTable = 28,
        OtherViewer = 29,
        CpdChrom = 30,
        CpdMS = 31,
        CpdMSMS = 32,
        CpdOtherChrom = 33,

        // names of panes the main window does not hold
        QWrp_ProcessSummary = 40,
        QWrp_OverlaidChromatograms,
        QWrp_OutlierReview,
        QWrp_CDVProcessSummary,
        QWrp_CDVOutlier,
        QWrp_CDVCompoundTable,
        QWrp_CpdIdSpectralGraph,
        QWrp_InfoPanel,
        ASResultsPageB,
        ASMSDetailsDialog,
        MSProfileControl,
        StackedMSProfileControl,
        BackgroundSubtractedMSProfileControl,
        MethodChromatogramContainer,
        MethodSpectrumContainer,
        MethodSequenceGrid,

        // compare viewer (011)
        ChromatogramPlotContainer = 60,
        SpectrumContainer,
        MsMsSpectrumContainer,
        EicPlotContainer,
        CompoundTableContainer,
        /// <summary>The compound compare list is the viewer's compound table.</summary>
        CombinedCompoundComparison = CompoundTableContainer,
        SequenceViewerContainer = 66,
        /// <summary>The compare sequence is the viewer's sequence viewer.</summary>
        CompareSequenceContainer = SequenceViewerContainer,
        OneTableContainer_PL,
        OneTableContainer_PL_2,

        // batch extractor window layout (012's PSetMBEWindowLayout)
        BatchExtractorChromPlot = 80,
        BatchExtractorSpectrumPlot,
        BatchExtractorCompoundGroupTable,
        BatchExtractorCompoundDetailTable,
    }

    /// <summary>
    /// How a pane takes the data items the application layer reports: every item it shows
    /// (MultiItem), the first of its items shared with a sibling pane (SiblingDocs), one item
    /// (SingleItem), or a tool that only listens for resets (ToolComponent).
    /// </summary>
    public enum DisplayCategory
    {
        MultiItem,
        MultiItemComponent = MultiItem,
        SiblingDocs,
        SiblingComponent = SiblingDocs,
        SingleItem,
        ToolComponent,
    }
}
