using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This class is a UI Control class for individual tabs in the TOF Peak Finder Advanced Dialog Box
    /// </summary>
    public partial class TofPeakFinderControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// The switch is looked up by this name in the application configuration. The trace lines
        /// below write only when its level is Info or higher.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("TOFPeakFinderAdvancedControl", "TOFPeakFinderAdvancedControl debugging");

        #region Private fields

        /// <summary>
        /// This is the baseline for the change icons; it is compared against and never edited here.
        /// </summary>
        private PSetTofPeakFinder m_OriginalParamSet;
        /// <summary>
        /// The Validating handlers write edits into this set, and it is the set passed to Validate.
        /// </summary>
        private PSetTofPeakFinder m_CurrentParamSet;
        /// <summary>
        /// This is true once the first edit has raised PartialDataChangeEvent since the sets were
        /// last assigned.
        /// </summary>
        private bool m_EventRaised;
        /// <summary>
        /// The default is true; the value is stored and returned through ShowErrorProviderIcons.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the TofPeakFinderControl class
        /// </summary>
        public TofPeakFinderControl()
        {
            // This method is required for Windows Forms designer support.
            InitializeComponent();

            // Associates tags with the controls
            AssociateControlsWithParamters();

            // Enabling event handlers
            EnableEventHandlers();

            // Add an event for timer
            m_Timer.Tick+=new EventHandler(m_Timer_Tick);

            // Create a paramset array of length 1
            m_PSets=new PSetReferences[1];
        }
        #endregion

        #region IParamControl Members

        /// <summary>
        /// This method compares the original set with the current set and returns a true if the sets are the same, 
        /// otherwise false.
        /// </summary>
        /// <returns>Returns a true if the sets are the same, otherwise false</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            // The comparison is delegated to AreAllParameterSetsEqual in the base class.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// This method sets the parameter sets of the UI control to the default values
        /// </summary>
        void IParamControl.Default()
        {
            // If SetParameterSetsToDefault returns false, nothing on screen is refreshed. Errors
            // are cleared before validating, so marks from earlier edits do not stay on fields
            // that are now valid.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            //Setting the current parameter sets with the default values
            if (SetParameterSetsToDefault())
            {
                //Populating the UI Controls with the current paramter sets
                PopulateUIControl(m_CurrentParamSet);

                //Checking for changes and setting respective icons
                CheckForChangesAndSetIcon();

                //Reset error state
                ResetErrorState();

                //Validating the parameter sets
                ValidateCurrentParameterSet();
            }
        }


        /// <summary>
        /// This method returns the error string captured during validation check.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                // This returns whatever the last failed validation left, and it is not cleared
                // when a later validation succeeds.
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Force the IParamControl derived class to validate itself so it can update the ParamSets
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // The work is left to DoForcedValidation in the base class.
            DoForcedValidation();
        }

        /// <summary>
        /// This methods returns a boolean value indicating validity of the current parameter set
        /// </summary>
        /// <returns></returns>
        bool IParamControl.IsCurrentSetValid()
        {
            // The check is delegated to AreCurrentSetsValid in the base class.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// Gets and sets the ParameterSets property.  
        /// When the Get accessor is called, a ParametersSets object is constructed with the 
        /// original and current parameter sets.  When the Set accessor is called, the given
        /// ParameterSets object's parameter sets are "remembered" for later access.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                // This is the same array instance on every call, never a copy.
                return m_PSets;
            }

            set
            {
                //Sanity test the value
                if (value != null)
                {
                    PSetTofPeakFinder originalParamSet = null;
                    PSetTofPeakFinder currentParamSet = null;

                    // The first reference whose original and current sets are both
                    // PSetTofPeakFinder is taken, and any later ones are ignored. If none match,
                    // the fields, the boxes and the icons keep whatever the last successful
                    // assignment left.
                    foreach (PSetReferences reference in value)
                    {
                        //Try to cast original paramset
                        originalParamSet = reference.OriginalPSet as PSetTofPeakFinder;
                        if (originalParamSet != null)
                        {
                            //Try to cast the current param set
                            currentParamSet = reference.CurrentPSet as PSetTofPeakFinder;
                            if (currentParamSet != null)
                            {
                                m_OriginalParamSet = originalParamSet;
                                m_CurrentParamSet = currentParamSet;
                                // Only slot 0 is used, because the constructor sizes m_PSets to
                                // one element. The getter returns this same array, so a caller
                                // holding it sees the new sets.
                                m_PSets[0].OriginalPSet=m_OriginalParamSet;
                                m_PSets[0].CurrentPSet=m_CurrentParamSet;

                                //Displaying the UI labels for controls
                                DisplayLabels();

                                //Populating the UI Controls with the current paramter sets
                                PopulateUIControl(m_CurrentParamSet);

                                //Checking for changes and setting respective icons
                                CheckForChangesAndSetIcon();
                                
                                //Validating the parameter sets
                                ValidateCurrentParameterSet();

                                //Resetting m_EventRaised to false
                                m_EventRaised = false;

                                // Only a matched pair reaches this point, so each assignment loads
                                // at most one pair. The m_EventRaised flag is cleared just before
                                // this so the next key press raises PartialDataChangeEvent again.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This event handler is invoked when a change has been made to any of the paramters of the
        /// current parameter set.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// This method resets the parameter sets of the UI control to the original values
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // If ResetUIControl returns false, the boxes and icons are left as they were. The
            // refresh follows the same order as Default: populate, change icons, clear errors,
            // then validate.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets or sets the ShowErrorProviderIcons property.  When true, error provider
        /// icons are visible.  When false, error provider icons are not displayed.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return m_ShowErrorProviderIcons;
            }

            set
            {
                // Nothing in this class reads this value back.
                m_ShowErrorProviderIcons = value;
            }
        }

        #endregion

        #region Private methods




        /// <summary>
        /// This method associates the tag value with the names of the controls
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            // Each Tag must be the same key used for that box in PopulateUIControl.
            // CheckForChangesAndSetIcon reads the Tag back to find the original value.
            textboxMaxSpikeWidth.Tag=PSetTofPeakFinder.KeyDetectMaximumSpikeWidth;
            textboxRequiredValley.Tag=PSetTofPeakFinder.KeyDetectRequiredValley;
            textBoxChunkSize.Tag=PSetTofPeakFinder.KeyBaselineChunkSize;
            textBoxFractiontoSkip.Tag=PSetTofPeakFinder.KeyBaselineFractionSkip;
            textBoxFractiontoUse.Tag=PSetTofPeakFinder.KeyBaselineFractionUse;
            textBoxMinChunks.Tag=PSetTofPeakFinder.KeyBaselineMinimumChunks;
            textBoxTolerance.Tag=PSetTofPeakFinder.KeyTolerance;
        }

        /// <summary>
        /// This method displays the labels of the peak location controls
        /// </summary>
        private void DisplayLabels()
        {
            // Only the peak-location labels are set here, and they are set on every ParameterSets
            // assignment. The baseline labels keep the text applied from the designer resources.
            labelMaxSpikeWidth.Text = Properties.Resources.TofPeakFinderControl_Max_spike_wid;
            labelRequiredValley.Text = Properties.Resources.TofPeakFinderControl_RequiredValley;
            groupBox_PeakLocation.Text = Properties.Resources.TofPeakFinderControl_PeakLoc;
        }

        /// <summary>
        /// This method enables the event handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            // Key press event handlers
            textboxMaxSpikeWidth.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            // KeyPress marks an edit as soon as a key is typed, while Validating commits the value
            // only when focus leaves the box.
            textboxRequiredValley.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            
            //Validating event handlers
            textboxMaxSpikeWidth.Validating += new System.ComponentModel.CancelEventHandler(textboxMaxSpikeWidth_Validating);
            // The peak-location boxes are wired first here, and DisableEventHandlers keeps the
            // same grouping.
            textboxRequiredValley.Validating += new System.ComponentModel.CancelEventHandler(textboxRequiredValley_Validating);

            // Key press event handlers
            textBoxChunkSize.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            textBoxFractiontoSkip.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            textBoxFractiontoUse.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            textBoxMinChunks.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            textBoxTolerance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            //Validating event handlers
            textBoxChunkSize.Validating += new System.ComponentModel.CancelEventHandler(textBoxChunkSize_Validating);
            textBoxFractiontoSkip.Validating += new System.ComponentModel.CancelEventHandler(textBoxFractiontoSkip_Validating);
            textBoxFractiontoUse.Validating += new System.ComponentModel.CancelEventHandler(textBoxFractiontoUse_Validating);
            textBoxMinChunks.Validating += new System.ComponentModel.CancelEventHandler(textBoxMinChunks_Validating);
            textBoxTolerance.Validating += new System.ComponentModel.CancelEventHandler(textBoxTolerance_Validating);

            //Mouse down to disable right+click and propagate it to the parent
            groupBox_PeakLocation.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        /// <summary>
        /// This method disables the event handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            //Removing the event handler
            textboxMaxSpikeWidth.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            // Removal works with a new delegate because delegates compare equal by target and
            // method. This list must name the same boxes and handlers as EnableEventHandlers, or
            // the next Enable leaves duplicates behind.
            textboxRequiredValley.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            //Removing the event handler
            textboxMaxSpikeWidth.Validating -= new System.ComponentModel.CancelEventHandler(textboxMaxSpikeWidth_Validating);
            textboxRequiredValley.Validating -= new System.ComponentModel.CancelEventHandler(textboxRequiredValley_Validating);

            //Removing the event handler
            textBoxChunkSize.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            textBoxFractiontoSkip.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            textBoxFractiontoUse.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            textBoxMinChunks.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            textBoxTolerance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            //Removing the event handler
            textBoxChunkSize.Validating -= new System.ComponentModel.CancelEventHandler(textBoxChunkSize_Validating);
            textBoxFractiontoSkip.Validating -= new System.ComponentModel.CancelEventHandler(textBoxFractiontoSkip_Validating);
            textBoxFractiontoUse.Validating -= new System.ComponentModel.CancelEventHandler(textBoxFractiontoUse_Validating);
            textBoxMinChunks.Validating -= new System.ComponentModel.CancelEventHandler(textBoxMinChunks_Validating);
            textBoxTolerance.Validating -= new System.ComponentModel.CancelEventHandler(textBoxTolerance_Validating);

            //Mouse down to disable right+click and propagate it to the parent
            groupBox_PeakLocation.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
        }







        /// <summary>
        /// This method populates the UI Controls
        /// </summary>
        /// <param name="paramSet">The current Parameter set</param>
        private void PopulateUIControl(PSetTofPeakFinder paramSet)
        {
            //Disables all event handlers
            DisableEventHandlers();

            // A null set leaves the boxes showing their previous text. The handlers are removed
            // before the assignments and added back after them, so each one stays attached exactly
            // once. Any extra EnableEventHandlers call elsewhere would attach them twice.
            if (paramSet!=null)
            {
                textboxMaxSpikeWidth.Text = paramSet[PSetTofPeakFinder.KeyDetectMaximumSpikeWidth].ValueString;
                textboxRequiredValley.Text = paramSet[PSetTofPeakFinder.KeyDetectRequiredValley].ValueString;
                textBoxChunkSize.Text = paramSet[PSetTofPeakFinder.KeyBaselineChunkSize].ValueString;
                textBoxFractiontoSkip.Text = paramSet[PSetTofPeakFinder.KeyBaselineFractionSkip].ValueString;
                textBoxFractiontoUse.Text = paramSet[PSetTofPeakFinder.KeyBaselineFractionUse].ValueString;
                textBoxMinChunks.Text = paramSet[PSetTofPeakFinder.KeyBaselineMinimumChunks].ValueString;
                textBoxTolerance.Text = paramSet[PSetTofPeakFinder.KeyTolerance].ValueString;
            }

            //Enabling event handlers
            EnableEventHandlers();
        }

        /// <summary>
        /// This method executes on every keydown and generates TofPeakFinderPartialDataChanged event 
        /// if the event has not already been raised.
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control currentControl = sender as Control;
            // A field that already shows an error or warning icon clears its icons and raises
            // PartialDataChangeEvent again on every key press, whatever m_EventRaised holds. Any
            // other field raises the event only once, and m_EventRaised is not set on the icon
            // path. Only assigning ParameterSets sets the flag back to false; Default and Reset
            // leave it as it is.
            if (m_ErrorProvider.GetError(currentControl) != string.Empty || m_WarningProvider.GetError(currentControl) != string.Empty)
            {
                ClearIcons(currentControl);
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

        /// <summary>
        /// This method assigns the changed value of "textboxMaxSpikeWidth" to the parameter "m_CurrentParamSet"
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void textboxMaxSpikeWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // m_ErrorInfo is passed by value, so this call cannot replace the field. When the call
            // returns false, neither icons nor validation are refreshed. The change check runs
            // before Validate so that the error state from Validate is applied last.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                m_WarningProvider, m_Timer,
                                                m_ChangeProvider, m_ErrorProvider,
                                                m_ErrorInfo, e, this.m_ToolTip))
            {
                //checking for changes from orignal param set and setting change notifier and error icons
                CheckForChangesAndSetIcon();

                //Checks if the current parameter set is valid
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This method assigns the changed value of "textBoxTolerance" to the parameter "m_CurrentParamSet"
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void textBoxTolerance_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                m_WarningProvider, m_Timer,
                                                m_ChangeProvider, m_ErrorProvider,
                                                m_ErrorInfo, e, this.m_ToolTip))
            {
                //checking for changes from orignal param set and setting change notifier and error icons
                CheckForChangesAndSetIcon();

                //Checks if the current parameter set is valid
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This method assigns the changed value of "textBoxMinChunks" to the parameter "m_CurrentParamSet"
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void textBoxMinChunks_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                m_WarningProvider, m_Timer,
                                                m_ChangeProvider, m_ErrorProvider,
                                                m_ErrorInfo, e, this.m_ToolTip))
            {
                //checking for changes from orignal param set and setting change notifier and error icons
                CheckForChangesAndSetIcon();

                //Checks if the current parameter set is valid
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This method assigns the changed value of "textBoxFractiontoUse" to the parameter "m_CurrentParamSet"
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void textBoxFractiontoUse_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                m_WarningProvider, m_Timer,
                                                m_ChangeProvider, m_ErrorProvider,
                                                m_ErrorInfo, e, this.m_ToolTip))
            {
                //checking for changes from orignal param set and setting change notifier and error icons
                CheckForChangesAndSetIcon();

                //Checks if the current parameter set is valid
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This method assigns the changed value of "textBoxFractiontoSkip" to the parameter "m_CurrentParamSet"
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void textBoxFractiontoSkip_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                m_WarningProvider, m_Timer,
                                                m_ChangeProvider, m_ErrorProvider,
                                                m_ErrorInfo, e, this.m_ToolTip))
            {
                //checking for changes from orignal param set and setting change notifier and error icons
                CheckForChangesAndSetIcon();

                //Checks if the current parameter set is valid
                ValidateCurrentParameterSet();
            }
           
        }

        /// <summary>
        /// This method assigns the changed value of "textBoxChunkSize" to the parameter "m_CurrentParamSet"
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void textBoxChunkSize_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                m_WarningProvider, m_Timer,
                                                m_ChangeProvider, m_ErrorProvider,
                                                m_ErrorInfo, e, this.m_ToolTip))
            {
                //checking for changes from orignal param set and setting change notifier and error icons
                CheckForChangesAndSetIcon();

                //Checks if the current parameter set is valid
                ValidateCurrentParameterSet();
            }
            
        }

        /// <summary>
        /// This method assigns the changed value of "textboxRequiredValley" to the parameter "m_CurrentParamSet"
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void textboxRequiredValley_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentParamSet,
                                                m_WarningProvider, m_Timer,
                                                m_ChangeProvider, m_ErrorProvider,
                                                m_ErrorInfo, e, this.m_ToolTip))
            {
                //checking for changes from orignal param set and setting change notifier and error icons
                CheckForChangesAndSetIcon();

                //Checks if the current parameter set is valid
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This method validates if the current paramterset is valid
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // This needs m_CurrentParamSet to be assigned through ParameterSets first, because it
            // is dereferenced without a check. When the set is valid, every box's error mark is
            // cleared at once.
            if (m_CurrentParamSet.Validate() == true)
            {
                ResetErrorState();
            }
            else
            {
                // Every box is passed on every failure, not only the one just edited, so the marks
                // reflect the whole set. m_ErrorInfo is passed by reference here, and that is the
                // only place in this class where the ErrorMessage text can be replaced.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, textboxMaxSpikeWidth, m_ErrorProvider, m_ChangeProvider, 
                                                        m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, textboxRequiredValley, m_ErrorProvider, m_ChangeProvider,
                                                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, textBoxChunkSize, m_ErrorProvider, m_ChangeProvider,
                                                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, textBoxFractiontoSkip, m_ErrorProvider, m_ChangeProvider,
                                                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, textBoxFractiontoUse, m_ErrorProvider, m_ChangeProvider,
                                                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, textBoxMinChunks, m_ErrorProvider, m_ChangeProvider,
                                                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, textBoxTolerance, m_ErrorProvider, m_ChangeProvider,
                                                    m_WarningProvider, ref m_ErrorInfo, m_ToolTip);


            }
        }

        /// <summary>
        /// This metod resets the error state for all the text boxes
        /// </summary>
        private void ResetErrorState()
        {
            // Only the error provider is cleared, so change and warning icons stay on.
            m_ErrorProvider.SetError(textboxMaxSpikeWidth, string.Empty);
            m_ErrorProvider.SetError(textboxRequiredValley, string.Empty);
            m_ErrorProvider.SetError(textBoxChunkSize, string.Empty);
            m_ErrorProvider.SetError(textBoxFractiontoSkip, string.Empty);
            m_ErrorProvider.SetError(textBoxFractiontoUse, string.Empty);
            m_ErrorProvider.SetError(textBoxMinChunks, string.Empty);

            // Tolerance must be listed here as well, or its error mark would outlive a Default or
            // Reset.
            m_ErrorProvider.SetError(textBoxTolerance, string.Empty);
         }

        /// <summary>
        /// This method checks for changes between the control value and param set value
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            //CheckForChangesAndSetIcon if any change has been made in the Max spike width text box
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, textboxMaxSpikeWidth,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[textboxMaxSpikeWidth.Tag.ToString()].ExtendedValueString, this.m_ToolTip);
            // Each original value is looked up by the box's Tag. This relies on
            // AssociateControlsWithParamters having run, and on m_OriginalParamSet being non-null,
            // before any call.
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, textboxRequiredValley,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[textboxRequiredValley.Tag.ToString()].ExtendedValueString, this.m_ToolTip);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, textBoxChunkSize,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[textBoxChunkSize.Tag.ToString()].ExtendedValueString, this.m_ToolTip);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, textBoxFractiontoSkip,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[textBoxFractiontoSkip.Tag.ToString()].ExtendedValueString, this.m_ToolTip);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, textBoxFractiontoUse,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[textBoxFractiontoUse.Tag.ToString()].ExtendedValueString, this.m_ToolTip);
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, textBoxMinChunks,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[textBoxMinChunks.Tag.ToString()].ExtendedValueString, this.m_ToolTip);

            // Tolerance is checked last, matching the order in ValidateCurrentParameterSet.
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, textBoxTolerance,
                                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalParamSet[textBoxTolerance.Tag.ToString()].ExtendedValueString, this.m_ToolTip);

        }

        /// <summary>
        /// This method overrides the mouse down event and disables right click for change notifier icons
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // The group box's mouse-down is passed to this control's own OnMouseDown. The event
            // args keep coordinates relative to the group box.
            base.OnMouseDown(e);

        }

        /// <summary>
        /// Clears the change, error, and warning icons for the current control.
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The information about the event</param>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // This is the same timer that is handed to every AssignValueToParameter call, and its
            // ticks are processed by the utility.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// This method clears the error, change and warning icons
        /// </summary>
        /// <param name="control">The control for which the icons should be cleared</param>
        private void ClearIcons(Control control)
        {
            // This clears the change, error and warning icons for one box and leaves the other
            // boxes untouched.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, this.m_ToolTip);
        }




        #endregion

    }
}
