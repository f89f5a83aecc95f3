/*
 * Displays a sequence coverage map for one of several sequence-coverage data items, and shades
 * background ranges for compounds whose best combined ID hit names the sequence on screen.
 * DisplayDataItem receives data notifications and routes them. Sequence items go into m_DataItem1
 * and the combo box, and compound items go into m_CompoundList through StoreCompoundItem and
 * CompoundNode. PopulateUIControl is the one path that loads an item into the embedded
 * SequenceDefinitionUIControl: it sets seqDef and m_DataItem, which the highlight, property and
 * dialog methods then read. Combo selection, chain changes, deletions and Resume all lead back
 * into PopulateUIControl. The edit methods open a settings dialog on the current definition and
 * report an OK close as true.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using Agilent.BioReporter.Core.Application;
using Agilent.BioReporter.Core.Application.Types;
using Agilent.BioReporter.Core.ParameterHandling;
using Agilent.BioReporter.Core.ParameterHandling.Types;
using Agilent.BioReporter.Core.UI;
using Agilent.BioReporter.Algorithms.SpectralProcessing;
using Agilent.BioReporter.Algorithms.IntactAndSubunitMass.Types;
using Agilent.BioReporter.Algorithms.BioMatch.Types;
using Agilent.BioReporter.Algorithms.BioMatch.Types.Clustering;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.QualitativeAnalysis.BioConfirm;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Hosts the read-only coverage control above a combo box of sequence items. m_DataItem1,
	/// m_DataItem, m_CompoundList and m_myItemType are inherited from the base host control, so
	/// this class shares its item lists with it.
	/// </summary>
	public class SequenceViewer : BaseSequenceHostControl, IPrintSequence
	{
		/// <summary>
		/// Definition of the sequence now on screen, assigned only in PopulateUIControl. Until a
		/// sequence item is loaded it stays unset, which is why SequenceEmpty, CurrentSequence and
		/// the highlight code test it for null.
		/// </summary>
		private IPSetSequenceDefinition seqDef;
		/// <summary>
		/// Combo index the selection handler last acted on. The starting value of -1 guarantees
		/// that the first real selection differs from it and is processed.
		/// </summary>
		private int m_SelectedSeqDefIndex = -1;
		private ArrayList m_ArrSeqList = new ArrayList();
		/// <summary>
		/// True only while MassSubSequence has its dialog open. It makes ShowDialogControls pass a
		/// two-element parameter-set array instead of the bare definition, and store the dialog's
		/// subsequence results.
		/// </summary>
		private bool m_flagMassSubsequence = false;
		/// <summary>
		/// Results of the last subsequence dialog closed with OK. MassSubSequence reads index 1 as
		/// the subsequence search set and hands the whole array to the results table.
		/// </summary>
		private object[] m_arrMassSubsequence = new object[2];

        /// <summary>
        /// Help namespace taken from the constructor and passed unchanged to every settings dialog
        /// this viewer opens.
        /// </summary>
        private string m_helpnamespace= String.Empty;
        /// <summary>
        /// Tint that PopulateUIControl applies to reference-side differential annotations. Because
        /// the field is protected, derived viewers can read or replace it.
        /// </summary>
        protected System.Drawing.Color m_ColorReferenceMatch = Color.FromArgb(250, 219, 219);
        /// <summary>
        /// Tint that PopulateUIControl applies to sample-side differential annotations.
        /// </summary>
        protected System.Drawing.Color m_ColorSampleMatch = Color.FromArgb(206, 235, 253);
        protected System.Drawing.Color m_ColorBothMatch = Color.FromArgb(212, 208, 241);
        protected System.Drawing.Color m_ColorNoMatch = Color.Transparent;
              	
		/// <summary>
		/// Trace switch named "SequenceViewer". DisplayDataItem writes its start marker only when
		/// the switch level includes Info.
		/// </summary>
		private static System.Diagnostics.TraceSwitch ts =
			new System.Diagnostics.TraceSwitch("SequenceViewer", "Sequence viewer window");		

        private System.Windows.Forms.Label m_NoDataLabel;
        private System.Windows.Forms.GroupBox m_groupBox1;
        private System.Windows.Forms.ComboBox m_cmbSequenceList;
        private System.Windows.Forms.Label label6;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The embedded coverage control. It does the drawing, copying, highlighting and EMF export
        /// for this viewer.
        /// </summary>
        public SequenceDefinitionUIControl sequenceDefinitionUIControl1;
        private System.Windows.Forms.Panel panel1;

		/// <summary>
		/// Wires the coverage control's mouse, chain, reference/sample highlight and custom format
		/// events, plus the combo selection, to this viewer. It then sets the item types the viewer
		/// takes.
		/// </summary>
		public SequenceViewer(string helpnamespace)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            // The viewer is read-only, which overrides the designer's editable setting.
            sequenceDefinitionUIControl1.AllowUserToEdit = false;
			m_helpnamespace = helpnamespace;

			this.sequenceDefinitionUIControl1.MouseDown +=new MouseEventHandler(OnMouseDown);
			this.sequenceDefinitionUIControl1.ChainChanged +=new EventHandler(m_sequenceDefinitionUIControl1_ChainChanged);
			this.m_cmbSequenceList.SelectedIndexChanged +=new EventHandler(m_cmbSequenceList_SelectedIndexChanged);
            this.sequenceDefinitionUIControl1.ReferenceSampleHighlight += new EventHandler(sequenceDefinitionUIControl1_ReferenceSampleHighlight);
            this.sequenceDefinitionUIControl1.objSequenceBox.CustomSequenceFormat += new EventHandler(objSequenceBox_CustomSequenceFormat);

            // The base list is cleared first, so ProfileCorrelationResults and Compound are the
            // only two types left in it.
            this.m_myItemType.Clear();
			this.m_myItemType.Add(ItemType.ProfileCorrelationResults);
			this.m_myItemType.Add(ItemType.Compound);
			
		}

        /// <summary>
        /// Hook that receives the combo's selected index, or -1 when nothing is selected, whenever
        /// the coverage control raises a reference/sample highlight or a custom format request. The
        /// base version does nothing; derived viewers override it.
        /// </summary>
        protected virtual void OnCustomSequenceFormat(int selectedItem)
        {
        }

        /// <summary>
        /// The resource text replaces the label only when a definition exists; otherwise the
        /// designer text remains.
        /// </summary>
        private void InitializeNoDataLabel()
        {
            m_NoDataLabel.Visible = true;

            if (seqDef != null)
            {
                m_NoDataLabel.Text = BaseUtilities.GetResourceString("No_Seq_Coverage_Map", true);
            }

            // Scroll minimum goes back to the small no-data size; the peptide view uses 745 x 460.
            Size AutoScrollMinSize = new Size(450, 50);
            this.AutoScrollMinSize = AutoScrollMinSize;
        }

		/// <summary>
		/// Repopulates from the first highlighted sequence item, if any, then redraws the compound
		/// highlights before resuming layout.
		/// </summary>
		public override void Resume()
		{
            // Loading and redrawing the highlights happen only when the coverage control exists.
            // Layout is resumed below in every case.
            if (this.sequenceDefinitionUIControl1 != null)
            {
                foreach (IDataItem item in m_DataItem1)
                {
                    if (item.DisplayPreferences.Highlighted)
                    {
                        PopulateUIControl(item);

                        break;
                    }
                }
                ShowCompoundMatchHighlights();
            }

            // The child control's layout is resumed before the viewer's own. Passing true makes
            // both perform their pending layout at once.
            this.sequenceDefinitionUIControl1.ResumeLayout(true);
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Rebuilds the background highlights from every stored compound whose best combined ID hit
        /// names the current sequence definition. Start and end positions are also kept in pairs in
        /// the control's compound list.
        /// </summary>
        private void ShowCompoundMatchHighlights()
        {
            // Collects the individual compounds to check. A differential item adds two entries, so
            // the list can hold more compounds than m_CompoundList holds items.
            List<ICompound> list = new List<ICompound>();
            IMergedIDHitPlus mergedIDHitPlus;
            ICombinedIDResultsPlus results;
            IResultAttributes compoundAggregateResults;
            string locationSeqDefName = String.Empty;

            //Clear the previous compound list
            this.sequenceDefinitionUIControl1.m_CompoundList.Clear();

            string[] locationArray = null;
            int[] startArray = null, endArray = null;

            //store the list of compounds
            if (m_CompoundList != null)
            {
                list.Clear();
                for (int i = 0; i < m_CompoundList.Count; i++)
                {
                    // A differential compound contributes both its reference and its sample
                    // compound; either may be null and is skipped below.
                    if (m_CompoundList[i].ItemType == ItemType.DifferentialCompound)
                    {
                        list.Add((m_CompoundList[i].DataObj as IDifferentialCompound).ReferencedCompound);
                        list.Add((m_CompoundList[i].DataObj as IDifferentialCompound).SampleCompound);
                    }
                    else if (m_CompoundList[i].ItemType == ItemType.Compound)
                    {
                        list.Add(m_CompoundList[i].DataObj as ICompound);
                    }
                }
                //Clear previous highlights
                this.sequenceDefinitionUIControl1.objSequenceBox.ClearAllBackgroundHighlight();

                foreach(ICompound sampleCompound in list)
                {
                    if (sampleCompound != null)
                    {
                        // Only the combined ID result drives the shading. A compound without one
                        // contributes nothing, even if it has BioMatch results.
                        results = sampleCompound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;

                        if (results != null)
                        {
                            // Only the single best hit is examined, so lower-ranked hits never
                            // produce shading.
                            mergedIDHitPlus = results.GetBest();

                            if (mergedIDHitPlus != null)
                            {
                                compoundAggregateResults = mergedIDHitPlus as IResultAttributes;

                                if (compoundAggregateResults.HasValue(ResultAttribute.MatchedSequenceName))
                                {
                                    locationSeqDefName = compoundAggregateResults.Value(ResultAttribute.MatchedSequenceName).ToString();

                                    //found atleast one compound with the same sequence definition
                                    if (this.seqDef != null && this.seqDef.Name == locationSeqDefName && compoundAggregateResults.HasValue(ResultAttribute.BioMatchLocation))
                                    {
                                        // The location text is split into parallel arrays, so
                                        // entry i of locationArray, startArray and endArray
                                        // describe the same location. Example: if entry 0 has
                                        // start 12 and end 20 and its text begins the current
                                        // chain, HighlightBackground is called with 12 and 20, and
                                        // 12 then 20 are appended to the control's compound list.
                                        BioConfirmUtilities.GetSequenceLocationInfoNew(compoundAggregateResults.Value(ResultAttribute.BioMatchLocation).ToString(), out locationArray, out startArray, out endArray);

                                        for (int i = 0; i < locationArray.Length; i++)
                                        {
                                            if (locationArray[i] != String.Empty)
                                            {
                                                // A start or end of -1 marks a location with no
                                                // usable range, and it is skipped.
                                                if (startArray[i] != -1 && endArray[i] != -1)
                                                {
                                                    // Only the first location whose text is a prefix of
                                                    // the current chain is highlighted for each
                                                    // compound; the break stops further matches.
                                                    if (this.seqDef.Chains[CurrentChain].StartsWith(locationArray[i]))
                                                    {
                                                        this.sequenceDefinitionUIControl1.objSequenceBox.HighlightBackground(startArray[i], endArray[i], 0);
                                                        // The control's list grows by exactly two values per
                                                        // shaded compound, start then end. Entry 2k is
                                                        // therefore a start and entry 2k+1 its matching end.
                                                        this.sequenceDefinitionUIControl1.m_CompoundList.Add(startArray[i]);
                                                        this.sequenceDefinitionUIControl1.m_CompoundList.Add(endArray[i]);

                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

         /// <summary>
         /// Hides the coverage control and empties the sequence item list and the combo entries,
         /// then returns the scroll minimum to the no-data size of 450 x 50. seqDef, m_DataItem and
         /// m_CompoundList are not touched here.
         /// </summary>
         protected override void ClearDisplay()
		{
			this.sequenceDefinitionUIControl1.Visible = false;
			m_DataItem1.Clear();
			m_cmbSequenceList.Items.Clear();

            Size AutoScrollMinSize = new Size(450, 50);
            this.AutoScrollMinSize = AutoScrollMinSize;
        }

        /// <summary>
        /// The title is the description of the item last loaded or replaced. When m_DataItem is
        /// null the title is empty.
        /// </summary>
        public override string GetTitle()
		{
			if (m_DataItem != null)
			{
				return (m_DataItem.DisplayPreferences.Description);
			}
			else
			{
				return (String.Empty);
			}
		}

		/// <summary>
		/// Routes data notifications. Compound items feed the highlight list, and sequence-coverage
		/// items feed m_DataItem1 and the combo box.
		/// </summary>
		protected override void DisplayDataItem(IDataItem dataItem, DataAction dataAction)
		{
			System.Diagnostics.Trace.WriteLineIf(SequenceViewer.ts.TraceInfo, Tm.Start);

			if (dataItem != null)
			{
				switch (dataAction)
				{
					// For a new item the group tests run in order: plain compound, then
					// differential compound, and anything else is handled as a sequence-coverage
					// item.
					case DataAction.New:

                        if (dataItem.ItemGroup == ItemGroup.Compound)
                        {
                            // Plain compounds are only stored when exhibited, while differential
                            // compounds are always stored.
                            if(dataItem.DisplayPreferences.Exhibit)
                                StoreCompoundItem(dataItem);
                        }
                        else if (dataItem.ItemGroup == ItemGroup.DifferentialCompound && dataItem.ItemType == ItemType.DifferentialCompound)
                        {
                            StoreCompoundItem(dataItem);
                        }						
						else if (m_DataItem1.IndexOf(dataItem) != -1)
						{
							// A known item is replaced in place, so its combo position stays the
							// same; the view is not repopulated.
							int nIndex;
							nIndex = m_DataItem1.IndexOf(dataItem);
							m_DataItem1.RemoveAt(nIndex);
							m_DataItem1.Insert(nIndex, dataItem);
							m_DataItem = dataItem;
						}
						else
						{
							// A sequence item not yet held is appended and then loaded. Loading
							// rebuilds the combo and selects the new item's entry.
							m_DataItem1.Add(dataItem);
                            PopulateUIControl(dataItem);
						}
						break;

                    
					// Only plain compounds leave m_CompoundList in this branch. Any other group,
					// differential compounds included, takes the sequence path, which does nothing
					// when the item is not in m_DataItem1.
					case DataAction.Delete:

                        if (dataItem.ItemGroup == ItemGroup.Compound)
                        {
                            m_CompoundList.Remove(dataItem);
                        }
                        else
                        {
                            bool itemFound = false;
                            int deletedItemIndex;

                            if (m_DataItem1.Contains(dataItem))
                            {
                                deletedItemIndex = m_DataItem1.IndexOf(dataItem);
                                m_DataItem1.RemoveAt(deletedItemIndex);

                                // When the last sequence is removed the display is cleared;
                                // otherwise the first highlighted and exhibited item is shown, or
                                // else the last remaining item.
                                if (m_DataItem1.Count == 0)
                                {
                                    this.ClearDisplay();
                                }
                                else
                                {
                                    deletedItemIndex = 0;

                                    for (; deletedItemIndex < m_DataItem1.Count; deletedItemIndex++)
                                    {
                                        if (m_DataItem1[deletedItemIndex].DisplayPreferences.Highlighted && m_DataItem1[deletedItemIndex].DisplayPreferences.Exhibit)
                                        {
                                            PopulateUIControl(m_DataItem1[deletedItemIndex]);
                                            itemFound = true;
                                            break;
                                        }
                                    }

                                    if (!itemFound)
                                    {
                                        // Example: with three items left and none both highlighted
                                        // and exhibited, the item at index 2 is loaded.
                                        int index = m_DataItem1.Count - 1;
                                        PopulateUIControl(m_DataItem1[index]);
                                        itemFound = true;
                                    }
                                }
                            }
                        }
						break;

					// Modify and AddCluster share one handler. It updates the compound list for
					// compounds, or drops a sequence item that is no longer exhibited.
					case DataAction.Modify:
                    case DataAction.AddCluster:
                        ProcessActionItem(dataItem);

						break;
					case DataAction.ModifyHighlight:	
					case DataAction.ChangeAppliedToSelectState:
					case DataAction.Exhibit:

                        if(dataItem.ItemGroup == ItemGroup.Compound)
                        {
                            bool isListed = false;
                            // A highlighted, exhibited compound is removed from the list only if
                            // it has no BioMatch result list and is already stored.
                            if (dataItem.DisplayPreferences.Highlighted && dataItem.DisplayPreferences.Exhibit)
                            {

                                ICompound compound = dataItem.DataObj as ICompound;

                                if (compound != null)
                                {
                                    IBioMatchResultList bioMatchResultList = compound.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;

                                    if (bioMatchResultList == null)
                                    {
                                        for (int i = 0; i < m_CompoundList.Count; i++)
                                        {
                                            if (m_CompoundList[i].ItemID == dataItem.ItemID)
                                            {
                                                isListed = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (isListed)
                            {
                                m_CompoundList.Remove(dataItem);
                            }
                        }
                        else
                        {
                            // IndexOf returns -1 for an item this viewer does not hold, and the
                            // combo reports -1 when it has no selection. In either case the view
                            // is left as it is.
                            int selectedIndex = m_DataItem1.IndexOf(dataItem);
                            int ctrlSelectedIndex = m_cmbSequenceList.SelectedIndex;

                            // If the changed item is not the one selected in the combo box, the
                            // view is brought back to the combo's selection.
                            if (selectedIndex != -1 && ctrlSelectedIndex != -1)
                            {
                                if (m_DataItem1 == null)
                                {
                                    ClearDisplay();
                                }
                                else if (m_DataItem1[selectedIndex].ItemID != m_DataItem1[ctrlSelectedIndex].ItemID)
                                {
                                    this.PopulateUIControl(m_DataItem1[ctrlSelectedIndex]);
                                }
                            }
                        }
						break;



					// With nothing selected, a compound only updates the highlight list. The
					// sequence view falls back to the first highlighted and exhibited item.
					case DataAction.ModifyHighlightNothingSelected:

                        if (dataItem.ItemGroup == ItemGroup.Compound)
                        {
                            CompoundNode(dataItem);
                        }
                        else
                        {
                            bool shown = false;
						    for(int i = 0; i < m_DataItem1.Count; i++)
						    {
							    if (m_DataItem1[i].DisplayPreferences.Highlighted && m_DataItem1[i].DisplayPreferences.Exhibit)
							    {
								    PopulateUIControl(m_DataItem1[i]);  
								    shown = true;
								    break;
							    }
						    }
						    // Fallback: when nothing is highlighted, the first exhibited sequence
						    // is shown instead.
						    if (!shown)
						    {
							    for(int i = 0; i < m_DataItem1.Count; i++)
							    {
								    if (m_DataItem1[i].DisplayPreferences.Exhibit)
								    {
									    PopulateUIControl(m_DataItem1[i]);									
									    break;
								    }
							    }
						    }
                        }
						break;

					case DataAction.ModifyView:
                        if (m_DataItem1 == null)
                        {
                            ClearDisplay();
                        }
						break;

					default:

						if (m_DataItem1 == null)
						{
                            ClearDisplay();
						}
						break;
				}
			}
		}

        /// <summary>
        /// Adds the item once to m_CompoundList when any of its compounds has a BioMatch result
        /// list; the ItemID check prevents duplicates.
        /// </summary>
        protected void StoreCompoundItem(IDataItem dataItem)
        {
            List<ICompound> list = new List<ICompound>();

            // The data item itself is stored, not its inner compound. For a differential item both
            // halves are checked, but the ItemID test keeps the item to one entry. Example: if
            // both the reference and the sample compound have BioMatch results, the first pass
            // adds the item and the second finds its ItemID and skips it.
            if (dataItem.ItemType == ItemType.DifferentialCompound)
            {
                list.Add((dataItem.DataObj as DifferentialCompound).ReferencedCompound);
                list.Add((dataItem.DataObj as DifferentialCompound).SampleCompound);
            }
            else if (dataItem.ItemType == ItemType.Compound)
            {
                list.Add(dataItem.DataObj as ICompound);
            }

            foreach (ICompound item in list)
            {
                if (item != null)
                {
                    bool isListed = false;
                    IBioMatchResultList bioMatchResultList = item.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;

                    if (bioMatchResultList != null)
                    {
                        for (int i = 0; i < m_CompoundList.Count; i++)
                        {
                            if (dataItem.ItemID == m_CompoundList[i].ItemID)
                            {
                                isListed = true;
                                break;
                            }
                        }

                        if (!isListed)
                        {
                            m_CompoundList.Add(dataItem);                            
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Loads one sequence-coverage item. It sets m_DataItem and seqDef, shows the map or the
		/// no-data label by sequence type, hands the definition to the control, rebuilds the combo
		/// from m_DataItem1 and selects the item's entry. If DataObj is not
		/// ISequenceCoverageResults, only the tint step below applies. Compound highlights are not
		/// redrawn here; Resume and the chain handler do that afterwards.
		/// </summary>
		protected void PopulateUIControl(IDataItem dataItem)
		{
			ISequenceCoverageResults data = dataItem.DataObj as ISequenceCoverageResults;
			// The combo box handler is detached while the list is rebuilt and reselected, so
			// setting SelectedIndex below does not re-enter this method; it is reattached at the
			// end even when data is null.
			this.m_cmbSequenceList.SelectedIndexChanged -=new EventHandler(m_cmbSequenceList_SelectedIndexChanged);

			if (data != null)
			{
				m_DataItem = dataItem;
                seqDef = data.psSeqDef as IPSetSequenceDefinition;
                                             
                // Only peptide sequences get a coverage map; any other sequence type hides the
                // control and shows the no-data label instead.
                if (seqDef.ProteinSequenceType == SequenceType.Peptide)
				{
					this.m_NoDataLabel.Visible = false;
					this.m_NoDataLabel.Text = "";                    
					// 745 x 460 is the scroll minimum while a coverage map is shown. ClearDisplay
					// and the no-data label use 450 x 50.
					Size AutoScrollMinSize = new Size(745, 460);
					this.AutoScrollMinSize = AutoScrollMinSize;

					this.sequenceDefinitionUIControl1.Visible = true;
					this.sequenceDefinitionUIControl1.CoverageLabelVisibility = true;
                    
                    // Coverage is formatted with at most two decimals and no trailing zeros, e.g.
                    // 87.5 shows as "87.5" and 87.456 as "87.46".
                    string strmatch = String.Format("{0:0.##}", data.percentageCoverage);                    

                   this.sequenceDefinitionUIControl1.CoverageString = BaseUtilities.GetResourceString("Seq_Coverage", true) + strmatch + " %";
                                                            
                        if (seqDef != null)
                        {
                            // The control receives a single parameter-set pair: the live
                            // definition and a clone, so edits can be compared with the original.
                            PSetReferences[] psr = new PSetReferences[1];
                            psr[0].CurrentPSet = seqDef;
                            psr[0].OriginalPSet = seqDef.Clone() as IPSetSequenceDefinition;
                            //this is the clone of the result param settings.                      
                            m_CurrentParamSet = seqDef as IPSetSequenceList;
                            m_OriginalParamSet = (seqDef.Clone() as IPSetSequenceList);

                            this.sequenceDefinitionUIControl1.MatchResult = data;
                            ((IParamControl)this.sequenceDefinitionUIControl1).ParameterSets = psr;
                        }
				}
				else
				{
					this.sequenceDefinitionUIControl1.Visible = false;
                    InitializeNoDataLabel();
				}
				// The combo is cleared and refilled on every load, so its entries always match
				// m_DataItem1 one for one.
				m_cmbSequenceList.Items.Clear();
				if (m_DataItem1.Count > 0)
				{
					for (int i = 0; i < m_DataItem1.Count ; i++)
					{	
						// Entries are labelled "file-sequence" when a data file name is present,
						// otherwise just the sequence name.
						if ((m_DataItem1[i].DataObj as ISequenceCoverageResults).dataFileName != string.Empty)
						{
							// Example: data file "run1" with sequence "seqA" gives the entry
							// "run1-seqA".
							m_cmbSequenceList.Items.Add((m_DataItem1[i].DataObj as ISequenceCoverageResults).dataFileName + "-"+ (m_DataItem1[i].DataObj as ISequenceCoverageResults).psSeqDef.Name );
						}
						else
						{
							m_cmbSequenceList.Items.Add((m_DataItem1[i].DataObj as ISequenceCoverageResults).psSeqDef.Name);
						}
					}
					// Combo entries are added in the same order as m_DataItem1, so the item's list
					// index is also its combo index.
					int index = this.m_DataItem1.IndexOf(dataItem);
					// If dataItem is not in m_DataItem1, as can happen through
					// SetDataForSequenceImage, IndexOf gives -1. The combo then shows no
					// selection, and the stored index becomes -1 too.
					this.m_cmbSequenceList.SelectedIndex = index;
					this.m_SelectedSeqDefIndex = index;
				}
			}
			this.m_cmbSequenceList.SelectedIndexChanged +=new EventHandler(m_cmbSequenceList_SelectedIndexChanged);
            // Differential reference and sample annotations are tinted with their own match colors
            // after the coverage map is set up.
            if (dataItem.ItemGroup == ItemGroup.DiffRefSeqAnnotation)
            {
                this.sequenceDefinitionUIControl1.SetReferenceOrSampleColor(m_ColorReferenceMatch);
            }
            else if (dataItem.ItemGroup == ItemGroup.DiffSampleSeqAnnotation)
            {
                this.sequenceDefinitionUIControl1.SetReferenceOrSampleColor(m_ColorSampleMatch);
            }
			
		}
        #region Context Menu Section
		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)  
		{  
			if( e.Button == System.Windows.Forms.MouseButtons.Right )  
			{  
                // The right-click menu is tied to the current data item.
                UIDisplayContextMenuEventArgs args = new UIDisplayContextMenuEventArgs(ContextMenuLocation.SeqCoverageAddedToNavigator, m_DataItem, null);
				OnShowContextMenuEvent(args);  
			}  
		}

		#endregion

		private void m_cmbSequenceList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int m_SelectedSeqDefIndex = m_cmbSequenceList.SelectedIndex;

			// The local variable shadows the field; the field is only updated when the selection
			// really changes, so reselecting the same entry does not raise a highlight event
			// again.
			if (m_SelectedSeqDefIndex > -1 && m_SelectedSeqDefIndex != this.m_SelectedSeqDefIndex)
			{
                this.m_SelectedSeqDefIndex = m_SelectedSeqDefIndex;
                // The highlight change is broadcast before the view is repopulated with the newly
                // chosen sequence.
                UIUpdateHighlightEventArgs parameters = new UIUpdateHighlightEventArgs(m_DataItem1[m_SelectedSeqDefIndex].ItemID);
                OnChangeHighlightEvent(parameters);
				// Loading rebuilds the combo with this handler detached, so the rebuild does not
				// call this handler again.
				PopulateUIControl(m_DataItem1[m_SelectedSeqDefIndex]);
			}
		}

		private void m_sequenceDefinitionUIControl1_ChainChanged(object sender, System.EventArgs e)
		{
			// The chain setter repopulates the view, and the highlights are then redrawn for the
			// new chain.
			CurrentChain = this.sequenceDefinitionUIControl1.SelectedChain;
            this.ShowCompoundMatchHighlights();
		}
        
        /// <summary>
        /// The reference/sample highlight request and the custom format request both end in the
        /// same hook, with the current combo index.
        /// </summary>
        private void sequenceDefinitionUIControl1_ReferenceSampleHighlight(object sender, System.EventArgs e)
        {
            OnCustomSequenceFormat(m_cmbSequenceList.SelectedIndex);
        }

        private void objSequenceBox_CustomSequenceFormat(object sender, System.EventArgs e)
        {
            OnCustomSequenceFormat(m_cmbSequenceList.SelectedIndex);
        }
		
		public override void ChangeHighlight(IDataItem dataItem, bool initiatedHere)
		{
			object dataObj = dataItem.DataObj;
		}

        /// <summary>
        /// Setting a different chain repopulates from the current data item so the map shows the
        /// new chain.
        /// </summary>
        public override int CurrentChain
        {
            get
            {
                // The chain index is read from the coverage control itself, which the designer
                // starts at -1.
                return this.sequenceDefinitionUIControl1.SelectedChain;
            }
            set
            {
                // The base value is always updated, even when the control already shows this chain
                // and nothing is reloaded.
                base.CurrentChain = value;

                if (!this.sequenceDefinitionUIControl1.SelectedChain.Equals(value))
                {
                    this.sequenceDefinitionUIControl1.SelectedChain = value;
                    // Reloading the item also rebuilds the combo list and resets the coverage
                    // string for the new chain.
                    PopulateUIControl(this.DataItem);
                }
            }
        }

		/// <summary>
		/// Returns the loaded definition's usage key, or an empty string when no definition is
		/// loaded or reading the key throws.
		/// </summary>
		public override string CurrentSequence
		{
			get
			{
			
				try
				{
                    if (seqDef != null)
                    {
                        return seqDef.UsageKey;
                    }
				}
				catch(Exception)
				{
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns seqDef as a parameter set. The as-cast yields null instead of throwing when the
		/// type does not match.
		/// </summary>
		public override IParameterSet CurrentSequenceDefinition
		{
			get
			{
				try
				{
					return (seqDef as IParameterSet);
				}
				catch(Exception)
				{
				}
				return null;
			}

		}

        /// <summary>
        /// A missing definition counts as empty, as does one with no chain sequences.
        /// </summary>
        public override bool SequenceEmpty()
        {
            if (seqDef != null)
            {
                if (seqDef.ChainSequences.Count > 0)
                    return false;
                else
                    return true;
            }
            else
            {
                return true;
            }
        }
       

		#region ISequenceHostControl Members

		/// <summary>
		/// Only the Edit action opens the settings dialog; every other action returns false without
		/// showing anything. True means the dialog closed with OK, and any exception also gives
		/// false.
		/// </summary>
		public override bool Modifications(BioAnnotationAction action)
		{
			DialogResult dlgResult;
			try
			{
				if (action == BioAnnotationAction.Edit)
				{
					dlgResult = ShowDialogControls(false);
					if (dlgResult == DialogResult.OK)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			catch(Exception)
			{
				return false;
	
			}
		}

		/// <summary>
		/// The flag makes ShowDialogControls pass the subsequence-search set and collect the
		/// dialog's results. Index 1 of the returned array holds the search settings shown in the
		/// results table.
		/// </summary>
		public override bool MassSubSequence()
		{
			DialogResult dlgResult;
			try
			{
				// The flag is set only for the length of the dialog call and cleared right after,
				// whatever the dialog returns.
				m_flagMassSubsequence = true;
				dlgResult = ShowDialogControls(true);
				m_flagMassSubsequence = false;
				if (dlgResult == DialogResult.OK)
				{
					// These results come from m_arrMassSubsequence, which ShowDialogControls fills
					// only on OK. The table receives the whole array, and the control is laid out
					// again afterwards.
					this.sequenceDefinitionUIControl1.SubSequenceSearch = m_arrMassSubsequence[1] as IPSetSubSequenceSearch;
					this.sequenceDefinitionUIControl1.ShowResultsTable(m_arrMassSubsequence);
					this.sequenceDefinitionUIControl1.SetUILayout();					                
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception)
			{
				return false;
	
			}
		}

		/// <summary>
		/// Follows the same pattern as Modifications: the dialog opens only for Edit, and the
		/// result is true only on OK.
		/// </summary>
		public override bool Links(Agilent.MassSpectrometry.DataAnalysis.BioAnnotationAction action)
		{
			DialogResult dlgResult;
			try
			{
				if (action == BioAnnotationAction.Edit)
				{
					dlgResult = ShowDialogControls(false);
					if (dlgResult == DialogResult.OK)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			catch(Exception)
			{
				return false;
	
			}
		}

		/// <summary>
		/// Copies through the coverage control. Any exception is swallowed, so the caller gets no
		/// signal that the copy failed.
		/// </summary>
		public override void Copy()
		{
			try
			{
                this.sequenceDefinitionUIControl1.SequenceCopy();
			}
			catch(Exception)
			{
				return;
	
			}
		}

		/// <summary>
		/// Opens the dialog on every call, with no action check, and reports an OK close as true.
		/// </summary>
		public override bool SequenceDescription()
		{
			DialogResult dlgResult;
			try
			{
				dlgResult = ShowDialogControls(false);
				if (dlgResult == DialogResult.OK)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception)
			{
				return false;
	
			}
		}

		/// <summary>
		/// Same Edit-only dialog pattern as Modifications and Links.
		/// </summary>
		public override bool Digest(BioAnnotationAction action)
		{
			DialogResult dlgResult;
			try
			{
				if (action == BioAnnotationAction.Edit)
				{
					dlgResult = ShowDialogControls(false);
					if (dlgResult == DialogResult.OK)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			catch(Exception)
			{
				return false;
	
			}
		}

		/// <summary>
		/// Same Edit-only dialog pattern; any exception gives false.
		/// </summary>
		public override bool Chains(BioAnnotationAction action)
		{
			DialogResult dlgResult;
			try
			{
				if (action == BioAnnotationAction.Edit)
				{
					dlgResult = ShowDialogControls(false);
					if (dlgResult == DialogResult.OK)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			catch(Exception)
			{
				return false;
			}
		}

        /// <summary>
        /// Opens the dialog on every call, like SequenceDescription. True means the dialog closed
        /// with OK.
        /// </summary>
        public override bool MatchRules()
        {
            DialogResult dlgResult;
            try
            {
                dlgResult = ShowDialogControls(false);
                if (dlgResult == DialogResult.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

		#endregion
		

		/// <summary>
		/// Returns Ignore when no sequence is selected in the combo box or when anything throws, so
		/// callers treat that like a cancel.
		/// </summary>
		private DialogResult ShowDialogControls(bool showNewCancelBtn)
		{
		
			try
			{
				int iSeqScope = m_cmbSequenceList.SelectedIndex;
				if (iSeqScope >= 0)
				{
                    // The dialog edits the current item's settings, using the item's DataObj
                    // viewed as a settings editor item.
                    ISettingsEditorItem dataItem = m_DataItem.DataObj as ISettingsEditorItem;
                    
                    TabbedBioHostDialog dlgSettings;
                    // For a subsequence search, element 0 is the sequence definition and element 1
                    // is the subsequence search set taken from the item's first parameter-set
                    // pair.
                    ParameterSet[] arrParamSet = new ParameterSet[2];
					if (m_flagMassSubsequence == true)
					{
						arrParamSet[0] = seqDef as ParameterSet;
						arrParamSet[1] = (dataItem.PSets[0].CurrentPSet as PSetSubSequenceSearch);
                        // Both forms of the dialog receive the control's Position string and
                        // selected chain, plus whether the extra button should show.
                        dlgSettings = new TabbedBioHostDialog(dataItem, m_helpnamespace, false, this.sequenceDefinitionUIControl1.Position,
                            this.sequenceDefinitionUIControl1.SelectedChain, arrParamSet, showNewCancelBtn);
					}
					else
					{
                        dlgSettings = new TabbedBioHostDialog(dataItem, m_helpnamespace, false, this.sequenceDefinitionUIControl1.Position,
                            this.sequenceDefinitionUIControl1.SelectedChain, seqDef, showNewCancelBtn);
					}
					// ShowDialog blocks until the user closes the dialog.
					DialogResult result = dlgSettings.ShowDialog();

					if (result == DialogResult.OK)
					{
						if (m_flagMassSubsequence == true)
						{
							m_arrMassSubsequence = dlgSettings.massSubsequence;
							// The flag is also reset by the caller after the dialog closes,
							// whatever the result.
							m_flagMassSubsequence = false;
						}
					}

					// Every result is passed back, not only OK, and callers compare it with OK
					// themselves.
					return result;
				}
			}
			catch(Exception)
			{
			}
			return DialogResult.Ignore;
		}

        public virtual void SetSequenceBox()
        {
        }

        /// <summary>
        /// Delegates EMF export to the coverage control for one chain, at the given number of
        /// sequence lines per EMF, and returns the control's string array unchanged.
        /// </summary>
        public string[] GenerateEMF(string destinationFolder, int chainNum, int numOfSequenceLinePerEMF)
        {
            return this.sequenceDefinitionUIControl1.GenerateEMF(destinationFolder, chainNum, numOfSequenceLinePerEMF);            
        }

		/// <summary>
		/// Returns null on any failure, including an index out of range.
		/// </summary>
		private PSetSequenceDefinition GetSeqDefToPassToDlg(int index)
		{
			try
			{
				// The index is applied directly to the definitions held in m_CurrentParamSet,
				// which PopulateUIControl sets on each load.
				ICoreList<PSetSequenceDefinition> seqDefList = m_CurrentParamSet.GetSequenceDefinitions<PSetSequenceDefinition>();
				return seqDefList[index];
			}
			catch (Exception)
			{
			}
			return null;
		}



        /// <summary>
        /// Keeps m_CompoundList in step with the display state of a BioMatch compound: it is added
        /// when highlighted and exhibited, and removed otherwise.
        /// </summary>
        private void CompoundNode(IDataItem dataItem)
        {
            ICompound compound;
            bool index = false;

            compound = dataItem.DataObj as ICompound;

            if (compound != null)
            {
                // Compounds without a BioMatch result list are left alone, whatever their display
                // state.
                IBioMatchResultList bioMatchResultList = compound.ResultList.ResultOfType(typeof(IBioMatchResultList)) as IBioMatchResultList;

                if (bioMatchResultList != null)
                {
                    for (int i = 0; i < m_CompoundList.Count; i++)
                    {
                        if (dataItem.ItemID == m_CompoundList[i].ItemID)
                        {
                            index = true;
                            break;
                        }
                    }
                    // Example: an item not yet listed that becomes highlighted and exhibited is
                    // added once. An item already listed that loses either flag is removed.
                    if (dataItem.DisplayPreferences.Highlighted && dataItem.DisplayPreferences.Exhibit)
                    {
                        if (!index)
                        {
                            m_CompoundList.Add(dataItem);
                        }
                    }
                    else if (!dataItem.DisplayPreferences.Highlighted || !dataItem.DisplayPreferences.Exhibit)
                    {
                        if (index)
                        {
                            m_CompoundList.Remove(dataItem);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// A sequence item that is no longer exhibited is dropped, and another is chosen: first
		/// highlighted and exhibited, then any exhibited one. If none qualifies the view keeps its
		/// current content.
		/// </summary>
		private void ProcessActionItem(IDataItem dataItem)
		{
            if (dataItem.ItemGroup == ItemGroup.Compound)
            {
                CompoundNode(dataItem);
            }
            else
            {
                bool shown = false;

                // Items this viewer does not hold, and held items that are still exhibited, are
                // left as they are.
                if (m_DataItem1.Contains(dataItem))
                {
                    if (!dataItem.DisplayPreferences.Exhibit)
                    {
                        int nIndex = m_DataItem1.IndexOf(dataItem);
                        m_DataItem1.RemoveAt(nIndex);

                        if (m_DataItem1.Count == 0)
                        {
                            ClearDisplay();
                        }
                        else
                        {
                            nIndex = 0;

                            for (; nIndex < m_DataItem1.Count; nIndex++)
                            {
                                if (m_DataItem1[nIndex].DisplayPreferences.Highlighted && m_DataItem1[nIndex].DisplayPreferences.Exhibit)
                                {
                                    PopulateUIControl(m_DataItem1[nIndex]);
                                    shown = true;
                                    break;
                                }
                            }

                            if (!shown)
                            {
                                nIndex = 0;

                                for (; nIndex < m_DataItem1.Count; nIndex++)
                                {
                                    if (m_DataItem1[nIndex].DisplayPreferences.Exhibit)
                                    {
                                        PopulateUIControl(m_DataItem1[nIndex]);
                                        shown = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }				
                }
            }            
		}

        /// <summary>
        /// Returns the coverage control's answer to IsSequenceHighlighted, or false when there is
        /// no control.
        /// </summary>
        public override bool HasHighlightedData()
        {            
            if (this.sequenceDefinitionUIControl1 != null)
            {
                return this.sequenceDefinitionUIControl1.IsSequenceHighlighted();
            }

            return false;
        }

        /// <summary>
        /// Loads the given item the same way a selection does, but does not add it to m_DataItem1.
        /// A null item is ignored.
        /// </summary>
        public void SetDataForSequenceImage(IDataItem sequenceDataItem)
        {
            if (sequenceDataItem != null)
            {
                PopulateUIControl(sequenceDataItem);
            }
        }

        /// <summary>
        /// Matches by sequence definition name, so when two items share a name the first one wins;
        /// returns -1 when no item matches.
        /// </summary>
        public int GetPosOfDataITemForSeqDef(IPSetSequenceDefinition seqDef)
        {
            return m_DataItem1.FindIndex(i => (i.DataObj as ISequenceCoverageResults).psSeqDef.Name == seqDef.Name);
        }

        #region Component Designer generated code
				/// <summary>
				/// When called from code, disposes the component container, then lets the base
				/// release the rest of the control.
				/// </summary>
				protected override void Dispose( bool disposing )
				{
					if( disposing )
					{
						if (components != null) 
						{
							components.Dispose();
						}
					}
					base.Dispose( disposing );
            }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
			private void InitializeComponent()
			{
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceViewer));
                this.m_NoDataLabel = new System.Windows.Forms.Label();
                this.m_groupBox1 = new System.Windows.Forms.GroupBox();
                this.m_cmbSequenceList = new System.Windows.Forms.ComboBox();
                this.label6 = new System.Windows.Forms.Label();
                this.sequenceDefinitionUIControl1 = new SequenceDefinitionUIControl();
                this.panel1 = new System.Windows.Forms.Panel();
                this.m_groupBox1.SuspendLayout();
                this.panel1.SuspendLayout();
                this.SuspendLayout();
                // 
                // m_NoDataLabel
                // 
                resources.ApplyResources(this.m_NoDataLabel, "m_NoDataLabel");
                this.m_NoDataLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
                this.m_NoDataLabel.Name = "m_NoDataLabel";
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
                // sequenceDefinitionUIControl1
                // 
                this.sequenceDefinitionUIControl1.AllowUserToEdit = true;
                resources.ApplyResources(this.sequenceDefinitionUIControl1, "sequenceDefinitionUIControl1");
                this.sequenceDefinitionUIControl1.CoverageLabelVisibility = false;
                this.sequenceDefinitionUIControl1.CoverageString = "";
                this.sequenceDefinitionUIControl1.MatchResult = null;
                this.sequenceDefinitionUIControl1.Name = "sequenceDefinitionUIControl1";
                this.sequenceDefinitionUIControl1.Position = "";
                this.sequenceDefinitionUIControl1.SelectedChain = -1;
                this.sequenceDefinitionUIControl1.SequenceKey = "";
                this.sequenceDefinitionUIControl1.SubSequenceSearch = null;
                // 
                // panel1
                // 
                resources.ApplyResources(this.panel1, "panel1");
                this.panel1.Controls.Add(this.sequenceDefinitionUIControl1);
                this.panel1.Controls.Add(this.m_groupBox1);
                this.panel1.Controls.Add(this.m_NoDataLabel);
                this.panel1.Name = "panel1";
                // 
                // SequenceViewer
                // 
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.panel1);
                this.Name = "SequenceViewer";
                this.m_groupBox1.ResumeLayout(false);
                this.m_groupBox1.PerformLayout();
                this.panel1.ResumeLayout(false);
                this.panel1.PerformLayout();
                this.ResumeLayout(false);
                this.PerformLayout();
        }
        #endregion		
	}
}
