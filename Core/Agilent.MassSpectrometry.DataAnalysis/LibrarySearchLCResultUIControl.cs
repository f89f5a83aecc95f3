/*
 * Edits a library-search parameter set: maximum hit count, minimum forward and reverse match
 * scores, a search method picked with two check boxes, and an option to exclude the precursor from
 * the reverse score. The host assigns ParameterSets, which stores an original and a current set,
 * fills the controls from the current set, marks changes against the original and validates. User
 * edits flow back into the current set: text boxes write on Validating, check boxes on Click, and
 * each write is followed by a change-icon refresh and revalidation. Keystrokes raise
 * PartialDataChangeEvent so the host learns that editing has begun before a value is committed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class LibrarySearchLCResultUIControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// The original set is the baseline for change icons; the current set receives every edit
        /// and is the one validated and displayed.
        /// </summary>
        PSetLibrarySearchLC m_OriginalPSetLibrarySearchLC;
        PSetLibrarySearchLC m_CurrentPSetLibrarySearchLC;

        /// <summary>
        /// Trace lines in this class are written only when this switch is configured at Info level
        /// or higher.
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("LibrarySearchLCResultUIControl", "LibrarySearchLCResultUIControl debugging");
        bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Limits PartialDataChangeEvent to one firing per assignment of ParameterSets while the
        /// typed-in control shows no error or warning icon.
        /// </summary>
        bool m_EventRaised;
        /// <summary>
        /// Toggled on each click of the matching check box and cleared by PopulateUIControl; no
        /// shown code reads them.
        /// </summary>
        private bool flagForward;
        private bool flagReverse;

        /// <summary>
        /// Both lists are handed to UIControlUtilities together when the set is valid, to clear
        /// error and warning icons. The key list has one more key (KeyUseMaxHitCount) than there
        /// are tagged controls.
        /// </summary>
        List<string> m_ListOfKeys = new List<string>();
        List<Control> m_ListOfControls = new List<Control>();

        public LibrarySearchLCResultUIControl()
        {
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            // Room for exactly one reference pair; the ParameterSets setter writes only index 0.
            m_PSets = new PSetReferences[1];
            // The shared timer is also passed to AssignValueToParameter; its ticks are handed to
            // UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new EventHandler(OnTimerTick);
        }

        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The controls are refreshed only when the sets were actually reset to defaults. Error
            // icons are cleared before validation so that only problems in the new values are
            // shown again.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetLibrarySearchLC);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        string IParamControl.ErrorMessage
        {
            // Holds the text that ProcessInvalidParameter builds by reference during the last
            // failed validation.
            get { return m_ErrorInfo; }
        }

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null assignment is ignored and leaves the control showing its previous sets.
                if (value != null)
                {
                    PSetLibrarySearchLC originalPSet;
                    PSetLibrarySearchLC currentPSet;
                    Parameter parameter;

                    // Only an entry whose original and current sets are both PSetLibrarySearchLC
                    // is taken; if several match, the last one wins.
                    foreach (PSetReferences pset in value)
                    {
                        originalPSet = pset.OriginalPSet as PSetLibrarySearchLC;
                        if (originalPSet != null)
                        {
                            parameter = pset.CurrentPSet as PSetLibrarySearchLC;
                            if (parameter != null)
                            {
                                currentPSet = parameter as PSetLibrarySearchLC;

                                m_OriginalPSetLibrarySearchLC = originalPSet;
                                m_CurrentPSetLibrarySearchLC = currentPSet;
                                m_PSets[0].OriginalPSet = m_OriginalPSetLibrarySearchLC;
                                m_PSets[0].CurrentPSet = m_CurrentPSetLibrarySearchLC;
                            }
                        }
                    }

                    DisplayLabels();
                    PopulateUIControl(m_CurrentPSetLibrarySearchLC);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Rearms the one-time PartialDataChangeEvent for the newly assigned sets.
                    m_EventRaised = false;
                }

            }
        }

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Same refresh sequence as Default, run only when ResetUIControl reports that it reset
            // something.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetLibrarySearchLC);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// In the shown code this only switches the change icons set by CheckForChangesAndSetIcon;
        /// error and warning icons are still set during validation.
        /// </summary>
        public bool ShowErrorProviderIcons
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

        #region Private Code

        private void AssociateControlsWithParameters()
        {
            // Each Tag holds the parameter key that UIControlUtilities reads from the sender to
            // find the value to write. Both search-method check boxes map to the same key, because
            // together they form one enum value.
            m_txtMaxHitCount.Tag = PSetLibrarySearchLC.KeyMaxHitCount;
            m_txtMinForwardMatchScore.Tag = PSetLibrarySearchLC.KeyMinForwardMatchScore;
            m_txtMinReverseMatchScore.Tag = PSetLibrarySearchLC.KeyMinReverseMatchScore;
            m_chkForward.Tag  = PSetLibrarySearchLC.KeySearchMethod;
            m_chkReverse.Tag = PSetLibrarySearchLC.KeySearchMethod;
            m_ExcludePrecursorChkBox.Tag = PSetLibrarySearchLC.KeyExcludePrecursorInReverseScore;

            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyUseMaxHitCount);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyMaxHitCount);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyMinForwardMatchScore);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyMinReverseMatchScore);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeySearchMethod);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyExcludePrecursorInReverseScore);

            m_ListOfControls.Add(m_txtMaxHitCount);
            m_ListOfControls.Add(m_txtMinForwardMatchScore);
            m_ListOfControls.Add(m_txtMinReverseMatchScore);
            m_ListOfControls.Add(m_chkForward);
            m_ListOfControls.Add(m_chkReverse);
            m_ListOfControls.Add(m_ExcludePrecursorChkBox);

        }

        private void EnableEventHandlers()
        {
            // KeyPress only signals that editing started; the value is parsed and stored later,
            // when the text box validates on losing focus.
            m_txtMaxHitCount.KeyPress += ThrowPartialDataChangeEvent;
            m_txtMaxHitCount.Validating += TextBox_Validating;

            m_txtMinForwardMatchScore.KeyPress += ThrowPartialDataChangeEvent; 
            m_txtMinForwardMatchScore.Validating += TextBox_Validating;

            m_txtMinReverseMatchScore.KeyPress += ThrowPartialDataChangeEvent; 
            m_txtMinReverseMatchScore.Validating += TextBox_Validating;

            m_chkForward.Click += m_chkSearchMethod_Click;
            m_chkReverse.Click += m_chkSearchMethod_Click;
            m_ExcludePrecursorChkBox.Click += m_ExcludePrecursorChkBox_Click;

            // Mouse presses inside either group box are forwarded so they act like presses on this
            // control.
            m_grpBoxSearchResults.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpSearchMethod.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

        }

        /// <summary>
        /// Mirrors EnableEventHandlers one for one, so control values can be set without raising
        /// edit handlers.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_txtMaxHitCount.Validating -= TextBox_Validating;
            m_txtMaxHitCount.KeyPress -= ThrowPartialDataChangeEvent;

            m_txtMinForwardMatchScore.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtMinForwardMatchScore.Validating -= TextBox_Validating;

            m_txtMinReverseMatchScore.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtMinReverseMatchScore.Validating -= TextBox_Validating;

            m_chkForward.Click -= m_chkSearchMethod_Click;
            m_chkReverse.Click -= m_chkSearchMethod_Click;
            m_ExcludePrecursorChkBox.Click -= m_ExcludePrecursorChkBox_Click;

            m_grpBoxSearchResults.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpSearchMethod.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);

        }

        private void PopulateUIControl(PSetLibrarySearchLC paramSetLibrarySearchLC)
        {
            // Setting Checked in code raises CheckedChanged, not Click, so filling the check boxes
            // here does not run m_chkSearchMethod_Click or write back to the set.
            flagForward = false;
            flagReverse = false;
            // A null set leaves every control as it was.
            if (paramSetLibrarySearchLC != null)
            {
                m_txtMaxHitCount.Text = paramSetLibrarySearchLC[PSetLibrarySearchLC.KeyMaxHitCount].ValueString;
                m_txtMinForwardMatchScore.Text = paramSetLibrarySearchLC[PSetLibrarySearchLC.KeyMinForwardMatchScore].ValueString;
                m_txtMinReverseMatchScore.Text = paramSetLibrarySearchLC[PSetLibrarySearchLC.KeyMinReverseMatchScore].ValueString;

                //Populate search method
                EnumParameter<SearchMethod> method = paramSetLibrarySearchLC[PSetLibrarySearchLC.KeySearchMethod] as EnumParameter<SearchMethod>;
                
                // The enum decides both the check marks and which fields accept input: the reverse
                // score and the exclude-precursor box are enabled only when reverse searching is
                // on. A value not listed here, such as NONE, leaves check states and enabled
                // states unchanged.
                switch (method.Value)
                {
                    case SearchMethod.FORWARD:
                        m_chkForward.Checked = true;
                        m_txtMinForwardMatchScore.Enabled = true;
                        m_chkReverse.Checked = false;
                        m_txtMinReverseMatchScore.Enabled = false;
                        m_ExcludePrecursorChkBox.Enabled = false;
                        break;
                    case SearchMethod.REVERSE:
                        m_chkReverse.Checked = true;
                        m_txtMinReverseMatchScore.Enabled = true;
                        m_ExcludePrecursorChkBox.Enabled = true;
                        m_chkForward.Checked = false;
                        m_txtMinForwardMatchScore.Enabled = false;
                        break;
                    case SearchMethod.BOTH:
                        m_chkForward.Checked = true;
                        m_chkReverse.Checked = true;
                        m_txtMinForwardMatchScore.Enabled = true;
                        m_txtMinReverseMatchScore.Enabled = true;
                        m_ExcludePrecursorChkBox.Enabled = true;
                        break;
                }

                // Set after the switch, so the box shows the stored choice even when it is
                // disabled for a forward-only search.
                m_ExcludePrecursorChkBox.Checked = paramSetLibrarySearchLC.ExcludePrecursorInReverseScore;
                
            }
        }

        private void DisplayLabels()
        {
            m_lblMaxHit.Text = m_CurrentPSetLibrarySearchLC[PSetLibrarySearchLC.KeyMaxHitCount].DisplayName;
        }

        private void ValidateCurrentParameterSet()
        {
            // Validate runs on the whole set; then either every listed control has its error and
            // warning icons cleared, or each control is checked against its own parameter's
            // problem.
            m_CurrentPSetLibrarySearchLC.Validate();

            if (m_CurrentPSetLibrarySearchLC.IsValid == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider,
                    m_WarningProvider);
            }
            else
            {
                // Every call appends to m_ErrorInfo through the ref argument, so the message can
                // collect problems from several controls.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_txtMaxHitCount, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_chkForward, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
               ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_chkReverse, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_txtMinForwardMatchScore, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
               ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_txtMinReverseMatchScore, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_ExcludePrecursorChkBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
               ref m_ErrorInfo, m_ToolTip);
            }


        }

        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            // A control that already shows an error or warning has it cleared at the first
            // keystroke and fires the event every time. A clean control fires only once; for
            // example, three keystrokes in a clean box give one event until ParameterSets is
            // assigned again.
            if (m_ErrorProvider.GetError(control) != "" || m_WarningProvider.GetError(control) != "")
            {
                ClearIcons(control);
                // Raised asynchronously, so the handlers do not run inside this key handler.
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }

        private void TextBox_Validating(object sender, CancelEventArgs e)
        {

            // The sender's Tag selects the parameter; the cancel arguments let the utility keep
            // focus on a bad entry. Icons and validation are redone only when the stored value
            // really changed.
            bool valueChanged = UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetLibrarySearchLC,
            m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider,
            m_ErrorInfo, e, m_ToolTip);

            if (valueChanged)
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }

        }

        private void m_chkSearchMethod_Click(object sender, EventArgs e)
        {
            // The sender is matched by control name to decide which flag to toggle.
            if (String.Equals((sender as CheckBox).Name, m_chkForward.Name))
            {
                flagForward = !flagForward;
            }
            else if (String.Equals((sender as CheckBox).Name, m_chkReverse.Name))
            {
                flagReverse = !flagReverse;
            }

            // With AutoCheck left at its default, Checked is already flipped when Click is raised,
            // so these tests see the new state. The assignments run in order and later ones
            // override earlier ones: forward only gives FORWARD; reverse only gives REVERSE; both
            // give FORWARD, then REVERSE, then BOTH; neither gives NONE.
            if (m_chkForward.Checked)
            {
                        
                m_CurrentPSetLibrarySearchLC.SearchMethod = SearchMethod.FORWARD;
                
                m_txtMinForwardMatchScore.Enabled = true;
                
            }
            else
            {
                m_txtMinForwardMatchScore.Enabled = false;
            }

            if (m_chkReverse.Checked)
            {
                
                
                m_CurrentPSetLibrarySearchLC.SearchMethod = SearchMethod.REVERSE;
                
                m_txtMinReverseMatchScore.Enabled = true;
                m_ExcludePrecursorChkBox.Enabled = true;
                
            }
            else
            {
                
                m_txtMinReverseMatchScore.Enabled = false;
                m_ExcludePrecursorChkBox.Enabled = false;
            }

            if (m_chkForward.Checked && m_chkReverse.Checked)
            {
                m_CurrentPSetLibrarySearchLC.SearchMethod = SearchMethod.BOTH;
            }

            // Unchecking both boxes is stored as NONE rather than blocked; whether that is
            // acceptable is left to the parameter set's validation below.
            if (m_chkForward.Checked == false && m_chkReverse.Checked == false)
            {
                m_CurrentPSetLibrarySearchLC.SearchMethod = SearchMethod.NONE;
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        
        private void m_ExcludePrecursorChkBox_Click(object sender, EventArgs e)
        {
            // Copies the check box state straight into the set, then refreshes change icons and
            // validation like the other edits.
            m_CurrentPSetLibrarySearchLC.ExcludePrecursorInReverseScore = m_ExcludePrecursorChkBox.Checked;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        private void OnTimerTick(object sender, System.EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(System.Windows.Forms.Control control)
        {
        
            // Removes the error, change and warning icons and the tooltip for that one control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);


        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // The event arguments come from the group box, so their coordinates are relative to
            // the group box, not to this control.
            base.OnMouseDown(e);
        }

        #endregion

        /// <summary>
        /// Marks each control whose parameter differs from the original set with the change icon,
        /// showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // When icons are switched off nothing is changed, so change icons that are already
            // shown stay in place.
            if (m_ShowErrorProviderIcons)
            {
                ParamChangeIcons.SetChangeIcons(this, m_CurrentPSetLibrarySearchLC, m_OriginalPSetLibrarySearchLC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }
        }
    }
}
