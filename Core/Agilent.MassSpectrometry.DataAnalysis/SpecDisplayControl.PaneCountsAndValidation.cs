/*
 * Keeps the spectrum display control's editable parameter sets (precision, pane counts, MS
 * annotation, line definition and plot title) in step with the controls that show them. Event
 * handlers for the two pane-count up-down controls and the expanded-title check box write the
 * user's input into the current sets. They then call CheckForChangesAndSetIcon, which compares
 * each current set against its original copy and marks changed controls, and then
 * ValidateCurrentParameterSet, which marks invalid controls or clears earlier error marks. When
 * parsing fails, a handler rolls the parameter back to its prior value, shows a warning, sets the
 * up-down Increment to 0 and starts m_Timer. The timer's Tick handler sets the Increment back to
 * 1.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
  using System;
  using System.Diagnostics;
  using System.Drawing.Design;
  using System.Globalization; 
  using System.Windows.Forms;
   
  using Drawing = System.Drawing;
  using ComponentModel = System.ComponentModel;
  /// <summary>
    /// User control to display and set the spectrum display parameters.
    /// </summary>
    public partial class SpecDisplayControl : BaseUIParamControl, IParamControl
    {
      #region Private Members


      #endregion

      #region Post Initialization functions
      /// <summary>
      /// Runs Validate on each parameter set in turn. A valid set has its error marks cleared by
      /// the matching Reset method. An invalid set is passed to ProcessInvalidParameter once for
      /// every control bound to it, with m_ErrorInfo passed by ref to each call. Any exception is
      /// traced and swallowed, so a failure in one block skips every block after it for this call.
      /// </summary>
      private void ValidateCurrentParameterSet()
      {
        try
        {
          Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

          if ( m_CurrentPrecision.Validate() )
          {
            ResetPrecErrorState();
          }
          else
          {
            // The precision key depends on the x-value unit: Minutes maps to RetentionTime and MZ
            // maps to MassOverCharge. Any other unit leaves the key empty.
            string tempKey = string.Empty;
            switch (m_CurrentUnits.MsXValueUnitType)
            {
              case DataUnit.Minutes:
                tempKey = PSetPrecision.Key(DataValueType.RetentionTime, m_CurrentUnits.MsXValueUnitType);
                break;

              case DataUnit.MZ:
                tempKey = PSetPrecision.Key(DataValueType.MassOverCharge, m_CurrentUnits.MsXValueUnitType);
                break;
            }

            // With an empty key no precision control is marked, even though the precision set
            // failed validation. This also avoids indexing the set with an empty key.
            if (!(tempKey == string.Empty))
            {
              // The same precision parameter is reported on both precision up-downs, each with its
              // own tooltip, so the two controls show the error together.
              UIControlUtilities.ProcessInvalidParameter(m_CurrentPrecision[tempKey],
                                                         m_UpDownPrecValue, m_ErrorProvider,
                                                         m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTipPrecValue);

              UIControlUtilities.ProcessInvalidParameter(m_CurrentPrecision[tempKey],
                                                         m_UpDownPrecMassValue, m_ErrorProvider,
                                                         m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTipPrecMassValue);
            }
          }

          // One pane-count set backs both the preview and the results up-down, so a failure marks
          // both.
          if ( m_CurrentPaneCount.Validate() )
          {
            ResetPaneCountErrorState();
          }
          else // do error process
          {
            UIControlUtilities.ProcessInvalidParameter(m_CurrentPaneCount, 
                                                        m_UpDownPanesPreview, m_ErrorProvider, 
                                                        m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTipPanesPrev);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentPaneCount,
                                                       m_UpDownPanesResults, m_ErrorProvider,
       		                                           m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTipPanesRes);
          }

          // An invalid annotation set is reported on all eight annotation controls, and all of
          // them share m_ToolTip.
          if ( m_CurrentMSAnnotation.Validate() )
          {
            ResetMSAnnotationErrorState();
          }
          else
          {
            UIControlUtilities.ProcessInvalidParameter(m_CurrentMSAnnotation,
                                                       m_chkBoxMSSelectedIon, m_ErrorProvider,
                                                       m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentMSAnnotation,
                                                       m_chkBoxMSMSPrecursorIon, m_ErrorProvider
                                                       , m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentMSAnnotation,
                                                       m_ColorCmbMSSelectedIon, m_ErrorProvider
                                                       , m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentMSAnnotation,
                                                       m_ColorCmbMSMSPrecursorIon, m_ErrorProvider
                                                       , m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentMSAnnotation,
                                                       m_chckBxShowStructure, m_ErrorProvider
                                                       , m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentMSAnnotation,
                                                      m_colorComboBoxStructure, m_ErrorProvider
                                                      , m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentMSAnnotation,
                                                      m_radioBtnStructureColor, m_ErrorProvider
                                                      , m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentMSAnnotation,
                                                      m_radioBtnCustomColor, m_ErrorProvider
                                                      , m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
          }

          // The line definition has one bound control, the plot-lines combo box.
          if ( m_CurrentLineDefinition.Validate() )
          {
            //  if everything is valid ,
            //  need to reset things which was set previously for error
            ResetLineDefintionErrorState();
          }
          else
          {
            // In case of error .
            UIControlUtilities.ProcessInvalidParameter(m_CurrentLineDefinition, m_ComboPlotLines, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
          }

          // The plot-title set can be null, in which case its check box is neither validated nor
          // cleared.
          if ( m_CurrPlotTitleDefinitions != null )
          {
            if ( m_CurrPlotTitleDefinitions.Validate() )
            {
              //  if everything is valid ,
              //  need to reset things which was set previously for error
              ResetPlotTitleErrorState();
            }
            else
            {
              // In case of error .
              UIControlUtilities.ProcessInvalidParameter(m_CurrPlotTitleDefinitions, m_checkBoxExpandTitle, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
          }
        }
        catch ( System.Exception exception )
        {
          // Exceptions are logged and not rethrown, so callers always continue after validation.
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
        }
        finally
        {
          Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
      }
      #endregion

      #region Private methods 
      
     
      /// <summary>
      /// Passing an empty string to ErrorProvider.SetError removes the error icon from that
      /// control.
      /// </summary>
      private void ResetPlotTitleErrorState()
      {
        m_ErrorProvider.SetError(m_checkBoxExpandTitle, string.Empty);
      }
      /// <summary>
      /// Clears both precision up-downs, matching the two controls that ValidateCurrentParameterSet
      /// marks for precision.
      /// </summary>
      private void ResetPrecErrorState()
      {
        m_ErrorProvider.SetError(m_UpDownPrecValue, string.Empty);
        m_ErrorProvider.SetError(m_UpDownPrecMassValue, string.Empty);
      }

      /// <summary>
      /// Clears the preview and results pane up-downs together, because both share one pane-count
      /// set.
      /// </summary>
      private void ResetPaneCountErrorState()
      {
        m_ErrorProvider.SetError(m_UpDownPanesPreview, string.Empty);
        m_ErrorProvider.SetError(m_UpDownPanesResults, string.Empty);
      }

      /// <summary>
      /// Clears the six annotation controls listed here. The two structure-colour radio buttons are
      /// instead passed to ClearIcons in CheckForChangesAndSetIcon.
      /// </summary>
      private void ResetMSAnnotationErrorState()
      {
        m_ErrorProvider.SetError(m_chkBoxMSMSPrecursorIon, string.Empty);
        m_ErrorProvider.SetError(m_chkBoxMSSelectedIon, string.Empty);
        m_ErrorProvider.SetError(m_ColorCmbMSSelectedIon, string.Empty);
        m_ErrorProvider.SetError(m_ColorCmbMSMSPrecursorIon, string.Empty);
        m_ErrorProvider.SetError(m_colorComboBoxStructure, string.Empty);
        m_ErrorProvider.SetError(m_chckBxShowStructure, string.Empty);
      }

      /// <summary>
      /// Clears the single control tied to the line definition.
      /// </summary>
      private void ResetLineDefintionErrorState()
      {
        m_ErrorProvider.SetError(m_ComboPlotLines, string.Empty);
      }

      /// <summary>
      /// For each control, builds temp, the original value as display text. It then hands the
      /// current set, the original set, the control and a tooltip to
      /// CheckForChangedParamAndSetIcon. Only some controls are cleared with ClearIcons first. A
      /// failed cast or missing entry throws, and the catch below ends the method, leaving later
      /// controls unrefreshed.
      /// </summary>
      private void CheckForChangesAndSetIcon()
      {
        string temp = string.Empty;

        try
        {
          Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
          
          ClearIcons(m_UpDownPrecValue, m_ToolTip);
          // The `as` cast yields null if the entry is not a LongParameter. The dereference then
          // throws, and the catch at the end of this method handles it.
          temp = (m_OriginalPrecision[ PSetPrecision.KeyXMsMzDigits ] as LongParameter).ExtendedValueString;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPrecision, m_OriginalPrecision, m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTipPrecValue);
          
          ClearIcons(m_UpDownPrecMassValue, m_ToolTip);
          // Mass precision text is produced with the current UI culture, so it matches what the
          // up-down displays.
          temp = m_OriginalPrecision.XMsMassPrecisionDigits.ToString(CultureInfo.CurrentUICulture);
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPrecision, m_OriginalPrecision, m_UpDownPrecMassValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTipPrecMassValue);

          // Each pane-count up-down is compared through its own key, so a change to one count
          // marks only its own control.
          temp = (m_OriginalPaneCount[PSetPaneCount.KeySpecPreviewPlots] as LongParameter).ExtendedValueString;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPaneCount, m_OriginalPaneCount, m_UpDownPanesPreview, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTipPanesPrev);

          temp = (m_OriginalPaneCount[PSetPaneCount.KeySpecResultsPlots] as LongParameter).ExtendedValueString;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPaneCount, m_OriginalPaneCount, m_UpDownPanesResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTipPanesRes);

          // The line preference is compared as its short, upper-case enum text.
          temp = BaseUtilities.GetEnumString(m_OriginalLineDefinition.MsLinePreference, DataValueType.None, StringType.Short, StringCasing.Upper, true);
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentLineDefinition, m_OriginalLineDefinition, m_ComboPlotLines, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);

          // Boolean parameters are turned into the Checked or Unchecked resource text, so the
          // original state reads as a word in the change tooltip.
          temp = (m_OriginalMSAnnotation[PSetMSAnnotation.KeyMsMsSelectedIonSymbolFill] as BoolParameter).Value ? Properties.Resources.Checked : Properties.Resources.Unchecked;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentMSAnnotation, m_OriginalMSAnnotation, m_chkBoxMSMSPrecursorIon, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);

          temp = (m_OriginalMSAnnotation[PSetMSAnnotation.KeyMsSelectedIonSymbolFill] as BoolParameter).Value ? Properties.Resources.Checked : Properties.Resources.Unchecked;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentMSAnnotation, m_OriginalMSAnnotation, m_chkBoxMSSelectedIon, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);

          // Colour combos compare against the original parameter's ValueString.
          temp = m_OriginalMSAnnotation[PSetMSAnnotation.KeyMsSelectedIonSymbolColor].ValueString;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentMSAnnotation, m_OriginalMSAnnotation, m_ColorCmbMSSelectedIon, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);

          temp = m_OriginalMSAnnotation[PSetMSAnnotation.KeyMsMsSelectedIonSymbolColor].ValueString;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentMSAnnotation, m_OriginalMSAnnotation, m_ColorCmbMSMSPrecursorIon, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);

          // The four structure controls are cleared before they are re-marked. When Show Structure
          // is unchecked, the radio buttons and colour combo skip the re-check below, and any
          // earlier icons are already gone.
          ClearIcons(m_radioBtnStructureColor, m_ToolTip);
          ClearIcons(m_radioBtnCustomColor, m_ToolTip);
          ClearIcons(m_chckBxShowStructure, m_ToolTip);
          ClearIcons(m_colorComboBoxStructure, m_ToolTip);

          temp = (m_OriginalMSAnnotation[PSetMSAnnotation.KeyShowStructure] as BoolParameter).Value ? Properties.Resources.Checked : Properties.Resources.Unchecked;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentMSAnnotation, m_OriginalMSAnnotation, m_chckBxShowStructure, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);

          // The structure colour choices are only compared while Show Structure is checked.
          if ( m_chckBxShowStructure.Checked )
          {
            // temp is the caption of whichever radio button matches the original UsePlotColor
            // value, and only the currently checked button is compared against it. For example, if
            // the original is true, temp is the structure-colour caption. If the user has picked
            // custom colour, the custom button gets the change check, with the structure caption
            // as the original text.
            temp = (m_OriginalMSAnnotation[PSetMSAnnotation.KeyUsePlotColorForStrcture] as BoolParameter).Value ? m_radioBtnStructureColor.Text : m_radioBtnCustomColor.Text;
            if ( m_radioBtnStructureColor.Checked )
            {
              UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentMSAnnotation, m_OriginalMSAnnotation, m_radioBtnStructureColor, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);
            }
            else
            {
              UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentMSAnnotation, m_OriginalMSAnnotation, m_radioBtnCustomColor, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);
            }

            // The structure colour combo is also only compared while structure display is on.
            temp = m_OriginalMSAnnotation[PSetMSAnnotation.KeyStructureColor].ValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentMSAnnotation, m_OriginalMSAnnotation, m_colorComboBoxStructure, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);
          }

          // The expanded-title check box is compared last, after the annotation controls.
          temp = (m_OrgPlotTitleDefinitions[PSetMSSpectrumPlotTitleDef.KeyUseExpandedTitle] as BoolParameter).Value ? Properties.Resources.Checked : Properties.Resources.Unchecked;
          UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrPlotTitleDefinitions, m_OrgPlotTitleDefinitions, m_checkBoxExpandTitle, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, temp, m_ToolTip);      
        }
        catch ( System.Exception exception )
        {
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
        }
        finally
        {
          Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
      }

      /// <summary>
      /// Binds the three providers of this control, so callers pass only the control and its
      /// tooltip.
      /// </summary>
      private void ClearIcons( Control control, object tooltip )
      {
        UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, tooltip);
      }

      /// <summary>
      /// Pane handlers set Increment to 0 on a warning or on an unchanged value, so the arrows stop
      /// stepping. Each tick sets the step back to 1 on the three up-downs after HandleTimerEvent
      /// runs.
      /// </summary>
      private void m_Timer_Tick(object sender, EventArgs e)
      {
        UIControlUtilities.HandleTimerEvent(m_Timer);

        // Setting Increments to 1.
        this.m_UpDownPanesPreview.Increment = 1;
        this.m_UpDownPanesResults.Increment = 1;
        this.m_UpDownPrecValue.Increment = 1;
      }

      #endregion
      
      #region Control Event functions

      /// <summary>
      /// Copies the check state into ExpandedTitle, then refreshes change icons before validation.
      /// Clicks are ignored when no plot-title set exists.
      /// </summary>
      private void m_checkBoxExpandTitle_Click(object sender, EventArgs e)
      {
        try
        {
          if ( m_CurrPlotTitleDefinitions != null )
          {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if ( m_checkBoxExpandTitle.Checked )
            {
              m_CurrPlotTitleDefinitions.ExpandedTitle = true;
            }
            else
            {
              m_CurrPlotTitleDefinitions.ExpandedTitle = false;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
          }
        }
        finally
        {
          Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
      }

      /// <summary>
      /// Handles a new value in the results-pane up-down. It can return early through the min/max
      /// helper, write the value and refresh, or roll back on a parse failure.
      /// </summary>
      private void m_UpDownPanesResults_ValueChanged(object sender, EventArgs e)
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        // The displayed text is captured before the parameter changes, for later comparison and
        // for the warning messages.
        string displayedValue = m_UpDownPanesResults.Value.ToString(CultureInfo.CurrentUICulture);
        // The prior value is kept so either catch block can restore both the parameter and the
        // control.
        long valueBeforeModify = m_CurrentPaneCount.SpecResultsPlots;

        // When the helper reports that it has dealt with the value, icons and validation are
        // refreshed and the handler returns without parsing.
        if ( UIControlUtilities.HandleMinMaxLongValForUpDownControl(m_CurrentPaneCount, PSetPaneCount.KeySpecResultsPlots, valueBeforeModify, 1, m_UpDownPanesResults) )
        {
          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
          Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
          return;
        }

        try
        {
          // Value is a decimal, so it goes through its text before the conversion. A fractional
          // value such as 2.5 gives "2.5", which Convert.ToInt64(string) rejects with a
          // FormatException.
          long userdata = Convert.ToInt64(m_UpDownPanesResults.Value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
          m_CurrentPaneCount.SpecResultsPlots = userdata;

          // If the stored value's text still equals the displayed text (both "3", say) and
          // HandleWarnings returns false, stepping is paused and icons are not refreshed. A stored
          // value that differs, such as 2 stored when 3 is shown, goes on to the refresh.
          if ( displayedValue == m_CurrentPaneCount.SpecResultsPlots.ToString(CultureInfo.CurrentUICulture) &&
                !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPanesResults) )
          {
            m_UpDownPanesResults.Increment = 0;
            return;
          }

          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
        }
          // in case of input is 'AA'
        catch ( FormatException exception )
        {
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
          
          // handle Invalid value 
          m_CurrentPaneCount.SpecResultsPlots = valueBeforeModify;
          // Assigning Value raises ValueChanged again whenever it differs, so this handler runs
          // once more with the old value.
          m_UpDownPanesResults.Value = valueBeforeModify; // return to old value.

          ClearIcons(m_UpDownPanesResults, m_ToolTipPanesRes);
          // The warning combines "is not a valid value" for the typed text with the allowed range,
          // taken from the original parameter's limits.
          string validRange = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_must_be, (m_OriginalPaneCount[PSetPaneCount.KeySpecResultsPlots] as LongParameter).LimitString(true));
          
          m_WarningProvider.SetError(m_UpDownPanesResults, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, displayedValue) + validRange);
          // Setting Tool tip
          UIControlUtilities.SetToolTip(m_ToolTipPanesRes, m_UpDownPanesResults, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, displayedValue) + validRange);

          // The timer is started so that its Tick handler later sets the Increment back to 1.
          m_Timer.Enabled = true;
          m_Timer.Start();
          m_UpDownPanesResults.Increment = 0;
        }
          // in case of overflow expression.ex> '123456789123'
        catch ( SystemException exception )
        {
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);

          // handle Invalid value 
          m_CurrentPaneCount.SpecResultsPlots = valueBeforeModify;
          m_UpDownPanesResults.Value = valueBeforeModify; // return to old value.

          ClearIcons(m_UpDownPanesResults, m_ToolTipPanesRes);

          // Overflow warnings use the exception message in place of the range text.
          m_WarningProvider.SetError(m_UpDownPanesResults, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, displayedValue) + exception.Message);
          // Setting Tool tip
          UIControlUtilities.SetToolTip(m_ToolTipPanesRes, m_UpDownPanesResults, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, displayedValue) + exception.Message);

          m_Timer.Enabled = true;
          m_Timer.Start();
          m_UpDownPanesResults.Increment = 0;
        }
        finally
        {
          Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
      }
      
      /// <summary>
      /// Runs when the results-pane up-down loses focus. It parses the typed Text, which may not
      /// yet be committed to Value.
      /// </summary>
      private void m_UpDownPanesResults_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
        string displayedValue = m_UpDownPanesResults.Text;
        long valueBeforeModify = m_CurrentPaneCount.SpecResultsPlots;
        // The parameter's text is taken before the new value is written, so it can be restored to
        // the control on failure.
        string originalValueInCurUnits = (m_CurrentPaneCount[PSetPaneCount.KeySpecResultsPlots] as LongParameter).ValueString;
        try
        {
          long userdata = Convert.ToInt64(m_UpDownPanesResults.Text, CultureInfo.CurrentUICulture);
          m_CurrentPaneCount.SpecResultsPlots = userdata;

          // If the typed text equals the prior text and HandleWarnings returns false, the handler
          // returns without refreshing icons and with e.Cancel set.
          if ( displayedValue == originalValueInCurUnits &&
                !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPanesResults) )
          {
            // Setting Cancel on a Validating event keeps focus in the control.
            e.Cancel = true;
            return;
          }

          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
        }
          // in case of input is 'AA'
        catch ( FormatException exception )
        {
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);

          // handle Invalid value 
          m_CurrentPaneCount.SpecResultsPlots = valueBeforeModify;

          // Unlike the other handlers, this call also passes displayedValue to the format, ahead
          // of the limit string.
          string validRange = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_must_be, displayedValue,
                                            (m_OriginalPaneCount[PSetPaneCount.KeySpecResultsPlots] as LongParameter).LimitString(true));

          // The helper sets the control's icons and tooltip for the failure and takes the timer.
          UIControlUtilities.UpdateControlStateOnException(m_UpDownPanesResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                                                            m_Timer, validRange, m_ToolTipPanesRes);

          // The old text is put back and focus is held, so the user must correct the entry before
          // leaving.
          m_UpDownPanesResults.Text = originalValueInCurUnits; // return to old value.
          e.Cancel = true;
        }
          // in case of overflow expression.ex> '123456789123'
        catch ( SystemException exception )
        {
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);

          // handle Invalid value 
          m_CurrentPaneCount.SpecResultsPlots = valueBeforeModify;

          // For overflow and other system errors, the exception message becomes the control's
          // failure text.
          UIControlUtilities.UpdateControlStateOnException(m_UpDownPanesResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer,
                                                            exception.Message, m_ToolTipPanesRes);

          m_UpDownPanesResults.Text = originalValueInCurUnits; // return to old value.
          e.Cancel = true;
        }
        finally
        {
          Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
      }     

      /// <summary>
      /// Mirrors the results-pane ValueChanged handler for the preview pane count, with its own
      /// key, control and tooltip.
      /// </summary>
      private void m_UpDownPanesPreview_ValueChanged(object sender, EventArgs e)
      {
        Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

        string displayedValue = m_UpDownPanesPreview.Value.ToString(CultureInfo.CurrentUICulture);
        long valueBeforeModify = m_CurrentPaneCount.SpecPreviewPlots;

        // The min/max helper is given the preview key and a step of 1, as in the results handler.
        if ( UIControlUtilities.HandleMinMaxLongValForUpDownControl(m_CurrentPaneCount, PSetPaneCount.KeySpecPreviewPlots, valueBeforeModify, 1, m_UpDownPanesPreview) )
        {
          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
          Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
          return;
        }

        try
        {
          long userdata = Convert.ToInt64(m_UpDownPanesPreview.Value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
          m_CurrentPaneCount.SpecPreviewPlots = userdata;

          // An unchanged stored value with no warning handled pauses stepping and skips the
          // refresh, as in the results handler.
          if ( displayedValue == m_CurrentPaneCount.SpecPreviewPlots.ToString(CultureInfo.CurrentUICulture) &&
                !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPanesPreview) )
          {
            m_UpDownPanesPreview.Increment = 0;
            return;
          }

          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
        }
        catch ( FormatException exception )
        {
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);

          // handle Invalid value 
          m_CurrentPaneCount.SpecPreviewPlots = valueBeforeModify;
          // Restoring Value re-raises ValueChanged with the old number.
          m_UpDownPanesPreview.Value = valueBeforeModify; // return to old value.

          ClearIcons(m_UpDownPanesPreview, m_ToolTipPanesPrev);
          string validRange = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_must_be, (m_OriginalPaneCount[PSetPaneCount.KeySpecPreviewPlots] as LongParameter).LimitString(true));

          m_WarningProvider.SetError(m_UpDownPanesPreview, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, displayedValue) + validRange);
          // Setting Tool tip
          UIControlUtilities.SetToolTip(m_ToolTipPanesPrev, m_UpDownPanesPreview, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, displayedValue) + validRange);

          m_Timer.Enabled = true;
          m_Timer.Start();
          m_UpDownPanesPreview.Increment = 0;
        }
        catch ( SystemException exception )
        {
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
          
          // handle Invalid value 
          m_CurrentPaneCount.SpecPreviewPlots = valueBeforeModify;
          m_UpDownPanesPreview.Value = valueBeforeModify; // return to old value.

          ClearIcons(m_UpDownPanesPreview, m_ToolTipPanesPrev);
          m_WarningProvider.SetError(m_UpDownPanesPreview, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, displayedValue) + exception.Message);
          // Setting Tool tip
          UIControlUtilities.SetToolTip(m_ToolTipPanesPrev, m_UpDownPanesPreview, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, displayedValue) + exception.Message);

          // The timer's tick later sets the preview up-down's Increment back to 1.
          m_Timer.Enabled = true;
          m_Timer.Start();
          m_UpDownPanesPreview.Increment = 0;
        }
        finally
        {
          Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }
      }
      
      /// <summary>
      /// Mirrors the results-pane Validating handler for the preview pane count.
      /// </summary>
      private void m_UpDownPanesPreview_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
        string displayedValue = m_UpDownPanesPreview.Text;
        long valueBeforeModify = m_CurrentPaneCount.SpecPreviewPlots;
        // The preview count's text is captured before parsing, so it can be restored to the
        // control.
        string originalValueInCurUnits = (m_CurrentPaneCount[PSetPaneCount.KeySpecPreviewPlots] as LongParameter).ValueString;
        try
        {
          Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

          long userdata = Convert.ToInt64(m_UpDownPanesPreview.Text, CultureInfo.CurrentUICulture);
          m_CurrentPaneCount.SpecPreviewPlots = userdata;

          if ( displayedValue == originalValueInCurUnits &&
                !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPanesPreview) )
          {
            e.Cancel = true;
            return;
          }

          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
        }
        // in case of input is 'AA'
        catch ( FormatException )
        {
          // The exception message is not logged here, only an empty string.
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, string.Empty);

          // handle Invalid value 
          m_CurrentPaneCount.SpecPreviewPlots = valueBeforeModify;

          // The range text comes from the original preview parameter's limits.
          string validRange = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_must_be, (m_OriginalPaneCount[PSetPaneCount.KeySpecPreviewPlots] as LongParameter).LimitString(true));

          UIControlUtilities.UpdateControlStateOnException(m_UpDownPanesPreview, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, validRange, 
                                                            m_ToolTipPanesPrev);

          // Text is restored and Cancel is set, which keeps focus in the preview up-down.
          m_UpDownPanesPreview.Text = originalValueInCurUnits; // return to old value.
          e.Cancel = true;
        }
        // in case of overflow expression.ex> '123456789123'
        catch ( SystemException exception )
        {
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);

          // handle Invalid value 
          m_CurrentPaneCount.SpecPreviewPlots = valueBeforeModify;

          UIControlUtilities.UpdateControlStateOnException(m_UpDownPanesPreview, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, 
                                                            exception.Message, m_ToolTipPanesPrev);

          // On overflow, the prior text is restored and focus is held, as in the format case.
          m_UpDownPanesPreview.Text = originalValueInCurUnits; // return to old value.
          e.Cancel = true;
        }
      }
      #endregion
   }
}
