/*
 * Shows four parameters of a PSetSequenceMatchScoring in four textboxes and writes edits back to
 * it. The constructor tags each textbox with its parameter key and fills two lists kept in
 * matching order, and these lists later drive the change, error and warning icons. Setting
 * ParameterSets, Default and Reset all end the same way: they fill the textboxes from the current
 * set, mark values that differ from the original set, then validate the whole set. Keystrokes
 * raise PartialDataChangeEvent asynchronously, and leaving a textbox copies its text into the
 * current set and repeats the marking and validation.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;

    public partial class SequenceMatchScoringUIControl : BaseUIParamControl, IParamControl
    {
        #region Member Variables

        /// <summary>
        /// Gates the Trace.WriteLineIf calls at the start of the public entry points; they write
        /// only when this switch is configured at Info level or higher.
        /// </summary>
        static TraceSwitch ts = new TraceSwitch("SequenceMatchScoringUIControl", "SequenceMatchScoringUIControl debugging");

        /// <summary>
        /// Baseline set: a parameter whose current value differs from its value here gets the
        /// change icon, and this value is shown as the original.
        /// </summary>
        private PSetSequenceMatchScoring m_OriginalPSetSequenceMatchScoring = null;
        /// <summary>
        /// The set being edited; TextBox_Validating writes into it through
        /// UIControlUtilities.AssignValueToParameter, and validation and the textboxes read from
        /// it.
        /// </summary>
        private PSetSequenceMatchScoring m_CurrentPSetSequenceMatchScoring = null;

        /// <summary>
        /// Latch for PartialDataChangeEvent: the first plain keystroke after the parameter sets are
        /// assigned fires the event and sets this to true, and later keystrokes stay silent until
        /// the ParameterSets setter clears it again.
        /// </summary>
        private bool m_EventRaised = false;

        /// <summary>
        /// Delegate behind the PartialDataChangeEvent accessors; it is null while nobody has
        /// subscribed, and it is handed as is to EventHelper.FireEventAsynchronously.
        /// </summary>
        private ParamControlPartialDataEventHandler m_ParamControlPartialDataEvent;

        /// <summary>
        /// Only stored and returned by ShowErrorProviderIcons; nothing else in this class reads it.
        /// </summary>
        bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Keys and textboxes are kept at matching positions, so entry i of m_ListOfKeys belongs to
        /// entry i of m_ListOfControls; a new field must be added to both lists at the same place.
        /// </summary>
        List<string> m_ListOfKeys = new List<string>();
        List<Control> m_ListOfControls = new List<Control>();
        
        #endregion Member Variables


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SequenceMatchScoringUIControl()
        {
            // Must run first, because the next two calls tag, list and hook up the textboxes it
            // creates.
            InitializeComponent();

            AssociateControlsWithParameters();

            // Besides the textbox handlers this also hooks the group box MouseDown and the timer
            // Tick, and the following lines unhook both again.
            EnableEventHandlers();

            // Do not close the groupbox when the gear icon is clicked
            m_grpBoxgroupbox1.MouseDown -= OnMouseDownOnGroupBox;

            // Unsubscribing right after EnableEventHandlers removes the Tick handler it added, so
            // OnTimerTick is not called through that subscription.
            m_Timer.Tick -= OnTimerTick;    // We don't need the timer, so we're going to unhook this event

            // Initialize the PSets
            m_PSets = new PSetReferences[1];
        }

        #endregion Constructor


        #region IParamControl Members


        /// <summary>
        /// Comparison is left to the base class, which works over m_PSets; the ParameterSets setter
        /// puts this control's original and current sets in slot 0.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return base.AreAllParameterSetsEqual();
        }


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
        /// Default Event
        /// </summary>
        /// <remarks>
        /// The Default event is called whenever the parent form's Default button is clicked.
        /// </remarks>
        public void Default()
        {
            // The UI is refreshed only when the base SetParameterSetsToDefault reports success.
            // Error icons are cleared after the change icons are set and before validation, so
            // stale errors are removed before validation sets the icons for the new values.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Now populate the UIControl
            if (SetParameterSetsToDefault() == true)
            {
                PopulateUIControl(m_CurrentPSetSequenceMatchScoring);

                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// Filled by reference in ValidateCurrentParameterSet when the current set fails
        /// validation.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }


        void IParamControl.ForceValidation()
        {
            // Force validation of each textbox on the form
            DoForcedValidation();
        }


        /// <summary>
        /// Delegates to the base AreCurrentSetsValid, which covers the sets stored in m_PSets.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }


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
        /// The getter returns the array itself, so callers see the same slot-0 references this
        /// control edits.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }

            // A null array is ignored and nothing is refreshed. Every entry is scanned, and each
            // one whose original and current sets are both PSetSequenceMatchScoring replaces the
            // stored pair, so with two matching entries the later one wins; if none matches, the
            // fields keep their earlier values.
            set
            {
                if (value != null)
                {
                    PSetSequenceMatchScoring localOriginalPSetProteinDigest;
                    PSetSequenceMatchScoring localCurrentPSetProteinDigest;

                    // Cycle through all objects trying to find PSets of type 'PSetSequenceMatchScoring'
                    foreach (PSetReferences PSets in value)
                    {
                        // Check that the OriginalPSet is of the correct type
                        localOriginalPSetProteinDigest = PSets.OriginalPSet as PSetSequenceMatchScoring;
                        // Entries of another parameter-set type, or with only one of the two sets
                        // of this type, are skipped.
                        if (localOriginalPSetProteinDigest != null)
                        {
                            // Check that the CurrentPSet is of the correct type
                            localCurrentPSetProteinDigest = PSets.CurrentPSet as PSetSequenceMatchScoring;
                            if (localCurrentPSetProteinDigest != null)
                            {
                                // Store original PSet locally
                                m_OriginalPSetSequenceMatchScoring = localOriginalPSetProteinDigest;

                                // Store current PSet locally
                                m_CurrentPSetSequenceMatchScoring = localCurrentPSetProteinDigest;

                                // Initialize base class's parameter sets
                                m_PSets[0].OriginalPSet = m_OriginalPSetSequenceMatchScoring;
                                // The base slot 0 and the two fields point at the same objects, so
                                // base comparison and validation see the edits made here.
                                m_PSets[0].CurrentPSet = m_CurrentPSetSequenceMatchScoring;
                            }
                        }
                    }

                    DisplayLabels();

                    // Now populate the UIControl
                    PopulateUIControl(m_CurrentPSetSequenceMatchScoring);

                    // Change icons first, then validation, as in Default and Reset but without
                    // clearing the error state; afterwards the keystroke latch is released so the
                    // next edit raises PartialDataChangeEvent again.
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();

                    // Allow event to be raised again
                    m_EventRaised = false;
                }
            }
        }


        /// <summary>
        /// PartialDataChange event
        /// </summary>
        /// <remarks>
        /// This event is fired when:
        ///     - the user changes a parameter on the form
        ///     - the error or warning provider has an entry
        /// </remarks>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add { m_ParamControlPartialDataEvent += value; }
            remove { m_ParamControlPartialDataEvent -= value; }
        }


        /// <summary>
        /// Reset Event
        /// </summary>
        /// <remarks>
        /// The Reset event is called whenever the parent form's Reset button is clicked
        /// </remarks>
        public void Reset()
        {
            // Same refresh as Default, but the sets come from the base ResetUIControl; nothing
            // changes when it returns false.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Now populate the UIControl
            if (ResetUIControl() == true)
            {
                PopulateUIControl(m_CurrentPSetSequenceMatchScoring);

                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }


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


        #endregion IParamControl Members


        #region Private Members

        /// <summary>
        /// Each textbox's Tag holds its parameter key, which CheckForChangesAndSetIcon reads back
        /// to find the parameter; the list order fixed here is the order
        /// ValidateCurrentParameterSet hands to the error and warning helper.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_txtmsMassCoeffMDa.Tag = PSetSequenceMatchScoring.KeymsMassCoeffMDa;
            m_txtmsMassCoeffPpm.Tag = PSetSequenceMatchScoring.KeymsMassCoeffPpm;
            m_txtmsMsMassCoeffMDa.Tag = PSetSequenceMatchScoring.KeymsMsMassCoeffMDa;
            m_txtmsMsMassCoeffPpm.Tag = PSetSequenceMatchScoring.KeymsMsMassCoeffPpm;

            // Populate the list of keys with the keys of all controls
            m_ListOfKeys.Add(PSetSequenceMatchScoring.KeymsMassCoeffMDa);
            m_ListOfKeys.Add(PSetSequenceMatchScoring.KeymsMassCoeffPpm);
            m_ListOfKeys.Add(PSetSequenceMatchScoring.KeymsMsMassCoeffMDa);
            m_ListOfKeys.Add(PSetSequenceMatchScoring.KeymsMsMassCoeffPpm);

            // Populate the list of controls with textboxes
            m_ListOfControls.Add(m_txtmsMassCoeffMDa);
            m_ListOfControls.Add(m_txtmsMassCoeffPpm);
            m_ListOfControls.Add(m_txtmsMsMassCoeffMDa);
            m_ListOfControls.Add(m_txtmsMsMassCoeffPpm);
        }


        /// <summary>
        /// Each textbox gets a KeyPress handler that raises the partial-data event and a Validating
        /// handler that copies the text into the current set.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_txtmsMassCoeffMDa.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtmsMassCoeffMDa.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtmsMassCoeffPpm.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtmsMassCoeffPpm.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtmsMsMassCoeffMDa.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtmsMsMassCoeffMDa.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtmsMsMassCoeffPpm.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtmsMsMassCoeffPpm.Validating += new CancelEventHandler(TextBox_Validating);

            // Closes the groupbox
            m_grpBoxgroupbox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            m_Timer.Tick += new EventHandler(OnTimerTick);
        }


        /// <summary>
        /// Removes only the textbox handlers; the group box MouseDown and timer Tick subscriptions
        /// made by EnableEventHandlers are left as they are.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_txtmsMassCoeffMDa.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtmsMassCoeffMDa.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtmsMassCoeffPpm.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtmsMassCoeffPpm.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtmsMsMassCoeffMDa.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtmsMsMassCoeffMDa.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtmsMsMassCoeffPpm.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtmsMsMassCoeffPpm.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
        }


        /// <summary>
        /// A null set leaves the textboxes unchanged; otherwise each textbox shows the ValueString
        /// of the parameter under its key, so all four keys are looked up in the set.
        /// </summary>
        private void PopulateUIControl(PSetSequenceMatchScoring paramSetSequenceMatchScoring)
        {
            if (paramSetSequenceMatchScoring != null)
            {
                m_txtmsMassCoeffMDa.Text = paramSetSequenceMatchScoring[PSetSequenceMatchScoring.KeymsMassCoeffMDa].ValueString;
                m_txtmsMassCoeffPpm.Text = paramSetSequenceMatchScoring[PSetSequenceMatchScoring.KeymsMassCoeffPpm].ValueString;
                m_txtmsMsMassCoeffMDa.Text = paramSetSequenceMatchScoring[PSetSequenceMatchScoring.KeymsMsMassCoeffMDa].ValueString;
                m_txtmsMsMassCoeffPpm.Text = paramSetSequenceMatchScoring[PSetSequenceMatchScoring.KeymsMsMassCoeffPpm].ValueString;
            }
        }


        private void DisplayLabels()
        {
        }

        
        /// <summary>
        /// Marks each control whose parameter (named by the control's tag) differs from the original
        /// set with the change icon, showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            foreach (Control control in m_ListOfControls)
            {
                // Controls without a string tag, or whose key is not in the current set, are
                // skipped; the original set is indexed by the same key without its own check, so
                // it must hold every key the current set holds.
                string key = control.Tag as string;
                if (key != null && m_CurrentPSetSequenceMatchScoring.ContainsKey(key))
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetSequenceMatchScoring, m_OriginalPSetSequenceMatchScoring, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalPSetSequenceMatchScoring[key].ValueString, m_ToolTip);
                }
            }
        }

        /// <summary>
        /// On success the key and control lists go to SetErrorAndWarningProviderForControls in one
        /// call; on failure each textbox is passed to ProcessInvalidParameter in turn, in list
        /// order, and each call can add to m_ErrorInfo through the ref argument.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentPSetSequenceMatchScoring.Validate() == true)
            {
                // Update Error and Warning Provider
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,
                                                                         m_ListOfControls,
                                                                         m_ErrorProvider,
                                                                         m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetSequenceMatchScoring,
                                                           m_txtmsMassCoeffMDa,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetSequenceMatchScoring,
                                                           m_txtmsMassCoeffPpm,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetSequenceMatchScoring,
                                                           m_txtmsMsMassCoeffMDa,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetSequenceMatchScoring,
                                                           m_txtmsMsMassCoeffPpm,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           m_ToolTip);
            }
        }


        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }


        /// <summary>
        /// Runs on every keystroke in the four textboxes. If the textbox has error or warning text,
        /// its icons are cleared and the event fires regardless of the latch; otherwise it fires
        /// only while m_EventRaised is false. Example: with no icons, typing "12" fires on "1",
        /// sets the latch, and stays silent on "2".
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;

            // Clear any icons if we detect a change
            if ((m_ErrorProvider.GetError(control) != "") ||
                (m_WarningProvider.GetError(control) != ""))
            {
                ClearIcons(control);

                EventHelper.FireEventAsynchronously(m_ParamControlPartialDataEvent, this, EventArgs.Empty);
            }
            else
            {
                // Call event only if it has yet to be raised
                if (m_EventRaised == false)
                {
                    EventHelper.FireEventAsynchronously(m_ParamControlPartialDataEvent, this, EventArgs.Empty);

                    // Do not raise the event anymore
                    m_EventRaised = true;
                }
            }
        }


        /// <summary>
        /// The CancelEventArgs go to AssignValueToParameter along with the textbox; the change
        /// icons and whole-set validation are refreshed only when that call returns true.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            // Assign control's value it to the corresponding parameter
            // Check that the input is valid
            if (UIControlUtilities.AssignValueToParameter(sender,
                                                          m_CurrentPSetSequenceMatchScoring,
                                                          m_WarningProvider,
                                                          m_Timer,
                                                          m_ChangeProvider,
                                                          m_ErrorProvider,
                                                          m_ErrorInfo,
                                                          e,
                                                          m_ToolTip) == true)
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// OnTimerTick
        /// </summary>
        /// <remarks>
        /// Return any invalid data to the original value
        /// </remarks>
        /// <param name="sender">Who initiated the event</param>
        /// <param name="e">OnTimerTick event arguments</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }


        /// <summary>
        /// Clears all three providers and the tooltip for the one control whose text is being
        /// changed.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control,
                                          m_ErrorProvider,
                                          m_ChangeProvider,
                                          m_WarningProvider,
                                          m_ToolTip);
        }


        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e); // to check for left click collapse form
        }

        #endregion Private Members
    }
}
