/*
 * Lets the user pick one modification from the chemistry data dictionary and one or more residues
 * it can target, then places that modification at every matching position in every chain of the
 * current sequence-definition parameter set. Position-keyed maps hold working copies of the set's
 * modifications and link ends. PopulateUIControl rebuilds them whenever a set is supplied,
 * defaulted or reset. Apply edits the maps, asking the user about conflicts, and writes back only
 * the lists that changed. ParameterSets must be assigned before Apply is usable, because the
 * position search reads m_CurrentParamSet.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using Agilent.MassSpectrometry.DataAnalysis.ParameterValidation;
using Agilent.MassSpectrometry.DataAnalysis.Collections;
using Agilent.MassSpectrometry.DataAnalysis.EntityData.Description;
using Agilent.MassSpectrometry.DataAnalysis.EntityData.PredefinedConstants;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Parameter control for a single PSetSequenceDefinition. m_PSets, m_Timer, m_ErrorInfo,
    /// AllowUserToEdit and the compare, default and validate helpers used below are not declared
    /// here, so they come from the base class.
    /// </summary>
    public class GlobalModificationUIControl : BioBaseUIParamControl, IParamControl
    {
        // Trace switch for this control
        private static TraceSwitch ts = new TraceSwitch( "GlobalModificationUIControl", 
														 "GlobalModificationUIControl debugging" );

        /// <summary>
        /// Taken from the first PSetReferences entry whose original and current sets are both
        /// sequence definitions. The position search reads the current set and Apply writes to it;
        /// the original is only stored and mirrored into m_PSets.
        /// </summary>
        private PSetSequenceDefinition m_OriginalParamSet;
        private PSetSequenceDefinition m_CurrentParamSet;

        /// <summary>
        /// Backing delegate for PartialDataChangeEvent, updated without locks by the event
        /// accessors further down.
        /// </summary>
        private ParamControlPartialDataEventHandler dv;

        // Required by the Designer
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox m_groupBoxGlobalMod;
        private System.Windows.Forms.ListView m_listViewModifications;
        private System.Windows.Forms.Label m_labelAvailMod;
        private System.Windows.Forms.ColumnHeader m_columnHeaderModification;
        private System.Windows.Forms.Button m_buttonApply;

        private System.Windows.Forms.ListView m_listViewAminoAcids;
        private System.Windows.Forms.ColumnHeader m_columnAminoAcids;
        private System.Windows.Forms.Label m_labelAminoAcids;

        private bool m_ShowErrorProviderIcons = true;

        /// <summary>
        /// Working copy of applied modifications. The key is a position string, the chain's first
        /// letter plus a 1-based residue number such as "H4", and the value is the modification
        /// name. Rebuilt from the set by PopulateUIControl.
        /// </summary>
        private Dictionary<string, string> appliedModification = new Dictionary<string, string>();
        /// <summary>
        /// Link names stored twice, once keyed by start position and once by end position, so Apply
        /// can tell whether a target residue already takes part in a link.
        /// </summary>
        private Dictionary<string, string> appliedLinksStartPos = new Dictionary<string, string>();
        private Dictionary<string, string> appliedLinksEndPos = new Dictionary<string, string>();

        /// <summary>
        /// The order matters: the designer must create the controls before the lists are filled,
        /// and the list is filled before the selection handlers are attached, so filling it raises
        /// no handler calls.
        /// </summary>
        public GlobalModificationUIControl()
        {
            // Required by Win Form Designer
            InitializeComponent();

            // Initialize the listcontrols
            InitializeListControls();

            // Enable Event Handlers
            EnableEventHandlers();

            this.m_buttonApply.Click += new EventHandler(m_buttonApply_Click);

            this.m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // A single slot; the ParameterSets setter fills element 0, and Reset reads it back.
            this.m_PSets = new PSetReferences[1];
        }

        void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void InitializeListControls()
        {
            // Each list has one column, stretched to the client width so the text fills the row;
            // the ClientSizeChanged handlers keep it that way on resize.
            this.m_columnHeaderModification.Width = this.m_listViewModifications.ClientSize.Width;
            this.m_columnAminoAcids.Width = this.m_listViewAminoAcids.ClientSize.Width;
            this.m_listViewModifications.ClientSizeChanged += new EventHandler(this.m_listViewModifications_ClientSizeChanged);
            this.m_listViewAminoAcids.ClientSizeChanged += new EventHandler(this.m_listViewAminoAcids_ClientSizeChanged);
            
            // Drops the placeholder items loaded by the designer before adding the real
            // modifications from the dictionary.
            this.m_listViewModifications.Items.Clear();
            IChemDataDictionary dd = ChemDataDictionaryStore.Dictionary;
            var glyCompBaseModNames = AppliedModificationUIControl.GlycanDatabaseModificationNames(dd);
            IModification[] modArray = dd.GetAllModification();
            foreach (IModification m in modArray)
            {
                ListViewItem lvi = new ListViewItem(m.ModificationName);
                // The specificity string rides in Tag; the selection handler reads it one
                // character at a time to list the residues this modification can target.
                lvi.Tag = m.ModificationSpecificity;

                // Names found in the glycan database get the preset colour, matched
                // case-insensitively, even when their type is not PresetItem.
                bool glyCompBaseMod = glyCompBaseModNames.Contains(m.ModificationName,
                                          StringComparer.InvariantCultureIgnoreCase);
                
                lvi.ForeColor = (m.ModificationType == E_ITEMTYPE.PresetItem
                                    || glyCompBaseMod)
                    ? ModificationDDUIControl.PresetModificationColor
                    : ModificationDDUIControl.CustomModificationColor;

                this.m_listViewModifications.Items.Add(lvi);
            }
            // The selection handler is attached only after this method returns, so it is called
            // directly to fill the amino-acid list; Apply stays disabled until a parameter set is
            // given, since without one it would fail.
            if (this.m_listViewModifications.Items.Count > 0)
            {
                this.m_listViewModifications.Items[0].Selected = true;
                this.m_listViewModifications.Items[0].EnsureVisible();
            }
            this.m_listViewModifications_SelectedIndexChanged(this, EventArgs.Empty);
            this.m_buttonApply.Enabled = false;
        }

        private void EnableEventHandlers()
        {
            this.m_listViewModifications.SelectedIndexChanged += new EventHandler(m_listViewModifications_SelectedIndexChanged);
            this.m_listViewAminoAcids.SelectedIndexChanged += new EventHandler(m_listViewAminoAcids_SelectedIndexChanged);
        }

        private void DisableEventHandlers()
        {
            // Unsubscribing with a newly built delegate works because delegate equality compares
            // target and method, not instance identity.
            this.m_listViewModifications.SelectedIndexChanged -= new EventHandler(m_listViewModifications_SelectedIndexChanged);
            this.m_listViewAminoAcids.SelectedIndexChanged -= new EventHandler(m_listViewAminoAcids_SelectedIndexChanged);
        }

        private void PopulateUIControl( PSetSequenceDefinition pset )
        {
            // The handlers are detached while the maps are rebuilt and reattached at the end.
            this.DisableEventHandlers();

            // Apply follows the edit permission here; later selection changes can still disable
            // it.
            this.m_buttonApply.Enabled = this.AllowUserToEdit;

            this.appliedModification.Clear();
            ICoreList<PSetSequenceModification> pSetSeqModification = pset.GetSequenceModifications<PSetSequenceModification>();
            foreach ( PSetSequenceModification pSetSeqMod in pSetSeqModification )
            {
                // Position is the key, so each position holds one modification, and a position
                // listed twice in the set would make Dictionary.Add throw.
                this.appliedModification.Add( pSetSeqMod.Position, pSetSeqMod.ModificationName );
            }

            this.appliedLinksStartPos.Clear();
            this.appliedLinksEndPos.Clear();

            ICoreList<PSetSequenceLinks> pSetSeqLinks = pset.GetSequenceLinks<PSetSequenceLinks>();
            foreach ( PSetSequenceLinks pSetSeqLink in pSetSeqLinks )
            {
                // The same link name is stored under both of its ends, so removing a link needs
                // both maps updated.
                this.appliedLinksStartPos.Add( pSetSeqLink.StartPosition, pSetSeqLink.LinkName );
                this.appliedLinksEndPos.Add( pSetSeqLink.EndPosition, pSetSeqLink.LinkName );
            }

            this.EnableEventHandlers();
        }

        /// <summary>
        /// Builds one entry for each occurrence of each selected residue letter in every chain, all
        /// carrying the selected modification name. The result is empty if either list has no
        /// selection. Example: for a chain named "Heavy" with sequence "MCKC" and target C, IndexOf
        /// finds 1, resumes at 2, finds 3, resumes at 4 and gets -1, giving positions H2 and H4.
        /// </summary>
        private ICoreList<PSetSequenceModification> GetModificationToBeAdded()
        {
            ICoreList<PSetSequenceModification> pSetSeqMod = new CoreList<PSetSequenceModification>();
            if ( this.m_listViewModifications.SelectedItems.Count > 0 )
            {
                string modificationName = this.m_listViewModifications.SelectedItems[0].Text;
                if ( this.m_listViewAminoAcids.SelectedItems.Count > 0 )
                {
                    ListView.SelectedListViewItemCollection selectedAminoAcids = this.m_listViewAminoAcids.SelectedItems;
                    foreach ( ListViewItem aa in selectedAminoAcids )
                    {
                        // Items read "X:Name", so the first character is the one-letter residue
                        // code to search for.
                        string targetAA = aa.Text.Substring( 0, 1 );

                        for ( int ii = 0, kk = m_CurrentParamSet.ChainSequences.Count; ii < kk; ii++ )
                        {
                            string sequence = m_CurrentParamSet.ChainSequences[ii];
                            // Only the chain name's first character prefixes the position, pairing
                            // ChainSequences[ii] with Chains[ii] by index.
                            string chainname = m_CurrentParamSet.Chains[ii].Substring( 0, 1 );
                            int index1 = 0;
                            int index2 = 0;
                            // index2 moves one past each hit so every occurrence is found. The
                            // loop stops when IndexOf returns -1, which also covers a start index
                            // equal to the sequence length.
                            while ( index1 > -1 )
                            {
                                index1 = sequence.IndexOf( targetAA, index2 );
                                if ( index1 > -1 )
                                {
                                    PSetSequenceModification sqm = new PSetSequenceModification();
                                    sqm.Position = chainname + ( index1 + 1 ).ToString();
                                    sqm.ModificationName = modificationName;
                                    pSetSeqMod.Add( sqm );
                                    index2 = index1 + 1;
                                }
                            }
                        }
                    }
                }
            }
            return pSetSeqMod;
        }

        private void m_listViewModifications_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The residue list is rebuilt from scratch and left empty unless exactly one
            // modification is selected; MultiSelect is off for the modification list.
            this.m_listViewAminoAcids.Items.Clear();
            if (this.m_listViewModifications.SelectedItems.Count == 1)
            {
                ListViewItem item = this.m_listViewModifications.SelectedItems[0];
                IChemDataDictionary dd = ChemDataDictionaryStore.Dictionary;
                // Every specificity character becomes a "code:name" item except '$' and '^', which
                // are skipped and never looked up as amino acids.
                foreach (char c in ((string)item.Tag).ToCharArray())
                {
                    if (c == '$' || c == '^')
                    {
                        continue;
                    }
                    this.m_listViewAminoAcids.Items.Add(c.ToString() + ":" + dd.GetAminoAcid(c.ToString()).AminoAcidName);
                }
                // A modification with no listable residue cannot be applied, so Apply is disabled;
                // otherwise the first residue is preselected, which in turn raises the residue
                // selection handler.
                if (this.m_listViewAminoAcids.Items.Count == 0)
                {
                    this.m_buttonApply.Enabled = false;
                }
                else
                {
                    this.m_listViewAminoAcids.Items[0].Selected = true;
                    this.m_listViewAminoAcids.Items[0].EnsureVisible();
                    this.m_buttonApply.Enabled = this.AllowUserToEdit;
                }
            }
        }

        private void m_listViewAminoAcids_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ( this.AllowUserToEdit )
            {
                // Apply needs at least one residue and exactly one modification selected, and is
                // always off when editing is not allowed.
                this.m_buttonApply.Enabled = ( this.m_listViewAminoAcids.SelectedItems.Count > 0 && this.m_listViewModifications.SelectedItems.Count == 1 );
            }
            else
            {
                this.m_buttonApply.Enabled = false;
            }
        }

        /// <summary>
        /// Merges the generated positions into the working maps one by one, then writes back only
        /// the lists that changed, each as a complete list built from its map.
        /// </summary>
        private void m_buttonApply_Click(object sender, EventArgs e)
        {
            ICoreList<PSetSequenceModification> pSetSeqMod = new CoreList<PSetSequenceModification>();
            bool bModificationsChanged = false;
            bool bLinkChanged = false;
            pSetSeqMod = this.GetModificationToBeAdded();
            foreach ( PSetSequenceModification sqm in pSetSeqMod )
            {
                // An occupied position carrying the same name is left as is; a different name is
                // replaced only if the user answers Yes.
                if ( this.appliedModification.ContainsKey( sqm.Position ) )
                {
                    if ( sqm.ModificationName != this.appliedModification[sqm.Position] )
                    {
                        StringBuilder strBuilder = new StringBuilder();
                        strBuilder.AppendFormat( Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Warning_OverwriteModification,
                                                    this.appliedModification[sqm.Position],
                                                    sqm.Position );
                        DialogResult result = MessageBox.Show( strBuilder.ToString(), "",
                                                                 MessageBoxButtons.YesNo );
                        if ( result == DialogResult.Yes )
                        {
                            bModificationsChanged = true;
                            this.appliedModification[sqm.Position] = sqm.ModificationName;
                        }
                    }
                }
                else if ( this.appliedLinksStartPos.ContainsKey( sqm.Position ) )
                {
                    // The position is a link start. On Yes, the link is removed from both maps and
                    // the modification is added in its place; on No, nothing changes for this
                    // position.
                    StringBuilder strBuilder = new StringBuilder();
                    strBuilder.AppendFormat( Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Warning_OverwriteLink,
                                                this.appliedLinksStartPos[sqm.Position],
                                                sqm.Position );
                    DialogResult result = MessageBox.Show( strBuilder.ToString(), "",
                                                             MessageBoxButtons.YesNo );
                    if ( result == DialogResult.Yes )
                    {
                        this.appliedLinksStartPos.Remove( sqm.Position );

                        // Only the start position is known here, so the link's end position is
                        // looked up in the current set's links before removing it from the end
                        // map.
                        ICoreList<PSetSequenceLinks> allCurrentLinks = m_CurrentParamSet.GetSequenceLinks<PSetSequenceLinks>();
                        foreach ( PSetSequenceLinks link in allCurrentLinks )
                        {
                            if ( link.StartPosition.Equals( sqm.Position ) )
                            {
                                this.appliedLinksEndPos.Remove( link.EndPosition );
                                break;
                            }
                        }

                        this.appliedModification.Add( sqm.Position, sqm.ModificationName );

                        bModificationsChanged = true;
                        bLinkChanged = true;
                    }
                }
                else if ( !this.appliedLinksEndPos.ContainsKey( sqm.Position ) )
                {
                    // Reached only when the position is neither modified nor a link start. The
                    // surrounding condition also excludes link ends, so a position that is only a
                    // link end is skipped without a prompt.
                    this.appliedModification.Add( sqm.Position, sqm.ModificationName );
                    bModificationsChanged = true;
                }
            }
            if ( bModificationsChanged )
            {
                // The list is rebuilt from the whole map, so earlier modifications are written
                // back together with the new ones.
                ICoreList<PSetSequenceModification> appliedPSetSeqMod = new CoreList<PSetSequenceModification>();
                foreach ( string pos in this.appliedModification.Keys )
                {
                    PSetSequenceModification sqm = new PSetSequenceModification();
                    sqm.Position = pos;
                    sqm.ModificationName = this.appliedModification[pos];
                    appliedPSetSeqMod.Add( sqm );
                }
                this.m_CurrentParamSet.SetSequenceModifications<PSetSequenceModification>( appliedPSetSeqMod );
            }
            if ( bLinkChanged )
            {
                ICoreList<PSetSequenceLinks> appliedPSetSeqLinks = new CoreList<PSetSequenceLinks>();
                // Rebuilds links by walking both maps in step, pairing the nth start entry with
                // the nth end entry. The same link was removed from each map, so both keep equal
                // counts.
                Dictionary<string, string>.Enumerator startEnumerator = this.appliedLinksStartPos.GetEnumerator();
                Dictionary<string, string>.Enumerator endEnumerator = this.appliedLinksEndPos.GetEnumerator();
                while ( startEnumerator.MoveNext() )
                {
                    endEnumerator.MoveNext();

                    PSetSequenceLinks link = new PSetSequenceLinks();
                    link.StartPosition = startEnumerator.Current.Key;
                    link.LinkName = startEnumerator.Current.Value;
                    link.EndPosition = endEnumerator.Current.Key;
                    appliedPSetSeqLinks.Add( link );
                }
                this.m_CurrentParamSet.SetSequenceLinks<PSetSequenceLinks>( appliedPSetSeqLinks );
            }
        }

        private void m_listViewAminoAcids_ClientSizeChanged(object sender, EventArgs e)
        {
            this.m_columnAminoAcids.Width = this.m_listViewAminoAcids.ClientSize.Width;
        }

        private void m_listViewModifications_ClientSizeChanged(object sender, EventArgs e)
        {
            this.m_columnHeaderModification.Width = this.m_listViewModifications.ClientSize.Width;
        }

        #region Implement IParamControl

        public bool AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Trace output is written only when the switch is at Info level or higher.
            return base.AreAllParameterSetsEqual();
        }

        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Repopulates only when the base reports that the sets were reset to defaults.
            if (base.SetParameterSetsToDefault())
            {
                this.PopulateUIControl( this.m_CurrentParamSet );
            }
        }

        /// <summary>
        /// Error message for the user interface.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorInfo; }
        }

        public void ForceValidation()
        {
            base.DoForcedValidation();
        }


        public bool IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreCurrentSetsValid();
        }

        /// <summary>
        /// Parameter sets are supplied only through ParameterSets.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Parameter sets are supplied only through ParameterSets.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public PSetReferences[ ] ParameterSets
        {
            get { return m_PSets; }

            set
            {
                // A null array is ignored and the earlier sets stay. Otherwise only the first
                // entry whose original and current sets are both sequence definitions is used, and
                // later entries are not examined.
                if( value != null )
                {
                    PSetSequenceDefinition opset = null;
                    PSetSequenceDefinition cpset = null;
                    foreach ( PSetReferences pr in value )
                    {
                        opset = pr.OriginalPSet as PSetSequenceDefinition;
                        if ( opset != null )
                        {
                            cpset = pr.CurrentPSet as PSetSequenceDefinition;
                            if ( cpset != null )
                            {
                                this.m_OriginalParamSet = opset;
                                this.m_CurrentParamSet = cpset;

                                // Copies the chosen pair into slot 0, so that Reset and
                                // ParameterSets' getter see the same sets.
                                m_PSets[0].OriginalPSet = this.m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = this.m_CurrentParamSet;

                                PopulateUIControl( this.m_CurrentParamSet );

                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the handler without locking: read dv, combine, and publish with CompareExchange. If
        /// another thread changed dv in between, the comparison fails and the loop retries with the
        /// new value.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent
        {
            add
            {
                ParamControlPartialDataEventHandler cpdeh;
                ParamControlPartialDataEventHandler snapShot;
                do
                {
                    snapShot = this.dv;
                    cpdeh = (ParamControlPartialDataEventHandler)Delegate.Combine(snapShot, value);
                } while ( (object)System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>( ref this.dv,
                          cpdeh,
                          snapShot ) != snapShot );
            }
            // The same retry loop with Delegate.Remove; removing a handler that is not attached
            // leaves the invocation list unchanged.
            remove
            {
                ParamControlPartialDataEventHandler cpdeh;
                ParamControlPartialDataEventHandler snapShot;
                do
                {
                    snapShot = this.dv;
                    cpdeh = (ParamControlPartialDataEventHandler)Delegate.Remove(snapShot, value);
                } while ( (object)System.Threading.Interlocked.CompareExchange<ParamControlPartialDataEventHandler>( ref this.dv,
                          cpdeh,
                          snapShot ) != snapShot );
            }
        }

        /// <summary>
        /// Restores the modification and link entries of the original set into the current one,
        /// then repopulates. Nothing happens if m_PSets is null or either set in slot 0 is missing.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            bool fPopulate = false;

            if (this.m_PSets != null)
            {
                if (this.m_PSets[0].CurrentPSet != null
                    && this.m_PSets[0].OriginalPSet != null)
                {
                    PSetSequenceDefinition origpset = m_PSets[0].OriginalPSet as PSetSequenceDefinition;
                    PSetSequenceDefinition currpset = m_PSets[0].CurrentPSet as PSetSequenceDefinition;
                    // Only these two keys are copied; any other entries of the current set keep
                    // their edited values.
                    currpset[PSetSequenceDefinition.KeyModification].CopyFrom(origpset[PSetSequenceDefinition.KeyModification]);
                    currpset[PSetSequenceDefinition.KeyLinks].CopyFrom(origpset[PSetSequenceDefinition.KeyLinks]);

                    fPopulate = true;
                }
                else
                {
                    fPopulate = false;
                }
            }

            if (fPopulate)
            {
                PopulateUIControl( this.m_CurrentParamSet );
            }
        }

        public bool ShowErrorProviderIcons
        {
            get
            {
                return this.m_ShowErrorProviderIcons;
            }

            set
            {
                this.m_ShowErrorProviderIcons = value;
            }
        }

        #endregion

        #region Windows.Forms Designer generated code

        /// Clean up any resources being used.

        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on explicit disposal, not when called from a
            // finalizer.
            if( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

		#region Designer Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalModificationUIControl));
            this.m_groupBoxGlobalMod = new System.Windows.Forms.GroupBox();
            this.m_buttonApply = new System.Windows.Forms.Button();
            this.m_listViewAminoAcids = new System.Windows.Forms.ListView();
            this.m_columnAminoAcids = new System.Windows.Forms.ColumnHeader();
            this.m_labelAminoAcids = new System.Windows.Forms.Label();
            this.m_listViewModifications = new System.Windows.Forms.ListView();
            this.m_columnHeaderModification = new System.Windows.Forms.ColumnHeader();
            this.m_labelAvailMod = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_groupBoxGlobalMod.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_groupBoxGlobalMod
            // 
            this.m_groupBoxGlobalMod.Controls.Add(this.m_buttonApply);
            this.m_groupBoxGlobalMod.Controls.Add(this.m_listViewAminoAcids);
            this.m_groupBoxGlobalMod.Controls.Add(this.m_labelAminoAcids);
            this.m_groupBoxGlobalMod.Controls.Add(this.m_listViewModifications);
            this.m_groupBoxGlobalMod.Controls.Add(this.m_labelAvailMod);
            resources.ApplyResources(this.m_groupBoxGlobalMod, "m_groupBoxGlobalMod");
            this.m_groupBoxGlobalMod.Name = "m_groupBoxGlobalMod";
            this.m_groupBoxGlobalMod.TabStop = false;
            // 
            // m_buttonApply
            // 
            resources.ApplyResources(this.m_buttonApply, "m_buttonApply");
            this.m_buttonApply.Name = "m_buttonApply";
            this.m_buttonApply.UseVisualStyleBackColor = true;
            // 
            // m_listViewAminoAcids
            // 
            this.m_listViewAminoAcids.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnAminoAcids});
            this.m_listViewAminoAcids.FullRowSelect = true;
            this.m_listViewAminoAcids.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_listViewAminoAcids.HideSelection = false;
            this.m_listViewAminoAcids.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewAminoAcids.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewAminoAcids.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewAminoAcids.Items2")))});
            resources.ApplyResources(this.m_listViewAminoAcids, "m_listViewAminoAcids");
            this.m_listViewAminoAcids.Name = "m_listViewAminoAcids";
            this.m_listViewAminoAcids.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_listViewAminoAcids.UseCompatibleStateImageBehavior = false;
            this.m_listViewAminoAcids.View = System.Windows.Forms.View.Details;
            // 
            // m_columnAminoAcids
            // 
            resources.ApplyResources(this.m_columnAminoAcids, "m_columnAminoAcids");
            // 
            // m_labelAminoAcids
            // 
            resources.ApplyResources(this.m_labelAminoAcids, "m_labelAminoAcids");
            this.m_labelAminoAcids.Name = "m_labelAminoAcids";
            // 
            // m_listViewModifications
            // 
            this.m_listViewModifications.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnHeaderModification});
            this.m_listViewModifications.FullRowSelect = true;
            this.m_listViewModifications.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_listViewModifications.HideSelection = false;
            this.m_listViewModifications.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewModifications.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewModifications.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewModifications.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewModifications.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewModifications.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewModifications.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_listViewModifications.Items6")))});
            resources.ApplyResources(this.m_listViewModifications, "m_listViewModifications");
            this.m_listViewModifications.MultiSelect = false;
            this.m_listViewModifications.Name = "m_listViewModifications";
            this.m_listViewModifications.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_listViewModifications.UseCompatibleStateImageBehavior = false;
            this.m_listViewModifications.View = System.Windows.Forms.View.Details;
            // 
            // m_columnHeaderModification
            // 
            resources.ApplyResources(this.m_columnHeaderModification, "m_columnHeaderModification");
            // 
            // m_labelAvailMod
            // 
            resources.ApplyResources(this.m_labelAvailMod, "m_labelAvailMod");
            this.m_labelAvailMod.Name = "m_labelAvailMod";
            // 
            // GlobalModificationUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_groupBoxGlobalMod);
            this.Name = "GlobalModificationUIControl";
            this.Controls.SetChildIndex(this.m_groupBoxGlobalMod, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_groupBoxGlobalMod.ResumeLayout(false);
            this.m_groupBoxGlobalMod.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

		#endregion
    }
}
