using System;
using System.Globalization;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class DigestTable : BoundTable, IUISequenceTableDisplay
    {
        /// <summary>
        /// This holds the definition whose peptides are in the grid. It is null whenever the grid
        /// is unbound, and it feeds both the title and CurrentSequence.
        /// </summary>
        private IPSetSequenceDefinition m_currentSequenceDefinition = null;
        TraceSwitch   ts = new TraceSwitch("MSDigestTable", "Debugging");

        public DigestTable() : base()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Use this feature extra careful. All columns in that particular array WILL NEVER be shown no matter what the user does! 
                m_PermenentlyHiddenColumnNames.Add(BaseUtilities.GetEnumString(QualTableStrings.ID, false));

                // For this table set the non-changeable primary sort column
                this.m_PrimarySortColumn.columnName = BaseUtilities.GetEnumString(QualTableStrings.ID, false);
                this.m_PrimarySortColumn.ascending = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                // Errors are traced and then rethrown unchanged, so callers still see the original
                // exception.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #region Methods Overidden From BoundTable

        protected override void LoadNewDataInTable(IDataItem dataItem, DataAction dataAction)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Note base also may load new layout and hence search for PSetSeqDefList
                base.LoadNewDataInTable(dataItem, dataAction);


                // Save off the current layout in case a new layout is loaded from an editor
                if (this.VHasData())
                {
                    // The stream is kept as m_LastLayout, so the column layout saved here is the
                    // one reapplied in LoadPSetSeqDefIntoGrid, even after the sequence changes.
                    MemoryStream ms = new MemoryStream();
                    this.m_TableGrid.DisplayLayout.SaveAsXml(ms, PropertyCategories.All);
                    m_LastLayout = ms;
                }

                ISettingsEditorItem settingsEditorItem = dataItem.DataObj as ISettingsEditorItem;

                IPSetSequenceList psetSeqList = ExtractPSetSeqList(settingsEditorItem);

                switch (dataAction)
                {
                    // These do not change any editors, the open or transfer of document,
                    //  1. DataAction.Open
                    //  3. DataAction.Merge    
                    case DataAction.Open:
                        {
                            // A document without a sequence list is not adopted, so later Change
                            // and Display actions for it are also ignored.
                            if (psetSeqList == null)
                            {
                                return;
                            }
                            // So that the editor will not clear the table inappropriately in SelectionChanged
                            // which is fired on the selection of the editor page itself.
                            m_DataItem = dataItem;
                            // So that editor will show up for this qual method even when there are
                            //  no annotations in the table
                            m_EverHadData = true;

                            break;
                        }

                    // This is a change to the actual datamodel mostly being done in an editor
                    //  7. DataAction.Change
                    //  18. DataAction.Refresh
                    //  19. DataAction.Move
                    case DataAction.Change:
                    case DataAction.Refresh:
                    case DataAction.Move:
                        {
                            // Model changes are only shown if they belong to the item this table
                            // already holds. The Open case is the only one that adopts a new
                            // m_DataItem.
                            if (this.m_DataItem == null)
                            {
                                return;
                            }
                            if (m_DataItem.ItemID != dataItem.ItemID)
                            {
                                return;
                            }

                            break;
                        }

                    // This is a change in display, mostly being done in the results table
                    //  2. DataAction.Display  
                    case DataAction.Display:
                        {
                            if (this.m_DataItem == null)
                            {
                                return;
                            }
                            if (m_DataItem.ItemID != dataItem.ItemID)
                            {
                                return;
                            }
                            // A display change is only followed when it highlights this same item.
                            // Un-highlighting leaves the table as it is.
                            if (!dataItem.DisplayPreferences.Highlighted)
                            {
                                return;
                            }

                            break;
                        }

                    // All other actions, including DataAction.NavigationContextForLoadingOrRefreshing, are ignored
                    default:
                        {
                            return;
                        }

                }
                // So far we have not returned, therefore, the display action must immediately be shown needs to come.
                // The sequence list of the dataItem reloads the current sequence, or the first one
                //  when no sequence is held yet; a current sequence no longer in the list leaves the grid empty.
                if (psetSeqList != null)
                {
                    ICoreList<PSetSequenceDefinition> coreList = psetSeqList.GetSequenceDefinitions<PSetSequenceDefinition>();
                    if (coreList.Count > 0)
                    {
                        string currentSequence = ((IUISequenceTableDisplay)this).CurrentSequence;
                        this.LoadPSetSeqDefIntoGrid(null);
                        FindPSetSeqDefFromUsageKey(coreList, currentSequence);
                    }
                    else
                    {
                        this.LoadPSetSeqDefIntoGrid(null);
                    }
                }
                else
                {
                    this.LoadPSetSeqDefIntoGrid(null);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// The last PSet that implements IPSetSequenceList wins if the editor item holds several.
        /// The result is null for a null item or when none match.
        /// </summary>
        private IPSetSequenceList ExtractPSetSeqList(ISettingsEditorItem editorItem)
        {
            IPSetSequenceList psetSeqList = null;

            if (editorItem != null)
            {
                foreach (PSetReferences pSetReference in editorItem.PSets)
                {
                    if (pSetReference.CurrentPSet is IPSetSequenceList)
                    {
                        psetSeqList = pSetReference.CurrentPSet as IPSetSequenceList;
                    }
                }
            }

            return psetSeqList;
        }

        /// <summary>
        /// An empty usage key loads the first definition in the list. Otherwise only the definition
        /// with an exactly matching key is loaded. If nothing matches, the grid and current
        /// sequence stay as they were.
        /// </summary>
        private void FindPSetSeqDefFromUsageKey(ICoreList<PSetSequenceDefinition> seqDefList, string usageKey)
        {
            foreach (PSetSequenceDefinition seqDef in seqDefList)
            {
                // There is no need to load a real sequence, this means load the empty table
                if (usageKey.Length == 0)
                {
                    this.LoadPSetSeqDefIntoGrid(seqDef);
                    break;
                }
                // Now really load a real sequence with analysis folder locations
                else
                {
                    if (usageKey == seqDef.UsageKey)
                    {
                        this.LoadPSetSeqDefIntoGrid(seqDef);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A null definition empties the grid and forgets the current sequence, so the title loses
        /// its name and CurrentSequence reads as an empty string.
        /// </summary>
        private void LoadPSetSeqDefIntoGrid(IPSetSequenceDefinition psetSeqDef)
        {
            if (psetSeqDef == null)
            {
                if (m_currentSequenceDefinition != null)
                {
                    m_currentSequenceDefinition = null;
                }
                this.m_TableGrid.DataSource = null;
                return;
            }

            DataSet digestedPeptides = BioProteinDigestUtil.DigestList(psetSeqDef);
            if (digestedPeptides != null)
            {
                // This is for the first time to load a PSetSeqDef. For subsequent psetSeqDef, we will load the last layout in the base class anyway.
                if (m_currentSequenceDefinition == null)
                {
                    m_currentSequenceDefinition = psetSeqDef;
                }
                // This is for the change of PSetSeqDef. We need to load the last layout for that new psetSeqDef.
                else if (m_currentSequenceDefinition.UsageKey != psetSeqDef.UsageKey)
                {
                    m_currentSequenceDefinition = psetSeqDef;
                }

                // Finally
                this.m_TableGrid.DataSource = digestedPeptides;

                // The layout is reapplied after DataSource is set, because binding new data
                // rebuilds the bands and columns and would otherwise lose the user's column
                // arrangement.
                this.LoadFromXml(m_LastLayout);
                this.Call_SetColumnHeaderCaptionAndTooltips();

            }
            else
            {
                if (m_currentSequenceDefinition != null)
                {
                    m_currentSequenceDefinition = null;
                }
                this.m_TableGrid.DataSource = null;
            }
        }

        /// <summary>
        /// The base class clears the grid. The current sequence is dropped as well, so the title
        /// and CurrentSequence no longer refer to removed rows.
        /// </summary>
        protected override void ClearDataFromTable()
        {
            base.ClearDataFromTable(); // Just in case

            if (m_currentSequenceDefinition != null)
            {
                m_currentSequenceDefinition = null;
            }
        }

        #endregion //Methods Overidden From BoundTable

        #region Methdos Overriden From BaseTable

        protected override string VGetTitle()
        {
            // Without a data item there is nothing to title, so the base title is skipped as well.
            if (m_DataItem == null)
            {
                return String.Empty;
            }

            String SequenceName = string.Empty;

            if (m_currentSequenceDefinition != null)
            {
                SequenceName = m_currentSequenceDefinition.Name;
            }

            // The title is the base title followed by ": " and the sequence name. It still has the
            // separator when no sequence is loaded, for example "Base: ".
            String SequenceSuffix = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", base.VGetTitle(), SequenceName);

            return SequenceSuffix;
        }

        #endregion //Methdos Overriden From BaseTable

#region Interface IUISequenceTableDisplay

        string IUISequenceTableDisplay.CurrentSequence
        {
            get
            {
                string seqString = string.Empty;
                if (m_currentSequenceDefinition != null)
                {
                    seqString = m_currentSequenceDefinition.UsageKey.ToString();
                }
                return seqString;
            }
            // Setting a key with no data item is ignored. An empty sequence list clears the table
            // instead of searching.
            set
            {
                if (m_DataItem != null)
                {
                    IPSetSequenceList psetSeqList = ExtractPSetSeqList(m_DataItem.DataObj as ISettingsEditorItem);
                    // This assumes the data item still carries a sequence list. If
                    // ExtractPSetSeqList returns null, this line throws a NullReferenceException.
                    ICoreList<PSetSequenceDefinition> coreList = psetSeqList.GetSequenceDefinitions<PSetSequenceDefinition>();

                    if (coreList.Count > 0)
                    {
                        FindPSetSeqDefFromUsageKey(coreList, value);
                    }
                    else
                    {
                        this.ClearDataFromTable();
                    }
                }
            }
        }

        IDataItem IUISequenceTableDisplay.DataItem
        {
            get
            {
                return this.m_DataItem;
            }
        }

#endregion //Interface IUISequenceTableDisplay

    }
}
