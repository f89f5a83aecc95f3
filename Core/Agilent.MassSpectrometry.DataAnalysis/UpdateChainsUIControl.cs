/*
 * A Windows Forms control for viewing and editing the chain labels of a sequence definition
 * parameter set, with buttons to add, rename and delete chains up to a fixed maximum. Setting
 * ParameterSets picks the first original/current pair that are both sequence definitions, stores
 * them and fills the list view from the current set's Chains. Each edit goes through the Chains
 * and ChainSequences lists of the current set by the same index, so the two lists stay aligned.
 * After each change the control compares the current set with the original to set the change icon,
 * then validates to set error or warning icons. Event handlers are detached while the list is
 * refilled in code, and new labels get a letter prefix one past the first character of the last
 * chain.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry;
using System.Collections.Generic;
using Agilent.MassSpectrometry.PeptideServer;
using AgControlUIMGR;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class UpdateChainsUIControl : BioBaseUIParamControl, IParamControl
    {
		private static System.Diagnostics.TraceSwitch ts = new TraceSwitch("UpdateChainsUIControl", "UpdateChainsUIControl debugging");
		/// <summary>
		/// Upper bound on list entries: the New button is disabled once the list view holds this
		/// many items.
		/// </summary>
		private const int m_maxChains = 10;

		/// <summary>
		/// Baseline for change detection and for Reset. Only the ParameterSets setter assigns it.
		/// </summary>
		private IPSetSequenceDefinition m_OriginalSeqDef;
		/// <summary>
		/// Receives every add, rename and delete. It is also the set that is validated.
		/// </summary>
		private IPSetSequenceDefinition m_CurrentSeqDef;

		/// <summary>
		/// Letter of the last chain label. GetNextPrefix increments it before use, so after "B:
		/// Light" the next new label starts "C: ".
		/// </summary>
		private char m_nextCharPrefix;
        /// <summary>
        /// First two characters of the label being edited, captured in BeforeLabelEdit so
        /// AfterLabelEdit can put them back if the user typed over them.
        /// </summary>
        private string strCurrentChainPrefix;

		//Validation
		private bool m_ShowErrorProviderIcons = true;
		/// <summary>
		/// Parallel to m_ListOfControls: the key at index i is reported on the control at index i.
		/// There is one pair here, Chains and the list view.
		/// </summary>
		private List<string>     m_ListOfKeys = new List<String>();
		private List<Control>    m_ListOfControls = new List<Control>();

        private System.ComponentModel.IContainer components ;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public UpdateChainsUIControl()
        {
            // Must run first, because the buttons and list view used below are created here.
            InitializeComponent();

			Bitmap deleteImageBitmap = Properties.Resources.DELETE;
			deleteImageBitmap.MakeTransparent();
			this.m_btnDelete.Text = string.Empty;
			this.m_btnDelete.Image = deleteImageBitmap;

			Bitmap modifyImageBitmap = Properties.Resources.Edit;
			modifyImageBitmap.MakeTransparent();
			this.m_btnModify.Text = string.Empty;
			this.m_btnModify.Image = modifyImageBitmap;

			// The single column spans the list's client width. The ClientSizeChanged handler keeps
			// it that way after resizing.
			this.m_colChains.Width = m_lstChains.ClientSize.Width; 

			AssociateControlsWithParameters();
			// Handlers are attached once here. Every later EnableEventHandlers call must follow a
			// DisableEventHandlers call, or each event gets a second subscription.
			EnableEventHandlers();

			//
			//	Setup m_PSets
			//
			m_PSets = new PSetReferences[1];
        }
        #endregion

        #region IParamControl

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }

        private bool SetChainsToDefault()
        {
            // Returns false when the current set or either of its lists is missing, so callers
            // skip reloading the UI.
            if ((m_CurrentSeqDef != null) && (m_CurrentSeqDef.Chains != null) && (m_CurrentSeqDef.ChainSequences != null))
            {
                // Both keys are defaulted together because the rest of the control indexes Chains
                // and ChainSequences in step.
                m_CurrentSeqDef[PSetSequenceDefinition.KeyChains].SetToDefault();
                m_CurrentSeqDef[PSetSequenceDefinition.KeyChainSequences].SetToDefault();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the chains to their default values and reloads the control.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (SetChainsToDefault())
            {
                //  Load controls
                PopulateUIControl(m_CurrentSeqDef);

                // Order matters: set the change icon first, clear old error icons, then validate
                // so any remaining error is shown again.
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }

            return;
        }

		string IParamControl.ErrorMessage
		{
			get { return m_ErrorInfo; }
		}

		bool IParamControl.IsCurrentSetValid()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return AreCurrentSetsValid();
		}

		private bool ResetChains()
		{
			// All six references must be non-null, otherwise nothing is restored and the caller
			// leaves the UI alone.
			if ((m_OriginalSeqDef != null) && (m_CurrentSeqDef != null) && (m_OriginalSeqDef.Chains != null) && (m_CurrentSeqDef.Chains != null) && (m_OriginalSeqDef.ChainSequences != null) && (m_CurrentSeqDef.ChainSequences != null))
			{
				ICoreList<string> origChains = m_OriginalSeqDef.Chains;
				m_CurrentSeqDef.Chains = origChains;

				ICoreList<string> origChainSeqs = m_OriginalSeqDef.ChainSequences;
				m_CurrentSeqDef.ChainSequences = origChainSeqs;

				// Beyond assigning the list properties, the parameter objects for both keys are
				// copied from the original.
				m_CurrentSeqDef[PSetSequenceDefinition.KeyChains].CopyFrom(m_OriginalSeqDef[PSetSequenceDefinition.KeyChains]);
                m_CurrentSeqDef[PSetSequenceDefinition.KeyChainSequences].CopyFrom(m_OriginalSeqDef[PSetSequenceDefinition.KeyChainSequences]);

				return true;
			}

			return false;
		}

		void IParamControl.Reset()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			if (ResetChains())
			{
				//	Load controls
				PopulateUIControl(m_CurrentSeqDef);

				CheckForChangesAndSetIcon();
				ResetErrorState();
				ValidateCurrentParameterSet();
			}

			return;
		}

		IParameterSet IParamControl.CurrentParameterSet
		{
			get
			{
				// This control exposes its sets only through ParameterSets. This getter returns
				// null and the setter ignores its value.
				return null;
			}
			set
			{
			}
		}

		IParameterSet IParamControl.OriginalParameterSet
		{
			get
			{
				return null;
			}
			set
			{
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
				// A null array leaves the stored sets and the UI untouched.
				if (value != null)
				{
					PSetSequenceDefinition	origParamSet = null;
					PSetSequenceDefinition	currParamSet = null;

					// Only the first entry whose original and current are both
					// PSetSequenceDefinition is used; later entries are ignored. If none matches,
					// the previously stored sets stay in place.
					foreach (PSetReferences pSetRef in value)
					{
						origParamSet = pSetRef.OriginalPSet as PSetSequenceDefinition;
						if (origParamSet != null)
						{
							currParamSet = pSetRef.CurrentPSet as PSetSequenceDefinition;
							if (currParamSet != null)
							{
								//	Save away our original and current param sets.
								m_OriginalSeqDef = origParamSet;
								m_CurrentSeqDef = currParamSet;

								// Mirrors the chosen pair into the single slot of the array
								// allocated in the constructor, which the getter returns.
								m_PSets[0].OriginalPSet = m_OriginalSeqDef;
								m_PSets[0].CurrentPSet = m_CurrentSeqDef;

								//	Load controls
								PopulateUIControl(m_CurrentSeqDef);

								CheckForChangesAndSetIcon();
								ValidateCurrentParameterSet();
								return; // leave. Found our sets
							}
						}
					}
				}
				return; // leave. Didn't find our sets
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

		public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

		/// <summary>
		/// The Tag carries the parameter key for the list view, and the key/control pair is
		/// registered for validation display.
		/// </summary>
		private void AssociateControlsWithParameters()
		{
			//
			// Associate our paramId with our UI selection control
			//
			m_lstChains.Tag = PSetSequenceDefinition.KeyChains;

			//
			// Add validation associations.
			//
			m_ListOfKeys.Add(PSetSequenceDefinition.KeyChains);
			m_ListOfControls.Add(m_lstChains);

			return;
		}

		private void EnableEventHandlers()
		{
			// Button events
			m_btnNew.Click			+= new System.EventHandler(this.m_btnNew_Click);
			m_btnModify.Click		+= new System.EventHandler(this.m_btnModify_Click);
			m_btnDelete.Click		+= new System.EventHandler(this.m_btnDelete_Click);

			// List view events
			m_lstChains.SelectedIndexChanged	+= new System.EventHandler(this.m_lstChains_SelectedIndexChanged);
			m_lstChains.ClientSizeChanged		+= new System.EventHandler(this.m_lstChains_ClientSizeChanged);
			m_lstChains.BeforeLabelEdit			+= new System.Windows.Forms.LabelEditEventHandler(this.m_lstChains_BeforeLabelEdit);
			m_lstChains.AfterLabelEdit			+= new System.Windows.Forms.LabelEditEventHandler(this.m_lstChains_AfterLabelEdit);

			return;
		}

		private void DisableEventHandlers()
		{
			// Button events
			m_btnNew.Click			-= new System.EventHandler(this.m_btnNew_Click);
			m_btnModify.Click		-= new System.EventHandler(this.m_btnModify_Click);
			m_btnDelete.Click		-= new System.EventHandler(this.m_btnDelete_Click);

			// List view events
			m_lstChains.SelectedIndexChanged	-= new System.EventHandler(this.m_lstChains_SelectedIndexChanged);
			m_lstChains.ClientSizeChanged		-= new System.EventHandler(this.m_lstChains_ClientSizeChanged);
			m_lstChains.BeforeLabelEdit			-= new System.Windows.Forms.LabelEditEventHandler(this.m_lstChains_BeforeLabelEdit);
			m_lstChains.AfterLabelEdit			-= new System.Windows.Forms.LabelEditEventHandler(this.m_lstChains_AfterLabelEdit);

			return;
		}

		/// <summary>
		/// Take our validated param set and go through an re-sync the UI
		/// </summary>
		private void PopulateUIControl(IPSetSequenceDefinition paramSet)
		{

			// Detached so that clearing and reselecting items in code does not run
			// SelectedIndexChanged and the button logic partway through.
			DisableEventHandlers();

			if (paramSet != null)
			{
				//	Load the list
				int numChains = paramSet.Chains.Count;
				ICoreList<String> chainsList = paramSet.Chains;
				m_lstChains.Items.Clear();
				for (int index = 0; index < chainsList.Count ; index++)
				{
					ListViewItem item = new ListViewItem(chainsList[index]);
					m_lstChains.Items.Add(item);
				}

				// Assumes at least one chain whose last label is non-empty. For example, chains
				// "A: Heavy" and "B: Light" give 'B'.
				m_nextCharPrefix = Convert.ToChar((chainsList[numChains - 1]).Substring(0,1));

				// Restores the inherited SelectedChain index when it is still in range, otherwise
				// selects the first item.
				if (SelectedChain < m_lstChains.Items.Count)
				{
					m_lstChains.Items[SelectedChain].Selected = true;
				}
				else
				{
					m_lstChains.Items[0].Selected = true;
				}
			}
			
			// Button states are recomputed even when paramSet is null.
			EnableDisableButtons();

			EnableEventHandlers();

			return;
		}

		private void ValidateCurrentParameterSet()
		{
			// Validate the changed parameter set.
			if (m_CurrentSeqDef.Validate())
			{
				// On a valid set, the registered key/control pairs are passed on to refresh error
				// and warning icons.
				UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, this.m_ErrorProvider, this.m_WarningProvider);
			}
			else
			{
				// On an invalid set, the helper writes the message into m_ErrorInfo by ref, which
				// the ErrorMessage property returns.
				UIControlUtilities.ProcessInvalidParameter(m_CurrentSeqDef, m_lstChains, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			}

			return;
		}

		private void ResetErrorState()
		{
			UIControlUtilities.ResetErrorState(new Control[] { m_lstChains }, m_ErrorProvider);
        }


		/// <summary>
		/// Determine whether the chains has been Changed and
		///    set the Change icon here.
		/// </summary>
		private void CheckForChangesAndSetIcon()
		{
			// The original chain count as text, for example "3" for three original chains, is
			// passed to the change-icon helper.
			string sDefaultVal = ((StringCollectionParameter)m_OriginalSeqDef[PSetSequenceDefinition.KeyChains]).Value.Count.ToString();

			UIControlUtilities.CheckForChangedParamAndSetIcon(	m_CurrentSeqDef, m_OriginalSeqDef, this.m_lstChains, 
																this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider,
																sDefaultVal, m_ToolTip);
		}

		private void ClearIcons(Control control)
		{
            UIControlUtilities.ClearIcons(control, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
		}

		private void m_btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Throws when nothing is selected. The catch below traces the message and leaves
				// everything unchanged.
				int	item = m_lstChains.SelectedItems[0].Index;

				if (item < m_lstChains.Items.Count)
				{
					// The same index is removed from the list view and from both current lists so
					// all three stay aligned.
					m_lstChains.Items.RemoveAt(item);

					ICoreList<String> cur = m_CurrentSeqDef.Chains;
					cur.RemoveAt(item);

					ICoreList<String> seq = m_CurrentSeqDef.ChainSequences;
					seq.RemoveAt(item);

					// If the list empties, a single "A: Chain A" with an empty sequence is seeded
					// and the prefix letter is reset to 'A'.
					if (m_lstChains.Items.Count == 0)
					{
						string sLabel = "A: Chain A";
						m_nextCharPrefix = Convert.ToChar(sLabel.Substring(0,1));
						m_lstChains.Items.Add(sLabel);

						cur = new CoreList<String>();
						cur.Add(sLabel);
						m_CurrentSeqDef.Chains = cur;

						seq = new CoreList<String>();
						seq.Add(string.Empty);
						m_CurrentSeqDef.ChainSequences = seq;
					}

					m_lstChains.Focus();
					// Selection moves back to the first item after any delete.
					m_lstChains.Items[0].EnsureVisible();
					m_lstChains.Items[0].Selected = true;
					CheckForChangesAndSetIcon();
					ValidateCurrentParameterSet();
				}
			}
			catch(Exception exe)
			{
				Trace.WriteLine(exe.Message);
			}
		}

		private void m_btnModify_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The list has MultiSelect off, so this is exactly the one selected item.
				if (m_lstChains.SelectedItems.Count == 1)
				{
					// Label editing is switched on only for this edit. AfterLabelEdit switches it
					// off again.
					m_lstChains.LabelEdit = true;
					m_lstChains.Items[m_lstChains.SelectedItems[0].Index].BeginEdit();
				}
			}
			catch(Exception exe)
			{
				Trace.WriteLine(exe.Message);
			}
		}

		private void m_btnNew_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Reading GetNextPrefix advances m_nextCharPrefix, so every New click uses up a
				// letter.
				string label = GetNextPrefix;

				// Only the list view gets the item here. The parameter set gains the chain in
				// AfterLabelEdit, when the edited index is past the end of Chains.
				m_lstChains.Items.Add(label);

				int listCount = m_lstChains.Items.Count;

				if (listCount == m_maxChains)
				{
					m_btnNew.Enabled = false;
				}

				m_lstChains.LabelEdit = true;

				//	Start edit
				m_lstChains.Items[listCount - 1].BeginEdit();
			}
			catch(Exception exe)
			{
				Trace.WriteLine(exe.Message);
			}
		}

		private void m_lstChains_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				EnableDisableButtons();
			}
			catch(Exception exe)
			{
				Trace.WriteLine(exe.Message);
			}
		}

		private void m_lstChains_ClientSizeChanged(object sender, System.EventArgs e)
		{
			//	Keep the width of our columns set to the width of the window!
			m_colChains.Width = m_lstChains.ClientSize.Width;
		}

		private void m_lstChains_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			try
			{
				string sString = "";

				// A null or empty label cancels the edit. The item's existing text is still
				// written back to the set below.
				if ((e.Label == null) || (e.Label == ""))
				{
					//	Cancel the edit...
					e.CancelEdit = true;
					sString = m_lstChains.Items[e.Item].Text;
				}
				else
				{
                    // When the first two typed characters differ from the saved prefix, the prefix
                    // is prepended. For example, editing "B: Light" to "Heavy" gives "B:Heavy",
                    // since the saved prefix is "B:".
                    string sPrefix = (e.Label.Length >= 2) ? (e.Label).Substring(0, 2) : e.Label;

                    sString = e.Label;
                    if (sPrefix != strCurrentChainPrefix)
                    {
                        sString = strCurrentChainPrefix + e.Label;
                    }
                    
					// The edit is cancelled so the ListView does not replace the text set just
					// above with the raw label.
					e.CancelEdit = true;
					m_lstChains.Items[e.Item].Text = sString;
				}

				ICoreList<String> cur = m_CurrentSeqDef.Chains;
				// An index inside Chains is a rename. An index past the end comes from New and is
				// appended, along with an empty sequence, so both lists keep the same length.
				if (e.Item < cur.Count)
				{
					cur[e.Item] = sString;
				}
				else
				{
					//	New item added
					cur.Add(sString);
					ICoreList<String> seq = m_CurrentSeqDef.ChainSequences;
					seq.Add(string.Empty);
				}

				m_lstChains.LabelEdit = false;
				CheckForChangesAndSetIcon();
				ValidateCurrentParameterSet();
			}
			catch(Exception exe)
			{
				Trace.WriteLine(exe.Message);
			}
		}

		private void m_lstChains_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
            try
            {
                // Labels shorter than two characters throw here. The catch then keeps the
                // previously saved prefix.
                strCurrentChainPrefix = m_lstChains.Items[e.Item].Text.Substring(0, 2);
            }
            catch (Exception exe)
            {
                Trace.WriteLine(exe.Message);
            }
		}

		/// <summary>
		/// When AllowUserToEdit is false, all three buttons are disabled. Otherwise Delete needs
		/// more than one item, Modify needs a selection, and New needs fewer than m_maxChains
		/// items.
		/// </summary>
		private void EnableDisableButtons()
		{
			if (AllowUserToEdit == false)
			{
				m_btnNew.Enabled = false;
				m_btnDelete.Enabled = false;
				m_btnModify.Enabled = false;
			}
			else
			{
				//	Delete button
				if (m_lstChains.Items.Count == 1)
				{
					m_btnDelete.Enabled = false;
				}
				else
				{
					m_btnDelete.Enabled = true;
				}

				//	Modify button
				if (m_lstChains.SelectedItems.Count == 0)
				{
					m_btnModify.Enabled = false;
				}
				else
				{
					m_btnModify.Enabled = true;
				}

				//	New button
				if (m_lstChains.Items.Count == m_maxChains)
				{
					m_btnNew.Enabled = false;
				}
				else
				{
					m_btnNew.Enabled = true;
				}
			}

			return;
		}

		/// <summary>
		/// Each read has a side effect: it increments the letter, then returns it followed by ": ".
		/// For example, 'C' becomes "D: ".
		/// </summary>
		private string GetNextPrefix
		{
			get
			{
				m_nextCharPrefix++;
				return (Convert.ToString(m_nextCharPrefix) + ": ");
			}
		}


		#region Windows Form Designer generated code

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-owned components only when called from Dispose(), not from a
            // finalizer, then lets the base class clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ListView m_lstChains;
		private System.Windows.Forms.Button m_btnModify;
		private System.Windows.Forms.Button m_btnDelete;
		private System.Windows.Forms.Button m_btnNew;
		private System.Windows.Forms.ColumnHeader m_colChains;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateChainsUIControl));
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_lstChains = new System.Windows.Forms.ListView();
			this.m_colChains = new System.Windows.Forms.ColumnHeader();
			this.m_btnModify = new System.Windows.Forms.Button();
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.m_btnNew = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_lstChains);
			this.groupBox1.Controls.Add(this.m_btnModify);
			this.groupBox1.Controls.Add(this.m_btnDelete);
			this.groupBox1.Controls.Add(this.m_btnNew);
			resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_lstChains
            // 
            this.m_lstChains.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_colChains});
            this.m_lstChains.FullRowSelect = true;
            this.m_lstChains.GridLines = true;
            this.m_lstChains.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_lstChains.HideSelection = false;
            this.m_WarningProvider.SetIconAlignment(this.m_lstChains, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lstChains.IconAlignment"))));
            this.m_ChangeProvider.SetIconAlignment(this.m_lstChains, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lstChains.IconAlignment1"))));
            this.m_ErrorProvider.SetIconAlignment(this.m_lstChains, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lstChains.IconAlignment2"))));
            this.m_lstChains.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_lstChains.Items")))});
            resources.ApplyResources(this.m_lstChains, "m_lstChains");
            this.m_lstChains.MultiSelect = false;
            this.m_lstChains.Name = "m_lstChains";
            this.m_lstChains.UseCompatibleStateImageBehavior = false;
            this.m_lstChains.View = System.Windows.Forms.View.Details;
            // 
            // m_colChains
            // 
            resources.ApplyResources(this.m_colChains, "m_colChains");
            // 
            // m_btnModify
            // 
            resources.ApplyResources(this.m_btnModify, "m_btnModify");
            this.m_btnModify.Name = "m_btnModify";
            this.m_btnModify.UseVisualStyleBackColor = true;
            // 
            // m_btnDelete
            // 
            resources.ApplyResources(this.m_btnDelete, "m_btnDelete");
            this.m_btnDelete.Name = "m_btnDelete";
            this.m_btnDelete.UseVisualStyleBackColor = true;
            // 
            // m_btnNew
            // 
            resources.ApplyResources(this.m_btnNew, "m_btnNew");
            this.m_btnNew.Name = "m_btnNew";
            this.m_btnNew.UseVisualStyleBackColor = true;
            // 
            // UpdateChainsUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "UpdateChainsUIControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

    }
}
