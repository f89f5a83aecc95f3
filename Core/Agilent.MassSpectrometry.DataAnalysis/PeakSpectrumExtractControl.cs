/*
 * Edits a peak-spectrum extraction parameter set through a Windows Forms panel, writing each user
 * change straight into the current set and comparing it with the original set. Setting
 * ParameterSets binds the first usable original/current pair, fills the controls, sets labels and
 * then hooks the event handlers, in that order, so that filling controls does not write back into
 * the set. Controls are linked to parameter keys through their Tag strings, and m_ListOfControl is
 * searched by tag to place icons. After every edit, ValidateParamSet walks m_ListOfKeys to set a
 * change marker and then an error marker on each linked control. Text fields are parsed in their
 * Validating handlers; a bad entry restores the stored text, shows a warning and starts m_Timer,
 * which stops on its first tick.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using Agilent.MassSpectrometry.DataAnalysis.Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    public class PeakSpectrumExtractControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Set after the first partial-data notification so that later key presses on unflagged
        /// controls stay silent; the ParameterSets setter resets it to false.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// Backing delegate for PartialDataChangeEvent; it is swapped with compare-exchange in the
        /// accessors and read by ThrowPartialDataChangeEvent.
        /// </summary>
        private ParamControlPartialDataEventHandler Changed;
        private IContainer components;
        /// <summary>
        /// Prefix for the warning shown when the time range box is left blank; OnRangeValidating
        /// appends the allowed limits to it.
        /// </summary>
        private string m_BlankStringErr = Properties.Resources.DeconvolutionCntrl_FeildCanNotBlank;
        protected Label m_LabelBackground;
        protected Label m_LabelMsMsBackground;
        protected Label m_LabelPeakHeightThresh;
        protected Label m_labelUVSpectraBackground;
        protected Label m_LabelSaturationFilter;
        protected Label m_labelDesignatedTimeRange;
        protected CheckBox m_ChkBoxExclude;
        private CheckBox m_ChkBoxEmptySpectrum;
        private CheckBox m_ChkBoxNoBackground;
        protected ComboBox m_ComboBackground;
        protected ComboBox m_ComboMsMsBackground;
        protected ComboBox m_comboBoxUVBackground;
        protected GroupBox m_GroupBoxSpectrum;
        protected GroupBox groupBox1;
        protected GroupBox groupBox2;
        protected RadioButton m_AverageScanRadioBtn;
        protected RadioButton m_PeakApexRadioBtn;
        protected RadioButton m_RdBtn1;
        protected RadioButton m_RdBtn2;
        private RadioButton m_RdBtnChromMzRange;
        protected TextBox m_TextHeightThresh;
        protected TextBox m_textTimeRange;
        protected TextBox m_TextMzRange;
        protected TextBox m_TextThreshold;
        protected Panel panel1;
        /// <summary>
        /// Read only inside PopulateUIComponentValues, so a new value shows only when the controls
        /// are next filled.
        /// </summary>
        private bool m_showTOF;
        /// <summary>
        /// When false, the no-background check box stays hidden for MS spectra whatever background
        /// source is selected.
        /// </summary>
        private bool m_showCheckBox;
        protected Panel panel2;
        /// <summary>
        /// Parameter keys walked by ValidateParamSet, in the order SetKeysAndTags adds them.
        /// </summary>
        private List<string> m_ListOfKeys;
        /// <summary>
        /// Controls searched by tag to find the control for a key; the background combo boxes are
        /// not in it, so their icons are set by the CheckForChangeIn*BackgroundSource methods,
        /// which pass the combo directly.
        /// </summary>
        private List<Control> m_ListOfControl;
        private bool m_ShowErrorProviderIcons;
        /// <summary>
        /// Tooltip put back on the mass range box whenever its icons are cleared, so the expected
        /// min-max format stays visible.
        /// </summary>
        private string m_MassRangeFormatTooltip;
        protected Panel panel3;
        /// <summary>
        /// Gates the Start/Finish trace lines written around most methods here.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("PeakSpectrumExtractControl", "PeakSpectrumExtractControl debugging");

        /// <summary>
        /// InitializeComponent must run before SetKeysAndTags because the tags are set on controls
        /// it creates; localized captions are set afterwards, so they replace any text applied from
        /// the form resources.
        /// </summary>
        public PeakSpectrumExtractControl()
        {
            this.m_ShowErrorProviderIcons = true;
            this.m_MassRangeFormatTooltip = Properties.Resources.MsgMinMax;
            this.m_showTOF = true;
            this.m_showCheckBox = false;
            this.m_ListOfKeys = new List<string>();
            this.m_ListOfControl = new List<Control>();
            this.InitializeComponent();
            this.SetKeysAndTags();
            this.m_GroupBoxSpectrum.Text = Properties.Resources.SpectraInclude;
            this.m_PeakApexRadioBtn.Text = Properties.Resources.PeakApex;
            this.m_AverageScanRadioBtn.Text = Properties.Resources.AverageScans;
            this.m_LabelPeakHeightThresh.Text = Properties.Resources.PeakHeightThresh;
            this.groupBox1.Text = Properties.Resources.TOFSpec;
            this.m_ChkBoxExclude.Text = Properties.Resources.ExcludeIfAbove;
            this.m_LabelSaturationFilter.Text = Properties.Resources.SaturationFilter;
            this.m_RdBtn1.Text = BaseUtilities.GetEnumString(MzOperatingRange.SpectrumScanWideMzRange, true);
            this.m_RdBtn2.Text = BaseUtilities.GetEnumString(MzOperatingRange.UserSpecifiedMzRange, true);
            this.m_RdBtnChromMzRange.Text = BaseUtilities.GetEnumString(MzOperatingRange.ChromatogramScanningMzRange, true);
            this.groupBox2.Text = Properties.Resources.PeakSpecBkgrnd;
            this.m_labelUVSpectraBackground.Text = Properties.Resources.UV;
            this.m_LabelMsMsBackground.Text = Properties.Resources.MSMS;
            this.m_labelDesignatedTimeRange.Text = Properties.Resources.TimeRange;
        }

        /// <summary>
        /// Hooks the UI events once the parameter sets are bound. The ParameterSets setter calls
        /// DisconnectEventHandlers first, fills the controls and calls this last, so setting
        /// control values during population does not run these handlers. Key presses on the four
        /// text boxes raise the partial-data notification, and mouse-downs on the inner group boxes
        /// and panels are forwarded as this control's own MouseDown.
        /// </summary>
        private void AssignEventHandlers()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.m_TextThreshold.Validating += new CancelEventHandler(this.OnDoubleValueValidating);
                this.m_TextHeightThresh.Validating += new CancelEventHandler(this.OnDoubleValueValidating);
                this.m_PeakApexRadioBtn.CheckedChanged += new EventHandler(this.OnUseApexOptionChange);
                this.m_AverageScanRadioBtn.CheckedChanged += new EventHandler(this.OnUseApexOptionChange);
                this.m_ChkBoxExclude.CheckedChanged += new EventHandler(this.m_ChkBoxExclude_CheckedChanged);
                this.m_RdBtn1.CheckedChanged += new EventHandler(this.TofSaturationMzRangeOptions_Changed);
                this.m_RdBtn2.CheckedChanged += new EventHandler(this.TofSaturationMzRangeOptions_Changed);
                this.m_RdBtnChromMzRange.CheckedChanged += new EventHandler(this.TofSaturationMzRangeOptions_Changed);
                this.m_ComboBackground.SelectedIndexChanged += new EventHandler(this.m_ComboBackground_SelectedIndexChanged);
                this.m_ComboMsMsBackground.SelectedIndexChanged += new EventHandler(this.m_ComboMsMsBackground_SelectedIndexChanged);
                this.m_comboBoxUVBackground.SelectedIndexChanged += new EventHandler(this.m_comboBoxUVBackground_SelectedIndexChanged);
                this.m_TextMzRange.Validating += new CancelEventHandler(this.m_TextMzRange_Validating);
                this.m_textTimeRange.Validating += new CancelEventHandler(this.OnRangeValidating);
                this.m_Timer.Tick += new EventHandler(this.m_Timer_Tick);
                this.m_ChkBoxEmptySpectrum.CheckedChanged += new EventHandler(this.m_ChkBoxEmptySpectrum_CheckedChanged);
                this.m_ChkBoxNoBackground.CheckedChanged += new EventHandler(this.m_ChkBoxNoBackground_CheckedChanged);
                // Registers the controls for tag lookup; the same call is also made in the
                // ParameterSets setter just before population.
                this.InsertControlsToList();
                this.m_TextHeightThresh.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
                this.m_TextMzRange.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
                this.m_TextThreshold.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
                this.m_textTimeRange.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
                this.m_GroupBoxSpectrum.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
                this.groupBox1.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
                this.groupBox2.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
                this.panel1.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
                this.panel2.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Delegates to the inherited comparison and only adds trace lines around it.
        /// </summary>
        public bool AreParameterSetsEqual()
        {
            bool equal;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                equal = this.AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            return equal;
        }

        /// <summary>
        /// Copies unit, value type and precision from the stored range, so a range built from user
        /// text formats the same way as the value it replaces.
        /// </summary>
        private void AssignUnitsAndPrecision(IRange rangeToAssign, IRange rangeFromAssign)
        {
            rangeToAssign.DataUnit = rangeFromAssign.DataUnit;
            rangeToAssign.DataValueType = rangeFromAssign.DataValueType;
            rangeToAssign.PrecisionType = rangeFromAssign.PrecisionType;
            rangeToAssign.PrecisionDigits = rangeFromAssign.PrecisionDigits;
        }

        /// <summary>
        /// Enables or disables each key's control from the Applicable flag of the current
        /// parameter, clearing icons on anything it disables. The three saturation radios share one
        /// tag, and GetControlFromTag returns a single control, so the option key enables or
        /// disables all three explicitly. Does nothing when no current set is bound.
        /// </summary>
        private void CheckForApplicable()
        {
            if (this.m_PSets[0].CurrentPSet != null)
            {
                for (int index = 0; index < this.m_ListOfKeys.Count; index++)
                {
                    Control controlFromTag = UIControlUtilities.GetControlFromTag(this.m_ListOfControl, this.m_ListOfKeys[index]);
                    if (controlFromTag != null)
                    {
                        if (!this.m_PSets[0].CurrentPSet[this.m_ListOfKeys[index]].Applicable)
                        {
                            controlFromTag.Enabled = false;
                            this.ClearIcons(controlFromTag);
                            if ((controlFromTag.Tag as string) == PSetPeakSpectrumExtraction.KeyTofSaturationMzRangeOption)
                            {
                                this.m_RdBtn1.Enabled = false;
                                this.m_RdBtn2.Enabled = false;
                                this.m_RdBtnChromMzRange.Enabled = false;
                                this.ClearIcons(this.m_RdBtn1);
                                this.ClearIcons(this.m_RdBtn2);
                                this.ClearIcons(this.m_RdBtnChromMzRange);
                            }
                        }
                        else
                        {
                            controlFromTag.Enabled = true;
                            if ((controlFromTag.Tag as string) == PSetPeakSpectrumExtraction.KeyTofSaturationMzRangeOption)
                            {
                                this.m_RdBtn1.Enabled = true;
                                this.m_RdBtn2.Enabled = true;
                                this.m_RdBtnChromMzRange.Enabled = true;
                            }
                            if ((controlFromTag.Tag as string) == PSetPeakSpectrumExtraction.KeyTofSaturationMzRange)
                            {
                                // The mass range box gets its format hint back whenever it is
                                // enabled.
                                UIControlUtilities.SetToolTip(this.m_ToolTip, controlFromTag, this.m_MassRangeFormatTooltip);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the original MS background source into the same display string used for the combo
        /// items, so the utility can name the original choice in the change marker on
        /// m_ComboBackground.
        /// </summary>
        private void CheckForChangeInBackgroundSource()
        {
            EnumParameter<BackgroundSourceType> param = this.m_PSets[0].OriginalPSet[PSetPeakSpectrumExtraction.KeyMsBackgroundSource] as EnumParameter<BackgroundSourceType>;
            string originalParamString = BaseUtilities.GetEnumString(param.Value, DataValueType.StringValue, StringType.QuantParamEnumDesc, StringCasing.CamelCase, true);
            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_PSets[0].CurrentPSet, this.m_PSets[0].OriginalPSet, this.m_ComboBackground, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, originalParamString, this.m_ToolTip);
        }

        /// <summary>
        /// Same as CheckForChangeInBackgroundSource but for the MS/MS source and its combo.
        /// </summary>
        private void CheckForChangeInMsMsBackgroundSource()
        {
            EnumParameter<BackgroundSourceType> param = this.m_PSets[0].OriginalPSet[PSetPeakSpectrumExtraction.KeyMsMsBackgroundSource] as EnumParameter<BackgroundSourceType>;
            string originalParamString = BaseUtilities.GetEnumString(param.Value, DataValueType.StringValue, StringType.QuantParamEnumDesc, StringCasing.CamelCase, true);
            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_PSets[0].CurrentPSet, this.m_PSets[0].OriginalPSet, this.m_ComboMsMsBackground, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, originalParamString, this.m_ToolTip);
        }

        /// <summary>
        /// Same as CheckForChangeInBackgroundSource but for the UV source and its combo.
        /// </summary>
        private void CheckForChangeInUVBackgroundSource()
        {
            EnumParameter<BackgroundSourceType> param = this.m_PSets[0].OriginalPSet[PSetPeakSpectrumExtraction.KeyUVBackgroundSource] as EnumParameter<BackgroundSourceType>;
            string originalParamString = BaseUtilities.GetEnumString(param.Value, DataValueType.StringValue, StringType.QuantParamEnumDesc, StringCasing.CamelCase, true);
            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_PSets[0].CurrentPSet, this.m_PSets[0].OriginalPSet, this.m_comboBoxUVBackground, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, originalParamString, this.m_ToolTip);
        }

        /// <summary>
        /// Sets or clears the change marker for one key by comparing the current parameter with the
        /// original one through Equals; the marker goes to whatever enabled control carries that
        /// key as its tag.
        /// </summary>
        private void CheckForChangesAndSetIcon(string paramUsageKey)
        {
            if (this.m_PSets[0].CurrentPSet != null)
            {
                if (this.m_PSets[0].CurrentPSet[paramUsageKey].Equals(this.m_PSets[0].OriginalPSet[paramUsageKey]))
                {
                    this.SetChangeProvider(this.m_PSets[0].CurrentPSet[paramUsageKey], false);
                }
                else
                {
                    this.SetChangeProvider(this.m_PSets[0].CurrentPSet[paramUsageKey], true);
                }
            }
        }

        /// <summary>
        /// Clears all three saturation radios, then lets only the checked one receive a change
        /// marker that names the original option. For example, if the original option was
        /// ChromatogramScanningMzRange and the user checks m_RdBtn2, the marker goes on m_RdBtn2
        /// and quotes the chromatogram-range caption.
        /// </summary>
        private void CheckForChangesInMzSaturationOptions()
        {
            string originalParamString = string.Empty;
            this.ClearIcons(this.m_RdBtn1);
            this.ClearIcons(this.m_RdBtn2);
            this.ClearIcons(this.m_RdBtnChromMzRange);
            switch ((this.m_PSets[0].OriginalPSet as PSetPeakSpectrumExtraction).TofSaturationMzRangeOption)
            {
                case MzOperatingRange.UserSpecifiedMzRange:
                    originalParamString = BaseUtilities.GetEnumString(MzOperatingRange.UserSpecifiedMzRange, true);
                    break;

                case MzOperatingRange.ChromatogramScanningMzRange:
                    originalParamString = BaseUtilities.GetEnumString(MzOperatingRange.ChromatogramScanningMzRange, true);
                    break;

                case MzOperatingRange.SpectrumScanWideMzRange:
                    originalParamString = BaseUtilities.GetEnumString(MzOperatingRange.SpectrumScanWideMzRange, true);
                    break;
            }
            if (this.m_RdBtn1.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_PSets[0].CurrentPSet, this.m_PSets[0].OriginalPSet, this.m_RdBtn1, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, originalParamString, this.m_ToolTip);
            }
            else if (this.m_RdBtn2.Checked)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_PSets[0].CurrentPSet, this.m_PSets[0].OriginalPSet, this.m_RdBtn2, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, originalParamString, this.m_ToolTip);
            }
            else
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_PSets[0].CurrentPSet, this.m_PSets[0].OriginalPSet, this.m_RdBtnChromMzRange, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, originalParamString, this.m_ToolTip);
            }
        }

        /// <summary>
        /// Parses text such as "100-200,300-400" (with ',' as the list separator) into two min/max
        /// ranges, (100,200) and (300,400). Items are split on the current culture's list
        /// separator, and on the NUL char that fills the first array slot; empty items are dropped.
        /// Each item is split at its first '-' only, and anything without exactly two parts throws
        /// SystemException with the MinMaxAllowed text. Numbers are parsed with CurrentUICulture,
        /// so a bad number throws FormatException. Every range takes units and precision from
        /// rTemp.
        /// </summary>
        private RangeCollection CreateRangeCollection(string strMzRange, RangeCollection rTemp)
        {
            RangeCollection collection;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                RangeCollection collection2 = new RangeCollection();
                collection2.InitializeUnitsAndPrecision(rTemp.DataUnit, rTemp.DataValueType, rTemp.PrecisionType, rTemp.PrecisionDigits);
                CultureInfo currentCulture = CultureInfo.CurrentCulture;
                char[] separator = new char[2];
                // Convert.ToChar throws FormatException if the list separator string is longer
                // than one character.
                separator[1] = Convert.ToChar(currentCulture.TextInfo.ListSeparator, CultureInfo.CurrentUICulture);
                string[] strArray = strMzRange.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < strArray.Length; i++)
                {
                    char[] chArray2 = new char[] { '-' };
                    // A leading minus sign is taken as the separator, so "-5-10" yields an empty
                    // first part and a FormatException.
                    string[] strArray2 = strArray[i].Split(chArray2, 2, StringSplitOptions.None);
                    if (2 == strArray2.Length)
                    {
                        double minValue = Convert.ToDouble(strArray2[0], CultureInfo.CurrentUICulture);
                        double maxValue = Convert.ToDouble(strArray2[1], CultureInfo.CurrentUICulture);
                        IMinMaxRange value = new MinMaxRange(minValue, maxValue);
                        value.DataUnit = rTemp.DataUnit;
                        value.DataValueType = rTemp.DataValueType;
                        value.PrecisionDigits = rTemp.PrecisionDigits;
                        value.PrecisionType = rTemp.PrecisionType;
                        collection2.Add(value);
                    }
                    else
                    {
                        throw new SystemException(Properties.Resources.MinMaxAllowed);
                    }
                }
                collection = collection2;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            return collection;
        }

        /// <summary>
        /// Repopulates and revalidates only when SetParameterSetsToDefault reports true; otherwise
        /// the controls are left as they are.
        /// </summary>
        public void Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (this.SetParameterSetsToDefault())
                {
                    this.PopulateUIComponentValues();
                    this.ValidateParamSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Removes the handlers added by AssignEventHandlers before a new parameter set is bound.
        /// The key-press and mouse-down handlers are not part of this list.
        /// </summary>
        private void DisconnectEventHandlers()
        {
            this.m_TextThreshold.Validating -= new CancelEventHandler(this.OnDoubleValueValidating);
            this.m_TextHeightThresh.Validating -= new CancelEventHandler(this.OnDoubleValueValidating);
            this.m_PeakApexRadioBtn.CheckedChanged -= new EventHandler(this.OnUseApexOptionChange);
            this.m_AverageScanRadioBtn.CheckedChanged -= new EventHandler(this.OnUseApexOptionChange);
            this.m_ChkBoxExclude.CheckedChanged -= new EventHandler(this.m_ChkBoxExclude_CheckedChanged);
            this.m_RdBtn1.CheckedChanged -= new EventHandler(this.TofSaturationMzRangeOptions_Changed);
            this.m_RdBtn2.CheckedChanged -= new EventHandler(this.TofSaturationMzRangeOptions_Changed);
            this.m_RdBtnChromMzRange.CheckedChanged -= new EventHandler(this.TofSaturationMzRangeOptions_Changed);
            this.m_TextMzRange.Validating -= new CancelEventHandler(this.m_TextMzRange_Validating);
            this.m_textTimeRange.Validating -= new CancelEventHandler(this.OnRangeValidating);
            this.m_ChkBoxEmptySpectrum.CheckedChanged -= new EventHandler(this.m_ChkBoxEmptySpectrum_CheckedChanged);
            this.m_ChkBoxNoBackground.CheckedChanged -= new EventHandler(this.m_ChkBoxNoBackground_CheckedChanged);
            this.m_ComboBackground.SelectedIndexChanged -= new EventHandler(this.m_ComboBackground_SelectedIndexChanged);
            this.m_ComboMsMsBackground.SelectedIndexChanged -= new EventHandler(this.m_ComboMsMsBackground_SelectedIndexChanged);
            this.m_comboBoxUVBackground.SelectedIndexChanged -= new EventHandler(this.m_comboBoxUVBackground_SelectedIndexChanged);
            this.m_Timer.Tick -= new EventHandler(this.m_Timer_Tick);
        }

        /// <summary>
        /// Builds a range from user text: empty text gives an empty MinMaxRange, "5" gives 5 to 5,
        /// and "2-4" gives 2 to 4, split at the first '-' only. Bad numbers throw FormatException.
        /// Units and precision come from the key's current value in either case.
        /// </summary>
        private IRange CreateRange(string userstring, string paramKey)
        {
            IRange emptyRange;
            if (userstring == string.Empty)
            {
                emptyRange = new MinMaxRange();
                this.AssignUnitsAndPrecision(emptyRange, (this.m_PSets[0].CurrentPSet[paramKey] as IRangeParameter).Value);
                return emptyRange;
            }
            char[] separator = new char[] { '-' };
            string[] strArray = userstring.Split(separator, 2, StringSplitOptions.None);
            IRange range = null;
            if (strArray.Length == 1)
            {
                double singleValue = Convert.ToDouble(strArray[0], CultureInfo.CurrentUICulture);
                range = new MinMaxRange(singleValue, singleValue);
            }
            else
            {
                double minVal = Convert.ToDouble(strArray[0], CultureInfo.CurrentUICulture);
                double maxVal = Convert.ToDouble(strArray[1], CultureInfo.CurrentUICulture);
                range = new MinMaxRange(minVal, maxVal);
            }
            this.AssignUnitsAndPrecision(range, (this.m_PSets[0].CurrentPSet[paramKey] as IRangeParameter).Value);
            return range;
        }

        /// <summary>
        /// Clears all three providers for one control; unlike UIControlUtilities.ClearIcons it
        /// leaves the tooltip as it is.
        /// </summary>
        private void ClearIcons(Control control)
        {
            this.m_WarningProvider.SetError(control, string.Empty);
            this.m_ErrorProvider.SetError(control, string.Empty);
            this.m_ChangeProvider.SetError(control, string.Empty);
        }

        /// <summary>
        /// Last validation or parse message recorded by ValidateKeyFromCurrentParameterSet or
        /// UpdateOnException; ValidateParamSet empties it when the whole set validates.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this.m_ErrorInfo;
            }
        }

        public bool ShowTOFControls
        {
            get
            {
                return this.m_showTOF;
            }
            set
            {
                this.m_showTOF = value;
            }
        }

        public bool ShowCheckBox
        {
            get
            {
                return this.m_showCheckBox;
            }
            set
            {
                this.m_showCheckBox = value;
            }
        }

        /// <summary>
        /// Delegates to the inherited check and only adds trace lines around it.
        /// </summary>
        public bool IsCurrentSetValid()
        {
            bool valid;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                valid = this.AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            return valid;
        }

        /// <summary>
        /// Writes the check state into NeverReturnEmptySpectrum and refreshes every marker.
        /// </summary>
        private void m_ChkBoxEmptySpectrum_CheckedChanged(object sender, EventArgs e)
        {
            (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).NeverReturnEmptySpectrum = this.m_ChkBoxEmptySpectrum.Checked;
            this.ValidateParamSet();
        }

        /// <summary>
        /// The saturation filter check box enables or disables the rest of the TOF saturation
        /// options. The mass range box is enabled only when the filter is on and the user-specified
        /// radio is checked. Icons are cleared before revalidation because SetChangeProvider skips
        /// disabled controls, so markers on controls that were just disabled would otherwise stay
        /// visible.
        /// </summary>
        private void m_ChkBoxExclude_CheckedChanged(object sender, EventArgs e)
        {
            (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).UseTofSaturationFilter = this.m_ChkBoxExclude.Checked;
            this.m_TextThreshold.Enabled = this.m_ChkBoxExclude.Checked;
            this.m_RdBtn1.Enabled = this.m_ChkBoxExclude.Checked;
            this.m_RdBtn2.Enabled = this.m_ChkBoxExclude.Checked;
            this.m_RdBtnChromMzRange.Enabled = this.m_ChkBoxExclude.Checked;
            this.m_ChkBoxEmptySpectrum.Enabled = this.m_ChkBoxExclude.Checked;
            if (this.m_ChkBoxExclude.Checked)
            {
                this.m_TextMzRange.Enabled = this.m_RdBtn2.Checked;
            }
            else
            {
                this.m_TextMzRange.Enabled = false;
            }
            this.RemoveIcons();
            this.ValidateParamSet();
        }

        /// <summary>
        /// Writes the check state into EvaluateNoBackground and refreshes every marker.
        /// </summary>
        private void m_ChkBoxNoBackground_CheckedChanged(object sender, EventArgs e)
        {
            (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).EvaluateNoBackground = this.m_ChkBoxNoBackground.Checked;
            this.ValidateParamSet();
        }

        /// <summary>
        /// Maps the combo index to ValueChoices by position; this works because
        /// PopulateBackgroundParam adds the items in ValueChoices order.
        /// </summary>
        private void m_comboBoxUVBackground_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = this.m_comboBoxUVBackground.SelectedIndex;
            EnumParameter<BackgroundSourceType> parameter = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyUVBackgroundSource] as EnumParameter<BackgroundSourceType>;
            parameter.Value = parameter.ValueChoices[selectedIndex];
            this.CheckForChangeInUVBackgroundSource();
        }

        /// <summary>
        /// Stores the chosen MS background source, again by index into ValueChoices. Only
        /// CustomScanRange enables the time range box, which is then rechecked for change and
        /// validity at once; any other choice disables it and clears its icons. When ShowCheckBox
        /// is set, the no-background check box is hidden for NoBackground and shown for every other
        /// source.
        /// </summary>
        private void m_ComboBackground_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = this.m_ComboBackground.SelectedIndex;
            EnumParameter<BackgroundSourceType> parameter = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyMsBackgroundSource] as EnumParameter<BackgroundSourceType>;
            parameter.Value = parameter.ValueChoices[selectedIndex];
            this.CheckForChangeInBackgroundSource();
            if (parameter.Value == BackgroundSourceType.CustomScanRange)
            {
                this.m_textTimeRange.Enabled = true;
                this.CheckForChangesAndSetIcon(PSetPeakSpectrumExtraction.KeyDesignatedMinMaxTimeRange);
                this.ValidateKeyFromCurrentParameterSet(PSetPeakSpectrumExtraction.KeyDesignatedMinMaxTimeRange);
            }
            else
            {
                this.m_textTimeRange.Enabled = false;
                this.ClearIcons(this.m_textTimeRange);
            }
            if (this.ShowCheckBox)
            {
                if (parameter.Value == BackgroundSourceType.NoBackground)
                {
                    this.m_ChkBoxNoBackground.Visible = false;
                }
                else
                {
                    this.m_ChkBoxNoBackground.Visible = true;
                }
            }
        }

        /// <summary>
        /// MS/MS counterpart of m_ComboBackground_SelectedIndexChanged, without the no-background
        /// check box handling.
        /// </summary>
        private void m_ComboMsMsBackground_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = this.m_ComboMsMsBackground.SelectedIndex;
            EnumParameter<BackgroundSourceType> parameter = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyMsMsBackgroundSource] as EnumParameter<BackgroundSourceType>;
            parameter.Value = parameter.ValueChoices[selectedIndex];
            this.CheckForChangeInMsMsBackgroundSource();
            if (parameter.Value == BackgroundSourceType.CustomScanRange)
            {
                this.m_textTimeRange.Enabled = true;
                this.CheckForChangesAndSetIcon(PSetPeakSpectrumExtraction.KeyDesignatedMinMaxTimeRange);
                this.ValidateKeyFromCurrentParameterSet(PSetPeakSpectrumExtraction.KeyDesignatedMinMaxTimeRange);
            }
            else
            {
                this.m_textTimeRange.Enabled = false;
                this.ClearIcons(this.m_textTimeRange);
            }
        }

        /// <summary>
        /// Parses the saturation mass ranges when the box loses focus; nothing happens while no
        /// current set is bound. Blank text throws FormatException on purpose, so it takes the same
        /// path as an unparsable number. Errors are caught with the FormatException handler first,
        /// since FormatException is itself a SystemException and the general handler would
        /// otherwise take it.
        /// </summary>
        private void m_TextMzRange_Validating(object sender, CancelEventArgs e)
        {
            if (this.m_PSets[0].CurrentPSet != null)
            {
                string enteredText = this.m_TextMzRange.Text;
                try
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                    if (enteredText == string.Empty)
                    {
                        throw new FormatException(Properties.Resources.FieldNotBlank);
                    }
                    (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).TofSaturationMzRanges = this.CreateRangeCollection(enteredText, (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).TofSaturationMzRanges);
                    // When the stored ranges format back to exactly the typed text and a warning
                    // from an earlier failure is still showing, focus is held while m_Timer runs;
                    // once the timer has stopped, the warning is cleared instead.
                    if ((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).TofSaturationMzRanges.ValueString(0, false) == this.m_TextMzRange.Text)
                    {
                        string error = this.m_WarningProvider.GetError(this.m_TextMzRange);
                        if (error != string.Empty)
                        {
                            if (this.m_Timer.Enabled)
                            {
                                e.Cancel = true;
                                return;
                            }
                            UIControlUtilities.ClearProvider(this.m_TextMzRange, this.m_WarningProvider);
                        }
                    }
                    this.ValidateParamSet();
                }
                catch (FormatException exception)
                {
                    // The assignment failed, so the stored ranges are unchanged and their text is
                    // put back into the box.
                    this.m_TextMzRange.Text = (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).TofSaturationMzRanges.ValueString(0, false);
                    string limits = (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction)[this.m_TextMzRange.Tag.ToString()].LimitString(true);
                    string errorText = string.Empty;
                    if (enteredText.Trim().Length == 0)
                    {
                        errorText = exception.Message + string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_ValMustBe, new object[] { limits });
                    }
                    else
                    {
                        errorText = enteredText + Properties.Resources.IsNotValidValMustBe + limits;
                    }
                    this.UpdateOnException(this.m_TextMzRange, errorText);
                    // Starting the timer opens the window during which a repeat validation keeps
                    // the warning and focus, as handled above.
                    this.m_Timer.Enabled = true;
                    this.m_Timer.Start();
                    e.Cancel = true;
                }
                catch (SystemException exception)
                {
                    this.m_TextMzRange.Text = (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).TofSaturationMzRanges.ValueString(0, false);
                    this.UpdateOnException(this.m_TextMzRange, (enteredText + Properties.Resources.IsNotAValidValue) + exception.Message);
                    this.m_Timer.Enabled = true;
                    this.m_Timer.Start();
                    e.Cancel = true;
                }
                finally
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                }
            }
        }

        /// <summary>
        /// Ends the warning window started by a failed validation; one tick is enough because the
        /// timer is stopped on it.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            this.m_Timer.Stop();
            this.m_Timer.Enabled = false;
        }

        /// <summary>
        /// The utility parses the sender's text into the parameter named by its tag and reports
        /// success; the full marker refresh runs only in that case.
        /// </summary>
        private void OnDoubleValueValidating(object sender, CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, this.m_PSets[0].CurrentPSet, this.m_WarningProvider, this.m_Timer, this.m_ChangeProvider, this.m_ErrorProvider, this.m_ErrorInfo, e, this.m_ToolTip))
            {
                this.ValidateParamSet();
            }
        }

        /// <summary>
        /// Forwards clicks on inner group boxes and panels as this control's MouseDown; the
        /// coordinates in e stay relative to the child that was clicked.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        private void OnParameterChanged(object sender, ParameterChangedEventArgs args)
        {
        }

        /// <summary>
        /// Parses the designated time range box, keyed by its tag. The previous value is captured
        /// first so it can be restored if parsing fails. A blank entry throws FormatException so it
        /// gets the blank-field warning plus the allowed limits, and any other bad text gets the
        /// not-valid warning; both restore the old text, start m_Timer and keep focus.
        /// </summary>
        private void OnRangeValidating(object sender, CancelEventArgs e)
        {
            TextBox box = sender as TextBox;
            string userstring = box.Text;
            string key = (sender as TextBox).Tag as string;
            IRange defaultRange = (this.m_PSets[0].CurrentPSet[key] as IRangeParameter).Value;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (userstring == string.Empty)
                {
                    throw new FormatException();
                }
                IRange range = this.CreateRange(userstring, key);
                int decimals = defaultRange.PrecisionDigits;
                (this.m_PSets[0].CurrentPSet[key] as IRangeParameter).Value = range;
                // If the typed text equals the previous value's formatted text, HandleWarnings is
                // given the timer and warning provider, and focus is held when it returns false;
                // otherwise every marker is refreshed.
                if ((userstring == defaultRange.ValueString(false, out decimals)) && !UIControlUtilities.HandleWarnings(this.m_Timer, this.m_WarningProvider, box))
                {
                    e.Cancel = true;
                }
                else
                {
                    this.ValidateParamSet();
                }
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, string.Empty);
                (this.m_PSets[0].CurrentPSet[key] as IRangeParameter).Value = defaultRange;
                int restoredDecimals = defaultRange.PrecisionDigits;
                box.Text = defaultRange.ValueString(false, out restoredDecimals);
                this.ClearIcons(box);
                string validRange = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_ValMustBe, new object[] { this.m_PSets[0].OriginalPSet[key].LimitString(true) });
                if (userstring == string.Empty)
                {
                    this.m_WarningProvider.SetError(box, this.m_BlankStringErr + validRange);
                    UIControlUtilities.SetToolTip(this.m_ToolTip, box, this.m_BlankStringErr + validRange);
                }
                else
                {
                    this.m_WarningProvider.SetError(box, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, new object[] { userstring }) + validRange);
                    UIControlUtilities.SetToolTip(this.m_ToolTip, box, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, new object[] { userstring }) + validRange);
                }
                this.m_Timer.Enabled = true;
                this.m_Timer.Start();
                e.Cancel = true;
            }
            catch (SystemException exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                (this.m_PSets[0].CurrentPSet[key] as IRangeParameter).Value = defaultRange;
                int restoredDecimals = defaultRange.PrecisionDigits;
                box.Text = defaultRange.ValueString(false, out restoredDecimals);
                this.ClearIcons(box);
                this.m_WarningProvider.SetError(box, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, new object[] { userstring }) + exception.Message);
                UIControlUtilities.SetToolTip(this.m_ToolTip, box, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IsNotValidValue, new object[] { userstring }) + exception.Message);
                this.m_Timer.Enabled = true;
                this.m_Timer.Start();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Both radios sit in panel1 and raise CheckedChanged when one of them is switched, so this
        /// runs twice; the result is the same each time because it reads only the apex radio.
        /// Choosing the apex scan disables the TOF group and the height threshold box, which apply
        /// only to averaged scans.
        /// </summary>
        private void OnUseApexOptionChange(object sender, EventArgs e)
        {
            (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).UseApexScan = this.m_PeakApexRadioBtn.Checked;
            this.groupBox1.Enabled = !this.m_PeakApexRadioBtn.Checked;
            this.m_TextHeightThresh.Enabled = !this.m_PeakApexRadioBtn.Checked;
            this.ClearIcons(this.m_ChkBoxExclude);
            this.ClearIcons(this.m_TextHeightThresh);
            this.RemoveIcons();
            this.ValidateParamSet();
        }

        /// <summary>
        /// Fills the three background combos with the display strings of each parameter's
        /// ValueChoices, in order, so that item index equals choice index, then selects the current
        /// value by its string. The time range box is enabled only for CustomScanRange, and only by
        /// the combo that matches the spectrum type (MS or MS/MS). Last, the no-background check
        /// box is set by parsing the parameter's value string as a bool.
        /// </summary>
        private void PopulateBackgroundParam()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.m_ComboBackground.Items.Clear();
                EnumParameter<BackgroundSourceType> parameter = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyMsBackgroundSource] as EnumParameter<BackgroundSourceType>;
                BackgroundSourceType[] valueChoices = parameter.ValueChoices;
                for (int i = 0; i < valueChoices.Length; i++)
                {
                    this.m_ComboBackground.Items.Add(BaseUtilities.GetEnumString(valueChoices[i], DataValueType.StringValue, StringType.QuantParamEnumDesc, StringCasing.CamelCase, true));
                }
                BackgroundSourceType msBackgroundSource = (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).MsBackgroundSource;
                this.m_ComboBackground.SelectedItem = BaseUtilities.GetEnumString(msBackgroundSource, DataValueType.StringValue, StringType.QuantParamEnumDesc, StringCasing.CamelCase, true);
                if ((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).PeakSpectrumType == PeakSpectrumDataType.MS)
                {
                    if (msBackgroundSource == BackgroundSourceType.CustomScanRange)
                    {
                        this.m_textTimeRange.Enabled = true;
                    }
                    else
                    {
                        this.m_textTimeRange.Enabled = false;
                    }
                }
                this.m_ComboMsMsBackground.Items.Clear();
                EnumParameter<BackgroundSourceType> parameter2 = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyMsMsBackgroundSource] as EnumParameter<BackgroundSourceType>;
                BackgroundSourceType[] typeArray2 = parameter2.ValueChoices;
                for (int i = 0; i < typeArray2.Length; i++)
                {
                    this.m_ComboMsMsBackground.Items.Add(BaseUtilities.GetEnumString(typeArray2[i], DataValueType.StringValue, StringType.QuantParamEnumDesc, StringCasing.CamelCase, true));
                }
                msBackgroundSource = (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).MsMsBackgroundSource;
                this.m_ComboMsMsBackground.SelectedItem = BaseUtilities.GetEnumString(msBackgroundSource, DataValueType.StringValue, StringType.QuantParamEnumDesc, StringCasing.CamelCase, true);
                if ((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).PeakSpectrumType == PeakSpectrumDataType.MSMS)
                {
                    if (msBackgroundSource == BackgroundSourceType.CustomScanRange)
                    {
                        this.m_textTimeRange.Enabled = true;
                    }
                    else
                    {
                        this.m_textTimeRange.Enabled = false;
                    }
                }
                this.m_comboBoxUVBackground.Items.Clear();
                EnumParameter<BackgroundSourceType> parameter3 = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyUVBackgroundSource] as EnumParameter<BackgroundSourceType>;
                BackgroundSourceType[] typeArray3 = parameter3.ValueChoices;
                for (int i = 0; i < typeArray3.Length; i++)
                {
                    this.m_comboBoxUVBackground.Items.Add(BaseUtilities.GetEnumString(typeArray3[i], DataValueType.StringValue, StringType.QuantParamEnumDesc, StringCasing.CamelCase, true));
                }
                msBackgroundSource = (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).UVBackgroundSource;
                this.m_comboBoxUVBackground.SelectedItem = BaseUtilities.GetEnumString(msBackgroundSource, DataValueType.StringValue, StringType.QuantParamEnumDesc, StringCasing.CamelCase, true);
                this.m_ChkBoxNoBackground.Checked = Convert.ToBoolean(this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyEvaluateNoBackground].ValueString);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Copies the spectrum and TOF values into the controls. Only the radio matching
        /// TofSaturationMzRangeOption is checked, and the mass range box is enabled only if the
        /// filter is on and the user-specified option is chosen.
        /// </summary>
        private void PopulateSpectrumParams()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                PSetPeakSpectrumExtraction extraction = this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction;
                this.m_PeakApexRadioBtn.Checked = extraction.UseApexScan;
                this.m_AverageScanRadioBtn.Checked = !extraction.UseApexScan;
                this.m_TextHeightThresh.Text = (extraction[PSetPeakSpectrumExtraction.KeyPeakHeightThreshold] as IDoubleParameter).ValueString;
                this.m_TextThreshold.Text = (extraction[PSetPeakSpectrumExtraction.KeyTofSaturationThreshold] as IDoubleParameter).ValueString;
                this.m_ChkBoxExclude.Checked = extraction.UseTofSaturationFilter;
                this.m_ChkBoxEmptySpectrum.Checked = extraction.NeverReturnEmptySpectrum;
                MzOperatingRange tofSaturationMzRangeOption = extraction.TofSaturationMzRangeOption;
                switch (tofSaturationMzRangeOption)
                {
                    case MzOperatingRange.SpectrumScanWideMzRange:
                        this.m_RdBtn1.Checked = true;
                        this.m_RdBtnChromMzRange.Checked = this.m_RdBtn2.Checked = false;
                        break;

                    case MzOperatingRange.UserSpecifiedMzRange:
                        this.m_RdBtn2.Checked = true;
                        this.m_RdBtnChromMzRange.Checked = this.m_RdBtn1.Checked = false;
                        break;

                    case MzOperatingRange.ChromatogramScanningMzRange:
                        this.m_RdBtnChromMzRange.Checked = true;
                        this.m_RdBtn1.Checked = this.m_RdBtn2.Checked = false;
                        break;
                }
                this.m_TextMzRange.Text = extraction.TofSaturationMzRanges.ValueString(0, false);
                if (this.m_ChkBoxExclude.Checked)
                {
                    this.m_TextMzRange.Enabled = this.m_RdBtn2.Checked;
                }
                else
                {
                    this.m_TextMzRange.Enabled = false;
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Each entry is matched by its Tag in GetControlFromTag; a key whose control is not listed
        /// gets no change or error marker from SetChangeProvider or
        /// ValidateKeyFromCurrentParameterSet.
        /// </summary>
        private void InsertControlsToList()
        {
            this.m_ListOfControl.Add(this.m_AverageScanRadioBtn);
            this.m_ListOfControl.Add(this.m_ChkBoxExclude);
            this.m_ListOfControl.Add(this.m_PeakApexRadioBtn);
            this.m_ListOfControl.Add(this.m_RdBtn1);
            this.m_ListOfControl.Add(this.m_RdBtn2);
            this.m_ListOfControl.Add(this.m_TextHeightThresh);
            this.m_ListOfControl.Add(this.m_TextMzRange);
            this.m_ListOfControl.Add(this.m_TextThreshold);
            this.m_ListOfControl.Add(this.m_textTimeRange);
            this.m_ListOfControl.Add(this.m_RdBtnChromMzRange);
            this.m_ListOfControl.Add(this.m_ChkBoxEmptySpectrum);
            this.m_ListOfControl.Add(this.m_ChkBoxNoBackground);
        }

        /// <summary>
        /// Shows the time range row only for MS and MS/MS spectra and sizes the background group to
        /// fit. For MS the group ends 11 pixels below the no-background check box; otherwise the
        /// check box is hidden and the group ends 11 pixels below the time range box. For example,
        /// a check box at Y=80 that is 17 high gives a group height of 108 and a panel3 height of
        /// 113.
        /// </summary>
        private void PopulateTimeRange()
        {
            this.m_textTimeRange.Visible = false;
            this.m_labelDesignatedTimeRange.Visible = false;
            if (((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).PeakSpectrumType == PeakSpectrumDataType.MS) || ((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).PeakSpectrumType == PeakSpectrumDataType.MSMS))
            {
                this.m_textTimeRange.Visible = true;
                this.m_labelDesignatedTimeRange.Visible = true;
            }
            else
            {
                this.m_textTimeRange.Visible = false;
                this.m_labelDesignatedTimeRange.Visible = false;
            }
            int panelSpacing = 11;
            int groupHeight = 0;
            if ((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).PeakSpectrumType == PeakSpectrumDataType.MS)
            {
                Point location = this.m_ChkBoxNoBackground.Location;
                groupHeight = (location.Y + this.m_ChkBoxNoBackground.Size.Height) + panelSpacing;
                this.groupBox2.Height = groupHeight;
                this.panel3.Height = groupHeight + 5;
            }
            else
            {
                this.m_ChkBoxNoBackground.Visible = false;
                groupHeight = (this.m_textTimeRange.Location.Y + this.m_textTimeRange.Size.Height) + panelSpacing;
                this.groupBox2.Height = groupHeight;
                this.panel3.Height = groupHeight + 5;
            }
            int decimals = 0;
            this.m_textTimeRange.Text = (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).DesignatedMinMaxTimeRange.ValueString(false, out decimals);
        }

        /// <summary>
        /// Refreshes every marker after a change; does nothing while no current set is bound.
        /// Validate() runs over the whole set, and m_ErrorInfo is cleared only when it passes. For
        /// each key the change marker is set first and the validity check second, because an
        /// invalid key clears the change marker and shows its error in its place.
        /// </summary>
        private void ValidateParamSet()
        {
            if (this.m_PSets[0].CurrentPSet != null)
            {
                if (this.m_PSets[0].CurrentPSet.Validate())
                {
                    this.m_ErrorInfo = string.Empty;
                }
                for (int i = 0; i < this.m_ListOfKeys.Count; i++)
                {
                    string paramUsageKey = this.m_ListOfKeys[i];
                    if (paramUsageKey == PSetPeakSpectrumExtraction.KeyMsBackgroundSource)
                    {
                        this.CheckForChangeInBackgroundSource();
                    }
                    else if (paramUsageKey == PSetPeakSpectrumExtraction.KeyMsMsBackgroundSource)
                    {
                        this.CheckForChangeInMsMsBackgroundSource();
                    }
                    else if (paramUsageKey == PSetPeakSpectrumExtraction.KeyUVBackgroundSource)
                    {
                        this.CheckForChangeInUVBackgroundSource();
                    }
                    else if (paramUsageKey == PSetPeakSpectrumExtraction.KeyTofSaturationMzRangeOption)
                    {
                        this.CheckForChangesInMzSaturationOptions();
                    }
                    else
                    {
                        this.CheckForChangesAndSetIcon(paramUsageKey);
                    }
                    this.ValidateKeyFromCurrentParameterSet(paramUsageKey);
                }
            }
        }

        /// <summary>
        /// Works only on enabled controls found by tag. A changed value clears all icons and shows
        /// a change marker naming the original value: range collections use their extended string,
        /// or the Empty text when that string is blank, and other parameters use
        /// GetProperErrorString. An unchanged value clears everything and puts the mass-range
        /// format hint back where needed.
        /// </summary>
        private void SetChangeProvider(IParameter parameter, bool valueChanged)
        {
            Control controlFromTag = UIControlUtilities.GetControlFromTag(this.m_ListOfControl, parameter.UsageKey);
            if ((controlFromTag != null) && controlFromTag.Enabled)
            {
                if (valueChanged)
                {
                    UIControlUtilities.ClearIcons(controlFromTag, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
                    IParameter param = this.m_PSets[0].OriginalPSet[parameter.UsageKey];
                    if (param is RangeCollectionParameter)
                    {
                        string str = (param as RangeCollectionParameter).Value.ExtendedValueString(0, false);
                        if (str == string.Empty)
                        {
                            str = Properties.Resources.Empty;
                        }
                        this.m_ChangeProvider.SetError(controlFromTag, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ErrorMsg_0, new object[] { str }));
                        UIControlUtilities.SetToolTip(this.m_ToolTip, controlFromTag, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ErrorMsg_0, new object[] { str }));
                    }
                    else
                    {
                        string properErrorString = this.GetProperErrorString(param, controlFromTag);
                        this.m_ChangeProvider.SetError(controlFromTag, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ErrorMsg_0, new object[] { properErrorString }));
                        UIControlUtilities.SetToolTip(this.m_ToolTip, controlFromTag, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ErrorMsg_0, new object[] { properErrorString }));
                    }
                }
                else
                {
                    this.m_ChangeProvider.SetError(controlFromTag, string.Empty);
                    UIControlUtilities.ClearIcons(controlFromTag, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
                    if ((controlFromTag.Tag as string) == PSetPeakSpectrumExtraction.KeyTofSaturationMzRange)
                    {
                        UIControlUtilities.SetToolTip(this.m_ToolTip, controlFromTag, this.m_MassRangeFormatTooltip);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the text for the original value according to control type. Check boxes show
        /// checked or unchecked from the original bool, and radios show the original parameter's
        /// display name, or the AnywhereInSpec text for the use-saturation-range key when its
        /// current value is true. Everything else shows the original extended value string. The
        /// param passed in comes from OriginalPSet.
        /// </summary>
        private string GetProperErrorString(IParameter param, Control control)
        {
            string defaultString = string.Empty;
            if (control is CheckBox)
            {
                if ((param as BoolParameter).Value)
                {
                    defaultString = Properties.Resources.Radio_Checked;
                }
                else
                {
                    defaultString = Properties.Resources.Radio_Unchecked;
                }
            }
            else if (control is RadioButton)
            {
                defaultString = this.m_PSets[0].OriginalPSet[param.UsageKey].DisplayName;
                if (param.UsageKey == PSetPeakSpectrumExtraction.KeyUseTofSaturationMzRange)
                {
                    IBoolParameter parameter2 = this.m_PSets[0].CurrentPSet[param.UsageKey] as IBoolParameter;
                    if (parameter2.Value)
                    {
                        defaultString = Properties.Resources.AnywhereInSpec;
                    }
                }
            }
            else
            {
                defaultString = this.m_PSets[0].OriginalPSet[param.UsageKey].ExtendedValueString;
            }
            return defaultString;
        }

        /// <summary>
        /// For an invalid parameter, replaces any change marker with an error icon and tooltip
        /// carrying the validation message, and records that message in m_ErrorInfo. For a valid
        /// one it clears only the error icon, so a change marker set just before is kept.
        /// </summary>
        private void ValidateKeyFromCurrentParameterSet(string paramUsageKey)
        {
            if (!this.m_PSets[0].CurrentPSet[paramUsageKey].IsValid)
            {
                Control controlFromTag = UIControlUtilities.GetControlFromTag(this.m_ListOfControl, paramUsageKey);
                if (controlFromTag != null)
                {
                    UIControlUtilities.ClearIcons(controlFromTag, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
                    if ((controlFromTag.Tag as string) == PSetPeakSpectrumExtraction.KeyTofSaturationMzRange)
                    {
                        UIControlUtilities.SetToolTip(this.m_ToolTip, controlFromTag, this.m_MassRangeFormatTooltip);
                    }
                    this.m_ChangeProvider.SetError(controlFromTag, string.Empty);
                    this.m_ErrorProvider.SetError(controlFromTag, this.m_PSets[0].CurrentPSet[paramUsageKey].ValidationMessage);
                    this.m_ErrorInfo = this.m_PSets[0].CurrentPSet[paramUsageKey].ValidationMessage;
                    UIControlUtilities.SetToolTip(this.m_ToolTip, controlFromTag, this.m_PSets[0].CurrentPSet[paramUsageKey].ValidationMessage);
                }
            }
            else
            {
                Control control2 = UIControlUtilities.GetControlFromTag(this.m_ListOfControl, paramUsageKey);
                if (control2 != null)
                {
                    this.m_ErrorProvider.SetError(control2, string.Empty);
                }
            }
        }

        /// <summary>
        /// Takes three captions from the parameters' display names, so these labels follow the
        /// bound set instead of the form resources.
        /// </summary>
        private void SetDisplayLabels()
        {
            this.m_labelDesignatedTimeRange.Text = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyDesignatedMinMaxTimeRange].DisplayName;
            this.m_ChkBoxEmptySpectrum.Text = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyNeverReturnEmptySpectrum].DisplayName;
            this.m_ChkBoxNoBackground.Text = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyEvaluateNoBackground].DisplayName;
        }

        /// <summary>
        /// Creates the one-slot m_PSets array that every other method indexes at 0, lists the keys
        /// in their validation order, and tags each control with its key. The three saturation
        /// radios share a single key. The apex radios are tagged later, by setAppropriateTag, once
        /// the original set is known.
        /// </summary>
        private void SetKeysAndTags()
        {
            this.m_PSets = new PSetReferences[1];
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyPeakHeightThreshold);
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyTofSaturationMzRange);
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyTofSaturationThreshold);
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyUseApexScan);
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyUseTofSaturationFilter);
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyUseTofSaturationMzRange);
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyDesignatedMinMaxTimeRange);
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyEvaluateNoBackground);
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyNeverReturnEmptySpectrum);
            this.m_ListOfKeys.Add(PSetPeakSpectrumExtraction.KeyTofSaturationMzRangeOption);
            this.m_TextHeightThresh.Tag = PSetPeakSpectrumExtraction.KeyPeakHeightThreshold;
            this.m_TextThreshold.Tag = PSetPeakSpectrumExtraction.KeyTofSaturationThreshold;
            this.m_ChkBoxExclude.Tag = PSetPeakSpectrumExtraction.KeyUseTofSaturationFilter;
            this.m_TextMzRange.Tag = PSetPeakSpectrumExtraction.KeyTofSaturationMzRange;
            this.m_ComboBackground.Tag = PSetPeakSpectrumExtraction.KeyMsBackgroundSource;
            this.m_ComboMsMsBackground.Tag = PSetPeakSpectrumExtraction.KeyMsMsBackgroundSource;
            this.m_comboBoxUVBackground.Tag = PSetPeakSpectrumExtraction.KeyUVBackgroundSource;
            this.m_textTimeRange.Tag = PSetPeakSpectrumExtraction.KeyDesignatedMinMaxTimeRange;
            this.m_labelDesignatedTimeRange.Tag = PSetPeakSpectrumExtraction.KeyDesignatedMinMaxTimeRange;
            this.m_ChkBoxNoBackground.Tag = PSetPeakSpectrumExtraction.KeyEvaluateNoBackground;
            this.m_ChkBoxEmptySpectrum.Tag = PSetPeakSpectrumExtraction.KeyNeverReturnEmptySpectrum;
            this.m_RdBtn1.Tag = PSetPeakSpectrumExtraction.KeyTofSaturationMzRangeOption;
            this.m_RdBtn2.Tag = PSetPeakSpectrumExtraction.KeyTofSaturationMzRangeOption;
            this.m_RdBtnChromMzRange.Tag = PSetPeakSpectrumExtraction.KeyTofSaturationMzRangeOption;
        }

        /// <summary>
        /// Puts the apex key on whichever radio was not the original choice, so the change marker
        /// appears on the radio the user moves to. For example, if the original uses the apex scan,
        /// the average radio carries the key, and selecting it shows the marker there. The untagged
        /// radio has its change icon and tooltip cleared.
        /// </summary>
        private void setAppropriateTag()
        {
            if ((this.m_PSets[0].OriginalPSet as PSetPeakSpectrumExtraction).UseApexScan)
            {
                this.m_AverageScanRadioBtn.Tag = PSetPeakSpectrumExtraction.KeyUseApexScan;
                this.m_ChangeProvider.SetError(this.m_PeakApexRadioBtn, string.Empty);
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_PeakApexRadioBtn, string.Empty);
                this.m_PeakApexRadioBtn.Tag = string.Empty;
            }
            else
            {
                this.m_PeakApexRadioBtn.Tag = PSetPeakSpectrumExtraction.KeyUseApexScan;
                this.m_AverageScanRadioBtn.Tag = string.Empty;
                this.m_ChangeProvider.SetError(this.m_AverageScanRadioBtn, string.Empty);
                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_AverageScanRadioBtn, string.Empty);
            }
        }

        /// <summary>
        /// Explicit interface member that passes straight to the inherited DoForcedValidation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            this.DoForcedValidation();
        }

        /// <summary>
        /// Binds to the first entry whose OriginalPSet is a PSetPeakSpectrumExtraction; the 'as'
        /// cast gives null for other types, and those entries are skipped. A null array leaves the
        /// control unchanged.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return this.m_PSets;
            }
            set
            {
                if (value != null)
                {
                    foreach (PSetReferences references in value)
                    {
                        this.m_PSets[0].OriginalPSet = references.OriginalPSet as PSetPeakSpectrumExtraction;
                        if (this.m_PSets[0].OriginalPSet != null)
                        {
                            if (this.m_PSets[0].CurrentPSet != null)
                            {
                                this.m_PSets[0].CurrentPSet.ParameterChangedEvent -= new ParameterChangedEventHandler(this.OnParameterChanged);
                            }
                            // Handlers are removed before the new set is swapped in and the
                            // controls are filled, and are added back only afterwards, so
                            // population does not write values back into the set.
                            this.DisconnectEventHandlers();
                            this.m_PSets[0].CurrentPSet = references.CurrentPSet as PSetPeakSpectrumExtraction;
                            this.m_PSets[0].CurrentPSet.ParameterChangedEvent += new ParameterChangedEventHandler(this.OnParameterChanged);
                            this.InsertControlsToList();
                            this.PopulateUIComponentValues();
                            this.SetDisplayLabels();
                            this.AssignEventHandlers();
                            this.m_EventRaised = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides which groups are visible, then fills and validates the controls. The TOF group
        /// shows only if the set allows TOF options, ShowTOFControls is true, and the accurate-mass
        /// feature is enabled. All three background combos are hidden first, then only the one
        /// matching the spectrum type is shown. setAppropriateTag runs before ValidateParamSet so
        /// that the apex key is on the right radio when markers are placed.
        /// </summary>
        private void PopulateUIComponentValues()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                bool flag = AppFeatureConfig.Configuration.IsApplicable(AppFeatureConfig.Key_AccurateMass);
                if ((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).TofOptionsApplicable)
                {
                    this.groupBox1.Visible = true;
                }
                else
                {
                    this.groupBox1.Visible = false;
                }
                if (!this.ShowTOFControls || !flag)
                {
                    this.groupBox1.Visible = false;
                }
                this.m_ComboBackground.Visible = false;
                this.m_LabelBackground.Visible = false;
                this.m_ComboMsMsBackground.Visible = false;
                this.m_LabelMsMsBackground.Visible = false;
                this.m_comboBoxUVBackground.Visible = false;
                this.m_labelUVSpectraBackground.Visible = false;
                if ((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).PeakSpectrumType == PeakSpectrumDataType.MS)
                {
                    this.m_ComboBackground.Visible = true;
                    this.m_LabelBackground.Visible = true;
                    EnumParameter<BackgroundSourceType> parameter = this.m_PSets[0].CurrentPSet[PSetPeakSpectrumExtraction.KeyMsBackgroundSource] as EnumParameter<BackgroundSourceType>;
                    if (!this.ShowCheckBox)
                    {
                        this.m_ChkBoxNoBackground.Visible = false;
                    }
                    else if (parameter.Value == BackgroundSourceType.NoBackground)
                    {
                        this.m_ChkBoxNoBackground.Visible = false;
                    }
                    else
                    {
                        this.m_ChkBoxNoBackground.Visible = true;
                    }
                }
                else if ((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).PeakSpectrumType == PeakSpectrumDataType.MSMS)
                {
                    this.m_ComboMsMsBackground.Visible = true;
                    this.m_LabelMsMsBackground.Visible = true;
                }
                else if ((this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).PeakSpectrumType == PeakSpectrumDataType.UV)
                {
                    this.m_comboBoxUVBackground.Visible = true;
                    this.m_labelUVSpectraBackground.Visible = true;
                }
                if (this.m_PSets[0].CurrentPSet != null)
                {
                    this.PopulateSpectrumParams();
                    this.PopulateBackgroundParam();
                    this.PopulateTimeRange();
                    this.setAppropriateTag();
                    this.ValidateParamSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Defaults to true from the constructor and is only stored and returned here.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return this.m_ShowErrorProviderIcons;
            }
            set
            {
                this.m_ShowErrorProviderIcons = value;
            }
        }

        /// <summary>
        /// Both accessors use a compare-exchange loop: the delegate is combined or removed from a
        /// snapshot and written back only if no other thread replaced it in the meantime; otherwise
        /// the loop retries with the newer value.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add
            {
                ParamControlPartialDataEventHandler previous;
                ParamControlPartialDataEventHandler changed = this.Changed;
                do
                {
                    previous = changed;
                    ParamControlPartialDataEventHandler combined = (ParamControlPartialDataEventHandler) Delegate.Combine(previous, value);
                    changed = Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref this.Changed, combined, previous);
                }
                while (changed != previous);
            }
            remove
            {
                ParamControlPartialDataEventHandler previous;
                ParamControlPartialDataEventHandler changed = this.Changed;
                do
                {
                    previous = changed;
                    ParamControlPartialDataEventHandler reduced = (ParamControlPartialDataEventHandler) Delegate.Remove(previous, value);
                    changed = Interlocked.CompareExchange<ParamControlPartialDataEventHandler>(ref this.Changed, reduced, previous);
                }
                while (changed != previous);
            }
        }

        /// <summary>
        /// On a key press in a text box whose control shows an error or warning, clears the icons
        /// (restoring the mass-range format hint) and notifies listeners asynchronously. Otherwise
        /// listeners are notified only on the first key press after binding, which m_EventRaised
        /// tracks.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            if ((this.m_ErrorProvider.GetError(control) != string.Empty) || (this.m_WarningProvider.GetError(control) != string.Empty))
            {
                UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
                if ((control.Tag as string) == PSetPeakSpectrumExtraction.KeyTofSaturationMzRange)
                {
                    UIControlUtilities.SetToolTip(this.m_ToolTip, control, this.m_MassRangeFormatTooltip);
                }
                EventHelper.FireEventAsynchronously(this.Changed, new object[] { this, EventArgs.Empty });
            }
            else if (!this.m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(this.Changed, new object[] { this, EventArgs.Empty });
                this.m_EventRaised = true;
            }
        }

        /// <summary>
        /// Maps the checked radio to the saturation option; the else branch also covers the case
        /// where neither of the first two radios is checked. The mass range box is enabled only for
        /// the user-specified option.
        /// </summary>
        private void TofSaturationMzRangeOptions_Changed(object sender, EventArgs e)
        {
            if (this.m_RdBtn1.Checked)
            {
                (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).TofSaturationMzRangeOption = MzOperatingRange.SpectrumScanWideMzRange;
            }
            else if (this.m_RdBtn2.Checked)
            {
                (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).TofSaturationMzRangeOption = MzOperatingRange.UserSpecifiedMzRange;
            }
            else
            {
                (this.m_PSets[0].CurrentPSet as PSetPeakSpectrumExtraction).TofSaturationMzRangeOption = MzOperatingRange.ChromatogramScanningMzRange;
            }
            this.m_TextMzRange.Enabled = this.m_RdBtn2.Checked;
            this.ValidateParamSet();
        }

        /// <summary>
        /// Repopulates only when ResetUIControl reports true; unlike Default it does not call
        /// ValidateParamSet here, though PopulateUIComponentValues validates at its end.
        /// </summary>
        public void Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (this.ResetUIControl())
                {
                    this.PopulateUIComponentValues();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Clears icons on the TOF saturation controls and the two background and empty-spectrum
        /// check boxes before the affected options are revalidated.
        /// </summary>
        private void RemoveIcons()
        {
            this.ClearIcons(this.m_TextMzRange);
            this.ClearIcons(this.m_TextThreshold);
            this.ClearIcons(this.m_RdBtn1);
            this.ClearIcons(this.m_RdBtn2);
            this.ClearIcons(this.m_RdBtnChromMzRange);
            this.ClearIcons(this.m_ChkBoxNoBackground);
            this.ClearIcons(this.m_ChkBoxEmptySpectrum);
        }

        /// <summary>
        /// Shows a parse failure as a warning rather than an error, clearing the other two icons,
        /// and records the text as the control's ErrorMessage and tooltip.
        /// </summary>
        private void UpdateOnException(Control ControlToUpdate, string MessageToUpdate)
        {
            this.m_ErrorProvider.SetError(ControlToUpdate, string.Empty);
            this.m_ChangeProvider.SetError(ControlToUpdate, string.Empty);
            this.m_WarningProvider.SetError(ControlToUpdate, MessageToUpdate);
            this.m_ErrorInfo = MessageToUpdate;
            UIControlUtilities.SetToolTip(this.m_ToolTip, ControlToUpdate, MessageToUpdate);
        }

        /// <summary>
        /// Builds the control tree: the spectrum group holds panel1 for the apex/average choice and
        /// groupBox1 for the TOF saturation options, and panel3 holds groupBox2 with the three
        /// background combos and the time range row. Layout and text come from the form resources.
        /// The combos are drop-down lists, so only listed choices can be picked. The saturation
        /// radios' CheckedChanged is wired here as well as in AssignEventHandlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PeakSpectrumExtractControl));
            this.m_GroupBoxSpectrum = new GroupBox();
            this.panel2 = new Panel();
            this.groupBox1 = new GroupBox();
            this.m_RdBtnChromMzRange = new RadioButton();
            this.m_ChkBoxEmptySpectrum = new CheckBox();
            this.m_TextMzRange = new TextBox();
            this.m_RdBtn2 = new RadioButton();
            this.m_RdBtn1 = new RadioButton();
            this.m_LabelSaturationFilter = new Label();
            this.m_TextThreshold = new TextBox();
            this.m_ChkBoxExclude = new CheckBox();
            this.panel1 = new Panel();
            this.m_PeakApexRadioBtn = new RadioButton();
            this.m_AverageScanRadioBtn = new RadioButton();
            this.m_LabelPeakHeightThresh = new Label();
            this.m_TextHeightThresh = new TextBox();
            this.panel3 = new Panel();
            this.groupBox2 = new GroupBox();
            this.m_ChkBoxNoBackground = new CheckBox();
            this.m_textTimeRange = new TextBox();
            this.m_labelDesignatedTimeRange = new Label();
            this.m_ComboBackground = new ComboBox();
            this.m_labelUVSpectraBackground = new Label();
            this.m_LabelBackground = new Label();
            this.m_LabelMsMsBackground = new Label();
            this.m_ComboMsMsBackground = new ComboBox();
            this.m_comboBoxUVBackground = new ComboBox();
            ((ISupportInitialize) this.m_ChangeProvider).BeginInit();
            ((ISupportInitialize) this.m_ErrorProvider).BeginInit();
            ((ISupportInitialize) this.m_WarningProvider).BeginInit();
            this.m_GroupBoxSpectrum.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.m_GroupBoxSpectrum, "m_GroupBoxSpectrum");
            this.m_GroupBoxSpectrum.Controls.Add(this.panel2);
            this.m_GroupBoxSpectrum.Controls.Add(this.panel1);
            this.m_GroupBoxSpectrum.Controls.Add(this.groupBox1);
            this.m_GroupBoxSpectrum.Name = "m_GroupBoxSpectrum";
            this.m_GroupBoxSpectrum.TabStop = false;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.groupBox1.Controls.Add(this.m_RdBtnChromMzRange);
            this.groupBox1.Controls.Add(this.m_ChkBoxEmptySpectrum);
            this.groupBox1.Controls.Add(this.m_TextMzRange);
            this.groupBox1.Controls.Add(this.m_RdBtn2);
            this.groupBox1.Controls.Add(this.m_RdBtn1);
            this.groupBox1.Controls.Add(this.m_LabelSaturationFilter);
            this.groupBox1.Controls.Add(this.m_TextThreshold);
            this.groupBox1.Controls.Add(this.m_ChkBoxExclude);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            resources.ApplyResources(this.m_RdBtnChromMzRange, "m_RdBtnChromMzRange");
            this.m_RdBtnChromMzRange.Name = "m_RdBtnChromMzRange";
            this.m_RdBtnChromMzRange.TabStop = true;
            this.m_RdBtnChromMzRange.UseVisualStyleBackColor = true;
            this.m_RdBtnChromMzRange.CheckedChanged += new EventHandler(this.TofSaturationMzRangeOptions_Changed);
            resources.ApplyResources(this.m_ChkBoxEmptySpectrum, "m_ChkBoxEmptySpectrum");
            this.m_ChkBoxEmptySpectrum.Name = "m_ChkBoxEmptySpectrum";
            this.m_ChkBoxEmptySpectrum.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.m_TextMzRange, "m_TextMzRange");
            this.m_TextMzRange.Name = "m_TextMzRange";
            resources.ApplyResources(this.m_RdBtn2, "m_RdBtn2");
            this.m_RdBtn2.Name = "m_RdBtn2";
            this.m_RdBtn2.CheckedChanged += new EventHandler(this.TofSaturationMzRangeOptions_Changed);
            resources.ApplyResources(this.m_RdBtn1, "m_RdBtn1");
            this.m_RdBtn1.Name = "m_RdBtn1";
            this.m_RdBtn1.CheckedChanged += new EventHandler(this.TofSaturationMzRangeOptions_Changed);
            resources.ApplyResources(this.m_LabelSaturationFilter, "m_LabelSaturationFilter");
            this.m_LabelSaturationFilter.Name = "m_LabelSaturationFilter";
            resources.ApplyResources(this.m_TextThreshold, "m_TextThreshold");
            this.m_TextThreshold.Name = "m_TextThreshold";
            resources.ApplyResources(this.m_ChkBoxExclude, "m_ChkBoxExclude");
            this.m_ChkBoxExclude.Name = "m_ChkBoxExclude";
            this.panel1.Controls.Add(this.m_PeakApexRadioBtn);
            this.panel1.Controls.Add(this.m_AverageScanRadioBtn);
            this.panel1.Controls.Add(this.m_LabelPeakHeightThresh);
            this.panel1.Controls.Add(this.m_TextHeightThresh);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            resources.ApplyResources(this.m_PeakApexRadioBtn, "m_PeakApexRadioBtn");
            this.m_PeakApexRadioBtn.Name = "m_PeakApexRadioBtn";
            resources.ApplyResources(this.m_AverageScanRadioBtn, "m_AverageScanRadioBtn");
            this.m_AverageScanRadioBtn.Name = "m_AverageScanRadioBtn";
            resources.ApplyResources(this.m_LabelPeakHeightThresh, "m_LabelPeakHeightThresh");
            this.m_LabelPeakHeightThresh.Name = "m_LabelPeakHeightThresh";
            resources.ApplyResources(this.m_TextHeightThresh, "m_TextHeightThresh");
            this.m_TextHeightThresh.Name = "m_TextHeightThresh";
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Name = "panel3";
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.m_ChkBoxNoBackground);
            this.groupBox2.Controls.Add(this.m_textTimeRange);
            this.groupBox2.Controls.Add(this.m_labelDesignatedTimeRange);
            this.groupBox2.Controls.Add(this.m_ComboBackground);
            this.groupBox2.Controls.Add(this.m_labelUVSpectraBackground);
            this.groupBox2.Controls.Add(this.m_LabelBackground);
            this.groupBox2.Controls.Add(this.m_LabelMsMsBackground);
            this.groupBox2.Controls.Add(this.m_ComboMsMsBackground);
            this.groupBox2.Controls.Add(this.m_comboBoxUVBackground);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            resources.ApplyResources(this.m_ChkBoxNoBackground, "m_ChkBoxNoBackground");
            this.m_ChkBoxNoBackground.Name = "m_ChkBoxNoBackground";
            this.m_ChkBoxNoBackground.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.m_textTimeRange, "m_textTimeRange");
            this.m_textTimeRange.Name = "m_textTimeRange";
            resources.ApplyResources(this.m_labelDesignatedTimeRange, "m_labelDesignatedTimeRange");
            this.m_labelDesignatedTimeRange.Name = "m_labelDesignatedTimeRange";
            this.m_ComboBackground.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_ComboBackground.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBackground, "m_ComboBackground");
            this.m_ComboBackground.Name = "m_ComboBackground";
            resources.ApplyResources(this.m_labelUVSpectraBackground, "m_labelUVSpectraBackground");
            this.m_labelUVSpectraBackground.Name = "m_labelUVSpectraBackground";
            resources.ApplyResources(this.m_LabelBackground, "m_LabelBackground");
            this.m_LabelBackground.Name = "m_LabelBackground";
            resources.ApplyResources(this.m_LabelMsMsBackground, "m_LabelMsMsBackground");
            this.m_LabelMsMsBackground.Name = "m_LabelMsMsBackground";
            this.m_ComboMsMsBackground.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_ComboMsMsBackground.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboMsMsBackground, "m_ComboMsMsBackground");
            this.m_ComboMsMsBackground.Name = "m_ComboMsMsBackground";
            this.m_comboBoxUVBackground.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_comboBoxUVBackground.FormattingEnabled = true;
            resources.ApplyResources(this.m_comboBoxUVBackground, "m_comboBoxUVBackground");
            this.m_comboBoxUVBackground.Name = "m_comboBoxUVBackground";
            base.BorderStyle = BorderStyle.FixedSingle;
            base.Controls.Add(this.panel3);
            base.Controls.Add(this.m_GroupBoxSpectrum);
            resources.ApplyResources(this, "$this");
            base.Name = "PeakSpectrumExtractControl";
            base.Controls.SetChildIndex(this.m_GroupBoxSpectrum, 0);
            base.Controls.SetChildIndex(this.panel3, 0);
            ((ISupportInitialize) this.m_ChangeProvider).EndInit();
            ((ISupportInitialize) this.m_ErrorProvider).EndInit();
            ((ISupportInitialize) this.m_WarningProvider).EndInit();
            this.m_GroupBoxSpectrum.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
