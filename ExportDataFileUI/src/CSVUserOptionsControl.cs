/*
 * Backs a WinForms options panel for exporting mass-spectrometry data files, where most options
 * live both in a private field exposed by a property and in a control, kept in step in both
 * directions. User edits go from control events to handlers that validate the text, show or clear
 * an error icon on the text box, store the parsed value in a property and raise
 * ExportParamsChangeEvent. Programmatic sets go through property setters that update the controls,
 * detaching that control's own change handler meanwhile so it does not run again. A text box's
 * value is stored only when it validates, so a property keeps its last good value while the box
 * shows an error. The validators share one error-message field that callers read straight after a
 * failed check, and ValidateParameters reruns the checks for the options that are switched on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using System.IO;
using Agilent.MassSpectrometry.GUI.ExportDataFileUI;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class CSVUserOptionsControl : UserControl
    {
        /// <summary>
        /// Order matters here: the combos must be filled before InitializeProperties, because the
        /// defaults select combo items by their text and the resulting SelectedIndexChanged
        /// handlers parse those items. The error provider must exist before the defaults pass,
        /// which clears icons through it. Handlers are wired first so the defaults run through
        /// them, but ExportParamsChangeEvent has no subscribers yet, so nothing outside is notified
        /// during construction.
        /// </summary>
        public CSVUserOptionsControl()
        {
            this.InitializeComponent();
            // Wiring must follow InitializeComponent because the controls are created there; the
            // designer code itself attaches no handlers.
            EnableEventHandlers();
            m_errProvider = new CoreUIErrorProvider(this);
            // NeverBlink keeps the icon steady for as long as an invalid entry remains.
            m_errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_errProvider.Icon = ExportDataFileUI.Resources.Resource.erroricon;
            // Adding items to an empty combo leaves its selection at -1, so filling raises no
            // SelectedIndexChanged; the first selections come from the defaults pass below.
            FillTextDelimiterCombo();
            FillExportFileTypeCombo();
            FillMSLevelCombo();
            // Applies the default options to both the properties and the controls, the same path
            // an explicit reset takes.
            InitializeProperties();
        }


        #region Event
        /// <summary>
        /// Same shape as System.EventHandler; the handlers raise it with this control as sender and
        /// EventArgs.Empty after an option's stored value may have changed.
        /// </summary>
        public delegate void DelegateExportParamsChangeEvent(object sender, EventArgs args);

        // Fires when any of option has updated.
        public event DelegateExportParamsChangeEvent ExportParamsChangeEvent;
        #endregion

        #region Constant
        /// <summary>
        /// Inclusive bounds for the m/z filter range checked in ValidateMZFilterCSVTransParam: e.g.
        /// 10-30000 passes, while 9-100 fails on its start and 50-30001 on its end.
        /// </summary>
        const int mzRangeMinLimit = 10;
        const int mzRangeMaxLimit = 30000;
        #endregion

        #region Private Data
        /// <summary>
        /// Backs IsAbsolutePath: true when output goes to the folder typed in m_TxtLocation rather
        /// than next to the input file.
        /// </summary>
        bool m_NewLocation = false;
        /// <summary>
        /// Last destination that passed ValidateDestinationPathCSVTransParam (or the empty
        /// default); m_TxtLocation.Text may differ from it while an invalid entry is shown.
        /// </summary>
        string m_DestinationPath = null;
        bool m_OverWrite = false;
        /// <summary>
        /// Backs MSLevelValue; kept equal to the enum name selected in m_MSLevelCombo by the
        /// property setter and by OnMSLevelChanged.
        /// </summary>
        MSLevel m_MSLevel;
        bool m_IsRTFilterApplicable = false;
        /// <summary>
        /// Set by RestoreDefaultCSVTransParams to the range CreateRange builds from an empty
        /// string, so after construction these are not null even while the filters are off.
        /// </summary>
        IRange m_RTFilterRange = null;
        bool m_IsMZFilterApplicable = false;
        IRange m_MZFilterRange = null;
        /// <summary>
        /// The numeric values below are written only from text that validated, or directly by the
        /// defaults pass, so each keeps its last good value while its text box shows an error.
        /// </summary>
        double m_ProfileAbsThreshold = 0;
        bool m_IsProfileAbsThresholdApplicable = false;
        bool m_LimitPeakCount = false; // indicates whether Peak threshold parameter 'Maximum peak count' is applicable or not
        bool m_IsAbsThresholdApplicable = false; // indicates whether Peak threshold parameter 'Absolute peak threshold' is applicable or not
        bool m_IsPctThresholdApplicable = false; // indicates whether Peak threshold parameter 'Percentage peak threshold' is applicable or not
        double m_AbsThreshold = 0;
        double m_PerThreshold = 0;
        int m_MaxPkCount = 0;
        ExportFileTypes m_ExportFileType = ExportFileTypes.OfflineCSV;
        TextDelimiterTypes m_TextDelimiter = TextDelimiterTypes.Comma;
        ProfileExportMode m_ProfileExportMode = ProfileExportMode.Peak;
        bool m_Active = false;
        /// <summary>
        /// Shared by every validator: set to the failure message just before a validator returns
        /// false and read by the caller right after. It is not cleared on success, so it is
        /// meaningful only after a false result.
        /// </summary>
        string m_ErrMesg = string.Empty;
        /// <summary>
        /// Created in the constructor after the handlers are wired; every error icon in the control
        /// goes through it.
        /// </summary>
        CoreUIErrorProvider m_errProvider;
        /// <summary>
        /// Records the MS level chosen while the OfflineTransform file type is active, and is put
        /// back to MS1Spectrum when OfflineCSV is chosen.
        /// </summary>
        private MSLevel msLevelForNewCsvFormat = MSLevel.MS1Spectrum;
        #endregion

        #region Private Methods
        /// <summary>
        /// Called when Percentage threshold check box is clicked
        /// </summary>
        private void OnChkBoxPctThresholdCheckedChanged(object sender, EventArgs e)
        {
            CheckBox ChkThreshold = sender as CheckBox;
            if (null != ChkThreshold)
            {
                // Going through the property toggles m_TxtPctThreshold.Enabled, which runs
                // OnTxtPctThresholdEnabledChanged; the property re-sets Checked to the same value
                // with this handler detached, so there is no recursion.
                IsPercentageThresholdApplicable = m_ChkBoxPctThreshold.Checked;
                if (ChkThreshold.Checked)
                {
                    // Checking the box validates whatever text is already there, so a stale
                    // invalid value is flagged at once instead of waiting for focus to leave the
                    // box.
                    if (!ValidatePerthresholdCSVTransParam())
                    {
                        m_errProvider.SetError(m_TxtPctThreshold, m_ErrMesg);
                    }

                }
                else
                {
                    // Unchecking clears the icon, because a switched-off option is skipped by
                    // ValidateParameters.
                    m_errProvider.SetError(m_TxtPctThreshold, string.Empty);
                }
            }

            // Raised whether or not the text validated; a subscriber can call ValidateParameters
            // to learn whether the options are usable.
            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Called when check boxes for MaxPeak count is clicked
        /// </summary>
        private void OnChkBoxLimitPeakCountCheckedChanged(object sender, EventArgs e)
        {
            CheckBox ChkMaxPeakCount = sender as CheckBox;
            if (null != ChkMaxPeakCount)
            {
                // Same pattern as the percentage check box: the property toggles
                // m_TxtMaxPkCount.Enabled, which also runs OnTxtMaxPkCountEnabledChanged.
                IsMaxPeakCountApplicable = m_ChkBoxLimitPeakCount.Checked;

                if (ChkMaxPeakCount.Checked)
                {
                    // An empty box gives the blank-field message; text such as 2.5, or a number
                    // past Int32.MaxValue, fails Convert.ToInt32 and gives the invalid-value
                    // message.
                    if (!ValidateMaxPeakCountCSVTransParam())
                    {
                        m_errProvider.SetError(m_TxtMaxPkCount, m_ErrMesg);
                    }
                }
                else
                {
                    m_errProvider.SetError(m_TxtMaxPkCount, string.Empty);
                }
            }

            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Called when Absolute threshold check box is clicked
        /// </summary>
        private void OnChkBoxAbsThresholdCheckedChanged(object sender, EventArgs e)
        {
            CheckBox ChkThreshold = sender as CheckBox;
            if (null != ChkThreshold)
            {
                // The absolute threshold shares ValidateAbsoluteThreshold with the profile
                // threshold and passes its own text, whereas the percentage and peak-count
                // validators read their boxes directly.
                IsAbsoluteThresholdApplicable = m_ChkBoxAbsThreshold.Checked;
                if (ChkThreshold.Checked)
                {
                    if (!ValidateAbsoluteThreshold(m_TxtAbsThreshold.Text))
                    {
                        m_errProvider.SetError(m_TxtAbsThreshold, m_ErrMesg);
                    }
                }
                else
                {
                    m_errProvider.SetError(m_TxtAbsThreshold, string.Empty);
                }
            }

            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Called when Different Location Option Checked.
        /// </summary>
        private void OnDifferentLocationOptionCheckedChanged(object sender, EventArgs e)
        {
            RadioButton optionChecked = sender as RadioButton;
            if (null != optionChecked)
            {
                // Runs on both check and uncheck: the path box and browse button follow this
                // radio's state, which is how they get disabled when IsAbsolutePath is set to
                // false and the other radio takes the check.
                m_ButtonBrowse.Enabled = optionChecked.Checked;
                m_TxtLocation.Enabled = optionChecked.Checked;

                if (optionChecked.Checked)
                {
                    // The property re-checks this radio with this handler detached, so assigning
                    // it here does not recurse.
                    IsAbsolutePath = true;

                    // The current text is validated at once; with an empty box this gives the
                    // blank-field message.
                    if (!ValidateDestinationPathCSVTransParam())
                    {
                        m_errProvider.SetError(m_TxtLocation, m_ErrMesg);
                    }
                }
                else
                {
                    // Leaving this option clears the icon, because the path is then neither used
                    // nor checked by ValidateParameters.
                    m_errProvider.SetError(m_TxtLocation, string.Empty);
                }
                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// Called when Browse button is clicked.
        /// </summary>
        private void OnBrowseButtonClicked(object sender, EventArgs e)
        {
            // Cleared first so an old error does not stay if the chosen path now validates.
            m_errProvider.SetError(m_TxtLocation, string.Empty);
            m_FolderBrowserDialog.Description = "Select destination location for Exportd file(s):";
            // On Cancel the text keeps its old value but is still validated below, so a previously
            // typed invalid path is flagged again.
            if (DialogResult.OK == m_FolderBrowserDialog.ShowDialog())
            {
                // Assigning Text also runs OnTextBoxValueChanged, which clears the icon once more
                // before the check below.
                m_TxtLocation.Text = m_FolderBrowserDialog.SelectedPath;
            }
            if (ValidateDestinationPathCSVTransParam())
            {
                // Only a path that validates is stored; a chosen folder that exists passes at the
                // first Directory.Exists check.
                DestinationPath = m_TxtLocation.Text;
            }
            else
            {
                m_errProvider.SetError(m_TxtLocation, m_ErrMesg);
            }
            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }

        }

        /// <summary>
        /// Called when Same Location Option is Checked.
        /// </summary>
        private void OnSameLocationOptionCheckedChanged(object sender, EventArgs e)
        {
            RadioButton optionChecked = sender as RadioButton;
            if (null != optionChecked)
            {
                // Only the checking event changes state here; when this radio unchecks, the
                // different-location handler does the work.
                if (optionChecked.Checked)
                {
                    // The property re-checks this radio with its handler detached, so there is no
                    // recursion.
                    IsAbsolutePath = false;
                    m_errProvider.SetError(m_TxtLocation, string.Empty);
                }

                // Raised on both check and uncheck, so one switch between the two location radios
                // notifies subscribers from both radios' handlers.
                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// Called when ask to overwrite option checkbox changed.
        /// </summary>
        private void OnAskToOverwriteOptionCheckedChanged(object sender, EventArgs e)
        {
            RadioButton optionChecked = sender as RadioButton;
            if (null != optionChecked)
            {
                // The two overwrite radios share a group box, so this one unchecking means the
                // other was checked; both directions are mapped to Overwrite here.
                if (optionChecked.Checked)
                {
                    // Setting Overwrite to false re-checks this radio with this handler detached;
                    // it is already checked, so no further event follows.
                    Overwrite = false;
                }
                else
                {
                    // Setting Overwrite to true checks m_OptionAlwaysOverwrite with its own
                    // handler detached; it is already checked by the user, so nothing more runs.
                    Overwrite = true;
                }

                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// Called when always overwrite option checkbox changed.
        /// </summary>
        private void OnAlwaysOverwriteOptionCheckedChanged(object sender, EventArgs e)
        {
            RadioButton optionChecked = sender as RadioButton;
            if (null != optionChecked)
            {
                // Reads the field instead of the sender; they are the same control, because only
                // m_OptionAlwaysOverwrite is wired to this handler.
                if (m_OptionAlwaysOverwrite.Checked)
                {
                    Overwrite = true;
                }
                else
                {
                    Overwrite = false;
                }

                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// Called when option radio button checkbox changed, indicating whether transform results is to be exported or not.
        /// </summary>
        private void OnProfileExportModeChanged(object sender, EventArgs e)
        {
            RadioButton transformFormatResultsCheckBox = sender as RadioButton;
            if (transformFormatResultsCheckBox != null)
            {
                // Both profile-mode radios share this handler, and a switch fires it twice: once
                // for the radio that unchecks, ignored here, and once for the one that checks.
                if (transformFormatResultsCheckBox.Checked)
                {
                    // Any sender other than m_OptionPeakOnly means profile mode; the only other
                    // radio wired here is m_OptionProfileOnly.
                    if (transformFormatResultsCheckBox == m_OptionPeakOnly)
                    {
                        // When only Peak results are selected reset the profile to peak options
                        ProfileDataExportMode = ProfileExportMode.Peak;
                    }
                    else
                    {
                        // The setter assigns m_OptionProfileOnly.Checked again; it is already
                        // true, so no new event fires, and the call ends after
                        // EnableProfileToPeakChkBox updates the profile threshold controls.
                        ProfileDataExportMode =ProfileExportMode.Profile;
                    }

                    if (null != ExportParamsChangeEvent)
                    {
                        EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                    }
                }
            }
        }

        /// <summary>
        /// Validates the Destination Location Path.
        /// </summary>
        private void OnTxtLocationValidating(object sender, CancelEventArgs e)
        {
            TextBox DestinationPath = sender as TextBox;
            if (DestinationPath != null)
            {
                // Cleared first so that only the result of this check is shown.
                m_errProvider.SetError(DestinationPath, string.Empty);
                // e.Cancel is never set, so focus may leave the box with an invalid path; the icon
                // and ValidateParameters report it instead.
                if (ValidateDestinationPathCSVTransParam())
                {
                    // The this qualifier is needed because the local variable shares the
                    // property's name.
                    this.DestinationPath = DestinationPath.Text;
                    // Seeds the folder dialog with a typed valid path, so the next Browse click
                    // starts from that folder.
                    m_FolderBrowserDialog.SelectedPath = DestinationPath.Text + Path.DirectorySeparatorChar;
                }
                else
                {
                    m_errProvider.SetError(DestinationPath, m_ErrMesg);
                }
                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }

            }
        }

        /// <summary>
        /// Validates the Max Peak Count value.
        /// </summary>
        private void OnTxtMaxPkCountValidating(object sender, CancelEventArgs e)
        {
            TextBox MaxPeakCount = sender as TextBox;
            // Reads m_TxtMaxPkCount directly rather than the sender; the two are the same box,
            // since only it is wired to this handler.
            if (ValidateMaxPeakCountCSVTransParam())
            {
                // Convert.ToInt32 accepts the text here because it has just passed the same
                // conversion inside the validator; e.g. " 42 " stores 42, surrounding spaces
                // allowed.
                this.MaxPeakCount = Convert.ToInt32(MaxPeakCount.Text);
            }
            else
            {
                // On failure MaxPeakCount keeps its previous value; the icon is removed again on
                // the next edit, by OnTextBoxValueChanged.
                m_errProvider.SetError(MaxPeakCount, m_ErrMesg);
            }

            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Validates the Percentage threshold value.
        /// </summary>
        private void OnTxtPctThresholdValidating(object sender, CancelEventArgs e)
        {
            TextBox Percentage = sender as TextBox;
            if (ValidatePerthresholdCSVTransParam())
            {
                PercentageThreshold = Convert.ToDouble(Percentage.Text);
            }
            else
            {
                m_errProvider.SetError(Percentage, m_ErrMesg);
            }

            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Validates the Absolute threshold value.
        /// </summary>
        private void OnTxtAbsThresholdValidating(object sender, CancelEventArgs e)
        {
            TextBox Absolute = sender as TextBox;
            // Validation and conversion read the same text, so any value that passes the >= 0
            // check converts without error.
            if (ValidateAbsoluteThreshold(Absolute.Text))
            {
                // A valid entry is stored even when the option's check box is off;
                // ValidateParameters decides later whether it matters.
                AbsoluteThreshold = Convert.ToDouble(Absolute.Text);
            }
            else
            {
                m_errProvider.SetError(Absolute, m_ErrMesg);
            }

            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Validates the Max peak count value when the enabled property is changed.
        /// </summary>
        private void OnTxtMaxPkCountEnabledChanged(object sender, EventArgs e)
        {
            TextBox txtMaxPkCounte = sender as TextBox;
            if (null != txtMaxPkCounte)
            {
                // Enabled turns true when the max-count option is switched on, so a leftover
                // invalid entry is flagged at that moment.
                if (txtMaxPkCounte.Enabled)
                {
                    if (!ValidateMaxPeakCountCSVTransParam())
                    {
                        m_errProvider.SetError(txtMaxPkCounte, m_ErrMesg);
                        // EnabledChanged handlers raise no ExportParamsChangeEvent; the check-box
                        // handler that toggled Enabled raises it.
                        return;
                    }
                }
                else
                {
                    // A disabled option is not validated for export, so its icon is removed.
                    m_errProvider.SetError(txtMaxPkCounte, string.Empty);
                }
            }

        }

        /// <summary>
        /// Validates the percentage threshold value when the enable property is changed.
        /// </summary>
        private void OnTxtPctThresholdEnabledChanged(object sender, EventArgs e)
        {
            TextBox txtPctThreshold = sender as TextBox;
            if (null != txtPctThreshold)
            {
                // Enabled turns true when the percentage option is switched on; the same 0 to
                // below 100 rule applies as in the Validating handler.
                if (txtPctThreshold.Enabled)
                {
                    if (!ValidatePerthresholdCSVTransParam())
                    {
                        m_errProvider.SetError(txtPctThreshold, m_ErrMesg);
                        return;
                    }
                }
                else
                {
                    m_errProvider.SetError(txtPctThreshold, string.Empty);
                }
            }
        }

        /// <summary>
        /// Validates the Absolute Threshold value when the enable property is changed.
        /// </summary>
        private void OnTxtAbsThresholdEnabledChanged(object sender, EventArgs e)
        {
            TextBox txtAbsThreshold = sender as TextBox;

            if (null != txtAbsThreshold)
            {
                // Revalidates the current text when the absolute option is switched on and clears
                // the icon when it is switched off.
                if (txtAbsThreshold.Enabled)
                {
                    if (!ValidateAbsoluteThreshold(txtAbsThreshold.Text))
                    {
                        m_errProvider.SetError(txtAbsThreshold, m_ErrMesg);
                        return;
                    }
                }
                else
                {
                    m_errProvider.SetError(txtAbsThreshold, string.Empty);
                }
            }
        }

        /// <summary>
        /// Validates the Profile Absolute Threshold value.
        /// </summary>
        private void OnTxtProfileAbsThresholdValidating(object sender, CancelEventArgs e)
        {
            TextBox txtProfileAbsThreshold = sender as TextBox;

            if (null != txtProfileAbsThreshold)
            {
                // The profile threshold follows the same >= 0 rule as the peak absolute threshold;
                // e.g. 0 passes and -1 fails.
                if (ValidateAbsoluteThreshold(txtProfileAbsThreshold.Text))
                {
                    // Stored only after the text validated, so ProfileAbsoluteThreshold never
                    // receives text that failed the check.
                    ProfileAbsoluteThreshold = Convert.ToDouble(txtProfileAbsThreshold.Text);
                }
                else
                {
                    m_errProvider.SetError(txtProfileAbsThreshold, m_ErrMesg);
                }

                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// Validates the Absolute threshold value when the enable property is changed.
        /// </summary>
        private void OnTxtProfileAbsThresholdEnabledChanged(object sender, EventArgs e)
        {
            TextBox txtProfileAbsThreshold = sender as TextBox;

            if (null != txtProfileAbsThreshold)
            {
                // Enabled here can be set by IsProfileAbsoluteThresholdApplicable or by
                // EnableProfileToPeakChkBox, so switching to profile mode with the option on also
                // revalidates the text.
                if (txtProfileAbsThreshold.Enabled)
                {
                    if (!ValidateAbsoluteThreshold(txtProfileAbsThreshold.Text))
                    {
                        m_errProvider.SetError(txtProfileAbsThreshold, m_ErrMesg);
                        return;
                    }
                }
                else
                {
                    m_errProvider.SetError(txtProfileAbsThreshold, string.Empty);
                }
            }
        }

        /// <summary>
        /// Called when profile absolute threshold check box is toggled.
        /// </summary>
        private void OnChkBoxProfileAbsThresholdCheckedChanged(object sender, EventArgs e)
        {
            CheckBox ChkProfileAbsThreshold = sender as CheckBox;
            if (ChkProfileAbsThreshold != null)
            {
                // The property sets the text box's Enabled from the check state alone;
                // EnableProfileToPeakChkBox is where profile mode is also taken into account.
                IsProfileAbsoluteThresholdApplicable = m_ChkBoxProfileAbsThreshold.Checked;
                if (ChkProfileAbsThreshold.Checked)
                {
                    if (!ValidateAbsoluteThreshold(m_TxtProfileAbsThreshold.Text))
                    {
                        m_errProvider.SetError(m_TxtProfileAbsThreshold, m_ErrMesg);
                    }
                }
                else
                {
                    m_errProvider.SetError(m_TxtProfileAbsThreshold, string.Empty);
                }
            }

            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Called when rt filter check box is toggled.
        /// </summary>
        private void OnChkBoxRTFilterCheckedChanged(object sender, EventArgs e)
        {
            CheckBox ChkRTFilter = sender as CheckBox;
            if (ChkRTFilter != null)
            {
                // A retention-time range needs non-blank text, a start >= 0 and an end not below
                // the start; e.g. 2-5 passes, 5-2 fails.
                IsRTFilterApplicable = m_ChkBoxRTFilter.Checked;
                if (ChkRTFilter.Checked)
                {
                    if (!ValidateRTFilterCSVTransParam())
                    {
                        m_errProvider.SetError(m_TxtRTFilter, m_ErrMesg);
                    }
                }
                else
                {
                    m_errProvider.SetError(m_TxtRTFilter, string.Empty);
                }
            }

            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }

        }

        /// <summary>
        /// Called when mz filter check box is toggled.
        /// </summary>
        private void OnChkBoxMZFilterCheckedChanged(object sender, EventArgs e)
        {
            CheckBox ChkMZFilter = sender as CheckBox;
            if (ChkMZFilter != null)
            {
                // The m/z range adds the mzRangeMinLimit and mzRangeMaxLimit bounds; e.g. 100-500
                // passes, while 5-100 fails because its start is below 10.
                IsMZFilterApplicable = m_ChkBoxMZFilter.Checked;
                if (ChkMZFilter.Checked)
                {
                    if (!ValidateMZFilterCSVTransParam())
                    {
                        m_errProvider.SetError(m_TxtMZFilter, m_ErrMesg);
                    }
                }
                else
                {
                    m_errProvider.SetError(m_TxtMZFilter, string.Empty);
                }
            }

            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Called when RTFilter Text is validated.
        /// </summary>
        private void OnTxtRTFilterValidating(object sender, CancelEventArgs e)
        {
            TextBox txtRTFilter = sender as TextBox;
            if (null != txtRTFilter)
            {
                if (ValidateRTFilterCSVTransParam())
                {
                    // CreateRange parses the text again; it does not throw here because the same
                    // text was just parsed inside the validator.
                    RTFilterValueRange = CreateRange(txtRTFilter.Text);
                }
                else
                {
                    m_errProvider.SetError(txtRTFilter, m_ErrMesg);
                }

                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }
            }

        }

        /// <summary>
        /// Called when MZFilter Text is validated.
        /// </summary>
        private void OnTxtMZFilterValidating(object sender, CancelEventArgs e)
        {
            TextBox txtMZFilter = sender as TextBox;
            if (null != txtMZFilter)
            {
                if (ValidateMZFilterCSVTransParam())
                {
                    // Replaces the stored range only with text that passed the m/z bounds; invalid
                    // text leaves MZFilterValueRange unchanged.
                    MZFilterValueRange = CreateRange(txtMZFilter.Text);
                }
                else
                {
                    m_errProvider.SetError(txtMZFilter, m_ErrMesg);
                }

                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// Called when TxRTFilter's Enabled Property is changed.
        /// </summary>
        private void OnTxtRTFilterEnabledChanged(object sender, EventArgs e)
        {
            TextBox txtRTFilter = sender as TextBox;
            if (null != txtRTFilter)
            {
                // Revalidates when the RT filter is switched on, so text typed while it was off is
                // checked then.
                if (txtRTFilter.Enabled)
                {
                    if (!ValidateRTFilterCSVTransParam())
                    {
                        m_errProvider.SetError(txtRTFilter, m_ErrMesg);
                        return;
                    }
                }
                else
                {
                    m_errProvider.SetError(txtRTFilter, string.Empty);
                }
            }
        }

        /// <summary>
        /// Called when TxtMZFilter's Enabled Property is changed.
        /// </summary>
        private void OnTxtMZFilterEnabledChanged(object sender, EventArgs e)
        {
            TextBox txtMZFilter = sender as TextBox;
            if (null != txtMZFilter)
            {
                // Revalidates when the m/z filter is switched on and clears the icon when it is
                // switched off.
                if (txtMZFilter.Enabled)
                {
                    if (!ValidateMZFilterCSVTransParam())
                    {
                        m_errProvider.SetError(txtMZFilter, m_ErrMesg);
                        return;
                    }
                }
                else
                {
                    m_errProvider.SetError(txtMZFilter, string.Empty);
                }
            }
        }

        /// <summary>
        /// Called when MS Level is modified
        /// </summary>
        private void OnMSLevelChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // The combo items are the enum names added by FillMSLevelCombo, so Enum.Parse maps
                // the selected name back; the MSLevelValue setter does not reselect, because the
                // combo already shows that name.
                MSLevelValue = (MSLevel)Enum.Parse(typeof(MSLevel), Convert.ToString(comboBox.SelectedItem));

                if (ExportFileType == ExportFileTypes.OfflineTransform)
                {
                    // ExportFileType is read as stored at this moment; when
                    // OnExportFileTypeChanged resets the level while the type is still OfflineCSV,
                    // the reset level is not recorded here.
                    msLevelForNewCsvFormat = MSLevelValue;
                }
                // Fire an event to notify MSLevel is changed
                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// Called when text delimiter is modified
        /// </summary>
        private void OnTextDelimiterChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (null != comboBox)
            {
                // The display names double as match keys, so comparing the selected text maps the
                // item back to its enum; an item matching none leaves TextDelimiter unchanged. The
                // TextDelimiter setter does not reselect, since the combo already shows that name.
                if (GetDisplayNameForTextDelimiter(TextDelimiterTypes.Space).Equals(comboBox.SelectedItem.ToString()))
                {
                    TextDelimiter = TextDelimiterTypes.Space;
                }
                else if (GetDisplayNameForTextDelimiter(TextDelimiterTypes.Tab).Equals(comboBox.SelectedItem.ToString()))
                {
                    TextDelimiter = TextDelimiterTypes.Tab;
                }
                else if (GetDisplayNameForTextDelimiter(TextDelimiterTypes.Comma).Equals(comboBox.SelectedItem.ToString()))
                {
                    TextDelimiter = TextDelimiterTypes.Comma;
                }
                else if (GetDisplayNameForTextDelimiter(TextDelimiterTypes.SemiColon).Equals(comboBox.SelectedItem.ToString()))
                {
                    TextDelimiter = TextDelimiterTypes.SemiColon;
                }


                // Fire an event to notify text delimiter is changed
                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// Called when export file type is modified
        /// </summary>
        private void OnExportFileTypeChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (null != comboBox)
            {
                if (GetDisplayNameForExportType(ExportFileTypes.OfflineCSV).Equals(comboBox.SelectedItem.ToString()))
                {
                    // ExportFileType is stored before the MS level combo changes, so the
                    // OnMSLevelChanged run started by SelectedIndex = 1 sees OfflineCSV and leaves
                    // msLevelForNewCsvFormat alone; it is set explicitly right after.
                    ExportFileType = ExportFileTypes.OfflineCSV;
                    //When user opts for MSI in the new CSV format, MSLevel combo should be disabled and MS level should be set to MS1
                    m_MSLevelCombo.SelectedIndex=1;
                    msLevelForNewCsvFormat =MSLevel.MS1Spectrum;
                    // The combo is disabled after the selection, so the level stays fixed while
                    // this type is active.
                    m_MSLevelCombo.Enabled = false;
                    m_DelimiterCombo.Enabled = true;
                }
                else if (GetDisplayNameForExportType(ExportFileTypes.OfflineTransform).Equals(comboBox.SelectedItem.ToString()))
                {
                    // The previous type is read before it is overwritten: the MS level resets to
                    // the first item only when leaving OfflineCSV, so a level chosen under one of
                    // the other types survives a switch between them.
                    if (ExportFileType == ExportFileTypes.OfflineCSV) //Means previous format was OfflineCSV, that time we reset it
                    {
                        m_MSLevelCombo.SelectedIndex = 0;
                    }
                    // Writing the property does not reselect the combo, which already shows this
                    // type.
                    ExportFileType = ExportFileTypes.OfflineTransform;
                    m_MSLevelCombo.Enabled = true;
                    m_DelimiterCombo.Enabled = true;
                }
                else if (GetDisplayNameForExportType(ExportFileTypes.MzXML).Equals(comboBox.SelectedItem.ToString()))
                {
                    if (ExportFileType == ExportFileTypes.OfflineCSV) //Means previous format was OfflineCSV, that time we reset it
                    {
                        m_MSLevelCombo.SelectedIndex = 0;
                    }
                    ExportFileType = ExportFileTypes.MzXML;
                    m_MSLevelCombo.Enabled = true;
                    // For MzXML and MzML the delimiter combo is disabled; TextDelimiter keeps
                    // whatever value it had.
                    m_DelimiterCombo.Enabled = false;
                }

                else if (GetDisplayNameForExportType(ExportFileTypes.MzML).Equals(comboBox.SelectedItem.ToString()))
                {
                    if (ExportFileType == ExportFileTypes.OfflineCSV) //Means previous format was OfflineCSV, that time we reset it
                    {
                        m_MSLevelCombo.SelectedIndex = 0;
                    }
                    ExportFileType = ExportFileTypes.MzML;
                    m_MSLevelCombo.Enabled = true;
                    m_DelimiterCombo.Enabled = false;
                }

                // Fire an event to notify file type is changed
                if (null != ExportParamsChangeEvent)
                {
                    EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
                }


            }
        }

        /// <summary>
        /// Fill MS level combo box
        /// </summary>
        private void FillMSLevelCombo()
        {
            // Cleared first so that a repeated call does not list a name twice.
            m_MSLevelCombo.Items.Clear();
            // Enum.GetValues returns the values in ascending order, so the item order, and with it
            // the indexes 0 and 1 used in OnExportFileTypeChanged, follow the enum's value order.
            foreach (MSLevel value in Enum.GetValues(typeof(MSLevel)))
            {
                // MSLevel has several names for one level: each level is listed once, by the name
                // the selection code (Enum.GetName) uses.
                string name = Enum.GetName(typeof(MSLevel), value);
                if (!m_MSLevelCombo.Items.Contains(name))
                {
                    m_MSLevelCombo.Items.Add(name);
                }
            }
        }

        /// <summary>
        /// Fill Text delimiter combo box
        /// </summary>
        private void FillTextDelimiterCombo()
        {
            // Items appear in this order in the dropdown. The texts come from
            // GetDisplayNameForTextDelimiter, the same method OnTextDelimiterChanged and the
            // TextDelimiter setter use to find items, so a display name needs changing in one
            // place only. Nothing is cleared first, so this runs once, from the constructor.
            m_DelimiterCombo.Items.Add(GetDisplayNameForTextDelimiter(TextDelimiterTypes.Comma));
            m_DelimiterCombo.Items.Add(GetDisplayNameForTextDelimiter(TextDelimiterTypes.SemiColon));
            m_DelimiterCombo.Items.Add(GetDisplayNameForTextDelimiter(TextDelimiterTypes.Tab));
            m_DelimiterCombo.Items.Add(GetDisplayNameForTextDelimiter(TextDelimiterTypes.Space));
        }

        /// <summary>
        /// Fill Export file type combo box
        /// </summary>
        private void FillExportFileTypeCombo()
        {
            // As with the delimiters, the display texts are also the keys that
            // OnExportFileTypeChanged and the ExportFileType setter match on; nothing is cleared,
            // so this runs once.
            m_FileTypeCombo.Items.Add(GetDisplayNameForExportType(ExportFileTypes.OfflineCSV));
            m_FileTypeCombo.Items.Add(GetDisplayNameForExportType(ExportFileTypes.OfflineTransform));
            m_FileTypeCombo.Items.Add(GetDisplayNameForExportType(ExportFileTypes.MzXML));
            m_FileTypeCombo.Items.Add(GetDisplayNameForExportType(ExportFileTypes.MzML));
        }

        /// <summary>
        /// Get the display value for the export type
        /// </summary>
        private string GetDisplayNameForExportType(ExportFileTypes exportType)
        {
            // An enum value with no case returns the empty string, which matches no combo item.
            string exportTypeDispName = string.Empty;
            switch (exportType)
            {
                case ExportFileTypes.OfflineCSV:
                    exportTypeDispName = "TOF format text file (*.txt, *.csv)";
                    break;

                case ExportFileTypes.OfflineTransform:
                    exportTypeDispName = "Text file (*.txt, *.csv)";
                    break;

                case ExportFileTypes.MzXML:
                    exportTypeDispName = "MzXML(*.mzxml)";
                    break;
                case ExportFileTypes.MzML:
                    exportTypeDispName = "MzML(*.mzml)";
                    break;
            }
            return exportTypeDispName;
        }

        /// <summary>
        /// Get the display value for the text delimiter
        /// </summary>
        private string GetDisplayNameForTextDelimiter(TextDelimiterTypes delimiterType)
        {
            string delimiterDispName = string.Empty;
            switch (delimiterType)
            {
                case TextDelimiterTypes.Space:
                    delimiterDispName = "SPACE";
                    break;
                case TextDelimiterTypes.Tab:
                    delimiterDispName = "TAB";
                    break;
                case TextDelimiterTypes.SemiColon:
                    // Semicolon and comma are shown as the characters themselves, space and tab as
                    // words.
                    delimiterDispName = ";";
                    break;
                case TextDelimiterTypes.Comma:
                    delimiterDispName = ",";
                    break;
            }
            return delimiterDispName;
        }

        /// <summary>
        /// Accepts any existing directory; otherwise accepts a path that parses and is rooted, so a
        /// folder not created yet can still be given. E.g. a missing D:\exports\run1 passes, while
        /// a missing out fails as not a complete path.
        /// </summary>
        private bool ValidateDestinationPathCSVTransParam()
        {
            string destinationPath = this.m_TxtLocation.Text;
            // Leading and trailing spaces are ignored by these checks.
            destinationPath = destinationPath.Trim();

            // Verify System Directory Exists and Drive Exists
            if (!Directory.Exists(destinationPath))
            {
                // Tested after Directory.Exists, because an empty string is never an existing
                // directory.
                if (String.Empty == destinationPath)
                {
                    m_ErrMesg = "Field can not be left blank.";
                    return false;
                }
                try
                {
                    // The DirectoryInfo is constructed only to trigger the framework's path
                    // parsing, which throws for illegal characters (a colon past the drive too) or
                    // excessive length. The object itself is discarded.
                    new System.IO.DirectoryInfo(destinationPath);
                }
                catch (System.ArgumentNullException)
                {
                    m_ErrMesg = "Field can not be left blank.";
                    return false;
                }
                catch (System.ArgumentException)
                {
                    // ArgumentException covers illegal path characters; NotSupportedException
                    // below gets the same message.
                    m_ErrMesg = "Destination path contains invalid characters.";
                    return false;
                }
                catch (System.IO.PathTooLongException)
                {
                    // PathTooLongException is caught before NotSupportedException; the catch order
                    // only matters for messages, as every branch returns false.
                    m_ErrMesg = "Path name exceeds system defined maximum length.";
                    return false;
                }
                catch (System.NotSupportedException)
                {
                    m_ErrMesg = "Destination path contains invalid characters.";
                    return false;
                }

                // New Folder can be created in a destination directory that is a drive
                if (!Path.IsPathRooted(destinationPath))
                {
                    m_ErrMesg = "Non-existing location must be a complete path.";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates absolute threshold entered by user.
        /// </summary>
        /// <param name="inuptThresholdValue">Holds the threshold value entered by user</param>
        /// <returns>Returns true if validation success</returns>
        private bool ValidateAbsoluteThreshold(string inuptThresholdValue)
        {
            try
            {
                // Any exception from the conversion counts as invalid: an empty string gets the
                // blank message, abc the invalid-value message, and -5 parses but fails the >= 0
                // rule. 0 is accepted.
                double inputAbThreshValue = Convert.ToDouble(inuptThresholdValue);
                if (inputAbThreshValue < 0) //Abs threshold cannot be negative.
                {
                    m_ErrMesg = inuptThresholdValue + " is not a valid value." +
                                "Value must be a number >= 0";
                    return false;
                }
            }
            catch (Exception lEx)
            {
                // Blank and bad text are told apart only after the parse has already failed.
                if (inuptThresholdValue.Equals(string.Empty))
                {
                    m_ErrMesg = "The field can not be left blank. Value must be a number >= 0";
                    return false;
                }
                else
                {
                    m_ErrMesg = inuptThresholdValue + " is not a valid value. Value must be a number >= 0";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates percentage threshold entered by user.
        /// </summary>
        /// <returns>Returns true if validation success</returns>
        private bool ValidatePerthresholdCSVTransParam()
        {
            try
            {
                // The upper bound is exclusive: 99.99 passes, 100 fails, and 0 passes.
                Double inputPcThreshValue = Convert.ToDouble(m_TxtPctThreshold.Text);
                if (inputPcThreshValue < 0 || inputPcThreshValue >= 100)
                {
                    m_ErrMesg = m_TxtPctThreshold.Text + " is not a valid value. Value must be a number >= 0 and < 100";
                    return false;
                }
            }
            catch (Exception lEx)
            {
                if (m_TxtPctThreshold.Text.Equals(string.Empty))
                {
                    m_ErrMesg = "The field can not be left blank. Value must be a number >= 0 and < 100";
                    return false;
                }
                else
                {
                    m_ErrMesg = m_TxtPctThreshold.Text + " is not a valid value. Value must be a number >= 0 and < 100";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates max peak count entered by user.
        /// </summary>
        /// <returns>Returns true if validation success</returns>
        private bool ValidateMaxPeakCountCSVTransParam()
        {
            try
            {
                // Whole numbers only: 2.5 throws FormatException and a value past Int32.MaxValue
                // throws OverflowException, both caught below; 0 passes.
                int inputMaxPkCount = Convert.ToInt32(m_TxtMaxPkCount.Text);
                if (inputMaxPkCount < 0)
                {
                    m_ErrMesg = m_TxtMaxPkCount.Text + " is not a valid value. Value must be an integer >= 0";
                    return false;
                }
            }
            catch (Exception lEx)
            {
                if (m_TxtMaxPkCount.Text.Equals(string.Empty))
                {
                    m_ErrMesg = "The field can not be left blank. Value must be an integer >= 0";
                    return false;
                }
                else
                {
                    m_ErrMesg = m_TxtMaxPkCount.Text + " is not a valid value. Value must be an integer >= 0";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates rt filter entered by user.
        /// </summary>
        /// <returns>Returns true if validation success</returns>
        private bool ValidateRTFilterCSVTransParam()
        {
            String valueText = m_TxtRTFilter.Text;
            try
            {
                IRange udfRange;
                bool result = m_TextRange_Validate(valueText, out udfRange);

                if (!result)
                {
                    // m_TextRange_Validate returns false for blank text without throwing, so the
                    // blank message is chosen here as well as in the catch.
                    if (String.IsNullOrEmpty(valueText))
                        m_ErrMesg = "The field can not be left blank. Value must be (min - max) range with values >=0.";
                    else
                        m_ErrMesg = valueText + " is not a valid value. Value must be (min - max) range with values >=0.";                    
                }

                return result;

            }
            catch (Exception lEx)
            {
                if (valueText.Equals(string.Empty))
                {
                    m_ErrMesg = "The field can not be left blank. Value must be (min - max) range with values >=0.";
                    return false;
                }
                else
                {
                    m_ErrMesg = valueText + " is not a valid value. Value must be (min - max) range with values >=0.";
                    return false;
                }
            }
        }

        /// <summary>
        /// Validates mz filter entered by user.
        /// </summary>
        /// <returns>Returns true if validation success</returns>
        private bool ValidateMZFilterCSVTransParam()
        {
            String valueText = m_TxtMZFilter.Text;
            try
            {
                IRange udfRange;
                bool result = m_TextRange_Validate(valueText, out udfRange);
                if (result)
                {
                    // udfRange is set whenever result is true, because m_TextRange_Validate only
                    // returns true after building it; e.g. 50-40000 parses but fails here on its
                    // end.
                    if (udfRange.Start < mzRangeMinLimit || udfRange.End > mzRangeMaxLimit)
                    {
                        result = false;
                    }
                }

                if (!result)
                {
                    if (String.IsNullOrEmpty(valueText))
                        m_ErrMesg = "The field can not be left blank. Value must be (min - max) range with values >=" + mzRangeMinLimit + " and <=" + mzRangeMaxLimit + ".";
                    else
                        m_ErrMesg = valueText + " is not a valid value. Value must be (min - max) range with values >=10 and <=30000.";
                }

                return result;

            }
            catch (Exception lEx)
            {
                if (valueText.Equals(string.Empty))
                {
                    m_ErrMesg = "The field can not be left blank. Value must be (min - max) range with values >=10 and <=30000.";
                    return false;
                }
                else
                {
                    m_ErrMesg = valueText + " is not a valid value. Value must be (min - max) range with values >=10 and <=30000.";
                    return false;
                }
            }
        }

        /// <summary>
        /// Parses a "min - max" (or single value) range; true when it is not blank, both values
        /// are at least 0 and min is not above max.
        /// </summary>
        private bool m_TextRange_Validate(string valueText, out IRange range)
        {
            // The out parameter must be assigned before the early return below.
            range = null;
            // Whitespace-only text counts as blank here; passed on, it would make CreateRange
            // throw.
            if (String.IsNullOrEmpty(valueText) || valueText.Trim().Length == 0)
            {
                return false;
            }
            // CreateRange may throw on text that is not numbers; that exception is not caught here
            // but by the two filter validators that call this.
            range = CreateRange(valueText);
            // A single value passes as a one-point range, e.g. 7 makes CreateRange pass 7 as both
            // start and end.
            return range.Start >= 0 && range.End >= range.Start;
        }

        /// <summary>
        /// Create the IRange using the string entered by the user.
        /// </summary>
        private IRange CreateRange(string userstring)
        {
            // Only the exact empty string gets the default range; RestoreDefaultCSVTransParams
            // relies on that when resetting both filters.
            if (userstring == string.Empty)
            {
                return new MinMaxRange();
            }
            IRange newRange = null;
            String[] rangeParts = userstring.Split(new char[] { '-' }, 2);
            if (rangeParts.Length == 1)
            {
                //single value
                double val = Convert.ToDouble(rangeParts[0]);
                newRange = new MinMaxRange(val, val);
            }
            else
            {
                // Start and end are passed in the order typed; the end-not-below-start rule is
                // checked in m_TextRange_Validate, not here.
                double start = Convert.ToDouble(rangeParts[0]);
                double end = Convert.ToDouble(rangeParts[1]);
                newRange = new MinMaxRange(start, end);
            }

            return newRange;
        }

        /// <summary>
        /// Enable the required event handlers.
        /// </summary>
        private void EnableEventHandlers()
        {
            //adding host event handlers here
            m_ButtonBrowse.Click += new System.EventHandler(this.OnBrowseButtonClicked);
            // Each check box handler and each of the four location and overwrite radio handlers
            // wired here is also detached and reattached by name in a property setter; removal
            // matches on the same target and method, so a handler renamed here must be renamed
            // there too.
            m_OptionDifferentLocation.CheckedChanged += new System.EventHandler(this.OnDifferentLocationOptionCheckedChanged);
            m_OptionSameLocation.CheckedChanged += new System.EventHandler(this.OnSameLocationOptionCheckedChanged);
            m_OptionAskToOverwrite.CheckedChanged += new System.EventHandler(this.OnAskToOverwriteOptionCheckedChanged);
            m_OptionAlwaysOverwrite.CheckedChanged += new System.EventHandler(this.OnAlwaysOverwriteOptionCheckedChanged);
            m_TxtLocation.Validating += new System.ComponentModel.CancelEventHandler(this.OnTxtLocationValidating);
            // Every text box clears its icon on each edit through OnTextBoxValueChanged, and is
            // validated again only in its Validating handler, when focus leaves it.
            m_TxtLocation.TextChanged += new System.EventHandler(this.OnTextBoxValueChanged);
            m_TxtAbsThreshold.Validating += new CancelEventHandler(this.OnTxtAbsThresholdValidating);
            m_TxtPctThreshold.Validating += new CancelEventHandler(this.OnTxtPctThresholdValidating);
            m_TxtMaxPkCount.Validating += new CancelEventHandler(this.OnTxtMaxPkCountValidating);
            m_TxtAbsThreshold.TextChanged += new EventHandler(this.OnTextBoxValueChanged);
            m_TxtPctThreshold.TextChanged += new EventHandler(this.OnTextBoxValueChanged);
            m_TxtMaxPkCount.TextChanged += new EventHandler(this.OnTextBoxValueChanged);
            m_ChkBoxAbsThreshold.CheckedChanged += new EventHandler(this.OnChkBoxAbsThresholdCheckedChanged);
            m_ChkBoxLimitPeakCount.CheckedChanged += new EventHandler(this.OnChkBoxLimitPeakCountCheckedChanged);
            m_ChkBoxPctThreshold.CheckedChanged += new EventHandler(this.OnChkBoxPctThresholdCheckedChanged);

            // Listen to these events to revalidate parameters
            m_TxtAbsThreshold.EnabledChanged += new EventHandler(this.OnTxtAbsThresholdEnabledChanged);
            m_TxtPctThreshold.EnabledChanged += new EventHandler(this.OnTxtPctThresholdEnabledChanged);
            m_TxtMaxPkCount.EnabledChanged += new EventHandler(this.OnTxtMaxPkCountEnabledChanged);

            // Profile to peak related
            m_OptionProfileOnly.CheckedChanged += new EventHandler(this.OnProfileExportModeChanged);
            m_OptionPeakOnly.CheckedChanged += new EventHandler(this.OnProfileExportModeChanged);
            m_ChkBoxProfileAbsThreshold.CheckedChanged += new EventHandler(this.OnChkBoxProfileAbsThresholdCheckedChanged);
            m_TxtProfileAbsThreshold.Validating += new CancelEventHandler(this.OnTxtProfileAbsThresholdValidating);
            m_TxtProfileAbsThreshold.TextChanged += new EventHandler(this.OnTextBoxValueChanged);
            m_TxtProfileAbsThreshold.EnabledChanged += new EventHandler(this.OnTxtProfileAbsThresholdEnabledChanged);



            // Filters
            m_ChkBoxRTFilter.CheckedChanged += new EventHandler(this.OnChkBoxRTFilterCheckedChanged);
            m_ChkBoxMZFilter.CheckedChanged += new EventHandler(this.OnChkBoxMZFilterCheckedChanged);

            m_TxtRTFilter.Validating += new CancelEventHandler(this.OnTxtRTFilterValidating);
            m_TxtRTFilter.TextChanged += new EventHandler(this.OnTextBoxValueChanged);
            m_TxtRTFilter.EnabledChanged += new EventHandler(this.OnTxtRTFilterEnabledChanged);

            m_TxtMZFilter.Validating += new CancelEventHandler(this.OnTxtMZFilterValidating);
            m_TxtMZFilter.TextChanged += new EventHandler(this.OnTextBoxValueChanged);
            m_TxtMZFilter.EnabledChanged += new EventHandler(this.OnTxtMZFilterEnabledChanged);

            // Wired before the combos are filled, so the selections made by the defaults pass run
            // these handlers.
            m_MSLevelCombo.SelectedIndexChanged += new EventHandler(this.OnMSLevelChanged);
            m_DelimiterCombo.SelectedIndexChanged += new EventHandler(this.OnTextDelimiterChanged);
            m_FileTypeCombo.SelectedIndexChanged += new EventHandler(this.OnExportFileTypeChanged);
        }

        /// <summary>
        /// Sets error icon to default on TextChange.
        /// </summary>
        private void OnTextBoxValueChanged(object sender, EventArgs e)
        {
            TextBox textChanged = sender as TextBox;
            if (null != textChanged)
            {
                // Also runs for programmatic Text assignments, so the Current... setters clear the
                // icon first and then, after revalidating, may set it again.
                m_errProvider.SetError(textChanged, string.Empty);
            }
        }
        /// <summary>
        /// Initialize the properties of the CSV transformation class.
        /// </summary>
        private void InitializeProperties()
        {
            // Construction applies exactly the same defaults as a later explicit reset.
            RestoreDefaultCSVTransParams();
        }

        /// <summary>
        /// Enables the Profile to Peak list box.
        /// </summary>
        private void EnableProfileToPeakChkBox(ProfileExportMode profileTransFormat)
        {
            // The profile threshold controls are usable only in profile mode, and the text box
            // also needs its option on. E.g. Peak mode disables both; Profile mode with the option
            // off enables only the check box.
            bool enableThresholdLevel = false;
            if (profileTransFormat == ProfileExportMode.Profile)
            {
                enableThresholdLevel = true;
            }
            m_ChkBoxProfileAbsThreshold.Enabled = enableThresholdLevel;
            // Assigning Enabled runs OnTxtProfileAbsThresholdEnabledChanged, which validates the
            // text or clears the icon.
            m_TxtProfileAbsThreshold.Enabled = (IsProfileAbsoluteThresholdApplicable && enableThresholdLevel);
        }

        /// <summary>
        /// Remove error icon from all controls.
        /// </summary>
        private void RemoveErrorIcons()
        {
            // Covers the seven validated text boxes; a new validated box would need adding here
            // for resets to clear it.
            m_errProvider.SetError(m_TxtRTFilter, string.Empty);
            m_errProvider.SetError(m_TxtMZFilter, string.Empty);
            m_errProvider.SetError(m_TxtLocation, string.Empty);
            m_errProvider.SetError(m_TxtMaxPkCount, string.Empty);
            m_errProvider.SetError(m_TxtAbsThreshold, string.Empty);
            m_errProvider.SetError(m_TxtPctThreshold, string.Empty);
            m_errProvider.SetError(m_TxtProfileAbsThreshold, string.Empty);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Validates entered parameters.
        /// </summary>
        public bool ValidateParameters()
        {
            // Stops at the first failing check and leaves its message in m_ErrMesg for the caller;
            // no icons are set. Options that are switched off are skipped, so invalid text in a
            // disabled box does not block export.
            if (IsAbsolutePath)
            {
                if (!ValidateDestinationPathCSVTransParam())
                {
                    return false;
                }
            }

            // The profile threshold counts only in profile mode, even when its option is on.
            if ((ProfileExportMode.Profile == m_ProfileExportMode) && (IsProfileAbsoluteThresholdApplicable))
            {
                if (!ValidateAbsoluteThreshold(m_TxtProfileAbsThreshold.Text))
                {
                    return false;
                }
            }

            // The peak filter checks below run whatever ProfileDataExportMode is set to.
            if (IsMaxPeakCountApplicable)
            {
                if (!ValidateMaxPeakCountCSVTransParam())
                {
                    return false;
                }
            }

            if (IsPercentageThresholdApplicable)
            {
                if (!ValidatePerthresholdCSVTransParam())
                {
                    return false;
                }
            }

            if (IsAbsoluteThresholdApplicable)
            {
                if (!ValidateAbsoluteThreshold(m_TxtAbsThreshold.Text))
                {
                    return false;
                }
            }

            if (IsRTFilterApplicable)
            {
                if (!ValidateRTFilterCSVTransParam())
                {
                    return false;
                }
            }

            if (IsMZFilterApplicable)
            {
                if (!ValidateMZFilterCSVTransParam())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Restore Default CSV Transformation control and parameters.
        /// </summary>
        public void RestoreDefaultCSVTransParams()
        {
            // Icons go first. The setters below push state to check boxes and radios with their
            // handlers detached, but Enabled changes still run the EnabledChanged handlers, which
            // may flag the old text; any icon set then is cleared when the new text is assigned
            // further down.
            RemoveErrorIcons();
            // Output file creation properties
            Overwrite = false;
            // Checks the same-location radio; if the different-location radio was checked, its
            // handler runs as it unchecks and disables the path box and browse button.
            IsAbsolutePath = false;
            DestinationPath = string.Empty;

            // Peak threshold properties
            MaxPeakCount = 100;
            AbsoluteThreshold = 200;
            PercentageThreshold = 0.01;
            IsMaxPeakCountApplicable = false;
            IsAbsoluteThresholdApplicable = true;
            IsPercentageThresholdApplicable = true;

            // Profile to peak properties
            ProfileAbsoluteThreshold = 20;
            IsProfileAbsoluteThresholdApplicable = false;
            // Peak mode disables the profile threshold check box and text box through
            // EnableProfileToPeakChkBox.
            ProfileDataExportMode = ProfileExportMode.Peak;

            //MSLevel
            MSLevelValue = MSLevel.MS1Spectrum;

            //RT Filter
            IsRTFilterApplicable = false;

            //MZ Filter
            IsMZFilterApplicable = false;

            //Init RT and MZ filter
            RTFilterValueRange = CreateRange(string.Empty);
            // Both filters restart from the range CreateRange builds for an empty string, with
            // both switched off above.
            MZFilterValueRange = CreateRange(string.Empty);

            //Export type and delimiter
            ExportFileType = ExportFileTypes.OfflineCSV;
            TextDelimiter = TextDelimiterTypes.Comma;

            m_TxtLocation.Text = DestinationPath;
            m_TxtMaxPkCount.Text = Convert.ToString(MaxPeakCount);
            m_TxtAbsThreshold.Text = Convert.ToString(AbsoluteThreshold);
            m_TxtPctThreshold.Text = Convert.ToString(PercentageThreshold);
            m_TxtProfileAbsThreshold.Text = Convert.ToString(ProfileAbsoluteThreshold);

            // RT and MZ filter
            int dummyVal = 0;
            m_TxtRTFilter.Text = RTFilterValueRange.ValueString(false, out dummyVal);
            m_TxtMZFilter.Text = MZFilterValueRange.ValueString(false, out dummyVal);

            //MS level
            m_MSLevelCombo.SelectedItem = Enum.GetName(typeof(MSLevel), MSLevelValue);

            // These repeat what the ExportFileType and TextDelimiter setters already did;
            // selecting an item the combo already shows raises no event.
            m_FileTypeCombo.SelectedItem = GetDisplayNameForExportType(ExportFileType);
            m_DelimiterCombo.SelectedItem = GetDisplayNameForTextDelimiter(TextDelimiter);

            // This is the last notification; setters and combo handlers above may already have
            // raised the event several times.
            if (null != ExportParamsChangeEvent)
            {
                EventHelper.FireEventSynchronously(ExportParamsChangeEvent, new object[] { this, EventArgs.Empty });
            }
        }
        #endregion


        #region Properties
        /// <summary>
        /// Checking one radio unchecks its sibling in the same group box; the checked radio's
        /// handler is detached, but the sibling's stays attached, runs, sets Overwrite to the same
        /// value again and raises ExportParamsChangeEvent. Browsable(false) keeps these runtime
        /// properties out of the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public bool Overwrite
        {
            get { return m_OverWrite; }
            set
            {
                m_OverWrite = value;
                if (m_OverWrite)
                {
                    m_OptionAlwaysOverwrite.CheckedChanged -= new System.EventHandler(this.OnAlwaysOverwriteOptionCheckedChanged);
                    m_OptionAlwaysOverwrite.Checked = true;
                    m_OptionAlwaysOverwrite.CheckedChanged += new System.EventHandler(this.OnAlwaysOverwriteOptionCheckedChanged);
                }
                else
                {
                    m_OptionAskToOverwrite.CheckedChanged -= new System.EventHandler(this.OnAskToOverwriteOptionCheckedChanged);
                    m_OptionAskToOverwrite.Checked = true;
                    m_OptionAskToOverwrite.CheckedChanged += new System.EventHandler(this.OnAskToOverwriteOptionCheckedChanged);
                }
            }
        }

        /// <summary>
        /// True enables the path box and browse button directly, because the different-location
        /// handler that would do it is detached; false relies on that handler running as the
        /// different-location radio unchecks.
        /// </summary>
        [Browsable(false)]
        public bool IsAbsolutePath
        {
            get { return m_NewLocation; }
            set
            {
                m_NewLocation = value;
                if (m_NewLocation)
                {
                    m_OptionDifferentLocation.CheckedChanged -= new System.EventHandler(this.OnDifferentLocationOptionCheckedChanged);
                    m_OptionDifferentLocation.Checked = true;
                    m_TxtLocation.Enabled = true;
                    m_ButtonBrowse.Enabled = true;
                    m_OptionDifferentLocation.CheckedChanged += new System.EventHandler(this.OnDifferentLocationOptionCheckedChanged);
                }
                else
                {
                    m_OptionSameLocation.CheckedChanged -= new System.EventHandler(this.OnSameLocationOptionCheckedChanged);
                    m_OptionSameLocation.Checked = true;
                    m_OptionSameLocation.CheckedChanged += new System.EventHandler(this.OnSameLocationOptionCheckedChanged);
                }
            }
        }

        /// <summary>
        /// Plain storage: assigning it neither updates m_TxtLocation nor validates;
        /// CurrentDestinationPath does both.
        /// </summary>
        [Browsable(false)]
        public string DestinationPath
        {
            get { return m_DestinationPath; }
            set { m_DestinationPath = value; }
        }

        /// <summary>
        /// The getter returns the box text, which may not have passed validation; the setter copies
        /// a value to DestinationPath only when it validates.
        /// </summary>
        [Browsable(false)]
        public string CurrentDestinationPath
        {
            get { return m_TxtLocation.Text; }
            set
            {
                m_TxtLocation.Text = value;

                if (ValidateDestinationPathCSVTransParam())
                {
                    DestinationPath = value;
                }
                else
                {
                    // Set the error icon only if absolute path option is selected. When this option is not selected
                    // don't change the path as the changes made by user will be lost
                    if (IsAbsolutePath)
                    {
                        m_errProvider.SetError(m_TxtLocation, m_ErrMesg);
                    }
                }
            }
        }

        /// <summary>
        /// The combo is compared by enum name and reselected only when they differ, so a set coming
        /// from OnMSLevelChanged does not raise SelectedIndexChanged again; a set from other code
        /// does run OnMSLevelChanged, which raises ExportParamsChangeEvent.
        /// </summary>
        [Browsable(false)]
        public MSLevel MSLevelValue
        {
            get { return m_MSLevel; }
            set
            {
                m_MSLevel = value;
                if (!(Convert.ToString(m_MSLevelCombo.SelectedItem).Equals(Enum.GetName(typeof(MSLevel), m_MSLevel)))) //Reset the combo only if it's value is not same as m_MSLevel
                {
                    m_MSLevelCombo.SelectedItem = Enum.GetName(typeof(MSLevel), m_MSLevel);
                }
            }
        }

        /// <summary>
        /// Text is written first, so OnTextBoxValueChanged clears the icon; a valid text then
        /// replaces RTFilterValueRange, while an invalid one leaves the old range in place.
        /// </summary>
        [Browsable(false)]
        public string CurrentRTFilter
        {
            get { return m_TxtRTFilter.Text; }
            set
            {
                m_TxtRTFilter.Text = value;
                if (ValidateRTFilterCSVTransParam())
                {
                    RTFilterValueRange = CreateRange(m_TxtRTFilter.Text);
                }
                else
                {
                    // Set the error icon only if filter is applicable.
                    if (IsRTFilterApplicable)
                    {
                        m_errProvider.SetError(m_TxtRTFilter, m_ErrMesg);
                    }
                }
            }
        }

        /// <summary>
        /// Assigning the range does not change m_TxtRTFilter; CurrentRTFilter keeps the box and the
        /// range in step.
        /// </summary>
        [Browsable(false)]
        public IRange RTFilterValueRange
        {
            get { return m_RTFilterRange; }
            set { m_RTFilterRange = value; }
        }

        /// <summary>
        /// Same order as CurrentRTFilter, with the m/z bounds applied by the validator; e.g. 20-500
        /// replaces the range, 5-500 keeps the old one.
        /// </summary>
        [Browsable(false)]
        public string CurrentMZFilter
        {
            get { return m_TxtMZFilter.Text; }
            set
            {
                m_TxtMZFilter.Text = value;
                if (ValidateMZFilterCSVTransParam())
                {
                    MZFilterValueRange = CreateRange(m_TxtMZFilter.Text);
                }
                else
                {
                    // Set the error icon only if filter is applicable.
                    if (IsMZFilterApplicable)
                    {
                        m_errProvider.SetError(m_TxtMZFilter, m_ErrMesg);
                    }
                }
            }
        }

        /// <summary>
        /// Assigning the range does not change m_TxtMZFilter; CurrentMZFilter keeps the box and the
        /// range in step.
        /// </summary>
        [Browsable(false)]
        public IRange MZFilterValueRange
        {
            get { return m_MZFilterRange; }
            set { m_MZFilterRange = value; }
        }

        /// <summary>
        /// The field is written before the combo is reselected, so when a set from code changes the
        /// selection, OnExportFileTypeChanged already sees the new type, and its previous-type
        /// checks that reset the MS level combo when leaving OfflineCSV do not apply.
        /// </summary>
        [Browsable(false)]
        public ExportFileTypes ExportFileType
        {
            get { return m_ExportFileType; }
            set 
            {
                m_ExportFileType = value; 
                if (!(Convert.ToString(m_FileTypeCombo.SelectedItem).Equals(GetDisplayNameForExportType(m_ExportFileType))))
                {
                    m_FileTypeCombo.SelectedItem = GetDisplayNameForExportType(m_ExportFileType);
                }
            }
        }

        /// <summary>
        /// The combo is reselected only when its text differs, so the set coming from
        /// OnTextDelimiterChanged does not raise SelectedIndexChanged again.
        /// </summary>
        [Browsable(false)]
        public TextDelimiterTypes TextDelimiter
        {
            get { return m_TextDelimiter; }
            set { m_TextDelimiter = value; 
                if (!(Convert.ToString(m_DelimiterCombo.SelectedItem).Equals(GetDisplayNameForTextDelimiter(m_TextDelimiter))))
                {
                    m_DelimiterCombo.SelectedItem = GetDisplayNameForTextDelimiter(m_TextDelimiter);
                }
            }
        }

        /// <summary>
        /// The check box handler is detached while Checked is set, but the Enabled change still
        /// runs OnTxtRTFilterEnabledChanged, which validates the text when enabling and clears the
        /// icon when disabling; the other applicability setters follow the same pattern.
        /// </summary>
        [Browsable(false)]
        public bool IsRTFilterApplicable
        {
            get { return m_IsRTFilterApplicable; }
            set
            {
                m_IsRTFilterApplicable = value;
                m_ChkBoxRTFilter.CheckedChanged -= new EventHandler(this.OnChkBoxRTFilterCheckedChanged);
                m_ChkBoxRTFilter.Checked = this.m_IsRTFilterApplicable;
                m_TxtRTFilter.Enabled = this.m_IsRTFilterApplicable;
                m_ChkBoxRTFilter.CheckedChanged += new EventHandler(this.OnChkBoxRTFilterCheckedChanged);
            }
        }

        /// <summary>
        /// Same detach, set and reattach pattern as IsRTFilterApplicable, for the m/z check box and
        /// text box.
        /// </summary>
        [Browsable(false)]
        public bool IsMZFilterApplicable
        {
            get { return m_IsMZFilterApplicable; }
            set
            {
                m_IsMZFilterApplicable = value;
                m_ChkBoxMZFilter.CheckedChanged -= new EventHandler(this.OnChkBoxMZFilterCheckedChanged);
                m_ChkBoxMZFilter.Checked = this.m_IsMZFilterApplicable;
                m_TxtMZFilter.Enabled = this.m_IsMZFilterApplicable;
                m_ChkBoxMZFilter.CheckedChanged += new EventHandler(this.OnChkBoxMZFilterCheckedChanged);
            }
        }

        /// <summary>
        /// Plain storage with no validation and no text box update; CurrentProfileAbsoluteThreshold
        /// validates text before writing here.
        /// </summary>
        [Browsable(false)]
        public double ProfileAbsoluteThreshold
        {
            get { return m_ProfileAbsThreshold; }
            set
            {
                m_ProfileAbsThreshold = value;
            }
        }

        /// <summary>
        /// Invalid text leaves ProfileAbsoluteThreshold unchanged; the icon appears only while the
        /// option is on.
        /// </summary>
        [Browsable(false)]
        public string CurrentProfileAbsoluteThreshold
        {
            get { return m_TxtProfileAbsThreshold.Text; }
            set
            {
                m_TxtProfileAbsThreshold.Text = value;

                if (ValidateAbsoluteThreshold(m_TxtProfileAbsThreshold.Text))
                {
                    ProfileAbsoluteThreshold = Convert.ToDouble(value);
                }
                else
                {
                    if (IsProfileAbsoluteThresholdApplicable)
                    {
                        m_errProvider.SetError(m_TxtProfileAbsThreshold, m_ErrMesg);
                    }
                }
            }
        }

        /// <summary>
        /// Enables the text box by this flag alone, without regard to ProfileDataExportMode;
        /// EnableProfileToPeakChkBox applies the mode when the mode is set.
        /// </summary>
        [Browsable(false)]
        public bool IsProfileAbsoluteThresholdApplicable
        {
            get { return m_IsProfileAbsThresholdApplicable; }
            set
            {
                m_IsProfileAbsThresholdApplicable = value;
                m_ChkBoxProfileAbsThreshold.CheckedChanged -= new EventHandler(this.OnChkBoxProfileAbsThresholdCheckedChanged);
                m_ChkBoxProfileAbsThreshold.Checked = this.m_IsProfileAbsThresholdApplicable;
                m_TxtProfileAbsThreshold.Enabled = this.m_IsProfileAbsThresholdApplicable;
                m_ChkBoxProfileAbsThreshold.CheckedChanged += new EventHandler(this.OnChkBoxProfileAbsThresholdCheckedChanged);
            }
        }

        /// <summary>
        /// Checking a radio runs OnProfileExportModeChanged, which sets this property again with
        /// the same value; the radio is then already checked, so the nested call ends, and both
        /// calls finish with EnableProfileToPeakChkBox.
        /// </summary>
        [Browsable(false)]
        public ProfileExportMode ProfileDataExportMode
        {
            get { return m_ProfileExportMode; }
            set
            {
                m_ProfileExportMode = value;
                if (ProfileExportMode.Profile == m_ProfileExportMode)
                {
                    m_OptionProfileOnly.Checked = true; //triggers the settings
                }
                else if (ProfileExportMode.Peak == m_ProfileExportMode)
                {
                    m_OptionPeakOnly.Checked = true; //triggers the settings
                }

                EnableProfileToPeakChkBox(m_ProfileExportMode);
            }
        }

        /// <summary>
        /// Plain storage; the text box and its validation go through CurrentMaxPeakCount instead.
        /// </summary>
        [Browsable(false)]
        public int MaxPeakCount
        {
            get { return m_MaxPkCount; }
            set
            {
                m_MaxPkCount = value;
            }
        }

        /// <summary>
        /// Plain storage; CurrentAbsoluteThreshold validates text before writing here.
        /// </summary>
        [Browsable(false)]
        public double AbsoluteThreshold
        {
            get { return m_AbsThreshold; }
            set
            {
                m_AbsThreshold = value;
            }
        }

        /// <summary>
        /// Plain storage; CurrentPercentageThreshold validates text against the 0 to below 100
        /// range before writing here.
        /// </summary>
        [Browsable(false)]
        public double PercentageThreshold
        {
            get { return m_PerThreshold; }
            set
            {
                m_PerThreshold = value;
            }
        }

        /// <summary>
        /// Same order as the other Current... setters: e.g. 50 stores 50, while x keeps the old
        /// count and shows the icon only if the option is on.
        /// </summary>
        [Browsable(false)]
        public string CurrentMaxPeakCount
        {
            get { return m_TxtMaxPkCount.Text; }
            set
            {
                m_TxtMaxPkCount.Text = value;
                if (ValidateMaxPeakCountCSVTransParam())
                {
                    MaxPeakCount = Convert.ToInt32((value));
                }
                else
                {
                    // Set the error icon only if max peak count is applicable
                    if (IsMaxPeakCountApplicable)
                    {
                        m_errProvider.SetError(m_TxtMaxPkCount, m_ErrMesg);
                    }
                }
            }
        }

        /// <summary>
        /// E.g. -1 fails the &gt;= 0 rule and leaves AbsoluteThreshold as it was.
        /// </summary>
        [Browsable(false)]
        public string CurrentAbsoluteThreshold
        {
            get { return m_TxtAbsThreshold.Text; }
            set
            {
                m_TxtAbsThreshold.Text = value;
                if (ValidateAbsoluteThreshold(m_TxtAbsThreshold.Text))
                {
                    AbsoluteThreshold = Convert.ToDouble(value);
                }
                else
                {
                    if (IsAbsoluteThresholdApplicable)
                    {
                        m_errProvider.SetError(m_TxtAbsThreshold, m_ErrMesg);
                    }
                }
            }
        }

        /// <summary>
        /// E.g. 100 fails the exclusive upper bound and leaves PercentageThreshold as it was.
        /// </summary>
        [Browsable(false)]
        public string CurrentPercentageThreshold
        {
            get { return m_TxtPctThreshold.Text; }
            set
            {
                m_TxtPctThreshold.Text = value;
                if (ValidatePerthresholdCSVTransParam())
                {
                    PercentageThreshold = Convert.ToDouble(value);
                }
                else
                {
                    if (IsPercentageThresholdApplicable)
                    {
                        m_errProvider.SetError(m_TxtPctThreshold, m_ErrMesg);
                    }
                }
            }
        }

        /// <summary>
        /// Same detach, set and reattach pattern; toggling m_TxtMaxPkCount.Enabled revalidates its
        /// text or clears its icon.
        /// </summary>
        [Browsable(false)]
        public bool IsMaxPeakCountApplicable
        {
            get
            {
                return m_LimitPeakCount;
            }
            set
            {
                m_LimitPeakCount = value;
                m_ChkBoxLimitPeakCount.CheckedChanged -= new EventHandler(this.OnChkBoxLimitPeakCountCheckedChanged);
                m_ChkBoxLimitPeakCount.Checked = this.m_LimitPeakCount;
                m_TxtMaxPkCount.Enabled = this.m_LimitPeakCount;
                m_ChkBoxLimitPeakCount.CheckedChanged += new EventHandler(this.OnChkBoxLimitPeakCountCheckedChanged);
            }
        }

        /// <summary>
        /// Same pattern for the absolute peak threshold check box and text box.
        /// </summary>
        [Browsable(false)]
        public bool IsAbsoluteThresholdApplicable
        {
            get
            {
                return m_IsAbsThresholdApplicable;
            }
            set
            {
                m_IsAbsThresholdApplicable = value;
                m_ChkBoxAbsThreshold.CheckedChanged -= new EventHandler(this.OnChkBoxAbsThresholdCheckedChanged);
                m_ChkBoxAbsThreshold.Checked = this.m_IsAbsThresholdApplicable;
                m_TxtAbsThreshold.Enabled = this.m_IsAbsThresholdApplicable;
                m_ChkBoxAbsThreshold.CheckedChanged += new EventHandler(this.OnChkBoxAbsThresholdCheckedChanged);
            }
        }

        /// <summary>
        /// Same pattern for the percentage threshold check box and text box.
        /// </summary>
        [Browsable(false)]
        public bool IsPercentageThresholdApplicable
        {
            get
            {
                return m_IsPctThresholdApplicable;
            }
            set
            {
                m_IsPctThresholdApplicable = value;
                m_ChkBoxPctThreshold.CheckedChanged -= new EventHandler(this.OnChkBoxPctThresholdCheckedChanged);
                m_ChkBoxPctThreshold.Checked = this.m_IsPctThresholdApplicable;
                m_TxtPctThreshold.Enabled = this.m_IsPctThresholdApplicable;
                m_ChkBoxPctThreshold.CheckedChanged += new EventHandler(this.OnChkBoxPctThresholdCheckedChanged);
            }
        }

        /// <summary>
        /// Sets the user control's own Enabled, which in WinForms also makes all its child controls
        /// unusable.
        /// </summary>
        [Browsable(false)]
        public bool Active
        {
            get { return m_Active; }
            set
            {
                m_Active = value;
                this.Enabled = m_Active;
            }
        }
        #endregion
    }
}
