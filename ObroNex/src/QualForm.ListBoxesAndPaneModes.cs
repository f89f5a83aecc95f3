/*
 * Reacts to picks in the dropdown list boxes and toolbar combo boxes of the main qualitative
 * window. Each handler first closes the popup that hosts the control, and most also close every
 * context menu. It then turns the choice into a command for the app layer, changes a plot
 * wrapper's pane mode, or opens the settings editor. Pane-count and unit changes are written onto
 * the parameter set held by m_AppManager and sent as a CmdSetParameters command. Bad combo input
 * puts the stored value back into the combo, with the handler detached while it does so. Most
 * handlers trace a caught exception and then rethrow it.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;

using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  /// <summary>
  /// Main Qualitative Window
  /// </summary>
  internal partial class QualForm : Form
  {
    #region Event Handlers
    /// <summary>
    /// Picking a line definition sends a display-color command for it; a SelectedIndex of -1 (no
    /// selection) sends nothing, though the popups are still closed.
    /// </summary>
    private void LineDefinitionListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        PopupControlContainerTool ddlc = ultraToolbarsManager1.Tools["Assign Color Definition"] as PopupControlContainerTool;
        // The tool must be a PopupControlContainerTool; otherwise "as" gives null, ClosePopup
        // throws, and the catch below traces and rethrows.
        ddlc.ClosePopup();

        CloseAllPopups();

        int index = lineDefinitionListBox1.SelectedIndex;
        if (index != -1)
        {
          ILineDefinition item = lineDefinitionListBox1.Items[index] as ILineDefinition;
          CmdSetDisplayColor cmd = new CmdSetDisplayColor(m_AppManager, item);
          // The tooltip text of the menu tool becomes the command's description.
          cmd.Description = ultraToolbarsManager1.Tools["Assign Color Definition"].ToolTipTextResolved;
          SendAsyncToAppLayer(cmd);
        }
      }
      catch (Exception err)
      {
        // The message is written only when the error level of traceSwitch is enabled, and the bare
        // throw keeps the original stack trace.
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, err.Message);
        throw;
      }
    }

    private void LineDefinitionListBox_SelectedIndexChangedDifference(object sender, EventArgs e)
    {
      // The difference mirror recolors the plot at position 2 of VisiblePlots and keeps the whole
      // line definition, pattern and weight included (colorOnly is false).
      LineDefinitionListBox_SelectedIndexChangedMirror(sender, e, "Assign Color Definition Difference Mirror", 2, false);
    }

    /// <summary>
    /// Shared handler for the three mirror color menus. menuItem names the popup container to close
    /// and also the tool whose tooltip describes the command. plotIndex picks a position in the
    /// mirror display's VisiblePlots, and colorOnly drops the pattern and weight so that only the
    /// color counts.
    /// </summary>
    private void LineDefinitionListBox_SelectedIndexChangedMirror(object sender, EventArgs e, string menuItem, int plotIndex, bool colorOnly)
    {
      try
      {
        PopupControlContainerTool ddlc = ultraToolbarsManager1.Tools[menuItem] as PopupControlContainerTool;
        ddlc.ClosePopup();
        PopupMenuTool popup = ultraToolbarsManager1.Tools["DeconMirrorPopupMenuTool"] as PopupMenuTool;
        // Only the mirror context menu is closed here, not the full set that CloseAllPopups
        // handles.
        CloseThisPopup(popup);

        int index = lineDefinitionListBox1.SelectedIndex;
        if (index != -1)
        {
          ILineDefinition item = lineDefinitionListBox1.Items[index] as ILineDefinition;

          if (colorOnly)
          {
            // just want to set the color on the curve (so initial line width and other items don't matter).
            ILineDefinition iLineDefinition = item.Clone();
            // The clone's pattern is reset to the enum default and its weight to 1, and the clone
            // then takes the place of item for the command.
            iLineDefinition.Pattern = default(LinePattern);
            iLineDefinition.Weight = 1;
            item = iLineDefinition;
          }

          int[] visiblePlots = m_deconvolutionMirrorWrapper.IUIGraphicsDisplay.VisiblePlots;
          // A null array or a short one sends nothing; for example, with two visible plots the
          // difference mirror's plotIndex of 2 is out of range.
          if (visiblePlots != null && plotIndex < visiblePlots.Length)
          {
            // The data item is named by the ordinal stored in VisiblePlots, not by plotIndex
            // itself; if VisiblePlots is {4, 7}, the top mirror (index 0) recolors ordinal 4.
            int ordinal = visiblePlots[plotIndex];
            CmdSetDataItemDisplayColor cmd = new CmdSetDataItemDisplayColor(m_AppManager, item, ordinal);
            cmd.Description = ultraToolbarsManager1.Tools[menuItem].ToolTipTextResolved;
            SendAsyncToAppLayer(cmd);
          }
        }
      }
      catch (Exception err)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, err.Message);
        throw;
      }
    }

    private void LineDefinitionListBox_SelectedIndexChangedTop(object sender, EventArgs e)
    {
      // Top mirror: position 0 of the visible plots, color only.
      LineDefinitionListBox_SelectedIndexChangedMirror(sender, e, "Assign Color Definition Mirror Top", 0, true);
    }

    private void LineDefinitionListBox_SelectedIndexChangedBottom(object sender, EventArgs e)
    {
      // Bottom mirror: position 1 of the visible plots, color only.
      LineDefinitionListBox_SelectedIndexChangedMirror(sender, e, "Assign Color Definition Mirror Bottom", 1, true);
    }

    /// <summary>
    /// Closes each context menu in the fixed list one after another. A tool that is not a
    /// PopupMenuTool comes back as null from "as" and is skipped by CloseThisPopup.
    /// </summary>
    private void CloseAllPopups()
    {
      PopupMenuTool tool = null;

      tool = ultraToolbarsManager1.Tools["Edit"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["ChromResultsPopupMenu"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["SequenceEditorPopupMenuTool"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["SequenceViewerPopupMenuTool"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["SpectrumViewMenuTool"] as PopupMenuTool;
      CloseThisPopup(tool);
      
      tool = ultraToolbarsManager1.Tools["SpectrumResultsPopupMenuTool"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["StructureViewerPopupMenu"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["UVResultsPopupMenuTool"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["DeconMirrorPopupMenuTool"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["DifferenceResultsPopupMenuTool"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewPopupMenu"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewSequencePopup"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewAnalysisPopup"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewUserChromPopup"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewUserSpectraPopup"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewBackgroundSpectraPopup"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewCompoundSpectraPopup"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewCompoundChromPopup"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewCompoundPopup"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewGenericPopup"] as PopupMenuTool;
      CloseThisPopup(tool);

      tool = ultraToolbarsManager1.Tools["TreeviewUVSpectraPopup"] as PopupMenuTool;
      CloseThisPopup(tool);

    }
    private static void CloseThisPopup(PopupMenuTool popup)
    {
      // The null check lets callers pass the result of an "as" cast without checking it first.
      if (popup != null)
      {
        popup.ClosePopup();
      }
    }

    /// <summary>
    /// Closes the undo containers on both toolbar managers, the main one and the settings editor,
    /// and then all context menus. The list box's Count is passed to SendUndoToAppLayer with true
    /// for undo; a Count of zero sends nothing.
    /// </summary>
    private void UndoListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        PopupControlContainerTool ddlc = ultraToolbarsManager1.Tools["Undo Container"] as PopupControlContainerTool;
        ddlc.ClosePopup();
        ddlc = settingsEditorToolbarMgr.Tools["Undo Container Settings - Settings"] as PopupControlContainerTool;
        ddlc.ClosePopup();

        CloseAllPopups();

        // Count is used here, not SelectedIndex, so the value handed on is whatever undoListBox
        // reports as its count.
        int index = undoListBox.Count;
        if (index > 0)
        {          
          SendUndoToAppLayer(true, index);
        }
      }
      catch (Exception err)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, err.Message);
        throw;
      }
    }

    /// <summary>
    /// Mirror of the undo handler: closes both redo containers, then passes redoListBox.Count with
    /// false to SendUndoToAppLayer; a count of zero sends nothing.
    /// </summary>
    private void RedoListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        PopupControlContainerTool ddlc = ultraToolbarsManager1.Tools["Redo Container"] as PopupControlContainerTool;
        ddlc.ClosePopup();
        ddlc = settingsEditorToolbarMgr.Tools["Redo Container Settings - Settings"] as PopupControlContainerTool;
        ddlc.ClosePopup();

        CloseAllPopups();

        int index = redoListBox.Count;
        if (index > 0)
        {          
          SendUndoToAppLayer(false, index);
        }
      }
      catch (Exception err)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, err.Message);
        throw;
      }
    }

    /// <summary>
    /// Closes the run-operations settings popup and all context menus, then opens the settings flow
    /// through SettingsMenuItem_Click. The list box is passed as sender, with null event args and
    /// no extra parameter buttons.
    /// </summary>
    private void RunListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        PopupControlContainerTool ddlc = settingsEditorToolbarMgr.Tools["Run Operations Settings - Settings"] as PopupControlContainerTool;
        ddlc.ClosePopup();

        CloseAllPopups();

        SettingsMenuItem_Click(sender, null, ParamControlButtons.None);
      }
      catch (Exception err)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, err.Message);
        throw;
      }
    }

    private void SpectraOverlaidModeButton_Clicked(object sender, ToolEventArgs e, PaneMode paneMode)
    {
      try
      {
        // The layout flag is true only for OverlaidMode; it is stored before the wrapper is
        // touched, so it changes even when the plot control does not exist.
        m_PLState.PSetPresentationLayer.QualWindowLayout.SpectraOverlaid = paneMode == PaneMode.OverlaidMode;

        // Hands the MS results wrapper to the shared helper, which applies the mode only if that
        // wrapper exists.
        OverlaidModeButton_Clicked(m_msResultsWrapper, paneMode);
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    private void ChromOverlaidModeButton_Clicked(object sender, ToolEventArgs e, PaneMode paneMode)
    {
      try
      {
        // Chromatogram results: stores the overlaid flag, then applies the mode to the
        // chromatogram wrapper.
        m_PLState.PSetPresentationLayer.QualWindowLayout.ChromOverlaid = paneMode == PaneMode.OverlaidMode;

        OverlaidModeButton_Clicked(m_chromResultsWrapper, paneMode);
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    private void ViewOverlaidModeButton_Clicked(object sender, ToolEventArgs e, PaneMode paneMode)
    {
      try
      {
        // Spectrum preview: stores the ViewOverlaid flag, then applies the mode to the preview
        // wrapper.
        m_PLState.PSetPresentationLayer.QualWindowLayout.ViewOverlaid = paneMode == PaneMode.OverlaidMode;

        OverlaidModeButton_Clicked(m_msPreviewWrapper, paneMode);
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    private void UVOverlaidModeButton_Clicked(object sender, ToolEventArgs e, PaneMode paneMode)
    {
      try
      {
        // UV results: stores the UVOverlaid flag, then applies the mode to the UV wrapper.
        m_PLState.PSetPresentationLayer.QualWindowLayout.UVOverlaid = paneMode == PaneMode.OverlaidMode;

        OverlaidModeButton_Clicked(m_uvResultsWrapper, paneMode);
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    private void DeconOverlaidModeButton_Clicked(object sender, ToolEventArgs e, PaneMode paneMode)
    {
      try
      {
        // Deconvolution results: stores the DeconOverlaid flag, then applies the mode to the
        // deconvolution results wrapper.
        m_PLState.PSetPresentationLayer.QualWindowLayout.DeconOverlaid = paneMode == PaneMode.OverlaidMode;

        OverlaidModeButton_Clicked(m_deconvolutionResultsWrapper, paneMode);
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Sets PaneMode on the wrapper's plot control only when wrapper.Exists is true; otherwise
    /// nothing on screen changes.
    /// </summary>
    private void OverlaidModeButton_Clicked(IUIWrapper wrapper, PaneMode paneMode)
    {
      try
      {
        if (wrapper.Exists)
        {
          wrapper.IQualPlotControlBase.PaneMode = paneMode;
        }
      }
      catch (Exception e)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
        throw;
      }
    }

    /// <summary>
    /// Parses the combo text as a short in the current culture. If the value differs from
    /// SpecResultsPlots, it is written onto the pane-count parameter set and sent asynchronously;
    /// an equal value sends nothing.
    /// </summary>
    private void SpectraPaneCountComboBox_Clicked(object sender, ToolEventArgs e)
    {
      try
      {
        ComboBoxTool comboBoxTool = e.Tool as ComboBoxTool;
        PSetPaneCount paneCountSettings = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as PSetPaneCount;
        short newPaneCount = (short)paneCountSettings.SpecResultsPlots;

        try
        {
          // Any failure here is absorbed by the inner catch: "abc" throws FormatException and
          // "40000" overflows short, and both put the stored count back into the combo.
          newPaneCount = short.Parse(comboBoxTool.Value.ToString(), NumberFormatInfo.CurrentInfo);

          if (newPaneCount != paneCountSettings.SpecResultsPlots)
          {
            // The new count is written onto the parameter set taken from m_AppManager, and that
            // same set goes into the command.
            paneCountSettings.SpecResultsPlots = newPaneCount;

            // Send command
            CmdSetParameters cmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { paneCountSettings });
            cmd.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(paneCountSettings);
            SendAsyncToAppLayer(cmd);
          }
        }
        catch
        {
          // The handler is detached before Value is set so that the programmatic change does not
          // fire ToolValueChanged and re-enter this method; it is attached again afterwards.
          comboBoxTool.ToolValueChanged -= new ToolEventHandler(SpectraPaneCountComboBox_Clicked);
          // The stored count is formatted with the same current culture that the parse uses.
          comboBoxTool.Value = paneCountSettings.SpecResultsPlots.ToString(NumberFormatInfo.CurrentInfo);
          comboBoxTool.ToolValueChanged += new ToolEventHandler(SpectraPaneCountComboBox_Clicked);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Same flow as the spectrum pane count, applied to ChromResultsPlots.
    /// </summary>
    private void ChromPaneCountComboBox_Clicked(object sender, ToolEventArgs e)
    {
      try
      {
        ComboBoxTool comboBoxTool = e.Tool as ComboBoxTool;
        PSetPaneCount paneCountSettings = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as PSetPaneCount;
        short newPaneCount = (short)paneCountSettings.ChromResultsPlots;

        try
        {
          newPaneCount = short.Parse(comboBoxTool.Value.ToString(), NumberFormatInfo.CurrentInfo);

          if (newPaneCount != paneCountSettings.ChromResultsPlots)
          {
            paneCountSettings.ChromResultsPlots = newPaneCount;

            // Send command
            CmdSetParameters cmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { paneCountSettings });
            cmd.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(paneCountSettings);
            SendAsyncToAppLayer(cmd);
          }
        }
        catch
        {
          comboBoxTool.ToolValueChanged -= new ToolEventHandler(ChromPaneCountComboBox_Clicked);
          comboBoxTool.Value = paneCountSettings.ChromResultsPlots.ToString(NumberFormatInfo.CurrentInfo);
          comboBoxTool.ToolValueChanged += new ToolEventHandler(ChromPaneCountComboBox_Clicked);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Same flow for SpecPreviewPlots, the spectrum preview pane count.
    /// </summary>
    private void ViewPaneCountComboBox_Clicked(object sender, ToolEventArgs e)
    {
      try
      {
        ComboBoxTool comboBoxTool = e.Tool as ComboBoxTool;
        PSetPaneCount paneCountSettings = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as PSetPaneCount;
        short newPaneCount = (short)paneCountSettings.SpecPreviewPlots;

        try
        {
          newPaneCount = short.Parse(comboBoxTool.Value.ToString(), NumberFormatInfo.CurrentInfo);

          if (newPaneCount != paneCountSettings.SpecPreviewPlots)
          {
            paneCountSettings.SpecPreviewPlots = newPaneCount;

            // Send command
            CmdSetParameters cmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { paneCountSettings });
            cmd.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(paneCountSettings);
            SendAsyncToAppLayer(cmd);
          }
        }
        catch
        {
          comboBoxTool.ToolValueChanged -= new ToolEventHandler(ViewPaneCountComboBox_Clicked);
          comboBoxTool.Value = paneCountSettings.SpecPreviewPlots.ToString(NumberFormatInfo.CurrentInfo);
          comboBoxTool.ToolValueChanged += new ToolEventHandler(ViewPaneCountComboBox_Clicked);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Same flow for UVResultPlots.
    /// </summary>
    private void UVPaneCountComboBox_Clicked(object sender, ToolEventArgs e)
    {
      try
      {
        ComboBoxTool comboBoxTool = e.Tool as ComboBoxTool;
        PSetPaneCount paneCountSettings = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as PSetPaneCount;
        short newPaneCount = (short)paneCountSettings.UVResultPlots;

        try
        {
          newPaneCount = short.Parse(comboBoxTool.Value.ToString(), NumberFormatInfo.CurrentInfo);

          if (newPaneCount != paneCountSettings.UVResultPlots)
          {
            paneCountSettings.UVResultPlots = newPaneCount;

            // Send command
            CmdSetParameters cmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { paneCountSettings });
            cmd.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(paneCountSettings);
            SendAsyncToAppLayer(cmd);
          }
        }
        catch
        {
          comboBoxTool.ToolValueChanged -= new ToolEventHandler(UVPaneCountComboBox_Clicked);
          comboBoxTool.Value = paneCountSettings.UVResultPlots.ToString(NumberFormatInfo.CurrentInfo);
          comboBoxTool.ToolValueChanged += new ToolEventHandler(UVPaneCountComboBox_Clicked);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Same flow for DeconvolutedMsResultPlots.
    /// </summary>
    private void DeconPaneCountComboBox_Clicked(object sender, ToolEventArgs e)
    {
      try
      {
        ComboBoxTool comboBoxTool = e.Tool as ComboBoxTool;
        PSetPaneCount paneCountSettings = m_AppManager[QualAppSettingsMethod.ParamKeyPaneCount] as PSetPaneCount;
        short newPaneCount = (short)paneCountSettings.DeconvolutedMsResultPlots;

        try
        {
          newPaneCount = short.Parse(comboBoxTool.Value.ToString(), NumberFormatInfo.CurrentInfo);

          if (newPaneCount != paneCountSettings.DeconvolutedMsResultPlots)
          {
            paneCountSettings.DeconvolutedMsResultPlots = newPaneCount;

            // Send command
            CmdSetParameters cmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { paneCountSettings });
            cmd.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(paneCountSettings);
            SendAsyncToAppLayer(cmd);
          }
        }
        catch
        {
          comboBoxTool.ToolValueChanged -= new ToolEventHandler(DeconPaneCountComboBox_Clicked);
          comboBoxTool.Value = paneCountSettings.DeconvolutedMsResultPlots.ToString(NumberFormatInfo.CurrentInfo);
          comboBoxTool.ToolValueChanged += new ToolEventHandler(DeconPaneCountComboBox_Clicked);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Changes the chromatogram x-axis unit to the DataUnit stored in the Tag of the selected combo
    /// item. Choosing the unit already in use sends nothing.
    /// </summary>
    private void ChromUnitsComboBox_Clicked(object sender, ToolEventArgs e)
    {
      try
      {
        ComboBoxTool comboBoxTool = e.Tool as ComboBoxTool;
        IPSetUnits unitDefinitionSettings = m_AppManager[CommonAppSettingsMethod.ParamKeyXUnits] as IPSetUnits;
        DataUnit newDataUnit = unitDefinitionSettings.ChromXValueUnitType;

        try
        {
          ValueListItem item = (ValueListItem)comboBoxTool.SelectedItem;
          // A null SelectedItem, or a Tag that is not a DataUnit, throws here; the inner catch
          // then restores the stored unit in the combo.
          newDataUnit = (DataUnit)item.Tag;

          if (newDataUnit != unitDefinitionSettings.ChromXValueUnitType)
          {
            // Update current unit display ranges before setting units.
            UpdateCurrentZoomRanges();

            unitDefinitionSettings.ChromXValueUnitType = newDataUnit;

            // Send command
            CmdSetParameters cmd = new CmdSetParameters(m_AppManager, new IParameterSet[] { unitDefinitionSettings });
            cmd.Description = m_PLMgrUtilities.FormatDescription_CmdSetParams(unitDefinitionSettings);
            // Unlike the pane-count handlers, this command is sent synchronously, so it has been
            // handed off before the handler returns.
            SendSynchronouslyToAppLayer(cmd);
          }
        }
        catch
        {
          comboBoxTool.ToolValueChanged -= new ToolEventHandler(ChromUnitsComboBox_Clicked);
          // The reset uses the enum's ToString, not culture-aware formatting as the pane-count
          // handlers do.
          comboBoxTool.Value = unitDefinitionSettings.ChromXValueUnitType.ToString();
          comboBoxTool.ToolValueChanged += new ToolEventHandler(ChromUnitsComboBox_Clicked);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
        throw;
      }
    }
    
    #endregion
  }
}
