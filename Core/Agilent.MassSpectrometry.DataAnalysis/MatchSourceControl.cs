using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;

using Infragistics.Win;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry;

using CoreTypes;
using BaseCommon;
using CoreUI;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This class is a user control which allows users to configure the source for 
    /// match. You can match using data from Sequence View or from another 
    /// worklist.  
    /// </summary>
    public partial class MatchSourceControl : BaseUIParamControl, IParamControl
    {
        // The class level TraceSwitch
        private static TraceSwitch ts = new TraceSwitch("MatchSource", "MatchSourceControl debugging");

        private PSetMatchingSource m_OriginalParamSet;
        private PSetMatchingSource m_CurrentParamSet;
        private bool m_ShowErrorProviderIcons = true;

        // indicate if a PartialDataChangeEvent has been raised, in order to avoid numerous time of raising the event 
        private bool m_EventRaised = false;
        // store all the keys of the parameter set
        private List<String> m_ListOfKeys = new List<string>();
        // all controls associated with parameter sets
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// This class is a user control which allow users to configure the source for match operation
        /// </summary>
        public MatchSourceControl()
        {
            InitializeComponent();

            AssociateControlsWithParameters();
            EnableEventHandlers();

            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // One slot, filled when ParameterSets is assigned.
            m_PSets = new PSetReferences[1];
        }

        /// <summary>
        /// Event happens when user input some data while control load the first time
        /// Purpose is to turn on the error provider right away
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        #region IParamControl Properties

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// verify if user changed any parameter sets
        /// </summary>
        /// <returns>if user changed anything in this user control</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// set all the parameter sets to its default value and change the display to default value
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is repopulated and revalidated only when the defaults were applied; otherwise
            // the display is left as it is.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);

                CheckForChangesAndSetIcon();
                // Error icons are cleared before revalidation so stale icons from the previous
                // values do not stay on controls that are now valid.
                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// The ErrorMessage property holds the error message when exception happens 
        /// and will display in main form status bar
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// The control tensts to see if the parameter set value this control holds
        /// is valid
        /// </summary>
        /// <returns>if the parameter sets are valid</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Reset the control's parameter sets to the original parameter sets and
        /// change the control display accordingly
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Same sequence as Default, driven by the reset of the current set to the original.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);

                CheckForChangesAndSetIcon();
                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// current parameter set
        /// The control uses an old model.  Disables setting of parameters independent of reading.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            // Access through these properties always throws; callers must use ParameterSets.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// original parameter set
        /// The control uses an old model.  Disables setting of parameters independent of reading.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Feed in the parameter set and display the parameter value in the control
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get { return m_PSets; }
            set
            {
                if (value != null)
                {
                    PSetMatchingSource original = null;
                    PSetMatchingSource updated = null;
                    // Only the first reference whose original and current sets are both
                    // PSetMatchingSource is taken; later references are ignored, and a null array
                    // leaves the control unchanged.
                    foreach (PSetReferences psetRef in value)
                    {
                        original = psetRef.OriginalPSet as PSetMatchingSource;
                        if (original != null)
                        {
                            updated = psetRef.CurrentPSet as PSetMatchingSource;
                            if (updated != null)
                            {
                                m_OriginalParamSet = original;
                                m_CurrentParamSet = updated;
                                // m_PSets holds a single entry created in the constructor, and it
                                // is kept pointing at the same sets as the two fields.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                //loop all the parameter sets and assign the corresponding parameter sets
                                DisplayLabels();
                                // populate the values
                                PopulateUIControl(m_CurrentParamSet);

                                // check if there is any change in the parameter set
                                CheckForChangesAndSetIcon();

                                // check if this parameter is valid, if not, show the error provider icon
                                ValidateCurrentParameterSet();

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True if showing the error provider icon
        /// False if not showing the error provider icon
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion

        /*
         * These utility methods perform the Window part of the MatchSourceControl
         */

        /// <summary>
        /// This method associates the controls with keys
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Both radio buttons carry the same key because together they edit the one Source
            // parameter.
            m_RadioButtonSequenceMass.Tag = PSetMatchingSource.KeySource;
            m_RadioButtonWorklist.Tag = PSetMatchingSource.KeySource;
            m_ChkBoxUseMasses.Tag = PSetMatchingSource.KeyUseMasses;
            m_ChkBoxUseSequences.Tag = PSetMatchingSource.KeyUseSequences;
            m_TxtBoxMasses.Tag = PSetMatchingSource.KeyMasses;

            /// set up the list that will be used to set the error provider 
            /// s list every time the target criteria is changed
            m_ListOfKeys.Add(PSetMatchingSource.KeySource);
            // These keys and the controls below are passed together to the shared error and
            // warning helper.
            m_ListOfKeys.Add(PSetMatchingSource.KeyUseMasses);
            m_ListOfKeys.Add(PSetMatchingSource.KeyUseSequences);
            m_ListOfKeys.Add(PSetMatchingSource.KeyMasses);

            /// add controls to the map
            m_ListOfControls.Add(m_RadioButtonWorklist);
            m_ListOfControls.Add(m_RadioButtonSequenceMass);
            m_ListOfControls.Add(m_ChkBoxUseSequences);
            m_ListOfControls.Add(m_ChkBoxUseMasses);
            m_ListOfControls.Add(m_TxtBoxMasses);
        }

        #region Event Handlers

        /// <summary>
        /// register all the event with its handler
        /// </summary>
        private void EnableEventHandlers()
        {
            m_TxtBoxMasses.Validating += new System.ComponentModel.CancelEventHandler(m_TxtBoxMasses_Validating);
            m_TxtBoxMasses.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_RadioButtonSequenceMass.Click += new EventHandler(m_RadioButton_Click);
            m_RadioButtonWorklist.Click += new EventHandler(m_RadioButton_Click);

            m_ChkBoxUseMasses.Click += new EventHandler(m_ChkBoxUseMasses_Click);
            m_ChkBoxUseSequences.Click += new EventHandler(m_ChkBoxUseSequences_Click);

            groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// disable event handlers when changing parameter sets
        /// </summary>
        private void DisableEventHandlers()
        {
            m_TxtBoxMasses.Validating -= new System.ComponentModel.CancelEventHandler(m_TxtBoxMasses_Validating);
            m_TxtBoxMasses.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_RadioButtonSequenceMass.Click -= new EventHandler(m_RadioButton_Click);
            m_RadioButtonWorklist.Click -= new EventHandler(m_RadioButton_Click);

            m_ChkBoxUseMasses.Click -= new EventHandler(m_ChkBoxUseMasses_Click);
            m_ChkBoxUseSequences.Click -= new EventHandler(m_ChkBoxUseSequences_Click);

            groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        #endregion

        /// <summary>
        /// This method is used to display all the field names
        /// </summary>
        private void DisplayLabels()
        {
            groupBox1.Text = BaseUtilities.GetResourceString("MatchSourceControl_MatchSource", true);
            m_RadioButtonSequenceMass.Text = BaseUtilities.GetEnumString(MatchSource.SequenceView, true);
            m_RadioButtonWorklist.Text = BaseUtilities.GetEnumString(MatchSource.OtherWorklist, true);

            m_ChkBoxUseSequences.Text = m_CurrentParamSet[PSetMatchingSource.KeyUseSequences].DisplayName;
            m_ChkBoxUseMasses.Text = m_CurrentParamSet[PSetMatchingSource.KeyUseMasses].DisplayName;

            m_LabelMassesInfo.Text = Properties.Resources.Label_MassesInfo;
        }

        /// <summary>
        /// Populate all the value from the parameter set
        /// </summary>
        /// <param name="paramSet">the parameter set contain all the values</param>
        private void PopulateUIControl(PSetMatchingSource paramSet)
        {
            if (paramSet != null)
            {
                // Handlers are detached while values are pushed into the controls so that setting
                // Checked or Text does not run the click or validating logic and write back into
                // the set; they must be reattached on every path before leaving.
                DisableEventHandlers();
                
                //get the source and display file criteria
                if (paramSet.Source == MatchSource.SequenceView)
                {
                    m_RadioButtonSequenceMass.Checked = true;
                    m_RadioButtonWorklist.Checked = false;                    
                }
                else if (paramSet.Source == MatchSource.OtherWorklist)
                {
                    m_RadioButtonSequenceMass.Checked = false;
                    m_RadioButtonWorklist.Checked = true;                    
                }
                //get the settings for chemical attributes
                m_ChkBoxUseMasses.Checked = paramSet.UseMasses;
                m_ChkBoxUseSequences.Checked = paramSet.UseSequences;
                // The box is filled from the parameter's value string, the same string the
                // Validating handler compares against to detect an unchanged entry.
                m_TxtBoxMasses.Text = paramSet[PSetMatchingSource.KeyMasses].ValueString;

                // Enabled state is set after the values so it reflects the set just loaded.
                EnableDisableControls(paramSet);

                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Marks each control whose parameter (named by the control's tag) differs from the original
        /// set with the change icon, showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            foreach (Control control in m_ListOfControls)
            {
                string key = control.Tag as string;
                if (key != null && m_CurrentParamSet.ContainsKey(key))
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[key].ValueString, m_ToolTip);
                }
            }
        }

        /// <summary>
        /// Shows the error of the control's parameter, if it has one.
        /// </summary>
        private void ProcessInvalidParameter(IParameterSet currentPSet, Control control)
        {
            UIControlUtilities.ProcessInvalidParameter(currentPSet, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        }

        /// <summary>
        /// Validate the current parameter sets
        /// Set the error provider icon accordingly 
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // On failure each control is checked against the set separately; on success the shared
            // helper updates icons for all keys and controls in the two parallel lists.
            if (m_CurrentParamSet.Validate() == false)
            {
                ProcessInvalidParameter(m_CurrentParamSet, m_TxtBoxMasses);
                ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUseMasses);
                ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUseSequences);
                ProcessInvalidParameter(m_CurrentParamSet, m_RadioButtonSequenceMass);
                ProcessInvalidParameter(m_CurrentParamSet, m_RadioButtonWorklist);
            }
            else
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
        }

        /// <summary>
        /// If user clicked the cancel button, current display and current parameter sets
        /// will be reset to be like history parameter sets
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(
                new Control[] { m_ChkBoxUseMasses, 
                                m_ChkBoxUseSequences,
                                m_RadioButtonWorklist,
                                m_RadioButtonSequenceMass,
                                m_TxtBoxMasses },m_ErrorProvider);
        }

        #region Timer Event
        /// <summary>
        /// handles the event when the timer ticks
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }
        #endregion

        /// <summary>
        /// Clearing icons related to the control
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// If user started dragging group box, this helps to bring the control to the focus
        /// </summary>
        /// <param name="sender">the dragged control</param>
        /// <param name="e">the parameter passed to </param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Forwarding the group box mouse down lets the control's own mouse handling run when
            // the user presses on the group box area.
            OnMouseDown(e);
        }

        /// <summary>
        /// Validate if user types the masses correctly
        /// </summary>
        private void m_TxtBoxMasses_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string userString = m_TxtBoxMasses.Text;
            ICoreList<double> prevMasses = m_CurrentParamSet.Masses;
            string prevString = m_CurrentParamSet[PSetMatchingSource.KeyMasses].ValueString;

            try
            {
                // The parsed list is written into the current set before the unchanged-text check,
                // so CheckForChangesAndSetIcon and validation below see the new masses.
                ICoreList<double> masses = ConverToDoubleList(userString);
                m_CurrentParamSet.Masses = masses;
                //if userString is the same as valueString, that means user does not change any value
                //then determines if user wants to go back to the control to check model warnings.
                //if user do not check it, it'll move on
                if (userString == prevString && !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TxtBoxMasses))
                {
                    e.Cancel = true;
                    return;
                }
                CheckForChangesAndSetIcon();

                //check if this parameter passes validation
                ValidateCurrentParameterSet();
            }
            catch (FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");

                // On a parse failure both the set and the text box are rolled back to the values
                // captured before the try, so the set never holds a partly parsed list.
                m_CurrentParamSet.Masses = prevMasses;
                m_TxtBoxMasses.Text = prevString;

                ClearIcons(m_TxtBoxMasses);

                string errorMsg = string.Format(CultureInfo.CurrentUICulture, " {0}{1}",
                                                    BaseUtilities.GetResourceString("Value_must_be", true),
                                                    m_OriginalParamSet[PSetMatchingSource.KeyMasses].LimitString(true));
                // Focus is held in the box (e.Cancel) only while icons are shown; with icons
                // hidden the bad text is silently replaced by the previous value and focus may
                // leave.
                if (m_ShowErrorProviderIcons == true)
                {
                    m_WarningProvider.SetError(m_TxtBoxMasses,
                        userString + BaseUtilities.GetResourceString("IS_Not_Valid_Value", true) + errorMsg);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TxtBoxMasses, string.Format(CultureInfo.CurrentUICulture,
                       " {0}{1}{2}", userString, BaseUtilities.GetResourceString("IS_Not_Valid_Value", true), errorMsg));
                    // The timer is started after the warning is set; its tick is handed to the
                    // shared timer handler.
                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    e.Cancel = true;
                }
            }
            catch (SystemException exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, "");

                // Other system exceptions, such as those raised by the Masses setter, get the same
                // rollback, with the exception text as the message instead of the limit string.
                m_CurrentParamSet.Masses = prevMasses;
                m_TxtBoxMasses.Text = prevString;

                ClearIcons(m_TxtBoxMasses);

                if (m_ShowErrorProviderIcons == true)
                {
                    m_WarningProvider.SetError(m_TxtBoxMasses, string.Format(CultureInfo.CurrentUICulture, " {0}{1}{2}",
                        userString, BaseUtilities.GetResourceString("IS_Not_Valid_Value", true), exception.Message));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TxtBoxMasses, userString + BaseUtilities.GetResourceString("IS_Not_Valid_Value", true) + exception.Message);
                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// if in the UI there is any change from now, error provider icon will be 
        /// clear. 
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;

            // If the box already shows an error or warning, each keystroke clears the icons and
            // fires the event again; otherwise the event fires only once per control lifetime,
            // guarded by m_EventRaised.
            if (m_ErrorProvider.GetError(control) != string.Empty || m_WarningProvider.GetError(control) != string.Empty)
            {
                ClearIcons(control);

                // The event is fired asynchronously, so listeners run after this key press has
                // been handled.
                EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                if (m_EventRaised == false)
                {
                    EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }
        }

        #region User activities to change the current parameter sets accordingly

        /// <summary>
        /// radio button for MatchSource
        /// </summary>
        private void m_RadioButton_Click(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                RadioButton button = sender as RadioButton;

                if (button == m_RadioButtonSequenceMass)
                {
                    m_CurrentParamSet.Source = MatchSource.SequenceView;
                }
                else if (button == m_RadioButtonWorklist)
                {
                    m_CurrentParamSet.Source = MatchSource.OtherWorklist;
                }

                // Changing the source changes which inputs may be edited, so enabled state is
                // refreshed before the change icon and validation.
                EnableDisableControls(m_CurrentParamSet);

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// checkbox for using sequences
        /// </summary>
        private void m_ChkBoxUseSequences_Click(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                m_CurrentParamSet.UseSequences = m_ChkBoxUseSequences.Checked;

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// checkbox for using masses
        /// </summary>
        private void m_ChkBoxUseMasses_Click(object sender, EventArgs e)
        {
            if (m_CurrentParamSet != null)
            {
                m_CurrentParamSet.UseMasses = m_ChkBoxUseMasses.Checked;
                
                // The mass box is only editable while Use Masses is checked under the sequence
                // view source.
                EnableDisableControls(m_CurrentParamSet);
                
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        } 

        #endregion
        /// <summary>
        /// enable or diable control accordingly
        /// </summary>
        private void EnableDisableControls(PSetMatchingSource paramSet)
        {
            if (paramSet != null)
            {
                //Set status if Use MaSequence View is selected
                if (paramSet.Source == MatchSource.SequenceView)
                {
                    m_ChkBoxUseMasses.Enabled = true;
                    if (paramSet.UseMasses)
                    {
                        m_TxtBoxMasses.Enabled = true;
                    }
                    else
                    {
                        m_TxtBoxMasses.Enabled = false;
                    }

                    m_ChkBoxUseSequences.Enabled = true;
                }
                else if (paramSet.Source == MatchSource.OtherWorklist)
                {
                    m_ChkBoxUseMasses.Enabled = false;
                    m_ChkBoxUseSequences.Enabled = false;
                    m_TxtBoxMasses.Enabled = false;                    
                }
            }
        }
        /// <summary>
        /// converts the user input to double list
        /// </summary>
        /// <param name="userString">contains all the user input masses</param>
        /// <returns>List of double</returns>
        private ICoreList<double> ConverToDoubleList(string userString)
        {
            ICoreList<double> masses = new CoreList<double>();

            // An empty box yields an empty list rather than an error; a string of only separators
            // also yields an empty list because empty entries are removed.
            if (userString != string.Empty)
            {
                try
                {
                    string[] separater = new string[] { CultureInfo.CurrentCulture.TextInfo.ListSeparator };
                    string[] masseString = userString.Split(separater, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string value in masseString)
                    {
                        ((ICollection<double>)masses).Add(Convert.ToDouble(value));                        
                    }
                }
                catch
                {
                    // Any parse failure, including overflow or a badly formed number, is rethrown
                    // as FormatException so the Validating handler takes its FormatException
                    // branch and shows the allowed range.
                    throw new System.FormatException();
                }
            }

            return masses;
        }

        /// <summary>
        /// clean up the memory, dispose all the genrated objects
        /// </summary>
        /// <param name="disposing">true/false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    
}
