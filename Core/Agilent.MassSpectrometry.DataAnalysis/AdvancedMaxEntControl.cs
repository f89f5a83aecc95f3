/*
 * Binds a WinForms panel of advanced deconvolution settings to two parameter sets: a
 * PSetDeconvolution and a PSetPModChromPeakFilter. Callers hand in original and current copies
 * through ParameterSets. The setter stores them, labels the controls and fills them through
 * PopulateUIControl, then marks changed values with CheckForChangesAndSetIcon and checks errors
 * with ValidateCurrentParameterSet. Each control's Tag holds its parameter key. Validating
 * handlers write edited text into the current set and then repeat the change and error checks.
 * Keystrokes raise PartialDataChangeEvent so the host knows an edit has started. VRefreshUI and
 * PopulateUIControl enable or disable fields by algorithm, width type and peak-width option.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class AdvancedMaxEntControl : BaseUIParamControl, IParamControl
    {
        #region Constructor

        /// <summary>
        /// Order matters: InitializeComponent must create the controls before their Tags are set
        /// and their handlers are attached.
        /// </summary>
        public AdvancedMaxEntControl()
        {
            InitializeComponent();
            // Fills the Tags and the key and control lists that the validation and change-icon
            // helpers later read.
            AssociateControlsWithParamters();
            EnableEventHandlers();
            // Two slots, filled by the ParameterSets setter: index 0 holds the deconvolution pair
            // and index 1 holds the peak-filter pair.
            m_PSets = new PSetReferences[2];

            // Group boxes take their own mouse-downs, so these handlers pass those clicks on to
            // the control itself.
            groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            groupBox2.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxPeakModelling.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        #endregion

        #region Interface IParamControl Implementation
        
        /// <summary>
        /// Delegates to the shared comparison; the trace line only records entry when info tracing
        /// is on.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return (this.AreAllParameterSetsEqual());
        }

        /// <summary>
        /// This control edits two parameter sets at once, so single-set access is refused; callers
        /// must go through ParameterSets.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Runs only when the base resets the sets to defaults and reports success. The fields are
        /// refilled first, so the change icons, the cleared errors and the fresh validation all see
        /// the default values.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Text built up by the validation helpers through the ref m_ErrorInfo argument in
        /// ValidateCurrentParameterSet and passed to AssignValueToParameter.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Passes straight to the base's forced validation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();

        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return (this.AreCurrentSetsValid());
        }

        /// <summary>
        /// Refused for the same reason as CurrentParameterSet: the two sets are exposed only as
        /// PSetReferences through ParameterSets.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the two-slot array built in the constructor, not the array passed to the setter.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }

            // A null value is ignored. Otherwise each entry is tested against both set types. A
            // pair is taken only when its original and current sets are both of the same type, and
            // a later matching entry replaces an earlier one. For example, [deconvolution pair,
            // filter pair] fills slots 0 and 1. DisplayLabels then reads m_CurrentParamSet, so the
            // array must have supplied a deconvolution pair.
            set
            {
                if (value != null)
                {
                    PSetPModChromPeakFilter tempOrPSet = null;
                    PSetPModChromPeakFilter tempCurPSet = null;                    
                    PSetDeconvolution tempOrigPSet = null;
                    PSetDeconvolution tempCurrtPSet = null;

                    // One entry can match at most one of the two types, since the two casts are to
                    // different classes.
                    foreach (PSetReferences parameterSet in value)
                    {
                        tempOrigPSet = parameterSet.OriginalPSet as PSetDeconvolution;

                        if (tempOrigPSet != null)
                        {
                            tempCurrtPSet = parameterSet.CurrentPSet as PSetDeconvolution;
                            if (tempCurrtPSet != null)
                            {
                                m_OriginalParamSet = tempOrigPSet;
                                m_CurrentParamSet = tempCurrtPSet;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                            }
                        }
                        tempOrPSet = parameterSet.OriginalPSet as PSetPModChromPeakFilter;

                        if (tempOrPSet != null)
                        {
                            tempCurPSet = parameterSet.CurrentPSet as PSetPModChromPeakFilter;
                            if (tempCurPSet != null)
                            {
                                m_OriginalPSetPModChromPeakFilter = tempOrPSet;
                                m_CurrentPSetPModChromPeakFilter = tempCurPSet;
                                m_PSets[1].OriginalPSet = m_OriginalPSetPModChromPeakFilter;
                                m_PSets[1].CurrentPSet = m_CurrentPSetPModChromPeakFilter;
                            }
                        }                        
                    }

                    // Labels come first, then values, then change icons, then validation. The icon
                    // and validation helpers compare what the controls show.
                    DisplayLabels();
                    PopulateUIControl(m_CurrentParamSet);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Clears the once-per-load flag so the next keystroke raises
                    // PartialDataChangeEvent again.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Raised asynchronously from keystrokes in the text boxes; see
        /// ThrowPartialDataChangeEvent.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Same sequence as Default, but it is guarded by the base's ResetUIControl, which must
        /// return true for the controls to be refilled.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Only stores the flag here; the providers are driven by the UIControlUtilities calls
        /// whatever its value.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get
            {
                return (m_ShowErrorProviderIcons);
            }
            set
            {
                m_ShowErrorProviderIcons = value;
            }
        }

        #endregion

        #region Protected Overridden Methods

        /// <summary>
        /// Reapplies the enable rules from the current sets before the base refresh runs.
        /// </summary>
        protected override void VRefreshUI()
        {
            EnableSingletWidth(m_CurrentParamSet);
            EnablePeakModelingFields(m_CurrentParamSet);
            
            // The uncertainty multiplier is editable only for PeakModeling with an Absolute
            // peak-width option. With PeakModeling and any other width option, or with any other
            // algorithm, it is disabled.
            if(m_CurrentParamSet.DeconvolutionAlgorithm != DeconvolutionAlgorithmType.PeakModeling ||
               m_CurrentPSetPModChromPeakFilter.PModPeakWidthOption != PeakWidthOption.Absolute)
            {
                m_lblUncertaintyMultiplier.Enabled = false;
                m_txtBoxUncertaintyMultiplier.Enabled = false;
            }
            else
            {
                m_lblUncertaintyMultiplier.Enabled = true;
                m_txtBoxUncertaintyMultiplier.Enabled = true;
            }
            base.VRefreshUI();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each control's Tag names the parameter it edits. UIControlUtilities reads the Tag to
        /// find the value, and CheckForChangesAndSetIcon uses it to look up the filter set.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            m_ComboBoxSingletWidth.Tag = PSetDeconvolution.KeyWidthType;
            // Both radio buttons edit one boolean: Peak Width checked means SingletIsWidth is
            // true, and Resolution checked means false.
            m_RadioBtnPeakWidth.Tag = PSetDeconvolution.KeySingletIsWidth;
            m_RadioBtnResolution.Tag = PSetDeconvolution.KeySingletIsWidth;
            m_TxtBoxNoOfIterations.Tag = PSetDeconvolution.KeyNumberOfIterations;
            m_TxtBoxPeakWidth.Tag = PSetDeconvolution.KeySingletWidth;
            m_TxtBoxResolution.Tag = PSetDeconvolution.KeySingletResolution;
            m_txtBoxUncertaintyMultiplier.Tag = PSetPModChromPeakFilter.KeyUncertaintyMultiplier;
            m_txtBoxPeakSignificance.Tag = PSetPModChromPeakFilter.KeyPeakSignificance;

            // Each key appears once, so the shared radio key is listed once while both radio
            // buttons appear in the control list.
            m_ListOfKeys.Add(PSetDeconvolution.KeyWidthType);
            m_ListOfKeys.Add(PSetDeconvolution.KeySingletIsWidth);
            m_ListOfKeys.Add(PSetDeconvolution.KeyNumberOfIterations);
            m_ListOfKeys.Add(PSetDeconvolution.KeySingletWidth);
            m_ListOfKeys.Add(PSetDeconvolution.KeySingletResolution);
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyUncertaintyMultiplier);
            m_ListOfKeys.Add(PSetPModChromPeakFilter.KeyPeakSignificance);            

            m_ListOfControls.Add(m_ComboBoxSingletWidth);
            m_ListOfControls.Add(m_RadioBtnPeakWidth);
            m_ListOfControls.Add(m_RadioBtnResolution);
            m_ListOfControls.Add(m_TxtBoxNoOfIterations);
            m_ListOfControls.Add(m_TxtBoxPeakWidth);
            m_ListOfControls.Add(m_TxtBoxResolution);
            m_ListOfControls.Add(m_txtBoxUncertaintyMultiplier);
            m_ListOfControls.Add(m_txtBoxPeakSignificance);
        }

        /// <summary>
        /// Radio and field labels come from the parameters' display names. The group titles and the
        /// m/z label come from resources.
        /// </summary>
        private void DisplayLabels()
        {
            m_LblSingletWidth.Text = m_CurrentParamSet[PSetDeconvolution.KeyWidthType].DisplayName;
            m_RadioBtnResolution.Text = m_CurrentParamSet[PSetDeconvolution.KeySingletResolution].DisplayName;
            m_RadioBtnPeakWidth.Text = m_CurrentParamSet[PSetDeconvolution.KeySingletWidth].DisplayName;
            m_LblNoOfIterations.Text = m_CurrentParamSet[PSetDeconvolution.KeyNumberOfIterations].DisplayName;
            groupBox1.Text = Properties.Resources.AdvancedMaxEntControl_DataModel;
            groupBox2.Text = Properties.Resources.AdvancedMaxEntControl_Limits;
            m_LblMZ.Text = Properties.Resources.AdvancedMaxEntControl_MZ;
        }

        /// <summary>
        /// Paired with DisableEventHandlers, which removes the same delegates. Calls must
        /// alternate, or a handler could be attached twice and fire twice.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_ComboBoxSingletWidth.SelectedIndexChanged += new EventHandler(m_ComboBoxSingletWidth_SelectedIndexChanged);
            m_RadioBtnPeakWidth.Click += new EventHandler(RadioBtn_Click);
            m_RadioBtnResolution.Click += new EventHandler(RadioBtn_Click);
            m_TxtBoxResolution.Validating += new CancelEventHandler(m_TxtBoxSinglet_Validating);
            m_TxtBoxPeakWidth.Validating += new CancelEventHandler(m_TxtBoxSinglet_Validating);
            m_TxtBoxPeakWidth.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);            
            m_TxtBoxResolution.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TxtBoxNoOfIterations.Validating += new CancelEventHandler(m_TxtBoxNoOfIterations_Validating);
            m_TxtBoxNoOfIterations.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtBoxUncertaintyMultiplier.Validating += new CancelEventHandler(m_txtBoxUncertaintyMultiplier_Validating);
            m_txtBoxUncertaintyMultiplier.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtBoxPeakSignificance.Validating += new CancelEventHandler(m_txtBoxPeakSignificance_Validating);
            m_txtBoxPeakSignificance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// Removing a fresh delegate works because delegates to the same method on the same
        /// instance compare equal.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_ComboBoxSingletWidth.SelectedIndexChanged -= new EventHandler(m_ComboBoxSingletWidth_SelectedIndexChanged);
            m_RadioBtnPeakWidth.Click -= new EventHandler(RadioBtn_Click);
            m_RadioBtnResolution.Click -= new EventHandler(RadioBtn_Click);
            m_TxtBoxResolution.Validating -= new CancelEventHandler(m_TxtBoxSinglet_Validating);
            m_TxtBoxPeakWidth.Validating -= new CancelEventHandler(m_TxtBoxSinglet_Validating);
            m_TxtBoxPeakWidth.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TxtBoxResolution.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_TxtBoxNoOfIterations.Validating -= new CancelEventHandler(m_TxtBoxNoOfIterations_Validating);
            m_TxtBoxNoOfIterations.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtBoxUncertaintyMultiplier.Validating -= new CancelEventHandler(m_txtBoxUncertaintyMultiplier_Validating);
            m_txtBoxUncertaintyMultiplier.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtBoxPeakSignificance.Validating -= new CancelEventHandler(m_txtBoxPeakSignificance_Validating);
            m_txtBoxPeakSignificance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }

        /// <summary>
        /// A null set leaves the controls untouched. Handlers are detached while the values are
        /// written, so setting the combo selection or a radio's Checked state does not write back
        /// into the parameter set or raise change events.
        /// </summary>
        private void PopulateUIControl(PSetDeconvolution paramSet)
        {
            if (paramSet != null)
            {
                DisableEventHandlers();

                // Rebuilt on every fill from the parameter's allowed choices. Choices that the
                // parameter no longer offers therefore never stay in the list.
                m_ComboBoxSingletWidth.Items.Clear();

                SingletWidthType[] arr = (paramSet[PSetDeconvolution.KeyWidthType] as EnumParameter<SingletWidthType>).ValueChoices;
                foreach (SingletWidthType item in arr)
                {
                    m_ComboBoxSingletWidth.Items.Add(BaseUtilities.GetEnumString(item, true));
                }
                // Called after the list is rebuilt, because it selects an item by its display
                // string and that string must already be in Items.
                EnableSingletWidth(paramSet);
                EnablePeakModelingFields(paramSet);

                if (paramSet.SingletIsWidth)
                {
                    m_RadioBtnPeakWidth.Checked = true;
                }
                else
                {
                    m_RadioBtnResolution.Checked = true;
                }

                m_TxtBoxPeakWidth.Text = paramSet.SingletWidth.ToString(CultureInfo.CurrentUICulture);
                m_TxtBoxResolution.Text = paramSet.SingletResolution.ToString(CultureInfo.CurrentUICulture);

                // Peak width and resolution apply only when the width type is ByTime. Every other
                // type greys out both radios and both boxes.
                if (paramSet.WidthType != SingletWidthType.ByTime)
                {
                    m_RadioBtnPeakWidth.Enabled = false;
                    m_RadioBtnResolution.Enabled = false;
                    m_TxtBoxPeakWidth.Enabled = false;
                    m_TxtBoxResolution.Enabled = false;
                }
                else
                {
                    m_RadioBtnPeakWidth.Enabled = true;
                    m_RadioBtnResolution.Enabled = true;
                    m_TxtBoxPeakWidth.Enabled = true;
                    m_TxtBoxResolution.Enabled = true;
                }

                m_TxtBoxNoOfIterations.Text = paramSet.NumberOfIterations.ToString(CultureInfo.CurrentUICulture);
                // The peak-modelling boxes always read the stored filter set, not the paramSet
                // argument.
                m_txtBoxUncertaintyMultiplier.Text = m_CurrentPSetPModChromPeakFilter[PSetPModChromPeakFilter.KeyUncertaintyMultiplier].ValueString;
                m_txtBoxPeakSignificance.Text = m_CurrentPSetPModChromPeakFilter[PSetPModChromPeakFilter.KeyPeakSignificance].ValueString;

                // Same rule as in VRefreshUI, repeated here so a fresh fill sets the multiplier's
                // enabled state without waiting for a refresh.
                if (paramSet.DeconvolutionAlgorithm != DeconvolutionAlgorithmType.PeakModeling ||
               m_CurrentPSetPModChromPeakFilter.PModPeakWidthOption != PeakWidthOption.Absolute)
                {
                    m_lblUncertaintyMultiplier.Enabled = false;
                    m_txtBoxUncertaintyMultiplier.Enabled = false;
                }
                else
                {
                    m_lblUncertaintyMultiplier.Enabled = true;
                    m_txtBoxUncertaintyMultiplier.Enabled = true;
                }
                EnableEventHandlers();
            }
        }

        /// <summary>
        /// With PeakModeling the combo is locked to ByStandardDeviation. Any other algorithm shows
        /// the set's own width type and lets the user change it. When handlers are attached, as in
        /// VRefreshUI, a changed selection raises SelectedIndexChanged, which writes that type into
        /// the current set.
        /// </summary>
        private void EnableSingletWidth(PSetDeconvolution paramSet)
        {
            if (paramSet.DeconvolutionAlgorithm != DeconvolutionAlgorithmType.PeakModeling)
            {
                m_ComboBoxSingletWidth.SelectedItem = BaseUtilities.GetEnumString(paramSet.WidthType, true);
                m_ComboBoxSingletWidth.Enabled = true;
                m_LblSingletWidth.Enabled = true;
            }
            else
            {
                m_ComboBoxSingletWidth.SelectedItem = 
                                BaseUtilities.GetEnumString(SingletWidthType.ByStandardDeviation, true);
                m_ComboBoxSingletWidth.Enabled = false;
                m_LblSingletWidth.Enabled = false;
            }
        }

        /// <summary>
        /// The whole peak-modelling group, with its multiplier and significance fields, is usable
        /// only for the PeakModeling algorithm.
        /// </summary>
        private void EnablePeakModelingFields(PSetDeconvolution paramSet)
        {
            if (paramSet.DeconvolutionAlgorithm != DeconvolutionAlgorithmType.PeakModeling)
            {
                m_grpBoxPeakModelling.Enabled = false;
            }
            else
            {
                m_grpBoxPeakModelling.Enabled = true;
            }
        }

        /// <summary>
        /// Writes the choice straight into the boolean parameter; anything other than the Peak
        /// Width button counts as Resolution. The icons and validation are then refreshed.
        /// </summary>
        private void RadioBtn_Click(object sender, EventArgs e)
        {
            RadioButton rbn = sender as RadioButton;
            if (rbn == m_RadioBtnPeakWidth)
            {
                (m_CurrentParamSet[PSetDeconvolution.KeySingletIsWidth] as BoolParameter).Value = true;
            }
            else
            {
                (m_CurrentParamSet[PSetDeconvolution.KeySingletIsWidth] as BoolParameter).Value = false;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Turns the combo's displayed text back into an enum value, stores it, and applies the
        /// same ByTime enable rule that PopulateUIControl uses.
        /// </summary>
        private void m_ComboBoxSingletWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            SingletWidthType tempType = (SingletWidthType) Enum.Parse(typeof(SingletWidthType), m_ComboBoxSingletWidth.Text);
            (m_CurrentParamSet[PSetDeconvolution.KeyWidthType] as EnumParameter<SingletWidthType>).Value = tempType;

            if (tempType.ToString() == BaseUtilities.GetEnumString(SingletWidthType.ByTime, true))
            {
                m_RadioBtnPeakWidth.Enabled = true;
                m_RadioBtnResolution.Enabled = true;
                m_TxtBoxPeakWidth.Enabled = true;
                m_TxtBoxResolution.Enabled = true;
            }
            else
            {
                m_RadioBtnPeakWidth.Enabled = false;
                m_RadioBtnResolution.Enabled = false;
                m_TxtBoxPeakWidth.Enabled = false;
                m_TxtBoxResolution.Enabled = false;
                
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// AssignValueToParameter parses the box text into the parameter named by its Tag. It
        /// returns true on success, and only then are the change icons and validation rerun. It
        /// also receives the CancelEventArgs and the providers so it can report a bad entry.
        /// </summary>
        private void m_TxtBoxNoOfIterations_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// If the box already shows an error or warning, typing clears those icons and raises the
        /// event on every keystroke. Otherwise the event is raised only once per load. For example,
        /// three keystrokes into a clean box raise it once, and the ParameterSets setter lets it
        /// fire again.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control textBox = sender as Control;
            if ((m_ErrorProvider.GetError(textBox) != String.Empty) || (m_WarningProvider.GetError(textBox) != String.Empty))
            {
                ClearIcons(textBox);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                return;
            }
            if (!m_EventRaised)
            {           
                // fire event asynchronously to give control back to the UI.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// The shared timer is also handed to AssignValueToParameter; each tick is passed to the
        /// utility that manages it.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Shared by the peak-width and resolution boxes. The Tag on the sender decides which
        /// deconvolution parameter gets the value.
        /// </summary>
        private void m_TxtBoxSinglet_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Same flow as the other Validating handlers, but the value goes into the peak-filter set,
        /// not the deconvolution set.
        /// </summary>
        private void m_txtBoxUncertaintyMultiplier_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetPModChromPeakFilter, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Writes into the peak-filter set, like the uncertainty-multiplier handler.
        /// </summary>
        private void m_txtBoxPeakSignificance_Validating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetPModChromPeakFilter, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }
        
        /// <summary>
        /// Lets the control's MouseDown subscribers see clicks over a group box. The coordinates in
        /// e stay relative to the group box that was clicked.
        /// </summary>
        private void OnMouseDownOnGroupBox(Object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Only the deconvolution set's Validate result picks the branch. When it passes, providers
        /// are set from the key and control lists. When it fails, each control is processed on its
        /// own, and the two peak-modelling boxes are checked against the filter set.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls,
                                                                         m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboBoxSingletWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnResolution, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnPeakWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxNoOfIterations, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxPeakWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxResolution, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetPModChromPeakFilter, m_txtBoxUncertaintyMultiplier, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetPModChromPeakFilter, m_txtBoxPeakSignificance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Clears error icons on every control in the list.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// The combo and the iteration box are always compared with their original values. The
        /// peak-width and resolution boxes are compared only when enabled and are otherwise
        /// cleared, so a greyed-out field shows no stale icon. Radio icons are always cleared
        /// first. Then only the checked button is compared, with the other option's label passed as
        /// the original-value text.
        /// </summary>
        protected void CheckForChangesAndSetIcon()
        {
            string origValue = string.Empty;
            origValue = BaseUtilities.GetEnumString(m_OriginalParamSet.WidthType, true);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ComboBoxSingletWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origValue, m_ToolTip);

            if (m_TxtBoxPeakWidth.Enabled)
            {
                origValue = (m_OriginalParamSet[PSetDeconvolution.KeySingletWidth] as DoubleParameter).ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxPeakWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_TxtBoxPeakWidth);
            }

            if (m_TxtBoxResolution.Enabled)
            {
                origValue = (m_OriginalParamSet[PSetDeconvolution.KeySingletResolution] as DoubleParameter).ExtendedValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxResolution, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_TxtBoxResolution);
            }

            ClearIcons(m_RadioBtnResolution);
            ClearIcons(m_RadioBtnPeakWidth);

            if (m_RadioBtnPeakWidth.Enabled && m_RadioBtnResolution.Enabled)
            {
                if (m_CurrentParamSet.SingletIsWidth == true)
                {
                    origValue = Properties.Resources.AdvancedMaxEntControl_Resolution;
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RadioBtnPeakWidth, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origValue, m_ToolTip);
                }
                else
                {
                    origValue = origValue = Properties.Resources.AdvancedMaxEntControl_PeakWidth;
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RadioBtnResolution, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origValue, m_ToolTip);
                }
            }
            // The iteration count is held as a LongParameter, so its original text comes from that
            // type's ExtendedValueString.
            origValue = (m_OriginalParamSet[PSetDeconvolution.KeyNumberOfIterations] as LongParameter).ExtendedValueString;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_TxtBoxNoOfIterations, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origValue, m_ToolTip);

             // The peak-modelling boxes are cleared first, then compared. The original text is
             // looked up by the Tag key from AssociateControlsWithParamters, so changing a Tag
             // also changes which value is compared.
             UIControlUtilities.ClearIcons(m_txtBoxUncertaintyMultiplier, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
             UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetPModChromPeakFilter, m_OriginalPSetPModChromPeakFilter, m_txtBoxUncertaintyMultiplier, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalPSetPModChromPeakFilter[m_txtBoxUncertaintyMultiplier.Tag.ToString()].ExtendedValueString, m_ToolTip);

             UIControlUtilities.ClearIcons(m_txtBoxPeakSignificance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
             UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetPModChromPeakFilter, m_OriginalPSetPModChromPeakFilter, m_txtBoxPeakSignificance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalPSetPModChromPeakFilter[m_txtBoxPeakSignificance.Tag.ToString()].ExtendedValueString, m_ToolTip);
        }

        /// <summary>
        /// Clears error, change and warning icons and the tooltip for one control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }
        #endregion

        #region Disposable Resources
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private fields
        // objects
        private PSetDeconvolution              m_OriginalParamSet;
        /// <summary>
        /// Edited in place by the handlers. m_OriginalParamSet is read only to detect changes.
        /// </summary>
        private PSetDeconvolution              m_CurrentParamSet;
        
        //method specific
        private PSetPModChromPeakFilter       m_OriginalPSetPModChromPeakFilter;
        /// <summary>
        /// Supplies the uncertainty multiplier, the peak significance and the peak-width option
        /// that gates the multiplier field.
        /// </summary>
        private PSetPModChromPeakFilter       m_CurrentPSetPModChromPeakFilter;

        //others                                                      
        private bool                           m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Keys used to set the error and warning providers across all controls when the
        /// deconvolution set is valid.
        /// </summary>
        private List<string>                   m_ListOfKeys = new List<string>();
        /// <summary>
        /// Every bound control in order, used for bulk error reset and provider updates. Both radio
        /// buttons appear here.
        /// </summary>
        private List<Control>                  m_ListOfControls = new List<Control>();

        //event raiser
        private bool                           m_EventRaised;
        #endregion
    }
}
