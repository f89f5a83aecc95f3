using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This is the user control class for the Result options for SpectrumPeaksAlgorithm and AutoProcess.
    /// </summary>
    public partial class HighlightResultsControl : BaseUIParamControl, IParamControl
    {

        /// <summary>
        /// Tracing is emitted only when this switch is at Info level or above.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("HighlightResultsControl", "HighlightResultsControl debugging");
        /// <summary>
        /// The original ParamSet.
        /// </summary>
        private PSetResultsOption m_OriginalParamSet;

        /// <summary>
        /// The current ParamSet.
        /// </summary>
        private PSetResultsOption m_CurrentParamSet;

        //Label text for the highlight first compound control
        private string m_strHighlightfirstcomp;

        //Label text for the highlight all compounds control
        private string m_strHighlightallcomps;

        private bool m_ShowErrorProviderIcons = true;


        /// <summary>
        /// Initializes a new instance of the <see cref="HighlightResultsControl"/> class.
        /// </summary>
        public HighlightResultsControl() : base()
        {
            //Perform required intialization steps 
            //required for Visual Studio Windows Form Designer 
            InitializeComponent();

            //Associate controls with their representative 
            //properties in the parameter sets
            AssociateControlsWithParameters();
            // Handlers are attached after the buttons exist, which InitializeComponent guarantees
            // by running first.
            EnableEventHandlers();
            //Timer tick for handling mouse related events
            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            //Has to be 1 since we create a copy of the parameter set
            //for current and original  
            m_PSets = new PSetReferences[1];
        }


        #region IParamControl methods
        /// <summary>
        /// Forces Validation on the entire UI control.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Returns if ParameterSets are equal
        /// </summary>
        /// <returns>True if ParameterSets are equal, otherwise false.</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        /// <summary>
        /// This method defaults all control values and shows icons 
        /// indicating that the was a change.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI refresh below runs only when defaulting succeeds.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                // Clears any error left from the previous values before the defaulted set is
                // validated again.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Returns the error message associated with the control.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Returns if current parameter set is valid 
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }

        /// <summary>
        /// This method resets values originial value and current value set to original value.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The UI refresh below runs only when the reset reports success; otherwise the
            // controls keep showing the old values.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Not supported by this control; use ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // This control holds an original and current pair, so single-set access is refused
                // and callers must use ParameterSets.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Not supported by this control; use ParameterSets instead.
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
        /// Gets or sets array of PSetReference object.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored and the previously assigned sets stay in use.
                if (value != null)
                {
                    PSetResultsOption originalSet = null;
                    PSetResultsOption currentSet = null;
                    foreach (PSetReferences pset in value)
                    {
                        originalSet = pset.OriginalPSet as PSetResultsOption;
                        if (originalSet != null)
                        {
                            currentSet = pset.CurrentPSet as PSetResultsOption;
                            if (currentSet != null)
                            {
                                m_OriginalParamSet = pset.OriginalPSet as PSetResultsOption;
                                m_CurrentParamSet = pset.CurrentPSet as PSetResultsOption;
                                // Writes into slot 0 of the one-element array made in the
                                // constructor, not into the caller's array, so the getter always
                                // returns this control's own array.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                //For Result Options, change the labels based on the Results algorithm type value
                                DisplayLabels(m_CurrentParamSet);

                                // DisplayLabels has to run before CheckForChangesAndSetIcon,
                                // because the change icon takes its text from the label fields set
                                // there.
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                // Only the first entry whose original and current sets are both
                                // PSetResultsOption is used; later entries are ignored. If no
                                // entry matches, the previous sets and UI stay as they were.
                                break;
                            }
                        }
                    }
                }
            }
        }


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
        #endregion IParamControl methods

        #region Public events
        /// <summary>
        /// Event for partial data changes.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion Public  events

        #region Private methods


        /// <summary>
        /// This method associates UI control with the appropriate ParameterSet objects.
        /// </summary>
        private void AssociateControlsWithParameters()
        {

            //Associate Radio Button wihth bool Result paramter in PSetResultsOption Parameter Set class.
            m_rbtnHighlightfirstcomp.Tag = PSetResultsOption.KeyHighlightAll;
            // Both buttons carry the same key because they are two views of the one HighlightAll
            // flag.
            m_rbtnHighlightallcomps.Tag = PSetResultsOption.KeyHighlightAll;
        }

        /// <summary>
        /// This method enables Events handling.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_rbtnHighlightfirstcomp.Click += new EventHandler(m_rbtnHighlightfirstcomp_Click);
            m_rbtnHighlightallcomps.Click += new EventHandler(m_rbtnHighlightallcomps_Click);
            m_GroupBoxNewResults.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
        }

        private void DisplayLabels(PSetResultsOption pset)
        {
            // Any other algorithm type leaves both label fields unchanged, so the buttons keep the
            // previous texts, or null if none was ever set.
            switch (pset.ResultsAlgorithmType)
            {
                case AlgorithmType.AutoPeakProcess:
                case AlgorithmType.Blank_Subtract:
                    m_strHighlightfirstcomp = DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightFirstCpd;
                    m_strHighlightallcomps = DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightAllCpd;
                    break;
                case AlgorithmType.PeakIdentification:
                    m_strHighlightfirstcomp = DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightFirstPeak;
                    m_strHighlightallcomps = DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightAllPeak;
                    break;
                case AlgorithmType.ExtractMsSpectrum:
                    m_strHighlightfirstcomp = DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightFirstSpec;
                    m_strHighlightallcomps = DataAnalysis.Properties.Resources.HighlightResultsControl_HighlightAllSpec;
                    break;
            }

            m_rbtnHighlightfirstcomp.Text = m_strHighlightfirstcomp;
            m_rbtnHighlightallcomps.Text = m_strHighlightallcomps;
            m_GroupBoxNewResults.Text = DataAnalysis.Properties.Resources.HighlightResultsControl_NewResults;
        }

        /// <summary>
        /// This methods populates the value in the ParameterSets to the UI Control.
        /// </summary>
        /// <param name="paramSet"></param>
        private void PopulateUIControl(PSetResultsOption paramSet)
        {
            // A null set leaves both buttons as they were.
            if (paramSet != null)
            {
                if (paramSet.HighlightAll)
                {
                    m_rbtnHighlightallcomps.Checked = true;
                    m_rbtnHighlightfirstcomp.Checked = false;
                }
                else
                {
                    m_rbtnHighlightallcomps.Checked = false;
                    m_rbtnHighlightfirstcomp.Checked = true;
                }
            }
        }

        /// <summary>
        /// This method validates the current Paramater set and sets
        /// ErrorProvider and ProviderInfo
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Requires ParameterSets to have been assigned first, because m_CurrentParamSet is
            // dereferenced here without a null check.
            if (m_CurrentParamSet.Validate())
            {
                ResetErrorState();
            }
            else
            {
                    // Both buttons get the error because the single HighlightAll parameter lies
                    // behind both of them.
                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, 
                        m_rbtnHighlightfirstcomp, m_ErrorProvider, m_ChangeProvider, 
                        m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                    UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, 
                        m_rbtnHighlightallcomps, m_ErrorProvider, m_ChangeProvider, 
                        m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// This method resets the error states
        /// </summary>
        private void ResetErrorState()
        {
            // Empty text removes the error icon for each button; the change and warning icons are
            // not touched here.
            m_ErrorProvider.SetError(m_rbtnHighlightallcomps, string.Empty);
            m_ErrorProvider.SetError(m_rbtnHighlightfirstcomp, string.Empty);
           
        }


        /// <summary>
        /// This method checks for changes between original and current value and 
        /// sets ChangePrvider icons accordingly.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            //Clear all icons
            m_ErrorProvider.Clear();
            // This also clears the error icons, so validation must run after this call and not
            // before. The click handlers and the ParameterSets setter keep that order.
            m_ChangeProvider.Clear();
            m_WarningProvider.Clear();
            string label;
            // The label describes the original choice, while the icon goes on whichever button
            // matches the current value.
            if (m_OriginalParamSet.HighlightAll)
                label = m_strHighlightallcomps;
            else
                label = m_strHighlightfirstcomp;

            if (m_CurrentParamSet.HighlightAll)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                m_rbtnHighlightallcomps, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, label, m_ToolTip);
            }
            else
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet,
                    m_rbtnHighlightfirstcomp, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, label, m_ToolTip);
            }
        }

        private void m_rbtnHighlightallcomps_Click(object sender, EventArgs e)
        {
            // Click fires only on the button that was clicked, so its Checked state decides the
            // flag directly. For example, clicking "all" when it ends up checked sets HighlightAll
            // to true.
            if (m_rbtnHighlightallcomps.Checked)
            {
                m_CurrentParamSet.HighlightAll = true;

            }
            else
            {
                m_CurrentParamSet.HighlightAll = false;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Mirror of the "all" handler with the flag inverted, so either button leaves the same
        /// state for the same choice.
        /// </summary>
        private void m_rbtnHighlightfirstcomp_Click(object sender, EventArgs e)
        {
            if (m_rbtnHighlightfirstcomp.Checked)
            {
                m_CurrentParamSet.HighlightAll = false;
            }
            else
            {
                m_CurrentParamSet.HighlightAll = true;
            }
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }


        /// <summary>
        /// This method is called when the timer elapses.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Timer handling is delegated to the shared utility.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// This method handling mouse down event on GroupBox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // Mouse-downs on the group box are passed on to this control's own handling, so clicks
            // there behave like clicks on the control itself.
            base.OnMouseDown(e);
        }



        #endregion

    }
}
