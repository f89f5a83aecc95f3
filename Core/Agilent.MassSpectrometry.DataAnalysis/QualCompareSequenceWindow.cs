using System;
using System.Windows.Forms;

using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class QualCompareSequenceWindow : SequenceWindowControl
    {
        private ISequenceCoverageResults m_ReferenceMatchResult;
        private ISequenceCoverageResults m_SampleMatchResult;
        private System.ComponentModel.IContainer components;
        private System.Drawing.Color m_ColorReferenceMatch = System.Drawing.Color.FromArgb(250, 219, 219);
        private System.Drawing.Color m_ColorSampleMatch = System.Drawing.Color.FromArgb(206, 235, 253);
        private System.Drawing.Color m_ColorBothMatch = System.Drawing.Color.FromArgb(212, 208, 241);
        private System.Drawing.Color m_ColorNoMatch = System.Drawing.Color.Transparent;
        public ISequenceCoverageResults ReferenceMatchResult
        {
            get { return m_ReferenceMatchResult; }
            set { m_ReferenceMatchResult = value; }
        }
        public ISequenceCoverageResults SampleMatchResult
        {
            get { return m_SampleMatchResult; }
            set { m_SampleMatchResult = value; }
        }

        public override int IsCoveredInMatching(string chain, int position)
        {
            // Always returns -1 for every chain and position. Coverage here comes only from the
            // shading in ShowQualCompareMatches.
            return -1;

        }

        public override void FormatSeqRtfFormat()
        {
            // Redraws of this window stay frozen while the base class rebuilds the RTF. The
            // finally block always unlocks them, even if formatting throws, so the window cannot
            // be left frozen.
            LockWindowUpdate(this.Handle); // Lock the textbox      
            try
            {
                base.FormatSeqRtfFormat();
            }
            finally
            {
                LockWindowUpdate(IntPtr.Zero); // Unlock the textbox       
            }
        }
        

        // Highlights the reference and sample coverage for the initial display.

        public void ShowQualCompareMatches()
        {
            // Either result may be null. That result's colour is then skipped, and no range gets
            // the overlap colour.
            if (null != m_ReferenceMatchResult)
            {
                foreach (DigestSeqLocation loc in m_ReferenceMatchResult.locations)
                {
                    // RichTextBox.Select takes a start and a length. Positions are 1-based and
                    // inclusive, so the range runs from Convert(start - 2) to Convert(end - 1), as in
                    // SetCustomTextColor. Check ConvertSeqIndexToTxtIndex before changing this call.
                    m_txtSeqWindow.Select(ConvertSeqIndexToTxtIndex(loc.SeqStartPosition - 2), ConvertSeqIndexToTxtIndex(loc.SeqEndPosition - 1) - ConvertSeqIndexToTxtIndex(loc.SeqStartPosition - 2));
                    m_txtSeqWindow.SelectionBackColor = m_ColorReferenceMatch;
                }
            }

            if (null != m_SampleMatchResult)
            {
                foreach (DigestSeqLocation loc in m_SampleMatchResult.locations)
                {
                    m_txtSeqWindow.Select(ConvertSeqIndexToTxtIndex(loc.SeqStartPosition - 2), ConvertSeqIndexToTxtIndex(loc.SeqEndPosition - 1) - ConvertSeqIndexToTxtIndex(loc.SeqStartPosition - 2));
                    // This colour test only spots overlap because every reference range is painted
                    // before any sample range. If the two loops are swapped, shared regions get
                    // the reference colour, not the overlap colour.
                    if (m_txtSeqWindow.SelectionBackColor == m_ColorReferenceMatch)
                        m_txtSeqWindow.SelectionBackColor = m_ColorBothMatch; 
                    else
                        m_txtSeqWindow.SelectionBackColor = m_ColorSampleMatch;
                }
            }
            // clear the highlight on the terminal labels so they are distinguished
            String start = "N-term ";
            String end = " C-term";
            // The labels are uncovered after all coverage painting, so a location that reaches
            // into "N-term " or " C-term" still leaves the label with no shading.
            m_txtSeqWindow.Select(m_txtSeqWindow.Find(start), start.Length);
            m_txtSeqWindow.SelectionBackColor = m_ColorNoMatch;
            // Find returns the index where " C-term" starts, so this length runs from there to the
            // end of the text, covering the label and anything after it.
            int startEnd = m_txtSeqWindow.Text.Length - m_txtSeqWindow.Find(end); // Length of end part;
            m_txtSeqWindow.Select(m_txtSeqWindow.Find(end), startEnd);
            m_txtSeqWindow.SelectionBackColor = m_ColorNoMatch;
            m_txtSeqWindow.DeselectAll();

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
