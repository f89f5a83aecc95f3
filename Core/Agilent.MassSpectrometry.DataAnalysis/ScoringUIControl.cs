using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis.ClientUtilities.ParameterUtilities;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class ScoringUIControl : BaseUIParamControl, IParamControl
    {
        private static TraceSwitch ts = new TraceSwitch( "ScoringUIControl", "ScoringUIControl debugging" );
        private bool m_ShowErrorProviderIcons = true;
        private PSetSequenceMatching m_OriginalPSetSequenceMatching;
        private PSetSequenceMatching m_CurrentPSetSequenceMatching;
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        private bool m_EventRaised;

        #region  Constructor(s) 

        /// <summary>
        /// Constructor
        /// </summary>
        public ScoringUIControl()
        {
            this.InitializeComponent();
            this.AssociateControlsWithParameters();
            this.EnableEventHandlers();
            // Mouse-down on either group box is passed on to the control's own OnMouseDown, so
            // clicks there are handled like clicks on the control.
            this.m_grpBoxgbContributionOverAllScore.MouseDown += new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            this.m_grpBoxContributionToMSMSScore.MouseDown += new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            // The timer is handed to UIControlUtilities during assignment, and each tick is passed
            // back to it.
            this.m_Timer.Tick += new EventHandler( this.OnTimerTick );
            // There is a single slot because the ParameterSets setter keeps only one
            // PSetSequenceMatching pair.
            this.m_PSets = new PSetReferences[ 1 ];
            
        }


        #endregion Constructor(s)


        #region IParamControl Members

        /// <summary>
        /// Returns true if the parameter sets are equal.  Equal means that the original and current parameter sets
        /// have the same parameter values.
        /// </summary>
        /// <returns>bool</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
            return base.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// The current parameter set.  Not supported by this control; use ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // Callers must use ParameterSets. Both accessors of this property always throw.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Sets the parameter sets to default.  Typically the control is reloaded with the original parameter
        /// value set, and all parameter names, parameter control labels, descriptions, limits, etc are loaded.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
            // The control is refreshed only when the base class reports that the sets were changed
            // to their defaults.
            if ( base.SetParameterSetsToDefault() )
            {
                PopulateUIControl( this.m_CurrentPSetSequenceMatching );
                CheckForChangesAndSetIcon();
                // Old error icons are cleared before validation, so only the problems in the
                // default values stay marked.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// The error message associated with a validation problem with the current parameter set.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return this.m_ErrorInfo;
            }
        }

        /// <summary>
        /// Called to force validation of the control's data.  Typically this might be called
        /// by the user containing application when the user is leaving this step (or some other time).
        /// This method should do nothing if validation has not been performed previously on data that
        /// the user may change.  Hence, do not call this method only very early in the users interaction
        /// with this control.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // The base class decides whether validation has already run and so whether there is
            // anything to check.
            base.DoForcedValidation();
        }

        /// <summary>
        /// Returns true if the ui control being populated with valid parameters
        /// </summary>
        /// <returns>true if the uicontrol parameters are valid, false otherwise</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
            return base.AreCurrentSetsValid();
        }

        /// <summary>
        /// The original parameter set.  Not supported by this control; use ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                // Callers must use ParameterSets. Both accessors of this property always throw.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Set or Get the parameterset for a native pset reference
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return this.m_PSets;
            }
            set
            {
                // A null array is ignored, and the previous sets and display stay in place.
                if ( value != null )
                {
                    PSetSequenceMatching tmpOrig = null;
                    PSetSequenceMatching tmpCurrent = null;
                    //typically there is only one parameter set passed inside this array, but this array can contain more
                    //than one parameter set depending on the steps
                    foreach ( PSetReferences pset in value )
                    {
                        tmpOrig = pset.OriginalPSet as PSetSequenceMatching;
                        // An entry counts only when both its original and current sets are
                        // PSetSequenceMatching. Other entries are skipped without touching the
                        // existing state.
                        if ( tmpOrig != null )
                        {
                            tmpCurrent = pset.CurrentPSet as PSetSequenceMatching;
                            if ( tmpCurrent != null )
                            {
                                this.m_OriginalPSetSequenceMatching = tmpOrig;
                                this.m_CurrentPSetSequenceMatching = tmpCurrent;
                                // Both fields and slot 0 of the one-element array set up in the
                                // constructor are overwritten on every match, so if several
                                // entries hold a PSetSequenceMatching pair, the last one wins.
                                m_PSets[ 0 ].OriginalPSet = this.m_OriginalPSetSequenceMatching;
                                m_PSets[ 0 ].CurrentPSet = this.m_CurrentPSetSequenceMatching;
                            }
                        }
                    }
                    // Labels come from the current set, so this step must follow the loop that
                    // assigns it.
                    this.DisplayLabels();
                    this.PopulateUIControl( this.m_CurrentPSetSequenceMatching );
                    // The change icons are worked out before validation, so the error and warning
                    // icons set by validation are applied last.
                    this.CheckForChangesAndSetIcon();
                    this.ValidateCurrentParameterSet();
                    // Clearing the flag lets the next keystroke after a new parameter set notify
                    // the host again.
                    this.m_EventRaised = false;
                }
            }
        }

        /// <summary>
        /// An event raised when a part of the parameter set has been changed.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;


        /// <summary>
        /// Resets the parameter sets to what they were when this control was first constructed
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
            // The same refresh sequence as in Default, run only when the base reset succeeded.
            if ( base.ResetUIControl() )
            {
                PopulateUIControl( this.m_CurrentPSetSequenceMatching );
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Gets or sets whether error provider icons are shown; true by default
        /// </summary>
        public bool ShowErrorProviderIcons
        {
            get
            {
                return this.m_ShowErrorProviderIcons;
            }
            set
            {
                this.m_ShowErrorProviderIcons = value;
            }
        }

        #endregion

        #region UI Related Code

        private void AssociateControlsWithParameters()
        {
            // The Tag holds the parameter key, which links each text box to its parameter.
            this.m_txtMSScore.Tag = PSetSequenceMatching.KeyMSScore;
            this.m_txtMSMSScore.Tag = PSetSequenceMatching.KeyMSMSScore;
            this.m_txtMSMSScoredPeakIntensity.Tag = PSetSequenceMatching.KeyMSMSScoredPeakIntensity;
            this.m_txtMSMSMatchedIonScore.Tag = PSetSequenceMatching.KeyMSMSMatchedIonScore;
            this.m_txtUseTopPeak.Tag = PSetSequenceMatching.KeyUseTopPeak;
            this.m_txtMSMSScoreTreshold.Tag = PSetSequenceMatching.KeyMSMSScoreThreshold;

            // m_ListOfKeys and m_ListOfControls are parallel lists. Index i of one must refer to
            // the same parameter as index i of the other, so add to both in the same order.
            this.m_ListOfKeys.Add( PSetSequenceMatching.KeyMSScore );
            this.m_ListOfKeys.Add( PSetSequenceMatching.KeyMSMSScore );
            this.m_ListOfKeys.Add( PSetSequenceMatching.KeyMSMSScoredPeakIntensity );
            this.m_ListOfKeys.Add( PSetSequenceMatching.KeyMSMSMatchedIonScore );
            this.m_ListOfKeys.Add( PSetSequenceMatching.KeyUseTopPeak );
            this.m_ListOfKeys.Add( PSetSequenceMatching.KeyMSMSScoreThreshold );


            this.m_ListOfControls.Add( m_txtMSScore );
            this.m_ListOfControls.Add( m_txtMSMSScore );
            this.m_ListOfControls.Add( m_txtMSMSScoredPeakIntensity );
            this.m_ListOfControls.Add( m_txtMSMSMatchedIonScore );
            this.m_ListOfControls.Add( m_txtUseTopPeak );
            this.m_ListOfControls.Add( m_txtMSMSScoreTreshold );

        }

        /// <summary>
        /// Enables all the event handlers for the sub controls(buttons, text, combo boxes, check boxes etc...).
        /// This method should be called at construction.
        /// </summary>
        private void EnableEventHandlers()
        {
            // KeyPress fires only for keyboard input. Setting Text in PopulateUIControl therefore
            // never raises a partial data change.
            this.m_txtMSScore.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            // Validating runs when focus leaves a field. This is where the typed text is written
            // into the current set.
            this.m_txtMSScore.Validating += new CancelEventHandler(TextBox_Validating);

            this.m_txtMSMSScore.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            this.m_txtMSMSScore.Validating += new CancelEventHandler(TextBox_Validating);

            this.m_txtMSMSScoredPeakIntensity.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            this.m_txtMSMSScoredPeakIntensity.Validating += new CancelEventHandler( TextBox_Validating );

            this.m_txtMSMSMatchedIonScore.KeyPress += new KeyPressEventHandler( this.ThrowPartialDataChangeEvent );
            this.m_txtMSMSMatchedIonScore.Validating += new CancelEventHandler( TextBox_Validating );

            this.m_txtUseTopPeak.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            this.m_txtUseTopPeak.Validating += new CancelEventHandler(this.TextBox_Validating);

            this.m_txtMSMSScoreTreshold.KeyPress += new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
            this.m_txtMSMSScoreTreshold.Validating += new CancelEventHandler( TextBox_Validating );
        }

        /// <summary>
        /// Disables all the different event handlers for the subcontrols(buttons, text, combo boxes, check boxes etc...)
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing with a new delegate still detaches the handler, because delegates with the
            // same target and method compare equal.
            this.m_txtMSScore.Validating -= new CancelEventHandler(this.TextBox_Validating);
            this.m_txtMSScore.KeyPress -= new KeyPressEventHandler( this.ThrowPartialDataChangeEvent );

            this.m_txtMSMSScore.Validating -= new CancelEventHandler( this.TextBox_Validating );
            this.m_txtMSMSScore.KeyPress -= new KeyPressEventHandler( this.ThrowPartialDataChangeEvent );

            this.m_txtMSMSScoredPeakIntensity.Validating -= new CancelEventHandler( this.TextBox_Validating );
            this.m_txtMSMSScoredPeakIntensity.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

            this.m_txtMSMSMatchedIonScore.Validating -= new CancelEventHandler( this.TextBox_Validating );
            this.m_txtMSMSMatchedIonScore.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);

            this.m_txtUseTopPeak.Validating -= new CancelEventHandler( this.TextBox_Validating );
            this.m_txtUseTopPeak.KeyPress -= new KeyPressEventHandler(this.ThrowPartialDataChangeEvent);
 
            this.m_txtMSMSScoreTreshold.Validating -= new CancelEventHandler( this.TextBox_Validating );
            this.m_txtMSMSScoreTreshold.KeyPress -= new KeyPressEventHandler( this.ThrowPartialDataChangeEvent );
        }

        private void PopulateUIControl( PSetSequenceMatching paramSetSequenceMatching )
        {
            // A null set leaves the text boxes unchanged.
            if ( paramSetSequenceMatching != null )
            {
                this.m_txtMSScore.Text = paramSetSequenceMatching[ PSetSequenceMatching.KeyMSScore ].ValueString;
                this.m_txtMSMSScore.Text = paramSetSequenceMatching[ PSetSequenceMatching.KeyMSMSScore ].ValueString;
                this.m_txtMSMSScoredPeakIntensity.Text = paramSetSequenceMatching[ PSetSequenceMatching.KeyMSMSScoredPeakIntensity ].ValueString;
                this.m_txtMSMSMatchedIonScore.Text = paramSetSequenceMatching[PSetSequenceMatching.KeyMSMSMatchedIonScore].ValueString;
                this.m_txtUseTopPeak.Text = paramSetSequenceMatching[ PSetSequenceMatching.KeyUseTopPeak ].ValueString;
                this.m_txtMSMSScoreTreshold.Text = paramSetSequenceMatching[ PSetSequenceMatching.KeyMSMSScoreThreshold ].ValueString;
            }
        }

        private void DisplayLabels()
        {
            this.m_lblMSScore.Text = m_CurrentPSetSequenceMatching[ PSetSequenceMatching.KeyMSScore ].DisplayName;
            this.m_lblMSMSScore.Text = m_CurrentPSetSequenceMatching[ PSetSequenceMatching.KeyMSMSScore ].DisplayName;
            this.m_lblMSMSScoredPeakIntensity.Text = m_CurrentPSetSequenceMatching[ PSetSequenceMatching.KeyMSMSScoredPeakIntensity ].DisplayName;
            this.m_lblMSMSMatchedIonScore.Text = m_CurrentPSetSequenceMatching[ PSetSequenceMatching.KeyMSMSMatchedIonScore ].DisplayName;
            this.m_lblUseTopPeak.Text = m_CurrentPSetSequenceMatching[ PSetSequenceMatching.KeyUseTopPeak ].DisplayName;
            this.m_lblMSMSScoreThreshold.Text = m_CurrentPSetSequenceMatching[ PSetSequenceMatching.KeyMSMSScoreThreshold ].DisplayName;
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
                if (key != null && m_CurrentPSetSequenceMatching.ContainsKey(key))
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetSequenceMatching, m_OriginalPSetSequenceMatching, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalPSetSequenceMatching[key].ValueString, m_ToolTip);
                }
            }
        }

        private void ValidateCurrentParameterSet()
        {
            if ( m_CurrentPSetSequenceMatching.Validate() )
            {
                // When the whole set is valid, the providers are set for every key and control
                // pair in one pass.
                UIControlUtilities.SetErrorAndWarningProviderForControls( m_ListOfKeys, m_ListOfControls, this.m_ErrorProvider, this.m_WarningProvider );
            }
            else
            {
                // When the set is invalid, each text box is processed in turn. m_ErrorInfo is
                // passed by reference, so every call can update the message that ErrorMessage
                // returns.
                UIControlUtilities.ProcessInvalidParameter( m_CurrentPSetSequenceMatching, m_txtMSScore, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip );
                UIControlUtilities.ProcessInvalidParameter( m_CurrentPSetSequenceMatching, m_txtMSMSScore, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip );
                UIControlUtilities.ProcessInvalidParameter( m_CurrentPSetSequenceMatching, m_txtMSMSScoredPeakIntensity, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip );
                UIControlUtilities.ProcessInvalidParameter( m_CurrentPSetSequenceMatching, m_txtMSMSMatchedIonScore, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip );
                UIControlUtilities.ProcessInvalidParameter( m_CurrentPSetSequenceMatching, m_txtUseTopPeak, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip );
                UIControlUtilities.ProcessInvalidParameter( m_CurrentPSetSequenceMatching, m_txtMSMSScoreTreshold, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip );
            
            }
        }

        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState( this.m_ListOfControls.ToArray(), this.m_ErrorProvider );
        }

        /// <summary>
        /// Throws an event when the data has been changed only if the data is OK.  
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event that was sent</param>
        private void ThrowPartialDataChangeEvent( object sender, KeyPressEventArgs e )
        {
            Control control = sender as Control;
            // If the field shows an error or a warning, every keystroke clears its icons and
            // notifies the host. Otherwise the host is told only once, until the flag is cleared
            // when a new parameter set is loaded.
            if ( m_ErrorProvider.GetError( control ) != string.Empty || m_WarningProvider.GetError( control ) != string.Empty )
            {
                ClearIcons( control );
                EventHelper.FireEventAsynchronously( this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty } );
            }
            else if ( !this.m_EventRaised )
            {
                // The flag is set after firing, so later clean keystrokes in any field raise no
                // further events.
                EventHelper.FireEventAsynchronously( this.PartialDataChangeEvent, new object[] { this, EventArgs.Empty } );
                this.m_EventRaised = true;
            }
        }

        private void TextBox_Validating( object sender, CancelEventArgs e )
        {
            // The change and validity state is refreshed only when the assignment reports success.
            // Otherwise the icons and tooltips set during assignment stay as they are.
            if ( UIControlUtilities.AssignValueToParameter( sender, m_CurrentPSetSequenceMatching, this.m_WarningProvider, this.m_Timer, this.m_ChangeProvider, this.m_ErrorProvider, this.m_ErrorInfo, e, this.m_ToolTip ) )
            {
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        private void OnTimerTick( object sender, EventArgs e )
        {
            UIControlUtilities.HandleTimerEvent( m_Timer );
        }

        private void ClearIcons( Control control )
        {
            UIControlUtilities.ClearIcons( control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip );
        }

        private void OnMouseDownOnGroupBox( object sender, MouseEventArgs e )
        {
            // The MouseEventArgs from the group box are passed on unchanged, so their coordinates
            // are relative to the group box.
            base.OnMouseDown( e );
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is disposed only when disposing is true and it is not null.
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion UI Related Code
    }
}
