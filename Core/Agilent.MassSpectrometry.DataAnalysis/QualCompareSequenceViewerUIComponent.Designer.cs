using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinListView;

using Agilent.MassSpectrometry.DataAnalysis.BioConfirm.AccessData;
using Agilent.MassSpectrometry.DataAnalysis.BioConfirm.Types;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class QualCompareSequenceViewerUIComponent : SequenceViewer, IUIUpdateDisplay, IUICompareSequenceDisplay
    {

        #region Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;


        List<IDataItem>                     m_listDataItems                                 = new List<IDataItem>();
        List<IDataItem>                     m_listDataItemsReceivedDuringPause     = new List<IDataItem>();
        List<IPSetSequenceDefinition>       m_listSequenceDefinitions                       = new List<IPSetSequenceDefinition>();
        List<ISequenceCoverageResults>      m_listReferenceMatchResult                      = new List<ISequenceCoverageResults>();
        List<ISequenceCoverageResults>      m_listReferenceMatchResultReceivedDuringPause   = new List<ISequenceCoverageResults>();
        List<ISequenceCoverageResults>      m_listSampleMatchResult                         = new List<ISequenceCoverageResults>();
        List<ISequenceCoverageResults>      m_listSampleMatchResultReceivedDuringPause      = new List<ISequenceCoverageResults>();

        IPSetSequenceDefinition             m_currentseqDefinition                          = null;
        bool                                m_paused                                        = false;

        public event UIUpdateHighlightEventHandler                 ChangeHighlightEvent;
        public event UIUpdateHighlightManyEventHandler             ChangeHighlightManyEvent;
        public event UIUpdateMarkEventHandler                      ChangeMarkEvent;
        public event UIUpdateDeleteEventHandler                    DeleteEvent;
        public event UIUpdateHighlightPeaksEventHandler            HighlightPeaksEvent;
        public event UIUpdateContextMenuEventHandler               ShowContextMenuEvent;

        #endregion


        #region Constructor, Events & Disposer

        // Constructor
        public QualCompareSequenceViewerUIComponent(string helpNameSpace)
            : base(helpNameSpace)
        {
            InitializeComponent();
            EnableEventHandlers();
            m_myItemType.Add(ItemType.Compound);
        }

        private void EnableEventHandlers()
        {
        }

        private void DisableEventHandlers()
        {
        }



        /// <summary>
        /// CLean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion


        #region Overridden Methods

        /// <summary>
        /// Comes to display a new data item.
        /// </summary>
        public void AddItem(IDataItem dataItem, bool initiatedHere)
        {
            if (!m_myItemType.Contains(dataItem.ItemType))
                return;

            if (dataItem.ItemGroup == ItemGroup.ReferenceSequenceMatch)
                m_listReferenceMatchResultReceivedDuringPause.Add(dataItem.DataObj as ISequenceCoverageResults);
            else if (dataItem.ItemGroup == ItemGroup.SampleSequenceMatch)
                m_listSampleMatchResultReceivedDuringPause.Add(dataItem.DataObj as ISequenceCoverageResults);

            m_listDataItemsReceivedDuringPause.Add(dataItem);
        }
        
        public void ChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
        }

        public void ChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
        }

        public void DeleteItem(IDataItem dataItem)
        {
            IPSetSequenceDefinition definition = dataItem.DataObj as IPSetSequenceDefinition;
            if (definition == null)
                return;

            if (m_listSequenceDefinitions.Contains(definition))
                ClearAll(true);
        }

        public string GetTitle()
        {
            if (m_currentseqDefinition != null)
                return m_currentseqDefinition.Name;
            return string.Empty;
        }

        public bool HasData()
        {
            if (m_currentseqDefinition != null)
                return true;
            else return false;
        }

        public bool HasHighlightedData()
        {
            return false;
        }

        /// <summary>
        /// Pauses getting new items, and shows the items all at once, when resumed.
        /// </summary>
        public void Pause()
        {
            m_paused = true;
        }

        public void Reorder(IDataItem[] items)
        {
        }

        public void Reset()
        {
            ClearAll(true);
        }

        /// <summary>
        /// Resume's getting new items to display.
        /// </summary>
        public void Resume()
        {
            ProcessReceivedDataItems();
            m_paused = false;
        }

        
        /// <summary>
        /// Processes the newly added items
        /// </summary>
        private void ProcessReceivedDataItems()
        {
            
            int iPos     = -1;

            if (m_listDataItemsReceivedDuringPause.Count == 0)
                return;

            if (m_paused)
            {
                m_DataItem1.Clear();

                if (!ContainsAll(m_listDataItemsReceivedDuringPause.ToArray()))
                {
                    m_listDataItems = new List<IDataItem>(m_listDataItemsReceivedDuringPause);
                    m_listSequenceDefinitions = new List<IPSetSequenceDefinition>();

                    foreach (IDataItem dataItem in m_listDataItemsReceivedDuringPause)
                    {

                        if (dataItem.ItemType == ItemType.Compound)
                            StoreCompoundItem(dataItem);
                        else if (dataItem.ItemType == ItemType.SequenceMatch)
                        {
                            IPSetSequenceDefinition definition = (dataItem.DataObj as ISequenceCoverageResults).psSeqDef;

                            if (!m_listSequenceDefinitions.Contains(definition))
                            {
                                m_listSequenceDefinitions.Add(definition);
                                m_DataItem1.Add(dataItem);
                            }
                            // don't add it 
                            else
                            {
                                iPos = GetPosOfDataITemForSeqDef(definition);

                                if (m_DataItem1[iPos].ItemGroup == ItemGroup.SampleSequenceMatch)
                                    m_DataItem1[iPos] = dataItem;
                            }
                        }
                    }

                    m_listReferenceMatchResult = new List<ISequenceCoverageResults>(m_listReferenceMatchResultReceivedDuringPause);
                    m_listSampleMatchResult = new List<ISequenceCoverageResults>(m_listSampleMatchResultReceivedDuringPause);
                }

                m_listDataItemsReceivedDuringPause.Clear();
                m_listReferenceMatchResultReceivedDuringPause.Clear();
                m_listSampleMatchResultReceivedDuringPause.Clear();
            }


            if (m_listSequenceDefinitions != null && m_listSequenceDefinitions.Count > 0)
                PopulateUIControl();

            this.ResumeLayout();
        }

        public void UpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
        }

        #endregion


        #region Display Methods

        public bool ContainsAll(IDataItem[] items)
        {
            try
            {
                foreach (IDataItem item in items)
                {
                    if (!m_listDataItems.Contains(item))
                        return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void PopulateUIControl()
        {
            if (m_DataItem1 != null && m_DataItem1.Count > 0)
                PopulateUIControl(m_DataItem1[0]);
        }


        private void SequenceCustomFormat(int selectedItem)
        {
            int             iSelectedSequence = -1;

            if (selectedItem < 0)
                return;

            iSelectedSequence = selectedItem;
            m_currentseqDefinition = m_listSequenceDefinitions[iSelectedSequence];
            ShowReferenceAndSampleMatches(GetSequenceResult(m_currentseqDefinition, true), GetSequenceResult(m_currentseqDefinition, false));
        } 

        protected override void OnCustomSequenceFormat(int selectedItem)
        {
            SequenceCustomFormat(selectedItem);
        }

        private void ShowReferenceAndSampleMatches(ISequenceCoverageResults refResult, ISequenceCoverageResults sampleResult)
        {
            if (refResult != null)
            {
                foreach (Agilent.ProteinTools.DataDictionary_Sequence.DigestSeqLocation loc in refResult.locations)
                {
                    sequenceDefinitionUIControl1.objSequenceBox.SetCustomTextColor(loc.SeqStartPosition, loc.SeqEndPosition, m_ColorReferenceMatch);
                }
            }

            if (sampleResult != null)
            {
                foreach (Agilent.ProteinTools.DataDictionary_Sequence.DigestSeqLocation loc in sampleResult.locations)
                {
                    if (IsReferenceMatch(refResult, loc.SeqStartPosition, loc.SeqEndPosition))
                    {
                        sequenceDefinitionUIControl1.objSequenceBox.SetCustomTextColor(loc.SeqStartPosition, loc.SeqEndPosition, m_ColorBothMatch);
                    }
                    else
                    {
                        for (int i = loc.SeqStartPosition; i < loc.SeqEndPosition+1; i++)
                        {
                            if (IsReferenceMatch(refResult, i, i))
                                sequenceDefinitionUIControl1.objSequenceBox.SetCustomTextColor(i, i, m_ColorBothMatch);
                            else
                                sequenceDefinitionUIControl1.objSequenceBox.SetCustomTextColor(i, i, m_ColorSampleMatch);
                        }
                    }
                }
            }
        }

        private static bool IsReferenceMatch(ISequenceCoverageResults refResult, int start, int end)
        {
            if (refResult == null)
                return false;
            for (int i = start; i <= end; i++)
            {
                bool found = false;
                foreach (Agilent.ProteinTools.DataDictionary_Sequence.DigestSeqLocation loc in refResult.locations)
                {
                    if (i >= loc.SeqStartPosition && i <= loc.SeqEndPosition)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return false;
            }
            return true;
        }
        #endregion


        #region Clear Methods

        private void ClearAll(bool all)
        {
            m_listDataItems.Clear();
            m_listSequenceDefinitions.Clear();
            m_listReferenceMatchResult.Clear();
            m_listSampleMatchResult.Clear();

            if (all)
            {
                m_listDataItemsReceivedDuringPause.Clear();
                m_listReferenceMatchResultReceivedDuringPause.Clear();
                m_listSampleMatchResultReceivedDuringPause.Clear();
            }

            UpdateUIControls();
        }


        private void UpdateUIControls()
        {
        }


        private ISequenceCoverageResults GetSequenceResult(IPSetSequenceDefinition seqDefinition, bool searchReference)
        {
            if (searchReference)
            {
                foreach (ISequenceCoverageResults result in m_listReferenceMatchResult)
                {
                    if (result.psSeqDef.Equals(seqDefinition))
                        return result;
                }
            }
            else
            {
                foreach (ISequenceCoverageResults result in m_listSampleMatchResult)
                {
                    if (result.psSeqDef.Equals(seqDefinition))
                        return result;
                }
            }
            return null;
        }


        #endregion
      
      
        #region UI Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QualCompareSequenceViewerUIComponent));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();

            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Panel1.Controls.Add(this.panel1);
            this.splitContainer.Panel1Collapsed = false;
            this.splitContainer.Panel1MinSize = 10;
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer.Panel2.Controls.Add(this.panel2);
            this.splitContainer.Panel2Collapsed = false;
            this.splitContainer.Panel2MinSize = 50;
            this.splitContainer.IsSplitterFixed              = true;
            this.splitContainer.FixedPanel                   = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.SplitterDistance             = 45;

            this.splitContainer.SplitterIncrement = 1;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Size = new System.Drawing.Size(13, 55);
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 0;

            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Size = new System.Drawing.Size(613, 352);
            this.panel2.Name = "panel2";
            this.panel2.TabIndex = 1;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.AutoScroll = true;

            // QualCompareSequenceViewerUIComponent
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "QualCompareSequenceViewerUIComponent";
            this.Size = new System.Drawing.Size(613, 407);
            this.splitContainer.ResumeLayout(false);
            this.splitContainer.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
