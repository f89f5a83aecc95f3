/*
 * A WinForms parameter panel that edits plot display settings held in two parameter sets: one for
 * grid visibility, font style and font size, and one for the plot-title switch. The host passes
 * original and current pairs through ParameterSets, which stores them in fields and in the
 * two-slot m_PSets array. Once both pairs are present, the setter fills the controls, refreshes
 * the change icons and validates. Each control handler writes its value straight into the current
 * set and then reruns the change check and validation, so the original sets stay as the baseline.
 * Font size text is parsed and rounded to two decimals, or reverted with a warning and a timer
 * when it cannot be converted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This control is responsible for displaying the plot display options.It implemenrts the <see cref="IParamControl"/> interface.
    /// </summary>

    public class PlotDisplayControl : BaseUIParamControl, IParamControl
    {

        /// <summary>
        /// Baseline sets from the host. CheckForChangesAndSetIcon reads them directly, so they must
        /// be assigned before any handler or refresh runs.
        /// </summary>
        private PSetLineDefinitions m_OriginalPSetLineDefinitions;
        /// <summary>
        /// Live sets that the handlers write into in place. After Default or Reset,
        /// PopulateUIControl reads them back into the controls.
        /// </summary>
        private PSetLineDefinitions m_CurrentPSetLineDefinitions;
        private PSetPlotTitleDefinitions m_OriginalPSetPlotTitleDefinitions;
        private PSetPlotTitleDefinitions m_CurrentPSetPlotTitleDefinitions;
        /// <summary>
        /// Shared by all instances. The Trace.WriteLineIf calls below emit entry and exit lines
        /// only when this switch is set to Info level or higher.
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("PlotDisplayControl", "PlotDisplayControl debugging");
        /// <summary>
        /// Backing field for PartialDataChangeEvent, changed only through the compare-exchange
        /// loops in the event accessors.
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeEventHandler;
        /// <summary>
        /// When false, the font size handlers still revert bad input, but they set no warning,
        /// tooltip or timer and never cancel validation.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox m_CheckBoxShowPlotGrid;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Editable combo box: the user may type any text, so both its Validating and
        /// SelectedIndexChanged handlers parse and round the text.
        /// </summary>
        private System.Windows.Forms.ComboBox m_cmbBoxFontSize;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox m_cmbBoxFontStyle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox m_CheckBoxShowPlotTitles;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PlotDisplayControl()
        {
            // The controls must exist before the next two steps assign tags and attach handlers to
            // them.
            InitializeComponent();

            // Tags must be set before any handler runs, because the font size handlers look up
            // their parameter by m_cmbBoxFontSize.Tag.
            AssociateControlsWithParameters();

            // This is the only subscription made at construction. PopulateUIControl later detaches
            // and reattaches in matched pairs, so each handler stays attached once.
            EnableEventHandlers();

            // The font size handlers start this timer after showing a warning, and its ticks go to
            // UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // Slot 0 holds the line-definition pair and slot 1 the plot-title pair, as assigned by
            // the ParameterSets setter.
            m_PSets = new PSetReferences[2];
        }

        #region IParamControl Members
        /// <summary>
        /// Forces the current parameter set to be validated.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Delegates to DoForcedValidation; the try/finally only brackets the call with
                // trace lines, so the finish line is written even if validation throws.
                DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Compares the current set to the original set.
        /// </summary>
        /// <returns>true if the sets are equal, false otherwise</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                return this.AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Sets the current parameters set to default values.
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The UI is refreshed only when SetParameterSetsToDefault reports success;
                // otherwise the controls are left untouched.
                if (SetParameterSetsToDefault())
                {
                    PopulateUIControl(this.m_CurrentPSetLineDefinitions, this.m_CurrentPSetPlotTitleDefinitions);
                    CheckForChangesAndSetIcon();
                    // Error marks are cleared before revalidating so marks left by the previous
                    // values do not linger; validation then re-marks whatever is still invalid.
                    ResetErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The current error message.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // m_ErrorInfo is passed by reference to UIControlUtilities.ProcessInvalidParameter
                // in ValidateCurrentParameterSet, so it reflects the latest failed validation.
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Are the  all current set(s) valid
        /// </summary>
        /// <returns>true if all the current set(s)are valid, false otherwise</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                return this.AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Resets UI Control(s) to the values of m_OriginalPSetLineDefinitions and m_OriginalPSetPlotTitleDefinitions.
        /// </summary>
        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Runs the same refresh sequence as Default, but only when ResetUIControl returns
                // true.
                if (this.ResetUIControl())
                {
                    PopulateUIControl(this.m_CurrentPSetLineDefinitions, this.m_CurrentPSetPlotTitleDefinitions);
                    CheckForChangesAndSetIcon();
                    ResetErrorState();
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Returns the two-slot array built in the constructor, in line-definition then plot-title
        /// order, whatever order the setter received.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored, and the sets already held stay in place.
                if (value != null)
                {
                    PSetLineDefinitions origPsetLineDefs = null;
                    PSetLineDefinitions currentPsetLineDefs = null;
                    PSetPlotTitleDefinitions origPsetPlotTitleDefs = null;
                    PSetPlotTitleDefinitions currentPsetPlotTitleDefs = null;
                    // Items are matched by the runtime type of their sets, not by position. An
                    // item whose original and current sets are not both of one of the two
                    // recognised types is skipped.
                    foreach (PSetReferences item in value)
                    {
                        origPsetLineDefs = item.OriginalPSet as PSetLineDefinitions;
                        if (origPsetLineDefs != null)
                        {
                            currentPsetLineDefs = item.CurrentPSet as PSetLineDefinitions;
                            if (currentPsetLineDefs != null)
                            {
                                m_OriginalPSetLineDefinitions = origPsetLineDefs;
                                m_CurrentPSetLineDefinitions = currentPsetLineDefs;
                                // Fixed slots let the getter return the pairs in a known order
                                // regardless of input order.
                                m_PSets[0].OriginalPSet = m_OriginalPSetLineDefinitions;
                                m_PSets[0].CurrentPSet = m_CurrentPSetLineDefinitions;
                            }
                        }
                        origPsetPlotTitleDefs = item.OriginalPSet as PSetPlotTitleDefinitions;
                        if (origPsetPlotTitleDefs != null)
                        {
                            currentPsetPlotTitleDefs = item.CurrentPSet as PSetPlotTitleDefinitions;
                            if (currentPsetPlotTitleDefs != null)
                            {
                                m_OriginalPSetPlotTitleDefinitions = origPsetPlotTitleDefs;
                                m_CurrentPSetPlotTitleDefinitions = currentPsetPlotTitleDefs;
                                m_PSets[1].OriginalPSet = m_OriginalPSetPlotTitleDefinitions;
                                m_PSets[1].CurrentPSet = m_CurrentPSetPlotTitleDefinitions;
                            }
                        }

                        // This runs inside the loop, so the UI is filled as soon as both pairs
                        // have been seen and again for every later item. For input [lines, titles]
                        // it runs once, after the second item.
                        if (m_OriginalPSetLineDefinitions != null && m_OriginalPSetPlotTitleDefinitions != null)
                        {
                            // DisplayLabels reads the current plot-title set, which is why it
                            // waits until both pairs are present.
                            DisplayLabels();
                            PopulateUIControl(this.m_CurrentPSetLineDefinitions, this.m_CurrentPSetPlotTitleDefinitions);
                            CheckForChangesAndSetIcon();
                            // Here validation follows the change check without a prior
                            // ResetErrorState, unlike in Default and Reset.
                            ValidateCurrentParameterSet();
                        }
                    }
                }

            }
        }

        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return m_ShowErrorProviderIcons;
            }
            set
            {
                m_ShowErrorProviderIcons = value;
            }
        }

        /// <summary>
        /// Occurs when partial data changes.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            // Lock-free add. If another thread changes the backing field between the read and
            // CompareExchange, the exchange returns that newer value and the loop retries with it,
            // so no subscription is lost. Combining with a null field just yields value.
            add
            {
                ParamControlPartialDataEventHandler previous;
                ParamControlPartialDataEventHandler current = this.m_PartialDataChangeEventHandler;
                do
                {
                    previous = current;
                    ParamControlPartialDataEventHandler combined = (ParamControlPartialDataEventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref this.m_PartialDataChangeEventHandler, combined, previous);
                }
                while (current != previous);
            }
            // Mirror of add, using Delegate.Remove. Removing a handler that is not subscribed
            // leaves the list unchanged, and the loop ends after one pass.
            remove
            {
                ParamControlPartialDataEventHandler previous;
                ParamControlPartialDataEventHandler current = this.m_PartialDataChangeEventHandler;
                do
                {
                    previous = current;
                    ParamControlPartialDataEventHandler reduced = (ParamControlPartialDataEventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref this.m_PartialDataChangeEventHandler, reduced, previous);
                }
                while (current != previous);
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Called when the m_CheckBoxShowPlotTitles CheckBox control is clicked.
        /// </summary>
        /// <param name="sender">Object that raised this event.</param>
        /// <param name="e">parameters dealing with this event.</param>
        private void m_CheckBoxShowPlotTitles_Click(object sender, EventArgs e)
        {
            // CheckBox toggles Checked before raising Click, so Checked already holds the new
            // state when the value is copied below.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Update the m_CurrentPSetPlotTitleDefinitions with the new values from the control.
            if (m_CheckBoxShowPlotTitles.Checked)
            {
                m_CurrentPSetPlotTitleDefinitions.EnablePlotTitles = true;
            }
            else
            {
                m_CurrentPSetPlotTitleDefinitions.EnablePlotTitles = false;
            }
            // Change icons are updated before validation, the same order used by every handler in
            // this control.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Dssplays the appropriate status labels for the UI control(s).
        /// </summary>
        private void DisplayLabels()
        {
            // The title checkbox label comes from the parameter's DisplayName; the other texts
            // come from localized resources.
            m_CheckBoxShowPlotTitles.Text    = this.m_CurrentPSetPlotTitleDefinitions[PSetPlotTitleDefinitions.KeyEnablePlotTitles].DisplayName;
            m_CheckBoxShowPlotGrid.Text      = Properties.Resources.PlotDisplayControl_DisplayBckGrid; 
            label1.Text                      = Properties.Resources.PlotDisplayControl_FontStyle;
            label2.Text                      = Properties.Resources.PlotDisplayControl_FontSize;
            groupBox1.Text                   = Properties.Resources.PlotDisplayControl_AllPlotWindows;
        }

        /// <summary>
        /// Enables all event handling.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Removal in DisableEventHandlers works with fresh delegate instances because
            // delegates compare equal by target and method. Calling this twice without a Disable
            // in between would subscribe every handler twice.
            this.m_CheckBoxShowPlotGrid.Click += new EventHandler(this.m_CheckBoxShowPlotGrid_Click);
            this.m_CheckBoxShowPlotTitles.Click += new EventHandler(this.m_CheckBoxShowPlotTitles_Click);
            this.m_cmbBoxFontStyle.SelectedIndexChanged += new EventHandler(this.m_cmbBoxFontStyle_SelectedIndexChanged);
            this.m_cmbBoxFontSize.SelectedIndexChanged += new EventHandler(this.m_cmbBoxFontSize_SelectedIndexChanged);
            this.m_cmbBoxFontSize.Validating += new CancelEventHandler(this.m_cmbBoxFontSize_Validating);
        }

        /// <summary>
        /// Disables all event handling.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Called while the controls are filled programmatically, so setting SelectedItem and
            // Text does not re-enter the handlers and write back into the current sets.
            this.m_CheckBoxShowPlotGrid.Click -= new EventHandler(this.m_CheckBoxShowPlotGrid_Click);
            this.m_CheckBoxShowPlotTitles.Click -= new EventHandler(this.m_CheckBoxShowPlotTitles_Click);
            this.m_cmbBoxFontStyle.SelectedIndexChanged -= new EventHandler(this.m_cmbBoxFontStyle_SelectedIndexChanged);
            this.m_cmbBoxFontSize.SelectedIndexChanged -= new EventHandler(this.m_cmbBoxFontSize_SelectedIndexChanged);
            this.m_cmbBoxFontSize.Validating -= new CancelEventHandler(this.m_cmbBoxFontSize_Validating);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Associates each UI control with the key of its parameter.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each Tag holds the key of the parameter its control edits; the font size handlers
            // index the current set with this key.
            m_CheckBoxShowPlotGrid.Tag = PSetLineDefinitions.KeyShowPlotGrid;
            m_cmbBoxFontStyle.Tag = PSetLineDefinitions.KeyPlotFontStyle;
            m_cmbBoxFontSize.Tag = PSetLineDefinitions.KeyPlotFontSize;
            m_CheckBoxShowPlotTitles.Tag = PSetPlotTitleDefinitions.KeyEnablePlotTitles;
        }

        /// <summary>
        /// Populates the form(shows the current container property settings on the UI).
        /// </summary>
        private void PopulateUIControl(PSetLineDefinitions paramSetLineDefinitions, PSetPlotTitleDefinitions paramSetPlotTitleDefinitions)
        {
            try
            {
                // Detaching comes first so that none of the programmatic assignments below trigger
                // handlers.
                DisableEventHandlers();
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // If either set is null, nothing is filled, but the handlers are still reattached
                // afterwards.
                if (paramSetLineDefinitions != null && paramSetPlotTitleDefinitions != null)
                {    
                    if (paramSetLineDefinitions.ShowPlotGrid)
                    {
                        this.m_CheckBoxShowPlotGrid.Checked = true;
                    }
                    else
                    {
                        this.m_CheckBoxShowPlotGrid.Checked = false;
                    }
                    if (paramSetPlotTitleDefinitions.EnablePlotTitles)
                    {
                        this.m_CheckBoxShowPlotTitles.Checked = true;
                    }
                    else
                    {
                        this.m_CheckBoxShowPlotTitles.Checked = false;
                    }
                    // The style list is rebuilt before selecting, so SelectedItem is matched
                    // against the four boxed FontStyle items just added.
                    FillPlotFontStyle();
                    this.m_cmbBoxFontStyle.SelectedItem = paramSetLineDefinitions.PlotFontStyle;
                    // The size is shown through Text rather than SelectedItem, because the stored
                    // value is a double and may not be one of the listed integers.
                    FillPlotFontSize();

                    // The label is re-read from the parameter's DisplayName on every fill.
                    m_CheckBoxShowPlotTitles.Text = paramSetPlotTitleDefinitions[PSetPlotTitleDefinitions.KeyEnablePlotTitles].DisplayName;
                    // Formatted with the current UI culture, so 10.5 shows as 10,5 where the
                    // decimal separator is a comma. The size handlers parse with the same culture.
                    this.m_cmbBoxFontSize.Text = (paramSetLineDefinitions[PSetLineDefinitions.KeyPlotFontSize] as DoubleParameter).Value.ToString(CultureInfo.CurrentUICulture);
                }
                EnableEventHandlers();
                
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Validate the current parameter set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Validate the current parameter set
                if (!m_CurrentPSetLineDefinitions.Validate())
                {
                    // Only the line-definition set's Validate result picks the branch. When it
                    // fails, each of the four controls goes to ProcessInvalidParameter, the title
                    // checkbox together with the plot-title set.
                    UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetLineDefinitions, m_CheckBoxShowPlotGrid, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetLineDefinitions, m_cmbBoxFontStyle, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetLineDefinitions, m_cmbBoxFontSize, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetPlotTitleDefinitions, m_CheckBoxShowPlotTitles, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }
                else
                {
                    // Validation passed, so error marks on all four controls are cleared.
                    ResetErrorState();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Resets the error state.
        /// </summary>
        private void ResetErrorState()
        {
            // An empty string removes the ErrorProvider mark for that control; change and warning
            // marks are left untouched.
            m_ErrorProvider.SetError(m_CheckBoxShowPlotGrid, string.Empty);
            m_ErrorProvider.SetError(m_cmbBoxFontStyle, string.Empty);
            m_ErrorProvider.SetError(m_cmbBoxFontSize, string.Empty);
            m_ErrorProvider.SetError(m_CheckBoxShowPlotTitles, string.Empty);
        }

        /// <summary>
        /// Compares the current parameter set to the original parameter set and sets icons accordingly.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                string origValue;
                // Checkbox originals become the localized Checked or Unchecked text, while style
                // and size use their own string forms. Each text is passed to
                // CheckForChangedParamAndSetIcon together with both sets.
                if (m_OriginalPSetLineDefinitions.ShowPlotGrid)
                {
                    origValue = Properties.Resources.Checked;
                }
                else
                {
                    origValue = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetLineDefinitions, m_OriginalPSetLineDefinitions, m_CheckBoxShowPlotGrid, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origValue, this.m_ToolTip);

                if (m_OriginalPSetPlotTitleDefinitions.EnablePlotTitles)
                {
                    origValue = Properties.Resources.Checked;
                }
                else
                {
                    origValue = Properties.Resources.Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetPlotTitleDefinitions, m_OriginalPSetPlotTitleDefinitions, m_CheckBoxShowPlotTitles, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origValue, this.m_ToolTip);

                // A combined style formats as "Bold, Italic", the same form the style combo box
                // displays.
                origValue = m_OriginalPSetLineDefinitions.PlotFontStyle.ToString(CultureInfo.CurrentUICulture);
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentPSetLineDefinitions, this.m_OriginalPSetLineDefinitions, this.m_cmbBoxFontStyle, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, origValue, this.m_ToolTip); 
                
                // Uses the current UI culture, the same culture used to show and parse the size.
                origValue = m_OriginalPSetLineDefinitions.PlotFontSize.ToString(CultureInfo.CurrentUICulture);
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentPSetLineDefinitions, this.m_OriginalPSetLineDefinitions, this.m_cmbBoxFontSize, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, origValue, this.m_ToolTip); 
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Called when plot CheckBox has been clicked.
        /// </summary>
        /// <param name="sender">Object that raised this event.</param>
        /// <param name="e">parameters dealing with this event.</param>
        private void m_CheckBoxShowPlotGrid_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Update the m_CurrentPSetLineDefinitions with the new values from the control.
                if (m_CheckBoxShowPlotGrid.Checked)
                {
                    m_CurrentPSetLineDefinitions.ShowPlotGrid = true;
                }
                else
                {
                    m_CurrentPSetLineDefinitions.ShowPlotGrid = false;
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
        /// Called when plot FontStyle combo box item has changed.
        /// </summary>
        /// <param name="sender">Object that raised this event.</param>
        /// <param name="e">parameters dealing with this event.</param>
        private void m_cmbBoxFontStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The guard covers selection changes that arrive before ParameterSets has supplied a
            // set.
            if(this.m_CurrentPSetLineDefinitions != null )
            {
                // The item text is parsed back to the enum. Enum.Parse accepts the comma form, so
                // "Bold, Italic" yields the combined flags.
                this.m_CurrentPSetLineDefinitions.PlotFontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), m_cmbBoxFontStyle.SelectedItem.ToString());
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Validating of control.
        /// </summary>
        /// <param name="sender">Object that raised this event.</param>
        /// <param name="e">parameters dealing with this event.</param>
        private void m_cmbBoxFontSize_Validating(object sender, CancelEventArgs e)
        {
            // need to call validate manually since doing it through the event causes problems.
            string origStringValueEntered = m_cmbBoxFontSize.Text;
            // The previous value is captured before parsing so that every failure path can restore
            // both the parameter and the text.
            double origValue = ((IDoubleParameter)m_CurrentPSetLineDefinitions[m_cmbBoxFontSize.Tag as string]).Value;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Set the current parameters value
                decimal dPlotFontSize = decimal.Round(Convert.ToDecimal(m_cmbBoxFontSize.Text, CultureInfo.CurrentUICulture), 2);
                ((IDoubleParameter)m_CurrentPSetLineDefinitions[m_cmbBoxFontSize.Tag as string]).Value = double.Parse(dPlotFontSize.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                // The rounded decimal is reparsed into the double parameter and written back as
                // text. For example, typing 10.456 stores and shows 10.46; decimal.Round uses
                // banker's rounding, so 10.125 becomes 10.12.
                m_cmbBoxFontSize.Text = dPlotFontSize.ToString(CultureInfo.CurrentUICulture);
                // When the entry rounds to the value already held,
                // UIControlUtilities.HandleWarnings decides the outcome. A false result cancels
                // validation, keeping focus in the box and skipping the refresh below.
                if (m_ShowErrorProviderIcons && (dPlotFontSize == Convert.ToDecimal(origValue)))
                {
                    if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_cmbBoxFontSize))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                
            }
            catch (FormatException exc)
            {
                // Reached for text that is not a number, including empty text. This catch must
                // stay ahead of the SystemException catch, because FormatException derives from
                // SystemException and C# rejects a derived catch placed after its base.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exc.Message);
                ((IDoubleParameter)m_CurrentPSetLineDefinitions[m_cmbBoxFontSize.Tag as string]).Value = origValue;
                m_cmbBoxFontSize.Text = origValue.ToString(CultureInfo.CurrentUICulture);
                ClearIcons(m_cmbBoxFontSize);
                // The message appends the limit text of the font size parameter, taken from the
                // original set.
                string tmp3 = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_must_be, 
                                   new object[] {m_OriginalPSetLineDefinitions[m_cmbBoxFontSize.Tag as string].LimitString(true)});;
           
                if (m_ShowErrorProviderIcons)
                {
                    // Empty input is named with a resource string so the message does not read as
                    // blank.
                    if (string.IsNullOrEmpty(origStringValueEntered))
                    {
                        origStringValueEntered = Properties.Resources.Empty;
                    }
                    m_WarningProvider.SetError(m_cmbBoxFontSize, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, new object[] { origStringValueEntered }) + tmp3);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_cmbBoxFontSize, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, new object[] { origStringValueEntered }) + tmp3);
                    // The timer's ticks go to HandleTimerEvent, and e.Cancel keeps focus in the
                    // combo box until a valid size is entered.
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
            catch (SystemException exc)
            {
                // Catches other system errors, such as the OverflowException that
                // Convert.ToDecimal throws for a 30-digit number beyond decimal's range. Here the
                // exception message replaces the limit text.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exc.Message);
                ((IDoubleParameter)m_CurrentPSetLineDefinitions[m_cmbBoxFontSize.Tag as string]).Value = origValue;
                m_cmbBoxFontSize.Text = origValue.ToString(CultureInfo.CurrentUICulture);
                ClearIcons(m_cmbBoxFontSize);
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_cmbBoxFontSize, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, new object[] { origStringValueEntered }) + exc.Message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_cmbBoxFontSize, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, new object[] { origStringValueEntered }) + exc.Message);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Called when a plot ComboBox has changed.
        /// </summary>
        /// <param name="sender">Object that raised this event.</param>
        /// <param name="e">parameters dealing with this event.</param>
        private void m_cmbBoxFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Handles list picks the same way as the Validating handler: picking 12 sets the text
            // to 12, which is parsed and rounded as typed text is. Nothing can be cancelled here.
            if (this.m_CurrentPSetLineDefinitions != null)
            {
                // need to call validate manually since doing it through the event causes problems.
                string origStringValueEntered = m_cmbBoxFontSize.Text;
                double origValue = ((IDoubleParameter)m_CurrentPSetLineDefinitions[m_cmbBoxFontSize.Tag as string]).Value;
                
                try
                {
                    // Set the current parameters value
                    decimal dPlotFontSize = decimal.Round(Convert.ToDecimal(m_cmbBoxFontSize.Text, CultureInfo.CurrentUICulture), 2);
                    ((IDoubleParameter)m_CurrentPSetLineDefinitions[m_cmbBoxFontSize.Tag as string]).Value = double.Parse(dPlotFontSize.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                    m_cmbBoxFontSize.Text = dPlotFontSize.ToString(CultureInfo.CurrentUICulture);

                    if (m_ShowErrorProviderIcons && (dPlotFontSize == Convert.ToDecimal(origValue)))
                    {
                        if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_cmbBoxFontSize))
                        {
                            // Returning skips the change-icon refresh and validation.
                            return;
                        }
                    }
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (FormatException)
                {
                    ((IDoubleParameter)m_CurrentPSetLineDefinitions[m_cmbBoxFontSize.Tag as string]).Value = origValue;
                    // On failure, the parameter and text revert to the value captured above, as in
                    // the Validating handler.
                    m_cmbBoxFontSize.Text = origValue.ToString(CultureInfo.CurrentUICulture);
                    ClearIcons(m_cmbBoxFontSize);
                    string tmp3 = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Value_must_be, 
                        new object[] {m_OriginalPSetLineDefinitions[m_cmbBoxFontSize.Tag as string].LimitString(true)});;
           
                    // Without error provider icons, the revert happens with no message.
                    if (m_ShowErrorProviderIcons)
                    {
                        if (string.IsNullOrEmpty(origStringValueEntered))
                        {
                            origStringValueEntered = Properties.Resources.Empty;
                        }
                        m_WarningProvider.SetError(m_cmbBoxFontSize, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, new object[] { origStringValueEntered }) + tmp3);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_cmbBoxFontSize, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, new object[] { origStringValueEntered }) + tmp3);
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                    }
                }
                catch (SystemException exc)
                {
                    ((IDoubleParameter)m_CurrentPSetLineDefinitions[m_cmbBoxFontSize.Tag as string]).Value = origValue;
                    m_cmbBoxFontSize.Text = origValue.ToString(CultureInfo.CurrentUICulture);
                    ClearIcons(m_cmbBoxFontSize);
                    if (m_ShowErrorProviderIcons)
                    {
                        m_WarningProvider.SetError(m_cmbBoxFontSize, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, new object[] { origStringValueEntered }) + exc.Message);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_cmbBoxFontSize, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, new object[] { origStringValueEntered }) + exc.Message);
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                    }
                } 
            }
        }

        /// <summary>
        /// Handles the event where the timer expired in the Timer object.
        /// </summary>
        /// <param name="sender">Object that raised this event.</param>
        /// <param name="e">parameters dealing with this event.</param>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Tick handling is delegated entirely to UIControlUtilities.HandleTimerEvent.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clears the icons.
        /// </summary>
        /// <param name="control">Control currently in use.</param>
        private void ClearIcons(Control control)
        {
            // Passes all three providers and the tooltip to UIControlUtilities.ClearIcons for the
            // one given control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Fills the PlotFontStyle combobox.
        /// </summary>
        private void FillPlotFontStyle()
        {
            // Clear the contents of the combobox to begin with
            m_cmbBoxFontStyle.Items.Clear();
            // fill the combobox with enumerators
            m_cmbBoxFontStyle.Items.Add(FontStyle.Regular);
            // The list offers exactly four styles: Regular, Italic, Bold and the combined Bold |
            // Italic as a single item.
            m_cmbBoxFontStyle.Items.Add(FontStyle.Italic);
            m_cmbBoxFontStyle.Items.Add(FontStyle.Bold);
            m_cmbBoxFontStyle.Items.Add(FontStyle.Bold | FontStyle.Italic);
            
        }

        /// <summary>
        /// Fills the PlotFontSize combobox.
        /// </summary>
        private void FillPlotFontSize()
        {
            // Clear the contents of the combobox to begin with
            m_cmbBoxFontSize.Items.Clear();
            // fill the combobox with font sizes
            m_cmbBoxFontSize.Items.AddRange(new object[] { 8, 9, 10, 11, 12, 14, 16, 20, 24, 28, 36, 48, 72 });
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
            // components is null when the designer created no container-owned components, and it
            // is disposed only on explicit disposal, not from a finalizer.
            if( disposing && components != null)
                components.Dispose();
            // The base call runs in both cases so inherited resources are released too.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlotDisplayControl));
            this.m_CheckBoxShowPlotGrid = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_CheckBoxShowPlotTitles = new System.Windows.Forms.CheckBox();
            this.m_cmbBoxFontSize = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cmbBoxFontStyle = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_CheckBoxShowPlotGrid
            // 
            resources.ApplyResources(this.m_CheckBoxShowPlotGrid, "m_CheckBoxShowPlotGrid");
            this.m_CheckBoxShowPlotGrid.Name = "m_CheckBoxShowPlotGrid";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_CheckBoxShowPlotTitles);
            this.groupBox1.Controls.Add(this.m_cmbBoxFontSize);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_cmbBoxFontStyle);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_CheckBoxShowPlotGrid);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_CheckBoxShowPlotTitles
            // 
            resources.ApplyResources(this.m_CheckBoxShowPlotTitles, "m_CheckBoxShowPlotTitles");
            this.m_CheckBoxShowPlotTitles.Name = "m_CheckBoxShowPlotTitles";
            // 
            // m_cmbBoxFontSize
            // 
            this.m_cmbBoxFontSize.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxFontSize, "m_cmbBoxFontSize");
            this.m_cmbBoxFontSize.Name = "m_cmbBoxFontSize";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_cmbBoxFontStyle
            // 
            this.m_cmbBoxFontStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbBoxFontStyle.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbBoxFontStyle, "m_cmbBoxFontStyle");
            this.m_cmbBoxFontStyle.Name = "m_cmbBoxFontStyle";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // PlotDisplayControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "PlotDisplayControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
