/*
 * Provides a WinForms panel for defining a link between two residues of a sequence definition. The
 * user picks a 'from' and a 'to' chain and 1-based position, the control lists the dictionary
 * links allowed for that residue, and Apply writes the chosen link into the current sequence
 * definition. The host supplies parameter sets through IParamControl.ParameterSets, which keeps
 * the sequence-definition pair and an optional define-link pair and fills the controls from
 * whichever is present. Every position or chain change runs ValidateIndex, which flags bad
 * positions and rebuilds the link list through AddApplicableLinks. ApplyLinks resolves clashes
 * with existing links and modifications through Yes/No prompts before saving the link list back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{


	/// <summary>
	/// UpdateLinksUIControl.
	/// </summary>
	public class UpdateLinksUIControl : BioBaseUIParamControl, IParamControl
	{
		/// <summary>
		/// Gates the info-level trace lines written on entry to the IParamControl members below.
		/// </summary>
		private static TraceSwitch ts = new TraceSwitch( "UpdateLinksUIControl", "UpdateLinksUIControl debugging" );

		// Variables to track the currently defined and original paramter sets
		volatile IPSetSequenceDefinition m_OriginalSeqDef = null;
		volatile IPSetSequenceDefinition m_CurrentSeqDef = null;
		/// <summary>
		/// Filled by the ParameterSets setter only when a matching original/current pair is passed
		/// in; when the current one is set, its start and end chains and positions drive the
		/// controls instead of the sequence definition alone.
		/// </summary>
		volatile PSetDefineLink m_OriginalShowDlg = null;
		volatile PSetDefineLink m_CurrentShowDlg = null;

        // Variables to track the state
        private bool m_ShowErrorProviderIcons = true;

        // Variables for Control Events
        private List<string> m_ListOfKeys = new List<string>( );
        private List<Control> m_ListOfControls = new List<Control>( );

		// Event to indicate that parameter data for this control has changed
		private ParamControlPartialDataEventHandler dr = null;

		private System.ComponentModel.IContainer components;
		

		GroupBox groupBox1;
		Label label1;
		ComboBox m_comboFromChain;
		Label label3;
		TextBox m_txtFromIndex;
		Label label2;
		ComboBox m_comboTochain;
		Label label4;
		TextBox m_txtToIndex;
		Label label5;
		Button m_btnApply;
		ListView m_listLinksApplied;
		ColumnHeader m_columnLink;

		public UpdateLinksUIControl()
		{
			InitializeComponent( );

			// Sizes the single header-less column to the list's full width; the ClientSizeChanged
			// handler keeps it that way after resizes.
			m_columnLink.Width = m_listLinksApplied.ClientSize.Width;
			// add event handlers
			EnableEventHandlers( );

			// Slot 0 receives the sequence-definition pair and slot 1 the define-link pair, both
			// assigned by the ParameterSets setter.
			m_PSets = new PSetReferences[ 2 ];
		}

		#region IParamControl Members

		void IParamControl.ForceValidation( )
		{
			DoForcedValidation( );
		}

		bool IParamControl.AreParameterSetsEqual( )
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
			return AreAllParameterSetsEqual( );
		}

		bool SetLinksToDefault( )
		{
            // Does nothing and returns false when there is no current definition or it has no link
            // list, so Default skips repopulating the controls.
            if ( m_CurrentSeqDef != null && m_CurrentSeqDef.GetSequenceLinks<PSetSequenceLinks>( ) != null )
			{
				m_CurrentSeqDef[ PSetSequenceDefinition.KeyLinks ].SetToDefault( );
				return true;
			}
			return false;
		}

		void IParamControl.Default( )
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			// The controls are refilled only after the links were actually reset, so they show the
			// new default state.
			if ( SetLinksToDefault( ) )
				PopulateUIControl( m_CurrentSeqDef );

		}

		string IParamControl.ErrorMessage
		{
			get
			{
				return m_ErrorInfo;
			}
		}

		bool IParamControl.IsCurrentSetValid( )
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			return AreCurrentSetsValid( );
		}

		bool ResetLink( )
		{
			// All four checks are needed because CopyFrom reads the original link entry and writes
			// the current one; a false return tells Reset not to repopulate.
			if ( m_OriginalSeqDef != null 
				&& m_CurrentSeqDef != null 
                && m_OriginalSeqDef.GetSequenceLinks<PSetSequenceLinks>( ) != null
                && m_CurrentSeqDef.GetSequenceLinks<PSetSequenceLinks>( ) != null )
			{
				m_CurrentSeqDef[ PSetSequenceDefinition.KeyLinks ].CopyFrom( m_OriginalSeqDef[ PSetSequenceDefinition.KeyLinks ] );
				return true;
			}
			return false;
		}

		void IParamControl.Reset( )
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			if ( ResetLink( ) )
				PopulateUIControl( m_CurrentSeqDef );
		}

		IParameterSet IParamControl.CurrentParameterSet
		{
			get
			{
				// This control works only with the pair of sets given through ParameterSets, so
				// the single-set accessors reject every call.
				throw new NotSupportedException( );
			}
			set
			{
				throw new NotSupportedException( );
			}
		}

		IParameterSet IParamControl.OriginalParameterSet
		{
			get
			{
				throw new NotSupportedException( );
			}
			set
			{
				throw new NotSupportedException( );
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
				// A null array is ignored and leaves the previously stored sets and the controls
				// unchanged.
				if ( value != null )
				{

                    PSetSequenceDefinition pset = null;
					PSetSequenceDefinition currentPSet = null;
					PSetDefineLink pset1 = null;
					PSetDefineLink currentPSet1 = null;

					// Each entry is tested against both set types; if several entries match one
					// type, the last matching pair wins.
					foreach ( PSetReferences PSets in value )
					{ // find the pSetSequenceDefinition from the list
                        pset = PSets.OriginalPSet as PSetSequenceDefinition;
						if ( pset != null )
						{
							currentPSet = PSets.CurrentPSet as PSetSequenceDefinition;
							if ( currentPSet != null )
							{
								m_OriginalSeqDef = pset;
								m_CurrentSeqDef = currentPSet;

								m_PSets[ 0 ].OriginalPSet = m_OriginalSeqDef;
								m_PSets[ 0 ].CurrentPSet = m_CurrentSeqDef;
							}
						}

						// find the pSetDefineLink from the list
						pset1 = PSets.OriginalPSet as PSetDefineLink;
						if ( pset1 != null )
						{
							currentPSet1 = PSets.CurrentPSet as PSetDefineLink;
							if ( currentPSet1 != null )
							{
								m_OriginalShowDlg = pset1;
								m_CurrentShowDlg = currentPSet1;

								m_PSets[ 1 ].OriginalPSet = m_OriginalShowDlg;
								m_PSets[ 1 ].CurrentPSet = m_CurrentShowDlg;
							}
						}

					}

					// A define-link set takes priority, because it carries the start and end
					// positions and chains to preselect.
					if ( m_CurrentShowDlg != null )
						PopulateUIControl( ( IPSetDefineLink )m_CurrentShowDlg );
					else
						PopulateUIControl( m_CurrentSeqDef );
				}
			}
		}

		bool IParamControl.ShowErrorProviderIcons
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



		#region Events
		public event ParamControlPartialDataEventHandler PartialDataChangeEvent
		{
			add
			{
				// Lock-free add: Combine builds a new delegate from the snapshot, and
				// CompareExchange installs it only if no other thread changed the field meanwhile;
				// otherwise the loop retries with the newer value.
				ParamControlPartialDataEventHandler p = dr;
				ParamControlPartialDataEventHandler c;
				do
				{
					c = p;
					ParamControlPartialDataEventHandler n =
						( ParamControlPartialDataEventHandler )Delegate.Combine( c, value );
					p = System.Threading.Interlocked.CompareExchange( ref dr, n, c );
				} while ( p != c );
			}
			remove
			{
				// Same retry loop as add, with Delegate.Remove taking the handler out of the
				// snapshot.
				ParamControlPartialDataEventHandler p = dr;
				ParamControlPartialDataEventHandler c;
				do
				{
					c = p;
					ParamControlPartialDataEventHandler n =
						( ParamControlPartialDataEventHandler )Delegate.Remove( c, value );
					p = System.Threading.Interlocked.CompareExchange( ref dr, n, c );
				} while ( p != c );
			}
		}
		#endregion


		/// <summary>
		/// Attaches every handler that revalidates input or refreshes the list;
		/// DisableEventHandlers detaches the same set so programmatic edits do not trigger
		/// validation.
		/// </summary>
		private void EnableEventHandlers( )
		{
			m_txtFromIndex.TextChanged += new EventHandler( m_txtFromIndex_TextChanged );
			m_txtToIndex.TextChanged += new EventHandler( m_txtToIndex_TextChanged );
			m_comboFromChain.SelectedIndexChanged += new EventHandler( m_comboFromChain_SelectedIndexChanged );
			m_comboTochain.SelectedIndexChanged += new EventHandler( m_comboTochain_SelectedIndexChanged );
			m_btnApply.Click += new EventHandler( m_btnApply_Click );
			m_listLinksApplied.ClientSizeChanged += new EventHandler( m_listLinksApplied_ClientSizeChanged );

		}
		private void DisableEventHandlers( )
		{
			m_txtFromIndex.TextChanged -= new EventHandler( m_txtFromIndex_TextChanged );
			m_txtToIndex.TextChanged -= new EventHandler( m_txtToIndex_TextChanged );
			m_comboFromChain.SelectedIndexChanged-= new EventHandler( m_comboFromChain_SelectedIndexChanged );
			m_comboTochain.SelectedIndexChanged-= new EventHandler( m_comboTochain_SelectedIndexChanged );
			m_btnApply.Click -= new EventHandler( m_btnApply_Click );
			m_listLinksApplied.ClientSizeChanged -= new EventHandler( m_listLinksApplied_ClientSizeChanged );
		}


        private void PopulateUIControl(IPSetSequenceDefinition paramSet)
		{
			// Detaching first stops the text resets below from running ValidateIndex on
			// half-filled values.
			DisableEventHandlers( );
		
			// populate the 'from' position textbo
			string position = Position;

			// The values "-1" and "-2" and the empty string all leave the 'from' box blank; any
			// other Position value is shown as is.
			if ( position.Equals( "-1" ) || position.Equals( "-2" ) || position.Equals( string.Empty ) )
				m_txtFromIndex.Text = "";
			else
				m_txtFromIndex.Text = position;

			// clear the 'to' position textbo
			m_txtToIndex.Text = "";

			// clear the listview when we change the paramater set
			m_listLinksApplied.Items.Clear( );

			// populate the combo boxes with the chains
			PopulateChains( paramSet );

			//enable the apply button based on the current status
			m_btnApply.Enabled = AllowUserToEdit;

			if ( AllowUserToEdit )
			{
				// Since the 'to' box was cleared above, this leaves Apply disabled whenever
				// editing is allowed, until the user enters a valid 'to' position.
				if ( m_txtFromIndex.Text == "" || m_txtToIndex.Text == "" )
					m_btnApply.Enabled = false;
			}

			EnableEventHandlers( );
		}

		private void PopulateUIControl( IPSetDefineLink paramSet )
		{
			// Detaching stops the position and chain setup from running ValidateIndex;
			// AddApplicableLinks is called directly afterwards, and its list count, not the
			// AllowUserToEdit value set first, decides the final state of Apply.
			DisableEventHandlers( );

			// sent by Show Links DLG, populate the from and 'to' position textbo
			m_txtFromIndex.Text = paramSet.StartPosition;
			m_txtToIndex.Text = paramSet.EndPosition;

			// clear the listview when we change the paramater set
			m_listLinksApplied.Items.Clear( );

			//enable the apply button based on the current status
			m_btnApply.Enabled = AllowUserToEdit;
		
			// populate the combo boxes with the chains
			PopulateChains( m_CurrentSeqDef );

			// ensure the appropriate link is selected
			AddApplicableLinks( );

			EnableEventHandlers( );
		}

		private void PopulateChains( IPSetSequenceDefinition paramSet )
		{
			// Read before the combos are refilled so a stored define-link selection can override
			// the default selection below.
			IPSetDefineLink dialogParams = m_CurrentShowDlg;
			DisableEventHandlers( );
			
			m_comboFromChain.Items.Clear( );
			m_comboTochain.Items.Clear( );

			// Both combos list the same chains in the same order, so a combo index is also an
			// index into Chains and ChainSequences.
			ICoreList<string> chainList = paramSet.Chains;

			//populate the chains
			foreach ( string chain in chainList )
			{
				m_comboFromChain.Items.Add( chain );
				m_comboTochain.Items.Add( chain );
			}
			//clear selection for empty list
			if ( chainList.Count > 0 )
			{
				// The 'from' combo follows the chain chosen elsewhere through SelectedChain, while
				// the 'to' combo starts at the first chain.
				m_comboFromChain.SelectedIndex = SelectedChain;
				// Reset selection on change of chains, from ShowLinks param set.
				m_comboTochain.SelectedIndex = 0;
			}

			if (dialogParams != null)
			{

				// StartChain selects the 'from' combo and EndChain the 'to' combo, as the positions
				// do. If either chain is not found, both combos fall back to the first chain.
				int chainToIndex = chainList.IndexOf( dialogParams.EndChain );
				int chainFromIndex = chainList.IndexOf( dialogParams.StartChain );
				// Guards against setting SelectedIndex on empty combos, which would throw.
				if ( chainList.Count > 0 )
				{
					if ( chainToIndex != -1 && chainFromIndex != -1 )
					{
						m_comboTochain.SelectedIndex = chainToIndex;
						m_comboFromChain.SelectedIndex = chainFromIndex;
					}
					else
					{
						m_comboTochain.SelectedIndex = 0;
						m_comboFromChain.SelectedIndex = 0;
					}
				}
			}
			EnableEventHandlers( );
		}

		private void AddApplicableLinks( )
		{
			int startVal = 0;
			int endVal = 0;
			string strL = "";
			string strToChar = "";
			int fromChainIndex = 0;
			int toChainIndex = 0;
			int len = 0;

			#region Add Links that are possible between the positions
			m_listLinksApplied.Items.Clear( );
			// Reads the residue letter at the 1-based 'from' position; for sequence "ACDK" and
			// position 4, Substring(3, 1) gives "K". A position beyond the sequence length leaves
			// strL empty, so no links are listed.
			if ( ! ( m_txtFromIndex.Text == null ) && ! ( m_txtFromIndex.Text == "" ) )
			{
				fromChainIndex = m_comboFromChain.SelectedIndex;
				startVal = Int32.Parse( m_txtFromIndex.Text );
				len = m_CurrentSeqDef.ChainSequences[ fromChainIndex ].Length;
				if ( len >= startVal )
					strL = m_CurrentSeqDef.ChainSequences[ fromChainIndex ].Substring( startVal - 1, 1 );
			}

			// Same lookup for the 'to' side, using the 'to' chain's sequence.
			if ( ! ( m_txtToIndex.Text == null ) && ! ( m_txtToIndex.Text == "" ) )
			{
				toChainIndex = m_comboTochain.SelectedIndex;
				endVal = Int32.Parse( m_txtToIndex.Text );
				len = m_CurrentSeqDef.ChainSequences[ toChainIndex ].Length;
				if ( len >= endVal )
					strToChar = m_CurrentSeqDef.ChainSequences[ toChainIndex ].Substring( endVal - 1, 1 );

			}

			
			// if the position is the same, check links in the LinksDefinition
			if ( String.Compare( strL, strToChar ) == 0 && strL != null && strL != String.Empty )
			{
				// Check that it is not the same chain UP030
				if ( fromChainIndex != toChainIndex || ( startVal != endVal))
				{
					// Reached only when both positions hold the same non-empty residue letter and
					// are not the same residue: chain 0 position 5 and chain 1 position 5 both
					// reading "C" pass, while chain 0 position 5 to itself does not.
					IChemDataDictionary dict = ChemDataDictionaryStore.Dictionary;
					ILink[] linkVals = dict.GetAllLink( );

					//Add only the links that are meant to be used for the corresponding amino acids.
					for ( int i = 0; i < linkVals.Length; i++ )
					{
						// Only links whose LinkSpecificity contains the residue letter are
						// offered.
						if ( linkVals[ i ].LinkSpecificity.Contains( strL ) )
						{
							// set ForeColor  UP014
							ListViewItem lvi = new ListViewItem( );
							lvi.Text = linkVals[ i ].LinkName;

							// Preset and custom links get the same colours used by
							// LinksDDUIControl.
							if ( linkVals[ i ].LinkType == E_ITEMTYPE.Preset )
								lvi.ForeColor = LinksDDUIControl.PresetLinkColor;
							else
								lvi.ForeColor = LinksDDUIControl.CustomLinkColor;

							m_listLinksApplied.Items.Add( lvi );
						}
					}
				}
			}

			// set to the first element by default
			if ( m_listLinksApplied.Items.Count > 0 )
			{
				// The list sorts ascending, so this preselects the alphabetically first link; with
				// an empty list Apply is disabled so nothing can be applied.
				m_listLinksApplied.Items[ 0 ].Selected = true;
				m_btnApply.Enabled = AllowUserToEdit;
			}
			else
				m_btnApply.Enabled = false;

			#endregion

		}

		/// <summary>
		/// Sets the state for one side, named by where ("From" or "To"): an empty box clears its
		/// icons without refreshing the list, a number from 1 to the chosen chain's sequence length
		/// clears icons and rebuilds the list, and anything else shows the error icon and disables
		/// Apply.
		/// </summary>
		private void ValidateIndex( string pos, int chainIndex, string where )
		{
			try
			{
				if ( !( pos == "" ) )
				{
					// Non-numeric text raises FormatException and values beyond the Int32 range
					// raise OverflowException; both land in the catch blocks and mark the box as
					// invalid.
					int value = Convert.ToInt32( pos );
					string sequence = m_CurrentSeqDef.ChainSequences[ chainIndex ];
					if ( value > 0 && value <= sequence.Length )
					{

						ClearTextBoxIcons( where );
						AddApplicableLinks( );
					}
					else
					{
						SetErrorIcon( where );

					}
				}
				else if ( pos == "" || pos == String.Empty )
				{
					ClearTextBoxIcons( where );
				}
			}
			catch ( FormatException )
			{
				SetErrorIcon( where );
			}
			catch ( OverflowException )
			{
				SetErrorIcon( where );
			}
		}

		#region Control Events

		/// <summary>
		/// Both the position text and the chain selection trigger revalidation, because the allowed
		/// range depends on the selected chain's sequence length.
		/// </summary>
		private void m_txtToIndex_TextChanged( object sender, EventArgs e )
		{

			ValidateIndex( m_txtToIndex.Text, m_comboTochain.SelectedIndex, "To" );

		}

		private void m_txtFromIndex_TextChanged( object sender, EventArgs e )
		{

			ValidateIndex( m_txtFromIndex.Text, m_comboFromChain.SelectedIndex, "From" );
		}

		private void m_listLinksApplied_ClientSizeChanged( object sender, EventArgs e )
		{
			m_columnLink.Width = m_listLinksApplied.ClientSize.Width;
		}

		private void m_comboTochain_SelectedIndexChanged( object sender, EventArgs e )
		{
			ValidateIndex( m_txtToIndex.Text, m_comboTochain.SelectedIndex, "To" );
		}

		private void m_comboFromChain_SelectedIndexChanged( object sender, EventArgs e )
		{
			ValidateIndex( m_txtFromIndex.Text, m_comboFromChain.SelectedIndex, "From" );
		}
		#endregion

		/// <summary>
		/// Stores strLink between the two positions in the current sequence definition, after
		/// prefixing each position with the first letter of its chain. A clash with an existing
		/// link or a modification asks the user, and answering No leaves everything unchanged.
		/// </summary>
		private void ApplyLinks( string strLink, string startPosition, string endPosition )
		{
			try
			{
				// append the chain name to start and end positions
				string startChainName = m_CurrentSeqDef.Chains[ m_comboFromChain.SelectedIndex ].Substring( 0, 1 );
				string endChainName = m_CurrentSeqDef.Chains[ m_comboTochain.SelectedIndex ].Substring( 0, 1 );
				startPosition = startChainName + startPosition;
				endPosition = endChainName + endPosition;

				// set to false when an existing link is updated instead of adding a new one
				bool updateParameterSet = true;

				// check if the position pair  already present. If present overwrite.
                ICoreList<PSetSequenceLinks> linkList = m_CurrentSeqDef.GetSequenceLinks<PSetSequenceLinks>( );

				// Only the first clashing link in list order is handled, because each clash branch
				// either breaks or returns.
				foreach ( PSetSequenceLinks link in linkList )
				{
					if ( link.StartPosition.Equals( startPosition ) &&
						 link.EndPosition.Equals( endPosition ) )
					{
						// The same position pair under another name is renamed after confirmation;
						// no new link is added.
						if ( ! link.LinkName.Equals( strLink ) )
						{
							StringBuilder sb = new StringBuilder( );
							sb.AppendFormat( Properties.Resources.Warning_LinkExist,
								strLink, startPosition, endPosition,
								link.LinkName, link.StartPosition, link.EndPosition );

							DialogResult result =
								MessageBox.Show( sb.ToString( ), "",
								MessageBoxButtons.YesNo );

							if ( result == DialogResult.Yes )
							{
								link.LinkName = strLink;
								updateParameterSet = false;
								break;
							}
							else
							{
								return;
							}
						}
						else
						{
							// The identical link already exists, so nothing is saved.
							return;
						}
					}
					else if ( link.StartPosition.Equals( startPosition ) ||
							link.EndPosition.Equals( startPosition ) ||
							link.StartPosition.Equals( endPosition ) ||
							link.EndPosition.Equals( endPosition ) )
					{
						// Any shared endpoint counts as a clash, including a start matching an
						// end: new H5 to H9 clashes with existing H9 to L3. On Yes the existing
						// link is rewritten in place.
						StringBuilder sb = new StringBuilder( );
						sb.AppendFormat( Properties.Resources.Warning_LinkExist,
							strLink, startPosition, endPosition,
							link.LinkName, link.StartPosition, link.EndPosition );

						DialogResult result =
							MessageBox.Show( sb.ToString( ), "",
							MessageBoxButtons.YesNo );

						if ( result == DialogResult.Yes )
						{
							link.StartPosition = startPosition;
							link.EndPosition = endPosition;
							link.LinkName = strLink;
							updateParameterSet = false;
							break;
						}
						else
						{
							return;
						}
					}
				}

				// check if sequence has modifications
                ICoreList<PSetSequenceModification> modifications = m_CurrentSeqDef.GetSequenceModifications<PSetSequenceModification>( );
				// Each lookup returns the index of the first modification at that prefixed
				// position, or -1.
				int foundStartPosInModList = IsModificationPresentAt( startPosition, modifications );
				int foundEndPosInModList = IsModificationPresentAt( endPosition, modifications );

				StringBuilder modMessage = null;
				// The warning lists one or both modifications, depending on which positions are
				// occupied.
				if ( foundStartPosInModList > -1 && foundEndPosInModList > -1 )
				{
					modMessage = new StringBuilder( );
					StringBuilder strModNamesInModMessage = new StringBuilder( );
					strModNamesInModMessage.Append( modifications[ foundStartPosInModList ].ModificationName );
					strModNamesInModMessage.Append( ", " );
					strModNamesInModMessage.Append( modifications[ foundEndPosInModList ].ModificationName );
					StringBuilder strModPositionsInModMessage = new StringBuilder( );
					strModPositionsInModMessage.Append( modifications[ foundStartPosInModList ].Position );
					strModPositionsInModMessage.Append( ", " );
					strModPositionsInModMessage.Append( modifications[ foundEndPosInModList ].Position );

					modMessage.AppendFormat( Properties.Resources.Warning_OverwriteModification,
						strModNamesInModMessage.ToString( ), strModPositionsInModMessage.ToString( ) );

				}
				else if ( foundStartPosInModList == -1 && foundEndPosInModList > -1 )
				{
					modMessage = new StringBuilder( );
					modMessage.AppendFormat( Properties.Resources.Warning_OverwriteModification,
						modifications[ foundEndPosInModList ].ModificationName, modifications[ foundEndPosInModList ].Position );
				}
				else if ( foundStartPosInModList > -1 && foundEndPosInModList == -1 )
				{
					modMessage = new StringBuilder( );
					modMessage.AppendFormat( Properties.Resources.Warning_OverwriteModification,
						modifications[ foundStartPosInModList ].ModificationName, modifications[ foundStartPosInModList ].Position );
				}
				if ( foundStartPosInModList > -1 || foundEndPosInModList > -1 )
				{
					// When an existing link was just rewritten the user has already confirmed, so
					// the modifications are removed without a second prompt.
					if ( updateParameterSet )
					{
						DialogResult modMessageResultOverWrite =
							MessageBox.Show( modMessage.ToString( ), "",
							MessageBoxButtons.YesNo );

						if ( modMessageResultOverWrite != DialogResult.Yes )
						{
							return;
						}
					}

					// first remove the modification with the higher index.
					if ( foundStartPosInModList > foundEndPosInModList )
					{
						// The higher index is removed first so the lower index still points at its
						// item; with start at 5 and end at 2, removing 2 first would shift the
						// start modification to 4.
						modifications.RemoveAt( foundStartPosInModList );
						if ( foundEndPosInModList > -1 )
						{
							modifications.RemoveAt( foundEndPosInModList );
						}
					}
					else
					{
						if ( foundEndPosInModList > -1 )
						{
							modifications.RemoveAt( foundEndPosInModList );
						}
						if ( foundStartPosInModList > -1 )
						{
							modifications.RemoveAt( foundStartPosInModList );
						}
					}
				}


				// A new entry is added only when no existing link was rewritten.
				if ( updateParameterSet )
				{
					PSetSequenceLinks newLink = new PSetSequenceLinks( );
					newLink.LinkName = strLink;
					newLink.StartPosition = startPosition;
					newLink.EndPosition = endPosition;
					linkList.Add( newLink );
				}


                // Written back in both cases, because a rewritten link was changed in place inside
                // linkList.
                m_CurrentSeqDef.SetSequenceLinks<PSetSequenceLinks>( linkList );
			}
			finally
			{
				Trace.WriteLine("Out ApplyLinks");

			}

		}

        /// <summary>
        /// Uses an exact string match, so the position must carry the same chain prefix as the
        /// stored modification.
        /// </summary>
        private int IsModificationPresentAt( string pos, ICoreList<PSetSequenceModification> modList )
		{
			int cnt = modList.Count;
			for ( int i = 0; i < cnt; i++ )
			{
				if ( modList[ i ].Position.Equals( pos ) )
					return i;
			}
			return -1;
		}

		private void m_btnApply_Click( object sender, EventArgs e )
		{
			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				string modificationType = string.Empty;

				// Without a selected link the click does nothing; the raw box texts are passed,
				// and ApplyLinks adds the chain prefixes.
				if ( m_listLinksApplied.SelectedItems.Count > 0 )
				{
					modificationType = m_listLinksApplied.SelectedItems[ 0 ].Text;

					if ( modificationType != string.Empty )
						ApplyLinks( modificationType, m_txtFromIndex.Text, m_txtToIndex.Text );
				}
			}
			catch (Exception ex)
			{
				// Any failure during apply is only written to the trace, and the cursor is still
				// restored by finally.
				Trace.WriteLine(ex.Message);
			}
			finally
			{
				this.Cursor = oldCursor;
			}

		}

		#region Private Methods

		/// <summary>
		/// Any value other than "From" or "To" sets no icon but still disables Apply.
		/// </summary>
		private void SetErrorIcon( string where )
		{
			if ( where.Equals( "From" ) )
			{
				m_ErrorProvider.SetError( m_txtFromIndex, Properties.Resources.Error_InvalidPosition );
			}
			else if ( where.Equals( "To" ) )
			{
				m_ErrorProvider.SetError( m_txtToIndex, Properties.Resources.Error_InvalidPosition );
			}

			m_btnApply.Enabled = false;

		}

		/// <summary>
		/// Clears only the box named by where; other values do nothing.
		/// </summary>
		private void ClearTextBoxIcons( string where )
		{
			if ( where.Equals( "From" ) )
			{
				ClearIcons( m_txtFromIndex );
			}
			else if ( where.Equals( "To" ) )
			{
				ClearIcons( m_txtToIndex );
			}

		}
		/// <summary>
		/// Clears the error, change and warning providers and the tooltip for the control in one
		/// call.
		/// </summary>
		private void ClearIcons( Control control )
		{
			UIControlUtilities.ClearIcons( control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip );

		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer-created components when disposing explicitly, before the base
			// class cleans up.
			if ( disposing && ( components != null ) )
			{
				components.Dispose( );
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent( )
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateLinksUIControl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_btnApply = new System.Windows.Forms.Button();
			this.m_listLinksApplied = new System.Windows.Forms.ListView();
			this.m_columnLink = new System.Windows.Forms.ColumnHeader();
			this.label5 = new System.Windows.Forms.Label();
			this.m_comboTochain = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_txtToIndex = new System.Windows.Forms.TextBox();
			this.m_comboFromChain = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_txtFromIndex = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			this.groupBox1.Controls.Add(this.m_btnApply);
			this.groupBox1.Controls.Add(this.m_listLinksApplied);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.m_comboTochain);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.m_txtToIndex);
			this.groupBox1.Controls.Add(this.m_comboFromChain);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.m_txtFromIndex);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			resources.ApplyResources(this.m_btnApply, "m_btnApply");
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.UseVisualStyleBackColor = true;
			this.m_listLinksApplied.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnLink});
			this.m_listLinksApplied.FullRowSelect = true;
			this.m_listLinksApplied.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.m_listLinksApplied.HideSelection = false;
			resources.ApplyResources(this.m_listLinksApplied, "m_listLinksApplied");
			this.m_listLinksApplied.MultiSelect = false;
			this.m_listLinksApplied.Name = "m_listLinksApplied";
			this.m_listLinksApplied.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.m_listLinksApplied.UseCompatibleStateImageBehavior = false;
			this.m_listLinksApplied.View = System.Windows.Forms.View.Details;
			resources.ApplyResources(this.m_columnLink, "m_columnLink");
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.m_comboTochain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboTochain.FormattingEnabled = true;
			resources.ApplyResources(this.m_comboTochain, "m_comboTochain");
			this.m_comboTochain.Name = "m_comboTochain";
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			resources.ApplyResources(this.m_txtToIndex, "m_txtToIndex");
			this.m_txtToIndex.Name = "m_txtToIndex";
			this.m_comboFromChain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboFromChain.FormattingEnabled = true;
			resources.ApplyResources(this.m_comboFromChain, "m_comboFromChain");
			this.m_comboFromChain.Name = "m_comboFromChain";
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			resources.ApplyResources(this.m_txtFromIndex, "m_txtFromIndex");
			this.m_txtFromIndex.Name = "m_txtFromIndex";
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "UpdateLinksUIControl";
			this.Controls.SetChildIndex(this.groupBox1, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion


	}

}
