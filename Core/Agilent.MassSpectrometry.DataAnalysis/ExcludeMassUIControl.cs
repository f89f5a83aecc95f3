/*
 * Edits one mass-exclusion parameter set through a radio-button choice, a free-text list of m/z
 * ranges, and a group that picks how single m/z values are widened: constant m/z, constant ppm or
 * asymmetric low/high spans. Assigning ParameterSets binds an original/current pair, and
 * PopulateUIControl copies the current values into the controls while their handlers are detached.
 * Each Validating, Click or SelectedIndexChanged handler writes the edited value back into the
 * current set, re-widens the existing ranges, then calls CheckForChangesAndSetIcon to mark
 * differences from the original and ValidateCurrentParameterSet to mark invalid values. When a
 * value cannot be parsed, the handler restores the previous value and shows a warning icon. It
 * then starts the inherited timer and, in Validating handlers, cancels the focus change. Key
 * presses raise PartialDataChangeEvent asynchronously so listeners learn that an edit is in
 * progress before the value is committed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class ExcludeMassUIControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// The set being edited: every handler writes into it, and it is null until ParameterSets
        /// is assigned, so handlers that can run earlier check it for null first.
        /// </summary>
        PSetExcludeMass m_CurrentParamSet = null;
        /// <summary>
        /// The baseline for change icons and the source of limit strings in warning messages; this
        /// control only reads it after binding and replaces it only in the ParameterSets setter.
        /// </summary>
        PSetExcludeMass m_OriginalParamSet = null;
        TextBox m_TextBoxMassRange;
        RadioButton m_RadioBtnDontExclude;
        RadioButton m_RadioBtnExcludeMasses;
        GroupBox m_GroupSingleMz;
        ComboBox m_ComboSingleWidth;
        Label m_LabelOp;
        ComboBox m_ComboSingleMzExpMode;
        /// <summary>
        /// Becomes true after a key press has fired PartialDataChangeEvent, and goes back to false
        /// when new sets are bound. While it is true, key presses fire the event only when they
        /// also clear an error or warning icon.
        /// </summary>
        private bool m_EventRaised = false;

        /// <summary>
        /// Default tooltip for the mass range box; it comes back whenever that box shows no change
        /// or warning message.
        /// </summary>
        readonly string m_RangeFormatTooltip = Properties.Resources.MSChromControl_EnterRanges;

        Label m_LabelRanges;
        private System.ComponentModel.IContainer components;
        private Label m_LabelPlus;
        private Label m_LabelMinus;
        private TextBox m_TextWidthHigh;
        private TextBox m_TextWidthLow;
        private GroupBox groupBox1;
        /// <summary>
        /// Gates the Start/Finish trace lines written around most public and validation methods;
        /// with tracing off these lines cost only the level check.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ExcludeMassUIControl", "ExcludeMassUIControl debugging");

        // Flag to show error provider icons
        private bool m_ShowErrorProviderIcons = true;


        // Constructor
        public ExcludeMassUIControl()
        {
            // The order matters: InitializeComponent must create the controls before
            // AssociateControlsWithParamters tags them and EnableEventHandlers subscribes to them.
            // m_PSets gets a single slot, which the ParameterSets setter fills with the bound
            // pair.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                InitializeComponent();
                AssociateControlsWithParamters();
                EnableEventHandlers();
                m_Timer.Tick += new EventHandler(m_Timer_Tick);
                m_PSets = new PSetReferences[1];
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #region IParamControl Members

        /// <summary>
        /// Explicit interface member that wraps the inherited DoForcedValidation in trace lines; it
        /// adds no logic of its own.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Returns whatever the inherited AreAllParameterSetsEqual reports, wrapped in trace lines.
        /// </summary>
        public bool AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public void Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The refresh runs only if the inherited reset to defaults reports success. Error
                // state is cleared before validation so that validation can place fresh icons
                // without stale ones left over from the previous values.
                if (SetParameterSetsToDefault())
                {
                    PopulateUIControl(m_CurrentParamSet);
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
        /// Holds the message of the last invalid parameter that CheckValidation examined, so when
        /// several parameters are invalid the last one checked wins.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        public bool IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Delegates to the inherited validity check; this control adds nothing beyond the
                // trace lines.
                return AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public void Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Same refresh sequence as Default, but triggered by the inherited ResetUIControl;
                // nothing on screen changes if that call returns false.
                if (ResetUIControl())
                {
                    PopulateUIControl(m_CurrentParamSet);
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

        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored and the previous binding stays in place.
                if (value != null)
                {
                    PSetExcludeMass origPSet = null;
                    PSetExcludeMass currentPSet = null;

                    // Only the first reference whose original and current sets are both
                    // PSetExcludeMass is bound; later entries are ignored. If no entry matches,
                    // the previous binding and display are left unchanged.
                    foreach (PSetReferences psetReference in value)
                    {
                        origPSet = psetReference.OriginalPSet as PSetExcludeMass;
                        if (origPSet != null)
                        {
                            currentPSet = psetReference.CurrentPSet as PSetExcludeMass;
                            if (currentPSet != null)
                            {
                                m_OriginalParamSet = origPSet;
                                m_CurrentParamSet = currentPSet;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                                // Labels are set first and the controls are populated before the
                                // icon and validation passes run, because those passes read the
                                // Enabled and Visible states that PopulateUIControl sets.
                                DisplayLables();
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                // Clearing the flag lets the first key press after a new binding
                                // notify listeners again.
                                m_EventRaised = false;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When false, CheckForChangesAndSetIcon does nothing and the Validating handlers revert
        /// bad input without showing a warning or holding focus.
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
        /// Fired through EventHelper.FireEventAsynchronously from ThrowPartialDataChangeEvent
        /// rather than invoked directly, so subscribers run outside the key press handler.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Reapplies the localized texts from resources every time a set is bound, overriding
        /// whatever the designer resources put on these controls.
        /// </summary>
        private void DisplayLables()
        {
            m_RadioBtnDontExclude.Text = Properties.Resources.ExcludeMassUIControl_DontExclude;
            m_RadioBtnExcludeMasses.Text = Properties.Resources.ExcludeMassUIControl_ExcludeNewChrom;
            m_LabelRanges.Text = Properties.Resources.ExcludeMassUIControl_MZValues;
            m_GroupSingleMz.Text = Properties.Resources.ExcludeMassUIControl_SingleMZExpChrom;
            
        }

        #endregion

        #region UIControl Private Functions

        /// <summary>
        /// Every subscription here has a matching removal in DisableEventHandlers. Removal works
        /// because delegates to the same instance method compare equal, so calls to the two methods
        /// must stay balanced or handlers will run twice.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_TextBoxMassRange.Validating += new System.ComponentModel.CancelEventHandler(m_TextBoxMassRange_Validating);
            m_TextBoxMassRange.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_RadioBtnDontExclude.Click += new EventHandler(m_RadioBtnDontExclude_Click);
            m_RadioBtnExcludeMasses.Click += new EventHandler(m_RadioBtnExcludeMasses_Click);
            m_GroupSingleMz.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_ComboSingleWidth.SelectedIndexChanged += new System.EventHandler(m_ComboSingleWidth_SelectedIndexChanged);
            m_ComboSingleWidth.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_ComboSingleMzExpMode.SelectedIndexChanged += new System.EventHandler(m_ComboSingleMzExpMode_SelectedIndexChanged);
            m_ComboSingleWidth.Validating += new System.ComponentModel.CancelEventHandler(m_ComboSingleWidth_Validating);
            m_TextWidthLow.Validating += new System.ComponentModel.CancelEventHandler(m_TextWidthLow_Validating);
            m_TextWidthHigh.Validating += new System.ComponentModel.CancelEventHandler(m_TextWidthHigh_Validating);

            m_TextWidthLow.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextWidthHigh.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// Used by PopulateUIControl so that programmatic changes to Text, SelectedItem and Checked
        /// do not fire handlers that would write the half-filled controls back into the set.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_TextBoxMassRange.Validating -= new System.ComponentModel.CancelEventHandler(m_TextBoxMassRange_Validating);
            m_TextBoxMassRange.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_RadioBtnDontExclude.Click -= new EventHandler(m_RadioBtnDontExclude_Click);
            m_RadioBtnExcludeMasses.Click -= new EventHandler(m_RadioBtnExcludeMasses_Click);
            m_GroupSingleMz.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_ComboSingleWidth.SelectedIndexChanged -= new System.EventHandler(m_ComboSingleWidth_SelectedIndexChanged);
            m_ComboSingleWidth.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_ComboSingleMzExpMode.SelectedIndexChanged -= new System.EventHandler(m_ComboSingleMzExpMode_SelectedIndexChanged);
            m_ComboSingleWidth.Validating -= new System.ComponentModel.CancelEventHandler(m_ComboSingleWidth_Validating);
            m_TextWidthLow.Validating -= new System.ComponentModel.CancelEventHandler(m_TextWidthLow_Validating);
            m_TextWidthHigh.Validating -= new System.ComponentModel.CancelEventHandler(m_TextWidthHigh_Validating);
            m_TextWidthLow.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TextWidthHigh.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            
        }

        /// <summary>
        /// Each Tag holds the parameter key that helpers such as AssignDoubleParameter,
        /// CheckForChangedParamAndSetIcon and ThrowPartialDataChangeEvent read from the control.
        /// Both radio buttons share one key. The width combo is not tagged here, because its key
        /// depends on the mode and is set by PopulateUIControl and the mode handler.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            m_TextBoxMassRange.Tag = PSetExcludeMass.KeyExcludeMassRange;
            m_RadioBtnDontExclude.Tag = PSetExcludeMass.KeyExcludeMasses;
            m_RadioBtnExcludeMasses.Tag = PSetExcludeMass.KeyExcludeMasses;
            m_ComboSingleMzExpMode.Tag = PSetExcludeMass.KeySingleMzExpansionMode;
            m_TextWidthLow.Tag = PSetExcludeMass.KeyAsymmetricMzWidthLow;
            m_TextWidthHigh.Tag = PSetExcludeMass.KeyAsymmetricMzWidthHigh;
        }

        /// <summary>
        /// The order of the items fixes the index mapping used by
        /// m_ComboSingleMzExpMode_SelectedIndexChanged: 0 is constant m/z, 1 is constant ppm and 2
        /// is asymmetric. Reordering them requires changing that switch as well.
        /// </summary>
        private void FillSingleMzExpansionModes()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                m_ComboSingleMzExpMode.Items.Clear();
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.constant_mz, true));
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.constant_ppm, true));
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.asymmetric, true));
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
       
        /// <summary>
        /// true shows the plus/minus labels and the two span boxes and hides the width combo and
        /// its label; false does the reverse. Other code depends on these flags: validation checks
        /// the span boxes only while they are visible, and change checking looks at the combo only
        /// while it is visible.
        /// </summary>
        private void ChangeVisible(bool showAsymmetricWidths)
        {
            m_LabelPlus.Visible = showAsymmetricWidths;
            m_LabelMinus.Visible = showAsymmetricWidths;
            m_TextWidthLow.Visible = showAsymmetricWidths;
            m_TextWidthHigh.Visible = showAsymmetricWidths;
            m_ComboSingleWidth.Visible = !showAsymmetricWidths;
            m_LabelOp.Visible = !showAsymmetricWidths;
        }

        /// <summary>
        /// Replaces the presets offered in the width combo. The list depends on the mode, for
        /// example 0.1 to 1.0 for m/z and 10 to 500 for ppm. Asymmetric mode leaves the list empty
        /// because the combo is hidden in that mode. Typed values outside the presets are still
        /// parsed by the width handlers.
        /// </summary>
        private void FillSingleMzWidthValues(PSetExcludeMass paramSet)
        {
            // fill up the width values in the combo box based on the 
            // single m/z expansion mode
            m_ComboSingleWidth.Items.Clear();
            if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.constant_mz)
            {
                m_ComboSingleWidth.Items.AddRange(new object[] { 0.1, 0.2, 0.5, 1.0 });
            }
            else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.constant_ppm)
            {
                m_ComboSingleWidth.Items.AddRange(new object[] { 10, 20, 50, 100, 200, 500 });
            }
        }

        /// <summary>
        /// Copies the set into the controls with handlers detached. A null set leaves the controls
        /// as they were and only re-subscribes the handlers.
        /// </summary>
        private void PopulateUIControl(PSetExcludeMass paramSet)
        {
            DisableEventHandlers();

            if (paramSet != null)
            {
                // update the m_textBoxMassRange value
                m_TextBoxMassRange.Text = paramSet.ExcludeMassRanges.ValueString(0);

                // The mode list must be filled before SelectedItem is assigned, because the
                // selection is matched by its display string; with an empty list no item would be
                // selected.
                FillSingleMzExpansionModes();
                m_ComboSingleMzExpMode.SelectedItem = BaseUtilities.GetEnumString(paramSet.SingleMzExpansionMode, true);

                // show the Defaults Combo
                FillSingleMzWidthValues(paramSet);
                // The combo Tag is switched to the key of the active width, so the later handlers
                // read and write the ppm or the m/z width to match the mode.
                if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.constant_mz)
                {
                    m_ComboSingleWidth.Tag = PSetExcludeMass.KeySingleMzWidth;
                    m_ComboSingleWidth.Text = ((paramSet[PSetExcludeMass.KeySingleMzWidth] as DoubleParameter) as Parameter).ValueString;
                    ChangeVisible(false);
                }
                else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.constant_ppm)
                {
                    m_ComboSingleWidth.Tag = PSetExcludeMass.KeySinglePpmWidth;
                    m_ComboSingleWidth.Text = ((paramSet[PSetExcludeMass.KeySinglePpmWidth] as DoubleParameter) as Parameter).ValueString;
                    ChangeVisible(false);
                }
                // show the assymetric text-boxes
                else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.asymmetric)
                {
                    // In asymmetric mode the two span boxes show the low and high widths; the
                    // combo is left as it was and hidden by ChangeVisible(true).
                    m_TextWidthLow.Text = ((paramSet[PSetExcludeMass.KeyAsymmetricMzWidthLow] as DoubleParameter) as Parameter).ValueString;
                    m_TextWidthHigh.Text = ((paramSet[PSetExcludeMass.KeyAsymmetricMzWidthHigh] as DoubleParameter) as Parameter).ValueString;
                    ChangeVisible(true);
                }   
                
                // The enabled state set here drives later logic: CheckForChangesAndSetIcon skips
                // disabled controls and m_TextBoxMassRange_Validating does nothing while the range
                // box is disabled. When nothing is excluded, all icons on the dependent controls
                // are also cleared.
                if (paramSet.ExcludeMasses == true)
                {
                    m_RadioBtnExcludeMasses.Checked = true;
                    m_TextBoxMassRange.Enabled = true;
                    m_GroupSingleMz.Enabled = true;
                }
                else
                {
                    m_RadioBtnDontExclude.Checked = true;
                    m_TextBoxMassRange.Enabled = false;
                    m_GroupSingleMz.Enabled = false;
                    ClearIcons(m_TextBoxMassRange);
                    ClearIcons(m_ComboSingleMzExpMode);
                    ClearIcons(m_ComboSingleWidth);
                    ClearIcons(m_TextWidthLow);
                    ClearIcons(m_TextWidthHigh);
                }

            }
            EnableEventHandlers();
        }

        /// <summary>
        /// Acts only when the keyed parameter is invalid; a valid parameter leaves that control's
        /// icons as they are. ErrorMessage is updated even when icons are turned off, so it stays
        /// available to callers.
        /// </summary>
        private void CheckValidation(string key, Control control)
        {
            if (!m_CurrentParamSet[key].IsValid)
            {
                m_ErrorInfo = m_CurrentParamSet[key].ValidationMessage;
                ClearIcons(control);
                if (m_ShowErrorProviderIcons)
                {
                    m_ErrorProvider.SetError(control, m_ErrorInfo);
                    UIControlUtilities.SetToolTip(m_ToolTip, control, m_ErrorInfo);
                }
            }
        }

        /// <summary>
        /// If the whole set validates, every error icon is cleared. Otherwise each control is
        /// checked against its own key. The width key is the ppm key only in ppm mode and the m/z
        /// key in the other modes, and the span boxes are checked only while they are visible, that
        /// is, in asymmetric mode.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_CurrentParamSet.Validate())
                    ResetErrorState();
                else
                {
                    CheckValidation(PSetExcludeMass.KeyExcludeMasses, m_RadioBtnDontExclude);
                    CheckValidation(PSetExcludeMass.KeyExcludeMasses, m_RadioBtnExcludeMasses);
                    CheckValidation(PSetExcludeMass.KeySingleMzExpansionMode, m_ComboSingleMzExpMode);
                    CheckValidation(m_CurrentParamSet.SingleMzExpansionMode == SingleMzExpansionMode.constant_ppm ? PSetExcludeMass.KeySinglePpmWidth : PSetExcludeMass.KeySingleMzWidth, m_ComboSingleWidth);
                    CheckValidation(PSetExcludeMass.KeyExcludeMassRange, m_TextBoxMassRange);
                    if (m_TextWidthLow.Visible)
                    {
                        CheckValidation(PSetExcludeMass.KeyAsymmetricMzWidthLow, m_TextWidthLow);
                    }
                    if (m_TextWidthHigh.Visible)
                    {
                        CheckValidation(PSetExcludeMass.KeyAsymmetricMzWidthHigh, m_TextWidthHigh);
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        /// <summary>
        /// Clears the error provider on all seven data controls at once; change and warning icons
        /// are not touched here.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(new Control[] {m_TextBoxMassRange, m_RadioBtnDontExclude, m_RadioBtnExcludeMasses, 
                                                      m_ComboSingleWidth, m_ComboSingleMzExpMode ,m_TextWidthHigh, m_TextWidthLow}, 
                                                m_ErrorProvider);
        }

        /// <summary>
        /// originalValue is the label text of the radio choice in the original set, shown in the
        /// change tooltip. Icons are cleared on both buttons first, so only the button that is now
        /// checked can end up carrying a change icon.
        /// </summary>
        private void CheckRadioBtnChanges()
        {
            string originalValue;
            if(m_OriginalParamSet.ExcludeMasses)
                originalValue = Properties.Resources.ExcludeMassUIControl_ExcludeNewChrom;
            else
                originalValue = Properties.Resources.ExcludeMassUIControl_DontExclude;

            ClearIcons(m_RadioBtnDontExclude);
            ClearIcons(m_RadioBtnExcludeMasses);

            if (m_RadioBtnDontExclude.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RadioBtnDontExclude, 
                                                                                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip); 
            }
            else
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RadioBtnExcludeMasses, 
                                                                                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue, m_ToolTip); 
            }
        }

        private void CheckForChangesAndSetIcon()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // With icons turned off the whole pass is skipped, so no change markers or
                // tooltips are updated.
                if (m_ShowErrorProviderIcons)
                {
                    // Check the exclude mass radio buttons
                    CheckRadioBtnChanges();

                    // check the mass range text box
                    if (m_TextBoxMassRange.Enabled)
                    {
                        UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxMassRange, m_RangeFormatTooltip);

                        // Three outcomes for the range box. If current and original are both
                        // empty, the change icon is cleared. Otherwise, if the collections differ,
                        // a change icon shows the old value. If they are equal, the icon is
                        // cleared. A current empty list against a non-empty original falls through
                        // to the comparison and shows a change.
                        if (UIControlUtilities.CheckForEmptyRanges(m_CurrentParamSet.ExcludeMassRanges) == UIControlUtilities.CheckForEmptyRanges(m_OriginalParamSet.ExcludeMassRanges) &&
                            UIControlUtilities.CheckForEmptyRanges(m_CurrentParamSet.ExcludeMassRanges) == true)
                        {
                            m_ChangeProvider.SetError(m_TextBoxMassRange, string.Empty);
                            UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxMassRange, m_RangeFormatTooltip);
                        }
                        else if (!UIControlUtilities.AreMassRangesEqual(m_CurrentParamSet.ExcludeMassRanges,
                            m_OriginalParamSet.ExcludeMassRanges))
                        {
                            // The original ranges in extended text form go into the change
                            // message. An empty string is replaced with the localized Empty text
                            // so the tooltip never shows a blank old value.
                            string oldValue = m_OriginalParamSet.ExcludeMassRanges.ExtendedValueString(0);
                            if(oldValue == "")
                                oldValue = Properties.Resources.Empty;

                            ClearIcons(m_TextBoxMassRange);
                            m_ChangeProvider.SetError(m_TextBoxMassRange, String.Format(CultureInfo.CurrentCulture, Properties.Resources.ChangeProvider, oldValue));
                            UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxMassRange, 
                                String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ChangeProvider, oldValue));
                        }
                        else
                        {
                            m_ChangeProvider.SetError(m_TextBoxMassRange, string.Empty);
                            UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxMassRange, m_RangeFormatTooltip);
                        }
                    }
                    // The width combo is compared under the key in its Tag, so the Tag must
                    // already match the current mode when this runs. The span boxes are compared
                    // only when the current set is in asymmetric mode.
                    if (m_GroupSingleMz.Enabled)
                    {
                        // single m/z expansion mode
                        string originalValue;
                        originalValue = BaseUtilities.GetEnumString(m_OriginalParamSet.SingleMzExpansionMode, true);
                        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                            m_ComboSingleMzExpMode, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue,m_ToolTip);

                        // Single Mz Width
                        if (m_ComboSingleWidth.Visible)
                        {
                            originalValue = ((m_OriginalParamSet[m_ComboSingleWidth.Tag as string] as DoubleParameter) as Parameter).ExtendedValueString;
                            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboSingleWidth,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue,m_ToolTip);

                        }
                        if (m_CurrentParamSet.SingleMzExpansionMode == SingleMzExpansionMode.asymmetric)
                        {
                            // Assymetric Width values
                            originalValue = ((m_OriginalParamSet[PSetExcludeMass.KeyAsymmetricMzWidthLow] as DoubleParameter) as Parameter).ExtendedValueString;
                            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextWidthLow,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue,m_ToolTip);
                            originalValue = ((m_OriginalParamSet[PSetExcludeMass.KeyAsymmetricMzWidthHigh] as DoubleParameter) as Parameter).ExtendedValueString;
                            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TextWidthHigh,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, originalValue,m_ToolTip);

                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The timer is started by the failure paths after a warning is shown; each tick is passed
        /// to the shared helper along with the timer itself.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(this.m_Timer);
        }

        /// <summary>
        /// Removes the error, change and warning icons and the tooltip from one control through the
        /// shared helper.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Re-widens one range from the current set's widths. The type test is an exact GetType
        /// match, so subclasses of these range types and any other range type are left untouched.
        /// Centre/width ranges take twice the single width: an m/z width of 0.5 gives Width 1.0,
        /// and a ppm width of 20 gives WidthPpm 40. Asymmetric ranges copy the low and high spans
        /// directly.
        /// </summary>
        private void CheckUpdateRange(RangeCollection rangeColl, int rangeIndex)
        {
            if (rangeColl[rangeIndex].GetType() == typeof(CenterWidthRange))
            {
                CenterWidthRange range = rangeColl[rangeIndex] as CenterWidthRange;
                range.Width = m_CurrentParamSet.SingleMzWidth * 2;
            }
            else if (rangeColl[rangeIndex].GetType() == typeof(CenterWidthPpmRange))
            {
                CenterWidthPpmRange range = rangeColl[rangeIndex] as CenterWidthPpmRange;
                range.WidthPpm = m_CurrentParamSet.SinglePpmWidth * 2;
            }
            else if (rangeColl[rangeIndex].GetType() == typeof(AsymmetricRange))
            {
                AsymmetricRange range = rangeColl[rangeIndex] as AsymmetricRange;
                range.LowSpan = m_CurrentParamSet.AsymmetricMzWidthLow;
                range.HighSpan = m_CurrentParamSet.AsymmetricMzWidthHigh;
            }
        }

        /// <summary>
        /// Maps the selected index to a mode using the order set by FillSingleMzExpansionModes. It
        /// refills the presets, retags the combo, shows the stored width for the new key and
        /// switches the visible inputs. An index of -1 matches no case, but the remaining steps
        /// still run.
        /// </summary>
        private void m_ComboSingleMzExpMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = m_ComboSingleMzExpMode.SelectedIndex;
            switch (i)
            {
                case 0:
                    m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.constant_mz;
                    FillSingleMzWidthValues(m_CurrentParamSet);
                    m_ComboSingleWidth.Tag = PSetExcludeMass.KeySingleMzWidth;
                    m_ComboSingleWidth.Text = ((m_CurrentParamSet[PSetExcludeMass.KeySingleMzWidth] as DoubleParameter) as Parameter).ValueString;
                    ChangeVisible(false);
                    break;
                case 1:
                    m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.constant_ppm;
                    FillSingleMzWidthValues(m_CurrentParamSet);
                    m_ComboSingleWidth.Tag = PSetExcludeMass.KeySinglePpmWidth;
                    m_ComboSingleWidth.Text = ((m_CurrentParamSet[PSetExcludeMass.KeySinglePpmWidth] as DoubleParameter) as Parameter).ValueString;
                    ChangeVisible(false);
                    break;
                case 2:
                    m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.asymmetric;
                    m_TextWidthLow.Text = ((m_CurrentParamSet[PSetExcludeMass.KeyAsymmetricMzWidthLow] as DoubleParameter) as Parameter).ValueString;
                    m_TextWidthHigh.Text = ((m_CurrentParamSet[PSetExcludeMass.KeyAsymmetricMzWidthHigh] as DoubleParameter) as Parameter).ValueString;
                    ChangeVisible(true);
                    break;
            }
            // Passes both widths and both spans so the helper can rebuild the existing ranges for
            // the new mode. Icons and validation are refreshed only afterwards, so they see the
            // converted ranges.
            UIControlUtilities.UpdateMassesOnExpansionModeChange(m_CurrentParamSet.ExcludeMassRanges, m_CurrentParamSet.SingleMzExpansionMode, m_CurrentParamSet.SingleMzWidth

                                 , m_CurrentParamSet.SinglePpmWidth, m_CurrentParamSet.AsymmetricMzWidthHigh, m_CurrentParamSet.AsymmetricMzWidthLow);
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// The raw text, the old number and the old value string are captured before parsing so
        /// that any failure can roll back both the parameter and the box.
        /// </summary>
        private void m_TextWidthHigh_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string textBoxText = m_TextWidthHigh.Text;
            double numVal = m_CurrentParamSet.AsymmetricMzWidthHigh;
            string originalValue = (m_CurrentParamSet[PSetExcludeMass.KeyAsymmetricMzWidthHigh] as DoubleParameter).ValueString;

            try
            {
                // AssignDoubleParameter parses the box text into the parameter named by the box's
                // Tag. The ranges are then re-widened right away, so asymmetric ranges pick up the
                // new high span.
                UIControlUtilities.AssignDoubleParameter(m_CurrentParamSet, m_TextWidthHigh);
                // Update the current massranges
                UpdateCenterWidthMassRanges();

                // When the text equals the stored value string, the inherited HandleWarnings
                // decides what happens. If it returns false, focus stays in the box and the icon
                // refresh is skipped.
                if (m_ShowErrorProviderIcons && textBoxText == originalValue && 
                    !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TextWidthHigh))
                {
                    e.Cancel = true;
                    return;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                return;
            }
            catch (FormatException)
            {   // Implements Requirement - Warn possible errors that can occur during typing.
                // On a parse failure the old number is written back and the ranges are re-widened
                // again, so they match the restored span and not any value that was partly
                // applied.
                m_CurrentParamSet.AsymmetricMzWidthHigh = numVal;
                UpdateCenterWidthMassRanges();
                m_TextWidthHigh.Text = originalValue;

                if (m_ShowErrorProviderIcons)
                {
                    // The allowed range comes from the original set's LimitString. Blank input
                    // gets the "field can't be blank" message instead of the not-valid message.
                    string limit = (m_OriginalParamSet[PSetExcludeMass.KeyAsymmetricMzWidthHigh] as Parameter).LimitString(true);
                    string errorText = String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ChargeStateAssignment_ValMustBe, limit);
                    
                    string errorMsg;
                    if (textBoxText.Equals(string.Empty))
                        errorMsg = Properties.Resources.ExcludeMassUIControl_FieldCantBlank;
                    else
                        errorMsg = String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, errorText);

                    ClearIcons(m_TextWidthHigh);
                    m_WarningProvider.SetError(m_TextWidthHigh, errorMsg);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthHigh, errorMsg);
                    // The warning stays visible while the timer runs. Setting e.Cancel keeps focus
                    // in the box, but only when icons are on; with icons off the bad value is
                    // reverted silently.
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
                return;
            }
            catch (SystemException se)
            {   // Implements Requirement - Warn possible errors that can occur during typing.
                // FormatException derives from SystemException, so it must be caught first. This
                // broader catch covers other failures such as OverflowException and shows their
                // own message instead of the limit text.
                m_CurrentParamSet.AsymmetricMzWidthHigh = numVal;
                UpdateCenterWidthMassRanges();
                m_TextWidthHigh.Text = originalValue;
                if (m_ShowErrorProviderIcons)
                {
                    ClearIcons(m_TextWidthHigh);
                    m_WarningProvider.SetError(m_TextWidthHigh,
                        String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthHigh,
                        String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
                return;
            }
        }

        /// <summary>
        /// Same flow as the high-span handler, but for the low span: capture the old values,
        /// assign, re-widen, then refresh icons or roll back with a warning.
        /// </summary>
        private void m_TextWidthLow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string textBoxText = m_TextWidthLow.Text;
            double numVal = m_CurrentParamSet.AsymmetricMzWidthLow;
            string originalValue = (m_CurrentParamSet[PSetExcludeMass.KeyAsymmetricMzWidthLow] as DoubleParameter).ValueString;
            
            try
            {
                // The parameter key is taken from m_TextWidthLow.Tag, which
                // AssociateControlsWithParamters set to the low-span key.
                UIControlUtilities.AssignDoubleParameter(m_CurrentParamSet, m_TextWidthLow);
                // Update the current massranges
                UpdateCenterWidthMassRanges();
                if (m_ShowErrorProviderIcons && textBoxText == originalValue && 
                    !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TextWidthLow))
                {
                    e.Cancel = true;
                    return;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                return;
            }
            catch (FormatException)
            {   // Implements Requirement - Warn possible errors that can occur during typing.
                // Restores the previous low span and re-widens the ranges before the box text is
                // reset, so the set and the display agree again.
                m_CurrentParamSet.AsymmetricMzWidthLow = numVal;
                UpdateCenterWidthMassRanges();
                m_TextWidthLow.Text = originalValue;

                if (m_ShowErrorProviderIcons)
                {
                    string limit = (m_OriginalParamSet[PSetExcludeMass.KeyAsymmetricMzWidthLow] as Parameter).LimitString(true);
                    string errorText = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_ValMustBe, limit);

                    string errorMsg;
                    if (textBoxText.Equals(string.Empty))
                        errorMsg = Properties.Resources.ExcludeMassUIControl_FieldCantBlank;
                    else
                        errorMsg = String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, errorText);

                    ClearIcons(m_TextWidthLow);
                    m_WarningProvider.SetError(m_TextWidthLow, errorMsg);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthLow, errorMsg);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
                return;
            }
            catch (SystemException se)
            {   // Implements Requirement - Warn possible errors that can occur during typing.
                // Same rollback for non-format failures. The warning text embeds the exception
                // message, and the box is reset to the previous value string.
                m_CurrentParamSet.AsymmetricMzWidthLow = numVal;
                UpdateCenterWidthMassRanges();
                m_TextWidthLow.Text = originalValue;
                if (m_ShowErrorProviderIcons)
                {
                    ClearIcons(m_TextWidthLow);
                    m_WarningProvider.SetError(m_TextWidthLow,
                        String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthLow,
                        String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
                // clear incorrect entry and replace it with the original text.
                m_TextWidthLow.Text = originalValue;
                return;
            }
        }

        /// <summary>
        /// The parameter is looked up through the combo's Tag, so this writes either the m/z width
        /// or the ppm width depending on the current mode. The old value is captured for rollback.
        /// </summary>
        private void m_ComboSingleWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string textBoxText = m_ComboSingleWidth.Text;
            DoubleParameter param = m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as DoubleParameter;
            double numVal = param.Value;
            string originalValue = (param as Parameter).ValueString;

            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Parsed with the current UI culture, so the decimal separator follows that
                // culture. An empty string raises FormatException and lands in the blank-value
                // branch below.
                double d = Convert.ToDouble(m_ComboSingleWidth.Text, CultureInfo.CurrentUICulture);
                param.Value = d;

                // Update the current massranges
                UpdateCenterWidthMassRanges();
                // After assignment the comparison text is the parameter's own ValueString and not
                // the typed text. Input that ValueString formats the same way as the stored value
                // therefore counts as unchanged and goes to the warning check.
                textBoxText = param.ValueString;
                if (m_ShowErrorProviderIcons && textBoxText == originalValue &&
                    !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_ComboSingleWidth))
                {
                    e.Cancel = true;
                    return;
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                return;
            }
            catch (FormatException)
            {
                // Implements Requirement - Warn possible errors that can occur during typing.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");
                (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = numVal;
                // Rolls back through IDoubleParameter and re-widens the ranges so that
                // centre/width ranges match the restored width before the message is built.
                UpdateCenterWidthMassRanges();
                m_ComboSingleWidth.Text = originalValue;
                ClearIcons(m_ComboSingleWidth);
                string limit = (m_OriginalParamSet[m_ComboSingleWidth.Tag as string] as Parameter).LimitString(true);

                string errorText = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_ValMustBe, limit);

                if (m_ShowErrorProviderIcons)
                {
                    // An empty entry is shown as the localized Empty text inside the not-valid
                    // message, so the warning never quotes a blank value.
                    if (string.IsNullOrEmpty(textBoxText))
                        textBoxText = Properties.Resources.Empty;
                    m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, errorText));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, errorText));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }

                return;
            }
            catch (SystemException se)
            {
                // Implements Requirement - Warn possible errors that can occur during typing.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = numVal;
                // Same rollback as the format case. Icons are cleared even when icon display is
                // off; only setting the warning and holding focus depend on the flag.
                UpdateCenterWidthMassRanges();
                
                m_ComboSingleWidth.Text = originalValue;
                ClearIcons(m_ComboSingleWidth);
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth,
                        string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }

                return;
            }
        }
        
        /// <summary>
        /// The null check covers clicks that arrive before any set is bound. The inputs are enabled
        /// before the refresh because CheckForChangesAndSetIcon skips disabled controls.
        /// </summary>
        private void m_RadioBtnExcludeMasses_Click(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                m_CurrentParamSet.ExcludeMasses = true;
                m_TextBoxMassRange.Enabled = true;
                m_GroupSingleMz.Enabled = true;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Icons on the dependent controls are cleared after the validation pass, so even if the
        /// set is invalid, no errors remain on the controls that have just been disabled.
        /// </summary>
        private void m_RadioBtnDontExclude_Click(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                m_CurrentParamSet.ExcludeMasses = false;
                m_TextBoxMassRange.Enabled = false;
                m_GroupSingleMz.Enabled = false;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                ClearIcons(m_TextBoxMassRange);
                ClearIcons(m_ComboSingleMzExpMode);
                ClearIcons(m_ComboSingleWidth);
                ClearIcons(m_TextWidthHigh);
                ClearIcons(m_TextWidthLow);
            }
        }

        /// <summary>
        /// Re-widens every range in the current collection in place with CheckUpdateRange, then
        /// writes the same collection back through the ExcludeMassRanges property.
        /// </summary>
        private void UpdateCenterWidthMassRanges()
        {
            RangeCollection rangeColl = m_CurrentParamSet.ExcludeMassRanges;
            for (int i = 0; i < rangeColl.Count; ++i)
            {
                CheckUpdateRange(rangeColl, i);
            }
            m_CurrentParamSet.ExcludeMassRanges = rangeColl;
        }

        /// <summary>
        /// Runs only while the box is enabled; with exclusion turned off, whatever text is typed is
        /// neither parsed nor stored.
        /// </summary>
        private void m_TextBoxMassRange_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_TextBoxMassRange.Enabled)
            {
                // The text is trimmed before parsing and comparison. The old collection and its
                // string are kept so that a failure can restore both.
                string textBoxText = m_TextBoxMassRange.Text.Trim();
                RangeCollection range = m_CurrentParamSet.ExcludeMassRanges;
                string oldValue = m_CurrentParamSet.ExcludeMassRanges.ValueString(0);

                try
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                    // Do validation 
                    RangeCollection rangeColl = null;
                    if (m_CurrentParamSet.SingleMzExpansionMode == SingleMzExpansionMode.constant_mz)
                    {
                        // The centre/width modes pass twice the single width, matching
                        // CheckUpdateRange. For example, an m/z width of 0.25 gives 0.5 here.
                        // Asymmetric mode passes 0 and relies on the low/high spans instead.
                        rangeColl = UIControlUtilities.CreateRangeCollection(textBoxText, m_CurrentParamSet.SingleMzWidth * 2, 
                            m_CurrentParamSet.AsymmetricMzWidthLow, m_CurrentParamSet.AsymmetricMzWidthHigh, 
                            SingleMzExpansionMode.constant_mz);
                    }
                    else if (m_CurrentParamSet.SingleMzExpansionMode == SingleMzExpansionMode.constant_ppm)
                    {
                        rangeColl = UIControlUtilities.CreateRangeCollection(textBoxText, m_CurrentParamSet.SinglePpmWidth * 2, 
                            m_CurrentParamSet.AsymmetricMzWidthLow, m_CurrentParamSet.AsymmetricMzWidthHigh, 
                            SingleMzExpansionMode.constant_ppm);
                    }
                    else if (m_CurrentParamSet.SingleMzExpansionMode == SingleMzExpansionMode.asymmetric)
                    {
                        rangeColl = UIControlUtilities.CreateRangeCollection(textBoxText, 0, 
                            m_CurrentParamSet.AsymmetricMzWidthLow, m_CurrentParamSet.AsymmetricMzWidthHigh,
                            SingleMzExpansionMode.asymmetric);
                    }
                    // The new collection takes its unit, value type and precision from the
                    // collection it replaces, so its text formatting stays consistent with the old
                    // one.
                    rangeColl.InitializeUnitsAndPrecision(m_CurrentParamSet.ExcludeMassRanges.DataUnit, m_CurrentParamSet.ExcludeMassRanges.DataValueType,
                                                         m_CurrentParamSet.ExcludeMassRanges.PrecisionType, m_CurrentParamSet.ExcludeMassRanges.PrecisionDigits);
                    m_CurrentParamSet.ExcludeMassRanges = rangeColl;
                    // When the parsed collection counts as empty, the box is blanked so that
                    // leftover text does not suggest ranges that were not stored.
                    if (UIControlUtilities.CheckForEmptyRanges(m_CurrentParamSet.ExcludeMassRanges))
                        m_TextBoxMassRange.Text = string.Empty;

                    // Same rule as the width boxes: if the text is unchanged and HandleWarnings
                    // returns false, focus stays in the box and the icon refresh is skipped.
                    if (m_ShowErrorProviderIcons && textBoxText == oldValue && 
                        !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TextBoxMassRange))
                    {
                        e.Cancel = true;
                        return;
                    }
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    return;
                }
                catch (FormatException)
                {   // Implements Requirement - Warn possible errors that can occur during typing.
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");
                    // The previous collection is restored first. The warning quotes the box's
                    // current, untrimmed text, which still holds the bad input because the text is
                    // reset only at the end.
                    m_CurrentParamSet.ExcludeMassRanges = range;
                    string errMsg = String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_ValMustBe, (m_OriginalParamSet[ PSetExcludeMass.KeyExcludeMassRange] as Parameter).LimitString(true));
                    UIControlUtilities.ClearIcons(m_TextBoxMassRange, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    if (m_ShowErrorProviderIcons)
                    {
                        m_WarningProvider.SetError(m_TextBoxMassRange, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, m_TextBoxMassRange.Text, errMsg));
                        UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxMassRange,
                            String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, m_TextBoxMassRange.Text, errMsg));
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        e.Cancel = true;
                    }
                    m_TextBoxMassRange.Text = oldValue;
                    return;
                }
                catch (SystemException se)
                {   // Implements Requirement - Warn possible errors that can occur during typing.
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, se.Message);
                    // For other failures the collection and the text are restored before the
                    // warning is built, so the message quotes the trimmed input captured at the
                    // start.
                    m_CurrentParamSet.ExcludeMassRanges = range;
                    m_TextBoxMassRange.Text = oldValue;

                    // Clear Icons and WarningProviders
                    ClearIcons(m_TextBoxMassRange);
                    if (m_ShowErrorProviderIcons)
                    {
                        m_WarningProvider.SetError(m_TextBoxMassRange, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                        UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxMassRange,
                            String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        e.Cancel = true;
                    }
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Shared KeyPress handler. If the control shows an error or warning, those icons are
        /// cleared and the event fires on every such key press. The range box also gets its format
        /// tooltip back. Otherwise the event fires only once per binding, controlled by
        /// m_EventRaised.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control c = sender as Control;

            if (m_ErrorProvider.GetError(c) != string.Empty || m_WarningProvider.GetError(c) != string.Empty)
            {
                ClearIcons(c);
                if (c.Tag as string == PSetExcludeMass.KeyExcludeMassRange)
                    UIControlUtilities.SetToolTip(m_ToolTip, c, m_RangeFormatTooltip);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] {this, EventArgs.Empty});
            }
            else if (m_EventRaised == false)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new Object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }


        /// <summary>
        /// Applies a width picked from the preset list. Like the Validating handler, it writes
        /// through the combo's Tag key, but it has no CancelEventArgs, so failures revert and warn
        /// without holding focus.
        /// </summary>
        private void m_ComboSingleWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                string textBoxText = m_ComboSingleWidth.Text;
                double numVal = (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value;
                string originalValue = (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter as IParameter).ValueString;

                try
                {
                    (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = Convert.ToDouble(m_ComboSingleWidth.Text, CultureInfo.CurrentUICulture);

                    // Update the current massranges
                    UpdateCenterWidthMassRanges();
                    // The comparison is numeric, so for example picking 0.5 when the stored text
                    // is "0.50" counts as unchanged and goes to the HandleWarnings check instead
                    // of a full refresh.
                    if (m_ShowErrorProviderIcons && Convert.ToDouble(textBoxText, CultureInfo.CurrentUICulture) == Convert.ToDouble(originalValue, CultureInfo.CurrentUICulture) && 
                        !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_ComboSingleWidth))
                    {
                        return;
                    }
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();

                    return;
                }
                catch (FormatException)
                {   // Implements Requirement - Warn possible errors that can occur during typing.
                    (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = numVal;
                    // Restores the previous width and re-widens the ranges before the combo text
                    // is reset. A blank selection text is shown as the localized Empty text in the
                    // warning.
                    UpdateCenterWidthMassRanges();
                    m_ComboSingleWidth.Text = originalValue;
                    ClearIcons(m_ComboSingleWidth);

                    string exMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_ValMustBe, (m_OriginalParamSet[m_ComboSingleWidth.Tag as string] as Parameter).LimitString(true));
                    if (m_ShowErrorProviderIcons)
                    {
                        if(string.IsNullOrEmpty(textBoxText))
                            textBoxText = Properties.Resources.Empty;
                        m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, exMessage));
                        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth,
                            string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, exMessage));
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                    }

                    return;
                }
                catch (SystemException se)
                {   // Implements Requirement - Warn possible errors that can occur during typing.
                    (m_CurrentParamSet[m_ComboSingleWidth.Tag as string] as IDoubleParameter).Value = numVal;
                    // Rollback for non-format failures, with the exception message embedded in the
                    // warning. No focus is held, because selection changes cannot be cancelled.
                    UpdateCenterWidthMassRanges();
                    m_ComboSingleWidth.Text = originalValue;
                    ClearIcons(m_ComboSingleWidth);

                    if (m_ShowErrorProviderIcons)
                    {
                        m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth,
                            string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, textBoxText, se.Message));
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Forwards mouse-down on the single m/z group box to this control's own MouseDown
        /// handling. The event coordinates stay relative to the group box.
        /// </summary>
        private void OnMouseDownOnGroupBox(Object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        } 

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: the components container is disposed only when called
            // from Dispose() and not from a finalizer, then the base class finishes.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Control properties come from the localized resources, and the
        /// three inherited icon providers are wrapped in BeginInit/EndInit. The SetChildIndex calls
        /// fix the z-order of the two group boxes. The numeric Tag strings set here are replaced at
        /// run time by AssociateControlsWithParamters or PopulateUIControl.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExcludeMassUIControl));
            this.m_TextBoxMassRange = new System.Windows.Forms.TextBox();
            this.m_RadioBtnDontExclude = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnExcludeMasses = new System.Windows.Forms.RadioButton();
            this.m_GroupSingleMz = new System.Windows.Forms.GroupBox();
            this.m_LabelPlus = new System.Windows.Forms.Label();
            this.m_LabelMinus = new System.Windows.Forms.Label();
            this.m_TextWidthHigh = new System.Windows.Forms.TextBox();
            this.m_TextWidthLow = new System.Windows.Forms.TextBox();
            this.m_ComboSingleWidth = new System.Windows.Forms.ComboBox();
            this.m_LabelOp = new System.Windows.Forms.Label();
            this.m_ComboSingleMzExpMode = new System.Windows.Forms.ComboBox();
            this.m_LabelRanges = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GroupSingleMz.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_TextBoxMassRange
            // 
            resources.ApplyResources(this.m_TextBoxMassRange, "m_TextBoxMassRange");
            this.m_TextBoxMassRange.Name = "m_TextBoxMassRange";
            // 
            // m_RadioBtnDontExclude
            // 
            resources.ApplyResources(this.m_RadioBtnDontExclude, "m_RadioBtnDontExclude");
            this.m_RadioBtnDontExclude.Name = "m_RadioBtnDontExclude";
            // 
            // m_RadioBtnExcludeMasses
            // 
            resources.ApplyResources(this.m_RadioBtnExcludeMasses, "m_RadioBtnExcludeMasses");
            this.m_RadioBtnExcludeMasses.Name = "m_RadioBtnExcludeMasses";
            // 
            // m_GroupSingleMz
            // 
            this.m_GroupSingleMz.Controls.Add(this.m_LabelPlus);
            this.m_GroupSingleMz.Controls.Add(this.m_LabelMinus);
            this.m_GroupSingleMz.Controls.Add(this.m_TextWidthHigh);
            this.m_GroupSingleMz.Controls.Add(this.m_TextWidthLow);
            this.m_GroupSingleMz.Controls.Add(this.m_ComboSingleWidth);
            this.m_GroupSingleMz.Controls.Add(this.m_LabelOp);
            this.m_GroupSingleMz.Controls.Add(this.m_ComboSingleMzExpMode);
            resources.ApplyResources(this.m_GroupSingleMz, "m_GroupSingleMz");
            this.m_GroupSingleMz.Name = "m_GroupSingleMz";
            this.m_GroupSingleMz.TabStop = false;
            // 
            // m_LabelPlus
            // 
            resources.ApplyResources(this.m_LabelPlus, "m_LabelPlus");
            this.m_LabelPlus.Name = "m_LabelPlus";
            // 
            // m_LabelMinus
            // 
            resources.ApplyResources(this.m_LabelMinus, "m_LabelMinus");
            this.m_LabelMinus.Name = "m_LabelMinus";
            // 
            // m_TextWidthHigh
            // 
            this.m_TextWidthHigh.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthHigh, "m_TextWidthHigh");
            this.m_TextWidthHigh.Name = "m_TextWidthHigh";
            // 
            // m_TextWidthLow
            // 
            this.m_TextWidthLow.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthLow, "m_TextWidthLow");
            this.m_TextWidthLow.Name = "m_TextWidthLow";
            // 
            // m_ComboSingleWidth
            // 
            this.m_ComboSingleWidth.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleWidth, "m_ComboSingleWidth");
            this.m_ComboSingleWidth.Name = "m_ComboSingleWidth";
            this.m_ComboSingleWidth.Tag = "4";
            // 
            // m_LabelOp
            // 
            resources.ApplyResources(this.m_LabelOp, "m_LabelOp");
            this.m_LabelOp.Name = "m_LabelOp";
            // 
            // m_ComboSingleMzExpMode
            // 
            this.m_ComboSingleMzExpMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSingleMzExpMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleMzExpMode, "m_ComboSingleMzExpMode");
            this.m_ComboSingleMzExpMode.Name = "m_ComboSingleMzExpMode";
            this.m_ComboSingleMzExpMode.Tag = "3";
            // 
            // m_LabelRanges
            // 
            resources.ApplyResources(this.m_LabelRanges, "m_LabelRanges");
            this.m_LabelRanges.Name = "m_LabelRanges";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_LabelRanges);
            this.groupBox1.Controls.Add(this.m_RadioBtnExcludeMasses);
            this.groupBox1.Controls.Add(this.m_RadioBtnDontExclude);
            this.groupBox1.Controls.Add(this.m_TextBoxMassRange);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ExcludeMassUIControl
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_GroupSingleMz);
            resources.ApplyResources(this, "$this");
            this.Name = "ExcludeMassUIControl";
            this.Controls.SetChildIndex(this.m_GroupSingleMz, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GroupSingleMz.ResumeLayout(false);
            this.m_GroupSingleMz.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    } // end of class ExcludeMassUIControl
} // end of namespace Agilent.MassSpectrometry.DataAnalysis
