/*
 * Edits the print and save options of a qualitative report by binding Windows Forms controls to a
 * print-options parameter set and a common report-settings set, and reads only the Engine of a
 * reporting-type set. The ParameterSets setter stores these sets. PopulateUIControl then lays out
 * the groups, copies the values into the controls with handlers detached, and sets which controls
 * are enabled. Each user action goes through a handler that writes the current set.
 * CheckForChangesAndSetIcon then compares it with the original to place change icons, and
 * ValidateCurrentParameterSet places error or warning icons. Radio-button Tags carry parameter
 * keys, and only the checked member of each pair keeps its key.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Common UI control for Print/Save reporting settings
    /// </summary>
    public class PrintQualReportOptionsUI : BaseUIParamControl, IParamControl
    {
        #region Members

        /// <summary>
        /// Original parameter set.
        /// </summary>
        private PSetPrintQualReportOptions m_OriginalParamSet = null;

        /// <summary>
        /// Current parameter set.
        /// </summary>
        private PSetPrintQualReportOptions m_CurrentParamSet = null;

        /// <summary>
        /// This variable contains the original report page size set i.e, printer paper size.
        /// </summary>
        private PSetCommonReportSettings m_originalCommonParamSet = null;

        /// <summary>
        /// This variable contains the current report page size set i.e, printer paper size.
        /// </summary>
        private PSetCommonReportSettings m_currentCommonParamSet = null;

        /// <summary>
        /// Reporting type parameter set.
        /// </summary>
        private PSetReportingType m_ReportingTypeParamSet = null;

        /// <summary>
        /// Variable to track the partial data changed event.
        /// </summary>
        private bool m_EventRaised = false;

        /// <summary>
        /// Variable to track whether or not to show the icons in the error provider control.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// List of settings.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// List of controls
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Object to track the trace settings.
        /// </summary>
        private static readonly TraceSwitch ts = new TraceSwitch("PrintQualReportOptionsUIControl", "PrintQualReportOptionsUIControl debugging");

        #endregion // Members

        #region Designer Members

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer-created controls; AssociateControlsWithParameters later gives the editable ones
        /// the parameter keys they edit, stored in their Tags.
        /// </summary>
        private System.Windows.Forms.GroupBox m_GrpBoxResults;
        private System.Windows.Forms.RadioButton m_RadioBtnHighLightedResults;
        private System.Windows.Forms.RadioButton m_RadioBtnAllResults;
        private System.Windows.Forms.GroupBox m_GrpBoxPrintRpt;
        private System.Windows.Forms.CheckBox m_ChkBoxPrintPreview;
        private System.Windows.Forms.ComboBox m_ComboPrinters;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox m_ChkBoxPrintRpt;
        private System.Windows.Forms.GroupBox m_GrpBoxSaveRpt;
        private System.Windows.Forms.RadioButton m_RadioBtnSaveAtSpecDir;
        private System.Windows.Forms.RadioButton m_RadioBtnSaveInDataFile;
        private System.Windows.Forms.Button m_BtnBrowse;
        private System.Windows.Forms.TextBox m_TxtBoxRptDestination;
        private System.Windows.Forms.GroupBox m_GrpBoxOverwrite;
        private System.Windows.Forms.RadioButton m_RadioBtnAutoGenerate;
        private System.Windows.Forms.RadioButton m_RadioBtnOverwrite;
        private System.Windows.Forms.CheckBox m_ChkBoxSaveRpt;
        private System.Windows.Forms.CheckBox m_ChkBoxSeperateRptPerDataFile;
        private System.Windows.Forms.CheckBox m_ChkBoxSaveToPDF;
        /// <summary>
        /// The orientation and page-size panels are shown only for XSL reporting outside worklist
        /// settings, as decided in PopulateUIControl.
        /// </summary>
        private System.Windows.Forms.Panel m_panelOrientation;
        private System.Windows.Forms.Label m_labelOrientation;
        private System.Windows.Forms.RadioButton m_RadioBtnPortrait;
        private System.Windows.Forms.RadioButton m_RadioBtnLandscape;
        private System.Windows.Forms.Panel m_panelPageSize;
        private System.Windows.Forms.Label m_labelPageSize;
        private System.Windows.Forms.RadioButton m_radioButtonA4;
        private System.Windows.Forms.RadioButton m_radioButtonLetter;

        #endregion // Designer Members


        #region Constructors and Destructor

        /// <summary>
        /// Constructor for this class. Initializes the control.
        /// </summary>
        public PrintQualReportOptionsUI()
        {
            // The controls must exist before AssociateControlsWithParameters writes their Tags and
            // before EnableEventHandlers attaches handlers to them, so this order is required.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // m_PSets is inherited. The ParameterSets setter fills slot 0 with the print-options
            // pair and slot 1 with the common report-settings pair. The reporting-type set is kept
            // only in m_ReportingTypeParamSet and gets no slot.
            m_PSets = new PSetReferences[2];
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Constructors and Destructor

        #region Methdods

        /// <summary>
        /// This method does forced validation of the controls and displays error icons.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();            
        }

        #endregion // Methdods

        #region Implementation of IParamControl

        /// <summary>
        /// Gets or sets a list of parameter sets that hold the values for this control.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                // Returns the two-slot array filled by the setter; a slot whose set type was never
                // supplied keeps what the constructor left in it.
                return m_PSets;
            }
            set
            {
                // A null assignment is ignored entirely: no set is replaced and the controls are
                // not repopulated.
                if (value != null)
                {
                    // Each reference is matched by runtime type, so array order does not matter,
                    // but a later reference of the same type replaces an earlier one. A pair is
                    // stored only when both its original and current sets have that type.
                    foreach (PSetReferences paramSetRefs in value) // Get the correct param sets.
                    {
                        PSetPrintQualReportOptions origParam = paramSetRefs.OriginalPSet as PSetPrintQualReportOptions;
                        if (origParam != null)
                        {
                            PSetPrintQualReportOptions currParam = paramSetRefs.CurrentPSet as PSetPrintQualReportOptions;
                            if (currParam != null)
                            {
                                m_OriginalParamSet = origParam;
                                m_CurrentParamSet = currParam;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;
                            }
                        }

                        PSetCommonReportSettings origCommonParam = paramSetRefs.OriginalPSet as PSetCommonReportSettings;
                        if (origCommonParam != null)
                        {
                            PSetCommonReportSettings currCommonParam = paramSetRefs.CurrentPSet as PSetCommonReportSettings;
                            if (currCommonParam != null)
                            {
                                m_originalCommonParamSet = origCommonParam;
                                m_currentCommonParamSet = currCommonParam;
                                m_PSets[1].OriginalPSet = m_originalCommonParamSet;
                                m_PSets[1].CurrentPSet = m_currentCommonParamSet;
                            }
                        }

                        // The reporting-type set is taken from CurrentPSet alone, because only its
                        // Engine is read, to decide XSL mode.
                        PSetReportingType currReportingType = paramSetRefs.CurrentPSet as PSetReportingType;
                        if (currReportingType != null)
                        {
                            m_ReportingTypeParamSet = currReportingType;
                        }

                    }

                    // SetDisplayLabels reads display names from m_OriginalParamSet. The array must
                    // therefore contain a print-options pair, or this call dereferences a null
                    // set.
                    SetDisplayLabels();	// Internationalize parameter names.

                    // PopulateUIControl also reads m_ReportingTypeParamSet.Engine, so a
                    // reporting-type set must be among the references as well.
                    PopulateUIControl();

                    // Tags are set after population because each method reads the Checked state
                    // that PopulateUIControl has just written; the unchecked radio of each pair
                    // gets an empty Tag.
                    SetTagForOverwriteRadioBtns();
                    SetTagForReportDestRadioBtns();
                    SetTagForResultsRadioBtns();

                    // Change marking runs before validation, the same order the handlers in this
                    // class use.
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Clearing the flag lets ThrowPartialDataChangeEvent fire once more for the
                    // newly assigned sets; no other place in this class clears it.
                    m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// Returns whether or not the current set is the same as the original set.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            // Logs entry only when the trace switch level is Info or higher, then defers to the
            // inherited comparison.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Sets the current param set to the default values.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The controls are refreshed only when the inherited default step returns true; on
            // false the controls and icons are left as they were.
            if (SetParameterSetsToDefault())	// Set to default.
            {
                PopulateUIControl();

                // Error state is reset before change marking and validation so that icons from the
                // previous values do not stay on controls whose values have just been replaced.
                ResetErrorState();

                CheckForChangesAndSetIcon(); // Check for any changes.

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets the error info from the tooltip control that is a static class.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // m_ErrorInfo is the text that the ProcessInvalidParameter calls in
                // ValidateCurrentParameterSet last wrote through their ref argument.
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Returns whether the parameters in the current parameter set are valid or not.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Resets this control's display items back to the original param set's values.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // As with Default, nothing is refreshed unless the inherited reset reports true; the
            // same four steps then follow in the same order.
            if (ResetUIControl())
            {
                PopulateUIControl();

                ResetErrorState();

                CheckForChangesAndSetIcon(); // Check for any changes.

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Single parameter set access is not supported by this control; use ParameterSets.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            set { throw new NotSupportedException(); }
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Single parameter set access is not supported by this control; use ParameterSets.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            set { throw new NotSupportedException(); }
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets or sets whether or not to show error and warning icons.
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

        #endregion // Implementation of IParamControl

        #region Event Handlers

        /// <summary>
        /// Event to notify that the partial param sets have changed.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion // Event Handlers

        #region Private Helper methods

        /// <summary>
        /// Sets report destination path.
        /// </summary>
        private void SetReportDestinationPath(string inputPath, System.ComponentModel.CancelEventArgs e)
        {
            // Nothing happens before a print-options set is assigned. The path is pushed into the
            // current set first so that the set's own setter decides whether it is acceptable; an
            // exception from that setter is the rejection signal handled below.
            if (m_CurrentParamSet != null)
            {
                // Get the current value.
                string oldValue = string.Empty;

                try
                {
                    oldValue = m_CurrentParamSet.SpecifiedReportDirectory;

                    // Validate the current param as the value is typed in by the user.
                    m_CurrentParamSet.SpecifiedReportDirectory = inputPath;

                    // Set the value to that in the current paramset where the path has been edited.
                    m_TxtBoxRptDestination.Text = m_CurrentParamSet.SpecifiedReportDirectory;

                    // The text box is rewritten from the set so it shows the value as the setter
                    // stored it. If HandleWarnings returns false and CancelEventArgs are present,
                    // validation is cancelled and focus stays in the box, and the change and
                    // validation refresh are skipped.
                    if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TxtBoxRptDestination) && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Reached when the warning check passes, or from the browse dialog, where e is
                    // null so nothing is cancelled even if the warning check fails.
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (Exception parameterException)
                {
                    // If the value does not get set in the paramset, change it back to the previous value.
                    m_TxtBoxRptDestination.Text = oldValue;

                    // Make sure a validate is done to re-initialize the valid flags in the paramset.
                    bool isParamValid = m_CurrentParamSet.Validate();

                    // If the valid flags are all initialized call validate to verify if all the parameters are valid.
                    if (!isParamValid)
                    {
                        // If the set as a whole is invalid, only the validation icons are
                        // refreshed and the method returns without cancelling, so focus may leave
                        // the text box.
                        ValidateCurrentParameterSet();
                        return;
                    }

                    // When the set is otherwise valid, a rejected path raised from Validating
                    // keeps focus in the text box.
                    if (e != null)
                    {
                        e.Cancel = true;
                    }

                    // Handle the error case.
                    m_Timer.Enabled = true;
                    // The timer is started, and after the box's other icons are cleared, the
                    // setter's exception message is shown as both a warning and a tooltip. Later
                    // ticks go to HandleTimerEvent through OnTimerTick.
                    m_Timer.Start();
                    ClearIcons(m_TxtBoxRptDestination);
                    m_WarningProvider.SetError(m_TxtBoxRptDestination, parameterException.Message);

                    UIControlUtilities.SetToolTip(m_ToolTip, m_TxtBoxRptDestination, parameterException.Message);
                }
            }
        }

        /// <summary>
        /// Associate the controls with the parameters.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each control's Tag holds the key of the parameter it edits; OnChkBoxClicked and
            // OnComboSelectedIndexChanged dispatch on it. Both radios of a pair start with the
            // same key, and the SetTagFor methods later blank the unchecked one.
            m_RadioBtnAllResults.Tag = PSetPrintQualReportOptions.KeyContentToInclude;
            m_RadioBtnHighLightedResults.Tag = PSetPrintQualReportOptions.KeyContentToInclude;
            m_ChkBoxPrintRpt.Tag = PSetPrintQualReportOptions.KeyPrintReport;
            m_ComboPrinters.Tag = PSetPrintQualReportOptions.KeyPrinterName;
            m_ChkBoxPrintPreview.Tag = PSetPrintQualReportOptions.KeyPrintPreview;
            
            m_ChkBoxSaveRpt.Tag = PSetPrintQualReportOptions.KeySaveReport;
            m_RadioBtnSaveInDataFile.Tag = PSetPrintQualReportOptions.KeySaveReportInsideDataFile;
            m_RadioBtnSaveAtSpecDir.Tag = PSetPrintQualReportOptions.KeySaveReportInsideDataFile;
            m_TxtBoxRptDestination.Tag = PSetPrintQualReportOptions.KeySpecifiedReportDirectory;
            m_RadioBtnOverwrite.Tag = PSetPrintQualReportOptions.KeyOverwriteExistingReport;
            m_RadioBtnAutoGenerate.Tag = PSetPrintQualReportOptions.KeyOverwriteExistingReport;
            m_ChkBoxSeperateRptPerDataFile.Tag = PSetPrintQualReportOptions.KeySeparateReportPerDataFile;
            m_ChkBoxSaveToPDF.Tag = PSetPrintQualReportOptions.KeySaveReportToPDF;

            // The orientation radios use the key from the common report-settings set, not the
            // print-options set.
            m_RadioBtnLandscape.Tag = PSetCommonReportSettings.KeyOrientation;
            m_RadioBtnPortrait.Tag = PSetCommonReportSettings.KeyOrientation;
            // The page-size radios carry the literal key "PageSize", which is also added to
            // m_ListOfKeys below, so both places must change together.
            m_radioButtonLetter.Tag = "PageSize";
            m_radioButtonA4.Tag = "PageSize";


            // m_ListOfKeys and m_ListOfControls are handed together to
            // SetErrorAndWarningProviderForControls when validation succeeds; only entries added
            // here reach that path.
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeyContentToInclude);
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeyPrintReport);
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeyPrinterName);
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeyPrintPreview);
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeySaveReport);
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeySaveReportInsideDataFile);
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeySpecifiedReportDirectory);
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeyOverwriteExistingReport);
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeySeparateReportPerDataFile);
            m_ListOfKeys.Add(PSetPrintQualReportOptions.KeySaveReportToPDF);

            m_ListOfKeys.Add(PSetCommonReportSettings.KeyOrientation);
            m_ListOfKeys.Add("PageSize");

            // Both radios of every pair are listed here, while m_ListOfKeys holds each shared key
            // once.
            m_ListOfControls.Add(m_RadioBtnAllResults);
            m_ListOfControls.Add(m_RadioBtnHighLightedResults);
            m_ListOfControls.Add(m_ChkBoxPrintRpt);
            m_ListOfControls.Add(m_ComboPrinters);
            m_ListOfControls.Add(m_ChkBoxPrintPreview);
            m_ListOfControls.Add(m_ChkBoxSaveRpt);
            m_ListOfControls.Add(m_RadioBtnSaveInDataFile);
            m_ListOfControls.Add(m_RadioBtnSaveAtSpecDir);
            m_ListOfControls.Add(m_TxtBoxRptDestination);
            m_ListOfControls.Add(m_RadioBtnOverwrite);
            m_ListOfControls.Add(m_RadioBtnAutoGenerate);
            m_ListOfControls.Add(m_ChkBoxSeperateRptPerDataFile);
            m_ListOfControls.Add(m_ChkBoxSaveToPDF);            
            m_ListOfControls.Add(m_RadioBtnPortrait);
            m_ListOfControls.Add(m_RadioBtnLandscape);
            m_ListOfControls.Add(m_radioButtonA4);
            m_ListOfControls.Add(m_radioButtonLetter);
        }

        /// <summary>
        /// Sets the display labels to the param set's display names.
        /// </summary>
        private void SetDisplayLabels()
        {
            // Checkbox captions come from the display names in the original set. Each key must
            // resolve to a BoolParameter there, or the cast yields null and reading DisplayName
            // throws.
            m_ChkBoxPrintRpt.Text = (m_OriginalParamSet[PSetPrintQualReportOptions.KeyPrintReport] as BoolParameter).DisplayName;
            m_ChkBoxPrintPreview.Text = (m_OriginalParamSet[PSetPrintQualReportOptions.KeyPrintPreview] as BoolParameter).DisplayName;
            m_ChkBoxSaveRpt.Text = (m_OriginalParamSet[PSetPrintQualReportOptions.KeySaveReport] as BoolParameter).DisplayName;
            m_ChkBoxSaveToPDF.Text = (m_OriginalParamSet[PSetPrintQualReportOptions.KeySaveReportToPDF] as BoolParameter).DisplayName;
            m_ChkBoxSeperateRptPerDataFile.Text = (m_OriginalParamSet[PSetPrintQualReportOptions.KeySeparateReportPerDataFile] as BoolParameter).DisplayName;

            // Radio and group captions come from localized resources, so they follow the current
            // UI language each time PopulateUIControl calls this method.
            m_RadioBtnAllResults.Text = Properties.Resources.PrintQualReportOptionsUI_AllRes;
            m_RadioBtnHighLightedResults.Text = Properties.Resources.PrintQualReportOptionsUI_HighlightRes;
            m_RadioBtnSaveInDataFile.Text = Properties.Resources.PrintQualReportOptionsUI_DataFileRepDir;
            m_RadioBtnSaveAtSpecDir.Text = Properties.Resources.PrintQualReportOptionsUI_AtSpecDir;
            m_RadioBtnOverwrite.Text = Properties.Resources.PrintQualReportOptionsUI_OverExistRep;
            m_RadioBtnAutoGenerate.Text = Properties.Resources.PrintQualReportOptionsUI_AutoGenRep;

            // Labels
            label1.Text = Properties.Resources.PlotReportSettingsControl_PrnName;

            m_GrpBoxResults.Text = Properties.Resources.PlotReportSettingsControl_ReportCont;
            m_GrpBoxPrintRpt.Text = Properties.Resources.PrintQualReportOptionsUI_PrnRep;
            m_GrpBoxSaveRpt.Text = Properties.Resources.PrintQualReportOptionsUI_SaveRep;
            m_GrpBoxOverwrite.Text = Properties.Resources.PrintQualReportOptionsUI_RepExist;
        }

        /// <summary>
        /// Enables the event handlers for the controls on this form.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Each exclusive radio pair has a handler on one member only. Switching the pair fires
            // CheckedChanged on that member whether it gains or loses the check, so one handler
            // covers both choices.
            m_RadioBtnAllResults.CheckedChanged += OnResultsRadioBtnCheckedChanged;
            m_ChkBoxPrintRpt.Click += OnChkBoxClicked;
            m_ChkBoxPrintPreview.Click += OnChkBoxClicked;
            m_ChkBoxSaveRpt.Click += OnChkBoxClicked;
            m_ChkBoxSaveToPDF.Click += OnChkBoxClicked;
            m_RadioBtnOverwrite.CheckedChanged += OnOverwriteRadioBtnCheckedChanged;
            m_RadioBtnSaveInDataFile.CheckedChanged += OnRptDestDataFileBtnCheckedChanged;
            m_Timer.Tick += OnTimerTick;
            m_TxtBoxRptDestination.Validating += OnTxtBoxValidating;
            // KeyPress on the destination box only raises the partial-data event; the directory
            // parameter is written on Validating.
            m_TxtBoxRptDestination.KeyPress += ThrowPartialDataChangeEvent;
            m_ComboPrinters.SelectedIndexChanged += OnComboSelectedIndexChanged;
            m_BtnBrowse.Click += OnBtnClicked;
            m_radioButtonLetter.CheckedChanged += m_radioButtonLetter_CheckedChanged;
            m_RadioBtnPortrait.CheckedChanged += m_RadioBtnPortrait_CheckedChanged;
            // EnabledChanged is watched on the controls that PopulateUIControl and OnChkBoxClicked
            // enable or disable, so disabling any of them clears its icons.
            m_ComboPrinters.EnabledChanged += OnControlEnableChanged;
            m_ChkBoxPrintPreview.EnabledChanged += OnControlEnableChanged;
            m_RadioBtnSaveInDataFile.EnabledChanged += OnControlEnableChanged;
            m_RadioBtnSaveAtSpecDir.EnabledChanged += OnControlEnableChanged;
            m_TxtBoxRptDestination.EnabledChanged += OnControlEnableChanged;
            m_RadioBtnOverwrite.EnabledChanged += OnControlEnableChanged;
            m_RadioBtnAutoGenerate.EnabledChanged += OnControlEnableChanged;
            m_ComboPrinters.DropDown += OnPrinterComboDropDown;
            m_ChkBoxSeperateRptPerDataFile.Click += OnChkBoxClicked;
            // Mouse downs on the group boxes are forwarded as this control's own MouseDown.
            m_GrpBoxOverwrite.MouseDown += OnMouseDownOnControl;
            m_GrpBoxPrintRpt.MouseDown += OnMouseDownOnControl;
            m_GrpBoxResults.MouseDown += OnMouseDownOnControl;
            m_GrpBoxSaveRpt.MouseDown += OnMouseDownOnControl;
            // VisibleChanged repopulates the whole control each time it is shown.
            this.VisibleChanged += PrintQualReportOptionsUI_VisibleChanged;
        }

        /// <summary>
        /// Disables the event handlers for the controls on this form.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Mirrors EnableEventHandlers so that PopulateUIControl can write control values
            // without handlers copying them back into the set. Because += does not guard against
            // duplicates, every handler added there must also be removed here, or it would run
            // twice after the next populate.
            m_RadioBtnAllResults.CheckedChanged -= OnResultsRadioBtnCheckedChanged;
            m_ChkBoxPrintRpt.Click -= OnChkBoxClicked;
            m_ChkBoxPrintPreview.Click -= OnChkBoxClicked;
            m_ChkBoxSaveRpt.Click -= OnChkBoxClicked;
            m_RadioBtnOverwrite.CheckedChanged -= OnOverwriteRadioBtnCheckedChanged;
            m_RadioBtnSaveInDataFile.CheckedChanged -= OnRptDestDataFileBtnCheckedChanged;
            m_Timer.Tick -= OnTimerTick;
            m_TxtBoxRptDestination.Validating -= OnTxtBoxValidating;
            m_TxtBoxRptDestination.KeyPress -= ThrowPartialDataChangeEvent;
            m_ComboPrinters.SelectedIndexChanged -= OnComboSelectedIndexChanged;
            m_BtnBrowse.Click -= OnBtnClicked;
            m_ChkBoxSaveToPDF.Click -= OnChkBoxClicked;
            m_radioButtonLetter.CheckedChanged -= m_radioButtonLetter_CheckedChanged;
            m_RadioBtnPortrait.CheckedChanged -= m_RadioBtnPortrait_CheckedChanged;
            m_ComboPrinters.EnabledChanged -= OnControlEnableChanged;
            m_ChkBoxPrintPreview.EnabledChanged -= OnControlEnableChanged;
            m_RadioBtnSaveInDataFile.EnabledChanged -= OnControlEnableChanged;
            m_RadioBtnSaveAtSpecDir.EnabledChanged -= OnControlEnableChanged;
            m_TxtBoxRptDestination.EnabledChanged -= OnControlEnableChanged;
            m_RadioBtnOverwrite.EnabledChanged -= OnControlEnableChanged;
            m_RadioBtnAutoGenerate.EnabledChanged -= OnControlEnableChanged;
            m_ComboPrinters.DropDown -= OnPrinterComboDropDown;
            m_ChkBoxSeperateRptPerDataFile.Click -= OnChkBoxClicked;
            m_GrpBoxOverwrite.MouseDown -= OnMouseDownOnControl;
            m_GrpBoxPrintRpt.MouseDown -= OnMouseDownOnControl;
            m_GrpBoxResults.MouseDown -= OnMouseDownOnControl;
            m_GrpBoxSaveRpt.MouseDown -= OnMouseDownOnControl;
            this.VisibleChanged -= PrintQualReportOptionsUI_VisibleChanged;
        }

        /// <summary>
        /// Populates the control with its current values.
        /// </summary>
        private void PopulateUIControl()
        {
            // Does nothing until a print-options set exists.
            if (m_CurrentParamSet != null)
            {
                // Handlers are detached while values are copied in; otherwise setting Checked or
                // SelectedIndex would fire them and write back into the set.
                DisableEventHandlers();

                SetDisplayLabels(); // to show the current language.

                // The printer list is rebuilt on every populate, including each time the control
                // becomes visible.
                FillPrinterComboBox();

                // The gap between the print and save groups is measured from the current layout
                // and reused as spacing between groups. After an earlier populate it equals 6, the
                // spacing written further down.
                int bottomFrameMargin = m_GrpBoxSaveRpt.Top - m_GrpBoxPrintRpt.Bottom;
                // HTML, CSV and XML report types, and worklist settings, hide the results group
                // and move the print group up into its place.
                if (m_CurrentParamSet.ReportType == ReportStyleType.HTML ||
                    m_CurrentParamSet.ReportType == ReportStyleType.CSV ||
                    m_CurrentParamSet.ReportType == ReportStyleType.XML || m_CurrentParamSet.WorklistSettings)
                {
                    // Layout to be used in case of HTML/CSV/XML/WorklistSettings for PQ. Get rid of the widgets in results control and shift up the print settings frame.
                    m_GrpBoxResults.Visible = false;
                    m_GrpBoxPrintRpt.Top = m_GrpBoxResults.Top;
                    m_GrpBoxSaveRpt.Top = m_GrpBoxPrintRpt.Bottom + bottomFrameMargin;
                }
                else
                {
                    m_GrpBoxResults.Visible = true;
                    m_GrpBoxResults.Top = this.Top + bottomFrameMargin;
                    m_GrpBoxPrintRpt.Top = m_GrpBoxResults.Bottom + bottomFrameMargin;
                    m_GrpBoxSaveRpt.Top = m_GrpBoxPrintRpt.Bottom + bottomFrameMargin;
                }

                // Remove "Preview before printing" checkbox for Quant layout files
                if (m_CurrentParamSet.WorklistSettings && m_ChkBoxPrintPreview.Visible)
                {
                    // Nothing in this class shows the preview box again once it is hidden here, so
                    // this branch runs at most once per instance.
                    m_ChkBoxPrintPreview.Visible = !m_CurrentParamSet.WorklistSettings;
                    m_GrpBoxPrintRpt.Height = m_GrpBoxPrintRpt.Height - m_ChkBoxPrintPreview.Height;
                    m_GrpBoxSaveRpt.Top = m_GrpBoxSaveRpt.Top - m_ChkBoxPrintPreview.Height;
                }

                // The stored printer is selected when it is listed. Otherwise index 0 is chosen,
                // which is the default-printer entry that FillPrinterComboBox adds first, and the
                // set's printer name is rewritten to that entry's text. For example, a printer
                // that has been uninstalled becomes the default entry.
                if (m_ComboPrinters.Items.Contains(m_CurrentParamSet.PrinterName))
                {
                    int index = m_ComboPrinters.Items.IndexOf(m_CurrentParamSet.PrinterName);
                    if (index >= 0)
                    {
                        m_ComboPrinters.SelectedIndex = index;
                    }
                }
                else
                {
                    m_ComboPrinters.SelectedIndex = 0;
                    m_CurrentParamSet.PrinterName = Properties.Resources.DefaultPrinter;
                }

                m_ComboPrinters.Refresh();

                // Checkboxes and radios are copied from the current set while handlers are
                // detached, so these writes change nothing in the set.
                m_ChkBoxPrintRpt.Checked = m_CurrentParamSet.PrintReport;
                m_ChkBoxPrintPreview.Checked = m_CurrentParamSet.PrintPreview;
                m_ChkBoxSaveRpt.Checked = m_CurrentParamSet.SaveReport;
                m_ChkBoxSaveToPDF.Checked = m_CurrentParamSet.SaveReportToPDF;
                m_ChkBoxSeperateRptPerDataFile.Checked = m_CurrentParamSet.SeparateReportPerDataFile;

                // A ContentToInclude value other than All or Highlighted leaves both radios as
                // they were.
                if (m_CurrentParamSet.ContentToInclude == ContentToInclude.All)
                {
                    m_RadioBtnAllResults.Checked = true;
                }
                else if (m_CurrentParamSet.ContentToInclude == ContentToInclude.Highlighted)
                {
                    m_RadioBtnHighLightedResults.Checked = true;
                }

                // Each pair is written as the value and its negation; for example,
                // SaveReportInsideDataFile false checks the specified-directory radio.
                m_RadioBtnSaveInDataFile.Checked = m_CurrentParamSet.SaveReportInsideDataFile;
                m_RadioBtnSaveAtSpecDir.Checked = !m_CurrentParamSet.SaveReportInsideDataFile;
                m_RadioBtnOverwrite.Checked = m_CurrentParamSet.OverwriteExistingReport;
                m_RadioBtnAutoGenerate.Checked = !m_CurrentParamSet.OverwriteExistingReport;

                // The directory text is shown even when the text box is disabled below.
                m_TxtBoxRptDestination.Text = m_CurrentParamSet.SpecifiedReportDirectory;

                // XSL reporting means the XSL engine with any report type except XML.
                // CheckForChangesAndSetIcon and OnChkBoxClicked repeat the same test, so all three
                // must agree.
                bool isXSLReporting = m_ReportingTypeParamSet.Engine == ReportTemplateEngine.XSL && m_CurrentParamSet.ReportType != ReportStyleType.XML;
                
                // SaveToPDF doesn't make sense for XSL templates. Only the Save to PDF is made visible as Save Report  will always be checked/disabled because format xml
                m_ChkBoxSaveRpt.Visible = !isXSLReporting;
                // In XSL mode the Save Report box is hidden, and the PDF box takes its left
                // position and a resource caption. Otherwise the PDF box sits at x = 202 with its
                // parameter's display name.
                m_ChkBoxSaveToPDF.Left = isXSLReporting ? m_ChkBoxSaveRpt.Left : 202;
                m_ChkBoxSaveToPDF.Text = isXSLReporting ? Properties.Resources.SaveReport_XSLReporting : (m_OriginalParamSet[PSetPrintQualReportOptions.KeySaveReportToPDF] as BoolParameter).DisplayName;

                // Show orientation/paper size options only if the reporting mode uses the XSL engine.
                if (isXSLReporting && !m_CurrentParamSet.WorklistSettings)
                {
                    // The orientation and page-size panels appear only for XSL reporting outside
                    // worklist settings, with the print group 144 high. Otherwise the group is 70
                    // high for worklist settings and 86 high in other cases.
                    m_panelOrientation.Visible = true;
                    m_panelPageSize.Visible = true;
                    m_GrpBoxPrintRpt.Height = 144;
                }
                else // Hide orientation/pagesize visibility.
                {
                    m_panelOrientation.Visible = false;
                    m_panelPageSize.Visible = false;
                    m_GrpBoxPrintRpt.Height = (m_CurrentParamSet.WorklistSettings) ? 70 : 86;
                }

                // The save group is placed 6 below the print group, and this control's height
                // follows it. For example, a print top of 20 and a height of 86 give a save top of
                // 112.
                m_GrpBoxSaveRpt.Top = m_GrpBoxPrintRpt.Top + m_GrpBoxPrintRpt.Height + 6;
                this.Height = (m_GrpBoxSaveRpt.Bottom + bottomFrameMargin);

                // The orientation and page-size radios are set only when a common settings set was
                // supplied; an enum value not matched here leaves its pair unchanged.
                if (m_currentCommonParamSet != null)
                {
                    if (m_currentCommonParamSet.Orientation == ReportOrientationType.Portrait)
                    {
                        m_RadioBtnPortrait.Checked = true;
                    }
                    else if (m_currentCommonParamSet.Orientation == ReportOrientationType.Landscape)
                    {
                        m_RadioBtnLandscape.Checked = true;
                    }

                    if (m_currentCommonParamSet.PageSize == ReportPageSize.A4)
                    {
                        m_radioButtonA4.Checked = true;
                    }
                    else if (m_currentCommonParamSet.PageSize == ReportPageSize.Letter)
                    {
                        m_radioButtonLetter.Checked = true;
                    }
                }

                // Handlers are reattached before the enabled states are assigned, so
                // OnControlEnableChanged runs for each control disabled below and clears its
                // icons.
                EnableEventHandlers();

               // In XSL mode the Save Report box is hidden, so only Save to PDF enables the
               // destination controls. For example, XSL with SaveReport true and SaveReportToPDF
               // false disables the overwrite radios, destination radios, text box and browse
               // button.
               bool saveReportChecked = !isXSLReporting && m_CurrentParamSet.SaveReport;
                m_ComboPrinters.Enabled = m_CurrentParamSet.PrintReport;
                m_ChkBoxPrintPreview.Enabled = m_CurrentParamSet.PrintReport;
                m_RadioBtnAutoGenerate.Enabled = saveReportChecked || m_CurrentParamSet.SaveReportToPDF;
                m_RadioBtnOverwrite.Enabled = saveReportChecked || m_CurrentParamSet.SaveReportToPDF;
                m_RadioBtnSaveAtSpecDir.Enabled = saveReportChecked || m_CurrentParamSet.SaveReportToPDF;

                // For HTML, CSV and XML the inside-data-file choice stays disabled whatever the
                // save flags are.
                if (m_CurrentParamSet.ReportType == ReportStyleType.HTML ||
                    m_CurrentParamSet.ReportType == ReportStyleType.CSV ||
                    m_CurrentParamSet.ReportType == ReportStyleType.XML)
                {
                    m_RadioBtnSaveInDataFile.Enabled = false;
                }
                else
                {
                    m_RadioBtnSaveInDataFile.Enabled = saveReportChecked || m_CurrentParamSet.SaveReportToPDF;
                }

                // The text box and browse button also need the specified-directory choice, that
                // is, SaveReportInsideDataFile false.
                m_TxtBoxRptDestination.Enabled = (saveReportChecked || m_CurrentParamSet.SaveReportToPDF) && !m_CurrentParamSet.SaveReportInsideDataFile;
                m_BtnBrowse.Enabled = (saveReportChecked || m_CurrentParamSet.SaveReportToPDF) && !m_CurrentParamSet.SaveReportInsideDataFile;
                m_GrpBoxOverwrite.Enabled = (saveReportChecked || m_CurrentParamSet.SaveReportToPDF);

            }
        }

        /// <summary>
        /// Checks for changes and sets the change provider/error provider icons.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Uses the same XSL test as PopulateUIControl to decide whether the Save Report flag
            // counts toward the destination comparisons further down.
            bool isXSLReporting = m_ReportingTypeParamSet.Engine == ReportTemplateEngine.XSL && m_CurrentParamSet.ReportType != ReportStyleType.XML;

            // info carries a text for the original value, such as a checked or unchecked resource,
            // the caption of the original radio, or the original string, and is passed to the
            // utility with each control.
            string info = string.Empty;

            // First look at the checkboxes.
            if ((m_OriginalParamSet[PSetPrintQualReportOptions.KeySeparateReportPerDataFile] as BoolParameter).Value)
            {
                info = Properties.Resources.Radio_Checked;
            }
            else
            {
                info = Properties.Resources.Radio_Unchecked;
            }

            // Checkbox comparisons go through CheckForChangedParamAndSetIcon, which receives both
            // sets, the control, all three providers and the tooltip.
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                                                                              m_ChkBoxSeperateRptPerDataFile,
                                                                              m_ErrorProvider, m_ChangeProvider,
                                                                              m_WarningProvider, info,
                                                                              m_ToolTip);

            // First compare for the radio buttons - Content To Include.
            if (m_CurrentParamSet.ContentToInclude != m_OriginalParamSet.ContentToInclude)
            {
                // For a radio pair whose value differs, both radios are cleared and
                // SetChangeIconForCheckedRadioBtns gets the pair, with the original radio's
                // caption as info. When the values are equal, both radios are only cleared.
                EnumParameter<ContentToInclude> origParam = m_OriginalParamSet[PSetPrintQualReportOptions.KeyContentToInclude] as EnumParameter<ContentToInclude>;
                if (origParam.Value == ContentToInclude.All)
                {
                    info = m_RadioBtnAllResults.Text;
                }
                else if (origParam.Value == ContentToInclude.Highlighted)
                {
                    info = m_RadioBtnHighLightedResults.Text;
                }

                ClearIcons(m_RadioBtnAllResults);
                ClearIcons(m_RadioBtnHighLightedResults);
                RadioButton[] changedRadioBtns = { m_RadioBtnAllResults, m_RadioBtnHighLightedResults };
                UIControlUtilities.SetChangeIconForCheckedRadioBtns(changedRadioBtns, m_ErrorProvider, m_ChangeProvider,
                                      m_WarningProvider, info, m_ToolTip);
            }
            else
            {
                ClearIcons(m_RadioBtnAllResults);
                ClearIcons(m_RadioBtnHighLightedResults);
            }

            // Look at the checkboxes.
            if ((m_OriginalParamSet[PSetPrintQualReportOptions.KeyPrintReport] as BoolParameter).Value)
            {
                info = Properties.Resources.Radio_Checked;
            }
            else
            {
                info = Properties.Resources.Radio_Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                                                                              m_ChkBoxPrintRpt, m_ErrorProvider,
                                                                              m_ChangeProvider, m_WarningProvider, info,
                                                                              m_ToolTip);

            // First look at the combo boxes.
            if (m_ComboPrinters.Enabled)
            {
                // The printer combo and preview box are compared only while enabled; when they are
                // disabled, OnControlEnableChanged has already cleared their icons.
                info = (m_OriginalParamSet[PSetPrintQualReportOptions.KeyPrinterName] as StringParameter).Value;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                                                                                  m_ComboPrinters, m_ErrorProvider,
                                                                                  m_ChangeProvider, m_WarningProvider,
                                                                                  info, m_ToolTip);
            }

            if (m_ChkBoxPrintPreview.Enabled)
            {   
                if ((m_OriginalParamSet[PSetPrintQualReportOptions.KeyPrintPreview] as BoolParameter).Value)
                {
                    info = Properties.Resources.Radio_Checked;
                }
                else
                {
                    info = Properties.Resources.Radio_Unchecked;
                }

                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                                                                                  m_ChkBoxPrintPreview, m_ErrorProvider,
                                                                                  m_ChangeProvider, m_WarningProvider,
                                                                                  info, m_ToolTip);
            }

            // Look at the checkboxes.
            if ((m_OriginalParamSet[PSetPrintQualReportOptions.KeySaveReport] as BoolParameter).Value)
            {
                info = Properties.Resources.Radio_Checked;
            }
            else
            {
                info = Properties.Resources.Radio_Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                                                                              m_ChkBoxSaveRpt, m_ErrorProvider,
                                                                              m_ChangeProvider, m_WarningProvider,
                                                                              info, m_ToolTip);

            // Look at the checkboxes.
            if ((m_OriginalParamSet[PSetPrintQualReportOptions.KeySaveReportToPDF] as BoolParameter).Value)
            {
                info = Properties.Resources.Radio_Checked;
            }
            else
            {
                info = Properties.Resources.Radio_Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                                                                              m_ChkBoxSaveToPDF, m_ErrorProvider,
                                                                              m_ChangeProvider, m_WarningProvider,
                                                                              info, m_ToolTip);

            // Destination radios, overwrite radios and the directory box are compared only while
            // saving is active, under the same XSL rule as PopulateUIControl. While saving is
            // inactive, their icons are left to OnControlEnableChanged.
            if ((!isXSLReporting && m_CurrentParamSet.SaveReport) || m_CurrentParamSet.SaveReportToPDF)
            {
                // First for the radio buttons.
                if (m_CurrentParamSet.SaveReportInsideDataFile != m_OriginalParamSet.SaveReportInsideDataFile)
                {
                    // This is the original one.
                    if ((m_OriginalParamSet[PSetPrintQualReportOptions.KeySaveReportInsideDataFile] as BoolParameter).Value)
                    {
                        // info names the original destination, so a change from inside the data
                        // file to a directory shows the inside-data-file message.
                        info = Properties.Resources.msg_InsideDataFile;
                    }
                    else
                    {
                        info = Properties.Resources.msg_AtSpecDir;
                    }

                    ClearIcons(m_RadioBtnSaveInDataFile);
                    ClearIcons(m_RadioBtnSaveAtSpecDir);
                    RadioButton[] changedRadioBtns = { m_RadioBtnSaveInDataFile, m_RadioBtnSaveAtSpecDir };
                    UIControlUtilities.SetChangeIconForCheckedRadioBtns(changedRadioBtns, m_ErrorProvider,
                                          m_ChangeProvider, m_WarningProvider, info, m_ToolTip);
                }
                else
                {
                    ClearIcons(m_RadioBtnSaveAtSpecDir);
                    ClearIcons(m_RadioBtnSaveInDataFile);
                }

                if (m_CurrentParamSet.OverwriteExistingReport != m_OriginalParamSet.OverwriteExistingReport)
                {
                    if ((m_OriginalParamSet[PSetPrintQualReportOptions.KeyOverwriteExistingReport] as BoolParameter).Value)
                    {
                        info = Properties.Resources.msg_OverwriteReport;
                    }
                    else
                    {
                        info = Properties.Resources.msg_AutoGenerate;
                    }

                    ClearIcons(m_RadioBtnOverwrite);
                    ClearIcons(m_RadioBtnAutoGenerate);
                    RadioButton[] changedRadioBtns = { m_RadioBtnOverwrite, m_RadioBtnAutoGenerate };
                    UIControlUtilities.SetChangeIconForCheckedRadioBtns(changedRadioBtns, m_ErrorProvider,
                                          m_ChangeProvider, m_WarningProvider, info, m_ToolTip);
                }
                else
                {
                    ClearIcons(m_RadioBtnOverwrite);
                    ClearIcons(m_RadioBtnAutoGenerate);
                }

                // Then look at the text boxes.
                if (m_TxtBoxRptDestination.Enabled)
                {
                    // The original directory string serves as info for the text box.
                    info = (m_OriginalParamSet[PSetPrintQualReportOptions.KeySpecifiedReportDirectory] as StringParameter).Value;
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                                                                                      m_TxtBoxRptDestination,
                                                                                      m_ErrorProvider, m_ChangeProvider,
                                                                                      m_WarningProvider, info, m_ToolTip);
                }
                else
                {
                    ClearIcons(m_TxtBoxRptDestination);
                }
            }

            // Orientation/Page Size only gets saved/used for XSL reporting.
            if (m_currentCommonParamSet != null)
            {
                // Orientation and page size are compared whenever a common settings set exists,
                // even when their panels are hidden. The original common set is read as well; the
                // ParameterSets setter assigns it together with the current one.
                ClearIcons(m_RadioBtnLandscape);
                ClearIcons(m_RadioBtnPortrait);
                if (m_currentCommonParamSet.Orientation != m_originalCommonParamSet.Orientation)
                {
                    // The original enum value is turned into its display string to serve as info.
                    info = BaseUtilities.GetEnumString(m_originalCommonParamSet.Orientation, default(DataValueType), StringType.Display, StringCasing.Original, true);
                    RadioButton[] changedRadioBtns = { m_RadioBtnLandscape, m_RadioBtnPortrait };
                    UIControlUtilities.SetChangeIconForCheckedRadioBtns(changedRadioBtns, m_ErrorProvider,
                                          m_ChangeProvider, m_WarningProvider, info, m_ToolTip);
                }
                ClearIcons(m_radioButtonA4);
                ClearIcons(m_radioButtonLetter);
                if (m_currentCommonParamSet.PageSize != m_originalCommonParamSet.PageSize)
                {
                    info = BaseUtilities.GetEnumString(m_originalCommonParamSet.PageSize, default(DataValueType), StringType.Display, StringCasing.Original, true);
                    RadioButton[] changedRadioBtns = { m_radioButtonA4, m_radioButtonLetter };
                    UIControlUtilities.SetChangeIconForCheckedRadioBtns(changedRadioBtns, m_ErrorProvider,
                                          m_ChangeProvider, m_WarningProvider, info, m_ToolTip);
                }                        
            }
        }

        /// <summary>
        /// Resets the error/warning icons and the tooltip errors.
        /// </summary>
        private void ResetErrorState()
        {
            // Lists every editable control, including both members of each radio pair and the
            // orientation and page-size radios, for the utility to reset against the error
            // provider.
            Control[] controlArray = new Control[] {m_RadioBtnAllResults, m_RadioBtnHighLightedResults,
                                                     m_RadioBtnAutoGenerate, m_RadioBtnOverwrite,
                                                     m_RadioBtnSaveAtSpecDir, m_RadioBtnSaveInDataFile,
                                                     m_ChkBoxSaveRpt, m_ChkBoxPrintPreview, m_ChkBoxPrintRpt,
                                                     m_TxtBoxRptDestination, m_ComboPrinters,
                                                     m_ChkBoxSeperateRptPerDataFile, m_ChkBoxSaveToPDF,                    m_RadioBtnLandscape,
                                                     m_RadioBtnPortrait,
                                                     m_radioButtonA4,
                                                     m_radioButtonLetter
                                                        };

            UIControlUtilities.ResetErrorState(controlArray, m_ErrorProvider);
        }

        /// <summary>
        /// Clears the error, warning and change icons for the given control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            // Clears all three providers and the tooltip for one control; the callers use it
            // before placing new icons so stale ones do not remain.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Does a validation on the current param set and sets the error provider icons and tooltips accordingly.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Only the print-options set is validated here; the orientation and page-size radios
            // below are also processed against this set.
            if (m_CurrentParamSet.Validate())
            {
                // On success, the key and control lists built in AssociateControlsWithParameters
                // are handed over together.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
                return; // Nothing to do because we were able to validate without any problems.
            }

            // Set the appropriate icon in the appropriate control.
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxPrintPreview, m_ErrorProvider,
                                           m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            // Each control is processed in turn against the same set, and every call may update
            // m_ErrorInfo through its ref argument.
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxPrintRpt, m_ErrorProvider,
                                           m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxSaveRpt, m_ErrorProvider,
                                           m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxSaveToPDF, m_ErrorProvider,
                                                       m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ComboPrinters, m_ErrorProvider,
                                           m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxRptDestination, m_ErrorProvider,
                                           m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxSeperateRptPerDataFile, m_ErrorProvider,
                                           m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            // A radio is processed only when its Tag is non-empty. The SetTagFor methods leave the
            // key on the checked radio only, so at most one member of each pair is processed.
            if (!String.IsNullOrEmpty(m_RadioBtnAllResults.Tag.ToString()))
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnAllResults, m_ErrorProvider,
                                               m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }

            if (!String.IsNullOrEmpty(m_RadioBtnHighLightedResults.Tag.ToString()))
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnHighLightedResults, m_ErrorProvider,
                                               m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }

            if (!String.IsNullOrEmpty(m_RadioBtnAutoGenerate.Tag.ToString()))
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnAutoGenerate, m_ErrorProvider,
                                               m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }

            if (!String.IsNullOrEmpty(m_RadioBtnOverwrite.Tag.ToString()))
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnOverwrite, m_ErrorProvider,
                                               m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }

            if (!String.IsNullOrEmpty(m_RadioBtnSaveAtSpecDir.Tag.ToString()))
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnSaveAtSpecDir, m_ErrorProvider,
                                               m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }

            if (!String.IsNullOrEmpty(m_RadioBtnSaveInDataFile.Tag.ToString()))
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnSaveInDataFile, m_ErrorProvider,
                                               m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }


            // For orientation and page size the checked radio is picked; Portrait is used whenever
            // Landscape is unchecked, even if neither is checked.
            RadioButton ctrlPage = (m_RadioBtnLandscape.Checked) ? m_RadioBtnLandscape : m_RadioBtnPortrait;

            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, ctrlPage, m_ErrorProvider,
                                               m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

            RadioButton ctrlUsePage = (m_radioButtonA4.Checked) ? m_radioButtonA4 : m_radioButtonLetter;

            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, ctrlUsePage, m_ErrorProvider,
                                               m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        }

        /// <summary>
        /// Sets the tag for the content radio buttons.
        /// </summary>
        private void SetTagForResultsRadioBtns()
        {
            // The key moves to the checked radio and the other radio gets an empty Tag, which
            // ValidateCurrentParameterSet reads as skip. For example, with Highlighted checked,
            // AllResults gets an empty Tag.
            if (m_RadioBtnAllResults.Checked)
            {
                m_RadioBtnAllResults.Tag = PSetPrintQualReportOptions.KeyContentToInclude;
                m_RadioBtnHighLightedResults.Tag = string.Empty;
            }
            else
            {
                m_RadioBtnAllResults.Tag = string.Empty;
                m_RadioBtnHighLightedResults.Tag = PSetPrintQualReportOptions.KeyContentToInclude;
            }
        }

        /// <summary>
        /// Sets the tag for the Overwrite existing report radio buttons.
        /// </summary>
        private void SetTagForOverwriteRadioBtns()
        {
            // The overwrite pair follows the same rule; AutoGenerate holds the key whenever
            // Overwrite is not checked.
            if (m_RadioBtnOverwrite.Checked)
            {
                m_RadioBtnOverwrite.Tag = PSetPrintQualReportOptions.KeyOverwriteExistingReport;
                m_RadioBtnAutoGenerate.Tag = string.Empty;
            }
            else
            {
                m_RadioBtnOverwrite.Tag = string.Empty;
                m_RadioBtnAutoGenerate.Tag = PSetPrintQualReportOptions.KeyOverwriteExistingReport;
            }
        }

        /// <summary>
        /// Sets the tag for the Report destination radio button group.
        /// </summary>
        private void SetTagForReportDestRadioBtns()
        {
            // The destination pair follows the same rule; SaveAtSpecDir holds the key whenever
            // SaveInDataFile is not checked.
            if (m_RadioBtnSaveInDataFile.Checked)
            {
                m_RadioBtnSaveInDataFile.Tag = PSetPrintQualReportOptions.KeySaveReportInsideDataFile;
                m_RadioBtnSaveAtSpecDir.Tag = string.Empty;
            }
            else
            {
                m_RadioBtnSaveInDataFile.Tag = string.Empty;
                m_RadioBtnSaveAtSpecDir.Tag = PSetPrintQualReportOptions.KeySaveReportInsideDataFile;
            }
        }

        /// <summary>
        /// Fills the printer combo box.
        /// </summary>
        private void FillPrinterComboBox()
        {
            // After the clear, the default-printer entry is added at index 0, which the fallback
            // in PopulateUIControl relies on.
            m_ComboPrinters.Items.Clear();
            // Set default printer first.
            m_ComboPrinters.Items.Add(Properties.Resources.DefaultPrinter);

            PrinterSettings.StringCollection installedPrinters;

            // Exception may be thrown by InstalledPrinters during the installation of programs 
            // that install printer drivers. If this happens, we can ignore the error.
            try
            {
                installedPrinters = PrinterSettings.InstalledPrinters;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Ignoring exception while getting installed printers " + ex.Message);
                // On failure the list holds only the default entry and no selection is made here;
                // PopulateUIControl then falls back to index 0.
                return;
            }

            foreach (string printer in installedPrinters)
            {
                m_ComboPrinters.Items.Add(printer);
            }

            // Index 0 is selected after a successful fill, and callers select the stored printer
            // afterwards when it is listed.
            m_ComboPrinters.SelectedIndex = 0;
            m_ComboPrinters.Refresh();
        }

        #endregion // Private Helper methods

        #region Private Handlers

        /// <summary>
        /// Event handler for when the printer combo box is dropped down.
        /// </summary>
        private void OnPrinterComboDropDown(object sender, EventArgs e)
        {
            // Refilling on each drop-down picks up printers installed since the last fill. The
            // selection handler is detached meanwhile and the stored printer is selected again.
            m_ComboPrinters.SelectedIndexChanged -= OnComboSelectedIndexChanged;
            FillPrinterComboBox();
            // If the stored printer is no longer listed, the default entry selected by
            // FillPrinterComboBox stays selected, but the set keeps the old name until the user
            // picks an entry.
            int index = m_ComboPrinters.Items.IndexOf(m_CurrentParamSet.PrinterName);
            if (index >= 0)
            {
                m_ComboPrinters.SelectedIndex = index;
            }
            m_ComboPrinters.SelectedIndexChanged += OnComboSelectedIndexChanged;
        }

        /// <summary>
        /// Event handler for when the radio button is checked.
        /// </summary>
        private void OnOverwriteRadioBtnCheckedChanged(object sender, EventArgs e)
        {
            // This handler is attached only to the Overwrite radio, and that radio's Checked state
            // alone sets OverwriteExistingReport, so checking AutoGenerate arrives here as
            // Overwrite becoming unchecked.
            RadioButton radioBtn = sender as RadioButton;
            if (radioBtn != null)
            {
                if (radioBtn.Checked)
                {
                    m_CurrentParamSet.OverwriteExistingReport = true;
                }
                else
                {
                    m_CurrentParamSet.OverwriteExistingReport = false;
                }

                // Icons and validation are refreshed first, and then the Tags move to the newly
                // checked radio.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                SetTagForOverwriteRadioBtns();
            }
        }

        /// <summary>
        /// Event handler for when the control enabling chagnes.
        /// </summary>
        private void OnControlEnableChanged(object sender, EventArgs e)
        {
            Control changedControl = sender as Control;
            if (changedControl != null)
            {
                // Only disabling clears icons; a control that becomes enabled gets icons again
                // from the next change check or validation.
                if (!changedControl.Enabled)
                {
                    ClearIcons(changedControl);
                }
            }
        }

        /// <summary>
        /// Event handler for the button click.
        /// </summary>
        private void OnBtnClicked(object sender, EventArgs e)
        {
            // Open the browse dialog.
            FolderBrowserDialog browseDlg = new FolderBrowserDialog();
            // The dialog opens at the current directory. Only an OK result applies the path,
            // passed with null event args so a rejected path cancels nothing.
            browseDlg.Description = BaseUtilities.GetResourceString("msg_SaveReportTo", true);
            browseDlg.SelectedPath = m_CurrentParamSet.SpecifiedReportDirectory;
            if (browseDlg.ShowDialog() == DialogResult.OK)
            {
                SetReportDestinationPath(browseDlg.SelectedPath, null);
            }
        }

        /// <summary>
        /// Event handler for when the radio button is checked.
        /// </summary>
        private void OnRptDestDataFileBtnCheckedChanged(object sender, EventArgs e)
        {
            // This handler is attached only to the inside-data-file radio, so checking the
            // directory radio arrives here as this radio becoming unchecked, which sets the flag
            // false.
            RadioButton radioBtn = sender as RadioButton;
            if (radioBtn != null)
            {
                if (radioBtn.Checked)
                {
                    m_CurrentParamSet.SaveReportInsideDataFile = true;
                }
                else
                {
                    m_CurrentParamSet.SaveReportInsideDataFile = false;
                }

                // Here the text box and browse button follow the destination choice alone; for
                // example, choosing the directory radio enables both.
                m_TxtBoxRptDestination.Enabled = !m_CurrentParamSet.SaveReportInsideDataFile;
                m_BtnBrowse.Enabled = !m_CurrentParamSet.SaveReportInsideDataFile;

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                SetTagForReportDestRadioBtns();
            }
        }

        /// <summary>
        /// Event handler for when the radio button is checked.
        /// </summary>
        private void OnResultsRadioBtnCheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioBtn = sender as RadioButton;
            // This handler is attached only to the All radio, so unchecking it means Highlighted;
            // unlike the other radio handlers it also returns quietly when no set is assigned.
            if ((radioBtn != null) && (m_CurrentParamSet != null))
            {
                if (radioBtn.Checked)
                {
                    m_CurrentParamSet.ContentToInclude = ContentToInclude.All;
                }
                else
                {
                    m_CurrentParamSet.ContentToInclude = ContentToInclude.Highlighted;
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                SetTagForResultsRadioBtns();
            }
        }

        //This Handler changes the MSPrint settings Orientation Parameter 
        private void m_RadioBtnPortrait_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored when no common settings set was supplied. This handler is attached to
            // Portrait only, so Landscape is stored whenever Portrait is unchecked.
            if (m_currentCommonParamSet == null)
                return;

            m_currentCommonParamSet.Orientation = (m_RadioBtnPortrait.Checked) ? ReportOrientationType.Portrait : ReportOrientationType.Landscape;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        //This Handler changes the MSPrint settings PageSize Parameter 
        private void m_radioButtonLetter_CheckedChanged(object sender, EventArgs e)
        {
            if (m_currentCommonParamSet == null)
                return;

            // Letter checked stores Letter; any other state stores A4.
            m_currentCommonParamSet.PageSize = (m_radioButtonLetter.Checked) ? ReportPageSize.Letter : ReportPageSize.A4;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        /// <summary>
        /// Event handler for when the mouse clicks on any control.
        /// </summary>
        private void OnMouseDownOnControl(object sender, MouseEventArgs e)
        {
            // Raises this control's MouseDown with the group box's event args unchanged, so the
            // coordinates stay relative to the group box that was clicked.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Event handler for when the check box is clicked.
        /// </summary>
        private void OnChkBoxClicked(object sender, EventArgs e)
        {
            // Click is used rather than CheckedChanged, so assignments to Checked in
            // PopulateUIControl never reach this handler.
            CheckBox changedControl = sender as CheckBox;
            if (changedControl != null)
            {
                bool isXSLReporting = m_ReportingTypeParamSet.Engine == ReportTemplateEngine.XSL && m_CurrentParamSet.ReportType != ReportStyleType.XML ;
               
                // The Tag key picks the parameter. Convert.ToString turns a null Tag into an empty
                // string, so no branch matches and only the refresh at the end runs.
                string controlName = Convert.ToString(changedControl.Tag, CultureInfo.InvariantCulture);
                if (controlName.Equals(PSetPrintQualReportOptions.KeyPrintReport))
                {
                    // Print Report drives the printer combo and the preview box; disabling them
                    // clears their icons through OnControlEnableChanged.
                    m_CurrentParamSet.PrintReport = changedControl.Checked;
                    m_ComboPrinters.Enabled = m_CurrentParamSet.PrintReport;
                    m_ChkBoxPrintPreview.Enabled = m_CurrentParamSet.PrintReport;
                }
                else if (controlName.Equals(PSetPrintQualReportOptions.KeyPrintPreview))
                {
                    m_CurrentParamSet.PrintPreview = changedControl.Checked;
                }
                else if (controlName.Equals(PSetPrintQualReportOptions.KeySaveReport))
                {
                    // This branch uses the raw SaveReport flag; the box is hidden in XSL mode, so
                    // its clicks come from non-XSL layouts.
                    m_CurrentParamSet.SaveReport = changedControl.Checked;
                    m_RadioBtnOverwrite.Enabled = m_CurrentParamSet.SaveReport || m_CurrentParamSet.SaveReportToPDF;
                    m_RadioBtnAutoGenerate.Enabled = m_CurrentParamSet.SaveReport || m_CurrentParamSet.SaveReportToPDF;

                    // The inside-data-file choice stays disabled for HTML, CSV and XML, matching
                    // PopulateUIControl.
                    if (m_CurrentParamSet.ReportType != ReportStyleType.HTML && m_CurrentParamSet.ReportType != ReportStyleType.CSV && m_CurrentParamSet.ReportType != ReportStyleType.XML)
                    {
                        m_RadioBtnSaveInDataFile.Enabled = (m_CurrentParamSet.SaveReport || m_CurrentParamSet.SaveReportToPDF);
                    }
                    
                    m_RadioBtnSaveAtSpecDir.Enabled = (m_CurrentParamSet.SaveReport || m_CurrentParamSet.SaveReportToPDF);
                    m_TxtBoxRptDestination.Enabled = ((m_CurrentParamSet.SaveReport || m_CurrentParamSet.SaveReportToPDF) && !m_CurrentParamSet.SaveReportInsideDataFile);
                    m_BtnBrowse.Enabled = ((m_CurrentParamSet.SaveReport || m_CurrentParamSet.SaveReportToPDF) && !m_CurrentParamSet.SaveReportInsideDataFile);
                    m_GrpBoxOverwrite.Enabled = (m_CurrentParamSet.SaveReport || m_CurrentParamSet.SaveReportToPDF);
                    
                }
                else if (controlName.Equals(PSetPrintQualReportOptions.KeySeparateReportPerDataFile))
                {
                    m_CurrentParamSet.SeparateReportPerDataFile = changedControl.Checked;
                }
                else if (controlName.Equals(PSetPrintQualReportOptions.KeySaveReportToPDF))
                {
                    // Computed before SaveReportToPDF changes; in XSL mode a stored SaveReport
                    // true does not count. For example, XSL with SaveReport true and PDF unchecked
                    // gives false, which disables the destination controls.
                    bool saveReportChecked = !isXSLReporting && m_CurrentParamSet.SaveReport;
                    m_CurrentParamSet.SaveReportToPDF = changedControl.Checked;
                    m_RadioBtnOverwrite.Enabled = saveReportChecked || m_CurrentParamSet.SaveReportToPDF;
                    m_RadioBtnAutoGenerate.Enabled = saveReportChecked || m_CurrentParamSet.SaveReportToPDF;
                    if (m_CurrentParamSet.ReportType != ReportStyleType.HTML && m_CurrentParamSet.ReportType != ReportStyleType.CSV && m_CurrentParamSet.ReportType != ReportStyleType.XML)
                    {
                        m_RadioBtnSaveInDataFile.Enabled = (saveReportChecked || m_CurrentParamSet.SaveReportToPDF);
                    }
                    m_RadioBtnSaveAtSpecDir.Enabled = (saveReportChecked || m_CurrentParamSet.SaveReportToPDF);
                    m_TxtBoxRptDestination.Enabled = ((saveReportChecked || m_CurrentParamSet.SaveReportToPDF) && !m_CurrentParamSet.SaveReportInsideDataFile);
                    m_BtnBrowse.Enabled = ((saveReportChecked || m_CurrentParamSet.SaveReportToPDF) && !m_CurrentParamSet.SaveReportInsideDataFile);
                    m_GrpBoxOverwrite.Enabled = (saveReportChecked || m_CurrentParamSet.SaveReportToPDF);
                }

                // Every checkbox click ends with a change check and validation, whichever branch
                // ran.
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Event handler for the timer tick.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Timer handling is left to HandleTimerEvent; SetReportDestinationPath starts the
            // timer when it shows a rejected path.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Event handler to throw an event for partial data change.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control currControl = sender as Control;
            // ErrorProvider.GetError returns an empty string for a control without an error, so a
            // non-empty result means an icon is showing. The icons are then cleared and the event
            // fires on every key press.
            if (m_ErrorProvider.GetError(currControl) != string.Empty || m_WarningProvider.GetError(currControl) != string.Empty)
            {
                // Clear the icons.
                ClearIcons(currControl);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                // Throw an event only once per key down.
                if (!m_EventRaised)
                {
                    // Without icons the event fires only once, until the ParameterSets setter
                    // clears m_EventRaised again.
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// Event handler for when the selected index of the combo box changed.
        /// </summary>
        private void OnComboSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox changedControl = sender as ComboBox;
            if (changedControl != null)
            {
                string controlName = Convert.ToString(changedControl.Tag, CultureInfo.InvariantCulture);
                if (controlName.Equals(PSetPrintQualReportOptions.KeyPrinterName))
                {
                    // The selected item's text becomes the printer name. Choosing index 0 stores
                    // the default-printer resource text, the same value PopulateUIControl writes
                    // for a missing printer.
                    m_CurrentParamSet.PrinterName = Convert.ToString(changedControl.SelectedItem, CultureInfo.CurrentUICulture);
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Event handler to check validation on the text boxes.
        /// </summary>
        private void OnTxtBoxValidating(object sender, CancelEventArgs e)
        {
            TextBox changedTxtBox = sender as TextBox;
            if (changedTxtBox != null)
            {
                // Validating passes its CancelEventArgs on, so SetReportDestinationPath can keep
                // focus in the box when a path is rejected or warned about.
                SetReportDestinationPath(changedTxtBox.Text, e);
            }
        }

        /// <summary>
        /// Event handler to update the control's visibility.
        /// </summary>
        private void PrintQualReportOptionsUI_VisibleChanged(object sender, EventArgs e)
        {
            PrintQualReportOptionsUI currUI = sender as PrintQualReportOptionsUI;
            // sender is this control, the only object this handler is attached to. Each show
            // rebuilds the printer list and layout; hiding does nothing.
            if (currUI.Visible)
            {
                if (m_CurrentParamSet != null)
                {
                    PopulateUIControl();
                }
            }
        }

        #endregion // Private Handlers

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintQualReportOptionsUI));
            this.m_GrpBoxResults = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxSeperateRptPerDataFile = new System.Windows.Forms.CheckBox();
            this.m_RadioBtnHighLightedResults = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnAllResults = new System.Windows.Forms.RadioButton();
            this.m_GrpBoxPrintRpt = new System.Windows.Forms.GroupBox();
            this.m_panelOrientation = new System.Windows.Forms.Panel();
            this.m_labelOrientation = new System.Windows.Forms.Label();
            this.m_RadioBtnPortrait = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnLandscape = new System.Windows.Forms.RadioButton();
            this.m_panelPageSize = new System.Windows.Forms.Panel();
            this.m_labelPageSize = new System.Windows.Forms.Label();
            this.m_radioButtonA4 = new System.Windows.Forms.RadioButton();
            this.m_radioButtonLetter = new System.Windows.Forms.RadioButton();
            this.m_ChkBoxPrintPreview = new System.Windows.Forms.CheckBox();
            this.m_ComboPrinters = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_ChkBoxPrintRpt = new System.Windows.Forms.CheckBox();
            this.m_GrpBoxSaveRpt = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxSaveToPDF = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxSaveRpt = new System.Windows.Forms.CheckBox();
            this.m_BtnBrowse = new System.Windows.Forms.Button();
            this.m_TxtBoxRptDestination = new System.Windows.Forms.TextBox();
            this.m_GrpBoxOverwrite = new System.Windows.Forms.GroupBox();
            this.m_RadioBtnAutoGenerate = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnOverwrite = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnSaveAtSpecDir = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnSaveInDataFile = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GrpBoxResults.SuspendLayout();
            this.m_GrpBoxPrintRpt.SuspendLayout();
            this.m_panelOrientation.SuspendLayout();
            this.m_panelPageSize.SuspendLayout();
            this.m_GrpBoxSaveRpt.SuspendLayout();
            this.m_GrpBoxOverwrite.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GrpBoxResults
            // 
            this.m_GrpBoxResults.Controls.Add(this.m_ChkBoxSeperateRptPerDataFile);
            this.m_GrpBoxResults.Controls.Add(this.m_RadioBtnHighLightedResults);
            this.m_GrpBoxResults.Controls.Add(this.m_RadioBtnAllResults);
            resources.ApplyResources(this.m_GrpBoxResults, "m_GrpBoxResults");
            this.m_GrpBoxResults.Name = "m_GrpBoxResults";
            this.m_GrpBoxResults.TabStop = false;
            // 
            // m_ChkBoxSeperateRptPerDataFile
            // 
            resources.ApplyResources(this.m_ChkBoxSeperateRptPerDataFile, "m_ChkBoxSeperateRptPerDataFile");
            this.m_ChkBoxSeperateRptPerDataFile.Name = "m_ChkBoxSeperateRptPerDataFile";
            this.m_ChkBoxSeperateRptPerDataFile.UseVisualStyleBackColor = true;
            // 
            // m_RadioBtnHighLightedResults
            // 
            resources.ApplyResources(this.m_RadioBtnHighLightedResults, "m_RadioBtnHighLightedResults");
            this.m_RadioBtnHighLightedResults.Name = "m_RadioBtnHighLightedResults";
            this.m_RadioBtnHighLightedResults.TabStop = true;
            this.m_RadioBtnHighLightedResults.UseVisualStyleBackColor = true;
            // 
            // m_RadioBtnAllResults
            // 
            resources.ApplyResources(this.m_RadioBtnAllResults, "m_RadioBtnAllResults");
            this.m_RadioBtnAllResults.Name = "m_RadioBtnAllResults";
            this.m_RadioBtnAllResults.TabStop = true;
            this.m_RadioBtnAllResults.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxPrintRpt
            // 
            this.m_GrpBoxPrintRpt.Controls.Add(this.m_panelOrientation);
            this.m_GrpBoxPrintRpt.Controls.Add(this.m_panelPageSize);
            this.m_GrpBoxPrintRpt.Controls.Add(this.m_ChkBoxPrintPreview);
            this.m_GrpBoxPrintRpt.Controls.Add(this.m_ComboPrinters);
            this.m_GrpBoxPrintRpt.Controls.Add(this.label1);
            this.m_GrpBoxPrintRpt.Controls.Add(this.m_ChkBoxPrintRpt);
            resources.ApplyResources(this.m_GrpBoxPrintRpt, "m_GrpBoxPrintRpt");
            this.m_GrpBoxPrintRpt.Name = "m_GrpBoxPrintRpt";
            this.m_GrpBoxPrintRpt.TabStop = false;
            // 
            // m_panelOrientation
            // 
            this.m_panelOrientation.Controls.Add(this.m_labelOrientation);
            this.m_panelOrientation.Controls.Add(this.m_RadioBtnPortrait);
            this.m_panelOrientation.Controls.Add(this.m_RadioBtnLandscape);
            resources.ApplyResources(this.m_panelOrientation, "m_panelOrientation");
            this.m_panelOrientation.Name = "m_panelOrientation";
            // 
            // m_labelOrientation
            // 
            resources.ApplyResources(this.m_labelOrientation, "m_labelOrientation");
            this.m_labelOrientation.Name = "m_labelOrientation";
            // 
            // m_RadioBtnPortrait
            // 
            resources.ApplyResources(this.m_RadioBtnPortrait, "m_RadioBtnPortrait");
            this.m_RadioBtnPortrait.Name = "m_RadioBtnPortrait";
            this.m_RadioBtnPortrait.TabStop = true;
            // 
            // m_RadioBtnLandscape
            // 
            resources.ApplyResources(this.m_RadioBtnLandscape, "m_RadioBtnLandscape");
            this.m_RadioBtnLandscape.Name = "m_RadioBtnLandscape";
            this.m_RadioBtnLandscape.TabStop = true;
            // 
            // m_panelPageSize
            // 
            this.m_panelPageSize.Controls.Add(this.m_labelPageSize);
            this.m_panelPageSize.Controls.Add(this.m_radioButtonA4);
            this.m_panelPageSize.Controls.Add(this.m_radioButtonLetter);
            resources.ApplyResources(this.m_panelPageSize, "m_panelPageSize");
            this.m_panelPageSize.Name = "m_panelPageSize";
            // 
            // m_labelPageSize
            // 
            resources.ApplyResources(this.m_labelPageSize, "m_labelPageSize");
            this.m_labelPageSize.Name = "m_labelPageSize";
            // 
            // m_radioButtonA4
            // 
            resources.ApplyResources(this.m_radioButtonA4, "m_radioButtonA4");
            this.m_radioButtonA4.Name = "m_radioButtonA4";
            this.m_radioButtonA4.TabStop = true;
            // 
            // m_radioButtonLetter
            // 
            resources.ApplyResources(this.m_radioButtonLetter, "m_radioButtonLetter");
            this.m_radioButtonLetter.Name = "m_radioButtonLetter";
            this.m_radioButtonLetter.TabStop = true;
            // 
            // m_ChkBoxPrintPreview
            // 
            resources.ApplyResources(this.m_ChkBoxPrintPreview, "m_ChkBoxPrintPreview");
            this.m_ChkBoxPrintPreview.Name = "m_ChkBoxPrintPreview";
            this.m_ChkBoxPrintPreview.UseVisualStyleBackColor = true;
            // 
            // m_ComboPrinters
            // 
            this.m_ComboPrinters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboPrinters.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboPrinters, "m_ComboPrinters");
            this.m_ComboPrinters.Name = "m_ComboPrinters";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_ChkBoxPrintRpt
            // 
            resources.ApplyResources(this.m_ChkBoxPrintRpt, "m_ChkBoxPrintRpt");
            this.m_ChkBoxPrintRpt.Name = "m_ChkBoxPrintRpt";
            this.m_ChkBoxPrintRpt.UseVisualStyleBackColor = true;
            // 
            // m_GrpBoxSaveRpt
            // 
            this.m_GrpBoxSaveRpt.Controls.Add(this.m_ChkBoxSaveToPDF);
            this.m_GrpBoxSaveRpt.Controls.Add(this.m_ChkBoxSaveRpt);
            this.m_GrpBoxSaveRpt.Controls.Add(this.m_BtnBrowse);
            this.m_GrpBoxSaveRpt.Controls.Add(this.m_TxtBoxRptDestination);
            this.m_GrpBoxSaveRpt.Controls.Add(this.m_GrpBoxOverwrite);
            this.m_GrpBoxSaveRpt.Controls.Add(this.m_RadioBtnSaveAtSpecDir);
            this.m_GrpBoxSaveRpt.Controls.Add(this.m_RadioBtnSaveInDataFile);
            resources.ApplyResources(this.m_GrpBoxSaveRpt, "m_GrpBoxSaveRpt");
            this.m_GrpBoxSaveRpt.Name = "m_GrpBoxSaveRpt";
            this.m_GrpBoxSaveRpt.TabStop = false;
            // 
            // m_ChkBoxSaveToPDF
            // 
            resources.ApplyResources(this.m_ChkBoxSaveToPDF, "m_ChkBoxSaveToPDF");
            this.m_ChkBoxSaveToPDF.Name = "m_ChkBoxSaveToPDF";
            this.m_ChkBoxSaveToPDF.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxSaveRpt
            // 
            resources.ApplyResources(this.m_ChkBoxSaveRpt, "m_ChkBoxSaveRpt");
            this.m_ChkBoxSaveRpt.Name = "m_ChkBoxSaveRpt";
            this.m_ChkBoxSaveRpt.UseVisualStyleBackColor = true;
            // 
            // m_BtnBrowse
            // 
            resources.ApplyResources(this.m_BtnBrowse, "m_BtnBrowse");
            this.m_BtnBrowse.Name = "m_BtnBrowse";
            this.m_BtnBrowse.UseVisualStyleBackColor = true;
            // 
            // m_TxtBoxRptDestination
            // 
            resources.ApplyResources(this.m_TxtBoxRptDestination, "m_TxtBoxRptDestination");
            this.m_TxtBoxRptDestination.Name = "m_TxtBoxRptDestination";
            // 
            // m_GrpBoxOverwrite
            // 
            this.m_GrpBoxOverwrite.Controls.Add(this.m_RadioBtnAutoGenerate);
            this.m_GrpBoxOverwrite.Controls.Add(this.m_RadioBtnOverwrite);
            resources.ApplyResources(this.m_GrpBoxOverwrite, "m_GrpBoxOverwrite");
            this.m_GrpBoxOverwrite.Name = "m_GrpBoxOverwrite";
            this.m_GrpBoxOverwrite.TabStop = false;
            // 
            // m_RadioBtnAutoGenerate
            // 
            resources.ApplyResources(this.m_RadioBtnAutoGenerate, "m_RadioBtnAutoGenerate");
            this.m_RadioBtnAutoGenerate.Name = "m_RadioBtnAutoGenerate";
            this.m_RadioBtnAutoGenerate.TabStop = true;
            this.m_RadioBtnAutoGenerate.UseVisualStyleBackColor = true;
            // 
            // m_RadioBtnOverwrite
            // 
            resources.ApplyResources(this.m_RadioBtnOverwrite, "m_RadioBtnOverwrite");
            this.m_RadioBtnOverwrite.Name = "m_RadioBtnOverwrite";
            this.m_RadioBtnOverwrite.TabStop = true;
            this.m_RadioBtnOverwrite.UseVisualStyleBackColor = true;
            // 
            // m_RadioBtnSaveAtSpecDir
            // 
            resources.ApplyResources(this.m_RadioBtnSaveAtSpecDir, "m_RadioBtnSaveAtSpecDir");
            this.m_RadioBtnSaveAtSpecDir.Name = "m_RadioBtnSaveAtSpecDir";
            this.m_RadioBtnSaveAtSpecDir.TabStop = true;
            this.m_RadioBtnSaveAtSpecDir.UseVisualStyleBackColor = true;
            // 
            // m_RadioBtnSaveInDataFile
            // 
            resources.ApplyResources(this.m_RadioBtnSaveInDataFile, "m_RadioBtnSaveInDataFile");
            this.m_RadioBtnSaveInDataFile.Name = "m_RadioBtnSaveInDataFile";
            this.m_RadioBtnSaveInDataFile.TabStop = true;
            this.m_RadioBtnSaveInDataFile.UseVisualStyleBackColor = true;
            // 
            // PrintQualReportOptionsUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_GrpBoxSaveRpt);
            this.Controls.Add(this.m_GrpBoxPrintRpt);
            this.Controls.Add(this.m_GrpBoxResults);
            this.Name = "PrintQualReportOptionsUI";
            this.Controls.SetChildIndex(this.m_GrpBoxResults, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxPrintRpt, 0);
            this.Controls.SetChildIndex(this.m_GrpBoxSaveRpt, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GrpBoxResults.ResumeLayout(false);
            this.m_GrpBoxResults.PerformLayout();
            this.m_GrpBoxPrintRpt.ResumeLayout(false);
            this.m_GrpBoxPrintRpt.PerformLayout();
            this.m_panelOrientation.ResumeLayout(false);
            this.m_panelOrientation.PerformLayout();
            this.m_panelPageSize.ResumeLayout(false);
            this.m_panelPageSize.PerformLayout();
            this.m_GrpBoxSaveRpt.ResumeLayout(false);
            this.m_GrpBoxSaveRpt.PerformLayout();
            this.m_GrpBoxOverwrite.ResumeLayout(false);
            this.m_GrpBoxOverwrite.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion // Component Designer generated code
    }
}
