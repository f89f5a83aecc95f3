/*
 * Shows a modal, multi-select list of open data files with a main button, Cancel, an optional
 * save-and-close button and a save-method check box. TargetDialog selects the window title and
 * captions through SetButtonCaption. It also sets the main button's result: No for the eSave and
 * eExit targets, where the extra button returns Yes, and Yes for every other target. The buttons
 * are enabled only while files are selected; the file list's selection event drives this and is
 * re-raised to this dialog's subscribers. Derived dialogs can override the virtual members to
 * change captions or button handling.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Dialog designed for several types of targets, e.g.:
	/// 1. Save a data file
	/// 2. Exit
	/// 3. Find Compounds
	/// 4. Clear Results
    /// Extract EIC
	/// </summary>
	public class SelectAnalysisDialog : System.Windows.Forms.Form, ISelectAnalysis
	{
		#region Data Membfers

		static System.Diagnostics.TraceSwitch m_TraceSwitch = 
			new System.Diagnostics.TraceSwitch("SelectAnalysisDialog", "SelectAnalysisDialog debugging");

		/// <summary>
		/// target of the dialog.
		/// </summary>
		protected SelectAnalysisTarget m_DialogType = SelectAnalysisTarget.eSave;

		/// <summary>
		/// set to true if any change is made to the method.
		/// </summary>
		protected bool m_SaveNeeded;

		/// <summary>
		/// True only when AnalysisFiles received exactly one file; HighlightFiles then keeps both
		/// buttons enabled even for an empty highlight.
		/// </summary>
		protected bool m_IsSingleEntry;

		/// <summary>
		/// Event handler for the SelectionChange event.
		/// </summary>
		public event SelectionChangeEventHandler SelectionChangeEvent;

		#endregion

		public SelectAnalysisDialog()
		{
			try
			{
				System.Diagnostics.Trace.WriteLineIf(m_TraceSwitch.TraceInfo, Tm.Start);
				InitializeComponent();
				this.m_SaveNeeded = false;
				// Subscribed here, so highlighting through the list control already updates button
				// states via this handler.
				this.m_selectAnalysisListControl.SelectionChangeEvent += new SelectionChangeEventHandler(m_selectAnalysisListControl_SelectionChangeEvent);
				this.m_chkSave.Click += new EventHandler(m_chkSave_Click);
				this.m_ListLabel.Text = Properties.Resources.FileDialog_ListOfOpenDataFiles;
				this.m_chkSave.Text = Properties.Resources.FileDialog_SaveMethod;
				SetButtonCaption();
				this.AcceptButton = this.m_Btn;
				this.CancelButton = this.BtnCancel;
				this.m_Btn.Click += new EventHandler(this.OnBtnClick);
                this.BtnSaveExit.Click += new EventHandler(BtnSaveExit_Click);
				this.BtnCancel.Click += new EventHandler(this.BtnCancel_Click);
				m_IsSingleEntry = false;            
			}
			finally
			{
				System.Diagnostics.Trace.WriteLineIf(m_TraceSwitch.TraceInfo, Tm.Finish);
			}
		}

		/// <summary>
		/// creates a list of data, highlights the item given as parameterItem.
		/// </summary>
		virtual public IDataItem[] AnalysisFiles
		{
			set
			{
				try
				{
					System.Diagnostics.Trace.WriteLineIf(m_TraceSwitch.TraceInfo, Tm.Start);
					this.m_selectAnalysisListControl.AnalysisFiles = value;
					// Reset first so an earlier single-file list doesn't carry over; value must be
					// non-null because its Length is read.
					m_IsSingleEntry = false;
					// An empty list disables both buttons and a single file is preselected. With
					// two or more files the buttons keep their state until the selection handler
					// runs.
					if (value.Length < 1)
					{
						this.m_Btn.Enabled = false;
						SetSaveExitBtnState(false);
					}
					else if (1 == value.Length)
					{
						m_selectAnalysisListControl.HighlightFiles = value;
						m_IsSingleEntry = true;
					}
				}
				finally
				{
					System.Diagnostics.Trace.WriteLineIf(m_TraceSwitch.TraceInfo, Tm.Finish);
				}
			}
		}

		/// <summary>
		/// Highlight multiple data item.
		/// </summary>
		virtual public IDataItem[] HighlightFiles
		{
			set 
			{
				this.m_selectAnalysisListControl.HighlightFiles = value;
				// An empty value disables both buttons unless the list holds a single file; any
				// other value enables both.
				if (value.Length < 1 && !m_IsSingleEntry)
				{
					this.m_Btn.Enabled = false;
					SetSaveExitBtnState(false);
				}
				else
				{
					m_Btn.Enabled = true;
					SetSaveExitBtnState(true);
				}
			}
		}

		/// <summary>
		/// Gets array of selected data item.
		/// </summary>
		virtual public IDataItem[] SelectedFiles
		{
			get {return m_selectAnalysisListControl.SelectedFiles;}
		}

		/// <summary>
		/// Get/set dialog target property. the eSave permits the display of the save 
		/// override if you wish to implement different behavior
		/// </summary>
		virtual public SelectAnalysisTarget TargetDialog
		{
			set 
			{
					// Captions are recomputed at once, so the target can still be changed after
					// construction.
					m_DialogType = value;
					SetButtonCaption();
			}

			get {return m_DialogType;}
		}

		/// <summary>
		/// Gets/Sets 'method save needed' flag.
		/// </summary>
		public bool MethodSaveNeeded
		{
			get {return m_SaveNeeded;}
			set 
			{
				m_SaveNeeded = value;
				SetCheckBtnState();
			}
		}

		/// <summary>
		/// Displays the dialog.
		/// </summary>
		/// <param name="owner">parent window</param>
		/// <returns>the dialog result</returns>
		public System.Windows.Forms.DialogResult ShowAnalysisDialog(IWin32Window owner)
		{
			return this.ShowDialog(owner);
		}

		/// <summary>
		/// Enables or Disables the check box for saving changes to method
		/// </summary>
		private void SetCheckBtnState()
		{
			// The flag is copied into the check box only while it is visible; a hidden box keeps
			// its old state while the flag still changes.
			if (m_chkSave.Visible)
			{
				m_chkSave.Checked = m_SaveNeeded;
			}
		}

		/// <summary>
		/// ok btn pressed
		/// </summary>
		private void OnBtnClick(object sender, System.EventArgs e)
		{
			// A virtual call, so derived dialogs choose what the main button returns.
			this.ProcessButtonClick();
		}

		private void BtnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
        void BtnSaveExit_Click(object sender, EventArgs e)
        {
            // Returns Yes. For eSave and eExit, the only targets that show this button, that tells
            // the caller this button was used rather than the main one, which returns No.
            this.DialogResult = DialogResult.Yes;
        }
		private void m_chkSave_Click(object sender, System.EventArgs e)
		{
			// Keeps the flag in step with the user's click on the box.
			m_SaveNeeded = m_chkSave.Checked;
		}
		
		/// <summary>
		/// enables derived classes to display different button captions
		/// </summary>
		virtual protected void SetButtonCaption()
		{
			// Hidden first so that only the eSave and eExit cases show it. A target not listed
			// here keeps the previous title and main caption, and this button stays hidden.
			BtnSaveExit.Visible = false;
			switch (m_DialogType)
			{
				case SelectAnalysisTarget.eSave:
					this.Text = Properties.Resources.FileDialog_CloseData;
					BtnSaveExit.Visible = true;
					m_Btn.Text = Properties.Resources.FileDialog_Close;
                    BtnSaveExit.Text = Properties.Resources.FileDialog_SaveClose;
					break;

				case SelectAnalysisTarget.eMethodSave:
					this.Text = Properties.Resources.FileDialog_SaveDataFile;
					m_Btn.Text = Properties.Resources.FileDialog_Save;
					break;

				case SelectAnalysisTarget.eExit:
					this.Text = Properties.Resources.FileDialog_Exit;
                    BtnSaveExit.Visible = true;
                    BtnSaveExit.Text = Properties.Resources.FileDialog_SaveExit;
					m_Btn.Text = Properties.Resources.FileDialog_Enxit;
					break;

				case SelectAnalysisTarget.ePerform:
					this.Text = Properties.Resources.FileDialog_FindCpds;
					m_Btn.Text = Properties.Resources.FileDialog_Find;
					break;

				case SelectAnalysisTarget.eAction:
                    this.Text = Properties.Resources.FileDialog_RunAction;
					m_Btn.Text = Properties.Resources.FileDialog_Run;
					break;

				case SelectAnalysisTarget.eClear:
					this.Text = Properties.Resources.FileDialog_ClearRes;
					m_Btn.Text = Properties.Resources.FileDialog_Clear;
					break;

				// Same captions as ePerform.
				case SelectAnalysisTarget.eFindPeaks:
					this.Text = Properties.Resources.FileDialog_FindCpds;
					m_Btn.Text = Properties.Resources.FileDialog_Find;
					break;

				case SelectAnalysisTarget.eExtractDefinedChroms:
                    this.Text = Properties.Resources.FileDialog_ExtractDefinedChroms;
					m_Btn.Text = Properties.Resources.FileDialog_Extract;
					break;

                // Uses the extract-chromatogram dialog title with the Extract caption.
                case SelectAnalysisTarget.eImportSpectrum:
                    this.Text = Properties.Resources.FileDialog_ExtractChromDialoge;
                    m_Btn.Text = Properties.Resources.FileDialog_Extract;
	    	        break;

                case SelectAnalysisTarget.eDeleteCompounds:
                    this.Text = Properties.Resources.FileDialog_DelCpds;
                    m_Btn.Text = Properties.Resources.FileDialog_Delete;
                    break;
				case SelectAnalysisTarget.eMatchSequence:
					this.Text = Properties.Resources.FileDialog_MatchSeq;
					m_Btn.Text = Properties.Resources.FileDialog_Match;
					break;
				case SelectAnalysisTarget.eExport:
					this.Text = Properties.Resources.FileDialog_Export;
					m_Btn.Text = Properties.Resources.FileDialog_nExport;
					break;
				case SelectAnalysisTarget.eReload:
					this.Text = Properties.Resources.FileDialog_Reload;
					m_Btn.Text = Properties.Resources.FileDialog_nReload;
    	            
					break;
			}
		}

		/// <summary>
		/// the button action for derived classes
		/// </summary>
		virtual protected void ProcessButtonClick()
		{
            // Only eSave and eExit map the main button to No, leaving Yes for the extra button;
            // every other target returns Yes here.
            if ((m_DialogType == SelectAnalysisTarget.eSave)||
                (m_DialogType == SelectAnalysisTarget.eExit))
            {
                this.DialogResult = DialogResult.No;
            }
            else
            {
            this.DialogResult = DialogResult.Yes;
            }
		}

		private void m_selectAnalysisListControl_SelectionChangeEvent(object sender, SelectionChangedEventArgs e)
		{
			// SelectedFiles is read without a null check; the list control fills it before it
			// raises this event.
			if (m_selectAnalysisListControl.SelectedFiles.Length > 0)
			{
				m_Btn.Enabled = true;
				SetSaveExitBtnState(true);
			}
			else
			{
				m_Btn.Enabled = false;
				SetSaveExitBtnState(false);
			}

			// Forwards the list's arguments unchanged, with this dialog as the sender.
			if (null != this.SelectionChangeEvent)
			{
				this.SelectionChangeEvent(this, e);
			}
		}

		/// <summary>
		/// Changes only the enabled state; whether the button is visible is decided in
		/// SetButtonCaption.
		/// </summary>
		private void SetSaveExitBtnState(bool bState)
		{
			BtnSaveExit.Enabled = bState;
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Button m_Btn;
		protected System.Windows.Forms.CheckBox m_chkSave;
		protected System.Windows.Forms.Label m_ListLabel;
		protected SelectAnalysisListControl m_selectAnalysisListControl;
		protected System.Windows.Forms.Button BtnCancel;
		protected System.Windows.Forms.Button BtnSaveExit;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; the file list is set to multi-select, placement comes from the form's
		/// resources, and the constructor replaces the label, check box and button texts
		/// afterwards.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(SelectAnalysisDialog));
			this.m_Btn = new System.Windows.Forms.Button();
			this.m_chkSave = new System.Windows.Forms.CheckBox();
			this.m_ListLabel = new System.Windows.Forms.Label();
			this.m_selectAnalysisListControl = new SelectAnalysisListControl();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.BtnSaveExit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_Btn
			// 
			resources.ApplyResources(this.m_Btn, "m_Btn");
			this.m_Btn.Name = "m_Btn";
			// 
			// m_chkSave
			// 
			resources.ApplyResources(this.m_chkSave, "m_chkSave");
			this.m_chkSave.Name = "m_chkSave";
			// 
			// m_ListLabel
			// 
			resources.ApplyResources(this.m_ListLabel, "m_ListLabel");
			this.m_ListLabel.Name = "m_ListLabel";
			// 
			// m_selectAnalysisListControl
			// 
			resources.ApplyResources(this.m_selectAnalysisListControl, "m_selectAnalysisListControl");
			this.m_selectAnalysisListControl.Name = "m_selectAnalysisListControl";
			this.m_selectAnalysisListControl.SingleSelect = false;
			// 
			// BtnCancel
			// 
			resources.ApplyResources(this.BtnCancel, "BtnCancel");
			this.BtnCancel.Name = "BtnCancel";
			// 
			// BtnSaveExit
			// 
			resources.ApplyResources(this.BtnSaveExit, "BtnSaveExit");
			this.BtnSaveExit.Name = "BtnSaveExit";
			// 
			// SelectAnalysisDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.BtnSaveExit);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.m_ListLabel);
			this.Controls.Add(this.m_chkSave);
			this.Controls.Add(this.m_selectAnalysisListControl);
			this.Controls.Add(this.m_Btn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SelectAnalysisDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
