/*
 * Edits two optional threshold filters, an absolute value and a relative percentage, each with an
 * on/off flag, held in a PSetChromDeconvolutionCompound parameter set. Assigning ParameterSets
 * picks the original/current pair, fills the check boxes and text boxes from the current set,
 * marks fields that differ from the original, and validates. Check-box clicks write the enable
 * flags, and text-box Validating writes values through UIControlUtilities.AssignValueToParameter;
 * each of these changes then marks differences again and revalidates. Key presses in the text
 * boxes raise PartialDataChangeEvent through EventHelper.FireEventAsynchronously.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;


using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Summary description for compound filter UiControl.
    /// </summary>
    public class CompoundFilterControl : BaseUIParamControl, IParamControl
	{
		#region Private members

		/// <summary>
		/// Gates the Tm.Start trace lines written on entry to the interface methods.
		/// </summary>
		private static TraceSwitch ts = new TraceSwitch("ChromDeconvolutionHeightControl",
															"ChromDeconvolutionHeightControl debugging");
		/// <summary>
		/// Baseline that CheckForChangesAndSetIcon compares against to decide which fields get a
		/// change icon.
		/// </summary>
		private PSetChromDeconvolutionCompound m_OriginalPSetChromDeconvolutionCompound;
		/// <summary>
		/// Set edited in place by the click and Validating handlers; most methods dereference it
		/// without a null check, so ParameterSets must be assigned before the user can interact.
		/// </summary>
		private PSetChromDeconvolutionCompound m_CurrentPSetChromDeconvolutionCompound;
		private Boolean m_ShowErrorProviderIcons = true;
	    /// <summary>
	    /// True once a key press has fired PartialDataChangeEvent without an error or warning
	    /// showing; cleared whenever ParameterSets is assigned, so the event fires once per
	    /// assignment in that case.
	    /// </summary>
	    private Boolean m_EventRaised;

		/// <summary>
		/// Parallel to m_ListOfControls: the key at index i belongs to the control at index i, so
		/// both lists must be extended in the same order.
		/// </summary>
		private List<string> m_ListOfKeys = new List<string>();
		private List<Control> m_ListOfControls = new List<Control>();

		#endregion
		#region constructor
		/// <summary>
		/// Define constructors for CompoundFilterControl
		/// </summary>
		public CompoundFilterControl()
		{
			// Controls must exist before tags, handlers and texts are assigned below; m_Timer
			// comes from the base class.
			InitializeComponent();
			AssociateControlsWithParameters();
			EnableEventHandlers();
			m_Timer.Tick += new EventHandler(OnTimerTick);

			// Single slot that the ParameterSets setter fills with the chosen original/current
			// pair.
			this.m_PSets = new PSetReferences[1];

			// Localized defaults; DisplayLabels later replaces the group box and check box texts
			// once a parameter set is assigned.
			m_grpBoxCompoundFilterControl.Text = Properties.Resources.HeightFilters;
			m_CheckBoxAbs.Text = Properties.Resources.AbsoluteHeight;
			m_CheckBoxRel.Text = Properties.Resources.RelativeHeight;
			m_LabelOp1.Text = Properties.Resources.GreaterThanOrEqual;
			m_LabelOp2.Text = Properties.Resources.GreaterThanOrEqual;
			label2.Text = Properties.Resources.PercentOfLargestPeak;
			label1.Text = Properties.Resources.Counts;
		}

		#endregion

		#region IParamControl Members

		bool IParamControl.AreParameterSetsEqual()
		{
		    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return this.AreAllParameterSetsEqual();
		}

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
		/// Acts only when the base routine reports the sets were set to defaults. Errors are reset
		/// before validating so that only the errors of the new values are shown.
		/// </summary>
		public void Default()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			if (SetParameterSetsToDefault())
			{
				
				PopulateUIControl(m_CurrentPSetChromDeconvolutionCompound);
				CheckForChangesAndSetIcon();
				ResetErrorState();
				ValidateCurrentParameterSet();
				
			}
		}

		string IParamControl.ErrorMessage
		{
			get
			{
				return m_ErrorInfo;
			}
		}

		void IParamControl.ForceValidation()
		{
			this.DoForcedValidation();
		}

		bool IParamControl.IsCurrentSetValid()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return this.AreCurrentSetsValid();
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
		/// Gets or sets the PSetReference for this Control
        /// </summary>
		public PSetReferences[] ParameterSets
		{
			get
			{
				return this.m_PSets;
			}
			set
			{
				// A null array is ignored and the controls keep their current contents.
				if (value != null)
				{
					PSetChromDeconvolutionCompound origPSet = null;
					PSetChromDeconvolutionCompound currPSet = null;
					// References whose original or current set is not a
					// PSetChromDeconvolutionCompound are skipped; if several match, the last pair
					// wins. On the first assignment, at least one pair must match, because the
					// calls below read the current set.
					foreach (PSetReferences pSetRef in value)
					{
						origPSet = pSetRef.OriginalPSet as PSetChromDeconvolutionCompound;
						if(origPSet != null)
						{
							currPSet = pSetRef.CurrentPSet as PSetChromDeconvolutionCompound;
							if(currPSet != null)
							{
								m_OriginalPSetChromDeconvolutionCompound = origPSet;
								m_CurrentPSetChromDeconvolutionCompound = currPSet;
                                
								m_PSets[0].OriginalPSet = this.m_OriginalPSetChromDeconvolutionCompound;
								
								m_PSets[0].CurrentPSet = this.m_CurrentPSetChromDeconvolutionCompound;
								
							}
						}
					}

					// Labels come first, then values, then change icons, then validation, which
					// sets the error icons last.
					DisplayLabels();

					PopulateUIControl(m_CurrentPSetChromDeconvolutionCompound);
					CheckForChangesAndSetIcon();

					ValidateCurrentParameterSet();

					this.m_EventRaised = false;
				}
			}
		}


		public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

		/// <summary>
		/// Mirrors Default, but uses the base ResetUIControl routine to restore the sets.
		/// </summary>
		public void Reset()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			if (ResetUIControl())
			{
				PopulateUIControl(m_CurrentPSetChromDeconvolutionCompound);
				CheckForChangesAndSetIcon();
				ResetErrorState();
				ValidateCurrentParameterSet();
			}
		}

		public Boolean ShowErrorProviderIcons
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

		#endregion
		#region private methods

		/// <summary>
		/// Each control's Tag holds the key of the parameter it edits.
		/// </summary>
		private void AssociateControlsWithParameters()
		{
			m_CheckBoxAbs.Tag = PSetChromDeconvolutionCompound.KeyEnableAbsoluteArea;
			m_CheckBoxRel.Tag = PSetChromDeconvolutionCompound.KeyEnableRelativeArea;
			m_TextAbs.Tag = PSetChromDeconvolutionCompound.KeyAbsoluteArea;
			m_TextRel.Tag = PSetChromDeconvolutionCompound.KeyRelativeArea;
			
			// Order is relative, relative flag, absolute flag, absolute, matching the control list
			// built below.
			m_ListOfKeys.Add(PSetChromDeconvolutionCompound.KeyRelativeArea);
			m_ListOfKeys.Add(PSetChromDeconvolutionCompound.KeyEnableRelativeArea);
			m_ListOfKeys.Add(PSetChromDeconvolutionCompound.KeyEnableAbsoluteArea);
			m_ListOfKeys.Add(PSetChromDeconvolutionCompound.KeyAbsoluteArea);

			m_ListOfControls.Add(m_TextRel);
			m_ListOfControls.Add(m_CheckBoxRel);
			m_ListOfControls.Add(m_CheckBoxAbs);
			m_ListOfControls.Add(m_TextAbs);
		}

		/// <summary>
		/// DisableEventHandlers removes the same handlers; removing with a new delegate works
		/// because delegates compare equal by target and method.
		/// </summary>
		private void EnableEventHandlers()
		{
			m_CheckBoxAbs.Click += new EventHandler(this.m_CheckBoxAbs_Click);
			m_CheckBoxRel.Click += new EventHandler(this.m_CheckBoxRel_Click);
			m_TextAbs.Validating += new CancelEventHandler(TextBox_Validating);
			m_TextRel.Validating += new CancelEventHandler(TextBox_Validating);
                    
			m_TextAbs.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
			m_TextRel.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
		}

		private void DisableEventHandlers()
		{
			m_CheckBoxAbs.Click -= new EventHandler(this.m_CheckBoxAbs_Click);
			m_CheckBoxRel.Click -= new EventHandler(this.m_CheckBoxRel_Click);
			m_TextAbs.Validating -= new CancelEventHandler(TextBox_Validating);
			m_TextRel.Validating -= new CancelEventHandler(TextBox_Validating);
         
			m_TextAbs.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
			m_TextRel.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);

		}

		/// <summary>
		/// Setting Checked in code does not raise Click, so filling the controls does not run the
		/// click handlers or write back to the set. A disabled filter still shows its value, but
		/// its text box cannot be edited.
		/// </summary>
		private void PopulateUIControl(PSetChromDeconvolutionCompound paramSetChromDeconvolutionCompound)
		{
			if (paramSetChromDeconvolutionCompound != null)
			{
				m_TextRel.Text = paramSetChromDeconvolutionCompound[PSetChromDeconvolutionCompound.KeyRelativeArea].ValueString;
				m_TextAbs.Text = paramSetChromDeconvolutionCompound[PSetChromDeconvolutionCompound.KeyAbsoluteArea].ValueString;
				m_CheckBoxAbs.Checked = paramSetChromDeconvolutionCompound.EnableAbsoluteArea;
				m_CheckBoxRel.Checked = paramSetChromDeconvolutionCompound.EnableRelativeArea;
				m_TextAbs.Enabled = paramSetChromDeconvolutionCompound.EnableAbsoluteArea;
				m_TextRel.Enabled = paramSetChromDeconvolutionCompound.EnableRelativeArea;
			}
		}

		/// <summary>
		/// Display the labels of the parameters
		/// </summary>
		private void DisplayLabels()
		{
			// Check box captions come from the display names of the value parameters, not from the
			// flag parameters.
			this.m_CheckBoxRel.Text = m_CurrentPSetChromDeconvolutionCompound[PSetChromDeconvolutionCompound.KeyRelativeArea].DisplayName;
			this.m_CheckBoxAbs.Text = m_CurrentPSetChromDeconvolutionCompound[PSetChromDeconvolutionCompound.KeyAbsoluteArea].DisplayName;
            m_grpBoxCompoundFilterControl.Text = Properties.Resources.AreatFilters;

		}

		/// <summary>
		/// If the whole set is valid, the key/control lists drive the error and warning providers
		/// for all four controls. Otherwise only the two text boxes are processed, and m_ErrorInfo
		/// is updated by reference.
		/// </summary>
		private void ValidateCurrentParameterSet()
		{
			if(m_CurrentPSetChromDeconvolutionCompound.Validate())
			{
				UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, 
					m_ErrorProvider, m_WarningProvider);
			}
			else
			{
				UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetChromDeconvolutionCompound, this.m_TextAbs, m_ErrorProvider
					, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentPSetChromDeconvolutionCompound, this.m_TextRel, m_ErrorProvider
					, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			}

		}

		private void ResetErrorState()
		{
			UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(),
				this.m_ErrorProvider);
		}

		/// <summary>
		/// Text boxes are compared only while enabled, so a disabled filter shows no icon even if
		/// its value differs from the original. Check boxes are compared through their enable
		/// flags.
		/// </summary>
		private void CheckForChangesAndSetIcon()
		{
			string origValue = String.Empty;
			// For example, when the relative check box is cleared, m_TextRel is disabled and its
			// icons are removed, whatever its value.
			if(m_TextRel.Enabled)
			{
				origValue = (m_OriginalPSetChromDeconvolutionCompound
					[PSetChromDeconvolutionCompound.KeyRelativeArea] as DoubleParameter).ValueString;
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetChromDeconvolutionCompound,
					m_OriginalPSetChromDeconvolutionCompound,
					m_TextRel,
					m_ErrorProvider,
					m_ChangeProvider,
					m_WarningProvider,
					origValue,
					m_ToolTip);
			}
			else
			{
				this.ClearIcons(m_TextRel);
			}
			if(m_TextAbs.Enabled)
			{
				origValue = (m_OriginalPSetChromDeconvolutionCompound
					[PSetChromDeconvolutionCompound.KeyAbsoluteArea] as DoubleParameter).ValueString;
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentPSetChromDeconvolutionCompound,
					m_OriginalPSetChromDeconvolutionCompound,
					m_TextAbs,
					m_ErrorProvider,
					m_ChangeProvider,
					m_WarningProvider,
					origValue,
					m_ToolTip);
			}
			else
			{
				this.ClearIcons(m_TextAbs);
			}

				// When a flag differs from the original, icons are cleared first, so only the
				// change icon with the original value shows.
				if  (
						 (m_CurrentPSetChromDeconvolutionCompound.EnableRelativeArea  !=
							m_OriginalPSetChromDeconvolutionCompound.EnableRelativeArea)
						)
				{
					origValue = (m_OriginalPSetChromDeconvolutionCompound
						[PSetChromDeconvolutionCompound.KeyEnableRelativeArea] as BoolParameter).ValueString;
					UIControlUtilities.ClearIcons(m_CheckBoxRel,
						m_ErrorProvider,
						m_ChangeProvider,
						m_WarningProvider, m_ToolTip);
					m_ChangeProvider.SetError(m_CheckBoxRel, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, origValue));
					UIControlUtilities.SetToolTip(m_ToolTip, m_CheckBoxRel, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, origValue));
				}
				else
				{
					// An empty string clears the change icon and tooltip left by an earlier
					// difference.
					m_ChangeProvider.SetError(m_CheckBoxRel, string.Empty);
					UIControlUtilities.SetToolTip(m_ToolTip, m_CheckBoxRel, string.Empty);
				}
				if  (
					 (m_CurrentPSetChromDeconvolutionCompound.EnableAbsoluteArea  !=
					 m_OriginalPSetChromDeconvolutionCompound.EnableAbsoluteArea)
					 )
				{
					origValue = (m_OriginalPSetChromDeconvolutionCompound
						[PSetChromDeconvolutionCompound.KeyEnableAbsoluteArea] as BoolParameter).ValueString;
					UIControlUtilities.ClearIcons(m_CheckBoxAbs,
						m_ErrorProvider,
						m_ChangeProvider,
						m_WarningProvider, m_ToolTip);
					m_ChangeProvider.SetError(m_CheckBoxAbs, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, origValue));
					UIControlUtilities.SetToolTip(m_ToolTip, m_CheckBoxAbs, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, origValue));
				}
				else
				{
					m_ChangeProvider.SetError(m_CheckBoxAbs, string.Empty);
					UIControlUtilities.SetToolTip(m_ToolTip, m_CheckBoxAbs, string.Empty);
				}

		}

		/// <summary>
		/// Fires on every key press while the box shows an error or warning, clearing the icons
		/// first. Otherwise it fires only once until ParameterSets is assigned again.
		/// </summary>
		private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
		{
			Control ctrl = sender as Control;
			if (m_ErrorProvider.GetError(ctrl) != "" || m_WarningProvider.GetError(ctrl) != "")
			{
				ClearIcons(ctrl);
				EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
			}
			else
			{
				if (!this.m_EventRaised)
				{
					EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
					this.m_EventRaised = true;
				}
			}
		}

		/// <summary>
		/// The cancel arguments are passed to the utility along with the providers. Icons are
		/// refreshed and the set revalidated only when the utility reports a successful assignment.
		/// </summary>
		private void TextBox_Validating(object sender, CancelEventArgs e)
		{
			if(UIControlUtilities.AssignValueToParameter(sender,
				m_CurrentPSetChromDeconvolutionCompound,
				m_WarningProvider,
				m_Timer,
				m_ChangeProvider,
				m_ErrorProvider,
				m_ErrorInfo,
				e, m_ToolTip))
			{
				CheckForChangesAndSetIcon();
				ValidateCurrentParameterSet();
			}

		}

		/// <summary>
		/// Wired to m_Timer in the constructor; timer handling is left to UIControlUtilities.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e)
		{
			UIControlUtilities.HandleTimerEvent(m_Timer);
		}

		private void ClearIcons(Control control)
		{
			UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
		}

		private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}



		/// <summary>
		/// The text box is enabled before the change check because CheckForChangesAndSetIcon
		/// decides by Enabled whether to compare or clear its icons.
		/// </summary>
		private void m_CheckBoxRel_Click(object sender, EventArgs e)
		{
			
			if (!m_CheckBoxRel.Checked)
			{
				
				m_TextRel.Enabled = false;
				
			}
			else
			{
				m_TextRel.Enabled = true;
			}

			// The flag is written before the change check, which compares it with the original
			// set.
			m_CurrentPSetChromDeconvolutionCompound.EnableRelativeArea = m_CheckBoxRel.Checked;

			CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();
			
		}

		/// <summary>
		/// Same sequence as the relative check box, for the absolute filter.
		/// </summary>
		private void m_CheckBoxAbs_Click(object sender, EventArgs e)
		{
			if (!m_CheckBoxAbs.Checked)
			{
				
				m_TextAbs.Enabled = false;
			}
			else
			{
				m_TextAbs.Enabled = true;
				
			}

			m_CurrentPSetChromDeconvolutionCompound.EnableAbsoluteArea = m_CheckBoxAbs.Checked;

			CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();
		}


		private void m_Timer_Tick(object sender, EventArgs e)
		{
			UIControlUtilities.HandleTimerEvent(m_Timer);
		}
		#endregion

	    #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompoundFilterControl));
            this.m_grpBoxCompoundFilterControl = new System.Windows.Forms.GroupBox();
            this.m_CheckBoxRel = new System.Windows.Forms.CheckBox();
            this.m_LabelOp2 = new System.Windows.Forms.Label();
            this.m_TextRel = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_CheckBoxAbs = new System.Windows.Forms.CheckBox();
            this.m_LabelOp1 = new System.Windows.Forms.Label();
            this.m_TextAbs = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_grpBoxCompoundFilterControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpBoxCompoundFilterControl
            // 
            this.m_grpBoxCompoundFilterControl.Controls.Add(this.m_CheckBoxRel);
            this.m_grpBoxCompoundFilterControl.Controls.Add(this.m_LabelOp2);
            this.m_grpBoxCompoundFilterControl.Controls.Add(this.m_TextRel);
            this.m_grpBoxCompoundFilterControl.Controls.Add(this.label2);
            this.m_grpBoxCompoundFilterControl.Controls.Add(this.m_CheckBoxAbs);
            this.m_grpBoxCompoundFilterControl.Controls.Add(this.m_LabelOp1);
            this.m_grpBoxCompoundFilterControl.Controls.Add(this.m_TextAbs);
            this.m_grpBoxCompoundFilterControl.Controls.Add(this.label1);
            resources.ApplyResources(this.m_grpBoxCompoundFilterControl, "m_grpBoxCompoundFilterControl");
            this.m_grpBoxCompoundFilterControl.Name = "m_grpBoxCompoundFilterControl";
            this.m_grpBoxCompoundFilterControl.TabStop = false;
            // 
            // m_CheckBoxRel
            // 
            resources.ApplyResources(this.m_CheckBoxRel, "m_CheckBoxRel");
            this.m_CheckBoxRel.Name = "m_CheckBoxRel";
            // 
            // m_LabelOp2
            // 
            resources.ApplyResources(this.m_LabelOp2, "m_LabelOp2");
            this.m_LabelOp2.Name = "m_LabelOp2";
            // 
            // m_TextRel
            // 
            resources.ApplyResources(this.m_TextRel, "m_TextRel");
            this.m_TextRel.Name = "m_TextRel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_CheckBoxAbs
            // 
            resources.ApplyResources(this.m_CheckBoxAbs, "m_CheckBoxAbs");
            this.m_CheckBoxAbs.Name = "m_CheckBoxAbs";
            // 
            // m_LabelOp1
            // 
            resources.ApplyResources(this.m_LabelOp1, "m_LabelOp1");
            this.m_LabelOp1.Name = "m_LabelOp1";
            // 
            // m_TextAbs
            // 
            resources.ApplyResources(this.m_TextAbs, "m_TextAbs");
            this.m_TextAbs.Name = "m_TextAbs";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CompoundFilterControl
            // 
            this.Controls.Add(this.m_grpBoxCompoundFilterControl);
            this.Name = "CompoundFilterControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.m_grpBoxCompoundFilterControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_grpBoxCompoundFilterControl.ResumeLayout(false);
            this.m_grpBoxCompoundFilterControl.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Disposed in Dispose when disposing and not null.
        /// </summary>
        private IContainer components;

		private GroupBox m_grpBoxCompoundFilterControl;
		private CheckBox m_CheckBoxRel;
		private Label m_LabelOp2;
		private TextBox m_TextRel;
		private Label label2;
		private CheckBox m_CheckBoxAbs;
		private Label m_LabelOp1;
		private TextBox m_TextAbs;
		private Label label1;

    }
}
