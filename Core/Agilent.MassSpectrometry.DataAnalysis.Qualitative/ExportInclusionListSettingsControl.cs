namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Resources;
    using Agilent.MassSpectrometry.DataAnalysis;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// This is a custom control.
    /// </summary>
    public class ExportInclusionListSettingsControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Trace output in this class is written only when this switch is set to Info or Verbose;
        /// the switch is configured by its name.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("ExportInclusionListUIControl", "ExportInclusionListUIControl debugging");
        
        private PSetExportInclusionList m_OriginalPSetExportInclusionList;
        private PSetExportInclusionList m_CurrentPSetExportInclusionList;
        private System.ComponentModel.IContainer components;
        private GroupBox m_grpBoxInclusionListCreation;
        private GroupBox m_grpBoxExportedMzValue;
        private Label m_lblRetentionTimePercent;
        private TextBox m_txtRetentionTimePercent;
        private TextBox m_txtRetentionTimeMin;
        private TextBox m_txtPrecursorIonLimit;
        private CheckBox m_chkBoxLimitPrecursorIons;
        private TextBox m_txtMinimunIonAbundance;
        private CheckBox m_chkBoxUseMinIonAbundance;
        private RadioButton m_radioBtnExportMonoisotopicMZ;
        private RadioButton m_radioBtnExportAbundanceMZ;
        private Label lblPercent;
        private Label btnPlus;
        private Label lblMin;
        private Label lblCounts;
        private Label lblIons;
        private bool m_ShowErrorProviderIcons = true;
        private bool m_EventRaised = false;
        private List<string> m_ListOfKeys = new List<string>();
        private List<System.Windows.Forms.Control> m_ListOfControls = new List<System.Windows.Forms.Control>();

        /// <summary>
        /// Control class that inherits BaseUIParamControl and contains UI for the ExportInclusionListSettings Parameter Set
        /// </summary>
        public ExportInclusionListSettingsControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Each control gets its parameter key in Tag before any handler is attached, so every
            // control already names the parameter it edits by the time its events run.
            AssociateControlsWithParameters();

            EnableEventHandlers();

            // Each handler is removed before it is added. Removing a delegate that was never
            // attached does nothing, so this leaves exactly one subscription per event.
            m_grpBoxInclusionListCreation.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxExportedMzValue.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            m_Timer.Tick -= new EventHandler(OnTimerTick);
            // This control edits a single parameter set, so the reference array has exactly one
            // slot.
            m_PSets = new PSetReferences[1];
            m_grpBoxInclusionListCreation.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_grpBoxExportedMzValue.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            m_Timer.Tick += new EventHandler(OnTimerTick);
        }
        /// <summary>
        /// Calls BaseUIParamControl.AreAllParameterSetsEqual method to check if 
        /// Current and Original PSets are Equal.
        /// </summary>
        /// <returns>True if currentPSet and originalPSet are equal otherwise false</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }
        /// <summary>
        /// Method that resets current and original PSet to default values. Typically called from the host application
        /// when Default button is clicked.
        /// </summary>
        public void Default()
        {
             Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the base class reports that it actually restored the
            // defaults.
            if (SetParameterSetsToDefault() == true)
            {
                PopulateUIControl(m_CurrentPSetExportInclusionList);
                CheckForChangesAndSetIcon();
                // Error state is cleared before validation runs. Validating first would have its
                // new icons wiped out by this call.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }
        /// <summary>
        /// If Validation fails, controls display this message as part of their tooltips.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // This is filled by reference during validation, so it holds whatever message the most
            // recent failing check wrote.
            get { return m_ErrorInfo; }
        }
        /// <summary>
        /// Method to force validation. Forced validation validates only controls on screen.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }
        /// <summary>
        /// Uses Validate method on individual controls on Current PSet that are currently mapped on UI. 
        /// Sets Warning providers if necessary.
        /// </summary>
        /// <returns>true if Validations succeeds otherwise false</returns>
        //Call BaseUIParamControl.AreCurrentSetsValid() to validate inputs
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }
        /// <summary>
        /// operates on a collection of PSetReferences . The object model requires that there always 
        /// be a collection of PSetReferences, either 0, 1 or many. If it is 
        /// OK for User to Edit (like threshold criteria) , please provide PSetReference to customize one
        /// for each type of analysiscomponent 
        /// </summary>
        public  PSetReferences[] ParameterSets
        {
            get { return m_PSets; }
            set {
						if (value != null)
						{
							// Entries that are not export inclusion list sets are skipped. If
							// several entries match, the last one wins.
							PSetExportInclusionList origPSet = null, currPSet = null;
							foreach (PSetReferences pset in value)
							{
								origPSet = pset.OriginalPSet as PSetExportInclusionList;
								if (origPSet != null)
								{
									currPSet = pset.CurrentPSet as PSetExportInclusionList;
									if (currPSet != null)
									{
										m_OriginalPSetExportInclusionList = origPSet;
										m_CurrentPSetExportInclusionList = currPSet;
										m_PSets[0].OriginalPSet = m_OriginalPSetExportInclusionList;
										m_PSets[0].CurrentPSet = m_CurrentPSetExportInclusionList;
									}
								}
							}
							// Labels, values, change icons and validation are all rebuilt from the
							// current set.
							DisplayLabels();
							PopulateUIControl(m_CurrentPSetExportInclusionList);
							CheckForChangesAndSetIcon();
							ValidateCurrentParameterSet();
							// Re-arms the partial data change event, so the first keystroke after
							// a new assignment notifies the host again.
							m_EventRaised = false;
						}
			} 
        }
        /// <summary>
        /// Fired when ParameterSets have changed while GUI remains open.
        /// Use this event to update the values in the GUI.
        /// Sender: this.
        /// EventArgs: empty.
        /// Note: this event is always fired Asynchronously 
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        /// <summary>
        /// Method that resets current and original PSet to last saved values (the values the control had when Load_ was
        /// first called.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Nothing is repopulated unless the base class restored the saved values.
            if (ResetUIControl() == true)
            {
                PopulateUIControl(m_CurrentPSetExportInclusionList);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }
        /// <summary>
        /// If false, Valid, Invalid and Dirty states will not be reflected on the UI by using icons.
        /// Messagebox and/or tooltips might be used to reflect these states.
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }
        #region Private Methods
        /// <summary>
        /// Tags all individual controls with the appropriate PSet key
        /// Initializes the list of keys
        /// Initializes the list of controls
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            m_txtRetentionTimePercent.Tag = PSetExportInclusionList.KeyRetentionTimePercent;
            m_txtRetentionTimeMin.Tag = PSetExportInclusionList.KeyRetentionTimeMin;
            m_txtPrecursorIonLimit.Tag = PSetExportInclusionList.KeyPrecursorIonLimit;
            m_chkBoxLimitPrecursorIons.Tag = PSetExportInclusionList.KeyLimitPrecursorIons;
            m_txtMinimunIonAbundance.Tag = PSetExportInclusionList.KeyMinimunIonAbundance;
            m_chkBoxUseMinIonAbundance.Tag = PSetExportInclusionList.KeyUseMinIonAbundance;
            m_radioBtnExportMonoisotopicMZ.Tag = PSetExportInclusionList.KeyExportMonoisotopicMz;
            // Both radio buttons share one key because together they edit the single
            // ExportMonoisotopicMz flag.
            m_radioBtnExportAbundanceMZ.Tag = PSetExportInclusionList.KeyExportMonoisotopicMz;

            //Keys that are associated with the screen objects in the user interface.
            m_ListOfKeys.Add(PSetExportInclusionList.KeyRetentionTimePercent);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyRetentionTimeMin);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyPrecursorIonLimit);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyLimitPrecursorIons);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyMinimunIonAbundance);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyUseMinIonAbundance);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyExportMonoisotopicMz);
            // These keys have no control of their own here. They are still passed to the error and
            // warning setup along with the list of controls.
            m_ListOfKeys.Add(PSetExportInclusionList.KeySpecifyChargeStates);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyPositiveIons);
            m_ListOfKeys.Add(PSetExportInclusionList.KeyNegativeIons);

            //Controls that would be validated by the UI
            m_ListOfControls.Add(m_txtRetentionTimePercent);
            m_ListOfControls.Add(m_txtRetentionTimeMin);
            m_ListOfControls.Add(m_txtPrecursorIonLimit);
            m_ListOfControls.Add(m_chkBoxLimitPrecursorIons);
            m_ListOfControls.Add(m_txtMinimunIonAbundance);
            m_ListOfControls.Add(m_chkBoxUseMinIonAbundance);
            m_ListOfControls.Add(m_radioBtnExportMonoisotopicMZ);
            m_ListOfControls.Add(m_radioBtnExportAbundanceMZ);
        }
        /// <summary>
        /// Hooks up Event Handlers for UI Controls. 
        /// Use with care since some controls like Combo Box fire event even while its being populated.
        /// This does not use control.Enter and control.Leave events since custom controls 
        /// might utilize this functionality
        /// </summary>
        private void EnableEventHandlers()
        {
            // KeyPress only signals that editing has started. The typed value reaches the
            // parameter set later, in Validating.
            m_txtRetentionTimePercent.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRetentionTimePercent.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtRetentionTimeMin.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRetentionTimeMin.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_txtPrecursorIonLimit.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtPrecursorIonLimit.Validating += new CancelEventHandler(this.TextBox_Validating);
            // Click is used rather than CheckedChanged, so setting Checked in code (as
            // PopulateUIControl does) never writes back to the parameter set.
            m_chkBoxLimitPrecursorIons.Click += new EventHandler(m_chkBoxLimitPrecursorIons_Click);
            m_txtMinimunIonAbundance.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtMinimunIonAbundance.Validating += new CancelEventHandler(this.TextBox_Validating);
            m_chkBoxUseMinIonAbundance.Click += new EventHandler(m_chkBoxUseMinIonAbundance_Click);
            m_radioBtnExportMonoisotopicMZ.Click += new EventHandler(m_radioBtnExportMonoisotopicMZ_Click);
            m_radioBtnExportAbundanceMZ.Click += new EventHandler(m_radioBtnExportAbundanceMZ_Click);
        }
        /// <summary>
        /// Removes Event Handlers for UI Controls.
        /// Call this method using the GotFocus event to avoid PSet updates on controls that do not have focus.
        /// The LeaveFocus event always has a control with focus, eg. On mouse click * Call this 
        /// method using the GotFocus event to avoid PSet updates on controls that do not have focus.
        /// The LeaveFocus event always has a control with focus, eg. On mouse click  eg. On mouse click 
        /// against an Ok button or Cancel
        /// </summary>
        private void DisableEventHandlers()
        {
            m_txtRetentionTimePercent.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtRetentionTimePercent.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtRetentionTimeMin.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtRetentionTimeMin.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtPrecursorIonLimit.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtPrecursorIonLimit.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_chkBoxLimitPrecursorIons.Click -= new EventHandler(m_chkBoxLimitPrecursorIons_Click);
            m_txtMinimunIonAbundance.Validating -= new CancelEventHandler(this.TextBox_Validating);
            m_txtMinimunIonAbundance.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_chkBoxUseMinIonAbundance.Click -= new EventHandler(m_chkBoxUseMinIonAbundance_Click);
            m_radioBtnExportMonoisotopicMZ.Click -= new EventHandler(m_radioBtnExportMonoisotopicMZ_Click);
            m_radioBtnExportAbundanceMZ.Click -= new EventHandler(m_radioBtnExportAbundanceMZ_Click);
        }
        /// <summary>
        /// Method to convert internal parameter values to user interface display values.
        /// </summary>
        /// <param name="paramSetExportInclusionList">PSet containing values to display on the UI</param>
        private void PopulateUIControl( PSetExportInclusionList paramSetExportInclusionList)
        {
            // A null set leaves every control as it is.
            if (paramSetExportInclusionList != null)
            {
                m_txtRetentionTimePercent.Text = paramSetExportInclusionList[PSetExportInclusionList.KeyRetentionTimePercent].ValueString;
                m_txtRetentionTimeMin.Text = paramSetExportInclusionList[PSetExportInclusionList.KeyRetentionTimeMin].ValueString;
                m_txtPrecursorIonLimit.Text = paramSetExportInclusionList[PSetExportInclusionList.KeyPrecursorIonLimit].ValueString;
                // Only the check state is set here. The Enabled state of the linked text box
                // changes only in the click handlers.
                m_chkBoxLimitPrecursorIons.Checked = paramSetExportInclusionList.LimitPrecursorIons;
                m_txtMinimunIonAbundance.Text = paramSetExportInclusionList[PSetExportInclusionList.KeyMinimunIonAbundance].ValueString;
                m_chkBoxUseMinIonAbundance.Checked = paramSetExportInclusionList.UseMinIonAbundance;
                // Exactly one radio button is checked. Because they share a group box, checking
                // one clears the other.
                if (m_CurrentPSetExportInclusionList.ExportMonoisotopicMz)
                {
                    m_radioBtnExportMonoisotopicMZ.Checked = true;
                }
                else
                {
                    m_radioBtnExportAbundanceMZ.Checked = true;
                }
            }
         }
       /// <summary>
        /// Display labels using values from the Parameter Sets
        /// </summary>
        private void DisplayLabels()
        {
            m_lblRetentionTimePercent.Text = m_CurrentPSetExportInclusionList[PSetExportInclusionList.KeyRetentionTimePercent].DisplayName;
            m_chkBoxLimitPrecursorIons.Text = m_CurrentPSetExportInclusionList[PSetExportInclusionList.KeyLimitPrecursorIons].DisplayName;
            m_chkBoxUseMinIonAbundance.Text = m_CurrentPSetExportInclusionList[PSetExportInclusionList.KeyUseMinIonAbundance].DisplayName;
            // Radio button text comes from resources, not from the parameter display names.
            m_radioBtnExportMonoisotopicMZ.Text = Resource1.ExportMonoisotopicMZ;
            m_radioBtnExportAbundanceMZ.Text = Resource1.ExportAbundanceMZ;
        }
        //Validates Parameter Sets if it can, to the extent of information it contains
        private void ValidateCurrentParameterSet()
        {
            // When the whole set validates, one call sets the icons for every key and control.
            // Otherwise each control is checked on its own, so only the failing ones get an error.
            if (m_CurrentPSetExportInclusionList.Validate() == true)
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                //if the entire Parameter Set is not valid then the individual controls have to be validated.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_txtRetentionTimePercent, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_txtRetentionTimeMin, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_txtPrecursorIonLimit, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_chkBoxLimitPrecursorIons, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_txtMinimunIonAbundance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_chkBoxUseMinIonAbundance, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_radioBtnExportMonoisotopicMZ, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetExportInclusionList, m_radioBtnExportAbundanceMZ, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }
        /// <summary>
        /// Clears error state on individual Controls that are part of UI Validation
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            // A field that shows an error or warning has its icons cleared, and the host is
            // notified on every keystroke. A clean field notifies only once, until ParameterSets
            // is assigned again.
            if (m_ErrorProvider.GetError(control) != "" || m_WarningProvider.GetError(control) != "")
            {
                ClearIcons(control);
                // Raised asynchronously, so the keystroke is handled without waiting for the
                // host's handlers.
                EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            }
            else
            {
                if (!m_EventRaised)
                {
                    EventHelper.FireEventAsynchronously(this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
                    m_EventRaised = true;
                }
            }  
        }
        /// <summary>
        /// On leaving the UI TextComponent assign value to corresponding parameter 
        /// </summary>
        /// <param name="sender">Validating Control</param>
        /// <param name="e">CancelEventArgs</param>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            // Change icons and validation are refreshed only when the text was assigned to the
            // parameter.
            if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentPSetExportInclusionList, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip) == true)
            {
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }
        private void m_chkBoxLimitPrecursorIons_Click(object sender, EventArgs e)
        {
            // A CheckBox with AutoCheck toggles Checked before raising Click, so Checked already
            // holds the new state here.
            m_CurrentPSetExportInclusionList.LimitPrecursorIons = m_chkBoxLimitPrecursorIons.Checked;
            // The limit text box can be edited only while limiting is switched on.
            m_txtPrecursorIonLimit.Enabled = m_chkBoxLimitPrecursorIons.Checked;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        private void m_chkBoxUseMinIonAbundance_Click(object sender, EventArgs e)
        {
            m_CurrentPSetExportInclusionList.UseMinIonAbundance = m_chkBoxUseMinIonAbundance.Checked;
            // The abundance text box can be edited only while the minimum abundance filter is
            // switched on.
            m_txtMinimunIonAbundance.Enabled = m_chkBoxUseMinIonAbundance.Checked;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        private void m_radioBtnExportMonoisotopicMZ_Click(object sender, EventArgs e)
        {
            // RadioButton updates Checked before raising Click, so selecting this option means
            // exporting the monoisotopic m/z.
            m_CurrentPSetExportInclusionList.ExportMonoisotopicMz = true;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }
        private void m_radioBtnExportAbundanceMZ_Click(object sender, EventArgs e)
        {
            // Selecting this option clears the flag, so the most abundant m/z is exported.
            m_CurrentPSetExportInclusionList.ExportMonoisotopicMz = false;
            CheckForChangesAndSetIcon();
             ValidateCurrentParameterSet();
        }
        /// <summary>
        /// Stop blinking the icon and clear it.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // The blinking state is handled by the shared timer routine; this control only passes
            // its timer along.
            UIControlUtilities.HandleTimerEvent( m_Timer );
        }
		  /// <summary>
		  /// Clears any icons used to inform the user of Errors, Warnings and changes.
		  /// Use when removing custom icons.
		  /// </summary>
		  /// <param name="control">The control to clear of custom icons</param>
		  private void ClearIcons(Control control)
		  {
				UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
		  }
       
       private void OnMouseDownOnGroupBox(object sender, System.Windows.Forms.MouseEventArgs e)
       {
           // Mouse presses on a group box are raised as this control's own MouseDown. Without
           // this, clicks that land on the group boxes would not reach handlers attached to the
           // control.
           base.OnMouseDown(e);
       }

        #endregion
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from the
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportInclusionListSettingsControl));
            this.m_grpBoxInclusionListCreation = new System.Windows.Forms.GroupBox();
            this.lblCounts = new System.Windows.Forms.Label();
            this.lblIons = new System.Windows.Forms.Label();
            this.btnPlus = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblPercent = new System.Windows.Forms.Label();
            this.m_lblRetentionTimePercent = new System.Windows.Forms.Label();
            this.m_txtRetentionTimePercent = new System.Windows.Forms.TextBox();
            this.m_txtRetentionTimeMin = new System.Windows.Forms.TextBox();
            this.m_txtPrecursorIonLimit = new System.Windows.Forms.TextBox();
            this.m_chkBoxLimitPrecursorIons = new System.Windows.Forms.CheckBox();
            this.m_txtMinimunIonAbundance = new System.Windows.Forms.TextBox();
            this.m_chkBoxUseMinIonAbundance = new System.Windows.Forms.CheckBox();
            this.m_grpBoxExportedMzValue = new System.Windows.Forms.GroupBox();
            this.m_radioBtnExportMonoisotopicMZ = new System.Windows.Forms.RadioButton();
            this.m_radioBtnExportAbundanceMZ = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxInclusionListCreation.SuspendLayout();
            this.m_grpBoxExportedMzValue.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxInclusionListCreation
            // 
            this.m_grpBoxInclusionListCreation.Controls.Add(this.lblCounts);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.lblIons);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.btnPlus);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.lblMin);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.lblPercent);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.m_lblRetentionTimePercent);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.m_txtRetentionTimePercent);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.m_txtRetentionTimeMin);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.m_txtPrecursorIonLimit);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.m_chkBoxLimitPrecursorIons);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.m_txtMinimunIonAbundance);
            this.m_grpBoxInclusionListCreation.Controls.Add(this.m_chkBoxUseMinIonAbundance);
            resources.ApplyResources(this.m_grpBoxInclusionListCreation, "m_grpBoxInclusionListCreation");
            this.m_grpBoxInclusionListCreation.Name = "m_grpBoxInclusionListCreation";
            this.m_grpBoxInclusionListCreation.TabStop = false;
            // 
            // lblCounts
            // 
            resources.ApplyResources(this.lblCounts, "lblCounts");
            this.lblCounts.Name = "lblCounts";
            // 
            // lblIons
            // 
            resources.ApplyResources(this.lblIons, "lblIons");
            this.lblIons.Name = "lblIons";
            // 
            // btnPlus
            // 
            resources.ApplyResources(this.btnPlus, "btnPlus");
            this.btnPlus.Name = "btnPlus";
            // 
            // lblMin
            // 
            resources.ApplyResources(this.lblMin, "lblMin");
            this.lblMin.Name = "lblMin";
            // 
            // lblPercent
            // 
            resources.ApplyResources(this.lblPercent, "lblPercent");
            this.lblPercent.Name = "lblPercent";
            // 
            // m_lblRetentionTimePercent
            // 
            resources.ApplyResources(this.m_lblRetentionTimePercent, "m_lblRetentionTimePercent");
            this.m_lblRetentionTimePercent.Name = "m_lblRetentionTimePercent";
            // 
            // m_txtRetentionTimePercent
            // 
            resources.ApplyResources(this.m_txtRetentionTimePercent, "m_txtRetentionTimePercent");
            this.m_txtRetentionTimePercent.Name = "m_txtRetentionTimePercent";
            // 
            // m_txtRetentionTimeMin
            // 
            resources.ApplyResources(this.m_txtRetentionTimeMin, "m_txtRetentionTimeMin");
            this.m_txtRetentionTimeMin.Name = "m_txtRetentionTimeMin";
            // 
            // m_txtPrecursorIonLimit
            // 
            resources.ApplyResources(this.m_txtPrecursorIonLimit, "m_txtPrecursorIonLimit");
            this.m_txtPrecursorIonLimit.Name = "m_txtPrecursorIonLimit";
            // 
            // m_chkBoxLimitPrecursorIons
            // 
            resources.ApplyResources(this.m_chkBoxLimitPrecursorIons, "m_chkBoxLimitPrecursorIons");
            this.m_chkBoxLimitPrecursorIons.Name = "m_chkBoxLimitPrecursorIons";
            this.m_chkBoxLimitPrecursorIons.UseVisualStyleBackColor = true;
            // 
            // m_txtMinimunIonAbundance
            // 
            resources.ApplyResources(this.m_txtMinimunIonAbundance, "m_txtMinimunIonAbundance");
            this.m_txtMinimunIonAbundance.Name = "m_txtMinimunIonAbundance";
            // 
            // m_chkBoxUseMinIonAbundance
            // 
            resources.ApplyResources(this.m_chkBoxUseMinIonAbundance, "m_chkBoxUseMinIonAbundance");
            this.m_chkBoxUseMinIonAbundance.Name = "m_chkBoxUseMinIonAbundance";
            this.m_chkBoxUseMinIonAbundance.UseVisualStyleBackColor = true;
            // 
            // m_grpBoxExportedMzValue
            // 
            this.m_grpBoxExportedMzValue.Controls.Add(this.m_radioBtnExportMonoisotopicMZ);
            this.m_grpBoxExportedMzValue.Controls.Add(this.m_radioBtnExportAbundanceMZ);
            resources.ApplyResources(this.m_grpBoxExportedMzValue, "m_grpBoxExportedMzValue");
            this.m_grpBoxExportedMzValue.Name = "m_grpBoxExportedMzValue";
            this.m_grpBoxExportedMzValue.TabStop = false;
            // 
            // m_radioBtnExportMonoisotopicMZ
            // 
            resources.ApplyResources(this.m_radioBtnExportMonoisotopicMZ, "m_radioBtnExportMonoisotopicMZ");
            this.m_radioBtnExportMonoisotopicMZ.Name = "m_radioBtnExportMonoisotopicMZ";
            this.m_radioBtnExportMonoisotopicMZ.TabStop = true;
            this.m_radioBtnExportMonoisotopicMZ.UseVisualStyleBackColor = true;
            // 
            // m_radioBtnExportAbundanceMZ
            // 
            resources.ApplyResources(this.m_radioBtnExportAbundanceMZ, "m_radioBtnExportAbundanceMZ");
            this.m_radioBtnExportAbundanceMZ.Name = "m_radioBtnExportAbundanceMZ";
            this.m_radioBtnExportAbundanceMZ.TabStop = true;
            this.m_radioBtnExportAbundanceMZ.UseVisualStyleBackColor = true;
            // 
            // ExportInclusionListSettingsControl
            // 
            this.Controls.Add(this.m_grpBoxInclusionListCreation);
            this.Controls.Add(this.m_grpBoxExportedMzValue);
            this.Name = "ExportInclusionListSettingsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxExportedMzValue, 0);
            this.Controls.SetChildIndex(this.m_grpBoxInclusionListCreation, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxInclusionListCreation.ResumeLayout(false);
            this.m_grpBoxInclusionListCreation.PerformLayout();
            this.m_grpBoxExportedMzValue.ResumeLayout(false);
            this.m_grpBoxExportedMzValue.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Marks each control whose parameter differs from the original set with the change icon,
        /// showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (m_ShowErrorProviderIcons)
            {
                ParamChangeIcons.SetChangeIcons(m_ListOfControls, m_CurrentPSetExportInclusionList, m_OriginalPSetExportInclusionList, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }
        }
    }
}
