using System;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// UI control to be used for parameter value UI contain for retention time.
	/// </summary>
	public class RetentionTimeUIControl : BaseUIParamControl, IParamControl
	{
		private static TraceSwitch ts = new TraceSwitch("RetentionTimeUIControl", "RetentionTimeUIControl debugging");

		// Tool tip text describing the format of the ranges.
		private readonly string m_RangeFormatTooltip = Properties.Resources.MSChromControl_EnterRanges;


		/// <summary>
		/// ParameterSet being used...manipulated by the GUI.
		/// </summary>
		private PSetTimeRangeCollection m_CurrentParamSet;

		/// <summary>
		/// Original PSET, used for diffing/comparison..
		/// </summary>
		private PSetTimeRangeCollection m_OriginalParamSet;


		bool m_EventRaised;

		private ParamControlPartialDataEventHandler m_PartialDataChangeHandler;

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox m_GrpBox;
		private System.Windows.Forms.RadioButton m_RadioBtnSelectedRanges;
		private System.Windows.Forms.RadioButton m_RadioBtnEntireRun;
		private System.Windows.Forms.TextBox m_TextBoxRetentionTimeRanges;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetentionTimeUIControl));
			this.m_GrpBox = new System.Windows.Forms.GroupBox();
			this.m_RadioBtnSelectedRanges = new System.Windows.Forms.RadioButton();
			this.m_RadioBtnEntireRun = new System.Windows.Forms.RadioButton();
			this.m_TextBoxRetentionTimeRanges = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
			this.m_GrpBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_GrpBox
			// 
			this.m_GrpBox.Controls.Add(this.m_RadioBtnSelectedRanges);
			this.m_GrpBox.Controls.Add(this.m_RadioBtnEntireRun);
			this.m_GrpBox.Controls.Add(this.m_TextBoxRetentionTimeRanges);
			resources.ApplyResources(this.m_GrpBox, "m_GrpBox");
			this.m_GrpBox.Name = "m_GrpBox";
			this.m_GrpBox.TabStop = false;
			// 
			// m_RadioBtnSelectedRanges
			// 
			resources.ApplyResources(this.m_RadioBtnSelectedRanges, "m_RadioBtnSelectedRanges");
			this.m_RadioBtnSelectedRanges.Name = "m_RadioBtnSelectedRanges";
			// 
			// m_RadioBtnEntireRun
			// 
			resources.ApplyResources(this.m_RadioBtnEntireRun, "m_RadioBtnEntireRun");
			this.m_RadioBtnEntireRun.Name = "m_RadioBtnEntireRun";
			// 
			// m_TextBoxRetentionTimeRanges
			// 
			resources.ApplyResources(this.m_TextBoxRetentionTimeRanges, "m_TextBoxRetentionTimeRanges");
			this.m_TextBoxRetentionTimeRanges.Name = "m_TextBoxRetentionTimeRanges";
			// 
			// RetentionTimeUIControl
			// 
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.m_GrpBox);
			resources.ApplyResources(this, "$this");
			this.Name = "RetentionTimeUIControl";
			this.Controls.SetChildIndex(this.m_GrpBox, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
			this.m_GrpBox.ResumeLayout(false);
			this.m_GrpBox.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private bool m_ShowErrorProviderIcons = true;


		/// <summary>
		/// Constructor
		/// </summary>
		public RetentionTimeUIControl()
		{
		  try
		  {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Start);
			InitializeComponent();

			// setup association (binding) between controls and parameters
			AssociateControlsWithParamters();

			// This is needed so that I can validate input.
			m_TextBoxRetentionTimeRanges.Validating += new CancelEventHandler(this.OnRetentionTimeRangesValidating);

			// This is needed so that we can do this validation "later".
			m_Timer.Tick += new EventHandler(this.m_Timer_Tick);
			// One slot only; the ParameterSets setter writes index 0.
			m_PSets = new PSetReferences[1];

			//Handle Changed event to send update events if already received an error.
			m_TextBoxRetentionTimeRanges.TextChanged += new EventHandler(ThrowPartialDataChangeEvent);

			// Click is used rather than CheckedChanged, so setting Checked in PopulateUIControl
			// does not write back to the parameter set.
			m_RadioBtnEntireRun.Click += new EventHandler(this.OnEntireRunRadioBtnClick);
			m_RadioBtnSelectedRanges.Click += new EventHandler(this.OnSelectedRangesBtnClick);
			
			//Pass right click menu down the hierarchy.
			this.m_GrpBox.MouseDown += new MouseEventHandler(this.OnMouseDownOnGroupBox);
		   }
		   finally
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Finish);	
		   }
		}

		#region IParamControl Members
		void IParamControl.ForceValidation()
		{
		   try
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Start);	
			this.DoForcedValidation();
		   }
		   finally
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Finish);	
		   }
		}

		///<summary>Check the state of the parameter ranges to determine if they are equal.</summary>
		///<returns>true = the parameter sets are equal, otherwise false.</returns>
		public bool AreParameterSetsEqual()
		{
		   try
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Start);	
			return this.AreAllParameterSetsEqual();	
		   }
		   finally
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Finish);	
		   }
		}

		///<summary>Set the parameter ranges to their defaults.</summary>
		public void Default()
		{
		   try
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Start);	
			if(this.SetParameterSetsToDefault())
			{
				this.PopulateUIControl(m_CurrentParamSet);
				this.CheckForChangesAndSetIcon();
				// Old errors are cleared before validating, so only errors that still apply are
				// shown again.
				this.ResetErrorState();
				this.ValidateCurrentParameterSet();		
			}
		   }
		   finally
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Finish);	
		   }
		}

		///<summary>Get the error message, if any, for the last error.</summary>
		///<returns>The empty string ("") if there is no error message.</returns>
		public string ErrorMessage
		{
			get
			{
				// Filled by ProcessInvalidParameter through its ref argument.
				return m_ErrorInfo;
			}
		}

		///<summary>Check the state of the parameter ranges to determine if the current set is valid.</summary>
		///<returns>true if the current set is valid, otherwise false.</returns>
		public bool IsCurrentSetValid()
		{
		   try
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Start);	
			return AreCurrentSetsValid();
		   }
		   finally
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Finish);	
		   }
		}

		///<summary>Reset the parameter ranges to the last state of applied ranges.</summary>
		public void Reset()
		{
		   try
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Start);	
			if(this.ResetUIControl())
			{
				this.PopulateUIControl(m_CurrentParamSet);
				this.CheckForChangesAndSetIcon();
				// Same order as in Default(): clear old errors, then validate again.
				this.ResetErrorState();
				this.ValidateCurrentParameterSet();
			}
		   }
		   finally
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Finish);	
		   }
		}

		PSetReferences[] IParamControl.ParameterSets
		{
			get
			{
				return m_PSets;
			}

			set 
			{
				if (value != null)
				{
					PSetTimeRangeCollection o_PSetOriginal = null;
					PSetTimeRangeCollection o_PSetCurrent = null;

					// The first entry whose original and current sets are both
					// PSetTimeRangeCollection is used, and later entries are ignored. If none
					// qualifies, or value is null, the control keeps its previous sets.
					foreach (PSetReferences pset in value)
					{
						o_PSetOriginal = pset.OriginalPSet as PSetTimeRangeCollection;
				
						if (o_PSetOriginal != null)
						{
							o_PSetCurrent = pset.CurrentPSet as PSetTimeRangeCollection;

							// Check to see if there is a valid current pset.
							if (o_PSetCurrent != null)
							{
								// Set the original and current pset with the updated references
								m_OriginalParamSet = o_PSetOriginal;
								m_CurrentParamSet = o_PSetCurrent;

								// Also set to the base class array
								m_PSets[0].OriginalPSet = m_OriginalParamSet;
								m_PSets[0].CurrentPSet = m_CurrentParamSet;

								DisplayLabels();
								PopulateUIControl(m_CurrentParamSet);
								CheckForChangesAndSetIcon();
								ValidateCurrentParameterSet();
								// Reset after PopulateUIControl, whose Text assignment raises
								// TextChanged and may set this flag. This way the user's first
								// edit still fires PartialDataChangeEvent.
								m_EventRaised = false;
								return;
							}
						}
					}
				}
			}
		}

		bool IParamControl.ShowErrorProviderIcons
		{
			set
			{
				m_ShowErrorProviderIcons = value;
			}
			get 
			{
				return m_ShowErrorProviderIcons;
			}
		}

		#endregion

		#region UIControls Events
		///<summary>Event in which a listener gets notified whenever a change is detected that will invalidate a merge.</summary>
		public event ParamControlPartialDataEventHandler PartialDataChangeEvent
		{
			add { m_PartialDataChangeHandler += value; }
			remove { m_PartialDataChangeHandler -= value; }
		}
		#endregion

		#region UI Control Parameter Association
		///<summary>Setup association (binding) for all controls and parameters.</summary>
		void AssociateControlsWithParamters()
		{
			m_TextBoxRetentionTimeRanges.Tag = PSetTimeRangeCollection.KeyRanges;
			m_RadioBtnEntireRun.Tag = PSetTimeRangeCollection.KeyUseRanges;
			m_RadioBtnSelectedRanges.Tag = PSetTimeRangeCollection.KeyUseRanges;		
		}
		#endregion

		#region Private Methods
		
		/// <summary>Display all controls and labels on the ui.</summary>
		private	void DisplayLabels()
		{	
			m_RadioBtnEntireRun.Text = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.RetentionTimeUIControl_OperateOnEntireRun;
			m_RadioBtnSelectedRanges.Text = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.RetentionTimeUIControl_RTMins;
			m_GrpBox.Text = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.RetentionTimeUIControl_SelectRange;
		}

		/// <summary>Populate the ui control with values from the parameters set.</summary>
		/// <param name="paramSet">The time range parameter set.</param> 
		private	void PopulateUIControl(PSetTimeRangeCollection paramSet)
		{
			if (paramSet != null)
			{
				IRangeCollectionParameter o_RangesColParam = paramSet[PSetTimeRangeCollection.KeyRanges] as IRangeCollectionParameter;
				// The text is filled even when Entire run is selected, so the stored ranges show
				// when the user switches back.
				m_TextBoxRetentionTimeRanges.Text = o_RangesColParam.Value.ValueString(0, false);
				
				IBoolParameter o_RangesColUseRanges = paramSet[PSetTimeRangeCollection.KeyUseRanges] as IBoolParameter;
				if(o_RangesColUseRanges.Value == true)
				{
					m_RadioBtnSelectedRanges.Checked = true;
					m_TextBoxRetentionTimeRanges.Enabled = true;
					UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxRetentionTimeRanges, m_RangeFormatTooltip);
				}
				else
				{
					m_RadioBtnEntireRun.Checked = true;
					m_TextBoxRetentionTimeRanges.Enabled = false;
					ClearIcons(m_TextBoxRetentionTimeRanges);
				}
			}
		}

		/// <summary> 
		/// Validate the current parameter set and provide visual feedback if have
		/// error messages and make sure no visual feedback is provided if no 
		/// error messages exists. Visual feedback is provided via the
		/// m_ErrorProvider.
		/// </summary>
		private void ValidateCurrentParameterSet()
		{
		   try
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Start);
			// Requires ParameterSets to have been assigned, since m_CurrentParamSet is null until
			// then.
			if (m_CurrentParamSet.Validate())
			{
				this.ResetErrorState();
			}
			else
			{
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_TextBoxRetentionTimeRanges, m_ErrorProvider,  m_ChangeProvider, m_WarningProvider, ref  m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnEntireRun, m_ErrorProvider,  m_ChangeProvider, m_WarningProvider, ref  m_ErrorInfo, m_ToolTip);
				UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_RadioBtnSelectedRanges, m_ErrorProvider,  m_ChangeProvider, m_WarningProvider, ref  m_ErrorInfo, m_ToolTip);
			}
		   }
		   finally
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Finish);
		   }
	    }

		/// <summary> 
		/// Reset the error provider state for this user control when a Default() or Reset() occurs
		/// </summary>
		private void ResetErrorState()
		{
			UIControlUtilities.ResetErrorState(
				new Control[] {m_TextBoxRetentionTimeRanges, m_RadioBtnEntireRun, m_RadioBtnSelectedRanges },
				this.m_ErrorProvider);
        }

		/// <summary> 
		/// Check radio buttons for changes and sets the icons.
		/// </summary>
		private void CheckRadioBtnChanges()
		{
			IBoolParameter o_RangesColUseRanges = m_OriginalParamSet[PSetTimeRangeCollection.KeyUseRanges] as IBoolParameter;
			String sToolTip;
			if(o_RangesColUseRanges.Value == true)
			{
				sToolTip = Properties.Resources.RetentionTimeUIControl_RTMins;
			}
			else
			{					
				sToolTip = Properties.Resources.RetentionTimeUIControl_OperateOnEntireRun;
			}
			// Both buttons are cleared, then only the checked one can get a change icon. The
			// tooltip names the choice in the original set.
			ClearIcons(m_RadioBtnEntireRun);
			ClearIcons(m_RadioBtnSelectedRanges);
			if(m_RadioBtnEntireRun.Checked)
			{
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RadioBtnEntireRun, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,sToolTip, m_ToolTip);
			}
			else
			{
				UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_RadioBtnSelectedRanges, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,sToolTip, m_ToolTip);
			}			
		}

		///<summary>
		/// Check the state of the parameter widgets to see if there are any differences from the original parameters
		/// and display or remove the change icon appropriately
		///</summary>
		private void CheckForChangesAndSetIcon()
		{
		   try
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Start);
			//Lets Check the UseRanges radio buttons.
			CheckRadioBtnChanges();

			//Lets get the parameter for the TimeRanges and check its values.
			IRangeCollectionParameter o_RangesColParam = m_CurrentParamSet[PSetTimeRangeCollection.KeyRanges] as IRangeCollectionParameter;
			IRangeCollectionParameter o_OrigRangesColParam = m_OriginalParamSet[PSetTimeRangeCollection.KeyRanges] as IRangeCollectionParameter;

			// A disabled box gets no change check, so choosing Entire run never marks the ranges
			// as changed.
			if (m_TextBoxRetentionTimeRanges.Enabled)
			{		
				// Current and original both empty counts as unchanged. If only one side is empty,
				// the equality test below decides.
				if ((UIControlUtilities.CheckForEmptyRanges(o_RangesColParam.Value) == UIControlUtilities.CheckForEmptyRanges(o_OrigRangesColParam.Value)) && 
					(UIControlUtilities.CheckForEmptyRanges(o_RangesColParam.Value)))
				{
					m_ChangeProvider.SetError(m_TextBoxRetentionTimeRanges, string.Empty);
					UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxRetentionTimeRanges, string.Empty);
					UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxRetentionTimeRanges, m_RangeFormatTooltip);
				}
				else if (!UIControlUtilities.AreMassRangesEqual(o_RangesColParam.Value, o_OrigRangesColParam.Value))
				{
					// A blank original is shown as str_Empty so the change tooltip never reads as
					// an empty value.
					string sOriginalValue = o_OrigRangesColParam.Value.ExtendedValueString(0, false);
					if (sOriginalValue == "")
						sOriginalValue = Properties.Resources.str_Empty;
					ClearIcons(m_TextBoxRetentionTimeRanges);
					m_ChangeProvider.SetError(m_TextBoxRetentionTimeRanges,
						string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, sOriginalValue));
					UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxRetentionTimeRanges,
						string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ValueChangedOriginalValue_0, sOriginalValue));
				}
				else
				{
					m_ChangeProvider.SetError(m_TextBoxRetentionTimeRanges, string.Empty);
					UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxRetentionTimeRanges, string.Empty);
					UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxRetentionTimeRanges, m_RangeFormatTooltip);
				}
			}
		   }
		   finally
		   {
			Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Finish);
		   }
		}
		
		///<summary>Timer event handler.</summary>
		private void m_Timer_Tick(object sender, System.EventArgs e)
		{
			UIControlUtilities.HandleTimerEvent(m_Timer);
		}	

		/// <summary>
		/// Helper function to clear all icons on the specified control. This 
		/// function is safer than invoking each provider's Clear() method
		/// since it first does the checking of base control type for each 
		/// provider.
		/// </summary>
		/// <param name="control">
		/// The control on which to clear the icons.
		/// </param>
		private void ClearIcons(Control control)
		{
			UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
		}	

		/// <summary> 
		/// SelectedRanges Radio Button clicked.
		/// </summary> 
		private void OnSelectedRangesBtnClick(object sender, EventArgs e)
		{
			if (m_CurrentParamSet != null)
			{
				IBoolParameter o_RangesColUseRanges = m_CurrentParamSet[PSetTimeRangeCollection.KeyUseRanges] as IBoolParameter;
				o_RangesColUseRanges.Value = true;
				m_TextBoxRetentionTimeRanges.Enabled = true;
				this.CheckForChangesAndSetIcon();
				this.ValidateCurrentParameterSet();
			}
		}

		/// <summary> 
		/// EntireRun Radio Button clicked.
		/// </summary>
		private void OnEntireRunRadioBtnClick(object sender, EventArgs e)
		{
			this.EntireRunRadioBtnClickHelper();
		}

		/// <summary>Event handler for when the user finishes editing the retention time 
		/// ranges.</summary>
		private void OnRetentionTimeRangesValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only a box enabled by "Selected ranges" is parsed. With Entire run chosen, its text
			// is never read.
			if(m_TextBoxRetentionTimeRanges.Enabled)
			{
			   IRangeCollectionParameter o_RangesColParam = m_CurrentParamSet[PSetTimeRangeCollection.KeyRanges] as IRangeCollectionParameter;
			   String str = m_TextBoxRetentionTimeRanges.Text.Trim();
	           // Captured before the try so both catch blocks can put back the previous parameter
	           // value and its text.
	           RangeCollection rcOriginal = o_RangesColParam.Value;
			   String sOriginal = rcOriginal.ValueString(0, false);		
			   try
			   {
				Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceInfo, Tm.Start);
				
				// update the new value                                
				RangeCollection rcNew = CreateRangeCollection(str);
				rcNew.InitializeUnitsAndPrecision(o_RangesColParam.Value.DataUnit,
					o_RangesColParam.Value.DataValueType, o_RangesColParam.Value.PrecisionType,o_RangesColParam.Value.PrecisionDigits );
				o_RangesColParam.Value = rcNew;
				// A text made only of commas parses to no ranges, so the box is cleared to match.
				if(UIControlUtilities.CheckForEmptyRanges(o_RangesColParam.Value))
				{
					m_TextBoxRetentionTimeRanges.Text = string.Empty;
				}
				//if original strings are same but have some issue with validation
				//dont raise error as nothing to update
				if(str == sOriginal && !UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, m_TextBoxRetentionTimeRanges))
				{
					// When the text equals the stored value and HandleWarnings returns false,
					// focus stays here and the change and error icons are not rechecked.
					e.Cancel = true;
				}
				else
				{
					// check for change to set the change icon
					this.CheckForChangesAndSetIcon();

					// validate to set the error icon             
					this.ValidateCurrentParameterSet();	
				}            
			   }
			   catch(FormatException)
			   {
				Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceError, Tm.Caught, "");
				// restore the original value                   
				o_RangesColParam.Value = rcOriginal;
				// Setting Text raises TextChanged, and its handler clears error and warning icons.
				// So the text is restored first, and the warning icon and tooltip are set after
				// it.
				m_TextBoxRetentionTimeRanges.Text = sOriginal;
				string sRangesVals = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.str_ValueMesg, this.m_OriginalParamSet[PSetTimeRangeCollection.KeyRanges].LimitString(true));
				UIControlUtilities.ClearIcons(m_TextBoxRetentionTimeRanges, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
				string sEmptyString = m_TextBoxRetentionTimeRanges.Text;
				if(m_TextBoxRetentionTimeRanges.Text == "")
					sEmptyString = Properties.Resources.str_Empty;
				// The icon quotes the rejected input (str). The tooltip quotes the restored value,
				// or str_Empty when that is blank.
				m_WarningProvider.SetError(m_TextBoxRetentionTimeRanges,
					string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal,
					str, sRangesVals));
				UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxRetentionTimeRanges,
					string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal,
					sEmptyString, sRangesVals));
				// The warning is left for m_Timer_Tick to handle later. Cancelling keeps focus in
				// the text box.
				m_Timer.Enabled = true;
				m_Timer.Start();
				e.Cancel = true;   
			   }
			   catch(SystemException se)
			   {                                        
				Trace.WriteLineIf(RetentionTimeUIControl.ts.TraceError, Tm.Caught, se.Message);				
				// Read before the text is restored below, so the message quotes what was typed and
				// not the restored value.
				string sTempValue = m_TextBoxRetentionTimeRanges.Text;
				// restore the original value
				o_RangesColParam.Value = rcOriginal;
				m_TextBoxRetentionTimeRanges.Text = sOriginal;

				string sValue;
				if(sTempValue.Trim().Length != 0)
				{
					sValue = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ExcludeMassUIControl_NotValidVal, 
						sTempValue, se.Message);
				}
				else
				{
					sValue = UIControlUtilities.strEmptyValMsg + se.Message;
				}
				UIControlUtilities.UpdateControlStateOnException(m_TextBoxRetentionTimeRanges, sValue, 
					m_ChangeProvider, m_ErrorProvider, m_WarningProvider, m_ErrorInfo);	

				UIControlUtilities.SetToolTip(m_ToolTip, m_TextBoxRetentionTimeRanges, sValue);
					
				e.Cancel = true;
			   }
			}
		}

		/// <summary>
		/// Helper function for processing OnEntireRunRadioBtnClick().
		/// </summary> 
		private void EntireRunRadioBtnClickHelper()
		{
			if (m_CurrentParamSet != null)
			{
				IBoolParameter o_RangesColUseRanges = m_CurrentParamSet[PSetTimeRangeCollection.KeyUseRanges] as IBoolParameter;
				o_RangesColUseRanges.Value = false;
				m_TextBoxRetentionTimeRanges.Enabled = false;
				this.CheckForChangesAndSetIcon();
				this.ValidateCurrentParameterSet();
				// Cleared after validation so no icon set by ValidateCurrentParameterSet stays on
				// the disabled box. The ranges stay in the parameter set and in the text.
				this.ClearIcons(m_TextBoxRetentionTimeRanges);
			}
		}

		///<summary>Parse the text into a collection of min-max ranges.</summary>
		///<param name="strTime">The ranges as entered by the user.</param>
		///<returns>The parsed range collection.</returns>
		private RangeCollection CreateRangeCollection(string strTime)
		{			
			RangeCollection rangeCol = new RangeCollection();
			char[] chRangeSep = {'\0', ','};
			// Commas and NUL characters separate ranges, and empty pieces are dropped. So "1-2,,5"
			// gives two ranges, and an empty or all-comma text gives an empty collection without
			// an exception.
			string[] strRange = strTime.Split(chRangeSep, StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < strRange.Length; i++)
			{
				char[] chMinMaxSep = {'-'};

				// split the range into part[0] and part[1]                
				string[] strMinMaxCol = strRange[i].Split(chMinMaxSep, 2,
					StringSplitOptions.None);

				if (strMinMaxCol.Length == 1)
				{
					// A single value means a range from that value to itself.
					if (strMinMaxCol[0] != "")
					{
						double minVal;
						minVal = Convert.ToDouble(strMinMaxCol[0], 
							CultureInfo.CurrentUICulture);
						IMinMaxRange minMax = new MinMaxRange(minVal, minVal);
						rangeCol.Add(minMax);					
					}
					else
					{
					  throw new SystemException("Invalid format: only min-max ranges are allowed");
					}
				}
				else if (strMinMaxCol.Length == 2)
                {
                    // Both the min and max values are specified so convert it.
					double minVal;
					double maxVal;
					minVal = Convert.ToDouble(strMinMaxCol[0], 
						CultureInfo.CurrentUICulture);

					maxVal = Convert.ToDouble(strMinMaxCol[1], 
						CultureInfo.CurrentUICulture);

                    // No min <= max check is made here, so "5-2" is stored as min 5 and max 2.
                    IMinMaxRange minMax = new MinMaxRange(minVal, maxVal);
					rangeCol.Add(minMax);
                }
                else
                {
                    throw new SystemException("Invalid format: only min-max ranges are allowed");
                }
			}
			return rangeCol;
		}

		/// <summary>Event handler for throwing partial data change event..</summary>
		private void ThrowPartialDataChangeEvent(object sender, System.EventArgs e)
		{
			Control ctrl = sender as Control;	
			// While an error or warning icon shows, every edit clears it and notifies listeners.
			// Otherwise only the first edit notifies, until the ParameterSets setter resets
			// m_EventRaised.
			if(m_ErrorProvider.GetError(ctrl) != "" || m_WarningProvider.GetError(ctrl) != "")
			{
				this.ClearIcons(ctrl);
				// Listeners run asynchronously, so they may see the control after this handler has
				// returned.
				EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, 
					new object[] { this, EventArgs.Empty});
			}
			else if(!m_EventRaised)
			{
				EventHelper.FireEventAsynchronously(m_PartialDataChangeHandler, 
					new object[] { this, EventArgs.Empty});
				m_EventRaised = true;
			}
		}		

		///<summary> Pass right click event down the hierarchy.</summary>
		private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
		{
			// Raising this control's MouseDown lets a menu attached to it open on clicks over the
			// group box. The coordinates in e stay relative to the group box.
			base.OnMouseDown(e);
		}

		#endregion
	}
}
