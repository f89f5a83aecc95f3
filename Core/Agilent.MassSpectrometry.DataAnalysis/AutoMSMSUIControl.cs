/*
 * Edits a PSetFindCpdsAutoMsMs parameter set in a Windows Forms user control. Each input control
 * carries a parameter key in its Tag, is filled from the current set, and writes back into that
 * set when the user validates, clicks or picks a value. The host hands over an original and a
 * current set through IParamControl.ParameterSets. That setter refills the UI with the event
 * handlers detached and then attaches them; Default and Reset refill the UI from what the base
 * class restores. Every accepted edit ends with CheckForChangesAndSetIcon, which marks values that
 * differ from the original set, and then ValidateCurrentParameterSet, which puts error icons on
 * invalid ones. Rejected input restores the previous value, shows a warning icon and tooltip, and
 * starts m_Timer. The handlers share m_ErrorInfo, m_EventRaised and the three icon providers.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;

using Agilent.MassSpectrometry.CoreResources;

using Agilent.MassSpectrometry.Navigators;
using Agilent.MassSpectrometry.DataAccess.ReadOnly;
using Agilent.MassSpectrometry.DataAccess.ReadWrite;
using CoreUIResources = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Summary description for AutoMSMSUIControl.
    /// </summary>
    public class AutoMSMSUIControl : BaseUIParamControl, IParamControl
    {
        #region Local Data members
        /// <summary>
        /// The working set that every handler writes user input into. It is replaced only by the
        /// ParameterSets setter and is read by nearly every method here, so most handlers assume it
        /// is not null.
        /// </summary>
        private PSetFindCpdsAutoMsMs m_CurrentParamSet;
        /// <summary>
        /// The reference set used for comparison. CheckForChangesAndSetIcon compares each tagged
        /// control against it, and the validating handlers take their limit text (LimitString) from
        /// it for warning messages.
        /// </summary>
        private PSetFindCpdsAutoMsMs m_OriginalParamSet;
        /// <summary>
        /// Set once a keystroke on a control without icons has raised PartialDataChangeEvent, so
        /// later keystrokes stay quiet. Default and Reset clear it; the ParameterSets setter does
        /// not.
        /// </summary>
        private bool m_EventRaised = false;

        /// <summary>
        /// Variable to control the ShowErrorProviderIcons for this control.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        #endregion

        #region Constructors and Destructor
        /// <summary>
		/// Constructor for the user control.
		/// </summary>
        public AutoMSMSUIControl()
        {

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Tags every input control with its parameter key before any set is assigned. The
            // change check, the list parser and the checkbox handler all find their parameter
            // through these tags.
            AssociateControlsWithParamters();

            // Each tick is handed to UIControlUtilities.HandleTimerEvent. The validating handlers
            // start the timer after showing a warning.
            m_Timer.Tick += new System.EventHandler(m_Timer_Tick);

            // One slot only. The ParameterSets setter stores the chosen original/current pair in
            // element 0, and the getter returns this array to the host.
            m_PSets = new PSetReferences[1];
            
            // Group and label captions come from the localized resource class. The fragment-filter
            // captions are set later in DisplayLabels because one of them is read from the
            // parameter set itself.
            groupBox1.Text = CoreUIResources.AutoMSMSUIControl_CompoundIdentification;        
            groupBox2.Text = CoreUIResources.AutoMSMSUIControl_PersistentBackgroundCompounds;
            lblRetentionTime.Text = CoreUIResources.AutoMSMSUIControl_RetentionTimeWindow;
            lblPositiveIonThreshold.Text = CoreUIResources.AutoMSMSUIControl_PositiveMSMSTICThreshold; 
            lblNegativeIonThreshold.Text = CoreUIResources.AutoMSMSUIControl_NegativeMSMSTICThreshold;
            lblMassTolerance.Text = CoreUIResources.AutoMSMSUIControl_MassMatchTolerance;
            m_ChkBoxLimitCompounds.Text = CoreUIResources.LimitToTheLargest;
            label8.Text = CoreUIResources.AutoMSMSUIControl_CompoundsWithSamePrecursorMZ;
            label7.Text = CoreUIResources.AutoMSMSUIControl_RemoveIfMoreThan;
            label9.Text = CoreUIResources.AutoMSMSUIControl_ExceptWhenTICExceeds; 
            label1.Text = CoreUIResources.min;
            label2.Text = CoreUIResources.MZ;
            lblMaxCompounds.Text = CoreUIResources.Compounds;               
        }

        #endregion

        #region IParamControl Members


        /// <summary>
        /// Explicit interface member that hands forced validation to the base class's
        /// DoForcedValidation.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }
        
        /// <summary>
        /// Delegates the comparison of original and current sets to the base class.
        /// </summary>
        public bool AreParameterSetsEqual()
        {
            return AreAllParameterSetsEqual();
        }


        /// <summary>
        /// Defaults the parameter sets and update UI.
        /// </summary>
        public void Default()
        {
            //If values are changed then only process update.
            if (SetParameterSetsToDefault())
            {
                // Populate the UI with parameter values
                PopulateUIControl(m_CurrentParamSet);

                // The order matters. The fields are refilled first, then change icons are
                // refreshed, then all error icons are cleared, and finally validation runs, so
                // only values that are still invalid get an error icon again.
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet();
                // Re-arms ThrowPartialDataChangeEvent so that the next keystroke raises
                // PartialDataChangeEvent again.
                m_EventRaised = false;
            }
        }

        /// <summary>
        /// Holds the validation message stored most recently by CheckValidation or by
        /// UIControlUtilities.ProcessInvalidParameter. When several parameters are invalid, it
        /// carries the message of the last one processed.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Validity is decided by the base class's AreCurrentSetsValid, not by the icons shown
        /// here.
        /// </summary>
        public bool IsCurrentSetValid()
        {
            return AreCurrentSetsValid();
        }

        public void Reset()
        {
            // Written only when the trace switch ts is at Info level or higher.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            
            // Proceeds only when the base class reports that ResetUIControl did something. It then
            // runs the same refresh sequence as Default. Unlike the ParameterSets setter, it
            // leaves the event handlers attached while the fields are refilled.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState(m_ErrorProvider);
                ValidateCurrentParameterSet();
                m_EventRaised = false;
            }
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            // Returns the single-slot array filled by the setter below.
            get	{ return m_PSets; }
            set
            {
                // A null array is ignored, and the previously assigned sets stay in use.
                if (value != null)
                {
                    PSetFindCpdsAutoMsMs paramSetOriginal = null;    
                    PSetFindCpdsAutoMsMs paramSetCurrent = null;

                    // Takes the first entry whose original and current sets are both
                    // PSetFindCpdsAutoMsMs. Entries that fail either cast are skipped, and the
                    // break ignores any later matches. If nothing matches, the old sets and UI
                    // remain.
                    foreach (PSetReferences pset in value)
                    {
                        paramSetOriginal = pset.OriginalPSet as PSetFindCpdsAutoMsMs;
                        if (paramSetOriginal != null)
                        {
                            paramSetCurrent = pset.CurrentPSet as PSetFindCpdsAutoMsMs;
                            if (paramSetCurrent != null)
                            {
                                m_OriginalParamSet = paramSetOriginal;
                                m_CurrentParamSet = paramSetCurrent;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Disable event handlers to prevent false updates.
                                DisableEventHandlers();
                                // Must follow the assignment of m_CurrentParamSet, because
                                // DisplayLabels reads the use-fragment-mass caption from that set.
                                DisplayLabels();
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();    
                                // The first call that attaches the handlers; the constructor never
                                // does. DisableEventHandlers runs just before, and each -= removes
                                // one matching subscription, so repeated assignments still leave
                                // exactly one subscription per handler.
                                EnableEVentHandlers();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether to show the availability icons like
        /// changed, error, warning etc to the user.
        /// This will be useful to the clients to disable the icons when
        /// required.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            // When false, CheckValidation and the width handlers skip their icons and tooltips.
            // The width validating handlers then also skip their warning checks, and in their
            // failure branches they also skip e.Cancel, so focus is not held.
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
		
        /// <summary>
        /// Raised through EventHelper.FireEventAsynchronously with this control and
        /// EventArgs.Empty. ThrowPartialDataChangeEvent decides when it fires.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #region Private Functions
        /// <summary>
        /// Captions that depend on parameter metadata or enum display strings, refreshed whenever a
        /// new set is assigned.
        /// </summary>
        private void DisplayLabels()
        {
            m_chkBoxUseFragmentMass.Text = m_CurrentParamSet[PSetFindCpdsAutoMsMs.KeyUseFragmentMass].DisplayName;

            m_radioBtnFragmentMass.Text = BaseUtilities.GetEnumString(MassFilterType.FragmentMass, true);
            m_radioBtnNeutralLoss.Text = BaseUtilities.GetEnumString(MassFilterType.NeutralLoss, true);

            m_grpBoxCompoundFragmentFilters.Text = CoreUIResources.m_grpBoxCompoundFragmentFilters;
            m_radioBtnAllFragments.Text = CoreUIResources.AllFragments;
            m_radioBtnAnyFragment.Text = CoreUIResources.AnyFragment;
            label6.Text = CoreUIResources.MatchSpecifiedFragments;
        }

        /// <summary>
        /// The Tag is the only link between a control and its parameter. Changing a key here
        /// changes which parameter the control reads, writes, validates and marks as changed.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            // Associate the controls.
            m_TextMassTolerance.Tag = PSetFindCpdsAutoMsMs.KeyMzTolerance;
            m_TextNegativeIon.Tag = PSetFindCpdsAutoMsMs.KeyAbundanceThresholdNegative;
            m_TextPositiveIon.Tag = PSetFindCpdsAutoMsMs.KeyAbundanceThresholdPositive;
            m_TextRetentionWindow.Tag = PSetFindCpdsAutoMsMs.KeyRetentionTimeWindow;
            m_TextBgThreshMult.Tag = PSetFindCpdsAutoMsMs.KeyBackgroundThresholdMult;
            m_TextMaxBgCnt.Tag = PSetFindCpdsAutoMsMs.KeyMaxBackgroundCnt;
            m_ChkBoxLimitCompounds.Tag = PSetFindCpdsAutoMsMs.KeyLimitCompounds;
            m_TextMaxCompounds.Tag = PSetFindCpdsAutoMsMs.KeyMaxCompounds;

            m_chkBoxUseFragmentMass.Tag = PSetFindCpdsAutoMsMs.KeyUseFragmentMass;
            m_txtFragmentMass.Tag = PSetFindCpdsAutoMsMs.KeyFragmentMass;
            m_txtNeutralLoss.Tag = PSetFindCpdsAutoMsMs.KeyNeutralLoss;
            // Both mass-filter radio buttons share one key, so a change of that parameter puts the
            // change icon on both buttons.
            m_radioBtnFragmentMass.Tag = PSetFindCpdsAutoMsMs.KeyMassFilter;
            m_radioBtnNeutralLoss.Tag = PSetFindCpdsAutoMsMs.KeyMassFilter;

            // These controls carry PSetExcludeMass keys but are still looked up in
            // m_CurrentParamSet, so that set must answer these keys. The width combo's Tag is not
            // set here; PopulateUIControl and the mode handler set it according to the mode.
            m_ComboSingleMzExpMode.Tag = PSetExcludeMass.KeySingleMzExpansionMode;
            m_TextWidthLow.Tag = PSetExcludeMass.KeyAsymmetricMzWidthLow;
            m_TextWidthHigh.Tag = PSetExcludeMass.KeyAsymmetricMzWidthHigh;

            // The any/all fragment radio buttons also share one key, KeyMatchAllFragments.
            m_radioBtnAnyFragment.Tag = PSetFindCpdsAutoMsMs.KeyMatchAllFragments;
            m_radioBtnAllFragments.Tag = PSetFindCpdsAutoMsMs.KeyMatchAllFragments;

            m_Timer.Tick += new System.EventHandler(m_Timer_Tick);
        }

        /// <summary>
        /// Items are added in the order Absolute, Relative, Asymmetric.
        /// m_ComboSingleMzExpMode_SelectedIndexChanged casts the selected index straight to
        /// SingleMzExpansionMode, so this order must match the enum's numeric values.
        /// </summary>
        private void FillSingleMzExpansionModes()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                m_ComboSingleMzExpMode.Items.Clear();
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.Absolute, true));
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.Relative, true));
                m_ComboSingleMzExpMode.Items.Add(BaseUtilities.GetEnumString(SingleMzExpansionMode.Asymmetric, true));
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Asymmetric mode shows the separate low and high width boxes with their plus and minus
        /// labels, and hides the single-width combo and its m_LabelOp label. The other modes do the
        /// reverse.
        /// </summary>
        private void ChangeVisible(bool showAsymmetricWidths)
        {
            m_LabelPlus.Visible = showAsymmetricWidths;
            m_LabelMinus.Visible = showAsymmetricWidths;
            m_TextWidthLow.Visible = showAsymmetricWidths;
            m_TextWidthHigh.Visible = showAsymmetricWidths;

            m_ComboSingleWidth.Visible = ! showAsymmetricWidths;
            m_LabelOp.Visible = ! showAsymmetricWidths;
        }

        /// <summary>
        /// Lists preset width values for the current mode: four for Absolute and six for Relative.
        /// Asymmetric leaves the list empty, since the combo is hidden in that mode. Typed values
        /// outside these presets are still accepted by the Validating handler.
        /// </summary>
        private void FillSingleMzWidthValues(PSetFindCpdsAutoMsMs paramSet)
        {
            m_ComboSingleWidth.Items.Clear();
            if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Absolute)
            {
                m_ComboSingleWidth.Items.AddRange(new object[] { 0.1, 0.2, 0.5, 1.0 });
            }
            else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Relative)
            {
                m_ComboSingleWidth.Items.AddRange(new object[] { 10, 20, 50, 100, 200, 500 });
            }
        }

        /// <summary>
        /// Must stay an exact mirror of DisableEventHandlers. A handler added here but not removed
        /// there would be subscribed twice after a second parameter-set assignment.
        /// </summary>
        private void EnableEVentHandlers()
        {
            // Validation event handlers
            m_TextMassTolerance.Validating += new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            m_TextNegativeIon.Validating += new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            m_TextPositiveIon.Validating += new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            m_TextRetentionWindow.Validating += new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            // The max-compounds box reuses the generic numeric handler even though
            // PopulateUIControl reads it as a long parameter.
            // UIControlUtilities.AssignValueToParameter is given the sender and works from it.
            m_TextMaxCompounds.Validating += new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);   
     
            // Modify event change.
            m_TextRetentionWindow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextPositiveIon.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextNegativeIon.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextMassTolerance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextMaxCompounds.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            // OnCheckBoxClick is wired only to the limit-compounds checkbox here. It handles that
            // box specially after writing its bool parameter.
            m_ChkBoxLimitCompounds.Click += new System.EventHandler(this.OnCheckBoxClick);

            // Validation event handlers
            m_TextMaxBgCnt.Validating += new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            m_TextBgThreshMult.Validating += new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);

            // Modify Event change.
            m_TextMaxBgCnt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextBgThreshMult.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

            m_chkBoxUseFragmentMass.Click += new System.EventHandler(this.m_chkBoxUseFragmentMass_Click);
            m_txtFragmentMass.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            // The fragment-mass and neutral-loss boxes hold separator-delimited lists, so they use
            // List_Validating instead of the single-number handler.
            m_txtFragmentMass.Validating += new System.ComponentModel.CancelEventHandler(List_Validating);
            m_txtNeutralLoss.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtNeutralLoss.Validating += new System.ComponentModel.CancelEventHandler(List_Validating);

            // Click Events.
            m_radioBtnFragmentMass.Click += new System.EventHandler(m_radioBtnFragmentMass_Click);
            m_radioBtnNeutralLoss.Click += new System.EventHandler(m_radioBtnNeutralLoss_Click);   

            //singlemz
            m_grpBoxCompoundFragmentFilters.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            // combo events.
            m_ComboSingleWidth.SelectedIndexChanged += new EventHandler(m_ComboSingleWidth_SelectedIndexChanged);
            // The width combo has two input paths. SelectedIndexChanged handles a pick from the
            // preset list, and Validating below handles typed text when focus leaves the combo.
            m_ComboSingleWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_ComboSingleMzExpMode.SelectedIndexChanged += new EventHandler(m_ComboSingleMzExpMode_SelectedIndexChanged);

            m_ComboSingleWidth.Validating += new System.ComponentModel.CancelEventHandler(this.m_ComboSingleWidth_Validating);

 

            // text box events
            m_TextWidthLow.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextWidthLow_Validating);
            m_TextWidthHigh.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextWidthHigh_Validating);


            m_TextWidthLow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextWidthHigh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

            // Click
            m_radioBtnAnyFragment.Click += new System.EventHandler(m_radioBtnAnyFragment_Click);
            m_radioBtnAllFragments.Click += new System.EventHandler(m_radioBtnAllFragments_Click);

            // mouse down
            groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            groupBox2.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

            #region Event for Timer
            // A second tick handler, which also forwards to UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new System.EventHandler(OnTimerTick);
            #endregion
        }

        #region Internal Function

        /// <summary>
        /// List validating
        /// </summary>
        private void List_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Initialize the list to hold values.
            ICoreList<double> doubleList = new CoreList<double>();

            // Get the control.
            TextBox provControl = sender as TextBox;

            //need to store the original value incase parsing fails and to set back to the control.
            string originalValueString = m_CurrentParamSet[provControl.Tag.ToString()].ValueString;
            // value keeps the raw typed text for the warning message. originalValueString is the
            // parameter's own formatted list, and it is what goes back into the box on failure.
            string value = provControl.Text;

            // Parse the Input and add it to list
            string[] locationList = provControl.Text.Split(CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Splits on the current culture's list separator and drops empty pieces. With a comma
            // separator, "100,,250.5" gives ["100", "250.5"] and the list 100, 250.5. An empty
            // box, or one holding only separators, gives zero pieces and goes to the clearing
            // branch below.
            if (locationList.Length > 0)
            {
                try
                {
                    // Add the given input to list
                    foreach (string items in locationList)
                    {
                        // Parsed with the current culture. Because the list is assigned to the
                        // parameter only after every piece parses, one bad piece leaves the
                        // parameter exactly as it was.
                        double doubValue = Convert.ToDouble(items);
                        if (doubValue < 0)
                        {
                            // Negative masses are rejected through the same FormatException path.
                            // The marker text lets the catch block choose the "mass cannot be
                            // negative" wording over the "comma separated allowed" wording.
                            throw new System.FormatException("MassCannotBeNegative");
                        }
                        doubleList.Add(doubValue);
                    }
                    
                    // Update the Parameter
                    if (provControl.Tag.ToString() == PSetFindCpdsAutoMsMs.KeyNeutralLoss)
                    {
                        // Update To neutralloss Parameter.
                        m_CurrentParamSet.NeutralLoss = doubleList;
                    }
                    else if (provControl.Tag.ToString() == PSetFindCpdsAutoMsMs.KeyFragmentMass)
                    {
                        // Update To fragmentmass Parameter.
                        m_CurrentParamSet.FragmentMass = doubleList;
                    }            

                    // Runs only after a successful assignment, so icons reflect the new list.
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (System.FormatException exception)
                {
                    // Puts the last accepted value back into the box before the warning is shown,
                    // so the box never displays a value the parameter does not hold.
                    provControl.Text = originalValueString;

                    if (value == string.Empty)                
                        value = CoreUIResources.Empty;
                    
                    string.Format(CoreUIResources.Is_not_a_valid_value, value);
                    UIControlUtilities.ClearIcons(provControl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);

                    if (string.Compare(exception.Message, "MassCannotBeNegative") == 0)
                    {
                        m_WarningProvider.SetError(provControl, string.Format(CoreUIResources.Not_Valid_Value, value, CoreUIResources.MassCannotBeNegative));
                        UIControlUtilities.SetToolTip(m_ToolTip, provControl, string.Format(CoreUIResources.Is_not_a_valid_value, value, CoreUIResources.MassCannotBeNegative));
                    }
                    else
                    {
                        m_WarningProvider.SetError(provControl, string.Format(CoreUIResources.Not_Valid_Value, value, CoreUIResources.CommaSeparatedAllowed));
                        UIControlUtilities.SetToolTip(m_ToolTip, provControl, string.Format(CoreUIResources.Is_not_a_valid_value, value, CoreUIResources.CommaSeparatedAllowed));                        
                    }
                    
                    // The timer is started after the warning is set, and e.Cancel then keeps focus
                    // in the box until the input is corrected.
                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    // Keep the focus.
                    e.Cancel = true;
                }   
            }
            else
            {
                // Empty input clears the list of whichever box sent it. The fragment-mass box
                // clears FragmentMass, and any other sender clears NeutralLoss.
                if (provControl.Tag.ToString() == PSetFindCpdsAutoMsMs.KeyFragmentMass)
                {
                    m_CurrentParamSet.FragmentMass.Clear();
                }
                else
                {
                    m_CurrentParamSet.NeutralLoss.Clear();
                }
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet(); 
            }
        }

        /// <summary>
        /// Each -= builds a new delegate, which compares equal to the stored one because it has the
        /// same target and method, so exactly one earlier subscription is removed.
        /// </summary>
        private void DisableEventHandlers()
        {
            // Validation event handlers
            m_TextMassTolerance.Validating -= new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            m_TextNegativeIon.Validating -= new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            m_TextPositiveIon.Validating -= new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            m_TextRetentionWindow.Validating -= new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            m_TextMaxCompounds.Validating -= new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);   
     
            // Modify event change.
            m_TextRetentionWindow.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextPositiveIon.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextNegativeIon.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextMassTolerance.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextMaxCompounds.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_ChkBoxLimitCompounds.Click -= new System.EventHandler(this.OnCheckBoxClick);

            // Validation event handlers
            m_TextMaxBgCnt.Validating -= new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);
            m_TextBgThreshMult.Validating -= new System.ComponentModel.CancelEventHandler(this.OnDoubleValueValidating);

            // Modify Event change.
            m_TextMaxBgCnt.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextBgThreshMult.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_chkBoxUseFragmentMass.Click -= new System.EventHandler(this.m_chkBoxUseFragmentMass_Click);
            m_txtFragmentMass.Validating -= new System.ComponentModel.CancelEventHandler(List_Validating);
            m_txtFragmentMass.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_txtNeutralLoss.Validating -= new System.ComponentModel.CancelEventHandler(List_Validating);
            m_txtNeutralLoss.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

            // Click Events.
            m_radioBtnFragmentMass.Click -= new System.EventHandler(m_radioBtnFragmentMass_Click);
            m_radioBtnNeutralLoss.Click -= new System.EventHandler(m_radioBtnNeutralLoss_Click);   

            //singlemz
            m_grpBoxCompoundFragmentFilters.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);

            // combo events.
            m_ComboSingleWidth.SelectedIndexChanged -= new EventHandler(m_ComboSingleWidth_SelectedIndexChanged);
            m_ComboSingleWidth.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_ComboSingleMzExpMode.SelectedIndexChanged -= new EventHandler(m_ComboSingleMzExpMode_SelectedIndexChanged);

            m_ComboSingleWidth.Validating -= new System.ComponentModel.CancelEventHandler(this.m_ComboSingleWidth_Validating);

            // text box events
            m_TextWidthLow.Validating -= new System.ComponentModel.CancelEventHandler(this.m_TextWidthLow_Validating);
            m_TextWidthHigh.Validating -= new System.ComponentModel.CancelEventHandler(this.m_TextWidthHigh_Validating);


            m_TextWidthLow.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            m_TextWidthHigh.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

            // Click
            m_radioBtnAnyFragment.Click -= new System.EventHandler(m_radioBtnAnyFragment_Click);
            m_radioBtnAllFragments.Click -= new System.EventHandler(m_radioBtnAllFragments_Click);

            // mouse down
            groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            groupBox2.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);

            #region Event for Timer
            // Removed along with the other handlers so that re-enabling does not add a second
            // OnTimerTick.
            m_Timer.Tick -= new System.EventHandler(OnTimerTick);
            #endregion
        }
        #endregion

        /// <summary>
        /// Call back Event of timer.
        /// Calls common timer event handle of UI Control Utilities.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Same forwarding as m_Timer_Tick; both are subscribed to the one timer.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
		/// This function validates the user input for the m_ComboSingleWidth combo box 
		/// when its selected index changes.
		/// </summary>
        private void m_ComboSingleWidth_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The guard lets the handler do nothing if it fires while no set is assigned.
            if (m_CurrentParamSet != null)
            {
                string original = m_ComboSingleWidth.Text;
                // The old numeric value and its string are captured before the write, so either
                // catch branch can roll back both the parameter and the displayed text. The Tag
                // names KeySingleMzWidth in Absolute mode and KeySinglePpmWidth in Relative mode.
                double oldValue = (m_CurrentParamSet[(string)m_ComboSingleWidth.Tag] as IDoubleParameter).Value;
                string oldstr = (m_CurrentParamSet[(string)m_ComboSingleWidth.Tag] as IDoubleParameter).ValueString;
                try
                {                   
                    (m_CurrentParamSet[(string)m_ComboSingleWidth.Tag] as IDoubleParameter).Value = Convert.ToDouble(m_ComboSingleWidth.Text, CultureInfo.CurrentUICulture);
                    // The warning check below compares numbers, so "0.50" picked over a stored
                    // "0.5" counts as unchanged.
                    if (m_ShowErrorProviderIcons)
                    {
                        //2. Warning check- Below Check Is to check for Warnings. The check is
                        // necessary to update the warning while original and current strings are same as 0 and 00 are same.
                        if (Convert.ToDouble(original, CultureInfo.CurrentUICulture) == Convert.ToDouble(oldstr, CultureInfo.CurrentUICulture))
                        {
                            // If HandleWarnings returns false, the handler leaves before the
                            // change and validity refresh. There is no focus to hold here, because
                            // a selection change cannot be cancelled.
                            if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_ComboSingleWidth))
                            {
                                return;
                            }
                        }
                    }

                    // Reached after a value was written, or after the warning check let it
                    // through.
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
                catch (System.FormatException)
                {

                    (m_CurrentParamSet[(string)m_ComboSingleWidth.Tag] as IDoubleParameter).Value = oldValue;
                    // The rollback restores the text as well as the value, so the combo and the
                    // parameter agree again.
                    m_ComboSingleWidth.Text = oldstr;
                    ClearIcons(m_ComboSingleWidth);
                    
                    // The allowed-range text comes from the original set's parameter under the
                    // same key.
                    string val = string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_ValMustBe, new object[] { m_OriginalParamSet[(string)m_ComboSingleWidth.Tag].LimitString(true) });
                    if (m_ShowErrorProviderIcons)
                    {
                        // An empty entry is shown through the localized "empty" text rather than
                        // as a blank string.
                        if (string.IsNullOrEmpty(original))
                        {
                            original = CoreUIResources.Empty;
                        }
                        m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, val }));
                        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, val }));
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                    }
                }
                catch (System.SystemException errorException)
                {

                    (m_CurrentParamSet[(string)m_ComboSingleWidth.Tag] as IDoubleParameter).Value = oldValue;
                    // FormatException derives from SystemException, so its catch must stay first.
                    // This branch handles any other system error raised by the conversion or the
                    // assignment and reports the exception's own message.
                    m_ComboSingleWidth.Text = oldstr;
                    ClearIcons(m_ComboSingleWidth);
                    if (m_ShowErrorProviderIcons)
                    {
                        m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, errorException.Message }));
                        UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, errorException.Message }));
                        m_Timer.Enabled = true;
                        m_Timer.Start();
                    }
                }
            }           
        }

        /// <summary>
		/// This call back method which registers to the "Validating" event of the double value text boxes like ScanRange, RTRange etc.,
		/// Does all validations based on the parameters from the parameter set and the hard coded values. 
		/// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDoubleValueValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // UIControlUtilities.AssignValueToParameter does the parse, the assignment and any
            // warning; the icons are refreshed only when it returns true.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
            {
                // Update UI icon
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();   
            }
        }
        
        /// <summary>
        /// The sender's Tag must name a BoolParameter in the current set, or the cast below yields
        /// null.
        /// </summary>
        private void OnCheckBoxClick(object sender, System.EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            string key = checkBox.Tag.ToString();
            (m_CurrentParamSet[key] as BoolParameter).Value = checkBox.Checked;

            // Limit-compounds also drives the max-compounds box. Turning the limit off disables
            // that box and clears its icons, so a stale error does not stay on a field the user
            // can no longer edit.
            if (key.Equals(PSetFindCpdsAutoMsMs.KeyLimitCompounds))
            {
                m_TextMaxCompounds.Enabled = m_CurrentParamSet.LimitCompounds;        
                if (!m_CurrentParamSet.LimitCompounds)
                {
                    ClearIcons(m_TextMaxCompounds);
                }
            }

            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();                
        }

        #region filters GUI
        /// <summary>
        /// Writes the flag before EnableDisableControls runs, because that method reads the flag
        /// from m_CurrentParamSet, not from the checkbox.
        /// </summary>
        private void m_chkBoxUseFragmentMass_Click(object sender, System.EventArgs e)
        {
            m_CurrentParamSet.UseFragmentMass = m_chkBoxUseFragmentMass.Checked;
            EnableDisableControls();
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Choosing fragment mass makes the fragment-mass list editable and locks the neutral-loss
        /// list through EnableDisableControls.
        /// </summary>
        private void m_radioBtnFragmentMass_Click(object sender, System.EventArgs e)
        {
            m_CurrentParamSet.MassFilter = MassFilterType.FragmentMass;
            EnableDisableControls();
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// The mirror of the fragment-mass case: only the neutral-loss list stays editable.
        /// </summary>
        private void m_radioBtnNeutralLoss_Click(object sender, System.EventArgs e)
        {
            m_CurrentParamSet.MassFilter = MassFilterType.NeutralLoss;
            EnableDisableControls();
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        #endregion

        /// <summary>
        /// Throws a PartialDataChangeEvent.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Called on each keystroke in the text boxes and the width combo. A control showing an
            // error or warning has its icons cleared and raises the event on every keystroke; a
            // clean control raises it only once, until m_EventRaised is reset.
            Control control = sender as Control;
            if ((m_ErrorProvider.GetError(control) != string.Empty) ||
                (m_WarningProvider.GetError(control) != string.Empty))
            {
                UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                // The once-only gate applies to clean controls, so typing across several fields
                // raises a single event until Default or Reset runs.
                if (!(m_EventRaised))
                {
                    EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }   
            }
        }

        /// <summary>
        /// Passes a mouse down on a group box on to the MouseDown handling of the control.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Lets clicks on the group boxes reach this control's own mouse-down handling. The
            // event args are passed unchanged, so their coordinates are relative to the group box,
            // not to this control.
            base.OnMouseDown(e);
        }

        /// <summary>
		/// The function initializes the UI control from the given parameter set.
		/// </summary>
		private void PopulateUIControl(PSetFindCpdsAutoMsMs paramSet)
		{
            // A null set leaves every field as it is.
            if (paramSet != null)
            {
                // Reads m_CurrentParamSet rather than paramSet. Every caller here passes
                // m_CurrentParamSet, so the two agree.
                EnableDisableControls();
                m_TextRetentionWindow.Text = (paramSet[PSetFindCpdsAutoMsMs.KeyRetentionTimeWindow] as IDoubleParameter).ValueString;
                m_TextPositiveIon.Text = (paramSet[PSetFindCpdsAutoMsMs.KeyAbundanceThresholdPositive] as IDoubleParameter).ValueString;
                m_TextNegativeIon.Text = (paramSet[PSetFindCpdsAutoMsMs.KeyAbundanceThresholdNegative] as IDoubleParameter).ValueString;
                m_TextMassTolerance.Text = (paramSet[PSetFindCpdsAutoMsMs.KeyMzTolerance] as IDoubleParameter).ValueString;
                // The background count and the max compounds are read as long parameters; the
                // other numeric fields are doubles.
                m_TextMaxBgCnt.Text = ((paramSet[PSetFindCpdsAutoMsMs.KeyMaxBackgroundCnt] as ILongParameter)).ValueString;
                m_TextBgThreshMult.Text = (paramSet[PSetFindCpdsAutoMsMs.KeyBackgroundThresholdMult] as IDoubleParameter).ValueString;

                m_TextMaxCompounds.Text = ((paramSet[PSetFindCpdsAutoMsMs.KeyMaxCompounds] as LongParameter)).ValueString;

                // The max-compounds box is enabled only while the limit is on, matching the rule
                // in OnCheckBoxClick.
                m_ChkBoxLimitCompounds.Checked = paramSet.LimitCompounds;
                m_TextMaxCompounds.Enabled = paramSet.LimitCompounds;
                if (!paramSet.LimitCompounds)
                {
                    ClearIcons(m_TextMaxCompounds);
                }

                m_chkBoxUseFragmentMass.Checked = paramSet.UseFragmentMass;
                m_txtFragmentMass.Text = paramSet[PSetFindCpdsAutoMsMs.KeyFragmentMass].ValueString;
                m_txtNeutralLoss.Text = paramSet[PSetFindCpdsAutoMsMs.KeyNeutralLoss].ValueString;

                EnumParameter<MassFilterType> mftp = paramSet[PSetFindCpdsAutoMsMs.KeyMassFilter] as EnumParameter<MassFilterType>;
                // A mass-filter value other than the two listed leaves both radio buttons as they
                // were.
                switch (mftp.Value)
                {
                    case MassFilterType.FragmentMass: m_radioBtnFragmentMass.Checked = true;
                        break;
                    case MassFilterType.NeutralLoss: m_radioBtnNeutralLoss.Checked = true;
                        break;
                }

                // m_SingleMzExpan
                FillSingleMzExpansionModes();
                // Selection works by string match, because the items were just added with the same
                // GetEnumString call.
                m_ComboSingleMzExpMode.SelectedItem = BaseUtilities.GetEnumString(paramSet.SingleMzExpansionMode, true);
                this.FillSingleMzWidthValues(paramSet);

                // Index changed to actually populate the combo. (Refreshes the widths based on the mode, and the values)... 
                if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Absolute)
                {
                    // The width combo is re-tagged for each mode, so one control edits the m/z
                    // width in Absolute mode and the ppm width in Relative mode. In Asymmetric
                    // mode the combo keeps its previous Tag.
                    m_ComboSingleWidth.Tag = PSetExcludeMass.KeySingleMzWidth;
                    m_ComboSingleWidth.Text = (paramSet[PSetExcludeMass.KeySingleMzWidth] as DoubleParameter).ValueString;
                    ChangeVisible(false);
                }
                else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Relative)
                {
                    m_ComboSingleWidth.Tag = PSetExcludeMass.KeySinglePpmWidth;
                    m_ComboSingleWidth.Text = (paramSet[PSetExcludeMass.KeySinglePpmWidth] as DoubleParameter).ValueString;
                    ChangeVisible(false);
                }
                else if (paramSet.SingleMzExpansionMode == SingleMzExpansionMode.Asymmetric)
                {
                    // Asymmetric mode fills the separate low and high boxes instead of the combo.
                    m_TextWidthLow.Text = (paramSet[PSetExcludeMass.KeyAsymmetricMzWidthLow] as DoubleParameter).ValueString;
                    m_TextWidthHigh.Text = (paramSet[PSetExcludeMass.KeyAsymmetricMzWidthHigh] as DoubleParameter).ValueString;
                    ChangeVisible(true);
                }

                // Both radio buttons are set explicitly, in an order that clears the opposite
                // button first.
                if (paramSet.MatchAllFragments)
                {
                    m_radioBtnAnyFragment.Checked = false;
                    m_radioBtnAllFragments.Checked = true;
                }
                else
                {
                    m_radioBtnAllFragments.Checked = false;
                    m_radioBtnAnyFragment.Checked = true;
                }
            }

		}

        /// <summary>
        /// UseFragmentMass is the master switch for every fragment-filter input. When it is on,
        /// MassFilter decides which of the two list boxes can be edited.
        /// </summary>
        private void EnableDisableControls()
        {
            if (m_CurrentParamSet.UseFragmentMass)
            {
                m_TextWidthLow.Enabled = true;
                m_radioBtnFragmentMass.Enabled = true;
                m_radioBtnNeutralLoss.Enabled = true;

                m_ComboSingleWidth.Enabled = true;
                m_ComboSingleMzExpMode.Enabled = true;

                m_TextWidthHigh.Enabled = true;
                m_TextWidthLow.Enabled = true;
                m_LabelOp.Enabled = true;
                m_LabelPlus.Enabled = true;
                label3.Enabled = true;

                m_radioBtnAnyFragment.Enabled = true;
                m_radioBtnAllFragments.Enabled = true;
                label6.Enabled = true;
                        

                // Exactly one of the two list boxes is editable; any filter value other than
                // FragmentMass enables the neutral-loss list.
                if (m_CurrentParamSet.MassFilter == MassFilterType.FragmentMass)
                {                    
                    m_txtFragmentMass.Enabled = true;
                    m_txtNeutralLoss.Enabled = false;
                }
                else
                {
                    m_txtNeutralLoss.Enabled = true;
                    m_txtFragmentMass.Enabled = false;
                }
            }
            else
            {
                m_TextWidthLow.Enabled = false;
                m_txtFragmentMass.Enabled = false;
                m_txtNeutralLoss.Enabled = false;
                m_radioBtnFragmentMass.Enabled = false;
                m_radioBtnNeutralLoss.Enabled = false;
                m_ComboSingleWidth.Enabled = false;
                m_ComboSingleMzExpMode.Enabled = false;
                m_TextWidthHigh.Enabled = false;
                m_TextWidthLow.Enabled = false;
                m_LabelOp.Enabled = false;
                m_LabelPlus.Enabled = false;
                label3.Enabled = false;

                m_radioBtnAnyFragment.Enabled = false;
                m_radioBtnAllFragments.Enabled = false;
                label6.Enabled = false;
            }
        }

        /// <summary>
		/// Validates the current parameter set and updates the error provider. If the validation 
		/// passes, it resets the error provider.
		/// </summary>
		private void ValidateCurrentParameterSet()
		{

            // A fully valid set clears every error icon. Otherwise each field is examined on its
            // own below.
            if (m_CurrentParamSet.Validate())
            {
                ResetErrorState(m_ErrorProvider);
            }
            else
            {
                // These four fields are processed only when their own parameter reports invalid.
                // UIControlUtilities.ProcessInvalidParameter updates m_ErrorInfo through ref.
                if (!(m_CurrentParamSet[PSetFindCpdsAutoMsMs.KeyRetentionTimeWindow].IsValid))
                {
                    UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_TextRetentionWindow, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }

                if (!(m_CurrentParamSet[PSetFindCpdsAutoMsMs.KeyAbundanceThresholdPositive].IsValid))
                {
                    UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_TextPositiveIon, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }

                if (!(m_CurrentParamSet[PSetFindCpdsAutoMsMs.KeyMzTolerance].IsValid))
                {
                    UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_TextMassTolerance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }

                if (!(m_CurrentParamSet[PSetFindCpdsAutoMsMs.KeyAbundanceThresholdNegative].IsValid))
                {
                    UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_TextNegativeIon, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                }

                // Singlemz parameters validations.
                CheckValidation(PSetExcludeMass.KeySingleMzExpansionMode, m_ComboSingleMzExpMode);
                // The width combo is checked under KeySingleMzWidth, whatever mode and Tag it
                // currently has.
                CheckValidation(PSetExcludeMass.KeySingleMzWidth, m_ComboSingleWidth);
                // Visible returns false while any parent is hidden, so the asymmetric widths are
                // checked only when that row is actually on screen.
                if (m_TextWidthLow.Visible)
                {
                    CheckValidation(PSetExcludeMass.KeyAsymmetricMzWidthLow, m_TextWidthLow);
                }
                if (m_TextWidthHigh.Visible)
                {
                    CheckValidation(PSetExcludeMass.KeyAsymmetricMzWidthHigh, m_TextWidthHigh);
                }


                // These controls are passed to UIControlUtilities.ProcessInvalidParameter without
                // an IsValid check here.
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_TextMaxBgCnt, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_TextMaxCompounds, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_TextBgThreshMult, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_chkBoxUseFragmentMass, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_txtFragmentMass, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_txtNeutralLoss, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_radioBtnFragmentMass, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_radioBtnNeutralLoss, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_radioBtnAnyFragment, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentParamSet, m_radioBtnAllFragments, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
		}

		/// <summary>
		/// This method resets the error state of the control. It resets the "ErrorState" property of 
		/// the supplied error provider.
		/// </summary>
		/// <param name="eProvider">Supplies the error provider whose state has to be reset.</param>
		private void ResetErrorState(CoreUIErrorProvider eProvider)
		{
            // Covers every input control bound to a parameter, so the error provider is reset
            // across the whole form at once.
            UIControlUtilities.ResetErrorState(new Control[] { m_TextMassTolerance, m_TextNegativeIon, m_TextPositiveIon, m_TextRetentionWindow, m_TextMaxBgCnt, m_TextBgThreshMult, 
                                                               m_ChkBoxLimitCompounds, m_TextMaxCompounds, m_TextWidthLow, m_chkBoxUseFragmentMass, m_txtFragmentMass, m_txtNeutralLoss, m_radioBtnFragmentMass,
                                                               m_radioBtnNeutralLoss, m_ComboSingleWidth, m_ComboSingleMzExpMode, m_TextWidthHigh, m_radioBtnAnyFragment, m_radioBtnAllFragments }, eProvider);
		}

        /// <summary>
        /// Method to process when Paramter am invalid.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="control"></param>
        private void CheckValidation(string key, Control control)
        {
            // Each invalid parameter overwrites m_ErrorInfo, so ErrorMessage reports the last one
            // checked. Its icons are cleared first, so the error icon replaces any change or
            // warning icon.
            if (!m_CurrentParamSet[key].IsValid)
            {
                m_ErrorInfo = m_CurrentParamSet[key].ValidationMessage;
                ClearIcons(control);

                // Check for which to show the icons for parameters.
                if (m_ShowErrorProviderIcons)
                {
                    m_ErrorProvider.SetError(control, m_ErrorInfo);
                    UIControlUtilities.SetToolTip(m_ToolTip, control, m_ErrorInfo);
                }
            }
        }

        /// <summary>
        /// Single Mz Expansion Mode Combo SelectedIndex Changed Event Handler
        /// </summary>
        private void m_ComboSingleMzExpMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Relies on the item order built by FillSingleMzExpansionModes. An index with no
            // matching case, such as -1 when nothing is selected, skips the switch and only
            // refreshes icons and validity.
            SingleMzExpansionMode mode = (SingleMzExpansionMode)m_ComboSingleMzExpMode.SelectedIndex;
            switch (mode)
            {
                case SingleMzExpansionMode.Absolute:
                    {
                        // The mode is written first, because FillSingleMzWidthValues reads it from
                        // the set to choose the presets.
                        m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.Absolute;
                        this.FillSingleMzWidthValues(m_CurrentParamSet);
                        m_ComboSingleWidth.Tag = PSetExcludeMass.KeySingleMzWidth;
                        m_ComboSingleWidth.Text = (m_CurrentParamSet[PSetExcludeMass.KeySingleMzWidth] as DoubleParameter).ValueString;
                        ChangeVisible(false);
                        break;
                    }
                case SingleMzExpansionMode.Relative:
                    {
                        m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.Relative;
                        this.FillSingleMzWidthValues(m_CurrentParamSet);
                        m_ComboSingleWidth.Tag = PSetExcludeMass.KeySinglePpmWidth;
                        m_ComboSingleWidth.Text = (m_CurrentParamSet[PSetExcludeMass.KeySinglePpmWidth] as DoubleParameter).ValueString;
                        ChangeVisible(false);
                        break;
                    }
                case SingleMzExpansionMode.Asymmetric:
                    {
                        m_CurrentParamSet.SingleMzExpansionMode = SingleMzExpansionMode.Asymmetric;
                        // Asymmetric mode does not refill the combo; it loads the low and high
                        // boxes and swaps visibility.
                        m_TextWidthLow.Text = (m_CurrentParamSet[PSetExcludeMass.KeyAsymmetricMzWidthLow] as DoubleParameter).ValueString;
                        m_TextWidthHigh.Text = (m_CurrentParamSet[PSetExcludeMass.KeyAsymmetricMzWidthHigh] as DoubleParameter).ValueString;
                        ChangeVisible(true);
                        break;
                    }
            }

            // Switching modes changes which parameters are shown, so the change and error icons
            // are recomputed for the whole set.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();   
        }

        /// <summary>
        /// Handler for OnValidating event.
        /// </summary>
        private void m_TextWidthHigh_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // original is the typed text, and oldValue/oldstr are the stored value and its string,
            // so either catch can restore both the parameter and the box.
            string original = m_TextWidthHigh.Text;
            double oldValue = m_CurrentParamSet.AsymmetricMzWidthHigh;
            string oldstr = (m_CurrentParamSet[PSetExcludeMass.KeyAsymmetricMzWidthHigh] as DoubleParameter).ValueString;

            try
            {
                // UIControlUtilities.AssignDoubleParameter does the parse and the write for this
                // box. The warning check that follows compares raw strings, so a retyped but equal
                // value still reaches HandleWarnings.
                UIControlUtilities.AssignDoubleParameter(m_CurrentParamSet, m_TextWidthHigh);
                if (m_ShowErrorProviderIcons)
                {
                    //2. Warning check- Below Check Is to check for Warnings. The check is
                    // necessary to update the warning while original and current strings are same as 0 and 00 are same.
                    if (original == oldstr)
                    {
                        if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TextWidthHigh))
                        {
                            e.Cancel = true;                            
                            return;
                        }
                    }
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (System.FormatException)
            {
                // The rollback restores the property value and the text, undoing any partial
                // assignment.
                m_CurrentParamSet.AsymmetricMzWidthHigh = oldValue;
                m_TextWidthHigh.Text = oldstr;
                if (m_ShowErrorProviderIcons)
                {
                    // The limit text comes from the original set's AsymmetricMzWidthHigh
                    // parameter.
                    string val = string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ChargeStateAssignment_ValMustBe, new object[] { m_OriginalParamSet[PSetExcludeMass.KeyAsymmetricMzWidthHigh].LimitString(true) });
                    string errorMessage;

                    // A blank box gets the "field cannot be blank" message; any other text gets a
                    // "not a valid value" message with the allowed range.
                    if (original.Equals(string.Empty))
                    {
                        errorMessage = CoreUIResources.ExcludeMassUIControl_FieldCantBlank;
                    }
                    else
                    {
                        errorMessage = string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, val });
                    }

                    ClearIcons(m_TextWidthHigh);
                    m_WarningProvider.SetError(m_TextWidthHigh, errorMessage);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthHigh, errorMessage);
                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    // Focus is held only inside the icons branch. With icons turned off, the
                    // rolled-back value is shown and focus may leave.
                    e.Cancel = true;                                         
                }
            }
            catch (System.SystemException errorException)
            {
                // Any other system error restores the same way and reports the exception's
                // message.
                m_CurrentParamSet.AsymmetricMzWidthHigh = oldValue;
                m_TextWidthHigh.Text = oldstr;
                if (m_ShowErrorProviderIcons)
                {
                    ClearIcons(m_TextWidthHigh);
                    m_WarningProvider.SetError(m_TextWidthHigh, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, errorException.Message }));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthHigh, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, errorException.Message }));
                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    e.Cancel = true;                      
                }
            }
        }

        /// <summary>
        /// Handler for OnValidating event.
        /// </summary>
        private void m_TextWidthLow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Same flow as m_TextWidthHigh_Validating, applied to AsymmetricMzWidthLow and its
            // box.
            string original = m_TextWidthLow.Text;
            double oldValue = m_CurrentParamSet.AsymmetricMzWidthLow;
            string oldstr = (m_CurrentParamSet[PSetExcludeMass.KeyAsymmetricMzWidthLow] as DoubleParameter).ValueString;

            try
            {
                UIControlUtilities.AssignDoubleParameter(m_CurrentParamSet, m_TextWidthLow);
                if (m_ShowErrorProviderIcons)
                {
                    //2. Warning check- Below Check Is to check for Warnings. The check is
                    // necessary to update the warning while original and current strings are same as 0 and 00 are same.
                    if (original == oldstr)
                    {
                        if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TextWidthLow))
                        {
                            e.Cancel = true;                            
                            return;
                        }
                    }
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (System.FormatException)
            {
                // Rolls back the low width, then shows the message only when icons are enabled.
                m_CurrentParamSet.AsymmetricMzWidthLow = oldValue;
                m_TextWidthLow.Text = oldstr;
                if (m_ShowErrorProviderIcons)
                {
                    string val = string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_ValMustBe, new object[] { m_OriginalParamSet[PSetExcludeMass.KeyAsymmetricMzWidthLow].LimitString(true) });
                    string errorMessage;

                    if (original.Equals(string.Empty))
                    {
                        errorMessage = CoreUIResources.ExcludeMassUIControl_FieldCantBlank;
                    }
                    else
                    {
                        errorMessage = string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, val });
                    }

                    ClearIcons(m_TextWidthLow);
                    m_WarningProvider.SetError(m_TextWidthLow, errorMessage);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthLow, errorMessage);
                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    e.Cancel = true;                      
                }
            }
            catch (System.SystemException errorException)
            {
                m_CurrentParamSet.AsymmetricMzWidthLow = oldValue;
                m_TextWidthLow.Text = oldstr;
                if (m_ShowErrorProviderIcons)
                {
                    ClearIcons(m_TextWidthLow);
                    m_WarningProvider.SetError(m_TextWidthLow, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, errorException.Message }));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_TextWidthLow, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, errorException.Message }));
                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    e.Cancel = true;                         
                }

                m_TextWidthLow.Text = oldstr;
            }
        }

        /// <summary>
        /// Handles the validating event of the ComboBox.
        /// </summary>
        private void m_ComboSingleWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The parameter is resolved through the combo's current Tag, so the handler writes the
            // m/z width or the ppm width depending on the mode last applied.
            string original = m_ComboSingleWidth.Text;
            DoubleParameter param = m_CurrentParamSet[(string)m_ComboSingleWidth.Tag] as DoubleParameter;
            double oldValue = param.Value;
            string oldstr = param.ValueString;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Parsed with CurrentUICulture, as in the SelectedIndexChanged handler, whereas
                // List_Validating parses with the current culture.
                double val = Convert.ToDouble(m_ComboSingleWidth.Text, CultureInfo.CurrentUICulture);
                param.Value = val;
                // After a successful write, original is replaced by the parameter's own
                // formatting. The comparison with oldstr is then between two strings formatted by
                // the parameter, not the raw typed text.
                original = param.ValueString;

                if (m_ShowErrorProviderIcons)
                {
                    //2. Warning check- Below Check Is to check for Warnings. The check is
                    // necessary to update the warning while original and current strings are same as 0 and 00 are same.
                    if (original == oldstr)
                    {
                        if (!UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_ComboSingleWidth))
                        {
                            e.Cancel = true;                            
                            return;
                        }
                    }
                }

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (System.FormatException)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught);
                (m_CurrentParamSet[(string)m_ComboSingleWidth.Tag] as IDoubleParameter).Value = oldValue;
                // In this branch original still holds the raw typed text, because the replacement
                // above runs only after a successful write.
                m_ComboSingleWidth.Text = oldstr;
                ClearIcons(m_ComboSingleWidth);
                string val = string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_ValMustBe, new object[] { m_OriginalParamSet[(string)m_ComboSingleWidth.Tag].LimitString(true) });
                if (m_ShowErrorProviderIcons)
                {
                    if (string.IsNullOrEmpty(original))
                    {
                        original = CoreUIResources.Empty;
                    }
                    m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, val }));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, val }));
                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    e.Cancel = true;
                }
            }
            catch (System.SystemException errorException)
            {
                // The exception message is traced at Error level before the rollback.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, errorException.Message);
                (m_CurrentParamSet[(string)m_ComboSingleWidth.Tag] as IDoubleParameter).Value = oldValue;
                m_ComboSingleWidth.Text = oldstr;
                ClearIcons(m_ComboSingleWidth);
                if (m_ShowErrorProviderIcons)
                {
                    m_WarningProvider.SetError(m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, errorException.Message }));
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ComboSingleWidth, string.Format(CultureInfo.CurrentUICulture, CoreUIResources.ExcludeMassUIControl_NotValidVal, new object[] { original, errorException.Message }));
                    m_Timer.Enabled = true;
                    m_Timer.Start();

                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// This method handles the event when the timer ticks via the UI Control Utilities.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Forwards the tick to UIControlUtilities.HandleTimerEvent, which receives the timer
            // itself.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Shows the change icon on every control bound to a parameter (its Tag holds the key)
        /// whose value differs from the original set, with the original value in the tip.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Nothing can be compared until the ParameterSets setter has stored both sets, so
            // early events return here.
            if (m_CurrentParamSet == null || m_OriginalParamSet == null)
            {
                return;
            }
            // Walks the whole control tree with an explicit stack. Controls nested in group boxes
            // and panels are reached, and the order of visits does not matter.
            System.Collections.Generic.Stack<Control> controls = new System.Collections.Generic.Stack<Control>();
            controls.Push(this);
            while (controls.Count > 0)
            {
                Control control = controls.Pop();
                foreach (Control child in control.Controls)
                {
                    controls.Push(child);
                }
                // Only controls whose Tag is a string are considered. Keys that either set returns
                // null for are skipped, and the user control itself is excluded.
                string key = control.Tag as string;
                if (control != this && key != null && m_CurrentParamSet[key] != null && m_OriginalParamSet[key] != null)
                {
                    // The original set's value string is passed so that the helper can show the
                    // original value in the change tooltip.
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, control,
                        m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[key].ValueString, m_ToolTip);
                }
            }
        }

        /// <summary>
        /// Making sure that the error provider, change provider and warning provider are cleared
        /// for the given control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            // Clears the error, change and warning icons and the tooltip together, so no stale
            // icon survives a new message.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        #region User Input Handlers
        /// <summary>
        /// This event handler is called when radio button Any Fragment is clicked. 
        /// </summary>
        private void m_radioBtnAnyFragment_Click(object sender, System.EventArgs e)
        {
            // The Any button stores false; All below stores true. PopulateUIControl reads the same
            // flag to check one of the two.
            m_CurrentParamSet.MatchAllFragments = false;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// This event handler is called when radio button All Fragments is clicked. 
        /// </summary>
        private void m_radioBtnAllFragments_Click(object sender, System.EventArgs e)
        {
            // Sets MatchAllFragments so that all listed fragments must match, then refreshes icons
            // and validity.
            m_CurrentParamSet.MatchAllFragments = true;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        #endregion

        #endregion

        #region VSDesigner generated code

        /// <summary>
        /// Container for designer-created components, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer disposal pattern: managed components are released only on an explicit dispose,
        /// never from a finalizer path.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only true during explicit disposal; finalizer calls skip the container.
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                } 
			}
			// The base class then releases its own resources, including anything it created.
			base.Dispose( disposing );
		}

		#region Component Designer generated code

        // Debug switches
        private static TraceSwitch ts = new TraceSwitch("AutoMSMSUIControl", "AutoMSMSUIControl debugging");
        
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoMSMSUIControl));
            this.lblRetentionTime = new System.Windows.Forms.Label();
            this.lblPositiveIonThreshold = new System.Windows.Forms.Label();
            this.lblNegativeIonThreshold = new System.Windows.Forms.Label();
            this.lblMassTolerance = new System.Windows.Forms.Label();
            this.m_TextRetentionWindow = new System.Windows.Forms.TextBox();
            this.m_TextPositiveIon = new System.Windows.Forms.TextBox();
            this.m_TextNegativeIon = new System.Windows.Forms.TextBox();
            this.m_TextMassTolerance = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_TextBgThreshMult = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.m_TextMaxBgCnt = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_grpBoxCompoundFragmentFilters = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_radioBtnAnyFragment = new System.Windows.Forms.RadioButton();
            this.m_radioBtnAllFragments = new System.Windows.Forms.RadioButton();
            this.m_LabelPlus = new System.Windows.Forms.Label();
            this.m_LabelMinus = new System.Windows.Forms.Label();
            this.m_TextWidthHigh = new System.Windows.Forms.TextBox();
            this.m_TextWidthLow = new System.Windows.Forms.TextBox();
            this.m_ComboSingleWidth = new System.Windows.Forms.ComboBox();
            this.m_LabelOp = new System.Windows.Forms.Label();
            this.m_ComboSingleMzExpMode = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_chkBoxUseFragmentMass = new System.Windows.Forms.CheckBox();
            this.m_txtFragmentMass = new System.Windows.Forms.TextBox();
            this.m_txtNeutralLoss = new System.Windows.Forms.TextBox();
            this.m_radioBtnFragmentMass = new System.Windows.Forms.RadioButton();
            this.m_radioBtnNeutralLoss = new System.Windows.Forms.RadioButton();
            this.m_TextMaxCompounds = new System.Windows.Forms.TextBox();
            this.lblMaxCompounds = new System.Windows.Forms.Label();
            this.m_ChkBoxLimitCompounds = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.m_grpBoxCompoundFragmentFilters.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRetentionTime
            // 
            resources.ApplyResources(this.lblRetentionTime, "lblRetentionTime");
            this.lblRetentionTime.Name = "lblRetentionTime";
            // 
            // lblPositiveIonThreshold
            // 
            resources.ApplyResources(this.lblPositiveIonThreshold, "lblPositiveIonThreshold");
            this.lblPositiveIonThreshold.Name = "lblPositiveIonThreshold";
            // 
            // lblNegativeIonThreshold
            // 
            resources.ApplyResources(this.lblNegativeIonThreshold, "lblNegativeIonThreshold");
            this.lblNegativeIonThreshold.Name = "lblNegativeIonThreshold";
            // 
            // lblMassTolerance
            // 
            resources.ApplyResources(this.lblMassTolerance, "lblMassTolerance");
            this.lblMassTolerance.Name = "lblMassTolerance";
            // 
            // m_TextRetentionWindow
            // 
            resources.ApplyResources(this.m_TextRetentionWindow, "m_TextRetentionWindow");
            this.m_TextRetentionWindow.Name = "m_TextRetentionWindow";
            // 
            // m_TextPositiveIon
            // 
            resources.ApplyResources(this.m_TextPositiveIon, "m_TextPositiveIon");
            this.m_TextPositiveIon.Name = "m_TextPositiveIon";
            // 
            // m_TextNegativeIon
            // 
            resources.ApplyResources(this.m_TextNegativeIon, "m_TextNegativeIon");
            this.m_TextNegativeIon.Name = "m_TextNegativeIon";
            // 
            // m_TextMassTolerance
            // 
            resources.ApplyResources(this.m_TextMassTolerance, "m_TextMassTolerance");
            this.m_TextMassTolerance.Name = "m_TextMassTolerance";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_TextBgThreshMult
            // 
            resources.ApplyResources(this.m_TextBgThreshMult, "m_TextBgThreshMult");
            this.m_TextBgThreshMult.Name = "m_TextBgThreshMult";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // m_TextMaxBgCnt
            // 
            resources.ApplyResources(this.m_TextMaxBgCnt, "m_TextMaxBgCnt");
            this.m_TextMaxBgCnt.Name = "m_TextMaxBgCnt";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_grpBoxCompoundFragmentFilters);
            this.groupBox1.Controls.Add(this.m_TextMaxCompounds);
            this.groupBox1.Controls.Add(this.lblMaxCompounds);
            this.groupBox1.Controls.Add(this.m_ChkBoxLimitCompounds);
            this.groupBox1.Controls.Add(this.lblPositiveIonThreshold);
            this.groupBox1.Controls.Add(this.m_TextNegativeIon);
            this.groupBox1.Controls.Add(this.m_TextPositiveIon);
            this.groupBox1.Controls.Add(this.m_TextMassTolerance);
            this.groupBox1.Controls.Add(this.m_TextRetentionWindow);
            this.groupBox1.Controls.Add(this.lblMassTolerance);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lblNegativeIonThreshold);
            this.groupBox1.Controls.Add(this.lblRetentionTime);
            this.groupBox1.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_grpBoxCompoundFragmentFilters
            // 
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.label6);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.panel1);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_LabelPlus);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_LabelMinus);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_TextWidthHigh);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_TextWidthLow);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_ComboSingleWidth);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_LabelOp);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_ComboSingleMzExpMode);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.label5);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.label4);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.label3);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_chkBoxUseFragmentMass);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_txtFragmentMass);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_txtNeutralLoss);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_radioBtnFragmentMass);
            this.m_grpBoxCompoundFragmentFilters.Controls.Add(this.m_radioBtnNeutralLoss);
            resources.ApplyResources(this.m_grpBoxCompoundFragmentFilters, "m_grpBoxCompoundFragmentFilters");
            this.m_grpBoxCompoundFragmentFilters.Name = "m_grpBoxCompoundFragmentFilters";
            this.m_grpBoxCompoundFragmentFilters.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_radioBtnAnyFragment);
            this.panel1.Controls.Add(this.m_radioBtnAllFragments);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // m_radioBtnAnyFragment
            // 
            resources.ApplyResources(this.m_radioBtnAnyFragment, "m_radioBtnAnyFragment");
            this.m_radioBtnAnyFragment.Name = "m_radioBtnAnyFragment";
            this.m_radioBtnAnyFragment.TabStop = true;
            this.m_radioBtnAnyFragment.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnAllFragments
            // 
            resources.ApplyResources(this.m_radioBtnAllFragments, "m_radioBtnAllFragments");
            this.m_radioBtnAllFragments.Name = "m_radioBtnAllFragments";
            this.m_radioBtnAllFragments.TabStop = true;
            this.m_radioBtnAllFragments.UseVisualStyleBackColor = true;
            // 
            // m_LabelPlus
            // 
            resources.ApplyResources(this.m_LabelPlus, "m_LabelPlus");
            this.m_LabelPlus.Name = "m_LabelPlus";
            // 
            // m_LabelMinus
            // 
            resources.ApplyResources(this.m_LabelMinus, "m_LabelMinus");
            this.m_LabelMinus.Name = "m_LabelMinus";
            // 
            // m_TextWidthHigh
            // 
            this.m_TextWidthHigh.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthHigh, "m_TextWidthHigh");
            this.m_TextWidthHigh.Name = "m_TextWidthHigh";
            // 
            // m_TextWidthLow
            // 
            this.m_TextWidthLow.AcceptsTab = true;
            resources.ApplyResources(this.m_TextWidthLow, "m_TextWidthLow");
            this.m_TextWidthLow.Name = "m_TextWidthLow";
            // 
            // m_ComboSingleWidth
            // 
            this.m_ComboSingleWidth.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleWidth, "m_ComboSingleWidth");
            this.m_ComboSingleWidth.Name = "m_ComboSingleWidth";
            this.m_ComboSingleWidth.Tag = "4";
            // 
            // m_LabelOp
            // 
            resources.ApplyResources(this.m_LabelOp, "m_LabelOp");
            this.m_LabelOp.Name = "m_LabelOp";
            // 
            // m_ComboSingleMzExpMode
            // 
            this.m_ComboSingleMzExpMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboSingleMzExpMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboSingleMzExpMode, "m_ComboSingleMzExpMode");
            this.m_ComboSingleMzExpMode.Name = "m_ComboSingleMzExpMode";
            this.m_ComboSingleMzExpMode.Tag = "6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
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
            // m_chkBoxUseFragmentMass
            // 
            resources.ApplyResources(this.m_chkBoxUseFragmentMass, "m_chkBoxUseFragmentMass");
            this.m_chkBoxUseFragmentMass.Name = "m_chkBoxUseFragmentMass";
            this.m_chkBoxUseFragmentMass.UseVisualStyleBackColor = true;
            // 
            // m_txtFragmentMass
            // 
            resources.ApplyResources(this.m_txtFragmentMass, "m_txtFragmentMass");
            this.m_txtFragmentMass.Name = "m_txtFragmentMass";
            // 
            // m_txtNeutralLoss
            // 
            resources.ApplyResources(this.m_txtNeutralLoss, "m_txtNeutralLoss");
            this.m_txtNeutralLoss.Name = "m_txtNeutralLoss";
            // 
            // m_radioBtnFragmentMass
            // 
            resources.ApplyResources(this.m_radioBtnFragmentMass, "m_radioBtnFragmentMass");
            this.m_radioBtnFragmentMass.Name = "m_radioBtnFragmentMass";
            this.m_radioBtnFragmentMass.TabStop = true;
            this.m_radioBtnFragmentMass.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnNeutralLoss
            // 
            resources.ApplyResources(this.m_radioBtnNeutralLoss, "m_radioBtnNeutralLoss");
            this.m_radioBtnNeutralLoss.Name = "m_radioBtnNeutralLoss";
            this.m_radioBtnNeutralLoss.TabStop = true;
            this.m_radioBtnNeutralLoss.UseVisualStyleBackColor = true;
            // 
            // m_TextMaxCompounds
            // 
            resources.ApplyResources(this.m_TextMaxCompounds, "m_TextMaxCompounds");
            this.m_TextMaxCompounds.Name = "m_TextMaxCompounds";
            // 
            // lblMaxCompounds
            // 
            resources.ApplyResources(this.lblMaxCompounds, "lblMaxCompounds");
            this.lblMaxCompounds.Name = "lblMaxCompounds";
            // 
            // m_ChkBoxLimitCompounds
            // 
            resources.ApplyResources(this.m_ChkBoxLimitCompounds, "m_ChkBoxLimitCompounds");
            this.m_ChkBoxLimitCompounds.Name = "m_ChkBoxLimitCompounds";
            this.m_ChkBoxLimitCompounds.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.m_TextBgThreshMult);
            this.groupBox2.Controls.Add(this.m_TextMaxBgCnt);
            this.groupBox2.Controls.Add(this.label9);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // AutoMSMSUIControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "AutoMSMSUIControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.m_grpBoxCompoundFragmentFilters.ResumeLayout(false);
            this.m_grpBoxCompoundFragmentFilters.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
        private System.Windows.Forms.Label lblRetentionTime;
        private System.Windows.Forms.Label lblPositiveIonThreshold;
        private System.Windows.Forms.Label lblNegativeIonThreshold;
        private System.Windows.Forms.Label lblMassTolerance;
        private System.Windows.Forms.TextBox m_TextRetentionWindow;
        private System.Windows.Forms.TextBox m_TextPositiveIon;
        private System.Windows.Forms.TextBox m_TextNegativeIon;
        private System.Windows.Forms.TextBox m_TextMassTolerance;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_TextBgThreshMult;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox m_TextMaxBgCnt;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Drives whether m_TextMaxCompounds is enabled; see OnCheckBoxClick and PopulateUIControl.
        /// </summary>
        private System.Windows.Forms.CheckBox m_ChkBoxLimitCompounds;
        private System.Windows.Forms.Label lblMaxCompounds;
        private System.Windows.Forms.TextBox m_TextMaxCompounds;
        /// <summary>
        /// Holds every fragment-filter input. Its MouseDown is forwarded by OnMouseDownOnGroupBox
        /// like the other two group boxes.
        /// </summary>
        private System.Windows.Forms.GroupBox m_grpBoxCompoundFragmentFilters;
        /// <summary>
        /// The master switch read by EnableDisableControls.
        /// </summary>
        private System.Windows.Forms.CheckBox m_chkBoxUseFragmentMass;
        private System.Windows.Forms.TextBox m_txtFragmentMass;
        private System.Windows.Forms.TextBox m_txtNeutralLoss;
        private System.Windows.Forms.RadioButton m_radioBtnFragmentMass;
        private System.Windows.Forms.RadioButton m_radioBtnNeutralLoss;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label m_LabelPlus;
        private System.Windows.Forms.Label m_LabelMinus;
        /// <summary>
        /// Shown only in Asymmetric mode, paired with m_TextWidthLow; both use AcceptsTab.
        /// </summary>
        private System.Windows.Forms.TextBox m_TextWidthHigh;
        private System.Windows.Forms.TextBox m_TextWidthLow;
        /// <summary>
        /// Tag is reassigned per mode, and the preset list is rebuilt by FillSingleMzWidthValues.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboSingleWidth;
        private System.Windows.Forms.Label m_LabelOp;
        /// <summary>
        /// A DropDownList combo, so the user can only pick items; its SelectedIndex maps directly
        /// to SingleMzExpansionMode.
        /// </summary>
        private System.Windows.Forms.ComboBox m_ComboSingleMzExpMode;
        private System.Windows.Forms.RadioButton m_radioBtnAnyFragment;
        private System.Windows.Forms.RadioButton m_radioBtnAllFragments;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Radio buttons in one container exclude each other. Placing the any/all pair in this
        /// panel keeps it independent of the fragment-mass/neutral-loss pair in the group box.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        #endregion
    }
}
