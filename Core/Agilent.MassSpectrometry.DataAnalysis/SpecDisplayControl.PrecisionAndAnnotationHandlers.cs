/*
 * Event handlers for a spectrum display settings control, each copying a user edit into a
 * parameter set. The two precision up-downs write m/z and mass digit counts into
 * m_CurrentPrecision, the line combo writes m_CurrentLineDefinition, and the annotation check
 * boxes, colour combos and radio buttons write m_CurrentMSAnnotation. After a successful write,
 * each handler calls CheckForChangesAndSetIcon and then ValidateCurrentParameterSet. The numeric
 * handlers first save the stored value. If parsing or range checks fail, they restore that value,
 * show a message through the warning or error providers and tooltips, and start m_Timer. A
 * key-press handler raises PartialDataChangeEvent, and Dispose releases the designer components.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Using directives

    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinToolTip;

    #endregion

    /// <summary>
    /// SpecDisplayControl
    /// </summary>
    public partial class SpecDisplayControl : BaseUIParamControl, IParamControl
    {
        #region Private data


        #endregion

        #region Private event handlers
        /// <summary>
        /// Runs when the m/z precision up-down commits a new Value. It writes the value into
        /// XMsMzPrecisionDigits. If any SystemException occurs, the parameter and the control are
        /// both put back to the digits read before the change.
        /// </summary>
        void m_UpDownPrecValue_ValueChanged(object sender, System.EventArgs e)
        {
            string origProposedValue;
            decimal newValue = m_UpDownPrecValue.Value;
            // The new value is kept as text for two uses: to compare with what the parameter holds
            // after assignment, and to insert into the warning message.
            origProposedValue = newValue.ToString(CultureInfo.CurrentUICulture);

            // This is captured before the try so that every catch clause can roll the parameter
            // and control back to it.
            long originalValue = m_CurrentPrecision.XMsMzPrecisionDigits;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Value is a decimal, so it is formatted as text and then parsed as a long. A
                // fractional value such as 2.5 becomes "2.5", which Convert.ToInt64 rejects with
                // FormatException, handled by the first catch.
                long convertedValue = Convert.ToInt64(m_UpDownPrecValue.Value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);

                m_CurrentPrecision.XMsMzPrecisionDigits = convertedValue;

                // The warning check runs only when the parameter reads back exactly the proposed
                // text. For example, Value 4 gives "4" and the property returns 4. In that case
                // HandleWarnings decides whether to continue. If the stored value reads back
                // differently, this step is skipped.
                if (origProposedValue == m_CurrentPrecision.XMsMzPrecisionDigits.ToString(CultureInfo.CurrentUICulture))
                {
                    if (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPrecValue) == false)
                    {
                        // With Increment set to 0, the up and down arrows no longer change Value.
                        // Returning here also skips the change icon and the parameter-set
                        // validation.
                        m_UpDownPrecValue.Increment = 0;
                        return;
                    }
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (FormatException fe)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, fe.Message);
                // The parameter is restored before the control. Assigning Value raises
                // ValueChanged again when it differs from the current Value, so that rerun sees
                // the restored digits.
                m_CurrentPrecision.XMsMzPrecisionDigits = originalValue;

                m_UpDownPrecValue.Value = originalValue;

                ClearIcons(m_UpDownPrecValue, m_ToolTipPrecValue);
                // ClearIcons first removes earlier icons. The message goes to the warning
                // provider, not the error provider. It is built from the Is_not_a_valid_value
                // resource and the rejected text, with m_PrecDigitLimitStr appended, and the
                // tooltip gets the same text.
                m_WarningProvider.SetError(m_UpDownPrecValue, String.Format(CultureInfo.CurrentUICulture, global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value, origProposedValue) + m_PrecDigitLimitStr);
                UIControlUtilities.SetToolTip(m_ToolTipPrecValue, m_UpDownPrecValue, String.Format(CultureInfo.CurrentUICulture, global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value, origProposedValue) + m_PrecDigitLimitStr);
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPrecValue.Increment = 0;
            }
            catch (SystemException se)
            {
                // This clause catches every other SystemException, such as an OverflowException
                // from the conversion, and performs the same rollback. C# requires the more
                // specific FormatException clause to come before this one.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                m_CurrentPrecision.XMsMzPrecisionDigits = originalValue;
                m_UpDownPrecValue.Value = originalValue;

                ClearIcons(m_UpDownPrecValue, m_ToolTipPrecValue);
                m_WarningProvider.SetError(m_UpDownPrecValue, String.Format(CultureInfo.CurrentUICulture, global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value, origProposedValue) + m_PrecDigitLimitStr);
                UIControlUtilities.SetToolTip(m_ToolTipPrecValue, m_UpDownPrecValue, String.Format(CultureInfo.CurrentUICulture, global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value, origProposedValue) + m_PrecDigitLimitStr);
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPrecValue.Increment = 0;
            }
        }

        /// <summary>
        /// Validates text typed into the m/z precision up-down. It parses Text rather than Value,
        /// so an entry the control has not yet committed is checked too. Every failure restores the
        /// box and sets e.Cancel, which keeps focus in the control.
        /// </summary>
        void m_UpDownPrecValue_Validating(object sender, CancelEventArgs e)
        {
            string origProposedValue = m_UpDownPrecValue.Text;
            long originalValue = m_CurrentPrecision.XMsMzPrecisionDigits;
            // The stored digits are read as text before any assignment. The catch clauses use this
            // to put the previous entry back into the box.
            string currentValue = ((Parameter)(m_CurrentPrecision[PSetPrecision.KeyXMsMzDigits] as LongParameter)).ValueString;

            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // An entry such as "abc" or "" raises FormatException. A number beyond the range
                // of long raises OverflowException, which the SystemException clause handles.
                long convertedValue = Convert.ToInt64(m_UpDownPrecValue.Text, CultureInfo.CurrentUICulture);

                // setting the .Value of the NumericUpDown casts the long value of m_UpDownPrecValue to decimal
                // .Value will throw ArgumentOutOfRangeException if convertedValue is smaller than .Minimum or larger than .Maximum
                if ((decimal)convertedValue < m_UpDownPrecValue.Minimum || (decimal)convertedValue > m_UpDownPrecValue.Maximum)
                {
                    // If Maximum were 10, typing 12 fails the check because 12 > 10. This throw
                    // sends control to the ArgumentException clause, so an out-of-range number is
                    // rejected here and never assigned to Value.
                    throw new ArgumentException();
                }
                m_CurrentPrecision.XMsMzPrecisionDigits = convertedValue;

                // Equality means the typed text matches the value stored before this edit. Only
                // then is HandleWarnings consulted, and it can cancel validation.
                if (origProposedValue == currentValue)
                {
                    if (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPrecValue) == false)
                    {
                        // Cancelling validation keeps focus in the up-down. Returning here skips
                        // the change icon and the parameter-set validation.
                        e.Cancel = true;
                        return;
                    }
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, string.Empty);
                m_CurrentPrecision.XMsMzPrecisionDigits = originalValue;
                // UpdateControlStateOnException receives the three providers, the timer, the limit
                // string and the tooltip, so the failure display is set up in one call. After
                // that, the text is reset to the stored value.
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, m_PrecDigitLimitStr, m_ToolTipPrecValue);
                m_UpDownPrecValue.Text = currentValue;
                e.Cancel = true;
            }
            catch (ArgumentException ae)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ae.Message);
                m_CurrentPrecision.XMsMzPrecisionDigits = originalValue;
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, m_PrecDigitLimitStr, m_ToolTipPrecValue);
                m_UpDownPrecValue.Text = currentValue;
                e.Cancel = true;
            }
            catch (SystemException se)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                m_CurrentPrecision.XMsMzPrecisionDigits = originalValue;
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, m_PrecDigitLimitStr, m_ToolTipPrecValue);
                m_UpDownPrecValue.Text = currentValue;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Does the same as the m/z ValueChanged handler, but works on XMsMassPrecisionDigits,
        /// m_UpDownPrecMassValue and m_ToolTipPrecMassValue. The message still appends
        /// m_PrecDigitLimitStr.
        /// </summary>
        void m_UpDownPrecMassValue_ValueChanged(object sender, System.EventArgs e)
        {
            string origProposedValue;
            decimal newValue = m_UpDownPrecMassValue.Value;
            origProposedValue = newValue.ToString(CultureInfo.CurrentUICulture);

            long originalValue = m_CurrentPrecision.XMsMassPrecisionDigits;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // As with the m/z value, a fractional Value produces text that Convert.ToInt64
                // rejects with FormatException.
                long convertedValue = Convert.ToInt64(m_UpDownPrecMassValue.Value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);

                m_CurrentPrecision.XMsMassPrecisionDigits = convertedValue;

                // If the mass digits read back as the proposed text, HandleWarnings can stop the
                // change. When it does, the arrows are disabled by setting Increment to 0.
                if (origProposedValue == m_CurrentPrecision.XMsMassPrecisionDigits.ToString(CultureInfo.CurrentUICulture))
                {
                    if (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPrecMassValue) == false)
                    {
                        m_UpDownPrecMassValue.Increment = 0;
                        return;
                    }
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (FormatException fe)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, fe.Message);
                m_CurrentPrecision.XMsMassPrecisionDigits = originalValue;

                // Assigning Value raises ValueChanged again whenever it differs from the current
                // Value. That rerun sees the digits already restored on the line above.
                m_UpDownPrecMassValue.Value = originalValue;

                ClearIcons(m_UpDownPrecMassValue, m_ToolTipPrecMassValue);
                m_WarningProvider.SetError(m_UpDownPrecMassValue, String.Format(CultureInfo.CurrentUICulture, global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value, origProposedValue) + m_PrecDigitLimitStr);
                UIControlUtilities.SetToolTip(m_ToolTipPrecMassValue, m_UpDownPrecMassValue, String.Format(CultureInfo.CurrentUICulture, global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value, origProposedValue) + m_PrecDigitLimitStr);
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPrecMassValue.Increment = 0;
            }
            catch (SystemException se)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                m_CurrentPrecision.XMsMassPrecisionDigits = originalValue;
                m_UpDownPrecMassValue.Value = originalValue;

                ClearIcons(m_UpDownPrecMassValue, m_ToolTipPrecMassValue);
                m_WarningProvider.SetError(m_UpDownPrecMassValue, String.Format(CultureInfo.CurrentUICulture, global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value, origProposedValue) + m_PrecDigitLimitStr);
                UIControlUtilities.SetToolTip(m_ToolTipPrecMassValue, m_UpDownPrecMassValue, String.Format(CultureInfo.CurrentUICulture, global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Is_not_a_valid_value, origProposedValue) + m_PrecDigitLimitStr);
                m_Timer.Enabled = true;
                m_Timer.Start();
                m_UpDownPrecMassValue.Increment = 0;
            }

        }

        /// <summary>
        /// Validates text typed into the mass precision up-down. Unlike the m/z version, it
        /// compares and restores using originalValue formatted in the current UI culture, not the
        /// parameter's ValueString.
        /// </summary>
        void m_UpDownPrecMassValue_Validating(object sender, CancelEventArgs e)
        {
            string origProposedValue = m_UpDownPrecMassValue.Text;
            long originalValue = m_CurrentPrecision.XMsMassPrecisionDigits;

            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Invalid entries raise FormatException. Numbers outside the range of long raise
                // OverflowException, which the last clause catches.
                long convertedValue = Convert.ToInt64(m_UpDownPrecMassValue.Text, CultureInfo.CurrentUICulture);

                // setting the .Value of the NumericUpDown casts the long value of m_UpDownPrecMassValue to decimal in the 'if' check below
                // .Value will throw ArgumentOutOfRangeException if convertedValue is smaller than .Minimum or larger than .Maximum
                if ((decimal)convertedValue < m_UpDownPrecMassValue.Minimum || (decimal)convertedValue > m_UpDownPrecMassValue.Maximum)
                {
                    // The range is checked against the control's own Minimum and Maximum before
                    // the parameter is touched, so an out-of-range entry never reaches
                    // XMsMassPrecisionDigits.
                    throw new ArgumentException();
                }

                m_CurrentPrecision.XMsMassPrecisionDigits = convertedValue;

                // For example, if the stored digits are 4 and the user typed "4", the texts match
                // and HandleWarnings can cancel validation. For any other typed value, validation
                // continues to the change icon.
                if (origProposedValue == originalValue.ToString(CultureInfo.CurrentUICulture))
                {
                    if (UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_UpDownPrecMassValue) == false)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, string.Empty);
                m_CurrentPrecision.XMsMassPrecisionDigits = originalValue;
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecMassValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, m_PrecDigitLimitStr, m_ToolTipPrecMassValue);
                // The box is reset to the digits saved before the edit, and cancelling keeps focus
                // in the control.
                m_UpDownPrecMassValue.Text = originalValue.ToString(CultureInfo.CurrentUICulture);
                e.Cancel = true;
            }
            catch (ArgumentException)
            {
                // Unlike the last clause, this one logs an empty message rather than the exception
                // text.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, string.Empty);
                m_CurrentPrecision.XMsMassPrecisionDigits = originalValue;
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecMassValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, m_PrecDigitLimitStr, m_ToolTipPrecMassValue);
                m_UpDownPrecMassValue.Text = originalValue.ToString(CultureInfo.CurrentUICulture);
                e.Cancel = true;
            }
            catch (SystemException se)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                m_CurrentPrecision.XMsMassPrecisionDigits = originalValue;
                UIControlUtilities.UpdateControlStateOnException(m_UpDownPrecMassValue, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_Timer, m_PrecDigitLimitStr, m_ToolTipPrecMassValue);
                m_UpDownPrecMassValue.Text = originalValue.ToString(CultureInfo.CurrentUICulture);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Maps the combo's selected index onto a LinePreference. The index is used directly as a
        /// position in ValueChoices, so the combo items must be listed in that array's order. When
        /// choices are not restricted, the preference is left as it is, but the change check and
        /// validation still run.
        /// </summary>
        void m_ComboPlotLines_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int selectedIndex = m_ComboPlotLines.SelectedIndex;
                if ((m_CurrentLineDefinition[PSetLineDefinitions.KeyMsLinePreference] as EnumParameter<LinePreference>).RestrictValueToChoices == true)
                {
                    LinePreference[] preferenceList = (m_CurrentLineDefinition[PSetLineDefinitions.KeyMsLinePreference] as EnumParameter<LinePreference>).ValueChoices;
                    m_CurrentLineDefinition.MsLinePreference = preferenceList[selectedIndex];
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                // The finally block writes the Finish trace even when an exception propagates.
                // There is no catch, so any failure goes to the caller.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Copies the check box state into the MS/MS selected-ion fill flag. It fetches the
        /// BoolParameter by key and changes it in place before running the change check.
        /// </summary>
        private void m_chkBoxMSMSPrecursorIon_Click(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                BoolParameter tempFlag = m_CurrentMSAnnotation[PSetMSAnnotation.KeyMsMsSelectedIonSymbolFill] as BoolParameter;
                tempFlag.Value = m_chkBoxMSMSPrecursorIon.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Copies the check box state into the MS selected-ion fill flag, in the same way as the
        /// MS/MS handler.
        /// </summary>
        void m_chkBoxMSSelectedIon_Click(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                BoolParameter tempFlag = m_CurrentMSAnnotation[PSetMSAnnotation.KeyMsSelectedIonSymbolFill] as BoolParameter;
                tempFlag.Value = m_chkBoxMSSelectedIon.Checked;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Stores the combo's current Color in the MS selected-ion symbol colour parameter, which
        /// is fetched by key and updated in place.
        /// </summary>
        void m_ColorCmbMSSelectedIon_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                ColorParameter colorTemp = m_CurrentMSAnnotation[PSetMSAnnotation.KeyMsSelectedIonSymbolColor] as ColorParameter;
                colorTemp.Value = m_ColorCmbMSSelectedIon.Color;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Stores the combo's current Color in the MS/MS selected-ion symbol colour parameter.
        /// </summary>
        void m_ColorCmbMSMSPrecursorIon_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                ColorParameter colorTemp = m_CurrentMSAnnotation[PSetMSAnnotation.KeyMsMsSelectedIonSymbolColor] as ColorParameter;
                colorTemp.Value = m_ColorCmbMSMSPrecursorIon.Color;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Key-press handler. While the control shows an error or warning icon, every key press
        /// clears that icon and fires PartialDataChangeEvent again. Without an icon, the event fires
        /// only while m_EventRaised is false, and then the flag is set.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            Control control = sender as Control;
            // Non-empty text from either provider means an error or warning icon is showing for
            // this control.
            if (m_ErrorProvider.GetError(control) != String.Empty || m_WarningProvider.GetError(control) != String.Empty)
            {
                // ..so we need to get rid of it.

                if (sender.Equals(m_UpDownPanesPreview))
                {
                    ClearIcons(m_UpDownPanesPreview, m_ToolTipPanesPrev);
                }
                if (sender.Equals(m_UpDownPrecValue))
                {
                    ClearIcons(m_UpDownPrecValue, m_ToolTipPrecValue);
                }
                if (sender.Equals(m_UpDownPanesResults))
                {
                    ClearIcons(m_UpDownPanesResults, m_ToolTipPanesRes);
                }

                if (sender.Equals(m_UpDownPrecMassValue))
                {
                    ClearIcons(m_UpDownPrecMassValue, m_ToolTipPrecMassValue);
                }

                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else if (m_EventRaised == false)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
            Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
        }

        #endregion

        /// <summary>
        /// Both colour radio buttons share this handler, and it chooses a branch by the control's
        /// Name string. Renaming either button therefore stops its branch from running. A null
        /// annotation set makes the whole handler do nothing.
        /// </summary>
        void m_radioBtnStructureColor_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_CurrentMSAnnotation != null)
                {
                    RadioButton radioButton = sender as RadioButton;
                    // Choosing this button uses the plot colour for the structure, stored in
                    // UsePlotColorForStrcture.
                    if (radioButton.Name == "m_radioBtnStructureColor")
                    {
                        m_CurrentMSAnnotation.UsePlotColorForStrcture = true;
                    }

                    if (radioButton.Name == "m_radioBtnCustomColor")
                    {
                        m_CurrentMSAnnotation.UsePlotColorForStrcture = false;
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
        /// Stores whether the structure is shown, and enables the structure colour controls only
        /// while the box is checked.
        /// </summary>
        void m_chckBxShowStructure_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                m_CurrentMSAnnotation.ShowStructure = m_chckBxShowStructure.Checked;
                if (m_chckBxShowStructure.Checked)
                {
                    m_radioBtnCustomColor.Enabled = true;
                    m_radioBtnStructureColor.Enabled = true;
                    m_colorComboBoxStructure.Enabled = true;
                }
                else
                {
                    m_radioBtnCustomColor.Enabled = false;
                    m_radioBtnStructureColor.Enabled = false;
                    m_colorComboBoxStructure.Enabled = false;

                    // Each disabled control is passed to ClearIcons with the shared m_ToolTip.
                    // This is the same call used elsewhere here to remove error and warning icons.
                    ClearIcons(m_radioBtnCustomColor, m_ToolTip);
                    ClearIcons(m_radioBtnStructureColor, m_ToolTip);
                    ClearIcons(m_colorComboBoxStructure, m_ToolTip);
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Stores the chosen Color in the structure colour parameter, fetched by key and updated in
        /// place.
        /// </summary>
        void m_colorComboBoxStructure_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                ColorParameter colorTemp = m_CurrentMSAnnotation[PSetMSAnnotation.KeyStructureColor] as ColorParameter;
                colorTemp.Value = m_colorComboBoxStructure.Color;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The designer container is disposed only when disposing is true. base.Dispose runs in
        /// every case, so the base control releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
