using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// User created UI control class for Chromatogram Deconvolution parameters, inherits from BaseUIParamControl class.
    /// </summary>
    public partial class ChromatogramDeconvolutionUIControl : BaseUIParamControl, IParamControl
    {
        #region Private members
        /// <summary>Currently used original PSet</summary>
        private PSetAMDISSettings m_OriginalParamSet;

        /// <summary>Currently used current PSet</summary>
        private PSetAMDISSettings m_CurrentParamSet;

        /// <summary>
        /// Limits PartialDataChangeEvent to the first keystroke after a parameter set is loaded.
        /// Keystrokes in a box that shows an error or warning icon are the exception and always
        /// fire. Assigning ParameterSets resets it.
        /// </summary>
        private bool m_EventRaised = false;

        /// <summary>Show provider icons</summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>List of keys</summary>
        private List<string> m_ListOfKeys = new List<string>();

        /// <summary>List of controls</summary>
        private List<Control> m_ListOfControls = new List<Control>();

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ChromatogramDeconvolutionUIControl()
        {
            // Tags and key lists are set up before handlers are attached. This means the
            // designer-built controls have their keys before any event can reach the shared
            // handlers.
            InitializeComponent();
            AssociateControlsWithParamters();
            EnableEventHandlers();
            //
            // Allocate hard-coded size. The derived class must replace the the PSet
            // if this size is incorrect. 
            //
            m_PSets = new PSetReferences[1];
        }

        #endregion

        #region IParamControl overrides

        /// <summary>
        /// Check if the original and current PSets are different
        /// </summary>
        /// <returns>true if equal</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// This control supports only one dataset, so this call is not needed
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // This control works on one pair of sets held in ParameterSets. Both single-set
            // accessors throw, so callers must use that array.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Assign to ParameterSets a list of PSetReferences consisting of pointers
        /// to the original and current parameter sets.  
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                if (value != null)
                {
                    // Only the first pair whose original and current sets are both
                    // PSetAMDISSettings is taken. A null array, or one with no such pair, leaves
                    // the control showing its previous sets.
                    foreach (PSetReferences pair in value)
                    {
                        PSetAMDISSettings paramSetOriginal = pair.OriginalPSet as PSetAMDISSettings;
                        if (paramSetOriginal != null)
                        {
                            PSetAMDISSettings paramSetCurrent = pair.CurrentPSet as PSetAMDISSettings;
                            if (paramSetCurrent != null)
                            {
                                // Both fields must be assigned before DisplayLabels and
                                // PopulateUIControl, which read m_CurrentParamSet.
                                m_OriginalParamSet = paramSetOriginal;
                                m_CurrentParamSet = paramSetCurrent;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                                DisplayLabels();
                                PopulateUIControl(m_CurrentParamSet);
                                // Change icons come before validation. ClearIcons also clears
                                // error and warning icons, so validation must run afterwards to
                                // restore them.
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                // Reset last, so the first keystroke on the newly loaded sets
                                // notifies listeners again.
                                m_EventRaised = false;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// it is used to set the results of the valid value to p-sets.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Call SetParameterSetsToDefault and update the provider icons.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The control is refreshed only when the base reports that the sets were changed.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                // Stale error icons from the previous values are cleared before validation.
                // Validation sets them again only where the new values fail.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Call ResetUIControl and update the provider icons.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // As in Default, nothing is redrawn unless the base reports a reset.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Test the validity of the current PSets.  This also updates the
        /// error message that can be retrieved with ErrorMessage property
        /// </summary>
        /// <returns>true if current PSets are valid</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Also refreshes the text returned by ErrorMessage.
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// This control supports only one dataset, so this call is not needed
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            // Same rule as CurrentParameterSet: use ParameterSets.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Get the current error message resulting from most recent IsCurrentSetValid() call
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // Holds the text gathered by the most recent validation. It is stale until
                // IsCurrentSetValid or another validation runs.
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Force validation of the contents of the current PSets as used in _this_ control.
        /// This function ensures that the contents are updated from the UI control
        /// back into the current PSet.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Pushes the editors' contents into the current set and validates it before the caller
            // reads the result.
            DoForcedValidation();
        }

        /// <summary>
        /// Provides the control implementation so that the ErrorProvider control is
        /// managed internally by the class containing the control.  This should be
        /// used instead of calling ErrorProvider.SetError directly.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        #endregion

        #region EventDelegates
        /// <summary>
        /// Enables event handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            // Below are the event handlers for the TextBox controls
            m_txtSNRThreshold.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtSNRThreshold.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtSpectrumPeakThreshold.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtSpectrumPeakThreshold.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtWindowSizeFactorGC.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtWindowSizeFactorGC.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtLeftMZDelta.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtLeftMZDelta.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtRightMZDelta.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRightMZDelta.Validating += new CancelEventHandler(TextBox_Validating);

            m_cmbBoxMzDeltaUnits.SelectedIndexChanged += new EventHandler(m_cmbBoxMzDeltaUnits_SelectedIndexChanged);

            // Click is used rather than CheckedChanged, so setting Checked in PopulateUIControl
            // does not write back into the set. By the time Click is raised, a user click has
            // already toggled Checked.
            m_chkBoxUseLargestPeakShape.Click += new EventHandler(m_chkBoxUseLargestPeakShape_Click);

            m_txtModelShapePercentile.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtModelShapePercentile.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtExcludedMZs.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtExcludedMZs.Validating += new CancelEventHandler(m_txtExcludedMZs_Validating);

            m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Disables event handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            // Below are the event handlers for the TextBox controls
            m_txtSNRThreshold.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtSNRThreshold.Validating -= new CancelEventHandler(TextBox_Validating);

            m_txtSpectrumPeakThreshold.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtSpectrumPeakThreshold.Validating -= new CancelEventHandler(TextBox_Validating);

            m_txtWindowSizeFactorGC.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtWindowSizeFactorGC.Validating -= new CancelEventHandler(TextBox_Validating);

            m_txtLeftMZDelta.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtLeftMZDelta.Validating -= new CancelEventHandler(TextBox_Validating);

            m_txtRightMZDelta.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRightMZDelta.Validating -= new CancelEventHandler(TextBox_Validating);

            m_cmbBoxMzDeltaUnits.SelectedIndexChanged -= new EventHandler(this.m_cmbBoxMzDeltaUnits_SelectedIndexChanged);

            m_chkBoxUseLargestPeakShape.Click -= new EventHandler(this.m_chkBoxUseLargestPeakShape_Click);

            m_txtModelShapePercentile.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtModelShapePercentile.Validating -= new CancelEventHandler(TextBox_Validating);

            m_Timer.Tick -= new EventHandler(OnTimerTick);
        }
        #endregion

        #region functions
        /// <summary>
        /// Associates the UI controls with their parameter keys
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            // Each editor's Tag holds its parameter key. The shared Validating handler receives
            // only the control, and AssignValueToParameter is given the sender, so a control
            // without the right Tag cannot reach its parameter.
            m_txtSNRThreshold.Tag = PSetAMDISSettings.KeySNRThreshold;
            m_txtSpectrumPeakThreshold.Tag = PSetAMDISSettings.KeySpectrumPeakThreshold;
            m_txtWindowSizeFactorGC.Tag = PSetAMDISSettings.KeyWindowSizeFactor;
            m_txtLeftMZDelta.Tag = PSetAMDISSettings.KeyLeftMZDelta;
            m_txtRightMZDelta.Tag = PSetAMDISSettings.KeyRightMZDelta;
            m_cmbBoxMzDeltaUnits.Tag = PSetAMDISSettings.KeyMzDeltaUnits;
            m_chkBoxUseLargestPeakShape.Tag = PSetAMDISSettings.KeyUseLargestPeakShape;
            m_txtModelShapePercentile.Tag = PSetAMDISSettings.KeyModelShapePercentile;
            m_txtExcludedMZs.Tag = PSetAMDISSettings.KeyExcludeMzs;

            // This key list includes keys of the set that have no editor on this panel. The
            // control list below holds only the nine editors, in a different order.
            m_ListOfKeys.Add(PSetAMDISSettings.KeySNRThreshold);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyEICThreshold);
            m_ListOfKeys.Add(PSetAMDISSettings.KeySpectrumPeakThreshold);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyWindowSizeFactor);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyAdjacentPeakSub);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyExtractEIC);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyExtractECC);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyExtractCleanedSpectrum);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyExtractRawSpectrum);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyLeftMZDelta);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyRightMZDelta);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyMzDeltaUnits);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyUseLargestPeakShape);
            m_ListOfKeys.Add(PSetAMDISSettings.KeyModelShapePercentile);

            m_ListOfControls.Add(m_txtSNRThreshold);
            m_ListOfControls.Add(m_txtSpectrumPeakThreshold);
            m_ListOfControls.Add(m_txtWindowSizeFactorGC);
            m_ListOfControls.Add(m_txtLeftMZDelta);
            m_ListOfControls.Add(m_txtRightMZDelta);
            m_ListOfControls.Add(m_cmbBoxMzDeltaUnits);
            m_ListOfControls.Add(m_chkBoxUseLargestPeakShape);
            m_ListOfControls.Add(m_txtModelShapePercentile);
            m_ListOfControls.Add(m_txtExcludedMZs);
        }

        /// <summary>
        /// Populates contents in UI control from the alias
        /// </summary>
        /// <param name="paramSet">The alias to be passed to populate the values in UI control</param>
        private void PopulateUIControl(PSetAMDISSettings paramSet)
        {
            if (paramSet != null)
            {
                m_txtSNRThreshold.Text = paramSet[PSetAMDISSettings.KeySNRThreshold].ValueString;
                m_txtSpectrumPeakThreshold.Text = paramSet[PSetAMDISSettings.KeySpectrumPeakThreshold].ValueString;
                m_txtWindowSizeFactorGC.Text = paramSet[PSetAMDISSettings.KeyWindowSizeFactor].ValueString;
                m_txtLeftMZDelta.Text = paramSet[PSetAMDISSettings.KeyLeftMZDelta].ValueString;
                m_txtRightMZDelta.Text = paramSet[PSetAMDISSettings.KeyRightMZDelta].ValueString;

                // Items are rebuilt on every populate, so repeated loads do not duplicate entries.
                // The selection handler is detached while items are cleared and reselected, so the
                // unit in the current set is not overwritten.
                m_cmbBoxMzDeltaUnits.SelectedIndexChanged -= new EventHandler(m_cmbBoxMzDeltaUnits_SelectedIndexChanged);
                m_cmbBoxMzDeltaUnits.Items.Clear();
                EnumParameter<MzDeltaUnits> param = paramSet[PSetAMDISSettings.KeyMzDeltaUnits] as EnumParameter<MzDeltaUnits>;
                for (int i = 0; i < param.ValueChoices.Length; i++)
                {
                    // Items use the same GetEnumString(..., true) text that the
                    // SelectedIndexChanged handler compares against. Both sides must format the
                    // same way, or a selection maps to the fallback unit.
                    m_cmbBoxMzDeltaUnits.Items.Add(BaseUtilities.GetEnumString(param.ValueChoices[i], true));
                }

                m_cmbBoxMzDeltaUnits.SelectedItem = (paramSet[PSetAMDISSettings.KeyMzDeltaUnits] as EnumParameter<MzDeltaUnits>).Value;
                // The selection is also set from the display string, which matches the string
                // items added above.
                m_cmbBoxMzDeltaUnits.Text = BaseUtilities.GetEnumString((paramSet[PSetAMDISSettings.KeyMzDeltaUnits] as EnumParameter<MzDeltaUnits>).Value, true);
                m_cmbBoxMzDeltaUnits.SelectedIndexChanged += new EventHandler(m_cmbBoxMzDeltaUnits_SelectedIndexChanged);

                m_chkBoxUseLargestPeakShape.Checked = paramSet.UseLargestPeakShape;
                m_txtModelShapePercentile.Text = paramSet[PSetAMDISSettings.KeyModelShapePercentile].ValueString;
                m_txtExcludedMZs.Text = paramSet[PSetAMDISSettings.KeyExcludeMzs].ValueString;
            }
        }

        /// <summary>
        /// Displays the labels.
        /// </summary>
        private void DisplayLabels()
        {
            m_lblSNRThreshold.Text = m_CurrentParamSet[PSetAMDISSettings.KeySNRThreshold].DisplayName;
            m_lblSpectrumPeakThreshold.Text = m_CurrentParamSet[PSetAMDISSettings.KeySpectrumPeakThreshold].DisplayName;
            m_lblWindowSizeFactorGC.Text = m_CurrentParamSet[PSetAMDISSettings.KeyWindowSizeFactor].DisplayName;
            m_lblLeftMZDelta.Text = m_CurrentParamSet[PSetAMDISSettings.KeyLeftMZDelta].DisplayName;
            m_lblRightMZDelta.Text = m_CurrentParamSet[PSetAMDISSettings.KeyRightMZDelta].DisplayName;
            m_lblMzDeltaUnits.Text = m_CurrentParamSet[PSetAMDISSettings.KeyMzDeltaUnits].DisplayName;
            m_chkBoxUseLargestPeakShape.Text = m_CurrentParamSet[PSetAMDISSettings.KeyUseLargestPeakShape].DisplayName;
            m_lblModelShapePercentile.Text = m_CurrentParamSet[PSetAMDISSettings.KeyModelShapePercentile].DisplayName;

            m_lblSNRPercentage.Text = Properties.Resources.Percent;
            m_STPercentage.Text = Properties.Resources.Percent;
            m_lblExample.Text = Properties.Resources.AMDIS_ExcludeMZExample;
        }

        /// <summary>
        /// Validates the current Parameter Set.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // When the set is valid, the providers are updated from the key and control lists.
            // When it is invalid, each editor is checked in turn, and m_ErrorInfo collects the
            // message later returned by ErrorMessage.
            if (m_CurrentParamSet.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // The exclusion box is not listed here. Its warnings come only from its own
                // Validating handler.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtSNRThreshold, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtSpectrumPeakThreshold, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtWindowSizeFactorGC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtLeftMZDelta, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtRightMZDelta, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_cmbBoxMzDeltaUnits, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_chkBoxUseLargestPeakShape, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtModelShapePercentile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Resets error state on UI controls
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(new Control[] { 
                m_txtSNRThreshold, 
                m_txtSpectrumPeakThreshold, 
                m_txtWindowSizeFactorGC,
                m_txtLeftMZDelta,
                m_txtRightMZDelta,
                m_cmbBoxMzDeltaUnits,
                m_chkBoxUseLargestPeakShape,
                m_txtModelShapePercentile,
                m_txtExcludedMZs },
               m_ErrorProvider);
        }

        /// <summary>
        /// Checks for changes between original and current parameter sets.
        /// Also, a change icon is displayed to represent the change.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string origMessage = string.Empty;

            // SNR Threshold
            if (m_CurrentParamSet.SNRThreshold != m_OriginalParamSet.SNRThreshold)
            {
                origMessage = (m_OriginalParamSet[PSetAMDISSettings.KeySNRThreshold] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_txtSNRThreshold, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origMessage, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtSNRThreshold);
            }

            // Spectrum Peak Threshold
            if (m_CurrentParamSet.SpectrumPeakThreshold != m_OriginalParamSet.SpectrumPeakThreshold)
            {
                origMessage = (m_OriginalParamSet[PSetAMDISSettings.KeySpectrumPeakThreshold] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_txtSpectrumPeakThreshold, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origMessage, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtSpectrumPeakThreshold);
            }

            // Window Size Factor
            if (m_CurrentParamSet.WindowSizeFactor != m_OriginalParamSet.WindowSizeFactor)
            {
                origMessage = (m_OriginalParamSet[PSetAMDISSettings.KeyWindowSizeFactor] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_txtWindowSizeFactorGC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origMessage, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtWindowSizeFactorGC);
            }

            // Left M/Z Delta
            if (m_CurrentParamSet.LeftMZDelta != m_OriginalParamSet.LeftMZDelta)
            {
                origMessage = (m_OriginalParamSet[PSetAMDISSettings.KeyLeftMZDelta] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_txtLeftMZDelta, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origMessage, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtLeftMZDelta);
            }

            // Right M/Z Delta
            if (m_CurrentParamSet.RightMZDelta != m_OriginalParamSet.RightMZDelta)
            {
                origMessage = (m_OriginalParamSet[PSetAMDISSettings.KeyRightMZDelta] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_txtRightMZDelta, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origMessage, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtRightMZDelta);
            }

            // M/Z Delta Units
            if (m_CurrentParamSet.MzDeltaUnits != m_OriginalParamSet.MzDeltaUnits)
            {
                origMessage = BaseUtilities.GetEnumString(m_OriginalParamSet.MzDeltaUnits, true);
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_cmbBoxMzDeltaUnits, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origMessage, m_ToolTip);
            }
            else
            {
                ClearIcons(m_cmbBoxMzDeltaUnits);
            }

            // Use Largest Peak Shape
            if (m_CurrentParamSet.UseLargestPeakShape != m_OriginalParamSet.UseLargestPeakShape)
            {
                // A boolean has no value string, so the tooltip shows the resource text for the
                // original checked state.
                if (m_OriginalParamSet.UseLargestPeakShape) { origMessage = Properties.Resources.Checked; }
                else { origMessage = Properties.Resources.Unchecked; }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_chkBoxUseLargestPeakShape, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origMessage, m_ToolTip);
            }
            else
            {
                ClearIcons(m_chkBoxUseLargestPeakShape);
            }
            // Model Shape Percentile
            if (m_CurrentParamSet.ModelShapePercentile != m_OriginalParamSet.ModelShapePercentile)
            {
                origMessage = (m_OriginalParamSet[PSetAMDISSettings.KeyModelShapePercentile] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_txtModelShapePercentile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origMessage, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtModelShapePercentile);
            }

            // The exclusion list is compared through its text form, so two lists count as equal
            // only when their value strings match exactly.
            if (m_CurrentParamSet[PSetAMDISSettings.KeyExcludeMzs].ValueString != m_OriginalParamSet[PSetAMDISSettings.KeyExcludeMzs].ValueString)
            {
                // The original text becomes the tooltip text beside the change icon. The other
                // branches pass the original value in display form in the same way.
                origMessage = m_OriginalParamSet[PSetAMDISSettings.KeyExcludeMzs].ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                        m_txtExcludedMZs, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, origMessage, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtExcludedMZs);
            }
        }

        /// <summary>
        /// Throws the partial data change event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyPressEventArgs"/> instance containing the event data.</param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control textbox_Control = sender as Control;

            // ErrorProvider.GetError returns an empty string when no icon is set. A non-empty
            // result means this box is flagged.
            if ((m_ErrorProvider.GetError(textbox_Control) != string.Empty)
                || (m_WarningProvider.GetError(textbox_Control) != string.Empty))
            {
                // The first keystroke in a flagged box drops its icons and always notifies. Later
                // keystrokes fall back to the once-per-load rule.
                ClearIcons(textbox_Control);
                // Raised asynchronously, so listeners run after this key press has been handled.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
            }
            else
            {
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// Validating event handler helper for a number of editboxes including <c>m_txtSNRThreshold</c>.
        /// <para>
        /// Most of the work is done in <c>UIControlUtilities.AssignValueToParameter</c>. This verifies
        /// the entry and if it satisfies the parameter's constraints, keeps it. If there is an
        /// error it flags the input using the input parameter editbox provider.
        /// </para>
        /// </summary>
        /// <param name="sender">The data editbox reporting invalid data</param>
        /// <param name="e">Cancel event args</param>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            // Icons are refreshed only when AssignValueToParameter accepts and stores the entry.
            // On rejection it flags the box itself.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, 
                m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the m_cmbBoxMzDeltaUnits control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void m_cmbBoxMzDeltaUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The unit is recovered from the visible text, not the index, so item order does not
            // matter.
            string valueInString = this.m_cmbBoxMzDeltaUnits.Text;
            // Text that matches none of the three units, such as the empty text while items are
            // cleared, falls back to the original set's unit.
            MzDeltaUnits mzDeltaUnits = m_OriginalParamSet.MzDeltaUnits;

            if (valueInString == BaseUtilities.GetEnumString(MzDeltaUnits.AbsoluteMass, true))
            {
                mzDeltaUnits = MzDeltaUnits.AbsoluteMass;
            }
            else if (valueInString == BaseUtilities.GetEnumString(MzDeltaUnits.MassInPPM, true))
            {
                mzDeltaUnits = MzDeltaUnits.MassInPPM;
            }
            else if (valueInString == BaseUtilities.GetEnumString(MzDeltaUnits.MassDefect, true))
            {
                mzDeltaUnits = MzDeltaUnits.MassDefect;
            }

            // Written even when unchanged. Change icons are then derived by comparing with the
            // original set.
            m_CurrentParamSet.MzDeltaUnits = mzDeltaUnits;

            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Handles the Click event of the m_chkBoxUseLargestPeakShape control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void m_chkBoxUseLargestPeakShape_Click(object sender, EventArgs e)
        {
            (m_CurrentParamSet[PSetAMDISSettings.KeyUseLargestPeakShape] as BoolParameter).Value = m_chkBoxUseLargestPeakShape.Checked;

            // Validation runs after the icon refresh, so error icons cleared there are set again
            // where needed.
            CheckForChangesAndSetIcon();

            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Handles the Timer's Tick event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Re-states the event for groupbox
        /// </summary>
        /// <param name="sender">the UIControl</param>
        /// <param name="e">event passed</param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Raises this control's MouseDown for clicks on a group box. The coordinates in e stay
            // relative to the group box, not to this control.
            base.OnMouseDown(e);
        }

        private void m_txtExcludedMZs_Validating(object sender, CancelEventArgs e)
        {
            ICoreList<double> lstExMZs = new CoreList<double>();
            // save the original string in case of conversion failure
            string oldString = m_CurrentParamSet[PSetAMDISSettings.KeyExcludeMzs].ValueString;
            string enteredString = m_txtExcludedMZs.Text;
            // Split on the current culture's list separator, e.g. "," under en-US or ";" under
            // de-DE. Each character of a multi-character separator splits on its own. Empty pieces
            // are dropped, so "100,,207" gives two values.
            string[] arrSplit = m_txtExcludedMZs.Text.Split(CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Empty text, or text made only of separators, stores an empty exclusion list and
            // leaves the focus as it was.
            if (arrSplit.Length > 0)
            {
                try
                {
                    foreach (string _strMZ in arrSplit)
                    {
                        double _MZ = Convert.ToDouble(_strMZ);
                        lstExMZs.Add(_MZ);
                    }

                    // The list is built in full before this assignment. One bad entry therefore
                    // leaves ExcludeMz untouched, and the catch blocks only need to restore the
                    // text.
                    m_CurrentParamSet.ExcludeMz = lstExMZs;
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (FormatException)
                {
                    m_txtExcludedMZs.Text = oldString;
                    UIControlUtilities.ClearIcons(m_txtExcludedMZs, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.msg_OnlyCommaSeparatedValues, enteredString);
                    m_WarningProvider.SetError(m_txtExcludedMZs, message);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_txtExcludedMZs, message);
                    // Shows the warning through the shared timer, as the other editors do via
                    // AssignValueToParameter; OnTimerTick hands the tick to UIControlUtilities.
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    // Cancelling keeps focus in the box until the text parses. The restored old
                    // text is what gets validated next.
                    e.Cancel = true;
                }
                catch (Exception e1)
                {
                    m_txtExcludedMZs.Text = oldString;
                    string exceptionMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.Is_not_a_valid_value, enteredString);
                    UIControlUtilities.ClearIcons(m_txtExcludedMZs, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    exceptionMessage += e1.Message;
                    m_WarningProvider.SetError(m_txtExcludedMZs, exceptionMessage);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_txtExcludedMZs, exceptionMessage);
                    m_Timer.Enabled = true;
                    m_Timer.Start();
                    e.Cancel = true;
                }
            }
            else
            {
                m_CurrentParamSet.ExcludeMz = lstExMZs;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }
        #endregion

        /// <summary>
        /// trace switch
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ChromatogramDeconvolutionUIControl", "ChromatogramDeconvolutionUIControl debugging");
    }
}
