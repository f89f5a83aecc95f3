using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;

using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The window's constructor and its panes: one wrapper per pane, creating the control that
    /// shows it, with the data items it shows and the engine's handlers that show and close it.
    /// </summary>
    internal partial class MainFormP1
    {
        /// <summary>The default window layout file in the layout folder.</summary>
        private const string DEFAULT_WINDOW_LAYOUT_FILENAME = "QualCompareLayout.xml";

        /// <summary>
        /// Creates the window for the samples of the command line: its controls, the engine that
        /// talks to the application layer, and the panes.
        /// </summary>
        /// <param name="args">The parsed command line.</param>
        internal MainFormP1(ApplicationArgs args)
        {
            ASK_ON_EXIT = "Do you want to exit the program?";
            ASK_ON_EXIT_CAPTION = Application.ProductName;
            m_WindowLayoutFilename = DEFAULT_WINDOW_LAYOUT_FILENAME;
            m_applicationArgs = args;

            InitializeComponent();

            // The chromatogram mouse tools the engine checks (the walk tool is the default one)
            // that the designer does not hold; the toolbar shows none of them.
            foreach (string key in new string[] { "Walk Chromatogram Mouse Tool - Chrom", "Peak Select Mouse Tool - Chrom", "Manual Integration Mouse Tool - Chrom" })
            {
                tbMgrChromatogramWindow.Tools.Add(new StateButtonTool(key, "MouseToolsChrom"));
            }

            m_toolbars = new List<UltraToolbarsManager>(new UltraToolbarsManager[]
            {
                tbMgrMainWindow,
                tbMgrChromatogramWindow,
                tbMgrCompoundWindow,
                tbMgrSpectrumWindow,
                tbMgrMsMsSpectrumWindow
            });

            m_applicationEngine = new ApplicationEngine(args, this);

            InitializeOurWrappers();
        }

        /// <summary>
        /// Creates the pane wrappers and registers them with the engine's utilities.
        /// </summary>
        private void InitializeOurWrappers()
        {
            IAppState appState = m_applicationEngine.AppLogic;

            UIWrapper chromatogram = new UIWrapper(QualAppUIComponents.ChromatogramPlotContainer, panelChromatogram, appState,
                "Chromatogram", CHROMATOGRAM_RESULTS_STATE, QualHelpIds.IDH_QualCompare_ChromatogramCompareResults, DisplayCategory.MultiItem,
                () => new QualComparePlotControl(), null, "ChromatogramResultsPopupMenuTool", "AnnotationPopupMenuTool", "CaliperPopupMenuTool");
            chromatogram.DataItemQueryRunDelegate = m_applicationEngine.DetermineWindowNodes_CompareChromResults;
            m_ChromatogramWrapper = AddWrapper(chromatogram, m_applicationEngine.ChromatogramMenuItem_Show);

            UIWrapper compoundTable = new UIWrapper(QualAppUIComponents.CompoundTableContainer, panelCompoundTable, appState,
                "Compound List", COMPOUND_LIST_STATE, QualHelpIds.IDH_QualCompare_CompoundCompareList, DisplayCategory.MultiItem,
                () => new CompareCompoundTable(), item => item.ItemType == ItemType.DifferentialCompound, "CompoundListPopupMenuTool");
            compoundTable.PSetParamKey_TableLayout = PSetQualWindowLayout.KeyCombinedCompoundTableLayout;
            m_compoundTableWrapper = AddWrapper(compoundTable, m_applicationEngine.CompoundListMenuItem_Show);

            UIWrapper spectrum = new UIWrapper(QualAppUIComponents.SpectrumContainer, panelSpectrum, appState,
                "Spectrum", SPECTRUM_RESULTS_STATE, QualHelpIds.IDH_QualCompare_MSSpectrumCompareResults, DisplayCategory.MultiItem,
                () => new SpectrumUIUpdateDisplay(), null, "ChromatogramResultsPopupMenuTool", "AnnotationPopupMenuTool", "CaliperPopupMenuTool");
            spectrum.DataItemQueryRunDelegate = m_applicationEngine.DetermineWindowNodes_CompareSpectrumResults;
            m_SpectrumWrapper = AddWrapper(spectrum, m_applicationEngine.SpectrumMenuItem_Show);

            UIWrapper msMsSpectrum = new UIWrapper(QualAppUIComponents.MsMsSpectrumContainer, panelMsMsSpectrum, appState,
                "MsMs Spectrum", MSMS_SPECTRUM_RESULTS_STATE, QualHelpIds.IDH_QualCompare_MSMSSpectrumCompareResults, DisplayCategory.MultiItem,
                () => new SpectrumUIUpdateDisplay(), null, "ChromatogramResultsPopupMenuTool", "AnnotationPopupMenuTool", "CaliperPopupMenuTool");
            msMsSpectrum.DataItemQueryRunDelegate = m_applicationEngine.DetermineWindowNodes_CompareMSMSSpectrumResults;
            m_msMsSpectrumWrapper = AddWrapper(msMsSpectrum, m_applicationEngine.MsMsSpectrumMenuItem_Show);

            UIWrapper peakListOne = new UIWrapper(QualAppUIComponents.OneTableContainer_PL, peakTableOnePanel, appState,
                "Peak List One", SPECTRUM_PEAK_LIST_ONE_STATE, QualHelpIds.IDH_QualCompare_ReferenceMSSpectrumPeakList, DisplayCategory.SiblingDocs,
                () => new SpectrumPeakListTable(), null, "CompoundListPopupMenuTool");
            peakListOne.DataItemQueryRunDelegate = m_applicationEngine.DetermineWindowNodes_CompareReferencePeakResults;
            peakListOne.PSetParamKey_TableLayout = PSetQualWindowLayout.KeyPeakTableOneLayout;
            UIWrapper peakListTwo = new UIWrapper(QualAppUIComponents.OneTableContainer_PL_2, peakTableTwoPanel, appState,
                "Peak List Two", SPECTRUM_PEAK_LIST_TWO_STATE, QualHelpIds.IDH_QualCompare_SampleMSSpectrumPeakList, DisplayCategory.SiblingDocs,
                () => new SpectrumPeakListTable(), null, "CompoundListPopupMenuTool");
            peakListTwo.DataItemQueryRunDelegate = m_applicationEngine.DetermineWindowNodes_CompareSamplePeakResults;
            peakListTwo.PSetParamKey_TableLayout = PSetQualWindowLayout.KeyPeakTableTwoLayout;
            m_peakListOneTableWrapper = AddWrapper(peakListOne, m_applicationEngine.SpectrumPeakListOneMenuItem_Show);
            m_peakListTwoTableWrapper = AddWrapper(peakListTwo, m_applicationEngine.SpectrumPeakListTwoMenuItem_Show);

            UIWrapper sequenceViewer = new UIWrapper(QualAppUIComponents.SequenceViewerContainer, sequenceViewerPanel, appState,
                "Sequence Viewer", SEQUENCE_VIEWER_STATE, QualHelpIds.IDH_QualCompare_SequenceCompareCoverageMap, DisplayCategory.MultiItem,
                () => new QualCompareSequenceViewerUIComponent(m_applicationEngine.HelpProvider.HelpNamespace), item => item.ItemType == ItemType.SequenceResult);
            m_compareSequenceViewerWrapper = AddWrapper(sequenceViewer, m_applicationEngine.SequenceViewerMenuItem_Show);
        }

        /// <summary>Registers a wrapper with the engine's handlers that show and close it.</summary>
        private IUIWrapper AddWrapper(UIWrapper wrapper, MenuItemShowDelegate show)
        {
            wrapper.MenuItemShowDelegate = show;
            wrapper.MenuItemCloseDelegate = m_applicationEngine.MenuItem_Close;
            m_applicationEngine.IPLMgrUtilities.IUIWrappers[wrapper.Id] = wrapper;
            return wrapper;
        }
    }
}
