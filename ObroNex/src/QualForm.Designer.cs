namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  using System;
  using System.ComponentModel;
  using System.IO;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Windows.Forms;
  using Agilent.MassSpectrometry.DataAnalysis;
  using Infragistics.Win.AppStyling.Runtime;
  using Infragistics.Win.UltraWinDock;
  using Infragistics.Win.UltraWinStatusBar;
  using Infragistics.Win.UltraWinToolbars;
  using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties;

  internal partial class QualForm : Form
  {
    private IUIWrapper m_treeviewWrapper;
    private IUIWrapper m_methodExplorerWrapper;
    private IUIWrapper m_methodEditorWrapper;
    private IUIWrapper m_recalibrationWrapper;
    private IUIWrapper m_formulaCalculatorWrapper;
    private IUIWrapper m_massCalculatorWrapper;
    private IUIWrapper m_chromResultsWrapper;
    private IUIWrapper m_msResultsWrapper;
    private IUIWrapper m_msPreviewWrapper;
    private IUIWrapper m_uvResultsWrapper;
    private IUIWrapper m_deconvolutionResultsWrapper;
    private IUIWrapper m_differenceResultsWrapper;
    private IUIWrapper m_combinedCompoundTableWrapper;
    private IUIWrapper m_compoundIdTableWrapper;
    private IUIWrapper m_spectrumIdTableWrapper;
    private IUIWrapper m_msPeaksOneTableWrapper;
    private IUIWrapper m_msPeaksTwoTableWrapper;
    private IUIWrapper m_msmsDetailsTableWrapper;
    private IUIWrapper m_integrationTableWrapper;
    private IUIWrapper m_sampleInfoTableWrapper;
    private IUIWrapper m_msActualsTableWrapper;
    private IUIWrapper m_digestListWrapper;
    private IUIWrapper m_sequenceEditorWrapper;
    private IUIWrapper m_sequenceViewerWrapper;
    private IUIWrapper m_structureViewerWrapper;
    private IUIWrapper m_heatmapWrapper;
    private IUIWrapper m_deconvolutionMirrorWrapper;
    private IUIWrapper m_obsoleteTableWrapper;
    private IUIWrapper m_otherViewerWrapper;
    private IUIWrapper m_cpdchromResultsWrapper;
    private IUIWrapper m_cpdMSResultsWrapper;
    private IUIWrapper m_cpdMSMSResultsWrapper;
    private IUIWrapper m_cpdotherchromResultsWrapper;

    private UIUpdateHighlightEventHandler m_delegateChangeHighlightEvent;
    private UIUpdateHighlightManyEventHandler m_delegateChangeHighlightManyEvent;
    private UIUpdateMarkEventHandler m_delegateChangeMarkEvent;
    private UIUpdateDeleteEventHandler m_delegateDeleteEvent;
    private UIUpdateContextMenuEventHandler m_delegateShowContextMenu;
    private UIUpdateHighlightPeaksEventHandler m_delegateHighlightPeaks;
    private UIGraphicsExtractDefaultEventHandler m_delegateExtractDefaultEvent;
    private UIGraphicsOverlaidModeEventHandler m_delegateOverlaidModeEvent;
    private UIGraphicsMouseModeEventHandler m_delegateMouseModeEvent;
    private UIGraphicsManualIntegrationEventHandler m_delegateManualIntegrationEvent;
    private UIGraphicsAdjustPeakThresholdEventHandler m_delegateAdjustPeakThresholdEvent;
    private UISettingsButtonPressEventHandler m_delegateSettingsButtonPressed;
    private UIViewOrganizationChangedEventHandler m_delegateOrgainzationChangedEvent;
    private UIFormulaSelectedChangedEventHandler m_delegateSelectedFormulaChangedEvent;
    private UISelectedSequenceDefintionChangedEventHandler m_delegateSelectedSequenceDefintionChangedEvent;
    private UIUpdateAnnotationEventHandler m_delegateUpdateAnnotationEvent;
    private UIFragmentIonChangeHighlightEventHandler m_delegateFragmentIonHighlightChange;
    private UIShowLinkDialogEventHandler m_delegateShowLinksDialogEvent;

    private AppManager m_AppManager;
    private IPLState m_PLState;
    private IPLMgrUtilities m_PLMgrUtilities;
    private IQualToolbarManager m_qualToolbarManager;
    private DASplashScreen m_SplashScreen;
    private DualProgressBar m_ProgressBar;
    private AsyncCallback m_OnAsyncCallback;

    /// <summary>
    ///     Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private UltraDockManager ultraDockManager1;
    private AutoHideControl _QualFormAutoHideControl;
    private UnpinnedTabArea _QualFormUnpinnedTabAreaTop;
    private UnpinnedTabArea _QualFormUnpinnedTabAreaBottom;
    private UnpinnedTabArea _QualFormUnpinnedTabAreaLeft;
    private UnpinnedTabArea _QualFormUnpinnedTabAreaRight;
    private UltraToolbarsDockArea _QualForm_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager ultraToolbarsManager1;
    private UltraToolbarsDockArea _QualForm_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _QualForm_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _QualForm_Toolbars_Dock_Area_Bottom;
    private Panel chromPanel;
    private UltraToolbarsManager chromToolbarMgr;
    private UltraToolbarsDockArea _chromPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsDockArea _chromPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _chromPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _chromPanel_Toolbars_Dock_Area_Bottom;
    private Panel spectraPanel;
    private UltraToolbarsDockArea _spectraPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager spectraToolbarMgr;
    private UltraToolbarsDockArea _spectraPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _spectraPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _spectraPanel_Toolbars_Dock_Area_Bottom;
    private DockableWindow dockableWindow6;
    private Panel previewPanel;
    private UltraToolbarsDockArea _previewPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager viewToolbarMgr;
    private UltraToolbarsDockArea _previewPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _previewPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _previewPanel_Toolbars_Dock_Area_Bottom;
    private Panel settingseditorPanel;
    private UltraToolbarsDockArea _settingseditorPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager settingsEditorToolbarMgr;
    private UltraToolbarsDockArea _settingseditorPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _settingseditorPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _settingseditorPanel_Toolbars_Dock_Area_Bottom;
    private DockableWindow dockableWindow2;
    private Panel deconvolutionMirrorPanel;
    private UltraToolbarsManager deconMirrorToolbarMgr;
    private UltraToolbarsDockArea _deconvolutionMirrorPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsDockArea _deconvolutionMirrorPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _deconvolutionMirrorPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _deconvolutionMirrorPanel_Toolbars_Dock_Area_Bottom;
    private Panel treeviewPanel;
    private UltraToolbarsDockArea _treeviewPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager treeviewToolbarMgr;
    private UltraToolbarsDockArea _treeviewPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _treeviewPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _treeviewPanel_Toolbars_Dock_Area_Bottom;
    private WindowDockingArea windowDockingArea2;
    private DockableWindow dockableWindow8;
    private WindowDockingArea windowDockingArea9;
    private UltraStatusBar m_statusBar;
    private LineDefinitionListBox lineDefinitionListBox1;
    private CoreUndoListBoxControl undoListBox;
    private CoreUndoListBoxControl redoListBox;
    private QualMenuDropDownListBox runListBox;
    private DockableWindow dockableWindow11;
    private Panel methodExplorerPanel;
    private DockableWindow dockableWindow1;
    private UltraToolbarsManager methodExplorerToolbarMgr;
    private WindowDockingArea windowDockingArea14;
    private Panel recalibrationPanel;
    private DockableWindow dockableWindow12;
    private UltraToolbarsManager recalibrationToolbarMgr;
    private UltraToolbarsDockArea _recalibrationPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsDockArea _recalibrationPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _recalibrationPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _recalibrationPanel_Toolbars_Dock_Area_Bottom;
    private System.Windows.Forms.HelpProvider m_helpProvider;

    private Panel sampleInfoPanel;
    private Panel compoundTablePanel;
    private DockableWindow dockableWindow13;
    private Panel peakTableOnePanel;
    private Panel peakTableTwoPanel;
    private Panel spectrumIdPanel;
    private Panel formulaCalculatorPanel;
    private Panel massCalculatorPanel;
    private Panel actualsTablePanel;
    private DockableWindow dockableWindow14;
    private DockableWindow dockableWindow16;
    private DockableWindow dockableWindow15;
    private WindowDockingArea windowDockingArea18;
    private WindowDockingArea windowDockingArea17;
    private WindowDockingArea windowDockingArea16;
    private Panel integrationTablePanel;
    private DockableWindow dockableWindow3;
    private WindowDockingArea windowDockingArea12;
    private WindowDockingArea windowDockingArea4;
    private DockableWindow dockableWindow9;
    private DockableWindow dockableWindow7;
    private WindowDockingArea windowDockingArea20;
    private WindowDockingArea windowDockingArea5;
    private WindowDockingArea windowDockingArea21;
    private WindowDockingArea windowDockingArea19;
    private WindowDockingArea windowDockingArea7;
    private DockableWindow dockableWindow10;
    private WindowDockingArea windowDockingArea3;
    private UltraToolbarsManager formulaCalculatorToolbarMgr;
    private UltraToolbarsManager massCalculatorToolbarMgr;
    private UltraToolbarsDockArea _massCalculatorPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsDockArea _massCalculatorPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _massCalculatorPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _massCalculatorPanel_Toolbars_Dock_Area_Bottom;
    private UltraToolbarsDockArea _formulaCalculatorPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsDockArea _formulaCalculatorPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _formulaCalculatorPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _formulaCalculatorPanel_Toolbars_Dock_Area_Bottom;
    private Panel msmsDetailsPanel;
    private Panel uvResultsPanel;
    private DockableWindow dockableWindow17;
    private DockableWindow dockableWindow18;
    private Panel deconvolutionPanel;
    private WindowDockingArea windowDockingArea1;
    private DockableWindow dockableWindow4;
    private DockableWindow dockableWindow5;
    private DockableWindow dockableWindow19;
    private Panel heatmapPanel;
    private DockableWindow dockableWindow20;
    private WindowDockingArea windowDockingArea22;
    private Panel structureViewerPanel;
    private Panel sequenceEditorPanel;
    private DockableWindow dockableWindow21;
    private WindowDockingArea windowDockingArea23;
    private Panel sequenceViewerPanel;
    private Panel SequenceMatchTablePanel;
    private Panel digestListPanel;
    private DockableWindow dockableWindow22;
    private DockableWindow dockableWindow23;
    private DockableWindow dockableWindow24;
    private WindowDockingArea windowDockingArea24;
    private WindowDockingArea windowDockingArea25;
    private WindowDockingArea windowDockingArea26;
    private UltraToolbarsDockArea _uvResultsPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager uvToolbarMgr;
    private UltraToolbarsDockArea _uvResultsPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _uvResultsPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _uvResultsPanel_Toolbars_Dock_Area_Bottom;
    private UltraToolbarsDockArea _deconvolutionPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager deconToolbarMgr;
    private UltraToolbarsDockArea _deconvolutionPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _deconvolutionPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _deconvolutionPanel_Toolbars_Dock_Area_Bottom;
    private DockableWindow dockableWindow25;
    private WindowDockingArea windowDockingArea15;
    private Panel librarySearchPanel;
    private Panel otherPanel;
    private Panel differencePanel;
    private WindowDockingArea windowDockingArea27;
    private DockableWindow dockableWindow26;
    private DockableWindow dockableWindow27;
    private DockableWindow dockableWindow28;
    private UltraToolbarsDockArea _differencePanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager differenceToolbarMgr;
    private UltraToolbarsDockArea _differencePanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _differencePanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _differencePanel_Toolbars_Dock_Area_Bottom;
    private WindowDockingArea windowDockingArea28;
    private WindowDockingArea windowDockingArea29;
    private UltraToolbarsDockArea _compoundTablePanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager compoundTableToolbarMgr;
    private UltraToolbarsDockArea _compoundTablePanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _compoundTablePanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _compoundTablePanel_Toolbars_Dock_Area_Bottom;
    private UltraToolbarsDockArea _spectrumIdPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager spectrumIdToolbarMgr;
    private UltraToolbarsDockArea _spectrumIdPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _spectrumIdPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _spectrumIdPanel_Toolbars_Dock_Area_Bottom;
    private UltraToolbarsDockArea _librarySearchPanel_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager compoundIdToolbarMgr;
    private UltraToolbarsDockArea _librarySearchPanel_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _librarySearchPanel_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _librarySearchPanel_Toolbars_Dock_Area_Bottom;
    private WindowDockingArea windowDockingArea8;
    private WindowDockingArea windowDockingArea10;
    private WindowDockingArea windowDockingArea11;
    private WindowDockingArea windowDockingArea30;
    private WindowDockingArea windowDockingArea31;
    private Panel cpdChromResultsPanel;
    private WindowDockingArea windowDockingArea6;
    private DockableWindow dockableWindow29;
    private Panel cpdMSResultPanel;
    private Panel cpdMSMSResultPanel;
    private WindowDockingArea windowDockingArea32;
    private DockableWindow dockableWindow31;
    private WindowDockingArea windowDockingArea13;
    private DockableWindow dockableWindow30;
    private Panel cpdOverAllChromPanel;
    private WindowDockingArea windowDockingArea33;
    private DockableWindow dockableWindow32;
    private WindowDockingArea windowDockingArea34;
    private DockableWindow dockableWindow33;
    private System.Windows.Forms.Form m_DebugUndoLogForm;

    [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
    private static extern int LockWindowUpdate(int hwndLock);

    /// <summary>
    ///     Details navigation button handlers.
    /// </summary>
    private void CompoundDetailsNavigation_Clicked(object sender, ToolClickEventArgs e, NavigationType navType)
    {
      SwitchNavigationType(sender, e, navType);
    }

    private void SwitchNavigationType(object sender, ToolClickEventArgs e, NavigationType changednavType)
    {
      // Don't do anything if the navigation type has not been changed.
      NavigationType presType = ((PLState)m_PLState).PresentationNavigationType;
      if (presType == changednavType)
      {
        return;
      }

      ((PLState)m_PLState).PresentationNavigationType = changednavType;
      if (changednavType == NavigationType.DetailsNavigation)
      {
        m_PLState.ColorMode_Saved = m_PLState.ColorMode;
        ColorModeMenuItem_Click(sender, e, AppColorMode.White, false);
      }
      else if (changednavType == NavigationType.Classic)
      {
        if (m_PLState.ColorMode_Saved == AppColorMode.White)
        {
          ColorModeMenuItem_Click(sender, e, AppColorMode.Gold, false);
        }
        else
        {
          ColorModeMenuItem_Click(sender, e, m_PLState.ColorMode_Saved, false);
        }
      }

      // if we don't have any stored window positions, load the default positions
      bool defaultLayoutRequired = false;

      if (((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).LastUsedQualWindowLayout.WindowLayout.Length == 0)
      {
        defaultLayoutRequired = true;
      }
      else
      {
        try
        {
          // save existing window positions
          SaveQualWindowLayoutSettings();

          // make a clone of the last saved layout, but change its parameter key name to the lastUsedLayout so that it saved with detailsnav.
          PSetQualWindowLayout switchToLayout = (PSetQualWindowLayout)((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.Clone();

          switchToLayout.UsageKey = PSetPresentationLayer.KeyLastUsedQualWindowLayout;

          // get the last used details navigation layout.
          PSetQualWindowLayout SwitchFromLayout = (PSetQualWindowLayout)((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).LastUsedQualWindowLayout.Clone();

          // change the usage key to the default layout key so that it is saved.
          SwitchFromLayout.UsageKey = PSetPresentationLayer.KeyQualWindowLayout;

          ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout = SwitchFromLayout;
          ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).LastUsedQualWindowLayout = switchToLayout;

          // load existing window positions from current layout
          ReadAndLoadNewWindowLayout(null);
        }
        catch
        {
          MessageBox.Show(Resources.Default_Layout_failed_to_load);
          defaultLayoutRequired = true;
        }
      }

      if (defaultLayoutRequired)
      {
        // save existing window positions
        SaveQualWindowLayoutSettings();

        // make a clone of the last saved layout, but change its parameter key name to the lastUsedLayout so that it saved with detailsnav.
        PSetQualWindowLayout switchFromlayout = (PSetQualWindowLayout)((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).QualWindowLayout.Clone();

        switchFromlayout.UsageKey = PSetPresentationLayer.KeyLastUsedQualWindowLayout;

        ((IPSetPresentationLayerLayouts)m_PLState.PSetPresentationLayer).LastUsedQualWindowLayout = switchFromlayout;

        // get start layout
        IWorkflowItem workflowItem =  GetCurrentWorkflow();

        String workflowLayoutToUse = String.Empty;

        if (changednavType == NavigationType.DetailsNavigation)
        {
          workflowLayoutToUse = workflowItem.CDNDefaultLayoutFilename;
        }
        else
        {
          workflowLayoutToUse = workflowItem.DefaultLayoutFilename;
        }

        if (!String.IsNullOrEmpty(workflowLayoutToUse))
        {
          try
          {
            StringBuilder wfLayPath = new StringBuilder(QualUtilities.GetWindowLayoutPath());
            wfLayPath.Append(Path.DirectorySeparatorChar);
            wfLayPath.Append(workflowLayoutToUse);

            ReadAndLoadNewWindowLayout(wfLayPath.ToString());
          }
          catch
          {
            MessageBox.Show(Resources.Default_Layout_failed_to_load);
          }
        }
      }

      if (changednavType == NavigationType.DetailsNavigation)
      {
        m_PLState.NavigationMode_Saved = m_PLState.NavigationMode;

        CmdChangeNavigationMode detailsNavigation = new CmdChangeNavigationMode(m_AppManager, AppNavigationMode.Details);
        detailsNavigation.Description=
          m_PLMgrUtilities.FormatDescription_ChangingMode(ultraToolbarsManager1.Tools["Navigate by Association"].ToolTipTextResolved, m_PLState.NavigationMode_Saved == AppNavigationMode.Simple);

        SendSynchronouslyToAppLayer(detailsNavigation);
      }
      else if (changednavType == NavigationType.Classic)
      {
        AppNavigationMode savedNavMode;

        if (m_PLState.NavigationMode_Saved == AppNavigationMode.Details)
        {
          savedNavMode = AppNavigationMode.Simple;
        }
        else
        {
          savedNavMode = m_PLState.NavigationMode_Saved;
        }

        CmdChangeNavigationMode classicNavigation = new CmdChangeNavigationMode(m_AppManager, savedNavMode);
        classicNavigation.Description =
          m_PLMgrUtilities.FormatDescription_ChangingMode(ultraToolbarsManager1.Tools["Navigate by Association"].ToolTipTextResolved, m_PLState.NavigationMode_Saved == AppNavigationMode.Simple);

        SendSynchronouslyToAppLayer(classicNavigation);
      }

      UpdateUIAsPerNavigation(changednavType);
    }


    /// <summary>
    ///   Update UI based on navigation
    /// </summary>
    /// <param name="navType"></param>
    private void UpdateUIAsPerNavigation(NavigationType navType)
    {
      UpdateToolsPerNavigation(navType);
      UpdateCpdTableSchemaPerNavigation(navType);
    }

  }
}
