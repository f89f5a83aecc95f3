using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This class displays the Results of a MassSubsequence Search
    /// It will display a grid of all the results from a search on a particular sequence definition PSet
    /// </summary>
    public partial class MassSubsequenceResultsTable : Qualitative.BoundTable, IUIMassSubsequenceTableDisplay
    {
        public MassSubsequenceResultsTable()
        {
            this.m_TableGrid.AfterSelectChange += new AfterSelectChangeEventHandler(m_TableGrid_AfterSelectChange);
        }

        #region HighlightChanged

        public event HighlightMatchedSubSequencesEventHandler HighlightChanged;

        #endregion

        /// <summary>
        /// This loads up the SubSequence results table with the resuts from a search
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="dataAction"></param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        protected override void LoadNewDataInTable(IDataItem dataItem, DataAction dataAction)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                base.LoadNewDataInTable(dataItem, dataAction);

                //Load the table with empty definition 
                LoadPSetSeqDefIntoGrid(null);

                Call_SetColumnHeaderCaptionAndTooltips();
            }
#if TRACE

            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
#endif
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// Allow outside parties to unload the results tables
        /// </summary>
        public void UnLoadResultTable()
        {
            ClearDataFromTable();
        }

        /// <summary>
        ///  This method takes a Chain ID and highlights all the rows that belong to that Chain
        /// </summary>
        /// <param name="chainID"></param>
        public void HighlightRowsInGrid(int chainID)
        {
            this.m_TableGrid.AfterSelectChange -= new AfterSelectChangeEventHandler(m_TableGrid_AfterSelectChange);

            foreach (UltraGridRow row in this.m_TableGrid.Rows)
            {
                if (System.Convert.ToInt32(row.Cells["ChainID"].Value.ToString()) == chainID)
                {
                    row.Selected = true;
                }
                else
                {
                    row.Selected = false;
                }
            }

            this.m_TableGrid.AfterSelectChange += new AfterSelectChangeEventHandler(m_TableGrid_AfterSelectChange);

        }
        /// <summary>
        /// This method forces the table to load itself and thus re-hightlight itself
        /// </summary>
        public void LoadResultTable()
        {
            LoadNewDataInTable(null, DataAction.AddItem);
        }

        /// <summary>
        /// This method takes an ISettingsEditItem and looks through its psets for an IPSetSequenceList
        /// It returns the last one it finds, or null
        /// </summary>
        /// <param name="editorItem"></param>
        /// <returns></returns>
        private IPSetSequenceList ExtractPSetSeqList(ISettingsEditorItem editorItem)
        {
            IPSetSequenceList foundSeqListPset = null;

            if (editorItem != null)
            {
                foreach (PSetReferences psetRef in editorItem.PSets)
                {
                    if (psetRef.CurrentPSet is IPSetSequenceList)
                    {
                        foundSeqListPset = psetRef.CurrentPSet as IPSetSequenceList;
                    }
                }
            }

            return foundSeqListPset;
        }

        /// <summary>
        /// Central method that takes a SequenceDefinition and loads the grid up with its results
        /// </summary>
        /// <param name="psetSeqDef"></param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private void LoadPSetSeqDefIntoGrid(IPSetSequenceDefinition psetSeqDef)
        {
            if (CurrentSeqDef != null)
            {
                MassSubsequenceSearch msSubSearch = new MassSubsequenceSearch();

                DataSet searchResults = msSubSearch.MatchMassSubSequence(CurrentSeqDef, CurrentSubSequence);

                if (searchResults != null)
                {
                    if (searchResults.Tables[0].Rows.Count > 0)
                    {

                        m_TableGrid.DataSource = null;
                        m_TableGrid.DataSource = searchResults;

                        this.m_TableGrid.AfterSelectChange -= new AfterSelectChangeEventHandler(m_TableGrid_AfterSelectChange);

                        this.m_TableGrid.AfterSelectChange += new AfterSelectChangeEventHandler(m_TableGrid_AfterSelectChange);


                        this.m_TableGrid.DisplayLayout.Bands[0].Columns["ChainID"].Hidden = true;

                        if (!CurrentSubSequence.SearchMass)
                        {
                            this.m_TableGrid.DisplayLayout.Bands[0].Columns["Deviation"].Hidden = true;
                            this.m_TableGrid.DisplayLayout.Bands[0].Columns["Charge"].Hidden = true;
                            this.m_TableGrid.DisplayLayout.Bands[0].Columns["Mass"].Hidden = true;
                        }
                        else
                        {
                            this.m_TableGrid.DisplayLayout.Bands[0].Columns["Deviation"].Hidden = false;
                            this.m_TableGrid.DisplayLayout.Bands[0].Columns["Charge"].Hidden = false;
                            this.m_TableGrid.DisplayLayout.Bands[0].Columns["Mass"].Hidden = false;
                            this.m_TableGrid.DisplayLayout.Bands[0].Columns["Mass"].Header.Caption = "Mass or m/z";
                        }

                        this.HighlightChanged(null, null);
                    }
                    else
                    {
                        ClearDataFromTable();
                    }
                }
            }

        }

        /// <summary>
        /// This event handler picks up any changes in highlighting and notifies the main drop panel that something has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_TableGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            HighlightChanged(sender, e);
        }

        /// <summary>
        /// This method takes all of the rows that are selected in the results grid and collects there infomation into the exposed obect
        /// It then returns a list of all those SubSequencePositionList.
        /// </summary>
        /// <returns></returns>
        public List<SubSequencePositionList> CreateListOfHighlightedRows()
        {
            List<SubSequencePositionList> highlightedTextPositionList = new List<SubSequencePositionList>();

            SubSequencePositionList subSequenceInfo = new SubSequencePositionList();

            foreach (UltraGridRow row in this.m_TableGrid.Rows)
            {
                if (row.Selected == true)
                {
                    subSequenceInfo = new SubSequencePositionList();
                    subSequenceInfo.SubSequence = row.Cells["Sequence"].Value.ToString();
                    subSequenceInfo.SequenceStart = System.Convert.ToInt32(row.Cells["SequenceStartPosition"].Value.ToString());
                    subSequenceInfo.SequenceEnd = System.Convert.ToInt32(row.Cells["SequenceEndPosition"].Value.ToString());
                    subSequenceInfo.ChainId = System.Convert.ToInt32(row.Cells["ChainID"].Value.ToString());

                    highlightedTextPositionList.Add(subSequenceInfo);
                }
            }
            return highlightedTextPositionList;
        }

        protected override void VChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            base.VChangeHighlight(dataItem, initiatedHere);                     
        }


        protected override bool VHasData()
        {
            if (CurrentSubSequence != null && CurrentSeqDef != null)
            {
                 return true;          
            }

            return false;
        }

        #region members

        private IPSetSequenceDefinition m_currentSequenceDefinition = null;

        private IPSetSubSequenceSearch m_currentMassSubsequence = null;

        private TraceSwitch ts = new TraceSwitch("MSDigestTable", "Debugging");

        #endregion
        #region properties

        public IPSetSequenceDefinition CurrentSeqDef
        {
            get
            {
                if (m_currentSequenceDefinition != null)
                {
                    return m_currentSequenceDefinition;

                }

                return null;
            }
            set
            {
                m_currentSequenceDefinition = value;
            }
        }

        public IPSetSubSequenceSearch CurrentSubSequence
        {
            get
            {
                if (m_currentMassSubsequence != null)
                {
                    return m_currentMassSubsequence;
                }

                return null;
            }
            set
            {
                m_currentMassSubsequence = value;
            }
        }
        #endregion

        protected override string VDetermineLayoutUsageKey()
        {
            string tableKey = "MassResultTable";

            return tableKey;
        }

 

        #region dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
