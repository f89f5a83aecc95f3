/*
 * Builds the main window when it is created. Each pane gets a panel, and most panes also get a
 * toolbar manager whose four edge dock areas sit inside that panel. The pane toolbars are loaded
 * by key from the embedded toolbar layouts through one shared ResourceManager. The panels are then
 * hosted as dock panes in three areas, and a status bar is added. The main window's manager is
 * created here, but its menu bar and toolbars load only when LoadMainToolbarsAndMenus runs.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinStatusBar;
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>
    /// The window's designer part: the panels of the panes and the dock manager that arranges them,
    /// the toolbar managers (the main window's and one per pane with toolbars) and their toolbars
    /// and menus, read from QualToolbars.xml by 017's QualToolbarManager, the popup list boxes of the
    /// toolbars and the status bar.
    /// </summary>
    internal partial class QualForm
    {
        /// <summary>The manifest name of the toolbars' captions and tooltips.</summary>
        private const string ToolbarResourcesName = "Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.QualToolbars.xml";

        /// <summary>
        /// Creates the window's components, panels and toolbars.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.m_helpProvider = new HelpProvider();
            this.ultraDockManager1 = new UltraDockManager(this.components);
            this.ultraToolbarsManager1 = new UltraToolbarsManager(this.components);
            this.m_statusBar = new UltraStatusBar();
            this.lineDefinitionListBox1 = new LineDefinitionListBox();
            this.undoListBox = new CoreUndoListBoxControl();
            this.redoListBox = new CoreUndoListBoxControl();
            this.runListBox = new QualMenuDropDownListBox();

            ((ISupportInitialize)this.ultraDockManager1).BeginInit();
            this.SuspendLayout();

            // The panes' panels, with the toolbar managers of those that have toolbars.
            this.treeviewPanel = NewPanel("treeviewPanel");
            this.treeviewToolbarMgr = NewToolbarsManager(this.treeviewPanel, out this._treeviewPanel_Toolbars_Dock_Area_Left,
                out this._treeviewPanel_Toolbars_Dock_Area_Right, out this._treeviewPanel_Toolbars_Dock_Area_Top, out this._treeviewPanel_Toolbars_Dock_Area_Bottom);
            this.methodExplorerPanel = NewPanel("methodExplorerPanel");
            this.methodExplorerToolbarMgr = new UltraToolbarsManager(this.components);
            this.methodExplorerToolbarMgr.DockWithinContainer = this.methodExplorerPanel;
            this.settingseditorPanel = NewPanel("settingseditorPanel");
            this.settingsEditorToolbarMgr = NewToolbarsManager(this.settingseditorPanel, out this._settingseditorPanel_Toolbars_Dock_Area_Left,
                out this._settingseditorPanel_Toolbars_Dock_Area_Right, out this._settingseditorPanel_Toolbars_Dock_Area_Top, out this._settingseditorPanel_Toolbars_Dock_Area_Bottom);
            this.chromPanel = NewPanel("chromPanel");
            this.chromToolbarMgr = NewToolbarsManager(this.chromPanel, out this._chromPanel_Toolbars_Dock_Area_Left,
                out this._chromPanel_Toolbars_Dock_Area_Right, out this._chromPanel_Toolbars_Dock_Area_Top, out this._chromPanel_Toolbars_Dock_Area_Bottom);
            this.spectraPanel = NewPanel("spectraPanel");
            this.spectraToolbarMgr = NewToolbarsManager(this.spectraPanel, out this._spectraPanel_Toolbars_Dock_Area_Left,
                out this._spectraPanel_Toolbars_Dock_Area_Right, out this._spectraPanel_Toolbars_Dock_Area_Top, out this._spectraPanel_Toolbars_Dock_Area_Bottom);
            this.previewPanel = NewPanel("previewPanel");
            this.viewToolbarMgr = NewToolbarsManager(this.previewPanel, out this._previewPanel_Toolbars_Dock_Area_Left,
                out this._previewPanel_Toolbars_Dock_Area_Right, out this._previewPanel_Toolbars_Dock_Area_Top, out this._previewPanel_Toolbars_Dock_Area_Bottom);
            this.uvResultsPanel = NewPanel("uvResultsPanel");
            this.uvToolbarMgr = NewToolbarsManager(this.uvResultsPanel, out this._uvResultsPanel_Toolbars_Dock_Area_Left,
                out this._uvResultsPanel_Toolbars_Dock_Area_Right, out this._uvResultsPanel_Toolbars_Dock_Area_Top, out this._uvResultsPanel_Toolbars_Dock_Area_Bottom);
            this.deconvolutionPanel = NewPanel("deconvolutionPanel");
            this.deconToolbarMgr = NewToolbarsManager(this.deconvolutionPanel, out this._deconvolutionPanel_Toolbars_Dock_Area_Left,
                out this._deconvolutionPanel_Toolbars_Dock_Area_Right, out this._deconvolutionPanel_Toolbars_Dock_Area_Top, out this._deconvolutionPanel_Toolbars_Dock_Area_Bottom);
            this.deconvolutionMirrorPanel = NewPanel("deconvolutionMirrorPanel");
            this.deconMirrorToolbarMgr = NewToolbarsManager(this.deconvolutionMirrorPanel, out this._deconvolutionMirrorPanel_Toolbars_Dock_Area_Left,
                out this._deconvolutionMirrorPanel_Toolbars_Dock_Area_Right, out this._deconvolutionMirrorPanel_Toolbars_Dock_Area_Top, out this._deconvolutionMirrorPanel_Toolbars_Dock_Area_Bottom);
            this.differencePanel = NewPanel("differencePanel");
            this.differenceToolbarMgr = NewToolbarsManager(this.differencePanel, out this._differencePanel_Toolbars_Dock_Area_Left,
                out this._differencePanel_Toolbars_Dock_Area_Right, out this._differencePanel_Toolbars_Dock_Area_Top, out this._differencePanel_Toolbars_Dock_Area_Bottom);
            this.recalibrationPanel = NewPanel("recalibrationPanel");
            this.recalibrationToolbarMgr = NewToolbarsManager(this.recalibrationPanel, out this._recalibrationPanel_Toolbars_Dock_Area_Left,
                out this._recalibrationPanel_Toolbars_Dock_Area_Right, out this._recalibrationPanel_Toolbars_Dock_Area_Top, out this._recalibrationPanel_Toolbars_Dock_Area_Bottom);
            this.formulaCalculatorPanel = NewPanel("formulaCalculatorPanel");
            this.formulaCalculatorToolbarMgr = NewToolbarsManager(this.formulaCalculatorPanel, out this._formulaCalculatorPanel_Toolbars_Dock_Area_Left,
                out this._formulaCalculatorPanel_Toolbars_Dock_Area_Right, out this._formulaCalculatorPanel_Toolbars_Dock_Area_Top, out this._formulaCalculatorPanel_Toolbars_Dock_Area_Bottom);
            this.massCalculatorPanel = NewPanel("massCalculatorPanel");
            this.massCalculatorToolbarMgr = NewToolbarsManager(this.massCalculatorPanel, out this._massCalculatorPanel_Toolbars_Dock_Area_Left,
                out this._massCalculatorPanel_Toolbars_Dock_Area_Right, out this._massCalculatorPanel_Toolbars_Dock_Area_Top, out this._massCalculatorPanel_Toolbars_Dock_Area_Bottom);
            this.compoundTablePanel = NewPanel("compoundTablePanel");
            this.compoundTableToolbarMgr = NewToolbarsManager(this.compoundTablePanel, out this._compoundTablePanel_Toolbars_Dock_Area_Left,
                out this._compoundTablePanel_Toolbars_Dock_Area_Right, out this._compoundTablePanel_Toolbars_Dock_Area_Top, out this._compoundTablePanel_Toolbars_Dock_Area_Bottom);
            this.spectrumIdPanel = NewPanel("spectrumIdPanel");
            this.spectrumIdToolbarMgr = NewToolbarsManager(this.spectrumIdPanel, out this._spectrumIdPanel_Toolbars_Dock_Area_Left,
                out this._spectrumIdPanel_Toolbars_Dock_Area_Right, out this._spectrumIdPanel_Toolbars_Dock_Area_Top, out this._spectrumIdPanel_Toolbars_Dock_Area_Bottom);
            this.librarySearchPanel = NewPanel("librarySearchPanel");
            this.compoundIdToolbarMgr = NewToolbarsManager(this.librarySearchPanel, out this._librarySearchPanel_Toolbars_Dock_Area_Left,
                out this._librarySearchPanel_Toolbars_Dock_Area_Right, out this._librarySearchPanel_Toolbars_Dock_Area_Top, out this._librarySearchPanel_Toolbars_Dock_Area_Bottom);
            this.integrationTablePanel = NewPanel("integrationTablePanel");
            this.peakTableOnePanel = NewPanel("peakTableOnePanel");
            this.peakTableTwoPanel = NewPanel("peakTableTwoPanel");
            this.msmsDetailsPanel = NewPanel("msmsDetailsPanel");
            this.sampleInfoPanel = NewPanel("sampleInfoPanel");
            this.actualsTablePanel = NewPanel("actualsTablePanel");
            this.heatmapPanel = NewPanel("heatmapPanel");
            this.structureViewerPanel = NewPanel("structureViewerPanel");
            this.sequenceEditorPanel = NewPanel("sequenceEditorPanel");
            this.sequenceViewerPanel = NewPanel("sequenceViewerPanel");
            this.SequenceMatchTablePanel = NewPanel("SequenceMatchTablePanel");
            this.digestListPanel = NewPanel("digestListPanel");
            this.otherPanel = NewPanel("otherPanel");
            this.cpdChromResultsPanel = NewPanel("cpdChromResultsPanel");
            this.cpdMSResultPanel = NewPanel("cpdMSResultPanel");
            this.cpdMSMSResultPanel = NewPanel("cpdMSMSResultPanel");
            this.cpdOverAllChromPanel = NewPanel("cpdOverAllChromPanel");

            // The pane toolbars, from their layouts in QualToolbars.xml.
            ResourceManager toolbarResources = new ResourceManager(ToolbarResourcesName, Assembly.GetExecutingAssembly());
            LoadPaneToolbars(toolbarResources, this.treeviewToolbarMgr, "treeviewToolbar");
            LoadPaneToolbars(toolbarResources, this.settingsEditorToolbarMgr, "settingsEditorToolbar");
            // The method editor's run tool: its button runs the operation it names (the toolbar's click
            // handler), its arrow lists the section's operations.
            ((PopupControlContainerTool)this.settingsEditorToolbarMgr.Tools["Run Operations Settings - Settings"]).DropDownArrowStyle = DropDownArrowStyle.Segmented;
            LoadPaneToolbars(toolbarResources, this.chromToolbarMgr, "chromToolbar", "AnnotationToolbar - Chrom");
            LoadPaneToolbars(toolbarResources, this.spectraToolbarMgr, "spectraToolbar", "AnnotationToolbar - Spectra", "CaliperToolbar - Spectra");
            LoadPaneToolbars(toolbarResources, this.viewToolbarMgr, "viewToolbar");
            LoadPaneToolbars(toolbarResources, this.uvToolbarMgr, "uvToolbar", "AnnotationToolbar - UV");
            LoadPaneToolbars(toolbarResources, this.deconToolbarMgr, "deconToolbar", "AnnotationToolbar - Decon", "CaliperToolbar - Decon");
            LoadPaneToolbars(toolbarResources, this.deconMirrorToolbarMgr, "deconMirrorToolbar");
            LoadPaneToolbars(toolbarResources, this.differenceToolbarMgr, "differenceToolbar", "AnnotationToolbar - Difference", "CaliperToolbar - Difference");
            LoadPaneToolbars(toolbarResources, this.recalibrationToolbarMgr, "recalibrationToolbar");
            LoadPaneToolbars(toolbarResources, this.formulaCalculatorToolbarMgr, "formulaCalculatorToolbar");
            LoadPaneToolbars(toolbarResources, this.massCalculatorToolbarMgr, "massCalculatorToolbar");
            LoadPaneToolbars(toolbarResources, this.compoundTableToolbarMgr, "compoundTableToolbar");
            LoadPaneToolbars(toolbarResources, this.spectrumIdToolbarMgr, "spectrumIdToolbar");
            LoadPaneToolbars(toolbarResources, this.compoundIdToolbarMgr, "compoundIdToolbar");

            // The main window's menus and toolbars: the manager reads the definitions now; the root
            // tools, menu bar and toolbars are loaded when the wrappers are (LoadMainToolbarsAndMenus).
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.Style = ToolbarStyle.Office2003;
            this.ultraToolbarsManager1.ShowShortcutsInToolTips = true;
            this._QualForm_Toolbars_Dock_Area_Left = NewToolbarsDockArea(this.ultraToolbarsManager1, DockedPosition.Left, "_QualForm_Toolbars_Dock_Area_Left");
            this._QualForm_Toolbars_Dock_Area_Right = NewToolbarsDockArea(this.ultraToolbarsManager1, DockedPosition.Right, "_QualForm_Toolbars_Dock_Area_Right");
            this._QualForm_Toolbars_Dock_Area_Top = NewToolbarsDockArea(this.ultraToolbarsManager1, DockedPosition.Top, "_QualForm_Toolbars_Dock_Area_Top");
            this._QualForm_Toolbars_Dock_Area_Bottom = NewToolbarsDockArea(this.ultraToolbarsManager1, DockedPosition.Bottom, "_QualForm_Toolbars_Dock_Area_Bottom");
            this.m_qualToolbarManager = new QualToolbarManager(this.ultraToolbarsManager1, toolbarResources);

            // The popup list boxes of the toolbars.
            this.lineDefinitionListBox1.Name = "lineDefinitionListBox1";
            this.lineDefinitionListBox1.Size = new Size(220, 200);
            this.undoListBox.Name = "undoListBox";
            this.undoListBox.Size = new Size(300, 150);
            this.redoListBox.Name = "redoListBox";
            this.redoListBox.Size = new Size(300, 150);
            this.runListBox.Name = "runListBox";
            this.runListBox.AutoSize = true;
            this.runListBox.Size = new Size(301, 133);
            this.runListBox.BorderStyle = BorderStyle.Fixed3D;
            this.m_helpProvider.SetShowHelp(this.runListBox, true);

            // The dock panes: the navigator and the method editor at the left, the tables and tool
            // windows in a tab group at the bottom, the plots in the remaining space. The panes of
            // other kinds of data start closed; the View menu shows them.
            DockAreaPane leftArea = new DockAreaPane(DockedLocation.DockedLeft);
            leftArea.ChildPaneStyle = ChildPaneStyle.HorizontalSplit;
            leftArea.Size = new Size(330, 800);
            leftArea.Panes.AddRange(new DockablePaneBase[] {
                NewDockPane(this.treeviewPanel, QualAppUIComponents.DataNavigator, "Data Navigator", false),
                NewDockPane(this.methodExplorerPanel, QualAppUIComponents.MethodExplorer, "Method Explorer", true),
                NewDockPane(this.settingseditorPanel, QualAppUIComponents.SettingsEditor, "Method Editor", false) });

            DockAreaPane bottomArea = new DockAreaPane(DockedLocation.DockedBottom);
            bottomArea.ChildPaneStyle = ChildPaneStyle.TabGroup;
            bottomArea.Size = new Size(900, 260);
            bottomArea.Panes.AddRange(new DockablePaneBase[] {
                NewDockPane(this.compoundTablePanel, QualAppUIComponents.CompoundTable, "Compound List", false),
                NewDockPane(this.integrationTablePanel, QualAppUIComponents.IntegrationTable, "Integration Peak List", false),
                NewDockPane(this.peakTableOnePanel, QualAppUIComponents.MSPeaksOne, "MS Peak List 1", false),
                NewDockPane(this.peakTableTwoPanel, QualAppUIComponents.MSPeaksTwo, "MS Peak List 2", true),
                NewDockPane(this.librarySearchPanel, QualAppUIComponents.CompoundIdTable, "Compound Identification Results", true),
                NewDockPane(this.spectrumIdPanel, QualAppUIComponents.SpectrumIdTable, "Spectrum Identification Results", true),
                NewDockPane(this.msmsDetailsPanel, QualAppUIComponents.MSMSDetails, "MS/MS Details", true),
                NewDockPane(this.sampleInfoPanel, QualAppUIComponents.SampleInfoTable, "Sample Information", true),
                NewDockPane(this.actualsTablePanel, QualAppUIComponents.MSActuals, "MS Actuals", true),
                NewDockPane(this.heatmapPanel, QualAppUIComponents.Heatmap, "Heatmap", true),
                NewDockPane(this.structureViewerPanel, QualAppUIComponents.StructureViewer, "Structure Viewer", true),
                NewDockPane(this.sequenceEditorPanel, QualAppUIComponents.SequenceEditor, "Sequence Editor", true),
                NewDockPane(this.sequenceViewerPanel, QualAppUIComponents.SequenceViewer, "Sequence Viewer", true),
                NewDockPane(this.SequenceMatchTablePanel, QualAppUIComponents.ObsoleteTable, "Sequence Match Results", true),
                NewDockPane(this.digestListPanel, QualAppUIComponents.DigestList, "Digest List", true),
                NewDockPane(this.formulaCalculatorPanel, QualAppUIComponents.FormulaCalculator, "Formula Calculator", true),
                NewDockPane(this.massCalculatorPanel, QualAppUIComponents.MassCalculator, "Mass Calculator", true),
                NewDockPane(this.recalibrationPanel, QualAppUIComponents.Recalibration, "Recalibration", true),
                NewDockPane(this.otherPanel, QualAppUIComponents.OtherViewer, "Other Viewer", true) });

            DockAreaPane plotArea = new DockAreaPane(DockedLocation.DockedTop);
            plotArea.ChildPaneStyle = ChildPaneStyle.HorizontalSplit;
            plotArea.Size = new Size(900, 560);
            plotArea.Panes.AddRange(new DockablePaneBase[] {
                NewDockPane(this.chromPanel, QualAppUIComponents.Chrom, "Chromatogram Results", false),
                NewDockPane(this.spectraPanel, QualAppUIComponents.Spectrum, "MS Spectrum Results", false),
                NewDockPane(this.previewPanel, QualAppUIComponents.DataView, "MS Spectrum Preview", true),
                NewDockPane(this.uvResultsPanel, QualAppUIComponents.UV, "UV Spectrum Results", true),
                NewDockPane(this.deconvolutionPanel, QualAppUIComponents.Decon, "Deconvolution Results", true),
                NewDockPane(this.deconvolutionMirrorPanel, QualAppUIComponents.DeconMirror, "Deconvolution Mirror Plot", true),
                NewDockPane(this.differencePanel, QualAppUIComponents.DiffSpectra, "Difference Results", true),
                NewDockPane(this.cpdChromResultsPanel, QualAppUIComponents.CpdChrom, "Compound Chromatogram Results", true),
                NewDockPane(this.cpdMSResultPanel, QualAppUIComponents.CpdMS, "Compound MS Spectrum Results", true),
                NewDockPane(this.cpdMSMSResultPanel, QualAppUIComponents.CpdMSMS, "Compound MS/MS Spectrum Results", true),
                NewDockPane(this.cpdOverAllChromPanel, QualAppUIComponents.CpdOtherChrom, "Overall Chromatogram Results", true) });

            this.ultraDockManager1.DockAreas.AddRange(new DockAreaPane[] { leftArea, bottomArea, plotArea });
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.LayoutStyle = DockAreaLayoutStyle.FillContainer;
            this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
            this.ultraDockManager1.AfterPaneButtonClick += new PaneButtonEventHandler(this.UltraDockManager1_AfterPaneButtonClick);

            // The status bar: the state of the program, the position in a plot, the memory in use.
            this.m_statusBar.Name = "m_statusBar";
            this.m_statusBar.Dock = DockStyle.Bottom;
            UltraStatusPanel autoStatusPanel = new UltraStatusPanel();
            autoStatusPanel.Key = "AutoStatusInformation";
            autoStatusPanel.SizingMode = PanelSizing.Spring;
            UltraStatusPanel plotPositionPanel = new UltraStatusPanel();
            plotPositionPanel.Key = "PlotPosition";
            plotPositionPanel.Width = 200;
            UltraStatusPanel memoryStatusPanel = new UltraStatusPanel();
            memoryStatusPanel.Key = "MemoryStatus";
            memoryStatusPanel.Width = 160;
            this.m_statusBar.Panels.AddRange(new UltraStatusPanel[] { autoStatusPanel, plotPositionPanel, memoryStatusPanel });

            // The window.
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1280, 900);
            this.Controls.Add(this.m_statusBar);
            this.Controls.Add(this._QualForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._QualForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._QualForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._QualForm_Toolbars_Dock_Area_Top);
            this.KeyPreview = true;
            this.Name = "QualForm";
            this.Text = Application.ProductName;
            this.StartPosition = FormStartPosition.Manual;
            this.Load += new EventHandler(this.QualForm_OnLoad);

            ((ISupportInitialize)this.ultraDockManager1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>A pane's panel.</summary>
        private static Panel NewPanel(string name)
        {
            Panel panel = new Panel();
            panel.Name = name;
            // Fill makes the panel take the whole dock pane that hosts it, so this size is only a
            // starting value.
            panel.Dock = DockStyle.Fill;
            panel.Size = new Size(400, 300);
            return panel;
        }

        /// <summary>A toolbar manager whose toolbars stand at the edges of a pane's panel.</summary>
        private UltraToolbarsManager NewToolbarsManager(Panel panel, out UltraToolbarsDockArea left, out UltraToolbarsDockArea right,
            out UltraToolbarsDockArea top, out UltraToolbarsDockArea bottom)
        {
            UltraToolbarsManager manager = new UltraToolbarsManager(this.components);
            manager.DockWithinContainer = panel;
            // Magenta pixels in the tool images are drawn as transparent.
            manager.ImageTransparentColor = Color.Magenta;
            manager.ShowQuickCustomizeButton = false;
            manager.ShowShortcutsInToolTips = true;
            manager.Style = ToolbarStyle.Office2003;
            // The names follow the panel's fields, so panel "chromPanel" gives
            // "_chromPanel_Toolbars_Dock_Area_Left".
            left = NewToolbarsDockArea(manager, DockedPosition.Left, "_" + panel.Name + "_Toolbars_Dock_Area_Left");
            right = NewToolbarsDockArea(manager, DockedPosition.Right, "_" + panel.Name + "_Toolbars_Dock_Area_Right");
            top = NewToolbarsDockArea(manager, DockedPosition.Top, "_" + panel.Name + "_Toolbars_Dock_Area_Top");
            bottom = NewToolbarsDockArea(manager, DockedPosition.Bottom, "_" + panel.Name + "_Toolbars_Dock_Area_Bottom");
            // The areas are added to the same panel the manager docks within, in the same order
            // used for the main window's areas.
            panel.Controls.Add(left);
            panel.Controls.Add(right);
            panel.Controls.Add(bottom);
            panel.Controls.Add(top);
            return manager;
        }

        private static UltraToolbarsDockArea NewToolbarsDockArea(UltraToolbarsManager manager, DockedPosition position, string name)
        {
            // This only ties the area to its manager. The caller still has to add it to a
            // container: the pane's panel, or the form itself.
            UltraToolbarsDockArea area = new UltraToolbarsDockArea();
            area.Name = name;
            area.DockedPosition = position;
            area.ToolbarsManager = manager;
            return area;
        }

        /// <summary>The toolbars of a pane's manager, from their layouts in QualToolbars.xml.</summary>
        private static void LoadPaneToolbars(ResourceManager toolbarResources, UltraToolbarsManager manager, params string[] toolbarKeys)
        {
            // A new wrapper is made for each call and dropped on return, while the toolbars stay
            // in the manager.
            IQualToolbarManager paneToolbars = new QualToolbarManager(manager, toolbarResources);
            foreach (string key in toolbarKeys)
            {
                // The returned toolbar is discarded; the call is made only to load it into the
                // manager.
                paneToolbars.GetToolbar(key);
            }
        }

        /// <summary>
        /// Loads the main window's root tools (LoadInitialToolbarsAndMenus), then its menu bar and
        /// toolbars from their layouts.
        /// </summary>
        private void LoadMainToolbarsAndMenus()
        {
            // The root tools are loaded first, and only then the three layouts by key.
            LoadInitialToolbarsAndMenus();
            m_qualToolbarManager.GetToolbar("MainMenuBar");
            m_qualToolbarManager.GetToolbar("MainToolbarUltraToolbar");
            m_qualToolbarManager.GetToolbar("MainCpdToolbarUltraToolbar");
        }

        /// <summary>A dock pane around a pane's panel, tagged with the pane's id.</summary>
        private static DockableControlPane NewDockPane(Panel panel, QualAppUIComponents id, string text, bool closed)
        {
            // The panel's Name becomes the pane's key, so two panels with the same name would give
            // two panes the same key.
            DockableControlPane pane = new DockableControlPane(panel.Name, text, panel);
            pane.Tag = id;
            pane.TextTab = text;
            // A closed pane is still built and docked but stays hidden until it is shown. For
            // example, Method Explorer starts closed while Data Navigator and Method Editor start
            // open.
            pane.Closed = closed;
            return pane;
        }
    }
}
