/*
 * Binds one sample-purity parameter set to a Windows Forms panel and keeps the two in step. The
 * host hands in an original and a current set through ParameterSets. PopulateUIControl copies the
 * current set into the controls while their handlers are detached. Each user action writes
 * straight back into the current set and then calls CheckForChangesAndThenValidate, which marks
 * every control whose value differs from the original set and then validates the current set to
 * set error or warning icons. The seven algorithm check boxes share one flags value, each
 * qualification radio handler sets one of four booleans and clears the other three, and the
 * single-algorithm combo box is compared only while its radio button is chosen.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A UI parameter control (user interface parameter control) allows you to display
    /// and set values, if any, that apply to a Method Modifier or Analysis
    /// Methods Option, if any, and its corresponding PSet.
    /// </summary>
    public class SamplePurityUIParamControl : BaseUIParamControl, IParamControl
    {
        //assigned to PSetReferences[0].CurrentPSet
        private PSetSamplePurity m_CurrentParamSet;
        //assigned to PSetReferences[0].OriginalPSet
        private PSetSamplePurity m_OriginalParamSet;
        /// <summary>
        /// Set after the first partial-data event raised from a text box that shows no error or
        /// warning. Nothing in this class clears it, so it stays true for the life of the control.
        /// </summary>
        private bool m_EventRaised = false;
        /// <summary>
        /// Every Tm.Start and Tm.Finish pair in this class is written only when this switch's level
        /// includes Info.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("SamplePurityUIParamControl", "SamplePurityUIParamControl debugging");
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Parameter keys that are handed, together with m_ListOfControls, to
        /// SetErrorAndWarningProviderForControls when the whole current set validates. The list is
        /// filled once in AssociateControlsWithParamters.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// Input controls handed to the same helper as m_ListOfKeys. It holds all seventeen tagged
        /// controls, including both peak radio buttons and every algorithm check box.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public SamplePurityUIParamControl()
        {
            // The controls must exist before AssociateControlsWithParamters tags them and
            // EnableEventHandlers attaches to them, so InitializeComponent runs first.
            InitializeComponent();
            AssociateControlsWithParamters();
            EnableEventHandlers();
            // The array has one slot, and the ParameterSets setter always writes the accepted pair
            // into index 0.
            this.m_PSets = new PSetReferences[1];
        }

        #region IParamControl Members

        /// <summary>
        /// Causes the valid/invalid status of a control to be immediately recalculated.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Forwards to DoForcedValidation on the base class; this control adds no validation
            // step of its own here.
            DoForcedValidation();
        }


        /// <summary>
        /// Returns a value that indicates whether the Original and Current parameter sets are identical.
        /// </summary>
        /// <returns>The value <see langword="true"/> if equal; otherwise <see langword="false"/>.</returns>
        public bool AreParameterSetsEqual()
        {
            // Forwards to the base-class comparison; this control adds no comparison of its own.
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Restores the default parameter set to each control in the user interface.
        /// </summary>
        public void Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The controls are refilled and the change and validation icons recomputed only
                // when the base class reports that it restored the defaults. On false the panel is
                // left exactly as it was.
                if (SetParameterSetsToDefault())
                {
                    // The refill must come before the change check, because the check reads radio
                    // and combo states from the controls as well as from the sets.
                    PopulateUIControl();
                    CheckForChangesAndThenValidate();
                }
            }
            finally
            {
                // This line sits in finally so that every Start trace line gets a matching Finish
                // line, even when a step throws.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// Gets the current error message from the invalid parameter.
        /// </summary>
        /// <value>If Current parameter set is valid, then this property returns <item><see langword="String.Empty"/></item>
        /// Otherwise, returns the first encountered error message in all the child controls.</value>
        public string ErrorMessage
        {
            // Returns m_ErrorInfo, which ProcessInvalidParameter receives by reference when the
            // current set fails validation and which ResetErrorState empties.
            get { return this.m_ErrorInfo; }
        }

        /// <summary>
        /// Returns a value indicating if the current parameter set is valid.
        /// </summary>
        /// <returns></returns>
        public bool IsCurrentSetValid()
        {
            // Forwards to the base-class check of the current sets.
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Restore all the controls in the user interface to the default value specified by the algorithm.
        /// </summary>
        public void Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // ResetUIControl is a base-class step. As in Default, the panel is refilled and
                // re-checked only when it returns true.
                if (ResetUIControl())
                {
                    PopulateUIControl();
                    CheckForChangesAndThenValidate();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Gets or sets an array of <see cref="PSetReferences"/> objects that contain
        /// the original and current <see cref="IParameterSet"/> object.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            // Returns the same array the setter writes into, not a copy of it.
            get { return this.m_PSets; }
            set
            {
                // A null array is ignored and leaves the bound sets unchanged.
                if (value != null)
                {
                    PSetSamplePurity original = null;
                    PSetSamplePurity current = null;
                    // The first entry whose original and current sets are both PSetSamplePurity is
                    // taken, and the loop then stops. Entries of other types are skipped. If no
                    // entry matches, nothing changes and the panel keeps its old binding.
                    foreach (PSetReferences pset in value)
                    {
                        original = pset.OriginalPSet as PSetSamplePurity;
                        if (original != null)
                        {
                            current = pset.CurrentPSet as PSetSamplePurity;
                            if (current != null)
                            {
                                this.m_OriginalParamSet = original;
                                this.m_CurrentParamSet = current;
                                // The accepted pair is also stored in slot 0, so the array
                                // returned by the getter holds the same objects this control
                                // edits.
                                this.m_PSets[0].OriginalPSet = this.m_OriginalParamSet;
                                this.m_PSets[0].CurrentPSet = this.m_CurrentParamSet;
                                // The controls are refilled from the new current set before it is
                                // compared with the new original set, so the icons reflect the new
                                // pair rather than the previous one.
                                PopulateUIControl();
                                CheckForChangesAndThenValidate();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides if the Error Provider, Warning Provider, and Change Provider Icons
        /// should be displayed for validation information. If this property is set to
        /// <see langword="true"/> the error icons set by the UI is not visble. The icons are visible
        /// if this property is set to <see langword="false"/>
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

        #endregion

        #region IUIParamControl Members

        /// <summary>
        /// Raises this event when an partial data change event occurs. Partial data is
        /// anything that is not valid but matches the UIStateModifyerFanctionality.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #region Private Helper functions

        /// <summary>
        /// Stores a parameter key in each input control's Tag and builds the key and control lists
        /// used by validation. CheckForChanges later turns a Tag back into a key with
        /// Tag.ToString() to look up original values, so the two text boxes and the combo box need
        /// their Tag set before the first change check runs.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            this.m_radioBtnUsePeakArea.Tag = PSetSamplePurity.KeyUsePeakArea;
            // Both peak radio buttons carry the same key, because the single boolean UsePeakArea
            // decides which of the two is checked.
            this.m_radioBtnUsePeakHeight.Tag = PSetSamplePurity.KeyUsePeakArea;
            this.m_radioBtnSingleAlgo.Tag = PSetSamplePurity.KeyUseSingleAlgorithm;
            this.m_radioBtnMinSelAlgo.Tag = PSetSamplePurity.KeyUseMinResult;
            this.m_radioBtnAvgSelAlgo.Tag = PSetSamplePurity.KeyUseAvgResult;
            this.m_radioBtnLarSelAlgo.Tag = PSetSamplePurity.KeyUseLargestResult;
            this.m_textBoxRTWindow.Tag = PSetSamplePurity.KeyRTWindow;
            this.m_txtBoxMinAccPurity.Tag = PSetSamplePurity.KeyMinimumAcceptedPurity;
            this.m_comboBoxSingleAlgorithm.Tag = PSetSamplePurity.KeyAlgorithmForQualification;
            this.m_chckBoxCompSamplePurity.Tag = PSetSamplePurity.KeyComputeSamplePurity;
            // All seven check boxes share one key, because each one stands for a single bit of the
            // AlgorithmToUse flags value.
            this.m_checkBoxTIC.Tag = PSetSamplePurity.KeyAlgorithmToUse;
            this.m_checkBoxEICTIC.Tag = PSetSamplePurity.KeyAlgorithmToUse;
            this.m_checkBoxADC.Tag = PSetSamplePurity.KeyAlgorithmToUse;
            this.m_checkBoxUVA.Tag = PSetSamplePurity.KeyAlgorithmToUse;
            this.m_checkBoxUVB.Tag = PSetSamplePurity.KeyAlgorithmToUse;
            this.m_checkBoxUVC.Tag = PSetSamplePurity.KeyAlgorithmToUse;
            this.m_checkBoxTWC.Tag = PSetSamplePurity.KeyAlgorithmToUse;

            // Ten distinct keys are listed; the keys shared by the radio buttons and the check
            // boxes each appear only once.
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyComputeSamplePurity);
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyAlgorithmForQualification);
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyAlgorithmToUse);
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyRTWindow);
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyUseMinResult);
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyUseAvgResult);
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyUseLargestResult);
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyUsePeakArea);
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyUseSingleAlgorithm);
            this.m_ListOfKeys.Add(PSetSamplePurity.KeyMinimumAcceptedPurity);

            // Every tagged control appears in this list once, including each check box that shares
            // a key.
            this.m_ListOfControls.Add(this.m_chckBoxCompSamplePurity);
            this.m_ListOfControls.Add(this.m_radioBtnMinSelAlgo);
            this.m_ListOfControls.Add(this.m_radioBtnAvgSelAlgo);
            this.m_ListOfControls.Add(this.m_radioBtnLarSelAlgo);
            this.m_ListOfControls.Add(this.m_radioBtnSingleAlgo);
            this.m_ListOfControls.Add(this.m_radioBtnUsePeakArea);
            this.m_ListOfControls.Add(this.m_radioBtnUsePeakHeight);
            this.m_ListOfControls.Add(this.m_textBoxRTWindow);
            this.m_ListOfControls.Add(this.m_txtBoxMinAccPurity);
            this.m_ListOfControls.Add(this.m_comboBoxSingleAlgorithm);
            this.m_ListOfControls.Add(this.m_checkBoxADC);
            this.m_ListOfControls.Add(this.m_checkBoxEICTIC);
            this.m_ListOfControls.Add(this.m_checkBoxTIC);
            this.m_ListOfControls.Add(this.m_checkBoxUVA);
            this.m_ListOfControls.Add(this.m_checkBoxUVB);
            this.m_ListOfControls.Add(this.m_checkBoxUVC);
            this.m_ListOfControls.Add(this.m_checkBoxTWC);

            // The timer is passed to AssignValueToParameter during text validation, and this tick
            // handler stops it at its first tick.
            this.m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);
        }

        //Assigns string from parameterset to the control
        private void FillUILabels()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Label texts come from the DisplayName of each parameter in the current set, so
                // this method needs m_CurrentParamSet to be non-null. PopulateUIControl calls it
                // only under that check.
                this.m_lblMinAccPurity.Text = this.m_CurrentParamSet[PSetSamplePurity.KeyMinimumAcceptedPurity].DisplayName;
                this.m_lblRTAccWindow.Text = this.m_CurrentParamSet[PSetSamplePurity.KeyRTWindow].DisplayName;
                this.m_chckBoxCompSamplePurity.Text = this.m_CurrentParamSet[PSetSamplePurity.KeyComputeSamplePurity].DisplayName;
                // The algorithm check boxes have no parameter of their own, so each one's text is
                // the display string of its flag value, taken from GetEnumString.
                this.m_checkBoxTIC.Text = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UseTIC, true);
                this.m_checkBoxEICTIC.Text = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UseEIC_TIC, true);
                this.m_checkBoxADC.Text = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UseADC, true);
                this.m_checkBoxUVA.Text = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UseUVA, true);
                this.m_checkBoxUVB.Text = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UseUVB, true);
                this.m_checkBoxUVC.Text = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UseUVC, true);
                this.m_checkBoxTWC.Text = BaseUtilities.GetEnumString(SamplePurityAlgorithms.UseTWC, true);
                this.m_radioBtnUsePeakArea.Text = this.m_CurrentParamSet[PSetSamplePurity.KeyUsePeakArea].DisplayName;
                // Peak height has no parameter of its own, because it is simply UsePeakArea being
                // false, so its text comes from resources. CheckForChanges uses the same resource
                // when it names the original choice.
                this.m_radioBtnUsePeakHeight.Text = Properties.Resources.SamplePuirtyUsePeakHeight;
                this.m_radioBtnSingleAlgo.Text = this.m_CurrentParamSet[PSetSamplePurity.KeyUseSingleAlgorithm].DisplayName;
                this.m_radioBtnMinSelAlgo.Text = this.m_CurrentParamSet[PSetSamplePurity.KeyUseMinResult].DisplayName;
                this.m_radioBtnAvgSelAlgo.Text = this.m_CurrentParamSet[PSetSamplePurity.KeyUseAvgResult].DisplayName;
                this.m_radioBtnLarSelAlgo.Text = this.m_CurrentParamSet[PSetSamplePurity.KeyUseLargestResult].DisplayName;
                // Group box captions and the unit label come from resources and overwrite the
                // texts that InitializeComponent applied.
                this.grpBoxSamplePurity.Text = Properties.Resources.SamplePurityGrpBox;
                this.groupBox_AlgorithmToUse.Text = Properties.Resources.SamplePurityGrpBoxAlgoToUse;
                this.groupBox_QualificationSettings.Text = Properties.Resources.SamplePurityGrpBoxQualiSetttings;
                this.groupBox_CalculationSettings.Text = Properties.Resources.SamplePurityGrpBoxCalcSettings;
                this.lblMin.Text = Properties.Resources.min;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Attaches every input handler. Each line has a mirror in DisableEventHandlers. A line
        /// added here without its mirror would stay attached through PopulateUIControl and be
        /// attached a second time when PopulateUIControl re-enables, so that handler would then run
        /// twice per event.
        /// </summary>
        private void EnableEventHandlers()
        {
            // Validating on the two text boxes is where typed text reaches the current set.
            // KeyPress only signals partial data to the host.
            this.m_textBoxRTWindow.Validating += new CancelEventHandler(this.OnTextBoxValidating);
            this.m_txtBoxMinAccPurity.Validating += new CancelEventHandler(this.OnTextBoxValidating);
            this.m_textBoxRTWindow.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            this.m_txtBoxMinAccPurity.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            // SelectedIndexChanged also fires when code sets SelectedItem or SelectedIndex, which
            // is why CheckBoxClick detaches this handler around its own selection changes.
            this.m_comboBoxSingleAlgorithm.SelectedIndexChanged += new EventHandler(this.m_comboBoxSingleAlgorithm_SelectedIndexChanged);
            // The radio buttons and check boxes react to Click rather than to CheckedChanged, so
            // setting Checked from code does not write back into the parameter set.
            this.m_radioBtnUsePeakArea.Click += new EventHandler(this.m_radioBtnUsePeakArea_Click);
            this.m_radioBtnUsePeakHeight.Click += new EventHandler(this.m_radioBtnUsePeakHeight_Click);
            this.m_radioBtnSingleAlgo.Click += new EventHandler(this.m_radioBtnSingleAlgo_Click);
            this.m_radioBtnMinSelAlgo.Click += new EventHandler(this.m_radioBtnMinSelAlgo_Click);
            this.m_radioBtnAvgSelAlgo.Click += new EventHandler(this.m_radioBtnAvgSelAlgo_Click);
            this.m_radioBtnLarSelAlgo.Click += new EventHandler(this.m_radioBtnLarSelAlgo_Click);
            this.m_chckBoxCompSamplePurity.Click += new EventHandler(this.m_chckBoxCompSamplePurity_Click);
            this.m_checkBoxTIC.Click += new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxEICTIC.Click += new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxADC.Click += new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxUVA.Click += new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxUVB.Click += new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxUVC.Click += new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxTWC.Click += new EventHandler(this.m_checkBox_Click);
            // Mouse presses on any of the four group boxes are forwarded to this control's own
            // MouseDown.
            this.grpBoxSamplePurity.MouseDown += new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseDown);
            this.groupBox_AlgorithmToUse.MouseDown += new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseDown);
            this.groupBox_CalculationSettings.MouseDown += new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseDown);
            this.groupBox_QualificationSettings.MouseDown += new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseDown);
        }

        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal by target and
        /// method. Each line therefore detaches the handler that the matching line in
        /// EnableEventHandlers attached, and removing a handler that is not attached does nothing.
        /// </summary>
        private void DisableEventHandlers()
        {
            this.m_textBoxRTWindow.Validating -= new CancelEventHandler(this.OnTextBoxValidating);
            this.m_txtBoxMinAccPurity.Validating -= new CancelEventHandler(this.OnTextBoxValidating);
            this.m_textBoxRTWindow.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            this.m_txtBoxMinAccPurity.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            this.m_comboBoxSingleAlgorithm.SelectedIndexChanged -= new EventHandler(this.m_comboBoxSingleAlgorithm_SelectedIndexChanged);
            this.m_radioBtnUsePeakArea.Click -= new EventHandler(this.m_radioBtnUsePeakArea_Click);
            this.m_radioBtnUsePeakHeight.Click -= new EventHandler(this.m_radioBtnUsePeakHeight_Click);
            this.m_radioBtnSingleAlgo.Click -= new EventHandler(this.m_radioBtnSingleAlgo_Click);
            this.m_radioBtnMinSelAlgo.Click -= new EventHandler(this.m_radioBtnMinSelAlgo_Click);
            this.m_radioBtnAvgSelAlgo.Click -= new EventHandler(this.m_radioBtnAvgSelAlgo_Click);
            this.m_radioBtnLarSelAlgo.Click -= new EventHandler(this.m_radioBtnLarSelAlgo_Click);
            this.m_chckBoxCompSamplePurity.Click -= new EventHandler(this.m_chckBoxCompSamplePurity_Click);
            this.m_checkBoxTIC.Click -= new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxEICTIC.Click -= new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxADC.Click -= new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxUVA.Click -= new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxUVB.Click -= new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxUVC.Click -= new EventHandler(this.m_checkBox_Click);
            this.m_checkBoxTWC.Click -= new EventHandler(this.m_checkBox_Click);
            this.grpBoxSamplePurity.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseDown);
            this.groupBox_AlgorithmToUse.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseDown);
            this.groupBox_CalculationSettings.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseDown);
            this.groupBox_QualificationSettings.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseDown);
        }

        /// <summary>
        /// Copies the current set into the controls. Handlers are detached for the whole copy, so
        /// that programmatic changes such as setting the combo box's SelectedItem do not run the
        /// handlers that write back into the set and re-run the change check. With a null current
        /// set nothing is copied; only the detach and the re-attach happen.
        /// </summary>
        private void PopulateUIControl()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.DisableEventHandlers();

                //Current and Original parameter sets should not be empty

                if (this.m_CurrentParamSet != null)
                {
                    this.FillUILabels();
                    // Each check box is ticked when its bit is set in AlgorithmToUse;
                    // updateCheckBox has a worked case.
                    this.updateCheckBox(SamplePurityAlgorithms.UseTIC, this.m_checkBoxTIC);
                    this.updateCheckBox(SamplePurityAlgorithms.UseEIC_TIC, this.m_checkBoxEICTIC);
                    this.updateCheckBox(SamplePurityAlgorithms.UseADC, this.m_checkBoxADC);
                    this.updateCheckBox(SamplePurityAlgorithms.UseUVA, this.m_checkBoxUVA);
                    this.updateCheckBox(SamplePurityAlgorithms.UseUVB, this.m_checkBoxUVB);
                    this.updateCheckBox(SamplePurityAlgorithms.UseUVC, this.m_checkBoxUVC);
                    this.updateCheckBox(SamplePurityAlgorithms.UseTWC, this.m_checkBoxTWC);

                    // One boolean picks between the two peak radio buttons. Checking one unchecks
                    // the other, because both sit in the same group box.
                    if (this.m_CurrentParamSet.UsePeakArea)
                    {
                        this.m_radioBtnUsePeakArea.Checked = true;
                    }
                    else
                    {
                        this.m_radioBtnUsePeakHeight.Checked = true;
                    }

                    // The text box shows the parameter's own ValueString, read through
                    // IDoubleParameter here and through ILongParameter for the minimum purity
                    // below.
                    this.m_textBoxRTWindow.Text = (this.m_CurrentParamSet[PSetSamplePurity.KeyRTWindow] as IDoubleParameter).ValueString;

                    // The first true flag, tried in the order single, minimum, average, largest,
                    // decides which radio button is checked. Only the single branch enables the
                    // combo box. If no flag is true, none of the four radio buttons is set by this
                    // code.
                    if (this.m_CurrentParamSet.UseSingleAlgorithm)
                    {
                        this.m_radioBtnSingleAlgo.Checked = true;
                        m_comboBoxSingleAlgorithm.Enabled = true;
                    }
                    else if (this.m_CurrentParamSet.UseMinResults)
                    {
                        this.m_radioBtnMinSelAlgo.Checked = true;
                    }
                    else if (this.m_CurrentParamSet.UseAvgResults)
                    {
                        this.m_radioBtnAvgSelAlgo.Checked = true;
                    }
                    else if (this.m_CurrentParamSet.UseLargestResult)
                    {
                        this.m_radioBtnLarSelAlgo.Checked = true;
                    }

                    this.m_txtBoxMinAccPurity.Text = (this.m_CurrentParamSet[PSetSamplePurity.KeyMinimumAcceptedPurity] as ILongParameter).ValueString;

                    // Whatever branch ran above, the combo box stays usable only while the
                    // single-algorithm radio button is checked. Otherwise it is disabled and its
                    // icons are cleared.
                    if (this.m_radioBtnSingleAlgo.Checked == false)
                    {
                        this.m_comboBoxSingleAlgorithm.Enabled = false;
                        ClearIcons(this.m_comboBoxSingleAlgorithm);
                    }
                    // The combo items are rebuilt before a selection is made, so the selected text
                    // is looked up among the current choices.
                    this.FillQalificationComboBox(this.m_CurrentParamSet);
                    // None is never listed in the combo box, so no selection is attempted for it.
                    if (this.m_CurrentParamSet.AlgorithmForQualification != SamplePurityAlgorithms.None)
                    {
                        this.m_comboBoxSingleAlgorithm.SelectedItem = BaseUtilities.GetEnumString(this.m_CurrentParamSet.AlgorithmForQualification, true);
                    }
                    // The three sub-groups and their labels follow the compute flag. The same
                    // enable and disable pattern appears in m_chckBoxCompSamplePurity_Click, and
                    // its disabling half appears again in CheckForChanges, so these places need to
                    // be kept in step.
                    if (this.m_CurrentParamSet.ComputeSamplePurity)
                    {
                        this.m_chckBoxCompSamplePurity.Checked = true;
                        this.groupBox_AlgorithmToUse.Enabled = true;
                        this.groupBox_CalculationSettings.Enabled = true;
                        this.groupBox_QualificationSettings.Enabled = true;
                        this.m_lblMinAccPurity.Enabled = true;
                        this.m_lblRTAccWindow.Enabled = true;
                        this.lblMin.Enabled = true;
                        this.lblPerc.Enabled = true;
                    }
                    else
                    {
                        this.m_chckBoxCompSamplePurity.Checked = false; ;
                        this.groupBox_AlgorithmToUse.Enabled = false;
                        this.groupBox_CalculationSettings.Enabled = false;
                        this.groupBox_QualificationSettings.Enabled = false;
                        this.m_lblMinAccPurity.Enabled = false;
                        this.m_lblRTAccWindow.Enabled = false;
                        this.lblMin.Enabled = false;
                        this.lblPerc.Enabled = false;
                    }
                }
                // Re-attaches the handlers after the copy, matching the detach at the start.
                this.EnableEventHandlers();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Rebuilds the combo items from the ValueChoices of the qualification parameter, leaving
        /// out None and keeping ValueChoices order; UpdateAlgorithmForQualification relies on that
        /// order. For example, ValueChoices holding None and two algorithms gives the combo two
        /// items, at index 0 and 1. When the parameter does not restrict its value to choices, the
        /// existing items are kept. The combo box is then enabled only in single-algorithm mode.
        /// </summary>
        private void FillQalificationComboBox(PSetSamplePurity paramSet)
        {
            EnumParameter<SamplePurityAlgorithms> selectedAlgoForQualication = paramSet[PSetSamplePurity.KeyAlgorithmForQualification] as EnumParameter<SamplePurityAlgorithms>;
            if (selectedAlgoForQualication.RestrictValueToChoices)
            {
                SamplePurityAlgorithms[] SupportedAlgorithmToShow = selectedAlgoForQualication.ValueChoices;
                // Clearing the items also drops the current selection, so callers select again
                // after this runs.
                m_comboBoxSingleAlgorithm.Items.Clear();
                for (int i = 0; i < SupportedAlgorithmToShow.Length; i++)
                {
                    if (SupportedAlgorithmToShow[i] != SamplePurityAlgorithms.None)
                    {
                        m_comboBoxSingleAlgorithm.Items.Add(BaseUtilities.GetEnumString(SupportedAlgorithmToShow[i], true));
                    }
                }
            }
            // The enable state is decided from the bound current set, the same source
            // PopulateUIControl uses.
            if (this.m_CurrentParamSet.UseSingleAlgorithm == true)
            {
                this.m_comboBoxSingleAlgorithm.Enabled = true;
            }
            else
            {
                m_comboBoxSingleAlgorithm.Enabled = false;
                ClearIcons(m_comboBoxSingleAlgorithm);
            }
        }

        /// <summary>
        /// When the current set fails validation, three controls are passed one at a time to
        /// ProcessInvalidParameter, which receives m_ErrorInfo by reference. When the set passes,
        /// the whole key and control lists go to SetErrorAndWarningProviderForControls instead.
        /// </summary>
        private void ValidateParameterSet()
        {
            {
                //Validate the current parameter set.
                if (!this.m_CurrentParamSet.Validate())
                {
                    UIControlUtilities.ProcessInvalidParameter(this.m_CurrentParamSet, this.m_textBoxRTWindow, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(this.m_CurrentParamSet, this.m_txtBoxMinAccPurity, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                    UIControlUtilities.ProcessInvalidParameter(this.m_CurrentParamSet, this.m_chckBoxCompSamplePurity, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                }
                else
                {
                    UIControlUtilities.SetErrorAndWarningProviderForControls(this.m_ListOfKeys, this.m_ListOfControls, this.m_ErrorProvider, this.m_WarningProvider);
                }
            }
        }

        /// <summary>
        /// Clears the error icons and tooltips of the two text boxes and empties m_ErrorInfo, so
        /// ErrorMessage returns an empty string afterwards.
        /// </summary>
        private void ResetErrorState()
        {
            this.m_ErrorProvider.SetError(this.m_textBoxRTWindow, String.Empty);
            this.m_ErrorProvider.SetError(this.m_txtBoxMinAccPurity, String.Empty);
            this.m_ErrorInfo = String.Empty;
            UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_txtBoxMinAccPurity, String.Empty);
            UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_textBoxRTWindow, String.Empty);
        }

        /// <summary>
        /// Compares each setting of the current set with the original set. A differing control is
        /// marked through m_ChangeProvider and given a tooltip whose text names the original value.
        /// Icons are cleared before each comparison, so a control that has returned to its original
        /// value loses its marker. When the current set does not compute purity, only the compute
        /// check box is compared, and every other control is cleared.
        /// </summary>
        private void CheckForChanges()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                string strChanged = String.Empty;
                // The text describes the original state of the compute flag, because the change
                // tooltip shows what the value was before editing.
                if (this.m_OriginalParamSet.ComputeSamplePurity == true)
                    strChanged = Properties.Resources.Radio_Checked;
                else
                    strChanged = Properties.Resources.Radio_Unchecked;

                //this if-else is required to logically sequence the parameter order so as to reset the Original-Current arrow icon 
                //and the difference tooltip text appropriately.
                //Do this for all the point changes.
                ClearIcons(this.m_chckBoxCompSamplePurity);
                // Equal booleans clear the marker. Different ones show the original state; for
                // example, when the original set had purity off and the user ticked the box, the
                // marker carries the unchecked text.
                if (m_CurrentParamSet.ComputeSamplePurity.Equals(m_OriginalParamSet.ComputeSamplePurity))
                {
                    this.m_ChangeProvider.SetError(this.m_chckBoxCompSamplePurity, string.Empty);
                    UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_chckBoxCompSamplePurity, string.Empty);
                }
                else
                {
                    this.m_ChangeProvider.SetError(this.m_chckBoxCompSamplePurity, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged, strChanged));
                    UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_chckBoxCompSamplePurity, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged, strChanged));
                }

                // Detail comparisons run only while purity is computed. Otherwise the else branch
                // below removes all detail markers, because those controls are disabled.
                if (this.m_CurrentParamSet.ComputeSamplePurity == true)
                {
                    //AlgoritmToUser
                    this.CheckForChangesInEnum(SamplePurityAlgorithms.UseTIC, this.m_checkBoxTIC);
                    this.CheckForChangesInEnum(SamplePurityAlgorithms.UseEIC_TIC, this.m_checkBoxEICTIC);
                    this.CheckForChangesInEnum(SamplePurityAlgorithms.UseADC, this.m_checkBoxADC);
                    this.CheckForChangesInEnum(SamplePurityAlgorithms.UseUVA, this.m_checkBoxUVA);
                    this.CheckForChangesInEnum(SamplePurityAlgorithms.UseUVB, this.m_checkBoxUVB);
                    this.CheckForChangesInEnum(SamplePurityAlgorithms.UseUVC, this.m_checkBoxUVC);
                    this.CheckForChangesInEnum(SamplePurityAlgorithms.UseTWC, this.m_checkBoxTWC);

                    //Calculation Settings
                    string strRadioBtnUsePeakStr = string.Empty;
                    // The tooltip names the original choice: the peak-area parameter's
                    // DisplayName, or the same peak-height resource text that FillUILabels shows.
                    if (this.m_OriginalParamSet.UsePeakArea == true)
                        strRadioBtnUsePeakStr = this.m_CurrentParamSet[PSetSamplePurity.KeyUsePeakArea].DisplayName;
                    else
                        strRadioBtnUsePeakStr = Properties.Resources.SamplePuirtyUsePeakHeight;

                    // Both peak radio buttons are cleared, and only the checked one is passed to
                    // CheckForChangedParamAndSetIcon, so at most one of them carries a marker.
                    ClearIcons(this.m_radioBtnUsePeakArea);
                    ClearIcons(this.m_radioBtnUsePeakHeight);
                    if (m_radioBtnUsePeakArea.Checked == true)
                        UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentParamSet, this.m_OriginalParamSet, this.m_radioBtnUsePeakArea, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, strRadioBtnUsePeakStr, this.m_ToolTip);
                    else
                        UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentParamSet, this.m_OriginalParamSet, this.m_radioBtnUsePeakHeight, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, strRadioBtnUsePeakStr, this.m_ToolTip);

                    //Qualification Settings
                    //radioBtnSingleAlgo, radioBtnMinAlgo, radioBtnAvgAlgo, radioBtnLargAlgo
                    string strRadioBtnIntensityToUseAlgorithm = string.Empty;
                    // Picks the caption of the radio button chosen in the original set, trying the
                    // four flags in the same order PopulateUIControl uses. If none of the flags is
                    // true, the text stays empty.
                    if (this.m_OriginalParamSet.UseSingleAlgorithm == true)
                        strRadioBtnIntensityToUseAlgorithm = (this.m_CurrentParamSet[PSetSamplePurity.KeyUseSingleAlgorithm]).DisplayName;
                    else if (this.m_OriginalParamSet.UseMinResults == true)
                        strRadioBtnIntensityToUseAlgorithm = (this.m_CurrentParamSet[PSetSamplePurity.KeyUseMinResult]).DisplayName;
                    else if (this.m_OriginalParamSet.UseAvgResults == true)
                        strRadioBtnIntensityToUseAlgorithm = (this.m_CurrentParamSet[PSetSamplePurity.KeyUseAvgResult]).DisplayName;
                    else if (this.m_OriginalParamSet.UseLargestResult == true)
                        strRadioBtnIntensityToUseAlgorithm = (this.m_CurrentParamSet[PSetSamplePurity.KeyUseLargestResult]).DisplayName;
                    // All four qualification radio buttons are cleared, and only the checked one
                    // is compared below, so a marker sits on at most one of them.
                    ClearIcons(this.m_radioBtnSingleAlgo);
                    ClearIcons(this.m_radioBtnMinSelAlgo);
                    ClearIcons(this.m_radioBtnAvgSelAlgo);
                    ClearIcons(this.m_radioBtnLarSelAlgo);

                    if (m_radioBtnSingleAlgo.Checked == true)
                        UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentParamSet, this.m_OriginalParamSet, this.m_radioBtnSingleAlgo, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, strRadioBtnIntensityToUseAlgorithm, this.m_ToolTip);
                    else if (m_radioBtnMinSelAlgo.Checked == true)
                        UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentParamSet, this.m_OriginalParamSet, this.m_radioBtnMinSelAlgo, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, strRadioBtnIntensityToUseAlgorithm, this.m_ToolTip);
                    else if (m_radioBtnAvgSelAlgo.Checked == true)
                        UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentParamSet, this.m_OriginalParamSet, this.m_radioBtnAvgSelAlgo, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, strRadioBtnIntensityToUseAlgorithm, this.m_ToolTip);
                    else if (m_radioBtnLarSelAlgo.Checked == true)
                        UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentParamSet, this.m_OriginalParamSet, this.m_radioBtnLarSelAlgo, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, strRadioBtnIntensityToUseAlgorithm, this.m_ToolTip);

                    ClearIcons(this.m_textBoxRTWindow);
                    // RTWindow values are compared with Equals. A difference shows the original
                    // value's ExtendedValueString, which is found through the key stored in the
                    // text box's Tag.
                    if (m_CurrentParamSet.RTWindow.Equals(m_OriginalParamSet.RTWindow))
                    {
                        this.m_ChangeProvider.SetError(this.m_textBoxRTWindow, string.Empty);
                        UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_textBoxRTWindow, string.Empty);
                    }
                    else
                    {
                        this.m_ChangeProvider.SetError(this.m_textBoxRTWindow, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged, this.m_OriginalParamSet[this.m_textBoxRTWindow.Tag.ToString()].ExtendedValueString));
                        UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_textBoxRTWindow, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged, this.m_OriginalParamSet[this.m_textBoxRTWindow.Tag.ToString()].ExtendedValueString));
                    }

                    // Same comparison for the minimum accepted purity, again naming the original
                    // value through the key in the text box's Tag.
                    if (m_CurrentParamSet.MinimumAcceaptedPurity.Equals(m_OriginalParamSet.MinimumAcceaptedPurity))
                    {
                        this.m_ChangeProvider.SetError(this.m_txtBoxMinAccPurity, string.Empty);
                        UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_txtBoxMinAccPurity, string.Empty);
                    }
                    else
                    {
                        this.m_ChangeProvider.SetError(this.m_txtBoxMinAccPurity, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged, this.m_OriginalParamSet[this.m_txtBoxMinAccPurity.Tag.ToString()].ExtendedValueString));
                        UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_txtBoxMinAccPurity, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged, this.m_OriginalParamSet[this.m_txtBoxMinAccPurity.Tag.ToString()].ExtendedValueString));
                    }
                    // The qualification algorithm is compared only while the combo box is enabled,
                    // which is single-algorithm mode. Otherwise any marker on the combo box is
                    // cleared.
                    if (this.m_comboBoxSingleAlgorithm.Enabled == true)
                    {
                        if (m_CurrentParamSet.AlgorithmForQualification.Equals(m_OriginalParamSet.AlgorithmForQualification))
                        {
                            this.m_ChangeProvider.SetError(this.m_comboBoxSingleAlgorithm, string.Empty);
                            UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_comboBoxSingleAlgorithm, string.Empty);
                        }
                        else
                        {
                            // The original value is read through the key in the combo box's Tag.
                            // If that parameter is not an EnumParameter of SamplePurityAlgorithms,
                            // no marker is set.
                            EnumParameter<SamplePurityAlgorithms> paramEnum = (m_OriginalParamSet[this.m_comboBoxSingleAlgorithm.Tag.ToString()] as EnumParameter<SamplePurityAlgorithms>);
                            if (paramEnum != null)
                            {
                                // The marker names the original algorithm by the same display
                                // string the combo items use.
                                this.m_ChangeProvider.SetError(this.m_comboBoxSingleAlgorithm, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged, BaseUtilities.GetEnumString(paramEnum.Value, true).ToString()));
                                UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_comboBoxSingleAlgorithm, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.AsrExportOptionsUIParamControl_ValueChanged, BaseUtilities.GetEnumString(paramEnum.Value, true).ToString()));
                            }
                        }
                    }
                    else
                    {
                        ClearIcons(this.m_comboBoxSingleAlgorithm);
                    }
                }
                else
                {
                    // With purity off, all detail markers are removed, and the three sub-groups
                    // and their labels are disabled, matching the state that PopulateUIControl and
                    // the compute check box handler set.
                    ClearIcons(this.m_checkBoxTIC);
                    ClearIcons(this.m_checkBoxEICTIC);
                    ClearIcons(this.m_checkBoxADC);
                    ClearIcons(this.m_checkBoxUVA);
                    ClearIcons(this.m_checkBoxUVB);
                    ClearIcons(this.m_checkBoxUVC);
                    ClearIcons(this.m_checkBoxTWC);
                    ClearIcons(this.m_radioBtnUsePeakArea);
                    ClearIcons(this.m_radioBtnUsePeakHeight);
                    ClearIcons(this.m_radioBtnSingleAlgo);
                    ClearIcons(this.m_radioBtnMinSelAlgo);
                    ClearIcons(this.m_radioBtnAvgSelAlgo);
                    ClearIcons(this.m_radioBtnLarSelAlgo);
                    ClearIcons(this.m_comboBoxSingleAlgorithm);
                    ClearIcons(this.m_textBoxRTWindow);
                    ClearIcons(this.m_txtBoxMinAccPurity);
                    this.groupBox_AlgorithmToUse.Enabled = false;
                    this.groupBox_CalculationSettings.Enabled = false;
                    this.groupBox_QualificationSettings.Enabled = false;
                    this.m_lblMinAccPurity.Enabled = false;
                    this.m_lblRTAccWindow.Enabled = false;
                    this.lblMin.Enabled = false;
                    this.lblPerc.Enabled = false;
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The change pass comes first. ClearIcons is handed the error and warning providers as
        /// well as the change provider, so running validation second keeps the change pass from
        /// clearing the validation icons.
        /// </summary>
        private void CheckForChangesAndThenValidate()
        {
            this.CheckForChanges();
            this.ValidateParameterSet();
        }

        /// <summary>
        /// Returns the checked or unchecked resource text for one flag. For example, with
        /// AlgorithmToUse holding UseTIC and UseADC, the value AND UseADC equals UseADC, so the
        /// checked text comes back. For UseUVA the AND gives zero, so the unchecked text comes
        /// back.
        /// </summary>
        private string SetParameterStr(PSetSamplePurity pSet, SamplePurityAlgorithms val)
        {
            if ((pSet.AlgorithmToUse & val) == val)
                return Properties.Resources.Radio_Checked;
            else
                return Properties.Resources.Radio_Unchecked;
        }

        /// <summary>
        /// Check for changes for this set of enum values.
        /// </summary>
        private void CheckForChangesInEnum(SamplePurityAlgorithms val, CheckBox valControl)
        {
            // The two sets are compared through these texts. When they differ, the marker and
            // tooltip show the original set's text.
            string strChangeOriginal = SetParameterStr(this.m_OriginalParamSet, val);
            string strChangeToCompare = SetParameterStr(this.m_CurrentParamSet, val);
            if (strChangeToCompare.Equals(strChangeOriginal))
            {
                this.m_ChangeProvider.SetError(valControl, string.Empty);
                UIControlUtilities.SetToolTip(this.m_ToolTip, valControl, string.Empty);
            }
            else
            {
                this.m_ChangeProvider.SetError(valControl, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, strChangeOriginal));
                UIControlUtilities.SetToolTip(this.m_ToolTip, valControl, String.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, strChangeOriginal));
            }
        }

        /// <summary>
        /// Clear the error state and reset the user interface.
        /// </summary>
        private void ClearAndResetUI()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                ResetErrorState();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Ticks the box when every bit of valEnum is set in the current AlgorithmToUse. For a
        /// single-bit flag this is the same as testing that one bit, as in the UseTIC and UseADC
        /// case traced at SetParameterStr.
        /// </summary>
        private void updateCheckBox(SamplePurityAlgorithms valEnum, CheckBox chBox)
        {
            if ((m_CurrentParamSet.AlgorithmToUse & valEnum) == valEnum)
                chBox.Checked = true;
            else
                chBox.Checked = false;
        }

        /// <summary>
        /// Writes the combo selection into AlgorithmForQualification. A SelectedIndex of -1,
        /// meaning nothing is selected, leaves the set unchanged and skips the change check.
        /// CheckBoxClick passes false for checkForChanges because it runs the check itself once at
        /// the end.
        /// </summary>
        private void UpdateAlgorithmForQualification(bool checkForChanges)
        {
            if (this.m_CurrentParamSet != null)
            {
                int ind = m_comboBoxSingleAlgorithm.SelectedIndex;
                if (ind != -1)
                {
                    EnumParameter<SamplePurityAlgorithms> selectedAlgoForQualication = (m_CurrentParamSet[PSetSamplePurity.KeyAlgorithmForQualification] as EnumParameter<SamplePurityAlgorithms>);
                    if (selectedAlgoForQualication.RestrictValueToChoices)
                    {
                        SamplePurityAlgorithms[] SupportedAlgorithmToShow = selectedAlgoForQualication.ValueChoices;

                        // The combo index is used as an index into ValueChoices with None left out,
                        // so this mapping relies on the combo being filled in ValueChoices order. When the
                        // parameter does not restrict to choices, nothing is written here, but the
                        // change check still runs.
                        List<SamplePurityAlgorithms> shownAlgorithms = new List<SamplePurityAlgorithms>(SupportedAlgorithmToShow);
                        shownAlgorithms.RemoveAll(delegate(SamplePurityAlgorithms algo) { return algo == SamplePurityAlgorithms.None; });
                        // For example, if ValueChoices holds None followed by two algorithms,
                        // shownAlgorithms holds only those two, and combo index 1 selects the
                        // second of them.
                        this.m_CurrentParamSet.AlgorithmForQualification = shownAlgorithms[ind];
                    }
                    // The change check runs whenever an index was selected, even when nothing was
                    // written above.
                    if (checkForChanges)
                        CheckForChangesAndThenValidate();
                }
            }
        }

        private bool IsValidParameter(Control paramControl, IParameterSet paramSet, ErrorProvider errProvider, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (!paramSet[paramControl.Tag.ToString()].IsValid)
            {
                errorMessage = paramSet[paramControl.Tag.ToString()].ValidationMessage;
                errProvider.SetError(paramControl, errorMessage);
                UIControlUtilities.SetToolTip(this.m_ToolTip, paramControl, errorMessage);
                return false;
            }
            errProvider.SetError(paramControl, String.Empty);
            UIControlUtilities.SetToolTip(this.m_ToolTip, paramControl, string.Empty);
            return true;
        }

        /// <summary>
        /// Shorthand that clears all three providers and the tooltip for one control through
        /// UIControlUtilities.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
        }

        #endregion

        #region Event Handler Functions

        private void m_chckBoxCompSamplePurity_Click(object sender, EventArgs e)
        {
            if (this.m_CurrentParamSet != null)
            {
                // Checked already holds the new state when Click is raised, so it is copied
                // straight into ComputeSamplePurity. The sub-groups are enabled or disabled along
                // with it, before the change check runs.
                if (this.m_chckBoxCompSamplePurity.Checked == true)
                {
                    this.m_CurrentParamSet.ComputeSamplePurity = true;
                    this.groupBox_AlgorithmToUse.Enabled = true;
                    this.groupBox_CalculationSettings.Enabled = true;
                    this.groupBox_QualificationSettings.Enabled = true;
                    this.m_lblMinAccPurity.Enabled = true;
                    this.m_lblRTAccWindow.Enabled = true;
                    this.lblMin.Enabled = true;
                    this.lblPerc.Enabled = true;
                }
                else
                {
                    this.m_CurrentParamSet.ComputeSamplePurity = false;
                    this.groupBox_AlgorithmToUse.Enabled = false;
                    this.groupBox_CalculationSettings.Enabled = false;
                    this.groupBox_QualificationSettings.Enabled = false;
                    this.m_lblMinAccPurity.Enabled = false;
                    this.m_lblRTAccWindow.Enabled = false;
                    this.lblMin.Enabled = false;
                    this.lblPerc.Enabled = false;
                }
                // The change check then either recomputes the detail markers or, with purity off,
                // removes them.
                this.CheckForChangesAndThenValidate();
            }
        }

        /// <summary>
        /// Shared handler for the seven algorithm check boxes. The sender is matched by the Name
        /// set in InitializeComponent to find its flag.
        /// </summary>
        private void m_checkBox_Click(object sender, EventArgs e)
        {
            CheckBox chBox = sender as CheckBox;
            // Renaming one of these controls without updating its case makes a click on it throw.
            switch (chBox.Name)
            {
                case "m_checkBoxTIC":
                    this.CheckBoxClick(this.m_checkBoxTIC, SamplePurityAlgorithms.UseTIC);
                    break;
                case "m_checkBoxEICTIC":
                    this.CheckBoxClick(this.m_checkBoxEICTIC, SamplePurityAlgorithms.UseEIC_TIC);
                    break;
                case "m_checkBoxADC":
                    this.CheckBoxClick(this.m_checkBoxADC, SamplePurityAlgorithms.UseADC);
                    break;
                case "m_checkBoxUVA":
                    this.CheckBoxClick(this.m_checkBoxUVA, SamplePurityAlgorithms.UseUVA);
                    break;
                case "m_checkBoxUVB":
                    this.CheckBoxClick(this.m_checkBoxUVB, SamplePurityAlgorithms.UseUVB);
                    break;
                case "m_checkBoxUVC":
                    this.CheckBoxClick(this.m_checkBoxUVC, SamplePurityAlgorithms.UseUVC);
                    break;
                case "m_checkBoxTWC":
                    this.CheckBoxClick(this.m_checkBoxTWC, SamplePurityAlgorithms.UseTWC);
                    break;
                default:
                    // Any sender that is not one of the seven check boxes is rejected with an
                    // ArgumentException.
                    throw new ArgumentException("Not a valid Sample Purity Algorithm check box");
            }
        }

        /// <summary>
        /// Sets or clears one flag bit, then refreshes the qualification combo box, because its
        /// items are read again from ValueChoices. For example, with UseTIC and UseADC set,
        /// unticking the ADC box ANDs the value with the complement of UseADC, which leaves only
        /// UseTIC.
        /// </summary>
        private void CheckBoxClick(CheckBox chBox, SamplePurityAlgorithms valEnum)
        {
            if (this.m_CurrentParamSet != null)
            {
                if (chBox.Checked == true)
                    m_CurrentParamSet.AlgorithmToUse |= valEnum;
                else
                    m_CurrentParamSet.AlgorithmToUse &= ~valEnum;

                // The combo is rebuilt before re-selecting, since rebuilding a restricted list
                // clears Items and with them the selection.
                this.FillQalificationComboBox(this.m_CurrentParamSet);
                string selectedItem = BaseUtilities.GetEnumString(this.m_CurrentParamSet.AlgorithmForQualification, true);
                // The previous qualification algorithm is kept when it is still listed. Otherwise
                // the first item is chosen. With an empty list nothing is selected, and the stored
                // value is left alone.
                if (this.m_comboBoxSingleAlgorithm.Items.Contains(selectedItem))
                {
                    // SelectedIndexChanged is detached while the selection is set from code. As a
                    // result, UpdateAlgorithmForQualification runs once here with checkForChanges
                    // false, and not a second time through the handler with a full change check.
                    m_comboBoxSingleAlgorithm.SelectedIndexChanged -= new EventHandler(this.m_comboBoxSingleAlgorithm_SelectedIndexChanged);
                    m_comboBoxSingleAlgorithm.SelectedItem = selectedItem;
                    UpdateAlgorithmForQualification(false);
                    m_comboBoxSingleAlgorithm.SelectedIndexChanged += new EventHandler(this.m_comboBoxSingleAlgorithm_SelectedIndexChanged);
                }
                else if (this.m_comboBoxSingleAlgorithm.Items.Count > 0)
                {
                    // Falls back to index 0, which maps to the first non-None entry of
                    // ValueChoices.
                    m_comboBoxSingleAlgorithm.SelectedIndexChanged -= new EventHandler(this.m_comboBoxSingleAlgorithm_SelectedIndexChanged);
                    m_comboBoxSingleAlgorithm.SelectedIndex = 0;
                    UpdateAlgorithmForQualification(false);
                    m_comboBoxSingleAlgorithm.SelectedIndexChanged += new EventHandler(this.m_comboBoxSingleAlgorithm_SelectedIndexChanged);
                }
                // One change check and validation covers the whole click, after both the flags and
                // the qualification algorithm are updated.
                this.CheckForChangesAndThenValidate();
            }
        }

        private void groupBox_MouseDown(object sender, MouseEventArgs e)
        {
            // base.OnMouseDown raises this control's MouseDown event, so listeners on the whole
            // panel also see presses on a group box. The event arguments keep the coordinates the
            // group box reported.
            base.OnMouseDown(e);
        }

        private void m_radioBtnLarSelAlgo_Click(object sender, EventArgs e)
        {
            // Each qualification radio handler sets its own flag and clears the other three, so
            // after any click exactly one of the four is true.
            if (this.m_CurrentParamSet != null)
            {
                this.m_CurrentParamSet.UseLargestResult = true;
                this.m_CurrentParamSet.UseAvgResults = false;
                this.m_CurrentParamSet.UseSingleAlgorithm = false;
                this.m_CurrentParamSet.UseMinResults = false;
                // The combo box applies only in single-algorithm mode, so it is disabled here.
                this.m_comboBoxSingleAlgorithm.Enabled = false;
                this.CheckForChangesAndThenValidate();
                // Clearing runs after the change check and validation, so any icon that pass put
                // on the now-disabled combo box is removed.
                this.ClearIcons(m_comboBoxSingleAlgorithm);
            }
        }
        private void m_radioBtnMinSelAlgo_Click(object sender, EventArgs e)
        {
            // Same pattern as the largest-result handler, applied to the minimum result.
            if (this.m_CurrentParamSet != null)
            {
                this.m_CurrentParamSet.UseMinResults = true;
                this.m_CurrentParamSet.UseAvgResults = false;
                this.m_CurrentParamSet.UseSingleAlgorithm = false;
                this.m_CurrentParamSet.UseLargestResult = false;
                this.m_comboBoxSingleAlgorithm.Enabled = false;
                this.CheckForChangesAndThenValidate();
                this.ClearIcons(m_comboBoxSingleAlgorithm);
            }
        }
        private void m_radioBtnAvgSelAlgo_Click(object sender, EventArgs e)
        {
            // Same pattern as the largest-result handler, applied to the average result.
            if (this.m_CurrentParamSet != null)
            {
                this.m_CurrentParamSet.UseAvgResults = true;
                this.m_CurrentParamSet.UseSingleAlgorithm = false;
                this.m_CurrentParamSet.UseLargestResult = false;
                this.m_CurrentParamSet.UseMinResults = false;
                this.m_comboBoxSingleAlgorithm.Enabled = false;
                this.CheckForChangesAndThenValidate();
                this.ClearIcons(m_comboBoxSingleAlgorithm);
            }
        }
        private void m_radioBtnSingleAlgo_Click(object sender, EventArgs e)
        {
            // The combo box is enabled and its icons are kept, because the change check now
            // compares the qualification algorithm.
            if (this.m_CurrentParamSet != null)
            {
                this.m_CurrentParamSet.UseSingleAlgorithm = true;
                this.m_CurrentParamSet.UseLargestResult = false;
                this.m_CurrentParamSet.UseAvgResults = false;
                this.m_CurrentParamSet.UseMinResults = false;
                this.m_comboBoxSingleAlgorithm.Enabled = true;
                this.CheckForChangesAndThenValidate();
            }
        }


        private void m_radioBtnUsePeakHeight_Click(object sender, EventArgs e)
        {
            // Both peak radio buttons write the same boolean, so a checked height button means
            // UsePeakArea is false.
            if (this.m_CurrentParamSet != null)
            {
                this.m_CurrentParamSet.UsePeakArea = !this.m_radioBtnUsePeakHeight.Checked;
                this.CheckForChangesAndThenValidate();
            }
        }

        private void m_radioBtnUsePeakArea_Click(object sender, EventArgs e)
        {
            // A checked area button means UsePeakArea is true.
            if (this.m_CurrentParamSet != null)
            {
                this.m_CurrentParamSet.UsePeakArea = this.m_radioBtnUsePeakArea.Checked;
                this.CheckForChangesAndThenValidate();
            }
        }

        private void m_comboBoxSingleAlgorithm_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs a full change check after storing the new selection. CheckBoxClick detaches
            // this handler whenever it sets the selection itself.
            if (this.m_CurrentParamSet != null)
            {
                this.UpdateAlgorithmForQualification(true);
            }
        }

        //Raises the PartialDataChangeEvent event.
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // While a text box shows an error or a warning, each key press clears its icons and
            // raises PartialDataChangeEvent again, so the host learns that the flagged value is
            // being edited.
            Control control = sender as Control;
            if (this.m_ErrorProvider.GetError(control) != String.Empty || this.m_WarningProvider.GetError(control) != String.Empty)
            {
                UIControlUtilities.ClearIcons(control, m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
                // EventHelper is given the event, this control as sender and empty arguments.
                EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else if (!this.m_EventRaised)
            {
                // For a box with no error or warning, the event is raised only for the first such
                // key press over this control's lifetime, because m_EventRaised is then set and
                // nothing in this class clears it.
                EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                this.m_EventRaised = true;
            }
        }

        private void OnTextBoxValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // AssignValueToParameter receives the text box, the current set, the providers and
                // the cancel arguments. Change markers and validation are re-run only when it
                // returns true, so a false result leaves the markers as they were.
                if (UIControlUtilities.AssignValueToParameter
                    (sender, this.m_CurrentParamSet, this.m_WarningProvider, this.m_Timer, this.m_ChangeProvider,
                     this.m_ErrorProvider, this.m_ErrorInfo, e, this.m_ToolTip))
                {
                    this.CheckForChangesAndThenValidate();
                }

            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            //Disable the timer so it stops now.
            m_Timer.Stop();
            // Stop and setting Enabled to false both leave the timer stopped, so it fires once per
            // start.
            m_Timer.Enabled = false;
        }

        #endregion

        #region Dispose

        //Overridden Dispose Function
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose; the base class then
            // handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer fields. The Name values that InitializeComponent gives the seven check boxes
        /// are the strings m_checkBox_Click switches on.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox_AlgorithmToUse;
        private GroupBox groupBox_CalculationSettings;
        private GroupBox groupBox_QualificationSettings;
        private CheckBox m_checkBoxTIC;
        private CheckBox m_checkBoxADC;
        private CheckBox m_checkBoxEICTIC;
        private RadioButton m_radioBtnUsePeakHeight;
        private RadioButton m_radioBtnUsePeakArea;
        private CheckBox m_checkBoxUVC;
        private CheckBox m_checkBoxUVB;
        private CheckBox m_checkBoxUVA;
        private Label m_lblRTAccWindow;
        private TextBox m_textBoxRTWindow;
        private Label m_lblMinAccPurity;
        private Label lblMin;
        private TextBox m_txtBoxMinAccPurity;
        private Label lblPerc;
        private ComboBox m_comboBoxSingleAlgorithm;
        private RadioButton m_radioBtnLarSelAlgo;
        private RadioButton m_radioBtnAvgSelAlgo;
        private RadioButton m_radioBtnSingleAlgo;
        private GroupBox grpBoxSamplePurity;
        private CheckBox m_chckBoxCompSamplePurity;
        private RadioButton m_radioBtnMinSelAlgo;
        private CheckBox m_checkBoxTWC;

        /// <summary>
        /// Builds the layout: creates the controls, nests them in their group boxes, applies sizes
        /// and texts from resources, and sets the Name values. The three providers inherited from
        /// the base class are wrapped in BeginInit and EndInit around the setup. The visible
        /// captions set here are later overwritten by FillUILabels.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SamplePurityUIParamControl));
            this.groupBox_AlgorithmToUse = new GroupBox();
            this.m_checkBoxTWC = new CheckBox();
            this.m_checkBoxUVC = new CheckBox();
            this.m_checkBoxUVB = new CheckBox();
            this.m_checkBoxUVA = new CheckBox();
            this.m_checkBoxADC = new CheckBox();
            this.m_checkBoxEICTIC = new CheckBox();
            this.m_checkBoxTIC = new CheckBox();
            this.m_radioBtnUsePeakHeight = new RadioButton();
            this.m_radioBtnUsePeakArea = new RadioButton();
            this.groupBox_CalculationSettings = new GroupBox();
            this.lblMin = new Label();
            this.m_textBoxRTWindow = new TextBox();
            this.m_lblRTAccWindow = new Label();
            this.groupBox_QualificationSettings = new GroupBox();
            this.m_radioBtnMinSelAlgo = new RadioButton();
            this.m_radioBtnLarSelAlgo = new RadioButton();
            this.m_radioBtnAvgSelAlgo = new RadioButton();
            this.m_radioBtnSingleAlgo = new RadioButton();
            this.m_comboBoxSingleAlgorithm = new ComboBox();
            this.lblPerc = new Label();
            this.m_txtBoxMinAccPurity = new TextBox();
            this.m_lblMinAccPurity = new Label();
            this.grpBoxSamplePurity = new GroupBox();
            this.m_chckBoxCompSamplePurity = new CheckBox();
            ((ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox_AlgorithmToUse.SuspendLayout();
            this.groupBox_CalculationSettings.SuspendLayout();
            this.groupBox_QualificationSettings.SuspendLayout();
            this.grpBoxSamplePurity.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_AlgorithmToUse
            // 
            this.groupBox_AlgorithmToUse.Controls.Add(this.m_checkBoxTWC);
            this.groupBox_AlgorithmToUse.Controls.Add(this.m_checkBoxUVC);
            this.groupBox_AlgorithmToUse.Controls.Add(this.m_checkBoxUVB);
            this.groupBox_AlgorithmToUse.Controls.Add(this.m_checkBoxUVA);
            this.groupBox_AlgorithmToUse.Controls.Add(this.m_checkBoxADC);
            this.groupBox_AlgorithmToUse.Controls.Add(this.m_checkBoxEICTIC);
            this.groupBox_AlgorithmToUse.Controls.Add(this.m_checkBoxTIC);
            resources.ApplyResources(this.groupBox_AlgorithmToUse, "groupBox_AlgorithmToUse");
            this.groupBox_AlgorithmToUse.Name = "groupBox_AlgorithmToUse";
            this.groupBox_AlgorithmToUse.TabStop = false;
            // 
            // m_checkBoxTWC
            // 
            resources.ApplyResources(this.m_checkBoxTWC, "m_checkBoxTWC");
            this.m_checkBoxTWC.Name = "m_checkBoxTWC";
            this.m_checkBoxTWC.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxUVC
            // 
            resources.ApplyResources(this.m_checkBoxUVC, "m_checkBoxUVC");
            this.m_checkBoxUVC.Name = "m_checkBoxUVC";
            this.m_checkBoxUVC.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxUVB
            // 
            resources.ApplyResources(this.m_checkBoxUVB, "m_checkBoxUVB");
            this.m_checkBoxUVB.Name = "m_checkBoxUVB";
            this.m_checkBoxUVB.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxUVA
            // 
            resources.ApplyResources(this.m_checkBoxUVA, "m_checkBoxUVA");
            this.m_checkBoxUVA.Name = "m_checkBoxUVA";
            this.m_checkBoxUVA.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxADC
            // 
            resources.ApplyResources(this.m_checkBoxADC, "m_checkBoxADC");
            this.m_checkBoxADC.Name = "m_checkBoxADC";
            this.m_checkBoxADC.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxEICTIC
            // 
            resources.ApplyResources(this.m_checkBoxEICTIC, "m_checkBoxEICTIC");
            this.m_checkBoxEICTIC.Name = "m_checkBoxEICTIC";
            this.m_checkBoxEICTIC.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxTIC
            // 
            resources.ApplyResources(this.m_checkBoxTIC, "m_checkBoxTIC");
            this.m_checkBoxTIC.Name = "m_checkBoxTIC";
            this.m_checkBoxTIC.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnUsePeakHeight
            // 
            resources.ApplyResources(this.m_radioBtnUsePeakHeight, "m_radioBtnUsePeakHeight");
            this.m_radioBtnUsePeakHeight.Name = "m_radioBtnUsePeakHeight";
            this.m_radioBtnUsePeakHeight.TabStop = true;
            this.m_radioBtnUsePeakHeight.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnUsePeakArea
            // 
            resources.ApplyResources(this.m_radioBtnUsePeakArea, "m_radioBtnUsePeakArea");
            this.m_radioBtnUsePeakArea.Name = "m_radioBtnUsePeakArea";
            this.m_radioBtnUsePeakArea.TabStop = true;
            this.m_radioBtnUsePeakArea.UseVisualStyleBackColor = true;
            // 
            // groupBox_CalculationSettings
            // 
            this.groupBox_CalculationSettings.Controls.Add(this.m_radioBtnUsePeakHeight);
            this.groupBox_CalculationSettings.Controls.Add(this.lblMin);
            this.groupBox_CalculationSettings.Controls.Add(this.m_radioBtnUsePeakArea);
            this.groupBox_CalculationSettings.Controls.Add(this.m_textBoxRTWindow);
            this.groupBox_CalculationSettings.Controls.Add(this.m_lblRTAccWindow);
            resources.ApplyResources(this.groupBox_CalculationSettings, "groupBox_CalculationSettings");
            this.groupBox_CalculationSettings.Name = "groupBox_CalculationSettings";
            this.groupBox_CalculationSettings.TabStop = false;
            // 
            // lblMin
            // 
            resources.ApplyResources(this.lblMin, "lblMin");
            this.lblMin.Name = "lblMin";
            // 
            // m_textBoxRTWindow
            // 
            resources.ApplyResources(this.m_textBoxRTWindow, "m_textBoxRTWindow");
            this.m_textBoxRTWindow.Name = "m_textBoxRTWindow";
            // 
            // m_lblRTAccWindow
            // 
            resources.ApplyResources(this.m_lblRTAccWindow, "m_lblRTAccWindow");
            this.m_lblRTAccWindow.Name = "m_lblRTAccWindow";
            // 
            // groupBox_QualificationSettings
            // 
            this.groupBox_QualificationSettings.Controls.Add(this.m_radioBtnMinSelAlgo);
            this.groupBox_QualificationSettings.Controls.Add(this.m_radioBtnLarSelAlgo);
            this.groupBox_QualificationSettings.Controls.Add(this.m_radioBtnAvgSelAlgo);
            this.groupBox_QualificationSettings.Controls.Add(this.m_radioBtnSingleAlgo);
            this.groupBox_QualificationSettings.Controls.Add(this.m_comboBoxSingleAlgorithm);
            this.groupBox_QualificationSettings.Controls.Add(this.lblPerc);
            this.groupBox_QualificationSettings.Controls.Add(this.m_txtBoxMinAccPurity);
            this.groupBox_QualificationSettings.Controls.Add(this.m_lblMinAccPurity);
            resources.ApplyResources(this.groupBox_QualificationSettings, "groupBox_QualificationSettings");
            this.groupBox_QualificationSettings.Name = "groupBox_QualificationSettings";
            this.groupBox_QualificationSettings.TabStop = false;
            // 
            // m_radioBtnMinSelAlgo
            // 
            resources.ApplyResources(this.m_radioBtnMinSelAlgo, "m_radioBtnMinSelAlgo");
            this.m_radioBtnMinSelAlgo.Name = "m_radioBtnMinSelAlgo";
            this.m_radioBtnMinSelAlgo.TabStop = true;
            this.m_radioBtnMinSelAlgo.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnLarSelAlgo
            // 
            resources.ApplyResources(this.m_radioBtnLarSelAlgo, "m_radioBtnLarSelAlgo");
            this.m_radioBtnLarSelAlgo.Name = "m_radioBtnLarSelAlgo";
            this.m_radioBtnLarSelAlgo.TabStop = true;
            this.m_radioBtnLarSelAlgo.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnAvgSelAlgo
            // 
            resources.ApplyResources(this.m_radioBtnAvgSelAlgo, "m_radioBtnAvgSelAlgo");
            this.m_radioBtnAvgSelAlgo.Name = "m_radioBtnAvgSelAlgo";
            this.m_radioBtnAvgSelAlgo.TabStop = true;
            this.m_radioBtnAvgSelAlgo.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnSingleAlgo
            // 
            resources.ApplyResources(this.m_radioBtnSingleAlgo, "m_radioBtnSingleAlgo");
            this.m_radioBtnSingleAlgo.Name = "m_radioBtnSingleAlgo";
            this.m_radioBtnSingleAlgo.TabStop = true;
            this.m_radioBtnSingleAlgo.UseVisualStyleBackColor = true;
            // 
            // m_comboBoxSingleAlgorithm
            // 
            this.m_comboBoxSingleAlgorithm.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_comboBoxSingleAlgorithm.FormattingEnabled = true;
            resources.ApplyResources(this.m_comboBoxSingleAlgorithm, "m_comboBoxSingleAlgorithm");
            this.m_comboBoxSingleAlgorithm.Name = "m_comboBoxSingleAlgorithm";
            // 
            // lblPerc
            // 
            resources.ApplyResources(this.lblPerc, "lblPerc");
            this.lblPerc.Name = "lblPerc";
            // 
            // m_txtBoxMinAccPurity
            // 
            resources.ApplyResources(this.m_txtBoxMinAccPurity, "m_txtBoxMinAccPurity");
            this.m_txtBoxMinAccPurity.Name = "m_txtBoxMinAccPurity";
            // 
            // m_lblMinAccPurity
            // 
            resources.ApplyResources(this.m_lblMinAccPurity, "m_lblMinAccPurity");
            this.m_lblMinAccPurity.Name = "m_lblMinAccPurity";
            // 
            // grpBoxSamplePurity
            // 
            this.grpBoxSamplePurity.Controls.Add(this.m_chckBoxCompSamplePurity);
            this.grpBoxSamplePurity.Controls.Add(this.groupBox_QualificationSettings);
            this.grpBoxSamplePurity.Controls.Add(this.groupBox_AlgorithmToUse);
            this.grpBoxSamplePurity.Controls.Add(this.groupBox_CalculationSettings);
            resources.ApplyResources(this.grpBoxSamplePurity, "grpBoxSamplePurity");
            this.grpBoxSamplePurity.Name = "grpBoxSamplePurity";
            this.grpBoxSamplePurity.TabStop = false;
            // 
            // m_chckBoxCompSamplePurity
            // 
            resources.ApplyResources(this.m_chckBoxCompSamplePurity, "m_chckBoxCompSamplePurity");
            this.m_chckBoxCompSamplePurity.Name = "m_chckBoxCompSamplePurity";
            this.m_chckBoxCompSamplePurity.UseVisualStyleBackColor = true;
            // 
            // SamplePurityUIParamControl
            // 
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.grpBoxSamplePurity);
            this.Name = "SamplePurityUIParamControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.grpBoxSamplePurity, 0);
            ((ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox_AlgorithmToUse.ResumeLayout(false);
            this.groupBox_AlgorithmToUse.PerformLayout();
            this.groupBox_CalculationSettings.ResumeLayout(false);
            this.groupBox_CalculationSettings.PerformLayout();
            this.groupBox_QualificationSettings.ResumeLayout(false);
            this.groupBox_QualificationSettings.PerformLayout();
            this.grpBoxSamplePurity.ResumeLayout(false);
            this.grpBoxSamplePurity.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
