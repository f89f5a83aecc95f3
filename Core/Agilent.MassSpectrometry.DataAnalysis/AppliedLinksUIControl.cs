using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	public class AppliedLinksUIControl: BioBaseUIParamControl, IParamControl
	{
		private GroupBox groupBox1;
		private Button m_btnDelete;
		private Label label1;
		private ListView m_lstViewLink;
		private ColumnHeader columnLinkName;
		private ColumnHeader columnStartPos;
		private ColumnHeader columnEndPos;
		private ColumnHeader columnDMass;

		// the trace switch
		static TraceSwitch ts = new TraceSwitch("AppliedLinksUIControl", "AppliedLinksUIControl debugging");

		private PSetSequenceDefinition m_OriginalSeqDef = null;
		private PSetSequenceDefinition m_CurrentSeqDef = null;

		// should the error provider icons be shown?
		bool m_ShowErrorProviderIcons = true;

		List<string> m_ListOfKeys = new List<string>();
		List<Control> m_ListOfControls = new List<Control>();
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public AppliedLinksUIControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			AssociateControlsWithParameters();
			EnableEventHandlers();
			// A single slot is created here and filled when ParameterSets is assigned.
			m_PSets = new PSetReferences[1];
		}
		#endregion

		#region IParamControl
		/// <summary>
		/// force the user interface control to validate the current data
		/// </summary>
		void IParamControl.ForceValidation()
		{
			DoForcedValidation();
		}
		/// <summary>
		/// method to determine if the current and original parameter sets that this control is managing are equal
		/// </summary>
		bool IParamControl.AreParameterSetsEqual()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return AreAllParameterSetsEqual();
		}

		/// <summary>
		/// this method sets the links to default.
		/// if it succeeds we need to repopulate the UI control, set the change icon and revalidate
		/// </summary>
		private bool SetLinksToDefault()
		{
			// Returns false without touching anything when there is no current definition or it
			// has no links, so Default leaves the UI as it is.
			if((m_CurrentSeqDef != null) && (m_CurrentSeqDef.GetSequenceLinks<PSetSequenceLinks>() != null))
			{
				m_CurrentSeqDef[PSetSequenceDefinition.KeyLinks].SetToDefault();
				return true;
			}
			return false;
		}
		/// <summary>
		/// set the control to it's default state
		/// </summary>
		void IParamControl.Default()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			if(SetLinksToDefault() == true)
			{
				PopulateUIControl(m_CurrentSeqDef);
				CheckForChangesAndSetIcon();
				// Old error icons are cleared before revalidating, so stale icons do not survive a
				// reset.
				ResetErrorState();
				ValidateCurrentParameterSet();
			}
		}
		/// <summary>
		/// Property to retrieve an error message for this set of parameters
		/// </summary>
		/// <returns>a string with an error message</returns>
		string IParamControl.ErrorMessage
		{
			get
			{
				return m_ErrorInfo;
			}
		}
		/// <summary>
		/// method to determine if the current parameter set is valid
		/// </summary>
		/// <returns>true if the current parameter set is valid else false</returns>
		bool IParamControl.IsCurrentSetValid()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return AreCurrentSetsValid();
		}
		/// <summary>
		/// this method resets the links to their original values.
		/// if it succeeds we need to repopulate the UI control, set the change icon and revalidate
		/// </summary>
		bool ResetLinks()
		{
			// Both definitions must have links. Otherwise nothing is copied, and Reset skips
			// refreshing the UI.
			if((m_OriginalSeqDef != null) && (m_CurrentSeqDef != null) &&
				(m_OriginalSeqDef.GetSequenceLinks<PSetSequenceLinks>() != null) &&
				(m_CurrentSeqDef.GetSequenceLinks<PSetSequenceLinks>() != null))
			{
				m_CurrentSeqDef[PSetSequenceDefinition.KeyLinks].CopyFrom(m_OriginalSeqDef[PSetSequenceDefinition.KeyLinks]);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Reset the contents of the UI Control
		/// </summary>
		void IParamControl.Reset()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			if(ResetLinks() == true)
			{
				PopulateUIControl(m_CurrentSeqDef);
				CheckForChangesAndSetIcon();
				ResetErrorState();
				ValidateCurrentParameterSet();
			}
		}
		/// <summary>
		/// get the current parameter set that these controls are associated with
		/// </summary>
		IParameterSet IParamControl.CurrentParameterSet
		{
			get
			{
				// Parameter sets are supplied only through ParameterSets, so this accessor always
				// throws.
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <summary>
		/// get/set the original parameter set that these controls are associated with
		/// </summary>
		IParameterSet IParamControl.OriginalParameterSet
		{
			get
			{
				// Parameter sets are supplied only through ParameterSets, so this accessor always
				// throws.
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <summary>
		/// Properties to Set and Retrieve References to ParameterSets
		/// </summary>
		PSetReferences[] IParamControl.ParameterSets
		{
			get
			{
				return m_PSets;
			}
			set
			{
				if(value != null)
				{
					PSetSequenceDefinition originalObj = null;
					PSetSequenceDefinition currentObj = null;

					// Only the first entry whose original and current sets are both sequence
					// definitions is used, and the return skips any later entries.
					foreach(PSetReferences pset in value)
					{
						originalObj = pset.OriginalPSet as PSetSequenceDefinition;
						if(originalObj != null)
						{
							currentObj = pset.CurrentPSet as PSetSequenceDefinition;
							if(currentObj != null)
							{
								m_OriginalSeqDef = originalObj;
								m_CurrentSeqDef = currentObj;
								// This writes into the single slot created by the constructor, so
								// ParameterSets returns this same pair.
								m_PSets[0].OriginalPSet = (IParameterSet)m_OriginalSeqDef;
								m_PSets[0].CurrentPSet = (IParameterSet)m_CurrentSeqDef;

								PopulateUIControl(m_CurrentSeqDef);
								CheckForChangesAndSetIcon();
								ValidateCurrentParameterSet();

								// The handler refills the list, the change icon and the error
								// state whenever the current definition raises a value change.
								m_CurrentSeqDef.ValueChangedEvent += new ValueChangeEventHandler(m_CurrentSeqDef_ValueChangedEvent);	
								return;
							}
						}
					}
				}
			}
		}

		private void m_CurrentSeqDef_ValueChangedEvent(object sender,  ValueChangeEventArgs args)
		{
			PopulateUIControl(m_CurrentSeqDef);
			CheckForChangesAndSetIcon();
			ValidateCurrentParameterSet();
		}
		/// <summary>
		/// Property to Set/Retrieve a flag to Show/Hide the error provider icons
		/// on the UI Control objects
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
		/// used to notify listeners that some portion of this control's data changed
		/// </summary>
		public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

		#endregion

		#region event handlers
		/// <summary>
		/// m_ListOfKeys and m_ListOfControls are paired by index, so the key and the control must
		/// be added together.
		/// </summary>
		private void AssociateControlsWithParameters()
		{
			m_lstViewLink.Tag = PSetSequenceDefinition.KeyLinks;
			m_ListOfKeys.Add(PSetSequenceDefinition.KeyLinks);
			m_ListOfControls.Add(m_lstViewLink);
		}
		private void EnableEventHandlers()
		{
			m_btnDelete.Click += new EventHandler(m_btnDelete_Click);
		}
		private void DisableEventHandlers()
		{
			m_btnDelete.Click -= new EventHandler(m_btnDelete_Click);
		}
		private void PopulateUIControl(PSetSequenceDefinition paramSet)
		{
			// Detaching and then reattaching the click handler keeps exactly one subscription,
			// however often the list is refilled.
			DisableEventHandlers();

			m_btnDelete.Enabled = this.AllowUserToEdit;

			// A null set leaves the existing rows unchanged, but the delete button's enabled state
			// is still updated.
			if(paramSet != null)
			{
				ICoreList<PSetSequenceLinks> SeqLinks = paramSet.GetSequenceLinks<PSetSequenceLinks>();
				m_lstViewLink.Items.Clear();
				for(int i = 0; i < SeqLinks.Count; i++)
				{
					PSetSequenceLinks link = SeqLinks[i];

					ListViewItem Item = new ListViewItem(link.LinkName);
					Item.Tag = i;
					Item.SubItems.Add(link.StartPosition);
					Item.SubItems.Add(link.EndPosition);

					IChemDataDictionary ChemDataDictionary = ChemDataDictionaryStore.Dictionary;

					double dMass = ChemDataDictionary.GetLink(link.LinkName).LinkDeltaMass;
					// The mass shift is shown to four decimal places, so 15.994915 is displayed as
					// 15.9949.
					Item.SubItems.Add(Convert.ToString(Math.Round(dMass, 4)));
                   	
					// Links from the chemical data dictionary get the preset colour, and all other
					// links get the custom colour.
					if(ChemDataDictionary.GetLink(link.LinkName).LinkType == E_ITEMTYPE.BIOLINKFROMCDD)
						Item.ForeColor = LinksDDUIControl.PresetLinkColor;
					else
						Item.ForeColor = LinksDDUIControl.CustomLinkColor;
					m_lstViewLink.Items.Add(Item);
				}
			}
			EnableEventHandlers();
		}
		/// <summary>
		/// The caller must set m_CurrentSeqDef first. An invalid set writes m_ErrorInfo by
		/// reference, and ErrorMessage returns that text.
		/// </summary>
		private void ValidateCurrentParameterSet()
		{
			if(m_CurrentSeqDef.Validate() == true)
			{
				UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys,m_ListOfControls,m_ErrorProvider,m_WarningProvider);
			}
			else
			{
				UIControlUtilities.ProcessInvalidParameter((IParameterSet)m_CurrentSeqDef, m_lstViewLink, m_ErrorProvider,
					m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
			}
		}
		/// <summary>
		/// reset icons in error provider
		/// </summary>
		private void ResetErrorState()
		{
			UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(),m_ErrorProvider);
		}
		private void CheckForChangesAndSetIcon()
		{
			ICoreList<PSetSequenceLinks> origLinks = m_OriginalSeqDef.GetSequenceLinks<PSetSequenceLinks>();
			ICoreList<PSetSequenceLinks> curLinks = m_CurrentSeqDef.GetSequenceLinks<PSetSequenceLinks>();

			// Only the number of links is compared, so a set with the same count but different
			// links shows no change icon.
			if(origLinks.Count.Equals(curLinks.Count) == false)
			{
				UIControlUtilities.ClearIcons(m_lstViewLink,m_ErrorProvider,m_ChangeProvider,m_WarningProvider,m_ToolTip);
				StringBuilder sb = new StringBuilder();
				// The change tooltip reports the original link count.
				sb.AppendFormat(Properties.Resources.Change_Count,origLinks.Count);
				m_ChangeProvider.SetError(m_lstViewLink,sb.ToString());				
				UIControlUtilities.SetToolTip(m_ToolTip,m_lstViewLink,sb.ToString());
			}
			else
			{
				m_ChangeProvider.SetError(m_lstViewLink,"");
				UIControlUtilities.SetToolTip(m_ToolTip,m_lstViewLink,"");
			}
		}
		private void ClearIcons(Control control)
		{
			UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
		}
		
		/// <summary>
		/// Deletes the links selected in the ListView.
		/// </summary>
		private void m_btnDelete_Click(object sender, EventArgs e)
		{
			int selectedItems = m_lstViewLink.SelectedItems.Count;
			// With nothing selected, the user is asked to select an item and no link is removed.
			if (selectedItems > 0)
			{
				ICoreList<PSetSequenceLinks> seqLinks = m_CurrentSeqDef.GetSequenceLinks<PSetSequenceLinks>();

				// Copy the indices before removing anything, because removals change what the
				// ListView reports as selected.
				List<int> selectedIndices = new List<int>(selectedItems);
				for(int i = 0; i < selectedItems; i++)
				{
					selectedIndices.Add((int)m_lstViewLink.SelectedItems[i].Tag);
				}
				selectedIndices.Sort();
					
				// Removes items from high index to low to avoid the problem with index shifting
				for(int j = (selectedItems-1); j >= 0 ; j--)
				    seqLinks.RemoveAt(selectedIndices[j]);

				m_lstViewLink.SelectedItems.Clear();
                m_CurrentSeqDef.ClearDigestList();
				// The list is not refilled here, so these steps only refresh the change icon and
				// the error state for the edited sequence definition.
				CheckForChangesAndSetIcon();
				ValidateCurrentParameterSet();
			}
			else
			{
				MessageBox.Show(BaseUtilities.GetResourceString("Select_Item_To_Delete", true));
			}
		}

		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>	
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppliedLinksUIControl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.m_lstViewLink = new System.Windows.Forms.ListView();
			this.columnLinkName = new System.Windows.Forms.ColumnHeader();
			this.columnStartPos = new System.Windows.Forms.ColumnHeader();
			this.columnEndPos = new System.Windows.Forms.ColumnHeader();
			this.columnDMass = new System.Windows.Forms.ColumnHeader();
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_btnDelete);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.m_lstViewLink);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// m_btnDelete
			// 
			resources.ApplyResources(this.m_btnDelete, "m_btnDelete");
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_lstViewLink
			// 
			this.m_lstViewLink.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnLinkName,
            this.columnStartPos,
            this.columnEndPos,
            this.columnDMass});
			this.m_lstViewLink.FullRowSelect = true;
			this.m_lstViewLink.GridLines = true;
			this.m_lstViewLink.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_WarningProvider.SetIconAlignment(this.m_lstViewLink, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lstViewLink.IconAlignment"))));
			this.m_ChangeProvider.SetIconAlignment(this.m_lstViewLink, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lstViewLink.IconAlignment1"))));
			this.m_ErrorProvider.SetIconAlignment(this.m_lstViewLink, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lstViewLink.IconAlignment2"))));
			resources.ApplyResources(this.m_lstViewLink, "m_lstViewLink");
			this.m_lstViewLink.Name = "m_lstViewLink";
			this.m_lstViewLink.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.m_lstViewLink.UseCompatibleStateImageBehavior = false;
			this.m_lstViewLink.View = System.Windows.Forms.View.Details;
			// 
			// columnLinkName
			// 
			resources.ApplyResources(this.columnLinkName, "columnLinkName");
			// 
			// columnStartPos
			// 
			resources.ApplyResources(this.columnStartPos, "columnStartPos");
			// 
			// columnEndPos
			// 
			resources.ApplyResources(this.columnEndPos, "columnEndPos");
			// 
			// columnDMass
			// 
			resources.ApplyResources(this.columnDMass, "columnDMass");
			// 
			// AppliedLinksUIControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "AppliedLinksUIControl";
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
