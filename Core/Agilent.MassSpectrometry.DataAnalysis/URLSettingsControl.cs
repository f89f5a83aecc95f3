using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Summary description for URLSettingsControl.
	/// </summary>
    public class URLSettingsControl : BaseUIParamControl, IParamControl
	{	
        #region Constructor

        public URLSettingsControl()
        {
            // The controls must exist before tags are assigned and handlers attached.
            InitializeComponent();

            AssociateControlsWithParameters();
            EnableEventHandlers();

            // Only slot 0 is used; the ParameterSets setter writes the chosen pair there.
            m_PSets = new PSetReferences[1];

        } // Constructor()

        #endregion public Constructor

        #region IParamControl Implementation

        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start); 
            return AreAllParameterSetsEqual();
        } // IParamControl.AreParameterSetsEqual()

        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start); 

            // The view is refreshed only when the base reset to defaults reports success.
            // ResetErrorState comes before validation so errors shown earlier are displayed again.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentPSetURLSettings);

                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        } // IParamControl::Default()

        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        } // IParamControl.ErrorMessage

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        } // IParamControl.ForceValidation()

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start); 
            return AreCurrentSetsValid();
        } // IParamControl.IsCurrentSetValid()

        public PSetReferences [] ParameterSets
        {
            get { return m_PSets; }
            set
            {
                if(value != null)
                {
                    PSetURLSettings tmpPSetOrig = null;
                    PSetURLSettings tmpPSetCurrent = null;

                    // Every reference is scanned, and the last one whose original and current sets
                    // are both URL settings wins; other types are skipped. At least one must
                    // match, because the labels, icons and validation below read both sets without
                    // a null check.
                    foreach (PSetReferences tmpPSetRef in value)
                    {
                        tmpPSetOrig = tmpPSetRef.OriginalPSet as PSetURLSettings;
                        if (null != tmpPSetOrig)
                        {
                            tmpPSetCurrent = tmpPSetRef.CurrentPSet as PSetURLSettings;
                            if (null != tmpPSetCurrent)
                            {
                                m_OriginalPSetURLSettings = tmpPSetOrig;
                                m_CurrentPSetURLSettings = tmpPSetCurrent;

                                m_PSets[0].OriginalPSet = m_OriginalPSetURLSettings;
                                m_PSets[0].CurrentPSet = m_CurrentPSetURLSettings;
                            }
                        }
                    }

                    DisplayLabels();

                    PopulateUIControl(m_CurrentPSetURLSettings);

                    CheckForChangesAndSetIcon();
                    // Validation runs after the change pass because that pass clears every icon on
                    // an unchanged field, error and warning icons included; in the other order,
                    // errors just found would be wiped.
                    ValidateCurrentParameterSet();

                    // Rearm the one-shot notification so the first keystroke on the newly loaded
                    // sets reaches the dialog again.
                    m_EventRaised = false;
                }
            }
        } // IParamControl.ParameterSets

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start); 

            // Same sequence as Default, but only when ResetUIControl reports success.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentPSetURLSettings);

                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        } // IParamControl::Reset()

        public bool ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion IParamControl implementation

        #region private variables

        /// <summary>
        /// Declared new so this control has its own trace switch, configured by name apart from the
        /// base class.
        /// </summary>
        private new static TraceSwitch ts = new TraceSwitch("URLSettingsControl", "URLSettingsControl debugging");
        private PSetURLSettings m_OriginalPSetURLSettings;
        private PSetURLSettings m_CurrentPSetURLSettings;
        private Boolean m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Set once the first keystroke notification goes out; cleared when new parameter sets
        /// arrive.
        /// </summary>
        private bool m_EventRaised = false;

        #endregion private variables

        #region protected methods

        /// <summary>
        /// Set the tag property which stores the key values to access the proper param 
        /// property for the retrieval and setting of data
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each Tag must equal the key its field edits; TextBox_Validating looks the parameter
            // up by it.
            m_txtCasId.Tag = PSetURLSettings.KeyCasId;
            m_txtKeggId.Tag = PSetURLSettings.KeyKeggId;
            m_txtHmpId.Tag = PSetURLSettings.KeyHmpId;
            m_txtLipidId.Tag = PSetURLSettings.KeyLipidId;
            
            // Keys and controls are added in the same order so the two lists stay paired entry by
            // entry when handed to the utilities together.
            m_ListOfKeys.Add(PSetURLSettings.KeyCasId);
            m_ListOfKeys.Add(PSetURLSettings.KeyKeggId);
            m_ListOfKeys.Add(PSetURLSettings.KeyHmpId);
            m_ListOfKeys.Add(PSetURLSettings.KeyLipidId);

            m_ListOfControls.Add(m_txtCasId);
            m_ListOfControls.Add(m_txtKeggId);
            m_ListOfControls.Add(m_txtHmpId);
            m_ListOfControls.Add(m_txtLipidId);
        } // AssociateControlsWithParameters()

        /// <summary>
        /// Turn on the event handlers of the UI controls
        /// </summary>
        private void EnableEventHandlers()
        {
            m_txtCasId.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtCasId.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtKeggId.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtKeggId.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtHmpId.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtHmpId.Validating += new CancelEventHandler(TextBox_Validating);

            m_txtLipidId.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            m_txtLipidId.Validating += new CancelEventHandler(TextBox_Validating);

            m_grpBoxIdentifierURLs.MouseDown += OnMouseDownOnGroupBox;

            m_Timer.Tick += OnTimerTick;
        } // EnableEventHandlers()

        /// <summary>
        /// Turn off the event handlers of the UI controls
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing with fresh delegate instances works because delegates compare equal by
            // target and method.
            m_txtCasId.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtCasId.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtKeggId.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtKeggId.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtHmpId.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtHmpId.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_txtLipidId.Validating -= new CancelEventHandler(TextBox_Validating);
            m_txtLipidId.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

            m_grpBoxIdentifierURLs.MouseDown -= OnMouseDownOnGroupBox;

            m_Timer.Tick -= OnTimerTick;
        } // DisableEventHandlers()

        /// <summary>
        /// This function retrieves the data from the param set and places the data
        /// into the correct UI control
        /// </summary>
        /// <param name="paramSetURLSettings"></param>
        private void PopulateUIControl(PSetURLSettings paramSetURLSettings)
        {
            // A null set leaves the boxes as they are.
            if (null != paramSetURLSettings)
            {
                m_txtCasId.Text = paramSetURLSettings[PSetURLSettings.KeyCasId].ValueString;
                m_txtKeggId.Text = paramSetURLSettings[PSetURLSettings.KeyKeggId].ValueString;
                m_txtHmpId.Text = paramSetURLSettings[PSetURLSettings.KeyHmpId].ValueString;
                m_txtLipidId.Text = paramSetURLSettings[PSetURLSettings.KeyLipidId].ValueString;
            }
        } // PopulateUIControl()

        /// <summary>
        /// Labels come from the current set's display names, so that set must be assigned first.
        /// </summary>
        private void DisplayLabels()
        {
            m_lblCasId.Text = m_CurrentPSetURLSettings[PSetURLSettings.KeyCasId].DisplayName;
            m_lblKeggId.Text = m_CurrentPSetURLSettings[PSetURLSettings.KeyKeggId].DisplayName;
            m_lblHmpId.Text = m_CurrentPSetURLSettings[PSetURLSettings.KeyHmpId].DisplayName;
            m_lblLipidId.Text = m_CurrentPSetURLSettings[PSetURLSettings.KeyLipidId].DisplayName;
        } // DisplayLabels()

        /// <summary>
        /// This function validates the current parameter set.  If this fails, there is
        /// another function which will set the icons with a proper error message based
        /// on the error state of the parameter
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // When the whole set validates, one call updates the error and warning markers of
            // every field from the paired lists. Otherwise each field is checked alone, and
            // m_ErrorInfo, returned by ErrorMessage, is passed by reference to collect the
            // message.
            if (m_CurrentPSetURLSettings.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {

                // The parameters in the parameter set which do not validate have their icons set
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetURLSettings, m_txtCasId, m_ErrorProvider, m_ChangeProvider, 
                                                           m_WarningProvider, ref m_ErrorInfo,  m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetURLSettings, m_txtKeggId, m_ErrorProvider, m_ChangeProvider, 
                                                           m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetURLSettings, m_txtHmpId, m_ErrorProvider, m_ChangeProvider, 
                                                           m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetURLSettings, m_txtLipidId, m_ErrorProvider, m_ChangeProvider,
                                                           m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        } // ValidateCurrentParameterSet()

        /// <summary>
        /// This function will reset the error state to false for all UI controls - this allows us to redisplay
        /// any errors
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(new Control[]{m_txtCasId, m_txtKeggId, m_txtHmpId, m_txtLipidId}, m_ErrorProvider);
        }

        /// <summary>
        /// This function checks the current parameter set against the original parameter
        /// set and if the param has changed - it means that all of the UI controls
        /// used for the setting of that parameter value have a change icon set on them
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string oldValue = string.Empty;

            // Each field is compared on its own. A changed field gets its change icon along with
            // its original value; an unchanged one has all its icons cleared.
            if (m_CurrentPSetURLSettings.CasId != m_OriginalPSetURLSettings.CasId)
            {
                // Each key must map to a StringParameter in the original set; the result of the
                // as-cast is used without a check.
                oldValue = ((m_OriginalPSetURLSettings[PSetURLSettings.KeyCasId] as StringParameter)).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetURLSettings, m_OriginalPSetURLSettings,
                                                                  m_txtCasId, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, oldValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtCasId);
            }

            if (m_CurrentPSetURLSettings.KeggId != m_OriginalPSetURLSettings.KeggId)
            {
                oldValue = ((m_OriginalPSetURLSettings[PSetURLSettings.KeyKeggId] as StringParameter)).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetURLSettings, m_OriginalPSetURLSettings,
                                                                   m_txtKeggId, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, oldValue, m_ToolTip);
            }
            else
            {
                ClearIcons(m_txtKeggId);
            }
            
            if (m_CurrentPSetURLSettings.HmpId != m_OriginalPSetURLSettings.HmpId)
            {
                oldValue = ((m_OriginalPSetURLSettings[PSetURLSettings.KeyHmpId] as StringParameter)).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetURLSettings, m_OriginalPSetURLSettings,
                                                                   m_txtHmpId, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, oldValue, m_ToolTip);    
            }
            else
            {
                ClearIcons(m_txtHmpId);
            }

            if (m_CurrentPSetURLSettings.LipidId != m_OriginalPSetURLSettings.LipidId)
            {
                oldValue = ((m_OriginalPSetURLSettings[PSetURLSettings.KeyLipidId] as StringParameter)).ValueString;
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetURLSettings, m_OriginalPSetURLSettings,
                                                                   m_txtLipidId, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, oldValue, m_ToolTip);    
            }
            else
            {
                ClearIcons(m_txtLipidId);
            }
        } // CheckForChangesAndSetIcon()


        /// <summary>
        /// This function throws the event to the paremter dialog so we
        /// have an opportunity to turn on the OK button when a change
        /// occurs in the view/form.  Unless an error or warning is cleared,
        /// the event is thrown at most one time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            // KeyPress fires before the typed character reaches the text, so the dialog hears of
            // an edit in progress, not a stored value. Edits that raise no KeyPress, such as the
            // Delete key, send no notification.
            Control tmpControl = sender as Control;
            if (m_ErrorProvider.GetError(tmpControl) != "" || m_WarningProvider.GetError(tmpControl) != "")
            {
                // If there is a previous error or warning on the control, we
                // clear those icons and then allow the event to be thrown.
                ClearIcons(tmpControl);
                // This branch does not set m_EventRaised, so if nothing had been sent yet, a later
                // ordinary keystroke still sends one more.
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
        } // ThrowPartialDataChangeEvent()

        /// <summary>
        /// This function handles the validation events from the 
        /// textbox controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            // e.Cancel is never set, so the user can always leave a field; invalid input is marked
            // only by icons.
            Control tmpControl = sender as Control;

            (m_CurrentPSetURLSettings[tmpControl.Tag.ToString()] as StringParameter).Value = tmpControl.Text.Trim();

            // Same order as elsewhere: change icons first, then validation, so error icons
            // survive.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        } // TextBox_Validating()

        /// <summary>
        /// This function handles the tick event from the timer for flashing
        /// icons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        } // OnTimerTick()

        /// <summary>
        /// This function clears the icons on a specific control
        /// </summary>
        /// <param name="control"></param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        } // ClearIcons()

        /// <summary>
        /// This function allows the user to set focus to the uicontrol by clicking on the
        /// group box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // The arguments are passed on unchanged, so their coordinates are relative to the
            // group box, not this control.
            base.OnMouseDown(e);
        } // OnMouseDownOnGroupBox()


        #endregion protected methods

        #region Dispose

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if(components != null)
				    components.Dispose();
			}
			base.Dispose( disposing );
        } // Dispose()

        #endregion Dispose 

        #region Component Designer generated code

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(URLSettingsControl));
            this.m_grpBoxIdentifierURLs = new System.Windows.Forms.GroupBox();
            this.m_lblCasId = new System.Windows.Forms.Label();
            this.m_txtCasId = new System.Windows.Forms.TextBox();
            this.m_lblKeggId = new System.Windows.Forms.Label();
            this.m_txtKeggId = new System.Windows.Forms.TextBox();
            this.m_lblHmpId = new System.Windows.Forms.Label();
            this.m_txtHmpId = new System.Windows.Forms.TextBox();
            this.m_lblLipidId = new System.Windows.Forms.Label();
            this.m_txtLipidId = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxIdentifierURLs.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxIdentifierURLs
            // 
            this.m_grpBoxIdentifierURLs.Controls.Add(this.m_lblCasId);
            this.m_grpBoxIdentifierURLs.Controls.Add(this.m_txtCasId);
            this.m_grpBoxIdentifierURLs.Controls.Add(this.m_lblKeggId);
            this.m_grpBoxIdentifierURLs.Controls.Add(this.m_txtKeggId);
            this.m_grpBoxIdentifierURLs.Controls.Add(this.m_lblHmpId);
            this.m_grpBoxIdentifierURLs.Controls.Add(this.m_txtHmpId);
            this.m_grpBoxIdentifierURLs.Controls.Add(this.m_lblLipidId);
            this.m_grpBoxIdentifierURLs.Controls.Add(this.m_txtLipidId);
            resources.ApplyResources(this.m_grpBoxIdentifierURLs, "m_grpBoxIdentifierURLs");
            this.m_grpBoxIdentifierURLs.Name = "m_grpBoxIdentifierURLs";
            this.m_grpBoxIdentifierURLs.TabStop = false;
            // 
            // m_lblCasId
            // 
            resources.ApplyResources(this.m_lblCasId, "m_lblCasId");
            this.m_lblCasId.Name = "m_lblCasId";
            // 
            // m_txtCasId
            // 
            resources.ApplyResources(this.m_txtCasId, "m_txtCasId");
            this.m_txtCasId.Name = "m_txtCasId";
            // 
            // m_lblKeggId
            // 
            resources.ApplyResources(this.m_lblKeggId, "m_lblKeggId");
            this.m_lblKeggId.Name = "m_lblKeggId";
            // 
            // m_txtKeggId
            // 
            resources.ApplyResources(this.m_txtKeggId, "m_txtKeggId");
            this.m_txtKeggId.Name = "m_txtKeggId";
            // 
            // m_lblHmpId
            // 
            resources.ApplyResources(this.m_lblHmpId, "m_lblHmpId");
            this.m_lblHmpId.Name = "m_lblHmpId";
            // 
            // m_txtHmpId
            // 
            resources.ApplyResources(this.m_txtHmpId, "m_txtHmpId");
            this.m_txtHmpId.Name = "m_txtHmpId";
            // 
            // m_lblLipidId
            // 
            resources.ApplyResources(this.m_lblLipidId, "m_lblLipidId");
            this.m_lblLipidId.Name = "m_lblLipidId";
            // 
            // m_txtLipidId
            // 
            resources.ApplyResources(this.m_txtLipidId, "m_txtLipidId");
            this.m_txtLipidId.Name = "m_txtLipidId";
            // 
            // URLSettingsControl
            // 
            this.Controls.Add(this.m_grpBoxIdentifierURLs);
            this.Name = "URLSettingsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxIdentifierURLs, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxIdentifierURLs.ResumeLayout(false);
            this.m_grpBoxIdentifierURLs.PerformLayout();
            this.ResumeLayout(false);

		} // InitializeComponent()

		#endregion

        #region private variables

        IContainer components;
        GroupBox m_grpBoxIdentifierURLs;
        Label m_lblCasId;
        TextBox m_txtCasId;
        Label m_lblKeggId;
        TextBox m_txtKeggId;
        Label m_lblHmpId;
        TextBox m_txtHmpId;
        Label m_lblLipidId;
        TextBox m_txtLipidId;

        #endregion private variables

        #region private members

        /// <summary>
        /// Backing store for the parameter keys of the controls in the current view
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// Backing store for all of the controls in the current view
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        #endregion private members
    }  // URLSettingsControl
}  // Agilent.MassSpectrometry.DataAnalysis
