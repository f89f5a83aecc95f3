/*
 * A Windows Forms parameter editor that holds two child parameter controls, one for finding
 * compounds and one for extracting results, plus its own pair of parameter sets. Those sets are a
 * results option and an auto MS/MS find-compounds set, each kept as an original and a current
 * copy. Each IParamControl call (forced validation, equality, validity, default, reset,
 * parameter-set assignment) runs first against this control's own sets and then goes to both
 * children in the same order. The ParameterSets setter picks the two set types out of the incoming
 * array into fixed slots of m_PSets. It refreshes and validates only once both originals are
 * known.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Summary description for AutoMSMSResultsControl.
	/// </summary>
	public class AutoMSMSResultsControl : BaseUIParamControl, IParamControl
	{
        /// <summary>
        /// The baseline results option from the last assignment, paired with the working copy in
        /// m_CurrentResultsOption; both are filled together or not at all.
        /// </summary>
        private PSetResultsOption           m_OriginalResultsOption;
        private PSetResultsOption           m_CurrentResultsOption;
        private PSetFindCpdsAutoMsMs        m_CurrentFindCpdsAutoMsMs; // Holds the working ParameterSet
        /// <summary>
        /// The baseline find-compounds set, assigned in the same step as m_CurrentFindCpdsAutoMsMs.
        /// </summary>
        private PSetFindCpdsAutoMsMs        m_OriginalFindCpdsAutoMsMs;
        /// <summary>
        /// Only stored and returned through IParamControl.ShowErrorProviderIcons in this class.
        /// </summary>
        private bool                        m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Cleared to false at the end of a successful Default or Reset refresh.
        /// </summary>
        private bool                        m_EventRaised = false;  

        /// <summary>
        /// Backing delegate for PartialDataChangeEvent, replaced whole by the lock-free add and
        /// remove accessors.
        /// </summary>
        private ParamControlPartialDataEventHandler m_PartialDataChangeHandler;
        /// <summary>
        /// Shared by all instances; Reset writes a start trace only when this switch is at Info
        /// level or above.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("AutoMSMSResultsControl", "AutoMSMSResultsControl debugging");

		/// <summary>
		/// InitializeComponent must run first because it creates both child controls that the next
		/// calls register and hook up. m_PSets gets two slots: slot 0 for the results option pair,
		/// slot 1 for the find-compounds pair.
		/// </summary>
		public AutoMSMSResultsControl()
		{
			InitializeComponent();

            AssociateControlsWithParamters();
            AddChildUIParamControl(findCompoundsControl1);
            AddChildUIParamControl(autoMSMSExtractResultsControl1);
            EnableEventHandlers();

            // Hook up the timer event to its handler.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            
            // Create the PSets
            m_PSets = new PSetReferences[2];
        }

        // Interface Implementation -- IParamControl
		void IParamControl.ForceValidation()
		{
            // This control's own forced validation runs before the children's.
            DoForcedValidation();
            
            ((IParamControl)findCompoundsControl1).ForceValidation();

            ((IParamControl)autoMSMSExtractResultsControl1).ForceValidation();
		}

		public bool AreParameterSetsEqual()
		{
			// The && chain short-circuits, so once this control's sets differ, neither child is
			// asked.
			if (AreAllParameterSetsEqual() &&
                ((IParamControl)findCompoundsControl1).AreParameterSetsEqual() && 
                ((IParamControl)autoMSMSExtractResultsControl1).AreParameterSetsEqual() )
				return true;
			else 
				return false;
		}

		public void Default( )
		{
            // The UI refresh runs only when defaulting reports success. The order matters:
            // populate, update change icons, clear child errors, then validate, so fresh errors
            // reflect the defaulted values. Both children are defaulted whatever the result.
            if (SetParameterSetsToDefault())
            {
                PopulateUIControl(m_CurrentResultsOption, m_CurrentFindCpdsAutoMsMs);
    
                CheckForChangesAndSetIcon();
    
                ResetErrorState(m_ErrorProvider);
    
                ValidateCurrentParameterSet(m_CurrentResultsOption, m_CurrentFindCpdsAutoMsMs);
    
                m_EventRaised = false;
            }
            
            ((IParamControl)findCompoundsControl1).Default();

            ((IParamControl)autoMSMSExtractResultsControl1).Default();
		}

		public string ErrorMessage
		{
			get
			{
                // Returns only this control's message from the base class, not the children's.
                return m_ErrorInfo;
			}
		}

		public bool IsCurrentSetValid()
		{
			if (AreCurrentSetsValid() &&
                ((IParamControl)findCompoundsControl1).IsCurrentSetValid() &&
                ((IParamControl)autoMSMSExtractResultsControl1).IsCurrentSetValid() ) 
				return true;
			else 
            {
				return false;
            }
		}

		public void Reset()
		{
			Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
            // As in Default, the refresh runs only when ResetUIControl reports success, and the
            // children are reset regardless.
            if (ResetUIControl())
            {
                PopulateUIControl(m_CurrentResultsOption, m_CurrentFindCpdsAutoMsMs);

                CheckForChangesAndSetIcon();
    
                ResetErrorState(m_ErrorProvider);
    
                ValidateCurrentParameterSet(m_CurrentResultsOption, m_CurrentFindCpdsAutoMsMs);
    
                m_EventRaised = false;
            }
            
            ((IParamControl)findCompoundsControl1).Reset();

            ((IParamControl)autoMSMSExtractResultsControl1).Reset();
		}

		PSetReferences[] IParamControl.ParameterSets
		{
			get
			{
                return m_PSets;
			}
			set
			{
                // A null array is ignored entirely, children included.
                if (value != null) 
                {
                    PSetResultsOption               msmsResultsOption      = null;
                    PSetResultsOption               curmsmsResultsOption   = null;
                    PSetFindCpdsAutoMsMs            findAllCpdsAutoMsMs    = null;
                    PSetFindCpdsAutoMsMs            curFindAllCpdsAutoMsMs = null;

                    // Each entry is tested against both set types. An entry counts only when its
                    // original and current copies are both the matching type. If the array holds
                    // two entries of the same type, the later one overwrites the earlier.
                    foreach (PSetReferences pSet in value)
                    {
                        msmsResultsOption = pSet.OriginalPSet as PSetResultsOption;
                        if (msmsResultsOption != null)
                        {
                            curmsmsResultsOption = pSet.CurrentPSet as PSetResultsOption;
                            if( curmsmsResultsOption != null )
                            {
                                m_OriginalResultsOption = msmsResultsOption;
                                m_CurrentResultsOption = curmsmsResultsOption;
                                // Fixed slot positions let the getter return the pairs in a known
                                // order, whatever order the incoming array used.
                                m_PSets[0].OriginalPSet = m_OriginalResultsOption;
                                m_PSets[0].CurrentPSet = m_CurrentResultsOption;
                            }
                        }
                        findAllCpdsAutoMsMs = pSet.OriginalPSet as PSetFindCpdsAutoMsMs;
                        if (findAllCpdsAutoMsMs != null)
                        {
                            curFindAllCpdsAutoMsMs = pSet.CurrentPSet as PSetFindCpdsAutoMsMs;                            
                            if( curFindAllCpdsAutoMsMs != null )
                            {
                                m_OriginalFindCpdsAutoMsMs = findAllCpdsAutoMsMs;
                                m_CurrentFindCpdsAutoMsMs = curFindAllCpdsAutoMsMs;
                                m_PSets[1].OriginalPSet = m_OriginalFindCpdsAutoMsMs;
                                m_PSets[1].CurrentPSet = m_CurrentFindCpdsAutoMsMs;
                            }
                        }
                    }

                    // The fields persist across assignments. An array holding only a
                    // find-compounds entry still triggers a refresh if a results option came from
                    // an earlier call. Both children then receive the whole array unchanged.
                    if ((m_OriginalFindCpdsAutoMsMs != null) && (m_OriginalResultsOption != null))
                    {
                        PopulateUIControl(m_CurrentResultsOption, m_CurrentFindCpdsAutoMsMs);
                        CheckForChangesAndSetIcon();
                        ValidateCurrentParameterSet(m_CurrentResultsOption, m_CurrentFindCpdsAutoMsMs);
                    }
                    ((IParamControl)findCompoundsControl1).ParameterSets = value;
                    ((IParamControl)autoMSMSExtractResultsControl1).ParameterSets = value;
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

		/// <summary>
		/// Subscribe and unsubscribe use a compare-exchange loop. Each pass reads the delegate,
		/// builds the combined or reduced one, and stores it only if the field still holds what was
		/// read. Otherwise it retries, so concurrent callers cannot lose each other's handlers.
		/// </summary>
		public event ParamControlPartialDataEventHandler  PartialDataChangeEvent
		{
			add
			{
				ParamControlPartialDataEventHandler	build;
				ParamControlPartialDataEventHandler	check;
				build = m_PartialDataChangeHandler;
				do
				{
					check = build;
					ParamControlPartialDataEventHandler incoming = (ParamControlPartialDataEventHandler)System.Delegate.Combine(check, value);
					// CompareExchange returns the value it found; when that differs from check,
					// another thread changed the field and the loop repeats with the new value.
					build = System.Threading.Interlocked.CompareExchange(ref m_PartialDataChangeHandler, incoming, check);
				} while (build != check);
			}
			remove
			{
				ParamControlPartialDataEventHandler	build;
				ParamControlPartialDataEventHandler	check;
				build = m_PartialDataChangeHandler;
				do
				{
					check = build;
					// If value is not in the invocation list, Remove returns check unchanged and
					// the exchange simply rewrites the same delegate.
					ParamControlPartialDataEventHandler outgoing = (ParamControlPartialDataEventHandler)System.Delegate.Remove(check, value);
					build = System.Threading.Interlocked.CompareExchange(ref m_PartialDataChangeHandler, outgoing, check);
				} while (build != check);
			}
		}

        // Nested Controls
        private FindCompoundsControl findCompoundsControl1;
        private System.ComponentModel.IContainer components;
        private AutoMSMSExtractResultsControl autoMSMSExtractResultsControl1;

        private void AssociateControlsWithParamters()
        {
        }

        /// <summary>
        /// Mouse-downs on either child are raised again as this control's own.
        /// </summary>
        private void EnableEventHandlers()
        {
            findCompoundsControl1.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
            autoMSMSExtractResultsControl1.MouseDown += new MouseEventHandler(OnMouseDownOnControl);
        }


        /// <summary>
        /// The results option is populated before the find-compounds set.
        /// </summary>
        private void PopulateUIControl(PSetResultsOption resultsOption, PSetFindCpdsAutoMsMs findCpdsAutoMsMs)
        {
            PopulateUIControl(resultsOption);
            PopulateUIControl(findCpdsAutoMsMs);
        }

        private void PopulateUIControl(PSetResultsOption resultsOption)
        {
        }

        private void PopulateUIControl(PSetFindCpdsAutoMsMs findCpdsAutoMsMs)
        {
        }
        
        /// <summary>
        /// Both sets must be non-null, since Validate is called on each directly.
        /// </summary>
        private void ValidateCurrentParameterSet(PSetResultsOption resultsOption, PSetFindCpdsAutoMsMs findCpdsAutoMsMs)
        {
            ValidateCurrentParameterSet(resultsOption);
            ValidateCurrentParameterSet(findCpdsAutoMsMs);
        }

        private void ValidateCurrentParameterSet(PSetResultsOption resultsOption)
        {
            resultsOption.Validate();
        }
        
        private void ValidateCurrentParameterSet(PSetFindCpdsAutoMsMs findCpdsAutoMsMs)
        {
            findCpdsAutoMsMs.Validate();
        }

        /// <summary>
        /// Clears error state only on the two child controls, through the provider passed in.
        /// </summary>
        private void ResetErrorState(CoreUIErrorProvider eProvider)
        {
            // Reset all Errors on all Children
            UIControlUtilities.ResetErrorState( new Control[]{ findCompoundsControl1, autoMSMSExtractResultsControl1 },
                                                eProvider);
        }

        private void CheckForChangesAndSetIcon()
        {
        }

        /// <summary>
        /// All timer handling is delegated to the shared utility, which receives the timer itself.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Passes all three icon providers and the tooltip so every indicator on the given control
        /// is cleared together.
        /// </summary>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        

        /// <summary>
        /// The child's event args go through unchanged, so their coordinates stay relative to the
        /// child that was clicked.
        /// </summary>
        private void OnMouseDownOnControl(object sender, MouseEventArgs e) 
        {
            base.OnMouseDown(e);
        }


        #region Component Designer generated code
        /// <summary>
        /// Container components are disposed only on an explicit dispose, never from a finalizer
        /// pass; the base class disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
            if (disposing && components != null) 
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Both children are added and then each moved to index 0 in turn. This leaves
        /// autoMSMSExtractResultsControl1 frontmost, directly above findCompoundsControl1. The
        /// inherited providers are wrapped in BeginInit/EndInit around the layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoMSMSResultsControl));
            this.findCompoundsControl1 = new Agilent.MassSpectrometry.DataAnalysis.FindCompoundsControl();
            this.autoMSMSExtractResultsControl1 = new Agilent.MassSpectrometry.DataAnalysis.AutoMSMSExtractResultsControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // findCompoundsControl1
            // 
            this.findCompoundsControl1.LabelText = "";
            resources.ApplyResources(this.findCompoundsControl1, "findCompoundsControl1");
            this.findCompoundsControl1.Name = "findCompoundsControl1";
            // 
            // autoMSMSExtractResultsControl1
            // 
            resources.ApplyResources(this.autoMSMSExtractResultsControl1, "autoMSMSExtractResultsControl1");
            this.autoMSMSExtractResultsControl1.Name = "autoMSMSExtractResultsControl1";
            // 
            // AutoMSMSResultsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.autoMSMSExtractResultsControl1);
            this.Controls.Add(this.findCompoundsControl1);
            this.Name = "AutoMSMSResultsControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.findCompoundsControl1, 0);
            this.Controls.SetChildIndex(this.autoMSMSExtractResultsControl1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }

}
