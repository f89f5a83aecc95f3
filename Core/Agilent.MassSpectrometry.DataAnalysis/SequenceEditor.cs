/*
 * Shows the sequence definitions held in a settings data item's sequence-list parameter set, with
 * a combo box to pick a definition and a SequenceDefinitionUIControl to edit the picked one.
 * DisplayDataItem feeds new data through RefreshUI, which finds the current and original sequence
 * lists and calls PopulateUIControl; that fills the combo and hands the selected definition,
 * paired with its original (or a placeholder), to InitializeSequenceDefinitionUIControl. The
 * selected index, the two parameter sets and the update-type flags are shared by these steps and
 * by the CurrentSequence and CurrentChain setters, which repopulate when the selection changes.
 * Annotation commands such as links, modifications, digest and mass sub-sequence all open a
 * TabbedBioHostDialog through ShowDialogControls and report true only when it returns OK.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Collections.Generic;
	using System.Diagnostics ;
    using System.Xml.Serialization;
	using System.Resources ;
	using Infragistics.Win.UltraWinTree;
	using Infragistics.Win.UltraWinListView;
	using Infragistics.Win.UltraWinListView.ListViewHelperControls;
	using Infragistics.Win;

	using Agilent.MassSpectrometry;
	using Agilent.MassSpectrometry.DataAnalysis;
	using Agilent.MassSpectrometry.DataAnalysis.HelpSystem;
    using Agilent.MassSpectrometry.DataAnalysis.LogonLogoffSecurity;

	/// <summary>
	/// Summary description for SequenceEditor.
	/// </summary>
	public class SequenceEditor : BaseSequenceHostControl
	{
		#region private_variables

		// Tracing support
		private static TraceSwitch ts = new TraceSwitch("SequenceEditor", "Sequence editor window");

		private System.Windows.Forms.Label m_NoDataLabel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox m_groupBox1;
		private System.Windows.Forms.ComboBox m_cmbSequenceList;
		private System.Windows.Forms.Label label6;
		private SequenceDefinitionUIControl m_sequenceDefinitionUIControl1;
        
		/// <summary>
		/// Placeholder definitions, each carrying only a Name and UsageKey, that serve as the
		/// original parameter set for definitions past the end of the original list; they are
		/// matched by usage key and pruned by FlushArrSeqList.
		/// </summary>
		private ArrayList m_ArrSeqList = new ArrayList();							// Used for faciliating Sequence Changed Message.
		
		/// <summary>
		/// Stays -1 until PopulateUIControl first picks a definition; it is later moved by combo
		/// changes, by the CurrentSequence setter, and clamped when definitions are removed.
		/// </summary>
		private int m_SelectedSeqDefIndex = -1;	// index of selected sequence defintion.
		private string m_helpnamespace = string.Empty;								// help name space.
		private int m_PrevSelectedSeqDef = int.MinValue;							// Previous selct sequence
		/// <summary>
		/// Set only for the duration of MassSubSequence so ShowDialogControls hands the
		/// sub-sequence search set to the dialog and copies its result back.
		/// </summary>
		private bool m_flagMassSubsequence = false;									// true if we are in mass subsequence screen
        /// <summary>
        /// Two slots filled from the dialog's massSubsequence result; slot 1 is read back as the
        /// IPSetSubSequenceSearch and the whole array is passed to the results table.
        /// </summary>
        private object[] m_arrMassSubsequence = new object[2];
        /// <summary>
        /// Backing delegate for HighlightEvent, updated only through the compare-exchange loops in
        /// its accessors.
        /// </summary>
        private HighlightMatchedSubSequencesEventHandler ep;
        /// <summary>
        /// Flags read by PopulateUIControl: one refills the combo items, the other recomputes the
        /// selected index and reloads the definition control; both can be set together.
        /// </summary>
        private SequenceEditorUpdateType m_SequenceEditorUpdateType;
        private System.ComponentModel.IContainer components;							// required designer variable

		#endregion // private_variables
		
		/// <summary>
		/// The help namespace is kept and later passed into every TabbedBioHostDialog this editor
		/// opens.
		/// </summary>
		public SequenceEditor(string helpnamespace)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_helpnamespace = helpnamespace;
			m_sequenceDefinitionUIControl1.AllowUserToEdit = true;

			// Replaces the base item-type list so this host is registered for sequence-list items
			// only.
			m_myItemType.Clear();
            m_myItemType.Add(ItemType.SequenceList);

			// Hooked once here; PopulateUIControl unhooks and rehooks them around its updates, so
			// the subscriptions stay single as long as the calls stay paired.
			EnableEventHandlers();
            

			// The control starts in its empty state and switches to the editor view only when
			// PopulateUIControl finds at least one definition.
			InitializeNoDataLabel();
		}

		#region private_methods

		// initialize the no data label
		private void InitializeNoDataLabel()
		{
			// Shown until data arrives; PopulateUIControl hides it and clears its text once
			// definitions exist.
			m_NoDataLabel.Visible = true;
			m_NoDataLabel.Text = BaseUtilities.GetResourceString("No_Seq_Defined", true);
            // Auto-scroll is off in the empty state and turned back on by PopulateUIControl when
            // the editor panel is shown.
            this.AutoScroll = false;
		}

		// hook up event handlers
		private void EnableEventHandlers()
		{
			// Every subscription here has a matching removal in DisableEventHandlers; a handler
			// added in one must also be removed in the other, or it will fire twice after each
			// repopulation.
			m_cmbSequenceList.SelectedIndexChanged += new System.EventHandler(m_cmbSequenceList_SelectedIndexChanged);
			m_groupBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			((Control)m_sequenceDefinitionUIControl1).MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			m_sequenceDefinitionUIControl1.ChainChanged += new System.EventHandler(m_sequenceDefinitionUIControl1_ChainChanged);
			((Parameter)m_sequenceDefinitionUIControl1.objSequenceBox.m_link).ValueChangedEvent += new ValueChangeEventHandler(m_link_ValueChangedEvent);
			m_sequenceDefinitionUIControl1.objSequenceBox.ModeChanged += new System.EventHandler(objSequenceBox_ModeChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
		}

		// keep define link mode in sync with the sequence box
		private void objSequenceBox_ModeChanged(object sender, System.EventArgs e)
		{
			// The sequence box owns the mode; this copy keeps DefineLinkMode and
			// ShowDialogControls in step with it.
			m_defineLinkMode = m_sequenceDefinitionUIControl1.objSequenceBox.m_defineLinkMode;
		}

		// unhook event handlers
		private void DisableEventHandlers()
		{
			// Each removal builds a new delegate, which still detaches the earlier one because
			// delegates compare equal on target and method.
			m_cmbSequenceList.SelectedIndexChanged -= new System.EventHandler(m_cmbSequenceList_SelectedIndexChanged);
			m_groupBox1.MouseDown -= new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			((Control)m_sequenceDefinitionUIControl1).MouseDown -= new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			m_sequenceDefinitionUIControl1.ChainChanged -= new System.EventHandler(m_sequenceDefinitionUIControl1_ChainChanged);
			((Parameter)m_sequenceDefinitionUIControl1.objSequenceBox.m_link).ValueChangedEvent -= new ValueChangeEventHandler(m_link_ValueChangedEvent);
			m_sequenceDefinitionUIControl1.objSequenceBox.ModeChanged -= new System.EventHandler(objSequenceBox_ModeChanged);
			this.MouseDown -= new System.Windows.Forms.MouseEventHandler(OnMouseDown);
		}

		// populate sequence defintions
		protected override void PopulateUIControl()
		{
			// Handlers are detached so that setting the combo's SelectedIndex below does not run
			// m_cmbSequenceList_SelectedIndexChanged, which would set CurrentSequence and raise
			// the selection-changed event while the control is being rebuilt.
			DisableEventHandlers();
			ICoreList<PSetSequenceDefinition> arrCurSeqDef = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
			ICoreList<PSetSequenceDefinition> arrOldSeqDef = m_OriginalParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();

			// With no definitions the editor is hidden and the no-data label is shown instead; the
			// combo items are left as they were.
			if (arrCurSeqDef.Count > 0)
			{
				// Show the UI Control
                this.AutoScroll = true;
				m_groupBox1.Visible = true;
				m_sequenceDefinitionUIControl1.Visible = true;
				m_NoDataLabel.Visible = false;
				m_NoDataLabel.Text = "";

                // Items are refilled only when this flag is set; CurrentSequence sets only the
                // other flag, so a plain selection change keeps the existing list.
                if ((m_SequenceEditorUpdateType & SequenceEditorUpdateType.RefreshSequenceDefinitionCombo) == SequenceEditorUpdateType.RefreshSequenceDefinitionCombo)
                {
                    m_cmbSequenceList.Items.Clear();
                    foreach (PSetSequenceDefinition psetSequenceDefinition in arrCurSeqDef)
                        m_cmbSequenceList.Items.Add(psetSequenceDefinition.Name);
                }
                if ((m_SequenceEditorUpdateType & SequenceEditorUpdateType.RefreshSelectedSequenceDefinition) == SequenceEditorUpdateType.RefreshSelectedSequenceDefinition)
                {
                    if (arrOldSeqDef.Count.Equals(arrCurSeqDef.Count) && arrOldSeqDef.Count == 0)
                        m_SelectedSeqDefIndex = -1;
                    // A first population, with no earlier selection, starts at the first
                    // definition.
                    if (m_SelectedSeqDefIndex == -1) // sequence editor was not initialized
                        m_SelectedSeqDefIndex = 0;
                    else
                    {
                        if (m_SelectedSeqDefIndex > m_cmbSequenceList.Items.Count)
                            m_SelectedSeqDefIndex = 0;
                        else
                        {
                            // Clamps the selection after a deletion: for example, with index 2
                            // selected and the list shrunk to 2 definitions, 2 <= 2 so the index
                            // drops to 1, the new last entry; index 0 is never decremented.
                            if ((m_SelectedSeqDefIndex != 0) && (arrCurSeqDef.Count <= m_SelectedSeqDefIndex))
                                m_SelectedSeqDefIndex--;
                        }
                    }
                    // Safe from re-entry because the selection-changed handler is detached at this
                    // point.
                    m_cmbSequenceList.SelectedIndex = m_SelectedSeqDefIndex;
                    InitializeSequenceDefinitionUIControl(m_SelectedSeqDefIndex);
                }
            }
            else
            {
                // Hide the UIControl
                m_groupBox1.Visible = false;
                m_sequenceDefinitionUIControl1.Visible = false;
                // Show the label
                InitializeNoDataLabel();
            }
            // Reattached at the end of both branches, so the handlers are active again whether or
            // not definitions were found.
            EnableEventHandlers();
        }

        // return true if the data item holds a sequence list
        private bool CheckForPSetSequenceList(IDataItem dataItem)
        {
            // Items whose data object is not a settings editor item are treated as holding no
            // sequence list.
            ISettingsEditorItem settingsItem = dataItem.DataObj as ISettingsEditorItem;
            if (settingsItem != null)
            {
                // Stops at the first parameter set whose current set is a sequence list.
                for (int i = 0; i < settingsItem.PSets.Length; i++)
                {
                    IPSetSequenceList seqList = settingsItem.PSets[i].CurrentPSet as IPSetSequenceList;
                    if (seqList != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataItem"></param>
        private void RefreshUI(IDataItem dataItem)
        {
            // The data item is stored even when it holds no settings; OnMouseDown and
            // ShowDialogControls read it later.
            m_DataItem = dataItem;
            m_SettingsItem = dataItem.DataObj as ISettingsEditorItem;
            if (m_SettingsItem != null)
            {
                m_PSets = m_SettingsItem.PSets;

                // Uses the first pair whose current and original sets are both sequence lists; if
                // only the current set qualifies, m_CurrentParamSet is still overwritten and the
                // search goes on.
                foreach (PSetReferences p in m_PSets)
                {
                    if (p.CurrentPSet is IPSetSequenceList)
                    {
                        m_CurrentParamSet = p.CurrentPSet as IPSetSequenceList;
                        if (p.OriginalPSet is IPSetSequenceList)
                        {
                            m_OriginalParamSet = p.OriginalPSet as IPSetSequenceList;
                            // The UI is populated once, for the first matching pair, and the loop
                            // then stops.
                            if (m_CurrentParamSet != null)
                                PopulateUIControl();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the definition at index into the edit control together with its original
        /// counterpart, so the control can tell edited values from original ones. The index must be
        /// valid in the current list.
        /// </summary>
        private void InitializeSequenceDefinitionUIControl(int index)
        {
            ICoreList<PSetSequenceDefinition> arrCurSeqDef = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
            ICoreList<PSetSequenceDefinition> arrOldSeqDef = m_OriginalParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();

                if (arrCurSeqDef.Count > 0)
                {
                    // When current and original lists have the same length there are no added
                    // definitions, so any placeholders left from earlier additions are dropped.
                    if (arrCurSeqDef.Count.Equals(arrOldSeqDef.Count))
                        m_ArrSeqList.Clear();
                    // A single current/original pair is built for the edit control; its
                    // CurrentPSet is always the definition at index.
                    PSetReferences[] objReferences = new PSetReferences[1];
                    objReferences[0].CurrentPSet = arrCurSeqDef[index];

                    //I take the Parameter Set corresponding the Current Sequence def and I 
                    //search for a Parameter Set with the same usage key in the original Parameter Set.

                    int CountArrOldSeqDef = arrOldSeqDef.Count;
                    int i;
                    PSetSequenceDefinition psetSeqDef = null;
                    bool _flagNewItem;
                    // An index at or past the original count means the definition has no original
                    // entry. Example: 2 original and 3 current definitions, index 2 gives 2 >= 2,
                    // so a placeholder with the same name and usage key is found or created and
                    // used as the original.
                    if (index >= CountArrOldSeqDef)
                    {	// If I'm here it could be:
                        // - an additional sequence defined by the user.
                        // - One of the sequences I put inside m_ArrSeqList
                        // ...in any case Im going to put it inside an array list
                        _flagNewItem = true;
                        // Reuses an existing placeholder with the same usage key so repeated
                        // selections of an added definition do not create duplicates.
                        for (i = 0; i < m_ArrSeqList.Count; i++)
                        {
                            psetSeqDef = m_ArrSeqList[i] as PSetSequenceDefinition;
                            if (psetSeqDef.UsageKey.Equals(arrCurSeqDef[index].UsageKey))
                            {
                                _flagNewItem = false;
                                break;
                            }

                        }
                        if (_flagNewItem)
                        {
                            psetSeqDef = new PSetSequenceDefinition();
                            psetSeqDef.Name = arrCurSeqDef[index].Name;
                            psetSeqDef.UsageKey = arrCurSeqDef[index].UsageKey;
                            m_ArrSeqList.Add(psetSeqDef);
                        }
                        // Pruning runs after a placeholder may have been added; FlushArrSeqList
                        // acts only in its single count case.
                        FlushArrSeqList();
                        objReferences[0].OriginalPSet = psetSeqDef;
                    }
                    else
                        objReferences[0].OriginalPSet = arrOldSeqDef[index];

                    // The pair is assigned only when the control already holds parameter sets and
                    // the chosen definition is not the sequence list itself.
                    if (((IParamControl)m_sequenceDefinitionUIControl1).ParameterSets!=null && ((IParamControl)m_sequenceDefinitionUIControl1).ParameterSets.Length > 0 && !((IParameter)objReferences[0].CurrentPSet).Equals((IParameter)m_CurrentParamSet))
                        ((IParamControl)m_sequenceDefinitionUIControl1).ParameterSets = objReferences;
                }
        }
        
        // Event handler for Sequence List combo box selection change.
        private void m_cmbSequenceList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Ignored until RefreshUI has found a sequence list.
            if (m_CurrentParamSet != null)
            {
                int selectedIndex = m_cmbSequenceList.SelectedIndex;
                ICoreList<PSetSequenceDefinition> seqDefs = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
                // Setting CurrentSequence while m_SelectedSeqDefIndex still holds the old index
                // makes the setter see a change, so it reloads the definition control; assigning
                // the index first would make the setter skip that reload.
                CurrentSequence =seqDefs[selectedIndex].UsageKey;

                m_SelectedSeqDefIndex = selectedIndex;

                // Listeners are told of the new selection by usage key, not by index.
                UISelectedSequenceDefintionChangedEventArgs args = new UISelectedSequenceDefintionChangedEventArgs(seqDefs[selectedIndex].UsageKey);
                OnChangeSelectedSequenceDefintionEvent(args);
            }
        }

        // Function to flush filler array list - m_ArrSeqList.
        private void FlushArrSeqList()
        {
            ICoreList<PSetSequenceDefinition> arrCurSeqDef = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
            // Pruning happens only when the placeholder count is exactly twice the number of
            // current definitions; for example, 3 definitions with 6 placeholders triggers it,
            // while 5 placeholders does nothing.
            if (arrCurSeqDef.Count * 2 == m_ArrSeqList.Count)
            {
                PSetSequenceDefinition psetSeqDef;
                // Walks backwards so removing an entry does not shift the entries still to be
                // checked.
                for (int i = m_ArrSeqList.Count - 1; i >= 0; i--)
                {
                    psetSeqDef = m_ArrSeqList[i] as PSetSequenceDefinition;
                    bool isStale = true;
                    // A placeholder is kept when any current definition shares its usage key and
                    // removed otherwise.
                    foreach (PSetSequenceDefinition p in arrCurSeqDef)
                    {
                        if (psetSeqDef.UsageKey.Equals(p.UsageKey))
                        {
                            isStale = false;
                            break;
                        }
                    }
                    if (isStale)
                        m_ArrSeqList.Remove(psetSeqDef);
                }
            }
        }

        private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Right-click on the panel, group box or definition control asks the host for the
            // sequence-panel context menu for the current data item, with no selected indices.
            if (System.Windows.Forms.MouseButtons.Right == e.Button)
            {
                // Show the context menu
                OnShowContextMenuEvent(new UIDisplayContextMenuEventArgs(ContextMenuLocation.SequencePanel, m_DataItem, (int[])null));
            }
        }

        private void m_sequenceDefinitionUIControl1_ChainChanged(object sender, System.EventArgs e)
        {
            // Routes through the CurrentChain setter, which repopulates only when the control's
            // chain differs from the new value.
            CurrentChain = m_sequenceDefinitionUIControl1.SelectedChain;
        }

        private void m_link_ValueChangedEvent(object sender, ValueChangeEventArgs args)
        {
            // Fires only while define-link mode is on and the link has an end position, that is,
            // once the user has marked both ends of a link.
            if (m_sequenceDefinitionUIControl1.objSequenceBox.m_link.EndPosition != String.Empty && DefineLinkMode)
            {
                int selectedIndex = m_cmbSequenceList.SelectedIndex;
                UIShowLinkDialogEventArgs e = new UIShowLinkDialogEventArgs(((IParameter)m_CurrentParamSet).UsageKey);
                OnShowLinkDialogEvent(e);
                // Cleared through the field, not the DefineLinkMode property, so the sequence
                // box's own mode is left unchanged here.
                m_defineLinkMode = false;
            }
        }

		// Check for data
		public override bool HasData()
		{
			// Data counts only when the base reports data and the current sequence list holds at
			// least one definition.
			if (base.HasData())
			{
				ICoreList<PSetSequenceDefinition> seqDefs = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
				if (seqDefs.Count > 0)
					return true;
				else
					return false;
			}
			else
			{
				return false;
			}
		}

		// Check for highlighted sequence
		public override bool HasHighlightedData()
		{
			// True only when the definition control exists and reports a highlighted sequence.
			if (m_sequenceDefinitionUIControl1 != null && 
				m_sequenceDefinitionUIControl1.IsSequenceHighlighted())
				return true;
			else
				return false;
		}
		
		// Resume layout after filter is applied
		public override void Resume()
		{
			// Each layout is resumed with a pending layout performed, combo and definition control
			// first, this control last.
			if (m_cmbSequenceList!=null)
				m_cmbSequenceList.ResumeLayout(true);

			if (m_sequenceDefinitionUIControl1!=null)
				m_sequenceDefinitionUIControl1.ResumeLayout(true);
			this.ResumeLayout(true);
		}

        protected override void ClearDisplay()
        {
            // Hides the editor only; the no-data label is not shown here.
            m_groupBox1.Visible = false;
            m_sequenceDefinitionUIControl1.Visible = false;
        }

        /// <summary>
        /// Displays the associated information for the passed in selected item.  
        /// </summary>
        /// <param name="dataItem">return the graphObj for the appropriate instantiation of the format specified.</param>
        protected override void DisplayDataItem(IDataItem dataItem, DataAction dataAction)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Null items and items without a sequence-list parameter set are ignored and leave the
            // display unchanged.
            if (dataItem != null)
            {
                bool _flagContainsPSetSequenceList =  CheckForPSetSequenceList(dataItem);
                if (_flagContainsPSetSequenceList)
                {
                    bool _flagRefreshUI = false;
                    // Only Init, SequenceAdd and UserAdded rebuild the view, each asking for both
                    // a combo refill and a reselection; every other action leaves the display as
                    // it is.
                    switch (dataAction)
                    {
                        case DataAction.Init:
                            m_SequenceEditorUpdateType = SequenceEditorUpdateType.RefreshSelectedSequenceDefinition | SequenceEditorUpdateType.RefreshSequenceDefinitionCombo;
                            _flagRefreshUI =  true;
                            break;
                        case DataAction.SequenceAdd:
                            _flagRefreshUI = true;
                            m_SequenceEditorUpdateType = SequenceEditorUpdateType.RefreshSelectedSequenceDefinition | SequenceEditorUpdateType.RefreshSequenceDefinitionCombo;
                            break;
                        case DataAction.UserAdded:
                            _flagRefreshUI = true;
                            m_SequenceEditorUpdateType = SequenceEditorUpdateType.RefreshSelectedSequenceDefinition | SequenceEditorUpdateType.RefreshSequenceDefinitionCombo;
                            break;
                        case DataAction.None:
                            break;
                        case DataAction.Select:
                            break;
                        case DataAction.Refresh:
                            break;
                        case DataAction.Opened:
                            break;
                        default:
                            break;
                    }
                    if (_flagRefreshUI)
                        RefreshUI(dataItem);
                }
            }
        }
        #endregion

        #region public_properties

        // Chain
        public override int CurrentChain
        {
            get
            {
                // The chain is read from the definition control, not from the value stored in the
                // base.
                return ((IBioParamControl)m_sequenceDefinitionUIControl1).SelectedChain;
            }
            set
            {
                // The base value is always updated; the control and the view change only when the
                // chain actually differs, and the repopulation reuses whatever update flags were
                // last stored.
                base.CurrentChain = value;
                // Updating the sequence defintion will update the chain.
                if (!((IBioParamControl)m_sequenceDefinitionUIControl1).SelectedChain.Equals(value))
                {
                    ((IBioParamControl)m_sequenceDefinitionUIControl1).SelectedChain = value;
                    PopulateUIControl();
                }
            }
        }

		// Current sequence key
		public override string CurrentSequence
		{
			get
			{
				// Returns the usage key at the stored index, or an empty string when the index is
				// past the end or reading the list throws, such as before any sequence list is
				// loaded.
				try
				{
					ICoreList<PSetSequenceDefinition> seqDef = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
					if (m_SelectedSeqDefIndex < seqDef.Count)
						return seqDef[m_SelectedSeqDefIndex].UsageKey;
				}
				catch(System.Exception e)
				{
					e.GetBaseException();
				}
				return String.Empty;
			}
			set
			{
                base.CurrentSequence = value;
				// An empty key is passed to the base only; no selection change or mode reset
				// happens.
				if (value != "")
				{
					ICoreList<PSetSequenceDefinition> seqDef = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
					int counter = 0;
					// The first definition with a matching usage key wins; an unknown key changes
					// no selection but still resets link mode below.
					foreach(PSetSequenceDefinition psetSeqDef in seqDef)
					{
						if (psetSeqDef.UsageKey.Equals(value))
						{
							// Work is done only when the matching definition is not already
							// selected, so reselecting the current key costs nothing.
							if (m_SelectedSeqDefIndex != counter)
							{
								m_SelectedSeqDefIndex = counter;
								m_sequenceDefinitionUIControl1.SequenceChanged();
								// Only the selected definition is refreshed; the combo items are
								// kept.
								m_SequenceEditorUpdateType =  SequenceEditorUpdateType.RefreshSelectedSequenceDefinition;
								PopulateUIControl();
                            }
							break;
						}
						counter++;
					}
					// Reinitialize DefineLink indicator.
					m_defineLinkMode = false;
					// The cursor is reset together with link mode so no link-drawing cursor is
					// left behind.
					this.Cursor = Cursors.Arrow;
				}
			}
		}

		// Current DefineLink Mode
		public override bool DefineLinkMode
		{
			set
			{
				base.DefineLinkMode = value;
				m_defineLinkMode = value;

				// The sequence box is switched to or from link-drawing mode to match the new
				// value.
				if (value)
				{
					m_sequenceDefinitionUIControl1.objSequenceBox.SetMode(true);
				}
				else
				{
					m_sequenceDefinitionUIControl1.objSequenceBox.SetMode(false);
					// Turning the mode off attaches the Escape handler to the sequence box; the
					// handler is attached again on each such assignment.
					m_sequenceDefinitionUIControl1.objSequenceBox.KeyDown += new KeyEventHandler(txtSeqWindow_KeyDown);
				}
            }
            get
            {
                return m_defineLinkMode;
            }
		}
		/// <summary>
		/// Escape clears only this control's flag; the sequence box's own mode is not touched here,
		/// unlike SequenceEditor_KeyDown.
		/// </summary>
		private void txtSeqWindow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Deactivate define link mode.
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
				m_defineLinkMode = false;
		}

		// return current sequence defintion
        public override IParameterSet CurrentSequenceDefinition 
        {
            get
            {
                try
                {
                    // Uses the combo's selected index rather than m_SelectedSeqDefIndex; returns
                    // null when there is no valid selection or the list cannot be read.
                    int seqDefIndex = m_cmbSequenceList.SelectedIndex;
                    ICoreList<PSetSequenceDefinition> arrSeqDef = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
                    return arrSeqDef[seqDefIndex];
                }
                catch(System.Exception e)
                {
                    e.GetBaseException();
                }
                return null;
            }
        }
        #endregion // public_properties

        #region public_methods

        // Validates user data.
		public override void FlushUserData()
		{
			// Base flushing runs first, then the definition control is made to validate its
			// pending input.
			base.FlushUserData();
			((IParamControl)m_sequenceDefinitionUIControl1).ForceValidation();
		}

		// return true if sequence is empty
		public override bool SequenceEmpty()
		{
			// A missing definition or one with no chains counts as empty.
			PSetSequenceDefinition psetSeqDef = GetSeqDefToPassToDlg(m_cmbSequenceList.SelectedIndex);
			if (psetSeqDef != null)
			{
				if (psetSeqDef.ChainSequences.Count > 0)
				{
					ICoreList<string> chainSeqs = psetSeqDef.ChainSequences;
					// Returns false at the first chain that has any text; an all-blank list of
					// chains is empty.
					foreach(string s in chainSeqs)
					{
						if (s.Length > 0)
							return false;
					}					
					return true;
				}
				else
					return true;
			}
			else
				return true;
		}

		// "Load from XML" and "Reset to original settings" is handled by parent dialog
        public override bool Modifications(BioAnnotationAction action)
        {
            try
            {
                // Loading from XML opens the dialog with its New and Cancel buttons; only an OK
                // result reports a change.
                if (action == BioAnnotationAction.LoadFromXML)
                {
                    DialogResult dlgResult = ShowDialogControls(true);
                    if (dlgResult == DialogResult.OK)
                        return true;
                }
                else if (action == BioAnnotationAction.Reset)
                {
                    // Reset clears the selected definition's modifications in place and still
                    // returns false; any exception, such as a missing selection, also ends in
                    // false.
                    int seqDefIndex = m_cmbSequenceList.SelectedIndex;
                    PSetSequenceDefinition psetSeqDef = GetSeqDefToPassToDlg(seqDefIndex);
                    ICoreList<PSetSequenceModification> seqMods = psetSeqDef.GetSequenceModifications<PSetSequenceModification>();
                    if (seqMods != null)
                        seqMods.Clear();
                }
            }
            catch (System.Exception e)
            {
                e.GetBaseException();
            }
            return false;
        }

		// "Load from XML" and "Reset to original settings" is handled by parent dialog.
		public override bool MassSubSequence()
		{
			try
			{
				// This flag makes ShowDialogControls pass the sub-sequence search set into the
				// dialog; it is cleared once the dialog returns, whatever the result.
				m_flagMassSubsequence = true;
				// Whatever the dialog result, the flag is cleared here, and ShowDialogControls
				// also clears it on OK.
				DialogResult dlgResult = ShowDialogControls(false);
				m_flagMassSubsequence = false;
				if (dlgResult == DialogResult.OK)
				{
					// Slot 1 of the returned array is the sub-sequence search; the full array
					// drives the results table and the layout is then rebuilt.
					m_sequenceDefinitionUIControl1.SubSequenceSearch = m_arrMassSubsequence[1] as IPSetSubSequenceSearch;
					m_sequenceDefinitionUIControl1.ShowResultsTable(m_arrMassSubsequence);
                    m_sequenceDefinitionUIControl1.SetUILayout();
					return true;
				}
				return false;
			}
			catch (System.Exception exception)
			{
				exception.GetBaseException();
				throw;
			}
		}

		// "Load from XML" and "Reset to original settings" is handled by parent dialog.
		public override bool Links(BioAnnotationAction action)
		{
			try
			{
				// Same pattern as Modifications: load opens the dialog with New and Cancel, reset
				// clears the selected definition's links and returns false.
				if (action == BioAnnotationAction.LoadFromXML)
				{
					DialogResult dlgResult = ShowDialogControls(true);
					if (dlgResult == DialogResult.OK)
						return true;
				}
				else if (action == BioAnnotationAction.Reset)
				{
					int seqDefIndex = m_cmbSequenceList.SelectedIndex;
					PSetSequenceDefinition psetSeqDef = GetSeqDefToPassToDlg(seqDefIndex);
					ICoreList<PSetSequenceLinks> seqLinks = psetSeqDef.GetSequenceLinks<PSetSequenceLinks>();
					if (seqLinks != null)
						seqLinks.Clear();
				}
			}
			catch(System.Exception e)
			{
				e.GetBaseException();
			}
			return false;
		}

		// Cut selection
		public override void Cut()
		{
			try
			{
				// Clipboard actions are delegated to the definition control; failures are
				// swallowed and leave the selection as it was.
				m_sequenceDefinitionUIControl1.SequenceCut();
			}
			catch(System.Exception exception)
			{
				exception.GetBaseException();
			}
		}

		// Copy selection
		public override void Copy()
		{
			try
			{
				m_sequenceDefinitionUIControl1.SequenceCopy();
			}
			catch(System.Exception exception)
			{
				exception.GetBaseException();
			}
		}

		// Paste selection
		public override void Paste()
		{
			try
			{
				m_sequenceDefinitionUIControl1.SequencePaste();
			}
			catch(System.Exception exception)
			{
				exception.GetBaseException();
			}
		}

		// PeptideServer is only to show the dialog.
		public override bool SequenceDescription()
		{
			try
			{
				// The dialog opens without New and Cancel; an exception or a missing selection,
				// which returns Ignore, both report false.
				DialogResult dlgResult = ShowDialogControls(false);
				if (dlgResult == DialogResult.OK)
					return true;
				else
					return false;
			}
			catch(System.Exception exception)
			{
				exception.GetBaseException();
				return false;
			}
		}

		// "Load from XML" and "Reset to original settings" is handled by parent dialog.
		public override bool Chains(BioAnnotationAction action)
		{
			try
			{
				// Only LoadFromXML opens the dialog; any other action reports false.
				if (action == BioAnnotationAction.LoadFromXML)
				{
					DialogResult dlgResult = ShowDialogControls(false);
					if (dlgResult == DialogResult.OK)
						return true;
				}
				return false;
			}
			catch(System.Exception e)
			{
				e.GetBaseException();
				return false;
			}
		}

        // PeptideServer is only to show the dialog.
        public override bool MatchRules()
        {
            try
            {
                DialogResult dlgResult = ShowDialogControls(false);
                if (dlgResult == DialogResult.OK)
                    return true;
                else
                    return false;
            }
            catch (System.Exception exception)
            {
                exception.GetBaseException();
                return false;
            }
        }

		// "Load from XML" and "Reset to original settings" is handled by parent dialog.
		public override bool Digest(BioAnnotationAction action)
		{
			try
			{
                // Only LoadFromXML opens the dialog, and the digest is rebuilt only after OK.
                if (action == BioAnnotationAction.LoadFromXML)
                {
                    DialogResult dlgResult = ShowDialogControls(false);
                    if (dlgResult == DialogResult.OK)
                    {
						int selectedSeqDef = m_cmbSequenceList.SelectedIndex;
                        ICoreList<PSetSequenceDefinition> seqDefs = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
                        PSetSequenceDefinition psetSeqDefinition = seqDefs[selectedSeqDef];
                        // The digest list of the combo-selected definition is recomputed from the
                        // definition itself, replacing the previous list.
                        psetSeqDefinition.DigestList = BioProteinDigestUtil.DigestCollection(psetSeqDefinition);
                        return true;
                    }
                }
				return false;
			}
			catch(System.Exception e)
			{
				e.GetBaseException();
				return false;
			}
		}
        #endregion	// public_methods

        #region private_methods_supporting_public_methods

        // Show Dialog
        private DialogResult ShowDialogControls(bool showNewCancelBtn)
		{
			try
			{
				int selectedSeqDef = m_cmbSequenceList.SelectedIndex;
				// With no selected definition no dialog opens and the method returns Ignore, as it
				// also does when an exception is caught.
				if (selectedSeqDef >= 0)
				{
					ISettingsEditorItem objEditorItem = m_DataItem.DataObj as ISettingsEditorItem;
					PSetSequenceDefinition psetSeqDef = GetSeqDefToPassToDlg(selectedSeqDef);
					
					// Set the sequence def to create dialog
					m_sequenceDefinitionUIControl1.SetSelectedPosition();

					TabbedBioHostDialog objHostDlg;
                    ParameterSet[] objCurSeqDefLink = new ParameterSet[2];
					// In link or mass sub-sequence mode the dialog gets a two-item array instead
					// of a single definition: slot 0 is the definition, slot 1 is either the
					// sequence box's link or the sub-sequence search taken from the item's first
					// parameter set.
					if (m_defineLinkMode || m_flagMassSubsequence)
					{
                        objCurSeqDefLink[0] = psetSeqDef;
						if (m_defineLinkMode)
                            objCurSeqDefLink[1] = m_sequenceDefinitionUIControl1.objSequenceBox.m_link;
						else
							objCurSeqDefLink[1] = objEditorItem.PSets[0].CurrentPSet as PSetSubSequenceSearch;

						// Both constructors receive the control's current position and selected
						// chain, set just above by SetSelectedPosition.
						objHostDlg = new TabbedBioHostDialog(objEditorItem, m_helpnamespace, true, m_sequenceDefinitionUIControl1.Position, m_sequenceDefinitionUIControl1.SelectedChain, objCurSeqDefLink, showNewCancelBtn);
					}
					else
					{
						objHostDlg = new TabbedBioHostDialog(objEditorItem, m_helpnamespace, true, m_sequenceDefinitionUIControl1.Position, m_sequenceDefinitionUIControl1.SelectedChain, psetSeqDef, showNewCancelBtn);
					}

					// Shown modally, so the steps below run only after the user closes the dialog.
					DialogResult dlgResult = objHostDlg.ShowDialog();
					
					// Extract Mass Sub Sequence out
					if (dlgResult == DialogResult.OK && m_flagMassSubsequence)
					{
						m_arrMassSubsequence = objHostDlg.massSubsequence;
						m_flagMassSubsequence = false;
					}

					// Resets define link
					if (m_defineLinkMode)
						DefineLinkMode = false;
					
					// Link mode is turned off through the property after any dialog result, which
					// also sets the sequence box back to normal mode.
					return dlgResult;
				}
			}
			catch(System.Exception exception)
			{
				exception.GetBaseException();
			}
			// Ignore marks "no dialog shown"; every caller treats it like any non-OK result.
			return DialogResult.Ignore;
		}

		// return psetsequencedefinition which we need to pass to dialog
		private PSetSequenceDefinition GetSeqDefToPassToDlg(int index)
		{
			try
			{
				// Returns null rather than throwing when the index is out of range or the list is
				// missing, so callers such as SequenceEmpty can test for null.
				ICoreList<PSetSequenceDefinition> seqDefs = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
				return seqDefs[index];
			}
			catch(System.Exception exception)
			{
				exception.GetBaseException();
			}
			return null;
		}

		// Deactivate define link mode on escape.
		private void SequenceEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape clears both this control's flag and the sequence box's flag.
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				m_defineLinkMode = false;
				m_sequenceDefinitionUIControl1.objSequenceBox.m_defineLinkMode = false;
			}
		}
		#endregion // private_methods_supporting_public_methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on explicit disposal, then the base releases
			// the rest.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceEditor));
            this.m_NoDataLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_sequenceDefinitionUIControl1 = new Agilent.MassSpectrometry.DataAnalysis.SequenceDefinitionUIControl();
            this.m_groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_cmbSequenceList = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.m_groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_NoDataLabel
            // 
            resources.ApplyResources(this.m_NoDataLabel, "m_NoDataLabel");
            this.m_NoDataLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_NoDataLabel.Name = "m_NoDataLabel";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_sequenceDefinitionUIControl1);
            this.panel1.Controls.Add(this.m_groupBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // m_sequenceDefinitionUIControl1
            // 
            this.m_sequenceDefinitionUIControl1.AllowUserToEdit = true;
            resources.ApplyResources(this.m_sequenceDefinitionUIControl1, "m_sequenceDefinitionUIControl1");
            this.m_sequenceDefinitionUIControl1.CoverageLabelVisibility = false;
            this.m_sequenceDefinitionUIControl1.CoverageString = "";
            this.m_sequenceDefinitionUIControl1.MatchResult = null;
            this.m_sequenceDefinitionUIControl1.Name = "m_sequenceDefinitionUIControl1";
            this.m_sequenceDefinitionUIControl1.Position = "";
            this.m_sequenceDefinitionUIControl1.SelectedChain = 0;
            this.m_sequenceDefinitionUIControl1.SequenceKey = "";
            this.m_sequenceDefinitionUIControl1.SubSequenceSearch = null;
            // 
            // m_groupBox1
            // 
            this.m_groupBox1.Controls.Add(this.m_cmbSequenceList);
            this.m_groupBox1.Controls.Add(this.label6);
            resources.ApplyResources(this.m_groupBox1, "m_groupBox1");
            this.m_groupBox1.Name = "m_groupBox1";
            this.m_groupBox1.TabStop = false;
            // 
            // m_cmbSequenceList
            // 
            this.m_cmbSequenceList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbSequenceList.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbSequenceList, "m_cmbSequenceList");
            this.m_cmbSequenceList.Name = "m_cmbSequenceList";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // SequenceEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_NoDataLabel);
            this.Controls.Add(this.panel1);
            this.Name = "SequenceEditor";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.m_groupBox1.ResumeLayout(false);
            this.m_groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// SequenceEditorEventHandler event handler
		/// </summary>
        public event HighlightMatchedSubSequencesEventHandler HighlightEvent
        {
            // The add and remove accessors update the backing delegate without a lock: each reads
            // the current value, builds the combined delegate and swaps it in only if no other
            // thread changed it meanwhile.
            add
            {
                HighlightMatchedSubSequencesEventHandler curEp;
                HighlightMatchedSubSequencesEventHandler stored;
                curEp = ep;
                do
                {
                    stored = curEp;
                    // CompareExchange returns the value it found; if that differs from the value
                    // read, another thread won the race and the loop retries with the newer
                    // delegate.
                    curEp = (HighlightMatchedSubSequencesEventHandler)System.Threading.Interlocked.CompareExchange(ref ep, stored + value, stored);
                }
                while (curEp != stored);
            }
            // Removal uses the same retry loop; removing a handler that was never added leaves the
            // delegate unchanged.
            remove
            {
                HighlightMatchedSubSequencesEventHandler curEp;
                HighlightMatchedSubSequencesEventHandler stored;
                curEp = ep;
                do
                {
                    stored = curEp;
                    curEp = (HighlightMatchedSubSequencesEventHandler)System.Threading.Interlocked.CompareExchange(ref ep, stored - value, stored);
                }
                while (curEp != stored);
            }
        }
	}
}
