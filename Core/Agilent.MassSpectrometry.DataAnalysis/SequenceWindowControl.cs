/*
 * Shows one chain of a sequence in a rich text box as groups of five residues between two terminal
 * labels, with a column of first-residue numbers on the left and last-residue numbers on the
 * right, and lets the user type, delete, select, cut, copy and paste residues. An edit converts
 * the caret's text index to a sequence index, changes both the local string and the chain in
 * SequenceData, shifts or drops the modification and link positions stored there, and raises
 * SequenceChanged, whose own handler reloads the chain and rebuilds the whole RTF text. Both index
 * conversions depend on the words-per-line counts set by the Load and resize handlers, so nothing
 * is laid out before Load. Coloring comes from MatchResult coverage, modifications, links and
 * digest ends, and GenerateEMF draws the same styles into metafiles.
 */
using System;
using System.Timers;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.ProteinTools.CoreUI;
using Agilent.ProteinTools.BioConfirmTypes;
using Agilent.ProteinTools.CoreInterface.Core.DataDictionary;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Keeps two copies of the shown chain, m_stringSequence and the matching entry of
	/// SequenceData.ChainSequences. Edit paths change both and then rebuild from SequenceData, so
	/// after a successful edit they hold the same text.
	/// </summary>
	public class SequenceWindowControl : System.Windows.Forms.UserControl
	{
		#region Declarations

		/// <summary>
		/// Gates the start, finish and error trace lines written throughout; its level comes from
		/// the switch named "SequenceWindowControl" in the application configuration.
		/// </summary>
		private static TraceSwitch ts = new TraceSwitch("SequenceWindowControl", "Sequence Window Control");

        #region Constants & private members

        // Constants used in formatting the text/string
        private const string  FastaCommentStart = ">";  // start of comment in fasta sequence

        /// <summary>
        /// Separates the residue letters from the "pos:name," modification list in clipboard text:
        /// SequenceCut and SequenceCopy write e.g. "ACDE;2:Name," and SequencePaste splits it at
        /// the first ';' only.
        /// </summary>
        private const char SequenceDelimiter = ';';

        // formatting constants
        private const char ModificationDelimiter = ',';
        /// <summary>
        /// Splits one pasted entry such as "2:Name" into its relative position and the modification
        /// name.
        /// </summary>
        private const string ModificationIndexDelimiter = ":";        
        /// <summary>
        /// N-side labels are eleven characters, exactly one word of the text grid, and C-side
        /// labels ten characters, which is what the End key compares with Substring(0, 10).
        /// FormatSequence assigns the same strings as literals.
        /// </summary>
        private const string m_origNterm = " N-term    ";
        private const string m_origCterm = " C-term   ";
        private const string m_oligoNterm = "     5'    ";
        private const string m_oligoCterm = "     3'   "; 

        /// <summary>
        /// Holds the chains, chain sequences, modifications, links and digests that the edit paths
        /// write to; the Load handler replaces it with an empty definition.
        /// </summary>
        private IPSetSequenceDefinition m_sequenceData;

		/// <summary>
		/// Residues on one full text line, m_wordsPerLine × 5. It stays zero until Load measures
		/// the box, and FormatSeqRtfFormat builds nothing while it is zero.
		/// </summary>
		private int m_sequenceCharPerLine = 0;
        /// <summary>
        /// Text characters per line, m_wordsPerLine × 11, counting the line break that ends a
        /// line's last word. Up and Down move the caret by this amount, and
        /// ConvertTxtIndexToSeqIndex divides by it to find the row.
        /// </summary>
        private int m_txtboxCharsPerLine = 0;

        /// <summary>
        /// Number of eleven-character words per text line; row 0 spends its first word on the
        /// N-terminal label and holds one word less of residues.
        /// </summary>
        private int m_wordsPerLine;
        /// <summary>
        /// Line count of the plain-text layout built by FormatText.
        /// </summary>
        private int m_numberOfLines;
		/// <summary>
		/// Selection anchor as a text index: set when Shift goes down and after each single left
		/// click. Shift+arrow keys and mouse drags grow or shrink the selection relative to it.
		/// </summary>
		private int m_positionOfShiftKeyDown = 0;
		/// <summary>
		/// True between SetMode(true) and SetMode(false) or Escape. While set, each selection
		/// change becomes the end of m_link and the pointer shows a hand.
		/// </summary>
		public bool m_defineLinkMode = false;
        /// <summary>
        /// Link being defined: SetMode(true) fills the start chain and position,
        /// txtSeqWindow_SelectionChanged fills the end chain and position, and SetMode(false)
        /// empties all four.
        /// </summary>
        public PSetDefineLink m_link = new PSetDefineLink();
        /// <summary>
        /// Point of the last mouse-down in the sequence box; SetMode(true) takes the residue under
        /// it as the link start when nothing is selected.
        /// </summary>
        private Point m_mouseClickAt = new Point(0, 0);
        /// <summary>
        /// Last pointer position seen by the move handler, used to find the hovered character.
        /// </summary>
        private Point m_mouseHoverAt = new Point(0, 0);
        /// <summary>
        /// Text given to the tooltip on each pointer move; empty means no tooltip.
        /// </summary>
        private string m_curtooltip = "";
        /// <summary>
        /// Set by UpdateUIforCL. While true, typing, Backspace and Delete leave the sequence
        /// unchanged and IsTextSelected reports -1.
        /// </summary>
        private bool m_editDisabled = false;
        /// <summary>
        /// Index into Chains and ChainSequences of the chain on screen; -1 means none, and
        /// UpdateSequence then loads nothing.
        /// </summary>
        private int m_chainIndex = -1;
        /// <summary>
        /// Set after each local edit so that the next CurrentChainIndex assignment skips its
        /// reload, because the SequenceChanged handler has already rebuilt the text; the setter
        /// clears it again.
        /// </summary>
        private bool m_seqChange = false;
        /// <summary>
        /// Matched peptide locations that drive coverage coloring. Null or an empty list means no
        /// coverage, which also keeps the base text color black rather than gray.
        /// </summary>
        private ISequenceCoverageResults m_matchResult;
        #endregion
		
		#region Events 

		/// <summary>
		/// Raised only through OnRemoveDigestResult.
		/// </summary>
		public event System.EventHandler RemoveDigestResult;
        /// <summary>
        /// Raised by OnSequenceChanged after each edit. The control subscribes itself in the
        /// constructor, so its reload runs before any outside subscriber sees the event.
        /// </summary>
        public event System.EventHandler SequenceChanged;
		/// <summary>
		/// Raised when Escape leaves link-definition mode, before SetMode(false) clears the pending
		/// link.
		/// </summary>
		public event System.EventHandler ModeChanged;
        /// <summary>
        /// Raised on a right-button mouse-down in the sequence box with that mouse event.
        /// </summary>
        public event MouseEventHandler ShowContextMenu;
        /// <summary>
        /// Raised after a resize changes the words per line and the text is rebuilt, so that owners
        /// can reapply background highlights the rebuild discards.
        /// </summary>
        public event System.EventHandler HighlightText;
        /// <summary>
        /// Raised at the end of each RTF rebuild, after the panels are sized, so subscribers can
        /// restyle the new text.
        /// </summary>
        public event System.EventHandler CustomSequenceFormat;
	
		#endregion
	
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Main box holding the sequence grid; protected so that subclasses overriding
		/// FormatSeqRtfFormat or IsCoveredInMatching can reach it.
		/// </summary>
		protected System.Windows.Forms.RichTextBox m_txtSeqWindow;
		/// <summary>
		/// Left column: the first residue number of each text line, one entry per line so its lines
		/// match the sequence box.
		/// </summary>
		private System.Windows.Forms.RichTextBox m_txtStartLineNum;
		/// <summary>
		/// Outer scrolling panel; its AutoScrollPosition is set after caret moves to keep the caret
		/// in view.
		/// </summary>
		private System.Windows.Forms.Panel m_panelSequenceBox;
		/// <summary>
		/// Inner panel holding the three boxes; sized to the text height and never narrower than
		/// 400 pixels, so the outer panel scrolls when space is short.
		/// </summary>
		private System.Windows.Forms.Panel m_panelUserControl;
		/// <summary>
		/// Right column: the last residue number of each text line.
		/// </summary>
		private System.Windows.Forms.RichTextBox m_txtEndLineNum;
		/// <summary>
		/// Shows modification and link details for the residue under the pointer.
		/// </summary>
		private System.Windows.Forms.ToolTip m_toolTip1;
		#endregion

        /// <summary>
        /// Stand-in for the Windows call that stops a window drawing until it is called again with a
        /// zero handle: Mono's Windows Forms has no user32, and its windows draw as they go.
        /// </summary>
        public static bool LockWindowUpdate(IntPtr hWndLock)
        {
            return true;
        }

        public SequenceWindowControl()
        {
            InitializeComponent();
            // User painting, painting everything in WM_PAINT and double buffering reduce flicker
            // when the large RTF text is replaced.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
            // Handlers are attached after InitializeComponent because they need the child boxes it
            // creates.
            EnableEventHandlers();
            m_mouseClickAt = new Point(0, 0);
        }

        /// <summary>
        /// Connects keyboard and mouse handling of the sequence box, sends focus from the number
        /// columns back to it, and makes the control react to its own SequenceChanged event.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_txtSeqWindow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtSeqWindow_KeyPress);
            m_txtSeqWindow.KeyDown += new System.Windows.Forms.KeyEventHandler(txtSeqWindow_KeyDown);
            m_txtSeqWindow.MouseDown += new System.Windows.Forms.MouseEventHandler(txtSeqWindow_MouseDown);
            m_txtSeqWindow.MouseMove += new System.Windows.Forms.MouseEventHandler(txtSeqWindow_MouseMove);
            m_txtSeqWindow.SelectionChanged += new System.EventHandler(txtSeqWindow_SelectionChanged);
            // Both number columns share one handler that moves focus back to the sequence box, so
            // the caret never stays in them.
            m_txtStartLineNum.Enter += new System.EventHandler(txtStartLineNum_Enter);
            m_txtEndLineNum.Enter += new System.EventHandler(txtStartLineNum_Enter);
            // Self-subscription: each OnSequenceChanged reloads the chain string from SequenceData
            // and rebuilds the text.
            this.SequenceChanged += new System.EventHandler(objSample_SequenceChanged);
            this.Enter += new System.EventHandler(ctrlSequenceWindow_Enter);
            this.Load += new System.EventHandler(ctrlSequenceWindow_Load);
            this.SizeChanged += new System.EventHandler(ctrlSequenceWindow_SizeChanged);
        }

		#region Properties
        /// <summary>
        /// Current terminal labels, switched between the protein and the oligo pair by
        /// FormatSequence. Both pairs are eleven and ten characters long, so the index arithmetic
        /// does not change with the sequence type.
        /// </summary>
        private string m_stringNterm = " N-term    ";
        private string m_stringCterm = " C-term   ";
        /// <summary>
        /// Local copy of the shown chain. Edit paths change it together with SequenceData, then the
        /// reload in objSample_SequenceChanged replaces it with the stored chain.
        /// </summary>
        private string m_stringSequence = "";
        /// <summary>
        /// Residues per word and text characters per word: each residue takes its letter and one
        /// following character, plus one gap per word, so 5 × 2 + 1 = 11. The N-terminal label is
        /// also eleven characters, which is why 11 is the text index of the first residue
        /// throughout.
        /// </summary>
        private int m_sequenceWordSize = 5;
        private int m_txtboxWordSize = 11; 
        /// <summary>
        /// Cursor restored after each wait cursor.
        /// </summary>
        private Cursor m_txtCursor = Cursors.IBeam;

        [System.ComponentModel.Browsable(false)]        
        public IPSetSequenceDefinition SequenceData 
        { 
            get { return m_sequenceData;}
            // Assigning does not redraw; the text is rebuilt when CurrentChainIndex is set or a
            // formatting method runs.
            set { m_sequenceData = value;}
        }

        /// <summary>
        /// Setting this is the normal way to show a chain: it reloads the string from SequenceData
        /// and rebuilds the text.
        /// </summary>
        public int CurrentChainIndex
        {
            get { return m_chainIndex; }
            set 
            { 
                m_chainIndex = value; 
                // The reload is skipped once after a local edit, since the SequenceChanged handler
                // already did it; the flag is cleared in either case.
                if(!m_seqChange)
                    UpdateSequence();
                m_seqChange = false;
            }
        }

        public ISequenceCoverageResults MatchResult
        {
            get { return m_matchResult; }
            set { m_matchResult = value; }
        }

        /// <summary>
        /// True only with a match result holding at least one location; FormatSeqRtfFormat then
        /// turns uncovered residues gray.
        /// </summary>
        public bool IsSequenceCovered
        {
            get
            {
                if(m_matchResult == null) return false;
                if(m_matchResult.locations.Count == 0) return false;
                return true;
            }
        }

		/// <summary>
		/// Getting the positions of modifications present in the selected Chain
		/// </summary>
		/// <returns>ArrayList</returns>
		/// 
		public ArrayList GetModificationsPositions()
		{
			// Returns this chain's modification positions without the chain letter: residues as
			// 1-based numbers, the termini as "^" and "$".
			ArrayList positions = new ArrayList();
			// The chain ID is the first character of the chain name; stored positions start with
			// it, e.g. "A12", "A^" or "A$".
			string chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0,1);
            ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>();//2007-06-07
            int iCount = modnCollection.Count;
            if(iCount!=0)
            {
                foreach(PSetSequenceModification mod in modnCollection)
                {
			        string modChain = mod.Position.Substring(0,1);
			        if(string.Compare(chainID,modChain) == 0)
			        {
				        positions.Add(mod.Position.Substring(1));		
			        }
                }
            }
			return positions;

		}

		public ArrayList GetLinksPositions()
		{
			ArrayList positions = new ArrayList();
			string chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0,1);
            // Links are read only when at least one chain sequence exists.
            int icount = m_sequenceData.ChainSequences.Count;
            if (icount != 0)
            {
                ICoreList<PSetSequenceLinks> linksCollection = m_sequenceData.GetSequenceLinks<PSetSequenceLinks>();//2007-06-07
                foreach (PSetSequenceLinks linkDefinition in linksCollection)
                {
                    // Each link gives one entry: "12#" when only its start is on this chain,
                    // "12#30#" when both ends are, "30#" when only the end is, and "" when
                    // neither. UpdateModLinkAnnotations splits these on '#'.
                    string linkString = "";
                    string chainIdStart = linkDefinition.StartPosition.Substring(0, 1);
                    if (string.Compare(chainID, chainIdStart) == 0)
                    {
                        linkString = linkDefinition.StartPosition.Substring(1) + "#";
                    }

                    string chainIdEnd = linkDefinition.EndPosition.Substring(0, 1);
                    if(string.Compare(chainID, chainIdEnd) == 0)
                    {
                        linkString = linkString + linkDefinition.EndPosition.Substring(1) + "#";
                    }
                    // Links on other chains still add an empty entry, so the list has one item per
                    // link.
                    positions.Add(linkString);
                }
            }
			return positions;
		}

		/// <summary>
		/// Shifts this chain's modification and link positions after an insert or delete.
		/// nSartIndex is the 0-based index of the change and positions are 1-based, so a position p
		/// moves only when p &gt; nSartIndex. Example: inserting two residues at index 3 (before
		/// residue 4) moves A4 to A6 and leaves A3; removing indexes 3 and 4 moves A7 to A5.
		/// Terminal positions "^" and "$" never move.
		/// </summary>
		private void UpdateModLinkPosition(int nSartIndex,int nOffset, bool IsTextAddded)
		{
			string chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0,1);
			ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>();//2007-06-07
			foreach(PSetSequenceModification mod in modnCollection)
			{
				if(mod.Position.Substring(0,1) == chainID)
				{
					string modNo = mod.Position.Substring(1);
					if(modNo == "^" || modNo == "$")
						continue;
					// Any other non-numeric position makes int.Parse throw; SequenceInsert and
					// SequenceDelete catch and trace it.
					int modPos = int.Parse(modNo);
					if(modPos > nSartIndex)
					{
						if(IsTextAddded)
							modPos = modPos + nOffset;
						else
							modPos = modPos - nOffset;
						mod.Position = chainID + System.Convert.ToString(modPos);
					}
				}
			}
            ICoreList<PSetSequenceLinks> linkCollection = m_sequenceData.GetSequenceLinks<PSetSequenceLinks>();
            foreach (PSetSequenceLinks link in linkCollection)
            {
                if (link.StartPosition.Substring(0, 1) == chainID)
                {
                    string linkNo = link.StartPosition.Substring(1);
                    // A terminal or earlier start is left alone, and the end is checked
                    // independently below.
                    if (linkNo != "^" && linkNo != "$" && int.Parse(linkNo) > nSartIndex)
                    {
                        int startPos = int.Parse(linkNo);
                        if (IsTextAddded)
                            startPos = startPos + nOffset;
                        else
                            startPos = startPos - nOffset;
                        link.StartPosition = chainID + startPos.ToString();
                    }
                }
                if (link.EndPosition.Substring(0, 1) == chainID)
                {
                    string linkNo = link.EndPosition.Substring(1);
                    // A terminal end ends this link's handling with continue; its start was
                    // already handled above.
                    if (linkNo == "^" || linkNo == "$")
                        continue;
                    int endPos = int.Parse(linkNo);
                    if (endPos > nSartIndex)
                    {
                        if (IsTextAddded)
                            endPos = endPos + nOffset;
                        else
                            endPos = endPos - nOffset;
                        link.EndPosition = chainID + endPos.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes this chain's residue modifications whose 1-based position p satisfies nFromIndex
        /// &lt; p &lt;= nToIndex, which is the residues at 0-based indexes nFromIndex through
        /// nToIndex - 1. Example: (2, 4) removes A3 and A4.
        /// </summary>
        private void RemoveModificationsInRange(int nFromIndex, int nToIndex)
        {
            ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>();
            int iCount = modnCollection.Count;

            string chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0, 1);
            int i = 0;
            // Index loop rather than foreach because RemoveAt shifts later items down: after a
            // removal i stays put and the count is read again.
            while (i < iCount)
            {
                PSetSequenceModification mod = modnCollection[i];
                if (mod.Position.Substring(0, 1) == chainID)
                {
                    string modPos = mod.Position.Substring(1);
                    if (modPos == "^" || modPos == "$") {i++;continue;}
                    int modIndex = int.Parse(modPos);
                    if (modIndex > nFromIndex && modIndex <= nToIndex)
                    {
                        modnCollection.RemoveAt(i);
                        iCount = modnCollection.Count;
                    }
                    else i++;
                }
                else i++;
            }
        }

        /// <summary>
        /// Removes every link with either end on this chain inside the same range as
        /// RemoveModificationsInRange, (nFromIndex, nToIndex] in 1-based positions. A link whose
        /// both ends match is removed once.
        /// </summary>
        private void RemoveLinksInRange(int nFromIndex, int nToIndex)
        {
            ICoreList<PSetSequenceLinks> linkCollection = m_sequenceData.GetSequenceLinks<PSetSequenceLinks>();
            int iCount = linkCollection.Count;
            string chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0, 1);
            int i = 0;
            while (i < iCount)
            {
                PSetSequenceLinks link = linkCollection[i];
                bool bDeleted = false;
                if (link.StartPosition.Substring(0, 1) == chainID)
                {
                    int linkStartPos;
                    // TryParse fails for "^" and "$", so links anchored at a terminus are never
                    // removed here.
                    if (int.TryParse(link.StartPosition.Substring(1), out linkStartPos) && linkStartPos > nFromIndex && linkStartPos <= nToIndex)
                    {
                        linkCollection.RemoveAt(i);
                        iCount = linkCollection.Count;
                        bDeleted = true;
                    }
                }
                // After a removal the item now at i is a different link, so the end check is
                // skipped and i is not advanced.
                if (!bDeleted)
                {
                    if (link.EndPosition.Substring(0, 1) == chainID)
                    {
                        int linkEndPos;
                        if (int.TryParse(link.EndPosition.Substring(1), out linkEndPos) && linkEndPos > nFromIndex && linkEndPos <= nToIndex)
                        {
                            linkCollection.RemoveAt(i);
                            iCount = linkCollection.Count;
                        }
                        else i++;
                    }
                    else i++;
                }                
            }
        }
       /// <summary>
       /// check if putative modification exists for current chain
       /// </summary>
       /// <param name="modPosition"></param>
       /// <returns></returns>
		public int IsModificationPresentAt(string modPosition)
		{
			
            // Compares the whole position string, chain letter included, so "A12" and "B12"
            // differ. Returns the collection index of the first match or -1.
            ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>(); ;
			int iCount = modnCollection.Count;
			
			for(int i = 0 ; i < iCount ; i ++)
			{
				PSetSequenceModification mod = modnCollection[i] ;
				if(mod.Position == modPosition)
					return i;
			}
			return -1;
		}

        public int IsLinkPresentAt(string linkPosition)
        {
            // Returns the index of the first link whose start or end equals linkPosition exactly,
            // chain letter included, or -1.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                ICoreList<PSetSequenceLinks> linkCollection = m_sequenceData.GetSequenceLinks<PSetSequenceLinks>();
                int iCount = linkCollection.Count;

                for (int i = 0; i < iCount; i++)
                {
                    PSetSequenceLinks link = linkCollection[i];
                    if (link.StartPosition == linkPosition || link.EndPosition == linkPosition)
                        return i;
                }
				return -1;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Check if any putative modification is present in range
        /// </summary>
        /// <param name="modPosition"></param>
        /// <returns></returns>
		public int IsModificationPresentAt(string modPosition, out string modName, out bool isVariableMod)
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Collects every modification at exactly this position: names are joined with
                // commas, each variable one followed by the localized "Variable" text, and the
                // trailing comma is removed. Example: M1 (variable) and M2 give "M1", the Variable
                // text, ",M2". Returns 1 when anything matched, -1 otherwise, never an index.
                bool bFound = false;
                modName = string.Empty;
                isVariableMod = false;
                ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>(); ;
                int iCount = modnCollection.Count;

                for (int i = 0; i < iCount; i++)
                {
                    PSetSequenceModification mod = modnCollection[i];
                    if (mod.Position == modPosition)
                    {
                        modName = modName + mod.ModificationName;
                        isVariableMod = mod.IsVariableModification;
                        if (isVariableMod)
                            modName = modName + BaseUtilities.GetResourceString("Variable", true);
                        modName = modName + ModificationDelimiter;
                        bFound = true;
                    }
                }

                if (bFound)
                {
                    modName = modName.Remove(modName.Length - 1, 1);
					isVariableMod = false;
                    return 1;
                }
					
                return -1;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Check if any putative link is present in range 
        /// </summary>
        /// <param name="modPosition"></param>
        /// <returns></returns>
		public int IsLinkPresentAt(string linkPosition, out string linkName, out string startPos, out string endPos)
		{

            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Same search as the one-argument form, additionally returning the matched link's
                // name and both end positions for the tooltip.
                linkName = string.Empty;
                startPos = string.Empty;
                endPos = string.Empty;

                ICoreList<PSetSequenceLinks> linkCollection = m_sequenceData.GetSequenceLinks<PSetSequenceLinks>();
                int iCount = linkCollection.Count;

                for (int i = 0; i < iCount; i++)
                {
                    PSetSequenceLinks link = linkCollection[i];
                    if (link.StartPosition == linkPosition || link.EndPosition == linkPosition)
                    {
                        linkName = link.LinkName;
                        startPos = link.StartPosition;
                        endPos = link.EndPosition;
                        return i;
                    }
                }
                return -1;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

		}

		public void RemoveModificationAt(int nModCollectionIndex)
		{

            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Takes a collection index as returned by IsModificationPresentAt. An index at or
                // beyond Count does nothing; otherwise SequenceChanged follows, which rebuilds the
                // text.
                ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>();
                int iCount = modnCollection.Count;

                if (nModCollectionIndex < iCount)
                {
                    modnCollection.RemoveAt(nModCollectionIndex);
                    OnSequenceChanged();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

		}

		public void RemoveLinkAt(int nLinkCollectionIndex)
		{
            
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Same as RemoveModificationAt, for the link collection.
                ICoreList<PSetSequenceLinks> linkCollection = m_sequenceData.GetSequenceLinks<PSetSequenceLinks>();
                int iCount = linkCollection.Count;

                if (nLinkCollectionIndex < iCount)
                {
                    linkCollection.RemoveAt(nLinkCollectionIndex);
                    OnSequenceChanged();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Lists this chain's residue modifications in (nStartIndex, nToIndex] as "pos:name," with
        /// positions relative to the range, the first residue of the range being 1. Example: range
        /// (10, 20) and a modification at A12 give "2:Name,". The trailing comma stays;
        /// SequencePaste reads this format back.
        /// </summary>
        public string GetModificationsInRange(int nStartIndex, int nToIndex)
        {

            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            string strMods = "";
            try
            {
                ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>();
                int iCount = modnCollection.Count;

                string chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0, 1);
                for (int i = 0; i < iCount; i++)
                {
                    PSetSequenceModification mod = modnCollection[i];
                    if (mod.Position.Substring(0, 1) == chainID)
                    {
                        string modNo = mod.Position.Substring(1);
                        if (modNo == "^" || modNo == "$")
                            continue;
                        int modPos = int.Parse(modNo);
                        if (modPos > nStartIndex && modPos <= nToIndex)
                        {
                            modPos = modPos - nStartIndex;
                            string wstrMod = System.Convert.ToString(modPos) + ":" + mod.ModificationName + ",";
                            strMods = strMods + wstrMod;
                        }
                    }
                }

                return strMods;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }


        /// <summary>
        /// Returns the digest index where digest end position matches with <b>position</b>,
        /// if digest is not present int current chain return -1;
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
		public int IsDigestPresentAfter(string chain, int position)
		{
			
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Scans each location of each digest for one on this chain, compared by full chain
                // name, ending at the 1-based position. Returns the digest's index, or -1 when
                // none matches or there is no digest list. Callers pass index + 1 to ask about the
                // cut after 0-based residue index.
                DigestInformationCollection digestList = m_sequenceData.DigestList;                                                               
                if (digestList == null)
                    return -1;
                int iCount = digestList.Count;

                for (int i = 0; i < iCount; i++)
                {
                    DigestLocationCollection Locations = digestList[i].Locations;
                    int iCountLocation = Locations.Count;
                    for (int nLoc = 0; nLoc < iCountLocation; nLoc++)
                    {
                        if (string.Compare(chain, Locations[nLoc].ChainName) == 0 && Locations[nLoc].SeqEndPosition == position)
                        {
                            return i;
                        }
                    }
                }
                return -1;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }            
		}

		/// <summary>
		/// Returns matchIndex if the position lies in matched location
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public virtual int IsCoveredInMatching(string chain, int position)
		{

            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Without a match result nothing is covered.
                if (m_matchResult == null)
                    return -1;

                DigestLocationCollection dcMatchedPeptides = m_matchResult.locations;
                int iCount = dcMatchedPeptides.Count;

                for (int i = 0; i < iCount; i++)
                {
                    // Only the first character of each chain name is compared, and both bounds are
                    // inclusive: a location 5..9 covers positions 5 through 9.
                    string strChainId = dcMatchedPeptides[i].ChainName.Substring(0, 1);
                    string seqChainId = chain.Substring(0, 1);
                    if (string.Compare(strChainId, seqChainId) == 0 && dcMatchedPeptides[i].SeqStartPosition <= position && dcMatchedPeptides[i].SeqEndPosition >= position)
                        return i;
                }
                return -1;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

		}

		/// <summary>
		/// Returns the current selected position of the selected Amino acid
		/// </summary>
		/// <returns></returns>
		public string SelectedPosition()
		{
			
			// Returns "" with no selection, "-1" when the selection is exactly the N-terminal
			// label and "-2" for the C-terminal label, after removing padding spaces. Otherwise it
			// gives the 1-based position of the residue at the selection start as text, or "0"
			// when that start lies outside the sequence. Example: a selection starting at text
			// index 13 is sequence index 1 and returns "2".
			string position = m_txtSeqWindow.SelectedText;	
			if(position.Equals(string.Empty))
				return string.Empty;

			string seqCterm = m_stringCterm.Replace(" ", "");
            string seqNterm = m_stringNterm.Replace(" ", "");
            position = position.Replace(" ","");
			if(position.Equals(seqNterm))
				return "-1";
			else if(position.Equals(seqCterm))
				return "-2";
			else
			{
				int txtIndex = m_txtSeqWindow.SelectionStart;
				int seqIndex = ConvertTxtIndexToSeqIndex(txtIndex);
				if(seqIndex >= 0 && seqIndex < m_sequenceData.ChainSequences[CurrentChainIndex].Length)
					seqIndex++;
				else 
					seqIndex = 0; 
				position = seqIndex.ToString();
				return position;

			}
		}

		public bool AllowUserToEdit
		{
			set 
			{ 
				// true only clears ReadOnly; false also detaches the KeyPress and KeyDown
				// handlers, so the control's own key processing stops, and keeps the background
				// white.
				if (value == true)
				{
					m_txtSeqWindow.ReadOnly = false;
				}
				else
				{
					m_txtSeqWindow.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(txtSeqWindow_KeyPress);
                    m_txtSeqWindow.KeyDown -=new System.Windows.Forms.KeyEventHandler(txtSeqWindow_KeyDown);
					m_txtSeqWindow.ReadOnly = true;
					m_txtSeqWindow.BackColor = Color.White;
				}
			}		
		}

        /// <summary>
        /// Return true if some region of sequence is highlighted
        /// </summary>
        /// <returns></returns>
        public bool IsSequenceHighlighted()
        {
            // Any selected character counts, label text included.
            if (m_txtSeqWindow.SelectedText.Length > 0)
                return true;
            return false;
        }


		#endregion
		
		#region For DNA and RNA
		#region declaration
		// Array List Containing List of Valid nucleotides
		public ArrayList m_ValidNucleotides = null;
		#endregion

		#region  Properties
		/// <summary>
		/// Gets or sets the List of valid nucleotides. If it is null you don't have to 
		/// change the defualt behaviour
		/// </summary>
		public ArrayList ValidNucleotides
		{
			// When set, IsAminoAcidSymbol accepts exactly the characters whose one-letter strings
			// are in this list, instead of asking the chemistry dictionary.
			get { return m_ValidNucleotides; }
			set { m_ValidNucleotides = value; }
		}
		/// <summary>
		/// Gets or sets the CurrentSequence
		/// </summary>
		public string CurrentSequenceString
		{
			// Setting this changes neither SequenceData nor the display, and the next reload from
			// SequenceData overwrites it.
			get { return m_stringSequence; }
			set { m_stringSequence = value; }
		}


		#endregion
		#endregion

		#region Event Handler

        private void txtSeqWindow_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // A key is accepted only when editing is enabled and its upper-case form is a
                // valid residue symbol.
                if (m_editDisabled == false)
                {
                    int indexSelStart = m_txtSeqWindow.SelectionStart;

                    if (this.IsAminoAcidSymbol(char.ToUpper(e.KeyChar)))
                    {
                        // A caret on a residue letter maps to that residue and a caret on the
                        // following gap to the next one, so the new residue goes in front of it.
                        int seqIndex = ConvertTxtIndexToSeqIndex(indexSelStart);
                        // Typing over a selection first removes the selected residues, with their
                        // modifications and links, from both copies.
                        if (m_txtSeqWindow.SelectionLength != 0)
                        {
                            int selEndIndex = indexSelStart + m_txtSeqWindow.SelectionLength;
                            int seqSelEndIndex = ConvertTxtIndexToSeqIndex(selEndIndex);
                            // Selection length in residues, not in text characters: text 11 to 22
                            // is sequence 0 to 5, five residues.
                            int selLength = seqSelEndIndex - seqIndex;
                            this.m_stringSequence = m_stringSequence.Remove(seqIndex, selLength);
                            this.SequenceDelete(seqIndex, seqSelEndIndex);
                        }
                        string sAminoAcid = char.ToUpper(e.KeyChar).ToString();
                        this.m_stringSequence = m_stringSequence.Insert(seqIndex, sAminoAcid);
                        // SequenceInsert shifts later modification and link positions before
                        // inserting into SequenceData.
                        this.SequenceInsert(seqIndex, sAminoAcid);
                        // Raises SequenceChanged, whose own handler reloads the chain and rebuilds
                        // the RTF text.
                        this.TextChangesDone();
						// Set after the rebuild so the next CurrentChainIndex assignment does not
						// rebuild a second time.
						this.m_seqChange = true;
                        // ConvertSeqIndexToTxtIndex(k) returns the text index of residue k + 1, so
                        // the caret lands just after the inserted residue.
                        m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(seqIndex);

                        // Scroll the outer panel so the caret stays in view.
                        Point ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(m_txtSeqWindow.SelectionStart);
                        m_panelSequenceBox.AutoScrollPosition = ptScrollPos;
                    }
                }
                // Always handled, even for rejected keys, so the box never inserts a character
                // itself; the text changes only through the rebuild.
                e.Handled = true;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void txtSeqWindow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {           
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                int indexSelStart = m_txtSeqWindow.SelectionStart;

                switch (e.KeyCode)
                {
                    // Records the selection anchor; the Shift+arrow cases grow or shrink the
                    // selection relative to it.
                    case Keys.ShiftKey:
                        this.m_positionOfShiftKeyDown = indexSelStart;
                        e.Handled = true;
                        break;
                    case Keys.Back:
                        // Backspace works only when the caret is past the first residue (text
                        // index 11) and removes the residue before the caret. Example: a caret at
                        // text 15 is residue 2, so residue 1 is removed and the caret goes to
                        // ConvertSeqIndexToTxtIndex(0) = 13, the slot now holding the former
                        // residue 2.
                        if (m_editDisabled == false && m_txtboxWordSize < indexSelStart)
                        {
                            int seqIndex = ConvertTxtIndexToSeqIndex(indexSelStart);                            
                            m_stringSequence = m_stringSequence.Remove(seqIndex - 1, 1);
                            this.SequenceDelete(seqIndex - 1, seqIndex);
                            this.TextChangesDone();
							this.m_seqChange = true;
                            seqIndex--;
                            m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(seqIndex - 1);

                            Point ptBackScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(m_txtSeqWindow.SelectionStart);
                            m_panelSequenceBox.AutoScrollPosition = ptBackScrollPos;
                        }
                        e.Handled = true;
                        break;
                    case Keys.Delete:
                        if (m_editDisabled == false)
                        {
                            // Forward delete of the residue at the caret or of the selection; see
                            // SequenceDelete().
                            this.SequenceDelete();
                        }
                        e.Handled = true;
                        break;
                    case Keys.PageUp:
                    case Keys.PageDown:
						// Paging is left to the box.
						e.Handled = false;
                        break;
                    case Keys.Home:
						// On the first line Home goes to the first residue instead of into the
						// N-terminal label; on later lines the box handles it.
						int lineNo = m_txtSeqWindow.GetLineFromCharIndex(indexSelStart);
                        if (lineNo == 0)
                        {
                            m_txtSeqWindow.SelectionStart = m_txtboxWordSize;
                            e.Handled = true;
                        }
                        else
							e.Handled = false;
                        break;
                    case Keys.End:
						int lineNum = m_txtSeqWindow.GetLineFromCharIndex(indexSelStart);
						// On the second-to-last line End jumps just past the last residue when the
						// last line begins with the C-terminal label, meaning the residues ended
						// on this line. The label is compared over its ten characters.
						if(m_txtSeqWindow.Lines.Length - 2 == lineNum)
						{

							int index = m_txtSeqWindow.Lines.Length -1; 
							string lastline = m_txtSeqWindow.Lines[index];
							lastline = lastline.Substring(0, 10);
							int iCompare = string.Compare(m_stringCterm, lastline);
							if(iCompare == 0)
							{
								int seqIndex = m_stringSequence.Length - 1;
								m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(seqIndex);
								e.Handled = true;
							}
							else
								e.Handled = false;
						}
						else if(m_txtSeqWindow.Lines.Length - 1 == lineNum) 
						{
							// On the last line End goes just past the last residue, before the
							// C-terminal label.
							int seqIndex = m_stringSequence.Length - 1;
							m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(seqIndex);
							e.Handled = true;
						}
						else 
							e.Handled = false;
                        break;
                    case Keys.Down:
                        // Down moves by m_txtboxCharsPerLine characters, one full line, which
                        // keeps the column because full lines have the same length.
                        if (e.Shift == true)
                        {
                            int stepChars = 0;
                            // Shift+Down: when the moving point is before the anchor, the
                            // selection start moves down; otherwise its end does. If the start
                            // passes the anchor, the selection is rebuilt to run from the anchor.
                            if (indexSelStart < this.m_positionOfShiftKeyDown)
                            {
                                stepChars = indexSelStart + this.m_txtboxCharsPerLine;
                            }
                            else
                            {
                                stepChars = indexSelStart + m_txtSeqWindow.SelectionLength;
                                stepChars = stepChars + this.m_txtboxCharsPerLine;
                            }

                            if (stepChars < this.m_positionOfShiftKeyDown)
                            {
                                m_txtSeqWindow.SelectionStart = stepChars;
                                m_txtSeqWindow.SelectionLength = (this.m_positionOfShiftKeyDown - stepChars);
                                indexSelStart = m_txtSeqWindow.SelectionStart;
                            }
                            else
                            {
                                m_txtSeqWindow.SelectionStart = m_positionOfShiftKeyDown;

                                // The end is clamped to just past the last residue, so the
                                // C-terminal label is never selected.
                                int nEnd = this.ConvertSeqIndexToTxtIndex(m_stringSequence.Length - 1);// cannot select more than number of chars in last line
                                if (stepChars > nEnd)
                                    m_txtSeqWindow.SelectionLength = (nEnd - this.m_positionOfShiftKeyDown);
                                else
                                    m_txtSeqWindow.SelectionLength = (stepChars - this.m_positionOfShiftKeyDown);

                                // Track the moving end of the selection for scrolling.
                                indexSelStart = m_txtSeqWindow.SelectionStart + m_txtSeqWindow.SelectionLength-1;
                            }
                        }
                        else
                        {
							// Plain Down moves one line, or to just past the last residue when
							// that would go beyond it.
							int stepChars = indexSelStart + m_txtboxCharsPerLine;
							int nEnd = this.ConvertSeqIndexToTxtIndex(m_stringSequence.Length - 1);// cannot select more than number of chars in last line
							if(stepChars > nEnd)
								m_txtSeqWindow.SelectionStart = nEnd;
							else 
								m_txtSeqWindow.SelectionStart = stepChars;
                            m_txtSeqWindow.SelectionLength = 0;
                            indexSelStart = m_txtSeqWindow.SelectionStart;
                        }
                        Point ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(indexSelStart);
                        m_panelSequenceBox.AutoScrollPosition = ptScrollPos;
                        e.Handled = true;
                        break;
                    case Keys.Up:
                        
						// Mirror of Down, with the lower bound at text index 11, the first
						// residue, so the caret and selection never enter the N-terminal label.
						if (e.Shift == true)
                        {
							int stepChars = 0;
							if(indexSelStart < this.m_positionOfShiftKeyDown)
							{
								stepChars = indexSelStart - this.m_txtboxCharsPerLine;
							}
							else
							{
                                stepChars = indexSelStart + m_txtSeqWindow.SelectionLength;
                                stepChars = stepChars - this.m_txtboxCharsPerLine;
							}

                            if (stepChars < this.m_positionOfShiftKeyDown)
                            {
                                if (this.m_txtboxWordSize > stepChars) /* positions less than the actual sequence selction start*/
                                {
                                    m_txtSeqWindow.SelectionStart = this.m_txtboxWordSize;
                                    m_txtSeqWindow.SelectionLength =( this.m_positionOfShiftKeyDown) - this.m_txtboxWordSize;
                                }
                                else
                                {
                                    m_txtSeqWindow.SelectionStart = stepChars;
                                    m_txtSeqWindow.SelectionLength =( this.m_positionOfShiftKeyDown - stepChars);
                                }
                                indexSelStart = m_txtSeqWindow.SelectionStart;
                            }
                            else
                            {
                                m_txtSeqWindow.SelectionStart = m_positionOfShiftKeyDown;
                                m_txtSeqWindow.SelectionLength = (stepChars - this.m_positionOfShiftKeyDown);
                                indexSelStart = m_txtSeqWindow.SelectionStart + m_txtSeqWindow.SelectionLength-1;
                            }
                        }
                        else
                        {
							int stepChars = indexSelStart - this.m_txtboxCharsPerLine;
                            if (this.m_txtboxWordSize > stepChars)/* positions less than the actual sequence selction start*/
                                m_txtSeqWindow.SelectionStart = this.m_txtboxWordSize;
                            else
							    m_txtSeqWindow.SelectionStart = stepChars;
                            m_txtSeqWindow.SelectionLength = 0;
                            indexSelStart = m_txtSeqWindow.SelectionStart;
                        }
                        ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(indexSelStart);
                        m_panelSequenceBox.AutoScrollPosition = ptScrollPos;                    
                        e.Handled = true;

						break;
                    case Keys.Right:
                        // Right moves from residue k to k + 1 by converting back to text, which
                        // skips gap and word-gap characters. Nothing happens when the caret is
                        // outside the sequence.
                        int seqIndexRight = ConvertTxtIndexToSeqIndex(indexSelStart);
                        if (seqIndexRight > -1 && seqIndexRight < this.m_stringSequence.Length)
                        {
                            if (e.Shift == true)
                            {
                                // A moving start before the anchor advances one residue, shrinking
                                // the selection from the left.
                                if (indexSelStart < this.m_positionOfShiftKeyDown)
                                {
                                    m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(seqIndexRight);
                                    m_txtSeqWindow.SelectionLength = (this.m_positionOfShiftKeyDown - m_txtSeqWindow.SelectionStart);
                                    indexSelStart = m_txtSeqWindow.SelectionStart;
                                }
                                else
                                {
                                    int selLen = m_txtSeqWindow.SelectionLength;
                                    int nextTxtIndex = indexSelStart + selLen;
                                    int nextSeqIndex = ConvertTxtIndexToSeqIndex(nextTxtIndex);
                                    // The round trip snaps the selection end to the start of the
                                    // residue after the one it sits on, so the selection grows by
                                    // one residue to the right.
                                    nextTxtIndex = ConvertSeqIndexToTxtIndex(nextSeqIndex);
                                    selLen = nextTxtIndex - indexSelStart;
                                    m_txtSeqWindow.SelectionStart = this.m_positionOfShiftKeyDown;
                                    m_txtSeqWindow.SelectionLength = selLen;
                                    indexSelStart = m_txtSeqWindow.SelectionStart + m_txtSeqWindow.SelectionLength-1;
                                }
                            }
                            else
                            {
                                m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(seqIndexRight);
                                m_txtSeqWindow.SelectionLength = 0;
                                indexSelStart = m_txtSeqWindow.SelectionStart;
                            }
                            ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(indexSelStart);
                            m_panelSequenceBox.AutoScrollPosition = ptScrollPos;                            
                        }
                        e.Handled = true;
                        break;
                    case Keys.Left:
                        // Left moves from residue k to k - 1, because ConvertSeqIndexToTxtIndex(k
                        // - 2) is the text index of residue k - 1; it does nothing at residue 0.
                        int seqIndexLeft = ConvertTxtIndexToSeqIndex(indexSelStart);
                        if (seqIndexLeft > 0 && seqIndexLeft < this.m_stringSequence.Length + 1)
                        {
                            if (e.Shift == true)
                            {
                                int selLen = m_txtSeqWindow.SelectionLength;
                                // With no selection, or a moving start before the anchor, the
                                // start moves one residue left; otherwise the end retreats one
                                // residue.
                                if (indexSelStart < this.m_positionOfShiftKeyDown || selLen == 0)
                                {
                                    seqIndexLeft--;
                                    m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(seqIndexLeft-1);
                                    m_txtSeqWindow.SelectionLength = (this.m_positionOfShiftKeyDown - m_txtSeqWindow.SelectionStart);
                                    indexSelStart = m_txtSeqWindow.SelectionStart;
                                }
                                else
                                {
                                    int nextTxtIndex = indexSelStart + selLen;
                                    int nextSeqIndex = ConvertTxtIndexToSeqIndex(nextTxtIndex);
                                    nextSeqIndex--;
                                    nextTxtIndex = ConvertSeqIndexToTxtIndex(nextSeqIndex-1);
                                    selLen = nextTxtIndex - indexSelStart;
                                    m_txtSeqWindow.SelectionStart = this.m_positionOfShiftKeyDown;
                                    m_txtSeqWindow.SelectionLength = selLen;
                                    indexSelStart = m_txtSeqWindow.SelectionStart + m_txtSeqWindow.SelectionLength-1;
                                }
                            }
                            else
                            {
                                seqIndexLeft--;
                                m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(seqIndexLeft-1);
                                m_txtSeqWindow.SelectionLength = 0;
                                indexSelStart = m_txtSeqWindow.SelectionStart;
                            }
                            ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(indexSelStart);
                            m_panelSequenceBox.AutoScrollPosition = ptScrollPos;                            
                        }
                        e.Handled = true;
						break;
					case Keys.A:
						if(e.Control == true)
						{
							// Ctrl+A selects from the first to the last residue, never the labels.
							this.SequenceSelectAll();
						}
						e.Handled = true;
						break;

					case Keys.V:
						if(e.Control == true)
						{
							// Ctrl+V pastes through SequencePaste; other Ctrl combinations reach
							// the default case.
							this.SequencePaste();
						}
						e.Handled = true;
						break;
					case Keys.Escape:
						// Escape leaves link-definition mode: ModeChanged is raised first, then
						// SetMode(false) clears the pending link.
						m_defineLinkMode = false;
						ModeChanged.Invoke(sender, null);
						this.SetMode(false);
						break;
                    default:
                        // All other keys are marked handled, so the box does not act on them.
                        e.Handled = true;
                        break;
                }
            }
            catch (System.Exception exp)
            {
                // A failure while handling a key is written to the trace and goes no further.
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void txtSeqWindow_MouseDown(object sender, MouseEventArgs e)
        {          
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Stored for SetMode(true), which uses it as the link start when nothing is
                // selected.
                m_mouseClickAt.X = e.X;
                m_mouseClickAt.Y = e.Y;
                if (e.Button == MouseButtons.Right)
                {
                    // Right-button presses are passed to the owner with the original event data.
                    this.ShowContextMenu.Invoke(sender, e);
                }

                // Single left click: the caret is snapped to the start of the residue the box
                // placed it at, never inside the N-terminal label, and becomes the new anchor. A
                // click beyond the last residue snaps to just past it, or to 11 for an empty
                // sequence.
                if(e.Clicks == 1 && e.Button == MouseButtons.Left)
                {
                    int nSeqIndex = ConvertTxtIndexToSeqIndex(m_txtSeqWindow.SelectionStart);
					if (nSeqIndex > m_stringSequence.Length)// on clicking the word between nterm and first seq no
					{
						if (m_stringSequence.Length == 0)
						{
							m_txtSeqWindow.SelectionStart = m_txtboxWordSize;
						}
						else
						{
							int x = m_stringSequence.Length-1;
							int nPos = this.ConvertSeqIndexToTxtIndex(x);
							if (nPos < m_txtboxWordSize)
								m_txtSeqWindow.SelectionStart = m_txtboxWordSize;
							else
								this.m_txtSeqWindow.SelectionStart = nPos;
						}
					}
					else
					{
                        // ConvertSeqIndexToTxtIndex(nSeqIndex - 1) is the text index of residue
                        // nSeqIndex itself. An index from inside the N-terminal label gives a
                        // value below 11, raised to 11: for example -3 gives 5.
                        int nPos = this.ConvertSeqIndexToTxtIndex(nSeqIndex - 1);
                        if (nPos < m_txtboxWordSize)
                            m_txtSeqWindow.SelectionStart = m_txtboxWordSize;
                        else
                        	this.m_txtSeqWindow.SelectionStart = nPos;
					}
                    m_positionOfShiftKeyDown = m_txtSeqWindow.SelectionStart;
                    m_txtSeqWindow.SelectionLength = 0;
                }
                else if (e.Clicks >= 2 && e.Button == MouseButtons.Left)
                {
					// Double click: inside the N-terminal label the whole label is selected, so
					// SelectedPosition returns "-1"; beyond the last residue the C-terminal
					// label's word is selected; otherwise one character.
					Point pt = new Point(e.X, e.Y);
					int index = m_txtSeqWindow.GetCharIndexFromPosition(pt);
					if (index < m_txtboxWordSize)// on double clicking the word between Nterm and first residue
					{
						m_txtSeqWindow.SelectionStart = 0;
						m_txtSeqWindow.SelectionLength = m_txtboxWordSize;
					}
					else 
					{
						int x = m_stringSequence.Length-1;
						int nPos = this.ConvertSeqIndexToTxtIndex(x);
						if (index > nPos)
						{
							int nRemainder;
							// Start of the C-terminal word: one word per five residues rounded up,
							// plus the N-terminal word, times 11. Example: 12 residues give 2
							// remainder 2, so 3 + 1 = 4 words and the label starts at 44. Because
							// full lines hold whole words, this holds across line breaks.
							int y = System.Math.DivRem(m_stringSequence.Length, m_sequenceWordSize, out nRemainder);
							if (nRemainder > 0)
								y += 1;
							y +=1; //new line character
							m_txtSeqWindow.SelectionStart = y*m_txtboxWordSize;
							m_txtSeqWindow.SelectionLength = m_txtboxWordSize;
						}
						else 
							m_txtSeqWindow.SelectionLength = 1;
					}

				}
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void txtSeqWindow_MouseMove(object sender, MouseEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // The hand pointer signals that a click or selection will set the link end.
                if(m_defineLinkMode == true)
                    this.Cursor = System.Windows.Forms.Cursors.Hand;
                else
                    this.Cursor = System.Windows.Forms.Cursors.IBeam;

                m_mouseHoverAt = new Point(e.X, e.Y);
                int index = m_txtSeqWindow.GetCharIndexFromPosition(m_mouseHoverAt);
                Point pHoverCharPos = m_txtSeqWindow.GetPositionFromCharIndex(index);
                // The tooltip is computed only when the pointer lies within 200 pixels
                // horizontally, and from 50 above to 20 below, of the nearest character's
                // position.
                if( (pHoverCharPos.X + 200) >= m_mouseHoverAt.X && 
                    (pHoverCharPos.X - 200) <=m_mouseHoverAt.X &&  
                    (pHoverCharPos.Y + 20) >= m_mouseHoverAt.Y && 
                    (pHoverCharPos.Y - 50) <= m_mouseHoverAt.Y)
                {                    
                    int nIndex = ConvertTxtIndexToSeqIndex(index);
                    String chainId = m_sequenceData.Chains[CurrentChainIndex].Substring(0, 1);
                    // Lookup key: chain letter plus 1-based residue number, e.g. "A12".
                    String sStrPos = chainId + Convert.ToString(nIndex + 1);
                    m_curtooltip = string.Empty;
                    // A negative index means the pointer is over the N-terminal label, so the
                    // N-terminal "^" modification is shown.
                    if(nIndex < 0)
                    {
                        string modName;
                        bool bIsVar;
                        if(-1 < this.IsModificationPresentAt(chainId + "^",out modName, out bIsVar))
                        {
                            m_curtooltip = BaseUtilities.GetResourceString("Modified_By", true) + modName ;
							if(bIsVar)
								m_curtooltip += BaseUtilities.GetResourceString("Variable", true);
                        }
                    }
                    else if(nIndex > this.m_stringSequence.Length && index < m_txtSeqWindow.Text.Length)
                    {
                        // An index beyond the sequence but still inside the text means the
                        // C-terminal label and its "$" modification.
                        string modName;
                        bool bIsVar;
                        if(-1 < this.IsModificationPresentAt(chainId + "$",out modName, out bIsVar))
                        {
                            m_curtooltip = BaseUtilities.GetResourceString("Modified_By", true) + modName ;
                        }
                    }
                    else
                    {
                        string modName;
                        bool bIsVar;
                        // For a residue, modification text takes priority; link text appears only
                        // when no modification is at that position.
                        if(-1 < this.IsModificationPresentAt(sStrPos,out modName, out bIsVar))
                        {	
                            m_curtooltip = BaseUtilities.GetResourceString("Modified_By", true) + modName ;
                        }
                        else
                        {
                            string linkName, startPos, endPos;

                            if(-1 < IsLinkPresentAt(sStrPos, out linkName, out startPos, out endPos))
                            {
                                // Reads e.g. the Linked_By text, the link name, the From text and
                                // "A5-B20".
                                m_curtooltip = BaseUtilities.GetResourceString("Linked_By", true) + linkName + " " +BaseUtilities.GetResourceString("From", true) + " " + startPos + "-" + endPos;
                            }
                            else
                                m_curtooltip = string.Empty;                                                    
                        }
                    }
                }
                else
                    m_curtooltip = string.Empty;       
                // Set on each move; an empty string removes the tooltip.
                m_toolTip1.SetToolTip(m_txtSeqWindow, m_curtooltip);

                // Left-button drag: the selection is kept between the first residue and just past
                // the last one, measured from the anchor.
                if (e.Button == MouseButtons.Left)
                {
                    Point pt = new Point(e.X, e.Y);
                    int nIndex = m_txtSeqWindow.GetCharIndexFromPosition(pt);
                    if (nIndex < m_txtboxWordSize)
                    {
                        m_txtSeqWindow.SelectionStart = m_txtboxWordSize;
                        m_txtSeqWindow.SelectionLength = (this.m_positionOfShiftKeyDown - m_txtboxWordSize);
                    }
                    else
                    {
						int x = m_stringSequence.Length-1;
						int selectionEnd = m_txtSeqWindow.SelectionStart + m_txtSeqWindow.SelectionLength;
                        int nEnd = this.ConvertSeqIndexToTxtIndex(x);
                        if (nIndex > nEnd || selectionEnd > nEnd)
                        {
                            m_txtSeqWindow.SelectionStart = this.m_positionOfShiftKeyDown;
                            m_txtSeqWindow.SelectionLength = nEnd - this.m_positionOfShiftKeyDown;
                        }
                    }

                    // Dragging below the click point scrolls to the selection end, clamped to the
                    // last residue; otherwise it scrolls to the selection start.
                    if (this.m_mouseClickAt.Y < pt.Y)
                    {
                        int selectionEnd = m_txtSeqWindow.SelectionStart + m_txtSeqWindow.SelectionLength;

                        int nEnd = this.ConvertSeqIndexToTxtIndex(m_stringSequence.Length-1);// cannot select more than number of chars in last line
                        if (selectionEnd > nEnd)
                        {                            
                            Point ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(nEnd);
                            m_panelSequenceBox.AutoScrollPosition = ptScrollPos;
                        }
                        else
                        {
                            Point ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(selectionEnd);
                            m_panelSequenceBox.AutoScrollPosition = ptScrollPos;                        
                        }
                    }
                    else
                    {
                        Point ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(m_txtSeqWindow.SelectionStart);
                        m_panelSequenceBox.AutoScrollPosition = ptScrollPos;
                    }
                }
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void txtStartLineNum_Enter(object sender, EventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Focus always goes back to the sequence box.
                m_txtSeqWindow.Focus();
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
		#region Formatting
		private void UpdateSequence()
		{
			try
			{
				// Nothing is loaded while no chain is chosen (-1). An index past ChainSequences
				// throws and is only traced.
				int index = CurrentChainIndex;
				if(index > -1)
				{
					m_stringSequence  = m_sequenceData.ChainSequences[index];
					this.FormatSequence();
				}
			}
			catch(Exception exc)
			{
                Trace.WriteLineIf(ts.TraceError, exc.Message);
			}

		}
        private void objSample_SequenceChanged(object sender, System.EventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Runs on every SequenceChanged and, because it subscribed in the constructor,
                // before outside handlers: the local string is replaced by the stored chain and
                // the RTF text is rebuilt from it.
                int index = CurrentChainIndex;
                m_stringSequence = m_sequenceData.ChainSequences[index];
                this.FormatSequence();
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void sequenceData_ChainsInfoChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Same reload as the SequenceChanged handler, without the start and finish trace
                // lines.
                int index = CurrentChainIndex;
                m_stringSequence = m_sequenceData.ChainSequences[index];
                this.FormatSequence();
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
        }

        private void ctrlSequenceWindow_Enter(object sender, System.EventArgs e)
        {
            m_txtSeqWindow.Focus();
            // Keep the caret out of the N-terminal label when the control gains focus.
            if (m_txtSeqWindow.SelectionStart < m_txtboxWordSize)
                m_txtSeqWindow.SelectionStart = m_txtboxWordSize;
        }

        private void sequenceData_DigestionDoneEvent(object sender, System.EventArgs e)
        {
            try
            {
                // Digest arrows are part of each rebuild; any error is shown in a message box
                // rather than traced.
                AddDigestAnnotations();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, BaseUtilities.GetResourceString("Sequence_Editor_Matcher", true), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void sequenceData_RemoveDigests(object sender, System.EventArgs e)
        {
            try
            {
                // A rebuild drops digest arrows no longer present in DigestList.
                RemovePeptideAnnotation();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, BaseUtilities.GetResourceString("Sequence_Editor_Matcher", true), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void txtSeqWindow_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                // In link mode each selection change becomes the link's end on the current chain:
                // a residue number, or "-1" or "-2" for a terminal label. FormatSequence detaches
                // this handler during a rebuild, so its own selection changes do not count.
                if (m_defineLinkMode)
                {
                    string endPos = SelectedPosition();
                    if (endPos != string.Empty)
                    {
                        int index = CurrentChainIndex;
                        m_link.EndChain = m_sequenceData.Chains[index].ToString();
                        m_link.EndPosition = endPos;
                    }
                }
            }
            catch (System.Exception exp)
            {
               Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
           
        }

        private void ctrlSequenceWindow_Load(object sender, System.EventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Measures how many 'M' characters fit on one line of the box; the string has one
                // character per pixel of width, which is more than can fit.
                string wordFillStr = new String('M', m_txtSeqWindow.ClientSize.Width);
                int height;
				Graphics g = m_txtSeqWindow.CreateGraphics();
				g.MeasureString(wordFillStr, m_txtSeqWindow.Font,
                    new SizeF(m_txtSeqWindow.ClientSize.Width, m_txtSeqWindow.Font.Height),
                    StringFormat.GenericTypographic,
                    out m_txtboxCharsPerLine, out height);

                // One character fewer, then rounded down to whole eleven-character words. Example:
                // 49 fit, 48 remain, 48 / 11 = 4 words, so 44 text characters and 20 residues per
                // line.
                m_txtboxCharsPerLine--;
                m_wordsPerLine = (int)m_txtboxCharsPerLine / m_txtboxWordSize;
                m_txtboxCharsPerLine = this.m_wordsPerLine * m_txtboxWordSize;
                m_sequenceCharPerLine = m_wordsPerLine * m_sequenceWordSize;
                // Starts from an empty definition, so any SequenceData assigned before the Load
                // event is replaced here.
                this.m_sequenceData = new PSetSequenceDefinition();
                this.FormatSequence();
                // Text index 11 is the first residue, just after the N-terminal label.
                m_txtSeqWindow.SelectionStart = 11;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLine(exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }
        
        private void ctrlSequenceWindow_SizeChanged(object sender, System.EventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Paired with the call in the finally block that passes a zero handle; together
                // they bracket the relayout.
                LockWindowUpdate(this.Handle);
                int startIndex = m_txtSeqWindow.SelectionStart;
                // The inner panel is never narrower than 400 pixels; the outer panel scrolls when
                // the control is smaller.
                if (400 > m_panelSequenceBox.ClientRectangle.Width)
                {
                    m_panelUserControl.Width = 400;
                }
                else
                {
                    m_panelUserControl.Width = m_panelSequenceBox.ClientRectangle.Width;
                }

                string wordFillStr = new String('M', m_txtSeqWindow.ClientSize.Width);
                int height, width;
				Graphics g = m_txtSeqWindow.CreateGraphics();
				g.MeasureString(wordFillStr, m_txtSeqWindow.Font,
					new SizeF(m_txtSeqWindow.ClientSize.Width, m_txtSeqWindow.Font.Height),
					StringFormat.GenericTypographic,
					out width, out height);
				// The second out value here is a character count from MeasureString, not pixels;
				// two characters are dropped before dividing by 11.
				int wordsPerLine = (int)(width-2) / m_txtboxWordSize;
                // Rebuild only when the word count changes. The rebuild discards background
                // highlights, so HighlightText lets owners reapply them, and the previous caret
                // text index is put back.
                if (this.m_wordsPerLine != wordsPerLine)
                {
                    this.m_wordsPerLine = wordsPerLine;
                    this.m_txtboxCharsPerLine = this.m_wordsPerLine * m_txtboxWordSize;
                    this.m_sequenceCharPerLine = this.m_wordsPerLine * m_sequenceWordSize;                    
                    FormatSequence();
                    
                    if (HighlightText != null)
                        this.HighlightText(null,null);
                    if (startIndex > -1)
                        m_txtSeqWindow.SelectionStart = startIndex;
                }

                // Widens the start-number column by a quarter of the pixel width of the unused
                // characters on a line. Example: 49 fit and 44 are used, so dif is 5; in a
                // 490-pixel box half is 490 × 5 / 98 = 25, and the column becomes 80 + 12 = 92
                // pixels wide.
                int dif = Math.Abs(width - m_txtboxCharsPerLine);
                int half = (m_txtSeqWindow.ClientSize.Width * dif) / (2 * width);
                m_txtStartLineNum.Width = 80 + half / 2;

                Point ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(m_txtSeqWindow.SelectionStart);
                // Scroll so the caret remains visible after the relayout.
                m_panelSequenceBox.AutoScrollPosition = ptScrollPos;
            }
            catch (Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                LockWindowUpdate(new IntPtr(0));
            }
                       
        }
        #endregion

        #region sequenceFormatting

        /// <summary>
        /// Builds the same grid as FormatSeqRtfFormat as plain text, with no styling: each line is
        /// m_txtboxCharsPerLine - 1 characters of letters, gaps and word gaps, and the line break
        /// makes up the rest.
        /// </summary>
        private void FormatText()
        {
            try
            {
                int index = 0;
                int nJunk = 0;
                if (m_sequenceCharPerLine != 0)
                {
                    int remainder;
                    // Words needed: residue words rounded up plus the two label words.
                    int numRows = System.Math.DivRem(m_stringSequence.Length, m_sequenceWordSize, out remainder);
                    numRows += 2;
                    if (remainder != 0)
                        numRows = numRows + 1;

                    // Lines = words × 11 / line length, rounded up. Example: 12 residues with 4
                    // words per line need 2 + 2 + 1 = 5 words, 55 / 44 = 1 remainder 11, so 2
                    // lines.
                    m_numberOfLines = System.Math.DivRem(numRows * m_txtboxWordSize, m_txtboxCharsPerLine, out remainder);
                    if (remainder != 0)
                        m_numberOfLines = m_numberOfLines + 1;

                    string[] arrLines = new string[m_numberOfLines];
                    string[] arrStartIndex = new string[m_numberOfLines];
                    string[] arrEndIndex = new string[m_numberOfLines];

                    for (int row = 0; row < m_numberOfLines; row++)
                    {
                        // Each line starts as all spaces; letters are then written into alternate
                        // slots.
                        Char[] tempChar = new Char[m_txtboxCharsPerLine - 1];
                        Char[] tempStr = m_stringSequence.ToString().ToCharArray();
                        for (int i = 0; i < m_txtboxCharsPerLine - 1; i++)
                        {
                            tempChar[i] = ' ';
                        }

                        int startNum;
                        // With an empty sequence the line numbers read 0.
                        if (m_stringSequence.Length != 0)
                            startNum = index + 1;
                        else
                            startNum = 0;

                        string strLine = " " + startNum.ToString();
                        arrStartIndex[row] = string.Copy(strLine);

                        int looptill;
                        if (row == 0)
                        {
                            // Row 0 begins with the N-terminal label, which fills the first word,
                            // so only m_wordsPerLine - 1 words of residues follow.
                            m_stringNterm.ToCharArray().CopyTo(tempChar, 0);
                            nJunk = m_stringNterm.Length;
                            looptill = m_wordsPerLine - 1;
                        }
                        else
                        {
                            looptill = m_wordsPerLine;
                            nJunk = 0;
                        }
                        int i1 = 0; //Store last index filled
                        int j;
                        for (j = 0; j < looptill; j++)// filling sequnce
                        {
                            i1 = 0;
                            for (; i1 < m_sequenceWordSize; i1++)
                            {
                                if (index >= m_stringSequence.Length)
                                    break;
                                tempChar[nJunk] = tempStr[index];
                                // Each residue takes its letter and a following space; after a
                                // complete word one more slot is skipped, giving 11 characters per
                                // word.
                                nJunk = nJunk + 2; //Skip space after each alphabet in tempChar
                                index++;
                            }
                            if (index >= m_stringSequence.Length)
                                break;
                            else
                                nJunk++;
                        }

                        int endNum;
                        if (m_stringSequence.Length != 0)
                            endNum = index;
                        else
                            endNum = 0;
                        strLine = " " + endNum.ToString();
                        arrEndIndex[row] = string.Copy(strLine);

                        if (row == m_numberOfLines - 1)
                        {
                            if (row == 0)
                            {
                                j++;
                                if (m_stringSequence.Length != 0)
                                    j++;
                            }
                            else if (i1 != 0)
                            {
                                j++;
                            }
                            else
                            {
                                arrStartIndex[row] = "";
                                arrEndIndex[row] = "";
                            }                                

                            m_stringCterm.ToCharArray().CopyTo(tempChar, j * m_txtboxWordSize);
                        }

                        String strLibe = new String(tempChar);
                        arrLines[row] = string.Copy(strLibe);
                    }

                    this.SuspendLayout();
                    m_txtSeqWindow.SuspendLayout();
                    m_txtStartLineNum.SuspendLayout();
                    m_txtEndLineNum.SuspendLayout();

                    // The three boxes are filled together under suspended layout, so the number
                    // columns match the text lines.
                    m_txtSeqWindow.Lines = arrLines;
                    m_txtStartLineNum.Lines = arrStartIndex;//array start position
                    m_txtEndLineNum.Lines = arrEndIndex; //array end position

					// Inner panel height is one line more than the text, or the visible height if
					// larger, so the outer panel scrolls only when needed.
					int nTotalNeededHeight = (int)((m_numberOfLines + 1) * m_txtSeqWindow.Font.GetHeight());
					if(nTotalNeededHeight > m_panelSequenceBox.ClientRectangle.Height)
						m_panelUserControl.Height = nTotalNeededHeight;
					else
						m_panelUserControl.Height = m_panelSequenceBox.ClientRectangle.Height;
                    
					if (400 > m_panelSequenceBox.ClientRectangle.Width)
					{
						m_panelUserControl.Width = 400;
					}
					else
					{
						m_panelUserControl.Width = m_panelSequenceBox.ClientRectangle.Width;
					}
                    
					m_txtSeqWindow.ResumeLayout();
                    m_txtStartLineNum.ResumeLayout();
                    m_txtEndLineNum.ResumeLayout();
                    this.ResumeLayout();
                }
            }
            catch (System.Exception exp)
            {
                m_txtSeqWindow.ResumeLayout();
                m_txtStartLineNum.ResumeLayout();
                m_txtEndLineNum.ResumeLayout();
                this.ResumeLayout();
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
        }

        #region Textbox - Sequence index conversions
        protected int ConvertTxtIndexToSeqIndex(int nTextBoxIndex)
        {
            try
            {
                int nAns = 0;
                int remainder;
                int dividend = System.Math.DivRem(nTextBoxIndex + 1, m_txtboxCharsPerLine, out remainder);
                int remainder2;
                int modValue = System.Math.DivRem(remainder, m_txtboxWordSize, out remainder2);
                remainder2 = (int)(remainder2 / 2);
                nAns = (dividend * m_sequenceCharPerLine) + (modValue * m_sequenceWordSize) + remainder2;
                return nAns - 5;
            }
            catch (System.Exception exc)
            {
                Trace.WriteLineIf(ts.TraceError, exc.Message);
                throw;
            }
        }
        /// <summary>
        /// Sequence index to text index for a caret: returns the text index of residue
        /// nSequenceIndex + 1, which is also the caret just past residue nSequenceIndex, so callers
        /// pass k - 1 to reach residue k. Index + 1 is split into row, word of five and slot, the
        /// slot doubled, and 11 added for the N-terminal word. Example with 4 words per line: -1
        /// gives 11, 0 gives 13, 4 gives 22 after the word gap, 14 gives 44.
        /// </summary>
        protected int ConvertSeqIndexToTxtIndex(int nSequenceIndex)
        {
            try
            {
                int dividend, remainder;
                dividend = System.Math.DivRem(nSequenceIndex + 1, m_sequenceCharPerLine, out remainder);
                int modValue, remainder2;
                modValue = System.Math.DivRem(remainder, m_sequenceWordSize, out remainder2);
                remainder2 *= 2;
                int nAns = (dividend * m_txtboxCharsPerLine) + (modValue * m_txtboxWordSize) + remainder2;
                return nAns + 11;
            }
            catch (System.Exception exc)
            {
                Trace.WriteLineIf(ts.TraceError, exc.Message);
                throw;
            }
        }
        #endregion
        /// <summary>
        /// Keeps, in order and with case unchanged, only the characters IsAminoAcidSymbol accepts;
        /// used for the lines of FASTA text.
        /// </summary>
        private string AminoAcidsOnly(string inputString)
        {
            System.Text.StringBuilder sbAminoAcids = new System.Text.StringBuilder();
            foreach (char aChar in inputString.ToCharArray())
            {
                if (this.IsAminoAcidSymbol(aChar))
                {
                    sbAminoAcids.Append(aChar);
                }
            }
            return sbAminoAcids.ToString();
        }

        /// <summary>
        /// Checks that character is one one-letter codes for each of the 20 standard amino acids
        /// as defined by IUPAC
        /// </summary>
        /// <param name="chAcid"></param>
        /// <returns></returns>
        private bool IsAminoAcidSymbol(char chAcid)
        {
            
            try
            {
                // With a nucleotide list set, that list alone decides.
                if (this.m_ValidNucleotides != null)
                {
                    return this.IsValidNucleotideSymbol(chAcid);
                }
                // Otherwise the symbol is looked up in the shared chemistry dictionary and
                // accepted when the entry has a name and its single-letter symbol is not "^" or
                // "$", the symbols used here for the termini.
                IChemDataDictionary CDDInterface = ChemDataDictionaryStore.Dictionary;
                IAminoAcid aminoAcid = CDDInterface.GetAminoAcid(chAcid.ToString());
                if((aminoAcid!= null) && (aminoAcid.AminoAcidName != String.Empty) && (aminoAcid.AminoAcidSingleLetterSymbol != "^")
                    && (aminoAcid.AminoAcidSingleLetterSymbol != "$"))
                        return true;
                else
                    return false;
            }
            catch (System.Exception)
            {
              // Any exception from the lookup counts as an invalid symbol.
              return false;
            }
        }
        /// <summary>
        /// Returns 0 if no selection -1 if selection involves Cterm and Nterm region and 1 otherwise
        /// </summary>
        public int IsTextSelected
        {
            get
            {
                // Also -1 while editing is disabled, beyond the cases in the summary.
                if (m_editDisabled)
                    return -1;
                if (m_txtSeqWindow.SelectionLength == 0)
                {
                    return 0;
                }
                else
                {
                    // Padding spaces are removed first, so a selection equal to the bare label
                    // text, e.g. "N-term", gives -1.
                    string selText = m_txtSeqWindow.SelectedText;
                    string seqCterm = m_stringCterm.Replace(" ", "");
                    string seqNterm = m_stringNterm.Replace(" ", "");
                    selText = selText.Replace(" ", "");
                    int iCompare = string.Compare(selText, seqCterm);
                    if (iCompare == 0)
                        return -1;
                    iCompare = string.Compare(selText, seqNterm);
                    if (iCompare == 0)
                        return -1;
                    return 1;
                }
            }
        }
        #region Sample Data Update
        /// <summary>
        /// Updates SequenceData for an insert at 0-based nStartIndex: later modification and link
        /// positions are shifted first, then the chain string is changed and the list is written
        /// back through the ChainSequences setter. The caller updates the local string itself.
        /// </summary>
        private void SequenceInsert(int nStartIndex, string strText)
        {
            try
            {
                UpdateModLinkPosition(nStartIndex, strText.Length, true);
                String strSequence = m_sequenceData.ChainSequences[CurrentChainIndex];
                strSequence = strSequence.Insert(nStartIndex, strText);
                ICoreList<string> sqNseqList = m_sequenceData.ChainSequences;
                sqNseqList[CurrentChainIndex] = strSequence;
                m_sequenceData.ChainSequences = sqNseqList;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
        }
        /// <summary>
        /// Insert with a modification: after the shift, the modification is placed at the inserted
        /// residue's 1-based position, nStartIndex + 1, and replaces the name of any modification
        /// already stored at exactly that position.
        /// </summary>
        private void SequenceInsert(int nStartIndex, String strSingleCharText, string strModification)
        {
            try
            {
                UpdateModLinkPosition(nStartIndex, strSingleCharText.Length, true);
                String chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0,1);
                PSetSequenceModification modn = new PSetSequenceModification();
                modn.ModificationName = strModification;
                modn.Position = chainID + System.Convert.ToString(nStartIndex+1);
                ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>();
                int index = this.IsModificationPresentAt(modn.Position);
                if(-1 < index)
                {
                    modnCollection[index].ModificationName = modn.ModificationName;
                }
                else
                {
                    modnCollection.Add(modn);
                }

                String strSequence = m_sequenceData.ChainSequences[CurrentChainIndex];
                strSequence = strSequence.Insert(nStartIndex, strSingleCharText);
                ICoreList<string> sqNseqList = m_sequenceData.ChainSequences;
                sqNseqList[CurrentChainIndex] = strSequence;
                m_sequenceData.ChainSequences = sqNseqList;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
        }

        /// <summary>
        /// Removes 0-based residues nStartIndex through nEndIndex - 1 from SequenceData.
        /// Modifications and links on the removed residues are dropped before later positions are
        /// shifted down by the count, so no shifted position lands in the range and is dropped with
        /// them. Example: (2, 4) removes A3 and A4 and moves A7 to A5.
        /// </summary>
        private void SequenceDelete(int nStartIndex, int nEndIndex)
        {            
            try
            {
                this.RemoveModificationsInRange(nStartIndex, nEndIndex);
                this.RemoveLinksInRange(nStartIndex, nEndIndex);
                UpdateModLinkPosition(nStartIndex, nEndIndex - nStartIndex, false);
                String strSequence = m_sequenceData.ChainSequences[CurrentChainIndex];
                strSequence = strSequence.Remove(nStartIndex, (nEndIndex - nStartIndex));
                ICoreList<string> sqNseqList = m_sequenceData.ChainSequences;
                sqNseqList[CurrentChainIndex] = strSequence;
                m_sequenceData.ChainSequences = sqNseqList;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
        }
        #endregion // Sample Data Update

        #endregion // Sequence formatting

        #region Sequence formatting using Rtf
        private void FormatSequence()
        {
            // Oligo chains use 5'/3' labels and other chains N-term/C-term; both pairs have the
            // same widths, so the index arithmetic is unchanged.
            if (m_sequenceData.ProteinSequenceType == SequenceType.OLIGO)
            {
                this.m_stringNterm = "     5'    ";
                this.m_stringCterm = "     3'   ";
            }
            else
            {
                this.m_stringNterm = " N-term    ";
                this.m_stringCterm = " C-term   ";
            }

            // Wait cursor during the rebuild; the finally block restores m_txtCursor.
            m_txtSeqWindow.Cursor = Cursors.WaitCursor;
            try
            {
                this.SuspendLayout();
                this.m_panelUserControl.SuspendLayout();
                this.m_panelSequenceBox.SuspendLayout();

                // Detached during the rebuild so that its selection changes do not overwrite the
                // link end in link mode; it is attached again on the normal and the error path.
                m_txtSeqWindow.SelectionChanged -= new System.EventHandler(this.txtSeqWindow_SelectionChanged);    

                FormatSeqRtfFormat();
                // Keep the caret out of the N-terminal label.
                if (m_txtSeqWindow.SelectionStart < m_txtboxWordSize)
                    m_txtSeqWindow.SelectionStart = m_txtboxWordSize;

                m_txtSeqWindow.SelectionLength = 0;

                m_txtSeqWindow.SelectionChanged += new System.EventHandler(this.txtSeqWindow_SelectionChanged);
                m_panelSequenceBox.ResumeLayout();
                this.m_panelUserControl.ResumeLayout();
                this.ResumeLayout();
            }
            catch (Exception exc)
            {
                this.m_txtSeqWindow.SelectionChanged += new System.EventHandler(this.txtSeqWindow_SelectionChanged);
                this.m_panelSequenceBox.ResumeLayout();
                this.m_panelUserControl.ResumeLayout();
                this.ResumeLayout();
                Trace.WriteLine(exc.Message);
            }
            finally
            {
                m_txtSeqWindow.Cursor = m_txtCursor;
            }
        }

        /// <summary>
        /// Styles the current text without rebuilding it: both number columns are reset to regular,
        /// this chain's modifications become red bold italic, the terminal ones found by their
        /// label text, and each link end on this chain red bold underline.
        /// </summary>
        private void UpdateModLinkAnnotations()
        {
            m_txtSeqWindow.Cursor = Cursors.WaitCursor;
            try
            {
                Font txtFont = m_txtSeqWindow.Font;
                m_txtStartLineNum.SelectionStart = 0;
                m_txtStartLineNum.SelectionLength = m_txtStartLineNum.TextLength;
                m_txtStartLineNum.SelectionFont = new Font(txtFont.FontFamily, txtFont.Size, FontStyle.Regular);
                m_txtEndLineNum.SelectionStart = 0;
                m_txtEndLineNum.SelectionLength = m_txtEndLineNum.TextLength;
                m_txtEndLineNum.SelectionFont = new Font(txtFont.FontFamily, txtFont.Size, FontStyle.Regular);
                ArrayList modList = GetModificationsPositions();
                int iCount = modList.Count;
                for (int i = 0; i < iCount; i++)
                {
                    string modIndex = modList[i].ToString();
                    if (modIndex == "^")
                    {
                        string nterm = m_stringNterm.Replace(" ", "");
                        AddModificationAnnotation(nterm);
                    }
                    else if (modIndex == "$")
                    {
                        string cterm = m_stringCterm.Replace(" ", "");
                        AddModificationAnnotation(cterm);
                    }
                    else
                    {
                        int nModIndex = int.Parse(modIndex);
                        // Positions are 1-based and AddModificationAnnotation takes the 0-based
                        // index.
                        AddModificationAnnotation(nModIndex - 1);
                    }
                }
                ArrayList linkList = GetLinksPositions();
                iCount = linkList.Count;
                for (int i = 0; i < iCount; i++)
                {
                    char[] separator = new char[1];
                    separator[0] = '#';
                    string linkIndex = linkList[i].ToString();
                    // An entry such as "12#30#" splits into "12", "30" and a trailing empty piece
                    // that the loop bound skips; an empty entry gives no iteration.
                    string[] indexArray = linkIndex.Split(separator);
                    for (int j = 0, len = indexArray.Length -1; j < len; j++)
                    {
                        int l = indexArray[j].Length;
                        string actualSeqIndex = indexArray[j].Substring(0, l);
                        int seqIndex = int.Parse(actualSeqIndex);
                        AddLinkAnnotation(seqIndex - 1);
                    }
                }
            }
            finally
            {
                this.m_txtSeqWindow.Refresh();
                this.m_txtSeqWindow.Cursor = m_txtCursor;
            }
        }

        private void OnSequenceChanged()
        {
            // The control's own handler runs first because it subscribed in the constructor.
            EventArgs e = new EventArgs();
            if (SequenceChanged != null)
                SequenceChanged(this, e);
        }

		public void TextChangesDone()
		{
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Public entry for owners that changed SequenceData themselves and need the
                // reload.
                this.OnSequenceChanged();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
		}

        private void OnRemoveDigestResult()
        {
            EventArgs e = new EventArgs();
            if (RemoveDigestResult != null)
                RemoveDigestResult(this, e);
        }

        private void AddDigestAnnotations()
        {            
            try
            {
                // Digest arrows are part of each RTF rebuild, so adding them is a full rebuild.
                FormatSequence();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Sequence Editor-Matcher", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }            
        }

        public void AddCoverageMap()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Coverage colors come from MatchResult during the rebuild, so MatchResult has to
                // be set before this call.
                FormatSequence();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }

        /// <summary>
        /// Styles text from residue startIndex through residue endIndex, both 0-based since each is
        /// converted with k - 1, bold dark green one character at a time while keeping each
        /// character's other style bits. The first character of the matching line's entry in both
        /// number columns is styled the same.
        /// </summary>
        private void AddCoveargeAnnotation(int startIndex, int endIndex)
        {
            int sStart = this.ConvertSeqIndexToTxtIndex(startIndex - 1);
            int sEnd = this.ConvertSeqIndexToTxtIndex(endIndex - 1);
            for (int i = sStart; i <= sEnd; i++)
            {
                m_txtSeqWindow.SelectionStart = i;
                m_txtSeqWindow.SelectionLength = 1;
                Font sampleFont = m_txtSeqWindow.SelectionFont;
                FontStyle fontStyle = m_txtSeqWindow.SelectionFont.Style;
                FontStyle newStyle = fontStyle | FontStyle.Bold ;
                m_txtSeqWindow.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, newStyle);
                m_txtSeqWindow.SelectionColor = Color.DarkGreen;
                int lineNo = m_txtSeqWindow.GetLineFromCharIndex(i);
                string lineStr = m_txtStartLineNum.Lines[lineNo];
                int startIndx = m_txtStartLineNum.Text.IndexOf(lineStr);
                m_txtStartLineNum.SelectionStart = startIndx;
                m_txtStartLineNum.SelectionLength = lineStr.Length;
                m_txtStartLineNum.SelectionLength = 1;
                m_txtStartLineNum.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, newStyle);
                m_txtStartLineNum.SelectionLength = 0;
                lineStr = m_txtEndLineNum.Lines[lineNo];
                startIndx = m_txtEndLineNum.Text.IndexOf(lineStr);
                m_txtEndLineNum.SelectionStart = startIndx;
                m_txtEndLineNum.SelectionLength = lineStr.Length;
                m_txtEndLineNum.SelectionLength = 1;
                m_txtEndLineNum.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, newStyle);
                m_txtEndLineNum.SelectionLength = 0;
            }
            m_txtSeqWindow.SelectionLength = 0;

        }

        public void RemoveCoverageMap()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // The rebuild still takes coverage from MatchResult, so coverage colors vanish
                // only if MatchResult was cleared before this call.
                m_txtSeqWindow.ForeColor = System.Drawing.Color.Black;
                FormatSequence();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public virtual void FormatSeqRtfFormat()
        {
            // Nothing is built until Load or a resize has set the per-line counts.
            if (m_sequenceCharPerLine != 0)
            {
                int remainder;
                // Same line count as FormatText: residue words rounded up plus the two label
                // words, times 11, over the line length.
                int numRows = System.Math.DivRem(m_stringSequence.Length, m_sequenceWordSize, out remainder);
                numRows += 2;
                if (remainder != 0)
                    numRows = numRows + 1;

                int numberOfLines = System.Math.DivRem(numRows * m_txtboxWordSize, m_txtboxCharsPerLine, out remainder);
                if (remainder != 0)
                    numberOfLines = numberOfLines + 1;
                // Full chain name; its first character prefixes the position keys "A12", "A^" and
                // "A$".
                string chainId = m_sequenceData.Chains[CurrentChainIndex];
                int index = 0;
                string strSeq = string.Empty;
				string strStartIndx=string.Empty; 
                string strEndIndx=string.Empty;
                Char[] tempStr = m_stringSequence.ToString().ToCharArray();

                for (int row = 0; row < numberOfLines; row++)
                {

                    string startNum = string.Empty;
                    if (m_stringSequence.Length != 0)
                        startNum = System.Convert.ToString(index + 1);
                    else
                        startNum = "0";

                    int looptill;
                    //logic for lines containg Nterm
                    if (row == 0)
                    {
                        looptill = m_wordsPerLine - 1;

                        // Row 0 opens with the N-terminal label, red bold italic (color 1) when
                        // "^" is modified, otherwise in base color 4, and holds one word less of
                        // residues.
                        string modPos = chainId[0] + "^";
                        if (-1 < IsModificationPresentAt(modPos))
                        {
							strSeq = strSeq + "\\cf1\\b\\i " + this.m_stringNterm + "\\cf0\\b0\\i0 " ;
                        }
                        else 
                        {
							strSeq = strSeq + "\\cf4\\b0\\i0\\ulnone " + this.m_stringNterm + "\\cf0 " ;
                        }
                    }
                    else
                    {
                        looptill = m_wordsPerLine;
                    }

                    for (int j = 0; j < looptill; j++)// filling sequnce
                    {
                        for (int i1 = 0; i1 < m_sequenceWordSize; i1++)
                        {
                            // The sequence ran out inside a word: each missing slot is padded with
                            // two spaces so the C-terminal label starts on a word boundary. A word
                            // that had not started gets no padding.
                            if (index >= tempStr.Length)
                            {
                                for (; i1 < m_sequenceWordSize && i1 > 0; i1++)//fill with space
                                {
                                    strSeq = strSeq + "  ";
                                }
                                break;
                            }
                            else
                            {
                                string modPos = chainId[0] + System.Convert.ToString(index + 1);
                                // Style by priority: covered residues are green (color 3) and
                                // bold, underlined for a link end or italic for a modification;
                                // uncovered residues are red (color 1) bold underlined for a link
                                // or bold italic for a modification; all others use base color 4.
                                // Links take priority over modifications.
                                int n = this.IsCoveredInMatching(chainId,index+1);

								if (-1 < n )
                                {
									if(-1 < IsLinkPresentAt(modPos))
									{
		                                strSeq = strSeq + "\\cf3\\b\\ul " + tempStr[index] + "\\cf0\\b0\\ulnone ";

									}
									else 
									{
										if(-1 < IsModificationPresentAt(modPos))
			                                strSeq = strSeq +  "\\cf3\\b\\i " + tempStr[index] + "\\cf0\\b0\\i0 ";
										else
			                                strSeq = strSeq + "\\cf3\\b " + tempStr[index] + "\\cf0\\b0 ";
									}
                                }
                                else if (-1 < IsLinkPresentAt(modPos))
                                {
                                    strSeq = strSeq + "\\cf1\\b\\ul " + tempStr[index] + "\\cf0\\b0\\ulnone ";
                                }
                                else if (-1 < IsModificationPresentAt(modPos))
                                {
                                    strSeq = strSeq + "\\cf1\\b\\i " + tempStr[index] + "\\cf0\\b0\\i0 ";
                                }
                                else
                                {
                                    strSeq = strSeq + "\\cf4\\b0\\i0\\ulnone " + tempStr[index] + "\\cf0 ";
                                }

                                int digestIndex = IsDigestPresentAfter(chainId, index + 1);
                                if (index + 1 != tempStr.Length && -1 < digestIndex)
                                {
                                    strSeq = strSeq + "\\cf2\\u8595?\\cf0 ";
                                }
								else
									strSeq=strSeq+ " ";
								
                                // The five-slot loop continues until the word is full or the
                                // residues run out.
                                index++;
                            }
                        }

                        // The last word of a line ends with a paragraph mark, the others with a
                        // single space wrapped in bold codes, so each word is eleven characters
                        // either way.
                        if(j >= looptill - 1)
                        {
                            strSeq += "\\par "; //new line character
                        }
                        else
                            strSeq += "\\b  \\b0 ";

                        // After Filling sequnce check if it is last line
                        // Logic for </par> or C-term
                        if (index >= tempStr.Length)
                        {
                            // After the last residue the C-terminal label takes the next word
                            // slot, or starts the next line when a paragraph mark was just
                            // written; red bold italic when "$" is modified.
                            string modPos2 = chainId[0] + "$";
                            if (-1 < IsModificationPresentAt(modPos2))
                            {
							    strSeq = strSeq + "\\cf1\\b\\i " + this.m_stringCterm + "\\cf0\\b0\\i0 " ;
                            }
                            else 
                            {
							    strSeq = strSeq + "\\cf4\\b0\\i0\\ulnone " + this.m_stringCterm + "\\cf0 " ;
                            }
                            break;
                        }

                    }
					// strEndIndx collects each line's first residue number and strStartIndx its
					// last; they are assigned crosswise below, so the left column shows starts and
					// the right column ends. An empty sequence shows 0 in both.
					strEndIndx = strEndIndx + "\\b  \\b0 " + startNum + "\\par ";
					strStartIndx = strStartIndx + "\\b  \\b0 " + System.Convert.ToString(index) + "\\par ";
                    // Rows stop once the residues are used up, so no empty trailing lines are
                    // built.
                    if(index >= tempStr.Length)
                        break;
                }

				// Color table: 1 red, 2 blue, 3 green (0,128,0), and 4 the base color, which is
				// black without coverage and gray (128,128,128) when any coverage exists.
				string strColor = "{\\colortbl ;\\red255\\green0\\blue0;\\red0\\green0\\blue255;\\red0\\green128\\blue0;";
                if (this.IsSequenceCovered == false)
                {
					strColor += "\\red0\\green0\\blue0;}";
                }
                else
                {
					strColor += "\\red128\\green128\\blue128;}";
                }
                // Only the sequence text needs the color table; the number columns use plain RTF.
                string rtfStr = @"{\rtf1" + strColor + strSeq + "}";
                string rtfSeqNo = @"{\rtf " + strEndIndx + "}";
                string rtfScale = @"{\rtf " + strStartIndx + "}";

                m_txtSeqWindow.SuspendLayout();
                m_txtStartLineNum.SuspendLayout();
                m_txtEndLineNum.SuspendLayout();
                // Assigning Rtf replaces all text and formatting, background highlights included;
                // the caret text index is put back afterwards.
                int iSelStart = m_txtSeqWindow.SelectionStart;
                m_txtSeqWindow.Rtf = rtfStr;
                m_txtSeqWindow.SelectionStart = iSelStart;
				m_txtStartLineNum.Rtf = rtfSeqNo;//array start position
                m_txtEndLineNum.Rtf = rtfScale;	//array end position

				// Room for three extra lines here, against one in FormatText.
				int nTotalNeededHeight = (int)((numberOfLines + 3) * m_txtSeqWindow.Font.GetHeight());
				if(nTotalNeededHeight > m_panelSequenceBox.ClientRectangle.Height)
					m_panelUserControl.Height = nTotalNeededHeight;
				else
					m_panelUserControl.Height = m_panelSequenceBox.ClientRectangle.Height;

				if (400 > m_panelSequenceBox.ClientRectangle.Width)
				{
					m_panelUserControl.Width = 400;
				}
				else
				{
					m_panelUserControl.Width = m_panelSequenceBox.ClientRectangle.Width;
				}
                // Subscribers restyle after the text and panel sizes are final, before layout
                // resumes.
                if (this.CustomSequenceFormat != null)
                    this.CustomSequenceFormat(null, null);

				m_txtSeqWindow.ResumeLayout();
                m_txtStartLineNum.ResumeLayout();
                m_txtEndLineNum.ResumeLayout();
            }
        }
        #endregion // Sequence formatting using Rtf

        #endregion
		#region UIManagement

		public void UpdateUIforCL(bool createCL)
		{
			// true makes the box read-only and turns off the edit paths that check m_editDisabled;
			// false turns both back on.
			if(createCL)
			{
				m_txtSeqWindow.ReadOnly = true;
				m_editDisabled = true;
			}
			else
			{
				m_txtSeqWindow.ReadOnly = false;
				m_editDisabled = false;
			}
		}

		private bool IsValidNucleotideSymbol(char aminoAcidSymbol)
		{
			// ArrayList.Contains compares with Equals, so the list must hold one-character
			// strings; a null list accepts everything.
			if(this.m_ValidNucleotides != null && !this.m_ValidNucleotides.Contains(aminoAcidSymbol.ToString()))
				return false;
			else
				return true;
		}

		public void SetProperNTermCTerm()
		{
			FormatSequence();
		}
		public void SetMode(bool mode)
		{
			// true starts a link: the start is the selected position ("-1" or "-2" for a terminal
			// label, otherwise a 1-based residue number) or, with no selection, the residue at the
			// last mouse-down point; the end is emptied for txtSeqWindow_SelectionChanged to fill.
			// false empties the link and leaves the mode.
			ICoreList<PSetSequenceLinks> linkCollection = m_sequenceData.GetSequenceLinks<PSetSequenceLinks>();
			if (mode == true)
			{
				m_defineLinkMode = true;
				this.Cursor = Cursors.Hand;
				string startPos;
				startPos = SelectedPosition();
				if (startPos == string.Empty)
				{
					Point mousePosn = new Point();
					mousePosn = m_mouseClickAt;
					int charIndex = this.m_txtSeqWindow.GetCharIndexFromPosition(mousePosn);
					// Residue at the click point as a 1-based number; a point in the N-terminal
					// label yields zero or a negative number, e.g. text 0 gives -4.
					startPos = System.Convert.ToString(ConvertTxtIndexToSeqIndex(charIndex)+1);
				}
				m_link.EndPosition = "";
				m_link.StartPosition = startPos;
				int index = CurrentChainIndex;
				m_link.StartChain = m_sequenceData.Chains[index].ToString();
			}
			else
			{
				m_link.StartChain = string.Empty;
				m_link.EndChain = string.Empty;
				m_link.StartPosition = string.Empty;
				m_link.EndPosition = string.Empty;
				this.Cursor = Cursors.Default;
				m_defineLinkMode = false;
			}
		}

        public void ClearAllBackgroundHighlight()
        {
            int txtStart;
			int seqEnd;
			// Whitens the background from the first residue (text 11) to just past the last
			// residue and then restores the caret. Example: 12 residues with 4 words per line
			// select text 11 up to 37.
			seqEnd = this.m_stringSequence.Length-1;
			txtStart = this.ConvertSeqIndexToTxtIndex(seqEnd);
			txtStart = txtStart - 11;
			int nCurSelStart = m_txtSeqWindow.SelectionStart;
			m_txtSeqWindow.Select(11, txtStart);
            m_txtSeqWindow.SelectionBackColor = Color.White;
            m_txtSeqWindow.DeselectAll();
			m_txtSeqWindow.SelectionStart = nCurSelStart;
        }

        public void HighlightBackground(int startIndex, int endIndex, int type)
        {
			// Both indexes are 1-based residue positions: ConvertSeqIndexToTxtIndex(startIndex -
			// 2) is the text index of residue startIndex and (endIndex - 1) is just past residue
			// endIndex, so the range is inclusive. type 0 gives light cyan, any other value light
			// goldenrod yellow. The highlight lasts until the next rebuild.
			startIndex = this.ConvertSeqIndexToTxtIndex(startIndex - 2);
			endIndex = this.ConvertSeqIndexToTxtIndex(endIndex - 1);
			m_txtSeqWindow.Select(startIndex, endIndex - startIndex);
            if (type == 0)
                m_txtSeqWindow.SelectionBackColor = Color.LightCyan;
            else
                m_txtSeqWindow.SelectionBackColor = Color.LightGoldenrodYellow;
            m_txtSeqWindow.DeselectAll();
        }

        public void SetCustomTextColor(int startIndex, int endIndex, Color customColor)
        {
            // Same 1-based inclusive range as HighlightBackground; the given color is applied as
            // that range's background.
            int sStart = this.ConvertSeqIndexToTxtIndex(startIndex - 2);
            int sEnd = this.ConvertSeqIndexToTxtIndex(endIndex - 1);
            m_txtSeqWindow.Select(sStart, sEnd - sStart);
            m_txtSeqWindow.SelectionBackColor = customColor;
            m_txtSeqWindow.DeselectAll();
        }

        public Color GetBackColor(int startIndex, int endIndex)
        {
            // Selects the same range as HighlightBackground and reads its background color; the
            // selection is left in place.
            int sStart = this.ConvertSeqIndexToTxtIndex(startIndex - 2);
            int sEnd = this.ConvertSeqIndexToTxtIndex(endIndex - 1);
            m_txtSeqWindow.Select(sStart, sEnd - sStart);
            Color returnColor = m_txtSeqWindow.SelectionBackColor;
            return returnColor;
        }

        #region Annotations
        public void AddModificationAnnotation(int nIndex)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // nIndex is a 0-based residue index: ConvertSeqIndexToTxtIndex(nIndex - 1) is its
                // letter, which becomes red bold italic.
                int seqIndex = this.ConvertSeqIndexToTxtIndex(nIndex - 1);
                m_txtSeqWindow.SelectionStart = seqIndex;
                m_txtSeqWindow.SelectionLength = 1;
                Font sampleFont = m_txtSeqWindow.SelectionFont;
                FontStyle newStyle = FontStyle.Bold | FontStyle.Italic;
                m_txtSeqWindow.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, newStyle);
                m_txtSeqWindow.SelectionColor = Color.Red;
                m_txtSeqWindow.SelectionLength = 0;

                // The line's entries in both number columns are found by text search and their
                // first character gets the same style.
                int lineNo = m_txtSeqWindow.GetLineFromCharIndex(seqIndex);
                string lineStr = m_txtStartLineNum.Lines[lineNo];
                int startIndx = m_txtStartLineNum.Text.IndexOf(lineStr);
                m_txtStartLineNum.SelectionStart = startIndx;
                m_txtStartLineNum.SelectionLength = lineStr.Length;
                m_txtStartLineNum.SelectionLength = 1;
                m_txtStartLineNum.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, newStyle);
                m_txtStartLineNum.SelectionLength = 0;
                lineStr = m_txtEndLineNum.Lines[lineNo];
                startIndx = m_txtEndLineNum.Text.IndexOf(lineStr);
                m_txtEndLineNum.SelectionStart = startIndx;
                m_txtEndLineNum.SelectionLength = lineStr.Length;
                m_txtEndLineNum.SelectionLength = 1;
                m_txtEndLineNum.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, newStyle);
                m_txtEndLineNum.SelectionLength = 0;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLine(exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public void AddModificationAnnotation(string strTerminal)
        {
            // Styles the first occurrence of the label text, e.g. "N-term" without padding, red
            // bold italic; used for terminal modifications.
            int startIdx = m_txtSeqWindow.Text.IndexOf(strTerminal, 0);
            Font sampleFont = m_txtSeqWindow.SelectionFont;
            FontStyle newStyle = FontStyle.Bold | FontStyle.Italic;
			m_txtSeqWindow.SelectionStart = startIdx;
            m_txtSeqWindow.SelectionLength = strTerminal.Length;
            m_txtSeqWindow.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, newStyle);
            m_txtSeqWindow.SelectionColor = Color.Red;
            m_txtSeqWindow.SelectionLength = 0;
        }

        public void AddLinkAnnotation(int nIndex)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                // Like AddModificationAnnotation, but the residue becomes red bold underline and
                // the number-column characters italic.
                int seqIndex = this.ConvertSeqIndexToTxtIndex(nIndex - 1);
                m_txtSeqWindow.SelectionStart = seqIndex;
                m_txtSeqWindow.SelectionLength = 1;
                Font sampleFont = m_txtSeqWindow.SelectionFont;
                FontStyle newStyle = FontStyle.Bold | FontStyle.Underline;
                m_txtSeqWindow.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, newStyle);
                m_txtSeqWindow.SelectionColor = Color.Red;
                m_txtSeqWindow.SelectionLength = 0;

                int lineNo = m_txtSeqWindow.GetLineFromCharIndex(seqIndex);
                string lineStr = m_txtStartLineNum.Lines[lineNo];
                int startIndx = m_txtStartLineNum.Text.IndexOf(lineStr);
                m_txtStartLineNum.SelectionStart = startIndx;
                m_txtStartLineNum.SelectionLength = lineStr.Length;
                m_txtStartLineNum.SelectionLength = 1;
                m_txtStartLineNum.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, FontStyle.Italic);
                m_txtStartLineNum.SelectionLength = 0;

                lineStr = m_txtEndLineNum.Lines[lineNo];
                startIndx = m_txtEndLineNum.Text.IndexOf(lineStr);
                m_txtEndLineNum.SelectionStart = startIndx;
                m_txtEndLineNum.SelectionLength = lineStr.Length;
                m_txtEndLineNum.SelectionLength = 1;
                m_txtEndLineNum.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, FontStyle.Italic);
                m_txtEndLineNum.SelectionLength = 0;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLine(exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public void RemoveModificationAnnotation(int nIndex)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                Font smplFont = m_txtSeqWindow.SelectionFont;
                FontStyle fontStyle = FontStyle.Regular;
                // Resets the residue at 0-based nIndex to regular black, and the whole number
                // entries of its line to regular.
                m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(nIndex - 1);
                m_txtSeqWindow.SelectionLength = 1;
                m_txtSeqWindow.SelectionFont = new Font(smplFont.FontFamily, smplFont.Size, fontStyle);
                m_txtSeqWindow.SelectionColor = Color.Black;
                m_txtSeqWindow.SelectionLength = 0;

                int lineNo = m_txtSeqWindow.GetLineFromCharIndex(m_txtSeqWindow.SelectionStart);
                string lineStr = m_txtStartLineNum.Lines[lineNo];
                int startIndx = m_txtStartLineNum.Text.IndexOf(lineStr);
                m_txtStartLineNum.SelectionStart = startIndx;
                m_txtStartLineNum.SelectionLength = lineStr.Length;
                m_txtStartLineNum.SelectionFont = new Font(smplFont.FontFamily, smplFont.Size, FontStyle.Regular);
                m_txtStartLineNum.SelectionLength = 0;

                lineStr = m_txtEndLineNum.Lines[lineNo];
                startIndx = m_txtEndLineNum.Text.IndexOf(lineStr);
                m_txtEndLineNum.SelectionStart = startIndx;
                m_txtEndLineNum.SelectionLength = lineStr.Length;
                m_txtEndLineNum.SelectionFont = new Font(smplFont.FontFamily, smplFont.Size, FontStyle.Regular);
                m_txtEndLineNum.SelectionLength = 0;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLine(exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public void RemoveModificationAnnotation(string strTerminal)
        {
            // Resets the first occurrence of the label text to regular black.
            int startIdx = m_txtSeqWindow.Text.IndexOf(strTerminal, 0);
            Font sampleFont = m_txtSeqWindow.SelectionFont;
            FontStyle newStyle = FontStyle.Regular;
            m_txtSeqWindow.SelectionStart = startIdx;
            m_txtSeqWindow.SelectionLength = strTerminal.Length;
            m_txtSeqWindow.SelectionFont = new Font(sampleFont.FontFamily, sampleFont.Size, newStyle);
            m_txtSeqWindow.SelectionColor = Color.Black;
            m_txtSeqWindow.SelectionLength = 0;
        }

        public void RemoveLinkAnnotation(int nIndex)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                Font smplFont = m_txtSeqWindow.SelectionFont;
                FontStyle newStyle = FontStyle.Regular;
                // Resets the residue at 0-based nIndex to regular black, then the number entries
                // on the line to regular.
                m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(nIndex - 1);
                m_txtSeqWindow.SelectionLength = 1;
                m_txtSeqWindow.SelectionFont = new Font(smplFont.FontFamily, smplFont.Size, newStyle);
                m_txtSeqWindow.SelectionColor = Color.Black;
                m_txtSeqWindow.SelectionLength = 0;

                int lineNo = m_txtSeqWindow.GetLineFromCharIndex(nIndex);
                string lineStr = m_txtStartLineNum.Lines[lineNo];
                int startIndx = m_txtStartLineNum.Text.IndexOf(lineStr);
                m_txtStartLineNum.SelectionStart = startIndx;
                m_txtStartLineNum.SelectionLength = lineStr.Length;
                m_txtStartLineNum.SelectionFont = new Font(smplFont.FontFamily, smplFont.Size, FontStyle.Regular);
                m_txtStartLineNum.SelectionLength = 1;
                m_txtStartLineNum.SelectionFont = new Font(smplFont.FontFamily, smplFont.Size, newStyle);
                m_txtStartLineNum.SelectionLength = 0;
                lineStr = m_txtEndLineNum.Lines[lineNo];
                startIndx = m_txtEndLineNum.Text.IndexOf(lineStr);
                m_txtEndLineNum.SelectionStart = startIndx;
                m_txtEndLineNum.SelectionLength = lineStr.Length;
                m_txtEndLineNum.SelectionFont = new Font(smplFont.FontFamily, smplFont.Size, FontStyle.Regular);
                m_txtEndLineNum.SelectionLength = 1;
                m_txtEndLineNum.SelectionFont = new Font(smplFont.FontFamily, smplFont.Size, newStyle);
                m_txtEndLineNum.SelectionLength = 0;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLine(exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public void RemoveAllModificationAnnotations(int[] arrIndex)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {                
                Font smplFont = m_txtSeqWindow.SelectionFont;
                for (int i = 0; i < arrIndex.Length; i++)
                {
                    // Entries are 0-based residue indexes, converted like
                    // AddModificationAnnotation's. Each font is rebuilt from the family and size
                    // captured at the start, which drops bold, italic and underline but keeps the
                    // color.
                    int txtIndex = this.ConvertSeqIndexToTxtIndex(arrIndex[i] - 1);
                    m_txtSeqWindow.SelectionStart = txtIndex;
                    m_txtSeqWindow.SelectionLength = 1;
                    m_txtSeqWindow.SelectionFont = new Font(smplFont.FontFamily, smplFont.Size);
                }
                m_txtSeqWindow.SelectionLength = 0;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLine(exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public void AddPeptideAnnotation(int nIndex)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                string signal = "↓";
                // fromIndex is the text index of residue nIndex; the character after it, its gap,
                // is replaced by the arrow, so all text indexes stay the same.
                int fromIndex = ConvertSeqIndexToTxtIndex(nIndex - 1);

                m_txtSeqWindow.Text = m_txtSeqWindow.Text.Remove(fromIndex + 1, 1);
                m_txtSeqWindow.Text = m_txtSeqWindow.Text.Insert(fromIndex + 1, signal);
                
            }
            catch (System.Exception exp)
            {
                Trace.WriteLine(exp.Message);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void AddColorToPeptideAnnotation(int nIndex)
        {
            try
            {
                // Colors that gap slot blue and leaves it selected.
                int seqIndex = ConvertSeqIndexToTxtIndex(nIndex - 1);
                m_txtSeqWindow.SelectionStart = seqIndex + 1;
                m_txtSeqWindow.SelectionLength = 1;
                m_txtSeqWindow.SelectionColor = Color.Blue;
            }
            catch (System.Exception exp)
            {
                Trace.WriteLineIf(ts.TraceError, exp.Message);
            }
        }

        private void RemovePeptideAnnotation()
        {
            // Arrows exist only as part of a rebuild, so removing them is a rebuild from
            // DigestList.
            FormatSequence();
        }
        #endregion
		#region Cut Copy Paste
		public void SequenceCut()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			try
			{
				int startIndex, length, endIndex, seqIndex, seqCharLength;
				string clipboardString, strMods;

				// Copies the selected residues to the clipboard, with any modifications on them as
				// "SEQ;pos:name,", then deletes them from both copies and raises SequenceChanged.
				startIndex = m_txtSeqWindow.SelectionStart;
				length = m_txtSeqWindow.SelectionLength;
				seqIndex = ConvertTxtIndexToSeqIndex(startIndex);
				endIndex = startIndex + m_txtSeqWindow.SelectionLength;
				int seqEndIndex = ConvertTxtIndexToSeqIndex(endIndex);
				seqCharLength = seqEndIndex - seqIndex;

				// The text selection becomes the residue range [seqIndex, seqEndIndex). Example:
				// text 13 to 22 is residues 1 to 4; a modification at A3 is written "2:Name,",
				// giving "XXXX;2:Name,".
				clipboardString = m_stringSequence.Substring(seqIndex, seqCharLength);
				strMods = this.GetModificationsInRange(seqIndex, seqEndIndex);
				if (strMods != "")
				{
					clipboardString += SequenceDelimiter + strMods;
				}
				// true keeps the data on the clipboard after the application exits.
				Clipboard.SetDataObject(clipboardString, true);
				m_stringSequence = m_stringSequence.Remove(seqIndex, seqCharLength);
				this.SequenceDelete(seqIndex, seqEndIndex);
				this.TextChangesDone();
				this.m_seqChange = true;

				int selStart = m_txtSeqWindow.SelectionStart;
				m_txtSeqWindow.SelectionStart = selStart;
				Point ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(m_txtSeqWindow.SelectionStart);
				m_panelSequenceBox.AutoScrollPosition = ptScrollPos;
			}
			catch (System.Exception exp)
			{
				Trace.WriteLine(exp.Message);
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
		}

		public void SequenceCopy()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			try
			{
				int startIndex, length, endIndex, seqIndex, seqCharLength;
				string clipboardString, strMods;

				startIndex = m_txtSeqWindow.SelectionStart;
				length = m_txtSeqWindow.SelectionLength;

				// With no selection, copy takes the whole sequence. It is bounded by the first and
				// last residues in the text, outside the terminal labels.
				if(length == 0) //length = 0 means last line is selected
				{
					startIndex = m_txtSeqWindow.Text.IndexOf(m_stringSequence[0], m_txtboxWordSize);
				}
				seqIndex = ConvertTxtIndexToSeqIndex(startIndex);
				endIndex = startIndex + length;
				char lastChar;
				if(length == 0)// for last line selection
				{
					lastChar = m_stringSequence[m_stringSequence.Length -1];
					// LastIndexOf searches back from the last residue's text index,
					// ConvertSeqIndexToTxtIndex(length - 2), and + 1 steps onto its gap, which
					// converts to sequence index length, so the range ends after the last residue.
					// Example: 12 residues with 4 words per line give 35 + 1 = 36 and index 12.
					// With an empty sequence [0] throws and the trace records it.
					endIndex = m_txtSeqWindow.Text.LastIndexOf(lastChar, ConvertSeqIndexToTxtIndex(m_stringSequence.Length - 2)) + 1;
				}
				int seqEndIndex = ConvertTxtIndexToSeqIndex(endIndex);
				seqCharLength = seqEndIndex - seqIndex;

				clipboardString = m_stringSequence.Substring(seqIndex, seqCharLength);
				// Modifications on the copied residues go along with relative positions.
				strMods = this.GetModificationsInRange(seqIndex,seqEndIndex);
				if (strMods != "")
				{
					clipboardString += SequenceDelimiter + strMods;
				}
				Clipboard.SetDataObject(clipboardString, true);
			}
			catch (System.Exception exp)
			{
				Trace.WriteLine(exp.Message);
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
		}
		
		public void SequencePaste()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			m_txtSeqWindow.Cursor = Cursors.WaitCursor;
			try
			{
				int startIndex = m_txtSeqWindow.SelectionStart;
				int seqIndex = ConvertTxtIndexToSeqIndex(startIndex);
				int sIndex = seqIndex;
				// A caret past the end, on the C-terminal label, pastes at the end.
				if (seqIndex > m_stringSequence.Length)
				{
					seqIndex = m_stringSequence.Length;
					sIndex = seqIndex;
				}
				// A selection is deleted first, together with its modifications and links.
				if (m_txtSeqWindow.SelectionLength != 0)
				{
					int endIndex = startIndex + m_txtSeqWindow.SelectionLength;
					int seqEndIndex = ConvertTxtIndexToSeqIndex(endIndex);
					int selLength = seqEndIndex - seqIndex;
					this.m_stringSequence = m_stringSequence.Remove(seqIndex, selLength);
					this.SequenceDelete(seqIndex, seqEndIndex);
				}
				// Only text clipboard data is used; for anything else only the deletion above
				// takes place.
				IDataObject theData = Clipboard.GetDataObject();
				if (theData.GetDataPresent(DataFormats.Text))
				{
					string seqString = (string)theData.GetData(DataFormats.Text);
					string input = string.Empty;
					ICoreList<PSetSequenceModification> modnCollection = new CoreList<PSetSequenceModification>();
					// FASTA text: the header line is skipped and residue letters are taken from
					// the following lines up to the next header, so only the first record is
					// pasted and no modifications are read.
					if (seqString.StartsWith(FastaCommentStart)) //fasta start
					{
						string[] arrComment = seqString.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
						System.Text.StringBuilder bulder = new System.Text.StringBuilder();
						for (int i = 1; i < arrComment.Length; i++) //skip the first line containing comment
						{
							string eachLine = arrComment[i];
							if (eachLine.StartsWith(FastaCommentStart)) //fasta start
							{
								break;
							}
							bulder.Append(this.AminoAcidsOnly(eachLine));
						}
						input = bulder.ToString();
					}
					else
					{
						// Plain text: the part before the first ';' is residues, upper-cased, and
						// the rest is a comma-separated "pos:name" list as written by cut and
						// copy.
						string[] selMod = seqString.Split(new char[] { SequenceDelimiter }, 2);//if is any array contains ; the only that element will contain aminoacids + modification, othrwise aminoacids
						string[] strModArray = null;
						if (selMod.Length > 1)
							strModArray = selMod[1].Split(ModificationDelimiter);

						selMod[0] = selMod[0].ToUpper();
						char[] charSeqArray = selMod[0].ToCharArray();
						for (int i = 0, n = charSeqArray.Length;i < n;i++)
						{
							if (this.IsAminoAcidSymbol(charSeqArray[i]))
							{
								input += charSeqArray[i].ToString();
								// pos counts every character of the pasted text from 1, and each
								// accepted residue's modification is placed at the chain position
								// seqIndex + 1 that residue will occupy. Example: pasting
								// "AC;2:Name," at index 4 gives a new modification at A6 for the
								// C.
								string pos = (i + 1).ToString() + ":";
								string strMod;
								// The trailing ':' in pos stops "2:" from matching an entry such
								// as "12:".
								if (IsElementModified(strModArray, pos, out strMod))
								{
									if (strMod != string.Empty)
									{
										int index = strMod.IndexOf(ModificationIndexDelimiter);
										string name = strMod.Substring(index + 1);
										string chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0, 1);
										PSetSequenceModification modn = new PSetSequenceModification();
										modn.ModificationName = name;
										modn.Position = chainID + System.Convert.ToString(seqIndex + 1);									
										modnCollection.Add(modn);
									}
								}
								seqIndex++;
							}
						}
					}
					int length = input.Length;
					string strSequence = m_sequenceData.ChainSequences[CurrentChainIndex];
					strSequence = strSequence.Insert(sIndex, input);
					ICoreList<string> sqNseqList = m_sequenceData.ChainSequences;
					sqNseqList[CurrentChainIndex] = strSequence;
					m_sequenceData.ChainSequences = sqNseqList;
					// Existing positions after sIndex are shifted before the pasted modifications
					// are added, so the new ones, already at their final positions, are not
					// shifted again.
					UpdateModPosition(sIndex, length);
					UpdateLinkPosition(sIndex, length);
					this.AddAdditionalMod(modnCollection);

					this.TextChangesDone();
					this.m_seqChange = true;
					// The caret goes to the residue after the last pasted one; in the FASTA path
					// seqIndex is not advanced, so it lands on the first pasted residue.
					m_txtSeqWindow.SelectionStart = ConvertSeqIndexToTxtIndex(seqIndex - 1);

					Point ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(m_txtSeqWindow.SelectionStart);
					m_panelSequenceBox.AutoScrollPosition = ptScrollPos;
				}
				m_txtSeqWindow.Cursor = m_txtCursor;
			}
			finally
			{
				m_txtSeqWindow.Cursor = m_txtCursor;
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
		}

		/// <summary>
		/// Add modifications in sample data present in seqTerminator section simillar to RMD_panel.cs
		/// </summary>
		/// <param name="row"></param>
		private void AddAdditionalMod(ICoreList<PSetSequenceModification> addModList)
		{
			// Merges by exact position: a position already present keeps its entry and takes the
			// new name, otherwise the entry is appended.
			if (addModList.Count > 0)
			{
				ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>();
				for (int i = 0; i < addModList.Count; i++)
				{
					int index = IsModificationPresentAt(addModList[i].Position);
					if (index > -1)
					{
						modnCollection[index].ModificationName = addModList[i].ModificationName;
					}
					else
					{
						modnCollection.Add(addModList[i]);
					}
				}
			}
		}

		/// <summary>
		/// Checks whether a index of an aminoacid (pos) has any modification in the arraylist ie strmodarray and returns it
		/// </summary>
		/// <param name="tokenizedSequence"></param>
		/// <param name="Mod"></param>
		/// <returns></returns>
		private static bool IsElementModified(string[] strModArray, string pos, out string Mod)
		{
			// Returns the first entry that starts with pos, e.g. pos "2:" finds "2:Name". A null
			// list or no match gives false and an empty Mod; null entries are skipped.
			Mod = string.Empty;
			if(strModArray == null)
			{
				return false;
			}
			int len = strModArray.Length;
			bool bPresent = false;

			for (int index = 0; index < len; index++)
			{
				string currentMod = strModArray[index];
				if (currentMod != null)
				{
					bPresent = currentMod.StartsWith(pos);
					if (bPresent)
					{
						Mod = currentMod;
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Updates link positions in sequences on modifications by pasting(insert)
		/// </summary>
		/// <param name="startIndex"></param>
		/// <param name="offset"></param>
		private void UpdateLinkPosition(int startIndex, int offset)
		{
			// Link half of UpdateModLinkPosition for inserts only: positions after the 0-based
			// startIndex move up by offset, terminal ends stay.
			string chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0,1);
			ICoreList<PSetSequenceLinks> linkCollection = m_sequenceData.GetSequenceLinks<PSetSequenceLinks>();
			foreach(PSetSequenceLinks link in linkCollection)
			{
				if(link.StartPosition.Substring(0,1) == chainID)
				{
					string linkNo = link.StartPosition.Substring(1);
					if(linkNo != "^" && linkNo != "$" && int.Parse(linkNo) > startIndex)
					{
						int startPos = int.Parse(linkNo) + offset;
						link.StartPosition = chainID + startPos.ToString();
					}
				}
				if(link.EndPosition.Substring(0,1) == chainID)
				{
					string linkNo = link.EndPosition.Substring(1);
					if(linkNo == "^" || linkNo == "$") continue;
					int endPos = int.Parse(linkNo);
					if(endPos > startIndex)
					{
						endPos = endPos+ offset;
						link.EndPosition = chainID + endPos.ToString();
					}
				}
			}
		}

		/// <summary>
		/// Updates modification positions inside sequence on pasting/insert
		/// </summary>
		/// <param name="startIndex"></param>
		/// <param name="offset"></param>
		private void UpdateModPosition(int startIndex, int offset)
		{ 
			// Modification half of UpdateModLinkPosition for inserts only: 1-based positions above
			// the 0-based startIndex move up by offset, terminal ones stay.
			string chainID = m_sequenceData.Chains[CurrentChainIndex].Substring(0,1);
			ICoreList<PSetSequenceModification> modnCollection = m_sequenceData.GetSequenceModifications<PSetSequenceModification>();
			foreach(PSetSequenceModification mod in modnCollection)
			{
				if(mod.Position.Substring(0,1) == chainID)
				{
					string modNo = mod.Position.Substring(1);
					if(modNo == "^" || modNo == "$") continue;
					int modPos = int.Parse(modNo);
					if(modPos > startIndex)
					{
						modPos = modPos + offset;
						mod.Position = chainID + System.Convert.ToString(modPos);
					}
				}
			}
		}

		public void SequenceSelectAll()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			try
			{
				// Selects from the first residue (text 11) to just past the last one. With an
				// empty sequence ConvertSeqIndexToTxtIndex(-1) is 11, so the length is zero.
				int seqEnd = m_stringSequence.Length - 1;
				int txtEnd = this.ConvertSeqIndexToTxtIndex(seqEnd);

				txtEnd = txtEnd - 11;
				m_txtSeqWindow.Select(11, txtEnd);
			}
			catch (System.Exception exp)
			{
				Trace.WriteLine(exp.Message);
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
		}

		public void SequenceDelete()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			try
			{
				// Forward delete: with no selection the residue at the caret is removed, otherwise
				// the selected residues. The caret text index is kept, so the following residue
				// moves into place. Nothing happens when the caret is outside the sequence.
				int txtStart, seqStart;
				txtStart = m_txtSeqWindow.SelectionStart;
				seqStart = this.ConvertTxtIndexToSeqIndex(txtStart);
				if (seqStart > -1 && seqStart < m_stringSequence.Length)
				{
					if (m_txtSeqWindow.SelectionLength == 0)
					{
						m_stringSequence = m_stringSequence.Remove(seqStart, 1);
						this.SequenceDelete(seqStart, (seqStart + 1));
					}
					else
					{
						int txtEnd, seqEnd;
						txtEnd = txtStart + m_txtSeqWindow.SelectionLength;
						seqEnd = this.ConvertTxtIndexToSeqIndex(txtEnd);
						int selLen = seqEnd - seqStart;
						m_stringSequence = m_stringSequence.Remove(seqStart, selLen);
						this.SequenceDelete(seqStart, seqEnd);

					}
					this.TextChangesDone();
					this.m_seqChange = true;
					m_txtSeqWindow.SelectionStart = txtStart;

					Point ptScrollPos = m_txtSeqWindow.GetPositionFromCharIndex(m_txtSeqWindow.SelectionStart);
					m_panelSequenceBox.AutoScrollPosition = ptScrollPos;
				}
			}
			catch (System.Exception exp)
			{
				Trace.WriteLine(exp.Message);
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
			}
		}

		#endregion
		#region Report

        public string[] GenerateEMF(string destinationFolder, int chainNum, int linesPerEmf)
        {
            // Draws one chain into a series of EMF files of linesPerEmf lines each, named chain
            // letter + "_seq_" + UsageKey + "_" + file number + ".emf" and written to
            // destinationFolder by plain concatenation, so the folder string needs its trailing
            // separator. Returns the names; slots not used stay null. Without sequence data it
            // returns an empty array.
            if (this.m_sequenceData != null)
            {
                int width = 820;
                Font drawFont = new Font(this.Font.FontFamily, 11);
                int height = (drawFont.Height * linesPerEmf) + 10;
                // Layout in cells of font size × 2 pixels: 820 / 22 gives 37 cells at size 11;
                // after 12 cells for numbers, 25 remain, 4 groups of 6, so 24 cells of letters per
                // line, 36 cells and 792 pixels in all.
                int numOfLetters = (int)((float)width / ((float)drawFont.Size * 2));
                int numNoPerLine = 12;
                //To get lines only in multiple of 6
                numOfLetters = numOfLetters - numNoPerLine;
                int numOfWords = (int)numOfLetters / 6;
                numOfLetters = numOfWords * 6;
                int lineLettersNo = numOfLetters * linesPerEmf;
                numOfLetters = numOfLetters + numNoPerLine;
                int actualWidth = numOfLetters * (int)(drawFont.Size * 2);
                ICoreList<string> chainArray = m_sequenceData.Chains;
                int arrayLen = chainArray.Count;

                Graphics graphics = this.CreateGraphics();
                Size size = new Size(actualWidth, height);
                IntPtr hdc = graphics.GetHdc();
                int numCharacters = 0;
                string[] arrEmfNames = null;
                string chain = chainArray[chainNum];
                char[] arrSequence = m_sequenceData.ChainSequences[chainNum].ToCharArray();
                numCharacters = arrSequence.Length;
                numCharacters += numNoPerLine;
                // File count: residues plus the 12 number cells over letters per file, rounded up.
                int numEmf = (int)numCharacters / lineLettersNo;
                if ((numCharacters % lineLettersNo) != 0)
                    numEmf += 1;

                int index = 0;
                arrEmfNames = new string[numEmf +1];
                Brush blueBrush = new SolidBrush(System.Drawing.Color.Blue);
                Brush foreBrush = new SolidBrush(this.ForeColor);
                for (int loop = 0; loop <= numEmf; loop++)
                {
                    if (index >= arrSequence.Length)
                        break;
                    string emfName = chain[0] + "_seq_" + this.SequenceData.UsageKey + "_" + loop.ToString() + ".emf";
                    arrEmfNames[loop] = emfName;
                    string destFile = destinationFolder + emfName;
                    Metafile metafile;
					// The screen device context is the reference for each metafile; it is released
					// after the last file.
					metafile = new Metafile(destFile, hdc);
                    Graphics metaFileGraphics = Graphics.FromImage(metafile);
                    metaFileGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    Brush brush;
                    brush = new SolidBrush(System.Drawing.Color.White);
                    metaFileGraphics.FillRectangle(brush, new RectangleF(0, 0, size.Width, size.Height));
                    brush.Dispose();
                    PointF pointf = new PointF(5, 5);
                    PointF endPt = new PointF(0, 0);
                    for (int j = 0; j < linesPerEmf; j++)
                    {
                        if (index >= arrSequence.Length)
                        {
                            break;
                        }
                        for (int i = 0; i < numOfLetters; i++)
                        {
                            if (index >= arrSequence.Length)
                            {
                                break;
                            }

                            Color newColor;
                            Font newfont;
                            GetStyle(index, chain, out newColor, out newfont);
                            Brush newBrush = new SolidBrush(newColor);
                            // At the first cell of a line the start number is drawn in blue and
                            // drawing jumps to cell 6.
                            if (i == 0)
                            {
                                int numVal = index + 1;
                                metaFileGraphics.DrawString(numVal.ToString(), drawFont, blueBrush, pointf);
                                pointf.X = pointf.X + (drawFont.Size * 6);
                                i = 6;
                            }
                            //For the first one contains N-term
                            if (loop == 0 && j == 0 && i == 6)
                            {
                                // Only the first line of the first file carries the N-terminal
                                // label, which takes six more cells.
                                metaFileGraphics.DrawString(this.m_stringNterm, newfont, newBrush, pointf);
                                pointf.X = pointf.X + (drawFont.Size * 2 * 6);
                                i = i + 6;
                            }
                            metaFileGraphics.DrawString(arrSequence[index].ToString(), newfont, newBrush, pointf);
                            newBrush.Dispose();
                            // For plain residues GetStyle returns the control's own Font, which is
                            // not disposed here.
                            if (newfont != this.Font)
                                newfont.Dispose();
                            // A digest ending at this 1-based position, except after the last
                            // residue, gets a blue bar after the residue.
                            if (index + 1 != arrSequence.Length && -1 < IsDigestPresentAfter(chain, index + 1))
                            {
                                System.Drawing.Point dPoint = new System.Drawing.Point((int)pointf.X, (int)pointf.Y);
                                dPoint.X += (int)drawFont.Size;
                                newColor = System.Drawing.Color.Blue;
                                newfont = new Font(drawFont, FontStyle.Bold);
                                metaFileGraphics.DrawString("|", newfont, blueBrush, dPoint);
                                newfont.Dispose();
                            }
                                
                            // After every fifth residue, counted over the whole chain, one extra
                            // cell is left empty as the group gap.
                            if (((index + 1) % (5)) == 0)
                            {
                                pointf.X = pointf.X + (drawFont.Size * 2);
                                i++;
                            }
                            pointf.X = pointf.X + (drawFont.Size * 2);
                            index = index + 1;

                            // On the last cell the end number is written, and the first such x
                            // position is kept so a short last line can place its final number at
                            // the same x.
                            if (i == (numOfLetters - 1))
                            {
                                int val = index;
                                metaFileGraphics.DrawString(val.ToString(), drawFont, blueBrush, pointf);
                                if (endPt.X == 0)
                                    endPt.X = pointf.X;
                            }

                            //For last line containg remaining 
                            if (index == arrSequence.Length)
                            {
                                // After the last residue the partial group is padded to a full
                                // group. The C-terminal label then goes on a new line when the
                                // line is full, otherwise after the residues, followed by the
                                // final number.
                                if (index % 5 != 0)
                                {
                                    int val = index % 5;
                                    int val2 = 5 - val;
                                    if (val2 != 1)//Not for the last character
                                        i = i + val2 + 1;
                                    pointf.X = pointf.X + (drawFont.Size * 2 * (val2));
                                    pointf.X = pointf.X + (drawFont.Size * 2);							
                                }
                                if (i == (numOfLetters - 1))
                                {
                                    metaFileGraphics.DrawString(index.ToString(), drawFont, blueBrush, pointf);
                                    pointf.X = 5;
                                    pointf.X = pointf.X + (drawFont.Size * 6);
                                    i = 6;
                                    pointf.Y = pointf.Y + drawFont.Height;
                                    metaFileGraphics.DrawString(this.m_stringCterm, drawFont, foreBrush, pointf);
                                }
                                else 
                                {
                                    metaFileGraphics.DrawString(this.m_stringCterm, drawFont, foreBrush, pointf);
                                    i = i + 6;
                                    pointf.X = pointf.X + (drawFont.Size * 2 * 6);
                                    if (endPt.X == 0)
                                    {
                                        int val2 = ((numOfLetters - 1) - i);
                                        pointf.X = pointf.X + ((drawFont.Size * 2) * val2);
                                    }
                                    else
                                        pointf.X = endPt.X;
                                    metaFileGraphics.DrawString(index.ToString(), drawFont, blueBrush, pointf);
                                }
                                break;
                            }
                        }
                        // The next line starts at x = 5, one font height lower.
                        pointf.X = 5;
                        pointf.Y = pointf.Y + drawFont.Height;
                    }
                    metaFileGraphics.Dispose();
                    metafile.Dispose();
                }
                // Releases the device context and disposes the shared brushes, graphics and font
                // after all files are written.
                graphics.ReleaseHdc(hdc);
                blueBrush.Dispose();
                foreBrush.Dispose();
                graphics.Dispose();
                drawFont.Dispose();
                return arrEmfNames;
            }
            return new string[0];
        }

        private void GetStyle(int aminoacidindex, string chain, out Color newColor, out Font newfont)
        {
            // Same priority as the RTF colors: covered residues are dark green bold, underlined
            // for a link or italic for a modification; otherwise red bold underline for a link,
            // red bold italic for a modification, else the control's own color and Font unchanged.
            newColor = this.ForeColor;
            newfont = this.Font;
            string pos = chain[0] + System.Convert.ToString(aminoacidindex + 1);
            if (-1 < this.IsCoveredInMatching(chain, aminoacidindex + 1)) //Covered
            {
                if (-1 < IsLinkPresentAt(pos))
                {
                    newColor = System.Drawing.Color.DarkGreen;
                    newfont = new Font(this.Font, FontStyle.Bold | FontStyle.Underline);
                }
                else if (-1 < IsModificationPresentAt(pos))
                {
                    newColor = System.Drawing.Color.DarkGreen;
                    newfont = new Font(this.Font, FontStyle.Bold | FontStyle.Italic);
                }
                else
                {
                    newColor = System.Drawing.Color.DarkGreen;
                    newfont = new Font(this.Font, FontStyle.Bold);
                }
            }
            else if (-1 < IsLinkPresentAt(pos))
            {
                newColor = System.Drawing.Color.Red;
                newfont = new Font(this.Font, FontStyle.Bold | FontStyle.Underline);
            }
            else if (-1 < IsModificationPresentAt(pos))
            {
                newColor = System.Drawing.Color.Red;
                newfont = new Font(this.Font, FontStyle.Bold | FontStyle.Italic);
            }
        }
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The designer container owns the tooltip; the child boxes are disposed through
				// the control's Controls collection in base.Dispose.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceWindowControl));
			this.m_txtSeqWindow = new System.Windows.Forms.RichTextBox();
			this.m_txtStartLineNum = new System.Windows.Forms.RichTextBox();
			this.m_panelSequenceBox = new System.Windows.Forms.Panel();
			this.m_panelUserControl = new System.Windows.Forms.Panel();
			this.m_txtEndLineNum = new System.Windows.Forms.RichTextBox();
			this.m_toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.m_panelSequenceBox.SuspendLayout();
			this.m_panelUserControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_txtSeqWindow
			// 
			this.m_txtSeqWindow.AutoWordSelection = true;
			this.m_txtSeqWindow.BackColor = System.Drawing.Color.White;
			this.m_txtSeqWindow.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_txtSeqWindow, "m_txtSeqWindow");
			this.m_txtSeqWindow.ForeColor = System.Drawing.Color.Black;
			this.m_txtSeqWindow.HideSelection = false;
			this.m_txtSeqWindow.Name = "m_txtSeqWindow";
			// 
			// m_txtStartLineNum
			// 
			this.m_txtStartLineNum.BackColor = System.Drawing.Color.White;
			this.m_txtStartLineNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_txtStartLineNum, "m_txtStartLineNum");
			this.m_txtStartLineNum.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.m_txtStartLineNum.Name = "m_txtStartLineNum";
			this.m_txtStartLineNum.ReadOnly = true;
			// 
			// m_panelSequenceBox
			// 
			resources.ApplyResources(this.m_panelSequenceBox, "m_panelSequenceBox");
			this.m_panelSequenceBox.BackColor = System.Drawing.SystemColors.Window;
			this.m_panelSequenceBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_panelSequenceBox.Controls.Add(this.m_panelUserControl);
			this.m_panelSequenceBox.Name = "m_panelSequenceBox";
			// 
			// m_panelUserControl
			// 
			this.m_panelUserControl.Controls.Add(this.m_txtSeqWindow);
			this.m_panelUserControl.Controls.Add(this.m_txtEndLineNum);
			this.m_panelUserControl.Controls.Add(this.m_txtStartLineNum);
			resources.ApplyResources(this.m_panelUserControl, "m_panelUserControl");
			this.m_panelUserControl.Name = "m_panelUserControl";
			// 
			// m_txtEndLineNum
			// 
			this.m_txtEndLineNum.BackColor = System.Drawing.Color.White;
			this.m_txtEndLineNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_txtEndLineNum, "m_txtEndLineNum");
			this.m_txtEndLineNum.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.m_txtEndLineNum.Name = "m_txtEndLineNum";
			this.m_txtEndLineNum.ReadOnly = true;
			// 
			// SequenceWindowControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.m_panelSequenceBox);
			resources.ApplyResources(this, "$this");
			this.Name = "SequenceWindowControl";
			this.m_panelSequenceBox.ResumeLayout(false);
			this.m_panelUserControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
