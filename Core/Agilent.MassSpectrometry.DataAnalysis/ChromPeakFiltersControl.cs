/*
 * Lets the user edit a chromatographic peak-filter parameter set in a WinForms panel: choose
 * whether to filter on height or area, switch absolute and relative thresholds and a maximum peak
 * count on or off, and set fragment-annotation options. SetParameterSets receives an original and
 * a current IPSetPeakFilter. Each user action writes straight into the current set, through a
 * PeakFilter bit or a boolean property, and then calls PopulateUIControl,
 * CheckForChangesAndSetIcon and ValidateCurrentParameterSet in that order. PopulateUIControl
 * rebuilds visibility, enabled state, texts and layout from the current set, with the event
 * handlers detached while it runs. Change icons come from comparing the current set with the
 * original, and error icons and error text come from the current set's own Validate.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using CommonResources = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources;

#endregion

namespace Agilent.MassSpectrometry.DataAnalysis
{

    /// <summary>
    /// Defines a control that lets users set peak filters.
    /// </summary>
    public class ChromPeakFiltersControl 
        : BaseUIParamControl, IParamControl
    {
        #region Tracing

        /// <summary>
        /// Trace switch whose Info level gates the entry traces written by the IParamControl
        /// members below.
        /// </summary>
        static private TraceSwitch ts = new TraceSwitch( "ChromPeakFiltersControl", "ChromPeakFiltersControl debugging" );

        #endregion

        #region Private Fields

        /// <summary>
        /// The set as it was handed in. It is only read, as the baseline that change icons are
        /// compared against.
        /// </summary>
        private IPSetPeakFilter m_OriginalParamSet;

        /// <summary>
        /// The set being edited; handlers write user choices into it. PopulateUIControl and the
        /// click handlers do nothing while it is null, but CheckForChangesAndSetIcon,
        /// ValidateCurrentParameterSet and DisplayLabels assume it is set.
        /// </summary>
        private IPSetPeakFilter m_CurrentParamSet;

        /// <summary>
        /// Exposed through IParamControl.ShowErrorProviderIcons and starts as true.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Becomes true once a keystroke on an icon-free text box has fired PartialDataChangeEvent,
        /// so later such keystrokes fire nothing more. SetParameterSets clears it.
        /// </summary>
        private bool m_EventRaised;

        /// <summary>
        /// Parameter keys passed, together with m_ListOfControls, to UIControlUtilities when the
        /// current set validates. AssociateControlsWithParamters fills it once.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();

        /// <summary>
        /// Controls that can carry error and warning icons, passed alongside m_ListOfKeys.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();

        private readonly Int32 diff;

        /// <summary>
        /// Designer top of filterOnGroupBox, captured before anything is moved. RepositionControls
        /// starts stacking the outer controls from here.
        /// </summary>
        private readonly Int32 m_TopOfFilterOnGroupBox;

        /// <summary>
        /// Gap used between stacked controls: the absolute distance between the bottom of
        /// heightGroupBox and the top of areaGroupBox in the designer layout. For example, a height
        /// box at 100 with height 60 and an area box at 166 gives 6.
        /// </summary>
        private readonly Int32 m_VerDistBewGroupBoxes;
        #endregion

        #region Designer Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_TextRelArea;
        private System.Windows.Forms.TextBox m_TextAbsArea;
        private System.Windows.Forms.CheckBox m_CheckBoxLimitMaxPeaks;
        protected System.Windows.Forms.GroupBox areaGroupBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox m_CheckBoxRelArea;
        private System.Windows.Forms.CheckBox m_CheckBoxAbsArea;
        protected System.Windows.Forms.GroupBox filterOnGroupBox;
        private System.Windows.Forms.RadioButton m_RadioBtnArea;
        private System.Windows.Forms.RadioButton m_RadioBtnHeight;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox m_TextRelHeight;
        private System.Windows.Forms.TextBox m_TextAbsHeight;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox m_CheckBoxRelHeight;
        private System.Windows.Forms.CheckBox m_CheckBoxAbsHeight;
        protected System.Windows.Forms.GroupBox maxGroupBox;
        private System.Windows.Forms.TextBox m_TextMaxPeaks;
        protected System.Windows.Forms.GroupBox heightGroupBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox performFragmentAnnotationGroupBox;
        private System.Windows.Forms.CheckBox m_CheckBoxAnnotatFragments;
        private System.Windows.Forms.CheckBox m_CheckBoxGenerateFormulaForNonFrags;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ChromPeakFiltersControl class.
        /// </summary>
        public ChromPeakFiltersControl()
        {
            // Creates all child controls. Everything below reads or wires them, so this must run
            // first.
            this.InitializeComponent();

            // Tags must be in place before any handler runs, because CheckForChangesAndSetIcon
            // looks up original parameters through each text box's Tag.
            this.AssociateControlsWithParamters();

            // Subscribes the handlers once. Every later PopulateUIControl call removes and re-adds
            // this same set, which keeps a single subscription per event.
            this.EnableEventHandlers();

            // m_Timer comes from the base class; its ticks are handed to
            // UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new EventHandler( m_Timer_Tick );


            // One slot, filled by SetParameterSets with the single peak-filter pair this control
            // edits.
            base.m_PSets = new PSetReferences[ 1 ];

            this.diff = this.heightGroupBox.Top - this.filterOnGroupBox.Height;
            
            // These measurements read the designer positions and must be taken before
            // RepositionControls moves anything.
            this.m_TopOfFilterOnGroupBox = this.filterOnGroupBox.Top;
            
            this.m_VerDistBewGroupBoxes = Math.Abs( this.areaGroupBox.Top - ( this.heightGroupBox.Top + this.heightGroupBox.Height ) );

            //**STRINGS
            this.filterOnGroupBox.Text = CommonResources.FilterOn;
            // Resource strings replace the designer texts. The two fragment checkboxes get their
            // texts later, from parameter display names in DisplayLabels.
            this.m_RadioBtnHeight.Text = CommonResources.PkHeight;
            this.m_RadioBtnArea.Text = CommonResources.PkArea;
            this.heightGroupBox.Text = CommonResources.HeightFilters;
            this.m_CheckBoxAbsHeight.Text = CommonResources.AbsoluteHeight;
            this.m_CheckBoxRelHeight.Text = CommonResources.RelativeHeight;
            this.areaGroupBox.Text = CommonResources.AreatFilters;
            this.m_CheckBoxAbsArea.Text = CommonResources.AbsoluteArea;
            this.m_CheckBoxRelArea.Text = CommonResources.RelativeArea;
            this.label1.Text = CommonResources.GreaterThanOrEqual;
            this.label2.Text = CommonResources.GreaterThanOrEqual;
            this.label3.Text = CommonResources.GreaterThanOrEqual;
            this.label4.Text = CommonResources.GreaterThanOrEqual;
            this.label7.Text = CommonResources.Counts;
            this.label5.Text = CommonResources.Counts;
            this.label8.Text = CommonResources.PercentOfLargestPeak;
            this.label6.Text = CommonResources.PercentOfLargestPeak;
            this.maxGroupBox.Text = CommonResources.MaxPeaks;
            this.m_CheckBoxLimitMaxPeaks.Text = CommonResources.LimitLargest;
            // PopulateUIControl blanks this caption when the set is not used for fragment formula
            // annotation, and writes the same resource back when it is.
            this.performFragmentAnnotationGroupBox.Text = CommonResources.FragmentAnnotationFilters;
        }

        #endregion

        #region IParamControl members

        /// <summary>
        /// Delegates to the base class's forced-validation routine.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            this.DoForcedValidation();
        }

        /// <summary>
        /// Equality is decided by the base class over the held sets.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );

            return this.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// The UI is refreshed only when the base class reports that the sets were defaulted.
        /// ResetErrorState runs before ValidateCurrentParameterSet, so old error icons are cleared
        /// and only the errors of the defaulted set come back.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );

            if( this.SetParameterSetsToDefault() )
            {
                this.PopulateUIControl();

                this.CheckForChangesAndSetIcon();

                this.ResetErrorState();

                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Text that UIControlUtilities.ProcessInvalidParameter builds up; it receives m_ErrorInfo
        /// by reference during ValidateCurrentParameterSet.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );

            return this.AreCurrentSetsValid();
        }

        /// <summary>
        /// Runs the same refresh sequence as Default, but only when ResetUIControl returns true.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf( ts.TraceInfo, Tm.Start );

            if( this.ResetUIControl() )
            {
                this.PopulateUIControl();

                this.CheckForChangesAndSetIcon();

                this.ResetErrorState();

                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Single-set access is not supported and both accessors throw. Callers must use
        /// ParameterSets, which carries the original and current sets together.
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

        /// <summary>
        /// Throws like CurrentParameterSet; use ParameterSets instead.
        /// </summary>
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
        /// The getter returns the base array, whose slot 0 holds the pair taken by
        /// SetParameterSets. The setter does not store the array it is given.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                this.SetParameterSets( value );
            }
        }

        /// <summary>
        /// Scans psets in order and takes the first entry whose original and current sets are both
        /// IPSetPeakFilter. It then refreshes labels, controls, change icons and errors, and stops
        /// scanning. A null array, or one with no matching entry, leaves the control unchanged.
        /// </summary>
        virtual protected void SetParameterSets( PSetReferences[] psets )
        {
            if( psets != null )
            {
                IPSetPeakFilter original = null;
                IPSetPeakFilter current = null;

                foreach( PSetReferences pref in psets )
                {
                    // The as-cast yields null for other set types, so non-matching entries are
                    // skipped rather than throwing.
                    original = pref.OriginalPSet as IPSetPeakFilter;

                    if( original != null )
                    {
                        current = pref.CurrentPSet as IPSetPeakFilter;

                        if( current != null )
                        {
                            m_OriginalParamSet = original;
                            m_CurrentParamSet = current;
                            
                            // Slot 0 of the base array is overwritten, so ParameterSets reports
                            // the pair actually in use.
                            m_PSets[ 0 ].OriginalPSet = m_OriginalParamSet;
                            m_PSets[ 0 ].CurrentPSet = m_CurrentParamSet;

                            // Labels come first because the fragment checkbox texts are read from
                            // the current set's display names. PopulateUIControl then relies on
                            // m_CurrentParamSet, which has just been assigned.
                            this.DisplayLabels();
                            
                            this.PopulateUIControl();

                            this.CheckForChangesAndSetIcon();

                            this.ValidateCurrentParameterSet();
                            
                            // A new set starts a fresh edit, so the next keystroke may fire
                            // PartialDataChangeEvent again.
                            m_EventRaised = false;

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only stores and returns the flag.
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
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

        /// <summary>
        /// Event raised when the user starts changing a value.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #region Private Methods

        /// <summary>
        /// Tags each editable control with the key of the parameter it edits. Both radio buttons
        /// share the filter-on-height key, and the five filter checkboxes share the peak-filter
        /// key, because each group writes a single parameter: a boolean or a set of flag bits.
        /// </summary>
        private void AssociateControlsWithParamters()
        {
            this.m_RadioBtnHeight.Tag = PSetChromPeakFilter.KeyfilterOnHeight;
            this.m_RadioBtnArea.Tag = PSetChromPeakFilter.KeyfilterOnHeight;

            this.m_CheckBoxAbsHeight.Tag = PSetChromPeakFilter.KeyPeakFilter;
            this.m_CheckBoxRelHeight.Tag = PSetChromPeakFilter.KeyPeakFilter;
            this.m_CheckBoxAbsArea.Tag = PSetChromPeakFilter.KeyPeakFilter;
            this.m_CheckBoxRelArea.Tag = PSetChromPeakFilter.KeyPeakFilter;
            this.m_CheckBoxLimitMaxPeaks.Tag = PSetChromPeakFilter.KeyPeakFilter;

            this.m_TextAbsHeight.Tag = PSetChromPeakFilter.KeyPeakHeightAbsThreshold;
            this.m_TextRelHeight.Tag = PSetChromPeakFilter.KeyPeakHeightPctThreshold;
            this.m_TextAbsArea.Tag = PSetChromPeakFilter.KeyPeakAreaAbsThreshold;
            this.m_TextRelArea.Tag = PSetChromPeakFilter.KeyPeakAreaPctThreshold;
            this.m_TextMaxPeaks.Tag = PSetChromPeakFilter.KeyMaximumPeakCount;

            this.m_CheckBoxAnnotatFragments.Tag = PSetChromPeakFilter.KeyPerformFragmentAnnotation;
            this.m_CheckBoxGenerateFormulaForNonFrags.Tag = PSetChromPeakFilter.KeyPerformFormulaAnnotationForNonFrags;

            // Keys later handed to SetErrorAndWarningProviderForControls when the set is valid.
            m_ListOfKeys.Add( PSetChromPeakFilter.KeyfilterOnHeight );
            m_ListOfKeys.Add( PSetChromPeakFilter.KeyPeakFilter );
            m_ListOfKeys.Add( PSetChromPeakFilter.KeyPeakHeightAbsThreshold );
            m_ListOfKeys.Add( PSetChromPeakFilter.KeyPeakHeightPctThreshold );
            m_ListOfKeys.Add( PSetChromPeakFilter.KeyPeakAreaAbsThreshold );
            m_ListOfKeys.Add( PSetChromPeakFilter.KeyPeakAreaPctThreshold );
            m_ListOfKeys.Add( PSetChromPeakFilter.KeyMaximumPeakCount );
            m_ListOfKeys.Add( PSetChromPeakFilter.KeyPerformFragmentAnnotation );
            m_ListOfKeys.Add( PSetChromPeakFilter.KeyPerformFormulaAnnotationForNonFrags );

            // The controls handed over with those keys.
            m_ListOfControls.Add( this.m_RadioBtnHeight );
            m_ListOfControls.Add( this.m_RadioBtnArea );
            m_ListOfControls.Add( this.m_CheckBoxAbsHeight );
            m_ListOfControls.Add( this.m_CheckBoxRelHeight );
            m_ListOfControls.Add( this.m_CheckBoxAbsArea );
            m_ListOfControls.Add( this.m_CheckBoxRelArea );
            m_ListOfControls.Add( this.m_CheckBoxLimitMaxPeaks );
            m_ListOfControls.Add( this.m_TextAbsHeight );
            m_ListOfControls.Add( this.m_TextRelHeight );
            m_ListOfControls.Add( this.m_TextAbsArea );
            m_ListOfControls.Add( this.m_TextRelArea );
            m_ListOfControls.Add( this.m_TextMaxPeaks );
            m_ListOfControls.Add( this.m_CheckBoxAnnotatFragments );
            m_ListOfControls.Add( this.m_CheckBoxGenerateFormulaForNonFrags );
        }

        /// <summary>
        /// Reads display names from the current set by key. SetParameterSets calls this only after
        /// m_CurrentParamSet has been assigned.
        /// </summary>
        private void DisplayLabels()
        {
            m_CheckBoxAnnotatFragments.Text = m_CurrentParamSet[ PSetChromPeakFilter.KeyPerformFragmentAnnotation ].DisplayName;
            m_CheckBoxGenerateFormulaForNonFrags.Text = m_CurrentParamSet[ PSetChromPeakFilter.KeyPerformFormulaAnnotationForNonFrags ].DisplayName;
        }

        /// <summary>
        /// Each += here must be matched by one -= in DisableEventHandlers. Calling this twice
        /// without a disable in between subscribes twice, and every handler would then run twice
        /// per event.
        /// </summary>
        private void EnableEventHandlers()
        {
            this.m_RadioBtnHeight.Click += new EventHandler( m_RadioBtnHeight_Click );
            this.m_RadioBtnArea.Click += new EventHandler( m_RadioBtnArea_Click );

            // Validating commits the typed text to the parameter set when focus leaves a threshold
            // box.
            this.m_TextAbsHeight.Validating += new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );
            this.m_TextRelHeight.Validating += new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );
            this.m_TextAbsArea.Validating += new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );
            this.m_TextRelArea.Validating += new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );
            this.m_TextMaxPeaks.Validating += new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );

            // KeyPress only signals that editing has started; the value itself is committed on
            // Validating.
            this.m_TextAbsHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );
            this.m_TextRelHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );
            this.m_TextAbsArea.KeyPress += new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );
            this.m_TextRelArea.KeyPress += new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );
            this.m_TextMaxPeaks.KeyPress += new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );

            this.m_CheckBoxAbsHeight.Click += new System.EventHandler( this.m_CheckBoxAbsHeight_Click );
            this.m_CheckBoxRelHeight.Click += new System.EventHandler( this.m_CheckBoxRelHeight_Click );
            this.m_CheckBoxAbsArea.Click += new System.EventHandler( this.m_CheckBoxAbsArea_Click );
            this.m_CheckBoxRelArea.Click += new System.EventHandler( this.m_CheckBoxRelArea_Click );
            this.m_CheckBoxLimitMaxPeaks.Click += new System.EventHandler( this.m_CheckBoxLimitMaxPeaks_Click );

            this.m_CheckBoxAnnotatFragments.Click += new System.EventHandler( this.m_CheckBoxAnnotatFragments_Click );
            this.m_CheckBoxGenerateFormulaForNonFrags.Click += new System.EventHandler( this.m_CheckBoxGenerateFormulaForNonFrags_Click );

            // Mouse-downs on the group boxes are forwarded so that they reach this control's own
            // MouseDown.
            this.filterOnGroupBox.MouseDown += new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            this.heightGroupBox.MouseDown += new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            this.areaGroupBox.MouseDown += new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            this.maxGroupBox.MouseDown += new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            this.performFragmentAnnotationGroupBox.MouseDown += new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );

            // The control is repopulated, and laid out again, each time it becomes visible.
            this.VisibleChanged += new System.EventHandler( ChromPeakFiltersControl_VisibleChanged );
        }

        /// <summary>
        /// Removes exactly the delegates that EnableEventHandlers added. Delegate removal matches
        /// on target and method, so fresh delegate instances remove the earlier ones.
        /// </summary>
        private void DisableEventHandlers()
        {
            this.m_RadioBtnHeight.Click -= new EventHandler( m_RadioBtnHeight_Click );
            this.m_RadioBtnArea.Click -= new EventHandler( m_RadioBtnArea_Click );

            this.m_TextAbsHeight.Validating -= new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );
            this.m_TextRelHeight.Validating -= new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );
            this.m_TextAbsArea.Validating -= new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );
            this.m_TextRelArea.Validating -= new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );
            this.m_TextMaxPeaks.Validating -= new System.ComponentModel.CancelEventHandler( this.OnTextValueValidating );

            this.m_TextAbsHeight.KeyPress -= new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );
            this.m_TextRelHeight.KeyPress -= new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );
            this.m_TextAbsArea.KeyPress -= new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );
            this.m_TextRelArea.KeyPress -= new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );
            this.m_TextMaxPeaks.KeyPress -= new System.Windows.Forms.KeyPressEventHandler( ThrowPartialDataChangeEvent );

            this.m_CheckBoxAbsHeight.Click -= new System.EventHandler( this.m_CheckBoxAbsHeight_Click );
            this.m_CheckBoxRelHeight.Click -= new System.EventHandler( this.m_CheckBoxRelHeight_Click );
            this.m_CheckBoxAbsArea.Click -= new System.EventHandler( this.m_CheckBoxAbsArea_Click );
            this.m_CheckBoxRelArea.Click -= new System.EventHandler( this.m_CheckBoxRelArea_Click );
            this.m_CheckBoxLimitMaxPeaks.Click -= new System.EventHandler( this.m_CheckBoxLimitMaxPeaks_Click );

            this.m_CheckBoxAnnotatFragments.Click -= new System.EventHandler( this.m_CheckBoxAnnotatFragments_Click );
            this.m_CheckBoxGenerateFormulaForNonFrags.Click -= new System.EventHandler( this.m_CheckBoxGenerateFormulaForNonFrags_Click );

            this.filterOnGroupBox.MouseDown -= new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            this.heightGroupBox.MouseDown -= new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            this.areaGroupBox.MouseDown -= new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            this.maxGroupBox.MouseDown -= new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );
            this.performFragmentAnnotationGroupBox.MouseDown -= new System.Windows.Forms.MouseEventHandler( this.OnMouseDownOnGroupBox );

            this.VisibleChanged -= new System.EventHandler( ChromPeakFiltersControl_VisibleChanged );
        }

        /// <summary>
        /// Checks the box and enables its text box only when every bit of pkFilterType is set in
        /// filterFromPSet. For example, PeakFilter = AbsoluteHeight|MaxPeaks tested against
        /// RelativeHeight masks to a value without RelativeHeight, so the box is unchecked and the
        /// text box disabled.
        /// </summary>
        private void PopulatePeakFilterRow( PeakFilterType filterFromPSet, PeakFilterType pkFilterType, CheckBox chkBox, TextBox textBox )
        {
            if( ( filterFromPSet & pkFilterType ) == pkFilterType )
            {
                chkBox.Checked = true;
                textBox.Enabled = true;
            }
            else
            {
                chkBox.Checked = false;
                textBox.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the whole UI from m_CurrentParamSet: visibility from the allowed filter kinds,
        /// enabling from the filter choice and the annotation flag, row states from the PeakFilter
        /// bits, threshold texts from parameter values, then layout. It returns without touching
        /// anything while no set is held.
        /// </summary>
        virtual protected void PopulateUIControl()
        {
            if( m_CurrentParamSet == null )
            {
                return;
            }

            // Handlers are detached while controls are set from the parameter set, so these
            // assignments cannot run handlers that would write back and call this method again.
            // They are re-attached at the end.
            this.DisableEventHandlers();

            // The filter-choice group only matters when both filter kinds are allowed. With a
            // single kind it is hidden, and only that kind's group is shown.
            if( !( m_CurrentParamSet.AllowHeightFilters && m_CurrentParamSet.AllowAreaFilters ) )
            {
                this.filterOnGroupBox.Visible = false;
            }
            if( ( m_CurrentParamSet.AllowHeightFilters && m_CurrentParamSet.AllowAreaFilters ) )
            {
                this.filterOnGroupBox.Visible = true;
                this.heightGroupBox.Visible = true;
                this.areaGroupBox.Visible = true;
                // Only the chosen family's group box is enabled; the other stays visible but
                // greyed.
                if( m_CurrentParamSet.FilterOnHeight )
                {
                    this.m_RadioBtnHeight.Checked = true;
                    this.m_RadioBtnArea.Checked = false;
                    this.heightGroupBox.Enabled = true;
                    this.areaGroupBox.Enabled = false;
                }
                else
                {
                    this.m_RadioBtnHeight.Checked = false;
                    this.m_RadioBtnArea.Checked = true;
                    this.heightGroupBox.Enabled = false;
                    this.areaGroupBox.Enabled = true;
                }
            }
            else if( ( m_CurrentParamSet.AllowHeightFilters ) )
            {                                                                                          
                // Height filters only: the area group is hidden. If neither kind is allowed, none
                // of these branches run and the group boxes keep their previous visibility.
                this.heightGroupBox.Visible = true;
                this.heightGroupBox.Enabled = true;
                this.areaGroupBox.Visible = false;
                this.areaGroupBox.Enabled = false;
            }
            else if( ( m_CurrentParamSet.AllowAreaFilters ) )
            {
                this.heightGroupBox.Visible = false;
                this.heightGroupBox.Enabled = false;
                this.areaGroupBox.Visible = true;
                this.areaGroupBox.Enabled = true;
            }


            // When the set is not used for fragment annotation, both checkboxes are hidden and the
            // caption is blanked. RepositionControls then skips the hidden checkboxes.
            if( !m_CurrentParamSet.UsedForFragmentFormulaAnnotation )
            {
                m_CheckBoxAnnotatFragments.Visible = false;
                m_CheckBoxGenerateFormulaForNonFrags.Visible = false;
                performFragmentAnnotationGroupBox.Text = String.Empty;
            }
            else
            {
                m_CheckBoxAnnotatFragments.Visible = true;
                m_CheckBoxGenerateFormulaForNonFrags.Visible = true;
                performFragmentAnnotationGroupBox.Text = CommonResources.FragmentAnnotationFilters;
                // These Enabled assignments come after the filter-choice block and override it.
                // With annotation on, the height and area groups are both enabled whatever the
                // filter choice. With annotation off, every filter group and the non-fragment
                // checkbox are disabled.
                if( m_CurrentParamSet.PerformFragmentAnnotation )
                {
                    m_CheckBoxAnnotatFragments.Checked = true;
                    filterOnGroupBox.Enabled = true;
                    heightGroupBox.Enabled = true;
                    areaGroupBox.Enabled = true;
                    maxGroupBox.Enabled = true;
                    m_CheckBoxGenerateFormulaForNonFrags.Enabled = true;
                    // The non-fragment checkbox is loaded from the set only when annotation is on.
                    // When annotation is off, it keeps its last state and is only disabled.
                    m_CheckBoxGenerateFormulaForNonFrags.Checked = m_CurrentParamSet.PerformFormulaAnnotationForNonFragments;             
                }
                else
                {
                    m_CheckBoxAnnotatFragments.Checked = false;
                    filterOnGroupBox.Enabled = false;
                    heightGroupBox.Enabled = false;
                    areaGroupBox.Enabled = false;
                    maxGroupBox.Enabled = false;
                    m_CheckBoxGenerateFormulaForNonFrags.Enabled = false;
                }

            }

            // Rows and threshold texts are refreshed only for allowed kinds; each text comes from
            // its parameter's ValueString.
            if( m_CurrentParamSet.AllowHeightFilters )
            {
                PopulatePeakFilterRow( m_CurrentParamSet.PeakFilter, PeakFilterType.AbsoluteHeight, m_CheckBoxAbsHeight, m_TextAbsHeight );
                PopulatePeakFilterRow( m_CurrentParamSet.PeakFilter, PeakFilterType.RelativeHeight, m_CheckBoxRelHeight, m_TextRelHeight );

                m_TextAbsHeight.Text = m_CurrentParamSet[ PSetChromPeakFilter.KeyPeakHeightAbsThreshold ].ValueString;
                m_TextRelHeight.Text = m_CurrentParamSet[ PSetChromPeakFilter.KeyPeakHeightPctThreshold ].ValueString;
            }

            if( m_CurrentParamSet.AllowAreaFilters )
            {
                PopulatePeakFilterRow( m_CurrentParamSet.PeakFilter, PeakFilterType.AbsoluteArea, m_CheckBoxAbsArea, m_TextAbsArea );
                PopulatePeakFilterRow( m_CurrentParamSet.PeakFilter, PeakFilterType.RelativeArea, m_CheckBoxRelArea, m_TextRelArea );

                m_TextAbsArea.Text = m_CurrentParamSet[ PSetChromPeakFilter.KeyPeakAreaAbsThreshold ].ValueString;
                m_TextRelArea.Text = m_CurrentParamSet[ PSetChromPeakFilter.KeyPeakAreaPctThreshold ].ValueString;
            }

            // The max-peaks row is populated in every case, whatever filter kinds are allowed.
            PopulatePeakFilterRow( m_CurrentParamSet.PeakFilter, PeakFilterType.MaxPeaks, m_CheckBoxLimitMaxPeaks, m_TextMaxPeaks );
            m_TextMaxPeaks.Text = m_CurrentParamSet[ PSetChromPeakFilter.KeyMaximumPeakCount ].ValueString;

            // Layout runs only after visibility is final, because hidden controls take no space in
            // it.
            this.RepositionControls();
			// Restores the single subscription removed at the start of this method.
			this.EnableEventHandlers();
		}

        /// <summary>
        /// Stacks the visible controls from top to bottom. Outer controls start at the designer top
        /// of filterOnGroupBox. Inside performFragmentAnnotationGroupBox, whose children use its
        /// own coordinates, the position restarts at 4 gaps or 2 gaps. Example with a gap of 6 and
        /// annotation visible: start at 24; a 17-high checkbox ends at 47; a 60-high height group
        /// ends at 113; a hidden area group adds nothing; a 40-high max group ends at 159; the last
        /// checkbox ends at 182, which becomes the group box height.
        /// </summary>
        virtual protected void RepositionControls()
        {
            Int32 top = m_TopOfFilterOnGroupBox;
            // filterOnGroupBox is placed only if visible, and the annotation group box follows it.
            PlaceTheUIControl( this.filterOnGroupBox, ref top, null );
            PlaceTheUIControl( this.performFragmentAnnotationGroupBox, ref top, null );
            // The running outer position is discarded here, because the remaining controls are
            // children of the annotation group box.
            if (m_CheckBoxAnnotatFragments.Visible)
            {
                top = 4 * m_VerDistBewGroupBoxes;
            }
            else
            {
                top = 2 * m_VerDistBewGroupBoxes;
            }
            PlaceTheUIControl( this.m_CheckBoxAnnotatFragments, ref top, this.performFragmentAnnotationGroupBox );
            PlaceTheUIControl( this.heightGroupBox, ref top, this.performFragmentAnnotationGroupBox );
            PlaceTheUIControl( this.areaGroupBox, ref top, this.performFragmentAnnotationGroupBox );
            PlaceTheUIControl( this.maxGroupBox, ref top, this.performFragmentAnnotationGroupBox );
            // The non-fragment checkbox goes last, and only while annotation is shown.
            if( m_CheckBoxAnnotatFragments.Visible )
            {
                PlaceTheUIControl( this.m_CheckBoxGenerateFormulaForNonFrags, ref top, this.performFragmentAnnotationGroupBox );
            }
        }

        /// <summary>
        /// Moves a visible control to topOfNextControl and advances that position by the control's
        /// height plus one gap. Invisible controls stay where they are and advance nothing. When a
        /// parent is given, its height is set to the advanced position, so after the last child the
        /// parent covers all placed children plus a trailing gap. Control.Visible reads false while
        /// any parent is hidden, so a layout done while this control is hidden moves nothing.
        /// </summary>
        private void PlaceTheUIControl( Control uicontrolToPlace, ref Int32 topOfNextControl, Control parentControlToUpdate )
        {
            if( uicontrolToPlace.Visible )
            {
                uicontrolToPlace.Top = topOfNextControl;
                topOfNextControl += uicontrolToPlace.Height + this.m_VerDistBewGroupBoxes;
                if( parentControlToUpdate != null )
                {
                    parentControlToUpdate.Height = topOfNextControl;
                }
            }
        }

        /// <summary>
        /// On success, hands all keys and controls to UIControlUtilities to set error and warning
        /// icons. On failure, passes each relevant control in turn to ProcessInvalidParameter,
        /// which can update m_ErrorInfo. Only the active family's height or area controls are
        /// processed. Requires m_CurrentParamSet to be set.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if( m_CurrentParamSet.Validate() )
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls( m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider );
            }
            else
            {
                Control filterSelectionControl;
                // Whichever radio button is checked stands for the filter-on key, which both
                // buttons share through their Tags.
                if( m_RadioBtnHeight.Checked )
                {
                    filterSelectionControl = m_RadioBtnHeight;
                }
                else
                {
                    filterSelectionControl = m_RadioBtnArea;
                }

                UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, filterSelectionControl, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );

                // FilterOnHeight decides which family is checked, matching which group box
                // PopulateUIControl enabled for the filter choice.
                if( m_CurrentParamSet.FilterOnHeight )
                {
                    UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_CheckBoxAbsHeight, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                    UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_CheckBoxRelHeight, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                    UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_TextAbsHeight, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                    UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_TextRelHeight, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                }
                else
                {
                    UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_CheckBoxAbsArea, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                    UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_CheckBoxRelArea, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                    UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_TextAbsArea, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                    UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_TextRelArea, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                }

                // Max-peak and annotation controls are processed in every case, whatever their
                // visibility or the filter choice.
                UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_CheckBoxLimitMaxPeaks, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_TextMaxPeaks, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );

                UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_CheckBoxAnnotatFragments, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );
                UIControlUtilities.ProcessInvalidParameter( m_CurrentParamSet, m_CheckBoxGenerateFormulaForNonFrags, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip );


            }
        }

        /// <summary>
        /// Clears error-provider entries for every editable control. The change and warning
        /// providers are not passed here.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState( new Control[] {
				m_RadioBtnHeight, 
				m_RadioBtnArea, 
				m_CheckBoxAbsHeight, 
				m_CheckBoxRelHeight, 
				m_CheckBoxAbsArea, 
				m_CheckBoxRelArea, 
				m_CheckBoxLimitMaxPeaks, 
				m_TextAbsHeight, 
				m_TextRelHeight, 
				m_TextAbsArea, 
				m_TextRelArea, 
				m_TextMaxPeaks, 
				m_CheckBoxAnnotatFragments,
                m_CheckBoxGenerateFormulaForNonFrags
			}, m_ErrorProvider );
        }

        /// <summary>
        /// Compares one PeakFilter bit between the current and original sets, and marks the
        /// checkbox with a change icon when the bits differ. The message names the original state:
        /// a bit set now but clear in the original shows ValueChangedUnchecked, and the reverse
        /// shows ValueChangedChecked. Disabled checkboxes are left untouched.
        /// </summary>
        private void ProcessChangeForCheckBox( PeakFilterType pkFilterType, CheckBox checkBox )
        {
            if( checkBox.Enabled )
            {
                if( ( m_CurrentParamSet.PeakFilter & pkFilterType ) == pkFilterType )
                {
                    if( ( m_OriginalParamSet.PeakFilter & pkFilterType ) != pkFilterType )
                    {
                        // Other icons are cleared first, so the change icon is the only one shown.
                        UIControlUtilities.ClearIcons( checkBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip );

                        m_ChangeProvider.SetError( checkBox, CommonResources.ValueChangedUnchecked );

                        UIControlUtilities.SetToolTip( m_ToolTip, checkBox, CommonResources.ValueChangedUnchecked );
                    }
                    else
                    {
                        // Equal bits: empty text removes the change icon and the tooltip.
                        m_ChangeProvider.SetError( checkBox, string.Empty );
                        UIControlUtilities.SetToolTip( m_ToolTip, checkBox, string.Empty );
                    }
                }
                else
                {
                    if( ( m_OriginalParamSet.PeakFilter & pkFilterType ) == pkFilterType )
                    {
                        UIControlUtilities.ClearIcons( checkBox, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip );

                        m_ChangeProvider.SetError( checkBox, CommonResources.ValueChangedChecked );

                        UIControlUtilities.SetToolTip( m_ToolTip, checkBox, CommonResources.ValueChangedChecked );
                    }
                    else
                    {
                        m_ChangeProvider.SetError( checkBox, string.Empty );
                        UIControlUtilities.SetToolTip( m_ToolTip, checkBox, string.Empty );
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds change icons by comparing m_CurrentParamSet against m_OriginalParamSet; both
        /// must be non-null. Icons on both families are cleared first and only the active family is
        /// marked again, so switching the filter choice leaves no stale icons on the inactive
        /// family.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Radio icons are handled only when both kinds are allowed, since otherwise the choice
            // group is hidden. The message names the original choice and sits on the currently
            // selected button. For example, original height with current area puts
            // ValueChangedHeight on the area button.
            if( ( m_CurrentParamSet.AllowHeightFilters && m_CurrentParamSet.AllowAreaFilters ) )
            {
                this.ClearIcons( m_RadioBtnHeight );
                this.ClearIcons( m_RadioBtnArea );
                if( !m_CurrentParamSet.FilterOnHeight )
                {
                    if( m_OriginalParamSet.FilterOnHeight )
                    {
                        m_ChangeProvider.SetError( m_RadioBtnArea, CommonResources.ValueChangedHeight );

                        UIControlUtilities.SetToolTip( m_ToolTip, m_RadioBtnArea, CommonResources.ValueChangedHeight );
                    }
                }
                else if( m_CurrentParamSet.FilterOnHeight && !m_OriginalParamSet.FilterOnHeight )
                {
                    m_ChangeProvider.SetError( m_RadioBtnHeight, CommonResources.ValueChangedArea );

                    UIControlUtilities.SetToolTip( m_ToolTip, m_RadioBtnHeight, CommonResources.ValueChangedArea );
                }
            }

            // Clears both families before the active one is marked again below.
            this.ClearIcons( m_CheckBoxAbsHeight );
            this.ClearIcons( m_CheckBoxRelHeight );
            this.ClearIcons( m_CheckBoxAbsArea );
            this.ClearIcons( m_CheckBoxRelArea );
            this.ClearIcons( m_TextAbsHeight );
            this.ClearIcons( m_TextRelHeight );
            this.ClearIcons( m_TextAbsArea );
            this.ClearIcons( m_TextRelArea );

            if( m_CurrentParamSet.FilterOnHeight )
            {
                ProcessChangeForCheckBox( PeakFilterType.AbsoluteHeight, m_CheckBoxAbsHeight );

                ProcessChangeForCheckBox( PeakFilterType.RelativeHeight, m_CheckBoxRelHeight );

                // Text boxes are compared only while enabled. The original value's
                // ExtendedValueString, found through the box's Tag key, is passed as the text
                // shown with the icon.
                if( m_TextAbsHeight.Enabled )
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet, m_TextAbsHeight, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        m_OriginalParamSet[ m_TextAbsHeight.Tag.ToString() ].ExtendedValueString, m_ToolTip );
                }
                if( m_TextRelHeight.Enabled )
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet, m_TextRelHeight, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        m_OriginalParamSet[ m_TextRelHeight.Tag.ToString() ].ExtendedValueString, m_ToolTip );
                }
            }
            else if( !m_CurrentParamSet.FilterOnHeight )
            {
                ProcessChangeForCheckBox( PeakFilterType.AbsoluteArea, m_CheckBoxAbsArea );

                ProcessChangeForCheckBox( PeakFilterType.RelativeArea, m_CheckBoxRelArea );

                if( m_TextAbsArea.Enabled )
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet, m_TextAbsArea, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        m_OriginalParamSet[ m_TextAbsArea.Tag.ToString() ].ExtendedValueString, m_ToolTip );
                }
                if( m_TextRelArea.Enabled )
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet, m_TextRelArea, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        m_OriginalParamSet[ m_TextRelArea.Tag.ToString() ].ExtendedValueString, m_ToolTip );
                }
            }

            this.ClearIcons( m_CheckBoxLimitMaxPeaks );
            this.ClearIcons( m_TextMaxPeaks );

            ProcessChangeForCheckBox( PeakFilterType.MaxPeaks, m_CheckBoxLimitMaxPeaks );

            if( m_TextMaxPeaks.Enabled )
            {
                // The parameter under the max-peak-count key must be an ILongParameter, because
                // the as-cast result is used directly.
                UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet, m_TextMaxPeaks, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                        ( ( m_OriginalParamSet[ PSetChromPeakFilter.KeyMaximumPeakCount ] as ILongParameter ) ).ExtendedValueString, m_ToolTip );
            }

            this.ClearIcons( m_CheckBoxAnnotatFragments );
            this.ClearIcons( m_CheckBoxGenerateFormulaForNonFrags );

            // Annotation is compared only while its checkbox is enabled. The non-fragment option
            // is compared only while annotation is checked, which is the state in which
            // PopulateUIControl enables it.
            if( m_CheckBoxAnnotatFragments.Enabled )
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet, m_CheckBoxAnnotatFragments, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                   CommonResources.ValueChangedUnchecked , m_ToolTip );
                if( m_CheckBoxAnnotatFragments.Checked )
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon( m_CurrentParamSet, m_OriginalParamSet, m_CheckBoxGenerateFormulaForNonFrags, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,
                       CommonResources.ValueChangedUnchecked, m_ToolTip );
                }
            }

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Hands each tick of the base-class timer to the shared utility.
        /// </summary>
        private void m_Timer_Tick( object sender, EventArgs e )
        {
            UIControlUtilities.HandleTimerEvent( m_Timer );
        }

        /// <summary>
        /// Clears all types of icons associated with the given control
        /// </summary>
        /// <param name="control">The control whose icons need to be cleared</param>
        private void ClearIcons( Control control )
        {
            UIControlUtilities.ClearIcons( control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip );
        }


        /// <summary>
        /// Forwards mouse-downs on group boxes to this control's OnMouseDown, so MouseDown
        /// subscribers also see clicks that land on group boxes. The coordinates in e remain
        /// relative to the group box.
        /// </summary>
        private void OnMouseDownOnGroupBox( object sender, MouseEventArgs e )
        {
            base.OnMouseDown( e );
        }

        /// <summary>
        /// Fires PartialDataChangeEvent asynchronously on keystrokes in the threshold boxes. If the
        /// box shows an error or warning, its icons are cleared and the event fires. Otherwise it
        /// fires only once per set, guarded by m_EventRaised. For example, typing into an icon-free
        /// box fires on the first key and on no later key until SetParameterSets supplies a new
        /// set.
        /// </summary>
        private void ThrowPartialDataChangeEvent( object sender, KeyPressEventArgs e )
        {
            Control control = sender as Control;

            // The providers return an empty string for a control without an icon, which is what
            // this compares against.
            if( m_ErrorProvider.GetError( control ) != String.Empty || m_WarningProvider.GetError( control ) != String.Empty )
            {
                this.ClearIcons( control );
                EventHelper.FireEventAsynchronously( PartialDataChangeEvent, new Object[] { this, EventArgs.Empty } );
            }
            else if( !m_EventRaised )
            {
                EventHelper.FireEventAsynchronously( PartialDataChangeEvent, new Object[] { this, EventArgs.Empty } );
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// Writes the choice into the set and rebuilds the UI, which sets both radio buttons from
        /// the set. It then refreshes change icons and validation, and clears any icons left on the
        /// area family, which is no longer the active one.
        /// </summary>
        private void m_RadioBtnHeight_Click( object sender, EventArgs e )
        {
            if( m_CurrentParamSet != null )
            {
                m_CurrentParamSet.FilterOnHeight = true;
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
                if( m_RadioBtnHeight.Checked )
                {
                    this.ClearIcons( m_CheckBoxAbsArea );
                    this.ClearIcons( m_CheckBoxRelArea );
                    this.ClearIcons( m_TextAbsArea );
                    this.ClearIcons( m_TextRelArea );

                }
            }
        }

        /// <summary>
        /// Mirror of the height handler: records area filtering and clears any icons left on the
        /// height family.
        /// </summary>
        private void m_RadioBtnArea_Click( object sender, EventArgs e )
        {
            if( m_CurrentParamSet != null )
            {
                m_CurrentParamSet.FilterOnHeight = false;
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
                if( m_RadioBtnArea.Checked )
                {
                    this.ClearIcons( m_CheckBoxAbsHeight );
                    this.ClearIcons( m_CheckBoxRelHeight );
                    this.ClearIcons( m_TextAbsHeight );
                    this.ClearIcons( m_TextRelHeight );

                }
            }
        }

        /// <summary>
        /// AssignValueToParameter receives the sender, whose Tag names the parameter, together with
        /// the cancel arguments. Change icons and validation are refreshed only when it returns
        /// true.
        /// </summary>
        private void OnTextValueValidating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            if( UIControlUtilities.AssignValueToParameter( sender, m_CurrentParamSet, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip ) )
            {
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Sets or clears only the AbsoluteHeight bit to match the new check state. For example,
        /// unchecking with AbsoluteHeight|MaxPeaks leaves MaxPeaks. PopulateUIControl then enables
        /// or disables the matching text box from that bit.
        /// </summary>
        private void m_CheckBoxAbsHeight_Click( object sender, EventArgs e )
        {
            if( m_CurrentParamSet != null )
            {
                if( m_CheckBoxAbsHeight.Checked )
                {
                    m_CurrentParamSet.PeakFilter |= PeakFilterType.AbsoluteHeight;
                }
                else
                {
                    m_CurrentParamSet.PeakFilter &= ~PeakFilterType.AbsoluteHeight;
                }
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Same pattern for the RelativeHeight bit.
        /// </summary>
        private void m_CheckBoxRelHeight_Click( object sender, EventArgs e )
        {
            if( m_CurrentParamSet != null )
            {
                if( m_CheckBoxRelHeight.Checked )
                {
                    m_CurrentParamSet.PeakFilter |= PeakFilterType.RelativeHeight;
                }
                else
                {
                    m_CurrentParamSet.PeakFilter &= ~PeakFilterType.RelativeHeight;
                }
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Same pattern for the AbsoluteArea bit.
        /// </summary>
        private void m_CheckBoxAbsArea_Click( object sender, EventArgs e )
        {
            if( m_CurrentParamSet != null )
            {
                if( m_CheckBoxAbsArea.Checked )
                {
                    m_CurrentParamSet.PeakFilter |= PeakFilterType.AbsoluteArea;
                }
                else
                {
                    m_CurrentParamSet.PeakFilter &= ~PeakFilterType.AbsoluteArea;
                }
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Same pattern for the RelativeArea bit.
        /// </summary>
        private void m_CheckBoxRelArea_Click( object sender, EventArgs e )
        {
            if( m_CurrentParamSet != null )
            {
                if( m_CheckBoxRelArea.Checked )
                {
                    m_CurrentParamSet.PeakFilter |= PeakFilterType.RelativeArea;
                }
                else
                {
                    m_CurrentParamSet.PeakFilter &= ~PeakFilterType.RelativeArea;
                }
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Same pattern for the MaxPeaks bit, which also enables or disables the max-peaks text
        /// box.
        /// </summary>
        private void m_CheckBoxLimitMaxPeaks_Click( object sender, EventArgs e )
        {
            if( m_CurrentParamSet != null )
            {
                if( m_CheckBoxLimitMaxPeaks.Checked )
                {
                    m_CurrentParamSet.PeakFilter |= PeakFilterType.MaxPeaks;
                }
                else
                {
                    m_CurrentParamSet.PeakFilter &= ~PeakFilterType.MaxPeaks;
                }
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// After the flag changes, PopulateUIControl enables or disables every filter group and the
        /// non-fragment checkbox from it.
        /// </summary>
        private void m_CheckBoxAnnotatFragments_Click( object sender, EventArgs e )
        {
            if( m_CurrentParamSet != null )
            {
                if( m_CheckBoxAnnotatFragments.Checked )
                {
                    m_CurrentParamSet.PerformFragmentAnnotation = true;
                }
                else
                {
                    m_CurrentParamSet.PerformFragmentAnnotation = false;
                }
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Stores the non-fragment option. It can only be clicked while annotation is on, because
        /// PopulateUIControl disables it otherwise.
        /// </summary>
        private void m_CheckBoxGenerateFormulaForNonFrags_Click( object sender, EventArgs e )
        {
            if( m_CurrentParamSet != null )
            {
                if( m_CheckBoxGenerateFormulaForNonFrags.Checked )
                {
                    m_CurrentParamSet.PerformFormulaAnnotationForNonFragments = true;
                }
                else
                {
                    m_CurrentParamSet.PerformFormulaAnnotationForNonFragments = false;
                }
                this.PopulateUIControl();
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Attached only to this control's own VisibleChanged, so the sender is always this
        /// control.
        /// </summary>
        private void ChromPeakFiltersControl_VisibleChanged( object sender, EventArgs e )
        {
            VisibleChangedMethod( sender, e );
        }

        /// <summary>
        /// Repopulates, and therefore lays out again, whenever the control becomes visible; at that
        /// point Visible reads true for the shown children. Being virtual, it lets derived controls
        /// change this step.
        /// </summary>
        virtual protected void VisibleChangedMethod( object sender, EventArgs e )
        {
            ChromPeakFiltersControl control = sender as ChromPeakFiltersControl;
            if( control.Visible )
            {
                this.PopulateUIControl();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // Disposes designer components only on an explicit dispose, then lets the base class
            // release its own resources.
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. heightGroupBox, areaGroupBox and maxGroupBox, along with both
        /// annotation checkboxes, are children of performFragmentAnnotationGroupBox, which is why
        /// RepositionControls places them in its coordinates. Positions, sizes and default texts
        /// come from the resource file, and the three providers are base-class fields wrapped in
        /// BeginInit and EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ChromPeakFiltersControl ) );
            this.label5 = new System.Windows.Forms.Label();
            this.m_TextRelArea = new System.Windows.Forms.TextBox();
            this.m_TextAbsArea = new System.Windows.Forms.TextBox();
            this.m_CheckBoxLimitMaxPeaks = new System.Windows.Forms.CheckBox();
            this.areaGroupBox = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_CheckBoxRelArea = new System.Windows.Forms.CheckBox();
            this.m_CheckBoxAbsArea = new System.Windows.Forms.CheckBox();
            this.filterOnGroupBox = new System.Windows.Forms.GroupBox();
            this.m_RadioBtnArea = new System.Windows.Forms.RadioButton();
            this.m_RadioBtnHeight = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.m_TextRelHeight = new System.Windows.Forms.TextBox();
            this.m_TextAbsHeight = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_CheckBoxRelHeight = new System.Windows.Forms.CheckBox();
            this.m_CheckBoxAbsHeight = new System.Windows.Forms.CheckBox();
            this.maxGroupBox = new System.Windows.Forms.GroupBox();
            this.m_TextMaxPeaks = new System.Windows.Forms.TextBox();
            this.heightGroupBox = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.performFragmentAnnotationGroupBox = new System.Windows.Forms.GroupBox();
            this.m_CheckBoxAnnotatFragments = new System.Windows.Forms.CheckBox();
            this.m_CheckBoxGenerateFormulaForNonFrags = new System.Windows.Forms.CheckBox();
            ( ( System.ComponentModel.ISupportInitialize )( this.m_ChangeProvider ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.m_ErrorProvider ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.m_WarningProvider ) ).BeginInit();
            this.areaGroupBox.SuspendLayout();
            this.filterOnGroupBox.SuspendLayout();
            this.maxGroupBox.SuspendLayout();
            this.heightGroupBox.SuspendLayout();
            this.performFragmentAnnotationGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label5
            // 
            resources.ApplyResources( this.label5, "label5" );
            this.label5.Name = "label5";
            // 
            // m_TextRelArea
            // 
            resources.ApplyResources( this.m_TextRelArea, "m_TextRelArea" );
            this.m_TextRelArea.Name = "m_TextRelArea";
            // 
            // m_TextAbsArea
            // 
            resources.ApplyResources( this.m_TextAbsArea, "m_TextAbsArea" );
            this.m_TextAbsArea.Name = "m_TextAbsArea";
            // 
            // m_CheckBoxLimitMaxPeaks
            // 
            resources.ApplyResources( this.m_CheckBoxLimitMaxPeaks, "m_CheckBoxLimitMaxPeaks" );
            this.m_CheckBoxLimitMaxPeaks.Name = "m_CheckBoxLimitMaxPeaks";
            this.m_CheckBoxLimitMaxPeaks.UseVisualStyleBackColor = true;
            // 
            // areaGroupBox
            // 
            this.areaGroupBox.Controls.Add( this.label6 );
            this.areaGroupBox.Controls.Add( this.label5 );
            this.areaGroupBox.Controls.Add( this.m_TextRelArea );
            this.areaGroupBox.Controls.Add( this.m_TextAbsArea );
            this.areaGroupBox.Controls.Add( this.label2 );
            this.areaGroupBox.Controls.Add( this.label1 );
            this.areaGroupBox.Controls.Add( this.m_CheckBoxRelArea );
            this.areaGroupBox.Controls.Add( this.m_CheckBoxAbsArea );
            resources.ApplyResources( this.areaGroupBox, "areaGroupBox" );
            this.areaGroupBox.Name = "areaGroupBox";
            this.areaGroupBox.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources( this.label6, "label6" );
            this.label6.Name = "label6";
            // 
            // label2
            // 
            resources.ApplyResources( this.label2, "label2" );
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources( this.label1, "label1" );
            this.label1.Name = "label1";
            // 
            // m_CheckBoxRelArea
            // 
            resources.ApplyResources( this.m_CheckBoxRelArea, "m_CheckBoxRelArea" );
            this.m_CheckBoxRelArea.Name = "m_CheckBoxRelArea";
            this.m_CheckBoxRelArea.UseVisualStyleBackColor = true;
            // 
            // m_CheckBoxAbsArea
            // 
            resources.ApplyResources( this.m_CheckBoxAbsArea, "m_CheckBoxAbsArea" );
            this.m_CheckBoxAbsArea.Name = "m_CheckBoxAbsArea";
            this.m_CheckBoxAbsArea.UseVisualStyleBackColor = true;
            // 
            // filterOnGroupBox
            // 
            this.filterOnGroupBox.Controls.Add( this.m_RadioBtnArea );
            this.filterOnGroupBox.Controls.Add( this.m_RadioBtnHeight );
            resources.ApplyResources( this.filterOnGroupBox, "filterOnGroupBox" );
            this.filterOnGroupBox.Name = "filterOnGroupBox";
            this.filterOnGroupBox.TabStop = false;
            // 
            // m_RadioBtnArea
            // 
            resources.ApplyResources( this.m_RadioBtnArea, "m_RadioBtnArea" );
            this.m_RadioBtnArea.Name = "m_RadioBtnArea";
            this.m_RadioBtnArea.TabStop = true;
            this.m_RadioBtnArea.UseVisualStyleBackColor = true;
            // 
            // m_RadioBtnHeight
            // 
            resources.ApplyResources( this.m_RadioBtnHeight, "m_RadioBtnHeight" );
            this.m_RadioBtnHeight.Name = "m_RadioBtnHeight";
            this.m_RadioBtnHeight.TabStop = true;
            this.m_RadioBtnHeight.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources( this.label8, "label8" );
            this.label8.Name = "label8";
            // 
            // m_TextRelHeight
            // 
            resources.ApplyResources( this.m_TextRelHeight, "m_TextRelHeight" );
            this.m_TextRelHeight.Name = "m_TextRelHeight";
            // 
            // m_TextAbsHeight
            // 
            resources.ApplyResources( this.m_TextAbsHeight, "m_TextAbsHeight" );
            this.m_TextAbsHeight.Name = "m_TextAbsHeight";
            // 
            // label4
            // 
            resources.ApplyResources( this.label4, "label4" );
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources( this.label3, "label3" );
            this.label3.Name = "label3";
            // 
            // m_CheckBoxRelHeight
            // 
            resources.ApplyResources( this.m_CheckBoxRelHeight, "m_CheckBoxRelHeight" );
            this.m_CheckBoxRelHeight.Name = "m_CheckBoxRelHeight";
            this.m_CheckBoxRelHeight.UseVisualStyleBackColor = true;
            // 
            // m_CheckBoxAbsHeight
            // 
            resources.ApplyResources( this.m_CheckBoxAbsHeight, "m_CheckBoxAbsHeight" );
            this.m_CheckBoxAbsHeight.Name = "m_CheckBoxAbsHeight";
            this.m_CheckBoxAbsHeight.UseVisualStyleBackColor = true;
            // 
            // maxGroupBox
            // 
            this.maxGroupBox.Controls.Add( this.m_TextMaxPeaks );
            this.maxGroupBox.Controls.Add( this.m_CheckBoxLimitMaxPeaks );
            resources.ApplyResources( this.maxGroupBox, "maxGroupBox" );
            this.maxGroupBox.Name = "maxGroupBox";
            this.maxGroupBox.TabStop = false;
            // 
            // m_TextMaxPeaks
            // 
            resources.ApplyResources( this.m_TextMaxPeaks, "m_TextMaxPeaks" );
            this.m_TextMaxPeaks.Name = "m_TextMaxPeaks";
            // 
            // heightGroupBox
            // 
            this.heightGroupBox.Controls.Add( this.label8 );
            this.heightGroupBox.Controls.Add( this.label7 );
            this.heightGroupBox.Controls.Add( this.m_TextRelHeight );
            this.heightGroupBox.Controls.Add( this.m_TextAbsHeight );
            this.heightGroupBox.Controls.Add( this.label4 );
            this.heightGroupBox.Controls.Add( this.label3 );
            this.heightGroupBox.Controls.Add( this.m_CheckBoxRelHeight );
            this.heightGroupBox.Controls.Add( this.m_CheckBoxAbsHeight );
            resources.ApplyResources( this.heightGroupBox, "heightGroupBox" );
            this.heightGroupBox.Name = "heightGroupBox";
            this.heightGroupBox.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources( this.label7, "label7" );
            this.label7.Name = "label7";
            // 
            // performFragmentAnnotationGroupBox
            // 
            this.performFragmentAnnotationGroupBox.Controls.Add( this.m_CheckBoxGenerateFormulaForNonFrags );
            this.performFragmentAnnotationGroupBox.Controls.Add( this.m_CheckBoxAnnotatFragments );
            this.performFragmentAnnotationGroupBox.Controls.Add( this.heightGroupBox );
            this.performFragmentAnnotationGroupBox.Controls.Add( this.areaGroupBox );
            this.performFragmentAnnotationGroupBox.Controls.Add( this.maxGroupBox );
            resources.ApplyResources( this.performFragmentAnnotationGroupBox, "performFragmentAnnotationGroupBox" );
            this.performFragmentAnnotationGroupBox.Name = "performFragmentAnnotationGroupBox";
            this.performFragmentAnnotationGroupBox.TabStop = false;
            // 
            // m_CheckBoxAnnotatFragments
            // 
            resources.ApplyResources( this.m_CheckBoxAnnotatFragments, "m_CheckBoxAnnotatFragments" );
            this.m_CheckBoxAnnotatFragments.Name = "m_CheckBoxAnnotatFragments";
            this.m_CheckBoxAnnotatFragments.UseVisualStyleBackColor = true;
            // 
            // m_CheckBoxGenerateFormulaForNonFrags
            // 
            resources.ApplyResources( this.m_CheckBoxGenerateFormulaForNonFrags, "m_CheckBoxGenerateFormulaForNonFrags" );
            this.m_CheckBoxGenerateFormulaForNonFrags.Name = "m_CheckBoxGenerateFormulaForNonFrags";
            this.m_CheckBoxGenerateFormulaForNonFrags.UseVisualStyleBackColor = true;
            // 
            // ChromPeakFiltersControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add( this.filterOnGroupBox );
            this.Controls.Add( this.performFragmentAnnotationGroupBox );
            resources.ApplyResources( this, "$this" );
            this.Name = "ChromPeakFiltersControl";
            this.Controls.SetChildIndex( this.performFragmentAnnotationGroupBox, 0 );
            this.Controls.SetChildIndex( this.filterOnGroupBox, 0 );
            ( ( System.ComponentModel.ISupportInitialize )( this.m_ChangeProvider ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.m_ErrorProvider ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.m_WarningProvider ) ).EndInit();
            this.areaGroupBox.ResumeLayout( false );
            this.areaGroupBox.PerformLayout();
            this.filterOnGroupBox.ResumeLayout( false );
            this.filterOnGroupBox.PerformLayout();
            this.maxGroupBox.ResumeLayout( false );
            this.maxGroupBox.PerformLayout();
            this.heightGroupBox.ResumeLayout( false );
            this.heightGroupBox.PerformLayout();
            this.performFragmentAnnotationGroupBox.ResumeLayout( false );
            this.performFragmentAnnotationGroupBox.PerformLayout();
            this.ResumeLayout( false );
        }

        #endregion
    }
}
