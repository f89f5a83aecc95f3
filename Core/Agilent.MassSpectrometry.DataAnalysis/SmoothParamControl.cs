/*
 * Edits a smoothing parameter set made of a function choice (Gaussian, Lowess or MeanWindow) and
 * two widths, showing icons for changed, invalid or warned fields. The ParameterSets setter picks
 * the first pair whose original and current sets are both PSetSmoothing, subscribes to the current
 * set's change event, fills the controls, then runs change detection and validation. User edits
 * come in through Validating and SelectedIndexChanged handlers, which write into the current set
 * and repeat that check-then-validate pass. The current set's change event enables or disables the
 * Gaussian width box, and key presses in the width boxes raise PartialDataChangeEvent
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// <para>Parameter control for the smoothing parameter set</para>
    /// </summary>
    public class SmoothParamControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// The set that edits are written into; compared against m_OriginalParamSet to drive the
        /// change markers, and null until the ParameterSets setter assigns it.
        /// </summary>
        private PSetSmoothing m_CurrentParamSet;
        private PSetSmoothing m_OriginalParamSet;
        /// <summary>
        /// Static, so one switch serves every instance; the start and finish traces are written
        /// only when its level includes Info.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("SmoothParamControl", "SmoothParamControl debugging");
        /// <summary>
        /// Limits PartialDataChangeEvent to one raise per loaded parameter set for key presses in
        /// fields without icons; the ParameterSets setter clears it again.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// Defaults to true and is set and read through IParamControl.ShowErrorProviderIcons.
        /// </summary>
        bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Parallel to m_ListOfControls: the key at index i belongs to the control at index i, and
        /// both lists go together to SetErrorAndWarningProviderForControls.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Disposed in Dispose only when non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox m_ComboSmoothingFunction;
        private System.Windows.Forms.TextBox m_TextFunctionWidth;
        private System.Windows.Forms.TextBox m_TextGaussianWidth;
        private System.Windows.Forms.Label m_LabelSmoothFunc;
        private System.Windows.Forms.Label m_LabelFunctionWidth;
        private System.Windows.Forms.Label m_LabelGaussianWidth;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;

        #region IParamControl Members

        /// <summary>
        /// <para>Forces the re-validation of the current parameter set</para>
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Delegates to the inherited validation helper.
            DoForcedValidation();
        }

        /// <summary>
        /// <para>Tests to see if the current and original parameter sets are equal through a
        /// value by value comparison</para>
        /// </summary>
        /// <returns>True if the parameter sets are equal, false otherwise</returns>
        public bool AreParameterSetsEqual()
        {
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// <para>Sets the parameter sets to their defaults and refreshes the UI.</para>
        /// </summary>
        public void Default()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The controls are refreshed only when the inherited helper reports success;
                // otherwise they keep their previous contents.
                bool bIsValid = SetParameterSetsToDefault();
                if (bIsValid)
                {
                    // The controls are filled first so that the change markers and validation
                    // icons computed next match what is shown.
                    PopulateUIControl();
                    CheckForChangesAndThenValidate();
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// <para>Property that returns the error message of the control</para>
        /// </summary>
        public string ErrorMessage
        {
            // Holds the last message stored by validation or by the exception helpers;
            // ResetErrorState empties it.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// <para>Used to test if the current parameter set is valid.</para>
        /// </summary>
        /// <returns>True if the current parameter set is valid, false otherwise</returns>
        public bool IsCurrentSetValid()
        {
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// <para>Performs a reset of the current parameter set</para>
        /// <para>Reset does a deep copy of the parameter into the current parameter set.</para>
        /// </summary>
        public void Reset()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                bool bIsValid = ResetUIControl();
                // On success the handler is detached and then attached again, so repeated resets
                // do not stack subscriptions; the UI is then refreshed and re-checked.
                if (bIsValid)
                {
                    ((ParameterSet)m_CurrentParamSet).ParameterChangedEvent -= new ParameterChangedEventHandler(OnParameterChanged);
                    ((ParameterSet)m_CurrentParamSet).ParameterChangedEvent += new ParameterChangedEventHandler(OnParameterChanged);
                    PopulateUIControl();
                    CheckForChangesAndThenValidate();
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Set the array of parameter sets
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            // Returns the one-slot array created in the constructor, which mirrors the chosen pair
            // rather than the array that was passed in.
            get { return m_PSets; }
            set
            {
                PSetSmoothing parameterSetInstance;
                PSetSmoothing currentParameterSetInstance;
                // A null array leaves the current state unchanged.
                if (value != null)
                {
                    // The loop stops at the first entry whose original and current sets are both
                    // PSetSmoothing; other entries are skipped, and if none match, the sets held
                    // before stay in place.
                    foreach (PSetReferences pse in value)
                    {
                        parameterSetInstance = pse.OriginalPSet as PSetSmoothing;
                        if (parameterSetInstance != null)
                        {
                            currentParameterSetInstance = pse.CurrentPSet as PSetSmoothing;
                            if (currentParameterSetInstance != null)
                            {
                                m_OriginalParamSet = parameterSetInstance;
                                m_CurrentParamSet = currentParameterSetInstance;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                                ((ParameterSet)m_CurrentParamSet).ParameterChangedEvent -= new ParameterChangedEventHandler(OnParameterChanged);
                                ((ParameterSet)m_CurrentParamSet).ParameterChangedEvent += new ParameterChangedEventHandler(OnParameterChanged);
                                // Handlers are attached before the UI is filled, then markers and
                                // validation are computed, and finally the partial-data flag is
                                // re-armed so the next key press raises the event again.
                                PopulateUIControl();
                                CheckForChangesAndThenValidate();
                                m_EventRaised = false;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set flag whether to show the error provider icons
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            set
            {
                m_ShowErrorProviderIcons = value;
            }
            get
            {
                return m_ShowErrorProviderIcons;
            }
        }
        /// <summary>
        /// Raised asynchronously through EventHelper from ThrowPartialDataChangeEvent with this
        /// control as sender and empty arguments.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        #endregion
        /// <summary>
        /// <para>Non-IPlugin methods</para>
        /// </summary>

        #region Non IPlugin Methods
        /// <summary>
        /// <para>Initializes the control and fills the list of smoothing functions</para>
        /// </summary>
        public SmoothParamControl()
        {
            // InitializeComponent must run first, because the next two calls use the controls it
            // creates.
            InitializeComponent();
            AssociateControlsWithParamters();
            PopulateFunctionList();
            // One slot, filled by the ParameterSets setter.
            m_PSets = new PSetReferences[1];
            // These resource texts stay until FillUILabels replaces the three named labels with
            // parameter display names once a set is loaded.
            m_LabelSmoothFunc.Text = Properties.Resources.SmoothingFunction;
            m_LabelFunctionWidth.Text = Properties.Resources.FunctionWidth;
            m_LabelGaussianWidth.Text = Properties.Resources.FunctionWidth;
            this.label1.Text = Properties.Resources.Points;
            this.label1.Text = Properties.Resources.Points;
        }

        /// <summary>
        /// For each changed key, only the Gaussian width key affects the UI: its box is enabled
        /// exactly when that parameter is Applicable. Every changed key is still looked up in the
        /// current set.
        /// </summary>
        private void OnParameterChanged(object sender, ParameterChangedEventArgs args)
        {
            for (int i = 0; i < args.ChangedParameterUsageKeys.Length; ++i)
            {
                string key = args.ChangedParameterUsageKeys[i];
                if (m_CurrentParamSet[key].Applicable)
                {
                    if (key == PSetSmoothing.KeyGaussianWidth)
                        m_TextGaussianWidth.Enabled = true;
                }
                else
                {
                    if (key == PSetSmoothing.KeyGaussianWidth)
                        m_TextGaussianWidth.Enabled = false;
                }
            }
            // Runs after the loop whatever keys changed, so a disabled Gaussian width box never
            // keeps a change marker, error icon or tooltip; its warning icon is not touched here.
            if (!m_TextGaussianWidth.Enabled)
            {
                m_ChangeProvider.SetError(m_TextGaussianWidth, string.Empty);
                m_ErrorProvider.SetError(m_TextGaussianWidth, string.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, m_TextGaussianWidth, string.Empty);
            }
        }

        /// <summary>
        /// Each Tag holds the parameter key, which IsValidParameter and CheckForChanges read back
        /// through Tag.ToString() to find the parameter that belongs to a control.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            m_LabelSmoothFunc.Tag        = PSetSmoothing.KeySmoothFunction;
            m_LabelFunctionWidth.Tag     = PSetSmoothing.KeyFunctionWidth;
            m_LabelGaussianWidth.Tag     = PSetSmoothing.KeyGaussianWidth;
            m_ComboSmoothingFunction.Tag = PSetSmoothing.KeySmoothFunction;
            m_TextFunctionWidth.Tag      = PSetSmoothing.KeyFunctionWidth;
            m_TextGaussianWidth.Tag      = PSetSmoothing.KeyGaussianWidth;
            // Keys are added in the same order as the controls below, keeping the two lists
            // aligned.
            m_ListOfKeys.Add(PSetSmoothing.KeySmoothFunction);
            m_ListOfKeys.Add(PSetSmoothing.KeyFunctionWidth);
            m_ListOfKeys.Add(PSetSmoothing.KeyGaussianWidth);
            m_ListOfControls.Add(m_ComboSmoothingFunction);
            m_ListOfControls.Add(m_TextFunctionWidth);
            m_ListOfControls.Add(m_TextGaussianWidth);
            // Both a selection change and leaving the combo call UpdateFunctionType.
            m_ComboSmoothingFunction.SelectedIndexChanged += new System.EventHandler(m_ComboSmoothingFunction_SelectedIndexChanged);
            m_ComboSmoothingFunction.Validating += new System.ComponentModel.CancelEventHandler(OnComboSmoothingFunctionValidating);
            // Both width boxes share one Validating handler; the sender tells it which parameter
            // to update.
            m_TextFunctionWidth.Validating += new System.ComponentModel.CancelEventHandler(OnWidthValidating);
            m_TextGaussianWidth.Validating += new System.ComponentModel.CancelEventHandler(OnWidthValidating);
            #region Two controls that needed partial data change event excluding grid events
            // Only the two width boxes raise partial-data events on key presses; the combo does
            // not.
            m_TextFunctionWidth.KeyPress         += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextGaussianWidth.KeyPress         += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            #endregion
            // The timer is handed to AssignValueToParameter in OnWidthValidating; its tick only
            // stops it.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
        }

        /// <summary>
        /// A key press in a box that shows an error or warning clears that box's icons and raises
        /// the event every time without touching the flag. Otherwise the event is raised once: the
        /// first clean key press raises it and sets m_EventRaised, and later clean presses stay
        /// silent until the setter clears the flag.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control tb = sender as Control;
            if (m_ErrorProvider.GetError(tb) != string.Empty || m_WarningProvider.GetError(tb) != string.Empty)
            {
                UIControlUtilities.ClearIcons(tb, m_ErrorProvider, 
                    m_ChangeProvider, m_WarningProvider, m_ToolTip);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                return;
            }
            if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
           
        }

        /// <summary>
        /// Only clears the error state, wrapped in start and finish traces.
        /// </summary>
        private void ClearAndResetUI()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                ResetErrorState();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Item order defines the index mapping 0 Gaussian, 1 Lowess, 2 MeanWindow that both
        /// PopulateUIControl and UpdateFunctionType rely on; reordering here means changing both
        /// switches.
        /// </summary>
        private void PopulateFunctionList()
        {
            m_ComboSmoothingFunction.Items.Add(BaseUtilities
                .GetEnumString(SmoothingFunctionType.Gaussian, true).ToString());
            m_ComboSmoothingFunction.Items.Add(BaseUtilities
                .GetEnumString(SmoothingFunctionType.Lowess, true).ToString());
            m_ComboSmoothingFunction.Items.Add(BaseUtilities
                .GetEnumString(SmoothingFunctionType.MeanWindow, true).ToString());
        }

        /// <summary>
        /// Clears error icons first; with no current set, that is all it does. Otherwise it fills
        /// labels and text boxes, then selects the combo item. An unknown function type throws
        /// ArgumentException after the texts have already been written, and the finally block still
        /// traces.
        /// </summary>
        private void PopulateUIControl()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                ClearAndResetUI();
                if (m_CurrentParamSet != null)
                {
                    FillUILabels();
                    SmoothingFunctionType funcType = m_CurrentParamSet.SmoothingFunction;
                    // Box texts come from each parameter's ValueString, read as ILongParameter for
                    // the function width and as IDoubleParameter for the Gaussian width.
                    m_TextFunctionWidth.Text = ((IParameter)(m_CurrentParamSet[PSetSmoothing.KeyFunctionWidth]
                        as ILongParameter)).ValueString;
                    m_TextGaussianWidth.Text = ((IParameter)(m_CurrentParamSet[PSetSmoothing.KeyGaussianWidth]
                        as IDoubleParameter)).ValueString;
                    // When the selected index actually changes, SelectedIndexChanged runs
                    // UpdateFunctionType, which writes the same function back and repeats the
                    // check-then-validate pass.
                    switch (funcType)
                    {
                        case SmoothingFunctionType.Gaussian:
                            m_ComboSmoothingFunction.SelectedIndex = 0;
                            break;
                        case SmoothingFunctionType.Lowess:
                            m_ComboSmoothingFunction.SelectedIndex = 1;
                            break;
                        case SmoothingFunctionType.MeanWindow:
                            m_ComboSmoothingFunction.SelectedIndex = 2;
                            break;
                        default:
                            throw new System.ArgumentException(Properties.Resources.SmoothParamControl_NotValidSmoothingFunc);
                    }
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Replaces the three input labels with parameter display names; callers must ensure the
        /// current set is not null.
        /// </summary>
        private void FillUILabels()
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                m_LabelFunctionWidth.Text = m_CurrentParamSet[PSetSmoothing.KeyFunctionWidth].DisplayName;
                m_LabelGaussianWidth.Text = m_CurrentParamSet[PSetSmoothing.KeyGaussianWidth].DisplayName;
                m_LabelSmoothFunc.Text = m_CurrentParamSet[PSetSmoothing.KeySmoothFunction].DisplayName;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// Puts the stored width back into the box, clears the change and error icons, and shows
        /// the message as a warning icon and tooltip while also keeping it in m_ErrorInfo.
        /// </summary>
        private void UpdateFunctionWidthOnException(string errorMessage)
        {
            m_TextFunctionWidth.Text = ((IParameter)(m_CurrentParamSet[PSetSmoothing.KeyFunctionWidth] 
                as ILongParameter)).ValueString;
            m_ChangeProvider.SetError(m_TextFunctionWidth, string.Empty);
            m_ErrorProvider.SetError(m_TextFunctionWidth, string.Empty);
            m_WarningProvider.SetError(m_TextFunctionWidth, errorMessage);
            m_ErrorInfo = errorMessage;
            UIControlUtilities.SetToolTip(m_ToolTip, m_TextFunctionWidth, errorMessage);
        }

        /// <summary>
        /// Copies only when the source is a PSetSmoothing and the destination is not null;
        /// otherwise it does nothing.
        /// </summary>
        private void CopyParameterSet(IParameterSet destParameterSet, IParameterSet sourceParameterSet)
        {
            PSetSmoothing destParamSetInstance = sourceParameterSet as PSetSmoothing;
            if ((destParamSetInstance != null) && (destParameterSet != null))
            {
                destParameterSet.CopyFrom(sourceParameterSet);
            }
        }

        #region Update Function Type
        /// <summary>
        /// Maps the combo index back to the function, for example index 1 to Lowess, then
        /// re-checks. Index -1 (no selection) or any other value returns without changing the set
        /// or re-validating.
        /// </summary>
        private void UpdateFunctionType()
        {
            if (m_CurrentParamSet != null)
            {
                int comboFuncIndex = m_ComboSmoothingFunction.SelectedIndex;
                switch (comboFuncIndex)
                {
                    case 0:
                        m_CurrentParamSet.SmoothingFunction = SmoothingFunctionType.Gaussian;
                        break;
                    case 1:
                        m_CurrentParamSet.SmoothingFunction = SmoothingFunctionType.Lowess;
                        break;
                    case 2:
                        m_CurrentParamSet.SmoothingFunction = SmoothingFunctionType.MeanWindow;
                        break;
                    default:
                        return;
                }
                CheckForChangesAndThenValidate();
            }
        }
        #endregion
        /// <summary>
        /// Compares the function and both widths with the original set. An equal value clears that
        /// control's change marker and tooltip; a differing value shows a message built from the
        /// original value. Both sets must be non-null.
        /// </summary>
        private void CheckForChanges()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (m_CurrentParamSet.SmoothingFunction == m_OriginalParamSet.SmoothingFunction)
            {
                m_ChangeProvider.SetError(m_ComboSmoothingFunction, string.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSmoothingFunction, string.Empty);
            }
            else
            {
                // The original value's display text comes from the original set's enum parameter;
                // if that lookup is not an EnumParameter, the marker is left as it was.
                EnumParameter<SmoothingFunctionType> smoothFuncType =
                    m_OriginalParamSet[m_ComboSmoothingFunction.Tag.ToString()] as EnumParameter<SmoothingFunctionType>;
                if (smoothFuncType != null)
                {
                    m_ChangeProvider.SetError(m_ComboSmoothingFunction, string.Format(CultureInfo.CurrentUICulture,
                            Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                            BaseUtilities.GetEnumString(smoothFuncType.Value, true).ToString()));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSmoothingFunction,
                        string.Format(CultureInfo.CurrentUICulture,
                        Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                        BaseUtilities.GetEnumString(smoothFuncType.Value, true).ToString()));
                }
            }
            // Equals compares values, so a width changed and then typed back to its original value
            // clears the marker again.
            if (m_CurrentParamSet.FunctionWidth.Equals(m_OriginalParamSet.FunctionWidth))
            {
                m_ChangeProvider.SetError(m_TextFunctionWidth, string.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, m_TextFunctionWidth, string.Empty);
            }
            else
            {
                m_ChangeProvider.SetError(m_TextFunctionWidth, string.Format(CultureInfo.CurrentUICulture,
                    Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                    m_OriginalParamSet[m_TextFunctionWidth.Tag.ToString()].ExtendedValueString));
                UIControlUtilities.SetToolTip(m_ToolTip, m_TextFunctionWidth,
                    string.Format(CultureInfo.CurrentUICulture,
                    Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                    m_OriginalParamSet[m_TextFunctionWidth.Tag.ToString()].ExtendedValueString));
            }
            // The Gaussian width is compared only while its box is enabled; when disabled, its
            // marker is left to OnParameterChanged, which clears it.
            if (m_TextGaussianWidth.Enabled)
            {
                if (m_CurrentParamSet.GaussianWidth.Equals(m_OriginalParamSet.GaussianWidth))
                {
                    m_ChangeProvider.SetError(m_TextGaussianWidth, string.Empty);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextGaussianWidth, string.Empty);
                }
                else
                {
                    m_ChangeProvider.SetError(m_TextGaussianWidth, string.Format(CultureInfo.CurrentUICulture,
                        Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                        m_OriginalParamSet[m_TextGaussianWidth.Tag.ToString()].ExtendedValueString));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextGaussianWidth,
                        string.Format(CultureInfo.CurrentUICulture,
                        Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged,
                        m_OriginalParamSet[m_TextGaussianWidth.Tag.ToString()].ExtendedValueString));
                }
            }
        }

        /// <summary>
        /// Change markers are set first, so validation can then clear the change marker on any
        /// field that fails and leave only its error icon.
        /// </summary>
        private void CheckForChangesAndThenValidate()
        {
            CheckForChanges();
            ValidateParamSetOnExit();
        }
        
        /// <summary>
        /// Same steps as UpdateFunctionWidthOnException, applied to the Gaussian width box.
        /// </summary>
        private void UpdateGaussianWidthOnException(string errorMessage)
        {
            m_TextGaussianWidth.Text = ((IParameter)(m_CurrentParamSet[PSetSmoothing.KeyGaussianWidth] 
                as IDoubleParameter)).ValueString;
            m_ChangeProvider.SetError(m_TextGaussianWidth, string.Empty);
            m_ErrorProvider.SetError(m_TextGaussianWidth, string.Empty);
            m_WarningProvider.SetError(m_TextGaussianWidth, errorMessage);
            m_ErrorInfo = errorMessage;
            UIControlUtilities.SetToolTip(m_ToolTip, m_TextGaussianWidth, errorMessage);
        }
        
        /// <summary>
        /// If the whole set fails Validate, each field is checked in order: function width,
        /// Gaussian width (only while enabled), then function. Each failing field gets an error
        /// icon, loses its change marker and overwrites m_ErrorInfo, so the last failure wins. For
        /// example, with both widths invalid, m_ErrorInfo ends with the Gaussian width message
        /// unless the function fails too. A valid set instead refreshes the icons for all three
        /// keys and recomputes the change markers.
        /// </summary>
        private void ValidateParamSetOnExit()
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            bool paramSetValid = m_CurrentParamSet.Validate();
            string errorMessage;
            if (!paramSetValid)
            {
                bool isWidthFunctionValid = IsValidParameter(m_TextFunctionWidth, 
                    m_CurrentParamSet, m_ErrorProvider, out errorMessage);
                if (!isWidthFunctionValid)
                {
                    m_ChangeProvider.SetError(m_TextFunctionWidth, string.Empty);
                    m_ErrorInfo = errorMessage;
                }
                if (m_TextGaussianWidth.Enabled)
                {
                    bool isWidthGaussianValid = IsValidParameter(m_TextGaussianWidth, 
                        m_CurrentParamSet, m_ErrorProvider, out errorMessage);
                    if (!isWidthGaussianValid)
                    {
                        m_ChangeProvider.SetError(m_TextGaussianWidth, string.Empty);
                        m_ErrorInfo = errorMessage;
                    }
                }
                bool isSmoothFuncValid = IsValidParameter(m_ComboSmoothingFunction, 
                    m_CurrentParamSet, m_ErrorProvider, out errorMessage);
                if (!isSmoothFuncValid)
                {
                    m_ChangeProvider.SetError(m_ComboSmoothingFunction, string.Empty);
                    m_ErrorInfo = errorMessage;
                    return;
                }
            }
            else
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, 
                    m_ListOfControls, m_ErrorProvider, m_WarningProvider);
                CheckForChanges();
            }
        }
        
        /// <summary>
        /// Finds the parameter through the control's Tag, so the Tag must be set. It sets or clears
        /// the error icon and tooltip to match IsValid and returns an empty message when valid.
        /// </summary>
        private bool IsValidParameter(Control paramControl, IParameterSet paramSet, ErrorProvider errProvider, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (!paramSet[paramControl.Tag.ToString()].IsValid)
            {
                errorMessage = paramSet[paramControl.Tag.ToString()].ValidationMessage;
                errProvider.SetError(paramControl, errorMessage);
                UIControlUtilities.SetToolTip(m_ToolTip, paramControl, errorMessage);
                return false;
            }
            else
            {
                errProvider.SetError(paramControl, string.Empty);
                UIControlUtilities.SetToolTip(m_ToolTip, paramControl, string.Empty);
                return true;
            }
        }
        
        /// <summary>
        /// Clears the error icons and tooltips on all three inputs and empties m_ErrorInfo; change
        /// and warning icons are left as they are.
        /// </summary>
        private void ResetErrorState()
        {
            m_ErrorProvider.SetError(m_ComboSmoothingFunction, string.Empty);
            m_ErrorProvider.SetError(m_TextGaussianWidth, string.Empty);
            m_ErrorProvider.SetError(m_TextFunctionWidth, string.Empty);
            m_ErrorInfo = string.Empty;
            UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSmoothingFunction, string.Empty);
            UIControlUtilities.SetToolTip(m_ToolTip, m_TextGaussianWidth, string.Empty);
            UIControlUtilities.SetToolTip(m_ToolTip, m_TextFunctionWidth, string.Empty);
        }
        #endregion
        /// <summary>
        /// <para>Event handlers</para>
        /// </summary>
        #region Event Handlers
        #region On Combo Smoothing Function Validating
        private void OnComboSmoothingFunctionValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Before any set is assigned, leaving the combo does nothing.
            if (m_CurrentParamSet != null)
                UpdateFunctionType();
        }
        #endregion

        /// <summary>
        /// The helper writes the sender's text into the current set; markers and validation are
        /// rerun only when it reports that a value was updated.
        /// </summary>
        private void OnWidthValidating(object sender, CancelEventArgs e)
        {
            bool updated = UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, 
                m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, 
                m_ErrorInfo, e, m_ToolTip);
            if (updated)
                CheckForChangesAndThenValidate();
        }

        #region m_Timer_Tick
        /// <summary>
        /// The tick only stops the timer, so it fires at most once per start.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // set active false
            m_Timer.Stop();
            m_Timer.Enabled = false;
        }
        #endregion
        #region m_ComboSmoothingFunction_SelectedIndexChanged
        /// <summary>
        /// Same null guard as the Validating handler; both paths end in UpdateFunctionType.
        /// </summary>
        private void m_ComboSmoothingFunction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
                UpdateFunctionType();
        }
        #endregion
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Child components are disposed only on an explicit dispose, never from a finalizer, and
        /// the base class is always disposed last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources. The three inherited providers are wrapped in BeginInit
        /// and EndInit, the combo is added directly to this control while the other inputs sit in
        /// the group box, and the two SetChildIndex calls leave the combo at index 0, the front of
        /// the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmoothParamControl));
            this.m_ComboSmoothingFunction = new System.Windows.Forms.ComboBox();
            this.m_TextFunctionWidth = new System.Windows.Forms.TextBox();
            this.m_TextGaussianWidth = new System.Windows.Forms.TextBox();
            this.m_LabelSmoothFunc = new System.Windows.Forms.Label();
            this.m_LabelFunctionWidth = new System.Windows.Forms.Label();
            this.m_LabelGaussianWidth = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ComboSmoothingFunction
            // 
            this.m_ComboSmoothingFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSmoothingFunction.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSmoothingFunction, "m_ComboSmoothingFunction");
            this.m_ComboSmoothingFunction.Name = "m_ComboSmoothingFunction";
            // 
            // m_TextFunctionWidth
            // 
            resources.ApplyResources(this.m_TextFunctionWidth, "m_TextFunctionWidth");
            this.m_TextFunctionWidth.Name = "m_TextFunctionWidth";
            // 
            // m_TextGaussianWidth
            // 
            resources.ApplyResources(this.m_TextGaussianWidth, "m_TextGaussianWidth");
            this.m_TextGaussianWidth.Name = "m_TextGaussianWidth";
            // 
            // m_LabelSmoothFunc
            // 
            resources.ApplyResources(this.m_LabelSmoothFunc, "m_LabelSmoothFunc");
            this.m_LabelSmoothFunc.Name = "m_LabelSmoothFunc";
            // 
            // m_LabelFunctionWidth
            // 
            resources.ApplyResources(this.m_LabelFunctionWidth, "m_LabelFunctionWidth");
            this.m_LabelFunctionWidth.Name = "m_LabelFunctionWidth";
            // 
            // m_LabelGaussianWidth
            // 
            resources.ApplyResources(this.m_LabelGaussianWidth, "m_LabelGaussianWidth");
            this.m_LabelGaussianWidth.Name = "m_LabelGaussianWidth";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_LabelGaussianWidth);
            this.groupBox1.Controls.Add(this.m_LabelFunctionWidth);
            this.groupBox1.Controls.Add(this.m_LabelSmoothFunc);
            this.groupBox1.Controls.Add(this.m_TextGaussianWidth);
            this.groupBox1.Controls.Add(this.m_TextFunctionWidth);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // SmoothParamControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_ComboSmoothingFunction);
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "SmoothParamControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.m_ComboSmoothingFunction, 0);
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
