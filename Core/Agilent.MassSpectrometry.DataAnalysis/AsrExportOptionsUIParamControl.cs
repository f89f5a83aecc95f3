using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;

using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// AsrExportOptionsUIParamControl class implements the IParamControl interface
    /// for the ASR export options.
    /// For the ASR export options only signal correlation peak window parameter is needed to be
    /// passed to the User Control. Other Export options parameters are not needed to be passed.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)] 
    public class AsrExportOptionsUIParamControl : BaseUIParamControl, IParamControl
    {
        #region Private Fields

        private bool m_ShowErrorProviderIcons = true;

        private PsetAsrExportOptions m_CurrentParamSet;

        private PsetAsrExportOptions m_OriginalParamSet;
       
        // This member variable is used to raise the partial data
        //change event only once instead of every time the keypress event occurs.
        private bool m_EventRaised;

        #endregion

        #region Events

        /// <summary>
        /// Implements the PartialDataChangeEvent of IParamControl interface,
        /// which is fired when partial data changes
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AsrExportOptionsUIParamControl"/> class.
        /// </summary>
        public AsrExportOptionsUIParamControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            AssociateControlsWithParamters();

            EnableEventHandlers();

            // The array holds a single entry, and only slot 0 is ever assigned.
            m_PSets = new PSetReferences[1];
            
            // Captions come from resources at run time and replace the designer text.
            m_grpBoxSignalCorrelation.Text = Properties.Resources.AsrExportOptionsUIParamControl_SignalCorrelation;
            m_lblPeakWindow.Text = Properties.Resources.AsrExportOptionsUIParamControl_PeakWindow;
            m_lblMin.Text = Properties.Resources.AsrExportOptionsUIParamControl_Min;
            
        }

        #endregion


        #region IParamControl Interface

        #region Methods

        /// <summary>
        /// Forces the validation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Delegates to the base class to validate without waiting for focus to leave the
            // control.
            DoForcedValidation();
        }

        /// <summary>
        /// Determines whether the Current and Original ParameterSets ( which were passed ) are
        /// 'Equal' or 'Not Equal'
        /// </summary>
        /// <returns>
        /// true, if both the ParameterSets are equal; false, if both the ParameterSets are not equal
        /// </returns>
        public bool AreParameterSetsEqual()
        {
            // Delegates the comparison of original and current sets to the base class.
            return AreAllParameterSetsEqual();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sets the current ParameterSet's values to its default.
        /// </summary>
        public void Default()
        {
            try
            {
                // Start and finish traces bracket the call, and the finally block logs the finish
                // even when an exception is thrown.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The UI is repopulated and rechecked only when the defaults were actually
                // applied.
                if (SetParameterSetsToDefault())
                {
                    PopulateUIControl();

                    CheckForChangesAndThenValidate();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// Returns a string of all invalid (erroneous) values in the current
        /// ParameterSet.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            get
            {
                // The text is empty after ResetErrorState and is filled when validation fails.
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Determines whether the current ParameterSet being viewed has valid values.
        /// </summary>
        /// <returns>
        /// true, if the current ParameterSet is valid; otherwise, false
        /// </returns>
        public bool IsCurrentSetValid()
        {
            // Delegates to the base class, which checks the current sets.
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Sets the current ParameterSet's values to its original values.
        /// </summary>
        public void Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The UI is repopulated and rechecked only when the reset reports success.
                if (ResetUIControl())
                {
                    PopulateUIControl();

                    CheckForChangesAndThenValidate();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #endregion

        #region Additional Interface Implementations

        /// <summary>
        /// Gets or sets the CURRENT and ORIGINAL ParameterSet.
        /// </summary>
        /// <value>The CURRENT and ORIGINAL ParameterSet.</value>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {

                if (value != null)
                {
                    PsetAsrExportOptions originalParamSet = null;
                    PsetAsrExportOptions currentParamSet = null;
                    
                    // Only the first entry whose original and current sets are both
                    // PsetAsrExportOptions is used, and the loop stops there. If no entry matches,
                    // or the value is null, the previous sets stay and the UI is not refreshed.
                    foreach (PSetReferences ps in value)
                    {
                        originalParamSet = ps.OriginalPSet as PsetAsrExportOptions;
                        if (originalParamSet != null)
                        {
                            currentParamSet = ps.CurrentPSet as PsetAsrExportOptions;
                            if (currentParamSet != null)
                            {
                                m_OriginalParamSet = originalParamSet;
                                m_CurrentParamSet = currentParamSet;

                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                PopulateUIControl();

                                CheckForChangesAndThenValidate();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show  error provider icons.
        /// </summary>
        /// <value>
        /// true, if icons should be shown; otherwise, false
        /// </value>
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

        #endregion

        #endregion


        #region Private methods

        /// <summary>
        /// Associates the controls with paramters.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            // The Tag holds the parameter key, and CheckForChanges uses it to look up the original
            // value. m_ListOfKeys and m_ListOfControls are parallel lists: the key at index i
            // belongs to the control at index i.
            m_txtBoxPeakWindow.Tag = PsetAsrExportOptions.KeyPeakWindow;
            m_ListOfKeys.Add(PsetAsrExportOptions.KeyPeakWindow);
            m_ListOfControls.Add(m_txtBoxPeakWindow);
            // The timer is handed to AssignValueToParameter during validation, and the tick
            // handler stops it after one tick.
            m_Timer.Tick += m_Timer_Tick;
        }
        
        /// <summary>
        /// Enables the event handlers.
        /// </summary>
        private void EnableEventHandlers()
        {
            // The Validating event happens when focus is being lost on the control.
            m_txtBoxPeakWindow.Validating += OnTextBoxValidating;

            // KeyPress event is fired when a character, space or backspace key is pressed while the control has focus.
            m_txtBoxPeakWindow.KeyPress += ThrowPartialDataChangeEvent;
        }

        /// <summary>
        /// Disables the event handlers.
        /// </summary>
        private void DisableEventHandlers()
        {
            // The Validating event happens when focus is being lost on the control.
            m_txtBoxPeakWindow.Validating -= OnTextBoxValidating;

            // KeyPress event is fired when a character, space or backspace key is pressed while the control has focus.
            m_txtBoxPeakWindow.KeyPress -= ThrowPartialDataChangeEvent;
        }

        /// <summary>
        /// Populates the UI control.
        /// </summary>
        private void PopulateUIControl()
        {
            // Handlers are detached before the text box is written and reattached after. Keep the
            // two calls paired: the constructor already attached them once, so an extra enable
            // would attach them twice and every keypress or validation would run twice.
            DisableEventHandlers();

            if (m_CurrentParamSet != null)
            {
                // Once a set is loaded, the label shows the parameter's display name in place of
                // the resource text set in the constructor.
                m_lblPeakWindow.Text = m_CurrentParamSet[PsetAsrExportOptions.KeyPeakWindow].DisplayName;
                if (m_CurrentParamSet != null)
                {
                    // The peak window parameter is read as an IDoubleParameter, and its
                    // ValueString fills the text box.
                    m_txtBoxPeakWindow.Text = (m_CurrentParamSet[PsetAsrExportOptions.KeyPeakWindow] as 
                                            IDoubleParameter).ValueString;
                }
            }

            EnableEventHandlers();
        }

        /// <summary>
        /// Validates ParameterSet.
        /// </summary>
        private void ValidateParameterSet()
        {
            // On success, the providers are set for every key in m_ListOfKeys. On failure,
            // ProcessInvalidParameter fills m_ErrorInfo by reference, and ErrorMessage returns
            // that text.
            if (m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, //List containing Parameter Keys
                                  m_ListOfControls, //List containing Controls corresponding to the Parameter Keys
                                  m_ErrorProvider, // Error Provider Component
                                  m_WarningProvider); // Warning Provider Component
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                      m_txtBoxPeakWindow,
                                      m_ErrorProvider,
                                      m_ChangeProvider,
                                      m_WarningProvider,
                                      ref m_ErrorInfo,
                                      m_ToolTip);
            }
        }


        /// <summary>
        /// Resets the state of the error.
        /// </summary>
        private void ResetErrorState()
        {
            // Clears the error icon, the stored error text and the tooltip together, so none of
            // them outlives the others.
            m_ErrorProvider.SetError(m_txtBoxPeakWindow, String.Empty);
            m_ErrorInfo = String.Empty;
            UIControlUtilities.SetToolTip(m_ToolTip, m_txtBoxPeakWindow, String.Empty);
        }

        /// <summary>
        /// Checks for changes.
        /// </summary>
        private void CheckForChanges()
        {
            // Both sets must already have been assigned through ParameterSets, since both are
            // dereferenced here.
            if (m_CurrentParamSet.PeakWindow.Equals(m_OriginalParamSet.PeakWindow))
            {
                m_ChangeProvider.SetError(m_txtBoxPeakWindow, String.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, m_txtBoxPeakWindow, String.Empty);
            }
            else
            {
                // The change marker and the tooltip both show the original value, so the user can
                // see what the field held before editing.
                m_ChangeProvider.SetError(m_txtBoxPeakWindow,
                    string.Format(CultureInfo.CurrentUICulture,
                        Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                            m_OriginalParamSet[m_txtBoxPeakWindow.Tag.ToString()].ExtendedValueString));
                UIControlUtilities.SetToolTip(m_ToolTip, m_txtBoxPeakWindow,
                    string.Format(CultureInfo.CurrentUICulture,
                        Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                            m_OriginalParamSet[m_txtBoxPeakWindow.Tag.ToString()].ExtendedValueString));
            }
        }

        /// <summary>
        /// Checks for changes and then validate.
        /// </summary>
        private void CheckForChangesAndThenValidate()
        {
            // Change marking runs before validation, so whatever validation writes to the shared
            // tooltip and providers is what stays on the control.
            CheckForChanges();
            ValidateParameterSet();
        }

        /// <summary>
        /// Clears the and reset UI.
        /// </summary>
        private void ClearAndResetUI()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                ResetErrorState();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Clears the icons.
        /// </summary>
        /// <param name="control">The control.</param>
        private void ClearIcons(Control control)
        {
            // Clears the error, change and warning icons and the tooltip for the given control in
            // one call.
            UIControlUtilities.ClearIcons(control,
                            m_ErrorProvider,
                            m_ChangeProvider,
                            m_WarningProvider,
                            m_ToolTip);
        }


        #endregion

        #region Event Handlers

        /// <summary>
        /// called when the Text box is validating.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void OnTextBoxValidating(object sender, CancelEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Change marking and revalidation run only when the typed value was assigned to
                // the parameter. The CancelEventArgs is passed through, so the helper can decide
                // whether focus may leave the text box.
                if (UIControlUtilities.AssignValueToParameter(sender,
                                      m_CurrentParamSet,
                                      m_WarningProvider,
                                      m_Timer,
                                      m_ChangeProvider,
                                      m_ErrorProvider,
                                      m_ErrorInfo,
                                      e,
                                      m_ToolTip))
                {
                    CheckForChangesAndThenValidate();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }


        /// <summary>
        /// Throw partial data change event to indicate the changes the user made on the UI.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;

            //fire the partialdatachangeevent immediately afetr the first key pressed event occurs.
            if (m_ErrorProvider.GetError(control) != "" ||
                m_WarningProvider.GetError(control) != "")
            {
                UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

                // The event is fired asynchronously, so listeners do not run inside the KeyPress
                // handler.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
            }
            else
            {
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
                    // The flag is set only after the first raise, so later keypresses without an
                    // error or warning icon raise nothing.
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// Handles the Tick event of the m_Timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Stopping and disabling the timer on its first tick makes it one-shot.
            m_Timer.Stop();
            m_Timer.Enabled = false;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AsrExportOptionsUIParamControl));
            this.m_grpBoxSignalCorrelation = new System.Windows.Forms.GroupBox();
            this.m_lblMin = new System.Windows.Forms.Label();
            this.m_txtBoxPeakWindow = new System.Windows.Forms.TextBox();
            this.m_lblPeakWindow = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxSignalCorrelation.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxSignalCorrelation
            // 
            this.m_grpBoxSignalCorrelation.Controls.Add(this.m_lblMin);
            this.m_grpBoxSignalCorrelation.Controls.Add(this.m_txtBoxPeakWindow);
            this.m_grpBoxSignalCorrelation.Controls.Add(this.m_lblPeakWindow);
            resources.ApplyResources(this.m_grpBoxSignalCorrelation, "m_grpBoxSignalCorrelation");
            this.m_grpBoxSignalCorrelation.Name = "m_grpBoxSignalCorrelation";
            this.m_grpBoxSignalCorrelation.TabStop = false;
            // 
            // m_lblMin
            // 
            resources.ApplyResources(this.m_lblMin, "m_lblMin");
            this.m_lblMin.Name = "m_lblMin";
            // 
            // m_txtBoxPeakWindow
            // 
            resources.ApplyResources(this.m_txtBoxPeakWindow, "m_txtBoxPeakWindow");
            this.m_txtBoxPeakWindow.Name = "m_txtBoxPeakWindow";
            // 
            // m_lblPeakWindow
            // 
            resources.ApplyResources(this.m_lblPeakWindow, "m_lblPeakWindow");
            this.m_lblPeakWindow.Name = "m_lblPeakWindow";
            // 
            // AsrExportOptionsUIParamControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grpBoxSignalCorrelation);
            this.Name = "AsrExportOptionsUIParamControl";
            this.Controls.SetChildIndex(this.m_grpBoxSignalCorrelation, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxSignalCorrelation.ResumeLayout(false);
            this.m_grpBoxSignalCorrelation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Designer fields

        private IContainer components;
        private GroupBox m_grpBoxSignalCorrelation;
        private TextBox m_txtBoxPeakWindow;
        private Label m_lblPeakWindow;

        #endregion

        #region TraceSwitch Fields

        /// <summary>
        /// The first argument is the switch name used to enable the Tm.Start and Tm.Finish traces
        /// from configuration.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch(
            "AsrExportOptionsUIParamControl",
            "AsrExportOptionsUIParamControl debugging");

        #endregion

        #region Fields
        List<string> m_ListOfKeys = new List<string>();

        List<Control> m_ListOfControls = new List<Control>();
        private Label m_lblMin;

        #endregion

    }
}
