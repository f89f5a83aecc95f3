/*
 * Binds two combo boxes, one for the device and one for the signal, to an extracted-chromatogram
 * parameter set (PSetExtractChrom) and keeps them in step with it in both directions. Assigning
 * ParameterSets stores an original and a current set, fills the combos from the current set, marks
 * differences from the original with change icons, validates, and subscribes to the current set's
 * change event. User edits flow back through the combo handlers into the current set, then through
 * the same icon and validation steps. The control detaches its own handlers while it fills the
 * combos, so that filling them does not write values back into the set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using System.Diagnostics;
using System.ComponentModel;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Threading;
using Agilent.MassSpectrometry.EventHandlers;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    // ----------------------------------------------------------
    // <summary>
    // Instrument Curve Parameter Control
    // </summary>
    // ----------------------------------------------------------
    public partial class InstrumentCurveControl : BaseUIParamControl, IParamControl
    {
        #region Members
        /// <summary>
        /// The switch is static, so every instance shares it; the entry and exit lines in the
        /// interface members are written only when it is at Info level or higher.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("InstrumentCurveControl", "InstrumentCurveControl debugging");
        /// <summary>
        /// Baseline used to decide which controls get a change icon; this control reads it and
        /// never writes it.
        /// </summary>
        private PSetExtractChrom m_OriginalParamSet;
        /// <summary>
        /// The set the combos edit; the combo handlers write device, ordinal and signal values into
        /// it.
        /// </summary>
        private PSetExtractChrom m_CurrentParamSet;
        /// <summary>
        /// Lets PartialDataChangeEvent fire only once per editing run; the ParameterSets setter
        /// clears it.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// Every error, change and warning provider update below is skipped while this is false.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        #endregion //Members

        #region Constructor
        // ----------------------------------------------------------
        // <summary>
        // Constructor
        // </summary>
        // ----------------------------------------------------------
        public InstrumentCurveControl()
        {
            // InitializeComponent must run first because the next two calls reach the combo boxes
            // it creates.
            InitializeComponent();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            // A single slot; the ParameterSets setter fills it with the matching original and
            // current pair.
            m_PSets = new PSetReferences[1];
        } // InstrumentCurveControl
        #endregion //Constructor

        #region IParamControl Members
        //-----------------------------------------------------
        /// <summary>
        /// Forces validation to occur when YOU decide, not when
        /// .Net Windows Forms engine decides
        /// </summary>
        //-----------------------------------------------------
        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The finally block writes the finish trace even if the validation throws.
                DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        } // IParamControl.ForceValidation

        //-----------------------------------------------------
        /// <summary>
        /// Determines if the values in these parameter sets are the same.
        /// </summary>
        /// <returns></returns>
        //-----------------------------------------------------
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The result passes through unchanged; only tracing is added around it.
                return AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        } // IParamControl.AreParameterSetsEqual

        //-----------------------------------------------------
        /// <summary>
        /// Set the control back to its default state
        /// </summary>
        //-----------------------------------------------------
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // make the change
                if ( SetParameterSetsToDefault() )
                {
                    // The combos are refilled before the icon check because
                    // CheckForChangesAndSetIcon compares the original values against the combo
                    // items.
                    PopulateUIControl(m_CurrentParamSet);

                    // check for change + set Icon
                    CheckForChangesAndSetIcon();

                    // clean Error provider messages
                    ResetErrorState();

                    // perform a validation
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        } // IParamControl.Default

        //-----------------------------------------------------
        /// <summary>
        /// Error message in case validation fails to keep the GUI/ValidationInfo in sync
        /// </summary>
        //-----------------------------------------------------
        string IParamControl.ErrorMessage
        {
            get
            {
                // CheckValidation writes this field when the device or signal key fails
                // validation.
                return m_ErrorInfo;
            }
        } // IParamControl.ErrorMessage

        //-----------------------------------------------------
        /// <summary>
        /// Performs validation checks on current parameter sets
        /// </summary>
        /// <returns></returns>
        //-----------------------------------------------------
        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        } // IParamControl.IsCurrentSetValid()

        //-----------------------------------------------------
        /// <summary>
        /// Set the display back to the original state
        /// </summary>
        //-----------------------------------------------------
        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // make the change
                if ( ResetUIControl() )
                {

                    // The steps run in the same order as in Default, and only when ResetUIControl
                    // reports success.
                    PopulateUIControl(m_CurrentParamSet);

                    // check for change + set Icon
                    CheckForChangesAndSetIcon();

                    // clean Error provider messages
                    ResetErrorState();

                    // Errors are cleared first, so only the messages from this validation stay
                    // visible.
                    ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        //-----------------------------------------------------
        /// <summary>
        /// The IPset that this control monitors
        /// </summary>
        //-----------------------------------------------------
        IParameterSet IParamControl.CurrentParameterSet
        {
            // Single-set access is not supported; callers must use ParameterSets.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        //-----------------------------------------------------
        /// <summary>
        /// Encapsulates the parameter sets being monitored by this control.
        /// Only used for legacy parameter set clone mode currently.
        /// </summary>
        //-----------------------------------------------------
        IParameterSet IParamControl.OriginalParameterSet
        {
            // Throws in both directions, like CurrentParameterSet.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        //-----------------------------------------------------
        /// <summary>
        /// The sets that this control monitors.  This control should support
        /// any combination of orignal and current parameter sets.
        /// </summary>
        //-----------------------------------------------------
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                // Holds the pair chosen by the setter, or an unfilled slot if no set has been
                // assigned yet.
                return m_PSets;
            }
            set
            {
                // bail out;
                if ( value == null )
                    return;

                // The entries are scanned in order, and the first one whose original and current
                // sets are both PSetExtractChrom is used; later entries are ignored. If no entry
                // matches, the control keeps its earlier state.
                PSetExtractChrom originalPset = null;
                PSetExtractChrom currentPset = null;

                // find EIC paramterset    
                foreach (PSetReferences psetRef in value)
                {
                    originalPset = psetRef.OriginalPSet as PSetExtractChrom;
                    if (originalPset != null)
                    {
                        currentPset = psetRef.CurrentPSet as PSetExtractChrom;
                        if (currentPset != null)
                        {
                            m_OriginalParamSet = originalPset;
                            m_CurrentParamSet = currentPset;

                            m_PSets[0].OriginalPSet = m_OriginalParamSet;
                            m_PSets[0].CurrentPSet = m_CurrentParamSet;
                                
                            // The labels are set here from the resources rather than in the
                            // constructor.
                            DisplayLabels();
                            PopulateUIControl(m_CurrentParamSet);

                            // check for change + set Icon
                            CheckForChangesAndSetIcon();

                            // perform a validation
                            ValidateCurrentParameterSet();

                            // Clearing the flag lets the next key press in the device combo raise
                            // PartialDataChangeEvent again.
                            m_EventRaised = false;  // reset the flag
                            ( m_CurrentParamSet as ParameterSet ).ParameterChangedEvent -= new ParameterChangedEventHandler( m_CurrentParamSet_ParameterChangedEvent );
                            ( m_CurrentParamSet as ParameterSet ).ParameterChangedEvent += new ParameterChangedEventHandler( m_CurrentParamSet_ParameterChangedEvent );
                            // The handler is removed before it is added, so assigning the same set
                            // twice does not subscribe it twice.
                            break;
                        }
                    }
                }
            }
        } // IParamControl.ParameterSets

        /// <summary>
        /// Reacts to device changes made to the current set from outside the control, and only for
        /// RT chromatograms. The loop does not break, so if one event lists both the device key and
        /// the ordinal key, the refresh runs twice.
        /// </summary>
        private void m_CurrentParamSet_ParameterChangedEvent( object sender, ParameterChangedEventArgs args )
        {
            // act only when chrom type is rt
            if ( m_CurrentParamSet.ChromatogramType != ChromType.RTChrom )
                return;

            // The keys of the parameters changed in this event; only the device name and ordinal
            // keys are acted on.
            string[] parameterKeys = args.ChangedParameterUsageKeys;
            for (int i = 0; i < parameterKeys.Length; i++)
            {
                if (parameterKeys[i] == PSetExtractChrom.KeyDeviceName || parameterKeys[i] == PSetExtractChrom.KeyOrdinalNumber)
                {
                    // The handler is detached while Text is set; otherwise the change would run
                    // Validating and write the value back into the set.
                    m_ComboDevice.SelectedIndexChanged -= new EventHandler(m_ComboDevice_SelectedIndexChanged);
                    // The display string is the device name followed directly by the ordinal; for
                    // example, DeviceA with ordinal 2 gives "DeviceA2".
                    m_ComboDevice.Text = m_CurrentParamSet.DeviceName + m_CurrentParamSet.OrdinalNumber.ToString(System.Globalization.CultureInfo.CurrentUICulture);
                    m_ComboDevice.SelectedIndexChanged += new EventHandler(m_ComboDevice_SelectedIndexChanged);
                    // With a single device the list is fixed (DropDownList); with several, free
                    // text is allowed (DropDown) so an ordinal can be typed.
                    if (!m_CurrentParamSet.MultipleDevicesPresent)
                        m_ComboDevice.DropDownStyle = ComboBoxStyle.DropDownList;
                    else
                        m_ComboDevice.DropDownStyle = ComboBoxStyle.DropDown;
                    // The signal list depends on the device, so it is rebuilt after each device
                    // change.
                    SetSignalNames(m_CurrentParamSet);
                }
            }
        }

        #region IParamControl Members
        //-----------------------------------------------------
        /// <summary>
        /// Enables/Disables the ErrorProvider icon
        /// </summary>
        //-----------------------------------------------------
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        #endregion

        #region PartialDataChangeEvent
        /// <summary>
        /// The backing delegate for PartialDataChangeEvent; ThrowPartialDataChangeEvent passes it
        /// to EventHelper.FireEventAsynchronously.
        /// </summary>
        private ParamControlPartialDataEventHandler PartialDataChangeEventHandler;
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            // Adds a handler without a lock: it builds the combined delegate from a snapshot, and
            // CompareExchange stores it only if the field still holds that snapshot. If another
            // thread changed the field meanwhile, the loop retries with the newer value.
            add
            {
                ParamControlPartialDataEventHandler prevEventHander;
                ParamControlPartialDataEventHandler currentHandler = PartialDataChangeEventHandler;
                do
                {
                    prevEventHander = currentHandler;
                    ParamControlPartialDataEventHandler newHandler;
                    newHandler = ( ParamControlPartialDataEventHandler ) Delegate.Combine( prevEventHander, value );
                    currentHandler = Interlocked.CompareExchange( ref PartialDataChangeEventHandler, newHandler, prevEventHander );
                }
                while ( currentHandler != prevEventHander );
            }
            // Uses the same compare-and-retry loop as add, with Delegate.Remove in place of
            // Delegate.Combine.
            remove
            {
                ParamControlPartialDataEventHandler prevEventHander;
                ParamControlPartialDataEventHandler currentHandler = PartialDataChangeEventHandler;
                do
                {
                    prevEventHander = currentHandler;
                    ParamControlPartialDataEventHandler newHandler;
                    newHandler = ( ParamControlPartialDataEventHandler ) Delegate.Remove( prevEventHander, value );
                    currentHandler = Interlocked.CompareExchange( ref PartialDataChangeEventHandler, newHandler, prevEventHander );
                }
                while ( currentHandler != prevEventHander );
            }
        }
        #endregion
        #endregion //IParamControl Members        

        #region private methods
        /// <summary>
        /// Each combo's Tag records the parameter key that combo edits.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_ComboDevice.Tag = PSetExtractChrom.KeyDeviceName;
            m_ComboSignal.Tag = PSetExtractChrom.KeySignalName;
        }


        /// <summary>
        /// Must stay paired with DisableEventHandlers; adding a handler twice would make it run
        /// twice for each event.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_ComboDevice.Validating += new System.ComponentModel.CancelEventHandler( this.m_ComboDevice_Validating );
            m_ComboDevice.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_ComboDevice.SelectedIndexChanged += new EventHandler( m_ComboDevice_SelectedIndexChanged );
            m_ComboSignal.SelectedIndexChanged += new EventHandler(this.m_ComboSignal_SelectedIndexChanged);
        }
        /// <summary>
        /// Removes all four handlers, including Validating, so that filling the combos by code
        /// triggers no writes or validation.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_ComboDevice.Validating -= new System.ComponentModel.CancelEventHandler(this.m_ComboDevice_Validating);
            m_ComboDevice.KeyPress -= new KeyPressEventHandler( ThrowPartialDataChangeEvent );
            m_ComboDevice.SelectedIndexChanged -= new EventHandler( m_ComboDevice_SelectedIndexChanged );
            m_ComboSignal.SelectedIndexChanged -= new EventHandler(this.m_ComboSignal_SelectedIndexChanged);

        }
        /// <summary>
        /// The timer is handed to UIControlUtilities during validation; each tick stops it, but
        /// only while icons are shown.
        /// </summary>
        private void m_Timer_Tick( object sender, EventArgs e )
        {
            if (m_ShowErrorProviderIcons)
            {
                m_Timer.Stop();
                m_Timer.Enabled = false;
            }
        }

        /// <summary>
        /// Replaces all items; callers pass only arrays that are not null.
        /// </summary>
        private void FillDeviceNames( string[] deviceNames )
        {
            m_ComboDevice.Items.Clear();
            for ( int loopID = 0; loopID < deviceNames.Length; loopID++ )
            {
                m_ComboDevice.Items.Add( deviceNames[loopID] );
            }
        }

        /// <summary>
        /// Names and descriptions are paired by index, so signalDesc must be at least as long as
        /// signalName.
        /// </summary>
        private void FillSignalDescription( string[] signalName, string[] signalDesc )
        {
            m_ComboSignal.Items.Clear();
            for ( int loopID = 0; loopID < signalName.Length; loopID++ )
            {
                ListMember signalItem = new ListMember( signalName[loopID], signalDesc[loopID] );
                m_ComboSignal.Items.Add( signalItem );
            }
        }

        /// <summary>
        /// Fills the signal combo and selects the set's current signal. A null name-description
        /// array disables the combo and clears its icons.
        /// </summary>
        private void SetSignalNames( PSetExtractChrom paramSet )
        {
            string[] signalName;
            string[] signalDesc;
            string[] signalNameDesc;
            bool found = false;

            signalName = paramSet.GetSignalName( StoredDataType.PumpChanAbsTime );
            signalDesc = paramSet.GetSignalDescription( StoredDataType.PumpChanAbsTime );
            signalNameDesc = paramSet.GetSignalNameDescription( StoredDataType.PumpChanAbsTime );
            if ( signalNameDesc != null )
            {
                FillSignalDescription( signalName, signalDesc );
                int loopID = 0;
                // The loop runs up to signalNameDesc.Length but indexes signalName, so both arrays
                // must have matching lengths. For names ["A","B"] with SignalName "B", loopID
                // stops at 1.
                for ( loopID = 0; loopID < signalNameDesc.Length; loopID++ )
                {
                    if ( paramSet.SignalName == signalName[loopID] )
                    {
                        found = true;
                        break;
                    }
                }
                if ( found == true )
                {
                    m_ComboSignal.SelectedIndexChanged -= new EventHandler( this.m_ComboSignal_SelectedIndexChanged );
                    // The handler is detached so that selecting the stored signal does not write
                    // it back to the set.
                    m_ComboSignal.SelectedIndex = loopID;
                    m_ComboSignal.SelectedIndexChanged += new EventHandler( this.m_ComboSignal_SelectedIndexChanged );
                }
                else if ( m_ComboSignal.Items.Count > 0 )
                {
                    // If the stored signal is not in the list, the first item is selected. This
                    // writes the first item's name into the set only if the selection handler is
                    // attached at that moment; PopulateUIControl detaches it before calling this
                    // method.
                    m_ComboSignal.SelectedIndex = 0;
                }
                m_ComboSignal.Enabled = true;
            }
            else
            {
                m_ComboSignal.Enabled = false;
                ClearIcons( m_ComboSignal );
            }
        }

        private void DisplayLabels()
        {
            m_LabelDevice.Text = Properties.Resources.Device;
            m_LabelSignal.Text = Properties.Resources.Signal;
        }

        /// <summary>
        /// Refills both combos from paramSet with all handlers detached. A null paramSet leaves the
        /// combos unchanged, and a null device list keeps the old items.
        /// </summary>
        private void PopulateUIControl( PSetExtractChrom paramSet )
        {
            DisableEventHandlers();
            if ( paramSet != null )
            {
                if ( !paramSet.MultipleDevicesPresent )
                    m_ComboDevice.DropDownStyle = ComboBoxStyle.DropDownList;
                else
                    m_ComboDevice.DropDownStyle = ComboBoxStyle.DropDown;
                string[] deviceNames = null;
                deviceNames = paramSet.GetDeviceDisplayStrings(StoredDataType.PumpChanAbsTime);
                if ( deviceNames != null )
                {
                    FillDeviceNames( deviceNames );
                }
                // The text is built in the same name-plus-ordinal format as the items so that it
                // can match one of them.
                m_ComboDevice.Text = paramSet.DeviceName + paramSet.OrdinalNumber.ToString(System.Globalization.CultureInfo.CurrentUICulture);
                SetSignalNames( paramSet );
            }
            EnableEventHandlers();
        }

        //set Modify Icon
        private void CheckForChangesAndSetIcon()
        {
            // Passes the original device, and then the original signal, to UIControlUtilities as
            // display strings. If the original value is not among the combo items, the
            // NotApplicable resource text is passed in its place.
            if (m_ShowErrorProviderIcons)
            {
                bool isItPresentInList = false;
                // Requires m_OriginalParamSet to be assigned, which the ParameterSets setter does.
                string OrigCapFixedEICParamSetDisplayStr = m_OriginalParamSet.DeviceName + m_OriginalParamSet.OrdinalNumber.ToString(System.Globalization.CultureInfo.CurrentUICulture);
                for (int index = 0; index < m_ComboDevice.Items.Count; index++)
                {
                    if (OrigCapFixedEICParamSetDisplayStr == m_ComboDevice.Items[index].ToString())
                    {
                        isItPresentInList = true;
                        break;
                    }
                }
                if (!isItPresentInList)
                {
                    OrigCapFixedEICParamSetDisplayStr = Properties.Resources.InstrumentCurveControl_NotApplicable;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(
                    m_CurrentParamSet,
                    m_OriginalParamSet,
                    m_ComboDevice,
                    m_ErrorProvider,
                    m_ChangeProvider,
                    m_WarningProvider,
                    OrigCapFixedEICParamSetDisplayStr,
                    m_ToolTip
                    );
                // A disabled signal combo was cleared in SetSignalNames, so it gets no change
                // icon.
                if ( m_ComboSignal.Enabled )
                {
                    isItPresentInList = false;
                    // Uses the same "name:description" format as ListMember.ToString so that it
                    // can match the items.
                    OrigCapFixedEICParamSetDisplayStr = m_OriginalParamSet.SignalName + ":" + m_OriginalParamSet.SignalDescription;
                    for ( int index = 0; index < m_ComboSignal.Items.Count; index++ )
                    {
                        if ( OrigCapFixedEICParamSetDisplayStr == m_ComboSignal.Items[index].ToString() )
                        {
                            isItPresentInList = true;
                            break;
                        }
                    }
                    if ( !isItPresentInList )
                    {
                        OrigCapFixedEICParamSetDisplayStr = Properties.Resources.InstrumentCurveControl_NotApplicable;
                    }
                    UIControlUtilities.CheckForChangedParamAndSetIcon(
                        m_CurrentParamSet,
                        m_OriginalParamSet,
                        m_ComboSignal,
                        m_ErrorProvider,
                        m_ChangeProvider,
                        m_WarningProvider,
                        OrigCapFixedEICParamSetDisplayStr,
                        m_ToolTip
                        );
                }
            }
        }

        //reset error info with all error providers
        private void ResetErrorState()
        {
            // Clears only the error provider; change and warning icons stay as they are.
            if (m_ShowErrorProviderIcons)
            {
                m_ErrorProvider.SetError( m_ComboDevice, string.Empty );
                m_ErrorProvider.SetError( m_ComboSignal, string.Empty );
            }
        }

        /// <summary>
        /// Looks up the parameter by key in the current set. If it is invalid, stores the message
        /// in m_ErrorInfo, clears the control's other icons, and shows the error. A valid key
        /// leaves the control unchanged.
        /// </summary>
        private void CheckValidation( string key, Control control )
        {
            if ( !( m_CurrentParamSet as ParameterSet )[key].IsValid )
            {
                m_ErrorInfo = ( m_CurrentParamSet as ParameterSet )[key].ValidationMessage;
                ClearIcons( control );
                if (m_ShowErrorProviderIcons)
                {
                    m_ErrorProvider.SetError( control, m_ErrorInfo );
                    UIControlUtilities.SetToolTip( m_ToolTip, control, m_ErrorInfo );
                }
            }
        }

        //checks whether any parameter value is not valid and set it error provider
        private void ValidateCurrentParameterSet()
        {
            // Validates the whole set. Only the device and signal keys are then mapped to
            // controls, so a failure on any other key shows no icon here.
            if ( ( m_CurrentParamSet as Parameter ).Validate() )
            {
                ResetErrorState();
            }
            else
            {
                CheckValidation( PSetExtractChrom.KeyDeviceName, m_ComboDevice );
                CheckValidation( PSetExtractChrom.KeySignalName, m_ComboSignal );
            }
        }

        //clean error and modify provider icons
        private void ClearIcons( Control control )
        {
            if (m_ShowErrorProviderIcons)
            {
                // Clears the error, change and warning icons and the tooltip for the one control
                // passed in.
                UIControlUtilities.ClearIcons( control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip );
            }
        }

        /// <summary>
        /// Runs on key presses in the device combo to tell listeners that an edit is under way.
        /// </summary>
        private void ThrowPartialDataChangeEvent( object sender, KeyPressEventArgs e )
        {
            Control control = sender as Control;

            // don't raise multiple events
            if ( m_ErrorProvider.GetError( control ) != "" || m_WarningProvider.GetError( control ) != "" )
            {
                ClearIcons( control );
                EventHelper.FireEventAsynchronously( PartialDataChangeEventHandler, this, EventArgs.Empty );
                return;
            }

            // Otherwise only the first key press fires, until the ParameterSets setter clears the
            // flag.
            if ( !m_EventRaised )
            {
                EventHelper.FireEventAsynchronously( PartialDataChangeEventHandler, this, EventArgs.Empty );
                m_EventRaised = true;
            }
        }

        //setting single signal parameters from signalCombobox 
        private void m_ComboSignal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is selected; the icons and validation are still
            // refreshed in that case.
            ListMember lm = m_ComboSignal.SelectedItem as ListMember;
            if ( lm != null )
            {
                m_CurrentParamSet.SignalName = lm.SignalName;
                m_CurrentParamSet.SignalDescription = lm.SignalDescription;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        /// <summary>
        /// One signal entry. ToString gives "name:description", which is both the text the combo
        /// shows and the string CheckForChangesAndSetIcon compares against.
        /// </summary>
        internal class ListMember
        {
            string m_SignalName;
            string m_SignalDescription;
            public ListMember( string SignalName, string SignalDescription )
            {
                m_SignalName = SignalName;
                m_SignalDescription = SignalDescription;
            }
            public string SignalName
            {
                get { return m_SignalName; }
            }
            public string SignalDescription
            {
                get { return m_SignalDescription; }
            }
            public override string ToString()
            {
                return m_SignalName + ":" + m_SignalDescription;
            }
        }
        /// <summary>
        /// Splits a display string into its last character, which is parsed as the ordinal, and the
        /// rest, which is the name; for example, "DeviceA2" gives "DeviceA" and 2. A last character
        /// that is not a digit throws FormatException, and an empty string throws
        /// IndexOutOfRangeException. Both are SystemException, which the Validating handler
        /// catches.
        /// </summary>
        private void SepAndAssignNameNum( string displayString, bool bPresentInCombo )
        {
            string deviceName = null;
            long ordinalNum = Convert.ToInt64( displayString[displayString.Length - 1].ToString(), CultureInfo.CurrentUICulture );
            deviceName = displayString.Remove( displayString.Length - 1 );
            // A string that matches a combo item is applied directly by
            // UpdateDeviceNameOrdinalNumber.
            if ( bPresentInCombo )
            {
                m_CurrentParamSet.UpdateDeviceNameOrdinalNumber( deviceName, ordinalNum );
            }
            else
            {
                bool deviceNameFound = false;
                string[] existingDevNames;
                // Typed text is accepted if some existing device display string, with its last
                // character removed, contains the typed name.
                existingDevNames = m_CurrentParamSet.GetDeviceDisplayStrings(StoredDataType.PumpChanAbsTime);
                if ( existingDevNames != null )
                {
                    for ( int loopID = 0; loopID < existingDevNames.Length; loopID++ )
                    {
                        string tempStr = existingDevNames[loopID].ToString();
                        tempStr = tempStr.Remove( tempStr.Length - 1 );
                        if ( tempStr.Contains( deviceName ) )
                        {
                            deviceNameFound = true;
                            break;
                        }
                    }
                }
                // Example: existing ["DeviceA1"] and typed "DeviceA3" give a match with an ordinal
                // in the range 1 to 9. If GetMultipleDevicesPresent("DeviceA") returns false, the
                // ordinal stored is 1, not 3.
                if ( deviceNameFound && ordinalNum >= 1 && ordinalNum <= 9 )
                {
                    m_CurrentParamSet.DeviceName = deviceName;
                    if ( m_CurrentParamSet.GetMultipleDevicesPresent( deviceName ) )
                        m_CurrentParamSet.OrdinalNumber = ordinalNum;
                    else
                        m_CurrentParamSet.OrdinalNumber = 1;
                }
                else
                {
                    throw new SystemException( Properties.Resources.InstrumentCurveControl_EitherDevNmOrOridinalNmIncorrect );
                }
            }
        }
        /// <summary>
        /// A selection runs the same path as leaving the control, but the Cancel result is thrown
        /// away here.
        /// </summary>
        private void m_ComboDevice_SelectedIndexChanged( object sender, EventArgs e )
        {
            CancelEventArgs cancelEventArgs = new CancelEventArgs();
            m_ComboDevice_Validating( this, cancelEventArgs );
        }
        /// <summary>
        /// Accepts either an exact match with a device display string or, when several devices are
        /// present, free text. Anything else throws, which shows the error state and rolls the set
        /// and the text back to preVal.
        /// </summary>
        private void m_ComboDevice_Validating( object sender, CancelEventArgs e )
        {
            string deviceName = m_ComboDevice.Text;
            // preVal is captured before any change so that the catch block can restore it.
            string preVal = m_CurrentParamSet.DeviceName + m_CurrentParamSet.OrdinalNumber.ToString(System.Globalization.CultureInfo.CurrentUICulture);
            string[] existingDevNames;

            try
            {
                existingDevNames = m_CurrentParamSet.GetDeviceDisplayStrings(StoredDataType.PumpChanAbsTime);
                if ( existingDevNames != null )
                {
                    bool deviceNameFound = false;
                    for ( int index = 0; index < existingDevNames.Length; index++ )
                    {
                        if ( existingDevNames[index] == deviceName )
                        {
                            deviceNameFound = true;
                            break;
                        }
                    }
                    if ( deviceNameFound || m_CurrentParamSet.MultipleDevicesPresent )
                    {
                        SepAndAssignNameNum( deviceName, deviceNameFound );
                        if ( m_ShowErrorProviderIcons )
                        {
                            // If the stored ordinal was forced to 1, the text no longer matches,
                            // so the warning check is skipped.
                            if ( deviceName == m_CurrentParamSet.DeviceName +
                                m_CurrentParamSet.OrdinalNumber.ToString(System.Globalization.CultureInfo.CurrentUICulture) )
                            {
                                // A false result from HandleWarnings cancels leaving the control
                                // and returns before the icon and validation refresh.
                                if ( !UIControlUtilities.HandleWarnings( m_Timer, m_WarningProvider, m_ComboDevice ) )
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new SystemException( Properties.Resources.InstrumentCurveControl_TheSpecifiedDeviceNotPresent );
                    }
                }
                else
                {
                    throw new SystemException( Properties.Resources.InstrumentCurveControl_TheSpecifiedDeviceNotPresent );
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch ( SystemException ex )
            {
                // Cancel is set only while icons are shown; otherwise the user can leave the
                // control after the value has been rolled back.
                if (m_ShowErrorProviderIcons)
                {
                    UIControlUtilities.UpdateControlStateOnException(
                        m_ComboDevice,
                        m_ErrorProvider,
                        m_ChangeProvider,
                        m_WarningProvider,
                        m_Timer,
                        ex.Message,
                        m_ToolTip
                        );
                    e.Cancel = true;
                }
                // Restores the previous name and ordinal through the exact-match path, then puts
                // the previous text back in the combo.
                SepAndAssignNameNum( preVal, true );
                m_ComboDevice.Text = preVal;
            }
        }
        #endregion

    } //  InstrumentCurveControl
} // Agilent.MassSpectrometry.DataAnalysis
