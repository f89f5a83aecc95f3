/*
 * Links the main form's toolbar and dock events to plot and pane state. Combo box handlers read
 * the enum stored in the selected item's Tag. Each handler pushes that value to a plot wrapper's
 * annotations first and then to the presentation-layer parameter set in m_PLState, so the stored
 * setting keeps the last value the plot accepted. If anything fails, the combo is set back from
 * that stored setting while its own handler is detached, so the reset does not raise the event
 * into the same method again. The mass window type handler and the tolerance text box share the
 * separate DA and PPM tolerances kept in m_PLState. The four compound pane Show methods each
 * adjust and create the pane, apply the saved layout, hook plugin commands into
 * IUIPluginControl_SendCommandEvent, attach the application manager and set the pane title, in
 * that order.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Windows.Forms;

  using Agilent.MassSpectrometry.DataAnalysis;
  using Agilent.MassSpectrometry.DataAnalysis.Common.WizardEngine;
  
  using Infragistics.Shared;
  using Infragistics.Win;
  using Infragistics.Win.UltraWinDock;
  using Infragistics.Win.UltraWinToolbars;

  internal partial class QualForm : System.Windows.Forms.Form
  {
    /// --------------------------------------------------------------------
    /// <summary>
    /// Update the CaliperMeasureMode selection for the spectra plot.
    /// </summary>
    /// ---------------------------------------------------------------------
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "ComboBoxTool.ValueList.ValueListItems.get_Item(System.Int32)", Justification="We are explicitly accessing item, because we want to make an assignment.")]
    private void SpectraCaliperMeasureModeComboBox_Clicked(object sender, ToolEventArgs e)
    {
      // The tool comes from the event args, so the same body works for whichever combo raised
      // ToolValueChanged.
      ComboBoxTool tool = (e.Tool as ComboBoxTool);

      try
      {
        // Each list item's Tag holds the CaliperMeasureMode it stands for. A SelectedIndex outside
        // the list, or a Tag of another type, throws here and lands in the catch.
        CaliperMeasureMode caliperMeasureMode = (CaliperMeasureMode)tool.ValueList.ValueListItems[tool.SelectedIndex].Tag;
        // The plot is updated before the parameter set, so if the plot's setter throws, the stored
        // mode still holds the previous value that the catch shows again.
        m_msResultsWrapper.IUIPlotAnnotations.PlotCaliperMeasureMode = caliperMeasureMode;
        m_PLState.PSetPresentationLayer.SpectraPlotCaliperMeasureMode = caliperMeasureMode;
      }
      catch (Exception) //don't reinvoke method on exception.
      {
        // Detaching before Value is set back keeps the reset from raising ToolValueChanged into
        // this method. The handler is reattached right after, so it keeps exactly one
        // subscription.
        tool.ToolValueChanged -= SpectraCaliperMeasureModeComboBox_Clicked;
        // GetEnumString turns the stored mode back into the item text the combo displays.
        tool.Value = BaseUtilities.GetEnumString(m_PLState.PSetPresentationLayer.SpectraPlotCaliperMeasureMode, true);
        tool.ToolValueChanged += SpectraCaliperMeasureModeComboBox_Clicked;
      }
    }

    /// --------------------------------------------------------------------
    /// <summary>
    /// Update the CaliperMeasureMode selection for the difference plot.
    /// </summary>
    /// ---------------------------------------------------------------------
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "ComboBoxTool.ValueList.ValueListItems.get_Item(System.Int32)", Justification="We are explicitly accessing item, because we want to make an assignment.")]
    private void DifferenceCaliperMeasureModeComboBox_Clicked(object sender, ToolEventArgs e)
    {
      // Same flow as the spectra handler, but it targets the difference plot wrapper and the
      // difference plot's stored mode.
      ComboBoxTool tool = (e.Tool as ComboBoxTool);
      try
      {
        CaliperMeasureMode caliperMeasureMode = (CaliperMeasureMode)tool.ValueList.ValueListItems[tool.SelectedIndex].Tag;
        m_differenceResultsWrapper.IUIPlotAnnotations.PlotCaliperMeasureMode = caliperMeasureMode;
        m_PLState.PSetPresentationLayer.DifferencePlotCaliperMeasureMode = caliperMeasureMode; 
      }
      catch (Exception) //don't reinvoke method on exception.
      {
        tool.ToolValueChanged -= DifferenceCaliperMeasureModeComboBox_Clicked;
        tool.Value = BaseUtilities.GetEnumString(m_PLState.PSetPresentationLayer.DifferencePlotCaliperMeasureMode, true);
        tool.ToolValueChanged += DifferenceCaliperMeasureModeComboBox_Clicked;
      }
    }

    /// --------------------------------------------------------------------
    /// <summary>
    /// Update the CaliperMeasureMode selection for the deconvolution plot.
    /// </summary>
    /// ---------------------------------------------------------------------
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "ComboBoxTool.ValueList.ValueListItems.get_Item(System.Int32)", Justification="We are explicitly accessing item, because we want to make an assignment.")]
    private void DeconvolutionCaliperMeasureModeComboBox_Clicked(object sender, ToolEventArgs e)
    {
      // Same flow again, this time for the deconvolution plot's measure mode.
      ComboBoxTool tool = (e.Tool as ComboBoxTool);

      try
      {
        CaliperMeasureMode caliperMeasureMode = (CaliperMeasureMode)tool.ValueList.ValueListItems[tool.SelectedIndex].Tag;
        m_deconvolutionResultsWrapper.IUIPlotAnnotations.PlotCaliperMeasureMode = caliperMeasureMode;
        m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperMeasureMode = caliperMeasureMode;
      }
      catch (Exception) //don't reinvoke method on exception.
      {
        tool.ToolValueChanged -= DeconvolutionCaliperMeasureModeComboBox_Clicked;
        tool.Value = BaseUtilities.GetEnumString(m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperMeasureMode, true);
        tool.ToolValueChanged += DeconvolutionCaliperMeasureModeComboBox_Clicked;
      }
    }

    /// --------------------------------------------------------------------
    /// <summary>
    /// Update the DeconvolutionCaliperType selection for the deconvolution caliper plot.
    /// </summary>
    /// ---------------------------------------------------------------------
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "ComboBoxTool.ValueList.ValueListItems.get_Item(System.Int32)", Justification="We are explicitly accessing item, because we want to make an assignment.")]
    private void DeconvolutionCaliperTypeComboBox_Clicked(object sender, ToolEventArgs e)
    {
      ComboBoxTool tool = (e.Tool as ComboBoxTool);

      try
      {
        // The Tag of the selected item must be a CaliperType; a mismatch or a missing selection
        // throws into the general catch below.
        CaliperType caliperType = (CaliperType)tool.ValueList.ValueListItems[tool.SelectedIndex].Tag;
        m_deconvolutionResultsWrapper.IUIPlotAnnotations.PlotCaliperType = caliperType;
        m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperType = caliperType;
      }
      catch (MSDAApplicationException ex)  // this exception is thrown if no valid deconvolution results are present.
      {
        // Both catches reset the combo the same way. They differ only in that results-related
        // application exceptions are also traced and shown to the user.
        tool.ToolValueChanged -= DeconvolutionCaliperTypeComboBox_Clicked;
        tool.Value = BaseUtilities.GetEnumString(m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperType, true);
        tool.ToolValueChanged += DeconvolutionCaliperTypeComboBox_Clicked;
        // Tracing and the user message come after the combo is reset, so the display is already
        // consistent when the message appears.
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, (ex.Message));
        DisplayUserMessage.Show(ex); 

        return;
      }
      catch (Exception) //don't reinvoke method on exception.
      {
        tool.ToolValueChanged -= DeconvolutionCaliperTypeComboBox_Clicked;
        tool.Value = BaseUtilities.GetEnumString(m_PLState.PSetPresentationLayer.DeconvolutionPlotCaliperType, true);
        tool.ToolValueChanged += DeconvolutionCaliperTypeComboBox_Clicked;

        return;
      }
    }
   
    /// --------------------------------------------------------------------
    /// <summary>
    /// Update the DeconvolutionCaliperMassAssignment selection for the deconvolution caliper plot.
    /// </summary>
    /// ---------------------------------------------------------------------
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "ComboBoxTool.ValueList.ValueListItems.get_Item(System.Int32)", Justification="We are explicitly accessing item, because we want to make an assignment.")]
    private void DeconvolutionCaliperMassAssignmentComboBox_Clicked(object sender, ToolEventArgs e)
    {
      ComboBoxTool tool = (e.Tool as ComboBoxTool);

      try
      {
        // The Tag here carries an IsotopicMassAssignment. As with the other combos, the plot is
        // set first and the stored value second.
        IsotopicMassAssignment isotopicMassAssignment = (IsotopicMassAssignment)tool.ValueList.ValueListItems[tool.SelectedIndex].Tag;
        m_deconvolutionResultsWrapper.IUIPlotAnnotations.CaliperMassAssignment = isotopicMassAssignment;
        m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassAssignment = isotopicMassAssignment;
      }
      catch (Exception) //don't reinvoke method on exception.
      {
        tool.ToolValueChanged -= DeconvolutionCaliperMassAssignmentComboBox_Clicked;
        tool.Value = BaseUtilities.GetEnumString(m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassAssignment, true);
        tool.ToolValueChanged += DeconvolutionCaliperMassAssignmentComboBox_Clicked;
      }
    }

    /// --------------------------------------------------------------------
    /// <summary>
    /// Update the DeconvolutionCaliperMassWindowType selection for the deconvolution caliper plot.
    /// </summary>
    /// ---------------------------------------------------------------------
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "ComboBoxTool.ValueList.ValueListItems.get_Item(System.Int32)", Justification="We are explicitly accessing item, because we want to make an assignment.")]
    private void DeconvolutionCaliperMassWindowTypeComboBox_Clicked(object sender, ToolEventArgs e)
    {
      ComboBoxTool tool = (e.Tool as ComboBoxTool);
      // DA is only a starting value. It is overwritten from the Tag before anything reads it,
      // unless the Tag read itself throws, in which case the method returns from the first catch.
      E_MASSWINDOWTYPE prevmasswindowtype = E_MASSWINDOWTYPE.DA;

      try
      {
        // The variable receives the type that has just been selected in the combo.
        prevmasswindowtype = (E_MASSWINDOWTYPE)tool.ValueList.ValueListItems[tool.SelectedIndex].Tag;
        // Picking the type that is already stored returns at once. The tolerance box and the plot
        // tolerance are then left untouched.
        if (prevmasswindowtype == m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType)
        {
          return;
        }

        // The plot's window type changes before the stored one, so a failing setter leaves the
        // stored type as it was for the reset below.
        m_deconvolutionResultsWrapper.IUIPlotAnnotations.CaliperMassWindowType = prevmasswindowtype;
        m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType = prevmasswindowtype;
      }
      catch (Exception) //don't reinvoke method on exception.
      {
        tool.ToolValueChanged -= DeconvolutionCaliperMassWindowTypeComboBox_Clicked;
        tool.Value = BaseUtilities.GetEnumString(m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType, true);
        tool.ToolValueChanged += DeconvolutionCaliperMassWindowTypeComboBox_Clicked;
        // Returning here skips the tolerance refresh, because the window type was not changed.
        return;
      }

      // Update the mass tolerance based on the units.

      TextBoxTool textBoxTool = deconToolbarMgr.Tools["Caliper Tolerance Value - Decon"] as TextBoxTool;
      // Each unit keeps its own stored tolerance. Switching units loads the value saved for the
      // new unit rather than converting the shown number. For example, with 0.5 stored for DA and
      // 10 for PPM, choosing PPM shows 10 and sends 10 to the plot.
      double massTolerance = 0;

      try
      {
        // The value-changed handler is detached while Text is set from code and reattached before
        // the plot is updated.
        textBoxTool.ToolValueChanged -= DeconvolutionCaliperMassToleranceValueBox_Clicked;

        if (prevmasswindowtype == E_MASSWINDOWTYPE.DA)
        {
          massTolerance = m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassToleranceDAValue;
        }
        else
        {
          massTolerance = m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassTolerancePPMValue;
        }

        // ToString uses the current culture, matching the culture Double.Parse uses when the user
        // later edits the box.
        textBoxTool.Text = massTolerance.ToString();

        textBoxTool.ToolValueChanged += DeconvolutionCaliperMassToleranceValueBox_Clicked;

        // The plot gets the tolerance only after the box shows it. If this setter throws, the
        // catch writes the same stored value into the box again.
        m_deconvolutionResultsWrapper.IUIPlotAnnotations.CaliperMassTolerance = massTolerance;
      }
      catch (Exception) //don't reinvoke method on exception.
      {
        // This removal may find no handler attached, if the failure came before the reattach
        // above. Removing an unsubscribed handler does nothing for a standard event, so the paired
        // add still leaves a single subscription.
        textBoxTool.ToolValueChanged -= DeconvolutionCaliperMassToleranceValueBox_Clicked;
        if (prevmasswindowtype == E_MASSWINDOWTYPE.DA)
        {
          textBoxTool.Text = m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassToleranceDAValue.ToString();
        }
        else
        {
          textBoxTool.Text = m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassTolerancePPMValue.ToString();
        }
        textBoxTool.ToolValueChanged += DeconvolutionCaliperMassToleranceValueBox_Clicked;
      }
    }

    /// --------------------------------------------------------------------
    /// <summary>
    /// Update the mass tolerance for the deconvolution caliper plot.
    /// This event is needed to ensure that we don't do anything when focus is
    /// lost for the tool (which is the default behavior)
    /// </summary>
    /// ---------------------------------------------------------------------
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender", Justification="Review is wrong")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification="Review is wrong")]
    private void DeconvolutionCaliperMassToleranceValueBox_Clicked(object sender, ToolEventArgs e)
    {
      // Ignore.
    }

    /// --------------------------------------------------------------------
    /// <summary>
    /// Only allow numbers in this edit control.
    /// </summary>
    /// ---------------------------------------------------------------------
    private void DeconvolutionCaliperMassToleranceValueBox_ToolKeyPress(object sender, ToolKeyPressEventArgs e)
    {
      // Allowed keys are digits, the decimal point and backspace ("\b"). Any other key is
      // swallowed by setting Handled. Only typed keys pass through this filter; Double.Parse on
      // leaving edit mode is what rejects other text.
      string numbers = "1234567890.\b";
      string passedvalue = e.KeyChar.ToString();

      //bsp - is ok! 
      if (!numbers.Contains(passedvalue))
      {
        e.Handled = true;
        return;
      }

      //only one '.' is accepted 
      if (passedvalue.Equals(".", StringComparison.CurrentCultureIgnoreCase))
      {
        // The sender is the text box being edited, whose current Text is checked for an existing
        // point.
        TextBoxTool tool = sender as TextBoxTool;

        if (tool.Text.Contains(passedvalue))
        {
          e.Handled = true;
          return;
        }
      }
    }

    /// --------------------------------------------------------------------
    /// <summary>
    /// Update the mass tolerance for the deconvolution caliper plot.
    /// </summary>
    /// ---------------------------------------------------------------------
    private void DeconvolutionCaliperMassToleranceValueBox_AfterToolExitEditMode(object sender, AfterToolExitEditModeEventArgs e)
    {
      // Runs when editing ends, so the tolerance is applied once per edit rather than on every
      // keystroke.
      TextBoxTool tool = e.Tool as TextBoxTool;
      E_MASSWINDOWTYPE prevmasswindowtype = E_MASSWINDOWTYPE.DA;

      try
      {
        // The stored window type decides which tolerance, DA or PPM, receives the typed value.
        prevmasswindowtype = m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassWindowType;
        // The trimmed text is written back, so the box shows exactly the text that is parsed next.
        tool.Text = tool.Text.Trim();
        // Double.Parse uses the current culture and throws on text it cannot read, such as a lone
        // ".". For example, "0.25" gives 0.25, which goes to the plot and, in DA mode, into the
        // stored DA tolerance.
        double massTolerance = Double.Parse(tool.Text);
        // The plot is set before the stored value, so if the plot rejects the tolerance, the
        // stored value stays as it was and is shown again by the catch.
        m_deconvolutionResultsWrapper.IUIPlotAnnotations.CaliperMassTolerance = massTolerance;

        if (prevmasswindowtype == E_MASSWINDOWTYPE.DA)
        {
          m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassToleranceDAValue = massTolerance;
        }
        else
        {
          m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassTolerancePPMValue = massTolerance;
        }
      }
      catch(Exception) //don't reinvoke method on exception.
      {
        // The box is reset to the stored tolerance for the current unit, with the handler detached
        // while Text is set from code.
        tool.ToolValueChanged -= DeconvolutionCaliperMassToleranceValueBox_Clicked;

        if (prevmasswindowtype == E_MASSWINDOWTYPE.DA)
        {
          tool.Text = m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassToleranceDAValue.ToString();
        }
        else
        {
          tool.Text = m_PLState.PSetPresentationLayer.DeconvolutionCaliperMassTolerancePPMValue.ToString();
        }

        tool.ToolValueChanged += DeconvolutionCaliperMassToleranceValueBox_Clicked;
      }
    }

    /// --------------------------------------------------------------------
    /// <summary>
    /// A common click handler for all the Mouse button ToolStates.  The
    /// button tag will clarify which button was pressed, but the fact that
    /// one of buttons was pressed doesn't tell us if the button was pressed
    /// down or pressed up (selected / unselected).
    /// </summary>
    /// ---------------------------------------------------------------------
    private void MouseToolStateButton_Clicked( object sender, ToolClickEventArgs e, IUIWrapper wrapper, MouseTool newTool )
    {
      try
      {
        // Only an existing wrapper gets the new mouse tool. If the plot control has not been
        // created, the click changes nothing.
        if ( wrapper.Exists)
        {
          wrapper.IQualPlotControlBase.MouseTool = newTool;
        }
      }
      catch ( Exception ex )
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ( ex.Message ));
        // Errors are traced and rethrown to the caller rather than shown here.
        throw;
      }
    }


    /// <summary>
    /// Opens or refreshes the compound chromatogram results pane. When show is true, the pane is
    /// adjusted and the wrapper created. Whenever Create returns true, both setProperties and
    /// loadData are forced on, so that control gets its layout, its command hookup and the
    /// application manager whatever the caller passed. When show is false, only a control that
    /// already exists is touched, following the caller's flags.
    /// </summary>
    private void CpdChromatogramResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
    {
      try
      {
        Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

        if (show)
        {
          m_PLMgrUtilities.AdjustOurPane(m_cpdchromResultsWrapper, show, activate);
          // A true result from Create overrides the caller's flags for the two setup steps below.
          if (m_cpdchromResultsWrapper.Create(m_helpProvider))
          {
            setProperties = true;
            loadData = true;
          }
        }

        // With no control there is nothing to set up or title. The finally block still writes the
        // finish trace.
        if (!m_cpdchromResultsWrapper.Exists)
        {
          return;
        }

        //
        // Additional setup - persist the control's UI state, hook plugin events, etc.
        //

        if (setProperties)
        {
          // The layout comes from the saved window layout in the parameter set, and commands the
          // plugin raises are routed to IUIPluginControl_SendCommandEvent.
          m_cpdchromResultsWrapper.IUIPluginControl.Layout = m_PLState.PSetPresentationLayer.QualWindowLayout.CpdChromWindowLayout;
          m_cpdchromResultsWrapper.IUIPluginControl.SendCommandEvent += IUIPluginControl_SendCommandEvent;
        }

        if (loadData)
        {
          IUIPluginControl iUIPluginControl = m_cpdchromResultsWrapper.IUIPluginControl;
          // A null plugin control skips data loading, but the pane title is still set.
          if (iUIPluginControl != null)
          {
            // The application manager is assigned before ForceUIUpdate, so the forced refresh
            // works against the current application manager.
            iUIPluginControl.ApplicationManager = m_AppManager;
            iUIPluginControl.ForceUIUpdate();
          }
        }

        //
        // Set the frame and pane Text
        //

        m_PLMgrUtilities.SetTitleOnWindowPane(m_cpdchromResultsWrapper);
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, (ex.Message));
        // A bare throw rethrows with the original stack after tracing. The finish trace in finally
        // runs either way.
        throw;
      }
      finally
      {
        Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
      }
    }

    /// <summary>
    /// Same sequence as the chromatogram pane, using the compound MS results wrapper and its saved
    /// spectra layout.
    /// </summary>
    private void CpdMSResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
    {
      try
      {
        Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

        if (show)
        {
          m_PLMgrUtilities.AdjustOurPane(m_cpdMSResultsWrapper, show, activate);
          if (m_cpdMSResultsWrapper.Create(m_helpProvider))
          {
            setProperties = true;
            loadData = true;
          }
        }

        if (!m_cpdMSResultsWrapper.Exists)
        {
          return;
        }

        //
        // Additional setup - persist the control's UI state, hook plugin events, etc.
        //

        if (setProperties)
        {
          m_cpdMSResultsWrapper.IUIPluginControl.Layout = m_PLState.PSetPresentationLayer.QualWindowLayout.CpdMSSpectraWindowLayout;
          m_cpdMSResultsWrapper.IUIPluginControl.SendCommandEvent += IUIPluginControl_SendCommandEvent;
        }

        if (loadData)
        {
          IUIPluginControl iUIPluginControl = m_cpdMSResultsWrapper.IUIPluginControl;
          if (iUIPluginControl != null)
          {
            iUIPluginControl.ApplicationManager = m_AppManager;
            iUIPluginControl.ForceUIUpdate();
          }
        }

        //
        // Set the frame and pane Text
        //

        m_PLMgrUtilities.SetTitleOnWindowPane(m_cpdMSResultsWrapper);
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, (ex.Message));
        throw;
      }
      finally
      {
        Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
      }
    }

    /// <summary>
    /// Same sequence again, for the compound MS/MS results wrapper and its saved layout.
    /// </summary>
    private void CpdMSMSResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
    {
      try
      {
        Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

        if (show)
        {
          m_PLMgrUtilities.AdjustOurPane(m_cpdMSMSResultsWrapper, show, activate);
          if (m_cpdMSMSResultsWrapper.Create(m_helpProvider))
          {
            setProperties = true;
            loadData = true;
          }
        }

        if (!m_cpdMSMSResultsWrapper.Exists)
        {
          return;
        }

        //
        // Additional setup - persist the control's UI state, hook plugin events, etc.
        //

        if (setProperties)
        {
          m_cpdMSMSResultsWrapper.IUIPluginControl.Layout = m_PLState.PSetPresentationLayer.QualWindowLayout.CpdMSMSSpectraWindowLayout;
          m_cpdMSMSResultsWrapper.IUIPluginControl.SendCommandEvent += IUIPluginControl_SendCommandEvent;
        }

        if (loadData)
        {
          IUIPluginControl iUIPluginControl = m_cpdMSMSResultsWrapper.IUIPluginControl;
          if (iUIPluginControl != null)
          {
            iUIPluginControl.ApplicationManager = m_AppManager;
            iUIPluginControl.ForceUIUpdate();
          }
        }

        //
        // Set the frame and pane Text
        //

        m_PLMgrUtilities.SetTitleOnWindowPane(m_cpdMSMSResultsWrapper);
        
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, (ex.Message));
        throw;
      }
      finally
      {
        Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
      }
    }

    /// <summary>
    /// Same sequence for the other compound chromatogram pane, which takes the overall chromatogram
    /// layout.
    /// </summary>
    private void CpdOtherChromatogramResultsMenuItem_Show(bool show, bool activate, bool loadData, bool setProperties)
    {
      try
      {
        Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

        if (show)
        {
          m_PLMgrUtilities.AdjustOurPane(m_cpdotherchromResultsWrapper, show, activate);
          if (m_cpdotherchromResultsWrapper.Create(m_helpProvider))
          {
            setProperties = true;
            loadData = true;
          }
        }

        if (!m_cpdotherchromResultsWrapper.Exists)
        {
          return;
        }

       //
        // Additional setup - persist the control's UI state, hook plugin events, etc.
        //

        if (setProperties)
        {
          m_cpdotherchromResultsWrapper.IUIPluginControl.Layout = m_PLState.PSetPresentationLayer.QualWindowLayout.CpdOverAllChromWindowLayout;
          m_cpdotherchromResultsWrapper.IUIPluginControl.SendCommandEvent += IUIPluginControl_SendCommandEvent;
        }

        if (loadData)
        {
          IUIPluginControl iUIPluginControl = m_cpdotherchromResultsWrapper.IUIPluginControl;
          if (iUIPluginControl != null)
          {
            iUIPluginControl.ApplicationManager = m_AppManager;
            iUIPluginControl.ForceUIUpdate();
          }
        }

        //
        // Set the frame and pane Text
        //

        m_PLMgrUtilities.SetTitleOnWindowPane(m_cpdotherchromResultsWrapper);

      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, (ex.Message));
        throw;
      }
      finally
      {
        Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
      }
    }


    private void IUIPluginControl_SendCommandEvent(object sender, QualCommandEventArgs e)
    {
      // The plugin's command is passed on as a QualCommandBase, and its Description may be
      // replaced below before sending.
      QualCommandBase qualCommand = e.CommandToExecute as QualCommandBase;

      if (!String.IsNullOrEmpty(e.CommandDescription))
      {
        string commandDescription = e.CommandDescription;
        try
        {
          // The description is first tried as a resource key. A key that is not found yields null,
          // so the raw text is kept. For example, a known key becomes its resource string, while
          // free text passes through unchanged.
          commandDescription = (Properties.Resources.ResourceManager.GetObject(e.CommandDescription) as string) ?? e.CommandDescription;
        }
        catch
        {
          /* if commandDescription isn't valid, UI developer gets what they pass in */
        }
        qualCommand.Description = commandDescription;
      }

      
      // The event itself picks the path, so each plugin command decides whether the sender waits
      // for the application layer.
      if (e.ExecuteSynchronously)
      {
        SendSynchronouslyToAppLayer(qualCommand); // block preventing re-entrancy
      }
      else
      {
        SendAsyncToAppLayer(qualCommand); // Non-blocking
      }
    }

    private void UltraDockManager1_BeforeToggleDockState(object sender, CancelablePaneEventArgs e)
    {
      // Only a docked group pane showing its children as tabs is examined; all other panes toggle
      // normally.
      if (e.Pane.DockedState == DockedState.Docked
          && e.Pane is DockableGroupPane
          && ((DockableGroupPane)e.Pane).ChildPaneStyle == ChildPaneStyle.TabGroup)
      {
        // Only visible tabs are counted, since hidden ones do not hold the group on screen.
        int visiblePaneCount = 0;
        foreach (DockablePaneBase pane in ((DockableGroupPane)e.Pane).Panes)
        {
          if (pane.IsVisible)
          {
            visiblePaneCount++;
          }
        }

        // A count of one means the toggle would take away the group's last visible tab. For
        // example, a group of three tabs with two hidden counts 1, so the remaining tab is floated
        // instead of toggled.
        if (visiblePaneCount == 1) // we will be hiding the last visible pane
        {
          e.Cancel = true; // Don't close the Pane - Float it
          foreach (DockablePaneBase pane in ((DockableGroupPane)e.Pane).Panes)
          {
            if(pane.IsVisible)
            {
              // Only the first visible pane is floated; break ends the loop, because the count
              // showed there is just one.
              pane.Float(true); // docking as floating will make the dropdown work again
              break;
            }
          }
        }
      }
    }

    /// --------------------------------------------------------------------
    /// <summary>
    /// Release the lock on the window.
    /// </summary>
    /// ---------------------------------------------------------------------
    private void UltraDockManager1_AfterPaneButtonClick(object sender, PaneButtonEventArgs e)
    {
      try
      {
        if (e.Button == PaneButton.Pin)
        {
          // A zero handle tells the Win32 LockWindowUpdate call to release the current lock. Other
          // pane buttons are ignored.
          LockWindowUpdate(0);
        }
      }
      catch( Exception ex )
      {
        // Unlike the mouse tool handler, errors here are traced and shown to the user, not
        // rethrown.
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, (ex.Message));
        Agilent.MassSpectrometry.DataAnalysis.DisplayUserMessage.Show(ex);
      }
    }

    private void UltraDockManager1_PropertyChanged(object sender, Infragistics.Win.PropertyChangedEventArgs e)
    {
      try
      {
        // Only changes of the active pane are handled, and only when FindTrigger reports that the
        // change came from an IsClosed change on a control pane.
        if (e.ChangeInfo.PropId == PropertyIds.ActivePane)
        {
          PropChangeInfo triggeredBy = e.ChangeInfo.FindTrigger(null);

          if (triggeredBy != null && triggeredBy.PropId == PropertyIds.IsClosed)
          {
          
            if (triggeredBy.Source is DockableControlPane)
            {
              DockableControlPane pane = triggeredBy.Source as DockableControlPane;

              // The pane must be closed and tagged with a QualAppUIComponents id. Untagged panes
              // are skipped.
              if (pane != null && pane.Closed && (pane.Tag != null) && (pane.Tag is QualAppUIComponents))
              {
                QualAppUIComponents uiId = (QualAppUIComponents)pane.Tag;

                IUIWrapper uiWrapper = null;
                // TryGetValue leaves uiWrapper null for an unregistered id, and the close delegate
                // is then skipped. When it is found, the delegate gets the same argument pattern
                // as the paired closes below.
                if (m_PLMgrUtilities.IUIWrappers.TryGetValue(uiId, out uiWrapper))
                {
                  // inform the manager
                  uiWrapper.MenuItemCloseDelegate.Invoke(true, false, uiWrapper);
                }

                // Some panes close as pairs: the first MS peaks table takes the second one with
                // it, and the sequence editor takes the digest list. The partner is closed only if
                // IsOurPaneOpen reports it open.
                if (uiId == m_msPeaksOneTableWrapper.Id)
                {
                  // close MS Peaks 2 Table too
                  if (m_PLMgrUtilities.IsOurPaneOpen(m_msPeaksTwoTableWrapper))
                  {
                    this.MenuItem_Close(true, false, m_msPeaksTwoTableWrapper);
                  }
                }
                else if (uiId == m_sequenceEditorWrapper.Id)
                { // close Digest list too
                  if(m_PLMgrUtilities.IsOurPaneOpen(m_digestListWrapper)) 
                  {
                    this.MenuItem_Close(true, false, m_digestListWrapper);
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Failures are traced and shown to the user, and the dock manager event then finishes
        // normally.
        Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, (ex.Message));
        Agilent.MassSpectrometry.DataAnalysis.DisplayUserMessage.Show(ex);
      }
    }
   }
}
