using System;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  /// <summary>
  /// Qual form
  /// </summary>
  internal partial class QualForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Flushes editor data and fills the undo, redo or method settings menu before it drops down.
    /// </summary>
    private void SettingsEditorToolbarMgr_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
    {
      try
      {
        // Passing null flushes the active method or sequence editor whether the dropdown tool sits
        // on a toolbar or a menu. The flush runs before any menu is filled, so the menu reflects
        // pending edits.
        FlushUserDataFromEditors(null);

        // Null when the tool is not a PopupMenuTool. The matched keys are passed on as popups.
        PopupMenuTool popup = e.Tool as PopupMenuTool;
        // Keys must match the tool keys exactly. Any other dropdown only gets the flush.
        switch (e.Tool.Key)
        {
          case "Undo Container Settings - Settings":
            UndoMenuItem_Popup(popup);
            break;

          case "Redo Container Settings - Settings":
            RedoMenuItem_Popup(popup);
            break;

          case "Method Items Popup Settings - Settings":
            MethodItemsSettingsMenuItem_Popup(popup);
            break;
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, Agilent.MassSpectrometry.DataAnalysis.TraceMessages.Caught, ex.Message);
        // Errors are shown to the user here and not rethrown, so a failure does not stop the
        // dropdown.
        DisplayUserMessage.Show(ex);
      }
    }

    /// <summary>
    /// Flush user data from editor that is an active pane. If an event argument is provided, flush editor only if the tool is on toolbar.
    /// If arg is null, flush editor whether tool is on toolbar or menu.
    /// </summary>
    private void FlushUserDataFromEditors(ToolClickEventArgs e)
    {
      // if no args, look for tools on menu or toolbar.
      // if has args, look for tools on toolbar only.
      if (e != null)
      {
        // A click coming from a menu item is skipped here. Only toolbar clicks flush.
        if (!e.Tool.OwnerIsToolbar)
        {
          return;
        }
      }

      // Only the editor whose pane is the active dock pane is flushed. An inactive editor keeps
      // its pending edits.
      if (m_methodEditorWrapper.Exists && ultraDockManager1.PaneFromControl(m_methodEditorWrapper.Panel) == ultraDockManager1.ActivePane)
      {
        m_methodEditorWrapper.IUISettingsDisplay.FlushUserData();
      }
      
      if (m_sequenceEditorWrapper.Exists && ultraDockManager1.PaneFromControl(m_sequenceEditorWrapper.Panel) == ultraDockManager1.ActivePane)
      {
        m_sequenceEditorWrapper.IUISequenceDisplay.FlushUserData();
      }
    }


    /// <summary>
    /// Settings Item's popup.
    /// </summary>
    private void MethodItemsSettingsMenuItem_Popup(PopupMenuTool popup)
    {
      try
      {
        IDataItem[] settingsNodes = m_PLState.MethodSettingsNodes;
        AddOrUpdateChildSettingsNodesOnMenuPopup(this.settingsEditorToolbarMgr, popup, settingsNodes, false,
          10, PLState.Key_ShowOnlyInThisMenu_Method);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLineIf(traceSwitch.TraceError, Agilent.MassSpectrometry.DataAnalysis.TraceMessages.Caught, ex.Message);
        // Rethrown so the dropdown handler reports it to the user.
        throw;
      }
    }
  }
}
