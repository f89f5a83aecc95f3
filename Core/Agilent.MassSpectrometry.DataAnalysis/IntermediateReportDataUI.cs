using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Class that represents Intermediate Report Data Parameters UI.
    /// </summary>
    public partial class IntermediateReportDataUI : BaseUIParamControl, IParamControl
    {
        #region Member Declarations

        /// <summary>
        /// Enable tracing the intermediate report UI
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("IntermediateReportDataUI", "IntermediateReportDataUI debugging");

        /// <summary>
        /// Store the original param sets
        /// </summary>
        private PSetIntermediateReportData m_OriginalParamSet;
        /// <summary>
        /// Store the current param sets
        /// </summary>
        private PSetIntermediateReportData m_CurrentParamSet;
        /// <summary>
        /// ShowErrorIcons property
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Partial Data Change event with partial validation data check
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChange;
        /// <summary>
        /// To check whether the event is raised or not
        /// </summary>
        private bool m_EventRaised = false;
        /// <summary>
        /// Container to store list of keys
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// Container to store list of controls
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        #endregion

        /// <summary>
        ///  Initializes a new instance of the IntermediateReportDataUI class.
        /// </summary>
        public IntermediateReportDataUI()
        {
            // InitializeComponent must run first: AssociateControlsWithParameters sets Tags on
            // controls that are created there, and EnableEventHandlers wires events on them.
            InitializeComponent();

            // Associate controls with parameters
            this.AssociateControlsWithParameters();

            // Enable event handlers.
            this.EnableEventHandlers();

            // One slot only. The ParameterSets setter writes into the slot at
            // IntermediateReportData.PSET, so that index must stay inside this length.
            this.m_PSets = new PSetReferences[1];
        }

        #region IParamControl Members

        /// <summary>
        /// Forces validation of the parameters.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            this.DoForcedValidation();
        }
        
        /// <summary>
        /// Gets or sets the PSetReferences.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return (this.m_PSets);
            }

            set
            {
                // A null array is ignored and the previous sets stay bound. Only the first entry
                // whose original and current sets are both PSetIntermediateReportData is taken. If
                // no entry matches, nothing changes.
                if (value != null)
                {
                    PSetIntermediateReportData orgPSetIntermediateRepDat = null;
                    PSetIntermediateReportData curPSetIntermediateRepDat = null;
                    foreach (PSetReferences pset in value)
                    {
                        orgPSetIntermediateRepDat = pset.OriginalPSet as PSetIntermediateReportData;
                        if (orgPSetIntermediateRepDat != null)
                        {
                            curPSetIntermediateRepDat = pset.CurrentPSet as PSetIntermediateReportData;
                            if (curPSetIntermediateRepDat != null)
                            {
                                this.m_OriginalParamSet = orgPSetIntermediateRepDat;
                                this.m_CurrentParamSet = curPSetIntermediateRepDat;
                                this.m_PSets[(int)IntermediateReportData.PSET].OriginalPSet = this.m_OriginalParamSet;
                                this.m_PSets[(int)IntermediateReportData.PSET].CurrentPSet = this.m_CurrentParamSet;

                                // Order matters. The controls are filled from the new current set
                                // before change icons and validation are worked out from it.
                                // CheckForChangesAndSetIcon and ValidateCurrentParameterSet read
                                // both sets without a null check, so they can only run once a
                                // matching set has been bound here.
                                this.SetDisplayLabels();
                                this.PopulateUIControl();
                                this.CheckForChangesAndSetIcon();
                                this.ValidateCurrentParameterSet();

                                // Cleared so that the first keypress after a new set is bound
                                // raises PartialDataChangeEvent again. This is the only place the
                                // flag is cleared.
                                this.m_EventRaised = false;

                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Determines whether all of the parameter sets are equal between the current set and the original set.
        /// </summary>
        /// <returns>True, if all parameters are equal in all parameter sets; otherwise, false.</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return this.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Resets the Parameters to default in the various parameter commands associated with the parameter sets
        /// and then syncronize the UI values
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when defaulting reports success. Otherwise the controls and
            // icons are left as they were.
            bool ret = this.SetParameterSetsToDefault();

            if (ret)
            {
                this.PopulateUIControl();
                // Error marks are cleared before change icons and validation are applied again, so
                // that marks from the previous values do not remain.
                this.ResetErrorState();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Error Message if any
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return this.m_ErrorInfo; }
        }

        /// <summary>
        /// Checks the current parameter set for validity.
        /// </summary>
        /// <returns>True, if valid; otherwise, false.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return this.AreCurrentSetsValid();
        }

        /// <summary>
        /// Resets the parameter sets to their orginal values and then syncronize the UI values
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Same sequence as Default. Nothing is refreshed when the reset reports failure.
            bool ret = this.ResetUIControl();

            if (ret)
            {
                this.PopulateUIControl();
                this.ResetErrorState();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This control works only through ParameterSets. Single-set access always throws.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets or sets whether ErrorProvider Icons are to be shown or not
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return this.m_ShowErrorProviderIcons; }
            set { this.m_ShowErrorProviderIcons = value; }
        }

        /// <summary>
        /// Event that will be generated when any of the control values change with partial data check.
        /// (Spawn this event asynchronously in handlers of events from UI controls that are user initiated).
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            // Synchronized on an instance accessor locks the instance, so adding and removing
            // handlers are serialized with each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.m_PartialDataChange += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.m_PartialDataChange -= value; }
        }
        #endregion

        /// <summary>
        /// The text box is filled from the stored value rather than from inputPath, so it shows
        /// what the set actually holds. e is null when this is called from the browse button, so
        /// warnings and errors cannot cancel anything there.
        /// </summary>
        private void SetIntermediateDataLocation(string inputPath, CancelEventArgs e)
        {
            if (this.m_CurrentParamSet != null)
            {
                string inputPathBackup = string.Empty;
                try
                {
                    // The old value is kept so the text box can be restored if the setter throws.
                    inputPathBackup = this.m_CurrentParamSet.IntermediateDataLocation;
                    this.m_CurrentParamSet.IntermediateDataLocation = inputPath;
                    this.m_TxtBoxDataPath.Text = this.m_CurrentParamSet.IntermediateDataLocation;

                    // The new value is already stored in the current set when this runs.
                    // Cancelling Validating keeps focus in the text box, and the early return
                    // skips the change-icon and validation refresh.
                    if (!UIControlUtilities.HandleWarnings(this.m_Timer, this.m_WarningProvider, this.m_TxtBoxDataPath) && e != null)
                    {
                        // If warnings are present and user decides not to continue anyway, then cancel the event.
                        e.Cancel = true;
                        return;
                    }

                    this.CheckForChangesAndSetIcon();
                    this.ValidateCurrentParameterSet();
                }
                catch (Exception ex)
                {
                    // Only the text box is rolled back. The set keeps whatever the failed setter
                    // left.
                    this.m_TxtBoxDataPath.Text = inputPathBackup;
                    // If the set is already invalid for another reason, the rejected input is not
                    // flagged separately. Instead the whole set is revalidated so the existing
                    // issues show.
                    bool parameterValid = this.m_CurrentParamSet.Validate();

                    // One of the parameter is not valid.
                    if (!parameterValid)
                    {
                        // Do not do anything, simple validate the set to show there are more issues with other controls
                        this.ValidateCurrentParameterSet();

                        // return fromhere since data has not changed
                        return;
                    }
                    else
                    {
                        if (e != null)
                        {
                            e.Cancel = true;
                        }
                        // The timer is started together with the warning. Its tick is handled by
                        // HandleTimerEvent.
                        this.m_Timer.Enabled = true;
                        this.m_Timer.Start();
                        this.ClearIcons(this.m_TxtBoxDataPath);

                        // The exception text is shown as a warning and a tooltip on the text box,
                        // after its other icons have been cleared.
                        this.m_WarningProvider.SetError(this.m_TxtBoxDataPath, ex.Message);

                        UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_TxtBoxDataPath, ex.Message);
                    }
                }
            }
        }
        #region Private methods

        /// <summary>
        /// Method to initialize the property store ids for the controls from the param control form
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // The Tags hold the parameter keys. OnChkBoxClicked compares a Tag with the key to
            // decide which value to write.
            this.m_ChkBoxKeepData.Tag = PSetIntermediateReportData.KeyKeepIntermediateReportDirectories;
            this.m_TxtBoxDataPath.Tag = PSetIntermediateReportData.KeyIntermediateDataLocation;

            // Keys and controls are added in the same order, so the key at each index lines up
            // with the control at the same index.
            this.m_ListOfKeys.Add(PSetIntermediateReportData.KeyKeepIntermediateReportDirectories);
            this.m_ListOfKeys.Add(PSetIntermediateReportData.KeyIntermediateDataLocation);

            this.m_ListOfControls.Add(this.m_ChkBoxKeepData);
            this.m_ListOfControls.Add(this.m_TxtBoxDataPath);
        }
        
        /// <summary>
        /// Set Control labels
        /// </summary>
        private void SetDisplayLabels()
        {
            this.m_GrpBoxKeepData.Text = Properties.Resources.IntermediateReportDataUI_InterReportData;
            this.m_LabelPath.Text = Properties.Resources.IntermediateReportDataUI_InterReportDir;
            this.m_ChkBoxKeepData.Text = Properties.Resources.IntermediateReportDataUI_keepInterReportDir;
        }

        /// <summary>
        /// Wire up event handlers.
        /// </summary>
        private void EnableEventHandlers()
        {
            this.m_Timer.Tick += new EventHandler(this.OnTimerTick);

            this.m_BtnBrowse.Click += new EventHandler(this.OnBtnClicked);
            this.m_ChkBoxKeepData.Click += new EventHandler(this.OnChkBoxClicked);

            this.m_TxtBoxDataPath.Validating += new CancelEventHandler(this.OnTxtBoxValidating);
            this.m_TxtBoxDataPath.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

            this.m_GrpBoxKeepData.MouseDown += new MouseEventHandler(this.OnMouseDownOnControl);
        }

        /// <summary>
        /// Unwire event handlers.
        /// </summary>
        private void DisableEventHandlers()
        {
            this.m_Timer.Tick -= new EventHandler(this.OnTimerTick);

            this.m_BtnBrowse.Click -= new EventHandler(this.OnBtnClicked);
            this.m_ChkBoxKeepData.Click -= new EventHandler(this.OnChkBoxClicked);

            this.m_TxtBoxDataPath.Validating -= new CancelEventHandler(this.OnTxtBoxValidating);
            this.m_TxtBoxDataPath.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

            this.m_GrpBoxKeepData.MouseDown -= new MouseEventHandler(this.OnMouseDownOnControl);
        }

        /// <summary>
        /// Populate the UI with the current parameter set. 
        /// This is called when the user clicks "Reset" or changes parameter sets.
        /// </summary>
        private void PopulateUIControl()
        {
            if (this.m_CurrentParamSet != null)
            {
                // EnableEventHandlers only adds handlers. Each call after the constructor must
                // follow a DisableEventHandlers, or every handler would run twice.
                this.DisableEventHandlers();

                this.m_TxtBoxDataPath.Text = this.m_CurrentParamSet.IntermediateDataLocation;
                this.m_ChkBoxKeepData.Checked = this.m_CurrentParamSet.KeepIntermediateReportDirectories;

                this.EnableEventHandlers();
            }
        }

        /// <summary>
        /// Compare the current parameter set with the original one and set the change icons on the controls.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string originalValue = string.Empty;
            // The key must map to a BoolParameter. Otherwise the as-cast gives null and reading
            // Value throws. The flag is turned into the Checked or Unchecked resource text that is
            // passed on as the original value.
            if ((this.m_OriginalParamSet[PSetIntermediateReportData.KeyKeepIntermediateReportDirectories] as BoolParameter).Value)
            {
                originalValue = Properties.Resources.Checked;
            }
            else
            {
                originalValue = Properties.Resources.Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(
                this.m_CurrentParamSet, 
                this.m_OriginalParamSet, 
                this.m_ChkBoxKeepData,
                this.m_ErrorProvider,
                this.m_ChangeProvider,
                this.m_WarningProvider,
                originalValue, 
                this.m_ToolTip);

            // The key must map to a StringParameter for the same reason.
            originalValue = (this.m_OriginalParamSet[PSetIntermediateReportData.KeyIntermediateDataLocation] as StringParameter).Value;

            UIControlUtilities.CheckForChangedParamAndSetIcon(
                this.m_CurrentParamSet,
                this.m_OriginalParamSet,
                this.m_TxtBoxDataPath,
                this.m_ErrorProvider,
                this.m_ChangeProvider,
                this.m_WarningProvider,
                originalValue,
                this.m_ToolTip);
        }

        /// <summary>
        /// Reset the error states in conrtols.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(
                new Control[]
                { 
                    this.m_ChkBoxKeepData,
                    this.m_TxtBoxDataPath
                },
                this.m_ErrorProvider);
        }

        /// <summary>
        /// Clear Provider icons
        /// </summary>
        /// <param name="control">Control on which the icons are to be cleared</param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
        }

         /// <summary>
        /// Validate the current parameter sets in the parameter set list and update the UI error state accordingly.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // When the whole set is valid, highlights are cleared for every keyed control at once.
            // When it is not, each control is processed on its own, and m_ErrorInfo is filled by
            // reference and is what ErrorMessage returns.
            if (this.m_CurrentParamSet.Validate())
            {
                // Remove highlight and tooltips if parameter is valid.
                UIControlUtilities.SetErrorAndWarningProviderForControls(
                                        this.m_ListOfKeys,
                                        this.m_ListOfControls,
                                        this.m_ErrorProvider,
                                        this.m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentParamSet, this.m_ChkBoxKeepData, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(this.m_CurrentParamSet, this.m_TxtBoxDataPath, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// OnBtnClicked event handler
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Event args</param>
        private void OnBtnClicked(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = Properties.Resources.IntermediateReportDataUI_SaveInterReport;
            // The dialog opens at the currently stored location.
            folderBrowserDialog.SelectedPath = this.m_CurrentParamSet.IntermediateDataLocation;

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // null is passed because no Validating event can be cancelled from here.
                this.SetIntermediateDataLocation(folderBrowserDialog.SelectedPath, null);
            }
        }
        private void OnMouseDownOnControl(object sender, MouseEventArgs e)
        {
            // Mouse presses inside the group box are forwarded so that they raise this control's
            // own MouseDown.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Check box click event handler
        /// </summary>
        /// <param name="sender">CheckBox</param>
        /// <param name="e">Event arguments</param>
        private void OnChkBoxClicked(object sender, EventArgs e)
        {
            CheckBox chkBoxClicked = sender as CheckBox;
            if (chkBoxClicked != null)
            {
                // Convert.ToString turns a null Tag into an empty string, which matches no key. In
                // that case the set is not written, but icons and validation are still refreshed.
                string intermediatrRepKey = Convert.ToString(chkBoxClicked.Tag, CultureInfo.InvariantCulture);
                if (intermediatrRepKey.Equals(PSetIntermediateReportData.KeyKeepIntermediateReportDirectories))
                {
                    this.m_CurrentParamSet.KeepIntermediateReportDirectories = chkBoxClicked.Checked;
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Timer Tick event handler for the warning timer
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Event args</param>   
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Timer task is handled by this method in UIControlUtilities
            UIControlUtilities.HandleTimerEvent(this.m_Timer);
        }

        /// <summary>
        /// Event handler for Key Press to throw a ParamControlPartialDataEvent.
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">EventArgs</param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            // While the control carries an error or a warning, every keypress clears its icons and
            // raises the event. Without such marks, the event is raised only once until new sets
            // are bound.
            if (this.m_ErrorProvider.GetError(control) != string.Empty ||
                this.m_WarningProvider.GetError(control) != string.Empty)
            {
                this.ClearIcons(control);

                // Spawn this event asynchornously so as not to break the ParamControlForm
                EventHelper.FireEventAsynchronously(this.m_PartialDataChange, new object[] { this, EventArgs.Empty });

            }
            else if (!m_EventRaised)
            {
                // Generate the event only once per keypress
                EventHelper.FireEventAsynchronously(this.m_PartialDataChange, new object[] { this, EventArgs.Empty });
                m_EventRaised = true;
            }
        }
        /// <summary>
        /// Validate event handler for the data path text box
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Cancel event args</param>
        private void OnTxtBoxValidating(object sender, CancelEventArgs e)
        {
            // Anything other than a TextBox sender is ignored, and validation is not cancelled.
            TextBox txtbox = sender as TextBox;

            if (txtbox != null)
            {
                this.SetIntermediateDataLocation(txtbox.Text, e);
            }
        }
        #endregion
    }
}
