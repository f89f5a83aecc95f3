/*
 * Edits two peak-height filter settings of a PSetChromDeconvolutionCompound, a minimum percent
 * height and a minimum absolute height, each switched on by its own check box, and keeps change,
 * error and warning icons in step with them. The ParameterSets setter adopts an original and a
 * current set, then PopulateUIControl copies the current set into the controls, and
 * CheckForChangesAndSetIcon and ValidateCurrentParameterSet mark differences from the original and
 * invalid values. User edits flow the other way: validating a text box or clicking a check box
 * writes into the current set and reruns the same two icon passes, while the original set is only
 * read. Default and Reset repeat the populate, icon and validation sequence after
 * SetParameterSetsToDefault or ResetUIControl reports success. The setter must run before any edit
 * handler, because every handler dereferences the current set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// UI display for spectral peak height filters
    /// </summary>
    public partial class SpectralPeakFilterControl : BaseUIParamControl, IParamControl
    {
        #region Methods

        #region Constructors

        /// <summary>
        /// Added New SpectralPeakFilterControl object activating event handlers
        /// </summary>
        public SpectralPeakFilterControl()
        {
            // The designer controls must exist before the next two calls tag them and attach
            // handlers to them.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // This removes the group box MouseDown handler that EnableEventHandlers attached just
            // above, so the group box ends with no MouseDown subscription from this class.
            this.m_grpBoxSpectralPeakFilterControl.MouseDown -= new MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_Timer.Tick += new EventHandler(m_Timer_Tick);
            // There is a single slot, and the ParameterSets setter writes the adopted original and
            // current sets into index 0.
            m_PSets = new PSetReferences[1];
            // These assignments run after InitializeComponent, so they replace whatever text
            // ApplyResources gave the two unit labels.
            label3.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PercentOfLargestPeak;
            label2.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Counts;
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Adds controls to list
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each control's Tag holds the key of the parameter it edits.
            this.m_TextRel.Tag = PSetChromDeconvolutionCompound.KeyMinimumPercentHeight;
            this.m_CheckBoxRel.Tag = PSetChromDeconvolutionCompound.KeyEnableMinimumPercentHeight;
            this.m_CheckBoxAbs.Tag = PSetChromDeconvolutionCompound.KeyEnableMinimumAbsoluteHeight;
            this.m_TextAbs.Tag = PSetChromDeconvolutionCompound.KeyMinimumAbsoluteHeight;

            // m_ListOfKeys and m_ListOfControls are parallel lists: index i of one pairs with
            // index i of the other, in the order relative text, relative check box, absolute check
            // box, absolute text. They are handed to the helper together, so any new control must
            // be added to both at the same position.
            this.m_ListOfKeys.Add(PSetChromDeconvolutionCompound.KeyMinimumPercentHeight);
            this.m_ListOfKeys.Add(PSetChromDeconvolutionCompound.KeyEnableMinimumPercentHeight);
            this.m_ListOfKeys.Add(PSetChromDeconvolutionCompound.KeyEnableMinimumAbsoluteHeight);
            this.m_ListOfKeys.Add(PSetChromDeconvolutionCompound.KeyMinimumAbsoluteHeight);

            this.m_ListOfControls.Add(this.m_TextRel);
            this.m_ListOfControls.Add(m_CheckBoxRel);
            this.m_ListOfControls.Add(m_CheckBoxAbs);
            this.m_ListOfControls.Add(m_TextAbs);
        }

        /// <summary>
        /// Enable Event Handlers for all the controls
        /// </summary>
        private void EnableEventHandlers()
        {
            // Both text boxes share one KeyPress handler and one Validating handler; each check
            // box has its own Click handler because it also toggles its text box.
            m_TextRel.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextRel.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            m_CheckBoxRel.Click += new System.EventHandler(this.m_CheckBoxRel_Click);
            m_CheckBoxAbs.Click += new System.EventHandler(this.m_CheckBoxAbs_Click);
            m_TextAbs.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextAbs.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            this.m_grpBoxSpectralPeakFilterControl.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_Timer.Tick += new EventHandler(this.OnTimerTick);

        }

        /// <summary>
        /// Disable Event Handlers for all the controls
        /// </summary>
        private void DisableEventHandlers()
        {
            // Unsubscribing with a freshly created delegate works because delegate equality
            // compares target and method, so each line removes the matching handler added in
            // EnableEventHandlers.
            m_TextRel.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextRel.Validating -= new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            m_CheckBoxRel.Click -= new System.EventHandler(this.m_CheckBoxRel_Click);
            m_CheckBoxAbs.Click -= new System.EventHandler(this.m_CheckBoxAbs_Click);
            m_TextAbs.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextAbs.Validating -= new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            this.m_grpBoxSpectralPeakFilterControl.MouseDown -= new MouseEventHandler(this.OnMouseDownOnGroupBox);
            this.m_Timer.Tick -= new EventHandler(this.OnTimerTick);

        }

        /// <summary>
        /// Display values in UI
        /// </summary>
        private void PopulateUIControl(PSetChromDeconvolutionCompound paramSetChromDeconvolutionCompound)
        {
            // A null set leaves every control unchanged.
            if (paramSetChromDeconvolutionCompound != null)
            {
                this.m_TextRel.Text = paramSetChromDeconvolutionCompound[PSetChromDeconvolutionCompound.KeyMinimumPercentHeight].ValueString;
                this.m_TextAbs.Text = paramSetChromDeconvolutionCompound[PSetChromDeconvolutionCompound.KeyMinimumAbsoluteHeight].ValueString;
                // Setting Checked from code does not raise Click, so populating does not write the
                // flags back into the set or rerun the icon passes.
                this.m_CheckBoxRel.Checked = paramSetChromDeconvolutionCompound.EnableMinimumPercentHeight;
                this.m_CheckBoxAbs.Checked = paramSetChromDeconvolutionCompound.EnableMinimumAbsoluteHeight;
                // Each text box is editable only while its filter is enabled;
                // CheckForChangesAndSetIcon relies on this Enabled state to decide whether to
                // compare or clear the text box.
                this.m_TextAbs.Enabled = paramSetChromDeconvolutionCompound.EnableMinimumAbsoluteHeight;
                this.m_TextRel.Enabled = paramSetChromDeconvolutionCompound.EnableMinimumPercentHeight;

            }
        }

        /// <summary>
        /// Proper display labels for the controls
        /// </summary>
        private void DisplayLabels()
        {
            // Check box captions and the group box title come from resources, replacing the
            // designer values each time the parameter sets are assigned.
            this.m_CheckBoxAbs.Text = Properties.Resources.AbsoluteHeight;
            this.m_CheckBoxRel.Text = Properties.Resources.RelativeHeight;
            this.m_grpBoxSpectralPeakFilterControl.Text = Properties.Resources.HeightFilters;
        }


        /// <summary>
        /// Validate Current Parameter Set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Requires m_CurrentPSetChromDeconvolutionCompound to be set.
            if (m_CurrentPSetChromDeconvolutionCompound.Validate())
            {
                // On a valid set the helper gets the key list and control list as pairs.
                UIControlUtilities.SetErrorAndWarningProviderForControls(this.m_ListOfKeys,
                    this.m_ListOfControls, this.m_ErrorProvider, this.m_WarningProvider);
            }

            else
            {
                // On an invalid set each of the four controls is processed in turn; m_ErrorInfo is
                // passed by ref so the helper can replace the message that
                // IParamControl.ErrorMessage returns.
                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetChromDeconvolutionCompound,
                    this.m_TextRel,
                    this.m_ErrorProvider, this.m_ChangeProvider,
                    this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetChromDeconvolutionCompound,
                    this.m_CheckBoxRel,
                    this.m_ErrorProvider, this.m_ChangeProvider,
                    this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetChromDeconvolutionCompound,
                    this.m_CheckBoxAbs,
                    this.m_ErrorProvider, this.m_ChangeProvider,
                    this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(
                    m_CurrentPSetChromDeconvolutionCompound,
                    this.m_TextAbs,
                    this.m_ErrorProvider, this.m_ChangeProvider,
                    this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
            }

        }

        /// <summary>
        /// Reset Error State
        /// </summary>
        private void ResetErrorState()
        {
            // Only the error provider is cleared here, for the four listed controls; change and
            // warning icons are left to CheckForChangesAndSetIcon.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), this.m_ErrorProvider);
        }

        /// <summary>
        /// Check for Changes in UI and Set Appropriate Icons
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // origVal is reused by all four blocks, but each block assigns it before passing it
            // on.
            string origVal = string.Empty;

            //Rel
            if (this.m_TextRel.Enabled)
            {
                // A disabled text box is not compared at all; its icons are cleared instead, since
                // its value is not in effect.
                origVal = (m_OriginalPSetChromDeconvolutionCompound[PSetChromDeconvolutionCompound.KeyMinimumPercentHeight] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentPSetChromDeconvolutionCompound,
                    this.m_OriginalPSetChromDeconvolutionCompound,
                    this.m_TextRel, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider,
                    origVal, m_ToolTip);
            }
            else
            {
                ClearIcons(this.m_TextRel);
            }

            // Check boxes are compared by flag only. For example, if the original has the percent
            // filter enabled and the user unchecks it, the flags differ, origVal becomes "Checked"
            // to describe the original state, and the helper marks m_CheckBoxRel.
            if (m_CurrentPSetChromDeconvolutionCompound.EnableMinimumPercentHeight != m_OriginalPSetChromDeconvolutionCompound.EnableMinimumPercentHeight)
            {
                if (m_OriginalPSetChromDeconvolutionCompound.EnableMinimumPercentHeight)
                    origVal = "Checked";
                else
                    origVal = "Unchecked";

                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentPSetChromDeconvolutionCompound,
                 this.m_OriginalPSetChromDeconvolutionCompound, this.m_CheckBoxRel,
                 this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, origVal, m_ToolTip);
            }
            else
            {
                // Equal flags mean no change, so any earlier icon on the check box is removed.
                ClearIcons(this.m_CheckBoxRel);
            }


            //Abs
            if (m_CurrentPSetChromDeconvolutionCompound.EnableMinimumAbsoluteHeight != m_OriginalPSetChromDeconvolutionCompound.EnableMinimumAbsoluteHeight)
            {
                if (m_OriginalPSetChromDeconvolutionCompound.EnableMinimumAbsoluteHeight)
                    origVal = "Checked";
                else
                    origVal = "Unchecked";

                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentPSetChromDeconvolutionCompound,
                                this.m_OriginalPSetChromDeconvolutionCompound, this.m_CheckBoxAbs,
                                this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, origVal, m_ToolTip);
            }
            else
            {
                ClearIcons(this.m_CheckBoxAbs);
            }

            if (this.m_TextAbs.Enabled)
            {
                // Same as the relative text box: compare only while enabled, passing the original
                // value string for the helper to show.
                origVal = (m_OriginalPSetChromDeconvolutionCompound[PSetChromDeconvolutionCompound.KeyMinimumAbsoluteHeight] as DoubleParameter).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentPSetChromDeconvolutionCompound,
                                this.m_OriginalPSetChromDeconvolutionCompound,
                                this.m_TextAbs, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider,
                                origVal, m_ToolTip);
            }
            else
            {
                ClearIcons(this.m_TextAbs);
            }

        }


        /// <summary>
        /// Throws partial data set based on validity events
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // Only the two text boxes raise this handler, so sender is one of them.
            Control cntrl = sender as Control;
            // A control already carrying an error or warning has its icons cleared on the next key
            // press, and the event fires on every such press.
            if (this.m_ErrorProvider.GetError(cntrl) != "" ||
                    this.m_WarningProvider.GetError(cntrl) != "")
            {
                ClearIcons(cntrl);
                EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, this, EventArgs.Empty);
            }
            else
            {
                // Without icons the event fires only once; m_EventRaised stays true until the
                // ParameterSets setter resets it, so later key presses raise nothing.
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, this, EventArgs.Empty);
                    m_EventRaised = true;
                }
            }
        }

        /// <summary>
        /// Assign UI Value to Parameter Object
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {

            // The helper receives the CancelEventArgs as well as the sets; the icon passes run
            // only when it returns true.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetChromDeconvolutionCompound,
                    m_WarningProvider, m_Timer, this.m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                // Change icons are refreshed before validation, so validation's provider updates
                // are the last applied.
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Assign UI Checkbox to Parameter Object
        /// </summary>
        private void m_CheckBoxRel_Click(object sender, EventArgs e)
        {
            // In a WinForms CheckBox the Click event follows the toggle, so Checked already holds
            // the new state. Enabling the text box must precede CheckForChangesAndSetIcon, which
            // reads m_TextRel.Enabled to decide whether to compare or clear it.
            this.m_TextRel.Enabled = this.m_CheckBoxRel.Checked;
            m_CurrentPSetChromDeconvolutionCompound.EnableMinimumPercentHeight = this.m_CheckBoxRel.Checked;
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Assign UI Checkbox to Parameter Object
        /// </summary>
        private void m_CheckBoxAbs_Click(object sender, EventArgs e)
        {
            // Same sequence as the relative check box: enable the text box first, then write the
            // flag, then refresh icons and validate.
            this.m_TextAbs.Enabled = this.m_CheckBoxAbs.Checked;
            this.m_CurrentPSetChromDeconvolutionCompound.EnableMinimumAbsoluteHeight = this.m_CheckBoxAbs.Checked;
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Updates the current parameter set with 
        /// data shown in the UI
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // The whole body is a call to DoForcedValidation.
            DoForcedValidation();
        }

        /// <summary>
        /// Invokes Tick Event on UIControlUtilities class
        /// </summary>
        private void OnTimerTick(object sender, System.EventArgs e)
        {
            // Passes the shared timer to the helper on every tick.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Removes error, change and warning icons and the tooltip from one control through the
        /// shared helper.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Passes a mouse down on the group box on to the control
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Raises this control's own MouseDown with the group box's event arguments unchanged.
            base.OnMouseDown(e);
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Passes the shared timer to the helper on every tick.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        #endregion

        #region IParamControl Methods
        bool IParamControl.AreParameterSetsEqual()
        {
            // Writes Tm.Start only when the trace switch is at Info level or higher.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI is refreshed only if SetParameterSetsToDefault returns true. Error state is
            // reset before validating so stale error icons go away and only the new result is
            // shown.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetChromDeconvolutionCompound);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }
        string IParamControl.ErrorMessage
        {
            // Holds whatever text ProcessInvalidParameter last stored through its ref argument.
            get { return m_ErrorInfo; }
        }


        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The whole result comes from AreCurrentSetsValid.
            return AreCurrentSetsValid();
        }
        #endregion

        #region IParamControl Event
        /// <summary>
        /// PartialDataChange Event
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #region IParamControl Properties
        public PSetReferences[] ParameterSets
        {
            // Returns the internal one-slot array, not the array most recently assigned.
            get { return m_PSets; }
            set
            {
                // A null assignment is ignored entirely, keeping the previous sets and display.
                if (value != null)
                {
                    PSetChromDeconvolutionCompound origPC = null;
                    PSetChromDeconvolutionCompound workPC = null;
                    // Entries whose original or current set is not a
                    // PSetChromDeconvolutionCompound are skipped. If several entries match, each
                    // one overwrites the last, so the final match wins.
                    foreach (PSetReferences pset in value)
                    {
                        origPC = pset.OriginalPSet as PSetChromDeconvolutionCompound;
                        if (origPC != null)
                        {
                            workPC = pset.CurrentPSet as PSetChromDeconvolutionCompound;
                            if (workPC != null)
                            {
                                m_OriginalPSetChromDeconvolutionCompound = origPC;
                                m_CurrentPSetChromDeconvolutionCompound = workPC;
                                m_PSets[0].OriginalPSet = m_OriginalPSetChromDeconvolutionCompound;
                                m_PSets[0].CurrentPSet = m_CurrentPSetChromDeconvolutionCompound;
                            }
                        }
                    }

                    // The refresh runs for any non-null array, even one with no match, in which
                    // case the sets adopted earlier are shown again.
                    DisplayLabels();
                    PopulateUIControl(m_CurrentPSetChromDeconvolutionCompound);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Clearing the flag lets the next key press raise PartialDataChangeEvent again
                    // for the newly assigned sets.
                    m_EventRaised = false;
                }
            }
        }


        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Same sequence as Default, but gated on ResetUIControl returning true.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetChromDeconvolutionCompound);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        public bool ShowErrorProviderIcons
        {
            // Stores the flag only; it defaults to true.
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion
        #endregion

        #region Attributes
        /// <summary>
        /// The original set is only read, as the baseline for change icons; the current set is the
        /// one the handlers write to.
        /// </summary>
        private PSetChromDeconvolutionCompound m_OriginalPSetChromDeconvolutionCompound;
        private PSetChromDeconvolutionCompound m_CurrentPSetChromDeconvolutionCompound;
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Limits the icon-free branch of ThrowPartialDataChangeEvent to one event per assignment
        /// of ParameterSets.
        /// </summary>
        private bool m_EventRaised = false;
        List<string> m_ListOfKeys = new List<string>();
        List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Shared by all instances; it gates the Tm.Start trace lines written at Info level.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ChromDeconvolutionAreaControl", "ChromDeconvolutionAreaControl debugging");

        #endregion
    }
}
