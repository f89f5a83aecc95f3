/*
 * Keeps the user's choice between forward and reverse library search, and the minimum forward and
 * reverse match scores, in step with two PSetLibrarySearchLC objects: the original set and the
 * current set. Assigning ParameterSets adopts the pair and fills the controls. It then marks
 * values that differ from the original and validates the current set. Radio clicks and text box
 * Validating events write into the current set and repeat that mark-and-validate pass, and Default
 * and Reset repeat it once their helper reports success. Key presses in the score boxes raise
 * PartialDataChangeEvent asynchronously, while m_ErrorInfo and the error, warning and change
 * providers are shared by every step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class LibrarySearchLCScoringUIControl : BaseUIParamControl, IParamControl
    {
        #region Member Variables
        /// <summary>
        /// Baseline the change icons compare against; assigned only in the ParameterSets setter.
        /// </summary>
        private PSetLibrarySearchLC m_OriginalPSetLibrarySearchLC;
        /// <summary>
        /// Set edited in place by the radio buttons and text boxes; it stays null until
        /// ParameterSets is assigned, which is why the click handlers check for null.
        /// </summary>
        private PSetLibrarySearchLC m_CurrentPSetLibrarySearchLC;
        /// <summary>
        /// When false, CheckValidation shows no error icon or tooltip and CheckForChangesAndSetIcon
        /// does nothing, though m_ErrorInfo is still updated.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Limits PartialDataChangeEvent to one firing per assignment of ParameterSets while the
        /// edited box shows no error or warning; the setter clears it again.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// Parallel to m_ListOfControls: the key at index i belongs to the control at index i. Only
        /// the two score text boxes are listed, so the radio buttons are handled separately during
        /// validation.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<System.Windows.Forms.Control> m_ListOfControls = new List<System.Windows.Forms.Control>();
        /// <summary>
        /// Governs the Tm.Start trace lines written at the start of the public entry points.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("LibrarySearchLCScoringUIControl", "LibrarySearchLCScoringUIControl debugging");
        #endregion

        #region Constructor

        /// <summary>
        /// Instantiates the object.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        public LibrarySearchLCScoringUIControl()
        {
            // Must run first, because every following step uses the controls it creates.
            InitializeComponent();

            // Tags each control with its parameter key and fills the key/control lists that
            // validation and ResetErrorState use.
            AssociateControlsWithParameters();

            EnableEventHandlers();

            // These labels come from resources, while the radio button texts are set later from
            // enum strings in DisplayLabels.
            m_lblForward.Text = Properties.Resource.ForwardSearch;
            m_lblReverse.Text = Properties.Resource.ReverseSearch;

            // create parameter sets of lenght 1, as interface can only handle 1 parameter set or what it is initialized with.
            m_PSets = new PSetReferences[1];

            // The shared timer is handed to UIControlUtilities.HandleTimerEvent on each tick;
            // AssignValueToParameter also receives it.
            m_Timer.Tick += OnTimerTick;
        } 
        #endregion
        //IParamControl members

        #region Public methods required by IParamControl

        /// <summary>
        /// Checks whether the original and current library search scoring parameter sets are equal or not.
        /// </summary>
        /// <returns></returns>
        /// <seealso cref="IParamControl"/>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // Throws for both get and set, so callers must supply parameter sets through
            // ParameterSets instead.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Sets default values for the library search scoring UI.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the defaults were actually applied; on false the
            // controls and icons are left as they were.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetLibrarySearchLC);
                CheckForChangesAndSetIcon();
                // Error icons on the text boxes are cleared before validating, so only fields that
                // are still invalid get their icon back.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Returns an error message that's displayed if a resulting invalid operation is performed.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        string IParamControl.ErrorMessage
        {
            // Holds whatever message CheckValidation or ProcessInvalidParameter wrote last, so it
            // can be stale after the fields become valid again.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Validates all dependent fields for parameter set objects.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Checks the validation status of the current parameter set objects.
        /// </summary>
        /// <returns></returns>
        /// <seealso cref="IParamControl"/>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Sets the library search scoring parameter sets under consideration for the UI to display and modify.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        public PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // A null assignment is ignored, and the previously adopted sets stay in use.
                if (value != null)
                {
                    PSetLibrarySearchLC originalSet = null;
                    PSetLibrarySearchLC currentSet = null;

                    // Entries whose original or current set is not a PSetLibrarySearchLC are
                    // skipped, and the last matching entry wins. For example, given [X of another
                    // type, Y with an LC pair], Y is adopted; if nothing matches, the earlier sets
                    // stay.
                    foreach (PSetReferences sets in value)
                    {
                        originalSet = sets.OriginalPSet as PSetLibrarySearchLC;
                        if (originalSet != null)
                        {
                            currentSet = sets.CurrentPSet as PSetLibrarySearchLC;
                            if (currentSet != null)
                            {
                                m_OriginalPSetLibrarySearchLC = originalSet;
                                m_CurrentPSetLibrarySearchLC = currentSet;
                                // Writes slot 0 of the single-slot array, so the getter returns
                                // the pair that was adopted.
                                m_PSets[0].OriginalPSet = m_OriginalPSetLibrarySearchLC;
                                m_PSets[0].CurrentPSet = m_CurrentPSetLibrarySearchLC;
                            }
                        }
                    }

                    // Radio button captions are refreshed on every assignment, before the values
                    // are shown.
                    DisplayLabels();

                    PopulateUIControl(m_CurrentPSetLibrarySearchLC);
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                    // Re-arms PartialDataChangeEvent so that the next key press in a clean box
                    // raises it again.
                    m_EventRaised = false;
                }
            }

        }

        /// <summary>
        /// Defines <see cref="ParamControlPartialDataEventHandler"/> for firing in the case of modifying valid parameter data.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Resets the library search scoring UI back to its original values.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Like Default, this refreshes and revalidates only when the reset succeeded.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetLibrarySearchLC);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Turns error provider icons on or off dependening on the value passed.
        /// </summary>
        /// <seealso cref="IParamControl"/>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        } 
        #endregion

        #region UI needful methods
        private void AssociateControlsWithParameters()
        {
            // Both radio buttons share the search-method key, because they edit the same
            // parameter.
            m_radioBtnForward.Tag = PSetLibrarySearchLC.KeySearchMethod;
            m_radioBtnReverse.Tag = PSetLibrarySearchLC.KeySearchMethod;
            m_txtFwdScore.Tag = PSetLibrarySearchLC.KeyMinForwardMatchScore;
            m_txtRevScore.Tag = PSetLibrarySearchLC.KeyMinReverseMatchScore;

            // Add keys and corresponding controls to list
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyMinForwardMatchScore);
            m_ListOfKeys.Add(PSetLibrarySearchLC.KeyMinReverseMatchScore);
            m_ListOfControls.Add(m_txtFwdScore);
            m_ListOfControls.Add(m_txtRevScore);
        }
        /// <summary>
        /// UI related methods.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_radioBtnForward.Click += m_radioBtnForward_Click;
            m_radioBtnReverse.Click += m_radioBtnReverse_Click;
            // A key press only signals pending edits; the value is written to the parameter set
            // when the box raises Validating.
            m_txtFwdScore.KeyPress += ThrowPartialDataChangeEvent;
            m_txtFwdScore.Validating += TextBox_Validating;
            m_txtRevScore.KeyPress += ThrowPartialDataChangeEvent;
            m_txtRevScore.Validating += TextBox_Validating;
            m_grpBoxSearchMethod.MouseDown += OnMouseDownOnGroupBox;
        }

        private void DisableEventHandlers()
        {
            m_radioBtnForward.Click -= m_radioBtnForward_Click;
            m_radioBtnReverse.Click -= m_radioBtnReverse_Click;
            m_txtFwdScore.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtFwdScore.Validating -= TextBox_Validating;
            m_txtRevScore.KeyPress -= ThrowPartialDataChangeEvent;
            m_txtRevScore.Validating -= TextBox_Validating;
            m_grpBoxSearchMethod.MouseDown -= OnMouseDownOnGroupBox;
        }

        /// <summary>
        /// A null set leaves the controls untouched. A search method other than Forward or Reverse
        /// checks neither button here, so both buttons keep their previous state.
        /// </summary>
        private void PopulateUIControl(PSetLibrarySearchLC paramSetLibrarySearchLC)
        {
            if ( paramSetLibrarySearchLC != null )
            {
                EnumParameter<SearchMethod> searchMthd = paramSetLibrarySearchLC[PSetLibrarySearchLC.KeySearchMethod] as EnumParameter<SearchMethod>;

                switch (searchMthd.Value)
                {
                    case SearchMethod.Forward:
                        {
                            m_radioBtnForward.Checked = true;
                            break;
                        }
                    case SearchMethod.Reverse:
                        {
                            m_radioBtnReverse.Checked = true;
                            break;
                        }
                }

                // The boxes show each parameter's ValueString, which is the text that
                // TextBox_Validating later parses back.
                m_txtFwdScore.Text = paramSetLibrarySearchLC[PSetLibrarySearchLC.KeyMinForwardMatchScore].ValueString;
                m_txtRevScore.Text = paramSetLibrarySearchLC[PSetLibrarySearchLC.KeyMinReverseMatchScore].ValueString;
            }
        }

        private void DisplayLabels()
        {
            // The second argument to GetEnumString is passed as true for both captions.
            m_radioBtnForward.Text = BaseUtilities.GetEnumString(SearchMethod.Forward, true);
            m_radioBtnReverse.Text = BaseUtilities.GetEnumString(SearchMethod.Reverse, true);
        }

        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentPSetLibrarySearchLC == null)
            {
                return;
            }

            // If the whole set validates, the error and warning providers are updated for the
            // paired text boxes. Otherwise the invalid-parameter handling is applied to both radio
            // buttons, which share the search-method key.
            if (m_CurrentPSetLibrarySearchLC.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_radioBtnForward, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetLibrarySearchLC, m_radioBtnReverse, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }

            // Each score box is checked on its own whatever the overall result, so a bad score
            // gets its own message and icon.
            CheckValidation(PSetLibrarySearchLC.KeyMinForwardMatchScore, m_txtFwdScore);
            CheckValidation(PSetLibrarySearchLC.KeyMinReverseMatchScore, m_txtRevScore);
        }

        private void CheckValidation(string key, Control control)
        {
            // Only an invalid parameter is acted on; a valid one leaves the control's existing
            // icons as they are.
            if (!m_CurrentPSetLibrarySearchLC[key].IsValid)
            {
                m_ErrorInfo = m_CurrentPSetLibrarySearchLC[key].ValidationMessage;
                // Old change and warning icons are cleared before the error is set, so the error
                // icon is not shown alongside them.
                ClearIcons(control);

                if (m_ShowErrorProviderIcons)
                {
                    m_ErrorProvider.SetError(control, m_ErrorInfo);
                    UIControlUtilities.SetToolTip(m_ToolTip, control, m_ErrorInfo);
                }
            }
        }

        private void ResetErrorState()
        {
            // Only the two text boxes are reset; the radio buttons are not in m_ListOfControls.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        private void m_radioBtnForward_Click(object sender, EventArgs e)
        {
            if (m_CurrentPSetLibrarySearchLC != null)
            {
                // The choice is written straight into the current set on click, and the UI then
                // updates icons and validity to match.
                m_CurrentPSetLibrarySearchLC.SearchMethod = SearchMethod.Forward;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void m_radioBtnReverse_Click(object sender, EventArgs e)
        {
            if (m_CurrentPSetLibrarySearchLC != null)
            {
                m_CurrentPSetLibrarySearchLC.SearchMethod = SearchMethod.Reverse;
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void m_radioBtnBoth_Click(object sender, EventArgs e)
        {
            m_CurrentPSetLibrarySearchLC.SearchMethod = SearchMethod.Both;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            // Icons and validation are refreshed only when AssignValueToParameter reports that it
            // stored the typed value; otherwise the current set stays unchanged.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetLibrarySearchLC, m_WarningProvider, m_Timer
               , m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;

            // While the box shows an error or warning, each key press clears its icons and raises
            // the event. A clean box raises it only on the first key press after ParameterSets is
            // assigned.
            if (m_ErrorProvider.GetError(control) != string.Empty
                || m_WarningProvider.GetError(control) != string.Empty)
            {
                ClearIcons(control);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Timer handling is delegated, so the timer's behaviour is whatever HandleTimerEvent
            // does with it.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            // Removes error, change and warning icons and the tooltip from one control.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Passes mouse-down events from inside the group box to this control's own
            // OnMouseDown, so clicks on the box reach this control's handlers.
            base.OnMouseDown(e);
        }
        #endregion


        /// <summary>
        /// Marks each control whose parameter differs from the original set with the change icon,
        /// showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Change icons compare the current set with the original and show the original value;
            // this step is skipped entirely when icons are turned off.
            if (m_ShowErrorProviderIcons)
            {
                ParamChangeIcons.SetChangeIcons(this, m_CurrentPSetLibrarySearchLC, m_OriginalPSetLibrarySearchLC, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }
        }
    }
}
