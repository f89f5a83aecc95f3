/*
 * Builds and drives the main window of the qualitative analysis application. It keeps the docked
 * panes, their toolbar managers and the UI wrappers, and passes most user actions to an
 * ApplicationEngine. On load it restores the layout, tags every toolbar and tool with a UIMenuTag,
 * fills the chromatogram and spectrum data-type combo boxes from the engine's PLState and opens
 * the first entry in ApplicationArgs.SampleFiles. It then subscribes to Application.Idle, and on
 * each idle pass it makes the main toolbar's pane buttons show whether each wrapper's pane is
 * open. A dock-manager property handler sends pane closures back to the matching wrapper's close
 * delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;

using DisplayDefinitions;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The class for the Main window.
    /// </summary>
    /// 
    internal partial class MainFormP1 : Form
    {
        #region Private vars

        /// <summary>
        /// Engine that holds PLState, loads bitmaps, opens sample files and handles the forwarded
        /// tool clicks. MainFormP1_Load and every handler below dereference it, so it must be
        /// non-null before the form loads.
        /// </summary>
        private ApplicationEngine m_applicationEngine;

        /// <summary>
        /// Only SampleFiles is read here, once, during load. Only index 0 is opened, and only when
        /// the array is non-empty.
        /// </summary>
        private ApplicationArgs m_applicationArgs;

        private readonly String ASK_ON_EXIT;
        private readonly String ASK_ON_EXIT_CAPTION;

        private readonly String m_WindowLayoutFilename;

        private DASplashScreen m_SplashScreen;

        /// <summary>
        /// Toolbar managers that AddUIMenuTagToToolbarMgrs walks. The Toolbars property returns
        /// this same list instance, so a caller that changes it changes which managers get tagged.
        /// </summary>
        private List<UltraToolbarsManager> m_toolbars;

        /// <summary>
        /// The idle update passes each wrapper to IsOurPaneOpen to set one main-toolbar state
        /// button. The chromatogram and spectrum wrappers also get MenuItemShowDelegate calls when
        /// their data-type combo box changes.
        /// </summary>
        private IUIWrapper m_ChromatogramWrapper;
        private IUIWrapper m_compoundTableWrapper;
        private IUIWrapper m_SpectrumWrapper;
        private IUIWrapper m_msMsSpectrumWrapper;
        private IUIWrapper m_peakListOneTableWrapper;
        private IUIWrapper m_peakListTwoTableWrapper;
        private IUIWrapper m_compareSequenceViewerWrapper;

        private System.ComponentModel.IContainer components;

        internal System.Windows.Forms.Panel panelChromatogram;
        internal System.Windows.Forms.Panel panelSpectrum;
        internal System.Windows.Forms.Panel panelCompoundTable;
        internal Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea MainFormP1_Toolbars_Dock_Area_Left;
        /// <summary>
        /// Holds the StateButtonTools whose keys are the *_STATE constants below. The idle update
        /// keeps their Checked values in line with pane visibility.
        /// </summary>
        internal Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbMgrMainWindow;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea MainFormP1_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea MainFormP1_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea MainFormP1_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl MainFormP1AutoHideControl;
        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow3;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow5;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea MainFormP1UnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea MainFormP1UnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea MainFormP1UnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea MainFormP1UnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea7;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelChromatogram_Toolbars_Dock_Area_Left;
        /// <summary>
        /// Holds the "Data Type - Chrom" combo box and the chromatogram mouse tools that HideTools
        /// makes invisible.
        /// </summary>
        internal Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbMgrChromatogramWindow;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelChromatogram_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelChromatogram_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelChromatogram_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelCompoundTable_Toolbars_Dock_Area_Left;
        internal Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbMgrCompoundWindow;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelCompoundTable_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelCompoundTable_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelCompoundTable_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelSpectrum_Toolbars_Dock_Area_Left;
        /// <summary>
        /// Holds the "Data Type - Spectra" combo box and the spectrum mouse tools that HideTools
        /// makes invisible.
        /// </summary>
        internal Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbMgrSpectrumWindow;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelSpectrum_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelSpectrum_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelSpectrum_Toolbars_Dock_Area_Bottom;
        internal System.Windows.Forms.Panel peakTableOnePanel;
        internal System.Windows.Forms.Panel peakTableTwoPanel;
        internal System.Windows.Forms.Panel sequenceViewerPanel;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea8;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow4;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea6;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea9;
        internal System.Windows.Forms.Panel panelMsMsSpectrum;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow7;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow6;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea10;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelMsMsSpectrum_Toolbars_Dock_Area_Left;
        /// <summary>
        /// Holds the MsMs mouse tools hidden by HideTools, and the list and overlaid mode tools
        /// that AddUIMenuTagToToolbarMgrs marks as not implemented.
        /// </summary>
        internal Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbMgrMsMsSpectrumWindow;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelMsMsSpectrum_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelMsMsSpectrum_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panelMsMsSpectrum_Toolbars_Dock_Area_Bottom;

        /// <summary>
        /// Keys of StateButtonTools in tbMgrMainWindow, one per pane. Each must equal a tool key
        /// there for the idle update to reach that button.
        /// </summary>
        private const string CHROMATOGRAM_RESULTS_STATE = "Chromatogram Results State";
        private const string COMPOUND_LIST_STATE = "Compound List State";
        private const string SPECTRUM_RESULTS_STATE = "Spectrum Results State";
        private const string MSMS_SPECTRUM_RESULTS_STATE = "Ms Ms Spectrum Results State";
        private const string SPECTRUM_PEAK_LIST_ONE_STATE = "Spectrum Peak List One State";
        private const string SPECTRUM_PEAK_LIST_TWO_STATE = "Spectrum Peak List Two State";
        private const string SEQUENCE_VIEWER_STATE = "Sequence Viewer State";

       #endregion

        #region Public properties

        /// <summary>
        /// Returns the dock manager whose PropertyChanged event MainFormP1_Load hooks to detect
        /// closed panes.
        /// </summary>
        public Infragistics.Win.UltraWinDock.UltraDockManager UltraDockManager
        {
            get { return this.ultraDockManager1; }
        }

        /// <summary>
        /// Data member 'tbMgrMainWindow' initialized in the Windows Designer code.
        /// </summary>
        public Infragistics.Win.UltraWinToolbars.UltraToolbarsManager UltraToolbarsManager
        {
            get { return this.tbMgrMainWindow; }
        }

        public IUIWrapper ChromatogramWrapper
        {
            get { return m_ChromatogramWrapper; }
        }

        public IUIWrapper CompoundTableWrapper
        {
            get { return m_compoundTableWrapper; }
        }

        public IUIWrapper SpectrumWrapper
        {
            get { return m_SpectrumWrapper; }
        }

        public IUIWrapper MSMSSpectrumWrapper
        {
            get { return m_msMsSpectrumWrapper; }
        }

        public IUIWrapper PeakListOneTableWrapper
        {
            get { return m_peakListOneTableWrapper; }
        }

        public IUIWrapper PeakListTwoTableWrapper
        {
            get { return m_peakListTwoTableWrapper; }
        }

        public IUIWrapper SequenceViewerWrapper
        {
            get { return m_compareSequenceViewerWrapper; }
        }

        /// <summary>
        /// Returns the live list itself, not a copy.
        /// </summary>
        public List<UltraToolbarsManager> Toolbars
        {
            get
            {
                return m_toolbars;
            }
        }
        #endregion

        /// <summary>
        /// Toolbars are tagged by Key, while tools are tagged by CaptionResolved, the displayed
        /// caption, so two tools with the same caption get tags built from the same text.
        /// m_toolbars must be populated before this runs, because tools missing from it get no tag.
        /// </summary>
        private void AddUIMenuTagToToolbarMgrs()
        {
            // A special object is attached to the Tag property of each toolbar
            // or tool. That may be an icon, a button, or a menu item. The libraries use
            // that object to figure out what Feature that thing is associated with. This will allow
            // for the addition or deletion of a tool/item without having to delete and do the programming
            // again in the libraries.

            // Add a UIMenuTag to each ToolbarsManager.
            foreach (UltraToolbarsManager toolbarMgr in m_toolbars)
            {
                foreach (UltraToolbar toolbar in toolbarMgr.Toolbars)
                {
                    toolbar.Tag = new UIMenuTag(toolbar.Key);
                }
                foreach (ToolBase tool in toolbarMgr.Tools)
                {
                    tool.SharedProps.Tag = new UIMenuTag(tool.CaptionResolved);
                }
            }

            // Temporarily disable some items.
            List<ToolBase> toolbarMenuItemList = new List<ToolBase>();
            try
            {
                // These lookups rely on the tagging loop above having run first. Without a tag,
                // the `as IUIMenuTag` cast yields null and the FeatureConfigKeyString assignment
                // throws.
                toolbarMenuItemList.Add(tbMgrMsMsSpectrumWindow.Tools["List mode - MsMsSpectra"]);
                toolbarMenuItemList.Add(tbMgrMsMsSpectrumWindow.Tools["Overlaid mode - MsMsSpectra"]);

                foreach (var tool in toolbarMenuItemList)
                {
                    (tool.SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = QualFeatureConfig.Key_NotImplemented;
                    // Runs after the feature key is changed, so the engine re-evaluates the tool
                    // against Key_NotImplemented rather than its caption-based tag.
                    m_applicationEngine.PLState.EnableGenericMenuItem(tool);
                }

                toolbarMenuItemList.Clear();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The order matters: layout is restored before anything is selected or hooked, tags exist
        /// before toolbar state is evaluated, and the combo boxes are filled before a sample file
        /// is opened. Exceptions from bitmap loading, tagging and combo filling propagate out of
        /// Load.
        /// </summary>
        public void MainFormP1_Load(object sender, EventArgs e)
        {
            // Restores the saved pane layout before any handler is attached, so the layout load
            // does not go through this form's event logic.
            LoadQualWindowLayoutSettings(true, true);
            this.panelCompoundTable.Select();
            try
            {
                m_applicationEngine.LoadAllBitmaps();
                AddUIMenuTagToToolbarMgrs();
                LoadToolbarComboBoxes();
            }
            catch (Exception)
            {
                throw;
            }

            // Subscribed only after the layout load, so pane visibility changes made during that
            // load do not reach the close handler.
            this.ultraDockManager1.PropertyChanged += new Infragistics.Win.PropertyChangedEventHandler(UltraDockManager1_PropertyChanged);
    
            RestoreAppWindowSizeAndLocation();

            // The window is shown before the data-type combo boxes are filled and before any
            // sample file is opened, so the user sees the form while the file loads.
            this.Show();

            // Both combo loaders read PLState, so the initial selections match the engine's
            // current chromatogram and spectrum types.
            LoadChromTypeComboBox();
            LoadSpecTypeComboBox();

            // A non-empty SampleFiles opens only its first element. An empty array skips opening,
            // and the navigation tools are then enabled or disabled for the no-file state.
            if (m_applicationArgs.SampleFiles.Length > 0)
            {
                    m_applicationEngine.OpenSampleFile(m_applicationArgs.SampleFiles[0]);
            }

            m_applicationEngine.EnableDisableSampleFileNavigationTools();

            // Idle fires each time the message queue empties, so the pane-button sync runs many
            // times per second while the app is quiet.
            Application.Idle += new System.EventHandler(this.Application_Idle);

            // Set the state of the toolbar buttons to be consistent with
            // the application and subsystem states.
            m_applicationEngine.ToolbarStateUpdate_AfterActionItemProcessing(this, null);

            // Hide some tools from the user
            HideTools();

        }

        /// <summary>
        /// Sets SharedProps.Visible, so every instance of each keyed tool is hidden, not just one
        /// toolbar placement. Each key must exist in its manager for the lookup to succeed.
        /// </summary>
        private void HideTools()
        {

            tbMgrChromatogramWindow.Tools["Range Select Mouse Tool - Chrom"].SharedProps.Visible = false;
            tbMgrChromatogramWindow.Tools["Annotation Mouse Tool - Chrom"].SharedProps.Visible = false;


            tbMgrSpectrumWindow.Tools["Range Select Mouse Tool - Spectra"].SharedProps.Visible = false;
            tbMgrSpectrumWindow.Tools["Annotation Mouse Tool - Spectra"].SharedProps.Visible = false;
            tbMgrSpectrumWindow.Tools["Delta Mass Caliper Mouse Tool - Spectra"].SharedProps.Visible = false;

            tbMgrMsMsSpectrumWindow.Tools["Range Select Mouse Tool - MsMsSpectra"].SharedProps.Visible = false;
            tbMgrMsMsSpectrumWindow.Tools["Annotation Mouse Tool - MsMsSpectra"].SharedProps.Visible = false;
            tbMgrMsMsSpectrumWindow.Tools["Delta Mass Caliper Mouse Tool - MsMsSpectra"].SharedProps.Visible = false;
           
        }

        /// <summary>
        /// Loads a list of ChromTypes to show in the user interface
        /// and makes the user's preferred ChromType be the current selection.
        /// </summary>
        private void LoadChromTypeComboBox()
        {
            // The items are added in a fixed order: CalculatedTIC is 0, CalibratedTIC 1,
            // ExtractedMassRange 2, BasePeak 3 and TIC 4. Each DataValue and Tag is the enum
            // itself, which GetSelectedChromType casts back.
            try
            {
                ComboBoxTool cboChromType = tbMgrChromatogramWindow.Tools["Data Type - Chrom"] as ComboBoxTool;
                cboChromType.ValueList.Reset();

                // User only chooses between these chromTypes:
                // BPC, TIC, CalibratedTic and EIC
                // CalculatedTic is a subcategory of TIC 
                // Converted is intended for internal use only.

                ValueListItem vli1 = new ValueListItem();
                ValueListItem vli2 = new ValueListItem();
                ValueListItem vli3 = new ValueListItem();
                ValueListItem vli4 = new ValueListItem();
                ValueListItem vli5 = new ValueListItem();
                // Defaults to 0, so CalculatedTIC, or any PLState type not in the list, selects
                // CalculatedTIC. For example, a PLState type of BasePeak matches only the third
                // test and gives index 3.
                int sectedItemIndex = 0;
                
                vli1.DisplayText = BaseUtilities.GetEnumString(ChromType.CalculatedTIC, true);
                vli1.DataValue = ChromType.CalculatedTIC;
                vli1.Tag = ChromType.CalculatedTIC;

                cboChromType.ValueList.ValueListItems.Add(vli1);
                
                vli2.DisplayText = BaseUtilities.GetEnumString(ChromType.CalibratedTIC, true);
                vli2.DataValue = ChromType.CalibratedTIC;
                vli2.Tag = ChromType.CalibratedTIC;

                cboChromType.ValueList.ValueListItems.Add(vli2);

                if (m_applicationEngine.PLState.ChromatogramType == ChromType.CalibratedTIC)
                {
                    sectedItemIndex = 1;
                }

                vli3.DisplayText = BaseUtilities.GetEnumString(ChromType.ExtractedMassRange, true);
                vli3.DataValue = ChromType.ExtractedMassRange;
                vli3.Tag = ChromType.ExtractedMassRange;

                cboChromType.ValueList.ValueListItems.Add(vli3);

                if (m_applicationEngine.PLState.ChromatogramType == ChromType.ExtractedMassRange)
                {
                    sectedItemIndex = 2;
                }

                vli4.DisplayText = BaseUtilities.GetEnumString(ChromType.BasePeak, true);
                vli4.DataValue = ChromType.BasePeak;
                vli4.Tag = ChromType.BasePeak;

                cboChromType.ValueList.ValueListItems.Add(vli4);

                if (m_applicationEngine.PLState.ChromatogramType == ChromType.BasePeak)
                {
                    sectedItemIndex = 3;
                }

                vli5.DisplayText = BaseUtilities.GetEnumString(ChromType.TIC, true);
                vli5.DataValue = ChromType.TIC;
                vli5.Tag = ChromType.TIC;

                cboChromType.ValueList.ValueListItems.Add(vli5);

                if (m_applicationEngine.PLState.ChromatogramType == ChromType.TIC)
                {
                    sectedItemIndex = 4;
                }

                // The selection is set before the handler is attached, so this initial choice does
                // not trigger ChromTypeComboBox_Clicked.
                cboChromType.SelectedIndex = sectedItemIndex;

                // Each call adds another subscription. MainFormP1_Load calls this once.
                cboChromType.ToolValueChanged +=
                    new ToolEventHandler(this.ChromTypeComboBox_Clicked);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads the SpectrumTypes for the combo box to show in the UI.
        /// </summary>
        private void LoadSpecTypeComboBox()
        {
            // Profile is index 0 and Peak is index 1. Any PLState spectrum type other than Peak
            // leaves Profile selected.
            try
            {
                ComboBoxTool cboSpecType = tbMgrSpectrumWindow.Tools["Data Type - Spectra"] as ComboBoxTool;
                cboSpecType.ValueList.Reset();

                // These are the only spec types the user is allowed to select.
                ValueListItem vli1 = new ValueListItem();
                ValueListItem vli2 = new ValueListItem();
                int sectedItemIndex = 0;

                vli1.DisplayText = BaseUtilities.GetEnumString(SpecType.Profile, true);
                vli1.DataValue = SpecType.Profile;
                vli1.Tag = SpecType.Profile;

                vli2.DisplayText = BaseUtilities.GetEnumString(SpecType.Peak, true);
                vli2.DataValue = SpecType.Peak;
                vli2.Tag = SpecType.Peak;

                if (m_applicationEngine.PLState.SpectrumType == SpecType.Peak)
                {
                    sectedItemIndex = 1;
                }

                cboSpecType.ValueList.ValueListItems.Add(vli1);
                cboSpecType.ValueList.ValueListItems.Add(vli2);

                // As with the chromatogram combo box, the index is set before the handler is
                // attached, so loading does not fire SpecTypeComboBox_Clicked.
                cboSpecType.SelectedIndex = sectedItemIndex;
                cboSpecType.ToolValueChanged +=
                    new ToolEventHandler(this.SpecTypeComboBox_Clicked);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// A combo box on the chromatogram window where the user can choose between several
        /// display (ChromType) options.
        /// </summary>
        private void ChromTypeComboBox_Clicked(object sender, ToolEventArgs e)
        {
            // Removing a newly created delegate works because delegate equality compares target
            // and method. The finally block re-adds the handler even if the wrapper call throws.
            ComboBoxTool comboBoxToolChromType = e.Tool as ComboBoxTool;
            try
            {
                // Disable the tool change event handler.
                comboBoxToolChromType.ToolValueChanged -=
                    new ToolEventHandler(this.ChromTypeComboBox_Clicked);

                // Only a non-null selection refreshes the chromatogram pane. The selected type is
                // not passed in, and GetSelectedChromType reads it from this same combo box.
                ValueListItem item = (ValueListItem)comboBoxToolChromType.SelectedItem;
                if (item != null)
                {
                    
                    // Runs with the handler detached, so value changes made to this combo box
                    // during the refresh do not re-enter this method.
                    m_ChromatogramWrapper.MenuItemShowDelegate(false, false, true, false);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                comboBoxToolChromType.ToolValueChanged +=
                    new ToolEventHandler(this.ChromTypeComboBox_Clicked);
            }
        }

        /// <summary>
        /// A combo box on the Spec window where the user can choose between several
        /// display (SpecType) options.
        /// </summary>
        private void SpecTypeComboBox_Clicked(object sender, ToolEventArgs e)
        {
            // Uses the same detach, act, reattach pattern as the chromatogram handler. The finally
            // block guarantees the handler is reattached.
            ComboBoxTool comboBoxToolSpecType = e.Tool as ComboBoxTool;
            try
            {
                // Disable the tool change event handler.
                comboBoxToolSpecType.ToolValueChanged -=
                    new ToolEventHandler(this.SpecTypeComboBox_Clicked);

                ValueListItem item = (ValueListItem)comboBoxToolSpecType.SelectedItem;
                if (item != null)
                {

                    // Refreshes the spectrum pane while the handler is detached, so combo value
                    // changes made during the refresh do not re-enter here.
                    m_SpectrumWrapper.MenuItemShowDelegate(false, false, true, false);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                comboBoxToolSpecType.ToolValueChanged +=
                    new ToolEventHandler(this.SpecTypeComboBox_Clicked);
            }
        }

        /// <summary>
        /// Reads the enum stored as DataValue by LoadChromTypeComboBox. With no selection it
        /// returns default(ChromType), the enum's zero value.
        /// </summary>
        public ChromType GetSelectedChromType()
        {
            ComboBoxTool cboChromType = 
                tbMgrChromatogramWindow.Tools["Data Type - Chrom"] as ComboBoxTool;
            try
            {
                if (cboChromType.SelectedItem != null)
                {
                    return (ChromType)((ValueListItem)cboChromType.SelectedItem).DataValue;
                }
                else
                {
                    return default(ChromType); // shouldn't ever happen
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the enum stored as DataValue by LoadSpecTypeComboBox. With no selection it returns
        /// default(SpecType), the enum's zero value.
        /// </summary>
        public SpecType GetSelectedSpecType()
        {
            ComboBoxTool cboSpecType =
                tbMgrSpectrumWindow.Tools["Data Type - Spectra"] as ComboBoxTool;
            try
            {
                if (cboSpecType.SelectedItem != null)
                {
                    return (SpecType)((ValueListItem)cboSpecType.SelectedItem).DataValue;
                }
                else
                {
                    return default(SpecType); // shouldn't ever happen
                }
            }
            catch (Exception )
            {
                throw;
            }

        }

        #region Event handlers

        /// <summary>
        /// A wrapper function protects us from exceptions going past the "big boundary".
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Exceptions are caught here so they do not escape into the message loop that raises
            // Idle. They are shown through DisplayUserMessage instead.
            try
            {
                ToolbarStateUpdate_OnIdleEvent(sender, e);
            }
            catch (Exception exc)
            {
                DisplayUserMessage.Show(exc);
            }
        }

        /// <summary>
        /// This event updates the toolbar icon states during the Windows Idle event. Test some global database states
        /// to see if the icons need to be toggled.
        /// </summary>
        void ToolbarStateUpdate_OnIdleEvent(object sender, EventArgs e)
        {
            UltraToolbar toolbar = null;

            try
            {
                // The sync runs only while the failure counter is below its limit. Each caught
                // exception adds one, so once the limit is reached the pane buttons stop updating
                // for this form.
                if (m_countAsserts_OnIdleEvent < m_countAssertsMax_OnIdleEvent)
                {
                    // The toolbar is fetched only so that its Key can appear in the failure text
                    // built below.
                    toolbar = tbMgrMainWindow.Toolbars["MainToolbarUltraToolbar"];

                    // SetCheckOn_ToolbarStateButton catches its own exceptions. Failures that
                    // reach the catch here therefore come from the toolbar lookup or from
                    // IsOurPaneOpen.
                    SetCheckOn_ToolbarStateButton(tbMgrMainWindow, 
                        CHROMATOGRAM_RESULTS_STATE, 
                        m_applicationEngine.IPLMgrUtilities.IsOurPaneOpen(this.m_ChromatogramWrapper));

                    SetCheckOn_ToolbarStateButton(tbMgrMainWindow, 
                        COMPOUND_LIST_STATE, 
                        m_applicationEngine.IPLMgrUtilities.IsOurPaneOpen(this.m_compoundTableWrapper));

                    SetCheckOn_ToolbarStateButton(tbMgrMainWindow, 
                        SPECTRUM_RESULTS_STATE, 
                        m_applicationEngine.IPLMgrUtilities.IsOurPaneOpen(this.m_SpectrumWrapper));

                    SetCheckOn_ToolbarStateButton(tbMgrMainWindow,
                        MSMS_SPECTRUM_RESULTS_STATE,
                        m_applicationEngine.IPLMgrUtilities.IsOurPaneOpen(this.m_msMsSpectrumWrapper));

                    SetCheckOn_ToolbarStateButton(tbMgrMainWindow,
                        SPECTRUM_PEAK_LIST_ONE_STATE,
                        m_applicationEngine.IPLMgrUtilities.IsOurPaneOpen(this.m_peakListOneTableWrapper));

                    SetCheckOn_ToolbarStateButton(tbMgrMainWindow,
                        SPECTRUM_PEAK_LIST_TWO_STATE,
                        m_applicationEngine.IPLMgrUtilities.IsOurPaneOpen(this.m_peakListTwoTableWrapper));

                    SetCheckOn_ToolbarStateButton(tbMgrMainWindow,
                        SEQUENCE_VIEWER_STATE,
                        m_applicationEngine.IPLMgrUtilities.IsOurPaneOpen(this.m_compareSequenceViewerWrapper));
                }
            }
            catch (Exception ex)
            {
                if (m_countAsserts_OnIdleEvent < m_countAssertsMax_OnIdleEvent)
                {
                    // Counting only below the limit keeps the counter from growing once the sync
                    // has stopped.
                    m_countAsserts_OnIdleEvent++;
                    StringBuilder sb = new StringBuilder("Toolbar icon state update during Idle failed. ");
                    sb.Append("If you continue to run this program, the Toolbar icon states will not be updated accurately. ");
                    sb.Append("ToolbarStateUpdateOnIdleEvent processing failed. Current toolbar key = ");
                    sb.Append(toolbar.Key);
                    sb.Append(" ");
                    sb.Append(ex.Message);
                    if (ex.InnerException != null)
                    {
                        sb.AppendLine(ex.InnerException.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the boolean check to the checkState on idle update. 
        /// Disables the events, sets the value and re-enables the events.
        /// </summary>
        private void SetCheckOn_ToolbarStateButton(UltraToolbarsManager toolbarMgr, String key, bool checkedState)
        {
            try
            {
                // Enables the tool before comparing, so the button is refreshed on every idle pass
                // even when its checked state already matches.
                StateButtonTool tool = toolbarMgr.Tools[key] as StateButtonTool;

                m_applicationEngine.PLState.EnableGenericMenuItem(tool); 

                // Writes only when the value differs, so most idle passes make no change and do
                // not toggle the manager's events.
                if (tool.Checked != checkedState)
                {
                    try
                    {
                        // Turns off all events on this manager, so setting Checked
                        // programmatically raises no toolbar events and is not handled as a user
                        // click.
                        toolbarMgr.EventManager.AllEventsEnabled = false;
                        tool.Checked = checkedState;
                    }
                    catch (Exception ex)
                    {
                        DisplayUserMessage.Show(ex);
                    }
                    finally
                    {
                        // Re-enabled in finally, because a failed assignment would otherwise leave
                        // every tool on this manager without events.
                        toolbarMgr.EventManager.AllEventsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayUserMessage.Show(ex);
            }
        }


        /// <summary>
        /// Calls the engine class's MainWindow_ToolClick.
        /// </summary>
       private void MainWindow_ToolClick(object sender, ToolClickEventArgs e)
       {
           // The click handlers below forward sender and event args unchanged and do not catch, so
           // engine exceptions propagate to WinForms.
           m_applicationEngine.MainWindow_ToolClick(sender, e);
       }

        /// <summary>
        /// Calls the engine class's ChromWindow_ToolClick.
        /// </summary>
        private void ChromWindow_ToolClick(object sender, ToolClickEventArgs e)
        {
           m_applicationEngine.ChromWindow_ToolClick(sender, e);
        }

        /// <summary>
        /// Calls the engine class's CompoundWindow_ToolClick.
        /// </summary>
        private void CompoundWindow_ToolClick(object sender, ToolClickEventArgs e)
        {
            m_applicationEngine.CompoundWindow_ToolClick(sender, e);
        }

        /// <summary>
        /// Calls the engine class's SpectrumWindow_ToolClick.
        /// </summary>
        private void SpectrumWindow_ToolClick(object sender, ToolClickEventArgs e)
        {
            m_applicationEngine.SpectrumWindow_ToolClick(sender, e);

        }

        /// <summary>
        /// Calls the engine class's MsMsSpectrumWindow_ToolClick
        /// </summary>
        private void MsMsSpectrumWindow_ToolClick(object sender, ToolClickEventArgs e)
        {
            m_applicationEngine.MsMsSpectrumWindow_ToolClick(sender, e);
        }

        /// <summary>
        /// Event handler for when windows are closed.
        /// </summary>
        void UltraDockManager1_PropertyChanged(object sender, Infragistics.Win.PropertyChangedEventArgs e)
        {
            try
            {
                // The 'sender' refers to the UltraDockManager.
      
                if ((Infragistics.Win.UltraWinDock.PropertyIds)e.ChangeInfo.PropId == Infragistics.Win.UltraWinDock.PropertyIds.PaneVisibility)
                {
                    // FindTrigger(null) finds the change that started this PaneVisibility
                    // notification. Only visibility changes caused by a pane being closed pass the
                    // next test.
                    Infragistics.Shared.PropChangeInfo changeTrigger = e.ChangeInfo.FindTrigger(null);

                    if (changeTrigger != null && (Infragistics.Win.UltraWinDock.PropertyIds)changeTrigger.PropId == Infragistics.Win.UltraWinDock.PropertyIds.Closed)
                    {
                        DockableControlPane pane = changeTrigger.Source as DockableControlPane;
                        // Checking pane.Closed skips notifications where a pane is shown again, so
                        // only closures reach the wrapper.
                        if (pane != null && pane.Closed)
                        {
                            // The app data type will be stored in the Tag property. If the Tag property
                            // is null, this pane did not belong to one of the Core panes.
                            if (pane.Tag != null && pane.Tag is QualAppUIComponents)
                            {
                                QualAppUIComponents dataType = (QualAppUIComponents)pane.Tag;
                                IUIWrapper iWrapper = null;
                                // A QualAppUIComponents tag with no registered wrapper is ignored.
                                // A match calls the wrapper's close delegate with the wrapper
                                // itself as the last argument.
                                if (m_applicationEngine.IPLMgrUtilities.IUIWrappers.TryGetValue(dataType, out iWrapper))
                                {
                                    iWrapper.MenuItemCloseDelegate(true, false, iWrapper);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayUserMessage.Show(ex);
            }
        }


        #endregion

        #region Platform events

        /// <summary>
        /// Forwards the dropdown event straight to the engine with no catch, like the tool-click
        /// forwarders.
        /// </summary>
        private void UltraToolbarsManager_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
        {
            m_applicationEngine.UltraToolbarsManager1_BeforeToolDropdown(sender, e); 
        }

        #endregion
    }
}
