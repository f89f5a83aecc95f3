/*
 * Edits one signal-to-noise parameter pair, an original set and a current set, through a WinForms
 * panel that implements IParamControl. The ParameterSets setter chooses the pair, fills the
 * controls, and then sets change icons and validation state. After that, each control handler
 * writes the user's edit into the current set. CheckForChangesAndSetIcon then compares the current
 * set with the original, and ValidateCurrentParameterSet marks invalid controls. The noise type
 * picks which of two panels is visible, and key presses raise PartialDataChangeEvent
 * asynchronously so the host learns that an edit is under way. The handlers dereference both sets,
 * so they depend on ParameterSets having been assigned first.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// SignalToNoiseControl implements IParamControl.
    /// It is the user interface that manages the various operations performed
    /// by the user for the Signal to Noise measurement parameters.
    /// </summary>
    public class SignalToNoiseControl : BaseUIParamControl, IParamControl
    {
        #region class variables
        /// <summary>
        /// Container for designer components; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// One switch shared by all instances; it gates the Start and Finish trace lines written
        /// around each IParamControl method.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("SignalToNoiseControl", "SignalToNoiseControl debugging");

        /// <summary>
        /// Represents original parameter values for the signal to noise parameter set.
        /// </summary>
        private PSetSignalToNoise m_OriginalPSet;

        /// <summary>
        /// Represents current parameter values for the signal to noise parameter set.
        /// </summary>
        private PSetSignalToNoise m_CurrentPSet;

        /// <summary>
        /// True once the partial data change event has been raised since the parameter sets were assigned.
        /// </summary>
        private bool m_EventRaised;    
    
        #endregion

        #region constructor

        /// <summary>
        /// InitializeComponent must run first because every later step touches the controls it
        /// creates. Tags and the key/control lists are built next, then localized captions are
        /// applied and handlers attached. m_PSets gets a single slot, which the ParameterSets
        /// setter fills with the chosen pair.
        /// </summary>
        public SignalToNoiseControl()
        {
            InitializeComponent();

            AssociateControlsWithParameters();

            m_GroupBoxSigMsmt.Text = Properties.Resources.SignalMeasurement;
            m_GroupBoxNoiseMsmt.Text = Properties.Resources.NoiseMeasurement;
            m_CheckBoxRunOnInt.Text = Properties.Resources.AutomaticallyCompute;
            m_LabelSigDef.Text = Properties.Resources.SignalDef;
            m_LabelNoiseDef.Text = Properties.Resources.NoiseDef;
            // label1 sits beside the multiplier box and is given the localized multiplication sign
            // text.
            label1.Text = Properties.Resources.X;
            m_LabelUnit.Text = Properties.Resources.min;
            label2.Text = Properties.Resources.TimeRanges;
            m_RdbAutomaticNoiseRegion.Text = Properties.Resources.AutomaticNoiseRegion;
            m_RdbSpecificNoiseRegion.Text = Properties.Resources.SpecificNoiseRegion;
            // Mouse presses on either group box are forwarded to this control's own OnMouseDown.
            this.m_GroupBoxSigMsmt.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_GroupBoxNoiseMsmt.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_CheckBoxRunOnInt.Click += new System.EventHandler(m_CheckBoxRunOnInt_Click);
            this.m_ComboSignalType.SelectedIndexChanged += new System.EventHandler(m_ComboSignalType_SelectedIndexChanged);
            this.m_ComboNoiseType.SelectedIndexChanged += new System.EventHandler(m_ComboNoiseType_SelectedIndexChanged);
            // Each editable box commits its text to the current set in a Validating handler, so a
            // value is taken when focus leaves the box, not on every keystroke.
            this.m_TextMult.Validating += new System.ComponentModel.CancelEventHandler(m_TextMult_Validating);
            this.m_TextDesiredNoiseLength.Validating += new System.ComponentModel.CancelEventHandler(m_TextDesiredNoiseLength_Validating);
            this.m_TextMinimumNoiseLength.Validating += new System.ComponentModel.CancelEventHandler(m_TextMinimumNoiseLength_Validating);
            this.m_TextNoiseRegions.Validating += new System.ComponentModel.CancelEventHandler(m_TextNoiseRegions_Validating);
            this.m_RdbAutomaticNoiseRegion.Click += new System.EventHandler(this.m_rdbAutomaticNoiseRegion_Click);
            this.m_RdbSpecificNoiseRegion.Click += new System.EventHandler(this.m_rdbSpecificNoiseRegion_Click);
            // Key presses only signal that an edit has started. The value itself is written later,
            // during validation.
            this.m_TextMult.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_TextDesiredNoiseLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_TextMinimumNoiseLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_TextNoiseRegions.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_textBoxAutoRmsET.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_textBoxAutoRmsST.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_textBoxNRW.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_textBoxAutoRmsET.Validating += new System.ComponentModel.CancelEventHandler(m_textBoxAutoRMSET_Validating);
            this.m_textBoxAutoRmsST.Validating += new System.ComponentModel.CancelEventHandler(m_textBoxAutoRmsST_Validating);
            this.m_textBoxNRW.Validating += new System.ComponentModel.CancelEventHandler(m_textBoxNRW_Validating);
            // The timer is started when a noise-region entry is rejected; its tick hands control
            // back to UIControlUtilities.HandleTimerEvent.
            this.m_Timer.Tick += new System.EventHandler(m_Timer_Tick);
            this.m_PSets = new PSetReferences[1];
        }

        #endregion

        #region IParamControl implementation

        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Start);

                // Focus-driven validation is handled by the base class; this wrapper only adds
                // tracing.
                DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Finish);
            }
        }

        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Start);

                // Comparison of original and current sets is done by the base class.
                return AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Finish);
            }
        }

        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Start);

                // The base method reports whether the sets were changed to defaults. Only then is
                // the UI refreshed. The error icons are cleared before ValidateCurrentParameterSet
                // runs, so that only errors in the new values are shown.
                if (SetParameterSetsToDefault())
                {
                    this.PopulateUIControl(m_CurrentPSet);
                    this.CheckForChangesAndSetIcon();
                    this.ResetErrorState();
                    this.ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Returns the text that ValidateCurrentParameterSet accumulates through
        /// ProcessInvalidParameter when the current set fails validation.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Start);

                return AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Finish);
            }
        }

        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Start);

                // Same refresh order as Default: repopulate, mark changes against the original,
                // clear old errors, then validate again.
                if (ResetUIControl())
                {
                    this.PopulateUIControl(m_CurrentPSet);
                    this.CheckForChangesAndSetIcon();
                    this.ResetErrorState();
                    this.ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(SignalToNoiseControl.ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The getter returns the single-slot array that the setter keeps in step with the chosen
        /// pair.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored and the previous pair stays in place. The same happens
                // when no entry holds signal-to-noise sets on both sides.
                if (value != null)
                {
                    PSetSignalToNoise paramSetOriginal = null;
                    PSetSignalToNoise paramSetCurrent = null;

                    // The first entry whose original and current sets are both PSetSignalToNoise
                    // wins, and the loop stops there. Later matching entries are ignored.
                    foreach (PSetReferences param in value)
                    {
                        paramSetOriginal = param.OriginalPSet as PSetSignalToNoise;
                        if (paramSetOriginal != null)
                        {
                            paramSetCurrent = param.CurrentPSet as PSetSignalToNoise;
                            if (paramSetCurrent != null)
                            {
                                // Both fields must be assigned before PopulateUIControl. Selecting
                                // combo items there raises SelectedIndexChanged, whose handlers
                                // write to m_CurrentPSet and compare it with m_OriginalPSet.
                                m_OriginalPSet = paramSetOriginal;
                                m_CurrentPSet = paramSetCurrent;
                                m_PSets[0].OriginalPSet = m_OriginalPSet;
                                m_PSets[0].CurrentPSet = m_CurrentPSet;

                                DisplayLabels(m_CurrentPSet);
                                this.PopulateUIControl(m_CurrentPSet);
                                this.CheckForChangesAndSetIcon();
                                this.ValidateCurrentParameterSet();
                                // Clearing the flag lets the next key press raise
                                // PartialDataChangeEvent once for this newly assigned pair.
                                m_EventRaised = false;
                                break;
                            }
                        }
                    }                                      
                }
            }
        }

        /// <summary>
        /// Stores the flag as given; the getter returns it unchanged.
        /// </summary>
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
        /// Backing delegate for PartialDataChangeEvent. ThrowPartialDataChangeEvent passes it to
        /// EventHelper.FireEventAsynchronously.
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeHandler;

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add
            {
                // Lock-free subscribe. The handler builds a combined delegate from the value it
                // read, and CompareExchange stores it only if the field still holds that value. If
                // another thread changed the field in between, CompareExchange returns the newer
                // delegate and the loop retries with it.
                ParamControlPartialDataEventHandler handler = m_PartialDataChangeHandler;

                ParamControlPartialDataEventHandler assumed;
                do
                {
                    assumed = handler;
                    ParamControlPartialDataEventHandler combined = (ParamControlPartialDataEventHandler)System.Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref m_PartialDataChangeHandler, combined, assumed);
                }
                while (handler != assumed);
            }

            remove
            {
                // Same compare-and-retry loop as add, using Delegate.Remove. Removing a handler
                // that is not subscribed leaves the delegate unchanged.
                ParamControlPartialDataEventHandler handler = m_PartialDataChangeHandler;

                ParamControlPartialDataEventHandler assumed;
                do
                {
                    assumed = handler;
                    ParamControlPartialDataEventHandler combined = (ParamControlPartialDataEventHandler)System.Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref m_PartialDataChangeHandler, combined, assumed);
                }
                while (handler != assumed);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Assign Tag to Controls to easily identify at runtime which parameter is associated with each control.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each control's Tag holds its parameter key. ThrowPartialDataChangeEvent uses the Tag
            // to recognise the noise-region box. Both radio buttons carry the same key because
            // together they edit one boolean.
            m_ComboSignalType.Tag = PSetSignalToNoise.KeySignalType;
            m_ComboNoiseType.Tag = PSetSignalToNoise.KeyNoiseType;
            m_TextMult.Tag = PSetSignalToNoise.KeyNoiseMultiplier;
            m_TextNoiseRegions.Tag = PSetSignalToNoise.KeyNoiseRegions;
            m_CheckBoxRunOnInt.Tag = PSetSignalToNoise.KeyRunOnIntegration;
            m_TextDesiredNoiseLength.Tag = PSetSignalToNoise.KeyDesiredNoiseLengthInMin;
            m_TextMinimumNoiseLength.Tag = PSetSignalToNoise.KeyMinimumNoiseLengthInMin;
            m_RdbSpecificNoiseRegion.Tag = PSetSignalToNoise.KeyAutoNoiseRangeSelection;
            m_RdbAutomaticNoiseRegion.Tag = PSetSignalToNoise.KeyAutoNoiseRangeSelection;
            m_textBoxAutoRmsST.Tag = PSetSignalToNoise.KeyStartTimeInMin;
            m_textBoxAutoRmsET.Tag = PSetSignalToNoise.KeyEndTimeInMin;
            m_textBoxNRW.Tag = PSetSignalToNoise.KeyNoiseRegionWidthInMin;

            // m_ListOfKeys and m_ListOfControls are parallel: the key at index i belongs to the
            // control at index i. Both lists are passed together to
            // SetErrorAndWarningProviderForControls, so entries must be added in the same order.
            // The radio buttons are in neither list.
            m_ListOfKeys.Add(PSetSignalToNoise.KeySignalType);
            m_ListOfKeys.Add(PSetSignalToNoise.KeyNoiseType);
            m_ListOfKeys.Add(PSetSignalToNoise.KeyNoiseMultiplier);
            m_ListOfKeys.Add(PSetSignalToNoise.KeyNoiseRegions);
            m_ListOfKeys.Add(PSetSignalToNoise.KeyRunOnIntegration);
            m_ListOfKeys.Add(PSetSignalToNoise.KeyDesiredNoiseLengthInMin);
            m_ListOfKeys.Add(PSetSignalToNoise.KeyMinimumNoiseLengthInMin);
            m_ListOfKeys.Add(PSetSignalToNoise.KeyStartTimeInMin);
            m_ListOfKeys.Add(PSetSignalToNoise.KeyEndTimeInMin);
            m_ListOfKeys.Add(PSetSignalToNoise.KeyNoiseRegionWidthInMin);

            m_ListOfControls.Add(m_ComboSignalType);
            m_ListOfControls.Add(m_ComboNoiseType);
            m_ListOfControls.Add(m_TextMult);
            m_ListOfControls.Add(m_TextNoiseRegions);
            m_ListOfControls.Add(m_CheckBoxRunOnInt);
            m_ListOfControls.Add(m_TextDesiredNoiseLength);
            m_ListOfControls.Add(m_TextMinimumNoiseLength);
            m_ListOfControls.Add(m_textBoxAutoRmsST);
            m_ListOfControls.Add(m_textBoxAutoRmsET);
            m_ListOfControls.Add(m_textBoxNRW);
        }

        /// <summary>
        /// Sets the labels from the parameter definitions.
        /// </summary>
        /// <param name="pset">the parameter set to be used for getting the labels</param>
        private void DisplayLabels(PSetSignalToNoise pset)
        {
            // Captions come from the display names of the parameter definitions, replacing the
            // resource captions set in the constructor.
            m_LabelSigDef.Text = pset[PSetSignalToNoise.KeySignalType].DisplayName;
            m_LabelNoiseDef.Text = pset[PSetSignalToNoise.KeyNoiseType].DisplayName;
            m_CheckBoxRunOnInt.Text = pset[PSetSignalToNoise.KeyRunOnIntegration].DisplayName;
            m_LabelDesiredLength.Text = pset[PSetSignalToNoise.KeyDesiredNoiseLengthInMin].DisplayName;
            m_LabelMinimumLength.Text = pset[PSetSignalToNoise.KeyMinimumNoiseLengthInMin].DisplayName;
            // The unit label shows the abbreviated name of the noise-region range unit.
            m_LabelUnit.Text = BaseUtilities.GetEnumString(pset.NoiseRegions.DataUnit, DataValueType.None, StringType.Abbreviated, StringCasing.None, true);
            m_textBoxAutoRmsST.Text = pset[PSetSignalToNoise.KeyStartTimeInMin].DisplayName;
            m_textBoxAutoRmsET.Text = pset[PSetSignalToNoise.KeyEndTimeInMin].DisplayName;
            m_textBoxNRW.Text = pset[PSetSignalToNoise.KeyNoiseRegionWidthInMin].DisplayName;
        }
        
        /// <summary>
        /// Fills combo boxes from the parameter choices.
        /// </summary>
        private void FillComboValues(PSetSignalToNoise paramSet)
        {
            // Fill Signal Definition combo box
            EnumParameter<ResultAttribute> signalType = paramSet[PSetSignalToNoise.KeySignalType] as EnumParameter<ResultAttribute>;
            // The signal combo is rebuilt only when the parameter limits its values to a choice
            // list. Item i is then the display string of ValueChoices[i], and
            // m_ComboSignalType_SelectedIndexChanged relies on that index mapping.
            if (signalType.RestrictValueToChoices)
            {
                m_ComboSignalType.Items.Clear();
                ResultAttribute[] apCandidates = signalType.ValueChoices;
                for (int index = 0; index < apCandidates.Length; index++)
                {
                    m_ComboSignalType.Items.Add(BaseUtilities.GetEnumString(apCandidates[index], DataValueType.Channels));
                }
            }

            // Fill Noise Definition combo box
            m_ComboNoiseType.Items.Clear();
            // The five noise types are added in a fixed order: 0 PeakRegionRMS, 1
            // PeakRegionPeakToPeak, 2 PeakRegionDoubleRMS, 3 ChannelRMS_custommultiplier, 4 ASTM.
            // The switch in m_ComboNoiseType_SelectedIndexChanged maps indexes back by this same
            // order, so the two must change together.
            m_ComboNoiseType.Items.Add(BaseUtilities.GetEnumString(NoiseType.PeakRegionRMS));
            m_ComboNoiseType.Items.Add(BaseUtilities.GetEnumString(NoiseType.PeakRegionPeakToPeak));
            m_ComboNoiseType.Items.Add(BaseUtilities.GetEnumString(NoiseType.PeakRegionDoubleRMS));
            m_ComboNoiseType.Items.Add(BaseUtilities.GetEnumString(NoiseType.ChannelRMS_custommultiplier));
            m_ComboNoiseType.Items.Add(BaseUtilities.GetEnumString(NoiseType.ASTM));
        }

        /// <summary>
        /// Assigns the parameter-sets to parameter-groups of the UIControls.
        /// </summary>
        private void PopulateUIControl(PSetSignalToNoise paramSet)
        {
            // A null set leaves the controls as they are.
            if (paramSet != null)
            {
                FillComboValues(paramSet);

                // Selection is made by display string, so the strings must match those
                // FillComboValues just added. Setting SelectedItem raises SelectedIndexChanged,
                // which writes the value back into the current set.
                m_ComboSignalType.SelectedItem = 
                    BaseUtilities.GetEnumString(paramSet.SignalType, DataValueType.Channels);
                m_ComboNoiseType.SelectedItem = 
                    BaseUtilities.GetEnumString(paramSet.NoiseTypeDefinition);
                m_TextNoiseRegions.Text = paramSet.NoiseRegions.ValueString(0, false);
                // Only the channel RMS type with a custom multiplier lets the user edit the
                // multiplier. Every other type shows the default multiplier text in a disabled box
                // and clears its icons.
                if (paramSet.NoiseTypeDefinition == NoiseType.ChannelRMS_custommultiplier)
                {
                    this.m_TextMult.Enabled = true;
                    this.m_TextMult.Text = (paramSet[PSetSignalToNoise.KeyNoiseMultiplier] as DoubleParameter).ValueString;
                }
                else
                {
                    this.m_TextMult.Enabled = false;
                    UIControlUtilities.ClearIcons(m_TextMult, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    m_TextMult.Text = m_defaultNoiseMultiplier;
                }

                if (paramSet.RunOnIntegration)
                {
                    m_CheckBoxRunOnInt.Checked = true;
                }
                else
                {
                    m_CheckBoxRunOnInt.Checked = false;
                }

                // Automatic selection enables the desired and minimum length boxes and disables
                // the noise-region text. Specific selection does the reverse. The radio buttons
                // are set together here because this code writes both Checked values directly.
                if (paramSet.AutoNoiseRangeSelection)
                {
                    this.m_RdbAutomaticNoiseRegion.Checked = true;
                    this.m_RdbSpecificNoiseRegion.Checked = false;
                    m_TextNoiseRegions.Enabled = false;
                    m_TextDesiredNoiseLength.Text = (paramSet[PSetSignalToNoise.KeyDesiredNoiseLengthInMin] as DoubleParameter).ValueString;
                    m_TextMinimumNoiseLength.Text = (paramSet[PSetSignalToNoise.KeyMinimumNoiseLengthInMin] as DoubleParameter).ValueString;
                    m_TextDesiredNoiseLength.Enabled = true;
                    m_TextMinimumNoiseLength.Enabled = true;
                }
                else
                {
                    this.m_RdbAutomaticNoiseRegion.Checked = false;
                    this.m_RdbSpecificNoiseRegion.Checked = true;
                    m_TextNoiseRegions.Enabled = true;
                    m_TextDesiredNoiseLength.Enabled = false;
                    m_TextMinimumNoiseLength.Enabled = false;
                }

                // The start time, end time and region width boxes are filled whatever the noise
                // type is. EnableDisableSetting then decides whether their panel is visible.
                m_textBoxAutoRmsST.Text = (paramSet[PSetSignalToNoise.KeyStartTimeInMin] as DoubleParameter).ValueString;
                m_textBoxAutoRmsET.Text = (paramSet[PSetSignalToNoise.KeyEndTimeInMin] as DoubleParameter).ValueString;
                m_textBoxNRW.Text = (paramSet[PSetSignalToNoise.KeyNoiseRegionWidthInMin] as DoubleParameter).ValueString;

                EnableDisableSetting();
            }
        }

        /// <summary>
        /// Validates current set according to the specified set of business rules defined inside.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // When the whole set validates, the key/control lists are used to clear the error and
            // warning icons in one pass.
            if (((Parameter)this.m_CurrentPSet).Validate())
            {
                // Clear Error Provider
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);               
            }
            else
            {
                // When the set is invalid, each control is checked against its parameter, and
                // m_ErrorInfo is passed by ref so the message can be updated. Controls on a hidden
                // panel are skipped, and in the region panel only the boxes of the selected mode
                // are checked.
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_ComboSignalType, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_ComboNoiseType, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_CheckBoxRunOnInt, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);           
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_TextMult, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);

                if (panel1.Visible)
                {
                    // An enabled noise-region box means specific mode, so only that box is
                    // checked. Otherwise automatic mode is active and the two length boxes are
                    // checked.
                    if (m_TextNoiseRegions.Enabled)
                    {
                        UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_TextNoiseRegions, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                    }
                    else
                    {
                        UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_TextDesiredNoiseLength, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                        UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_TextMinimumNoiseLength, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                    }
                }

                    // panel2 is the ASTM panel; EnableDisableSetting makes it visible only for the
                    // ASTM noise type.
                    if (panel2.Visible)
                    {
                        UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_textBoxNRW, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                        UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_textBoxAutoRmsET, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                        UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSet, this.m_textBoxAutoRmsST, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                    }
            }
        }

        /// <summary>
        /// Resets the Error Code provider control. Resets the error state of UI control on resetting or assigning default values.
        /// </summary>
        private void ResetErrorState()
        {
            // Clears error icons only; change and warning icons are untouched. Callers run
            // ValidateCurrentParameterSet next to restore any real errors.
            this.m_ErrorProvider.SetError(this.m_ComboSignalType, string.Empty);
            this.m_ErrorProvider.SetError(this.m_ComboNoiseType, string.Empty);
            this.m_ErrorProvider.SetError(this.m_CheckBoxRunOnInt, string.Empty);
            this.m_ErrorProvider.SetError(this.m_TextMult, string.Empty);
            this.m_ErrorProvider.SetError(this.m_TextNoiseRegions, string.Empty);
            this.m_ErrorProvider.SetError(this.m_TextDesiredNoiseLength, string.Empty);
            this.m_ErrorProvider.SetError(this.m_TextMinimumNoiseLength, string.Empty);
        }

        /// <summary>
        /// Checks if the values in the UI control for UI elements were modified and sets/clear the change icon in the UI line.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // errorString carries the original value to show in each change tooltip, not an error.
            // For the checkbox it is the localized checked or unchecked text.
            string errorString;

            if (m_OriginalPSet.RunOnIntegration)
            {
                errorString = Properties.Resources.Radio_Checked;
            }
            else
            {
                errorString = Properties.Resources.Radio_Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_CheckBoxRunOnInt,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, errorString, this.m_ToolTip);
            
            // Both radio buttons are cleared first so that a stale mark cannot remain after the
            // mode returns to its original value.
            ClearIcons(m_RdbAutomaticNoiseRegion);
            ClearIcons(m_RdbSpecificNoiseRegion);

            // When the mode differs from the original, the checked button is marked, and the other
            // button's caption is given as the original value. Example: original automatic, user
            // picks specific, so the specific button shows the automatic caption.
            if (m_OriginalPSet.AutoNoiseRangeSelection != m_CurrentPSet.AutoNoiseRangeSelection)
            {
                if (m_RdbAutomaticNoiseRegion.Checked)
                {
                    errorString = Properties.Resources.SpecificNoiseRegion;
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_RdbAutomaticNoiseRegion,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, errorString, this.m_ToolTip);
                }
                else if (m_RdbSpecificNoiseRegion.Checked)
                {
                    errorString = Properties.Resources.AutomaticNoiseRegion;
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_RdbSpecificNoiseRegion,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, errorString, this.m_ToolTip);
                }
            }            

            errorString = BaseUtilities.GetEnumString(m_OriginalPSet.SignalType, DataValueType.Channels);

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_ComboSignalType,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, errorString, this.m_ToolTip);
                        
            errorString = BaseUtilities.GetEnumString(m_OriginalPSet.NoiseTypeDefinition);

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_ComboNoiseType,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, errorString, this.m_ToolTip);

            // Custom Multiplier
            if (m_TextMult.Enabled)
            {
                errorString = (m_OriginalPSet[PSetSignalToNoise.KeyNoiseMultiplier] as DoubleParameter).ExtendedValueString;

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_TextMult,
                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, errorString, this.m_ToolTip);
            }            
           
            //Desired Noise Length
            if (m_TextDesiredNoiseLength.Enabled)
            {
                errorString = (m_OriginalPSet[PSetSignalToNoise.KeyDesiredNoiseLengthInMin] as DoubleParameter).ExtendedValueString;

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_TextDesiredNoiseLength,
                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, errorString, this.m_ToolTip);
            }
            else
            {
                ClearIcons(m_TextDesiredNoiseLength);
            }

            // Minimum Noise Length
            if (m_TextMinimumNoiseLength.Enabled)
            {
                // The minimum length is compared by its double value here. When equal, its icons
                // are cleared outright instead of going through the shared helper.
                if (m_CurrentPSet.MinimumNoiseLengthInMin != m_OriginalPSet.MinimumNoiseLengthInMin)
                {
                    errorString = (m_OriginalPSet[PSetSignalToNoise.KeyMinimumNoiseLengthInMin] as DoubleParameter).ExtendedValueString;

                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSet, m_OriginalPSet, m_TextMinimumNoiseLength,
                    m_ErrorProvider, m_ChangeProvider, m_WarningProvider, errorString, this.m_ToolTip);
                }
                else
                {
                    ClearIcons(m_TextMinimumNoiseLength);
                }
            }
            else
            {
                ClearIcons(m_TextMinimumNoiseLength);
            }

            // Noise Region            
            if (m_TextNoiseRegions.Enabled)
            {
                // If both the current and original regions count as empty, the box shows no change
                // icon and gets the range-format hint as its tooltip.
                if (UIControlUtilities.CheckForEmptyRanges(m_CurrentPSet.NoiseRegions) == UIControlUtilities.CheckForEmptyRanges(m_OriginalPSet.NoiseRegions) &&
                    UIControlUtilities.CheckForEmptyRanges(m_CurrentPSet.NoiseRegions))
                {
                    this.m_ChangeProvider.SetError(m_TextNoiseRegions, string.Empty);
                    UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_TextNoiseRegions, this.m_RangeFormatTooltip);
                }
                else if (!((Parameter)this.m_CurrentPSet[PSetSignalToNoise.KeyNoiseRegions]).Equals(this.m_OriginalPSet[PSetSignalToNoise.KeyNoiseRegions]))
                {
                    errorString = this.m_OriginalPSet.NoiseRegions.ExtendedValueString(0, false);
                    if (errorString == string.Empty)
                    {
                        errorString = Properties.Resources.Empty;
                    }
                    UIControlUtilities.ClearIcons(m_TextNoiseRegions, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    this.m_ChangeProvider.SetError(this.m_TextNoiseRegions, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, errorString));
                    UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_TextNoiseRegions, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, errorString));
                }
                else
                {
                    this.m_ChangeProvider.SetError(m_TextNoiseRegions, string.Empty);
                    UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_TextNoiseRegions, this.m_RangeFormatTooltip);
                }
            }
            else
            {
                ClearIcons(m_TextNoiseRegions);
            }
            // The start time, end time and region width are compared on every call, whichever
            // panel is visible. The blocks below then clear icons on the hidden panel.
            if (!((Parameter)this.m_CurrentPSet[PSetSignalToNoise.KeyStartTimeInMin]).Equals(this.m_OriginalPSet[PSetSignalToNoise.KeyStartTimeInMin]))
            {
                errorString = this.m_OriginalPSet[PSetSignalToNoise.KeyStartTimeInMin].ValueString;
                if (errorString == string.Empty)
                {
                    errorString = Properties.Resources.Empty;
                }
                UIControlUtilities.ClearIcons(m_textBoxAutoRmsST, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                this.m_ChangeProvider.SetError(this.m_textBoxAutoRmsST, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, errorString));
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_textBoxAutoRmsST, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, errorString));
            }
            else
            {
                this.m_ChangeProvider.SetError(m_textBoxAutoRmsST, string.Empty);
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_textBoxAutoRmsST, String.Empty);
            }
            if (!((Parameter)this.m_CurrentPSet[PSetSignalToNoise.KeyEndTimeInMin]).Equals(this.m_OriginalPSet[PSetSignalToNoise.KeyEndTimeInMin]))
            {
                errorString = this.m_OriginalPSet[PSetSignalToNoise.KeyEndTimeInMin].ValueString;
                if (errorString == string.Empty)
                {
                    errorString = Properties.Resources.Empty;
                }
                UIControlUtilities.ClearIcons(m_textBoxAutoRmsET, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                this.m_ChangeProvider.SetError(this.m_textBoxAutoRmsET, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, errorString));
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_textBoxAutoRmsET, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, errorString));
            }
            else
            {
                this.m_ChangeProvider.SetError(m_textBoxAutoRmsET, string.Empty);
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_textBoxAutoRmsET, String.Empty);
            }
            if (!((Parameter)this.m_CurrentPSet[PSetSignalToNoise.KeyNoiseRegionWidthInMin]).Equals(this.m_OriginalPSet[PSetSignalToNoise.KeyNoiseRegionWidthInMin]))
            {
                errorString = this.m_OriginalPSet[PSetSignalToNoise.KeyNoiseRegionWidthInMin].ValueString;
                if (errorString == string.Empty)
                {
                    errorString = Properties.Resources.Empty;
                }
                UIControlUtilities.ClearIcons(m_textBoxNRW, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                this.m_ChangeProvider.SetError(this.m_textBoxNRW, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, errorString));
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_textBoxNRW, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, errorString));
            }
            else
            {
                this.m_ChangeProvider.SetError(m_textBoxNRW, string.Empty);
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_textBoxNRW,String.Empty);
            }
            // Icons on a hidden panel are cleared last, so marks set above for controls the user
            // cannot see are removed.
            if (!panel1.Visible)
            {
                foreach (Control control in panel1.Controls)
                {
                    ClearIcons(control);
                }
            }
            if (!panel2.Visible)
            {
                foreach (Control control in panel2.Controls)
                {
                    ClearIcons(control);
                }
            }
        }

        /// <summary>
        /// Clears error, change and warning icons and the tooltip of one control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
        }

        /// <summary>
        /// Parses the noise-region text into a new range collection and assigns it to the current
        /// set. On a parse failure, the old collection and text are restored, a warning is shown,
        /// and focus is kept in the box.
        /// </summary>
        private void m_TextNoiseRegions_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string sValue = this.m_TextNoiseRegions.Text;
            // Keeps the previous collection object and its text, so either catch block can put
            // both back.
            RangeCollection oldNoiseRegions = this.m_CurrentPSet.NoiseRegions;
            string noiseRegionBeforeChange = this.m_CurrentPSet.NoiseRegions.ValueString(0, false);
            try
            {
                // Empty text becomes an empty collection with the same unit, value type and
                // precision as the old one, which clears the regions.
                if (sValue == string.Empty)
                {
                    RangeCollection rangeCollection = new RangeCollection();
                    rangeCollection.InitializeUnitsAndPrecision(this.m_CurrentPSet.NoiseRegions.DataUnit, this.m_CurrentPSet.NoiseRegions.DataValueType,
                        this.m_CurrentPSet.NoiseRegions.PrecisionType, this.m_CurrentPSet.NoiseRegions.PrecisionDigits);
                    this.m_CurrentPSet.NoiseRegions = rangeCollection;
                }
                else
                {
                    // The parsed collection takes its unit and precision from the existing one, so
                    // the display format is kept.
                    RangeCollection rangeCollection = this.CreateRangeCollection(sValue);
                    rangeCollection.InitializeUnitsAndPrecision(this.m_CurrentPSet.NoiseRegions.DataUnit, this.m_CurrentPSet.NoiseRegions.DataValueType,
                        this.m_CurrentPSet.NoiseRegions.PrecisionType, this.m_CurrentPSet.NoiseRegions.PrecisionDigits);

                    this.m_CurrentPSet.NoiseRegions = rangeCollection;

                    // Input that parses to ranges counting as empty is shown as an empty box.
                    if (UIControlUtilities.CheckForEmptyRanges(m_CurrentPSet.NoiseRegions))
                    {
                        m_TextNoiseRegions.Text = string.Empty;
                    }
                }

                // If the text did not change and HandleWarnings returns false, validation is
                // cancelled and focus stays in the box. Otherwise change icons and validation are
                // refreshed.
                if (sValue == noiseRegionBeforeChange && !(UIControlUtilities.HandleWarnings(this.m_Timer, this.m_WarningProvider, m_TextNoiseRegions)))
                {
                    e.Cancel = true;
                }
                else
                {
                    this.CheckForChangesAndSetIcon();
                    this.ValidateCurrentParameterSet();
                }
            }
            catch (FormatException)
            {
                this.m_CurrentPSet.NoiseRegions = oldNoiseRegions;
                this.m_TextNoiseRegions.Text = noiseRegionBeforeChange;
                UIControlUtilities.ClearIcons(m_TextNoiseRegions, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

                string additionalMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_ValMustBe,
                    this.m_OriginalPSet[PSetSignalToNoise.KeyNoiseRegions].LimitString(true));

                this.m_WarningProvider.SetError(this.m_TextNoiseRegions, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, sValue) + additionalMessage);
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_TextNoiseRegions, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, sValue) + additionalMessage);
                // The warning timer is started here; each tick goes to HandleTimerEvent.
                this.m_Timer.Enabled = true;
                this.m_Timer.Start();
                e.Cancel = true;
            }
            catch (SystemException exc)
            {
                this.m_CurrentPSet.NoiseRegions = oldNoiseRegions;
                this.m_TextNoiseRegions.Text = noiseRegionBeforeChange;
                UIControlUtilities.ClearIcons(m_TextNoiseRegions, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                this.m_WarningProvider.SetError(this.m_TextNoiseRegions,
                    String.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, sValue) + exc.Message);
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_TextNoiseRegions, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, sValue) + exc.Message);
                this.m_Timer.Enabled = true;
                this.m_Timer.Start();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// AssignValueToParameter writes the text into the current set and reports success. Icons
        /// and validation are refreshed only when it returns true. m_ErrorInfo is passed by value
        /// here, so this call cannot replace this field's reference.
        /// </summary>
        private void m_TextMult_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender,
                this.m_CurrentPSet,
                this.m_WarningProvider,
                this.m_Timer,
                this.m_ChangeProvider,
                this.m_ErrorProvider,
                this.m_ErrorInfo,
                e,
                this.m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Same commit pattern as the multiplier box, for the desired noise length.
        /// </summary>
        private void m_TextDesiredNoiseLength_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender,
                this.m_CurrentPSet,
                this.m_WarningProvider,
                this.m_Timer,
                this.m_ChangeProvider,
                this.m_ErrorProvider,
                this.m_ErrorInfo,
                e,
                this.m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Same commit pattern, for the minimum noise length.
        /// </summary>
        private void m_TextMinimumNoiseLength_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender,
                this.m_CurrentPSet,
                this.m_WarningProvider,
                this.m_Timer,
                this.m_ChangeProvider,
                this.m_ErrorProvider,
                this.m_ErrorInfo,
                e,
                this.m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Maps the selected index back to a noise type by the order FillComboValues uses. An index
        /// outside 0 to 4, such as -1 with no selection, leaves the type unchanged, and the refresh
        /// below still runs.
        /// </summary>
        private void m_ComboNoiseType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int selIndex = this.m_ComboNoiseType.SelectedIndex;
            switch (selIndex)
            {
                case 0:
                    {
                        this.m_CurrentPSet.NoiseTypeDefinition = NoiseType.PeakRegionRMS;
                        m_TextMult.Text = m_defaultNoiseMultiplier;
                        this.m_TextMult.Enabled = false;
                        UIControlUtilities.ClearIcons(m_TextMult, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                        break;
                    }
                case 1:
                    {
                        this.m_CurrentPSet.NoiseTypeDefinition = NoiseType.PeakRegionPeakToPeak;
                        m_TextMult.Text = m_defaultNoiseMultiplier;
                        this.m_TextMult.Enabled = false;
                        UIControlUtilities.ClearIcons(m_TextMult, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                        break;
                    }
                case 2:
                    {
                        this.m_CurrentPSet.NoiseTypeDefinition = NoiseType.PeakRegionDoubleRMS;
                        m_TextMult.Text = m_defaultNoiseMultiplier;
                        this.m_TextMult.Enabled = false;
                        UIControlUtilities.ClearIcons(m_TextMult, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                        break;
                    }
                // Only this type enables the multiplier, and the box shows the multiplier value
                // already held in the current set.
                case 3:
                    {
                        this.m_CurrentPSet.NoiseTypeDefinition = NoiseType.ChannelRMS_custommultiplier;
                        this.m_TextMult.Enabled = true;
                        this.m_TextMult.Text = (this.m_CurrentPSet[PSetSignalToNoise.KeyNoiseMultiplier] as DoubleParameter).ValueString;
                        break;
                    }
                case 4:
                    {
                        this.m_CurrentPSet.NoiseTypeDefinition = NoiseType.ASTM;
                        m_TextMult.Text = m_defaultNoiseMultiplier;
                        this.m_TextMult.Enabled = false;
                        UIControlUtilities.ClearIcons(m_TextMult, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                        break;
                    }
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
            // Runs after validation, so switching between ASTM and another type changes which
            // panel is visible. Icons on the newly hidden panel are then cleared.
            EnableDisableSetting();
        }

        private void m_ComboSignalType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The selected index is used directly as an index into ValueChoices, which matches the
            // fill order in FillComboValues.
            int selIndex = this.m_ComboSignalType.SelectedIndex;
            EnumParameter<ResultAttribute> param = this.m_CurrentPSet[PSetSignalToNoise.KeySignalType] as
                EnumParameter<ResultAttribute>;

            // If values are not limited to choices, the signal type is not changed here, but icons
            // and validation are still refreshed.
            if (param.RestrictValueToChoices)
            {
                ResultAttribute[] apCandidates = param.ValueChoices;
                m_CurrentPSet.SignalType = apCandidates[selIndex];
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_CheckBoxRunOnInt_Click(object sender, System.EventArgs e)
        {
            // Copies the checkbox state into the current set on every click.
            if (m_CheckBoxRunOnInt.Checked)
            {
                m_CurrentPSet.RunOnIntegration = true;
            }
            else
            {
                m_CurrentPSet.RunOnIntegration = false;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
    

        /// <summary>
        /// Choosing specific regions enables only the noise-region text box.
        /// </summary>
        private void m_rdbSpecificNoiseRegion_Click(object sender, EventArgs e)
        {
            if (m_RdbSpecificNoiseRegion.Checked)
            {
                m_CurrentPSet.AutoNoiseRangeSelection = false;
                m_TextNoiseRegions.Enabled = true;
                m_TextDesiredNoiseLength.Enabled = false;
                m_TextMinimumNoiseLength.Enabled = false;
            }
            else
            {
                m_CurrentPSet.AutoNoiseRangeSelection = true;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Choosing automatic regions enables the two length boxes, disables the region text, and
        /// clears that box's icons.
        /// </summary>
        private void m_rdbAutomaticNoiseRegion_Click(object sender, EventArgs e)
        {
            if (m_RdbAutomaticNoiseRegion.Checked)
            {
                m_CurrentPSet.AutoNoiseRangeSelection = true;
                m_TextNoiseRegions.Enabled = false;
                m_TextDesiredNoiseLength.Enabled = true;
                m_TextMinimumNoiseLength.Enabled = true;
                ClearIcons(m_TextNoiseRegions);
            }
            else
            {
                m_CurrentPSet.AutoNoiseRangeSelection = true;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Parses ranges split by '\0' or the current culture's list separator. Each entry is a
        /// number or min-max, and a leading '-' makes a number negative. Numbers are parsed with
        /// the current UI culture. With ',' as separator, "5, 1-2, -3-4, -1--2" gives (5,5), (1,2),
        /// (-3,4), (-1,-2). Text that does not parse as a number throws FormatException, and any
        /// other layout throws SystemException with the MinMaxAllowed message.
        /// </summary>
        private RangeCollection CreateRangeCollection(string strNoise)
        {
            strNoise = strNoise.Trim();

            RangeCollection rangeCollection = new RangeCollection();

            CultureInfo ci;
            ci = CultureInfo.CurrentCulture;
            char[] apDelimMajor = new char[2] { '\0', Convert.ToChar(ci.TextInfo.ListSeparator, CultureInfo.CurrentUICulture) };
            // RemoveEmptyEntries skips empty pieces, so "1-2,,3" yields two entries.
            string[] asSubs = strNoise.Split(apDelimMajor, StringSplitOptions.RemoveEmptyEntries);

            for (int index = 0; index < asSubs.Length; index++)
            {
                //number1-number2 represents a range
                //a leading - sign on either number makes that number negative
                asSubs[index] = asSubs[index].Trim();
                // Splitting on '-' gives at most four parts. Empty parts mark where a minus sign
                // stood. For example, "-3-4" becomes "", "3", "4", and "1-2-3-4-5" becomes "1",
                // "2", "3", "4-5", which is rejected below.
                string[] apLims = asSubs[index].Split(new char[] { '-' }, 4, StringSplitOptions.None);

                IMinMaxRange range = null;
                double dMin, dMax;

                switch (apLims.Length)
                {
                    // A single number n gives the range (n, n). A lone "-" after trimming can't
                    // reach here, because it splits into two empty parts.
                    case 1://Single Number: min = max
                        {
                            if (apLims[0] != string.Empty)
                            {
                                dMin = Convert.ToDouble(apLims[0], CultureInfo.CurrentUICulture);
                                dMax = dMin;
                                range = new MinMaxRange(dMin, dMax);
                                rangeCollection.Add(range);
                            }
                            else
                            {
                                throw (new System.SystemException(Properties.Resources.MinMaxAllowed));
                            }
                            break;
                        }
                    // Both parts must be present: "1-" splits into "1" and "" and is rejected.
                    case 2: //min-max type
                        {
                            if (apLims[0] != string.Empty && apLims[1] != string.Empty)
                            {
                                dMin = Convert.ToDouble(apLims[0], CultureInfo.CurrentUICulture);
                                dMax = Convert.ToDouble(apLims[1], CultureInfo.CurrentUICulture);
                                range = new MinMaxRange(dMin, dMax);
                                rangeCollection.Add(range);
                            }
                            else
                            {
                                throw (new System.SystemException(Properties.Resources.MinMaxAllowed));
                            }
                            break;
                        }
                    // Three parts mean one minus sign belongs to a number. An empty first part
                    // negates the minimum, e.g. "-3-4" gives (-3, 4). An empty middle part negates
                    // the maximum, e.g. "5--2" gives (5, -2).
                    case 3:
                        {
                            //min-max type and "min" is negative.
                            if (apLims[0] == string.Empty && apLims[1] != string.Empty &&
                                apLims[2] != string.Empty)
                            {
                                dMin = Convert.ToDouble(apLims[1], CultureInfo.CurrentUICulture);
                                dMax = Convert.ToDouble(apLims[2], CultureInfo.CurrentUICulture);
                                range = new MinMaxRange(-dMin, dMax);
                                rangeCollection.Add(range);
                            }
                                //min-max type and "max" is negative.
                            else if (apLims[1] == string.Empty && apLims[0] != string.Empty &&
                                apLims[2] != string.Empty)
                            {
                                dMin = Convert.ToDouble(apLims[0], CultureInfo.CurrentUICulture);
                                dMax = Convert.ToDouble(apLims[2], CultureInfo.CurrentUICulture);
                                range = new MinMaxRange(dMin, -dMax);
                                rangeCollection.Add(range);
                            }
                            else
                            {
                                throw (new System.SystemException(Properties.Resources.MinMaxAllowed));
                            }
                            break;
                        }
                    // Four parts are valid only as "-a--b", where parts 0 and 2 are empty. For
                    // example, "-1--2" gives (-1, -2).
                    case 4:
                        {
                            //min-max type and both "min" and "max" are negative.
                            if (apLims[0] == string.Empty && apLims[2] == string.Empty &&
                                apLims[1] != string.Empty && apLims[3] != string.Empty)
                            {
                                dMin = Convert.ToDouble(apLims[1], CultureInfo.CurrentUICulture);
                                dMax = Convert.ToDouble(apLims[3], CultureInfo.CurrentUICulture);
                                range = new MinMaxRange(-dMin, -dMax);
                                rangeCollection.Add(range);
                            }
                            else
                            {
                                throw (new System.SystemException(Properties.Resources.MinMaxAllowed));
                            }
                            break;
                        }
                    default:
                        {
                            throw (new System.SystemException(Properties.Resources.MinMaxAllowed));
                        }
                }
            }
            // Entries are added in input order. Parsing does not sort, merge or reorder them.
            return rangeCollection;
        }

        /// <summary>
        /// Invokes when time expires for the timer.It Calls methods in the 
        /// UIControlUtilities class for the same.
        /// </summary>
        private void m_Timer_Tick(object sender, System.EventArgs e)
        {
            // Hands each tick to the shared helper.
            UIControlUtilities.HandleTimerEvent(this.m_Timer);
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Passes the group box's event arguments unchanged, so the coordinates are relative to
            // the group box rather than this control.
            base.OnMouseDown(e);
        }

        private void ThrowPartialDataChangeEvent(Object sender, KeyPressEventArgs e)
        {
            // Every KeyPress on the tracked text boxes comes here. Tag identifies the noise-region
            // box.
            Control control = sender as Control;

            // A box still showing an error or warning is cleared on the first key press, and the
            // event is raised. The noise-region box also gets its range-format tooltip back. This
            // path fires regardless of m_EventRaised and does not set it.
            if (this.m_ErrorProvider.GetError(control) != string.Empty ||
                this.m_WarningProvider.GetError(control) != string.Empty)
            {
                UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
                if ((control.Tag as string) == PSetSignalToNoise.KeyNoiseRegions)
                {
                    UIControlUtilities.SetToolTip(this.m_ToolTip, control, this.m_RangeFormatTooltip);
                }
                EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, new object[] { this, EventArgs.Empty });
            }
            else if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// Enable or Disable the settings according to the selection.
        /// </summary>
        private void EnableDisableSetting()
        {
            // ASTM shows panel2, which holds the start time, end time and region width. Every
            // other type shows panel1, which holds the noise-region mode and lengths. Icons on the
            // panel being hidden are cleared.
            if (m_CurrentPSet.NoiseTypeDefinition == NoiseType.ASTM)
            {
                panel1.Visible = false;
                panel2.Visible = true;

                foreach (Control control in panel1.Controls)
                {
                    ClearIcons(control);
                }
            }
            else
            {
                panel1.Visible = true;
                panel2.Visible = false;

                foreach (Control control in panel2.Controls)
                {
                    ClearIcons(control);
                }
            }
        }

        #endregion

        /// <summary>
        /// Same commit pattern as the other numeric boxes, for the value stored under the noise
        /// region width key.
        /// </summary>
        private void m_textBoxNRW_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender,
                this.m_CurrentPSet,
                this.m_WarningProvider,
                this.m_Timer,
                this.m_ChangeProvider,
                this.m_ErrorProvider,
                this.m_ErrorInfo,
                e,
                this.m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Same commit pattern, for the value stored under the start time key.
        /// </summary>
        private void m_textBoxAutoRmsST_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender,
                this.m_CurrentPSet,
                this.m_WarningProvider,
                this.m_Timer,
                this.m_ChangeProvider,
                this.m_ErrorProvider,
                this.m_ErrorInfo,
                e,
                this.m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Same commit pattern, for the value stored under the end time key.
        /// </summary>
        private void m_textBoxAutoRMSET_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender,
                this.m_CurrentPSet,
                this.m_WarningProvider,
                this.m_Timer,
                this.m_ChangeProvider,
                this.m_ErrorProvider,
                this.m_ErrorInfo,
                e,
                this.m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on explicit disposal. The base class disposes the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalToNoiseControl));
            this.m_GroupBoxSigMsmt = new System.Windows.Forms.GroupBox();
            this.m_ComboSignalType = new System.Windows.Forms.ComboBox();
            this.m_LabelSigDef = new System.Windows.Forms.Label();
            this.m_GroupBoxNoiseMsmt = new System.Windows.Forms.GroupBox();
            this.m_TextMult = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_ComboNoiseType = new System.Windows.Forms.ComboBox();
            this.m_LabelNoiseDef = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.m_textBoxAutoRmsST = new System.Windows.Forms.TextBox();
            this.m_textBoxStartTime = new System.Windows.Forms.TextBox();
            this.m_textBoxAutoRmsET = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.m_textBoxNRW = new System.Windows.Forms.TextBox();
            this.m_textBoxNoiseRegionWidth = new System.Windows.Forms.TextBox();
            this.m_labelNoiseRegionWidth = new System.Windows.Forms.Label();
            this.m_labelEndTime = new System.Windows.Forms.Label();
            this.m_labelStarttime = new System.Windows.Forms.Label();
            this.m_NoiseRegionBoundary = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_TextMinimumNoiseLength = new System.Windows.Forms.TextBox();
            this.m_TextDesiredNoiseLength = new System.Windows.Forms.TextBox();
            this.m_RdbSpecificNoiseRegion = new System.Windows.Forms.RadioButton();
            this.m_LabelMinimumLength = new System.Windows.Forms.Label();
            this.m_RdbAutomaticNoiseRegion = new System.Windows.Forms.RadioButton();
            this.m_LabelUnit = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_TextNoiseRegions = new System.Windows.Forms.TextBox();
            this.m_LabelDesiredLength = new System.Windows.Forms.Label();
            this.m_CheckBoxRunOnInt = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GroupBoxSigMsmt.SuspendLayout();
            this.m_GroupBoxNoiseMsmt.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GroupBoxSigMsmt
            // 
            this.m_GroupBoxSigMsmt.Controls.Add(this.m_ComboSignalType);
            this.m_GroupBoxSigMsmt.Controls.Add(this.m_LabelSigDef);
            resources.ApplyResources(this.m_GroupBoxSigMsmt, "m_GroupBoxSigMsmt");
            this.m_GroupBoxSigMsmt.Name = "m_GroupBoxSigMsmt";
            this.m_GroupBoxSigMsmt.TabStop = false;
            // 
            // m_ComboSignalType
            // 
            this.m_ComboSignalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSignalType.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSignalType, "m_ComboSignalType");
            this.m_ComboSignalType.Name = "m_ComboSignalType";
            // 
            // m_LabelSigDef
            // 
            resources.ApplyResources(this.m_LabelSigDef, "m_LabelSigDef");
            this.m_LabelSigDef.Name = "m_LabelSigDef";
            // 
            // m_GroupBoxNoiseMsmt
            // 
            this.m_GroupBoxNoiseMsmt.Controls.Add(this.m_TextMult);
            this.m_GroupBoxNoiseMsmt.Controls.Add(this.label1);
            this.m_GroupBoxNoiseMsmt.Controls.Add(this.m_ComboNoiseType);
            this.m_GroupBoxNoiseMsmt.Controls.Add(this.m_LabelNoiseDef);
            this.m_GroupBoxNoiseMsmt.Controls.Add(this.panel2);
            this.m_GroupBoxNoiseMsmt.Controls.Add(this.panel1);
            resources.ApplyResources(this.m_GroupBoxNoiseMsmt, "m_GroupBoxNoiseMsmt");
            this.m_GroupBoxNoiseMsmt.Name = "m_GroupBoxNoiseMsmt";
            this.m_GroupBoxNoiseMsmt.TabStop = false;
            // 
            // m_TextMult
            // 
            resources.ApplyResources(this.m_TextMult, "m_TextMult");
            this.m_TextMult.Name = "m_TextMult";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_ComboNoiseType
            // 
            this.m_ComboNoiseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboNoiseType.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboNoiseType, "m_ComboNoiseType");
            this.m_ComboNoiseType.Name = "m_ComboNoiseType";
            // 
            // m_LabelNoiseDef
            // 
            resources.ApplyResources(this.m_LabelNoiseDef, "m_LabelNoiseDef");
            this.m_LabelNoiseDef.Name = "m_LabelNoiseDef";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.m_textBoxAutoRmsST);
            this.panel2.Controls.Add(this.m_textBoxStartTime);
            this.panel2.Controls.Add(this.m_textBoxAutoRmsET);
            this.panel2.Controls.Add(this.textBox1);
            this.panel2.Controls.Add(this.m_textBoxNRW);
            this.panel2.Controls.Add(this.m_textBoxNoiseRegionWidth);
            this.panel2.Controls.Add(this.m_labelNoiseRegionWidth);
            this.panel2.Controls.Add(this.m_labelEndTime);
            this.panel2.Controls.Add(this.m_labelStarttime);
            this.panel2.Controls.Add(this.m_NoiseRegionBoundary);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // m_textBoxAutoRmsST
            // 
            resources.ApplyResources(this.m_textBoxAutoRmsST, "m_textBoxAutoRmsST");
            this.m_textBoxAutoRmsST.Name = "m_textBoxAutoRmsST";
            // 
            // m_textBoxStartTime
            // 
            resources.ApplyResources(this.m_textBoxStartTime, "m_textBoxStartTime");
            this.m_textBoxStartTime.Name = "m_textBoxStartTime";
            // 
            // m_textBoxAutoRmsET
            // 
            resources.ApplyResources(this.m_textBoxAutoRmsET, "m_textBoxAutoRmsET");
            this.m_textBoxAutoRmsET.Name = "m_textBoxAutoRmsET";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // m_textBoxNRW
            // 
            resources.ApplyResources(this.m_textBoxNRW, "m_textBoxNRW");
            this.m_textBoxNRW.Name = "m_textBoxNRW";
            // 
            // m_textBoxNoiseRegionWidth
            // 
            resources.ApplyResources(this.m_textBoxNoiseRegionWidth, "m_textBoxNoiseRegionWidth");
            this.m_textBoxNoiseRegionWidth.Name = "m_textBoxNoiseRegionWidth";
            // 
            // m_labelNoiseRegionWidth
            // 
            resources.ApplyResources(this.m_labelNoiseRegionWidth, "m_labelNoiseRegionWidth");
            this.m_labelNoiseRegionWidth.Name = "m_labelNoiseRegionWidth";
            // 
            // m_labelEndTime
            // 
            resources.ApplyResources(this.m_labelEndTime, "m_labelEndTime");
            this.m_labelEndTime.Name = "m_labelEndTime";
            // 
            // m_labelStarttime
            // 
            resources.ApplyResources(this.m_labelStarttime, "m_labelStarttime");
            this.m_labelStarttime.Name = "m_labelStarttime";
            // 
            // m_NoiseRegionBoundary
            // 
            resources.ApplyResources(this.m_NoiseRegionBoundary, "m_NoiseRegionBoundary");
            this.m_NoiseRegionBoundary.Name = "m_NoiseRegionBoundary";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.m_TextMinimumNoiseLength);
            this.panel1.Controls.Add(this.m_TextDesiredNoiseLength);
            this.panel1.Controls.Add(this.m_RdbSpecificNoiseRegion);
            this.panel1.Controls.Add(this.m_LabelMinimumLength);
            this.panel1.Controls.Add(this.m_RdbAutomaticNoiseRegion);
            this.panel1.Controls.Add(this.m_LabelUnit);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.m_TextNoiseRegions);
            this.panel1.Controls.Add(this.m_LabelDesiredLength);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_TextMinimumNoiseLength
            // 
            resources.ApplyResources(this.m_TextMinimumNoiseLength, "m_TextMinimumNoiseLength");
            this.m_TextMinimumNoiseLength.Name = "m_TextMinimumNoiseLength";
            // 
            // m_TextDesiredNoiseLength
            // 
            resources.ApplyResources(this.m_TextDesiredNoiseLength, "m_TextDesiredNoiseLength");
            this.m_TextDesiredNoiseLength.Name = "m_TextDesiredNoiseLength";
            // 
            // m_RdbSpecificNoiseRegion
            // 
            resources.ApplyResources(this.m_RdbSpecificNoiseRegion, "m_RdbSpecificNoiseRegion");
            this.m_RdbSpecificNoiseRegion.Name = "m_RdbSpecificNoiseRegion";
            this.m_RdbSpecificNoiseRegion.TabStop = true;
            this.m_RdbSpecificNoiseRegion.UseVisualStyleBackColor = true;
            // 
            // m_LabelMinimumLength
            // 
            resources.ApplyResources(this.m_LabelMinimumLength, "m_LabelMinimumLength");
            this.m_LabelMinimumLength.Name = "m_LabelMinimumLength";
            // 
            // m_RdbAutomaticNoiseRegion
            // 
            resources.ApplyResources(this.m_RdbAutomaticNoiseRegion, "m_RdbAutomaticNoiseRegion");
            this.m_RdbAutomaticNoiseRegion.Name = "m_RdbAutomaticNoiseRegion";
            this.m_RdbAutomaticNoiseRegion.TabStop = true;
            this.m_RdbAutomaticNoiseRegion.UseVisualStyleBackColor = true;
            // 
            // m_LabelUnit
            // 
            resources.ApplyResources(this.m_LabelUnit, "m_LabelUnit");
            this.m_LabelUnit.Name = "m_LabelUnit";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_TextNoiseRegions
            // 
            resources.ApplyResources(this.m_TextNoiseRegions, "m_TextNoiseRegions");
            this.m_TextNoiseRegions.Name = "m_TextNoiseRegions";
            // 
            // m_LabelDesiredLength
            // 
            resources.ApplyResources(this.m_LabelDesiredLength, "m_LabelDesiredLength");
            this.m_LabelDesiredLength.Name = "m_LabelDesiredLength";
            // 
            // m_CheckBoxRunOnInt
            // 
            resources.ApplyResources(this.m_CheckBoxRunOnInt, "m_CheckBoxRunOnInt");
            this.m_CheckBoxRunOnInt.Name = "m_CheckBoxRunOnInt";
            // 
            // SignalToNoiseControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_CheckBoxRunOnInt);
            this.Controls.Add(this.m_GroupBoxNoiseMsmt);
            this.Controls.Add(this.m_GroupBoxSigMsmt);
            resources.ApplyResources(this, "$this");
            this.Name = "SignalToNoiseControl";
            this.Controls.SetChildIndex(this.m_GroupBoxSigMsmt, 0);
            this.Controls.SetChildIndex(this.m_GroupBoxNoiseMsmt, 0);
            this.Controls.SetChildIndex(this.m_CheckBoxRunOnInt, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GroupBoxSigMsmt.ResumeLayout(false);
            this.m_GroupBoxSigMsmt.PerformLayout();
            this.m_GroupBoxNoiseMsmt.ResumeLayout(false);
            this.m_GroupBoxNoiseMsmt.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion        	

		# region private memebers

        /// <summary>
        /// Represents the Signal Measurement GroupBox
        /// </summary>
        private System.Windows.Forms.GroupBox m_GroupBoxSigMsmt;
	    
        /// <summary>
        /// Represents the Signal Definition Label
        /// </summary>
        private System.Windows.Forms.Label m_LabelSigDef;

        /// <summary>
        /// Represents the Signal Definition Combo Box
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboSignalType;

        /// <summary>
        /// Represents Noise Measurement GroupBox
        /// </summary>
        private System.Windows.Forms.GroupBox m_GroupBoxNoiseMsmt;

        /// <summary>
        /// Represents the Noise Definition Label
        /// </summary>
        private System.Windows.Forms.Label m_LabelNoiseDef;

        /// <summary>
        /// Represents the Noise Definition Combo Box
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboNoiseType;

		/// <summary>
		/// Represents the Noise Multiplier Text Box
		/// </summary>
		private System.Windows.Forms.TextBox m_TextMult;

        /// <summary>
        /// Multiplication-sign label beside the multiplier box; its text comes from resources in
        /// the constructor.
        /// </summary>
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// CheckBox: Determines whether signal to noise is computed automatically on integration.
        /// </summary>
        private System.Windows.Forms.CheckBox m_CheckBoxRunOnInt;

        /// <summary>
        /// It holds the parameter keys associated with the controls.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();

        /// <summary>
        /// It holds the controls associated with the parameter keys.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// It holds whether to show error provider icons.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// It holds the tooltip describing the range format.
        /// </summary>
        private string m_RangeFormatTooltip = Properties.Resources.EnterMinMax;

        /// <summary>
        /// Holds the noise-region controls: the mode radio buttons, region text and length boxes.
        /// It is visible for every noise type except ASTM.
        /// </summary>
        private Panel panel1;
        private Label label5;
        private Label label4;
        /// <summary>
        /// Enabled only in automatic mode, together with the desired length box.
        /// </summary>
        private TextBox m_TextMinimumNoiseLength;
        private TextBox m_TextDesiredNoiseLength;
        private RadioButton m_RdbSpecificNoiseRegion;
        private Label m_LabelMinimumLength;
        private RadioButton m_RdbAutomaticNoiseRegion;
        private Label m_LabelUnit;
        private Label label2;
        /// <summary>
        /// Enabled only in specific mode. Its text is parsed by CreateRangeCollection when it loses
        /// focus.
        /// </summary>
        private TextBox m_TextNoiseRegions;
        private Label m_LabelDesiredLength;
        /// <summary>
        /// Holds the start time, end time and region width boxes. It is visible only for the ASTM
        /// noise type.
        /// </summary>
        private Panel panel2;
        private Label label3;
        private Label label6;
        private Label label7;
        /// <summary>
        /// Tagged with the start time key and compared with the original in
        /// CheckForChangesAndSetIcon.
        /// </summary>
        private TextBox m_textBoxAutoRmsST;
        private TextBox m_textBoxStartTime;
        private TextBox m_textBoxAutoRmsET;
        private TextBox textBox1;
        /// <summary>
        /// Tagged with the noise region width key.
        /// </summary>
        private TextBox m_textBoxNRW;
        private TextBox m_textBoxNoiseRegionWidth;
        private Label m_labelNoiseRegionWidth;
        private Label m_labelEndTime;
        private Label m_labelStarttime;
        private Label m_NoiseRegionBoundary;
        /// <summary>
        /// Text shown in the disabled multiplier box for every noise type except the channel RMS
        /// type with a custom multiplier.
        /// </summary>
        private string m_defaultNoiseMultiplier = Properties.Resources.One;  
       

		#endregion
	}
}
