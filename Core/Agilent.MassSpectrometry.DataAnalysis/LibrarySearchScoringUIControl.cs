using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// User options for Search Scoring
    /// </summary>
    public partial class LibrarySearchScoringUIControl : BaseUIParamControl, IParamControl
    {
        #region Construction
        /// <summary>
        /// Only one settings panel is built here, and it binds to a single
        /// PSetLibrarySearchParameters pair. Retention-time tolerances are stored in one unit but
        /// shown in seconds (the stored value multiplied by 60).
        /// </summary>
        public LibrarySearchScoringUIControl() : base()
        {
            InitializeComponent();

            AssociateControlsWithParamters();

            EnableEventHandlers();

            // These run after InitializeComponent, so they replace the unit label and group box
            // texts that the designer resources applied.
            m_lblMin1.Text = Properties.Resource.Sec;
            m_lblMin2.Text = Properties.Resource.Sec;
            m_lblMin3.Text = Properties.Resource.Sec;

            this.m_grpBoxMatchFactor.Text = Properties.Resource.MatchFactor;
            this.m_grpBoxRTmismatchpenatytype.Text = Properties.Resource.RtMismatchPenalty;

            // A one-element array, because this control only ever exposes one original/current
            // pair through ParameterSets.
            m_PSets = new PSetReferences[1] ;
            // Subscribed once for the lifetime of the control; the tick hands the timer back to
            // UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new EventHandler(OnTimerTick);
        }
        #endregion

        #region Private Members
        static TraceSwitch ts = new TraceSwitch("LibrarySearchScoringUI", "LibrarySearchScoringUI debugging");
        #endregion

        #region IParamControl Members

        /// <summary>
        /// The custom validation keeps the current set up to date, so comparing the original and
        /// current sets in the base class is enough to detect changes.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(LibrarySearchScoringUIControl.ts.TraceInfo, Tm.Start);
            //This class has custom validation which is overriding control validation, 
            //consequently the base class function will suffice for detecting changes.
            bool res = base.AreAllParameterSetsEqual();

            return res;
        }


        /// <summary>This method does not apply to this UI Control.</summary>
        /// <remarks>This method is not yet implemented for this UI control.  Do not use.</remarks>
        /// <exception cref="NotImplementedException">This method is not currently implemented.</exception>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reset parameters to default values.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(LibrarySearchScoringUIControl.ts.TraceInfo, Tm.Start);
            // The UI is refreshed only if resetting to defaults actually changed a value;
            // otherwise icons and error text stay as they were.
            bool changed = this.SetParameterSetsToDefault();
            if (changed)
            {
                // Order matters: controls are repopulated first, then change icons are set, and
                // error icons are cleared before validation runs again. Without the clear, icons
                // from the previous values would remain on fields that are now valid.
                PopulateUIControl(m_CurrentParamSet);
                this.CheckForChangesAndSetIcon();
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Return a string describing any error conditions in the last validation performed.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }


        /// <summary>
        /// Force Parameter validation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            this.DoForcedValidation();
        }


        /// <summary> Determine whether the current parameters are valid.</summary>
        /// <returns> true if the parameters are valid, false if they are invalid.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(LibrarySearchScoringUIControl.ts.TraceInfo, Tm.Start);
            return this.AreCurrentSetsValid();
        }


        /// <summary>This property does not apply to this UI Control.</summary>
        /// <remarks>This functionality is not yet implemented for this UI control.  Do not use.</remarks>
        /// <exception cref="NotImplementedException">This method is not currently implemented.</exception>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }


        /// <summary>
        /// Get or set the original and current Parameter sets for this control.
        /// </summary>
        /// <remarks>
        /// This property is typically used to initialize the UI control.
        /// </remarks>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored and the previously bound sets stay in place.
                if ((null != value))
                {
                    PSetLibrarySearchParameters origParameters = null;
                    PSetLibrarySearchParameters curParameters = null;

                    // Find the parameters we want
                    foreach (PSetReferences refParam in value)
                    {
                        origParameters = refParam.OriginalPSet as PSetLibrarySearchParameters;
                        if (null != origParameters)
                        {
                            curParameters = refParam.CurrentPSet as PSetLibrarySearchParameters;
                            if (null != curParameters)
                            {
                                m_OriginalParamSet = origParameters;
                                m_CurrentParamSet = curParameters;

                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Labels come from the current set's display names, so they must
                                // be set after m_CurrentParamSet is assigned.
                                DisplayLabels();
                                PopulateUIControl(m_CurrentParamSet);
                                this.CheckForChangesAndSetIcon();
                                this.ValidateCurrentParameterSet();
                                //Reset the flag that ensures whether an event(PartialDataChangedEvent) is raised for the change in data.
                                m_EventRaised = false;
                                return;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Event to signal a change has been made to a parameter
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Resets the UI Control to the original parameter values.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(LibrarySearchScoringUIControl.ts.TraceInfo, Tm.Start);
            // Same sequence as Default: the UI is refreshed only when the reset changed something.
            bool changed = this.ResetUIControl();
            if (changed)
            {
                PopulateUIControl(m_CurrentParamSet);
                this.CheckForChangesAndSetIcon();
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Get or set whether error provider icons are shown in the UI control.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }   
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Associate the UI controls with the parameter settings.
        /// This is done in code as a backup for the variable names in case the resource strings 
        /// cannot be located, which would cause all form wide lookups to fail.
        /// </summary>
        private void AssociateControlsWithParamters() 
        {
            // A control's Tag holds the parameter key it edits. Each pair of radio buttons shares
            // one key because the two buttons are alternative values of the same parameter.
            this.m_chkBoxUseRTMatch.Tag = PSetLibrarySearchParameters.KeyUseRTMatch;
            this.m_radioBtnGaussian.Tag = PSetLibrarySearchParameters.KeyRTMatchPenalty;
            this.m_radioBtnTrapezoidal.Tag = PSetLibrarySearchParameters.KeyRTMatchPenalty;
            this.m_txtStandardDeviation.Tag = PSetLibrarySearchParameters.KeyStandardDeviation;
            this.m_txtRTRangeNoPenalty.Tag = PSetLibrarySearchParameters.KeyRTRangeNoPenalty;
            this.m_txtRTRange.Tag = PSetLibrarySearchParameters.KeyRTRange;
            this.m_txtRTCalibrationFile.Tag = PSetLibrarySearchParameters.KeyRTCalibrationFile;
            this.m_radioBtnMultiplicative.Tag = PSetLibrarySearchParameters.KeyRTPenalty;
            this.m_radioBtnAdditive.Tag = PSetLibrarySearchParameters.KeyRTPenalty;
            this.m_txtMaxRTPenalty.Tag = PSetLibrarySearchParameters.KeyMaxRTPenalty;

            // Populate the list with all the tool key names
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyRTMatchPenalty);
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyStandardDeviation);
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyRTRangeNoPenalty);
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyRTRange);
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyRTCalibrationFile);
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyRTPenalty);
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyMaxRTPenalty);
            m_ListOfKeys.Add(PSetLibrarySearchParameters.KeyUseRTMatch);

            // Populate the list with all the tool controls
            m_ListOfControls.Add(m_chkBoxUseRTMatch);
            m_ListOfControls.Add(m_radioBtnGaussian);
            m_ListOfControls.Add(m_radioBtnTrapezoidal);
            m_ListOfControls.Add(m_txtStandardDeviation);
            m_ListOfControls.Add(m_txtRTRangeNoPenalty);
            m_ListOfControls.Add(m_txtRTRange);
            m_ListOfControls.Add(m_txtRTCalibrationFile);
            m_ListOfControls.Add(m_radioBtnMultiplicative);
            m_ListOfControls.Add(m_radioBtnAdditive);
            m_ListOfControls.Add(m_txtMaxRTPenalty);

        }
      

        /// <summary>
        /// Click rather than CheckedChanged is used for the check box and radio buttons, so setting
        /// Checked from code in PopulateUIControl does not write back to the parameter set.
        /// </summary>
        private void EnableEventHandlers()
        {
            this.m_chkBoxUseRTMatch.Click += new EventHandler(m_chkBoxUseRTMatch_Click);
            this.m_radioBtnGaussian.Click += new EventHandler(m_radioBtnGaussian_Click);
            this.m_radioBtnTrapezoidal.Click += new EventHandler(m_radioBtnTrapezoidal_Click);
            // Each keystroke in a text box may raise PartialDataChangeEvent; the value itself is
            // committed only on Validating.
            this.m_txtStandardDeviation.KeyPress += ThrowPartialDataChangeEvent;
            this.m_txtStandardDeviation.Validating += new CancelEventHandler(TextBox_Validating);
            this.m_txtRTRangeNoPenalty.KeyPress += ThrowPartialDataChangeEvent;
            this.m_txtRTRangeNoPenalty.Validating += new CancelEventHandler(TextBox_Validating);
            this.m_txtRTRange.KeyPress += ThrowPartialDataChangeEvent;
            this.m_txtRTRange.Validating += new CancelEventHandler(TextBox_Validating);
            this.m_txtRTCalibrationFile.KeyPress += ThrowPartialDataChangeEvent;
            // The calibration file box has its own validator because the new path is applied to
            // the parameter set, which may load and reject the file.
            this.m_txtRTCalibrationFile.Validating += new CancelEventHandler(CalFile_Validating);
            this.m_radioBtnMultiplicative.Click += new EventHandler(m_radioBtnMultiplicative_Click);
            this.m_radioBtnAdditive.Click += new EventHandler(m_radioBtnAdditive_Click);
            this.m_txtMaxRTPenalty.KeyPress += ThrowPartialDataChangeEvent;
            this.m_txtMaxRTPenalty.Validating += new CancelEventHandler(TextBox_Validating);
            this.m_grpBoxMatchFactor.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_grpBoxRTmismatchpenatytype.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.m_btnBrowse.Click += new EventHandler(m_btnBrowse_Click);
        }

        /// <summary>
        /// Applies a calibration file path to the current set. e is null when called from the
        /// Browse button, so in that case nothing can be cancelled. The path is shown in the text
        /// box only if the assignment succeeds; on failure the previous path is put back in the
        /// box.
        /// </summary>
        private void SetCalibrationFilePath(string calFilename, CancelEventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                string lastTraceFilename = string.Empty;
                try
                {
                    // Cache the last trace file name in case the new file is invalid
                    lastTraceFilename = m_CurrentParamSet.RTCalibrationFile;
                    m_CurrentParamSet.RTCalibrationFile = calFilename;
                    m_txtRTCalibrationFile.Text = calFilename;

                    bool validationWarningPresent = UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_txtRTCalibrationFile);
                    // With no warning and a Validating call, cancelling keeps focus in the box. In
                    // every other case, including a call from Browse, change icons are updated and
                    // the set is validated again.
                    if (false == validationWarningPresent && e != null)
                    {
                        e.Cancel = true;
                    }
                    else // Potentially a new file
                    {
                        this.CheckForChangesAndSetIcon();
                        this.ValidateCurrentParameterSet();
                    }
                }
                // The file was not found and/or could not be read
                catch (IOException e1)
                {
                    m_txtRTCalibrationFile.Text = lastTraceFilename;
                    // If the whole set is invalid anyway, normal validation reports it and focus
                    // is not held. Only a set that is otherwise valid gets the file-specific
                    // warning below.
                    bool isValid = ((Parameter)m_CurrentParamSet).Validate();
                    if (false == isValid)
                    {
                        this.ValidateCurrentParameterSet();
                        return;
                    }
                    else
                    {
                        if (e != null)
                        {
                            e.Cancel = true;
                        }
                        // The timer is started so that UIControlUtilities.HandleTimerEvent can
                        // deal with the warning shown below.
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        string error;
                        // The exception message text decides whether the access-denied or the
                        // general load-error message is shown.
                        if (e1.Message.Contains("another process"))
                        {
                            error = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.Msg_DbFile_AccessDenied, calFilename);
                        }
                        else
                        {
                            error = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.Msg_DbFile_LoadError, calFilename);
                        }
                        // Existing icons are cleared first so that only the warning icon and
                        // tooltip for this file remain on the box.
                        ClearIcons(m_txtRTCalibrationFile);
                        m_WarningProvider.SetError(m_txtRTCalibrationFile, error);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_txtRTCalibrationFile, error);
                    }
                }
                // The file is not a valid calibration file
                catch (Exception e2)
                {
                    m_txtRTCalibrationFile.Text = lastTraceFilename;
                    bool isValid = ((Parameter)m_CurrentParamSet).Validate();
                    if (false == isValid)
                    {
                        this.ValidateCurrentParameterSet();
                        return;
                    }
                    else
                    {
                        if (e != null)
                        {
                            e.Cancel = true;
                        }
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                        string error;
                        // An empty path gets its own message instead of the invalid-file message
                        // with a blank name.
                        if (calFilename.Equals(string.Empty))
                        {
                            error = Properties.Resource.Msg_EmptyCalFieldValue;
                        }
                        else
                        {
                            error = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.Msg_InvalidCalFile, calFilename); ;
                        }

                        ClearIcons(m_txtRTCalibrationFile);
                        m_WarningProvider.SetError(m_txtRTCalibrationFile, error);
                        UIControlUtilities.SetToolTip(m_ToolTip, m_txtRTCalibrationFile, error);

                        // System errors need to be passed on
                        if (e2 is MSDAApplicationException)
                        {
                            throw;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// If the RT match penalty is Gaussian then disable RT Match Tolerance and RT Match Tolerance No Penalty and
        /// enable Standard Deviation, otherwise enable RT Match Tolerance and RT Match Tolerance No Penalty and
        /// disable Standard Deviation.
        /// </summary>
        private void EnableDisableRadioButtons()
        {
            // Requires m_CurrentParamSet to be bound. Gaussian uses only the standard deviation,
            // and trapezoidal uses only the two range boxes, so the unused inputs are disabled.
            if (m_CurrentParamSet.RTMatchPenalty == RTMatchPenalty.Gaussian)
            {
                m_txtRTRange.Enabled = false;
                m_txtRTRangeNoPenalty.Enabled = false;
                m_txtStandardDeviation.Enabled = true;
            }
            else
            {
                m_txtRTRange.Enabled = true;
                m_txtRTRangeNoPenalty.Enabled = true;
                m_txtStandardDeviation.Enabled = false;
            }
        }

        /// <summary>
        /// Disable event handlers.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_chkBoxUseRTMatch.Click -= m_chkBoxUseRTMatch_Click;
            m_radioBtnGaussian.Click -= new EventHandler(m_radioBtnGaussian_Click);
            m_radioBtnTrapezoidal.Click -= m_radioBtnTrapezoidal_Click;
            m_txtStandardDeviation.KeyPress -= this.ThrowPartialDataChangeEvent;
            m_txtStandardDeviation.Validating -= TextBox_Validating;
            m_txtRTRangeNoPenalty.KeyPress -= this.ThrowPartialDataChangeEvent;
            m_txtRTRangeNoPenalty.Validating -= TextBox_Validating;
            m_txtRTRange.KeyPress -= this.ThrowPartialDataChangeEvent;
            m_txtRTRange.Validating -= TextBox_Validating;
            m_txtRTCalibrationFile.KeyPress -= this.ThrowPartialDataChangeEvent;
            m_txtRTCalibrationFile.Validating -= this.TextBox_Validating;
            m_radioBtnMultiplicative.Click -= m_radioBtnMultiplicative_Click;
            m_radioBtnAdditive.Click -= m_radioBtnAdditive_Click;
            m_txtMaxRTPenalty.KeyPress -= this.ThrowPartialDataChangeEvent;
            m_txtMaxRTPenalty.Validating -= TextBox_Validating;
            m_grpBoxMatchFactor.MouseDown -= this.OnMouseDownOnGroupBox;
            m_grpBoxRTmismatchpenatytype.MouseDown -= this.OnMouseDownOnGroupBox;
            m_grpBoxMatchFactor.MouseDown -= this.OnMouseDownOnGroupBox;
            m_btnBrowse.Click -= m_btnBrowse_Click;
        }

        /// <summary>
        /// Populate the contents of the UI control
        /// </summary>
        private void PopulateUIControl(PSetLibrarySearchParameters paramSet)
        {
            if (paramSet != null)
            {


                // The cast assumes the set stores this key as EnumParameter<RTMatchPenalty>;
                // otherwise the switch throws. Any value other than the two known ones leaves the
                // radio buttons as they were.
                EnumParameter<RTMatchPenalty> RTMatchPenaltyEnumParam = paramSet[PSetLibrarySearchParameters.KeyRTMatchPenalty] as EnumParameter<RTMatchPenalty>;
                switch (RTMatchPenaltyEnumParam.Value)
                {
                    case RTMatchPenalty.Gaussian:
                        m_radioBtnGaussian.Checked = true;
                        break;

                    case RTMatchPenalty.Trapezoidal:
                        m_radioBtnTrapezoidal.Checked = true;
                        break;
                    default:
                        break;
                }

                // Enable the retention time controls only when RT matching is used
                if (paramSet.UseRTMatch)
                {
                    m_grpBoxRTmismatchpenatytype.Enabled = true;
                    groupBox1.Enabled = true;
                    m_btnBrowse.Enabled = true;
                    m_txtRTCalibrationFile.Enabled = true;
                    m_lblRTCalibrationFile.Enabled = true;
                    EnableDisableRadioButtons();
                }
                else
                {
                    m_grpBoxRTmismatchpenatytype.Enabled = false;
                    groupBox1.Enabled = false;
                    m_btnBrowse.Enabled = false;
                    m_txtRTCalibrationFile.Enabled = false;
                    m_lblRTCalibrationFile.Enabled = false;
                }
                // This reads m_CurrentParamSet rather than paramSet; both are the same object on
                // every call shown here. The max-penalty box sits inside the mismatch group, so it
                // stays unusable while RT matching is off.
                if (m_CurrentParamSet.RTPenalty == RTPenalty.additive)
                {
                    m_txtMaxRTPenalty.Enabled = true;
                }
                else
                {
                    m_txtMaxRTPenalty.Enabled = false;
                }
                // Setting Checked here does not raise Click, so the parameter set is not written
                // back.
                m_chkBoxUseRTMatch.Checked = m_CurrentParamSet.UseRTMatch;

                // The stored value is parsed with the current UI culture, multiplied by 60 and
                // rounded to whole seconds. For example, 0.25 becomes 15, and 0.0125 becomes 0.75,
                // which is shown as 1. Math.Round rounds halves to even, so 2.5 shows as 2.
                double temp1 = Convert.ToDouble(paramSet[PSetLibrarySearchParameters.KeyStandardDeviation].ValueString, CultureInfo.CurrentUICulture);
                temp1 = Math.Round(temp1 * 60);
                m_txtStandardDeviation.Text = temp1.ToString();

                double temp2 = Convert.ToDouble(paramSet[PSetLibrarySearchParameters.KeyRTRange].ValueString, CultureInfo.CurrentUICulture);
                temp2 = Math.Round(temp2 * 60);
                m_txtRTRange.Text = temp2.ToString();

                double temp3 = Convert.ToDouble(paramSet[PSetLibrarySearchParameters.KeyRTRangeNoPenalty].ValueString, CultureInfo.CurrentUICulture);
                temp3 = Math.Round(temp3 * 60);
                m_txtRTRangeNoPenalty.Text = temp3.ToString();

                m_txtRTCalibrationFile.Text = paramSet[PSetLibrarySearchParameters.KeyRTCalibrationFile].ValueString;
                EnumParameter<RTPenalty> RTPenaltyEnumParam = paramSet[PSetLibrarySearchParameters.KeyRTPenalty] as EnumParameter<RTPenalty>;
                switch (RTPenaltyEnumParam.Value)
                {
                    case RTPenalty.multiplicative:
                        m_radioBtnMultiplicative.Checked = true;
                        break;

                    case RTPenalty.additive:
                        m_radioBtnAdditive.Checked = true;
                        break;
                    default:
                        break;
                }
                // The max penalty is shown exactly as stored, with no unit conversion.
                m_txtMaxRTPenalty.Text = paramSet[PSetLibrarySearchParameters.KeyMaxRTPenalty].ValueString;

            }
        }

        /// <summary>
        /// Display the labels for each parameter where appropriate
        /// </summary>
        private void DisplayLabels()
        {
            m_chkBoxUseRTMatch.Text = m_CurrentParamSet[PSetLibrarySearchParameters.KeyUseRTMatch].DisplayName;
            m_radioBtnGaussian.Text = BaseUtilities.GetEnumString(RTMatchPenalty.Gaussian, true);
            m_radioBtnTrapezoidal.Text = BaseUtilities.GetEnumString(RTMatchPenalty.Trapezoidal, true);
            m_lblStandardDeviation.Text = m_CurrentParamSet[PSetLibrarySearchParameters.KeyStandardDeviation].DisplayName;
            m_lblRTRangeNoPenalty.Text = m_CurrentParamSet[PSetLibrarySearchParameters.KeyRTRangeNoPenalty].DisplayName;
            m_lblRTRange.Text = m_CurrentParamSet[PSetLibrarySearchParameters.KeyRTRange].DisplayName;
            m_lblRTCalibrationFile.Text = m_CurrentParamSet[PSetLibrarySearchParameters.KeyRTCalibrationFile].DisplayName;
            m_radioBtnMultiplicative.Text = BaseUtilities.GetEnumString(RTPenalty.multiplicative, true);
            m_radioBtnAdditive.Text = BaseUtilities.GetEnumString(RTPenalty.additive, true);
            m_lblMaxRTPenalty.Text = m_CurrentParamSet[PSetLibrarySearchParameters.KeyMaxRTPenalty].DisplayName;
            m_grpBoxRTmismatchpenatytype.Text = Properties.Resource.m_grpBoxRTMismatchPenatyType;
        }

        /// <summary>
        /// Validate the current parameter set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // When the set is valid, the icons are refreshed for all keys at once. When it is not,
            // each control is processed, which also rebuilds m_ErrorInfo for
            // IParamControl.ErrorMessage.
            if (((Parameter)m_CurrentParamSet).Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_chkBoxUseRTMatch, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_radioBtnGaussian, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_radioBtnTrapezoidal, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtStandardDeviation, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtRTRangeNoPenalty, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtRTRange, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtRTCalibrationFile, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_radioBtnMultiplicative, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_radioBtnAdditive, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_txtMaxRTPenalty, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Reset the state so no error icons are displayed.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        /// <summary>
        /// Throw a field specific change event
        /// </summary> 
        /// <param name="sender">The control involved.</param>
        /// <param name="e">Not used.</param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            // A field that shows an error or warning clears its icons and raises the event on
            // every keystroke. Otherwise the event is raised only once, until ParameterSets binds
            // new sets and resets m_EventRaised.
            if (m_ErrorProvider.GetError(control) != string.Empty || m_WarningProvider.GetError(control) != string.Empty)
            {
                ClearIcons(control);
                // The event is raised asynchronously, so handlers run after this key press has
                // been processed.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                //Raise the event only once.
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// Event handler to update UIControl
        /// </summary>
        /// <param name="sender">calling object (not used)</param>
        /// <param name="e">not used</param>
        private void CalFile_Validating(object sender, CancelEventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                // After applying the path, the box is resynced from the set, so a rejected path
                // shows the last accepted one. The checks below run even when
                // SetCalibrationFilePath already ran them.
                SetCalibrationFilePath(m_txtRTCalibrationFile.Text, e);
                m_txtRTCalibrationFile.Text = m_CurrentParamSet.RTCalibrationFile;
                
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Assigns the value typed in a text box to its parameter (the Tag names it). The retention
        /// time boxes show seconds and the set keeps minutes, so their value is divided by 60. A
        /// value that is no number puts the previous one back and shows a warning.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (m_CurrentParamSet == null || textBox == null)
            {
                return;
            }
            string key = textBox.Tag as string;
            IDoubleParameter parameter = m_CurrentParamSet[key] as IDoubleParameter;
            string userText = textBox.Text;
            try
            {
                double value = Convert.ToDouble(userText, CultureInfo.CurrentUICulture);
                parameter.Value = IsShownInSeconds(key) ? value / 60 : value;
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            catch (SystemException exception)
            {
                textBox.Text = DisplayText(m_CurrentParamSet, key);
                ClearIcons(textBox);
                string reason = exception is FormatException
                    ? string.Format(CultureInfo.CurrentUICulture, Properties.Resource.ValueMustBe, m_OriginalParamSet[key].LimitString(true))
                    : exception.Message;
                if (userText.Trim() == string.Empty)
                {
                    userText = Properties.Resource.Empty;
                }
                string message = string.Format(CultureInfo.CurrentUICulture, Properties.Resource.NotValidVal, userText, reason);
                m_WarningProvider.SetError(textBox, message);
                UIControlUtilities.SetToolTip(m_ToolTip, textBox, message);
                m_Timer.Enabled = true;
                m_Timer.Start();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Whether the parameter is a retention time tolerance, shown in seconds.
        /// </summary>
        private static bool IsShownInSeconds(string key)
        {
            return key == PSetLibrarySearchParameters.KeyStandardDeviation
                || key == PSetLibrarySearchParameters.KeyRTRange
                || key == PSetLibrarySearchParameters.KeyRTRangeNoPenalty;
        }

        /// <summary>
        /// The text a parameter shows in its control (retention time tolerances in whole seconds).
        /// </summary>
        private static string DisplayText(PSetLibrarySearchParameters paramSet, string key)
        {
            if (IsShownInSeconds(key))
            {
                return Math.Round((paramSet[key] as IDoubleParameter).Value * 60).ToString();
            }
            return paramSet[key].ValueString;
        }

        /// <summary>
        /// Marks each control whose parameter differs from the original set with the change icon,
        /// showing the original value; of the radio buttons only the checked one is marked.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            foreach (Control control in m_ListOfControls)
            {
                RadioButton radioButton = control as RadioButton;
                if (radioButton != null && !radioButton.Checked)
                {
                    m_ChangeProvider.SetError(radioButton, string.Empty);
                    continue;
                }
                string key = control.Tag as string;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                    DisplayText(m_OriginalParamSet, key), m_ToolTip);
            }
        }

        /// <summary>
        /// Handles the Timer event
        /// </summary>
        /// <param name="sender">not used</param> 
        /// <param name="e">not used</param> 
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clear the Icons for the control.
        /// </summary>
        /// <param name="control">The control in question</param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Handler for Mouse down event on Group boxes
        /// </summary> 
        /// <param name="sender">The control object being passed.</param>
        /// <param name="e">Arguments for mouse down.</param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Clicks on the group boxes are passed to this control's own OnMouseDown, so the base
            // control sees them as clicks on itself.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Handler for Browse button click
        /// </summary>
        /// <param name="sender">The sender object.</param> 
        /// <param name="e">Browse button arguments.</param>
        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenRTDialog = new OpenFileDialog();
            OpenRTDialog.Title = Properties.Resource.Msg_OpenCalFile;
            // InitialDirectory receives the stored file path, not its folder. RestoreDirectory
            // puts the process working directory back after the dialog closes.
            OpenRTDialog.InitialDirectory = m_CurrentParamSet.RTCalibrationFile;
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append( Properties.Resource.CSVFiles);
            strBuilder.Append("|*.csv");
            OpenRTDialog.Filter = strBuilder.ToString();
            OpenRTDialog.RestoreDirectory = true;
            if (OpenRTDialog.ShowDialog() == DialogResult.OK)
            {
                // A null CancelEventArgs is passed because there is no Validating event to cancel
                // on this path.
                SetCalibrationFilePath(OpenRTDialog.FileName, null);
            }
        }

        /// <summary> 
        /// Event handler for Use RT Match Factor
        /// </summary> 
        /// <param name="sender">The sender object.</param>
        /// <param name="e">UseRTMatch Click arguments.</param>
        private void m_chkBoxUseRTMatch_Click(object sender, EventArgs e)
        {
            // Enable the retention time controls only when RT matching is used
            m_CurrentParamSet.UseRTMatch = m_chkBoxUseRTMatch.Checked;
            if (m_chkBoxUseRTMatch.Checked)
            {
                m_grpBoxRTmismatchpenatytype.Enabled = true;
                groupBox1.Enabled = true;
                m_btnBrowse.Enabled = true;
                m_txtRTCalibrationFile.Enabled = true;
                m_lblRTCalibrationFile.Enabled = true;
                EnableDisableRadioButtons();
            }
            else
            {
                m_grpBoxRTmismatchpenatytype.Enabled = false;
                groupBox1.Enabled = false;
                m_btnBrowse.Enabled = false;
                m_txtRTCalibrationFile.Enabled = false;
                m_lblRTCalibrationFile.Enabled = false;
            }
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// If RT matching is used then set the RTMatchPenalty to Trapezoidal
        /// in CurrentParamSet and call EnableDisableRadioButtons()
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Trapezoidal button arguments.</param>
        private void m_radioBtnTrapezoidal_Click(object sender, EventArgs e)
        {
            // While RT matching is off, a click does not change the stored penalty type, but
            // change and validation state are still refreshed.
            if (m_chkBoxUseRTMatch.Checked)
            {
                m_CurrentParamSet.RTMatchPenalty = RTMatchPenalty.Trapezoidal;
                EnableDisableRadioButtons();
            }
            
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Set the RTPenalty to multiplicative in CurrentParamSet
        /// and disable the maximum RT penalty
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Multiplicative button arguments.</param>
        private void m_radioBtnMultiplicative_Click(object sender, EventArgs e)
        {
            m_CurrentParamSet.RTPenalty = RTPenalty.multiplicative;
            // Multiplicative has no maximum, so the max-penalty box is disabled. Its stored value
            // is kept.
            m_txtMaxRTPenalty.Enabled = false;
            
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Set the RTPenalty to additive in CurrentParamSet
        /// and enable the maximum RT penalty
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Additive button arguments.</param>
        private void m_radioBtnAdditive_Click(object sender, EventArgs e)
        {
            m_CurrentParamSet.RTPenalty = RTPenalty.additive;
            m_txtMaxRTPenalty.Enabled = true;
            
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary> 
        /// If RT matching is used then set the RTMatchPenalty to Gaussian
        /// in CurrentParamSet and call EnableDisableRadioButtons()
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Gaussian button arguments.</param>
        private void m_radioBtnGaussian_Click(object sender, EventArgs e)
        {
            // This mirrors the trapezoidal handler: the stored type changes only when RT matching
            // is on.
            if (m_chkBoxUseRTMatch.Checked)
            {
                m_CurrentParamSet.RTMatchPenalty = RTMatchPenalty.Gaussian;
                EnableDisableRadioButtons();
            }
            
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        #endregion

        #region Fields
        private PSetLibrarySearchParameters m_OriginalParamSet;
        private PSetLibrarySearchParameters m_CurrentParamSet;
        private System.Collections.Generic.List<string> m_ListOfKeys = new System.Collections.Generic.List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Only stored and returned by ShowErrorProviderIcons; no other member here reads it.
        /// </summary>
        bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Set once a partial-data event has been raised for this binding; ParameterSets clears it.
        /// </summary>
        private bool m_EventRaised = false;
        #endregion
    }
}
