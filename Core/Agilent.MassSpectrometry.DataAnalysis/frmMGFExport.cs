/*
 * Edits the settings for exporting an instrument data folder to an MGF file and then runs the
 * export on a worker thread. Three parameter sets are created at construction and written into the
 * text boxes and check boxes. Check-box Click handlers and text-box Validating handlers then write
 * user changes back into those same sets. Each field's error text on the ErrorProvider is the
 * shared state that decides whether the Export button stays enabled. Export copies the file path
 * and the parameter sets into one MGFExport object, starts a background thread, and blocks on a
 * static AutoResetEvent until that thread signals that it has finished.
 */
using System;
using System.Text;
using System.Resources;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.MGFExportTool;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This is form.
    /// </summary>
    public class frmMGFExport : System.Windows.Forms.Form
    {
        /// <summary>
        /// Charge-state and isotope settings. The charge-state and isotope handlers write into this
        /// set, and the export is given this same instance on each click.
        /// </summary>
        private PSetChargeStateAssignment m_PsetChargeState;
        /// <summary>
        /// Peak-filter settings. The three filter check boxes switch bits in its PeakFilter flags,
        /// and the height and peak-count text boxes set its thresholds.
        /// </summary>
        private PSetMSPeakFilter m_PsetMSPeakFilter;
        /// <summary>
        /// Peak-finder settings edited through the spike-width and required-valley boxes.
        /// </summary>
        private PSetTofPeakFinder m_PsetTofPeakFinder;

        /// <summary>
        /// Created once and reused. Its input path and parameter sets are assigned again on every
        /// Export click before the worker thread runs it.
        /// </summary>
        private MGFExport m_Export;
        /// <summary>
        /// Created once and handed to the export object on every Export click.
        /// </summary>
        private IDataAccess m_DataAccess;


        /// <summary>Constructor</summary>
        public frmMGFExport()
        {
            // The parameter sets are built before InitializeComponent so that PopulateUIControls
            // can read their defaults as soon as the controls exist.
            m_PsetChargeState = new PSetChargeStateAssignment();
            m_PsetMSPeakFilter = new PSetMSPeakFilter();

            //in V1 Spec Enhancer had limit maxPeak count to 10000. Now we MBR to deprecate the MSPeak part of Spec Enhancer and move it to MGFExciter
            //Now MGFExcliter allows total (nTotalPeaks) greater than (int.MaxValue)/2. However, the parameter only supports long.
            LongParameterLimit lim = new LongParameterLimit();
            // Limits the maximum peak count to the range (0, 10000], with zero excluded and 10000
            // included. For example, 1 and 10000 are inside the range, while 0 and 10001 are
            // outside it.
            lim.Maximum = 10000;
            lim.MaximumLimitType = LimitType.Inclusive;
            lim.Minimum = 0;
            lim.MinimumLimitType = LimitType.Exclusive;
            ((LongParameter)m_PsetMSPeakFilter[PSetMSPeakFilter.KeyMaximumPeakCount]).SetLimits(lim);

            // Default peak-finder settings, shown later in the spike-width and valley boxes.
            m_PsetTofPeakFinder = new PSetTofPeakFinder();

            // The export engine. It is filled in and run only from the Export click path.
            m_Export = new MGFExport();

            // Data access object passed to the export through its DataAccess property.
            m_DataAccess = new DataAccess();

            // Creates every control, including m_ErrProvider. It must come before the icon
            // assignment and PopulateUIControls, which both use these controls.
            InitializeComponent();

            // Used to check whether there is any error being flagged.
            m_ErrProvider.Icon = Resource.erroricon;

            // Loads the stored values into the controls before any handler is attached. The
            // handlers attached next write user edits back into the same parameter sets.
            PopulateUIControls();
            EnableEventHandlers();
        }
        #region UIControl Specific Methods

        /// <summary>
        /// Populates the UI with default values and enables/disables controls.
        /// </summary>
        private void PopulateUIControls()
        {
            // Numbers are formatted with CurrentUICulture, and the validators parse with the same
            // culture, so a value round-trips. For example, 0.5 in a comma-decimal culture is
            // shown as "0,5" and parses back to 0.5.
            m_TextRelTolerance.Text = m_PsetChargeState.RelativeTolerance.ToString(CultureInfo.CurrentUICulture);
            m_TextAbsTolerance.Text = m_PsetChargeState.AbsoluteTolerance.ToString(CultureInfo.CurrentUICulture);
            m_TxtBoxMaxChargeState.Text = m_PsetChargeState.MaximumChargeState.ToString(CultureInfo.CurrentUICulture);

            // These three check boxes mirror boolean settings directly. Their Click handlers copy
            // the Checked state back into the set.
            m_CheckBoxRestrictToC13.Checked = m_PsetChargeState.RestrictToC13;
            m_CheckBoxLimitChargeState.Checked = m_PsetChargeState.LimitMaxChargeState;
            m_CheckBoxComputeDeisotope.Checked = m_PsetChargeState.Deisotope;

            m_TxtBoxMaxSpikeWidth.Text = m_PsetTofPeakFinder.DetectMaximumSpikeWidth.ToString(CultureInfo.CurrentUICulture);
            m_TxtBoxRequiredValley.Text = m_PsetTofPeakFinder.DetectRequiredValley.ToString(CultureInfo.CurrentUICulture);

            // PeakFilter is a flags value, so each filter bit is tested on its own. For example,
            // AbsoluteHeight|MaximumCount checks the absolute-height and max-peaks boxes and
            // leaves the relative-height box unchecked.
            if ((m_PsetMSPeakFilter.PeakFilter & PeakFilterType.AbsoluteHeight) == PeakFilterType.AbsoluteHeight)
                m_CheckBoxAbsHeight.Checked = true;
            if ((m_PsetMSPeakFilter.PeakFilter & PeakFilterType.RelativeHeight) == PeakFilterType.RelativeHeight)
                m_CheckBoxRelHeight.Checked = true;
            if ((m_PsetMSPeakFilter.PeakFilter & PeakFilterType.MaximumCount) == PeakFilterType.MaximumCount)
                m_CheckBoxLimitMaxPeaks.Checked = true;

            // Check for initial control state
            if (m_CheckBoxAbsHeight.Checked == false)
                m_TextAbsHeight.Enabled = false;

            // A text box whose option starts off is disabled, matching what the Click handlers do
            // when its box is later unchecked.
            if (m_CheckBoxRelHeight.Checked == false)
                m_TextRelHeight.Enabled = false;

            if (m_CheckBoxLimitMaxPeaks.Checked == false)
                m_TextMaxPeaks.Enabled = false;

            if (m_CheckBoxLimitChargeState.Checked == false)
                m_TxtBoxMaxChargeState.Enabled = false;

            // The threshold texts are filled even for disabled boxes, so checking an option later
            // shows and validates the stored value.
            m_TextAbsHeight.Text = m_PsetMSPeakFilter.PeakHeightAbsThreshold.ToString(CultureInfo.CurrentUICulture);
            m_TextRelHeight.Text = m_PsetMSPeakFilter.PeakHeightPctThreshold.ToString(CultureInfo.CurrentUICulture);
            m_TextMaxPeaks.Text = m_PsetMSPeakFilter.MaximumPeakCount.ToString(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Check for error icons to determine enablement of the OK button.
        /// </summary>
        private void CheckForErrorIcons()
        {
            // Stops at the first watched field that has error text and disables Export. This
            // method never sets Enabled to true; it relies on the caller having enabled the button
            // first. For example, the absolute-height handler enables the button after a fix, but
            // if the max-peaks box still has an error, this scan turns it off again.
            // ErrorProvider.GetError returns an empty string for a control with no error.
            if (m_ErrProvider.GetError(m_TextAbsHeight) != string.Empty)
            {
                m_BtnExport.Enabled = false;   
                return;
            }
            
            if (m_ErrProvider.GetError(m_TextRelHeight) != string.Empty)
            {
                m_BtnExport.Enabled = false;   
                return;
            }

            if (m_ErrProvider.GetError(m_TextMaxPeaks) != string.Empty)
            {
                m_BtnExport.Enabled = false;   
                return;
            }

            if (m_ErrProvider.GetError(m_TextRelTolerance) != string.Empty)
            {
                m_BtnExport.Enabled = false;   
                return;
            }

            if (m_ErrProvider.GetError(m_TxtBoxRequiredValley) != string.Empty)
            {
                m_BtnExport.Enabled = false;   
                return;
            }

            if (m_ErrProvider.GetError(m_TxtBoxMaxSpikeWidth) != string.Empty)
            {
                m_BtnExport.Enabled = false;   
                return;
            }

            if (m_ErrProvider.GetError(m_TextAbsTolerance) != string.Empty)
            {
                m_BtnExport.Enabled = false;   
                return;
            }

            if (m_ErrProvider.GetError(m_TxtBoxMaxChargeState) != string.Empty)
            {
                m_BtnExport.Enabled = false;
                return;
            }

            // The file-name error takes part in the same gate as the numeric fields.
            if (m_ErrProvider.GetError(m_TxtBoxFileName) != string.Empty)
            {
                m_BtnExport.Enabled = false;
                return;
            }
        }

        /// <summary>
        /// Validating runs when focus leaves a text box, and Click runs on each check-box toggle.
        /// The Browse and Export button clicks are wired in InitializeComponent.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_TextAbsHeight.Validating += new CancelEventHandler(m_TextAbsHeight_Validating);
            m_TextRelHeight.Validating += new CancelEventHandler(m_TextRelHeight_Validating);
            m_TextMaxPeaks.Validating += new CancelEventHandler(m_TextMaxPeaks_Validating);
            
            m_CheckBoxAbsHeight.Click += new EventHandler(m_CheckBoxAbsHeight_Click);
            m_CheckBoxRelHeight.Click += new EventHandler(m_CheckBoxRelHeight_Click);
            m_CheckBoxLimitMaxPeaks.Click += new EventHandler(m_CheckBoxLimitMaxPeaks_Click);

            m_TxtBoxMaxSpikeWidth.Validating += new CancelEventHandler(m_TxtBoxMaxSpikeWidth_Validating);
            m_TxtBoxRequiredValley.Validating += new CancelEventHandler(m_TxtBoxRequiredValley_Validating);

            m_TextRelTolerance.Validating += new CancelEventHandler(m_TextRelTolerance_Validating);
            m_TextAbsTolerance.Validating += new CancelEventHandler(m_TextAbsTolerance_Validating);
            m_TxtBoxMaxChargeState.Validating += new CancelEventHandler(m_TxtBoxMaxChargeState_Validating);
            m_CheckBoxRestrictToC13.Click += new EventHandler(m_CheckBoxRestrictToC13_Click);
            m_CheckBoxComputeDeisotope.Click += new EventHandler(m_CheckBoxComputeDeisotope_Click);
            m_CheckBoxLimitChargeState.Click += new EventHandler(m_CheckBoxLimitChargeState_Click);

            m_TxtBoxFileName.Validating += new CancelEventHandler(m_TxtBoxFileName_Validating);
        }

        /// <summary>
        /// Checking the box enables the field and validates its current text at once, so a bad
        /// value that was stored earlier is flagged immediately. Unchecking clears the field's
        /// error so that a field the user can no longer edit does not block Export. The closing
        /// scan then disables the button again if any other field still has an error.
        /// </summary>
        private void m_CheckBoxLimitChargeState_Click(Object sender, EventArgs e)
        {
            if (m_CheckBoxLimitChargeState.Checked == true)
            {
                m_TxtBoxMaxChargeState.Enabled = true;
                // Passing null for the event arguments works because no validator in this form
                // reads its CancelEventArgs.
                m_TxtBoxMaxChargeState_Validating(m_TxtBoxMaxChargeState, null);
                m_PsetChargeState.LimitMaxChargeState = true;
               
            }
            else
            {
                m_TxtBoxMaxChargeState.Enabled = false;
                m_ErrProvider.SetError(m_TxtBoxMaxChargeState, string.Empty);
                m_PsetChargeState.LimitMaxChargeState = false;
                m_BtnExport.Enabled = true;
            }
            
            CheckForErrorIcons();
        }

        /// <summary>
        /// This option has no text to validate. The scan still runs so the button state reflects
        /// the other fields.
        /// </summary>
        private void m_CheckBoxRestrictToC13_Click(Object sender, EventArgs e)
        {
            m_PsetChargeState.RestrictToC13 = m_CheckBoxRestrictToC13.Checked;
            CheckForErrorIcons();
        }

        /// <summary>
        /// Copies the deisotope choice into the charge-state set; the closing scan keeps the button
        /// gated on the other fields.
        /// </summary>
        private void m_CheckBoxComputeDeisotope_Click(Object sender, EventArgs e)
        {
            m_PsetChargeState.Deisotope = m_CheckBoxComputeDeisotope.Checked;
            CheckForErrorIcons();
        }

        /// <summary>
        /// Switches a single filter bit. It is added with |= and removed with &amp;= ~. For
        /// example, if PeakFilter is AbsoluteHeight|RelativeHeight, unchecking this box leaves only
        /// RelativeHeight. When the box is checked, the text is validated before the bit is set.
        /// </summary>
        private void m_CheckBoxAbsHeight_Click(Object sender, EventArgs e)
        {
            if (m_CheckBoxAbsHeight.Checked == true)
            {
                m_TextAbsHeight.Enabled = true;
                m_TextAbsHeight_Validating(m_TextAbsHeight, null);
                m_PsetMSPeakFilter.PeakFilter |= PeakFilterType.AbsoluteHeight;
            }
            else
            {
                m_TextAbsHeight.Enabled = false;
                m_ErrProvider.SetError(m_TextAbsHeight, string.Empty);
                m_PsetMSPeakFilter.PeakFilter &= ~PeakFilterType.AbsoluteHeight;
                m_BtnExport.Enabled = true;      
            }

            CheckForErrorIcons();
        }

        /// <summary>
        /// Same pattern as the absolute-height box, applied to the RelativeHeight bit and the
        /// relative-height field.
        /// </summary>
        private void m_CheckBoxRelHeight_Click(Object sender, EventArgs e)
        {
            if (m_CheckBoxRelHeight.Checked == true)
            {
                m_TextRelHeight.Enabled = true;
                m_TextRelHeight_Validating(m_TextRelHeight, null);
                m_PsetMSPeakFilter.PeakFilter |= PeakFilterType.RelativeHeight;
            }
            else
            {
                m_PsetMSPeakFilter.PeakFilter &= ~PeakFilterType.RelativeHeight;
                m_TextRelHeight.Enabled = false;
                m_ErrProvider.SetError(m_TextRelHeight, string.Empty);
                m_BtnExport.Enabled = true;
            }
            
            CheckForErrorIcons();
        }

       /// <summary>
       /// Same pattern again, applied to the MaximumCount bit. The peak-count limits set in the
       /// constructor apply when the field is re-validated here.
       /// </summary>
       private void m_CheckBoxLimitMaxPeaks_Click(Object sender, EventArgs e)
        {
            if (m_CheckBoxLimitMaxPeaks.Checked == true)
            {
                m_TextMaxPeaks.Enabled = true;
                m_TextMaxPeaks_Validating(m_TextMaxPeaks, null);
                m_PsetMSPeakFilter.PeakFilter |= PeakFilterType.MaximumCount;
            }
            else
            {
                m_TextMaxPeaks.Enabled = false;
                m_ErrProvider.SetError(m_TextMaxPeaks, string.Empty);
                m_BtnExport.Enabled = true;
                m_PsetMSPeakFilter.PeakFilter &= ~PeakFilterType.MaximumCount;
            }

            CheckForErrorIcons();
        }

        /// <summary>
        /// The path is tested in this order: blank, an extension other than ".d", then a missing
        /// directory. The data file is therefore a folder whose name ends in ".d", and the
        /// comparison ignores case. For example, "run1.D" passes the extension test and then must
        /// exist as a directory, while "run1.txt" fails with the invalid-file message. The blank
        /// and missing-folder branches do not touch the button themselves; the closing scan
        /// disables it because an error is now set.
        /// </summary>
        private void m_TxtBoxFileName_Validating(Object sender, CancelEventArgs e)
        {
            if (m_TxtBoxFileName.Text.Trim() == string.Empty)
            {
                m_ErrProvider.SetError(m_TxtBoxFileName, BaseUtilities.GetResourceString("EnterFileName", true));
            }
            else if (Path.GetExtension(m_TxtBoxFileName.Text).ToLower(CultureInfo.CurrentUICulture) != ".d")
            {
                m_ErrProvider.SetError(m_TxtBoxFileName, BaseUtilities.GetResourceString("InvalidDataFile", true));
                m_BtnExport.Enabled = false;
            }
            else if (Directory.Exists(m_TxtBoxFileName.Text.Trim()) == false)
            {
                m_ErrProvider.SetError(m_TxtBoxFileName, BaseUtilities.GetResourceString("FileDoesntExist", true));
            }
            else
            {
                m_ErrProvider.SetError(m_TxtBoxFileName, string.Empty);
                m_BtnExport.Enabled = true;
            }
            CheckForErrorIcons();
        }

        /// <summary>
        /// This shows the pattern every numeric validator follows. The button is enabled and the
        /// field's error cleared first, then blank text is raised as a FormatException so one catch
        /// handles both blank and unparsable text. The value is parsed and stored, and the
        /// parameter set's Validate result is checked. The event arguments are never cancelled, so
        /// focus can leave a field with an error; the error icon and the disabled button are what
        /// block the export.
        /// </summary>
        private void m_TxtBoxMaxChargeState_Validating(Object sender, CancelEventArgs e)
        {
            m_BtnExport.Enabled = true;
            m_ErrProvider.SetError(m_TxtBoxMaxChargeState, string.Empty);
            
            try
            {
                if (m_TxtBoxMaxChargeState.Text.Trim() == string.Empty)
                    throw new FormatException();

                // The parsed value is stored in the set before Validate runs, so a value that
                // Validate rejects stays in the set while the error icon blocks Export.
                m_PsetChargeState.MaximumChargeState = Convert.ToInt64(m_TxtBoxMaxChargeState.Text.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                if (!m_PsetChargeState.Validate())
                    m_ErrProvider.SetError(m_TxtBoxMaxChargeState, m_PsetChargeState.ValidationMessage);
            }
            catch (FormatException)
            {
                // A blank field gets the BlankField message filled with the parameter's limit
                // text. Other text, such as "abc", gets the InvalidValue message with the entered
                // text and the limits.
                if (m_TxtBoxMaxChargeState.Text.Trim() == string.Empty)
                    m_ErrProvider.SetError(m_TxtBoxMaxChargeState, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("BlankField", true), m_PsetChargeState[PSetChargeStateAssignment.KeyMaximumChargeState].LimitString(false)));
                else
                    m_ErrProvider.SetError(m_TxtBoxMaxChargeState, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("InvalidValue", true), m_TxtBoxMaxChargeState.Text, m_PsetChargeState[PSetChargeStateAssignment.KeyMaximumChargeState].LimitString(false)));
                m_BtnExport.Enabled = false;
            }
            catch (ArgumentException ae)
            {
                // An ArgumentException from the conversion or from the property assignment is
                // reported as out of range, using the exception's message as detail.
                m_ErrProvider.SetError(m_TxtBoxMaxChargeState, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("OutOfRangeValue", true), m_TxtBoxMaxChargeState.Text, ae.Message.ToString()));
                m_BtnExport.Enabled = false;
            }
            catch (Exception exp)
            {
                // Any other failure shows the exception's own message. This includes the
                // OverflowException that Convert.ToInt64 throws for text too large for a long,
                // such as "99999999999999999999".
                m_ErrProvider.SetError(m_TxtBoxMaxChargeState, exp.Message.ToString());
                m_BtnExport.Enabled = false;
            }
            
            CheckForErrorIcons();
        }

        /// <summary>
        /// Same validation pattern as the maximum charge state, but the text is parsed as a double
        /// into AbsoluteTolerance.
        /// </summary>
        private void m_TextAbsTolerance_Validating(Object sender, CancelEventArgs e)
        {
            m_BtnExport.Enabled = true;
            m_ErrProvider.SetError(m_TextAbsTolerance, string.Empty);
            
            try
            {
                if (m_TextAbsTolerance.Text.Trim() == string.Empty)
                    throw new FormatException();

                m_PsetChargeState.AbsoluteTolerance = Convert.ToDouble(m_TextAbsTolerance.Text.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                if (!m_PsetChargeState.Validate())
                    m_ErrProvider.SetError(m_TextAbsTolerance, m_PsetChargeState.ValidationMessage);
            }
            catch (FormatException)
            {
                if (m_TextAbsTolerance.Text.Trim() == string.Empty)
                    m_ErrProvider.SetError(m_TextAbsTolerance, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("BlankField", true), m_PsetChargeState[PSetChargeStateAssignment.KeyAbsoluteTolerance].LimitString(false)));
                else
                    m_ErrProvider.SetError(m_TextAbsTolerance, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("InvalidValue", true), m_TextAbsTolerance.Text, m_PsetChargeState[PSetChargeStateAssignment.KeyAbsoluteTolerance].LimitString(false)));
                m_BtnExport.Enabled = false;
            }
            catch (ArgumentException ae)
            {
                m_ErrProvider.SetError(m_TextAbsTolerance, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("OutOfRangeValue", true), m_TextAbsTolerance.Text, ae.Message.ToString()));
                m_BtnExport.Enabled = false;
            }
            catch (Exception exp)
            {
                m_ErrProvider.SetError(m_TextAbsTolerance, exp.Message.ToString());
                m_BtnExport.Enabled = false;
            }

            CheckForErrorIcons();
        }

        /// <summary>
        /// Same pattern, with a double parsed into RelativeTolerance.
        /// </summary>
        private void m_TextRelTolerance_Validating(Object sender, CancelEventArgs e)
        {
            m_BtnExport.Enabled = true;
            m_ErrProvider.SetError(m_TextRelTolerance, string.Empty);
            
            try
            {
                if (m_TextRelTolerance.Text.Trim() == string.Empty)
                    throw new FormatException();

                m_PsetChargeState.RelativeTolerance = Convert.ToDouble(m_TextRelTolerance.Text.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                if (!m_PsetChargeState.Validate())
                    m_ErrProvider.SetError(m_TextRelTolerance, m_PsetChargeState.ValidationMessage);
            }
            catch (FormatException)
            {
                if (m_TextRelTolerance.Text.Trim() == string.Empty)
                    m_ErrProvider.SetError(m_TextRelTolerance, string.Format(CultureInfo.CurrentUICulture, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("BlankField", true), m_PsetChargeState[PSetChargeStateAssignment.KeyRelativeTolerance].LimitString(false))));
                else
                    m_ErrProvider.SetError(m_TextRelTolerance, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("InvalidValue", true), m_TextRelTolerance.Text, m_PsetChargeState[PSetChargeStateAssignment.KeyRelativeTolerance].LimitString(false)));
                m_BtnExport.Enabled = false;
            }
            catch (ArgumentException ae)
            {
                m_ErrProvider.SetError(m_TextRelTolerance, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("OutOfRangeValue", true), m_TextRelTolerance.Text, ae.Message.ToString()));
                m_BtnExport.Enabled = false;
            }
            catch (Exception exp)
            {
                m_ErrProvider.SetError(m_TextRelTolerance, exp.Message.ToString());
                m_BtnExport.Enabled = false;
            }

            CheckForErrorIcons();
        }

        /// <summary>
        /// Same pattern, but for the peak-finder set. The double is stored in DetectRequiredValley,
        /// and the peak-finder set's Validate decides the error.
        /// </summary>
        private void m_TxtBoxRequiredValley_Validating(Object sender, CancelEventArgs e)
        {
            m_BtnExport.Enabled = true;
            m_ErrProvider.SetError(m_TxtBoxRequiredValley, string.Empty);
            
            try
            {
                if (m_TxtBoxRequiredValley.Text.Trim() == string.Empty)
                    throw new FormatException();

                m_PsetTofPeakFinder.DetectRequiredValley = Convert.ToDouble(m_TxtBoxRequiredValley.Text.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                if (!m_PsetTofPeakFinder.Validate())
                    m_ErrProvider.SetError(m_TxtBoxRequiredValley, m_PsetTofPeakFinder.ValidationMessage);
            }
            catch (FormatException)
            {
                if (m_TxtBoxRequiredValley.Text.Trim() == string.Empty)
                    m_ErrProvider.SetError(m_TxtBoxRequiredValley, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("BlankField", true), m_PsetTofPeakFinder[PSetTofPeakFinder.KeyDetectRequiredValley].LimitString(false)));
                else
                    m_ErrProvider.SetError(m_TxtBoxRequiredValley, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("InvalidValue", true), m_TxtBoxRequiredValley.Text, m_PsetTofPeakFinder[PSetTofPeakFinder.KeyDetectRequiredValley].LimitString(false)));
                m_BtnExport.Enabled = false;
            }
            catch (ArgumentException ae)
            {
                m_ErrProvider.SetError(m_TxtBoxRequiredValley, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("OutOfRangeValue", true), m_TxtBoxRequiredValley.Text, ae.Message.ToString()));
                m_BtnExport.Enabled = false;
            }
            catch (Exception exp)
            {
                m_ErrProvider.SetError(m_TxtBoxRequiredValley, exp.Message.ToString());
                m_BtnExport.Enabled = false;
            }

            CheckForErrorIcons();
        }

        /// <summary>
        /// Same pattern, with a long parsed into DetectMaximumSpikeWidth. In the format case the
        /// button is disabled before the message is set, which gives the same end state as the
        /// other validators.
        /// </summary>
        private void m_TxtBoxMaxSpikeWidth_Validating(Object sender, CancelEventArgs e)
        {
            m_BtnExport.Enabled = true;
            m_ErrProvider.SetError(m_TxtBoxMaxSpikeWidth, string.Empty);
            
            try
            {
                if (m_TxtBoxMaxSpikeWidth.Text.Trim() == string.Empty)
                    throw new FormatException();

                m_PsetTofPeakFinder.DetectMaximumSpikeWidth = Convert.ToInt64(m_TxtBoxMaxSpikeWidth.Text.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                if (!m_PsetTofPeakFinder.Validate())
                    m_ErrProvider.SetError(m_TxtBoxMaxSpikeWidth, m_PsetTofPeakFinder.ValidationMessage);
            }
            catch (FormatException)
            {
                m_BtnExport.Enabled = false;
                if (m_TxtBoxMaxSpikeWidth.Text.Trim() == string.Empty)
                    m_ErrProvider.SetError(m_TxtBoxMaxSpikeWidth, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("BlankField", true), m_PsetTofPeakFinder[PSetTofPeakFinder.KeyDetectMaximumSpikeWidth].LimitString(false)));
                else
                    m_ErrProvider.SetError(m_TxtBoxMaxSpikeWidth, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("InvalidValue", true), m_TxtBoxMaxSpikeWidth.Text, m_PsetTofPeakFinder[PSetTofPeakFinder.KeyDetectMaximumSpikeWidth].LimitString(false)));
            }
            catch (ArgumentException ae)
            {
                m_ErrProvider.SetError(m_TxtBoxMaxSpikeWidth, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("OutOfRangeValue", true), m_TxtBoxMaxSpikeWidth.Text, ae.Message.ToString()));
                m_BtnExport.Enabled = false;
            }
            catch (Exception exp)
            {
                m_ErrProvider.SetError(m_TxtBoxMaxSpikeWidth, exp.Message.ToString());
                m_BtnExport.Enabled = false;
            }

            CheckForErrorIcons();
        }

        /// <summary>
        /// Same pattern, with a long stored in MaximumPeakCount. The limits set in the constructor
        /// describe the allowed range, and the limit text in these messages comes from that
        /// parameter.
        /// </summary>
        private void m_TextMaxPeaks_Validating(Object sender, CancelEventArgs e)
        {
            m_BtnExport.Enabled = true;
            m_ErrProvider.SetError(m_TextMaxPeaks, string.Empty);
            
            try
            {
                if (m_TextMaxPeaks.Text.Trim() == string.Empty)
                    throw new FormatException();
                // The first conversion's result is discarded; an unparsable text throws here
                // before MaximumPeakCount is assigned.
                Convert.ToInt64(m_TextMaxPeaks.Text.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                m_PsetMSPeakFilter.MaximumPeakCount = Convert.ToInt64(m_TextMaxPeaks.Text.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                if (!m_PsetMSPeakFilter.Validate())
                    m_ErrProvider.SetError(m_TextMaxPeaks, m_PsetMSPeakFilter.ValidationMessage);
            }
            catch (FormatException)  
            {
                if (m_TextMaxPeaks.Text.Trim() == string.Empty)
                    m_ErrProvider.SetError(m_TextMaxPeaks, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("BlankField", true), m_PsetMSPeakFilter[PSetMSPeakFilter.KeyMaximumPeakCount].LimitString(false)));
                else
                    m_ErrProvider.SetError(m_TextMaxPeaks, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("InvalidValue", true), m_TextMaxPeaks.Text, m_PsetMSPeakFilter[PSetMSPeakFilter.KeyMaximumPeakCount].LimitString(false)));
                m_BtnExport.Enabled = false;
            }
            catch (ArgumentException ae)
            {
                m_ErrProvider.SetError(m_TextMaxPeaks, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("OutOfRangeValue", true), m_TextMaxPeaks.Text, ae.Message.ToString()));
                m_BtnExport.Enabled = false;
            }
            catch (Exception excp)
            {
                m_ErrProvider.SetError(m_TextMaxPeaks, excp.Message.ToString());
                m_BtnExport.Enabled = false;
            }

            CheckForErrorIcons();
        }

        /// <summary>
        /// Same pattern, with a double parsed into PeakHeightPctThreshold.
        /// </summary>
        private void m_TextRelHeight_Validating(Object sender, CancelEventArgs e)
        {
            m_BtnExport.Enabled = true;
            m_ErrProvider.SetError(m_TextRelHeight, string.Empty);
            
            try
            {
                m_ErrProvider.SetError(m_TextRelHeight, string.Empty);

                if (m_TextRelHeight.Text.Trim() == string.Empty)
                    throw new FormatException();

                m_PsetMSPeakFilter.PeakHeightPctThreshold = Convert.ToDouble(m_TextRelHeight.Text.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                if (!m_PsetMSPeakFilter.Validate())
                    m_ErrProvider.SetError(m_TextRelHeight, m_PsetMSPeakFilter.ValidationMessage);
            }
            catch (FormatException)
            {
                if (m_TextRelHeight.Text.Trim() == string.Empty)
                    m_ErrProvider.SetError(m_TextRelHeight, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("BlankField", true), m_PsetMSPeakFilter[PSetMSPeakFilter.KeyPeakHeightPctThreshold].LimitString(false)));
                else
                    m_ErrProvider.SetError(m_TextRelHeight, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("InvalidValue", true), m_TextRelHeight.Text, m_PsetMSPeakFilter[PSetMSPeakFilter.KeyPeakHeightPctThreshold].LimitString(false)));
                m_BtnExport.Enabled = false;
            }
            catch (ArgumentException ae)
            {
                m_ErrProvider.SetError(m_TextRelHeight, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("OutOfRangeValue", true), m_TextRelHeight.Text, ae.Message.ToString()));
                m_BtnExport.Enabled = false;
            }
            catch (Exception exp)
            {
                m_ErrProvider.SetError(m_TextRelHeight, exp.Message.ToString());
                m_BtnExport.Enabled = false;
            }

            CheckForErrorIcons();
        }

        /// <summary>
        /// Same pattern, with a double parsed into PeakHeightAbsThreshold. Here the reset of the
        /// button and the error sits inside the try block.
        /// </summary>
        private void m_TextAbsHeight_Validating(Object sender, CancelEventArgs e)
        {
            try
            {
                m_BtnExport.Enabled = true;
                m_ErrProvider.SetError(m_TextAbsHeight, string.Empty);

                if (m_TextAbsHeight.Text.Trim() == string.Empty)
                    throw new FormatException();

                m_PsetMSPeakFilter.PeakHeightAbsThreshold = Convert.ToDouble(m_TextAbsHeight.Text.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture);
                if (!m_PsetMSPeakFilter.Validate())
                    m_ErrProvider.SetError(m_TextAbsHeight, m_PsetMSPeakFilter.ValidationMessage);
            }
            catch (FormatException)
            {
                if (m_TextAbsHeight.Text.Trim() == string.Empty)
                    m_ErrProvider.SetError(m_TextAbsHeight, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("BlankField", true), m_PsetMSPeakFilter[PSetMSPeakFilter.KeyPeakHeightAbsThreshold].LimitString(false)));
                else
                    m_ErrProvider.SetError(m_TextAbsHeight, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("InvalidValue", true), m_TextAbsHeight.Text, m_PsetMSPeakFilter[PSetMSPeakFilter.KeyPeakHeightAbsThreshold].LimitString(false)));
                m_BtnExport.Enabled = false;
            }
            catch (ArgumentException ae)
            {
                m_ErrProvider.SetError(m_TextAbsHeight, string.Format(CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("OutOfRangeValue", true), m_TextAbsHeight.Text, ae.Message.ToString()));
                m_BtnExport.Enabled = false;
            }
            catch (Exception exp)
            {
                m_ErrProvider.SetError(m_TextAbsHeight, exp.Message.ToString());
                m_BtnExport.Enabled = false;
            }

            CheckForErrorIcons();
        }

        /// <summary>
        /// The dialog opens at the path already typed. Its result is not checked, and SelectedPath
        /// is copied back to the text box either way. Because setting Text from code does not raise
        /// Validating, the file-name validator is called directly so the new path is checked at
        /// once.
        /// </summary>
        private void m_BtnBrowse_Click(object sender, EventArgs e)
        {
            // Set the selected path to the last selected path.
            folderBrowserDialog.SelectedPath = m_TxtBoxFileName.Text;
            folderBrowserDialog.Description = BaseUtilities.GetResourceString("OpenDataFile", true);
            folderBrowserDialog.ShowDialog();
            m_TxtBoxFileName.Text = folderBrowserDialog.SelectedPath;

            m_TxtBoxFileName_Validating(m_TxtBoxFileName, null);

            CheckForErrorIcons();
        }
        /// <summary>
        /// This click handler does not return until the worker thread signals completion, so the
        /// button stays disabled and the form is not processing input while the export runs. The
        /// finally block enables the button again whether the export succeeded, failed, or the
        /// setup threw.
        /// </summary>
        private void m_BtnExport_Click(object sender, EventArgs e)
        {
            try
            {
                m_BtnExport.Enabled = false;
                m_ErrProvider.SetError(m_TxtBoxFileName, string.Empty);

                // The parameter sets are passed as the same instances the form edits, so the
                // export uses exactly the values last accepted by the handlers.
                m_Export.InputFileName           = m_TxtBoxFileName.Text;
                m_Export.PsetChargeStateAssignment = m_PsetChargeState;
                //m_PsetMSPeakFilter is set deuring param entry (CheckBoxClick event handler).
                m_Export.PsetMSPeakFilter        = m_PsetMSPeakFilter;
                m_Export.PsetTofPeakFinder       = m_PsetTofPeakFinder;
                // The tool exports the whole data file (the content set's default).
                m_Export.PsetExportContent       = new Qualitative.PSetExportContent();
                m_Export.DataAccess              = m_DataAccess;

                // A fresh non-signalled event is created on each click and stored in the static
                // field that the worker's finally block signals.
                m_autoReset = new AutoResetEvent(false);

                m_autoReset.Reset();
                Thread thread;
                thread = new Thread(DoExportOnThread);
                // The worker runs in the multithreaded apartment. As a background thread, it does
                // not keep the process alive if the application exits.
                thread.SetApartmentState(ApartmentState.MTA);
                thread.IsBackground = true;
                thread.Start(m_Export);
                // Wait forever here until the called thread invokes the event object.
                m_autoReset.WaitOne();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message.ToString(),
                                BaseUtilities.GetResourceString("MGFExportTool", true),
                                MessageBoxButtons.OK, MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            finally
            {
                m_BtnExport.Enabled = true;
            }
        }

        /// <summary>
        /// Declared static so the thread can start it with only the export object as its argument.
        /// It reaches the wait event through the static m_autoReset field. The thread's apartment
        /// comes from SetApartmentState in the caller.
        /// </summary>
        [MTAThread]
        private static void DoExportOnThread(object expMGF)
        {
            try
            {
                // If the argument is not an MGFExport, the as cast yields null, and the following
                // call throws into the catch below, which shows the message.
                MGFExport export = expMGF as MGFExport;
                export.ExportToMGF();

                StringBuilder sb = new StringBuilder();
                // The output file name is read after ExportToMGF returns and is formatted into the
                // CreationSuccessful resource text.
                sb.AppendFormat(BaseUtilities.GetResourceString("CreationSuccessful", true), export.OutputFileName);

                MessageBox.Show(sb.ToString(),
                                BaseUtilities.GetResourceString("MGFExportTool", true),
                                MessageBoxButtons.OK, MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            catch (Exception exp)
            {
                // Export failures are reported from the worker thread itself, so the waiting click
                // handler only sees exceptions thrown during its own setup.
                MessageBox.Show(exp.Message.ToString(),
                                BaseUtilities.GetResourceString("MGFExportTool", true),
                                MessageBoxButtons.OK, MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            finally
            {
                // Signalling in finally releases WaitOne after both success and failure. Without
                // it, the Export click handler would wait forever.
                m_autoReset.Set();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Dispose of the form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The ErrorProvider was created with the components container, so disposing the
            // container disposes it too.
            if ( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.

        /// <summary>
        /// Initializes the system resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMGFExport));
            this.m_TxtBoxFileName = new System.Windows.Forms.TextBox();
            this.m_LabelFileName = new System.Windows.Forms.Label();
            this.m_BtnBrowse = new System.Windows.Forms.Button();
            this.heightGroupBox = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.m_TextRelHeight = new System.Windows.Forms.TextBox();
            this.m_TextAbsHeight = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_CheckBoxRelHeight = new System.Windows.Forms.CheckBox();
            this.m_CheckBoxAbsHeight = new System.Windows.Forms.CheckBox();
            this.maxGroupBox = new System.Windows.Forms.GroupBox();
            this.m_TextMaxPeaks = new System.Windows.Forms.TextBox();
            this.m_CheckBoxLimitMaxPeaks = new System.Windows.Forms.CheckBox();
            this.groupBox_PeakLocation = new System.Windows.Forms.GroupBox();
            this.m_TxtBoxRequiredValley = new System.Windows.Forms.TextBox();
            this.labelRequiredValley = new System.Windows.Forms.Label();
            this.m_TxtBoxMaxSpikeWidth = new System.Windows.Forms.TextBox();
            this.labelMaxSpikeWidth = new System.Windows.Forms.Label();
            this.m_GrpBoxChargeState = new System.Windows.Forms.GroupBox();
            this.m_TxtBoxMaxChargeState = new System.Windows.Forms.TextBox();
            this.m_CheckBoxLimitChargeState = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxIsotope = new System.Windows.Forms.GroupBox();
            this.m_CheckBoxRestrictToC13 = new System.Windows.Forms.CheckBox();
            this.m_LabelRelTolerance = new System.Windows.Forms.Label();
            this.m_TextRelTolerance = new System.Windows.Forms.TextBox();
            this.m_LabelMz = new System.Windows.Forms.Label();
            this.m_TextAbsTolerance = new System.Windows.Forms.TextBox();
            this.m_LabelAbsTolerance = new System.Windows.Forms.Label();
            this.m_CheckBoxComputeDeisotope = new System.Windows.Forms.CheckBox();
            this.m_BtnExport = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.m_ErrProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.heightGroupBox.SuspendLayout();
            this.maxGroupBox.SuspendLayout();
            this.groupBox_PeakLocation.SuspendLayout();
            this.m_GrpBoxChargeState.SuspendLayout();
            this.m_GrpBoxIsotope.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_TxtBoxFileName
            // 
            resources.ApplyResources(this.m_TxtBoxFileName, "m_TxtBoxFileName");
            this.m_TxtBoxFileName.Name = "m_TxtBoxFileName";
            // 
            // m_LabelFileName
            // 
            resources.ApplyResources(this.m_LabelFileName, "m_LabelFileName");
            this.m_LabelFileName.Name = "m_LabelFileName";
            // 
            // m_BtnBrowse
            // 
            resources.ApplyResources(this.m_BtnBrowse, "m_BtnBrowse");
            this.m_BtnBrowse.Name = "m_BtnBrowse";
            this.m_BtnBrowse.UseVisualStyleBackColor = true;
            this.m_BtnBrowse.Click += new System.EventHandler(this.m_BtnBrowse_Click);
            // 
            // heightGroupBox
            // 
            this.heightGroupBox.Controls.Add(this.label8);
            this.heightGroupBox.Controls.Add(this.label7);
            this.heightGroupBox.Controls.Add(this.m_TextRelHeight);
            this.heightGroupBox.Controls.Add(this.m_TextAbsHeight);
            this.heightGroupBox.Controls.Add(this.label4);
            this.heightGroupBox.Controls.Add(this.label3);
            this.heightGroupBox.Controls.Add(this.m_CheckBoxRelHeight);
            this.heightGroupBox.Controls.Add(this.m_CheckBoxAbsHeight);
            resources.ApplyResources(this.heightGroupBox, "heightGroupBox");
            this.heightGroupBox.Name = "heightGroupBox";
            this.heightGroupBox.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // m_TextRelHeight
            // 
            resources.ApplyResources(this.m_TextRelHeight, "m_TextRelHeight");
            this.m_TextRelHeight.Name = "m_TextRelHeight";
            // 
            // m_TextAbsHeight
            // 
            resources.ApplyResources(this.m_TextAbsHeight, "m_TextAbsHeight");
            this.m_TextAbsHeight.Name = "m_TextAbsHeight";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_CheckBoxRelHeight
            // 
            resources.ApplyResources(this.m_CheckBoxRelHeight, "m_CheckBoxRelHeight");
            this.m_CheckBoxRelHeight.Name = "m_CheckBoxRelHeight";
            this.m_CheckBoxRelHeight.UseVisualStyleBackColor = true;
            // 
            // m_CheckBoxAbsHeight
            // 
            resources.ApplyResources(this.m_CheckBoxAbsHeight, "m_CheckBoxAbsHeight");
            this.m_CheckBoxAbsHeight.Name = "m_CheckBoxAbsHeight";
            this.m_CheckBoxAbsHeight.UseVisualStyleBackColor = true;
            // 
            // maxGroupBox
            // 
            this.maxGroupBox.Controls.Add(this.m_TextMaxPeaks);
            this.maxGroupBox.Controls.Add(this.m_CheckBoxLimitMaxPeaks);
            resources.ApplyResources(this.maxGroupBox, "maxGroupBox");
            this.maxGroupBox.Name = "maxGroupBox";
            this.maxGroupBox.TabStop = false;
            // 
            // m_TextMaxPeaks
            // 
            resources.ApplyResources(this.m_TextMaxPeaks, "m_TextMaxPeaks");
            this.m_TextMaxPeaks.Name = "m_TextMaxPeaks";
            // 
            // m_CheckBoxLimitMaxPeaks
            // 
            resources.ApplyResources(this.m_CheckBoxLimitMaxPeaks, "m_CheckBoxLimitMaxPeaks");
            this.m_CheckBoxLimitMaxPeaks.Name = "m_CheckBoxLimitMaxPeaks";
            this.m_CheckBoxLimitMaxPeaks.UseVisualStyleBackColor = true;
            // 
            // groupBox_PeakLocation
            // 
            this.groupBox_PeakLocation.Controls.Add(this.m_TxtBoxRequiredValley);
            this.groupBox_PeakLocation.Controls.Add(this.labelRequiredValley);
            this.groupBox_PeakLocation.Controls.Add(this.m_TxtBoxMaxSpikeWidth);
            this.groupBox_PeakLocation.Controls.Add(this.labelMaxSpikeWidth);
            resources.ApplyResources(this.groupBox_PeakLocation, "groupBox_PeakLocation");
            this.groupBox_PeakLocation.Name = "groupBox_PeakLocation";
            this.groupBox_PeakLocation.TabStop = false;
            // 
            // m_TxtBoxRequiredValley
            // 
            resources.ApplyResources(this.m_TxtBoxRequiredValley, "m_TxtBoxRequiredValley");
            this.m_TxtBoxRequiredValley.Name = "m_TxtBoxRequiredValley";
            // 
            // labelRequiredValley
            // 
            resources.ApplyResources(this.labelRequiredValley, "labelRequiredValley");
            this.labelRequiredValley.Name = "labelRequiredValley";
            // 
            // m_TxtBoxMaxSpikeWidth
            // 
            resources.ApplyResources(this.m_TxtBoxMaxSpikeWidth, "m_TxtBoxMaxSpikeWidth");
            this.m_TxtBoxMaxSpikeWidth.Name = "m_TxtBoxMaxSpikeWidth";
            // 
            // labelMaxSpikeWidth
            // 
            resources.ApplyResources(this.labelMaxSpikeWidth, "labelMaxSpikeWidth");
            this.labelMaxSpikeWidth.Name = "labelMaxSpikeWidth";
            // 
            // m_GrpBoxChargeState
            // 
            this.m_GrpBoxChargeState.Controls.Add(this.m_TxtBoxMaxChargeState);
            this.m_GrpBoxChargeState.Controls.Add(this.m_CheckBoxLimitChargeState);
            resources.ApplyResources(this.m_GrpBoxChargeState, "m_GrpBoxChargeState");
            this.m_GrpBoxChargeState.Name = "m_GrpBoxChargeState";
            this.m_GrpBoxChargeState.TabStop = false;
            // 
            // m_TxtBoxMaxChargeState
            // 
            resources.ApplyResources(this.m_TxtBoxMaxChargeState, "m_TxtBoxMaxChargeState");
            this.m_TxtBoxMaxChargeState.Name = "m_TxtBoxMaxChargeState";
            // 
            // m_CheckBoxLimitChargeState
            // 
            resources.ApplyResources(this.m_CheckBoxLimitChargeState, "m_CheckBoxLimitChargeState");
            this.m_CheckBoxLimitChargeState.Name = "m_CheckBoxLimitChargeState";
            this.m_CheckBoxLimitChargeState.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxIsotope
            // 
            this.m_GrpBoxIsotope.Controls.Add(this.m_CheckBoxRestrictToC13);
            this.m_GrpBoxIsotope.Controls.Add(this.m_LabelRelTolerance);
            this.m_GrpBoxIsotope.Controls.Add(this.m_TextRelTolerance);
            this.m_GrpBoxIsotope.Controls.Add(this.m_LabelMz);
            this.m_GrpBoxIsotope.Controls.Add(this.m_TextAbsTolerance);
            this.m_GrpBoxIsotope.Controls.Add(this.m_LabelAbsTolerance);
            resources.ApplyResources(this.m_GrpBoxIsotope, "m_GrpBoxIsotope");
            this.m_GrpBoxIsotope.Name = "m_GrpBoxIsotope";
            this.m_GrpBoxIsotope.TabStop = false;
            // 
            // m_CheckBoxRestrictToC13
            // 
            resources.ApplyResources(this.m_CheckBoxRestrictToC13, "m_CheckBoxRestrictToC13");
            this.m_CheckBoxRestrictToC13.Name = "m_CheckBoxRestrictToC13";
            // 
            // m_LabelRelTolerance
            // 
            resources.ApplyResources(this.m_LabelRelTolerance, "m_LabelRelTolerance");
            this.m_LabelRelTolerance.Name = "m_LabelRelTolerance";
            // 
            // m_TextRelTolerance
            // 
            resources.ApplyResources(this.m_TextRelTolerance, "m_TextRelTolerance");
            this.m_TextRelTolerance.Name = "m_TextRelTolerance";
            // 
            // m_LabelMz
            // 
            resources.ApplyResources(this.m_LabelMz, "m_LabelMz");
            this.m_LabelMz.Name = "m_LabelMz";
            // 
            // m_TextAbsTolerance
            // 
            resources.ApplyResources(this.m_TextAbsTolerance, "m_TextAbsTolerance");
            this.m_TextAbsTolerance.Name = "m_TextAbsTolerance";
            // 
            // m_LabelAbsTolerance
            // 
            resources.ApplyResources(this.m_LabelAbsTolerance, "m_LabelAbsTolerance");
            this.m_LabelAbsTolerance.Name = "m_LabelAbsTolerance";
            // 
            // m_CheckBoxComputeDeisotope
            // 
            resources.ApplyResources(this.m_CheckBoxComputeDeisotope, "m_CheckBoxComputeDeisotope");
            this.m_CheckBoxComputeDeisotope.Name = "m_CheckBoxComputeDeisotope";
            // 
            // m_BtnExport
            // 
            resources.ApplyResources(this.m_BtnExport, "m_BtnExport");
            this.m_BtnExport.Name = "m_BtnExport";
            this.m_BtnExport.UseVisualStyleBackColor = true;
            this.m_BtnExport.Click += new System.EventHandler(this.m_BtnExport_Click);
            // 
            // m_ErrProvider
            // 
            this.m_ErrProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_ErrProvider.ContainerControl = this;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_CheckBoxComputeDeisotope);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_BtnExport);
            this.Controls.Add(this.m_GrpBoxChargeState);
            this.Controls.Add(this.m_GrpBoxIsotope);
            this.Controls.Add(this.groupBox_PeakLocation);
            this.Controls.Add(this.maxGroupBox);
            this.Controls.Add(this.heightGroupBox);
            this.Controls.Add(this.m_BtnBrowse);
            this.Controls.Add(this.m_LabelFileName);
            this.Controls.Add(this.m_TxtBoxFileName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmMGFExport";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.heightGroupBox.ResumeLayout(false);
            this.heightGroupBox.PerformLayout();
            this.maxGroupBox.ResumeLayout(false);
            this.maxGroupBox.PerformLayout();
            this.groupBox_PeakLocation.ResumeLayout(false);
            this.groupBox_PeakLocation.PerformLayout();
            this.m_GrpBoxChargeState.ResumeLayout(false);
            this.m_GrpBoxChargeState.PerformLayout();
            this.m_GrpBoxIsotope.ResumeLayout(false);
            this.m_GrpBoxIsotope.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Holds the data-folder path that the file-name validator checks and the Export click
        /// passes to the export object.
        /// </summary>
        private System.Windows.Forms.TextBox m_TxtBoxFileName;
        private System.Windows.Forms.Label m_LabelFileName;
        private System.Windows.Forms.Button m_BtnBrowse;
        private System.Windows.Forms.GroupBox heightGroupBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox m_TextRelHeight;
        private System.Windows.Forms.TextBox m_TextAbsHeight;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox m_CheckBoxRelHeight;
        private System.Windows.Forms.CheckBox m_CheckBoxAbsHeight;
        private System.Windows.Forms.GroupBox maxGroupBox;
        /// <summary>
        /// Takes the maximum peak count. It is enabled only while the max-peaks check box is
        /// checked.
        /// </summary>
        private System.Windows.Forms.TextBox m_TextMaxPeaks;
        private System.Windows.Forms.CheckBox m_CheckBoxLimitMaxPeaks;
        private System.Windows.Forms.GroupBox groupBox_PeakLocation;
        private System.Windows.Forms.TextBox m_TxtBoxRequiredValley;
        private System.Windows.Forms.Label labelRequiredValley;
        private System.Windows.Forms.TextBox m_TxtBoxMaxSpikeWidth;
        private System.Windows.Forms.Label labelMaxSpikeWidth;
        private System.Windows.Forms.GroupBox m_GrpBoxChargeState;
        private System.Windows.Forms.TextBox m_TxtBoxMaxChargeState;
        private System.Windows.Forms.CheckBox m_CheckBoxLimitChargeState;
        private System.Windows.Forms.GroupBox m_GrpBoxIsotope;
        private System.Windows.Forms.CheckBox m_CheckBoxRestrictToC13;
        private System.Windows.Forms.Label m_LabelRelTolerance;
        private System.Windows.Forms.TextBox m_TextRelTolerance;
        private System.Windows.Forms.Label m_LabelMz;
        private System.Windows.Forms.TextBox m_TextAbsTolerance;
        private System.Windows.Forms.Label m_LabelAbsTolerance;
        private System.Windows.Forms.CheckBox m_CheckBoxComputeDeisotope;
        /// <summary>
        /// Its Enabled state is the form's gate. The validators and the error scan switch it, and
        /// it is disabled for the length of an export.
        /// </summary>
        private System.Windows.Forms.Button m_BtnExport;
        /// <summary>
        /// Used by Browse to pick a data folder, starting from the current path text.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        /// <summary>
        /// The error text it holds for each control is the shared state that CheckForErrorIcons
        /// reads to decide whether Export stays enabled.
        /// </summary>
        private System.Windows.Forms.ErrorProvider m_ErrProvider;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Static so that the static worker method can signal it. Each Export click replaces it
        /// with a new event before starting the worker.
        /// </summary>
        private static System.Threading.AutoResetEvent m_autoReset;
        /// <summary>
        /// Container for the designer components that need disposal, including the ErrorProvider.
        /// It is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
    }
}
