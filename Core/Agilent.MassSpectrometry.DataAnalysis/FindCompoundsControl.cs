using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using Agilent.MassSpectrometry.DataAnalysis.ProgramFramework;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Parameter control for the results options of the find compounds step.
    /// </summary>
    public partial class FindCompoundsControl : BaseUIParamControl, IParamControl
    {
        //this log switch is used in debugging.
        static TraceSwitch ts = new TraceSwitch("FindCompoundsControl", "FindCompoundsControl debugging");

        /// <summary>
        /// Baseline for the change icons; the current set receives the checkbox edits.
        /// </summary>
        private PSetResultsOption m_OriginalParamSet    = null;
        private PSetResultsOption m_CurrentParamSet = null;

        #region event

        /// <summary>
        /// Notifies listeners when parameters are changed or return to original state.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        public string LabelText
        {
            // Sets the label inside the previous-results group box.
            set { this.m_LabelIntegrate.Text = value; }
            get { return this.m_LabelIntegrate.Text;  }
        }

        public FindCompoundsControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            AssociateControlsWithParameters();

            // must enable event handers before attaching PSets because data will populate the UI.
            EnableEventHandlers();

            // Registered as a child parameter control of this panel.
            AddChildUIParamControl(highlightResultsControl1);

            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // One slot, filled when ParameterSets is assigned.
            m_PSets = new PSetReferences[1];      
        }
        /// <summary>
        /// Assocate controls with parameters
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // The "Tag" of the control is the key of the parameter
            m_CheckBoxClearOldResults.Tag = PSetResultsOption.KeyClearOldResults;
        }

        /// <summary>
        /// The method hook events to the controls.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_CheckBoxClearOldResults.Click += new EventHandler(m_CheckBoxClearOldResults_Click);
            m_GrpBoxPreviousResults.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            highlightResultsControl1.MouseDown += OnMouseDownOnGroupBox;
            
        }
        
        private void DisplayLabels(PSetResultsOption pset)
        {
            m_CheckBoxClearOldResults.Text = pset[PSetResultsOption.KeyClearOldResults].DisplayName;
            // The group title comes from resources, not from the parameter set.
            m_GrpBoxPreviousResults.Text = Properties.Resources.FindCompoundsControl_PreviousRes;
        }

        /// <summary>
        /// Populate the user interface controls.
        /// </summary>
        /// <param name="paramSet">
        /// The parameter set from which values populated on the user interface.
        /// </param>
        private void PopulateUIControl(PSetResultsOption paramSet)
        {
            if (paramSet != null)
            {
                if (paramSet.ClearOldResults == true)
                {
                    m_CheckBoxClearOldResults.Checked = true;
                }
                else
                {
                    m_CheckBoxClearOldResults.Checked = false;
                }
                // The highlight panel is hidden for automation or match sequences, shown
                // otherwise. A null set leaves every control as it was.
                if (paramSet.UsedForAutomation)
                {
                   highlightResultsControl1.Visible = false;
                }
                else if (paramSet.UsedForMatchSequence)
                {
                    highlightResultsControl1.Visible = false;
                }
                else
                {
                    highlightResultsControl1.Visible = true;
                }
            }
        }

        /// <summary>
        /// Validate the current parameter set, and update icons as needed if a parameter is invalid
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Needs ParameterSets to have been assigned; m_CurrentParamSet is null until then.
            if (m_CurrentParamSet.Validate())
            {
                ResetErrorState();
            }
            else
            {
                // Update controls displayed icons and tooltips to indicate current error state(s) 
                // if the parameter set validation fails.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_CheckBoxClearOldResults, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Reset Error State
        /// </summary>
        private void ResetErrorState()
        {
            m_ErrorProvider.SetError(m_CheckBoxClearOldResults, string.Empty);
        }

        /// <summary>
        /// Check for Changes and Set Icon. 
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            string originalChecked;

            // Display text of the original state, passed to the helper that marks the checkbox
            // when the value differs.
            if(m_OriginalParamSet.ClearOldResults == true)
            {
                originalChecked = Properties.Resources.Checked;
            }
            else
            {
                originalChecked = Properties.Resources.Unchecked;
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon
                (
                 m_CurrentParamSet,
                 m_OriginalParamSet,
                 m_CheckBoxClearOldResults,
                 m_ErrorProvider,
                 m_ChangeProvider,
                 m_WarningProvider,
                 originalChecked,
                 m_ToolTip
                );
        }

        /// <summary>
        /// Event Handler for "Click" on the checkbox "ClearOldResults".
        /// Stores the checked state in the current parameter set.
        /// </summary>
        /// <param name="sender">
        /// Source of the event
        /// </param>
        /// <param name="e">
        /// Event data.
        /// </param>
        private void m_CheckBoxClearOldResults_Click(object sender, EventArgs e)
        {
            if (m_CheckBoxClearOldResults.Checked)
            {
                // Click is raised after the checkbox toggles itself, so Checked already holds the
                // new state. Programmatic changes in PopulateUIControl do not raise Click, so they
                // never write back here.
                m_CurrentParamSet.ClearOldResults = true;
            }
            else
            {
                m_CurrentParamSet.ClearOldResults = false;
            }

            // The change icon is set before validation, so the validation result is applied to the
            // shared providers last.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Mouse downs on the group box or highlight panel are raised as this control's own
        /// MouseDown, so its parent sees them.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            // pass the mousedown event to its parents
            base.OnMouseDown(e);
        }


        #region IParamControl Members

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
            ((IParamControl)highlightResultsControl1).ForceValidation();
        }

        bool IParamControl.AreParameterSetsEqual()
        {
            bool result = false, child_result = false;

            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            result = AreAllParameterSetsEqual();
            // The child is queried only when this control's own sets are equal; otherwise the
            // result is false without asking it.
            child_result = result && ((IParamControl)highlightResultsControl1).AreParameterSetsEqual();

            return (result && child_result);
        }

        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when defaulting succeeded, but the highlight panel is
            // defaulted in every case.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                // A stale error icon is cleared first, so only a failing validation below shows it
                // again.
                ResetErrorState();            // Reset Error Icon.
                ValidateCurrentParameterSet();
            }
            ((IParamControl)highlightResultsControl1).Default();
        }

        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        bool IParamControl.IsCurrentSetValid()
        {
            bool result = false, child_result = false;

            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            result = AreCurrentSetsValid();
            // As with equality, the child is checked only if this control's own sets are valid.
            child_result = result && ((IParamControl)highlightResultsControl1).IsCurrentSetValid();

            return (result && child_result);
        }

        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Same sequence as Default: own UI only on success, child always reset.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }

            ((IParamControl)highlightResultsControl1).Reset();
        }

        /// <summary>
        /// Parameter sets must go through ParameterSets; this property always throws.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Same as CurrentParameterSet: always throws.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                PSetResultsOption originalPSet, currentPSet;
                originalPSet = null;
                currentPSet = null;

                // A null array changes nothing, and the highlight panel is not updated either; the
                // whole array still goes to it otherwise.
                if (value != null)
                {
                    foreach (PSetReferences refPSets in value)
                    {
                        originalPSet = refPSets.OriginalPSet as PSetResultsOption;

                        if (originalPSet != null)
                        {
                            currentPSet = refPSets.CurrentPSet as PSetResultsOption;

                            if (currentPSet != null)
                            {
                                // Save references to the original and edited copy of the parameter set.
                                m_OriginalParamSet = originalPSet;
                                m_CurrentParamSet = currentPSet;

                                // The constructor allocates only this one slot, so only the first
                                // matching original/current pair is ever tracked here.
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                DisplayLabels(m_CurrentParamSet);
                                PopulateUIControl(m_CurrentParamSet);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                // Only the first entry whose original and current sets are both
                                // PSetResultsOption is used; later entries are ignored for this
                                // control.
                                break;
                            }
                        }
                    }

                    // Pass the PSet to the Highlight Results UIControl:
                    ((IParamControl)highlightResultsControl1).ParameterSets = value;
                }
            }
        }

        private bool m_ShowErrorProviderIcons = true;
        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion
    }
}
